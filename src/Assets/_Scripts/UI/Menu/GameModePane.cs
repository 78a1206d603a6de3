/*
 * Shows the game modes of one chapter. Load must run before the pane is shown, because Refresh
 * walks the displays that Load builds. A click on an unlocked mode passes it to MenuControl. A
 * locked mode is unlocked at once if it costs nothing, otherwise after a confirm popup; the
 * popup's callback takes no arguments, so the mode waits in gameModePendingUnlock.
 */
using UnityEngine;

public class GameModePane : Pane {

	ChapterData parentChapter;
	
	GameModeDisplay[] displays;
	public Transform scrollListAnchor;

	public HorizontalScrollList scrollList;

	GameModeData gameModePendingUnlock;
	
	public string paneTitle = "Tap to Choose Your Mode";

	public override void Init(){
		scrollList.Init();

		base.Init();
	}
	
	
	public void Load(ChapterData parentChapter, bool refresh = true){
		
		this.parentChapter = parentChapter;
		
		parentChapter.Refresh();
		
		// Clear runs before the new displays are added, so each Load starts from an empty list.
		EraseLast();		
		LoadNewDisplays();

	}

	protected override void WillShow(){
		
		base.WillShow ();
		
		Refresh();
	}

	public override void Show(){
		WillShow();
		
		scrollListAnchor.SetLocalPositionX(-4F);
		// Slides the list in from x = -4 to 0 over 0.5 s, and Hide slides it out to x = 4 in 0.25
		// s, the same delay used for HideFinished.
		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash("x", 0F, "time", 0.5F));
		
		this.Invoke(ShowFinished, 0.5F);
	}
	
	public override void Hide(){
		WillHide();

		iTween.MoveTo(scrollListAnchor.gameObject, iTween.Hash("x", 4F, "time", 0.25F, "easetype", iTween.EaseType.easeInCubic));

		this.Invoke(HideFinished, 0.25F);
	}

	protected override void HideFinished(){
		base.HideFinished();
		// Any tween still running on the anchor is stopped once the pane is hidden.
		iTween.Stop(scrollListAnchor.gameObject);
	}
	
	public override void Refresh(){
		
		parentChapter.Refresh();
		
		foreach(GameModeDisplay d in displays){
			d.Refresh();
		}
	}
	
	void EraseLast(){
		scrollList.Clear();
	}
	
	void LoadNewDisplays(bool refresh = true){
		
		// One display is made per ModeCount and filled from gameModes[i], so gameModes needs at
		// least that many entries. The bounds are fitted once, after all displays are added.
		displays = new GameModeDisplay[parentChapter.ModeCount];
		
		for(int i = 0; i<displays.Length; i++){
			
			GameModeDisplay display = GameModeDisplay.Create();
			display.Load(this, parentChapter.gameModes[i], scrollList, true);
			
			scrollList.AddElement(display.transform);
			
			displays[i] = display;
		}
		
		scrollList.FitBoundsToLength();
	}
	

	
	void TryUnlocking(GameModeData gameMode){

		// A mode with no prices skips the popup and is unlocked immediately.
		if(!gameMode.costToUnlock.HasNoPrices()){
			gameModePendingUnlock = gameMode;
			
			if(PlayerData.CanSpendResources(gameModePendingUnlock.costToUnlock)){
				PopupManager.CreateSpendConfirmPopup(gameModePendingUnlock.costToUnlock, UnlockPendingGameMode, null, "Unlock", "Are you sure you want to unlock?", "UNLOCK");
			}
			else {
				PopupManager.CreatePopup(PopupType.Confirm, null, null, "Unlock", "You don't have enough\nfunds");
			}
		}
		else {
			Unlock(gameMode);
		}
	}
	
	void UnlockPendingGameMode(){
		
		// Checks that a pending mode exists, then spends its cost again at confirm time; the mode
		// unlocks only if the spend succeeds.
		if(gameModePendingUnlock && PlayerData.TrySpendingResources(gameModePendingUnlock.costToUnlock)){
			
			Unlock(gameModePendingUnlock);
			
		}
	}
	
	void Unlock(GameModeData gameMode){
		gameMode.Unlock();
		
		Refresh();
	}
	
	public void ShowUnlockedPopup(){
		
	}
	
	
	public void GameModeClicked(GameModeData clickedMode){
		
		if(clickedMode.isUnlocked){
			
			GameModeChosen(clickedMode);
			
		}
		else {
			TryUnlocking(clickedMode);
		}
	}
	
	public void GameModeChosen(GameModeData chosenMode){
		MenuControl.instance.GameModePicked(chosenMode);
	}
	
	void ShowChapters(){
		MenuControl.instance.ShowPane(PaneType.ChooseChapter, true);
	}

	public void LevelupWindowHidden(){
		Refresh();
	}
}
