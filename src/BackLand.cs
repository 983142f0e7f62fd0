/*
 * Builds the farm's background layer. It has an unrendered plane sized from the screen width, a
 * hidden plane used as scroll bounds, and the 3D background model owned by AppManager.
 * setActive(true) runs InitView, which creates the planes and swaps in the model matching the farm
 * type. It then places the model relative to the plane, collects its per-level children into
 * bgLevelView and shows level index 15. setFieldLevelBG later shows one level and resizes the
 * scroll plane to it. checkDLFarmBG separately finds the id of a downloadable background whose
 * period contains the server time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/*======================================================================*/
public class BackLand : MonoBehaviour
{
    public MainFarmBase parentBase { get; private set; }

    public Scene scene;
    public enum Scene { Update, }

    public GameObject GUI { get; private set; }
    public GameObject bgScrollSize { get; private set; }
    public GameObject bgSize { get; private set; }
    public GameObject weather { get; private set; }

    /// <summary>
    /// Maps child names such as "lv001_mvobj_000" to level objects of the current model.
    /// setFieldLevelBG rebuilds the same names from indices, so keys must run from lv001 without
    /// gaps.
    /// </summary>
    public Dictionary<string, GameObject> bgLevelView;

    public bool initCreateFlag = true;

    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    public int count;

    /*======================================================================*/
    public static BackLand Instantiate(MainFarmBase parent)
    {
        // Parents the object under the farm itself rather than its GUI, and it stays inactive
        // until setActive(true).
        GameObject initThisGameObject = new GameObject("BackLand");
        initThisGameObject.transform.parent = parent.transform;
        initThisGameObject.AddComponent<BackLand>();

        BackLand retScript = initThisGameObject.GetComponent<BackLand>();
        retScript.Init(parent);

        return retScript;
    }

    //===========================================================
    public void Init(MainFarmBase parent)
    {
        // bgLevelView must be new here. getPolygonFieldData clears it before adding keys with
        // Dictionary.Add, so InitView can run again on the same dictionary.
        parentBase = parent;

        bgLevelView = new Dictionary<string, GameObject>();

        this.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        UnityEngine.Object.Destroy(texMain);
        UnityEngine.Object.Destroy(baseMaterial);
        UnityEngine.Object.Destroy(baseTextMaterial);
        this.setActive(false);
    }

