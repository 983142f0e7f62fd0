/*
 * Connects the app to the Tapjoy SDK and drives one shared placement of offer content. initOffers
 * sets the user id, applies the BGM setting and creates and requests the placement. It also
 * subscribes static handlers to connect, video and placement events. TJPlacementView shows the
 * content once it is ready and mutes the BGM. The dismiss handler restores the BGM and requests
 * fresh content, creating a new placement if none exists. disable unsubscribes the placement
 * handlers and clears the shared placement. A purchase request from the content loads the Shop
 * scene.
 */
using UnityEngine;
using System.Text;
using TapjoyUnity;

public class TapjoyManager : MonoBehaviour
{

	/// <summary>
	/// Shared by all instances and by the static handlers; null until a placement is created, and
	/// again after disable.
	/// </summary>
	public static TJPlacement m_TJPlacement;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Tapjoyオファーの初期化
	/// </summary>
	public void initOffers ()
	{

        // ユーザー情報の取得
        AppUserData tmp = AppFunc.Instance().getUserData();
        // The id given to Tapjoy is the user id followed by a query-style suffix.
        string id = tmp.m_user.id +"&api=tapjoy.add_point";
        string obfsUserID = WWW.EscapeURL( id , System.Text.Encoding.UTF8);

		Tapjoy.SetUserID (id);

		Tapjoy.SetDebugEnabled (false);

		// OnConnectSuccess is fired when connect to Tapjoy server is successful

		Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;

		//OnConnectFailure is fired when connect to Tapjoy server is unsuccessful
		Tapjoy.OnConnectFailure += HandleOnConnectFailure;

		Tapjoy.OnVideoStart += HandleOnVideoStart;

		// OnVideoError is fired when the Tapjoy server fails to return video content to the app (due to slow internet connection most likely)
		Tapjoy.OnVideoError += HandleOnVideoError;

		// OnVideoComplete is fired when video ad has completed viewing
		Tapjoy.OnVideoComplete += HandleOnVideoComplete;

        // BGMの設定反映
        SingletonAudio<SoundPlayer>.instance.setVolumeBGM( AppFunc.Instance().getGameData().m_bgmSeSetting.bgmFlag);        

		// Creates and requests the placement only when none exists; later calls reuse it and send
		// no new request.
		if (m_TJPlacement == null) {
			m_TJPlacement = TJPlacement.CreatePlacement ("Nouen Currency");
			if (m_TJPlacement != null) {
				// Only requests content if creation returned a placement.
				m_TJPlacement.RequestContent ();
			}
		}

		// The events are static, so these handlers serve every placement; disable removes these
		// seven, but not the connect and video handlers.
		TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
		TJPlacement.OnContentReady += HandleOnPlacementContentReady;
		TJPlacement.OnContentShow += HandleOnPlacementContentShow;
		TJPlacement.OnContentDismiss += HandleOnPlacementContentDismiss;

        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;

	}
    /// <summary>
    /// After this call the dismiss handler no longer fires, and a later initOffers creates a new
    /// placement.
    /// </summary>
    public void disable (){
        Debug.Log ("C#: OnDisable");
		TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
		TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
		TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
		TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
		TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;
        TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
		m_TJPlacement = null;
    }

	/// <summary>
	/// CPA開始
	/// </summary>
	public void initCPA() {
        AppUserData tmp = AppFunc.Instance().getUserData();

        // CPA用 接続の成否
        Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
        // Only the connect handlers are subscribed here.
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;
    }

    static void HandleOnConnectSuccess ()
	{
		ShowMessage ("TapjoyIntegration.HandleOnConnectSuccess");
	}

	static void HandleOnConnectFailure ()
	{
		ShowMessage ("HandleOnConnectFailure");
	}

	static void HandleOnPlacementRequestSuccess (TJPlacement placement)
	{
		ShowMessage ("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", placement.GetName (), placement.IsContentAvailable (), placement.IsContentReady ()); 
	}

