/*
 * Shows an item icon. In Awake it loads the drop sprite or the normal sprite for Id from
 * ObjectList and resizes the image to the sprite's native size, so Id must be set before Awake
 * runs. ChangeSprite swaps the sprite and resizes it again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public int Id;

    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private bool useDropAsset;

    void Awake()
    {
        if (useDropAsset)
        {
            iconImage.sprite = ObjectList.Instance.GetItemDropSprite(Id);
        }
        else
        {
            iconImage.sprite = ObjectList.Instance.GetItemSprite(Id);
        }
        iconImage.SetNativeSize();
    }

    public void ChangeSprite(Sprite sprite)
    {
        iconImage.sprite = sprite;
        iconImage.SetNativeSize();
    }
}
