/*
 * Fills a price panel with a label and a price amount, plus an optional remaining-time readout. It
 * then makes the panel visible.
 */
using UnityEngine;

public class CarDetailsPrice : MonoBehaviour
{
	public TextMesh priceDisplay;
	public TextMesh priceLabelDisplay;
	public SpriteRenderer iconDisplay;
	public GameObject timeGroup;
	public TextMesh timeDisplay;
	
	public void SetPrice(string label, Price price)
	{
		this.priceLabelDisplay.text = label;
		// A gold price is checked first, so it wins if both kinds are set. With neither kind, the
		// icon and the amount keep whatever they showed before.
		if(price.HasGoldPrice())
		{
			iconDisplay.sprite = SpriteManager.Instance.menuGoldLight;
			priceDisplay.text = price.Gold.ToString();
		}
		else if(price.HasVipPrice())
		{
			iconDisplay.sprite = SpriteManager.Instance.menuVipLight;
			priceDisplay.text = price.Vip.ToString();
		}
		
		timeGroup.SetActive(false);
		gameObject.SetActive(true);
	}
	
	public void SetPriceAndTime(string label, Price price, int seconds)
	{
		this.priceLabelDisplay.text = label;
		if(price.HasGoldPrice())
		{
			iconDisplay.sprite = SpriteManager.Instance.menuGoldLight;
			priceDisplay.text = price.Gold.ToString();
		}
		else if(price.HasVipPrice())
		{
			iconDisplay.sprite = SpriteManager.Instance.menuVipLight;
			priceDisplay.text = price.Vip.ToString();
		}
		
		timeGroup.SetActive(true);
		// The time group is shown only by this method; SetPrice hides it.
		timeDisplay.text = Helper.SecondsToTimeString(seconds);
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
