/*
 * Drives a pointing hand and its halo with one looping DOTween sequence. Both Play methods first
 * call SetActive(true), which kills the stored sequence and shows both images, so only one
 * animation runs at a time; SetActive(false) stops the loop and hides them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HandAnim : MonoBehaviour
{
    [SerializeField]
    Image hand;
    [SerializeField]
    Image halo;

    Sequence tweener;

    public void SetActive(bool value)
    {
        tweener.Kill(false);
        tweener = null;
        hand.gameObject.SetActive(value);
        halo.gameObject.SetActive(value);
    }

    public void PlayHandMoveAnim(Vector3 clickPosition, Vector3 target)
    {
        SetActive(true);

        target += new Vector3(1,-1,0);

        hand.transform.position = clickPosition + new Vector3(1f,-1,0);
        hand.transform.localScale = Vector3.one;
        hand.SetAlpha(1);

        // The hand is moved first, so reading its anchored position here puts the halo at a fixed
        // (-75, 72) offset from the hand's new spot.
        halo.rectTransform.anchoredPosition = hand.rectTransform.anchoredPosition + new Vector2(-75f, 72f); ;
        halo.transform.localScale = Vector3.zero;
        halo.SetAlpha(1);

        tweener = DOTween.Sequence();
        // One loop takes 1.4 seconds: a 0.2 second pause, the hand made opaque again, the halo
        // growing and fading for 0.4 seconds while the hand moves for 1.0 second, then the hand
        // fading out over 0.2.
        tweener.AppendInterval(0.2f);
        tweener.AppendCallback(() => { hand.SetAlpha(1); });
        //scale & fadeOut
        tweener.Append(halo.transform.DOScale(Vector3.one * 1f, 0.4f));
        tweener.Join(halo.DOFade(0, 0.4f));
        //move
        tweener.Join(hand.transform.DOMove(target, 1.0f));
        tweener.Append(hand.DOFade(0, 0.2f));

        tweener.SetLoops(-1);
    }

    public void PlayHandClickAnim(Vector3 clickPosition)
    {
        SetActive(true);
        hand.transform.position = clickPosition + new Vector3(1f, -1, 0);
        hand.SetAlpha(1);

        halo.rectTransform.anchoredPosition = hand.rectTransform.anchoredPosition + new Vector2(-75f, 72f); ;
        halo.transform.localScale = Vector3.zero;
        halo.SetAlpha(1);

        tweener = DOTween.Sequence();
        //scale
        tweener.Append(hand.transform.DOScale(Vector3.one * 0.9f, 0.4f));
        tweener.Append(halo.transform.DOScale(Vector3.one * 1f, 0.4f));
        tweener.Join(halo.DOFade(0, 0.4f));
        tweener.Join(hand.transform.DOScale(Vector3.one, 0.4f));

        tweener.SetLoops(-1);
    }

}
