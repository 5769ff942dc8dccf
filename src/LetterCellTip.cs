/*
 * Shows a short-lived pop-up over a letter cell that names what its colour means, then removes
 * itself. SetState picks the background sprite and two texts for the colour. It then runs one
 * DOTween sequence that fades the pop-up in while lifting it, waits, lifts it again, fades it out
 * and finally calls Dispose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LetterCellTip : MonoBehaviour
{
    [SerializeField]
    protected Image imageBg;              //Background image

    public RectTransform MyTransform;
    [SerializeField]
    protected CanvasGroup canvasGroup;    //Tip into the view
    [SerializeField]
    protected Text stateText;             //Tip main text
    [SerializeField]
    protected Text descriptionText;       //Tip marker text
    [SerializeField]
    protected Sprite greenSprite;         //canvans background pictures
    [SerializeField]
    protected Sprite yellowSprite;
    [SerializeField]
    protected Sprite graySprite;

    /// <summary>
    /// Holds the running show-and-hide sequence so that SetState and Dispose can kill it before
    /// starting over or destroying the object.
    /// </summary>
    private Sequence tweener;             //Motion Tweener provides the UI view fun

    public void SetState(ColorState state)
    {
        // Killing first keeps a repeated SetState from leaving two sequences driving the same
        // alpha and position.
        tweener.Kill();
        tweener = null;
        canvasGroup.alpha = 0f;

        // Offsets are measured from the position at call time: a tip placed at y 90 rises to 105,
        // then to 120.
        float y = MyTransform.anchoredPosition.y;
        // None and HINT match no case, so the prefab's own sprite and texts stay as they are.
        switch (state)
        {
            case ColorState.GREEN:
                imageBg.sprite = greenSprite;
                stateText.text = "BLUE";
                descriptionText.text = "Correct Letter\nCorrect Place";
                break;
            case ColorState.YELLOW:
                imageBg.sprite = yellowSprite;
                stateText.text = "YELLOW";
                descriptionText.text = "Correct Letter\nWrong Place";
                break;
            case ColorState.GRAY:
                imageBg.sprite = graySprite;
                stateText.text = "WHITE";
                descriptionText.text = "Wrong Letter";
                break;
        }

        tweener = DOTween.Sequence();
        tweener.Append(canvasGroup.DOFade(1, 0.15f));
        tweener.Join(MyTransform.DOAnchorPosY(y + 15, 0.1f));
        tweener.AppendInterval(1.5f);
        tweener.Append(MyTransform.DOAnchorPosY(y + 30, 0.2f));
        tweener.Append(canvasGroup.DOFade(0, 0.1f));
        // The whole run lasts about 1.95 s (0.15 + 1.5 + 0.2 + 0.1) before the tip destroys
        // itself.
        tweener.OnComplete(() =>
        {
            Dispose();
        });
    }

    public void Dispose()
    {
        tweener.Kill();
        tweener = null;
        GameObject.Destroy(gameObject);
    }
}
