/*
 * Drives the end-of-level dialog's win path. Each test starts a level through GameTest, calls
 * setGameOverModalState with a win, then reads the dialog's containers, labels, sounds, log lines
 * and saved flags. Game time moves only through Engine.Frame.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The end-of-level dialog's trivia step, stats, coins and flags.
/// </summary>
public class DialogTests : GameTest
{
    [Fact]
    public void SkippingTheTriviaFadesItOutAndTheStatsIn()
    {
        var level = StartLevel(Enums.SceneName.Level1);

        level.Dialog.setGameOverModalState(isWin: true);
        // Two half-second frames give one second of game time, by which the trivia step has faded
        // fully in.
        Engine.Frame(0.5f, 2);
        Assert.Equal(1f, level.Dialog.ModalTriviaContainer.GetComponent<TweenAlpha>().value);
        Click(level.SkipButton);
        Engine.Frame(0.5f, 2);

        Assert.Equal(0f, level.Dialog.ModalTriviaContainer.GetComponent<TweenAlpha>().value);
        Assert.Equal(1f, level.Dialog.ModalContainer.GetComponent<TweenAlpha>().value);
        Assert.Equal("Level 1 Completed!", level.Dialog.LevelInfoText.text);
        Assert.Equal(1, Logged("Analytics event: Trivia, Skip, , 0"));
    }

    [Fact]
    public void AnAnsweredTriviaGoesStraightToTheStatsAndLevelTenSetsItsFlag()
    {
        // Marking level 10's question as answered before the level starts makes the dialog leave
        // the trivia container inactive and show the stats at once.
        PlayerPrefsWrapper.SetLevelQuestionState(10);
        var level = StartLevel(Enums.SceneName.Level10);
        level.Dialog.CoinsEarned = 50;

        level.Dialog.setGameOverModalState(isWin: true);

        Assert.False(level.Dialog.ModalTriviaContainer.activeSelf);
        Assert.True(level.Dialog.LevelCompletedLabel.activeSelf);
        Assert.True(level.Dialog.FacebookButtonContainer.activeSelf);
        Assert.Equal("Level 10 Completed!", level.Dialog.LevelInfoText.text);
        Assert.Equal("Coins Earned: 50", level.Dialog.CoinsLabel.text);
        Assert.True(level.Dialog.FallingCoins.activeSelf);
        Assert.True(IsPlaying(Enums.Sound.CoinsEarnedEffect));
        Assert.Equal(1, PlayerPrefs.GetInt("level10done"));
        // A second call reports 0 coins, so the 50 earned appear only in the first display.
        level.Dialog.ShowWinningLevelStats();
        Assert.Equal("Coins Earned: 0", level.Dialog.CoinsLabel.text);
    }
}
