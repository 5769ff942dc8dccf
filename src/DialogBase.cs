/*
 * Base of every dialog. DialogManager builds a dialog from its prefab, calls Initialize with the
 * context and then OnOpen, which plays DoOpenAction and tells the manager that it is open. Close
 * runs WillClose and then DoCloseAction, whose animation ends in DidClose: that tells the manager
 * through OnOneDialogClosedCallback and destroys the object. CloseImmediate skips the animation.
 * Dispose, used when the scene changes, destroys the dialog without telling the manager.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class DialogBase : MonoBehaviour
{
    [SerializeField]
    protected CanvasGroup canvasGroup;
    [SerializeField]
    protected RectTransform viewRectTransform;

    /// <summary>
    /// Holds the running open or close animation.
    /// </summary>
    protected Sequence tweener;
    /// <summary>
    /// The view's scale as built, read in Initialize; the animations scale from and back to it.
    /// </summary>
    protected Vector3 originViewScaleValue = Vector3.one;
    protected string sortingLayerName;

    public event Action<DialogBase> OnOneDialogOpenedCallback;
    public event Action<DialogBase> OnOneDialogClosedCallback;
    public event Action<DialogBase> OnOneDialogReplacedCallback;

    /// <summary>
    /// Set by the first close, so that WillClose and DidClose run once.
    /// </summary>
    private bool isClosing;

    public abstract DialogType DialogType { get; }

    public virtual void Initialize(DialogContext context)
    {
        originViewScaleValue = viewRectTransform.localScale;
    }

    public virtual void OnOpen()
    {
        DoOpenAction();
        if (null != OnOneDialogOpenedCallback)
        {
            OnOneDialogOpenedCallback(this);
        }
    }

    // Another dialog is stacked over this one.
    public virtual void OnHide()
    {
    }

    // The dialog over this one has closed.
    public virtual void OnRestore()
    {
    }

    // Another dialog takes this one's place: it leaves the queue, then closes.
    public virtual void OnReplace()
    {
        if (null != OnOneDialogReplacedCallback)
        {
            OnOneDialogReplacedCallback(this);
        }
        Close();
    }

    // DialogManager has already taken the dialog off its queue.
    public virtual void OnEscapeClose()
    {
        Close();
    }

    public virtual void OnClose()
    {
        CloseImmediate();
    }

    public virtual bool Closable()
    {
        return true;
    }

    public virtual bool ShouldCloseOnEscape()
    {
        return true;
    }

    public void Close()
    {
        if (isClosing) return;
        isClosing = true;
        WillClose();
        DoCloseAction();
    }

    public void CloseImmediate()
    {
        if (isClosing) return;
        isClosing = true;
        WillClose();
        DidClose();
    }

    public virtual void Dispose()
    {
        if (!isClosing)
        {
            isClosing = true;
            WillClose();
        }
        tweener.Kill();
        tweener = null;
        Destroy(gameObject);
    }

    // Subclasses remove their handlers here.
    protected virtual void WillClose()
    {
    }

    protected virtual void DoOpenAction()
    {
        // Starts narrow and flat, widens while fading in, then grows to full height.
        canvasGroup.alpha = 0f;
        viewRectTransform.localScale = new Vector3(originViewScaleValue.x * 0.25f, originViewScaleValue.y * 0.3f, originViewScaleValue.z);
        tweener = DOTween.Sequence();
        tweener.Append(canvasGroup.DOFade(1f, 0.15f));
        tweener.Join(viewRectTransform.DOScale(new Vector3(originViewScaleValue.x, originViewScaleValue.y * 0.3f, originViewScaleValue.z), 0.15f));
        tweener.Append(viewRectTransform.DOScale(originViewScaleValue, 0.15f));
        tweener.SetUpdate(true);
    }

    protected virtual void DoCloseAction()
    {
        // The reverse of the open animation, ending in DidClose.
        tweener.Kill();
        tweener = DOTween.Sequence();
        tweener.Append(viewRectTransform.DOScale(new Vector3(originViewScaleValue.x, originViewScaleValue.y * 0.3f, originViewScaleValue.z), 0.15f));
        tweener.Append(canvasGroup.DOFade(0f, 0.15f));
        tweener.Join(viewRectTransform.DOScale(new Vector3(originViewScaleValue.x * 0.25f, originViewScaleValue.y * 0.3f, originViewScaleValue.z), 0.15f));
        tweener.OnComplete(DidClose);
        tweener.SetUpdate(true);
    }

    protected void DidClose()
    {
        if (null != OnOneDialogClosedCallback)
        {
            OnOneDialogClosedCallback(this);
        }
        Destroy(gameObject);
    }
}
