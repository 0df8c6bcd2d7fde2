/*
 * Checks the banner ad, the Facebook share flow, the screenshot upload and analytics events,
 * mostly by counting the lines the code writes to Debug.History through Logged. FacebookManager
 * work runs inside RunAfterLogin callbacks. A level's graph object must be created before a story
 * about it can be published.
 */
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>
/// The banner ad, sharing on Facebook, the screenshot upload and analytics events.
/// </summary>
public class SharingTests : GameTest
{
    [Fact]
    public void TheBannerIsMadeOnceShownAndHiddenBeforeALevelLoads()
    {
        // AutoShow shows the banner on the first frame and Show shows it again, but the banner
        // view is made and loaded once. Loading a level then hides it, as the last logged line.
        var ad = Part("ShowAd").AddComponent<ShowAd>();
        ad.AutoShow = true;
        Engine.Frame();
        ad.Show();
        var loader = Part("Loader").AddComponent<LoadLevelAsync>();
        loader.Scene = Enums.SceneName.Map;

        loader.LoadSelectedLevel();

        Assert.Equal(1, Logged("BannerView: made"));
        Assert.Equal(1, Logged("HandleAdLoaded"));
        Assert.Equal(2, Logged("BannerView: shown"));
        Assert.Equal("BannerView: hidden", Debug.History[Debug.History.Count - 1]);
    }

    [Fact]
    public void ABannerWithoutAUnitIdFailsToLoadWithItsMessage()
    {
        // An empty unit id makes loading fail with its message, and no loaded event follows.
        AdBanner.Instance.AndroidAdUnitId = string.Empty;

        AdBanner.Instance.ShowAd();

        Assert.Equal(1, Logged("Error: HandleAdFailedToLoad: No ad unit id"));
        Assert.Equal(0, Logged("HandleAdLoaded"));
    }

    [Fact]
    public void SharingAFinishedLevelPublishesItsStory()
    {
        // The Level 1 object is created after login, before the share click needs it.
        Application.LoadLevel((int)Enums.SceneName.Level1);
        FacebookManager.Instance.RunAfterLogin(() =>
            FacebookManager.Instance.CreateObject("level", "Level 1", new Dictionary<string, string> { { "number", "1" } }));
        var container = Part("ShareMessage", false);
        var message = LevelScene.Part("Message", container.transform, true, typeof(UILabel), typeof(TweenAlpha));
        // The tween starts disabled so that the click can be seen to enable it.
        message.GetComponent<TweenAlpha>().enabled = false;
        var share = Part("Share").AddComponent<FacebookLoginButton>();
        share.Currentscence = Enums.SceneName.Level1;
        share.ShareMessageContainer = container;
        Engine.Frame();

        Click(share);

        Assert.True(container.activeSelf);
        Assert.Equal("Success", message.GetComponent<UILabel>().text);
        Assert.True(message.GetComponent<TweenAlpha>().enabled);
        Assert.False(share.gameObject.activeSelf);
        Assert.Equal(1, Logged("Analytics event: Facebook, Share Button, Click, 0"));
    }

    [Fact]
    public void AStoryNeedsALevelObjectAndAnErrorAnswerReportsFailure()
    {
        var facebook = FacebookManager.Instance;
        var results = new List<bool>();
        facebook.RunAfterLogin(() =>
        {
            facebook.CreateObject("level", "Level 4", new Dictionary<string, string> { { "number", "4" } });
            // Level 5 has no created object, so its publish adds no result, while level 4 adds
            // true. After FB.Reset the same level 4 publish gets an error answer and adds false.
            facebook.PublishLevelCompleteStory(5, results.Add);
            facebook.PublishLevelCompleteStory(4, results.Add);
        });
        FB.Reset();

        facebook.RunAfterLogin(() => facebook.PublishLevelCompleteStory(4, results.Add));

        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void AnObjectAtAnUnknownGraphPathIsLoggedAndNotCreated()
    {
        var created = new List<string>();

        // A slash in the type makes a graph path the service does not know. The error is logged
        // and the created callback never runs.
        FacebookManager.Instance.RunAfterLogin(() => FacebookManager.Instance.CreateObject("level/4", "Level 4", null, created.Add));

        Assert.Empty(created);
        Assert.Equal(1, Logged("Error Response:\nUnknown path: me/objects/cydevio:level/4"));
    }

    [Fact]
    public void AScreenshotIsUploadedAtTheEndOfTheFrame()
    {
        // The screenshot is taken at the end of the frame, so nothing is uploaded until
        // Engine.Frame runs.
        FacebookManager.Instance.ScreenShot("level1", "Wiped it!");
        Assert.Equal(0, Logged("Success Response"));

        Engine.Frame();

        Assert.Equal(1, Logged("Success Response:\n{\"id\":\"1\"}"));
    }

    [Fact]
    public void AReporterSendsItsEventWhenItStarts()
    {
        // The fields are set before the first frame, when one event is sent, built from category,
        // label, action and value.
        var reporter = Part("Reporter").AddComponent<GoogleAnalyticsReporter>();
        reporter.EventCategory = Enums.GoogleAnalyticsEventCategory.Facebook;
        reporter.Label = "Map";
        reporter.Action = "Open";
        reporter.Value = 2;

        Engine.Frame();

        Assert.Equal(1, Logged("Analytics event: Facebook, Map, Open, 2"));
    }
}
