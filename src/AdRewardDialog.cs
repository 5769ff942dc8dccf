/*
 * Offers the lucky spin's diamonds when a rewarded video is ready: claim takes them as won; watch
 * plays the video, and when it closes the diamonds come times the multiplier if it rewarded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky spin events are heard only between Initialize and WillClose, so a video that ends
/// after the dialog has closed adds no diamonds here.
/// </summary>
public class AdRewardDialog : DialogBase<AdRewardDialogContext>
{
    [SerializeField]
    private Text diamondsText;

    [SerializeField]
    private Text multiplierText;

    /// <summary>
    /// Stays false when the video closes without a reward, so the plain diamonds are still given.
    /// </summary>
    private bool isRewarded;

    public override DialogType DialogType { get { return DialogType.AdRewardDialog; } }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        diamondsText.text = dialogContext.Diamonds.ToString();
        multiplierText.text = string.Format("x{0}", dialogContext.Multiplier);

        // Handlers are named as strings, and WillClose removes them under the same names, so
        // renaming a method means changing all four strings.
        Reg.EventDispatcher.AddEventListener(AppEventType.LuckySpinRewarded, "OnLuckySpinRewarded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.LuckySpinClosed, "OnLuckySpinClosed", this);
    }

    protected override void WillClose()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LuckySpinRewarded, "OnLuckySpinRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LuckySpinClosed, "OnLuckySpinClosed", this);
        base.WillClose();
    }

    public void OnClaimClicked()
    {
        SoundHelper.Button();
        // Closing first runs WillClose, which drops the listeners, so the diamonds are given
        // without the multiplier and a video closed later adds nothing more.
        Close();
        WrongWordAddDiaAnim.AddDiamonds(dialogContext.Diamonds);
        UserBehaviorUtil.TrackUserBehavior("ad_reward", "claim", true);
    }

    public void OnWatchClicked()
    {
        SoundHelper.Button();
        // The dialog stays open while the video plays, and OnLuckySpinClosed closes it.
        VideoController.Instance.TryLookVideo(VideoController.luckyspin);
        UserBehaviorUtil.TrackUserBehavior("ad_reward", "watch_video", true);
    }

    void OnLuckySpinRewarded(AppEvent evt)
    {
        isRewarded = true;
    }

    void OnLuckySpinClosed(AppEvent evt)
    {
        Close();
        // With 50 diamonds and a multiplier of 3, a rewarded video gives 150 and any other close
        // gives 50.
        WrongWordAddDiaAnim.AddDiamonds(dialogContext.Diamonds * (isRewarded ? dialogContext.Multiplier : 1));
    }
}
