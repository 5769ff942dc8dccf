/*
 * Drives the in-game heads-up display. It wires the buttons to ads, dialogs, events and analytics,
 * decides which buttons are visible for a level, and plays their show and hide animations.
 * Initialize and Dispose must be paired, because Dispose strips the listeners Initialize added.
 * SetData sets visibility, and StartAnimation animates only active buttons, so SetData has to run
 * first for each level.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameHUD : MonoBehaviour
{
    public RectTransform navBarTransform;
    public RectTransform bottomTransform;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Button shuffleButton;

    [SerializeField]
    private Button howplayButton;

    [SerializeField]
    private Button hintButton;

    [SerializeField]
    private Button shopButton;

    [SerializeField]
    private FreeHintButton freeButton;

    [SerializeField]
    private Button luckySpinButton;

    [SerializeField]
    private Text missionText;

    [SerializeField]
    private Image topPanelCoinIconImage;

    [SerializeField]
    private Image topPanelBg;

    [SerializeField]
    private HintWarnAnimation hintWarnAnimation;


    public void Initialize()
    {
        // All seven listeners added here are removed in Dispose through RemoveAllListeners, which
        // also drops any other listeners on those buttons.
        this.backButton.onClick.AddListener(this.OnBackClicked);
        this.shopButton.onClick.AddListener(this.OnShopClicked);
        this.shuffleButton.onClick.AddListener(this.OnShuffleClicked);
        this.hintButton.onClick.AddListener(this.OnHintClicked);
        this.freeButton.MyButton.onClick.AddListener(this.OnFreeHintClicked);
        this.howplayButton.onClick.AddListener(this.OnHowPlayClicked);
        this.luckySpinButton.onClick.AddListener(this.OnLuckySpinClicked);
        // When the escaped flag is saved, the top panel background is made transparent at once
        // with a zero-duration fade.
        bool isEscape = CPlayerPrefs.GetBool("pref_key_escaped", false);
        if (isEscape)
        {
            this.topPanelBg.DOFade(0f, 0f);
        }
    }    

    public void Dispose()
    {
        this.backButton.onClick.RemoveAllListeners();
        this.shopButton.onClick.RemoveAllListeners();
        this.shuffleButton.onClick.RemoveAllListeners();
        this.hintButton.onClick.RemoveAllListeners();
        this.freeButton.MyButton.onClick.RemoveAllListeners();
        this.howplayButton.onClick.RemoveAllListeners();
        this.luckySpinButton.onClick.RemoveAllListeners();
    }

    public void SetData(int currentLevelOrder)
    {
        if (null != this.missionText)
        {
            this.missionText.text = string.Format("{0}", currentLevelOrder);
        }

        // Back stays hidden on levels 1 and 2 unless all guides are done; the other buttons follow
        // UserStrategy rules for the level.
        this.backButton.gameObject.SetActive(GuideManager.IsAllGuidesCompleted || currentLevelOrder >= 3);
        this.shuffleButton.gameObject.SetActive(UserStrategy.ShouldShowShuffleBtn(currentLevelOrder));
        this.hintButton.gameObject.SetActive(UserStrategy.ShouldShowHintBtn(currentLevelOrder));
        this.howplayButton.gameObject.SetActive(UserStrategy.ShouldShowHowToPlayBtn(currentLevelOrder));
        this.freeButton.gameObject.SetActive(UserStrategy.ShouldShowFreeHintBtn(currentLevelOrder));
        this.luckySpinButton.gameObject.SetActive(UserStrategy.ShouldShowLuckySpinBtn(currentLevelOrder));
    }

    public void StartAnimation(bool isEnter)
    {
        this.DoAnimWith(this.backButton.gameObject, isEnter);
        this.DoAnimWith(this.shuffleButton.gameObject, isEnter);
        this.DoAnimWith(this.hintButton.gameObject, isEnter);
        this.DoAnimWith(this.freeButton.gameObject, isEnter);
        // The lucky spin button is not animated here; ShowLuckySpinButton shows it separately. On
        // enter, the free hint button's interactivity is refreshed from current ad availability.
        if (isEnter)
        {
            this.TryShowFreeButton();
        }
        this.ResetHintShakeAnim();
    }

    private void DoAnimWith(GameObject go, bool isEnter)
    {
        // Inactive objects and objects without a MoveAnimation are left untouched, so this call
        // never reveals a hidden button.
        if (go.activeSelf)
        {
            MoveAnimation ma = go.GetComponent<MoveAnimation>();
            if (null != ma)
            {
                if (isEnter)
                {
                    ma.Show();
                }
                else
                {
                    ma.Dismiss();
                }
            }
        }
    }

    private void OnBackClicked()
    {
        // Leaves with a flash transition, while GameController's back key leaves with none.
        SceneNavigator.GoHome(isFirstEnter: false, transitionType: TransitionType.Flash);

        SoundHelper.Button();

        Reg.PlatformAPI.ReportEvent("game_page", "back", GameData.CurrentLevel.ToString());
        UserBehaviorUtil.TrackUserBehavior("game", "back_home", true);
    }

    private void OnShopClicked()
    {
        SoundHelper.Button();

        AdManager.Instance.ShowRewardVideo();

        var context = new DialogContext("main");

        DialogManager.ShowDialog(DialogType.ShopDialog, context, DialogShowOption.STACK);
        Reg.PlatformAPI.ReportEvent("game_page", "click_shop", GameData.CurrentLevel.ToString());
        UserBehaviorUtil.TrackUserBehavior("game", "coin_shop", true);
    }

    private void OnShuffleClicked()
    {
        // Shows an interstitial ad, then asks listeners to reshuffle through ClickShuffle.
        AdManager.Instance.ShowInterstitial();
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickShuffle);
        SoundHelper.Shuffle();

        UserBehaviorUtil.TrackUserBehavior("game", "shuffle", true);
    }

    private void OnHintClicked()
    {
        AdManager.Instance.ShowRewardVideo();
        // The hint button's world position travels with the event, so listeners receive where the
        // hint was triggered.
        Reg.EventDispatcher.DispatchEvent<Vector3>(AppEventType.ClickHint, this.hintButton.transform.position);
    }

    private void OnFreeHintClicked()
    {
        SoundHelper.Button();

        AdManager.Instance.ShowRewardVideo();

        // The free button is disabled before the event is dispatched, so a second tap cannot
        // request another free hint; TryShowFreeButton re-enables it.
        this.freeButton.SetInteractable(false);

        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickFreeHint);

        UserBehaviorUtil.TrackUserBehavior("game", "free_hint", true);
    }

    private void OnHowPlayClicked()
    {
        SoundHelper.DialogAppear();

        var context = new DialogContext("main");
        // Uses the STACK show option, as the shop and lucky spin handlers do.
        DialogManager.ShowDialog(DialogType.HowToPlayDialog, context, DialogShowOption.STACK);

        Reg.PlatformAPI.ReportEvent("game_page", "howplay", string.Empty);

        UserBehaviorUtil.TrackUserBehavior("game", "how_to_play", true);
    }

    private void OnLuckySpinClicked()
    {
        // Clicking hides the button right away, before the dialog opens.
        this.HideLuckySpinButton();

        AdManager.Instance.ShowRewardVideo();

        var context = new DialogContext("main");
        DialogManager.ShowDialog(DialogType.LuckySpinDialog, context, DialogShowOption.STACK);

        UserBehaviorUtil.TrackUserBehavior("game", "luck_spin", true);
    }

    /// <summary>
    /// Only restarts the hint warning animation; no count is stored here.
    /// </summary>
    public void SetHintCount()
    {
        this.ResetHintShakeAnim();
    }

    public Vector3 GetHintButtonPosition()
    {
        return this.hintButton.transform.position;
    }

    public void TryShowFreeButton()
    {
        // Interactable only when a reward ad is loaded and the hint button is allowed for the
        // current level; each time it is enabled, a show event is reported.
        if(AdManager.Instance.isloadreward() && UserStrategy.ShouldShowHintBtn(GameData.CurrentLevel))
        {
            this.freeButton.SetInteractable(true);
            Reg.PlatformAPI.ReportEvent("game_page", "freehint", "show");
        }
        else
        {
            this.freeButton.SetInteractable(false);
        }
    }

    public void ShowLuckySpinButton()
    {
        this.DoAnimWith(this.luckySpinButton.gameObject, true);

        // The button hides itself 8 seconds after showing and reports a hide event at that point.
        Timer.Schedule(8f, () => 
        { 
            this.HideLuckySpinButton();
            Reg.PlatformAPI.ReportEvent("game_page", "luckyspin", "hide");
        }, this);

        Reg.PlatformAPI.ReportEvent("game_page", "luckyspin", "show");
    }

    public void HideLuckySpinButton()
    {
        this.DoAnimWith(this.luckySpinButton.gameObject, false);
    }

    public void ResetHintShakeAnim()
    {
        this.hintWarnAnimation.ResetCurrentTime();
    }

    /// <summary>
    /// Returns a world position, not a screen or anchored position.
    /// </summary>
    public Vector3 GetCoinImagePosition()
    {
        return this.topPanelCoinIconImage.transform.position;
    }
}
