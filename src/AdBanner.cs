/*
 * Shows one AdMob banner through a singleton component. The first ShowAd call picks the ad unit id
 * for the running platform and builds the banner. It hooks a logging handler to each ad event,
 * requests an ad (marked for the simulator test device when IsTest is set) and shows it. Later
 * calls only show the same banner again. HideAd only hides it, and OnApplicationQuit destroys it
 * if it was ever created.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;


public class AdBanner : MonoBehaviour  {
    private BannerView bannerView;

    public string AndroidAdUnitId = "ca-app-pub-0000000000000000/0000000000";
    public string IOSAdUnitId = "ca-app-pub-0000000000000000/0000000001";
    public bool IsTest;

    public AdPosition AdPosition = AdPosition.Bottom;

    #region Singleton

    // Static singleton property
    public static AdBanner Instance
    {
        get
        {
            // The backing field is assigned only here, so the first read adds a new "Ad" object
            // whose AdBanner keeps its default field values.
            if (instance == null)
            {
                var go = new GameObject("Ad");
                instance = go.AddComponent<AdBanner>();
            }

            return instance;
        }
    }

    private static AdBanner instance;

    #endregion

    protected void Start () {
    }

    protected void OnApplicationQuit()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    private BannerView CreateBanner()
    {
        // On any other platform the id stays empty and the banner is still built with it.
        string adUnitId = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                adUnitId = AndroidAdUnitId;
                break;

            case RuntimePlatform.IPhonePlayer:
                adUnitId = IOSAdUnitId;
                break;

            default:
                Debug.Log("Unrecognized platform for ads:" + Application.platform);
                break;
        }
        // AdPosition is read only here, so changing it after the first ShowAd does not move the
        // banner.
        var bv = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition);

        bv.AdLoaded += HandleAdLoaded;
        bv.AdFailedToLoad += HandleAdFailedToLoad;
        bv.AdOpened += HandleAdOpened;
        bv.AdClosing += HandleAdClosing;
        bv.AdClosed += HandleAdClosed;
        bv.AdLeftApplication += HandleAdLeftApplication;

        return bv;
    }

    public void ShowAd()
    {
        // The banner is made and loaded on the first call only.
        if (bannerView == null)
        {
            bannerView = CreateBanner();
            var request = new AdRequest.Builder();
            // IsTest is read only on the first call, before the single load request is sent.
            if (IsTest)
            {
                request.AddTestDevice(AdRequest.TestDeviceSimulator);
            }
            bannerView.LoadAd(request.Build());
        }
        // Show runs on every call, including the one that just started loading.
        bannerView.Show();
    }

    public void HideAd()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    void HandleAdLeftApplication(object sender, EventArgs e)
    {
        Debug.Log("HandleAdLeftApplication");
    }

    void HandleAdClosed(object sender, EventArgs e)
    {
        Debug.Log("HandleAdClosed");
    }

    void HandleAdClosing(object sender, EventArgs e)
    {
        Debug.Log("HandleAdClosing");
    }

    void HandleAdOpened(object sender, EventArgs e)
    {
        Debug.Log("HandleAdOpened");
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        // A failed load is only logged, and the banner is not reloaded by this class.
        Debug.LogError("HandleAdFailedToLoad: " + e.Message);
    }

    void HandleAdLoaded(object sender, EventArgs e)
    {
        Debug.Log("HandleAdLoaded");
    }
}
