/*
 * Bundles what is needed to spawn and set up one racer's car: prefab, name, hitpoint values,
 * drivetrain and nitro settings, upgrade count and colour, plus the CarData it came from.
 * GameController spawns the prefab by prefabName. Car.Init copies hitpoints and passes on the
 * drivetrain and nitro settings.
 */
using UnityEngine;

public class CarParams
{
    public CarData data;
    public string prefabName;
    public string displayName;
    public int maxHitpoints;
    /// <summary>
    /// Starting hitpoints for the race, kept apart from the maximum.
    /// </summary>
    public int hitpoints;
    public DrivetrainParams dtParams;
    public NitroParams nitroParams;
    public int upgradeCount;
    public Color color;

    public CarParams(CarData data, string prefabName, string displayName, int maxHitpoints, int hitpoints, DrivetrainParams dtParams, NitroParams nitroParams, int upgradeCount, Color color)
    {
        this.data = data;
        this.prefabName = prefabName;
        this.displayName = displayName;
        this.maxHitpoints = maxHitpoints;
        this.hitpoints = hitpoints;
        this.dtParams = dtParams;
        this.nitroParams = nitroParams;
        this.upgradeCount = upgradeCount;
        this.color = color;
    }
}
