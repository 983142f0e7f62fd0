/*
 * Shows a popup for redeeming a serial code for one campaign. It builds its own 3D interface from
 * a packed texture atlas: a nine-slice background, text meshes, arrow buttons and action buttons.
 * The flow is Instantiate and Init, which leave the window hidden, then setActive(true) to build
 * the view, setInfo to fill it, and Rise to slide it in. Update drives the slide animation and
 * polls the touch-screen keyboard whose text becomes serialCodeText. OnSend posts the code, and
 * getRequestSerialCode updates the parent's serialInfoList entry, hides this window and hands off
 * to the parent's success or error window. setActive(false) destroys everything InitView made, so
 * the view must be rebuilt before it is filled again.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SerialInputWindow :
        MonoBehaviour {
    /// <summary>
    /// Placeholder shown in serialCodeView while no code is entered; Update puts it back when the
    /// keyboard returns empty text.
    /// </summary>
    public const string serialCodeDefaultText = "ここをタップして入力してください";

    /// <summary>
    /// Hidden widget built from atlas slot 0; its renderer's shared material becomes baseMaterial
    /// for every later texture widget.
    /// </summary>
    public GameObject nullpopBG;

    /// <summary>
    /// Filled by setNinePlanePopWindow with the pieces of the popup background; recreated empty in
    /// Init.
    /// </summary>
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// Starts as a fraction of the screen size; Init multiplies it by the screen width once, so a
    /// 0.65535 fraction on a 1000-wide screen gives 655.35. Calling Init again would scale it a
    /// second time.
    /// </summary>
    public float popBGWidth = 0.65535f;
    public float popBGHeight = 0.87291f;

    /// <summary>
    /// Owner of this window; supplies serialInfoList and the list, success and error windows that
    /// control passes to.
    /// </summary>
    public myHomeBase parentBase { get; private set; }

    public GameObject GUI { get; private set; }

    public GameObject editBtn { get; private set; }

    public GameObject sendBtn { get; private set; }

    public GameObject endBtn { get; private set; }

    public GameObject noBtn { get; private set; }

    public GameObject title { get; private set; }

    public GameObject explainText0 { get; private set; }

    public GameObject explainText1 { get; private set; }

    public GameObject serialCodeView { get; private set; }

    public GameObject receiptNum { get; private set; }

    public GameObject errorExplain { get; private set; }

    public GameObject itemBase { get; private set; }

    public GameObject itemImage { get; private set; }

    public GameObject itemName { get; private set; }

    public GameObject itemNum { get; private set; }

    public GameObject itemExplain { get; private set; }

    public GameObject imgObjEffHav { get; private set; }

    public GameObject imgObjEffHp { get; private set; }

    public GameObject pageDown { get; private set; }

    public GameObject pageUp { get; private set; }

    public GameObject pageObj { get; private set; }

    /// <summary>
    /// True while Update is sliding the window; dirAnime is 1 for rising and -1 for hiding.
    /// </summary>
    public bool isAnime { get; private set; }

    public int dirAnime { get; private set; }

    /// <summary>
    /// Base per-frame step; Init sets it to 100 and Rise, Hide and Update derive moveY from it.
    /// </summary>
    public float consMoveY;
    /// <summary>
    /// Vertical distance applied by Update each frame during an animation; its sign gives the
    /// direction.
    /// </summary>
    public float moveY { get; private set; }

    /// <summary>
    /// Vertical offset that puts the window fully below the screen; computed at the end of InitView
    /// and used as the hide end point.
    /// </summary>
    public float initPosY { get; private set; }

    /// <summary>
    /// Full-screen dimmer placed just behind the popup; Rise shows it and the end of the hide
    /// animation hides it.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// Full-screen dimmer shown only while the touch keyboard is open.
    /// </summary>
    public GameObject CurtainKeyboard3D { get; private set; }

    /// <summary>
    /// Atlas source list; an index here is the slot id used in rectIds, and slots 12 and 13 are
    /// passed to the effect icon setup.
    /// </summary>
    public string[] textureImagePaths;
    public bool initCreateFlag = true;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rectangle of each packed texture inside texMain, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    /// <summary>
    /// pageMax is the number of reward items, and pageNow is the zero-based index into
    /// info.itemList of the item shown.
    /// </summary>
    public int pageMax;
    public int pageNow;

    /// <summary>
    /// Campaign being shown; its id is sent to the server and used to find the matching entry in
    /// the parent list.
    /// </summary>
    public SerialCampaign info;

    /// <summary>
    /// iskBoard is true from the moment OnEdit opens the keyboard until Update closes it, and keeps
    /// a second keyboard from being opened.
    /// </summary>
    TouchScreenKeyboard keyBoard;
    bool iskBoard = false;
    /// <summary>
    /// Entered code with newlines removed and cut to info.codeLength; an empty string means nothing
    /// has been entered.
    /// </summary>
    public string serialCodeText;

    // Static Function.
    public static SerialInputWindow Instantiate(myHomeBase parent) {
        // Create Game Object.
        GameObject gObj = new GameObject("SerialInputWindow");

        // Parenting under the home base ties the window's lifetime and hierarchy to it before Init
        // runs.
        gObj.transform.parent = parent.transform;
        gObj.AddComponent<SerialInputWindow>();
        // Init Component.
        gObj.GetComponent<SerialInputWindow>().Init(parent);

        return gObj.GetComponent<SerialInputWindow>();
    }

    /// <summary>
    /// Only sets sizes and empty state; no widgets exist until InitView runs from setActive(true).
    /// The window ends inactive, so Update does not run yet.
    /// </summary>
    public void Init(myHomeBase parent) {
        parentBase = parent;
        consMoveY = 100f;

        // Turns the width and height fractions into screen units using the game's screen
        // rectangle.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();

        AppGameData appGameData = AppFunc.Instance().getGameData();
        
        this.info = new SerialCampaign();
        
        // init 
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Frees the runtime-created atlas texture and materials, then runs the same teardown as
    /// hiding.
    /// </summary>
    public void OnDestroy() {
        UnityEngine.Object.Destroy(this.texMain);
        UnityEngine.Object.Destroy(this.baseMaterial);
        UnityEngine.Object.Destroy(this.baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// Passing true rebuilds the whole view from scratch, and passing false destroys it. setInfo
    /// and Rise rely on the objects InitView makes, so setActive(true) has to come first, which is
    /// the order getRequestSerialCode uses for the sibling windows.
    /// </summary>
    public void setActive(bool isActive) {
        gameObject.SetActive(isActive);
        if (!isActive) {
            UnityEngine.Object.Destroy(this.texMain);
            UnityEngine.Object.Destroy(this.baseMaterial);
            UnityEngine.Object.Destroy(this.baseTextMaterial);
            // All widgets are parented under GUI or parentPopBG, so destroying these two removes
            // every child object as well.
            UnityEngine.Object.Destroy(this.parentPopBG);
            UnityEngine.Object.Destroy(this.matPopBG);
            UnityEngine.Object.Destroy(this.GUI);
            UnityEngine.Object.Destroy(this.CurtainDefault3D);
        } else {
            InitView();
            // Run after InitView has dropped its references to the source textures, so the
            // originals loaded from Resources can be freed now that they are packed into texMain.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    /// <summary>
    /// Builds the atlas and material, the background and each widget. Every widget is placed
    /// relative to the popup, put on layer 10 and parented under GUI. One TextureMouse delegate
    /// object is shared: its callbacks are assigned just before the buttons that need them and
    /// cleared again afterwards.
    /// </summary>
    public void InitView() {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> TextMouse;
        TextMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> TextureMouse;
        TextureMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 vecZero = new Vector3(0f, 0f, 0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        this.initCreateFlag = false;
        // Slots 7 and 8, and slots 5 and 6, pair normal and pressed images for buttons; slot 8 is
        // never requested below.
        this.textureImagePaths = new string[] {
                "Image/null",               //0
                "Image/black_alpha",        //1
				"Image/GUI/Item/item_s",        //2
				"Image/GUI/Button/button_141_0",//3 page down
                "Image/GUI/Button/button_142_0",//4 page up
                "Image/GUI/Button/button_193_0",//5 endBtn
                "Image/GUI/Button/button_193_1",//6 endBtn
                "Image/GUI/Parts/parts_024",   //7 edit
                "Image/GUI/Parts/parts_024",   //8 edit
                "Image/GUI/Button/button_197_0",//9 sendBtn
                "Image/GUI/Button/button_197_1",//10   sedBtn
                "Image/GUI/Parts/parts_044",    //11 item back
                "Image/GUI/Button/button_up_001_0",//12 object effect harvest
                "Image/GUI/Button/button_stat_000_0",//13 object effect finish harvest
        };
        this.texBase = new Texture2D[this.textureImagePaths.Length];
        for (int i = 0; i < this.textureImagePaths.Length; i++) {
            this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
        }
        // Build texture list.
        this.texMain = new Texture2D(0, 0);
        // Packs with 1 pixel padding into at most 4096 pixels; the returned rectangles follow
        // texBase order, which keeps rectUVs[i] matched to textureImagePaths[i].
        this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);

        // Make Material.
        this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new Color(1f, 1f, 1f, 1f);

        // GUIテクスチャを破棄.
        for (int i = 0; i < this.textureImagePaths.Length; i++) {
            this.texBase[i] = null;
        }

        // ポップアップBG
        System.GC.Collect();
        AppTextureData appTextureData = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1f);
        // Builds the popBGWidth by popBGHeight nine-slice background under parentPopBG, with its
        // pieces collected in popBGs and its own material matPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(appTextureData.popPath["window_008"], appTextureData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1.0f,
                                                            popBGs,appTextureData.popRcUvs["window_008"],
                                                       parentPopBG, appGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, TextureMouse);

        // Popの中心をゲーム画面の中心に持ってくる.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));

        // rectIds starts as a fresh int[1], so it holds slot 0; the tmpRect allocation is replaced
        // by the array getGUI3DRectArray returns.
        Rect[] tmpRect = new Rect[1];
        int[] rectIds = new int[1];
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, -5.0f), tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                           appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        nullpopBG.transform.parent = this.GUI.transform;
        // From here on the widgets share the material the first texture widget ended up with, and
        // this is the material setActive(false) destroys.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        tmpRect = new Rect[1];
        rectIds = new int[] { 1 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                                                    appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Sits a tiny step behind the popup's z so the dimmer is drawn under the popup.
        CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z  + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        // Layer 10 is applied to every widget built here.
        CurtainDefault3D.layer = 10;
        CurtainDefault3D.SetActive(false);

        int fontSize;
        float moveX;
        float moveY;
        string text;
        fontSize = 48;
        vecZero = new Vector3(0f, 0f, 0f);
        text = "シリアルコード\nキャンペーン";
        // Created with a null text material; its resulting shared material is kept as
        // baseTextMaterial and passed to every later label.
        title = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                    TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, TextMouse, null);
        title.transform.position = parentPopBG.transform.position;
        // Placement pattern used throughout: start at the popup centre, shift by half the size to
        // the bottom-left corner and 0.0001 toward the camera, then move by fractions of the size.
        // Here 0.5 and 0.95 centre the title horizontally near the top.
        title.transform.Translate(-popBGWidth  / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.95f;
        title.transform.Translate(new Vector3(moveX, moveY, 0f));
        // Colliders on plain labels are turned off so only the buttons react to touches.
        title.GetComponent<MeshCollider>().enabled = false;
        title.layer = 10;
        title.transform.parent = GUI.transform;
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        fontSize = 42;
        vecZero = new Vector3(0f, 0f, 0f);
        text = "コードを入力すると\n以下のアイテムがもらえます";
        explainText0 = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                    TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, TextMouse, baseTextMaterial);
        explainText0.transform.position = parentPopBG.transform.position;
        explainText0.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.89f;
        explainText0.transform.Translate(new Vector3(moveX, moveY, 0f));
        explainText0.GetComponent<MeshCollider>().enabled = false;
        explainText0.layer = 10;
        explainText0.transform.parent = GUI.transform;

        tmpRect = new Rect[1];
        rectIds = new int[] { 11 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        this.itemBase = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                           appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        itemBase.transform.position = parentPopBG.transform.position;
        // The reward panel is shown at 75 percent of its atlas size and centred at 63 percent of
        // the popup height.
        itemBase.transform.localScale = new Vector3(itemBase.transform.localScale.x * 0.75f, itemBase.transform.localScale.y * 0.75f, itemBase.transform.localScale.z);
        itemBase.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.63f;
        itemBase.transform.Translate(new Vector3(moveX, moveY, 0f));
        itemBase.GetComponent<MeshCollider>().enabled = false;
        itemBase.layer = 10;
        itemBase.transform.parent = GUI.transform;

        tmpRect = new Rect[1];
        rectIds = new int[] { 2 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        this.itemImage = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                           appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        itemImage.transform.position = itemBase.transform.position ;
        float itemImageScaleRate;
        // Makes the icon width 90 percent of the panel height. With a panel 200 high and an icon
        // 100 wide, the rate is 1.8 and the icon becomes 180 wide; the height is scaled by the
        // same rate.
        itemImageScaleRate = this.itemBase.transform.localScale.y * 0.9f / this.itemImage.transform.localScale.x;
        this.itemImage.transform.localScale = new Vector3(this.itemImage.transform.localScale.x * itemImageScaleRate, this.itemImage.transform.localScale.y * itemImageScaleRate, 1f);
        // Moves the icon from the panel centre so that its left edge meets the panel's left edge:
        // -panel/2 + icon/2.
        moveX = -this.itemBase.transform.localScale.x / 2f + this.itemImage.transform.localScale.x / 2f ;
        moveY = 0f;
        this.itemImage.transform.Translate(moveX, moveY,-0.0001f);
        this.itemImage.GetComponent<MeshCollider>().enabled = false;
        this.itemImage.layer = 10;
        this.itemImage.transform.parent = GUI.transform;

        fontSize = 38;
        vecZero = new Vector3(0f, 0f, 0f);
        text = string.Empty;
        itemName = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                    TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, TextMouse, baseTextMaterial);
        itemName.transform.position = itemBase.transform.position;
        // The item labels are measured from the panel's bottom-left corner and start 1.1 icon
        // widths to the right, clear of the icon. The name sits at 0.85 of the panel height, the
        // count at 0.6 and the explanation at 3.7/8.
        itemName.transform.Translate(-itemBase.transform.localScale.x / 2f, -itemBase.transform.localScale.y / 2f, -0.0001f);

        moveX = itemImage.transform.localScale.x * 1.1f;
        moveY = itemBase.transform.localScale.y * 0.85f;
        itemName.transform.Translate(new Vector3(moveX, moveY, 0f));
        itemName.GetComponent<MeshCollider>().enabled = false;
        itemName.layer = 10;
        itemName.transform.parent = GUI.transform;

        fontSize = 38;
        vecZero = new Vector3(0f, 0f, 0f);
        text = string.Empty;
        itemNum = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                   TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, TextMouse, baseTextMaterial);
        itemNum.transform.position = itemBase.transform.position;
        itemNum.transform.Translate(-itemBase.transform.localScale.x / 2f, -itemBase.transform.localScale.y / 2f, -0.0001f);

        moveX = itemImage.transform.localScale.x * 1.1f;
        moveY = itemBase.transform.localScale.y * 0.6f;
        itemNum.transform.Translate(new Vector3(moveX, moveY, 0f));
        itemNum.GetComponent<MeshCollider>().enabled = false;
        itemNum.layer = 10;
        itemNum.transform.parent = GUI.transform;

        fontSize = 38;
        text = string.Empty;
        itemExplain = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                   TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, TextMouse, baseTextMaterial);
        itemExplain.transform.position = itemBase.transform.position;
        itemExplain.transform.Translate(-itemBase.transform.localScale.x / 2f, -itemBase.transform.localScale.y / 2f, -0.0001f);

        moveX = itemImage.transform.localScale.x * 1.1f;
        moveY = itemBase.transform.localScale.y / 8f * 3.7f ;
        itemExplain.transform.Translate(new Vector3(moveX, moveY, 0f));
        itemExplain.GetComponent<MeshCollider>().enabled = false;
        itemExplain.layer = 10;
        itemExplain.transform.parent = GUI.transform;

        // Both arrows call OnArrow. The first Instantiate argument is 0 for pageDown and 1 for
        // pageUp, matching the cases OnArrow switches on through gui.id.
        TextureMouse.onUpAsButton = OnArrow;
        tmpRect = new Rect[1];
        rectIds = new int[] { 3 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        pageDown = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                           appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1); // left.
        pageDown.transform.position = itemBase.transform.position;
        // The arrows sit at the reward panel's height, 43 percent of the popup width left and
        // right of its centre.
        moveX = -popBGWidth * 0.43f;
        moveY = 0f;
        pageDown.transform.Translate(new Vector3(moveX, moveY, 0f));
        pageDown.layer = 10;
        pageDown.transform.parent = GUI.transform;

        tmpRect = new Rect[1];
        rectIds = new int[] { 4 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        pageUp = GUI3DTextureBase.Instantiate(1, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                          appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1); // right.
        pageUp.transform.position = itemBase.transform.position;
        moveX = popBGWidth * 0.43f;
        moveY = 0f;
        pageUp.transform.Translate(new Vector3(moveX, moveY, 0f));
        pageUp.layer = 10;
        pageUp.transform.parent = GUI.transform;
        TextureMouse.onUpAsButton = null;

        fontSize = 42;
        vecZero = new Vector3(0f, 0f, 0f);
        // Placeholder only; setInfo and OnArrow overwrite it with the real page count.
        text = "1/2";
        pageObj = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                  TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, TextMouse, baseTextMaterial);
        pageObj.transform.position = parentPopBG.transform.position;
        pageObj.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.93f;
        moveY = popBGHeight * 0.55f;
        pageObj.transform.Translate(new Vector3(moveX, moveY, 0f));
        pageObj.GetComponent<MeshCollider>().enabled = false;
        pageObj.layer = 10;
        pageObj.transform.parent = GUI.transform;

        fontSize = 40;
        vecZero = new Vector3(0f, 0f, 0f);
        // Placeholder only; setInfo replaces it with the campaign's acceptance period or the
        // no-limit text.
        text = "受付期間:2014/04/25〜2015/04/25";
        explainText1 = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                    TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, TextMouse, baseTextMaterial);
        explainText1.transform.position = parentPopBG.transform.position;
        explainText1.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.45f;
        explainText1.transform.Translate(new Vector3(moveX, moveY, 0f));
        explainText1.GetComponent<MeshCollider>().enabled = false;
        explainText1.layer = 10;
        explainText1.transform.parent = GUI.transform;

        // Press feedback for the buttons built next: texture 1 while held, and texture 0 on
        // release or when the touch leaves the button.
        TextureMouse.onDown = OnBtnDown;
        TextureMouse.onUp = OnBtnUp;
        TextureMouse.onExit = OnBtnExit;

        TextureMouse.onUpAsButton = OnEdit;
        tmpRect = new Rect[1];
        rectIds = new int[] { 7 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        this.editBtn = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                           appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1); // edit.
        editBtn.transform.position = parentPopBG.transform.position;
        editBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.35f;
        editBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
        editBtn.layer = 10;
        editBtn.transform.parent = GUI.transform;

        // Cleared so the labels created next get no button behaviour.
        TextureMouse.onDown = null;
        TextureMouse.onUp = null;
        TextureMouse.onExit = null;
        TextureMouse.onUpAsButton = null;
        fontSize = 40;
        vecZero = new Vector3(0f, 0f, 0f);
        text = serialCodeDefaultText;
        serialCodeView = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                     TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, TextMouse, baseTextMaterial);
        // The code text is drawn on top of the edit button, one step nearer the camera;
        // errorExplain shares this spot and is the one seen when setInfo hides the button and code
        // view.
        serialCodeView.transform.position = editBtn.transform.position;
        serialCodeView.transform.Translate(new Vector3(0, 0, -0.0001f));
        serialCodeView.GetComponent<MeshCollider>().enabled = false;
        serialCodeView.layer = 10;
        serialCodeView.transform.parent = GUI.transform;

        fontSize = 40;
        vecZero = new Vector3(0f, 0f, 0f);
        text = string.Empty;
        errorExplain = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                     TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.red, TextMouse, baseTextMaterial);
        errorExplain.transform.position = serialCodeView.transform.position;
        errorExplain.GetComponent<MeshCollider>().enabled = false;
        errorExplain.layer = 10;
        errorExplain.transform.parent = GUI.transform;

        fontSize = 40;
        vecZero = new Vector3(0f, 0f, 0f);
        text = "残り受取可能回数";
        receiptNum = GUI3DTextBase.Instantiate(0, text, vecZero,
                                                   TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, TextMouse, baseTextMaterial);
        receiptNum.transform.position = parentPopBG.transform.position;
        receiptNum.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.25f;
        receiptNum.transform.Translate(new Vector3(moveX, moveY, 0f));
        receiptNum.GetComponent<MeshCollider>().enabled = false;
        receiptNum.layer = 10;
        receiptNum.transform.parent = GUI.transform;

        TextureMouse.onDown = OnBtnDown;
        TextureMouse.onUp = OnBtnUp;
        TextureMouse.onExit = OnBtnExit;

        TextureMouse.onUpAsButton = OnSend;
        tmpRect = new Rect[2];
        // Two slots give the send button its normal and pressed textures, switched by
        // ChangeTexture(0) and ChangeTexture(1).
        rectIds = new int[] { 9, 10 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        this.sendBtn = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                            appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1); // send.
        sendBtn.transform.position = parentPopBG.transform.position;
        sendBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.75f;
        moveY = popBGHeight * 0.13f;
        sendBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
        sendBtn.layer = 10;
        sendBtn.transform.parent = GUI.transform;

        // endBtn and noBtn both close the window through OnNo and use the same textures. endBtn
        // sits at 25 percent of the width beside send at 75 percent, and noBtn sits centred,
        // starts hidden and is shown alone when input is not allowed.
        TextureMouse.onUpAsButton = OnNo;
        tmpRect = new Rect[2];
        rectIds = new int[] { 5, 6 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        this.endBtn = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                          appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1); // end.
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.25f;
        moveY = popBGHeight * 0.13f;
        endBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
        endBtn.layer = 10;
        endBtn.transform.parent = GUI.transform;

        TextureMouse.onUpAsButton = OnNo;
        tmpRect = new Rect[2];
        rectIds = new int[] { 5, 6 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        this.noBtn = GUI3DTextureBase.Instantiate(0, vecZero, tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                         appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1); // null.
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        moveX = popBGWidth * 0.5f;
        moveY = popBGHeight * 0.13f;
        noBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
        noBtn.layer = 10;
        noBtn.transform.parent = GUI.transform;
        noBtn.SetActive(false);

        TextureMouse.onDown = null;
        TextureMouse.onUp = null;
        TextureMouse.onExit = null;
        TextureMouse.onUpAsButton = null;

        tmpRect = new Rect[1];
        rectIds = new int[] { 1 };
        tmpRect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectIds);
        CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), tmpRect, this.textureImagePaths[rectIds[0]], this.baseMaterial,
                                                                                    appGameData.m_ScaleGUI, TextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Placed at z -9.5, unlike CurtainDefault3D, which sits just behind the popup.
        CurtainKeyboard3D.transform.Translate(0f, 0f, -9.5f);
        CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainKeyboard3D.transform.parent = GUI.transform;
        CurtainKeyboard3D.layer = 10;
        CurtainKeyboard3D.SetActive(false);

        // オブジェクト効果アイコン作成
        imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object,
                                imgObjEffHav, itemImage, null, 12, -0.0001f, rectUVs, textureImagePaths, baseMaterial, TextureMouse, GUI, 10);
        imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object,
                                imgObjEffHp, itemImage, null, 13, -0.0002f, rectUVs, textureImagePaths, baseMaterial, TextureMouse, GUI, 10);
        
        // Start and end point of the slide. With a popup 900 high on a 1000-high screen this gives
        // -950, half of both heights below centre.
        initPosY = - (popBGHeight + appGameData.m_screen_height) / 2f;
    }

    /// <summary>
    /// Fills a freshly built view from a campaign, resets the code and page to the first item, and
    /// decides whether input is allowed. info.itemList must hold at least one item because item 0
    /// is shown at once.
    /// </summary>
    public void setInfo(SerialCampaign info) {
        string dispText = string.Empty;
        this.info = info;
        serialCodeText = string.Empty;
        pageNow = 0;
        pageMax = info.itemList.Count;
        int[] dispTimes;

        bool isNotUsable = false;
        dispText = info.name;
        title.GetComponent<GUI3DTextBase>().ChangeText(dispText);

        int stringMrgn = 44;
        dispText = info.text;
        // Wraps the campaign text to 90 percent of the popup width with a margin value of 44.
        dispText = CommonFunc.Instance().setAutomaticCarrierReturn3D(dispText, stringMrgn, (int)(popBGWidth * 0.9f));
        explainText0.GetComponent<GUI3DTextBase>().ChangeText(dispText);
        setItem(info.itemList[0]);

        dispText = "受付期間 ";
        // A range is shown only when both start and end are set; otherwise the no-limit text is
        // shown. splitDateTime is read as year, month, day, hour and minute at indices 0 to 4,
        // zero-padded to 4 or 2 digits.
        if (info.acceptStDttm != string.Empty && info.acceptEdDttm != string.Empty) {
            dispTimes = CommonFunc.Instance().splitDateTime(info.acceptStDttm);
            dispText += dispTimes[0].ToString("d4") + "/";
            dispText += dispTimes[1].ToString("d2") + "/";
            dispText += dispTimes[2].ToString("d2") + " ";
            dispText += dispTimes[3].ToString("d2") + ":";
            dispText += dispTimes[4].ToString("d2"); 
            dispText += "〜";
            dispTimes = CommonFunc.Instance().splitDateTime(info.acceptEdDttm);
            dispText += dispTimes[0].ToString("d4") + "/";
            dispText += dispTimes[1].ToString("d2") + "/";
            dispText += dispTimes[2].ToString("d2") + " ";
            dispText += dispTimes[3].ToString("d2") + ":";
            dispText += dispTimes[4].ToString("d2"); 
        } else {
            dispText += "無期限";
        }
        explainText1.GetComponent<GUI3DTextBase>().ChangeText(dispText);

        receiptNum.renderer.material.color = Color.black;
        dispText = "残り受取可能回数 ";
        // A positive value shows the remaining count. A negative value hides the line. Zero shows
        // the no-more-receipts text in red and blocks input.
        if (info.receiptRem > 0) {
            dispText += info.receiptRem.ToString() + "回";
        } else if (info.receiptRem < 0) {
            dispText = string.Empty;
        } else {
            isNotUsable = true;
            dispText = "もう受け取ることはできません";
            receiptNum.renderer.material.color = Color.red;
        }
        receiptNum.GetComponent<GUI3DTextBase>().ChangeText(dispText);

        // pageNow is 0 here, so with several items pageDown starts hidden and pageUp shown; with
        // one item both arrows stay hidden.
        if (pageMax > 1) {
            if (pageNow < 1) {
                pageDown.SetActive(false);
            } else {
                pageDown.SetActive(true);
            }
        } else {
            pageDown.SetActive(false);
        }

        if (pageMax > 1) {
            if (pageMax - pageNow <= 0) {
                pageUp.SetActive(false);
            } else {
                pageUp.SetActive(true);
            }
        } else {
            pageUp.SetActive(false);
        }

        // The label is one-based: the first of three items reads 1/3.
        dispText = (pageNow + 1).ToString() + "/" + pageMax.ToString();
        pageObj.GetComponent<GUI3DTextBase>().ChangeText(dispText);

        if (pageMax <= 1) {
            pageObj.SetActive(false);
        } else {
            pageObj.SetActive(true);
        }

        // The checks run in order and each one is skipped once isNotUsable is set, so the first
        // reason found supplies the red message. When the block comes from a zero receipt count,
        // the message stays empty because the reason is already shown in receiptNum.
        DateTime nowTime = DateTime.Now;
        dispText = string.Empty;
        // Compares local time with the acceptance start; before it, input is blocked.
        if (info.acceptStDttm != string.Empty && !isNotUsable) {
            DateTime tStTime = CommonFunc.Instance().setDateTime(info.acceptStDttm);
            if (nowTime < tStTime) {
                isNotUsable = true;
                dispText = "受付期限前なので入力できません";
            }
        }

        // After the acceptance end, input is blocked.
        if (info.acceptEdDttm != string.Empty && !isNotUsable) {
            DateTime tStTime = CommonFunc.Instance().setDateTime(info.acceptEdDttm);
            if (nowTime > tStTime) {
                isNotUsable = true;
                dispText = "受付は終了しました";
            }
        }

        // A status of 1 blocks input with the input-forbidden message.
        if (info.status == 1 && !isNotUsable) {
            isNotUsable = true;
            dispText = "入力が禁止されています";
        }

        // A lockout time still in the future blocks input, and the message shows that time
        // followed by the locked-until text.
        if (info.lockOutDttm != string.Empty && !isNotUsable) {
            DateTime tStTime = CommonFunc.Instance().setDateTime(info.lockOutDttm);
            if (nowTime < tStTime) {
                isNotUsable = true;
                dispText += tStTime.Year.ToString("d4") + "/";
                dispText += tStTime.Month.ToString("d2") + "/";
                dispText += tStTime.Day.ToString("d2") + " ";
                dispText += tStTime.Hour.ToString("d2") + ":";
                dispText += tStTime.Minute.ToString("d2");
                dispText += "まで入力が禁止されています";
            }
        }

        // When blocked, only the centred noBtn and the error line remain; otherwise the edit,
        // code, send and end controls are shown and the error line is cleared.
        if (isNotUsable) {
            noBtn.SetActive(true);
            sendBtn.SetActive(false);
            endBtn.SetActive(false);
            serialCodeView.SetActive(false);
            editBtn.SetActive(false);
            errorExplain.GetComponent<GUI3DTextBase>().ChangeText(dispText);
        } else {
            noBtn.SetActive(false);
            sendBtn.SetActive(true);
            endBtn.SetActive(true);
            serialCodeView.SetActive(true);
            editBtn.SetActive(true);
            errorExplain.GetComponent<GUI3DTextBase>().ChangeText(string.Empty);
        }
    }

    /// <summary>
    /// Fills the reward panel for one item. The name comes from getItemName: crop kinds add a
    /// suffix, Object replaces it with the object data name, and other kinds keep it as is. The
    /// explanation comes from the matching data table, and an unlisted kind leaves it empty.
    /// </summary>
    public void setItem(ItemInfo item) {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        string name = string.Empty;
        string num = item.num.ToString();
        string explain = string.Empty;
        name = CommonFunc.Instance().getItemName(item.kind, item.id);
        switch (item.kind) {
        case ItemKind.Crop:
            name += "のタネ";
            explain = appGameData.getCropData(item.id).explanation;
            break;
        case ItemKind.CropB:
            name += " B";
            explain = appGameData.getCropData(item.id).explanation;
            break;
        case ItemKind.CropA:
            name += " A";
            explain = appGameData.getCropData(item.id).explanation;
            break;
        case ItemKind.CropS:
            name += " S";
            explain = appGameData.getCropData(item.id).explanation;
            break;
        case ItemKind.Object:
            name = appGameData.getObjectData(item.id).name;
            explain = appGameData.getObjectData(item.id).explanation;
            break;
        case ItemKind.Avatar:
            explain = appGameData.getAvatarData(item.id).explanation;
            break;
        case ItemKind.Item:
            explain = appGameData.getItemData(item.id).explanation;
            break;
        }

        itemImage.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, item.kind, item.id, TextureSizeKind.S);
        // The shown count comes from getItemNum, which replaces the plain number set at the start.
        num = CommonFunc.Instance().getItemNum(item.kind, item.num);
        itemName.GetComponent<GUI3DTextBase>().ChangeText(name);
        itemNum.GetComponent<GUI3DTextBase>().ChangeText(num);
        // Wraps the explanation to the space right of the icon: the panel width minus 1.1 icon
        // widths, with a margin value of 38 to match the font size.
        explain = CommonFunc.Instance().setAutomaticCarrierReturn3D(explain , 38, (int)(itemBase.transform.localScale.x - itemImage.transform.localScale.x * 1.1f));
        itemExplain.GetComponent<GUI3DTextBase>().ChangeText(explain);

        // The effect icons are shown only for Object items, each when checkObjectEffect reports
        // that effect for the item id; for any other kind both are hidden.
        bool viewFlag = false;
        if (item.kind == ItemKind.Object) {
            viewFlag = CommonFunc.Instance().checkObjectEffect(item.id, EventKind.ObjectHarvest);
        }
        imgObjEffHav.SetActive(viewFlag);
        viewFlag = false;
        if (item.kind == ItemKind.Object) {
            viewFlag = CommonFunc.Instance().checkObjectEffect(item.id, EventKind.ObjectFAH);
        }
        imgObjEffHp.SetActive(viewFlag);
    }

    /// <summary>
    /// Resets the pressed texture, starts the hide slide and at once reactivates the parent's
    /// serial list window while this one is still moving out.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        Hide();

        parentBase.serialListWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the keyboard prefilled with the current code and shows the keyboard curtain; Update
    /// reads the result. iskBoard keeps repeated taps from opening another keyboard.
    /// </summary>
    public void OnEdit(GUI3DTextureBase gui) {
        CommonFunc.Instance().debugLog(gui.id);
        if (!iskBoard) {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            string dispStr = serialCodeText;
            iskBoard = true;
            keyBoard = TouchScreenKeyboard.Open(dispStr, TouchScreenKeyboardType.Default);
            CurtainKeyboard3D.SetActive(true);
        }
    }

    /// <summary>
    /// With no code entered, plays the error sound and raises a red message. Otherwise it strips
    /// newlines and posts the campaign id and code to serial.input, and the reply arrives in
    /// getRequestSerialCode.
    /// </summary>
    public void OnSend(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnYes");
        if (serialCodeText == string.Empty) {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("シリアルコードが入力されていません");
            AppManager.GetAppManager().miniMesWnd.Rise(10f);
        } else {
            serialCodeText = serialCodeText.Replace("\n", string.Empty);
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            var param = new Hashtable();
            param.Add("id", info.id.ToString());
            param.Add("code", serialCodeText);
            SingletonMonoBehaviour<ApiRequest>.Instance.Request("serial.input", param, getRequestSerialCode);
        }
    }


    /// <summary>
    /// gui.id picks the direction: 0 steps back, never below 0, and 1 steps forward. Arrow
    /// visibility, the page label and the shown item are then recomputed from pageNow.
    /// </summary>
    public void OnArrow(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        gui.ChangeTexture(0);
        int btnId = gui.id;
        string disp = string.Empty;
        switch (btnId) {
        case 0: // left.
            pageNow--;
            if (pageNow < 0) {
                pageNow = 0;
            }
            break;
        case 1: // right.
            pageNow++;
            if (pageNow >= pageMax ) {
                pageNow = pageMax ;
            }
            break;
        default:
            break;
        }

        if (pageMax > 1) {
            if (pageNow < 1) {
                pageDown.SetActive(false);
            } else {
                pageDown.SetActive(true);
            }
        } else {
            pageDown.SetActive(false);
        }

        if (pageMax > 1) {
            // Hides pageUp on the last page. With 3 items and pageNow 2: 3 - (2 + 1) = 0, so it is
            // hidden.
            if (pageMax - (pageNow + 1) <= 0) {
                pageUp.SetActive(false);
            } else {
                pageUp.SetActive(true);
            }
        } else {
            pageUp.SetActive(false);
        }

        disp = (pageNow + 1).ToString() + "/" + pageMax.ToString();
        pageObj.GetComponent<GUI3DTextBase>().ChangeText(disp);

        setItem(info.itemList[pageNow]);
    }
    /// <summary>
    /// Pressed-state texture; OnBtnUp and OnBtnExit return it to texture 0.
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
    /// Shows the dimmer, moves the window down by initPosY, activates it and starts the upward
    /// slide with a step of consMoveY. Translate is relative, so the window must start at the
    /// origin, where the end of the hide animation leaves it.
    /// </summary>
    public void Rise() {
        CurtainDefault3D.SetActive(true);

        SetInitPosition();
        this.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// Starts the downward slide. A positive step is replaced by -consMoveY times the GUI rect
    /// height times 5, so with a height of 2 the step is -1000 per frame. A step that is already
    /// negative is kept.
    /// </summary>
    public void Hide() {
        this.dirAnime = -1;
        this.isAnime = true;
        if (this.moveY > 0f) {
            this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
        }
    }

    public void SetInitPosition() {
        this.gameObject.transform.Translate(0f, this.initPosY, 0f);
    }

    /// <summary>
    /// While animating, moves the window by moveY each frame. Rising ends once y passes 0: the
    /// window snaps to the origin and a hide step is set ready. Hiding ends at or below initPosY.
    /// </summary>
    void Update() {
        if (this.isAnime) {
            AppGameData appGameData = AppFunc.Instance().getGameData();
            this.gameObject.transform.Translate(0f, this.moveY, 0f);
            switch (this.dirAnime) {
            case 1:
                if (this.moveY > 0f) {
                    if (this.gameObject.transform.position.y > 0f) {
                        this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
                        this.moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5f;
                        this.isAnime = false;
                    }
                }
                break;
            case -1:
                if (this.gameObject.transform.position.y <= this.initPosY) {
                    // Hides the loading indicator shown before the handoff and resets the step to
                    // positive for the next Rise.
                    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                    this.moveY = consMoveY * appGameData.m_screenGUIRect.height;
                    this.isAnime = false;
                    CurtainDefault3D.SetActive(false);

                    // Destroys the built view, deactivates the window and returns it to the origin
                    // for the next Rise; setActive(true) must run again before setInfo is called.
                    setActive(false);
                    this.gameObject.SetActive(false);
                    this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
                }
                break;
            }
        }

        // Polls the open keyboard. A finished, non-cancelled entry is taken; a cancel leaves the
        // previous code. If the keyboard disappears without finishing, the state is closed without
        // reading any text.
        if(iskBoard) {
            if (keyBoard.done) {
                if (!keyBoard.wasCanceled) {
                    CommonFunc.Instance().debugLog("key");
                    string text = keyBoard.text;
                    CommonFunc.Instance().debugLog(text);
                    // Non-empty text loses its newlines and is cut to info.codeLength, so with a
                    // length of 8, ABCDEFGHIJ becomes ABCDEFGH. Empty text clears the code and
                    // restores the placeholder.
                    if (text != string.Empty) {
                        text = text.Replace("\n", string.Empty);
                        if (text.Length > info.codeLength) {
                            text = text.Substring(0, info.codeLength);
                        }
                        serialCodeText = text;
                        CommonFunc.Instance().debugLog(serialCodeText);
                        serialCodeView.GetComponent<GUI3DTextBase>().ChangeText(serialCodeText);
                    } else {
                        text = serialCodeDefaultText;
                        serialCodeText = string.Empty;
                        serialCodeView.GetComponent<GUI3DTextBase>().ChangeText(text);
                    }
                }
                iskBoard = false;
                CurtainKeyboard3D.SetActive(false);
                keyBoard.active = false;
            } else {
                if (!TouchScreenKeyboard.visible) {
                    iskBoard = false;
                    CurtainKeyboard3D.SetActive(false);
                    keyBoard.active = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns early when serverRequestState rejects the result. On code 0, the campaign's entry in
    /// the parent list gets its remaining receipts from receipt_rem, or 0 if that is missing or
    /// null, and the success window is built, filled and raised. Any other code chooses an error
    /// message and passes it to the error window.
    /// </summary>
    public void getRequestSerialCode(ApiRequest.Result result) {
        CommonFunc.Instance().debugLog("RequestSerialCode");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            return;
        }
        AppManager.GetAppManager().loadAndServerObjActive(false);
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            CommonFunc.Instance().debugLog("RequestSerialCode ok");
            var responseInfo = (IDictionary)Json.Deserialize(result.text);
            for (int i = 0; i < parentBase.serialInfoList.Count; i++) {
                if (parentBase.serialInfoList[i].id != info.id) {
                    continue;
                }
                // The entry is read into a local, changed and written back at the same index.
                SerialCampaign tInfo = parentBase.serialInfoList[i];
                tInfo.receiptRem = 0;
                if (responseInfo.Contains("receipt_rem") && responseInfo["receipt_rem"] != null) {
                    tInfo.receiptRem = int.Parse(responseInfo["receipt_rem"].ToString());
                }
                parentBase.serialInfoList[i] = tInfo;
                break;
            }

            // Shows the indicator that the end of this window's hide animation turns off again.
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            Hide();
            parentBase.serialSuccessWindow.setActive(true);
            parentBase.serialSuccessWindow.setInfo(info);
            parentBase.serialSuccessWindow.Rise();

            return;
        } else {
            // Resets the server request state on the error path before choosing a message.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> TextureMouse;
            TextureMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string str = string.Empty;
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
            case 1:
                str = "キャンペーンが存在しません";
                break;
            case 2:
                str = "キャンペーンが開始前です";
                break;
            case 3:
                str = "キャンペーンが終了後です";
                break;
            case 4:
                str = "特典をすでに受取済みです";
                break;
            case 5:
                str = "受取制限を超えています";
                break;
            case 6:
                str = "入力が禁止されています";
                break;
            case 7:
                str = "入力制限中です";
                break;
            // An invalid-code reply also carries the campaign status and an optional lockout time.
            // Both are stored on the parent's entry so a later setInfo can block input with status
            // 1 or a future lockout.
            case 8:
                str = "不正なコードです";
                var responseInfo = (IDictionary)Json.Deserialize(result.text);
                for (int i = 0; i < parentBase.serialInfoList.Count; i++) {
                    if (parentBase.serialInfoList[i].id != info.id) {
                        continue;
                    }
                    SerialCampaign tInfo = parentBase.serialInfoList[i];
                    // Expects status to be present in the reply and parses its text as an integer.
                    tInfo.status = int.Parse(responseInfo["status"].ToString());
                    tInfo.lockOutDttm = string.Empty;
                    if (responseInfo["lockout_dttm"] != null) {
                        tInfo.lockOutDttm = responseInfo["lockout_dttm"].ToString();
                    }
                    parentBase.serialInfoList[i] = tInfo;
                    break;
                }
                break;
            case 9:
                str = "使用済みのコードです";
                break;
            default:
                str = "入力エラーが発生しました";
                break;
            }
            // Starts this window's slide out while the error window is built with the chosen
            // message and raised.
            Hide();
            parentBase.serialErrorWindow.setActive(true);
            parentBase.serialErrorWindow.setInfo(info, str);
            parentBase.serialErrorWindow.Rise();
        }
    }
}
