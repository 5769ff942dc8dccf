/*
 * AdMultipleInfo pairs a level with a count of times; AdViewIDConstants gives each ad placement a
 * distinct integer from 1 to 8.
 */
using UnityEngine;

public struct AdMultipleInfo
{
    public int level;
    public int times;
}

public static class AdViewIDConstants
{
    public const int LevelClear = 1;
    public const int Interstitial = 2;
    public const int ChapterClear = 3;
    public const int FreeHint = 4;
    public const int LuckySpin = 5;
    public const int ShopAd = 6;
    public const int LuckySpinNotify = 7;
    public const int WelBack = 8;
}
