using UnityEngine;

public class ExitApplicationScript : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back key; this quits the app.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
	
		Application.Quit();
			
		}
	}
}
