namespace GoogleMobileAds.Api
{
    /// <summary>
    /// InAppPurchase resolution types
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// InAppPurchase failed to validate
        /// </summary>
        Failure,

        /// <summary>
        /// InAppPurchase processor could match the requested product
        /// </summary>
        Success,

        /// <summary>
        /// User cancelled the InAppPurchase processing
        /// </summary>
        Cancelled,

        /// <summary>
        /// InAppPurchase processor did not recognize the productid
        /// </summary>
        InvalidProduct
    }

    /// <summary>
    /// A purchase that is resolved by a custom processor
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Identifies the product this custom purchase is for.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Takes one of Failure, Success, Cancelled or InvalidProduct as the outcome.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// Processor for custom in-app purchases
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// Processor for in-app purchases handled by the default flow
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Receives the completed result, whose ProductId and FinishPurchase are declared in
        /// IInAppPurchaseResult below.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Answers, per sku, whether a purchase is treated as valid.
        /// </summary>
        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }

    /// <summary>
    /// Result of a completed in-app purchase
    /// </summary>
    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        void FinishPurchase();
    }
}
