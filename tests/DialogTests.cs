/*
 * Checks each dialog and screen by sending text commands through Run (tap, wait, slide, back,
 * screen) and searching the returned text for object names, sprite markers and platform calls such
 * as sendFeedback() or quit. Some tests open dialogs directly with DialogManager.ShowDialog, or
 * dispatch events on Reg.EventDispatcher, when no button reaches that state. Every test starts
 * from whatever state the Player base sets up, and StartWith seeds saved values. Waits sit between
 * a tap and a screen read so that opening and closing animations finish before the check runs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The dialogs and screens through the player: each opens, does its work and closes; the back key.
/// </summary>
public class DialogTests : Player
{
    /// <summary>
    /// A minimal GuideObject subclass, so the guide tutorial can be shown from a bare GameObject;
    /// the only thing it supplies is a group key.
    /// </summary>
    private class TestGuide : GuideObject
    {
        public override string GroupKey { get { return "test"; } }
    }

    /// <summary>
    /// Turning Music and Sound off stops the background music, and it stays silent after Restart.
    /// Turning Music back on and closing the dialog starts merge_bgm again. Notification, Share and
    /// Feedback each produce their platform call.
    /// </summary>
    [Fact]
    public void SettingsSwitchesMusicSoundAndNotifications()
    {
        Assert.Contains("\"Version 1.0\"", Run("tap Settings", "wait 1", "screen"));
        var screen = Run("tap Music", "tap Sound", "tap Notification", "tap Share", "tap Feedback", "screen");
        Assert.DoesNotContain("playing", screen);
        Assert.Matches("Music \\[\\d+\\]\\s+Off <switch_off>", screen);
        Assert.Matches("Sound \\[\\d+\\]\\s+Off <switch_off>", screen);
        Assert.Contains("setIsNotificationOn(1)", screen);
        Assert.Contains("shareApp()", screen);
        Assert.Contains("sendFeedback()", screen);
        Assert.DoesNotContain("playing", Restart() + Run("screen"));
        screen = Run("tap Settings", "wait 1", "tap Music", "tap Close", "wait 1", "screen");
        Assert.Contains("playing <merge_bgm>", screen);
        Assert.DoesNotContain("SettingsDialog", screen);
    }

    /// <summary>
    /// The dot shows the current page. Tapping Left moves from page one (Dot1) to page two (Dot2,
    /// with the hint-letter prompt), and tapping Right goes back to Dot1.
    /// </summary>
    [Fact]
    public void HowToPlayTurnsItsPages()
    {
        var screen = Run("tap Settings", "wait 1", "tap HowToPlay", "wait 3", "screen");
        Assert.Contains("Dot1 <dot_light>", screen);
        Assert.Contains("Page1/Letter2 <letter_O>", screen);
        screen = Run("tap Left", "wait 1.5", "screen");
        Assert.Contains("Dot2 <dot_light>", screen);
        Assert.Contains("Prompt <hint_letter>", screen);
        Assert.Contains("Dot1 <dot_light>", Run("tap Right", "wait 1", "screen"));
        Assert.DoesNotContain("HowToPlayDialog", Run("tap Close", "wait 1", "screen"));
    }

    /// <summary>
    /// The star count comes from the slider position. At 0.5, three stars light and Star4 is
    /// absent, so Submit sends feedback. At 0.9, five stars show the store-rating text, and Submit
    /// opens a url.
    /// </summary>
    [Fact]
    public void RateUsByStars()
    {
        var screen = Run("tap Settings", "wait 1", "tap RateUs", "wait 1", "slide Stars 0.5", "screen");
        Assert.Contains("Star3 <star_on>", screen);
        Assert.DoesNotContain("Star4", screen);
        Assert.Contains("NoThanks", screen);
        Assert.Contains("sendFeedback()", Run("tap Submit", "wait 1"));
        screen = Run("tap RateUs", "wait 1", "slide Stars 0.9", "wait 1", "screen");
        Assert.Contains("Description \"Rate 5 Stars", screen);
        Assert.Contains("[url] https://", Run("tap Submit", "wait 1"));
        Assert.DoesNotContain("RateUs", Run("tap Close", "wait 1", "screen"));
    }

    /// <summary>
    /// At saved level 22, Play opens the rating dialog. After one rating it does not appear again
    /// on the next Play at the same level.
    /// </summary>
    [Fact]
    public void RateUsOnceAtLevel22()
    {
        StartWith("\"current_level\":22");
        Assert.Contains("RateUsDialog", Run("tap Play", "wait 3", "screen"));
        Run("slide Stars 0.3", "tap Submit", "wait 1", "tap Back", "wait 2");
        Assert.DoesNotContain("RateUsDialog", Run("tap Play", "wait 3", "screen"));
    }

    /// <summary>
    /// Back on the home screen opens the quit dialog, and PlayOn opens a store url. A second Back
    /// shows a different title. Quit under Settings, confirmed with Yes, prints quit.
    /// </summary>
    [Fact]
    public void BackOnHomeAsksToQuit()
    {
        var screen = Run("back", "wait 1", "screen");
        Assert.Contains("QuitGameDialog", screen);
        Assert.Contains("[url] https://", Run("tap PlayOn"));
        Assert.DoesNotContain("QuitGameDialog", Run("tap Close", "screen"));
        // The next one offers the second game: its address ends at the id.
        Assert.Contains("Title \"Summer Wheelie bike\"", Run("back", "wait 1", "screen"));
        Assert.Contains("id=com.garvedor.Summer.wheelie.bike2\n", Run("tap PlayOn", "tap Close"));
        Assert.Contains("quit", Run("tap Settings", "wait 1", "tap Quit", "wait 1", "tap Yes"));
    }

    /// <summary>
    /// The home screen's promotion popup opens a store url from PlayNow and disappears after
    /// ClosePromotion.
    /// </summary>
    [Fact]
    public void PromotionPlaysNowAndCloses()
    {
        Assert.Contains("Popup/PlayNow", Run("screen"));
        Assert.Contains("id=com.garvedor.chotto.escape.cutrope\n", Run("tap PlayNow"));
        Assert.DoesNotContain("Popup", Run("tap ClosePromotion", "screen"));
    }

    /// <summary>
    /// The shop asks the billing side for prices and shows the HOT badge and the remove-ads pack.
    /// Buying the 1000 pack sends buyCoins, but the diamond count stays at 0 because no purchase
    /// completes. Back closes the shop.
    /// </summary>
    [Fact]
    public void ShopBuysThroughTheUnpaidBilling()
    {
        var screen = Run("tap Shop", "wait 1", "screen");
        Assert.Contains("getSkuPrice(\"diamonds_300\")", screen);
        Assert.Contains("Pack1000/State \"HOT\"", screen);
        Assert.Contains("RemoveAds/NoAds <no_ads>", screen);
        screen = Run("tap Buy1000", "wait 1", "screen");
        Assert.Contains("buyCoins(\"diamonds_1000\")", screen);
        Assert.Contains("Count \"0\"", screen);
        Assert.DoesNotContain("ShopDialog", Run("back", "wait 1", "screen"));
    }

    /// <summary>
    /// The first spin always lands on a hint, and tapping Spin again (now labelled CLAIM) reveals a
    /// letter in the answer. The second spin gives diamonds. The won count is read from the result
    /// with a regex, and after the claim the coin counter must show exactly that number.
    /// </summary>
    [Fact]
    public void LuckySpinGivesAHintFirstThenDiamonds()
    {
        Run("tap Play", "wait 2", "tap LuckySpin", "wait 1");
        var screen = Run("tap Spin", "wait 4", "screen");
        Assert.Contains("Result/Hint(Clone) <hint>", screen);
        Assert.Contains("\"CLAIM\"", screen);
        Assert.Matches("PreviewLetterCell\\(Clone\\) \\[\\d+ off\\]\\s+Letter <D>", Run("tap Spin", "wait 2", "screen"));
        screen = Run("tap LuckySpin", "wait 1", "tap Spin", "wait 4", "screen");
        var won = Regex.Match(screen, "Result/Diamonds\\(Clone\\) <diamond>\\s+Count \"(\\d+)\"").Groups[1].Value;
        Assert.NotEqual("", won);
        Assert.Contains("CoinCanvas/Count \"" + won + "\"", Run("tap Spin", "wait 3", "screen"));
    }

    /// <summary>
    /// The context holds 20 diamonds with a x3 multiplier. Dispatching the rewarded and closed
    /// events, as the ad flow would, credits 20 × 3 = 60. A second dialog claimed without watching
    /// adds the plain 20, for 60 + 20 = 80.
    /// </summary>
    [Fact]
    public void AdRewardTakesOrMultipliesTheDiamonds()
    {
        Run("tap Play", "wait 2");
        DialogManager.ShowDialog(DialogType.AdRewardDialog, new AdRewardDialogContext(20, 3, LuckySpinResult.DiamondPackB));
        var screen = Run("wait 1", "screen");
        Assert.Contains("Count \"20\"", screen);
        Assert.Contains("Multiplier \"x3\"", screen);
        // Without a loaded ad, Watch must not try to play a video.
        Assert.DoesNotContain("ShowRewardVideo", Run("tap Watch")); // no ad is loaded
        Reg.EventDispatcher.DispatchEvent(AppEventType.LuckySpinRewarded);
        Reg.EventDispatcher.DispatchEvent(AppEventType.LuckySpinClosed);
        Assert.Contains("CoinCanvas/Count \"60\"", Run("wait 3", "screen"));
        DialogManager.ShowDialog(DialogType.AdRewardDialog, new AdRewardDialogContext(20, 3, LuckySpinResult.DiamondPackB));
        Assert.Contains("CoinCanvas/Count \"80\"", Run("wait 1", "tap Claim", "wait 3", "screen"));
    }

    /// <summary>
    /// Each View tap moves to the next line. The tap after the last line closes the dialog and runs
    /// the callback, which sets done. A single-line dialog also closes on Back.
    /// </summary>
    [Fact]
    public void CaptainSaysEachLineThenCloses()
    {
        bool done = false;
        DialogManager.ShowDialog(DialogType.CaptainSayingDialog, new CaptainSayingDialogContext(new[] { "Dig the tunnel.", "Mind the guards." }, () => done = true));
        var screen = Run("wait 3", "screen");
        Assert.Contains("Player <captain>", screen);
        Assert.Contains("Message \"Dig the tunnel.\"", screen);
        Assert.Contains("Message \"Mind the guards.\"", Run("tap View", "wait 3", "screen"));
        Assert.DoesNotContain("CaptainSayingDialog", Run("tap View", "wait 1", "screen"));
        Assert.True(done);
        DialogManager.ShowDialog(DialogType.CaptainSayingDialog, new CaptainSayingDialogContext("Again."));
        Assert.DoesNotContain("CaptainSayingDialog", Run("wait 3", "back", "wait 1", "screen"));
    }

    /// <summary>
    /// Show at the origin puts the mask and pointing hand on screen. TryTriggerSelf completes the
    /// step and removes the tutorial dialog.
    /// </summary>
    [Fact]
    public void GuideTutorialShowsTheHandUntilItsStep()
    {
        var guide = new GameObject("Guide").AddComponent<TestGuide>();
        guide.Show(Vector3.zero);
        var screen = Run("wait 1", "screen");
        Assert.Contains("Mask <guide_mask>", screen);
        Assert.Contains("Hand <hand>", screen);
        guide.TryTriggerSelf();
        Assert.DoesNotContain("GuideTutorialDialog", Run("wait 1", "screen"));
    }

    /// <summary>
    /// Tapping HowToPlay replaces the guide dialog with the full rules dialog rather than stacking
    /// on it.
    /// </summary>
    [Fact]
    public void GuideHowPlayLeadsToTheRules()
    {
        DialogManager.ShowDialog(DialogType.GuideHowPlayDialog, new DialogContext("test"));
        Assert.Contains("Text \"Click to view the whole rules.\"", Run("wait 3", "screen"));
        var screen = Run("tap HowToPlay", "wait 1", "screen");
        Assert.DoesNotContain("GuideHowPlayDialog", screen);
        Assert.Contains("HowToPlayDialog", screen);
    }

    /// <summary>
    /// Back does not dismiss the loading dialog. Only EndLoading removes it.
    /// </summary>
    [Fact]
    public void LoadingStaysUntilItEnds()
    {
        LoadingDialog.StartLoading();
        Assert.Contains("Spinner <loading>", Run("wait 1", "screen"));
        Assert.Contains("Spinner <loading>", Run("back", "wait 1", "screen"));
        LoadingDialog.EndLoading();
        Assert.DoesNotContain("LoadingDialog", Run("wait 1", "screen"));
    }

    /// <summary>
    /// The toast is visible after 1 s and gone by 3 s without any input.
    /// </summary>
    [Fact]
    public void ToastShowsThenGoes()
    {
        DialogManager.ShowToast("Ads Not Ready!");
        Assert.Contains("Text \"Ads Not Ready!\"", Run("wait 1", "screen"));
        Assert.DoesNotContain("Toast", Run("wait 2", "screen"));
    }

    /// <summary>
    /// Back closes the top dialog first and leaves the level's tiles in place. A second Back with
    /// no dialog open leaves the level for the home screen, which shows Day "1" and no tiles.
    /// </summary>
    [Fact]
    public void BackClosesTheDialogElseGoesHome()
    {
        Run("tap Play", "wait 2", "tap LuckySpin", "wait 1");
        var screen = Run("back", "wait 1", "screen");
        Assert.DoesNotContain("LuckySpinDialog", screen);
        Assert.Contains("Tiles/LetterBox", screen);
        screen = Run("back", "wait 2", "screen");
        Assert.Contains("Day \"1\"", screen);
        Assert.DoesNotContain("LetterBox", screen);
    }

    /// <summary>
    /// Rate Us opened from Settings stacks on top of it, so the first Back uncovers Settings and
    /// the second closes it.
    /// </summary>
    [Fact]
    public void BackOnAStackedDialogShowsTheOneBelow()
    {
        Run("tap Settings", "wait 1", "tap RateUs", "wait 1");
        var screen = Run("back", "wait 1", "screen");
        Assert.DoesNotContain("RateUsDialog", screen);
        Assert.Contains("SettingsDialog(Clone)", screen);
        Assert.DoesNotContain("SettingsDialog", Run("back", "wait 1", "screen"));
    }
}
