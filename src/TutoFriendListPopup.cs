/*
 * Builds, shows and hides a friend-action popup on a 3D GUI, and lets tutorial steps steer the
 * player to one of its buttons. The static Instantiate attaches the component to a new child of a
 * TutorialBase and calls Init, which scales the popup size to the screen and hides the object.
 * Callers set the friend data and State before setActive(true). That call runs InitView, which
 * loads every listed image into one packed atlas, builds the window, curtain, buttons, avatar
 * placeholder and cursor under a fresh GUI root, then lays a cover over each button in btnCurtain.
 * Rise and Hide start a per-frame vertical slide in Update; when a hide finishes, setActive(false)
 * destroys the GUI root and the runtime materials. The setTuto methods run after InitView: each
 * points tutoCursor at one button, removes its cover and swaps its tap handler for one that
 * advances the parent's tutorial scene.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIDefine;

/// <summary>
/// A MonoBehaviour with no serialized setup of its own: every reference below is filled at run time
/// by Init, InitView, btnCurtain or the public setters.
/// </summary>
public class TutoFriendListPopup : MonoBehaviour {
	public GameObject nullpopBG;
	public List<GameObject>		popBGs;
	public GameObject			parentPopBG;
	public Material 			matPopBG;

	/// <summary>
	/// Starts as a fraction of the screen; Init multiplies it in place by m_screenRect.width, so
	/// afterwards it is an absolute width (0.50176 on a 1000-wide rect gives 501.76). Every button
	/// offset below is a fraction of this scaled value.
	/// </summary>
	public float popBGWidth = 0.50176f; 
	/// <summary>
	/// Scaled in place by Init in the same way, using m_screenRect.height; on an 800-high rect it
	/// becomes about 698.3.
	/// </summary>
	public float popBGHeight = 0.87291f;
	/// <summary>
	/// Init sets this to 100. It is the upward step per frame while the popup rises, and the base
	/// of the downward step used by Hide and Update.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// Filled by InitView. Each index here matches the same index in texBase and rectUVs, and the
	/// int arrays passed to getGUI3DRectArray refer to these positions.
	/// </summary>
	public string[]		textureImagePaths;
	public Texture2D[]	texBase;
	public Texture2D	texMain;
	/// <summary>
	/// Returned by PackTextures in the same order as texBase, so rectUVs[i] is where image i sits
	/// inside texMain.
	/// </summary>
	public Rect[]		rectUVs;
	public Material		baseMaterial;
	public Material		baseTextMaterial;

	//親パーツ上に作られる子
	public GameObject copyBG; //parent上に作られるsprite
	public GameObject copyName; //parent上に作られるsprite
	public GameObject copyLevel; //parent上に作られるsprite
	public GameObject copyType;
	public GameObject copyFaceBG; //parent上に作られるface
	public GameObject copyFace; //parent上に作られるface
	public GameObject copyMarriage;
	/// <summary>
	/// Set only by Init. The shortMenu, vecFace and the tutorial popups reached through it must
	/// exist whenever setActive, SetAvatar or the setTuto handlers run.
	/// </summary>
	public TutorialBase parentBase { get; private set; } //親スレッド
	/// <summary>
	/// Root of everything InitView builds. setActive(false) destroys it, so each setActive(true)
	/// builds a new one.
	/// </summary>
	public GameObject GUI { get; private set; }

	public bool initCreateFlag = true;

	public GameObject endBtn { get; private set; }
	public GameObject profileBtn {get; private set;}
	public GameObject bbsBtn {get; private set;}
	public GameObject farmHelpBtn {get; private set;}
	public GameObject proposeBtn {get; private set;}
	public GameObject presentBtn {get; private set;}

	public FriendUser friendUserData; //近所さんデータ取得

	/// <summary>
	/// Covers built by btnCurtain, one per button, at the button's position and scale and slightly
	/// nearer on z. A setTuto method deactivates one of them to expose the button it points at, and
	/// reactivates it after the tap.
	/// </summary>
	public GameObject endBtnCur { get; private set; }
	public GameObject profileBtnCur {get; private set;}
	public GameObject bbsBtnCur {get; private set;}
	public GameObject farmHelpBtnCur {get; private set;}
	public GameObject proposeBtnCur {get; private set;}
	public GameObject presentBtnCur {get; private set;}

	public enum State {
		Friend,
		Search,
		FriendApply,
		FriendRequest
	}
	/// <summary>
	/// Read by InitView to decide which extra button is built (Friend, Search, FriendApply or
	/// FriendRequest). Set it before setActive(true), since later changes do not rebuild the view.
	/// </summary>
	public State state;

	public GameObject bbsNewIcon {get; private set;}
	public GameObject bbsReplyIcon {get; private set;}
	public GameObject tutor {get; private set;}
	public GameObject serifBG {get; private set;}
	public GameObject title {get; private set;} //ポップアップタイトル
	/// <summary>		
	/// アニメーション処理
	/// </summary>
	public bool isAnime {get; private set;}
	/// <summary>
	/// アニメーションの方向 -1:消失 1:出現
	/// </summary>
	public int dirAnime { get; private set;}
	/// <summary>
	/// Signed per-frame step applied by Update: positive while rising, negative while hiding.
	/// </summary>
	public float moveY {get;private set;}
	/// <summary>
	/// Off-screen start height, computed at the end of InitView. SetInitPosition translates by it
	/// and Update ends a hide when y reaches it.
	/// </summary>
	public float initPosY {get;private set;}
	
	/// <summary>
	/// Depth given to the last SetObject call. SetSubObject and SetAvatar subtract their own z from
	/// it to get how far to shift along z.
	/// </summary>
	public float saveBGZ = 0;
	public GameObject CurtainDefault3D { get; set; }

	/// <summary>
	/// Created in Init. It collects every object made by SetSubObject and SetAvatar, so those
	/// methods need Init to have run.
	/// </summary>
	public List<GameObject> copylist { get; private set; }
	public UserStatus userStatus;
	/// <summary>
	/// Set true by Init and by setActive(true); the propose and apply handlers set it false.
	/// </summary>
	public bool showShortMenu {get; private set;}
	public bool proposeFlag = false;
	public GameObject avatar;
	public GameObject tutoCursor {get; private set;}

	/// <summary>
	/// Sets the items parent.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void SetItemsParent(GameObject obj) {
		// Clones obj into copyBG under GUI, so GUI must already exist (InitView has run). The
		// clone then sits at the popup's horizontal centre and 80% of its height, measured from
		// its lower-left corner.
		copyBG = Instantiate(obj) as GameObject;
		copyBG.transform.parent = GUI.transform;
		Vector3 gamenPos = new Vector3(0, 0, -5);
		copyBG.transform.position = gamenPos;
		// The localPosition assignment wins over the position set before it, so the clone starts
		// at (0,0,-5) relative to GUI.
		copyBG.transform.localPosition = gamenPos;
		//親パーツの少し上へ置く
		copyBG.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
		float x = popBGWidth * 0.5f; 
		float y = popBGHeight * 0.8f;
		copyBG.transform.Translate (new Vector3 (x, y, 0));
		copyBG.layer = (int)Layer.GUI;
	}

	/// <summary>
	/// Sets the object.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public void SetObject(GameObject obj, float x, float y, float z){
		copyBG = Instantiate(obj) as GameObject;
		copyBG.transform.parent = GUI.transform;
		Vector3 gamenPos = new Vector3(0, 0, -5);
		copyBG.transform.position = gamenPos;
		copyBG.transform.localPosition = gamenPos;
		//親パーツの少し上へ置く
		copyBG.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
		// x and y are fractions of the popup size measured from its lower-left corner; 0.25 and
		// 0.5 on a 500x800 popup land at (-125,0) from the start point.
		float objX = popBGWidth * x; 
		float objY = popBGHeight * y;
		copyBG.transform.Translate (new Vector3 (objX, objY, 0));
		// Stored so that later SetSubObject and SetAvatar calls can compute their depth relative
		// to this object.
		saveBGZ = z;
		copyBG.layer = (int)Layer.GUI;
	}

	/// <summary>
	/// Sets the sub object.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public void SetSubObject(GameObject obj, float x, float y, float z){
		float offsetZ = 0;
		// Example: saveBGZ 5 and z 4 give offsetZ 1, so the copy is translated by -1 on z. A z
		// equal to saveBGZ leaves the copy at copyBG's depth.
		offsetZ = saveBGZ - z;
		//上で作ったcopyBGの子供のコピーを生成
		GameObject copy = Instantiate(obj) as GameObject;
		copy.transform.parent = GUI.transform;
		copy.transform.position = copyBG.transform.position;
		//コピーでもとで作ったcopyBGの少し上へ置く
		copy.transform.Translate( new Vector3(-copyBG.transform.localScale.x / 2, -copyBG.transform.localScale.y / 2, 0) );
		float copyX = copyBG.transform.localScale.x * x;
		// For a copyBG scaled (200,100) with x 0.25 and y 0.5, the moves are (-100,-50) then
		// (50,50), ending 50 left of copyBG's centre.
		float copyY = copyBG.transform.localScale.y * y;
		copy.transform.Translate( new Vector3( copyX, copyY, -offsetZ ) );
		copy.layer = (int)Layer.GUI;
		// Kept in copylist; nothing here removes entries.
		copylist.Add (copy);
	}

	/// <summary>
	/// Sets the sub object.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="pos">Position.</param>
	public void SetSubObject(GameObject obj, Vector3 pos){
		float offsetZ = 0;
		// Same depth rule as the fractional overload, but pos.x and pos.y are absolute offsets
		// from copyBG's lower-left corner, not fractions of its size.
		offsetZ = saveBGZ - pos.z;
		//上で作ったcopyBGの子供のコピーを生成
		GameObject copy = Instantiate(obj) as GameObject;
		copy.transform.parent = GUI.transform;
		copy.transform.position = copyBG.transform.position;
		//コピーでもとで作ったcopyBGの少し上へ置く
		copy.transform.Translate( new Vector3(-copyBG.transform.localScale.x / 2, -copyBG.transform.localScale.y / 2, 0) );
		copy.transform.Translate(new Vector3(pos.x, pos.y, -offsetZ));
		copy.layer = (int)Layer.GUI;
		copylist.Add(copy);
	}

	/// <summary>
	/// Sets the avatar.
	/// </summary>
	/// <param name="wearAvatar">Wear avatar.</param>
	/// <param name="z">The z coordinate.</param>
	public void SetAvatar(UserWearAvatar wearAvatar, float z) {
		// Needs avatar from InitView, a non-null userStatus and a positioned copyBG. The texture
		// request uses userStatus.id with the wear hash at size S, replacing the placeholder image
		// the avatar was built with.
		avatar.SetActive(true);
		avatar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userStatus.id, wearAvatar.hash, TextureSizeKind.S);
		float offsetZ = 0;
		offsetZ = saveBGZ - z;
		avatar.transform.parent = GUI.transform;
		//position調整
		avatar.transform.position = copyBG.transform.position;
		//左下に移動
		avatar.transform.Translate(new Vector3(-copyBG.transform.localScale.x / 2,
		                                      -copyBG.transform.localScale.y / 2, 0));
		//指定してfaceのpositionに移動
		float x = copyBG.transform.localScale.x * parentBase.vecFace.x;
		float y = copyBG.transform.localScale.y * parentBase.vecFace.y;
		avatar.transform.Translate(new Vector3(x, y, -offsetZ));
		avatar.layer = (int)Layer.GUI;
		// OnDestroy also destroys avatar directly.
		copylist.Add(avatar);
	}




	/// <summary>
	/// Instantiate the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static TutoFriendListPopup Instantiate(TutorialBase parent) {
		// This overload takes a TutorialBase, so Instantiate(obj) calls elsewhere in the class
		// still resolve to UnityEngine.Object.Instantiate. The new object is a child of the
		// parent's transform, and Init runs before the component is returned.
		GameObject obj = new GameObject("TutoFriendListPopup");
		obj.transform.parent = parent.transform;
		obj.AddComponent<TutoFriendListPopup>();
		obj.GetComponent<TutoFriendListPopup>().Init(parent);
		return obj.GetComponent<TutoFriendListPopup>();
	}

	/// <summary>
	/// 初期化関数
	///  親クラス
	/// </summary>
	/// <param name="parent">親クラスの情報</param>
	public void Init(TutorialBase parent) {
		// Init runs once per instance. The size fields are multiplied in place, so the stored
		// width and height from then on hold scaled values.
		parentBase = parent;
		consMoveY = 100.0f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		copylist = new List<GameObject>();
		state = State.Friend;
		proposeFlag = false;
		AppGameData gameData = AppFunc.Instance().getGameData();
		showShortMenu = true;


		// Keeps Update from running and the object from showing until setActive(true) or Rise
		// turns it back on.
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// MonoBehaviour method.
	/// </summary>
	public void OnDestroy() {
		// Textures and materials made with new are not freed together with the GameObject, so they
		// are released here. The call to setActive(false) then also destroys GUI, the curtain and
		// matPopBG, and closes the short menu through parentBase.
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		Destroy( avatar );
		setActive (false);
	}

	//DestroyによりGameObjectが消されるので、該当部位は不要
	//OnDestroy処理にてこれらが削除される
	//不用意にメソッド変更しないのが鉄則。Popupから呼ばれているので。
	public void setActive( bool isActive ) {
		// The false branch tears down everything InitView made; the true branch builds it again
		// from scratch. Each true call therefore creates a new GUI root, atlas and material.
		gameObject.SetActive( isActive );
		if( isActive == false ) {
			Destroy( texMain );
			Destroy( baseMaterial ); 
			Destroy (baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG); //※Repopで不具合出るのでDestroy必要！

			Destroy(GUI); //※Repopで不具合出るのでDestroy必要！
			Destroy(CurtainDefault3D); //※Repopで不具合出るのでDestroy必要！
			// Also closes the short menu when the popup goes away, through parentBase, so
			// parentBase.shortMenu must still exist when this runs during OnDestroy.
			parentBase.shortMenu.shortMenuActive(false, false); //S級Pop出てもShortMenu閉じない不具合対応

			proposeFlag = false;
		}
		else if( isActive == true ) {
			// InitView clears its texBase references after packing, so the unload that follows can
			// free the source images that now live only inside texMain.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false, false);
			showShortMenu = true;
		}
	}

	/// <summary>
	/// シーンがフレンド一覧から移動してくる時、friendListThreadから呼びだされ、一覧での状態を記録する
	/// </summary>
	/// <param name="state">State.</param>
	public void SetState(State state) {
		// Only stores the value. It affects the screen only if set before the next InitView.
		this.state = state;
	}

	/// <summary>
	/// 画面初期化処理
	/// </summary>
	public void InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		OnMouseDelegate<GUI3DTextBase> onMouseTextBase = new OnMouseDelegate<GUI3DTextBase>();
		OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		Vector3 gamenPos = new Vector3(0, 0, 0);

		// A new GUI root is made for every build; the popup window root (parentPopBG) hangs under
		// it.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;
		
		// Consecutive pairs such as 2/3 or 12/13 are a button's two images: ChangeTexture(0) shows
		// the first and ChangeTexture(1) the second. Index 40 is a single image for a disabled
		// propose button, and 41 is used for the avatar placeholder and all button covers.
		textureImagePaths = new string[] { 
			"Image/null",
			"Image/black_alpha",//1
			"Image/GUI/Button/button_193_0",//2
			"Image/GUI/Button/button_193_1",//3
			"Image/GUI/Icon/icon_012_0",
			"Image/GUI/Icon/icon_012_1",
			"Image/GUI/Icon/icon_012_2",
			"Image/GUI/Icon/icon_012_3",
			"Image/GUI/Icon/icon_012_4",
			"Image/GUI/Parts/parts_086",
			"Image/GUI/Parts/parts_108",
			"Image/GUI/Parts/parts_109",//11
			"Image/GUI/Button/button_271_0",
			"Image/GUI/Button/button_271_1",
			
			"Image/GUI/Button/button_268_0",
			"Image/GUI/Button/button_268_1",
			
			"Image/GUI/Button/button_267_0",
			"Image/GUI/Button/button_267_1",
			
			"Image/GUI/Button/button_269_0",
			"Image/GUI/Button/button_269_1",
			
			"Image/GUI/Button/button_270_0",
			"Image/GUI/Button/button_270_1",
			//22
			"Image/GUI/Button/button_312_0",
			"Image/GUI/Button/button_312_1",

			//24
			"Image/GUI/Button/button_292_0",
			"Image/GUI/Button/button_292_1",

			//26
			"Image/GUI/Button/button_291_0",
			"Image/GUI/Button/button_291_1",

			//28
			"Image/GUI/Icon/icon_015",
			"Image/GUI/Icon/icon_014",

			//30
			"Image/GUI/Button/button_293_0",
			"Image/GUI/Button/button_293_1",

			//32
			"Image/GUI/Button/button_294_0",
			"Image/GUI/Button/button_294_1",

			//34
			"Image/GUI/Button/button_299_0",
			"Image/GUI/Button/button_299_1",

			//36
			"Image/GUI/Button/button_300_0",
			"Image/GUI/Button/button_300_1",

			//38
			"Image/GUI/Button/button_301_0",
			"Image/GUI/Button/button_301_1",

			//40
			"Image/GUI/Button/button_269_2",

			//41
			"Image/GUI/Item/button_curtain"
		};
		
		// Every path is loaded; a failed load leaves a null entry in the array handed to
		// PackTextures.
		texBase = new Texture2D[ textureImagePaths.Length ];
		for (int i = 0;i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		//texMain作成
		texMain = new Texture2D( 0, 0 );
		// Packs all images into one atlas with 1 pixel padding and a 4096 limit. Unity scales the
		// images down if they do not fit, and the returned rects follow input order.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		//テクスチャーの作成
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);
		// Clearing these references leaves texMain as the only copy, so the UnloadUnusedAssets
		// call in setActive(true) can free the originals.
		for (int i = 0;i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		//popup背景作成
		System.GC.Collect ();
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		// matPopBG is a separate material for the nine-plane window; the window pieces are added
		// to popBGs and parented to parentPopBG.
		matPopBG = CommonFunc.Instance ().createMaterial (1.0f);
		
		//窓枠作成
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"],
			textureData.popTexture["window_008"],
			popBGWidth,
			popBGHeight,
			0,
			1.0f,
			popBGs,
			textureData.popRcUvs["window_008"],
			parentPopBG,
			gameData.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			onMouseTexture
			);
		
		//親パーツ作成
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 6.0f));
		Rect[] rectArray = new Rect[1];
		int[] textureIndexArray = new int[1];
		// textureIndexArray is a fresh int[1], so it holds {0}; the hidden element below uses the
		// first image.
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
		
		//カーソル作成
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, -5),
			rectArray,
			textureImagePaths[textureIndexArray[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			onMouseTexture
			);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, elements are created with the material actually on nullpopBG's renderer,
		// so the remaining parts share that instance.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//全体カーテンの設定
		rectArray = new Rect[1];
		// The full-screen curtain uses image 1. It sits 0.00001 behind the window on z and is
		// scaled by getScreenCurtain.
		textureIndexArray = new int[] { 1 };
		rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureIndexArray);

		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
		                                                new Vector3(0, 0, 0),
		                                                rectArray,
		                                                textureImagePaths[textureIndexArray[0]],
		                                                baseMaterial,
		                                                gameData.m_ScaleGUI,
		                                                onMouseTexture);
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// All buttons are created at this point, 0.0001 in front of the window, before being
		// shifted to their places.
		gamenPos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);
		rectArray = new Rect[1];
		textureIndexArray = new int[] { 10 };
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);

		//コールバック作成
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		onMouseTexture.onUpAsButton = null;
		
		rectArray = new Rect[2];
		textureIndexArray = new int[] { 2, 3 };
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
		// The end button uses images 2/3 at 50% width and 12% height. On a 500x800 popup the net
		// move is (0,-304) from gamenPos.
		endBtn = GUI3DTextureBase.Instantiate(0,
		                                      gamenPos,
		                                      rectArray,
		                                      textureImagePaths[textureIndexArray[0]],
		                                      baseMaterial,
		                                      gameData.m_ScaleGUI,
		                                      onMouseTexture);
		endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
		float x = popBGWidth * 0.5f; 
		float y = popBGHeight * 0.12f; 
		endBtn.transform.Translate (new Vector3 (x, y, 0)); 
		endBtn.transform.parent = GUI.transform;

		
		rectArray = new Rect[2];
		textureIndexArray = new int[] { 12, 13 };
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
		// Images 12/13, at 23.2% width and 62.3% height from the popup's lower-left corner.
		profileBtn = GUI3DTextureBase.Instantiate(0,
		                                          gamenPos,
		                                          rectArray,
		                                          textureImagePaths[textureIndexArray[0]],
		                                          baseMaterial,
		                                          gameData.m_ScaleGUI,
		                                          onMouseTexture);
		profileBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
		x = popBGWidth * 0.232f; 
		y = popBGHeight * 0.623f; 
		profileBtn.transform.Translate (new Vector3 (x, y, 0)); 
		profileBtn.transform.parent = GUI.transform;
		
		rectArray = new Rect[2];
		textureIndexArray = new int[] { 14, 15 };
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
		// Images 14/15, on the right at 72% width and 46% height. The board icons below are placed
		// relative to this button.
		bbsBtn = GUI3DTextureBase.Instantiate(0,
		                                      gamenPos,
		                                      rectArray,
		                                      textureImagePaths[textureIndexArray[0]],
		                                      baseMaterial,
		                                      gameData.m_ScaleGUI,
		                                      onMouseTexture);
		bbsBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
		x = popBGWidth * 0.72f; 
		y = popBGHeight * 0.46f; 
		bbsBtn.transform.Translate (new Vector3 (x, y, 0)); 
		bbsBtn.transform.parent = GUI.transform;

		// The board icons exist only when friendUserData was set before InitView. Both lose their
		// colliders, so taps reach bbsBtn beneath them.
		if (friendUserData != null) {
			//掲示板icon作成
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 28 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			bbsNewIcon = GUI3DTextureBase.Instantiate(0,
		                                      gamenPos,
		                                      rectArray,
		                                      textureImagePaths[textureIndexArray[0]],
		                                      baseMaterial,
		                                      gameData.m_ScaleGUI,
		                                      onMouseTexture);
			bbsNewIcon.transform.position = bbsBtn.transform.position;
			// Dropped below the board button by 0.6 of the icon's own height and moved 0.0001
			// nearer on z.
			bbsNewIcon.transform.Translate(new Vector3(0, -bbsNewIcon.transform.localScale.y * 0.6f, -0.0001f));
			bbsNewIcon.transform.parent = GUI.transform;
			bbsNewIcon.GetComponent<MeshCollider>().enabled = false;
			//掲示板reply作成
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 29 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			bbsReplyIcon = GUI3DTextureBase.Instantiate(0,
			                                          gamenPos,
			                                          rectArray,
			                                          textureImagePaths[textureIndexArray[0]],
			                                          baseMaterial,
			                                          gameData.m_ScaleGUI,
			                                          onMouseTexture);
			bbsReplyIcon.transform.position = bbsNewIcon.transform.position;
			// The x shift is half the icon's own current world x; an icon at x 100 moves to 150.
			bbsReplyIcon.transform.Translate(new Vector3(bbsReplyIcon.transform.position.x * 0.5f, 0, 0));
			bbsReplyIcon.transform.parent = GUI.transform;
			bbsReplyIcon.GetComponent<MeshCollider>().enabled = false;

			// A flag value of exactly 1 keeps an icon visible; any other value hides it.
			if (friendUserData.new_topic != 1) {
				bbsNewIcon.SetActive(false); 
			}
			if (friendUserData.new_reply != 1) {
				bbsReplyIcon.SetActive(false); 
			}
		}
		
		//農場へ行くまたはプロポーズボタン
		if (state == State.Friend && friendUserData.user_id != userData.m_user.id) {
			//農場へ行くボタンと婚約xxxx
			onMouseTexture.onUpAsButton = OnFarmHelp;
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 16, 17 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			farmHelpBtn = GUI3DTextureBase.Instantiate(0,
			                                           gamenPos,
			                                           rectArray,
			                                           textureImagePaths[textureIndexArray[0]],
			                                           baseMaterial,
			                                           gameData.m_ScaleGUI,
			                                           onMouseTexture);
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
			x = popBGWidth * 0.28f; 
			y = popBGHeight * 0.46f; 
			farmHelpBtn.transform.Translate (new Vector3 (x, y, 0)); 
			farmHelpBtn.transform.parent = GUI.transform;

			// The present button, at 72% width and 28% height, gets OnPresent on tap.
			onMouseTexture.onUpAsButton = OnPresent;

			//プレゼントボタンを作る
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 20, 21 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			presentBtn = GUI3DTextureBase.Instantiate(0,
			                                           gamenPos,
			                                           rectArray,
			                                           textureImagePaths[textureIndexArray[0]],
			                                           baseMaterial,
			                                           gameData.m_ScaleGUI,
			                                           onMouseTexture);
			presentBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
			x = popBGWidth * 0.72f; 
			y = popBGHeight * 0.28f; 
			presentBtn.transform.Translate (new Vector3 (x, y, 0)); 
			presentBtn.transform.parent = GUI.transform;


			// Default propose images, kept only when the unmarried checks fall through to plain
			// OnPropose.
			textureIndexArray = new int[] { 18, 19 };

			//以下で、フレンドの相手にプロポーズを申込み出来るか否かを判定
			//未婚で、自分と異性で、ともだち900以上、また相手の結婚番号が未婚(-1)であればプロポーズ可能
			if (userData.m_user.coupleIdx == -1 || proposeFlag == true) {
				// 既婚かたまたは相手の好感度が900以下の場合の処理、該当場合、プロポーズボタンを押下不可。
				if ( (int)userData.m_user.sex == friendUserData.sex) { //同性の時と、
					// Each blocked case clears every handler and uses single image 40, so the
					// button shows but does nothing.
					onMouseTexture.onUpAsButton = null;
					onMouseTexture.onDown = null;
					onMouseTexture.onUp = null;
					onMouseTexture.onExit = null;
					textureIndexArray = new int[] { 40 };
					CommonFunc.Instance().debugLog("gree");
				} else if ( friendUserData.friendship < 900) {
					onMouseTexture.onUpAsButton = null;
					onMouseTexture.onDown = null;
					onMouseTexture.onUp = null;
					onMouseTexture.onExit = null;
					textureIndexArray = new int[] { 40 };
					CommonFunc.Instance().debugLog("gree");
				} else if ( friendUserData.couple_idx != -1) {
					onMouseTexture.onUpAsButton = null;
					onMouseTexture.onDown = null;
					onMouseTexture.onUp = null;
					onMouseTexture.onExit = null;
					textureIndexArray = new int[] { 40 };
					CommonFunc.Instance().debugLog("gree");
				} else if (friendUserData.send_proposal_status == 1) { //未婚で自分から相手へプロポーズした場合、プロポーズ承認の状態になる。ステータスコード：1
					onMouseTexture.onUpAsButton = OnProposeConfirm;
					textureIndexArray = new int[] { 32, 33 }; //プロポーズ承認への遷移ポップアップ
				} else if (friendUserData.recv_proposal_status == 1) { //未婚で、相手から自分へプロポーズされた場合、プロポーズ返信の状態になる。ステータスコード：1
					onMouseTexture.onUpAsButton = OnProposeRequest;
					textureIndexArray = new int[] { 30, 31 }; //プロポーズ返信へ遷移
				} else {
					onMouseTexture.onUpAsButton = OnPropose;
				}

			} else {
				//既婚で、且つ相手が異性で、且つ相手の結婚番号が自分と一致している状態場合の処理、離婚状態になる
				if( (int)userData.m_user.sex != friendUserData.sex 
				   && friendUserData.couple_idx == userData.m_user.coupleIdx ) {
					onMouseTexture.onUpAsButton = OnDivorce;
					if (userData.m_user.divorceDttm != string.Empty && userData.m_user.divorceDttm != null) {
						if (userData.m_user.divorceUserId == userData.m_user.id) {
							textureIndexArray = new int[] { 38, 39 }; //離婚への遷移ポップアップ
						} else {
							textureIndexArray = new int[] { 36, 37 }; //離婚への遷移ポップアップ
						}
					} else {
						textureIndexArray = new int[] { 34, 35 }; //離婚への遷移ポップアップ
					}
				} else {
					// 自分は異性でない場合に、プロポーズボタンを押下不可
					onMouseTexture.onUpAsButton = null;
					onMouseTexture.onDown = null;
					onMouseTexture.onUp = null;
					onMouseTexture.onExit = null;
					textureIndexArray = new int[] { 40 };
				}
			}
			// getGUI3DRectArray returns one rect per chosen index, so the disabled button has a
			// single image.
			rectArray = new Rect[2];
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			proposeBtn = GUI3DTextureBase.Instantiate(0,
			                                          gamenPos,
			                                          rectArray,
			                                          textureImagePaths[textureIndexArray[0]],
			                                          baseMaterial,
			                                          gameData.m_ScaleGUI,
			                                          onMouseTexture);
			// Placed at 28% width and 28% height, below the farm help button.
			proposeBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0)); //パーツの左下に置く
			x = popBGWidth * 0.28f; 
			y = popBGHeight * 0.28f; 
			proposeBtn.transform.Translate (new Vector3 (x, y, 0)); 
			proposeBtn.transform.parent = GUI.transform;
		} else if (state == State.Search) {
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 22, 23 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			farmHelpBtn = GUI3DTextureBase.Instantiate(0, gamenPos, rectArray,
			                                           textureImagePaths[textureIndexArray[0]],
			                                           baseMaterial, gameData.m_ScaleGUI, onMouseTexture
			                                           );
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
			x = popBGWidth * 0.28f; 
			y = popBGHeight * 0.46f; 
			farmHelpBtn.transform.Translate (new Vector3 (x, y, 0)); 
			farmHelpBtn.transform.parent = GUI.transform;

		} else if (state == State.FriendApply) {
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 24, 25 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			farmHelpBtn = GUI3DTextureBase.Instantiate(0, gamenPos,
			                                           rectArray,	
			                                           textureImagePaths[textureIndexArray[0]],
			                                           baseMaterial, gameData.m_ScaleGUI,
			                                           onMouseTexture
			                                           );
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
			x = popBGWidth * 0.28f; 
			y = popBGHeight * 0.46f; 
			farmHelpBtn.transform.Translate (new Vector3 (x, y, 0)); 
			farmHelpBtn.transform.parent = GUI.transform;
		} else if (state == State.FriendRequest) {
			rectArray = new Rect[2];
			textureIndexArray = new int[] { 26, 27 };
			rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
			farmHelpBtn = GUI3DTextureBase.Instantiate(0, gamenPos,
			                                           rectArray,
			                                           textureImagePaths[textureIndexArray[0]],
			                                           baseMaterial, gameData.m_ScaleGUI,
			                                           onMouseTexture
			                                           );
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
			x = popBGWidth * 0.28f; 
			y = popBGHeight * 0.46f; 
			farmHelpBtn.transform.Translate (new Vector3 (x, y, 0)); 
			farmHelpBtn.transform.parent = GUI.transform;
		}
		
		
		//アバター作成
		onMouseTexture.onDown = null;
		onMouseTexture.onUp = null;
		onMouseTexture.onExit = null;
		onMouseTexture.onUpAsButton = null;

		rectArray = new Rect[1];
		// Built with image 41 and kept hidden until SetAvatar activates it and requests the real
		// texture.
		textureIndexArray = new int[] { 41 };
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);

		avatar = GUI3DTextureBase.Instantiate(0, gamenPos,
		                                      rectArray,
		                                      textureImagePaths[textureIndexArray[0]],
		                                      baseMaterial, gameData.m_ScaleGUI,
		                                      onMouseTexture
		                                      );
		avatar.transform.parent = GUI.transform;
		avatar.layer = (int)Layer.GUI;
		avatar.SetActive(false);

		//カーソル作成
		tutoCursor = (GameObject)Instantiate(Resources.Load( "Prefab/AvatarObject" ));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		float scaleX = tutoCursor.transform.localScale.x * gameData.m_ScaleGUI * 0.75f;
		float scaleY = tutoCursor.transform.localScale.y * gameData.m_ScaleGUI * 0.75f;
		float scaleZ = tutoCursor.transform.localScale.z;
		tutoCursor.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
		tutoCursor.transform.position = gamenPos;
		tutoCursor.transform.Translate( 0, 0, -0.0001f );
		tutoCursor.layer = (int)Layer.TutorialGUI;
		tutoCursor.transform.parent = GUI.transform;

		// Must follow every button's creation, since the covers copy each button's position and
		// scale.
		btnCurtain();
		// Example: a scaled popup height of 800 and a screen height of 1000 give -900, the offset
		// SetInitPosition applies before a rise.
		initPosY = -( popBGHeight + gameData.m_screen_height ) / 2;
		
	}

	/// <summary>
	/// ボタンカーテンを作る. ※要is2DCollider=falseで使用, 変更時注意
	/// </summary>
	public void btnCurtain() {
		// Runs only after InitView has made the buttons. Each cover is image 41 built with an
		// empty delegate, copies its button's position and scale, and moves 0.0001 nearer on z so
		// it sits in front of the button.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		Rect[] rectArray;
		int[] textureIndexArray;
		Vector3 gamenPos = new Vector3(0, 0, 0);

		rectArray = new Rect[1];
		textureIndexArray = new int[] { 41 };
		rectArray = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textureIndexArray);
		endBtnCur = GUI3DTextureBase.Instantiate(0, gamenPos,
		                                         rectArray,
		                                         textureImagePaths[textureIndexArray[0]],
		                                         baseMaterial, gameData.m_ScaleGUI,
		                                         onMouseTexture
		                                         );
		endBtnCur.transform.position = endBtn.transform.position;
		endBtnCur.transform.localScale = endBtn.transform.localScale;
		endBtnCur.transform.Translate(0, 0, -0.0001f);
		endBtnCur.transform.parent = GUI.transform;

		profileBtnCur = GUI3DTextureBase.Instantiate(0, gamenPos,
		                                      rectArray,
		                                      textureImagePaths[textureIndexArray[0]],
		                                      baseMaterial, gameData.m_ScaleGUI,
		                                      onMouseTexture
		                                      );
		profileBtnCur.transform.position = profileBtn.transform.position;
		profileBtnCur.transform.localScale = profileBtn.transform.localScale;
		profileBtnCur.transform.Translate(0, 0, -0.0001f);
		profileBtnCur.transform.parent = GUI.transform;

		bbsBtnCur = GUI3DTextureBase.Instantiate(0, gamenPos,
		                                      rectArray,
		                                      textureImagePaths[textureIndexArray[0]],
		                                      baseMaterial, gameData.m_ScaleGUI,
		                                      onMouseTexture
		                                      );
		bbsBtnCur.transform.position = bbsBtn.transform.position;
		bbsBtnCur.transform.localScale = bbsBtn.transform.localScale;
		bbsBtnCur.transform.Translate(0, 0, -0.0001f);
		bbsBtnCur.transform.parent = GUI.transform;

		//存在する場合のみ表示
		if (farmHelpBtn) {
			farmHelpBtnCur = GUI3DTextureBase.Instantiate(0, gamenPos,
			                                         rectArray,
			                                         textureImagePaths[textureIndexArray[0]],
			                                         baseMaterial, gameData.m_ScaleGUI,
			                                         onMouseTexture
			                                         );
			farmHelpBtnCur.transform.position = farmHelpBtn.transform.position;
			farmHelpBtnCur.transform.localScale = farmHelpBtn.transform.localScale;
			farmHelpBtnCur.transform.Translate(0, 0, -0.0001f);
			farmHelpBtnCur.transform.parent = GUI.transform;
		}
		//存在する場合のみ表示
		if (proposeBtn) {
			proposeBtnCur = GUI3DTextureBase.Instantiate(0, gamenPos,
			                                                  rectArray,
			                                                  textureImagePaths[textureIndexArray[0]],
			                                                  baseMaterial, gameData.m_ScaleGUI,
			                                                  onMouseTexture
			                                                  );
			proposeBtnCur.transform.position = proposeBtn.transform.position;
			proposeBtnCur.transform.localScale = proposeBtn.transform.localScale;
			proposeBtnCur.transform.Translate(0, 0, -0.0001f);
			proposeBtnCur.transform.parent = GUI.transform;
		}

		//存在する場合のみ表示
		if (presentBtn) {
			presentBtnCur = GUI3DTextureBase.Instantiate(0, gamenPos,
			                                            rectArray,
			                                            textureImagePaths[textureIndexArray[0]],
			                                            baseMaterial, gameData.m_ScaleGUI,
			                                            onMouseTexture
			                                            );
			presentBtnCur.transform.position = presentBtn.transform.position;
			presentBtnCur.transform.localScale = presentBtn.transform.localScale;
			presentBtnCur.transform.Translate(0, 0, -0.0001f);
			presentBtnCur.transform.parent = GUI.transform;
		}

	}


	/// <summary>
	/// サーバから取得したfriendUserのデータテーブルを、friendUserDataにセットする。
	/// 表示上默認は本人情報を如耶
	/// </summary>
	/// <param name="tempData">Temp data.</param>
	public void SetFriendUserData(FriendUser tempData) {
		// Also rebuilds userStatus from the new data, replacing any value given earlier through
		// SetUserStatus.
		friendUserData = tempData;
		userStatus = GetUserStatus ();
	}

	public void SetUserStatus(UserStatus tempStatus){
		userStatus = tempStatus;
	}


	/// <summary>
	/// 「戻る」ボタン処理
	/// </summary>
	public void OnNo(GUI3DTextureBase gui) {
		// Plays the back sound, restores the first image and starts the hide slide. Teardown waits
		// until Update sees the slide finish.
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}

	/// <summary>
	/// 「プロフィール」ボタン処理
	/// </summary>
	public void OnProfile(GUI3DTextureBase gui) {
		// The selected user id comes from userStatus, so it must be set. Each m_friendKind maps to
		// a ProfileKind (FriendList to Friend, ApplyConfirm to ApplyReply, Search to Search,
		// ProposeList to Propose) and any other kind gives None. The myHome scene change follows
		// the Hide call.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		Hide();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		CommonFunc.Instance().debugLog("friendPopup -> profile");
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setSelectUserId( userStatus.id );
		gameData.setHomeKind( HomeKind.Profile );
		ProfileKind profileKind = ProfileKind.None;
		if ( gameData.m_friendKind == FriendKind.FriendList ) {
			profileKind = ProfileKind.Friend;
		} else if( gameData.m_friendKind == FriendKind.ApplyConfirm ) {
			profileKind = ProfileKind.ApplyReply;
		} else if ( gameData.m_friendKind == FriendKind.Search ) {
			profileKind = ProfileKind.Search;
		} else if ( gameData.m_friendKind == FriendKind.ProposeList ) {
			profileKind = ProfileKind.Propose;
		}
		gameData.setProfileKind( profileKind );
		CommonFunc.Instance().changeScene("myHome");
	}

	/// <summary>
	/// 「掲示板」ボタン処理
	/// </summary>
	public void OnBBS(GUI3DTextureBase gui) {
		// Stores userStatus.id as the selected user before switching to the BBS scene.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		Hide();
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setSelectUserId( userStatus.id );
		CommonFunc.Instance().changeScene("BBS");
	}

	/// <summary>
	/// 「畑を手伝う」ボタン処理
	/// </summary>
	public void OnFarmHelp(GUI3DTextureBase gui) {
		// Marks the farm to open as a friend's farm, for userStatus.id, then loads MainFarm.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		Hide();
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setSelectUserId( userStatus.id );
		gameData.setSelectFarmType( FarmType.Friend );
		CommonFunc.Instance().changeScene("MainFarm");
	}
	
	/// <summary>
	/// Builds a new status from friendUserData's name, id and sex, so friendUserData must be set.
	/// The int sex value is cast straight to SexEnum.
	/// </summary>
	public UserStatus GetUserStatus() {
		UserStatus userStatus = new UserStatus();
		userStatus.setName ( friendUserData.name );
		userStatus.setId ( friendUserData.user_id );
		userStatus.setSex ( (SexEnum)friendUserData.sex );
		return userStatus;
	}

	/// <summary>
	/// 「プロポーズ」ボタン処理
	/// </summary>
	public void OnPropose(GUI3DTextureBase gui) {
		// Starts the hide slide, makes sure userStatus exists by building it from friendUserData
		// if needed, and sets showShortMenu false.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		Hide();
		CommonFunc.Instance().debugLog("friendPopup -> propose");
		if (userStatus == null) {
			userStatus = GetUserStatus();
		}

		showShortMenu = false;
	}

	/// <summary>
	/// 婚約への移行処理
	/// </summary>
	public void OnProposeConfirm(GUI3DTextureBase gui) {
		// Same pattern as OnPropose: hide, build userStatus if it is null, and set showShortMenu
		// false.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		Hide();
		CommonFunc.Instance().debugLog("friendPopup -> proposeConfirm");
		AppGameData gameData = AppFunc.Instance().getGameData();
		if (userStatus == null) {
			userStatus = GetUserStatus();
		}
		showShortMenu = false;
	}

	// S級ポップを通し婚約返信ポップアップへ遷移
	public void OnProposeRequest(GUI3DTextureBase gui) {
		// Same pattern, tied to the pending received proposal chosen in InitView.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		Hide();
		CommonFunc.Instance().debugLog("friendPopup -> proposeRequest");
		AppGameData gameData = AppFunc.Instance().getGameData();
		if (userStatus == null) {
			userStatus = GetUserStatus();
		}
		showShortMenu = false;
	}

	public void OnDivorce(GUI3DTextureBase gui) {
	}
	

	/// <summary>
	/// 「プレゼントを送る」ボタン処理
	/// </summary>
	public void OnPresent(GUI3DTextureBase gui) {
		// Plays the tap sound, restores the first image, and starts the hide slide.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		Hide();
		CommonFunc.Instance().debugLog("friendPopup -> present");
		AppGameData gameData = AppFunc.Instance().getGameData();
	}

	public void OnApply(GUI3DTextureBase gui) {
		// Starts the hide and sets showShortMenu false. This one logs before calling Hide.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> apply");
		Hide();
		showShortMenu = false;
	}

	public void OnApplyConfirm(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> applyConfirm");
		Hide();
		showShortMenu = false;
	}

	public void OnApplyRequest(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> applyRequest");
		Hide();
		showShortMenu = false;
	}

	/// <summary>
	/// ボタンを押下
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnDown(GUI3DTextureBase gui) {
		// Shows image 1, the second of the button's pair; OnBtnUp and OnBtnExit switch back to
		// image 0.
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// ボタンを離した
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// ボタン領域から離れた
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// 画面切り替え時の「ぱっ」
	/// </summary>
	public void Rise() {
		// SetInitPosition moves the popup relative to where it is now, so it relies on the object
		// being at y 0, where Update leaves it after a hide. The load mask is turned off once the
		// rise starts.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// 画面を隠す.
	/// </summary>
	public void Hide() {
		// Update keeps the current moveY, which the end of the rise set to a large negative step.
		// A rise cut short still has a positive step, so it is set here.
		if (moveY > 0) {
			// Example: consMoveY 100 and a GUI rect height of 2 give a step of -1000 per frame.
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// 初期位置をセットする.
	/// </summary>
	public void SetInitPosition() {
		// A relative move by initPosY, not an absolute placement, so calling it twice moves the
		// popup down twice.
		gameObject.transform.Translate(new Vector3(0, initPosY, 0));
	}

	/// <summary>
	/// MonoBehaviour method.
	/// </summary>
	void Update() {
		// While isAnime is true, the popup moves by moveY every frame before the direction check,
		// so the last frame can overshoot and the end cases snap it back.
		if (isAnime == true) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			gameObject.transform.Translate (new Vector3 (0, moveY, 0));
			switch (dirAnime) {
			case 1:
				if (moveY > 0) {
					// Example: from -900 at 100 per frame, y reaches 0 on frame nine, which is not
					// above zero, and 100 on frame ten, which ends the rise. The popup snaps to
					// the origin and a fast downward step is stored for the next Hide.
					if (gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3 (0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// Example: with a step of -500 from y 0, the second frame reaches -1000, which is
				// at or below -900. The slide stops, the step turns positive again, the curtain
				// goes away, setActive(false) tears down the GUI and the object returns to the
				// origin for the next rise.
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}


	public void setTutoFriendEntry080(TutorialFriendEntry.Scene nextTutoScene) {
		// The cursor goes to the button's lower-right corner: half its scale right and half down.
		// farmHelpBtn and its cover must exist, so InitView must have built a farm help button for
		// the current state.
		tutoCursor.transform.position = farmHelpBtn.transform.position;
		tutoCursor.transform.Translate(farmHelpBtn.transform.localScale.x / 2, -farmHelpBtn.transform.localScale.y / 2, 0);
		farmHelpBtnCur.SetActive(false);

		OnMouseDelegate<GUI3DTextureBase> onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		// Replaces the button's handlers. On tap, the parent's friend-entry tutorial moves to the
		// given scene, the cursor hides, tutoFriendApply receives userStatus, is activated and
		// rises, and the cover returns.
		onMouseTexture.onUpAsButton = (g)=>{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			parentBase.tutoFriendApply.SetInfo(userStatus);
			parentBase.tutoFriendApply.setActive(true);
			parentBase.tutoFriendApply.Rise();
			farmHelpBtnCur.SetActive(true);
		};
		farmHelpBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( onMouseTexture );
	}

	public void setTutoFriendEntry150(TutorialFriendEntry.Scene nextTutoScene) {
		// Same as setTutoFriendEntry080, but the tap opens tutoFriendApplyRequest.
		tutoCursor.transform.position = farmHelpBtn.transform.position;
		tutoCursor.transform.Translate( farmHelpBtn.transform.localScale.x / 2, -farmHelpBtn.transform.localScale.y / 2, 0 );
		farmHelpBtnCur.SetActive(false);

		OnMouseDelegate<GUI3DTextureBase> onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		onMouseTexture.onUpAsButton = (g)=>{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			parentBase.tutoFriendApplyRequest.SetInfo(userStatus);
			parentBase.tutoFriendApplyRequest.setActive(true);
			parentBase.tutoFriendApplyRequest.Rise();
			farmHelpBtnCur.SetActive(true);
		};
		farmHelpBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( onMouseTexture );
	}

	public void setTutoWriteComment020(TutorialWriteComment.Scene nextTutoScene) {
		// bbsNewIcon exists only if friendUserData was set at build time. It is forced visible
		// here whatever new_topic held.
		tutoCursor.transform.position = bbsBtn.transform.position;
		tutoCursor.transform.Translate( bbsBtn.transform.localScale.x / 2, -bbsBtn.transform.localScale.y / 2, 0 );
		bbsNewIcon.SetActive(true);
		bbsBtnCur.SetActive(false);

		OnMouseDelegate<GUI3DTextureBase> onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		// The tap only advances the write-comment tutorial scene, hides the cursor and restores
		// the cover; it opens no popup of its own.
		onMouseTexture.onUpAsButton = (g)=>{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialWriteComment.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			bbsBtnCur.SetActive(true);
		};
		bbsBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( onMouseTexture );
	}

		/// <summary>
		/// Sets the tuto present020.
		/// </summary>
		/// <param name="nextTutoScene">Next tuto scene.</param>
		public void setTutoPresent020(TutorialPresent.Scene nextTutoScene) {
			// presentBtn and its cover exist only in the Friend state with a friend other than the
			// user, so this needs that view.
			tutoCursor.transform.position = presentBtn.transform.position;
			tutoCursor.transform.Translate( presentBtn.transform.localScale.x / 2, -presentBtn.transform.localScale.y / 2, 0 );
			presentBtnCur.SetActive(false);
			
			OnMouseDelegate<GUI3DTextureBase> onMouseTexture;
			onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
			onMouseTexture.onDown = OnBtnDown;
			onMouseTexture.onUp = OnBtnUp;
			onMouseTexture.onExit = OnBtnExit;
			// On tap, userStatus is rebuilt from friendUserData before it is passed to
			// tutoFriendPresent, whose scene is set to SetCircle. Unlike the other handlers here,
			// this one calls no Rise.
			onMouseTexture.onUpAsButton = (g)=>{
				CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
				g.ChangeTexture(0);
				SingletonAudio<SoundPlayer>.instance.playSE("tap");
				parentBase.tutorialPresent.scene = nextTutoScene;
				parentBase.tutoFriendPresent.setActive(true);
				userStatus = GetUserStatus();
				parentBase.tutoFriendPresent.SetInfo(userStatus);
				parentBase.tutoFriendPresent.scene = TutoFriendPresent.Scene.SetCircle;
				tutoCursor.SetActive(false);
				presentBtnCur.SetActive(true);
			};
			presentBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( onMouseTexture );
		}

	/// <summary>
	/// Sets the tuto propose020.
	/// </summary>
	/// <param name="nextTutoScene">Next tuto scene.</param>
	public void setTutoPropose020(TutorialPropose.Scene nextTutoScene) {
		// Needs proposeBtn, built only in the Friend state with a friend other than the user,
		// whatever marriage case picked its images.
		tutoCursor.transform.position = proposeBtn.transform.position;
		tutoCursor.transform.Translate( proposeBtn.transform.localScale.x / 2, -proposeBtn.transform.localScale.y / 2, 0 );
		proposeBtnCur.SetActive(false);

		OnMouseDelegate<GUI3DTextureBase> onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		// Replacing the handlers also drops whatever InitView's marriage checks assigned, so even
		// a disabled propose button becomes tappable here. On tap, tutoProposeApply gets a rebuilt
		// userStatus and null for its second argument, then rises.
		onMouseTexture.onUpAsButton = (g)=>{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPropose.scene = nextTutoScene;
			userStatus = GetUserStatus();
			parentBase.tutoProposeApply.setActive(true);
			parentBase.tutoProposeApply.setInfo(userStatus, null);
			parentBase.tutoProposeApply.Rise();
			tutoCursor.SetActive(false);
			proposeBtnCur.SetActive(true);
		};
		proposeBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( onMouseTexture );

	}

	/// <summary>
	/// Sets the tuto propose080.
	/// </summary>
	/// <param name="nextTutoScene">Next tuto scene.</param>
	public void setTutoPropose080(TutorialPropose.Scene nextTutoScene) {
		// Same placement and cover handling as setTutoPropose020.
		tutoCursor.transform.position = proposeBtn.transform.position;
		tutoCursor.transform.Translate( proposeBtn.transform.localScale.x / 2, -proposeBtn.transform.localScale.y / 2, 0 );
		proposeBtnCur.SetActive(false);
		
		OnMouseDelegate<GUI3DTextureBase> onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		onMouseTexture.onUpAsButton = (g)=>{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialPropose.scene = nextTutoScene;
			parentBase.tutoProposeRequest.setActive(true);

			userStatus = GetUserStatus();
			// Passes the friend's received-proposal expiry and avatar from friendUserData, which
			// must still be set when the tap happens.
			parentBase.tutoProposeRequest.setInfo(userStatus, 
			                             friendUserData.recv_proposal_expiry,
			                             friendUserData.avatar);
			parentBase.tutoProposeRequest.Rise();
			tutoCursor.SetActive(false);
			proposeBtnCur.SetActive(true);
		};
		proposeBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( onMouseTexture );
	}
}
