/*
 * xUnit tests that play the game through Example.Tap and judge it by the printed lines and by the
 * objects left active. The constructor sends Console output to a new StringWriter and resets the
 * statics a test may change, the Chartboost flags, Billing.paid and PlayerPrefs, before it builds
 * the scene, so the first frame's output is caught. xUnit makes a new instance for each test and
 * runs one class's tests one at a time, so these resets keep the tests apart. Zoomed and Placed
 * replay the taps that reach a zoomed body area and a placed tattoo.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Each test loads the example's scene anew and plays taps through it, as a player would.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Chartboost.impressionVisible = Chartboost.moreAppsCached = false;
        Billing.paid.Clear();
        PlayerPrefs.DeleteAll();
        Example.BuildScene();
    }

    /// <summary>
    /// Returns all output since the constructor, not just these taps' lines, so a Contains check
    /// can match something printed earlier.
    /// </summary>
    string Play(params string[] taps)
    {
        foreach (string tap in taps)
            Example.Tap(tap);
        return output.ToString();
    }

    /// <summary>
    /// Gives the oldest active component of that type, or null once none is active, which the tests
    /// read as a panel having been removed.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    int Count(string line) => output.ToString().Split('\n').Count(l => l == line);

    /// <summary>
    /// Main menu, character 1, then a body area; the tap's second word names the button object,
    /// here the area's container.
    /// </summary>
    TattooMakingPanel Zoomed(string area = "UpperTattooContainer")
    {
        Play("OnPlayButtonClicked", "OnCharacterClicked 1", "OnGirlBodyClicked " + area);
        return Find<TattooMakingPanel>();
    }

    GameObject Placed(string item = "1")
    {
        Play("SetCurrentTattooCategory Stars", "OnTattooItemClicked " + item);
        return GameObject.Find("TattooOnBody");
    }

    [Fact]
    public void StartShowsTheMainMenu()
    {
        Assert.Equal(1, Count("analytics: screen MainMenu"));
    }

    [Fact]
    public void PlayOpensTheTattooScreenForTheTappedCharacterUnlessAnAdIsVisible()
    {
        Assert.Contains("analytics: screen SelectionScreen\nad: MAINMENU", Play("OnPlayButtonClicked"));
        Chartboost.impressionVisible = true;
        Play("OnCharacterClicked 2");
        Assert.Null(Find<TattooMakingPanel>());
        Chartboost.impressionVisible = false;
        // A name that is not a number prints an error line; the valid tap after it still opens the
        // screen.
        Assert.Contains("error: ", Play("OnCharacterClicked abc", "OnCharacterClicked 2"));
        TattooMakingPanel panel = Find<TattooMakingPanel>();
        Assert.Equal("Girls/Girl-2", panel.girlTexture.mainTexture.name);
        Assert.Same(panel.girlTexture.mainTexture, panel.girlCharacter.GetComponent<UIPanel>().clipTexture);
    }

    [Fact]
    public void StoreOpensAndCloseReturnsToANewMainMenu()
    {
        Assert.Contains("analytics: screen StoreScreen", Play("OnStoreButtonClicked"));
        // The store is not a popup, so pushing it destroys the menu; closing creates a new menu,
        // which logs a second screen view.
        Assert.Null(Find<MainMenuPanel>());
        Play("OnCloseButtonClicked");
        Assert.Null(Find<StorePanel>());
        Assert.Equal(2, Count("analytics: screen MainMenu"));
    }

    [Fact]
    public void StorePurchasesAnsweredUnpaidKeepNothing()
    {
        Assert.Contains("billing: buy emelda\nbilling: buy tattoos\nbilling: buy backgrounds\nbilling: buy everything\nbilling: restore",
            Play("OnStoreButtonClicked", "OnUnlockEmeldaButtonClicked", "OnUnlockTattoosButtonClicked",
                "OnUnlockBackgroundsButtonClicked", "OnUnlockEverythingButtonClicked", "OnRestoreButtonClicked"));
        Assert.Equal(0, new[] { "emelda", "tattoos", "backgrounds", "everything" }.Sum(PlayerPrefs.GetInt));
    }

    [Fact]
    public void StorePurchasePaidIsKeptAndRestored()
    {
        Billing.paid.Add("tattoos");
        Play("OnStoreButtonClicked", "OnUnlockTattoosButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("tattoos"));
        PlayerPrefs.DeleteAll();
        // The prefs were cleared, so restore alone must write the key back from the paid set.
        Play("OnRestoreButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("tattoos"));
    }

    [Fact]
    public void FeedbackPopupFillsStarsLeftToRightOverTheMenu()
    {
        Play("OnFeedbackButtonClicked", "btnStarClicked 4");
        // A popup leaves the menu below it in place, and four stars fill the first four children
        // in order.
        Assert.NotNull(Find<MainMenuPanel>());
        Assert.Equal("FullStar FullStar FullStar FullStar EmptyStar", string.Join(" ",
            Find<RateScript>().starsRoot.transform.Cast<Transform>().Select(s => s.GetComponent<UITexture>().mainTexture.name)));
        Assert.Contains("analytics: event Feedback/Not Now/Button Clicked/0", Play("btnNotNow"));
        Assert.Null(Find<RateScript>());
    }

    [Theory]
    [InlineData("wait 0", "Email/0\nurl: mailto:info@quanomex.com?subject=Deficiencies%20in%20Xmas")]
    [InlineData("btnStarClicked 2", "Email/0\nurl: mailto:")]
    [InlineData("btnStarClicked 3", "Store/0\nurl: market://details?id=")]
    public void RateMailsUpToTwoStarsAndOpensTheStorePageAbove(string stars, string said)
    {
        // With "wait 0" no star is tapped before btnRate; that case and two stars print the mail
        // line, and three stars print the store line.
        Assert.Contains("analytics: event Feedback/Rate/" + said, Play("OnFeedbackButtonClicked", stars, "btnRate"));
        Assert.Null(Find<RateScript>());
    }

    [Fact]
    public void MoreGamesShowsOnlyWhenTheAdSdkHasContent()
    {
        Assert.DoesNotContain("chartboost", Play("OnMoreGamesButtonClicked"));
        Chartboost.moreAppsCached = true;
        Assert.Contains("chartboost: more apps Default", Play("OnMoreGamesButtonClicked"));
    }

    [Fact]
    public void PrivacyPageOkReturnsToTheMenu()
    {
        Play("OnPrivacyButtonClicked");
        Assert.NotNull(Find<PrivacyPolicyPanel>());
        Play("OnOkButtonClicked");
        Assert.Null(Find<PrivacyPolicyPanel>());
        Assert.NotNull(Find<MainMenuPanel>());
    }

    [Fact]
    public void BodyAreaZoomsShowsToolsAndLocksTheOtherAreas()
    {
        TattooMakingPanel panel = Zoomed("MiddleTattooContainer");
        Assert.Contains("analytics: screen TattooMakingMiddle", output.ToString());
        // Zooming the middle area moves the girl to girlPositions[1] and disables every body
        // collider, the zoomed one included.
        Assert.Equal(panel.girlPositions[1], panel.girlCharacter.transform.localPosition);
        Assert.True(panel.toolsGrid.activeSelf);
        Assert.All(panel.bodyColliders, c => Assert.False(c.enabled));
    }

    [Fact]
    public void TattooIsPlacedOnTheActiveAreaOnceACategoryIsPicked()
    {
        TattooMakingPanel panel = Zoomed("LowerTattooContainer");
        Play("OnTattooItemClicked 1");
        Assert.Null(GameObject.Find("TattooOnBody"));
        GameObject first = Placed();
        Assert.Same(panel.tattooParentLower.transform, first.transform.parent);
        Assert.Equal("BodyTattoos/Stars/1", first.transform.GetChild(1).GetComponent<UITexture>().mainTexture.name);
        Assert.True(panel.dragHint.activeSelf && panel.handGesture.activeSelf);
        // Three seconds is 96 frames at 1/32 s, plus one after the wait; by then the drag hint is
        // hidden.
        Play("wait 3");
        Assert.False(panel.dragHint.activeSelf);
        Play("OnLockOpenButtonClicked");
        Assert.NotSame(first, Placed("2"));
        // Placing after OnLockOpenButtonClicked makes a new tattoo and leaves the first with its
        // drag and collider disabled.
        Assert.False(first.GetComponent<UIDragObject>().enabled || first.GetComponent<Collider>().enabled);
        Assert.False(panel.handGesture.activeSelf);
    }

    [Fact]
    public void AdjustStaysWithinBoundsAndLockingStopsIt()
    {
        Zoomed();
        Transform tattoo = Placed().transform;
        Play("drag TattooOnBody 5 -2", "OnRotateLefButtonClicked", "OnRotateRightButtonClicked", "OnRotateRightButtonClicked");
        Assert.Equal(new Vector3(5, -2, 0), tattoo.localPosition);
        // One left and two right turns end at -15, so a left turn adds 15 degrees and a right turn
        // takes 15 away.
        Assert.Equal(-15, tattoo.localEulerAngles.z);
        Play(Enumerable.Repeat("OnExpandButtonClicked", 9).ToArray());
        // After nine expands and twenty shrinks the scale lies in these ranges, so its steps stop
        // near an upper and a lower bound.
        Assert.InRange(tattoo.localScale.x, 1.5f, 1.61f);
        Play(Enumerable.Repeat("OnShrinkButtonClicked", 20).ToArray());
        Assert.InRange(tattoo.localScale.x, 0.2f, 0.31f);
        Play("OnLockOpenButtonClicked", "drag TattooOnBody 5 0", "OnExpandButtonClicked");
        Assert.Equal(new Vector3(5, -2, 0), tattoo.localPosition);
        Assert.InRange(tattoo.localScale.x, 0.2f, 0.31f);
        Play("OnLockCloseButtonClicked", "drag TattooOnBody 1 0", "OnDeleteButtonClicked");
        // OnLockOpenButtonClicked stopped both drag and expand; after OnLockCloseButtonClicked the
        // drag moves it again, x going from 5 to 6.
        Assert.Equal(6, tattoo.localPosition.x);
        Assert.Null(GameObject.Find("TattooOnBody"));
    }

    [Fact]
    public void MachinePaintsThePatternUnderItWithThePickedColour()
    {
        TattooMakingPanel panel = Zoomed();
        GameObject tattoo = Placed();
        Assert.Contains("audio: play MachineSound\naudio: stop MachineSound",
            Play("OnLockOpenButtonClicked", "OnTattooColorClicked 2", "OnMachinePressed", "wait 0.5", "OnMachineReleased"));
        var layer = (Texture2D)tattoo.transform.GetChild(0).GetComponent<UITexture>().mainTexture;
        // The machine's point is pixel (11, 8); the pattern is opaque from 4 to 11, transparent beyond.
        Assert.Equal(panel.tattooColors[2], layer.GetPixel(11, 8));
        // Pixel 12 is in the brush but over a transparent part of the pattern; pixel 5 is opaque
        // but 6 pixels from the centre, past TattooPaint's default brush radius of 4.
        Assert.Equal(0, layer.GetPixel(12, 8).a + layer.GetPixel(5, 8).a);
        Play("OnTattooColorClicked 1", "wait 0.5");
        // After release nothing paints, so the new colour never reaches the pixel.
        Assert.Equal(panel.tattooColors[2], layer.GetPixel(11, 8));
    }

    [Fact]
    public void DoneKeepsALockedTattooAndDropsAnUnlockedOne()
    {
        TattooMakingPanel panel = Zoomed();
        Placed();
        // Done after OnLockOpenButtonClicked plays the shine particles, re-enables the body
        // colliders and shows the second done button.
        Assert.Contains("particles: play ShineParticles", Play("OnLockOpenButtonClicked", "OnDoneButtonClicked"));
        Assert.All(panel.bodyColliders, c => Assert.True(c.enabled));
        Assert.True(panel.doneButton2.activeSelf);
        // The middle area is opened, closed with no tattoo and opened again, and the tattoo placed
        // there is finished without OnLockOpenButtonClicked.
        Play("OnGirlBodyClicked MiddleTattooContainer", "OnDoneButtonClicked", "OnGirlBodyClicked MiddleTattooContainer");
        Placed();
        Play("OnDoneButtonClicked");
        Assert.Single(panel.tattooParentUpper.transform.Cast<Transform>());
        Assert.Empty(panel.tattooParentMiddle.transform.Cast<Transform>());
    }

    [Fact]
    public void BackgroundIsPicked()
    {
        TattooMakingPanel panel = Zoomed();
        Play("OnBackgroundClicked 2");
        Assert.Equal("Backgrounds/2", panel.bgTexture.mainTexture.name);
    }

    [Fact]
    public void FinishShowsTheFinalScreenAndItsButtonsWaitForTheAd()
    {
        TattooMakingPanel panel = Zoomed();
        Assert.Contains("analytics: screen FinalScreen\nad: GAMEOVER", Play("OnDoneButton2Clicked"));
        Assert.True(panel.finalScreen.activeSelf);
        Chartboost.impressionVisible = true;
        // While an ad is visible, share, next character and home do nothing, and the tattoo screen
        // stays.
        Assert.DoesNotContain("share:", Play("OnShareButtonClicked", "OnNextCharacterButtonClicked", "OnHomeButtonClicked"));
        Assert.NotNull(Find<TattooMakingPanel>());
        Chartboost.impressionVisible = false;
        Assert.Contains("share: Hi, Check out my Christmas Tattoo Maker...", Play("OnShareButtonClicked", "OnNextCharacterButtonClicked"));
        Assert.Equal(2, Count("analytics: screen SelectionScreen"));
        Play("OnCharacterClicked 1", "OnHomeButtonClicked");
        Assert.Null(Find<TattooMakingPanel>());
        Assert.Equal(2, Count("analytics: screen MainMenu"));
    }
}
