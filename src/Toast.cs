/*
 * Shows a short message over the other dialogs. UpdateToast sets the text and starts the time
 * again, so a second message replaces the first; after 2 seconds the toast closes and calls the
 * dismiss callback it was last given.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Toast : DialogBase
{
    [SerializeField] private Text toastText;

    private const float DefaultDismissDuration = 2f;

    private Action dismissCallback;
    private Sequence dismissTweener;

    public override DialogType DialogType
    {
        get { return DialogType.Toast; }
    }

    public void UpdateToast(string toast, Action dismissCallback)
    {
        this.toastText.text = toast;
        this.dismissCallback = dismissCallback;
        dismissTweener.Kill();
        dismissTweener = DOTween.Sequence();
        dismissTweener.AppendInterval(DefaultDismissDuration);
        dismissTweener.OnComplete(OnDismiss);
        dismissTweener.SetUpdate(true);
    }

    private void OnDismiss()
    {
        dismissTweener = null;
        Action callback = dismissCallback;
        dismissCallback = null;
        Close();
        if (null != callback)
        {
            callback();
        }
    }

    protected override void WillClose()
    {
        dismissTweener.Kill();
        dismissTweener = null;
        base.WillClose();
    }
}
