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

    MaxCount
}
