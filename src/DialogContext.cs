/// <summary>
/// Dialog show option.
/// </summary>
public enum DialogShowOption
{
    STACK = 0,
    REPLACE_CURRENT,
    DONT_SHOW_IF_OTHERS_SHOWING,
    TOAST,
}

public enum DialogType : int
{
    Toast = 0,
    Clue,
    QuitGameDialog,
    SettingsDialog,
    HowToPlayDialog,
    RateUsDialog,
    LevelClearDialog,
    RateUsSubmitDialog,
    ColorGuideDialog,
    GuideHowPlayDialog,
    ShopDialog,
    LuckySpinDialog,
    AdRewardDialog,
    CaptainSayingDialog,
    GuideTutorialDialog,
    WrongWordAddDiamondsDialog,
    PrisonAnimDialog,
    OutDoorAnimDialog,
    OpenDoorAnimDialog,
    BurrowAnimDialog,
    EscapeSuccessDialog,
    PaymentFailedDialog,
    AddDiamondsAnimate,
    LoadingDialog,

    /// <summary>
    /// Not a dialog. It follows the last entry, so its value, 24, equals the number of dialog
    /// types.
    /// </summary>
    MaxCount
}

/// <summary>
/// Base context handed to a dialog when it is shown. It holds a MessageTracking in From, and
/// subclasses such as WrongWordAddDiaAnimContext add arguments for their own dialog.
/// </summary>
public class DialogContext
{
    public MessageTracking From { get; private set; }

    public DialogContext(MessageTracking from)
    {
        From = from;
    }

    /// <summary>
    /// A null string gives a null From rather than a MessageTracking built from null.
    /// </summary>
    public DialogContext(string from) : this(from == null ? null : new MessageTracking(from))
    {
    }

    /// <summary>
    /// The property setter is private, so this is the only way to replace From after construction.
    /// </summary>
    public void SetFrom(MessageTracking from)
    {
        From = from;
    }
}
