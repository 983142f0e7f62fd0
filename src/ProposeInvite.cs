/*
 * Shows a confirmation popup for proposing to another user, which slides up from below the screen
 * and asks the player to confirm before sending a request to the server. Instantiate attaches the
 * component under either a home base or a friend base, and Init scales the popup size to the
 * screen and hides the object. setActive(true) builds every visual through InitView, setInfo then
 * fills in the target's name, the outfit text and a reply deadline, and Rise starts the slide that
 * Update plays frame by frame. setInfo and Rise use objects that InitView creates, so
 * setActive(true) must come first. Pressing Yes sends "friend.propose", and its callback either
 * starts the parent's engagement show or opens the error window with a message chosen by the
 * result code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ProposeInvite : MonoBehaviour {

	public myHomeBase parentBase{ get; private set; }
    // 婚活ユーザー共用拡張
    public FriendBase parentFriendBase{ get; private set; }
    // 婚活ユーザー用拡張ここまで
	public float popBGWidth = 0.5053500f;
	public float popBGHeight = 0.8729100f;
	/// <summary>
	/// Holds the invisible element built from atlas image 0. Its shared material replaces
	/// baseMaterial for every later element.
	/// </summary>
	public GameObject nullpopBG;
	/// <summary>
	/// Filled by setNinePlanePopWindow with the panels that make up the stretched window frame.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	public bool initCreateFlag = true;
	
	// GUI情報
	public GameObject GUI{ get; private set; }
    public GameObject yesBtn{ get; private set; }
    public GameObject noBtn{ get; private set; }
    public GameObject explainObj{ get; private set; }
    public GameObject explainText{ get; private set; }
    public GameObject title{ get; private set; }
    public GameObject nameObj{ get; private set; }
    public GameObject timeText{ get; private set; }
    	
	/// <summary>
	/// The order of these paths fixes the atlas indices that InitView picks by number. Index 0 is
	/// the null image, 1 is the curtain, 2 and 3 are the yes button's normal and pressed states,
	/// and 4 and 5 are the same for the no button.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Set by PackTextures, so rectUVs[i] is where texBase[i] sits inside texMain.
	/// </summary>
	public Rect[] rectUVs;
	
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	
	// 送信情報
	public UserStatus user;
	public UserWearAvatar avatar;
	
	/// <summary>
	/// While isAnime is true, Update moves the popup by moveY each frame. dirAnime is 1 while
	/// rising and -1 while sinking.
	/// </summary>
	public bool isAnime{ get; private set; }
	public int dirAnime{ get; private set; }
	public float consMoveY;
	public float moveY{ get; private set; }
	/// <summary>
	/// The starting height below the screen, computed at the end of InitView. Rise moves to it and
	/// the sinking animation stops at it.
	/// </summary>
	public float initPosY{ get; private set; }

	// 背景カーテン用
    public GameObject CurtainDefault3D{get; private set;}

	// Use this for initialization
	public static ProposeInvite Instantiate(myHomeBase parent){
		GameObject obj = new GameObject("ProposeInvite");
		obj.transform.parent = parent.transform;
		obj.AddComponent<ProposeInvite>();
		obj.GetComponent<ProposeInvite>().Init(parent);
		return obj.GetComponent<ProposeInvite>();
	}
    // 婚活ユーザー共用拡張
    public static ProposeInvite Instantiate(FriendBase parent){
        GameObject obj = new GameObject("ProposeInvite");
        obj.transform.parent = parent.transform;
        obj.AddComponent<ProposeInvite>();
        obj.GetComponent<ProposeInvite>().Init(parent);
        return obj.GetComponent<ProposeInvite>();
    }
    // 婚活ユーザー用拡張ここまで
	
	public void Init(myHomeBase parent){
		parentBase = parent;
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();
		AppGameData gmData = AppFunc.Instance().getGameData();
		gameObject.SetActive(false);
	}
    public void Init(FriendBase parent){
        parentFriendBase = parent;
        consMoveY = 100.0f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();
        AppGameData gmData = AppFunc.Instance().getGameData();
        gameObject.SetActive(false);
    }
	
	// Destroyされたら
	public void OnDestroy(){
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}

	// 表示切り替え
	public void setActive(bool isActive){
		gameObject.SetActive (isActive);
		if (!isActive) {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG);
			Destroy (GUI);
			Destroy (CurtainDefault3D);
			if ( parentBase ){
				parentBase.shortMenu.shortMenuActive (true,false);
			}
            // 婚活ユーザー共用拡張
            if(parentFriendBase){
                parentFriendBase.shortMenu.shortMenuActive (true,false);
            }
            // 婚活ユーザー用拡張ここまで
		} else {
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			if ( parentBase ){
				parentBase.shortMenu.shortMenuActive (false,false);
			}
			// 婚活ユーザー共用拡張
			if(parentFriendBase){
				parentFriendBase.shortMenu.shortMenuActive (false,false);
			}
			// 婚活ユーザー用拡張ここまで
		}
	}
	/// <summary>
	/// Builds the hierarchy GUI &gt; parentPopBG plus the texts and buttons. Every element is laid
	/// out relative to the window's position, and all elements share one packed texture atlas.
	/// </summary>
	public void InitView(){
		float w;
		float h;

		AppGameData gmData = AppFunc.Instance().getGameData();
		AppUserData usrData = AppFunc.Instance().getUserData();

		// マウスデリゲート登録
		GUIDefine.OnMouseDelegate<GUI3DTextBase> guiText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		// ベースGUIの作成

		Vector3 posUI = new Vector3(0.0f,0.0f,0.0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		textureImagePaths = new string[]{"Image/null",
										 "Image/black_alpha",
										 "Image/GUI/Button/button_022_0",
										 "Image/GUI/Button/button_022_1",
										 "Image/GUI/Button/button_023_0",
										 "Image/GUI/Button/button_023_1",
										 };
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// Packs the six images into texMain with 1-pixel padding and a 4096 maximum size. The
		// false argument keeps the result readable.
		rectUVs = texMain.PackTextures(texBase, 1, 4096,false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f,1.0f);

		// Drops the references to the source images once they are packed. The copies inside
		// texMain are what the elements draw.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData txData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(txData.popPath["window_008"],txData.popTexture["window_008"],popBGWidth,
                                                    popBGHeight, 0, 1.0f,popBGs,
		                                            txData.popRcUvs["window_008"],parentPopBG, gmData.m_ScaleGUI,
                                                    matPopBG,FilterMode.Bilinear,false,guiTexture);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));


		Rect[] rcTmp;
		int[] number;

		// ナルポップ用
		rcTmp = new Rect[1];
		number = new int[1];
		rcTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, number);
		nullpopBG = GUI3DTextureBase.Instantiate(0,new Vector3(0.0f,0.0f,5.0f),rcTmp,
		                                         textureImagePaths[number[0]], baseMaterial, gmData.m_ScaleGUI, 
		                                         guiTexture, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		nullpopBG.transform.parent = GUI.transform;
		// Later elements take this shared material, and setActive(false) destroys it along with
		// the rest.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rcTmp = new Rect[1];
		number = new int[]{1};
		rcTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, number);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,new Vector3(0.0f,0.0f,0.0f),rcTmp,
		                                                textureImagePaths[number[0]], baseMaterial, gmData.m_ScaleGUI, 
		                                                guiTexture, GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		// Shifts the full-screen curtain by a tiny z offset from the window so the two never share
		// the same depth.
		CurtainDefault3D.transform.Translate(0.0f,0.0f,parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);


		// タイトル
		int sz = 60;
		posUI = new Vector3(0.0f,0.0f,0.0f);
		string b = "−プロポーズ申請−";
		title = GUI3DTextBase.Instantiate(0, b, posUI, TextAnchor.MiddleCenter, TextAlignment.Center, sz, Color.black, guiText, null);
		// Each label follows one layout pattern: start at the window's position, step back half
		// the size to its corner, then move by fractions of the width and height. With a height of
		// 800, the 0.92 step lands 736 above that corner, and -0.0001 on z draws the text in front
		// of the window.
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		w = popBGWidth * 0.5f;
		h = popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(w,h,0.0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so this label does not catch pointer
		// raycasts.
		title.layer = 2;
		title.transform.parent = GUI.transform;
		
		// The title was created without a material, so its generated material is reused by the
		// other texts.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		string str;
		
		// 名前表示
		sz = 52;
		posUI = new Vector3(0.0f,0.0f,0.0f);
		// This placeholder is replaced by setInfo with the target's name.
		str = "○○○○○○○○";
		nameObj = GUI3DTextBase.Instantiate(0, str, posUI, TextAnchor.MiddleCenter, TextAlignment.Center, sz, Color.red, guiText, baseTextMaterial);
		nameObj.transform.position = parentPopBG.transform.position;
		nameObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		w = popBGWidth * 0.5f;
		h = popBGHeight * 0.8f;
		nameObj.transform.Translate(new Vector3(w,h,0.0f));
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		
		// 期間表示
		sz = 52;
		posUI = new Vector3(0.0f,0.0f,0.0f);
		str = "※返事待ち:2014/12/25まで";
		timeText = GUI3DTextBase.Instantiate(0, str, posUI, TextAnchor.MiddleCenter, TextAlignment.Center, sz, Color.red, guiText, baseTextMaterial);
		timeText.transform.position = parentPopBG.transform.position;
		timeText.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		w = popBGWidth * 0.5f;
		h = popBGHeight * 0.7f;
		timeText.transform.Translate(new Vector3(w,h,0.0f));
		timeText.layer = 2;
		timeText.transform.parent = GUI.transform;
		
		// 問いかけ
		sz = 52;
		posUI = new Vector3(0.0f,0.0f,0.0f);
		str = "プロポーズしますか？";
		explainObj = GUI3DTextBase.Instantiate(0, str, posUI, TextAnchor.MiddleCenter, TextAlignment.Center, sz, Color.black, guiText, baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		w = popBGWidth * 0.5f;
		h = popBGHeight * 0.6f;
		explainObj.transform.Translate(new Vector3(w,h,0.0f));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		
		// 説明
		sz = 52;
		posUI = new Vector3(0.0f,0.0f,0.0f);
        str = "プロポーズをしたら、\nウェディングドレスに着替えましょう。\nプロポーズが承認されると\nすぐに結婚式が始まります。";
		explainText = GUI3DTextBase.Instantiate(0, str, posUI, TextAnchor.MiddleCenter, TextAlignment.Center, sz, Color.red, guiText, baseTextMaterial);
		explainText.transform.position = parentPopBG.transform.position;
		explainText.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		w = popBGWidth * 0.5f;
		h = popBGHeight * 0.4f;
		explainText.transform.Translate(new Vector3(w,h,0.0f));
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		

		// ボタン作成
        guiTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnBtnDown);
        guiTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnBtnUp);
        guiTexture.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit (OnBtnExit);

        // OK
        guiTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);

        rcTmp = new Rect[2];
        // The two indices give the button its normal (0) and pressed (1) textures for
        // ChangeTexture.
        number = new int[]{2,3};
        rcTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, number);
        yesBtn = GUI3DTextureBase.Instantiate(0,posUI,rcTmp,
                                              textureImagePaths[number[0]],baseMaterial,gmData.m_ScaleGUI,
                                              guiTexture,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		// The yes button sits at three quarters of the width and the no button at one quarter,
		// both 13% up from the bottom edge.
		w = popBGWidth * 0.75f;
		h = popBGHeight * 0.13f;
		yesBtn.transform.Translate(new Vector3(w,h,0.0f));
		yesBtn.transform.parent = GUI.transform;

		// キャンセル
        guiTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);

        rcTmp = new Rect[2];
        number = new int[]{4,5};
        rcTmp = CommonFunc.Instance().getGUI3DRectArray(rectUVs, number);
        noBtn = GUI3DTextureBase.Instantiate(0,posUI,rcTmp,
                                             textureImagePaths[number[0]],baseMaterial,gmData.m_ScaleGUI,
                                             guiTexture,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		w = popBGWidth * 0.25f;
		h = popBGHeight * 0.13f;
		noBtn.transform.Translate(new Vector3(w,h,0.0f));
		noBtn.transform.parent = GUI.transform;
		
		// This is half of the window height plus the screen height, taken as negative. With a
		// height of 800 and a screen height of 1000, the result is -900.
		initPosY = -(popBGHeight + gmData.m_screen_height)/2.0f;
	}

	// ユーザー情報設定
	public void setInfo(UserStatus user,UserWearAvatar avatar){
		AppGameData gmData = AppFunc.Instance().getGameData();
		AppUserData usrData = AppFunc.Instance().getUserData();
		string str = string.Empty;

		this.user = user;
		this.avatar = avatar;

		// 名前
		str = user.name;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(str);

		// 説明
		str = "ウェディングドレス";
		// The outfit word is chosen from the local player's sex, not the target's.
		if(usrData.m_user.sex == SexEnum.Man){
			str = "タキシード";
		}
        str = "プロポーズをしたら、\n" + str + "に着替えましょう。\nプロポーズが承認されると\nすぐに結婚式が始まります。";
		explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
	
		// 返事期間
		System.DateTime limit = System.DateTime.Now.AddSeconds(86400);
		str = "※" + "返事待ち" + " ";
		str += limit.Year.ToString("d4") + "/";
		str += limit.Month.ToString("d2") + "/";
		str += limit.Day.ToString("d2") + " ";
		str += limit.Hour.ToString("d2") + ":";
		str += limit.Minute.ToString("d2");
		str += "まで";
		timeText.GetComponent<GUI3DTextBase>().ChangeText(str);

	}

    /// <summary>
    /// Sends the target's id as "tuid". The popup stays open until getRequestInviteProposeFriend
    /// handles the reply.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnYes");

        Hashtable data = new Hashtable();
        data.Add("tuid", user.id.ToString());
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.propose", data, getRequestInviteProposeFriend, false);

    }

	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		// Starts the sinking animation, and Update tears the popup down once it reaches initPosY.
		Hide();
    }

    public void OnBtnDown(GUI3DTextureBase gui){
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
    }

	// 上がってくる処理
	public void Rise(){
		// 背景カーテン表示
        CurtainDefault3D.SetActive (true);

		// SetInitPosition moves relative to the current position, so this relies on the popup
		// being at the origin. Hide and Update reset it to the origin on teardown.
		SetInitPosition();
		gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	// 降りていく処理
	public void Hide(bool deleteFlg = false){
        if (!deleteFlg)
        {
            // A speed that is already negative is left alone. Update sets one when the rise
            // completes.
            if (moveY > 0.0f)
            {
                moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
            }
            dirAnime = -1;
            isAnime = true;
        }
        else
        {
            AppGameData gmData = AppFunc.Instance().getGameData();

            // インジケータ削除
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            // 背景カーテン非表示
            moveY = consMoveY * gmData.m_screenGUIRect.height;
            isAnime = false;
            CurtainDefault3D.SetActive(false);
            setActive(false);
            gameObject.SetActive(false);
            gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        }
	}

	// 初期位置に動かす
	public void SetInitPosition(){
		// Moves relative to the current position, so calling it twice moves the popup down twice.
		gameObject.transform.Translate (0.0f, initPosY, 0.0f);
	}

	// 毎回実行
	void Update () {
		if (isAnime) {

			AppGameData gmData = AppFunc.Instance().getGameData();

			// The step is per frame and is not scaled by frame time, so the slide speed follows
			// the frame rate.
			gameObject.transform.Translate(0.0f,moveY,0.0f);
			switch (dirAnime) {
			case 1:
				// 上がってくる動き
				if (moveY > 0.0f) {
					// Once the rise passes the origin, the popup snaps to it and presets a
					// downward speed for a later Hide.
					if (gameObject.transform.position.y > 0.0f){
						gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
						// なんとなく5倍のペースでスライド0に
						moveY = -consMoveY * gmData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			case -1:
				// 降りていく動き
				if (gameObject.transform.position.y <= initPosY) {
					// インジケータ削除
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

					// 背景カーテン非表示
					moveY = consMoveY * gmData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive (false);
					setActive (false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
				}
				break;
			}
		}
	}

    /// <summary>
    /// Handles the "friend.propose" reply. Code 0 closes the popup and starts the parent's
    /// engagement show, and any other code opens the error window.
    /// </summary>
    public void getRequestInviteProposeFriend(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestInvitePropose");

        // サーバーリクエストが異常終了ならば再起動、エラーならダイアログ終了
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            // serverRequestState has already dealt with a failed request, so nothing else happens
            // here.
            return;
        }

        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().debugLog("RequestInvitePropose ok");
            AppGameData gmData = AppFunc.Instance().getGameData();
            AppUserData usrData = AppFunc.Instance().getUserData();

            // インジケータ表示
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            // ダイアログ表示非表示	
            Hide(true);
			
			#region 自動プロポーズか
            bool autoFlg = false;
            // bool.Parse accepts only "true" or "false" in any letter case, so any other "auto"
            // value throws.
            IDictionary rtn = (IDictionary)MiniJSON.Json.Deserialize(result.text);
            if (rtn.Contains("auto") && rtn["auto"] != null)
            {
                autoFlg = bool.Parse(rtn["auto"].ToString());
            }

			// 自動プロポーズ
            if (autoFlg)
            {
                // On an automatic proposal, the stored partner ids are reset to -1. The propose
                // items are reloaded from "items" when present, and the target's status and avatar
                // are stored for the Show kind.
                IDictionary userStatus = (IDictionary)rtn["user"];

                // 相手の情報を登録
                gmData.m_propUserStatus.setId(-1);
                gmData.m_propMemberStatus.setUserId(-1);

                gmData.m_proposeItems.Clear();
                if (rtn.Contains("items") && rtn["items"] != null)
                {
                    IList items = (IList)rtn["items"];
                    gmData.setItemInfo(ref gmData.m_proposeItems, items);
                }

                gmData.setpropUserStatus(user);
                gmData.setpropUserAvatar(avatar);

                gmData.setProposeKind(ProposeKind.Show);

            }
            else
            {
                gmData.setProposeKind(ProposeKind.Member);
            }
            #endregion			

            // 婚活ユーザー用拡張ここから					
            if( parentFriendBase ){
                // 婚活ユーザー用は演出を付ける
                parentFriendBase.shortMenu.shortMenuViewActive(false);
                parentFriendBase.engageShow.setActive (true);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> tempFunc;
                tempFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                tempFunc.onUpAsButton = (GUI3DTextureBase g)=>{
                    parentFriendBase.shortMenu.shortMenuViewActive(true);

                    // 自分プロポーズでなく、婚活相手のプロポーズ（通常にプロポーズの流れ）ならば
                    if( !autoFlg ){
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("プロポーズ状況はプロポーズリストから確認できます");
                        AppManager.GetAppManager().miniMesWnd.Rise(10);
                        CommonFunc.Instance().changeScene("Friend",true,true);
                    }

                };

                parentFriendBase.engageShow.ChangeTempBtnFunc(tempFunc);
                parentFriendBase.engageShow.startShow ();
            }
            else
            if (parentBase != null)
            {
                // For the home base, the button callback switches the profile back to SetUser
                // instead of changing scene.
                parentBase.shortMenu.shortMenuViewActive(false);
                parentBase.engageShow.setActive (true);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> tempFunc;
                tempFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                tempFunc.onUpAsButton = (GUI3DTextureBase g)=>{
                    parentBase.shortMenu.shortMenuViewActive(true);

                    // 自分プロポーズでなく、婚活相手のプロポーズ（通常にプロポーズの流れ）ならば
                    if( !autoFlg ){
                        AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
                        AppManager.GetAppManager().miniMesWnd.ChangeExplain("プロポーズ状況はプロポーズリストから確認できます");
                        AppManager.GetAppManager().miniMesWnd.Rise(10);
                    }

                    // マイプロポーズを設定を隠す
                    parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;

                };

                parentBase.engageShow.ChangeTempBtnFunc(tempFunc);
                parentBase.engageShow.startShow ();
            }
            // 婚活ユーザー用拡張ここまで


        }
        else
        {
            // Codes not listed fall to the default message. For example, code 3 reports that the
            // player is already married.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> tempFunc;
            tempFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string str = string.Empty;

            switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ){
                case 3: str = "あなたはすでに結婚しています";break;
                case 4: str = "婚活レベルが足りません";break;
                case 5: str = "同性の相手にはプロポーズできません";break;
                case 6: str = "相手と友達ではありません";break;
                case 7: str = "相手がすでに結婚しています";break;
                case 8: str = "相手のブラックリストに登録されているため、\nプロポーズができません";break;
                case 9: str = "あなたはすでにプロポーズをしています";break;
                case 10: str = "あなたはすでにプロポーズをされています";break;
                case 11: str = "相手との好感度が足りません";break;
                case 12: str = "相手が前回のプロポーズを確認していません";break;
                case 13: str = "一時ボックスに\nアイテムが残っているため\nプロポーズできません。";break;
                default: str = "プロポーズ申請のエラーが発生しました";break;

            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(str);
            // Closing the error window sinks the popup. It then returns a home base to the SetUser
            // profile, or sends a friend base back to the "Friend" scene.
            tempFunc.onUpAsButton = (GUI3DTextureBase g)=>{
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide(false);
                // 署名枠を消す
                if(parentBase != null){
                    parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
                }
                else if(parentFriendBase != null){
                    CommonFunc.Instance().changeScene("Friend",true,true);
                }
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tempFunc);
            AppManager.GetAppManager().errorWnd.Rise(10);
        }
    }
}
