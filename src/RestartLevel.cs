/*
 * Reloads the currently loaded scene by its index when clicked.
 */
using UnityEngine;

public class RestartLevel : MonoBehaviour {

	public void OnClick () 
    {
        RestartCurrentLevel();
	}

    private void RestartCurrentLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
