/*
 * Shows the transfer-success popup: a title, an explanation text, a curtain from the black_alpha
 * image and one end button that loads the Title scene. It can belong either to a ShortMenuMain or
 * to a UserEntryBase; each Instantiate overload parents the object under its owner, stores that
 * owner, nulls the other field and runs setInit, which leaves the object hidden. setActive(true)
 * builds the view through InitView, Rise shows the curtain and slides the popup up from below the
 * screen, and Hide slides it down until Update hides the curtain and destroys the view with
 * setActive(false).
 */
using System.Collections.Generic;
using UnityEngine;

public class TakeOverSuccess : MonoBehaviour {

    /// <summary>
    /// ポップアップクラス
    /// </summary>
    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;

    /// <summary>
    /// These start as screen fractions and setInit multiplies them by the m_screenRect size, giving
    /// popup size in screen units.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;

    // イメージ画像パスのリスト(.png)
    public string[] textureImagePaths; // Imageフォルダからの指定
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// One UV rect per path in textureImagePaths, in the same order, so a path index also selects
    /// its atlas region.
    /// </summary>
    public Rect[] rectUVs;

    // デフォルトの材質
    public Material baseMaterial;
    public Material baseTextMaterial;

    // ショートメニュー
    public ShortMenuMain parentShort { get; private set; }
    // ユーザー情報メニュー
    public UserEntryBase parentEntry;
    // 全体キャンバス
    public GameObject GUI { get; private set; }
    // タイトルオブジェクト
    public GameObject title { get; private set; }
    // 説明オブジェクト
    public GameObject explain { get; private set; }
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

    // カーテン
    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// 自分自身のコンポーネントを登録
    /// </summary>
    /// <param name="parent">Parent.</param>
    public static TakeOverSuccess Instantiate(ShortMenuMain parent)
    {
        GameObject g = new GameObject("TakeOverSuccess");
        // Parenting under the owner means the popup moves with it and is destroyed along with it.
        g.transform.parent = parent.transform;
        g.AddComponent<TakeOverSuccess>();
        g.GetComponent<TakeOverSuccess>().Init(parent);
        return g.GetComponent<TakeOverSuccess>();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="parent">Parent.</param>
    public void Init(ShortMenuMain parent)
    {
        parentShort = parent;
        parentEntry = null;
        setInit ();
    }

    public static TakeOverSuccess Instantiate(UserEntryBase parent)
    {
        GameObject g = new GameObject("TakeOverSuccess");
        g.transform.parent = parent.transform;
        g.AddComponent<TakeOverSuccess>();
        g.GetComponent<TakeOverSuccess>().Init(parent);
        return g.GetComponent<TakeOverSuccess>();
    }

    public void Init(UserEntryBase parent)
    {
        parentShort = null;
        parentEntry = parent;
        setInit ();
    }

    public void setInit()
    {
        // Both Init overloads share this: the per-frame rise step is reset to 100, the size
        // fractions are converted in place, and the object is hidden until setActive(true).
        consMoveY = 100.0f;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        AppGameData appGameData = AppFunc.Instance().getGameData();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public void OnDestroy()
    {
        // The curtain is destroyed here because it is not under the GUI root that setActive(false)
        // removes.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        Destroy (CurtainDefault3D);

        setActive(false);
    }

    /// <summary>
    /// メニューの表示設定
    /// - true → 表示の初期化
    /// - false → オブジェクトの破棄
    /// </summary>
    public void setActive(bool isActive)
    {
        // With false, the atlas, the materials, the window and the GUI tree are destroyed, so
        // every showing rebuilds the view.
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
            // After InitView drops its texture references, UnloadUnusedAssets can release the
            // source textures.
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
            "Image/GUI/Button/button_193_0",                    // 1.終了ボタン
            "Image/GUI/Button/button_193_1"                     // 2.終了ボタン
        };

        //---- テクスチャをはる ----//
        // 読み込むpathから Texture2Dを生成
        texBase = new Texture2D[textureImagePaths.Length];
        // Four slots: 0 is Image/null, 1 is black_alpha for the curtain, and 2 and 3 are the end
        // button's two images. PackTextures then packs them with 1-pixel padding into at most 4096
        // pixels per side.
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
            // Only references are dropped; the atlas already holds the pixels.
            texBase[i] = null;
        }
        System.GC.Collect();

        /// ----- ウィンドウ ----- ///
        //// 生成
        AppTextureData texData = AppFunc.Instance().getTextureData();

        // メインポップ用
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // The window is built from the shared window_008 data at popBGWidth × popBGHeight under
        // parentPopBG, with its own material matPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"],
            texData.popTexture["window_008"],
            popBGWidth, popBGHeight, 15, 1.0f,
            popBGs, texData.popRcUvs["window_008"],
            parentPopBG, appGameData.m_ScaleGUI, matPopBG,
            FilterMode.Bilinear, false,
            gui);

