/*
 * Sets both music and sound volume to 1 or 0 from the value of the current UI toggle.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour
{
    public void Toggle()
    {
        if (enabled)
        {
            var value = UIToggle.current.value ? 1f : 0f;
            SoundManager.Instance.MusicVolume = value;
            SoundManager.Instance.SoundVolume = value;
        }
    }
}
