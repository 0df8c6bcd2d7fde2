/*
 * Shows the ad banner on demand, or at start when AutoShow is set.
 */
using UnityEngine;

public class ShowAd : MonoBehaviour
{
    public bool AutoShow;

    protected void Start()
    {
        if (AutoShow)
        {
            Show();
        }
    }

    public void Show()
    {
        AdBanner.Instance.ShowAd();
    }
}
