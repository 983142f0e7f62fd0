/*
 * Shows a slide-in confirmation pop-up that, once accepted, deletes locally stored game data and
 * returns to the Title scene. The image variant also deletes downloaded image folders. A static
 * Instantiate attaches the component under either a ShortMenuMain or a TitleBase parent and leaves
 * it inactive. setActive(true) builds the window, texts and two buttons, setInfo fills in the
 * wording for the chosen kind, and Rise slides the window up from below the screen. Update drives
 * the slide animation and, after OnYes sets resetFlag, a 30-frame wait before the deletions and
 * scene change; when a hide slide finishes, setActive(false) destroys everything InitView built.
 */
using System.Collections.Generic;
using System;



using System.Net.Cache;
using System.Xml.Serialization;
using System.Net.NetworkInformation;


using UnityEngine;

public class DataReDownloadConfirm : MonoBehaviour {
    /// <summary>
    /// Number of frames Update waits after OnYes before deleting; the deletion runs on the 31st
    /// frame, when countNum first exceeds 30.
    /// </summary>
    public const int intarvalCnt = 30;

    private ShortMenuMain _parentShort;
    public ShortMenuMain parentShort { get { return _parentShort; } private set { _parentShort = value; } }
    private GameObject _GUI;
    public GameObject GUI { get { return _GUI; } private set { _GUI = value; } }

    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;

    public Material matPopBG;

    /// <summary>
    /// These start as fractions of the screen size until setInit multiplies them in place by
    /// m_screenRect; a 1000-wide screen gives a width of 675.35. Each call would multiply again,
    /// and each Instantiate path calls setInit once.
    /// </summary>
    public float popBGWidth = 0.67535f;
    public float popBGHeight = 0.72291f;

    private GameObject _title;
    public GameObject title { get { return _title; } private set { _title = value; } }
    private GameObject _explain0;
    public GameObject explain0 { get { return _explain0; } private set { _explain0 = value; } }
    private GameObject _explain1;
    public GameObject explain1 { get { return _explain1; } private set { _explain1 = value; } }
    private GameObject _yesBtn;
    public GameObject yesBtn { get { return _yesBtn; } private set { _yesBtn = value; } }
    private GameObject _noBtn;
    public GameObject noBtn { get { return _noBtn; } private set { _noBtn = value; } }

    public bool initCreateFlag = true;

    public TitleBase parentTitle;

    /// <summary>
    /// True while Update moves the pop-up each frame; dirAnime 1 means rising and -1 means hiding.
    /// </summary>
    public bool isAnime { get; private set; }

    private int _dirAnime;
    public int dirAnime { get { return _dirAnime; } private set { _dirAnime = value; } }
    private float _moveY;
    public float moveY { get { return _moveY; } private set { _moveY = value; } }

    /// <summary>
    /// Per-frame rise step, set to 100 by setInit; Hide and the end of each animation replace moveY
    /// with screen-scaled values instead.
    /// </summary>
    public float consMoveY;

    /// <summary>
    /// Offset that puts the window fully below the screen. InitView sets it at its end, so it stays
    /// 0 until the view is built.
    /// </summary>
    private float _initPosY;
    public float initPosY { get { return _initPosY; } private set { _initPosY = value; } }

    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    public int id;
    public string code;
    public string dttm;

    /// <summary>
    /// Set by OnYes; while it is set, Update counts frames in countNum and then performs the
    /// deletion for kind.
    /// </summary>
    public bool resetFlag;
    public int countNum;
    /// <summary>
    /// In setInfo, 0 selects the game-data wording and any other value the image wording; Update
    /// deletes the image folders only when kind is exactly 1.
    /// </summary>
    public int kind;


    /// <summary>
    /// Creates a named child under the menu, attaches this component and runs Init, returning the
    /// component with its object already inactive.
    /// </summary>
    public static DataReDownloadConfirm Instantiate(ShortMenuMain parent) {
        GameObject obj = new GameObject("DataReDownloadConfirm");
        obj.transform.parent = parent.transform;
        obj.AddComponent<DataReDownloadConfirm>();
        obj.GetComponent<DataReDownloadConfirm>().Init(parent);

        return obj.GetComponent<DataReDownloadConfirm>();
    }
    /// <summary>
    /// Records the menu as owner and clears parentTitle, so OnNo knows there is a settings menu to
    /// reactivate.
    /// </summary>
    public void Init(ShortMenuMain parent) {
        parentShort = parent;
        parentTitle = null;

        setInit();
    }

    /// <summary>
    /// Same as the ShortMenuMain overload, but parented under a title screen.
    /// </summary>
    public static DataReDownloadConfirm Instantiate(TitleBase parent) {
        GameObject obj = new GameObject("DataReDownloadConfirm");
        obj.transform.parent = parent.transform;
        obj.AddComponent<DataReDownloadConfirm>();
        obj.GetComponent<DataReDownloadConfirm>().Init(parent);

        return obj.GetComponent<DataReDownloadConfirm>();
    }

