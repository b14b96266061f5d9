/*
 * Shows the level-up result. It maps ResultChara's character id to a sprite and a Params index,
 * then shows the status from BeforeChara against the refreshed value in Params. It also plays a
 * sound and spins three decorations every frame. The back button returns to the lesson dialog.
 */
using UnityEngine;

public class LessonLevelUpAnim : MonoBehaviour
{
  public UISprite CharacterImage;
  public GameObject BackButton;
  public UITweener Tweener;
  public GameObject[] RotateAnim;
  public UILabel BrightLabel;
  // Use this for initialization
  void Start ()
  {
    int index = 0;

    // An unmatched id leaves the sprite unchanged and the index at 0.
    switch (LessonController.ResultChara.characterID) {
    case "ch_000001":
      CharacterImage.spriteName = "naru_01_01";
      // Each index must match the position at which GetCharacterRoutine stored this character in
      // Params.
      index = 0;
      break;
    case "ch_000002":
      CharacterImage.spriteName = "yaya_01_01";
      index = 1;
      break;
    case "ch_000003":
      CharacterImage.spriteName = "hana_01_01";
      index = 2;
      break;
    case "ch_000004":
      CharacterImage.spriteName = "tami_01_01";
      index = 3;
      break;
    case "ch_000005":
      CharacterImage.spriteName = "mati_01_01";
      index = 4;
      break;
    }

    BrightLabel.text = string.Format (Localization.Get ("Lesson_fromTo"), LessonController.BeforeChara.CharaParam, LessonController.Params [index]);
    SoundMaster.PlaySound ("SE/SE16");
  }

  // Update is called once per frame
  void Update ()
  {
    // Each vector is in degrees per second and is scaled by deltaTime, so the spin speed does not
    // depend on frame rate. RotateAnim needs at least three entries.
    RotateAnim [0].transform.Rotate (new Vector3 (0, 0, -15) * Time.deltaTime);
    RotateAnim [1].transform.Rotate (new Vector3 (0, 0, -30) * Time.deltaTime);
    RotateAnim [2].transform.Rotate (new Vector3 (0, 0, -20) * Time.deltaTime);


  }

  void BackButtonClicked ()
  {
    TELDAZASoundMaster.Cancel ();
    SimpleSingleton<MyPageController>.GetInstance.ChangeDialog (MyPageController.ButtonState.Lesson, SimpleSingleton<MyPageController>.GetInstance.LessonPrefab);
  }

}
