/*
 * Shows a popup asking whether to enlarge the warehouse. It has a dimming curtain, a nine-slice
 * window, three text lines and two buttons, and it slides in from below and back out. Instantiate
 * attaches the component under a farm's or home's GUI, and Init stores that parent. The object
 * then stays inactive until setActive(true) builds the views through InitView. Callers fill the
 * texts and buttons with setInfo, hook the button handlers and call Rise. Hide starts the exit,
 * and Update finishes it with setActive(false), which destroys the views and materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*======================================================================*/

public class AddWarehouseWnd : MonoBehaviour
{
    /// <summary>
    /// At most one of parentFarm and parentHome is set: each Init overload sets one and clears the
    /// other. setActive checks parentHome to hide or restore the home's short menu.
    /// </summary>
    public MainFarmBase parentFarm { get; private set; }
    public myHomeBase parentHome { get; private set; }

    public GameObject GUI { get; private set; }
    /// <summary>
    /// A hidden placeholder built from atlas index 0. Its renderer's shared material becomes
    /// baseMaterial for every texture part built after it.
    /// </summary>
    public GameObject nullpopBG;
    public GameObject yesBtn { get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject title { get; private set; }
    public GameObject explain0 { get; private set; }
    public GameObject explain1 { get; private set; }
    public GameObject explain2 { get; private set; }
    /// <summary>
    /// isAnime gates Update, and dirAnime is 1 while rising and -1 while leaving. moveY is the
    /// per-frame vertical step, positive upward.
    /// </summary>
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    public float moveY { get; private set; }
    /// <summary>
    /// The vertical offset below the screen where the rise starts and the exit stops. It is
    /// computed at the end of InitView.
    /// </summary>
    public float initPosY { get; private set; }

    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// These start as fractions of the screen size and hold world sizes after setInit. For example,
    /// a screen width of 640 gives 0.40375 × 640 = 258.4.
    /// </summary>
    public float popBGWidth = 0.40375f;
    public float popBGHeight = 0.87291f;
    public List <GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;

    /// <summary>
    /// Set to 100 in setInit; it is the base step of the slide animation.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;

    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// PackTextures returns one rect per input in input order, so an index into textureImagePaths
    /// selects that image's UV rect in rectUVs.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    
    /*======================================================================*/

    public static AddWarehouseWnd Instantiate(MainFarmBase parent)
    {
        // Creates the object under parent.GUI and runs Init, so the returned window is inactive
        // and has no views until setActive(true).
        GameObject initThisGameObject = new GameObject("AddWarehouseWnd");
        initThisGameObject.transform.parent = parent.GUI.transform;
        initThisGameObject.AddComponent<AddWarehouseWnd>();

        AddWarehouseWnd retScript = initThisGameObject.GetComponent<AddWarehouseWnd>();
        retScript.Init(parent);

        return retScript;
    }

    //===========================================================
    public void Init(MainFarmBase parent)
    {
        this.parentFarm = parent;
        parentHome = (myHomeBase)null;

        setInit();
    }


    public static AddWarehouseWnd Instantiate(myHomeBase parent)
    {
        GameObject initThisGameObject = new GameObject("AddWarehouseWnd");
        initThisGameObject.transform.parent = parent.GUI.transform;
        initThisGameObject.AddComponent<AddWarehouseWnd>();

        AddWarehouseWnd retScript = initThisGameObject.GetComponent<AddWarehouseWnd>();
        retScript.Init(parent);

        return retScript;
    }

    //===========================================================
    public void Init(myHomeBase parent)
    {
        parentFarm = (MainFarmBase)null;
        parentHome = parent;

        setInit();
    }
    //===========================================================
    public void setInit()
    {
		
		consMoveY = 100.0f;
		
		// The fields are multiplied in place, so a second setInit on the same component would
		// scale them again; it runs once per Init.
		popBGWidth  *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		var gameData = AppFunc.Instance().getGameData();
        // Staying inactive keeps Update idle until setActive(true) has built the views.
        this.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        // Frees the atlas and materials, then setActive(false) destroys the remaining views and,
        // for a home parent, turns its short menu back on.
        UnityEngine.Object.Destroy(texMain);
        UnityEngine.Object.Destroy(baseMaterial);
        UnityEngine.Object.Destroy(baseTextMaterial);
        this.setActive(false);
    }

    //===========================================================
    public void setActive(bool isActive)
    {
        // Activating rebuilds every view from scratch through InitView. Each setActive(true)
        // therefore needs a setActive(false) in between to destroy the previous GUI, atlas and
        // materials.
        this.gameObject.SetActive(isActive);

        if (!isActive) {
            UnityEngine.Object.Destroy(texMain);
            UnityEngine.Object.Destroy(baseMaterial);
            UnityEngine.Object.Destroy(baseTextMaterial);
            UnityEngine.Object.Destroy(parentPopBG);
            UnityEngine.Object.Destroy(matPopBG);
            UnityEngine.Object.Destroy(GUI);
            UnityEngine.Object.Destroy(CurtainDefault3D);
            if  (parentHome != null) {
                      parentHome.shortMenu.shortMenuActive (true);
            }
        }
        else {
            this.InitView();

            // InitView has dropped its references to the loaded source images, so this can release
            // them once they are packed into the atlas.
            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false);
            if  (parentHome != null) {
                      parentHome.shortMenu.shortMenuActive (false);
            }
        }
    }

