/*
 * Plays a captain's lines one at a time. The portrait fades and slides in, then a speech bubble
 * pops open and types out the current item's message. A tap moves to the next item or, after the
 * last one, runs the exit animation and closes. currentIndex selects the item, and the shared
 * tweener always holds the running sequence so each step can kill it. The click listener is added
 * only after typing ends and is removed on every tap.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CaptainSayingDialog : DialogBase<CaptainSayingDialogContext>
{
    [SerializeField] private Button myButton;
    [SerializeField] private Image playerImage;
    [SerializeField] private RectTransform dialog;
    [SerializeField] private CanvasGroup dialogCanvasGroup;
    [SerializeField] private Text messageText;
    [SerializeField] private ArrowTip arrowTip;
    [SerializeField] private Sprite player1;
    [SerializeField] private Sprite player2;

    private int currentIndex;
    /// <summary>
    /// Set once the last line is passed, so extra taps cannot start the exit animation twice.
    /// </summary>
    private bool finishing;
    /// <summary>
    /// The portrait's starting X, saved so the exit animations can slide it back there.
    /// </summary>
    private float originPositionX;

    public override DialogType DialogType
    {
        get { return DialogType.CaptainSayingDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        currentIndex = 0;
        finishing = false;
        // Items whose IsWordlude is true show player2; the others show player1.
        playerImage.sprite = dialogContext.Items[currentIndex].IsWordlude ? player2 : player1;
        originPositionX = playerImage.rectTransform.anchoredPosition.x;
        // The bubble stays hidden until the portrait's open animation completes.
        dialog.gameObject.SetActive(false);
    }

    protected override void WillClose()
    {
        arrowTip.StopAnim();
        myButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    public override bool ShouldCloseOnEscape()
    {
        return true;
    }

    protected override void DoOpenAction()
    {
        UnityUtil.SetAlpha(playerImage, 0f);
        tweener = DOTween.Sequence();
        tweener.Append(playerImage.DOFade(1f, 0.1f));
        tweener.Join(playerImage.rectTransform.DOAnchorPosX(0f, 0.3f));
        tweener.OnComplete(() =>
        {
            dialog.gameObject.SetActive(true);
            ShowMessage();
        });
    }

    protected override void DoCloseAction()
    {
        tweener = DOTween.Sequence();
        // Scaling to Vector3.forward, i.e. (0,0,1), flattens the bubble to nothing in X and Y.
        tweener.Append(dialog.DOScale(Vector3.forward, 0.2f));
        tweener.Join(dialogCanvasGroup.DOFade(0f, 0.2f));
        tweener.Append(playerImage.DOFade(0f, 0.15f));
        tweener.Join(playerImage.rectTransform.DOAnchorPosX(originPositionX, 0.2f));
        tweener.OnComplete(() =>
        {
            Action callback = dialogContext.Callback;
            DidClose();
            if (null != callback)
            {
                callback();
            }
        });
    }

    private void ShowMessage()
    {
        arrowTip.StopAnim();
        messageText.text = string.Empty;
        dialog.localScale = Vector3.zero;
        dialogCanvasGroup.alpha = 0f;
        tweener = DOTween.Sequence();
        // The text is cleared and the bubble zeroed first, so each line pops in from nothing with
        // an OutBack overshoot.
        tweener.Append(dialog.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        tweener.Join(dialogCanvasGroup.DOFade(1f, 0.2f));
        tweener.Append(messageText.DOText(dialogContext.Items[currentIndex].Message, 1.5f));
        // Taps only register after the 1.5 s of typing, so a line cannot be skipped mid-type.
        tweener.AppendCallback(() =>
        {
            myButton.onClick.AddListener(OnDialogClick);
        });
        tweener.OnComplete(() =>
        {
            arrowTip.PlayAnim();
        });
    }

    private void OnDialogClick()
    {
        currentIndex++;
        // Removing the listener at once keeps a second tap from advancing again before ShowMessage
        // adds it back.
        myButton.onClick.RemoveAllListeners();
        if (currentIndex < dialogContext.Items.Length)
        {
            tweener.Kill();
            tweener = null;
            playerImage.sprite = dialogContext.Items[currentIndex].IsWordlude ? player2 : player1;
            ShowMessage();
        }
        else
        {
            if (!finishing)
            {
                tweener.Kill();
                tweener = null;
                finishing = true;
                myButton.onClick.RemoveAllListeners();
                PlayQuitAnim();
            }
        }
    }

    private void PlayQuitAnim()
    {
        tweener = DOTween.Sequence();
        tweener.Append(dialog.DOScale(Vector3.forward, 0.2f));
        tweener.Join(dialogCanvasGroup.DOFade(0f, 0.2f));
        tweener.Append(playerImage.DOFade(0f, 0.15f));
        tweener.Join(playerImage.rectTransform.DOAnchorPosX(originPositionX, 0.2f));
        tweener.OnComplete(() =>
        {
            // The callback is read before CloseImmediate and called after it.
            Action callback = dialogContext.Callback;
            CloseImmediate();
            if (null != callback)
            {
                callback();
            }
        });
    }
}
