/*
 * Checks PlayerPrefsWrapper's defaults and saved keys, then the GetRandomItem and ToSound
 * extension helpers on input that has no match.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The saved progress and the helpers the game rests on.
/// </summary>
public class RulesTests : GameTest
{
    [Fact]
    public void ProgressIsSavedPerLevelAndKeptWhenTheWrapperStarts()
    {
        // A fresh store reports a first load and a rate attempt count of 2.
        Assert.True(PlayerPrefsWrapper.GetFirstGameLoadState());
        Assert.Equal(2, PlayerPrefsWrapper.RateAttempt);
        PlayerPrefsWrapper.SetLevelState(4, true);
        PlayerPrefsWrapper.SetLevelQuestionState(4);
        PlayerPrefsWrapper.AddToCoinsAmount(50);
        PlayerPrefsWrapper.AddToCoinsAmount(50);
        PlayerPrefs.SetInt("level10done", 1);

        Assert.True(PlayerPrefsWrapper.IsLevelStateCompleted(4));
        Assert.False(PlayerPrefsWrapper.IsLevelStateCompleted(5));
        Assert.True(PlayerPrefsWrapper.GetLevelQuestionState(4));
        Assert.False(PlayerPrefsWrapper.GetLevelQuestionState(5));
        Assert.Equal(100, PlayerPrefsWrapper.GetCoinsAmount());
        // A completed level is stored as 1 under its sponge.Level key.
        Assert.Equal(1, PlayerPrefs.GetInt("sponge.Level4"));
        // Starting a PlayerPrefsWrapper component for one frame must keep levels, coins and other
        // keys such as level10done.
        Part("Reset").AddComponent<PlayerPrefsWrapper>();
        Engine.Frame();

        Assert.True(PlayerPrefsWrapper.IsLevelStateCompleted(4));
        Assert.Equal(100, PlayerPrefsWrapper.GetCoinsAmount());
        Assert.Equal(1, PlayerPrefs.GetInt("level10done"));
    }

    [Fact]
    public void RandomItemsAndSoundNamesGiveNothingForWhatIsNotThere()
    {
        // An empty array gives null. ToSound matches names case-sensitively, so a wrong case or an
        // unknown name gives None.
        Assert.Null(new GameObject[0].GetRandomItem());
        Assert.Equal(Enums.Sound.BombFalling, "BombFalling".ToSound());
        Assert.Equal(Enums.Sound.None, "bombfalling".ToSound());
        Assert.Equal(Enums.Sound.None, "Thunder".ToSound());
    }
}
