// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api.BannerView): one banner
// ad. There is no ad network: it shows nothing and prints "AdMob <call>" for each call.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		readonly string m_adUnitId;
		readonly AdSize m_adSize;
		readonly AdPosition m_position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_adUnitId = adUnitId;
			m_adSize = adSize;
			m_position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("AdMob load " + m_adUnitId + " " + m_adSize.Width + "x" + m_adSize.Height + " " + m_position);
		}

		public void Show()
		{
			Console.WriteLine("AdMob show");
		}

		public void Hide()
		{
			Console.WriteLine("AdMob hide");
		}

		public void Destroy()
		{
			Console.WriteLine("AdMob destroy");
		}
	}
}
