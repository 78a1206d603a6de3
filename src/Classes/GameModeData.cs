/*
 * Holds one game mode of a chapter: its maps, unlock state and progress, kept as a single string
 * in PlayerPrefs. Init links each map back to this object, indexes it by id, then calls Load, so
 * the parent chapter and every map must be set before any save or load. Save rebuilds the whole
 * string from every map's AppendSaveTo. MapData.Save routes through it, so any change to one map
 * rewrites the entire mode record. Load splits the same string and hands each map its piece.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameModeData : MonoBehaviour
{
    /// <summary>
    /// ';' separates mode-level fields, while map pieces use '.', so the two levels can share one
    /// string without clashing.
    /// </summary>
    private const char separator = ';';
    private const int saveVersion = 1;

    [HideInInspector]
    public ChapterData parent;

    public GameMode mode;
    public int percentComplete;
    public string modeNameOverride;
    public bool unlockable;
    public bool isUnlocked;
    public int levelToUnlock;
    public Price costToUnlock;
    public MapData[] maps;
    public bool isNew = false;

    /// <summary>
    /// MapData by ID
    /// </summary>
    public Dictionary<string, MapData> mapsByID = new Dictionary<string, MapData>();

    /// <summary>
    /// Call once: Dictionary.Add throws on a second map with the same id, and also when Init runs
    /// twice.
    /// </summary>
    public void Init(ChapterData parent)
    {
        this.parent = parent;

        foreach (var map in maps)
        {
            mapsByID.Add(map.id, map);
            map.Init(this);
        }

        // Load must come after the loop because it resolves saved entries through mapsByID and
        // reaches maps whose parent is already set.
        Load();
    }

    public int MapCount
    {
        get
        {
            return maps.Length;
        }
    }

    /// <summary>
    /// isNew is set here but is not part of the saved string, so only isUnlocked survives a
    /// restart.
    /// </summary>
    public void Unlock()
    {
        isUnlocked = true;
        isNew = true;
        Save();
    }

    public bool CanUnlock(int level)
    {
        // The threshold is inclusive: levelToUnlock 5 with level 5 gives true. Once the mode is
        // unlocked this is always false.
        return !isUnlocked && levelToUnlock <= level;
    }

    public void SetNotNew()
    {
        isNew = false;
    }

    /// <summary>
    /// Calculates the average completion of all maps in this game mode.
    /// </summary>
    public void CalcPercent()
    {
        // Sums each map's 0 to 100 completion, then averages with rounding: maps at 100, 50 and 25
        // sum to 175, and 175 / 3 = 58.33 is stored as 58.
        percentComplete = 0;
        foreach (var map in maps)
        {
            percentComplete += map.CompletionPercent;
        }
        percentComplete = Mathf.RoundToInt((float)percentComplete / (float)maps.Length);
    }

    /// <summary>
    /// Saves players progress in this game mode.
    /// </summary>
    public void Save()
    {
        CalcPercent();

        var builder = new StringBuilder();
        // Layout: version;unlock;mapId;mapData;mapId;mapData and so on, with one id/data pair per
        // map in array order.
        builder.Append(saveVersion).Append(separator);
        builder.Append(isUnlocked.ToBit());

        foreach (var map in maps)
        {
            builder.Append(separator).Append(map.id).Append(separator);
            map.AppendSaveTo(builder);
        }

        //Push game mode data to preferences
        PlayerPrefs.SetString(GetPrefsKey(), builder.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Load players progress in this game mode.
    /// </summary>
    public void Load()
    {
        // Any exception while parsing ends the load silently. Maps already loaded keep their new
        // values and the rest keep their current ones.
        try
        {
            //Try to load game mode data from preferences
            var gameModeString = PlayerPrefs.GetString(GetPrefsKey());
            if (!string.IsNullOrEmpty(gameModeString))
            {
                var dataPieces = gameModeString.Split(separator);
                var loadVersion = int.Parse(dataPieces[0]);

                // Only the exact piece "1" counts as unlocked.
                isUnlocked = dataPieces[1] == "1";
                //Iterate map data
                for (int i = 2; i < dataPieces.Length; i += 2)
                {
                    if (mapsByID.ContainsKey(dataPieces[i]))
                        mapsByID[dataPieces[i]].Load(dataPieces[i + 1], loadVersion);
                }

                // Recomputed because each map's goal.Load has changed its completion.
                CalcPercent();
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Return the numeric ID of this gameMode.
    /// </summary>
    public string GetID()
    {
        // The enum's underlying integer as text, so a mode whose value is 3 yields "3".
        return ((int)mode).ToString();
    }

    /// <summary>
    /// Gets the display name for this game mode.
    /// </summary>
    public string GetDisplayName()
    {
        var displayName = string.Empty;

        // A non-empty override wins. Otherwise the name comes from mode, and a mode not listed
        // below yields an empty string.
        if (string.IsNullOrEmpty(modeNameOverride))
            switch (mode)
            {
                case GameMode.Classic:
                    displayName = "Classic";
                    break;

                case GameMode.Duel:
                    displayName = "Duel";
                    break;

                case GameMode.Destruction:
                    displayName = "Destruction";
                    break;

                case GameMode.Checkpoints:
                    displayName = "Checkpoints";
                    break;

                case GameMode.Elimination:
                    displayName = "Elimination";
                    break;
            }
        else
        {
            displayName = modeNameOverride;
        }

        return displayName;
    }

    /// <summary>
    /// Generates unique PlayerPrefs Key
    /// </summary>
    private string GetPrefsKey()
    {
        // Combines the chapter id and the numeric mode id, so chapter id 2 with mode value 3 gives
        // "ch2g3" and each mode of each chapter gets its own entry.
        return "ch" + parent.id + "g" + GetID();
    }

    public MapData GetMap(string id)
    {
        // Dictionary indexer: an unknown id throws KeyNotFoundException.
        return mapsByID[id];
    }

    public int GetGoldTrophyCount()
    {
        var count = 0;
        // A map counts when its goal's trophy is Gold, which depends on its first goal step being
        // completed.
        for (int i = 0; i < MapCount; i++)
        {
            if (maps[i].IsGoldTrophyAcquired())
                count++;
        }
        return count;
    }
}
