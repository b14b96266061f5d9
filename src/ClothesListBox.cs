/*
 * Shows the player's owned cards as pages that slide sideways, with one tab per character number.
 * On Start it builds five tabs and then selects tab 0. A tab click destroys the current pages,
 * keeps the owned cards whose card type equals the tab number, and passes them to cardSetting.
 * cardSetting fills pages of GridCardMax cards and links them into a circular chain of GridChain
 * nodes. The arrow handlers tween the centre page out and a neighbour in, then move
 * nowCenterGridList along the chain; the page label reads that node's local_id, so it must be set
 * before updatePageNum runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class ClothesListBox : MonoBehaviour
{
    /// <summary>
    /// Recomputed each time a page is created in cardSetting. Its starting value never limits the
    /// first page, because the first card always opens a grid.
    /// </summary>
    protected int GridCardMax; // 一つのグリッドあたりのカードの最大数

	public UILabel windowTitleLabel; // ウィンドウのキャラ名 Label

	public UILabel sortButtonLabel; // ソートボタンのラベル

	public UILabel pageNumLabel; // ページ数ラベル

	public GameObject tabPrefab;

	public GameObject cardPrefab; // カード

	public GameObject windowUITop; // ウィンドウの一番上

	public UIPanel GridTopPanel; // カードグリッドを乗っけるパネル scrollBar

	public GameObject cardGridTop; // カードグリッドの一番親

	public GameObject cardGridPrefab; // カードグリッド


	

	public GameObject nextArrow; // 次ページボタン

	public GameObject backArrow; // 前ページボタン

	public BaseDeck selectDeck;

	/// <summary>
	/// Both tab heights are set in StartSetting; the active height is the inactive one plus 15.
	/// </summary>
	protected float tabActivePosY;

	protected float tabNonActivePosY;

	/// <summary>
	/// The three page slots are filled by cardSetting: back and next sit 805 units left and right
	/// of the first page's position (605 in testCardSetting).
	/// </summary>
	protected Vector3 GridBackPosition;

	protected Vector3 GridCenterPosition;

	protected Vector3 GridNextPosition;

	protected List<GameObject> cardObjectArray = new List<GameObject>();

	/// <summary>
	/// Node in a doubly linked, circular list of pages; local_id is the 1-based page number shown
	/// in the label.
	/// </summary>
	private class GridChain
	{
		public int local_id;
		public GameObject gameobj; // 自身
		public GridChain next; // 次へ
		public GridChain back; // 戻る
	}

	protected GameObject[] windowTab = new GameObject[5]; // Tab

	/// <summary>
	/// cardSetting appends to this list without clearing it, so callers clear it first, as
	/// CharaTabClick does.
	/// </summary>
	private List<GridChain> gridList = new List<GridChain>();

	/// <summary>
	/// Page currently in the centre slot; null when the filtered card list is empty.
	/// </summary>
	private GridChain nowCenterGridList;

	// Use this for initialization

	private void Awake()
	{
		// Arrows are optional; each one is wired only when it is assigned in the inspector.
		if(nextArrow != null){
		UIEventTrigger next = nextArrow.GetComponent<UIEventTrigger>();
		EventDelegate.Add(next.onClick, new EventDelegate.Callback(this.ArrowRightClick));
		}
		if(backArrow != null){
		UIEventTrigger back = backArrow.GetComponent<UIEventTrigger>();
		EventDelegate.Add(back.onClick, new EventDelegate.Callback(this.ArrowLeftClick));
		}
	}
	
	/// <summary>
	/// Needs a non-null centre page. The arrows are only shown when there are two or more pages, so
	/// with one page this is never triggered through them.
	/// </summary>
	public void ArrowRightClick(){
		
		// Arrow方向に進む
		TweenPosition nowCenterTweener = nowCenterGridList.gameobj.GetComponent<TweenPosition>();
		if (nowCenterTweener == null) {
			nowCenterGridList.gameobj.AddComponent("TweenPosition");
			nowCenterTweener = nowCenterGridList.gameobj.GetComponent<TweenPosition>();
			}
		// The page is snapped to the exact slot and both tweens are reset before playing. A
		// repeated click therefore starts from fixed positions, not from where a running tween had
		// reached.
		nowCenterGridList.gameobj.transform.localPosition = new Vector3(GridCenterPosition.x,GridCenterPosition.y);
		nowCenterTweener.from = new Vector3(GridCenterPosition.x,GridCenterPosition.y);
		nowCenterTweener.to = new Vector3(GridBackPosition.x,GridBackPosition.y);
		nowCenterTweener.duration = 0.2f;
		
		// nextのgameObjectの位置をNestに調整、TweenPostionを手動で追加し、Play()を許可する
		TweenPosition nextTweener = nowCenterGridList.next.gameobj.GetComponent<TweenPosition>();
		if (nextTweener == null) {
			nowCenterGridList.back.gameobj.AddComponent("TweenPosition");
			nextTweener = nowCenterGridList.back.gameobj.GetComponent<TweenPosition>();
			}
		nowCenterGridList.next.gameobj.transform.localPosition = new Vector3(GridNextPosition.x,GridNextPosition.y);
		nextTweener.from = new Vector3(GridNextPosition.x,GridNextPosition.y);
		nextTweener.to = new Vector3(GridCenterPosition.x,GridCenterPosition.y);
		nextTweener.duration = 0.2f;
		
		
		nowCenterTweener.ResetToBeginning();
		nextTweener.ResetToBeginning();
		
		nowCenterTweener.PlayForward();
		nextTweener.PlayForward();
		
		// The chain is circular, so with three pages, going right from page 3 lands on page 1 and
		// the label reads 1/3.
		nowCenterGridList = nowCenterGridList.next;
		
		this.updatePageNum();
	}
	
	/// <summary>
	/// Mirror of ArrowRightClick. It relies on every page already having a TweenPosition, which
	/// cardSetting adds to each grid object.
	/// </summary>
	public void ArrowLeftClick(){
		
		// Arrow方向に進む
		TweenPosition nowCenterTweener = nowCenterGridList.gameobj.GetComponent<TweenPosition>();
		nowCenterGridList.gameobj.transform.localPosition = new Vector3(GridCenterPosition.x,GridCenterPosition.y);
		nowCenterTweener.from = new Vector3(GridCenterPosition.x,GridCenterPosition.y);
		nowCenterTweener.to = new Vector3(GridNextPosition.x,GridNextPosition.y);
		nowCenterTweener.duration = 0.2f;
		
		TweenPosition backTweener = nowCenterGridList.back.gameobj.GetComponent<TweenPosition>();
		nowCenterGridList.back.gameobj.transform.localPosition = new Vector3(GridBackPosition.x,GridBackPosition.y);
		backTweener.from = new Vector3(GridBackPosition.x,GridBackPosition.y);
		backTweener.to = new Vector3(GridCenterPosition.x,GridCenterPosition.y);
		backTweener.duration = 0.2f;
		
		
		nowCenterTweener.ResetToBeginning();
		backTweener.ResetToBeginning();
		
		nowCenterTweener.PlayForward();
		backTweener.PlayForward();
		
		nowCenterGridList = nowCenterGridList.back;
		
		this.updatePageNum();
	}
	
	/// <summary>
	/// Builds pages for cardList: a new grid starts each time GridCardMax cards have been placed,
	/// and the first grid sits at the centre. An empty list leaves nowCenterGridList null and hides
	/// the arrows.
	/// </summary>
	protected void cardSetting(List<BaseCard> cardList){
		// Only the card object list is reset here; gridList keeps any earlier pages unless the
		// caller cleared it.
		cardObjectArray.Clear();
				// グリッドを生成し、そこにカードを生成していく
		int tmp_grid_count = 0;
		GridChain tmp_grid_item = null;
		for( int i = 0; i < cardList.Count; i++ ){
			
			// グリッドが最大値を超えたら次のグリッドを作成する
			if(tmp_grid_item != null && tmp_grid_count >= this.GridCardMax){
				tmp_grid_item = null;
				tmp_grid_count = 0;
			}
			
			if(tmp_grid_item == null){
				tmp_grid_item= new GridChain();
				tmp_grid_item.gameobj = Instantiate( cardGridPrefab ) as GameObject;
				PrefabController.SetParent(tmp_grid_item.gameobj, cardGridTop);
				gridList.Add(tmp_grid_item);
				// The count is read after Add, so the first page gets 1.
				tmp_grid_item.local_id = gridList.Count;
				// 引っ張ってきた高さに合わせて動的に取得
				if(GridTopPanel != null){
					UIGrid tmp_grid = tmp_grid_item.gameobj.GetComponent<UIGrid>();
					// Example: maxPerLine 4, panel height 500, cellHeight 200 gives 4 * ((int)2.5
					// + 1) = 12 cards per page, so 30 cards make pages of 12, 12 and 6.
					GridCardMax = tmp_grid.maxPerLine * ((int)(GridTopPanel.height / tmp_grid.cellHeight) + 1);
				}else{GridCardMax = 4;}
			}
			// カード生成
			GameObject card_obj = Instantiate( cardPrefab ) as GameObject;
			PrefabController.SetParent(card_obj, tmp_grid_item.gameobj);
			cardObjectArray.Add(card_obj);
			UserCard UserCardClass = card_obj.GetComponent<UserCard>();
			
			UserCardClass.Card = cardList[i];	
			// UserCardClass is declared inside the loop, so each lambda captures its own card.
			UserCardClass.Clicked = () => CardClick(UserCardClass);

            if (selectDeck != null)
            {
                // The card counts as equipped when its unique id matches any of the four deck
                // slots or the leader. With no selectDeck, IsEquiped is left as the prefab set it.
                bool flag = UserCardClass.Card.card_uniq_id == selectDeck.card_1_id ||
                    UserCardClass.Card.card_uniq_id == selectDeck.card_2_id ||
                    UserCardClass.Card.card_uniq_id == selectDeck.card_3_id ||
                    UserCardClass.Card.card_uniq_id == selectDeck.card_4_id ||
                    UserCardClass.Card.card_uniq_id == selectDeck.leader_card_id;
            UserCardClass.IsEquiped = flag;
                
            }
			
			tmp_grid_count = tmp_grid_count + 1;
		}
		
		int grid_num = gridList.Count;
		if(grid_num > 0){// カードが1枚もない場合は実施しない
			// 中心座標の設定
			GridCenterPosition = new Vector3(gridList[0].gameobj.transform.localPosition.x,gridList[0].gameobj.transform.localPosition.y);
			GridBackPosition = new Vector3(GridCenterPosition.x - 805,GridCenterPosition.y);
			GridNextPosition = new Vector3(GridCenterPosition.x + 805,GridCenterPosition.y);
		
			for(int i = 0; i < grid_num; i++){
				
				GridChain grid_item = gridList[i];
			
				grid_item.gameobj.AddComponent("TweenPosition");
				TweenPosition tweener = grid_item.gameobj.GetComponent<TweenPosition>();
				tweener.duration = 0.1f;
				
				// 1回目に作成した、グリッドは中央に
				if(i > 0){
					// Each page's back is the previous page, and page 1's back is the last page,
					// which closes the ring; with three pages, 1.back = 3 and 3.next = 1.
					grid_item.back = gridList[i-1];
					// Pages after the first wait in the next slot. Their from and to are equal, so
					// playing the tween does not move them.
					grid_item.gameobj.transform.localPosition = GridNextPosition;
					tweener.from = GridNextPosition;
					tweener.to = GridNextPosition;
				}else{
					grid_item.back = gridList[(grid_num -1)];
					grid_item.gameobj.transform.localPosition = GridCenterPosition;
					tweener.from = GridCenterPosition;
					tweener.to = GridCenterPosition;
				}
				
				if(i < grid_num -1){
					grid_item.next = gridList[i+1];
				}else{
					grid_item.next = gridList[0];
				}
			}
			nowCenterGridList = gridList[0];
		}else{
			// With no cards the arrows are hidden and the label shows 0 over the page count.
			nowCenterGridList = null;
			if(nextArrow != null)nextArrow.gameObject.SetActive(false);
			if(backArrow != null)backArrow.gameObject.SetActive(false);
			if(pageNumLabel)pageNumLabel.text = string.Format("{0}/{1}", 0, gridList.Count);
			return;
		}
		
		
		// Arrows appear only when there are at least two pages to flip between.
		if(nextArrow != null)nextArrow.gameObject.SetActive(gridList.Count > 1 ? true : false);
		if(backArrow != null)backArrow.gameObject.SetActive(gridList.Count > 1 ? true : false);
		updatePageNum();
	}
	
	/// <summary>
	/// Builds settingNum empty card objects using the same paging, with no card data or click
	/// handler attached. Unlike cardSetting, the empty case leaves the arrows and label unchanged.
	/// </summary>
	protected void testCardSetting(int settingNum){
		cardObjectArray.Clear();
				// グリッドを生成し、そこにカードを生成していく
		int tmp_grid_count = 0;
		GridChain tmp_grid_item = null;
		for( int i = 0; i < settingNum; i++ ){
			
			// グリッドが最大値を超えたら次のグリッドを作成する
			if(tmp_grid_item != null && tmp_grid_count >= this.GridCardMax){
				tmp_grid_item = null;
				tmp_grid_count = 0;
			}
			
			if(tmp_grid_item == null){
				tmp_grid_item= new GridChain();
				tmp_grid_item.gameobj = Instantiate( cardGridPrefab ) as GameObject;
				PrefabController.SetParent(tmp_grid_item.gameobj, cardGridTop);
				gridList.Add(tmp_grid_item);
				tmp_grid_item.local_id = gridList.Count;
				// 引っ張ってきた高さに合わせて動的に取得
				if(GridTopPanel != null){
					UIGrid tmp_grid = tmp_grid_item.gameobj.GetComponent<UIGrid>();
					GridCardMax = tmp_grid.maxPerLine * ((int)(GridTopPanel.height / tmp_grid.cellHeight) + 1);
				}else{GridCardMax = 4;}
			}
			// カード生成
			GameObject card_obj = Instantiate( cardPrefab ) as GameObject;
			PrefabController.SetParent(card_obj, tmp_grid_item.gameobj);
			cardObjectArray.Add(card_obj);
			
			tmp_grid_count = tmp_grid_count + 1;
		}
		
		int grid_num = gridList.Count;
		if(grid_num > 0){// カードが1枚もない場合は実施しない
			// 中心座標の設定
			GridCenterPosition = new Vector3(gridList[0].gameobj.transform.localPosition.x,gridList[0].gameobj.transform.localPosition.y);
			GridBackPosition = new Vector3(GridCenterPosition.x - 605,GridCenterPosition.y);
			GridNextPosition = new Vector3(GridCenterPosition.x + 605,GridCenterPosition.y);
		
			for(int i = 0; i < grid_num; i++){
				
				GridChain grid_item = gridList[i];
			
				grid_item.gameobj.AddComponent("TweenPosition");
				TweenPosition tweener = grid_item.gameobj.GetComponent<TweenPosition>();
				tweener.duration = 0.1f;
				
				// 1回目に作成した、グリッドは中央に
				if(i > 0){
					grid_item.back = gridList[i-1];
					grid_item.gameobj.transform.localPosition = GridNextPosition;
					tweener.from = GridNextPosition;
					tweener.to = GridNextPosition;
				}else{
					grid_item.back = gridList[(grid_num -1)];
					grid_item.gameobj.transform.localPosition = GridCenterPosition;
					tweener.from = GridCenterPosition;
					tweener.to = GridCenterPosition;
				}
				
				if(i < grid_num -1){
					grid_item.next = gridList[i+1];
				}else{
					grid_item.next = gridList[0];
				}
			}
			nowCenterGridList = gridList[0];
		}else{
			nowCenterGridList = null;
			return;
		}
		
		
		if(nextArrow != null)nextArrow.gameObject.SetActive(gridList.Count > 1 ? true : false);
		if(backArrow != null)backArrow.gameObject.SetActive(gridList.Count > 1 ? true : false);
		updatePageNum();
	}
	
	/// <summary>
	/// Reads nowCenterGridList without a null check; every call site runs after it has been set to
	/// a page. Example text: "2/5".
	/// </summary>
	protected void updatePageNum(){
		if(pageNumLabel){
			pageNumLabel.text = string.Format("{0}/{1}",nowCenterGridList.local_id, gridList.Count);
		}
	}

    /// <summary>
    /// The old pages are destroyed but Unity destroys them at the end of the frame. That is why
    /// removing them while looping over the children works.
    /// </summary>
    public virtual void CharaTabClick(int charaNo)
    {
        // 全カード削除
        gridList.Clear();
        nowCenterGridList = null;
        foreach (Transform n in cardGridTop.gameObject.transform)
        {
            Destroy(n.gameObject);
        }

        //タブ色変更
        for (int i = 0; i < windowTab.Length; i++)
        {
            if (windowTab[i] != null)
            {
                // Each tab has the TweenPosition that StartSetting added. The chosen tab rises to
                // tabActivePosY and the others drop to tabNonActivePosY over 0.1 s.
                TweenPosition tweenpos = windowTab[i].GetComponent<TweenPosition>();
                tweenpos.from = windowTab[i].transform.localPosition;
                if (i == charaNo)
                {
                    tweenpos.to = new Vector3(windowTab[i].transform.localPosition.x, tabActivePosY);
                    tweenpos.duration = 0.1f;
                }
                else
                {
                    tweenpos.to = new Vector3(windowTab[i].transform.localPosition.x, tabNonActivePosY);
                    tweenpos.duration = 0.1f;
                }
                tweenpos.PlayForward();
            }
        }

        // Tab index and card type share numbering: tab 0 shows the cards whose getCardType() casts
        // to 0.
        cardSetting(TELDAZAUser.OwnCards.FindAll(a => (int)a.getCardType() == charaNo));
    }

	/// <summary>
	/// The window tween is played backwards, and the object is destroyed once it finishes. The true
	/// argument removes the handler after it runs once.
	/// </summary>
	public void BackButtonClick()
	{
		if (windowUITop != null) {
			// Destroy処理追加
			UITweener tweener = windowUITop.GetComponent<UITweener>();		
			EventDelegate.Add(tweener.onFinished, delegate{DestroyObject(this.gameObject);}, true);
			tweener.PlayReverse();
		}
	}
	
	/// <summary>
	/// Empty hook for subclasses; every card's Clicked calls it with that card.
	/// </summary>
	protected virtual void CardClick(UserCard card)
	{
	}

    protected virtual void StartSetting()
    {
		windowTitleLabel.text = Localization.Get("Clothes_List_Title"); // ウィンドウ Label
		
        for (int s = 0; s < windowTab.Length; s++)
        {
            GameObject tObj = Instantiate(tabPrefab) as GameObject;
            PrefabController.SetParent(tObj, windowUITop);
            // Tabs are placed 120 units apart and 30 units below the prefab's position.
            tObj.transform.localPosition = new Vector3(tObj.transform.localPosition.x + (120 * s), tObj.transform.localPosition.y - 30);
			tObj.AddComponent("TweenPosition");
            TweenPosition tweenpos = tObj.GetComponent<TweenPosition>();
            tweenpos.from = tObj.transform.localPosition;
            tweenpos.duration = 0.1f;
            tabNonActivePosY = tObj.transform.localPosition.y;
            tweenpos.to = new Vector3(tObj.transform.localPosition.x, tabNonActivePosY);

            string charaCharenge = "Common_CharaShortName";
            // Tab s uses the key suffix s + 1, so tab 0 reads "Common_CharaShortName1".
            charaCharenge += (s + 1).ToString(); // 1からスタートのため
            tObj.GetComponentInChildren<UILabel>().text = Localization.Get(charaCharenge);
            windowTab[s] = tObj;
            CharaTab charaTab = tObj.GetComponent<CharaTab>();
            charaTab.charaNo = s;
            charaTab.clickCharaTabAction = CharaTabClick;

        }
        // Uses the last tab's y, which is the resting height of every tab built above.
        tabActivePosY = tabNonActivePosY + 15;
      
    }

    // Use this for initialization
    protected virtual void Start()
    {
        // Tabs must exist before CharaTabClick tweens them, so StartSetting runs first.
        StartSetting();
        CharaTabClick(0);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
