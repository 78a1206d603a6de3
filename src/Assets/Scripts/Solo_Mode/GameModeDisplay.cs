/*
 * List item for one solo game mode, created from a prefab and filled by Load. Refresh shows one of
 * three states. When the player level is below the unlock level, it shows a lock overlay with the
 * unlock price. When the level is reached, it unlocks the mode, redraws itself and shows a popup.
 * When the mode is unlocked, it shows the percent complete and a play icon. While a lock overlay
 * exists, the unlocked state slides it away with a bounce and a shine.
 */
using UnityEngine;

public class GameModeDisplay : ScrollListItem
{
	private const string prefabName = "Prefabs/ModeDisplay";
	private const string lockPrefabName = "Prefabs/ModeLock";
	
	private GameModeData data;
	
	private GameModePane pane;
	
	public SpriteRenderer picRenderer;
	
	private Sprite pic;
	
	public TextMesh modeNameDisplay;
	
	public SpriteRenderer iconDisplay;
	
	public GameObject statusGroup;
	
	public TextMesh percentDisplay;
	
	public GameObject priceGroup;
	public TextMesh priceDisplay;
	public SpriteRenderer priceIconDisplay;
	
	private LevelLockOverlay levelLockOverlay;
	
	public static GameModeDisplay Create()
	{
		return CreationHelper.Spawn<GameModeDisplay>(prefabName);
	}
	
	public void Load(GameModePane pane, GameModeData gameModeData, HorizontalScrollList scrollList, bool refresh = true)
	{
		this.data = gameModeData;
		
		this.pane = pane;
		
		InitButtons(scrollList);
		
		// The picture depends only on the mode, so it is set at load even when refresh is false.
		LoadPic();
	
		if(refresh)
		{
			Refresh();
		}
	}
	
	public void Refresh()
	{
		modeNameDisplay.text = data.GetDisplayName();
		
		if(!data.isUnlocked)
		{
			TogglePicGrayscale(true);
			percentDisplay.gameObject.SetActive(false);
			
			SetIcon(Icon.Locked);
			
			if(data.levelToUnlock > PlayerData.Level)
			{
				SetLock();
			}
			else
			{
				// The level requirement is met, so the mode unlocks here. The recursive Refresh
				// then takes the unlocked branch and runs the overlay exit animation.
				data.Unlock();
				
				Refresh();
				
				pane.ShowUnlockedPopup();
			}
		}
		else
		{
			if(data.isNew)
			{
				// A new mode gets an overlay here only so the code below can animate it away.
				SetLock();
			}
			
			percentDisplay.gameObject.SetActive(true);
		
			percentDisplay.text = data.percentComplete + "%";
			
			TogglePrice(false);
			
			TogglePicGrayscale(false);
			
			SetIcon(Icon.Ready);
			
			if(levelLockOverlay)
			{
				// The overlay slides up and then receives "Remove". The card grows to 1.1× between
				// 0.2 and 0.3 s and shrinks back between 0.31 and 0.41 s. The return scale is
				// captured now, before the first tween changes it.
				iTween.MoveTo(levelLockOverlay.gameObject,
					iTween.Hash("y", 0.44f,
						"time", 0.5f,
						"oncompletetarget", levelLockOverlay.gameObject,
						"oncomplete", "Remove"));
						
				iTween.ScaleTo(gameObject,
					iTween.Hash("scale", transform.localScale * 1.1f,
						"time", 0.1f,
						"delay", 0.2f,
						"easetype", iTween.EaseType.easeOutSine));
				
				iTween.ScaleTo(gameObject,
					iTween.Hash("scale", transform.localScale,
						"time", 0.1f,
						"delay", 0.31f,
						"easetype", iTween.EaseType.easeInSine));
						
				this.Invoke(ShineButtons, 0.25f);
			}
		}
	}
	
	private void SetLock()
	{
		if(!levelLockOverlay)
		{
			// The overlay is created once and reused by later calls.
			levelLockOverlay = LevelLockOverlay.Create(lockPrefabName, transform);
		}
		
		levelLockOverlay.SetLevel(data.levelToUnlock);
		
		TogglePrice(true);
		
		Price price = data.costToUnlock;
		
		// VIP is checked before gold here. With neither kind set, the old price text stays.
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
	
	private void ShineButtons()
	{
		// The true argument includes inactive children, so shine effects on hidden buttons also
		// run.
		ButtonShineAnimation[] shineAnims = GetComponentsInChildren<ButtonShineAnimation>(true);
		foreach(ButtonShineAnimation anim in shineAnims)
		{
			anim.Shine();
		}
	}
	
	private void TogglePrice(bool enable)
	{
		this.priceGroup.SetActive(enable);
		this.statusGroup.SetActive(!enable);
	}
	
	private void LoadPic()
	{
		Sprite toLoad = SpriteManager.Instance.modePicClassic;
		switch(data.mode)
		{
			case GameMode.Classic:
				toLoad = SpriteManager.Instance.modePicClassic;
				break;
			case GameMode.Duel:
				toLoad = SpriteManager.Instance.modePicDuel;
				break;
			case GameMode.Destruction:
				// Destruction mode reuses the Classic picture, and any unlisted mode falls back to
				// it as well.
				toLoad = SpriteManager.Instance.modePicClassic;
				break;
			case GameMode.Checkpoints:
				toLoad = SpriteManager.Instance.modePicCheckpoints;
				break;
			case GameMode.Elimination:
				toLoad = SpriteManager.Instance.modePicElimination;
				break;
		}
		
		picRenderer.sprite = toLoad;
	}
	
	private void TogglePicGrayscale(bool enable)
	{
		picRenderer.material.SetFloat("_GrayscaleFactor", enable ? 1 : 0);
	}
	
	private void UnloadPic()
	{
	}
	
	private void OnDestroy()
	{
		UnloadPic();
	}
	
	private void ClickedAction()
	{
		pane.GameModeClicked(data);
	}
	
	private enum Icon
	{
		None, Locked, Ready
	}
	
	private void SetIcon(Icon icon)
	{
		switch(icon)
		{
			case Icon.None:
				iconDisplay.gameObject.SetActive(false);
				break;
			case Icon.Locked:
				iconDisplay.gameObject.SetActive(true);
				this.iconDisplay.sprite = SpriteManager.Instance.menuIconLockedLight;
				break;
			case Icon.Ready:
				iconDisplay.gameObject.SetActive(true);
				this.iconDisplay.sprite = SpriteManager.Instance.menuIconPlayLight;
				break;
		}
	}
}
