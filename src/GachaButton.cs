/*
 * Plays the OK sound and forwards its ID to the parent GachaBase.
 */
using UnityEngine;

public class GachaButton : MonoBehaviour
{
	public int ID;

	public void GachaButtonClick()
	{
		TELDAZASoundMaster.OK();
		GetComponentInParent<GachaBase>().GachaButtonClick(ID);
	}
}
