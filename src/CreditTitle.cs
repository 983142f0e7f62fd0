/*
 * Builds and runs a scrollable staff-credits popup that hangs under either a ShortMenuMain or a
 * TitleBase parent. The calls must run in order: Instantiate, then Init and setInit, which scale
 * sizes to the screen and hide the object; setActive(true) runs InitView to pack textures and
 * create the window, arrows, scroll bar and end button; Rise fills staffList in setStaff and lays
 * out the list in setList. OnListDown, OnListDrag and OnListUp move listParent within dragLmtTop
 * and dragLmtBottom. Update carries on the inertia and moves the scroll bar each frame. Hide, or
 * setActive(false), destroys the built GUI and the packed resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// スタッフロール
/// </summary>
public class CreditTitle : MonoBehaviour
{
	//=================================popのシンプルGUI各ゲームオブジェクト=================================//
	public GameObject GUI{ get; private set; }
	public GameObject endBtn{ get; private set; }
	public GameObject title{ get; private set; }
	/// <summary>
	/// Hidden placeholder image, kept only so InitView can read the shared material that the packed
	/// atlas ends up in.
	/// </summary>
	public GameObject nullpopBG;
	public GameObject nullText{ get; private set; }
	/// <summary>
	/// Pieces produced by setNinePlanePopWindow for the popup frame. The list is created in setInit
	/// and filled in InitView.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Begins as a fraction of the screen and becomes a world size once setInit multiplies it by
	/// m_screenRect. A second setInit call would multiply it again.
	/// </summary>
	public float popBGWidth = 0.59859f;
	public float popBGHeight = 1f;
	//=================================スクロールバー各ゲームオブジェクト=================================//
	public List<GameObject> scrollBGs;
	public GameObject parentScrollBG;
	public GameObject listParent{ get; private set; }
	
	public Material matScrollBG;
	/// <summary>
	/// Every laid-out list item, top to bottom, under listParent. setList makes the first and last
	/// entries hidden spacer images, and the drag, inertia and scroll-bar code reads the list's top
	/// and bottom edges from these two.
	/// </summary>
	public List<GameObject> listBase{ get; private set; }
	public List<GameObject> listName{ get; private set; }
	public List<GameObject> listJob{ get; private set; }
	public List<GameObject> listImg{ get; private set; }
	
	public GameObject scrollBarList{ get; private set; }
	
	public float scrollBGWidth = 0.57576f;
	public float scrollBGHeight = 0.69258f;
	public GameObject scrollUpMark{ get; private set; }
	public GameObject scrollDownMark{ get; private set; }
	/// <summary>
	/// True on a frame where the list moved. It is forced false while a touch stays within 10 units
	/// of where it began, so a tap is not taken for a drag.
	/// </summary>
	public bool isDraged{ get; private set; }
	/// <summary>
	/// Local y given to listParent on the last drag or inertia step. It stays between 0 (list top
	/// at the window top) and scrollBtmTrans (list bottom at the window bottom).
	/// </summary>
	public float moveY{ get; private set; }

	/// <summary>
	/// Set false once InitView has built the view.
	/// </summary>
	public bool initCreateFlag = true;
	
	//===今ドラッグしているリストの現在位置・ドラッグ開始時点でのリスト位置・ドラッグ終了時点でのリスト位置===//
	public float initPosY{ get; private set; }
	/// <summary>
	/// Pointer y from the previous drag frame. nowY minus pastY is the per-frame drag delta.
	/// </summary>
	public float pastY{ get; private set; }
	//===========================現在のドラッグ可能最大値・最小値===========================//
	public float dragLmtTop{ get; private set; }
	/// <summary>
	/// World y of the scroll window's top and bottom edges, set in setList. The list may not be
	/// dragged past them.
	/// </summary>
	public float dragLmtBottom{ get; private set; }

	public ShortMenuMain parentShort;
	public TitleBase parentTitle;
	/// <summary>
	/// Pointer y in the current drag frame.
	/// </summary>
	public float nowY{ get; private set; }

	/// <summary>
	/// Dimmed full-screen backdrop that Rise shows and Hide hides.
	/// </summary>
	public GameObject CurtainDefault3D{ get; private set; }

	/// <summary>
	/// Pointer y at touch-down. OnListDrag measures from it to tell a tap from a scroll.
	/// </summary>
	public float initTouchPos = 0; //ページロード時、スクロールバーがタッチされているかどうか判定する初期位置
	public bool isInitTap = false; //初期位置がたっぷ判定かどうか
	public float impact = 0; //慣性
	public bool isImpact = false; //慣性中判定

	/// <summary>
	/// How far listParent can move up before the last item's bottom reaches the window bottom: list
	/// height minus window height, clamped at 0.
	/// </summary>
	public float scrollBtmTrans = 0.0f;  //スクロールの限界値
	/// <summary>
	/// World position of the scroll bar when the list is unscrolled. Update offsets the bar's y
	/// from this.
	/// </summary>
	public Vector3 scrollBarInitPos; //スクロールバーの初期位置


	/// <summary>
	/// Resources paths packed into one atlas. The same index selects the path here and the UV rect
	/// in rectUVs, so entries must keep their positions.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain; //パックしたテクスチャを入れる
	/// <summary>
	/// UV rects that PackTextures returns, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial; //マテリアル
	public Material baseTextMaterial; //テキスト用のマテリアル
	
	/// <summary>
	/// Credit entries from setStaff, in display order. setList walks them to build the list.
	/// </summary>
	public List<StaffInfo> staffList;

	/// <summary>
	/// One credit row: a job heading, a staff name, their font sizes, and an optional image index.
	/// </summary>
	public class StaffInfo
	{
		/// <summary>
		/// Group key. setList writes a job heading only when this value differs from the previous
		/// entry's, so consecutive entries with equal values share one heading.
		/// </summary>
		public int jobState;

		public string jobName;

		public string staffName;

		public int jobFontSize;

		public int staffFontSize;

		/// <summary>
		/// Index into textureImagePaths and rectUVs for an image row. -1, the default, means the
		/// row is text.
		/// </summary>
		public int imgNo;

		/// <summary>
		/// Fills every field. Leaving imgNo out makes the row text-only.
		/// </summary>
		public void setData (int jobState, string jobName, string staffName, int jobFontSize, int staffFontSize, int imgNo = (-1))
		{
			this.jobState = jobState;

			this.jobName = jobName;

			this.staffName = staffName;

			this.jobFontSize = jobFontSize;

			this.staffFontSize = staffFontSize;

			this.imgNo = imgNo;
		}


	}






	/// <summary>
	///スタッフカードの生成処理(From:ShortMenuMain)
	/// </summary>
	public static CreditTitle Instantiate(ShortMenuMain parent)
	{
		// Creates a new GameObject under the menu, adds this component, and runs Init on it. The
		// component returned is the same one that was initialised.
		GameObject creditTitleCard = new GameObject("CreditTitle");
		creditTitleCard.transform.parent = parent.transform;
		
		creditTitleCard.AddComponent<CreditTitle>();
		creditTitleCard.GetComponent<CreditTitle>().Init(parent);
		
		return creditTitleCard.GetComponent<CreditTitle>();
	}
	/// <summary>
	/// Records the menu as the only parent reference, then runs the shared setup.
	/// </summary>
	public void Init(ShortMenuMain parent)
	{
		parentShort = parent;
		parentTitle = null;
		
		setInit();
	}
	
	/// <summary>
	///スタッフカードの生成処理(From:TitleBase)
	/// </summary>
	public static CreditTitle Instantiate(TitleBase parent)
	{
		// Same as the ShortMenuMain overload, but the object is parented to the title screen.
		GameObject creditTitleCard = new GameObject("CreditTitle");
		creditTitleCard.transform.parent = parent.transform;
		
		creditTitleCard.AddComponent<CreditTitle>();
		creditTitleCard.GetComponent<CreditTitle>().Init(parent);
		
		return creditTitleCard.GetComponent<CreditTitle>();
	}
	/// <summary>
	/// Records the title screen as the only parent reference, then runs the shared setup.
	/// </summary>
	public void Init(TitleBase parent)
	{
		parentShort = null;
		parentTitle = parent;
		
		setInit();
	}
	
	/// <summary>
	/// Allocates the lists and turns the size fractions into world sizes. It ends by deactivating
	/// the object, so nothing shows and Update does not run until Rise activates it.
	/// setActive(true) must still build the view before Rise.
	/// </summary>
	public void setInit()
	{
		//=================================popのシンプルGUI各ゲームオブジェクト=================================//
		//基準を置くgameObjectより、16:9の枠に収めるためのもの
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		//=================================スクロールバー各ゲームオブジェクト=================================//
		//幅と高さをかけた値を、スクロールバーのサイズとする
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs = new List<GameObject>();
		// The scroll window's material, passed later to setOnePlanePopWindow in InitView.
		matScrollBG = CommonFunc.Instance().createMaterial();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		listBase = new List<GameObject>();
		listName = new List<GameObject>();
		listJob = new List<GameObject>();
		listImg = new List<GameObject>();
		
		staffList = new List<StaffInfo> ();
		
		//起動時はオブジェクト非表示状態
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public void OnDestroy()
	{
		// Frees the packed atlas and the two materials. It then calls setActive(false) to
		// deactivate the object and destroy the popup frame and GUI hierarchy.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// The single switch between building and tearing down. false destroys the atlas, materials,
	/// popup frame and GUI tree; true rebuilds all of them through InitView. A shown-hidden-shown
	/// cycle therefore needs setActive(true) again before Rise.
	/// </summary>
	public void setActive(bool isActive)
	{
		//アクティブ設定
		gameObject.SetActive(isActive);
	

		//破棄
		if(!isActive) {
			// The GUI root holds the frame, scroll window, arrows, bar and end button, so
			// destroying it removes them all.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
		}
		else {
			// Builds every view object. After it, memory is collected and the loading indicator is
			// turned off.
			InitView();
			//メモリ解放
			GC.Collect();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// 見やすいようにメンバメソッド分割し、見通し良くする
	/// </summary>
	public void InitView()
	{
		// Creates the fixed parts of the popup in this order: a container hierarchy, a packed
		// atlas and its material, the nine-slice frame, backdrop images, the scroll window with
		// list handlers, the title, the arrows, the scroll bar, a text template and the end
		// button. Positions use the world sizes from setInit and z offsets of about 0.0001 so that
		// items draw in front of the frame.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0, 0, 0);
		
		// オブジェクトの作成
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		// リストのparentオブジェクト
		listParent = new GameObject("List");
		listParent.transform.parent = transform;
		
		//=================================popのシンプルGUI各ゲームオブジェクト=================================//
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		//=================================スクロールバー各ゲームオブジェクト=================================//
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		// Marks the view as built.
		initCreateFlag = false;

		//-----スプライトのコマンド生成中に使用------
		
		//パックしたいテクスチャを登録
		textureImagePaths = new string[] { 
			"Image/null",                  // 0
			"Image/black_alpha",           // 1
			"Image/null",                  // 2
			"Image/GUI/Parts/parts_020",   // 3: クレジットウィンドウ上部マーク
			"Image/GUI/Parts/parts_021",   // 4: クレジットウィンドウ下部マーク
			"Image/GUI/Item/scrollMark",   // 5: スクロールバー
			"Image/GUI/Button/button_193_0",// 6： 戻るボタン
			"Image/GUI/Button/button_193_1",// 7： 戻るボタン
			"Image/GUI/Parts/parts_094",   // 8： スクロールウィンドウ
			"Image/GUI/Parts/parts_083",   // 9
			"Image/GUI/Parts/parts_086",   // 10
			"Image/GUI/Parts/parts_096_7", // 11：スタッフロールのてろっぷ
		};
		
		// テクスチャを配列に登録
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads each path by index. The path array and the loaded array stay aligned so
		// PackTextures keeps the same order.
		for(int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// TexturePacker を行う
		texMain = new Texture2D(0,0);
		// Packs everything into one atlas with 1 pixel of padding and a maximum size of 4096. Each
		// returned rect sits at the same index as its source texture.
		rectUVs = texMain.PackTextures(texBase, 1,4096,false);
		
		// マテリアルを作成し、パックしたテクスチャを登録する
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// Every image below shares this one material and atlas, and selects its region through
		// rectUVs.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);
		
		// 参照を切る
		for(int i=0; i<textureImagePaths.Length; i++) {
			// Drops references to the source textures once packed, since only texMain is needed
			// from here on.
			texBase[i] = null;
		}
		
		// メモリを解放を促す
		System.GC.Collect();
		
		//テクスチャクラス取得
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		//=================================popのシンプルGUI各ゲームオブジェクト=================================//
		matPopBG = CommonFunc.Instance().createMaterial();
		
		//画像読み込み
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_023"],
		                                                 textureData.popTexture["window_023"],
		                                                 popBGWidth,popBGHeight,15,1.0f,popBGs,
		                                                 textureData.popRcUvs["window_023"],
		                                                 parentPopBG,
		                                                 gameData.m_ScaleGUI,
		                                                 matPopBG, FilterMode.Bilinear, false, 
		                                                 onMouseTexture);
		//ポップのシンプルGUIを3D空間に映すための処理
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f/2f,1/2f,5f));
		
		
		// rcs and array2 are reused for every image. array2 holds atlas indices, and
		// getGUI3DRectArray turns them into UV rects.
		Rect[] rcs = new Rect[1];
		int[] array2 = new int[1];
		//画像読み込み: nullBG 空白の背景
		rcs = new Rect[1];
		array2 = new int[1] {0};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		// Index 0 image, used as a hidden placeholder. Its renderer supplies the shared material
		// read back further down.
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5f), rcs,
		                                           textureImagePaths[array2[0]],
		                                           baseMaterial,
		                                           gameData.m_ScaleGUI,
		                                           onMouseTexture,
		                                           GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		//画像読み込み: curtain_default やや薄めの背景
		rcs = new Rect[1];
		array2 = new int[1] {1};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), rcs,
		                                           textureImagePaths[array2[0]],
		                                           baseMaterial,
		                                           gameData.m_ScaleGUI,
		                                           onMouseTexture,
		                                           GUIDefine.GUIAnchor.MiddleCenter);
		// Pushes the backdrop 0.00001 past the frame's z so the frame draws in front of it.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z+0.00001f);
		// Stretches the backdrop to the screen size that getScreenCurtain returns.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.renderer.enabled = false;
		CurtainDefault3D.SetActive(false);

		// Replaces baseMaterial with the material the placeholder actually renders with. All later
		// images and setList use this one.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		//-----スクロールバーの設定ウィンドウ------
		pos = new Vector3(0,0, parentPopBG.transform.position.z-0.0001f);
		
		//コマンドの作成
		onMouseTexture.onDown = OnListDown;
		// The handlers are set just before the scroll window is created, so touches on it start,
		// continue and end list dragging. They are cleared again once the title has been created.
		onMouseTexture.onDrag = OnListDrag;
		onMouseTexture.onUp = OnListUp;
		// Single-plane scroll window, sized to scrollBGWidth by scrollBGHeight, which stores its
		// pieces in scrollBGs.
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_052"], 
		                                                textureData.scrollTexture["parts_052"],
		                                                scrollBGWidth,scrollBGHeight,15, scrollBGs,
		                                                parentScrollBG,
		                                                gameData.m_ScaleGUI,
		                                                matScrollBG, FilterMode.Point, true, onMouseTexture);
		
		//スクロールウインドウの生成
		parentScrollBG.transform.position = new Vector3(-popBGWidth/2.0f , -popBGHeight/2.0f, 6f);
		//原点を中心にすることで、奥行きを1にする
		float trans_x = popBGWidth*1.0f/2.0f;
		// Moves the window from the frame's bottom-left corner to the horizontal centre and 54.68%
		// of the frame's height. With popBGHeight 1000, for example, its centre lands 546.8 above
		// the frame's bottom edge.
		float trans_y = popBGHeight*0.5468f;
		parentScrollBG.transform.Translate(trans_x, trans_y, 0); 
		
		
		// スクロールのタイトル
		rcs = new Rect[1];
		array2 = new int[1] {11};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		// Title strip, placed on the frame and then raised so its top edge meets the frame's top
		// edge.
		title = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                           textureImagePaths[array2[0]],
		                                           baseMaterial,
		                                           gameData.m_ScaleGUI,
		                                           onMouseTexture,
		                                           GUIDefine.GUIAnchor.MiddleCenter);
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate(0, popBGHeight/2-title.transform.localScale.y/2, -0.0001f);
		title.layer = 15;
		title.transform.parent = GUI.transform;
		
		
		// Clears the list handlers before the arrow marks and scroll bar are created.
		onMouseTexture.onDown = null;
		onMouseTexture.onDrag = null;
		onMouseTexture.onUp = null;
		
		//オブジェクトの作成: 上部の矢印
		rcs = new Rect[1];
		array2 = new int[1] {3};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		// Up arrow at the top inner edge of the scroll window. Its collider is turned off so it
		// does not take touches, and it stays hidden until the list can scroll upward.
		scrollUpMark = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                            textureImagePaths[array2[0]],
		                                            baseMaterial,
		                                            gameData.m_ScaleGUI,
		                                            onMouseTexture,
		                                            GUIDefine.GUIAnchor.MiddleCenter);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x , parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		scrollUpMark.transform.Translate(0, scrollBGHeight/2 - scrollUpMark.transform.localScale.y/2, -0.0001f);
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		scrollUpMark.layer = 15;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive(false);
		
		//オブジェクトの作成: 下部の矢印
		rcs = new Rect[1];
		array2 = new int[1] {4};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);
		scrollDownMark = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                              textureImagePaths[array2[0]],
		                                              baseMaterial,
		                                              gameData.m_ScaleGUI,
		                                              onMouseTexture,
		                                              GUIDefine.GUIAnchor.MiddleCenter);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x , parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		// Down arrow, mirroring the up arrow, with its bottom edge on the window's bottom edge.
		scrollDownMark.transform.Translate(0,-scrollBGHeight/2 + scrollDownMark.transform.localScale.y/2, -0.0001f);
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		scrollDownMark.layer = 15;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);
		
		//オブジェクトの確保: スクロール枠の右のスクロールバー
		rcs = new Rect[1];
		array2 = new int[1] {5};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		// Scroll bar, placed at the window's top-right corner. Update moves only its y, starting
		// from the position saved below.
		scrollBarList = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                             textureImagePaths[array2[0]],
		                                             baseMaterial,
		                                             gameData.m_ScaleGUI,
		                                             onMouseTexture,
		                                             GUIDefine.GUIAnchor.MiddleCenter);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		scrollBarList.transform.Translate(scrollBGWidth/2, scrollBGHeight/2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.SetActive(false);
		scrollBarList.GetComponent<MeshCollider>().enabled = false;
		scrollBarList.layer = 15;
		// Captured after translation and parenting. Update measures the bar's movement from this
		// world position.
		scrollBarInitPos = scrollBarList.transform.position;
		
		
		//-----テキスト------
		int fontSize = 56;
		string str = string.Empty;
		
		//コマンドの作成
		nullText = GUI3DTextBase.Instantiate(0, str, pos,
		                                   TextAnchor.MiddleCenter,
		                                   TextAlignment.Center,
		                                   fontSize,
		                                   Color.black,
		                                   onMouseText);
		nullText.transform.parent = GUI.transform;
		//ポップのGUIと同じくらいの大きさになるよう調整
		nullText.GetComponent<MeshCollider>().enabled = false;
		nullText.layer = 15;
		// Hidden text template. Its material becomes baseTextMaterial, which every text row in
		// setList uses.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);
		
		//-----決定ボタン------
		
		//コマンドの作成
		onMouseTexture.onDown = OnBtnDown;
		// Button handlers: pressing shows the pressed frame, leaving or releasing restores it, and
		// a release on the button calls OnEnd.
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		onMouseTexture.onUpAsButton = OnEnd;
		
		//画像読み込み: ボタン押下前/後
		rcs = new Rect[2];
		// Two atlas rects give the end button two frames: index 0 is idle and index 1 is pressed.
		array2 = new int[2] {6,7};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		endBtn = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                            textureImagePaths[array2[0]],
		                                            baseMaterial,
		                                            gameData.m_ScaleGUI,
		                                            onMouseTexture,
		                                            GUIDefine.GUIAnchor.MiddleCenter);
		// Moves from the frame's centre to its bottom-left, then to the horizontal centre at 13%
		// of the frame's height.
		endBtn.transform.Translate(new Vector3(-popBGWidth/2 , -popBGHeight/2, 0) );
		trans_x = popBGWidth*1.0f/2.0f;
		trans_y = popBGHeight*0.13f;
		endBtn.transform.Translate(new Vector3(trans_x, trans_y, 0));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 15;
		
		
		// Clears the handlers so they do not carry over to later objects.
		onMouseTexture.onDown = null;
		onMouseTexture.onUp = null;
		onMouseTexture.onExit = null;
		onMouseTexture.onUpAsButton = null;
		
		// Offset that places the popup below the screen: half of the popup height plus half of the
		// screen height. SetInitPosition translates by this.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2;

	}
	
	/// <summary>
	/// 決定ボタンを押した時の処理指定
	/// スクロールバーの戻るボタンはPressで処理したいので      渡すGUIのfunc onMouseUpAsButtonを変更する
	/// </summary>
	///		1: void OnEnd(GUI3DTextureBase gui)
	public void OnEnd(GUI3DTextureBase gui)
	{
		//タイトルボタン音の再生
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		// Puts the button back to its idle frame before Hide tears the view down.
		gui.ChangeTexture(0);
		Hide();
	}
	
	/// <summary>
	/// 決定ボタンを押下去の処理先変更
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// Reads the component from endBtn, so InitView must already have run.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// 押下時の処理
	/// 決定ボタンに押下時の処理が存在しない場合、このメソッドを渡す
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Frame 1 is the pressed image from the atlas pair given at creation.
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// ボタンを離した時の処理
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// ボタンエリアから指を出した時の処理
	/// </summary>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// スタッフロールの表示処理
	/// </summary>
	public void Rise()
	{	
		// Needs InitView to have run, because it uses CurtainDefault3D, and setList needs
		// listParent, parentScrollBG and rectUVs.
		CurtainDefault3D.SetActive(true);
	
		//オブジェクト表示状態
		gameObject.SetActive(true);
		// Turns the app-wide load mask off once the popup is visible.
		AppManager.GetAppManager().loadMaskActive(false);

		// staffList must be filled before setList, which builds one row group per entry.
		setStaff ();
		setList ();
	}
	
	/// <summary>
	/// スタッフロールの非表示処理
	/// </summary>
	public void Hide()
	{
		//カーテン非表示
		CurtainDefault3D.SetActive(false);

		//破棄
		setActive(false);
		
		//オブジェクト非表示
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// スクロールを画面の外側にしまっておき、下から出現させる処理
	/// </summary>
	public void SetInitPosition()
	{
		//y軸方向に、ウィンドウの高さ+スクロールウィンドウの高さの半分を引く
		this.gameObject.transform.Translate(0, initPosY, 0);
	}
	
	//=================================スクロール=================================//
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		//=====================ドラッグ処理=========================//
		pastY = Input.mousePosition.y;
		// Starts each touch as a possible tap. Nothing has moved yet and the tap check is armed
		// from this pointer y.
		isDraged = false;

		initTouchPos = Input.mousePosition . y;
		isInitTap = true;

		//慣性
		impact = 0;
		// Stops any inertia still running so the touch takes over the list straight away.
		isImpact = false;
	}
	
	/// <summary>
	/// リスト内からマウスで指を離した時、慣性処理を始める
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Hands over to Update, which keeps moving the list by the last drag delta in impact.
		isImpact = true;
	}

	/// <summary>
	/// リスト内をドラッグした時に呼び出される処理
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		// ゲーム特有データ
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		//今ドラッグしているリストの現在位置を取得
		nowY = Input.mousePosition.y;
		
		//===========================================ドラッグ範囲の設定===========================================//
		//ドラッグリストの上下の座標を取得
		float topY = (listBase[0].transform.position.y+listBase[0].transform.localScale.y/2);
		// The bottom edge comes from the last item in listBase, a hidden spacer, so the whole list
		// is covered.
		float btmY = (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2);
		
		// Checks the move before applying it. If the list top would drop below the window top, the
		// list snaps back to 0. If the list bottom would rise above the window bottom, it clamps
		// to scrollBtmTrans. Otherwise the delta is added. For example, with pastY 300 and nowY
		// 320 and no limit hit, localPosition.y goes up by 20.
		if(dragLmtTop > (topY+(nowY-pastY)) || dragLmtBottom < (btmY+(nowY-pastY))) {
			if(dragLmtTop > (topY+(nowY-pastY))) {
				moveY = 0;
			}
			else {
				moveY = scrollBtmTrans;  
			}
		} 
		else {
			moveY = listParent.transform.localPosition.y+(nowY-pastY);
			isDraged = true;
		}

		// Only y changes. The list stays fixed in x and z.
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY,listParent.transform.localPosition.z);

		// 前のフレームの位置が現在のウィンドウの位置と同じ場合、ドラックしていないのでこのフレームの処理を終わらせる。
		// リストのタッチイベント
		isDraged = (pastY == nowY) ? false: true;

		// -------------------- スクロールするかどうか処理の区別 --------------------//
		if(isInitTap )	{
			float movePower;

			// Distance from the touch-down point. For example, touching down at 200 and now at 205
			// gives 5, which is below 10, so this frame still counts as a tap. Once the distance
			// reaches 10, the check is turned off for the rest of the touch.
			if( initTouchPos > nowY ) {
				movePower = initTouchPos - nowY;
			} else {
				movePower = nowY -  initTouchPos;
			}
			
			if( movePower < 10f ) {
				isDraged = false;
			} else {
				isInitTap = false;
			}
		}
		
		// The last per-frame delta. If the touch is released now, Update uses it as the starting
		// inertia.
		impact = nowY - pastY;

		// ------------------------------------- 三角の表示に関する処理 ------------------------------------- //
		//境界線から数ピクセルは、スクロール可能とみなす
		topY = (listBase[0].transform.position.y+listBase[0].transform.localScale.y/2-scrollBGHeight*0.1f);
		// The edges are pulled in by 10% of the window's height, so an arrow hides once the list
		// is within that margin of the end.
		btmY = (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2+scrollBGHeight*0.1f);
		
		// Arrows are updated only while some part of the list lies past either window edge. If the
		// list fits inside the window, they keep the visibility setList gave them.
		if( dragLmtTop < topY || dragLmtBottom > btmY ) {
			if(dragLmtTop > (topY+(nowY-pastY))) {
				scrollUpMark.SetActive(false);
			}
			else {
				scrollUpMark.SetActive(true);
			}
			
			if(dragLmtBottom <= (btmY+(nowY-pastY))) {
				scrollDownMark.SetActive(false);
			}
			else {
				scrollDownMark.SetActive(true);
			}
		}

		// 前のフレームの位置を示す変数を現在の位置に変更
		pastY = nowY;
	}
	
	/// <summary>
	/// 離した時の慣性処理
	/// </summary>
	private void Update()
	{
		// Runs only while the object is active. Each inertia frame applies the same clamping as
		// OnListDrag, but with impact in place of the pointer delta.
		if(isImpact) {
			AppGameData gameData = AppFunc.Instance().getGameData();

			//画面サイズによってスクロールの加速度を調整する
			//画面の表示されている最上部y座標＝ドラッグリスト中の上部要素のy座標＋大きさ/2
			float topY = (listBase[0].transform.position.y+listBase[0].transform.localScale.y/2);
			//画面の表示されている最下部y座標＝ドラッグリスト中の下部要素のy座標－大きさ/2
			float btmY = (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2);
			
			// Same limits as dragging. Once the list hits an end it is held at 0 or at
			// scrollBtmTrans while impact runs down.
			if(dragLmtTop > (topY+impact) || dragLmtBottom < (btmY+impact)) {
				if(dragLmtTop > (topY+impact)) {
					moveY = 0;
				}
				else {
					moveY = scrollBtmTrans;
				}
			} 
			else {
				moveY = listParent.transform.localPosition.y+impact;
				isDraged = true;
			}
			
			listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY, listParent.transform.localPosition.z);
			// Marks a frame as dragged only when the last pointer y differs from the previous one.
			isDraged = (pastY == nowY) ? false: true;

			// ------------------------------------- 三角の表示に関する処理 ------------------------------------- //
			// 境界線から数ピクセルは、スクロール可能とみなす
			topY = (listBase[0].transform.position.y+listBase[0].transform.localScale.y/2-scrollBGHeight*0.1f);
			btmY = (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2+scrollBGHeight*0.1f);
			
			// Arrow update as in OnListDrag. The pointer-delta term here uses whatever nowY and
			// pastY were left from the last drag frame.
			if( dragLmtTop < topY || dragLmtBottom > btmY ) {
				if(dragLmtTop > (topY+(nowY-pastY))) {
					scrollUpMark.SetActive(false);
				}
				else {
					scrollUpMark.SetActive(true);
				}
				
				if(dragLmtBottom <= (btmY+(nowY-pastY))) {
					scrollDownMark.SetActive(false);
				}
				else {
					scrollDownMark.SetActive(true);
				}
			}
			
			//++++++++++++++慣性ウィンドウの減速やめ度合いを決めるのは画面サイズによって決める
			if(impact > 0) {
				// Brings impact toward zero by m_ScaleGUI each frame. For example, impact 20 with
				// scale 2 moves the list 20, 18, 16 and so on, and stops after 10 frames when
				// impact reaches 0.
				impact -= (1f*(gameData.m_ScaleGUI)); 
				if(impact<=0) {
					//慣性スクロールやめ
					isImpact = false;
				}
			}
			else {
				// Upward inertia, from a negative impact, runs down in the same way by adding the
				// scale each frame.
				impact += (1f*(gameData.m_ScaleGUI)); 
				if(impact>=0) {
					//慣性スクロールやめ
					isImpact = false;
				}
			}
		} 
		
		// スクロールバーの移動位置を求める。
		float hight = 0;
		// Runs every frame, whether or not inertia is active, so the bar follows both dragging and
		// inertia.
		float listTopY = (listBase[0].transform.position.y+listBase[0].transform.localScale.y/2);
		float listBtmY = (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2);
		// Distance the list can travel beyond the window. If the list is no taller than the
		// window, this is 0 or less and the bar stays where it started.
		float stdh = listTopY - listBtmY - scrollBGHeight;  // 元のポジションから動いたワールド空間高さ
		
		if(stdh > 0) {
			float barh = listParent.transform.position.y;
			// Maps the list's offset onto the window height. For example, a list 1000 tall in a
			// window 400 tall gives stdh 600, and listParent y 300 moves the bar down 400 × 300 /
			// 600 = 200.
			hight = scrollBGHeight * barh / stdh;
		}
		
		// スクロールバー移動
		scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x ,scrollBarInitPos.y-hight, scrollBarList.transform.position.z);
	}
	
	//-----------ボタンの動作------------//
	
	/// <summary>
	/// スタッフロールリスト内に項目を登録する処理
	/// </summary>
	public void setStaff()
	{
		// 表示したい数だけループを回す
		int count = 16;
		// Clears the list first so repeated Rise calls do not add the entries twice.
		staffList.Clear ();

		// count must match the switch below: indexes 0 to 15 each have a case. An index without a
		// case would add an empty StaffInfo with imgNo 0.
		for (int i = 0; i < count; i++) {
			StaffInfo staffInfo = new StaffInfo();	


			// Every case leaves imgNo at -1, so each entry becomes a text row. Index 13 has an
			// empty staff name, so only its heading is drawn.
			switch (i)
			{
			//--------------- ・PLANNER・ ---------------//
			case 0:	staffInfo.setData (0, "・PLANNER・", "TARO YAMADA", 50, 50);	break;	


			//--------------- ・PROGRAMMER・ ---------------//
			case 1:	staffInfo.setData (1, "・PROGRAMMER・", "JIRO TANAKA", 50, 50);	break;	

			case 2:	staffInfo.setData (1, "・PROGRAMMER・", "S.MORITA", 50, 50);	break;	


			//--------------- ・DESIGNER・ ---------------//
			case 3:	staffInfo.setData (2, "・DESIGNER・", "HANAKO KIMURA", 50, 50);	break;	
			
			case 4:	staffInfo.setData (2, "・DESIGNER・", "ICHIRO HAYASHI", 50, 50);	break;	
			
			case 5:	staffInfo.setData (2, "・DESIGNER・", "YUKI MATSUDA", 50, 50);	break;	


			//--------------- ・SOUND・ ---------------//
			case 6:	staffInfo.setData (3, "・SOUND・ ", "MAI HAYASHI", 50, 50);	break;	
			
			
			//--------------- ・ADVISORS・ ---------------//
			case 7:	staffInfo.setData (4, "・ADVISORS・ ", "KENJI OKADA", 50, 50);	break;	
			
			case 8:  staffInfo.setData (4, "・ADVISORS・", "SHIN MURATA", 50, 50);	break;	
			
			case 9:	staffInfo.setData (4, "・ADVISORS・", "DAI FUJITA", 50, 50);	break;	
			
			case 10:	staffInfo.setData (4, "・ADVISORS・", "GO INOUE", 50, 50);	break;	
			

			//--------------- ・DIRECTORS・ ---------------//
			case 11:	staffInfo.setData (5, "・DIRECTORS・", "MASA KONDO", 50, 50);	break;	
			
			case 12:	staffInfo.setData (5, "・DIRECTORS・", "NAO ISHIDA", 50, 50);	break;	
			

		 	//--------------- ＜会社名＞ ---------------//
			case 13:	staffInfo.setData (6, "＜Sample Works Co.＞", string.Empty, 50, 50);	break;				              	

			//--------------- ・PRODUCER・ ---------------//
			case 14:	staffInfo.setData (7, "・PRODUCER・", "EMI OGAWA", 50, 50);	break;


			//--------------- ・EXECUTIVE PRODUCER・ ---------------//
			case 15:	staffInfo.setData (8, "・EXECUTIVE PRODUCER・", "REN NOMURA", 50, 50);	break;
			}

			// Entries are added in index order, which is the order they appear in the list.
			staffList.Add (staffInfo);
		}

	}
	

	/// <summary>
	/// リストを表示する
	/// </summary>
	public void setList()
	{
		//インジケーター表示
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// Removes the old rows, then stacks new rows downward from a hidden spacer at the window's
		// top. Each row is placed just below the previous one by half of a texture's height or the
		// full bounds height of a text item. It finally sets the drag limits, scrollBtmTrans, and
		// the starting state of the arrows and the scroll bar.
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0, 0, 0);

		string str;
		int fontSize;

		float base_h = 0;
		// Clears leftover inertia so a list that was just rebuilt does not drift.
		impact = 0;
		int jobState = -1;
		
		//== リストの処理 ==//
		// リストに登録されているオブジェクトの削除
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listJob);
		CommonFunc.Instance().parenrCancelArray(listImg);
		
		//一度リストを最部まで持ってい用途、スクロール位置が最下部のままだとバグに成るため
		listParent.transform.position = new Vector3(0,0,0);
		// Leaves listParent's local offset at 0, so the rows are laid out unscrolled and moveY
		// keeps its meaning from 0 to scrollBtmTrans.
		listParent.transform.localPosition = new Vector3(0,0,0);
		

		//オブジェクトの作成: リスト項目の初期位置調整
		pos = new Vector3(0,0,parentScrollBG.transform.position.z-0.0001f);
		// The top spacer uses atlas index 8, widened to the window's width and placed with its top
		// on the window's top edge. It is hidden but still defines the list's top edge.
		Rect[] rcs = new Rect[1];
		int[] array2 = new int[1] {8};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		GameObject tmpBase = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                                  textureImagePaths[array2[0]],
		                                                  baseMaterial,
		                                                  gameData.m_ScaleGUI,
		                                                  onMouseTexture,
		                                                  GUIDefine.GUIAnchor.MiddleCenter);
		
		tmpBase.transform.position = parentScrollBG.transform.position;
		tmpBase.transform.localScale = new Vector3(scrollBGWidth, tmpBase.transform.localScale.y, tmpBase.transform.localScale.z);
		tmpBase.transform.Translate(0, scrollBGHeight/2-tmpBase.transform.localScale.y/2, -0.0001f);
		tmpBase.transform.parent = listParent.transform;
		tmpBase.SetActive(false);
		tmpBase.layer = 15;
		listBase.Add(tmpBase);
			


		// 表示したい数だけループを回す
		for (int i = 0; i < staffList.Count; i++) {

			// jobState starts at -1, so the first entry always gets a heading.
			StaffInfo staffInfo = staffList [i];
			base_h = 0;
	
			// Gap below the previous item: half the scale for a texture, or the full renderer
			// height for text. A text item is also placed by half its own height, so the gaps
			// differ between the two kinds.
			if (listBase[listBase.Count-1].GetComponent<GUI3DTextureBase>() != null) base_h = listBase[listBase.Count-1].transform.localScale.y/2;
			else base_h = listBase[listBase.Count-1].renderer.bounds.size.y;

			// Logs the gap for each row.
			CommonFunc.Instance().debugLog(base_h);

			// テキスト項目の場合
			if (staffInfo.imgNo == -1 && jobState != staffInfo.jobState) {

				// A heading is drawn only for a text entry whose jobState differs from the
				// previous entry's. Entries 3, 4 and 5, which all have state 2, share one heading.
				fontSize = staffInfo.jobFontSize;
				str = staffInfo.jobName;
			
				// Every heading after the first starts with a newline, which adds a blank line
				// above it.
				if (i != 0) { 
					str = "\n" + str;
				}

				tmpBase = GUI3DTextBase.Instantiate(0, str, pos,
				                                    TextAnchor.UpperCenter,
				                                    TextAlignment.Left,
				                                    fontSize,
				                                    Color.black,
				                                    onMouseText, baseTextMaterial);
				tmpBase.transform.position = listBase[listBase.Count-1].transform.position;
				tmpBase.transform.Translate(new Vector3(0, -base_h-tmpBase.renderer.bounds.size.y/2, 0));
				tmpBase.layer = 15;
				tmpBase.transform.parent = listParent.transform;
				listBase.Add(tmpBase);
			}
			// Remembered for the next entry's heading check, whether or not a heading was drawn.
			jobState = staffInfo.jobState;


			// ---------------------------------------- 2つ目以降 ---------------------------------------- //

			if (listBase[listBase.Count-1].GetComponent<GUI3DTextureBase>() != null) base_h = listBase[listBase.Count-1].transform.localScale.y/2;
			else base_h = listBase[listBase.Count-1].renderer.bounds.size.y;
				
			// A name row goes under the heading, or under the previous name when the heading was
			// skipped. An empty name adds no row.
			if (staffInfo.imgNo == -1 && staffInfo.staffName != string.Empty) {
				
				fontSize = staffInfo.staffFontSize;
				str = staffInfo.staffName;
	
				tmpBase = GUI3DTextBase.Instantiate(0, str, pos,
				                                    TextAnchor.UpperCenter,
				                                    TextAlignment.Left,
				                                    fontSize,
				                                    Color.black,
				                                    onMouseText, baseTextMaterial);
				tmpBase.transform.position = listBase[listBase.Count-1].transform.position;
				tmpBase.transform.Translate(new Vector3(0, -base_h-tmpBase.renderer.bounds.size.y/2, 0));	
				tmpBase.layer = 15;
				tmpBase.transform.parent = listParent.transform;
				listBase.Add(tmpBase);
			}

			if (listBase[listBase.Count-1].GetComponent<GUI3DTextureBase>() != null) base_h = listBase[listBase.Count-1].transform.localScale.y/2;
			else base_h = listBase[listBase.Count-1].renderer.bounds.size.y;

			// Image rows use imgNo as the atlas index, and entry index i as the object's first
			// argument.
			if (staffInfo.imgNo != -1) {
				//オブジェクトの作成: リスト項目の初期位置調整
				rcs = new Rect[1];
				array2 = new int[1] {staffInfo.imgNo};
				rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
				tmpBase = GUI3DTextureBase.Instantiate(i, pos, rcs,
				                                       textureImagePaths[array2[0]],
				                                       baseMaterial,
				                                       gameData.m_ScaleGUI,
				                                       onMouseTexture,
				                                       GUIDefine.GUIAnchor.MiddleCenter);
				
				tmpBase.transform.position = listBase[listBase.Count-1].transform.position;
				tmpBase.transform.Translate(new Vector3(0, -base_h-tmpBase.transform.localScale.y/2, 0));
				tmpBase.layer = 15;
				tmpBase.transform.parent = listParent.transform;
				listBase.Add(tmpBase);
			}
		}

			// ---------------------------------------- リスト最下部 ---------------------------------------- //

			if (listBase[listBase.Count-1].GetComponent<GUI3DTextureBase>() != null) base_h = listBase[listBase.Count-1].transform.localScale.y/2;
			else base_h = listBase[listBase.Count-1].renderer.bounds.size.y;
			
		//オブジェクトの作成: リスト項目の底
		rcs = new Rect[1];
		array2 = new int[1] {8};
		rcs = CommonFunc.Instance().getGUI3DRectArray(rectUVs,array2);		
		tmpBase = GUI3DTextureBase.Instantiate(0, pos, rcs,
		                                       textureImagePaths[array2[0]],
		                                       baseMaterial,
		                                       gameData.m_ScaleGUI,
		                                       onMouseTexture,
		                                       GUIDefine.GUIAnchor.MiddleCenter);		
		// Bottom spacer, matching the top one, placed under the last row. The list's bottom edge
		// is read from it.
		tmpBase.transform.position = listBase[listBase.Count-1].transform.position;
		tmpBase.transform.localScale = new Vector3(scrollBGWidth, tmpBase.transform.localScale.y, tmpBase.transform.localScale.z);
		tmpBase.transform.Translate(new Vector3(0, -base_h-tmpBase.transform.localScale.y/2, 0));
		tmpBase.transform.parent = listParent.transform;
		tmpBase.SetActive(false);
		tmpBase.layer = 15;
		listBase.Add(tmpBase);



		// リストの限界値を設定
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;
		// The limits are the window's edges in world y, computed from where parentScrollBG sits
		// now.
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;
		
		scrollBtmTrans = 0;
		if(listBase.Count > 0) {
			float topY = (listBase[0].transform.position.y+listBase[0].transform.localScale.y/2);
			float btmY = (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2);
			// For example, with a list 1000 tall and a window 400 tall, this is 600. A list
			// shorter than the window gives 0, which fixes both clamps at 0.
			scrollBtmTrans = Math.Abs(topY - btmY) - scrollBGHeight;
			if(scrollBtmTrans < 0) scrollBtmTrans = 0.0f;
		}
		
		// リストの制限値が基準値より下だったらスクロールマークを非表示に
		scrollUpMark.SetActive(false);
		if(listBase.Count > 0) {
			// The down arrow shows only when the list extends past the bottom edge by more than
			// 10% of the window's height. The up arrow always starts hidden because the list
			// starts at the top.
			if(dragLmtBottom <= (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2+scrollBGHeight*0.1f)) {
				scrollDownMark.SetActive(false);
			}
			else {
				scrollDownMark.SetActive(true);
			}
		} else {
			scrollDownMark.SetActive(false);
		}
		
		//スクロールバーの初期表示を時程
		scrollBarList.SetActive(false);
		if(listBase.Count > 0) {
			// The scroll bar shows only when the list's bottom lies below the window, meaning
			// there is something to scroll.
			if(dragLmtBottom > (listBase[listBase.Count-1].transform.position.y-listBase[listBase.Count-1].transform.localScale.y/2)) {
				scrollBarList.SetActive(true);
			}
		}
		//ゲーム全体のデータのガベージコレクション
		GC.Collect();
		// Unloads assets no longer referenced after the old rows were released.
		Resources.UnloadUnusedAssets();
		//インジケーター非表示
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Clears the app-wide load mask after the list has been built.
		AppManager.GetAppManager().loadMaskActive(false);
	}
}
