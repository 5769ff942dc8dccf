/*
 * Implements the platform interface on Android by turning each call into a static call on one of
 * five Java classes. Initialize must run first, because it looks up those classes, and until it
 * does every field is null. Each method checks only the class it needs, so a missing class never
 * throws. Actions are then skipped, and queries fall back to a fixed default. Those defaults are
 * false for yes/no questions, null for strings, 0 for the recommended level, a fixed app name, and
 * Unity's own version string.
 */
using System;
using UnityEngine;

public class AndroidAPI : IPlatformAPI
{
	/// <summary>
	/// Any of these fields may be null: the activity class handles purchases, app info, sharing,
	/// rating, toasts and most level tracking.
	/// </summary>
	private AndroidJavaClass activityClass;
	private AndroidJavaClass analyticsHelperClass;
	private AndroidJavaClass firebaseAnalyticsHelperClass;
	private AndroidJavaClass adBridgeClass;
	private AndroidJavaClass userNotificationManagerClass;

	#region implemented abstract members of IPlatformAPI

	public void Initialize()
	{
		// The classes are built in order inside one try, so if one lookup throws, it and every
		// later field stay null while the earlier ones remain usable.
		try
		{
			activityClass = new AndroidJavaClass("com.word.game.addictive.puzzle.words.story.UnityPlayerActivity");
			analyticsHelperClass = new AndroidJavaClass("com.word.game.addictive.puzzle.words.story.analytics.AnalyticsHelper");
			firebaseAnalyticsHelperClass = new AndroidJavaClass("com.word.game.addictive.puzzle.words.story.analytics.FirebaseAnalyticsHelper");
			adBridgeClass = new AndroidJavaClass("com.word.game.addictive.puzzle.words.story.adbridge.UnityAdBridge");
			userNotificationManagerClass = new AndroidJavaClass("com.word.game.addictive.puzzle.words.story.notification.UserNotificationManager");
		}
		catch (Exception)
		{
			Debug.Log("API initialize failed!");
		}
	}

	public void ReportEvent(string category, string action, string label)
	{
		if(analyticsHelperClass != null)
			analyticsHelperClass.CallStatic("sendEvents", category, action, label);
	}

	public void ReportRealTimeEvent(string category, string action, string label)
	{
		if(analyticsHelperClass != null)
			analyticsHelperClass.CallStatic("sendRealTimeEvents", category, action, label);
	}

	/// <summary>
	/// Asks the native activity whether ad removal is unlocked; without the activity the user
	/// counts as not ad-free, so ads stay enabled.
	/// </summary>
	public bool IsAdFreeUser()
	{
		return activityClass != null && activityClass.CallStatic<bool>("getRemoveAdsUnlocked");
	}

	public bool IsNoAdsPriceSku(string sku)
	{
		return activityClass != null && activityClass.CallStatic<bool>("isNoAdsPriceSku", sku);
	}

	public string GetSkuPrice(string sku)
	{
		return activityClass == null ? null : activityClass.CallStatic<string>("getSkuPrice", sku);
	}

	public void BuyCoin(string sku)
	{
		if (activityClass != null)
			activityClass.CallStatic("buyCoins", sku);
	}

	public void ContactUs()
	{
		if (activityClass != null)
			activityClass.CallStatic("sendFeedback");
	}

	public void ShareApp()
	{
		if (activityClass != null)
			activityClass.CallStatic("shareApp");
	}

	public void RateUs()
	{
		if (activityClass != null)
			activityClass.CallStatic("rateUs");
	}

	public string GetAppName()
	{
		// Falls back to a fixed name when the native activity is unavailable, so callers always
		// get a non-null string.
		return activityClass == null ? "Word Spaceship" : activityClass.CallStatic<string>("getAppName");
	}

	public string GetVersionName ()
	{
		// Off the native path this falls back to Unity's Application.version.
		return activityClass == null ? Application.version : activityClass.CallStatic<string>("getVersionName");
	}

	public string GetConfigString(bool force)
	{
		if (activityClass == null)
			return null;
		
		// Sends eleven strings, all empty except the current level, the diamond count and the
		// force flag. For example, level 12 with 300 diamonds and force true sends "", "12",
		// "300", then seven empty strings, then "True".
		return activityClass.CallStatic<string> ("getConfigString",
			string.Empty,
			GameData.CurrentLevel.ToString (),
			CurrencyManager.DiamondCount.ToString (),
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			force.ToString ());
	}

	public void ShowToast (string msg)
	{
		if (activityClass != null)
			activityClass.CallStatic ("showToast", msg);
	}

