/*
 * Tracks achievements and their progress counters in PlayerPrefs. Each check passes a count to a
 * range of achievement IDs. Every achievement in that range that is not yet completed and whose
 * target the count reaches is marked completed and fires AchievementCompleted, then everything is
 * saved. Rewards of completed achievements are summed for the caller, then all are marked claimed
 * in one step. Progress is written as a dot-separated string after each check and read once by
 * Init.
 */
using System;
using System.Text;
using EventExtensions;
using UnityEngine;

/// <summary>
/// One achievement set up in the inspector; only completed and rewardClaimed change at runtime and
/// are saved.
/// </summary>
[Serializable]
public class Achievement
{
    public AchievementID id;
    public string title;
    public string description;
    public int target;
    public Reward reward;
    public bool completed;
    public bool rewardClaimed;
}

public class AchievementManager : MonoBehaviour
{
    private const string prefsKey = "Achievements";
    private const char separator = '.';
    private const int saveVersion = 1;

    public static event EventDelegate<AchievementID> AchievementCompleted;
    public static event EventDelegate AchievementsClaimed;

    public Achievement[] achievements;

    /// <summary>
    /// Counters kept across sessions through the save string; the other counts are read from the
    /// data managers when checked.
    /// </summary>
    private int noDamageRaces;
    private int goldCollected;

    public int Count
    {
        get
        {
            return achievements.Length;
        }
    }

    public void Init()
    {
        Load();
    }

    public bool HasAnyUnclaimed()
    {
        foreach (var achievement in achievements)
        {
            if (achievement.completed && !achievement.rewardClaimed)
                return true;
        }
        return false;
    }

    public Reward GetTotalUnclaimedReward()
    {
        var reward = new Reward();
        foreach (var achievement in achievements)
        {
            // Only achievements that are completed and still unclaimed add to the sum, so an empty
            // result means nothing to claim.
            if (achievement.completed && !achievement.rewardClaimed)
                reward += achievement.reward;
        }
        return reward;
    }

    /// <summary>
    /// The reward itself is given by the caller, through PlayerData.
    /// </summary>
    public void MarkRewardsClaimed()
    {
        foreach (var achievement in achievements)
        {
            // Every completed achievement is marked, including ones already claimed, so a second
            // call changes nothing, and incomplete ones stay unclaimed.
            if (achievement.completed)
                achievement.rewardClaimed = true;
        }
        Save();
        AchievementsClaimed.Fire();
    }

    public void CheckForTrophies()
    {
        Check(AchievementID.GoldTrophies1, AchievementID.GoldTrophies3, DataManager.Instance.chapterDataManager.GetGoldTrophyCount());
    }

    public void CheckForCars()
    {
        Check(AchievementID.OwnedCars1, AchievementID.OwnedCars2, DataManager.Instance.carDataManager.GetOwnedCarCount());
    }

    public void CheckForUpgrades()
    {
        Check(AchievementID.FullyUpgraded1, AchievementID.FullyUpgraded3, DataManager.Instance.carDataManager.GetFullyUpgradedCarCount());
    }

    public void IncrementNoDamageRaces()
    {
        noDamageRaces++;
        Check(AchievementID.RacesWithoutDamage1, AchievementID.RacesWithoutDamage5, noDamageRaces);
    }

    public void AddGoldCollected(int gold)
    {
        goldCollected += gold;
        Check(AchievementID.EarnedGold1, AchievementID.EarnedGold2, goldCollected);
    }

    private void Check(AchievementID first, AchievementID last, int count)
    {
        foreach (var achievement in achievements)
        {
            // IDs are compared as enum values, so each range covers the enum entries from first to
            // last. With targets 1, 2 and 3 in a range, a count of 2 completes the first two.
            if (achievement.id >= first && achievement.id <= last && !achievement.completed && count >= achievement.target)
            {
                achievement.completed = true;
                AchievementCompleted.Fire(achievement.id);
            }
        }
        // Saves even when nothing completed, because the counter behind the check may have
        // changed.
        Save();
    }

    private void Save()
    {
        var builder = new StringBuilder();
        // Layout: version, no-damage count and gold, then one two-character field per achievement
        // in array order. Three achievements give, for example, 1.2.350.10.11.00.
        builder.Append(saveVersion).Append(separator);
        builder.Append(noDamageRaces).Append(separator);
        builder.Append(goldCollected);

        foreach (var achievement in achievements)
        {
            builder.Append(separator).Append(achievement.completed.ToBit()).Append(achievement.rewardClaimed.ToBit());
        }

        PlayerPrefs.SetString(prefsKey, builder.ToString());
        PlayerPrefs.Save();
    }

    private void Load()
    {
        try
        {
            // GetString returns an empty string for a missing key, so a first run keeps the
            // defaults.
            var saveString = PlayerPrefs.GetString(prefsKey);
            if (!string.IsNullOrEmpty(saveString))
            {
                var dataPieces = saveString.Split(separator);
                // The version field is not read. Achievements are matched by position, so
                // reordering the array moves saved states onto other entries.
                noDamageRaces = int.Parse(dataPieces[1]);
                goldCollected = int.Parse(dataPieces[2]);

                // Stops at whichever is shorter, so a save with fewer entries leaves later
                // achievements at their inspector values.
                for (int i = 0; i < achievements.Length && i + 3 < dataPieces.Length; i++)
                {
                    // The first character is completed and the second is claimed.
                    achievements[i].completed = dataPieces[i + 3][0] == '1';
                    achievements[i].rewardClaimed = dataPieces[i + 3][1] == '1';
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
