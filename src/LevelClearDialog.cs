/*
 * Runs the level-complete dialog. It reads the finished level from its context, works out the
 * diamond reward and the progress toward the next collectible, and chooses between a plain
 * continue button and a rewarded-video offer with a No Thanks fallback. Initialize does the setup
 * and registers six ad event handlers by name. DoOpenAction then plays the reward count-up, the
 * progress bar and staggered button reveals. A video that is both rewarded and closed plays a
 * bigger diamond animation and moves on through OnNextButtonClicked, and WillClose removes the
 * same handlers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelClearDialog : DialogBase<LevelClearDialogContext>
{
    [SerializeField]
    private Button nextLevelButton;     //Return to the next level
    [SerializeField]
    private Button NoThanksButton;      //Return to the next level button, if the Advertising in this mode brush down close popover directly to the next level
    [SerializeField]
    private Button shopButton;          //Shop button
    [SerializeField]
    private Text nextLevelText;         //Next level text
    [SerializeField]
    private Text rewardText;            //Reward text
    [SerializeField]
    private Button watchAdButton;       //Watch Video button
    [SerializeField]
    private Button chapterWatchAdButton;//Chapters watch Video button
    [SerializeField]
    private Slider goodsProgressBar;
    [SerializeField]
    private ParticleSystem ParticleSystemStart;

    /// <summary>
    /// Starts at 1 but is always replaced in Initialize by the level's reward.
    /// </summary>
    private int diamondCount = 1;   //Number of points
    /// <summary>
    /// Drives both the count-up and the hold time in the opening animation.
    /// </summary>
    private int willAddDiamonds;    //Number of points to add
    private int currentLevelOrder;  //The current level
    /// <summary>
    /// Cleared when this level itself unlocks the next collectible, so the bar is hidden rather
    /// than animated.
    /// </summary>
    private bool isDoProgressAnim = true;   //Whether to play progress animation
    private ICollectable preCollectableObject;  //Last picked up
    private ICollectable nextCollectableObject; //Next picked up
    /// <summary>
    /// Both levels are zero when no next collectible exists. A nextGetGoodsLevel of zero also skips
    /// the progress animation.
    /// </summary>
    private int preGetGoodsLevel;               //Last to get passes
    private int nextGetGoodsLevel;              //Labor to get passes
    /// <summary>
    /// Set only by a reward event, and AdClosed ignores a close without it.
    /// </summary>
    private bool isAdRewarded;                  //Whether to watch advertising fully complete
    /// <summary>
    /// Once set, leaving through OnNextButtonClicked skips TryShowAd.
    /// </summary>
    private bool isAdButtonClicked;             //Is not watching advertising button to close the normal or
    private bool isShowAdBtn;                   //Whether to display advertising button
    private bool isChapterEnd;                   //Is the chapter over
    private bool isLoaded;                      //Is the resource loading complete
    private bool isLastLevel;                   //Get last level
    /// <summary>
    /// Looping pulse on the visible watch button, killed when the video is requested.
    /// </summary>
    private Sequence watchVideo;

    public override DialogType DialogType => DialogType.LevelClearDialog;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        // Order matters: SetViewStatus needs isChapterEnd and diamondCount, and InitializeGoods
        // must fill the progress fields before DoOpenAction reads them.
        currentLevelOrder = dialogContext.LevelOrder;
        isChapterEnd = UserStrategy.IsChapterEnd(currentLevelOrder);
        isLastLevel = dialogContext.IsLastLevel;
        ObjectManager.GetRangeObjects(currentLevelOrder, out preCollectableObject, out nextCollectableObject);
        //Calculate points
        diamondCount = UserStrategy.GetRewardDiamondsByLevel(currentLevelOrder);
        willAddDiamonds = diamondCount;
        SetViewStatus();
        RegEvents();
        InitializeGoods();

        // Trigger the event on the home screen dialog box appears
        Reg.EventDispatcher.DispatchEvent(AppEventType.LevelClearDialogStartShow);
        Reg.PlatformAPI.RecordFbAppEvent("level_win");
    }

    // Set the user interface of the state
    private void SetViewStatus()
    {
        rewardText.text = string.Format("+{0}", diamondCount);
        rewardText.gameObject.SetActive(true);

        // A chapter end always offers the video, and otherwise UserStrategy decides. In both cases
        // the button appears only when a rewarded ad is loaded.
        isShowAdBtn = UserStrategy.ShouldShowLevelClearAd(currentLevelOrder) || isChapterEnd;
        isLoaded = !isChapterEnd ? AdManager.Instance.isloadreward() : AdManager.Instance.isloadreward();
        if (isShowAdBtn && isLoaded)
        {
            if (isChapterEnd)
            {
                chapterWatchAdButton.gameObject.SetActive(true);
                chapterWatchAdButton.onClick.AddListener(OnWatchAdClicked);
                chapterWatchAdButton.interactable = isLoaded;
            }
            else
            {
                watchAdButton.gameObject.SetActive(true);
                watchAdButton.onClick.AddListener(OnWatchAdClicked);
                watchAdButton.interactable = isLoaded;
            }
            NoThanksButton.gameObject.SetActive(true);
            Reg.PlatformAPI.ReportEvent("level_clear", "show_adbtn", isChapterEnd.ToString());
        }
        else
        {
            // With no video offer, the plain continue button is the only way on.
            nextLevelButton.gameObject.SetActive(true);
        }

        // Both buttons lead to the same handler, and only the visible one can be tapped.
        nextLevelButton.onClick.AddListener(OnNextButtonClicked);
        NoThanksButton.onClick.AddListener(OnNextButtonClicked);
        shopButton.onClick.AddListener(OnShopClicked);

        // On the last level the continue button is shown even alongside the video offer.
        if (isLastLevel)
        {
            nextLevelText.text = "ALL LEVELS CLEARED";
            nextLevelButton.gameObject.SetActive(true);
        }
        else
        {
            nextLevelText.text = "CONTINUE";
        }
    }

    // Initialize the acquisition prompted
    private void InitializeGoods()
    {
        if (nextCollectableObject != null)
        {
            // When there is no earlier collectible, it counts as level 0.
            preGetGoodsLevel = preCollectableObject == null ? 0 : preCollectableObject.GetUnlockLevel();
            nextGetGoodsLevel = nextCollectableObject.GetUnlockLevel();
            // Shows progress up to the previous level: with previous 10, next 20 and current 15,
            // the bar starts at 4/9, about 0.44.
            goodsProgressBar.value = (currentLevelOrder - 1 - preGetGoodsLevel) / (float)(nextGetGoodsLevel - 1 - preGetGoodsLevel);
            goodsProgressBar.gameObject.SetActive(true);
            // Clearing the unlocking level itself hides the bar and turns off its animation.
            if (currentLevelOrder == nextGetGoodsLevel)
            {
                isDoProgressAnim = false;
                goodsProgressBar.gameObject.SetActive(false);
            }
        }
        else
        {
            // Zero here disables the progress animation in DoOpenAction.
            nextGetGoodsLevel = 0;
            preGetGoodsLevel = nextGetGoodsLevel;
            goodsProgressBar.gameObject.SetActive(false);
        }
    }

    // The acquisition of the update progressbar
    private void UpdateGoodsProgressBar()
    {
        Sequence s = DOTween.Sequence();
        // Animates to include the level just cleared: with previous 10, next 20 and current 15,
        // the bar moves from 4/9 to 5/9 over 0.6 s.
        s.Append(goodsProgressBar.DOValue((currentLevelOrder - preGetGoodsLevel) / (float)(nextGetGoodsLevel - 1 - preGetGoodsLevel), 0.6f).SetEase(Ease.InSine));
    }

    protected override void WillClose()
    {
        RemoveAllButtonHandlers();

        // Uses the same event and method names as RegEvents, so each pair must stay in step.
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearLoaded, "OnLevelClearLoaded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearRewarded, "OnLevelClearRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearClosed, "OnLevelClearClosed", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChapterClearLoaded, "OnChapterClearLoaded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChapterClearRewarded, "OnChapterClearRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChapterClearClosed, "OnChapterClearClosed", this);
        base.WillClose();

        // Trigger the event on the home screen dialog box appears
        Reg.EventDispatcher.DispatchEvent(AppEventType.LevelClearDialogEndShow);
    }

    public override void OnEscapeClose()
    {
        base.OnEscapeClose();

        // Back or escape goes to the home scene instead of the next level.
        SceneNavigator.GoHome(false, TransitionType.Flash, null);
    }

    private void RegEvents()
    {
        // Handlers are given by method-name strings, which must match the methods below and the
        // removals in WillClose.
        Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearLoaded, "OnLevelClearLoaded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearRewarded, "OnLevelClearRewarded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearClosed, "OnLevelClearClosed", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ChapterClearLoaded, "OnChapterClearLoaded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ChapterClearRewarded, "OnChapterClearRewarded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ChapterClearClosed, "OnChapterClearClosed", this);
    }

    // Remove all button listing
    private void RemoveAllButtonHandlers()
    {
        nextLevelButton.onClick.RemoveAllListeners();
        watchAdButton.onClick.RemoveAllListeners();
        shopButton.onClick.RemoveAllListeners();
        chapterWatchAdButton.onClick.RemoveAllListeners();
    }

    protected override void DoOpenAction()
    {
        // Vector3.forward is (0, 0, 1), so each button starts with zero width and height until a
        // later tween scales it to one.
        nextLevelButton.transform.localScale = Vector3.forward;
        NoThanksButton.transform.localScale = Vector3.forward;
        watchAdButton.transform.localScale = Vector3.forward;
        chapterWatchAdButton.transform.localScale = Vector3.forward;
        base.DoOpenAction();
        tweener = DOTween.Sequence();
        tweener.AppendCallback(() =>
        {
            // The count-up starts at once, and its callback sets the reward text scale to 1 when
            // it finishes.
            PlayAddDiamondsAnim(willAddDiamonds, () =>
            {
                if (rewardText != null)
                    rewardText.rectTransform.DOScale(1, 0.25f);
            });
        });
        tweener.Append(rewardText.transform.GetComponent<CanvasGroup>().DOFade(1, 0.25f));
        // Runs only when a next collectible exists and this level does not unlock it.
        if (isDoProgressAnim && nextGetGoodsLevel > 0)
        {
            tweener.AppendCallback(() =>
            {
                UpdateGoodsProgressBar();
            });
        }
        // Holds the reward text while diamonds count up: 5 diamonds gives 5 x 0.1 + 0.8 = 1.3 s.
        tweener.AppendInterval(willAddDiamonds * 0.1f + 0.8f);
        rewardText.rectTransform.DOScale(1, 0.25f);
        tweener.Append(rewardText.transform.GetComponent<CanvasGroup>().DOFade(0, 0.3f));
        // A separate sequence that starts at open time alongside tweener, so the button timing
        // does not wait for the reward text.
        Sequence s = DOTween.Sequence();
        if (isShowAdBtn && isLoaded)
        {
            s.AppendCallback(() =>
            {
                // Picks the same button that SetViewStatus made visible.
                Button watchBtn = !isChapterEnd ? watchAdButton : chapterWatchAdButton;
                watchVideo = DOTween.Sequence();
                watchVideo.Append(watchBtn.transform.DOScale(Vector3.one, 0.3f));
                watchVideo = DOTween.Sequence();
                watchVideo.AppendInterval(0.5f);
                watchVideo.Append(watchBtn.transform.DOScale(Vector3.one * 1.2f, 0.2f));
                watchVideo.Append(watchBtn.transform.DOScale(Vector3.one * 0.9f, 0.2f));
                watchVideo.Append(watchBtn.transform.DOScale(Vector3.one, 0.1f));
                // Pulses forever, growing to 1.2, shrinking to 0.9 and returning to 1 after a 0.5
                // s wait, until OnWatchAdClicked kills it.
                watchVideo.SetLoops(-1);
            });
            // No Thanks appears two seconds after the video button, which gives the offer a head
            // start.
            s.AppendInterval(2.0f);
            s.Append(NoThanksButton.transform.DOScale(Vector3.one, 0.3f));
        }
        else
        {
            s.Append(nextLevelButton.transform.DOScale(Vector3.one, 0.3f));
        }
    }

    protected override void DoCloseAction()
    {
        DidClose();
    }

    private void OnClaimGoodsClicked()
    {
        SceneNavigator.GoHome(false, TransitionType.None, null);
    }

    private void OnShopClicked()
    {
        SoundHelper.Button();

        DialogContext ctx = new DialogContext("levelClearDialog");
        // Stacks the shop over this dialog rather than replacing it.
        DialogManager.ShowDialog(DialogType.ShopDialog, ctx, DialogShowOption.STACK);

        Reg.PlatformAPI.ReportEvent("level_clear","click_shop", GameData.CurrentLevel.ToString());
        UserBehaviorUtil.TrackUserBehavior("level_clear","click_shop", GameData.GetLevelName(currentLevelOrder));
    }

    // Click Next event handler
    private void OnNextButtonClicked()
    {
        SoundHelper.Button();
        Close();

        // The ad attempt is skipped once the player has pressed the video button.
        if (!isAdButtonClicked)
        {
            TryShowAd();
        }

        // Dispatch home to the next level events
        Reg.EventDispatcher.DispatchEvent(AppEventType.NextLevelClick);

        Reg.PlatformAPI.ReportEvent("level_clear", "click_next", isChapterEnd.ToString());
        UserBehaviorUtil.TrackUserBehavior("level_clear","next_level", GameData.GetLevelName(currentLevelOrder));
    }

    // Click the Watch AD button event handler
    private void OnWatchAdClicked()
    {
        // Set before the load check, so a tap with no ad loaded still counts as having chosen the
        // video.
        isAdButtonClicked = true;
        // Rechecks at tap time rather than trusting the value stored by SetViewStatus.
        isLoaded = !isChapterEnd ? AdManager.Instance.isloadreward() : AdManager.Instance.isloadreward();
        if (isLoaded)
        {
            isAdRewarded = false;
            // Both buttons are disabled so repeated taps cannot request a second video.
            watchAdButton.interactable = false;
            chapterWatchAdButton.interactable = false;
            watchVideo.Kill();
            watchVideo = null;
            VideoController.Instance.TryLookVideo(!isChapterEnd ? "level_clear" : "chapter_clear");
        }

        Reg.PlatformAPI.ReportEvent("level_clear", "click_adbtn", isChapterEnd.ToString());
        UserBehaviorUtil.TrackUserBehavior("level_clear","watch_video", GameData.GetLevelName(currentLevelOrder));
    }

    private void OnLevelClearLoaded(AppEvent data)
    {

    }
    /// <summary>
    /// Level and chapter rewards share AdRewarded and AdClosed, and only the recorded app event
    /// differs.
    /// </summary>
    private void OnLevelClearRewarded(AppEvent data)
    {
        AdRewarded();
        Reg.PlatformAPI.RecordFbAppEvent("level_reward");
    }
    private void OnLevelClearClosed(AppEvent data)
    {
        AdClosed();
    }

    private void OnChapterClearLoaded(AppEvent data)
    {

    }
    private void OnChapterClearRewarded(AppEvent data)
    {
        AdRewarded();
        Reg.PlatformAPI.RecordFbAppEvent("double_reward");
    }
    private void OnChapterClearClosed(AppEvent data)
    {
        AdClosed();
    }

    //Advertising rewarded closed
    private void AdRewarded()
    {
        // Marks the reward so that the later close event grants it.
        isAdRewarded = true;
        HideAdButton();
        Reg.PlatformAPI.ReportEvent("level_clear", "ad_rewarded", isChapterEnd.ToString());
    }
    //Advertising closed
    private void AdClosed()
    {
        // A close without a reward leaves the dialog open for the player to continue by hand.
        if (!isAdRewarded) return;

        HideAdButton();

        // Stops here if the dialog's button object is already gone when the close event arrives.
        if (watchAdButton == null)
        {
            return;
        }
        if (isChapterEnd)
        {
            // A chapter end doubles the level reward: 5 diamonds becomes 10, and the dialog moves
            // on after 5 x 0.35 = 1.75 s.
            PlayAddDiamondsAnim(diamondCount * 2);
            InvokeRepeating("OnNextButtonClicked", (diamondCount * 0.35f),0);
        }
        else
        {
            // Other levels grant GetLevelClearRewardCount diamonds and wait 0.1 s per diamond: 20
            // diamonds gives 2 s.
            PlayAddDiamondsAnim(UserStrategy.GetLevelClearRewardCount());
            InvokeRepeating("OnNextButtonClicked", (UserStrategy.GetLevelClearRewardCount() * 0.1f),0);
        }
    }

    //Hide advertising button
    private void HideAdButton()
    {
        // The null checks cover reward events that arrive after the buttons were destroyed.
        if (watchAdButton != null)
        {
            watchAdButton.gameObject.SetActive(false);
        }
        if (chapterWatchAdButton != null)
        {
            chapterWatchAdButton.gameObject.SetActive(false);
        }
    }

    //Broadcast diamond anime
    private void PlayAddDiamondsAnim(int diamonds, TweenCallback callback = null)
    {
        // Delegates to WrongWordAddDiaAnim. The callback is optional and runs when that animation
        // calls it.
        WrongWordAddDiaAnim.AddDiamonds(diamonds, callback);
    }
    //Try to display the ad
    private void TryShowAd()
    {
    }
}
