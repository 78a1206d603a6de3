/*
 * Keeps the player's gold, VIP currency, experience, level and premium flag in static fields,
 * stored as one dot-separated string under a single PlayerPrefs key. Each mutating call (rewards,
 * gains, successful spends) adjusts the values, saves, then raises ChangedEvent. Failed spend
 * attempts raise the insufficient-funds events instead. Experience gains pass through AwardLevels,
 * which turns surplus XP into levels. Load must run before the values are read, or everything
 * stays at zero and premium stays false.
 */
using System;
using EventExtensions;
using UnityEngine;

public static class PlayerData
{
    #region Members
    private const string prefsKey = "Player";
    private const int version = 1;

    private static int gold;
    private static int vip;
    private static int xp;
    private static int level;
    private static bool premium;

    //public static event Fire allowance information change.
    public static event EventDelegate ChangedEvent;

    public static event EventDelegate InsufficientGoldEvent;

    public static event EventDelegate InsufficientVipEvent;



    //public static accessors.
    public static int Gold
    {
        get
        {
            return gold;
        }
        private set
        {
            gold = value;
        }
    }

    public static int Vip
    {
        get
        {
            return vip;
        }
        private set
        {
            vip = value;
        }
    }

    public static int Level
    {
        get
        {
            return level;
        }
        private set
        {
            level = value;
        }
    }

    public static int Xp
    {
        get
        {
            return xp;
        }
        private set
        {
            xp = value;
        }
    }

    /// <summary>
    /// Fraction of the current level's requirement: 75 XP at level 3, which needs 200, gives 0.375.
    /// </summary>
    public static float LevelProgress
    {
        get
        {
            return (float)Xp / (float)NextLevelXP();
        }
    }

    #endregion

    #region Methods

    //public methods.

    public static void AddReward(Reward reward)
    {
        Gold += reward.Gold;
        Vip += reward.Vip;
        Xp += reward.Exp;

        // Levels are awarded before saving, so the stored XP is already reduced.
        AwardLevels();

        Save();

        ChangedEvent.Fire();
    }

    public static void AddGold(int goldToAdd)
    {
        Gold += goldToAdd;

        // Unlike AddReward, gold added here is also reported to the achievement manager.
        DataManager.Instance.achievementManager.AddGoldCollected(goldToAdd);

        Save();

        ChangedEvent.Fire();
    }

    public static void AddVip(int vipToAdd)
    {
        Vip += vipToAdd;

        Save();

        ChangedEvent.Fire();
    }

    public static void AddExp(int xpToAdd)
    {
        Xp += xpToAdd;

        AwardLevels();

        Save();
        ChangedEvent.Fire();
    }

    public static bool TrySpendingGold(int goldToSpend)
    {
        // An amount equal to the balance is allowed and leaves 0.
        if (Gold >= goldToSpend)
        {
            Gold -= goldToSpend;
            Save();
            ChangedEvent.Fire();
            return true;
        }
        else
        {
            InsufficientGoldEvent.Fire();
            return false;
        }
    }

    public static bool TrySpendingVip(int vipToSpend)
    {
        if (Vip >= vipToSpend)
        {
            Vip -= vipToSpend;
            Save();
            ChangedEvent.Fire();
            return true;
        }
        else
        {
            InsufficientVipEvent.Fire();
            return false;
        }
    }

    public static bool TrySpendingResources(Price priceToSpend)
    {
        return TrySpendingResources(priceToSpend.Gold, priceToSpend.Vip);
    }

    public static bool TrySpendingResources(int goldToSpend, int vipToSpend)
    {
        var hasVip = Vip >= vipToSpend;
        var hasGold = Gold >= goldToSpend;

        // All or nothing: neither currency is taken unless both suffice. When both fall short,
        // both insufficient events fire.
        if (hasVip && hasGold)
        {
            Vip -= vipToSpend;
            Gold -= goldToSpend;
            Save();
            ChangedEvent.Fire();
            return true;
        }
        else
        {
            if (!hasGold)
                InsufficientGoldEvent.Fire();

            if (!hasVip)
                InsufficientVipEvent.Fire();

            return false;
        }
    }

    public static bool CanSpendResources(Price priceToSpend)
    {
        return CanSpendResources(priceToSpend.Gold, priceToSpend.Vip);
    }

    /// <summary>
    /// Only checks, yet it still raises the insufficient events on failure, so listeners react as
    /// they would to a failed spend.
    /// </summary>
    public static bool CanSpendResources(int goldToSpend, int vipToSpend)
    {
        var hasVip = Vip >= vipToSpend;
        var hasGold = Gold >= goldToSpend;

        if (hasVip && hasGold)
        {
            return true;
        }
        else
        {
            if (!hasGold)
                InsufficientGoldEvent.Fire();

            if (!hasVip)
                InsufficientVipEvent.Fire();

            return false;
        }
    }

    public static void Reset()
    {
        // Neither saves nor raises ChangedEvent. Load calls it when no saved data exists.
        Gold = 50000;
        Vip = 10;
        Level = 0;
        Xp = 0;
        premium = false;
    }

    //persistence methods.
    public static void Load()
    {
        var settingsData = PlayerPrefs.GetString(prefsKey);

        if (!string.IsNullOrEmpty(settingsData))
        {
            // A parse failure stops loading silently. Fields assigned before the failing one keep
            // their new values.
            try
            {
                // Layout: version.gold.vip.level.xp.premium. For example, version 1, 120 gold, 3
                // VIP, level 2 and 40 XP begin "1.120.3.2.40".
                var dataArray = Helper.ParseStringToIntArray(settingsData, '.');
                int readVersion = dataArray[0];

                Gold = dataArray[1];
                Vip = dataArray[2];
                Level = dataArray[3];
                Xp = dataArray[4];

                // Data with only five fields leaves premium at its current value.
                if (dataArray.Length > 5)
                {
                    premium = dataArray[5] == 1;
                }
            }
            catch (Exception)
            {
            }
        }
        else
        {
            Reset();
        }
    }

    public static void Save()
    {
        var settingsData = version + "." + Gold + "." + Vip + "." + Level + "." + Xp + "." + premium.ToBit();

        PlayerPrefs.SetString(prefsKey, settingsData);
        PlayerPrefs.Save();
    }

    public static bool IsPremium()
    {
        return premium;
    }

    public static void SetPremium()
    {
        premium = true;
        Save();
    }
    #endregion

    #region Private methods
    private static void AwardLevels()
    {
        int required;
        // Loops so one gain can cross several levels, with XP carried over. Level 0 with 250 XP
        // spends 100 (level 1, 150 left), then 100 (level 2, 50 left), then stops because level 2
        // needs 150.
        while (Xp >= (required = NextLevelXP()))
        {
            Xp -= required;
            Level++;
        }
    }

    public static int NextLevelXP()
    {
        // Integer division makes the requirement rise every two levels: levels 0 and 1 need 100,
        // level 2 is fixed at 150, level 3 needs 200, and levels 4 and 5 need 300.
        if (Level == 2)
            return 150;
        else
            return (Level / 2 * 100) + 100;
    }
    #endregion

    public static void DebugClear()
    {
        // Zeroes both currencies without saving. A later Save stores the zeros.
        Gold = 0;
        Vip = 0;
        ChangedEvent.Fire();
    }
}
