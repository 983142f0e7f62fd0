/*
 * Builds and runs a sort-settings popup for the friend list. Instantiate creates it hidden,
 * setActive(true) builds every widget from one packed texture atlas and restores saved choices
 * from game data, and setActive(false) destroys them again. Taps on the five sort-kind buttons
 * keep one choice in saveCategoryBFlags, and taps on the four filter buttons toggle
 * saveCategoryAFlags in pairs. Rise slides the popup up from below the screen and Hide slides it
 * back down; Update moves it each frame and tears the view down once it is off screen. OnDecide
 * copies both choices into game data and rebuilds the friend list, while OnCansel drops them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendSort : MonoBehaviour {

	//ポップアップの背景関連
	//親ポップアップ背景
	public GameObject parentPopBG;
	//ポップアップ背景
	public List<GameObject> popBGs;
	//ポップアップ背景存在しない
	public GameObject nullpopBG;
	//ポップアップ背景のマテリアル
	public Material matPopBG;
	//ポップアップ背景アトラステクスチャ化用の変数
	//パブリックは気持ち悪いですが・・・　
	public string[] textureImagePaths;
	/// <summary>
	/// Loaded source images, index-aligned with textureImagePaths; the references are released once
	/// the images are packed into texMain.
	/// </summary>
	public Texture2D[] texBase;
	/// <summary>
	/// Atlas built by InitView from texBase. rectUVs holds one UV rect per entry of
	/// textureImagePaths in the same order, so an index in setIDs selects both a path and its rect.
	/// </summary>
	public Texture2D texMain;
	public Rect[] rectUVs;
	/// <summary>
	/// Created together with the atlas, then replaced in InitView by the shared material of the
	/// first widget, which every later widget uses.
	/// </summary>
	public Material baseMaterial;
	public Material baseTextMaterial;
	//ポップアップ背景の横幅
	public float popBGWidth = 0.9f;
	//ポップアップ背景の縦幅
	public float popBGHeight = 0.955f;
	//親クラスのFriendBase
	public FriendBase parentBase { get; private set;}
	//GUIオブジェクト
	public GameObject GUI { get; private set; }
	//キャンセルボタン
	public GameObject canselBtn { get; private set; }
	//決定ボタン
	public GameObject decideBtn{ get; private set; }
	//カテゴリーフレーム
	public GameObject cateFrame { get; private set; }
	//カテゴリーAの並び替えボタン
	public List<GameObject> categoryASortBtns { get; private set; }
	//カテゴリーAの並び替えボタンのフラグ保存
	public List<int> saveCategoryAFlags;
	//カテゴリーBの並び替えボタン
	public List<GameObject> sortBtns { get; private set;}
	//カテゴリーBの並び替えボタンのフラグ保存
	public int saveCategoryBFlags;
	//チュートリアル
	public GameObject tutor { get; private set;}
	//セリフ背景
	public GameObject serifBG { get; private set;}
	//並び替え説明文
	public GameObject sortText { get; private set;}
	//タイトルロゴ
	public GameObject title { get; private set; }
	//初期化するかどうか
	public bool initCreateFlag = true;
	/// <summary>
	/// True while Update is sliding the popup; dirAnime is 1 while rising and -1 while falling.
	/// </summary>
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	/// <summary>
	/// Vertical distance moved per frame; positive while rising, negative once the rise ends or
	/// Hide starts.
	/// </summary>
	public float moveY { get; private set; }
	/// <summary>
	/// Base step, set to 100 in Init; the rise moves 100 per frame and the fall moves 500 times the
	/// GUI rect height per frame.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Y offset below the screen where the popup starts and where the fall ends; set at the end of
	/// InitView.
	/// </summary>
	public float initPosY { get; private set; } 
	
	/// <summary>
	/// Creates a child object under parent, adds this component and runs Init, so the returned
	/// popup starts inactive with empty lists and no widgets.
	/// </summary>
	public static FriendSort Instantiate (FriendBase parent)
	{
		GameObject obj = new GameObject("FriendSort");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendSort>();
		obj.GetComponent<FriendSort>().Init(parent);
		return obj.GetComponent<FriendSort>();
	}
	
	public void Init(FriendBase parent)
	{
		parentBase = parent;
		consMoveY = 100.0f;
		// Scales the fractions to screen units; a width fraction of 0.9 with a screen rect width
		// of 800 gives 720. Running Init again would scale the already scaled value.
		this.popBGWidth *= AppFunc.Instance().getGameData ().m_screenRect.width;
		this.popBGHeight *= AppFunc.Instance().getGameData ().m_screenRect.height;
		popBGs = new List<GameObject>();
		categoryASortBtns = new List<GameObject>();
		saveCategoryAFlags = new List<int>();
		sortBtns = new List<GameObject>();
		// -1 means no sort kind is selected.
		saveCategoryBFlags = -1;
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the atlas and materials, then runs the same teardown as hiding, which also shows
	/// the short menu of parentBase again.
	/// </summary>
	public void  OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Hiding destroys every generated texture, material and widget and clears the button lists, so
	/// the next show rebuilds them all through InitView and reloads the saved choices from game
	/// data.
	/// </summary>
	public void setActive (bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy (GUI);
			Destroy(CurtainDefault3D);
			categoryASortBtns.Clear();
			saveCategoryAFlags.Clear();
			sortBtns.Clear();
			parentBase.shortMenu.shortMenuViewActive(true);
		}else{
			InitView ();
			// Runs after InitView so the source images dropped from texBase can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false);
			parentBase.shortMenu.shortMenuViewActive(false);
		}
	}
	
	/// <summary>
	/// Packs the images into one atlas under a new GUI object, then creates each widget from atlas
	/// rects and places it relative to the popup centre. Depth is stepped on z so the curtain,
	/// background, frame and buttons stack in a fixed order. The callbacks in onMouseTex are
	/// reassigned before each group of widgets that should answer them.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData_t = AppFunc.Instance().getGameData ();
		AppUserData userData_t = AppFunc.Instance().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos ;
		pos = new Vector3(0.0f,0.0f,0.0f);
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;
		/////// 親ポップアップ生成	///////	
		//変数初期化
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_296_0",
			"Image/GUI/Button/button_296_1",
			"Image/GUI/Button/button_297_0",
			"Image/GUI/Button/button_297_1",
			"Image/GUI/Parts/parts_139_1",
			"Image/GUI/Button/button_272_0",
			"Image/GUI/Button/button_272_1",
			"Image/GUI/Button/button_273_0",
			"Image/GUI/Button/button_273_1",
			"Image/GUI/Button/button_274_0",
			"Image/GUI/Button/button_274_1",
			"Image/GUI/Button/button_275_0",
			"Image/GUI/Button/button_275_1",
			"Image/GUI/Button/button_282_0",
			"Image/GUI/Button/button_282_1",
			"Image/GUI/Button/button_283_0",
			"Image/GUI/Button/button_283_1",
			"Image/GUI/Button/button_284_0",
			"Image/GUI/Button/button_284_1",
			"Image/GUI/Button/button_285_0",
			"Image/GUI/Button/button_285_1",
			"Image/GUI/Button/button_286_0",
			"Image/GUI/Button/button_286_1",
			"Image/GUI/Parts/parts_137_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		Rect[] sortRects;
		int[] setIDs;
		float width,height;
		
		///////オブジェクトのテクスチャ設定///////
		///////オブジェクトの座標系設定///////
		for(int i = 0; i < textureImagePaths.Length;i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// PackTextures returns one UV rect per input texture in input order, with 1 pixel padding
		// and at most 4096 pixels per side; the empty texture is resized to hold them.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);
		// Drops the references so the source images can be collected and unloaded.
		for(int i = 0; i < textureImagePaths.Length;i++){
			texBase[i] = null;
		}
		System.GC.Collect();
		
		///////ポップアップの背景の生成・初期化///////
		AppTextureData textureData_t = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData_t.popPath["window_008"],
		textureData_t.popTexture["window_008"],
		popBGWidth,popBGHeight,12,1.0f,popBGs,textureData_t.popRcUvs["window_008"],
		parentPopBG,gameData_t.m_ScaleGUI,matPopBG,FilterMode.Bilinear,false,onMouseTex);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,-5.0f));
		
		//画像がない場所
		sortRects = new Rect[1];
		// Index 0 selects the first path and its atlas rect for this hidden widget.
		setIDs = new int[1];
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		nullpopBG = GUI3DTextureBase.Instantiate(0,
		new Vector3(0.0f,0.0f,-5.0f),
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,false);
		//アトラスのスプライト用に変更
		nullpopBG.transform.parent = GUI.transform;
		// From here on, widgets use the renderer material of this widget rather than the one
		// created above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		///////リードアウトの生成・初期化 3D///////
		sortRects = new Rect[1];
		setIDs = new int[]{1};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
		new Vector3(0.0f,0.0f,0.0f),
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		// Offsets the curtain on z from the popup background by a tiny amount so the two never
		// share a depth.
		CurtainDefault3D.transform.Translate(0.0f,0.0f,parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 12;
		// Later widgets start just past the background on z; the buttons move one further step
		// past the frame at the pos.z assignment below.
		pos = new Vector3(0.0f,0.0f,parentPopBG.transform.position.z - 0.0001f);
		
		///////カテゴリーフレームの生成・初期化 3D ///////
		onMouseTex.onUpAsButton = null;
		sortRects = new Rect[2];
		setIDs = new int[]{25};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		cateFrame = GUI3DTextureBase.Instantiate(0,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		cateFrame.transform.position = parentPopBG.transform.position;
		// Lifts the frame by 2.5% of the popup height.
		cateFrame.transform.Translate(0.0f,popBGHeight * 0.025f,-0.0001f);
		cateFrame.transform.parent = GUI.transform;
		cateFrame.GetComponent<MeshCollider>().enabled = false;
		cateFrame.layer = 12;
		
		
		///////ポップアップ背景の生成・初期化///////
		float windowWidth = 0.78697f * AppFunc.Instance().getGameData().m_screenRect.width;
		float windowHeight = 0.69062f * AppFunc.Instance().getGameData().m_screenRect.height;
		
		pos.z = cateFrame.transform.position.z - 0.0001f;
		onMouseTex.onDown = this.OnBtnDown;
		onMouseTex.onUp = this.OnBtnUp;
		onMouseTex.onExit = this.OnBtnExit;
		onMouseTex.onUpAsButton = this.OnDecide;
		///////ボタンの生成・初期化 ///////
		sortRects = new Rect[2];
		setIDs = new int[]{2,3};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		decideBtn = GUI3DTextureBase.Instantiate(0,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		// Moves from the centre to the popup's lower-left corner. The next move puts the button at
		// 70% of the width and 10.5% of the height, so decide sits right of centre and cancel, at
		// 30%, sits left.
		decideBtn.transform.Translate(new Vector3 (-popBGWidth / 2, -popBGHeight/2,0.0f));
		width = popBGWidth * 0.7f;
		height = popBGHeight * 0.105f;
		decideBtn.transform.Translate(new Vector3 (width,height,0.0f));
		decideBtn.transform.parent = GUI.transform;
		decideBtn.layer = 12;
		
		onMouseTex.onUpAsButton = this.OnCansel;
		///////キャンセルボタンの生成・初期化 3D///////
		sortRects = new Rect[2];
		setIDs = new int[]{4,5};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		canselBtn = GUI3DTextureBase.Instantiate(0,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		canselBtn.transform.Translate(new Vector3 (-popBGWidth / 2, -popBGHeight/2,0.0f));
		width = popBGWidth * 0.3f;
		height = popBGHeight * 0.105f;
		canselBtn.transform.Translate(new Vector3 (width,height,0.0f));
		canselBtn.transform.parent = GUI.transform;
		canselBtn.layer = 12;
		
		///////並び替え選択ボタンの生成・初期化 3D///////
		onMouseTex.onDown = null;
		onMouseTex.onUp = null;
		onMouseTex.onExit = null;
		GameObject sortBtnObj = null;
		// Row and column fractions of the inner window: three buttons on the row at 0.56 and two
		// on the row at 0.31.
		float heightFlag = 0.56f,spriteHeight = 0.31f,left = 0.19f,center = 0.5f,right=0.81f;
		onMouseTex.onUpAsButton = this.OnSortSelect;
		sortRects = new Rect[2];
		setIDs = new int[]{15,16};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		// The first argument becomes the widget id. Ids 0 to 4 match the order in sortBtns, which
		// OnSortSelect and the restore below rely on.
		sortBtnObj = GUI3DTextureBase.Instantiate(0,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		// Uses the same corner-then-offset placement as the buttons above; for a window 600 wide,
		// this button lands at 600 * 0.19 = 114 from the left edge.
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,0.0f));
		width = windowWidth * left;
		height = windowHeight * heightFlag;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		sortBtns.Add(sortBtnObj);
		
		sortRects = new Rect[2];
		setIDs = new int[]{17,18};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(1,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,0.0f));
		width = windowWidth * center;
		height = windowHeight * heightFlag;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		sortBtns.Add(sortBtnObj);
		
		sortRects = new Rect[2];
		setIDs = new int[]{19,20};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(2,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,0.0f));
		width = windowWidth * right;
		height = windowHeight * heightFlag;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		sortBtns.Add(sortBtnObj);
		
		sortRects = new Rect[2];
		setIDs = new int[]{21,22};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(3,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,0.0f));
		width = windowWidth * left;
		height = windowHeight * spriteHeight;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		sortBtns.Add(sortBtnObj);
		
		sortRects = new Rect[2];
		setIDs = new int[]{23,24};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(4,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,0.0f));
		width = windowWidth * center;
		height = windowHeight * spriteHeight;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		sortBtns.Add(sortBtnObj);
		
		// Restores the saved sort kind; -1 leaves every sort button in its normal image.
		saveCategoryBFlags = gameData_t.m_friendSortCateBKind;
		if(saveCategoryBFlags != -1){
			sortBtns[saveCategoryBFlags].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		onMouseTex.onDown = null;
		onMouseTex.onUp = null;
		onMouseTex.onExit = null;
		onMouseTex.onUpAsButton = null;
		
		///////タイトルの生成・初期化 3D///////
		sortRects = new Rect[2];
		setIDs = new int[]{6};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		title = GUI3DTextureBase.Instantiate(0,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		title.transform.Translate(new Vector3(0.0f,popBGHeight/2,0.0f));
		// Places the title at the popup's top edge, then moves it down by 90% of its own y scale.
		title.transform.Translate(new Vector3(0,-title.transform.localScale.y * 0.9f,0));
		title.transform.parent = GUI.transform;
		title.layer = 12;
		
		///////カテゴリーの生成・初期化 3D///////
		onMouseTex.onUpAsButton = this.OnCategoryASelect;
		sortRects = new Rect[2];
		setIDs = new int[]{7,8};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(0,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		// Starts from the frame position so these buttons sit one step in front of it on z.
		sortBtnObj.transform.position = cateFrame.transform.position;
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,-0.0001f));
		width = windowWidth * 0.143f;
		height = windowHeight * 0.88f;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		categoryASortBtns.Add(sortBtnObj);
		

		
		sortRects = new Rect[2];
		setIDs = new int[]{9,10};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(1,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.position = cateFrame.transform.position;
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,-0.0001f));
		width = windowWidth * 0.3725f;
		height = windowHeight * 0.88f;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		categoryASortBtns.Add(sortBtnObj);

		
		sortRects = new Rect[2];
		setIDs = new int[]{11,12};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(2,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.position = cateFrame.transform.position;
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,-0.0001f));
		width = windowWidth * 0.6274f;
		height = windowHeight * 0.88f;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		categoryASortBtns.Add(sortBtnObj);

		sortRects = new Rect[2];
		setIDs = new int[]{13,14};
		sortRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setIDs);
		sortBtnObj = GUI3DTextureBase.Instantiate(3,
		pos,
		sortRects,textureImagePaths[setIDs[0]],
		baseMaterial,
		gameData_t.m_ScaleGUI,
		onMouseTex,
		GUIDefine.GUIAnchor.MiddleCenter,
		false);
		sortBtnObj.transform.position = cateFrame.transform.position;
		sortBtnObj.transform.Translate(new Vector3 (-windowWidth / 2, -windowHeight/2,-0.0001f));
		width = windowWidth * 0.857f;
		height = windowHeight * 0.88f;
		sortBtnObj.transform.Translate(new Vector3 (width,height,0.0f));
		sortBtnObj.transform.parent = GUI.transform;
		sortBtnObj.layer = 12;
		categoryASortBtns.Add(sortBtnObj);
		
		
		// Reads one saved flag per filter button, so m_friendSortCateAKind needs at least four
		// entries; set ones also show their selected image.
		for(int i = 0; i < categoryASortBtns.Count; i++){
			if(!gameData_t.m_friendSortCateAKind[i]){
				saveCategoryAFlags.Add(0);
			}else{
				saveCategoryAFlags.Add(1);
				categoryASortBtns[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
		}
		string str = "並び替え条件を選択し、並び替えボタンを押して下さい。";
		
		sortText = GUI3DTextBase.Instantiate (0,
		str,
		pos,
		TextAnchor.MiddleCenter,
		TextAlignment.Left,
		46,
		Color.black,
		onMouseText,
		baseTextMaterial);
		// The instruction text is centred at half the window width and 7.5% of its height.
		sortText.transform.position = cateFrame.transform.position;
		sortText.transform.Translate(-windowWidth / 2,-windowHeight/2,0.0f);
		width = windowWidth * 0.5f;
		height = windowHeight * 0.075f;
		sortText.transform.Translate(width,height,0.0f);
		sortText.layer = 12;
		sortText.transform.parent = GUI.transform;
		
		// Half the popup height plus half the screen height, negated. With a popup 600 high on a
		// screen 640 high this gives -620, which places the popup below the visible area.
		initPosY = -(popBGHeight + gameData_t.m_screen_height) / 2;
	}
	
	/// <summary>
	/// Discards the edited choices: game data is left unchanged, and hiding clears the working
	/// flags, so the next show reloads the previous ones.
	/// </summary>
	public void OnCansel(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE ("back");
		gui.ChangeTexture(0);
		Hide ();
	}
	
	/// <summary>
	/// Hides first, then writes the working flags into game data before the friend list is rebuilt,
	/// so the list sees the new choices.
	/// </summary>
	public void OnDecide(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE ("ok");
		gui.ChangeTexture(0);
		Hide ();
		AppGameData gameData_t = AppFunc.Instance().getGameData ();
		//カテゴリーAの情報を保存
		for(int i = 0; i < saveCategoryAFlags.Count; i++){
			if(saveCategoryAFlags[i] == 0){
				gameData_t.m_friendSortCateAKind[i] = false;
			}else{
				gameData_t.m_friendSortCateAKind[i] = true;
			}
		}
		//カテゴリーBの情報を保存
		gameData_t.m_friendSortCateBKind = saveCategoryBFlags;
		//リストをクリアし、下記で再度開放する
		//つまり、再度サーバに情報をとりに行くことを意味する
		parentBase.friendList.InitPageNum();
		// Turning the list off and on rebuilds it after InitPageNum resets its page.
		parentBase.friendList.setActive(false);
		parentBase.friendList.setActive(true);
		parentBase.friendList.scene = FriendList.Scene.Circle;
	}
	
	//並び替えボタン選択
	public void OnSortSelect(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//今選択しているボタンをクリックするとき意味がない
		//そのときは処理をしない
		if(saveCategoryBFlags != gui.id){
			gui.ChangeTexture(1);
			saveCategoryBFlags = gui.id;
			for(int i = 0; i < sortBtns.Count; i++){
				if(gui.id != i){
					sortBtns[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}
			}
		}
	}
	
	//カテゴリーボタンを選択
	public void OnCategoryASelect(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		//カテゴリーBが未選択のときは処理をしない
		if(saveCategoryBFlags != -1){
			int saveFlag = saveCategoryAFlags[gui.id];
			
			if(saveCategoryAFlags[gui.id] == 0){
				saveCategoryAFlags[gui.id] = 1;
			}else{
				saveCategoryAFlags[gui.id] = 0;
			}
			// Counts clear flags; a count of 4 means the tap turned off the only set flag.
			int num = 0;
			for(int i = 0; i < saveCategoryAFlags.Count; i++){
				if(saveCategoryAFlags[i] == 0){
					num++;
				}
			}
			gui.ChangeTexture(saveCategoryAFlags[gui.id]);
			//全部OFFではないとき
			if(num != saveCategoryAFlags.Count){
				int id = 0;
				// Even ids pair with the next id and odd ids with the previous one: tapping 2
				// clears 3, and tapping 1 clears 0.
				if(gui.id == 0 || (gui.id %2 == 0)){
					id = gui.id + 1;
				}else{
					id = gui.id - 1;
				}
				categoryASortBtns[id].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				saveCategoryAFlags[id] = 0;
			}
		}
	}
	////////////////////////////////////////////////////////////////////////
	//                     タッチイベント(ボタン押したとき)                  //
	////////////////////////////////////////////////////////////////////////
	//BtnDewon
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		//押下画像に切り替える
		gui.ChangeTexture (1);
	}
	
	//BtnUpbtn
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		//通常の画像に切り替える
		gui.ChangeTexture (0);
	}
	
	//BtnExitbtn
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		//通常の画像に切り替える
		gui.ChangeTexture (0);
	}
	/// <summary>
	/// Backdrop created in InitView; Rise shows it, and the end of the fall hides it before
	/// teardown.
	/// </summary>
	public GameObject CurtainDefault3D { get; set; }
	/// <summary>
	/// Must run after setActive(true), since it uses CurtainDefault3D and initPosY from InitView.
	/// Moves the popup down to initPosY and starts it rising 100 units per frame.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive (true);
		SetInitPosition ();
		this.gameObject.SetActive(true); 
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Starts the fall. If the popup was still rising, the positive step is swapped for the fall
	/// speed; otherwise the step set when the rise ended is kept.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
	}
	
	public void SetInitPosition()
	{
		// This is a relative move, so it assumes the object is at the origin, which the end of the
		// fall restores.
		this.gameObject.transform.Translate(0,initPosY,0);
	}
	// Update is called once per frame
	void Update () {
		if(isAnime)
		{
			AppGameData gameData_t = AppFunc.Instance().getGameData ();
			// The step is applied before the checks, so the popup can pass its target by up to one
			// step before it is snapped or stopped.
			this.gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime)
			{
			case 1:
				if(moveY > 0){
					// Once above 0, the popup snaps to the origin and keeps a negative step ready
					// for Hide.
					if(this.gameObject.transform.position.y > 0.0f){
						this.gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
						moveY = -consMoveY * gameData_t.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// Once at or below the start offset, the view is torn down; setActive(false)
				// destroys every widget, and the position is reset so the next Rise starts from
				// the origin.
				if(this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false);
					moveY = consMoveY * gameData_t.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive (false);
					setActive(false); 
					this.gameObject.SetActive(false); 
					this.gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
				}
				break;
			}
		}
	}
}
