using UnityEngine;

[ExecuteInEditMode()]
public class NGUIRootHelper : MonoBehaviour {
	private UIRoot uiRoot;
	public static bool isTall=false;
	public float ratio=1;

	void Awake ( )
	{
		uiRoot = GetComponent<UIRoot> ();
		FixScreen();
	}
	// Use this for initialization
	void Start () {
		FixScreen();
	}

	// Update is called once per frame
	void Update () {
		FixScreen();
	}

	void FixScreen()
	{
		// Keeps width near 1280 by scaling height with aspect: a 1920x1080 screen gives
		// 1280/1.777*0.5625 = 405.
		int Cal=(int)((1280/((float)Screen.width/(float)Screen.height))*0.5625f);
		// Runs every frame, also in the editor, so changes to ratio apply at once.
		uiRoot.manualHeight=(int)(Cal*ratio);
	}


}
