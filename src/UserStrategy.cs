/*
 * Central rule book for per-level decisions and small saved counters: launch and lucky-spin
 * counts, when to show or preload ads, reward amounts, which buttons and tutorial guides appear,
 * and a kept answer for levels 3 and 5. State lives in CPlayerPrefs under the keys below, with
 * launchCount and spinnedCount cached in statics, and every setter calls CPlayerPrefs.Save at
 * once. Reward and ad rules first ask ConfigController for a server trigger (levelReward, chapter,
 * interstial) and fall back to fixed numbers when it is null. The static constructor runs Launch
 * once, the first time any member of the class is touched.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class UserStrategy
{
    /// <summary>
    /// Launch count including the current launch, set by Launch; a value of 1 marks the first
    /// launch.
    /// </summary>
    private static int launchCount;

    /// <summary>
    /// Number of lucky spins so far, loaded from prefs in the static constructor and raised by
    /// MarkSpinned.
    /// </summary>
    private static int spinnedCount;

    private const string PREF_KEY_LAUNCH_COUNT             = "us_launch_count";
    private const string PREF_KEY_FIRST_LAUNCH_TIME        = "us_first_launch_time";
    private const string PREF_KEY_LUCKY_SPINNED            = "us_lucky_spinned";
    private const string PREF_KEY_IS_NOT_SHOW_HINT_DIALOG  = "is_not_show_hint_dialog";

    /// <summary>
    /// This key and the next get the level number appended, so each level keeps its own flag and
    /// word.
    /// </summary>
    private const string PREF_KEY_IS_DONE_DYNAMIC_ANSWER_LEVEL_    = "is_dynamic_answer_level_";                   //and level number at the end.
    private const string PREF_KEY_DYNAMIC_ANSWER_LEVEL_            = "dynamic_kept_answer_level_";                 //and level number at the end.

    private const string PREF_KEY_DONE_CLUES_AREA_GUIDE = "clues_area_guide";
    private const string PREF_KEY_DONE_GUIDE_COLOR_CLICK = "color_click_guide_done";
    private const string PREF_KEY_DONE_GUIDE_COLOR_UNUSEFUL = "unuseful_color_guide_done";

    /// <summary>
    /// Runs before the first use of any static member, so IsFirstLaunch and IsFirstLuckySpin see
    /// loaded values without an explicit init call.
    /// </summary>
    static UserStrategy()
    {
        Launch();
        spinnedCount = CPlayerPrefs.GetInt(PREF_KEY_LUCKY_SPINNED, 0);
    }

    public static bool IsFirstLaunch()
    {
        return launchCount <= 1;
    }

    public static bool IsFirstLuckySpin()
    {
        return spinnedCount == 0;
    }

    #region level clear animation

    public static int CalculateAnimCoinsFinishPage(int coins)
    {
        // Clamps into 5..20: 30 coins animate as 20, 2 as 5, and 12 stays 12.
        return Mathf.Max(Mathf.Min(coins, 20), 5);
    }

    public static int CalculateAnimDiamond(int diamond)
    {
        // Clamps into 3..8: 1 becomes 3 and 10 becomes 8.
        return Mathf.Min(Mathf.Max(diamond, 3), 8);
    }

    #endregion

    #region lucky spin times

    public static void MarkSpinned()
    {
        spinnedCount++;
        // Saved right away, so quitting after a spin still counts it.
        CPlayerPrefs.SetInt(PREF_KEY_LUCKY_SPINNED, spinnedCount);
        CPlayerPrefs.Save();
    }

    #endregion

    #region launch times & time

    /// <summary>
    /// Reads the saved count, adds one and writes it back, so every call counts as a launch,
    /// including calls made after the static constructor. Only the call that produces a count of 1
    /// stores the launch time, as DateTime ticks.
    /// </summary>
    public static void Launch()
    {
        launchCount = CPlayerPrefs.GetInt(PREF_KEY_LAUNCH_COUNT, 0) + 1;

        if (launchCount == 1)
        {
            CPlayerPrefs.SetString(PREF_KEY_FIRST_LAUNCH_TIME, DateTime.Now.Ticks.ToString());
        }

        CPlayerPrefs.SetInt(PREF_KEY_LAUNCH_COUNT, launchCount);
        CPlayerPrefs.Save();
    }

    public static DateTime GetFirstLaunchTime()
    {
        // Launch stores the ticks as a decimal string; with no stored value the current time is
        // returned instead.
        string str = CPlayerPrefs.GetString(PREF_KEY_FIRST_LAUNCH_TIME, null);
        if (string.IsNullOrEmpty(str))
        {
            return DateTime.Now;
        }
        else
        {
            long timeStamp = Convert.ToInt64(str);
            return new DateTime(timeStamp);
        }
    }

    #endregion

    #region ads strategy

    /// <summary>
    /// With the levelReward trigger present, ads show only above level 10 and when level % 10
    /// matches an entry of that trigger's array. Otherwise, from level 10 on, ads show when the
    /// last digit is 2, 4 or 7: 12, 14 and 17 show, while 10 and 15 do not.
    /// </summary>
    public static bool ShouldShowLevelClearAd(int level)
    {
        if (IsControlByServer())
        {
            return level > 10 && ShouldShowLevelRewardAdByServer(level);
        }
        if (level < 10)
        {
            return false;
        }
        int lastNum = level % 10;
        return lastNum == 2 || lastNum == 4 || lastNum == 7;
    }

    public static int GetLevelClearRewardCount()
    {
        // Uses the levelReward trigger's watch_ad_bonus field, or 25 when that trigger is absent.
        if (ConfigController.GetTrigger("levelReward") != null)
        {
            var trigger = ConfigController.GetTrigger("levelReward");
            return trigger != null ? trigger["watch_ad_bonus"].AsInt : 25;
        }
        else
            return 25;
    }

    public static bool IsChapterEnd(int level)
    {
        // Chapters are ten levels long: 10, 20 and 30 end a chapter, while 0 does not.
        return level >= 10 && level % 10 == 0;
    }

    public static int GetChapterClearRewardCount()
    {
        if (ConfigController.GetTrigger("chapter") != null)
        {
            var trigger = ConfigController.GetTrigger("chapter");
            return trigger != null ? trigger["clear_reward"].AsInt : 16;
        }
        else
            return 16;
    }

    /// <summary>
    /// Uses chapter_multiple from the levelReward trigger, or 2 when that trigger is absent.
    /// </summary>
    public static int GetChapterRewardMultiple()
    {
        if (ConfigController.GetTrigger("levelReward") != null)
        {
            var trigger = ConfigController.GetTrigger("levelReward");
            return trigger != null ? trigger["chapter_multiple"].AsInt : 3;
        }
        else
            return 2;
    }

    /// <summary>
    /// Preloads around chapter ends: true for 9 and 10, then for any level ending in 9 or 0, such
    /// as 19, 20, 29 and 30; false for 1 to 8 and 11 to 18.
    /// </summary>
    public static bool ShouldLoadChapterClearAd(int level)
    {
        if (level <= 10)
        {
            return level > 8;
        }
        return level % 10 > 8 || level % 10 == 0;
    }

    private static bool IsControlByServer()
    {
        return ConfigController.GetTrigger("levelReward") != null;
    }

    /// <summary>
    /// Reads the levelReward trigger as an array of last digits. Any exception while casting or
    /// reading it is caught and leaves the result false.
    /// </summary>
    private static bool ShouldShowLevelRewardAdByServer(int level)
    {
        bool result = false;
        try
        {
            JSONArray arr = (JSONArray)(ConfigController.GetTrigger("levelReward"));

            if (arr != null)
            {
                foreach (var item in arr)
                {
                    JSONNode info = (JSONNode)item;
                    // For example, an array [2, 5] matches levels 12, 15, 22 and 25.
                    if (level % 10 == info.AsInt)
                    {
                        result = true;
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {

        }
        return result;
    }

    /// <summary>
    /// When the interval switch from config is 1 or more, the time-interval check in CPlayerPrefs
    /// must pass first; after that, the level-based multiple table decides.
    /// </summary>
    public static bool ShouldShowInterstialAd(int level)
    {
        Reg.PlatformAPI.PrintLog(ConfigController.GetInterstialIntervalEnable().ToString());
        if (ConfigController.GetInterstialIntervalEnable() >= 1)
        {
            if (!CPlayerPrefs.IsOverInterstialInterval())
            {
                return false;
            }
        }
        var result = GetInterstialTimesMultiple();
        return ShouldShowInterstialAdByLevel(level, result);
    }

    /// <summary>
    /// Builds (level, times) brackets from the interstial trigger's multiple array, skipping null
    /// entries. Without the trigger it uses three defaults: up to level 20 every 50th level, up to
    /// 80 every 3rd, up to 1000 every level.
    /// </summary>
    private static List<AdMultipleInfo> GetInterstialTimesMultiple()
    {
        JSONNode trigger = ConfigController.GetTrigger("interstial");
        if (trigger != null)
        {
            List<AdMultipleInfo> result = new List<AdMultipleInfo>();
            JSONArray multiple = trigger["multiple"].AsArray;
            for (var i = 0; i < multiple.Count; i++)
            {
                JSONNode mul = multiple[i];
                if (mul != null)
                {
                    result.Add(new AdMultipleInfo() { level = mul["level"].AsInt, times = mul["times"].AsInt });
                }
            }
            return result;
        }
        else
        {
            List<AdMultipleInfo> result = new List<AdMultipleInfo>() { new AdMultipleInfo() { level = 20, times = 50 }, new AdMultipleInfo() { level = 80, times = 3 }, new AdMultipleInfo() { level = 1000, times = 1 } };
            return result;
        }
    }

    private static bool ShouldShowInterstialAdByLevel(int level, List<AdMultipleInfo> result)
    {
        Reg.PlatformAPI.PrintLog(result.ToString());
        if (result == null || result.Count == 0)
        {
            return false;
        }
        // Sorts the list in place by level, ascending, so the first bracket whose bound is at
        // least the current level decides.
        result.Sort((AdMultipleInfo x, AdMultipleInfo y) => x.level.CompareTo(y.level));
        foreach (var item in result)
        {
            if (level <= item.level)
            {
                Reg.PlatformAPI.PrintLog(level + "," + item.times + "," + level % item.times);
                // With the default table, level 60 falls in the 80 bracket and 60 % 3 = 0, so the
                // ad shows; level 61 does not. Level 150 uses times 1 and always shows. Levels
                // above 1000 match no bracket and return false.
                return level % item.times == 0;
            }
        }
        return false;
    }

    #endregion

    #region business strategy

    /// <summary>
    /// 在关卡1、3不显示Shuffle按钮
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShouldShowShuffleBtn(int level)
    {
        // Hidden for levels 3 and below.
        return level > 3;
    }
    /// <summary>
    /// 在关卡1、3不显示Hint按钮
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShouldShowHintBtn(int level)
    {
        return level > 3;
    }
    /// <summary>
    /// 在关卡1、3不显示免费Hint按钮
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShouldShowFreeHintBtn(int level)
    {
        return level > 3;
    }
    /// <summary>
    /// 在关卡11不能使用shuffle功能
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShouldShuffle(int level)
    {
        // Level 11 is the only level where shuffling is turned off.
        return level != 11;
    }

    /// <summary>
    /// 在关卡3不展示幸运转盘按钮
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShouldShowLuckySpinBtn(int level)
    {
        // Only level 3 hides the lucky spin button.
        return level != 3;
    }

    /// <summary>
    /// 在关卡3不显示规则按钮
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static bool ShouldShowHowToPlayBtn(int level)
    {
        return level > 3;
    }

    /// <summary>
    /// True only for levels 1 and 3.
    /// </summary>
    public static bool IsGuideInOperationZone(int level)
    {
        return level == 1 || level == 3;
    }

    public static bool IsGuideInHowPlay(int level)
    {
        // Needs level 4 or higher and a finished color click guide; ShouldShowColorClickGuide
        // reads only the done flag, whatever the level.
        return (level >= 4) && (!ShouldShowColorClickGuide(level));
    }
    #region Rate US触发点

    public static bool IsShowRateUs(int order)
    {
        // Only order values 22, 51 and 101 trigger the rate prompt.
        return order == 51 || order == 22 || order == 101;
    }

    #endregion

    #endregion

    public static bool IsDynamicAnswer(int level)
    {
        return false;   //发现对于某些关卡来说该功能会产生不良影响，暂时这么处理。
    }

    /// <summary>
    /// 进入游戏时还未通关有这个动态问题的关卡调用，表明已经进入该关卡
    /// </summary>
    /// <param name="level"></param>
    public static void DoneDynamicAnswer(int level)
    {
        CPlayerPrefs.SetBool(PREF_KEY_IS_DONE_DYNAMIC_ANSWER_LEVEL_ + level, true);
        CPlayerPrefs.Save();
    }

    /// <summary>
    /// On first entry, the preset answer for level 3 or 5 is swapped for its partner word: "car"
    /// (any case) becomes "ARC" and anything else becomes "CAR". The result is stored for the
    /// level. Other levels return current unchanged but still store it. Only DoneDynamicAnswer sets
    /// the done flag, so until it runs, each call recomputes and overwrites the stored word.
    /// </summary>
    public static string GetDynamicAnswer(int level, string current)
    {
        string result = current;
        if (!CPlayerPrefs.GetBool(PREF_KEY_IS_DONE_DYNAMIC_ANSWER_LEVEL_ + level, false))     //首次进入关卡，保存对应的数据
        {
            if (level == 3)
            {
                result = StringUtil.IsEqualToIgnoreCase(current, "CAR") ? "ARC" : "CAR";
            }
            if (level == 5)
            {
                result = StringUtil.IsEqualToIgnoreCase(current, "TEA") ? "EAT" : "TEA";
            }
            CPlayerPrefs.SetString(PREF_KEY_DYNAMIC_ANSWER_LEVEL_ + level, result);
            CPlayerPrefs.Save();
        }
        else                                                                    //不是第一次进入，取出之前保存的数据
        {
            // After DoneDynamicAnswer, levels 3 and 5 return the stored word, which is null if
            // none was stored.
            if (level == 3 || level == 5)
            {
                result = CPlayerPrefs.GetString(PREF_KEY_DYNAMIC_ANSWER_LEVEL_ + level, null);
            }
        }
        return result;
    }

    /************浏览线索区域指引 start**************/
    public static bool ShouldShowCluesAreaGuide(int level, UserAnswerState answerState)
    {
        // Only level 3, and only until DoneCluesAreaGuide sets the flag; answerState does not
        // change the result.
        return level == 3 && !CPlayerPrefs.GetBool(PREF_KEY_DONE_CLUES_AREA_GUIDE, false);
    }

    public static bool ShouldShowColorClickGuide(int level)
    {
        // Depends only on the done flag, never on level.
        return !CPlayerPrefs.GetBool(PREF_KEY_DONE_GUIDE_COLOR_CLICK, false);
    }
    public static void DoneCluesAreaGuide()
    {
        CPlayerPrefs.SetBool(PREF_KEY_DONE_CLUES_AREA_GUIDE, true);
        CPlayerPrefs.Save();
    }

    public static void DoneColorClickGuide()
    {
        CPlayerPrefs.SetBool(PREF_KEY_DONE_GUIDE_COLOR_CLICK, true);
        CPlayerPrefs.Save();
    }
    /*************浏览线索区域指引 end************/


    /// <summary>
    /// 获取通过该关卡可以获得的钻石数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int GetRewardDiamondsByLevel(int level)
    {
        if (UserStrategy.IsChapterEnd(level))           //章节结束奖励钻石数量不同
        {
            return UserStrategy.GetChapterClearRewardCount();
        }
        // Other levels pay one diamond per answer letter, so a 5-letter answer gives 5, while
        // level 20 gives the chapter clear reward (16 by default).
        var levelVO = GameData.GetLevelInfoById(level);
        return levelVO.LengthOfAnswer;
    }

    /// <summary>
    /// 获取当前关卡可以获得的钻石数
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentLevelRewardDiamonds()
    {
        return GameData.CurrentLevel == 1 ? 60 : GetRewardDiamondsByLevel(GameData.CurrentLevel);              //first level value is 60.
    }

    public static bool ShouldShowEscapeAnim()
    {
        // Shown from level 200 on, for as long as the pref_key_escaped flag is false.
        return (!CPlayerPrefs.GetBool("pref_key_escaped", false)) && (GameData.CurrentLevel >= 200);
    }
}
