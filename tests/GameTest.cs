/*
 * Base for the game tests. Its constructor reinstalls the level scene and resets FB. Its static
 * helpers load a level, press buttons by sending OnClick, and read sounds and log lines from the
 * engine's static state. Tests run one at a time because that state is shared between them.
 */
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh engine, through the example's scene building.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from this reset.
    /// </summary>
    protected GameTest()
    {
        LevelScene.Install();
        FB.Reset();
    }

    protected static LevelScene StartLevel(Enums.SceneName scene)
    {
        Application.LoadLevel((int)scene);
        Click(LevelScene.Current.StartButton);
        return LevelScene.Current;
    }

    protected static void WipeClean(LevelScene level)
    {
        LevelScene.Drag(() => level.Dialog.gameObject.activeSelf);
    }

    protected static void Click(Component button)
    {
        button.gameObject.SendMessage("OnClick");
    }

    protected static GameObject Part(string name, bool active = true, params System.Type[] components)
    {
        return LevelScene.Part(name, null, active, components);
    }

    protected static AudioSource Source(Enums.Sound sound)
    {
        // Matches a child AudioSource by the sound's enum name and gives null when none carries
        // it.
        return SoundManager.Instance.GetComponentsInChildren<AudioSource>().FirstOrDefault(a => a.name == sound.ToString());
    }

    protected static bool IsPlaying(Enums.Sound sound)
    {
        var source = Source(sound);
        return source != null && source.isPlaying;
    }

    protected static int Logged(string text)
    {
        return Debug.History.Count(line => line.Contains(text));
    }
}
