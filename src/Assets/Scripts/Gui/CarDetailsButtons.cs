/*
 * Sets which car detail buttons are shown or colored for a given car state. SetForState first
 * stops the repair button's pulse. Each listed CarState then sets all seven buttons, so the result
 * for those states does not depend on the previous layout. Respray, repair and upgrades change
 * only their coloring through ToggleColor, while play, skip, buy and unlock are switched with
 * Toggle.
 */
using UnityEngine;

public class CarDetailsButtons : MonoBehaviour {
	public ColoredMenuButton resprayButton;
	public ColoredMenuButton repairButton;
	public ColoredMenuButton upgradesButton;
	public ColoredMenuButton playButton;
	public ColoredMenuButton skipButton;
	public ColoredMenuButton buyButton;
	public ColoredMenuButton unlockButton;

	public void SetForState(CarState state, bool isInGarage = false) {
		SpritePulser repPulser = repairButton.GetComponent<SpritePulser>();
		// The pulse is stopped up front so it stays on only when the Repairable case restarts it
		// below.
		repPulser.Stop();

		switch(state) {
		case CarState.Ready:
			resprayButton.ToggleColor(true);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(true);
			// Play stays hidden while the car is viewed in the garage, even when the car is ready.
			playButton.Toggle(!isInGarage);
			skipButton.Toggle(false);
			buyButton.Toggle(false);
			unlockButton.Toggle(false);
			break;
		case CarState.Repairable:
			resprayButton.ToggleColor(true);
			repairButton.ToggleColor(true);
			repPulser.Play();
			upgradesButton.ToggleColor(true);
			playButton.Toggle(!isInGarage);
			skipButton.Toggle(false);
			buyButton.Toggle(false);
			unlockButton.Toggle(false);
			break;
		case CarState.BeingRepaired:
			resprayButton.ToggleColor(true);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(true);
			playButton.Toggle(false);
			skipButton.Toggle(true);
			buyButton.Toggle(false);
			unlockButton.Toggle(false);
			break;
		case CarState.Unlocked:
			resprayButton.ToggleColor(true);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(false);
			playButton.Toggle(false);
			skipButton.Toggle(false);
			buyButton.Toggle(true);
			unlockButton.Toggle(false);
			break;
		case CarState.Locked:
			resprayButton.ToggleColor(true);
			repairButton.ToggleColor(false);
			upgradesButton.ToggleColor(false);
			playButton.Toggle(false);
			skipButton.Toggle(false);
			buyButton.Toggle(false);
			unlockButton.Toggle(true);
			break;
		// A state with no case changes no button, so the previous layout stays apart from the
		// stopped pulse.
		default:
			break;
		}
	}
}
