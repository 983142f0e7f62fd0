//--------------------------------------------------
// ランキング　投票準備演出クラス
//--------------------------------------------------
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

using GUIDefine;
using MiniJSON;

/// <summary>
/// Builds and animates a confirmation popup for entering a ranking contest. The popup has a
/// nine-piece window, a dimming curtain, four text lines and yes/no buttons, all parented under a
/// GUI object. Instantiate attaches the component under the parent RankingBase, and Init scales the
/// window size to the screen and hides the object. setActive(true) then builds the view, setInfo
/// fills in the texts, and Rise slides the popup up from initPosY. Update moves the object by moveY
/// each frame until it passes y 0 (rising) or reaches initPosY (hiding), where setActive(false)
/// destroys what was built. Yes sends an "avacon.entry" request whose reply, handled by
/// getRequestVoteEntry, becomes a success message or an error window; No only hides.
/// </summary>
public class RankingVoteEntry : MonoBehaviour {

	public GameObject GUI{	get; private set;}


	//--------------------------------------------------
	// 演出用ウインドウ
	//--------------------------------------------------
	public GameObject nullpopBG;
	/// <summary>
	/// Receives the window pieces that setNinePlanePopWindow creates in InitView; the list itself
	/// is created in Init.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen and is multiplied by the screen rect size in Init, so
	/// that every later offset is in screen units; e.g. a width of 640 gives 0.55535 * 640 ≈ 355.4.
	/// </summary>
	public float popBGWidth= 0.55535f;
	public float popBGHeight = 0.50291f;


	//--------------------------------------------------
	// 登場演出(揃える)
	//--------------------------------------------------

	public RankingBase parentBase{	get; private set;}		//親RankingBaseクラス
	public bool initCreateFlag = true;	//初回作成フラグ


	public GameObject explain1{get; private set;}			//説明テキスト
	public GameObject explain2{get; private set;}			//説明テキスト
	public GameObject explain3{get; private set;}			//説明テキスト
	public GameObject explain4{get; private set;}			//説明テキスト
	public GameObject yesBtn{get; private set;}			//ボタン
	public GameObject noBtn{get; private set;}			//ボタン
	public GameObject explain{get; private set;}		//選択数テキスト
	/// <summary>
	/// Base per-frame speed, set to 100 in Init; Rise uses it directly, and Hide and Update scale
	/// it by the GUI rect height.
	/// </summary>
	public float consMoveY;			//定数ウィンドウの移動スピード

	//--------------------------------------
	//画像セット
	//--------------------------------------
	public string[] textureImagePaths;	//画像パスストック
	/// <summary>
	/// Indices into textureImagePaths and, because they are loaded in that order, into the rectUVs
	/// packed from them; IMG_MAX equals the path count of 6.
	/// </summary>
	const int IMG_NULL = 0;
	const int IMG_BLACK_ALPHA = 1;
	const int IMG_CHECK_0 = 2;
	const int IMG_CHECK_1 = 3;
	const int IMG_MANUAL_0 = 4;
	const int IMG_MANUAL_1 = 5;
	const int IMG_MAX = 6;
	public Texture2D[] texBase;		//ベースとなるテクスチャ	
	public Texture2D texMain;		//最終テクスチャ
	/// <summary>
	/// One rectangle per packed image inside texMain, in the same order as texBase.
	/// </summary>
	public Rect[] rectUVs;			//UV座標リスト
	public Material baseMaterial = null; //マテリアル
	public Material baseTextMaterial = null; //テキストマテリアル
	//---------------------------------------

	public bool isAnime{get; private set;}			//アニメ中化の判定　trueの時はアニメを行う
	/// <summary>
	/// 1 while rising and -1 while hiding; Update picks its stop test by this value.
	/// </summary>
	public int dirAnime{get; private set;}			//アニメ方向
	/// <summary>
	/// Per-frame vertical translation applied in Update; positive moves up.
	/// </summary>
	public float moveY{get; private set;}			//目標値に辿り着くように動的変化するベース値
	/// <summary>
	/// Off-screen start height set at the end of InitView as -(popBGHeight + screen height) / 2, so
	/// the window starts below the screen by half its own height.
	/// </summary>
	public float initPosY{get; private set;}

