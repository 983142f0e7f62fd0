/*
 * A pop-up that asks the player to accept a divorce request, shows the time left before it takes
 * effect, and sends the acceptance to the server. Instantiate and Init create an inactive object.
 * setActive(true) builds the widgets through InitView, and setActive(false) destroys them again.
 * Rise and Hide set a direction and speed that Update uses to slide the whole object up from below
 * the screen or back down. Update also redraws the countdown every frame from limitTime, which
 * setInfo stores. A successful reply hides the pop-up and changes scene. A failed reply opens the
 * shared error window, whose button leads into the no-button action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DivorceInviteRequest : MonoBehaviour
{
    protected GameObject _GUI;
    protected GameObject _yesBtn, _noBtn;
    protected GameObject _explainObj, _title;
    protected GameObject _nameObj, _timeText;
    protected GameObject _curtainDefault3D;

    public GameObject nullpopBG;
    public List<GameObject> popBGs;


    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// The width and height start as fractions of the screen. Init multiplies them in place by
    /// m_screenRect, so Init must run only once per instance.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;

    /// <summary>
    /// These fields hold the atlas built in InitView. Each index of textureImagePaths matches the
    /// same index in rectUVs, and widgets select their images through those indices.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    public bool farmFlag;
    /// <summary>
    /// The deadline string saved by setInfo. Update passes it to setLimitTime on every frame.
    /// </summary>
    public string limitTime;

    public GameObject GUI { get { return _GUI; } }
    public GameObject yesBtn { get { return _yesBtn; } }
    public GameObject noBtn { get { return _noBtn; } }
    public GameObject explainObj { get { return _explainObj; } }
    public GameObject title { get { return _title; } }
    public GameObject nameObj { get { return _nameObj; } }
    public GameObject timeText { get { return _timeText; } }

    public UserStatus user;
    public UserWearAvatar avatar;

    /// <summary>
    /// Animation state. _dirAnime is 1 while rising and -1 while hiding, and _moveY is the distance
    /// added to y on each frame while _isAnime is set.
    /// </summary>
    bool _isAnime = false;
    int _dirAnime = 0;
    public GameObject CurtainDefault3D { get { return _curtainDefault3D; } }

    float _moveY = 0.0f;
    float _initPosY = 0.0f;

    public bool isAnime { get { return _isAnime; } }
    public int dirAnime { get { return _dirAnime; } }
    public float moveY { get { return _moveY; } }
    public float initPosY { get { return _initPosY; } }

    /// <summary>
    /// The base slide speed, set to 100 in Init. Rise uses it as is, and Hide and Update scale it
    /// by m_screenGUIRect.height.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;

    /// <summary>
    /// Adds the component to a new GameObject and calls Init on it. The returned object is
    /// therefore inactive, and no widgets exist until setActive(true) is called.
    /// </summary>
    public static DivorceInviteRequest Instantiate()
    {
        GameObject go = new GameObject("DivorceInviteRequest");
        go.AddComponent<DivorceInviteRequest>();
        go.GetComponent<DivorceInviteRequest>().Init();
        return go.GetComponent<DivorceInviteRequest>();
    }

    public void Init()
    {
        consMoveY = 100.0f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        // Deactivating here keeps Update from running before InitView has created timeText and the
        // other widgets.
        gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }

    /// <summary>
    /// true builds the whole view and hides the short menu. false destroys the generated textures,
    /// materials and GUI tree and shows the short menu again, so each activation rebuilds
    /// everything from scratch.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);


            GameObject shortMenuMain = GameObject.Find("ShortMenuMain");
            if (shortMenuMain != null)
            {
                shortMenuMain.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
            }
        }
        else
        {
            InitView();
            // InitView has just dropped its references to the source textures, so unloading unused
            // assets can free them.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            GameObject shortMenuMain = GameObject.Find("ShortMenuMain");
            if (shortMenuMain != null)
            {
                shortMenuMain.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
            }
        }
    }

    /// <summary>
    /// Builds every widget under a fresh "GUI" child. Each text and button is placed by the same
    /// pattern: start at the centre of the popup, move to its bottom-left corner, then move by
    /// fractions of the popup width and height.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> ontextbtn;
        ontextbtn = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onbtn;
        onbtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        int fontsize;

        Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
        string txt;

        _GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        //背景
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;
        //UVアトラス用意
        textureImagePaths = new string[] {
                                                "Image/null"
                                               ,"Image/black_alpha"
                                               ,"Image/GUI/Button/button_022_0"
                                               ,"Image/GUI/Button/button_022_1"
                                               ,"Image/GUI/Button/button_023_0"
                                               ,"Image/GUI/Button/button_023_1"
                                               ,"Image/GUI/Button/button_031_0"
                                               ,"Image/GUI/Button/button_031_1"
                                        };

        // All eight images are packed into one texture so that every texture widget can share
        // baseMaterial. rectUVs comes back in the same order as textureImagePaths, with 1 pixel of
        // padding and at most 4096 pixels per side.
        texBase = new Texture2D[textureImagePaths.Length];

        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);


        // The source textures are no longer needed once they are packed, so the references are
        // cleared before the collection.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }

        System.GC.Collect();
        AppTextureData TexData = AppFunc.Instance().getTextureData();

        //親画像
        {
            matPopBG = CommonFunc.Instance().createMaterial(1.0f);

            // The nine-slice window is built under parentPopBG at the scaled popup size. Its
            // pieces are appended to popBGs.
            CommonFunc.Instance().setNinePlanePopWindow(TexData.popPath["window_008"], TexData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1.00f, popBGs,
                                                            TexData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onbtn);

            parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 1.0f));
            Rect[] cRect = new Rect[1];
            int[] cNum = new int[1];
            // cNum is left at its default { 0 }, so this widget uses the first atlas entry.
            cRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cNum);
            nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 1.0f), cRect,textureImagePaths[cNum[0]], baseMaterial, gameData.m_ScaleGUI, onbtn, GUIDefine.GUIAnchor.MiddleCenter);
            nullpopBG.transform.parent = GUI.transform;
            // The popup is pushed to z = -5. The curtain and the child widgets are later
            // positioned relative to that depth.
            parentPopBG.transform.position = new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, -5.0f);
            // baseMaterial is replaced by the material the created widget's renderer actually
            // holds. Later widgets and the cleanup in setActive therefore work with that one.
            baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            nullpopBG.SetActive(false);
        }

        {   //フェードカーテン

            Rect[] cRect = new Rect[1];
            // Index 1 selects the second atlas image as the fade curtain.
            int[] cNum = new int[1] { 1 };

            cRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cNum);
            _curtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), cRect,
                                                                  textureImagePaths[cNum[0]], baseMaterial, gameData.m_ScaleGUI, onbtn, GUIDefine.GUIAnchor.MiddleCenter);
            // The curtain's offset is the popup's z plus 0.00001, so the curtain sits just past
            // the popup on z and the two never share a depth.
            CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
            CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
            CurtainDefault3D.SetActive(false);
            CurtainDefault3D.layer = 10;    

        }


        fontsize = 60;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        txt = "−離婚承認確認−";
        // The title is created with a null material. Its resulting material is captured below as
        // baseTextMaterial and reused by the other three texts.
        _title = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize,
                                            Color.black, ontextbtn, null);

        title.transform.position = parentPopBG.transform.position;
        // Worked example: with a popup 800 units high, the first move reaches the bottom edge. The
        // second move lifts the title by 0.92 × 800 = 736, leaving it 64 below the top. The
        // -0.0001 on z keeps it in front of the background.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        float ax = popBGWidth * 0.5f;
        float ay = popBGHeight * 0.92f;
        title.transform.Translate(new Vector3(ax, ay, 0.0f));

        title.transform.parent = GUI.transform;
        title.layer = 2;
        // Collision is turned off on each text so that only the two buttons take pointer input.
        title.GetComponent<MeshCollider>().enabled = false;
        title.layer = 10;

        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        fontsize = 52;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        txt = "離婚申請をされています";
        // Placeholder text. setInfo replaces it with the partner's name when one is known.
        _nameObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize,
                                            Color.black, ontextbtn, baseTextMaterial);

        nameObj.transform.position = parentPopBG.transform.position;
        nameObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        ax = popBGWidth * 0.5f;
        ay = popBGHeight * 0.7f;
        nameObj.transform.Translate(new Vector3(ax, ay, 0.0f));
        nameObj.layer = 2;
        nameObj.transform.parent = GUI.transform;
        nameObj.GetComponent<MeshCollider>().enabled = false;
        nameObj.layer = 10;

        fontsize = 52;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        txt = "※返事待ち:2014/12/25まで";
        // The value passed in here is overwritten by setLimitTime on the first Update.
        _timeText = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize,
                                            Color.red, ontextbtn, baseTextMaterial);

        timeText.transform.position = parentPopBG.transform.position;
        timeText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        ax = popBGWidth * 0.5f;
        ay = popBGHeight * 0.55f;
        timeText.transform.Translate(new Vector3(ax, ay, 0.0f));
        timeText.layer = 2;
        timeText.transform.parent = GUI.transform;
        timeText.GetComponent<MeshCollider>().enabled = false;
        timeText.layer = 10;

        fontsize = 46;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        txt = "離婚申請を承認しますか？";
        _explainObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontsize,
                                            Color.black, ontextbtn, baseTextMaterial);

        explainObj.transform.position = parentPopBG.transform.position;
        explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        ax = popBGWidth * 0.5f;
        ay = popBGHeight * 0.35f;
        explainObj.transform.Translate(new Vector3(ax, ay, 0.0f));
        explainObj.layer = 2;
        explainObj.transform.parent = GUI.transform;
        explainObj.GetComponent<MeshCollider>().enabled = false;
        explainObj.layer = 10;

        

        // One delegate object supplies press feedback to both buttons. Frame 1 shows while the
        // button is held, and frame 0 shows on release or exit.
        onbtn.onDown = OnBtnDown;
        onbtn.onUp = OnBtnUp;
        onbtn.onExit = OnBtnExit;
        {
            onbtn.onUpAsButton = OnYes;
            Rect[] cRect = new Rect[2];
            // The two rects are the normal and pressed images, so ChangeTexture(0) and
            // ChangeTexture(1) switch between them.
            int[] cNum = new int[2] { 2, 3 };
            cRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cNum);
            // pos is still the zero vector left from the text setup. The real position is set by
            // the moves that follow.
            _yesBtn = GUI3DTextureBase.Instantiate(0, pos, cRect, textureImagePaths[cNum[0]], baseMaterial, gameData.m_ScaleGUI, onbtn, GUIDefine.GUIAnchor.MiddleCenter);
            yesBtn.transform.position = parentPopBG.transform.position;
            yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
            ax = popBGWidth * 0.75f;
            ay = popBGHeight * 0.15f;
            yesBtn.transform.Translate(new Vector3(ax, ay, 0.0f));
            yesBtn.transform.parent = GUI.transform;
            yesBtn.layer = 10;
        }
        //noBtn
        {
            // The no button gets no release action here. A caller installs one with
            // ChangeNoBtnFunc, and OnNo later invokes it.
            onbtn.onUpAsButton = null;

            Rect[] cRect = new Rect[2];
            int[] cNum = new int[2] { 4, 5 };

            cRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cNum);
            _noBtn = GUI3DTextureBase.Instantiate(0, pos, cRect, textureImagePaths[cNum[0]], baseMaterial, gameData.m_ScaleGUI, onbtn, GUIDefine.GUIAnchor.MiddleCenter);
            noBtn.transform.position = parentPopBG.transform.position;
            noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
            ax = popBGWidth * 0.25f;
            ay = popBGHeight * 0.15f;
            noBtn.transform.Translate(new Vector3(ax, ay, 0.0f));
            noBtn.transform.parent = GUI.transform;
            noBtn.layer = 10;
        }

        // This is the y offset that puts the object below the screen. Worked example: with
        // popBGHeight 600 and m_screen_height 1000, the value is -(600 + 1000) / 2 = -800.
        _initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// Shows the partner's name when it is neither null nor empty. It also stores the deadline so
    /// Update keeps the countdown current.
    /// </summary>
    public void setInfo(string rimitTime)
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        string partnerName = userData.m_user.partnerName;
        if (partnerName != string.Empty && partnerName != null)
        {
            nameObj.GetComponent<GUI3DTextBase>().ChangeText(partnerName);
        }

        limitTime = rimitTime;
        setLimitTime(rimitTime);
    }

    public void OnYes(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        gui.ChangeTexture(0);
        Hashtable data = new Hashtable();
        // The request carries an empty table. The reply is handled by getRequestAcceptDivorce.
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.accept_divorce", data, getRequestAcceptDivorce);
    }

    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        // Forwards to whatever release action is currently installed on the no button, passing
        // along the button that was pressed.
        noBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
    }

    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
         noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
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
    //下から表示
    public void Rise()
    {
        CurtainDefault3D.SetActive(true);
        SetInitPosition();
        gameObject.SetActive(true);
        _dirAnime = 1;
        _isAnime = true;
        _moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }
    //下に消える
    public void Hide()
    {
        // Hide always sets the direction to -1 but replaces the speed only if it is still
        // positive. After a finished rise, Update has already set the downward speed.
        if (_moveY > 0.0f)
        {
            _moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
        }
        _dirAnime = -1;
        _isAnime = true;
    }
    //初期位置に
    public void SetInitPosition()
    {
        // Translate is relative, so this is correct only when the object starts at the origin.
        // Update resets the position to the origin at the end of each hide.
        gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }

    /// <summary>
    /// Formats the time remaining as two-digit hours and minutes. An empty or past deadline shows
    /// zeros. Worked example: 9000 seconds left gives hour = 2, leaving 9000 - 7200 = 1800 seconds,
    /// which is 30 minutes, so the text is 02 hours 30 minutes. Hours above 99 print with more than
    /// two digits.
    /// </summary>
    public void setLimitTime(string limitTime)
    {
        string txt="離婚成立まで";
        if (limitTime != string.Empty)
        {
            DateTime nowTime = DateTime.Now;
            // The current time is taken from the device clock through DateTime.Now, not from the
            // server.
            int serverUnixTime = CommonFunc.Instance().getUnixTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, nowTime.Minute, nowTime.Second);

            int[] limitDatetime = CommonFunc.Instance().splitDateTime(limitTime, false);
            int limitUnixTime = CommonFunc.Instance().getUnixTime(limitDatetime[0], limitDatetime[1], limitDatetime[2], limitDatetime[3], limitDatetime[4], limitDatetime[5]);

            if (serverUnixTime <= limitUnixTime) {
                int diffTime = limitUnixTime - serverUnixTime;
                int hour = (int)(diffTime / (float)3600);
                txt = txt + hour.ToString("d2") + "時間";
                int hourSec=hour*3600;
                int subHourSec=diffTime-hourSec;
                int minute=subHourSec/60;
                txt = txt + minute.ToString("d2") + "分";
            }
            else {
                txt += "00時間00分";
            }

        }
        else {
            txt += "00時間00分";
        }

        timeText.GetComponent<GUI3DTextBase>().ChangeText(txt);
    }

    private void Update()
    {
        // Runs on every active frame, even when no animation is playing, so the countdown keeps
        // ticking while the pop-up is shown.
        setLimitTime(limitTime);
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();

            gameObject.transform.Translate(0.0f, moveY, 0.0f);

            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0.0f)
                    {
                        // Once the rise passes y = 0, the object snaps to the origin. The speed is
                        // then preset to the downward value that Hide expects.
                        if (gameObject.transform.position.y > 0.0f)
                        {
                            gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                            _moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
                            _isAnime = false;
                        }
                    }
                    break;
                case -1:
                    // At or below the start height the hide is complete. The speed is reset upward
                    // for the next Rise, and setActive(false) tears down the GUI. The position is
                    // then returned to the origin so the next SetInitPosition offsets from there.
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        _moveY = consMoveY * gameData.m_screenGUIRect.height;
                        _isAnime = false;
                        CurtainDefault3D.SetActive(false);
                        setActive(false);
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    break;
            }
        }

    }

    public void getRequestAcceptDivorce(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestAcceptDivorce");
        // When serverRequestState reports failure, this returns without any UI change.
        bool isOK = SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result);
        if (isOK == false)
        {
            return;
        }

        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            IDictionary res = (IDictionary)MiniJSON.Json.Deserialize(result.text);

            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestAcceptDivorce ok");
            AppGameData gameData = AppFunc.Instance().getGameData();
            // On success the pop-up slides away, a message window opens at the yes button's depth,
            // and the scene switches to Friend with the friend-list kind selected.
            Hide();
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("離婚申請を受け入れました");
            AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            gameData.setFriendKind(FriendKind.FriendList);
            CommonFunc.Instance().changeScene("Friend", true, true);
        }
        else
        {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> btn;
            btn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string txt = string.Empty;
            // Codes 1 and 2 get specific messages. Any other code is logged and given a generic
            // error message.
            switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
            {
                case 1:
                    txt = "カップルデータがありません";
                    break;
                case 2:
                    txt = "離婚申請をされていません";
                    break;
                default:
                    CommonFunc.Instance().debugLog("error code" + SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code.ToString());
                    txt = "離婚申請受け入れエラーが発生しました";
                    break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(txt);

            // Closing the error window also runs the no-button path, so the caller's no action
            // handles recovery.
            btn.onUpAsButton = (e) =>
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                OnNo(noBtn.GetComponent<GUI3DTextureBase>());
            };

            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(btn);

            AppManager.GetAppManager().errorWnd.Rise(10.0f);

            
        }

    }
}
