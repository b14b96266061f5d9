/*
 * Runs a start countdown. LaunchAnimation clears IsFinished, then spawns a label under the UI
 * manager's root once a second showing 3, 2, 1. It finishes with an empty label whose sprite is
 * shown, and sets IsFinished again one second later.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameStartUI : MonoBehaviour
{
	public GameObject LabelPrefab;

	public bool IsFinished = true;

	public void LaunchAnimation()
	{
		IsFinished = false;
		StartCoroutine(launchAnim());
	}

	private IEnumerator launchAnim()
	{
		int i = 3;
		while (i >= 0)
		{
			string number = i.ToString();
			GameObject label = UnityEngine.Object.Instantiate(this.LabelPrefab) as GameObject;
			label.transform.parent = SimpleSingleton<UIManager>.GetInstance.TMPObjRoot;
			label.transform.localScale = Vector3.one;
			// The fourth label, i = 0, has no text and shows its child sprite instead.
			if (i == 0)
			{
				number = string.Empty;
				label.GetComponentInChildren<UISprite>().gameObject.SetActive(true);
			}
			else
			{
				label.GetComponentInChildren<UISprite>().gameObject.SetActive(false);
			}
			label.GetComponent<UILabel>().text = number;
			yield return new WaitForSeconds(1f);
			i--;
		}
		IsFinished = true;
	}
}
