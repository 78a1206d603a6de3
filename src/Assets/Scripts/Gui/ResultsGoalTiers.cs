/*
 * Fills the gold, silver and bronze goal texts of the results screen and activates the panel that
 * holds them.
 */
using UnityEngine;

public class ResultsGoalTiers : MonoBehaviour {
	public TextMesh goldDisplay;
	public TextMesh silverDisplay;
	public TextMesh bronzeDisplay;

	public void Show(string gold, string silver, string bronze) {
		gameObject.SetActive(true);
		goldDisplay.text = gold;
		silverDisplay.text = silver;
		bronzeDisplay.text = bronze;
	}
}
