/*
 * Decides whether a rewarded video can be shown and starts it through AdManager, using one eagerly
 * created shared Instance. The string constants name the sources callers pass in. Whether a video
 * counts as available depends only on AdManager.isloadreward, and a new AppHintRewardAd is
 * returned just as a non-null sign of that state.
 */
using static Reg;
using System;

public class VideoController
{
    public const string freehint = "free_coins";
    public const string levelClear = "level_clear";
    public const string chapterClear = "chapter_clear";
    public const string luckyspin = "lucky_spin";
    public const string shopad = "shopad";
    public const string luckySpinNotify = "lucky_spin_notify";            //以下log key通知FL服务器
    public const string welback = "welback";            //回归奖励

    public static VideoController Instance { get; private set; } = new VideoController();

    public VideoController()
    {
    }               //Make constructor be public

    public void Setup()
    {
     
    }   

    /// <summary>
    /// Returns true only after ShowRewardVideo was called for a loaded video; otherwise returns
    /// false without showing anything.
    /// </summary>
    public bool TryLookVideo(string source)
    {
        bool result = false;
        if (IsLoaded(source))
        {
            result = true;
            AdManager.Instance.ShowRewardVideo();
        }
        return result;
    }

    public bool IsLoaded(String source)
    {
        bool result = false;
        AppHintRewardAd instance = GetVideoInstance(source);           
        if (instance != null)
        {
            result = true;
        }
        return result;
    }

    private AppHintRewardAd GetVideoInstance(string source)
    {
        if (AdManager.Instance.isloadreward()) return new AppHintRewardAd();
        return null;
    }

    void OnDestroy()
    {

    }

    private void Init(AppHintRewardAd obj, AppEventType video_loaded, AppEventType video_rewarded, AppEventType video_closed, AppEventType video_clicked)
    {

    }

    private void Destroy(AppHintRewardAd obj)
    {
       
    }
}
