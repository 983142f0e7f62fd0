/*
 * Shows a "remove friend" confirmation popup as a child of either a FriendBase or a myHomeBase,
 * and sends the removal request when the player confirms. Instantiate attaches the component and
 * Init scales the popup size to the screen, leaving the object inactive. setActive(true) rebuilds
 * the whole GUI through InitView; setActive(false) destroys what InitView made and gives the
 * parent's short menu back. Rise and Hide only set the slide state, and Update moves the object a
 * step per frame until it arrives. SetInfo must come before setActive(true), because the
 * explanation text reads the user name while being built, and setActive(true) must come before
 * Rise, which uses the curtain that InitView creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FriendRemove : MonoBehaviour {
    /// <summary>
    /// Only one of the two parent fields is set, depending on which Init overload ran; the code
    /// checks which one is non-null to pick the short menu and the scene to return to.
    /// </summary>
    public FriendBase parentBase{get; private set;}
    public myHomeBase myHomeParentBase{get; private set;}
    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;

    public GameObject GUI{get; private set;}
    public GameObject title{get; private set;}
    public GameObject explain1{get; private set;}
    public GameObject explain2{get; private set;}
    public GameObject nameBG{get; private set;}
    public GameObject yesBtn{get; private set;}
    public GameObject noBtn{get; private set;}

    public GameObject explainObj{get; private set;}

    /// <summary>
    /// Given as fractions of the screen rect; Init multiplies them in place, so with a 1280-wide
    /// screen the width becomes about 608.4.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;

    /// <summary>
    /// isAnime is on while sliding, dirAnime is 1 for rising and -1 for hiding, moveY is the
    /// per-frame step and initPosY is the start position below the screen.
    /// </summary>
    public bool isAnime{get; private set;}
    public int dirAnime{get; private set;}
    public float moveY{get; private set;}
    public float initPosY{get; private set;}
    /// <summary>
    /// Base step for the slide, set to 100 by Init.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;

    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;

    public UserStatus userStatus;

    public GameObject CurtainDefault3D{get; private set;}

    /// <summary>
    /// Creates the child object under the parent, then runs Init at once, so the returned component
    /// is already sized and inactive.
    /// </summary>
    static public FriendRemove Instantiate(FriendBase parent)
    {
        GameObject child = new GameObject("FriendRemove");
        child.transform.parent = parent.transform;
        child.AddComponent<FriendRemove>();
        child.GetComponent<FriendRemove>().Init(parent);
    
        return child.GetComponent<FriendRemove>();
    }

    static public FriendRemove Instantiate(myHomeBase parent)
    {
        GameObject child = new GameObject("FriendRemove");
        child.transform.parent = parent.transform;
        child.AddComponent<FriendRemove>();
        child.GetComponent<FriendRemove>().Init(parent);
    
        return child.GetComponent<FriendRemove>();
    }

    // 初期化
    public void Init(FriendBase parent)
    {
        parentBase = parent;
        consMoveY = 100f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        //複数作られないように
        popBGs = new List<GameObject>();
        //追加
        userStatus = new UserStatus();

        AppGameData gameData = AppFunc.Instance().getGameData();

        // Stays hidden until setActive(true) builds the GUI.
        gameObject.SetActive(false);
    }
    public void Init(myHomeBase parent)
    {
        myHomeParentBase = parent;
        consMoveY = 100f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        //複数作られないように
        popBGs = new List<GameObject>();
        //追加
        userStatus = new UserStatus();

        AppGameData gameData = AppFunc.Instance().getGameData();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Also calls setActive(false), which tears down the GUI objects and re-enables the parent's
    /// short menu.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    // Active
    public void setActive(bool isActive)
    {
        // Turning off destroys every texture, material and GUI object made by InitView. Turning on
        // builds all of them again from scratch each time.
        gameObject.SetActive(isActive);
        if(isActive == false){
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);

            // The short menu is restored here and hidden below while the popup is open.
            if(parentBase){
                parentBase.shortMenu.shortMenuActive(true,false);
            }
            else if(myHomeParentBase){
                myHomeParentBase.shortMenu.shortMenuActive(true,false);
            }
            return;
        }

        //関数内init
        InitView();

        // ロード画像が見えないようにする
        Resources.UnloadUnusedAssets();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        if(parentBase){
            parentBase.shortMenu.shortMenuActive(false,false);
        }
        else if(myHomeParentBase){
            myHomeParentBase.shortMenu.shortMenuActive(false,false);
        }
    }

    /// <summary>
    /// Builds one texture atlas from textureImagePaths and slices every image from it by index.
    /// Each element is placed the same way: start at the popup centre, move to its bottom-left
    /// corner and slightly toward the camera, then offset by a fraction of the popup size.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        // The same texture delegate is handed to every texture element; its handlers are filled in
        // only just before the buttons are made.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseDelegateText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 textPos = new Vector3(0f,0f,0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = gameObject.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        textureImagePaths = new string[]{
            "Image/null","Image/black_alpha",//0 ~ 1
            "Image/GUI/Button/button_022_0","Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0","Image/GUI/Button/button_023_1",
            "Image/GUI/Parts/parts_024"
        };

        //resources -> bytes
        texBase = new Texture2D[textureImagePaths.Length];
        // The index of each path is the index used later in tempindexs: 0 is the transparent
        // image, 1 the curtain, 2 and 3 the yes frames, and 4 and 5 the no frames.
        for(int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        //Create
        texMain = new Texture2D(0,0);
        // PackTextures uses 1 pixel of padding and at most 4096 pixels, and returns one UV rect
        // per input texture in input order, so rectUVs lines up with textureImagePaths.
        rectUVs = texMain.PackTextures(texBase,1,4096,false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1f,1f,1f,1f);

        // Drops the references to the source textures after packing so that the unload and the
        // collection can free them.
        for(int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        //memory release
        System.GC.Collect();

        //Set Back Ground
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1f);
        // Builds the nine-slice window at popBGWidth by popBGHeight, placing its pieces in popBGs
        // under parentPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"],textureData.popTexture["window_008"],
                                                    popBGWidth,popBGHeight,12,1f,popBGs,textureData.popRcUvs["window_008"],
                                                    parentPopBG,gameData.m_ScaleGUI,matPopBG,FilterMode.Bilinear,
                                                    false,onMouseDelegateTexture);
        // Every later element is positioned relative to this centre position.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5f));

        // Transparent Null Button
        Rect[] tempRects = new Rect[1];
        // A new int[1] holds {0}, so this picks the transparent "Image/null" frame.
        int[] tempindexs = new int[1];
        tempRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,tempindexs);
        nullpopBG = GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,5f),tempRects,textureImagePaths[tempindexs[0]],
                                                 baseMaterial,gameData.m_ScaleGUI,onMouseDelegateTexture,
                                                 GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        nullpopBG.transform.parent = GUI.transform;
        // From here on baseMaterial is the material used by the created element, so the other
        // elements share it, and that is the one destroyed on teardown.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        // Curtain Default
        tempRects = new Rect[1];
        tempindexs = new int[] {1};
        tempRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,tempindexs);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,0f),tempRects,textureImagePaths[tempindexs[0]],
                                                        baseMaterial,gameData.m_ScaleGUI,onMouseDelegateTexture,
                                                        GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        // Puts the curtain just past the popup's z and scales it with getScreenCurtain so it lies
        // behind the window.
        CurtainDefault3D.transform.Translate(0f,0f,parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale=CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);

        // Title
        int textSize = 60;
        textPos = new Vector3(0f,0f,0f);
        string strText = "−友達削除−";
        title = GUI3DTextBase.Instantiate(0, strText, textPos, TextAnchor.MiddleCenter, TextAlignment.Center,
                                                    textSize, Color.black,  onMouseDelegateText, null);
        title.transform.position = parentPopBG.transform.position;
        // For the title, this lands at half the width and 92% of the height, centred near the top
        // of the window.
        title.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
        float titleX = popBGWidth * 0.5f;
        float titleY = popBGHeight * 0.92f;
        title.transform.Translate(new Vector3(titleX,titleY,0f));
        title.layer = 12;
        title.GetComponent<MeshCollider>().enabled = false;
        title.transform.parent = GUI.transform;

        // Material
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        textSize = 54;
        textPos = new Vector3(0f,0f,0f);
        // The name is read while the GUI is built, so a later SetInfo does not change text already
        // shown.
        strText = userStatus.name + "さんと\n友達を辞めて、\n友達リストから削除します";
        explain2 = GUI3DTextBase.Instantiate(0, strText, textPos, TextAnchor.UpperCenter, TextAlignment.Center,
                                                    textSize, Color.black,  onMouseDelegateText, baseTextMaterial);
        explain2.transform.position = parentPopBG.transform.position;
        explain2.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
        float exp2X = popBGWidth * 0.5f;
        float exp2Y = popBGHeight * 0.73f;
        explain2.transform.Translate(new Vector3(exp2X,exp2Y,0f));
        explain2.layer = 12;
        explain2.GetComponent<MeshCollider>().enabled = false;
        explain2.transform.parent = GUI.transform;

        // Confirm Text
        textSize = 50;
        textPos = new Vector3(0f,0f,0f);
        strText = "よろしいですか？";
        explainObj = GUI3DTextBase.Instantiate(0, strText, textPos, TextAnchor.UpperCenter, TextAlignment.Center,
                                                    textSize, Color.black,  onMouseDelegateText, baseTextMaterial);
        explainObj.transform.position = parentPopBG.transform.position;
        explainObj.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
        float exp1X = popBGWidth * 0.5f;
        float exp1Y = popBGHeight * 0.35f;
        explainObj.transform.Translate(new Vector3(exp1X,exp1Y,0f));
        explainObj.layer = 12;
        explainObj.GetComponent<MeshCollider>().enabled = false;
        explainObj.transform.parent = GUI.transform;

        // Down shows frame 1 (pressed); up and exit go back to frame 0.
        onMouseDelegateTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        onMouseDelegateTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        onMouseDelegateTexture.onExit= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

        // Yes Button
        onMouseDelegateTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);
        tempRects = new Rect[2];
        tempindexs = new int[] {2,3};
        tempRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,tempindexs);
        yesBtn = GUI3DTextureBase.Instantiate(0,textPos,tempRects,textureImagePaths[tempindexs[0]],
                                                        baseMaterial,gameData.m_ScaleGUI,onMouseDelegateTexture,
                                                        GUIDefine.GUIAnchor.MiddleCenter,false,-1);

        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
        // The yes button sits at 75% of the width and 15% of the height (lower right); the no
        // button uses 25% (lower left).
        float buttonX = popBGWidth * 0.75f;
        float buttonY = popBGHeight * 0.15f;
        yesBtn.layer = 12;
        yesBtn.transform.Translate(new Vector3(buttonX,buttonY,0f));
        yesBtn.transform.parent = GUI.transform;

        // No Button
        onMouseDelegateTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);
        tempRects = new Rect[2];
        tempindexs = new int[] {4,5};
        tempRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,tempindexs);
        noBtn = GUI3DTextureBase.Instantiate(0,textPos,tempRects,textureImagePaths[tempindexs[0]],baseMaterial,
                                                gameData.m_ScaleGUI,onMouseDelegateTexture,
                                                GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
        buttonX = popBGWidth * 0.25f;
        buttonY = popBGHeight * 0.15f;
        noBtn.transform.Translate(new Vector3(buttonX,buttonY,0f));
        noBtn.layer = 12;
        noBtn.transform.parent = GUI.transform;

        // For example, with a popup height of 600 and a screen height of 1000 this gives -800, the
        // start position below the screen.
        initPosY = -(popBGHeight+gameData.m_screen_height)/2f;
    }

    public void SetInfo(UserStatus temp)
    {
        userStatus = temp;
    }

    /// <summary>
    /// Sends "friend.leave" with the user's id as "tuid"; getRequestFriendLeave handles the reply.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnYes");

        Hashtable hashParam = new Hashtable();
        hashParam.Add("tuid",userStatus.id.ToString());
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.leave", hashParam, getRequestFriendLeave, false);
    }
    /// <summary>
    /// Starts the slide down; Update tears the popup down when it gets there.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnNo");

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
    /// Translate is relative, so this relies on the object being at the origin, where Update and
    /// OnDestroy-free teardown leave it, to start exactly at initPosY.
    /// </summary>
    public void Rise()
    {
        CurtainDefault3D.SetActive(true);
        SetInitPosition();
        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        // A positive step, so Update moves the popup up by 100 units each frame.
        moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }
    public void Hide()
    {
        dirAnime = -1;
        isAnime = true;
        // For example, with a GUI rect height of 1 this is -500 per frame.
        moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0f,initPosY,0f);
    }
    /// <summary>
    /// Moves by a fixed step each frame, not scaled by frame time.
    /// </summary>
    void Update()
    {
        if(isAnime){
            AppGameData gameData = AppFunc.Instance().getGameData();
            gameObject.transform.Translate(0f,moveY,0f);
            switch(dirAnime)
            {
                // When rising, once the popup passes y = 0 it snaps to the origin and stops, and
                // moveY is pre-set to the downward step.
                case 1:
                    if(moveY > 0f){
                        if(gameObject.transform.position.y > 0f){
                            gameObject.transform.position = new Vector3(0f,0f,0f);
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }
                    break;
                // When hiding, once it reaches initPosY it stops, calls setActive(false) to
                // destroy the GUI and puts the object back at the origin for the next Rise.
                case -1:
                    if(gameObject.transform.position.y <= initPosY){
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;
                        setActive(false);
                        CurtainDefault3D.SetActive(false);
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0f,0f,0f);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Returns early when serverRequestState rejects the result. A result code of 0 hides the popup
    /// and shows a removal message; any other code opens the error window.
    /// </summary>
    public void getRequestFriendLeave (ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestFriendUserLeave");
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
            IDictionary  resHash = (IDictionary)MiniJSON.Json.Deserialize(result.text);
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestFriendUserLeave ok");
            Hide();
            // The profile is switched off and then on again below with the SetUser scene, after
            // the profile kind is reset to None.
            if(myHomeParentBase){
                myHomeParentBase.myProfile.setActive(false);
            }
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain(userStatus.name + "は友達リストから削除されました");
            // Raises the message window at the z of the yes button.
            AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

            AppGameData gameData = AppFunc.Instance().getGameData();
            AppUserData userData = AppFunc.Instance().getUserData();
            gameData.setFriendUserProfileKind(FriendUserProfileKind.None);

            if(myHomeParentBase){
                myHomeParentBase.myProfile.setActive(true);
                myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
            }
        }
        else{
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            // エラー画面
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string strError = string.Empty;
            // Code 1 means the two users are not friends, code 2 means a spouse cannot be removed,
            // and any other code gives a general removal error.
            switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
            {
                case 1:
                    strError = "相手と友達ではありません";
                break;
                case 2:
                    strError = "配偶者は解除対象にできません";
                break;
                default:
                    strError = "友達解除エラーが発生しました";
                break;
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(strError);
            // Closing the error hides both windows and reloads the scene of whichever parent owns
            // this popup, "Friend" or "myHome".
            onMouseDelegateTexture.onUpAsButton=(GUI3DTextureBase g) =>{
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                if(parentBase != null){
                    CommonFunc.Instance().changeScene("Friend",true,true);
                }
                else if(myHomeParentBase != null){
                    CommonFunc.Instance().changeScene("myHome",true,true);
                }
                return;
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseDelegateTexture);
            // Shows the error window at z 10 with the close handler set just above.
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }
}
