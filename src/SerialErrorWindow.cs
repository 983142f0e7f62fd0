/// <summary>
/// 
/// シリアルエラー
/// 
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a serial-code input error popup that slides up from below the screen and back down again.
/// Instantiate attaches the component to a new child object of a myHomeBase and runs Init, which
/// scales the size fractions to pixels and leaves the window inactive. setActive(true) builds the
/// whole view (atlas, nine-plane window, curtain, texts, close button), and setActive(false)
/// destroys it again, so setInfo and Rise only work after setActive(true). Rise and Hide set the
/// direction and speed, Update moves the object each frame until it reaches its target, and the
/// close handler slides the window out and shows the parent's serial list window again.
/// </summary>
public class SerialErrorWindow : MonoBehaviour
{

    //エラーウィンドウのサイズ
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;


    //タイトル
    public GameObject nullpopBG;//画面に空を操作させないよう
    public List<GameObject> popBGs;//ポップアップの背景
    public GameObject parentPopBG;
    public Material matPopBG;
    public float consMoveY;
    /// <summary>
    /// Index order matters: 0 is the invisible input-blocking board, 1 is the dimming curtain, and
    /// 2 and 3 are the button's normal and pressed images, which match ChangeTexture(0) and
    /// ChangeTexture(1).
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    public SerialCampaign info;

    public myHomeBase parentBase { get; private set; }//親クラス
    public GameObject GUI { get; private set; }
    public GameObject endBtn { get; private set; }//閉じるボタン
    public GameObject title { get; private set; }
    public GameObject explainText0 { get; private set; }
    public GameObject explainText1 { get; private set; }

    public bool isAnime { get; private set; }
    /// <summary>
    /// 1 means the window is rising into view, -1 means it is sliding out; Update checks only these
    /// two values.
    /// </summary>
    public int dirAnime { get; private set; }
    /// <summary>
    /// Distance moved on every Update frame while isAnime is set; its sign is the direction of
    /// travel.
    /// </summary>
    public float moveY { get; private set; }
    /// <summary>
    /// Y offset that puts the window's top edge just below the screen's bottom edge, set at the end
    /// of InitView.
    /// </summary>
    public float initPosY { get; private set; }

    public GameObject CurtainDefault3D { get; private set; }

    //初回作成フラグ
    public bool initCreateFlag = true;

    //インスタンス
    public static SerialErrorWindow Instantiate(myHomeBase parent)
    {
        GameObject instance = new GameObject("SerialErrorWindow");

        instance.transform.parent = parent.transform;
        instance.AddComponent<SerialErrorWindow>();
        instance.GetComponent<SerialErrorWindow>().Init(parent);
        // Init has already deactivated the object, so nothing is drawn until setActive(true) and
        // Rise are called.
        return instance.GetComponent<SerialErrorWindow>();
    }

    //初期化
    public void Init(myHomeBase parent)
    {
        parentBase = parent;
        consMoveY = 100.0f;
        // Example: with a screen width of 1000, popBGWidth becomes 475.35.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        AppGameData appData = AppFunc.Instance().getGameData();
        info = new SerialCampaign();
        gameObject.SetActive(false);
    }

