/*
 * Opens a drama dialog and, once it is initialized, slides its scene background into place.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BurrowAnimDialog : DramaDialog
{
    [SerializeField] private GameObject flashLight;
    [SerializeField] private RectTransform scengBg;
    [SerializeField] private Item[] escapeSingleItems;

    public override DialogType DialogType
    {
        get { return DialogType.BurrowAnimDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        DoBgTransition();
    }

    private void DoBgTransition()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.2f);
        // After a 0.2 s pause, moves the background's local X to 8 over 0.2 s, easing in so it
        // starts slow and speeds up.
        sequence.Append(scengBg.transform.DOLocalMoveX(8f, 0.2f).SetEase(Ease.InQuad));
    }
}
