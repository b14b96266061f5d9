/*
 * Sits on each selectable character slot. Selecting a slot pushes its BaseChara into the shared
 * LessonCharacterSelect and LessonLevelUp panels and then recomputes the lesson cost.
 */
using UnityEngine;

public class LessonCharacter : MonoBehaviour
{

  private BaseChara baseChara;
  public LessonController.CharaState State;

  public LessonCharacterSelect characterSelect;
  public LessonLevelUp lessonLevelUp;

  public BaseChara BaseChara {
    set { baseChara = value; }
  }

  public void CharacterSelected ()
  {
    // InitFlag silences selections made by code, at startup and after a lesson. It is cleared
    // right afterwards, so the next user tap plays the sound.
    if (!SimpleSingleton<LessonController>.GetInstance.InitFlag) {
      TELDAZASoundMaster.OK ();
    }
    SimpleSingleton<LessonController>.GetInstance.InitFlag = false;
    characterSelect.SetCharacterName (State, this.gameObject);
    characterSelect.BaseChara = baseChara;

    // The setter must run before SetLevelUpCost, because the cost depends on the fromLevel that
    // the setter fixes.
    lessonLevelUp.BaseChara = baseChara;
    lessonLevelUp.SetLevelUpCost ();
  }
}
