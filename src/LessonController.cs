/*
 * Drives the lesson screen. On start it loads the background, then fetches the user's characters
 * and the lesson cost table in sequence, selects the slot at index 2, and shows the tutorial on
 * the first visit. Character data is handed to the slot components by array position and mirrored
 * into the static Params. Params, ResultChara and BeforeChara are static, so they outlive this
 * object and reach the animation screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;


public class LessonController : SimpleSingleton<LessonController>
{
  public GameObject BackBG;
  public GameObject[] lessonChara;

  public List<BaseChara> lessonCharas = new List<BaseChara> ();
  public List<BaseLevelUp> levelUps = new List<BaseLevelUp> ();
  public bool InitFlag;

  /// <summary>
  /// Member names double as sprite name prefixes in LessonCharacterSelect.
  /// </summary>
  public enum CharaState
  {
    None,
    mati,
    yaya,
    hana,
    naru,
    tami
  }

  /// <summary>
  /// Holds one status per list position. GetCharacterRoutine writes index i for each returned
  /// character, so the response must have at most five entries and no more than lessonChara has
  /// slots.
  /// </summary>
  public static int[] Params = new int[ 5 ];

  public static BaseChara ResultChara;
  public static BaseChara BeforeChara;

  public UITweener Tweener;

  // Use this for initialization
  void Start ()
  {
    BackBG.GetComponent<UITexture>().mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/charalesson_bg");

    InitFlag = true;
    StartCoroutine (InitializeLessonRoutine ());
  }

  IEnumerator InitializeLessonRoutine ()
  {
    CommunicatingPanel.SetPanelActive (true);
    yield return StartCoroutine (GetCharacterRoutine ());
    yield return StartCoroutine (GetLessonListRoutine ());
    // Runs only after both requests, so the slot already has its BaseChara and levelUps is filled
    // for SetLevelUpCost; InitFlag from Start keeps it silent.
    lessonChara [2].GetComponent<LessonCharacter> ().CharacterSelected ();
    CommunicatingPanel.SetPanelActive (false);

    if (TutorialDetail.IsFirstTutorial (TutorialDetail.PageIndex.Lesson)) {
      TutorialDetail.CreateDialog (TutorialDetail.PageIndex.Lesson, true);
    }
  }

  public IEnumerator GetCharacterRoutine ()
  {
    yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine (
      () => {
      return SolriZoerverKJ.GetUserCharacterList ();
    },
      (string json) => {
      var wrapDict = json.dictionaryFromJson ();
      if ((bool)wrapDict ["result"]) {
        List<BaseChara> list = BaseChara.JsonToList (json);
        for (int i = 0; i < list.Count; i++) {
          // Slot i receives list element i, so the server's order decides which GameObject shows
          // which character.
          lessonChara [i].GetComponent<LessonCharacter> ().BaseChara = list [i];
          Params [i] = list [i].CharaParam;
        }
      }


    }
    ));
  }

  IEnumerator GetLessonListRoutine ()
  {

    yield return TELDAZAUser.instance.StartCoroutine (TELDAZAUser.CallAPIRoutine (
      () => {
      return SolriZoerverKJ.GetLessonList ();
    },
      (string json) => {
      var wrapDict = json.dictionaryFromJson ();
      if ((bool)wrapDict ["result"]) {
        List<BaseLevelUp> list = BaseLevelUp.JsonToList (json);
        // Replaces the whole table, which LessonLevelUp reads on each cost computation.
        levelUps = list;
      }
    }
    ));
  }



  // Update is called once per frame
  void Update ()
  {
  }

  private void CloseButtonClicked ()
  {
    TELDAZASoundMaster.Cancel ();
    // The object is destroyed only after the reverse tween finishes, so the closing animation
    // plays out in full.
    EventDelegate.Add (Tweener.onFinished, () => {
      DestroyObject(gameObject);
    });
    Tweener.PlayReverse ();
  }

  private void HowToButtonClicked ()
  {
    TutorialDetail.CreateDialog (TutorialDetail.PageIndex.Lesson, true);
    TELDAZASoundMaster.OK ();
  }
}
