/*
 * Builds and runs a bulletin-board screen made of GUI3D quads under a TutorialBase, filling it
 * with topic entries built in code and letting the user scroll the list and post one comment
 * through the touch-screen keyboard. Instantiate adds the component and Init prepares empty state
 * with the object inactive. setActive(true) then calls InitView, which packs every path in
 * textureImagePaths into one atlas, creates the fixed controls and has btnCurtain lay covers over
 * the header buttons. InitBBSInfoList, reached through setTutoWriteComment030, seeds one entry,
 * chooses the visible buttons with setBtn and calls setList, which turns BBSInfoList into rows
 * under listParent. Update runs a small scene state machine, reads the keyboard, applies scroll
 * inertia after release and moves the scroll bar. The setTutoWriteComment methods point an arrow
 * at a button and advance parentBase.tutorialWriteComment.scene when the user acts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Most members dereference objects that InitView creates (GUI, listParent, the buttons, rectUVs,
/// baseMaterial), so setActive(true) has to run before setBtn, setList, setComment or any
/// setTutoWriteComment call.
/// </summary>
public class TutoBBS : MonoBehaviour
{
    /// <summary>
    /// Owner passed to Init; its GUI transform parents this object, and its shortMenu and
    /// tutorialWriteComment are driven from here.
    /// </summary>
    public TutorialBase parentBase { get; private set; }
    /// <summary>
    /// Root of everything InitView creates; setActive(false) destroys it, and Unity destroys child
    /// objects with their parent, so the rows and buttons go with it.
    /// </summary>
    public GameObject GUI { get; private set; }

	/// <summary>
	/// Shared by the profile comment text and by the line wrapping in setComment, so the wrap width
	/// is worked out for the size that is actually drawn.
	/// </summary>
	public const int commentFontSize = 42;

	/// <summary>
	/// Planes that setOnePlanePopWindow fills for the scroll panel; parentScrollBG parents them and
	/// moves them as one unit.
	/// </summary>
	public List<GameObject> scrollBGs;
    public GameObject parentScrollBG;
	/// <summary>
	/// Starts as a fraction of the screen, and Init multiplies it in place by m_screenRect width so
	/// it matches position units; a second Init call would scale it again. Example: 0.6356 on a
	/// 640-wide rect gives about 406.8.
	/// </summary>
	public float scrollBGWidth = 0.6356f;
	public float scrollBGHeight = 0.7363f;
	public Material matScrollBG;
    public List<GameObject> avatarBGs;
    public GameObject parentAvatarBG;
	/// <summary>
	/// Scaled in place by Init like the scroll panel sizes: a screen fraction before that call,
	/// screen units after it.
	/// </summary>
	public float avatarBGWidth = 0.2471f;
	public float avatarBGHeight = 0.4655f;
	public Material matAvatarBG;

    public GameObject background { get; private set; }
    public bool initCreateFlag = true;
    /// <summary>
    /// Header buttons; setBtn decides which of farm, friend, profile, write and fixed-phrase show
    /// for the board being viewed, while updateBtn is left visible.
    /// </summary>
    public GameObject farmBtn { get; private set; }
    public GameObject friendBtn { get; private set; }
    public GameObject profileBtn { get; private set; }
    public GameObject updateBtn { get; private set; }
    public GameObject reportBtn { get; private set; }
    public GameObject writeBtn { get; private set; }
    public GameObject fixedPhraseBtn { get; private set; }
    public GameObject scrollBarList { get; private set; }

    /// <summary>
    /// Markers at the scroll panel's top and bottom edges, shown when rows run past that edge.
    /// </summary>
    public GameObject scrollUpMarkList { get; private set; }
    public GameObject scrollDownMarkList { get; private set; }

    /// <summary>
    /// Profile comment text beside the avatar panel; setComment writes a wrapped version capped at
    /// 45 characters into it.
    /// </summary>
    public GameObject comment { get; private set; }
    /// <summary>
    /// Shown only when setComment had to cut the comment short.
    /// </summary>
    public GameObject commentContinue { get; private set; }
    /// <summary>
    /// Touch area over the comment region whose renderer is turned off in InitView; setComment
    /// switches it on and off.
    /// </summary>
    public GameObject greetingBtn { get; private set; }

    /// <summary>
    /// Covers made by btnCurtain at the matching button's position and scale; tutorial steps hide
    /// one to uncover its button and show it again once that step is done.
    /// </summary>
    public GameObject farmBtnCur { get; private set; }
    public GameObject friendBtnCur { get; private set; }
    public GameObject profileBtnCur { get; private set; }
    public GameObject updateBtnCur { get; private set; }
    public GameObject reportBtnCur { get; private set; }
    public GameObject writeBtnCur { get; private set; }
    public GameObject fixedPhraseBtnCur { get; private set; }

    public bool maskFlag = false;
    /// <summary>
    /// State of the Update machine. OnUpdate and the scroll code ask for SetList or SetAddList,
    /// Update then walks through SetListWait and UpdateMsk back to Update, and only the Update
    /// state handles keyboard, inertia and scroll bar.
    /// </summary>
    public Scene scene;
    public enum Scene
    {
        SetList,
        SetAddList,
        SetListWait,
        UpdateMsk,
        Update,
    };

    /// <summary>
    /// Records which button opened the keyboard, so Update knows what to do with the typed text;
    /// only Write leads to a post.
    /// </summary>
    public BtnId btnId = BtnId.Write;
    public enum BtnId
    {
        Write,
        Greeting,
        Reply,
    };

    /// <summary>
    /// Avatar image quad; avatarObjBG and avatarObjFT sit just behind and just in front of it in z
    /// and receive back and front avatar items in setList.
    /// </summary>
    public GameObject avatar { get; private set; }
    public GameObject avatarObjBG { get; private set; }
    public GameObject avatarObjFT { get; private set; }

    /// <summary>
    /// Name plate at the top-left; plateName shows the board owner's name on it.
    /// </summary>
    public GameObject plate { get; private set; }
    public GameObject plateName { get; private set; }

    /// <summary>
    /// Parent of every row object. Scrolling changes only its local y, kept between 0 and
    /// scrollBtmTrans, the total row height minus the panel height, floored at 0.
    /// </summary>
    public GameObject listParent { get; private set; }
    /// <summary>
    /// Row backgrounds in display order, top to bottom. nameText, timeText, commentText, faceBG and
    /// the reply, good and new-reply lists get one entry in the same pass, so index i names the
    /// same row in each; face gets an entry only when a row's name matches bbListUser.
    /// </summary>
    public List<GameObject> listBase { get; private set; }
    public List<GameObject> face { get; private set; }
    public List<GameObject> nameText { get; private set; }
    public List<GameObject> timeText { get; private set; }
    public List<GameObject> commentText { get; private set; }
    public List<GameObject> reportList { get; private set; }
    public List<GameObject> replyObjList { get; private set; }
    public List<GameObject> replyNumList { get; private set; }
    public List<GameObject> goodObjList { get; private set; }
    public List<GameObject> goodNumList { get; private set; }
    public List<GameObject> newReplyList { get; private set; }
    public List<GameObject> faceBG { get; private set; }
    /// <summary>
    /// Centred hint inside the scroll panel; setList gives it text only when there are no rows.
    /// </summary>
    public GameObject explainListText { get; private set; }
    /// <summary>
    /// True while the current touch counts as a drag; OnListReportTap ignores the tap while it is
    /// set.
    /// </summary>
    public bool isDraged { get; private set; }
    /// <summary>
    /// Last local y given to listParent; set to exactly 0 or scrollBtmTrans when clamped, and
    /// compared with scrollBtmTrans to ask for more rows.
    /// </summary>
    public float moveY { get; private set; }
    /// <summary>
    /// Pointer y from the previous drag event; nowY minus pastY is the step of one event in screen
    /// pixels.
    /// </summary>
    public float pastY { get; private set; }
    /// <summary>
    /// World y of the scroll panel's top and bottom edges, set in setList; the outer edges of the
    /// first and last rows are compared with these to clamp scrolling.
    /// </summary>
    public float dragLmtTop { get; private set; }
    public float dragLmtBottom { get; private set; }
    public float nowY { get; private set; }

    /// <summary>
    /// Empty text made only so its renderer's material can become baseTextMaterial for every later
    /// text.
    /// </summary>
    public GameObject nullObj;

    // 掲示板のコメント
    public string tempComment;

    private static GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton ui;
    /// <summary>
    /// Opened by OnEdit or OnWrite and read by Update while iskBoard is true; the flag also stops a
    /// second tap from opening another keyboard.
    /// </summary>
    TouchScreenKeyboard keyBoard = null;
    bool iskBoard = false;

    /// <summary>
    /// Pointer y at OnListDown; both the 10-pixel drag threshold in OnListDrag and the tap distance
    /// check in OnListReportTap measure from it.
    /// </summary>
    public float initTouchPos = 0.0f;
    /// <summary>
    /// True from touch-down until the pointer first gets 10 pixels or more from initTouchPos; while
    /// it holds, movement does not count as a drag.
    /// </summary>
    public bool isInitTap = false;
    /// <summary>
    /// Step of the latest drag event. After release, Update keeps adding it to the list position
    /// each frame while shrinking it toward zero, so the list coasts to a stop.
    /// </summary>
    public float impact = 0.0f;
    /// <summary>
    /// Set by OnListUp and cleared by OnListDown or once impact crosses zero; Update applies
    /// inertia only while it is set.
    /// </summary>
    public bool isImpact = false;

    /// <summary>
    /// Has to be true for scrolling to the bottom to ask for more rows; the request clears it, so
    /// each setting fires at most once.
    /// </summary>
    public bool addReadLogFlag = false;
    /// <summary>
    /// Full-screen cover shown while the keyboard is open.
    /// </summary>
    public GameObject CurtainDefault { get; private set; }

    // 掲示板の端っこの部分の位置決め
    public float scrollBtmTrans = 0.0f;

    /// <summary>
    /// Arrow sprite that the setTutoWriteComment steps place on the button the user should press.
    /// </summary>
    public GameObject tutoCursor { get; private set; }
    /// <summary>
    /// Scroll bar position at the panel's top-right corner; Update moves the bar down from this y
    /// in proportion to how far the list has scrolled.
    /// </summary>
    public Vector3 scrollBarInitPos = new Vector3();

    /// <summary>
    /// Paths packed into one atlas by InitView. Every arrayId used later is an index into this
    /// array and into rectUVs, so inserting or reordering entries changes which image each object
    /// shows.
    /// </summary>
    public string[] textureImagePaths;

    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rects returned by PackTextures, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    /// <summary>
    /// Topic entries in display order; setList builds a row for each index from listBase.Count
    /// upward.
    /// </summary>
    public List<BoardTopicListInfo> BBSInfoList;
    /// <summary>
    /// User records that setList matches to rows by name and that OnListReportTap matches by user
    /// id.
    /// </summary>
    public List<OtherUserData> bbListUser;
    public int ouid = 0;
    /// <summary>
    /// Board owner's profile comment; a full rebuild in setList passes it to setComment.
    /// </summary>
    public string OUserComment;
    public UserStatus userStatus;
    public UserWearAvatar wearAvatar;
    /// <summary>
    /// Whether the report objects are showing; OnReport flips it together with them.
    /// </summary>
    public bool reportFlag = false;

    /// <summary>
    /// When false, setList rebuilds the header and resets the scroll position; when true it keeps
    /// the current scroll position and only adds rows.
    /// </summary>
    public bool listAddFlag = false;
    /// <summary>
    /// Consulted by setBtn and OnListReportTap only when the board is not the viewer's own.
    /// </summary>
    public bool isFriendFlag = false;   // 相手が自分の場合は、falseでもいい

    public int topicMax;

    /// <summary>
    /// Scene stored by setTutoWriteComment040 and given to parentBase.tutorialWriteComment by
    /// tutoBBWrite once the user has posted.
    /// </summary>
    public TutorialWriteComment.Scene saveNextScene;

    /// <summary>
    /// Creates the host object under parent.GUI and runs Init, which leaves it inactive; the caller
    /// still has to call setActive(true) before any control exists.
    /// </summary>
    public static TutoBBS Instantiate(TutorialBase parent)
    {
        GameObject obj = new GameObject("TutoBBS");
        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<TutoBBS>();
        obj.GetComponent<TutoBBS>().Init(parent);

        return (obj.GetComponent<TutoBBS>());
    }

    // Use this for initialization
    public void Init(TutorialBase parent)
    {
        // Resets per-board state and allocates empty lists and records without creating anything
        // visible. Screen-fraction sizes become screen units here, and InitView depends on that
        // having happened.
        scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        scrollBGs = new List<GameObject>();
        matScrollBG = CommonFunc.Instance().createMaterial(1);

        avatarBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        avatarBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        avatarBGs = new List<GameObject>();
        matAvatarBG = CommonFunc.Instance().createMaterial(1);

        // Starting in Update means the machine does not wait for a server response before it first
        // handles input.
        scene = Scene.Update;

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        string[] divStrArray = new string[2];

        addReadLogFlag = false;

        reportFlag = false;

        parentBase = parent;

        isFriendFlag = false;

        listBase = new List<GameObject>();
        nameText = new List<GameObject>();
        timeText = new List<GameObject>();
        commentText = new List<GameObject>();
        reportList = new List<GameObject>();
        face = new List<GameObject>();
        faceBG = new List<GameObject>();
        replyObjList = new List<GameObject>();
        replyNumList = new List<GameObject>();
        goodObjList = new List<GameObject>();
        goodNumList = new List<GameObject>();
        newReplyList = new List<GameObject>();

        BBSInfoList = new List<BoardTopicListInfo>();
        bbListUser = new List<OtherUserData>();
        OUserComment = string.Empty;
        userStatus = new UserStatus();
        wearAvatar = new UserWearAvatar();
        // Keeps wearAvatar.itemIds non-null if setList runs before InitBBSInfoList replaces
        // wearAvatar with the friend's avatar.
        wearAvatar.itemIds = new List<int>();
        wearAvatar.seriesIds = new List<int>();
        scrollBarInitPos = new Vector3();

        saveNextScene = TutorialWriteComment.Scene.Scene_000;

        // Kept inactive until setActive(true) builds the GUI; Unity calls Update only on active
        // objects, so the state machine is idle until then.
        gameObject.SetActive(false);
    }
    
	/// <summary>
	/// Frees the runtime atlas and materials, then goes through setActive(false) to destroy the GUI
	/// tree and hide the short menu.
	/// </summary>
	public void OnDestroy()
	{
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }

    /// <summary>
    /// Single switch for the screen: true builds the whole GUI through InitView and false tears it
    /// down, so each true call makes a fresh atlas and a fresh set of objects.
    /// </summary>
    public void setActive(bool isActive)
    {
        base.gameObject.SetActive(isActive);

        if (isActive == false)
        {
            // The atlas texture and both materials were made at runtime, so they are destroyed by
            // hand before the object trees.
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(listParent);

            Destroy(GUI);

            Destroy(CurtainDefault);

            parentBase.shortMenu.shortMenuActive(false, false);

        }
        else
        {
            // InitView loads the source images, packs them and then drops its references;
            // UnloadUnusedAssets afterwards lets Unity release those unreferenced source textures.
            InitView();

            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
    }

    public void InitView()
    {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        //******************************************************************************************************************************************

        GUIDefine.OnMouseDelegate<GUI3DTextBase> bOnTextFunc;
        bOnTextFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> bOnTextureFunc;
        bOnTextureFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        // Creation position for most objects, each of which is moved right after it is made; it is
        // given a new z before the comment texts.
        Vector3 zero = new Vector3(0f, 0f, 0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = base.transform;

        // Parent of all row objects; setList builds rows under it and scrolling moves it.
        listParent = new GameObject("List3D");
        listParent.transform.parent = GUI.transform;

        // スクロールバー
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

        // アバターバー
        parentAvatarBG = new GameObject("parentAvatarBG");
        parentAvatarBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        textureImagePaths = new string[]
        {
			"Image/GUI/Window/window_006",							// ウィンドウBG

            "Image/null",											// Next
            "Image/null",											// Back

            "Image/GUI/Button/button_055_0",						// 意味を変更しない広場へ
            "Image/GUI/Button/button_055_1",						// 意味を変更しない広場へ
            "Image/null",											// メニューwrite
            "Image/null",											// メニューwrite

            "Image/GUI/Button/button_056_0",						// メニューupdate
            "Image/GUI/Button/button_056_1",						// メニューupdate

            "Image/GUI/Button/button_091_0",		// OK			// 通報
            "Image/GUI/Button/button_091_1",		// OK			// 通報

            "Image/GUI/Button/button_264_0",		// NG			// 通報取消

            "Image/GUI/Button/button_264_1",		// NG			// 通報取消
            "Image/GUI/Button/button_096_0",		// NG			// なし
            "Image/GUI/Button/button_096_1",		// NG			// なし

			"Image/GUI/Parts/parts_015_0",						// リストBG
			"Image/GUI/Parts/parts_015_0",						// リストBG

			"Image/GUI/Parts/parts_017",							// プロフィール枠	0

			"Image/GUI/Parts/parts_020",							// コメントエリア
			"Image/GUI/Parts/parts_021",							// 新着リプライ

            "Image/null",											// line
            "Image/null",											// line

			"Image/black_alpha",									// マスク

			"Image/GUI/Parts/parts_045_0",							// 記録バー下地
			"Image/GUI/Parts/parts_045_2",							// 記録バー上地

            "Image/null",											// カーテン用

			"Image/GUI/Parts/parts_143_0",								// meipla下地

			"Image/GUI/Item/scrollMark",					// 掲示板コメント追加案内

			"Image/GUI/Button/button_166_0",						// 三角↑
			"Image/GUI/Button/button_166_1",						// 三角↑

			"Image/GUI/Button/button_295_0",						// 三角↓
			"Image/GUI/Button/button_295_1",						// 三角↓

            "Image/GUI/Icon/icon_029_1",                            // 返信
            "Image/GUI/Icon/icon_029_0",                            // 返信

            "Image/GUI/Icon/icon_030_1",                            // 足あと
            "Image/GUI/Icon/icon_030_0",                            // 足あと
			
			"Image/GUI/Icon/icon_014",								// おまじない

            "Image/GUI/Item/button_curtain",						// あみあみカーテン
            
        };  

        // One slot per path, so atlas index i and path index i always match.
        texBase = new Texture2D[textureImagePaths.Length];

        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        // The 0x0 texture is only a target: PackTextures resizes it to hold every source with 1
        // pixel padding up to 4096 square, keeps it readable, and returns one UV rect per source
        // in source order.
        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // The atlas now holds the pixels, so the source references are cleared and a collection is
        // forced before UnloadUnusedAssets runs in setActive.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }

        System.GC.Collect();

        // Each object below takes a list of atlas indices, gets the matching rects through
        // getGUI3DRectArray and is also given the path of the first index. A two-index list gives
        // a texture 0 and a texture 1 that ChangeTexture switches between.
        Rect[] rectArray = new Rect[1];
        int[] arrayId = new int[1];
        arrayId[0] = 0;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        // Full window at z 10, anchored middle-centre; most later placements are worked out from
        // its position and scale.
        background = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0.0f, 0.0f, 10.0f),
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
			-1);

        // Layer 2 is Unity's built-in Ignore Raycast layer; the tappable header buttons, the
        // greeting area and the list rows are left on the layer they were created with.
        background.layer = 2;
        background.transform.parent = GUI.transform;

        // From here baseMaterial is the background renderer's shared material, and every later
        // GUI3DTextureBase is created with it.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        nullObj = GUI3DTextBase.Instantiate(0, string.Empty, zero, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, bOnTextFunc, null);
        nullObj.layer = 2;
        nullObj.transform.parent = GUI.transform;

        // The same trick for text: later texts are created with the material that nullObj's
        // renderer ended up using.
        baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		AppTextureData textureData = AppFunc.Instance().getTextureData();

        // Fills avatarBGs with the avatar frame's planes under parentAvatarBG; setList later
        // recolours avatarBGs[0] by the owner's sex, and the avatar quad copies its scale.
        CommonFunc.Instance().setOnePlanePopWindow(
			textureData.scrollPath["parts_014"],
			textureData.scrollTexture["parts_014"],
			avatarBGWidth,
			avatarBGHeight,
			0,
			avatarBGs,
            parentAvatarBG,
            gameData.m_ScaleGUI,
            matAvatarBG,
            FilterMode.Point,
            false,
            bOnTextureFunc);

        // setGUI3DPosition turns the screen fraction into a world point. Pushing 10 units in z and
        // then shifting by half the panel's width and height places that point half a panel below
        // and left of the panel's centre.
        parentAvatarBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0551f, 0.3791f, background.transform.position.z));
        parentAvatarBG.transform.Translate(0, 0, 10.0f);
        parentAvatarBG.transform.Translate((float)(avatarBGWidth) / 2, (float)(avatarBGHeight) / 2, 0);

        // ノーマル赤
		rectArray = new Rect[1];
		arrayId = new int[1];
		arrayId[0] = 2;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);
        

        avatar = GUI3DTextureBase.Instantiate(
            0,
            zero,
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
			-1);

        // Takes the frame's scale and centre so the avatar image fills the frame, sitting 0.0001
        // lower in z.
        avatar.transform.localScale = avatarBGs[0].transform.localScale;
        avatar.transform.position = parentAvatarBG.transform.position;
        avatar.transform.Translate(0.0f, 0.0f, -0.0001f);
        avatar.layer = 2;
        avatar.transform.parent = GUI.transform;

        // Prefab sprite with its animation cleared so setAvatarObject can assign back-layer items;
        // it sits 0.00005 above the avatar in z, while avatarObjFT sits the same amount below.
        avatarObjBG = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
        avatarObjBG.GetComponent<SsSprite>().Animation = null;
        avatarObjBG.transform.localScale = new Vector3(((float)(gameData.m_ScaleGUI)) * 0.335f, ((float)(gameData.m_ScaleGUI)) * 0.335f, 1.0f);
        avatarObjBG.transform.position = avatar.transform.position;
        avatarObjBG.transform.Translate(0.0f, 0.0f, 0.00005f);
        avatarObjBG.layer = 2;
        avatarObjBG.transform.parent = GUI.transform;

        avatarObjFT = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
        avatarObjFT.GetComponent<SsSprite>().Animation = null;
        avatarObjFT.transform.localScale = new Vector3(((float)(gameData.m_ScaleGUI)) * 0.335f, ((float)(gameData.m_ScaleGUI)) * 0.335f, 1.0f);
        avatarObjFT.transform.position = avatar.transform.position;
        avatarObjFT.transform.Translate(0.0f, 0.0f, -0.00005f);
        avatarObjFT.layer = 2;
        avatarObjFT.transform.parent = GUI.transform;

        // カーテン
        rectArray = new Rect[1];
        arrayId = new int[1];
        arrayId[0] = 22;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        // Full-screen cover sized by getScreenCurtain and moved to z -9.5; it stays hidden until a
        // keyboard opens.
        CurtainDefault = GUI3DTextureBase.Instantiate(
                0,
                new Vector3(0.0f, 0.0f, 0.0f),
                rectArray,
                textureImagePaths[arrayId[0]],
                baseMaterial,
                gameData.m_ScaleGUI,
                bOnTextureFunc,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
				-1);
        CurtainDefault.transform.Translate(0.0f, 0.0f, -9.5f);
        CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault.transform.parent = GUI.transform;
        CurtainDefault.SetActive(false);


        //******************************************************************************************************************************************
        bOnTextureFunc.onDown = OnListDown;
        // OnListDown, OnListDrag and OnListUp are put on the delegate only for the scroll panel
        // call and removed straight after it, before the marks and bar are made.
        bOnTextureFunc.onDrag = OnListDrag;
        bOnTextureFunc.onUp = OnListUp;

        CommonFunc.Instance().setOnePlanePopWindow(
			textureData.scrollPath["parts_010_0"],
			textureData.scrollTexture["parts_010_0"],
			scrollBGWidth,
			scrollBGHeight,
			0,
            scrollBGs,
            parentScrollBG,
			gameData.m_ScaleGUI,
            matScrollBG, 
			FilterMode.Point,
			true,
			bOnTextureFunc);

        // The scroll panel is placed the same way as the avatar panel: from the screen fraction
        // 0.3133, 0.1083 it is shifted by half its size.
        parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3133f, 0.1083f, background.transform.position.z));
        parentScrollBG.transform.Translate(0, 0, 10.0f);
        parentScrollBG.transform.Translate((float)(scrollBGWidth) / 2, (float)(scrollBGHeight) / 2, 0);

        bOnTextureFunc.onDown = null;
        bOnTextureFunc.onDrag = null;
        bOnTextureFunc.onUp = null;

        // ▲
        rectArray = new Rect[1];
        arrayId = new int[1];
        arrayId[0] = 18;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        scrollUpMarkList = GUI3DTextureBase.Instantiate(
            0,
            zero,
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
			-1);
        scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);

        float x = 0.0f;
        // Half the panel height minus half the mark height puts the mark's top edge on the panel's
        // top edge. Example: a panel 400 high and a mark 40 high give y = 180.
        float y = (((float)(scrollBGHeight)) / 2) - (scrollUpMarkList.transform.localScale.y / 2);

        scrollUpMarkList.transform.Translate(x, y, -0.0001f);
        scrollUpMarkList.layer = 2;
        scrollUpMarkList.transform.parent = GUI.transform;
        scrollUpMarkList.SetActive(false);


        // ▼
        rectArray = new Rect[1];
        arrayId = new int[1];
        arrayId[0] = 19;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        scrollDownMarkList = GUI3DTextureBase.Instantiate(
            0,
            zero,
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
			-1);
        scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);

        x = 0.0f;
        // The mirror image of the top mark: its bottom edge lands on the panel's bottom edge.
        y = -(((float)(scrollBGHeight)) / 2) + (scrollDownMarkList.transform.localScale.y / 2);

        scrollDownMarkList.transform.Translate(x, y, -0.0001f);
        scrollDownMarkList.layer = 2;
        scrollDownMarkList.transform.parent = GUI.transform;
        scrollDownMarkList.SetActive(false);

        // スクロールバー
        rectArray = new Rect[1];
        arrayId = new int[1];
        arrayId[0] = 27;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        scrollBarList = GUI3DTextureBase.Instantiate(
            0,
            zero,
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
			-1);
        scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // Centred on the panel's top-right corner; this spot is saved as scrollBarInitPos, and
        // Update moves the bar down from it.
        scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);
        scrollBarList.transform.parent = GUI.transform;
        scrollBarList.layer = 2;
        scrollBarList.SetActive(false);

        scrollBarInitPos = scrollBarList.transform.position;

        // なめいた下地.
        rectArray = new Rect[1];
        arrayId = new int[1];
        arrayId[0] = 26;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        plate = GUI3DTextureBase.Instantiate(
            0,
            zero,
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
			-1);
        // Screen fraction 0, 1 is the top-left corner; shifting right and down by half the plate's
        // size puts the plate's own top-left corner there.
        plate.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 1.0f, background.transform.position.z));
        plate.transform.Translate(plate.transform.localScale.x / 2, -plate.transform.localScale.y / 2, -0.0001f);
        plate.layer = 2;
        plate.transform.parent = GUI.transform;

        // なめいた名前.
        string temp = string.Empty;
        plateName = GUI3DTextBase.Instantiate(
            0,
            temp,
            zero,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            50,
            Color.black,
            bOnTextFunc,
            baseTextMaterial);
        plateName.transform.position = plate.transform.position;
        plateName.transform.Translate(0.0f, 0.0f, -0.0001f);
        plateName.layer = 2;
        plateName.transform.parent = GUI.transform;

        // プロフィール文章
        zero = new Vector3(0.0f, 0.0f, background.transform.position.z - 0.0001f);
        temp = string.Empty;
        // Upper-left anchored, started at the screen fraction just under the avatar panel's
        // corner, then moved right by 0.5% and down by 1.5% of the background size.
        comment = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.UpperLeft, TextAlignment.Left, commentFontSize, Color.black, bOnTextFunc, baseTextMaterial);
        comment.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0551f, 0.3625f, background.transform.position.z));
        x = background.transform.localScale.x * 0.005f;
        y = -background.transform.localScale.y * 0.015f;
        comment.transform.Translate(x, y	, -0.0001f);
        comment.layer = 2;
        comment.transform.parent = GUI.transform;

        temp = "続きを見る";
        // Lower-right anchored near the scroll panel's lower-left point and nudged left and up by
        // 0.5% of the background size; setComment shows it only when the comment was cut.
        commentContinue = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.LowerRight, TextAlignment.Right, 44, Color.black, bOnTextFunc, baseTextMaterial);
        commentContinue.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2981f, 0.1083f, background.transform.position.z));
        x = -background.transform.localScale.x * 0.005f;
        y = background.transform.localScale.y * 0.005f;
        commentContinue.transform.Translate(x, y, -0.0001f);
        commentContinue.layer = 2;
        commentContinue.transform.parent = GUI.transform;
        commentContinue.SetActive(false);

        // おまじない
        bOnTextureFunc.onDown = OnBtnDown;
        // From here on the same delegate object carries press-look handlers: OnBtnDown shows
        // texture 1, OnBtnUp and OnBtnExit go back to texture 0.
        bOnTextureFunc.onUp = OnBtnUp;
        bOnTextureFunc.onExit = OnBtnExit;

        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 30;
        arrayId[1] = 31;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        friendBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
        // Placed at the top-right corner, then moved left and down by half its size so its own
        // top-right corner sits there.
        friendBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
        friendBtn.transform.Translate(-friendBtn.transform.localScale.x / 2, -friendBtn.transform.localScale.y / 2, -0.0001f);
        friendBtn.transform.parent = GUI.transform;
        friendBtn.SetActive(false);

        // プロフィール
        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 9;
        arrayId[1] = 10;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        profileBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
        // Shares friendBtn's spot; setBtn shows profileBtn only in the case where friendBtn stays
        // hidden, so the two never overlap on screen.
        profileBtn.transform.position = friendBtn.transform.position;
        profileBtn.transform.parent = GUI.transform;
        profileBtn.SetActive(false);

        //足あと
        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 13;
        arrayId[1] = 14;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        farmBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
        farmBtn.transform.position = friendBtn.transform.position;
        // Moves farmBtn to friendBtn's left with the tops aligned. Example: friendBtn 100×80 and
        // farmBtn 120×60 give x = -110, y = 10.
        x = -friendBtn.transform.localScale.x / 2 - farmBtn.transform.localScale.x / 2;
        y = friendBtn.transform.localScale.y / 2 - farmBtn.transform.localScale.y / 2;
        farmBtn.transform.Translate(x, y, 0);
        farmBtn.transform.parent = GUI.transform;
        farmBtn.SetActive(false);

        // 更新
        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 3;
        arrayId[1] = 4;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        updateBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
        updateBtn.transform.position = plate.transform.position;
        // The same side-by-side rule again, tops aligned: updateBtn to the plate's right, writeBtn
        // to updateBtn's right and fixedPhraseBtn to writeBtn's right.
        x = plate.transform.localScale.x / 2 + updateBtn.transform.localScale.x / 2;
        y = plate.transform.localScale.y / 2 - updateBtn.transform.localScale.y / 2;
        updateBtn.transform.Translate(x, y, 0);
        updateBtn.transform.parent = GUI.transform;

        //書き込み
        bOnTextureFunc.onUpAsButton = OnWrite;

        // onUpAsButton is set to OnWrite just before writeBtn is made; the field stays set on the
        // delegate object used to create fixedPhraseBtn and greetingBtn.
        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 7;
        arrayId[1] = 8;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        writeBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
        writeBtn.transform.position = updateBtn.transform.position;
        x = updateBtn.transform.localScale.x / 2 + writeBtn.transform.localScale.x / 2;
        y = updateBtn.transform.localScale.y / 2 - writeBtn.transform.localScale.y / 2;
        writeBtn.transform.Translate(x, y, 0);
        writeBtn.transform.parent = GUI.transform;
        writeBtn.SetActive(false);

        // フレーズ
        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 28;
        arrayId[1] = 29;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        fixedPhraseBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
        fixedPhraseBtn.transform.position = writeBtn.transform.position;
        x = writeBtn.transform.localScale.x / 2 + fixedPhraseBtn.transform.localScale.x / 2;
        y = writeBtn.transform.localScale.y / 2 - fixedPhraseBtn.transform.localScale.y / 2;
        fixedPhraseBtn.transform.Translate(x, y, 0);
        fixedPhraseBtn.transform.parent = GUI.transform;
        fixedPhraseBtn.SetActive(false);

        //フレンドへ
        rectArray = new Rect[2];
        arrayId = new int[2];
        arrayId[0] = 11;
        arrayId[1] = 12;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        greetingBtn = GUI3DTextureBase.Instantiate(
                    0,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);

        greetingBtn.transform.position = background.transform.position;

        // とりあえず
        greetingBtn.transform.localScale = new Vector3(background.transform.localScale.x * 0.2417f, background.transform.localScale.y * 0.2479f, greetingBtn.transform.localScale.z);

        // Sized to 24.17% × 24.79% of the background and moved to its lower-left corner; the next
        // offset then places the area's own lower-left corner at 5.51% across and 11.25% up the
        // background.
        greetingBtn.transform.Translate(-((float)(background.transform.localScale.x)) / 2, -((float)(background.transform.localScale.y)) / 2, -0.0001f);
        x = ((float)(background.transform.localScale.x)) * 0.0551f + greetingBtn.transform.localScale.x / 2;
        y = ((float)(background.transform.localScale.y)) * 0.1125f + greetingBtn.transform.localScale.y / 2;

        greetingBtn.transform.Translate(x, y, 0);
        greetingBtn.transform.parent = GUI.transform;
        // Only the renderer is switched off, so the area keeps its handlers while nothing is
        // drawn.
        greetingBtn.GetComponent<GUI3DTextureBase>().renderer.enabled = false;

        temp = string.Empty;
        explainListText = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, bOnTextFunc, baseTextMaterial);
        explainListText.transform.position = parentScrollBG.transform.position;
        explainListText.transform.Translate(0f, 0f, -0.0001f);
        explainListText.layer = 2;
        explainListText.transform.parent = GUI.transform;

        //  矢印
        tutoCursor = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
        // Arrow sprite from the avatar prefab with an arrow animation, scaled to 0.75 of the
        // prefab size times the GUI scale and started on writeBtn.
        tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
        tutoCursor.transform.localScale = new Vector3(
                                                        (float)((tutoCursor.transform.localScale.x) * (gameData.m_ScaleGUI) * 0.75f),
                                                        (float)((tutoCursor.transform.localScale.y) * (gameData.m_ScaleGUI) * 0.75f),
                                                        tutoCursor.transform.localScale.z);
        tutoCursor.transform.position = writeBtn.transform.position;
        tutoCursor.transform.Translate(0.0f, 0.0f, -0.0001f);
        tutoCursor.layer = 2;
        tutoCursor.transform.parent = GUI.transform;

        // The covers copy the buttons' final positions and scales, so they are made only after
        // every button has been placed.
        btnCurtain();
    }

    /// <summary>
    /// Lays a cover made from atlas index 37 over farmBtn, friendBtn, updateBtn, writeBtn and
    /// fixedPhraseBtn, each at its button's position and scale and 0.0001 lower in z. The covers
    /// get an empty delegate and start active.
    /// </summary>
    public void btnCurtain()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        //******************************************************************************************************************************************
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> bOnTextureFunc;
        bOnTextureFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Rect[] rectArray = new Rect[1];
        int[] arrayId = new int[1];

        Vector3 zero = new Vector3(0f, 0f, 0f);

        // 足あと
        rectArray = new Rect[1];
        arrayId = new int[1];
        arrayId[0] = 37;

        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

        farmBtnCur = GUI3DTextureBase.Instantiate(
            0,
            zero,
            rectArray,
            textureImagePaths[arrayId[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            bOnTextureFunc,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
            -1);
        farmBtnCur.transform.position = farmBtn.transform.position;
        farmBtnCur.transform.localScale = farmBtn.transform.localScale;

        farmBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        farmBtnCur.transform.parent = GUI.transform;

        friendBtnCur = GUI3DTextureBase.Instantiate(
                                0,
                                zero,
                                rectArray,
                                textureImagePaths[arrayId[0]],
                                baseMaterial,
                                gameData.m_ScaleGUI,
                                bOnTextureFunc,
                                GUIDefine.GUIAnchor.MiddleCenter,
                                false,
                                -1);
        friendBtnCur.transform.position = friendBtn.transform.position;
        friendBtnCur.transform.localScale = friendBtn.transform.localScale;

        friendBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        friendBtnCur.transform.parent = GUI.transform;

        updateBtnCur = GUI3DTextureBase.Instantiate(
                                0,
                                zero,
                                rectArray,
                                textureImagePaths[arrayId[0]],
                                baseMaterial,
                                gameData.m_ScaleGUI,
                                bOnTextureFunc,
                                GUIDefine.GUIAnchor.MiddleCenter,
                                false,
                                -1);
        updateBtnCur.transform.position = updateBtn.transform.position;
        updateBtnCur.transform.localScale = updateBtn.transform.localScale;

        updateBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        updateBtnCur.transform.parent = GUI.transform;

        writeBtnCur = GUI3DTextureBase.Instantiate(
                                0,
                                zero,
                                rectArray,
                                textureImagePaths[arrayId[0]],
                                baseMaterial,
                                gameData.m_ScaleGUI,
                                bOnTextureFunc,
                                GUIDefine.GUIAnchor.MiddleCenter,
                                false,
                                -1);
        writeBtnCur.transform.position = writeBtn.transform.position;
        writeBtnCur.transform.localScale = writeBtn.transform.localScale;

        writeBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        writeBtnCur.transform.parent = GUI.transform;

        fixedPhraseBtnCur = GUI3DTextureBase.Instantiate(
                                0,
                                zero,
                                rectArray,
                                textureImagePaths[arrayId[0]],
                                baseMaterial,
                                gameData.m_ScaleGUI,
                                bOnTextureFunc,
                                GUIDefine.GUIAnchor.MiddleCenter,
                                false,
                                -1);
        fixedPhraseBtnCur.transform.position = fixedPhraseBtn.transform.position;
        fixedPhraseBtnCur.transform.localScale = fixedPhraseBtn.transform.localScale;

        fixedPhraseBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
        fixedPhraseBtnCur.transform.parent = GUI.transform;
    }

    /// <summary>
    /// Shows a shortened profile comment and stores the full text in OUserComment and tempComment.
    /// Newlines are stripped, text over 45 characters is cut, an ellipsis is added and the continue
    /// label is shown; the result is wrapped to the comment area's width.
    /// </summary>
    public void setComment(string target)
    {
        AppUserData userData = AppFunc.Instance().getUserData();

        OUserComment = target;
        tempComment = target;

        commentContinue.SetActive(false);
        greetingBtn.SetActive(true);

        // greetingBtn is turned off when the board does not belong to the viewer, but a cut
        // comment turns it back on below.
        if (userStatus.id != userData.m_user.id)
        {
            greetingBtn.SetActive(false);
        }

        string str = target;

        if (str == null)
        {
            // A null comment is treated as empty, giving an empty label with the continue label
            // hidden.
            str = string.Empty;
        }

        str = str.Replace("\n", string.Empty);

        if (str.Length > 45)
        {
            // Example: a 50-character comment keeps its first 45 characters plus the ellipsis, 46
            // in all.
            str = str.Remove(45);
            str += "…";
            commentContinue.SetActive(true);
            greetingBtn.SetActive(true);
        }
        
        // The wrap width is 24.41% of the background width at commentFontSize, so the lines fit
        // the column under the avatar.
        str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, commentFontSize, (int)(background.transform.localScale.x * 0.2441f));
        comment.GetComponent<GUI3DTextBase>().ChangeText(str);
    }
    
    /// <summary>
    /// Hides the five board-dependent buttons, then shows a set for one of three cases: the
    /// viewer's own board, a friend's board, or anyone else's board.
    /// </summary>
    public void setBtn()
    {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData	userData = AppFunc.Instance().getUserData();
        
        farmBtn.SetActive(false);
        friendBtn.SetActive(false);
        profileBtn.SetActive(false);
        writeBtn.SetActive(false);
        fixedPhraseBtn.SetActive(false);
        
        // 自分の掲示板名
        if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
        {
            // A selected user id of 0 counts as the viewer's own board, which gets the friend,
            // farm, write and fixed-phrase buttons.
            friendBtn.SetActive(true);
            farmBtn.SetActive(true);
            writeBtn.SetActive(true);
            fixedPhraseBtn.SetActive(true);
        }
        // フレンドの名前
        else if (isFriendFlag)
        {
            // A friend's board gets the same buttons minus the farm button.
            friendBtn.SetActive(true);
            writeBtn.SetActive(true);
            fixedPhraseBtn.SetActive(true);
        }
        // 第三者
        else
        {
            // Anyone else's board gets only the profile button, in the spot friendBtn would take.
            profileBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Turns BBSInfoList into rows under listParent, then works out the hint text, the drag limits,
    /// scrollBtmTrans and whether the down mark and scroll bar show. Without listAddFlag it also
    /// refreshes the header (comment, avatar, name plate).
    /// </summary>
    public void setList()
    {
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        //******************************************************************************************************************************************
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> bOnTextFunc;
        bOnTextFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> bOnTextureFunc;
        bOnTextureFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 zero = new Vector3(0f, 0f, 0f);

        string temp = string.Empty;

        float x = 0.0f;
        float y = 0.0f;

        Rect[] rectArray = new Rect[1];
        int[] arrayId = new int[1];
        GameObject tempObj = null;

        Vector3 tempListParentPos = Vector3.zero;
        
        // Stops any scroll inertia so the list does not keep moving over rows that are being
        // rebuilt.
        impact = 0.0f;

        if (listAddFlag == false)
        {
			// Each per-row list is passed to CommonFunc.parenrCancelArray before the header is
			// refreshed; rows are then added from listBase.Count onward.
			CommonFunc.Instance().parenrCancelArray(listBase);
			CommonFunc.Instance().parenrCancelArray(face);
			CommonFunc.Instance().parenrCancelArray(nameText);
			CommonFunc.Instance().parenrCancelArray(timeText);
			CommonFunc.Instance().parenrCancelArray(commentText);
			CommonFunc.Instance().parenrCancelArray(reportList);
			CommonFunc.Instance().parenrCancelArray(faceBG);
			CommonFunc.Instance().parenrCancelArray(replyObjList);
			CommonFunc.Instance().parenrCancelArray(replyNumList);
			CommonFunc.Instance().parenrCancelArray(goodObjList);
			CommonFunc.Instance().parenrCancelArray(goodNumList);
			CommonFunc.Instance().parenrCancelArray(newReplyList);

            listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            // The owner's stored comment goes back through setComment, which cuts and wraps it
            // again.
            tempComment = OUserComment;
            temp = tempComment;
            setComment(temp);

            Color c = avatarBGs[0].renderer.material.color;
            // Tints the avatar frame by the owner's sex and loads the large avatar image from
            // Resources.
            avatarBGs[0].renderer.material.color = CommonFunc.Instance().getSexBGColor(userStatus.sex);
            avatar.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load("Image/avatar/ava/tuto_L_0"), null);

            CommonFunc.Instance().setAvatarObject(avatarObjBG, wearAvatar.itemIds, AvatarCategoryEnum.Back);
            CommonFunc.Instance().setAvatarObject(avatarObjFT, wearAvatar.itemIds, AvatarCategoryEnum.Front);

            // The plate text is the owner's name followed by a fixed suffix.
            temp = userStatus.name + "の掲示板";
            plateName.GetComponent<GUI3DTextBase>().ChangeText(temp);
        }
        else
        {
            // In append mode the current scroll position is saved so it can be restored once the
            // new rows exist.
            tempListParentPos = listParent.transform.position;
        }

        // Zeroing listParent first makes new rows, which are placed from world positions, line up
        // with the unscrolled layout; the saved position is applied again at the end.
        listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        // Row parts are created a hair lower in z than the scroll panel.
        zero = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);

        // Starting at listBase.Count means only entries that do not yet have a row get one.
        for (int i = listBase.Count; i < BBSInfoList.Count; i++)
        {
            // Each row base receives the drag handlers, so scrolling works when the drag starts on
            // a row, plus OnListReportTap for taps.
            bOnTextureFunc.onDown = OnListDown;
            bOnTextureFunc.onDrag = OnListDrag;
            bOnTextureFunc.onUp = OnListUp;
            bOnTextureFunc.onUpAsButton = OnListReportTap;

            rectArray = new Rect[2];
            arrayId = new int[2];
            arrayId[0] = 15;
            arrayId[1] = 16;

            rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

            // The first argument is i; OnListReportTap indexes BBSInfoList with gui.id, so each
            // row's id has to equal its list index.
            tempObj = GUI3DTextureBase.Instantiate(
                        i,
                        zero,
                        rectArray,
                        textureImagePaths[arrayId[0]],
                        baseMaterial,
                        gameData.m_ScaleGUI,
                        bOnTextureFunc,
                        GUIDefine.GUIAnchor.MiddleCenter,
                        false,
						-1);
            if (listBase.Count == 0)
            {
                // The first row is placed with its top edge on the panel's top edge; each later
                // row goes one row height under the last one. Example: rows 100 high sit 100
                // apart.
                tempObj.transform.position = parentScrollBG.transform.position;
                tempObj.transform.Translate(0.0f, (scrollBGHeight / 2) - tempObj.transform.localScale.y / 2, -0.0001f);
            }
            else
            {
                tempObj.transform.position = listBase[listBase.Count - 1].transform.position;
                tempObj.transform.Translate(0.0f, -tempObj.transform.localScale.y, 0.0f);
            }

            tempObj.transform.parent = listParent.transform;
            listBase.Add(tempObj);

            bOnTextureFunc.onDown = null;
            bOnTextureFunc.onDrag = null;
            bOnTextureFunc.onUp = null;
            bOnTextureFunc.onUpAsButton = null;

            // 名前
            temp = "名前 " + BBSInfoList[i].name;
            
            // Row parts are placed from the row's bottom-left corner by fractions of the row size;
            // the name label starts 20.83% across and 76.29% up.
            tempObj = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.LowerLeft, TextAlignment.Left, 56, Color.black, bOnTextFunc, baseTextMaterial);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.2083f;
            y = listBase[i].transform.localScale.y * 0.7629f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.layer = 2;
            tempObj.transform.parent = listParent.transform;
            nameText.Add(tempObj);

            // 時間
            temp = BBSInfoList[i].time;

            // Right-aligned at 94.3% of the row width on the same line as the name.
            tempObj = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.LowerRight, TextAlignment.Right, 56, Color.black, bOnTextFunc, baseTextMaterial);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.943f;
            y = listBase[i].transform.localScale.y * 0.7629f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.layer = 2;
            tempObj.transform.parent = listParent.transform;
            timeText.Add(tempObj);

            // 第一時テスト用文章.

            // おまじない(仮)
            if (BBSInfoList[i].state == BBSStateKind.Manager)
            {
                // An entry deleted by the manager, the owner or the author shows a fixed notice in
                // place of its text, and that notice is drawn red below.
                temp = "このコメントは運営により削除されました。";
            }
            else if (BBSInfoList[i].state == BBSStateKind.Owner)
            {
                temp = "このコメントは掲示板所有者により削除されました。";
            }
            else if (BBSInfoList[i].state == BBSStateKind.Author)
            {
                temp = "このコメントは書き込んだユーザにより削除されました。";
            }
            else
            {
                temp = BBSInfoList[i].text;
            }

            int fontSize = 46;

            // Text is wrapped to 75% of the row width at font size 46 before the label is made.
            temp = CommonFunc.Instance().setAutomaticCarrierReturn3D(temp, fontSize ,(int)(listBase[i].transform.localScale.x * 0.75f));
            tempObj = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, bOnTextFunc, baseTextMaterial);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.2083f;
            y = listBase[i].transform.localScale.y * 0.5f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.layer = 2;
            tempObj.transform.parent = listParent.transform;

            if (BBSInfoList[i].state == BBSStateKind.Manager
                || BBSInfoList[i].state == BBSStateKind.Owner
                || BBSInfoList[i].state == BBSStateKind.Author)
            {
                tempObj.GetComponent<GUI3DTextBase>().renderer.material.color = Color.red;
            }
            commentText.Add(tempObj);

            // プロフィールアバター
            rectArray = new Rect[1];
            // Face background from atlas index 17, created with id i like the row base.
            arrayId = new int[1];
            arrayId[0] = 17;

            rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

            tempObj = GUI3DTextureBase.Instantiate(
                        i,
                        zero,
                        rectArray,
                        textureImagePaths[arrayId[0]],
                        baseMaterial,
                        gameData.m_ScaleGUI,
                        bOnTextureFunc,
                        GUIDefine.GUIAnchor.MiddleCenter,
                        false,
						-1);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            // Puts the face background's lower-left corner 3.53% across and 11.57% up the row. The
            // 5% enlargement afterwards grows it around that centre.
            x = listBase[i].transform.localScale.x * 0.0353f + tempObj.transform.localScale.x / 2;
            y = listBase[i].transform.localScale.y * 0.1157f + tempObj.transform.localScale.y / 2;
            tempObj.transform.Translate(x, y, -0.00002f);
            tempObj.transform.localScale = new Vector3(tempObj.transform.localScale.x * 1.05f, tempObj.transform.localScale.y * 1.05f, tempObj.transform.localScale.z);
            tempObj.transform.parent = listParent.transform;
            tempObj.layer = 2;
            faceBG.Add(tempObj);

            // Rows are matched to users by display name, and only the first matching record is
            // used; a row with no match gets no face image.
            foreach (OtherUserData user in bbListUser)
            {
                if (BBSInfoList[i].name != user.name)
                {
                    continue;
                }

                if (user.friend == 1)
                {
                    // Texture 0 is used for friends and texture 1 for non-friends; the viewer's
                    // own entries always get texture 0.
                    listBase[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                }
                else if (user.friend == 0)
                {
                    listBase[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
                }

                if (userData.m_user.id == user.userId)
                {
                    listBase[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                }

                // 街中仕様
                Color c2 = faceBG[i].renderer.material.color;
                // The face background is tinted by the matched user's sex.
                faceBG[i].renderer.material.color = CommonFunc.Instance().getSexBGColor(user.sex);

                rectArray = new Rect[1];
                arrayId = new int[1];
                arrayId[0] = 17;

                rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

                tempObj = GUI3DTextureBase.Instantiate(
                    i,
                    zero,
                    rectArray,
                    textureImagePaths[arrayId[0]],
                    baseMaterial,
                    gameData.m_ScaleGUI,
                    bOnTextureFunc,
                    GUIDefine.GUIAnchor.MiddleCenter,
                    false,
					-1);
                // Asks for the user's small avatar image; for anyone but the viewer the material
                // texture is then replaced by the tuto_S_0 image from Resources.
                tempObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(user.userId, user.avatar.hash, TextureSizeKind.S);

                if (userData.m_user.id != user.userId)
                {
                    // ユーザ自身のアバターなら赤枠にしない
                    tempObj.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load("Image/avatar/ava/tuto_S_0"), null);
                }

                // The face takes the tinted background's scale and position and sits 0.00001 lower
                // in z.
                tempObj.transform.localScale = new Vector3(faceBG[i].transform.localScale.x, faceBG[i].transform.localScale.y, 1.0f);
                tempObj.transform.position = faceBG[i].transform.position;
                tempObj.transform.Translate(0.0f, 0.0f, -0.00001f);
                tempObj.layer = 2;
                //表示リストのアイテムは静的アイテムとしてビルドバッチ時にラップして処理を軽くする
                tempObj.isStatic = true;
                tempObj.transform.parent = listParent.transform;

                face.Add(tempObj);
                // Stops at the first name match, so duplicate names in bbListUser never add a
                // second face for one row.
                break;
            }

            // Reply icon (indices 32 and 33) with its count beside it, 71.04% and 74.54% across
            // the row at 18.46% up.
            rectArray = new Rect[2];
            arrayId = new int[2];
            arrayId[0] = 32;
            arrayId[1] = 33;
            
            rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

            tempObj = GUI3DTextureBase.Instantiate(
                        0,
                        zero,
                        rectArray,
                        textureImagePaths[arrayId[0]],
                        baseMaterial,
                        gameData.m_ScaleGUI,
                        bOnTextureFunc,
                        GUIDefine.GUIAnchor.MiddleCenter,
                        false,
						-1);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.7104f;
            y = listBase[i].transform.localScale.y * 0.1846f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.transform.parent = listParent.transform;
            tempObj.layer = 2;
            replyObjList.Add(tempObj);

            temp = BBSInfoList[i].replyNum.ToString();
            tempObj = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.LowerLeft, TextAlignment.Left, 52, Color.black, bOnTextFunc, baseTextMaterial);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.7454f;
            y = listBase[i].transform.localScale.y * 0.1846f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.layer = 2;
            tempObj.transform.parent = listParent.transform;
            replyNumList.Add(tempObj);

            // A count of zero or less hides both the icon and the number.
            if (BBSInfoList[i].replyNum <= 0)
            {
                replyObjList[i].SetActive(false);
                replyNumList[i].SetActive(false);
            }

            // Second icon (indices 34 and 35) with its count, at 86.99% and 90.20% across, hidden
            // in the same way when the count is zero or less.
            rectArray = new Rect[2];
            arrayId = new int[2];
            arrayId[0] = 34;
            arrayId[1] = 35;
            
            rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

            tempObj = GUI3DTextureBase.Instantiate(
                        0,
                        zero,
                        rectArray,
                        textureImagePaths[arrayId[0]],
                        baseMaterial,
                        gameData.m_ScaleGUI,
                        bOnTextureFunc,
                        GUIDefine.GUIAnchor.MiddleCenter,
                        false,
						-1);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.8699f;
            y = listBase[i].transform.localScale.y * 0.1846f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.transform.parent = listParent.transform;
            tempObj.layer = 2;
            goodObjList.Add(tempObj);

            temp = BBSInfoList[i].goodNum.ToString();
            tempObj = GUI3DTextBase.Instantiate(0, temp, zero, TextAnchor.LowerLeft, TextAlignment.Left, 52, Color.black, bOnTextFunc, baseTextMaterial);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, -listBase[i].transform.localScale.y / 2, 0);
            x = listBase[i].transform.localScale.x * 0.9020f;
            y = listBase[i].transform.localScale.y * 0.1846f;
            tempObj.transform.Translate(x, y, -0.0001f);
            tempObj.layer = 2;
            tempObj.transform.parent = listParent.transform;
            goodNumList.Add(tempObj);

            if (BBSInfoList[i].goodNum <= 0)
            {
                goodObjList[i].SetActive(false);
                goodNumList[i].SetActive(false);
            }

            rectArray = new Rect[1];
            arrayId = new int[1];
            arrayId[0] = 36;

            rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayId);

            // The new-reply marker is moved to the row's top-left corner and then by half its own
            // size, so its corner meets the row's corner.
            tempObj = GUI3DTextureBase.Instantiate(
            0,
                        zero,
                        rectArray,
                        textureImagePaths[arrayId[0]],
                        baseMaterial,
                        gameData.m_ScaleGUI,
                        bOnTextureFunc,
                        GUIDefine.GUIAnchor.MiddleCenter,
                        false,
						-1);
            tempObj.transform.position = listBase[i].transform.position;
            tempObj.transform.Translate(-listBase[i].transform.localScale.x / 2, listBase[i].transform.localScale.y / 2, 0);
            x = tempObj.transform.localScale.x * 0.5f;
            y = -tempObj.transform.localScale.y * 0.5f;
            tempObj.transform.Translate(x, y, -0.0002f);
            tempObj.layer = 2;
            tempObj.transform.parent = listParent.transform;

            // Hidden unless the entry's newReply value is non-zero.
            if (BBSInfoList[i].newReply == 0)
            {
                tempObj.SetActive(false);
            }

            newReplyList.Add(tempObj);
        }
         
        // カストマイズパラメータによって変化すると思われるが、いまは直で.
        temp = string.Empty;
        // With no rows, the hint tells owners that others can write here and everyone else that
        // they can write here; with rows it is cleared.
        if (listBase.Count <= 0)
        {
            if (gameData.m_selectUserId == userData.m_user.id || gameData.m_selectUserId == 0)
            {
                temp = "ここには、\n" + "他の人がメッセージを書き込むことができます。";
            }
            else
            {
                temp = "ここには、\n" + "メッセージを書き込むことができます。";
            }
        }
        explainListText.GetComponent<GUI3DTextBase>().ChangeText(temp);

        // 掲示板　追記
         dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2;
         // Panel edges in world y, worked out while listParent is still at zero.
         dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2;

        scrollBtmTrans = 0.0f;
        if (listBase.Count > 0)
        {
            // Total row height minus panel height, taken from the first row's height. Example: 5
            // rows 100 high in a 300 panel give 200; 2 rows give -100, which becomes 0.
            scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;

            if (scrollBtmTrans < 0.0f)
            {
                scrollBtmTrans = 0.0f;
            }
        }

        scrollUpMarkList.SetActive(false);
        if (listBase.Count > 0)
        {
            // The down mark shows only when more than 30% of the last row sits below the panel's
            // bottom edge.
            if (dragLmtBottom <= listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f)
            {
                scrollDownMarkList.SetActive(false);
            }
            else
            {
                scrollDownMarkList.SetActive(true);
            }
        }
        else
        {
            scrollDownMarkList.SetActive(false);
        }


        scrollBarList.SetActive(false);
        if (listBase.Count > 0)
        {
            // The scroll bar shows only when the last row's bottom edge is below the panel's
            // bottom edge, meaning the rows overflow.
            if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2)
            {
                scrollBarList.SetActive(true);
            }
        }
        
        // Puts back the saved scroll position; after a full rebuild the saved value is still zero.
        listParent.transform.position = tempListParentPos;

        Resources.UnloadUnusedAssets();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        // Ends any loading mask left from a list request.
        AppManager.GetAppManager().loadMaskActive(false);
    }

	/*
	 * *********************************************
	 *　 ボタンイベント關係
	 * *********************************************
	*/
        
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Pressed look: texture 1 of the button's two-rect array.
        gui.ChangeTexture(1);
    }

    /// <summary>
    /// Released look: back to texture 0.
    /// </summary>
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Leaving the button while pressed also restores texture 0, so a cancelled press does not stay
    /// dark.
    /// </summary>
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }
        
    /// <summary>
    /// Switches to the viewer's own farm: farm type Own, the viewer's id, couple transfer off, then
    /// the MainFarm scene.
    /// </summary>
    public void OnFarm(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        gameData.setSelectFarmType(FarmType.Own);
        gameData.setSelectUserId(userData.m_user.id);
        gameData.setCoupleTrans(false);

        CommonFunc.Instance().changeScene("MainFarm", true, true);
    }

    /// <summary>
    /// Opens the board owner's profile: selects userStatus.id with the Profile home kind and no
    /// profile kind, then loads myHome.
    /// </summary>
    public void OnProfile(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();

        gameData.setSelectUserId(userStatus.id);
        gameData.setHomeKind(HomeKind.Profile);
        gameData.setProfileKind(ProfileKind.None);
        CommonFunc.Instance().changeScene("myHome", true, true);
    }

    /// <summary>
    /// Selects the viewer's own id and the friend list view, then loads the Friend scene.
    /// </summary>
    public void OnFriend(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

        gameData.setSelectUserId(userData.m_user.id);
        gameData.setFriendKind(FriendKind.FriendList);
        CommonFunc.Instance().changeScene("Friend", true, true);
    }

    /// <summary>
    /// Opens the keyboard on tempComment with the curtain up and btnId set to Greeting, so Update
    /// stores the typed text without calling tutoBBWrite.
    /// </summary>
    public void OnEdit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        impact = 0;
        if (iskBoard == false)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            parentBase.shortMenu.shortMenuActive(false, false);

            impact = 0.0f;
            CommonFunc.Instance().debugLog("key");

            iskBoard = true;
            keyBoard = TouchScreenKeyboard.Open(tempComment, TouchScreenKeyboardType.Default);
            CurtainDefault.SetActive(true);
            btnId = BtnId.Greeting;
        }
    }

    /// <summary>
    /// Opens the keyboard with a greeting already filled in, raises the curtain and hides the
    /// arrow. btnId Write makes Update post the result through tutoBBWrite.
    /// </summary>
    public void OnWrite(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        impact = 0;
        if (iskBoard == false)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            impact = 0.0f;
            CommonFunc.Instance().debugLog("key");

            iskBoard = true;

            string temp2 = string.Empty;
            System.DateTime now = System.DateTime.Now;

            // The greeting is chosen by the device's local hour: 0–4 and 18–23 share one string,
            // 5–9 get another and 10–17 a third. Example: 07:30 falls in the second band.
            if (now.Hour < 5)
            {
                temp2 = "こんばんは";
            }
            else if (now.Hour < 10)
            {
                temp2 = "おはようございます";
            }
            else if (now.Hour < 18)
            {
                temp2 = "こんにちは";
            }
            else if (now.Hour <= 23)
            {
                temp2 = "こんばんは";
            }

            // 現在だけかも, メリクリ追加
            if (now.Month == 1 && now.Day == 1)
            {
                // January 1 and December 24 replace the hourly greeting whatever the time.
                temp2 = "明けましておめでとう";
            }
            else if (now.Month == 12 && now.Day == 24)
            {
                temp2 = "メリークリスマス";
            }

            keyBoard = TouchScreenKeyboard.Open(temp2, TouchScreenKeyboardType.Default);
            CurtainDefault.SetActive(true);
            btnId = BtnId.Write;
            tutoCursor.SetActive(false);
        }

    }

    /// <summary>
    /// Deactivates the whole host, so the GUI hides and Update stops until something activates it
    /// again.
    /// </summary>
    public void OnFixedPhrase(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        impact = 0;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets scene to SetList; Update then waits in SetListWait until ApiRequest reports
    /// server_request.
    /// </summary>
    public void OnUpdate(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        scene = Scene.SetList;
        impact = 0;
    }

    /// <summary>
    /// Shows every object in reportList when reportFlag is off and hides them when it is on,
    /// skipping null entries, then flips the flag.
    /// </summary>
    public void OnReport(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        impact = 0;
        foreach (GameObject obj in reportList)
        {
            if (obj == null)
            {
                continue;
            }

            if (reportFlag == true)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
            }
        }

        if (reportFlag == true)
        {
            reportFlag = false;
        }
        else
        {
            reportFlag = true;
        }
    }

    /// <summary>
    /// Plays the tap sound, hides the indicator, resets the button look and stops inertia; nothing
    /// else follows from it.
    /// </summary>
    public void OnGreeting(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        impact = 0;
    }

    public void OnListDown(GUI3DTextureBase gui)
    {
        // Starts a touch: both pastY and initTouchPos take the pointer y, the drag flag is
        // cleared, and any coasting from an earlier release stops.
        AppGameData gameData = AppFunc.Instance().getGameData();

        pastY = Input.mousePosition.y;
        isDraged = false;
        initTouchPos = Input.mousePosition.y;

        isInitTap = true;
        impact = 0.0f;
        isImpact = false;
    }

    public void OnListUp(GUI3DTextureBase gui)
    {
        // Release starts coasting with the step left in impact by the last drag event.
        isImpact = true;
    }

    public void OnListTap(GUI3DTextureBase gui)
    {
        // Counts as a tap only if the touch never became a drag; it then stops inertia and logs.
        if (isDraged == false)
        {
            impact = 0;
            CommonFunc.Instance().debugLog("tap");
        }
    }

    public void OnListReportTap(GUI3DTextureBase gui)
    {
        // Handles a tap on a row. The tap is ignored if it was a drag, if the pointer is outside
        // the panel's height, or if it ends more than a tenth of the screen height from where it
        // started.
        if (isDraged == false)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();

            // The pointer y minus half the screen height is compared with world y, so this test
            // treats world units as pixels from the screen centre.
            if ((parentScrollBG.transform.position.y - scrollBGHeight / 2 > (Input.mousePosition.y) - gameData.m_screen_height / 2)
                || (parentScrollBG.transform.position.y + scrollBGHeight / 2 < (Input.mousePosition.y) - gameData.m_screen_height / 2))
            {
                return;
            }

            // Example: on a screen 1136 high, a touch that moved more than 113.6 pixels since
            // OnListDown is not a tap.
            if (Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10)
            {
                return;
            }
            
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            impact = 0.0f;
            CommonFunc.Instance().debugLog("reporttap");

            OtherUserData friendData = new OtherUserData();
            // Finds the poster by user id; with no match, friendData stays a new empty record.
            foreach (OtherUserData f in bbListUser)
            {
                if (f.userId != BBSInfoList[gui.id].userId)
                {
                    continue;
                }
                else
                {
                    friendData = f;
                    break;
                }
            }
            int bType = 0;

            // Kinds 0–2 are for the viewer's own board, 3–5 for a friend's board and 6–8 for
            // anyone else's; getTopicPopKind picks one of the three in each band.
            if (userData.m_user.id == gameData.m_selectUserId || gameData.m_selectUserId == 0)
            {
                bType = getTopicPopKind(BBSInfoList[gui.id], friendData, 0, 1, 2);
            }
            else if (isFriendFlag == true)
            {
                bType = getTopicPopKind(BBSInfoList[gui.id], friendData, 3, 4, 5);
            }
            else
            {
                bType = getTopicPopKind(BBSInfoList[gui.id], friendData, 6, 7, 8);
            }
        }
    }

    /// <summary>
    /// Picks own when the viewer wrote the topic, other when someone else wrote it and user.friend
    /// is 0, and friend in any other case. Example: arguments 3, 4, 5 for a topic by a non-friend
    /// return 5.
    /// </summary>
    public int getTopicPopKind(BoardTopicListInfo BBSTopicInfo, OtherUserData user, int own, int friend, int other)
    {
        AppUserData userData = AppFunc.Instance().getUserData();

        int kind = own;

        if (BBSTopicInfo.userId != userData.m_user.id)
        {
            kind = friend;
            if (user.friend == 0)
            {
                kind = other;
            }
        }

        return (kind);
    }

    /// <summary>
    /// Moves the list by the pointer's step since the last event, clamped so the first row's top
    /// never goes below the panel top and the last row's bottom never rises above the panel bottom.
    /// It also updates the marks and may ask for more rows.
    /// </summary>
    private void OnListDrag(GUI3DTextureBase gui)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        nowY = Input.mousePosition.y;

        float temp01;
        float temp02;

        // Outer edges of the first and last rows in world y; with no rows the panel edges are
        // used, so the clamp below always applies.
        if (listBase.Count > 0)
        {
            temp01 = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
        }
        else
        {
            temp01 = dragLmtTop;
        }

        if (listBase.Count > 0)
        {
            temp02 = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
        }
        else
        {
            temp02 = dragLmtBottom;
        }
        

        // A step that would open a gap at either end snaps to the nearest limit instead of moving.
        // Example: with scrollBtmTrans 200 at local y 190, a +20 step that lifts the last row's
        // bottom above the panel bottom sets moveY to 200.
        if (dragLmtTop > temp01 + (nowY - pastY) ||
            dragLmtBottom < temp02 + (nowY - pastY))
        {
            if (dragLmtTop > temp01 + (nowY - pastY))
            {
                moveY = 0.0f;
            }
            else
            {
                moveY = scrollBtmTrans;
            }
        }
        else
        {
            moveY = listParent.transform.localPosition.y + (nowY - pastY);
            isDraged = true;
        }

        listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

        // Any movement in this event marks the touch as a drag; the threshold below can clear that
        // again.
        isDraged = !(pastY == nowY);

        // Until the pointer has moved 10 pixels from the touch-down point the touch stays a tap.
        // Example: 7 pixels away keeps isDraged false; 12 pixels away ends the tap phase for the
        // rest of the touch.
        if (isInitTap == true)
        {
            float moveGap;

            if (initTouchPos > nowY)
            {
                moveGap = initTouchPos - nowY;
            }
            else
            {
                moveGap = nowY - initTouchPos;
            }


            if (moveGap < 10)
            {
                isDraged = false;
            }
            else
            {
                isInitTap = false;
            }
        }

        // The latest step is kept as the starting speed for coasting after release.
        impact = nowY - pastY;

        // Edges pulled in by 30% of a row; the marks change only when more than that much of the
        // first or last row lies outside the panel.
        if (listBase.Count > 0)
        {
            temp01 = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
        }
        else
        {
            temp01 = dragLmtTop;
        }

        if (listBase.Count > 0)
        {
            temp02 = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
        }
        else
        {
            temp02 = dragLmtBottom;
        }
        

        if (listBase.Count > 0)
        {
            if (dragLmtTop < temp01 || dragLmtBottom > temp02)
            {
                if (dragLmtTop > temp01 + (nowY - pastY))
                {
                    scrollUpMarkList.SetActive(false);
                }
                else
                {
                    scrollUpMarkList.SetActive(true);
                }

                if (dragLmtBottom <= temp02 + (nowY - pastY))
                {
                    scrollDownMarkList.SetActive(false);
                }
                else
                {
                    scrollDownMarkList.SetActive(true);
                }
            }
        }
        
        // ここから追加分リストアップの開始
        if(listBase.Count > 0
            && addReadLogFlag == true
            && BBSInfoList.Count < 100
            && moveY == scrollBtmTrans)
        {
            // Reaching the exact bottom limit with addReadLogFlag set and fewer than 100 entries
            // asks Update to load more; clearing the flag stops repeated requests.
            addReadLogFlag = false;
            scene = Scene.SetAddList;
        }

        // Stores this pointer y for the next event's step.
        pastY = nowY;
    }

    /// <summary>
    /// Runs the scene machine each frame; input, coasting and the scroll bar are handled only in
    /// the Update state.
    /// </summary>
    void Update()
    {
        switch (scene)
        {
            // List requests pass straight to SetListWait; any server call is left to other code,
            // and this machine only watches ApiRequest's server_request flag.
            case Scene.SetList:
                scene = Scene.SetListWait;
                break;
            case Scene.SetAddList:
                scene = Scene.SetListWait;
                break;
            case Scene.SetListWait:
                if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true)
                {
                    CommonFunc.Instance().debugLog("scene SetListWait");
                    // The flag is cleared once it is seen, so a single server response moves the
                    // machine on only once.
                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

                    scene = Scene.UpdateMsk;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
                break;

            case Scene.UpdateMsk:
                // One frame after the server response the loading mask is hidden and normal
                // handling resumes.
                AppManager.GetAppManager().loadMaskActive(false);

                scene = Scene.Update;
                break;

            case Scene.Update:

                // キーボード入力
                if(iskBoard == true)
                {
                    // While a keyboard is open: on done without cancel the text is used, then the
                    // keyboard and curtain close; if the keyboard vanishes without done they close
                    // as well.
                    CommonFunc.Instance().debugLog("don" + keyBoard.done);
                    CommonFunc.Instance().debugLog("can" + keyBoard.wasCanceled);

                    if (keyBoard.done == true)
                    {
                        // 書いた
                        if (keyBoard.wasCanceled == false)
                        {
                            // Cancel skips this block, so nothing is posted and the arrow is not
                            // shown again.
                            CommonFunc.Instance().debugLog("key");

                            // 改行を除去する
                            string temp = keyBoard.text;
                            // Newlines are removed, so text that was only line breaks counts as
                            // empty.
                            temp = temp.Replace("\n", string.Empty);

                            if (temp != string.Empty)
                            {
                                AppGameData gameData = AppFunc.Instance().getGameData();
                                AppUserData userData = AppFunc.Instance().getUserData();
                                
                                tempComment = temp;
                                
                                // おまじない送信
                                if (btnId == BtnId.Greeting)
                                {
                                    
                                }
                                // 書き込み
                                else if (btnId == BtnId.Write)
                                {
                                    // Posts the text as a new topic at the top of the list and
                                    // moves the tutorial on.
                                    CommonFunc.Instance().debugLog("tutoBBWrite");
                                    tutoBBWrite(tempComment);
                                }
                                
                            }
                            else
                            {
                                // 何も入力されていない.
                                GUIDefine.OnMouseDelegate<GUI3DTextureBase> bOnTextureFunc;
                                // Empty input raises the shared error window, whose yes button
                                // plays the back sound and hides it, and the arrow returns so the
                                // user can try again.
                                bOnTextureFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

                                string message = string.Empty;
                                message = "何も入力されていません";

                                AppManager.GetAppManager().errorWnd.ChangeExplain(message);
                                bOnTextureFunc.onUpAsButton = delegate(GUI3DTextureBase g) { 
                                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                                    AppManager.GetAppManager().errorWnd.Hide(); 
                                };
                                
                                AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(bOnTextureFunc);
                                
                                AppManager.GetAppManager().errorWnd.Rise(10.0f);
                                tutoCursor.SetActive(true);
                            }
                        }

                        // Closes after any finished input, whether used, empty or cancelled.
                        iskBoard = false;
                        CurtainDefault.SetActive(false);
                        keyBoard.active = false;
                    }
                    else if(TouchScreenKeyboard.visible == false)
                    {
                        // Covers a keyboard dismissed without done, so iskBoard cannot stay true
                        // with no keyboard on screen.
                        iskBoard = false;
                        CurtainDefault.SetActive(false);
                        keyBoard.active = false;
                    }
                }

                    // Coasting after release: the same clamp as OnListDrag, with impact in place
                    // of the pointer step, and then impact moves toward zero.
                    if(isImpact == true)
                    {
                        AppGameData gameData = AppFunc.Instance().getGameData();

                        float temp01;
                        float temp02;

                        if (listBase.Count > 0)
                        {
                            temp01 = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
                        }
                        else
                        {
                            temp01 = dragLmtTop;
                        }

                        if (listBase.Count > 0)
                        {
                            temp02 = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
                        }
                        else
                        {
                            temp02 = dragLmtBottom;
                        }
                        
                        // Hitting either limit snaps to 0 or scrollBtmTrans; impact keeps
                        // shrinking, so coasting ends at the limit.
                        if (dragLmtTop > temp01 + impact ||
                            dragLmtBottom < temp02 + impact)
                        {
                            if (dragLmtTop > temp01 + impact)
                            {
                                moveY = 0.0f;
                            }
                            else
                            {
                                moveY = scrollBtmTrans;
                            }
                        }
                        else
                        {
                            moveY = listParent.transform.localPosition.y + impact;
                            isDraged = true;
                        }

                        listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

                        if (listBase.Count > 0)
                        {
                            temp01 = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
                        }
                        else
                        {
                            temp01 = dragLmtTop;
                        }

                        if (listBase.Count > 0)
                        {
                            temp02 = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
                        }
                        else
                        {
                            temp02 = dragLmtBottom;
                        }
                                                
                        if (listBase.Count > 0)
                        {
                            if (dragLmtTop < temp01 || dragLmtBottom > temp02)
                            {
                                if (dragLmtTop > temp01 + impact)
                                {
                                    scrollUpMarkList.SetActive(false);
                                }
                                else
                                {
                                    scrollUpMarkList.SetActive(true);
                                }

                                if (dragLmtBottom < temp02 + impact)
                                {
                                    scrollDownMarkList.SetActive(false);
                                }
                                else
                                {
                                    scrollDownMarkList.SetActive(true);
                                }
                            }
                        }


                        // ここから追加分リストアップの開始
                        if (listBase.Count > 0
                            && addReadLogFlag == true
                            && BBSInfoList.Count < 100
                            && moveY == scrollBtmTrans)
                        {
                            // Coasting into the bottom can ask for more rows under the same
                            // conditions as a drag.
                            addReadLogFlag = false;
                            scene = Scene.SetAddList;
                        }

                        isDraged = !(pastY == nowY);

                        // Impact moves toward zero by the GUI scale each frame. Example: scale 1
                        // and impact 5 apply 5, 4, 3, 2 and 1, then stop after 15 units; impact 0
                        // adds 1 and stops at once without moving the list.
                        if (impact > 0.0f)
                        {
                            impact -= 1.0f * (gameData.m_ScaleGUI);
                            if (impact <= 0.0f)
                            {
                                isImpact = false;
                            }
                        }
                        else
                        {
                            impact += 1.0f * (gameData.m_ScaleGUI);
                            if (impact >= 0.0f)
                            {
                                isImpact = false;
                            }
                        }

                    }

                // Scroll bar offset equals panel height × list y ÷ scroll range. Example: panel
                // 300, range 200 and list y 100 move the bar 150 below its start; with no range
                // the bar stays at its start.
                float temp03 = 0.0f;
                if (listBase.Count > 0)
                {
                    float bottomLimit = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;

                    if (bottomLimit > 0.0f)
                    {
                        float len = listParent.transform.position.y;
                        temp03 = scrollBGHeight * len / bottomLimit;
                    }

                    scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - temp03, scrollBarList.transform.position.z);
                }

                break;
        }
    }

    // 自分の掲示板
    public void InitBBSInfoList(FriendUser user)
    {
        // Builds a board from one friend's data: a single greeting entry by that friend, the
        // friend as board owner with a fixed welcome comment, and their avatar. It then sets the
        // buttons and rows and finally adds the viewer to bbListUser.
        BBSInfoList.Clear();
        bbListUser.Clear();

        BoardTopicListInfo test = new BoardTopicListInfo();
        test.setIdx(0);
        test.setUserId(user.user_id);
        test.setState(BBSStateKind.None);
        test.setText("こんにちは！");
        // Time text is MM/dd HH:mm with two-digit fields, for example 03/07 09:05.
        test.setTime(DateTime.Now.Month.ToString("d2") + "/" + DateTime.Now.Day.ToString("d2") + " " + DateTime.Now.Hour.ToString("d2") + ":" + DateTime.Now.Minute.ToString("d2"));
        test.newReply = 0;
        test.good = 0;

        test.setName(user.name);

        BBSInfoList.Add(test);

        OtherUserData BBSUser = new OtherUserData();
        BBSUser.userId = user.user_id;
        BBSUser.name = user.name;
        BBSUser.level = user.level;
        BBSUser.marriageLevel = user.klevel;
        BBSUser.sex = (SexEnum)(user.sex);
        // Marked as a friend so the greeting row gets texture 0.
        BBSUser.friend = 1;
        BBSUser.couple_idx = -1;
        BBSUser.avatar = user.avatar;

        bbListUser.Add(BBSUser);

        // The friend is the board owner, so the header shows their sex colour, name and comment.
        userStatus.setId(user.user_id);
        userStatus.setSex((SexEnum)(user.sex));
        userStatus.setName(user.name);
        userStatus.setComment("ようこそいらっしゃいました。お気軽にメッセージを残していってね。");

        OUserComment = userStatus.comment;

        wearAvatar = user.avatar;

        // Treats the board as a friend's board, so setBtn shows the friend, write and fixed-phrase
        // buttons.
        isFriendFlag = true;
        setBtn();
        setList();

		// The viewer's own record is added after setList has built the first row, so the later row
		// made by tutoBBWrite can find the viewer by name.
		AppUserData userData = AppFunc.Instance().getUserData();
		
		BBSUser = new OtherUserData();
		BBSUser.userId = userData.m_user.id;
		BBSUser.name = userData.m_user.name;
		BBSUser.level = userData.m_user.level;
		BBSUser.marriageLevel = userData.m_user.marriyLevel;
		BBSUser.sex = userData.m_user.sex;
		BBSUser.friend = 1;
		BBSUser.couple_idx = -1;
		BBSUser.avatar = userData.m_wearAvatar;
		
		bbListUser.Add(BBSUser);

        return;
    }

    /// <summary>
    /// Puts the viewer's comment at the front of BBSInfoList, calls setList, moves
    /// parentBase.tutorialWriteComment to the scene saved by setTutoWriteComment040, and covers
    /// writeBtn again.
    /// </summary>
    public void tutoBBWrite(string comment)
    {
        AppUserData userData = AppFunc.Instance().getUserData();

        // 掲示板
        BoardTopicListInfo info = new BoardTopicListInfo();
        // The idx is the count before insertion, for example 1 when only the greeting entry
        // exists.
        info.setIdx(BBSInfoList.Count);
        info.setUserId(userData.m_user.id);
        info.setState(BBSStateKind.None);
        info.setText(comment);
        info.setTime(DateTime.Now.Month.ToString("d2") + "/" + DateTime.Now.Day.ToString("d2") + " " + DateTime.Now.Hour.ToString("d2") + ":" + DateTime.Now.Minute.ToString("d2"));
        info.newReply = 0;
        info.good = 0;
        info.setName(userData.m_user.name);
        
        // Inserting at index 0 puts the new comment first in display order.
        BBSInfoList.Insert(0, info);
        setList();
        
        parentBase.tutorialWriteComment.scene = saveNextScene;
        writeBtnCur.SetActive(true);
    }

    public void setTutoWriteComment030(FriendUser user)
    {
        // Hides the arrow and builds the friend's board through InitBBSInfoList; setActive(true)
        // has to have run first.
        tutoCursor.SetActive(false);

        InitBBSInfoList(user);
    }

    public void setTutoWriteComment040(TutorialWriteComment.Scene nextTutoScene)
    {
        // Moves the arrow to writeBtn's lower-right corner and uncovers writeBtn; the scene saved
        // here is applied only after a comment is posted.
        tutoCursor.transform.position = writeBtn.transform.position;
        tutoCursor.transform.Translate(writeBtn.transform.localScale.x / 2, -writeBtn.transform.localScale.y / 2, -0.0001f);
        tutoCursor.SetActive(true);
        writeBtnCur.SetActive(false);
        saveNextScene = nextTutoScene;
    }

    public void setTutoWriteComment050(TutorialWriteComment.Scene nextTutoScene)
    {
        // 現在は何も矢印はない
    }

    public void setTutoWriteComment070(TutorialWriteComment.Scene nextTutoScene)
    {
        // The arrow is flipped and placed at friendBtn's lower-left corner, and friendBtn is
        // uncovered.
        tutoCursor.GetComponent<SsSprite>().hFlip = true;
        tutoCursor.transform.position = friendBtn.transform.position;
        tutoCursor.transform.Translate(-friendBtn.transform.localScale.x / 2, -friendBtn.transform.localScale.y / 2, -0.0001f);
        tutoCursor.SetActive(true);
        friendBtnCur.SetActive(false);

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> bOnTextureFunc;
        bOnTextureFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        bOnTextureFunc.onDown = OnBtnDown;
        bOnTextureFunc.onUp = OnBtnUp;
        bOnTextureFunc.onExit = OnBtnExit;

        // A tap on friendBtn now only hides the indicator, plays the tap sound, moves the tutorial
        // to nextTutoScene, hides the arrow and covers the button again; it does not call OnFriend
        // or change scene.
        bOnTextureFunc.onUpAsButton = delegate(GUI3DTextureBase g)
        {
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            parentBase.tutorialWriteComment.scene = nextTutoScene;
            tutoCursor.SetActive(false);
            friendBtnCur.SetActive(true);
        }; 
        // friendBtn gets this delegate through SetOnMouseFunc, keeping the press-look handlers
        // next to the tutorial tap handler.
        friendBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(bOnTextureFunc);
    }
}
