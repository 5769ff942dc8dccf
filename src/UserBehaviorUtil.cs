/*
 * Sends user-behaviour events (a page, the action on it and the level) to Firebase through
 * FirebaseAnalyticsUtil, only while Reg.isRecordUserBehavior is on.
 */
using SimpleJSON;

public static class UserBehaviorUtil
{
    /// <summary>
    /// With withLevel, the current level's name goes with the event; otherwise no level.
    /// </summary>
    public static void TrackUserBehavior(string page, string clickName, bool withLevel)
    {
        TrackUserBehavior(page, clickName, withLevel ? GameData.GetLevelName(GameData.CurrentLevel) : string.Empty);
    }

    public static void TrackUserBehavior(string page, string clickName, string levelInfo)
    {
        if (!Reg.isRecordUserBehavior)
            return;

        JSONObject extra = new JSONObject();
        extra.Add(FireBaseParamsName.PARAMS_PAGE, page);
        extra.Add(FireBaseParamsName.PARAMS_CLICK_NAME, clickName);
        extra.Add(FireBaseParamsName.PARAMS_LEVEL_INFO, levelInfo);
        FirebaseAnalyticsUtil.SendEvent(FireBaseEventName.EVENT_USER_BEHAVIOR, extra.ToString());
    }
}
