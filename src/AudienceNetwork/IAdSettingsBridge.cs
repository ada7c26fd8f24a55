namespace AudienceNetwork
{
    /// <summary>
    /// Facebook AdSettings bridging to native platforms
    /// </summary>
    interface IAdSettingsBridge
    {
        /// <summary>
        /// Adds a test device to receive dummy ads
        /// </summary>
        void addTestDevice(string deviceID);

        /// <summary>
        /// Sets a URL prefix to be used when ad requests are made
        /// </summary>
        void setUrlPrefix(string urlPrefix);
    }
}