    //削除
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        // Also destroys the GUI objects, because setActive(false) frees the whole view.
        setActive(false);
    }

    //アクティブ
    public void setActive(bool isActive)
    {
        // Deactivating happens before the destroys, and activating happens before InitView, so the
        // view is built while the object is active.
        gameObject.SetActive(isActive);
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            // Destroying these roots also removes their child objects, so the next setActive(true)
            // can rebuild everything from the start.
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
        }
        else
        {
            InitView();
            // The source textures were packed into texMain and their references cleared in
            // InitView, so they can be unloaded here.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    //描画初期化
    public void InitView()
    {
        // アプリのゲームデータ
        AppGameData gameData = AppFunc.Instance().getGameData();
        // アプリのユーザーデータ
        AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> bDelText;
        bDelText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> bDelTexture;
        bDelTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 fixPos = new Vector3(0.0f, 0.0f, 0.0f);

        //GUI
        GUI = new GameObject("GUI");

        GUI.transform.parent = transform;
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;
        textureImagePaths = new string[]
        {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
        };
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0);
        // Packs the four images into one atlas with 1 pixel of padding and a size limit of 4096;
        // rectUVs[i] is the UV rect of textureImagePaths[i], which the cell indices below rely on.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // The atlas now holds the pixels, so the separate textures are released to let
        // UnloadUnusedAssets free them.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        //不要テクスチャをバッサリと。
        System.GC.Collect();

        //////////////POPUP

        AppTextureData texData = AppFunc.Instance().getTextureData();

        //WINDOWの背景。
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"],
                                                    popBGWidth,
                                                    popBGHeight,
                                                    10, 1.0f, popBGs, texData.popRcUvs["window_008"],
                                                    parentPopBG,
                                                    gameData.m_ScaleGUI, matPopBG,
                                                    FilterMode.Bilinear,
                                                    false, bDelTexture);
        // Centers the window at the screen's middle with z -5, the same depth used for the
        // blocking board.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));

        //画面を操作させないための透明の板
        Rect[] recttmp = new Rect[1];//一時的に格納
        int[] cell = new int[1];//取り出すセルを格納
        // Looks up the UV rect for each index in cell; here index 0 gives the invisible board
        // image.
        recttmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cell);//リストに格納
        nullpopBG = GUI3DTextureBase.Instantiate(0,
                              new Vector3(0.0f, 0.0f, -5.0f),
                              recttmp,
                              textureImagePaths[cell[0]],
                              baseMaterial,
                              gameData.m_ScaleGUI,
                              bDelTexture,
                              GUIDefine.GUIAnchor.MiddleCenter,
                              false,
                              -1);
        nullpopBG.transform.parent = GUI.transform;
        // From here on, baseMaterial points to the material the board's renderer actually uses, so
        // later objects share it and the destroy calls free that material.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        recttmp = new Rect[1];//一時的に格納
        cell = new int[] { 1, };//取り出すセルを格納
        recttmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cell);//リストに格納
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
                                                        new Vector3(0.0f, 0.0f, 0.0f),
                                                        recttmp,
                                                        textureImagePaths[cell[0]],
                                                        baseMaterial,
                                                        gameData.m_ScaleGUI,
                                                        bDelTexture,
                                                        GUIDefine.GUIAnchor.MiddleCenter,
                                                        false,
                                                        -1);
        // Offsets the curtain in z by the window's depth plus a tiny amount, so the curtain and
        // the window do not sit on the same plane.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        // Stretches the curtain over the full screen, so everything behind the popup is dimmed.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 10;
        CurtainDefault3D.SetActive(false);

        //////////////////タイトル
        int fontSize = 60;
        fixPos = new Vector3(0.0f, 0.0f, 0.0f);
        string strtmp = "シリアルコード入力エラー";
        title = GUI3DTextBase.Instantiate(0, strtmp, fixPos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, bDelText, null);
        title.transform.position = parentPopBG.transform.position;
        // Moves from the window center to its bottom-left corner and slightly toward the camera,
        // so the offsets below can be given as fractions of the window size.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        float addPosx = popBGWidth * 0.5f;
        float addPosy = popBGHeight * 0.90f;
        // Example: with popBGHeight 872.91, the title sits at -436.455 + 785.619 = 349.164 above
        // the window center.
        title.transform.Translate(new Vector3(addPosx, addPosy, 0.0f));
        title.GetComponent<MeshCollider>().enabled = false;
        title.layer = 10;
        title.transform.parent = GUI.transform;
        // The two explanation texts reuse this text material, so baseTextMaterial names the one
        // instance that OnDestroy and setActive(false) free.
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        //エラーよう
        fontSize = 48;
        fixPos = new Vector3(0.0f, 0.0f, 0.0f);
        // Left empty on purpose; setInfo fills it with the campaign name and the failure message.
        strtmp = string.Empty;
        explainText0 = GUI3DTextBase.Instantiate(0, strtmp, fixPos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, bDelText, baseTextMaterial);
        explainText0.transform.position = parentPopBG.transform.position;
        explainText0.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        addPosx = popBGWidth * 0.5f;
        addPosy = popBGHeight * 0.70f;
        explainText0.transform.Translate(new Vector3(addPosx, addPosy, 0.0f));
        explainText0.GetComponent<MeshCollider>().enabled = false;
        explainText0.layer = 10;
        explainText0.transform.parent = GUI.transform;

        fontSize = 48;
        fixPos = new Vector3(0.0f, 0.0f, 0.0f);
        // This default retry message stays in place only until setInfo replaces it with the error
        // text.
        strtmp = "もう一度最初から\nやり直してください";
        explainText1 = GUI3DTextBase.Instantiate(0, strtmp, fixPos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.red, bDelText, baseTextMaterial);
        explainText1.transform.position = parentPopBG.transform.position;
        explainText1.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        addPosx = popBGWidth * 0.5f;
        addPosy = popBGHeight * 0.45f;
        explainText1.transform.Translate(new Vector3(addPosx, addPosy, 0.0f));
        explainText1.GetComponent<MeshCollider>().enabled = false;
        explainText1.layer = 10;
        explainText1.transform.parent = GUI.transform;

        //ボタンのデリゲート
        bDelTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        bDelTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        bDelTexture.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

        //やめる
        bDelTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);
        recttmp = new Rect[2];
        // Two cells, normal and pressed, so ChangeTexture can switch between the two states of the
        // button.
        cell = new int[] { 2, 3, };
        recttmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cell);
        endBtn = GUI3DTextureBase.Instantiate(0,
                                                fixPos,
                                                recttmp,
                                                textureImagePaths[cell[0]],
                                                baseMaterial,
                                                gameData.m_ScaleGUI,
                                                bDelTexture,
                                                GUIDefine.GUIAnchor.MiddleCenter,
                                                false,
                                                -1);
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        addPosx = popBGWidth * 0.5f;
        addPosy = popBGHeight * 0.20f;
        endBtn.transform.Translate(new Vector3(addPosx, addPosy, 0.0f));
        endBtn.layer = 10;
        endBtn.transform.parent = GUI.transform;


        // Example: window height 873 and screen height 1000 give -936.5, so the window starts
        // fully below the screen.
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;

        return;
    }

    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        // Resets the button to its normal image before the slide-out starts, because the release
        // happens during the button-up event.
        gui.ChangeTexture(0);
        Hide();
        // The window is removed later by Update once the slide-out ends, while the serial list
        // window is shown again right away.
        parentBase.serialListWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Needs the texts built by InitView, so call it after setActive(true); the info parameter is
    /// used only for its name, and the info field is not updated.
    /// </summary>
    public void setInfo(SerialCampaign info, string errorText)
    {
        //キャンペーンの説明
        string str = string.Empty;
        str = info.name + "\n" +
              "キャンペーンコード入力に\n失敗しました";
        explainText0.GetComponent<GUI3DTextBase>().ChangeText(str);//シリアルエラー
        //エラー文章
        str = errorText;
        // Replaces the default retry message with the caller's error text.
        explainText1.GetComponent<GUI3DTextBase>().ChangeText(str);//シリアルエラー
    }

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

    public void Rise()
    {
        // Rise uses the curtain and the texts, so setActive(true) must have built them first.
        CurtainDefault3D.SetActive(true);
        // Translate is relative, so this relies on the object being at the origin, which Update
        // restores at the end of each slide-out.
        SetInitPosition();
        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        // Rising uses the fixed 100 units per frame, not the screen-scaled speed used for sliding
        // out.
        moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide()
    {
        // A positive moveY means the window is still rising or was left at a rising speed, so it
        // is changed to a fast downward speed; a value that is already negative is kept.
        if (moveY > 0.0f)
        {
            // Example: with a GUI rect height of 1, this gives -100 * 1 * 5 = -500 units per
            // frame.
            moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
        }
        dirAnime = -1;
        isAnime = true;
    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            // Moves by moveY first and checks for the end position after the move, so the last
            // step can overshoot the target.
            gameObject.transform.Translate(0.0f, moveY, 0.0f);
            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0.0f)
                    {
                        // Once the window passes the center, it is snapped to the origin, and
                        // moveY is set to the slide-out speed for later.
                        if (gameObject.transform.position.y > 0.0f)
                        {
                            gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                            moveY = -this.consMoveY * gameData.m_screenGUIRect.height * 5.0f;
                            isAnime = false;
                        }
                    }
                    break;
                case -1:
                    // Ends when the window is at or below its hidden start offset; comparing with
                    // <= catches the case where a large step jumps past initPosY.
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = this.consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;
                        CurtainDefault3D.SetActive(false);
                        // Destroys the whole view; the next showing must call setActive(true)
                        // again to rebuild it.
                        setActive(false);
                        gameObject.SetActive(false);
                        // Back at the origin, the next Rise can again translate by initPosY from a
                        // known start.
                        gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    break;
            }
        }
    }
}
