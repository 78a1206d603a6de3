using System;
using UnityEngine;

/// <summary>
/// Bonus data for a specific map and game mode.
/// </summary>
[Serializable]
public class MapBonusDataSet
{
    public string bonusSetPrefabName;
    public MapBonusData goldBonus;
    public MapBonusData expBonus;
    public MapBonusData nitroBonus;
    public MapBonusData repairBonus;
}

/// <summary>
/// The amount of one bonus type on a map. It defaults to zero.
/// </summary>
[Serializable]
public class MapBonusData
{
	public MapBonusData ()
	{
		amount = 0;
	}
	
    public int amount;
}
