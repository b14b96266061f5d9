/*
 * Shows tutorial pages as a modal dialog and records on the server which tutorials the user has
 * finished. Pages come from the static tutorialData table, indexed by PageIndex; consecutive
 * entries with the same group form one multi-page tutorial that CloseDialog walks through. The
 * user's progress is one integer whose low three bits count progress through the first three
 * groups, while higher bits mark later tutorials one bit each. The static dialogObj allows one
 * dialog at a time, and rewards returned by a save are kept in TutorialRewardItem, which
 * TutorialRewardDialog reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Prime31;

public class TutorialDetail : SimpleSingleton<TutorialDetail> 
{
	/// <summary>
	/// One page: save is the progress value its tutorial writes and group ties the pages of one
	/// tutorial together; the constructors set either texture or the left and right pair, leaving
	/// the other empty.
	/// </summary>
	public class TutorialData
	{
        public int save;
        public int group;
        public int width;
        public int height;
        public string texture;
        public string texture_l;
        public string texture_r;
        public string message;
		public TutorialData(int in_save, int in_group, string in_message, int in_width, int in_height, string in_texture)
        {
            save = in_save;
            group = in_group;
            width = in_width;
            height = in_height;
            texture = in_texture;
            texture_l = string.Empty;
            texture_r = string.Empty;
            message = in_message;
        }
        public TutorialData(int in_save, int in_group, string in_message, int in_width, int in_height, string in_texture_l, string in_texture_r)
        {
            save = in_save;
            group = in_group;
            width = in_width;
            height = in_height;
            texture = string.Empty;
            texture_l = in_texture_l;
            texture_r = in_texture_r;
            message = in_message;
        }
    }
    /// <summary>
    /// Members line up one-to-one with the tutorialData entries, so a PageIndex cast to int indexes
    /// the table.
    /// </summary>
    public enum PageIndex
    {
        Basic_1,
        Basic_2,
        Basic_3,
        Hanabi_1,
        Hanabi_2,
        Skill_1,
        Skill_2,
        Apple,
        Ice,
        Buddha,
        Home,
        Room,
        Lesson,
        Deck,
        TeamEdit,
        Ranking,
    }

    /// <summary>
    /// Entries 0 to 6 use save values 1, 2 and 3 as counts in the low three bits; later entries use
    /// single bits from 0x8 upward, and the last entry's save of 0 makes IsFirstTutorial always
    /// false for it.
    /// </summary>
    public static TutorialData[] tutorialData = {
        new TutorialData(0x00000001, 1, "TUTORIAL_TEXT_01", 600, 400, "Textures_Tutorial/tutorial_a1_01"),
        new TutorialData(0x00000001, 1, "TUTORIAL_TEXT_02", 600, 500, "Textures_Tutorial/tutorial_a1_02"),
        new TutorialData(0x00000001, 1, "TUTORIAL_TEXT_03", 600, 360, "Textures_Tutorial/tutorial_a1_03"),
        new TutorialData(0x00000002, 2, "TUTORIAL_TEXT_04", 600, 400, "Textures_Tutorial/tutorial_a1_04"),
        new TutorialData(0x00000002, 2, "TUTORIAL_TEXT_05", 290, 400, "Textures_Tutorial/tutorial_a1_05_l", "Textures_Tutorial/tutorial_a1_05_r"),
        new TutorialData(0x00000003, 3, "TUTORIAL_TEXT_06", 600, 400, "Textures_Tutorial/tutorial_a1_06"),
        new TutorialData(0x00000003, 3, "TUTORIAL_TEXT_07", 600, 400, "Textures_Tutorial/tutorial_a1_07"),
        new TutorialData(0x00000008, 4, "TUTORIAL_TEXT_08", 600, 400, "Textures_Tutorial/tutorial_a1_08"),
        new TutorialData(0x00000010, 5, "TUTORIAL_TEXT_09", 600, 400, "Textures_Tutorial/tutorial_a1_09"),
        new TutorialData(0x00000020, 6, "TUTORIAL_TEXT_10", 600, 500, "Textures_Tutorial/tutorial_a1_10"),
        new TutorialData(0x00000040, 7, "TUTORIAL_TEXT_11", 600, 400, "Textures_Tutorial/tutorial_a1_11"),
        new TutorialData(0x00000080, 8, "TUTORIAL_TEXT_12", 600, 400, "Textures_Tutorial/tutorial_a1_12"),
        new TutorialData(0x00000100, 9, "TUTORIAL_TEXT_13", 600, 360, "Textures_Tutorial/tutorial_a1_13"),
        new TutorialData(0x00000200, 10, "TUTORIAL_TEXT_14", 600, 320, "Textures_Tutorial/tutorial_a1_14"),
        new TutorialData(0x00000400, 11, "TUTORIAL_TEXT_15", 600, 320, "Textures_Tutorial/tutorial_a1_15"),
        new TutorialData(0x00000000, 12, "TUTORIAL_TEXT_16", 600, 400, "Textures_Tutorial/tutorial_a1_16"),
	};

    public GameObject HowToPlayPrefab;
    public TweenPosition Tweener;
    public GameObject OKButton;
    public GameObject closeButton;
    public GameObject gotoButton;
	public UITexture Texture;
    public UITexture TextureL;
    public UITexture TextureR;
    public UILabel Message;
    public UILabel gotoLabel;
	
	private static string prefab = "Prefabs/UI/Common/TutorialDetail";
	private static GameObject dialogObj = null;
	/// <summary>
	/// These describe the one open dialog; CreateDialog sets them and CloseDialog reads them after
	/// the instance is destroyed.
	/// </summary>
	private static int pageIndex = 0;
	private static bool callMypage = false;
	private static bool backToMenu = false;
    private static bool homeHowTo = false;

    /// <summary>
    /// Capped at 2047, which covers the low three bits and the flags up to 0x400; with no user it
    /// reads 0 and writes are dropped.
    /// </summary>
    private static int UserTutorial
    {
        get
        {
            int curTutorial = 0;
            if (TELDAZAUser.User != null)
            {
                curTutorial = TELDAZAUser.User.tutorial;
                if (curTutorial > 2047) curTutorial = 2047;
            }
            return curTutorial;
        }
        set
        {
            if (TELDAZAUser.User != null)
            {
                TELDAZAUser.User.tutorial = value;
            }
        }
    }

    private const string basic_title = "qt_100101";
    private const string hanabi_title = "qt_100102";
    private const string skill_title = "qt_100103";

    public class RewardItem
    {
        public string item_id;
        public int count;

        public RewardItem()
        {
            item_id = string.Empty;
            count = 0;
        }
        public RewardItem(string in_item_id, int in_count)
        {
            item_id = in_item_id;
            count = in_count;
        }
    }

    public static List<RewardItem> TutorialRewardItem = null;

    public static bool IsOpen
    {
        get
        {
            return dialogObj != null;
        }
    }

    /// <summary>
    /// Maps the three basic quest titles to the first page of their tutorial; any other title falls
    /// back to the selected quest's first bonus target, and -1 means no tutorial.
    /// </summary>
    public static int IndexOf(string title)
    {
        if (title == basic_title)
            return (int)PageIndex.Basic_1;
        else if (title == hanabi_title)
            return (int)PageIndex.Hanabi_1;
        else if (title == skill_title)
            return (int)PageIndex.Skill_1;
        else
        {
            BaseQuest quest = TELDAZAUser.SelectQuest;
            if (quest != null)
            {
                if (quest.bonus_target_1 == BaseQuest.QuestTargetType.ApplePieceDestroy)
                    return (int)PageIndex.Apple;
                else if (quest.bonus_target_1 == BaseQuest.QuestTargetType.IcePieceDestroy)
                    return (int)PageIndex.Ice;
                else if (quest.bonus_target_1 == BaseQuest.QuestTargetType.BuddaPieceDestroy)
                    return (int)PageIndex.Buddha;
            }
        }
        return -1;
    }

    public static int GetPageIndex(string title)
    {
        return IndexOf(title);
    }

    public static bool IsFirstTutorial(string title)
    {
        int index = IndexOf(title);
        if (index >= 0)
            return IsFirstTutorial((PageIndex)index);
        else
            return false;
    }
    
    /// <summary>
    /// For the first seven pages the low three bits act as a counter: with progress 1, the Basic
    /// pages (save 1) are done while Hanabi (save 2) is still first. Other pages test their own
    /// bit; for example Ice (0x10) is first unless bit 0x10 is set.
    /// </summary>
    public static bool IsFirstTutorial(PageIndex index)
    {
        switch (index)
        {
            case PageIndex.Basic_1:
            case PageIndex.Basic_2:
            case PageIndex.Basic_3:
            case PageIndex.Hanabi_1:
            case PageIndex.Hanabi_2:
            case PageIndex.Skill_1:
            case PageIndex.Skill_2:
                return (UserTutorial & 7) < tutorialData[(int)index].save;
            default:
                return (UserTutorial & (int)tutorialData[(int)index].save) != (int)tutorialData[(int)index].save;
        }
    }

    private static int GetSaveTutorial(PageIndex index)
    {
        switch (index)
        {
            case PageIndex.Basic_1:
            case PageIndex.Basic_2:
            case PageIndex.Basic_3:
            case PageIndex.Hanabi_1:
            case PageIndex.Hanabi_2:
            case PageIndex.Skill_1:
            case PageIndex.Skill_2:
                {
                    // Counter pages keep the higher bits and add one to the low counter, so 0x13
                    // becomes 0x14; the page's own save value is not used here.
                    int upload = UserTutorial & ~7;
                    int curTutorial = UserTutorial & 7;
                    return upload + (curTutorial + 1);
                }
            default:
                // Other pages OR in their bit, so saving twice leaves the value unchanged.
                return UserTutorial | (int)tutorialData[(int)index].save;
        }
    }

    public static TutorialDetail CreateDialog(PageIndex index, bool isMypage=false, bool isBack=false, bool isHome=false)
    {
        return CreateDialog((int)index, isMypage, isBack, isHome);
    }
    /// <summary>
    /// Returns null for a negative index or while a dialog is open, so a -1 from IndexOf opens
    /// nothing; an index past the end of the table throws at tutorialData[index].
    /// </summary>
    public static TutorialDetail CreateDialog(int index=0, bool isMypage=false, bool isBack=false, bool isHome=false)
    {
        bool flag = true;

        if (index < 0)
            return null;

        if (dialogObj == null)
        {
            pageIndex = index;
            callMypage = isMypage;
            backToMenu = isBack;
            homeHowTo = isHome;

            // dialogObj first holds the loaded prefab; Update then replaces it with the instance.
            dialogObj = ResourceLoader.Get<GameObject>(prefab);
            GameObject obj = Instantiate(dialogObj) as GameObject;
            // Dialogs opened from my page attach to the main UI camera, and all others to the
            // UIManager's camera.
            PrefabController.SetParent(obj, callMypage ? UICamera.mainCamera.gameObject : SimpleSingleton<UIManager>.GetInstance.UICamera.gameObject);
            TutorialDetail dialog = obj.GetComponent<TutorialDetail>();
            TutorialData data = tutorialData[index];
            // Single-image pages size and show Texture; split pages give both halves the same
            // size, 290 by 400 each for Hanabi_2.
            if (data.texture != string.Empty)
            {
                dialog.Texture.mainTexture = AssetLoader.LoadAsset<Texture>(data.texture, true);
                dialog.Texture.width = data.width;
                dialog.Texture.height = data.height;
                dialog.Texture.enabled = true;
                dialog.TextureL.enabled = false;
                dialog.TextureR.enabled = false;
            }
            else
            {
                dialog.TextureL.mainTexture = AssetLoader.LoadAsset<Texture>(data.texture_l, true);
                dialog.TextureL.width = data.width;
                dialog.TextureL.height = data.height;
                dialog.TextureR.mainTexture = AssetLoader.LoadAsset<Texture>(data.texture_r, true);
                dialog.TextureR.width = data.width;
                dialog.TextureR.height = data.height;
                dialog.Texture.enabled = false;
                dialog.TextureL.enabled = true;
                dialog.TextureR.enabled = true;
            }
            dialog.Message.text = Localization.Get(data.message);
            // Index 10 is PageIndex.Home; when opened from home, the OK button is replaced by
            // close and goto buttons.
            if (index == 10 && homeHowTo)
            {
                dialog.OKButton.SetActive(false);
                dialog.closeButton.SetActive(true);
                dialog.gotoButton.SetActive(true);
                dialog.gotoLabel.text = Localization.Get("TUTORIAL_GOTO_HOWTO");
            }
            else
            {
                // Otherwise my-page dialogs show only close, and all others only OK.
                dialog.OKButton.SetActive(!(callMypage == flag));
                dialog.closeButton.SetActive(callMypage == flag);
                dialog.gotoButton.SetActive(false);
            }

            return dialog;
        }
        
        return null;
    }

	/// <summary>
	/// Clears the slot on any destruction so CreateDialog can open a dialog again.
	/// </summary>
	void OnDestroy()
	{
		dialogObj = null;
	}

	// Update is called once per frame
	void Update () {
		// Reassigned every frame, keeping IsOpen true while this instance exists.
		dialogObj = gameObject;
	}

	/// <summary>
	/// After the reverse tween, a following page in the same group opens a fresh dialog; at a
	/// group's last page, or for a my-page dialog, progress is saved only if the tutorial is still
	/// unseen. For example, closing Basic_1 opens Basic_2, while closing Basic_3 saves because
	/// Hanabi_1 has group 2.
	/// </summary>
	void CloseDialog()
	{
        EventDelegate.Add(Tweener.onFinished, () =>
		{
			DestroyObject(gameObject);
			dialogObj = null;

            TutorialData curData = tutorialData[pageIndex];
            if (callMypage == false)
            {
                // A chained page loses callMypage, backToMenu and homeHowTo, since CreateDialog is
                // called here with its defaults.
                if (pageIndex + 1 < tutorialData.Length && curData.group == tutorialData[pageIndex + 1].group)
                    CreateDialog(pageIndex + 1);
                else if (IsFirstTutorial((PageIndex)pageIndex))
                    StartCoroutine(SaveTutorialRoutine(GetSaveTutorial((PageIndex)pageIndex)));
            }
            else
            {
                if (IsFirstTutorial((PageIndex)pageIndex))
                    StartCoroutine(SaveTutorialRoutine(GetSaveTutorial((PageIndex)pageIndex)));
            }
        }, true);
		Tweener.PlayReverse(); 
	}

	void OKButtonClicked()
	{
        TELDAZASoundMaster.OK();
        CloseDialog();
        // When opened from home, the how-to screen opens at once, without waiting for the closing
        // tween.
        if (homeHowTo)
        {
            MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.HowToPlay, HowToPlayPrefab);
        }
    }
	void CloseButtonClicked()
	{
        TELDAZASoundMaster.Cancel();
        CloseDialog();
        // backToMenu likewise returns to the how-to screen right away.
        if (backToMenu)
		{
			MyPageController.GetInstance.ChangeDialog(MyPageController.ButtonState.HowToPlay, HowToPlayPrefab);
		}
	}

    /// <summary>
    /// Local progress is updated before the request, so IsFirstTutorial checks already see the new
    /// value; rewards from the response replace TutorialRewardItem.
    /// </summary>
    IEnumerator SaveTutorialRoutine(int value)
    {
        if (TELDAZAUser.User == null)
            yield break;

        UserTutorial = value;
        yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(
            () => { return SolriZoerverKJ.SaveTutorial(value); },
            (json) =>
            {
                TutorialRewardItem = TutorialDetail.JsonToList(json);
            }, true));
    }
    /// <summary>
    /// Missing or null fields keep the defaults of an empty id and a count of 0; a count that is
    /// not an integer makes int.Parse throw.
    /// </summary>
    public static TutorialDetail.RewardItem FromDict(IDictionary<string, object> dict)
    {
        if (dict == null)
            return null;

        RewardItem ret = new RewardItem();
        if (dict.ContainsKey("item_id") && dict["item_id"] != null)
        {
            ret.item_id = dict["item_id"].ToString();
        }
        if (dict.ContainsKey("count") && dict["count"] != null)
        {
            ret.count = int.Parse(dict["count"].ToString());
        }

        return ret;
    }
    /// <summary>
    /// Returns an empty list unless result is true and entry is present; result itself must exist,
    /// and entry must hold a reward list.
    /// </summary>
    public static List<TutorialDetail.RewardItem> JsonToList(string json)
    {
        List<TutorialDetail.RewardItem> ret = new List<RewardItem>();
        Dictionary<string, object> responseData = JsonExtensions.dictionaryFromJson(json);
        if ((bool)responseData["result"] && responseData.ContainsKey("entry") && responseData["entry"] != null)
        {
            Dictionary<string, object> entry = responseData["entry"] as Dictionary<string, object>;
            List<object> responses = entry["reward"] as List<object>;
            foreach (object obj in responses)
            {
                Dictionary<string, object> tmp = obj as Dictionary<string, object>;
                RewardItem data = FromDict(tmp);
                // Elements that are not objects become null in FromDict and are skipped.
                if (data != null)
                {
                    ret.Add(data);
                }
            }
        }
        return ret;
    }

    #region Options List
    /// <summary>
    /// The routine runs on the TELDAZAUser instance because a static method has no component of its
    /// own to host a coroutine.
    /// </summary>
    static public void JumpScenario()
    {
        MonoSingleton<TELDAZAUser>.instance.StartCoroutine(GetStoryListRoutine());
    }

    /// <summary>
    /// Loads the story list, then the details of the current story, and opens the scenario menu
    /// with that story's first quest selected; the story must have at least one quest.
    /// </summary>
    static public IEnumerator GetStoryListRoutine()
    {
        CommunicatingPanel.SetPanelActive(true);
        yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.GetStoryListRoutine());
        yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.GetStoryDetailsRoutine(TELDAZAUser.NowSelectStory));
        CommunicatingPanel.SetPanelActive(false);

        TELDAZAUser.SelectQuest = TELDAZAUser.NowSelectStory.Quests[0];
        MyPageController.GetInstance.CreateMenu(MyPageController.ButtonState.Scenario);
    }
    #endregion
}
