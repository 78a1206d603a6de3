/*
 * A map list entry that shows the map's name, trophy and lock state, plus the one price that
 * applies: the unlock cost while locked, the skip cost during a cooldown, and the play cost
 * otherwise. Refresh may unlock the map on its own when the player's level allows. During a
 * cooldown it schedules itself to run again one second after the cooldown ends. Clicks go to the
 * owning MapPane.
 */
using UnityEngine;

public class MapDisplay : ScrollListItem
{
	private const string prefabName = "Prefabs/MapDisplay";
	
	private MapData data;
	
	private MapPane pane;
	
	public TextMesh mapNameDisplay;
	
	public SpriteRenderer trophyDisplay;
	
	public LevelLockOverlay levelLockOverlay;
	
	public TimeLockOverlay timeLockOverlay;
	
	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIconDisplay;
	
	public static MapDisplay Create()
	{
		return CreationHelper.Spawn<MapDisplay>(prefabName);
	}
	
	public void Load(MapPane pane, MapData mapData, HorizontalScrollList scrollList)
	{
		this.data = mapData;
		
		this.pane = pane;
		
		InitButtons(scrollList);
		
		Refresh();
	}
	
	public void Refresh()
	{
		mapNameDisplay.text = data.displayName;
		
		trophyDisplay.sprite = SpriteManager.Instance.GetTrophyIcon(data.goal.GetTrophy());
		
		// The auto-unlock runs before data.Refresh and the checks below, so they already see the
		// map as unlocked.
		if(!data.isUnlocked && data.unlockable && data.CanAutoUnlock(PlayerData.Level))
		{
			data.Unlock();
		}
		
		data.Refresh();
		
		// The level lock shows only for locked maps that can be unlocked at all.
		levelLockOverlay.gameObject.SetActive(!data.isUnlocked && data.unlockable);
		levelLockOverlay.SetLevel(data.levelToUnlock);
		
		if(!data.isUnlocked)
		{
			timeLockOverlay.Hide();
			SetPrice(data.costToUnlock);
		}
		else if(data.HasCooldown)
		{
			timeLockOverlay.Countdown(data.CooldownSeconds);
			SetPrice(data.costToSkipDelay);
			
			// Reinvoke cancels any pending Refresh first, so only one stays scheduled. A 60 second
			// cooldown refreshes again after 61 seconds, when the play price should apply.
			this.Reinvoke(Refresh, data.CooldownSeconds + 1);
		}
		else
		{
			timeLockOverlay.Hide();
			SetPrice(data.costToPlay);
		}
	}
	
	private void SetPrice(Price price)
	{
		// A VIP price wins over gold. A price with neither hides the group and leaves the old
		// label text.
		priceGroup.SetActive(!price.HasNoPrices());
		
		if(price.HasVipPrice())
		{
			this.priceIconDisplay.sprite = SpriteManager.Instance.menuVipLight;
			this.priceDisplay.text = price.Vip.ToString();
		}
		else if(price.HasGoldPrice())
		{
			this.priceIconDisplay.sprite = SpriteManager.Instance.menuGoldLight;
			this.priceDisplay.text = price.Gold.ToString();
		}
	}
	
	private void ClickedAction()
	{
		pane.MapClicked(data);
	}
}
