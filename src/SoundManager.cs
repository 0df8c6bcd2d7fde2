/*
 * Plays sound effects and looping music from AudioSource prefabs loaded from Resources under
 * Sound/ and cached per sound in a dictionary. A single persistent instance is created on first
 * access to Instance. One music track is current at a time: PauseSound remembers its position so
 * PlaySound can resume it, while switching tracks stops the old one first. Volumes are read lazily
 * from PlayerPrefsWrapper and written back on change.
 */
using UnityEngine;
using System.Collections.Generic;
using Math = System.Math;

public class SoundManager : MonoBehaviour
{    
    private readonly Dictionary<Enums.Sound, AudioSource> audioSources = new Dictionary<Enums.Sound, AudioSource>();
    
    private Enums.Sound currentMusic;
    private float currentTime;
    private bool isSoundLoaded;
    private bool isMusicLoaded;
    private bool isPlaying;
    
    private float soundVolume = 2f;
    private float musicVolume = 1f;

    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("SoundManager");
                // The manager survives scene loads, so cached sources and the current music carry
                // on across levels.
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SoundManager>();
            }

            return _instance;
        }
    }

    public float SoundVolume
    {
        get
        {
            if (!isSoundLoaded)
            {
                soundVolume = PlayerPrefsWrapper.SoundVolume;
                isSoundLoaded = true;
            }

            return soundVolume;
        }
        set
        {
            // Only a changed value is saved to PlayerPrefsWrapper.
            if (Math.Abs(soundVolume - value) > 0)
            {
                soundVolume = value;
                PlayerPrefsWrapper.SoundVolume = value;
                isSoundLoaded = true;
            }
        }
    }

    public float MusicVolume
    {
        get
        {
            if (!isMusicLoaded)
            {
                musicVolume = PlayerPrefsWrapper.MusicVolume;
                isMusicLoaded = true;
            }

            return musicVolume;
        }
        set
        {
            // Going through the getter loads the saved value before comparing; a change is also
            // applied to the current music if it is playing.
            if (Math.Abs(MusicVolume - value) > 0)
            {
                musicVolume = value;
                PlayerPrefsWrapper.MusicVolume = value;
                isMusicLoaded = true;

                AudioSource audioSource;
                if (isPlaying && audioSources.TryGetValue(currentMusic, out audioSource))
                {
                    audioSource.volume = MusicVolume;
                }
            }
        }
    }

    public void PlaySound(Enums.Sound soundToPlay = Enums.Sound.None, bool isMusic = false)
    {
        var sound = soundToPlay != Enums.Sound.None ? soundToPlay : currentMusic;
        // Calling with None means replaying the current music, so that case is always treated as
        // music.
        isMusic |= soundToPlay == Enums.Sound.None;

        if (EnsureSoundIsLoaded(sound))
        {
            var audioSource = audioSources[sound];
            audioSource.loop = isMusic;

            if (isMusic)
            {
                audioSource.volume = MusicVolume;

                // Resuming: the same track with a saved pause position continues from there;
                // otherwise StopSound is called for the current music before switching.
                if (currentMusic == sound && currentTime > 0)
                {
                    audioSource.time = currentTime;
                }
                else
                {
                    StopSound();
                }

                currentMusic = sound;
            }
            else
            {
                audioSource.volume = SoundVolume;
            }
            
            audioSource.Play();
            // The music's resume position is used once and then cleared; effects leave it.
            if (isMusic)
                currentTime = 0;

            isPlaying = true;
        }
    }

    public void PauseSound(Enums.Sound soundToPause = Enums.Sound.None)
    {
        var sound = soundToPause != Enums.Sound.None ? soundToPause : currentMusic;

        if (EnsureSoundIsLoaded(sound))
        {
            var audioSource = audioSources[sound];
            audioSource.Pause();
            // The position is kept so PlaySound can resume the same music.
            currentTime = audioSource.time;

            isPlaying = false;
        }
    }

    public void StopSound(Enums.Sound soundToStop = Enums.Sound.None)
    {
        var sound = soundToStop != Enums.Sound.None ? soundToStop : currentMusic;

        // The None check means no lookup of Sound/None is attempted when no music has been set.
        if (sound != Enums.Sound.None && EnsureSoundIsLoaded(sound))
        {
            var audioSource = audioSources[sound];
            audioSource.Stop();
            currentTime = 0;

            isPlaying = false;
        }
    }

    private bool EnsureSoundIsLoaded(Enums.Sound sound)
    {
        if (!audioSources.ContainsKey(sound))
        {
            // A sound found in Resources is instantiated once as a child of the manager and
            // cached; a missing one is looked up again on each call.
            var audioClip = Resources.Load<AudioSource>("Sound/" + sound);
            
            if (audioClip)
            {
                var audioSource = Instantiate(audioClip) as AudioSource;

                if (audioSource != null)
                {
                    audioSource.name = audioClip.name;
                    audioSource.transform.parent = transform;
                    audioSources[sound] = audioSource;

                    return true;
                }
            }
        }
        else
        {
            return true;
        }

        // Reached only when the resource is missing or could not be instantiated; callers then do
        // nothing.
        Debug.LogWarning("No sound file was found: " + sound);

        return false;
    }
}
