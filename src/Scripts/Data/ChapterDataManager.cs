/*
 * Holds the chapter list, an id lookup and a default chapter index kept in PlayerPrefs. Init must
 * run before the lookups are used. Refresh recomputes completion and then unlock states in list
 * order, and GetMap walks the chapter, mode and map lookups down to one MapData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterDataManager : MonoBehaviour
{

    private const string prefsKey = "SavedChapterIndex";
    private const int baseChapterCount = 1;
    
    private int defaultChapterIndex;

    public ChapterData[] chapters;
    public Dictionary<string, ChapterData> chaptersByID = new Dictionary<string, ChapterData>();

    public void Init()
    {
        // The lower bound of -1 lets a negative stored value mean "no default", which
        // HasDefaultChapter reports; with no key stored, the first chapter is used.
        defaultChapterIndex = Mathf.Clamp(PlayerPrefs.GetInt(prefsKey, 0), -1, chapters.Length - 1);

        foreach (var item in chapters)
        {
            item.Init();
            // Assigned through the indexer, so a repeated id keeps the last chapter.
            chaptersByID[item.id] = item;
        }
    }

    /// <summary>
    /// Recalcula a percentagem de cada chapter e funçao para determinar se cada chapter desbloqueável está desbloqueado
    /// de acordo com a porcentagem e level do jogador.
    /// </summary>
    public void Refresh()
    {
        // All percentages are computed in a first pass because each chapter's unlock below depends
        // on the previous chapter's percentage.
        foreach (ChapterData cap in chapters)
        {
            cap.CalcPercent();
        }

        // Starts at 1, so the first chapter's isUnlocked is never changed here; a chapter needing
        // 60% of the previous one stays locked while that one is at 55%.
        for (int i = 1; i < chapters.Length; i++)
        {
            var target = chapters[i];
            target.isUnlocked = target.unlockable
                && target.IsLevelReqMet(PlayerData.Level)
                && target.IsPreviousCompletionReqMet(chapters[i - 1].percentComplete);
        }
    }

    public int Count
    {
        get
        {
            return chapters.Length;
        }
    }

    public ChapterData this[int index]
    {
        get
        {
            return chapters[index];
        }
        set
        {
            chapters[index] = value;
        }
    }

    public int FindChapterIndex(ChapterData chapter)
    {
        var index = Array.IndexOf(chapters, chapter);
        if (index == -1)
        {
            index = 0;
        }
        return index;
    }

    public bool HasDefaultChapter()
    {
        return defaultChapterIndex >= 0;
    }

    public ChapterData Default
    {
        get
        {
            // Throws when the index is -1; check HasDefaultChapter first.
            return chapters[defaultChapterIndex];
        }
        set
        {
            // A chapter not in the list is stored as index 0, and the choice is written to disk at
            // once.
            defaultChapterIndex = FindChapterIndex(value);
            PlayerPrefs.SetInt(prefsKey, defaultChapterIndex);
            PlayerPrefs.Save();
        }
    }

    public MapData GetMap(string chapterID, GameMode gameMode, string mapID)
    {
        return chaptersByID[chapterID].GetGameMode(gameMode).GetMap(mapID);
    }

    #region trophy stuff

    /// <summary>
    /// Soma a quantidade de troféus de cada chapter
    /// </summary>
    /// <returns></returns>
    public int GetGoldTrophyCount()
    {
        int count = 0;

        for (int i = 0; i < Count; i++)
        {
            count += chapters[i].GetGoldTrophyCount();
        }

        return count;
    }

    #endregion
}
