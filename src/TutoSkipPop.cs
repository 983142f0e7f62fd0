/*
 * Builds and animates a confirmation popup that asks whether to skip the current tutorial, for a
 * TutorialBase that creates it through Instantiate. Init scales the window size to the screen and
 * leaves the object inactive. setActive(true) then runs InitView, which packs six textures into
 * one atlas and builds the window, a dimming curtain, the message text and two buttons;
 * setActive(false) destroys all of these. Rise slides the popup up from initPosY and Hide slides
 * it back down, and Update moves it each frame using isAnime, dirAnime and moveY. After InitView,
 * one of the set* methods must be called to choose which tutorial the Yes button sends to
 * Scene_999.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * チュートリアル共通スキップ
 */
public class TutoSkipPop : MonoBehaviour {

    //---------------
    //  Prop[s] 
    //---------------
    public TutorialBase parentBase {get;private set;}
    /// <summary>
    /// Root of everything InitView builds, so destroying it in setActive(false) also removes the
    /// text and buttons parented to it.
    /// </summary>
    public GameObject   GUI {get;private set;}

    // ポップ生成ベースUI

    public GameObject       explain1 { get; private set; }
    public GameObject       yesBtn { get; private set; }
    public GameObject       noBtn { get; private set; }

    public GameObject       explain { get; private set; }
    /// <summary>
    /// Starts as a fraction of the screen width, and Init multiplies it into a pixel width. For
    /// example, a 1000-wide screen gives 475.35. The text and buttons are placed as fractions of
    /// this width.
    /// </summary>
    public float            popBGWidth = 0.47535f;
    public float            popBGHeight = 0.87291f;
    public bool             initCreateFlag = true;

    //---------------
    //  ポップアニメ用
    //---------------
    public bool isAnime {get;private set;}        //< アニメ中
    /// <summary>
    /// 1 while rising and -1 while hiding; Update switches on it to pick the stop test.
    /// </summary>
    public int dirAnime {get;private set;}        //< 方向
    /// <summary>
    /// Amount added to y on every animated frame; positive moves the popup up, negative moves it
    /// down.
    /// </summary>
    public float    moveY {get;private set;}      //< 移動量
    /// <summary>
    /// Set at the end of InitView to -(popBGHeight + m_screen_height) / 2, e.g. -(698 + 800) / 2 =
    /// -749. Rise drops the popup by this much, and Hide stops once y falls back to it.
    /// </summary>
    public float    initPosY { get; private set; }  //< 初期位置
    /// <summary>
    /// Upward step per frame while rising; Init sets it to 100.
    /// </summary>
    public float    consMoveY;                      //<  移動量高さ

    //---------------
    //  TextureData
    //---------------
    public GameObject       nullpopBG;
    public List<GameObject> popBGs;
    public GameObject       parentPopBG;
    public Material         matPopBG;

    // Prototypeizer Member
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    /// <summary>
    /// Atlas built from texBase. rectUVs holds one UV rect per entry of textureImagePaths, in the
    /// same order, so an index into the paths also selects its rect.
    /// </summary>
    public Texture2D texMain;
    public Rect[] rectUVs;

    /// <summary>
    /// Material that draws the atlas; InitView later replaces it with the shared material of the
    /// first element it creates.
    /// </summary>
    public Material baseMaterial;
    public Material baseTextMaterial;

    public GameObject CurtainDefault3D { get; private set; }

    public int plazaId;

    //---------------
    //  初期化
    //---------------
    public static TutoSkipPop Instantiate(TutorialBase parent)
    {
        GameObject obj = new GameObject("TutoSkipPop");
        obj.transform.parent = parent.transform;
        // Init runs straight after the component is added, because it reads the screen size and
        // deactivates the object before anything is shown.
        obj.AddComponent<TutoSkipPop>();
        obj.GetComponent<TutoSkipPop>().Init(parent);
        return obj.GetComponent<TutoSkipPop>();

    }