    /// <summary>
    /// Clears parentShort so OnNo skips restoring the short menu's settings.
    /// </summary>
    public void Init(TitleBase parent) {
        parentShort = null;
        parentTitle = parent;

        setInit();
    }

    /// <summary>
    /// Only sizes the window and resets state; no GUI exists until setActive(true) calls InitView.
    /// </summary>
    public void setInit() {
        consMoveY = 100.0f;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();

        AppGameData gm = AppFunc.Instance().getGameData();

        // Deactivated at once, so the pop-up stays hidden and Update does not run until it is
        // shown.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases the packed texture and generated materials, then runs setActive(false) to drop the
    /// window objects as well.
    /// </summary>
    public void OnDestroy() {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }

    /// <summary>
    /// The two branches own the GUI lifetime: true rebuilds every object through InitView and false
    /// destroys them, so each show gets a freshly built window.
    /// </summary>
    public void setActive(bool isActive) {
        gameObject.SetActive(isActive);

        if (!isActive) {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
        }
        else {
            InitView();


            // Runs after InitView has dropped its references to the loaded source textures, whose
            // pixels now live only in the packed atlas, so they can be unloaded.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

#region Init
    /// <summary>
    /// Builds in a fixed order: pack the button images into one atlas, create the nine-slice
    /// background, then place the title, two texts and the Yes/No buttons under GUI, each offset by
    /// fractions of the window size.
    /// </summary>
    public void InitView() {
        AppGameData appGame = AppFunc.Instance().getGameData();
        AppUserData appUser = AppFunc.Instance().getUserData();

        var listenr = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        var listenrGUI = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 initPos = new Vector3(0.0f, 0.0f, 0.0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = gameObject.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        resetFlag = false;
        countNum = 0;

        initCreateFlag = false;

        // The indices here double as atlas slots below: 0 for the hidden placeholder, 2/3 and 4/5
        // as the normal/pressed frames of the two buttons.
        textureImagePaths = new string[]{
			#region 0
			"Image/null"				,//0
			"Image/black_alpha"			,//1 
			//button_022
			"Image/GUI/Button/button_022_0"		,//2
			"Image/GUI/Button/button_022_1"		,//3
			//button_023														
			"Image/GUI/Button/button_023_0"		,//4
			"Image/GUI/Button/button_023_1"		,//5
            #endregion
		};

        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        // PackTextures returns one UV rectangle per source in array order (1 pixel padding, 4096
        // limit), so rectUVs[i] matches textureImagePaths[i].
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Dropping the references lets the source textures be released, since the atlas now holds
        // their pixels.
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData appTex = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        CommonFunc.Instance().setNinePlanePopWindow(appTex.popPath["window_008"], appTex.popTexture["window_008"],
                                                popBGWidth, popBGHeight,
                                                15, 1.0f,
                                                popBGs, appTex.popRcUvs["window_008"],
                                                parentPopBG, appGame.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, listenrGUI);

        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 7.0f));

        Rect[] rect = new Rect[1];
        int[] num = new int[1];
        // num starts as {0}, so this picks the UV rect of the first path for the placeholder
        // sprite.
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 7.0f),
                                                rect, textureImagePaths[num[0]],
                                                baseMaterial, appGame.m_ScaleGUI, listenrGUI, GUIDefine.GUIAnchor.MiddleCenter, false);

        nullpopBG.transform.parent = GUI.transform;

        // From here on, baseMaterial is the placeholder renderer's material; the buttons below
        // receive this one, and setActive destroys it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        nullpopBG.SetActive(false);

        Vector3 initPosTitle = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);

        ///////////////////////////////////////////////
        //title
        ///////////////////////////////////////////////
        string txt;

        int txtSize = 60;
        initPosTitle = new Vector3(0.0f, 0.0f, 0.0f);
        txt = "";

        // Created with empty text, which setInfo never fills; its material becomes
        // baseTextMaterial, shared by both explanation texts.
        title = GUI3DTextBase.Instantiate(0, txt,
                                            initPosTitle, TextAnchor.MiddleCenter, TextAlignment.Center,
                                            txtSize, Color.black, listenr);
        title.transform.position = parentPopBG.transform.position;
        // Moves from the window centre to its lower-left corner, 0.0001 lower in z, so the next
        // Translate works in fractions of the size. The title lands at 92% height, 303.6 above
        // centre for a 722.91-high window.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        float posXTitle, posYTitle;

        posXTitle = popBGWidth * (0.50f);
        posYTitle = popBGHeight * (0.92f);
        title.transform.Translate(new Vector3(posXTitle, posYTitle, 0.0f));
        title.layer = 15;
        title.transform.parent = GUI.transform;

        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        ///////////////////////////////////////////////
        //Explanation1
        ///////////////////////////////////////////////
        txtSize = 58;

