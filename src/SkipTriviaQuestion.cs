using UnityEngine;

/// <summary>
/// Dismisses the trivia step through whichever level controller matches the scene range.
/// </summary>
public class SkipTriviaQuestion : MonoBehaviour
{
    public Enums.SceneName Currentscence;

    public void OnClick()
    {
        // Scene values 3 to 12 use Wipe and 13 to 22 use WipeMultilayer; other values only log the
        // event.
        if ((int)Currentscence>=3 && (int)Currentscence<=12)
        {
            Wipe.Instance.GameModalSetter.DismissTriviaModal();
        }
        if ((int)Currentscence >= 13 && (int)Currentscence <= 22)
        {
            WipeMultilayer.Instance.GameModalSetter.DismissTriviaModal();
        }

        GoogleAnalytics.Instance.TrackEvent(Enums.GoogleAnalyticsEventCategory.Trivia.ToString(), "Skip",string.Empty, 0);
    }
}
