/*
 * Shows one car's details (name, 3D showcase model and color, stat bars, lock and price displays,
 * action buttons) and lets the player repair, skip a repair, unlock, buy, respray or pick that
 * car. Every visible part is rebuilt from carData by Refresh, which LoadCarDetails calls after
 * storing the car. Purchases take two steps: the first method checks affordability and opens a
 * confirm popup, and the popup's callback spends resources, changes the car and calls Refresh.
 * Showcase mode slides the UI off screen while the showcase takes over, and isInTransition blocks
 * a second toggle during the 0.5 s animation.
 */
using UnityEngine;

public class CarDetailsPane : Pane {

	public CarDetailsUpgradeWindow upgradeWindow;
	private CarData carData;

	public TextMesh carNameDisplay;

	public CarStatBar hitPointsBar;
	public CarStatBar accelerationBar;
	public CarStatBar maxSpeedBar;
	public CarStatBar nitroSpeedBar;
	public CarStatBar nitroAmountBar;

	public CarDetailsLock lockDisplay;
	private CarDetailFlow currentFlow;
	public MenuCarShowcase carShowcase;
	public CarDetailsButtons buttons;
	public CarDetailsPrice priceDisplay;
	public GameObject leftPane;
	public GameObject bottomBar;
	public GameObject carPick;

	float initialLeftPanePosition;

	bool isInShowcaseMode;

	bool isInTransition;

	public CarDetailsNewCarLabel newCarLabel;
	public override void Init(){
		base.Init ();
		newCarLabel.Init();
		// Stores the left pane's world X, shifted by TargetScreenWidthHalf minus UIRange, as the
		// resting local X that MoveUIIn and MoveUIOut slide the pane to and from.
		initialLeftPanePosition = leftPane.transform.position.x+Device.TargetScreenWidthHalf-Device.UIRange;
	}

	public void LoadCarDetails(CarData data){
		carData = data;

		Refresh();

	}

	/// <summary>
	/// Only this overload sets currentFlow, so the one-argument overload keeps whatever flow was
	/// set earlier.
	/// </summary>
	public void LoadCarDetails(CarData data, CarDetailFlow flow){
		carData = data;
		currentFlow = flow;

		Refresh();
	}

	public override void Refresh(){

		// The car data is refreshed first so that every value read below is current.
		carData.Refresh (true);

		carNameDisplay.text = carData.displayName;

		// The upgrade window is re-shown with the new car only if it is already open, so cycling
		// cars while it is open keeps it on the displayed car.
		if(upgradeWindow.IsActive()){
			upgradeWindow.Show(carData);
		}

		carShowcase.ShowCar(carData.model);
		carShowcase.SetColor(carData.CurrentPlayerMenuColor);

		RefreshStatBars();

		// Clears any timer left by an earlier Refresh or car, so at most the one scheduled below
		// is pending.
		this.CancelInvoke(DelayFinished);

		// Buttons are marked selectable only in the garage flow, and this flag goes to every
		// SetForState call below.
		bool selectable = currentFlow == CarDetailFlow.Garage;

		if(carData.isOwned){
			bool repair = carData.HasRepairDelay();
			bool upgrade = carData.HasUpgradeDelay();

			// A new car opens straight in showcase mode (Show skips MoveUIIn for it), its label
			// plays after 5 s, and the car is marked not new after 1 s.
			if(carData.isNew) {
				ToggleShowcaseMode(true, true);
				newCarLabel.Toggle(true);
				newCarLabel.PlayDelayed(5f);
				carData.Invoke(carData.SetNotNew, 1F);
			}
			else {
				newCarLabel.Toggle(false);
			}

			if(repair){
				// During a repair the lock shows both the repair delay and the longest upgrade
				// delay, and Refresh runs again when the shorter delay ends, so the pane updates
				// as soon as either timer expires.
				lockDisplay.ShowTimeLock(carData.RepairDelay, carData.LongestUpgradeDelay);
				buttons.SetForState(CarState.BeingRepaired, selectable);
				priceDisplay.SetPrice("Skip repair:", carData.GetRepairSkipPrice());
				this.Invoke(DelayFinished, carData.GetShorterDelay());
			}
			else{
				if(carData.CanRepair()) {
					buttons.SetForState(CarState.Repairable, selectable);
					priceDisplay.SetPriceAndTime("Repair for:", carData.GetRepairPrice(), carData.GetRepairTime());
				}
				else {
					priceDisplay.Hide();
					buttons.SetForState(CarState.Ready, selectable);
				}

				if(upgrade){
					lockDisplay.Hide();
					// With only an upgrade pending, the lock shows a repair time of 0 next to the
					// upgrade delay.
					lockDisplay.ShowTimeLock(0, carData.LongestUpgradeDelay);
					this.Invoke(DelayFinished, carData.GetShorterDelay());
				}
				else {
					lockDisplay.Hide();
				}
			}
		}
		else if(!carData.IsUnlocked){

			// A car that is not owned and not unlocked is unlocked for free if the player's level
			// allows it, then made the last chosen car. Refresh is run again so the pane is
			// rebuilt from the updated state.
			if(carData.CanAutoUnlock(PlayerData.Level)){
				carData.Unlock();
				DataManager.Instance.carDataManager.LastChosen = carData;
				Refresh();
			}
			else{
				ToggleReady(false);
				buttons.SetForState(CarState.Locked, selectable);
				priceDisplay.SetPrice("Unlock for:", carData.unlockCost);
				lockDisplay.ShowLevelLock(carData.unlockLevel, carData.unlockCost);
			}
		}
		else{
			// The car is unlocked but not owned, so only the buy price is offered.
			ToggleReady(false);
			buttons.SetForState(CarState.Unlocked, selectable);
			priceDisplay.SetPrice("Buy for:", carData.buyCost);
			lockDisplay.Hide();
		}
	}

