/*
 * List item that shows a label and a price, always using the price's VIP amount.
 */
using UnityEngine;

public class CarPriceDisplay : ScrollListItem
{
	public TextMesh priceDisplay;
	public TextMesh priceLabel;
	
	public void Set(string label, Price price)
	{
		gameObject.SetActive(true);
		
		priceLabel.text = label;
		priceDisplay.text = price.Vip.ToString();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
