/*
 * Remote triggers, read from the platform's config string: a JSON object whose keys are trigger
 * names. Without a config string, or without the key, a trigger is null and callers keep their
 * defaults. GetServerTrigger asks the platform to force a fresh config first.
 */
using SimpleJSON;

public static class ConfigController
{
    public static JSONNode GetTrigger(string name)
    {
        return GetTrigger(name, false);
    }

    public static JSONNode GetServerTrigger(string name)
    {
        return GetTrigger(name, true);
    }

    /// <summary>
    /// 1 or more turns on the minimum interval between interstitials; 0 without the trigger.
    /// </summary>
    public static int GetInterstialIntervalEnable()
    {
        JSONNode trigger = GetTrigger("interstial_interval");
        return trigger != null ? trigger.AsInt : 0;
    }

    private static JSONNode GetTrigger(string name, bool force)
    {
        string config = Reg.PlatformAPI.GetConfigString(force);
        return string.IsNullOrEmpty(config) ? null : JSON.Parse(config)[name];
    }
}
