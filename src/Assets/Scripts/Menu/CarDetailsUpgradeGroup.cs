/*
 * Drives one upgradable car stat row: a current bar, a next-level bar, a price, a time, and one
 * button. Refresh is the central step. It reads the property's upgrade state and shows one of
 * three cases: ready to upgrade for gold, upgrading with a countdown and a VIP skip cost, or maxed
 * out. While an upgrade runs, a per-second ticker counts down, and a delayed Refresh finishes the
 * upgrade once its time is pending. Purchases go through a confirm popup. After the spend
 * succeeds, the property changes, the parent window saves the car, and the row refreshes.
 */
using UnityEngine;

public class CarDetailsUpgradeGroup : MonoBehaviour
{
	public CarDetailsUpgradeWindow parent;
	
	private DataProperty currentDataProperty;
	/// <summary>
	/// Only the value overloads use this. It is meaningful once hasCurrentValue is true.
	/// </summary>
	private int currentValue = -1;
	
	public CarStatBar currentStatBar;
	public CarStatBar nextUpgradeStatBar;
	
	public GameObject timeGroup;
	public TextMesh timeDisplay;
	
	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIcon;
	
	private int secondsToGo;
	
	/// <summary>
	/// Only Refresh(int) sets this, to true. From then on the bars use the value-based overloads.
	/// </summary>
	private bool hasCurrentValue;
	/// <summary>
	/// This is the price last shown: the gold cost to upgrade, or the VIP cost to skip. Upgrade and
	/// Skip charge this amount.
	/// </summary>
	private Price currentPrice;
	
	public ColoredMenuButtonWithLabel button;
	
	public void Set(DataProperty property, int currentValue)
	{
		currentDataProperty = property;
		Refresh(currentValue);
	}
	
	public void Set(DataProperty property)
	{
		currentDataProperty = property;
		Refresh();
	}
	
	public void Refresh(int currentValue)
	{
		hasCurrentValue = true;
		this.currentValue = currentValue;
		Refresh();
	}
	
	public void Refresh()
	{
		// Cancels the ticker and any delayed Refresh left over from an earlier state.
		CancelInvoke();
		
		if(!hasCurrentValue)
		{
			currentStatBar.SetForActual(currentDataProperty);
		}
		else
		{
			currentStatBar.SetForActual(currentDataProperty, currentValue);
		}
		
		if(currentDataProperty.HasNextLevel)
		{
			if(!hasCurrentValue)
			{
				nextUpgradeStatBar.SetForUpgrade(currentDataProperty);
			}
			else
			{
				nextUpgradeStatBar.SetForUpgrade(currentDataProperty, currentValue);
			}
			
			priceGroup.SetActive(true);
			timeGroup.SetActive(true);
			
			if(currentDataProperty.IsUpgrading())
			{
				if(currentDataProperty.IsUpgradeFinishPending())
				{
					// The wait is over, so the upgrade completes here without a charge. A hit
					// points upgrade also makes the parent refill HP and refresh every row. This
					// row then runs again to show the new level.
					currentDataProperty.FinishUpgrade();
					if(currentStatBar.statType == CarStatType.HitPoints) parent.HPUpgradeFinished();
					parent.SaveCar();
					
					this.Refresh();
				}
				else
				{
					// The countdown's delayed Refresh lands on the branch above once the finish is
					// pending.
					StartTicker(currentDataProperty.UpgradeSecondsLeft);
					
					SetPrice(Price.WithVip(currentDataProperty.NextSkipCost));
					SetButton(UpgradeState.Upgrading);
				}
			}
			else
			{
				StopTicker();
				
				SetUpgradeTime(currentDataProperty.NextDelay);
				SetPrice(Price.WithGold(currentDataProperty.NextCost));
				SetButton(UpgradeState.ReadyToUpgrade);
			}
		}
		else
		{
			nextUpgradeStatBar.SetForMax();
			
			priceGroup.SetActive(false);
			timeGroup.SetActive(false);
			SetButton(UpgradeState.CantUpgrade);
		}
	}
	
