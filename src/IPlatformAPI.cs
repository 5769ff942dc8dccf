/*
 * Contract for the native platform services the game calls into. It covers analytics through
 * several channels: generic events, real-time events, Firebase events with a JSON parameter
 * string, and app events. It also covers ad-free status and SKU pricing for purchases, sharing,
 * rating and contact actions, remote config, toasts, logs and haptics. Finally, it exposes
 * notification settings, flags saying which reminder notification opened the app, and recorders
 * for level progress and the current play state.
 */
using UnityEngine;

public interface IPlatformAPI
{
    void Initialize();
    void ReportEvent(string category,string action,string label);

    void ReportRealTimeEvent(string category, string action, string label);

    bool IsAdFreeUser();

    bool IsNoAdsPriceSku(string sku);
    string GetSkuPrice(string sku);

    void BuyCoin(string sku);

    void ContactUs();

    void ShareApp();

    void RateUs();

    string GetAppName();
    string GetVersionName();

    string GetConfigString(bool force);

    void ShowToast(string msg);

    void PrintLog(string msg);

    void PerformHapticFeedback();
    void ReportEventByFireBase(string eventName, string paramsJson);

    void RecordFbAppEvent(string name);

    bool IsNotificationOn();
    void SetIsNotificationOn(bool isOn);

    bool ShouldOpenWordPage();

    bool IsFromHintVideoNotify();
    bool IsFromThreestarNotify();
    bool IsFromLoginRewardNotify();
    bool IsFromChallengeNotify();
    bool IsFromPlayAgainNotify();
    bool IsFromUnlockNextChapterNotify();

    int GetRecommendLevel();
    void RecordMaxLevelCount(int count);
    void RecordPassedLevelInfos(string info);

    void RecordNone3StarPassedLevel(int level);
    void RecordMaxPassedLevel(int level);

    void ResetCurLevelRetryTimes();
    void RecordCurLevelFailureTimes();

    void ReportFirstOperationFromNtf();
    void RecordCurrentStatus(int wrong, int illegal, int hint, int balance, int level, string answer, string letters, int nextUnLockToolLevel, string nextUnLockToolName);
    string GetTestUserGroup(string testId);
}