    // 初期化
    public void Init(TutorialBase parent)
    {
        parentBase = parent;
        consMoveY = 100.0f;
        // Multiplies in place, so each Init call turns the public fractions into pixel sizes.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs      = new List<GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();

        // Stays hidden and unbuilt until setActive(true) is called.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases the atlas and materials, then calls setActive(false) to tear down the rest of the
    /// built view.
    /// </summary>
    public void OnDestroy()
    {
        Object.Destroy(texMain);
        Object.Destroy(baseMaterial);
        Object.Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// Showing builds a fresh view through InitView; hiding destroys every object and asset that
    /// InitView created.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        if (!isActive)
        {
            Object.Destroy(texMain);
            Object.Destroy(baseMaterial);
            Object.Destroy(baseTextMaterial);
            Object.Destroy(parentPopBG);
            Object.Destroy(matPopBG);
            Object.Destroy(GUI);
            Object.Destroy(CurtainDefault3D);
        }
        else
        {
            InitView();
            // Lets the separate source textures be freed, since InitView loaded them and then
            // dropped its references after packing.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    // InitView
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        // textdel serves the text and textureDel serves every textured element; textureDel's press
        // callbacks are filled in further down.
        GUIDefine.OnMouseDelegate<GUI3DTextBase>    textdel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3     v3Pos = new Vector3( 0.0f, 0.0f, 0.0f );

        //-------------------------------
        // Prototypeizer Process
        //-------------------------------

        // create GUI
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        // create popBG
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;


        initCreateFlag = false;


        // Texture[s] カスタマイズ箇所

        textureImagePaths = new string[]{
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0",
            "Image/GUI/Button/button_023_1"
        };

        // Pack[s]

        texBase = new Texture2D[textureImagePaths.Length];

        // The order of textureImagePaths fixes the atlas indices used below: 0 is the hidden base
        // element, 1 the curtain, 2 and 3 Yes, and 4 and 5 No.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        // Packs the textures with 1 pixel of padding into an atlas of at most 4096 square,
        // returning UV rects in input order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // References are cleared and a collection is forced so the loaded textures become unused;
        // setActive(true) then unloads them.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }

        System.GC.Collect();

        // create menu
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        // The window gets its own material, which setActive(false) destroys along with the rest.
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);

        // Builds a nine-slice window sized popBGWidth by popBGHeight from window_008, adding its
        // pieces to popBGs under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"],
                                                    popBGWidth, popBGHeight, 0, 1.0f, popBGs, textureData.popRcUvs["window_008"],
                                                    parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear,
                                                    false, textureDel);
        // Centers the window on screen at depth 5 in GUI space.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

        Rect[] rectArr = new Rect[1];
        int[] indexArr = new int[1];

        // [null]
        rectArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexArr);
        // Atlas entry 0 is created and then hidden; its mesh renderer supplies the shared material
        // that every later element is built with.
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5.0f), rectArr,
                                                 textureImagePaths[indexArr[0]], baseMaterial, gameData.m_ScaleGUI,
                                                 textureDel, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

        nullpopBG.transform.parent  = GUI.transform;
        baseMaterial                = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        nullpopBG.SetActive(false);

        // [Default3D]召喚カーテン
        rectArr = new Rect[1];
        // Entry 1 is the darkening curtain, which Rise shows behind the popup.
        indexArr = new int[]{ 1 };
        rectArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexArr);

        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectArr,
                                                        textureImagePaths[indexArr[0]], baseMaterial, gameData.m_ScaleGUI,
                                                        textureDel, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

        // Shifts the curtain in z by the window's depth plus a tiny amount, the opposite direction
        // to the -0.0001 offsets used for the text and buttons.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        // Scaled to cover the screen.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

        CurtainDefault3D.SetActive(false);

        // [Explain]
        float   popSize = 52;
        v3Pos           = new Vector3(0.0f, 0.0f, 0.0f);

        // The message warns that a skipped tutorial cannot be repeated and asks the player to
        // confirm.
        string  text    = "スキップしてしまうと\nチュートリアルを\nやり直すことはできません。\n\n" +
                          "本当にチュートリアルを\nスキップしても\nよろしいですか？";

        explain = GUI3DTextBase.Instantiate(0, text, v3Pos, TextAnchor.UpperCenter,
                                            TextAlignment.Center, (int)popSize, Color.black, textdel, null);
        explain.transform.position  = parentPopBG.transform.position;
        // Moves from the window's center to its lower-left corner, slightly offset in z from the
        // window.
        explain.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        float   x = popBGWidth * 0.5f;
        float   y = popBGHeight * 0.7f;
        // Then moves across half the width and up 70% of the height, so the upper-center anchored
        // text is centered horizontally.
        explain.transform.Translate(new Vector3(x, y, 0.0f));
        // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts skip the text.
        explain.layer           = 2;
        explain.transform.parent = GUI.transform;

        // Kept so that setActive(false) can destroy the text material.
        baseTextMaterial        = explain.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // Press feedback: the pressed frame 1 shows on down, and frame 0 returns on up or exit.
        textureDel.onDown       = OnBtnDown;
        textureDel.onUp         = OnBtnUp;
        textureDel.onExit       = OnBtnExit;

        // [Yesボタン]
        rectArr = new Rect[2];
        // The two atlas entries are the normal and pressed frames that ChangeTexture switches
        // between.
        indexArr = new int[] { 2, 3 };
        rectArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexArr);
        yesBtn = GUI3DTextureBase.Instantiate(0, v3Pos, rectArr,
                                              textureImagePaths[indexArr[0]], baseMaterial, gameData.m_ScaleGUI,
                                              textureDel, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        // Measured from the lower-left corner, 75% across and 12% up; for a 475 by 698 window that
        // is about 356 and 84.
        x = popBGWidth * 0.75f;
        y = popBGHeight * 0.12f;
        yesBtn.transform.Translate(new Vector3(x, y, 0.0f));
        yesBtn.transform.parent = GUI.transform;

        // OnNo is attached after the Yes button is created and before the No button is; the set*
        // methods later give the Yes button a separate handler set.
        textureDel.onUpAsButton = OnNo;

        // [Noボタン]
        rectArr = new Rect[2];
        indexArr = new int[] { 4, 5 };
        rectArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexArr);
        noBtn = GUI3DTextureBase.Instantiate(0, v3Pos, rectArr,
                                             textureImagePaths[indexArr[0]], baseMaterial, gameData.m_ScaleGUI,
                                             textureDel, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        // Mirrors the Yes button at 25% across and the same height.
        x = popBGWidth * 0.25f;
        y = popBGHeight * 0.12f;
        noBtn.transform.Translate(new Vector3(x, y, 0.0f));
        noBtn.transform.parent = GUI.transform;

        //-------------------------------
        // Process End
        //-------------------------------

        // 初期座標の計算
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
    }

    // NOボタンタップ
    public void OnNo(GUI3DTextureBase gui)
    {
        // Cancels the skip by playing the back sound, restoring the button's normal frame and
        // starting the slide out.
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        gui.ChangeTexture(0);
        // Hide only starts the slide; Update finishes it and then tears the view down.
        Hide();
        CommonFunc.Instance().debugLog("OnNo");
    }
    #region BtnEvents
    // 通常ボタンタップ処理
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Frame 1 is the second atlas entry given to the button, its pressed look.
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
    #endregion

    //---------------
    //  アニメーション
    //---------------

    public void Rise()
    {
        // Requires InitView to have run, since CurtainDefault3D is created there.
        CurtainDefault3D.SetActive(true);

        // Drops the popup by initPosY so that it starts below the screen.
        SetInitPosition();//< 実座標に移動量を加算

        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        // Update translates before it tests, so the first animated frame already moves by the full
        // 100.
        moveY = consMoveY;       //先に動かす

        AppManager.GetAppManager().loadMaskActive(false);

    }

    /// <summary>
    /// If the popup is still rising (moveY positive), flips moveY to a downward step of consMoveY
    /// times the GUI height times 5. If the rise has finished, Update has already left that
    /// downward step in moveY.
    /// </summary>
    public void Hide()
    {
        if (moveY > 0.0f)
        {
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
        }
        dirAnime = -1;
        isAnime = true;

    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }

    // UpDate
    void Update()
    {
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            // The step is applied before the direction checks, so the stop tests see the new
            // position.
            gameObject.transform.Translate(0.0f, moveY, 0.0f);
            switch (dirAnime)
            {
                //黒幕戻し処理
                case 1:
                    if (moveY > 0.0f)
                    {
                        // Once the rise passes y 0, the popup snaps to the origin, the downward
                        // step Hide uses is stored, and the animation stops.
                        if (gameObject.transform.position.y > 0.0f)
                        {
                            gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
                            isAnime = false;
                        }
                    }
                    break;

                //黒幕非表示
                case -1:
                    // The slide down stops once y reaches initPosY or goes below it.
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        // Leaves an upward step in moveY, although Rise sets moveY to consMoveY
                        // again anyway.
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;
                        // setActive(false) destroys the GUI and the curtain. Destroy takes effect
                        // only after the current frame's update, so the next line can still
                        // deactivate CurtainDefault3D.
                        setActive(false);
                        CurtainDefault3D.SetActive(false);
                        gameObject.SetActive(false);
                        // Reset to the origin so that the next Rise offsets from 0 again.
                        gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    break;
            }
        }
    }

    //イベントでスキップ処理を呼んだとき
    public void setInfoPresent()
    {
        // Gives the Yes button a new handler set with the same press feedback. On release it plays
        // the ok sound and moves the present tutorial to Scene_999. This must follow InitView,
        // which creates yesBtn.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> ndel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        ndel.onDown = OnBtnDown;
        ndel.onUp = OnBtnUp;
        ndel.onExit = OnBtnExit;
        ndel.onUpAsButton = delegate(GUI3DTextureBase g) 
        {
            g.ChangeTexture(0);
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            parentBase.tutorialPresent.scene = TutorialPresent.Scene.Scene_999;
        };

        // Replaces the button's previous handlers, so the last set* call decides what Yes does.
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(ndel);
    }
    public void setInfoPropose()
    {
        // Same as setInfoPresent, but advances the propose tutorial.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> ndel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        ndel.onDown = OnBtnDown;
        ndel.onUp = OnBtnUp;
        ndel.onExit = OnBtnExit;
        ndel.onUpAsButton = delegate(GUI3DTextureBase g) 
        {
            g.ChangeTexture(0);
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            parentBase.tutorialPropose.scene = TutorialPropose.Scene.Scene_999;
        };
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(ndel);
    }

    public void setFriendEntry()
    {
        // Same pattern, but advances the friend-entry tutorial.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> ndel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        ndel.onDown = OnBtnDown;
        ndel.onUp = OnBtnUp;
        ndel.onExit = OnBtnExit;
        ndel.onUpAsButton = delegate(GUI3DTextureBase g) 
        {
            g.ChangeTexture(0);
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            parentBase.tutorialFriendEntry.scene = TutorialFriendEntry.Scene.Scene_999;
        };

        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(ndel);
    }

    public void setWriteComment()
    {
        // Same pattern, but advances the write-comment tutorial.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> ndel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        ndel.onDown = OnBtnDown;
        ndel.onUp = OnBtnUp;
        ndel.onExit = OnBtnExit;
        ndel.onUpAsButton = delegate(GUI3DTextureBase g) 
        {
            g.ChangeTexture(0);
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            parentBase.tutorialWriteComment.scene = TutorialWriteComment.Scene.Scene_999;
        };

        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(ndel);
    }
}
