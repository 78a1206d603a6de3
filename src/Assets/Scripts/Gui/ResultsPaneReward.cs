/*
 * Copies the gold, VIP and experience amounts of a Reward into the three reward labels.
 */
using UnityEngine;

public class ResultsPaneReward : MonoBehaviour {
	public TextMesh goldDisplay;
	public TextMesh vipDisplay;
	public TextMesh expDisplay;

	public void Set(Reward reward) {
		goldDisplay.text = reward.Gold.ToString();
		vipDisplay.text = reward.Vip.ToString();
		expDisplay.text = reward.Exp.ToString();
	}
}
