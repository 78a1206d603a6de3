/*
 * A row that is spawned from a prefab and shows an achievement's title, description, reward
 * amounts and a status light. Create spawns it at the origin and binds the achievement. Refresh
 * can be called again later to update the text and the icon.
 */
using UnityEngine;

public class AchievementDisplay : MonoBehaviour {
	private const string prefabPath = "Prefabs/AchievementDisplay";
	
	private Achievement achievement;

	public TextMesh nameDisplay;
	public TextMesh descriptionDisplay;
	public SpriteRenderer statusIcon;
	public TextMesh rewardGoldDisplay;
	public TextMesh rewardVipDisplay;
	public TextMesh rewardExpDisplay;

	public static AchievementDisplay Create(Achievement achievement) {
		AchievementDisplay display = CreationHelper.Spawn<AchievementDisplay>(prefabPath, new Vector3());
		display.Init(achievement);
		return display;
	}

	void Init(Achievement achievement) {
		this.achievement = achievement;
		Refresh();
	}

	public void Refresh() {
		nameDisplay.text = achievement.title;
		descriptionDisplay.text = achievement.description;
		Reward reward = achievement.reward;
		rewardGoldDisplay.text = reward.Gold.ToString();
		rewardExpDisplay.text = reward.Exp.ToString();
		rewardVipDisplay.text = reward.Vip.ToString();

		SetStatusIcon();
	}

	public float GetHeight() {
		// A fixed row height, independent of content.
		return 0.4f;
	}

	void SetStatusIcon() {
		// The light is green when the achievement is completed and claimed, and orange when it is
		// completed but not claimed. It is red when the achievement is not completed.
		statusIcon.sprite = (achievement.completed && achievement.rewardClaimed) ? SpriteManager.Instance.menuLightGreen : (achievement.completed && !achievement.rewardClaimed) ? SpriteManager.Instance.menuLightOrange : SpriteManager.Instance.menuLightRed;
	}
}