	//--------------------------------------------------
	// カーテン3D
	//--------------------------------------------------
	public GameObject CurtainDefault3D{get; private set;}
	/// <summary>
	/// Sent as the "id" parameter of the entry request in OnYes.
	/// </summary>
	public int selectIdx;
	public string titleText;


	//--------------------------------------------------
	// インスタンシエイト
	//--------------------------------------------------
	static public RankingVoteEntry Instantiate(RankingBase parent) {
		//ゲームオブジェクト作成
		GameObject obj = new GameObject("RankingVoteEntry");
		// Parenting under the RankingBase places the popup in that object's hierarchy; Init then
		// keeps the new object inactive until setActive(true).
		obj.transform.parent = parent.transform;
		//コンポーネント追加
		obj.AddComponent<RankingVoteEntry>();
		//初期化
		obj.GetComponent<RankingVoteEntry>().Init(parent);
		//返却
		return obj.GetComponent<RankingVoteEntry>();

	}
	
	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	public void Init(RankingBase parent) {
		// Stored so the popup can reach shortMenu and rankVote on the parent.
		parentBase = parent;
		consMoveY = 100f;
		// Multiplies in place, so the fraction set in the field initializer is replaced by a size
		// in screen units.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		AppGameData gameData = AppFunc.Instance().getGameData();
		//ゲームオブジェクトのアクティブ状態を変更
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the materials and texture made in InitView and goes through setActive(false) to remove
	/// the rest and re-enable the short menu.
	/// </summary>
	public void OnDestroy() {
		//リソースを開放
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	/// <summary>
	/// True builds the whole view through InitView, so it must come before setInfo and Rise, which
	/// use the texts and CurtainDefault3D; false destroys everything InitView made and gives the
	/// short menu back.
	/// </summary>
	public void setActive(bool isActive){
		//ゲームオブジェクトのアクティブ状態を変更
		gameObject.SetActive(isActive);
		if(!isActive){
			//後始末
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			//ボタンを復活
			parentBase.shortMenu.shortMenuActive(true);
		}else{
			//初期化
			InitView();
			//Unload
			Resources.UnloadUnusedAssets();
			// The view is built by now, so the loading indicator is hidden and the short menu is
			// blocked while the popup is open.
			CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false);
		}
	}

	//--------------------------------------
	// 初期化
	//--------------------------------------

	public void InitView(){

		//--------------------------------------
		//変数
		//--------------------------------------
		AppGameData gameData = AppFunc.Instance().getGameData();


		OnMouseDelegate<GUI3DTextBase> mdText; 
		mdText = new OnMouseDelegate<GUI3DTextBase>();
		
		OnMouseDelegate<GUI3DTextureBase> mdTex; 
		mdTex = new OnMouseDelegate<GUI3DTextureBase>();
		
		//座標系
		Vector3 pos = new Vector3(0,0,0);
		titleText = "";

		// Every built object is parented under GUI, so Destroy(GUI) in setActive(false) removes
		// them together.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		//--------------------------------------
		// 初回作成フラグ
		//-------------------------------------
		initCreateFlag = false;


		//--------------------------------------
		//画像セット
		//--------------------------------------
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
		};

		//リソースからロード
		texBase = new Texture2D[textureImagePaths.Length];
		// Loading in path order keeps texBase aligned with the IMG_ constants.
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		//テクスチャ作成
		texMain = new Texture2D(0, 0);
		
		//テクスチャ合成
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		//割り当て用マテリアル
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// texMain now holds all six images packed with 1-pixel padding into at most 4096 pixels,
		// and the material draws from that single atlas.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1,1,1,1f);
		
		//ベース使用したテクスチャの開放
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// Drops the array's references to the loaded source textures after they have been
			// copied into texMain.
			texBase[i] = null;
		}
		System.GC.Collect();

