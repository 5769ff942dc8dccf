/*
 * Shows a tutorial dialog that shrinks a mask onto one screen point and loops a hand animation
 * near it. Initialize copies the context's mask position, mask scale and hand start into fields
 * and attaches the guide object, which WillClose detaches. DoOpenAction then starts the mask tween
 * and either a move loop toward Target or an in-place click loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideTutorialDialogContext : DialogContext
{
    public IGuideObject Object{ get; private set; }

    public Vector3 MaskPosition{ get; private set; }

    public float MaskScaleValue{ get; private set; }

    public Vector3? Target{ get; private set;}

    public Vector3? HandPosition{ get; private set;}

    /// <summary>
    /// A null handPosition makes the hand start at the mask position; the default maskScaleValue of
    /// 3 becomes a mask scale of (3, 3, 1) in Initialize.
    /// </summary>
    public GuideTutorialDialogContext(IGuideObject obj, Vector3 maskPosition, Vector3? handPosition, Vector3? target = null, float maskScaleValue = 3f, MessageTracking from = null) : base(from)
    {
        this.Object = obj;
        this.MaskPosition = maskPosition;
        this.MaskScaleValue = maskScaleValue;
        this.HandPosition = handPosition;
        this.Target = target;
    }
}

public class GuideTutorialDialog : DialogBase<GuideTutorialDialogContext> {

    [SerializeField]
    private Image _mask;
    [SerializeField]
    private Image _hand;
    [SerializeField]
    private Image _halo;

    Vector3 _maskPosition;
    Vector3 _maskScale;
    Vector3 _handClickPosition;
    Vector3 _handTarget;

    string prevSortingLayerName;

    public override DialogType DialogType { get { return DialogType.GuideTutorialDialog; } }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        _maskPosition = dialogContext.MaskPosition;
        _maskScale = new Vector3(dialogContext.MaskScaleValue, dialogContext.MaskScaleValue, 1f);
        _handClickPosition = dialogContext.HandPosition == null ? _maskPosition : dialogContext.HandPosition.Value;

        if(dialogContext.Object != null)
        {
            dialogContext.Object.OnAttach(this);
        }

    }

    protected override void WillClose()
    {
        if(dialogContext.Object != null)
        {
            dialogContext.Object.OnDetach();
        }
        base.WillClose();
    }

    protected override void DoOpenAction()
    {
        PlayMaskAnim();

        if (dialogContext.Target != null)
        {
            // Only the click loop tweens the halo, so the move loop hides it.
            _halo.gameObject.SetActive(false);
            PlayHandClickAnim(dialogContext.Target.Value);
        }
        else
        {
            PlayHandClickAnim();
        }
    }

    protected override void DoCloseAction()
    {      
        DidClose();
    }

    public override bool ShouldCloseOnEscape()
    {
        return false;
    }

    void PlayMaskAnim()
    {
        _mask.transform.position = _maskPosition;
        // The mask starts at five times its set scale and shrinks to it over 0.6 seconds, e.g.
        // from (15, 15, 5) to (3, 3, 1); DOKill first stops any tween still targeting its
        // transform.
        _mask.transform.localScale = _maskScale * 5;
        _mask.transform.DOKill(false);
        _mask.transform.DOScale(_maskScale, 0.6f);
    }

    void PlayHandClickAnim(Vector3 target)
    {
        // Start and target both get the same (1, -1, 0) offset, so the hand sits the same way
        // beside each point while it moves for 1.5 seconds.
        _hand.transform.position = _handClickPosition + new Vector3(1f,-1,0);
        target += new Vector3(1f,-1,0);
        Sequence tweener = DOTween.Sequence();
        tweener.Append(_hand.transform.DOMove(target, 1.5f));
        tweener.Join(_hand.transform.DOScale(Vector3.one, 0.4f));
        tweener.SetLoops(-1);
    }


    void PlayHandClickAnim()
    {
        _hand.transform.position = _handClickPosition + new Vector3(1f,-1,0);
        _halo.transform.localScale = Vector3.zero;
        Sequence tweener = DOTween.Sequence();
        // One loop lasts 0.8 seconds: the hand presses to 0.9 scale, then the halo grows from zero
        // while fading out and the hand returns to full size.
        tweener.Append(_hand.transform.DOScale(Vector3.one * 0.9f, 0.4f));
        tweener.Append(_halo.transform.DOScale(Vector3.one * 1f, 0.4f));
        tweener.Join(_halo.DOFade(0, 0.4f));
        tweener.Join(_hand.transform.DOScale(Vector3.one, 0.4f));
        tweener.SetLoops(-1);
    }

}
