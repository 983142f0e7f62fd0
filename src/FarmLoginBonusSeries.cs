/*
 * Builds and animates a login-bonus popup that shows a five-slot window of a daily reward series,
 * stamps the days already reached, and slides in from below the screen and back out. Instantiate
 * runs Init, setActive(true) builds the static widgets through InitView, and setinfo then chooses
 * which five rewards to show and builds their slots through setList. Rise starts the upward slide;
 * Update moves the object each frame, plays the stamp animation when it arrives, and on the way
 * down after Hide calls the hide button's handler and tears everything down through
 * setActive(false). All widgets draw from one packed atlas and share layer 10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FarmLoginBonusSeries : MonoBehaviour
{
    /// <summary>
    /// Also the number of entries setinfo copies from login.lists into itemInfos, so login.lists
    /// must hold at least this many entries.
    /// </summary>
    public const int picUpCount = 5;	// GUIに表示できる数

    /// <summary>
    /// Shrink factor applied to the item base icon, the stamp and the stamp effect so a stamp sits
    /// inside its slot.
    /// </summary>
    private const float stampScaleVal = 0.8f;

    public UnityEngine.GameObject nullpopBG;
    public List<GameObject> popBGs;
    /// <summary>
    /// Starts as a fraction of the screen and becomes an absolute size once Init multiplies it by
    /// the screen rect.
    /// </summary>
    public float popBGWidth = 0.82394f;
    public float popBGHeight = 0.92291f;
    public GameObject parentPopBG;
    public Material matPopBG;
    public GameObject listParent { get; private set; }
    public GameObject GUI { get; private set; }
    public GameObject yesBtn { get; private set; }
    public GameObject hideBtn { get; private set; }
    public GameObject title { get; private set; }
    public NumberFontTexture seriesDay;
    public GameObject explain0 { get; private set; }
    public GameObject explain1 { get; private set; }
    public GameObject numDaysBG { get; private set; }
    public GameObject nullText { get; private set; }
    public List<GameObject> listBase { get; private set; }
    public List<GameObject> listBG { get; private set; }
    public List<GameObject> listStamp { get; private set; }
    public List<GameObject> listNum { get; private set; }
    public List<NumberFontTexture> listDay { get; private set; }
    public List<GameObject> listDaySign { get; private set; }
    public List<GameObject> listWave { get; private set; }
    public List<GameObject> imgObjEffHavList { get; private set; }
    public List<GameObject> imgObjEffHpList { get; private set; }

    public GameObject stampEffect { get; private set; }

    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    public float moveY { get; private set; }
    public float initPosY { get; private set; }
    /// <summary>
    /// Per-frame upward step for Rise; Init sets it to 100.
    /// </summary>
    public float consMoveY;

    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// Adds the component to a new GameObject and calls Init before returning it, so the lists
    /// exist before any other method runs.
    /// </summary>
    public static FarmLoginBonusSeries Instantiate()
    {
        GameObject obj = new GameObject("FarmLoginBonusSeries");
        obj.AddComponent<FarmLoginBonusSeries>();
        obj.GetComponent<FarmLoginBonusSeries>().Init();
        return obj.GetComponent<FarmLoginBonusSeries>();
    }
    /// <summary>
    /// Init multiplies the popup size fields in place, so running it a second time on one instance
    /// would scale them twice. The object is deactivated here so Update, which reads stampEffect,
    /// does not run before InitView has created it.
    /// </summary>
    public void Init()
    {
        consMoveY = 100f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        gameObject.SetActive(false);
        AppGameData appData = AppFunc.Instance().getGameData();

        // GameObj
        listBase = new List<GameObject>();
        listBG = new List<GameObject>();
        listStamp = new List<GameObject>();
        listNum = new List<GameObject>();
        listDay = new List<NumberFontTexture>();
        listDaySign = new List<GameObject>();
        listWave = new List<GameObject>();
        imgObjEffHavList = new List<GameObject>();
        imgObjEffHpList = new List<GameObject>();

        itemInfos = new List<LoginBonusItemInfo>();
    }
    /// <summary>
    /// Releases the atlas texture and materials, then runs the same teardown as hiding.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }
    /// <summary>
    /// Activating builds the whole GUI through InitView. Deactivating destroys every object and
    /// material InitView created, so the next activation rebuilds from scratch. Both paths call
    /// shortMenuActive(false, false) on a ShortMenuMain object when one is found by name.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        // デストロイ
        if (isActive == false)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(listParent);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);

            GameObject shortMenu = GameObject.Find("ShortMenuMain");
            if (shortMenu != null)
            {
                shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
            }
        }
        else
        {
            InitView();

            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            GameObject shortMenu = GameObject.Find("ShortMenuMain");
            if (shortMenu != null)
            {
                shortMenu.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
            }
        }
    }
    /// <summary>
    /// Creates all fixed widgets under a fresh GUI root: popup background, curtain, title, day
    /// counter, two text lines, the stamp effect and two buttons. Nearly every widget is placed the
    /// same way: start at the popup centre, move by half the width and height to the popup's
    /// lower-left corner, then move by fractions of width and height. The z step of -0.0001 puts it
    /// in front of the background.
    /// </summary>
    public void InitView()
    {
        AppGameData appData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse;
        onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse3DImg;
        onMouse3DImg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 offset = new Vector3(0, 0, 0);
        string text = string.Empty;

        /*
         * 親
         */
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;
        listParent = new GameObject("List");
        listParent.transform.parent = GUI.transform;
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        /*
         * 初期化
         */
        initCreateFlag = false;
        listBase.Clear();
        listBG.Clear();
        listStamp.Clear();
        listNum.Clear();
        listDay.Clear();
        listDaySign.Clear();
        listWave.Clear();
        imgObjEffHavList.Clear();
        imgObjEffHpList.Clear();
        // Each index here matches the same index in rectUVs after packing; the image arrays below
        // pick atlas regions by these indices.
        textureImagePaths = new string[]
        {
            "Image/null",				// 0 ダミー
            "Image/black_alpha",		// 1 背景半透明
            "Image/GUI/Button/button_022_0",	// 2 閉じるボタン
            "Image/GUI/Button/button_022_1",	// 3 閉じるボタン押された
            "Image/GUI/Button/button_193_0",	// 4 進めるボタン
            "Image/GUI/Button/button_193_1",	// 5 進めるボタン
            "Image/GUI/Parts/parts_116",	// 6 タイトル表記
            "Image/GUI/Item/item_m",		// 7 ベース
            "Image/GUI/Item/stamp",		// 8 スタンプ
            "Image/GUI/Font/num_001_11",	// 9 日表記
            "Image/GUI/Parts/parts_119",	// 10　はんにち
            "Image/GUI/Font/num_000_10",	// 11 数字有り波形
            "Image/GUI/Font/num_000_11",	// 12 数字無し波形
            "Image/GUI/Button/button_up_001_0",	// 13 バーン+獲得
            "Image/GUI/Button/button_stat_000_0",	// 14 バーン+繁華
        };
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0);
        // Packs every loaded texture into texMain with 1 pixel of padding and at most 4096 pixels
        // per side; rectUVs[i] is the UV rectangle of textureImagePaths[i].
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);
        // The packed atlas now holds the pixels, so the per-file references are dropped before the
        // collection.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData textureData = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1);
        CommonFunc.Instance().setOnePlanePopWindow(textureData.popPath["window_043"], textureData.popTexture["window_043"], popBGWidth, popBGHeight, 10, popBGs, parentPopBG, appData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onMouse3DImg);
        // The background is built under parentPopBG, which is then centred on screen at z -5;
        // every later widget takes its position from here.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5));

        /*
         * 背景
         */
        Rect[] rect = new Rect[1];
        int[] image = new int[1];
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -5), rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        nullpopBG.transform.parent = GUI.transform;
        // From here on baseMaterial refers to the material on nullpopBG's renderer, and every
        // later widget is built with it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);
        
        rect = new Rect[1];
        image = new int[1] { 1 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Places the curtain just behind the popup plane in z; getScreenCurtain supplies a scale
        // that stretches it over the screen.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 10;

        /*
         * なにもないテキスト
         */
        int fontSize = 52;
        offset = new Vector3(0, 0, 0);
        text = string.Empty;
        nullText = GUI3DTextBase.Instantiate(0, text, offset, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouse, null);
        nullText.transform.parent = GUI.transform;
        // Takes the text material from this hidden placeholder, and the explain texts below reuse
        // it.
        baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullText.SetActive(false);

        /*
         * タイトル
         */
        rect = new Rect[1];
        image = new int[1] { 6 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
        title = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        title.transform.position = parentPopBG.transform.position;
        // Moves to the popup's lower-left corner; with w = 0.5 and h = 0.95 of the size, the title
        // ends up horizontally centred near the top edge.
        title.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        float w = popBGWidth * 0.5f;
        float h = popBGHeight * 0.95f;
        title.transform.Translate(new Vector3(w, h, 0));
        title.transform.parent = GUI.transform;
        title.layer = 10;
        title.GetComponent<MeshCollider>().enabled = false;

        /*
         * wデイズ
         */
        rect = new Rect[1];
        image = new int[1] { 9 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
        numDaysBG = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        numDaysBG.transform.position = parentPopBG.transform.position;
        numDaysBG.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        // Subtracting half the label's width puts its right edge on the popup's centre line;
        // setinfo later shifts the label and the number together.
        w = popBGWidth * 0.5f - numDaysBG.transform.localScale.x / 2;
        h = popBGHeight * 0.45f;
        numDaysBG.transform.Translate(new Vector3(w, h, 0));
        numDaysBG.transform.parent = GUI.transform;
        numDaysBG.layer = 10;
        numDaysBG.GetComponent<MeshCollider>().enabled = false;

        // series
        string[] numberPath = new string[]{
            "Image/GUI/Font/num_001_00",
            "Image/GUI/Font/num_001_01",
            "Image/GUI/Font/num_001_02",
            "Image/GUI/Font/num_001_03",
            "Image/GUI/Font/num_001_04",
            "Image/GUI/Font/num_001_05",
            "Image/GUI/Font/num_001_06",
            "Image/GUI/Font/num_001_07",
            "Image/GUI/Font/num_001_08",
            "Image/GUI/Font/num_001_09"
        };
        // Uses the num_001 digit set for the series day count; setinfo places it.
        seriesDay = NumberFontTexture.Instantiate(numberPath);
        seriesDay.transform.parent = GUI.transform;
        seriesDay.setActive(true);

        /*
         * 説明テキスト
         */
        fontSize = 54;
        offset = new Vector3(0, 0, 0);
        text = "内容0";
        explain0 = GUI3DTextBase.Instantiate(0, text, offset, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, onMouse, baseTextMaterial);
        explain0.transform.position = parentPopBG.transform.position;
        explain0.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        w = popBGWidth * 0.5f;
        h = popBGHeight * 0.35f;
        explain0.transform.Translate(new Vector3(w, h, 0));
        explain0.layer = 10;
        explain0.GetComponent<MeshCollider>().enabled = false;
        explain0.transform.parent = GUI.transform;

        fontSize = 54;
        offset = new Vector3(0, 0, 0);
        text = "内容1";
        explain1 = GUI3DTextBase.Instantiate(0, text, offset, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouse, baseTextMaterial);
        explain1.transform.position = parentPopBG.transform.position;
        explain1.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        w = popBGWidth * 0.5f;
        h = popBGHeight * 0.25f;
        explain1.transform.Translate(new Vector3(w, h, 0));
        explain1.layer = 10;
        explain1.GetComponent<MeshCollider>().enabled = false;
        explain1.transform.parent = GUI.transform;

        /*
         * スタンプエフェクト
         */
        stampEffect = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
        stampEffect.transform.position = parentPopBG.transform.position;
        stampEffect.transform.localScale = new Vector3(stampEffect.transform.localScale.x * appData.m_ScaleGUI, stampEffect.transform.localScale.y * appData.m_ScaleGUI, stampEffect.transform.localScale.z);
        stampEffect.transform.localScale = new Vector3(stampEffect.transform.localScale.x * FarmLoginBonusSeries.stampScaleVal, stampEffect.transform.localScale.y * FarmLoginBonusSeries.stampScaleVal, stampEffect.transform.localScale.z);
        stampEffect.layer = 10;
        stampEffect.transform.parent = GUI.transform;
        stampEffect.SetActive(false);

        /*
         * BUTTON
         */
        {
            // These handlers are shared by both buttons: press shows texture index 1, and release
            // or exit shows index 0. The click action itself comes later from ChangeYesBtnFunc or
            // ChangeHideBtnFunc.
            onMouse3DImg.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
            onMouse3DImg.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
            onMouse3DImg.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

            // YESボタン
            onMouse3DImg.onUpAsButton = null;
            rect = new Rect[2];
            // Index 0 of this pair is the normal look and index 1 the pressed look, matching
            // OnBtnDown and OnBtnUp.
            image = new int[2] { 4, 5 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            yesBtn = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            yesBtn.transform.position = parentPopBG.transform.position;
            yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
            w = popBGWidth * 0.5f;
            h = popBGHeight * 0.12f;
            yesBtn.transform.Translate(new Vector3(w, h, 0));
            yesBtn.transform.parent = GUI.transform;
            yesBtn.layer = 10;

            // NOボタン
            onMouse3DImg.onUpAsButton = null;
            rect = new Rect[2];
            image = new int[2] { 2, 3 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            hideBtn = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            hideBtn.transform.position = parentPopBG.transform.position;
            hideBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
            w = popBGWidth * 0.25f;
            h = popBGHeight * 0.12f;
            hideBtn.transform.Translate(new Vector3(w, h, 0));
            hideBtn.transform.parent = GUI.transform;
            hideBtn.layer = 10;
            hideBtn.GetComponent<MeshCollider>().enabled = false;
            // With zero scale and a disabled collider this button is neither shown nor clickable;
            // Update still calls its OnMouseUpAsButton when the hide slide ends.
            hideBtn.transform.localScale = new Vector3(0, 0, 0);
        }

        // 初期位置設定
        initPosY = (-(popBGHeight + appData.m_screen_height)) / 2;
    }


    /*
     * 設定-リスト
     */
    public void setList()
    {
        // シリーズチャレンジ用
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        AppGameData appData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse;
        onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse3DImg;
        onMouse3DImg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 offset = new Vector3(0, 0, 0);
        string text;
        float x, y;
        Rect[] rect;
        int[] image;
        GameObject obj = null;

        // リストなどの余計なポジションの奴をリセット
        CommonFunc.Instance().parenrCancelArray(listBase);
        CommonFunc.Instance().parenrCancelArray(listBG);
        CommonFunc.Instance().parenrCancelArray(listStamp);
        CommonFunc.Instance().parenrCancelArray(listNum);
        CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
        CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);
        listParent.transform.position = new Vector3(0, 0, 0);
        listParent.transform.localPosition = new Vector3(0, 0, 0);

        int cnt = 0;
        // Builds each slot as stacked layers: item icon, background, count text, stamp, wave, day
        // sign and day number. It stops after five slots.
        for (int i = 0; i < itemInfos.Count; i++)
        {
            LoginBonusItemInfo item = itemInfos[i];

            /*
             * ベース
             */
            rect = new Rect[1];
            image = new int[1] { 7 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            obj = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            obj.transform.position = parentPopBG.transform.position;
            obj.transform.localScale = new Vector3(obj.transform.localScale.x * stampScaleVal, obj.transform.localScale.y * stampScaleVal, obj.transform.localScale.z);
            obj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
            // listsPosY holds each slot's horizontal centre as a fraction of popup width, from
            // 0.14 for slot 0 to 0.86 for slot 4. All slots share a height of 0.73.
            x = popBGWidth * listsPosY[i];
            y = popBGHeight * 0.73f;
            obj.transform.Translate(x, y, 0);
            obj.layer = 10;
            obj.GetComponent<MeshCollider>().enabled = false;
            obj.transform.parent = listParent.transform;
            obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, item.kind, item.id, TextureSizeKind.S, 0);
            listBase.Add(obj);

            /*
             * BG
             */
            rect = new Rect[1];
            image = new int[1] { 10 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            obj = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            obj.transform.position = listBase[i].transform.position;
            // Hangs the background below the icon's centre by half the icon height, and pushes it
            // slightly behind in z.
            obj.transform.Translate(0, -listBase[i].transform.localScale.y / 2, ((0.01f / 200)));
            obj.layer = 10;
            obj.GetComponent<MeshCollider>().enabled = false;
            obj.transform.parent = listParent.transform;
            listBG.Add(obj);


            /*
             * 個数
             */
            text = CommonFunc.Instance().getHaveItemNumTexture(item.kind, item.num);
            obj = GUI3DTextBase.Instantiate(0, text, offset,
                                 TextAnchor.MiddleRight, TextAlignment.Right, 46, Color.black, onMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            // cnt advances together with i, so listBase[cnt] is this item's own base. The text
            // ends near the icon's lower-right corner.
            x = listBase[cnt].transform.localScale.x * 0.8891f;
            y = listBase[cnt].transform.localScale.y * 0.1581f;
            obj.transform.Translate(x, y, -((0.01f / 200)));
            obj.layer = 10;
            obj.transform.parent = listParent.transform;
            // リストに追加
            listNum.Add(obj);


            /*
             * スタンプ
             */
            rect = new Rect[1];
            image = new int[1] { 8 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            obj = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.localScale = new Vector3(obj.transform.localScale.x * FarmLoginBonusSeries.stampScaleVal, obj.transform.localScale.y * FarmLoginBonusSeries.stampScaleVal, obj.transform.localScale.z);
            obj.transform.Translate(0, 0, -0.0001f);
            obj.layer = 10;
            obj.GetComponent<MeshCollider>().enabled = false;
            obj.transform.parent = listParent.transform;
            // Only days before the current one get a permanent stamp; the current day is stamped
            // by the animation that Update starts.
            if (i < nowStepIdx)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
            // リストに追加
            listStamp.Add(obj);


            /*
             * 波形
             */
            rect = new Rect[1];
            image = new int[1] { 11 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            obj = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            obj.transform.position = listBG[i].transform.position;
            x = -obj.transform.localScale.x / 2;
            // Lines the bottom of the wave up with the bottom of the background, with the wave's
            // right edge on the background's centre.
            y = -listBG[i].transform.localScale.y / 2 + obj.transform.localScale.y / 2;
            obj.transform.Translate(x, y, -0.0001f);
            obj.layer = 10;
            obj.GetComponent<MeshCollider>().enabled = false;
            obj.transform.parent = listParent.transform;
            // リストに追加
            listWave.Add(obj);


            /*
             * 日のサイン
             */
            rect = new Rect[1];
            image = new int[1] { 12 };
            rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, image);
            obj = GUI3DTextureBase.Instantiate(0, offset, rect, textureImagePaths[image[0]], baseMaterial, appData.m_ScaleGUI, onMouse3DImg, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
            obj.transform.position = listWave[i].transform.position;
            // Only an item whose cond equals the last series entry's cond keeps its wave. For the
            // others the wave is hidden, and the day sign moves to where the wave's right edge
            // was.
            if (login.lists[login.lists.Count - 1].cond == item.cond)
            {
                x = -listWave[i].transform.localScale.x / 2 - obj.transform.localScale.x / 2;
            }
            else
            {
                listWave[i].SetActive(false);
                x = listWave[i].transform.localScale.x / 2 - obj.transform.localScale.x / 2;
            }
            obj.transform.Translate(x, 0, 0);
            obj.layer = 10;
            obj.GetComponent<MeshCollider>().enabled = false;
            obj.transform.parent = listParent.transform;
            listDaySign.Add(obj);

            // 数字
            string[] numberPath = new string[]{
            "Image/GUI/Font/num_000_00",
            "Image/GUI/Font/num_000_01",
            "Image/GUI/Font/num_000_02",
            "Image/GUI/Font/num_000_03",
            "Image/GUI/Font/num_000_04",
            "Image/GUI/Font/num_000_05",
            "Image/GUI/Font/num_000_06",
            "Image/GUI/Font/num_000_07",
            "Image/GUI/Font/num_000_08",
            "Image/GUI/Font/num_000_09"
            };
            NumberFontTexture nFontTexTemp = NumberFontTexture.Instantiate(numberPath);
            nFontTexTemp.transform.parent = GUI.transform;
            nFontTexTemp.setActive(true);
            // The digits are anchored right at the day sign's left edge, so the number and the
            // sign read as one label.
            Vector3 pos = new Vector3(listDaySign[i].transform.position.x - listDaySign[i].transform.localScale.x / 2, listDaySign[i].transform.position.y, listDaySign[i].transform.position.z);
            nFontTexTemp.setInfo(item.cond, pos, 1f, TextAnchor.MiddleRight, 10, -1, false);
            listDay.Add(nFontTexTemp);

            // 右からのポジションを調整
            float x2 = nFontTexTemp.GetComponent<NumberFontTexture>().getRenderPosLeftX();      // 数字が終わる左からのポジション
            float x3 = listWave[i].transform.position.x + listWave[i].transform.localScale.x / 2;    // 波形が終わる左からのポジション
            float absDis = Math.Abs(x2 - x3);
            listWave[i].transform.Translate(absDis / 2, 0, 0);
            listDaySign[i].transform.Translate(absDis / 2, 0, 0);
            listDay[i].transform.Translate(absDis / 2, 0, 0);


            // 獲得エフェクト出す
            CommonFunc.Instance().setObjectEffectImageIcon(item.id, EventKind.ObjectHarvest, item.kind, obj, listBase[i],
                                    imgObjEffHavList, 13, -0.0001f, rectUVs, textureImagePaths, baseMaterial, onMouse3DImg, listParent, 10);
            // 繁華エフェクト出す
            CommonFunc.Instance().setObjectEffectImageIcon(item.id, EventKind.ObjectFAH, item.kind, obj, listBase[i],
                                    imgObjEffHpList, 14, -0.0002f, rectUVs, textureImagePaths, baseMaterial, onMouse3DImg, listParent, 10);


            cnt++;
            // Stops at five, matching picUpCount, so no more than five slots are built.
            if (cnt >= 5)
            {
                break;
            }
        }

        Resources.UnloadUnusedAssets();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        AppManager.GetAppManager().loadMaskActive(false);
    }

    // 毎回これをセットする
    public void setinfo(LoginBonusInfo login)
    {
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;

        // Stays 4, the last slot, when no shown entry has cond equal to login.step.
        nowStepIdx = 4;
        this.login = login;
        // Resets the frame tracking that Update uses to freeze the stamp animation.
        animeFrameNow = 0;

        Vector3 pos = new Vector3(
            numDaysBG.transform.position.x - numDaysBG.transform.localScale.x / 2,
            numDaysBG.transform.position.y,
            numDaysBG.transform.position.z);
        // seriesDay is right-anchored at the label's left edge.
        seriesDay.setInfo(int.Parse(login.step.ToString()), pos, 1f, TextAnchor.MiddleRight, 10, -1, false);
        // 右からのポジションを調整
        float x2 = seriesDay.GetComponent<NumberFontTexture>().getRenderPosLeftX();      // 数字が終わる左からのポジション
        float x3 = numDaysBG.transform.position.x + numDaysBG.transform.localScale.x / 2;    // 日表記が終わる左からのポジション
        // The label's right edge is at the popup centre and the digits sit to its left, so the
        // distance is the width of the whole group; shifting by half centres it. For example, a
        // 100-wide label and 60 of digits span -160..0, and a shift of 80 gives -80..80.
        float absDis = Math.Abs(x2 - x3);
        seriesDay.transform.Translate(absDis / 2, 0, 0);
        numDaysBG.transform.Translate(absDis / 2, 0, 0);


        text = string.Empty;
        explain0.GetComponent<GUI3DTextBase>().ChangeText(login.text);

        text2 = string.Empty;
        // The second line is always emptied here.
        explain1.GetComponent<GUI3DTextBase>().ChangeText(text2);


        // 今日がstepリストの中でどこにあるか見て、表示するリストを変更する
        int activeCnt = 0;
        int activeNum = login.lists.Count - 5;
        // Finds the first entry whose cond equals today's step, but only up to Count - 5, so five
        // entries always follow. With 10 entries and a match at index 7, the search stops at 5,
        // the window is 5..9 and nowStepIdx becomes 2. With a match at index 2 the window is 2..6
        // and nowStepIdx becomes 0.
        for (activeCnt = 0; activeCnt < activeNum; activeCnt++)
        {
            if (login.lists[activeCnt].cond == login.step)
            {
                break;
            }
        }

        itemInfos.Clear();
        for (int i = 0; i < picUpCount; i++)
        {
            itemInfos.Add(login.lists[activeCnt + i]);
            if (login.lists[activeCnt + i].cond == login.step)
            {
                nowStepIdx = i;
            }
        }
        setList();
    }

    //////////////////////
    // ボタン行動
    //////////////////////

    // YESまたはNO
    public void OnYes(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        gui.ChangeTexture(0);
        yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
    }
    public void ChangeHideBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        hideBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }


    // プレゼント箱へ
    public void OnPresent(GUI3DTextureBase gui)
    {
        // SE
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);
        AppGameData appData = AppFunc.Instance().getGameData();
        appData.setHomeKind(HomeKind.Warehouse);
        appData.setWarehouseKind(WarehouseKind.Gift);
        appData.setProfileKind(ProfileKind.None);

        CommonFunc.Instance().changeScene("myHome", true, true);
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

    //////////////////////
    // 表示アニメ
    //////////////////////

    public void Rise()
    {
        CurtainDefault3D.SetActive(true);
        SetInitPosition();
        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// Uses the moveY that the end of the rise left, which is negative and five times larger per
    /// frame, so the popup falls back faster than it rose.
    /// </summary>
    public void Hide()
    {
        dirAnime = -1;
        isAnime = true;
    }

    /// <summary>
    /// Translate is relative, so this offset adds to the current position; Update resets the
    /// position to the origin at the end of each slide.
    /// </summary>
    public void SetInitPosition()
    {
        gameObject.transform.Translate(0, initPosY, 0);
    }

    private void Update()
    {
        if (isAnime)
        {
            AppGameData appData = AppFunc.Instance().getGameData();
            // Moves first and checks afterwards, so the last step can overshoot; the snap to the
            // origin below corrects the rise.
            gameObject.transform.Translate(0, moveY, 0);
            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0)
                    {
                        if (gameObject.transform.position.y > 0)
                        {
                            gameObject.transform.position = new Vector3(0, 0, 0);
                            moveY = -consMoveY * appData.m_screenGUIRect.height * 5;
                            isAnime = false;
                            stampEffect.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/stamp/assets/stamp_1_ssa");
                            stampEffect.SetActive(true);
                            // The effect plays over the current day's slot, whose own stamp
                            // setList left hidden.
                            stampEffect.transform.position = listStamp[nowStepIdx].transform.position;
                            stampEffect.transform.Translate(0, 0, -0.0001f);
                        }
                    }
                    break;
                case -1:
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        // Calls the handler set through ChangeHideBtnFunc, even though the button
                        // itself is invisible.
                        hideBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
                        moveY = consMoveY * appData.m_screenGUIRect.height;
                        isAnime = false;
                        CurtainDefault3D.SetActive(false);
                        // Destroys the GUI so the next show rebuilds it. The position is reset
                        // afterwards so the next Rise's relative offset starts from the origin.
                        setActive(false);
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }

        // スタンプアニメは最終フレームで止める
        if (stampEffect.activeSelf)
        {
            // animeFrameNow keeps the last frame seen. When the current frame is lower, the
            // animation has wrapped, so it is set to its end frame and paused.
            if (animeFrameNow > stampEffect.GetComponent<SsSprite>()._animeFrame)
            {
                stampEffect.GetComponent<SsSprite>().AnimFrame = stampEffect.GetComponent<SsSprite>().EndFrame;
                stampEffect.GetComponent<SsSprite>().Pause();
            }
            else
            {
                animeFrameNow = stampEffect.GetComponent<SsSprite>()._animeFrame;
            }
        }
    }


    
    /// <summary>
    /// Cleared by InitView.
    /// </summary>
    public bool initCreateFlag = true;
    public string[] textureImagePaths;
    /// <summary>
    /// Released after packing; only texMain keeps the pixels.
    /// </summary>
    public Texture2D[] texBase;         //テクスチャ読み込み、引数を渡したら、全て読み込む
    public Texture2D texMain;            //素材を合成させる先のテクスチャ
    /* === 3D共通 === */
    /* 
    * ShaderはCustom/DiffuseZの設定。transparentじゃないけどpngが使用可能
    * Anchorはすべて親からのMiddleCenter。親の輪郭を基準にする
    */
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    /// <summary>
    /// Held so setList can compare each item's cond with the last entry of the whole series.
    /// </summary>
    public LoginBonusInfo login;
    public List<LoginBonusItemInfo> itemInfos;
    /// <summary>
    /// Slot index, 0 to 4, of today's step in the shown window.
    /// </summary>
    public int nowStepIdx;

    public float animeFrameNow;

    /// <summary>
    /// Horizontal slot centres as fractions of popup width, despite the name; one per slot up to
    /// picUpCount.
    /// </summary>
    public float[] listsPosY = new float[] { 0.14f, 0.32f, 0.5f, 0.68f, 0.86f };

}
