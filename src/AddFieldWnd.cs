/*
 * Builds and slides a popup that offers to add more fields. The popup has a dimming curtain, a
 * nine-slice window, a title image, three text lines and two buttons with two frames each, all
 * drawn from a texture atlas packed at runtime. A caller creates it with Instantiate, then calls
 * setActive(true) so InitView builds the widgets, may fill texts, button frames and click
 * handlers, then calls Rise. Update moves the window up a fixed amount each frame, and after Hide
 * moves it down to initPosY, where setActive(false) destroys everything InitView made. rectUVs,
 * baseMaterial and the popup size fields are state that InitView sets and setInfo reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddFieldWnd : MonoBehaviour
{
    #region メンバ変数
    /// <summary>
    /// Invisible widget built from atlas entry 0; the renderer material it ends up with replaces
    /// baseMaterial for every later texture widget, and the widget itself stays inactive.
    /// </summary>
    public GameObject nullpopBG;
    /// <summary>
    /// ポップアップGUI用オブジェクト
    /// </summary>
    public List<GameObject> popBGs;
    /// <summary>
    /// ポップアップGUI用オブジェクト
    /// </summary>
    public GameObject parentPopBG;
    /// <summary>
    /// ポップアップGUI用マテリアル
    /// </summary>
    public Material matPopBG;
    /// <summary>
    /// ポップアップ横幅
    /// </summary> 
    public float popBGWidth = 0.40375f;

    /// <summary>
    /// ポップアップ高さ
    /// </summary>
    public float popBGHeight = 0.87291f;

    /// <summary>
    /// Per-frame vertical step, set to 100 in Init; Rise moves up by exactly this, and the hide
    /// step is this times the GUI rect height times 5.
    /// </summary>
    public float consMoveY;
    #endregion


    #region プロパティ

    public MainFarmBase parentBase
    {
        get;
        private set;
    }


    public GameObject GUI
    {
        get;
        private set;
    }

    public GameObject yesBtn
    {
        get;
        private set;
    }

    public GameObject endBtn
    {
        get;
        private set;
    }

    public GameObject title
    {
        get;
        private set;
    }

    public GameObject explain0
    {
        get;
        private set;
    }

    public GameObject explain1
    {
        get;
        private set;
    }

    public GameObject explain2
    {
        get;
        private set;
    }

    /// <summary>
    /// True while Update is moving the window; each direction clears it when it reaches its end
    /// point.
    /// </summary>
    public bool isAnime
    {
        get;
        private set;
    }

    /// <summary>
    /// 1 while rising, -1 while hiding; Update handles only these two values.
    /// </summary>
    public int dirAnime
    {
        get;
        private set;
    }

    /// <summary>
    /// Added to y once per frame, not scaled by frame time, so slide speed follows the frame rate.
    /// </summary>
    public float moveY
    {
        get;
        private set;
    }

    /// <summary>
    /// Off-screen start height computed at the end of InitView; Rise moves down by it and the hide
    /// branch stops once y reaches it.
    /// </summary>
    public float initPosY
    {
        get;
        private set;
    }

    #endregion

    public bool initCreateFlag = true;

    /// <summary>
    /// The index order here is also the index order of rectUVs, so widgets and setInfo choose their
    /// frames by position in this array.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// One atlas rectangle per path, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    public GameObject CurtainDefault3D
    {
        get;
        private set;
    }

    /// <summary>
    /// The host object goes under the parent's GUI root, so Unity destroys it along with that tree;
    /// after Init it is inactive and has no widgets yet.
    /// </summary>
    public static AddFieldWnd Instantiate(MainFarmBase parent)
    {
        GameObject work = new GameObject("AddFieldWnd");

        work.transform.parent = parent.GUI.transform;
        work.AddComponent<AddFieldWnd>();
        work.GetComponent<AddFieldWnd>().Init(parent);

        return work.GetComponent<AddFieldWnd>();
    }

    public void Init(MainFarmBase parent)
    {
        parentBase = parent;
        consMoveY = 100f;
        // Width and height start as fractions of the screen rect and become sizes in its units
        // here, e.g. a width of 1000 gives 0.40375 * 1000 = 403.75; calling Init again would scale
        // the already scaled values a second time.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();
        AppGameData gamedata = AppFunc.Instance().getGameData();


        // The window stays hidden and empty until setActive(true) builds it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Also runs setActive(false), so destroying the component releases the GUI tree, curtain and
    /// popup material as well as the atlas.
    /// </summary>
    public void OnDestroy()
    {
        GameObject.Destroy(texMain);
        GameObject.Destroy(baseMaterial);
        GameObject.Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// 表示切替
    /// </summary>
    /// <param name="isActive">表示指定</param>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        // Hiding destroys every runtime object InitView made, so the next show rebuilds the atlas
        // and all widgets from scratch.
        if (!isActive)
        {
            GameObject.Destroy(texMain);
            GameObject.Destroy(baseMaterial);
            GameObject.Destroy(baseTextMaterial);
            GameObject.Destroy(parentPopBG);
            GameObject.Destroy(matPopBG);
            GameObject.Destroy(GUI);
            GameObject.Destroy(CurtainDefault3D);
        }
        else
        {
            // InitView runs on every show; a second setActive(true) without a hide in between
            // builds another full set of widgets and overwrites the references to the first.
            InitView();
            // By this point the texBase entries have been cleared, so the loaded source textures
            // are no longer held here and this unload can free them.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    /// <summary>
    /// ビューを初期化する
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();


        GUIDefine.OnMouseDelegate<GUI3DTextBase> func;
        func = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> funcgui;
        funcgui = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 anchorPos = new Vector3(0, 0, 0);
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
        initCreateFlag = false;

        // Position matters: 0 is the invisible base, 1 the curtain, 2 and 3 the yes button frames,
        // 4 and 5 the close button frames, 6 and 7 another pair setInfo can select, 8 and 9 repeat
        // 2 and 3, and 10 is the title image.
        textureImagePaths = new string[] { "Image/null",
          "Image/black_alpha",
          "Image/GUI/Button/button_022_0",
          "Image/GUI/Button/button_022_1",
          "Image/GUI/Button/button_023_0",
          "Image/GUI/Button/button_023_1",
          "Image/GUI/Button/button_193_0",
          "Image/GUI/Button/button_193_1",
		"Image/GUI/Button/button_022_0",
		"Image/GUI/Button/button_022_1",
		"Image/GUI/Parts/parts_076"
        };

        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        // PackTextures resizes this empty texture to hold every entry, with 1 pixel of padding and
        // at most 4096 per side, and returns one UV rectangle per input in input order.
        texMain = new Texture2D(0, 0);
        //TextureAtlas作成
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        //ベースマテリアルを作成
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // The atlas holds its own copy of the pixels, so the source references can be dropped
        // before the garbage collection below.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }


        System.GC.Collect();


        AppTextureData tdata = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1f);
        CommonFunc.Instance().setNinePlanePopWindow(
          tdata.popPath["window_002_1"],
          tdata.popTexture["window_002_1"],
          popBGWidth,
          popBGHeight,
          10,
          1f,
          popBGs,
          tdata.popRcUvs["window_002_1"],
          parentPopBG,
          gameData.m_ScaleGUI,
          matPopBG,
      FilterMode.Bilinear,
      false,
          funcgui
        );
        // The popup root sits at z -5; the title, texts and buttons sit 0.0001 nearer in z, and
        // the curtain sits 0.00001 on the other side of the root, which fixes their depth order.
        parentPopBG.transform.position =
          CommonFunc.Instance().setGUI3DPosition(new Vector3(
            0.5f,
            0.5f,
            -5f));

        //nullpopBG
        Rect[] nullPopgui = new Rect[1];
        // A new int array holds only zeros, so this selects atlas entry 0, the Image/null texture.
        int[] nullPopNo = new int[1];
        nullPopgui = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nullPopNo);
        nullpopBG = GUI3DTextureBase.Instantiate(
          0,
          new Vector3(0f, 0f, -5f),
          nullPopgui,
          textureImagePaths[nullPopNo[0]],
          baseMaterial,
          gameData.m_ScaleGUI,
          funcgui,
          GUIDefine.GUIAnchor.MiddleCenter,
          false
        );
        nullpopBG.transform.parent = GUI.transform;
        // From here on, texture widgets are created with the material nullpopBG renders with, not
        // the one made with Shader.Find above.
        baseMaterial = (Material)nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);


        //半透明背景
        Rect[] btnGUI = new Rect[1];
        int[] btnInt = new int[1];
        btnInt = new int[] { 1 };
        btnGUI = CommonFunc.Instance().getGUI3DRectArray(rectUVs, btnInt);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(
          0,
          new Vector3(0f, 0f, 0f),
          btnGUI,
          textureImagePaths[btnInt[0]],
          baseMaterial,
          gameData.m_ScaleGUI,
          funcgui,
          GUIDefine.GUIAnchor.MiddleCenter,
          false
        );
        // The curtain starts at z 0, so this puts it at the popup root's z plus 0.00001.
        CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        // The title, texts and buttons below get the same layer 10.
        CurtainDefault3D.layer = 10;


        #region ダイアログ周り
        //タイトル
        anchorPos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);
        Rect[] text = new Rect[1];
        int[] textInt = new int[1];
        textInt = new int[] { 10 };
        text = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textInt);
        title = GUI3DTextureBase.Instantiate(
          0,
          anchorPos,
          text,
          textureImagePaths[textInt[0]],
          baseMaterial,
          gameData.m_ScaleGUI,
          funcgui,
          GUIDefine.GUIAnchor.MiddleCenter,
          false
        );
        // Each widget is first shifted by half the popup size toward its lower left, then moved by
        // fractions of width and height; for the title that is 50% across and 90% up. With a 400 x
        // 800 popup the title moves (-200, -400) and then (+200, +720), ending 320 above its
        // start.
        title.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
        float addX = popBGWidth * 0.5f;
        float addY = popBGHeight * 0.9f;
        title.transform.Translate(new Vector3(addX, addY, 0f));
        title.transform.parent = GUI.transform;
        title.layer = 10;

        string str;

        //説明文１
        str = "作れる畑の数が\n" + AppDefine.ADD_FIELD_NUM + " 増えます";
        explain0 = GUI3DTextBase.Instantiate(0,
          str,
          anchorPos,
          TextAnchor.UpperCenter,
          TextAlignment.Center,
          54,
          Color.black,
          func,
          baseTextMaterial);
        // Unlike the title and buttons, the text lines start from the popup root's position before
        // the same corner shift, and they take their 0.0001 depth offset from this Translate.
        explain0.transform.position = parentPopBG.transform.position;
        explain0.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));
        addX = popBGWidth * 0.5f;
        // The three text lines sit at 80%, 60% and 40% of the popup height.
        addY = popBGHeight * 0.8f;
        explain0.transform.Translate(new Vector3(addX, addY, 0f));
        explain0.transform.parent = GUI.transform;
        explain0.layer = 10;
        // With the collider off, mouse raycasts cannot hit this text.
        explain0.GetComponent<MeshCollider>().enabled = false;
        // explain0 is created with whatever baseTextMaterial held at that moment; afterward the
        // field holds explain0's material, and explain1 and explain2 are created with it.
        baseTextMaterial = (Material)explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        //説明文２
        str = "増やすには\n10ダイヤ必要です";
        explain1 = GUI3DTextBase.Instantiate(0,
          str,
          anchorPos,
          TextAnchor.UpperCenter,
          TextAlignment.Center,
          54,
          Color.black,
          func,
          baseTextMaterial);
        explain1.transform.position = parentPopBG.transform.position;
        explain1.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));
        addX = popBGWidth * 0.5f;
        addY = popBGHeight * 0.6f;
        explain1.transform.Translate(new Vector3(addX, addY, 0f));
        explain1.transform.parent = GUI.transform;
        explain1.layer = 10;
        explain1.GetComponent<MeshCollider>().enabled = false;

        //説明文３
        str = "畑を増やしますか？";
        explain2 = GUI3DTextBase.Instantiate(0,
          str,
          anchorPos,
          TextAnchor.UpperCenter,
          TextAlignment.Center,
          54,
          Color.black,
          func,
          baseTextMaterial);
        explain2.transform.position = parentPopBG.transform.position;
        explain2.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));
        addX = popBGWidth * 0.5f;
        addY = popBGHeight * 0.4f;
        explain2.transform.Translate(new Vector3(addX, addY, 0f));
        explain2.transform.parent = GUI.transform;
        explain2.layer = 10;
        explain2.GetComponent<MeshCollider>().enabled = false;
        #endregion

        Rect[] gui2 = new Rect[2];
        int[] buttonInt2 = new int[2];
        // Entries 2 and 3 become frames 0 and 1 of the button, the indices that ChangeTexture
        // selects.
        buttonInt2 = new int[] { 2, 3 };
        gui2 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttonInt2);
        yesBtn = GUI3DTextureBase.Instantiate(
          0,
          anchorPos,
          gui2,
          textureImagePaths[buttonInt2[0]],
          baseMaterial,
          gameData.m_ScaleGUI,
          funcgui,
          GUIDefine.GUIAnchor.MiddleCenter,
          false
        );
        yesBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
        // The yes button sits at 75% of the width and the close button at 25%, both 15% up from
        // the bottom.
        addX = popBGWidth * 0.75f;
        addY = popBGHeight * 0.15f;
        yesBtn.transform.Translate(new Vector3(addX, addY, 0f));
        yesBtn.transform.parent = GUI.transform;
        yesBtn.layer = 10;

        #region 閉じるボタン
        Rect[] gui22 = new Rect[2];
        int[] buttonInt22 = new int[2];
        buttonInt22 = new int[] { 4, 5 };
        gui22 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttonInt22);
        endBtn = GUI3DTextureBase.Instantiate(
          0,
          anchorPos,
          gui22,
          textureImagePaths[buttonInt22[0]],
          baseMaterial,
          gameData.m_ScaleGUI,
          funcgui,
          GUIDefine.GUIAnchor.MiddleCenter,
          false
        );
        endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
        addX = popBGWidth * 0.25f;
        addY = popBGHeight * 0.15f;
        endBtn.transform.Translate(new Vector3(addX, addY, 0f));
        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 10;
        #endregion


        // Half of the popup height plus the screen height, negated; with a popup height of 873 and
        // a screen height of 1000 this gives -(1873) / 2 = -936.5.
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
    }


    /// <summary>
    /// Writes to widgets that InitView built, so it needs a prior setActive(true). Passing true for
    /// leveMaxFlg empties the first text line; otherwise that line keeps its text.
    /// </summary>
    public void setInfo(
      string exptext1,
      string exptext2,
      int yesBtnImgId,
      int endBtnImgId,
      bool leveMaxFlg = false
    )
    {
        string pwork = string.Empty;
        AppGameData gameData = AppFunc.Instance().getGameData();

        if (leveMaxFlg)
        {
            explain0.GetComponent<GUI3DTextBase>().ChangeText(string.Empty);
        }
        pwork = exptext1;
        // Both lines are wrapped to 95% of the popup width, cut to an int, with the same
        // arguments.
        pwork = CommonFunc.Instance().setAutomaticCarrierReturn3D(pwork, 50, (int)(popBGWidth * 0.95f));
        explain1.GetComponent<GUI3DTextBase>().ChangeText(pwork);

        pwork = exptext2;
        pwork = CommonFunc.Instance().setAutomaticCarrierReturn3D(pwork, 50, (int)(popBGWidth * 0.95f));
        explain2.GetComponent<GUI3DTextBase>().ChangeText(pwork);

        // -1 hides the button; any other id selects atlas entries id and id + 1 as frames 0 and 1,
        // e.g. 6 gives the button_193 pair, and the button is reset to frame 0 and shown.
        if (yesBtnImgId != -1)
        {
            Rect[] gui2 = new Rect[2];
            int[] buttonInt2 = new int[2];
            buttonInt2 = new int[] { yesBtnImgId, yesBtnImgId + 1 };
            gui2 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttonInt2);
            yesBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(gui2);
            yesBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            yesBtn.SetActive(true);
        }
        else
        {
            yesBtn.SetActive(false);
        }

        if (endBtnImgId != -1)
        {
            Rect[] gui2 = new Rect[2];
            int[] buttonInt2 = new int[2];
            buttonInt2 = new int[] { endBtnImgId, endBtnImgId + 1 };
            gui2 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttonInt2);
            endBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(gui2);
            endBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            endBtn.SetActive(true);
        }
        else
        {
            endBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Each rebuild creates a new button with an empty delegate, so this must be called again after
    /// every setActive(true).
    /// </summary>
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    //===================================================================
    public void OnBtnDown(GUI3DTextureBase gui)           //ボタンが押された
    {
        // Frame 1 is the second atlas entry given to the button; up and exit return it to frame 0.
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui)             //ボタンが離された
    {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui)           //ボタンからカーソルが外れたとき
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Uses CurtainDefault3D and initPosY from InitView, so setActive(true) must come first; Rise
    /// does not rebuild anything.
    /// </summary>
    public void Rise()
    {
        CurtainDefault3D.SetActive(true);
        // Translate is relative, so the window starts initPosY below wherever it is now; the hide
        // branch of Update puts it back at the origin so that the next rise starts from the same
        // place.
        SetInitPosition();
        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        // The rise step is always the plain consMoveY, whatever value Update left in moveY.
        moveY = consMoveY;

        AppManager appManager = AppManager.GetAppManager();
        appManager.loadMaskActive(false);
    }

    public void Hide()
    {
        dirAnime = -1;
        isAnime = true;
        // A positive moveY means the rise is still running, so it is replaced with the downward
        // step; otherwise the downward value Update stored when the rise ended is used.
        if (moveY > 0)
        {
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0f, initPosY, 0f);
    }

    /// <summary>
    /// Slide animation. Rising (dirAnime 1) moves up by moveY until y passes 0, then snaps to the
    /// origin. Hiding (-1) moves by the downward moveY, until y reaches
    /// initPosY.
    /// </summary>
    private void Update()
    {
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            // The move happens before the checks, so the last step can pass the end point before
            // the snap or the stop.
            gameObject.transform.Translate(0f, moveY, 0f);
            switch (dirAnime)
            {
                case 1:
                    // Rising from -936.5 at 100 per frame, y is -36.5 after 9 frames and 63.5
                    // after 10, which is above 0 and triggers the snap to the origin.
                    if (moveY > 0)
                    {
                        if (gameObject.transform.position.y > 0)
                        {
                            gameObject.transform.position = new Vector3(0f, 0f, 0f);
                            // Preloads the downward speed that Hide relies on, because Hide only
                            // sets moveY when a rise is cut short. With consMoveY 100 and a GUI rect height of 1, the
                            // next hide moves -500 per frame.
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }
                    break;
                case -1:
                    // Compares the world-space y, the same as in the rise branch.
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        // Stores an upward step scaled by the GUI height; Rise overwrites it with
                        // plain consMoveY before it is used.
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;
                        // setActive(false) destroys the GUI tree and the curtain, but Unity
                        // destroys objects only at the end of the frame, so the curtain can still
                        // be deactivated below.
                        setActive(false);
                        gameObject.SetActive(false);
                        CurtainDefault3D.SetActive(false);
                        // Resets the position so that the next Rise applies initPosY from the
                        // origin.
                        gameObject.transform.position = new Vector3(0f, 0f, 0f);
                    }
                    break;
            }
        }
    }
}
