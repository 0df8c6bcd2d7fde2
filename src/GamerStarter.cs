/*
 * Start button that plays a sound and loads the tutorial on the first game launch, and the map
 * otherwise, through an async loader with a loading screen.
 */
using UnityEngine;

public class GamerStarter : MonoBehaviour
{
    public void OnClick()
    {
        StartGame();
    }

    public void StartGame()
    {
        SoundManager.Instance.PlaySound(Enums.Sound.StartAndContinueEffect, false);

        Enums.SceneName scene = Enums.SceneName.Map;
        if (PlayerPrefsWrapper.GetFirstGameLoadState())
        {
            PlayerPrefsWrapper.SetFirstGameLoadState(false);
            scene = Enums.SceneName.Tutorial;
        }

        var levelLoader = gameObject.AddComponent<LoadLevelAsync>();
        levelLoader.Scene = scene;
        levelLoader.IsShowLoadingScene = true;
        levelLoader.LoadSelectedLevel();
    }
}
