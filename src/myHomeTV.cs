/*
 * Builds and animates a weather forecast popup with three columns (today, tomorrow, the day
 * after), each holding a day label, an atlas icon and a weather label, plus a title sprite, a
 * background sprite, a scaled sprite, a screen curtain and a back button. Instantiate creates the
 * object, and Init scales the window size to the screen. setActive(true) then packs the textures
 * into one atlas and builds every element through InitView; setInfo swaps icons and labels, and
 * Rise starts the slide in. Update moves the object by moveY each frame and snaps it to the origin
 * when rising. Once Hide has sent it below initPosY, Update calls setActive(false), which destroys
 * the built objects, atlas and materials and turns the short menu back on, so each showing must
 * rebuild with setActive(true) before setInfo or Rise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class myHomeTV : MonoBehaviour
{
    public myHomeBase parentBase
    {
        get;
        private set;
    }
    public GameObject GUI
    {
        get;
        private set;
    }
    /// <summary>
    /// A hidden sprite cut from atlas index 0; after InitView, baseMaterial holds its renderer's
    /// shared material.
    /// </summary>
    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// The order of these paths is the atlas index used everywhere: rectUVs[i] is the UV rect of
    /// the texture loaded from textureImagePaths[i], because PackTextures returns its rects in
    /// input order.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    /// <summary>
    /// These start as fractions of the screen, and Init multiplies them in place by m_screenRect
    /// width and height. For example, a width of 1000 turns 0.47535 into 475.35, so Init must run
    /// exactly once per object.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;

    //ツブしたボタン
    public GameObject endBtn
    {
        get;
        private set;
    }

    public GameObject tutor
    {
        get;
        private set;
    }

    public GameObject serifBG
    {
        get;
        private set;
    }

    public GameObject title
    {
        get;
        private set;
    }

    public GameObject day0
    {
        get;
        private set;
    }
    public GameObject day1
    {
        get;
        private set;
    }
    public GameObject day2
    {
        get;
        private set;
    }

    public GameObject image0
    {
        get;
        private set;
    }
    public GameObject image1
    {
        get;
        private set;
    }
    public GameObject image2
    {
        get;
        private set;
    }

    public GameObject weather0
    {
        get;
        private set;
    }
    public GameObject weather1
    {
        get;
        private set;
    }
    public GameObject weather2
    {
        get;
        private set;
    }

    public bool initCreateFlag = true;

    /// <summary>
    /// Update moves the object only while isAnime is true; dirAnime 1 means rising toward the
    /// origin and -1 means sinking back to initPosY.
    /// </summary>
    public bool isAnime
    {
        get;
        private set;
    }

    public int dirAnime
    {
        get;
        private set;
    }

    /// <summary>
    /// Vertical step that Update applies with Translate each frame; a positive value moves up.
    /// </summary>
    public float moveY
    {
        get;
        private set;
    }

    /// <summary>
    /// Off-screen start height, computed at the end of InitView; SetInitPosition applies it as a
    /// relative move from the origin.
    /// </summary>
    public float initPosY
    {
        get;
        private set;
    }

    /// <summary>
    /// Base step of 100 set by Init; Rise uses it directly, and the downward and reset steps are
    /// derived from it.
    /// </summary>
    public float consMoveY;

    /// <summary>
    /// Full-screen curtain scaled by getScreenCurtain; Rise shows it and the end of the slide-down
    /// hides it.
    /// </summary>
    public GameObject CurtainDefault3D
    {
        get;
        private set;
    }

    //public開放
    public static myHomeTV Instantiate(myHomeBase parent)
    {
        // The new object is parented to the home base, and Init leaves it inactive, so nothing is
        // built or visible until setActive(true).
        GameObject go = new GameObject("myHomeTV");
        go.transform.parent = parent.transform;
        go.AddComponent<myHomeTV>();
        go.GetComponent<myHomeTV>().Init(parent);

        return go.GetComponent<myHomeTV>();
    }

    //初期化
    public void Init(myHomeBase parent)
    {
        parentBase = parent;

        consMoveY = 100;
        // popBGWidth and popBGHeight become the window size in screen units, and every element
        // offset in InitView is a fraction of them.
        popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the same teardown as setActive(false), so the short menu is also turned back on when
    /// this object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        this.setActive(false);
    }

    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        // Destroying GUI also removes its children: parentPopBG, the window pieces and every
        // sprite and label parented to it in InitView. The curtain, atlas and materials are not
        // under GUI, so they are destroyed one by one.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(this.GUI);

            Destroy(this.CurtainDefault3D);

            this.parentBase.shortMenu.shortMenuActive(true, false);
        }
        else
        {
            // The whole view is rebuilt on every activation, because deactivation destroyed the
            // previous one. Unloading comes after InitView has cleared texBase, so the separately
            // loaded source textures can be released and only the packed atlas stays.
            InitView();
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            // The short menu stays off while the popup is active and is switched back on when it
            // closes.
            this.parentBase.shortMenu.shortMenuActive(false, false);
        }
    }

    /// <summary>
    /// Builds every element fresh. Texture elements start at pos, and text labels start at the
    /// window's position; each is first moved by half the window size down and to the left, then by
    /// fractions of the window size, so those fractions are measured from the window's lower-left
    /// corner.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> textOnDown = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        //初回のみ呼び出し
        initCreateFlag = false;

        textureImagePaths = new string[]        {
			//Null画像
			"Image/null",
			//バックグラウンド黒
			"Image/black_alpha",
			//ダイアログ　小のOKボタン
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
            //天気アイコン
            "Image/GUI/Icon/icon_012_0",
            "Image/GUI/Icon/icon_012_1",
            "Image/GUI/Icon/icon_012_2",
            "Image/GUI/Icon/icon_012_3",
            "Image/GUI/Icon/icon_012_4",
            //天気予報ウィンドウ    
            "Image/GUI/Parts/parts_086",  
            //Parts
            "Image/GUI/Parts/parts_108", //チュートリアル矢印        
            "Image/GUI/Parts/parts_109", //「次のテンプルはここから」
		};

        //テクスチャ配列の初期化
        texBase = new Texture2D[textureImagePaths.Length];


        //基本ウィンドウテクスチャ
        string texMainName;
        // Each entry is loaded from Resources; the resulting array feeds PackTextures in the same
        // order.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            //テクスチャの読み込み
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        // PackTextures resizes this empty texture into an atlas with 1 pixel of padding and a 4096
        // maximum size, and returns one normalized UV rect per input texture.
        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // Dropping these references leaves texMain as the only texture the view needs; the unload
        // in setActive(true) follows.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData texData = AppFunc.Instance().getTextureData();

        //窓背景
        matPopBG = CommonFunc.Instance().createMaterial(1);
        // The window frame takes its texture and UVs from the shared texture data entry
        // window_008, not from texMain, and uses its own material matPopBG, which setActive(false)
        // destroys separately.
        CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"], popBGWidth, popBGHeight, 12, 1,
                                          popBGs, texData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG,
                                          FilterMode.Bilinear, false, mouse);

        // The window's z becomes the reference depth: the curtain, pos and the labels are all
        // placed a few hundred-thousandths away from it.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0001f));

        // uvIndexTmp starts as a single 0, so rectTmp holds the rect of the first atlas entry,
        // "Image/null".
        Rect[] rectTmp = new Rect[1];
        int[] uvIndexTmp = new int[1];
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);

        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, -5f), rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        nullpopBG.transform.parent = GUI.transform;

        // From here on, every sprite is created with the material the first sprite's renderer
        // actually holds.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        nullpopBG.SetActive(false);

        // Atlas index 1 is the black_alpha entry, used for the curtain.
        uvIndexTmp = new int[] { 1 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        // The curtain was created at z 0, so this moves it to 0.00001 beyond the window's z.
        CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 12;

        // Sprites created from pos sit 0.0001 on the other side of the window's z from the
        // curtain.
        pos = new Vector3(0f, 0f, parentPopBG.transform.position.z - 0.00010f);

        uvIndexTmp = new int[] { 10 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        title = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        // Net offset from pos is (0.5w - w/2, 0.8h - h/2) = (0, 0.3h), centred horizontally in the
        // upper part of the window.
        title.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));

        float posTapX = popBGWidth * 0.5f;
        float posTapY = popBGHeight * 0.80f;
        title.transform.Translate(new Vector3(posTapX, posTapY, 0));
        title.transform.parent = GUI.transform;
        title.layer = 12;
        title.GetComponent<MeshCollider>().enabled = false;

        uvIndexTmp = new int[] { 11 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        serifBG = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        // serifBG gets an extra 0.00005 in z compared with the other sprites; its net offset is
        // (0, 0.05h).
        serifBG.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0.00005f));

        float posBgX = popBGWidth * 0.5f;
        float posBgY = popBGHeight * 0.55f;
        serifBG.transform.Translate(new Vector3(posBgX, posBgY, 0));
        serifBG.transform.parent = GUI.transform;
        serifBG.layer = 12;
        serifBG.GetComponent<MeshCollider>().enabled = false;

        uvIndexTmp = new int[] { 9 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        tutor = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        tutor.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        // Shrunk to 70% in x and y before being moved, ending at a net offset of (-0.3w, -0.2h).
        tutor.transform.localScale = new Vector3(tutor.transform.localScale.x * 0.7f, tutor.transform.localScale.y * 0.7f, tutor.transform.localScale.z);

        float posX = popBGWidth * 0.2f;
        float posY = popBGHeight * 0.30f;
        tutor.transform.Translate(new Vector3(posX, posY, 0));
        tutor.transform.parent = GUI.transform;
        tutor.layer = 12;
        tutor.GetComponent<MeshCollider>().enabled = false;

        texMainName = "今日";
        // The three columns use x fractions 0.25, 0.5 and 0.75, that is -0.25w, 0 and +0.25w from
        // centre. Day labels sit at 0.67h, icons at 0.57h and weather labels at 0.47h.
        day0 = GUI3DTextBase.Instantiate(0, texMainName, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textOnDown, baseTextMaterial);
        day0.transform.position = parentPopBG.transform.position;
        day0.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        float posDayX = popBGWidth * 0.25f;
        float posDayY = popBGHeight * 0.67f;
        day0.transform.Translate(posDayX, posDayY, 0);
        day0.transform.parent = GUI.transform;
        day0.layer = 12;
        day0.GetComponent<MeshCollider>().enabled = false;
        // The first label's renderer material is stored, so the later labels are created with it.
        baseTextMaterial = day0.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        uvIndexTmp = new int[] { 4 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        // Icons start on atlas indices 4, 5 and 6, matching the labels placed after them; setInfo
        // replaces both.
        image0 = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        image0.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        float posImgX = popBGWidth * 0.25f;
        float posImgY = popBGHeight * 0.57f;
        image0.transform.Translate(new Vector3(posImgX, posImgY, 0));
        image0.transform.parent = GUI.transform;
        image0.layer = 12;
        image0.GetComponent<MeshCollider>().enabled = false;

        texMainName = "晴れ";
        weather0 = GUI3DTextBase.Instantiate(0, texMainName, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textOnDown, baseTextMaterial);
        weather0.transform.position = parentPopBG.transform.position;
        weather0.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        float posWatherX = popBGWidth * 0.25f;
        float posWatherY = popBGHeight * 0.47f;
        weather0.transform.Translate(posWatherX, posWatherY, 0);
        weather0.transform.parent = GUI.transform;
        weather0.layer = 12;
        weather0.GetComponent<MeshCollider>().enabled = false;

        texMainName = "明日";
        day1 = GUI3DTextBase.Instantiate(0, texMainName, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textOnDown, baseTextMaterial);
        day1.transform.position = parentPopBG.transform.position;
        day1.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posDayX = popBGWidth * 0.5f;
        posDayY = popBGHeight * 0.67f;
        day1.transform.Translate(posDayX, posDayY, 0);
        day1.transform.parent = GUI.transform;
        day1.layer = 12;
        day1.GetComponent<MeshCollider>().enabled = false;

        uvIndexTmp = new int[] { 5 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        image1 = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        image1.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        posImgX = popBGWidth * 0.5f;
        posImgY = popBGHeight * 0.57f;
        image1.transform.Translate(new Vector3(posImgX, posImgY, 0));
        image1.transform.parent = GUI.transform;
        image1.layer = 12;
        image1.GetComponent<MeshCollider>().enabled = false;

        texMainName = "曇り";
        weather1 = GUI3DTextBase.Instantiate(0, texMainName, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textOnDown, baseTextMaterial);
        weather1.transform.position = parentPopBG.transform.position;
        weather1.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posWatherX = popBGWidth * 0.5f;
        posWatherY = popBGHeight * 0.47f;
        weather1.transform.Translate(posWatherX, posWatherY, 0);
        weather1.transform.parent = GUI.transform;
        weather1.layer = 12;
        weather1.GetComponent<MeshCollider>().enabled = false;

        texMainName = "明後日";
        day2 = GUI3DTextBase.Instantiate(0, texMainName, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textOnDown, baseTextMaterial);
        day2.transform.position = parentPopBG.transform.position;
        day2.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posDayX = popBGWidth * 0.75f;
        posDayY = popBGHeight * 0.67f;
        day2.transform.Translate(posDayX, posDayY, 0);
        day2.transform.parent = GUI.transform;
        day2.layer = 12;
        day2.GetComponent<MeshCollider>().enabled = false;

        uvIndexTmp = new int[] { 6 };
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        image2 = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        image2.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        posImgX = popBGWidth * 0.75f;
        posImgY = popBGHeight * 0.57f;
        image2.transform.Translate(new Vector3(posImgX, posImgY, 0));
        image2.transform.parent = GUI.transform;
        image2.layer = 12;
        image2.GetComponent<MeshCollider>().enabled = false;

        texMainName = "雨";
        weather2 = GUI3DTextBase.Instantiate(0, texMainName, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textOnDown, baseTextMaterial);
        weather2.transform.position = parentPopBG.transform.position;
        weather2.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posWatherX = popBGWidth * 0.75f;
        posWatherY = popBGHeight * 0.47f;
        weather2.transform.Translate(posWatherX, posWatherY, 0);
        weather2.transform.parent = GUI.transform;
        weather2.layer = 12;
        weather2.GetComponent<MeshCollider>().enabled = false;

        // Handlers are filled in just before endBtn is created. A completed tap on it runs OnNo,
        // while press, release and leaving swap its two textures.
        mouse.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        mouse.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        mouse.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        mouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);

        // rectTmp holds two rects: rect 0 from atlas index 2 for the idle button and rect 1 from
        // index 3, which OnBtnDown shows while it is pressed.
        uvIndexTmp = new int[] { 2, 3 }; //こちらは戻るボタン用のUV
        rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
        endBtn = GUI3DTextureBase.Instantiate(0, pos, rectTmp, textureImagePaths[uvIndexTmp[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
        endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        float posBackX = popBGWidth * 0.5f;
        float posBackY = popBGHeight * 0.15f;
        endBtn.transform.Translate(new Vector3(posBackX, posBackY, 0));
        endBtn.transform.parent = GUI.transform;
        // Unlike every other element, endBtn keeps its MeshCollider enabled, so it is the one
        // touch target in the popup.
        endBtn.layer = 12;

        mouse.onDown = null;
        mouse.onUp = null;
        mouse.onExit = null;
        mouse.onUpAsButton = null;

        // Example: with popBGHeight 800 and m_screen_height 1000, initPosY is -900, so the window
        // starts fully below the screen.
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2f;
    }

    #region 画面終了
    /**************************************************
	 * 戻るボタン押した時処理
	 **************************************************/
    public void OnNo(GUI3DTextureBase gui)
    {
        // 音
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        // Returns the button to its idle rect before the slide-down starts.
        gui.ChangeTexture(0);

        // Hide only starts the downward animation; teardown happens later in Update when the
        // window passes initPosY.
        Hide();
    }

    /// <summary>
    /// Needs a built view (after setActive(true)). Each list entry chooses a label text and atlas
    /// index for its column.
    /// </summary>
    public void setInfo(List<WeatherForecastInfo> weartherList)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        string text = string.Empty;
        int img = 0;
        Rect[] rectTmp = new Rect[2];
        int[] uvIndexTmp = new int[2];

        // Only entries 0 to 2 change anything; later entries are read but ignored, and an empty
        // list leaves the columns as they were.
        for (int i = 0; i < weartherList.Count; i++)
        {
            switch (weartherList[i].forecast)
            {
                case WeatherEnum.Sunny:
                    text = "晴れ";
                    img = 4;
                    break;
                case WeatherEnum.Cloudy:
                    text = "曇り";
                    img = 5;
                    break;
                case WeatherEnum.Rain:
                    text = "雨";
                    img = 6;
                    break;
                case WeatherEnum.Snow:
                    text= "雪";
                    img = 7;
                    break;
                case WeatherEnum.Typhoon:
                    text = "台風";
                    img = 8;
                    break;
                // Any other forecast value falls back to the sunny text and atlas index 4.
                default:
                    text = "晴れ";
                    img = 4;
                    break;
            }

            // Example: [Rain, Snow] puts the rain text and index 6 in column 0 and the snow text
            // and index 7 in column 1, and leaves column 2 as InitView made it.
            if (i == 0)
            {
                weather0.GetComponent<GUI3DTextBase>().ChangeText(text);
                uvIndexTmp = new int[] { img };
                rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
                // The icon gets a one-rect list, and ChangeTexture(0) then displays that new rect.
                image0.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectTmp);
                image0.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            }
            else if (i == 1)
            {
                weather1.GetComponent<GUI3DTextBase>().ChangeText(text);
                uvIndexTmp = new int[] { img };
                rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
                image1.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectTmp);
                image1.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            }
            else if (i == 2)
            {
                weather2.GetComponent<GUI3DTextBase>().ChangeText(text);
                uvIndexTmp = new int[] { img };
                rectTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, uvIndexTmp);
                image2.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectTmp);
                image2.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            }
        }
    }

    /**************************************************
	 * ボタンタッチイベント
		* ボタンをボタンらしく表示.
	 **************************************************/
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
    }

    /**************************************************
	 * ボタンをタッチしてない状態
		* ボタンをボタンらしく表示.
	 **************************************************/
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    #endregion

    /// <summary>
    /// Uses CurtainDefault3D, which exists only after InitView, so setActive(true) must come first.
    /// The object is dropped to initPosY and then rises at consMoveY per frame.
    /// </summary>
    public void Rise()
    {
        this.CurtainDefault3D.SetActive(true);

        SetInitPosition();
        this.gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide()
    {
        // If Hide is called while still rising, the positive step is replaced by the fast downward
        // one; otherwise the step Update set on arrival is used.
        if (moveY > 0)
        {
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        dirAnime = -1;
        isAnime = true;

        // Lets the room react to touches again as soon as the popup starts closing.
        this.parentBase.myRoom.touchChecker.enable = true;
    }

    public void SetInitPosition()
    {
        // This move is relative, so it reaches initPosY only when starting from the origin, which
        // Update restores after each slide.
        this.gameObject.transform.Translate(0, initPosY, 0);
    }

    void Update()
    {
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            // The step is per frame, not scaled by frame time, so the slide's duration depends on
            // frame rate.
            this.gameObject.transform.Translate(0, moveY, 0);
            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0)
                    {
                        // Once the object passes y 0 it is snapped to the origin. The step is
                        // preset to -500 times m_screenGUIRect.height, ready for Hide.
                        if (this.gameObject.transform.position.y > 0)
                        {
                            this.gameObject.transform.position = new Vector3(0, 0, 0);
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }
                    break;

                case -1:
                    // Reaching initPosY or below ends the slide-down and starts the full teardown.
                    if (this.gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        // Leaves a positive step behind; Rise overwrites it with consMoveY anyway.
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;
                        //* ここで黒いカーテンを戻す
                        this.CurtainDefault3D.SetActive(false);

                        // setActive(false) destroys the built view and turns the short menu back
                        // on. The position is then reset to the origin so the next SetInitPosition
                        // lands on initPosY again.
                        setActive(false);
                        this.gameObject.SetActive(false);
                        this.gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }
    }
}
