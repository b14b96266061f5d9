/*
 * Builds a grid of chapter buttons from a prefab and passes the chosen button to the stage
 * controller, then hides itself; at startup it passes null the same way. Adding a chapter only
 * raises a flag, so the grid is repositioned once on the next Update however many chapters were
 * added that frame.
 */
using UnityEngine;

public class ChapterSelectTop : MonoBehaviour {
	
	public GameObject chapterSelectGridTop;
	public GameObject chapterSelectPrefab;

	public StageSelectController stageController;

    private bool ChapterChange = false;
    void Start () {
		if( stageController )
		{
			stageController.OnClickChapterSelectButton( null );
			this.gameObject.SetActive( false );
		}
	}
	
	void Update () {
	    if(ChapterChange)
        {
            chapterSelectGridTop.GetComponent<UIGrid>().Reposition();
            ChapterChange = false;
        }
	}

   public void addChapter( string chapterName )
	{
		GameObject tmpObj = Instantiate( chapterSelectPrefab ) as GameObject;
		tmpObj.SetActive( true );
		PrefabController.SetParent( tmpObj, chapterSelectGridTop );
		tmpObj.GetComponentInChildren<UICustomLabel>().text = chapterName;
        ChapterChange = true;
    }

	public void OnClickChapterSelectButton( ChapterSelectButton obj )
	{
		if( stageController )
		{
			stageController.OnClickChapterSelectButton( obj );
			this.gameObject.SetActive( false );
		}
	}

}
