using UnityEngine;

public static class FormatUtil
{
    public static string FormatGold(string foramt, int value)
    {
        return string.Format(foramt, value);
    }

    public static string FormatGold(int value)
    {
        return FormatGold("{0}", value);
    }
}
