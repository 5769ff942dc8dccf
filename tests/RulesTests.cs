/*
 * Unit tests that call game classes directly, with no Player: the level-number rules, removing
 * event listeners during a dispatch, level progress and answers, backspace on an answer,
 * collection helpers, diamond saving and the state machine. The constructor points GAME_DATA_PATH
 * at a new temp folder, so saved prefs go there. xUnit makes a new instance for each test, so each
 * test gets its own folder. TestCollections holds the two array helpers these asserts use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FSM;
using Xunit;

public class RulesTests
{
    public RulesTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory("game-test-").FullName);
    }

    [Fact]
    public void LevelRulesFollowTheLevelNumber()
    {
        Assert.False(UserStrategy.ShouldShowShuffleBtn(3));
        Assert.True(UserStrategy.ShouldShowHintBtn(4));
        Assert.False(UserStrategy.ShouldShuffle(11));
        Assert.True(UserStrategy.ShouldShuffle(12));
        Assert.False(UserStrategy.ShouldShowLuckySpinBtn(3));
        Assert.True(UserStrategy.IsGuideInOperationZone(1) && UserStrategy.IsGuideInOperationZone(3));
        Assert.False(UserStrategy.IsGuideInOperationZone(2));
        // Matching keeps the candidates that pass the rule: 22, 51 and 101 are expected to pass,
        // while 21, 50 and 100 are not.
        Assert.Equal(new[] { 22, 51, 101 }, new[] { 21, 22, 50, 51, 100, 101 }.Matching(UserStrategy.IsShowRateUs));
        Assert.Equal(new[] { 10, 20 }, new[] { 5, 9, 10, 11, 20 }.Matching(UserStrategy.IsChapterEnd));
        // Both the chapter ends 10 and 20 and the levels 9 and 19 just before them are expected to
        // load the ad.
        Assert.Equal(new[] { 9, 10, 19, 20 }, new[] { 8, 9, 10, 11, 18, 19, 20 }.Matching(UserStrategy.ShouldLoadChapterClearAd));
        Assert.Equal(3, UserStrategy.CalculateAnimDiamond(1));
        Assert.Equal(8, UserStrategy.CalculateAnimDiamond(60));
    }

    /// <summary>
    /// Its handlers are private and are added and removed by name, so the dispatcher has to find
    /// them on the object from the name string.
    /// </summary>
    private class Listener
    {
        public AppEventDispatcher Dispatcher;
        public List<string> Calls = new List<string>();

        /// <summary>
        /// Runs inside a DialogCleared dispatch and removes itself and Third while that dispatch is
        /// still going.
        /// </summary>
        private void First(AppEvent evt)
        {
            Calls.Add("first");
            Dispatcher.RemoveEventListener(AppEventType.DialogCleared, "First", this);
            Dispatcher.RemoveEventListener(AppEventType.DialogCleared, "Third", this);
        }

        private void Second(AppEvent evt)
        {
            Calls.Add("second");
        }

        private void Third(AppEvent evt)
        {
            Calls.Add("third");
        }

        private void Count(AppEvent<int> evt)
        {
            Calls.Add("count " + evt.Data);
        }
    }

    [Fact]
    public void RemovalDuringADispatchSkipsOnlyTheRemovedListeners()
    {
        var dispatcher = new AppEventDispatcher("test");
        var listener = new Listener { Dispatcher = dispatcher };
        dispatcher.AddEventListener(AppEventType.DialogCleared, "First", listener);
        dispatcher.AddEventListener(AppEventType.DialogCleared, "Second", listener);
        // Second is added twice, but the expected log holds a single "second" for each dispatch.
        dispatcher.AddEventListener(AppEventType.DialogCleared, "Second", listener);
        dispatcher.AddEventListener(AppEventType.DialogCleared, "Third", listener);
        dispatcher.AddEventListener(AppEventType.DiamondCountChanged, "Count", listener);

        dispatcher.DispatchEvent(AppEventType.DialogCleared);
        dispatcher.DispatchEvent(AppEventType.DialogCleared);
        dispatcher.DispatchEvent(AppEventType.DiamondCountChanged, 7);

        // Trace: the first dispatch logs first, then second; Third was removed before its turn.
        // The second dispatch logs only second. The int event then logs count 7.
        Assert.Equal(new[] { "first", "second", "second", "count 7" }, listener.Calls);
    }

    [Fact]
    public void LevelProgressKnowsItsAnswersAndHints()
    {
        var level = new LevelVO { Id = 2, Answer = "RUN", GiveLetters = "RUNSE", Hint = "R", KeepLetters = true };
        var info = LevelProgressInfo.GenerateInfo(2, level);
        Assert.Equal("RUNSE", info.Letters);
        Assert.True(info.KeepLetterOrder);

        info.AddUserAnswer(new UserAnswerState { Word = "SUN" });
        Assert.True(info.Contains("SUN"));
        Assert.False(info.IncludeCorrectAnswer());
        info.AddUserAnswer(new UserAnswerState { Word = "RUN" });
        Assert.True(info.IncludeCorrectAnswer());
        // With answers only at 0 and 1, index 2 is expected to give null rather than throw.
        Assert.Null(info.GetUserAnswer(2));

        info.AppendHintLetters('U', 'N');
        // The hint starts as "R", and appending U and N gives "RUN".
        Assert.Equal("RUN", info.HintLetter);
    }

    [Fact]
    public void AnswerBackSpaceKeepsTheFirstLetters()
    {
        var answer = new AnswerInfo(false, LetterInfo.Create('C', 0), LetterInfo.Create('A', 1), LetterInfo.Create('T', 2));
        Assert.Equal("CAT", answer.Value);
        Assert.Null(answer[3]);
        // BackSpace(1) keeps only the letters before index 1; BackSpace(5), past the end, changes
        // nothing and does not throw.
        answer.BackSpace(1);
        Assert.Equal("C", answer.Value);
        answer.BackSpace(5);
        Assert.Equal(1, answer.NumLetters);
    }

    [Fact]
    public void CollectionHelperSearchesAndShuffles()
    {
        var list = new List<int> { 1, 2, 3, 4, 5, 6 };
        // Shuffle(2, 42) must leave the first two items in place and reorder the rest. The fixed
        // seed 42 makes the reorder repeatable, so the NotEqual check below gives the same result
        // on every run.
        list.Shuffle(2, 42);
        Assert.Equal(new[] { 1, 2 }, list.GetRange(0, 2));
        Assert.Equal(new[] { 3, 4, 5, 6 }, list.GetRange(2, 4).ToArray().Sorted());
        Assert.NotEqual(new[] { 3, 4, 5, 6 }, list.GetRange(2, 4));

        int[] array = { 5, 7, 9, 7 };
        Assert.Equal(1, array.FindIndex(x => x == 7));
        // The search covers indexes 2 and 3 and finds the 7 at 3; starting at 3 with count 2 runs
        // past the end, so the next call throws.
        Assert.Equal(3, array.FindIndex(2, 2, x => x == 7));
        Assert.Throws<ArgumentOutOfRangeException>(() => array.FindIndex(3, 2, x => x == 7));
        Assert.Throws<ArgumentNullException>(() => array.Find(null));
        Assert.Equal(new[] { 7, 7 }, array.FindAll(x => x == 7));
        // The cast to ICollection<int> picks the MaxElement extension for collections.
        Assert.Equal(9, ((ICollection<int>)array).MaxElement((a, b) => a.CompareTo(b)));

        var dict = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
        Assert.Null(dict.Find(x => x > 5));
        Assert.Equal("b", dict.Find(x => x > 1).Value.Key);
    }

    [Fact]
    public void DiamondsAreSavedAndAnnounced()
    {
        var listener = new Listener();
        // Diamonds and the event hub are static and outlive a test, so the checks use differences
        // from before and the listener is removed again.
        int before = CurrencyManager.DiamondCount;
        Reg.EventDispatcher.AddEventListener(AppEventType.DiamondCountChanged, "Count", listener);
        CurrencyManager.AddDiamond(60);
        CurrencyManager.SubDiamond(10);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DiamondCountChanged, "Count", listener);

        Assert.Equal(before + 50, CPlayerPrefs.GetInt(PrefKeys.USER_DIAMOND_COUNT, 0));
        // Each change is announced with the new total: before+60 after the add, then before+50
        // after the subtract.
        Assert.Equal(new[] { "count " + (before + 60), "count " + (before + 50) }, listener.Calls);
    }

    private enum Light { Red, Green }

    private class LightState : FlexState<FSMContext>
    {
        public List<string> Log;
        public override void OnEnter() { Log.Add("enter " + StateId); }
        public override void OnExit() { Log.Add("exit " + StateId); }
        public override void OnUpdate(float passedTime) { Log.Add("update " + StateId); }
    }

    [Fact]
    public void StateMachineEntersExitsAndUpdatesOnlyWhenActive()
    {
        var log = new List<string>();
        var fsm = new FlexFSM<FSMContext>(new FSMContext("light"))
            .AddState(Light.Red, new LightState { Log = log })
            .AddState(Light.Green, new LightState { Log = log });
        // A second state under the same id throws.
        Assert.Throws<ArgumentException>(() => fsm.AddState(Light.Red, new LightState { Log = log }));

        fsm.ChangeState(Light.Red);
        // This Update comes before IsActive is set, so it logs nothing; only the Update after
        // activation adds "update Red". ChangeState still enters Red while the machine is
        // inactive.
        fsm.Update(0.1f);
        fsm.IsActive = true;
        fsm.Update(0.1f);
        fsm.ChangeState(Light.Green);

        Assert.True(fsm.IsCurrentState(Light.Green));
        Assert.Equal(new[] { "enter Red", "update Red", "exit Red", "enter Green" }, log);
    }
}

/// <summary>
/// Matching wraps the Func in the Predicate that Array.FindAll needs. Sorted sorts in place and
/// returns the same array, so it is used on a ToArray copy.
/// </summary>
static class TestCollections
{
    public static int[] Matching(this int[] values, Func<int, bool> rule) => Array.FindAll(values, x => rule(x));

    public static int[] Sorted(this int[] values)
    {
        Array.Sort(values);
        return values;
    }
}
