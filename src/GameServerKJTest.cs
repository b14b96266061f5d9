using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameServerKJTest : MonoBehaviour
{
	TestPair[] testPairs;
    int count = 0;
    int npages = 8;
    int page = 1;
    int normalSize = 30;
    int smallSize = 10;
    int submoney = 1;
	
	struct TestPair{
		public int page;
		public string title;
		public string testMethod;
		public TestPair(int _page, string _title, string _testMethod)
		{
			page = _page;
			title = _title;
			testMethod = _testMethod;
		}
	}

	void Awake()
	{
		testPairs = new TestPair[] {
			new TestPair(1, "GetFriendList()", "TestGetFriendList"),
			new TestPair(1, "GetHelperList()", "TestGetHelperList"),
			new TestPair(1, "SendInvitation()", "TestSendInvitation"),
			new TestPair(1, "AcceptInvitation()", "TestAcceptInvitation"),
			new TestPair(1, "SearchFriend()", "TestSearchFriend"),
			new TestPair(1, "DeleteFriend()", "TestDeleteFriend"),
			new TestPair(1, "GetFriendInvitationSentAcceptList()", "TestGetFriendInvitationSentAcceptList"),
			new TestPair(1, "GetInvitationCode()", "TestGetInvitationCode"),
			new TestPair(1, "GetInvitationReward()", "TestGetInvitationReward"),
			new TestPair(1, "GetStoryList()", "TestGetStoryList"),
			new TestPair(1, "GetStoryDetails()", "TestGetStoryDetails"),
			new TestPair(1, "GetQueryDetails()", "TestGetQuestDetails"),
			new TestPair(1, "GetEventList()", "TestGetEventList"),
			new TestPair(1, "GetEventDetails()", "TestGetEventDetails"),

			new TestPair(1, "GetPracticeEventList()", "TestGetPracticeEventList"),
			new TestPair(1, "GetPracticeEventDetails()", "TestGetPracticeEventDetails"),
			new TestPair(1, "SetLeaderCard()", "TestSetLeaderCard"),
		    new TestPair(1, "GetRankingRewardList()", "TestRankingRewardList"),

			new TestPair(2, "GetDialogue()", "TestGetDialogue"),
			new TestPair(2, "Load()", "TestLoad"),
			new TestPair(2, "Save()", "TestSave"),
			new TestPair(2, "SaveTutorial()", "TestSaveTutorial"),
			new TestPair(2, "BestWeekly()", "TestBestWeekly"),
			new TestPair(2, "ReadMessage()", "TestReadMessage"),
			new TestPair(2, "GetMessageList()", "TestMessageList"),
			new TestPair(2, "SendMessage()", "TestSendMessage"),
			new TestPair(2, "DeleteMessage()", "TestDeleteMessage"),
			new TestPair(2, "ClearQuest()", "TestClearQuest"),
			new TestPair(2, "GetSpecialQuest()", "TestGetSpecialQuests"),
			new TestPair(2, "GetSetting()", "TestGetSetting"),
            new TestPair(2, "GetInformation()", "TestGetInformation"),
            new TestPair(2, "SetNickname()", "TestSetNickname"),

			new TestPair(3, "GetCardList()", "TestGetCardList"),
            new TestPair(3, "GetUserCardList()", "TestGetUserCardList"),
            new TestPair(3, "ResetCardNewStatus()", "TestResetCardNewStatus"),
			new TestPair(3, "Get3Cards()", "TestGet3Cards"),
			new TestPair(3, "ShuffleCards()", "TestShuffleCards"),
			new TestPair(3, "BuyGachaAsync()", "TestBuyGachaAsync"),
			new TestPair(3, "SellUserCard()", "TestSellUserCard"),
			new TestPair(3, "FuseUserCard()", "TestFuseUserCard"),
			new TestPair(3, "GetGachaList()", "TestGetGachaList"),
			new TestPair(3, "GetAssetBundleList()", "TestGetAssetbundleList"),
            new TestPair(3, "GetDataDownloadList()", "GetDataDownloadList"),
            new TestPair(3, "SetProtectedCard()", "TestSetProtectedCard"),

			new TestPair(4, "GetUserMoney()", "TestGetUserMoney"),
			new TestPair(4, "GetMoneyChange()", "TestMoneyChange"),
			new TestPair(4, "ChangeMoney()", "TestChangeMoney"),
			new TestPair(4, "ConsumeSubmoney()", "TestConsumeSubmoney"),
			new TestPair(4, "AddSubmoney()", "TestAddSubmoney"),
			new TestPair(4, "GetMoneyChange2()", "TestMoneyChange"),
			new TestPair(4, "ChangeMoney2()", "TestChangeMoney2"),
			new TestPair(4, "ConsumeSubmoney2()", "TestConsumeSubmoney"),
			new TestPair(4, "AddSubmoney2()", "TestAddSubmoney"),
			new TestPair(4, "GetItemList()", "TestGetItemList"),
			new TestPair(4, "GetTransferCode()", "TestGetTransferCode"),
			new TestPair(4, "transferAccount()", "TestTransferAccount"),
			
			new TestPair(5, "GetUserTCards()", "TestGetUserTCards"),
			new TestPair(5, "AddUserTCards()", "TestAddUserTCards"),
			new TestPair(5, "CheckSlots()", "TestCheckSlots"),
			new TestPair(5, "StartSlot()", "TestStartSlot"),
			new TestPair(5, "SkipSlot()", "TestSkipSlot"),
			new TestPair(5, "BuySlot1()", "TestBuySlot1"),
			new TestPair(5, "BuySlot2()", "TestBuySlot2"),
			new TestPair(5, "GetTGacha()", "TestGetTGacha"),
			new TestPair(5, "EducateMigi()", "TestEducateMigi"),
			new TestPair(5, "EducateMigiNoDelete()", "TestEducateMigiNoDelete"),
			new TestPair(5, "CheckStaminaData()", "TestCheckStamina"),
			new TestPair(5, "ConsumeStaminaData()", "TestConsumeStamina"),
			new TestPair(5, "UpgradeStamina()", "TestUpgradeStamina"),

			new TestPair(6, "GetEnemyData()", "TestGetEnemyData"),
			new TestPair(6, "GetEnemySpawnData()", "TestGetEnemySpawnData"),
			new TestPair(6, "GetObstacleData()", "TestGetObstacleData"),
			new TestPair(6, "GetObstacleSpawnData()", "TestGetObstacleSpawnData"),
			new TestPair(6, "GetPlayerExpData()", "TestGetPlayerExpData"),
			new TestPair(6, "GetCardExpData()", "TestGetCardExpData"),
			new TestPair(6, "GetStages()", "TestGetStages"),
			new TestPair(6, "GetMigiExpData()", "TestGetMigiExpData"),
			new TestPair(6, "GetTreasureSpawnData()", "TestGetTreasureSpawnData"),
			new TestPair(6, "GetItemSpawnData()", "TestGetItemSpawnData"),

			new TestPair(7, "[FB Plugin]init", "TestFBInit"),
			new TestPair(7,	"[FB Plugin]set facebook login", "TestSetFBLogin"),
			new TestPair(7,	"[FB Plugin]invite friend", "TestInviteFBFriend"),
			new TestPair(7,	"[FB Plugin]post a link on feed", "TestPostFBFeed"),
			new TestPair(7,	"[FB Plugin]post message", "TestPostFBMsg"),
			new TestPair(7,	"[FB Plugin]post score record", "TestPostFBScore"),
			new TestPair(7, "[FB Plugin]post a screenshot on feed", "TestPostFBScreenshot"),

			new TestPair(7, "[SocialCon]Screenshot", "TestScCapture"),
			new TestPair(7, "[SocialCon]Share msg", "TestScShareMsg"),
			new TestPair(7, "[SocialCon]Share img msg", "TestScShareImgMsg"),
			new TestPair(7, "[SocialCon]Share FB msg", "TestScShareFBMsg"),
			new TestPair(7, "[SocialCon]Share twitter msg", "TestScShareTwitterMsg"),
			new TestPair(7, "[SocialCon]Share line msg", "TestScShareLineMsg"),

			new TestPair(7, "[APP URL]Share twitter msg", "TestAuShareTwitterMsg"),
			new TestPair(7, "[APP URL]Share Line msg", "TestAuShareLineMsg"),
			new TestPair(7, "[APP URL]Share Mail msg", "TestAuShareMailMsg"),
			
			new TestPair(8, "Buy Item Shop", "TestBuyItemShop"),
			new TestPair(8, "Consume Item Shop", "TestConsumeItemShop"),
			new TestPair(8, "Get Item Shop List", "TestGetItemShopList"),
			new TestPair(8, "Get User Item Shop List", "TestUserItemShopList"),
			new TestPair(8, "Add Support", "TestAddSupport"),
			new TestPair(8, "Get Support List", "TestGetSupportList"),
			new TestPair(8, "Get Support", "TestGetSupport"),
			new TestPair(8, "Get Spuuort Count", "TestGetSupportCount"),
		};
	}

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        GUIStyle buttonStyle = new GUIStyle("button");
        GUIStyle pageButtonStyle = new GUIStyle("button");

        buttonStyle.fontSize = normalSize;            

        int h = 40;
        int y = 40;

        for (int i = 0; i < npages; i++)
        {
            if (page == i + 1) pageButtonStyle.fontSize = normalSize;
            else pageButtonStyle.fontSize = smallSize;
            if (GUI.Button(new Rect( Screen.width / npages * i, y, Screen.width / npages, h),
                (i+1).ToString(), pageButtonStyle))
            {
                page = i+1;
            }
        }
        y += h;
        
        foreach (TestPair testPair in testPairs){
            if (testPair.page == page){
		        if (GUI.Button(new Rect(0, y, Screen.width, h),
                    testPair.title, buttonStyle))
			        StartCoroutine(testPair.testMethod);

				  y += h;	
			}
		}
    }

