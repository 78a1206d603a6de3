/*
 * Results screen shown after a race. On showing, if the current race is finished, it fills one row
 * per racer in finishing order and hides the spare rows. It then shows the total reward and sets
 * the congrats banner. Checkpoint races list goal counts and goal tiers instead of times. Leaving
 * through Back claims the reward, starts and saves the map cooldown, updates achievements and
 * returns to the menu.
 */
using UnityEngine;

public class ResultsPane : Pane {
	public ResultsPaneItem[] resultItems;
	public ResultsPaneReward rewardDisplay;
	private Reward reward;
	public GameObject congratsObject;
	public TextMesh variableLabel;
	public ResultsGoalTiers goalTiers;

	public override void Init() {
		base.Init();
	}
	
	protected override void WillShow() {
		base.WillShow();

		// The shop button is hidden while results are up, and WillHide restores it.
		PlayerInfoBar.instance.ToggleShopButton(false);
		
		if(RaceData.IsCurrentFinished()) {
			RaceData raceData = RaceData.current;
			RaceResult[] raceResults = raceData.racerResults;

			if(raceData.raceType != RaceType.Checkpoints) {
				// resultItems needs at least RacerCount entries. Results are indexed by finishing
				// position, and racers are looked up by racerID.
				for(int i = 0; i < raceData.RacerCount; i++) {
					RaceResult result = raceResults[i];
					RacePlayerData playerData = raceData.racers[result.racerID];

					// In elimination races every position after first shows "Eliminated", and this
					// check wins over the destroyed check.
					if(raceData.raceType == RaceType.Elimination && i != 0) {
						resultItems[i].Show(i, playerData.name, "Eliminated", playerData.carParams.displayName, playerData.carParams.upgradeCount, result.cancelled);
					}
					else if(result.destroyed) {
						resultItems[i].Show(i, playerData.name, "Destroyed", playerData.carParams.displayName, playerData.carParams.upgradeCount, result.cancelled);
					}
					else {
						resultItems[i].Show(i, playerData.name, result.time, playerData.carParams.displayName, playerData.carParams.upgradeCount, result.cancelled);
					}
				}
			}
			else {
				for(int i = 0; i < raceData.RacerCount; i++) {
					RaceResult result = raceResults[i];
					RacePlayerData playerData = raceData.racers[result.racerID];
					resultItems[i].ShowWithGoal(i, playerData.name, result.otherGoalCount, playerData.carParams.displayName, playerData.carParams.upgradeCount, result.cancelled);
				}

				SetLabelsForCheckpoints();

				Goal goal = raceData.map.goal;
				// This reads the first three goal steps, so the goal needs at least three.
				goalTiers.Show(goal.steps[0].value.ToString(), goal.steps[1].value.ToString(), goal.steps[2].value.ToString());
			}

			// Rows past the racer count are hidden; for example, 3 racers with 6 rows hides rows 3
			// to 5.
			for(int j = raceData.RacerCount; j < resultItems.Length; j++) {
				resultItems[j].Hide();
			}

			// The reward is kept in a field so Claim adds the same amount that was displayed.
			reward = raceData.GetTotalReward();

			rewardDisplay.Set(reward);
			
			SetCongrats(raceData);
		}
	}

	private void SetLabelsForCheckpoints() {
		variableLabel.text = "Checkpoints";
	}

	private void SetCongrats(RaceData raceData) {
		if(raceData.raceType != RaceType.Checkpoints) {
			// Congrats show only when the racer with ID 0 finished first.
			bool showCongrats = raceData.racerResults[0].racerID == 0;
			congratsObject.SetActive(showCongrats);
		}
		else {
			congratsObject.SetActive(false);
		}
	}

	/// <summary>
	/// Claim runs on every Back. It uses the reward stored by the last WillShow and the current
	/// RaceData.
	/// </summary>
	private void Claim() {
		RaceData raceData = RaceData.current;
		raceData.MarkRewardAsCollected();

		raceData.map.StartCooldown();
		raceData.map.Save();

		PlayerData.AddReward(reward);

		AchievementManager achiManager = DataManager.Instance.achievementManager;
		achiManager.CheckForTrophies();

		// The no-damage count grows only when the player took no damage in this race.
		if(!RaceData.current.playerReceivedAnyDamage) 
		{
			achiManager.IncrementNoDamageRaces();
		}
	}

	private void ContinueAction() {
		Back();
	}

	protected override void Back() {
		Claim();
		AdManager.CameBackFromGame();
		MenuControl.instance.LeftResults();
	}

	protected override void WillHide() {
		PlayerInfoBar.instance.ToggleShopButton(true);
		base.WillHide();
	}
}
