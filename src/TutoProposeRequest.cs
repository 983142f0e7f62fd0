/*
 * Shows a proposal-reply popup inside a tutorial and sends the player's answer to the server. The
 * popup is a 3D GUI built from one texture atlas: a nine-plane window, title, partner name,
 * countdown text, three buttons with overlays, a dimming curtain and a tutorial arrow. Call order:
 * Instantiate/Init leave the object inactive, setActive(true) builds the view, setInfo fills the
 * name and deadline, and Rise slides it up from below the screen. Hide slides it down, and Update
 * then calls setActive(false), which destroys the built view. OnYes posts "friend.reply_proposal";
 * its callback stores the result in the shared game data and changes to the "Friend" scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutoProposeRequest : MonoBehaviour
{
    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// Starts as a fraction of the screen width; Init multiplies it by m_screenRect.width, so it is
    /// in screen units from then on (e.g. 0.47535 × 640 ≈ 304.2).
    /// </summary>
    public float popBGWidth = 0.47535f;
    /// <summary>
    /// Starts as a fraction of the screen height and is scaled by m_screenRect.height in Init, like
    /// popBGWidth.
    /// </summary>
    public float popBGHeight = 0.87291f;
    public UserStatus user;
    public UserWearAvatar avatar;
    /// <summary>
    /// Base slide speed per frame; Init sets it to 100 before anything reads it.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial, baseTextMaterial;
    /// <summary>
    /// The id of the button pressed last: 1 for yesBtn, 0 for the others. OnYes stores it, and the
    /// server callback reads it to choose between the decline path and the accept path.
    /// </summary>
    public int selectId;
    /// <summary>
    /// Deadline string saved by setInfo; Update passes it to setLimitTime every frame to rebuild
    /// the countdown.
    /// </summary>
    public string limitTime;

    public TutorialBase parentBase { get; private set; }
    public GameObject GUI { get; private set; }
    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject explainObj { get; private set; }
    public GameObject yesBtnCur { get; private set; }
    public GameObject noBtnCur { get; private set; }
    public GameObject endBtnCur { get; private set; }
    public GameObject title { get; private set; }
    public GameObject nameObj { get; private set; }
    public GameObject timeText { get; private set; }
    public bool isAnime { get; private set; }
    /// <summary>
    /// Slide direction read by Update: 1 while rising (set by Rise), -1 while falling (set by
    /// Hide).
    /// </summary>
    public int dirAnime { get; private set; }
    public float moveY { get; private set; }
    /// <summary>
    /// Y offset that puts the window just below the screen; computed at the end of InitView and
    /// used both as the start offset and as the end point of Hide.
    /// </summary>
    public float initPosY { get; private set; }
    public GameObject CurtainDefault3D { get; private set; }


    public GameObject tutoCursor { get; private set; }


    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static TutoProposeRequest Instantiate(TutorialBase parent)
    {
        // Creates a new GameObject under the tutorial's transform so it lives and dies with that
        // parent, then adds this component and runs Init on it.
        GameObject obj = new GameObject("TutoProposeRequest");
        obj.transform.parent = parent.transform;
        obj.AddComponent<TutoProposeRequest>();
        (obj.GetComponent<TutoProposeRequest>() as TutoProposeRequest).Init(parent);

        return (obj.GetComponent<TutoProposeRequest>() as TutoProposeRequest);

    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(TutorialBase parent)
    {
        // parentBase is later used for its shortMenu, its tutorialPropose scene and the null check
        // in the server callback.
        this.parentBase = parent;
        this.consMoveY = 100f;

        // Converts the fractional window size into screen units. Init runs once per instance, so
        // the scaling is applied once.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        this.popBGs = new List<GameObject>();


        AppGameData appGData = AppFunc.Instance().getGameData();
        // Leaves the popup inactive, so Update does not run and no view exists until
        // setActive(true) builds it.
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// 削除処理を行う
    /// </summary>
    public void OnDestroy()
    {
        // Frees the atlas texture and the materials created here, then goes through the full
        // teardown in setActive(false).
        Destroy(this.texMain);
        Destroy(this.baseMaterial);
        Destroy(this.baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// setActive(true) builds a fresh view with InitView. setActive(false) destroys that view, so a
    /// popup hidden this way must be set active again before the next Rise.
    /// </summary>
    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        if (!isActive)
        {
            Destroy(this.texMain);
            Destroy(this.baseMaterial);
            Destroy(this.baseTextMaterial);
            // Destroying GUI also removes every child parented to it: the window, texts, buttons,
            // overlays and cursor. CurtainDefault3D is never parented to GUI, so it is destroyed
            // on its own.
            Destroy(this.parentPopBG);
            Destroy(this.matPopBG);
            Destroy(this.GUI);
            Destroy(this.CurtainDefault3D);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
        else
        {
            InitView();
            // After InitView the source textures are no longer referenced (texBase is cleared), so
            // this call lets Unity unload them once they are packed into texMain.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
    }

    /// <summary>
    /// View初期化
    /// </summary>
    public void InitView()
    {
        AppGameData appGData = AppFunc.Instance().getGameData();
        AppUserData appUData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onUp3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 position = new Vector3(0, 0, 0);
        // Every created element is parented under GUI so that one Destroy in setActive(false)
        // removes the whole view.
        this.GUI = new GameObject("GUI");
        this.GUI.transform.parent = this.transform;

        this.parentPopBG = new GameObject("parentPopBG");

        this.parentPopBG.transform.parent = this.GUI.transform;

        this.initCreateFlag = false;
        // The order of these paths matters: the indices used later in rectNums (0 null, 1 curtain,
        // 2–7 button pairs, 8 button overlay) point into this array and into rectUVs.
        this.textureImagePaths = new string[]
        {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_030_0",
            "Image/GUI/Button/button_030_1",
            "Image/GUI/Button/button_031_0",
            "Image/GUI/Button/button_031_1",
            "Image/GUI/Item/button_curtain",
        };
        this.texBase = new Texture2D[this.textureImagePaths.Length];

        for (int i = 0; i < this.textureImagePaths.Length; i++)
        {
            this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
        }
        this.texMain = new Texture2D(0, 0);
        // Packs all sources into texMain with 1 pixel of padding and a maximum size of 4096. The
        // returned UV rects follow the order of textureImagePaths, so rectUVs[i] belongs to
        // textureImagePaths[i].
        this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);

        this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new Color(1, 1, 1, 1);

        // The packed atlas holds a copy of the pixels, so the per-file references are dropped here
        // to let GC and UnloadUnusedAssets free them.
        for (int i = 0; i < this.textureImagePaths.Length; i++)
        {
            this.texBase[i] = null;
        }
        GC.Collect();

        AppTextureData appTData = AppFunc.Instance().getTextureData();
        this.matPopBG = CommonFunc.Instance().createMaterial(1);
        // Builds the window background from the "window_008" nine-plane pieces, sized popBGWidth ×
        // popBGHeight. The pieces are added to popBGs and parented under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(appTData.popPath["window_008"], appTData.popTexture["window_008"],
            popBGWidth, popBGHeight, 0, 1, this.popBGs, appTData.popRcUvs["window_008"], this.parentPopBG, appGData.m_ScaleGUI,
            this.matPopBG, FilterMode.Bilinear, false, onTexture);
        // Every later element is placed relative to this window position.
        this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 1.0f));

        Rect[] rects = new Rect[1];
        int[] rectNums = new int[1];
        rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNums);
        // An invisible atlas entry (index 0). Its only lasting use is the renderer material, which
        // replaces baseMaterial on the next lines so that later textures share it.
        this.nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 1), rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.nullpopBG.transform.parent = this.GUI.transform;
        this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial as Material;
        this.nullpopBG.SetActive(false);
        rects = new Rect[1];
        rectNums = new int[1] { 1 };
        rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNums);
        // Full-screen dimming layer from atlas entry 1, scaled by getScreenCurtain and pushed
        // 0.00001 in z from the window. It stays hidden until Rise.
        this.CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.CurtainDefault3D.transform.Translate(0, 0, this.parentPopBG.transform.position.z + 0.00001f);
        this.CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        this.CurtainDefault3D.SetActive(false);


        int fontSize = 60;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        string text = "−プロポーズ申請確認−";

        // Each text uses the same placement pattern: move to the window position, shift by half
        // the size to the lower-left corner, then move by a fraction of the size. Title: 50% of
        // the width and 92% of the height. The -0.0001 z shift sets it in front of the window.
        this.title = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onUp3DText);
        this.title.transform.position = this.parentPopBG.transform.position;
        this.title.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        float posTextX = (popBGWidth) * 0.5f;
        float posTextY = (popBGHeight) * 0.92f;
        this.title.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        // Layer 2 is Unity's built-in Ignore Raycast layer, so the texts do not catch pointer
        // events meant for the buttons.
        this.title.layer = 2;
        this.title.transform.parent = this.GUI.transform;

        // Later texts are created with the title's material, so all text objects share one
        // material, and setActive(false) destroys it.
        this.baseTextMaterial = this.title.GetComponentInChildren<MeshRenderer>().sharedMaterial as Material;

        fontSize = 48;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        // Its initial text is replaced with the partner's name by setInfo.
        text = "○○○○○○○○";
        this.nameObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.red, onUp3DText, this.baseTextMaterial);
        this.nameObj.transform.position = this.parentPopBG.transform.position;
        this.nameObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posTextX = (popBGWidth) * 0.5f;
        posTextY = (popBGHeight) * 0.70f;
        this.nameObj.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        this.nameObj.layer = 2;
        this.nameObj.transform.parent = this.GUI.transform;

        fontSize = 48;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        text = "※返事待ち:2014/12/25まで";
        // Its initial text is replaced every frame by setLimitTime.
        this.timeText = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.red, onUp3DText, this.baseTextMaterial);
        this.timeText.transform.position = this.parentPopBG.transform.position;
        this.timeText.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posTextX = (popBGWidth) * 0.5f;
        posTextY = (popBGHeight) * 0.55f;
        this.timeText.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        this.timeText.layer = 2;
        this.timeText.transform.parent = this.GUI.transform;

        fontSize = 46;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        text = "プロポーズOKしますか？";
        this.explainObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onUp3DText, this.baseTextMaterial);
        this.explainObj.transform.position = this.parentPopBG.transform.position;
        this.explainObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posTextX = (popBGWidth) * 0.5f;
        posTextY = (popBGHeight) * 0.35f;
        this.explainObj.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        this.explainObj.layer = 2;
        this.explainObj.transform.parent = this.GUI.transform;

        // Press shows texture 1 of a button's pair; release and leaving the button go back to
        // texture 0.
        onTexture.onDown = OnBtnDown;
        onTexture.onUp = OnBtnUp;
        onTexture.onExit = OnBtnExit;
        onTexture.onUpAsButton = OnYes;

        rects = new Rect[2];
        // Atlas entries 2 and 3 give the two textures of yesBtn. Its id is 1, which OnYes sends as
        // reply "1" (accept).
        rectNums = new int[2] { 2, 3 };
        rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNums);
        // position is still the zero vector here, and the real placement follows: 80% of the width
        // and 15% of the height of the window.
        this.yesBtn = GUI3DTextureBase.Instantiate(1, position, rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);

        this.yesBtn.transform.position = this.parentPopBG.transform.position;
        this.yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posTextX = (popBGWidth) * 0.80f;
        posTextY = (popBGHeight) * 0.15f;
        this.yesBtn.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        this.yesBtn.transform.parent = this.GUI.transform;

        // onUpAsButton is set to OnYes again before noBtn is made. noBtn has id 0, and OnYes sends
        // id 0 as reply "0". It sits at 20% of the width.
        onTexture.onUpAsButton = OnYes;
        rects = new Rect[2];
        rectNums = new int[2] { 6, 7 };
        rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNums);
        this.noBtn = GUI3DTextureBase.Instantiate(0, position, rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.noBtn.transform.position = this.parentPopBG.transform.position;
        this.noBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posTextX = (popBGWidth) * 0.20f;
        posTextY = (popBGHeight) * 0.15f;
        this.noBtn.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        this.noBtn.transform.parent = this.GUI.transform;

        // endBtn uses atlas entries 4 and 5 and is centred at 50% of the width. OnNo only plays a
        // sound and slides the popup away, with no server request.
        onTexture.onUpAsButton = OnNo;
        rects = new Rect[2];
        rectNums = new int[2] { 4, 5 };
        rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNums);
        this.endBtn = GUI3DTextureBase.Instantiate(0, position, rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.endBtn.transform.position = this.parentPopBG.transform.position;
        this.endBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
        posTextX = (popBGWidth) * 0.50f;
        posTextY = (popBGHeight) * 0.15f;
        this.endBtn.transform.Translate(new Vector3(posTextX, posTextY, 0.0f));
        this.endBtn.transform.parent = this.GUI.transform;

        // Tutorial arrow: an animated sprite from the AvatarObject prefab, scaled to 75% of the
        // GUI scale in x and y. Its position is set again by setTutoPropose090.
        this.tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
        this.tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
        this.tutoCursor.transform.localScale = new Vector3(this.tutoCursor.transform.localScale.x * appGData.m_ScaleGUI * 0.75f, this.tutoCursor.transform.localScale.y * appGData.m_ScaleGUI * 0.75f, this.tutoCursor.transform.localScale.z);
        this.tutoCursor.transform.position = position;
        this.tutoCursor.transform.Translate(0, 0, -0.0001f);
        this.tutoCursor.layer = 2;
        this.tutoCursor.transform.parent = this.GUI.transform;

        // Must run after all three buttons exist, because the overlays copy their position and
        // scale.
        btnCurtain();

        // Half the window height plus half the screen height moves the window just below the
        // screen. For example, a window height of 838 and a screen height of 960 give -899.
        initPosY = -(popBGHeight + appGData.m_screen_height) * 0.5f;
    }

    /// <summary>
    /// Puts an overlay (atlas entry 8) over each button, 0.0001 in front of it with the same scale.
    /// The overlays get a handler set with nothing assigned and stay visible until a tutorial step
    /// hides one.
    /// </summary>
    public void btnCurtain()
    {
        AppGameData appGData = AppFunc.Instance().getGameData();
        AppUserData appUData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 position = new Vector3(0, 0, 0);
        Rect[] rects;
        int[] rectNums;

        rects = new Rect[1];
        rectNums = new int[1] { 8 };
        rects = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, rectNums);
        this.yesBtnCur = GUI3DTextureBase.Instantiate(0, position, rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.yesBtnCur.transform.position = this.yesBtn.transform.position;
        this.yesBtnCur.transform.localScale = this.yesBtn.transform.localScale;
        this.yesBtnCur.transform.Translate(0, 0, -0.0001f);
        this.yesBtnCur.transform.parent = this.GUI.transform;
        this.noBtnCur = GUI3DTextureBase.Instantiate(0, position, rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.noBtnCur.transform.position = this.noBtn.transform.position;
        this.noBtnCur.transform.localScale = this.noBtn.transform.localScale;
        this.noBtnCur.transform.Translate(0, 0, -0.0001f);
        this.noBtnCur.transform.parent = this.GUI.transform;
        this.endBtnCur = GUI3DTextureBase.Instantiate(0, position, rects, this.textureImagePaths[rectNums[0]],
            this.baseMaterial, appGData.m_ScaleGUI, onTexture);
        this.endBtnCur.transform.position = this.endBtn.transform.position;
        this.endBtnCur.transform.localScale = this.endBtn.transform.localScale;
        this.endBtnCur.transform.Translate(0, 0, -0.0001f);
        this.endBtnCur.transform.parent = this.GUI.transform;
    }
    /// <summary>
    /// プロポーズリクエストの初期化
    /// </summary>
    public void setInfo(UserStatus user, string rimitTime, UserWearAvatar avatar)
    {
        AppGameData appGData = AppFunc.Instance().getGameData();
        string buf = string.Empty;
        this.user = user;
        this.avatar = avatar;

        buf = user.name;
        this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(buf);
        this.limitTime = rimitTime;
        CommonFunc.Instance().debugLog(rimitTime);

        setLimitTime(rimitTime);
    }

    public void OnYes(GUI3DTextureBase gui)
    {
        // Puts the button back to texture 0 before the request, since its release handler is not
        // the one that fires here.
        gui.ChangeTexture(0);

        AppGameData appGData = AppFunc.Instance().getGameData();
        AppUserData appUData = AppFunc.Instance().getUserData();
        // Saved so that the asynchronous callback knows which answer it is handling.
        this.selectId = gui.id;
        if (gui.id == 1)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
        }
        else if (gui.id == 0)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("cancel");
        }

        CommonFunc.Instance().debugLog("OnYes" + gui.id);

        // Request body: tuid is the proposer's id and reply is "1" or "0" from the button id. The
        // response goes to getRequestFriendRequestPropose.
        Hashtable request = new Hashtable();
        request.Add("tuid", user.id.ToString());
        request.Add("reply", gui.id.ToString());
        ApiRequest.Instance.Request("friend.reply_proposal", request, getRequestFriendRequestPropose, false);
    }
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        gui.ChangeTexture(0);
        Hide();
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

    /// <summary>
    /// Turns on the curtain, offsets the object down by initPosY, activates it and starts rising at
    /// consMoveY per frame. SetInitPosition moves by a relative amount, so it expects the object at
    /// the origin, where the end of the hide animation leaves it.
    /// </summary>
    public void Rise()
    {
        CurtainDefault3D.SetActive(true);
        SetInitPosition();
        this.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        moveY = this.consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }


    /// <summary>
    /// If the popup is still rising, moveY is flipped to a downward speed of consMoveY ×
    /// m_screenGUIRect.height × 5. Otherwise the downward speed set when the rise ended is kept.
    /// Update finishes the slide.
    /// </summary>
    public void Hide()
    {
        if (moveY > 0.0f)
        {
            moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }


    public void SetInitPosition()
    {
        this.gameObject.transform.Translate(0, this.initPosY, 0);
    }



    /// <summary>
    /// Shows the hours and minutes left until limitTime. Example: 5,430 s left gives 1 hour
    /// (5430/3600) and 30 minutes ((5430−3600)/60), so "返答期限 01時間30分". "d2" pads to at least two
    /// digits, so 100 hours shows as "100". An empty string or a deadline already passed shows
    /// 00時間00分.
    /// </summary>
    public void setLimitTime(string limitTime)
    {
        string buf = "返答期限 ";
        if (limitTime != string.Empty)
        {
            System.DateTime aa = System.DateTime.Now;
            int nowTime = CommonFunc.Instance().getUnixTime(aa.Year, aa.Month, aa.Day, aa.Hour, aa.Minute, aa.Second);

            // The split result is read as year, month, day, hour, minute and second in indices
            // 0–5, the same order used for the current time.
            int[] splitTimes = CommonFunc.Instance().splitDateTime(limitTime, false);
            int maxTime = CommonFunc.Instance().getUnixTime(splitTimes[0], splitTimes[1], splitTimes[2], splitTimes[3], splitTimes[4], splitTimes[5]);

            if (nowTime <= maxTime)
            {
                int remainTime = maxTime - nowTime;
                int remainHours = (int)(remainTime / 3600);
                buf = buf + remainHours.ToString("d2") + "時間";
                int remainSImeTime = remainTime - remainHours * 3600;
                remainSImeTime = (int)(remainSImeTime / 60);
                buf = buf + remainSImeTime.ToString("d2") + "分";
            }
            else
            {
                buf += "00時間00分";
            }
        }

        else
        {
            buf += "00時間00分";
        }
        this.timeText.GetComponent<GUI3DTextBase>().ChangeText(buf);
    }


    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    void Update()
    {
        // Runs every frame while active, so the countdown stays current with no separate timer.
        setLimitTime(limitTime);

        if (this.isAnime)
        {
            AppGameData appGData = AppFunc.Instance().getGameData();

            // Moves by moveY every frame before checking the end condition, so the last step can
            // overshoot the target. Both branches then snap or reset the position.
            this.gameObject.transform.Translate(0, moveY, 0);

            switch (dirAnime)
            {
                case 1:

                    if (moveY > 0.0f)
                    {
                        // Once the rise passes y = 0, the object snaps to the origin. moveY is
                        // preset to the downward speed that Hide uses when it is called after the
                        // popup is shown.
                        if (this.gameObject.transform.position.y > 0)
                        {
                            this.gameObject.transform.position = new Vector3(0, 0, 0);
                            moveY = -this.consMoveY * appGData.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }

                    break;

                case -1:

                    // Reaching initPosY ends the hide. moveY is reset to a positive speed, the
                    // view is torn down through setActive(false), and the object goes back to the
                    // origin so the next relative SetInitPosition starts from there.
                    if (this.gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false);

                        moveY = this.consMoveY * appGData.m_screenGUIRect.height;
                        isAnime = false;

                        this.CurtainDefault3D.SetActive(false);
                        setActive(false);
                        this.gameObject.SetActive(false);

                        this.gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Handles the reply response. If serverRequestState rejects the result, nothing happens. Code
    /// 0 is success. Any other code shows an error window whose button hides the popup and moves to
    /// the Friend scene.
    /// </summary>
    public void getRequestFriendRequestPropose(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestFriendRequestPropose");
        if (ApiRequest.Instance.serverRequestState(result) == false)
            return;
        if (ApiRequest.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestFriendRequestPropose ok");

            AppGameData appGData = AppFunc.Instance().getGameData();
            AppUserData appUData = AppFunc.Instance().getUserData();

            IDictionary responseData = (IDictionary)MiniJSON.Json.Deserialize(result.text); //JSONを辞書型に変換
            {
                Hide();

                CommonFunc.Instance().loadScreenIndicator(false);
                // Declined (id 0): show a white mini message saying the proposal from user.name
                // was declined, and change scene only when a parent tutorial is set.
                if (selectId == 0)
                {
                    AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
                    AppManager.GetAppManager().miniMesWnd.ChangeExplain(user.name + "のプロポーズを断りました");
                    AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

                    if (parentBase != null)
                    {
                        CommonFunc.Instance().changeScene("Friend", true, true);
                    }
                }
                else
                {
                    // Accepted: each value is cleared or reset first, then filled only when its
                    // key exists in the response and is not null, so missing keys leave empty
                    // items, a default partner, kexp 0 and cleared level-up info.
                    appGData.m_proposeItems.Clear();
                    if (responseData.Contains("items") && responseData["items"] != null)
                    {
                        IList items = (IList)responseData["items"];
                        appGData.setItemInfo(ref appGData.m_proposeItems, items);
                    }

                    SimpleUserData partner = new SimpleUserData();
                    if (responseData.Contains("partner") && responseData["partner"] != null)
                    {
                        IDictionary userData = (IDictionary)responseData["partner"];
                        appGData.setSimpleUserData(ref partner, userData);
                    }

                    appGData.m_kExp = 0;
                    if (responseData.Contains("kexp") && responseData["kexp"] != null)
                    {
                        appGData.m_kExp = int.Parse(responseData["kexp"].ToString());
                    }

                    appGData.m_klevelInfo.clear();
                    if (responseData.Contains("klevelup") && responseData["klevelup"] != null)
                    {
                        IDictionary bonus = (IDictionary)responseData["klevelup"];
                        appGData.setKLevelUpInfo(ref appGData.m_klevelInfo, bonus);
                    }

                    int param = 100;
                    param = appGData.getEventInfoParam0(EventKind.FSWedding, param);

                    // The -1 ids clear the earlier proposal target. Then the proposer and the
                    // partner's avatar are stored, and the Friend scene is opened in ProposeShow
                    // mode to display them.
                    appGData.m_propUserStatus.setId(-1);
                    appGData.m_propMemberStatus.setUserId(-1);

                    appUData.m_user.setPartnerUserId(partner.userId);

                    appGData.setpropUserStatus(user);
                    appGData.setpropUserAvatar(partner.wearAvatar);

                    appGData.setFriendKind(FriendKind.ProposeShow);

                    CommonFunc.Instance().changeScene("Friend", true, true);
                }
            }
        }
        else
        {
            ApiRequest.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> changeScene = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string text = string.Empty;
            // Error messages by code: 1 not proposed to by this user, 3 already married yourself,
            // 5 same sex, 6 not friends, 7 the other user is already married, 13 items left in the
            // temporary box. Any other code gets a generic reply error.
            switch (ApiRequest.Instance.server_res_code)
            {
                case 1: text = "相手からプロポーズされていません"; break;
                case 3: text = "自分が既婚です"; break;
                case 5: text = "相手と同性です"; break;
                case 6: text = "相手と友達ではありません"; break;
                case 7: text = "相手がすでに結婚しています"; break;
                case 13:
                    {
                        text = "一時ボックスに\nアイテムが残っているため\nプロポーズに返答できません。";
                    }
                    break;

                default:
                    text = "プロポーズ申請への返答エラーが発生しました";
                    break;

            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(text);

            // The error window's button closes it, slides this popup away and returns to the
            // Friend scene.
            changeScene.onUpAsButton = delegate (GUI3DTextureBase g)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");

                AppManager.GetAppManager().errorWnd.Hide();
                Hide();

                CommonFunc.Instance().changeScene("Friend", true, true);
            };

            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(changeScene);
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }


    // チュートリアル進行//////////////////////////////////////////////

    public void setTutoPropose090(TutorialPropose.Scene nextTutoScene)
    {
        // Puts the arrow at the yes button, shifted by half the button's scale to the right and
        // down, and 0.0002 in front, ahead of the overlays at 0.0001.
        tutoCursor.transform.position = yesBtn.transform.position;
        tutoCursor.transform.Translate(yesBtn.transform.localScale.x / 2, -yesBtn.transform.localScale.y / 2, -0.0002f);
        tutoCursor.SetActive(true);
        // Hides only the yes button's overlay, so the yes button is the only one left uncovered in
        // this step.
        yesBtnCur.SetActive(false);

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexture;
        onTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        onTexture.onDown = OnBtnDown;
        onTexture.onUp = OnBtnUp;
        onTexture.onExit = OnBtnExit;

        // Replaces the yes button's release handler: it advances the tutorial to nextTutoScene,
        // hides the arrow and covers the button again. It sends no server reply.
        onTexture.onUpAsButton = delegate (GUI3DTextureBase g)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            parentBase.tutorialPropose.scene = nextTutoScene;
            tutoCursor.SetActive(false);
            yesBtnCur.SetActive(true);
        };
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(onTexture);
    }
}
