/// <summary>
/// Event name strings for hint use, level wins, free reward videos, reward doubling, level rewards,
/// and ad clicks and impressions.
/// </summary>
public class FbAppEventConstants {
    //使用道具
    public const string EVENT_USE_HINT = "hints";
    //章节完成
    public const string EVENT_LEVEL_WIN = "level_win";
    //广告
    public const string EVENT_FREE_HINT = "free_reward_video";
    public const string EVENT_DOUBLE_REWARD = "double_reward";
    public const string EVENT_LEVEL_REWARD = "level_reward";
    public const string EVENT_AD_CLICKED = "ad_clicked";
    public const string EVENT_AD_IMPRESSION = "ad_impression";
}
