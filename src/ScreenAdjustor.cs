/*
 * Shrinks this RectTransform uniformly when the screen is narrower than the preferred width plus
 * padding on both sides. Reg.ScreenSize must be set before Awake.
 */
using UnityEngine;

public class ScreenAdjustor : MonoBehaviour
{
    [SerializeField]
    private float preferredWidth = 762;

    [SerializeField]
    private float horizontalPadding = 150;

    public float ScaleValue { get; private set; }

    void Awake()
    {
        // Example: width 720 gives (720-300)/762, about 0.55. Width 1080 gives about 1.02, so the
        // scale is left untouched.
        float value = (Reg.ScreenSize.x - horizontalPadding * 2) / preferredWidth;
        if (value >= 1)
        {
            ScaleValue = 1;
        }
        else
        {
            ScaleValue = value;

            var rectTransform = GetComponent<RectTransform>();
            rectTransform.localScale = new Vector3(ScaleValue, ScaleValue, 1);
        }
    }
}