	/// <summary>
	/// Example with seconds 3: the display shows 3 now, then 2, 1 and 0 at one-second steps.
	/// Refresh runs at 4 s, one second after 0 appears.
	/// </summary>
	public void StartTicker(int seconds)
	{
		secondsToGo = seconds;
		Tick();
		
		this.ReinvokeRepeating(Tick, 1, 1);
		this.Reinvoke(Refresh, secondsToGo + 1);
	}
	
	/// <summary>
	/// The time is shown before it is decremented. The count stops at 0, so extra ticks keep
	/// showing 0.
	/// </summary>
	private void Tick()
	{
		SetUpgradeTime(secondsToGo);
		if(secondsToGo > 0)
		{
			secondsToGo--;
		}
	}
	
	public void StopTicker()
	{
		this.CancelInvoke(Tick);
	}
	
	public void SetUpgradeTime(int upgradeSeconds)
	{
		timeDisplay.text = Timer.FormatSeconds(upgradeSeconds);
	}
	
	public void SetPrice(Price price)
	{
		currentPrice = price;
	
		if(price.HasGoldPrice())
		{
			priceIcon.sprite = SpriteManager.Instance.menuGoldDark;
			priceDisplay.text = price.Gold.ToString();
		}
		else if(price.HasVipPrice())
		{
			priceIcon.sprite = SpriteManager.Instance.menuVipDark;
			priceDisplay.text = price.Vip.ToString();
		}
	}
	
	private enum UpgradeState
	{
		ReadyToUpgrade,
		Upgrading,
		CantUpgrade
	}
	
	private void SetButton(UpgradeState state)
	{
		switch(state)
		{
			case UpgradeState.ReadyToUpgrade:
				// The second argument matches the private methods Upgrade and Skip, which have no
				// other caller in this class.
				button.Set(this, "Upgrade", MenuButtonColor.Green, "Upgrade");
				break;
			case UpgradeState.Upgrading:
				button.Set(this, "Skip", MenuButtonColor.Yellow, "Skip");
				break;
			case UpgradeState.CantUpgrade:
				button.Toggle(false);
				break;
		}
	}
	
	private void Upgrade()
	{
		// This is only an affordability check for the popup. ConfirmUpgrade spends the resources
		// and checks again in case funds changed meanwhile.
		if(PlayerData.CanSpendResources(currentPrice))
		{
			PopupManager.CreateSpendConfirmPopup(currentPrice, ConfirmUpgrade, null,"Upgrade", "Are you sure you want\n to upgrade this stat?", "UPGRADE");
		}
		else
		{
			PopupManager.CreatePopup(PopupType.Info, null, null, "Upgrade", "You don't have enough\nfunds");
		}
	}
	
	private void ConfirmUpgrade()
	{
		if(PlayerData.TrySpendingResources(currentPrice))
		{
			currentDataProperty.StartUpgrade();
		
			parent.SaveCar();
			Refresh();
		}
	}
	
	private void Skip()
	{
		if(PlayerData.CanSpendResources(currentPrice))
		{
			PopupManager.CreateSpendConfirmPopup(currentPrice, ConfirmSkip, null, "Skip Time", "Are you sure you want\n to skip the wait?", "SKIP");
		}
		else
		{
			PopupManager.CreatePopup(PopupType.Info, null, null, "Skip Time", "You don't have enough\nfunds");
		}
	}
	
	private void ConfirmSkip()
	{
		if(PlayerData.TrySpendingResources(currentPrice))
		{
			// The paid skip completes the upgrade straight away. It follows the same HP-refill and
			// save path as a naturally finished upgrade.
			currentDataProperty.FinishUpgrade();
			if(currentStatBar.statType == CarStatType.HitPoints)
			{
				parent.HPUpgradeFinished();
			}
			
			parent.SaveCar();
			Refresh();
		}
	}
}
