/*
 * Shows the rating prompt on start after level 3, and again after level 6, tracking progress
 * through RateAttempt.
 */
using UnityEngine;

public class RateUs : MonoBehaviour
{
    private const string BUNDLE = "com.cydevio.spongeworld";

    public GameObject RateContainer;

	protected void Start () 
    {
        var rateAttempt = PlayerPrefsWrapper.RateAttempt;

        if (rateAttempt != -1)
        {
            var isLevelThreeCompleted = PlayerPrefsWrapper.IsLevelStateCompleted(3);

            var isLevelSixCompleted = PlayerPrefsWrapper.IsLevelStateCompleted(6);

            // Trace: the default 2 with level 3 done shows the prompt and stores 3; later starts
            // skip it until level 6 is done, which shows it again and stores -1, ending all
            // prompts.
            if ((PlayerPrefsWrapper.RateAttempt != 3 && isLevelThreeCompleted) || isLevelSixCompleted)
            {
                RateContainer.SetActive(true);

                PlayerPrefsWrapper.RateAttempt = 3;

                if (isLevelSixCompleted)
                {
                    PlayerPrefsWrapper.RateAttempt = -1;
                }
            }
        }
	}

    public void OpenStore()
    {
        Application.OpenURL("market://details?id=" + BUNDLE);
        PlayerPrefsWrapper.RateAttempt = -1;
    }
}
