/*
 * Flies a hint marker in an arc from one point to another, spins it once, pops its scale and then
 * destroys its own GameObject. StartWith builds the whole run as one sequence; the optional
 * callback fires when the flight ends, before the scale pop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintAnim : MonoBehaviour
{
    public RectTransform MyTransform;

    [SerializeField]
    protected RectTransform containerTransform;
    [SerializeField]
    protected CanvasGroup canvasGroup;
    [SerializeField]
    protected Image bgImage;

    protected Sequence tweener;

    public void StartWith(Vector3 fromPosition, Vector3 toPosition, TweenCallback callback = null)
    {
        // The arc peaks 1.5 units above the midpoint; the three points go through
        // PathGenerator.GetSmoothPoints with 20, and the result is followed linearly over 0.5
        // seconds.
        Vector3 mid = (fromPosition + toPosition) * 0.5f;

        List<Vector3> points = PathGenerator.GetSmoothPoints(new Vector3[] {
            fromPosition, 
            mid + Vector3.up * 1.5f,
            toPosition
            }, 20);

        canvasGroup.alpha = 0;
        containerTransform.position = fromPosition;

        tweener = DOTween.Sequence();

        tweener.Append(containerTransform.DOPath(points.ToArray(), 0.5f, PathType.Linear, PathMode.Full3D, 10));
        tweener.Join(canvasGroup.DOFade(0.8f, 0.4f).SetDelay(0.1f));


        if(callback != null)
        {
            tweener.AppendCallback(callback);
        }

        tweener.Append(containerTransform.DOScale(new Vector3(1.25f, 1.25f, 1f), 0.15f));

        Sequence shakeAnim = DOTween.Sequence();
        shakeAnim.Append(containerTransform.DOBlendableLocalRotateBy(Vector3.forward * 135, 0.2f));
        shakeAnim.Append(containerTransform.DOBlendableLocalRotateBy(Vector3.forward * 135, 0.2f));
        shakeAnim.Append(containerTransform.DOBlendableLocalRotateBy(Vector3.forward * 90, 0.15f));

        // Inserted at time zero, the turns add up to 360 degrees over 0.55 seconds, so the marker
        // ends at its starting angle while the flight and pop run.
        tweener.Insert(0f, shakeAnim);

        tweener.Append(containerTransform.DOScale(new Vector3(1, 1, 1), 0.1f));
        tweener.Join(canvasGroup.DOFade(0.6f, 0.1f));
        tweener.OnComplete(() => {
            GameObject.Destroy(gameObject);
        });
    }
}
