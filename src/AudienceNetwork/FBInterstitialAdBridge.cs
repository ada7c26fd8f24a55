using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.EventSystems;

namespace AudienceNetwork{
    /// <summary>
    /// Simple Ad Delegate for Interstitial
    /// </summary>
    public delegate void FBInterstitialAdBridgeCallback();

    /// <summary>
    /// Simple Ad Delegate with an error message for Interstitial
    /// </summary>
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    /// <summary>
    /// Platform-independent interstitial delegates that call Unity-specific delegates
    /// </summary>
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
    /// <summary>
    /// As with the banner delegates, the external forms put a uniqueId in front of the public
    /// callbacks' parameters.
    /// </summary>
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
}
