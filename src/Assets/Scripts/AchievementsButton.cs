/*
 * Keeps a menu button's shader animation in step with achievements. Refresh sets the material's
 * _Speed to 2 while any achievement is unclaimed and to -1 otherwise, and it runs at Start and on
 * every completion or claim event.
 */
using UnityEngine;

public class AchievementsButton : MenuButton {
	public Material mat;
	public Color from;
	public Color to;
	public float speed;

	void Start() {
		Refresh();
		AchievementManager.AchievementCompleted += AchievementCompleted;
        AchievementManager.AchievementsClaimed += AchievementClaimed;
	}

	void AchievementCompleted(AchievementID achiev) {
		Refresh();
	}
    
    void AchievementClaimed() {
		Refresh();
	}

	void Refresh() {
        bool hasUnclaimed = DataManager.Instance.achievementManager.HasAnyUnclaimed();
        
        if (hasUnclaimed) {
            mat.SetFloat("_Speed", 2);
        }
        else {
            mat.SetFloat("_Speed", -1);
        }
    }

	/// <summary>
	/// The events are static, so the handlers must be removed here or they would keep calling
	/// Refresh on a destroyed button.
	/// </summary>
	void OnDestroy() {
		AchievementManager.AchievementCompleted -= AchievementCompleted;
        AchievementManager.AchievementsClaimed -= AchievementClaimed;
	}
}
