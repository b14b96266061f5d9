/*
 * A single day cell of the stage calendar, set up by StageSelectTop.CreateCalendar through
 * setQuest, stageTypeSet and setDay in that order. The quest's icon name picks the icon sprite
 * and, through two lookup tables, the outline and message sprites. The sakuraOn sprites mark each
 * rank the best score has reached. A click passes the button to its StageSelectTop.
 */
using UnityEngine;

public class StageSelectButton : MonoBehaviour {
	public enum StageColorType {
		stage_on_01,
		stage_on_02,
		stage_on_03,
		stage_on_04,
		stage_on_05,
	}
	public enum StageIconType {
		icon_c_01,
		icon_c_02,
		icon_c_03,
		icon_c_04,
		icon_c_05,
	}
	public enum StageMessageType {
		stage_text_01,
		stage_text_02,
		stage_text_03,
		stage_text_04,
		stage_text_05,
	}

	public StageSelectTop stageTop; // コントローラー

	public UISprite stageIcon;		// アイコン
	public UISprite stageOutLine;	// 淵外アイコン
	public UISprite stageMessage;	// メッセージアイコン
	public GameObject sakuraTopObj;
	/// <summary>
	/// Indexed 0 to 2 to match rank_1 to rank_3 in stageTypeSet.
	/// </summary>
	public UISprite[] sakuraOff = new UISprite[3];
	public UISprite[] sakuraOn = new UISprite[3];
	public GameObject newSprite;

	/// <summary>
	/// Assigned through setQuest and read by stageTypeSet, so setQuest has to be called first.
	/// </summary>
	[HideInInspector]
	public BaseQuest quest;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// アイコン名をメッセージタイプに
	private StageMessageType iconNameToStageMessageType(string iconName){
		// icon_c_03 maps to stage_text_01, icon_c_05 to stage_text_02 and so on. The colour table
		// uses the same order, so both sprites for one icon share a number.
		switch(iconName){
		case "icon_c_03":return StageMessageType.stage_text_01;
		case "icon_c_05":return StageMessageType.stage_text_02;
		case "icon_c_04":return StageMessageType.stage_text_03;
		case "icon_c_01":return StageMessageType.stage_text_04;
		case "icon_c_02":return StageMessageType.stage_text_05;
		}

		// 不明なアイコン
		return StageMessageType.stage_text_01;
	}

	// アイコン名をボタンの色に
	private StageColorType iconNameToStageColorType(string iconName){
		switch(iconName){
		case "icon_c_03":return StageColorType.stage_on_01;
		case "icon_c_05":return StageColorType.stage_on_02;
		case "icon_c_04":return StageColorType.stage_on_03;
		case "icon_c_01":return StageColorType.stage_on_04;
		case "icon_c_02":return StageColorType.stage_on_05;
		}
		
		// 不明なアイコン
		return StageColorType.stage_on_01;
	}
	
	// アイコン名アイコンを設定する
	public void stageTypeSet(bool stageOn, string iconName){
		stageIcon.gameObject.SetActive (stageOn);	// アイコン
		stageOutLine.gameObject.SetActive (stageOn);	// 淵外アイコン
		stageMessage.gameObject.SetActive (stageOn);	// メッセージアイコン
		sakuraTopObj.SetActive (stageOn);
		newSprite.SetActive (quest.IsNew);
		
		stageIcon.spriteName = iconName;	// アイコン
		// The enum member's name is used directly as the sprite name, so icon_c_04 gives
		// stage_on_03.
		stageOutLine.spriteName = iconNameToStageColorType(iconName).ToString();	// 淵外アイコン
		stageMessage.spriteName = iconNameToStageMessageType(iconName).ToString();	// メッセージアイコン

		// Each sakuraOn sprite is shown when the best score reaches its rank threshold.
		if(quest!=null){
			sakuraOn[0].gameObject.SetActive(quest.rank_1 <= quest.best_score);
			sakuraOn[1].gameObject.SetActive(quest.rank_2 <= quest.best_score);
			sakuraOn[2].gameObject.SetActive(quest.rank_3 <= quest.best_score);
		}
	}

	public void setQuest(BaseQuest inQuest){
		quest = inQuest;
	}

	// 曜日の色設定
	public void setDay(int day){
		// day is the grid column 0 to 6 compared with System.DayOfWeek, so column 0 is styled as
		// Sunday and column 6 as Saturday.
		if(day == (int)System.DayOfWeek.Saturday) {
			var l = GetComponentInChildren<UICustomLabel>();
			l.Type = UICustomLabel.TextType.CalendarSaturday;
			UICustomLabel.RefreshStyle(l);
		} else if(day == (int)System.DayOfWeek.Sunday) {
			var l = GetComponentInChildren<UICustomLabel>();
			l.Type = UICustomLabel.TextType.CalendarSunday;
			UICustomLabel.RefreshStyle(l);
		} else {
			var l = GetComponentInChildren<UICustomLabel>();
			l.Type = UICustomLabel.TextType.CalendarNomal;
			UICustomLabel.RefreshStyle(l);
		}
	}
	
	public void OnClickButton() {
		// With no StageSelectTop assigned, a click does nothing, not even the sound.
		if (stageTop){
			TELDAZASoundMaster.OK();
			stageTop.OnClickStageSelectButton(this);
		}
	}
}
