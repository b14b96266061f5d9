/*
 * Pause dialog: StartPause plays a sound, pauses PhaseManager, shows the dialog and replays its
 * tween from the start. Start wires the close button to reverse the tween and, once it finishes,
 * hide the dialog and end the pause. It wires the return button to load the MyPage scene.
 */
using UnityEngine;

public class PauseDialog : MonoBehaviour {

	public UIEventTrigger closeButton;			// ポーズダイアログを閉じるボタン

	public UIEventTrigger returnStageButton;	// ステージ選択に戻るボタン

	public UITweener Tweener = null;			// トゥイーナー

	private static EventDelegate.Callback drop_down = null;

	public void StartPause() {
		TELDAZASoundMaster.OK();

		SimpleSingleton<PhaseManager>.GetInstance.PauseStart();

		gameObject.SetActive(true);

		Tweener.ResetToBeginning();

		Tweener.PlayForward();
	}
	
	// Use this for initialization
	void Start () {
		// back button
		if(closeButton != null) {
			EventDelegate.Add(closeButton.onClick, delegate()
			                  {
				// Passing true makes this handler one-shot, so it runs once, after the reverse
				// play, and not after the next StartPause.
				EventDelegate.Add(Tweener.onFinished, delegate() {
					TELDAZASoundMaster.Cancel();
					gameObject.SetActive(false);
					SimpleSingleton<PhaseManager>.GetInstance.PauseEnd();
				}, true);

				Tweener.PlayReverse();
			}
			, false);
				
		}

		// returnStage
		if(returnStageButton != null) {
			EventDelegate.Add(returnStageButton.onClick, delegate()
			                  {
				TELDAZASoundMaster.OK();

				TELDAZAUser.prevSceneName = "Main";
				ScreenTransition.LoadLevel("MyPage");
			}
			, false);
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
