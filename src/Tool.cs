/*
 * Loads the sprite for Id into iconImage at Awake, resized to its native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tool : MonoBehaviour
{
    public int Id;

    [SerializeField]
    private Image iconImage;

    void Awake()
    {
        iconImage.sprite = ObjectList.Instance.GetToolSprite(Id);
        iconImage.SetNativeSize();
    }
}
