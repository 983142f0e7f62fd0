using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The AdMob banner. AppManager makes it on its own child object and requests the title
/// banner; the title screen shows it and hides it again when the game starts.
/// </summary>
public class AdMobManager : MonoBehaviour {
	
	/// <summary>
	/// Screens that have a banner.
	/// </summary>
	public enum sceneKind {
		Title,
	}
	
	private const string kTitleBannerId = "YOUR_ADMOB_TITLE_BANNER_ID";
	
	private BannerView bannerView;
	
	/// <summary>
	/// Loads the banner of the given screen (at the bottom), replacing one loaded before.
	/// </summary>
	public void bannerRequest(sceneKind kind) {
		if (bannerView != null) {
			bannerView.Destroy();
		}
		string adUnitId = kTitleBannerId;
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}
	
	/// <summary>
	/// Shows or hides the loaded banner; nothing happens before bannerRequest.
	/// </summary>
	public void setActive(bool isActive) {
		if (bannerView == null) {
			return;
		}
		if (isActive) {
			bannerView.Show();
		} else {
			bannerView.Hide();
		}
	}
	
	void OnDestroy() {
		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
	}
}
