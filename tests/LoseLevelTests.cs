/*
 * Checks the two ways Level 1 is lost and how pausing works, using StartLevel and fixed-length
 * Engine frames. A hazard hit changes the sponge and plays the scream at once, but the lose
 * dialog, its sound and the banner appear only after a short delay. The clock is read from the top
 * bar label after each frame. Pausing is driven by the button, the Escape key and TogglePause.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Losing a level to a hazard or the clock; pausing.
/// </summary>
public class LoseLevelTests : GameTest
{
    [Fact]
    public void AHazardHitLosesTheLevelHalfASecondLater()
    {
        var level = StartLevel(Enums.SceneName.Level1);
        var enemy = Part("Enemy", true, typeof(Rigidbody2D), typeof(Enemy));
        var sponge = new Collision2D(level.Sponge.ActiveStateObject.GetComponent<Collider2D>());

        // The hit is sent twice, and the banner count of 1 below shows that a repeated hit does
        // not run the lose sequence again.
        enemy.SendMessage("OnCollisionEnter2D", sponge);
        enemy.SendMessage("OnCollisionEnter2D", sponge);
        // At 0.4 s the delay has not passed, so the dialog and pause container must still be
        // hidden; five more 0.2 s frames carry it well past half a second.
        Engine.Frame(0.4f);

        Assert.Equal("Oh", level.Sponge.ActiveStateObject.name);
        Assert.True(IsPlaying(Enums.Sound.SpongeScream));
        Assert.False(level.Dialog.gameObject.activeSelf);
        Assert.False(level.Wipe.PauseContainer.activeSelf);
        Engine.Frame(0.2f, 5);
        Assert.Equal("You lose..", level.Dialog.LevelInfoText.text);
        Assert.True(level.Dialog.LevelLooseLabel.activeSelf);
        Assert.True(level.Dialog.TryAgainButtonContainer.activeSelf);
        Assert.True(IsPlaying(Enums.Sound.LooseLevelEffect));
        Assert.Equal(1, Logged("BannerView: shown"));
        // A lost level must not be saved as completed.
        Assert.False(PlayerPrefsWrapper.IsLevelStateCompleted(1));
    }

    [Fact]
    public void TheClockCountsDownAndEndsTheLevelOnceAtZero()
    {
        var level = StartLevel(Enums.SceneName.Level1);

        // After 0.5 s the label reads 1:00. 109 more half-second frames bring the total to 55 s,
        // which leaves 5 s, and the five-second clock sound starts.
        Engine.Frame(0.5f);
        Assert.Equal("1:00", level.TopBar.TimeLeftLabel.text);
        Engine.Frame(0.5f, 109);
        Assert.Equal("0:05", level.TopBar.TimeLeftLabel.text);
        Assert.True(IsPlaying(Enums.Sound.FiveSecClock));
        Engine.Frame(0.5f);
        // One more half-second frame moves the clock sound to 0.5 s, so it was started once and
        // not restarted.
        Assert.Equal(0.5f, Source(Enums.Sound.FiveSecClock).time);
        Assert.False(level.Dialog.gameObject.activeSelf);
        // Two batches of ten half-second frames run 10 s, well past zero, yet the banner is logged
        // once, so time-up is handled only once.
        Engine.Frame(0.5f, 10);
        Engine.Frame(0.5f, 10);

        Assert.Equal("0:00", level.TopBar.TimeLeftLabel.text);
        Assert.Equal("Time's up..", level.Dialog.LevelInfoText.text);
        Assert.True(level.Dialog.TimesUpLabel.activeSelf);
        Assert.Equal(1, Logged("BannerView: shown"));
        Assert.False(level.Wipe.PauseContainer.activeSelf);
        // Pausing still works after the time-up dialog: time stops and the sponge is disabled.
        level.Wipe.TogglePause();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.Sponge.enabled);
    }

    [Fact]
    public void ThePauseButtonAndTheBackKeyTogglePlay()
    {
        var level = StartLevel(Enums.SceneName.Level1);

        Click(level.Wipe.PauseButton);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.Sponge.enabled);
        Click(level.Wipe.PauseButton);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(level.Sponge.enabled);
        // Escape is read during a frame, so a frame must run before the asserts.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.Sponge.enabled);
    }
}
