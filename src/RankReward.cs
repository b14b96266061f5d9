/*
 * Lays out one reward item per entry of the assigned BaseRewardData, in a row 200 units apart
 * starting at x = -400.
 */
using System;
using UnityEngine;

public class RankReward : MonoBehaviour
{
	public string rankStartText { get; set; }

	public BaseRewardData BaseRewardData
	{
		get
		{
			return this.baseRewardData;
		}
		set
		{
			this.baseRewardData = value;
		}
	}

	/// <summary>
	/// BaseRewardData must be set before Start runs. Items land at x = -400, -200, 0, 200 and 400
	/// for the first five entries, and a sixth would land at 600.
	/// </summary>
	private void Start()
	{
		for (int i = 0; i < this.baseRewardData.ItemsList.Count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.RankRewardItemPrefab) as GameObject;
			PrefabController.SetParent(gameObject, this.RankRewardItemParent);
			gameObject.transform.localPosition = new Vector3(-400f + 200f * (float)i, 0f);
			RankRewardItem component = gameObject.GetComponent<RankRewardItem>();
			component.RewardItem = this.baseRewardData.ItemsList[i];
		}
	}

	public UILabel RankText;

	private BaseRewardData baseRewardData;

	public GameObject RankRewardItemPrefab;

	public GameObject RankRewardItemParent;
}
