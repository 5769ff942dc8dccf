/*
 * Serializable item record whose fields are filled by deserialization and exposed through the
 * ICollectable getters. IsTool is fixed at false.
 */
using System;

[Serializable]
public class ItemVO : ICollectable
{
    public int Id;
    public string Name;
    public float Value;
    public string Description;
    public int UnlockLevel;
    public string AssetName;
    public string DropAssetName;
    public string DramaTag;

    public bool IsTool
    {
        get
        {
            return false;
        }
    }

    public int GetId()
    {
        return Id;
    }

    public string GetName()
    {
        return Name;
    }

    public int GetUnlockLevel()
    {
        return UnlockLevel;
    }

    public string GetAssetName()
    {
        return AssetName;
    }

    public string GetDropAssetName()
    {
        return DropAssetName;
    }

    public string GetDramaTag()
    {
        return DramaTag;
    }
}
