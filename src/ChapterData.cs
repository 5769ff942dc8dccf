/*
 * Builds a ChapterInfo from a serialized chapter record, keeping its level ids in order, the first
 * and last ids, and a prefixed display name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterInfo
{
    public int id;
    string name;
    public int unlockNextChapterStarNum;
    public List<int> levels;
    public int startLevel;
    public int endLevel;

    public ChapterInfo(ChapterVO chapterVo)
    {
        id = chapterVo.Index;
        name = chapterVo.Name;
        // Levels needs at least one entry, or this indexing throws.
        startLevel = chapterVo.Levels[0].Id;
        endLevel = chapterVo.Levels[chapterVo.Levels.Count - 1].Id;
        levels = new List<int>();
        foreach (var level in chapterVo.Levels)
        {
            levels.Add(level.Id);
        }
    }

    public string Name
    {
        get { return "chapter " + name; }
    }

    public int LevelCount
    {
        get { return levels.Count; }
    }

    public int StartLevelId
    {
        get { return levels[0]; }
    }

    public int UnlockNextChapterStarNum
    {
        get { return unlockNextChapterStarNum; }
    }

    /// <summary>
    /// Assumes consecutive ids: levels 5, 6, 7 give 5 + 3 - 1 = 7, but gaps make this differ from
    /// endLevel.
    /// </summary>
    public int GetLastLevel()
    {
        return startLevel + LevelCount - 1;
    }
}

[Serializable]
public class ChapterVO
{
    public string Name;
    public int Index;

    public List<LevelVO> Levels;
}
