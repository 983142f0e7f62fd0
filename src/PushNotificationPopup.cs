/*
 * Builds a push-notification settings popup from textured 3D planes: a window, a title, a
 * scrollable list with one on/off toggle per notification kind, and a close button. A static
 * Instantiate puts a new GameObject under a short-menu or title parent, adds this component and
 * calls Init, which turns the size fractions into screen sizes and leaves the object inactive.
 * setActive(true) runs InitView, which packs every image into one atlas shared through
 * baseMaterial and builds the fixed parts under GUI. setInfo must come after that, because it
 * reads titleText; it fills pushKindList and calls setList to build the rows. Drag handlers, the
 * inertia in Update and the tap handler share listParent, listBase, pastY/nowY and the drag
 * limits; Hide tears the view down again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// プッシュ通知ポップアップ表示クラス.
/// </summary>
public class PushNotificationPopup : MonoBehaviour {
	
	/// <summary>
	/// Hidden plane built in InitView from atlas entry 0; InitView then takes its renderer's shared
	/// material as the new baseMaterial.
	/// </summary>
	[SerializeField]
	public GameObject nullpopBG;

    /// <summary>
    /// ポップアップの背景表示用平面郡.
    /// </summary>
    [SerializeField]
	public List<GameObject> popBGs;
	
	/// <summary>
	///  ポップアップの親オブジェクト.
	/// </summary>
	[SerializeField]
	public GameObject parentPopBG;

    /// <summary>
    /// Root of the fixed popup parts (window, scroll background, title, marks, scroll bar, close
    /// button); setActive(false) destroys it, and every child goes with it.
    /// </summary>
    public GameObject GUI
    {
        get;
        private set;
    }
	
	/// <summary>
	///  ポップアップのマテリアル.
	/// </summary>
	[SerializeField]
	public Material matPopBG;

    /// <summary>
    /// リスト表示用平面郡.
    /// </summary>
    [SerializeField]
	public List<GameObject> scrollBGs;

    /// <summary>
	///  リスト表示の背景親オブジェクト.
	/// </summary>
	[SerializeField]
	public GameObject parentScrollBG;

    /// <summary>
	///  リスト表示の背景マテリアル.
	/// </summary>
	[SerializeField]
	public Material matScrollBG;

    /// <summary>
    /// 決定ボタン用平面.
    /// </summary>
    public GameObject endBtn
    {
        get;
        private set;
    }

    //カーテン(backフェードアウト用)
    public GameObject CurtainDefault3D
    {
        get;
        private set;
    }
		
	/// <summary>
	///  選択したショートメニュー画面.
	/// </summary>
	[SerializeField]
	public ShortMenuMain parentShort;
	
	///<summary>
    ///ポップアップのタイトルテキスト用平面.
    /// </summary>
    public GameObject titleBG
    {
        get;
        private set;
    }
	
	/// <summary>
	///  ポップアップのタイトルのテキスト.
	/// </summary>
	public GameObject titleText
    {
        get;
        private set;
    }

    /// <summary>
    /// ポップアップのタイトル表示用平面.
    /// </summary>
    public GameObject titleDeco0
    {
        get;
        private set;
    }

    /// <summary>
    /// ポップアップのタイトル表示用平面.
    /// </summary>
    public GameObject titleDeco1
    {
        get;
        private set;
    }
	
	[SerializeField]
	public TitleBase parentTitle;

	/// <summary>
	///  内容がなかった時のテキスト.
	/// </summary>
	public GameObject nullText
    {
        get;
        private set;
    }
	
	/// <summary>
	///  リスト表示の親オブジェクト.
	/// </summary>
	public GameObject listParent
    {
        get;
        private set;
    }
	
	/// <summary>
	///  リストで表示するベース.
	/// </summary>
	public List<GameObject> listBase
    {
        get;
        private set;
    }
	
	/// <summary>
	///  リストで表示する通知の名前テキスト.
	/// </summary>
	public List<GameObject> listName
    {
        get;
        private set;
    }
	
	/// <summary>
	///  リストで表示するボタン.
	/// </summary>
	public List<GameObject> listBtn
    {
        get;
        private set;
    }
	
    /// <summary>
    /// スクロールバー.
    /// </summary>
    public GameObject scrollBarList
    {
        get;
        private set;
    }

    ///<summary>
    /// スクロールの矢印表示.
    /// </summary>
    public GameObject scrollUpMark
    {
        get;
        private set;
    }

    /// <summary>
    /// Shown when the list goes on below the visible scroll area; setList and the drag code switch
    /// it.
    /// </summary>
    public GameObject scrollDownMark
    {
        get;
        private set;
    }

    ///<summary>
    /// リストをドラッグしているかどうか.
    /// </summary>
    public bool isDraged
    {
        get;
        private set;
    }

    ///<summary>
    /// 移動量Y.
    /// </summary>
    public float moveY
    {
        // Last localPosition.y given to listParent: 0 when clamped at the top, scrollBtmTrans when
        // clamped at the bottom, otherwise the previous value plus the pointer delta.
        get;
        private set;
    }

    ///<summary>
    /// 初期Y.
    /// </summary>
    public float initPosY
    {
        // Set at the end of InitView to -(popBGHeight + screen height) / 2; SetInitPosition uses
        // it. If both heights are 1136, the value is -1136.
        get;
        private set;
    }

    /// <summary>
    /// 初めにタップした位置.
    /// </summary>
    public float initTouchPos = 0.0f;

    /// <summary>
    /// 初めにタップした位置かどうか.
    /// </summary>
    public bool isInitTap = false;
	
	/// <summary>
    /// 以前のY.
    /// </summary>
    public float pastY
    {
        get;
        private set;
    }

    ///<summary>
    /// 今のY
    /// </summary>
    public float nowY
    {
        get;
        private set;
    }

    ///<summary>
    /// ドラッグできる上の判定.
    /// </summary>
    public float dragLmtTop
    {
        // World y of the scroll area's top edge, set in setList; with dragLmtBottom it bounds how
        // far the rows may be moved.
        get;
        private set;
    }

    ///<summary>
    /// ドラッグできる下の判定.
    /// </summary>
    public float dragLmtBottom
    {
        get;
        private set;
    }

    /// <summary>
    /// 浮きの大きさ.
    /// </summary>
    public float impact = 0.0f;

    /// <summary>
    /// 浮きのフラグ.
    /// </summary>
    public bool isImpact = false;

    /// <summary>
    /// How far the row content is taller than the scroll area, never below 0; this is the largest
    /// localPosition.y listParent takes. For example, content 1400 tall in an area 786.8 tall gives
    /// 613.2.
    /// </summary>
    public float scrollBtmTrans = 0.0f;

    /// <summary>
    /// These are fractions of the screen rect until setInit multiplies them in place, after which
    /// they are sizes in screen units; e.g. 0.59859 × 640 ≈ 383.1.
    /// </summary>
    public float popBGWidth = 0.59859f;
    public float popBGHeight = 1f;
    public float scrollBGWidth = 0.57576f;
    public float scrollBGHeight = 0.69258f;

    /// <summary>
    /// Scroll bar position recorded at build time; Update moves the bar down from this y in
    /// proportion to the scroll.
    /// </summary>
    public Vector3 scrollBarInitPos = new Vector3(0,0,0);

	// 作成フラグ.
	public bool initCreateFlag = true;
	
	// テクスチャの画像のアドレス
	public string[] textureImagePaths;
	
	// テクスチャ
	[SerializeField,HideInInspector]
	public Texture2D[] texBase;
	
	/// <summary>
	/// Atlas made by PackTextures in InitView from every loaded image; rectUVs holds each image's
	/// UV rect in the same order as textureImagePaths.
	/// </summary>
	[SerializeField,HideInInspector]
	public Texture2D texMain;
	
	// UV情報
	[SerializeField,HideInInspector]
	public Rect[] rectUVs;
	
	// ベース用マテリアル
	[SerializeField]
	public Material baseMaterial;
	
	// テキスト用マテリアル.
	[SerializeField]
	public Material baseTextMaterial;

	/// <summary>
	/// Push通知リスト.
	/// </summary>
	[SerializeField]
	public List<PushNotificationKind> pushKindList;
	
	/// <summary>
	/// ショートメニューから呼出用のプレハブを作成.
	/// </summary>
	public static PushNotificationPopup Instantiate(ShortMenuMain parent)
    {
		// プレハブを作る
		GameObject g = new GameObject("PushNotificationPopup");
		// Parenting to the menu ties the popup's transform and lifetime to that object.
		g.transform.parent = parent.transform;
		
		// コンポーネントを取り付ける.
		g.AddComponent<PushNotificationPopup>();
		
		// コンポーネントを取得.
		g.GetComponent<PushNotificationPopup>().Init(parent);
		
		// Init has already run by now, so the returned popup is inactive and has no view until
		// setActive(true).
		return g.GetComponent<PushNotificationPopup>();
	}

    /// <summary>
    /// 初期化.
    /// </summary>
	public void Init(ShortMenuMain parent) 
	{
		// Only one of the two parents is set; OnEnd goes back through parentShort when the popup
		// closes.
		parentShort  = parent;
		parentTitle  = null;
		setInit();
	}
	
	/// <summary>
	/// 呼出用のプレハブを作成.
	/// </summary>
	public static PushNotificationPopup Instantiate(TitleBase parent)
	{
		// プレハブを作る
		GameObject g = new GameObject("PushNotificationPopup");
		g.transform.parent = parent.transform;

		// コンポーネントを取り付ける.
		g.AddComponent<PushNotificationPopup>();
		
		// コンポーネントを取得.
		g.GetComponent<PushNotificationPopup>().Init(parent);

		return g.GetComponent<PushNotificationPopup>();
	}
	
    /// <summary>
    /// 初期化.
    /// </summary>
	public void Init(TitleBase parent)
	{
		parentShort  = null;
		parentTitle  = parent;
		setInit();
	}

    /// <summary>
    /// 通知設定ポップアップ画面の初期化.
    /// </summary>
    public  void setInit()
    {
        // Example: a screen rect 640 × 1136 makes the window about 383.1 × 1136 and, below, the
        // scroll area about 368.5 × 786.8.
        popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        scrollBGWidth = scrollBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight = scrollBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
        scrollBGs = new List<GameObject>();
		// Material for the scroll background planes, filled by setOnePlanePopWindow in InitView.
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		listBase = new List<GameObject>();
		listName = new List<GameObject>();
		listBtn = new List<GameObject>();
		
		// Starts empty; setInfo fills it, and setList makes rows only for the kinds in it.
		pushKindList = new List<PushNotificationKind>();
		
		// アクティブを消す
		gameObject.SetActive(false);
    }

    /// <summary>
    /// ポップアップ破棄時に使用したテクスチャなどを削除.
    /// </summary>
    public void OnDestroy()
    {
        // Frees the atlas and both shared materials; the setActive(false) call then also destroys
        // the window parent, its material and the GUI tree.
        Destroy(texMain);
        Destroy(baseMaterial);
		Destroy(baseTextMaterial);
        setActive(false);
    }
	
	/// <summary>
	///  アクティブ状態を更新.
	/// </summary>
	public void setActive(bool isActive)
	{
		// On false the object is hidden first and then the generated atlas, materials and GUI tree
		// are destroyed, so showing it again needs a full rebuild.
		gameObject.SetActive(isActive);
		if(isActive == false) {
			// テクスチャ系を削除
			Destroy(texMain);
	        Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			
			// listParent is not under GUI, so the row planes are not removed by this call.
			Destroy(GUI);
		}
		else {
			// 初期化.
			InitView();
			// Lets Unity free assets left without references by the previous build.
			Resources.UnloadUnusedAssets();
			
			// インディケータを非表示.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

    /// <summary>
    /// 通知設定ポップアップ画面の作成.
    /// </summary>
    public void InitView()
    {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		// One delegate object is passed to every plane; its handlers are set just before the
		// scroll background and the close button are built and cleared afterwards.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 vecZero = new Vector3(0, 0, 0);
		
		// GUI and List both hang from this object, so moving the popup moves both; window and
		// scroll background parents go under GUI.
		GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;
		listParent = new GameObject("List");
		listParent.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = this.GUI.transform;
		parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = this.GUI.transform;
		// 作成フラグ.
		initCreateFlag = false;
		
		// テクスチャの画像のアドレス
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/null",
			"Image/GUI/Parts/parts_020",
			"Image/GUI/Parts/parts_021",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_094",
			"Image/GUI/Parts/parts_083",
			"Image/GUI/Parts/parts_086",
			"Image/GUI/Parts/parts_096_7",
			"Image/GUI/Parts/parts_096_4",
			"Image/GUI/Parts/parts_115",
			"Image/GUI/Button/button_087_0",
			"Image/GUI/Button/button_087_0",
			"Image/GUI/Button/button_088_0",
			"Image/GUI/Button/button_088_0"
		};
		// テクスチャ作成.
		texBase = new Texture2D[textureImagePaths.Length];
		// Resources.Load takes paths relative to a Resources folder and without extension; the
		// result is cast to Texture2D.
		for(int i = 0;i < textureImagePaths.Length;i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// メインテクスチャ作成.
		texMain = new Texture2D(0, 0);
		
		// 一枚の画像にまとめる.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// マテリアル作成.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);
		// 使用したテクスチャを削除.
		for(int i = 0;i < textureImagePaths.Length;i++) {
			// The atlas already holds the pixels, so the source references are dropped before the
			// collection.
			texBase[i] = null;
		}
		// メモリの解放を促す.
		System.GC.Collect();
		
        AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Window background nine-plane of popBGWidth × popBGHeight, built from the window_023
		// entry of the texture data into popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(
            appTextureData.popPath["window_023"],
			appTextureData.popTexture["window_023"],
			popBGWidth,
			popBGHeight,
			15,
			1f,
			popBGs,
			appTextureData.popRcUvs["window_023"],
            parentPopBG,
			appGameData.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			func
			);
        // The window parent sets the depth (z 5) that the other parts are offset from.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));
		
		Rect[] rect;
		int[] txid;
		
		rect = new Rect[1];
		txid = new int[] { 0 };
		// Turns the atlas indexes in txid into their UV rects; the path of the first index goes
		// along with them.
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		nullpopBG = GUI3DTextureBase.Instantiate(
             (int)0,
             new Vector3(0.0f,0.0f,5.0f),
			 rect,
			 textureImagePaths[txid[0]],
			 baseMaterial,
			 appGameData.m_ScaleGUI,
			 func, 
			 GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
             false,
             -1
             );
		nullpopBG.transform.parent = this.GUI.transform;
		
		rect = new Rect[1];
		txid = new int[] { 1 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		// Full-screen curtain from atlas entry 1, scaled by getScreenCurtain, with its renderer
		// disabled and the object inactive; Rise and Hide turn it on and off.
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
             (int)0,
             new Vector3(0.0f,0.0f, 0.0f),
			 rect,
			 textureImagePaths[txid[0]],
			 baseMaterial,
			 appGameData.m_ScaleGUI,
			 func, 
			 GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
             false,
             -1
             );
		// Moves it from z 0 to the window's depth plus 0.00001, so the two planes don't share a
		// depth.
		CurtainDefault3D.transform.Translate(
			0.0f,
			0.0f,
			parentPopBG.transform.position.z + 0.00001f
			);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.renderer.enabled = false;
		CurtainDefault3D.SetActive(false);
		
		// From here on baseMaterial is the material the hidden plane's renderer shares, and the
		// later planes get this material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);
		
        // セットアップ.
        vecZero = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		
		// List drag handlers are set on func while the scroll background is built and cleared
		// right after it.
		func.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		func.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
        func.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
        CommonFunc.Instance().setOnePlanePopWindow(
             appTextureData.scrollPath["parts_052"],
             appTextureData.scrollTexture["parts_052"],
             scrollBGWidth,
             scrollBGHeight,
			 15,
             scrollBGs,
             parentScrollBG,
             appGameData.m_ScaleGUI,
			 matScrollBG,
			 FilterMode.Point,
             true,
             func
             );
		// Starts from the window's bottom-left, then moves to 50% of the width and 54.68% of the
		// height. With the window 383.1 × 1136 that gives (-191.6, -568, 6) + (191.6, 621.2) = (0,
		// 53.2, 6).
		parentScrollBG.transform.position = new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 6.0f);
		float adjustX = popBGWidth * 0.5f;
        float adjustY = popBGHeight * 0.5468f;
		parentScrollBG.transform.Translate(adjustX, adjustY, 0.0f);
		func.onDown = null;
		func.onDrag = null;
        func.onUp = null;
		
		rect = new Rect[1];
		txid = new int[] { 12 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		titleBG = GUI3DTextureBase.Instantiate(
             (int)0,
			 vecZero,
			 rect,
			 textureImagePaths[txid[0]],
			 baseMaterial,
			 appGameData.m_ScaleGUI,
			 func, 
			 GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
             false,
             -1
             );
        titleBG.transform.position = parentPopBG.transform.position;
        // Same pattern as the scroll area, but 94.31% up the window: -568 + 1071.4 = 503.4 above
        // the window centre for a height of 1136.
        titleBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        adjustX = popBGWidth * 0.5f;
        adjustY = popBGHeight * 0.9431f;
        titleBG.transform.Translate(new Vector3(adjustX, adjustY, 0.0f));
        titleBG.transform.parent = this.GUI.transform;
        // Decoration only: the collider is off so it takes no input, and it goes on layer 15 like
        // the other popup parts.
        titleBG.GetComponent<MeshCollider>().enabled = false;
        titleBG.layer = 15;

        // Size 62; the text is wrapped to 95% of the window width before it is built.
        int tmpFontsize = 36 + 26;
        string strDisp = "通知設定";
        strDisp = CommonFunc.Instance().setAutomaticCarrierReturn3D(strDisp, tmpFontsize, (int)(popBGWidth * 0.95f));
        titleText = GUI3DTextBase.Instantiate(
             (int)0,
             strDisp,
             vecZero,
             (TextAnchor)TextAnchor.MiddleCenter,
             (TextAlignment)TextAlignment.Center,
             tmpFontsize,
             Color.black,
             funcText, null);
        titleText.transform.position = titleBG.transform.position;
        titleText.transform.Translate(0.0f,0.0f, -0.0001f);
        titleText.transform.parent = this.GUI.transform;
        titleText.GetComponent<MeshCollider>().enabled = false;
        titleText.layer = 15;

        rect = new Rect[1];
        txid = new int[] { 13 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
        titleDeco0 = GUI3DTextureBase.Instantiate(
             (int)0,
             vecZero,
             rect,
             textureImagePaths[txid[0]],
             baseMaterial,
             appGameData.m_ScaleGUI,
             func,
             GUIDefine.GUIAnchor.MiddleCenter,    // アンカーポイント.
             false,
             -1
             );
        // Both decorations start on the title text; setInfo later moves them to the ends of the
        // rendered text.
        titleDeco0.transform.position = titleText.transform.position;
        titleDeco0.transform.Translate(0.0f, 0.0f, -0.0001f);
        titleDeco0.transform.parent = this.GUI.transform;
        titleDeco0.GetComponent<MeshCollider>().enabled = false;
        titleDeco0.layer = 15;

        rect = new Rect[1];
        txid = new int[] { 13 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
        titleDeco1 = GUI3DTextureBase.Instantiate(
             (int)0,
             vecZero,
             rect,
             textureImagePaths[txid[0]],
             baseMaterial,
             appGameData.m_ScaleGUI,
             func,
             GUIDefine.GUIAnchor.MiddleCenter,    // アンカーポイント.
             false,
             -1
             );
        titleDeco1.transform.position = titleText.transform.position;
        titleDeco1.transform.Translate(0.0f, 0.0f, -0.0001f);
        // A negative x scale mirrors the second decoration; setInfo's positioning relies on this
        // sign.
        titleDeco1.transform.localScale = new Vector3(-titleDeco1.transform.localScale.x, titleDeco1.transform.localScale.y, titleDeco1.transform.localScale.z);
        titleDeco1.transform.parent = this.GUI.transform;
        titleDeco1.GetComponent<MeshCollider>().enabled = false;
        titleDeco1.layer = 15;
		
		rect = new Rect[1];
		txid = new int[] { 3 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		scrollUpMark = GUI3DTextureBase.Instantiate(
             (int)0,
             vecZero,
			 rect,
			 textureImagePaths[txid[0]],
			 baseMaterial,
			 appGameData.m_ScaleGUI,
			 func, 
			 GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
             false,
             -1
             );
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// Sets the mark inside the top edge of the scroll area: half the area height less half the
		// mark height, e.g. 393.4 - 20 = 373.4 for a mark 40 high.
		scrollUpMark.transform.Translate(0, scrollBGHeight / 2f - scrollUpMark.transform.localScale.y / 2f, -0.0001f);
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		scrollUpMark.layer = 15;
		scrollUpMark.transform.parent = this.GUI.transform;
		scrollUpMark.SetActive(false);
		
		rect = new Rect[1];
		txid = new int[] { 4 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		scrollDownMark = GUI3DTextureBase.Instantiate(
            (int)0,
            vecZero,
			rect,
			textureImagePaths[txid[0]],
			baseMaterial,
            appGameData.m_ScaleGUI,
			func,
			GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
            false,
            -1
            );
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// Mirror of the up mark, set inside the bottom edge of the scroll area.
		scrollDownMark.transform.Translate(0, -scrollBGHeight / 2f + scrollDownMark.transform.localScale.y / 2f, -0.0001f);
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		scrollDownMark.layer = 15;
		scrollDownMark.transform.parent = this.GUI.transform;
        scrollDownMark.SetActive(false);
		
		rect = new Rect[1];
		txid = new int[] { 5 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		scrollBarList = GUI3DTextureBase.Instantiate(
            (int)0,
            vecZero,
			rect,
			textureImagePaths[txid[0]],
			baseMaterial,
            appGameData.m_ScaleGUI,
			func,
			GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
            false,
            -1
            );
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// Scroll bar starts at the top-right corner of the scroll area; that spot is saved as
		// scrollBarInitPos for Update.
		scrollBarList.transform.Translate(scrollBGWidth / 2f, scrollBGHeight / 2f, -0.0001f);
		scrollBarList.transform.parent = this.GUI.transform;
        scrollBarList.SetActive(false);
		scrollBarList.GetComponent<MeshCollider>().enabled = false;
		scrollBarList.layer = 15;
        scrollBarInitPos = scrollBarList.transform.position;

        tmpFontsize = 56;
		strDisp = string.Empty;
		// Empty, hidden text object; its shared font material is taken as baseTextMaterial and
		// used for every row label.
		nullText = GUI3DTextBase.Instantiate(
             (int)0,
             strDisp,
             vecZero,
             (TextAnchor)TextAnchor.MiddleCenter,
             (TextAlignment)TextAlignment.Center,
             tmpFontsize,
             Color.black,
             funcText,null);
		nullText.transform.parent = this.GUI.transform;
		nullText.GetComponent<MeshCollider>().enabled = false;
		nullText.layer = 15;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);

		// Button handlers for the close button: press shows frame 1, release or leaving shows
		// frame 0, and a full click runs OnEnd. ChangeEndBtnFunc can replace these later.
		func.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        func.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        func.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		func.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);
		
		// Two atlas rects give the close button a normal frame and a pressed frame for
		// ChangeTexture(0/1).
		rect = new Rect[2];
		txid = new int[] { 6,7 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		endBtn = GUI3DTextureBase.Instantiate(
             (int)0,
             vecZero,
			 rect,
			 textureImagePaths[txid[0]],
			 baseMaterial,
             appGameData.m_ScaleGUI,
			 func,
			 GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
             false,
             -1
             );
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        adjustX = popBGWidth * 0.5f;
        adjustY = popBGHeight * 0.13f;
        // Close button ends up 13% of the window height above the window's bottom edge, centred
        // horizontally.
        endBtn.transform.Translate(new Vector3(adjustX, adjustY, 0.0f));
        endBtn.transform.parent = this.GUI.transform;
        endBtn.layer = 15;

        // 初期Y設定.
        initPosY = -(popBGHeight + appGameData.m_screen_height) / 2.0f;
    }

    /// <summary>
    /// 通知設定ポップアップのリスト作成.
    /// </summary>
    public void setList()
    {
		// インディケータを表示.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> funcText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> func = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 vecZero = new Vector3(0, 0, 0);
		string strDisp;
		float adjustX, adjustY;
		Rect[] rect;
		int[] txid;

		// Counts the rows actually built, so the first found kind gets the first-row layout even
		// when earlier kinds were skipped.
		int btnCount = 0;
		float listMove = 0;
		impact = 0;
		int timerCnt = -1;
		
		// クリア.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listBtn);
		
		// Resets the scroll offset so that new rows are laid out from the unscrolled position and
		// the clamp values start from 0.
		listParent.transform.position = new Vector3(0, 0, 0);
		listParent.transform.localPosition = new Vector3(0, 0, 0);
		
		vecZero = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);

		rect = new Rect[1];
		txid = new int[]{ 8 };
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
		// Hidden header plane as wide as the scroll area, top-aligned to it; it stays in
		// listBase[0], so the drag limits and scroll bar measure the content's top from it.
		GameObject listTmp = GUI3DTextureBase.Instantiate(
             (int)0,
             vecZero,
			 rect,
			 textureImagePaths[txid[0]],
			 baseMaterial,
             appGameData.m_ScaleGUI,
			 func,GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
             false,
             -1
             );
		listTmp.transform.position = parentScrollBG.transform.position;
		listTmp.transform.localScale = new Vector3(scrollBGWidth, listTmp.transform.localScale.y, listTmp.transform.localScale.z);
		listTmp.transform.Translate(0, scrollBGHeight / 2f - listTmp.transform.localScale.y / 2f, -0.0001f);
		listTmp.transform.parent = this.listParent.transform;
		listTmp.SetActive(false);
		listTmp.layer = 15;
		listBase.Add(listTmp);
		
		for(int i = 0;i < pushKindList.Count;i++) {
			// プッシュ通知設定を取得.
			PushNotificationSetting tmp = new PushNotificationSetting();
			// -10 is the marker for "no stored setting found"; kinds are compared as ints against
			// the stored settings.
			tmp.kind = -10;

			foreach(PushNotificationSetting pushSetting in appGameData.m_pushNotificationSettings)
            {
				if((int)pushKindList[i] == pushSetting.kind) {
					tmp = pushSetting;
					break;
				}
			}
			
			// プッシュ通知設定が存在しなかったらスルー.
			if(tmp.kind == -10) {
				// A kind with no stored setting gets no row and does not advance btnCount.
				continue;
			}
			
	        rect = new Rect[1];
			txid = new int[]{ 8 };
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
	        listTmp = GUI3DTextureBase.Instantiate(
                 (int)0,
                 vecZero,
				 rect,
				 textureImagePaths[txid[0]],
				 baseMaterial,
                 appGameData.m_ScaleGUI,
				 func,GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
                 false,
                 -1
                 );
            if(btnCount == 0)
            {
                // First row: 2.5 times the plane's height, top-aligned like the header. If the
                // plane is 40 high the row is 100 high and is shifted up 393.4 - 50 = 343.4.
                listTmp.transform.localScale = new Vector3(scrollBGWidth, listTmp.transform.localScale.y * 2.5f, listTmp.transform.localScale.z);
                listTmp.transform.position = parentScrollBG.transform.position;
                adjustY = scrollBGHeight / 2f - listTmp.transform.localScale.y / 2f;
                listTmp.transform.Translate(0, adjustY, -0.0001f);
            }
            else
            {
                // Later rows copy the previous row's size and sit right under it: shifted by -50 -
                // 50 = -100 for rows 100 high.
                listTmp.transform.localScale = listBase[listBase.Count - 1].transform.localScale;
                listTmp.transform.position = listBase[listBase.Count - 1].transform.position;
                adjustY = -listBase[listBase.Count - 1].transform.localScale.y / 2f - listTmp.transform.localScale.y / 2f;
                listTmp.transform.Translate(0, adjustY, 0.0f);
            }
            listTmp.layer = 15;
            listTmp.transform.parent = this.listParent.transform;
            listBase.Add(listTmp);
            listTmp.GetComponent<MeshCollider>().enabled = false;

            // Tints the row plane almost fully transparent (alpha 0.05) through the renderer's own
            // material.
            listTmp.renderer.material.color = new Color(1,1,1,0.05f);
			
			int tmpFontsize = 36 + 16;
			strDisp = string.Empty;
			
			// Kinds not listed here keep an empty label.
			switch((PushNotificationKind)tmp.kind) {
			case PushNotificationKind.Present:
				strDisp = "プレゼントされた";
				break;
			case PushNotificationKind.Propose:
				strDisp = "プロポーズされた";
				break;
			case PushNotificationKind.Proposal_Accept:
				strDisp = "プロポーズOKをもらった";
				break;
			case PushNotificationKind.Divorce:
				strDisp = "離婚された";
				break;
			case PushNotificationKind.Friend_Propose:
				strDisp = "友達がプロポーズされた";
				break;
			case PushNotificationKind.Friend_Marriage:
				strDisp = "友達が結婚した";
				break;
			case PushNotificationKind.Board_Write:
				strDisp = "掲示板に書き込みがあった";
				break;
			case PushNotificationKind.Board_Reply_Owner:
				strDisp = "掲示板に返信があった";
				break;
			case PushNotificationKind.Board_Reply_Target:
				strDisp = "他人掲示板に返信があった";
				break;
			case PushNotificationKind.Couple_Chat_Write:
				strDisp = "チャットに書き込みがあった";
				break;
			case PushNotificationKind.Profile_Avatar_Good:
				strDisp = "アバターグッドされた";
				break;
			case PushNotificationKind.Vote_Ranking_Yale:
				strDisp = "エールを送られた";
				break;
			case PushNotificationKind.Friend_Request:
				strDisp = "友達申請された";
				break;
			case PushNotificationKind.Avacon_Entry:
				strDisp = "友達がファッションランキングに参加した";
				break;
			}
			listTmp = GUI3DTextBase.Instantiate(
                 (int)0,
                 strDisp,
                 vecZero,
                 (TextAnchor)TextAnchor.MiddleLeft,
                 (TextAlignment)TextAlignment.Left,
                 tmpFontsize,
                 Color.black,
                 funcText, baseTextMaterial);
			listTmp.transform.position = listBase[listBase.Count - 1].transform.position;
			// Label begins 4% of the width in from the area's left edge: -184.2 + 14.7 = -169.5
			// for a width of 368.5.
			adjustX = -scrollBGWidth / 2f + scrollBGWidth * 0.04f;
			listTmp.transform.Translate(adjustX, 0.0f, -0.0001f);
			listTmp.layer = 15;
			listTmp.transform.parent = this.listParent.transform;
			listName.Add(listTmp);
			
			// The toggle gets the list handlers, so dragging on it scrolls and a tap on it calls
			// OnListTap.
			func.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
			func.onDrag = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
            func.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
            func.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnListTap);
			
			rect = new Rect[2];
			// A flag of 1 means on; any other value shows the off pair.
			if(tmp.flag == 1) {
				// オン.
				txid = new int[] { 14,15 };
			}
			else {
				// オフ.
				txid = new int[] { 16,17 };
			}
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
			listTmp = GUI3DTextureBase.Instantiate(
                 (int)tmp.kind,
				 vecZero,
				 rect,
				 textureImagePaths[txid[0]],
				 baseMaterial,
                 appGameData.m_ScaleGUI,
				 func,
				 GUIDefine.GUIAnchor.MiddleCenter,	// アンカーポイント.
                 false,
                 -1
                 );
			listTmp.transform.position = listBase[listBase.Count - 1].transform.position;
			// Toggle centred 90% of the way across: -184.2 + 331.6 = 147.4 for a width of 368.5.
			adjustX = -scrollBGWidth / 2f + scrollBGWidth * 0.9f;
			listTmp.transform.Translate(adjustX, 0.0f, -0.0001f);
			listTmp.layer = 15;
			listTmp.transform.parent = this.listParent.transform;
			listBtn.Add(listTmp);
			
			// Cleared so the next row's base plane and label are built with no handlers set on
			// func.
			func.onDown = null;
			func.onDrag = null;
            func.onUp = null;
			func.onUpAsButton = null;
			
			btnCount++;
		}
        // スクロールの設定.
        if (listBase[listBase.Count - 1].GetComponent<GUI3DTextureBase>() != null)
        {
            listMove = listBase[listBase.Count - 1].transform.localScale.y / 2f;
        }
        else
        {
            listMove = listBase[listBase.Count - 1].renderer.bounds.size.y;
        }
        // Scroll area edges in world y; e.g. a centre of 53.2 and a height of 786.8 give 446.6 and
        // -340.2.
        dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2f;
        dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2f;
        scrollBtmTrans = 0.0f;
        if(listBase.Count > 0)
        {
            float tmpUpPos = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
            float tmpBtmPos = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
            // Content height (header top to last row bottom) less the area height. 14 rows of 100
            // give 1400 - 786.8 = 613.2; 6 rows give a negative value, clamped to 0.
            scrollBtmTrans = Math.Abs(tmpUpPos - tmpBtmPos) - scrollBGHeight;
            if(scrollBtmTrans < 0.0f) {
                scrollBtmTrans = 0.0f;
            }
        }
		
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0) {
			// The down mark shows only when the last row's bottom reaches more than 10% of the
			// area height (78.7 for 786.8) below the area's bottom edge.
			if(dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2f + scrollBGHeight*0.1f) {
				scrollDownMark.SetActive(false);
			}
			else {
				scrollDownMark.SetActive(true);
			}
		}
		else {
			scrollDownMark.SetActive(false);
		}

        scrollBarList.SetActive(false);
        if (listBase.Count > 0)
        {
            // The scroll bar shows as soon as any content lies below the area's bottom edge.
            if (dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2f)
            {
                scrollBarList.SetActive(true);
            }
        }

        //　不要なテクスチャを削除.
        System.GC.Collect();

        Resources.UnloadUnusedAssets();
		
		// インディケータを非表示.
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Clears the loading mask that was set elsewhere before the list was built.
		AppManager.GetAppManager().loadMaskActive(false);
    }
	
	/// <summary>
	/// データ情報のセット.
	/// </summary>
	public void setInfo()
	{
		// The add order sets the row order on screen; the two reply kinds come last.
		pushKindList.Clear();
		pushKindList.Add(PushNotificationKind.Present);
		pushKindList.Add(PushNotificationKind.Propose);
		pushKindList.Add(PushNotificationKind.Proposal_Accept);
		pushKindList.Add(PushNotificationKind.Divorce);
		
		pushKindList.Add(PushNotificationKind.Friend_Propose);
		pushKindList.Add(PushNotificationKind.Friend_Marriage);

        pushKindList.Add(PushNotificationKind.Board_Write);
		pushKindList.Add(PushNotificationKind.Couple_Chat_Write);
		pushKindList.Add(PushNotificationKind.Profile_Avatar_Good);
		pushKindList.Add(PushNotificationKind.Vote_Ranking_Yale);
		
		pushKindList.Add(PushNotificationKind.Friend_Request);
		pushKindList.Add(PushNotificationKind.Avacon_Entry);

        pushKindList.Add(PushNotificationKind.Board_Reply_Owner);
        pushKindList.Add(PushNotificationKind.Board_Reply_Target);

        // titleDeco0's centre goes half its width left of the text's left bound, so its right edge
        // meets the text. titleDeco1 has a negative x scale, so subtracting half of it puts its
        // centre half a width past the text's right bound.
        float X = titleText.renderer.bounds.min.x - titleDeco0.transform.localScale.x / 2.0f;
        titleDeco0.transform.position = new Vector3(X, titleDeco0.transform.position.y, titleDeco0.transform.position.z);
        X = titleText.renderer.bounds.max.x - titleDeco1.transform.localScale.x / 2.0f;
        titleDeco1.transform.position = new Vector3(X, titleDeco1.transform.position.y, titleDeco1.transform.position.z);

		// Rows are built only after pushKindList has been filled.
		setList();
	}

    /// <summary>
    /// 通知設定ポップアップを閉じる.
    /// </summary>
    public void OnEnd(GUI3DTextureBase gui)
    {
        // 効果音.
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        CommonFunc.Instance().debugLog("OnEnd");

        // Puts the button back to its normal frame before the popup is torn down.
        gui.ChangeTexture(0);
        AppGameData appGameData = AppFunc.Instance().getGameData();
        Hide();
		// Shows the short menu's settings object again on close.
		parentShort.shortMenuSetting.gameObject.SetActive(true);
    }
	
	/// <summary>
	/// 決定ボタンの処理を変更.
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// Lets the caller swap the close button's handlers after the view has been built.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

    /// <summary>
    /// Button.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Frame 1 is the pressed image of the two rects the button was given.
        gui.ChangeTexture(1);
    }

    /// <summary>
    /// Button Up.
    /// </summary>
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Button Exit.
    /// </summary>
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// 開く.
    /// </summary>
    public void Rise()
    {
		// CurtainDefault3D exists only after InitView, so setActive(true) has to come before Rise.
		CurtainDefault3D.SetActive(true);
		gameObject.SetActive(true);
		AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
    public void Hide()
    {
		CurtainDefault3D.SetActive(false);
		// Destroys the GUI tree and atlas; reopening needs setActive(true) again.
		setActive(false);
        gameObject.SetActive(false);
    }

    ///<summary>
    /// 初期Y.
    /// </summary>
    public void SetInitPosition()
    {
        // Translate adds to the current position, so each call moves the popup another initPosY.
        gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }
	
    /// <summary>
    /// touch on bgList.
    /// </summary>
    public void OnListDown(GUI3DTextureBase gui)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        // Records the press y in screen pixels as the start of both the drag delta and the
        // dead-zone check, and stops any inertia still running.
        pastY = Input.mousePosition.y;
        isDraged = false;
        initTouchPos = Input.mousePosition.y;
        isInitTap = true;
        impact = 0.0f;
        isImpact = false;
        gui.ChangeTexture(1);
    }
	
    /// <summary>
    /// Up bgList.
    /// </summary>
    public void OnListUp(GUI3DTextureBase gui)
    {
		// 浮きをON.
        isImpact = true;
		gui.ChangeTexture(0);
    }

    /// <summary>
    /// Tap bgList.
    /// </summary>
    public void OnListTap(GUI3DTextureBase gui)
    {
        // Taps that OnListDrag counted as drags do nothing.
        if (isDraged == false)
        {
            AppGameData appGameData = AppFunc.Instance().getGameData();
            // Turns mouse y into centre-based units by subtracting half the screen height and
            // ignores taps outside the visible area; with a screen height of 1136, y 900 becomes
            // 332, which is inside -340.2..446.6.
            if ((parentScrollBG.transform.position.y - scrollBGHeight / 2f) > (Input.mousePosition.y - appGameData.m_screen_height / 2f)
                || (parentScrollBG.transform.position.y + scrollBGHeight / 2f) < (Input.mousePosition.y - appGameData.m_screen_height / 2f))
            {
                return;
            }
            // Also ignored if the pointer moved more than a tenth of the screen height (113.6 for
            // 1136) since the press.
            if (Math.Abs(initTouchPos - Input.mousePosition.y) > appGameData.m_screen_height / 10f)
            {
                return;
            }

            gui.ChangeTexture(0);
            impact = 0.0f;
            // 効果音.
            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            PushNotificationSetting setting = new PushNotificationSetting();
            setting.kind = -10;

            // プッシュ通知.
            foreach (PushNotificationSetting pushSetting in appGameData.m_pushNotificationSettings)
            {
                if (gui.id == pushSetting.kind)
                {
                    setting = pushSetting;
                    break;
                }
            }

            // プッシュ通知設定が存在しなかったらスルー.
            if (setting.kind == -10)
            {
                return;
            }

            // 値を反転.
            bool tmp = (setting.flag == 1) ? false : true;

            // 反映
            ConfigFileSetting.changePushNoticationSetting(appGameData.m_pushNotificationSettings, (PushNotificationKind)gui.id, tmp);

            // 保存.
            ConfigFileSetting.savePushNoticationSetting(appGameData.m_pushNotificationSettings);
			
			Rect[] rect;
			int[] txid;
			
			// Finds the toggle with the same kind id and swaps its two atlas rects to the new
			// state, showing the normal frame.
			for(int i = 0;i < listBtn.Count;i++) {
				int id = listBtn[i].GetComponent<GUI3DTextureBase>().id;
				if(id == gui.id) {
					rect = new Rect[2];
					if(tmp) {
						// オン.
						txid = new int[] { 14,15 };
					}
					else {
						// オフ.
						txid = new int[] { 16,17 };
					}
					rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, txid);
					listBtn[i].GetComponent<GUI3DTextureBase>().ChangeTextureRects(rect);
					listBtn[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
					break;
				}
			}
        }
	}
	
    /// <summary>
    /// Drag OnListButton.
    /// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        nowY = Input.mousePosition.y;
        float tmpUpPos = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
        float tmpBtmPos = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;

        // Delta is nowY - pastY. If the content's top would drop below the area top it snaps to 0;
        // if its bottom would rise above the area bottom it snaps to scrollBtmTrans; otherwise the
        // delta is added, e.g. 100 + 30 = 130.
        if (dragLmtTop > (tmpUpPos + (nowY - pastY))
            || dragLmtBottom < (tmpBtmPos + (nowY - pastY)))
        {
            if (dragLmtTop > (tmpUpPos + (nowY - pastY)))
            {
                moveY = 0.0f;
            }
            else
            {
                moveY = scrollBtmTrans;
            }
        }
        else
        {
            moveY = listParent.transform.localPosition.y + (nowY - pastY);
            isDraged = true;
        }
        listParent.transform.localPosition = new Vector3(
            listParent.transform.localPosition.x,
            moveY
            , listParent.transform.localPosition.z);
        // Replaces the flag set above: any pointer movement this frame counts as a drag.
        isDraged = (pastY != nowY);
        // Dead zone: until the pointer has moved 10 pixels from the press it never counts as a
        // drag, and once past that the check is turned off for the rest of this touch.
        if(isInitTap == true) {
            float stf;
            if(initTouchPos > nowY) {
                stf = initTouchPos - nowY;
            }
            else {
                stf = nowY - initTouchPos;
            }
            if(stf < 10.0f) {
                isDraged = false;
            }
            else {
                isInitTap = false;
            }
        }
		
        // 浮きの大きさを設定.
        impact = (nowY - pastY);
		
        // The edges are pulled in by 10% of the area height, so the arrows change only when the
        // content overhangs by more than that.
        tmpUpPos = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - scrollBGHeight * 0.1f;
        tmpBtmPos = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + scrollBGHeight * 0.1f;
        if (dragLmtTop < tmpUpPos || dragLmtBottom > tmpBtmPos)
        {
            if (dragLmtTop > (tmpUpPos + (nowY - pastY)))
            {
                scrollUpMark.SetActive(false);
            }
            else
            {
                scrollUpMark.SetActive(true);
            }
            if (dragLmtBottom <= (tmpBtmPos + (nowY - pastY)))
            {
                scrollDownMark.SetActive(false);
            }
            else
            {
                scrollDownMark.SetActive(true);
            }
        }

        // ポインターの位置.
        pastY = nowY;
    }
	
	/// <summary>
	/// Runs inertia with the same clamping as OnListDrag, then keeps the scroll bar in step with
	/// listParent every frame.
	/// </summary>
	void Update()
    {
        // 浮き処理.
        // 浮きがかかっている場合.
        if (isImpact == true)
        {
            AppGameData appGameData = AppFunc.Instance().getGameData();
            float tmpUpPos = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
            float tmpBtmPos = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;

            if (dragLmtTop > (tmpUpPos + impact)
                || dragLmtBottom < (tmpBtmPos + impact))
            {
                if (dragLmtTop > (tmpUpPos + impact))
                {
                    moveY = 0.0f;
                }
                else
                {
                    moveY = scrollBtmTrans;
                }
            }
            else
            {
                moveY = listParent.transform.localPosition.y + impact;
                isDraged = true;
            }
            listParent.transform.localPosition = new Vector3(
                listParent.transform.localPosition.x,
                moveY
                , listParent.transform.localPosition.z);
            // Uses the positions from the last drag event, not impact.
            isDraged = (pastY != nowY);

            tmpUpPos = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - scrollBGHeight * 0.1f;
            tmpBtmPos = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + scrollBGHeight * 0.1f;

            if (dragLmtTop < tmpUpPos || dragLmtBottom > tmpBtmPos)
            {
                // The arrow tests use the last drag delta rather than impact.
                if (dragLmtTop > (tmpUpPos + (nowY - pastY)))
                {
                    scrollUpMark.SetActive(false);
                }
                else
                {
                    scrollUpMark.SetActive(true);
                }
                if (dragLmtBottom <= (tmpBtmPos + (nowY - pastY)))
                {
                    scrollDownMark.SetActive(false);
                }
                else
                {
                    scrollDownMark.SetActive(true);
                }
            }

            // 浮きの大きさを変更する.
            if (impact > 0.0f)
            {
                // Impact moves toward zero by m_ScaleGUI per frame and stops once it crosses; 12
                // with a scale of 2 goes 10, 8, … 0 and ends after 6 frames. An impact of exactly
                // 0 takes the else branch and stops after one frame.
                impact -= 1.0f * appGameData.m_ScaleGUI;
                if (impact <= 0.0f)
                {
                    isImpact = false;
                }
            }
            else
            {
                impact += 1.0f * appGameData.m_ScaleGUI;
                if (impact >= 0.0f)
                {
                    isImpact = false;
                }
            }
        }

        float scrollPosY = 0.0f;
        float listTopY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
        float listBtmY = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
        // Only the overhang of the content can be scrolled, so the bar moves only when that is
        // positive.
        float listHeight = listTopY - listBtmY - scrollBGHeight;
        if (listHeight > 0.0f)
        {
            float nowLP = listParent.transform.position.y;
            // Maps listParent's y to a share of the area height: overhang 613.2 and y 306.6 give
            // 786.8 × 0.5 = 393.4 below the start.
            scrollPosY = scrollBGHeight * nowLP / listHeight;
        }
        scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollPosY, scrollBarList.transform.position.z);
    }
}
