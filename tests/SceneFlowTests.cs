/*
 * Checks scene changes through Application.SceneBuilder, which the constructor sets so that
 * LevelScene builds each loaded scene. For the loading scene it also adds an auto-loading
 * LoadLevelAsync. The tests start from the menu, use the back key on loaders and quitters, and
 * restart a level.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu start, the loading scene, loading by the back key, restarting and quitting.
/// </summary>
public class SceneFlowTests : GameTest
{
    public SceneFlowTests()
    {
        Application.SceneBuilder = name =>
        {
            if (name == Enums.SceneName.Loading.ToString())
            {
                var loader = Part("Loader", false).AddComponent<LoadLevelAsync>();
                loader.AutoLoad = true;
                loader.gameObject.SetActive(true);
            }
            LevelScene.Build(name);
        };
    }

    /// <summary>
    /// Clicks a new start button and runs 0.1 s frames until the loading scene is current. It then
    /// checks that the scene still holds after 4 s and has moved on after 5 s, and returns the real
    /// time spent there.
    /// </summary>
    private static float StartFromMenu()
    {
        Click(Part("StartButton").AddComponent<GamerStarter>());
        while (Application.loadedLevelName != Enums.SceneName.Loading.ToString())
        {
            Engine.Frame(0.1f);
        }
        var loadingStart = Time.realtimeSinceStartup;
        Engine.Frame(0.5f, 8);
        Assert.Equal(Enums.SceneName.Loading.ToString(), Application.loadedLevelName);
        Engine.Frame(0.5f, 2);
        return Time.realtimeSinceStartup - loadingStart;
    }

    [Fact]
    public void TheFirstStartGoesThroughLoadingToTheTutorialAndLaterOnesToTheMap()
    {
        var seconds = StartFromMenu();

        Assert.Equal(Enums.SceneName.Tutorial.ToString(), Application.loadedLevelName);
        // The loading scene lasts at least 4 s. The first start clears the first-load flag, so the
        // second start goes to the map.
        Assert.True(seconds >= 4f);
        Assert.False(PlayerPrefsWrapper.GetFirstGameLoadState());
        Assert.True(IsPlaying(Enums.Sound.StartAndContinueEffect));
        StartFromMenu();
        Assert.Equal(Enums.SceneName.Map.ToString(), Application.loadedLevelName);
    }

    [Fact]
    public void TheBackKeyLoadsDirectlyAndASecondRequestWhileLoadingStartsNothing()
    {
        var loader = Part("Back").AddComponent<LoadLevelAsync>();
        loader.Scene = Enums.SceneName.Map;
        loader.IsBackButtonActive = true;
        Engine.Frame();

        // Escape loads the map. The click asking for Level 1 while that load runs must be ignored.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        loader.Scene = Enums.SceneName.Level1;
        Click(loader);
        Engine.Frame(0.1f, 3);

        Assert.Equal(Enums.SceneName.Map.ToString(), Application.loadedLevelName);
    }

    [Fact]
    public void RestartingReloadsTheLevelAfresh()
    {
        var level = StartLevel(Enums.SceneName.Level3);
        Engine.Frame(1f, 5);

        // After the restart, the old level's Wipe compares equal to null under Unity's overloaded
        // ==, and Wipe.Instance is the new scene's wipe, still numbered 3.
        Click(Part("Restart").AddComponent<RestartLevel>());

        Assert.NotSame(level, LevelScene.Current);
        Assert.True(level.Wipe == null);
        Assert.Same(LevelScene.Current.Wipe, Wipe.Instance);
        Assert.Equal(3, Wipe.Instance.LevelNumber);
    }

    [Theory]
    [InlineData(typeof(BackOut))]
    [InlineData(typeof(ExitApplicationScript))]
    public void TheBackKeyQuits(System.Type quitter)
    {
        // Each quitter type must ignore a plain frame and quit only once Escape is read.
        Part("Quit", true, quitter);
        Engine.Frame();
        Assert.False(Application.HasQuit);

        Input.PressKey(KeyCode.Escape);
        Engine.Frame();

        Assert.True(Application.HasQuit);
    }
}
