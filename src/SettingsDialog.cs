/*
 * Settings dialog that mirrors GameOptions switches into pairs of on and off images and routes its
 * buttons to other dialogs or the platform API. Music and button-sound clicks flip their option,
 * then UpdateSwitcherState refreshes both pairs; the notification pair is refreshed separately.
 * OnHide deactivates the object, and OnRestore brings it back with a fade and scale-in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingsDialog : DialogBase<DialogContext>
{
    [SerializeField]
    private GameObject openedBgMusicImage;

    [SerializeField]
    private GameObject closedBgMusicImage;

    [SerializeField]
    private GameObject openedButtonSoundImage;

    [SerializeField]
    private GameObject closedButtonSoundImage;

    [SerializeField]
    private GameObject openNotificationOnImage;

    [SerializeField]
    private GameObject closeNotificationOnImage;


    [SerializeField]
    private Text VersionNameText;



    public override DialogType DialogType { get { return DialogType.SettingsDialog; } }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        // Notification images are set here and in OnNotificationOnButtonClicked, because
        // UpdateSwitcherState covers only music and button sound.
        this.openNotificationOnImage.SetActive(GameOptions.Instance.IsNotificationOn);
        this.closeNotificationOnImage.SetActive(!GameOptions.Instance.IsNotificationOn);
        ShowVersionName();
        UpdateSwitcherState();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        Reg.PlatformAPI.ReportEvent("settingDialog", "show", string.Empty);
    }

    public override void OnRestore()
    {
        this.gameObject.SetActive(true);

        this.canvasGroup.alpha = 0;
        // The scale-in starts from a fixed 0.25 by 0.3 scale, not one relative to
        // originViewScaleValue. The sequence fades in over 0.15s, then scales back over 0.5s with
        // OutBack, which overshoots slightly before settling.
        this.viewRectTransform.localScale = new Vector3(0.25f, 0.3f, 1);
        DOTween.Sequence()
            .Append(this.canvasGroup.DOFade(1, 0.15f))
            .Append(viewRectTransform.DOScale(originViewScaleValue, 0.5f).SetEase(Ease.OutBack));

        base.OnRestore();
    }

    public override void OnHide()
    {
        this.gameObject.SetActive(false);

        base.OnHide();
    }

    public void OnCloseClicked()
    {
        Close();
        SoundHelper.Button();
        Reg.PlatformAPI.ReportEvent("settingDialog", "close", string.Empty);
        UserBehaviorUtil.TrackUserBehavior("setting", "close", true);
    }

    public void OnQuitClicked()
    {
        // Closes without its animation before stacking QuitGameDialog, whose MessageTracking names
        // settings as the source.
        this.CloseImmediate();
        Reg.PlatformAPI.ReportEvent("settingDialog", "quit", string.Empty);

        
        var context = new DialogContext(new MessageTracking() {Name = "settings"});

        DialogManager.ShowDialog(DialogType.QuitGameDialog, context, DialogShowOption.STACK);

        UserBehaviorUtil.TrackUserBehavior("setting", "quit", true);
    }

    public void OnHowToPlayClicked()
    {
        Close();
        Reg.PlatformAPI.ReportEvent("settingDialog", "howplay", string.Empty);
        SoundHelper.DialogAppear();
        var context = new DialogContext(new MessageTracking() { Name = "settings" });
        DialogManager.ShowDialog(DialogType.HowToPlayDialog, context, DialogShowOption.STACK);
        UserBehaviorUtil.TrackUserBehavior("setting", "how_to_play", true);
    }

    public void OnRatingUsClicked()
    {
        Reg.PlatformAPI.ReportEvent("settingDialog", "rateus", string.Empty);
        SoundHelper.DialogAppear();
        // This dialog stays open under the rating dialog, and the null key means RateUsDialog
        // stores nothing on submit.
        var context = new RateUsDialogContext(null, new MessageTracking() { Name = "settings", Parent = null});
        DialogManager.ShowDialog(DialogType.RateUsDialog, context, DialogShowOption.STACK);
        UserBehaviorUtil.TrackUserBehavior("setting", "rate_us", true);
    }


    public void OnBgMusicSwitcherClicked()
    {
        // Flips IsBgMusicOn and starts or stops background music to match; the click sound plays
        // after the switch, then both image pairs refresh.
        if (GameOptions.Instance.IsBgMusicOn)
        {
            GameOptions.Instance.IsBgMusicOn = false;
            SoundHelper.StopBackground();
            UserBehaviorUtil.TrackUserBehavior("setting", "music_off", true);
        }
        else
        {
            GameOptions.Instance.IsBgMusicOn = true;
            SoundHelper.StartMergeBackground();
            UserBehaviorUtil.TrackUserBehavior("setting", "music_on", true);
        }
        SoundHelper.Button();
        UpdateSwitcherState();
    }

    public void OnBtnSoundSwitcherClicked()
    {
        // Only the option and tracking change here; no sound is stopped, and the images refresh
        // before the click sound plays.
        if (GameOptions.Instance.IsBtnSoundOn)
        {
            GameOptions.Instance.IsBtnSoundOn = false;
            UserBehaviorUtil.TrackUserBehavior("setting", "sound_off", true);
        }
        else
        {
            GameOptions.Instance.IsBtnSoundOn = true;
            UserBehaviorUtil.TrackUserBehavior("setting", "sound_on", true);
        }
        UpdateSwitcherState();
        SoundHelper.Button();
    }

    private void UpdateSwitcherState()
    {
        // Each on/off pair stays exclusive: exactly one image per option is active.
        this.openedBgMusicImage.SetActive(GameOptions.Instance.IsBgMusicOn);
        this.closedBgMusicImage.SetActive(!GameOptions.Instance.IsBgMusicOn);

        this.openedButtonSoundImage.SetActive(GameOptions.Instance.IsBtnSoundOn);
        this.closedButtonSoundImage.SetActive(!GameOptions.Instance.IsBtnSoundOn);
    }

    public void OnShareButtonClicked()
    {
        // Share and feedback go straight to the platform API without closing this dialog.
        Reg.PlatformAPI.ShareApp();
        UserBehaviorUtil.TrackUserBehavior("setting", "share", true);
        SoundHelper.DialogAppear();
    }

    public void OnFeedbackButtonClicked()
    {
        Reg.PlatformAPI.ContactUs();
        UserBehaviorUtil.TrackUserBehavior("setting", "contact", true);
        SoundHelper.DialogAppear();
    }

    public void OnNotificationOnButtonClicked()
    {
        // Toggles the option and redraws the notification pair directly, with no tracking or click
        // sound on this path.
        GameOptions.Instance.IsNotificationOn = !GameOptions.Instance.IsNotificationOn;
        this.openNotificationOnImage.SetActive(GameOptions.Instance.IsNotificationOn);
        this.closeNotificationOnImage.SetActive(!GameOptions.Instance.IsNotificationOn);
    }


    public void ShowVersionName()
    {
        // Fixed string rather than a value read at runtime.
        this.VersionNameText.text = "Version 1.0";
    }
}
