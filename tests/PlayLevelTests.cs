/*
 * Wins levels through StartLevel and WipeClean, then checks that the trivia panel shows before the
 * result, along with the coin payout and the saved state. It also tests the painting and coverage
 * helpers directly on a small texture. A first win pays 50 coins. A level already saved as
 * completed with its question answered pays 0 and shows no falling coins.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a one-layer level to its win; the rules of paying for it.
/// </summary>
public class PlayLevelTests : GameTest
{
    [Fact]
    public void WipingLevelOneWinsSavesItAndPaysFiftyCoins()
    {
        var level = StartLevel(Enums.SceneName.Level1);

        WipeClean(level);

        // The win comes before full coverage, at 98%, with the clock at 0:52. The trivia panel
        // shows while the result panel stays hidden.
        Assert.Equal("98%", level.TopBar.PrecentageLabel.text);
        Assert.Equal("0:52", level.TopBar.TimeLeftLabel.text);
        Assert.Equal("Happy", level.Sponge.ActiveStateObject.name);
        Assert.True(level.Dialog.ModalTriviaContainer.activeSelf);
        Assert.False(level.Dialog.ModalContainer.activeSelf);
        Click(level.SkipButton);
        Assert.Equal("Level 1 Completed!", level.Dialog.LevelInfoText.text);
        Assert.Equal("Coins Earned: 50", level.Dialog.CoinsLabel.text);
        Assert.True(PlayerPrefsWrapper.IsLevelStateCompleted(1));
        Assert.Equal(50, PlayerPrefsWrapper.GetCoinsAmount());
        Assert.Equal("50", level.TopBar.CoinsLabel.text);
        // Winning level 1 must not set the level 10 flag that the map reads. Time stays stopped
        // once the result shows.
        Assert.Equal(0, PlayerPrefs.GetInt("level10done"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WinningALevelAgainPaysNothing()
    {
        PlayerPrefsWrapper.SetLevelState(2, true);
        PlayerPrefsWrapper.SetLevelQuestionState(2);
        var level = StartLevel(Enums.SceneName.Level2);

        WipeClean(level);

        Assert.Equal("Level 2 Completed!", level.Dialog.LevelInfoText.text);
        Assert.Equal("Coins Earned: 0", level.Dialog.CoinsLabel.text);
        Assert.False(level.Dialog.FallingCoins.activeSelf);
        Assert.Equal(0, PlayerPrefsWrapper.GetCoinsAmount());
    }

    [Fact]
    public void APaintedLineClearsTheCoverageItCrosses()
    {
        // A white 20 by 20 texture measures 0. The 4-wide clear line along row 10 covers 4 of 20
        // rows, 80 of 400 pixels, which gives 0.2, while row 2 stays white.
        var texture = new Texture2D(20, 20);
        texture.ResetImage(Color.white);
        Assert.Equal(0f, Mathfx.averageColour(texture), 3);

        Drawing.PaintLine(new Vector2(0, 10), new Vector2(20, 10), new Vector2(4, 4), 50f, Color.clear, texture, true);

        Assert.Equal(Color.clear, texture.GetPixel(10, 10));
        Assert.Equal(Color.white, texture.GetPixel(10, 2));
        Assert.Equal(0.2f, Mathfx.averageColour(texture), 3);
        texture.ResetImage(Color.white);
        // Paint clears the centre of the brush, but the pixel at (6,6), at the brush's corner,
        // stays almost fully opaque. An all-black texture measures 1.
        Drawing.Paint(new Vector2(10, 10), new Vector2(8, 8), 50f, Color.clear, texture);
        Assert.Equal(Color.clear, texture.GetPixel(10, 10));
        Assert.True(texture.GetPixel(6, 6).a > 0.99f);
        texture.ResetImage(new Color(0, 0, 0));
        Assert.Equal(1f, Mathfx.averageColour(texture), 3);
    }
}
