/*
 * Exercises SoundManager.Instance and the PlaySound, SoundToggle and volume properties that feed
 * it, reading back each sound's audio source. Music loops and effects do not. Pausing keeps the
 * music's position, so a PlaySound call with no argument resumes it. Starting another music track
 * stops and rewinds the first. Volumes are written to PlayerPrefsWrapper only when they differ
 * from the saved value.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Music and effects through the shared SoundManager, pause and resume, volumes, muting.
/// </summary>
public class SoundTests : GameTest
{
    [Fact]
    public void MusicStartsByItselfAndEffectsPlayOnClick()
    {
        var music = Part("Music").AddComponent<PlaySound>();
        music.Sound = Enums.Sound.MapMusic;
        // AutoPlay music starts on the first frame, while the button plays its effect only when
        // clicked.
        music.IsMusic = music.AutoPlay = true;
        var button = Part("Button").AddComponent<PlaySound>();
        button.Sound = Enums.Sound.CoinSound;
        Engine.Frame();

        Click(button);

        Assert.True(IsPlaying(Enums.Sound.MapMusic));
        Assert.True(Source(Enums.Sound.MapMusic).loop);
        Assert.True(IsPlaying(Enums.Sound.CoinSound));
        Assert.False(Source(Enums.Sound.CoinSound).loop);
    }

    [Fact]
    public void PausedMusicResumesWhereItWasAfterAnEffectAndAnotherTrackStopsIt()
    {
        // The sound volume is 0.5, but the music below still plays at 1, so the effects volume
        // does not change the music.
        SoundManager.Instance.SoundVolume = 0.5f;
        SoundManager.Instance.PlaySound(Enums.Sound.GameMusic, true);
        // Four half-second frames put the music at 2 s. The paused frames do not move it, and the
        // effect played in between does not disturb it. PlaySound with no argument then resumes it
        // from 2 s.
        Engine.Frame(0.5f, 4);

        SoundManager.Instance.PauseSound();
        Engine.Frame(0.5f, 4);
        Assert.False(IsPlaying(Enums.Sound.GameMusic));
        SoundManager.Instance.PlaySound(Enums.Sound.CoinSound);
        SoundManager.Instance.PlaySound();
        Assert.True(IsPlaying(Enums.Sound.GameMusic));
        Assert.True(Source(Enums.Sound.GameMusic).loop);
        Assert.Equal(1f, Source(Enums.Sound.GameMusic).volume);
        Assert.Equal(2f, Source(Enums.Sound.GameMusic).time);
        Engine.Frame(0.5f);
        Assert.Equal(2.5f, Source(Enums.Sound.GameMusic).time);
        // Starting another music track stops GameMusic and rewinds it to 0.
        SoundManager.Instance.PlaySound(Enums.Sound.MenuMusic, true);

        Assert.False(IsPlaying(Enums.Sound.GameMusic));
        Assert.Equal(0f, Source(Enums.Sound.GameMusic).time);
        Assert.True(IsPlaying(Enums.Sound.MenuMusic));
    }

    [Fact]
    public void ClickingTheMuteToggleSilencesTheMusicAndSavesBothVolumesThenUnmutes()
    {
        SoundManager.Instance.PlaySound(Enums.Sound.MenuMusic, true);
        var toggle = Part("Mute").AddComponent<UIToggle>();
        toggle.value = true;
        // The toggle starts on, so the first click turns it off. That mutes music and effects and
        // saves both volumes as 0, and a new effect also plays at 0. The second click restores
        // both to 1.
        toggle.onChange.Add(new EventDelegate(toggle.gameObject.AddComponent<SoundToggle>().Toggle));

        Click(toggle);

        Assert.Equal(0f, Source(Enums.Sound.MenuMusic).volume);
        Assert.Equal(0f, PlayerPrefsWrapper.MusicVolume);
        Assert.Equal(0f, PlayerPrefsWrapper.SoundVolume);
        SoundManager.Instance.PlaySound(Enums.Sound.CoinSound);
        Assert.Equal(0f, Source(Enums.Sound.CoinSound).volume);
        Click(toggle);
        Assert.Equal(1f, Source(Enums.Sound.MenuMusic).volume);
        Assert.Equal(1f, PlayerPrefsWrapper.SoundVolume);
    }

    [Fact]
    public void AVolumeIsSavedOnlyWhenItDiffersFromTheSavedOne()
    {
        // Setting 1 over a saved 0 writes 1. Once prefs are cleared, setting 1 writes nothing,
        // because it matches the value read when nothing is saved, so the key stays absent.
        // Setting 0.5 is written.
        PlayerPrefsWrapper.MusicVolume = 0f;
        SoundManager.Instance.MusicVolume = 1f;
        Assert.Equal(1f, PlayerPrefsWrapper.MusicVolume);
        PlayerPrefs.DeleteAll();

        SoundManager.Instance.MusicVolume = 1f;
        Assert.Equal(-1f, PlayerPrefs.GetFloat("sponge.MusicVolume", -1f));

        SoundManager.Instance.MusicVolume = 0.5f;

        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sponge.MusicVolume", -1f));
    }

    [Fact]
    public void AMissingSoundIsLoggedAndSkipped()
    {
        SoundManager.Instance.PlaySound(Enums.Sound.MenuMusic, true);

        // None2 has no audio file, so a warning is logged and the music already playing keeps
        // playing.
        SoundManager.Instance.PlaySound(Enums.Sound.None2, true);

        Assert.Equal(1, Logged("Warning: No sound file was found: None2"));
        Assert.True(IsPlaying(Enums.Sound.MenuMusic));
    }
}
