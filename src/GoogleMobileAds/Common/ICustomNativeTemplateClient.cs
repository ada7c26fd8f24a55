using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // CustomNativeTemplateAd represents the C# wrapper around a native
    // CustomNativeTemplateAd.
    internal interface ICustomNativeTemplateClient
    {
        // Returns the template id associated with this ad.
        string GetTemplateId();

        // Gets the image with the given key as a byte array.
        //
        // The images are stored as byte arrays so they can be shared across
        // languages, and allow users to determine the optimal decoding (for memory,
        // scaling, and threading) for their own situation.
        //
        // Returns null if the given key does not have an associated image.
        byte[] GetImageByteArray(string key);

        // Returns the names of the custom asset types associated with the
        // CustomNativeTemplateAd.
        List<string> GetAvailableAssetNames();

        //Gets the text value with the given key.
        //
        // Returns null if the given key does not have an associated value.
        string GetText(string key);

        // Performs a click on the Ad.
        void PerformClick(string assetName);

        // Records an impression on the Ad.
        void RecordImpression();
    }
}
