/*
 * Keeps at most one communicating panel instance and tints its ClickCache widget black with an
 * alpha chosen by ALPHA_MODE. The instance is created on the first activation request and
 * destroyed on deactivation.
 */
using UnityEngine;

public static class CommunicatingPanel
{
	/// <summary>
	/// Values are alpha bytes that SetPanelActive divides by 255, so ALPHA_DEFAULT gives 178/255,
	/// about 0.7 opacity.
	/// </summary>
	public enum ALPHA_MODE {
		ALPHA_NONE = 0,
		ALPHA_DEFAULT = 178,
		ALPHA_BLACK = 255,
	};

	private static GameObject diag = null;

	public static ALPHA_MODE CurrentAlphaMode { get; private set; }
	
	public static bool IsActive ()
	{
		if (diag == null)
		{
			return false;
		}

		return diag.activeSelf;
	}
	
	/// <summary>
	/// Does nothing while HYConfirmDialog.DialogOpend is true. The parent falls back to the UI
	/// camera, then the first UIRoot, and with neither the panel stays unparented.
	/// </summary>
	public static void SetPanelActive (bool active, ALPHA_MODE alpha = ALPHA_MODE.ALPHA_DEFAULT, Transform transformParent = null)
	{
		if(HYConfirmDialog.DialogOpend){
			return;
		}
		if (active && diag == null)
		{
			diag = GameObject.Instantiate (ResourceLoader.Get<GameObject>("Prefabs/NowCommunicatingPanel")) as GameObject;
		
			if (transformParent == null)
			{
				transformParent = UICamera.mainCamera != null ? UICamera.mainCamera.transform : null;
			}
		
			if (transformParent == null)
			{
				transformParent = UIRoot.list.Count > 0 ? UIRoot.list[0].transform : null;
			}
		
			if (transformParent != null)
			{
				diag.transform.parent = transformParent;
				diag.transform.localScale = Vector3.one;
			}
		}
	
		if (diag != null)
		{
			diag.SetActive                       (active);
			CurrentAlphaMode = alpha;
			diag.transform.FindChild("ClickCache").GetComponent<UIWidget>().color = new Color(0, 0, 0, (int)alpha / 255.0f);
			
			// Hiding destroys the instance, so the next activation instantiates a fresh one.
			if (!active) {
				GameObject.Destroy(diag);
				diag = null;
			}
		}
	}
}
