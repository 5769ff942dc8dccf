/*
 * Formats gold amounts as text; the one-argument overload prints the bare number.
 */
using UnityEngine;

public static class FormatUtil
{
    public static string FormatGold(string format, int value)
    {
        return string.Format(format, value);
    }

    public static string FormatGold(int value)
    {
        return FormatGold("{0}", value);
    }
}
