using UnityEngine;

/// <summary>
/// Handles no input; its click handler is empty.
/// </summary>
public class TopMenu : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonClicked()
	{
	}
}
