/*
 * Builds and runs a slide-in friend search popup under a FriendBase. Instantiate creates the
 * component and Init sizes it; setActive(true) then builds every sprite and text object through
 * InitView from one packed texture atlas, and setActive(false) destroys them again. Rise and Hide
 * start a per-frame slide that Update drives, and the end of the downward slide calls
 * setActive(false) itself. Tapping an input field opens a touch keyboard; Update validates and
 * truncates the result, then writes it into the temp strings and their text objects. OnSearch and
 * OnIDSearch save those strings and the toggle flags to the shared game data, restart the parent's
 * friend search view through Decide, and slide the popup away.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FriendSearchEntry : MonoBehaviour {

	// 背景
	public GameObject GUI{ get; private set; }
	/// <summary>
	/// Hidden sprite built from atlas slot 0; once it exists, InitView takes its renderer's shared
	/// material as baseMaterial for all later sprites.
	/// </summary>
	public GameObject nullpopBG;
	/// <summary>
	/// Passed to setNinePlanePopWindow together with parentPopBG when the background is built;
	/// created empty in Init.
	/// </summary>
	public List<GameObject> popBGs;
	/// <summary>
	/// Parent of the popup background pieces; its z is the reference the curtain, frame and field
	/// layers are offset from.
	/// </summary>
	public GameObject parentPopBG;
	/// <summary>
	/// Material made with createMaterial(1.0f) for the background window; destroyed in
	/// setActive(false).
	/// </summary>
	public Material matPopBG;

	/// <summary>
	/// Starts as a fraction of the screen width, but Init multiplies it by the screen rect width,
	/// so after Init it is in screen units, e.g. 0.9 * 1000 = 900.
	/// </summary>
	public float popBGWidth = 0.9f;		///< ポップアップ背景の横サイズ
	/// <summary>
	/// Same conversion as the width, against the screen height; initPosY, the cancel button and the
	/// title are placed from the converted value.
	/// </summary>
	public float popBGHeight = 0.955f;	///< ポップアップ背景の高さ
	/// <summary>
	/// Per-frame slide step, set to 100 by Init; Rise moves up by this much each frame, while Hide
	/// uses -consMoveY * GUI rect height * 5.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// The cancel, search and ID-search buttons each hold two atlas frames, unpressed and pressed,
	/// switched by OnBtnDown, OnBtnUp and OnBtnExit.
	/// </summary>
	public GameObject canselBtn{ get; private set; }
	public GameObject searchBtn{ get; private set; }
	public GameObject searchIdBtn{ get; private set; }
	/// <summary>
	/// The four toggles in id order 0 to 3, so radioBtns[i] and saveRadioFlags[i] describe the same
	/// toggle; OnRadioSelect relies on that when it clears a partner.
	/// </summary>
	public List<GameObject> radioBtns{ get; private set; }
	/// <summary>
	/// Label sprites placed left of each input field; ChangeBtnTexture shows frame 1 when the field
	/// holds text and frame 0 when it is empty.
	/// </summary>
	public GameObject nameBtn{ get; private set; }
	public GameObject totalAssetsBtn{ get; private set; }
	public GameObject divorceNumBtn{ get; private set; }
	public GameObject farmLevelBtn{ get; private set; }
	public GameObject MarriageLevelBtn{ get; private set; }
	public GameObject idBtn{ get; private set; }
	/// <summary>
	/// Field the open keyboard is editing; OnEdit sets it from the tapped control's id, or MAXNUM
	/// for the ID field, and Update uses it to route the typed text.
	/// </summary>
	public FriendSearchCategoryBKind btnEnumB;
	/// <summary>
	/// ID while the keyboard edits the ID field, MAXNUM otherwise; Update checks it separately from
	/// btnEnumB.
	/// </summary>
	public FriendSearchCategoryCKind btnEnumC;
	// 共通
	public GameObject tutor{ get; private set; }

	/// <summary>
	/// One entry per toggle, 1 for on and 0 for off; InitView fills it from m_friendSearchCateAKind
	/// and SaveCateABKind writes it back.
	/// </summary>
	public List<int> saveRadioFlags = null;

	/// <summary>
	/// Creates a new GameObject as a child of parent, adds this component and runs Init, which
	/// leaves the object inactive; setActive(true) and Rise are still needed before anything shows.
	/// </summary>
	public static FriendSearchEntry Instantiate( FriendBase parent ) {
		GameObject originalGroup = new GameObject("FriendSearchEntry");
		originalGroup.transform.parent = parent.transform;  //親は仲間のポップアップ
		originalGroup.AddComponent<FriendSearchEntry>();
		originalGroup.GetComponent<FriendSearchEntry>().Init( parent );
		return originalGroup.GetComponent<FriendSearchEntry>();
	}

	public GameObject serifBG{ get; private set; }	//セリフ背景
	public GameObject title{ get; private set; }
	/// <summary>
	/// Frame sprite whose position is the origin every input field and toggle is laid out from.
	/// </summary>
	public GameObject cateFrame{ get; private set; }

	/// <summary>
	/// Update moves the popup only while this is true; Rise and Hide set it and Update clears it on
	/// arrival.
	/// </summary>
	public bool isAnime{ get; private set; } //アニメーション開始フラグ

	/// <summary>
	/// Rise sets 1 and Hide sets -1; Update checks arrival at Y 0 for the first and at initPosY for
	/// the second.
	/// </summary>
	public int dirAnime{ get; private set; } //アニメーションの方向付け(1:上にスライド,-1:下にスライド)
	/// <summary>
	/// Distance the popup is translated each frame while isAnime is true; Rise and Hide set it
	/// before each slide.
	/// </summary>
	public float moveY{ get; private set; } //ローカル座標のY座標

	/// <summary>
	/// Off-screen start and end Y of the slide, set at the end of InitView.
	/// </summary>
	public float initPosY{get;private set;}
	/// <summary>
	/// Rise shows it and the end of the downward slide hides it; setActive(false) destroys it on
	/// its own, since it is not parented under GUI.
	/// </summary>
	public GameObject CurtainDefault3D{ get; set; }	///< デフォルトの幕のインスタンス

	/// <summary>
	/// Screen-sized curtain kept hidden except while a touch keyboard opened by OnEdit is up;
	/// Update hides it again when the keyboard closes.
	/// </summary>
	public GameObject CurtainKeyboard3D{ get; private set; }


	/// <summary>
	/// Resource paths packed into texMain; index i here matches rectUVs[i], and the index arrays
	/// passed to getGUI3DRectArray pick frames by these positions.
	/// </summary>
	public string[] textureImagePaths;
	/// <summary>
	/// Source textures, held only while packing; InitView clears every slot right after
	/// PackTextures.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rectangle per entry of textureImagePaths, in the same order, as returned by
	/// PackTextures.
	/// </summary>
	public Rect[] rectUVs;

	/// <summary>
	/// Material sampling texMain; InitView later swaps it for nullpopBG's shared material, and both
	/// OnDestroy and setActive(false) destroy it.
	/// </summary>
	public Material baseMaterial;

	/// <summary>
	/// Hidden red text object; its renderer's shared material becomes subTextMaterial, which the
	/// red ID note uses.
	/// </summary>
	public GameObject nullText;
	/// <summary>
	/// InitView passes it to the first text object and then replaces it with that object's shared
	/// material, so the other text objects reuse it.
	/// </summary>
	public Material baseTextMaterial;
	public Material subTextMaterial;


	/// <summary>
	/// Input field backgrounds; each is tappable and its id tells OnEdit which value to edit: 0 to
	/// 4 for the five category values and -1 for the ID.
	/// </summary>
	public GameObject farmLevelBG{ get; private set; }
	public GameObject totalAssetsBG{ get; private set; }
	public GameObject MarriageLevelBG{ get; private set; }
	public GameObject divorceNumBG{ get; private set; }
	public GameObject nameBG{ get; private set; }
	public GameObject idBG{ get; private set; }
	/// <summary>
	/// Text objects showing each field's current temp value; Update changes their text after
	/// keyboard input.
	/// </summary>
	public GameObject farmLevelObj{ get; private set; }
	public GameObject totalAssetsObj{ get; private set; }
	public GameObject MarriageLevelObj{ get; private set; }
	public GameObject divorceNumObj{ get; private set; }
	public GameObject nameObj{ get; private set; }
	public GameObject idObj{ get; private set; }
	/// <summary>
	/// Fixed suffix labels drawn to the right of each field.
	/// </summary>
	public GameObject farmLevelText{ get; private set; }
	public GameObject marriageLevelText{ get; private set; }
	public GameObject totalAssetsText{ get; private set; }
	public GameObject divorceNumText{ get; private set; }
	public GameObject nameText{ get; private set; }
	public GameObject idText{ get; private set; }

	/// <summary>
	/// Pending values shown on screen, kept as strings. InitView loads them from game data and the
	/// search handlers save them back; after InitView none of them is null, which the Replace calls
	/// in OnSearch and OnIDSearch need.
	/// </summary>
	public string tempFarmLevel;
	public string tempTotalAssets;
	public string tempMarriageLevel;
	public string tempDivorceNum;
	public string tempName;
	public string tempId;
		
	/// <summary>
	/// True from the moment OnEdit opens a keyboard until Update sees it finish or vanish; while
	/// true, OnEdit ignores further field taps.
	/// </summary>
	private bool iskBoard = false;
	/// <summary>
	/// Handle returned by TouchScreenKeyboard.Open; Update reads it only while iskBoard is true.
	/// </summary>
	TouchScreenKeyboard keyBoard;

	public bool initCreateFlag = true;


	// 初期化
	public void Init( FriendBase parent )		///< ポップアップの生成
	{
		// Kept for later use: setActive toggles this parent's shortMenu, and the search handlers
		// reset its friendSearch.
		parentBase = parent;

		consMoveY = 100f;

		// Multiplies in place, so these fields switch from screen fractions to screen units.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();										// ポップアップ背景3Dオブジェクトのリスト
		// The lists must exist before setActive or InitView run, since setActive(false) clears
		// them and InitView appends to them.
		radioBtns = new List<GameObject>();
		saveRadioFlags = new List<int>();
	
		// Starts hidden; the GUI itself is only built when setActive(true) calls InitView.
		gameObject.SetActive( false );
	}
		

    /// <summary>
    /// Owner popup; setActive toggles its shortMenu and the search handlers restart its
    /// friendSearch view.
    /// </summary>
    public FriendBase parentBase{ get; private set; }

	/// <summary>
	/// Releases the atlas and the materials, then runs setActive(false), which destroys them again
	/// along with the GUI and re-enables the parent's short menu.
	/// </summary>
	public void OnDestroy(){
	
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		Destroy(subTextMaterial);

		setActive(false);
	}

	// アクティブ
	public void setActive( bool isActive )
	{
		// On false, tears down everything InitView made and re-enables the short menu; on true,
		// rebuilds the whole GUI and hides the short menu, so each showing starts from a fresh
		// view.
		gameObject.SetActive( isActive );

		if( isActive == false ){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(subTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			// Destroying GUI removes the sprites and text objects, because InitView parents them
			// under it, directly or through parentPopBG.
			Destroy(GUI);
			// The default curtain is not under GUI, so it needs its own Destroy.
			Destroy(CurtainDefault3D);
			
			// Cleared so the next InitView appends four fresh toggles and flags at indices 0 to 3.
			radioBtns.Clear();
			saveRadioFlags.Clear();

			parentBase.shortMenu.shortMenuViewActive(true);
		}else{

			InitView();

			// Runs after InitView has packed the atlas and dropped its references to the source
			// textures, so the unload can free them.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuViewActive(false);
		}
	}

	/// <summary>
	/// Builds the popup from scratch: packs all images into one atlas, creates every sprite and
	/// text object at positions derived from the popup and frame sizes, wires tap handlers, and
	/// restores the saved toggles and values from game data. Control ids matter because the
	/// handlers switch on them.
	/// </summary>
	public void InitView()
	{
		AppGameData gData = AppFunc.Instance().getGameData();   //ゲームデータの参照を取得 
		AppUserData   uData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> _on3DTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> _mouseTexBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 position = new Vector3(0, 0, 0);


		// Cleared first; the saved values replace these before any text object is created.
		tempName = string.Empty;
		tempTotalAssets = string.Empty;
		tempDivorceNum = string.Empty;
		tempFarmLevel = string.Empty;
		tempMarriageLevel = string.Empty;
		tempId = string.Empty;


		// GUI生成
		GUI = new GameObject("GUI");
		// Every object below except CurtainDefault3D ends up under this root, so setActive(false)
		// can remove them together by destroying it.
		GUI.transform.parent = this.transform;
		//パレント生成
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		// --------------------------- 1テクスチャ化 --------------------------- //

		initCreateFlag=false;

		// GUI画像のパス
		textureImagePaths = new string[] {

			"Image/null",		//0
			"Image/black_alpha",//1
			"Image/GUI/Button/button_193_0","Image/GUI/Button/button_193_1",	//2,3
			"Image/GUI/Button/button_287_0","Image/GUI/Button/button_287_1",	//4,5
			"Image/GUI/Button/button_272_0","Image/GUI/Button/button_272_1",	//6,7
			"Image/GUI/Button/button_273_0","Image/GUI/Button/button_273_1",	//8,9
			"Image/GUI/Button/button_274_0","Image/GUI/Button/button_274_1",	//10,11
			"Image/GUI/Button/button_275_0","Image/GUI/Button/button_275_1",	//12,13
			"Image/GUI/Button/button_280_0","Image/GUI/Button/button_280_1",	//14,15
			"Image/GUI/Button/button_278_0","Image/GUI/Button/button_278_1",	//16,17
			"Image/GUI/Button/button_279_0","Image/GUI/Button/button_279_1",	//18,19
			"Image/GUI/Button/button_276_0","Image/GUI/Button/button_276_1",	//20,21
			"Image/GUI/Button/button_277_0","Image/GUI/Button/button_277_1",	//22,23
			"Image/GUI/Button/button_281_0","Image/GUI/Button/button_281_1",	//24,25
			"Image/GUI/Parts/parts_139_0",	//26
			"Image/GUI/Button/button_288_0","Image/GUI/Button/button_288_1",	//27,28
			"Image/GUI/Parts/parts_138",	//29
			"Image/GUI/Parts/parts_137_0",	//30

		};
		// Loaded with Resources.Load and cast; slot order follows textureImagePaths.
		texBase = new Texture2D[textureImagePaths.Length];
		for( int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] =  (Texture2D)Resources.Load (textureImagePaths[i]);
		}
		
		// PackTextures resizes this zero-sized texture, packs with 1 pixel of padding and a
		// maximum size of 4096, and returns one rect per input texture in input order.
		texMain = new Texture2D(0, 0); //create empty texture	
		rectUVs = texMain.PackTextures(texBase,1,4096,false);//pack texture -allow for mark - 1px

		// Opaque white tint, so the atlas colors are drawn unchanged.
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f );

		// The atlas holds its own copy of the pixels, so the sources are dropped and collected
		// here.
		for( int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] =null;
		}
		System.GC.Collect();
		// --------------------------- 背景テクスチャの生成 --------------------------- //
		AppTextureData textureData = AppFunc.Instance().getTextureData();
	
		// The background window is built as a nine-plane set sized popBGWidth by popBGHeight, from
		// separately loaded window textures rather than the atlas.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"],
		                                            popBGWidth, popBGHeight, 12, 1.0f, popBGs, textureData.popRcUvs["window_008"],
		                                            parentPopBG, gData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, _mouseTexBase);

		// Background parent placed from the (0.5, 0.5, -5) argument; later layers take their z
		// from this position.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5));


		//テクスチャから生成
		Rect[] rects = new Rect[1];
		// A zero-filled indices array selects atlas slot 0; getGUI3DRectArray turns the chosen
		// indices into the rect array the sprite uses.
		int[] indices = new int[1];
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, -5),
			rects,
			textureImagePaths[indices[0]],
			baseMaterial,
			gData.m_ScaleGUI,
			_mouseTexBase,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, baseMaterial is this sprite's shared material, and every later sprite is
		// given that material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		string str = string.Empty;
		nullText = GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Left,
			40,
			Color.red,
			_on3DTextBase,
			null
			);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		// subTextMaterial is taken from the hidden text object and reused later for the red ID
		// note.
		subTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		nullText.SetActive(false);

		rects = new Rect[1];
		indices = new int[]{1};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			new Vector3(0, 0,  0),
			rects,
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Placed at the background's z plus 0.00001, so the curtain and background share nearly
		// the same depth, with the curtain slightly further along +z.
		CurtainDefault3D.transform.Translate
			(0,
			 0f,
			parentPopBG.transform.position.z+0.00001f
		);
		
		// Scaled to cover the screen with the value from getScreenCurtain.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 12;




		
		// Each layer sits 0.0001 lower in z than the one it is built on: background, frame,
		// fields, then field contents.
		position = new Vector3(0f,0f,parentPopBG.transform.position.z-0.0001f);

		// The frame gets no tap handler; its collider is also disabled below.
		_mouseTexBase.onUpAsButton = null;

		rects = new Rect[2];
		indices = new int[]{30};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		cateFrame = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects,
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// The frame centers on the background, then moves up by 2.5% of the popup height, e.g.
		// 23.875 for a height of 955.
		cateFrame.transform.position = parentPopBG.transform.position;				//位置設定
		cateFrame.transform.Translate(0,popBGHeight*0.025f,-0.0001f);
		cateFrame.transform.parent = GUI.transform;									//親の設定
		
		// 当たり判定の削除
		cateFrame.GetComponent<MeshCollider>().enabled = false;
		
		cateFrame.layer = 12;

		// Size of the area the fields and toggles are laid out in, in screen units; positions
		// below are fractions of it, measured from its bottom-left corner.
		float wPopCoe = 0.78697f*AppFunc.Instance().getGameData().m_screenRect.width;
		float hPopCoe = 0.69062f*AppFunc.Instance().getGameData().m_screenRect.height;
		position.z = cateFrame.transform.position.z-0.0001f;
		// Two columns (0.286 and 0.77 of the width) and three rows (0.6596, 0.51, 0.3607 of the
		// height) form the field grid; the ID field uses a fourth row at 0.11.
		float xField = 0.286f;
		float xField2 = 0.77f;
		float yField = 0.6596f;
		float yField2 = 0.51f;
		float yField3 = 0.3607f;

		
		// OnEdit handles taps on every input field; it is assigned again before each field is
		// created.
		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);

		rects = new Rect[1];
		indices = new int[]{29};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		// Category id FarmLevel. The ids 1, 2, 3 and 4 of the next fields are literals that OnEdit
		// compares with FriendSearchCategoryBKind values, so they must stay equal to TotalAssets,
		// MarriageLevel, DivorceNum and Name.
		farmLevelBG = GUI3DTextureBase.Instantiate(
			(int)FriendSearchCategoryBKind.FarmLevel,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		farmLevelBG.transform.position = cateFrame.transform.position;				//位置設定
		// Moves from the frame center to the layout area's bottom-left corner, then out by the
		// column and row fractions; e.g. a width of 800 and a height of 600 give x = -400 + 228.8
		// and y = -300 + 395.76.
		farmLevelBG.transform.Translate(-wPopCoe/2f,-hPopCoe/2f,-0.0001f);
		float x = wPopCoe*xField;
		float y = hPopCoe*yField;
		farmLevelBG.transform.Translate(new Vector3(x,y,0));
		// Narrows the field to 70% of its width; the label, text and suffix offsets below are
		// fractions of this reduced scale.
		farmLevelBG.transform.localScale = new Vector3(farmLevelBG.transform.localScale.x*0.7f,farmLevelBG.transform.localScale.y,farmLevelBG.transform.localScale.z);
		farmLevelBG.layer = 12;
		farmLevelBG.transform.parent = GUI.transform;									//親の設定
		
		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
		
		rects = new Rect[1];
		indices = new int[]{29};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		totalAssetsBG = GUI3DTextureBase.Instantiate(
			1,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		totalAssetsBG.transform.position = cateFrame.transform.position;				//位置設定
		totalAssetsBG.transform.Translate(-wPopCoe/2f,-hPopCoe/2f,-0.0001f);
		x = wPopCoe*xField2;
		y = hPopCoe*yField;
		totalAssetsBG.transform.Translate(new Vector3(x,y,0));
		totalAssetsBG.transform.localScale = new Vector3(totalAssetsBG.transform.localScale.x*0.7f,totalAssetsBG.transform.localScale.y,totalAssetsBG.transform.localScale.z);
		totalAssetsBG.layer = 12;
		totalAssetsBG.transform.parent = GUI.transform;									//親の設定
		
		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
		
		rects = new Rect[1];
		indices = new int[]{29};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		MarriageLevelBG = GUI3DTextureBase.Instantiate(
			2,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		MarriageLevelBG.transform.position = cateFrame.transform.position;				//位置設定
		MarriageLevelBG.transform.Translate(-wPopCoe/2f,-hPopCoe/2f,-0.0001f);
		x = wPopCoe*xField;
		y = hPopCoe*yField2;
		MarriageLevelBG.transform.Translate(new Vector3(x,y,0));
		MarriageLevelBG.transform.localScale = new Vector3(MarriageLevelBG.transform.localScale.x*0.7f,MarriageLevelBG.transform.localScale.y,MarriageLevelBG.transform.localScale.z);
		MarriageLevelBG.layer = 12;
		MarriageLevelBG.transform.parent = GUI.transform;									//親の設定
		
		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
		
		rects = new Rect[1];
		indices = new int[]{29};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		divorceNumBG = GUI3DTextureBase.Instantiate(
			3,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		divorceNumBG.transform.position = cateFrame.transform.position;				//位置設定
		divorceNumBG.transform.Translate(-wPopCoe/2f,-hPopCoe/2f,-0.0001f);
		x = wPopCoe*xField2;
		y = hPopCoe*yField2;
		divorceNumBG.transform.Translate(new Vector3(x,y,0));
		divorceNumBG.transform.localScale = new Vector3(divorceNumBG.transform.localScale.x*0.7f,divorceNumBG.transform.localScale.y,divorceNumBG.transform.localScale.z);
		divorceNumBG.layer = 12;
		divorceNumBG.transform.parent = GUI.transform;									//親の設定
		
		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
		
		rects = new Rect[1];
		indices = new int[]{29};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		nameBG = GUI3DTextureBase.Instantiate(
			4,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		nameBG.transform.position = cateFrame.transform.position;				//位置設定
		nameBG.transform.Translate(-wPopCoe/2f,-hPopCoe/2f,-0.0001f);
		x = wPopCoe*xField;
		y = hPopCoe*yField3;
		nameBG.transform.Translate(new Vector3(x,y,0));
		nameBG.transform.localScale = new Vector3(nameBG.transform.localScale.x*0.7f,nameBG.transform.localScale.y,nameBG.transform.localScale.z);
		nameBG.layer = 12;
		nameBG.transform.parent = GUI.transform;									//親の設定
		
		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
		
		rects = new Rect[1];
		indices = new int[]{29};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		// Id -1 sends this field to OnEdit's default branch, which edits the ID through btnEnumC
		// instead of btnEnumB.
		idBG = GUI3DTextureBase.Instantiate(
			-1,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		idBG.transform.position = cateFrame.transform.position;				//位置設定
		idBG.transform.Translate(-wPopCoe/2f,-hPopCoe/2f,-0.0001f);
		x = wPopCoe*xField;
		// The ID row sits below the grid, at 11% of the layout height.
		y = hPopCoe*0.11f;
		idBG.transform.Translate(new Vector3(x,y,0));
		idBG.transform.localScale = new Vector3(idBG.transform.localScale.x*0.7f,idBG.transform.localScale.y,idBG.transform.localScale.z);
		idBG.layer = 12;
		idBG.transform.parent = GUI.transform;									//親の設定
		

		// Press feedback is set only for the next three buttons (cancel, search, ID search) and is
		// cleared again after them.
		_mouseTexBase.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		_mouseTexBase.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		_mouseTexBase.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);


		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnCansel);
		rects = new Rect[2];
		indices = new int[]{2,3};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		canselBtn = GUI3DTextureBase.Instantiate(
			(int)FriendSearchCategoryBKind.FarmLevel,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Placed from the popup's own bottom-left corner rather than from the layout area:
		// centered horizontally and 10.5% of the popup height up.
		canselBtn.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, 0f));				//位置設定
		x = popBGWidth*0.500f;
		y = popBGHeight*0.105f;
		canselBtn.transform.Translate(new Vector3(x,y,0));
		canselBtn.transform.parent = GUI.transform;									//親の設定
		canselBtn.layer = 12;

		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnSearch);
		rects = new Rect[2];
		indices = new int[]{4,5};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		searchBtn = GUI3DTextureBase.Instantiate(
			(int)FriendSearchCategoryBKind.FarmLevel,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		searchBtn.transform.Translate(new Vector3(-wPopCoe/2f, -hPopCoe/2f, 0f));				//位置設定
		searchBtn.transform.Translate(new Vector3(wPopCoe*0.860f ,hPopCoe*0.37f,0f));
		// Its Y is then overwritten with the name field's Y, so it lines up with that row.
		searchBtn.transform.position = new Vector3(searchBtn.transform.position.x,nameBG.transform.position.y,searchBtn.transform.position.z);
		searchBtn.transform.parent = GUI.transform;									//親の設定
		searchBtn.layer = 12;

		

		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnIDSearch);
		rects = new Rect[2];
		indices = new int[]{27,28};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		searchIdBtn = GUI3DTextureBase.Instantiate(
			(int)FriendSearchCategoryCKind.ID,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		searchIdBtn.transform.Translate(new Vector3(-wPopCoe/2f, -hPopCoe/2f, 0f));				//位置設定
		searchIdBtn.transform.Translate(new Vector3(wPopCoe*0.860f, hPopCoe*0.11f,0f));
		// Y taken from the ID field, so this button lines up with the ID row.
		searchIdBtn.transform.position = new Vector3(searchIdBtn.transform.position.x,idBG.transform.position.y,searchIdBtn.transform.position.z);
		searchIdBtn.transform.parent = GUI.transform;									//親の設定
		searchIdBtn.layer = 12;

		// Cleared so the toggles and labels created next get no press-feedback handlers.
		_mouseTexBase.onDown = null;
		_mouseTexBase.onUp = null;
		_mouseTexBase.onExit = null;

		//UIボタンの親-----------------------------------
		GameObject parentUIBtn = null;
		//-----------------------------------------------

		_mouseTexBase.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnRadioSelect);
		// The four toggles share OnRadioSelect; their ids 0 to 3 index saveRadioFlags and
		// radioBtns, so creation order must match the ids.
		rects = new Rect[2];
		indices = new int[]{6,7};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		parentUIBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);

		parentUIBtn.transform.position = cateFrame.transform.position;				//位置設定
		parentUIBtn.transform.Translate(new Vector3(-wPopCoe/2f,-hPopCoe/2f,-0.0001f));
		// Toggles sit in one row at 88% of the layout height, at x fractions 0.143, 0.3725, 0.6274
		// and 0.857.
		x = wPopCoe*0.1430f;
		y = hPopCoe*0.880f;
		parentUIBtn.transform.Translate(new Vector3(x,y,0));
		parentUIBtn.transform.parent = GUI.transform;									//親の設定
		parentUIBtn.layer = 12;
		radioBtns.Add(parentUIBtn);
		
	

		
		rects = new Rect[2];
		indices = new int[]{8,9};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		parentUIBtn = GUI3DTextureBase.Instantiate(
			1,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		parentUIBtn.transform.position = cateFrame.transform.position;					//位置設定
		parentUIBtn.transform.Translate(new Vector3(-wPopCoe/2f,-hPopCoe/2f,-0.0001f));
		x = wPopCoe*0.3725f;
		y = hPopCoe*0.880f;
		parentUIBtn.transform.Translate(new Vector3(x,y,0));
		parentUIBtn.transform.parent = GUI.transform;									//親の設定
		parentUIBtn.layer = 12;
		radioBtns.Add(parentUIBtn);

		
		rects = new Rect[2];
		indices = new int[]{10,11};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		parentUIBtn = GUI3DTextureBase.Instantiate(
			2,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		parentUIBtn.transform.position = cateFrame.transform.position;					//位置設定
		parentUIBtn.transform.Translate(new Vector3(-wPopCoe/2f,-hPopCoe/2f,-0.0001f));
		x = wPopCoe*0.6274f;
		y = hPopCoe*0.880f;
		parentUIBtn.transform.Translate(new Vector3(x,y,0));
		parentUIBtn.transform.parent = GUI.transform;									//親の設定
		parentUIBtn.layer = 12;
		radioBtns.Add(parentUIBtn);

		
		rects = new Rect[2];
		indices = new int[]{12,13};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		parentUIBtn = GUI3DTextureBase.Instantiate(
			3,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		parentUIBtn.transform.position = cateFrame.transform.position;
		parentUIBtn.transform.Translate(new Vector3(-wPopCoe/2f,-hPopCoe/2f,-0.0001f));
		x = wPopCoe*0.857f;
		y = hPopCoe*0.880f;
		parentUIBtn.transform.Translate(new Vector3(x,y,0));
		parentUIBtn.transform.parent = GUI.transform;									//親の設定
		parentUIBtn.layer = 12;
		radioBtns.Add(parentUIBtn);
		// Restores each toggle from m_friendSearchCateAKind[i]: flag 1 and frame 1 when saved on,
		// flag 0 and frame 0 otherwise. That array must have at least four entries.
		for(int i =0; i < radioBtns.Count; i++){
			saveRadioFlags.Add(0);
			if(gData.m_friendSearchCateAKind[i] == true){
				saveRadioFlags[i] = 1;
				radioBtns[i].GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
			}
		}





		// All handlers are removed, so the title, labels and keyboard curtain created below react
		// to nothing.
		_mouseTexBase.onDown = null;
		_mouseTexBase.onUp = null;
		_mouseTexBase.onExit = null;
		_mouseTexBase.onUpAsButton = null;
		rects = new Rect[2];
		indices = new int[]{26};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		title = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);

		// The title moves to the popup's top edge, then back down by 90% of its own height scale.
		title.transform.Translate(new Vector3(0,popBGHeight/2f,0));				//位置設定
		title.transform.Translate(new Vector3(0,-title.transform.localScale.y*0.9f,0));				//位置設定
		title.transform.parent = GUI.transform;									//親の設定
		title.layer = 12;
		
		rects = new Rect[2];
		indices = new int[]{14,15};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		nameBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		nameBtn.transform.position = nameBG.transform.position;
		// Each label sits left of its field, offset by 62% of the field's narrowed width scale.
		float xCoe = 0.62f;
		nameBtn.transform.Translate(new Vector3(-nameBG.transform.localScale.x*xCoe,0,-0.0001f));				//位置設定
		nameBtn.transform.parent = GUI.transform;									//親の設定
		nameBtn.layer = 12;
		
		
		rects = new Rect[2];
		indices = new int[]{16,17};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		totalAssetsBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		totalAssetsBtn.transform.position = totalAssetsBG.transform.position;
		totalAssetsBtn.transform.Translate(new Vector3(-totalAssetsBG.transform.localScale.x*xCoe,0,-0.0001f));				//位置設定
		totalAssetsBtn.transform.parent = GUI.transform;									//親の設定
		totalAssetsBtn.layer = 12;

		rects = new Rect[2];
		indices = new int[]{18,19};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		divorceNumBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		divorceNumBtn.transform.position = divorceNumBG.transform.position;
		divorceNumBtn.transform.Translate(new Vector3(-divorceNumBG.transform.localScale.x*xCoe,0,-0.0001f));				//位置設定
		divorceNumBtn.transform.parent = GUI.transform;									//親の設定
		divorceNumBtn.layer = 12;


		rects = new Rect[2];
		indices = new int[]{20,21};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		farmLevelBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		farmLevelBtn.transform.position = farmLevelBG.transform.position;
		farmLevelBtn.transform.Translate(new Vector3(-farmLevelBG.transform.localScale.x*xCoe,0,-0.0001f));				//位置設定
		farmLevelBtn.transform.parent = GUI.transform;									//親の設定
		farmLevelBtn.layer = 12;

		rects = new Rect[2];
		indices = new int[]{22,23};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		MarriageLevelBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		MarriageLevelBtn.transform.position = MarriageLevelBG.transform.position;
		MarriageLevelBtn.transform.Translate(new Vector3(-MarriageLevelBG.transform.localScale.x*xCoe,0,-0.0001f));				//位置設定
		MarriageLevelBtn.transform.parent = GUI.transform;									//親の設定
		MarriageLevelBtn.layer = 12;

		rects = new Rect[2];
		indices = new int[]{24,25};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		
		idBtn = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			position,
			rects, 
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		
		idBtn.transform.position = idBG.transform.position;
		idBtn.transform.Translate(new Vector3(-idBG.transform.localScale.x*xCoe,0,-0.0001f));				//位置設定
		idBtn.transform.parent = GUI.transform;									//親の設定
		idBtn.layer = 12;



		// Saved slots: 0 farm level, 1 total assets, 2 marriage level, 3 divorce number, 4 name. A
		// null or empty slot becomes an empty string, so later Replace calls and comparisons
		// always have a string.
		tempFarmLevel = gData.m_friendSearchCateBKind[0];
		if((tempFarmLevel == null)|| (tempFarmLevel == string.Empty)){
			tempFarmLevel = string.Empty;
		}
		
		tempMarriageLevel = gData.m_friendSearchCateBKind[2];
		
		if((tempMarriageLevel == null) || (tempMarriageLevel == string.Empty)){
			tempMarriageLevel = string.Empty;
		}
		
		tempTotalAssets = gData.m_friendSearchCateBKind[1];
		if((tempTotalAssets == null) || (tempTotalAssets == string.Empty)){
			tempTotalAssets = string.Empty;
		}
		
		tempDivorceNum = gData.m_friendSearchCateBKind[3];
		if((tempDivorceNum == null) || (tempDivorceNum == string.Empty)){
			tempDivorceNum = string.Empty;
		}
		
		tempName = gData.m_friendSearchCateBKind[4];
		if(tempName == null){
			tempName = string.Empty;
		}
		
		// The ID is saved separately, in m_friendSearchCateCKind.
		tempId = gData.m_friendSearchCateCKind;
		if(tempId == null){
			tempId = string.Empty;
		}

		// Needs all six label sprites created above; it lights the label of each field that has a
		// value.
		ChangeBtnTexture();


		// One offset, taken from the name field's scale, is used for all six value texts: 8% of
		// that width to the right of each field's center.
		float XCoeTL = nameBG.transform.localScale.x*0.08f;

		

		int fnt = 50;
		position = new Vector3(0,0f,0f);
		str = tempName;
		nameObj =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		nameObj.transform.position = nameBG.transform.position;
		nameObj.transform.Translate(XCoeTL,0f,-0.0001f);
		nameObj.layer = 12;
		nameObj.transform.parent = GUI.transform;
		// The first text object is created with the current baseTextMaterial; the field then takes
		// this object's shared material, which the remaining text objects are created with.
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		str = tempTotalAssets;
		totalAssetsObj =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		totalAssetsObj.transform.position = totalAssetsBG.transform.position;
		totalAssetsObj.transform.Translate(XCoeTL,0f,-0.0001f);
		totalAssetsObj.layer = 12;
		totalAssetsObj.transform.parent = GUI.transform;

		str = tempDivorceNum;
		divorceNumObj =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		divorceNumObj.transform.position = divorceNumBG.transform.position;
		divorceNumObj.transform.Translate(XCoeTL,0f,-0.0001f);
		divorceNumObj.layer = 12;
		divorceNumObj.transform.parent = GUI.transform;

		str = tempFarmLevel;
		farmLevelObj =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		farmLevelObj.transform.position = farmLevelBG.transform.position;
		farmLevelObj.transform.Translate(XCoeTL,0f,-0.0001f);
		farmLevelObj.layer = 12;
		farmLevelObj.transform.parent = GUI.transform;

		str = tempMarriageLevel;
		MarriageLevelObj =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		MarriageLevelObj.transform.position = MarriageLevelBG.transform.position;
		MarriageLevelObj.transform.Translate(XCoeTL,0f,-0.0001f);
		MarriageLevelObj.layer = 12;
		MarriageLevelObj.transform.parent = GUI.transform;

		str = tempId;
		idObj =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		idObj.transform.position = idBG.transform.position;
		idObj.transform.Translate(XCoeTL,0f,-0.0001f);
		idObj.layer = 12;
		idObj.transform.parent = GUI.transform;

		fnt = 50;
		// Suffix labels start at each field's right edge, half its width scale right of its
		// center, and are anchored middle-left so they extend outward.
		str = " 付近";
		farmLevelText=  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		farmLevelText.transform.position = farmLevelBG.transform.position;
		farmLevelText.transform.Translate(farmLevelBG.transform.localScale.x*0.5f,0f,-0.0001f);
		farmLevelText.layer = 12;
		farmLevelText.transform.parent = GUI.transform;

		str = " 付近";
		marriageLevelText =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		marriageLevelText.transform.position = MarriageLevelBG.transform.position;
		marriageLevelText.transform.Translate(MarriageLevelBG.transform.localScale.x*0.5f,0f,-0.0001f);
		marriageLevelText.layer = 12;
		marriageLevelText.transform.parent = GUI.transform;

		str = " 付近";
		totalAssetsText =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		totalAssetsText.transform.position = totalAssetsBG.transform.position;
		totalAssetsText.transform.Translate(totalAssetsBG.transform.localScale.x*0.5f,0f,-0.0001f);
		totalAssetsText.layer = 12;
		totalAssetsText.transform.parent = GUI.transform;

		str = "回付近";
		divorceNumText =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		divorceNumText.transform.position = divorceNumBG.transform.position;
		divorceNumText.transform.Translate(divorceNumBG.transform.localScale.x*0.5f,0f,-0.0001f);
		divorceNumText.layer = 12;
		divorceNumText.transform.parent = GUI.transform;

		str = "を含む";
		nameText =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Center,
			fnt,
			Color.black,
			_on3DTextBase,
			baseTextMaterial
			);
		nameText.transform.position = nameBG.transform.position;
		nameText.transform.Translate(nameBG.transform.localScale.x*0.5f,0f,-0.0001f);
		nameText.layer = 12;
		nameText.transform.parent = GUI.transform;

		str = " ※完全に一致のみ表示";
		// Unlike the black texts above, the ID note is red and uses subTextMaterial from nullText.
		idText =  GUI3DTextBase.Instantiate(
			0,	// カテゴリー
			str,		// 表示する文字列
			position,	// 表示位置
			TextAnchor.MiddleLeft,
			TextAlignment.Center,
			fnt,
			Color.red,
			_on3DTextBase,
			subTextMaterial
			);
		idText.transform.position = idBG.transform.position;
		idText.transform.Translate(idBG.transform.localScale.x*0.5f,0f,-0.0001f);
		idText.layer = 12;
		idText.transform.parent = GUI.transform;
		




		rects = new Rect[1];
		indices = new int[]{1};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, indices );
		CurtainKeyboard3D = GUI3DTextureBase.Instantiate(
			0,					// カテゴリー
			new Vector3(0, 0,  0),
			rects,
			textureImagePaths[indices[0]],		// フレームのテクスチャ
			baseMaterial,	// フレームのマテリアル
			gData.m_ScaleGUI,
			_mouseTexBase,			// デリゲート
			GUIDefine.GUIAnchor.MiddleCenter,
			false
		);
		// Placed at z -9.5 and kept hidden until OnEdit opens a keyboard.
		CurtainKeyboard3D.transform.Translate
			(0,
			 0f,
			 -9.5f
			);
		CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainKeyboard3D.transform.parent = GUI.transform;
		
		CurtainKeyboard3D.SetActive(false);


		// Half the popup height plus half the screen height below center; e.g. a popBGHeight of
		// 955 and a screen height of 1000 give -977.5.
		initPosY = -(popBGHeight + gData.m_screen_height)/2f;
	}


	// ボタン押下(座標指定)
	public void OnEdit( GUI3DTextureBase gui )
	{
		// Resets the field sprite to frame 0. Unless a keyboard is already open, it then picks the
		// starting text for the tapped field, records the field in btnEnumB and btnEnumC, and
		// opens a touch keyboard over the keyboard curtain; Update collects the result.
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog(gui.id);
		if(iskBoard == false){

			AppGameData gData = AppFunc.Instance().getGameData();   //ゲームデータの参照を取得 
			AppUserData   uData = AppFunc.Instance().getUserData();

			string txt = string.Empty;
			// Cast first so the numeric cases and Name keep the tapped id; the default branch
			// overwrites it with MAXNUM.
			btnEnumB = (FriendSearchCategoryBKind)gui.id;
			switch( gui.id){
			// Reached for id -1 (the ID field) and for any id not listed: the ID is edited and no
			// category field is.
			default:
				txt = tempId;
				btnEnumB = FriendSearchCategoryBKind.MAXNUM;
				btnEnumC = FriendSearchCategoryCKind.ID;
				break;
			case (int)FriendSearchCategoryBKind.FarmLevel:
					// The prefill comes from the saved search value, not the on-screen temp; if
					// nothing is saved, the player's own current value is used, e.g. a level of 12
					// opens the keypad showing 12.
					tempFarmLevel = gData.m_friendSearchCateBKind[0];
					if((tempFarmLevel == null)|| (tempFarmLevel == string.Empty)){
						tempFarmLevel = uData.m_user.level.ToString();
					}
					txt = tempFarmLevel;
					break;
			case (int)FriendSearchCategoryBKind.TotalAssets:
					tempTotalAssets = gData.m_friendSearchCateBKind[1];
					if((tempTotalAssets == null) || (tempTotalAssets == string.Empty)){
						tempTotalAssets = uData.m_user.totalAsset.ToString();
					}
					txt = tempTotalAssets;
					break;
			case (int)FriendSearchCategoryBKind.MarriageLevel:
					tempMarriageLevel = gData.m_friendSearchCateBKind[2];
					if((tempMarriageLevel == null) || (tempMarriageLevel == string.Empty)){
						tempMarriageLevel = uData.m_user.marriyLevel.ToString();
					}
					txt = tempMarriageLevel;
					break;
			case (int)FriendSearchCategoryBKind.DivorceNum:
					tempDivorceNum = gData.m_friendSearchCateBKind[3];
					if((tempDivorceNum == null) || (tempDivorceNum == string.Empty)){
						tempDivorceNum = uData.m_user.divorceNum.ToString();
					}
					txt = tempDivorceNum;
					break;
			case (int)FriendSearchCategoryBKind.Name:
					txt = tempName;
					break;
			}
			// Any field other than the ID clears btnEnumC, so Update does not copy the typed text
			// into the ID.
			if(gui.id != -1){
				btnEnumC = FriendSearchCategoryCKind.MAXNUM;
			}

			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			CommonFunc.Instance().debugLog("key");
		
			iskBoard = true;
			// Number pad for every field except the name, which gets the default keyboard.
			TouchScreenKeyboardType type = TouchScreenKeyboardType.NumberPad;
			if(gui.id == (int)FriendSearchCategoryBKind.Name){
				type = TouchScreenKeyboardType.Default;
			}
			keyBoard = TouchScreenKeyboard.Open(txt,type);
			
			// Shown until Update sees the keyboard finish or disappear.
			CurtainKeyboard3D.SetActive(true);
		}
	}

	/// <summary>
	/// Plays the back sound, resets the button frame and slides the popup away without saving
	/// anything; the view is destroyed when the slide ends.
	/// </summary>
	public void OnCansel( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();

	}
	
	/// <summary>
	/// Runs a category search: starts the slide-out, strips newlines from all values, resets
	/// paging, restarts the friend search view through Decide, then saves the ID, toggles and
	/// category values to game data with the ID-search flag off.
	/// </summary>
	public void OnSearch( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		Hide();

		CommonFunc.Instance().debugLog("OnSearch");
		AppGameData gData = AppFunc.Instance().getGameData();   //ゲームデータの参照を取得 

		Hashtable info = new Hashtable();

		//改行を削除
		tempTotalAssets = tempTotalAssets.Replace("\n", string.Empty);
		// These Replace calls need non-null strings; InitView and Update keep the fields as
		// strings.
		tempDivorceNum= tempDivorceNum.Replace("\n", string.Empty);
		tempFarmLevel= tempFarmLevel.Replace("\n", string.Empty);
		tempMarriageLevel= tempMarriageLevel.Replace("\n", string.Empty);
		tempName= tempName.Replace("\n", string.Empty);
		tempId= tempId.Replace("\n", string.Empty);


		if(tempName != null){
			info.Add("name", tempName);
		}else if(tempTotalAssets != null){
			info.Add("totalAssets", tempTotalAssets);
		}else if(tempDivorceNum != null){
			info.Add("devorceNum", tempDivorceNum);
		}else if(tempFarmLevel != null){
			info.Add("farmLevel", tempFarmLevel);
		}else if(tempMarriageLevel != null){
			info.Add("MarriageLevel", tempMarriageLevel);
		}
		// Paging is reset before Decide restarts the friend search view.
		parentBase.friendSearch.InitPageNum();
		Decide();

		// tempId is a string at this point, so whatever ID the field shows is stored too.
		if(tempId != null){
			gData.m_friendSearchCateCKind = tempId;
		}

		SaveCateABKind( ref gData );
		// Marks the last search as a category search; OnIDSearch sets it to true.
		gData.m_friendSearchIDFlag = false;
	}

	/// <summary>
	/// Searches by ID only when one is entered: saves it, resets paging and the view, saves the
	/// rest of the form, sets the ID-search flag and slides away. With an empty ID, it plays the
	/// error sound, shows a red message and leaves the popup open.
	/// </summary>
	public void OnIDSearch( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnIDSearch");
		tempTotalAssets = tempTotalAssets.Replace("\n", string.Empty);
		tempDivorceNum = tempDivorceNum.Replace("\n", string.Empty);
		tempFarmLevel = tempFarmLevel.Replace("\n", string.Empty);
		tempMarriageLevel = tempMarriageLevel.Replace("\n", string.Empty);
		tempName = tempName.Replace("\n", string.Empty);
		tempId = tempId.Replace("\n", string.Empty);

		AppGameData gData = AppFunc.Instance().getGameData();   //ゲームデータの参照を取得 
		if((tempId != string.Empty) && (tempId != null)){
			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			Hashtable info = new Hashtable();

			//改行を削除
			tempId= tempId.Replace("\n", string.Empty);
			info.Add("Id", tempId);

			gData.m_friendSearchCateCKind = tempId;
			// Same order as OnSearch: paging reset, view restart, then the form is saved.
			parentBase.friendSearch.InitPageNum();
			Decide();
			//情報保存
				SaveCateABKind( ref gData );
	
			gData.m_friendSearchIDFlag = true;

			Hide();

		}else{
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("IDが入力されていません");
			// The message window rises at the ID button's depth.
			AppManager.GetAppManager().miniMesWnd.Rise(searchIdBtn.transform.position.z);
		}
	}

	/// <summary>
	/// Writes the toggle flags to m_friendSearchCateAKind as booleans and the five category strings
	/// to m_friendSearchCateBKind at their enum indices; the ID is not written here, since the
	/// callers store it themselves.
	/// </summary>
	private void SaveCateABKind( ref AppGameData gData ){

		for(int i = 0; i < saveRadioFlags.Count; i++){
			if(saveRadioFlags[i] == 1){
				gData.m_friendSearchCateAKind[i] = true;
			}else{
				gData.m_friendSearchCateAKind[i] = false;
			}

		}
		if(tempName != null){
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.Name] = tempName;
		}
		if(tempFarmLevel != null){
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.FarmLevel] = tempFarmLevel;
		}
		if(tempMarriageLevel != null){
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.MarriageLevel] = tempMarriageLevel;
		}
		if(tempTotalAssets != null){
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.TotalAssets] = tempTotalAssets;
		}
		if(tempDivorceNum != null){
			gData.m_friendSearchCateBKind[(int)FriendSearchCategoryBKind.DivorceNum] = tempDivorceNum;
		}

	}

	/// <summary>
	/// Toggles the tapped switch and shows the matching frame, then turns off its partner, so at
	/// most one of each pair is on. Partners are ids 0 and 1, and 2 and 3: id 2 gives partner 3, id
	/// 3 gives 2. Both switches of a pair may be off.
	/// </summary>
	public void OnRadioSelect( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		if(saveRadioFlags[gui.id] == 0){
			saveRadioFlags[gui.id] = 1;
		}else{
			saveRadioFlags[gui.id] = 0;
		}
		
		gui.ChangeTexture(saveRadioFlags[gui.id]);
		
		
		int tempId = 0;
		
		// Even ids pair with the next id, odd ids with the previous one; this needs an even number
		// of toggles so every partner index exists.
		if((gui.id%2) == 0){
			tempId = gui.id + 1;
		}else{
			tempId = gui.id - 1;
		}
		
		if(saveRadioFlags[tempId] != 0){
			radioBtns[tempId].GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
			saveRadioFlags[tempId] = 0;
		}
	}

	
	/// <summary>
	/// Frame 1 while pressed; OnBtnUp and OnBtnExit restore frame 0 when the touch is released or
	/// leaves the button.
	/// </summary>
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
		
	
	/// <summary>
	/// Shows the default curtain, moves the popup down to initPosY, activates it and starts the
	/// upward slide of consMoveY per frame, which Update stops at Y 0. setActive(true) must have
	/// built the view first, since the curtain comes from InitView.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);

		SetInitPosition();
		gameObject.SetActive( true );			// アクティブ
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		// The load mask is turned off as soon as the popup starts rising.
		AppManager.GetAppManager().loadMaskActive( false );
	}
	//ポップウィンドウ終了（DisAppear)
	public void Hide()
	{
		// Starts the downward slide with a step of 5 * consMoveY * GUI rect height per frame, e.g.
		// 100 * 1 * 5 = 500 when that height is 1; Update tears the view down on arrival.
		dirAnime = -1;
		isAnime = true;
		moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
	}

	/// <summary>
	/// Translate is relative, so this lands at initPosY only when the popup starts at the origin;
	/// Update resets the position to the origin after both slides.
	/// </summary>
	public void SetInitPosition(){
		gameObject.transform.Translate(0f,initPosY,0f);
	}

	/// <summary>
	/// Each frame, moves the popup by moveY while a slide runs and checks for arrival, then polls
	/// the touch keyboard opened by OnEdit. The movement is per frame and is not scaled by frame
	/// time.
	/// </summary>
	private void Update()
	{
		// アニメーション開始
		if( isAnime == true ){
			AppGameData gData = AppFunc.Instance().getGameData();   //ゲームデータの参照を取得 

			gameObject.transform.Translate( 0f, moveY, 0f );
			switch( dirAnime ){

			case  1:
				if( moveY > 0f ){
					// The upward slide ends once Y passes 0: the popup snaps to the origin and
					// moveY is preset to the hide step.
					if( gameObject.transform.position.y > 0f )
					{
						gameObject.transform.position = new Vector3(0, 0, 0);					// 座標固定
						moveY = -consMoveY*gData.m_screenGUIRect.height*5f;							// 移動幅設定
						
						isAnime = false;													// アニメーション一時ストップ
					}
				}
				break;
			case -1:
				// The downward slide ends at or below initPosY: the curtain is hidden and
				// setActive(false) destroys the whole GUI, so the next showing needs
				// setActive(true) again.
				if( gameObject.transform.position.y <=  initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY*gData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive( false );
					gameObject.SetActive( false );
					
					// Reset so the next SetInitPosition starts from the origin.
					gameObject.transform.position = new Vector3(0, 0, 0);					// 座標固定
				}
				break;
			}
		}

		if(iskBoard == true){
			// done means the user finished; a cancelled keyboard skips straight to closing, and no
			// value changes.
			if(keyBoard.done == true){
				if(!keyBoard.wasCanceled){
					CommonFunc.Instance().debugLog("key");
					string txt = keyBoard.text;
					CommonFunc.Instance().debugLog(txt);

					int temp = 0;
					bool isError = false;
					// Non-empty input has its newlines removed, then is cut to the field's length
					// limit: 8 characters for the name, 9 for total assets and the ID, and 3 for
					// farm level, marriage level and divorce number.
					if(txt != string.Empty){
						//改行を削除
						txt = txt.Replace("\n", string.Empty);
						if(btnEnumB == FriendSearchCategoryBKind.Name){
							if(txt.Length > 8){
								txt = txt.Substring(0,8);
							}
							tempName = txt;
							CommonFunc.Instance().debugLog(tempName);

							nameObj.GetComponent<GUI3DTextBase>().ChangeText(tempName);
						}else if(btnEnumB == FriendSearchCategoryBKind.TotalAssets){
							if(txt.Length > 9){
								txt = txt.Substring(0,9);
							}
							tempTotalAssets = txt;
							CommonFunc.Instance().debugLog(tempTotalAssets);
							// Numeric fields must parse as int; 9 digits always fit, e.g.
							// 999999999 is below 2147483647. A failed parse, such as 12a, empties
							// the field and flags the error.
							if(int.TryParse(tempTotalAssets,out temp) ){
								totalAssetsObj.GetComponent<GUI3DTextBase>().ChangeText(tempTotalAssets);
							}else{
								tempTotalAssets = string.Empty;
								totalAssetsObj.GetComponent<GUI3DTextBase>().ChangeText(tempTotalAssets);
								isError = true;
							}
						}else if(btnEnumB == FriendSearchCategoryBKind.FarmLevel){
							if(txt.Length > 3){
								txt = txt.Substring(0,3);
							}
							tempFarmLevel = txt;
							CommonFunc.Instance().debugLog(tempFarmLevel);
							if(int.TryParse(tempFarmLevel,out temp) ){
								farmLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempFarmLevel);
							}else{
								tempFarmLevel = string.Empty;
								farmLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempFarmLevel);
								isError = true;
							}
						}else if(btnEnumB == FriendSearchCategoryBKind.MarriageLevel){
							if(txt.Length > 3){
								txt = txt.Substring(0,3);
							}
							tempMarriageLevel = txt;
							CommonFunc.Instance().debugLog(tempMarriageLevel);
							if( int.TryParse(tempMarriageLevel,out temp)){
								MarriageLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempMarriageLevel);
							}else{
								tempMarriageLevel = string.Empty;
								MarriageLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempMarriageLevel);
								isError = true;
							}
						}else if(btnEnumB == FriendSearchCategoryBKind.DivorceNum){
							if(txt.Length > 3){
								txt = txt.Substring(0,3);
							}
							tempDivorceNum = txt;
							CommonFunc.Instance().debugLog(tempDivorceNum);
							if(int.TryParse(tempDivorceNum,out temp) ){
								divorceNumObj.GetComponent<GUI3DTextBase>().ChangeText(tempDivorceNum);	
							}else{
								tempDivorceNum = string.Empty;
								divorceNumObj.GetComponent<GUI3DTextBase>().ChangeText(tempDivorceNum);
								isError = true;
							}
						}
						// Checked separately from btnEnumB. For the ID field btnEnumB is MAXNUM,
						// so only this branch runs, and the ID is not checked to be numeric.
						if(btnEnumC == FriendSearchCategoryCKind.ID){
							if(txt.Length > 9){
								txt = txt.Substring(0,9);
							}
							tempId = txt;
							
							CommonFunc.Instance().debugLog(tempId);
							
							idObj.GetComponent<GUI3DTextBase>().ChangeText(tempId);
						}

						// One error message covers any numeric field that failed to parse.
						if(isError){
							SingletonAudio<SoundPlayer>.instance.playSE("error");
							AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
							AppManager.GetAppManager().miniMesWnd.ChangeExplain("数値以外が入力されました");
							AppManager.GetAppManager().miniMesWnd.Rise(searchIdBtn.transform.position.z);
						}

					}else{
						// Empty input clears the selected field, both in its temp string and on
						// screen.
						if(btnEnumB == FriendSearchCategoryBKind.Name){
							tempName = txt;
							CommonFunc.Instance().debugLog(tempName);
							nameObj.GetComponent<GUI3DTextBase>().ChangeText(tempName);
						}else if(btnEnumB == FriendSearchCategoryBKind.TotalAssets){
							tempTotalAssets = txt;
							CommonFunc.Instance().debugLog(tempTotalAssets);
							totalAssetsObj.GetComponent<GUI3DTextBase>().ChangeText(tempTotalAssets);

						}else if(btnEnumB == FriendSearchCategoryBKind.FarmLevel){
							tempFarmLevel = txt;
							CommonFunc.Instance().debugLog(tempFarmLevel);
							farmLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempFarmLevel);

						}else if(btnEnumB == FriendSearchCategoryBKind.MarriageLevel){
							tempMarriageLevel = txt;
							CommonFunc.Instance().debugLog(tempMarriageLevel);
							MarriageLevelObj.GetComponent<GUI3DTextBase>().ChangeText(tempMarriageLevel);
						}else if(btnEnumB == FriendSearchCategoryBKind.DivorceNum){
							tempDivorceNum = txt;
							CommonFunc.Instance().debugLog(tempDivorceNum);
							divorceNumObj.GetComponent<GUI3DTextBase>().ChangeText(tempDivorceNum);	
						}
						if(btnEnumC == FriendSearchCategoryCKind.ID){
							tempId = txt;
							
							CommonFunc.Instance().debugLog(tempId);
							
							idObj.GetComponent<GUI3DTextBase>().ChangeText(tempId);
						}
					}

					// Refreshes the label frames after each accepted input, lighting the fields
					// that now hold text.
					ChangeBtnTexture();
				}
				// The keyboard is closed and the curtain hidden whether the input was accepted or
				// cancelled.
				iskBoard = false;
				CurtainKeyboard3D.SetActive(false);
				keyBoard.active = false;
			}else if( TouchScreenKeyboard.visible == false){	//キーボードが非表示になっていたら・・・(キャンセル操作)
				iskBoard = false;
				CurtainKeyboard3D.SetActive(false);
				keyBoard.active = false;
			}
		}
	}

	/// <summary>
	/// Hides the load and server objects, then restarts the parent's friend search view by turning
	/// it off and on, and switches it to the Circle scene; callers reset its page number before
	/// this.
	/// </summary>
	public void Decide(){
 	
		CommonFunc.Instance().debugLog("decide");
		AppManager.GetAppManager().loadAndServerObjActive( false );

		parentBase.friendSearch.setActive(false);	
       parentBase.friendSearch.setActive(true);
       parentBase.friendSearch.scene = FriendSearch.Scene.Circle;		//シーン遷移(表示モードに変更)

	}
	/// <summary>
	/// Frame 1 marks a field with a value and frame 0 an empty one; called after InitView loads the
	/// saved values and after each accepted keyboard input.
	/// </summary>
	public void ChangeBtnTexture(){

		if((tempName!= string.Empty)&&(tempName != null) ){
			nameBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}else{
			nameBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
		if((tempTotalAssets!= string.Empty)&&(tempTotalAssets != null) ){
			totalAssetsBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}else{
			totalAssetsBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
		if((tempFarmLevel!= string.Empty)&&(tempFarmLevel != null) ){
			farmLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}else{
			farmLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
		if((tempMarriageLevel!= string.Empty)&&(tempMarriageLevel != null) ){
			MarriageLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}else{
			MarriageLevelBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
		if((tempDivorceNum!= string.Empty)&&(tempDivorceNum != null) ){
			divorceNumBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}else{
			divorceNumBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
		if((tempId!= string.Empty)&&(tempId != null) ){
			idBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 1 );
		}else{
			idBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
		}
	}	
}
