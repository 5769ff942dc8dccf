/// <summary>
/// Level clear dialog context.
/// </summary>
public class LevelClearDialogContext : DialogContext
{
    /// <summary>
    /// Carries which level was cleared and whether it was the last, and passes the source tracking
    /// to DialogContext.
    /// </summary>
    public LevelClearDialogContext(int levelOrder, bool isLastLevel, MessageTracking from = null)
        : base(from)
    {
        LevelOrder = levelOrder;
        IsLastLevel = isLastLevel;
    }

    /// <summary>
    /// Read by LevelClearDialog for rewards, the ad choice and collectible progress.
    /// </summary>
    public int LevelOrder { get; private set; }

    public bool IsLastLevel { get; private set; }
}
