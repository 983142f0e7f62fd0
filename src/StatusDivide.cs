/// <summary>
/// Shows a popup that slides in from below, where the player splits the user's statusPt between two
/// counters and sends the split to the server. Instantiate attaches the component under a farm or
/// quest parent and leaves it inactive. setActive(true) builds every widget in InitView from one
/// packed texture atlas and hides the parent's short menu, and Rise slides the panel up. Arrow
/// buttons change DivStrPt and DivIntPt through OnArrow, while setStatusView redraws the counters
/// and shows only the arrows that keep the split within the points held and the per-counter caps.
/// OnYes posts the split as "user.up_status", getRequestStatusDivide applies the reply and calls
/// Hide, and once Update has slid the panel below the screen it tears the widgets down through
/// setActive(false), which restores the short menu.
/// </summary>
public class StatusDivide : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Placeholder widget built from atlas entry 0. InitView creates it only to take its renderer's
    /// material into baseMaterial, then deactivates it.
    /// </summary>
    public UnityEngine.GameObject nullpopBG;
    /// <summary>
    /// Receives the pieces that setNinePlanePopWindow creates for the window background. Init
    /// leaves it as an empty list and InitView fills it.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> popBGs;
    /// <summary>
    /// Parent of the window background pieces. Its z is the reference depth for the panel: buttons
    /// and labels sit 0.0001 in front of it and the curtain sits just behind it.
    /// </summary>
    public UnityEngine.GameObject parentPopBG;
    public UnityEngine.Material matPopBG;
    /// <summary>
    /// Starts as a fraction of the screen width and becomes an absolute size in Init. For example,
    /// with m_screenRect.width 640 it becomes about 355.4. The widget offsets in InitView are
    /// fractions of this value.
    /// </summary>
    public float popBGWidth = 0.55535f;
    /// <summary>
    /// Same conversion as popBGWidth, applied to height. For example, a screen height of 960 gives
    /// about 838.0.
    /// </summary>
    public float popBGHeight = 0.87291f;
    /// <summary>
    /// Per-frame slide step, set to 100 by Init. It is the rise speed and the base of the faster
    /// fall speed.
    /// </summary>
    public float consMoveY;
    /// <summary>
    /// Atlas source list. A widget picks its image by index into this array, and the same index
    /// selects its rect in rectUVs.
    /// </summary>
    public string[] textureImagePaths;
    /// <summary>
    /// Source textures. They are held only while texMain is packed and are cleared right after.
    /// </summary>
    public UnityEngine.Texture2D[] texBase;
    public UnityEngine.Texture2D texMain;
    /// <summary>
    /// UV rects returned by PackTextures, one per entry of textureImagePaths in the same order.
    /// </summary>
    public UnityEngine.Rect[] rectUVs;
    /// <summary>
    /// Material shared by the texture widgets. Once the placeholder is built, it is replaced by
    /// that widget's renderer material, and setActive(false) destroys whichever material it holds
    /// at that point.
    /// </summary>
    public UnityEngine.Material baseMaterial;
    /// <summary>
    /// Text material taken from the title label and passed to each later label so they share it.
    /// </summary>
    public UnityEngine.Material baseTextMaterial;
    /// <summary>
    /// Points assigned to the first counter in this session. InitView, OnReset and Rise reset it to
    /// 0, and OnArrow keeps it between 0 and AppDefine.STR_MAX.
    /// </summary>
    public int DivStrPt;
    /// <summary>
    /// Points assigned to the second counter. OnArrow keeps it between 0 and AppDefine.INTE_MAX and
    /// the same methods reset it.
    /// </summary>
    public int DivIntPt;

    /// <summary>
    /// Each Init sets one of parentFarm and parentQuest and clears the other. Most branches below
    /// choose their behaviour by testing parentFarm for null.
    /// </summary>
    public MainFarmBase parentFarm { get; private set; }
    public QuestBase parentQuest { get; private set; }
    /// <summary>
    /// Root of every widget built by InitView, so destroying it in setActive(false) removes them
    /// all together.
    /// </summary>
    public UnityEngine.GameObject GUI { get; private set; }
    public UnityEngine.GameObject yesBtn { get; private set; }
    public UnityEngine.GameObject noBtn { get; private set; }
    public UnityEngine.GameObject endBtn { get; private set; }
    public UnityEngine.GameObject resetBtn { get; private set; }
    public UnityEngine.GameObject explainObj { get; private set; }
    public UnityEngine.GameObject explainObj0 { get; private set; }
    public UnityEngine.GameObject titleObj { get; private set; }
    public UnityEngine.GameObject pointObj { get; private set; }

    public UnityEngine.GameObject strObj { get; private set; }
    public UnityEngine.GameObject intObj { get; private set; }
    public UnityEngine.GameObject strBaseObj { get; private set; }
    public UnityEngine.GameObject intBaseObj { get; private set; }
    public UnityEngine.GameObject strPtObj { get; private set; }
    public UnityEngine.GameObject intPtObj { get; private set; }
    public UnityEngine.GameObject strPtLBtn { get; private set; }
    public UnityEngine.GameObject strPtRBtn { get; private set; }
    public UnityEngine.GameObject intPtLBtn { get; private set; }
    public UnityEngine.GameObject intPtRBtn { get; private set; }
    public UnityEngine.GameObject lineCut0 { get; private set; }
    public UnityEngine.GameObject lineCut1 { get; private set; }
    public UnityEngine.GameObject lineCut2 { get; private set; }

    /// <summary>
    /// True while Update is sliding the panel. dirAnime is 1 while rising and -1 while falling.
    /// </summary>
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    /// <summary>
    /// Signed vertical step applied once per frame by Update: positive while rising, negative while
    /// falling.
    /// </summary>
    public float moveY { get; private set; }
    /// <summary>
    /// Start height below the screen, computed at the end of InitView.
    /// </summary>
    public float initPosY { get; private set; }

    /// <summary>
    /// Full-screen layer placed just behind the window. Rise shows it and the end of the fall hides
    /// it.
    /// </summary>
    public UnityEngine.GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// Creates a GameObject under the farm's GUI object, attaches the component and runs Init,
    /// leaving the object inactive until setActive(true).
    /// </summary>
    public static StatusDivide Instantiate(MainFarmBase parent)
    {
        UnityEngine.GameObject gameObject = new UnityEngine.GameObject("StatusDivide");
        gameObject.transform.parent = parent.GUI.transform;
        gameObject.AddComponent<StatusDivide>();
        gameObject.GetComponent<StatusDivide>().Init(parent);
        return gameObject.GetComponent<StatusDivide>();
    }

    /// <summary>
    /// Stores the farm parent and turns the size fractions into screen units. The multiplication is
    /// in place, so it must run once per instance, as the factory does.
    /// </summary>
    private void Init(MainFarmBase parent)
    {
        this.parentQuest = null;
        this.parentFarm = parent;
        this.consMoveY = 100f;
        this.popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.popBGs = new System.Collections.Generic.List<UnityEngine.GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();
        // Starts hidden; nothing is built until setActive(true) calls InitView.
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Quest version of the factory. It parents the object under the quest's own transform rather
    /// than a GUI child.
    /// </summary>
    public static StatusDivide Instantiate(QuestBase parent)
    {
        UnityEngine.GameObject gameObject = new UnityEngine.GameObject("StatusDivide");
        gameObject.transform.parent = parent.transform;
        gameObject.AddComponent<StatusDivide>();
        gameObject.GetComponent<StatusDivide>().Init(parent);
        return gameObject.GetComponent<StatusDivide>();
    }

    /// <summary>
    /// Same as the farm Init, with the quest stored and parentFarm cleared.
    /// </summary>
    private void Init(QuestBase parent)
    {
        this.parentQuest = parent;
        this.parentFarm = null;
        this.consMoveY = 100f;
        this.popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.popBGs = new System.Collections.Generic.List<UnityEngine.GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds or tears down the panel. true builds every widget, frees unused assets, hides the
    /// loading indicator and the parent's short menu. false destroys the atlas, the materials and
    /// the widget tree, then shows the short menu again.
    /// </summary>
    public void setActive(bool isActive)
    {
        base.gameObject.SetActive(isActive);
        if (!isActive)
        {
            // InitView recreates all of these, so after a deactivation the panel needs a fresh
            // setActive(true) before it can be shown again.
            UnityEngine.Object.Destroy(this.texMain);
            UnityEngine.Object.Destroy(this.baseMaterial);
            UnityEngine.Object.Destroy(this.baseTextMaterial);
            UnityEngine.Object.Destroy(this.parentPopBG);
            UnityEngine.Object.Destroy(this.matPopBG);
            UnityEngine.Object.Destroy(this.GUI);
            UnityEngine.Object.Destroy(this.CurtainDefault3D);
            // The farm path finds the short menu by scene object name and skips the call if none
            // is found; the quest path uses the reference held by the quest parent.
            if (this.parentFarm != null)
            {
                UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("ShortMenuMain");
                if (gameObject != null)
                {
                    gameObject.GetComponent<ShortMenuMain>().shortMenuViewActive(true);
                }
            }
            else
            {
                this.parentQuest.shortMenu.shortMenuViewActive(true);
            }
        }
        else
        {
            // InitView runs before UnloadUnusedAssets, so the source textures it released after
            // packing can be freed in the same pass.
            this.InitView();
            UnityEngine.Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            if (this.parentFarm != null)
            {
                this.parentFarm.shortMenu.shortMenuViewActive(false);
            }
            else
            {
                this.parentQuest.shortMenu.shortMenuViewActive(false);
            }
        }
    }

    /// <summary>
    /// Creates the window and all widgets, then calls setStatusView. Each widget is first moved by
    /// (-W/2, -H/2) to the window's lower-left corner, then by fractions of W and H. For example,
    /// yesBtn at 0.75W, 0.12H ends up 0.25W right of the centre and 0.38H below it.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        // Text labels get an empty delegate. The texture delegate below is reconfigured between
        // groups of widgets.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> OnMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnTextureMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        UnityEngine.Vector3 pos = new UnityEngine.Vector3(0f, 0f, 0f);
        // Rebuilt panels start with nothing assigned.
        this.DivStrPt = 0;
        this.DivIntPt = 0;
        this.GUI = new UnityEngine.GameObject("GUI");
        this.GUI.transform.parent = base.transform;
        this.parentPopBG = new UnityEngine.GameObject("parentPopBG");
        this.parentPopBG.transform.parent = this.GUI.transform;
        this.textureImagePaths = new string[]
        {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_202_0",
            "Image/GUI/Button/button_202_1",
            "Image/GUI/Button/button_141_0",
            "Image/GUI/Button/button_142_0",
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0",
            "Image/GUI/Button/button_023_1",
            "Image/GUI/Parts/parts_106"
        };
        // Loads every source image, then packs them into one atlas with 1 pixel of padding and at
        // most 4096 pixels per side, so all texture widgets can share one material.
        this.texBase = new UnityEngine.Texture2D[this.textureImagePaths.Length];
        for (int loadTexIdx = 0; loadTexIdx < this.textureImagePaths.Length; loadTexIdx++)
        {
            this.texBase[loadTexIdx] = ((UnityEngine.Texture2D)UnityEngine.Resources.Load(this.textureImagePaths[loadTexIdx]));
        }
        this.texMain = new UnityEngine.Texture2D(0, 0);
        this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);
        this.baseMaterial = new UnityEngine.Material(UnityEngine.Shader.Find("Custom/DiffuseZ"));
        this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
        // The sources are only needed for packing. Clearing the references and collecting lets
        // UnloadUnusedAssets release them later.
        for (int loadTexIdx = 0; loadTexIdx < this.textureImagePaths.Length; loadTexIdx++)
        {
            this.texBase[loadTexIdx] = null;
        }
        System.GC.Collect();
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        this.matPopBG = CommonFunc.Instance().createMaterial(1f);
        // Builds the nine-piece window background at the computed size from the shared
        // "window_008" pop texture data, adding the pieces to popBGs under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], this.popBGWidth, this.popBGHeight, 10, 1f, this.popBGs, textureData.popRcUvs["window_008"], this.parentPopBG, gameData.m_ScaleGUI, this.matPopBG, UnityEngine.FilterMode.Bilinear, false, OnTextureMouse);
        this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new UnityEngine.Vector3(0.5f, 0.5f, -5f));
        UnityEngine.Rect[] image_rect = new UnityEngine.Rect[1];
        int[] texIdx = new int[1];
        // texIdx {0} selects atlas entry 0 for the placeholder.
        UnityEngine.Rect[] nullRects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.nullpopBG = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0f, 0f, -5f), nullRects, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.nullpopBG.transform.parent = this.GUI.transform;
        // Replaces the position set above: z -5 for a farm, 5 for a quest. The curtain and every
        // widget take their z from this value, so it has to be set before any of them is placed.
        if (this.parentFarm != null)
        {
            this.parentPopBG.transform.position = new UnityEngine.Vector3(0f, 0f, -5f);
        }
        else
        {
            this.parentPopBG.transform.position = new UnityEngine.Vector3(0f, 0f, 5f);
        }
        // From here on, the texture widgets use the placeholder's renderer material. The
        // placeholder itself is hidden because only its material is needed.
        this.baseMaterial = this.nullpopBG.GetComponentInChildren<UnityEngine.MeshRenderer>().sharedMaterial;
        this.nullpopBG.SetActive(false);
        image_rect = new UnityEngine.Rect[1];
        texIdx = new int[]
        {
            1
        };
        // Atlas entry 1 supplies the curtain image.
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new UnityEngine.Vector3(0f, 0f, 0f), image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        // Puts the curtain 0.00001 farther than the window, for example z -4.99999 when the window
        // is at -5, so it draws behind the window.
        this.CurtainDefault3D.transform.Translate(0f, 0f, this.parentPopBG.transform.position.z + 1E-05f);
        // Scaled to the size returned by getScreenCurtain.
        this.CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        // Layer 10 is used for every widget of this panel.
        this.CurtainDefault3D.layer = 10;
        // Widgets start 0.0001 in front of the window, for example z -5.0001 on a farm.
        pos = new UnityEngine.Vector3(0f, 0f, this.parentPopBG.transform.position.z - 0.0001f);
        // Pressing and releasing swaps each button between its second and first atlas rect through
        // OnBtnDown, OnBtnUp and OnBtnExit. onUpAsButton is switched before each group below:
        // OnYes before yesBtn, null before noBtn, OnNo before endBtn, OnReset before resetBtn and
        // OnArrow before the arrows.
        OnTextureMouse.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
        OnTextureMouse.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
        OnTextureMouse.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
        OnTextureMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnYes);
        image_rect = new UnityEngine.Rect[2];
        // Images 6 and 7 are the normal and pressed states that ChangeTexture(0) and
        // ChangeTexture(1) select.
        texIdx = new int[]
        {
            6,
            7
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.yesBtn = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.yesBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        float x = this.popBGWidth * 0.75f;
        float y = this.popBGHeight * 0.12f;
        this.yesBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.yesBtn.transform.parent = this.GUI.transform;
        this.yesBtn.layer = 10;
        OnTextureMouse.onUpAsButton = null;
        image_rect = new UnityEngine.Rect[2];
        texIdx = new int[]
        {
            8,
            9
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.noBtn = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.noBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.25f;
        y = this.popBGHeight * 0.12f;
        this.noBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.noBtn.transform.parent = this.GUI.transform;
        this.noBtn.layer = 10;
        // noBtn is created hidden, and endBtn takes the same spot and images. Update still runs
        // noBtn's OnMouseUpAsButton when the fall ends, and ChangeNoBtnFunc replaces its handlers.
        this.noBtn.SetActive(false);
        OnTextureMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnNo);
        image_rect = new UnityEngine.Rect[2];
        texIdx = new int[]
        {
            8,
            9
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        // Same images and position as noBtn, but created while onUpAsButton points at OnNo.
        this.endBtn = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.endBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.25f;
        y = this.popBGHeight * 0.12f;
        this.endBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.endBtn.transform.parent = this.GUI.transform;
        this.endBtn.layer = 10;
        int fontSize = 58;
        string text = "ボーナスポイント振り分け";
        // The title is created with a null material, and its renderer material is then reused for
        // the other labels.
        this.titleObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.UpperCenter, UnityEngine.TextAlignment.Left, fontSize, UnityEngine.Color.black, OnMouse, null);
        this.titleObj.transform.position = this.parentPopBG.transform.position;
        this.titleObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.95f;
        this.titleObj.transform.Translate(x, y, 0f);
        this.titleObj.transform.parent = this.GUI.transform;
        // Disabling the label's MeshCollider keeps it from responding to the mouse.
        this.titleObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.titleObj.layer = 10;
        this.baseTextMaterial = this.titleObj.GetComponentInChildren<UnityEngine.MeshRenderer>().sharedMaterial;
        fontSize = 52;
        // Starts with the full statusPt. setStatusView rewrites this label as the remaining count
        // at the end of InitView.
        text = "残り " + userData.m_user.statusPt + " pt";
        this.pointObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleLeft, UnityEngine.TextAlignment.Left, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.pointObj.transform.position = this.parentPopBG.transform.position;
        this.pointObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.12f;
        y = this.popBGHeight * 0.84f;
        this.pointObj.transform.Translate(x, y, 0f);
        this.pointObj.transform.parent = this.GUI.transform;
        this.pointObj.layer = 10;
        OnTextureMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnReset);
        image_rect = new UnityEngine.Rect[2];
        texIdx = new int[]
        {
            2,
            3
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        // Sits at the top right (0.75W, 0.84H), level with the remaining-points label at 0.12W.
        this.resetBtn = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.resetBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.75f;
        y = this.popBGHeight * 0.84f;
        this.resetBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.resetBtn.transform.parent = this.GUI.transform;
        this.resetBtn.layer = 10;
        fontSize = 52;
        text = "以上の振り分けでよろしいでしょうか？";
        this.explainObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.UpperCenter, UnityEngine.TextAlignment.Center, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.explainObj.transform.position = this.parentPopBG.transform.position;
        this.explainObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.5f;
        // The two explanation lines sit at 0.3H and 0.25H, above the buttons at 0.12H.
        y = this.popBGHeight * 0.3f;
        this.explainObj.transform.Translate(x, y, 0f);
        this.explainObj.transform.parent = this.GUI.transform;
        this.explainObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.explainObj.layer = 10;
        fontSize = 52;
        text = "※振りなおしはできません";
        this.explainObj0 = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.UpperCenter, UnityEngine.TextAlignment.Center, fontSize, UnityEngine.Color.red, OnMouse, this.baseTextMaterial);
        this.explainObj0.transform.position = this.parentPopBG.transform.position;
        this.explainObj0.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.25f;
        this.explainObj0.transform.Translate(x, y, 0f);
        this.explainObj0.transform.parent = this.GUI.transform;
        this.explainObj0.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.explainObj0.layer = 10;
        // renderer.material returns a per-object instance, so tinting it red leaves the shared
        // baseTextMaterial unchanged for the other labels.
        this.explainObj0.renderer.material.color = UnityEngine.Color.red;
        OnTextureMouse.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnArrow);
        // Row layout: the name at rowY-0.04, the current value at rowY, the counter and arrows at
        // rowY-0.075 and the divider at rowY-0.12. With the first row at 0.7, for example, the
        // arrows sit 0.625H above the bottom edge.
        float rowY = 0.7f;
        fontSize = 50;
        text = "栽培スキル";
        this.strObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.strObj.transform.position = this.parentPopBG.transform.position;
        this.strObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.3f;
        y = this.popBGHeight * (rowY - 0.04f);
        this.strObj.transform.Translate(x, y, 0f);
        this.strObj.transform.parent = this.GUI.transform;
        this.strObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.strObj.layer = 10;
        fontSize = 50;
        text = "現在 " + userData.m_user.strBase + "pt";
        this.strBaseObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleLeft, UnityEngine.TextAlignment.Left, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.strBaseObj.transform.position = this.parentPopBG.transform.position;
        this.strBaseObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.6f;
        y = this.popBGHeight * rowY;
        this.strBaseObj.transform.Translate(x, y, 0f);
        this.strBaseObj.transform.parent = this.GUI.transform;
        this.strBaseObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.strBaseObj.layer = 10;
        fontSize = 50;
        text = this.DivStrPt.ToString();
        this.strPtObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.strPtObj.transform.position = this.parentPopBG.transform.position;
        this.strPtObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.8f;
        y = this.popBGHeight * (rowY - 0.075f);
        this.strPtObj.transform.Translate(x, y, 0f);
        this.strPtObj.transform.parent = this.GUI.transform;
        this.strPtObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.strPtObj.layer = 10;
        image_rect = new UnityEngine.Rect[2];
        // Both state entries are image 4, so a pressed left arrow looks the same as a released
        // one.
        texIdx = new int[]
        {
            4,
            4
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        // Arrow ids map to OnArrow cases: 0 lowers the first counter and 1 raises it, while 2 and
        // 3 do the same for the second counter.
        this.strPtLBtn = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.strPtLBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.7f;
        y = this.popBGHeight * (rowY - 0.075f);
        this.strPtLBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.strPtLBtn.transform.parent = this.GUI.transform;
        this.strPtLBtn.layer = 10;
        image_rect = new UnityEngine.Rect[2];
        texIdx = new int[]
        {
            5,
            5
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.strPtRBtn = GUI3DTextureBase.Instantiate(1, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.strPtRBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.9f;
        y = this.popBGHeight * (rowY - 0.075f);
        this.strPtRBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.strPtRBtn.transform.parent = this.GUI.transform;
        this.strPtRBtn.layer = 10;
        image_rect = new UnityEngine.Rect[1];
        texIdx = new int[]
        {
            10
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.lineCut0 = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.lineCut0.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * (rowY - 0.12f);
        this.lineCut0.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        // Stretches the divider's x scale to 0.8W and keeps its y and z scale.
        this.lineCut0.transform.localScale = new UnityEngine.Vector3(this.popBGWidth * 0.8f, this.lineCut0.transform.localScale.y, this.lineCut0.transform.localScale.z);
        this.lineCut0.transform.parent = this.GUI.transform;
        this.lineCut0.layer = 10;
        this.lineCut0.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        // Second row at 0.5, so for example its divider lies at 0.38H.
        rowY = 0.5f;
        fontSize = 50;
        text = "オブジェスキル";
        this.intObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.intObj.transform.position = this.parentPopBG.transform.position;
        this.intObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.3f;
        y = this.popBGHeight * (rowY - 0.04f);
        this.intObj.transform.Translate(x, y, 0f);
        this.intObj.transform.parent = this.GUI.transform;
        this.intObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.intObj.layer = 10;
        fontSize = 50;
        text = "現在 " + userData.m_user.inteBase + "pt";
        this.intBaseObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleLeft, UnityEngine.TextAlignment.Left, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.intBaseObj.transform.position = this.parentPopBG.transform.position;
        this.intBaseObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.6f;
        y = this.popBGHeight * rowY;
        this.intBaseObj.transform.Translate(x, y, 0f);
        this.intBaseObj.transform.parent = this.GUI.transform;
        this.intBaseObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.intBaseObj.layer = 10;
        fontSize = 50;
        text = this.DivIntPt.ToString();
        this.intPtObj = GUI3DTextBase.Instantiate(0, text, pos, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.TextAlignment.Center, fontSize, UnityEngine.Color.black, OnMouse, this.baseTextMaterial);
        this.intPtObj.transform.position = this.parentPopBG.transform.position;
        this.intPtObj.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.8f;
        y = this.popBGHeight * (rowY - 0.075f);
        this.intPtObj.transform.Translate(x, y, 0f);
        this.intPtObj.transform.parent = this.GUI.transform;
        this.intPtObj.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        this.intPtObj.layer = 10;
        image_rect = new UnityEngine.Rect[2];
        texIdx = new int[]
        {
            4,
            4
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.intPtLBtn = GUI3DTextureBase.Instantiate(2, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.intPtLBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.7f;
        y = this.popBGHeight * (rowY - 0.075f);
        this.intPtLBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.intPtLBtn.transform.parent = this.GUI.transform;
        this.intPtLBtn.layer = 10;
        image_rect = new UnityEngine.Rect[2];
        texIdx = new int[]
        {
            5,
            5
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.intPtRBtn = GUI3DTextureBase.Instantiate(3, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.intPtRBtn.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.9f;
        y = this.popBGHeight * (rowY - 0.075f);
        this.intPtRBtn.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.intPtRBtn.transform.parent = this.GUI.transform;
        this.intPtRBtn.layer = 10;
        image_rect = new UnityEngine.Rect[1];
        texIdx = new int[]
        {
            10
        };
        image_rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, texIdx);
        this.lineCut1 = GUI3DTextureBase.Instantiate(0, pos, image_rect, this.textureImagePaths[texIdx[0]], this.baseMaterial, gameData.m_ScaleGUI, OnTextureMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
        this.lineCut1.transform.Translate(new UnityEngine.Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * (rowY - 0.12f);
        this.lineCut1.transform.Translate(new UnityEngine.Vector3(x, y, 0f));
        this.lineCut1.transform.localScale = new UnityEngine.Vector3(this.popBGWidth * 0.8f, this.lineCut1.transform.localScale.y, this.lineCut1.transform.localScale.z);
        this.lineCut1.transform.parent = this.GUI.transform;
        this.lineCut1.layer = 10;
        this.lineCut1.GetComponent<UnityEngine.MeshCollider>().enabled = false;
        // Clears the shared delegate's handlers after the last widget is built.
        OnTextureMouse.onUpAsButton = null;
        OnTextureMouse.onDown = null;
        OnTextureMouse.onUp = null;
        OnTextureMouse.onExit = null;
        OnTextureMouse.onUpAsButton = null;
        // Start height below the screen. For example, popBGHeight 838 and m_screen_height 960 give
        // -899.
        this.initPosY = -(this.popBGHeight + gameData.m_screen_height) / 2f;
        // Draws the initial counters. Both are 0, so both left arrows are hidden.
        this.setStatusView();
    }

    /// <summary>
    /// Sends the split only when at least one point is assigned. Otherwise it plays an error sound
    /// and shows a red message at the yes button's depth. On sending, the loading indicator is
    /// shown and the reply goes to getRequestStatusDivide; for example, 2 and 0 assigned send str
    /// "2" and int "0".
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnYes");
        int totalPt = this.DivStrPt + this.DivIntPt;
        if (totalPt > 0)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
            hashtable.Add("str", this.DivStrPt.ToString());
            hashtable.Add("int", this.DivIntPt.ToString());
            CommonFunc.Instance().debugLog(this.DivStrPt);
            CommonFunc.Instance().debugLog(this.DivIntPt);
            SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.up_status", hashtable, new System.Action<ApiRequest.Result>(this.getRequestStatusDivide), false);
        }
        else
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("ポイントを振り分けてください");
            AppManager.GetAppManager().miniMesWnd.Rise(this.yesBtn.transform.position.z);
            AppManager.GetAppManager().miniMesWnd.changeColor(UnityEngine.Color.red);
        }
    }

    /// <summary>
    /// Closes without sending anything. It calls shortMenuActive(false, false) on the parent and
    /// starts the fall; the short menu view returns when the fall ends through setActive(false).
    /// </summary>
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        if (this.parentFarm != null)
        {
            this.parentFarm.shortMenu.shortMenuActive(false, false);
        }
        else
        {
            this.parentQuest.shortMenu.shortMenuActive(false, false);
        }
        gui.ChangeTexture(0);
        this.Hide();
    }

    /// <summary>
    /// Returns both counters to 0 and redraws, which hides both left arrows.
    /// </summary>
    public void OnReset(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        this.DivStrPt = 0;
        this.DivIntPt = 0;
        this.setStatusView();
    }

    /// <summary>
    /// Rewrites the three counters and shows only the arrows that can still be used. The remaining
    /// count is statusPt minus both counters. For example, statusPt 5 with 3 and 2 assigned leaves
    /// 0, so both right arrows are hidden and both left arrows stay visible.
    /// </summary>
    public void setStatusView()
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        int restPt = userData.m_user.statusPt - (this.DivStrPt + this.DivIntPt);
        string text = string.Concat(new object[]
        {
            "残り ",
            restPt,
            " pt"
        });
        this.pointObj.GetComponent<GUI3DTextBase>().ChangeText(text, false, -1);
        this.strPtObj.GetComponent<GUI3DTextBase>().ChangeText(this.DivStrPt.ToString(), false, -1);
        this.intPtObj.GetComponent<GUI3DTextBase>().ChangeText(this.DivIntPt.ToString(), false, -1);
        // OnArrow does not check the remaining count. Hiding the right arrows here is what keeps
        // the total from going past statusPt.
        if (restPt <= 0)
        {
            this.strPtRBtn.SetActive(false);
            this.intPtRBtn.SetActive(false);
            if (this.DivStrPt <= 0)
            {
                this.strPtLBtn.SetActive(false);
            }
            else
            {
                this.strPtLBtn.SetActive(true);
            }
            if (this.DivIntPt <= 0)
            {
                this.intPtLBtn.SetActive(false);
            }
            else
            {
                this.intPtLBtn.SetActive(true);
            }
        }
        else
        {
            // With points left, a left arrow is hidden only at 0 and a right arrow only at its
            // AppDefine cap.
            if (this.DivStrPt <= 0)
            {
                this.strPtLBtn.SetActive(false);
            }
            else
            {
                this.strPtLBtn.SetActive(true);
            }
            if (this.DivStrPt >= AppDefine.STR_MAX)
            {
                this.strPtRBtn.SetActive(false);
            }
            else
            {
                this.strPtRBtn.SetActive(true);
            }
            if (this.DivIntPt <= 0)
            {
                this.intPtLBtn.SetActive(false);
            }
            else
            {
                this.intPtLBtn.SetActive(true);
            }
            if (this.DivIntPt >= AppDefine.INTE_MAX)
            {
                this.intPtRBtn.SetActive(false);
            }
            else
            {
                this.intPtRBtn.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Changes one counter according to the button's id and clamps it to 0 or the matching
    /// AppDefine cap, then plays a tap sound and redraws. For example, id 1 with DivStrPt already
    /// at STR_MAX leaves it at STR_MAX.
    /// </summary>
    public void OnArrow(GUI3DTextureBase gui)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        gui.ChangeTexture(0);
        switch (gui.id)
        {
        case 0:
            this.DivStrPt--;
            if (this.DivStrPt < 0)
            {
                this.DivStrPt = 0;
            }
            break;
        case 1:
            this.DivStrPt++;
            if (this.DivStrPt > AppDefine.STR_MAX)
            {
                this.DivStrPt = AppDefine.STR_MAX;
            }
            break;
        case 2:
            this.DivIntPt--;
            if (this.DivIntPt < 0)
            {
                this.DivIntPt = 0;
            }
            break;
        case 3:
            this.DivIntPt++;
            if (this.DivIntPt > AppDefine.INTE_MAX)
            {
                this.DivIntPt = AppDefine.INTE_MAX;
            }
            break;
        }
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        this.setStatusView();
    }

    /// <summary>
    /// Shows the pressed state, the widget's second atlas rect.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
    }

    /// <summary>
    /// Returns to the normal state when released.
    /// </summary>
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Also returns to the normal state when the pointer leaves, so a drag-off does not leave the
    /// button looking pressed.
    /// </summary>
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Lets a caller replace the yes button's handlers, such as the OnYes binding from InitView.
    /// yesBtn exists only after InitView has run.
    /// </summary>
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        this.yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        this.noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// Starts the rise. It clears the counters, shows the curtain, drops the panel to initPosY and
    /// lets Update move it up by consMoveY each frame. The drop is relative, so the panel must
    /// start at the origin, where Update and setEndPos leave it.
    /// </summary>
    public void Rise()
    {
        this.DivStrPt = 0;
        this.DivIntPt = 0;
        this.CurtainDefault3D.SetActive(true);
        this.SetInitPosition();
        base.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = this.consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// Starts the fall. If the panel is still rising, the step switches to the fall speed; for
    /// example, consMoveY 100 and m_screenGUIRect.height 1 give -500 per frame. If the rise had
    /// finished, Update already stored that negative step.
    /// </summary>
    public void Hide()
    {
        if (this.moveY > 0f)
        {
            this.moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }

    /// <summary>
    /// Moves relative to the current position, so two calls move the panel twice as far.
    /// </summary>
    public void SetInitPosition()
    {
        base.gameObject.transform.Translate(0f, this.initPosY, 0f);
    }

    /// <summary>
    /// Advances the slide by moveY once per frame, and only while isAnime is set.
    /// </summary>
    private void Update()
    {
        if (this.isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            base.gameObject.transform.Translate(0f, this.moveY, 0f);
            switch (this.dirAnime)
            {
            case 1:
                // The rise ends on the first frame the panel passes y 0. The panel is snapped to
                // the origin and the fall speed is stored for a later Hide.
                if (this.moveY > 0f && base.gameObject.transform.position.y > 0f)
                {
                    base.gameObject.transform.position = new UnityEngine.Vector3(0f, 0f, 0f);
                    this.moveY = -this.consMoveY * gameData.m_screenGUIRect.height * 5f;
                    this.isAnime = false;
                }
                break;
            case -1:
                // The fall ends once the panel reaches initPosY. The rise speed is restored for
                // the next Rise, and setActive(false) destroys the widgets and brings back the
                // short menu. Unity carries out Destroy at the end of the frame, so the curtain
                // can still be deactivated just after.
                if (base.gameObject.transform.position.y <= this.initPosY)
                {
                    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                    this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
                    this.isAnime = false;
                    // Runs any handler set on noBtn, for example one installed through
                    // ChangeNoBtnFunc.
                    this.noBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
                    this.setActive(false);
                    base.gameObject.SetActive(false);
                    this.CurtainDefault3D.SetActive(false);
                    // Puts the panel back at the origin so the next Rise drops it from a known
                    // point.
                    base.gameObject.transform.position = new UnityEngine.Vector3(0f, 0f, 0f);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Places the panel at its resting position without animation.
    /// </summary>
    public void setEndPos()
    {
        base.gameObject.transform.position = new UnityEngine.Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Handles the reply to "user.up_status" and acts only when serverRequestState accepts the
    /// result. Code 0 applies the returned user object and closes the panel; any other code opens
    /// the error window.
    /// </summary>
    public void getRequestStatusDivide(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestStatusDivide");
        if (SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
            {
                // The indicator is shown again for the fall, and Update hides it when the panel
                // reaches initPosY.
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                AppManager.GetAppManager().loadAndServerObjActive(false);
                CommonFunc.Instance().debugLog("RequestStatusDivide ok");
                System.Collections.IDictionary response = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
                System.Collections.IDictionary responseUser = (System.Collections.IDictionary)response["user"];
                AppUserData userData = AppFunc.Instance().getUserData();
                // The user data is updated only when the reply has a non-null "user" entry.
                if (response.Contains("user") && response["user"] != null)
                {
                    System.Collections.IDictionary userDict = (System.Collections.IDictionary)response["user"];
                    userData.setUserStatusUp(userDict, null);
                }
                AppManager.GetAppManager().miniMesWnd.ChangeExplain("ポイントを振り分けました");
                AppManager.GetAppManager().miniMesWnd.Rise(this.yesBtn.transform.position.z);
                AppManager.GetAppManager().miniMesWnd.changeColor(UnityEngine.Color.white);
                this.Hide();
            }
            else
            {
                // Marks the request as no longer in progress before the error window opens.
                SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                string explain = string.Empty;
                explain = "ステータスアップエラーが発生しました";
                AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
                // Closing the error window also closes this panel and sends the parent back: the
                // farm to its baseScene, the quest to QuestMain.Scene.SetList.
                onMouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g)
                {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    AppManager.GetAppManager().errorWnd.Hide();
                    this.Hide();
                    if (this.parentFarm != null)
                    {
                        this.parentFarm.scene = this.parentFarm.baseScene;
                    }
                    else
                    {
                        this.parentQuest.questMain.scene = QuestMain.Scene.SetList;
                    }
                };
                AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseDelegate);
                AppManager.GetAppManager().errorWnd.Rise(10f);
            }
        }
    }
}
