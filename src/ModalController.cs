/*
 * Drives the end-of-level modal. A loss shows the failure buttons, plays the lose effect and shows
 * a time-out or lose message. A win shows the trivia modal first when the level's question has not
 * been answered, and the stats otherwise. Dismissing the trivia leads to the same stats screen,
 * which shows and then resets the coins earned. Either outcome ends by showing the ad banner.
 */
using UnityEngine;

public class ModalController : MonoBehaviour
{
    private const string COINS_FORMAT = "Coins Earned: {0}";

    public GameObject ModalContainer;
    public GameObject ModalTriviaContainer;
    public GameObject CoinsContainer;
    public GameObject FailureButtonContainer;
    public GameObject FacebookButtonContainer;
    public GameObject SuccessButtonContainer;
    public GameObject TryAgainButtonContainer;
    public GameObject LevelCompletedLabel;
    public GameObject TimesUpLabel;
    public GameObject LevelLooseLabel;
    public UILabel CoinsLabel;
    public UILabel FailureButton;
    public UILabel LevelInfoText;
    public GameObject FallingCoins;

    public int CoinsEarned { get; set; }

    public void setGameOverModalState(bool isWin = false, bool isNoTimeLeft = false)
    {
        gameObject.SetActive(true);

        if (isWin)
        {
            LevelCompletedLabel.SetActive(true);
            FacebookButtonContainer.SetActive(true);
            SetWinningLevelModalState();
        }
        else
        {
            ModalContainer.SetActive(true);
            SuccessButtonContainer.SetActive(false);
            TryAgainButtonContainer.SetActive(true);
            FailureButtonContainer.SetActive(true);
            // StopSound with None falls back to the current music, so background music stops
            // before the lose effect plays.
            SoundManager.Instance.StopSound(Enums.Sound.None);
            SoundManager.Instance.PlaySound(Enums.Sound.LooseLevelEffect);

            if (isNoTimeLeft)
            {
                TimesUpLabel.SetActive(true);
                LevelInfoText.text = "Time's up..";
            }
            else
            {
                LevelLooseLabel.SetActive(true);
                LevelInfoText.text = "You lose..";
            }
        }

        AdBanner.Instance.ShowAd();
    }

    public void SetWinningLevelModalState()
    {
        if (!PlayerPrefsWrapper.GetLevelQuestionState(Wipe.Instance.LevelNumber))
        {
            ModalTriviaContainer.SetActive(true);
            // The trivia container appears through its TweenAlpha; DismissTriviaModal toggles the
            // same tween again.
            ModalTriviaContainer.GetComponent<TweenAlpha>().Toggle();
        }
        else
        {
            ShowWinningLevelStats();
        }
    }

    public void DismissTriviaModal()
    {
        ShowWinningLevelStats();
        ModalTriviaContainer.GetComponent<TweenAlpha>().Toggle();
    }

    public void ShowWinningLevelStats()
    {
        ModalContainer.SetActive(true);
        ModalContainer.GetComponent<TweenAlpha>().Toggle();
        LevelInfoText.text = string.Format("Level {0} Completed!", Wipe.Instance.LevelNumber);

        // Sets the Level 10 finished flag
        if (Wipe.Instance.LevelNumber == 10)
        {
            // This key is written straight to PlayerPrefs without the prefix that
            // PlayerPrefsWrapper adds to its own keys.
            PlayerPrefs.SetInt("level10done", 1);
        }

        CoinsContainer.SetActive(true);
        CoinsLabel.text = string.Format(COINS_FORMAT, CoinsEarned);

        // The falling coins and their sound appear only when some coins were earned.
        if (CoinsEarned > 0)
        {
            FallingCoins.SetActive(true);
            SoundManager.Instance.PlaySound(Enums.Sound.CoinsEarnedEffect);
        }

        // Reset after display, so a later showing reports zero unless CoinsEarned is set again.
        CoinsEarned = 0;
    }
}
