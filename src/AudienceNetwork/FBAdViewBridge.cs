using System;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.EventSystems;


namespace AudienceNetwork{
    /// <summary>
    /// Simple Ad Delegate for Banner
    /// </summary>
    public delegate void FBAdViewBridgeCallback();

    /// <summary>
    /// Simple Ad Delegate with an error message for Banner
    /// </summary>
    public delegate void FBAdViewBridgeErrorCallback(string error);

    /// <summary>
    /// Platform-independent ad view delegates that call Unity-specific delegates
    /// </summary>
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
    /// <summary>
    /// Same shape as the public callbacks with a leading uniqueId. The error form keeps the message
    /// as its second argument.
    /// </summary>
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
}
