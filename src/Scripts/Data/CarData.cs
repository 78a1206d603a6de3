/*
 * Holds one car's saved state and its upgradable stats, and turns them into CarParams for racing.
 * The saved state covers the owned and unlocked flags, the repair timer, the player's hit points
 * and the colour choice. Load rebuilds the stat lookup, parses a ';'-separated PlayerPrefs string
 * into this object and its nested stat objects, then finishes an expired repair; Save writes the
 * same layout back. Repair and upgrade timers are kept as absolute end times, so remaining seconds
 * are recomputed from DateTime.Now on each read. Most methods that change state save at once.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class CarData : MonoBehaviour
{

    /// <summary>
    /// Separates the top-level save fields; nested stats use '|' and '.' in their own strings, so
    /// splitting on ';' keeps them whole.
    /// </summary>
    private const char saveSeparator = ';';
    private const int saveVersion = 1;

    public CarModel model;
    public string displayName;
    public string prefabPath;
    public string picPath;

    /// <summary>
    /// PlayerPrefs key under which Load and Save keep this car's save string.
    /// </summary>
    public string saveKey;

    // São as configurações "overall" do carro
    // Por exemplo: o carro está comprado, ou destrancado, ou algo assim

    public bool isOwned;
    /// <summary>
    /// Set true by Buy and cleared by SetNotNew; saved as the last field, which a nine-field string
    /// lacks.
    /// </summary>
    public bool isNew;

    public Price buyCost;

    public bool isUnlocked;
    /// <summary>
    /// Player level at which CanAutoUnlock allows this car; -1 disables auto-unlock.
    /// </summary>
    public int unlockLevel;
    public Price unlockCost;

    /// <summary>
    /// Must be true before Save for the repair end time to be written; when false, Save writes 0
    /// instead of ticks.
    /// </summary>
    private bool repairDelayActive;
    private DateTime repairDelayEndTime;
    /// <summary>
    /// Minutes for a repair from zero hit points; GetRepairTime scales it by the missing fraction.
    /// </summary>
    public int repairMinutes;
    /// <summary>
    /// VIP price to skip a repair from zero hit points, scaled the same way by GetRepairSkipPrice.
    /// </summary>
    public int repairSkipVIPs;

    public IntDataProperty hitPoints;
    public int currentHitPointsForPlayer;

    public DrivetrainData dtData;
    public NitroData nitroData;

    /// <summary>
    /// Built by Init, so it is null until Load has run; it maps each upgradable stat to the same
    /// DataProperty objects held by hitPoints, dtData and nitroData.
    /// </summary>
    public Dictionary<CarStatType, DataProperty> upgradables;

    public Color[] colors;
    public Color[] menuColors;
    public int playerColorIndex;

    public int RepairDelay
    {
        get
        {
            // Negative spans (end time passed or never set) clamp to 0, then floor: an end time
            // 90.7 s ahead reads as 90.
            float secondsToWait = Mathf.Clamp((float)(repairDelayEndTime - DateTime.Now).TotalSeconds, 0f, float.MaxValue);
            return Mathf.FloorToInt(secondsToWait);
        }
        set
        {
            // Stores an absolute end time rather than a count, so the remaining delay keeps
            // shrinking while the game is closed.
            repairDelayEndTime = DateTime.Now.AddSeconds(value);
        }
    }

    private void Init()
    {
        upgradables = new Dictionary<CarStatType, DataProperty>
        {
          { CarStatType.HitPoints, hitPoints },
          { CarStatType.Acceleration, dtData.accelTime },
          { CarStatType.MaxSpeed, dtData.maxSpeed },
          { CarStatType.NitroSpeed, nitroData.maxSpeed },
          { CarStatType.NitroAmount, nitroData.tanks }
      };
    }

    /// <summary>
    /// This is meant to be called from scene start page,
    /// i.e. from main menu and from campaign preview.
    /// Please review usage before adding calls to it.
    /// </summary>
    /// <param name="shouldCheckUpgrades"></param>
    public void Refresh(bool shouldCheckUpgrades = true)
    {
        // The getter can read 0 while the repair flag is still set; this is where an expired
        // repair restores full hit points.
        if (HasRepairDelay() && RepairDelay < 1)
        {
            FinishRepair();
        }

        if (shouldCheckUpgrades)
        {
            CheckUpgrades();
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a stat type that Init did not put in upgradables.
    /// </summary>
    public DataProperty GetStatData(CarStatType statType)
    {
        return upgradables[statType];
    }

    public bool CanUpgradeStat(CarStatType statType)
    {
        return upgradables[statType].HasNextLevel;
    }

    public bool IsUnlocked { get { return isUnlocked; } }
    public bool IsOwned { get { return isOwned; } }

    public bool HasUpgradeDelay()
    {
        return LongestUpgradeDelay > 0;
    }

    public bool HasRepairDelay()
    {
        return repairDelayActive;
    }

    public int GetShorterDelay()
    {
        int upgradeDelay = LongestUpgradeDelay;
        int repairDelay = RepairDelay;

        // Returns the smaller positive delay: 300 s of upgrade and 120 s of repair give 120; 0
        // means nothing is pending.
        if (upgradeDelay > 0 && repairDelay > 0)
        {
            return Math.Min(upgradeDelay, repairDelay);
        }

        if (upgradeDelay > 0)
        {
            return upgradeDelay;
        }

        if (repairDelay > 0)
        {
            return repairDelay;
        }

        return 0;
    }

    /// <summary>
    /// Referente ao HP atual do carro para o jogador.
    /// </summary>
    public int RemainingPlayerHitpoints
    {
        get
        {
            return currentHitPointsForPlayer;
        }
        set
        {
            // Clamps to 0 up to the current max: with a max of 100, 130 stores 100 and -5 stores
            // 0.
            currentHitPointsForPlayer = Mathf.Clamp(value, 0, hitPoints.CurrentValue);

            // Reaching zero starts a repair, which saves by itself; every other assignment saves
            // here instead.
            if (currentHitPointsForPlayer == 0 && !HasRepairDelay())
            {
                StartRepair();
            }
            else
            {
                Save(true);
            }
        }
    }

    public bool HasAnythingToRepair()
    {
        return hitPoints.CurrentValue > currentHitPointsForPlayer;
    }

    public bool CanRepair()
    {
        // Only owned, damaged cars with no repair running can be repaired.
        return isOwned && HasAnythingToRepair() && !HasRepairDelay();
    }

    public Price GetRepairPrice()
    {
        return Price.WithGold(Mathf.FloorToInt(1500f * GetHPFactor()));
    }

    public int GetRepairTime()
    {
        return Mathf.FloorToInt(repairMinutes * 60 * GetHPFactor());
    }

    private int GetMissingHP()
    {
        return hitPoints.CurrentValue - currentHitPointsForPlayer;
    }

    private float GetHPFactor()
    {
        // Fraction of hit points missing. With 25 of 100 left it is 0.75, so GetRepairPrice is
        // floor(1500 × 0.75) = 1125 gold, and with repairMinutes 20 GetRepairTime is floor(1200 ×
        // 0.75) = 900 s.
        return 1 - ((float)currentHitPointsForPlayer / (float)hitPoints.CurrentValue);
    }

    /// <summary>
    /// Esse metodo deve ser chamado SOMENTE quando a corrida acabar
    /// </summary>
    public void SetPlayerHPToMax()
    {
        // Does not save; the value is written by the next Save.
        currentHitPointsForPlayer = hitPoints.CurrentValue;
    }

    public Price GetRepairSkipPrice()
    {
        // Rounds up, so any damage costs at least one VIP when repairSkipVIPs is positive: 10 ×
        // 0.75 = 7.5 becomes 8.
        return Price.WithVip(Mathf.CeilToInt(repairSkipVIPs * GetHPFactor()));
    }

    public void StartRepair()
    {
        SetRepairDelay(GetRepairTime());
    }

    private void SetRepairDelay(int seconds)
    {
        // The flag is set before RepairDelay and Save so that Save writes the end-time ticks
        // rather than 0.
        repairDelayActive = true;
        RepairDelay = seconds;
        Save(true);
    }

    public void FinishRepair()
    {
        // Hit points are restored only when a repair was running; the delay reset and the save
        // happen either way.
        if (repairDelayActive)
        {
            currentHitPointsForPlayer = hitPoints.CurrentValue;
        }

        repairDelayActive = false;
        // Setting 0 moves the end time to now, so RepairDelay reads 0 afterwards.
        RepairDelay = 0;
        Save(true);
    }

    public void Unlock()
    {
        // Carros destrancados automaticamente tem zero de custo
        // Então passam direto pro estado 'owned'
        isUnlocked = true;

        // A car with no price goes straight to owned through Buy, which also saves.
        if (buyCost.HasNoPrices())
        {
            Buy();
        }
        else
        {
            Save(true);
        }
    }

    public void Buy()
    {
        isOwned = true;
        isNew = true;
        Save(true);
        // Goes through the DataManager singleton, which creates it on first access.
        DataManager.Instance.achievementManager.CheckForCars();
    }

    public bool CanAutoUnlock(int playerLevel)
    {
        // unlockLevel 5 passes for player level 5 or higher.
        return unlockLevel != -1 && unlockLevel <= playerLevel;
    }

    private int GetUpgradeCount()
    {
        // Sum of the current levels of hit points, drivetrain and nitro stats, reported as the
        // upgrade count by GetCurrentParams.
        return hitPoints.currLevel + dtData.GetUpgradeCount() + nitroData.GetUpgradeCount();
    }

    public CarParams GetCurrentParams()
    {
        return new CarParams(
            this,
            prefabPath,
            displayName,
            hitPoints.CurrentValue,
            currentHitPointsForPlayer,
            dtData.GetCurrentParams(),
            nitroData.GetCurrentParams(),
            GetUpgradeCount(),
            CurrentPlayerColor
        );
    }

    /// <summary>
    /// Uses this car's current stats and player HP. Only the reported upgrade count and the colour
    /// are random; the count runs from 0 to 23 because Random.Range on ints excludes the upper
    /// bound.
    /// </summary>
    public CarParams GetRandomParams()
    {
        // Upgrades de random, limitado a 24
        int upgradeCount = UnityEngine.Random.Range(0, 24);

        return new CarParams(
            this,
            prefabPath,
            displayName,
            hitPoints.CurrentValue,
            currentHitPointsForPlayer,
            dtData.GetCurrentParams(),
            nitroData.GetCurrentParams(),
            upgradeCount,
            colors[UnityEngine.Random.Range(0, colors.Length)]
        );
    }

    /// <summary>
    /// Builds an opponent from an upgrade budget. Each share is used directly as a level index, so
    /// each share must stay within its property's level range.
    /// </summary>
    public CarParams GetRandomParams(int upgradeCount)
    {
        int[] upgrades = new int[3];
        int remainingUpgrades = upgradeCount;

        // Importantissimo importancia, 20% dos upgrades
        upgrades[0] = remainingUpgrades / 5;
        // Example for 17: hit points get 17/5 = 3, leaving 14.
        remainingUpgrades -= upgrades[0];

        // Importancia alta, 50% do valor restante
        upgrades[1] = remainingUpgrades / 2;
        // The drivetrain gets 14/2 = 7, leaving 7 for nitro; each of those splits its share in
        // half again.
        remainingUpgrades -= upgrades[1];

        // Resto deixa na melhoria menos importante
        upgrades[2] = remainingUpgrades;

        return new CarParams(
            this,
            prefabPath,
            displayName,
            hitPoints.GetValueForLevel(upgrades[0]),
            hitPoints.GetValueForLevel(upgrades[0]),
            dtData.GetRandomParams(upgrades[1]),
            nitroData.GetRandomParams(upgrades[2]),
            upgradeCount,
            colors[UnityEngine.Random.Range(0, colors.Length)]
        );
    }

    public void Load()
    {
        // Rebuilt before parsing; it holds references to the same stat objects, so the values
        // loaded below show through it.
        Init();

        // A parse error anywhere below is caught and ignored: fields read before it keep their new
        // values and the rest stay as they were.
        try
        {
            string content = PlayerPrefs.GetString(saveKey);
            // A missing or empty key leaves every field at its inspector value.
            if (!String.IsNullOrEmpty(content))
            {
                string[] parts = content.Split(saveSeparator);
                // Shadows the constant; the version read from the string is what the nested loads
                // receive.
                int saveVersion = int.Parse(parts[0]);

                isOwned = (parts[1] == "1");
                isUnlocked = (parts[2] == "1");

                repairDelayActive = parts[3] != "0";
                // A nonzero fourth field holds the repair end time in ticks; otherwise the end
                // time is set to now, so RepairDelay reads 0.
                repairDelayEndTime = repairDelayActive ? new DateTime(long.Parse(parts[3])) : DateTime.Now;

                hitPoints.Load(parts[4]);
                // Clamped against the last level's value (MaxValue), not CurrentValue.
                currentHitPointsForPlayer = Mathf.Clamp(int.Parse(parts[5]), 0, hitPoints.MaxValue);

                dtData.Load(parts[6], saveVersion);
                nitroData.Load(parts[7], saveVersion);

                // A saved index beyond colors clamps to the last entry.
                playerColorIndex = Mathf.Clamp(int.Parse(parts[8]), 0, colors.Length - 1);

                // Strings with only nine fields leave isNew unchanged.
                if (parts.Length > 9)
                {
                    isNew = (parts[9] == "1");
                }

                // Passes false, so only an expired repair is finished here; pending upgrades wait
                // for a later Refresh.
                Refresh(false);
            }
        }
        catch (Exception)
        {
        }
    }

    public void Save(bool savePrefs = true)
    {
        var builder = new StringBuilder();
        // The field order must match the indices Load reads: version, owned, unlocked, repair
        // ticks or 0, hit-point stat, player HP, drivetrain, nitro, colour index, isNew.
        builder.Append(saveVersion).Append(saveSeparator);
        builder.Append(isOwned.ToBit()).Append(saveSeparator);
        builder.Append(isUnlocked.ToBit()).Append(saveSeparator);
        builder.Append(HasRepairDelay() ? repairDelayEndTime.Ticks : 0).Append(saveSeparator);
        builder.AppendExtended(hitPoints).Append(saveSeparator);
        builder.Append(currentHitPointsForPlayer).Append(saveSeparator);
        builder.AppendExtended(dtData).Append(saveSeparator);
        builder.AppendExtended(nitroData).Append(saveSeparator);
        builder.Append(playerColorIndex).Append(saveSeparator);
        builder.Append(isNew.ToBit());

        PlayerPrefs.SetString(saveKey, builder.ToString());

        // With false, the string is only set in PlayerPrefs and reaches disk on a later
        // PlayerPrefs.Save.
        if (savePrefs)
        {
            PlayerPrefs.Save();
        }
    }

    public void ForceCheckAchievs()
    {
        DataManager.Instance.achievementManager.CheckForUpgrades();
    }

    private void CheckUpgrades()
    {
        // The non-short-circuit | makes all three checks run, so drivetrain and nitro finish their
        // pending upgrades even when an earlier check is already true.
        bool wasAnyUpgradeFinished = hitPoints.IsUpgradeFinishPending() | dtData.CheckUpgrades() | nitroData.CheckUpgrades();

        // Checked again because the flag above does not finish the hit-point upgrade; finishing it
        // also refills the player's HP to the new maximum.
        if (hitPoints.IsUpgradeFinishPending())
        {
            hitPoints.FinishUpgrade();
            SetPlayerHPToMax();
        }

        // Achievements are checked and the car is saved only when at least one stat finished.
        if (wasAnyUpgradeFinished)
        {
            DataManager.Instance.achievementManager.CheckForUpgrades();
            Save(true);
        }
    }

    public int LongestUpgradeDelay
    {
        get
        {
            return Mathf.Max(
                hitPoints.UpgradeSecondsLeft,
                dtData.LongestUpgradeDelay,
                nitroData.LongestUpgradeDelay
            );
        }
    }

    public bool IsFullyUpgraded()
    {
        return isOwned
            && !hitPoints.HasNextLevel
            && dtData.IsFullyUpgraded()
            && nitroData.IsFullyUpgraded();
    }

    #region trail colors

    public void CycleColorForward()
    {
        playerColorIndex++;

        if (playerColorIndex >= colors.Length)
        {
            playerColorIndex = 0;
        }

        // Only owned cars save the choice; for other cars it stays in memory until a later Save.
        if (isOwned)
        {
            Save(true);
        }
    }

    public Color CurrentPlayerColor
    {
        get
        {
            return colors[playerColorIndex];
        }
    }

    public Color CurrentPlayerMenuColor
    {
        get
        {
            // Uses the same index as colors, so menuColors needs at least as many entries.
            return menuColors[playerColorIndex];
        }
    }

    #endregion

    public void SetNotNew()
    {
        isNew = false;
        Save(true);
    }
}
