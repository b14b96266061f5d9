/*
 * Drives the stage start panel. Start fills in the selected quest's title, targets, best score and
 * rank stamps, and wires each item button's click to onItemButton. Toggling an item marks it for
 * the game through UserItemShop.SetGameItem. If the user owns none of that item, the toggle is
 * undone and purchase dialogs are offered, and confirming one runs BuyItemRoutine. The start
 * button checks stamina, stores the current deck panel's deck as the game deck, then consumes the
 * selected items before starting the quest. The item information dialog slides in and out with a
 * TweenPosition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageInfomationPanel : MonoBehaviour {
	public DeckCore deckCore;

	public UILabel titleLabel;

	public UILabel targetLabel;

	public UILabel bonusTargetLabel;

	public UILabel scoreLabel;

	public GameObject itemInfomationDialog;
	public UITexture itemInfoTexture;
	public UILabel itemInfoTitleLabel;
	public UILabel itemInfoTextLabel;

	/// <summary>
	/// Set around each onItemButton call so the click handler does not re-enter it while it runs.
	/// </summary>
	private bool onItemButtonPlay;
	public List<UIEventTrigger> itemButtons = new List<UIEventTrigger>();
	
	public GameObject stamp1;
	public GameObject stamp2;
	public GameObject stamp3;

	/// <summary>
	/// Buys the item, then re-fetches the user's items before calling resetItemNum, so the button
	/// reads the new stock. The communicating panel is hidden only after both calls finish.
	/// </summary>
	public IEnumerator BuyItemRoutine(ItemButton obj, string itemId, int count) {
		yield return StartCoroutine(BaseUserItemShop.BuyRoutine (itemId, count));
		yield return StartCoroutine(BaseUserItemShop.GetUserItemsRoutine());
		
		obj.resetItemNum ();
		CommunicatingPanel.SetPanelActive (false);
	}

	void onItemButton(GameObject obj){
		bool isBack = false;
		
		ItemButton button = obj.GetComponentInChildren<ItemButton>();
		
		if (button != null) {
			int num = TELDAZAUser.UserItemShop.GetUserItemCount(button.itemType);

			// The selection is flipped first, and while selected the label shows the owned count
			// minus one.
			button.ItemUse = ! button.ItemUse;
			
			if(button.ItemUse) {
				num--;
				// Selecting with none owned (0 becomes -1) reverts the selection, shows 0 and sets
				// isBack to offer a purchase.
				if(num < 0) {
					isBack = true;
					num = 0;
					button.ItemUse = false;
				}
			}
			
			if(button.ItemUse) {
				TELDAZASoundMaster.OK();
				
				TELDAZAUser.UserItemShop.SetGameItem(button.itemType, true);
			} else {
				TELDAZASoundMaster.Cancel();
				
				TELDAZAUser.UserItemShop.SetGameItem(button.itemType, false);
			}
			
			button.itemNumTextLabel.text = num.ToString();

			if(isBack) {
				string itemID = BaseUserItemShop.ItemTypeToItemId(button.itemType);
				Dictionary<string, string> dict = TELDAZAUser.ItemShops[itemID];
				string title = string.Empty;
				if(dict.ContainsKey("title"))
				    title = dict["title"].ToString();
				// Each price that is present and above zero opens its own confirm dialog. An item
				// with both a crystal price and a coin price therefore shows two dialogs.
				if(dict.ContainsKey ("money")){
					int price = int.Parse(dict["money"].ToString ());
					if(price>0){
						var d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel);
						d.Title = title;
						d.Content = string.Format(Localization.Get("Item_Shop_Buy_item"), Localization.Get("Common_Crystal"), price, title);
						// On OK the communicating panel is shown before the funds check, and
						// BuyItemRoutine hides it once the purchase completes.
						d.Confirmed = () => {
							CommunicatingPanel.SetPanelActive (true);
							if(TELDAZAUser.CheckMoney (price,UICamera.mainCamera.gameObject)){
							StartCoroutine(BuyItemRoutine(button, itemID, 1));
							}
						};
					}
				}
				if(dict.ContainsKey ("submoney")){
					int price = int.Parse(dict["submoney"].ToString ());
					if(price>0){
						var d = HYConfirmDialog.Show(HYConfirmDialog.DialogMode.OKCancel);
						d.Title = title;
						d.Content = string.Format(Localization.Get("Item_Shop_Buy_item"), Localization.Get("Common_Coin"), price, title);
						d.Confirmed = () => {
							CommunicatingPanel.SetPanelActive (true);
							if(TELDAZAUser.CheckSubMoney (price,UICamera.mainCamera.gameObject)){
								StartCoroutine(BuyItemRoutine(button, itemID, 1));
							}
						};
					}
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
		// Fixed image, size and localized text for the item information dialog.
		itemInfoTexture.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Tutorial/tutorial_a1_17");
		itemInfoTexture.width = 600;
		itemInfoTexture.height = 398;
		itemInfoTexture.enabled = true;

		itemInfoTitleLabel.text = Localization.Get("ITEM_INFOMATION_TITLE");
		itemInfoTextLabel.text = Localization.Get("ITEM_INFOMATION_TEXT");

		if (deckCore != null) {
			deckCore.SetBackType(DeckPanel.BackType.BackTypeNone);
		}

		if (TELDAZAUser.SelectQuest != null && titleLabel != null) {
			BaseQuest quest = TELDAZAUser.SelectQuest;
			titleLabel.text = quest.title;
			targetLabel.text = quest.GetTargetInfomationAll();
			bonusTargetLabel.text	= quest.GetBonusTargetInfomationAll();
			scoreLabel.text =  quest.best_score.ToString("#,0");

			// A stamp is shown for each rank threshold the best score has reached. For example,
			// rank_1 1000 with best_score 1200 shows stamp1.
			stamp1.SetActive (quest.rank_1 <= quest.best_score);
			stamp2.SetActive (quest.rank_2 <= quest.best_score);
			stamp3.SetActive (quest.rank_3 <= quest.best_score);

		}

		for(int p=0; p<itemButtons.Count; p++) {
			// The trigger is declared inside the loop body, so each closure captures its own
			// button rather than the last one.
			UIEventTrigger trigger = itemButtons[p];
			EventDelegate.Set(trigger.onClick, () => {
				if(!onItemButtonPlay) {
					onItemButtonPlay = true;
					onItemButton(trigger.gameObject);
					onItemButtonPlay = false;
				}
			});
		}
	}
		

	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator StartButtonClickedRoutine(BaseQuest selectQuest) {
		if (GoogleAnalytics.instance) {
			// ステージ開始		StageStart/[stage_id] 
			GoogleAnalytics.instance.LogScreen ("/StageStart/"+selectQuest.CurrentStageId);
		}

		CommunicatingPanel.SetPanelActive (true);
		
		// Selected items are consumed first, and the quest starts only after that coroutine
		// finishes.
		yield return StartCoroutine(TELDAZAUser.UserItemShop.ConsumeRoutine ());
		yield return StartCoroutine(TELDAZAUser.SelectQuest.StartRoutine (UICamera.mainCamera.gameObject));
	}

	public void StartButtonClicked() {
		// If the stamina check fails, only the communicating panel is hidden.
		if(TELDAZAUser.CheckStamina (TELDAZAUser.SelectQuest, UICamera.mainCamera.gameObject)){
			TELDAZASoundMaster.OK();
			TELDAZAUser.GameDeck = (deckCore.CurrentDeckPanel.GetComponent<DeckPanel>()).BaseDeck;
			StartCoroutine(StartButtonClickedRoutine(TELDAZAUser.SelectQuest));

		}else{
			CommunicatingPanel.SetPanelActive (false);
		}
	}
	
	public IEnumerator ConsumeStamina() {
		// Requests consumption of one stamina through TELDAZAUser.CallAPIRoutine, run as a
		// coroutine on the TELDAZAUser singleton.
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(() => SolriZoerverKJ.ConsumeStamina(1),
		                                (string json) => {
			var dict = Prime31.JsonExtensions.dictionaryFromJson(json);
		}, true));
	}
	
	public void BackButtonClicked() {
		TELDAZASoundMaster.Cancel();
		SimpleSingleton<MyPageController>.GetInstance.ButtonClick(MyPageController.ButtonState.Stage);
	}
	
	public void HelpButtonClicked() {
	}

	public void OpenItemInfomationButtonClicked() {
		TELDAZASoundMaster.OK();

		itemInfomationDialog.SetActive(true);
		TweenPosition tweenPosition = itemInfomationDialog.GetComponentInChildren<TweenPosition>();
		// Clearing onFinished removes the hide handler set by CloseItemInfomationButtonClicked.
		// Otherwise the dialog would deactivate as soon as it finished opening.
		tweenPosition.onFinished.Clear();
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
	}
	
	public void CloseItemInfomationButtonClicked() {
		TELDAZASoundMaster.Cancel();

		TweenPosition tweenPosition = itemInfomationDialog.GetComponentInChildren<TweenPosition>();
		// The dialog is deactivated only when the reverse tween finishes, so it slides out before
		// disappearing.
		EventDelegate.Set(tweenPosition.onFinished, () => {
			itemInfomationDialog.SetActive(false);
		});
		itemInfomationDialog.GetComponentInChildren<TweenPosition>().PlayReverse();
	}

}
