/*
 * Builds character records from a server response. JsonToList parses the text with the Prime31
 * dictionaryFromJson extension, walks entry.characters, and passes each element to the
 * constructor. The constructor copies only the keys that are present and non-null, so any missing
 * key leaves its field at the default: null for strings, zero for ints.
 */
using System.Collections.Generic;
using Prime31;


public class BaseChara
{

  public string characterID;
  public string charaName;
  public string nickName;
  public int charaLv;
  public int charaExp;
  public int CharaParam;
  public int lessonFrom;
  public int lessonTo;



  /// <summary>
  /// A null dictionary gives a record with all defaults. Numbers go through ToString and then
  /// int.Parse, so both 3 and "3" parse, but "3.5" throws FormatException.
  /// </summary>
  public BaseChara (Dictionary<string, object> dict)
  {
    if (dict == null)
      return;

    if (dict.ContainsKey ("character_id") && dict ["character_id"] != null) {
      characterID = dict ["character_id"].ToString ();
    }

    if (dict.ContainsKey ("lesson_level") && dict ["lesson_level"] != null) {
      charaLv = int.Parse (dict ["lesson_level"].ToString ());
    }

    if (dict.ContainsKey ("lesson_exp") && dict ["lesson_exp"] != null) {
      charaExp = int.Parse (dict ["lesson_exp"].ToString ());
    }

    if (dict.ContainsKey ("bright") && dict ["bright"] != null) {
      // The "bright" value lands in CharaParam, which the lesson screens show as the character's
      // status.
      CharaParam = int.Parse (dict ["bright"].ToString ());
    }

    if (dict.ContainsKey ("lesson_exp_from") && dict ["lesson_exp_from"] != null) {
      lessonFrom = int.Parse (dict ["lesson_exp_from"].ToString ());
    }

    if (dict.ContainsKey ("lesson_exp_to") && dict ["lesson_exp_to"] != null) {
      lessonTo = int.Parse (dict ["lesson_exp_to"].ToString ());
    }

    if (dict.ContainsKey ("name") && dict ["name"] != null) {
      charaName = dict ["name"].ToString ();
    }

    if (dict.ContainsKey ("nickname") && dict ["nickname"] != null) {
      nickName = dict ["nickname"].ToString ();
    }

  }

  public static List<BaseChara> JsonToList (string json)
  {
    List<BaseChara> list = new List<BaseChara> ();

    Dictionary<string, object> wrapDict = json.dictionaryFromJson ();

    // Only the presence of "result" is tested here, not its value; LessonController checks the
    // boolean before calling.
    if (wrapDict.ContainsKey ("result")) {
      Dictionary<string, object> dict = wrapDict ["entry"] as Dictionary<string, object>;
      List<object> objList = dict ["characters"] as List<object>;
      foreach (object obj in objList) {
        // An element that is not a dictionary becomes null through the as cast, and the
        // constructor then returns an all-default record instead of skipping it.
        Dictionary<string, object> wsDict = obj as Dictionary<string, object>;
        BaseChara chara = new BaseChara (wsDict);
        list.Add (chara);
      }

    }
    return list;
  }


}
