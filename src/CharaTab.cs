using UnityEngine;

public class CharaTab : MonoBehaviour
{
	public int charaNo = 0;
	public System.Action<int> clickCharaTabAction;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
    /// <summary>
    /// Reports this tab's charaNo to whoever set the action; nothing happens if none is set.
    /// </summary>
    public void clickCharaTab()
    {
		if (clickCharaTabAction != null) {
			clickCharaTabAction (charaNo);
		}
	}
}
