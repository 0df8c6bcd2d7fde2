/*
 * Runs the same end-of-level modal flow as the single-layer version, but level numbers come from
 * WipeMultilayer and the completion flag depends on the scene set in Currentscence. A loss shows
 * the failure buttons and a message. A win shows trivia until its question is answered, then the
 * stats, which display and reset the coins earned. The ad banner is shown after either outcome.
 */
using UnityEngine;

public class ModalController_11t020 : MonoBehaviour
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
    /// <summary>
    /// Set per scene; it is only compared against Level11 to decide whether the completion flag is
    /// written.
    /// </summary>
    public Enums.SceneName Currentscence;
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
            // StopSound with None stops whatever music is current before the lose effect plays.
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
        // The question state is keyed by level number, so level 12 reads the stored flag for 12.
        if (!PlayerPrefsWrapper.GetLevelQuestionState(WipeMultilayer.Instance.LevelNumber))
        {
            ModalTriviaContainer.SetActive(true);
            ModalTriviaContainer.GetComponent<TweenAlpha>().Toggle();
        }
        else
        {
            ShowWinningLevelStats();
        }
    }

    public void DismissTriviaModal()
    {
        // The stats are shown first, and then the trivia tween is toggled back.
        ShowWinningLevelStats();
        ModalTriviaContainer.GetComponent<TweenAlpha>().Toggle();
    }

    public void ShowWinningLevelStats()
    {
        ModalContainer.SetActive(true);
        ModalContainer.GetComponent<TweenAlpha>().Toggle();
        LevelInfoText.text = string.Format("Level {0} Completed!", WipeMultilayer.Instance.LevelNumber);
        // Sets the Level 11 finished flag
        Debug.Log((int)Currentscence);
        // Level11 and every scene after it in the enum set the flag; SkipTriviaQuestion treats
        // Level11 to Level20 as the multilayer range.
        if (Currentscence >= Enums.SceneName.Level11)
        {
            // Written without the prefix that PlayerPrefsWrapper adds to the keys it manages.
            PlayerPrefs.SetInt("level11done", 1);
        }

        CoinsContainer.SetActive(true);
        CoinsLabel.text = string.Format(COINS_FORMAT, CoinsEarned);

        if (CoinsEarned > 0)
        {
            FallingCoins.SetActive(true);
            SoundManager.Instance.PlaySound(Enums.Sound.CoinsEarnedEffect);
        }

        // Cleared so that reopening the modal shows zero coins unless new ones are assigned.
        CoinsEarned = 0;
    }
}
