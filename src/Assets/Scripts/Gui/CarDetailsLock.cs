/*
 * Shows one of two lock overlays on a car. The first is a countdown of the remaining repair and
 * upgrade seconds, updated once per second. The second is the player level needed to unlock the
 * car. ShowTimeLock seeds both counters and starts the repeating Tick, and Hide cancels it.
 */
using UnityEngine;

public class CarDetailsLock : MonoBehaviour {
	public GameObject timeDisplayGroup;
	public TextMesh timeDisplay;
	private int repairSecondsToGo;
	private int upgradeSecondsToGo;

	public GameObject levelDisplayGroup;
	public TextMesh levelDisplay;

	public void ShowTimeLock(int repairDelay, int upgradeDelay) {
		gameObject.SetActive(true);
		timeDisplayGroup.SetActive(true);
		levelDisplayGroup.SetActive(false);

		repairSecondsToGo = repairDelay;
		upgradeSecondsToGo = upgradeDelay;
		// Calling Tick at once fills in the text without waiting a second, and it also counts down
		// the first second.
		Tick();

		this.ReinvokeRepeating(Tick, 1, 1);
	}

	/// <summary>
	/// For example, repair 2 and upgrade 0 show "Repairing: " with 2 seconds, then 1 second, then
	/// empty text once both reach zero. The repeat keeps running until Hide.
	/// </summary>
	void Tick() {
		string text = string.Empty;

		if(repairSecondsToGo > 0) {
			text = "Repairing: " + Helper.SecondsToTimeString(repairSecondsToGo);
			repairSecondsToGo--;
		}

		if(upgradeSecondsToGo > 0) {
			if(text != string.Empty) {
				text += " , Upgrading: " + Helper.SecondsToTimeString(upgradeSecondsToGo);
			}
			else {
				text = "Upgrading: " + Helper.SecondsToTimeString(upgradeSecondsToGo);
			}
			upgradeSecondsToGo--;
		}

		timeDisplay.text = text;
	}

	public void ShowLevelLock(int level, Price priceToUnlock) {
		gameObject.SetActive(true);
		timeDisplayGroup.SetActive(false);
		levelDisplayGroup.SetActive(true);

		// The shown number is level plus one, so 0 displays as 1.
		levelDisplay.text = (level + 1).ToString();
	}

	public void Hide() {
		gameObject.SetActive(false);
		this.CancelInvoke(Tick);
	}
}
