/// <summary>
/// Dialog context carrying an optional preference key, null when not given.
/// </summary>
public class RateUsDialogContext : DialogContext
{
    public string Key { get; private set; }

    public RateUsDialogContext(string key = null, MessageTracking from = null) : base(from)
    {
        Key = key;
    }
}