    //===========================================================
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate <GUI3DTextBase> m_moditer0 = new GUIDefine.OnMouseDelegate <GUI3DTextBase> ();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onClickHelper = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3   txVec3Null0 = new Vector3(0.0f, 0.0f, -5.0f);

        // The window and every part except the curtain sit under GUI, so destroying GUI removes
        // them together. The curtain is not parented and is destroyed on its own.
        this.GUI = new GameObject("GUI");
		this.GUI.transform.parent = transform;
        parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        textureImagePaths = new string[] {
            "Image/null", //null
            "Image/black_alpha", //curtain
            "Image/GUI/Button/button_022_0", //yes
            "Image/GUI/Button/button_022_1", //yes
            "Image/GUI/Button/button_023_0", //exit
            "Image/GUI/Button/button_023_1", //exit
            "Image/GUI/Button/button_193_0", //decision
            "Image/GUI/Button/button_193_1", //decision
            "Image/GUI/Button/button_022_0", //decision yes
            "Image/GUI/Button/button_022_1", //decision yes
            "Image/GUI/Parts/parts_075" //タイトル the title
        };
        texBase = new Texture2D[textureImagePaths.Length];

        for (int i = 0; i < textureImagePaths.Length; ++i) {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        // Packs every image into one atlas texture with 1-pixel padding and a maximum size of
        // 4096, and all parts share this texture through baseMaterial.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //テクスチャ破棄
        for (int i = 0; i < textureImagePaths.Length; ++i) {
            // After clearing, texMain is the only holder of the packed pixels, so GC.Collect and
            // the later UnloadUnusedAssets can free the source textures.
            texBase[i] = (Texture2D)null;
        }

        GC.Collect();

        
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        
        // Builds the nine-slice window from the shared pop texture at popBGWidth by popBGHeight,
        // under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(
            textureData.popPath["window_002_1"],
            textureData.popTexture["window_002_1"],
            popBGWidth,
            popBGHeight,
            10, 1.0f, popBGs,
            textureData.popRcUvs["window_002_1"], this.parentPopBG,
            gameData.m_ScaleGUI,
            matPopBG,
            FilterMode.Bilinear, false, onClickHelper
        );
        // Centres the window on the screen; the text lines take this position as their starting
        // point.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));

