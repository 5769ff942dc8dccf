/// <summary>
/// Shows coins as the bare number, or "Unlimited" when infinite.
/// </summary>
public static class Formatter
{
    public static string FormatCoins(int coins, bool isInfinite = false)
    {
        return isInfinite ? "Unlimited" : string.Format("{0}", coins);
    }
}
