/*
 * The player's diamonds, saved under PrefKeys.USER_DIAMOND_COUNT (a new player has none). Each
 * change is saved at once and dispatches DiamondCountChanged with the new count, which CoinAnim
 * listens for.
 */
public static class CurrencyManager
{
    public static int DiamondCount
    {
        get
        {
            return CPlayerPrefs.GetInt(PrefKeys.USER_DIAMOND_COUNT, 0);
        }

        private set
        {
            CPlayerPrefs.SetInt(PrefKeys.USER_DIAMOND_COUNT, value);
            CPlayerPrefs.Save();
            Reg.EventDispatcher.DispatchEvent<int>(AppEventType.DiamondCountChanged, value);
        }
    }

    public static void AddDiamond(int count)
    {
        DiamondCount += count;
    }

    public static void SubDiamond(int count)
    {
        DiamondCount -= count;
    }
}
