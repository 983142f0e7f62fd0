/*
 * Builds and runs a help popup. The static factory creates a hidden host, and setActive(true)
 * builds the GUI tree, atlas texture and curtains through InitView. setInfo then fills the title
 * and web view for one help entry, and the close button tears everything down through Hide. Rise
 * reveals the curtains and host, while Update slides the host vertically by moveY while isAnime is
 * set, stopping at y 0 or at initPosY. The size fields start as screen fractions and become
 * absolute sizes in Init, so Init must run before InitView and only once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HelpDetail : MonoBehaviour
{
    //-----------------------------------------
    // 大枠
    //-----------------------------------------
    /// <summary>
    /// GUIの親オブジェクト
    /// </summary>
    public GameObject GUI { get; private set; }
    /// <summary>
    /// Hidden placeholder built from atlas slot 0. InitView takes its renderer's shared material to
    /// replace baseMaterial.
    /// </summary>
    public GameObject nullpopBG;
    /// <summary>
    /// ウィンドウ
    /// </summary>
    public List<GameObject> popBGs;
    /// <summary>
    /// Parent of the nine-slice window pieces. Destroying it on hide removes all of them at once.
    /// </summary>
    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// Holds a fraction of the screen width until Init multiplies it in place; on a screen 1000
    /// wide it becomes 598.59.
    /// </summary>
    public float popBGWidth = 0.59859f;
    public float popBGHeight = 1.0f;
    /// <summary>
    /// ウィンドウ
    /// </summary>
    public List<GameObject> scrollBGs;
    public GameObject parentScrollBG;
    public Material matScrollBG;
    public float scrollBGWidth = 0.57576f;
    public float scrollBGHeight = 0.69258f;
    /// <summary>
    /// アニメ移行フラグ
    /// </summary>
    public bool isAnime { get; private set; }
    /// <summary>
    /// アニメ方向
    /// </summary>
    public int dirAnime { get; private set; }
    /// <summary>
    /// どれだけ移動するか
    /// </summary>
    public float moveY
    {
        get;
        private set;
    }
    /// <summary>
    /// Base step set to 100 in Init. Update multiplies it by m_screenGUIRect.height to form moveY.
    /// </summary>
    public float consMoveY;
    /// <summary>
    /// 初期座標
    /// </summary>
    public float initPosY { get; private set; }
    /// <summary>
    /// 3Dカーテン
    /// </summary>
    public GameObject CurtainDefault3D
    {
        get;
        private set;
    }
    public GameObject CurtainDefault3DGUI
    {
        get;
        private set;
    }
    //-----------------------------------------
    // 部品
    //-----------------------------------------
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    public bool shortMenuFlag;
    public bool initCreateFlag = true;
    public GameObject endBtn { get; private set; }
    public GameObject titleBG { get; private set; }
    public GameObject titleText { get; private set; }
    public GameObject titleDeco0 { get; private set; }
    public GameObject titleDeco1 { get; private set; }
    public GameObject webViewHtmlText;
    /// <summary>
    /// Mainの親クラスを設定します。
    /// </summary>
    /// <returns>親クラス</returns>
    public static HelpDetail Instantiate()
    {
        // Adds the component and runs Init, which leaves the host inactive, so the caller must
        // still call setActive(true) before any GUI objects exist.
        GameObject m_parent = new GameObject("HelpDetail");
        m_parent.AddComponent<HelpDetail>();
        m_parent.GetComponent<HelpDetail>().Init();
        return m_parent.GetComponent<HelpDetail>();
    }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        consMoveY = 100.0f;
        // Converts the width and height fractions into absolute sizes. A second call would
        // multiply them again.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        scrollBGs = new List<GameObject>();
        // The scroll material is made once here, whereas InitView recreates matPopBG on every
        // show.
        matScrollBG = CommonFunc.Instance().createMaterial(1.0f);

        AppGameData m_data = AppFunc.Instance().getGameData();
        // The host stays inactive until setActive(true) builds the view.
        gameObject.SetActive(false);
    }
    public void OnDestroy()
    {
        // Releases the atlas and both materials, then runs the hide path so the rest of the GUI
        // goes and the short menu can return.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }
    /// <summary>
    /// 表示を設定します。
    /// </summary>
    /// <param name="isActive"></param>
    public void setActive(bool isActive)
    {
        // Hiding destroys the atlas, materials, curtains and the GUI tree with every child, so
        // each later show rebuilds everything from scratch in InitView.
        gameObject.SetActive(isActive);
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            //ウィンドウ関係
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
            Destroy(CurtainDefault3DGUI);
            // ショートメニュー表示切替
            GameObject m_shortMenu = GameObject.Find("ShortMenuMain");
            // The short menu returns only if shortMenuFlag, set by setInfo, asked for it.
            if (m_shortMenu != null && shortMenuFlag)
            {
                m_shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
            }
        }
        else
        {
            // Activation happens first, so InitView builds the children under an active host.
            InitView();
            // InitView has already dropped its references to the source textures and forced a
            // collection, so they can be unloaded now that only the packed atlas is used.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            // ショートメニュー表示切替
            GameObject m_shortMenuMain = GameObject.Find("ShortMenuMain");
            if (m_shortMenuMain != null)
            {
                // The short menu is hidden for as long as help is shown.
                m_shortMenuMain.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
            }
        }
    }
    /// <summary>
    /// 状態の初期化
    /// </summary>
    public void InitView()
    {
        AppGameData m_data = AppFunc.Instance().getGameData();
        AppUserData m_userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> m_Text_No = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> m_func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 m_Position = new Vector3(0.0f, 0.0f, 0.0f);

        //親3Dオブジェクトの生成
        GUI = new GameObject("GUI");
        // Every visual part except the curtains hangs under GUI, so one Destroy of GUI clears
        // them.
        GUI.transform.parent = transform;

        //親3Dオブジェクトの生成:POPBG
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        //親3Dオブジェクトの生成:POPscroll
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

        initCreateFlag = false;
        //画像名＋画像の生成
        textureImagePaths = new string[]{
			"Image/null",					//0 pixel(1.0f,1.0f)
			"Image/black_alpha",			//1 pixel(1.0f,1.0f)
			"Image/null",					//2 pixel(1.0f,1.0f)
			"Image/null",					//3 pixel(1.0f,1.0f)
			"Image/GUI/Button/button_118_0",//4 ボタンNO
			"Image/GUI/Button/button_118_1",//5 ボタンNOEntered
            "Image/GUI/Parts/parts_096_4",//6 タイトルバック
            "Image/GUI/Parts/parts_115",//7 タイトル飾り
		};
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0);
        // PackTextures returns one UV rect per input in input order, so rectUVs[i] matches
        // textureImagePaths[i]. The padding is 1 pixel and the largest atlas side is 4096.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //３Dテクスチャオブジェクトの生成用リソースの解放
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            // Dropping the source references lets the forced collection and the later
            // UnloadUnusedAssets free them; only texMain keeps the pixels.
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData m_textureData = AppFunc.Instance().getTextureData();

        //背景
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // Builds the window as nine slices from the shared "window_023" texture data and adds the
        // pieces to popBGs under parentPopBG with matPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(m_textureData.popPath["window_023"]
                , m_textureData.popTexture["window_023"]
                , popBGWidth, popBGHeight, 15
                , 1.0f, popBGs
                , m_textureData.popRcUvs["window_023"], parentPopBG, m_data.m_ScaleGUI, matPopBG
                , FilterMode.Bilinear, false, m_func);

        //ヘッダ部背景
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));
        // A fresh int array holds 0, so this placeholder uses atlas slot 0.
        Rect[] m_rectUVs = new Rect[1];
        int[] m_texID = new int[1];
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5.0f), m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        nullpopBG.transform.parent = GUI.transform;
        //ここで先ほどとすり替える
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        //カーテン
        m_rectUVs = new Rect[1];
        m_texID = new int[1] { 1 };
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(-1, new Vector3(0.0f, 0.0f, 0.0f), m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Both curtains are built the same way. This one is on layer 0 with its instance colour
        // set to fully transparent black, and the second is on layer 10.
        CurtainDefault3D.transform.Translate(0, 0, -9.5f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 0;
        CurtainDefault3D.transform.parent = transform;
        // Accessing renderer.material gives this curtain its own material instance, so the colour
        // change does not reach objects sharing baseMaterial.
        CurtainDefault3D.renderer.material.color = new Color(0, 0, 0, 0);
        CurtainDefault3D.SetActive(false);
        //カーテン
        m_rectUVs = new Rect[1];
        m_texID = new int[1] { 1 };
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        CurtainDefault3DGUI = GUI3DTextureBase.Instantiate(-1, new Vector3(0.0f, 0.0f, 0.0f), m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        CurtainDefault3DGUI.transform.Translate(0, 0, -9.5f);
        CurtainDefault3DGUI.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3DGUI.layer = 10;
        CurtainDefault3DGUI.transform.parent = transform;
        CurtainDefault3DGUI.SetActive(false);


        //リスト部背景
        CommonFunc.Instance().setOnePlanePopWindow(m_textureData.scrollPath["parts_052"], m_textureData.scrollTexture["parts_052"], scrollBGWidth, scrollBGHeight, 15, scrollBGs, parentScrollBG, m_data.m_ScaleGUI, matScrollBG, FilterMode.Point, true, m_func);
        // The scroll area starts at minus half the window size and then moves by (0.5w, 0.5468h).
        // With a window 1000 high that lands at x 0 and y 46.8, and 0.0001 behind the window in z.
        parentScrollBG.transform.position = new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, parentPopBG.transform.position.z);
        float m_x, m_y;
        m_x = popBGWidth * 0.5f;
        m_y = popBGHeight * 0.5468f;
        parentScrollBG.transform.Translate(m_x, m_y, 0.0001f);


        // The z value sits just in front of the window, so the title parts draw over it.
        m_Position = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
        m_rectUVs = new Rect[1];
        m_texID = new int[1] { 6 };
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        titleBG = GUI3DTextureBase.Instantiate(0, m_Position, m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        titleBG.transform.position = parentPopBG.transform.position;
        // The title first moves to the window's lower-left corner, then up by 0.9431h. That leaves
        // it centred in x and 0.4431h above centre, which is 443.1 for a window 1000 high.
        titleBG.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        m_x = popBGWidth * 0.5f;
        m_y = popBGHeight * 0.9431f;
        titleBG.transform.Translate(new Vector3(m_x, m_y, 0.0f));
        titleBG.transform.parent = GUI.transform;
        // With the collider off, the title takes no clicks. Layer 15 is shared by all header parts
        // and the close button.
        titleBG.GetComponent<MeshCollider>().enabled = false;
        titleBG.layer = 15;

        int m_FontSize = 52;
        string m_titleText = "タイトルですタイトルですタイトルですタイトルですタイトルですタイ";
        // Wraps the placeholder title to 95% of the window width. setInfo replaces it with the
        // real title.
        m_titleText = CommonFunc.Instance().setAutomaticCarrierReturn3D(m_titleText, m_FontSize, (int)(popBGWidth * 0.95f));
        titleText = GUI3DTextBase.Instantiate(0, m_titleText, m_Position, TextAnchor.MiddleCenter, TextAlignment.Center, m_FontSize, Color.black, m_Text_No, null);
        titleText.transform.position = titleBG.transform.position;
        titleText.transform.Translate(0, 0, -0.0001f);
        titleText.transform.parent = GUI.transform;
        titleText.GetComponent<MeshCollider>().enabled = false;
        titleText.layer = 15;
        // The text material is captured so OnDestroy and setActive(false) can destroy it.
        baseTextMaterial = titleText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // The first page has an empty outer div. setInfo later loads the same page with the help
        // text inside that div.
        string m_url = "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" /><style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style><title>NouKon</title></head><body><div class=\"outer\"></div></body></html>";
        webViewHtmlText = WebViewBase.Instantiate(0, new Rect(0.209f, 0.198f, 0.581f, 0.6945f), m_url, false, null);
        webViewHtmlText.transform.parent = GUI.transform;

        m_rectUVs = new Rect[1];
        m_texID = new int[1] { 7 };
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        titleDeco0 = GUI3DTextureBase.Instantiate(0, m_Position, m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Both decorations start at the title's position and 0.0001 nearer in z. setInfo then
        // moves them to the title's ends.
        titleDeco0.transform.position = titleText.transform.position;
        titleDeco0.transform.Translate(0f, 0f, -0.0001f);
        titleDeco0.transform.parent = GUI.transform;
        titleDeco0.GetComponent<MeshCollider>().enabled = false;
        titleDeco0.layer = 15;

        m_rectUVs = new Rect[1];
        m_texID = new int[1] { 7 };
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        titleDeco1 = GUI3DTextureBase.Instantiate(0, m_Position, m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        titleDeco1.transform.position = titleText.transform.position;
        titleDeco1.transform.Translate(0f, 0f, -0.0001f);
        // Negating the x scale mirrors the second decoration. setInfo relies on that negative
        // scale when it places the decoration.
        titleDeco1.transform.localScale = new Vector3(-titleDeco1.transform.localScale.x, titleDeco1.transform.localScale.y, titleDeco1.transform.localScale.z);
        titleDeco1.transform.parent = GUI.transform;
        titleDeco1.GetComponent<MeshCollider>().enabled = false;
        titleDeco1.layer = 15;

        //------------------------------------------------------------
        // 終了ボタン
        //------------------------------------------------------------
        m_func.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        m_func.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        m_func.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        m_func.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);

        m_rectUVs = new Rect[2];
        // Slot 4 is the normal image and slot 5 the pressed one. ChangeTexture(0) and
        // ChangeTexture(1) choose between them in this order.
        m_texID = new int[2] { 4, 5 };
        m_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, m_texID);
        endBtn = GUI3DTextureBase.Instantiate(0, m_Position, m_rectUVs, textureImagePaths[m_texID[0]], baseMaterial, m_data.m_ScaleGUI, m_func, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        m_x = popBGWidth * 0.5f;
        // The button ends at y = -0.5h + 0.13h = -0.37h from the window centre, which is -370 for
        // a window 1000 high.
        m_y = popBGHeight * 0.13f;
        endBtn.transform.Translate(new Vector3(m_x, m_y, 0.0f));
        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 15;
        // Start height for the slide. With a window 1000 high and a screen height of 1920 it is
        // -1460, half a window plus half a screen below the origin.
        initPosY = -((popBGHeight + m_data.m_screen_height) / 2.0f);
    }
    /// <summary>
    /// 不要ボタンが押された時の処理を実施
    /// </summary>
    /// <param name="gui"></param>
    public void OnNo(GUI3DTextureBase gui)
    {
        // Resets the button image and closes the popup.
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        Hide();
        // Unity's Destroy takes effect at the end of the frame, so the web view object destroyed
        // by Hide can still be reached here.
        webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
    }

    /// <summary>
    /// ヘルプ情報を設定
    /// </summary>
    /// <param name="helpId">ヘルプのID</param>
    /// <param name="shortMenuFlag">閉じた時にショートメニューを表示するか</param>
    public void setInfo(int helpId, bool shortMenuFlag = true)
    {
        // Depends on InitView having created titleText, the web view and the decorations, so it
        // must follow setActive(true).
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        AppGameData m_data = AppFunc.Instance().getGameData();
        AppUserData m_userData = AppFunc.Instance().getUserData();
        string m_text = string.Empty;
        int m_FontSize = 0;
        float m_px = 0.0f;
        this.shortMenuFlag = shortMenuFlag;

        AppHelp m_help = m_data.getHelpData(helpId);


        //------------------------------
        // タイトル
        //------------------------------

        m_FontSize = 52;
        m_text = m_help.title;

        // Uses the same font size and 95% width wrap as the placeholder in InitView, so the title
        // keeps the same layout.
        m_text = CommonFunc.Instance().setAutomaticCarrierReturn3D(m_text, m_FontSize, (int)(popBGWidth * 0.95f));
        titleText.GetComponent<GUI3DTextBase>().ChangeText(m_text);

        // The help text is placed inside the outer div as given, so any markup it holds is
        // rendered as HTML.
        m_text = "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" /><style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style><title>NouKon</title></head><body><div class=\"outer\">" + m_help.text + "</div></body></html>";
        webViewHtmlText.GetComponent<WebViewBase>().Load(m_text, false, string.Empty);
        webViewHtmlText.GetComponent<WebViewBase>().setActive(true);
        CommonFunc.Instance().debugLog("web");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        //------------------------------
        // 飾り１
        //------------------------------	
        m_px = titleText.renderer.bounds.min.x - titleDeco0.transform.localScale.x / 2f;
        titleDeco0.transform.position = new Vector3(m_px, titleDeco0.transform.position.y, titleDeco0.transform.position.z);

        //------------------------------
        // 飾り２
        //------------------------------	
        m_px = titleText.renderer.bounds.max.x - titleDeco1.transform.localScale.x / 2f;
        titleDeco1.transform.position = new Vector3(m_px, titleDeco1.transform.position.y, titleDeco1.transform.position.z);
    }

    /// <summary>
    /// 不要ボタンに処理を追加します
    /// </summary>
    /// <param name="func"></param>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        // Replaces the close button's handler set with the caller's delegates.
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// ボタンを押された時の処理
    /// </summary>
    /// <param name="gui"></param>
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Slot 1 of the button is atlas image 5, the pressed look.
        gui.ChangeTexture(1);
    }
    /// <summary>
    /// ボタンを離された時の処理
    /// </summary>
    /// <param name="gui"></param>
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        // Returns the button to its normal image, atlas slot 4.
        gui.ChangeTexture(0);
    }
    /// <summary>
    /// ボタンの判定枠から抜けた時の処理
    /// </summary>
    /// <param name="gui"></param>
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        // Leaving the hit area cancels the pressed look just as a release does.
        gui.ChangeTexture(0);
    }


    /// <summary>
    /// シーンを表示します。
    /// </summary>
    public void Rise()
    {
        CommonFunc.Instance().debugLog("c3d");
        // Turns on both curtains before the host, then clears the loading mask.
        CurtainDefault3D.SetActive(true);
        CommonFunc.Instance().debugLog("c3dgui");
        CurtainDefault3DGUI.SetActive(true);
        gameObject.SetActive(true);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// シーンを非表示にします。
    /// </summary>
    public void Hide()
    {
        // Runs the full teardown, so the next show must call setActive(true) again to rebuild the
        // view.
        setActive(false);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 初期座標へ設定する
    /// </summary>
    public void SetInitPosition()
    {
        // Translate adds to the current position, so this reaches initPosY only when the host
        // starts at the origin.
        gameObject.transform.Translate(0, initPosY, 0);
    }

    void Update()
    {
        //------------------------------------------------------------
        // アニメーション

        // 上昇か下降か
        //------------------------------------------------------------
        if (isAnime)
        {
            AppGameData m_data = AppFunc.Instance().getGameData();
            // Moves the host by moveY every frame while the slide is running; the direction
            // decides when to stop.
            gameObject.transform.Translate(0, moveY, 0);
            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0)
                    {
                        // Rising stops at the first frame above y 0. The host snaps to the origin
                        // and moveY is set for a descent, -500 × m_screenGUIRect.height, five
                        // times the rising speed.
                        if (gameObject.transform.position.y > 0)
                        {
                            gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                            moveY = -consMoveY * m_data.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }
                    break;
                case -1:
                    // Falling stops at or below initPosY. moveY goes back to +100 × height, the
                    // view is torn down and the curtains are hidden, and the host returns to the
                    // origin ready for SetInitPosition.
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = consMoveY * m_data.m_screenGUIRect.height;
                        isAnime = false;
                        setActive(false);
                        CurtainDefault3D.SetActive(false);
                        CurtainDefault3DGUI.SetActive(false);
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
