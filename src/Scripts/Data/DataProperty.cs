/*
 * Models one upgradable stat as per-level arrays indexed by currLevel, with values stored as ints
 * and divided by Factor for display. FloatDataProperty sets Factor to 100, which gives two
 * decimals. An upgrade is a timed step: StartUpgrade records an end time, IsUpgradeFinishPending
 * turns true once that time passes, and FinishUpgrade advances the level. Only the level and the
 * end time are saved, as "level|ticks", with 0 ticks when idle.
 */
using System;
using System.Text;
using UnityEngine;

[System.Serializable]
public class DataProperty : IAppendable
{
    /// <summary>
    /// '|' keeps this string intact inside the '.'- and ';'-separated save strings that contain it.
    /// </summary>
    private const char saveSeparator = '|';

    public int currLevel;

    // Requerem preencher nos prefabs
    public int[] levelCosts = new int[1];
    public int[] levelValues = new int[1];
    public int[] levelUpgradeTimes = new int[1];

    private bool isUpgrading;
    private DateTime upgradeEndTime;

    public bool HasLevels
    {
        get
        {
            return levelValues.Length > 1;
        }
    }

    public bool HasNextLevel
    {
        get
        {
            // With 4 levels, levels 0 to 2 have a next level and level 3 does not.
            return currLevel + 1 < levelValues.Length;
        }
    }

    public int LevelCount
    {
        get
        {
            return levelValues.Length;
        }
    }

    public int CurrentValue
    {
        get
        {
            return levelValues[currLevel];
        }
    }

    public float CurrentFloatValue
    {
        get
        {
            return RoundToCentesimal(levelValues[currLevel] / Factor);
        }
    }

    public int NextValue
    {
        get
        {
            // At the last level the clamp returns the current value again instead of indexing past
            // the end.
            return levelValues[Mathf.Clamp(currLevel + 1, 0, levelValues.Length - 1)];
        }
    }

    public float NextFloatValue
    {
        get
        {
            return RoundToCentesimal(levelValues[Mathf.Clamp(currLevel + 1, 0, levelValues.Length - 1)] / Factor);
        }
    }

    public int MaxValue
    {
        get
        {
            return levelValues[levelValues.Length - 1];
        }
    }

    public float MaxFloatValue
    {
        get
        {
            return RoundToCentesimal(levelValues[levelValues.Length - 1] / Factor);
        }
    }

    public int NextCost
    {
        get
        {
            return levelCosts[Mathf.Clamp(currLevel + 1, 0, levelCosts.Length - 1)];
        }
    }

    public int NextSkipCost
    {
        get
        {
            // Uses currLevel − 1 floored at 0, so levels 0 and 1 give the same skip cost.
            return Helper.NthPowerOfTwo(Math.Max(currLevel - 1, 0)) * 12;
        }
    }

    public int NextDelay
    {
        get
        {
            return levelUpgradeTimes[Mathf.Clamp(currLevel + 1, 0, levelUpgradeTimes.Length - 1)];
        }
    }

    public float Progress
    {
        get
        {
            // The Max with 1 guards single-level stats: 4 levels at level 2 give 2/3, and a single
            // level gives 0.
            return (float)currLevel / (float)Mathf.Max(levelValues.Length - 1, 1);
        }
    }

    public float NextProgress
    {
        get
        {
            return Mathf.Clamp01((currLevel + 1) / (float)Mathf.Max(levelValues.Length - 1, 1));
        }
    }

    public float ParamToCurrentFactor(float param)
    {
        return param / CurrentValue;
    }

    protected float RoundToCentesimal(float val)
    {

        // Keeps two decimals: 3.14159 becomes 314 and then 3.14.
        return Mathf.RoundToInt(val * 100) / 100f;
    }

    public virtual string ParamToCurrentString(int param, string suffix = null)
    {
        // Param 80, current 100 and suffix "hp" give "80hp/100hp"; a null suffix adds nothing.
        return param + suffix + "/" + CurrentValue + suffix;
    }

    public virtual string ParamToNextString(int param, string suffix = null)
    {
        return param + suffix + "/" + NextValue + suffix;
    }

    public virtual string CurrentToMaxString(string suffix = null)
    {
        return CurrentValue + suffix + "/" + MaxValue + suffix;
    }

    public virtual string ValueString(string suffix = null)
    {
        return CurrentValue.ToString() + suffix;
    }

    public virtual string NextValueString(string suffix = null)
    {
        return NextValue.ToString() + suffix;
    }

    protected virtual float Factor
    {
        get
        {
            return 1;
        }
    }

    #region upgrade stuff

    public int GetValueForLevel(int level)
    {
        return levelValues[level];
    }

    /// <summary>
    /// Value will be divided by 100 to get two decimal precision but store as an int.
    /// Use GetFloatValueForLevel to get float values for showings and such.
    /// </summary>
    public float GetFloatValueForLevel(int level)
    {
        // Not rounded, unlike CurrentFloatValue.
        return levelValues[level] / Factor;
    }

    public void StartUpgrade()
    {
        isUpgrading = true;
        // Does not change currLevel; the level rises only in FinishUpgrade, so callers check
        // HasNextLevel before starting.
        upgradeEndTime = DateTime.Now.AddSeconds(NextDelay);
    }

    public void FinishUpgrade()
    {
        isUpgrading = false;
        // Resetting the end time to now makes UpgradeSecondsLeft read 0.
        upgradeEndTime = DateTime.Now;
        currLevel++;
    }

    public int UpgradeSecondsLeft
    {
        get
        {
            float secondsToWait = Mathf.Clamp((float)(upgradeEndTime - DateTime.Now).TotalSeconds, 0f, float.MaxValue);
            return Mathf.FloorToInt(secondsToWait);
        }
    }

    public bool IsUpgrading()
    {
        return isUpgrading;
    }

    public bool IsUpgradeFinishPending()
    {
        return isUpgrading && UpgradeSecondsLeft <= 0;
    }

    #endregion

    #region save stuff
    public StringBuilder AppendTo(StringBuilder builder)
    {
        // Idle at level 2 this saves as "2|0"; while upgrading, the second field holds the end
        // time's ticks.
        return builder.Append(currLevel).Append(saveSeparator).Append(isUpgrading ? upgradeEndTime.Ticks : 0);
    }

    public void Load(string saveString)
    {
        string[] parts = saveString.Split(saveSeparator);
        currLevel = int.Parse(parts[0]);
        isUpgrading = (parts[1] != "0");
        // Any nonzero second field means an upgrade was running and holds its end time; otherwise
        // the end time is set to now.
        upgradeEndTime = isUpgrading ? new DateTime(long.Parse(parts[1])) : DateTime.Now;
    }
    #endregion
}

[System.Serializable]
public class IntDataProperty : DataProperty
{
}

[System.Serializable]
public class FloatDataProperty : DataProperty
{
    /// <summary>
    /// Values are stored ×100, so 1234 reads as 12.34.
    /// </summary>
    protected override float Factor
    {
        get
        {
            return 100;
        }
    }

    public override string ParamToCurrentString(int param, string suffix = null)
    {
        return RoundToCentesimal(param / Factor) + suffix + "/" + CurrentFloatValue + suffix;
    }

    public override string CurrentToMaxString(string suffix = null)
    {
        return CurrentFloatValue + suffix + "/" + MaxFloatValue + suffix;
    }

    public override string ValueString(string suffix = null)
    {
        return CurrentFloatValue + suffix;
    }

    public override string NextValueString(string suffix = null)
    {
        return NextFloatValue + suffix;
    }
}
