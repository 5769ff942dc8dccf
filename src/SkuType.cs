/*
 * SKU kinds, with Invalid as the zero default, and display states Normal, Hot and Best.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SkuType
{
    Invalid,
    RemoveAds,
    Price,
}

public enum SkuStateType
{
    Normal,
    Hot,
    Best,
}
