/*
 * Plays the end-of-quest dialogue for the selected quest frame by frame, revealing each line one
 * character at a time, then returns to stage select. Awake stores the quest's end dialogue id,
 * Start loads its frames and clears the id, and Update calls Play every frame. Play starts the
 * typing coroutine once per dialogue frame; the first tap completes the line, and a second tap, or
 * any tap after typing finishes, advances. Reset clears the per-frame state and stops the
 * coroutine before each new frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;


public class ScenarioEndController : MonoBehaviour
{
    public GameObject NextPanel;
    public Frame Frame;
    public UITexture BGTexture;
    private const string testDialogID = "di_000001";
    private List<BaseFrame> scenarioDatas = new List<BaseFrame>();
    private int InputCount = 0;
    private string leftCharacter = string.Empty;
    private string rightCharacter = string.Empty;
    private int length = 0;
    private int currentframe = 0;
    private bool finishFlag = false;
    private bool talkFlag = false;
    private bool nextStateFlag = false;
    private bool skipFlag = false;
    string id = string.Empty;
    void Awake()
    {
        BGTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/story_a1_01", true);
        TELDAZAUser.CurrentDialogId = TELDAZAUser.SelectQuest.end_dialogue_id;
    }
    void Start()
    {
        Init();
    }

    void Update()
    {
        Play();
    }

    public void Init()
    {
        id = TELDAZAUser.CurrentDialogId;
        scenarioDatas = BaseFrame.ToFrameList(id);
        TELDAZAUser.CurrentDialogId = null;
        if (scenarioDatas.Count > 0)
        {
            Frame.BaseFrame = scenarioDatas[0];
            leftCharacter = Frame.BaseFrame.leftImagePath;
            rightCharacter = Frame.BaseFrame.rightImagePath;
        }
        else
        {
            // With no frames the flag is set first, so Play returns at once and End is not called
            // a second time.
            nextStateFlag = true;
            End();
        }
        Reset();
    }
    void End()
    {
        MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.Stage, MyPageController.GetInstance.StageSelectPrefab);
    }

    void Play()
    {
        if (nextStateFlag == true)
        {
            return;
        }
        if (skipFlag == true && nextStateFlag == false)
        {
            nextStateFlag = true;
            End();
        }

        if (talkFlag == false)
        {
            talkFlag = true;
            StartCoroutine(IEDrawText());
        }
        if (Input.GetMouseButtonDown(0))
        {
            InputCount++;
            // Clamped to 2 so repeated taps cannot grow the count; a value of 2 means advance.
            InputCount = Mathf.Clamp(InputCount, 0, 2);
            if (InputCount >= 2 || finishFlag == true)
            {
                leftCharacter = Frame.BaseFrame.leftImagePath;
                rightCharacter = Frame.BaseFrame.rightImagePath;
                // On the last frame currentframe stays put, End runs once, and the same frame is
                // reassigned and reset.
                if (currentframe < scenarioDatas.Count - 1)
                {
                    currentframe++;

                }
                else if (nextStateFlag == false)
                {
                    nextStateFlag = true;

                    End();
                }
                Frame.BaseFrame = scenarioDatas[currentframe];
                Reset();
            }
            else if (InputCount == 1)
            {
                // Setting length to the full text length makes the typing loop's next pass show
                // the whole line and then exit.
                length = Frame.BaseFrame.text.Length;
            }
        }

    }

    private IEnumerator IEDrawText()
    {
        if (Frame.BaseFrame.text == "Fade")
        {
            // 暗転中はさせない
            if (currentframe < scenarioDatas.Count - 1)
                currentframe++;
        }
        else
        {
            // The comparison is inclusive so the last pass shows every character: for a
            // 3-character line, length runs 0 to 3, four passes 0.05 s apart.
            while (Frame.BaseFrame.text.Length >= length)
            {
                Frame.TextLable.text = Frame.BaseFrame.text.Substring(0, length);
                length++;
                yield return new WaitForSeconds(0.05f);

            }

            finishFlag = true;
            NextPanel.SetActive(true);
            Frame.TextLable.text = Frame.BaseFrame.text;
        }
    }
    void Reset()
    {
        InputCount = 0;
        length = 0;

        Frame.TextLable.text = string.Empty;
        talkFlag = false;
        finishFlag = false;
        NextPanel.SetActive(false);
        StopAllCoroutines();
    }

    void Skip()
    {
        if (skipFlag == false)
        {
            skipFlag = true;
            TELDAZASoundMaster.OK();
        }
    }

    void CharacterChange()
    {
    }
}
