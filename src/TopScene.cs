using UnityEngine;

/// <summary>
/// Holds no behaviour yet; all its callbacks are empty.
/// </summary>
public class TopScene : MonoBehaviour
{
	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
