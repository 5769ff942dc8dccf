/// <summary>
/// Carries the won diamonds, the multiplier and the spin result into AdRewardDialog; only
/// ShouldLaunchLuckySpin can be set after construction, and from goes to the base context.
/// </summary>
public class AdRewardDialogContext : DialogContext
{
    public int Diamonds { get; private set; }

    public int Multiplier { get; private set; }

    public LuckySpinResult SpinResult { get; private set; }

    public bool ShouldLaunchLuckySpin { get; set; }

    public AdRewardDialogContext(int diamonds, int multiplier, LuckySpinResult spinResult, MessageTracking from = null) : base(from)
    {
        Diamonds = diamonds;
        Multiplier = multiplier;
        SpinResult = spinResult;
    }
}
