/*
 * Plays a dialogue scenario frame by frame. Awake copies the selected quest's dialogue ID, Init
 * loads that scenario's frames and clears the ID so it plays only once, and Play, called every
 * frame, starts a coroutine that types the current frame's text one character every 0.05 seconds.
 * A first tap shows the whole text; a second tap, or any tap after typing finishes, advances to
 * the next frame. After the last frame, on skip, or for an empty scenario, End switches to the
 * stage start dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class ScenarioController : MonoBehaviour {
	
    private const string testDialogID = "di_000001";
	
	public GameObject NextPanel;
	public Frame Frame;
	private List<BaseFrame> scenarioDatas = new List<BaseFrame>();
	
	private string leftCharacter = string.Empty;
	private string rightCharacter = string.Empty;
	private string id = string.Empty;
	public UITexture BGTexture;

	void Awake()
	{
		BGTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/story_a1_01", true);
        TELDAZAUser.CurrentDialogId = TELDAZAUser.SelectQuest.dialogue_id;
	}
	
	
	// Use this for initialization
	void Start () {
		Init ();
	}
	
	/// <summary>
	/// InputCount counts taps on the current frame (clamped to 0..2), length is the number of
	/// characters to show next, and currentframe indexes scenarioDatas.
	/// </summary>
	private int InputCount;
	private int length;
	private int currentframe;
	void Update () {
		Play();
	}
	
	//Scenario Section
	
	public void Init()
	{
		id = TELDAZAUser.CurrentDialogId;
        // ダイアログを1度だけの再生にするためダイアログIDをリセット
		scenarioDatas = BaseFrame.ToFrameList(id);
	    TELDAZAUser.CurrentDialogId = null;
		if(scenarioDatas.Count > 0)
		{
			Frame.BaseFrame = scenarioDatas[0];
			leftCharacter = Frame.BaseFrame.leftImagePath;
			rightCharacter = Frame.BaseFrame.rightImagePath;		
		}
		else
		{
			nextStateFlag = true;
			End();
		}
		
		Reset ();
	}
	
	
	private void End()
	{
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.StageStart,
            MyPageController.GetInstance.StageStartPrefab);
	}
	
	private bool finishFlag;
	
	private bool talkFlag;
	/// <summary>
	/// Once set, Play returns at once, so End is reached only one time.
	/// </summary>
	private bool nextStateFlag;
	private void Play(){
		if(nextStateFlag)
		{
			return;
		}
		
		if(skipFlag && !nextStateFlag)
		{
			nextStateFlag = true;
			End();
		}
		
		if(!talkFlag)
		{
			talkFlag = true;
			StartCoroutine(IEDrawText());
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			InputCount++;
			InputCount = Mathf.Clamp(InputCount, 0, 2);
			if(InputCount >= 2 || finishFlag)
			{
				leftCharacter = Frame.BaseFrame.leftImagePath;
				rightCharacter = Frame.BaseFrame.rightImagePath;	
							
				// On the last frame the index stays put; End is called, the same frame is reset,
				// and from then on Play does nothing.
				if(currentframe < scenarioDatas.Count - 1)
				{
					currentframe++;
				}else
				{
					if(!nextStateFlag)
					{
						nextStateFlag = true;
						
						End();
					}
				}
				
				Frame.BaseFrame = scenarioDatas[currentframe];
				Reset();
			}else if(InputCount == 1)
			{
				// Jumping length to the full text makes the typing loop write the whole text on
				// its next pass and finish.
				length = Frame.BaseFrame.text.Length;
			}
		}	
	}
	
	
	IEnumerator IEDrawText()
	{
		// A frame whose text is "Fade" types nothing; only currentframe moves, and Frame.BaseFrame
		// and finishFlag are left unchanged.
		if(Frame.BaseFrame.text == "Fade")
		{
			if(currentframe < scenarioDatas.Count -1)
			{
				currentframe ++;
			}
		}else{
			// Example: for text "abc", length 0 to 3 shows "", "a", "ab", "abc", and the loop ends
			// after about 0.2 seconds.
			while(Frame.BaseFrame.text.Length >= length)
			{
				Frame.TextLable.text = Frame.BaseFrame.text.Substring(0,length);
				length ++;
				yield return new WaitForSeconds(0.05f);
			}	
			
			finishFlag = true;
			NextPanel.SetActive(true);
			Frame.TextLable.text = Frame.BaseFrame.text;
		}
	}
	
	
	private void Reset()
	{
		InputCount = 0;
		length = 0;
		Frame.TextLable.text = string.Empty;
		
		talkFlag =false;
		finishFlag = false;
		NextPanel.SetActive(false);
		
		// Stops the previous frame's typing; with talkFlag false, Play starts a new typing
		// coroutine on the next Update.
		StopAllCoroutines();
	}
	
	private bool skipFlag;
	/// <summary>
	/// Only sets the flag; Play ends the scenario on the next Update, and the sound plays only the
	/// first time.
	/// </summary>
	private void Skip()
	{
		if(!skipFlag)
		{
			skipFlag = true;
			TELDAZASoundMaster.OK();
		}
	}
	
	private void CharacterChange()
	{
		
	}
	
}
