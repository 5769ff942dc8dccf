/*
 * Story tests that write a save with a chosen level through StartWith and then play through the
 * Player commands. They check the tools and items on the home screen, which scene a level opens
 * in, the order in which the drama's parts appear after a right answer, skipping the drama, the
 * clear dialog's progress bar and the recorded escape after level 200.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The escape story through the player: tools and items, the Synopsis scene, dramas, the escape.
/// </summary>
public class StoryTests : Player
{
    // Starts again with the given level to play and the one before it passed.
    private void StartAt(int level)
    {
        // Marking the level before as passed sets up the save as if it had been reached in play;
        // the wait lets the home screen load.
        StartWith("\"current_level\":" + level + ",\"max_passed_level\":" + (level - 1));
        Run("wait 1");
    }

    // Screens every 0.2 s for the given time.
    private string Watch(float seconds)
    {
        // Takes (int)(seconds / 0.2f) dumps 0.2 s apart and joins them, so IndexOf on the result
        // shows which text appeared first.
        return string.Concat(Enumerable.Range(0, (int)(seconds / 0.2f)).Select(i => Run("wait 0.2", "screen")));
    }

    [Fact]
    public void HomeShowsToolInUseAndItemsCollected()
    {
        StartAt(61);
        var home = Run("screen");
        Assert.Contains("Tools/Hammer <tool_hammer>", home);
        Assert.DoesNotContain("Spoon", home);
        Assert.Contains("Items/Poster <item_poster>", home);
        Assert.Contains("Items/Key <item_key>", home);
        Assert.DoesNotContain("Items/Map", home);
    }

    [Fact]
    public void UnlockingLevelPlaysInSynopsis()
    {
        StartAt(4);
        Run("tap Play", "wait 2");
        // The dump starts with the scene name: level 4 is expected to open in Synopsis and level 5
        // in Main.
        Assert.StartsWith("Synopsis", Run("screen"));
        StartAt(5);
        Run("tap Play", "wait 2");
        Assert.StartsWith("Main", Run("screen"));
    }

    [Fact]
    public void DramaShowsBlindDramaProgressThenLevelClear()
    {
        StartAt(4);
        Run("tap Play", "wait 2");
        Type("CUP");
        var shown = Watch(6);
        int blind = shown.IndexOf("Blind(Clone)");
        int drama = shown.IndexOf("view/Spoon <tool_spoon>");
        int today = shown.IndexOf("Today's progress: <color=#3befff>2</color> inch.");
        int progress = shown.IndexOf("Overall progress: <color=#fdd906>2</color> inch.");
        int clear = shown.IndexOf("LevelClearDialog");
        // Each index is where its text first appears, and the whole capture is the failure message
        // so a wrong order can be seen.
        Assert.True(blind >= 0 && blind < drama && drama < today && today < progress && progress < clear, shown);
    }

    [Fact]
    public void SkipGoesStraightToLevelClear()
    {
        StartAt(4);
        Run("tap Play", "wait 2");
        Type("CUP");
        Assert.Contains("PrisonAnimDialog", Run("wait 2", "screen"));
        // No wait comes between Skip and the dump: the animation dialog must be gone and the clear
        // dialog shown at once.
        var shown = Run("tap Skip", "screen");
        Assert.DoesNotContain("PrisonAnimDialog", shown);
        Assert.Contains("LevelClearDialog", shown);
    }

    [Fact]
    public void LevelClearBarShowsProgressTowardNextCollectible()
    {
        StartAt(7);
        Run("tap Play", "wait 2");
        Type("SUN");
        // The spoon came at level 4, the poster comes at 10: 3 of 5 levels done.
        Assert.Matches(@"GoodsProgress \[\d+\] slider 0\.6", Run("wait 3", "screen"));
    }

    [Fact]
    public void EscapeAtLevel200IsRecorded()
    {
        // A save at level 200 with 199 passed, so one right answer reaches the escape.
        StartAt(200);
        Run("tap Play", "wait 2");
        Type("LIGHT");
        Assert.Contains("You escaped!", Run("wait 4", "screen"));
        Assert.Contains("ALL LEVELS CLEARED", Run("tap Continue", "wait 1", "screen"));
        Assert.Contains("EscapedBg <game_escaped>", Run("tap Continue", "wait 2", "screen"));
        Restart();
        var home = Run("wait 1", "screen");
        // After a relaunch the home screen is expected to show the escaped version and not the
        // normal one.
        Assert.Contains("Escaped <home_escaped>", home);
        Assert.DoesNotContain("Normal", home);
    }
}
