/*
 * Runs the my-page screen: it builds the footer buttons from a static table, loads the player's
 * data through TELDAZAUser, and picks the first dialog from the scene the player came back from.
 * Only one dialog is held at a time, in CommonMenuObj. CreateMenu instantiates it under
 * DialogParent. ButtonClick, ChangeDialog, CloseDialog and ChangeDialogGameObject first play its
 * TweenPosition in reverse, then swap or destroy it when that tween ends. Music is requested
 * through requestBGM and started by Update, which also returns the player to the title scene once
 * the calendar day changes and the notice is confirmed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class MyPageController : SimpleSingleton<MyPageController>
{
	//フッター
	public GameObject Footer;

	//メニューセル
	public GameObject MenuCellPrefab;
	public GameObject CellPrefab;
	public GameObject OptionCellPrefab;

	//冒険・ショップでセット用
	public GameObject ShopPrefab;
	public GameObject GachaPrefab;

	//共通メニューの情報
	public GameObject OptionMenuPrefab;

	public GameObject CharaPrefab;
	public GameObject LessonPrefab;

	public GameObject DialogParent;
	public GameObject StageSelectPrefab;
	public GameObject StageStartPrefab;
	public GameObject MailDialogPrefab;

	public GameObject ContactDialogPrefab;

	public GameObject MenuButton;
	public GameObject TeamSetPrefab;
	public GameObject TeamEditPrefab;

	public GameObject InformationPrefab;
	public GameObject ScenarioPrefab;
	public GameObject ScenarioEndPrefab;
	public GameObject LoginBonusPrefab;
	public GameObject LessonAnimPrefab;
	public GameObject RankingPrefab;
	public GameObject TutorialRewardPrefab;

	public GameObject MailBatch;

	//ランキングイベント
	public GameObject EventRankingTransitionPrefab;
	public GameObject EventRankingPrefab;

	/// <summary>
	/// Order matters: CreateCells turns a state into a footer index by subtracting one, so Other,
	/// value 5, selects the fifth entry of list, the one holding cellsOtherList.
	/// </summary>
	public enum ButtonState {	None, Stage, Chara, Shop, Gacha, Other,
										Lesson, Closet, TeamEdit, TeamSet, ConfirmCloset,
										CrystalShop, CoinShop, GachaShop, Mail, Contact,
										Information, InformationDetail, Scenario, StageStart, LoginBonus,
										OtherDetail, HowToPlay, HowToPlayDetail, ContactRes, LessonAnim,
										ScenarioEnd, SerialInput, Ranking, Tutorial, TutorialReward,
										NarukoInformation, Home,
										EventRankingTransition, EventRanking
	};

	private static List<string> titleList =
		new List<string>()
		{
			"Menu_Title1",
			"Menu_Title2",
			"Menu_Title3",
			"Menu_Title4",
			"Menu_Title5",
			"Menu_Title6",
		};

	private static List<CellBase>	cellsCardList =
		new List<CellBase>()
		{
			new CellBase (){localizeKey = "Menu_Cell_2_1"},
			new CellBase (){localizeKey = "Menu_Cell_2_2"},
			new CellBase (){localizeKey = "Menu_Cell_2_3"},
		};

	private static List<CellBase>	cellsGachaList =
		new List<CellBase>()
		{
			new CellBase (){localizeKey = "Menu_Cell_3_1"},
			new CellBase (){localizeKey = "Menu_Cell_3_2"},
		};
	private static List<CellBase>	cellsShopList =
		new List<CellBase>()
		{
			new CellBase (){localizeKey = "Menu_Cell_4_1"},
			new CellBase (){localizeKey = "Menu_Cell_4_2"},
		};

	/// <summary>
	/// Cells of the Other menu in display order. CreateCells lays them out two per row and, in
	/// review mode, hides index 2 and recentres index 3, so both this order and a count of at least
	/// four are relied on.
	/// </summary>
	private static List<CellBase>	cellsOtherList =
		new List<CellBase>()
		{
			new CellBase (){localizeKey = "Menu_Cell_6_00", functionName = "InformationButtonClick"},
			new CellBase (){localizeKey = "Menu_Cell_6_01", functionName = "HelpButtonClick"},
			new CellBase (){localizeKey = "Menu_Cell_6_09", functionName = "SerialCodeInputButtonClick"},      //シリアルコード入力
			new CellBase (){localizeKey = "Menu_Cell_6_04", functionName = "ContactButtonClick"},
		};

	/// <summary>
	/// Footer buttons, instantiated in this order by InitializeRoutine; each pairs a sprite with a
	/// ButtonState and, for some, the cell list its menu shows.
	/// </summary>
	private static List<BaseButton> list = new List<BaseButton>()
	{
		new BaseButton(){spriteName = "btn_d1_01", state = ButtonState.Stage},
		new BaseButton(){spriteName = "btn_d1_02", state = ButtonState.Chara, cellsList = cellsCardList},
		new BaseButton(){spriteName = "btn_d1_03", state = ButtonState.Home},
		new BaseButton(){spriteName = "btn_d1_04", state = ButtonState.Gacha, cellsList = cellsGachaList},
		new BaseButton(){spriteName = "btn_d1_05", state = ButtonState.Other, cellsList = cellsOtherList},
	};
	public List<BaseCard> DeckSettingDeckPanelBuff = new List<BaseCard>();
	public List<BaseCard> DeckSettingTeamSetBuff = new List<BaseCard>();

	/// <summary>
	/// Holds the same BaseButton objects as list, read back from the spawned footer buttons in the
	/// same order, so CreateCells can index it by state.
	/// </summary>
	private List<BaseButton> cells = new List<BaseButton>();

	public UITexture BackCharaTexture;
	public UITexture BackBGTexture;
	/// <summary>
	/// State passed to the previous ButtonClick call, used there to tell a new press from a
	/// repeated one.
	/// </summary>
	private ButtonState prevState;

	public  MyPageController.ButtonState nowButtonState = ButtonState.None;

	public GameObject NewsDetailsPrefab;

	public UICamera myUIRootCamera;

	/// <summary>
	/// Music is changed by writing requestBGM; Update sees it differ from playingBGM and starts the
	/// track. Several requests within one frame leave only the last one played, and nothing plays
	/// while both stay empty.
	/// </summary>
	string requestBGM = string.Empty;
	string playingBGM = string.Empty;

	/// <summary>
	/// Date captured when the controller is created; CheckToday compares against it every frame,
	/// and confirmToday keeps the day-change notice from opening more than once.
	/// </summary>
	private System.DateTime onToday = System.DateTime.Today;
	private bool confirmToday = false;

	IEnumerator InitializeGachaRoutine()
	{
		yield return  new WaitForSeconds(0.1f);
	}

	void Awake()
	{
	}

	void Start()
	{
		BackBGTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/bg_a01");
		StartCoroutine(InitializeRoutine());
	}

	void Update()
	{
		// Music starts only when the request changes, so CreateMenu can ask for the same track
		// repeatedly without restarting it.
		if(playingBGM != requestBGM)
		{
			playingBGM = requestBGM;
			SoundMaster.PlayMusic(playingBGM, true);
		}
		SoundMaster.UpdateMusic();
		CheckToday();
	}

	/// <summary>
	/// The footer stays hidden and the communicating panel shown until a branch below finishes.
	/// Each early exit (first-play scenario, home tutorial) shows the footer itself; the
	/// login-bonus exit leaves that to loginBonusOpenAction.
	/// </summary>
	IEnumerator InitializeRoutine()
	{
		//システムメッセージ
		StartCoroutine(TELDAZAUser.GetSystemMessageRoutine());

		//通信判定
		CommunicatingPanel.SetPanelActive(true, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, myUIRootCamera.transform);

		//フッターボタンの作成
		for(int i = 0; i < list.Count; ++i)
		{
			GameObject go = Instantiate(MenuCellPrefab) as GameObject;
			// All buttons go under the footer's UIGrid, and Reposition after the loop lays them
			// out once every button is added.
			PrefabController.SetParent(go, Footer.GetComponentInChildren<UIGrid>().gameObject);

			go.GetComponentInChildren<MyPageButton>().BaseCellData = list[i];

			// Read back through the button, so cells holds exactly what each footer button was
			// given.
			cells.Add(go.GetComponentInChildren<MyPageButton>().BaseCellData);
		}
		Footer.GetComponentInChildren<UIGrid>().Reposition();
		Footer.SetActive(false);
				
		// With no user loaded, InitRoutine runs and the panel is hidden at once. With a user,
		// LoadRoutine reloads the data and the main deck's leader card picks the background
		// character.
		if(TELDAZAUser.User == null)
		{
			yield return StartCoroutine(TELDAZAUser.InitRoutine());
			CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
		}
		else
		{
			//ゲーム情報が無ければ取得
			yield return StartCoroutine(TELDAZAUser.LoadRoutine());
			if(BackCharaTexture != null)
			{
				// Folder prefix depends on the leader's card type, with the card's image name
				// appended; a type not listed here leaves the texture as it was.
				switch (TELDAZAUser.MainDeck.LeaderCard.getCardType()) 
				{
				case CardType.Naru:
					BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Naru/" + TELDAZAUser.MainDeck.LeaderCard.image);
					break;
				case CardType.Yaya:
					BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Yaya/" + TELDAZAUser.MainDeck.LeaderCard.image);
					break;
				case CardType.Hana:
					BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Hana/" + TELDAZAUser.MainDeck.LeaderCard.image);
					break;
				case CardType.Tami:
					BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Tami/" + TELDAZAUser.MainDeck.LeaderCard.image);
					break;
				case CardType.Machi:
					BackCharaTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Mati/" + TELDAZAUser.MainDeck.LeaderCard.image);
					break;
				}
			}
		}

		// Home music is requested before any branch; CreateMenu below may switch it to BGM03.
		requestBGM = "BGM/BGM02";

		//メールバッチの表示
		ShowMailBatch();

		// The previous scene decides the first dialog. Returning from GachaMovie reopens gacha.
		// Returning from Main shows, in order of priority, the tutorial reward, the scenario
		// ending or stage select. prevSceneName is cleared in both cases, so a later reload falls
		// to the last branch.
		if(TELDAZAUser.prevSceneName == "GachaMovie")
		{
			CreateMenu(ButtonState.Gacha);
			TELDAZAUser.prevSceneName = string.Empty;
		}
		else if(TELDAZAUser.prevSceneName == "Main")
		{

			// チュートリアル報酬
			if (TutorialDetail.TutorialRewardItem != null && TutorialDetail.TutorialRewardItem.Count > 0)
			{
				CreateMenu (ButtonState.TutorialReward);
			}
			else if(TELDAZAUser.SelectQuest.end_dialogue_id != string.Empty && PlayInformation.GameCleared == true)
			{
				CreateMenu(ButtonState.ScenarioEnd);
			}
			else
			{
				CreateMenu(ButtonState.Stage);
			}
			TELDAZAUser.prevSceneName = string.Empty;
		}
		else
		{
			//チュートリアルチェックと表示
            if(TELDAZAUser.User !=null && TELDAZAUser.FirstPlay && TELDAZAUser.User.tutorial == 0)
			{
				TutorialDetail.JumpScenario();
				CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
				Footer.SetActive(true);
				requestBGM = "BGM/BGM03";
				yield break;
			}
			else
			{
				//ホームページから復帰した時のチュートリアルチェックと表示
				if(TutorialDetail.IsFirstTutorial(TutorialDetail.PageIndex.Home))
				{
					nowButtonState = ButtonState.Tutorial;
					ButtonClick(nowButtonState);
					CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
					Footer.SetActive(true);
					yield break;
				}

				// Handed to ShowLoginBonusRoutine; it opens the bonus dialog and releases the
				// panel and footer, which is why the routine exits below when a bonus exists.
				Action loginBonusOpenAction = () =>
				{
					SimpleSingleton<MyPageController>.GetInstance.CreateMenu(ButtonState.LoginBonus);
					CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
					Footer.SetActive(true);
				};

				yield return StartCoroutine(TELDAZAUser.ShowLoginBonusRoutine(loginBonusOpenAction));
				//ログインボーナスがあったら処理を抜ける
				if(TELDAZAUser.LoginBonus != null)
				{
					yield break;
				}
				//近日開催イベントの確認
				TELDAZAUser.ShowTopic();
			}
		}
		//イベント情報の取得
		yield return TELDAZAUser.instance.StartCoroutine(TELDAZAUser.GetEventListRoutine());

		TELDAZAUser.InAppReviewVersion();

		// The panel is hidden here unless prevSceneName reads "Main"; on this path the footer
		// becomes usable only after this point.
		if(TELDAZAUser.prevSceneName != "Main")
		{
			CommunicatingPanel.SetPanelActive(false, CommunicatingPanel.ALPHA_MODE.ALPHA_DEFAULT, null);
		}
		
		Footer.SetActive(true);
	}

	//メールバッチの表示
	public void ShowMailBatch()
	{
		// TELDAZAUser.User must already be loaded here; a count of zero or less hides the badge.
		if(TELDAZAUser.User.message_count > 0)
		{
			MailBatch.SetActive(true);
			MailBatch.GetComponentInChildren<UILabel>().text = TELDAZAUser.User.message_count.ToString();
		}
		else
		{
			MailBatch.SetActive(false);
		}
	}

	/// <summary>
	/// Greys the menu button to half alpha and disables its collider while the state is None; any
	/// other state restores full colour and input.
	/// </summary>
	void MenuButtonActive()
	{
		if(nowButtonState == ButtonState.None)
		{
			MenuButton.GetComponentInChildren<UISprite>().color = new Color(1,1,1,0.5f);
			MenuButton.GetComponentInChildren<BoxCollider>().enabled = false;
		}
		else
		{
			MenuButton.GetComponentInChildren<UISprite>().color = Color.white;
			MenuButton.GetComponentInChildren<BoxCollider>().enabled = true;
		}

	}
	/// <summary>
	/// The single open dialog. Every swap or close goes through its child TweenPosition, so any
	/// dialog stored here needs one, or those calls throw.
	/// </summary>
	public GameObject CommonMenuObj{get;set;}

	/// <summary>
	/// With no dialog open, the new one is created at once. Otherwise, a press whose state differs
	/// from the previous press, or from the open dialog, plays the open dialog's tween backwards
	/// and replaces it when the tween ends; a press matching both does nothing. Example: with Gacha
	/// open, pressing Other finds prevState Gacha, so Gacha slides out and Other is built.
	/// prevState is updated on every call.
	/// </summary>
	public void ButtonClick(ButtonState buttonState, GameObject go = null)
	{
		if(CommonMenuObj == null)
		{
			CreateMenu(buttonState);
			
			nowButtonState = buttonState;

			// None opens nothing, so it gets no sound and no button tween.
			if(buttonState != ButtonState.None)
			{
				TELDAZASoundMaster.OK();
				
				if(go != null)
				{
					go.GetComponent<MyPageButton>().SetTween();
				}
			}
		}
		else if(prevState != buttonState)
		{
			TELDAZASoundMaster.OK();

			if(go != null)
			{
				go.GetComponent<MyPageButton>().SetTween();
			}

			// The trailing true registers the handler as one-shot in NGUI, so it fires for this
			// close only and not on a later tween.
			EventDelegate.Add(CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, ()=>
			                  {
				Destroy(CommonMenuObj);
				CreateMenu(buttonState);
				nowButtonState = buttonState;
			}, true);

			CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
			
		}
		else if(nowButtonState != buttonState)
		{
			TELDAZASoundMaster.OK();

			if(go != null)
			{
				go.GetComponent<MyPageButton>().SetTween();
			}

			EventDelegate.Add(CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, ()=>
			{
				Destroy(CommonMenuObj);
				CreateMenu(buttonState);
				nowButtonState = buttonState;
			}, true);

			CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
		prevState = buttonState;
	}

	/// <summary>
	/// Only the Other state builds cells. They sit in two columns at x -155 and 155, in rows 150
	/// apart starting at y 350: index 0 at (-155, 350), 1 at (155, 350), 2 at (-155, 200), 3 at
	/// (155, 200).
	/// </summary>
	void CreateCells(ButtonState buttonState)
	{
		List<GameObject> cellsList = new List<GameObject>();
		int cnt = cells[(int)buttonState - 1].cellsList.Count;
		// CommonMenuObj must already hold the menu, since the cell parent is looked up inside it
		// at CommonUIPrefab/CellParent.
		GameObject parent = CommonMenuObj.gameObject.transform.FindChild("CommonUIPrefab/CellParent").gameObject;
		if(buttonState == ButtonState.Other)
		{
			for(int i = 0; i < cnt; ++ i)
			{
				GameObject go = Instantiate(OptionCellPrefab) as GameObject;
				PrefabController.SetParent(go, parent);
				
				if(i % 2 == 0)
				{
					go.transform.localPosition = new Vector3(-155, 350 - 150 * i / 2, 0);
				}
				else
				{
					go.transform.localPosition = new Vector3(155, 350 - 150 * (i - 1) / 2, 0);
				}
				
				go.GetComponent<CellButton>().BaseCellData = cells[(int)buttonState - 1].cellsList[i];
				go.GetComponent<CellButton>().buttonMessage.functionName = "CellButtonClicked";
				cellsList.Add(go);
			}

			// In review mode the third cell is hidden and the fourth is moved to x 0, y 200,
			// centring it on the second row; this needs at least four cells.
			if(TELDAZAUser.inAppReviewVersionHideFlag == true)
			{
				cellsList[2].SetActive(false);
				cellsList[3].transform.localPosition = new Vector3(0, 200);
			}
		}
	}

	/// <summary>
	/// Picks the prefab for the state, parents it under DialogParent and stores it in
	/// CommonMenuObj. Music falls back to BGM02 unless the stage or scenario screens ask for BGM03.
	/// States without a branch, such as None or Home, create nothing and leave CommonMenuObj
	/// unchanged, yet still become nowButtonState.
	/// </summary>
	public void CreateMenu(MyPageController.ButtonState buttonState)
	{
		requestBGM = "BGM/BGM02";

		if(buttonState == ButtonState.Stage)
		{
			CommonMenuObj = Instantiate(StageSelectPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
			requestBGM = "BGM/BGM03";
		}
		else if(buttonState == ButtonState.StageStart)
		{
			CommonMenuObj = Instantiate(StageStartPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
			requestBGM = "BGM/BGM03";
		}
		else if(buttonState == ButtonState.Chara)
		{
			CommonMenuObj = Instantiate(CharaPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.Gacha)
		{
			CommonMenuObj = Instantiate(GachaPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.Shop)
		{
			CommonMenuObj = Instantiate(ShopPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.Other)
		{
			CommonMenuObj = Instantiate(OptionMenuPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
			CreateCells(ButtonState.Other);
		}
		else if(buttonState == ButtonState.Mail)
		{
			CommonMenuObj = Instantiate(MailDialogPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.Information)
		{
			CommonMenuObj = Instantiate(InformationPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.Scenario)
		{
			CommonMenuObj = Instantiate(ScenarioPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
			requestBGM = "BGM/BGM03";
		}
		else if(buttonState == ButtonState.LoginBonus)
		{
			CommonMenuObj = Instantiate(LoginBonusPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.ScenarioEnd)
		{
			CommonMenuObj = Instantiate(ScenarioEndPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
			requestBGM = "BGM/BGM03";
		}
		else if(buttonState == ButtonState.Ranking)
		{
			CommonMenuObj = Instantiate(RankingPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if(buttonState == ButtonState.Tutorial)
		{
			// The tutorial dialog comes from TutorialDetail.CreateDialog instead of a prefab
			// field, then is moved under DialogParent like the rest.
			CommonMenuObj = TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Home, true).gameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);

		}
		else if (buttonState == ButtonState.TutorialReward)
		{
			CommonMenuObj = Instantiate(TutorialRewardPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if (buttonState == ButtonState.EventRankingTransition)
		{
			// ランキングイベント画面への遷移ポップ
			CommonMenuObj = Instantiate(EventRankingTransitionPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		else if (buttonState == ButtonState.EventRanking)
		{
			// ランキングイベント
			CommonMenuObj = Instantiate(EventRankingPrefab) as GameObject;
			PrefabController.SetParent(CommonMenuObj, DialogParent);
		}
		nowButtonState = buttonState;
	}

	/// <summary>
	/// Sets the state first, then routes through ButtonClick, which opens, swaps or ignores
	/// according to prevState and the state just set.
	/// </summary>
	void MailButtonClick()
	{
		nowButtonState = ButtonState.Mail;
		ButtonClick(nowButtonState);
		TELDAZASoundMaster.OK();
	}

	/// <summary>
	/// While an event is running, the ranking button leads to the event transition popup instead of
	/// the normal ranking.
	/// </summary>
	void RankingButtonClicked()
	{
		if(TELDAZAUser.CurrentEvent != null)
		{
			nowButtonState = ButtonState.EventRankingTransition;
			ButtonClick(nowButtonState);
			TELDAZASoundMaster.OK();
		}
		else
		{
			nowButtonState = ButtonState.Ranking;
			ButtonClick(nowButtonState);
			TELDAZASoundMaster.OK();
		}
	}

	//●H　ボタン処理プレファブ呼び出しへ仕変更
	void HowToButtonClicked()
	{
		nowButtonState = ButtonState.Tutorial;
		CommonMenuObj = TutorialDetail.CreateDialog(TutorialDetail.PageIndex.Home, true, false, true).gameObject;
		PrefabController.SetParent(CommonMenuObj, DialogParent);
		TELDAZASoundMaster.OK();
	}

	/// <summary>
	/// Does nothing when no dialog is open. Otherwise the open dialog slides out. When its tween
	/// ends, it is destroyed, the state is recorded, and the prefab is instantiated under the UI
	/// main camera instead of DialogParent. action then receives the new object for setup.
	/// </summary>
	public void ChangeDialog(ButtonState state, GameObject prefab, Action<GameObject> action)
	{
		if(CommonMenuObj != null)
		{
			EventDelegate.Add(CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, ()=>
			{
				Destroy(CommonMenuObj);
				SimpleSingleton<MyPageController>.GetInstance.nowButtonState = state;
				SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj = Instantiate(prefab) as GameObject;
				PrefabController.SetParent(CommonMenuObj, UICamera.mainCamera.gameObject);
				action.Invoke(CommonMenuObj);
			}, true);

			CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
	}
	/// <summary>
	/// Same swap as the overload above, without the setup callback.
	/// </summary>
	public void ChangeDialog(ButtonState state, GameObject prefab)
	{
		if(CommonMenuObj != null)
		{
			EventDelegate.Add(CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, ()=>
			{
				Destroy(CommonMenuObj);
				SimpleSingleton<MyPageController>.GetInstance.nowButtonState = state;
				SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj = Instantiate(prefab) as GameObject;
				PrefabController.SetParent(CommonMenuObj, UICamera.mainCamera.gameObject);
			}, true);
			
			CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
	}

	/// <summary>
	/// Slides the open dialog out, destroys it, resets the state to None and only then runs
	/// endAction. With no dialog open none of this happens, so endAction is not called.
	/// </summary>
	public void CloseDialog(Action endAction = null)
	{
		if(CommonMenuObj != null)
		{
			EventDelegate.Add(CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, ()=>
			{
				Destroy(CommonMenuObj);
				SimpleSingleton<MyPageController>.GetInstance.nowButtonState = ButtonState.None;
				//中に閉じた時の処理を追加したくなったら追加しよう。
				if(endAction != null)
				{
					endAction.Invoke();
				}
			}, true);
			
			CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
	}

	/// <summary>
	/// Like ChangeDialog, but adopts an object the caller already created instead of instantiating
	/// a prefab, parenting it under the UI main camera once the old dialog is gone.
	/// </summary>
	public void ChangeDialogGameObject(ButtonState state, GameObject obj)
	{
		if(CommonMenuObj != null)
		{
			EventDelegate.Add(CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, ()=>
			                  {
				Destroy(CommonMenuObj);
				SimpleSingleton<MyPageController>.GetInstance.nowButtonState = state;
				SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj = obj;
				PrefabController.SetParent(CommonMenuObj, UICamera.mainCamera.gameObject);
			}, true);
				
			CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();
		}
	}

	/// <summary>
	/// On the first frame after midnight, today's date no longer matches onToday. That frame closes
	/// any open dialog and shows a one-button notice whose confirmation leads to the title scene;
	/// confirmToday stops repeats on later frames.
	/// </summary>
	private void CheckToday()
	{
		System.DateTime day = System.DateTime.Today;
		if(onToday != day)
		{
			if(confirmToday == false)
			{
				confirmToday = true;
				SimpleSingleton<MyPageController>.GetInstance.CloseDialog();
				var info = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OK, UICamera.mainCamera.gameObject);
				info.Title = Localization.Get("Common_OK");
				info.Content = Localization.Get("Common_BackToTitle_NextDay");
				info.Confirmed = TodayConfirmed;
			}
		}
	}
	/// <summary>
	/// Runs when the day-change notice is confirmed and loads the Title scene.
	/// </summary>
	private void TodayConfirmed()
	{
		TELDAZASoundMaster.OK();
		ScreenTransition.LoadLevel("Title");
	}
}
