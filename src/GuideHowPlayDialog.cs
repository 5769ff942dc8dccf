/*
 * Dialog that slides in a tip pointing players to the full rules and types out its text. The
 * player can then dismiss it or open the how-to-play dialog. WillClose marks the clues-area guide
 * as done, and the close fade must finish before DidClose is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideHowPlayDialog : DialogBase<DialogContext>
{
    [SerializeField]
    private Button continueBtn;

    [SerializeField]
    private Button emptyBtn;

    [SerializeField]
    private Button howplayBtn;

    [SerializeField]
    private RectTransform guideTip;

    [SerializeField]
    private GameObject guideMask;

    [SerializeField]
    private Text howPlayText;

    private string howPlayStr = "Click to view the whole rules.";

    public override DialogType DialogType
    {
        get { return global::DialogType.GuideHowPlayDialog; }
    }

    // Override this method to handle dialog's initializing task.
    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        // The dialog starts invisible so DoOpenAction can fade it in.
        this.canvasGroup.alpha = 0;
        this.howplayBtn.onClick.AddListener(OnHowPlayButtonClicked);
    }

    protected override void DoOpenAction()
    {
        // pos is the tip's resting place. The tip starts 800 units to the left and slides back
        // with an overshoot.
        Vector2 pos = this.guideTip.anchoredPosition;
        this.guideTip.anchoredPosition += new Vector2(-800, 0);
        this.guideTip.gameObject.SetActive(true);
        this.guideMask.SetActive(true);

        tweener = DOTween.Sequence();
        tweener.Append(this.canvasGroup.DOFade(1, 0.2f));
        tweener.Append(this.guideTip.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutBack));
        // DOText types howPlayStr over 1.5 s; the final true enables rich text.
        tweener.Append(this.howPlayText.DOText(howPlayStr, 1.5f, true));

        // Continue and the empty area only get their listeners after the whole sequence, so they
        // cannot dismiss the dialog mid-animation. The how-to-play button works from the start.
        this.tweener.OnComplete(() => 
        {
            this.emptyBtn.onClick.AddListener(OnContinueButtonClicked);
            this.continueBtn.onClick.AddListener(OnContinueButtonClicked);
        });
    }

    protected override void WillClose()
    {
        base.WillClose();
        // Marks the clues-area guide done whenever the dialog is about to close.
        UserStrategy.DoneCluesAreaGuide();
    }

    protected override void DoCloseAction()
    {
        this.canvasGroup.DOFade(0, 0.2f).OnComplete(() =>
        {
            DidClose();
        });
    }

    private void OnContinueButtonClicked()
    {
        Close();
        UserBehaviorUtil.TrackUserBehavior("guide", "done_whole_rule_tip", true);
    }

    private void OnHowPlayButtonClicked()
    {
        Close();
        DialogManager.ShowDialog(global::DialogType.HowToPlayDialog, new DialogContext((string)null), DialogShowOption.STACK);
        UserBehaviorUtil.TrackUserBehavior("guide", "how_to_play", true);
    }
}
