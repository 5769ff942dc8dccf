public class ColorGuideDialogContext : DialogContext
{
    /// <summary>
    /// The clue line's anchored height, at which the guide is shown.
    /// </summary>
    public float positionY;

    public ColorGuideDialogContext() : base((string)null)
    {
    }
}