	void RefreshStatBars() {
		// Only the hit points bar also receives the car's remaining hitpoints. The other bars get
		// just their stat data.
		hitPointsBar.SetForActual(carData.GetStatData(CarStatType.HitPoints), carData.RemainingPlayerHitpoints);
		accelerationBar.SetForActual(carData.GetStatData(CarStatType.Acceleration));
		maxSpeedBar.SetForActual(carData.GetStatData(CarStatType.MaxSpeed));
		nitroSpeedBar.SetForActual(carData.GetStatData(CarStatType.NitroSpeed));
		nitroAmountBar.SetForActual(carData.GetStatData(CarStatType.NitroAmount));
	}

	private void ToggleReady(bool ready){
	}

	public void UpgradeWindowHidden(){
		Refresh();
	}

	void DelayFinished() {
		Refresh();
	}


	public void Repair(){
		// Does nothing when there is nothing to repair or a repair is already running.
		if(carData.HasAnythingToRepair()){
			if(!carData.HasRepairDelay()){
				if(PlayerData.CanSpendResources(carData.GetRepairPrice())){
					PopupManager.CreateSpendConfirmPopup(carData.GetRepairPrice(), ConfirmRepair, null, "Repair", "Are you sure you want to repair?", "REPAIR");
				}
				else {
					PopupManager.CreatePopup(PopupType.Confirm, null, null, "Repair", "You don't have enough\nfunds");
				}
			}
		}
	}

	public void ConfirmRepair(){
		// Spending is checked again at confirm time, and the car changes only if the spend
		// succeeds.
		if(PlayerData.TrySpendingResources(carData.GetRepairPrice())){
			carData.StartRepair();
			Refresh();
		}
	}

	public void SkipRepair(){
		if(PlayerData.CanSpendResources(carData.GetRepairSkipPrice())){
			PopupManager.CreateSpendConfirmPopup(carData.GetRepairSkipPrice(), ConfirmSkipRepair, null, "Repair", "Are you sure you want to skip?", "SKIP");
		}
		else {
			PopupManager.CreatePopup(PopupType.Info, null, null, "Repair", "You don't have enough\nfunds");
		}
	}

	public void ConfirmSkipRepair(){
		if(PlayerData.TrySpendingResources(carData.GetRepairSkipPrice())){
			carData.FinishRepair();
			Refresh();
		}
	}
	
	public void Unlock(){
		if(PlayerData.CanSpendResources(carData.unlockCost)){
			PopupManager.CreateSpendConfirmPopup(carData.unlockCost, ConfirmUnlock, null, "Unlock", "Do you want to unlock\n"+carData.displayName+"?", "UNLOCK");
		}
		else {
			PopupManager.CreatePopup(PopupType.Info, null, null, "Unlock", "You don't have enough\nfunds");
		}
	}

	public void ConfirmUnlock(){
		if(PlayerData.TrySpendingResources(carData.unlockCost)){
			carData.Unlock();
			Refresh();
		}
	}
	
	public void Buy(){

		if(PlayerData.CanSpendResources(carData.buyCost)){
			PopupManager.CreateSpendConfirmPopup(carData.buyCost, ConfirmBuy, null, "Buy", "Do you want to buy\n"+carData.displayName+"?", "BUY");
		}
		else {
			PopupManager.CreatePopup(PopupType.Info, null, null, "Buy", "You don't have enough\nfunds");
		}
	}

	public void ConfirmBuy(){

		if(PlayerData.TrySpendingResources(carData.buyCost)){
			carData.Buy();
			Refresh();
		}
	}

	public void CycleColor(){
		carData.CycleColorForward();
		carShowcase.SetColor(carData.CurrentPlayerMenuColor);
	}

	void ChooseCurrentCarAndContinue(){
		// Only an owned car that is not being repaired can be picked.
		if(carData.IsOwned && !carData.HasRepairDelay()){
			MenuControl.instance.CarPicked(carData);
		}
	}