        initPosTitle = new Vector3(0.0f, 0.0f, 0.0f);
        // Placeholder wording; setInfo replaces it with the kind-specific text.
        txt = "データ削除後にタイトルに戻り、\nデータを再ダウンロードします。\nよろしいですか？";

        explain0 = GUI3DTextBase.Instantiate(0, txt,
                                            initPosTitle, TextAnchor.UpperCenter, TextAlignment.Center,
                                            txtSize, Color.black, listenr, baseTextMaterial);
        explain0.transform.position = parentPopBG.transform.position;
        explain0.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        float posXDate, posYDate;

        posXDate = popBGWidth * (0.50f);
        posYDate = popBGHeight * (0.80f);
        explain0.transform.Translate(new Vector3(posXDate, posYDate, 0.0f));
        explain0.layer = 15;
        explain0.transform.parent = GUI.transform;

        ///////////////////////////////////////////////
        //Explanation2
        ///////////////////////////////////////////////
        txtSize = 58;

        initPosTitle = new Vector3(0.0f, 0.0f, 0.0f);
        txt = "※データ破損時に使用してください";

        explain1 = GUI3DTextBase.Instantiate(0, txt,
                                            initPosTitle, TextAnchor.UpperCenter, TextAlignment.Center,
                                            txtSize, Color.black, listenr, baseTextMaterial);
        explain1.transform.position = parentPopBG.transform.position;
        explain1.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        posXDate = popBGWidth * (0.50f);
        posYDate = popBGHeight * (0.40f);
        explain1.transform.Translate(new Vector3(posXDate, posYDate, 0.0f));
        explain1.layer = 15;

        // Touching renderer.material creates a per-object material copy, so the red tint does not
        // reach the title and explain0 that share baseTextMaterial.
        explain1.renderer.material.color = Color.red;
        explain1.transform.parent = GUI.transform;

