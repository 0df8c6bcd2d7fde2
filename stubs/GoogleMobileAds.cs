// Stand-in for the Google Mobile Ads plug-in, an ad service that is not rebuilt: there is no ad
// network here, so a banner with an empty unit id fails to load with a message and any other loads;
// showing, hiding and destroying are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    /// <summary>
    /// A banner size.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    /// <summary>
    /// An ad request, built with the test devices it names.
    /// </summary>
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest { TestDevices = testDevices };
            }
        }

        internal List<string> TestDevices;
    }

    /// <summary>
    /// Why an ad did not load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A banner at a position of the screen.
    /// </summary>
    public class BannerView
    {
        private readonly string adUnitId;

#pragma warning disable 67
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore 67

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("BannerView: made at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("BannerView: loading, test devices: " + string.Join(",", request.TestDevices));
            if (string.IsNullOrEmpty(adUnitId))
            {
                if (AdFailedToLoad != null)
                {
                    AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                }
            }
            else if (AdLoaded != null)
            {
                AdLoaded(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            Debug.Log("BannerView: shown");
        }

        public void Hide()
        {
            Debug.Log("BannerView: hidden");
        }

        public void Destroy()
        {
            Debug.Log("BannerView: destroyed");
        }
    }
}
