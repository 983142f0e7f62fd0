/*
 * Runs a level-up presentation over a farm or quest screen. A level-up sprite animation plays
 * first. Then either a result popup slides up from below the screen, or, when a field was added,
 * the main camera glides to the new field, a smoke animation plays, the background switches to the
 * new field level, and only then does the popup rise. An owner creates the object with an
 * Instantiate overload, builds its views with setActive(true), fills in the text with setInfo and
 * starts it with StartShow; Update then steps the state machine kept in scene and sceneShow.
 * Closing goes through Hide, whose slide-out clicks the no button from code and destroys
 * everything that was built.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Class field level show.
/// </summary>
public class FieldLevelShow : MonoBehaviour {

    /// <summary>
    /// 移動時間_ミリ秒
    /// </summary>
    public const int moveTimeMiSecond = 1000;
    /// <summary>
    /// 背景を切り替えるアニメーションのフレーム
    /// </summary>
    public const float changeFrame = 19;

    /// <summary>
    /// Camera positions for the field glide: basePosition is the start, endPosition the target
    /// computed in FieldAddShow. InitView sets all three to the camera position it captures.
    /// </summary>
    public Vector3 basePosition = new Vector3();
    public Vector3 endPosition = new Vector3();
    public Vector3 nowPosition = new Vector3();
    /// <summary>
    /// Camera targets for non-Couple farms, given as fractions of the background size and indexed
    /// by fieldLevel; entry 0 is the origin. With 16 entries, fieldLevel must be 0 to 15, or
    /// FieldAddShow throws. Example: level 2 gives (0.11, 0.34), so on a background scaled 2000
    /// wide the camera moves 220 units right of its corner.
    /// </summary>
    public Vector3[] ownFarmCameraPosS = new Vector3[]{
        new Vector3(0.0f,0.0f),
        new Vector3(0.2f,0.37f),
        new Vector3(0.11f,0.34f),
        new Vector3(0.22f,0.3f),
        new Vector3(0.25f,0.42f),
        new Vector3(0.30f,0.28f),
        new Vector3(0.33f,0.43f),
        new Vector3(0.37f,0.26f),
        new Vector3(0.43f,0.44f),
        new Vector3(0.48f,0.26f),
        new Vector3(0.53f,0.44f),
        new Vector3(0.58f,0.26f),
        new Vector3(0.63f,0.44f),
        new Vector3(0.68f,0.26f),
        new Vector3(0.74f,0.44f),
        new Vector3(0.78f,0.26f),
    };
    /// <summary>
    /// Same role as ownFarmCameraPosS, used when the selected farm type is Couple; it also has 16
    /// entries indexed by fieldLevel.
    /// </summary>
    public Vector3[] coupleFarmCameraPosS = new Vector3[]{
        new Vector3(0.0f,0.0f),
        new Vector3(0.5f,0.6f),
        new Vector3(0.5f,0.5f),
        new Vector3(0.5f,0.44f),
        new Vector3(0.62f,0.53f),
        new Vector3(0.37f,0.53f),
        new Vector3(0.5f,0.37f),
        new Vector3(0.7f,0.5f),
        new Vector3(0.3f,0.5f),
        new Vector3(0.5f,0.28f),
        new Vector3(0.3f,0.41f),
        new Vector3(0.7f,0.41f),
        new Vector3(0.32f,0.3f),
        new Vector3(0.67f,0.3f),
        new Vector3(0.16f,0.44f),
        new Vector3(0.83f,0.44f),
    };

    /// <summary>
    /// Holds a fraction of the screen until Init multiplies it by screen width and height, after
    /// which both values are in screen units. Init must therefore run only once per instance or the
    /// sizes compound. Example: 0.47535 × 1080 = 513.378.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;
    /// <summary>
    /// Hidden sprite built from texture index 0; InitView reads its shared material back into
    /// baseMaterial.
    /// </summary>
    public GameObject nullpopBG;
    /// <summary>
    /// ポップ表示で使用する背景部分の情報を管理する。
    /// </summary>
    public List<GameObject> popBGs;
    /// <summary>
    /// Root of the nine-plane popup window pieces collected in popBGs; setActive(false) destroys it
    /// along with matPopBG.
    /// </summary>
    public GameObject parentPopBG;
    public Material matPopBG;

    /// <summary>
    /// Update plays the animations in the order given by sceneShow; Wait only drives the popup
    /// slide.
    /// </summary>
    public enum Scene {
        Update,
        Wait,
    }
    /// <summary>
    /// Order of the show: FarmLevelUp, then FieldMove and FieldLevelUp only when fieldAddShowFlag
    /// is true.
    /// </summary>
    public enum SceneShow {
        FarmLevelUp,
        FieldMove,
        FieldLevelUp,
    }
    public Scene scene;
    public SceneShow sceneShow;

    public GameObject levelText;

    /// <summary>
    /// 親のFarmBaseオブジェクト
    /// </summary>
    public MainFarmBase parentFarm { get; private set; }
    /// <summary>
    /// 親のQuestBaseオブジェクト
    /// </summary>
    public QuestBase parentQuest { get; private set; }

    /// <summary>
    /// GUI is the root of the popup (window, texts, buttons); showGUI is the root of the two
    /// animation objects, so Rise can hide the animations in one call.
    /// </summary>
    public GameObject GUI { get; private set; }
    public GameObject showGUI { get; private set; }
    public GameObject expText { get; private set; }
    /// <summary>
    /// InitView sets this to false.
    /// </summary>
    public bool initCreateFlag = true;
    /// <summary>
    /// Per-frame vertical step. Rise uses it unchanged, while the Wait state rescales it by screen
    /// GUI height when a slide ends.
    /// </summary>
    public float consMoveY = 100;
    public GameObject comment0 { get; private set; }
    public GameObject comment1 { get; private set; }
    /// <summary>
    /// isAnime is true while the popup slides; dirAnime is 1 for rising and -1 for hiding.
    /// </summary>
    public bool isAnime{ get; private set; }
    public int dirAnime{ get; private set; }
    public float moveY{ get; private set; }
    /// <summary>
    /// Offset that puts the popup below the screen before it rises, computed in InitView as
    /// -(popBGHeight + screen height) / 2.
    /// </summary>
    public float initPosY{ get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
    /// <summary>
    /// Full-screen curtain sized by getScreenCurtain. Its renderer stays disabled until the field
    /// level-up animation ends.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// rectUVs[i] is the UV rect of texBase[i] inside the atlas texMain, so the indexMerge values
    /// in InitView refer to positions in textureImagePaths.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;

    public Material baseMaterial;
    public Material baseTextMaterial;

    public GameObject directShow;
    public SsSprite m_sprite;
    public GameObject fieldShow;
    public SsSprite m_spriteField;

    /// <summary>
    /// Last frame seen for the running sprite. When the live frame drops below it, the animation
    /// has wrapped, which Update treats as finished. Example: frames 0 to 30, stored 30, live 0, so
    /// 30 &gt; 0 ends the animation.
    /// </summary>
    public float animeFrameNow = 0;
    /// <summary>
    /// Makes the background switch and sound in FieldLevelUp happen only once per show.
    /// </summary>
    public bool changeFlag = false;

    /// <summary>
    /// Camera state captured in InitView and restored by OnYes; a cameraSize of -1 means no camera
    /// was found.
    /// </summary>
    public Vector3 cameraPos = new Vector3();
    public float cameraSize = -1;

    /// <summary>
    /// Set by setInfo: whether to run the field-move part of the show, and which level indexes the
    /// camera tables.
    /// </summary>
    public bool fieldAddShowFlag;
    public int fieldLevel;

    /// <summary>
    /// 所属先のオブジェクトの変数を作成する。
    /// </summary>
    /// <param name="parent">所属先のオブジェクト。</param>
    public static FieldLevelShow Instantiate(MainFarmBase parent) {

        // Parents the new object under the owner's GUI. Init leaves it inactive, so the caller
        // must call setActive(true) before setInfo or StartShow.
        GameObject instance = new GameObject("FieldLevelShow");
        instance.transform.parent = parent.GUI.transform;
        instance.AddComponent<FieldLevelShow>();
        instance.GetComponent<FieldLevelShow>().Init(parent);
        return instance.GetComponent<FieldLevelShow>();
    }

    /// <summary>
    /// 初期化を行う。
    /// </summary>
    /// <param name="parent">親（所属先）のオブジェクト。</param>
    public void Init(MainFarmBase parent) {
        // parentQuest is cleared so setActive(true) hides the farm's short menu.
        parentFarm = parent;
        parentQuest = null;
        consMoveY = 100;
        // Converts the screen fractions into absolute sizes; see popBGWidth.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        AppGameData game_data = AppFunc.Instance().getGameData();
        // Inactive, so Update does not run until setActive(true) builds the views.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 所属先のオブジェクトの変数を作成する。
    /// </summary>
    /// <param name="parent">所属先のオブジェクト。</param>
    public static FieldLevelShow Instantiate(QuestBase parent) {

        // Quest counterpart of the farm overload; it differs only in which Init it calls.
        GameObject instance = new GameObject("FieldLevelShow");
        instance.transform.parent = parent.GUI.transform;
        instance.AddComponent<FieldLevelShow>();
        instance.GetComponent<FieldLevelShow>().Init(parent);
        return instance.GetComponent<FieldLevelShow>();
    }

    /// <summary>
    /// 初期化を行う。
    /// </summary>
    /// <param name="parent">親（所属先）のオブジェクト。</param>
    public void Init(QuestBase parent) {
        // FieldAddShow and the FieldMove and FieldLevelUp steps use parentFarm without a null
        // check (the background switch aside), so a quest-owned instance needs fieldAddShowFlag
        // false.
        parentFarm = null;
        parentQuest = parent;
        consMoveY = 100;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        AppGameData game_data = AppFunc.Instance().getGameData();
        // Clears the glide positions; InitView overwrites them if it finds the main camera.
        basePosition = new Vector3();
        endPosition = new Vector3();
        nowPosition = new Vector3();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// オブジェクトが破壊される時に呼ばれる。
    /// </summary>
    public void OnDestroy() {
        // Releases the runtime atlas and materials, then setActive(false) destroys the built
        // objects.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// オブジェクトの表示をする状態にする。
    /// </summary>
    /// <param name="isActive">表示する場合はtrue、表示しない場合はfalse</param>
    public void setActive(bool isActive){
        this.gameObject.SetActive (isActive);
        // Destroys every object InitView built, so a later setActive(true) rebuilds them from
        // scratch.
        if (isActive == false) {
            Destroy (texMain);
            Destroy (baseMaterial);
            Destroy (baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy (showGUI);
            Destroy (CurtainDefault3D);
        } else {
            // Each activation runs InitView again and creates a new set of objects, loaded
            // textures and animations.
            InitView ();
            // Frees assets left unreferenced after the build.
            Resources.UnloadUnusedAssets ();
            CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
            // Hides the owner's short menu during the show; a farm owner is checked before a quest
            // owner.
            if (parentFarm != null) {
                parentFarm.shortMenu.shortMenuViewActive (false);
            } else if (parentQuest != null) {
                parentQuest.shortMenu.shortMenuViewActive (false);
            }
        }
    }

    /// <summary>
    /// 表示を初期化する。
    /// </summary>
    public void InitView(){
        // Builds the whole view hierarchy: the texture atlas, the popup window, the curtain, the
        // texts, the buttons and two animation prefabs. It also captures the camera state that
        // OnYes restores.
        AppGameData appGameData = AppFunc.Instance ().getGameData ();
        AppUserData userData = AppFunc.Instance ().getUserData ();

        // One delegate object per kind. mouseFunc receives the button handlers just before the
        // buttons are created and is cleared afterwards.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseFuncText = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

        Vector3 gui_position = new Vector3(0,0,0);

        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        showGUI = new GameObject ("showGUI");
        showGUI.transform.parent = this.transform;

        parentPopBG = new GameObject ("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        cameraPos = new Vector3 ();
        cameraSize = -1;

        initCreateFlag = false;

        // Index order matters: 0 feeds nullpopBG, 1 the curtain, and 2 and 3 the released and
        // pressed button images.
        string[] cutImagePath = new string[]{
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
        };
        textureImagePaths = cutImagePath;

        texBase = new Texture2D[textureImagePaths.Length];
        for(int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0,0);
        // Packs all four textures into one atlas with 1 pixel of padding and at most 4096 pixels
        // per side. The returned rects keep the input order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096);

        //マテリアルの生成
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);

        // The source textures are no longer needed once packed, so their references are dropped
        // before the collection.
        for(int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData textureData = AppFunc.Instance ().getTextureData ();

        matPopBG = CommonFunc.Instance().createMaterial (1.0f);
        // Builds the popup window from the "window_008" pop texture at popBGWidth × popBGHeight,
        // filling popBGs under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1.0f, popBGs, textureData.popRcUvs["window_008"], parentPopBG, appGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, mouseFunc);
        // Centers the window at viewport (0.5, 0.5) with z -5; the texts and buttons below take
        // their z from this position.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,-5.0f));

        Rect[] stockRectArray = new Rect[1];
        int[] indexMerge = new int[1];
        //spriteBGのIndex1つデータ取得
        stockRectArray = new Rect[1];
        indexMerge = new int[]{0};
        // Picks the atlas rect for index 0 only.
        stockRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexMerge);

        nullpopBG = GUI3DTextureBase.Instantiate (0, new Vector3(0f, 0f, -5f), stockRectArray, textureImagePaths[indexMerge[0]], baseMaterial, appGameData.m_ScaleGUI, mouseFunc, GUIDefine.GUIAnchor.MiddleCenter);
        nullpopBG.transform.parent = GUI.transform;
        // Later atlas sprites are built with the material actually used by nullpopBG's renderer.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive (false);

        //spriteBGのIndex1つデータ取得
        stockRectArray = new Rect[1];
        indexMerge = new int[]{1};
        stockRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexMerge);

        CurtainDefault3D = GUI3DTextureBase.Instantiate (0, new Vector3(0f, 0f, 0f), stockRectArray, textureImagePaths[indexMerge[0]], baseMaterial, appGameData.m_ScaleGUI, mouseFunc, GUIDefine.GUIAnchor.MiddleCenter);
        // Places the curtain just 0.00001 in z from the window so the two do not share a depth.
        CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 10;
        // Kept invisible until the field level-up animation finishes.
        CurtainDefault3D.renderer.enabled = false;

        // Comment
        gui_position = new Vector3(0,0,parentPopBG.transform.position.z - 0.0001f);
        string commentText = "HPが全回復しました\nボーナスポイントを\n振り分けてください";
        // Wraps the text to 95% of the popup width at font size 56.
        commentText = CommonFunc.Instance().setAutomaticCarrierReturn3D(commentText, 56, (int)((float)popBGWidth * 0.95f));
        comment0 = GUI3DTextBase.Instantiate (0, commentText, gui_position,TextAnchor.UpperCenter,TextAlignment.Center,56, Color.black, mouseFuncText);
        // Moving by half the popup size puts the origin at the popup's lower-left corner, so the
        // next Translate places the text by fractions. Example: height 1000 gives -500 then +700,
        // ending 200 above the center.
        comment0.transform.Translate (new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        float commentPosX = popBGWidth * 0.5f;
        float commentPosY = popBGHeight * 0.7f;
        comment0.transform.Translate(commentPosX, commentPosY, 0);
        comment0.layer = 10;
        comment0.transform.parent = GUI.transform;
        // comment1 and levelText reuse this font material.
        baseTextMaterial = comment0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // Both comment texts stay hidden; only levelText and endBtn show in the popup.
        comment0.SetActive (false);
        // Comment
        commentText = "※ここで振り分けなくても\n後で振り分けることができます";
        commentText = CommonFunc.Instance().setAutomaticCarrierReturn3D(commentText, 50, (int)((float)popBGWidth * 0.95f));
        comment1 = GUI3DTextBase.Instantiate (0, commentText, gui_position,TextAnchor.UpperCenter,TextAlignment.Left,50, Color.red, mouseFuncText,baseTextMaterial);
        comment1.transform.Translate (new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        commentPosX = popBGWidth * 0.5f;
        commentPosY = popBGHeight * 0.4f;
        comment1.transform.Translate(commentPosX, commentPosY, 0);
        comment1.layer = 10;
        comment1.transform.parent = GUI.transform;
        comment1.SetActive (false);

        // Placeholder text from the user level; setInfo replaces it.
        commentText = "農園レベルが" + userData.m_user.level + "に上がりました";
        commentText = CommonFunc.Instance().setAutomaticCarrierReturn3D(commentText, 56, (int)((float)popBGWidth * 0.95f));
        levelText = GUI3DTextBase.Instantiate (0, commentText, gui_position,TextAnchor.UpperCenter,TextAlignment.Center,56, Color.black, mouseFuncText,baseTextMaterial);
        levelText.transform.Translate (new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        // commentPosX still holds popBGWidth × 0.5 from comment1.
        commentPosY = popBGHeight * 0.75f;
        levelText.transform.Translate(commentPosX, commentPosY, 0);
        levelText.layer = 10;
        levelText.transform.parent = GUI.transform;

        // Pressing shows atlas image 1 of the button pair, releasing or leaving restores image 0,
        // and a click runs OnYes.
        mouseFunc.onDown = OnBtnDown;
        mouseFunc.onUp = OnBtnUp;
        mouseFunc.onExit = OnBtnExit;
        mouseFunc.onUpAsButton = OnYes;

        //ボタンyesのIndex2つデータ取得
        stockRectArray = new Rect[2];
        indexMerge = new int[]{2,3};
        stockRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexMerge);
        // The end button sits centered at 15% of the popup height, using the same corner-origin
        // placement as the texts.
        endBtn = GUI3DTextureBase.Instantiate (0, gui_position, stockRectArray, textureImagePaths[indexMerge[0]], baseMaterial, appGameData.m_ScaleGUI, mouseFunc, GUIDefine.GUIAnchor.MiddleCenter);
        endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        float endBtnPosX = popBGWidth * 0.5f;
        float endBtnPosY = popBGHeight * 0.15f;
        endBtn.transform.Translate(new Vector3(endBtnPosX, endBtnPosY, 0));
        endBtn.transform.parent = GUI.transform;
        endBtn.layer = 10;

        //登録してから作り替え始める
        mouseFunc.onUpAsButton = null;

        //ボタンyesのIndex2つデータ取得
        stockRectArray = new Rect[2];
        indexMerge = new int[]{2,3};
        stockRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexMerge);
        // The yes and no buttons keep the press visuals but no click handler, and are hidden.
        // Their click actions come from ChangeYesBtnFunc and ChangeNoBtnFunc.
        yesBtn = GUI3DTextureBase.Instantiate (0, gui_position, stockRectArray, textureImagePaths[indexMerge[0]], baseMaterial, appGameData.m_ScaleGUI, mouseFunc, GUIDefine.GUIAnchor.MiddleCenter);
        yesBtn.transform.parent = GUI.transform;
        yesBtn.SetActive (false);

        noBtn = GUI3DTextureBase.Instantiate (0, gui_position, stockRectArray, textureImagePaths[indexMerge[0]], baseMaterial, appGameData.m_ScaleGUI, mouseFunc, GUIDefine.GUIAnchor.MiddleCenter);
        noBtn.transform.parent = GUI.transform;
        noBtn.SetActive (false);

        // Clears the shared handlers so any later use starts empty.
        mouseFunc.onDown = null;
        mouseFunc.onUp = null;
        mouseFunc.onExit = null;
        mouseFunc.onUpAsButton = null;

        // The popup stays hidden until Rise.
        GUI.SetActive (false);

        // Directing
        directShow = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
        directShow.transform.position = new Vector3(0f, 0f, -5f);
        // Scales the animation with the screen size so it spans the same fraction of any
        // resolution.
        float scaleX = 0.0008818342f*appGameData.m_screenRect.width;
        float scaleY = 0.0015625f *appGameData.m_screenRect.height;
        directShow.transform.localScale = new Vector3(scaleX, scaleY, 1f);
        directShow.transform.parent = this.gameObject.transform;
        // Ends up under showGUI, which Rise deactivates.
        directShow.transform.parent = showGUI.transform;
        directShow.layer = 10;
        // Invisible and inactive until StartShow activates it.
        directShow.renderer.enabled = false;
        directShow.SetActive (false);

        m_sprite = directShow.GetComponent<SsSprite>();
        m_sprite.PlayAtStart = false;
        m_sprite.Pause();
        // Loaded paused at frame 0; StartShow plays it.
        m_sprite.Animation = (SsAnimation)Resources.Load("Animation/level up/assets/LEVEL_UP_anime_1_ssa");
        m_sprite.StartFrame = 0;

        // FieldDirecting
        fieldShow = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
        fieldShow.transform.position = new Vector3(0f, 0f, -5f);
        scaleX = 0.0008818342f*appGameData.m_screenRect.width;
        scaleY = 0.0015625f *appGameData.m_screenRect.height;
        fieldShow.transform.localScale = new Vector3(scaleX, scaleY, 1f);
        fieldShow.transform.parent = this.gameObject.transform;
        fieldShow.transform.parent = showGUI.transform;
        fieldShow.layer = 10;
        fieldShow.SetActive (false);

        m_spriteField = fieldShow.GetComponent<SsSprite>();
        m_spriteField.PlayAtStart = false;
        m_spriteField.Pause();
        // The smoke animation used by FieldLevelUp, also paused until played.
        m_spriteField.Animation = (SsAnimation)Resources.Load("Animation/smoke/assets/smoke_anime_1_ssa");
        m_spriteField.StartFrame = 0;

        // Example: popup height 1000 and screen height 1920 give -1460, far enough to start the
        // popup below the screen.
        initPosY = - (popBGHeight + appGameData.m_screen_height) / 2;

        // If no main camera exists, the camera fields keep their defaults and cameraSize stays -1.
        GameObject mainCameraObj = GameObject.Find ("Main Camera");
        if (mainCameraObj != null) {
            cameraPos = mainCameraObj.transform.position;
            cameraSize = mainCameraObj.GetComponent<Camera>().orthographicSize;
            basePosition = cameraPos;
            endPosition = cameraPos;
            nowPosition = cameraPos;
        }
    }

    /// <summary>
    /// 演出を開始する。
    /// </summary>
    public void StartShow(){

        // Hides the loading indicator that OnYes or a caller may have shown.
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        CurtainDefault3D.SetActive(true);
        CurtainDefault3D.renderer.enabled = false;
        // Starts the level-up animation; Update watches it in the FarmLevelUp state.
        m_sprite.Play();
        scene = Scene.Update;
        sceneShow = SceneShow.FarmLevelUp;
        // StartShow seeds animeFrameNow with 0. Update compares the live frame against this
        // value to detect the wrap, so it must be set before the first Update runs.
        m_sprite.StartFrame = 0;
        animeFrameNow = 0;
        directShow.SetActive(true);

        // Removes the load mask so the animation is visible.
        AppManager.GetAppManager().loadMaskActive (false);
    }

    /// <summary>
    /// 追加された畑へカメラを移動する演出を開始する。
    /// </summary>
    public void FieldAddShow(){

        // Called by Update when the level-up animation ends with fieldAddShowFlag set. It starts
        // the timer for the glide and computes its target.
        AppGameData appGameData = AppFunc.Instance ().getGameData ();

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        sceneShow = SceneShow.FieldMove;
        float realTimeNow = Time.realtimeSinceStartup;
        // The millisecond timestamps feed the glide's elapsed-time check in Update.
        baseTimeMs = (int)(Time.realtimeSinceStartup * 1000);
        nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
        elapsedTime = nowTimeMs - baseTimeMs;;

        GameObject mainCameraObj = GameObject.Find ("Main Camera");
        // The target is found by moving the camera to it, reading the position into endPosition,
        // then putting the camera back at cameraPos; the glide starts from basePosition.
        if (mainCameraObj != null) {
            Vector2 setPos;
            setPos = new Vector2 ();

            //カメラの位置を再設定する
            mainCameraObj.transform.position = new Vector3 (
                parentFarm.backLand.bgSize.transform.position.x,
                parentFarm.backLand.bgSize.transform.position.y,
                mainCameraObj.transform.position.z
            );
            //カメラの位置をずらして再設定する
            mainCameraObj.transform.Translate(-parentFarm.backLand.bgSize.transform.localScale.x / 2, -parentFarm.backLand.bgSize.transform.localScale.y / 2, 0);
            //追加されたレベルによって場所を調整
            float px = 0;
            // Moves from the background's lower-left corner by the table fraction for fieldLevel.
            float py = 0;
            // Only Couple farms use the couple table; every other farm type uses
            // ownFarmCameraPosS.
            if(appGameData.m_selectFarmType != FarmType.Couple){
                // Example: background x scale 2000 and ownFarmCameraPosS[3].x = 0.22 give px =
                // 440.
                px = parentFarm.backLand.bgSize.transform.localScale.x * ownFarmCameraPosS[fieldLevel].x;
                py = parentFarm.backLand.bgSize.transform.localScale.y * ownFarmCameraPosS[fieldLevel].y;
                mainCameraObj.transform.Translate(px, py, 0);
                //カメラの大きさが変わるのでCamera・Canvasサイズを再調整する
                parentFarm.setBGCamera();
            }else{
                px = parentFarm.backLand.bgSize.transform.localScale.x * coupleFarmCameraPosS[fieldLevel].x;
                py = parentFarm.backLand.bgSize.transform.localScale.y * coupleFarmCameraPosS[fieldLevel].y;
                mainCameraObj.transform.Translate(px, py, 0);
                //カメラの大きさが変わるのでCamera・Canvasサイズを再調整する
                parentFarm.setBGCamera();
            }

            // The camera returns to its captured position so Update can interpolate from
            // basePosition.
            endPosition = mainCameraObj.transform.position;
            mainCameraObj.transform.position = cameraPos;
        }
    }

    /// <summary>
    /// コンポーネントにデータ情報を設定する
    /// </summary>
    public void setInfo(int level, int exp, bool fieldAddShowFlag){

        // Must run after setActive(true), because it writes into levelText, which InitView
        // creates.
        AppUserData userData = AppFunc.Instance ().getUserData ();

        string commentText = string.Empty;
        this.fieldAddShowFlag = fieldAddShowFlag;
        fieldLevel = level;

        // Shows a 1-based stage number. Example: level 2 reads as stage 3 of
        // FARM_OWN_FIELD_LEVEL_MAX.
        commentText = "農園の広さが\n" + (level + 1).ToString() + "段階目になりました\n（全" + AppDefine.FARM_OWN_FIELD_LEVEL_MAX.ToString() + "段階）";
        levelText.GetComponent<GUI3DTextBase>().ChangeText(commentText);
        CommonFunc.Instance ().debugLog (commentText);

    }

    /// <summary>
    /// Called when [yes].
    /// </summary>
    /// <param name="gui">GUI.</param>
    public void OnYes(GUI3DTextureBase gui){
        // Click handler for endBtn. It starts the popup slide-out and restores the camera captured
        // in InitView. The indicator it shows is hidden again when the slide-out ends in Update.
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

        // Resets the object position before Hide starts moving it down.
        this.gameObject.transform.position = new Vector3 (0, 0, 0);
        if(parentFarm != null){
            CommonFunc.Instance ().debugLog ("farm??");
        }else{
            CommonFunc.Instance ().debugLog ("quest??");
        }
        Hide ();

        GameObject mainCameraObj = GameObject.Find ("Main Camera");
        if (mainCameraObj != null) {
            mainCameraObj.transform.position = cameraPos;
            // Restores the zoom that setBGCamera may have changed during the glide.
            mainCameraObj.GetComponent<Camera>().orthographicSize = cameraSize;
        }
    }

    /// <summary>
    /// 終了ボタンを押したときに動作する関数の変更する。
    /// </summary>
    /// <param name="func">変更する関数。</param>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
        // Replaces the handler set that InitView gave endBtn, including the press visuals and
        // OnYes.
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    /// <summary>
    /// yesボタンを押したときに動作する関数の変更する
    /// </summary>
    /// <param name="func"></param>
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    /// <summary>
    /// The handler set here is what the slide-out end triggers through OnMouseUpAsButton.
    /// </summary>
    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
        noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// Image 1 in the button's rect pair is the pressed image.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui){
        gui.ChangeTexture (1);
    }

    public void OnBtnUp(GUI3DTextureBase gui){
        gui.ChangeTexture (0);
    }

    public void OnBtnExit(GUI3DTextureBase gui){
        gui.ChangeTexture (0);
    }
        
    /// <summary>
    /// Rise this instance.
    /// </summary>
    public void Rise(){
        // Moves the popup down by initPosY; the translation is relative, so it assumes the object
        // starts at y 0.
        SetInitPosition ();
        // Hides the animations so only the popup shows.
        showGUI.SetActive(false);
        GUI.SetActive (true);
        dirAnime = 1;
        isAnime = true;
        // Rising uses the plain step, 100 per frame by default, until the Wait state sees y above
        // 0.
        moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive (false);
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide(){

        // No new speed is set here: moveY keeps the downward value set when the rise finished.
        dirAnime = -1;
        isAnime = true;
    }

    public void SetInitPosition(){
        this.gameObject.transform.Translate(0, initPosY, 0);
    }

    /// <summary>
    /// Integer millisecond timestamps and their difference, used to time the camera glide.
    /// </summary>
    public int baseTimeMs = 0;
    public int nowTimeMs = 0;
    public float elapsedTime;

    /// <summary>
    /// Each state checks for its end condition, then either advances sceneShow or hands over to
    /// Wait, where only the popup moves.
    /// </summary>
    private void Update () {

        switch (scene) {
            case Scene.Update:
            switch (sceneShow) {
                case SceneShow.FarmLevelUp:
                    // The live frame being lower than the last seen frame means the animation
                    // wrapped, so it has played once.
                    if (animeFrameNow > m_sprite._animeFrame) {

                        AppGameData appGameData = AppFunc.Instance ().getGameData ();
                        AppUserData userData = AppFunc.Instance ().getUserData ();

                        // Freezes the sprite on its end frame so it does not loop.
                        m_sprite.AnimFrame = m_sprite.EndFrame;
                        m_sprite.StartFrame = m_sprite.EndFrame;
                        m_sprite.Speed = 0;
                        m_sprite.Pause ();
                        if (fieldAddShowFlag == false) {

                            // Picks the farm BGM again: "nouenOne" for the user's own farm (or no
                            // selected user) of type Own, otherwise "nouenCouple".
                            if ((userData.m_user.id == appGameData.m_selectUserId || appGameData.m_selectUserId == 0) &&
                                    appGameData.m_selectFarmType == FarmType.Own) {
                                SingletonAudio<SoundPlayer>.instance.playBGM ("nouenOne",0.00001f, true);
                            } else {
                                SingletonAudio<SoundPlayer>.instance.playBGM ("nouenCouple",0.00001f, true);
                            }

                            Rise ();
                            scene = Scene.Wait;
                        } else {
                            directShow.SetActive (false);
                            // Switches sceneShow to FieldMove, so the next frame starts the glide.
                            FieldAddShow ();
                        }
                    } else {
                        animeFrameNow = m_sprite._animeFrame;
                    }
                    break;

                case SceneShow.FieldMove:

                    float realTimeNow = Time.realtimeSinceStartup;
                    // Time is real time, so the glide lasts 1000 ms regardless of time scale.
                    nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                    elapsedTime = nowTimeMs - baseTimeMs;

                    if (elapsedTime < moveTimeMiSecond) {


                        // Linear interpolation. Example: after 250 ms the rate is 0.25, so the
                        // camera sits a quarter of the way to endPosition.
                        float rate = elapsedTime / moveTimeMiSecond;
                        Vector3 moveSpeed = new Vector3 (endPosition.x - basePosition.x, endPosition.y - basePosition.y, basePosition.z);
                        Vector3 moveValue = new Vector3(moveSpeed.x * rate, moveSpeed.y * rate, moveSpeed.z);
                        GameObject mainCameraObj = GameObject.Find ("Main Camera");
                        if (mainCameraObj != null) {
                            // Resetting to basePosition before each Translate makes the position
                            // depend only on elapsed time, not on earlier frames.
                            mainCameraObj.transform.position = basePosition;
                            mainCameraObj.transform.Translate (moveValue.x, moveValue.y, 0);
                            parentFarm.setBGCamera ();
                        }
                    } else {
                        AppGameData appGameData = AppFunc.Instance ().getGameData ();

                        // After moveTimeMiSecond, the BGM stops, the smoke animation starts, and
                        // the camera snaps exactly to endPosition.
                        SingletonAudio<SoundPlayer>.instance.stopBGM(0f);
                        CurtainDefault3D.renderer.enabled = false;
                        m_spriteField.Play ();
                        scene = Scene.Update;
                        fieldShow.SetActive (true);
                        sceneShow = SceneShow.FieldLevelUp;
                        changeFlag = false;
                        m_spriteField.StartFrame = 0;
                        // Reset so the wrap check starts fresh for the smoke animation.
                        animeFrameNow = 0;
                        AppManager.GetAppManager ().loadMaskActive (false);

                        GameObject mainCameraObj = GameObject.Find ("Main Camera");
                        if (mainCameraObj != null) {
                            mainCameraObj.transform.position = endPosition;
                            parentFarm.setBGCamera ();
                        }
                    }
                    break;
                case SceneShow.FieldLevelUp:

                    // Same wrap check as FarmLevelUp, applied to the smoke sprite.
                    if (animeFrameNow > m_spriteField._animeFrame) {

                        AppGameData appGameData = AppFunc.Instance ().getGameData ();
                        AppUserData userData = AppFunc.Instance ().getUserData ();
                        m_spriteField.AnimFrame = m_spriteField.EndFrame;
                        m_spriteField.StartFrame = m_spriteField.EndFrame;
                        m_spriteField.Speed = 0;
                        m_spriteField.Pause ();

                        if ((userData.m_user.id == appGameData.m_selectUserId || appGameData.m_selectUserId == 0) &&
                                appGameData.m_selectFarmType == FarmType.Own) {
                            SingletonAudio<SoundPlayer>.instance.playBGM ("nouenOne",0.00001f, true);
                        } else {
                            SingletonAudio<SoundPlayer>.instance.playBGM ("nouenCouple",0.00001f, true);
                        }

                        Rise ();
                        // The curtain shows behind the popup only after the field show.
                        CurtainDefault3D.renderer.enabled = true;
                        scene = Scene.Wait;
                    } else {
                        animeFrameNow = m_spriteField._animeFrame;

                        // The background switch happens once, when the smoke reaches frame 19
                        // (changeFrame). Example: frame 18 does nothing; frame 19 switches and
                        // plays "levelup".
                        if (!changeFlag) {
                            if (animeFrameNow >= changeFrame) {
                                changeFlag = true;
                                SingletonAudio<SoundPlayer>.instance.playSE ("levelup");
                                if(parentFarm != null){
                                    parentFarm.backLand.changeBackgroundFieldLevel (fieldLevel, false);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
                }
            break;
        case Scene.Wait:
            // Moves the popup by moveY each frame before checking whether the slide has reached
            // its end.
            if (isAnime) {

                AppGameData appGameData = AppFunc.Instance ().getGameData ();

                this.gameObject.transform.Translate(0, moveY, 0);
                switch(dirAnime){
                    case 1:
                        // The rise ends once y passes 0. The popup then snaps to 0 and moveY
                        // becomes the downward step Hide will use. Example: GUI height 1 gives
                        // -500 per frame.
                        if(moveY > 0){
                            if(this.gameObject.transform.position.y > 0){

                                this.gameObject.transform.position = new Vector3(0, 0, 0);
                                moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5.0f;
                                isAnime = false;
                            }

                        }
                        break;
                    case -1:
                        // The slide-out ends once the popup reaches initPosY. The no button's
                        // click runs, then everything is torn down; because Destroy takes effect
                        // at the end of the frame, the curtain can still be deactivated here.
                        if(this.gameObject.transform.position.y <= initPosY){
                            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                            moveY = consMoveY * appGameData.m_screenGUIRect.height;
                            isAnime = false;
                            noBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
                            this.setActive(false);
                            CurtainDefault3D.SetActive(false);
                            this.gameObject.SetActive (false);
                            this.gameObject.transform.position = new Vector3(0, 0, 0);

                        }
                        break;
                    default:
                        break;
                }
            }
            break;
        default:
            break;
        }
    }

}
