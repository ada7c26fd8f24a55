// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the types the project's files name; the ads
// print what they would load and show.
using System;
using StandIn;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        string m_sName;

        AdSize(string sName)
        {
            m_sName = sName;
        }

        public override string ToString()
        {
            return m_sName;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        string m_sAdUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_sAdUnitId = adUnitId;
            Host.Print("AdMob: banner " + adUnitId + " (" + adSize + ") at " + position);
        }

        /// <summary>
        /// Only prints; the real SDK requests an ad over the network and reports the result through
        /// load events, none of which this stub raises.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Host.Print("AdMob: banner " + m_sAdUnitId + " loaded");
        }

        public void Show()
        {
            Host.Print("AdMob: banner " + m_sAdUnitId + " shown");
        }
    }

    public class InterstitialAd
    {
        string m_sAdUnitId;

        public InterstitialAd(string adUnitId)
        {
            m_sAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Host.Print("AdMob: interstitial " + m_sAdUnitId + " loaded");
        }
    }

    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Host.Print("AdMob: rewarded video " + adUnitId + " loaded");
        }
    }
}
