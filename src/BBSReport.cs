/*
 * Shows a popup that asks the user whether to report one bulletin-board comment, and sends the
 * report to the server. Instantiate creates the hidden component. setActive(true) builds the whole
 * GUI through InitView, and setInfo then fills in the name, date and comment. Rise slides the
 * popup up, and Update moves it each frame. OnYes sends a "help.report" request, and
 * getRequestBBSReposrt either swaps in the thank-you text and end button or opens the error
 * window. Hide slides the popup down, and Update then calls setActive(false), which destroys what
 * InitView built, so setActive(true) must run again before setInfo or Rise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.BZip2;
using MiniJSON;

/// <summary>
/// Component that owns the report popup, its packed texture atlas, its materials and its slide
/// animation state.
/// </summary>
public class BBSReport:MonoBehaviour {

    /// <summary>
    /// Fractions of the screen size that become absolute sizes in Init.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;

    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;

	public GameObject GUI { get; private set; }
	public GameObject yesBtn { get; private set; }
	public GameObject noBtn { get; private set; }
	public GameObject endBtn { get; private set; }

    public bool initCreateFlag = true;

    public GameObject nameTitle { get; private set; }
    public GameObject timeTitle { get; private set; }
    public GameObject commentTitle { get; private set; }
    public GameObject nameText { get; private set; }
    public GameObject timeText { get; private set; }
    public GameObject commentText { get; private set; }
    public GameObject explainText { get; private set; }
    public GameObject explainText1 { get; private set; }

    /// <summary>
    /// Per-frame slide step; Init sets it to 100 and it is scaled by screen height in Hide and
    /// Update.
    /// </summary>
    public float consMoveY;

    public bool isAnime{ get; private set; }
    public int dirAnime{ get; private set; }
    public float moveY { get; private set; }
    public float initPosY{ get; private set; }

    public GameObject CurtainDefault3D { get; private set; }

    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    public int idx;
    public BBSScene sceneId;

    /// <summary>
    /// Creates a new GameObject, adds this component and runs Init, which leaves the object
    /// inactive until setActive(true) is called.
    /// </summary>
    public static BBSReport Instantiate(){
        GameObject prefab = new GameObject ("BBSReport");
        prefab.AddComponent<BBSReport> ();
        prefab.GetComponent<BBSReport> ().Init ();
        return prefab.GetComponent<BBSReport>();
    }

    //初期化
    public void Init() {
        // Sets the base slide speed before any animation reads moveY.
        consMoveY = 100.0f;
        // Scales the fractions in place, so Init must run only once per component; for example,
        // 0.47535 × a 1080-wide screen gives about 513.4.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();

        AppGameData app = AppFunc.Instance().getGameData();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Frees the runtime texture and materials, then runs the same teardown as setActive(false),
    /// which also destroys the GUI tree and shows the short menu again.
    /// </summary>
    void OnDestroy() {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// With true, builds a fresh GUI through InitView and hides the short menu. With false,
    /// destroys everything InitView created and shows the short menu again. Calls should alternate,
    /// because each true call creates a new GUI object tree.
    /// </summary>
    public void setActive(bool isActive) {
        this.gameObject.SetActive(isActive);
        if (isActive == false) {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);

            GameObject sms = GameObject.Find ("ShortMenuMain");
            if (sms != null) {
                sms.GetComponent<ShortMenuMain> ().shortMenuActive (true, false);
            }

        }
        else {
            // Builds the view before unused assets are unloaded, so the textures it loads stay
            // referenced.
            InitView();

            Resources.UnloadUnusedAssets ();
            CommonFunc.Instance ().loadScreenIndicator (false);
            GameObject sms = GameObject.Find ("ShortMenuMain");
            if (sms != null) {
                sms.GetComponent<ShortMenuMain> ().shortMenuActive (false, false);
            }
        }
    }

    //ゲーム情報の取得と更新
    public void InitView() {
        // Creates every GUI object of the popup under a new "GUI" child. Texture-based parts share
        // one atlas material, and text parts share one text material. Each element is placed
        // relative to the window centre on a grid where one step is popBGHeight/20.
        AppGameData app = AppFunc.Instance().getGameData();
        AppUserData appuser = AppFunc.Instance ().getUserData ();
        // Text and texture objects each receive one shared delegate holder; the texture holder has
        // its handlers changed between buttons.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> delBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnMouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 t = new Vector3(0.0f, 0.0f, 0.0f);

        GUI = new GameObject ("GUI");
        GUI.transform.parent = transform;

        parentPopBG = new GameObject ("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
        initCreateFlag = false;

        textureImagePaths = new string[]{ //GUI3DTextureBaseで設定するパス
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0",
            "Image/GUI/Button/button_023_1",
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1"
        };

        // Loads each path into the same index, so rectUVs[i] below is the UV rectangle of
        // textureImagePaths[i].
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase [i] = (Texture2D)Resources.Load (textureImagePaths [i]);
        }
        // Starts as an empty texture; PackTextures resizes it to hold all images, with 1 pixel of
        // padding and at most 4096 pixels per side.
        texMain = new Texture2D (0, 0);
        rectUVs = texMain.PackTextures (texBase, 1, 4096, false);

        baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color (1, 1, 1, 1);

        // Drops the references to the source textures once they are packed, so only the atlas
        // holds the pixels.
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase [i] = null;
        }
        System.GC.Collect ();

        //テクスチャマネージャーを取得
        AppTextureData texData = AppFunc.Instance().getTextureData();

        // The window frame uses its own material built from the shared pop textures, not the
        // atlas.
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);

        // Builds the window frame pieces into popBGs under parentPopBG at the scaled popup size.
        CommonFunc.Instance().setNinePlanePopWindow(
            texData.popPath["window_008"],
            texData.popTexture["window_008"],
            popBGWidth, popBGHeight,
            0, 1.0f,
            popBGs,
            texData.popRcUvs["window_008"],
            parentPopBG,
            app.m_ScaleGUI,
            matPopBG,
            FilterMode.Bilinear,
            false,
            OnMouseDel);

        // Centres the window on screen at depth 5; every element below is offset from this
        // position.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3(0.5f, 0.5f, 5.0f));

        Rect[] rectBtnNo = new Rect[1];
        int[] rectBtnNoId = new int[1];
        // rectBtnNoId keeps its default of {0}, so this picks atlas entry 0 for the invisible
        // placeholder object.
        rectBtnNo = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectBtnNoId);

        nullpopBG = GUI3DTextureBase.Instantiate(
            0, new Vector3(0.0f, 0.0f, 5.0f), rectBtnNo,
            textureImagePaths[rectBtnNoId[0]], baseMaterial, app.m_ScaleGUI, OnMouseDel,
            GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        nullpopBG.transform.parent = GUI.transform;
        // From here on, buttons and the curtain use the material of the placeholder's renderer
        // instead of the one just created.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive (false);

        Color currentColor1 = baseMaterial.color;

        Rect[] rectBtnNo2 = new Rect[1];
        int[] rectBtnNoId2 = new int[1];
        // Atlas entry 1 is used for the full-screen curtain behind the popup.
        rectBtnNoId2 = new int[]{ 1 };
        rectBtnNo2 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectBtnNoId2);

        CurtainDefault3D = GUI3DTextureBase.Instantiate (
            0, new Vector3 (0.0f, 0.0f, 0.0f), rectBtnNo2,
            textureImagePaths [rectBtnNoId2[0]], baseMaterial, app.m_ScaleGUI, OnMouseDel,
            GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Moves the curtain along z by the window's depth plus a tiny step, so it sits at a
        // separate depth from the window.
        CurtainDefault3D.transform.Translate (0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain();
        CurtainDefault3D.SetActive (false);

        t = new Vector3(0, 0, 0.0f);

        //ユーザ名タイトル
        string origName = "名前";
        nameTitle = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            58,
            Color.black,
            delBase,
            null);
        nameTitle.transform.position = parentPopBG.transform.position;
        float setX = 0.0f;
        // Row 9 of the 20-step grid above centre; for example, a scaled height of 1000 puts the
        // title 450 units up. The rows below use 7.5, 6, 4.5, 3, 1.5, −2 and −7 steps.
        float setY = (popBGHeight / 20.0f) * 9;
        // The small negative z puts the text just in front of the window.
        nameTitle.transform.Translate(new Vector3(setX, setY, -0.0001f));
        // Layer 2 is Unity's built-in Ignore Raycast layer, so the labels do not catch touches
        // meant for the buttons.
        nameTitle.layer = 2;
        nameTitle.transform.parent = GUI.transform;

        // The first label's material is reused by every later label, so all the text shares one
        // material.
        baseTextMaterial = nameTitle.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        //ユーザ名
        origName = String.Empty;
        nameText = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            58,
            Color.black,
            delBase,
            baseTextMaterial);
        nameText.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = (popBGHeight / 20.0f) * 7.5f;
        nameText.transform.Translate(new Vector3(setX, setY, -0.0001f));
        nameText.layer = 2;
        nameText.transform.parent = GUI.transform;

        //時間タイトル
        origName = "日付";
        timeTitle = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            58,
            Color.black,
            delBase,
            baseTextMaterial);
        timeTitle.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = (popBGHeight / 20.0f) * 6;
        timeTitle.transform.Translate(new Vector3(setX, setY, -0.0001f));
        timeTitle.layer = 2;
        timeTitle.transform.parent = GUI.transform;

        //時間
        origName = String.Empty;
        timeText = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            58,
            Color.black,
            delBase,
            baseTextMaterial);
        timeText.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = (popBGHeight / 20.0f) * 4.5f;
        timeText.transform.Translate(new Vector3(setX, setY, -0.0001f));
        timeText.layer = 2;
        timeText.transform.parent = GUI.transform;

        //コメントタイトル
        origName = "コメント";
        commentTitle = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            58,
            Color.black,
            delBase,
            baseTextMaterial);
        commentTitle.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = (popBGHeight / 20.0f) * 3;
        commentTitle.transform.Translate(new Vector3(setX, setY, -0.0001f));
        commentTitle.layer = 2;
        commentTitle.transform.parent = GUI.transform;

        //コメント
        origName = String.Empty;
        // Wraps text at 95% of the window width with font size 58; setInfo repeats this with the
        // real comment.
        origName = CommonFunc.Instance().setAutomaticCarrierReturn3D(origName, 58, (int)(popBGWidth * 0.95f));
        commentText = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            58,
            Color.black,
            delBase,
            baseTextMaterial);
        commentText.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = (popBGHeight / 20.0f) * 1.5f;
        commentText.transform.Translate(new Vector3(setX, setY, -0.0001f));
        commentText.layer = 2;
        commentText.transform.parent = GUI.transform;

        origName = "このコメントを運営に報告しますか？\nあなたの情報が\n相手に伝わることはありません";
        // Report question shown before sending; getRequestBBSReposrt hides it on success.
        explainText = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            48,
            Color.black,
            delBase,
            baseTextMaterial);
        explainText.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = -(popBGHeight / 20.0f) * 2;
        explainText.transform.Translate(new Vector3(setX, setY, -0.0001f));
        explainText.layer = 2;
        explainText.transform.parent = GUI.transform;

        origName = "このコメントを運営に報告しました\nご協力ありがとうございました";
        // Thank-you text that starts hidden and takes the question's place after a successful
        // report.
        explainText1 = GUI3DTextBase.Instantiate(
            0,
            origName,
            t,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            52,
            Color.black,
            delBase,
            baseTextMaterial);
        explainText1.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = -(popBGHeight / 20.0f) * 2;
        explainText1.transform.Translate(new Vector3(setX, setY, -0.0001f));
        explainText1.layer = 2;
        explainText1.transform.parent = GUI.transform;
        explainText1.SetActive (false);

        // The press, release and exit handlers swap each button between atlas frame 1 (pressed)
        // and frame 0 (normal). onUpAsButton is set to the wanted handler just before each button
        // is created.
        OnMouseDel.onDown = OnBtnDown;
        OnMouseDel.onUp = OnBtnUp;
        OnMouseDel.onExit = OnBtnExit;

        //-------------------------
        //Yesボタン
        //-------------------------
        OnMouseDel.onUpAsButton = OnYes;

        Rect[] rectBtnYes = new Rect[2];
        int[] rectBtnYesId = new int[2];
        // Atlas entries 2 and 3 are the normal and pressed images of the Yes button, placed a
        // quarter of the width to the right.
        rectBtnYesId = new int[]{ 2, 3 };
        rectBtnYes = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectBtnYesId);

        yesBtn = GUI3DTextureBase.Instantiate(
            0, t, rectBtnYes,
            textureImagePaths[rectBtnYesId[0]], baseMaterial, app.m_ScaleGUI, OnMouseDel);
        yesBtn.transform.position = parentPopBG.transform.position;
        setX = popBGWidth / 4;
        setY = -(popBGHeight / 20.0f) * 7;
        yesBtn.transform.Translate(new Vector3(setX, setY, -0.0001f));
        yesBtn.transform.parent = GUI.transform;

        //-------------------------
        //Noボタン
        //-------------------------
        OnMouseDel.onUpAsButton = OnNo;

        rectBtnNo2 = new Rect[2];
        int[] rectBtnNoId3 = new int[2];
        // Entries 4 and 5 form the No button, placed a quarter of the width to the left.
        rectBtnNoId3 = new int[]{ 4, 5 };
        rectBtnNo2 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectBtnNoId3);

        noBtn = GUI3DTextureBase.Instantiate(
            0, t, rectBtnNo2,
            textureImagePaths[rectBtnNoId3[0]], baseMaterial, app.m_ScaleGUI, OnMouseDel);
        noBtn.transform.position = parentPopBG.transform.position;
        setX = -popBGWidth / 4;
        setY = -(popBGHeight / 20.0f) * 7;
        noBtn.transform.Translate(new Vector3(setX, setY, -0.0001f));
        noBtn.transform.parent = GUI.transform;

        //-------------------------
        //endボタン
        //-------------------------
        OnMouseDel.onUpAsButton = OnNo;

        Rect[] rectBtnEnd = new Rect[2];
        int[] rectBtnEndId = new int[2];
        rectBtnEndId = new int[]{ 6, 7 };
        rectBtnEnd = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectBtnEndId);

        endBtn = GUI3DTextureBase.Instantiate(
            0, t, rectBtnEnd,
            textureImagePaths[rectBtnEndId[0]], baseMaterial, app.m_ScaleGUI, OnMouseDel);
        endBtn.transform.position = parentPopBG.transform.position;
        setX = 0.0f;
        setY = -(popBGHeight / 20.0f) * 7;
        endBtn.transform.Translate(new Vector3(setX, setY, -0.0001f));
        endBtn.transform.parent = GUI.transform;
        endBtn.SetActive (false);

        // Clears the handlers once all buttons are built.
        OnMouseDel.onDown = null;
        OnMouseDel.onUp = null;
        OnMouseDel.onExit = null;
        OnMouseDel.onUpAsButton = null;

        // Start height below the screen: half of the window height plus the screen height. For
        // example, a height of 1000 on a 1920-high screen gives −1460.
        initPosY = -(popBGHeight + app.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// Stores the scene and index that OnYes sends, then shows the name and time. For the three
    /// deleted states the comment is replaced by a fixed deletion notice, and any other state shows
    /// ucomment as given.
    /// </summary>
    public void setInfo(int idx, string uname, string utime, string ucomment, BBSStateKind ustate,BBSScene scene){
        string comment = string.Empty;

        sceneId = scene;
        this.idx = idx;
        nameText.GetComponent<GUI3DTextBase>().ChangeText(uname);
        timeText.GetComponent<GUI3DTextBase>().ChangeText(utime);
        if (ustate == BBSStateKind.Manager) {
            comment = "このコメントは運営により削除されました。";
        }
        else if( ustate == BBSStateKind.Owner){
            comment = "このコメントは掲示板所有者により削除されました。";
        }
        else if( ustate == BBSStateKind.Author){
            comment = "このコメントは書き込んだユーザにより削除されました。";
        }
        else{
            comment = ucomment;
        }
        // Wraps at 95% of the window width; for example, a width of 500 gives 475.
        string comUrui = CommonFunc.Instance().setAutomaticCarrierReturn3D(comment, 58, (int)(popBGWidth * 0.95f));
        commentText.GetComponent<GUI3DTextBase>().ChangeText(comUrui);
    }
        
    /// <summary>
    /// Plays the confirm sound, shows the loading indicator until the reply arrives, and sends the
    /// scene id and comment index as strings.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE ("ok");
        CommonFunc.Instance ().loadScreenIndicator (true);
        gui.ChangeTexture(0);

        AppGameData app = AppFunc.Instance().getGameData();
        AppUserData appuser = AppFunc.Instance ().getUserData ();
        CommonFunc.Instance ().debugLog ("OnYes");

        Hashtable hash = new Hashtable ();
        hash.Add("scene", ((int)sceneId).ToString());
        hash.Add("idx", idx.ToString());

        SingletonMonoBehaviour<ApiRequest>.Instance.Request ("help.report", hash, getRequestBBSReposrt, false);

    }

    /// <summary>
    /// Cancels without a request and slides the popup out.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE ("back");
        gui.ChangeTexture(0);
        Hide ();
    }

    //ボタンをタッチしたらボタン画像を変更
    public void OnBtnDown(GUI3DTextureBase gui) {
        gui.ChangeTexture(1);
    }

    //ボタンの上でタッチアップされたら画像をもとに戻す
    public void OnBtnUp(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    //上の処理を途中でキャンセルされたら、元に戻す
    public void OnBtnExit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Shows the curtain, moves the popup below the screen by initPosY and starts an upward slide.
    /// Because the move is relative, the object must start at the origin, which Update restores
    /// after each Hide.
    /// </summary>
    public void Rise() {
        CurtainDefault3D.SetActive (true);
        SetInitPosition ();
        this.gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;
        AppManager.GetAppManager ().loadMaskActive (false);
    }

    /// <summary>
    /// After Rise finishes, Update has already set moveY negative. If Hide is called while moveY is
    /// still positive, for example mid-rise, the speed is flipped to −consMoveY × GUI height × 5,
    /// so a height of 1 gives −500 per frame.
    /// </summary>
    public void Hide() {
        if (moveY > 0.0f) {
            moveY = -consMoveY * AppFunc.Instance ().getGameData ().m_screenGUIRect.height * 5;
        }
        dirAnime = -1;
        isAnime = true;
    }

    public void SetInitPosition() {
        this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }

    /// <summary>
    /// Moves by moveY every frame while animating. Direction 1 stops once the popup passes y = 0,
    /// snaps it to the origin and preloads the downward speed. Direction −1 stops at or below
    /// initPosY.
    /// </summary>
    void Update() {
        if (isAnime) {
            AppGameData app = AppFunc.Instance ().getGameData ();
            this.gameObject.transform.Translate(0.0f, moveY, 0.0f);
            switch (dirAnime) {
            case 1:
                if (moveY > 0.0f) {
                    if (this.gameObject.transform.position.y > 0.0f) {
                        this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                        moveY = -consMoveY * app.m_screenGUIRect.height * 5;
                        isAnime = false;
                    }
                }
                break;
            case -1:
                // Once fully out of view, the upward speed is reset, the GUI is torn down through
                // setActive(false) and the object returns to the origin so the next Rise starts
                // from a known place.
                if (this.gameObject.transform.position.y <= initPosY) {
                    CommonFunc.Instance ().loadScreenIndicator (false);
                    moveY = consMoveY * app.m_screenGUIRect.height;
                    isAnime = false;
                    setActive (false);
                    CurtainDefault3D.SetActive (false);
                    this.gameObject.SetActive (false);
                    this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Reply handler for the report request. It returns early if serverRequestState rejects the
    /// result. Code 0 swaps the Yes and No buttons for the end button and shows the thank-you text.
    /// Codes 1 and 2 show specific messages, and any other code shows a general report error.
    /// </summary>
    public void getRequestBBSReposrt(ApiRequest.Result result){
        CommonFunc.Instance().debugLog("RequestBBSReposrt");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState (result)) {
            return;
        }
        CommonFunc.Instance().loadScreenIndicator(false);
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            IDictionary res_data = (IDictionary)Json.Deserialize(result.text);
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestBBSReposrt ok");
            yesBtn.SetActive(false);
            noBtn.SetActive(false);
            endBtn.SetActive(true);
            explainText.SetActive(false);
            explainText1.SetActive(true);
            AppManager.GetAppManager ().loadMaskActive (false);
            AppManager.GetAppManager().loadAndServerObjActive(false);
        }
        else {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> del = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string text = string.Empty;
            switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
            case 1:
                    text = "指定したログは存在しません";
                break;
            case 2:
                    text = "すでに削除されたログです";
                break;
            default:
                    text = "通報エラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(text);
            // Closing the error window hides the error window, slides the popup out, and also runs
            // the end button's release handling.
            del.onUpAsButton = (GUI3DTextureBase g) => {
                SingletonAudio<SoundPlayer>.instance.playSE ("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                endBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(del);
            // Shows the error window with the error text and this close action.
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
