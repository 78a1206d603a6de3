/*
 * Holds the configuration and saved progress of one map in a game mode: unlock state, a goal, an
 * optional replay cooldown and race setup values. Init links the map to its GameModeData and
 * initializes the goal. Save delegates to that parent, which writes this map's piece through
 * AppendSaveTo. The cooldown is kept as an absolute end time, so remaining seconds are computed
 * from the clock on each read.
 */
using System;
using System.Text;
using UnityEngine;

public class MapData : MonoBehaviour
{
    /// <summary>
    /// '.' separates this map's fields inside the parent's ';'-separated string.
    /// </summary>
    private const char separator = '.';
    private const int saveVersion = 1;

    [HideInInspector]
    public GameModeData parent;

    public string id;

    public string displayName;
    public int picID;
    public int laps = 1;

    //Unlocking
    public Goal goal;

    public bool unlockable;
    public bool isUnlocked;
    public int levelToUnlock;
    public Price costToUnlock;

    //delay rules for checkpoint challenges
    private bool hasCooldown;
    private DateTime delayEndTime;
    public float cooldownInMinutes;
    public Price costToSkipDelay;
    public Price costToPlay;

    //Race settings
    public MapBonusDataSet bonusSet;

    public bool isReverse;
    public TrackType track;
    public string startSetPrefabName;
    public string checkpointsPrefabName;
    public float checkpointTimeout;
    public int pathVariant = 0;
    public string movingObjectSetPrefabName;
    public MapAIData mapAIData;

    public void Init(GameModeData parent)
    {
        this.parent = parent;
        goal.Init();
    }

    public int CooldownSeconds
    {
        get
        {
            // Remaining time is clamped at zero and floored: an end 90.7 s away reads 90, and an
            // end in the past reads 0.
            var seconds = Mathf.Clamp((float)(delayEndTime - DateTime.Now).TotalSeconds, 0, Int32.MaxValue);
            return Mathf.FloorToInt(seconds);
        }
        set
        {
            // Stores an end time relative to now, not a duration.
            delayEndTime = DateTime.Now.AddSeconds(value);
        }
    }

    public int CompletionPercent
    {
        get
        {
            return goal.completionPercent;
        }
    }

    public bool HasCooldown
    {
        get
        {
            return hasCooldown;
        }
    }

    public void Refresh()
    {
        // An expired cooldown keeps HasCooldown true until Refresh or ClearCooldown runs.
        if (HasCooldown)
        {
            var secondsLeft = CooldownSeconds;

            if (secondsLeft <= 0)
            {
                ClearCooldown();
            }
        }
    }

    public Reward GetGoalReward(int achievedValue)
    {
        // Preview only: passing false leaves the goal steps unmarked.
        return goal.GetTotalEarnedReward(achievedValue, false);
    }

    public void CompleteGoal(int achievedValue)
    {
        goal.MarkCompleted(achievedValue);
    }

    public int GetCollectableGold()
    {
        return bonusSet.goldBonus.amount;
    }

    public int GetCollectableExp()
    {
        return bonusSet.expBonus.amount;
    }

    public int GetCollectableHitPoints()
    {
        return bonusSet.repairBonus.amount;
    }

    public void StartCooldown()
    {
        // A zero or negative duration starts nothing. 1.5 minutes becomes 90 seconds.
        if (cooldownInMinutes > 0)
        {
            hasCooldown = true;
            CooldownSeconds = (int)(cooldownInMinutes * 60);
            Save();
        }
    }

    public void ClearCooldown()
    {
        // Not saved here. The cleared state reaches storage on the next Save.
        hasCooldown = false;
        CooldownSeconds = 0;
    }

    public bool CanAutoUnlock(int playerLevel)
    {
        // A levelToUnlock at or below 0 always qualifies. Otherwise the threshold is inclusive.
        return levelToUnlock <= 0 || levelToUnlock <= playerLevel;
    }

    public void Unlock()
    {
        isUnlocked = true;
        Save();
    }

    public void Save()
    {
        // Saves the whole game mode, including every sibling map.
        parent.Save();
    }

    public void Load(string dataString, int loadVersion)
    {
        // Piece layout: unlock, end time in ticks or 0, then the goal bits.
        var dataPieces = dataString.Split(separator);

        isUnlocked = dataPieces[0] == "1";

        if (dataPieces[1] == "0")
        {
            delayEndTime = DateTime.Now;
            hasCooldown = false;
        }
        else
        {
            delayEndTime = new DateTime(Int64.Parse(dataPieces[1]));
            // Ticks from an end time that has already passed load as no cooldown.
            hasCooldown = delayEndTime > DateTime.Now; //if we have a date in the future, aka delayed, then we have cooldown
        }
        goal.Load(dataPieces[2]);
    }

    public StringBuilder AppendSaveTo(StringBuilder builder)
    {
        builder.Append(isUnlocked.ToBit()).Append(separator);
        // Ticks are written only while a cooldown is active, so a 0 means no cooldown on load.
        builder.Append(hasCooldown ? delayEndTime.Ticks : 0).Append(separator);
        goal.AppendSaveTo(builder);

        return builder;
    }

    public bool IsGoldTrophyAcquired()
    {
        // Whether this is Gold depends on the goal type and its first step; see Goal.GetTrophy.
        return goal.GetTrophy() == GoalTrophy.Gold;
    }

    public bool HasMovingObjects()
    {
        return !string.IsNullOrEmpty(movingObjectSetPrefabName);
    }

    public bool HasBonuses()
    {
        // bonusSet must be non-null here and in the GetCollectable methods.
        return !String.IsNullOrEmpty(bonusSet.bonusSetPrefabName);
    }

    public bool HasStartSet()
    {
        return !string.IsNullOrEmpty(startSetPrefabName);
    }
}
