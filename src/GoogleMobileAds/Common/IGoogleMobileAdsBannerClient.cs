/*
 * An internal contract for a platform banner client. The client creates a banner view from an ad
 * unit id, a size and a screen position, and loads an AdRequest into it. It can then show or hide
 * that view and destroy it. All of these calls work on the same view.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal interface IGoogleMobileAdsBannerClient
    {
        // BannerClient.CreateBannerView()
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // BannerClient.LoadAd()
        void LoadAd(AdRequest request);

        // BannerClient.ShowBannerView()
        void ShowBannerView();

        // BannerClient.HideBannerView()
        void HideBannerView();

        // BannerClient.DestroyBannerView()
        void DestroyBannerView();
    }

}
