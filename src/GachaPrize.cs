/*
 * Shows a gacha's prize list as a popup that slides up over a curtain. setActive(true) builds
 * every GUI object from a texture atlas packed at runtime. setInfo then reorders the prizes
 * (entries inside their "new" window first, then by rarity and priority), counts the pages and has
 * setList lay out up to eight entries in a two-column grid. Rise and Hide only set movement state,
 * and Update moves the object each frame until it stops. When it finishes sinking,
 * setActive(false) destroys the GUI, atlas and materials and shows the parent's short menu again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaPrize : MonoBehaviour {
	/// <summary>
	/// List最大数
	/// </summary>
	public const int listMax = 8;
	/// <summary>
	/// 説明文
	/// </summary>
	private const string constExplainText = "※確率の合計値は小数点第3位以降の切り捨てなどにより100%ではない\n　ことがあります。出現する景品は、重複して入手することがあります。\n※";
	/// <summary>
	/// Set once in Init. Its shortMenu is hidden while this screen is open and shown again on
	/// teardown, and its gachaPrizeRate is the screen OnExplain switches to.
	/// </summary>
	public GachaBase parentBase { get; private set; }           //親オブジェクト

	/// <summary>
	/// Root of the objects InitView creates (except the curtain). Destroying it in setActive(false)
	/// removes the list, buttons and texts that sit beneath it.
	/// </summary>
	public GameObject GUI { get; private set; }                 //GUIオブジェクト
	/// <summary>
	/// Holds the enlarged item image and its full-screen dismiss area, so OnListTap and OnDetailTap
	/// can show or hide both with one call.
	/// </summary>
	public GameObject detailParent { get; private set; }                //GUIオブジェクト

	public GameObject prizeParent { get; private set; }       //
	/// <summary>
	/// Parent of every per-entry object that setList creates. Its position is reset to the origin
	/// before each page is built.
	/// </summary>
	public GameObject listParent { get; private set; }       //

	public GameObject endBtn { get; private set; }             //終了ボタンオブジェクト
	public GameObject explainObj { get; private set; }          //説明テキストオブジェクト
	public GameObject explainBtn { get; private set; }          //確率表示ボタンオブジェクト
	public GameObject title { get; private set; }              //タイトルテキストオブジェクト
	public GameObject nullText { get; private set; }            //何もないときのテキストオブジェクト

	/// <summary>
	/// The seven entry lists each receive one object per entry built, in the same order. setList
	/// positions later pieces against the last element of listBase, listRareRrame or listImg, which
	/// is always the object just added.
	/// </summary>
	public List<GameObject> listBase { get; private set; }             //リストパネルオブジェクト
	public List<GameObject> listImg { get; private set; }              //リストイメージオブジェクト
	public List<GameObject> listName { get; private set; }      //リスト名前オブジェクト
	public List<GameObject> listRate { get; private set; }      //リスト排出率オブジェクト
	public List<GameObject> listRareRrame { get; private set; }             //レア度フレームオブジェクト
	public List<GameObject> listRare { get; private set; }             //レアオブジェクト
	public List<GameObject> listNew { get; private set; }              //New!オブジェクト
	public GameObject prevBtn { get; private set; }             //
	public GameObject nextBtn { get; private set; }             //
	public GameObject pageText { get; private set; }             //
	public GameObject pageBG { get; private set; }             //
	public GameObject detailImg { get; private set; }             //

	public GameObject detailTouchObj { get; private set; }             //
	/// <summary>
	/// Update moves the object only while isAnime is true. dirAnime is 1 for rising and -1 for
	/// sinking, and picks which stop check applies.
	/// </summary>
	public bool isAnime{ get; private set;}                     //アニメーション中か？
	public int dirAnime{ get; private set;}                 //移動方向
	/// <summary>
	/// Vertical step applied once per frame in Update: positive rises, negative sinks.
	/// </summary>
	public float moveY { get; private set; }          //移動量
	/// <summary>
	/// Base step, set to 100 in Init. Rise uses it as is, while the sink speed and the post-sink
	/// reset multiply it by the GUI screen height.
	/// </summary>
	public float consMoveY;      //Y移動量
	/// <summary>
	/// Offset Rise moves the object to before it starts rising, and the height at which sinking
	/// ends. Computed in InitView.
	/// </summary>
	public float initPosY { get; private set; }       //初期位置
	//3Dカーテン
	public GameObject CurtainDefault3D { get; private set; }  //デフォルトのカーテン

	public GameObject nullpopBG;
	/// <summary>
	/// Index order matters: PackTextures returns one rect per input in input order. So an index
	/// into this array is also that image's index in texBase and in rectUVs, and every baseRectFlag
	/// below relies on this.
	/// </summary>
	public string[] textureImagePaths;		//画像パス
	public Texture2D[] texBase;			//loadの画像一枚分
	public Texture2D texMain;				//まとめる画像一枚
	public Rect[] rectUVs;					//画像のrect
	public Material baseMaterial;			//画像用マテリアル
	public Material baseTextMaterial;		//テキスト用マテリアル
	/// <summary>
	/// These start as fractions of the screen size. Init multiplies them by the screen rect, after
	/// which they are the popup's width and height in layout units; a second Init call would
	/// multiply them again.
	/// </summary>
	public float popBGWidth = 0.90394f;
	public float popBGHeight = 0.95291f;

	public GachaInfo gachaInfo;
	public GachaProductInfo productInfo;
	public GachaStepData stepData;
	public bool ticketFlag;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;		//popBGまとめオブジェクト
	public Material matPopBG;
	public GameObject parentExplainBG;		//popBGまとめオブジェクト

	public bool initCreateFlag = true;		//初期化してあるか？
	public int columnCnt = 2;				//列数
											//ページ
	public List<GachaResultInfo> resultInfoList;
	/// <summary>
	/// Zero-based current page. maxPageNum is the page count, so valid values run from 0 to
	/// maxPageNum - 1.
	/// </summary>
	public int nowPageNum = 0;
	public int maxPageNum;

	/// <summary>
	/// After setInfo this is the caller's own list, reordered in place. Each list panel stores its
	/// index into this list as its id, which OnListTap uses to look the prize up again.
	/// </summary>
	private List<GachaPrizeInfo> gachaPrizeInfo;             //限定景品
	private List<GachaRarityInfo> gachaRarityInfo;           //レア度情報

	private List<GachaPrizeInfo> tempPrizeInfo;
	//返却するobjectを作る。explainDetialオブジェクトは説明書を作りを返却してから作る。
	public static GachaPrize Instantiate(GachaBase parent)
	{
		// Creates a child of the parent, attaches this component and runs Init on it. The caller
		// gets an initialised but hidden screen; the GUI itself is only built when setActive(true)
		// runs InitView.
		GameObject obj = new GameObject("GachaPrize");
		obj.transform.parent = parent.transform;
		obj.AddComponent<GachaPrize>();
		obj.GetComponent<GachaPrize> ().Init (parent);
		return obj.GetComponent<GachaPrize>();
	}
	//親変更（こっちを使うように）
	public void Init(GachaBase parent )
	{
		// Must run exactly once before use: it scales the popup size to the screen and creates the
		// lists that setList and setInfo add to.
		parentBase = parent;
		consMoveY = 100.0f;
		// Example: with a width factor of 0.90394 and a 1000-unit-wide screen rect, popBGWidth
		// becomes about 903.9.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		resultInfoList = new List<GachaResultInfo>();
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Starts inactive. setActive(true) is what builds and shows the screen.
		gameObject.SetActive(false);
		listBase = new List<GameObject>();
		listImg = new List<GameObject>();
		listName = new List<GameObject>();
		listRate = new List<GameObject>();
		listRareRrame = new List<GameObject>();
		listRare = new List<GameObject>();
		listNew = new List<GameObject>();
		gachaPrizeInfo = new List<GachaPrizeInfo>();             //限定景品
		gachaRarityInfo = new List<GachaRarityInfo>();           //レア度情報
		tempPrizeInfo = new List<GachaPrizeInfo>();				//整頓前の中身
	}
	/// <summary>
	/// Frees the runtime atlas and materials, then runs the same teardown as closing the screen,
	/// including showing the parent's short menu again.
	/// </summary>
	void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive (false);
	}

	//表示/非表示["true:表示","false:非表示"]
	public void setActive( bool isActive )
	{
		// Switches the object on or off first. When opening, InitView runs, so the GUI is rebuilt
		// from scratch on every open.
		gameObject.SetActive(isActive);
		if(!isActive)
		{
			// InitView recreates the atlas and both materials on each open, so they are destroyed
			// here on close.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
		
			// The popup background root and its material are destroyed explicitly along with the
			// GUI root and the curtain.
			Destroy(parentPopBG);
			Destroy(matPopBG);
			// GUIOBJreferencev解除
			Destroy (GUI);
			Destroy (CurtainDefault3D);

			parentBase.shortMenu.shortMenuViewActive(true);

		}
		else
		{
			// InitView must complete before setInfo or setList, which use pageText, the page
			// buttons, listParent and the atlas. UnloadUnusedAssets can then release the source
			// textures whose references InitView dropped after packing.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuViewActive(false);
		}
	}

	//画面作成
	public void InitView(  )
	{
		// Builds the whole static layout: atlas, materials, popup background, curtain, title,
		// buttons, page display and detail overlay. The list entries themselves are added later by
		// setList.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> del = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		//GUI
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;
		prizeParent = new GameObject( "prize" );
		prizeParent.transform.parent = GUI.transform;
		listParent = new GameObject( "List" );
		listParent.transform.parent = prizeParent.transform;
		parentPopBG = new GameObject( "parentPopBG" );
		parentPopBG.transform.parent = prizeParent.transform;
		detailParent = new GameObject( "detail" );
		detailParent.transform.parent = GUI.transform;
		initCreateFlag = false;

		//まとめる画像一覧
		textureImagePaths = new string[] {
			"Image/null",	//0
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_131",
			"Image/GUI/Item/item_s",
			"Image/GUI/Parts/parts_132",	//6
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Parts/parts_127_1",
			"Image/GUI/Icon/icon_028_3",
			"Image/GUI/Icon/icon_028_2",
			"Image/GUI/Icon/icon_028_1",
			"Image/GUI/Icon/icon_028_0",
			"Image/GUI/Parts/parts_133",
			"Image/GUI/Button/button_266_0",
			"Image/GUI/Button/button_266_1",
			"Image/GUI/Parts/parts_135_3",
			"Image/GUI/Parts/parts_135_2",
			"Image/GUI/Parts/parts_135_1",
			"Image/GUI/Parts/parts_135_0",
			"Image/GUI/Icon/icon_014",
		};

		//テクスチャの読み込み
		texBase = new Texture2D[textureImagePaths.Length];
		// Each path is loaded from Resources and cast to Texture2D. texBase[i] therefore matches
		// textureImagePaths[i].
		for( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}

		//メインテクスチャ作成
		texMain = new Texture2D(0,0);
		// Packs every loaded image into one atlas with 1 pixel padding and at most 4096 pixels per
		// side. The returned rects are normalised UVs in textureImagePaths order.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );

		//マテリアルを作る
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1f, 1f, 1f, 1f );

		// After packing only the atlas is needed, so the source references are cleared and a
		// collection is requested.
		for( int i = 0; i < textureImagePaths.Length; i++ )
		{
			texBase[i] = null;
		}
		System.GC.Collect();

		//ポップアップ
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// The popup window gets its own material and nine-slice pieces. popBGs collects the
		// pieces, and parentPopBG becomes their parent.
		matPopBG = CommonFunc.Instance().createMaterial(1f);

		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"],
			textureData.popTexture["window_008"],
			popBGWidth,
			popBGHeight,
			0,
			1f,
			popBGs,
			textureData.popRcUvs["window_008"],
			parentPopBG,
			gameData.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear, false,del
			);

		//座標の再設定
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition (new Vector3(0.5f, 0.5f, 5.0f));


		// baseRectFlag holds atlas indices. A fresh int[1] starts as {0}, so nullpopBG uses the
		// first atlas entry.
		Rect[] baseRectUV = new Rect[1];
		int[] baseRectFlag = new int[1];
		baseRectUV = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, baseRectFlag);

		//nullpopBGの作成
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,5), baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		nullpopBG.transform.parent = prizeParent.transform;
		// From here on, baseMaterial is the material on nullpopBG's renderer. Later objects are
		// given this one, and it is what OnDestroy and setActive(false) destroy.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		//カーテンの作成
		baseRectUV = new Rect[1];
		// Index 1 into the atlas for the curtain. detailTouchObj uses the same image.
		baseRectFlag = new int[]{ 1 };

		baseRectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, baseRectFlag );

		CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0.0f, 0.0f ), baseRectUV, textureImagePaths[ baseRectFlag[0] ], baseMaterial, gameData.m_ScaleGUI, del );
		//背景を最大
		CurtainDefault3D.transform.Translate( 0.0f, 0.0f,this.parentPopBG.transform.position.z + 0.00001f );
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

		CurtainDefault3D.SetActive(false);

		//nullテキストの作成
		nullText = GUI3DTextBase.Instantiate(0, "", initPosition, TextAnchor.MiddleCenter, TextAlignment.Center, 60, Color.black, delText, null);
		// Layer 2 is Unity's built-in Ignore Raycast layer, which keeps this text out of physics
		// raycasts. The same is done for the other texts and decorations.
		nullText.layer = 2;
		nullText.transform.parent = prizeParent.transform;
		// Every later text object is given this material, and setActive(false) destroys it.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);

		//タイトルの作成
		baseRectUV = new Rect[1];
		baseRectFlag = new int[]{ 4 };
		baseRectUV = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, baseRectFlag);
		title = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		title.transform.position = parentPopBG.transform.position;
		// Moves from the popup centre to its lower-left corner, so the next offset is a fraction
		// of the popup size: the title lands 50% across and 92% up.
		title.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		float posX = popBGWidth*0.50f;
		float posY = popBGHeight*0.92f;
		title.transform.Translate(new Vector3(posX,posY,0.0f));
		title.transform.parent = prizeParent.transform;
		title.layer = 2;

		//ボタンとアレーボタン、ページのオブジェクトのデリゲート作成
		del.onDown = this.OnBtnDown;
		del.onUp = this.OnBtnUp;
		del.onExit = this.OnBtnExit;

		// アレーボタンのデリゲート変更
		del.onUpAsButton = this.OnExplain;
		//説明画像ボタンの作成
		baseRectUV = new Rect[2];
		baseRectFlag = new int[2] {
			17, 18};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		explainBtn = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		explainBtn.transform.position = parentPopBG.transform.position;
		explainBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		// The explain button sits 70% across and 11% up; the end button below sits at 30%, on the
		// same row.
		posX = popBGWidth*0.70f;
		posY = popBGHeight*0.11f;
		explainBtn.transform.Translate(new Vector3(posX,posY,0.0f));
		explainBtn.transform.parent = prizeParent.transform;

		del.onUpAsButton = this.OnNo;
		//終了ボタンの作成
		baseRectUV = new Rect[2];
		baseRectFlag = new int[2] {
			2, 3};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		endBtn = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		posX = popBGWidth*0.30f;
		posY = popBGHeight*0.11f;
		endBtn.transform.Translate(new Vector3(posX,posY,0.0f));
		endBtn.transform.parent = prizeParent.transform;

		// The first Instantiate argument becomes the button's id. prevBtn gets 0 and nextBtn gets
		// 1, which is how OnPage tells them apart.
		del.onUpAsButton = this.OnPage;

		//ページボタンの作成
		baseRectUV = new Rect[2];
		// Indices 7 and 8 (and 9 and 10 below) name the same image, so the pressed state looks the
		// same as the normal one.
		baseRectFlag = new int[2] {
			7, 8};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		prevBtn = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		prevBtn.transform.position = parentPopBG.transform.position;
		prevBtn.transform.Translate(new Vector3(-popBGWidth/2,-popBGHeight/2,0.0f));
		posX = popBGWidth*0.08f;
		posY = popBGHeight*0.55f;
		prevBtn.transform.Translate(new Vector3(posX,posY,0.0f));
		prevBtn.transform.parent = prizeParent.transform;
		prevBtn.SetActive(false);
		baseRectUV = new Rect[2];
		baseRectFlag = new int[2] {
			9, 10};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		// nextBtn is placed at 92% across, mirroring prevBtn at 8%. Both are at 55% up and start
		// hidden until setList decides.
		nextBtn = GUI3DTextureBase.Instantiate(1, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		nextBtn.transform.position = parentPopBG.transform.position;
		nextBtn.transform.Translate(new Vector3(-popBGWidth/2,-popBGHeight/2,0.0f));
		posX = popBGWidth*0.92f;
		posY = popBGHeight*0.55f;
		nextBtn.transform.Translate(new Vector3(posX,posY,0.0f));
		nextBtn.transform.parent = prizeParent.transform;
		nextBtn.SetActive(false);

		// The page display has no tap action, so onUpAsButton is cleared before it is created.
		del.onUpAsButton = null;
		//ページ数表示の作成
		baseRectUV = new Rect[1];
		baseRectFlag = new int[1] {
			11
		};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		pageBG = GUI3DTextureBase.Instantiate(1, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		pageBG.transform.position = parentPopBG.transform.position;
		pageBG.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		posX = popBGWidth*0.85f;
		posY = popBGHeight*0.92f;
		pageBG.transform.Translate(posX,posY,0.0f);
		pageBG.transform.parent = prizeParent.transform;
		pageBG.layer = 2;
		pageBG.SetActive(false);
		string str_temp = "0/0";
		// The "0/0" placeholder is replaced by setList with the current page over the total.
		pageText = GUI3DTextBase.Instantiate(0, str_temp, initPosition, TextAnchor.MiddleCenter, TextAlignment.Center, 54, Color.black, delText, baseTextMaterial);
		pageText.transform.position = pageBG.transform.position;
		pageText.transform.Translate(0,0,-0.0001f);
		pageText.transform.parent = prizeParent.transform;
		pageText.layer = 2;
		pageText.SetActive(false);

		//初期位置を計算する。
		initPosY = -(popBGHeight + gameData.m_screen_height)/2;

		//説明オブジェクト作成

		//画像
		baseRectUV = new Rect[1];
		baseRectFlag = new int[1] {
			5
		};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		detailImg = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		detailImg.transform.position = parentPopBG.transform.position;
		detailImg.transform.Translate(0f,0f,-0.001f);
		// The detail image is drawn at 2.5 times the size of the item icon slot, centred on the
		// popup.
		detailImg.transform.localScale = new Vector3(detailImg.transform.localScale.x * 2.5f,detailImg.transform.localScale.y * 2.5f, detailImg.transform.localScale.z);
		detailImg.layer = 2;
		detailImg.transform.parent = detailParent.transform;

		//説明オブジェクトを消す為のボタン
		del.onUpAsButton = this.OnDetailTap;
		baseRectUV = new Rect[1];
		baseRectFlag = new int[1] {
			1
		};
		baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs,
			baseRectFlag);
		detailTouchObj = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
		detailTouchObj.transform.position = detailImg.transform.position;
		// 1.05 times the screen rect so it covers the whole screen. The z step puts it just behind
		// the enlarged image.
		detailTouchObj.transform.localScale = new Vector3(gameData.m_screenRect.width*1.05f,gameData.m_screenRect.height*1.05f,0);
		detailTouchObj.transform.Translate(0f,0f,0.0001f);
		detailTouchObj.transform.parent = detailParent.transform;
		del.onUpAsButton = null;

		// The detail view stays hidden until a list entry is tapped.
		detailParent.SetActive(false);

	}
	// リストのセット
	//ページごとに何の景品か,何個あるのかをセットして表示する。
	public void setList()
	{
		// Rebuilds the entries for nowPageNum and refreshes the page text and arrow buttons. It
		// needs InitView to have run and gachaPrizeInfo to be sorted, which setInfo does first.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gameData				= AppFunc.Instance ().getGameData ();
		AppUserData userData				= AppFunc.Instance ().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> del = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPosition = new Vector3(0.0f, 0.0f, 0.0f);

		string strText;

		float baseSizeX;
		float baseSizeY;
		float baseOffsetX;
		float baseOffsetY;

		float keisuX = 0.1223f;
		float keisuKararityPosX = 0.5971f;
		float keisuKararityPosY = 0.6753f;
		float keisuTextPosX = 0.5971f;
		float keisuTextPosY = 0.3116f;
		float keisuDeleteX = 0.5f;
		float keisuDeleteY = 0.5f;

		Rect[] baseRectUV;
		int[] baseRectFlag;

		GameObject obj;

		int fontSize;

		// Each entry list is passed to parenrCancelArray before the new page's objects are added.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listImg);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listRate);
		CommonFunc.Instance().parenrCancelArray(listRareRrame);
		CommonFunc.Instance().parenrCancelArray(listRare);
		CommonFunc.Instance().parenrCancelArray(listNew);

		listParent.transform.position = new Vector3(0.0f,0.0f,0.0f);
		listParent.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);

		//ページ表示
		strText = (nowPageNum + 1).ToString();
		strText = strText + "/" + maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText(strText);

		//ページ送りのボタン表示非表示
		if(maxPageNum > 1)
		{
			if(nowPageNum <= 0)
			{
				prevBtn.SetActive(false);
			}
			else
			{
				prevBtn.SetActive(true);
			}
		}
		else
		{
			prevBtn.SetActive(false);
		}
		if(maxPageNum > 1)
		{
			// nextBtn hides on the last page. Example: 3 pages, nowPageNum 2 gives 3 - 3 = 0, so
			// it is hidden.
			if(maxPageNum - (nowPageNum + 1) <= 0)
			{
				nextBtn.SetActive(false);
			}
			else
			{
				nextBtn.SetActive(true);
			}
		}
		else
		{
			nextBtn.SetActive(false);
		}

		//ページ数の表示/非表示
		if(maxPageNum <= 0)
		{
			pageBG.SetActive(false);
			pageText.SetActive(false);
		}
		else
		{
			pageBG.SetActive(true);
			pageText.SetActive(true);
		}

		//new 用 現在時間取得
		DateTime nowTime = CommonFunc.Instance().getServerRequestTime ();


		//レア度別ソートして表示
		int listCount = 0;
		// Starts at the page's first global index. Example: page 2 (nowPageNum 1) starts at index
		// 8 and stops after at most 8 entries or at the end of the list.
		for(int i = nowPageNum * listMax; i < gachaPrizeInfo.Count; i++)
		{
			GachaPrizeInfo temp = gachaPrizeInfo[i];
			AppAvatar avatar = gameData.getAvatarData(temp.id);
			//リストパネルイメージのリスト作成
			del.onUpAsButton = this.OnListTap;
			baseRectUV = new Rect[1];
			baseRectFlag = new int[1] {
				6
			};
			baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
				rectUVs,
				baseRectFlag);

			// The panel's id is the global index i, not the slot on the page. OnListTap relies on
			// this to find the prize.
			obj = GUI3DTextureBase.Instantiate(i, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
			obj.transform.position = parentPopBG.transform.position;
			obj.transform.Translate(0,-popBGHeight/2,-0.0001f);
			// Even slots shift left and odd slots right by half a panel width; the row is
			// listCount / columnCnt. Example: listCount 5 gives the right column, row 2, at 78% of
			// popup height minus two panel heights.
			baseSizeX = obj.transform.localScale.x / 2 * (listCount%columnCnt == 0 ? -1 : 1);
			baseOffsetY = popBGHeight*0.78f - obj.transform.localScale.y * (listCount / columnCnt);
			obj.transform.Translate(baseSizeX,baseOffsetY,0.0f );
			obj.transform.parent = listParent.transform;
			listBase.Add(obj);

			del.onUpAsButton = null;
			//レア度フレームのリスト作成
			baseRectUV = new Rect[4];
			baseRectFlag = new int[4] {
				19, 20, 21, 22};
			baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
				rectUVs,
				baseRectFlag);
			obj = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
			obj.transform.position = listBase[listBase.Count-1].transform.position;
			// Goes to the panel's left edge, then moves right by 12.23% of the panel width to
			// place the rarity frame.
			obj.transform.Translate(-listBase[listBase.Count-1].transform.localScale.x/2,0,0);
			baseSizeX = listBase[listBase.Count-1].transform.localScale.x * keisuX;
			baseSizeY = 0;
			obj.transform.Translate(baseSizeX, baseSizeY,-0.0002f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			// Frame rects 0 to 3 are atlas entries 19 to 22, so rarity picks the frame, and any
			// other value falls back to the first.
			switch(temp.rarity)
			{
				//コモン
			case Raritykind.Normal: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0); break;
				//レア
			case Raritykind.Rare: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1); break;
				//Sレア
			case Raritykind.SRare: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2); break;
				//SSレア
			case Raritykind.SSRare: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3); break;
			default:obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0); break;
			}
			// The frame is positioned and textured but kept hidden.
			obj.SetActive(false);
			listRareRrame.Add(obj);

			//景品名とレアリティのテキスト
			string prizeName = string.Empty;
			string prizeExplain = string.Empty;
			string cropName = "";
			string num = "";
			// The name and the count string are both fetched. Which one is shown depends on the
			// kind below.
			cropName = CommonFunc.Instance().getItemName(temp.kind , temp.id);
			num = CommonFunc.Instance().getItemNum(temp.kind,temp.num);

			//種類ごとに処理を分ける。
			switch(temp.kind)
			{
			case ItemKind.Crop:
				AppCrop crop = gameData.getCropData(temp.id);
				prizeName = cropName + "のタネ";
				prizeExplain = crop.explanation;
				break;
			case ItemKind.CropB:
				AppCrop cropB = gameData.getCropData(temp.id);
				prizeName = cropName + " B";
				prizeExplain = cropB.explanation;
				break;
			case ItemKind.CropA:
				AppCrop cropA = gameData.getCropData(temp.id);
				prizeName = cropName + " A";
				prizeExplain = cropA.explanation;
				break;
			case ItemKind.CropS:
				AppCrop cropS = gameData.getCropData(temp.id);
				prizeName = cropName + " S";
				prizeExplain = cropS.explanation;
				break;
			case ItemKind.Object:
				AppObject ppObject = gameData.getObjectData(temp.id);
				prizeName = cropName;
				prizeExplain = ppObject.explanation;
				break;
			case ItemKind.Avatar:
				AppAvatar ppAvatar = gameData.getAvatarData(temp.id);
				prizeName = cropName;
				prizeExplain = ppAvatar.explanation;
				break;
			case ItemKind.Item:
				AppItem ppItem = gameData.getItemData(temp.id);
				prizeName = cropName;
				prizeExplain = ppItem.explanation;
				break;
			case ItemKind.Gold:
				prizeName = num;
				prizeExplain = "";
				break;
			case ItemKind.Money:
				prizeName = num;
				prizeExplain = "";
				break;
			case ItemKind.PaidDiamond:
				prizeName = num;
				prizeExplain = "";
				break;
			case ItemKind.GachaTicket:
				AppGacha ppgacha = gameData.getGachaData(temp.id);
				prizeName = cropName;
				prizeExplain = "";
				break;
			case ItemKind.ItemSet:
				prizeName = cropName;
				prizeExplain = "";
				break;
			case ItemKind.Gold_Chip:
				prizeName = cropName + num;
				prizeExplain = "";
				break;
			}




			//イメージを貼り付ける
			baseRectUV = new Rect[1];
			baseRectFlag = new int[1] {
				5
			};
			baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
				rectUVs,
				baseRectFlag);
			// The item icon also carries the global index i as its id. It sits at the frame's
			// position and scale, one small z step behind it.
			obj = GUI3DTextureBase.Instantiate(i, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
			obj.transform.position = listRareRrame[listRareRrame.Count-1].transform.position;
			obj.transform.Translate(0,0,0.0001f);
			float oldX = listRareRrame[listRareRrame.Count-1].transform.localScale.x;
			float oldY = listRareRrame[listRareRrame.Count-1].transform.localScale.y;
			obj.transform.localScale = new Vector3(oldX,oldY,1);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.GetComponent<GUI3DTextureBase>().setItemImageTexture("",temp.kind,temp.id, TextureSizeKind.S, 0);

			listImg.Add(obj);

			// 排出景品テキストの作成
			fontSize = 42;
			strText = prizeName;
			// The name text is placed from the panel's lower-left corner at 59.71% across and
			// 67.53% up.
			obj = GUI3DTextBase.Instantiate(0, strText, initPosition, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, delText, baseTextMaterial);
			obj.transform.position = listBase[listBase.Count-1].transform.position;
			baseSizeX = - listBase[listBase.Count-1].transform.localScale.x/2;
			baseSizeY = - listBase[listBase.Count-1].transform.localScale.y/2;
			obj.transform.Translate(baseSizeX, baseSizeY,-0.0001f);
			baseSizeX = listBase[listBase.Count-1].transform.localScale.x * keisuKararityPosX;
			baseSizeY = listBase[listBase.Count-1].transform.localScale.y * keisuKararityPosY;
			obj.transform.Translate(baseSizeX, baseSizeY, 0.0f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;


			listName.Add(obj);

			//レア度画像の表示
			baseRectUV = new Rect[4];
			baseRectFlag = new int[4] {
				12, 13, 14, 15
			};
			baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
				rectUVs,
				baseRectFlag);

			obj = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
			obj.transform.position = listRareRrame[listRareRrame.Count-1].transform.position;
			// The rarity badge is halved in size and moved into the frame's top-left corner.
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * keisuDeleteX, obj.transform.localScale.y * keisuDeleteY, obj.transform.localScale.z);

			baseSizeX = -listRareRrame[listRareRrame.Count-1].transform.localScale.x/2 +obj.transform.localScale.x/2;
			baseSizeY = listRareRrame[listRareRrame.Count-1].transform.localScale.y/2 - obj.transform.localScale.y/2;
			obj.transform.Translate(baseSizeX, baseSizeY,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			// Same rarity-to-rect mapping as the frame: rects 0 to 3 are atlas entries 12 to 15.
			// The badge is also left hidden.
			switch(temp.rarity)
			{
				//コモン
			case Raritykind.Normal: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0); break;
				//レア
			case Raritykind.Rare: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1); break;
				//Sレア
			case Raritykind.SRare: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(2); break;
				//SSレア
			case Raritykind.SSRare: obj.GetComponent<GUI3DTextureBase>().ChangeTexture(3); break;
			default:obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0); break;
			}
			obj.SetActive(false);
			listRare.Add(obj);

			//確率上昇のテキスト表示
			fontSize = 42;
			// The second line shows the item kind name, 31.16% up the panel and in the same column
			// as the name.
			strText = CommonFunc.Instance().getItemKindName(temp.kind,temp.id);
			obj = GUI3DTextBase.Instantiate(0, strText, initPosition, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, delText, baseTextMaterial);
			obj.transform.position = listBase[listBase.Count-1].transform.position;
			baseSizeX = - listBase[listBase.Count-1].transform.localScale.x/2;
			baseSizeY = - listBase[listBase.Count-1].transform.localScale.y/2;
			obj.transform.Translate(baseSizeX, baseSizeY,-0.0001f);
			baseSizeX = listBase[listBase.Count-1].transform.localScale.x * keisuTextPosX;
			baseSizeY = listBase[listBase.Count-1].transform.localScale.y * keisuTextPosY;
			obj.transform.Translate(baseSizeX, baseSizeY, 0.0f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			listRate.Add(obj);

			// New!画像の表示
			baseRectUV = new Rect[1];
			baseRectFlag = new int[1] {
				23
			};

			baseRectUV = CommonFunc.Instance().getGUI3DRectArray(
				rectUVs,
				baseRectFlag);


			obj = GUI3DTextureBase.Instantiate(0, initPosition, baseRectUV, textureImagePaths[baseRectFlag[0]], baseMaterial, gameData.m_ScaleGUI, del);
			obj.transform.position = listImg[listImg.Count-1].transform.position;
			// The New! badge is scaled to 60% and moved into the icon's bottom-right corner. It
			// starts hidden.
			float scale = obj.transform.localScale.x * 0.6f;
			float scale2 = obj.transform.localScale.y * 0.6f;
			obj.transform.localScale = new Vector3(scale,scale2,obj.transform.localScale.z);
			baseSizeX = listImg[listImg.Count-1].transform.localScale.x/2 - obj.transform.localScale.x/2;
			baseSizeY = -listImg[listImg.Count-1].transform.localScale.y/2 + obj.transform.localScale.y/2;
			obj.transform.Translate(baseSizeX, baseSizeY,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);

			//new 期間中かどうかのフラグ
			DateTime newStDttmTime = CommonFunc.Instance ().setDateTime (temp.newStDttm , false);
			DateTime newEdDttmTime = CommonFunc.Instance ().setDateTime (temp.newEdDttm , false);
			// The window includes the start and excludes the end: a prize whose end time equals
			// the server time is no longer new.
			if ( (newStDttmTime <= nowTime) && ( nowTime < newEdDttmTime) ) {
				obj.SetActive (true);
			}
			listNew.Add(obj);

			listCount++;

			// Stops after listMax entries even if more prizes follow.
			if(listCount >= listMax)
			{
				break;
			}
		}
		// Releases assets no longer referenced, then clears both the indicator shown at the start
		// and the app's load mask.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager ().loadMaskActive (false);
	}
	//説明書オープン
	public void OnExplain(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		// Resets the button to its normal rect before this screen is hidden.
		gui.ChangeTexture(0);
		// Opens the rate screen with the rarity list. This object is then only deactivated, not
		// torn down through setActive(false), so its GUI survives for when it is shown again.
		parentBase.gachaPrizeRate.setActive(true);
		parentBase.gachaPrizeRate.setInfo(gachaRarityInfo);

		//表示
		parentBase.gachaPrizeRate.Rise();
		this.gameObject.SetActive(false);
	}
	//終了
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		// Starts the sink animation. The actual teardown happens in Update once the object is
		// below initPosY.
		Hide();
	}
	//表示情報設定
	public void setInfo( List<GachaPrizeInfo> gachaPrizeInfo , List<GachaRarityInfo> gachaRarityInfo )
	{
		// The prize list is kept by reference and sorted in place, so the caller's list is
		// reordered too.
		this.gachaPrizeInfo = gachaPrizeInfo;
		this.gachaRarityInfo = gachaRarityInfo;
		setGachaPriseNewSort (gachaPrizeInfo);

		string strTemp = string.Empty;
		string miks = "0";
		nowPageNum = 0;
		// Example: 17 prizes give 17 / 8 = 2.125, rounded up to 3 pages; 16 give exactly 2.
		maxPageNum = (int)System.Math.Ceiling((double)(gachaPrizeInfo.Count/(float)listMax));
		setList();
	}
	//前ページ,次ページ
	public void OnPage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		switch(gui.id)
		{
		case 0:
			nowPageNum--;
			if(nowPageNum < 0)
			{
				nowPageNum = 0;
			}
			break;
		case 1:
			nowPageNum++;
			if(nowPageNum+1 > maxPageNum)
			{
				nowPageNum = maxPageNum - 1;
			}
			break;
		}
		setList();
	}
	public void OnListTap(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		// gui.id is the global index stored when the panel was built. This lookup needs setInfo to
		// have run and the list to be unchanged since.
		GachaPrizeInfo temp = gachaPrizeInfo[ gui.id ];
		detailParent.SetActive(true);
		// The image is reset to the small item texture before the item's own image is applied, so
		// a previous prize's image does not linger.
		detailImg.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/item_s"),null);
		detailImg.GetComponent<GUI3DTextureBase>().setItemImageTexture("",temp.kind,temp.id, TextureSizeKind.S, 0);
	}
	public void OnDetailTap(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		// Hides the detail image and its dismiss area together.
		detailParent.SetActive(false);
	}
	//-------------------------
	//ボタンイメージデリゲート
	//-------------------------
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Rect 1 is the second rect given at creation, the pressed image for two-rect buttons.
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		// Both release and leaving the button restore the normal rect, so a drag off the button
		// does not leave it pressed.
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	//表示
	public void Rise()
	{
		// Shows the curtain, moves the object to its start offset, then lets Update raise it by
		// consMoveY per frame.
		CurtainDefault3D.SetActive(true);
		//一旦見えない位置に置く
		SetInitPosition();
		//アクティブに
		this.gameObject.SetActive(true);
		//移動開始
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager ().loadMaskActive (false);
	}
	//非表示
	public void Hide()
	{
		// While still rising (moveY positive), the speed is replaced with the fast sink speed.
		// Otherwise moveY already holds the negative speed Update set when the rise finished.
		if(moveY > 0)
		{
			// Example: a GUI height of 2 gives -100 * 2 * 5 = -1000 per frame.
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}
	//見えない位置に動かす
	public void SetInitPosition()
	{
		//位置を計算してセットする
		gameObject.transform.Translate(new Vector3(0,initPosY,0));
	}
	void Update()
	{
		if(isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			// The step is applied once per frame, not scaled by frame time.
			gameObject.transform.Translate(new Vector3(0, (float)moveY, 0));
			switch(dirAnime)
			{
				//上昇中
			case 1:
				if(moveY > 0)
				{
					//ちょいオーバーしたら止める
					if(gameObject.transform.position.y > 0.0f)
					{
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f );
						// Stores the sink speed in advance, so Hide after a finished rise just
						// flips the direction.
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
				//下降中
			case -1:
				// The sink ends once the object reaches the start offset.
				if(gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// Restores a positive step for the next rise and hides the curtain.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					// setActive(false) tears down the GUI, atlas and materials and shows the short
					// menu again.
					setActive( false );
					gameObject.SetActive(false);
					// Returns to the origin so the next Rise's relative offset lands at initPosY
					// again.
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f );
				}
				break;
			}
		}
	}
	//レア度順で比較
	private static int CompareByID(GachaPrizeInfo a, GachaPrizeInfo b)
	{
		int result = b.rarity - a.rarity;
		int result2 = b.priority - a.priority;

		if (result == 0){
			return result2;
		}
		return result;
	}

	//New配置を最初にするソート
	private void setGachaPriseNewSort (List<GachaPrizeInfo> prizes)
	{
		//new 用 現在時間取得
		List<GachaPrizeInfo> newPrize = new List<GachaPrizeInfo>();;
		List<GachaPrizeInfo> notNewPrize = new List<GachaPrizeInfo>();;

		DateTime nowTime = CommonFunc.Instance ().getServerRequestTime ();

		foreach (GachaPrizeInfo pPrize in prizes) {
			DateTime newStDttmTime = CommonFunc.Instance ().setDateTime (pPrize.newStDttm , false);
			DateTime newEdDttmTime = CommonFunc.Instance ().setDateTime (pPrize.newEdDttm , false);
			if ( (newStDttmTime <= nowTime) && ( nowTime < newEdDttmTime) ) {
				newPrize.Add (pPrize);
			} else {
				notNewPrize.Add (pPrize);
			}
		}

		setGachaPrizeSortRare (newPrize);
		setGachaPrizeSortRare (notNewPrize);


		// The list is cleared and refilled rather than replaced, so references to it (including
		// gachaPrizeInfo) see the new order.
		prizes.Clear();

		setGachaPriseSortReplace (prizes, newPrize);
		setGachaPriseSortReplace (prizes, notNewPrize);
	}

	//レア度順でソート
	public void setGachaPrizeSortRare( List<GachaPrizeInfo> prizes )
	{

		List<GachaPrizeInfo> prizeN = new List<GachaPrizeInfo>();
		List<GachaPrizeInfo> prizeR = new List<GachaPrizeInfo>();
		List<GachaPrizeInfo> prizeS = new List<GachaPrizeInfo>();
		List<GachaPrizeInfo> prizeSS = new List<GachaPrizeInfo>();

		//レア度ごとにまとめて
		foreach( GachaPrizeInfo temp in prizes )
		{
			// Only the four listed rarities have buckets. A prize with any other rarity is left
			// out when the list is refilled.
			switch(temp.rarity)
			{
				//コモン
			case Raritykind.Normal: prizeN.Add(temp); break;
				//レア
			case Raritykind.Rare: prizeR.Add(temp); break;
				//Sレア
			case Raritykind.SRare: prizeS.Add(temp); break;
				//SSレア
			case Raritykind.SSRare: prizeSS.Add(temp); break;
			}
		}
		//keyでソート
		setGachaPriseSortPriority( prizeN );
		setGachaPriseSortPriority( prizeR );
		setGachaPriseSortPriority( prizeS );
		setGachaPriseSortPriority( prizeSS );

		prizes.Clear();
		//SSレアを先頭に持ってくる
		setGachaPriseSortReplace( prizes , prizeSS );
		//Sレアを列を進めた先頭に持ってくる
		setGachaPriseSortReplace( prizes , prizeS );
		//レアを列を進めた先頭に持ってくる
		setGachaPriseSortReplace( prizes , prizeR );
		//コモンを一番後ろに持ってくる
		setGachaPriseSortReplace( prizes , prizeN );
	}
	//keyでソート
	public void setGachaPriseSortPriority ( List<GachaPrizeInfo> prizes )
	{

		List<GachaPrizeInfo> prize = new List<GachaPrizeInfo>();
		int pp = -1;
		int minP = -1;
		prize.Clear ();

		// A selection sort. Each pass finds the lowest priority among the remaining items, moves
		// it to prize and removes it, so cnt always equals the remaining count minus one. Example:
		// priorities [3,1,2] give prize [1,2,3].
		for (int cnt = prizes.Count - 1; 0 <= cnt; cnt--) {
			pp = cnt;
			minP = prizes [cnt].priority;

			//一番小さい値を入れる
			for (int cntSub = cnt - 1; 0 <= cntSub; cntSub--) {
				// The strict comparison keeps the later index on ties. After the reversal below,
				// tied items come out in their original order: [A1,B1] ends as [A1,B1].
				if (minP > prizes [cntSub].priority) {
					minP = prizes [cntSub].priority;
					pp = cntSub;
				}
			}


			if (pp != -1) {
				prize.Add (prizes [pp]);
				prizes.RemoveAt (pp);
			}
		}

		prizes.Clear ();

		//逆順に戻してセット
		for (int cnt = prize.Count - 1; 0 <= cnt; cnt--) {
			prizes.Add (prize [cnt]);
		}

	}
	// 配置を先頭に持ってくる
	public void setGachaPriseSortReplace( List<GachaPrizeInfo> bases , List<GachaPrizeInfo> prizes )
	{
		// Appends in order and does not clear bases first. The callers clear it themselves before
		// the first append.
		foreach (GachaPrizeInfo pPrize in prizes) {
			bases.Add (pPrize);
		}
	}

	//300/1000000表示用の数値取得
	public string getRareInfo( List<GachaRarityInfo> gachaRarityInfo, Raritykind rarity )
	{
		// Returns the rate string of the first entry whose rarity matches, or "0" if none does.
		// Example: a matching rate "300" is shown as 300 out of 1000000.
		string num = "0";
		//全レア度
		foreach(GachaRarityInfo temp in gachaRarityInfo)
		{
			//引数のレア度に当てはまるか
			if(temp.rarity != rarity) continue;
			//upもセットされているのでそれをセット(value / 1000000)
			num = temp.rate;
			break;
		}
		return num;
	}

}
