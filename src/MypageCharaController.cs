/*
 * Runs the character room page. On start it sets the localized title and background and shows the
 * room tutorial on a first visit. Its buttons hand the lesson and team-edit prefabs to
 * MyPageController.ChangeDialog, so the open dialog slides out before the new one appears.
 */
using UnityEngine;

public class MypageCharaController : SimpleSingleton<MypageCharaController>
{
	public GameObject LessonPrefab;
	public GameObject TeamEditPrefab;

	public UITexture BackBGTexture;

	public UILabel title;
	void Start()
	{
		title.text = Localization.Get("Chara_Room_Top");
		BackBGTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/bg_g_01");

		//チュートリアル
		if(TutorialDetail.IsFirstTutorial(TutorialDetail.PageIndex.Room))
		{
			TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Room, true);
		}
	}
	public void LessonButtonClicked()
	{
		TELDAZASoundMaster.OK();
		SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.Lesson, LessonPrefab);
	}

	public void TeamEditButtonClicked()
	{
		TELDAZASoundMaster.OK();
		// The last edited deck is cleared before the team editor opens.
		DeckController.lastSettingDec = null;
		SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.TeamEdit, TeamEditPrefab);
	}

	void HowToButtonClicked()
	{
		TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Room, true);
		TELDAZASoundMaster.OK();
	}
}
