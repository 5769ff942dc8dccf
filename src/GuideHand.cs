/*
 * Animates a pointing-hand image. ShowGuide fades it in at 0.8 scale and then starts an endless
 * press loop, which StopGuide or Dispose kills. Initialize must run first, because it caches the
 * Image that ShowGuide uses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideHand : MonoBehaviour
{
    public RectTransform MyRectTransform;
    
    private Image img;
    private Sequence tweener;

    public virtual void Initialize()
    {
        img = gameObject.GetComponent<Image>();
    }

    public virtual void Dispose()
    {
        // 释放动画
        if(tweener != null)
        {
            tweener.Kill(); 
            tweener = null;
        }
    }

    public void ShowGuide()
    {
        UnityUtil.SetAlpha(img, 0.0f);
        gameObject.SetActive(true);
        MyRectTransform.localScale = 0.8f * Vector3.one;
        img.DOFade(0.8f, 0.2f).OnComplete(StartLoop);
    }

    private void StartLoop()
    {
        // The loop's home position is wherever the hand sits when the fade ends.
        Vector3 pos1 = MyRectTransform.position;
        Vector3 pos2 = new Vector3(pos1.x - 0.1f, pos1.y + 0.1f, pos1.z);

        // One cycle lasts 1.0 s: nudge 0.1 up and left, press to 0.7, hold, release to 0.8,
        // return, pause.
        tweener = DOTween.Sequence();
        tweener.Append(MyRectTransform.DOMove(pos2, 0.1f));
        tweener.Append(MyRectTransform.DOScale(0.7f, 0.1f));
        tweener.AppendInterval(0.2f);
        tweener.Append(MyRectTransform.DOScale(0.8f, 0.1f));
        
        tweener.Append(MyRectTransform.DOMove(pos1, 0.1f));
        tweener.AppendInterval(0.5f);

        tweener.SetLoops(-1, LoopType.Restart);
        // SetUpdate(true) makes the loop ignore Time.timeScale, so it keeps animating while time
        // is scaled to zero.
        tweener.SetUpdate(true);
    }

    public void StopGuide()
    {
        // 释放动画
        if(tweener != null)
        {
            tweener.Kill(); 
            tweener = null;
        }

        gameObject.SetActive(false);
    }
}
