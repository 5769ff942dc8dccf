/*
 * String keys for persisted player data: level progress, guide completion, coin, diamond and hint
 * balances, first play, sound options and interstitial timing. Each string identifies one stored
 * entry. Changing a value means data saved under the old string is no longer reached through that
 * key.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public static class PrefKeys
{
    public const string CURRENT_LEVEL = "current_level";
    public const string MAX_PASSED_LEVEL = "max_passed_level";
    public const string IS_ALL_GUIDES_COMPLETED = "all_guides_completed_v10";
    public const string USER_COIN_COUNT = "user_coin_count";
    public const string USER_DIAMOND_COUNT = "user_diamond_count";
    public const string IS_GUIDE_RATEUS = "is_guide_rateus";
    public const string USER_HINT_COUNT = "user_hint_count";
    public const string PREF_KEY_IS_FIRST_PLAY = "is_first_play";
    public const string OPTIONS_BG_MUSIC_ON = "options_bg_muisc_on";
    public const string OPTIONS_BUTTON_SOUND_ON = "options_button_sound_on";

    public const string IS_CLEAR_LAST_VERSION_PROGRESS = "is_clear_progress_v1";

    public const string LAST_SHOW_INTERSTIAL_TIME = "last_show_interstial_time";

    public const string PREF_KEY_ESCAPED = "pref_key_escaped";

}
