/*
 * Runs the level map: it reads saved level-completion flags from PlayerPrefs to reveal the Next
 * button and play map animations, and binds NGUI click listeners that play the next and previous
 * map animations.
 */
using UnityEngine;

public class Btn : MonoBehaviour {
	public UIButton Nextbtn;
	public UIButton previousbtn;
	public GameObject level10;
	public GameObject camNewPos;
	public Animator MapAnim;
	// Use this for initialization
	void Start () {
        Debug.Log(PlayerPrefs.GetInt("level11done"));
		if(PlayerPrefs.GetInt("level10done")==1)
		{
			Nextbtn.gameObject.SetActive(true);
			MapAnim.Play("Map_Nextanim");
		}
        // With both flags set, both Play calls run on the same Animator, level 10 first and then
        // level 11.
        if (PlayerPrefs.GetInt("level11done") == 1)
        {
            MapAnim.Play("Map_2ndmapanim");
        }
        // Restores normal game speed on entering the map.
        Time.timeScale = 1;
		UIEventListener.Get(Nextbtn.gameObject).onClick+=Nextbtnclick;
		UIEventListener.Get(previousbtn.gameObject).onClick+=previousbtnclick;

	}
	
	// Update is called once per frame
	void Update () {}

	void Nextbtnclick(GameObject m)
	{
		MapAnim.Play("Map_Nextanim");

	}

	void previousbtnclick(GameObject m)
	{
		MapAnim.Play("Map_Prevanim");
	}
}
