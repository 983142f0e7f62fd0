/*
 * Posts each API call as a form to one server address and turns the JSON reply into a Result that
 * goes to the caller's callback. Request records the call, shows the loading indicator when asked,
 * clears server_request, stamps the request time on the game data and starts the send coroutine.
 * send waits for the reply or the timeout, then reads res_code and any new session id. It sets
 * server_res_code, sets server_request only on success, and calls the callback. Callbacks pass the
 * Result to serverRequestState, which handles failures and the common codes (network retry,
 * maintenance, update, session and account errors) and returns true when the caller should read
 * the reply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Sends every API call to the game server: one POST per call with the session fields and the
/// call's arguments as form fields, and a JSON reply {"res_code": n, ...}.
/// </summary>
public class ApiRequest : SingletonMonoBehaviour<ApiRequest> {

	/// <summary>
	/// Every call posts to this single address; the api name travels as a form field, not in the
	/// path.
	/// </summary>
	public const string	SERVER_URL	= "http://game-server.example/app/";

	/// <summary>
	/// Result codes of friend.cancel_request.
	/// </summary>
	public enum ErrorCode {
		/// <summary>
		/// Values as friend.cancel_request returns them in res_code, compared by its caller against
		/// Result's code.
		/// </summary>
		FRIEND_IS			= 1,
		FRIEND_REQUEST_NOT	= 2,
	}

	/// <summary>
	/// One reply. text is the JSON body; the rest is kept so a failed call can be sent again.
	/// </summary>
	public class Result {
		/// <summary>
		/// Stays empty when the call timed out or failed in transport, so a caller reads it only
		/// after serverRequestState returns true.
		/// </summary>
		public string text = string.Empty;

		/// <summary>
		/// Null on success; otherwise "timeout", the WWW error text, or "json" when the body had no
		/// res_code. Any non-null value makes serverRequestState show the retry window.
		/// </summary>
		internal string error;
		/// <summary>
		/// Keeps this request-error default on timeout or transport failure; only a parsed
		/// res_code, or the JSON error code, replaces it.
		/// </summary>
		internal int resCode = AppDefine.SERVER_REQ_ERROR;
		/// <summary>
		/// api, args, callback and indicator are exactly what Request received, kept so the retry
		/// button can call Request again with the same values.
		/// </summary>
		internal string api;
		internal Hashtable args;
		internal Action<Result> callback;
		internal bool indicator;
	}

	/// <summary>
	/// These four are sent as form fields with every call; a null is sent as an empty field.
	/// </summary>
	public string	uuid		= string.Empty;
	/// <summary>
	/// Replaced whenever a reply carries session_id, so each later call sends the newest one.
	/// </summary>
	public string	sessionId	= string.Empty;
	public string	dat_ver		= string.Empty;
	public string	dat_rev		= string.Empty;

	/// <summary>
	/// res_code of the most recently finished call, or the error code when it failed; with several
	/// calls in flight it holds whichever finished last.
	/// </summary>
	public int		server_res_code;
	/// <summary>
	/// Set when a reply has arrived; the screens poll it and clear it with setServerRequest(false).
	/// </summary>
	public bool		server_request;

	public void setServerRequest(bool flag)
	{
		server_request = flag;
	}

	/// <summary>
	/// Each call gets its own Result, so concurrent calls never share args or callbacks. With
	/// indicator true the white loading indicator is shown; no code in this class calls
	/// loadScreenIndicator(false).
	/// </summary>
	public void Request(string api, Hashtable args, Action<Result> callback, bool indicator = true)
	{
		Result result = new Result();
		result.api = api;
		result.args = args;
		result.callback = callback;
		result.indicator = indicator;

		if (indicator) {
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		}
		// Cleared before sending so a screen polling server_request waits for this call's reply,
		// not an earlier one.
		server_request = false;
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Stamps the device's local time in the server's date format; skipped while no game data
		// exists.
		if (gameData != null) {
			gameData.setServerRequestDttm(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}
		StartCoroutine(send(result));
	}

	private IEnumerator send(Result result)
	{
		WWWForm form = new WWWForm();
		// Session fields go in first and the call's args after them, all as plain form fields.
		form.AddField("api", result.api);
		form.AddField("uuid", uuid ?? string.Empty);
		form.AddField("session_id", sessionId ?? string.Empty);
		form.AddField("dat_ver", dat_ver ?? string.Empty);
		form.AddField("dat_rev", dat_rev ?? string.Empty);
		if (result.args != null) {
			foreach (DictionaryEntry arg in result.args) {
				// Each value goes through formValue, so bools become true/false and collections
				// become JSON text.
				form.AddField(arg.Key.ToString(), formValue(arg.Value));
			}
		}

		WWW www = new WWW(SERVER_URL, form);
		float startTime = Time.realtimeSinceStartup;
		// Polls once per frame; realtimeSinceStartup is not affected by Time.timeScale, so a
		// slowed or paused game still times out on schedule.
		while (!www.isDone && Time.realtimeSinceStartup - startTime < AppDefine.SERVER_TIMEOUT_TIME) {
			yield return null;
		}

		// Not done here means the timeout elapsed; resCode keeps its error default and the request
		// is dropped by Dispose below.
		if (!www.isDone) {
			result.error = "timeout";
		} else if (!string.IsNullOrEmpty(www.error)) {
			result.error = www.error;
		} else {
			result.text = www.text;
			IDictionary dic = null;
			try {
				// A body that is not JSON, or JSON that is not an object, leaves dic null and
				// becomes the json error below; a parser exception is swallowed to the same end.
				dic = MiniJSON.Json.Deserialize(result.text) as IDictionary;
			} catch (Exception) {
			}
			if (dic == null || !dic.Contains("res_code") || dic["res_code"] == null) {
				result.error = "json";
				result.resCode = AppDefine.SERVER_JSON_ERROR;
			} else {
				result.resCode = int.Parse(dic["res_code"].ToString());
				if (dic.Contains("session_id") && dic["session_id"] != null) {
					// Taken whatever res_code says, so a session id sent with an error code still
					// becomes the one used next.
					sessionId = dic["session_id"].ToString();
				}
			}
		}
		www.Dispose();

		CommonFunc.Instance().debugLog("api " + result.api + " : " + result.resCode + (result.error != null ? " " + result.error : string.Empty));
		// Written before the callback so the callback and any polling screen see the same code.
		server_res_code = result.resCode;
		// A failed call leaves server_request unset, so a waiting screen waits for the retry.
		if (result.error == null) {
			server_request = true;
		}
		// The callback runs on failures too; it is expected to decide through serverRequestState.
		if (result.callback != null) {
			result.callback(result);
		}
	}

	/// <summary>
	/// False when the call failed (the network error window offers a retry) or the reply carries
	/// one of the common codes, which are handled here; true when the caller should read the reply.
	/// </summary>
	public bool serverRequestState(Result result)
	{
		// Timeouts, transport failures and unreadable bodies all end here with the retry window,
		// before any res_code is looked at.
		if (result.error != null) {
			showNetworkError(result);
			return false;
		}

		AppGameData gameData = AppFunc.Instance().getGameData();
		switch (result.resCode) {
		// Marks maintenance with empty text and an open-ended end time, then overwrites each from
		// the reply when present; an end time not in yyyy-MM-dd HH:mm:ss keeps DateTime.MaxValue.
		case AppDefine.SERVER_REQ_MAINTENANCE: {
			// The body is parsed a second time here for the extra fields; send has already
			// confirmed it is a JSON object.
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			gameData.m_maintenanceFlag = true;
			gameData.m_maintenanceText = string.Empty;
			gameData.m_maintenanceEDdttm = DateTime.MaxValue;
			if (dic.Contains("maintenance_text") && dic["maintenance_text"] != null) {
				gameData.m_maintenanceText = dic["maintenance_text"].ToString();
			}
			DateTime endDttm;
			if (dic.Contains("maintenance_end") && dic["maintenance_end"] != null
			    && DateTime.TryParseExact(dic["maintenance_end"].ToString(), "yyyy-MM-dd HH:mm:ss",
			                              CultureInfo.InvariantCulture, DateTimeStyles.None, out endDttm)) {
				gameData.m_maintenanceEDdttm = endDttm;
			}
			// TitleBase shows the maintenance text when it starts.
			backToTitle(null);
			return false;
		}
		case AppDefine.SERVER_REQ_APP_UPDATE:
			// TitleBase shows the store window when it starts.
			gameData.m_appUpdateFlag = true;
			backToTitle(null);
			return false;
		case AppDefine.SERVER_REQ_SESSION_OVER:
			backToTitle("しばらく接続がなかったため\nタイトルに戻します");
			return false;
		case AppDefine.SERVER_REQ_UUID_ERR:
			backToTitle("ユーザー情報を確認できませんでした\nタイトルに戻します");
			return false;
		// These two wait on the error window until the player taps OK, which then goes to Title;
		// the cases above leave for Title at once.
		case AppDefine.SERVER_REQ_ACCOUNT_STOP:
			showError("このアカウントはご利用いただけません");
			return false;
		case AppDefine.SERVER_REQ_SERVICE_END:
			showError("サービスは終了しました\nご利用ありがとうございました");
			return false;
		}
		// Every other code, including the per-API codes in ApiDefine, is left for the caller to
		// read.
		return true;
	}

	private void showNetworkError(Result result)
	{
		// Clears server_request and lowers the load objects and mask before raising the window.
		setServerRequest(false);
		AppManager appManager = AppManager.GetAppManager();
		appManager.loadAndServerObjActive(false);
		appManager.loadMaskActive(false);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> retry = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		// Retry calls Request with the saved api, args, callback and indicator, so a fresh Result
		// is built and sent; the failed one is dropped.
		retry.onUpAsButton = delegate(GUI3DTextureBase gui) {
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			AppManager.GetAppManager().networkErrorWnd.Hide();
			Request(result.api, result.args, result.callback, result.indicator);
		};
		appManager.networkErrorWnd.ChangeYesBtnFunc(retry);
		appManager.networkErrorWnd.Rise();
	}

	/// <summary>
	/// A null message (maintenance, update) goes straight to Title without the small message
	/// window; changeScene raises the load mask again on the way.
	/// </summary>
	private void backToTitle(string message)
	{
		setServerRequest(false);
		AppManager appManager = AppManager.GetAppManager();
		appManager.loadAndServerObjActive(false);
		if (message != null) {
			appManager.miniMesWnd.ChangeExplain(message);
			appManager.miniMesWnd.changeColor(Color.white);
			appManager.miniMesWnd.Rise(10f);
		}
		CommonFunc.Instance().changeScene("Title", true, true);
	}

	private void showError(string message)
	{
		setServerRequest(false);
		AppManager appManager = AppManager.GetAppManager();
		appManager.loadAndServerObjActive(false);
		appManager.loadMaskActive(false);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onOk = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onOk.onUpAsButton = delegate(GUI3DTextureBase gui) {
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			AppManager.GetAppManager().errorWnd.Hide();
			CommonFunc.Instance().changeScene("Title", true, true);
		};
		appManager.errorWnd.ChangeExplain(message);
		appManager.errorWnd.ChangeYesBtnFunc(onOk);
		appManager.errorWnd.Rise(10f);
	}

	/// <summary>
	/// bool as true/false, arrays, lists and dictionaries as JSON, anything else ToString().
	/// </summary>
	private static string formValue(object value)
	{
		// A null value is sent as an empty field rather than the word null.
		if (value == null) {
			return string.Empty;
		}
		if (value is bool) {
			return (bool)value ? "true" : "false";
		}
		// string is itself IEnumerable, so it is tested first to keep it from becoming a JSON
		// array of characters. Numbers use ToString in the current culture here, unlike inside
		// writeJson.
		if (value is string || !(value is IEnumerable)) {
			return value.ToString();
		}
		// Collections become JSON; e.g. an int[] {1,2} is sent as [1,2] and a Hashtable {"a":
		// true} as {"a":true}.
		StringBuilder sb = new StringBuilder();
		writeJson(sb, value);
		return sb.ToString();
	}

	private static void writeJson(StringBuilder sb, object value)
	{
		if (value == null) {
			sb.Append("null");
		} else if (value is bool) {
			sb.Append((bool)value ? "true" : "false");
		} else if (value is string || value is char || value is Enum) {
			sb.Append('"');
			foreach (char c in value.ToString()) {
				if (c == '"' || c == '\\') {
					sb.Append('\\').Append(c);
				} else if (c < ' ') {
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				} else {
					sb.Append(c);
				}
			}
			sb.Append('"');
		} else if (value is IDictionary) {
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				writeJson(sb, entry.Key.ToString());
				sb.Append(':');
				writeJson(sb, entry.Value);
			}
			sb.Append('}');
		} else if (value is IEnumerable) {
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				writeJson(sb, item);
			}
			sb.Append(']');
		} else if (value is IFormattable) {
			sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		} else {
			// Any other object is written as its ToString, quoted and escaped.
			writeJson(sb, value.ToString());
		}
	}
}
