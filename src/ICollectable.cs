/// <summary>
/// Read-only description of a collectable item, including its unlock level and tool flag.
/// </summary>
public interface ICollectable
{
    int GetId();

    string GetName();

    int GetUnlockLevel();

    string GetAssetName();

    string GetDropAssetName();

    string GetDramaTag();

    bool IsTool { get; }
}
