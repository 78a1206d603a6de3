/*
 * Purchase confirmation window. It picks the VIP or gold icon by currency, fills in the amount and
 * item name, then opens through the base Window's Show, so Escape can close it.
 */
using UnityEngine;

public class ShopPurchasedWindow : Window {
	public enum CurrencyType {
		Vip,
		Gold
	}

	public SpriteRenderer iconDisplay;
	public TextMesh amountDisplay;
	public TextMesh nameDisplay;

	public void Show(CurrencyType currency, int amount, string name) {
		iconDisplay.sprite = currency == CurrencyType.Vip ? SpriteManager.Instance.menuVipLight : SpriteManager.Instance.menuGoldLight;
		amountDisplay.text = amount.ToString();
		nameDisplay.text = name;
		Show();
	}
}
