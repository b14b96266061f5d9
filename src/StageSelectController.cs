/*
 * Receives clicks from the stage screens. A stage click stores the button's quest as
 * TELDAZAUser.SelectQuest and has MyPageController open the scenario dialog when the quest has a
 * dialogue id, otherwise the stage start dialog.
 */
using UnityEngine;

public class StageSelectController : MonoBehaviour {
	public ChapterSelectTop chapterSelect;				// 章選択
	public UIScrollBar chapterSelectScrollBar;		// 章選択のスクロールバー

	public StageSelectTop stageSelectTop;			// 月選択

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	// 章選択ボタンがクリックされたときのイベントハンドラ
	public void OnClickChapterSelectButton(ChapterSelectButton obj) {

		// 章が選ばれている時
		if(stageSelectTop){
		}
		
		if(chapterSelectScrollBar) {
			chapterSelectScrollBar.gameObject.SetActive(false);
		}
	}

	// 月選択から月を選んだとき
	public void OnClickStageSelectButton(StageSelectButton obj){
		TELDAZAUser.SelectQuest = obj.quest;


		// Only an empty dialogue_id goes straight to the stage start dialog.
		if(TELDAZAUser.SelectQuest.dialogue_id != string.Empty) {
			SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.Scenario, SimpleSingleton<MyPageController>.GetInstance.ScenarioPrefab);
		}
		else {
			SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.StageStart, SimpleSingleton<MyPageController>.GetInstance.StageStartPrefab);
		}
	}
}
