/*
 * Shop screen that slides a panel up from below, shows store prices and reacts to purchases. Init
 * subscribes to the store's purchase and initialized events, and WillDestroy unsubscribes from
 * both. The first display belongs to the ad video, so UpdatePrices skips it while every other
 * display takes its price from StoreManager. The shop button in the player bar is hidden while the
 * shop is fully shown.
 */
using UnityEngine;

public class ShopPane : Pane {
	public ShopDisplay[] displays;
	private string[] priceStrings;

	public ShopPurchasedWindow purchasedWindow;
	public GameObject animationAnchor;

	public override void Init() {
		base.Init();
		StoreManager.ItemPurchasedEvent += ItemPurchased;
		// Prices are read now and again once the store reports that it has initialized.
		UpdatePrices();

		StoreManager.Initd += StoreInitialized;
	}

	private void StoreInitialized() {
		UpdatePrices();
	}

	public void SetPrices(string[] prices) {
		priceStrings = prices;
	}

	public override void Show() {
		WillShow();
		iTween.Stop(animationAnchor);
		// The panel starts at twice Device.UIRangeY below zero and tweens to y 0 in half a second;
		// stopping any running tween first avoids two tweens fighting.
		animationAnchor.transform.SetLocalPositionY(-(Device.UIRangeY * 2));
		iTween.MoveTo(animationAnchor, iTween.Hash("y", 0f, "time", 0.5f));
		// The delay matches the 0.5 second slide, so ShowFinished runs when the panel arrives.
		this.Reinvoke(ShowFinished, 0.5f);
	}

	public override void Hide() {
		WillHide();
		iTween.Stop(animationAnchor);
		iTween.MoveTo(animationAnchor, iTween.Hash("y", -(Device.UIRangeY * 2), "time", 0.5f));
		// HideFinished runs after 0.25 seconds, which is half the slide time.
		this.Reinvoke(HideFinished, 0.25f);
	}

	protected override void ShowFinished() {
		base.ShowFinished();
		PlayerInfoBar.instance.ToggleShopButton(false);
	}

	protected override void HideFinished() {
		base.HideFinished();
		PlayerInfoBar.instance.ToggleShopButton(true);
	}

	public override void Refresh() {
		// priceStrings comes from SetPrices. Index i belongs to display i, so it needs at least as
		// many entries as there are displays.
		if(priceStrings != null && priceStrings.Length > 0) {
			for(int i = 0; i < displays.Length; i++) {
				displays[i].SetPrice(priceStrings[i]);
			}
		}
	}

	public void ItemClicked (StoreItemID itemID) {
		// Clicking the first VIP pack plays an AdColony video when one is ready instead of
		// starting a store purchase.
		if(itemID == StoreItemID.VipPack1) {
			if(AdColonyManager.CanShowAd()) {
				AdColonyManager.ShowAd();
			}
			else {
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Video","Unfortunately, we don't have\nan ad for you at the moment");
			}
		}
		else {
			// Other items need an internet connection before a store purchase starts.
			if(!Device.IsConnected()) {
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Problem","You need to be connected\nto the Internet!");
			}
			else {
				StoreManager.PurchaseItem(itemID);
			}
		}
	}

	public void ItemPurchased(StoreItemID itemID) {
		// This only opens the confirmation window with a fixed amount and name, and items without
		// a case show nothing.
		switch(itemID) {
		case StoreItemID.VipPack1:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 10, "Bronze VIP Pack");
			break;
		case StoreItemID.VipPack2:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 300, "Silver VIP Pack");
			break;
		case StoreItemID.VipPack3:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Vip, 1000, "Gold VIP Pack");
			break;

		case StoreItemID.GoldPack1:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 500000, "Small Gold Pack");
			break;
		case StoreItemID.GoldPack2:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 1750000, "Medium Gold Pack");
			break;
		case StoreItemID.GoldPack3:
			purchasedWindow.Show(ShopPurchasedWindow.CurrencyType.Gold, 3000000, "Big Gold Pack");
			break;
		}
	}

	private void UpdatePrices() {
		for(int i = 1; i < displays.Length; i++) { // Starting at 1 - not to override AdColony price
			displays[i].SetPrice(StoreManager.GetPriceStringFor(displays[i].type));
		}
	}

	/// <summary>
	/// The pane cannot hide while the purchase window is open, and PrepareToHide closes that
	/// window.
	/// </summary>
	public override bool CanHide() {
		return !purchasedWindow.IsActive();
	}

	public override void PrepareToHide() {
		if(purchasedWindow.IsActive()) {
			purchasedWindow.Hide();
		}
	}

	public override void WillDestroy() {
		base.WillDestroy();
		StoreManager.ItemPurchasedEvent -= ItemPurchased;
		StoreManager.Initd -= StoreInitialized;
	}
}
