/*
 * Base of the scene transitions. OnEnter covers the screen and then calls OnEnterDidFinish; OnExit
 * uncovers it and then calls OnExitDidFinish. Both are plain delegate fields, so a caller may set
 * them (DramaManager) or add to them (SceneNavigator).
 */
using DG.Tweening;
using UnityEngine;

public delegate void TransitionDidFinish(TransitionType transitionType);

public abstract class TransitionBase : MonoBehaviour
{
    public TransitionDidFinish OnEnterDidFinish;
    public TransitionDidFinish OnExitDidFinish;

    protected Sequence tweener;

    public abstract TransitionType TransitionType { get; }

    // Nothing to set up in the base; a transition may override it.
    public virtual void Initialize()
    {
    }

    public abstract void OnEnter();

    public abstract void OnExit();

    public void DestroySelf()
    {
        KillTween();
        Destroy(gameObject);
    }

    protected void KillTween()
    {
        tweener.Kill();
        tweener = null;
    }
}
