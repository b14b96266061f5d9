/*
 * Prices a lesson over a range of levels. The BaseChara setter fixes fromLevel at the current
 * level and toLevel one above it. SetLevelUpCost then reads the level table from LessonController,
 * and the plus and minus buttons move toLevel. For target T, the cost is row T-1's accum_exp times
 * levelUpCost minus the same product for row fromLevel-1.
 */
using UnityEngine;

public class LessonLevelUp : MonoBehaviour
{
  private BaseChara baseChara;
  private BaseLevelUp baseLevel;

  public int LevelUpCost { get; private set; }
	public UILabel fromLevelLabel;
	public UILabel toLevelLabel;
  public UILabel LessonCostLabel;
  public UILabel LevelMaxLabel;
  public GameObject LevelObject;
  public LessonController Parent;
  public GameObject LevelUpButton;

  public BaseChara BaseChara {
    set { 
      baseChara = value; 

      fromLevel = baseChara.charaLv;
      fromParam = baseChara.CharaParam;
      toLevel = baseChara.charaLv + 1;

      fromLevelLabel.text = fromLevel.ToString();
      toLevelLabel.text = toLevel.ToString();

    }
  }

  private int fromLevel;
  private int toLevel;
  private int fromParam;

  private System.Collections.Generic.List<BaseLevelUp> levels = new System.Collections.Generic.List<BaseLevelUp>();

  private void Start ()
  {

    // Clears a label that is found by its scene name "needMoney".
    UILabel label = GameObject.Find("needMoney").GetComponent<UILabel>();
    label.text = string.Empty;
  }

  public void SetLevelUpCost ()
  {
    Parent = FindObjectOfType<LessonController> ();

    // A fromLevel at or beyond the table length is treated as max level, which hides the cost and
    // the button.
    if (fromLevel < Parent.levelUps.Count) {
      levels = Parent.levelUps;

      // Worked example: fromLevel 2, row 2 accum_exp 250, row 1 accum_exp 100, levelUpCost 10
      // gives 2500 - 1000 = 1500. Row fromLevel-1 is read, so fromLevel must be at least 1.
      LevelUpCost = levels [fromLevel].accum_exp * levels [fromLevel].levelUpCost -
				                  levels [fromLevel - 1].accum_exp * levels[fromLevel - 1].levelUpCost;
      LessonCostLabel.text = Localization.Get ("Lesson_needMoney") + "  " + LevelUpCost.ToString ();
      LevelMaxLabel.gameObject.SetActive (false);
      LevelObject.SetActive (true);
      LevelUpButton.SetActive (true);
    } else {
      levels = Parent.levelUps;
      LevelObject.SetActive (false);
      LevelUpButton.SetActive (false);
      LevelMaxLabel.gameObject.SetActive (true);
      LevelMaxLabel.text = Localization.Get ("Lesson_Level_Max");
    }
  }


	void PlusButtonClick ()
	{
		// The cost uses row toLevel before the increment, which equals row T-1 for the new target
		// T. From toLevel 3 this prices target 4 as row 3 minus row fromLevel-1.
		if (levels.Count > toLevel) {
			TELDAZASoundMaster.OK ();
      LevelUpCost = levels [toLevel].accum_exp * levels [toLevel].levelUpCost - 
				levels [fromLevel - 1].accum_exp * levels [fromLevel -1].levelUpCost;
      LessonCostLabel.text = Localization.Get ("Lesson_needMoney") + "  " + LevelUpCost.ToString ();
      
      toLevel++;
      toLevelLabel.text = toLevel.ToString();
    }
	}

	void MinusButtonClick ()
	{
		// Keeps toLevel at least fromLevel+1, so the range never drops below one level.
		if (fromLevel < toLevel-1) {
			TELDAZASoundMaster.Cancel ();
      toLevel--;

      toLevelLabel.text = toLevel.ToString ();
      LevelUpCost = levels [toLevel - 1].accum_exp * levels [toLevel -1].levelUpCost -
				                  levels [fromLevel-1].accum_exp * levels [fromLevel-1].levelUpCost;
      LessonCostLabel.text = Localization.Get ("Lesson_needMoney") + "  " + LevelUpCost.ToString ();

    }
	}
}
