// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api.BannerView): one banner
// ad. There is no ad network: it keeps its state (unit id, size, position, loaded, shown,
// destroyed) and shows nothing.
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			AdUnitId = adUnitId;
			AdSize = adSize;
			Position = position;
			// As on a device, a new banner is shown once it has an ad.
			IsShown = true;
		}

		public string AdUnitId { get; private set; }
		public AdSize AdSize { get; private set; }
		public AdPosition Position { get; private set; }
		public AdRequest LastRequest { get; private set; }
		public bool IsShown { get; private set; }
		public bool IsDestroyed { get; private set; }

		public void LoadAd(AdRequest request)
		{
			LastRequest = request;
		}

		public void Show()
		{
			IsShown = true;
		}

		public void Hide()
		{
			IsShown = false;
		}

		public void Destroy()
		{
			IsShown = false;
			IsDestroyed = true;
		}
	}
}
