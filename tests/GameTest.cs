using Facebook;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine, through the example's scene building.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        LevelScene.Install();
        FB.Reset();
    }

    protected static LevelScene StartLevel(Enums.SceneName scene)
    {
        Application.LoadLevel((int)scene);
        LevelScene.Current.StartButton.gameObject.SendMessage("OnClick");
        return LevelScene.Current;
    }

    protected static void Click(Component button)
    {
        button.gameObject.SendMessage("OnClick");
    }
}
