/*
 * A dialog that flies a diamond icon to a target position and credits diamonds to the currency.
 * The static AddDiamonds overloads open it through DialogManager with a
 * WrongWordAddDiaAnimContext. Initialize then reads the sorting layer, amount, callback and target
 * from that context, using either the coin canvas position or the given position. DoOpenAction
 * starts the sequence, which credits the amount partway through and closes the dialog at the end.
 * If the dialog closes first, WillClose credits whatever is still owed, and zeroing
 * willAddDiamonds after each credit stops a second payment.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WrongWordAddDiaAnim : DialogBase<WrongWordAddDiaAnimContext>
{
    /// <summary>
    /// Overwritten from the context in Initialize; it chooses between the coin canvas position and
    /// TargetPosition.
    /// </summary>
    [SerializeField] protected bool isUseCoinCanvasPosition = true;
    [SerializeField] protected Image diamondImage;
    [SerializeField] protected Text diamondText;
    [SerializeField] protected RectTransform diamondAnimContainer;
    [SerializeField] protected Image greatImage;
    [SerializeField] protected Vector3 targetPosition;
    private TweenCallback callback;
    /// <summary>
    /// Amount still to credit; it is set to 0 once credited, so the sequence and WillClose never
    /// both add it.
    /// </summary>
    private int willAddDiamonds;
    private Sequence addDiamondsTweener;

    public override DialogType DialogType
    {
        get { return DialogType.WrongWordAddDiamondsDialog; }
    }

    /// <summary>
    ///   <para>
    ///    AddDiamonds
    /// </para>
    /// </summary>
    /// <param name="diamonds">
    ///    diamonds
    /// </param>
    /// <param name="callback">
    ///    callback
    /// </param>
    public static void AddDiamonds(int diamonds, TweenCallback callback = null, string sortingLayerName = null,
        MessageTracking from = null)
    {
        // This overload's context sets IsUseCoinCanvasPosition, so the diamond flies to
        // CoinCanvas.GetCoinPosition().
        DialogManager.ShowDialog(DialogType.WrongWordAddDiamondsDialog,
            new WrongWordAddDiaAnimContext(diamonds, callback, sortingLayerName, from), DialogShowOption.STACK);
    }

    /// <summary>
    ///   <para>
    ///    AddDiamonds to custom position
    /// </para>
    /// </summary>
    /// <param name="diamonds">
    ///    diamonds
    /// </param>
    /// <param name="targetPosition">
    ///    The position of target.
    /// </param>
    /// <param name="callback">
    ///    callback
    /// </param>
    public static void AddDiamonds(int diamonds, Vector3 targetPosition, TweenCallback callback = null,
        string sortingLayerName = null, MessageTracking from = null)
    {
        // The diamond flies to this world position instead of the coin canvas.
        DialogManager.ShowDialog(DialogType.WrongWordAddDiamondsDialog,
            new WrongWordAddDiaAnimContext(diamonds, targetPosition, callback, sortingLayerName, from), DialogShowOption.STACK);
    }

    /// <summary>
    /// Applies an optional sorting layer to this dialog's Canvas, then copies the amount, callback
    /// and target out of the context. The "+N" text is filled in but kept hidden.
    /// </summary>
    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        if (!string.IsNullOrEmpty(dialogContext.SortingLayerName))
        {
            this.sortingLayerName = dialogContext.SortingLayerName;
            var canvas = GetComponent<Canvas>();
            canvas.sortingLayerName = sortingLayerName;
        }

        willAddDiamonds = dialogContext.Diamonds;
        callback = dialogContext.Callback;
        isUseCoinCanvasPosition = dialogContext.IsUseCoinCanvasPosition;
        if (isUseCoinCanvasPosition)
        {
            targetPosition = CoinCanvas.GetCoinPosition();
        }
        else
        {
            targetPosition = dialogContext.TargetPosition;
        }
        diamondText.gameObject.SetActive(false);
        diamondText.text = string.Format("+{0}", willAddDiamonds);
    }

    protected override void DoOpenAction()
    {
        PlayGreatJobAnim();
        PlayAddDiamondsAnim();
    }

    private void PlayAddDiamondsAnim()
    {
        // Without the diamond image or its container there is nothing to animate, so the dialog
        // closes at once.
        if (null == diamondImage || null == diamondAnimContainer)
        {
            CloseImmediate();
            return;
        }
        addDiamondsTweener = DOTween.Sequence();
        addDiamondsTweener.AppendInterval(0.01f);
        var interval = 0.07f;
        var animDuration = 0.5f;
        // A clone of diamondImage starts invisible and at zero scale, 80 units above the
        // container's origin, with a random offset of up to 10 units and a random tilt of up to 30
        // degrees either way.
        var diamondAnimObj = Instantiate(diamondImage);
        diamondAnimObj.transform.SetParent(diamondAnimContainer.transform);
        diamondAnimObj.transform.localPosition = new Vector3(0, 80, 0);
        diamondAnimObj.transform.localScale = Vector3.zero;
        diamondAnimObj.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-30f, 30f));
        diamondAnimObj.transform.localPosition += ((Vector3) Random.insideUnitCircle * 10);
        diamondAnimObj.SetAlpha(0);
        diamondAnimObj.gameObject.SetActive(true);

        // The great image fades and scales in over 0.5 s, holds for 0.5 s, then fades and shrinks
        // to 0.2x over 0.5 s. It is not part of addDiamondsTweener, so WillClose does not kill it.
        var greatJobTweener = DOTween.Sequence();
        greatJobTweener.Append(greatImage.DOFade(1, 0.5f));
        greatJobTweener.Join(greatImage.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack));
        greatJobTweener.AppendInterval(0.5f);
        greatJobTweener.Append(greatImage.DOFade(0f, 0.5f));
        greatJobTweener.Join(greatImage.transform.DOScale(Vector3.one * 0.2f, 0.5f).SetEase(Ease.InBack));
        greatJobTweener.OnComplete(() =>
        {
            greatJobTweener.Kill(false);
            greatJobTweener = null;
        });

        // The diamond grows to 2x and fades in over 0.5 s, then moves to targetPosition over 0.6 s
        // while shrinking back to 1x, and it is destroyed at the end.
        var seq = DOTween.Sequence();
        seq.Join(diamondAnimObj.transform.DOScale(2, animDuration));
        seq.Join(diamondAnimObj.DOFade(1, animDuration));
        seq.Append(diamondAnimObj.transform.DOMove(targetPosition, 0.6f).SetEase(Ease.InOutQuad));
        seq.Join(diamondAnimObj.transform.DOScale(Vector3.one, 0.5f));
        seq.OnComplete(() =>
        {
            if (null != diamondAnimObj)
                Destroy(diamondAnimObj.gameObject);
        });
        addDiamondsTweener.Join(seq.SetDelay(interval));
        if (callback != null)
        {
            // With animDuration 0.5, callback fires at 1.0 s, after the credit at 0.8 s.
            addDiamondsTweener.InsertCallback(animDuration + 0.5f, callback);
        }

        addDiamondsTweener.InsertCallback(animDuration + 0.3f, () =>
        {
            // Non-positive amounts are never credited, and zeroing the amount afterwards keeps
            // WillClose from paying again.
            if (willAddDiamonds > 0)
            {
                CurrencyManager.AddDiamond(willAddDiamonds);
                willAddDiamonds = 0;
                SoundHelper.Collect();
            }
        });
        // Adds 0.3 s after the longest part before the dialog closes itself.
        addDiamondsTweener.AppendInterval(0.3F);
        addDiamondsTweener.OnComplete(() =>
        {
            print("oncomplete");
            CloseImmediate();
        });
        addDiamondsTweener.SetUpdate(true);
    }

    private void PlayGreatJobAnim()
    {
    }

    protected override void WillClose()
    {
        // Kill(false) stops the sequence without running its pending callbacks or OnComplete, so
        // callback cannot fire after closing. Diamonds not yet credited are added below instead,
        // without the sound.
        addDiamondsTweener.Kill(false);
        addDiamondsTweener = null;
        callback = null;
        if (willAddDiamonds > 0)
        {
            CurrencyManager.AddDiamond(willAddDiamonds);
            willAddDiamonds = 0;
        }

        base.WillClose();
    }
}
