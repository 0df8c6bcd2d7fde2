using UnityEngine;

/// <summary>
/// Dismisses the trivia step through whichever level controller matches the scene range.
/// </summary>
public class SkipTriviaQuestion : MonoBehaviour
{
    public Enums.SceneName Currentscence;

    public void OnClick()
    {
        // Scenes Level1 to Level10 use Wipe and Level11 to Level20 use WipeMultilayer; other scenes
        // only log the event.
        if (Currentscence >= Enums.SceneName.Level1 && Currentscence <= Enums.SceneName.Level10)
        {
            Wipe.Instance.GameModalSetter.DismissTriviaModal();
        }
        if (Currentscence >= Enums.SceneName.Level11 && Currentscence <= Enums.SceneName.Level20)
        {
            WipeMultilayer.Instance.GameModalSetter.DismissTriviaModal();
        }

        GoogleAnalytics.Instance.TrackEvent(Enums.GoogleAnalyticsEventCategory.Trivia.ToString(), "Skip",string.Empty, 0);
    }
}
