/// <summary>
/// Keys for the app's event dispatcher, numbered from zero in order of declaration. WordPreviewer
/// both sends and handles LetterBackSpace, whose data is a cell index. Each ad placement has its
/// own group of Loaded, Rewarded, Closed and Clicked events.
/// </summary>
public enum AppEventType
{
    AllGuidesCompleted = 0,
    DialogOpened,
    DialogCleared,
    ClickLetter,
    LetterBackSpace,
    ClickShuffle,
    ClickHint,
    ClickFreeHint,
    UpdateRateStar,
    UseHintFree,
    DiamondCountChanged,
    NextLevelClick,
    WhereOrNotFirstClick,
    EnterLevel,
    LevelIsReady,
    Win,
    MoveNextGuideLetter,
    MoveNextGuide,
    WhichHowToPlayAnimToPlay,

    FreeHintLoaded,
    FreeHintRewarded,
    FreeHintClosed,
    FreeHintClicked,

    LevelClearLoaded,
    LevelClearRewarded,
    LevelClearClosed,
    LevelClearClicked,

    ChapterClearLoaded,
    ChapterClearRewarded,
    ChapterClearClosed,
    ChapterClearClicked,

    LuckySpinLoaded,
    LuckySpinRewarded,
    LuckySpinClosed,
    LuckySpinClicked,

    ShopAdLoaded,
    ShopAdRewarded,
    ShopAdClosed,
    ShopAdClicked,

    LuckySpinNotifyVideoLoaded,
    LuckySpinNotifyVideoRewarded,
    LuckySpinNotifyVideoClosed,
    LuckySpinNotifyVideoClicked,

    LevelClearDialogStartShow,
    LevelClearDialogEndShow,

    DiamondNotEnough,
    MaxPassedLevelChanged,

    PaymentSucceed,
    PaymentFailed,
    PaymentRetry,

    /// <summary>
    /// Not an event. It follows the last entry, so its value, 50, equals the number of events.
    /// </summary>
    MaxCount
}
