/*
 * Serializable per-map AI settings. RaceData reads aiCars entries 0 to 2 for its opponent slots.
 */
using UnityEngine;
using System;

[Serializable]
public class MapAIData
{
    public float skill = 1f;
    public float skillModifier = 0f;
    public float nitroFactor = 1f;
    public MapAICarData[] aiCars;
}

[Serializable]
public class MapAICarData
{
    public int upgradeCount = 0;
    public int maxLevel = 1;
}