    //===========================================================
    public void setActive(bool isActive)
    {
        // Deactivating destroys GUI with both planes and the atlas materials. The background
        // models belong to AppManager and are left in place.
        this.gameObject.SetActive(isActive);

        if (!isActive) {
            UnityEngine.Object.Destroy(texMain);
            UnityEngine.Object.Destroy(baseMaterial);
            UnityEngine.Object.Destroy(baseTextMaterial);
            UnityEngine.Object.Destroy(GUI);
        }
        else {
            this.InitView();

            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false);
        }
    }

    //===========================================================
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate <GUI3DTextureBase> onClickHelper = new GUIDefine.OnMouseDelegate <GUI3DTextureBase> ();

        GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

        initCreateFlag = false;

        //============================テクスチャパッケージ
        textureImagePaths = new string[] {
                    "Image/null"
        };
        texBase = new Texture2D[textureImagePaths.Length];

        for (int i = 0; i < textureImagePaths.Length; ++i) {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        // The atlas holds a single image, so 0 is the only valid index into rectUVs.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //テクスチャ破棄
        for (int i = 0; i < textureImagePaths.Length; ++i) {
            texBase[i] = (Texture2D)null;
        }

        GC.Collect();

        //============================土地
        onClickHelper.onUpAsButton = OnPush;


        Vector3   vec3;
        Rect[] rects = new Rect[1];
        int[] idxs = new int[1];

        vec3 = new Vector3(0.0f, 0.0f, 0.0f);
        rects = new Rect[1];
        
        idxs = new int[1];
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        // OnPush is assigned to the helper only around bgSize's creation and is cleared before
        // bgScrollSize is built from the same helper.
        bgSize = GUI3DTextureBase.Instantiate(0, vec3, rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
        bgSize.transform.Translate(0.0f, 0.0f, 500.0f);
        bgSize.transform.parent = GUI.transform;
        // bgSize stays active but unrendered, and its position and scale are the reference frame
        // for the model and the scroll plane.
        bgSize.renderer.enabled = false;
        onClickHelper.onUpAsButton = null;
        baseMaterial = bgSize.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        float obj_w = (float)gameData.m_screenRect.width;
        float obj_h = (float)gameData.m_screenRect.height;

        float objrateXY = 0.56136364f;

        // Width is the screen width and height is that width times 0.56136364, e.g. 640 by about
        // 359.3. bgScrollSize gets the same size until setFieldLevelBG rescales it.
        bgSize.transform.localScale = new Vector3(obj_w, obj_w * objrateXY, 1.0f);

        rects = new Rect[1];
        
        idxs = new int[1];
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idxs);
        bgScrollSize = GUI3DTextureBase.Instantiate(0, vec3, rects, textureImagePaths[idxs[0]], baseMaterial, gameData.m_ScaleGUI, onClickHelper);
                bgScrollSize.transform.Translate(0.0f, 0.0f, 500.0f);
        bgScrollSize.transform.parent = GUI.transform;
        // The scroll plane stays hidden; only its transform is used.
        bgScrollSize.SetActive(false);
        bgScrollSize.transform.localScale = new Vector3(obj_w, obj_w * objrateXY, 1.0f);


        // Order matters here. setBackgroundObj may replace FarmBackGround, positioning reads
        // bgSize, and getPolygonFieldData reads whichever model is current.
        setBackgroundObj();
        setFarmBgSizePosition(AppManager.GetAppManager().FarmBackGround);
        setFarmBgSizePosition(AppManager.GetAppManager().FarmEventBackGround);

        getPolygonFieldData();

        // level is a zero-based index, so 15 shows lv016. This needs at least 16 entries in
        // bgLevelView and in the scroll size tables.
        changeBackgroundFieldLevel(15, true);
    }

    public static GameObject createFarmBG()
    {
        var gameData = AppFunc.Instance().getGameData();

        GameObject retobj;

        // Picks the couple or normal prefab by farm type and parents the instance to AppManager,
        // so destroying BackLand's GUI does not remove it.
        if (gameData.m_selectFarmType != FarmType.Couple) {
            retobj = UnityEngine.Object.Instantiate(Resources.Load("FBX/NormalFarmBG/bg_00_a00_000")) as GameObject;
        }
        else {
            retobj = UnityEngine.Object.Instantiate(Resources.Load("FBX/CoupleFarmBG/cupbg_00_a00_000")) as GameObject;
        }

        retobj.transform.parent = AppManager.GetAppManager().transform;

        return retobj;
    }

    public void setBackgroundObj()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        string name = string.Empty;

        GameObject _FarmBackGround = AppManager.GetAppManager().FarmBackGround;
        CommonFunc.Instance().debugLog(_FarmBackGround.name);
        if (gameData.m_selectFarmType != FarmType.Couple) {
            // Unity names instances with a "(Clone)" suffix, so a matching name means the current
            // model already fits the farm type. Otherwise the model is destroyed and reloaded.
            if (_FarmBackGround.name != "bg_00_a00_000(Clone)") {
                Destroy(_FarmBackGround);

                AppManager.GetAppManager().FarmBackGround = createFarmBG();
            }
        }
        else {
            if (_FarmBackGround.name != "cupbg_00_a00_000(Clone)") {
                Destroy(_FarmBackGround);

                AppManager.GetAppManager().FarmBackGround = createFarmBG();
            }
        }

        // Both models are hidden first, and then only the one chosen by eventFarmBgFlag is shown.
        AppManager.GetAppManager().FarmBackGround.SetActive(false);
        AppManager.GetAppManager().FarmEventBackGround.SetActive(false);
        if (!AppManager.GetAppManager().eventFarmBgFlag) {
            AppManager.GetAppManager().FarmBackGround.SetActive(true);
        }
        else {
            AppManager.GetAppManager().FarmEventBackGround.SetActive(true);
        }
    }

    public void setFarmBgSizePosition(GameObject obj)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        float w = (float)gameData.m_screenRect.width;
        float h = (float)gameData.m_screenRect.height;

        // Scale is the screen width over 4.40, e.g. 145.45 for 640. The model starts at bgSize's
        // centre and moves by (−0.16263 w, 0.06870 h), e.g. (−104.1, 66.0) for 640 × 960.
        float   defaultScale = w / 4.40f;

        obj.transform.position = this.bgSize.transform.position;

        obj.transform.localScale = new Vector3(defaultScale, defaultScale, 1.0f);
        obj.transform.Translate(w * (-0.16263f), h * (0.06870f), 0.0f);
    }

    //===========================================================
    public void OnPush(GUI3DTextureBase gui)
    {
        if (this.parentBase.inActionClass == MainFarmBase.FarmObjClass.NONE &&
            parentBase.touchChecker.enable) {
        }
    }

    public void getPolygonFieldData()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        GameObject FarmBackGround = AppManager.GetAppManager().FarmBackGround;

        string FarmBackGroundName = "bg_00_a00_000(Clone)";

        bgLevelView.Clear();

        // The event model is used only for non-couple farms with eventFarmBgFlag set; couple farms
        // always read FarmBackGround.
        if (gameData.m_selectFarmType != FarmType.Couple) {
            if (!AppManager.GetAppManager().eventFarmBgFlag) {
                FarmBackGround = AppManager.GetAppManager().FarmBackGround;
                FarmBackGroundName = "bg_00_a00_000(Clone)";
            }
            else {
                FarmBackGround = AppManager.GetAppManager().FarmEventBackGround;
                FarmBackGroundName = "EventFarmBG";
            }
        }
        else {
            FarmBackGround = AppManager.GetAppManager().FarmBackGround;
            FarmBackGroundName = "cupbg_00_a00_000(Clone)";
        }

        if (gameData.m_selectFarmType != FarmType.Couple) {
            // ToString("d3") pads to three digits, so i = 0 looks up "lv001_mvobj_000" and i = 11
            // looks up "lv012_mvobj_000". Each level object found is activated and stored.
            for (int i = 0; i < AppDefine.FARM_OWN_FIELD_LEVEL_MAX; i++) {
                GameObject tg = FarmBackGround.transform.Find("lv" + (i + 1).ToString("d3") + "_mvobj_000").gameObject;

                if (tg != null) {
                    tg.SetActive(true);
                    bgLevelView.Add("lv" + (i + 1).ToString("d3") + "_mvobj_000", tg);
                }
            }
        }
        else {
            for (int i = 0; i < AppDefine.FARM_COUPLE_FIELD_LEVEL_MAX; i++) {
                GameObject tg = FarmBackGround.transform.Find("lv" + (i + 1).ToString("d3") + "_mvobj_000").gameObject;

                if (tg != null) {
                    tg.SetActive(true);
                    bgLevelView.Add("lv" + (i + 1).ToString("d3") + "_mvobj_000", tg);
                }
            }
        }
    }

    public void setFieldLevelBG(int level)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        // Shows only the entry at index level and hides the rest. Nothing is shown unless level is
        // below bgLevelView.Count.
        for (int i = 0; i < bgLevelView.Count; i++) {
            if (gameData.m_selectFarmType != FarmType.Couple) {
                if (i == level) {
                    bgLevelView["lv" + (i + 1).ToString("d3") + "_mvobj_000"].SetActive(true);
                }
                else {
                    bgLevelView["lv" + (i + 1).ToString("d3") + "_mvobj_000"].SetActive(false);
                }
            }
            else {
                if (i == level) {
                    bgLevelView["lv" + (i + 1).ToString("d3") + "_mvobj_000"].SetActive(true);
                }
                else {
                    bgLevelView["lv" + (i + 1).ToString("d3") + "_mvobj_000"].SetActive(false);
                }
            }
        }

        Vector3 bgpos = this.bgSize.transform.position;
        Vector3 bgscale = this.bgSize.transform.localScale;

        this.bgScrollSize.transform.position = bgpos;
        // Moves the scroll plane to bgSize's top-left corner, scales it by the level's fractions,
        // then shifts it by half its new size so its top-left corner stays there. For example,
        // bgSize 640 × 359.3 at the origin with fractions 0.5 and 0.5 gives a 320 × 179.6 plane
        // centred at (−160, 89.8).
        this.bgScrollSize.transform.Translate(-bgscale.x / 2.0f, bgscale.y / 2.0f, 0.0f);

        if (gameData.m_selectFarmType != FarmType.Couple) {
            // level indexes the Own or Couple scroll size tables, so it must be in range for the
            // selected table.
            this.bgScrollSize.transform.localScale = new Vector3(
                                                         bgscale.x * AppDefine.OwnFieldScrollSizeXs[level],
                                                         bgscale.y * AppDefine.OwnFieldScrollSizeYs[level],
                                                         bgscale.z);

            this.bgScrollSize.transform.Translate(this.bgScrollSize.transform.localScale.x / 2.0f,
                                                  (-this.bgScrollSize.transform.localScale.y / 2.0f),
                                                  0.0f);
        }
        else {
            this.bgScrollSize.transform.localScale = new Vector3(
                                                         bgscale.x * AppDefine.CoupleFieldScrollSizeXs[level],
                                                         bgscale.y * AppDefine.CoupleFieldScrollSizeYs[level],
                                                         bgscale.z);

            this.bgScrollSize.transform.Translate(this.bgScrollSize.transform.localScale.x / 2.0f,
                                                  (-this.bgScrollSize.transform.localScale.y / 2.0f),
                                                  0.0f);
        }
    }

    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    public void changeBackgroundFieldLevel(int level, bool changeTypeFlag = false)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            // Both farm types pass the same level to setFieldLevelBG.
            setFieldLevelBG(level);
        }
        else
        {
            setFieldLevelBG(level);
        }
    }

    //あれば取得
    //なければ、空白データを返す
    public static int checkDLFarmBG()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        // Stays −1 when no entry qualifies.
        int retval = -1;

        DateTime serverDt = CommonFunc.Instance().setDateTime(gameData.m_serverRequestDttm, false);

        foreach (var _item in gameData.m_appFarmBG) {
            DateTime startDt = CommonFunc.Instance().setDateTime(_item.stDttm, false);
            DateTime endDt = CommonFunc.Instance().setDateTime(_item.edDttm, false);

            // The bounds are strict, so an entry starting or ending exactly at the server time is
            // skipped. Only entries with the lowest kind bit set count: kind 3 matches and kind 2
            // does not. The first match in list order wins.
            if (startDt < serverDt && serverDt < endDt) {
                if ((_item.kind & 1) == 1) {
                    retval = _item.id;
                    break;
                }
            }
        }

        return retval;
    }
}
