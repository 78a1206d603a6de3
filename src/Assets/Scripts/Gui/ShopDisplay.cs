/*
 * One shop entry: it shows its price text, and its click action passes its store item ID to the
 * owning ShopPane.
 */
using UnityEngine;

public class ShopDisplay : MonoBehaviour {
	public StoreItemID type;
	public ShopPane pane;
	public TextMesh priceDisplay;

	public void SetPrice(string price) {
		priceDisplay.text = price;
	}

	private void ClickedAction() {
		pane.ItemClicked(type);
	}
}
