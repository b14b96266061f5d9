/*
 * Keeps the header bar's user name, crystal and coin counts and stamina in step with
 * TELDAZAUser.User, refreshing every frame once a user exists. Stamina is shown as a row of
 * sprites filled in proportion to stamina over its maximum, and as an M:SS countdown built from
 * the server's start and end times. When the end time has passed, one stamina check coroutine at a
 * time updates stamina and both times from the server response. The buy buttons open a shop dialog
 * or the stamina purchase flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Header : SimpleSingleton<Header> {
	/// <summary>
	/// Static guard so that only one CheckStaminaAPI runs at a time. It is set when the coroutine
	/// starts and cleared after the API call finishes.
	/// </summary>
	private static bool CallCheckStamina = false;

	
	private static EventDelegate.Callback uw;

	public GameObject HomeButton; 

	public GameObject mainShopPrefab;

	public UILabel LabelUserName;
	
	public UILabel LabelCrystal;
	
	public UILabel LabelCoin;
	
	public UILabel LabelStamina;

	public UISprite[] SpriteStamina;

	/// <summary>
	/// Does nothing when no common menu is open. Otherwise it reverses the menu's tween, then
	/// destroys the menu and resets nowButtonState to None when the tween ends.
	/// </summary>
	private void HomeButtonClicked()
	{
        if (SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj != null)
        {   
			EventDelegate.Add(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().onFinished, delegate{
				DestroyObject(SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj);
				SimpleSingleton<MyPageController>.GetInstance.nowButtonState=MyPageController.ButtonState.None;
			}, true);
			SimpleSingleton<MyPageController>.GetInstance.CommonMenuObj.GetComponentInChildren<TweenPosition>().PlayReverse();				
        }
	}

	// ユーザ名（ニックネーム）
	private string UserName{
		
		// These getters fall back to an empty string or zero while no user is loaded.
		get{ return TELDAZAUser.User == null ? string.Empty : TELDAZAUser.User.Name; }
	}
	
	private int CrystalCount
	{
		get{ return TELDAZAUser.User == null ? 0 : TELDAZAUser.User.money; }
	}
	
	private int CoinCount
	{
		get{ return TELDAZAUser.User == null ? 0 : TELDAZAUser.User.submoney; }
	}

	private int Stamina
	{
		get{ return TELDAZAUser.User == null ? 0 : TELDAZAUser.User.sta;}
	}

	private int MaxStamina
	{
		get{ return TELDAZAUser.User == null ? 0 : TELDAZAUser.User.max_sta;}
	}

	private string StaminaStartTime
	{
		get{ return TELDAZAUser.User == null ? string.Empty : TELDAZAUser.User.sta_start_time;}
	}
	
	private string StaminaEndTime
	{
		get{ return TELDAZAUser.User == null ? string.Empty : TELDAZAUser.User.sta_end_time;}
	}
	
	private bool IsStaminaFull()
	{
		return Stamina == MaxStamina;
	}
	
	private void SetStaminaSprite(bool visible)
	{
		int useSpriteNum = 0;
		if(visible)
		{
			// Integer division rounds down. Example: stamina 30, maximum 60 and 5 sprites gives 30
			// * 5 / 60 = 2 sprites lit; full stamina lights all 5.
			useSpriteNum = Stamina * SpriteStamina.Length / MaxStamina;
		}
		for(int i=0; i<SpriteStamina.Length; i++)
		{
			if(SpriteStamina != null)
			{
				SpriteStamina[i].enabled = (i < useSpriteNum);
			}
		}

	}

	// スタミナ回復を確認するAPI
	IEnumerator CheckStaminaAPI(){
		CallCheckStamina = true;
		
		
		
		TELDAZAUser.RecoverStamina(1);
		yield return MonoSingleton<TELDAZAUser>.instance.StartCoroutine(TELDAZAUser.CallAPIRoutine(
			() => SolriZoerverKJ.CheckStamina(),
			(json) => {
				var responseDic = Prime31.JsonExtensions.dictionaryFromJson(json);			
				// Only a true result is applied, and each field is copied only when the entry
				// holds it with a non-null value.
				if((bool)responseDic["result"])
				{
					var entryDic = responseDic["entry"] as Dictionary<string, object>;
					if(entryDic.ContainsKey("stamina") && entryDic["stamina"] != null)
					{
						TELDAZAUser.User.sta = int.Parse(entryDic["stamina"].ToString());
					}
					if(entryDic.ContainsKey("sta_start_time") && entryDic["sta_start_time"] != null)
					{
						TELDAZAUser.User.sta_start_time = entryDic["sta_start_time"].ToString();
					}
					if(entryDic.ContainsKey("sta_end_time") && entryDic["sta_end_time"] != null)
					{
						TELDAZAUser.User.sta_end_time = entryDic["sta_end_time"].ToString();
					}
			}
		}));

		CallCheckStamina = false;	
	}


	//スタミナの回復までの残り時間表示
	private string GetStaminaString(){
		
		// At full stamina no countdown is shown.
		if (IsStaminaFull ()) {
			
			return string.Empty;
		}
		
		//現在時間
		System.DateTime dt_now = System.DateTime.Now;
		
		//サーバ時間をDataTimeに変換
		System.DateTime dt_start;
		System.DateTime.TryParse (StaminaStartTime,out dt_start);
		System.DateTime dt_end;
		System.DateTime.TryParse (StaminaEndTime,out dt_end);

		if(dt_now >= dt_end )
		{
			if(!CallCheckStamina)
			{
				StartCoroutine(CheckStaminaAPI());
			}
			// If start and end parse to the same time the step is zero and this loop is skipped.
			while(dt_end.Ticks > dt_start.Ticks && dt_now.Ticks > dt_end.Ticks)
			{
				dt_end = dt_end.AddTicks(dt_end.Ticks - dt_start.Ticks);
			}
		}

		//新規開始時間（現在時間）と最終取得時間の差
		int sa_min =  (dt_end - dt_now).Minutes;
		int sa_sec =  (dt_end - dt_now).Seconds;

		//残り時間をM:SSで表示
		string tx_zan = sa_min.ToString () + ":" + sa_sec.ToString ("D2") + Localization.Get("Header_Stamina_Timer");
		
		return tx_zan;
		
	}

	
	private void CrystalBuyButtonClicked(){
		// クリスタル購入
		TELDAZASoundMaster.OK ();
		// 購入ダイアログ作成
		MainShop mainShop = MainShop.Show (MainShop.ShopType.naruko_money, UICamera.mainCamera.gameObject);
	}
	
	private void CoinBuyButtonClicked(){
		
		// コイン購入
		TELDAZASoundMaster.OK ();
		// 購入ダイアログ作成
		MainShop mainShop = MainShop.Show (MainShop.ShopType.osaisen_submoney, UICamera.mainCamera.gameObject);
	}
	
	private void StaminaBuyButtonClicked(){
		// スタミナ購入
		TELDAZASoundMaster.OK ();
		TELDAZAUser.BuyStamina(UICamera.mainCamera.gameObject);		
	}

	// Use this for initialization
	void Start () {
		// Shows blank or zero values and no stamina sprites until Update finds a loaded user.
		int num = 0;
		LabelUserName.text = string.Empty;
		LabelCrystal.text = num.ToString();
		LabelCoin.text = num.ToString();
		LabelStamina.text = string.Empty;

		SetStaminaSprite(false);

	}
	
	// Update is called once per frame
	void Update () {
		if(TELDAZAUser.User == null)
		{
			return;
		}
		LabelUserName.text = UserName;
		LabelCrystal.text = CrystalCount.ToString();
		LabelCoin.text = CoinCount.ToString();
		LabelStamina.text = GetStaminaString();
		SetStaminaSprite(true);
	}
}
