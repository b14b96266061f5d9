using UnityEngine;

/// <summary>
/// Base of the shop windows. It holds the shop flow's status and the user's balances, starts the
/// paid-currency shop (NxMoneyShop) and the sub-currency shop (NxSubMoneyShop) and hands their
/// purchases on; the subclass shows the dialogs through the abstract callbacks.
/// </summary>
public abstract class NxShopBase : MonoBehaviour
{
	public enum Status
	{
		Initial,

		MoneyShop_Initial,
		MoneyShop_Start,
		MoneyShop_GetSecureTicket,
		MoneyShop_GettingSecureTicket,
		MoneyShop_APILogin,
		MoneyShop_APILoggingIn,
		MoneyShop_GSLogin,
		MoneyShop_GSLoggingIn,
		MoneyShop_GetPaymentList,
		MoneyShop_GettingPaymentList,
		MoneyShop_DisplayProductList,
		MoneyShop_GettingSKProductRequest,
		MoneyShop_GetUserInfo,
		MoneyShop_GettingUserInfo,
		MoneyShop_GetUserInfo_Purchased,
		MoneyShop_GettingUserInfo_Purchased,
		MoneyShop_GetUserInfoFailed,
		MoneyShop_Ready,
		MoneyShop_Purchasing,
		MoneyShop_SendReceipt,
		MoneyShop_SendingReceipt,
		MoneyShop_DonePurchase,
		MoneyShop_ErrorDialog,
		MoneyShop_ExitShop,

		SubMoneyShop_Initial,
		SubMoneyShop_Start,
		SubMoneyShop_GettingList,
		SubMoneyShop_Ready,
		SubMoneyShop_Purchasing,
		SubMoneyShop_ErrorDialog,
	}

	/// <summary>
	/// A store product: how much paid currency it gives, its price as the store shows it, and
	/// whether it is on sale.
	/// </summary>
	public struct MoneyInfo
	{
		public string ProductId;
		public int Number;
		public string Price;
		public bool Sale;

		public MoneyInfo(string productId, int number, string price, bool sale)
		{
			ProductId = productId;
			Number = number;
			Price = price;
			Sale = sale;
		}
	}

	/// <summary>
	/// An exchange offer: Number of sub-currency for Price in paid currency.
	/// </summary>
	public struct SubMoneyInfo
	{
		public string MoneyId;
		public int Number;
		public int Price;
	}

	public struct SubMoney2Info
	{
		public string MoneyId;
		public int Number;
		public int Price;
	}

	public Status status = Status.Initial;
	public int Money;
	public int SubMoney;

	protected NxMoneyShop moneyShop;
	protected NxSubMoneyShop subMoneyShop;

	public void MoneyShop_Open()
	{
		moneyShop.Open();
	}

	public void SubMoneyShop_Open()
	{
		subMoneyShop.Open();
	}

	public void MoneyShop_PurchaseButtonClicked(string productId)
	{
		moneyShop.Purchase(productId);
	}

	public void SubMoneyShop_PurchaseButtonClicked(string moneyId)
	{
		subMoneyShop.Purchase(moneyId);
	}

	public abstract void MoneyShop_UpdateInfo(MoneyInfo[] info);
	public abstract void SubMoneyShop_UpdateInfo(SubMoneyInfo[] info);
	public abstract void SubMoneyShop2_UpdateInfo(SubMoney2Info[] info);
	public abstract void MoneyShop_OpenDialog();
	public abstract void MoneyShop_CloseDialog();
	public abstract void SubMoneyShop_OpenDialog();
	public abstract void SubMoneyShop_CloseDialog();
	public abstract void SubMoneyShop2_OpenDialog();
	public abstract void SubMoneyShop2_CloseDialog();
	public abstract void MoneyShop_DonePurchase(string moneyId);
	public abstract void SubMoneyShop_DonePurchase(string moneyId);
	public abstract void SubMoneyShop2_DonePurchase(string moneyId);
	public abstract void ConfirmationDialog_Open(string msg);
	public abstract void ConfirmationDialog_Open(string msg, string leftmsg, string rightmsg);
	public abstract void ConfirmationDialog_ConfirmButtonClicked();
	public abstract void ConfirmationDialog_CloseButtonClicked();
	public abstract bool ConfirmationDialog_IsOpen();
	public abstract void AgeCheckDialog_Open();
	public abstract void AgeCheckDialog_ConfirmButtonClicked();
	public abstract void AgeCheckDialog_CloseButtonClicked();
	public abstract void AgeCheckDialog_Confirmed();
	public abstract bool AgeCheckDialog_IsAgeCheck();
	public abstract void ProgressDialog_Open(string msg);
	public abstract void CloseAllDialogs();
}
