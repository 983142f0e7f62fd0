/*
 * Shows the data-transfer menu as a popup that slides up from below the screen, with four image
 * buttons that hand off to other screens owned by the ShortMenuMain parent. Instantiate creates a
 * hidden object; setActive(true) builds the whole view through InitView, and Rise then starts the
 * upward slide, which Update drives one step per frame. Hide reverses the slide, and when the
 * popup passes its start height Update calls setActive(false), which destroys the atlas, the
 * materials and the GUI tree, so the next setActive(true) rebuilds everything. The confirm button
 * asks the server for a transfer code and continues in getRequestTransferCode, which either opens
 * the confirm screen or shows an error window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakeOverMenu : MonoBehaviour {

    /// <summary>
    /// ポップアップクラス
    /// </summary>
    public GameObject nullpopBG;
    /// <summary>
    /// List handed to setNinePlanePopWindow in InitView for the window's pieces; Init starts it
    /// empty.
    /// </summary>
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;

    /// <summary>
    /// These are fractions of the screen until Init multiplies them by m_screenRect width and
    /// height; after that they are the popup size in screen units, and every element is placed from
    /// them. For example, on a 1080-wide screen the width becomes about 513.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;

    // イメージ画像パスのリスト(.png)
    public string[] textureImagePaths; // Imageフォルダからの指定
    /// <summary>
    /// Slot i holds the texture loaded from textureImagePaths[i]; the slots are packed into texMain
    /// and then cleared.
    /// </summary>
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rectangles returned by PackTextures, one per path in the same order, so a path index also
    /// selects its atlas region.
    /// </summary>
    public Rect[] rectUVs;

    // デフォルトの材質
    public Material baseMaterial;
    public Material baseTextMaterial;

    // ショートメニュー
    public ShortMenuMain parentBase { get; private set; }
    // 全体キャンバス
    public GameObject GUI { get; private set; }
    // タイトルオブジェクト
    public GameObject title { get; private set; }
    // 発行ボタン
    public GameObject issueBtn { get; private set; }
    // 確認ボタン
    public GameObject confirmBtn { get; private set; }
    // 入力ボタン
    public GameObject inputBtn { get; private set; }
    // 終了ボタン
    public GameObject endBtn { get; private set; }

    // アニメーションするか
    public bool isAnime { get; private set; }
    // アニメ方向
    public int dirAnime { get; private set; }
    // 移動
    public float moveY { get; private set; }
    // 移動量
    public float consMoveY = 100.0f;
    // 初期Y位置
    public float initPosY { get; private set; }

    // 初回生成フラグ
    public bool initCreateFlag = true;

    /// <summary>
    /// 自分自身のコンポーネントを登録
    /// </summary>
    /// <param name="parent">Parent.</param>
    public static TakeOverMenu Instantiate(ShortMenuMain parent)
    {
        GameObject g = new GameObject("TakeOverMenu");
        g.AddComponent<TakeOverMenu>();
        // Init leaves the object inactive, so the returned menu stays invisible until
        // setActive(true) and Rise are called.
        g.GetComponent<TakeOverMenu>().Init(parent);
        return g.GetComponent<TakeOverMenu>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="parent">Parent.</param>
    public void Init(ShortMenuMain parent)
    {
        parentBase = parent;

        // The step is reset to 100 here whatever the inspector holds; Rise uses it as the
        // per-frame upward move.
        consMoveY = 100.0f;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        AppGameData appGameData = AppFunc.Instance().getGameData();

        // No view exists yet; InitView runs only when setActive(true) is called.
        gameObject.SetActive(false);

    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public void OnDestroy()
    {
        // The later setActive(false) call also removes the popup root, its material and the GUI
        // tree.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// メニューの表示設定
    /// - true → 表示の初期化
    /// - false → オブジェクトの破棄
    /// </summary>
    public void setActive(bool isActive)
    {
        // With false, every resource InitView created is destroyed after hiding, so the menu holds
        // no view until shown again and each showing rebuilds it from scratch.
        gameObject.SetActive(isActive);

        // 切替え
        if (!isActive) {
            // 使い終わったら破棄
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
        }else {
            // InitView drops its references to the Resources textures after packing, so
            // UnloadUnusedAssets can then release them.
            InitView();

            // 不必要なアセットには破棄を
            Resources.UnloadUnusedAssets();

            // インジケータ初期化
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    //----- GUI設定 -----//
    public void InitView()
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> guiText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 position = new Vector3(0, 0, 0);

        // Every view object is placed under this root, so setActive(false) can remove the tree
        // with one Destroy.
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;

        // ポップアップ生成
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        //----  画像パス設定  ----//
        textureImagePaths = new string[]{
            "Image/null", // null
            "Image/black_alpha",                                // 0. 背景（暗い背景）
            "Image/GUI/Button/button_195_0",                    // 1.発行ボタン
            "Image/GUI/Button/button_195_1",
            "Image/GUI/Button/button_196_0",                    // 2.確認ボタン
            "Image/GUI/Button/button_196_1",
            "Image/GUI/Button/button_197_0",                    // 3.入力ボタン
            "Image/GUI/Button/button_197_1",
            "Image/GUI/Button/button_193_0",                    // 4.終了ボタン
            "Image/GUI/Button/button_193_1"
        };

        //---- テクスチャをはる ----//
        // 読み込むpathから Texture2Dを生成
        texBase = new Texture2D[textureImagePaths.Length];
        // PackTextures then merges all slots into texMain with 1-pixel padding and at most 4096
        // pixels per side, returning one rect per slot in the same order.
        for(int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        // テクスチャーを作っていく
        texMain = new Texture2D(0, 0);

        // Texture2Dから大きなTexture2Dを作成
        // return Rect array -> uv
        rectUVs =  texMain.PackTextures(texBase, 1, 4096, false);

        // 3Dテクスチャ用材質を構築
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));

        // 大きなTexture2Dをメインに貼る
        baseMaterial.mainTexture = texMain;

        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //---- 一度Resoucesから呼び出したTexture2Dは破棄する ----//
        for(int i = 0; i < textureImagePaths.Length; i++) {
            // Only the references are dropped; the atlas already holds the pixels.
            texBase[i] = null;
        }
        System.GC.Collect();

        /// ----- ウィンドウ ----- ///
        //// 生成
        AppTextureData texData = AppFunc.Instance().getTextureData();

        // メインポップ用
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // Builds the window from the shared window_008 texture data at popBGWidth × popBGHeight
        // under parentPopBG, using its own material matPopBG, which setActive(false) destroys
        // separately from the atlas material.
        CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"],
            texData.popTexture["window_008"],
            popBGWidth, popBGHeight, 15, 1.0f,
            popBGs, texData.popRcUvs["window_008"],
            parentPopBG, appGameData.m_ScaleGUI, matPopBG,
            FilterMode.Bilinear, false,
            gui);

        // The title is later placed from this position, so the window must be positioned before
        // it.
        parentPopBG.transform.position =
            CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

        /// ----- Null背景の設定 ----- ///
        // Nullの画像設定
        Rect[] rectNull = new Rect[1];
        // A new int array holds a single zero, so this selects atlas slot 0, the Image/null
        // texture.
        int[] iValNull = new int[1];
        rectNull = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iValNull);
        nullpopBG = GUI3DTextureBase.Instantiate(
                0, new Vector3(0.0f, 0.0f, 5.0f),
                rectNull,
                textureImagePaths[iValNull[0]],
                baseMaterial,
                appGameData.m_ScaleGUI,
                gui,
                GUIDefine.GUIAnchor.MiddleCenter, false);
        nullpopBG.transform.parent = GUI.transform;
        // From here on, the title and buttons use the material that the null object's renderer
        // ended up with rather than the freshly created one; setActive(false) destroys this shared
        // material.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // It is hidden at once; here it only supplies the material above.
        nullpopBG.SetActive(false);

        // 座標を1枚前に移動
        position = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);

        /// ----- タイトル ----- ///
        int fontSize = 60;
        position = new Vector3(0, 0, 0);

        //タイトルテキスト
        string titleStr = "−データ引き継ぎ−";
        title = GUI3DTextBase.Instantiate(
            0, titleStr,
            position,
            TextAnchor.MiddleCenter, TextAlignment.Center,
            fontSize, Color.black,
            guiText);
        title.transform.position = parentPopBG.transform.position;
        // The title moves from the window centre to its lower-left corner, with a slightly lower z
        // than the window, so the following offsets are fractions measured from that corner.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        // x 0.5 centres the title horizontally and y 0.92 puts it near the top: with popBGHeight
        // 800 it sits 736 above the bottom edge, 336 above the centre.
        float tmpPosX = popBGWidth * 0.5f;
        float tmpPosY = popBGHeight * 0.92f;

        title.transform.Translate(
            new Vector3(tmpPosX, tmpPosY, 0f));

        title.layer = 15;
        title.transform.parent = GUI.transform;
        // Kept so setActive(false) can destroy the title's text material.
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // One handler set serves all four buttons: pressing switches to texture 1, while releasing
        // or leaving switches back to 0. Only onUpAsButton changes between buttons, so each
        // assignment has to come before the Instantiate call it belongs to.
        gui.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        gui.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        gui.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        gui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnIssue);

        // 発行ボタン追加
        //ボタン画像設定
        Rect[] rect = new Rect[2];
        // These are indices into textureImagePaths and rectUVs, not the numbers in the path
        // comments: 2 and 3 are button_195_0 and button_195_1.
        int[] iVal = new int[]{
            2,  //-> button_195_0
            3   //-> button_195_1
        };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iVal);

        issueBtn = GUI3DTextureBase.Instantiate(
            0, position, rect,
            textureImagePaths[iVal[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        // Buttons start at position (0,0,0), not at the window; the two Translate calls give a net
        // offset along the object's axes of (0, 0.3 × popBGHeight), for example 240 for a height
        // of 800.
        issueBtn.transform.Translate(
            new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0f));

        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.8f;

        issueBtn.transform.Translate(tmpPosX, tmpPosY, 0f);

        issueBtn.layer = 15;
        issueBtn.transform.parent = GUI.transform;


        // 確認コードボタン追加
        //ボタン画像設定
        gui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnConfirm);
        rect = new Rect[2];
        iVal = new int[]{
            4,  //-> button_196_0
            5   //-> button_196_1
        };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iVal);

        confirmBtn = GUI3DTextureBase.Instantiate(
            0, position, rect,
            textureImagePaths[iVal[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        // Net offset of 0.1 × popBGHeight (−0.5 + 0.6).
        confirmBtn.transform.Translate(
            new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0f));

        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.6f;

        confirmBtn.transform.Translate(tmpPosX, tmpPosY, 0f);

        confirmBtn.layer = 15;
        confirmBtn.transform.parent = GUI.transform;

        // コード入力ボタン追加
        //ボタン画像設定
        gui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnInput);
        rect = new Rect[2];
        iVal = new int[]{
            6,  //-> button_197_0
            7   //-> button_197_1
        };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iVal);

        inputBtn = GUI3DTextureBase.Instantiate(
            0, position, rect,
            textureImagePaths[iVal[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        // Net offset of −0.1 × popBGHeight (−0.5 + 0.4).
        inputBtn.transform.Translate(
            new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0f));

        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.4f;

        inputBtn.transform.Translate(tmpPosX, tmpPosY, 0f);

        inputBtn.layer = 15;
        inputBtn.transform.parent = GUI.transform;

        // おわるボタン追加
        //ボタン画像設定
        gui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);
        rect = new Rect[2];
        iVal = new int[]{
            8,  //-> button_193_0
            9   //-> button_193_1
        };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iVal);

        endBtn = GUI3DTextureBase.Instantiate(
            0, position, rect,
            textureImagePaths[iVal[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        // Net offset of −0.35 × popBGHeight, the lowest button.
        endBtn.transform.Translate(
            new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0f));

        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.15f;
        endBtn.transform.Translate(
            new Vector3(tmpPosX, tmpPosY, 0f));

        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 15;

        gui.onDown = null;
        gui.onUp = null;
        gui.onExit = null;
        gui.onUpAsButton = null;

        // The start height is half the window height plus half the screen height below y = 0,
        // where the popup rests when shown. For example, (800 + 1920) / 2 gives −1360.
        initPosY = -(popBGHeight + appGameData.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// The indicator is turned on, this menu starts sliding down, and takeOverIssueConfirm is shown
    /// and raised at the same time; the descent branch in Update clears the indicator when it
    /// finishes.
    /// </summary>
    public void OnIssue(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE ("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().debugLog("OnIssue");

        gui.ChangeTexture(0);

        Hide();

        parentBase.takeOverIssueConfirm.setActive(true);
        parentBase.takeOverIssueConfirm.Rise();
    }

    /// <summary>
    /// The menu is not hidden here. The request is sent with an empty parameter table, and
    /// getRequestTransferCode decides between moving on and showing an error.
    /// </summary>
    public void OnConfirm(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE ("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().debugLog("OnConfirm");

        gui.ChangeTexture(0);

        // 引継ぎコードをAPIから取得
        Hashtable hash = new Hashtable();
        SingletonMonoBehaviour<ApiRequest>.Instance.Request ("user.get_transfer_code", hash, getRequestTransferCode, false);
    }

    /// <summary>
    /// Same as OnIssue, but setInfo is also called on takeOverInput before it rises.
    /// </summary>
    public void OnInput(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE ("tap");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().debugLog("OnInput");

        gui.ChangeTexture(0);

        Hide();

        parentBase.takeOverInput.setActive(true);
        parentBase.takeOverInput.setInfo();
        parentBase.takeOverInput.Rise();
    }

    /// <summary>
    /// No indicator is shown; the menu slides away while parentBase.MENU is reactivated straight
    /// away.
    /// </summary>
    public void OnEnd(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE ("back");

        gui.ChangeTexture(0);

        // ショートメニューに戻る
        Hide();

        parentBase.MENU.SetActive(true);
    }

    // 終了ボタン変更
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        // endBtn exists only while a view is built, from InitView until setActive(false) destroys
        // the GUI tree.
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    //--- テクスチャ変更 ---//
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    //--- アニメーション ---//
    public void Rise()
    {
        // SetInitPosition moves the object relative to where it is, so it relies on the object
        // sitting at y = 0, where Update leaves it after a descent. moveY then climbs 100 per
        // frame, with no scaling by frame time.
        SetInitPosition();

        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;

        // マスク解除
        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide()
    {
        // Direction −1 sends Update into the descent branch; if moveY is still positive because
        // Hide was called mid-rise, it is negated so the popup reverses.
        dirAnime = -1;
        isAnime = true;
        if (moveY > 0) moveY = -moveY;
    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0f, initPosY, 0f);
    }

    void Update()
    {
        // Each frame the object moves by moveY along its own y axis; the switch only decides when
        // to stop.
        if(isAnime) {
            AppGameData appGameData = AppFunc.Instance().getGameData();

            // 移動
            gameObject.transform.Translate(0f, moveY, 0f);

            switch(dirAnime) {
                // 上に上がる
            case 1:
                // The moveY > 0 check limits the snap to the rise. Once above 0, the popup is
                // pinned at the origin and moveY is preset for the next Hide to −consMoveY ×
                // m_screenGUIRect.height × 5; with a height of 1.0 that is −500 per frame.
                if(moveY > 0) {
                    if(gameObject.transform.position.y > 0.0f) {
                        gameObject.transform.position = new Vector3(0f, 0.0f, 0f);
                        moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5.0f;
                        isAnime = false;
                    }
                }
                break;
                // 下に下がる
            case -1:
                // The descent ends at or below the start height: the indicator is cleared, moveY
                // is set positive, and setActive(false) destroys the view. Resetting to the origin
                // lets the next Rise land at initPosY again.
                if(gameObject.transform.position.y <= initPosY) {
                    // インジケータ消去
                    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

                    // 上に上がる用に設定
                    moveY = consMoveY * appGameData.m_screenGUIRect.height;
                    isAnime = false;

                    setActive(false);

                    // ゲームオブジェクトの設定を落とす
                    gameObject.SetActive(false);

                    // 初期座標に戻しておく
                    gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                }
                break;
            }
        }
    }

    public void getRequestTransferCode(ApiRequest.Result result)
    {
        CommonFunc.Instance ().debugLog("RequestTransferCode");

        // 通信成功したかどうかをチェックする
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState (result)) {
            return;
        }

        // Result code 0 counts as success. The JSON must contain id, code and expiry_dttm; id goes
        // through int.Parse, so non-numeric or out-of-range text throws. The values go to
        // takeOverConfirm, which rises while this menu slides down.
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            AppManager appManager = AppManager.GetAppManager ();
            appManager.loadAndServerObjActive (false);

            IDictionary res = (IDictionary)MiniJSON.Json.Deserialize (result.text);
            int transfer_code_id = int.Parse (res ["id"].ToString ());
            string transfer_code = res ["code"].ToString ();
            string expiry_dttm = res ["expiry_dttm"].ToString ();

            CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
            Hide ();
            parentBase.takeOverConfirm.setActive (true);
            parentBase.takeOverConfirm.setInfo (transfer_code_id, transfer_code, expiry_dttm);
            parentBase.takeOverConfirm.Rise ();
        } else {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explain = string.Empty;

            // Code 1 means no code has been issued yet; any other non-zero code gets the generic
            // error text.
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
            case 1:
                explain = "コードがまだ発行されていません";
                break;
            default:
                explain = "コードエラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            // The error window's yes button closes it and runs OnEnd with the end button, which
            // slides this menu away and returns to the short menu.
            gui.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE ("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                OnEnd(endBtn.GetComponent<GUI3DTextureBase>());
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(gui);
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
