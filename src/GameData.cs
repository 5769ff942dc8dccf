/*
 * Static store for level data and player progress, and Init must run before anything else. Init
 * loads the level asset, restores the current and highest passed level from prefs, and builds the
 * chapter ranges. It then resolves the current level and its word list, loads the supply-letter
 * weights, and restores or regenerates the saved progress. Win and GotoNext advance the level and
 * save it.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class GameData
{
    public static List<ChapterInfo> ChapterInfos = new List<ChapterInfo>();

    private static GameVO gameVO;

    public static LevelVO CurrentLevelVo {get; set;}

    public static WordListVO WordListVO { get; private set; }
    public static LevelProgressInfo LevelProgressInfo { get; set; }

    private static int mCurrentLevel;
    public static int CurrentLevel
    {
        get
        {
            return mCurrentLevel;
        }

        set
        {
            mCurrentLevel = value;
        }
    }

    private static int mMaxPassedLevel;
    public static int MaxPassedLevel
    {
        get
        {
            return mMaxPassedLevel;
        }

        set
        {
            mMaxPassedLevel = value;
        }
    }

    public static void Init()
    {
        gameVO = Resources.Load<GameVO>("Levels/GameLevels");

        mCurrentLevel = CPlayerPrefs.GetInt("current_level", 1);
        // A saved level beyond the asset's range is clamped; for example, a saved 120 with 100
        // levels resumes at 100.
        if (mCurrentLevel > gameVO.NumberOfLevels)
        {
            mCurrentLevel = gameVO.NumberOfLevels;
        }
        mMaxPassedLevel = CPlayerPrefs.GetInt("max_passed_level", 0);

        // data parse
        var chapters = gameVO.Chapters;
        if (chapters != null)
        {
            foreach (var ch in chapters)
            {
                var chapterInfo = new ChapterInfo(ch);
                ChapterInfos.Add(chapterInfo);
            }
        }

        // Order matters here: the word list depends on CurrentLevelVo's answer length, so the
        // level record must be resolved first.
        UpdateCurrentLevelInfo();
        TryUpdateWordDictionary();

        GetSupplyLetter();
        LoadProgress();
        // Progress is rebuilt and saved at once when nothing was loaded, when it belongs to
        // another level, or when IncludeCorrectAnswer reports true.
        if (LevelProgressInfo == null || mCurrentLevel != LevelProgressInfo.LevelOrder || LevelProgressInfo.IncludeCorrectAnswer())
        {
            LevelProgressInfo = LevelProgressInfo.GenerateInfo(mCurrentLevel, GameData.CurrentLevelVo);
            SaveProgress();
        }
        
    }

    private static void TryUpdateWordDictionary()
    {
        int answerLength = CurrentLevelVo.Answer.Length;
        // Word lists are stored per answer length, so a five-letter answer loads Levels/words_5.
        // The asset is reloaded only when the length changes.
        if (WordListVO == null || WordListVO.Length != answerLength)
        {
            WordListVO = Resources.Load(string.Format("Levels/words_{0}", answerLength), typeof(WordListVO)) as WordListVO;
        }
    }

    public static void Win(int level)
    {
        if (level > MaxPassedLevel)
        {
            MaxPassedLevel = level;
            CPlayerPrefs.SetInt("max_passed_level", MaxPassedLevel);
            Reg.EventDispatcher.DispatchEvent<int>(AppEventType.MaxPassedLevelChanged, MaxPassedLevel);
        }
        GotoNext();
    }

    private static void GotoNext()
    {
        int next = CurrentLevel + 1;
        // On the last level, next exceeds the count, so the level stays the same and only its
        // progress is regenerated below.
        if (next <= gameVO.NumberOfLevels)
        {
            CurrentLevel = next;
            CPlayerPrefs.SetInt("current_level", next);
            CPlayerPrefs.Save();

            UpdateCurrentLevelInfo();
            TryUpdateWordDictionary();
        }
        LevelProgressInfo = LevelProgressInfo.GenerateInfo(mCurrentLevel, GameData.CurrentLevelVo);
        SaveProgress();
    }

    public static void SaveProgress()
    {
        CacheUtil.Save<LevelProgressInfo>(LevelProgressInfo, "lvlpgr.dat");
    }

    public static void LoadProgress()
    {
        // The flag defaults to true, so the first call only clears it and skips loading. This
        // leaves LevelProgressInfo unset, and Init then regenerates it.
        bool isShouldClear = CPlayerPrefs.GetBool("is_clear_progress_v1", true);
        if (isShouldClear)
        {
            CPlayerPrefs.SetBool("is_clear_progress_v1", false);
            return;
        }
        LevelProgressInfo = CacheUtil.Load<LevelProgressInfo>("lvlpgr.dat");
    }

    private static void UpdateCurrentLevelInfo()
    {
        GameData.CurrentLevelVo = GameData.GetLevelInfoById(mCurrentLevel);
    }

    //give id and find the vo;
    public static LevelVO GetLevelInfoById(int level)
    {
        int chapter = GetChapterByLevel(level);
        // Chapter ids are 1-based indexes into Chapters. The level is found by scanning that
        // chapter for a matching Id, and null is returned when none matches.
        List<LevelVO> lvList = gameVO.Chapters[chapter - 1].Levels;
        foreach (LevelVO lv in lvList)
        {
            if (lv != null)
            {
                if (lv.Id == level)
                {
                    return lv;
                }
            }
        }
        return null;
    }

    public static int GetChapterByLevel(int level)
    {
        foreach (ChapterInfo info in ChapterInfos)
        {
            // Ranges are inclusive at both ends; a level outside every range falls back to chapter
            // 1.
            if (level >= info.startLevel && level <= info.endLevel)
            {
                return info.id;
            }
        }
        return 1;
    }

    public static List<SupplyLetter> SupplyLetters = new List<SupplyLetter>();

    private static void GetSupplyLetter()
    {
        TextAsset file = Resources.Load<TextAsset>("Configs/letters_appear");
        JSONNode tmpJSON = JSON.Parse(file.text);
        SupplyLetters.Clear();
        foreach (JSONNode data in tmpJSON["data"].AsArray)
        {
            var letter = SupplyLetter.ParseInfo(data);
            if (letter != null)
            {
                SupplyLetters.Add(letter);
            }
            
        }
    }

    public static string GetSupplyLetter(string except)
    {
        float sum = 0.0f;
        List<SupplyLetter> ls = new List<SupplyLetter>();
        foreach (var letter in SupplyLetters)
        {
            // Letters are compared in uppercase, so only uppercase characters in except remove a
            // candidate.
            if (!except.Contains(letter.letter.ToUpper()))
            {
                sum += letter.chance;
                ls.Add(letter);
            }
            
        }
        string s = string.Empty;
        // Weighted pick. With weights A 2, B 1, C 1 and except "A", the sum is 2. A draw of r =
        // 1.5 skips B (1.5 >= 1, so r becomes 0.5) and returns C. With no candidates the method
        // returns string.Empty.
        float r = UnityEngine.Random.Range(0, sum);
        foreach (var item in ls)
        {
            if (r < item.chance)
            {
                s = item.letter.ToUpper();
                break;
            }
            r -= item.chance;
        }
        return s;
    }

    public static string GetLevelName(int order)
    {
        // For example, order 7 with level id 42 gives L007_042; the id part is 0 when no level
        // record is set.
        return string.Format("L{0:D3}_{1:D3}", order, CurrentLevelVo != null ? CurrentLevelVo.Id : 0);
    }

    public static bool IsChapterClearLevel(int order)
    {
        // True for multiples of ten from 10 upward, such as 10 and 20, but not for 0 or 15.
        return order >= 10 && order % 10 == 0;
    }

    public static bool IsLastLevel(int order)
    {
        return order >= gameVO.NumberOfLevels;
    }
}
