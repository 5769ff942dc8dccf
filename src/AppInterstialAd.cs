/// <summary>
/// Static interstitial ad wrappers that do nothing and report not loaded for ad-free users, and
/// otherwise forward to AndroidAdBridge.Instance.
/// </summary>
public class AppInterstialAd
{
	static public void LoadAd(int viewId)
	{
		if (Reg.PlatformAPI.IsAdFreeUser())
			return;

		AndroidAdBridge.Instance.LoadAd(viewId);
	}

	static public void ShowAd(int viewId)
	{
		if (Reg.PlatformAPI.IsAdFreeUser())
			return;

		AndroidAdBridge.Instance.ShowAd(viewId);
	}

	static public bool isAdLoaded(int viewId)
	{
		if (Reg.PlatformAPI.IsAdFreeUser())
			return false;
		
		return AndroidAdBridge.Instance.IsAdLoaded(viewId);
	}
}
