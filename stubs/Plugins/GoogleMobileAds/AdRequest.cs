// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api.AdRequest): what an ad
// load asks for, made with new AdRequest.Builder().Build().
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
