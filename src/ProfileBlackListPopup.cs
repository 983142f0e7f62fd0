/*
 * Shows a paged popup listing blacklisted users, which slides up from below the screen and back
 * down. Instantiate leaves the popup inactive. setActive(true) builds the texture atlas and every
 * GUI object through InitView, and setActive(false) destroys them. setInfo and OnPage request a
 * page from the blacklist.get API, and getRequestBackListGet parses the reply into
 * blackListInfoList before setList rebuilds up to listMax tappable name rows and the paging
 * controls. Rise and Hide only set the direction and speed of the slide, while Update moves the
 * object each frame and tears the popup down once it has slid fully out. Tapping a row opens that
 * user's profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfileBlackListPopup : MonoBehaviour
{
	// 表示最大数
	public const int			listMax = 4;
	// ポップアップ用画像
	public GameObject			nullpopBG;
	/// <summary>
	/// Filled by setNinePlanePopWindow with the pieces of the nine-plane popup window, which are
	/// parented under parentPopBG.
	/// </summary>
	public List<GameObject>		popBGs;
	public GameObject			parentPopBG;
	public Material				matPopBG;
	// ポップアップ移動値
	public float				consMoveY;
	// ポップアップ画像配列
	public string[]				textureImagePaths;
	/// <summary>
	/// Source textures loaded from textureImagePaths; they are only held while InitView packs them
	/// into texMain, then the entries are set to null.
	/// </summary>
	public Texture2D[]			texBase;
	public Texture2D			texMain;
	/// <summary>
	/// Atlas rectangles returned by PackTextures, in the same order as textureImagePaths, so an
	/// index into textureImagePaths also selects its rect here.
	/// </summary>
	public Rect[]				rectUVs;
	// ベースマテリアル
	public Material				baseMaterial;
	// ベーステキストシェーダー
	public Material				baseTextMaterial;
	// ユーザー情報リスト
	public List<BlackListInfo>	blackListInfoList;
	// ページ
	public int					nowPageNum;
	/// <summary>
	/// Page count from the server's total_pages; 0 hides the page text, and 1 or less hides both
	/// arrows.
	/// </summary>
	public int					maxPageNum;
	// ブラックリストユーザの人数
	public int					blackListNum;
	// 画像幅
	public float				popBGWidth = 0.47535f;
	/// <summary>
	/// Starts as a fraction of screen height and becomes an absolute size once Init multiplies it,
	/// e.g. a height of 1000 gives 872.91.
	/// </summary>
	public float				popBGHeight = 0.87291f;
	// 初回作成フラグ
	public bool					initCreateFlag = true;
    public myHomeBase parentBase { get; private set; }

    public GameObject listParent { get; private set; }

    public GameObject GUI { get; private set; }

    public GameObject endBtn { get; private set; }

    public GameObject nullText { get; private set; }

    public GameObject title { get; private set; }

    public GameObject explain { get; private set; }

    public GameObject prevBtn { get; private set; }

    public GameObject nextBtn { get; private set; }

    public GameObject pageText { get; private set; }

    public List<GameObject> listBase { get; private set; }

    public List<GameObject> listName { get; private set; }

    public List<GameObject> listCut { get; private set; }

    public GameObject explainListText { get; private set; }

    /// <summary>
    /// True while Update is sliding the popup; Update stops moving the object once this is false.
    /// </summary>
    public bool isAnime { get; private set; }

    /// <summary>
    /// Slide direction read by Update: 1 moves the popup up into view, -1 moves it down and out.
    /// </summary>
    public int dirAnime { get; private set; }

    /// <summary>
    /// Vertical distance the object is translated each frame; positive means upward.
    /// </summary>
    public float moveY { get; private set; }

    /// <summary>
    /// Off-screen start position set at the end of InitView; Update also uses it as the stop point
    /// when the popup slides down.
    /// </summary>
    public float initPosY { get; private set; }

	// 画面遷移カーテン情報
	public GameObject CurtainDefault3D{ get; private set; }
	
		/// <summary>
		/// Creates a child object of the parent, attaches this component and runs Init, so the
		/// returned popup is inactive until setActive(true) is called.
		/// </summary>
		public static ProfileBlackListPopup Instantiate(myHomeBase parent)
	{
		// ベースオブジェクト
		GameObject obj = new GameObject("ProfileBlackListPopup");
		obj.transform.parent = parent.transform;
		obj.AddComponent<ProfileBlackListPopup>();
		obj.GetComponent<ProfileBlackListPopup>().Init(parent);
		return obj.GetComponent<ProfileBlackListPopup>();
	}
	
	// 初期化
	public void Init(myHomeBase parent)
	{
		// parentBase is needed later so setActive can toggle the parent's short menu.
		parentBase = parent;

		consMoveY = 100f;
		// Converts the width fraction to an absolute size, e.g. a screen width of 1000 gives
		// 475.35.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

        AppGameData appData	= AppFunc.Instance().getGameData();

		blackListInfoList = new List<BlackListInfo>();
		listBase = new List<GameObject>();
		listName = new List<GameObject>();
		listCut = new List<GameObject>();

		// The popup stays hidden and has no GUI objects until setActive(true) calls InitView.
		gameObject.SetActive(false);
	}
	
	// 破棄
	public void OnDestroy() {
		// マテリアル、テクスチャー解放
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		// Also runs the teardown branch of setActive, which re-enables the parent's short menu.
		setActive(false);
	}
	
	// 表示非表示
	public void setActive( bool isActive ) {
		// Deactivation destroys everything InitView created, so each activation rebuilds the
		// atlas, materials and GUI from scratch.
		gameObject.SetActive( isActive );
		if(!isActive)
		{
			// マテリアル、テクスチャー解放
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			// ゲームオブジェクトを解除
			Destroy( listParent );
			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
			
			// カーテンを解除
			Destroy(CurtainDefault3D);

			// While the popup is hidden the parent's short menu is turned back on; the else branch
			// turns it off while the popup is shown.
			parentBase.shortMenu.shortMenuActive(true, false );
		}
		else
		{
			// CurtainDefault3Dを生成
			InitView();
			
			// Lets Unity free the source textures that InitView released after packing them into
			// the atlas.
			Resources.UnloadUnusedAssets();
			
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			parentBase.shortMenu.shortMenuActive(false, false );
		}
	}
	
	// 表示用GUIを作成する
	public void InitView()
	{
		// Every element is placed relative to parentPopBG: it is moved to the popup centre,
		// shifted by half the width and height to the bottom-left corner, then offset by fractions
		// of the width and height.
		AppGameData appData	= AppFunc.Instance().getGameData();
		AppUserData userData	= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>    textOnMouseInfoD	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureOnMouseInfoD	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
	
		Vector3					cachePos		= new Vector3(0,0,0);
	
		// 表示量処理
		nowPageNum = 0;
		// Page counters start at zero here; setList and the server reply set the real values.
		maxPageNum = 0;
		blackListNum = 0;
	
		GUI	 			= new GameObject("GUI");
		GUI.transform.parent = this.transform;
		listParent 		= new GameObject("List");
		listParent.transform.parent = GUI.transform;
		parentPopBG		= new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
	
		// Each index in this array is also the rect index used with rectUVs, so the order must
		// stay fixed.
		initCreateFlag	= false;
	
 		// 画像パス
		textureImagePaths	= new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",	// 2 [OKボタン無し]
			"Image/GUI/Button/button_193_1",	// 3 [OKボタン無し]
			"Image/GUI/Parts/parts_102",		// 4 [ポップアップ背景]
			"Image/GUI/Parts/parts_104",		// 5 [タイトル]
			"Image/GUI/Button/button_141_0",	// 6 [ページ左-通常]
			"Image/GUI/Button/button_141_0",	// 7 [ページ有-通常]
			"Image/GUI/Button/button_142_0",	// 8 [ページ左-押下]
			"Image/GUI/Button/button_142_0",	// 9 [ページ有-押下]
			"Image/GUI/Parts/parts_106",		// 10 [listボーダー]
			"Image/GUI/Parts/parts_107"			// 11 [listボーダー-線のみ-確認用]
		};

        // Loads every listed image so they can be packed into a single atlas texture that all
        // popup elements share through baseMaterial.
        texBase = new Texture2D[textureImagePaths.Length];
		for( int i = 0; i < textureImagePaths.Length; ++i )
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		texMain	= new Texture2D(0, 0);
		// Packs the images with 1 pixel of padding into at most 4096 pixels; the returned rects
		// follow the order of texBase.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// マテリアル設定
		baseMaterial = new Material (Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture	= texMain;
		baseMaterial.color			= new Color(1f,1f,1f,1f);
	
		// 画像解放
		for( int i = 0; i < textureImagePaths.Length; ++i )
		{
			// Only the references are dropped here; the packed copies live in texMain, and
			// UnloadUnusedAssets in setActive can then free the sources.
			texBase[i] = null;
		}
		System.GC.Collect();
	
		// 会話ウィンドウ
		AppTextureData textureData	= AppFunc.Instance().getTextureData();
		// [[[ OK表示用 ウィンドウ ]]]
        matPopBG	= CommonFunc.Instance().createMaterial(1.0f);
        CommonFunc.Instance().setNinePlanePopWindow(
            textureData.popPath["window_008"], textureData.popTexture["window_008"],
            popBGWidth,			// ポップアップ横幅[pixcel]
            popBGHeight,		// ポップアップ縦幅[pixcel]
			0,					// ポップアップ端の画像余白[pixcel]
            1f, 				// 全て同じ縮尺の場合
            popBGs, textureData.popRcUvs["window_008"],
            parentPopBG,
            appData.m_ScaleGUI,
            matPopBG,
            UnityEngine.FilterMode.Bilinear,
			false,
            textureOnMouseInfoD);
        // Centres the window on screen at depth 5; the other elements below take their positions
        // from this one.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(
            new Vector3(
            0.5F,
            0.5F,
            5f)
            );

		// 空の画像
		Rect[] setRcUVs = new Rect[ 1 ];
		int[] setImagePaths = new int[ 1 ];
		// setImagePaths is a new int array, so it holds index 0, the null image.
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, 5f),
			setRcUVs,
			textureImagePaths[ setImagePaths[0] ],
			baseMaterial,
			appData.m_ScaleGUI,
			textureOnMouseInfoD,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		nullpopBG.transform.parent = GUI.transform;
		// The material is replaced by the one actually used by nullpopBG's renderer, and every
		// later element is given that material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		// ウィンドウまではカーテンがかからないようにする
    	// カーテン作成
   		setRcUVs = new Rect[ 1 ];
		setImagePaths = new int[] { 1 };
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
    	CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0,
        	new Vector3(0, 0, 0),
        	setRcUVs,
        	textureImagePaths[ setImagePaths[0] ],
        	baseMaterial,
        	appData.m_ScaleGUI,
        	textureOnMouseInfoD,
        	GUIDefine.GUIAnchor.MiddleCenter,
        	false
    		);
    	// Puts the curtain just behind the popup window in depth.
    	CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z + 0.00001f);
    	// Scales the curtain to cover the screen; it stays hidden until Rise turns it on.
    	CurtainDefault3D.transform.localScale	= CommonFunc.Instance().getScreenCurtain();
    	CurtainDefault3D.SetActive(false);

		int textUnitSize = 54;
		cachePos = new Vector3(0f, 0f, 0f);
		string strData = string.Empty;
		//------------------------------------------------------------------------------
		nullText = GUI3DTextBase.Instantiate(
			0, //0
			strData,
			cachePos,
			TextAnchor.UpperCenter,
			TextAlignment.Center,
			textUnitSize, Color.black,
			textOnMouseInfoD,
			null
			);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		// Later text elements reuse this text material, which OnDestroy and setActive(false)
		// destroy.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullText.SetActive(false);
		
		// タイトル
		setRcUVs = new Rect[ 1 ];
		setImagePaths = new int[] { 5 };
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
		
		title 	= GUI3DTextureBase.Instantiate(
			0,
			cachePos,
			setRcUVs,
			textureImagePaths[ setImagePaths[0] ],
			baseMaterial,
			appData.m_ScaleGUI,
			textureOnMouseInfoD,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		title.transform.position = parentPopBG.transform.position;
		// Moves to the popup's bottom-left corner; the next Translate puts the title at the
		// horizontal centre, 92% of the way up.
		title.transform.Translate (-popBGWidth / 2, -popBGHeight / 2,0);
		float x = popBGWidth * 0.5f;
		float y = popBGHeight * 0.92f;
		title.transform.Translate (new Vector3(x ,y, -0.0001f));
		
		title.transform.parent		= GUI.transform;
		title.layer = 2;
		
		// [説明]
		setRcUVs = new Rect[ 1 ];
		setImagePaths = new int[] { 11 };
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
		explain = GUI3DTextureBase.Instantiate(
			0,
			cachePos,
			setRcUVs,
			textureImagePaths[ setImagePaths[0] ],
			baseMaterial,
			appData.m_ScaleGUI,
			textureOnMouseInfoD,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate (-popBGWidth / 2, -popBGHeight / 2,0);
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.22f;
		// With the offsets above, the explanation image sits centred at 22% of the popup height,
		// slightly in front of the window.
		explain.transform.Translate (new Vector3(x, y, -0.0001f));
		explain.transform.parent		= GUI.transform;
		explain.layer = 2;
		
		// [確定キャンセルボタン]
		// タップイベント
		textureOnMouseInfoD.onDown	= OnBtnDown;
		textureOnMouseInfoD.onUp	= OnBtnUp;
		textureOnMouseInfoD.onExit	= OnBtnExit;
        // This handler is assigned just before the end button is created; a tap on that button
        // calls OnNo, which closes the popup.
        textureOnMouseInfoD.onUpAsButton = OnNo;

		setRcUVs = new Rect[ 2 ];
		// Two rects, normal and pressed, used by OnBtnDown and OnBtnUp through ChangeTexture(1)
		// and ChangeTexture(0).
		setImagePaths = new int[] { 2, 3 };
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
		
		endBtn = GUI3DTextureBase.Instantiate(
			0,
			cachePos,
			setRcUVs,
			textureImagePaths[ setImagePaths[0] ],
			baseMaterial,
			appData.m_ScaleGUI,
			textureOnMouseInfoD,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate (-popBGWidth / 2, -popBGHeight / 2,0);
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.1f;
		endBtn.transform.Translate (new Vector3(x, y , -0.0001f));
		endBtn.transform.parent		= GUI.transform;
		
		// ページ送りボタン
		textureOnMouseInfoD.onUpAsButton = OnPage;
		setRcUVs = new Rect[ 2 ];
		setImagePaths = new int[] { 6, 7 };
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
		prevBtn	= GUI3DTextureBase.Instantiate(
			0,
			cachePos,
			setRcUVs,
			textureImagePaths[ setImagePaths[0] ],
			baseMaterial,
			appData.m_ScaleGUI,
			textureOnMouseInfoD,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		// Unlike the other elements, the page buttons are not first moved to the popup position,
		// so these offsets start from the origin.
		prevBtn.transform.Translate (new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
		x = popBGWidth * 0.3f;
		y = popBGHeight * 0.84f;
		prevBtn.transform.Translate (new Vector3(x, y, 0));
		prevBtn.transform.parent		= GUI.transform;
		prevBtn.layer = 10;
		// The arrows start hidden; setList shows each one only when there is a page in that
		// direction.
		prevBtn.SetActive(false);

		setRcUVs = new Rect[ 2 ];
		setImagePaths = new int[] { 8, 9 };
		setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
		nextBtn	= GUI3DTextureBase.Instantiate(
			1,
			cachePos,
			setRcUVs,
			textureImagePaths[ setImagePaths[0] ],
			baseMaterial,
			appData.m_ScaleGUI,
			textureOnMouseInfoD,
			GUIDefine.GUIAnchor.MiddleCenter,
			false
			);
		nextBtn.transform.Translate (new Vector3(-popBGWidth / 2, -popBGHeight / 2,0));
		x = popBGWidth * 0.7f;
		y = popBGHeight * 0.84f;
		nextBtn.transform.Translate (new Vector3(x, y, 0));
		nextBtn.transform.parent		= GUI.transform;
		nextBtn.layer = 10;
		nextBtn.SetActive(false);
		// Row images created later get their own tap handler in setList.
		textureOnMouseInfoD.onUpAsButton = null;
		
		// ページ送りテキスト
		strData = nowPageNum.ToString() + "/" + maxPageNum.ToString();
		pageText = GUI3DTextBase.Instantiate(
			0, //0
			strData,
			cachePos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			textUnitSize, Color.black,
			textOnMouseInfoD,
			baseTextMaterial
			);
		pageText.transform.position = parentPopBG.transform.position;
		pageText.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.84f;
		pageText.transform.Translate (x, y, 0);
		pageText.transform.parent		= GUI.transform;
		pageText.layer = 10;
		pageText.SetActive(false);

		// [文章(無し限定)]
		strData = string.Empty;
		textUnitSize = 40;
		explainListText = GUI3DTextBase.Instantiate(
			0,
			strData,
			cachePos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			textUnitSize, Color.black,
			textOnMouseInfoD,
			baseTextMaterial
			);
		explainListText.transform.position = parentPopBG.transform.position;
		explainListText.transform.Translate (0, -popBGHeight / 2,-0.0001f);
		// Puts the empty-list message centred at 60% of the popup height.
		explainListText.transform.Translate (0, popBGHeight * 0.6f,0);
		pageText.layer = 10;
		explainListText.transform.parent		= GUI.transform;
        // Places the popup fully below the screen, e.g. a popBGHeight of 800 and a screen height
        // of 1000 give -900; SetInitPosition moves the object by this amount.
        initPosY = -(popBGHeight + appData.m_screen_height) / 2;
	}
	
	/// <summary>
	/// Rebuilds the visible rows from blackListInfoList and updates the paging controls;
	/// getRequestBackListGet calls it after every server reply.
	/// </summary>
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
	
		AppGameData appData	= AppFunc.Instance().getGameData();
		AppUserData userData	= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>    textOnMouseInfoD	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureOnMouseInfoD	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
	
		Vector3					cachePos;
		string					strData;
        float x;
        float y;
        Rect[] setRcUVs;
        int[] setImagePaths;
        GameObject obj;
        int unitSize;

		cachePos = new Vector3(0,0,0);

		int listCount = 0;

		// 所持
		CommonFunc.Instance().parenrCancelArray( listBase );
		CommonFunc.Instance().parenrCancelArray( listName );
		CommonFunc.Instance().parenrCancelArray( listCut );

		// The list container is reset to the origin before the new rows are parented to it.
		listParent.transform.position		= new Vector3(0,0,0);
		listParent.transform.localPosition	= new Vector3(0,0,0);
		// ページ送りテキスト
		strData = (nowPageNum + 1).ToString();
		strData = strData + "/" + maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText(strData);
		// ページ送り
		if(maxPageNum > 1)
		{
			// The previous arrow is hidden on the first page, and also whenever there is only one
			// page or none.
			if(nowPageNum <= 0)
			{
				prevBtn.SetActive( false );
			}else
			{
				prevBtn.SetActive( true );
			}
		}else
		{
			prevBtn.SetActive( false );
		}
		if(maxPageNum > 1)
		{
			// Hides the next arrow on the last page, e.g. maxPageNum 3 and nowPageNum 2 give 3 - 3
			// = 0, so it is hidden; on page 1 (index 0) 3 - 1 = 2 keeps it visible.
			if(maxPageNum - (nowPageNum + 1) <= 0)
			{
				nextBtn.SetActive( false );
			}else
			{
				nextBtn.SetActive( true );
			}
		}else
		{
			nextBtn.SetActive( false );
		}
		if(maxPageNum <= 0)
		{
			pageText.SetActive( false );
		}else
		{
			pageText.SetActive( true );
		}

		// ブラックリスト(空白リスト)作成
		//-------------------------------------------------------------------------------------
		listCount = 0;
		for (int i = 0; i<blackListInfoList.Count; i++)
		{
			BlackListInfo info = blackListInfoList[i];
			textureOnMouseInfoD.onUpAsButton = OnListTap;
			setRcUVs = new Rect[ 1 ];
			setImagePaths = new int[] { 4 };
			setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
			// The row's id is the user's id, which OnListTap passes on as the selected user; the
			// row image itself is not rendered and only serves as the tap area.
			obj = GUI3DTextureBase.Instantiate(
				info.id,
				cachePos,
				setRcUVs,
				textureImagePaths[ 4 ],
				baseMaterial,
				appData.m_ScaleGUI,
				textureOnMouseInfoD,
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
			obj.transform.position = parentPopBG.transform.position;
			obj.transform.Translate (-popBGWidth / 2, -popBGHeight / 2,-0.0001f);
			x = popBGWidth * 0.5f;
			y = popBGHeight * 0.72f;
			obj.transform.Translate (x, y, 0);
			// Each row is 12% of the popup height tall, and the first row is centred at 72%; row n
			// moves down by n row heights, e.g. row 2 sits at 72% - 24% = 48%.
			obj.transform.localScale = new Vector3(obj.transform.localScale.x, popBGHeight * 0.12f, obj.transform.localScale.z);
			y = -obj.transform.localScale.y * listCount;
			obj.transform.Translate (0, y, 0);
			obj.layer = 10;
			obj.transform.parent		= listParent.transform;
			obj.renderer.enabled = false;
			listBase.Add( obj );

			textureOnMouseInfoD.onUpAsButton = null;
			// 線
			setRcUVs = new Rect[ 1 ];
			setImagePaths = new int[] { 10 };
			setRcUVs = CommonFunc.Instance().getGUI3DRectArray( rectUVs, setImagePaths );
			obj = GUI3DTextureBase.Instantiate(
 				i,
				cachePos,
				setRcUVs,
				textureImagePaths[ 10 ],
				baseMaterial,
				appData.m_ScaleGUI,
				textureOnMouseInfoD,
				GUIDefine.GUIAnchor.MiddleCenter,
				false
				);
			// The divider line is placed half a row height below the row centre, using the row
			// height set above before the row is resized.
			obj.transform.position = listBase[listCount].transform.position;
			obj.transform.Translate (0, -listBase[listCount].transform.localScale.y / 2, 0);
			obj.layer = 10;
			// The divider has its collider disabled so it cannot catch taps meant for the row.
			obj.collider.enabled = false;
			obj.transform.parent		= listParent.transform;
			listCut.Add( obj );
			

			// 名前
			unitSize = 66;
			strData = info.name;
			obj = GUI3DTextBase.Instantiate(
				0, //0
				strData,
				cachePos,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				unitSize, Color.black,
				textOnMouseInfoD,
				baseTextMaterial
				);

			obj.transform.position = listBase[listCount].transform.position;
			obj.transform.Translate (0,0,-0.0001f);
			obj.layer = 10;
			obj.collider.enabled = false;
			obj.transform.parent		= listParent.transform;
			listName.Add( obj );
			// Shrinks or grows the invisible tap area to the rendered size of the name text, so
			// only the name itself responds to taps.
			listBase[listCount].transform.localScale = new Vector3(listName[listCount].renderer.bounds.size.x , listName[listCount].renderer.bounds.size.y , listBase[listCount].transform.localScale.z);

			// ページ上限
			listCount++;
			// At most listMax rows are shown, even if the server returns more entries.
			if(listCount >= listMax)
			{
				break;
			}
		}
		strData = string.Empty;
		// 該当なし
		if(listBase.Count <= 0)
		{
			strData = "ここには、ブラックリストに\n登録した人が並びます。\nブラックリストに登録すると、\n・友達申請をする\n・掲示板に投稿する\n・返信をする\n・プロポーズをする\n以上のことがされなくなります\n\n現在、ブラックリストに\n登録している人はいません。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(strData);

		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

		// マスクを解除
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	// ボタンを押したとき
	public void OnBtn(GUI3DTextureBase gui){
	}
	
	// お断りボタンを押したとき
	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		gui.ChangeTexture(0);
		
		// Hide only starts the slide-out animation; the objects are destroyed later, when Update
		// sees the popup is fully below the screen.
		Hide();
	}

	public void OnListTap(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnListTap");

		// プロフィール画面へ
		AppGameData appData = AppFunc.Instance().getGameData();
		// gui.id is the user id given to the row in setList.
		appData.setSelectUserId(gui.id);
		// 相手のホームにする
		appData.setHomeKind(HomeKind.Profile);
		appData.setProfileKind(ProfileKind.None);
		// Switches to viewing the selected user's home in profile mode by loading the myHome
		// scene.
		CommonFunc.Instance().changeScene("myHome", true, true);
	}

	/// <summary>
	/// 情報設定
	/// </summary>
	/// <param name="pageNum">Page number.</param>
	public void setInfo(int pageNum = 0)
	{
		// The server reply later overwrites nowPageNum with its own page value.
		nowPageNum = pageNum;
		//--------------------------------------------------------------

		Hashtable param = new Hashtable();
		param.Add("p", pageNum.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("blacklist.get", param, getRequestBackListGet);
	}

	// ページ送り
	public void OnPage(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		gui.ChangeTexture(0);
		
		AppGameData appData = AppFunc.Instance().getGameData();
		switch(gui.id)
		{
		// Previous page, clamped so it never goes below 0.
		case 0:
			// 前ページ
			nowPageNum--;
			if(nowPageNum < 0)
			{
				nowPageNum = 0;
			}	
			break;	
			
		case 1:
			// 次ページ
			nowPageNum++;
			// Next page, clamped to the last index, e.g. with maxPageNum 3, nowPageNum 2 becomes 3
			// and is set back to 2.
			if(nowPageNum + 1 > maxPageNum)
			{
				nowPageNum = maxPageNum-1;
			}	
			break;
		}
		// The list is not rebuilt here; getRequestBackListGet calls setList when the reply
		// arrives.
		Hashtable param = new Hashtable();
		param.Add("p", nowPageNum.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("blacklist.get", param, getRequestBackListGet);
	} 
	
	// ウィンドウ関連ボタン
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// フェード開始
	/// </summary>
	public void Rise()
	{
		// The curtain is turned on behind the window before the popup starts rising.
		CurtainDefault3D.SetActive(true);

		SetInitPosition();

		gameObject.SetActive(true);	// SetInitPositionより下に書く

		// Starts the upward slide at consMoveY per frame.
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void Hide()
	{
		// Only a positive (upward) speed is replaced, with a downward speed scaled by the GUI
		// screen height and five times consMoveY.
		if (0 < moveY){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		// Translates relative to the current position, so the popup is expected to be at the
		// origin when this is called; Update's downward branch puts it back there.
		gameObject.transform.Translate ( 0,initPosY,0);
	}
	
	/////////////motion////////////
	private void Update()
	{
		if (isAnime)
		{
			AppGameData appData = AppFunc.Instance().getGameData();
			
			// The object moves by moveY each frame before the stop checks, so it can overshoot the
			// target on its final step.
			gameObject.transform.Translate (0,moveY,0);
			
			switch (dirAnime)
			{
			//上げ
			case 1:
				if (0 < moveY){
					// Once the popup passes y = 0 it snaps to the origin, and moveY is set to the
					// downward speed ready for a later Hide.
					if (0 < gameObject.transform.position.y)
					{
						gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY * appData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
				
				//下げ
			case -1:
				// When the popup reaches the off-screen start position, sliding stops and the
				// popup is torn down.
				if (initPosY >= gameObject.transform.position.y)
				{
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
					// Puts the speed back to a positive value after the slide-out.
					moveY = consMoveY * appData.m_screenGUIRect.height;
					isAnime = false;
					
					CurtainDefault3D.SetActive(false);
					setActive( false ); //先にSetActive(false)を実行後にdestroyする
					gameObject.SetActive(false);
					// Resetting to the origin lets the next Rise translate down by initPosY from a
					// known position.
					gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}
	
	public void getRequestBackListGet(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestBackListGet");

		// If the request state check fails, the method returns without clearing or rebuilding the
		// list.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))	return;
		
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );

		AppGameData appData = AppFunc.Instance().getGameData();

		// ユーザー情報リスト
		blackListInfoList.Clear();
		blackListNum = 0;

		nowPageNum = 0;
		maxPageNum = 0;
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			//サーバから返された結果（JSON）をIDictionary（参照型）にキャストし取得する。
			IDictionary dic = (IDictionary) MiniJSON.Json.Deserialize(result.text);


			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White );
			CommonFunc.Instance().debugLog("RequestBackListGet ok");

			// 全体数
			blackListNum = 0;
			if ((dic.Contains ("total_results")) && (dic["total_results"] != null))
			{
				// Numbers are read through ToString and int.Parse, so the JSON value may be a
				// number or a numeric string.
				blackListNum = int.Parse(dic["total_results"].ToString());
			}
			
			// 表示ページ
			nowPageNum = 0;
			if ((dic.Contains ("page")) && (dic["page"] != null))
			{
				nowPageNum = int.Parse(dic["page"].ToString());
			}
			// 表示ページ最大
			maxPageNum = 0;
			if ((dic.Contains ("total_pages")) && (dic["total_pages"] != null))
			{
				maxPageNum = int.Parse(dic["total_pages"].ToString());
			}

			if ((dic.Contains ("list")) && (dic["list"] != null))
			{
				IList list = (IList) dic["list"];
				// Fills blackListInfoList from the JSON list; setList later shows at most listMax
				// of these entries.
				appData.setBlackListInfo(ref blackListInfoList, list);
			}
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureOnMouseInfoD1 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string errorDesc = string.Empty;
			errorDesc = "ブラックリストユーザ取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(errorDesc);
			// Tapping the error window's button closes it, starts hiding this popup and switches
			// the parent profile screen to its SetUser scene.
			textureOnMouseInfoD1.onUpAsButton = (g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;

				return;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(textureOnMouseInfoD1);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}

		// Runs on both paths; after an error the list is empty, so setList shows the empty-list
		// message.
		setList();
	}
}
