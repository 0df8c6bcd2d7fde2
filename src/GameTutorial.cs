/*
 * Scripted tutorial that moves this object along four iTween paths in sequence, with each path's
 * onComplete naming the next step. It enters, then activates the sponge and starts the Wipe game
 * while following the clean path. It then shows the enemy and the next label on the exit path, and
 * finally follows the done path and shows the ending label.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour
{
    public Wipe Wipe;
    public GameObject Sponge;
    public GameObject DummySponge;
    public GameObject Enemy;

    public GameObject NextLabelStart;
    public GameObject EndingLabel;

    public iTweenPath EnterPath;
    public iTweenPath CleanPath;
    public iTweenPath ExitPath;
    public iTweenPath DonePath;

    public int SecondsToStart = 2;
    public int SecondsToMove = 10;
    public int SecondsToEnemiesIn = 5;
    public int SecondsToEnemiesOut = 3;

    public void Start()
    {
        // The onComplete names are sent as messages to onCompleteTarget, so renaming a step method
        // breaks the chain. With the default times the sequence takes 2+10+5+3 = 20 seconds.
        iTween.MoveTo(gameObject, iTween.Hash("path", EnterPath.nodes.ToArray(), "time", SecondsToStart, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "Move", "onCompleteTarget", gameObject));
    }

    public void Move()
    {
        Sponge.SetActive(true);
        DummySponge.SetActive(false);
        Wipe.gameObject.SetActive(true);
        Wipe.StartGame();
        iTween.MoveTo(gameObject, iTween.Hash("path", CleanPath.nodes.ToArray(), "time", SecondsToMove, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "InitEnemies", "onCompleteTarget", gameObject));
    }

    public void InitEnemies()
    {
        Enemy.SetActive(true);
        NextLabelStart.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("path", ExitPath.nodes.ToArray(), "time", SecondsToEnemiesIn, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "EnemiesOut", "onCompleteTarget", gameObject));
    }

    public void EnemiesOut()
    {
        iTween.MoveTo(gameObject, iTween.Hash("path", DonePath.nodes.ToArray(), "time", SecondsToEnemiesOut, "easetype", iTween.EaseType.easeInOutSine, "onComplete", "Done", "onCompleteTarget", gameObject));
    }

    public void Done()
    {
        EndingLabel.SetActive(true);
    }
}
