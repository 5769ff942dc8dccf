/*
 * Global state shared across scenes: screen size, the app-wide event dispatcher, and the platform
 * API, which stays null until assigned.
 */
using UnityEngine;

public static class Reg
{
    public static Vector2 ScreenSize;

    public static readonly AppEventDispatcher EventDispatcher = new AppEventDispatcher("Global");
    public static IPlatformAPI PlatformAPI = null;
    public static bool isRecordUserBehavior = false;
}
