/*
 * Groups a chapter's game modes, indexes them by mode after Init, and averages their completion
 * into percentComplete. The chapter manager reads the unlock fields through IsLevelReqMet and
 * IsPreviousCompletionReqMet, and the trophy count sums those of the modes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterData : MonoBehaviour
{

    public string id;
    public string displayName;
    public string picName;

    public int percentComplete;

    public bool unlockable;
    public bool isUnlocked;
    public int levelToUnlock;
    public Price costToUnlock;
    public int percentPreviousToUnlock;

    public GameModeData[] gameModes;
    public Dictionary<GameMode, GameModeData> gameModesByType = new Dictionary<GameMode, GameModeData>();

    public void Init()
    {
        foreach (var item in gameModes)
        {
            // Add throws on a repeated mode, so Init must run only once and each mode must appear
            // once.
            gameModesByType.Add(item.mode, item);
            item.Init(this);
        }
    }

    /// <summary>
    /// Recalcula a porcentagem de conclusão de cada modo do chapter
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < gameModes.Length; i++)
        {
            // Updates each mode's percentage but leaves percentComplete unchanged; CalcPercent
            // does both.
            gameModes[i].CalcPercent();
        }
    }

    public void CalcPercent()
    {
        percentComplete = 0;

        for (int i = 0; i < gameModes.Length; i++)
        {
            gameModes[i].CalcPercent();
            percentComplete += gameModes[i].percentComplete;
        }

        // raw percentage / factor * full percentage
        percentComplete = Mathf.RoundToInt((float)percentComplete / (float)gameModesByType.Count);
    }

    public int ModeCount
    {
        get
        {
            return gameModes.Length;
        }
    }

    public bool IsLevelReqMet(int playerLevel)
    {
        // Zero or less means there is no level requirement; the same holds for
        // percentPreviousToUnlock below.
        return levelToUnlock <= 0 || levelToUnlock <= playerLevel;
    }

    public bool IsPreviousCompletionReqMet(int previousCompletion)
    {
        return percentPreviousToUnlock <= 0 || percentPreviousToUnlock <= previousCompletion;
    }

    public GameModeData GetGameMode(GameMode mode)
    {
        return gameModesByType[mode];
    }

    public bool CanUnlockAnyModes(int level)
    {
        bool any = false;

        for (int i = 0; i < ModeCount; i++)
        {
            if(gameModes[i].CanUnlock(level))
            {
                any = true;
            }
        }

        return any;
    }

    #region trophy stuff

    public int GetGoldTrophyCount()
    {
        int count = 0;

        for (int i = 0; i < ModeCount; i++)
        {
            count += gameModes[i].GetGoldTrophyCount();
        }

        return count;
    }

    #endregion
}
