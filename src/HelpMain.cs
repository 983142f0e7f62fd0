/*
 * Builds and runs a scrollable help menu out of textured 3D GUI objects. Init prepares scaling and
 * empty lists and leaves the object inactive. setActive(true) calls InitView, which packs the part
 * images into one atlas and creates the background, title, scroll frame, arrows, scrollbar and
 * buttons. Update then steps a small state machine whose first step calls setList to stack chapter
 * and help rows under listParent. OnListDown, OnListDrag, OnListUp and OnListTap share drag state
 * (pastY, nowY, isDraged, impact, isImpact), which Update reads to keep scrolling with decaying
 * inertia and to move the scrollbar. setActive(false) destroys the generated atlas, materials and
 * GUI tree.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HelpMain : MonoBehaviour
{
	/// <summary>
	/// Update moves through SetList, then UpdateMsk, then Update, and stays in Update. SetListWait
	/// only idles.
	/// </summary>
	public enum Scene
	{
		SetList,
		SetListWait,
		UpdateMsk,
		Update,
	}

	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;	
	public Material matScrollBG;
	/// <summary>
	/// This value and scrollBGHeight start as fractions of the screen rect. Init multiplies them in
	/// place, so afterwards they hold world sizes, and every further Init call scales them again.
	/// </summary>
	public float scrollBGWidth = 0.71309f;
	public float scrollBGHeight = 0.80091f;
	public bool maskFlag;		//マスクの初期化フラグ
	public Scene scene;
  
	public GameObject nullObj;
	/// <summary>
	/// Pointer y at the moment of the press. OnListTap rejects a tap that ends more than a tenth of
	/// the screen height away from it, and OnListDrag uses it for a 10-pixel dead zone.
	/// </summary>
	public float initTouchPos; 
	/// <summary>
	/// True from a press until the pointer first moves 10 or more pixels from initTouchPos. While
	/// it is true, small movements don't count as a drag.
	/// </summary>
	public bool isInitTap = false;
	/// <summary>
	/// The last per-event drag delta in pixels. While isImpact is set, Update keeps adding it to
	/// the list position and shrinks it toward zero.
	/// </summary>
	public float impact = 0.0f;
	public bool isImpact = false;
	/// <summary>
	/// How far listParent may scroll upward: total row height minus frame height, clamped to 0 when
	/// the rows fit.
	/// </summary>
	public float scrollBtmTrans = 0.0f;
	/// <summary>
	/// Top-right frame corner where the scrollbar sits when the list is unscrolled. Update offsets
	/// the bar downward from here.
	/// </summary>
	public Vector3 scrollBarInitPos;

	public HelpBase parentBase { get; private set; }
    
    public GameObject GUI { get; private set; }
    public GameObject background { get; private set; }
    public GameObject title { get; private set; }
    public GameObject explainText { get; private set; }
	public GameObject backBtn { get; private set; }
    public GameObject copyrightBtn { get; private set; }
	public GameObject supportBtn { get; private set; }
	public GameObject marriageBtn { get; private set; }

	public GameObject scrollBarList { get; private set; }
    public GameObject scrollUpMark { get; private set; }
    public GameObject scrollDownMark { get; private set; }

    public GameObject listParent { get; private set; }
	public List<GameObject> listBase { get; private set; }
	public List<GameObject> nameList { get; private set; }

	public bool isDraged { get; private set; }	// ドラッグ中
	public float moveY { get; private set; }	// 移動量
	public float initPosY { get; private set; }	// ドラッグ最初のタッチ位置
	public float pastY { get; private set; }	// 前回のタッチ位置
	/// <summary>
	/// Both limits are the frame's top and bottom edges in world y, set in setList.
	/// </summary>
	public float dragLmtTop { get; private set; }	// ドラッグ限界
    public float dragLmtBottom { get; private set; }	// ドラッグ限界
	public float nowY { get; private set; }	// 現在のタッチ位置

	public bool initCreateFlag = true;
	public int columnCnt = 1;	//何列目なのか

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rect per textureImagePaths entry, in the same order. The index arrays in InitView and
	/// setList select entries from it by position.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public List<QuestInfo> questList;
	public List<QuestInfo> itemList;
	
	//CommonDialogInstance
	public static HelpMain Instantiate(HelpBase parent)
	{
		// The new object is parented under the parent's GUI. Init deactivates it, so the caller
		// must call setActive(true) to build and show the view.
		GameObject instance = new GameObject("HelpMain");

		instance.transform.parent = parent.GUI.transform;

		instance.AddComponent<HelpMain>();
		instance.GetComponent<HelpMain>().Init(parent);

		return instance.GetComponent<HelpMain>();
	}
	
	public void Init(HelpBase parent)
    {
		// Starting at SetList makes the first Update after activation build the list rows.
		scene = Scene.SetList;

		parentBase = parent;

		//スケーリング
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1f);

		listBase = new List<GameObject>();
		nameList = new List<GameObject>();

		//----------その他------------
		questList = new List<QuestInfo> ();
		itemList = new List<QuestInfo> ();
		
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		// Releases the generated atlas and materials, then runs the same teardown as hiding, which
		// also restores the short menu.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

        setActive(false);
	}

	/// <summary>
	/// Passing true builds a fresh GUI tree through InitView, unloads unused assets and hides the
	/// loading indicator. Passing false destroys the atlas, materials, row container and GUI root.
	/// Both paths turn the short menu on.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);

		if(!isActive){
			Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

			Destroy(listParent);
			Destroy(GUI);

			parentBase.shortMenu.shortMenuActive(true,false);
		}else{
			InitView();

			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

			parentBase.shortMenu.shortMenuActive(true,false);
		}
	}
    
    public void InitView()
    {
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Help;
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 position = new Vector3(0.0f,0.0f,0.0f);

        // Every element built here hangs under GUI, so destroying GUI in setActive(false) removes
        // the whole view.
        GUI = new GameObject("GUI");	
		GUI.transform.parent = gameObject.transform;	

		listParent = new GameObject ("List");
		listParent.transform.parent = GUI.transform;

		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		//コンテンツ一覧の背景パス
		initCreateFlag=false;

		//配列の定義
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_024",	//0inBoxBackground
			"Image/null",			//1 nullImage
			"Image/GUI/Parts/parts_071",		//2 category
			"Image/GUI/Parts/parts_072_0",	//3 arrowDown	
			"Image/GUI/Parts/parts_072_1",	//4 arrowUp
			"Image/GUI/Button/button_096_0",	//5モーダル画面閉じるボタン0
			"Image/GUI/Button/button_096_1",	//6モーダル画面閉じるボタン1
			"Image/GUI/Parts/parts_020",	//7 scrollArrowUp
			"Image/GUI/Parts/parts_021",	//8 scrollArrowDown
			"Image/GUI/Item/scrollMark",	//9 scrollMark			
			"Image/GUI/Parts/parts_080",		//10 searchForm
			"Image/GUI/Button/button_186_0",	// 11 copyright
			"Image/GUI/Button/button_186_1",	// 12
			"Image/GUI/Button/button_188_0",	// 13 farmBtn
			"Image/GUI/Button/button_188_1",	// 14
			"Image/GUI/Button/button_295_0",	// 15 marriageBtn
			"Image/GUI/Button/button_295_1",	// 16
		};


		//サイズの定義
		texBase = new Texture2D[textureImagePaths.Length];

		//配列の要素数分--リストの中身分ループ
		for (int i = 0 ; i < textureImagePaths.Length ; i++)
		{
			//画像を読み込む
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		//リストの中身分ループを抜けてから処理開始
		texMain = new Texture2D (0, 0);
		//マテリアルの一部にはさみこむ
		rectUVs = texMain.PackTextures (texBase, 1, 4096,false);

		//マテリアルの新規作成
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		// texMain is an atlas packed from every loaded image, with 1 pixel of padding and at most
		// 4096 pixels per side. All texture elements then draw from this one texture through
		// rectUVs.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		//はさんだ画像を削除
		for (int i = 0 ; i < textureImagePaths.Length ; i++)
		{
			// Dropping the references to the source textures after packing lets the later
			// UnloadUnusedAssets free them.
			texBase[i] = null;
		}

		//画像をアンロードする
		System.GC.Collect ();

		// A new int[1] holds {0}, so the background uses entry 0 of the path table.
		// getGUI3DRectArray turns each index into its atlas rect, and index[0] also supplies the
		// path passed to Instantiate.
		Rect[] images = new Rect[1];
		int[] index = new int[1];
		
		//images関数の初期化
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);

		//背景		
		//inBoxBackground
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f,0.0f,10.0f), images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Later elements are given the material actually on the background's renderer, so all
		// atlas elements share one material instance.
		baseMaterial = background.GetComponentInChildren<MeshRenderer> ().sharedMaterial;

		//タイトル背景		部品
		//images関数の初期化
		images = new Rect[1];
		index = new int[]{10};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);
		
		//parts_080
		title = GUI3DTextureBase.Instantiate(0, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		// The title gets a z just 0.0001 smaller than the background's, the same small step used
		// to layer the elements below.
		title.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3 (0.5f, 0.9458f, background.transform.position.z-0.0001f));
		title.layer = 2;
		title.transform.parent = GUI.transform;

		//コンテンツリストを作成
		//タッチイベント(ドラッグ操作)を設定
		onTexMouse.onDown = OnListDown;
		onTexMouse.onDrag = OnListDrag;
		onTexMouse.onUp = OnListUp;

		//コンテンツの背景
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		// setOnePlanePopWindow builds the frame from the parts_056 texture at the scaled width and
		// height, collecting the pieces in scrollBGs under parentScrollBG.
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_056"],textureData.scrollTexture["parts_056"],
			                                       scrollBGWidth,scrollBGHeight,0,scrollBGs,
		                                           parentScrollBG,gameData.m_ScaleGUI,matScrollBG,FilterMode.Point,true,onTexMouse);
		
		//親オブジェクト
		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3 (0.4991f, 0.5039f, 15.0f));
	
		//nullObj
		onTexMouse.onDown = null;
		// The drag handlers are cleared so that the arrows and scrollbar created next don't
		// respond to dragging.
		onTexMouse.onDrag = null;
		onTexMouse.onUp = null;
		
		//nullText
		string displayText = string.Empty;
		
		// This empty text object is created with a null material. Its renderer's material is
		// captured as baseTextMaterial and reused for every row label in setList.
		nullObj = GUI3DTextBase.Instantiate (0, displayText, position, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, onMouse, null);
		nullObj.transform.position = parentScrollBG.transform.position;
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;

		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//リスト用のスクロール矢印を定義
		//images関数の初期化
		images = new Rect[1];
		index = new int[]{7};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);

		//ScrollUpMark
		scrollUpMark = GUI3DTextureBase.Instantiate(0, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// This puts the arrow at the frame's inner top edge. For example, with a frame 600 high
		// and an arrow 40 high, the arrow rises 300 - 20 = 280 from the frame centre.
		scrollUpMark.transform.Translate(0.0f, scrollBGHeight / 2 - (scrollUpMark.transform.localScale.y / 2), -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		// The arrow stays hidden until setList or a drag finds rows hidden above the frame.
		scrollUpMark.SetActive(false);

		images = new Rect[1];
		index = new int[]{8};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);

		//ScrollDownMark
		scrollDownMark = GUI3DTextureBase.Instantiate(0, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		scrollDownMark.transform.Translate(0.0f, -scrollBGHeight / 2 + (scrollDownMark.transform.localScale.y / 2), -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);

		//コンテンツ一覧リスト右側のスクロールバー
		//テクスチャ読み込み		
		//images関数の初期化
		images = new Rect[1];
		index = new int[]{9};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);

		scrollBarList = GUI3DTextureBase.Instantiate(0, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
		// This is a shift by half the frame's width and height, which puts the bar at the frame's
		// top-right corner. The recorded position is the zero point that Update subtracts from.
		scrollBarList.transform.Translate(scrollBGWidth / 2, scrollBGHeight / 2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive (false);
		scrollBarInitPos = scrollBarList.transform.position;
		

		//ボタンを押したとき
		onTexMouse.onDown = OnBtnDown;
		// The button handlers show texture 1 while pressed and return to texture 0 on release or
		// exit. onUpAsButton is replaced before each button is created, so each button is created
		// with its own action.
		onTexMouse.onUp = OnBtnUp;
		onTexMouse.onExit = OnBtnExit;
		onTexMouse.onUpAsButton = OnFarm;
		
		//モーダル画面閉じるボタン
		//テクスチャ読み込み		
		//images関数の初期化
		images = new Rect[2];
		index = new int[]{5,6};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);
		
		//農園ボタン
		backBtn = GUI3DTextureBase.Instantiate(0, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f,background.transform.position.z)); 
		backBtn.transform.Translate(-backBtn.transform.localScale.x/2, -backBtn.transform.localScale.y / 2, -0.0001f);
		backBtn.transform.parent = GUI.transform;


		//結婚報告
		onTexMouse.onUpAsButton = OnMarriage;
		
		//テクスチャ読み込み		
		//images関数の初期化
		images = new Rect[2];
		index = new int[]{15,16};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);
		
		//結婚報告ボタン
		marriageBtn = GUI3DTextureBase.Instantiate(0, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		// This button mirrors backBtn into the top-left corner, and a tap runs OnMarriage.
		marriageBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 1f,background.transform.position.z)); 
		marriageBtn.transform.Translate(marriageBtn.transform.localScale.x/2, -marriageBtn.transform.localScale.y / 2, -0.0001f);
		marriageBtn.transform.parent = GUI.transform;
		
		
		//コピーライト
		onTexMouse.onUpAsButton = OnAgreement;
		
		//テクスチャ読み込み		
		//images関数の初期化
		images = new Rect[2];
		index = new int[]{11,12};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);
		
		//コピーライトボタン
		copyrightBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		copyrightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3(0f, 0.2f,background.transform.position.z));
		float copyrightX = copyrightBtn.transform.localScale.x/2;
		float copyrightY = 0f;
		copyrightBtn.transform.Translate(copyrightX, copyrightY, -0.0001f);
		copyrightBtn.transform.parent = GUI.transform;
		copyrightBtn.SetActive (false);
		
		
		//サポート
		onTexMouse.onUpAsButton = OnSupport;
		
		//テクスチャ読み込み		
		//images関数の初期化
		images = new Rect[2];
		index = new int[]{13,14};
		images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);
		
		//サポートボタン
		supportBtn = GUI3DTextureBase.Instantiate(1, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
		supportBtn.transform.position = copyrightBtn.transform.position;
		supportBtn.transform.parent = GUI.transform;

		// These handlers are cleared so that nothing created later picks them up.
		onTexMouse.onDown   = null;
		onTexMouse.onUp     = null;
		onTexMouse.onExit   = null;
		onTexMouse.onUpAsButton = null;
    }
	
	/// <summary>
	/// The list is built from m_appHelpChapter in order. Each chapter gets a header row (atlas
	/// image 2, font 56, id set to the chapter id) followed by every help whose chapterId matches
	/// (image pair 3/4, font 48, id set to the help id). Only help rows get OnListTap. The method
	/// then computes drag limits, arrow and scrollbar visibility, and opens a preselected help if
	/// one was set.
	/// </summary>
	public void setList()
	{
		//画面に人が登場するまで
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		Vector3 position = new Vector3(0.0f,0.0f,0.0f);

        string displayText = string.Empty;
		float tmpX,tmpY;
        Rect[] images = new Rect[1];
		int[] index = new int[1];
        GameObject tmpGUI;
		int tmpFontSize;
		int impactCnt = 0;	// 慣性の処理回数
		int impatcPast = 0;
		impact = 0;
		
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(nameList);
		
		// Resetting listParent to the origin lets rows be placed against the unscrolled frame. A
		// local y of 0 therefore means scrolled to the top, which is the value OnListDrag snaps
		// back to.
		listParent.transform.position = new Vector3(0,0,0);
		listParent.transform.localPosition = new Vector3(0,0,0);
		
		position = new Vector3(0.0f,0.0f,parentScrollBG.transform.position.z-0.0001f);
		
		//---------------------
		//お知らせ一覧の作成一覧
		//---------------------
		
		for (int i=0;i<gameData.m_appHelpChapter.Count;i++)
		{
			AppHelpChapter tmpAppHelpChapter = gameData.m_appHelpChapter[i];
			
			//リストの背景
			//タッチイベント(ドラッグ操作)を設定			
			onTexMouse.onDown = OnListDown;
			onTexMouse.onDrag = OnListDrag;
			onTexMouse.onUp = OnListUp;
			
			images = new Rect[1];
			index = new int[]{2};
			
			//images関数の初期化
			images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);

			// Chapter headers get drag handlers but no onUpAsButton: it is null on the first pass
			// and cleared after each chapter, so tapping a header opens nothing.
			tmpGUI = GUI3DTextureBase.Instantiate(tmpAppHelpChapter.id, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);
			
			// The first row is aligned to the frame top. Each later row goes below the previous
			// one by half of each row's height. For example, a previous row 80 high and a new row
			// 60 high gives a step of 40 + 30 = 70 downward.
			if(listBase.Count<=0){							
				tmpGUI.transform.position = parentScrollBG.transform.position;
				tmpX = 0.0f;
				tmpY = (scrollBGHeight/2) - (tmpGUI.transform.localScale.y/2);
				tmpGUI.transform.Translate (tmpX,tmpY, -0.0001f);
			}else{
				tmpGUI.transform.position = listBase[listBase.Count-1].transform.position;
				tmpX = 0.0f;
				tmpY = ((-listBase[listBase.Count-1].transform.localScale.y/2) - (tmpGUI.transform.localScale.y/2));
				tmpGUI.transform.Translate (tmpX,tmpY,-0.0001f);
			}
			
			tmpGUI.transform.parent = listParent.transform;
			// listBase holds only row backgrounds, top to bottom, so [0] is the top row and
			// [Count-1] the bottom row. The limit, arrow and scrollbar calculations depend on that
			// order. nameList holds the labels.
			listBase.Add(tmpGUI);
			
			//名前
			//一行で収まる文字数
			tmpFontSize = 56;
			
			displayText = tmpAppHelpChapter.title;
            tmpGUI = GUI3DTextBase.Instantiate(0, displayText, position, TextAnchor.MiddleCenter, TextAlignment.Center, tmpFontSize, Color.black, onMouse,baseTextMaterial);
			tmpGUI.transform.position = listBase[listBase.Count-1].transform.position;
			tmpGUI.transform.Translate (0,0, -0.0001f);
			tmpGUI.transform.parent = listParent.transform;
			tmpGUI.layer = 2;
			nameList.Add(tmpGUI);

			//タッチイベント(ドラッグ操作)を設定
			onTexMouse.onUpAsButton = OnListTap;
			
			//遷移一覧
			for (int j=0;j<gameData.m_appHelp.Count;j++)
			{
				AppHelp tmpAppHelp = gameData.m_appHelp[j];

				// The whole help list is scanned once per chapter. A help whose chapterId matches
				// no chapter never gets a row.
				if(tmpAppHelpChapter.id!=tmpAppHelp.chapterId){
					continue;
				}
				
				//リストの背景
				images = new Rect[2];
				index = new int[]{3,4};
				
				//images関数の初期化
				images = CommonFunc.Instance().getGUI3DRectArray(rectUVs,index);
				
				//1行
				tmpGUI = GUI3DTextureBase.Instantiate(tmpAppHelp.id, position, images , textureImagePaths[index[0]], baseMaterial, gameData.m_ScaleGUI, onTexMouse);						
				tmpGUI.transform.position = listBase[listBase.Count-1].transform.position;
				tmpX = 0.0f;
				tmpY = ((-listBase[listBase.Count-1].transform.localScale.y/2) - (tmpGUI.transform.localScale.y/2));
				tmpGUI.transform.Translate (tmpX, tmpY, -0.0001f);
				tmpGUI.transform.parent = listParent.transform;
				listBase.Add(tmpGUI);
				
				//名前
				//一行で収まる文字数
				tmpFontSize = 48;
				
				displayText = tmpAppHelp.title;
                tmpGUI = GUI3DTextBase.Instantiate(0, displayText, position, TextAnchor.MiddleCenter, TextAlignment.Center, tmpFontSize, Color.black, onMouse,baseTextMaterial);
				tmpGUI.transform.position =listBase[listBase.Count-1].transform.position;
				tmpGUI.transform.Translate (0,0,-0.0001f);
				tmpGUI.transform.parent = listParent.transform;
				nameList.Add(tmpGUI);
			}
			
			// Clearing this keeps the next chapter header from getting the tap action.
			onTexMouse.onUpAsButton = null;
		}
		
		// ドラッグ限界
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		scrollBtmTrans = 0.0f;

		if(listBase.Count>0){
			float dragLmtFirstTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
			float dragLmtEndBottom = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
			// Worked example: 12 rows 80 high span 960. With a 600-high frame, the list may scroll
			// 360. A list that fits gets 0.
			scrollBtmTrans = Math.Abs(dragLmtFirstTop - dragLmtEndBottom) - scrollBGHeight;
			if(scrollBtmTrans < 0){
				scrollBtmTrans = 0;
			}
		}
		
		//コンテンツの中身が隠れてるときだけに表示。それ意外は非表示にする
		// スクロールの矢印は初期状態非表示にしておく
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0){
			// The down arrow is shown only when more than 30% of the last row lies below the frame
			// bottom. With 80-high rows, the row's bottom must be more than 24 below the frame
			// edge.
			if(dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count-1].transform.localScale.y * 0.3f){
				scrollDownMark.SetActive(false);
			}else{
				scrollDownMark.SetActive(true);
			}
		}else{
			scrollDownMark.SetActive(false);
		}

		// スクロールバーの表示
		scrollBarList.SetActive (false);
		if (listBase.Count > 0) {
			// The scrollbar appears as soon as any part of the last row is below the frame bottom.
			if(dragLmtBottom > listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2){
				scrollBarList.SetActive (true);
			}
		}
		
		//不必要なアセットを削除
		Resources.UnloadUnusedAssets();
		
		//画面に人が登場するまで
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
  		AppManager.GetAppManager().loadMaskActive(false);
		
		//HelpSelectIdが外部から設定されていた場合、ヘルプ詳細の設定を行なう.
		if(gameData.m_helpSelectId != -1) {
			foreach(AppHelp appHelp in gameData.m_appHelp)
			{
				if(appHelp.id != gameData.m_helpSelectId){
					continue;
				}
				
				//該当IDのヘルプだった場合表示する
				parentBase.helpDetail.setActive(true);
				parentBase.helpDetail.setInfo(appHelp.id,true);
				parentBase.helpDetail.Rise();
				break;
			}
		}
		
		gameData.setHelpSelectId(-1);
	}
	
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture 1 is the pressed look of the two-image buttons. OnBtnUp and OnBtnExit restore
		// texture 0.
		gui.ChangeTexture (1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}
	
    //===========農園・フレンド・コピーライト・サポート===========

    //農園ボタンを押した時
	public void OnFarm(GUI3DTextureBase gui)
	{
		// The selection is set to the current user's own farm, without couple mode, before the
		// MainFarm scene is loaded.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

		gui.ChangeTexture(0);

		//次の画面に遷移する前に必要なデータを設定しておく
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		
		gameData.setSelectFarmType(FarmType.Own);
		gameData.setSelectUserId(user.m_user.id);
		gameData.setCoupleTrans(false);
		//MainFarmへ戻る
		CommonFunc.Instance().changeScene("MainFarm", true, true);
	}
	
	//結婚報告ボタンを押した時
	public void OnMarriage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

		gui.ChangeTexture(0);

		//次の画面に遷移する前に必要なデータを設定しておく
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		
		// The friend view is set to the friend list before the Friend scene is loaded.
		gameData.setFriendKind(FriendKind.FriendList);
		CommonFunc.Instance().changeScene("Friend", true, true);
	}
	
	//コピーライトボタンを押した時
	public void OnAgreement(GUI3DTextureBase gui)
	{
		// Inertia is stopped so the list doesn't keep drifting behind the modal.
		impact = 0.0f;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

		gui.ChangeTexture(0);
		
		//背景をかぶせる
		parentBase.shortMenu.shortMenuActive(false,false);
		parentBase.agreement.setActive(true);
		
		//情報設定
		switch (gui.id) {
		case 0:
			parentBase.agreement.setInfo("コピーライト", "copyright.html");
			break;
		case 1:
			parentBase.agreement.setInfo("サポート", "support.html");
			break;
		}
		
		//モーダル画面の閉じるボタンのタッチイベントの設定
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onClosedTexMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onClosedTexMouse.onDown   = parentBase.agreement.OnBtnDown;
		onClosedTexMouse.onExit   = parentBase.agreement.OnBtnExit;
		onClosedTexMouse.onUp     = parentBase.agreement.OnBtnUp;
		// Each call installs a new close handler that plays the back sound, hides the modal and
		// turns the short menu back on.
		onClosedTexMouse.onUpAsButton   = (GUI3DTextureBase g) =>{
			SingletonAudio<SoundPlayer>.instance.playSE("back");

			parentBase.agreement.Hide();
			parentBase.shortMenu.shortMenuActive(true,false);
		};
		parentBase.agreement.ChangeEndBtnFunc(onClosedTexMouse);
		
		//モーダル画面を出す
		parentBase.agreement.Rise();
	}

	//サポートボタンを押した時
	public void OnSupport(GUI3DTextureBase gui)
	{
		// This opens the support page outside the app, with no sound or loading indicator.
		Application.OpenURL("https://support.example/help/");
	}

	// リストの一項目を押した場合
	public void OnListDown( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		// A press starts a new gesture. pastY and initTouchPos both take the press y, and any
		// running inertia stops.
		pastY = Input.mousePosition.y;	// 最初のポジションを記録
		isDraged = false;
		initTouchPos = Input.mousePosition.y;	// 最初のタッチを記録
		isInitTap = true;
		impact = 0.0f;
		isImpact = false;

		gui.ChangeTexture (1);
	}
	
	// リストの一項目を話した場合
	public void OnListUp( GUI3DTextureBase gui ) {
		// Release hands the last drag delta to Update as inertia. If no drag happened, impact is
		// still 0 from OnListDown, so Update moves by 0 and stops in its first frame.
		isImpact = true;
		gui.ChangeTexture (0);
	}
	
	// リストの一項目をタップした場合
	public void OnListTap( GUI3DTextureBase gui )
	{
		// The tap acts only when the gesture didn't count as a drag. It is also rejected when the
		// pointer y, less half the screen height, falls outside the frame's y range, or when the
		// pointer ended more than a tenth of the screen height from the press (113.6 pixels on a
		// 1136-high screen). Otherwise the detail view opens with the help id stored on the row.
		if(!isDraged)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			//ボタン範囲外の場合
			if(!(parentScrollBG.transform.position.y-scrollBGHeight/2 <= (Input.mousePosition.y-(gameData.m_screen_height/2)) && 
			     (parentScrollBG.transform.position.y+scrollBGHeight/2) >= (Input.mousePosition.y-(gameData.m_screen_height/2))))
			{
				//操作無効
				return;
			}
			
			// 範囲外タップ不可
			if( Math.Abs( initTouchPos - Input.mousePosition.y ) > gameData.m_screen_height / 10 )
			{
				return;
			}
			
			gui.ChangeTexture (0);
			impact = 0.0f;
			
			//ローディング画像を表示する
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			//helpDetailをアクティブにする
			parentBase.helpDetail.setActive(true);
			parentBase.helpDetail.setInfo(gui.id,true);
			parentBase.helpDetail.Rise();
		}
	}

	/// <summary>
	/// The list moves by the pointer delta since the last event, unless that would pull the first
	/// row's top below the frame top (snap to 0) or lift the last row's bottom above the frame
	/// bottom (snap to scrollBtmTrans). For a list shorter than the frame, both snaps give 0, so it
	/// never moves.
	/// </summary>
	private void OnListDrag( GUI3DTextureBase gui ) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		nowY = Input.mousePosition.y;
		float tmpTop;
		if(listBase.Count>0){
			tmpTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
		}else{
			tmpTop = dragLmtTop;
		}
		float tmpBottom;
		if(listBase.Count>0){
			tmpBottom = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
		}else{
			tmpBottom = dragLmtBottom;
		}

		// 限界ならば移動移動をキャンセルする
		if(dragLmtTop > tmpTop + (nowY - pastY) || dragLmtBottom < tmpBottom + (nowY - pastY)){
			if(dragLmtTop > tmpTop + (nowY - pastY)){
				moveY = 0.0f;
			}else{
				moveY = scrollBtmTrans;
			}
		}else{
			//移動量
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}

		//移動
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x , moveY , listParent.transform.localPosition.z);

		// 移動量から移動したかどうかフラグをきめる
		isDraged = !(pastY == nowY);

		// While isInitTap is set, a total movement under 10 pixels from the press still counts as
		// a tap. Once 10 is reached, isInitTap turns false and every later movement counts as a
		// drag.
		if(isInitTap){
			float tmpInitTouchPos;
			if(initTouchPos > nowY){
				tmpInitTouchPos = initTouchPos - nowY;
			}else{
				tmpInitTouchPos = nowY - initTouchPos;
			}
			if(tmpInitTouchPos <10){
				isDraged = false;
			}else{
				isInitTap = false;
			}
		}

		// Only the latest delta is kept, so a release after a fast last event gives strong
		// inertia.
		impact = nowY - pastY;
		//最初の文字列で70%隠れるまで上矢印を出さない
		//最後の文字列で30%隠れるまで下矢印を出さない
		if(listBase.Count>0){
			// These bounds are pulled in by 30% of the row height. The up arrow appears once more
			// than 30% of the first row lies above the frame top, and the down arrow works the
			// same way for the last row. The arrows are only updated while some row is hidden.
			tmpTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y*0.3f;
		}else{
			tmpTop = dragLmtTop;
		}
		if(listBase.Count>0){
			tmpBottom = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count-1].transform.localScale.y*0.3f;
		}else{
			tmpBottom = dragLmtBottom;
		}
		
		//コンテンツの中身が隠れてるときだけに表示。それ意外は非表示にする
		if(listBase.Count>0){
			if(dragLmtTop < tmpTop || dragLmtBottom > tmpBottom){
				if(dragLmtTop > tmpTop + (nowY - pastY)){
					scrollUpMark.SetActive(false);
				}else{
					scrollUpMark.SetActive(true);
				}
				if(dragLmtBottom <= tmpBottom + (nowY - pastY)){
					scrollDownMark.SetActive(false);
				}else{
					scrollDownMark.SetActive(true);
				}
			}
		}

		// The current position is stored last so the next event's delta is measured from here.
		pastY = nowY;
	}

	private void Update()
	{
		// SetList builds the rows on the first frame after activation. UpdateMsk hides the load
		// mask on the next frame, and Update runs every frame after that.
		switch(scene){
			//リスト設定
		case Scene.SetList:
			setList();
			scene = Scene.UpdateMsk;
			break;
			
			//リスト設定完了まで待機
		case Scene.SetListWait:
			break;
			
			//画面が暗幕がかかっているときの初期化
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
			
		case Scene.Update:
			// 流す処理
			if(isImpact)
			{
				// Inertia uses the same clamps as OnListDrag, with impact as the delta. After
				// moving, impact shrinks toward zero by m_ScaleGUI per frame. With impact 10 and
				// scale 2, the list moves 10, 8, 6, 4 and 2, then stops.
				AppGameData gameData = AppFunc.Instance().getGameData();
				float tmpTop;
				if(listBase.Count>0){
					tmpTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
				}else{
					tmpTop = dragLmtTop;
				}
				float tmpBottom;
				if(listBase.Count>0){
					tmpBottom = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
				}else{
					tmpBottom = dragLmtBottom;
				}

				// 限界ならば移動移動をキャンセルする
				if(dragLmtTop > tmpTop + impact || dragLmtBottom < tmpBottom + impact){
					if(dragLmtTop > tmpTop + impact){
						moveY = 0.0f;
					}else{
						moveY = scrollBtmTrans;
					}
				}else{
					moveY = listParent.transform.localPosition.y + impact;
					isDraged = true;
				}
				//BGの慣性による移動
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x , moveY , listParent.transform.localPosition.z);

				//最初の文字列で70%隠れるまで上矢印を出さない
				//最後の文字列で30%隠れるまで下矢印を出さない
				if(listBase.Count>0){
					tmpTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y*0.3f;
				}else{
					tmpTop = dragLmtTop;
				}
				if(listBase.Count>0){
					tmpBottom = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count-1].transform.localScale.y*0.3f;
				}else{
					tmpBottom = dragLmtBottom;
				}
				
				//コンテンツの中身が隠れてるときだけに表示。それ意外は非表示にする
				if(listBase.Count>0){
					if(dragLmtTop < tmpTop || dragLmtBottom > tmpBottom){
						if(dragLmtTop > tmpTop + impact){
							scrollUpMark.SetActive(false);
						}else{
							scrollUpMark.SetActive(true);
						}
						if(dragLmtBottom < tmpBottom + impact){
							scrollDownMark.SetActive(false);
						}else{
							scrollDownMark.SetActive(true);
						}
					}
				}
				
				// 移動量から移動したかどうかフラグをきめる
				isDraged = !(pastY == nowY);

				//減衰値(画面解像度によって減衰値を返ること)
				if(impact>0){impact-=1*gameData.m_ScaleGUI;
					if(impact<=0){isImpact=false;}}
				else {impact+=1*gameData.m_ScaleGUI;
					if(impact>=0){isImpact=false;}}
			}

			// スクロールバーの動作
			float scrollPlusCrlHp= 0;
			// The bar offset is the frame height times the list's y divided by how far the list
			// can scroll. With a 600-high frame, 360 of overflow and the list raised 180, the bar
			// sits 300 below its starting corner. At full scroll it has moved the whole frame
			// height.
			if(listBase.Count > 0){
				float dragLmtFirstTop = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
				float dragLmtEndBottom = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
				float dragLmtunderTrans = Math.Abs(dragLmtFirstTop - dragLmtEndBottom) - scrollBGHeight;
				
				if(dragLmtunderTrans > 0){
					float nowPositionListY = listParent.transform.position.y;
					scrollPlusCrlHp = scrollBGHeight * nowPositionListY / dragLmtunderTrans;
				}
				// OnGUIにおいてはY座標が逆になっているので反転する
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollPlusCrlHp ,scrollBarList.transform.position.z);
			}
			break;
		}
	}
}
