using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.EventSystems;

namespace AudienceNetwork{
    /// <summary>
    /// Simple Ad Delegate for NativeAd
    /// </summary>
    public delegate void FBNativeAdBridgeCallback();

    /// <summary>
    /// Simple Ad Delegate with an error message for NativeAd
    /// </summary>
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    /// <summary>
    /// Callback with the validation result of a Native Ad, executed when the ad has been
    /// verified for compliance to the ad network policies
    /// </summary>
    public delegate void FBNativeAdHandlerValidationCallback(bool success);

    /// <summary>
    /// Platform-independent Native Ad delegates that call Unity-specific delegates
    /// </summary>
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    /// <summary>
    /// Only the plain and error callbacks have external forms here. The validation callback, which
    /// passes a bool success, has no uniqueId variant.
    /// </summary>
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
}
