/// <summary>
/// String constants naming screens (PageName) and the user actions reported on them
/// (PageEventName), covering the home, game, level-clear, lucky spin, settings, guide and dialog
/// pages. Because they are const, each value is copied into every referencing site at compile time.
/// Consumers see the values, not the member names, so editing a value changes the recorded name
/// while renaming a member does not.
/// </summary>
public static class PageName
{
    public const string PAGE_MERGE = "merge";
    public const string PAGE_GAME = "game";
    public const string PAGE_LEVEL_CLEAR = "level_clear";
    public const string PAGE_SETTING = "setting";
    public const string PAGE_LUCKY_SPIN = "lucky_spin";
    public const string PAGE_QUIT_DIALOG = "quit_dialog";
    public const string PAGE_RATE_DIALOG = "rate_dialog";
    public const string PAGE_HOME = "home";
    public const string PAGE_GUIDE = "guide";
    public const string PAGE_NOT_ENOUGH_DIAMOND = "not_enough_diamond";

}

public static class PageEventName
{
    /// <summary>
    /// Home and game-screen actions, from starting play through the hint, shuffle and back-key
    /// controls.
    /// </summary>
    public const string EVENT_PLAY = "play";
    public const string EVENT_CLICK_PENGUIN = "click_penguin";
    public const string EVENT_CARD_LIST = "card_list";
    public const string EVENT_TRAVEL = "travel";
    public const string EVENT_TRAVEL_BACK = "travel_back";
    /// <summary>
    /// Shares the value "setting" with PageName.PAGE_SETTING, so the string alone does not tell the
    /// page from the action.
    /// </summary>
    public const string EVENT_SETTING = "setting";
    public const string EVENT_PAUSE = "pause";
    public const string EVENT_COIN_SHOP = "coin_shop";
    public const string EVENT_HOW_TO_PLAY = "how_to_play";
    public const string EVENT_FREE_HINT = "free_hint";
    public const string EVENT_LUCK_SPIN = "luck_spin";
    public const string EVENT_USE_HINT = "use_hint";
    public const string EVENT_SHUFFLE = "shuffle";
    public const string EVENT_BACK_KEY = "back_key";
    public const string EVENT_BACK_SPACE = "back_space";
    public const string EVENT_TAP_CLUE = "tap_clue";

    // 对应三个tips:clue,yellow,green
    public const string EVENT_CLUE_TIP = "done_clue_tip";
    public const string EVENT_YELLOW_TIP = "done_yellow_tip";
    public const string EVENT_GREEN_TIP = "done_green_tip";
    /// <summary>
    /// Completes the tip set alongside the three single tips above, for when the whole rule tip is
    /// done.
    /// </summary>
    public const string EVENT_WHOLE_RULE_TIP = "done_whole_rule_tip";

    public const string EVENT_TAP_TO_STOP = "tap_to_stop";
    public const string EVENT_CLAIM = "claim";

    public const string EVENT_BACK_HOME = "back_home";
    public const string EVENT_PLAY_ON = "play_on";
    public const string EVENT_WATCH_VIDEO = "watch_video";
    public const string EVENT_NO_THXS = "no_thxs";
    public const string EVENT_CONTINUE = "continue";
    public const string EVENT_NEXT_LEVEL = "next_level"; //next level popup
    public const string EVENT_INTERTITIAL_SHOW = "intertitial_show";

    public const string EVENT_RATE = "rate";
    public const string EVENT_SUBMIT = "submit";

    public const string EVENT_MUSIC_ON = "music_on";
    public const string EVENT_MUSIC_OFF = "music_off";
    public const string EVENT_SOUND_ON = "sound_on";
    public const string EVENT_SOUND_OFF = "sound_off";
    /// <summary>
    /// Its value is "quit", which differs from the member name.
    /// </summary>
    public const string EVENT_QUIT_GAME = "quit";
    public const string EVENT_CONTACT = "contact";
    public const string EVENT_SHARE = "share";
    public const string EVENT_RATE_US = "rate_us";

    public const string EVENT_CLOSE = "close";
}
