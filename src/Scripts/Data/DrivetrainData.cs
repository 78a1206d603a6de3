/*
 * Holds the drivetrain stats as FloatDataProperty levels and turns them into DrivetrainParams for
 * a car. Only maxSpeed and accelTime are saved, split by GetRandomParams and finished by
 * CheckUpgrades. revPower, brakePower and steeringAngle are always read at their current level.
 * GetRandomParams divides an upgrade budget between the two saved stats.
 */
using System;
using System.Text;
using UnityEngine;

public struct DrivetrainParams
{
    public float maxSpeed;
    public float accelPower;
    public float revPower;
    public float brakePower;
    public float steeringAngle;
    public DrivetrainType type;

    /// <summary>
    /// accelPower is inversely proportional to accelTime, so halving the 0–100 time doubles the
    /// power; the other three values pass through unchanged.
    /// </summary>
    public DrivetrainParams(float maxSpeed, float accelTime, float revPower, float brakePower, float steeringAngle, DrivetrainType type)
    {
        // A maxSpeed dos prefabs NÃO condiz com a velocidade real do carro!
        // Para saber a velocidade atual, tem que usar a propriedade currentKPH ou currentMS.
        // Logo, é necessario achar um M para que maxSpeed e velocidade de acordo com a visual esquerda
        // ------------  muito importante  ------------
        this.maxSpeed = maxSpeed * GameConst.KM2Units / GameConst.dataSpeedFactor * GameConst.dataDrivetrainSpeedFactor;

        // O preenchimento do accelTime dos prefabs reflete seu tempo de 0 a 100 km/h.
        // convertendo o valor vindo de accelTime (em segundos) para accelPower
        this.accelPower = GameConst.KMH100 / accelTime;

        this.revPower = revPower;
        this.brakePower = brakePower;
        this.steeringAngle = steeringAngle;
        this.type = type;
    }
}

[System.Serializable]
public class DrivetrainData : IAppendable
{
    /// <summary>
    /// Joins the two saved stats; each stat's own string uses '|', and the joined result sits
    /// inside the car's ';' string.
    /// </summary>
    private const char saveSeparator = '.';

    public FloatDataProperty maxSpeed;
    public FloatDataProperty accelTime;
    public FloatDataProperty revPower;
    public FloatDataProperty brakePower;
    public FloatDataProperty steeringAngle;
    public DrivetrainType type;

    public void Load(string dataString, int dataVersion)
    {
        // Expects "maxSpeed.accelTime" as written by AppendTo; only those two stats are restored.
        string[] parts = dataString.Split(saveSeparator);
        maxSpeed.Load(parts[0]);
        accelTime.Load(parts[1]);
    }

    public StringBuilder AppendTo(StringBuilder builder)
    {
        return builder.AppendExtended(maxSpeed).Append(saveSeparator)
            .AppendExtended(accelTime);
    }

    public DrivetrainParams GetCurrentParams()
    {
            return new DrivetrainParams(
            maxSpeed.CurrentFloatValue,
            accelTime.CurrentFloatValue,
            revPower.CurrentFloatValue,
            brakePower.CurrentFloatValue,
            steeringAngle.CurrentFloatValue,
            type
        );
    }

    public DrivetrainParams GetRandomParams(int upgradeCount)
    {
        int[] upgrades = new int[2]; // maxSpeed, accelTime
        int remainingUpgrades = upgradeCount;

        // Example for 7: maxSpeed gets 3 levels and accelTime the remaining 4.
        upgrades[0] = remainingUpgrades / 2;
        remainingUpgrades -= upgrades[0];

        upgrades[1] = remainingUpgrades;

        return new DrivetrainParams(
            maxSpeed.GetFloatValueForLevel(upgrades[0]),
            accelTime.GetFloatValueForLevel(upgrades[1]),
            revPower.CurrentFloatValue,
            brakePower.CurrentFloatValue,
            steeringAngle.CurrentFloatValue,
            type
        );
    }

    public bool CheckUpgrades()
    {
        // Read before finishing, since FinishUpgrade clears the pending state; each stat is then
        // checked on its own, so both can finish in one call.
        bool wasUpgradeFinished = maxSpeed.IsUpgradeFinishPending() || accelTime.IsUpgradeFinishPending();

        if (maxSpeed.IsUpgradeFinishPending())
        {
            maxSpeed.FinishUpgrade();
        }
        if (accelTime.IsUpgradeFinishPending())
        {
            accelTime.FinishUpgrade();
        }

        return wasUpgradeFinished;
    }

    public int LongestUpgradeDelay
    {
        get
        {
            return Mathf.Max(
                maxSpeed.UpgradeSecondsLeft,
                accelTime.UpgradeSecondsLeft
            );
        }
    }

    public bool IsFullyUpgraded()
    {
        return !maxSpeed.HasNextLevel
            && !accelTime.HasNextLevel;
    }

    public int GetUpgradeCount()
    {
        return maxSpeed.currLevel + accelTime.currLevel;
    }

    public int GetMaxUpgradeCount()
    {
        // Sums the level counts, including level 0, so with 5 levels each it gives 10 while
        // GetUpgradeCount peaks at 8.
        return maxSpeed.LevelCount + accelTime.LevelCount;
    }
}