		AppTextureData texData = AppFunc.Instance().getTextureData();

		//--------------------------------------
		// 演出用ウインドウ
		//-------------------------------------

		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the window from the shared "window_008" atlas, sized popBGWidth by popBGHeight,
		// with its pieces stored in popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"]
		                                                   ,popBGWidth ,popBGHeight 
		                                                   ,0, 1
		                                                     ,popBGs, texData.popRcUvs["window_008"], parentPopBG ,gameData.m_ScaleGUI, matPopBG
		                                            , FilterMode.Bilinear , false, mdTex);
		
		//座標設定
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5));

		//--------------------------------------
		// null画像作成
		//--------------------------------------
		Rect[] rcUV = new Rect[1];
		// A one-element array defaults to 0, which is IMG_NULL; getGUI3DRectArray turns each index
		// into its rect from rectUVs.
		int[] texIndex = new int[1];
		rcUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);
		
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5)
		                                     , rcUV, textureImagePaths[texIndex[0]]
		                                     , baseMaterial, gameData.m_ScaleGUI, mdTex);
		// The null image is built only so its renderer's shared material can replace baseMaterial
		// for the later objects; the image itself is then hidden.
		nullpopBG.transform.parent = GUI.transform;

		//テクスチャのマテリアルをリソースに登録
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		//null画像を消す
		nullpopBG.SetActive(false);
		
		//--------------------------------------
		// カーテン
		//--------------------------------------
		rcUV = new Rect[1];
		// The semi-transparent black image is used as a full-screen curtain behind the popup.
		texIndex = new int[]{IMG_BLACK_ALPHA};
		rcUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0)
		                                     , rcUV, textureImagePaths[texIndex[0]]
		                                     , baseMaterial, gameData.m_ScaleGUI, mdTex);
		// Places the curtain at a z just larger than the window's z of 5, so the window stays in
		// front.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		// Scales the curtain to the screen size given by getScreenCurtain; Rise shows it and the
		// end of the hide animation hides it.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

	

		//--------------------------------------
		// 演出説明テキスト
		//--------------------------------------
		string str;
		// Font size passed to GUI3DTextBase; later texts use 48 or 52.
		int pt = 52;
		pos = new Vector3(0f, 0f, 0f);
		str = string.Concat("ファッションランキングに\n参加しますか？"
		                  );		
		//生成
		explain1 = GUI3DTextBase.Instantiate(
		                  0,
		                  str,
		                  pos,
		                  TextAnchor.UpperCenter,
		                  TextAlignment.Center,
		                  pt,
		                  Color.black,
		                  mdText, null
		                  );
		//ポジション再設定
		explain1.transform.position = parentPopBG.transform.position;
		// Moves from the window centre to its lower-left corner and slightly toward the viewer;
		// the next translate then adds fractions of the window size, e.g. 0.85 of a height of
		// 482.8 puts the text about 410 units above the bottom edge.
		explain1.transform.Translate(-(popBGWidth)/2, -(popBGHeight)/2, -0.0001f);
		float offsetX, offsetY;
		offsetX = popBGWidth * 0.5f;
		offsetY = popBGHeight * 0.85f;
		explain1.transform.Translate(new Vector3 (offsetX, offsetY, 0f));
		//レイヤー変更
		explain1.layer = 2;
		explain1.transform.parent = GUI.transform;			
		// The first text's material is kept and passed to the other three texts so they share it;
		// it is destroyed with the view.
		baseTextMaterial = explain1.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//--------------------------------------
		// 演出説明テキスト
		//--------------------------------------
		pt = 48;
		pos = new Vector3(0f, 0f, 0f);
		str = string.Concat("(センス値が100以上必要です！)"
		                  );		
		//生成
		explain2 = GUI3DTextBase.Instantiate(
		                  0,
		                  str,
		                  pos,
		                  TextAnchor.UpperCenter,
		                  TextAlignment.Center,
		                  pt,
		                  Color.red,
		                  mdText, baseTextMaterial
		                  );
		//ポジション再設定
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-(popBGWidth)/2, -(popBGHeight)/2, -0.0001f);
		offsetX = popBGWidth * 0.5f;
		offsetY = popBGHeight * 0.6f;
		explain2.transform.Translate(new Vector3 (offsetX, offsetY, 0f));
		//レイヤー変更
		explain2.layer = 2;
		Color color2 = explain2.renderer.material.color;  
		explain2.renderer.material.color = Color.red;
		explain2.transform.parent = GUI.transform;	
		// Stays hidden until setInfo is given a non-empty itemName.
		explain2.SetActive (false);

		//--------------------------------------
		// 演出説明テキスト
		//--------------------------------------
		pt = 52;
		pos = new Vector3(0f, 0f, 0f);
		str = string.Concat("現在のセンス値：99999"
		                  );		
		//生成
		explain3 = GUI3DTextBase.Instantiate(
		                  0,
		                  str,
		                  pos,
		                  TextAnchor.UpperCenter,
		                  TextAlignment.Left,
		                  pt,
		                  Color.black,
		                  mdText, baseTextMaterial
		                  );
		//ポジション再設定
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-(popBGWidth)/2, -(popBGHeight)/2, -0.0001f);
		offsetX = popBGWidth * 0.5f;
		offsetY = popBGHeight * 0.45f;
		explain3.transform.Translate(new Vector3 (offsetX, offsetY, 0f));
		//レイヤー変更
		explain3.layer = 2;
		explain3.transform.parent = GUI.transform;	
		// setInfo replaces this text but does not activate it; only explain2 is reactivated in
		// this file.
		explain3.SetActive (false);
	

		//--------------------------------------
		// 演出説明テキスト
		//--------------------------------------
		pt = 52;
		pos = new Vector3(0f, 0f, 0f);
		str = string.Concat("※※※※※※※は\n期間限定でセンス値が\nアップしています。\n※※※※※※※の\nセット効果が発動しています。"
		                  );		
		//生成
		explain4 = GUI3DTextBase.Instantiate(
		                  0,
		                  str,
		                  pos,
		                  TextAnchor.UpperCenter,
		                  TextAlignment.Center   ,
		                  pt,
		                  Color.black,
		                  mdText, baseTextMaterial
		                  );
		//ポジション再設定
		explain4.transform.position = parentPopBG.transform.position;
		explain4.transform.Translate(-(popBGWidth)/2, -(popBGHeight)/2, -0.0001f);
		offsetX = popBGWidth * 0.5f;
		offsetY = popBGHeight * 0.35f;
		explain4.transform.Translate(new Vector3 (offsetX, offsetY, 0f));
		//レイヤー変更
		explain4.layer = 2;
		Color color = explain4.renderer.material.color;  
		explain4.renderer.material.color = Color.red;
		explain4.transform.parent = GUI.transform;	
		explain4.SetActive (false);

		
		//--------------------------------------
		// 演出用はいボタン
		//---------------------------------------
		mdTex.onDown = this.OnBtnDown;
		mdTex.onUp = this.OnBtnUp;
		mdTex.onExit = this.OnBtnExit;
		// Assigned before yesBtn is built and reassigned to OnNo before noBtn is built.
		mdTex.onUpAsButton = this.OnYes;

		rcUV = new Rect[2];
		// Frame 0 is the normal image and frame 1 the pressed one, matching the ChangeTexture
		// calls in the handlers.
		texIndex = new int[]{IMG_CHECK_0, IMG_CHECK_1};
		rcUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);
		//ボタン作成
		yesBtn = GUI3DTextureBase.Instantiate(0,
		                                      pos,
		                                      rcUV , textureImagePaths[texIndex[0]],
		                                      baseMaterial, gameData.m_ScaleGUI, mdTex);

		//ポジション再設定
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-(popBGWidth)/2, -(popBGHeight)/2, -0.0001f);
		// Yes sits at three quarters of the width and No at one quarter, both a quarter of the way
		// up the window.
		offsetX = popBGWidth * 0.75f;
		offsetY = popBGHeight * 0.25f;
		yesBtn.transform.Translate(new Vector3 (offsetX, offsetY, 0f));
		yesBtn.transform.parent = GUI.transform;		

		//--------------------------------------
		// 演出用いいえボタン
		//---------------------------------------
		mdTex.onUpAsButton = OnNo;


		rcUV = new Rect[2];
		texIndex = new int[]{IMG_MANUAL_0, IMG_MANUAL_1};
		rcUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texIndex);
		//ボタン作成
		noBtn = GUI3DTextureBase.Instantiate(0,
		                                      pos,
		                                      rcUV , textureImagePaths[texIndex[0]],
		                                      baseMaterial, gameData.m_ScaleGUI, mdTex);

		//ポジション再設定
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-(popBGWidth)/2, -(popBGHeight)/2, -0.0001f);
		offsetX = popBGWidth * 0.25f;
		offsetY = popBGHeight * 0.25f;
		noBtn.transform.Translate(new Vector3 (offsetX, offsetY, 0f));
		noBtn.transform.parent = GUI.transform;		


		//--------------------------------------
		//初期化座標
		//--------------------------------------
		initPosY = -(popBGHeight + gameData.m_screen_height ) /2;  

	}

	/// <summary>
	/// Fills the texts built by InitView, so setActive(true) must run first; idx and title are kept
	/// for the request and the success message.
	/// </summary>
	public void setInfo(int idx
	                    , string title
						, int needSense
                        , int sense
						, string itemName
	                    , string setName){
		selectIdx = idx;
		titleText = title;
		//ウインドウ演出テキストの変更
		string str = string.Empty;
		str = title + "に\n参加しますか？";
		
		explain1.GetComponent<GUI3DTextBase>().ChangeText(str);


		str = string.Empty;
		// A needSense of 0 or less leaves out the sense requirement line.
		if(needSense > 0){
			str += "センス値が" + needSense.ToString() + "以上必要です！\n\n";
		}
		explain2.SetActive (false);
		// explain2 is shown only when an item is required; e.g. needSense 100 with itemName "X"
		// gives the sense line, a blank line, then "Xを\n装着している必要があります！", while needSense 100 with
		// no item sets the text but keeps it hidden.
		if(itemName != string.Empty
		   && itemName != null){
			str += string.Empty + itemName + "を\n装着している必要があります！";
			explain2.SetActive (true);
		}

		explain2.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		str = "現在のセンス値：" + sense.ToString();
		explain3.GetComponent<GUI3DTextBase>().ChangeText(str);

		str = string.Empty;
		//ボーナス表記
		if(setName != string.Empty && setName != null){
			str += setName + "の\nセット効果が発動しています。";
		}
		// An empty or null setName leaves this text empty.
		explain4.GetComponent<GUI3DTextBase>().ChangeText(str);

	}

	/// <summary>
	/// Resets the button frame and sends the entry request; the popup stays open until
	/// getRequestVoteEntry handles the reply.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui){
		//効果音つける
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable prm = new Hashtable();
		prm.Add("id",selectIdx.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("avacon.entry", prm, getRequestVoteEntry, false);
	}
	
	/// <summary>
	/// Shows the loading indicator and starts the hide animation; Update turns the indicator off
	/// once the popup is below initPosY.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui){
		//効果音つける
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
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


	/// -----------------------------------------
	/// 演出
	/// -----------------------------------------
	public void Rise(){		
		// Shows the curtain and moves the object down by initPosY from where it is, then starts
		// rising at consMoveY per frame.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}


	/// -----------------------------------------
	/// 演出
	/// -----------------------------------------
	public void Hide(){
		// A positive speed means the popup is still rising, so it is replaced by a fast downward
		// one, e.g. -100 * a GUI height of 1 * 5 = -500 per frame; after a finished rise Update
		// has already stored that value.
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;		
		isAnime = true;
	}

	/// <summary>
	/// The move is relative, so it assumes the object is at the origin, where Update leaves it
	/// after each rise and each hide.
	/// </summary>
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY , 0);
	}

	//演出処理
	void Update (){
		// Moves first and then checks, so the last frame can overshoot before the position is
		// snapped or the popup is torn down.
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			//現在のポジションをみて帰られない時は変化させる
			this.gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime){
			case 1:
				if(moveY > 0  ){
					// Once the rise passes y 0, the object is snapped to the origin and the
					// downward speed is stored for the next Hide.
					if(this.gameObject.transform.position.y > 0){
						this.gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						isAnime = false ;
					}
				}
				break;
			case -1:
				// Ends the hide once the popup reaches or passes its start height; Destroy is
				// deferred by Unity, so CurtainDefault3D can still be deactivated right after
				// setActive(false).
				if(this.gameObject.transform.position.y <= initPosY ){
					CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false ;
					setActive(false);
					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);
					// Returns the object to the origin so that the next SetInitPosition offset
					// starts from there.
					this.gameObject.transform.position = new Vector3(0,0,0);
					}
				break;
			}
		}
	}

	/// <summary>
	/// Reply handler for the entry request sent by OnYes; when serverRequestState rejects the
	/// result, it returns without changing the popup.
	/// </summary>
	public void getRequestVoteEntry(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestVoteEntry");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
		// Result code 0 is success: the popup hides, the ranking screen is marked as entered and
		// its button refreshed, and a message with titleText is shown for 10 seconds.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
			CommonFunc.Instance().debugLog("RequestVoteEntry ok");
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			
			Hide ();
			IDictionary dict = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			//--------------------------------------
			// ここからカスタマイズ
			//--------------------------------------
			parentBase.rankVote.isEntry = true;
			parentBase.rankVote.setVoteEntryBtn();
			AppManager.GetAppManager ().loadMaskActive (false);
			
			string str = titleText + "にエントリーしました";		//デフォメッセージ
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10f);	//エラーメッセージを「１０秒間表示」

		}
		else
		{
			// Any non-zero code maps to a message, with 1 to 5 handled individually and anything
			// else given the generic entry error.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			OnMouseDelegate<GUI3DTextureBase> mdTex; 
			mdTex = new OnMouseDelegate<GUI3DTextureBase>();
			
			string errostr = string.Empty;
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 1://アバコン情報がありません
				errostr = "アバコン情報がありません";
				break;
			case 2://エントリー期間外です
				errostr = "エントリー期間外です";
				break;
			case 3://すでにエントリーしています
				errostr = "すでにエントリーしています";
				break;
			case 4://エントリーに必要なセンス値を満たしていません
				errostr = "エントリーに必要なセンス値を満たしていません";
				break;
			case 5://エントリーに必要なアイテムを装着していません
				errostr = "エントリーに必要なアイテムを装着していません";
				break;
			default:
				errostr = "エントリーエラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(errostr);	
			
			// Closing the error window plays the back sound and reloads the Ranking scene in list
			// mode instead of hiding this popup.
			mdTex.onUpAsButton = delegate(GUI3DTextureBase g) {
				//効果音つける
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				AppFunc.Instance().getGameData().setRankingKind(RankingKind.List);
				CommonFunc.Instance().changeScene("Ranking", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc (mdTex);
			AppManager.GetAppManager().errorWnd.Rise(10f);	//エラーメッセージを「パネルをクリック」にしたので、指定の秒数に意味なし
		}
	}
}