	static void HandleOnPlacementRequestFailure (TJPlacement placement, string error)
	{
		ShowMessage ("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName (), error); 
	}

	static void HandleOnPlacementContentReady (TJPlacement placement)
	{
		ShowMessage ("HandleOnPlacementContentReady({0})", placement.GetName ());
	}

	static void HandleOnPlacementContentShow (TJPlacement placement)
	{
		ShowMessage ("HandleOnPlacementContentShow({0})", placement.GetName ());
	}

	static void HandleOnPlacementContentDismiss (TJPlacement placement)
	{
		// Restores the BGM from the setting, undoing the mute in TJPlacementView, then requests
		// new content so the next show can find it ready.
		ShowMessage ("HandleOnPlacementContentDismiss({0})", placement.GetName ());
        // BGMの有効化
        SingletonAudio<SoundPlayer>.instance.setVolumeBGM( AppFunc.Instance().getGameData().m_bgmSeSetting.bgmFlag);
        
        // 動画閉じたら、動画リクエストフェーズへ
        if (m_TJPlacement != null) {
			Debug.Log ("RequestContent");
			m_TJPlacement.RequestContent ();
		} else {
			m_TJPlacement = TJPlacement.CreatePlacement ("Nouen Currency");
			if (m_TJPlacement != null) {
				Debug.Log ("RequestContent");
				m_TJPlacement.RequestContent ();
			}
		}
	}

    static void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest actionRequest, string productId)
    {
        ShowMessage ("OnPurchaseRequest {0} {1} {2}", placement.GetName (), actionRequest.requestID, productId);

        // ショップ画面へ遷移
        Application.LoadLevel("Shop");
        //tell TapJoy HQ the purchase request has been completed
        actionRequest.Completed();
    }
    
    static void HandleOnRewardRequest (TJPlacement placement, TJActionRequest actionRequest, string itemId, int quantity)
    {
        ShowMessage ("OnRewardRequest {0} {1} {2} {3}", placement.GetName (), actionRequest.requestID, itemId, quantity);
        // The reward is logged and acknowledged; no item is granted here.
        actionRequest.Completed();

    }

	public void TJPlacementView ()
	{
        Debug.Log("TJPlacementView");
        Debug.Log(m_TJPlacement);
        Debug.Log(m_TJPlacement != null && m_TJPlacement.IsContentReady());
        // Content is shown only when the placement exists and is ready; otherwise the call just
        // logs.
        if (m_TJPlacement != null && m_TJPlacement.IsContentReady ()) {
			Debug.Log ("TJPlacementView");
			m_TJPlacement.ShowContent ();
            // BGMの無効化
            SingletonAudio<SoundPlayer>.instance.setVolumeBGM( false );
		} else {
			Debug.Log ("Code to handle situation where content is not ready goes here");
		}
	}

	public void ShowOffers ()
	{
	}

	static void HandleOnOffersResponseFailure (string error)
	{
		ShowMessage ("HandleOnOffersResponseFailure:" + error);
	}

	static void HandleOnOffersResponse ()
	{
		ShowMessage ("HandleOnOffersResponse");
	}

	static void HandleOnGetCurrencyBalanceResponse (string currencyName, int amount)
	{
		ShowMessage ("Currency Balance: " + currencyName + " " + amount);
	}

	static void HandleOnEarnedCurrency (string currencyName, int amount)
	{
		ShowMessage ("Earned: " + currencyName + " " + amount);
	}

	static void HandleOnViewDidClose (int type)
	{
		ShowMessage ("HandleOnViewDidClose: " + type);
	}

	static void HandleOnViewWillClose (int type)
	{
		ShowMessage ("HandleOnViewWillClose: " + type);
	}

	static void HandleOnViewDidOpen (int type)
	{
		ShowMessage ("HandleOnViewDidOpen: " + type);
	}

	static void HandleOnViewWillOpen (int type)
	{
		ShowMessage ("HandleOnViewWillOpen: " + type);
	}

	static void HandleOnVideoComplete ()
	{
		ShowMessage ("HandleOnVideoComplete");
        // BGMの再生
        SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
	}

	static void HandleOnVideoError (string error)
	{
		ShowMessage ("HandleOnVideoError");
	}

	static void HandleOnVideoStart ()
	{
		ShowMessage ("HandleOnVideoStart");
	}

	public static void ShowMessage (string format, params object[] args)
	{
		// Formats the message with string.Format, with no extra arguments for pre-built strings,
		// then writes it to the Unity log.
		string text = string.Format (format, args);
		Debug.Log (text);
	}

}
