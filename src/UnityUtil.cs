/*
 * Image helpers, callable as UnityUtil.SetAlpha(image, 0f) or image.SetAlpha(0f): SetAlpha keeps
 * the colour and changes its alpha; SetColor sets an HTML colour such as "#FFFFFF" and ignores a
 * string that does not parse.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UnityUtil
{
    public static void SetAlpha(this Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    public static void SetColor(this Image image, string htmlColor)
    {
        Color color;
        if (ColorUtility.TryParseHtmlString(htmlColor, out color))
        {
            image.color = color;
        }
    }
}
