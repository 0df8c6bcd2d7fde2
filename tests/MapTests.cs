/*
 * Builds map-screen components by hand and runs them for one frame. Btn picks its animator state
 * from saved level flags and restores the time scale. LevelStateLoader activates or deactivates
 * object lists by a level's saved state. RateUs shows its container after set levels until the
 * player rates or has been asked enough times.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The map's buttons and animations, objects shown by level state, the rate-us prompt.
/// </summary>
public class MapTests : GameTest
{
    [Fact]
    public void TheMapPlaysItsAnimationsByProgressAndButtons()
    {
        // With both level 10 and 11 flags set, Btn starts on the second-map animation and shows
        // Next. The time scale of 0 checks that it is put back to 1.
        PlayerPrefs.SetInt("level10done", 1);
        PlayerPrefs.SetInt("level11done", 1);
        Time.timeScale = 0f;
        // Map is made inactive and activated only after its fields are set, so its start-up code
        // runs with them in place.
        var map = Part("Map", false).AddComponent<Btn>();
        map.MapAnim = map.gameObject.AddComponent<Animator>();
        map.Nextbtn = Part("Next", false).AddComponent<UIButton>();
        map.previousbtn = Part("Previous").AddComponent<UIButton>();
        map.gameObject.SetActive(true);

        Engine.Frame();

        Assert.True(map.Nextbtn.gameObject.activeSelf);
        Assert.Equal("Map_2ndmapanim", map.MapAnim.StateName);
        Assert.Equal(1f, Time.timeScale);
        Click(map.previousbtn);
        Assert.Equal("Map_Prevanim", map.MapAnim.StateName);
        Click(map.Nextbtn);
        Assert.Equal("Map_Nextanim", map.MapAnim.StateName);
    }

    [Fact]
    public void ObjectsFollowTheLevelsState()
    {
        PlayerPrefsWrapper.SetLevelState(2, true);
        // Level 2 is saved as completed, so its star shows and its lock hides. Level 3 is not, so
        // its star hides and its lock stays, whatever each object's starting state was.
        var done = Part("Done", false).AddComponent<LevelStateLoader>();
        done.LevelNumber = 2;
        done.ObjectsToActivate = new[] { Part("Star", false) };
        done.ObjectsToDeactivate = new[] { Part("Lock") };
        var open = Part("Open", false).AddComponent<LevelStateLoader>();
        open.LevelNumber = 3;
        open.ObjectsToActivate = new[] { Part("Star3") };
        open.ObjectsToDeactivate = new[] { Part("Lock3") };
        done.gameObject.SetActive(true);
        open.gameObject.SetActive(true);

        Engine.Frame();

        Assert.True(done.ObjectsToActivate[0].activeSelf);
        Assert.False(done.ObjectsToDeactivate[0].activeSelf);
        Assert.False(open.ObjectsToActivate[0].activeSelf);
        Assert.True(open.ObjectsToDeactivate[0].activeSelf);
    }

    /// <summary>
    /// Makes a new RateUs on each call and runs one frame, so each call checks the saved rate state
    /// independently.
    /// </summary>
    private static bool RatePromptShown()
    {
        var rate = Part("Rate").AddComponent<RateUs>();
        rate.RateContainer = Part("RateContainer", false);
        Engine.Frame();
        return rate.RateContainer.activeSelf;
    }

    [Fact]
    public void TheRatePromptShowsOnceAfterLevelThreeThenAfterLevelSixNeverAgain()
    {
        // No prompt appears before level 3. After level 3 it shows once and the next start stays
        // silent. Level 6 shows it again and sets RateAttempt to -1, after which it never shows.
        Assert.False(RatePromptShown());
        PlayerPrefsWrapper.SetLevelState(3, true);
        Assert.True(RatePromptShown());
        Assert.False(RatePromptShown());
        PlayerPrefsWrapper.SetLevelState(6, true);
        Assert.True(RatePromptShown());
        Assert.Equal(-1, PlayerPrefsWrapper.RateAttempt);
        Assert.False(RatePromptShown());
    }

    [Fact]
    public void RatingOpensTheStoreAndStopsAsking()
    {
        var rate = Part("Rate").AddComponent<RateUs>();

        // Opening the store logs the OpenURL call and also stops later prompts, even after level 3
        // is completed.
        rate.OpenStore();

        Assert.Equal(1, Logged("OpenURL: market://details?id=com.cydevio.spongeworld"));
        PlayerPrefsWrapper.SetLevelState(3, true);
        Assert.False(RatePromptShown());
    }
}
