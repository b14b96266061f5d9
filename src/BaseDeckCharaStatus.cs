using Prime31;

//<summary>
//デッキ所属カードのステータス
//</summary>
public class BaseDeckCharaStatus
{
	public BaseCard card;
}
