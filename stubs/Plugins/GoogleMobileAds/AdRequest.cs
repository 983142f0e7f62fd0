// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api.AdRequest): what an ad
// load asks for, made with new AdRequest.Builder()...Build().
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		AdRequest(Builder builder)
		{
			TestDevices = new List<string>(builder.testDevices);
			Keywords = new List<string>(builder.keywords);
		}

		public List<string> TestDevices { get; private set; }
		public List<string> Keywords { get; private set; }

		public class Builder
		{
			internal readonly List<string> testDevices = new List<string>();
			internal readonly List<string> keywords = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				testDevices.Add(deviceId);
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				keywords.Add(keyword);
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest(this);
			}
		}
	}
}
