/*
 * Relays the native ad system's requests and events between game code and a Java class on Android.
 * Game code registers callbacks per ad view id, then asks this object to load or show ads through
 * static Java calls. The native side reports events back by calling the public On* methods with
 * the view id as text, and each event runs the callback stored for that id. Awake must run before
 * any call, since it sets the shared Instance and creates the callback tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidAdBridge : MonoBehaviour
{
	/// <summary>
	/// Stays null off Android or when the Java class lookup throws, so every call below turns into
	/// a no-op and every query returns false.
	/// </summary>
	private AndroidJavaClass adBridgeClass;
	/// <summary>
	/// Each table keeps one callback per view id for one kind of ad event; the tables are filled
	/// only through the Register methods.
	/// </summary>
	private Dictionary<int, Action> adLoadedActions;
	private Dictionary<int, Action> adRewardedActions;
	private Dictionary<int, Action> adClickedActions;
	private Dictionary<int, Action> adClosedActions;
	private Dictionary<int, Action> adFailureActions;

	public static AndroidAdBridge Instance { get; private set; }

	void Awake()
	{
		Instance = this;
		adLoadedActions = new Dictionary<int, Action>();
		adRewardedActions = new Dictionary<int, Action>();
		adClickedActions = new Dictionary<int, Action>();
		adClosedActions = new Dictionary<int, Action>();
		adFailureActions = new Dictionary<int, Action>();
		try
		{
			if (Application.platform == RuntimePlatform.Android)
				adBridgeClass = new AndroidJavaClass("com.word.game.addictive.puzzle.words.story.adbridge.UnityAdBridge");
		}
		catch (Exception)
		{
			Debug.Log("UnityAdBridge instantiated failed!");
		}
		// Runs last in Awake, so Instance and all five tables already exist when Setup runs.
		VideoController.Instance.Setup();
	}

	public void LoadAd(int viewId)
	{
		if (adBridgeClass != null)
			adBridgeClass.CallStatic("loadAd", viewId);
	}

	public void ShowAd(int viewId)
	{
		if (adBridgeClass != null)
			adBridgeClass.CallStatic("showAd", viewId);
	}

	public bool IsAdLoaded(int viewId)
	{
		return adBridgeClass != null && adBridgeClass.CallStatic<bool>("isAdLoaded", viewId);
	}

	public bool IsAdLoadedWhenShow(int viewId)
	{
		return adBridgeClass != null && adBridgeClass.CallStatic<bool>("isAdLoadedWhenShow", viewId);
	}

	public bool IsLoadAdOnVideoClose(int viewId)
	{
		return adBridgeClass != null && adBridgeClass.CallStatic<bool>("isLoadAdOnVideoClose", viewId);
	}

	public void OnReUpdate()
	{
		Reg.PlatformAPI.GetConfigString(true);
	}

	/// <summary>
	/// The id arrives as a decimal string, so text that is not a number makes int.Parse throw; a
	/// well-formed id with no registered callback is ignored.
	/// </summary>
	public void OnAdLoaded(string viewIdString)
	{
		int viewId = int.Parse(viewIdString);
		Action action = adLoadedActions.ContainsKey(viewId) ? adLoadedActions[viewId] : null;
		if (action != null)
			action();
	}

	public void OnAdRewarded(string viewIdString)
	{
		int viewId = int.Parse(viewIdString);
		Action action = adRewardedActions.ContainsKey(viewId) ? adRewardedActions[viewId] : null;
		if (action != null)
			action();
	}

	public void OnAdClicked(string viewIdString)
	{
		int viewId = int.Parse(viewIdString);
		Action action = adClickedActions.ContainsKey(viewId) ? adClickedActions[viewId] : null;
		if (action != null)
			action();
	}

	public void OnAdClosed(string viewIdString)
	{
		int viewId = int.Parse(viewIdString);
		Action action = adClosedActions.ContainsKey(viewId) ? adClosedActions[viewId] : null;
		if (action != null)
			action();
	}

	public void OnAdFailure(string viewIdString)
	{
		int viewId = int.Parse(viewIdString);
		Action action = adFailureActions.ContainsKey(viewId) ? adFailureActions[viewId] : null;
		if (action != null)
			action();
	}

	/// <summary>
	/// Background music is stopped while a video plays, and OnVideoClosed restarts only the word
	/// background music.
	/// </summary>
	public void OnVideoShown()
	{
		SoundHelper.StopBackground();
	}

	public void OnVideoClosed()
	{
		SoundHelper.StartWordBackground();
	}

	/// <summary>
	/// Assignment by indexer replaces any earlier callback for the same id rather than adding a
	/// second one.
	/// </summary>
	public void RegisterAdLoaded(int viewId, Action callback)
	{
		adLoadedActions[viewId] = callback;
	}

	public void RegisterAdRewarded(int viewId, Action callback)
	{
		adRewardedActions[viewId] = callback;
	}

	public void RegisterAdClicked(int viewId, Action callback)
	{
		adClickedActions[viewId] = callback;
	}

	public void RegisterAdClosed(int viewId, Action callback)
	{
		adClosedActions[viewId] = callback;
	}

	public void RegisterAdFailure(int viewId, Action callback)
	{
		adFailureActions[viewId] = callback;
	}
}
