/*
 * Fills one row of the results list. The shared Show writes position, name, status, car and
 * upgrade count; the other two overloads first turn a race time or a goal count into the status
 * text.
 */
using UnityEngine;

public class ResultsPaneItem : MonoBehaviour {
	public TextMesh positionDisplay;
	public TextMesh nameDisplay;
	public TextMesh statusDisplay;
	public TextMesh carNameDisplay;
	public TextMesh upgradesDisplay;

	public void Show(int position, string name, string status, string carName, int upgradeCount, bool cancelled) {
		gameObject.SetActive(true);
		// Position is zero-based, so 0 is shown as the ordinal of 1.
		positionDisplay.text = Helper.IntToOrdinal(position + 1);
		nameDisplay.text = name;
		statusDisplay.text = status;
		carNameDisplay.text = carName;
		upgradesDisplay.text = "+" + upgradeCount;
	}

	public void Show(int position, string name, float time, string carName, int upgradeCount, bool cancelled) {
		// Cancelled racers show a dash; other times are cut to whole seconds before formatting.
		Show(position, name, cancelled ? "-" : Timer.FormatSeconds((int)time), carName, upgradeCount, cancelled);
	}

	public void ShowWithGoal(int position, string name, int goalCount, string carName, int upgradeCount, bool cancelled) {
		Show(position, name, goalCount.ToString(), carName, upgradeCount, cancelled);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
