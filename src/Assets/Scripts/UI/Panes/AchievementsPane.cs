/*
 * Lists every achievement in a vertical scroll list and offers a single claim for all unclaimed
 * rewards. Init creates one display per achievement, once. Each show or refresh updates the
 * displays, asks the manager for the total unclaimed reward and shows the claim group only when
 * that reward is not empty. Claiming adds the reward to the player, marks rewards claimed and
 * refreshes.
 */
using UnityEngine;

public class AchievementsPane : Pane
{
    private AchievementManager achievManager;
    private AchievementDisplay[] achievDisplays;
    public VerticalScrollList scrollList;
	public GameObject claimGroup;

    /// <summary>
    /// Cached by Refresh, so a claim adds exactly the reward that was last shown.
    /// </summary>
    private Reward rewardToClaim;

	public override void Init()
    {
        base.Init();
        achievManager = DataManager.Instance.achievementManager;
        scrollList.Init();
        SpawnAllAchievs();
    }

    protected override void WillShow()
    {
        base.WillShow();
        Refresh();
    }
    

    public override void Refresh()
    {
        base.Refresh();

        foreach(AchievementDisplay display in achievDisplays)
        {
            display.Refresh();
        }
        
        rewardToClaim = achievManager.GetTotalUnclaimedReward();
        ToggleClaimOption(!rewardToClaim.IsEmpty());
    }

	public void SpawnAllAchievs()
	{
		// The array is sized from Count but filled from the achievements collection, so the two
		// must agree.
		achievDisplays = new AchievementDisplay[achievManager.Count];
		int currentIndex = 0;
		foreach (Achievement item in achievManager.achievements)
		{
			AchievementDisplay achievDisplay = AchievementDisplay.Create(item); 
			achievDisplays[currentIndex] = achievDisplay;
			scrollList.AddElement(achievDisplay.transform, achievDisplay.GetHeight());
			currentIndex++;
        }
		// Called after all elements are added, so the list's end bound covers them.
		scrollList.RefreshEnd();
	}

    public void ToggleClaimOption(bool enable)
    {
        if(enable) claimGroup.SetActive(true);
        else claimGroup.SetActive(false);
    }

    void ClaimAllRewards()
    {
        ConfirmClaimAllRewards();
    }

    void ConfirmClaimAllRewards()
    {
        PlayerData.AddReward(rewardToClaim);
        achievManager.MarkRewardsClaimed();
        Refresh();
    }
}
