/*
 * Turns a lesson-table response into one BaseLevelUp per row. Each row holds its level and
 * accumulated exp, plus the response-wide submoney value copied into levelUpCost. LessonLevelUp
 * multiplies accum_exp by levelUpCost to price a lesson.
 */
using System.Collections.Generic;
using Prime31;


public class BaseLevelUp
{

  public int level;
  public int accum_exp;
  public int levelUpCost;


  public BaseLevelUp (Dictionary<string, object> dict)
  {
    if (dict == null)
      return;

    if (dict.ContainsKey ("level") && dict ["level"] != null) {
      level = int.Parse (dict ["level"].ToString ());
    }

    if (dict.ContainsKey ("accum_exp") && dict ["accum_exp"] != null) {
      accum_exp = int.Parse (dict ["accum_exp"].ToString ());
    }
  }

  public static List<BaseLevelUp> JsonToList (string json)
  {
    List<BaseLevelUp> list = new List<BaseLevelUp> ();
    // Stays zero when submoney is absent, which makes every computed lesson cost zero.
    int cost = 0;

    Dictionary<string, object> wrapDict = json.dictionaryFromJson ();

    // Casts result to bool, so a missing key or a non-boolean value throws here.
    if ((bool)wrapDict ["result"]) {
      Dictionary<string, object> dict = wrapDict ["entry"] as Dictionary<string, object>;
      if (dict.ContainsKey ("submoney") && dict ["submoney"] != null) {
        cost = int.Parse (dict ["submoney"].ToString ());
      }
      List<object> objList = dict ["lessons"] as List<object>;
      foreach (object obj in objList) {
        Dictionary<string, object> lessonDict = obj as Dictionary<string, object>;
        BaseLevelUp levelUp = new BaseLevelUp (lessonDict);
        // Every row gets the same cost. LessonLevelUp looks rows up by list position, not by the
        // level field.
        levelUp.levelUpCost = cost;
        list.Add (levelUp);
      }
    }
    return list;
  }
}