	public void PrintLog(string msg)
	{
		// Log text goes through the ad bridge class, not the activity, so it depends on that
		// lookup succeeding.
		if(adBridgeClass != null)
			adBridgeClass.CallStatic("logMsg", msg);
	}

	public void PerformHapticFeedback()
	{
		if(activityClass != null)
			activityClass.CallStatic("performHapticFeedback");
	}

	public void ReportEventByFireBase(string eventName, string paramsJson)
	{
		if (firebaseAnalyticsHelperClass != null)
			firebaseAnalyticsHelperClass.CallStatic("sendEvent", eventName, paramsJson);
	}

	public void RecordFbAppEvent(string name)
	{
		if (activityClass == null)
			return;

		activityClass.CallStatic("logEvent", name);
	}

	public bool IsNotificationOn()
	{
		// Unlike the other queries, this one defaults to true, so notifications count as on when
		// the manager class is missing.
		return userNotificationManagerClass == null || userNotificationManagerClass.CallStatic<bool>("isNotificationOn");
	}

	public void SetIsNotificationOn(bool isOn)
	{
		// The flag is passed to Java as the integer 1 or 0, not as a boolean.
		if (userNotificationManagerClass != null)
			userNotificationManagerClass.CallStatic("setIsNotificationOn", isOn ? 1 : 0);
	}

	public bool ShouldOpenWordPage()
	{
		return userNotificationManagerClass != null && userNotificationManagerClass.CallStatic<bool>("shouldOpenWordPage");
	}

	public bool IsFromHintVideoNotify()
	{
		return activityClass != null && activityClass.CallStatic<bool>("isHintVideoNotify");
	}

	public bool IsFromThreestarNotify()
	{
		// Checks the game-play notification flag; GetRecommendLevel reads the level carried by
		// that same notification.
		return activityClass != null && activityClass.CallStatic<bool>("isGamePlayNotify");
	}

	public bool IsFromLoginRewardNotify()
	{
		return activityClass != null && activityClass.CallStatic<bool>("isLoginRewardNotify");
	}

	public bool IsFromChallengeNotify()
	{
		return activityClass != null && activityClass.CallStatic<bool>("isChallengeNotify");
	}

	public bool IsFromPlayAgainNotify()
	{
		return activityClass != null && activityClass.CallStatic<bool>("isPlayAgainNotify");
	}

	public bool IsFromUnlockNextChapterNotify()
	{
		return activityClass != null && activityClass.CallStatic<bool>("isUnlockNextChapterNotify");
	}

	public int GetRecommendLevel()
	{
		// Returns 0 when the activity is unavailable, so callers should treat 0 as no
		// recommendation.
		return activityClass == null ? 0 : activityClass.CallStatic<int>("getLevelFromGamePlayNotify");
	}


	public void RecordMaxLevelCount(int count) 
	{
		if (activityClass != null)
			activityClass.CallStatic("recordMaxLevelCount", count);
	}

	public void RecordPassedLevelInfos(string info)
	{
		if (activityClass != null)
			activityClass.CallStatic("recordPassedLevelInfos", info);
	}

	public void RecordNone3StarPassedLevel(int level)
	{
		if (activityClass != null)
			activityClass.CallStatic("recordNone3StarPassedLevel", level);
	}

	public void RecordMaxPassedLevel(int level)
	{
		if (activityClass != null)
			activityClass.CallStatic("recordMaxPassedLevel", level);
	}

	public void ResetCurLevelRetryTimes()
	{
		if (activityClass != null)
			activityClass.CallStatic("resetCurLevelRetryTimes");
	}

	public void RecordCurLevelFailureTimes()
	{
		// Reads GameData.CurrentLevel itself instead of taking the level as an argument.
		if (activityClass != null)
			activityClass.CallStatic("recordCurLevelFailureTimes", GameData.CurrentLevel);
	}

	public void ReportFirstOperationFromNtf()
	{
		if (userNotificationManagerClass != null)
			userNotificationManagerClass.CallStatic("recordFirstOperationFromNtf");
	}

	public void RecordCurrentStatus(
		int wrong,
		int illegal,
		int hint, 
		int balance, 
		int level,
		string answer,
		string letters,
		int nextUnLockToolLevel,
		string nextUnLockToolName)
	{
		if (userNotificationManagerClass != null)
			userNotificationManagerClass.CallStatic("recordCurrentStatus", wrong, illegal, hint, balance, level, answer, letters, nextUnLockToolLevel, nextUnLockToolName);
	}

	#endregion

	public string GetTestUserGroup(string testId)
	{
		// Sits outside the interface region and returns null when the analytics class is missing.
		return analyticsHelperClass == null ? null : analyticsHelperClass.CallStatic<string>("getTestUserGroup", testId);
	}
}
