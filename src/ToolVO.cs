using System;

[Serializable]
public class ToolVO : ICollectable
{
    public int Id;
    public string Name;
    public int UnlockLevel;
    public string AssetName;
    public string DramaTag;
    // Inches of tunnel dug for each level passed with this tool.
    public float Speed;

    public bool IsTool
    {
        get
        {
            return true;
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

    // A tool drops as itself (ObjectList shows a dropped tool with its own sprite).
    public string GetDropAssetName()
    {
        return AssetName;
    }

    public string GetDramaTag()
    {
        return DramaTag;
    }
}
