/*
 * Quits the application when Escape, the Android back key, is pressed.
 */
using UnityEngine;

public class BackOut : MonoBehaviour {
	
	protected void Update () {

        if(Input.GetKeyDown(KeyCode.Escape))
        {
			
            Application.Quit();
        }
	}
}
