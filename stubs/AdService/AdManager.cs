// Stands in for the ad service the scripts call: no ad ever loads, and a show request is printed
// and does nothing else.
using UnityEngine;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();

    public bool isloadreward() { return false; }

    public void ShowInterstitial() { Debug.Log("AdManager.ShowInterstitial: no ad loaded"); }

    public void ShowRewardVideo() { Debug.Log("AdManager.ShowRewardVideo: no ad loaded"); }
}
