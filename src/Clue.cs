/*
 * Shows a short message that scales and fades in, then closes itself after 1.5 seconds with the
 * reverse animation; the coroutine started in Initialize calls Close, which runs DoCloseAction.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Clue : DialogBase<ClueDialogContext>
{
    [SerializeField] private Text clueText;

    private const float DefaultAutoDismissDuration = 1.5f;		// 默认自动关闭间隔时间

    public override DialogType DialogType
    {
        get { return DialogType.Clue; }
    }
	
	public override void Initialize(DialogContext context)
	{
        base.Initialize(context);
        this.clueText.text = this.dialogContext.Message;
        StartCoroutine(AutoDismiss(DefaultAutoDismissDuration));
	}

    private IEnumerator AutoDismiss(float dismissTime)
    {
        yield return new WaitForSeconds(dismissTime);
        Close();
    }

    protected override void DoOpenAction()
    {
        this.canvasGroup.alpha = 0f;
        // Starts narrow and flat: it widens to full width in 0.15 s while fading in, then grows to
        // full height in the next 0.15 s.
        this.viewRectTransform.localScale = new Vector3(0.25f, 0.3f, 1f);
        this.tweener = DOTween.Sequence();
        this.tweener.Append(this.canvasGroup.DOFade(1f, 0.15f));
        this.tweener.Join(this.viewRectTransform.DOScale(new Vector3(1f, 0.3f, 1f), 0.15f));
        this.tweener.Append(this.viewRectTransform.DOScale(Vector3.one, 0.15f));
        // SetUpdate(true) runs the sequence on unscaled time, so it plays even when Time.timeScale
        // is 0.
        this.tweener.SetUpdate(true);
    }

    protected override void DoCloseAction()
    {
        if (null != this.tweener)
        {
            // Any running open sequence is killed so the two animations don't drive the same scale
            // at once.
            this.tweener.Kill();
            this.tweener = null;
        }
        this.tweener = DOTween.Sequence();
        this.tweener.Join(this.viewRectTransform.DOScale(new Vector3(1f, 0.3f, 1f), 0.15f));
        this.tweener.Append(this.canvasGroup.DOFade(0f, 0.15f)).OnComplete(DidClose);
        this.tweener.Join(this.viewRectTransform.DOScale(new Vector3(0.25f, 0.3f), 0.15f));
        this.tweener.SetUpdate(true);
    }
}
