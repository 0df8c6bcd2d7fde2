/*
 * Share button for a finished level. A click logs the player into Facebook, records an analytics
 * event and shows the share message panel. It then publishes a level-complete story for the level
 * number read from the scene's Wipe or WipeMultilayer. When the publish reply arrives, it writes
 * Success or Error into the panel label, toggles the panel's alpha tweens and hides the button's
 * own object.
 */
using System;
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour
{
    public Enums.SceneName Currentscence;
    public bool StartGameAfterLogin = false;
    public GameObject ShareMessageContainer;

    protected void Start()
    {
        // Starts SDK initialization early with no follow-up action, so on a later click CallFBInit
        // finds the SDK ready and continues at once.
        FacebookManager.Instance.RunAfterInit(null);
    }

    public void OnClick()
    {
        LoginToFacebookAndShare();
    }

    private void LoginToFacebookAndShare()
    {
        FacebookManager.Instance.RunAfterLogin(() =>
        {
            GoogleAnalytics.Instance.TrackEvent(EventCategory: Enums.GoogleAnalyticsEventCategory.Facebook.ToString(),
                    Label: "Share Button",
                    Action: "Click",
                    Value: 0
                    );

            ShareMessageContainer.SetActive(true);
            int currentLevelNumber = LevelNumberforFb();
            FacebookManager.Instance.PublishLevelCompleteStory(currentLevelNumber, (isSuccess) =>
            {
                ShareMessageContainer.GetComponentInChildren<UILabel>().text = isSuccess ? "Success" : "Error";
                foreach (TweenAlpha child in ShareMessageContainer.GetComponentsInChildren<TweenAlpha>())
                {
                    child.Toggle();
                    Debug.Log("twinAlpha start");
                }
                Debug.Log("twinAlpha Exit");
                gameObject.SetActive(false);
            });
        });

    }

    private int LevelNumberforFb()
    {
        // Relies on Level1..Level10 and Level11..Level20 being contiguous enum ranges. For
        // example, Level12 reads WipeMultilayer, and any scene outside both ranges yields 0.
        if (Currentscence >= Enums.SceneName.Level1 && Currentscence <= Enums.SceneName.Level10)
        {
            return Wipe.Instance.LevelNumber;
        }
        else if (Currentscence >= Enums.SceneName.Level11 && Currentscence <= Enums.SceneName.Level20)
        {
            return WipeMultilayer.Instance.LevelNumber;
        }
        return 0;
    }
}
