using UnityEngine;

/// <summary>
/// Turns the object to face the same way as the main camera, then applies OrientationOffset as
/// Euler angles.
/// </summary>
public class Billboard : MonoBehaviour {

    public bool ExecuteOnUpdate;
    public Vector3 OrientationOffset = Vector3.zero;


	// Use this for initialization
	void Start () {
        updateOrientation();
	}
	
    private void updateOrientation()
    {
        transform.forward = Camera.main.transform.forward;  
        transform.Rotate(OrientationOffset);
    }

	// Update is called once per frame
	void Update () {
        // When ExecuteOnUpdate is off the component disables itself after one more orientation
        // update.
        if (!ExecuteOnUpdate)
            enabled = false;
        updateOrientation();
	}
}
