/*
 * The game's access to PlayerPrefs. Bools are stored as ints (1 for true, 0 for false), and the
 * interstitial interval check reads the time of the last interstitial saved under
 * PrefKeys.LAST_SHOW_INTERSTIAL_TIME (DateTime ticks as a string; none counts as long ago).
 */
using System;
using UnityEngine;

public static class CPlayerPrefs
{
    private const int INTERSTIAL_INTERVAL_SECONDS = 60;

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True when at least INTERSTIAL_INTERVAL_SECONDS have passed since the last interstitial.
    /// </summary>
    public static bool IsOverInterstialInterval()
    {
        long lastTime = Convert.ToInt64(GetString(PrefKeys.LAST_SHOW_INTERSTIAL_TIME, "0"));
        return DateTime.Now.Ticks - lastTime >= INTERSTIAL_INTERVAL_SECONDS * TimeSpan.TicksPerSecond;
    }
}
