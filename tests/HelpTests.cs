/*
 * Checks the in-level helpers by starting the game at a saved level through PlayAt, sending taps
 * and typed words with Run and Type, and reading back tiles, answer letters and clue-cell colours
 * from the screen text. Small helpers pull the relevant objects out of that text with Objects and
 * Letters. Some tests reach private state by reflection, or dispatch events on
 * Reg.EventDispatcher, to create situations that no tap can produce, such as a loaded ad or an
 * elapsed minute. Worked diamond counts follow from the starting amount passed to PlayAt.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Help inside a level through the player: hints, free hint, shuffle, the wrong-word diamond, the spin
/// button, clue tips, the tutorials of levels 1 and 3 and the idle hands.
/// </summary>
public class HelpTests : Player
{
    // Starts the game at a saved level with diamonds (and, unless asked, the colour-click guide done), and plays.
    private string PlayAt(int level, int diamonds = 0, bool colourGuideDone = true)
    {
        // The colour guide flag is written as 1 or 0, so most tests skip the colour tutorial. The
        // tutorial tests pass false to see it.
        StartWith("\"current_level\":" + level + ",\"user_diamond_count\":" + diamonds + ",\"color_click_guide_done\":" + (colourGuideDone ? 1 : 0));
        return Run("wait 1", "tap Play", "wait 2", "screen");
    }

    /// <summary>
    /// The letters on the tile row, in screen order, which is the order that shuffle changes.
    /// </summary>
    private string Tiles() => Letters(Objects(Run("screen"), "LetterBox(Clone)"));

    /// <summary>
    /// The letters placed so far in the answer cells. The result is empty when nothing is placed.
    /// </summary>
    private string Answer() => Letters(Objects(Run("screen"), "PreviewLetterCell(Clone)"));

    /// <summary>
    /// Each clue cell is reduced to the word after cell_ in its sprite marker, so a row reads like
    /// "yellow yellow green".
    /// </summary>
    private static string Colours(string screen) =>
        string.Join(" ", Objects(screen, "LetterImageCell(Clone)").Select(x => Regex.Match(x, "<cell_(\\w+)>").Groups[1].Value));

    // The tap of the n-th clue cell (0 first) of the shown clue lines.
    private string TapClue(int n) => Run("tap " + Control(Objects(Run("screen"), "LetterImageCell(Clone)")[n]));

    // Where the spin button of the level screen (the navigator's current scene) stands.
    private static Vector2 SpinButtonAt() =>
        ((RectTransform)((Component)typeof(SceneNavigator).GetField("currentScene", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            .transform.Find("GameView/HUD/Bottom/LuckySpin")).anchoredPosition;

    /// <summary>
    /// Starting with 60 diamonds, one hint shows its flying animation, places T and leaves the
    /// count at 0, so a hint costs 60. With 0 diamonds the next hint opens the shop and places
    /// nothing.
    /// </summary>
    [Fact]
    public void HintFliesTheNextLetterInForSixtyDiamondsElseTheShopOpens()
    {
        PlayAt(5, diamonds: 60);
        var screen = Run("tap Hint", "wait 0.3", "screen");
        Assert.Contains("HintAnim(Clone)", screen);
        screen = Run("wait 2", "screen");
        Assert.Equal("T", Answer());
        Assert.Contains("Count \"0\"", screen);
        Assert.DoesNotContain("HintAnim", screen);

        screen = Run("tap Hint", "wait 1", "screen");
        Assert.Contains("ShopDialog(Clone)", screen);
        Assert.Equal("T", Answer());
    }

    /// <summary>
    /// At level 12 (EGG), three hints from 200 diamonds place E, then G, then G: 200 − 3 × 60 = 20.
    /// A fourth hint, with every letter hinted, charges nothing and does not open the shop.
    /// </summary>
    [Fact]
    public void HintTakesTheFirstAnswerLetterNotYetHintedAndNothingOnceAllAre()
    {
        PlayAt(12, diamonds: 200); // EGG
        foreach (var shown in new[] { "E", "EG", "EGG" })
        {
            Run("tap Hint", "wait 2");
            Assert.Equal(shown, Answer());
        }
        var screen = Run("tap Hint", "wait 2", "screen");
        Assert.Contains("Count \"20\"", screen);
        Assert.DoesNotContain("ShopDialog", screen);
    }

    /// <summary>
    /// The button stays disabled, and a tap on it prints no toast. The ClickFreeHint event is sent
    /// directly, with Output captured, to show the message it gives when no ad is loaded.
    /// </summary>
    [Fact]
    public void FreeHintStaysOffAndItsClickToastsThatNoAdIsReady()
    {
        var screen = PlayAt(5);
        Assert.Matches(@"FreeHint \[\d+ off\]", screen);
        Assert.DoesNotContain("showToast", Run("tap FreeHint", "wait 1"));

        // What the button's click sends, as a loaded ad would let it.
        var output = new StringWriter();
        HeadlessPlayer.Output = output;
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickFreeHint);
        Assert.Contains("showToast(\"Ads Not Ready!\")", output.ToString());
    }

    [Fact]
    public void FreeHintRewardShrinksPerVideoAndRecoversOneStepAMinute()
    {
        // Three watches lower both counters. Loading the free hint starts the clock, and the
        // private loadedTime is set 61 s back so that one recovery step is due on the next frame,
        // which brings video.Count to 2.
        PlayAt(5);
        var coins = FreeCoinRewardUtil.Instance;
        var video = VideoRewardUtil.Instance;
        for (int i = 0; i < 3; i++)
        {
            coins.AdjustCounterOnWatching();
            video.AdjustCounterOnWatching();
        }
        Reg.EventDispatcher.DispatchEvent(AppEventType.FreeHintLoaded);
        video.OnFreeHintLoaded();
        // The button loaded a minute and a second ago.
        foreach (MonoBehaviour util in new MonoBehaviour[] { coins, video })
            util.GetType().GetField("loadedTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(util, System.DateTime.Now.AddSeconds(-61));
        Run("wait 1");
        Assert.Equal(2, video.Count);
        Reg.EventDispatcher.DispatchEvent(AppEventType.FreeHintRewarded);
        Reg.EventDispatcher.DispatchEvent(AppEventType.FreeHintClosed);
        Assert.Contains("CoinCanvas/Count \"54\"", Run("wait 3", "screen")); // 62 less 4 for each of the 2 left
    }

    /// <summary>
    /// At level 5, a shuffle changes the tile order but keeps the same letters. At level 11 a tap
    /// leaves the order unchanged. At level 2 even the shuffle event keeps RUNSE.
    /// </summary>
    [Fact]
    public void ShuffleMovesTheTilesButNotAtLevelElevenNorWhereTheOrderIsKept()
    {
        PlayAt(5);
        var before = Tiles();
        Run("tap Shuffle", "wait 1");
        Assert.NotEqual(before, Tiles());
        Assert.Equal(before.OrderBy(c => c), Tiles().OrderBy(c => c));

        PlayAt(11);
        before = Tiles();
        Run("tap Shuffle", "wait 1");
        Assert.Equal(before, Tiles());

        PlayAt(2); // keeps its order; its HUD has no shuffle button, so the button's event is sent
        Reg.EventDispatcher.DispatchEvent(AppEventType.ClickShuffle);
        Assert.Equal("RUNSE", Tiles());
    }

    /// <summary>
    /// At level 14 (OWL), the first wrong word LOW adds 1 diamond, and repeating the same word adds
    /// nothing. At level 12, a wrong word gives no diamond.
    /// </summary>
    [Fact]
    public void NewWrongWordAfterLevelTwelveAddsOneDiamond()
    {
        PlayAt(14); // OWL
        Type("LOW");
        var screen = Run("wait 3", "screen");
        Assert.Contains("Count \"1\"", screen);
        Type("LOW");
        Assert.Contains("Count \"1\"", Run("wait 3", "screen"));

        PlayAt(12); // EGG: no reward yet
        Type("GEE");
        Assert.Contains("Count \"0\"", Run("wait 3", "screen"));
    }

    /// <summary>
    /// The loop types the wrong word TTT up to 7 times, 2 s apart, and stops once the show message
    /// is printed. The button then sits 190 units further along x, and after 8 s it returns to its
    /// hidden x with a hide message.
    /// </summary>
    [Fact]
    public void SpinButtonSlidesInAfterEnoughMistakesAndOutEightSecondsLater()
    {
        PlayAt(5);
        float hidden = SpinButtonAt().x;
        var printed = "";
        for (int i = 0; i < 7 && !printed.Contains("\"luckyspin\", \"show\""); i++)
            printed += Type("TTT") + Run("wait 2");
        Assert.Contains("\"luckyspin\", \"show\"", printed);
        Assert.Equal(hidden + 190, SpinButtonAt().x, 1);

        printed = Run("wait 8");
        Assert.Contains("\"luckyspin\", \"hide\"", printed);
        Assert.Equal(hidden, SpinButtonAt().x, 1);
    }

    /// <summary>
    /// With 300 diamonds, 8 wrong words never print any luckyspin message.
    /// </summary>
    [Fact]
    public void SpinButtonStaysOutAtThreeHundredDiamonds()
    {
        PlayAt(5, diamonds: 300);
        var printed = "";
        for (int i = 0; i < 8; i++)
            printed += Type("TTT") + Run("wait 2");
        Assert.DoesNotContain("luckyspin", printed);
    }

    [Fact]
    public void RepeatedLettersAreColouredOncePerCopyInTheAnswer()
    {
        PlayAt(55); // DOOR
        Type("DODO");
        // The second D has no copy left: white; of the two O, the one in place is blue, the other yellow.
        Assert.Equal("green green gray yellow", Colours(Run("wait 2", "screen")));
    }

    /// <summary>
    /// At level 2 (RUN), URN gives yellow yellow green and SUN gives gray green green. Tapping
    /// cells 0, 2 and 3 opens the yellow, green and gray tips in that order, and all of them
    /// disappear within 2 s.
    /// </summary>
    [Fact]
    public void TapOnAClueCellShowsWhatItsColourMeans()
    {
        PlayAt(2); // RUN
        Type("URN");
        Run("wait 2");
        Type("SUN");
        Run("wait 2");
        Assert.Equal("yellow yellow green gray green green", Colours(Run("screen")));
        TapClue(0);
        TapClue(2);
        TapClue(3);
        var tips = Objects(Run("wait 0.5", "screen"), "LetterCellTip(Clone)");
        Assert.Equal(new[]
        {
            "LetterCellTip(Clone) <tip_yellow> State \"YELLOW\" Description \"Correct Letter\\nWrong Place\"",
            "LetterCellTip(Clone) <tip_green> State \"BLUE\" Description \"Correct Letter\\nCorrect Place\"",
            "LetterCellTip(Clone) <tip_gray> State \"WHITE\" Description \"Wrong Letter\"",
        }, tips);
        Assert.Empty(Objects(Run("wait 2", "screen"), "LetterCellTip"));
    }

    [Fact]
    public void LevelOneGuidesEachLetterTap()
    {
        var screen = PlayAt(1, colourGuideDone: false);
        Assert.Contains("Panel/Hand <hand>", screen);
        Type("I");
        Assert.Equal("", Answer());
        Type("D");
        Type("G");
        Assert.Equal("D", Answer());
        Type("IG");
        screen = Run("wait 5", "screen");
        Assert.Contains("LevelClearDialog(Clone)", screen);
        Assert.DoesNotContain("<hand>", screen);
    }

    /// <summary>
    /// The first wrong word brings up a hand over the clue line, and tapping any clue cell
    /// dismisses it.
    /// </summary>
    [Fact]
    public void FirstWrongWordPointsAtTheClueLineUntilACellIsTapped()
    {
        PlayAt(2, colourGuideDone: false);
        Type("SUN");
        Assert.Contains("Panel/ClueHand <hand>", Run("wait 2", "screen"));
        TapClue(0);
        Assert.DoesNotContain("<hand>", Run("wait 1", "screen"));
    }

    /// <summary>
    /// At level 3, ACT from the tiles ACTR colours yellow yellow green and opens the colour guide
    /// before any tip. After Continue, the swap tip shows, and a lone A is refused. CAT clears the
    /// level, after which the clue-area guide no longer applies to level 3.
    /// </summary>
    [Fact]
    public void LevelThreeClueAreaGuideLeadsToTheSwapThatSolvesIt()
    {
        PlayAt(3, colourGuideDone: false); // CAT from ACTR
        Type("ACT");
        var screen = Run("wait 2", "screen");
        Assert.Equal("yellow yellow green", Colours(screen));
        Assert.Contains("ColorGuideDialog(Clone)", screen);
        Assert.DoesNotContain("Panel/Tip", screen);

        screen = Run("tap Continue", "wait 3", "screen");
        Assert.DoesNotContain("ColorGuideDialog", screen);
        Assert.Contains("Tip \"Two yellow squares with wrong place, so swap them.\"", screen);
        Type("A");
        Assert.Equal("", Answer());
        Type("CAT");
        screen = Run("wait 5", "screen");
        Assert.Contains("LevelClearDialog(Clone)", screen);
        Assert.DoesNotContain("<hand>", screen);
        Assert.False(UserStrategy.ShouldShowCluesAreaGuide(3, null));
    }

    /// <summary>
    /// After Play and its 2 s wait, the hand is still absent 7 s later (9 s in) but present 2 s
    /// after that (11 s in). A shuffle tap removes it at once.
    /// </summary>
    [Fact]
    public void IdleHandAboveLevelTenComesAfterTenSecondsAndGoesAtATap()
    {
        PlayAt(11);
        Assert.DoesNotContain("HandAnim/Hand", Run("wait 7", "screen"));
        Assert.Contains("HandAnim/Hand <hand>", Run("wait 2", "screen"));
        Assert.DoesNotContain("HandAnim/Hand", Run("tap Shuffle", "screen"));
    }

    /// <summary>
    /// At level 5 (TEA), after T is typed, the answer hand is still absent at 14 s and shows by
    /// 15.5 s. At level 10, no hand appears within 16 s.
    /// </summary>
    [Fact]
    public void IdleHandAtLevelsFourToTenComesAfterFifteenSecondsWhereTheLevelHasNoHint()
    {
        PlayAt(5); // TEA
        Type("T");
        Assert.DoesNotContain("AnswerGuide/Hand", Run("wait 14", "screen"));
        Assert.Contains("AnswerGuide/Hand <hand>", Run("wait 1.5", "screen"));

        PlayAt(10); // its hint is S
        var screen = Run("wait 16", "screen");
        Assert.Contains("Level \"10\"", screen);
        Assert.DoesNotContain("<hand>", screen);
    }
}
