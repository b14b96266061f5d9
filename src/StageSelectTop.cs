/*
 * Builds the month calendar for a story. CreateCalendar finds the story among the unlocked stories
 * to decide which month buttons to show, loads that month's background and calendar textures, and
 * fills every child UIGrid with seven day buttons. Cells inside the month get their day number,
 * and the button receives the day's unlocked quest when one exists. The month buttons reload
 * through StageDataInitializer.StoryListRoutine using nowSelectStoryNo, and stage clicks pass up
 * to StageSelectController.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectTop : MonoBehaviour {
	public StageSelectController stageController;		// 大本のクラス
	public GameObject stageSelectButtonPrefab;
	public UITexture calendarBGParagon;
	public UITexture calendarBG;
	public UITexture calendar;

	public GameObject nextMonthButton;					// 次の月のボタン
	public GameObject backMonthButton;					// 前の月のボタン

	public UISprite[] characterImage;

	/// <summary>
	/// Index of the shown story within the unlocked story list, set by CreateCalendar.
	/// </summary>
	private int nowSelectStoryNo;

	// Use this for initialization
	void Start () {

		// Fixed atlas and sprite for each slot, so characterImage needs at least five entries.
		setImage (0, "Atlas/mati_01", "mati_01_01");
		setImage (1, "Atlas/yaya_01", "yaya_01_01");
		setImage (2, "Atlas/hana_01", "hana_01_01");
		setImage (3, "Atlas/naru_01", "naru_01_01");
		setImage (4, "Atlas/tami_01", "tami_01_01");
	}

	private void setImage(int index, string atlasName, string imageName){
		// Each slot gets the loaded atlas, the named sprite and a 160 by 160 size.
		GameObject atlas = AssetLoader.LoadAsset(atlasName) as GameObject;

		// アトラスを新規に設定する
		characterImage[index].atlas = atlas.GetComponent<UIAtlas>();
		
		// sprite を設定する
		characterImage[index].spriteName = imageName;
		
		// サイズ
		characterImage[index].GetComponent<UIWidget>().SetDimensions(160,160);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// 次の月へ進むボタンを押したとき
	public void OnNextMonthButton() {
		TELDAZASoundMaster.OK();

		StartCoroutine(SimpleSingleton<StageDataInitializer>.GetInstance.StoryListRoutine(TELDAZAUser.Storys[nowSelectStoryNo + 1]));
	}
	
	// 前の月へ戻るボタンを押したとき
	public void OnBackMonthButton() {
		TELDAZASoundMaster.OK();

		StartCoroutine(SimpleSingleton<StageDataInitializer>.GetInstance.StoryListRoutine(TELDAZAUser.Storys[nowSelectStoryNo - 1]));
	}

	// 月選択から月を選んだとき
	public void OnClickStageSelectButton(StageSelectButton obj){
		if(stageController) {
			stageController.OnClickStageSelectButton(obj);
		}
	}

	// カレンダーを生成する
	public void CreateCalendar(BaseStory story){
		bool findFlag = false;
		bool nextFlag = false;
		bool backFlag = false;

		#region 次と前の月へ進むボタンの表示非表示切り替え
		List<BaseStory> unlockedStorys = TELDAZAUser.Storys.FindAll ((x) => !x.Locked);
		// A single pass over the unlocked stories. For stories A, B, C with B shown, index 1 sets
		// backFlag and matches B, then index 2 sets nextFlag and stops. For A shown, index 1 sets
		// nextFlag and stops, so backFlag stays false.
		for(int storyIndex=0; storyIndex<unlockedStorys.Count; storyIndex++) {
			if(findFlag) {
				nextFlag = true;
				break;
			} 
			if(storyIndex>0) {
				backFlag = true;
			}
			if(unlockedStorys[storyIndex].Id == story.Id){
				findFlag = true;
				nowSelectStoryNo = storyIndex;
			}
		}

		// Anchors are refreshed first so the background copies the paragon's current laid-out
		// size.
		calendarBGParagon.ResetAndUpdateAnchors();
		calendarBG.width = calendarBGParagon.width;
		calendarBG.height = calendarBGParagon.height;
		calendarBG.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/bg"+story.Month);
		calendar.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/ca"+story.Month);

		#region 次の月へ進むボタン
		if(nextMonthButton!=null){
			// 次の月がある
			if(nextFlag){
				nextMonthButton.gameObject.SetActive (true);

				var nextEvent = nextMonthButton.GetComponent<UIEventTrigger>();
				// The handler is added only while the list is empty, so repeated CreateCalendar
				// calls do not stack handlers.
				if(nextEvent.onClick.Count == 0){
					EventDelegate.Set(nextEvent.onClick, () => {
						OnNextMonthButton();
					});
				}
			}
			// 次の月がない
			else{
				nextMonthButton.gameObject.SetActive (false);
			}
		}
		#endregion

		#region 前の月へ戻るボタン
		if(backMonthButton!=null){
			// 前の月に戻る
			if(backFlag){
				backMonthButton.gameObject.SetActive (true);

				var backEvent = backMonthButton.GetComponent<UIEventTrigger>();
				if(backEvent.onClick.Count == 0){
					EventDelegate.Set(backEvent.onClick, () => {
						OnBackMonthButton();
					});
				}
			}
			// 前の月に戻れない
			else{
				backMonthButton.gameObject.SetActive (false);
			}
		}
		#endregion
		#endregion

		// 今表示している月の最初の日と、終わりの日を取得
		System.DateTime firstDay = new System.DateTime(2015,story.Month,1);
		System.DateTime lastDay = firstDay.AddMonths(1).AddDays(-1);
		// その月の始めの曜日を生成
		int startDay = firstDay.Day + (int)firstDay.DayOfWeek;
		int endDay = startDay + lastDay.Day;

		// ステージボタンプレハブから、７つのボタンセットを生成
		if(stageSelectButtonPrefab) {
			// やり直し時に、前のやつを削除する
			foreach(UIGrid grid in GetComponentsInChildren<UIGrid>()) {
				// Children are detached as well as destroyed because Destroy takes effect later,
				// and Reposition would otherwise still count them.
				foreach(Transform obj in grid.transform) {
					Object.Destroy(obj.gameObject);
				}
				grid.transform.DetachChildren();
			}

			// 実行
			int index = 0;
			// Each grid is one week row of seven cells, and index keeps counting across grids so
			// rows continue from the previous one.
			foreach(UIGrid grid in GetComponentsInChildren<UIGrid>()) {

				// ７種類のボタンを生成
				for(int dayIndex=0; dayIndex<7; dayIndex++) {
					GameObject obj = Object.Instantiate(stageSelectButtonPrefab) as GameObject;
					
					// 非表示設定が解除されていなかったので
					obj.SetActive(true);

					// 親設定
	                PrefabController.SetParent(obj, grid.gameObject);
					
					index++;
					
					StageSelectButton ssb = obj.GetComponent<StageSelectButton>();
					if(startDay<=index && endDay>index) {
						int day = index-startDay+1;
						obj.GetComponentInChildren<UICustomLabel>().text = day.ToString();

						#region ステージを作成する
						// 表示する日だったら、アイコンを表示する
						BaseQuest quest = story.Quests.Find(me => me.day == day && !me.Locked);
						
						if(quest != null) {
							ssb.setQuest(quest);
							ssb.stageTypeSet(true, quest.icon_name);
                        }
						#endregion
                    }
					// 表示しない
					else {
						obj.GetComponentInChildren<UICustomLabel>().text = string.Empty;
					}

					// The column index, not the date, picks the weekday style, so blank cells are
					// styled too.
					ssb.setDay(dayIndex);
				}

				grid.Reposition();
			}
		}

		// Stored for other screens only after the calendar is fully rebuilt.
		TELDAZAUser.NowSelectStory = story;
	}

	// 章選択ボタンがクリックされたときのイベントハンドラ
	public void OnClickChapterSelectButton(ChapterSelectButton obj) {
	}
}
