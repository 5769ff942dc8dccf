/// <summary>
/// Adds a typed context. The as cast leaves sceneContext null when Initialize receives a context of
/// another type, and Dispose clears it.
/// </summary>
public abstract class SceneBaseController<T> : SceneBaseController where T : SceneContext
{
    protected T sceneContext;

    public override void Initialize(SceneContext context)
    {
        sceneContext = context as T;
        base.Initialize(context);
    }

    public override void Dispose()
    {
        base.Dispose();
        sceneContext = null;
    }
}
