/*
 * Each test drives the game through the Player base's text commands and asserts on its printed
 * screen dump, using Objects to cut out one object's block, Letters to read its letters and
 * Control to get a tap target. Every test starts on a fresh save folder made by the base
 * constructor. Restart relaunches on that same folder, so a test can check what the game keeps
 * between launches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The main loop of play through the player: start, play, a right guess, a wrong guess, an illegal word, undo.
/// </summary>
public class LevelFlowTests : Player
{
    /// <summary>
    /// The two-second wait lets the level come up before the dump is taken; callers read letters
    /// and cells from the returned screen.
    /// </summary>
    private string Play() => Run("tap Play", "wait 2", "screen");

    /// <summary>
    /// Types the level-one answer and continues past the clear dialog, so callers start on level 2
    /// with the tiles RUNSE.
    /// </summary>
    private void ClearLevelOne()
    {
        Play();
        Type("DIG");
        Run("wait 5", "tap Continue", "wait 2");
    }

    [Fact]
    public void StartShowsTheDayAndTheDiamonds()
    {
        // No command has run since the constructor's launch, so this is the home screen of a
        // brand-new save.
        var screen = Run("screen");
        Assert.Contains("Day \"1\"", screen);
        Assert.Contains("Count \"0\"", screen);
    }

    [Fact]
    public void PlayShowsTheLettersAndAnEmptyAnswerRow()
    {
        var screen = Play();
        Assert.Contains("Level \"1\"", screen);
        Assert.Equal("DIGO", Letters(Objects(screen, "LetterBox(Clone)")));
        var cells = Objects(screen, "PreviewLetterCell(Clone)");
        Assert.Equal(3, cells.Count);
        Assert.All(cells, x => Assert.Contains("<answer_empty>", x));
        // Letters gives an empty string for a block with no letter, so all three empty cells
        // together read as "".
        Assert.Equal("", Letters(cells));
    }

    [Fact]
    public void RightGuessClearsTheLevelAndMovesOn()
    {
        Play();
        Type("DIG");
        // Five seconds lets the clear dialog appear and the reward of 3 reach the diamond count
        // before it is read.
        var screen = Run("wait 5", "screen");
        Assert.Contains("LevelClearDialog(Clone)", screen);
        Assert.Contains("Reward alpha 0 \"+3\"", screen);
        Assert.Contains("Count \"3\"", screen);

        screen = Run("tap Continue", "wait 2", "screen");
        Assert.DoesNotContain("LevelClearDialog", screen);
        Assert.Contains("Level \"2\"", screen);
        Assert.Equal("RUNSE", Letters(Objects(screen, "LetterBox(Clone)")));

        // A relaunch on the same folder is expected to move Day from 1 to 2 and to keep both the 3
        // diamonds and level 2.
        Restart();
        screen = Run("screen");
        Assert.Contains("Day \"2\"", screen);
        Assert.Contains("Count \"3\"", screen);
        Assert.Contains("Level \"2\"", Play());
    }

    [Fact]
    public void WrongWordShowsItsColoursAndGreysUselessLetters()
    {
        ClearLevelOne();
        Type("ERR");
        var screen = Run("wait 2", "screen");
        string[] line = { "<cell_gray> Letter <E>", "<cell_yellow> Letter <R>", "<cell_gray> Letter <R>" };
        // Substring from the first '<' drops the object path, so only the colour tag and the
        // letter of each guessed cell are compared.
        Assert.Equal(line, Objects(screen, "LetterImageCell(Clone)").Select(x => x.Substring(x.IndexOf('<'))));
        var tiles = Objects(screen, "LetterBox(Clone)");
        // Only the E tile is expected grey, even though one R cell of the guess is grey too.
        Assert.Equal("E", Letters(tiles.Where(x => x.Contains("<tile_gray>"))));

        Restart();
        screen = Play();
        // After a relaunch the guessed row and the grey tile are expected to come back as they
        // were.
        Assert.Equal(line, Objects(screen, "LetterImageCell(Clone)").Select(x => x.Substring(x.IndexOf('<'))));
        Assert.Equal("E", Letters(Objects(screen, "LetterBox(Clone)").Where(x => x.Contains("<tile_gray>"))));
    }

    [Fact]
    public void IllegalWordShowsItsClue()
    {
        ClearLevelOne();
        Type("RRR");
        // Half a second is short enough to catch the clue while it shows; an illegal word is
        // expected to add no coloured row.
        var screen = Run("wait 0.5", "screen");
        Assert.Contains("Clue(Clone)", screen);
        Assert.Contains("\"Not a legal word!\"", screen);
        Assert.Empty(Objects(screen, "LetterImageCell(Clone)"));
        screen = Run("wait 2", "screen");
        Assert.DoesNotContain("Not a legal word!", screen);
        Assert.Equal("", Letters(Objects(screen, "PreviewLetterCell(Clone)")));
    }

    [Fact]
    public void TappingAnAnswerCellTakesLettersBack()
    {
        ClearLevelOne();
        Type("RU");
        var cells = Objects(Run("screen"), "PreviewLetterCell(Clone)");
        Assert.Equal("RU", Letters(cells));
        // cells was read before any tap, so cells[1] is the U cell; tapping it takes U back and
        // leaves R.
        Run("tap " + Control(cells[1]));
        Assert.Equal("R", Letters(Objects(Run("screen"), "PreviewLetterCell(Clone)")));
        Run("tap " + Control(cells[0]));
        Type("UN");
        Assert.Equal("UN", Letters(Objects(Run("screen"), "PreviewLetterCell(Clone)")));
    }
}