	public void CycleCarNextAction(){
		// While the upgrade window is open, cycling steps only through owned cars; otherwise it
		// steps through all cars.
		if(upgradeWindow.IsActive()){
			MenuControl.instance.ChooseNextOwnedCar();
		}
		else {
			MenuControl.instance.ChooseNextCar();
		}
	}
	
	public void CycleCarPrevAction(){
		if(upgradeWindow.IsActive()){
			MenuControl.instance.ChoosePreviousOwnedCar();
		}
		else {
			MenuControl.instance.ChoosePreviousCar();
		}
	}

	void MoveUIIn(){

		// Snaps the three elements to their off-screen positions and then eases them back in over
		// 0.5 s. For example, the left pane moves from initialLeftPanePosition-1.5 to
		// initialLeftPanePosition. MoveUIOut uses the same off-screen values.
		carPick.transform.SetLocalPositionY(1.5F);
		bottomBar.transform.SetLocalPositionY(-1F);
		leftPane.transform.SetLocalPositionX(initialLeftPanePosition-1.5F);

		iTween.MoveTo(carPick, iTween.Hash("y", 0.85, "time", 0.5F, "easetype", iTween.EaseType.easeOutBack));
		iTween.MoveTo(bottomBar, iTween.Hash("y", -0.63, "time", 0.5F, "easetype", iTween.EaseType.easeOutBack));
		iTween.MoveTo(leftPane, iTween.Hash("x", initialLeftPanePosition, "time", 0.5F, "easetype", iTween.EaseType.easeOutBack));
	}

	void MoveUIOut(){
		// Running tweens are stopped first, so an unfinished slide-in does not compete with the
		// slide-out.
		iTween.Stop(carPick);
		iTween.Stop(bottomBar);
		iTween.Stop(leftPane);

		iTween.MoveTo(carPick, iTween.Hash("y", 1.5F, "time", 0.5F, "easetype", iTween.EaseType.easeInBack));
		iTween.MoveTo(bottomBar, iTween.Hash("y", -1F, "time", 0.5F, "easetype", iTween.EaseType.easeInBack));
		iTween.MoveTo(leftPane, iTween.Hash("x", initialLeftPanePosition-1.5F, "time", 0.5F, "easetype", iTween.EaseType.easeInBack));
	}


	public void ToggleShowcaseMode(){
		ToggleShowcaseMode(!isInShowcaseMode);
	}

	void ToggleShowcaseMode(bool enable, bool newCar = false){
		// Acts only when the requested state differs from the current one and no transition is
		// running. For example, enable=true while already in showcase mode does nothing.
		if(!isInTransition && enable ^ isInShowcaseMode) {
			isInTransition = true;

			if(enable){
				MoveUIOut();

				carShowcase.ToggleShowcaseMode(true, 0.5F, newCar);

				isInShowcaseMode = true;
			}
			else{
				MoveUIIn();

				carShowcase.ToggleShowcaseMode(false, 0.5F, newCar);

				isInShowcaseMode = false;

				if(newCarLabel.IsActive()) newCarLabel.Toggle(false);
			}

			// The transition flag is cleared after 0.5 s, the same length as the slide and
			// showcase animations.
			this.Reinvoke(ShowcaseModeToggleFinished, 0.5F);
		}
	}

	void ShowcaseModeToggleFinished() {
		isInTransition = false;
	}

	protected override void WillShow(){
		if(upgradeWindow.IsActive()){
			upgradeWindow.Hide();
		}

		base.WillShow ();

	}

	public override void Show(){
		WillShow();

		this.Invoke(ShowFinished, 0.5F);

		// A new car starts in showcase mode, so the UI stays off screen.
		if(!carData.isNew) {
			MoveUIIn();
		}
		carShowcase.Show();
	}

	public override void Hide(){
		WillHide();

		MoveUIOut();
		this.Invoke(HideFinished, 0.5F);

	}

	protected override void WillHide() {
		carShowcase.Hide();
		upgradeWindow.Hide();
		base.WillHide ();
	}

	public override bool CanHide() {
		// The pane can hide only when no layer is open above it, and PrepareToHide closes one
		// layer per call: first the upgrade window, otherwise showcase mode.
		return !upgradeWindow.IsActive() && !isInShowcaseMode && !isInTransition;
	}
	public override void PrepareToHide() {
		if(upgradeWindow.IsActive()){
			upgradeWindow.Hide();
		}	
		else if(isInShowcaseMode){
			ToggleShowcaseMode(false);
		}
	}

	void RepairAction(){
		// The car actions check IsOwned before acting, and Repair adds its own checks on top.
		if(carData.IsOwned){
			Repair();
		}

	}

	void ResprayAction(){
		CycleColor();
	}

	void UpgradesAction(){
		if(carData.IsOwned){
			upgradeWindow.Show(carData);
		}
	}

	void PlayAction(){
		if(carData.IsOwned){
			ChooseCurrentCarAndContinue();
		}
	}

	void SkipAction(){
		SkipRepair();
	}

	void UnlockAction(){
		Unlock();
	}

	void BuyAction(){
		Buy();
	}
}
