/*
 * Screen transition that flashes a full-screen image. Entering fades it from transparent to opaque
 * black, exiting fades it back out, and each end reports TransitionType.Flash through the matching
 * finish callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class FlashTransition : TransitionBase
{
    [SerializeField]
    private Image targetImage;

    public override TransitionType TransitionType
    {
        get
        {
            return TransitionType.Flash;
        }
    }

    public override void OnEnter()
    {
        // Runs before tweener is reassigned so that an earlier enter or exit sequence does not
        // keep fading the same image.
        KillTween();

        // Colour and alpha are reset so the fade always starts from transparent black, whatever
        // state the image was left in.
        targetImage.color = Color.black;
        targetImage.SetAlpha(0f);

        tweener = DOTween.Sequence();
        tweener.Append(targetImage.DOFade(1f, 0.16f));
        // SetUpdate(true) runs the 0.16 s fade on unscaled time, so it still plays when the time
        // scale is zero.
        tweener.SetUpdate(true);
        tweener.OnComplete(() =>
        {
            if (OnEnterDidFinish != null)
            {
                OnEnterDidFinish(this.TransitionType);
            }
        });
    }

    public override void OnExit()
    {
        KillTween();

        tweener = DOTween.Sequence();
        tweener.Append(targetImage.DOFade(0f, 0.16f));
        tweener.SetUpdate(true);
        tweener.OnComplete(() =>
        {
            if (OnExitDidFinish != null)
            {
                OnExitDidFinish(this.TransitionType);
            }
        });
    }
}
