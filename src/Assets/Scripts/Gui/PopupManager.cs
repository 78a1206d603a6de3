/*
 * Static factory that spawns popup prefabs from resource paths at a fixed position. It passes the
 * callbacks to Init and then sets the label and body text. Spend-confirm popups use the SpendPopup
 * component and also receive a price and an action name.
 */
using System;
using UnityEngine;

public class PopupManager : MonoBehaviour {
	private static readonly Vector3 popupPosition = new Vector3(0, 0, 0.5f);

	public const string spendConfirmPopupPath = "Prefabs/Popups/PopupSpend";
	public const string confirmPopupPath = "Prefabs/Popups/Popup";
	/// <summary>
	/// Confirm and info popups share the same prefab path.
	/// </summary>
	public const string infoPopupPath = "Prefabs/Popups/Popup";

	public const string noResourcesString = "You don't have enough\nfunds";

	public static void CreatePopup(PopupType type, Action confirmAction, Action closeAction,string label, string body) {
		Popup popup = CreationHelper.Spawn<Popup>(GetPopupPath(type), popupPosition);
		popup.Init(confirmAction, closeAction);
		popup.SetStrings(label, body);
	}

	public static void CreateSpendConfirmPopup(Price price, Action confirmAction, Action closeAction, string label, string body, string actionName) {
		// This always uses the ConfirmSpend prefab, which must carry a SpendPopup component.
		SpendPopup spendPopup = CreationHelper.Spawn<SpendPopup>(GetPopupPath(PopupType.ConfirmSpend), popupPosition);
		spendPopup.Init(confirmAction, closeAction);
		spendPopup.SetStrings(label, body);
		spendPopup.SetPrice(price, actionName);
	}

	private static string GetPopupPath(PopupType type) {
		switch(type) {
		case PopupType.ConfirmSpend:
			return spendConfirmPopupPath;
		case PopupType.Confirm:
			return confirmPopupPath;
		case PopupType.Info:
			return infoPopupPath;
		// Any unlisted type falls back to the confirm prefab.
		default:
			return confirmPopupPath;
		}
	}
}
