/*
 * Declares a Gender enum inside the ad library's namespace, so code using that namespace sees it
 * directly alongside the library's own types.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,    // The lower default value. A publisher may declare this explicitly, but need not.
        Male,      // "The UA targets users who identify as male."
        Female,      // "The UA targets users who identify as female."
    }
}