        //nullボタン
        Rect[] rects = new Rect[1];
        int[] idxs = new int[1];
        // With idxs holding a single 0, this returns the UV rect of the first atlas image.
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        nullpopBG = GUI3DTextureBase.Instantiate(0, txVec3Null0, rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
        nullpopBG.transform.parent = GUI.transform;
        // From here on, texture parts use this renderer's shared material instead of the new
        // Material, and setActive(false) destroys this shared one.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        //カーテン
        rects = new Rect[1];
        idxs = new int[] { 1 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
        // The curtain is offset from the window's z in the direction opposite to the text and
        // buttons, which use z − 0.0001.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, this.parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 10;

        Vector3   txVec3 = new Vector3(0.0f, 0.0f, this.parentPopBG.transform.position.z-0.0001f);

        //タイトル
        rects = new Rect[1];
        idxs = new int[] { 10 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        title = GUI3DTextureBase.Instantiate(0, txVec3, rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
        // Each part moves by minus half the window size, then by a fraction of it. Its net offset
        // from its start is therefore (fx − 0.5) × width and (fy − 0.5) × height, which for the
        // title is (0, 0.4 × popBGHeight).
        title.transform.Translate(new Vector3(-popBGWidth / 1.0f / 2.0f, -popBGHeight / 1.0f / 2.0f, 0.0f));

        float titleX0 = popBGWidth * 0.5f;
        float titleY0 = popBGHeight * 0.90f;

        title.transform.Translate(new Vector3(titleX0, titleY0, 0.0f));
        title.transform.parent = GUI.transform;
        title.layer = 10;

        //設置確認1
        string textString = "拡張すると作物、オブジェ、\nアバターアイテムの\n倉庫最大値が"+AppDefine.ADD_WAREHOUSE_NUM+"増えます";
        // This text includes AppDefine.ADD_WAREHOUSE_NUM; setInfo only clears it and never
        // replaces it.
        explain0 = GUI3DTextBase.Instantiate(0, textString, txVec3, TextAnchor.UpperCenter, TextAlignment.Center, 52, Color.black, m_moditer0, baseTextMaterial);

        explain0.transform.position = parentPopBG.transform.position;
        explain0.transform.Translate(-popBGWidth / 1.0f / 2.0f, -popBGHeight / 1.0f / 2.0f, -0.0001f);

        titleX0 = popBGWidth * 0.5f;
        titleY0 = popBGHeight * 0.80f;
        explain0.transform.Translate(titleX0, titleY0, 0.0f);
        explain0.transform.parent = GUI.transform;
        explain0.layer = 10;
        // Text lines take no touches because their MeshColliders are disabled.
        explain0.GetComponent<MeshCollider>().enabled = false;
        // explain0 is created with whatever baseTextMaterial holds. The field then takes
        // explain0's shared material, so explain1 and explain2 reuse it.
        this.baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        //設置確認2
        textString = "倉庫を拡張するには\n10ダイヤ必要です";
        // This default text stays until setInfo replaces it.
        explain1 = GUI3DTextBase.Instantiate(0, textString, txVec3, TextAnchor.UpperCenter, TextAlignment.Center, 50, Color.black, m_moditer0, baseTextMaterial);

        explain1.transform.position = parentPopBG.transform.position;
        explain1.transform.Translate(-popBGWidth / 1.0f / 2.0f, -popBGHeight / 1.0f / 2.0f, -0.0001f);

        titleX0 = popBGWidth * 0.5f;
        titleY0 = popBGHeight * 0.53f;
        explain1.transform.Translate(titleX0, titleY0, 0.0f);
        explain1.transform.parent = GUI.transform;
        explain1.layer = 10;
        explain1.GetComponent<MeshCollider>().enabled = false;

        //設置確認3
        textString = "倉庫を拡張しますか？";
        explain2 = GUI3DTextBase.Instantiate(0, textString, txVec3, TextAnchor.UpperCenter, TextAlignment.Center, 50, Color.black, m_moditer0, baseTextMaterial);

        explain2.transform.position = parentPopBG.transform.position;
        explain2.transform.Translate(-popBGWidth / 1.0f / 2.0f, -popBGHeight / 1.0f / 2.0f, -0.0001f);

        titleX0 = popBGWidth * 0.5f;
        titleY0 = popBGHeight * 0.38f;
        explain2.transform.Translate(titleX0, titleY0, 0.0f);
        explain2.transform.parent = GUI.transform;
        explain2.layer = 10;
        explain2.GetComponent<MeshCollider>().enabled = false;

        //はいボタン
        rects = new Rect[2];
        // Each button gets a pair of atlas indices for its normal and pressed images, and
        // ChangeTexture(0) or ChangeTexture(1) switches between them.
        idxs = new int[] { 2, 3 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        yesBtn = GUI3DTextureBase.Instantiate(0, txVec3, rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
        yesBtn.transform.Translate(new Vector3(-popBGWidth / 1.0f / 2.0f, -popBGHeight / 1.0f / 2.0f, 0.0f));

        titleX0 = popBGWidth * 0.75f;
        titleY0 = popBGHeight * 0.15f;
        // The net offset from the window centre is (+0.25, −0.35) times the window size, e.g. 64.6
        // right of centre for width 258.4. The close button mirrors it at −0.25.
        yesBtn.transform.Translate(new Vector3(titleX0, titleY0, 0.0f));
        yesBtn.transform.parent = GUI.transform;
        yesBtn.layer = 10;

        //閉じるボタン
        rects = new Rect[2];
        idxs = new int[] { 4, 5 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        endBtn = GUI3DTextureBase.Instantiate(0, txVec3, rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
        endBtn.transform.Translate(new Vector3(-popBGWidth / 1.0f / 2.0f, -popBGHeight / 1.0f / 2.0f, 0.0f));

        titleX0 = popBGWidth * 0.25f;
        titleY0 = popBGHeight * 0.15f;
        endBtn.transform.Translate(new Vector3(titleX0, titleY0, 0.0f));
        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 10;

        //カーテンの開始位置
        initPosY = -(popBGHeight + gameData.m_screen_height) / 1.0f / 2.0f;
    }

    /// <summary>
    /// Must run after InitView. The texts wrap at font size 50 within int(0.95 × popBGWidth), e.g.
    /// 258.4 gives 245. An image id of −1 hides that button; any other id n uses atlas entries n
    /// and n+1, so n = 6 shows the button_193 pair and n can be at most 9.
    /// </summary>
    public void setInfo(string exptext1, string exptext2, int yesBtnImgId, int endBtnImgId, bool leveMaxFlg=false)
    {
        string text = string.Empty;
        AppGameData gameData = AppFunc.Instance().getGameData();

        if (leveMaxFlg) {
            explain0.GetComponent<GUI3DTextBase>().ChangeText(string.Empty);
        }
        text = exptext1;
        text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, 50, (int)(this.popBGWidth*0.95f));
        explain1.GetComponent<GUI3DTextBase>().ChangeText(text);

        text = exptext2;
        text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, 50, (int)(this.popBGWidth * 0.95f));
        explain2.GetComponent<GUI3DTextBase>().ChangeText(text);
        
        //「はい」ボタン画像差し替え
        if (yesBtnImgId != -1) 
        {
            Rect[] rects = new Rect[2];
            int[] idxs = new int[] { yesBtnImgId, yesBtnImgId + 1 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
            yesBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
            // Resets the button to its normal frame in case it was left pressed.
            yesBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);

            yesBtn.SetActive(true);
        }
        else {
            yesBtn.SetActive(false);
        }

        //「閉じる」ボタン画像差し替え
        if (endBtnImgId != -1)
        {
            Rect[] rects = new Rect[2];
            int[] idxs = new int[] { endBtnImgId, endBtnImgId + 1 };
            rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
            endBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
            endBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);

            endBtn.SetActive(true);
        }
        else {
            endBtn.SetActive(false);
        }
    }

    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        // Replaces the yes button's mouse callbacks; it needs the button built by InitView.
        this.yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        this.endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // A press shows frame 1, and a release or exit shows frame 0, matching the normal and
        // pressed pairs set in setInfo.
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
        // Needs the views from setActive(true). The rise goes 100 units per frame, so from −899 it
        // passes 0 on the ninth frame and snaps to the origin.
        CurtainDefault3D.SetActive(true);

        this.SetInitPosition();
        this.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = this.consMoveY;

        //Load画面を消す
        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide()
    {
        // Hide keeps the moveY left by the entry animation, a large negative step, so the popup
        // drops out quickly. A rise cut short still has a positive step, so it is set here.
        if (this.moveY > 0) {
            this.moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }

    //===========================================================
    public void SetInitPosition()
    {
        // This is a relative move, so it is correct only when the object starts at y = 0, where
        // the exit in Update leaves it.
        this.gameObject.transform.Translate(0, initPosY, 0);
    }

    //===========================================================
    void Update()
    {
        if (this.isAnime)
        {
            var gameData = AppFunc.Instance().getGameData();
            // The code moves first and checks the bound afterwards, so the last step can
            // overshoot. The rise corrects this by snapping to the origin.
            this.gameObject.transform.Translate(0, moveY, 0);

            switch (dirAnime)
            {
                //--------------------------------
                // 入場
                //--------------------------------
                case 1:
                    if (moveY > 0) {
                        if (this.gameObject.transform.position.y > 0.0f) {
                            this.gameObject.transform.position = new Vector3(0, 0, 0);
                            // Stores the downward step for a later Hide, −100 ×
                            // m_screenGUIRect.height × 5, e.g. −500 for a height of 1.
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
                            this.isAnime = false;
                        }
                    }
                    break;
                    //--------------------------------
                    // 退場
                    //--------------------------------
                case -1:
                    if (this.gameObject.transform.position.y <= initPosY) {
                        CommonFunc.Instance().loadScreenIndicator(false);

                        // Rise overwrites this step with consMoveY before the next entry.
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        this.isAnime = false;

                        // setActive(false) destroys the GUI, curtain and materials, so another
                        // Rise needs setActive(true) first. Resetting the position to the origin
                        // lets the next SetInitPosition start from there.
                        this.setActive(false);
                        this.gameObject.SetActive(false);
                        CurtainDefault3D.SetActive(false);
                        this.gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }
    }
}