        // The title and explanation are placed from this position, so it must be set first.
        parentPopBG.transform.position =
            CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 7.0f));

        /// ----- Null背景の設定 ----- ///
        // Nullの画像設定
        Rect[] rectNull = new Rect[1];
        // A single zero selects atlas slot 0, the Image/null texture.
        int[] iValNull = new int[1];
        rectNull = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iValNull);
        nullpopBG = GUI3DTextureBase.Instantiate(
            0, new Vector3(0.0f, 0.0f, 7.0f),
            rectNull,
            textureImagePaths[iValNull[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        nullpopBG.transform.parent = GUI.transform;
        // The curtain and the end button use the material the null object's renderer ended up
        // with; setActive(false) destroys it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        // 座標を1枚前に移動
        position = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);

        // カーテン
        rectNull = new Rect[1];
        // Slot 1 selects black_alpha.
        iValNull = new int[]{
            1   //-> black_alpha
        };
        rectNull = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iValNull);
        // The curtain is built at the origin and, unlike the other elements, not parented to GUI,
        // so setActive(false) leaves it in place; Rise shows it and the end of the descent hides
        // it.
        CurtainDefault3D = GUI3DTextureBase.Instantiate(
            0, new Vector3(0.0f, 0.0f, 0.0f),
            rectNull,
            textureImagePaths[iValNull[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        // Moved along z to the window's depth plus 0.00001, scaled to the size getScreenCurtain
        // returns, and hidden until Rise.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);

        /// ----- タイトル ----- ///
        int fontSize = 60;
        position = new Vector3(0, 0, 0);

        //タイトルテキスト
        string titleStr = "−データ引き継ぎ成功−";
        title = GUI3DTextBase.Instantiate(
            0, titleStr,
            position,
            TextAnchor.MiddleCenter, TextAlignment.Center,
            fontSize, Color.black,
            guiText);
        title.transform.position = parentPopBG.transform.position;
        // From the window centre to its lower-left corner; the following offsets (0.5, 0.92) give
        // a net (0, 0.42 × popBGHeight), for example 336 for a height of 800.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        float tmpPosX = popBGWidth * 0.5f;
        float tmpPosY = popBGHeight * 0.92f;

        title.transform.Translate(
            new Vector3(tmpPosX, tmpPosY, 0f));

        title.layer = 15;
        title.transform.parent = GUI.transform;
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // 説明テキスト
        fontSize = 52;
        position = new Vector3(0, 0, 0);

        string expStr = "引き継ぎが完了しました。\n" +
            "この端末で続きからプレーできます。\n" +
            "また、元の端末では\n" +
            "プレーすることができませんので\n" +
            "ご注意ください。";
        // The title's text material is passed in here as the extra argument.
        explain = GUI3DTextBase.Instantiate(
            0, expStr,
            position,
            TextAnchor.UpperCenter, TextAlignment.Center,
            fontSize, Color.black,
            guiText, baseTextMaterial);
        // With an upper-center anchor the text's top sits 0.2 × popBGHeight above the window
        // centre (−0.5 + 0.7), and the five lines run down from there.
        explain.transform.position = parentPopBG.transform.position;
        explain.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.7f;

        explain.transform.Translate(
            new Vector3(tmpPosX, tmpPosY, 0f));

        explain.layer = 15;
        explain.transform.parent = GUI.transform;

        // おわるボタン追加
        gui.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        gui.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        gui.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        gui.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);

        //ボタン画像設定
        Rect[] rect = new Rect[2];
        // Indices into textureImagePaths and rectUVs: 2 and 3 are button_193_0 and button_193_1.
        int[] iVal = new int[]{
            2,  //-> button_193_0
            3   //-> button_193_1
        };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, iVal);

        endBtn = GUI3DTextureBase.Instantiate(
            0, position, rect,
            textureImagePaths[iVal[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            gui,
            GUIDefine.GUIAnchor.MiddleCenter, false);
        // Starting from (0,0,0), the two moves net to (0, −0.35 × popBGHeight), below the
        // explanation.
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

        // The start height is half the window plus half the screen below y = 0, the shown
        // position; (800 + 1920) / 2 gives −1360.
        initPosY = -(popBGHeight + appGameData.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// The indicator is shown and the Title scene is loaded directly, without a slide-out first.
    /// </summary>
    public void OnEnd(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE ("back");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().debugLog("OnIssue");

        gui.ChangeTexture(0);

        // タイトルへ戻る
        CommonFunc.Instance().changeScene("Title", true, true);
    }

    // 終了ボタン変更
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        // endBtn exists only from InitView until setActive(false) destroys the GUI tree.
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
        // The move to initPosY is relative, so the object must sit at y = 0, as the end of a
        // descent leaves it. The curtain is shown for the whole time the popup is up.
        SetInitPosition();

        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;

        // カーテン
        CurtainDefault3D.SetActive (true);

        // マスク解除
        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide()
    {
        // moveY is not negated here; the descent uses the negative speed Update stored when the
        // rise finished.
        dirAnime = -1;
        isAnime = true;
    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0f, initPosY, 0f);
    }

    void Update()
    {
        if(isAnime) {
            AppGameData appGameData = AppFunc.Instance().getGameData();

            // 移動
            gameObject.transform.Translate(0f, moveY, 0f);

            switch(dirAnime) {
                // 上に上がる
            case 1:
                // The moveY > 0 check limits the snap to the rise; at the top, moveY is preset to
                // −consMoveY × m_screenGUIRect.height × 5, which is −500 per frame for a height of
                // 1.0.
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
                // The curtain is hidden before setActive(false) destroys the view; resetting to
                // the origin lets the next Rise land at initPosY again.
                if(gameObject.transform.position.y <= initPosY) {
                    // インジケータ消去
                    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

                    // 上に上がる用に設定
                    moveY = consMoveY * appGameData.m_screenGUIRect.height;
                    isAnime = false;

                    CurtainDefault3D.SetActive (false);

                    setActive(false);

                    // ゲームオブジェクトの設定を落とす
                    gameObject.SetActive(false);

                    // 初期座標に戻しておく
                    gameObject.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
                }
                break;
            }
        }
    }
}
