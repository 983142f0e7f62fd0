/*
 * Shows a popup panel that hosts a WebViewBase with two visible buttons. Instantiate makes an
 * inactive object, and setActive(true) runs InitView, which packs the button images into one atlas
 * and builds the nine-plane background, a screen curtain and three buttons; setActive(false)
 * destroys all of that. setInfo must follow: it opens the web view on an API URL with the session
 * id and places the buttons by link kind. popBtn hands the stored description and post text to
 * AppManager's snsPop and restores this panel when snsPop's end button is pressed. endBtn destroys
 * the web view and fires the tempBtn handler set through ChangeTempBtnFunc.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WebViewPop : MonoBehaviour {
    #region  member
    public GameObject GUI { get; private set; }

    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;

    /// <summary>
    /// Init multiplies both sizes by the screen rect's width and height, turning these fractions
    /// into screen units; a second Init call would scale them again.
    /// </summary>
    public float popBGWidth = 0.59859f;          // 幅640で見たときの大きさ
    public float popBGHeight = 1f;         // 高さ1136で見たときの大きさ

    public Material matPopBG;  

    public GameObject popBtn { get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject webViewHtmlText;

    public GameObject tempBtn { get; private set; }

    public bool initCreateFlag = true;  // アトラス情報を作成する場合 ... false

    // ------------------ animation ------------------------
    public bool isAnime { get; private set; } //アニメーション処理を行うかどうか
    public int dirAnime { get; private set; } //ウィンドウの移動方向
    public float moveY { get; private set; } //ウィンドウのY座標
    /// <summary>
    /// Base step for the slide animation; Update derives moveY from it and the GUI rect height.
    /// </summary>
    public float consMoveY;
    public float initPosY { get; private set; } //ウィンドウのY座標初期値

    //起動スクリーン
    public GameObject CurtainDefault3D { get; private set; }
    // ------------------ animation ------------------------


    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    public string description;
    public string postText;
    #endregion

    //-- static instantiate -----------------------
    public static WebViewPop Instantiate() {
        GameObject code = new GameObject("WebViewPop");
        code.AddComponent<WebViewPop>();

        code.GetComponent<WebViewPop>().Init();
        return code.GetComponent<WebViewPop>();
    }

    //-- init and destroy -------------------------
    public void Init() {
        consMoveY = 100f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        // The object starts inactive; setActive(true) is what builds the view.
        gameObject.SetActive(false);
    }

    public void OnDestroy() {
        // Releases the atlas texture and materials, then runs the same teardown as
        // setActive(false).
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }

    public void setActive(bool isActive) {
        gameObject.SetActive(isActive);

        // Deactivating tears down everything InitView built. CurtainDefault3D hangs from this
        // object rather than GUI, so it needs its own Destroy. Activating rebuilds the whole view
        // from scratch.
        if (isActive == false) {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
        } else {
            InitView();
            // Runs after InitView has dropped its references to the source button textures, so
            // those loads can be released.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false);
        }
    }

    //-- view -----------------------
    /// <summary>
    /// 画面の設定
    /// </summary>
	public void InitView() {
        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        AppUserData cAppUserData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> temp = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> temp2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 GUI3DColliderPosition = new Vector3(0f, 0f, 0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        // The order matters: each path's index is the index that tempTexNum uses below to pick a
        // UV rect from the packed atlas, so 2/3 and 4/5 are the image pairs the buttons receive as
        // their two rects.
        textureImagePaths = new string[] {
             "Image/null"
            ,"Image/black_alpha"
            , "Image/GUI/Button/button_193_0"
            , "Image/GUI/Button/button_193_1"

            , "Image/GUI/Button/button_313_0"
            , "Image/GUI/Button/button_313_1"
        };

        texBase = new Texture2D[textureImagePaths.Length];
        for (int i =0; i < textureImagePaths.Length; i++) {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0);
        // PackTextures merges the six images into texMain with 1 pixel padding and at most 4096
        // pixels per side, returning one UV rect per input in the same order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1f, 1f, 1f, 1f);

        // The source textures are no longer needed once packed, so their references are dropped
        // before the collection.
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = null;
        }
        GC.Collect();

        AppTextureData cAppTextureData = AppFunc.Instance().getTextureData();

        #region popBG
        matPopBG = CommonFunc.Instance().createMaterial(1f);

        #region setNinePlanePopWindow(ポップ背景複数生成)
        // Builds the nine-plane window background from the window_023 entries into popBGs under
        // parentPopBG, sized popBGWidth by popBGHeight.
        CommonFunc.Instance().setNinePlanePopWindow(cAppTextureData.popPath["window_023"], cAppTextureData.popTexture["window_023"]
            , popBGWidth, popBGHeight, 15, 1.0f, popBGs, cAppTextureData.popRcUvs["window_023"], parentPopBG, cAppGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, temp2);
        #endregion

        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));
        #endregion

        #region nullpopBG
        Rect[] rect = new Rect[1];
        int[] tempTexNum = new int[1];

        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempTexNum);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5f), rect, textureImagePaths[tempTexNum[0]], baseMaterial, cAppGameData.m_ScaleGUI, temp2);
        nullpopBG.transform.parent = GUI.transform;
        // Later elements are built with the material this renderer actually holds, so the curtain
        // and every button share it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);
        #endregion

        #region CurtainDefault3D
        rect = new Rect[1];
        // Index 1 picks black_alpha from the atlas for the curtain, which is moved to z -9.5,
        // scaled by getScreenCurtain and starts hidden.
        tempTexNum = new int[1] { 1 };

        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempTexNum);

        CurtainDefault3D = GUI3DTextureBase.Instantiate(-1, new Vector3(0f, 0f, 0f), rect, textureImagePaths[tempTexNum[0]], baseMaterial, cAppGameData.m_ScaleGUI, temp2);
        CurtainDefault3D.transform.Translate(0f, 0f, -9.5f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 0;
        CurtainDefault3D.transform.parent = transform;
        CurtainDefault3D.SetActive(false);
        #endregion

        // Buttons get a collider position 0.0001 below the background's z, so they sit just off
        // its plane.
        GUI3DColliderPosition = new Vector3(0.0f, 0f, parentPopBG.transform.position.z - 0.0001f);

        // temp2 is one handler set passed to every element. nullpopBG and the curtain were created
        // before any handler was assigned. onUpAsButton is set to OnPop before popBtn is created,
        // to OnNo before endBtn, and cleared before tempBtn.
        temp2.onDown = OnBtnDown;
        temp2.onUp = OnBtnUp;
        temp2.onExit = OnBtnExit;

        temp2.onUpAsButton = OnPop;

        #region popBtn
        rect = new Rect[2];
        tempTexNum = new int[2] { 4, 5 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempTexNum );

        popBtn = GUI3DTextureBase.Instantiate(0, GUI3DColliderPosition, rect, textureImagePaths[tempTexNum[0]], baseMaterial, cAppGameData.m_ScaleGUI, temp2);
        popBtn.transform.position = parentPopBG.transform.position;
        // Moves the button from parentPopBG's position down and left by half the panel size;
        // setInfo offsets from this same base.
        popBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        popBtn.transform.parent = GUI.transform;
        popBtn.layer = 15;
        temp2.onUpAsButton = null;
        temp2.onUpAsButton = OnNo;
        #endregion

        #region endBtn
        rect = new Rect[2];
        tempTexNum = new int[2] { 2, 3 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempTexNum );

        endBtn = GUI3DTextureBase.Instantiate(0, GUI3DColliderPosition, rect, textureImagePaths[tempTexNum[0]], baseMaterial, cAppGameData.m_ScaleGUI, temp2);
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 15;
        temp2.onUpAsButton = null;
        #endregion

        #region tempBtn
        rect = new Rect[2];
        tempTexNum = new int[2] { 2, 3 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempTexNum );

        tempBtn = GUI3DTextureBase.Instantiate(0, GUI3DColliderPosition, rect, textureImagePaths[tempTexNum[0]], baseMaterial, cAppGameData.m_ScaleGUI, temp2);
        tempBtn.transform.position = parentPopBG.transform.position;
        tempBtn.transform.parent = GUI.transform;
        tempBtn.layer = 15;
        // tempBtn is kept hidden; OnNo uses it to fire whatever handler ChangeTempBtnFunc
        // installed.
        tempBtn.SetActive(false);
        #endregion


        // Start Y for the slide: with popBGHeight 1136 and m_screen_height 1136 this is -1136,
        // half a panel plus half a screen below zero.
        initPosY = -(popBGHeight + cAppGameData.m_screen_height) / 2;
	}

    public void OnNo(GUI3DTextureBase gui) {

        SingletonAudio<SoundPlayer>.instance.playSE("back");

        // Resets the button image and hides the panel, then hides and destroys the web view, so
        // setInfo must run again to create a new one. Finally it triggers tempBtn's up-as-button
        // handler.
        gui.ChangeTexture(0);
        Hide();

        webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
        Destroy(webViewHtmlText);

        tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
    }

    public void OnPop(GUI3DTextureBase gui) {

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        gui.ChangeTexture(0);

        Hide();

        // The web view is only hidden, not destroyed, so the end button of snsPop can bring it
        // back.
        webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
        gameObject.SetActive(false);

        string temp = this.description;
        string temp2 = this.postText;

        AppManager.GetAppManager().snsPop.setInfo(temp, temp2);

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> GUIFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        GUIFunc.onDown = AppManager.GetAppManager().snsPop.OnBtnDown;
        GUIFunc.onExit = AppManager.GetAppManager().snsPop.OnBtnExit;
        GUIFunc.onUp = AppManager.GetAppManager().snsPop.OnBtnUp;
        // Replaces snsPop's end-button handler: pressing it closes snsPop and shows this panel and
        // its web view again.
        GUIFunc.onUpAsButton = delegate(GUI3DTextureBase g) {
            SingletonAudio<SoundPlayer>.instance.playSE("back");

            AppManager.GetAppManager().snsPop.Hide();
            webViewHtmlText.GetComponent<WebViewBase>().setActive(true);

            gameObject.SetActive(true);
        };

        AppManager.GetAppManager().snsPop.ChangeEndBtnFunc(GUIFunc);

        AppManager.GetAppManager().snsPop.Rise();
    }

    /// <summary>
    /// WebView設定
    /// </summary>
    /// <param name="url">URL</param>
    public void setInfo(string url, LinkKind kind) {

        // Requires setActive(true) first, since the button positioning below uses objects InitView
        // creates.
        CommonFunc.Instance().loadScreenIndicator(true);

        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        AppUserData cAppUserData = AppFunc.Instance().getUserData();

        string postURL = string.Empty;
    
        int i = 0;
        description = string.Empty;
        postText = string.Empty;

        string createPath = "http://game-data.example/content/";
        createPath += "?api=";
        // The given url is appended as the api query value, so url "news" yields the base path
        // followed by ?api=news.
        postURL = createPath + url;

        // The rect is given as screen fractions that WebViewBase converts; the page is then loaded
        // as a URL carrying the API session id.
        webViewHtmlText = WebViewBase.Instantiate(0, new Rect(0.2086f, 0.184f, 0.5847f, 0.8055f), postURL, false);
        webViewHtmlText.GetComponent<WebViewBase>().setActive(true);

        webViewHtmlText.GetComponent<WebViewBase>().Load(postURL, true
           , SingletonMonoBehaviour<ApiRequest>.Instance.sessionId);


        popBtn.SetActive(true);
        // WebView links show only endBtn, centred horizontally. Other kinds show popBtn at a
        // quarter and endBtn at three quarters of the panel width, both 13% of the height up from
        // the base. With popBGWidth 400 they sit 100 and 300 from the left edge.
        if (kind == LinkKind.WebView) {

            popBtn.SetActive(false);

                // Each button is reset to the panel base before translating, because Translate is
                // relative and repeated setInfo calls would otherwise stack offsets.
                endBtn.transform.position = parentPopBG.transform.position;
                endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
                float t1 = popBGWidth * 0.5f;
                float t2 = popBGHeight * 0.13f;
                endBtn.transform.Translate(new Vector3(t1, t2, 0));

        } else {
            // Only non-WebView kinds copy the post text from snsInfo; for WebView both stay empty,
            // as cleared above.
            this.description = AppManager.GetAppManager().snsInfo.description;
            this.postText = AppManager.GetAppManager().snsInfo.postText;

                popBtn.transform.position = parentPopBG.transform.position;
                popBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
                float t1 = popBGWidth * 0.25f;
                float t2 = popBGHeight * 0.13f;
                popBtn.transform.Translate(new Vector3(t1, t2, 0));

                endBtn.transform.position = parentPopBG.transform.position;
                endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
                t1 = popBGWidth * 0.75f;
                t2 = popBGHeight * 0.13f;
                endBtn.transform.Translate(new Vector3(t1, t2, 0));
        }

        CommonFunc.Instance().loadScreenIndicator(false);

    }


    //--------------------------------------------------
    // Events
    //--------------------------------------------------
    public void ChangeTempBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
        tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void OnBtnDown(GUI3DTextureBase gui) {
        // Index 1 is the pressed image; up and exit both restore index 0.
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    //-- print -----------------------
    public void Rise() {
        // Shows the panel without rebuilding it and clears the load mask. Hide deactivates the
        // panel and the curtain without destroying anything.
        this.gameObject.SetActive(true);

        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide() {
        gameObject.SetActive(false);
        CurtainDefault3D.SetActive(false);
    }

    /// <summary>
    /// 初期座標設定
    /// </summary>
    public void SetInitPosition() {
        // Translate is relative, so calling this more than once moves the panel further down each
        // time.
        gameObject.transform.Translate(0, this.initPosY, 0);
    }



    void Update() {
        if (this.isAnime) {
            AppGameData cAppGameData = AppFunc.Instance().getGameData();

            // moveY is applied every frame with no time scaling, so the slide speed depends on
            // frame rate.
            gameObject.transform.Translate(0, this.moveY, 0);

            switch (this.dirAnime) {
                // Direction 1 slides up. Once the panel is moving upward and passes y 0, it snaps
                // to the origin and moveY is set to a downward speed five times the base, ready
                // for closing.
                case 1:
                    if (moveY > 0) {//移動アニメーションを終了させるかの判定
                        if (gameObject.transform.position.y > 0) {  // gameObject.transform.position.y > 0 ... anime終了
                            gameObject.transform.position = new Vector3(0f, 0f, 0f);
                            this.moveY = -this.consMoveY * cAppGameData.m_screenGUIRect.height * 5;
                            this.isAnime = false;
                        }
                    }
                    break;
                case -1:
                    // Direction -1 slides down. On reaching initPosY the panel stops, clears the
                    // indicator and resets moveY upward. It then tears down the view with
                    // setActive(false) and returns to the origin for the next opening.
                    if (gameObject.transform.position.y <= this.initPosY) { // gameObject.transform.position.y <= this.initPosY ... anime終了
                        CommonFunc.Instance().loadScreenIndicator(false);
                        this.moveY = this.consMoveY * cAppGameData.m_screenGUIRect.height;
                        this.isAnime = false;
                        CurtainDefault3D.SetActive(false);
                        this.setActive(false);
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0f, 0f, 0f);
                    }
                    break;
            }
        }
    }
}
