/*
 * Loads a scene asynchronously, either directly or through the Loading scene, which holds the
 * target back until it is ready and at least four seconds have passed. The first instance stores
 * the target in a static field and loads Loading. An AutoLoad instance in Loading picks that
 * target up in Start, clears it and loads it with activation held back. Update then releases
 * activation once both conditions are met. Escape, when enabled, and OnClick trigger the same
 * load.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelAsync : MonoBehaviour
{
    private const int MINIMUM_SECONDS = 4;

    public Enums.SceneName Scene;
    public bool IsShowLoadingScene;
    public bool AutoLoad;
    public bool IsBackButtonActive;

    /// <summary>
    /// Static so the target survives the switch to the Loading scene; NONE means no hand-off is
    /// pending.
    /// </summary>
    private static Enums.SceneName sceneToLoadUsingLoadingScene = Enums.SceneName.NONE;
    private AsyncOperation loadLevel = null;
    private float timeOfLoad = -1;

    protected void Start()
    {
        if (AutoLoad)
        {
            if (Application.loadedLevelName == Enums.SceneName.Loading.ToString() && sceneToLoadUsingLoadingScene != Enums.SceneName.NONE)
            {
                IsShowLoadingScene = true;
                Scene = sceneToLoadUsingLoadingScene;
                sceneToLoadUsingLoadingScene = Enums.SceneName.NONE;
                StartCoroutine(LoadLevel(Scene));
            }
            else
            {
                LoadSelectedLevel();
            }
        }
    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && IsBackButtonActive)
        {
            LoadSelectedLevel();
        }

        CheckIfLevelFinishedLoading();
    }

    public void OnClick()
    {
        LoadSelectedLevel();
    }

    public void LoadSelectedLevel()
    {
        // Only one load per instance: repeated clicks or Escape presses are ignored once an
        // operation exists.
        if (loadLevel == null)
        {
            if (IsShowLoadingScene)
            {
                //Starts the loading scene before the actual level is loaded
                sceneToLoadUsingLoadingScene = Scene;
                loadLevel = Application.LoadLevelAsync(Enums.SceneName.Loading.ToString());
            }
            else
            {
                AdBanner.Instance.HideAd();
                StartCoroutine(LoadLevel(Scene));
            }
        }
    }

    private IEnumerator LoadLevel(Enums.SceneName sceneName)
    {
        if (loadLevel == null)
        {
            timeOfLoad = Time.realtimeSinceStartup;

            loadLevel = Application.LoadLevelAsync(sceneName.ToString());

            // With the loading scene, activation is held back so Unity stops at progress 0.9 until
            // CheckIfLevelFinishedLoading allows it.
            loadLevel.allowSceneActivation = !IsShowLoadingScene;
        }

        yield return loadLevel;
    }

    private void CheckIfLevelFinishedLoading()
    {
        if (loadLevel != null && IsShowLoadingScene)
        {
            float timeDifference = Time.realtimeSinceStartup - timeOfLoad;

            if (loadLevel.progress >= 0.9f && timeDifference > MINIMUM_SECONDS)
            {
                AdBanner.Instance.HideAd();

                loadLevel.allowSceneActivation = true;
            }
        }
    }
}
