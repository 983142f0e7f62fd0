/*
 * Wraps a WebViewObject placed over part of the screen. Instantiate creates a host object and runs
 * Init, which attaches the WebViewObject with the navigation callback. Init then converts the
 * given rect with setSize and turns it into margins with setWebViewSize. Load either opens a URL
 * with a session id or renders an HTML string after filling its placeholders, and setActive
 * toggles visibility.
 */
using UnityEngine;
using System;

public class WebViewBase : MonoBehaviour {
    public Vector3 position;

    public int id               { get; private set; }
    public Rect rect            { get; private set; }
    public string URL           { get; private set; }
    public WebViewObject webViewObject { get; private set; }

    public Rect[] uvRects   { get; private set; }
    public string imagePath { get; private set; }
    public float ratio      { get; private set; }
    public Vector2[] initUV { get; private set; }

    /// <summary>
    /// 汎用WebView表示オブジェクトを作成
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="rec">描画先</param>
    /// <param name="url">URL</param>
    /// <param name="callback">遷移通知</param>
    /// <returns>コード</returns>
    public static GameObject Instantiate(int id, Rect rec, string url, bool url_flg = true, Action<string> callback = null) {
        GameObject code = new GameObject("WebViewBase");
        code.AddComponent<WebViewBase>();
        // Init runs straight away, so the returned object already has its WebViewObject and
        // margins when the caller gets it.
        code.GetComponent<WebViewBase>().Init(id, rec, url, url_flg, callback);

        return code;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="rec">描画位置</param>
    /// <param name="url">URL</param>
    /// <param name="callback">遷移通知</param>
    private void Init(int id, Rect rec, string url, bool url_flg, Action<string> callback) {
        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        this.id = id;
        rect = rec;

        gameObject.AddComponent<WebViewObject>();
        webViewObject = gameObject.GetComponent<WebViewObject>();
        webViewObject.Init(callback);
        
        // setSize must come before setWebViewSize, because the margins are computed from the rect
        // it stores.
        setSize(rec);
        setWebViewSize();

        CommonFunc.Instance().debugLog(url_flg);
    }

    /// <summary>
    /// Web表示ON/OFF
    /// </summary>
    /// <param name="isActive">ON/OFF</param>
    public void setActive(bool isActive) {
        webViewObject.GetComponent<WebViewObject>().SetVisibility(isActive);
    }

    /// <summary>
    /// Converts rec in two passes through setGUI3DPosition. The origin is then shifted by half the
    /// screen rect's size plus its x/y offset, while width and height get only the half-size shift,
    /// and the result replaces the stored rect.
    /// </summary>
    public void setSize(Rect rec) {
        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        Rect rect = new Rect();
        Vector3 temp = new Vector3();
        rect = rec;
        temp = new Vector3(rec.x, rec.y);
        temp = CommonFunc.Instance().setGUI3DPosition(new Vector3(temp.x, temp.y, 0));
        temp = new Vector3(temp.x + cAppGameData.m_screenRect.width / 2 + cAppGameData.m_screenRect.x, temp.y + cAppGameData.m_screenRect.height / 2 + cAppGameData.m_screenRect.y);
        rect.x = temp.x;
        rect.y = temp.y;
        temp = new Vector3(rec.width, rec.height);
        temp = CommonFunc.Instance().setGUI3DPosition(new Vector3(temp.x, temp.y, 0));
        temp = new Vector3(temp.x + cAppGameData.m_screenRect.width / 2, temp.y + cAppGameData.m_screenRect.height / 2);
        rect.width = temp.x;
        rect.height = temp.y;

        this.rect = rect;
    }

    public void setWebViewSize() {
        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        float marginLeft = 0;
        float marginRight = 0;
        float marginTop = 0;
        float marginBottom = 0;

        // Margins measure from each screen edge to the rect: left and bottom are the rect's
        // position, and right and top are the space left past its far edges. A 640x1136 screen
        // with a rect at 100,200 sized 400x600 gives left 100, bottom 200, right 140 and top 336.
        marginLeft = this.rect.x;
        marginBottom = this.rect.y;

        marginRight = cAppGameData.m_screen_width  - (this.rect.x + this.rect.width);
        marginTop = cAppGameData.m_screen_height - (this.rect.y + this.rect.height);

        CommonFunc.Instance().debugLog(marginLeft);
        CommonFunc.Instance().debugLog(marginRight);
        CommonFunc.Instance().debugLog(marginTop);
        CommonFunc.Instance().debugLog(marginBottom);


        CommonFunc.Instance().debugLog("android");
        // SetMargins takes left, top, right, bottom in that order, and the float margins are
        // truncated to int.
        webViewObject.SetMargins( (int)(marginLeft), (int)(marginTop), (int)(marginRight), (int)(marginBottom));
    }
    /// <summary>
    /// ページ遷移
    /// </summary>
    /// <param name="url">URL</param>
    public void Load(string url, bool url_flg = true, string sessionId = "") {
        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        int width = (int)this.rect.width / 3;

        CommonFunc.Instance().debugLog(AppManager.GetAppManager().m_webviewWidth);
        width = (int)AppManager.GetAppManager().m_webviewWidth;

        // With url_flg true the string is a URL loaded with the session id; otherwise it is
        // treated as HTML markup.
        if ( url_flg ) {

            webViewObject.LoadURL(url, sessionId);

        } else {

            string createPath = "http://game-data.example/content/";
            // Placeholders are filled in the string itself. __DATA_PATH__ becomes the content base
            // path, each newline becomes a <br /> tag, and __WEBVW__ becomes the width taken from
            // AppManager's m_webviewWidth, truncated to int.
            url = url.Replace("__DATA_PATH__", createPath);
            CommonFunc.Instance().debugLog(url);
            url = url.Replace("\n", "<br />");
            url = url.Replace("__WEBVW__", width.ToString());

            CommonFunc.Instance().debugLog("load:" + url);
            webViewObject.LoadHtmlStr(url);
        }
    }
}
