/*
 * Chapter list entry that forwards its own click to the assigned ChapterSelectTop, doing nothing
 * when none is assigned.
 */
using UnityEngine;

public class ChapterSelectButton : MonoBehaviour {
	
	public ChapterSelectTop chapterSelectTop;

	void Start () {
		
	}
	
	void Update () {
	
	}

	public UILabel textData
	{
		get
		{
			return this.GetComponentInChildren<UILabel>();
		}
	}

	public void OnClickButton()
	{
		if( chapterSelectTop )
		{
			chapterSelectTop.OnClickChapterSelectButton( this );
		}
	}
}
