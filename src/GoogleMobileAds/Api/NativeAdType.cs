using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad type representing a template rendered with native code.
        /// </summary>
        CustomTemplate
    }
}
