namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    // IInAppPurchaseHandler - In-app purchases v3 feature (Beta)
    // https://developers.google.com/android/guides/iap/
    public interface IInAppPurchaseHandler
    {
        // Callees need to check the validity of the purchase result and call FinishPurchase
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        // Check if the callee can provide the product
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Exposed get-only, so callers of the handler cannot replace the key through it.
        /// </summary>
        string AndroidPublicKey { get; }
    }

    // IInAppPurchaseResult
    public interface IInAppPurchaseResult
    {
        // Finish the purchase and consume the item
        void FinishPurchase();

        // The SKU associated with this purchase
        string ProductId { get; }
    }

}
