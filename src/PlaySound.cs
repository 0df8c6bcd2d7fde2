/*
 * Plays the chosen sound or music track through SoundManager on click, or at start when AutoPlay
 * is set.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public Enums.Sound Sound;
    public bool AutoPlay;
    public bool IsMusic;

    public void Start()
    {
        if (AutoPlay)
        {
            OnClick();
        }
    }

    public void OnClick()
    {
        SoundManager.Instance.PlaySound(Sound, IsMusic);
    }
}
