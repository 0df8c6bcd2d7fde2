/*
 * Shows or hides scene objects on start depending on whether level LevelNumber is saved as
 * completed.
 */
using UnityEngine;

public class LevelStateLoader : MonoBehaviour
{
    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;
    public int LevelNumber;

    protected void Start()
    {
        bool isLevelComplete = PlayerPrefsWrapper.IsLevelStateCompleted(LevelNumber);

        foreach (var item in ObjectsToActivate)
        {
            item.SetActive(isLevelComplete);
        }

        // Objects in this list are only ever hidden, and only on completion; an incomplete level
        // leaves them as the scene set them.
        foreach (var item in ObjectsToDeactivate)
        {
            if (isLevelComplete)
            {
                item.SetActive(false);
            }
        }
    }
}
