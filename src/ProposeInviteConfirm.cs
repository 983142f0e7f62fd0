/*
 * Builds and drives a modal popup, created under either a home-room base or a friend base, that
 * asks whether to withdraw a pending proposal to one user. It shows that user's name and a live
 * countdown to a reply deadline, and sends the cancel request on Yes. A static Instantiate creates
 * the object, and Init records the parent, scales the popup size to the screen and deactivates it.
 * setActive(true) then builds the whole view through InitView, and setInfo must follow it because
 * it writes into text objects InitView creates. Rise slides the panel up from below the screen and
 * Hide slides it back down; Update moves it each frame and, once it is off screen, calls
 * setActive(false) to destroy the generated textures, materials and GUI objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProposeInviteConfirm : MonoBehaviour
{
    /// <summary>
    /// Hidden placeholder built from the first packed image; InitView takes its renderer's shared
    /// material as baseMaterial for the curtain and buttons.
    /// </summary>
    public GameObject nullpopBG;		// 空のポップ
    /// <summary>
    /// Nine-slice window pieces filled by CommonFunc.setNinePlanePopWindow; Init sets a fresh list.
    /// </summary>
    public List<GameObject> popBGs;			// ポップ
    /// <summary>
    /// Root of the window pieces; its world position is the reference point every text and button
    /// is placed from.
    /// </summary>
    public GameObject parentPopBG;			// ポップの親
    public Material matPopBG;					// ポップゲーム背景のマテリアル
    /// <summary>
    /// Fractions of the screen rect until Init multiplies them in place by its width and height, so
    /// each Init call scales them again.
    /// </summary>
    public float popBGWidth = 0.47535f;	//ポップゲーム背景設定
    public float popBGHeight = 0.67291f;

    public UserStatus user;

    /// <summary>
    /// Set to false once InitView starts building the view.
    /// </summary>
    public bool initCreateFlag = true;

    // 画像
    public float consMoveY;
    /// <summary>
    /// Resource paths packed into texMain by InitView; order matters because the curtain and
    /// buttons pick their UV rects by index (0 placeholder, 1 curtain, 2-3 Yes, 4-5 No).
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rects returned by PackTextures, one per entry of textureImagePaths in the same order.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    // 時間
    public string limitTime;

    // キャラ部屋から呼び出しように作った・・・
    public myHomeBase parentBase { get; private set; }
    /// <summary>
    /// Which of parentBase and parentFriendBase is set depends on the Instantiate overload used;
    /// setActive tests parentBase first and the response handler tests parentFriendBase first.
    /// </summary>
    public FriendBase parentFriendBase { get; private set; }

    public GameObject GUI { get; private set; }
    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
    public GameObject explainObj { get; private set; }
    public GameObject title { get; private set; }
    public GameObject nameObj { get; private set; }
    public GameObject timeText { get; private set; }
    /// <summary>
    /// Slide state read by Update: while isAnime is true, moveY is added to the y position every
    /// frame.
    /// </summary>
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; } // 1:上に移動 -1:下に消える
    public float moveY { get; private set; }
    /// <summary>
    /// Off-screen y offset computed at the end of InitView; Rise drops the panel by it and the hide
    /// slide stops once y reaches it.
    /// </summary>
    public float initPosY { get; private set; }//初期y
    /// <summary>
    /// Full-screen backdrop behind the popup, shown by Rise and hidden when the hide slide ends.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }		// 幕

    /// <summary>
    /// Creates a new GameObject under the home base, adds this component and runs Init, which
    /// leaves it inactive; the caller then needs setActive(true) before setInfo or Rise.
    /// </summary>
    public static ProposeInviteConfirm Instantiate(myHomeBase parent)
    {
        GameObject obj = new GameObject("ProposeInviteConfirm");
        obj.transform.parent = parent.transform;
        obj.AddComponent<ProposeInviteConfirm>();
        obj.GetComponent<ProposeInviteConfirm>().Init(parent);

        return obj.GetComponent<ProposeInviteConfirm>();
    }

    /// <summary>
    /// Same as the home-base overload, but only parentFriendBase gets set.
    /// </summary>
    public static ProposeInviteConfirm Instantiate(FriendBase parent)
    {
        GameObject obj = new GameObject("ProposeInviteConfirm");
        obj.transform.parent = parent.transform;
        obj.AddComponent<ProposeInviteConfirm>();
        obj.GetComponent<ProposeInviteConfirm>().Init(parent);

        return obj.GetComponent<ProposeInviteConfirm>();
    }

    public void Init(myHomeBase parent)
    {
        // 親登録
        parentBase = parent;

        // 変数初期化
        consMoveY = 100.0f;

        // Converts the fraction to screen units, e.g. 0.47535 times a width of 1000 gives about
        // 475.35.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;		// ポップゲーム背景のスケーリング
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        // 配列初期化
        popBGs = new List<GameObject>();

        // データ更新
        AppGameData gameData = AppFunc.Instance().getGameData();

        // 初期化時無効
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Mirror of the home-base Init; keep both in step when changing either.
    /// </summary>
    public void Init(FriendBase parent)
    {
        // 親登録
        parentFriendBase = parent;

        // 変数初期化
        consMoveY = 100.0f;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;		// ポップゲーム背景のスケーリング
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        // 配列初期化
        popBGs = new List<GameObject>();

        // データ更新
        AppGameData gameData = AppFunc.Instance().getGameData();

        // 初期化時無効
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases generated assets, then runs the deactivate path of setActive, which also re-enables
    /// the parent's short menu.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }


    /// <summary>
    /// Deactivating destroys everything InitView built, so each activation rebuilds the view from
    /// scratch. Activating builds the view, unloads unused resources, clears the loading indicator
    /// and disables the parent's short menu while the popup is up.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        // 非表示のためデータ初期化
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);

            Destroy(GUI);

            // 幕であの削除は効かないのでここで破棄
            Destroy(CurtainDefault3D);

            // Only the parent that was registered has its short menu restored.
            if (parentBase)
            {
                parentBase.shortMenu.shortMenuActive(true, false);
            }
            else if (parentFriendBase)
            {
                parentFriendBase.shortMenu.shortMenuActive(true, false);
            }
        }
        else
        {
            InitView();
            // Runs after InitView has cleared texBase, so the source textures now packed into
            // texMain can be unloaded.
            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            if (parentBase)
            {
                parentBase.shortMenu.shortMenuActive(false, false);
            }
            else if (parentFriendBase)
            {
                parentFriendBase.shortMenu.shortMenuActive(false, false);
            }
        }
    }

    /// <summary>
    /// Packs the images into one atlas, then builds the window, curtain, four texts and two buttons
    /// under a new GUI object, placing each relative to parentPopBG. It runs on every activation
    /// and relies on setActive(false) having destroyed the previous GUI.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userdata = AppFunc.Instance().getUserData();

        // Shared delegate holders passed to every GUI3D object below; the button callbacks are
        // filled in just before the buttons are made.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textAction = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> action = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 rePos = new Vector3(0, 0, 0);
        string str = string.Empty;

        // GUIグループを配下に作る
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        // 画像の設定
        textureImagePaths = new string[]{
			"Image/null",

			"Image/black_alpha",			// 黒色借り画像

			"Image/GUI/Button/button_022_0",// Yes
			"Image/GUI/Button/button_022_1",

			"Image/GUI/Button/button_023_0",// NO
			"Image/GUI/Button/button_023_1",
		};

        // Loads each path in order so texBase[i] matches textureImagePaths[i]; the cast expects
        // each resource to be a Texture2D.
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        // Packs all images into one atlas with 1 pixel padding and a 4096 pixel maximum, returning
        // one UV rect per input and keeping the atlas readable.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        // ex.背景デプステスト可
        baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1,1,1,1);

        // 画像をパックしたら使うアドレスはいらない
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            // メモリ解放
            texBase[i] = null;
        }

        // Forces a collection right after the source texture references are cleared.
        System.GC.Collect();

        #region ポップ作成
        AppTextureData textureData = AppFunc.Instance().getTextureData();

        // Material for the nine-slice window, destroyed alongside parentPopBG on deactivation.
        matPopBG = CommonFunc.Instance().createMaterial(1);
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"],
            popBGWidth, popBGHeight, 0, 1.0f, popBGs, textureData.popRcUvs["window_008"],
            parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, action);

        // The point (0.5, 0.5) at depth 5 is passed to setGUI3DPosition to get the window's world
        // position.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

        Rect[] goRectUVS;

        // 空のポップ
        goRectUVS = new Rect[1];		// 画像数
        int[] nullBgIndex = new int[1];
        // nullBgIndex holds 0, selecting the UV rect of the first packed image; the returned array
        // replaces the one allocated above.
        goRectUVS = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nullBgIndex);

        nullpopBG = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0, 0, 5.0f),
            goRectUVS,
            textureImagePaths[nullBgIndex[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            action,
            GUIDefine.GUIAnchor.MiddleCenter,
            false, -1);

        nullpopBG.transform.parent = GUI.transform;
        // Replaces baseMaterial with the material the placeholder's renderer uses; the curtain and
        // buttons below reuse it and setActive(false) destroys it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        nullpopBG.SetActive(false);

        // 黒幕の設定
        goRectUVS = new Rect[1];		// 画像数
        // Index 1 selects the second packed image for the curtain.
        int[] defaltIndex = new int[1] { 1 };
        goRectUVS = CommonFunc.Instance().getGUI3DRectArray(rectUVs, defaltIndex);

        CurtainDefault3D = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0, 0, 0),	// キャラ部屋では幕消し処理
            goRectUVS,
            textureImagePaths[defaltIndex[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            action,
            GUIDefine.GUIAnchor.MiddleCenter,
            false, -1);
        // Moves the curtain to the window's depth plus 0.00001 so it sits just past the window
        // along z.
        CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
        // Scales the curtain to the size returned by getScreenCurtain.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);

        //ポップテキスト
        rePos = new Vector3(0, 0, 0);
        str = "−プロポーズキャンセル確認−";

        // This text's renderer material becomes baseTextMaterial, which the other three texts
        // reuse.
        title = GUI3DTextBase.Instantiate(0, str,
            rePos, 
            TextAnchor.MiddleCenter, TextAlignment.Center,
            60,
            Color.black, textAction, null);

        title.transform.position = parentPopBG.transform.position;
        // Each text and button is placed the same way: start at the window centre, move to its
        // lower-left corner and 0.0001 toward negative z, then move by a fraction of the window
        // size.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        float setPosPattingX = popBGWidth * 0.50f;
        // Title at half the width and 90% of the height; e.g. a 475 by 673 window puts it about
        // 237.5 right and 605.7 up from the corner.
        float setPosPattingY = popBGHeight * 0.90f;

        title.transform.Translate(
            new Vector3(setPosPattingX,
                        setPosPattingY,
                        0.0f));

        // Layer 2 is Unity's built-in Ignore Raycast layer, so this text does not catch pointer
        // input.
        title.layer = 2;
        title.transform.parent = GUI.transform;
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // ○○さんの名前
        rePos = new Vector3(0, 0, 0);
        int textSize = 52;
        // Placeholder replaced by the user's name in setInfo.
        str = "○○○○○○○○";

        nameObj = GUI3DTextBase.Instantiate(0, str,
            rePos,
            TextAnchor.MiddleCenter, TextAlignment.Center,
            textSize, 
            Color.red, textAction, baseTextMaterial);

        nameObj.transform.position = parentPopBG.transform.position;
        nameObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        setPosPattingX = popBGWidth * 0.50f;
        // Name at 70% of the height, below the title.
        setPosPattingY = popBGHeight * 0.70f;

        nameObj.transform.Translate(
            new Vector3(setPosPattingX,
                        setPosPattingY,
                        0.0f));

        nameObj.layer = 2;
        nameObj.transform.parent = GUI.transform;

        // プロポーズの時間
        rePos = new Vector3(0, 0, 0);
        textSize = 52;
        // Initial text only; setLimitTime overwrites it every frame from Update.
        str = "※返事待ち:2014/12/25まで";

        timeText = GUI3DTextBase.Instantiate(0, str,
            rePos,
            TextAnchor.MiddleCenter, TextAlignment.Center,
            textSize, 
            Color.red, textAction, baseTextMaterial);

        timeText.transform.position = parentPopBG.transform.position;
        timeText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        setPosPattingX = popBGWidth * 0.50f;
        // Countdown at mid height.
        setPosPattingY = popBGHeight * 0.50f;

        timeText.transform.Translate(
            new Vector3(setPosPattingX,
                        setPosPattingY,
                        0.0f));

        timeText.layer = 2;
        timeText.transform.parent = GUI.transform;

        ///////////////////////////////////
        // 説明
        rePos = new Vector3(0, 0, 0);
        textSize=52;
        str="プロポーズをキャンセルしますか？";

        explainObj = GUI3DTextBase.Instantiate(0, str,
            rePos,
            TextAnchor.MiddleCenter, TextAlignment.Center,
            textSize,
            Color.black, textAction, baseTextMaterial);

        explainObj.transform.position = parentPopBG.transform.position;
        explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        setPosPattingX = popBGWidth * 0.50f;
        // Question at 35% of the height, above the buttons at 15%.
        setPosPattingY = popBGHeight * 0.35f;

        explainObj.transform.Translate(
            new Vector3(setPosPattingX,
                        setPosPattingY,
                        0.0f));

        explainObj.layer = 2;
        explainObj.transform.parent = GUI.transform;
        #endregion

        // Press sets texture 1 and release or exit set texture 0 on whichever button fires them.
        action.onDown = OnBtnDown;
        action.onUp = OnBtnUp;
        action.onExit = OnBtnExit;

        // Yes btn
        action.onUpAsButton = OnYes;

        goRectUVS = new Rect[2];		// 画像数
        int[] tmpYesBtn = new int[2] { 2, 3 };
        // Indices 2 and 3 give the Yes button its normal and pressed images.
        goRectUVS = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpYesBtn);

        // action.onUpAsButton is OnYes at this call and is changed to OnNo just before the No
        // button is created.
        yesBtn = GUI3DTextureBase.Instantiate(
            0,
            rePos,
            goRectUVS,
            textureImagePaths[tmpYesBtn[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            action,
            GUIDefine.GUIAnchor.MiddleCenter,
            false, -1);

        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        // Yes goes at 75% of the width and No at 25%, both at 15% of the height.
        setPosPattingX = popBGWidth * 0.75f;
        setPosPattingY = popBGHeight * 0.15f;

        yesBtn.transform.Translate(
            new Vector3(setPosPattingX,
                        setPosPattingY,
                        0.0f));

        yesBtn.transform.parent = GUI.transform;

        // NO btn
        action.onUpAsButton = OnNo;

        goRectUVS = new Rect[2];		// 画像数
        int[] tmpNoBtn = new int[2] { 4, 5 };
        goRectUVS = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpNoBtn);

        noBtn = GUI3DTextureBase.Instantiate(
            0,
            rePos,
            goRectUVS,
            textureImagePaths[tmpNoBtn[0]],
            baseMaterial,
            gameData.m_ScaleGUI,
            action,
            GUIDefine.GUIAnchor.MiddleCenter,
            false, -1);

        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

        setPosPattingX = popBGWidth * 0.25f;
        setPosPattingY = popBGHeight * 0.15f;

        noBtn.transform.Translate(
            new Vector3(setPosPattingX,
                        setPosPattingY,
                        0.0f));

        noBtn.transform.parent = GUI.transform;

        // Half the window height plus the screen height, negated; e.g. a 673 window and a 1136
        // screen give -904.5, so the panel starts below the bottom edge.
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// Needs InitView to have run, since it writes into nameObj and timeText. Stores the user,
    /// whose id OnYes sends, and the deadline string Update keeps re-rendering.
    /// </summary>
    public void setInfo(UserStatus user, string rimitTime)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        string str = string.Empty;

        this.user = user;

        str = user.name;
        nameObj.GetComponent<GUI3DTextBase>().ChangeText(str);

        this.limitTime = rimitTime;

        CommonFunc.Instance().debugLog(rimitTime);
        setLimitTime(rimitTime);
    }

    /// <summary>
    /// Resets the button image, then asks the server to cancel the proposal to the stored user; the
    /// popup stays up until getRequestFriendInviteCancel handles the reply.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("cancel");
        int tag = 0;
        gui.ChangeTexture(tag);

        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userdata = AppFunc.Instance().getUserData();

        // Yesなら申請取り消し通信へ
        CommonFunc.Instance().debugLog("OnYes");
        System.Collections.Hashtable hash = new System.Collections.Hashtable ();
		// tuid carries the target user's id as a string, so setInfo must have set user.
		hash.Add ("tuid", user.id.ToString ());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("friend.cancel_proposal", hash,
		                                                      new System.Action<ApiRequest.Result>(getRequestFriendInviteCancel), false);
    }

    /// <summary>
    /// Only starts the hide slide; Update tears the view down once the panel leaves the screen.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        int tag = 0;
        gui.ChangeTexture(tag);

        // 下にさげる
        Hide();
    }

    public void OnBtnDown(GUI3DTextureBase gui)
    {
        int tag = 1;
        gui.ChangeTexture(tag);
    }

    public void OnBtnUp(GUI3DTextureBase gui)
    {
        int tag = 0;
        gui.ChangeTexture(tag);
    }

    public void OnBtnExit(GUI3DTextureBase gui)
    {
        int tag = 0;
        gui.ChangeTexture(tag);
    }

    /// <summary>
    /// Expects the object at the origin: shows the curtain, drops the panel by initPosY, activates
    /// it and starts an upward slide of consMoveY per frame.
    /// </summary>
    public void Rise()
    {
        CurtainDefault3D.SetActive(true);
        SetInitPosition();

        this.gameObject.SetActive(true);

        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// If the panel is still rising (moveY positive), switches to a downward step of -consMoveY
    /// times the GUI rect height times 5; otherwise keeps the downward step Update set when the
    /// rise finished.
    /// </summary>
    public void Hide()
    {
        if (this.moveY > 0)
        {
            this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }

    /// <summary>
    /// Relative move, so the panel ends initPosY below wherever it currently is.
    /// </summary>
    public void SetInitPosition()
    {
        gameObject.transform.Translate(0, initPosY, 0);
    }

    /// <summary>
    /// Formats the time left until limitTime as hours and minutes, showing zero for an empty or
    /// already passed deadline.
    /// </summary>
    public void setLimitTime(string limitTime)
    {
        string str = "返答期限 ";

        if (limitTime != string.Empty)
        {
            System.DateTime d = System.DateTime.Now;
            int unixTime = CommonFunc.Instance().getUnixTime(d.Year,
                d.Month, d.Day, d.Hour, d.Minute, d.Second);

            // The first six returned fields are used as year, month, day, hour, minute and second.
            int[] times = CommonFunc.Instance().splitDateTime(limitTime, false);
            int gameTime = CommonFunc.Instance().getUnixTime(
                times[0], times[1], times[2], times[3], times[4], times[5]);

            // マイナス算にならないようにチェック
            if (unixTime <= gameTime)
            {
                // Example: 9000 seconds left gives 2 hours, leaving 1800 seconds, then 30 minutes;
                // leftover seconds are dropped.
                int oct = gameTime - unixTime;

                int hour = (int)(oct / (float)(60 * 60));
                // d2 pads to two digits but does not cap, so 120 hours shows as 120.
                str += hour.ToString("d2") + "時間";
                oct = oct - (hour * (60 * 60));

                oct /= 60;
                str += oct.ToString("d2") + "分";
            }
            else
            {
                str += "00時間00分";
            }
        }
        else
        {
            str += "00時間00分";
        }

        timeText.GetComponent<GUI3DTextBase>().ChangeText(str);
    }

    // Update is called once per frame
    void Update()
    {
        // 残り時間
        setLimitTime(limitTime);

        // The countdown above is refreshed every frame; while animating, the panel moves by moveY
        // and each direction case checks whether it has arrived.
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            gameObject.transform.Translate(0, moveY, 0);

            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0)
                    {
                        // Once above y 0, snaps to the origin and primes moveY with the downward
                        // step Hide relies on.
                        if (gameObject.transform.position.y > 0)
                        {
                            gameObject.transform.position = new Vector3(0, 0, 0);
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;	// NGUI配置の都合・・・

                            isAnime = false;
                        }
                    }
                    break;

                case -1:
                    // Off screen: clears the indicator, restores the upward step for the next
                    // Rise, destroys the built view through setActive(false) and leaves the object
                    // inactive at the origin.
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = consMoveY * gameData.m_screenGUIRect.height;		// NGUI配置の都合・・・

                        isAnime = false;

                        // 幕が見えたままなので消す
                        CurtainDefault3D.SetActive(false);

                        setActive(false);

                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;

                default:
                    break;
            }
        }
    }

    // プロポーズ確認
    public void getRequestFriendInviteCancel(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestFriendInviteCancel");

        // Stops here when serverRequestState reports the request itself failed.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

        // Code 0 is success; codes 1 to 3 map to specific error texts below.
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            IDictionary responseDic = (IDictionary)MiniJSON.Json.Deserialize(result.text);

            // データロード、サーバオブジェクトを消す。
            AppManager.GetAppManager().loadAndServerObjActive(false);

            CommonFunc.Instance().debugLog("RequestFriendInviteCancel ok");

            AppGameData gameData = AppFunc.Instance().getGameData();
            AppUserData userdata = AppFunc.Instance().getUserData();

            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            // Starts the hide slide; teardown happens in Update once the panel is off screen.
            Hide();

            // Resets the stored proposal kind to Member in the shared game data.
            gameData.setProposeKind(ProposeKind.Member);

            // OK ボタン選択
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("プロポーズを取り下げました");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            // Shows the message window at the Yes button's depth.
            AppManager.GetAppManager().miniMesWnd.Rise(this.yesBtn.transform.position.z);

            // A friend parent resets its scene; a home parent returns its profile to the SetUser
            // scene.
            if (parentFriendBase != null)
            {
                parentFriendBase.ResetKindScene();
            }
            else if (parentBase != null)
            {
                parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
            }
        }
        else
        {
            // On error, the request state is cleared and an error window is shown whose button
            // closes both windows and returns to the parent screen.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseAction;
            mouseAction = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            // エラーダイアログ
            string err = string.Empty;
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
            {
                case 1:
                    err = "相手と結婚済みです";
                    break;

                case 2:
                    err = "すでにプロポーズが拒否されています";
                    break;

                case 3:
                    err = "プロポーズしていません";
                    break;

                default:
                    err = "プロポーズ申請取り消し確認のエラーが発生しました";
                    break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(err);
            // For a friend parent this reloads the Friend scene rather than resetting it in place.
            mouseAction.onUpAsButton = g => {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                this.Hide();

                if (parentBase != null)
                {
                    parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
                }
                else if (parentFriendBase != null)
                {
                    CommonFunc.Instance().changeScene("Friend", true, true);
                }
            };

            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseAction);
            // OK ボタン選択
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
