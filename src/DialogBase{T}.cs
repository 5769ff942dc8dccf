/// <summary>
/// Initialize casts the given context to T, which is null when the context is of another type.
/// </summary>
public abstract class DialogBase<T> : DialogBase where T : DialogContext
{
    protected T dialogContext;

    public override void Initialize(DialogContext context)
    {
        dialogContext = context as T;
        base.Initialize(context);
    }
}
