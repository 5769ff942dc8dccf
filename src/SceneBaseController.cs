/*
 * Base for each scene's root controller. Awake registers the controller as SceneNavigator's
 * current scene, which lets the pending load continue and call Initialize, then sends OnCreate to
 * this object and its children. Escape first tries DialogManager.TryToCloseDialog; when that
 * returns false and no transition is running, it calls GoBack.
 */
using System;
using UnityEngine;

public abstract class SceneBaseController : MonoBehaviour, IDisposable
{
    private void Awake()
    {
        SceneNavigator.ChangeScene(this);
        BroadcastMessage("OnCreate", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Initialize(SceneContext context)
    {
    }

    public virtual void Dispose()
    {
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscape();
        }
    }

    protected virtual void OnEscape()
    {
        if (!SceneNavigator.IsInTransition && !DialogManager.TryToCloseDialog())
        {
            GoBack();
        }
    }

    protected abstract void GoBack();
}
