/*
 * Shows a confirmation popup for cancelling a friend request the user has sent, hosted by either a
 * FriendBase or a myHomeBase parent. Instantiate adds the component hidden, SetInfo supplies the
 * target user, setActive(true) builds the whole view and disables the parent's short menu, and
 * Rise slides it up from below the screen. Update drives the slide using the shared isAnime,
 * dirAnime and moveY state. YES sends friend.cancel_request; its callback either reopens the
 * parent's reply or profile view or shows an error window. Hide slides it down, and once the slide
 * ends Update calls setActive(false), which destroys everything InitView created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FriendApplyConfirm : MonoBehaviour
{
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Fractions of the screen until Init multiplies them in place by the screen rect size; e.g.
	/// width 0.48535 on a 1080-wide rect becomes about 524.2.
	/// </summary>
	public float popBGWidth = 0.48535f;
	public float popBGHeight = 0.87291f;
	/// <summary>
	/// Per-frame upward step used by Rise; Init resets it to 100 regardless of the inspector value.
	/// </summary>
	public float consMoveY = 100f;
	public string[] textureImagePaths;					//使うテクスチャ
	/// <summary>
	/// Filled from textureImagePaths in InitView and emptied again once packed into texMain.
	/// </summary>
	public Texture2D[] texBase = null;					//ばらばらのテクスチャ
	public Texture2D texMain = null;					//まとめたテクスチャ
	/// <summary>
	/// One UV rect per entry of textureImagePaths, in the same order, as returned by PackTextures.
	/// </summary>
	public Rect[] rectUVs;							//テクスチャの座標フレーム
	public Material baseMaterial = null; 				//マテリアル
	public Material baseTextMaterial = null; 			//テキスト用マテリアル
	public bool initCreateFlag = true; 					//初期作成フラグ
	
	/// <summary>
	/// Only its id is read, in OnYes, so SetInfo must be called before the YES button can be
	/// pressed.
	/// </summary>
	public UserStatus userStatus;															// 友達申請をキャンセルしようとしているユーザの詳細

	//親ベース
	public FriendBase parentBase { get; private set; }
	//My部屋親ベース
	public myHomeBase myHomeParentBase { get; private set; }
	//GUI
	public GameObject GUI { get; private set; }
	//タイトル文字列
	public GameObject title { get; private set; }
	//名前BG
	public GameObject nameBG { get; private set; }
	//説明1
	public GameObject explain1 { get; private set; }
	//説明2
	public GameObject explain2 { get; private set; }
	//説明3
	public GameObject explain3 { get; private set; }
	//YESボタン
	public GameObject yesBtn { get; private set; }
	//NOボタン
	public GameObject noBtn { get; private set; }
	//説明参照用
	public GameObject explainObj { get; private set; }
	//移動中か
	public bool isAnime { get; private set; }
	//動く方向
	public int dirAnime { get; private set; }
	//移動量Y
	public float moveY { get; private set;}
	//初期位置Y
	public float initPosY { get; private set; }
	
	//カーテン
	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// 友達申請キャンセル確認をインスタンス化
	/// </summary>
	/// <returns>友達申請キャンセル確認のインスタンス</returns>
	/// <param name="parent">親の参照</param>
	public static FriendApplyConfirm Instantiate(FriendBase parent)
	{
		// The new object is parented under the caller so it is destroyed along with it; Init
		// leaves it inactive, and no view exists until setActive(true).
		GameObject clone = new GameObject("FriendApplyConfirm");		
		clone.transform.parent = parent.transform;
		clone.AddComponent<FriendApplyConfirm>();
		clone.GetComponent<FriendApplyConfirm>().Init(parent);
		
		return clone.GetComponent<FriendApplyConfirm>();
	}

	/// <summary>
	/// 友達申請キャンセル確認をインスタンス化
	/// </summary>
	/// <returns>友達申請キャンセル確認のインスタンス</returns>
	/// <param name="parent">親の参照</param>
	public static FriendApplyConfirm Instantiate(myHomeBase parent)
	{
		GameObject clone = new GameObject("FriendApplyConfirm");		
		clone.transform.parent = parent.transform;
		clone.AddComponent<FriendApplyConfirm>();
		clone.GetComponent<FriendApplyConfirm>().Init(parent);
		
		return clone.GetComponent<FriendApplyConfirm>();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent">親の参照</param>
	public void Init(FriendBase parent)
	{
		// Only one of parentBase and myHomeParentBase is set per instance; later branches test
		// parentBase first and fall back to myHomeParentBase.
		parentBase = parent;
		consMoveY = 100;
		// Converts the fractional sizes into screen units; every later layout offset is a fraction
		// of these two values.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		userStatus = new UserStatus();
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		// Starts hidden; the GUI is built lazily by setActive(true).
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent">親の参照</param>
	public void Init(myHomeBase parent)
	{
		myHomeParentBase = parent;
		consMoveY = 100;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		userStatus = new UserStatus();
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		this.gameObject.SetActive(false);
	}
	
	public void OnDestroy()
	{
		// Releases the packed texture and the materials that InitView creates at runtime.
		GameObject.Destroy( texMain );
		
		GameObject.Destroy( baseMaterial );
		GameObject.Destroy( baseTextMaterial );
		setActive(false);
	}
	
	/// <summary>
	/// 有効化・無効化
	/// </summary>
	/// <param name="isActive">フラグ</param>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		

		// Hiding tears down every object InitView made, so each later show rebuilds the view from
		// scratch, and the parent's short menu is enabled again.
		if(!isActive)
		{
			GameObject.Destroy( texMain );
			GameObject.Destroy( baseMaterial );
			GameObject.Destroy( baseTextMaterial );
			GameObject.Destroy( parentPopBG );
			GameObject.Destroy( matPopBG );
			GameObject.Destroy( this.GUI );
			GameObject.Destroy( CurtainDefault3D );

			if (parentBase) {
				parentBase.shortMenu.shortMenuActive(true, false);
			} else if (myHomeParentBase) {
				myHomeParentBase.shortMenu.shortMenuActive(true, false);
			}
		}
		else
		{
			// The view must exist before anything can be shown or animated, so it is built first.
			InitView();

			// InitView nulls its references to the source textures, so unloading here can free
			// them now that texMain holds the packed copy.
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			if (parentBase) {
				// Disables the parent's short menu while the popup is on screen.
				parentBase.shortMenu.shortMenuActive(false, false);
			} else if (myHomeParentBase) {
				myHomeParentBase.shortMenu.shortMenuActive(false, false);
			}
		}
	}
	
	/// <summary>
	/// VIEW初期化
	/// </summary>
	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onTextMouseCB
			= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>	onTexMouseCB
			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 baseScrPos = new Vector3(0f,0f,0f);
		
		// Root for every widget built here; destroying it in setActive(false) removes them all at
		// once.
		this.GUI = new GameObject("GUI");
		this.GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		this.initCreateFlag = false;
		
		//-----------------------------------------------------------------
		//使用するテクスチャ配列を準備
		textureImagePaths = new string[7];
		// Later code picks images by these indices: 0 for the hidden placeholder, 1 for the
		// curtain, 2 and 3 for YES normal and pressed, 4 and 5 for NO normal and pressed.
		textureImagePaths[0] = "Image/null"; //マトリクス1
		textureImagePaths[1] = "Image/black_alpha"; //マトリクス2
		textureImagePaths[2] = "Image/GUI/Button/button_022_0"; //YESボタン
		textureImagePaths[3] = "Image/GUI/Button/button_022_1"; //YESボタン押す
		textureImagePaths[4] = "Image/GUI/Button/button_023_0"; //NOボタン
		textureImagePaths[5] = "Image/GUI/Button/button_023_1"; //NOボタン押す
		textureImagePaths[6] = "Image/GUI/Parts/parts_024"; //名前BG
		
		//テクスチャ配列を動的に作り直す
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] ); //イメージファイルは予め"Resources/Image"と色々な場所にいれておくこと
		}
		
		//テクスチャ配列を一つにまとめる
		texMain = new Texture2D(0,0);
		// Packs with 1 pixel padding into at most 4096 square; the returned rects follow the order
		// of texBase, so index i in rectUVs matches textureImagePaths[i].
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		//マテリアル作成
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = Color.white;
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			// Dropping these references lets the later unload release the individual textures.
			texBase[i] = null; //まとめ終わったら削除
		}
		
		System.GC.Collect(); //メモリ開放して

		//-----------------------------------------------------------------
		//アプリにあるテクスチャファイル取得
		AppTextureData appTexData = AppFunc.Instance().getTextureData();
		
		matPopBG = CommonFunc.Instance().createMaterial(1.00f);

		// Builds the nine-slice window of popBGWidth by popBGHeight from the shared window_008
		// atlas, storing its pieces in popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(
			appTexData.popPath["window_008"], appTexData.popTexture["window_008"],
			popBGWidth,popBGHeight, 
			0, 1.0f,
			popBGs, appTexData.popRcUvs["window_008"],
			parentPopBG, appGameData.m_ScaleGUI,
			matPopBG, FilterMode.Bilinear, false, onTexMouseCB
			);

		// Centres the window in the viewport at depth 5; every text and button below is positioned
		// relative to this point.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3(0.5f, 0.5f, 5f) );

		Rect[] rectArray = new Rect[1];
		int[] textureArrayIndex = new int[1];
		// Selects UV rects by index; the fresh int array holds 0, so this picks the placeholder
		// image.
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureArrayIndex);

		this.nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5f),
		                                          rectArray, textureImagePaths[textureArrayIndex[0]], baseMaterial,
		                                          appGameData.m_ScaleGUI, onTexMouseCB, GUIDefine.GUIAnchor.MiddleCenter, false);
		this.nullpopBG.transform.parent = this.GUI.transform;
		// From here on baseMaterial is the renderer's shared material, which the curtain and both
		// buttons reuse and setActive(false) destroys.
		this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		this.nullpopBG.SetActive(false);

		//カーテン
		rectArray = new Rect[1];
		textureArrayIndex = new int[]{1};
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureArrayIndex);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), 
		                                         rectArray, textureImagePaths[textureArrayIndex[0]], baseMaterial,
		                                         appGameData.m_ScaleGUI, onTexMouseCB, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Pushes the curtain to a z just beyond the window so it draws behind it.
		CurtainDefault3D.transform.Translate(0f, 0f, this.parentPopBG.transform.position.z + 0.00001f);
		// Stretches the curtain to cover the whole screen.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		//-----------------------------------------------------------------
		//タイトル
		int size = 60;
		baseScrPos = new Vector3(0.0f, 0.0f, 0f);
		string str = "−友達申請キャンセル確認−";
		title = GUI3DTextBase.Instantiate(0, str, baseScrPos, TextAnchor.MiddleCenter, TextAlignment.Center, size, Color.black, onTextMouseCB);
		title.transform.position = parentPopBG.transform.position;
		// Each element starts at the window centre, moves to its bottom-left corner and slightly
		// toward the camera, then offsets by fractions of the window size; e.g. with a height of
		// 1676, the title's 0.92 lands about 1542 above the bottom edge.
		title.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		float wx = popBGWidth;
		float wy = popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(wx*0.5f, wy, 0));
		// Layer 2 is Unity's Ignore Raycast layer, so the text does not take pointer hits meant
		// for the buttons.
		title.layer = 2;
		title.transform.parent = this.GUI.transform;
		// Captured so the other texts reuse it and teardown can destroy it.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//説明部分
		size = 54;
		baseScrPos = new Vector3(0f,0f,0f);
		str = "\n" + "友達申請をキャンセルしますか？" + "\n"+ 
				"（ペナルティはありませんが、" + "\n"+ 
				"すでに相手がOKをしていたら" + "\n"+ 
				"取り下げる事はできません" + "）";
		
		// Anchored at its top, so the lines grow downward from 0.84 of the window height.
		explain2 = GUI3DTextBase.Instantiate(0, str, baseScrPos, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, onTextMouseCB, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		wx = popBGWidth;
		wy = popBGHeight * 0.84f;
		explain2.transform.Translate(new Vector3(wx*0.5f, wy, 0));
		explain2.layer = 2;
		explain2.transform.parent = this.GUI.transform;

		size = 54;
		baseScrPos = new Vector3(0f,0f,0f);
		str = "友達リストにいる人とは" + "\n"+ 
			"農園を手伝ったり、" + "\n"+ 
			"相手の掲示板に書き込んだり" + "\n"+ 
			"プレゼントを贈りあったりできます。" + "\n";
		// Placed at 0.48 of the height, below the first explanation block.
		explain3 = GUI3DTextBase.Instantiate(0, str, baseScrPos, TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, onTextMouseCB, baseTextMaterial);
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		wx = popBGWidth;
		wy = popBGHeight * 0.48f;
		explain3.transform.Translate(new Vector3(wx*0.5f, wy, 0));
		explain3.layer = 2;
		explain3.transform.parent = this.GUI.transform;

		//YESボタン
		onTexMouseCB.onDown = OnBtnDown;
		onTexMouseCB.onUp = OnBtnUp;
		onTexMouseCB.onExit = OnBtnExit;
		onTexMouseCB.onUpAsButton = OnYes;
		rectArray = new Rect[2];
		textureArrayIndex = new int[]{2, 3};
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureArrayIndex);
		yesBtn = GUI3DTextureBase.Instantiate(0, baseScrPos, 
		                                         rectArray, textureImagePaths[textureArrayIndex[0]], baseMaterial,
		                                         appGameData.m_ScaleGUI, onTexMouseCB, GUIDefine.GUIAnchor.MiddleCenter, false);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		// YES sits at three quarters of the width and NO at one quarter, both at 0.15 of the
		// height.
		wx = popBGWidth * 0.75f;
		wy = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(wx, wy, 0));
		yesBtn.transform.parent = this.GUI.transform;

		//NOボタン
		onTexMouseCB.onUpAsButton = OnNo;
		rectArray = new Rect[2];
		textureArrayIndex = new int[]{4, 5};
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureArrayIndex);
		noBtn = GUI3DTextureBase.Instantiate(0, baseScrPos, 
		                                   rectArray, textureImagePaths[textureArrayIndex[0]], baseMaterial,
		                                   appGameData.m_ScaleGUI, onTexMouseCB, GUIDefine.GUIAnchor.MiddleCenter, false);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		wx = popBGWidth * 0.25f;
		wy = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(wx, wy, 0));
		noBtn.transform.parent = this.GUI.transform;

		//----------------------------------------
		//初期位置
		this.initPosY = -(popBGHeight+appGameData.m_screen_height) / 2f;
	}

	public void SetInfo(UserStatus temp){
		// Replaces the placeholder UserStatus that Init created.
		userStatus = temp;
	}

	/// <summary>
	/// はい
	/// </summary>
	/// <param name="gui">ボタン情報</param>
	public void OnYes(GUI3DTextureBase gui)
	{
		// The popup stays up while the request is pending; getRequestFriendCancel handles the
		// reply.
		SingletonAudio<SoundPlayer>.instance.playSE("cancel");

		// Index 0 restores the normal image after the pressed state.
		gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog("OnYes");

		Hashtable param = new Hashtable();

		// The target user's id is sent as a string under the key tuid.
		param.Add("tuid", userStatus.id.ToString());

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.cancel_request",
		                                                    param,
		                                                    getRequestFriendCancel, false);
	}

	/// <summary>
	/// いいえ
	/// </summary>
	/// <param name="gui">ボタン情報</param>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");

		gui.ChangeTexture(0);
		// Only starts the slide-out; teardown happens when Update sees it finish.
		Hide();
	}
	
	/// <summary>
	/// ボタン下げ
	/// </summary>
	/// <param name="gui">ボタン情報</param>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Index 1 is the second rect of the button's pair, the pressed image.
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// ボタン上げ
	/// </summary>
	/// <param name="gui">ボタン情報</param>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// ボタン外れ
	/// </summary>
	/// <param name="gui">ボタン情報</param>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// 浮き出す
	/// </summary>
	public void Rise()
	{
		// Shows the curtain, moves the object down by initPosY, then starts an upward slide of
		// consMoveY per frame.
		this.CurtainDefault3D.SetActive(true);
		this.SetInitPosition();
		this.gameObject.SetActive(true);
		this.dirAnime = 1;
		this.isAnime = true;
		this.moveY = consMoveY;
		// Turns the application's loading mask off while the popup rises.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		// The downward speed is set here too, so a hide during the rise also moves down.
		this.dirAnime = -1;
		this.isAnime = true;
		// Downward step scaled by the GUI rect height and five times the rise speed.
		this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
	}
	
	public void SetInitPosition()
	{
		// The move is relative, so it reaches initPosY only when the object starts at the origin,
		// which the end of the slide-out restores.
		this.gameObject.transform.Translate(0, this.initPosY, 0);
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if(isAnime)
		{
			AppGameData appGameData = AppFunc.Instance().getGameData();
			// Moves by moveY every frame; dirAnime decides which stop condition applies.
			this.gameObject.transform.Translate(0, this.moveY, 0);
			switch(this.dirAnime)
			{
			case 1:
				if(this.moveY>0)
				{
					// The rise ends once the object passes y = 0; it snaps to the origin, and
					// moveY is preset to the downward speed.
					if(this.gameObject.transform.position.y > 0f)
					{
						this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
						this.moveY = -consMoveY*appGameData.m_screenGUIRect.height*5f;
						this.isAnime = false;
					}
				}
				break;
			case -1:
				// The slide-out ends at or below the start height; it tears down the view and
				// resets the position to the origin for the next Rise.
				if(this.gameObject.transform.position.y <= this.initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					this.moveY = consMoveY*appGameData.m_screenGUIRect.height;
					this.isAnime = false;
					this.setActive(false);
					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
				}
				break;
			}	
		}
	}

	public void getRequestFriendCancel(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestFriendRequestCancel");

		// A failed transport or state check returns at once and leaves the popup as it is.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}
		
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);

			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestFriendRequestCancel ok");

			// Starts the slide-out; the parent view is refreshed in parallel.
			Hide();

			if (parentBase) {
				// The parent view is deactivated here and reactivated below with a new scene, so
				// it is rebuilt after the cancellation.
				parentBase.friendApplyReply.setActive(false);
			} else if (myHomeParentBase) {
				myHomeParentBase.myProfile.setActive(false);
			}

			// Shows the loading indicator while the parent view rebuilds.
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			//-----------------------------------------
			//告知ウィンドウ表示
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("友達申請はキャンセルされました");
			// Raises the notice at the buttons' depth so it appears at the popup's layer.
			AppManager.GetAppManager().miniMesWnd.Rise(this.yesBtn.transform.position.z);

			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();

			//-----------------------------------------
			//フレンドユーザ情報プロフィールの出力
			//フレンド申請返事へシーン戻す
			if (parentBase) {
				// The reply view returns to its Circle scene; on the home side the profile kind is
				// cleared and SetUser is shown instead.
				parentBase.friendApplyReply.scene = FriendApplyReply.Scene.Circle;
				parentBase.friendApplyReply.setActive(true);
			} else if (myHomeParentBase) {
				appGameData.setFriendUserProfileKind(FriendUserProfileKind.None);
				myHomeParentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
				myHomeParentBase.myProfile.setActive(true);
			}
		} else {
			// A nonzero result code leads to the error path.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase>	OnTexMouseCB
				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string str = string.Empty;

			// Known codes get their own message; any other code falls to a general error.
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
				case (int)ApiRequest.ErrorCode.FRIEND_IS:
					str = "相手とすでに友達です";
					break;
				case (int)ApiRequest.ErrorCode.FRIEND_REQUEST_NOT:
					str = "友達申請をしていません";
					break;
				default:
					str = "友達申請取り消し確認エラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			// Pressing OK closes the error window, hides the popup and reloads the Friend or
			// myHome scene, depending on which parent is set.
			OnTexMouseCB.onUpAsButton = delegate(GUI3DTextureBase g){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.Hide();

				if(this.parentBase != null) {
					CommonFunc.Instance().changeScene("Friend", true, true);
				} else if(this.myHomeParentBase != null) {
					CommonFunc.Instance().changeScene("myHome", true, true);
				}
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(OnTexMouseCB);
			// Raises the error window at depth 10.
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
}
