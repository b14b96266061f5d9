/*
 * On start, loads the story list and then the selected story's details while the communicating
 * panel shows, then activates stage selection, builds its calendar for that story and replays the
 * chapter tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageDataInitializer : SimpleSingleton<StageDataInitializer> {
	public StageSelectTop stageSelectTop;

	public GameObject stageSelectObj;
	public TweenPosition chapterPrintTween;

	void Start () {
		StartCoroutine(InitGetStoryListRoutine());
	}

	private IEnumerator InitGetStoryListRoutine() {
		//通信中パネル表示
		CommunicatingPanel.SetPanelActive(true);
	 
		//地図情報をロード
		yield return StartCoroutine(TELDAZAUser.GetStoryListRoutine());
		yield return StartCoroutine(StoryListRoutine(TELDAZAUser.NowSelectStory));
	}
	
	public IEnumerator StoryListRoutine(BaseStory selectStory)
	{
		//通信中パネル表示
		CommunicatingPanel.SetPanelActive(true);
	 
		// Yielding the nested coroutine holds every later step until the details routine has
		// finished, so CreateCalendar sees the loaded story.
		yield return StartCoroutine(TELDAZAUser.GetStoryDetailsRoutine(selectStory));
		
		stageSelectObj.SetActive(true);
		//中央のボタンを設定する
		stageSelectTop.CreateCalendar(selectStory);
		
		CommunicatingPanel.SetPanelActive(false);

		chapterPrintTween.ResetToBeginning();
		chapterPrintTween.PlayForward();
	}

	void Update () {

	}

}
