using UnityEngine;
using Xunit;

/// <summary>
/// Job 1: playing a one-layer level to its win.
/// </summary>
public class PlayLevelTests : GameTest
{
    [Fact]
    public void WipingLevelOneWinsSavesItAndPaysFiftyCoins()
    {
        var level = StartLevel(Enums.SceneName.Level1);

        level.DragUntilDialog();

        Assert.Equal("98%", level.TopBar.PrecentageLabel.text);
        Assert.Equal("0:52", level.TopBar.TimeLeftLabel.text);
        Assert.True(level.Dialog.ModalTriviaContainer.activeSelf);
        Click(level.SkipButton);
        Assert.Equal("Level 1 Completed!", level.Dialog.LevelInfoText.text);
        Assert.Equal("Coins Earned: 50", level.Dialog.CoinsLabel.text);
        Assert.True(PlayerPrefsWrapper.IsLevelStateCompleted(1));
        Assert.Equal(50, PlayerPrefsWrapper.GetCoinsAmount());
        Assert.Equal("50", level.TopBar.CoinsLabel.text);
    }
}
