/*
 * Builds and runs a slide-in friend-search popup for a tutorial, where a player can type search
 * values, toggle four radio options and save them into shared game data. The static Instantiate
 * creates the component under a TutorialBase and Init leaves it inactive. setActive(true) then
 * builds every widget through InitView, and setActive(false) destroys them and shows the short
 * menu again. Rise and Hide set a direction and a per-frame step that Update applies until the
 * window reaches the origin or its off-screen start, and reaching the bottom closes everything
 * through setActive(false). OnEdit opens a touch keyboard for one field; Update polls it, trims
 * and checks the text into the temp strings, and OnSearch or OnIDSearch copy those strings and the
 * radio flags into the game data, while the setTutoFriendEntry methods swap button handlers so
 * taps advance the tutorial scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Calls must come in this order: Instantiate, then setActive(true) to build the widgets, then
/// Rise. Hide later slides the window out, and Update's closing step destroys what InitView made,
/// so Rise needs another setActive(true) first because CurtainDefault3D no longer exists after a
/// close.
/// </summary>
public class TutoFriendSearchEntry : MonoBehaviour {

	//Button
	///<summary>戻るボタン</summary>
	public GameObject canselBtn {get;private set;}	
	///<summary>決定ボタン</summary>
	public GameObject searchBtn {get;private set;}	
	///<summary>ID検索ボタン</summary>
	public GameObject searchIdBtn {get;private set;}

	///<summary>ラジオボタン</summary>	
	public List<GameObject> radioBtns {get;private set;}
	///<summary>空の背景</summary>	
	public GameObject nullpopBG;
	///<summary>名前ボタン</summary>	
	public GameObject nameBtn {get;private set;}	
	///<summary>総資産ボタン</summary>		
	public GameObject totalAssetsBtn {get;private set;}
	///<summary>離婚回数ボタン</summary>		
	public GameObject divorceNumBtn {get;private set;}
	///<summary>農家ランクボタン</summary>	
	public GameObject farmLevelBtn {get;private set;}
	///<summary>結婚ボタン</summary>		
	public GameObject MarriageLevelBtn {get;private set;}
	///<summary>IDボタン</summary>		
	public GameObject idBtn {get;private set;}

	///<summary>ポップアップ背景</summary>	
	public List<GameObject> popBGs;
	///<summary>ポップアップ背景のゲームオブジェクト</summary>	
	public GameObject parentPopBG;
	///<summary>ポップアップ背景のマテリアル</summary>	
	public Material matPopBG;

	///<summary>ファーマーの背景</summary>	
	public GameObject farmLevelBG {get;private set;}
	///<summary>総資産の背景</summary>		
	public GameObject totalAssetsBG {get;private set;}
	///<summary>結婚の背景</summary>		
	public GameObject MarriageLevelBG {get;private set;}
	///<summary>離婚の背景</summary>		
	public GameObject divorceNumBG {get;private set;}
	///<summary>名前の背景</summary>		
	public GameObject nameBG {get;private set;}
	///<summary>ID</summary>		
	public GameObject idBG {get;private set;}

	///<summary>ファーマーの入力文字</summary>		
	public GameObject farmLevelObj {get;private set;}
	///<summary>総資産の入力文字</summary>		
	public GameObject totalAssetsObj {get;private set;}
	///<summary>結婚の入力文字</summary>		
	public GameObject MarriageLevelObj {get;private set;}
	///<summary>離婚の入力文字</summary>		
	public GameObject divorceNumObj {get;private set;}
	///<summary>名前の入力文字</summary>		
	public GameObject nameObj {get;private set;}
	///<summary>IDの入力文字</summary>		
	public GameObject idObj {get;private set;}

	///<summary>ファーマーの補足文字</summary>		
	public GameObject farmLevelText {get;private set;}
	///<summary>結婚の補足文字</summary>		
	public GameObject marriageLevelText {get;private set;}
	///<summary>総資産の補足文字</summary>		
	public GameObject totalAssetsText {get;private set;}
	///<summary>離婚の補足文字</summary>		
	public GameObject divorceNumText {get;private set;}
	///<summary>名前の補足文字</summary>		
	public GameObject nameText {get;private set;}
	///<summary>IDの補足文字</summary>		
	public GameObject idText {get;private set;}
	public GameObject tutor {get;private set;}
	public GameObject serifBG {get;private set;}
	///<summary>タイトル</summary>		
	public GameObject title {get;private set;}

	///<summary>カーソル</summary>		
	public GameObject tutoCursor {get;private set;}
	///<summary>ポップアップで使用する文字列</summary>	
	public string tempFarmLevel;
	///<summary>ポップアップで使用する文字列</summary>		
	public string tempTotalAssets;
	///<summary>ポップアップで使用する文字列</summary>
	public string tempMarriageLevel;
	///<summary>ポップアップで使用する文字列</summary>
	public string tempDivorceNum;
	///<summary>ポップアップで使用する文字列</summary>
	public string tempName;
	///<summary>ポップアップで使用する文字列</summary>
	public string tempId;

	///<summary>使用するUIのフレーム</summary>
	public GameObject cateFrame {get;private set;}

	///<summary>ポップアップ背景の幅</summary>	
	public float popBGWidth = 0.9f;
	///<summary>ポップアップ背景の高さ</summary>	
	public float popBGHeight = 0.955f;

	///<summary>カーテン</summary>	
	public GameObject CurtainDefault3D {get;set;}
	///<summary>キーボード用のカーテン</summary>	
	public GameObject CurtainKeyboard3D {get;private set;}

	///<summary>キーボードが出力されているかのフラグ</summary>	
	bool iskBoard = false;
	///<summary>検索カテゴリB</summary>	
	public enum FriendSearchCategoryBKind : int
	{
		///<summary>農家ランク</summary>	
		FarmLevel,
		///<summary>総資産</summary>	
		TotalAssets,
		///<summary>結婚</summary>	
		MarriageLevel,
		///<summary>離婚回数</summary>	
		DivorceNum,
		///<summary>名前</summary>	
		Name,
		///<summary>指定なし</summary>	
		MAXNUM,
	};
	///<summary>キーカテゴリフラグ</summary>	
	public FriendSearchCategoryBKind btnEnumB = FriendSearchCategoryBKind.FarmLevel;
	///<summary>検索カテゴリC</summary>	
	public enum FriendSearchCategoryCKind : int
	{
		///<summary>ID</summary>	
		ID,
		///<summary>指定なし</summary>	
		MAXNUM,
	};
	///<summary>キーカテゴリフラグ</summary>	
	public FriendSearchCategoryCKind btnEnumC= FriendSearchCategoryCKind.ID;


	///<summary>初回作成のフラグ</summary>	
	public bool initCreateFlag = true;
	///<summary>フレンド検索のチュートリアルゲームオブジェクト</summary>
	public TutorialBase parentBase {get;private set;}
    /// <summary>インスタンス化</summary>
	/// <param name="parent">親</param>
	/// <returns>生成したコンポーネント</returns>
	public static TutoFriendSearchEntry Instantiate(TutorialBase parent)
	{
		// Creates a bare GameObject under the tutorial's transform, adds this component and runs
		// Init on it; the component returned is inactive because Init deactivates its GameObject.
		GameObject g;
		//作成
		g = new GameObject("TutoFriendSearchEntry");
		// Parenting under the tutorial object makes this popup follow that object's transform and
		// be destroyed along with it.
		g.transform.parent = parent.transform;
		g.AddComponent<TutoFriendSearchEntry>();
		g.GetComponent<TutoFriendSearchEntry>().Init(parent);
		return g.GetComponent<TutoFriendSearchEntry>();
	}
	
	///<summary>GUI</summary>	
	public GameObject GUI {get;private set;}
	///<summary>ウィンドウの移動量</summary>	
	public float consMoveY = 100;
	//Parts
	///<summary>テクスチャの名前</summary>	
	public string[] textureImagePaths;
	///<summary>読み込んだテクスチャの配列</summary>	
	public Texture2D[] texBase;
	///<summary>結合したテクスチャ</summary>	
	public Texture2D texMain;	
	///<summary>テクスチャのボタンとして読み出す配列</summary>	
	public Rect[] rectUVs;
	///<summary>ベースのマテリアル</summary>	
	public Material baseMaterial;
	///<summary>アニメーション中かのフラグ</summary>
	public bool isAnime {get;private set;}
	///<summary>アニメーションする方向</summary>
	public int dirAnime {get;private set;}
	///<summary>更新する座標</summary>
	public float moveY {get;private set;}
	///<summary>更新する座標の初期値</summary>
	public float initPosY {get;private set;}
	///<summary>空のテキスト</summary>
	public GameObject nullText;
	///<summary>テキストのマテリアル</summary>
	public Material baseTextMaterial;
	///<summary>サブテキストのマテリアル</summary>
	public Material subTextMaterial;
	
    /// <summary>初期化</summary>
	/// <param name="parent">親</param>
	public void Init(TutorialBase parent)
	{
		parentBase = parent;
		consMoveY = 100;
		// Turns the width and height fractions into absolute sizes; for example 0.9 of a 640-wide
		// screen gives 576. Init must therefore run only once per instance, because a second call
		// would multiply the already scaled values again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		// The lists are created here and filled in InitView; setActive(false) clears radioBtns and
		// saveRadioFlags, so each rebuild starts them empty.
		popBGs = new List<GameObject>();
		radioBtns = new List<GameObject>();
		saveRadioFlags = new List<int>();
		
		// Stays hidden until setActive(true) builds the widgets.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// One entry per radio button, indexed by the button's id 0 to 3, where 1 means selected and 0
	/// not; SaveCateABKind turns these into the booleans of m_friendSearchCateAKind.
	/// </summary>
	public List<int> saveRadioFlags;

	/// <summary>
	/// Frees the atlas and the materials when the component is destroyed, then runs the same
	/// closing path as setActive(false), which also tears down the GUI tree and shows the short
	/// menu again.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);	
		Destroy(baseMaterial);	

		Destroy(baseTextMaterial);	
		Destroy(subTextMaterial);	
		setActive(false);
	}

    /// <summary>有効化スイッチ</summary>
	/// <param name="isActive">フラグ</param>
	public void setActive(bool isActive)
	{
		// Closing destroys every object InitView created and empties the lists, while opening
		// rebuilds them from scratch. No widget state survives between opens except what was saved
		// into the game data.
		this.gameObject.SetActive(isActive);
		if(!isActive)
		{	
			Destroy(texMain);	
			Destroy(baseMaterial);	

			Destroy(baseTextMaterial);	
			Destroy(subTextMaterial);	

			// parentPopBG, GUI and CurtainDefault3D are destroyed one by one; CurtainDefault3D is
			// not parented under GUI in InitView, so destroying GUI alone would leave it in the
			// scene.
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
 			radioBtns.Clear();
 			saveRadioFlags.Clear();
			// The short menu is shown while this popup is closed and hidden again in the opening
			// branch.
			parentBase.shortMenu.shortMenuViewActive(true);
		}
		else
		{
			// InitView must run before anything touches the widget fields, since Rise, Hide and
			// Update all use objects it creates.
			InitView();
			// After InitView drops its references to the individual source textures, this lets
			// Unity release the ones nothing else refers to.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuViewActive(false);
		}
	}

    /// <summary>初期化</summary>
	public void InitView()
	{
		// Builds the whole popup under a new GUI object, and the order of steps matters. The first
		// widget's renderer material replaces baseMaterial, and early text widgets supply
		// subTextMaterial and baseTextMaterial. Every button, text and the cursor is placed
		// relative to cateFrame or a background made earlier, so moving a block above what it
		// measures from breaks the layout.
		AppGameData data = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		// One delegate pair is reused for every widget, with its handlers set to null before each
		// creation, so no handler is attached to any widget here; the setTutoFriendEntry methods
		// attach their own later.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> texMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0, 0, 0);

		//文字列
		tempName = string.Empty;
		tempTotalAssets = string.Empty;
		tempDivorceNum = string.Empty;
		tempFarmLevel = string.Empty;
		tempMarriageLevel = string.Empty;
		tempId = string.Empty;
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;	

		parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

		// Records that the first build has happened; nothing in this class reads the flag back.
		initCreateFlag = false;
		//テクスチャ素材の読み込み
		textureImagePaths = new string[]{
		"Image/null",//0 空
		"Image/black_alpha",//1 カーテン
		"Image/GUI/Button/button_193_0",//2 カンセルボタン
		"Image/GUI/Button/button_193_1",//3 カンセルボタン
		"Image/GUI/Button/button_287_0",//4 サーチボタン
		"Image/GUI/Button/button_287_1",//5 サーチボタン
		"Image/GUI/Button/button_272_0",//6 ラジオボタン　オフ
		"Image/GUI/Button/button_272_1",//7 ラジオボタン　オン
		"Image/GUI/Button/button_273_0",//8　ラジオボタン　オフ
		"Image/GUI/Button/button_273_1",//9 ラジオボタン　オン
		"Image/GUI/Button/button_274_0",//10 ラジオボタン　オフ
		"Image/GUI/Button/button_274_1",//11 ラジオボタン　オン
		"Image/GUI/Button/button_275_0",//12 ラジオボタン　オフ
		"Image/GUI/Button/button_275_1", //13 ラジオボタン　オン
		"Image/GUI/Button/button_280_0",//14 選択ボタン　名前
		"Image/GUI/Button/button_280_1",//15 選択ボタン　名前
		"Image/GUI/Button/button_278_0",//16 選択ボタン　総資産
		"Image/GUI/Button/button_278_1",//17 選択ボタン　総資産
		"Image/GUI/Button/button_279_0",//18 選択ボタン　離婚回数
		"Image/GUI/Button/button_279_1",//19 選択ボタン　離婚回数
		"Image/GUI/Button/button_276_0",//20 選択ボタン　開拓レベル
		"Image/GUI/Button/button_276_1",//21 選択ボタン　開拓レベル
		"Image/GUI/Button/button_277_0",//22 選択ボタン　結婚レベル
		"Image/GUI/Button/button_277_1", //23 選択ボタン　結婚レベル
		"Image/GUI/Button/button_281_0", //24 選択ボタン　ID
		"Image/GUI/Button/button_281_1", //25 選択ボタン　ID
		"Image/GUI/Parts/parts_139_0", //26 タイトル
		"Image/GUI/Button/button_288_0", //27 ID検索ボタン
		"Image/GUI/Button/button_288_1", //28 ID検索ボタン
		"Image/GUI/Parts/parts_138", //29 入力欄の背景
		"Image/GUI/Parts/parts_137_0", //30 フレーム
		};
		
		// texBase holds one loaded texture per path, and the position of a path in
		// textureImagePaths is the texture id that every texid array below refers to.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// Resources.Load returns null for a missing path, and the cast then leaves a null
			// entry in texBase.
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
	
		//テクスチャを結合させて、テクスチャ配列読み込み
		texMain = new Texture2D(0,0);
		// Texture2D.PackTextures packs all loaded textures into texMain with 1 pixel of padding
		// and at most 4096 pixels per side, keeping it readable. It returns one UV rect per input
		// in the same order, so rectUVs[i] belongs to textureImagePaths[i].
		rectUVs = texMain.PackTextures(texBase,1,4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1,1,1,1);
		
		//テクスチャリソース開放
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// Dropping these references leaves texMain as the only holder of the image data, so
			// UnloadUnusedAssets in setActive can free the source textures.
			texBase[i] = null;
		}
		
		//念のためにGCも呼び出しておく
		System.GC.Collect();
		AppTextureData textures = AppFunc.Instance().getTextureData();

		
		
		// Builds the nine-plane window from the shared popup texture data under parentPopBG and
		// fills popBGs with its pieces, sized popBGWidth by popBGHeight; matPopBG is made here and
		// destroyed on close.
		matPopBG = CommonFunc.Instance().createMaterial();
		//座標設定
		CommonFunc.Instance().setNinePlanePopWindow(textures.popPath["window_008"],
			textures.popTexture["window_008"], 
			popBGWidth, 
			popBGHeight,
			0, 
			1,
			popBGs, 
			textures.popRcUvs["window_008"], 
			parentPopBG,
			data.m_ScaleGUI, 
			matPopBG,
			FilterMode.Bilinear,
			false,
			texMouseFunc);
		
		// Every later widget is positioned from this point, directly or through cateFrame, so
		// moving the popup's parent shifts the whole layout.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,6));

		//null
		Rect[] uv = new Rect[1];
		int[] texid = new int[1];
		// getGUI3DRectArray returns the atlas rects for the texture ids in texid. Each widget
		// below repeats this pattern, with one id for a still image or two ids for the buttons
		// this class later switches with ChangeTexture(0) and ChangeTexture(1).
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -5), uv, textureImagePaths[texid[0]], 
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the shared material of the first widget's renderer; all
		// later widgets receive that material, and setActive(false) destroys it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// This blank background is built only to obtain that material and is kept hidden.
		nullpopBG.SetActive(false);		
		
		//入力した文字の表示
		string str = string.Empty;
		//テキスト作成
        nullText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.red, textMouseFunc);	
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through this text.
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		// subTextMaterial is taken from this hidden red text and later given to the red note
		// beside the ID field.
		subTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);				


		//Curtain
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{1};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0 , 0, 0), uv, textureImagePaths[texid[0]],
            baseMaterial, data.m_ScaleGUI, texMouseFunc);
		// The dimming curtain is set to the popup's depth plus a tiny offset and scaled to cover
		// the screen. It is not parented under GUI here; Rise shows it and Update's closing step
		// hides it.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

		// Each later layer steps 0.0001 toward a smaller z than the one it sits on, which keeps
		// the frame, backgrounds, buttons and texts in a fixed depth order.
		pos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);

		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[1];
		texid = new int[]{30};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		cateFrame = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
            baseMaterial, data.m_ScaleGUI, texMouseFunc);
		cateFrame.transform.position = parentPopBG.transform.position;
		// The frame is centred on the popup and raised by 2.5% of the popup height.
		cateFrame.transform.Translate(0, popBGHeight * 0.025f, -0.0001f);
		cateFrame.transform.parent = GUI.transform;
		// With its collider off, the frame itself takes no touches.
		cateFrame.GetComponent<MeshCollider>().enabled = false;
	
		// screenW and screenH size the form grid as fractions of the screen; on a 640 by 960
		// screen they come to about 503.7 and 663.0.
		float screenW = 0.78697f * AppFunc.Instance().getGameData().m_screenRect.width;
		float screenH = 0.69062f * AppFunc.Instance().getGameData().m_screenRect.height;
		pos.z = cateFrame.transform.position.z - 0.0001f;

		// Column fractions (moveX for the left column at 0.286, moveY for the right at 0.77) and
		// row fractions (fmoveY, mmoveY, nmoveY) of the grid; this local moveY hides the moveY
		// property inside this method.
		float moveX = 0.286f;
		float moveY = 0.77f;
		float fmoveY = 0.6596f;
		float mmoveY = 0.51f;
		float nmoveY = 0.3607f;

		//BG
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{29};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		// The backgrounds get ids 0 to 4 in the order of FriendSearchCategoryBKind and -1 for the
		// ID field, because OnEdit casts gui.id to that enum and sends -1 to its ID branch.
		farmLevelBG = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
            baseMaterial, data.m_ScaleGUI, texMouseFunc);
		farmLevelBG.transform.position = cateFrame.transform.position;
		// Each background first goes to the grid's lower-left corner and is then moved by a column
		// and a row fraction. In the 640 by 960 example the farm-level field ends up about 107.8
		// left of and 105.8 above the frame centre (-251.8 + 144.1 and -331.5 + 437.3).
		farmLevelBG.transform.Translate(-screenW / 2, -screenH / 2, -0.0001f);
		float tempX, tempY;
		tempX = screenW * moveX;
		tempY = screenH * fmoveY;

		farmLevelBG.transform.Translate(new Vector3(tempX,tempY,0));
		// Field backgrounds are narrowed to 70% of their width; the label buttons and suffix texts
		// below are offset from this scaled width.
		farmLevelBG.transform.localScale = new Vector3(farmLevelBG.transform.localScale.x * 0.7f,farmLevelBG.transform.localScale.y,farmLevelBG.transform.localScale.z);
		farmLevelBG.transform.parent = GUI.transform;
	
		//BG
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{29};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		totalAssetsBG = GUI3DTextureBase.Instantiate(1, pos, uv, textureImagePaths[texid[0]],
            baseMaterial, data.m_ScaleGUI, texMouseFunc);
		totalAssetsBG.transform.position = cateFrame.transform.position;
		totalAssetsBG.transform.Translate(-screenW / 2, -screenH / 2, -0.0001f);
		tempX = screenW * moveY;
		tempY = screenH * fmoveY;
		totalAssetsBG.transform.Translate(new Vector3(tempX,tempY,0));
		totalAssetsBG.transform.localScale = new Vector3(totalAssetsBG.transform.localScale.x * 0.7f,totalAssetsBG.transform.localScale.y,totalAssetsBG.transform.localScale.z);
		totalAssetsBG.transform.parent = GUI.transform;

		//BG
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{29};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		// Rows run from top to bottom: farm level and total assets, then marriage and divorce
		// count, then name alone, then the ID field alone at 11% of the grid height.
		MarriageLevelBG = GUI3DTextureBase.Instantiate(2, pos, uv, 
			textureImagePaths[texid[0]], baseMaterial, data.m_ScaleGUI, texMouseFunc);
		MarriageLevelBG.transform.position = cateFrame.transform.position;
		MarriageLevelBG.transform.Translate(-screenW / 2, -screenH / 2, -0.0001f);
		tempX = screenW * moveX;
		tempY = screenH * mmoveY;
		MarriageLevelBG.transform.Translate(new Vector3(tempX,tempY,0));
		MarriageLevelBG.transform.localScale = new Vector3(MarriageLevelBG.transform.localScale.x * 0.7f,MarriageLevelBG.transform.localScale.y,MarriageLevelBG.transform.localScale.z);
		MarriageLevelBG.transform.parent = GUI.transform;


		//BG
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{29};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		divorceNumBG = GUI3DTextureBase.Instantiate(3, pos, uv, 
			textureImagePaths[texid[0]], baseMaterial, data.m_ScaleGUI, texMouseFunc);
		divorceNumBG.transform.position = cateFrame.transform.position;
		divorceNumBG.transform.Translate(-screenW / 2, -screenH / 2, -0.0001f);
		tempX = screenW * moveY;
		tempY = screenH * mmoveY;
		divorceNumBG.transform.Translate(new Vector3(tempX,tempY,0));
		divorceNumBG.transform.localScale = new Vector3(divorceNumBG.transform.localScale.x * 0.7f,divorceNumBG.transform.localScale.y,divorceNumBG.transform.localScale.z);
		divorceNumBG.transform.parent = GUI.transform;

		//BG
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{29};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		nameBG = GUI3DTextureBase.Instantiate(4, pos, uv, 
			textureImagePaths[texid[0]], baseMaterial, data.m_ScaleGUI, texMouseFunc);
		nameBG.transform.position = cateFrame.transform.position;
		nameBG.transform.Translate(-screenW / 2, -screenH / 2, 0-0.0001f);
		tempX = screenW * moveX;
		tempY = screenH * nmoveY;
		nameBG.transform.Translate(new Vector3(tempX,tempY,0));
		nameBG.transform.localScale = new Vector3(nameBG.transform.localScale.x * 0.7f,nameBG.transform.localScale.y,nameBG.transform.localScale.z); 
		nameBG.transform.parent = GUI.transform;

		//BG
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{29};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		// The id -1 marks this background as the ID field for OnEdit.
		idBG = GUI3DTextureBase.Instantiate(-1, pos, uv, 
			textureImagePaths[texid[0]], baseMaterial, data.m_ScaleGUI, texMouseFunc);
		idBG.transform.position = cateFrame.transform.position;
		idBG.transform.Translate(-screenW / 2, -screenH / 2, 0-0.0001f);
		tempX = screenW * moveX;
		tempY = screenH * 0.11f;
		idBG.transform.Translate(new Vector3(tempX,tempY,0));
		idBG.transform.localScale = new Vector3(idBG.transform.localScale.x * 0.7f,idBG.transform.localScale.y,idBG.transform.localScale.z); 
		idBG.transform.parent = GUI.transform;
		
		//カンセルボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{2,3};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		canselBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		
		// The cancel button is not placed from cateFrame. It starts at pos, moves back by half the
		// popup's size and then forward by half its width and 10.5% of its height, which centres
		// it horizontally near the popup's bottom.
		canselBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2,0));
		tempX = popBGWidth * 0.5f;
		tempY = popBGHeight * 0.105f;
		canselBtn.transform.Translate(new Vector3(tempX,tempY,0));
		canselBtn.transform.parent = GUI.transform;

		//サーチボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{4,5};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		searchBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		
		searchBtn.transform.Translate(new Vector3(-screenW / 2, -screenH / 2,0));
		searchBtn.transform.Translate(new Vector3(screenW * 0.86f,screenH * 0.37f,0));
		// The search button takes 86% of the grid width for x, then its y is replaced by the name
		// background's y so it lines up with the name row.
		searchBtn.transform.position = new Vector3(searchBtn.transform.position.x,nameBG.transform.position.y,searchBtn.transform.position.z);
		searchBtn.transform.parent = GUI.transform;
		
		//ID検索ボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{27,28};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		searchIdBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		
		searchIdBtn.transform.Translate(new Vector3(-screenW / 2, -screenH / 2,0));
		searchIdBtn.transform.Translate(new Vector3(screenW * 0.86f,screenH * 0.11f,0));
		// The ID search button is snapped to the ID row in the same way; its depth is also where
		// error messages rise.
		searchIdBtn.transform.position = new Vector3(searchIdBtn.transform.position.x,idBG.transform.position.y,searchIdBtn.transform.position.z);
		searchIdBtn.transform.parent = GUI.transform;
		
		//ラジオボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		GameObject g = null;
		uv = new Rect[2];
		texid = new int[2];
		
		texid = new int[]{6,7};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		// Radio buttons get ids 0 to 3, which index radioBtns and saveRadioFlags; OnRadioSelect
		// treats ids 0 and 1 as one pair and 2 and 3 as another.
		g = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		g.transform.position = cateFrame.transform.position;
		g.transform.Translate(new Vector3(-screenW / 2, -screenH / 2,-0.0001f));
		tempX = screenW * 0.143f;
		tempY = screenH * 0.88f;
		// All four sit at 88% of the grid height, at x fractions 0.143, 0.3725, 0.6274 and 0.857.
		g.transform.Translate(new Vector3(tempX,tempY,0));
		g.transform.parent = GUI.transform;
		radioBtns.Add(g);

		//ラジオボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{8,9};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		g = GUI3DTextureBase.Instantiate(1, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		g.transform.position = cateFrame.transform.position;
		g.transform.Translate(new Vector3(-screenW / 2, -screenH / 2,-0.0001f));
		tempX = screenW * 0.3725f;
		tempY = screenH * 0.88f;
		g.transform.Translate(new Vector3(tempX,tempY,0));
		g.transform.parent = GUI.transform;
		radioBtns.Add(g);

		//ラジオボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{10,11};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		g = GUI3DTextureBase.Instantiate(2, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		g.transform.position = cateFrame.transform.position;
		g.transform.Translate(new Vector3(-screenW / 2, -screenH / 2,-0.0001f));
		tempX = screenW * 0.6274f;
		tempY = screenH * 0.88f;
		g.transform.Translate(new Vector3(tempX,tempY,0));
		g.transform.parent = GUI.transform;
		radioBtns.Add(g);

		//ラジオボタン
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{12,13};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		g = GUI3DTextureBase.Instantiate(3, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		g.transform.position = cateFrame.transform.position;
		g.transform.Translate(new Vector3(-screenW / 2, -screenH / 2,-0.0001f));
		tempX = screenW * 0.857f;
		tempY = screenH * 0.88f;
		g.transform.Translate(new Vector3(tempX,tempY,0));
		g.transform.parent = GUI.transform;
		radioBtns.Add(g);

		// Adds one 0 per radio button, so all four start unselected on every open.
		for(int i = 0; i < radioBtns.Count; i++)
		{
			saveRadioFlags.Add(0);
		}
		//タイトル
		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{26};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		title = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		// The title is moved up to the popup's top edge and then down by 0.9 of its own height.
		title.transform.Translate(new Vector3(0,popBGHeight / 2,0));
		title.transform.Translate(new Vector3(0,-title.transform.localScale.y * 0.9f,0));
		title.transform.parent = GUI.transform;

		// The label buttons sit left of their field background by 0.62 of the background's scaled
		// width, and show their second texture once the field holds text (see ChangeBtnTexture).
		float cancelSecondBoost = 0.62f;
		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{14,15};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		nameBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		nameBtn.transform.position = nameBG.transform.position;
		nameBtn.transform.Translate(new Vector3(-(nameBG.transform.localScale.x * cancelSecondBoost),0,-0.0001f));
		nameBtn.transform.parent = GUI.transform;

		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{16,17};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		totalAssetsBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		totalAssetsBtn.transform.position = totalAssetsBG.transform.position;
		totalAssetsBtn.transform.Translate(new Vector3(-(totalAssetsBG.transform.localScale.x * cancelSecondBoost),0,-0.0001f));;
		totalAssetsBtn.transform.parent = GUI.transform;

		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{18,19};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		divorceNumBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		divorceNumBtn.transform.position = divorceNumBG.transform.position;
		divorceNumBtn.transform.Translate(new Vector3(-(divorceNumBG.transform.localScale.x * cancelSecondBoost),0,-0.0001f));
		divorceNumBtn.transform.parent = GUI.transform;

		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{20,21};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		farmLevelBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		farmLevelBtn.transform.position = farmLevelBG.transform.position;
		farmLevelBtn.transform.Translate(new Vector3(-(farmLevelBG.transform.localScale.x * cancelSecondBoost),0,-0.0001f));
		farmLevelBtn.transform.parent = GUI.transform;

		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{22, 23};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		MarriageLevelBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		MarriageLevelBtn.transform.position = MarriageLevelBG.transform.position;
		MarriageLevelBtn.transform.Translate(new Vector3(-(MarriageLevelBG.transform.localScale.x * cancelSecondBoost),0,-0.0001f));
		MarriageLevelBtn.transform.parent = GUI.transform;

		texMouseFunc.onDown = null;
		texMouseFunc.onUp =null;
		texMouseFunc.onExit =null;
		texMouseFunc.onUpAsButton = null;
		uv = new Rect[2];
		texid = new int[2];
		texid = new int[]{24,25};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		idBtn = GUI3DTextureBase.Instantiate(0, pos, uv, textureImagePaths[texid[0]],
			baseMaterial, data.m_ScaleGUI, texMouseFunc);
		idBtn.transform.position = idBG.transform.position;
		idBtn.transform.Translate(new Vector3(-(idBG.transform.localScale.x * cancelSecondBoost),0,-0.0001f));
		idBtn.transform.parent = GUI.transform;

		// Input texts are centred on their field and moved right by 8% of the name background's
		// width; every field uses that same shift.
		float textW = nameBG.transform.localScale.x * 0.08f;
		//TextMesh
		int fontSize = 50;
		pos = new Vector3(0, 0, 0);
		str = tempName;
        // This first input text is created with whatever baseTextMaterial holds at this point.
        nameObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		nameObj.transform.position = nameBG.transform.position;
		nameObj.transform.Translate(textW, 0, -0.0001f);
		nameObj.transform.parent = GUI.transform;
		// Its renderer's shared material becomes baseTextMaterial, which the other five input
		// texts and the five suffix labels then share and setActive(false) destroys.
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//TextMesh
		str = tempTotalAssets;
		totalAssetsObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		totalAssetsObj.transform.position = totalAssetsBG.transform.position;
		totalAssetsObj.transform.Translate( textW, 0, -0.0001f);
		totalAssetsObj.transform.parent = GUI.transform;

		//TextMesh
		str = tempDivorceNum;
		divorceNumObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		divorceNumObj.transform.position = divorceNumBG.transform.position;
		divorceNumObj.transform.Translate( textW, 0, -0.0001f);
		divorceNumObj.transform.parent = GUI.transform;

		//TextMesh
		str = tempFarmLevel;
		farmLevelObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		farmLevelObj.transform.position = farmLevelBG.transform.position;
		farmLevelObj.transform.Translate( textW, 0, -0.0001f);
		farmLevelObj.transform.parent = GUI.transform;

		//TextMesh
		str = tempMarriageLevel;
		MarriageLevelObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		MarriageLevelObj.transform.position = MarriageLevelBG.transform.position;
		MarriageLevelObj.transform.Translate( textW, 0, -0.0001f);
		MarriageLevelObj.transform.parent = GUI.transform;

		//TextMesh
		str = tempId;
		idObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		idObj.transform.position = idBG.transform.position;
		idObj.transform.Translate( textW, 0, -0.0001f);
		idObj.transform.parent = GUI.transform;

		fontSize = 50;
		str = " 付近";
		
		// Suffix labels are left-anchored at each background's right edge, half its x scale from
		// the centre; " 付近" reads "approximately", "回付近" "approximately ... times" and "を含む"
		// "containing".
		farmLevelText = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.MiddleLeft, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		farmLevelText.transform.position = farmLevelBG.transform.position; 
		farmLevelText.transform.Translate(farmLevelBG.transform.localScale.x * 0.5f , 0 , -0.0001f);
		farmLevelText.transform.parent = GUI.transform;

		str = " 付近";
		marriageLevelText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		marriageLevelText.transform.position = MarriageLevelBG.transform.position; 
		marriageLevelText.transform.Translate(MarriageLevelBG.transform.localScale.x * 0.5f, 0 , -0.0001f);
		marriageLevelText.transform.parent = GUI.transform;

		str = " 付近";
		totalAssetsText = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.MiddleLeft, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		totalAssetsText.transform.position = totalAssetsBG.transform.position;
		totalAssetsText.transform.Translate(totalAssetsBG.transform.localScale.x * 0.5f, 0, -0.0001f);
		totalAssetsText.transform.parent = GUI.transform;
		
		str = "回付近";
		divorceNumText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		divorceNumText.transform.position = divorceNumBG.transform.position; 
		divorceNumText.transform.Translate(divorceNumBG.transform.localScale.x * 0.5f, 0 , -0.0001f);
		divorceNumText.transform.parent = GUI.transform;

		str = "を含む";
		nameText = GUI3DTextBase.Instantiate(0, str , pos, TextAnchor.MiddleLeft, TextAlignment.Center, fontSize, Color.black, textMouseFunc,baseTextMaterial);
		nameText.transform.position = nameBG.transform.position; 
		nameText.transform.Translate(nameBG.transform.localScale.x * 0.5f, 0, -0.0001f);
		nameText.transform.parent = GUI.transform;
		
		str = " ※完全に一致のみ表示";
		// The ID note, red and drawn with subTextMaterial, says that only exact matches are shown.
		idText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Center, fontSize, Color.red, textMouseFunc,subTextMaterial);
		idText.transform.position = idBG.transform.position;
		idText.transform.Translate(idBG.transform.localScale.x * 0.5f,0, -0.0001f);
		idText.transform.parent = GUI.transform;

		//Curtain
		uv = new Rect[1];
		texid = new int[1];
		texid = new int[]{1};
		uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texid, 0);
		CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, new Vector3(0 , 0, 0), uv, textureImagePaths[texid[0]],
            baseMaterial, data.m_ScaleGUI, texMouseFunc);
		// The keyboard curtain is full-screen at z -9.5 and starts hidden; OnEdit shows it when a
		// keyboard opens, and Update hides it when the keyboard finishes or disappears.
		CurtainKeyboard3D.transform.Translate(0, 0, -9.5f);
		CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainKeyboard3D.transform.parent = GUI.transform;
		CurtainKeyboard3D.SetActive(false);


		// The tutorial pointer is an animated sprite from a prefab, scaled to 0.75 of the GUI
		// scale.
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * data.m_ScaleGUI * 0.75f,tutoCursor.transform.localScale.y * data.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.z);
		// It starts on the third radio button, index 2, the same button setTutoFriendEntry040
		// later points at.
		tutoCursor.transform.position = radioBtns[2].transform.position;
		tutoCursor.transform.Translate(0, 0, -0.0001f);
		// On the Ignore Raycast layer the pointer does not take the raycasts aimed at the button
		// beneath it.
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;

		// Off-screen y used by Rise and by the closing check in Update; for example a popup 916.8
		// high (0.955 of 960) with a screen height of 960 gives -(916.8 + 960) / 2 = -938.4.
		initPosY = -(popBGHeight + data.m_screen_height) / 2;
	}
	/// <summary>文字列の更新</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnEdit(GUI3DTextureBase gui)
	{
		// Does nothing while a keyboard is already open. Otherwise the tapped background's id
		// picks the field, its current text is loaded into the keyboard, and the mode flags make
		// Update write the result back to that field only.
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog(gui.id);
		if(iskBoard == false)
		{
			AppGameData data = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			string str = string.Empty;
			// For idBG the cast gives -1, which is not an enum member; the default branch then
			// replaces it with MAXNUM.
			btnEnumB = (FriendSearchCategoryBKind)gui.id;
			switch(gui.id)
			{
			case 0://"旅館Lv"
				// The four numeric fields prefer the saved value in m_friendSearchCateBKind and
				// fall back to the player's own value when it is null or empty. Either value is
				// stored in the temp field at once, so it stays there even if the keyboard is then
				// cancelled.
				tempFarmLevel = data.m_friendSearchCateBKind[0];
				
				if(tempFarmLevel == null || tempFarmLevel == string.Empty)
				{
					tempFarmLevel = userData.m_user.level.ToString();
				}					
				str = tempFarmLevel;
				break;
			case 1://"推定資産"
				tempTotalAssets = data.m_friendSearchCateBKind[1];
				
				if(tempTotalAssets == null || tempTotalAssets == string.Empty)
				{
					tempTotalAssets = userData.m_user.totalAsset.ToString();
				}
				str = tempTotalAssets;
				break;
			case 2://"結婚"
				tempMarriageLevel = data.m_friendSearchCateBKind[2];
				
				if(tempMarriageLevel == null || tempMarriageLevel == string.Empty)
				{
					tempMarriageLevel = userData.m_user.marriyLevel.ToString();
				}
				str = tempMarriageLevel;
				break;
			case 3://"離婚回数"
				tempDivorceNum = data.m_friendSearchCateBKind[3];
				
				if(tempDivorceNum == null || tempDivorceNum == string.Empty)
				{
					tempDivorceNum = userData.m_user.divorceNum.ToString();
				}
				str = tempDivorceNum;
				break;
			case 4://"名前"
				// The name field uses only tempName and does not read the saved value.
				str = tempName;
				break;
				
			default://ID
				str = tempId;
				btnEnumB = FriendSearchCategoryBKind.MAXNUM;
				btnEnumC = FriendSearchCategoryCKind.ID;
				break;
			}
			// Any field other than ID turns ID mode off, so exactly one of btnEnumB and btnEnumC
			// names a field when Update reads the keyboard.
			if(gui.id != -1)
			{
	            btnEnumC = FriendSearchCategoryCKind.MAXNUM;
			}

			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;
			// Number pad for every field except the name, which gets the default keyboard.
			TouchScreenKeyboardType type = TouchScreenKeyboardType.NumberPad;
			if(gui.id == (int)4)
			{
				type = TouchScreenKeyboardType.Default;
			}
			// keyBoard is polled in Update, and the curtain covers the form while typing.
			keyBoard = TouchScreenKeyboard.Open(str,type);
			CurtainKeyboard3D.SetActive(true);	
		}	
	}

	/// <summary>キャンセル</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnCansel(GUI3DTextureBase gui)
	{
		// Only starts the slide-out; nothing typed is written to the game data.
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}

	/// <summary>検索条件を保存する処理</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnSearch(GUI3DTextureBase gui)
	{
		// Hide only sets up the animation, so the saving below still runs in this same call before
		// the window moves.
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		Hide();

		CommonFunc.Instance().debugLog("OnSearch");
		AppGameData data = AppFunc.Instance().getGameData();

		Hashtable hash = new Hashtable();
		// Strips the newlines the keyboard text may hold before anything is stored.
		tempTotalAssets = tempTotalAssets.Replace("\n",string.Empty);
		tempDivorceNum = tempDivorceNum.Replace("\n",string.Empty);
		tempFarmLevel = tempFarmLevel.Replace("\n",string.Empty);
		tempMarriageLevel = tempMarriageLevel.Replace("\n",string.Empty);
		tempName = tempName.Replace("\n",string.Empty);
		tempId = tempId.Replace("\n",string.Empty);
		if(tempName != null)
		{
			hash.Add("name",tempName);
		}	
		else if(tempTotalAssets != null)
		{
			hash.Add("totalAssets",tempTotalAssets);
		}
		else if(tempDivorceNum != null)
		{
			hash.Add("devorceNum",tempDivorceNum);
		}
		else if(tempFarmLevel != null)
		{
			hash.Add("farmLevel",tempFarmLevel);
		}
		else if(tempMarriageLevel != null)
		{
			hash.Add("MarriageLevel",tempMarriageLevel);
		}
		
		// Decide runs before the values are written into the game data.
		Decide();
		if(tempId != null)
		{
			// The ID text is saved on a conditions search too, and m_friendSearchIDFlag is cleared
			// here, whereas OnIDSearch sets it.
			data.m_friendSearchCateCKind = tempId;
		}	
		SaveCateABKind(ref data);
		data.m_friendSearchIDFlag = false;
	}

	/// <summary>ID検索条件を保存する処理</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnIDSearch(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnIDSearch");
		tempTotalAssets = tempTotalAssets.Replace("\n",string.Empty);
		tempDivorceNum = tempDivorceNum.Replace("\n",string.Empty);
		tempFarmLevel = tempFarmLevel.Replace("\n",string.Empty);
		tempMarriageLevel = tempMarriageLevel.Replace("\n",string.Empty);
		tempName = tempName.Replace("\n",string.Empty);
		tempId = tempId.Replace("\n",string.Empty);
		AppGameData data = AppFunc.Instance().getGameData();
		// An ID search needs a non-empty ID. Without one it plays the error sound, shows a red
		// message meaning "no ID has been entered" at the ID search button's depth, and keeps the
		// window open.
		if(tempId != string.Empty && tempId != null)
		{
			Hashtable hash = new Hashtable();
			tempId = tempId.Replace("\n",string.Empty);
			hash.Add("Id",tempId);

			// On success the ID and every other field are saved and the flag is set to true, and
			// only then does the window slide out.
			data.m_friendSearchCateCKind = tempId;
			Decide();
			SaveCateABKind(ref data);
			data.m_friendSearchIDFlag = true;			
			Hide();
		}
		else
		{
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("IDが入力されていません");			
			AppManager.GetAppManager().miniMesWnd.Rise(searchIdBtn.transform.position.z);
		}
	}

	/// <summary>
	/// Copies the form into game data: each radio flag becomes a boolean at the same index in
	/// m_friendSearchCateAKind. Each non-null temp string goes into m_friendSearchCateBKind at its
	/// enum index (FarmLevel 0, TotalAssets 1, MarriageLevel 2, DivorceNum 3, Name 4), where OnEdit
	/// reads the numeric ones back. The ID is not stored here; callers put it in
	/// m_friendSearchCateCKind themselves.
	/// </summary>
	private void SaveCateABKind(ref AppGameData gData)
	{
		for(int i = 0; i < saveRadioFlags.Count; i++)
		{
			if(saveRadioFlags[i] == 1)
			{
				gData.m_friendSearchCateAKind[i] = true;
			}
			else
			{
				gData.m_friendSearchCateAKind[i] = false;
			}
		}
		
		if(tempName != null)
		{
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.Name] = tempName;
		}
		if(tempFarmLevel != null)
		{
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.FarmLevel] = tempFarmLevel;
		}
		if(tempMarriageLevel != null)
		{
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.MarriageLevel] = tempMarriageLevel;
		}
		if(tempTotalAssets != null)
		{
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.TotalAssets] = tempTotalAssets;
		}
		if(tempDivorceNum != null)
		{
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.DivorceNum] = tempDivorceNum;
		}
	}

	/// <summary>ラジオボタンにした処理を行う</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnRadioSelect(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		// Toggles the tapped button, then forces its partner off, so at most one of each pair is
		// selected. For example, tapping id 2 while id 3 is on sets flag 2 to 1 with the second
		// texture, and resets id 3 to 0 with its first texture.
		if(saveRadioFlags[gui.id] == 0)
		{
			saveRadioFlags[gui.id] = 1;
		}
		else
		{
			saveRadioFlags[gui.id] = 0;
		}
		gui.ChangeTexture(saveRadioFlags[gui.id]);
		
		int num = 0;
		// Even ids pair with the next id and odd ids with the previous one, which for ids 0 to 3
		// gives 0 with 1 and 2 with 3.
		if(gui.id % 2 == 0)
		{
			num = gui.id + 1;        	
		}
		else
		{
			num = gui.id - 1;
		}
		
		if(saveRadioFlags[num] != 0)
		{
			radioBtns[num].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			saveRadioFlags[num] = 0;
		}
	}

	/// <summary>テクスチャ変化処理</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnBtnDown(GUI3DTextureBase gui)
    {
		// A pressed button shows its second texture; releasing it or leaving it restores the
		// first.
		gui.ChangeTexture(1);
    }

	/// <summary>テクスチャ変化処理</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnBtnUp(GUI3DTextureBase gui)
    {
		gui.ChangeTexture(0);
    }

	/// <summary>テクスチャ変化処理</summary>
	/// <param name="gui">ゲームオブジェクト</param>
	public void OnBtnExit(GUI3DTextureBase gui)
    {
		gui.ChangeTexture(0);
    }

	/// <summary>ウィンドウの出現処理</summary>
	public void Rise()
	{
		// The curtain goes up before the window starts moving, so it covers the screen for the
		// whole rise.
		CurtainDefault3D.SetActive(true);
		// Moves the window down by initPosY from wherever it stands, so it relies on the window
		// being at the origin, which Update's closing step restores.
		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// Update then raises the window by consMoveY, 100 units, each frame until it passes y = 0.
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>ウィンドウの退場処理</summary>
	public void Hide()
	{
		// Update moves downward using the negative moveY set when the rise finished. A rise cut
		// short still has a positive step, so it is set here.
		if(moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height;
			moveY *= 5;
		}
		// Direction -1 makes Update stop the window once it falls to initPosY, and then close and
		// destroy the popup.
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>初期位置に戻す処理</summary>
	public void SetInitPosition()
	{
		// Translate is relative, so calling this twice moves the window twice as far.
		this.gameObject.transform.Translate(0, initPosY, 0);
	}

	///<summary>キーボード</summary>
	TouchScreenKeyboard keyBoard;

	/// <summary>ウィンドウのアニメーション処理とキーボード応答</summary>
    private void Update()
    {
		// The window moves a fixed step per frame, not scaled by frame time, so the slide speed
		// follows the frame rate.
		if(isAnime == true)
		{
			AppGameData data = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate(0,moveY,0);
			switch(dirAnime)
			{
				case 1:
					//上昇
					if(moveY > 0 && this.gameObject.transform.position.y > 0)
					{
						// Rising ends once y passes 0: the window is snapped to the origin and
						// moveY is preset to -5 times consMoveY times the GUI rect height, the
						// downward step Hide will use; with a GUI rect height of 1 that is -500
						// per frame.
						this.gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY * data.m_screenGUIRect.height;
						moveY *= 5;
						isAnime = false;						
					}
					break;
				
				case -1:
					//下降
					if(this.gameObject.transform.position.y <= initPosY)
					{
						// On reaching the bottom, moveY is set back to a positive step, the
						// curtain is hidden, and setActive(false) destroys the widgets and the
						// curtain.
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						moveY = consMoveY * data.m_screenGUIRect.height;
						isAnime = false;
						CurtainDefault3D.SetActive(false);
						setActive(false);
						this.gameObject.SetActive(false);
						// Resetting to the origin lets the next SetInitPosition start from the
						// same place.
						this.gameObject.transform.position = new Vector3(0,0,0);
					}
					break;
			}
		}
		
		//キーボード応答
		if(iskBoard)
		{
			// A finished, non-cancelled keyboard writes its text into the one field OnEdit
			// selected; a cancelled one writes nothing, and keyboard mode ends either way.
			if (keyBoard.done)
			{
				if (keyBoard.wasCanceled == false)
				{
					CommonFunc.Instance().debugLog("key");
					string str = keyBoard.text;
					CommonFunc.Instance().debugLog(str);
					int n = 0;
					bool isTempError = false;
					
					// Non-empty text is stripped of newlines and cut to a per-field limit: 8 for
					// the name, 9 for total assets and the ID, 3 for the levels and the divorce
					// count. For example "12345" typed as a farm level becomes "123".
					if(str != string.Empty)
					{	
						str = str.Replace("\n",string.Empty);
						if(btnEnumB == FriendSearchCategoryBKind.Name)
						{
							//8文字制限
							if(str.Length > 8)
							{
								str = str.Substring(0, 8);
							}
							tempName = str;
							CommonFunc.Instance().debugLog(tempName);
							nameObj.GetComponent<GUI3DTextBase>().ChangeText(tempName);							
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.TotalAssets)
						{
							//9文字制限
							if(str.Length > 9)
							{
								str = str.Substring(0, 9);
							}
							tempTotalAssets = str;
							CommonFunc.Instance().debugLog(tempTotalAssets);
							// Numeric fields must pass int.TryParse. A 9-digit total stays below
							// int's maximum of 2147483647, so a failure comes from the characters,
							// not the size. On failure the field is cleared and the error message
							// below is shown, so "12a" empties the farm-level field; a leading
							// sign such as "-12" passes.
							if(int.TryParse(tempTotalAssets,out n) == true)
							{
								totalAssetsObj.GetComponent<GUI3DTextBase>().ChangeText(tempTotalAssets);
							}
							else
							{
								tempTotalAssets = string.Empty;
								totalAssetsObj.GetComponent<GUI3DTextBase>().ChangeText(tempTotalAssets);
								isTempError = true;
							}
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.FarmLevel)
						{
							//3文字制限
							if(str.Length > 3)
							{
								str = str.Substring(0, 3);
							}

							tempFarmLevel = str;
							CommonFunc.Instance().debugLog(tempFarmLevel);
							if(int.TryParse(tempFarmLevel,out n) == true)
							{
								farmLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempFarmLevel);
							}
							else
							{
								tempFarmLevel = string.Empty;
								farmLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempFarmLevel);
								isTempError = true;
							}
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.MarriageLevel)
						{
							//3文字制限
							if(str.Length > 3)
							{
								str = str.Substring(0, 3);
							}
							tempMarriageLevel = str;
							CommonFunc.Instance().debugLog(tempMarriageLevel);
							if(int.TryParse(tempMarriageLevel,out n) == true)
							{
								MarriageLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempMarriageLevel);
							}
							else
							{
								tempMarriageLevel = string.Empty;
								MarriageLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempMarriageLevel);
								isTempError = true;
							}
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.DivorceNum)
						{	
							//3文字制限
							if(str.Length > 3)
							{
								str = str.Substring(0, 3);
							}
							tempDivorceNum = str;
							CommonFunc.Instance().debugLog(tempDivorceNum);
							
							if(int.TryParse(tempDivorceNum,out n) == true)
							{
								divorceNumObj.GetComponent<GUI3DTextBase>().ChangeText(tempDivorceNum);
							}
							else
							{
								tempDivorceNum = string.Empty;
								divorceNumObj.GetComponent<GUI3DTextBase>().ChangeText(tempDivorceNum);
								isTempError = true;
							}
						}
						// The ID is checked apart from the chain above, and only one branch
						// writes, because OnEdit turns one of the two modes off. The ID is not
						// parsed as a number.
						if(btnEnumC == FriendSearchCategoryCKind.ID)
						{
							//ID文字制限
							if(str.Length > 9)
							{
								str = str.Substring(0, 9);
							}
							tempId = str;
							CommonFunc.Instance().debugLog(tempId);
							idObj.GetComponent<GUI3DTextBase>().ChangeText(tempId);							
						}

						// The red message means "something other than a number was entered" and
						// rises at the ID search button's depth.
						if(isTempError == true)
						{
							SingletonAudio<SoundPlayer>.instance.playSE("error");
							AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
							AppManager.GetAppManager().miniMesWnd.ChangeExplain("数値以外が入力されました");
							AppManager.GetAppManager().miniMesWnd.Rise(searchIdBtn.transform.position.z);
						}
					}
					else
					{
						//空白の場合ここに来る
						if(btnEnumB == FriendSearchCategoryBKind.Name)
						{
							// Confirmed empty text clears the edited field and its display, which
							// removes that condition from a later save.
							tempName = str;
							CommonFunc.Instance().debugLog(tempName);
							nameObj.GetComponent<GUI3DTextBase>().ChangeText(tempName);							
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.TotalAssets)
						{
							tempTotalAssets = str;
							CommonFunc.Instance().debugLog(tempTotalAssets);
							totalAssetsObj.GetComponent<GUI3DTextBase>().ChangeText(tempTotalAssets);
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.FarmLevel)
						{
							tempFarmLevel = str;
							CommonFunc.Instance().debugLog(tempFarmLevel);
							farmLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempFarmLevel);
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.MarriageLevel)
						{
							tempMarriageLevel = str;
							CommonFunc.Instance().debugLog(tempMarriageLevel);
							MarriageLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempMarriageLevel);
						}	
						else if(btnEnumB == FriendSearchCategoryBKind.DivorceNum)
						{
							tempDivorceNum = str;
							CommonFunc.Instance().debugLog(tempDivorceNum);
							divorceNumObj.GetComponent<GUI3DTextBase>().ChangeText(tempDivorceNum);
						}
						if(btnEnumC == FriendSearchCategoryCKind.ID)
						{
							tempId = str;
							CommonFunc.Instance().debugLog(tempId);
							idObj.GetComponent<GUI3DTextBase>().ChangeText(tempId);
						}
					}					
					
					// Refreshes every label button so it shows whether its field now holds text.
					ChangeBtnTexture();
				}
				iskBoard = false;
				CurtainKeyboard3D.SetActive(false);
				// Marking the keyboard inactive closes it; iskBoard false lets OnEdit open a new
				// one.
				keyBoard.active = false;
			}
			else
			{
				// If the keyboard disappears without reporting done, keyboard mode is reset
				// without reading its text.
				if(!TouchScreenKeyboard.visible)
				{					
					iskBoard = false;
					CurtainKeyboard3D.SetActive(false);
					keyBoard.active = false;
				}
			}
		}     
    }

	/// <summary>決定処理</summary>
	public void Decide()
	{
		// Logs, then turns off the app manager's load-and-server object; both search handlers call
		// this before writing their values.
		CommonFunc.Instance().debugLog("decide");
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
	}

	/// <summary>ボタンの表示変化を行う処理</summary>
	public void ChangeBtnTexture()
	{
		// Each label button shows its second texture when its field is neither null nor empty and
		// its first otherwise, so the labels mirror which conditions are filled in.
		if(tempName != string.Empty && tempName != null)
		{
			nameBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		else
		{
			nameBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		if(tempTotalAssets != string.Empty && tempTotalAssets != null)
		{
			totalAssetsBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		else
		{
			totalAssetsBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		if(tempFarmLevel != string.Empty && tempFarmLevel != null)
		{
			farmLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		else
		{
			farmLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		if(tempMarriageLevel != string.Empty && tempMarriageLevel != null)
		{
			MarriageLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		else
		{
			MarriageLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		if(tempDivorceNum != string.Empty && tempDivorceNum != null)
		{
			divorceNumBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		else
		{
			divorceNumBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		if(tempId != string.Empty && tempId != null)
		{
			idBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		else
		{
			idBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
	}

	/// <summary>チュートリアルのフレンド検索画面処理</summary>
	public void setTutoFriendEntry030()
	{
		// Hides the tutorial pointer.
		tutoCursor.SetActive(false);
	}

	/// <summary>チュートリアルのフレンド検索画面処理2</summary>
	/// <param name="nextTutoScene">チュートリアルの次のシーン</param>
	public void setTutoFriendEntry040(TutorialFriendEntry.Scene nextTutoScene)
	{
		// Places the pointer at the third radio button's lower-right corner, half its scale to the
		// right and down.
		tutoCursor.transform.position = radioBtns[2].transform.position;
		tutoCursor.transform.Translate(radioBtns[2].transform.localScale.x / 2, -radioBtns[2].transform.localScale.y / 2, 0f);
		tutoCursor.SetActive(true);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		texMouseFunc.onDown = null;
		texMouseFunc.onUp = null;
		texMouseFunc.onExit = null;
		// Only a completed tap reacts: it plays a sound, advances the tutorial to nextTutoScene,
		// hides the pointer and shows the button's second texture. The tap runs this handler
		// instead of OnRadioSelect, so saveRadioFlags stays unchanged.
		texMouseFunc.onUpAsButton = (g)=>
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			g.ChangeTexture(1);
		};
		radioBtns[2].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(texMouseFunc);
	}
	/// <summary>チュートリアルのフレンド検索画面処理3</summary>
	/// <param name="nextTutoScene">チュートリアルの次のシーン</param>
	public void setTutoFriendEntry050(TutorialFriendEntry.Scene nextTutoScene)
	{
		// Moves the pointer to the search button's lower-right corner.
		tutoCursor.transform.position = searchBtn.transform.position;
		tutoCursor.transform.Translate(searchBtn.transform.localScale.x / 2, -searchBtn.transform.localScale.y / 2, 0f);
		tutoCursor.SetActive(true);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texMouseFunc2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		texMouseFunc2.onDown = null;
		texMouseFunc2.onUp = null;
		texMouseFunc2.onExit = null;
		texMouseFunc2.onUpAsButton = null;
		// Handlers that are all null leave the third radio button with nothing to run on a tap.
		radioBtns[2].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(texMouseFunc2);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		// The search button gets the usual press and release textures.
		texMouseFunc.onDown = OnBtnDown;
		texMouseFunc.onUp = OnBtnUp;
		texMouseFunc.onExit = OnBtnExit;
		
		// A completed tap hides the indicator, resets the texture, plays the confirm sound,
		// advances the tutorial and hides the pointer; it calls neither OnSearch nor Hide.
		texMouseFunc.onUpAsButton = (g)=>
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			tutoCursor.SetActive(false);
		};
		searchBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(texMouseFunc);
	}
}
