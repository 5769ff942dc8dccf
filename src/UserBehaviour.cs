/*
 * Counts, per level, the wrong words, illegal words and hints of the current play, until Reset.
 * RecordCurrentStatus hands the current level's counts, the diamond balance, the level's answer
 * and letters, and the next tool to unlock to the platform.
 */
using System.Collections.Generic;

public class UserBehaviour
{
    public static UserBehaviour Instance { get; private set; } = new UserBehaviour();

    /// <summary>
    /// Each maps a level number to how often the event happened in it; a level with no entry reads
    /// as 0 through GetCount, so levels never need registering first.
    /// </summary>
    private readonly Dictionary<int, int> wrongCounts = new Dictionary<int, int>();
    private readonly Dictionary<int, int> illegalCounts = new Dictionary<int, int>();
    private readonly Dictionary<int, int> useHintCounts = new Dictionary<int, int>();

    public void RecordWrongLevel(int level)
    {
        Increase(wrongCounts, level);
    }

    public void RecordIllegalLevel(int level)
    {
        Increase(illegalCounts, level);
    }

    public void RecordUseHint(int level)
    {
        Increase(useHintCounts, level);
    }

    public int GetWrongCount(int level)
    {
        return GetCount(wrongCounts, level);
    }

    public int GetIllegalCount(int level)
    {
        return GetCount(illegalCounts, level);
    }

    public int GetUseHintCount(int level)
    {
        return GetCount(useHintCounts, level);
    }

    /// <summary>
    /// Clears every level's counts in all three maps, not only the current level's.
    /// </summary>
    public void Reset()
    {
        wrongCounts.Clear();
        illegalCounts.Clear();
        useHintCounts.Clear();
    }

    public void RecordCurrentStatus()
    {
        int level = GameData.CurrentLevel;
        var progressInfo = GameData.LevelProgressInfo;
        var nextTool = ObjectManager.GetNextUnlockTool(level);
        // Only the current level's counts are sent; if GetNextUnlockTool returns null, 0 and an
        // empty string go in place of the tool's unlock level and name.
        Reg.PlatformAPI.RecordCurrentStatus(GetWrongCount(level), GetIllegalCount(level), GetUseHintCount(level),
            CurrencyManager.DiamondCount, level, progressInfo.Answer, progressInfo.Letters,
            nextTool != null ? nextTool.GetUnlockLevel() : 0, nextTool != null ? nextTool.GetName() : string.Empty);
    }

    private static void Increase(Dictionary<int, int> counts, int level)
    {
        // A missing key reads as 0, so the first record for a level stores 1; calling
        // RecordUseHint(3) twice leaves useHintCounts[3] at 2.
        counts[level] = GetCount(counts, level) + 1;
    }

    private static int GetCount(Dictionary<int, int> counts, int level)
    {
        int count;
        // TryGetValue avoids the KeyNotFoundException the indexer would throw for a level never
        // recorded.
        return counts.TryGetValue(level, out count) ? count : 0;
    }
}
