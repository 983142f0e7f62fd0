/*
 * Runs a user's message-board screen. It builds a 3D GUI from one packed texture atlas, fetches
 * pages of topics from the server, and lays each topic out as a row under a scrollable parent. It
 * also posts new topics or profile comments typed on the touch keyboard. A per-frame state machine
 * in Update orders the work: SetList or SetAddList sends a "board.topic_list" request, SetListWait
 * polls the request flag, UpdateMsk clears the mask, and Update handles keyboard results, inertial
 * scrolling and the scrollbar. Server callbacks fill BBSInfoList, bbListUser, userStatus and
 * wearAvatar, and then setBtn and setList rebuild buttons and rows from that shared state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 掲示板メインクラス
/// </summary>
public class BBSMain : MonoBehaviour
{
	/// <summary>
	/// プロフィールに表示されるコメントの文字数
	/// </summary>
	public const int commentFontSize = 44;

	/// <summary>
	///　ボタンID
	/// </summary>
	public enum BtnId
	{
		/// <summary>
		/// 書き込み
		/// </summary>
		Write,
		/// <summary>
		/// プロフィール挨拶
		/// </summary>
		Greeting,
		/// <summary>
		/// レス
		/// </summary>
		Reply,
	};

	/// <summary>
	/// シーン
	/// </summary>
	public enum Scene
	{
		/// <summary>
		/// リスト取得
		/// </summary>
		SetList,
		/// <summary>
		/// リスト追加取得
		/// </summary>
		SetAddList,
		/// <summary>
		/// リスト取得・追加取得後
		/// </summary>
		SetListWait,
		/// <summary>
		/// 更新
		/// </summary>
		UpdateMsk,
		/// <summary>
		/// 更新
		/// </summary>
		Update,
	};

	/// <summary>
	/// 親クラス
	/// </summary>
	public BBSBase	parentBase{get; private set;}

	/// <summary>
	/// Gui
	/// </summary>
	public GameObject										GUI{get; private set;}

	/// <summary>
	/// 背景
	/// </summary>
	public GameObject										background{get; private set;}

	/// <summary>
	/// 農場へボタン
	/// </summary>
	public GameObject										farmBtn{get; private set;}

	/// <summary>
	/// 友達解除/友達リクエストボタン
	/// </summary>
	public GameObject										friendBtn{get; private set;}
	/// <summary>
	/// プロフィールへボタン
	/// </summary>
	public GameObject										profileBtn{get; private set;}
	/// <summary>
	/// 更新ボタン
	/// </summary>
	public GameObject										updateBtn{get; private set;}
	/// <summary>
	/// 通報ボタン
	/// </summary>
	public GameObject										reportBtn{get; private set;}
	/// <summary>
	/// 書き込みボタン
	/// </summary>
	public GameObject										writeBtn{get; private set;}
	/// <summary>
	/// 定型文ボタン
	/// </summary>
	public GameObject										fixedPhraseBtn{get; private set;}

	///// <summary>
	///// スクロールバー背景
	///// </summary>
	public GameObject										scrollBarList{get; private set;}
	///// <summary>
	///// スクロールマーク 上
	///// </summary>
	public GameObject										scrollUpMarkList{get; private set;}
	///// <summary>
	///// スクロールマーク 下
	///// </summary>
	public GameObject										scrollDownMarkList{get; private set;}

	/// <summary>
	/// プロフィールメッセージ
	/// </summary>
	public GameObject										comment{get; private set;}
	/// <summary>
	/// 続きを見るボタン
	/// </summary>
	public GameObject										commentContinue{get; private set;}
	/// <summary>
	/// 掲示板へのコメントボタン
	/// </summary>
	public GameObject										greetingBtn{get; private set;}

	/// <summary>
	/// アバター
	/// </summary>
	public GameObject										avatar{get; private set;}
	/// <summary>
	/// アバターオブジェクト
	/// </summary>
	public GameObject										avatarObjBG{get; private set;}
	/// <summary>
	/// アバターオブジェクト
	/// </summary>
	public GameObject										avatarObjFT{get; private set;}
	/// <summary>
	/// プレート
	/// </summary>
	public GameObject										plate{get; private set;}
	/// <summary>
	/// プレートテキスト
	/// </summary>
	public GameObject										plateName{get; private set;}

	//// <summary>
	//// リスト管理
	//// </summary>
	public GameObject										listParent{get; private set;}
	//// <summary>
	//// リスト背景
	//// </summary>
	public List<GameObject>									listBase{get; private set;}
	//// <summary>
	//// リスト背景フレーム
	//// </summary>
	public List<GameObject>									face{get; private set;}
	//// <summary>
	//// リスト名前
	//// </summary>
	public List<GameObject>									nameText{get; private set;}
	//// <summary>
	//// リスト投稿時間
	//// </summary>
	public List<GameObject>									timeText{get; private set;}
	//// <summary>
	//// リスト投稿本文
	//// </summary>
	public List<GameObject>									commentText{get; private set;}
	///// <summary>
	///// リストレポートボタン
	///// </summary>
	public List<GameObject>									reportList{get; private set;}
	///// <summary>
	///// リストレスボタン
	///// </summary>
	public List<GameObject>									replyObjList{get; private set;}
	///// <summary>
	///// リストレス件数
	///// </summary>
	public List<GameObject>									replyNumList{get; private set;}
	///// <summary>
	///// リスト良かったボタン
	///// </summary>
	public List<GameObject>									goodObjList{get; private set;}
	///// <summary>
	///// リスト良かった件数
	///// </summary>
	public List<GameObject>									goodNumList{get; private set;}
	///// <summary>
	///// リスト最新レスアイコン
	///// </summary>
	public List<GameObject>									newReplyList{get; private set;}

	///// <summary>
	///// リスト背景フレーム
	///// </summary>
	public List<GameObject>									faceBG{get; private set;}

	/// <summary>
	/// 項目がありませんテキスト
	/// </summary>
	public GameObject										explainListText{get; private set;}

	/// <summary>
	/// ドラッグ判定
	/// </summary>
	public bool 											isDraged{get; private set;}

	/// <summary>
	/// Y座標
	/// </summary>
	public float											moveY{get; private set;}
	/// <summary>
	/// 前回Y座標
	/// </summary>
	public float											pastY{get; private set;}
	/// <summary>
	/// Y座標ドラック上限
	/// </summary>
	public float											dragLmtTop{get; private set;}
	/// <summary>
	/// Y座標ドラック下限
	/// </summary>
	public float											dragLmtBottom{get; private set;}
	/// <summary>
	/// 現在Y座標
	/// </summary>
	public float											nowY{get; private set;}
	/// <summary>
	/// 画面カーテン
	/// </summary>
	public GameObject										CurtainDefault{get; private set;}
	/// <summary>
	/// スクロール背景
	/// </summary>
	public List<GameObject>									scrollBGs;
	/// <summary>
	/// スクロールバー背景 親
	/// </summary>
	public GameObject 										parentScrollBG;
	/// <summary>
	/// スクロールバー背景 パーツマテリアル
	/// </summary>
	public Material											matScrollBG;
	/// <summary>
	/// スクロールバー背景 横幅
	/// </summary>
	public float											scrollBGWidth = 0.6356f;
	/// <summary>
	/// スクロールバー背景 縦幅
	/// </summary>
	public float											scrollBGHeight = 0.7363f;

	/// <summary>
	/// アバターフレーム
	/// </summary>
	public List<GameObject>									avatarBGs;
	/// <summary>
	/// アバターフレーム 親
	/// </summary>
	public GameObject 										parentAvatarBG;
	/// <summary>
	/// アバターフレーム パーツマテリアル
	/// </summary>
	public Material											matAvatarBG;
	/// <summary>
	/// アバターフレーム 横幅
	/// </summary>
	public float											avatarBGWidth = 156.0f;
	/// <summary>
	/// アバターフレーム 縦幅
	/// </summary>
	public float											avatarBGHeight = 175.0f;

	/// <summary>
	///　初回作成フラグ
	/// </summary>
	public bool 											initCreateFlag = true;

	public bool												maskFlag;

	/// <summary>
	/// Current step of the Update state machine. Init starts it at Update, so nothing is requested
	/// until OnUpdate, a successful post, an error dialog or the drag-to-bottom check sets SetList
	/// or SetAddList.
	/// </summary>
	public Scene											scene;
	/// <summary>
	/// Which keyboard request is pending. OnEdit sets Greeting and OnWrite sets Write. When the
	/// keyboard closes, Update reads this to choose between user.set_comment and board.post_topic.
	/// </summary>
	public BtnId 											btnId;

	//背景モデルに割り当てた空のゲームオブジェクト
	public GameObject										nullObj;

	/// <summary>
	/// Text most recently shown or typed. setComment and setList copy the owner's comment into it,
	/// OnEdit opens the keyboard with it, Update stores the submitted text in it, and a successful
	/// post clears it.
	/// </summary>
	public string											tempComment;

	//キーボード
	private TouchScreenKeyboard 							keyBoard;
	/// <summary>
	/// True while a keyboard opened by OnEdit or OnWrite is pending. While it is set, a second
	/// keyboard cannot be opened and Update polls keyBoard every frame until it is done or hidden.
	/// </summary>
	private bool 											iskBoard;

	// テクスチャのパス
	public string[]											textureImagePaths;
	// 単体テクスチャ
	public Texture2D[]										texBase;
	// 合成テクスチャ
	public Texture2D 										texMain;
	// 取得したテクスチャのサイズ
	public Rect[]											rectUVs;
	/// <summary>
	/// Material over the packed atlas texMain. InitView replaces it with the background renderer's
	/// shared material, and every textured element and list row is built with it. setActive(false)
	/// and OnDestroy destroy it, so it exists only while the view is built.
	/// </summary>
	public Material											baseMaterial;
	/// <summary>
	/// Shared text material, taken from the empty nullObj text in InitView and passed to every
	/// later 3D text so that they all render with one material.
	/// </summary>
	public Material											baseTextMaterial;

	/// <summary>
	///　掲示板タッチ初期座標y
	/// </summary>
	public float 											initTouchPos;
	/// <summary>
	/// 掲示板タッチ判定
	/// </summary>
	public bool 											isInitTap;

	/// <summary>
	/// 掲示板慣性力y
	/// </summary>
	public float 											impact;

	/// <summary>
	/// 掲示板慣性力y
	/// </summary>
	public bool 											isImpact;

	/// <summary>
	/// 既読処理状況
	/// </summary>
	public bool												addReadLogFlag;

	/// <summary>
	/// スクロールバー下限
	/// </summary>
	public float 										scrollBtmTrans;
	/// <summary>
	/// スクロールバー初期座標
	/// </summary>
	public Vector3 										scrollBarInitPos;

	/// <summary>
	/// Topics shown on the board, one per row. Index i here matches index i of listBase, nameText,
	/// timeText, commentText, faceBG, replyObjList, replyNumList, goodObjList, goodNumList and
	/// newReplyList, because setList appends exactly one of each per topic.
	/// </summary>
	public List<BoardTopicListInfo>						BBSInfoList;
	/// <summary>
	/// User records returned with the topics. setList matches them to topics by name to colour rows
	/// and show avatars, and OnListReportTap matches them by user id to find the author for the
	/// popup.
	/// </summary>
	public List<OtherUserData>							bbListUser;
	/// <summary>
	/// Passed unchanged to the topic popup in OnListReportTap; nothing in this class assigns it.
	/// </summary>
	public int 											ouid;
	/// <summary>
	/// Board owner's profile comment. getRequestBBList resets it to empty before reading
	/// userStatus.comment, and getRequestBBWriteEdit replaces it with the comment the server
	/// returns.
	/// </summary>
	public string 										OUserComment;

	/// <summary>
	/// Board owner's profile, filled by setBoardOwner from the "owner" object of the topic-list
	/// response. Its id decides whether the greeting area is enabled, and its sex picks the avatar
	/// frame colour in setList.
	/// </summary>
	public UserStatus 									userStatus;
	/// <summary>
	/// Owner's worn avatar. Init gives it empty itemIds and seriesIds lists, and setWearAvatar
	/// fills it from "owner_avatar". setList passes its hash and itemIds on to draw the owner
	/// avatar.
	/// </summary>
	public UserWearAvatar								wearAvatar;

	public bool 										reportFlag;

	/// <summary>
	/// False for a full reload (getServerBBList) and true when appending the next page
	/// (getServerAddBBList). getRequestBBList clears the topic and user lists only when it is
	/// false, and setList keeps the current scroll offset only when it is true.
	/// </summary>
	public bool											listAddFlag;	// リスト追加取得

	/// <summary>
	/// Whether the viewer is a friend of the board owner, parsed from "is_friend". It selects the
	/// button set in setBtn, the navigation kind in setList and the popup kind range in
	/// OnListReportTap.
	/// </summary>
	public bool 										isFriendFlag;	// 友達判定

	/// <summary>
	/// Total topic count parsed from "total_results"; 0 when the response lacks it.
	/// </summary>
	public int											topicMax;
	/// <summary>
	/// Zero-based page index. It is reset to 0 for a full load and incremented before each append
	/// request, then overwritten with the "page" value the server returns.
	/// </summary>
	public int											page;

	/// <summary>
	/// BBSMainインスタンス作成
	/// </summary>
	/// <param name="parent">親ゲームオブジェクト</param>
	public static BBSMain Instantiate(BBSBase parent)
	{
		// Creates the host object under the parent's GUI transform and initialises it. Init ends
		// with SetActive(false), so the returned component stays hidden and builds no view until
		// setActive(true) is called.
		GameObject gO = new GameObject("BBSMain");
		gO.transform.parent = parent.GUI.transform;
		
		gO.AddComponent<BBSMain>();
		
		gO.GetComponent<BBSMain>().Init(parent);
		
		return gO.GetComponent<BBSMain>();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// 変数の初期化を行う。
	/// <param name="parent">親オブジェクト</param>
	public void Init(BBSBase parent)
	{
		// The scroll window size is stored as fractions of the screen and converted to absolute
		// sizes here. The multiply works in place, so Init must run only once per instance or the
		// sizes are scaled again.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs					= new List<GameObject>();
		matScrollBG					= CommonFunc.Instance().createMaterial(1.0f);
		// The avatar frame size is given in unscaled GUI units. For example, 156 × 175 at ScaleGUI
		// 2 becomes 312 × 350.
		avatarBGWidth				*= AppFunc.Instance().getGameData().m_ScaleGUI;
		avatarBGHeight				*= AppFunc.Instance().getGameData().m_ScaleGUI;
		avatarBGs					= new List<GameObject>();
		matAvatarBG					= CommonFunc.Instance().createMaterial(1.0f);
		// Starting in Update means no list request is sent until something sets scene to SetList.
		scene						= Scene.Update;
		AppGameData gd				= AppFunc.Instance().getGameData();
		AppUserData ud				= AppFunc.Instance().getUserData();
		string[] buf				= new string[2];
		addReadLogFlag				= false;

		reportFlag					= false;

		parentBase					= parent;

		isFriendFlag				= false;

		//staticリスト初期化
		listBase					= new List<GameObject>();
		nameText					= new List<GameObject>();
		timeText					= new List<GameObject>();
		commentText					= new List<GameObject>();
		reportList					= new List<GameObject>();
		face						= new List<GameObject>();
		faceBG						= new List<GameObject>();
		replyObjList				= new List<GameObject>();
		replyNumList				= new List<GameObject>();
		goodObjList					= new List<GameObject>();
		goodNumList					= new List<GameObject>();
		newReplyList				= new List<GameObject>();

		//リスト初期化
		BBSInfoList					= new List<BoardTopicListInfo>();
		bbListUser					= new List<OtherUserData>();

		//掲示板基盤プロフィールコメント初期化
		OUserComment				= string.Empty;

		userStatus					= new UserStatus();
		wearAvatar					= new UserWearAvatar();
		wearAvatar.itemIds			= new List<int>();
		wearAvatar.seriesIds		= new List<int>();

		scrollBarInitPos 			= new Vector3();

		// Keeps the board hidden after creation. setActive(true) builds the view with InitView and
		// shows it.
		gameObject.SetActive( false );
	}
	
	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );

		setActive( false );
	}

	/// <summary>
	/// アクティブ状態を変更
	/// </summary>
	/// <param name="isActive">アクティブフラグ</param>
	public void setActive( bool isActive )
	{

		// Deactivating tears the view down. The atlas texture, both shared materials, the list
		// parent, the GUI tree and the curtain are destroyed, so a later setActive(true) has to
		// rebuild all of them through InitView.
		gameObject.SetActive( isActive );
		
		if( !isActive )
		{
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );

			Destroy( listParent );
			Destroy( GUI );

			Destroy( CurtainDefault );

			parentBase.shortMenu.shortMenuActive( true, false );
		}
		else
		{
			// Rebuilds every static GUI object and the atlas. List rows appear only after the next
			// list response reaches setList.
			InitView();

			// Frees assets that became unreferenced when InitView dropped its source textures,
			// then hides the loading indicator.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

			parentBase.shortMenu.shortMenuActive( true, false );
		}
	}

	/// <summary>
	/// Builds the static screen. The steps are: pack the textures into an atlas, then create the
	/// background, owner frame and avatar, curtain, scroll window, scroll marks and bar, name
	/// plate, profile comment, buttons and the empty-list message. Positions start from screen
	/// fractions converted by setGUI3DPosition or from the background's scale, and are then shifted
	/// by half sizes so edges line up.
	/// </summary>
	public void InitView()
	{
		AppGameData gd			= AppFunc.Instance().getGameData();
		AppUserData ud			= AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos				= new Vector3( 0.0f, 0.0f, 0.0f );

		GUI						= new GameObject( "GUI" );
		GUI.transform.parent	= transform;

		listParent				= new GameObject( "List3D" );
		listParent.transform.parent = GUI.transform;

		parentScrollBG			= new GameObject( "parentScrollBG" );
		parentScrollBG.transform.parent = GUI.transform;

		parentAvatarBG			= new GameObject( "parentAvatarBG" );
		parentAvatarBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// Order matters here. Every textureIndex below is a position in this array and, after
		// packing, in rectUVs. Button entries come in pairs: the first is the normal image and the
		// second the pressed one, matching ChangeTexture(0) in OnBtnUp and ChangeTexture(1) in
		// OnBtnDown.
		textureImagePaths = new string[] 
			{
				"Image/GUI/Window/window_006",

				"Image/null",
				"Image/null",

				"Image/GUI/Button/button_055_0",
				"Image/GUI/Button/button_055_1",

				"Image/null",
				"Image/null",

				"Image/GUI/Button/button_056_0",
				"Image/GUI/Button/button_056_1",

				"Image/GUI/Button/button_091_0",
				"Image/GUI/Button/button_091_1",

				"Image/GUI/Button/button_264_0",
				"Image/GUI/Button/button_264_1",

				"Image/GUI/Button/button_096_0",
				"Image/GUI/Button/button_096_1",

				"Image/GUI/Parts/parts_015_0",
				"Image/GUI/Parts/parts_015_0",
				"Image/GUI/Parts/parts_017",
				"Image/GUI/Parts/parts_020",
				"Image/GUI/Parts/parts_021",

				"Image/null",
				"Image/null",

				"Image/black_alpha",

				"Image/GUI/Parts/parts_045_0",
				"Image/GUI/Parts/parts_045_2",
				"Image/null",

				"Image/GUI/Parts/parts_143_0",

				"Image/GUI/Item/scrollMark",

				"Image/GUI/Button/button_166_0",
				"Image/GUI/Button/button_166_1",
				"Image/GUI/Button/button_295_0",
				"Image/GUI/Button/button_295_1",

				"Image/GUI/Icon/icon_029_1",
				"Image/GUI/Icon/icon_029_0",
				"Image/GUI/Icon/icon_030_1",
				"Image/GUI/Icon/icon_030_0",
				"Image/GUI/Icon/icon_035",
			};

		// Step1）テクスチャを全部読み込む
		texBase = new Texture2D[textureImagePaths.Length];
		for (int loop = 0; loop < textureImagePaths.Length; loop++)
		{
			// Each path is loaded from Resources and cast to Texture2D. A path that does not
			// resolve to a texture leaves a null entry in texBase.
			texBase[loop] = Resources.Load(textureImagePaths[loop]) as Texture2D;
		}
		
		// Step2）一つのテクスチャにパックする
		// Texture2D をインスタンス化
		texMain = new Texture2D(0, 0);
		// PackTextures() メソッドを使って、読み込んだテクスチャのパックを行う
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// baseマテリアル作成
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// パックしたテクスチャをshaderに適用
		baseMaterial.mainTexture = texMain;
		// rectUVs from PackTextures holds one UV rect per input texture in textureImagePaths
		// order, with 1-pixel padding and an atlas of at most 4096 pixels a side. That is why
		// every textureIndex below can index both arrays. The white tint leaves the atlas colours
		// unchanged.
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Step3）テクスチャを全部Destroy
		for (int loop = 0; loop < textureImagePaths.Length; loop++)
		{
			// Only the array references are dropped. texMain keeps the packed pixels, while
			// GC.Collect and the UnloadUnusedAssets call in setActive can release the original
			// textures.
			texBase[loop] = null;
		}
		// メモリも解放しとく
		System.GC.Collect();

		// 背景画像

		Rect[] uvWork			= new Rect[1];
		// A fresh int[1] holds 0, so the background is drawn from entry 0 of the atlas.
		int[] textureIndex		= new int[1];
		
		uvWork					= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		background				= GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0.0f, 10.0f ), uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		// Layer 2 is Unity's built-in Ignore Raycast layer. Display-only parts go there so they do
		// not catch taps. List rows and buttons are never moved to it, so they keep receiving
		// input.
		background.layer		= 2;
		background.transform.parent = GUI.transform;
		
		// From here on, baseMaterial refers to the material the background renderer actually uses,
		// and every later textured element is built with it.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// nullObj carries empty text; its renderer's shared material becomes baseTextMaterial for
		// the texts created later.
		nullObj = GUI3DTextBase.Instantiate(0,string.Empty,pos,TextAnchor.MiddleCenter,TextAlignment.Center,10, Color.black, onMouse,null);
		nullObj.layer                  =  2;
		nullObj.transform.parent       =  GUI.transform;
		
		baseTextMaterial               =  nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		AppTextureData td			= AppFunc.Instance().getTextureData();

		// Builds the avatar frame from the "parts_014" scroll texture into avatarBGs under
		// parentAvatarBG. The next lines read avatarBGs[0], so this call must leave at least one
		// plane in that list.
		CommonFunc.Instance().setOnePlanePopWindow( td.scrollPath["parts_014"], td.scrollTexture["parts_014"], avatarBGWidth, avatarBGHeight, 0, avatarBGs, parentAvatarBG, gd.m_ScaleGUI, matAvatarBG, FilterMode.Point, false, onMouseTexture );
		parentAvatarBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.0551f, 0.3791f, background.transform.position.z ) );
		// Rescales the frame so its width becomes 24.71% of the background width, keeping its
		// aspect. For example, with a background 1000 wide and a 312 × 350 frame, the scale is
		// 1000 × 0.2471 / 312 ≈ 0.792, giving a frame of about 247.1 × 277.2.
		float avatarScale = background.transform.localScale.x * 0.2471f / avatarBGWidth;
		avatarBGs[0].transform.localScale = new Vector3( avatarBGWidth * avatarScale, avatarBGHeight * avatarScale, avatarBGs[0].transform.localScale.z );
		// Moves the frame 10 along z, then right by half its new width and up by half of 46.55% of
		// the background height from the point set at screen fraction (0.0551, 0.3791).
		parentAvatarBG.transform.Translate(0.0f, 0.0f, 10.0f);

		float transMoveX = avatarBGs[0].transform.localScale.x * 0.5f;
		float transMoveY = background.transform.localScale.y * 0.4655f * 0.5f;
		parentAvatarBG.transform.Translate( transMoveX, transMoveY, 0.0f );

		// アバター
		uvWork				= new Rect[1];
		// Index 2 is an "Image/null" entry. The visible picture is set later in setList by
		// setDlUserAvatarTexture with the owner's id and avatar hash.
		textureIndex		= new int[1] { 2 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		avatar				= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		avatar.transform.localScale = avatarBGs[0].transform.localScale;
		avatar.transform.position   = parentAvatarBG.transform.position;
	    // Tiny z offsets order the overlapping planes. The avatar sits 0.0001 in front of the
	    // frame, and the two avatar-object sprites below sit 0.00005 behind and in front of the
	    // avatar for back-category and front-category items.
	    avatar.transform.Translate( 0.0f, 0.0f, -0.0001f );
		avatar.layer		= 2;
		avatar.transform.parent = GUI.transform;

		avatarObjBG        = (GameObject)Instantiate(Resources.Load( "Prefab/AvatarObject" ));
		// The sprite animation is cleared. setList later passes the worn item ids to
		// setAvatarObject for this object as the Back category.
		avatarObjBG.GetComponent<SsSprite>().Animation = null;
		avatarObjBG.transform.localScale = new Vector3( gd.m_ScaleGUI * 0.335f , gd.m_ScaleGUI*0.335f ,1.0f);
		avatarObjBG.transform.position   = avatar.transform.position;
		avatarObjBG.transform.Translate(0.0f,0.0f,0.00005f);
		avatarObjBG.layer                =  2;
		avatarObjBG.transform.parent     = GUI.transform;
		
		avatarObjFT        = (GameObject)Instantiate(Resources.Load( "Prefab/AvatarObject" ));
		// Same as the back sprite, but setList fills it with the Front category items.
		avatarObjFT.GetComponent<SsSprite>().Animation = null;
		avatarObjFT.transform.localScale = new Vector3( gd.m_ScaleGUI * 0.335f ,gd.m_ScaleGUI*0.335f ,1.0f);
		avatarObjFT.transform.position   = avatar.transform.position;
		avatarObjFT.transform.Translate(0.0f,0.0f,-0.00005f);
		avatarObjFT.layer                =  2;
		avatarObjFT.transform.parent     = GUI.transform;
		
		// 画面カーテン
		uvWork            = new Rect[1];
		// Index 22 is "Image/black_alpha". The curtain is scaled to getScreenCurtain and starts
		// hidden. It is shown only while a keyboard opened by OnEdit or OnWrite is pending, and
		// Update hides it when the keyboard closes.
		textureIndex      = new int[1] { 22 };
		
		uvWork            = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureIndex);
		CurtainDefault    = GUI3DTextureBase.Instantiate(0,new Vector3(0.0f,0.0f,0.0f),uvWork,
		                                                 textureImagePaths[textureIndex[0]],baseMaterial, gd.m_ScaleGUI,onMouseTexture,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		
		CurtainDefault.transform.Translate(0.0f,0.0f,-9.5f);
		CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();

		CurtainDefault.transform.parent   = GUI.transform;
		CurtainDefault.SetActive (false);
		
		// The list drag handlers are set before the scroll-window planes are built, so dragging on
		// empty parts of the window also moves the list. They are set back to null before the
		// remaining elements are created.
		onMouseTexture.onDown		= OnListDown;
		onMouseTexture.onDrag		= OnListDrag;
		onMouseTexture.onUp			= OnListUp;

		CommonFunc.Instance().setOnePlanePopWindow( td.scrollPath["parts_010_0"], td.scrollTexture["parts_010_0"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, gd.m_ScaleGUI, matScrollBG, FilterMode.Point, true, onMouseTexture );
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.3133f, 0.1083f, background.transform.position.z ) );
		parentScrollBG.transform.Translate(0.0f, 0.0f, 5.0f);
		// The window is placed at screen fraction (0.3133, 0.1083) and shifted by half its size.
		// setList derives dragLmtTop and dragLmtBottom from this centre plus and minus half of
		// scrollBGHeight, so this placement defines the visible list area.
		parentScrollBG.transform.Translate( scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, 0.0f );

		onMouseTexture.onDown		= null;
		onMouseTexture.onDrag		= null;
		onMouseTexture.onUp			= null;

		//スクロールマーク 上
		uvWork				= new Rect[1];
		// Index 18 is the up mark. It is placed inside the top edge of the scroll window and
		// starts hidden. setList, OnListDrag and Update show it when rows lie above the window.
		textureIndex		= new int[1] { 18 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		scrollUpMarkList    = GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		scrollUpMarkList.transform.position = new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z );
		transMoveX = 0.0f;
		transMoveY = scrollBGHeight / 2.0f - scrollUpMarkList.transform.localScale.y / 2.0f;
		scrollUpMarkList.transform.Translate( transMoveX, transMoveY, -0.0001f );
		scrollUpMarkList.layer				= 2;
		scrollUpMarkList.transform.parent = GUI.transform;
		scrollUpMarkList.SetActive( false );

		//スクロールマーク 下
		uvWork				= new Rect[1];
		// Index 19 is the down mark, placed inside the bottom edge of the window. It is shown when
		// more than 30% of the last row lies below the window.
		textureIndex		= new int[1] { 19 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		scrollDownMarkList  = GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		scrollDownMarkList.transform.position = new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z );
		transMoveX = 0.0f;
		transMoveY = -scrollBGHeight / 2.0f + scrollDownMarkList.transform.localScale.y / 2.0f;
		scrollDownMarkList.transform.Translate( transMoveX, transMoveY, -0.0001f );
		scrollDownMarkList.layer				= 2;
		scrollDownMarkList.transform.parent = GUI.transform;
		scrollDownMarkList.SetActive( false );

		//スクロールバー背景
		uvWork				= new Rect[1];
		// Index 27 is the scrollbar thumb. scrollBarInitPos records its starting position, and
		// Update moves it down from there in proportion to the list's scroll offset.
		textureIndex		= new int[1] { 27 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		scrollBarList       = GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		scrollBarList.transform.position = new Vector3( parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z );
		scrollBarList.transform.Translate( scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, -0.0001f );

		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer				= 2;
		scrollBarList.SetActive( false );

		scrollBarInitPos = scrollBarList.transform.position;
		 
		//プレートテキスト
		uvWork				= new Rect[1];
		// Index 26 is the name plate. After setGUI3DPosition(0, 1) it is shifted right and down by
		// half its size, so that point becomes its corner instead of its centre.
		textureIndex		= new int[1] { 26 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		plate				= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		plate.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.0f, 1.0f, background.transform.position.z ) );
		transMoveX = plate.transform.localScale.x / 2.0f;
		transMoveY = -plate.transform.localScale.y / 2.0f;
		plate.transform.Translate( transMoveX, transMoveY, -0.0001f );
		plate.layer				= 2;
		plate.transform.parent = GUI.transform;

		string showString = string.Empty;
		// Starts empty; setList writes the owner's name followed by "の掲示板" into it.
		plateName	= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 50, Color.black, onMouse, baseTextMaterial );
		plateName.transform.position = plate.transform.position;
		plateName.transform.Translate( 0.0f, 0.0f, -0.0001f );
		plateName.layer			= 2;
		plateName.transform.parent = GUI.transform;

		// Texts and buttons from here on sit 0.0001 in front of the background's z.
		pos.z = background.transform.position.z - 0.0001f;
		
		// プロフィールメッセージ
		showString = string.Empty;
		// Profile comment text anchored at its upper-left corner, near screen fraction (0.0551,
		// 0.3625), and nudged by 0.5% and −1.5% of the background size. setComment supplies its
		// wrapped text.
		comment	= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.UpperLeft, TextAlignment.Left, commentFontSize, Color.black, onMouse, baseTextMaterial );
		comment.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.0551f, 0.3625f, background.transform.position.z ) );
		transMoveX = background.transform.localScale.x * 0.005f;
		transMoveY = -background.transform.localScale.y * 0.015f;
		comment.transform.Translate( transMoveX, transMoveY, -0.0001f );
		comment.layer			= 2;
		comment.transform.parent = GUI.transform;

		// 続きを見るボタン
		showString = "続きを見る";
		// The "続きを見る" label is anchored at its lower-right corner and hidden until setComment has
		// to truncate the comment.
		commentContinue	= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.LowerRight, TextAlignment.Right, 40, Color.black, onMouse, baseTextMaterial );
		commentContinue.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.2981f, 0.1083f, background.transform.position.z ) );
		transMoveX = -background.transform.localScale.x * 0.005f;
		transMoveY = background.transform.localScale.y * 0.005f;
		commentContinue.transform.Translate( transMoveX, transMoveY, -0.0001f );
		commentContinue.layer			= 2;
		commentContinue.transform.parent = GUI.transform;
		commentContinue.SetActive(false);

		// Every button below gets texture swapping on down, up and exit. Only onUpAsButton changes
		// between buttons, and it is set to each button's action before that button is created.
		onMouseTexture.onDown		= OnBtnDown;
		onMouseTexture.onUp			= OnBtnUp;
		onMouseTexture.onExit		= OnBtnExit;

		onMouseTexture.onUpAsButton = OnFriend;

		//お友達管理ボタン
		uvWork				= new Rect[2];
		// Textures 30/31 form the friend-list button, placed in the screen's top-right corner by
		// shifting left and down half its size. setBtn decides whether it shows.
		textureIndex		= new int[2] { 30, 31 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		friendBtn			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		friendBtn.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 1.0f, 1.0f, background.transform.position.z ) );
		transMoveX = -friendBtn.transform.localScale.x / 2.0f;
		transMoveY = -friendBtn.transform.localScale.y / 2.0f;
		friendBtn.transform.Translate( transMoveX, transMoveY, -0.0001f );
		friendBtn.transform.parent = GUI.transform;
		friendBtn.SetActive( false );
		
		onMouseTexture.onUpAsButton = OnProfile;

		//プロフィールボタン
		uvWork				= new Rect[2];
		// The profile button shares the friend button's position. setBtn never shows both at once,
		// since other users' boards get only this one.
		textureIndex		= new int[2] { 9, 10 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		profileBtn			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		profileBtn.transform.position = friendBtn.transform.position;
		profileBtn.transform.parent = GUI.transform;
		profileBtn.SetActive( false );

		onMouseTexture.onUpAsButton = OnFarm;

		//農場へボタン
		uvWork				= new Rect[2];
		// The farm button sits directly left of the friend button. X moves by half of each width,
		// and y is aligned so both buttons share a top edge.
		textureIndex		= new int[2] { 13, 14 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		farmBtn				= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		farmBtn.transform.position = friendBtn.transform.position;
		transMoveX = -friendBtn.transform.localScale.x / 2.0f - farmBtn.transform.localScale.x / 2.0f;
		transMoveY = friendBtn.transform.localScale.y / 2.0f - farmBtn.transform.localScale.y / 2.0f;
		farmBtn.transform.Translate( transMoveX, transMoveY, 0.0f );
		farmBtn.transform.parent = GUI.transform;
		farmBtn.SetActive( false );

		onMouseTexture.onUpAsButton = OnUpdate;

		//更新ボタン
		uvWork				= new Rect[2];
		// The refresh button sits right of the name plate with tops aligned. It is the only button
		// that starts visible, so a reload is possible on every board.
		textureIndex		= new int[2] { 3, 4 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		updateBtn			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		updateBtn.transform.position = plate.transform.position;
		transMoveX = plate.transform.localScale.x / 2.0f + updateBtn.transform.localScale.x / 2.0f;
		transMoveY = plate.transform.localScale.y / 2.0f - updateBtn.transform.localScale.y / 2.0f;
		updateBtn.transform.Translate( transMoveX, transMoveY, 0.0f );
		updateBtn.transform.parent = GUI.transform;

		onMouseTexture.onUpAsButton = OnWrite;

		//書き込みボタン
		uvWork				= new Rect[2];
		// The write button sits right of the refresh button, with the same top alignment rule.
		textureIndex		= new int[2] { 7, 8 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		writeBtn			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		writeBtn.transform.position = updateBtn.transform.position;
		transMoveX = updateBtn.transform.localScale.x / 2.0f + writeBtn.transform.localScale.x / 2.0f;
		transMoveY = updateBtn.transform.localScale.y / 2.0f - writeBtn.transform.localScale.y / 2.0f;
		writeBtn.transform.Translate( transMoveX, transMoveY, 0.0f );
		writeBtn.transform.parent = GUI.transform;
		writeBtn.SetActive( false );

		onMouseTexture.onUpAsButton = OnFixedPhrase;
		
		//定型文ボタン
		uvWork				= new Rect[2];
		// The fixed-phrase button sits right of the write button.
		textureIndex		= new int[2] { 28, 29 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		fixedPhraseBtn			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		fixedPhraseBtn.transform.position = writeBtn.transform.position;
		transMoveX = writeBtn.transform.localScale.x / 2.0f + fixedPhraseBtn.transform.localScale.x / 2.0f;
		transMoveY = writeBtn.transform.localScale.y / 2.0f - fixedPhraseBtn.transform.localScale.y / 2.0f;
		fixedPhraseBtn.transform.Translate( transMoveX, transMoveY, 0.0f );
		fixedPhraseBtn.transform.parent = GUI.transform;
		fixedPhraseBtn.SetActive( false );

		onMouseTexture.onUpAsButton = OnGreeting;

		//プロフィールコメント入力ボタン追加
		uvWork				= new Rect[2];
		// Greeting tap area. It is stretched to 24.17% × 24.79% of the background, moved to the
		// background's lower-left corner, then offset so its own lower-left corner lands at 5.51%
		// and 11.25% of the background size. With its renderer disabled, it is an invisible hit
		// area over the profile comment that opens OnGreeting.
		textureIndex		= new int[2] { 11, 12 };
		uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
		greetingBtn			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		greetingBtn.transform.position = background.transform.position;
		greetingBtn.transform.localScale = new Vector3( background.transform.localScale.x * 0.2417f, background.transform.localScale.y * 0.2479f, greetingBtn.transform.localScale.z );
		greetingBtn.transform.Translate( -background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, -0.0001f );
		transMoveX = background.transform.localScale.x * 0.0551f + greetingBtn.transform.localScale.x / 2.0f;
		transMoveY = background.transform.localScale.y * 0.1125f + greetingBtn.transform.localScale.y / 2.0f;
		greetingBtn.transform.Translate( transMoveX, transMoveY, 0.0f );
		greetingBtn.transform.parent = GUI.transform;
		greetingBtn.renderer.enabled = false;

		showString = string.Empty;
		// Centred in the scroll window. setList writes "書き込みがありません" into it when no rows exist and
		// clears it otherwise.
		explainListText	= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, onMouse, baseTextMaterial );
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate( 0.0f, 0.0f, -0.0001f );
		explainListText.layer			= 2;
		explainListText.transform.parent = GUI.transform;
	}
	
	/// <summary>
	/// プロフィールコメント設定
	/// </summary>
	/// <param name="target">ターゲット</param>
	public void setComment( string target )
	{
		AppUserData ud			= AppFunc.Instance().getUserData();

		// The stored comment and the keyboard seed text both follow the value being displayed.
		OUserComment = target;
		tempComment = target;
		//コメントを切る
		commentContinue.SetActive(false);
		// 挨拶をするボタン
		greetingBtn.SetActive(true);
		// The greeting area is enabled on the viewer's own board and disabled elsewhere. The
		// truncation branch below enables it again whenever the comment is cut.
		if ( userStatus.id != ud.m_user.id )
		{
			greetingBtn.SetActive( false );
		}
		string showString = target;
		//改行をすべて削除
		if ( showString == null )
		{
			showString = string.Empty;
		}
		// Newlines are removed before measuring. For example, a 50-character comment is shown as
		// its first 45 characters plus "…", and the continue label appears; 45 characters or fewer
		// are shown whole.
		showString = showString.Replace( "\n", string.Empty );
		if( showString.Length > 45 )
		{
			showString = showString.Remove(45);
			showString += "…";
			commentContinue.SetActive(true);
			greetingBtn.SetActive(true);
		}

		// Wrapped to a width of 24.41% of the background scale, cast to int, at commentFontSize,
		// then pushed into the comment text object.
		showString = CommonFunc.Instance().setAutomaticCarrierReturn3D( showString, commentFontSize, (int)(background.transform.localScale.x * 0.2441f) );
		comment.GetComponent<GUI3DTextBase>().ChangeText(showString);
	}
	
	/// <summary>
	/// ボタン設定
	/// </summary>
	public void setBtn()
	{
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();

		// All five optional buttons are hidden first, so nothing from a previous board's set stays
		// visible.
		farmBtn.SetActive( false );
		friendBtn.SetActive( false );
		profileBtn.SetActive( false );
		writeBtn.SetActive( false );
		fixedPhraseBtn.SetActive( false );

		// Selected id 0 counts as the viewer's own board: friend list, farm, write and fixed
		// phrase show. A friend's board loses only farm. Anyone else's board shows only the
		// profile button.
		if( ud.m_user.id == gd.m_selectUserId || gd.m_selectUserId == 0 )
		{
			friendBtn.SetActive( true );
			farmBtn.SetActive( true );
			writeBtn.SetActive( true );
			fixedPhraseBtn.SetActive( true );
		}
		else if( isFriendFlag )
		{
			friendBtn.SetActive( true );
			writeBtn.SetActive( true );
			fixedPhraseBtn.SetActive( true );
		}
		else
		{
			profileBtn.SetActive( true );
		}
	}
	
	/// <summary>
	/// リスト設定
	/// </summary>
	public void setList()
	{
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		AppGameData gd						= AppFunc.Instance().getGameData();
		AppUserData ud						= AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> 	onMouse	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos							= new Vector3( 0.0f, 0.0f, 0.0f );
		string showString					= string.Empty;
		float posX;
		float posY;

		//テクスチャ用
		Rect[] uvWork						= new Rect[2];
		int[] textureIndex					= new int[2];
		GameObject createObj;
		Material material;
		Texture2D texture;

		Vector3 posLog = Vector3.zero;

		// Cancels any inertial scroll left over from before the rebuild.
		impact = 0.0f;

		// On a full reload this branch sets the navigation kind, runs every per-row list through
		// parenrCancelArray, resets the list position and refreshes the owner header. On an append
		// only the current scroll offset is saved in posLog.
		if( !listAddFlag )
		{
			// The navigation kind is own when the selected id equals the viewer's id, otherwise
			// friend or other depending on isFriendFlag.
			gd.m_naviKind					= NaviKind.BBSOwn;
			if( ud.m_user.id != gd.m_selectUserId )
			{
				if( isFriendFlag )
				{
					gd.m_naviKind			= NaviKind.BBSFriend;
				}
				else
				{
					gd.m_naviKind			= NaviKind.BBSOther;
				}
			}
			CommonFunc.Instance().parenrCancelArray( listBase );
			CommonFunc.Instance().parenrCancelArray( face );
			CommonFunc.Instance().parenrCancelArray( nameText );
			CommonFunc.Instance().parenrCancelArray( timeText );
			CommonFunc.Instance().parenrCancelArray( commentText );
			CommonFunc.Instance().parenrCancelArray( reportList );
			CommonFunc.Instance().parenrCancelArray( faceBG );
			CommonFunc.Instance().parenrCancelArray( replyObjList );
			CommonFunc.Instance().parenrCancelArray( replyNumList );
			CommonFunc.Instance().parenrCancelArray( goodObjList );
			CommonFunc.Instance().parenrCancelArray( goodNumList );
			CommonFunc.Instance().parenrCancelArray( newReplyList );

			listParent.transform.position		= Vector3.zero;
			listParent.transform.localPosition	= Vector3.zero;

			//ラベル位置
			tempComment					= OUserComment;
			showString					= tempComment;
			setComment( showString );

			//プロフィールの挨拶背景・アバター

			Color col = avatarBGs[0].renderer.material.color;
			// The owner's frame colour comes from getSexBGColor for userStatus.sex, and the avatar
			// texture is downloaded at size M from the owner's id and avatar hash.
			avatarBGs[0].renderer.material.color = CommonFunc.Instance().getSexBGColor( userStatus.sex );
			
			avatar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userStatus.id,wearAvatar.hash,TextureSizeKind.M);
			CommonFunc.Instance().setAvatarObject(avatarObjBG,wearAvatar.itemIds,AvatarCategoryEnum.Back);
			CommonFunc.Instance().setAvatarObject(avatarObjFT,wearAvatar.itemIds,AvatarCategoryEnum.Front);
			
			//プロフィールプレート
			showString					= userStatus.name + "の掲示板";
			plateName.GetComponent<GUI3DTextBase>().ChangeText(showString);
		}
		else
		{
			// Keeps the current scroll offset so appending rows does not jump the view.
			posLog = listParent.transform.position;
		}
		
		// Rows are laid out with the parent at the origin, so new rows line up under the existing
		// ones in unscrolled coordinates. posLog puts the parent back at the end; it is zero after
		// a full reload.
		listParent.transform.position		= Vector3.zero;
		// Row parts sit 0.0001 in front of the scroll window.
		pos.z								= parentScrollBG.transform.position.z - 0.0001f;

		// Builds rows only for topics beyond those that already have one. For example, on an
		// append with 20 existing rows and 40 topics, cnt runs from 20 to 39.
		for( int cnt = listBase.Count; cnt < BBSInfoList.Count; cnt++ )
		{
			//背景の作成

			onMouseTexture.onDown			= OnListDown;
			onMouseTexture.onDrag			= OnListDrag;
			onMouseTexture.onUp				= OnListUp;
			onMouseTexture.onUpAsButton		= OnListReportTap;
			
			uvWork							= new Rect[2];
			textureIndex					= new int[2] { 15, 16 };
			uvWork							= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
			createObj						= GUI3DTextureBase.Instantiate( cnt, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
			// The first row's top edge is aligned with the top of the scroll window, and each
			// later row goes one row height below the previous one. The scroll limits assume every
			// row has listBase[0]'s height.
			if ( listBase.Count == 0 )
			{
				createObj.transform.position = parentScrollBG.transform.position;
				createObj.transform.Translate( 0.0f, scrollBGHeight / 2.0f - createObj.transform.localScale.y / 2.0f, -0.0001f );
			}
			else
			{
				createObj.transform.position	= listBase[listBase.Count - 1].transform.position;
				createObj.transform.Translate( 0.0f, -createObj.transform.localScale.y, 0.0f );
			}
			createObj.transform.parent = listParent.transform;
			listBase.Add( createObj );

			//リストボタンコリジョン
			onMouseTexture.onDown			= null;
			onMouseTexture.onDrag			= null;
			onMouseTexture.onUp				= null;
			onMouseTexture.onUpAsButton		= null;

			//投稿者名
			showString						= "名前 " + BBSInfoList[cnt].name;
			// Every row part is placed the same way: moved from the row centre to its lower-left
			// corner, then offset by fractions of the row size. The author name, for example, sits
			// 20.83% across and 76.29% up.
			createObj						= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 56, Color.black, onMouse, baseTextMaterial );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.2083f;
			posY							= listBase[cnt].transform.localScale.y * 0.7629f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.layer					= 2;
			createObj.transform.parent		= listParent.transform;
			nameText.Add( createObj );
			
			//投稿時間
			showString						= BBSInfoList[cnt].time;
			// The posting time is right-anchored at 94.3% of the row width, on the same line as
			// the name.
			createObj						= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.MiddleRight, TextAlignment.Right, 56, Color.black, onMouse, baseTextMaterial );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.943f;
			posY							= listBase[cnt].transform.localScale.y * 0.7629f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.layer					= 2;
			createObj.transform.parent		= listParent.transform;
			timeText.Add( createObj );

			//投稿本文
			if ( BBSInfoList[cnt].state == BBSStateKind.Manager )
			{
				showString	= "このコメントは運営により削除されました。";
			}
			else if ( BBSInfoList[cnt].state == BBSStateKind.Owner )
			{
				showString	= "このコメントは掲示板所有者により削除されました。";
			}
			else if ( BBSInfoList[cnt].state == BBSStateKind.Author )
			{
				showString	= "このコメントは書き込んだユーザにより削除されました。";
			}
			else
			{
				showString	= BBSInfoList[cnt].text;
			}
			int fontSize = 46;
			// The body wraps at 78% of the row width in font size 46 and is anchored at its
			// upper-left, 58% up the row.
			showString						= CommonFunc.Instance().setAutomaticCarrierReturn3D( showString, fontSize, (int)(listBase[cnt].transform.localScale.x * 0.78f) );
			createObj						= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, onMouse, baseTextMaterial );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.2083f;
			posY							= listBase[cnt].transform.localScale.y * 0.58f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.layer					= 2;
			createObj.transform.parent		= listParent.transform;
			if ( BBSInfoList[cnt].state == BBSStateKind.Manager
			    || BBSInfoList[cnt].state == BBSStateKind.Owner
			    || BBSInfoList[cnt].state == BBSStateKind.Author )
			{
				createObj.renderer.material.color = Color.red;
			}
			commentText.Add( createObj );
			
			//ユーザアイコン

			uvWork							= new Rect[1];
			// Index 17 is the avatar frame, placed 3.53% and 11.57% of the row size from its
			// lower-left corner plus half its own size, then enlarged by 5%. Its z of −0.00002
			// keeps it behind the face added at −0.00001 further below.
			textureIndex					= new int[1] { 17 };
			uvWork							= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
			createObj                       = GUI3DTextureBase.Instantiate(cnt,pos,uvWork,textureImagePaths[textureIndex[0]],baseMaterial, gd.m_ScaleGUI,onMouseTexture,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.0353f + createObj.transform.localScale.x / 2.0f;
			posY							= listBase[cnt].transform.localScale.y * 0.1157f + createObj.transform.localScale.y / 2.0f;
			createObj.transform.Translate( posX, posY, -0.00002f );
			createObj.transform.localScale	= new Vector3( createObj.transform.localScale.x * 1.05f, createObj.transform.localScale.y * 1.05f, createObj.transform.localScale.z );
			createObj.transform.parent		= listParent.transform;
			createObj.layer					= 2;
			faceBG.Add( createObj );
			
			//リストにユーザアイコンを配置
			foreach ( OtherUserData otherData in bbListUser )
			{
				if ( BBSInfoList[cnt].name != otherData.name  )
				{
					continue;
				}

				// Texture 0 marks friends and texture 1 non-friends. The check below switches the
				// viewer's own posts to texture 0 as well.
				if ( otherData.friend == 1 )
				{
					listBase[cnt].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}
				else if ( otherData.friend == 0 )
				{
					listBase[cnt].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				}

				if ( ud.m_user.id == otherData.userId )
				{
					listBase[cnt].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}

				Color col = faceBG[cnt].renderer.material.color;
				faceBG[cnt].renderer.material.color = CommonFunc.Instance().getSexBGColor( otherData.sex );

				uvWork							= new Rect[1];
				textureIndex					= new int[1] { 17 };
				uvWork							= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
				createObj                       = GUI3DTextureBase.Instantiate(cnt,pos,uvWork,textureImagePaths[textureIndex[0]],baseMaterial,gd.m_ScaleGUI,onMouseTexture,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
				// The author's avatar is downloaded at size S. It is sized to the frame and marked
				// static once placed.
				createObj.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(otherData.userId,otherData.avatar.hash,TextureSizeKind.S);
				
				createObj.transform.localScale	= new Vector3( faceBG[cnt].transform.localScale.x, faceBG[cnt].transform.localScale.y, 1.0f );
				createObj.transform.position	= faceBG[cnt].transform.position;
				createObj.transform.Translate(0.0f,0.0f,-0.00001f);
				createObj.layer					= 2;
				createObj.isStatic				= true;
				createObj.transform.parent		= listParent.transform;
				face.Add( createObj );
				
				break;
			}
			
			// レスアイコン
			uvWork				= new Rect[2];
			// Textures 32/33 form the reply icon at 71.04% across. It and its count at 74.54% are
			// hidden when replyNum is 0 or less.
			textureIndex		= new int[2] { 32, 33 };
			uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
			createObj			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.7104f;
			posY							= listBase[cnt].transform.localScale.y * 0.1846f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.transform.parent = listParent.transform;
			createObj.layer						= 2;
			replyObjList.Add( createObj );
			
			//レス件数
			showString						= BBSInfoList[cnt].replyNum.ToString();
			createObj						= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 52, Color.black, onMouse, baseTextMaterial );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.7454f;
			posY							= listBase[cnt].transform.localScale.y * 0.1846f;
			createObj.transform.Translate( posX, posY, -0.0001f );

			createObj.layer					= 2;
			createObj.transform.parent		= listParent.transform;
			replyNumList.Add( createObj );

			if ( BBSInfoList[cnt].replyNum <= 0 )
			{
				replyObjList[cnt].SetActive( false );
				replyNumList[cnt].SetActive( false );
			}
			
			// 良かったアイコン

			uvWork				= new Rect[2];
			// Textures 34/35 form the like icon at 86.99% across, with its count at 90.2%. Both
			// are hidden when goodNum is 0 or less.
			textureIndex		= new int[2] { 34, 35 };
			uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
			createObj			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.8699f;
			posY							= listBase[cnt].transform.localScale.y * 0.1846f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.transform.parent			= listParent.transform;
			createObj.layer						= 2;
			goodObjList.Add( createObj );
			
			//良かった件数
			showString						= BBSInfoList[cnt].goodNum.ToString();
			createObj						= GUI3DTextBase.Instantiate(0, showString, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 52, Color.black, onMouse, baseTextMaterial );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.902f;
			posY							= listBase[cnt].transform.localScale.y * 0.1846f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.layer					= 2;
			createObj.transform.parent		= listParent.transform;
			goodNumList.Add( createObj );

			if ( BBSInfoList[cnt].goodNum <= 0 )
			{
				goodObjList[cnt].SetActive( false );
				goodNumList[cnt].SetActive( false );
			}
			
			//最新レスありアイコン

			uvWork				= new Rect[1];
			// Index 36 is the new-reply marker at 63.06% across, shown only when newReply is
			// non-zero.
			textureIndex		= new int[1] { 36 };
			uvWork				= CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureIndex );
			createObj			= GUI3DTextureBase.Instantiate( 0, pos, uvWork, textureImagePaths[textureIndex[0]], baseMaterial, gd.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
			createObj.transform.position	= listBase[cnt].transform.position;
			createObj.transform.Translate( -listBase[cnt].transform.localScale.x / 2.0f, -listBase[cnt].transform.localScale.y / 2.0f, 0.0f );
			posX							= listBase[cnt].transform.localScale.x * 0.6306f;
			posY							= listBase[cnt].transform.localScale.y * 0.1846f;
			createObj.transform.Translate( posX, posY, -0.0001f );
			createObj.transform.parent			= listParent.transform;
			createObj.layer						= 2;
			if ( BBSInfoList[cnt].newReply == 0 )
			{
				createObj.SetActive( false );
			}
			newReplyList.Add( createObj );
		}

		//項目がないならば
		showString	= string.Empty;
		if ( listBase.Count <= 0 )
		{
			showString = "書き込みがありません";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText( showString );

		// The drag limits are the window's top and bottom edges. scrollBtmTrans is how far the
		// list can move up. For example, 8 rows 100 high in a 600-high window gives 200; 5 rows
		// would give −100, which is clamped to 0.
		dragLmtTop							= parentScrollBG.transform.position.y + scrollBGHeight / 2.0f;
		if ( listBase.Count > 0 )
		{
			scrollBtmTrans						= listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			if ( scrollBtmTrans < 0.0f )
			{
				scrollBtmTrans = 0.0f;
			}
		}
		else
		{
			scrollBtmTrans						= 0.0f;
		}
		dragLmtBottom						= parentScrollBG.transform.position.y - scrollBGHeight / 2.0f;

		scrollUpMarkList.SetActive( false );
		if ( listBase.Count > 0 )
		{
			// The down mark shows only when the last row's bottom edge, raised by 30% of a row, is
			// still below the window's bottom. In other words, more than 30% of the last row is
			// hidden.
			if ( dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.3f )
			{
				scrollDownMarkList.SetActive( false );
			}
			else
			{
				scrollDownMarkList.SetActive( true );
			}
		}
		else
		{
			scrollDownMarkList.SetActive( false );
		}

		scrollBarList.SetActive( false );
		if ( listBase.Count > 0 )
		{
			// The scrollbar shows only when the last row's bottom edge lies below the window's
			// bottom.
			if ( dragLmtBottom > listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f )
			{
				scrollBarList.SetActive( true );
			}
		}

		// Restores the saved offset, so an append leaves the view where it was.
		listParent.transform.position = posLog;

		Resources.UnloadUnusedAssets();
		
		//インジケーター非表示
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

		//マスク消去
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Shows the pressed texture. Up and exit both restore texture 0, so sliding a finger off a
		// button un-presses it.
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
	/// 農場へテクスチャボタンイベント
	/// </summary>
	public void OnFarm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);

		AppGameData gd	= AppFunc.Instance().getGameData();
		AppUserData ud	= AppFunc.Instance().getUserData();

		// Goes to the viewer's own farm by setting farm type Own and the selected user to the
		// viewer's id before loading MainFarm.
		gd.setSelectFarmType(FarmType.Own);
		gd.setSelectUserId(ud.m_user.id);

		gd.setCoupleTrans( false );

		CommonFunc.Instance().changeScene( "MainFarm", true, true );
	}

	public void OnProfile(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);

		AppGameData gd = AppFunc.Instance().getGameData();
		
		// Opens the board owner's profile in the myHome scene.
		gd.setSelectUserId( userStatus.id );
		gd.setHomeKind( HomeKind.Profile );
		gd.setProfileKind( ProfileKind.None );

		CommonFunc.Instance().changeScene( "myHome", true, true );
	}
	
	public void OnFriend(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		// Opens the viewer's own friend list, whatever board is being viewed.
		gd.setSelectUserId( ud.m_user.id );
		gd.setFriendKind( FriendKind.FriendList );
		
		CommonFunc.Instance().changeScene( "Friend", true, true );
	}
	
	/// <summary>
	/// プロフィールコメント変更テクスチャボタンイベント
	/// </summary>
	public void OnEdit(GUI3DTextureBase gui)
	{
		// Opens the keyboard seeded with tempComment to edit the profile comment. iskBoard blocks
		// a second keyboard while one is pending, and Update later sends the text through
		// user.set_comment.
		gui.ChangeTexture(0);
		impact = 0.0f;
		
		if(!iskBoard)
		{
			SingletonAudio<SoundPlayer>.instance.playSE ("tap");
			parentBase.shortMenu.shortMenuActive( false, false );
			impact = 0.0f;
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;

			keyBoard = TouchScreenKeyboard.Open(tempComment,TouchScreenKeyboardType.Default);

			CurtainDefault.SetActive(true);

			btnId = BtnId.Greeting;
		}
	}

	public void OnWrite(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		impact = 0.0f;
		
		// Opens an empty keyboard for a new topic and hides the short menu. Update sends the text
		// with board.post_topic once the keyboard is done.
		if(!iskBoard)
		{
			SingletonAudio<SoundPlayer>.instance.playSE ("tap");
			parentBase.shortMenu.shortMenuActive( false, false );
			impact = 0.0f;
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;

			string showString = string.Empty;
			keyBoard = TouchScreenKeyboard.Open(showString,TouchScreenKeyboardType.Default);
			
			CurtainDefault.SetActive(true);

			btnId = BtnId.Write;
		}
	}
	
	public void OnFixedPhrase(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		impact = 0.0f;
		
		// Hides only this object, without calling setActive(false), so the built view survives.
		// The fixed-phrase screen opens for this board owner with −1 as its third argument.
		gameObject.SetActive( false );
		parentBase.bbsDefineText.setActive( true );
		parentBase.bbsDefineText.setInfo( BBSScene.BBS, userStatus.id, -1 );
		parentBase.bbsDefineText.scene = BBSDefineText.Scene.Update;
	}
	
	public void OnUpdate(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");

		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		gui.ChangeTexture(0);
		
		// Triggers a full reload on the next Update.
		scene = Scene.SetList;
		
		impact = 0.0f;
	}
	
	public void OnGreeting(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		gui.ChangeTexture(0);
		impact = 0.0f;
		
		// Opens the greeting popup with the owner's id and current comment.
		parentBase.bbsGreeting.setActive( true );
		parentBase.bbsGreeting.setInfo( userStatus.id, userStatus.comment, 0 );
		parentBase.bbsGreeting.Rise();

	}
	
	/// <summary>
	/// リストオンマウスダウンイベント
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gd							= AppFunc.Instance().getGameData();
		// Records where the touch started. isDraged is cleared so a release without movement
		// counts as a tap, and any running inertia is stopped.
		pastY									= Input.mousePosition.y;
		isDraged								= false;

		//掲示板タッチ判定
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;

		impact									= 0.0f;
		isImpact								= false;
	}
	
	/// <summary>
	/// リスト離したイベント
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Releasing hands the last per-frame drag delta, kept in impact, to the inertial scrolling
		// in Update.
		isImpact								= true;
	}
	
	/// <summary>
	/// リストタップイベント
	/// </summary>
	/// オンマウスダウンの位置と、オンマウスアップ時の座標を比較して、移動していなければ
	/// タップ処理を行う。
	public void OnListTap(GUI3DTextureBase gui)
	{
		// Acts only when the touch was not a drag.
		if (!isDraged)
		{
			impact = 0.0f;
			CommonFunc.Instance().debugLog("tap");
		}
	}

	public void OnListReportTap(GUI3DTextureBase gui)
	{
		if ( !isDraged )
		{
			AppGameData gd = AppFunc.Instance().getGameData();
			AppUserData ud = AppFunc.Instance().getUserData();
			// Ignores taps whose y, measured from the screen centre, lies outside the scroll
			// window's vertical span.
			if ( parentScrollBG.transform.position.y - scrollBGHeight / 2.0f > Input.mousePosition.y - gd.m_screen_height / 2.0f
			    || parentScrollBG.transform.position.y + scrollBGHeight / 2.0f < Input.mousePosition.y - gd.m_screen_height / 2.0f )
			{
				return;
			}

			// Ignores touches that moved more than a tenth of the screen height. For example, on a
			// 1136-pixel-high screen, a release more than 113.6 pixels from the start is not a
			// tap.
			if ( Math.Abs( initTouchPos - Input.mousePosition.y ) > gd.m_screen_height / 10.0f )
			{
				return;
			}

			SingletonAudio<SoundPlayer>.instance.playSE ("tap");
			//インジケーター表示
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

			impact = 0.0f;
			CommonFunc.Instance().debugLog("reporttap");

			//フレンドとブロック
			OtherUserData otherData = new OtherUserData();
			// Looks up the topic author by user id. If the author is not found, a fresh
			// OtherUserData is passed on.
			foreach ( OtherUserData data in bbListUser )
			{
				if ( data.userId != BBSInfoList[gui.id].userId )
				{
					continue;
				}
				otherData = data;
				break;
			}

			int kind = 0;
			// Each board relation gets its own range of popup kinds: own board 0–2, a friend's
			// board 3–5, anyone else's 6–8. The same own-board rule as setBtn applies.
			if ( ud.m_user.id == gd.m_selectUserId || gd.m_selectUserId == 0 )
			{
				kind				= getTopicPopKind( BBSInfoList[gui.id], otherData, 0, 1, 2 );
			}
			else if ( isFriendFlag )
			{
				kind				= getTopicPopKind( BBSInfoList[gui.id], otherData, 3, 4, 5 );
			}
			else
			{
				kind				= getTopicPopKind( BBSInfoList[gui.id], otherData, 6, 7, 8 );
			}

			//投稿ポップアップへ
			parentBase.bbsMainListPop.setActive( true );
			parentBase.bbsMainListPop.setInfo( BBSInfoList[gui.id], otherData, kind, ouid, OUserComment, userStatus, wearAvatar, isFriendFlag );
			parentBase.bbsMainListPop.Rise();
		}
	}

	public int getTopicPopKind( BoardTopicListInfo BBSTopicInfo, OtherUserData user, int own, int friend, int other )
	{
		AppUserData ud = AppFunc.Instance().getUserData();
		
		// Returns own when the viewer wrote the topic, otherwise friend, or other when user.friend
		// is 0. For example, with bases 3, 4, 5 and a non-friend author, the result is 5.
		int kind = own;
		if ( BBSTopicInfo.userId != ud.m_user.id )
		{
			kind = friend;
			if ( user.friend == 0 )
			{
				kind = other;
			}
		}
		return kind;
	}
	
	/// <summary>
	/// リストオンドラッグイベント
	/// </summary>
	/// オンマウスダウンからドラッグ移動した量だけ、掲示板を移動する。
	private void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData gd			= AppFunc.Instance().getGameData();
		// Moves the list by the pointer's y change since the last call and clamps at both ends.
		// pastY is updated at the end, so each call applies only the new movement.
		nowY					= Input.mousePosition.y;

		//誤差修正
		float topY;
		if ( listBase.Count > 0 )
		{
			topY					= listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
		}
		else
		{
			topY					= dragLmtTop;
		}

		float btmY;
		if ( listBase.Count > 0 )
		{
			btmY						= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f;
		}
		else
		{
			btmY						= dragLmtBottom;
		}


		//ドラッグ上限を超えてしまったら、処理はしない
		if ( dragLmtTop > topY + ( nowY - pastY ) || dragLmtBottom < btmY + ( nowY - pastY ) )
		{
			if ( dragLmtTop > topY + ( nowY - pastY ) )
			{
				moveY				= 0.0f;
			}
			else
			{
				moveY				= scrollBtmTrans;
			}
		}
		else
		{
			moveY					= listParent.transform.localPosition.y + ( nowY - pastY );
			isDraged				= true;
		}

		listParent.transform.localPosition = new Vector3( listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z );
		
		// Any movement counts as a drag, but the check below overrides this until the touch has
		// moved 10 pixels from its start.
		isDraged				= ( pastY != nowY );

		//掲示板タッチ判定
		if ( isInitTap )
		{
			// While the touch stays within 10 pixels of its starting y it still counts as a tap.
			// Once it leaves, isInitTap is cleared and movement alone decides from then on.
			float dif;
			if ( initTouchPos > nowY )
			{
				dif = initTouchPos - nowY;
			}
			else
			{
				dif = nowY - initTouchPos;
			}
			if ( dif < 10.0f )
			{
				isDraged = false;
			}
			else
			{
				isInitTap = false;
			}
		}

		// The last delta becomes the inertia velocity used after release.
		impact					= nowY - pastY;
		if ( listBase.Count > 0 )
		{
			// The scroll marks use a 30%-of-a-row margin. A mark appears only when more than 30%
			// of the first or last row lies outside the window.
			topY					= listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
		}
		else
		{
			topY					= dragLmtTop;
		}

		if ( listBase.Count > 0 )
		{
			btmY						= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
		}
		else
		{
			btmY						= dragLmtBottom;
		}
		if ( listBase.Count > 0 )
		{
			if ( dragLmtTop < topY || dragLmtBottom > btmY )
			{
				if ( dragLmtTop > topY + ( nowY - pastY ) )
				{
					scrollUpMarkList.SetActive( false );
				}
				else
				{
					scrollUpMarkList.SetActive( true );
				}
				if ( dragLmtBottom <= btmY + ( nowY - pastY ) )
				{
					scrollDownMarkList.SetActive( false );
				}
				else
				{
					scrollDownMarkList.SetActive( true );
				}
			}
		}

		//既読
		if ( listBase.Count > 0 && addReadLogFlag && BBSInfoList.Count < 100 && moveY == scrollBtmTrans )
		{
			addReadLogFlag = false;
			scene = Scene.SetAddList;
		}
		
		pastY					= nowY;
	}

	/// <summary>
	/// シーン管理
	/// </summary>
	/// Unityのコルーチン機能を用いて都合の良いところに処理を挟むと、見やすさが向上して良い気がする。
	private void Update()
	{
		// SetList and SetAddList each send a request and wait in SetListWait. UpdateMsk clears the
		// mask for one frame and then Update runs every frame.
		switch( scene )
		{
			case Scene.SetList:
			getServerBBList();
			scene = Scene.SetListWait;
			break;

			case Scene.SetAddList:
			getServerAddBBList();
			scene = Scene.SetListWait;
			break;

			case Scene.SetListWait:
			// Waits for ApiRequest's server_request flag, then clears it and hides the loading
			// object. The response itself is handled by getRequestBBList.
			if( SingletonMonoBehaviour<ApiRequest>.Instance.server_request )
			{
				CommonFunc.Instance().debugLog( "scene SetListWait" );
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive( false );		// ローディング無効化
			}
			break;

			case Scene.UpdateMsk:

			AppManager.GetAppManager().loadMaskActive( false );
			scene = Scene.Update;

			break;

			case Scene.Update:
			
			// キーボード起動
			if(iskBoard)
			{
				CommonFunc.Instance().debugLog("don" + keyBoard.done);
				CommonFunc.Instance().debugLog("can" + keyBoard.wasCanceled);
				CommonFunc.Instance().debugLog("vis" + TouchScreenKeyboard.visible);
				// A finished, not cancelled keyboard has its newlines removed. Non-empty text is
				// sent as a comment edit or a topic post according to btnId; empty text raises the
				// "何も入力されていません" dialog.
				if (keyBoard.done)
				{
					CommonFunc.Instance().debugLog("here" + keyBoard.wasCanceled);
					if (!keyBoard.wasCanceled)
					{
						CommonFunc.Instance().debugLog("key");
						string str = keyBoard.text;
						//改行をすべて削除
						str = str.Replace("\n", string.Empty);
						if (str != string.Empty)
						{
							AppGameData gd = AppFunc.Instance().getGameData();
							AppUserData ud = AppFunc.Instance().getUserData();

							tempComment = str;

							if (btnId == BtnId.Greeting)
							{
								getServerBBWriteEdit(tempComment);
							}
							else if (btnId == BtnId.Write)
							{
								getServerBBWrite(tempComment);
							}
						}
						else
						{
							GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

							string showString = string.Empty;
							showString		= "何も入力されていません";
							AppManager.GetAppManager().errorWnd.ChangeExplain( showString );
							onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
								SingletonAudio<SoundPlayer>.instance.playSE ("back");
								AppManager.GetAppManager().errorWnd.Hide();
							};
							AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouseTexture );
							AppManager.GetAppManager().errorWnd.Rise( 10.0f );
						}
					}
					// Whatever the result, a finished keyboard resets the pending flag, hides the
					// curtain and restores the short menu.
					iskBoard = false;
					CurtainDefault.SetActive(false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive( true, false );
				}
				else if(!TouchScreenKeyboard.visible)
				{
					// A keyboard that disappeared without finishing gets the same cleanup and
					// sends nothing.
					iskBoard = false;
					CurtainDefault.SetActive(false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive( true, false );
				}
			}

			//慣性を付けてスクロールする
			if (isImpact)
			{
				AppGameData gd = AppFunc.Instance().getGameData();

				//誤差修正
				float topY;
				if ( listBase.Count > 0 )
				{
					topY					= listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
				}
				else
				{
					topY					= dragLmtTop;
				}
				
				float btmY;
				if ( listBase.Count > 0 )
				{
					btmY						= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f;
				}
				else
				{
					btmY						= dragLmtBottom;
				}

				//ドラッグ上限を超えてしまったら、処理はしない
				if ( dragLmtTop > topY + impact || dragLmtBottom < btmY + impact)
				{
					if ( dragLmtTop > topY + impact )
					{
						moveY				= 0.0f;
					}
					else
					{
						moveY				= scrollBtmTrans;
					}
				}
				else
				{
					moveY					= listParent.transform.localPosition.y + impact;
					isDraged				= true;
				}

				listParent.transform.localPosition = new Vector3( listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z );
				
				if ( listBase.Count > 0 )
				{
					topY					= listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
				}
				else
				{
					topY					= dragLmtTop;
				}
				
				if ( listBase.Count > 0 )
				{
					btmY					= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
				}
				else
				{
					btmY						= dragLmtBottom;
				}

				if ( listBase.Count > 0 )
				{
					if ( dragLmtTop < topY || dragLmtBottom > btmY )
					{
						if ( dragLmtTop > topY + impact )
						{
							scrollUpMarkList.SetActive( false );
						}
						else
						{
							scrollUpMarkList.SetActive( true );
						}
						if ( dragLmtBottom < btmY + impact )
						{
							scrollDownMarkList.SetActive( false );
						}
						else
						{
							scrollDownMarkList.SetActive( true );
						}
					}
				}

				//既読
				if ( listBase.Count > 0 && addReadLogFlag && BBSInfoList.Count < 100 && moveY == scrollBtmTrans )
				{
					addReadLogFlag = false;
					scene = Scene.SetAddList;
				}

				isDraged				= ( pastY != nowY );
				
				// Each frame the velocity moves toward zero by ScaleGUI and stops once it crosses
				// zero. For example, impact 5 at ScaleGUI 2 moves the list by 5, 3 and 1, then
				// stops.
				if ( impact > 0.0f )
				{
					impact -= 1.0f * gd.m_ScaleGUI;
					if ( impact <= 0.0f )
					{
						isImpact = false;
					}
				}
				else
				{
					impact += 1.0f * gd.m_ScaleGUI;
					if ( impact >= 0.0f )
					{
						isImpact = false;
					}
				}
			}

			// Moves the scrollbar down in proportion to the offset. For example, with a 600-high
			// window, 200 of overflow and the list raised by 100, the bar drops 600 × 100 / 200 =
			// 300. With no overflow it stays at its start.
			float btmTrans = 0.0f;
			if ( listBase.Count > 0 )
			{
				float height = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
				if ( height > 0 )
				{
					float rate = listParent.transform.position.y;
					btmTrans = scrollBGHeight * rate / height;
				}
				scrollBarList.transform.position = new Vector3( scrollBarList.transform.position.x, scrollBarInitPos.y - btmTrans, scrollBarList.transform.position.z );
			}
			break;
		}
	}

	public void getServerBBList()
	{
		AppGameData gd = AppFunc.Instance().getGameData();

		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		// A full load resets to page 0 and omits "p". ouid is sent only when a user is selected;
		// an id of 0 sends none.
		listAddFlag = false;

		page = 0;

		Hashtable bodyData = new Hashtable();
		if ( gd.m_selectUserId != 0 )
		{
			bodyData.Add("ouid", gd.m_selectUserId.ToString());
		}

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "board.topic_list", bodyData, getRequestBBList, false );		// ローディング表示なし
	}

	public void getServerAddBBList()
	{
		AppGameData gd = AppFunc.Instance().getGameData();
		
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		listAddFlag = true;
		
		// Requests the page after the current one, for example page 1 after the first response
		// reported page 0.
		page ++;

		Hashtable bodyData = new Hashtable();
		if ( gd.m_selectUserId != 0 )
		{
			bodyData.Add("ouid", gd.m_selectUserId.ToString());
		}
		bodyData.Add( "p", page.ToString() );
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "board.topic_list", bodyData, getRequestBBList, false );		// ローディング表示なし
	}

	public void getRequestBBList( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog( "RequestBBList" );

		// Does nothing when serverRequestState rejects the result; only response code 0 is parsed.
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) )
		{
			return;
		}
		
		//インジケーター非表示
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			IDictionary json = (IDictionary)Json.Deserialize( result.text );

			AppGameData gd = AppFunc.Instance().getGameData();
			AppUserData ud = AppFunc.Instance().getUserData();
			IDictionary dic;

			// 掲示板オーナーのデータ
			OUserComment = string.Empty;
			// userStatus and wearAvatar are filled from "owner" and "owner_avatar". If "owner" is
			// absent, the comment comes from whatever userStatus already holds.
			if( json.Contains("owner") && json["owner"] != null )
			{
				dic = (IDictionary)json["owner"];
				AppFunc.Instance().getUserData().setBoardOwner( dic, userStatus );
			}
			OUserComment = userStatus.comment;
			CommonFunc.Instance().debugLog( OUserComment );

			// 着用アバターデータ
			if( json.Contains("owner_avatar") && json["owner_avatar"] != null )
			{
				dic = (IDictionary)json["owner_avatar"];
				AppFunc.Instance().getUserData().setWearAvatar( dic, wearAvatar );
			}

			// 掲示板リストデータ
			topicMax = 0;
			if( json.Contains("total_results") && json["total_results"] != null )
			{
				topicMax = int.Parse( json["total_results"].ToString() );
			}

			page = 0;
			if( json.Contains("page") && json["page"] != null )
			{
				page = int.Parse( json["page"].ToString() );
			}
			CommonFunc.Instance().debugLog( page );

			int maxpage = 0;
			if( json.Contains("total_pages") && json["total_pages"] != null )
			{
				maxpage = int.Parse( json["total_pages"].ToString() );
			}
			CommonFunc.Instance().debugLog( maxpage );

			addReadLogFlag = false;
			// More pages exist while page is below total_pages − 1. For example, page 0 of 3
			// enables loading more, and page 2 of 3 does not.
			if( page < maxpage - 1 )
			{
				addReadLogFlag = true;
			}
			CommonFunc.Instance().debugLog( addReadLogFlag );

			// 友達判定
			isFriendFlag = false;
			if( json.Contains("is_friend") && json["is_friend"] != null )
			{
				isFriendFlag = bool.Parse( json["is_friend"].ToString() );
			}

			// Only a full load discards earlier topics and users. An append adds the new ones
			// after them through setBoardLog.
			if( !listAddFlag )
			{
				BBSInfoList.Clear();
				bbListUser.Clear();
			}

			IList dList = null;
			// 掲示板リストデータ
			if( json.Contains("topics") && json["topics"] != null )
			{
				dList = (IList)json["topics"];
				gd.setBoardLog( ref BBSInfoList, dList );
			}

			// ユーザデータ
			foreach ( BoardTopicListInfo topic in BBSInfoList )
			{
				// Sets each topic's name from the "users" entry with the same user_id. Stops
				// entirely if "users" is absent.
				IList dListUser = (IList)json["users"];
				if ( dListUser == null )
				{
					break;
				}
				foreach( IDictionary user in dListUser )
				{
					if ( topic.userId != int.Parse( user["user_id"].ToString() ) )
					{
						continue;
					}

					topic.setName( user["name"].ToString() );
					break;
				}
			}

			if( json.Contains("users") && json["users"] != null )
			{
				dList = (IList)json["users"];
				gd.setOtherUserData( ref bbListUser, dList );
			}

			// setBtn runs before setList, and both read the isFriendFlag parsed above.
			setBtn();
			setList();
		}
		else
		{
			// On an error response the dialog's button returns to the Title scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string showString = string.Empty;
			showString		= "ログ取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain( showString );
			onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene( "Title", true, true );
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouseTexture );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}	

	public void getServerBBWriteEdit(string target)
	{
		//改行をすべて削除
		target = target.Replace("\n", string.Empty);
		
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
		
		Hashtable	bodyData	= new Hashtable();
		// Newlines are removed before the comment is sent with user.set_comment.
		bodyData.Add( "comment", target );

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "user.set_comment", bodyData, getRequestBBWriteEdit, false );
	}

	public void getRequestBBWriteEdit( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog( "RequestBBWrite" );
		
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) )
		{
			return;
		}
		
		//インジケーター非表示
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			AppManager.GetAppManager().loadAndServerObjActive( false );		// ローディング無効化

			AppUserData ud = AppFunc.Instance().getUserData();

			IDictionary json = (IDictionary)Json.Deserialize( result.text );
			//プロフィールコメント
			OUserComment = string.Empty;
			// The comment the server returns replaces the local one, is stored on the user, and is
			// shown through setComment.
			if( json.Contains("comment") && json["comment"] != null )
			{
				OUserComment = json["comment"].ToString();
			}

			ud.m_user.setComment( OUserComment );
			setComment(OUserComment);

			AppManager.GetAppManager().loadMaskActive( false );
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string showString = string.Empty;
			// Codes 1–3 mean an empty comment, too many characters, or a banned word; any other
			// code shows a generic error. Closing the dialog reloads the list.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
				case 1:
					showString = "コメントが入力されていません";
					break;
					
				case 2:
					showString = "文字数がオーバーしています";
					break;

				case 3:
					showString = "NGワードが含まれています";
					break;
					
				default:
					showString = "書き込みエラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( showString );
			onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				scene = Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouseTexture );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}

	public void getServerBBWrite(string target)
	{
		//改行をすべて削除
		target = target.Replace("\n", string.Empty);

		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );

		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();

		// On the viewer's own board, or when no user is selected, the selected id becomes the
		// viewer's id, so the post always carries a non-zero ouid.
		if ( ud.m_user.id == gd.m_selectUserId || gd.m_selectUserId == 0 )
		{
			gd.setSelectUserId( ud.m_user.id );
		}
		CommonFunc.Instance().debugLog( gd.m_selectUserId.ToString() );
		
		Hashtable	bodyData	= new Hashtable();
		bodyData.Add( "ouid", gd.m_selectUserId.ToString() );
		bodyData.Add( "text", target );

		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "board.post_topic", bodyData, getRequestBBWrite, false );
	}
	
	public void getRequestBBWrite( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog( "RequestBBWrite" );
		
		if( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) )
		{
			return;
		}
		
		//インジケーター非表示
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 )
		{
			IDictionary json = (IDictionary)Json.Deserialize( result.text );

			AppGameData gd = AppFunc.Instance().getGameData();
			AppUserData ud = AppFunc.Instance().getUserData();
			
			// Rewards default to 0 and are read from "kexp", "klevelup" and "friendship" when
			// present.
			gd.m_kExp				= 0;
			if( json.Contains("kexp") && json["kexp"] != null )
			{
				gd.m_kExp			= int.Parse( json["kexp"].ToString() );
			}

			// 婚活レベルアップ情報
			gd.m_klevelInfo.clear();
			if( json.Contains("klevelup") && json["klevelup"] != null )
			{
				IDictionary dic = (IDictionary)json["klevelup"];
				gd.setKLevelUpInfo( ref gd.m_klevelInfo, dic );
			}

			// 好感度上昇値
			gd.m_friendshipUpNum	= 0;
			if( json.Contains("friendship") && json["friendship"] != null )
			{
				gd.m_friendshipUpNum	= int.Parse( json["friendship"].ToString() );
			}

			int num = 100;
			num = gd.getEventInfoParam0( EventKind.FSBBSWrite, num );	

			tempComment = string.Empty;
			// A successful post clears the typed text and reloads the list.
			scene = Scene.SetList;

			// 婚活ポイント・好感度取得テキスト
			string showString = string.Empty;
			// The reward line is built from the non-zero parts. For example, kExp 10 and
			// friendship 3 give "婚活ポイント 10、好感度 3UP！", while kExp 0 and friendship 0 give an empty
			// string and no message.
			if( gd.m_kExp > 0 )
			{
				showString += "婚活ポイント " + gd.m_kExp.ToString();
			}

			if( gd.m_kExp > 0 && gd.m_friendshipUpNum > 0 )
			{
				showString += "、";
			}
			
			if( gd.m_friendshipUpNum > 0 )
			{
				showString += "好感度 " + gd.m_friendshipUpNum.ToString();
			}
			
			if( gd.m_kExp > 0 || gd.m_friendshipUpNum > 0)
			{
				showString += "UP！";
			}

			// ミニメッセージ表示、または婚活レベルアップ
			if ( gd.m_klevelInfo.klevel > 0 )
			{
				// A level-up takes priority over the reward message and shows its own popup.
				// klevel is reset to 0 afterwards so the popup is not shown again.
				SingletonAudio<SoundPlayer>.instance.playSE ("present");
				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
				onMouseUp.onUpAsButton 	= null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc( onMouseUp );

				gd.m_klevelInfo.klevel = 0;
			}
			else if ( showString != string.Empty )
			{
				AppManager.GetAppManager().miniMesWnd.ChangeExplain( showString );
				AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
				AppManager.GetAppManager().miniMesWnd.Rise( 10.0f );
			}
		}
		else if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3 )
		{
			// Code 3 means the viewer is not a friend of the board owner, and code 4 means the
			// viewer is blacklisted. Closing either dialog reloads the list.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string showString = string.Empty;
			showString = "投稿先のユーザと友達ではないため、投稿できません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( showString );
			onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				scene = Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouseTexture );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4 )
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string showString = string.Empty;
			showString = "ブラックリストに登録されているため、投稿できません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( showString );
			onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				scene = Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouseTexture );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string showString = string.Empty;
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code )
			{
				case 5:
				//機能エラー
				{
					// エラー理由取得
					IDictionary json = (IDictionary)Json.Deserialize( result.text );
					// Code 5 carries a sub-code in "text_error": 1 is empty, 2 is too long, 3 is a
					// banned word. Any other sub-code leaves the message empty.
					switch ( int.Parse( json["text_error"].ToString() ) )
					{
						case 1:
							showString = "コメントが入力されていません";
							break;
							
						case 2:
							showString = "入力文字数がオーバーしています";
							break;
							
						case 3:
							showString = "NGワードが含まれています";
							break;
					}
				}
					break;
					
				default:
					showString = "書き込みエラーが発生しました";
					break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain( showString );
			onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				scene = Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onMouseTexture );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}
}
