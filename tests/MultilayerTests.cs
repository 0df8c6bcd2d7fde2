/*
 * Builds a level-11 wipe scene with stacked layers through the LevelScene helpers, then drags the
 * sponge until a condition holds. StartLayers wires one original texture and one picture per
 * layer, a half-size coverage picture, a dialog with a skip button and a top bar, and then starts
 * the game. The tests check that each cleared layer hides and that the first one pauses for a
 * short oh-no moment. Clearing the last layer opens the trivia and then the win.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A level of stacked layers, wiped one after another.
/// </summary>
public class MultilayerTests : GameTest
{
    /// <summary>
    /// Set by StartLayers, so each test must call it before using these fields.
    /// </summary>
    private WipeMultilayer wipe;
    private ModalController_11t020 dialog;
    private SkipTriviaQuestion skipButton;

    private void StartLayers(int layers)
    {
        LevelScene.AddCamera();
        LevelScene.AddSponge();
        wipe = Part("Wipe", false).AddComponent<WipeMultilayer>();
        wipe.LevelNumber = 11;
        wipe.OriginalTexture = new Texture2D[layers];
        wipe.TargetTextureToColor = new SpriteRenderer[layers];
        for (int i = 0; i < layers; i++)
        {
            wipe.OriginalTexture[i] = new Texture2D(LevelScene.PictureWidth, LevelScene.PictureHeight);
            wipe.TargetTextureToColor[i] = LevelScene.AddPicture("Layer" + i, LevelScene.PictureWidth, LevelScene.PictureHeight);
        }
        // The coverage picture is half the layer size in each direction.
        wipe.TargetTextureToCalc = LevelScene.AddPicture("Coverage", LevelScene.PictureWidth / 2, LevelScene.PictureHeight / 2);
        wipe.GameModalSetter = dialog = LevelScene.AddDialog<ModalController_11t020>(Enums.SceneName.Level11, out skipButton);
        wipe.TopItemsModal = LevelScene.AddTopBar();
        wipe.OHNO_label = Part("OhNo", false).AddComponent<UILabel>();
        wipe.gameObject.SetActive(true);
        wipe.StartGame();
    }

    private bool IsShown(int layer)
    {
        return wipe.TargetTextureToColor[layer].gameObject.activeSelf;
    }

    [Fact]
    public void EachLayerIsWipedInTurnAndTheLastOneWins()
    {
        StartLayers(3);

        // Clearing layer 0 hides it, shows the OhNo label, sets the sponge to Oh and freezes time.
        // Five half-second frames keep it frozen and the sixth restores it, so the pause ends
        // between 2.5 and 3 s.
        LevelScene.Drag(() => !IsShown(0));
        Assert.True(wipe.OHNO_label.gameObject.activeSelf);
        Assert.Equal("Oh", FindSponge().ActiveStateObject.name);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(dialog.gameObject.activeSelf);
        Engine.Frame(0.5f, 5);
        Assert.Equal(0f, Time.timeScale);
        Engine.Frame(0.5f);
        Assert.Equal(1f, Time.timeScale);

        // Clearing the middle layer does not pause. The last layer stays shown even after the
        // dialog opens.
        LevelScene.Drag(() => !IsShown(1));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(IsShown(2));
        LevelScene.Drag(() => dialog.gameObject.activeSelf);

        Assert.True(IsShown(2));
        Assert.True(dialog.ModalTriviaContainer.activeSelf);
        Click(skipButton);
        Assert.Equal("Level 11 Completed!", dialog.LevelInfoText.text);
        Assert.Equal("Coins Earned: 50", dialog.CoinsLabel.text);
        Assert.Equal(1, PlayerPrefs.GetInt("level11done"));
        Assert.True(PlayerPrefsWrapper.IsLevelStateCompleted(11));
    }

    [Fact]
    public void TheClockSoundStartsOnceAtFiveSecondsLeft()
    {
        StartLayers(1);

        // 111 half-second frames make 55.5 s. The label reads 0:05, and the clock sound at 0.5 s
        // shows it started once, at 55 s.
        Engine.Frame(0.5f, 111);

        Assert.Equal("0:05", wipe.TopItemsModal.TimeLeftLabel.text);
        Assert.Equal(0.5f, Source(Enums.Sound.FiveSecClock).time);
    }

    /// <summary>
    /// Finds the sponge added by AddSponge, because StartLayers keeps no reference to it.
    /// </summary>
    private static Sponge FindSponge()
    {
        return Object.FindObjectOfType<Sponge>();
    }
}
