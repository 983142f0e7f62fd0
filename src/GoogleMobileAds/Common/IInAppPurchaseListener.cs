/*
 * An internal bridge that passes purchase results and SKU checks on to a handler.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Returns whether the given SKU counts as a valid purchase.
        /// </summary>
        bool FireIsValidPurchase(string sku);
    }

}