        // One listener object serves both buttons. The down, up and exit handlers swap the pressed
        // frame, onUpAsButton switches from OnYes to OnNo between the two creations, and then
        // every handler is cleared.
        listenrGUI.onDown = OnBtnDown;
        listenrGUI.onUp = OnBtnUp;
        listenrGUI.onExit = OnBtnExit;
        listenrGUI.onUpAsButton = OnYes;
        rect = new Rect[2];
        num = new int[2] { 2, 3 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        // Unlike the texts, the buttons start at initPos, the world origin, rather than at the
        // window position, before the corner offset is applied.
        yesBtn = GUI3DTextureBase.Instantiate(0, initPos, rect, textureImagePaths[num[0]],
                                                baseMaterial, appGame.m_ScaleGUI, listenrGUI, GUIDefine.GUIAnchor.MiddleCenter, false);

        yesBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));

        // Yes sits at three quarters of the width and 15% of the height: for a 675.35×722.91
        // window that is 168.84 right and 253.02 down from the origin; No mirrors it at one
        // quarter.
        float posXYes = popBGWidth * (3.0f / 4.0f);
        float posYYes = popBGHeight * (0.15f);
        yesBtn.transform.Translate(new Vector3(posXYes, posYYes, 0.0f));
        yesBtn.transform.parent = GUI.transform;
        yesBtn.layer = 15;


        listenrGUI.onUpAsButton = OnNo;
        rect = new Rect[2];
        num = new int[2] { 4, 5 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        noBtn = GUI3DTextureBase.Instantiate(0, initPos, rect, textureImagePaths[num[0]],
                                                baseMaterial, appGame.m_ScaleGUI, listenrGUI, GUIDefine.GUIAnchor.MiddleCenter, false);

        noBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
        float posXNo = popBGWidth * (1.0f / 4.0f);
        float posYNo = popBGHeight * (0.15f);
        noBtn.transform.Translate(new Vector3(posXNo, posYNo, 0.0f));
        noBtn.transform.parent = GUI.transform;
        noBtn.layer = 15;

        listenrGUI.onDown = null;
        listenrGUI.onUp = null;
        listenrGUI.onExit = null;
        listenrGUI.onUpAsButton = null;

        // A 722.91-high window on a 1000-high screen gives -861.455.
        initPosY = -(popBGHeight + appGame.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// Must follow setActive(true), because explain0 and explain1 exist only after InitView.
    /// </summary>
    public void setInfo(int kind) {
        string kindStr = string.Empty;
        this.kind = kind;

        if (kind == 0) {
            kindStr = "データ削除後にタイトルに戻り、\nゲームデータを再ダウンロードします。\nよろしいですか？";
            explain1.GetComponent<GUI3DTextBase>().ChangeText("※データ破損時に使用してください");
        }
        else {
            kindStr = "データ削除後にタイトルに戻り、\n画像データを再ダウンロードします。\nよろしいですか？";
            explain1.GetComponent<GUI3DTextBase>().ChangeText("※データ破損時に使用してください \n（Wi-fi環境でのダウンロードを推奨します）");
        }

        explain0.GetComponent<GUI3DTextBase>().ChangeText(kindStr);
    }

    /// <summary>
    /// Only starts the reset: it shows the loading objects and indicator, and Update does the
    /// deletion 30 frames later; the pop-up itself is not hidden.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        AppManager.GetAppManager().loadAndServerObjActive(true);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        resetFlag = true;
    }

    /// <summary>
    /// Update turns this indicator off when the hide slide reaches initPosY.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().debugLog("OnConfirm");
        gui.ChangeTexture(0);
        AppGameData gm = AppFunc.Instance().getGameData();
        Hide();
        // Only a pop-up made through the ShortMenuMain overload has a settings menu to restore;
        // with a TitleBase parent, parentShort is null.
        if (parentShort != null) {
            parentShort.shortMenuSetting.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces a button's mouse handlers for callers that need other behaviour; it can be used
    /// only after InitView has created the button.
    /// </summary>
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
        noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// Frame 1 is the second rect of the button's pair (atlas slot 3 or 5), the pressed look; up
    /// and exit restore frame 0.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui) {
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Rise then climbs consMoveY per frame until y passes 0.
    /// </summary>
    public void Rise() {
        SetInitPosition();
        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// A positive moveY means the rise is still running, so it is reversed to the downward step;
    /// after a finished rise, Update has already stored that step.
    /// </summary>
    public void Hide() {
        if (moveY > 0.0f) {
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        dirAnime = -1;
        isAnime = true;
    }

    /// <summary>
    /// Translate is relative, so this lands at initPosY only when the object starts at y 0, which
    /// is why the hide path resets it to the origin.
    /// </summary>
    public void SetInitPosition() {
        gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }
    #endregion

    /// <summary>
    /// Runs only while the object is active, and handles the delayed deletion and the slide
    /// animation independently.
    /// </summary>
    void Update() {
        if (resetFlag){
            countNum++;

            // countNum reaches 31 on the 31st frame after OnYes, so the work runs once and both
            // counters are reset.
            if (countNum > intarvalCnt){
                resetFlag = false;
                countNum = 0;
                string expTxt = "ゲーム内データを削除しました";

                // Both kinds delete these two version files; kind 1 also clears downloaded folders
                // and the revision file under slots 0 and 1.
                CommonFunc.Instance().fileDelete("MasterVer", 0, false);
                CommonFunc.Instance().fileDelete("ConstVer", 0, false);

                if (kind == 1){
                    expTxt = "画像データを削除しました";

                    CommonFunc.Instance().FolderDelete("data", 0);
                    CommonFunc.Instance().FolderDelete("AssetBundle", 0);
                    CommonFunc.Instance().FolderDelete("Texture", 0);
                    CommonFunc.Instance().FolderDelete("AssetBundle", 1);
                    CommonFunc.Instance().FolderDelete("Texture", 1);

                    CommonFunc.Instance().fileDelete("appRevision", 0, false);
                    CommonFunc.Instance().fileDelete("appRevision", 1, false);
                }

                SingletonAudio<SoundPlayer>.instance.playSE("ok");
                AppManager.GetAppManager().miniMesWnd.ChangeExplain(expTxt);
                AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
                AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
                // OnYes's loading objects are hidden first: Title never hides them, and their
                // backing would take its taps. The scene change back to the title is what starts
                // the new download.
                AppManager.GetAppManager().loadAndServerObjActive(false);
                CommonFunc.Instance().changeScene("Title", true, true);
            }
        }

        if (isAnime) {
            AppGameData appGame = AppFunc.Instance().getGameData();

            // moveY is applied before the end checks, so the last step can overshoot; each branch
            // then snaps or stops once the limit is crossed.
            gameObject.transform.Translate(0.0f, moveY, 0.0f);

            switch (dirAnime) {
                case 1:
                    if (moveY > 0.0f) {
                        // Crossing y 0 snaps the window to the origin, its resting position.
                        if (gameObject.transform.position.y > 0.0f) {
                            gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                            // Stored ahead of time as the speed for the next Hide; Hide sets the
                            // same step itself when the rise is cut short.
                            moveY = -consMoveY * appGame.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }
                    break;
                case -1:
                    // Reaching initPosY ends the hide. The indicator goes off, moveY gets a
                    // positive screen-scaled step, the GUI is destroyed, and the object returns to
                    // the origin so the next Rise starts from a known position.
                    if (gameObject.transform.position.y <= initPosY) {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = consMoveY * appGame.m_screenGUIRect.height;
                        isAnime = false;

                        setActive(false);
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    break;
            }
        }
    }

}
