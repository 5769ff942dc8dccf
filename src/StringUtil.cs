/*
 * String helpers for answers and letters.
 */
using System;
using System.Linq;

public static class StringUtil
{
    public static bool IsEqualToIgnoreCase(string a, string b)
    {
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The string with each letter kept once, in order of first appearance: "APPLE" gives "APLE".
    /// </summary>
    public static string UniqueLetters(string str)
    {
        return new string(str.Distinct().ToArray());
    }
}
