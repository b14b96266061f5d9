/*
 * Shows the selected character and runs the lesson purchase. The start button opens a confirm
 * dialog. On confirm, the cost is compared with the user's submoney: either the purchase coroutine
 * runs, or a shortage dialog offers the shop. The purchase records the character as it was, calls
 * the buy API, and reloads characters and user data. It then reselects every slot to refresh the
 * panels and switches to the animation dialog.
 */
using UnityEngine;
using System.Collections;

public class LessonCharacterSelect : MonoBehaviour
{
  private BaseChara baseCharacter;


  public UISprite characterImage;
  public UILabel characterNameLabel;
  public UILabel characterLevelLabel;
  public UILabel characterParamLabel;

  public LessonLevelUp lessonLevelUp;
  public UILabel SelectLabel;

  /// <summary>
  /// Write-only. Each assignment rewrites the labels at once, so the value must not be null.
  /// </summary>
  public BaseChara BaseChara {
    set { 
      baseCharacter = value; 
      characterNameLabel.text = baseCharacter.charaName;
      characterLevelLabel.text = Localization.Get ("Common_Character_Level") + " : " + baseCharacter.charaLv.ToString ();
      characterParamLabel.text = Localization.Get ("Common_Character_Status") + " : " + baseCharacter.CharaParam.ToString ();
    }
  }

  public void SetCharacterName (LessonController.CharaState state, GameObject characterObj)
  {
    // The enum member name becomes the sprite prefix; for example, CharaState.hana gives
    // "hana_01_01".
    characterImage.spriteName = state + "_01_01";
    // Moves the selection marker above the chosen slot, keeping the slot's x with a fixed y of 165
    // and z of 0.
    SelectLabel.transform.localPosition = new Vector3 (characterObj.transform.localPosition.x, 165);
  }

  private void LessonStartButtonClick ()
  {
    TELDAZASoundMaster.OK ();
    var dialog = HYConfirmDialog.Show (HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
    dialog.Title = Localization.Get ("Common_Dialog_Title");
    dialog.RightContent = Localization.Get ("Common_Yes");
    dialog.LeftContent = Localization.Get ("Common_No");
    // Placeholder {0} takes the cost and {1} takes the nickname.
    dialog.Content = string.Format (Localization.Get ("Lesson_LevelUp_Content"), lessonLevelUp.LevelUpCost, baseCharacter.nickName);
    dialog.Confirmed = LessonClicked;

  }

  private void LessonClicked ()
  {
    // A balance exactly equal to the cost is enough to proceed.
    if (lessonLevelUp.LevelUpCost <= TELDAZAUser.User.submoney) {
      StartCoroutine (LessonLevelUpRoutine ());
    } else {
      NoMoney ();
    }

  }

  private IEnumerator LessonLevelUpRoutine ()
  {
    if (GoogleAnalytics.instance) {
      GoogleAnalytics.instance.LogScreen("/Lesson/LessonLevelUp");
    }

    // Stored before the refresh so the animation can show the old status beside the new one.
    LessonController.BeforeChara = baseCharacter;

    CommunicatingPanel.SetPanelActive (true);
    // Each step yields until the previous one finishes: buy, reload lesson characters, reload
    // user, refresh user data.
    yield return StartCoroutine (LessonStartRoutine ());
    yield return StartCoroutine (SimpleSingleton<LessonController>.GetInstance.GetCharacterRoutine ());
    yield return StartCoroutine (TELDAZAUser.LoadRoutine ());
    yield return StartCoroutine (TELDAZAUser.UserDatasRefresh ());

    // InitFlag is set before every call because CharacterSelected clears it, so all reselections
    // stay silent. The last slot in the array is what the shared panels end up showing.
    for (int i = 0; i < SimpleSingleton<LessonController>.GetInstance.lessonChara.Length; i++) {
      SimpleSingleton<LessonController>.GetInstance.InitFlag = true;
      SimpleSingleton<LessonController>.GetInstance.lessonChara [i].GetComponent<LessonCharacter> ().CharacterSelected ();
    }

    SimpleSingleton<MyPageController>.GetInstance.ChangeDialog (MyPageController.ButtonState.LessonAnim, SimpleSingleton<MyPageController>.GetInstance.LessonAnimPrefab);

    CommunicatingPanel.SetPanelActive (false);
  }

  private void NoMoney ()
  {
    var dialog = HYConfirmDialog.Show (HYConfirmDialog.DialogMode.OKCancel, UICamera.mainCamera.gameObject);
    dialog.Title = Localization.Get ("Common_Dialog_Title");
    dialog.Content = Localization.Get ("Common_Short_Gold");
    dialog.RightContent = Localization.Get ("Common_Yes");
    dialog.LeftContent = Localization.Get ("Common_No");
    dialog.Confirmed = () => {
      // Opens the shop for this currency under the dialog's parent object.
      MainShop.Show (MainShop.ShopType.osaisen_submoney, dialog.transform.parent.gameObject);
    };
  }

  private IEnumerator LessonStartRoutine ()
  {
    yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine (
      () => {
      // The cost is read from LessonLevelUp when the request is built, so it includes any plus or
      // minus adjustments.
      return SolriZoerverKJ.BuyUserCharacterLesson (baseCharacter.characterID, lessonLevelUp.LevelUpCost);
    },
      (string json) => {


      }
    ));

    yield return StartCoroutine (TELDAZAUser.GetCharacterRoutine ());
    // Receives the same object that was recorded before the refresh; the animation reads the new
    // status from LessonController.Params instead.
    LessonController.ResultChara = baseCharacter;
  }


}
