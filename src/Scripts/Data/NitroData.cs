/*
 * Holds the nitro stats and turns them into NitroParams, using the same save format, random split
 * and upgrade-finishing scheme as DrivetrainData, applied to maxSpeed and tanks. timePerTank is
 * neither saved nor split and is always read at its current level.
 */
using System;
using System.Text;
using UnityEngine;

public struct NitroParams
{
    public float maxSpeed;
    public int tanks;
    public float timePerTank;

    /// <summary>
    /// maxSpeed uses the nitro speed factor in place of the drivetrain one; tanks and timePerTank
    /// pass through unchanged.
    /// </summary>
    public NitroParams(float maxSpeed, int tanks, float timePerTank)
    {
        // A maxSpeed dos prefabs NÃO condiz com a velocidade real do carro!
        // Para saber a velocidade atual, tem que usar a propriedade currentKPH ou currentMS.
        // Logo, é necessario achar um M para que maxSpeed e velocidade de acordo com a visual esquerda
        this.maxSpeed = maxSpeed * GameConst.KM2Units / GameConst.dataSpeedFactor * GameConst.dataNitroSpeedFactor;
        this.tanks = tanks;
        this.timePerTank = timePerTank;
    }
}

[System.Serializable]
public class NitroData : IAppendable
{
    private const char saveSeparator = '.';

    public FloatDataProperty maxSpeed;
    public IntDataProperty tanks;
    public FloatDataProperty timePerTank;

    public void Load(string dataString, int dataVersion)
    {
        string[] parts = dataString.Split(saveSeparator);
        maxSpeed.Load(parts[0]);
        // Only maxSpeed and tanks are restored; timePerTank keeps its inspector level.
        tanks.Load(parts[1]);
    }

    public StringBuilder AppendTo(StringBuilder builder)
    {
        return builder.AppendExtended(maxSpeed).Append(saveSeparator)
            .AppendExtended(tanks);
    }

    public NitroParams GetCurrentParams()
    {
        return new NitroParams(
            maxSpeed.CurrentFloatValue,
            tanks.CurrentValue,
            timePerTank.CurrentFloatValue
        );
    }

    public NitroParams GetRandomParams(int upgradeCount)
    {
        int[] upgrades = new int[2]; // maxSpeed, tanks
        int remainingUpgrades = upgradeCount;

        // Example for 7: maxSpeed gets 3 levels and tanks 4; tanks uses its integer value
        // directly, without Factor.
        upgrades[0] = remainingUpgrades / 2;
        remainingUpgrades -= upgrades[0];

        upgrades[1] = remainingUpgrades;

        return new NitroParams(
           maxSpeed.GetFloatValueForLevel(upgrades[0]),
           tanks.GetValueForLevel(upgrades[1]),
           timePerTank.CurrentFloatValue
       );
    }

    public bool CheckUpgrades()
    {
        // Taken before any FinishUpgrade call clears the pending state; each stat is then finished
        // on its own check.
        bool wasUpgradeFinished = maxSpeed.IsUpgradeFinishPending() || tanks.IsUpgradeFinishPending();

        if (maxSpeed.IsUpgradeFinishPending())
        {
            maxSpeed.FinishUpgrade();
        }
        if (tanks.IsUpgradeFinishPending())
        {
            tanks.FinishUpgrade();
        }

        return wasUpgradeFinished;
    }

    public int LongestUpgradeDelay
    {
        get
        {
            return Mathf.Max(
                maxSpeed.UpgradeSecondsLeft,
                tanks.UpgradeSecondsLeft
            );
        }
    }

    public bool IsFullyUpgraded()
    {
        return !maxSpeed.HasNextLevel
            && !tanks.HasNextLevel;
    }

    public int GetUpgradeCount()
    {
        return maxSpeed.currLevel + tanks.currLevel;
    }

    public int GetMaxUpgradeCount()
    {
        return maxSpeed.LevelCount + tanks.LevelCount;
    }
}