// API TEST 1:

	IEnumerator _TestGetCardList(bool user = false)
	{
		WWW www;
		string testName;

		if (user){
            www = SolriZoerverKJ.GetUserCardList();
			testName = "GetUserCardList()";
		}else{
            www = SolriZoerverKJ.GetCardList(201, 600);
			testName = "GetCardList()";
		}
		
        yield return www;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);

            List<Dictionary<string,string>> keyValueLists = new List<Dictionary<string, string>>();
            SolriZoerverKJ.GetListOfDictionaryFromJson(keyValueLists, json);

            int no = 0;
            foreach (Dictionary<string, string> dictKeyValues in keyValueLists)
            {
                string log = no + ": ";
                foreach (KeyValuePair<string, string> pair in dictKeyValues)
                {
                    log += pair.Key + ":" + pair.Value + ", ";
                }
                Debug.Log(log);
                no++;
            }
            UILog.instance.SetMessage(testName + " success", Color.green);
        }
        else
        {
            UILog.instance.SetMessage(testName + " fail : " + www.error, Color.red);
        }
    }

    IEnumerator TestGetCardList()
	{
		StartCoroutine(_TestGetCardList());
        yield return null;
	}

    IEnumerator TestGetUserCardList()
	{
		StartCoroutine(_TestGetCardList(true));
        yield return null;
	}

    IEnumerator TestSetProtectedCard()
    {
        int[] ids = {3, 9907, 9908, 9909, 9910, 10239, 10240};
        WWW www = SolriZoerverKJ.SetProtectedCard(ids, false);

        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("SetProtectedCard success :" + json);
        }
        else
        {
            UILog.instance.SetMessage("SetProtectedCard error :" + www.error, Color.red);
        }
    }
	
    IEnumerator TestGetDialogue()
    {
        WWW www = SolriZoerverKJ.GetDialogue();

        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetDialogue success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetDialogue error :" + www.error, Color.red);
        }
    }

    IEnumerator TestRankingRewardList()
    {
        WWW www = SolriZoerverKJ.GetWeeklyScoreRankingReward();

        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetRankingReward success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetRankingReward error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetStoryList()
    {
        WWW www = SolriZoerverKJ.GetStoryList();
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetStoryList success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetStoryList error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetStoryDetails()
    {
        string storyID = "so_000001";
        WWW www = SolriZoerverKJ.GetStoryDetails(storyID);
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetStoryDetails success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetStoryDetails error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetQuestDetails()
    {
        string questID = "qt_100005";
        WWW www = SolriZoerverKJ.GetQuestDetails(questID);
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetQuestDetails success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetQuestDetails error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetEventList()
    {
        WWW www = SolriZoerverKJ.GetEventList();
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetEventList success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetEventList error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetEventDetails()
    {
        string eventID = "ev_000002";
        WWW www = SolriZoerverKJ.GetEventDetails(eventID);
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetEventDetails success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetEventDetails error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetPracticeEventList()
    {
        WWW www = SolriZoerverKJ.GetPracticeEventList();
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetPracticeEventList success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetPracticeEventList error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetPracticeEventDetails()
    {
		string eventID = "prev_999911";
        WWW www = SolriZoerverKJ.GetPracticeEventDetails(eventID);
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetPracticeEventDetails success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetPracticeEventDetails error :" + www.error, Color.red);
        }
    }

    IEnumerator TestSetLeaderCard()
    {
        int leaderCard = 1;

        WWW www = SolriZoerverKJ.SetLeaderCard(leaderCard);

        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("SetLeaderCard success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("SetLeaderCard error :" + www.error, Color.red);
        }
    }

	IEnumerator TestResetCardNewStatus()
	{
		bool new1 = true;
		bool new2 = true;
		int uniqId = 1910;

        WWW www = SolriZoerverKJ.ResetCardNewStatus(new1, new2, uniqId);
        yield return www;

        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("ResetCardNewStatus success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("ResetCardNewStatus error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetInvitationReward()
    {
	    string invitationCode = "25ykymqha";

	    WWW www = SolriZoerverKJ.GetInvitationReward(invitationCode);

	    yield return www;

	    if (www.error == null)
	    {
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("GetInvitationReward success :" + json, Color.green);
	    }
	    else
	    {
		    UILog.instance.SetMessage("GetInvitationReward error :" + www.error, Color.red);
		}
    }

	IEnumerator TestGetInvitationCode()
	{
		WWW www = SolriZoerverKJ.GetInvitationCode();
		
		yield return www;
		
		if (www.error == null){
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("GetInvitationCode success :" + json, Color.green);
		}else{
			UILog.instance.SetMessage("GetInvitationCode error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestDeleteFriend()
	{
	    int friendID = 341452575;
	
	    WWW www =  SolriZoerverKJ.DeleteFriend(friendID);

	    yield return www;

	    if (www.error == null){
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("DeleteFriend success :" + json, Color.green);
	    }else{
		    UILog.instance.SetMessage("DeleteFriend error :" + www.error, Color.red);
		}
	}

	IEnumerator TestSendInvitation()
	{
        int friendID = 664313806;
		
        WWW www = SolriZoerverKJ.SendInvitation(friendID);
        yield return www;

        if (www.error == null){
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("SendInvitation success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("SendInvitation error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetFriendInvitationSentAcceptList()
    {
	    WWW www = SolriZoerverKJ.GetFriendInvitationSentAcceptList();

	    yield return www;

	    if (www.error == null){
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("GetFriendInvitationSentAcceptList success :" + json, Color.green);
	    }else{
		    UILog.instance.SetMessage("GetFriendInvitationSentAcceptList error :" + www.error, Color.red);
		}
    }

	IEnumerator TestAcceptInvitation()
	{
	    int friendID = 664313806;
		bool accept = true;
	    int messageID = 190;

	    WWW www = SolriZoerverKJ.AcceptInvitation(friendID, accept, messageID);

	    yield return www;

	    if (www.error == null){
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("TestAcceptInvitation success :" + json, Color.green);
	    }else{
		    UILog.instance.SetMessage("TestAcceptInvitation error :" + www.error, Color.red);
		}
	}

	IEnumerator TestSearchFriend()
	{
        int friendID = 341452575;

        WWW www =  SolriZoerverKJ.SearchFriend(friendID);

        yield return www;

        if (www.error == null){
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("SearchFriend success :" + json, Color.green);
	    }else{
		    UILog.instance.SetMessage("SearchFriend error :" + www.error , Color.red);
		}
	}

	IEnumerator TestGetFriendList()
    {
 	    WWW www = SolriZoerverKJ.GetFriendList();

 	    yield return www;
 	
 	    if (www.error == null){
 		    var json = SolriZoerver.DecryptRJ256(www.text);
 		    UILog.instance.SetMessage("GetFriendList success :" + json, Color.green);
 	    }else{
 		    UILog.instance.SetMessage("GetFriendList error :" + www.error , Color.red);
 		}
     }

	IEnumerator TestGetHelperList()
    {
		WWW www = SolriZoerverKJ.GetHelperList();
		
		yield return www;
		
		if (www.error == null){
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("GetHelperList success :" + json, Color.green);
		}else{
			UILog.instance.SetMessage("GetHelperList error :" + www.error, Color.red);
		}
    }
	
	IEnumerator TestGetAssetbundleList()
	{
		string stageName = "init_stage";
		string os = string.Empty;
		
#if UNITY_ANDROID
		os	= "android";
#endif	// UNITY_ANDROID

#if UNITY_IPHONE || UNITY_IOS
		os	= "ios";
#endif  // UNITY_IPHONE || UNITY_IOS
		
		WWW www = SolriZoerverKJ.GetAssetBundleList(stageName, os);
		
		yield return www;
		
		if (www.error == null){
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("GetAssetbundleList success :" + json, Color.green);
		}else{
			UILog.instance.SetMessage("GetAssetbundleList error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestGetItemSpawnData()
	{
        WWW www = SolriZoerverKJ.GetItemSpawnData();
        yield return www;

        if (www.error == null){
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetItemSpawnData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetItemSpawnData error :" + www.error, Color.red);
        }
	}

	IEnumerator TestUpgradeStamina()
	{
        yield return StartCoroutine(SolriZoerverKJ.UpgradeStamina());
	}
	
	IEnumerator TestConsumeStamina()
	{
		int stamina =  3;
        WWW www = SolriZoerverKJ.ConsumeStamina(stamina);
        yield return www;

        if (www.error == null){
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("ConsumeStamina success :" + json , Color.green);
        }else{
            UILog.instance.SetMessage("ConsumeStamina error :" + www.error , Color.red);
        }
	}
	
	IEnumerator TestCheckStamina()
	{
		WWW www = SolriZoerverKJ.CheckStamina();
		yield return www;

		if (www.error == null){
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("TestCheckStamina success :" + json, Color.green);
		}else{
			UILog.instance.SetMessage("TestCheckStamina error :" + www.error, Color.red);
		}
    }

	IEnumerator TestGetEnemyData()
	{
        WWW www = SolriZoerverKJ.GetEnemyData();
        yield return www;

        if (www.error == null){
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("GetEnemyData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetEnemyData error :" + www.error, Color.red);
        }
    }

	IEnumerator TestGetEnemySpawnData()
	{
        WWW www = SolriZoerverKJ.GetEnemySpawnData();
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetEnemySpawnData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetEnemySpawnData error :" + www.error , Color.red);
        }
	}

	IEnumerator TestGetObstacleData()
	{
        WWW www = SolriZoerverKJ.GetObstacleData();
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetObstacleData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetObstacleData error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetStages()
	{
		WWW www = SolriZoerverKJ.GetStages();
		yield return www;

		if (www.error == null){
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("TestGetStages success :" + json, Color.green);
		}else{
			UILog.instance.SetMessage("TestGetStages :" + www.error, Color.red);
		}
	}

	IEnumerator TestGetObstacleSpawnData()
	{
        WWW www = SolriZoerverKJ.GetObstacleSpawnData();
        yield return www;

        if (www.error == null){
            var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetObstacleSpawnData success : " + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetObstacleSpawnData error : " + www.error, Color.red);
        }
	}

	IEnumerator TestGetPlayerExpData()
	{
        WWW www = SolriZoerverKJ.GetPlayerExpData(0);
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetPlayerExpData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetPlayerExpData error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetCardExpData()
	{
        WWW www = SolriZoerverKJ.GetCardExpData(0);
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetCardExpData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetCardExpData error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetMigiExpData()
	{
        WWW www = SolriZoerverKJ.GetMigiExpData(0);
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetMigiExpData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetMigiExpData error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetTreasureSpawnData()
	{
        WWW www = SolriZoerverKJ.GetTreasureSpawnData();
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetTreasureSpawnData success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetTreasureSpawnData error :" + www.error, Color.red);
        }
	}

	IEnumerator TestGetSpecialQuests()
	{
        WWW www = SolriZoerverKJ.GetSpecialQuests();
        yield return www;

        if (www.error == null){
	        var json = SolriZoerver.DecryptRJ256(www.text);
	        UILog.instance.SetMessage("GetSpecialQuests success :" + json, Color.green);
        }else{
            UILog.instance.SetMessage("GetSpecialQuests error :" + www.error, Color.red);
        }
	}

    IEnumerator GetDataDownloadList()
    {
        WWW www = SolriZoerverKJ.DataDownload();
        yield return www;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetDataDownloadList success :" + json);
        }
        else
        {
            UILog.instance.SetMessage("GetDataDownloadList error :" + www.error, Color.red);
        }
    }

    IEnumerator TestClearQuest()
    {
        WWW www = SolriZoerverKJ.ClearQuest("qst_002");
        yield return www;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("ClearQuest success :" + json);
        }
        else
        {
            UILog.instance.SetMessage("ClearQuest error :" + www.error, Color.red);
        }
    }
    IEnumerator TestSendMessage()
    {
        SolriZoerverKJ.MessageType type = SolriZoerverKJ.MessageType.System ;
        int userID = LannoVelConstants.UserId ;
        string[] titles = { "Daily Bonus", "Weekly Bonus", "Open Special Bonus!", "Special Bonus", "2 days login bonus" } ;
        string title = titles[UnityEngine.Random.Range(0,titles.Length)] ;
        string[] ids = { "it_001001", "it_001002", "it_001003", "it_003001", "it_003002", "it_003003", "cr_000000", "cr_000100", "cr_000202", "cr_000309", "cr_002638" } ;
        string message = "Test message: " + title + "...." ;
        string attachID = ids[UnityEngine.Random.Range(0,ids.Length)] ;
        int attachCount = 1 ;
        if (attachID.Substring(0,2) == "it") {
            attachCount = UnityEngine.Random.Range(1,4);
        }
        WWW www = SolriZoerverKJ.SendMessage(userID, type, title, message, attachID, attachCount) ;
        yield return www ;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text) ;
            UILog.instance.SetMessage("SendMessage success :" + json) ;
        }
        else
        {
            UILog.instance.SetMessage("SendMessage error :" + www.error, Color.red);
        }
    }

    IEnumerator TestMessageList()
    {
        WWW www = SolriZoerverKJ.GetMessageList() ;
        yield return www ;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text) ;
            UILog.instance.SetMessage("GetMessageList success :" + json) ;
        }
        else
        {
            UILog.instance.SetMessage("GetMessageList error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestReadMessage()
    {
        int[] ids = { 62, 68, 69 } ;
        WWW www = SolriZoerverKJ.ReadMessage(ids);
        yield return www ;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text) ;
            UILog.instance.SetMessage("ReadMessage success :" + json) ;
        }
        else
        {
            UILog.instance.SetMessage("ReadMessage error :" + www.error, Color.red);
        }
    }

    IEnumerator TestDeleteMessage()
    {
        int messageId = 61;
        WWW www = SolriZoerverKJ.DeleteMessage(messageId);
        yield return www ;
        
        if (www.error == null) {
            string json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("DeleteMessage success :" + json, Color.green);
        }
        else {
            UILog.instance.SetMessage("DeleteMessage error :" + www.error, Color.red);
        }
    }

    IEnumerator TestBestWeekly()
    {
		WWW www = SolriZoerver.CallGameServerAPI("game/bestWeekly.php");

        yield return www;

        if (www.error == null) {
	        string json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("BestWeekly success :" + json, Color.green);
        }
        else {
            UILog.instance.SetMessage("BestWeekly error :" + www.error, Color.red);
        }
    }
	
	IEnumerator TestLoad()
	{
		 WWW www = SolriZoerverKJ.Load();

        yield return www;

        if (www.error == null) {
	        var json = SolriZoerver.DecryptRJ256(www.text);
		
			UILog.instance.SetMessage("Load success :" + json, Color.green);
        }
        else {
            UILog.instance.SetMessage("Load error :" + www.error, Color.red);
        }
	}
	
    IEnumerator TestSave()
    {
        int kills = 5;
        int civilKills = 2;
        int combos = 3;
        int distance = 1200;
        int maxDamage = 50;
        int totalDamage = 99;
        int money = 1;
		int submoney = 50;
        int submoney2 = 2;

        string  questId  = "qt_100101";
        bool questClear = true;
        bool  bonusClear = false;

        int helperId = 359633241; 
        int atkType = 2;
        int rare0 = 3;
        int rare1 = 1;
        int rare2 = 1;

        WWW www = SolriZoerverKJ.SaveOtp();        
        yield return www;

        if (www.error == null)
        {
		    string json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("SaveOtp success :" + json, Color.green);
		}
        else
        {
            UILog.instance.SetMessage("Save error :" + www.error, Color.red);
            yield break;
        }

        www = SolriZoerverKJ.SaveOtpEnd(www.text, questId, 0, combos, 0, questClear, bonusClear);

        yield return www;

        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("Save success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("Save error :" + www.error, Color.red);
            yield break;
        }
    }

	IEnumerator TestSaveTutorial()
	{
		WWW www = SolriZoerverKJ.SaveTutorial(5);

		yield return www;

		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("SaveTutorial success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("SaveTutorial error :" + www.error, Color.red);
		}
	}

    IEnumerator TestGetSetting()
    {
        WWW www = SolriZoerverKJ.GetSetting();
        yield return www;

        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetSetting success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetSetting error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetInformation()
    {
        WWW www = SolriZoerverKJ.GetInformation("jp");
        yield return www;

        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetInformation success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetInformation error :" + www.error, Color.red);
        }
    }

    IEnumerator TestSetNickname()
    {
        WWW www = SolriZoerverKJ.SetNickname("hogehoge");
        yield return www;

        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("SetNickname success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("SetNickname error :" + www.error, Color.red);
        }
    }

    IEnumerator TestGetUserMoney()
    {
        WWW www = SolriZoerver.GetUserMoney();
        yield return www;
        
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetUserMoney success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetUserMoney error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestMoneyChange()
    {
        WWW www;
        if (submoney == 1)
            www = SolriZoerver.GetMoneyChange();
        else
            www = SolriZoerver.GetMoneyChange2();

        yield return www;
        
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetMoneyChange success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetMoneyChange error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestChangeMoney()
    {
        string moneyId = "6001";
       
        WWW www;
        if (submoney == 1)
            www = SolriZoerver.ChangeMoney(moneyId);
        else
            www = SolriZoerver.ChangeMoney2(moneyId);

        yield return www;
        
        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            string purchaseId = SolriZoerver.GetKeyFromJson(json, "purchase_id");
            if (submoney == 1)
                www = SolriZoerver.ChangeMoneyEnd(purchaseId);
            else
                www = SolriZoerver.ChangeMoney2End(purchaseId);
            yield return www;
            if (www.error == null)
            {
	            json = SolriZoerver.DecryptRJ256(www.text);
                UILog.instance.SetMessage("ChangeMoney success" + json, Color.green);
            }
            else
            {
                UILog.instance.SetMessage("ChangeMoney error" + www.error, Color.red);
            }
        }
        else
        {
            UILog.instance.SetMessage("ChangeMoney error" + www.error, Color.red);
        }
    }
    
    
    IEnumerator TestConsumeSubmoney()
    {
        WWW www;
        
        if (submoney == 1)
            www = SolriZoerver.ConsumeSubmoney(); 
        else
            www = SolriZoerver.ConsumeSubmoney2(); 

        yield return www;
        
        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            string otp = SolriZoerver.GetKeyFromJson(json, "otp");
            if (submoney == 1)
                www = SolriZoerver.ConsumeSubmoneyEnd(2, otp, "consumeSubmoney");
            else
                www = SolriZoerver.ConsumeSubmoney2End(2, otp, "consumeSubmoney2");
            yield return www;
            if (www.error == null)
            {
	            json = SolriZoerver.DecryptRJ256(www.text);
                UILog.instance.SetMessage("ConsumeSubmoney success :" + json, Color.green);
            }
            else
            {
                UILog.instance.SetMessage("ConsumeSubmoney error :" + www.error, Color.red);
            }
        }
        else
        {
            UILog.instance.SetMessage("ConsumeSubmoney error :" + www.error, Color.red);
        }
    }
    
    
    IEnumerator TestAddSubmoney()
    {
        WWW www;

        if (submoney == 1)
            www = SolriZoerver.AddSubmoney();
        else
            www = SolriZoerver.AddSubmoney2();

        yield return www;
        
        if (www.error == null)
        {
            var json = SolriZoerver.DecryptRJ256(www.text);
            string otp = SolriZoerver.GetKeyFromJson(json, "otp");
            if (submoney == 1)
                www = SolriZoerver.AddSubmoneyEnd(2, otp, "addSubmoney");
            else
                www = SolriZoerver.AddSubmoney2End(2, otp, "addSubmoney2");
            yield return www;
            if (www.error == null)
            {
	            json = SolriZoerver.DecryptRJ256(www.text);
                UILog.instance.SetMessage("AddSubmoney success :" + json, Color.green);
            }
            else
            {
                UILog.instance.SetMessage("AddSubmoney error :" + www.error, Color.red);
            }
        }
        else
        {
            UILog.instance.SetMessage("AddSubmoney error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestGet3Cards()
    {
        WWW www = SolriZoerverKJ.Get3Cards(0);

        yield return www;
        
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("Get3Cards success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("Get3Cards error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestShuffleCards()
    {
        int curId1 = 5028;
        int curId2 = 5031;
        int curId3 = 5032;
        bool keep1 = false;
        bool keep2 = false;
        bool keep3 = false;

        WWW www = SolriZoerverKJ.ShuffleCards(curId1, keep1, curId2, keep2, curId3, keep3);
        yield return www;
        
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("ShuffleCards success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("ShuffleCards error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestBuyGachaAsync()
    {
        int gachaId = 2001;
        WWW www = SolriZoerverKJ.BuyGachaAsync(gachaId);

        yield return www;
        
        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            string purchaseId = SolriZoerver.GetKeyFromJson(json, "purchase_id");
            
            www = SolriZoerverKJ.BuyGachaAsync_end(purchaseId);
            yield return www;
            if (www.error == null)
            {
                json = SolriZoerver.DecryptRJ256(www.text);
                UILog.instance.SetMessage("BuyGachaAsync success :" + json, Color.green);
            }
            else
            {
                UILog.instance.SetMessage("BuyGachaAsync error :" + www.error, Color.red);
            }
	    }
        else
        {
            UILog.instance.SetMessage("BuyGachaAsync error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestSellUserCard()
    {
		List<int> ids = new List<int>(){1242, 1243};
        WWW www = SolriZoerverKJ.SellUserCard(ids);

        yield return www;
        
        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            List<Dictionary<string,string>> keyValueLists = new List<Dictionary<string, string>>();
            SolriZoerverKJ.GetListOfDictionaryFromJson(keyValueLists, json, "cards");

            int no = 0;
            foreach (Dictionary<string, string> dictKeyValues in keyValueLists){
                string log = no + ": ";
                foreach (KeyValuePair<string, string> pair in dictKeyValues){
                    log += pair.Key + ":" + pair.Value + ", ";
                }
                Debug.Log(log);
                no++;
            }
            UILog.instance.SetMessage("SellUserCard success", Color.green);
        }
        else
        {
            UILog.instance.SetMessage("SellUserCard error :" + www.error, Color.red);
        }
    }
    
    
    IEnumerator TestFuseUserCard()
    {
        int baseId = 13615;
        int mat1 = 13616;
        int mat2 = 13617;
        int mat3 = 13618;

        WWW www = SolriZoerverKJ.FuseUserCard(baseId, mat1, mat2, mat3);

        yield return www;
        
        if (www.error == null)
        {
            string json = SolriZoerver.DecryptRJ256(www.text);
            List<Dictionary<string,string>> keyValueLists = new List<Dictionary<string, string>>();
            
            SolriZoerverKJ.GetListOfDictionaryFromJson(keyValueLists, json, "cards");

            int no = 0;
            foreach (Dictionary<string, string> dictKeyValues in keyValueLists){
                string log = no + ": ";
                foreach (KeyValuePair<string, string> pair in dictKeyValues){
                    log += pair.Key + ":" + pair.Value + ", ";
                }
                Debug.Log(log);
                no++;
            }
            UILog.instance.SetMessage("FuseUserCard success", Color.green);
        }
        else
        {
            UILog.instance.SetMessage("FuseUserCard error :" + www.error, Color.red);
        }
    }
    
    IEnumerator TestGetGachaList()
    {
        WWW www = SolriZoerverKJ.GetGachaList();

        yield return www;
        
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("GetGachaList success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("GetGachaList error :" + www.error, Color.red);
        }
    }

	IEnumerator TestGetUserTCards()
    {
		WWW www = SolriZoerverKJ.GetUserTCards();

		yield return www;

		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("GetUserTCards success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("GetUserTCards error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestAddUserTCards()
	{
		int rare = UnityEngine.Random.Range(0, 4);
		int count = UnityEngine.Random.Range(1, 3);
		
		WWW www = SolriZoerverKJ.AddUserTCards(rare, count);
		
		yield return www;
		
		if (www.error == null){
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("AddUserTCards success rare:" + rare + "count:"+ count + "json:" + json, Color.green);
		}else
		{
			UILog.instance.SetMessage("AddUserTCards error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestCheckSlots()
	{
		WWW www = SolriZoerverKJ.CheckSlots();

		yield return www;

		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("CheckSlots success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("CheckSlots error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestStartSlot()
	{
		WWW www = SolriZoerverKJ.StartSlot(0, 2);
		
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("StartSlot success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("StartSlot error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestSkipSlot()
	{
		WWW www = SolriZoerverKJ.SkipSlot(0);
		
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("SkipSlot success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("SkipSlot error :" + www.error, Color.red);
		}
	}
	
	IEnumerator _TestBuySlot(int slotId = 1)
	{
		WWW www = SolriZoerverKJ.BuySlot(slotId);
		
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("BuySlot success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("BuySlot error :" + www.error, Color.red);
		}
	}
	
	IEnumerator TestBuySlot1()
	{
		StartCoroutine(_TestBuySlot(1));
        yield return null;
	}
	
	IEnumerator TestBuySlot2()
	{
		StartCoroutine(_TestBuySlot(2));
        yield return null;
	}
	
	IEnumerator TestGetTGacha()
	{
		WWW www = SolriZoerverKJ.GetTGacha(0);

		yield return www;

		if (www.error == null)
		{
			string json = SolriZoerver.DecryptRJ256(www.text);
			string purchaseId = SolriZoerver.GetKeyFromJson(json, "purchase_id");
            
			www = SolriZoerverKJ.BuyGachaAsync_end(purchaseId);
			yield return www;
			if (www.error == null)
			{
				json = SolriZoerver.DecryptRJ256(www.text);
				UILog.instance.SetMessage("GetTGacha success :" + json, Color.green);
			}
			else
			{
				UILog.instance.SetMessage("GetTGacha error :" + www.error, Color.red);
			}
		}
		else
		{
			UILog.instance.SetMessage("GetTGacha error :" + www.error, Color.red);
		}
		
	}
	
	IEnumerator _TestEducateMigi(bool noDelete)
	{
		int migiId = 2;
        int[] ids = { 5022, 5023, 5026, 5027 };

        WWW www;

		if (noDelete)
			www = SolriZoerverKJ.EducateMigiNoDelete(migiId, ids);
		else
            www = SolriZoerverKJ.EducateMigi(migiId, ids);

        yield return www;
        
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("EducateMigiNoDelete success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("EducateMigiNoDelete error :" + www.error, Color.red);
        }
	}
    
    IEnumerator TestEducateMigi()
    {
        StartCoroutine(_TestEducateMigi(false));
        yield return null;
    }

    IEnumerator TestEducateMigiNoDelete()
    {
        StartCoroutine(_TestEducateMigi(true));
        yield return null;
    }

	IEnumerator TestGetItemList()
	{
		WWW www = SolriZoerverKJ.GetItemList();
		
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("GetItemList success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("GetItemList error :" + www.error, Color.red);
		}
	}

	IEnumerator TestGetTransferCode()
	{
		WWW www = SolriZoerver.GetTransferCode();

		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("GetTransferCode success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("GetTransferCode error :" + www.error, Color.red);
		}
	}
	
		
		
    IEnumerator TestTransferAccount()
    {
        string code = "TRANSFER_CODE_PLACEHOLDER";

        WWW www = SolriZoerver.TransferAccount(code);

        yield return www;

        if (www.error == null) 
        {
	        string json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("transferAccount success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("transferAccount error :" + www.error, Color.red);
        }
    }
    
    IEnumerable TestFBInit()
    {
        return null;
    }

    IEnumerable TestSetFBLogin()
    {
        return null;
    }

    IEnumerable TestInviteFBFriend()
    {
        return null;
    }

    IEnumerable TestPostFBFeed()
    {
        return null;
    }

    IEnumerable TestPostFBMsg()
    {
        return null;
    }

    IEnumerable TestPostFBScreenshot()
    {
        StartCoroutine(TakeScreenshotCoroutine());
        return null;
    }

    IEnumerator TakeScreenshotCoroutine()
    {
        yield return new WaitForEndOfFrame();
    }

    IEnumerable TestPostFBScore()
    {
        return null;
    }

    IEnumerable TestSetFBLogout()
    {
        return null;
    }

    IEnumerable TestScCapture()
    {
        NxSocialNetwork.takeScreenshot ();
        return null;
    }
    
    IEnumerable TestScShareMsg()
    {
        NxSocialNetwork.SocialConnectorShare("Social Connector テキスト", "https://github.com/anchan828/social-connector");
        return null;
    }

    IEnumerable TestScShareImgMsg()
    {
        string imagePath = Application.persistentDataPath + "/image.png";
        NxSocialNetwork.SocialConnectorShare("Social Connector テキスト", "https://github.com/anchan828/social-connector", imagePath);
        return null;
    }

    IEnumerable TestScShareFBMsg()
    {
        NxSocialNetwork.SocialConnectorShareFacebook("test message test");
        return null;
    }

    IEnumerable TestScShareTwitterMsg()
    {
        NxSocialNetwork.SocialConnectorShareTwitter("test message test");
        return null;
    }

    IEnumerable TestScShareLineMsg()
    {
        NxSocialNetwork.SocialConnectorShareLine(WWW.EscapeURL("test message test"));
        return null;
    }

    //App URL schema tweet,line,mail
    IEnumerable TestAuShareTwitterMsg()
    {
        string param = "test #hashtag";
        NxSocialNetwork.OpenUrlTwitter("http://twitter.com/intent/tweet?text=" + param);
        return null;
    }

    // Line Post
    IEnumerable TestAuShareLineMsg()
    {
        String message = "test";
        NxSocialNetwork.OpenUrlLine("http://line.naver.jp/R/msg/text/?" + message);
        return null;
    }

    // メールアプリの起動
    IEnumerable TestAuShareMailMsg()
    {
        NxSocialNetwork.OpenUrlMail("test subject", "test content");
        return null;
    }

    public static void OnInitComplete()
    {
        Debug.Log("onInitComplete");
    }

    public static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("onHideUnity");
    }
    
	IEnumerator TestBuyItemShop()
	{
        WWW www = SolriZoerverKJ.BuyItemShop("is_100001", 1);
        yield return www;
		
        if (www.error == null)
        {
	        var json = SolriZoerver.DecryptRJ256(www.text);
            UILog.instance.SetMessage("BuyItemShop success :" + json, Color.green);
        }
        else
        {
            UILog.instance.SetMessage("BuyItemShop error :" + www.error, Color.red);
        }
    }

	IEnumerator TestConsumeItemShop()
	{
		WWW www = SolriZoerverKJ.ConsumeItemShop("is_000001", 1);
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("ConsumeItemShop success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("ConsumeItemShop error :" + www.error, Color.red);
		}
	}

	IEnumerator TestGetItemShopList()
	{
		WWW www = SolriZoerverKJ.GetItemShopList();
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("TestGetItemShopList success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("TestGetItemShopList error :" + www.error, Color.red);
		}
	}

	IEnumerator TestUserItemShopList()
	{
		WWW www = SolriZoerverKJ.GetUserItemShopList();
		yield return www;
			
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("TestUserItemShopList success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("TestUserItemShopList error :" + www.error, Color.red);
		}
	}

	IEnumerator TestAddSupport()
	{
		WWW www = SolriZoerverKJ.AddSupport("testtest");
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("AddSupport success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("AddSupport error :" + www.error, Color.red);
		}
	}

    IEnumerator TestGetSupportList()
    {
	    WWW www = SolriZoerverKJ.GetSupportList(1, 50);
	    yield return www;
        
	    if (www.error == null)
	    {
		    var json = SolriZoerver.DecryptRJ256(www.text);
		    UILog.instance.SetMessage("TestGetSupportList success :" + json, Color.green);
	    }
	    else
	    {
		    UILog.instance.SetMessage("TestGetSupportList error :" + www.error, Color.red);
		}
    }

	IEnumerator TestGetSupport()
	{
		WWW www = SolriZoerverKJ.GetSupport(4073);
		yield return www;
			
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("TestGetSupport success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("TestGetSupport error :" + www.error, Color.red);
		}
	}

	IEnumerator TestGetSupportCount()
	{
		WWW www = SolriZoerverKJ.GetSupportCount();
		yield return www;
		
		if (www.error == null)
		{
			var json = SolriZoerver.DecryptRJ256(www.text);
			UILog.instance.SetMessage("TestGetSupportCount success :" + json, Color.green);
		}
		else
		{
			UILog.instance.SetMessage("TestGetSupportCount error :" + www.error, Color.red);
		}
	}
}
