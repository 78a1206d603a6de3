/*
 * Shows the maps of one game mode in a horizontal scroll list; Load must run before Refresh, which
 * walks the displays it creates. A click unlocks a locked map, offers to skip a map's cooldown, or
 * picks the map, and each paid step waits for a confirm popup. The map is kept in a pending field
 * because the popup's callback takes no arguments.
 */
using UnityEngine;

public class MapPane : Pane {
	
	public Transform scrollListAnchor;

	public HorizontalScrollList scrollList;

	private MapDisplay[] mapDisplays;

	GameModeData parentMode;
	
	MapData mapPendingUnlock;
	MapData mapPendingSkip;

	public override void Init(){
		
		scrollList.Init();
			base.Init();
	}
	
	
	// -------------------- PANE STUFF
	public void Load(GameModeData parentMode){
		
		this.parentMode = parentMode;
		
		ClearExisting();
		CreateDisplays();
	}
	
	protected override void WillShow(){
		base.WillShow ();
		Refresh();
	}
	
	public override void Show(){
		WillShow();
		
		// Slides the list in from x = -12 to 0 over 0.5 s, and Hide slides it out to x = 12 over
		// the same time.
		scrollListAnchor.SetLocalPositionX(-12F);
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash("x", 0F, "time", 0.5F));
		
		this.Invoke(ShowFinished, 0.5F);

		Refresh();
	}
	
	public override void Hide(){
		WillHide();
		
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash("x", 12F, "time", 0.5F, "easetype", iTween.EaseType.easeInQuint));
		
		this.Invoke(HideFinished, 0.5F);
	}

	protected override void HideFinished(){
		base.HideFinished();
		iTween.Stop(scrollListAnchor.gameObject);
	}
	
	public override void Refresh(){
		
		foreach(MapDisplay mD in mapDisplays){
			mD.Refresh();
		}
	}

	void CreateDisplays(){
		
		// One display per entry of parentMode.maps; the bounds are fitted after all are added.
		mapDisplays = new MapDisplay[parentMode.maps.Length];
		
		for(int i = 0; i< mapDisplays.Length; i++){
			mapDisplays[i] = MapDisplay.Create();
			mapDisplays[i].Load(this, parentMode.maps[i], scrollList);
			
			scrollList.AddElement(mapDisplays[i].transform);
		}
		
		scrollList.FitBoundsToLength();
	}
	
	void ClearExisting(){
		scrollList.Clear();
	}

	public void MapClicked(MapData mapData){
		
		// The lock check comes first, so a locked map is always offered for unlock even if it also
		// has a cooldown.
		if(!mapData.isUnlocked){
			TryUnlocking(mapData);
		}
		else if(mapData.HasCooldown){
			TrySkippingDelay(mapData);
		}
		else {
			ChooseMap(mapData);
		}
	}

	void TryUnlocking(MapData mapData){
		
		// A free unlock skips the popup.
		if(!mapData.costToUnlock.HasNoPrices()){
			mapPendingUnlock = mapData;
			
			if(PlayerData.CanSpendResources(mapData.costToUnlock)){
				PopupManager.CreateSpendConfirmPopup(mapData.costToUnlock, UnlockPendingMap, null, "Unlock", "Are you sure you want to unlock?", "UNLOCK");
			}
			else {
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Unlock", "You don't have enough\nfunds");
			}
		}
		else {
			Unlock(mapData);
		}
	}
	
	void UnlockPendingMap(){

		// The cost is spent again at confirm time, and the map unlocks only if that succeeds.
		if(mapPendingUnlock && PlayerData.TrySpendingResources(mapPendingUnlock.costToUnlock)){

			Unlock(mapPendingUnlock);
		}
	}
	
	void Unlock(MapData mapData){
		mapData.Unlock();
		
		Refresh();
	}
	
	void TrySkippingDelay(MapData mapData){
		
		// A cooldown that costs nothing to skip is cleared at once, with no popup.
		if(!mapData.costToSkipDelay.HasNoPrices()){
			mapPendingSkip = mapData;
			
			if(PlayerData.CanSpendResources(mapData.costToSkipDelay)){
				PopupManager.CreateSpendConfirmPopup(mapData.costToSkipDelay, SkipDelayOnPendingMap, null, "Skip", "Are you sure you want to skip?", "SKIP");
			}
			else {
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Unlock", "You don't have enough\nfunds");
			}
		}
		else {
			SkipDelay(mapData);
		}
	}
	
	void SkipDelayOnPendingMap(){
		
		if(mapPendingSkip && PlayerData.TrySpendingResources(mapPendingSkip.costToSkipDelay)){
			
			SkipDelay(mapPendingSkip);
		}
	}
	
	void SkipDelay(MapData mapData){
		// After the cooldown is cleared the map is saved, so the cleared state is stored right
		// away.
		mapData.ClearCooldown();
		mapData.Save();
		
		Refresh();
	}

	public void ChooseMap(MapData mapData){

		MenuControl.instance.MapPicked(mapData);
	}

	public void RewardsAction(){
		MenuControl.instance.ShowRewardsForCurrentGameMode();
	}
}
