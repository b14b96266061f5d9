/*
 * Holds one page of a dialogue scene, built from a string dictionary. It can also gather every
 * page of one dialogue out of TELDAZAUser.Dialogues; Frame is what displays the result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BaseFrame
{
	/// <summary>
	/// Read with int.Parse, so an "id" value that is not numeric throws instead of leaving zero.
	/// </summary>
	public int frameID; 
	public string dialogueID = string.Empty;
	public string text = string.Empty;
	public string rightImagePath = string.Empty;
	public string leftImagePath = string.Empty;
	public string bgImagePath = string.Empty;
  
	public BaseFrame(Dictionary<string, string> dict)
	{
		// A null dictionary yields a frame with frameID 0 and every string empty.
		if(dict == null)
			return;
		
		if(dict.ContainsKey ("id") && dict ["id"] != null)
			frameID = int.Parse (dict ["id"]);
		if(dict.ContainsKey ("dialogue_id") && dict ["dialogue_id"] != null)
			dialogueID = dict ["dialogue_id"];
		if(dict.ContainsKey ("text") && dict ["text"] != null)
			text = dict ["text"];
		if(dict.ContainsKey ("right") && dict ["right"] != null)
			rightImagePath = dict ["right"];
		if(dict.ContainsKey ("left") && dict ["left"] != null)
			leftImagePath = dict ["left"];
		if(dict.ContainsKey ("bg") && dict ["bg"] != null)
			bgImagePath = dict ["bg"];
	}

	/// <summary>
	/// Returns every page whose dialogue_id equals dialogid, in the order of
	/// TELDAZAUser.Dialogues.Values. Gives an empty list when none match.
	/// </summary>
	public static List<BaseFrame> ToFrameList(string dialogid)
	{
		// dialogue_id is matched by exact string equality, so "7" and "07" are different
		// dialogues.
		return TELDAZAUser.Dialogues
			.Values
				.Where (dict => dict.ContainsKey ("dialogue_id") && dict ["dialogue_id"] != null && dialogid == dict ["dialogue_id"].ToString ())
					.Select (dict => new BaseFrame (dict))
						.ToList ();
	}
}
