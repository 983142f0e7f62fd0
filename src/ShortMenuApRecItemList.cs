/*
 * Shows the user's AP recovery items as a paged grid inside a short-menu popup that slides in and
 * out, and the grid is dragged sideways. Instantiate attaches the component and Init scales the
 * layout sizes, then hides the object. setActive(true) builds the popup, its buttons and a packed
 * texture atlas through InitView, and setActive(false) destroys them. Update runs a state machine:
 * it sends an item request, and the reply handler updates user data and calls setList, which
 * filters items with setItem and lays out up to listMax icons for pageNow. OnListDown, OnListDrag,
 * OnListUp and Update's inertia step share pastX, nowX, impact and the drag limits that setList
 * sets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Owns every object of the popup: the icons and count texts hang under listParent and everything
/// else under GUI, so destroying those two roots in setActive(false) removes them together.
/// </summary>
public class ShortMenuApRecItemList : MonoBehaviour
{
////////
	// リスト最大件数(UI側の限界枚数)
////////
	public const int listMax = 12;

	/// <summary>
	/// Owning short menu: OnListTap opens its shortMenuApRecItemDetail, and OnEnd and the
	/// error-window button call its apRecoverBtnActive(false).
	/// </summary>
	public ShortMenuMain parentBase
	{
		get;
		private set;
	}

	public GameObject GUI
	{
		get;
		private set;
	}

	/// <summary>
	/// Its local x is the horizontal scroll offset. The drag code applies pointer deltas to it and
	/// snaps it to 0 or -scrollBtmTrans when a move would pull an end icon inside the strip.
	/// </summary>
	public GameObject listParent
	{
		get;
		private set;
	}

////////
	// 背景パーツ
////////
	public GameObject	nullpopBG;				// ぽっぷあっぷテンプレ元
	/// <summary>
	/// Starts as a fraction of the screen. Init multiplies it by the screen width in place, so
	/// afterwards it is in screen units, and running Init a second time would scale it again.
	/// </summary>
	public float		popBGWidth			= 1f;	// 横幅
	public float		popBGHeight			= 1f;	// 縦幅
	public List<GameObject> popBGs;				// テンプレ状態のぽっぷあっぷ
	public GameObject	parentPopBG;			// ぽっぷあっぷ親ゲームオブジェクト
	public Material		matPopBG;				// ぽっぷあっぷのマテリアル

	/// <summary>
	/// After Init this is the visible width of the scroll strip, which sets dragLmtLeft,
	/// dragLmtRight and scrollBtmTrans.
	/// </summary>
	public float		scrollBGWidth	= 0.98891f;	// スクロール背景のゲージ横幅
	/// <summary>
	/// After Init this is also the slide distance, because InitView sets initPosY to its negative.
	/// </summary>
	public float		scrollBGHeight	= 0.67175f;	// スクロール背景のゲージ縦幅
	public List<GameObject>	scrollBGs;				// スクロール背景ゲームオブジェクト
	public GameObject	parentScrollBG;			// スクロール背景の親ゲームオブジェクト
	public Material		matScrollBG;			// スクロール背景用のマテリアル

	public bool			initCreateFlag		= true;

////////
	// ActionButton
////////
	public GameObject endBtn
	{
		get;
		private set;
	}
	public bool maskFlag;

////////
	// リストクラス
////////
	public Scene scene;
	/// <summary>
	/// States for Update. The default SetList makes the first active frame request items.
	/// SetListWait polls for the server flag, UpdateMsk clears the load mask once, and Update runs
	/// animation, inertia and the scroll bar. Wait has no case, so Update does nothing in it.
	/// </summary>
	public enum Scene
	{
		SetList,
		SetListWait,
		Update,
		UpdateMsk,
		Wait,
	}
	/// <summary>
	/// An empty text object whose renderer material becomes baseTextMaterial for every later text.
	/// </summary>
	public GameObject nullObj;
	/// <summary>
	/// Thumb image that Update moves along x in proportion to the scroll offset. setList shows it
	/// only when the page is wider than the strip.
	/// </summary>
	public GameObject scrollBarList
	{
		get;
		private set;
	}
	/// <summary>
	/// Mark at the strip's left edge, shown while the first icon is hidden past the left limit.
	/// </summary>
	public GameObject scrollUpMark
	{
		get;
		private set;
	}
	/// <summary>
	/// Mark at the strip's right edge, shown while the last icon runs past the right limit.
	/// </summary>
	public GameObject scrollDownMark
	{
		get;
		private set;
	}
	public GameObject itemTab
	{
		get;
		private set;
	}

	/// <summary>
	/// Number of icons stacked in each column. pageCols / columnCnt picks the horizontal slot and
	/// pageCols % columnCnt picks the row.
	/// </summary>
	public int	columnCnt = 2;							// 表示列数

	/// <summary>
	/// Icons of the current page in creation order, built in step with numlist. listBase[0] and the
	/// last element give the list's left and right edges for all scroll checks.
	/// </summary>
	public List<GameObject> listBase
	{
		get;
		private set;
	}

	/// <summary>
	/// Filtered items across all pages. An icon's id is its index here.
	/// </summary>
	public List<UserItem> itemList;

////////
	// ページ送り、ページ表示系クラス
////////
	public GameObject prevBtn
	{
		get;
		private set;
	}
	public GameObject nextBtn
	{
		get;
		private set;
	}
	/// <summary>
	/// Text showing "page/pageMax".
	/// </summary>
	public GameObject pageObj
	{
		get;
		private set;
	}

	/// <summary>
	/// ceil(itemList.Count / 12). It is 0 when no item passes setItem.
	/// </summary>
	public int pageMax;
	/// <summary>
	/// Zero-based page index. InitView resets it, and OnPage steps it.
	/// </summary>
	public int pageNow;

////////
	// ショートメニュー演出クラス
////////
	public bool isAnime
	{
		get;
		private set;
	}
	/// <summary>
	/// Set to 1 by Rise and -1 by Hide. Update uses it to choose the stop test.
	/// </summary>
	public int dirAnime
	{
		get;
		private set;
	}
	/// <summary>
	/// Y step that Update applies each frame while isAnime is set. It is positive while rising and
	/// negative while hiding.
	/// </summary>
	public float moveY
	{
		get;
		private set;
	}
	/// <summary>
	/// Set to 100 in Init. It is the rise step and the base for the hide step.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Set to -scrollBGHeight. Rise starts this far below rest, and the hide stops once y reaches
	/// it.
	/// </summary>
	public float initPosY
	{
		get;
		private set;
	}

////////
	// リスト駆動系クラス
////////
	public List<GameObject> numlist
	{
		get;
		private set;
	}
	/// <summary>
	/// Shows the no-items message when the page has no icons, and is empty otherwise.
	/// </summary>
	public GameObject explainListText
	{
		get;
		private set;
	}

	/// <summary>
	/// True when the current pointer movement counts as a drag. OnListTap ignores the tap while it
	/// is set.
	/// </summary>
	public bool isDraged
	{
		get;
		private set;
	}

	/// <summary>
	/// Mouse x from the previous press or drag call. The drag delta is nowX - pastX.
	/// </summary>
	public float pastX
	{
		get;
		private set;
	}
	/// <summary>
	/// World x of the scroll strip's left edge, set in setList.
	/// </summary>
	public float dragLmtLeft
	{
		get;
		private set;
	}
	public float dragLmtRight
	{
		get;
		private set;
	}
	public float nowX
	{
		get;
		private set;
	}
	/// <summary>
	/// New local x for listParent, computed by the drag and inertia steps.
	/// </summary>
	public float moveX
	{
		get;
		private set;
	}
	/// <summary>
	/// How far the list can scroll left: total column width minus the strip width, never below 0.
	/// Example: 12 icons in 2 rows make 6 columns, so icons 150 wide with a 700-wide strip give
	/// 6*150-700 = 200.
	/// </summary>
	public float scrollBtmTrans;
	/// <summary>
	/// Bar position when the scroll offset is 0. Update subtracts the scaled offset from its x.
	/// </summary>
	public Vector3 scrollBarInitPos;
	/// <summary>
	/// Mouse x at press. It is used by the 10-pixel tap window in OnListDrag and the distance test
	/// in OnListTap.
	/// </summary>
	public float initTouchPos;
	/// <summary>
	/// True from the press until the pointer first moves 10 or more away from initTouchPos.
	/// </summary>
	public bool isInitTap;
	/// <summary>
	/// Last drag delta. After release, Update keeps moving the list by it and shrinks it toward 0
	/// by m_ScaleGUI each frame.
	/// </summary>
	public float impact;
	/// <summary>
	/// Set on release. Cleared on the next press or when impact reaches 0.
	/// </summary>
	public bool isImpact;

////////
	// テクスチャアトラス
////////
	public string[]			textureImagePaths;
	/// <summary>
	/// Holds the loaded source textures only during InitView. The entries are nulled right after
	/// packing.
	/// </summary>
	public Texture2D[]		texBase	;
	public Texture2D		texMain	;
	/// <summary>
	/// UV rects returned by PackTextures, in the same order as textureImagePaths, so an index into
	/// one is an index into the other.
	/// </summary>
	public Rect[]			rectUVs ;
	public Material			baseMaterial;
	public Material			baseTextMaterial;
	public string[]			textureAry;

////////
	// メソッド
////////
	public static ShortMenuApRecItemList Instantiate(ShortMenuMain parent)
	{
		// The new object is parented to the short menu and initialised at once. Init leaves it
		// inactive.
		GameObject	target = new GameObject("ShortMenuApRecItemList");
		target.transform.parent = parent.transform;
		target.AddComponent<ShortMenuApRecItemList>();
		target.GetComponent<ShortMenuApRecItemList>().Init(parent);
		return target.GetComponent<ShortMenuApRecItemList>();
	}

	public void Init(ShortMenuMain parent)
	{
		// Must run once before InitView and setList: it creates the lists they fill and turns the
		// size fractions into screen units. It ends by deactivating the object, so Update does not
		// run until the menu is shown.
		parentBase = parent;

		consMoveY						= 100f;			// 動作定数

		popBGWidth						*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight						*= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs							= new List<GameObject>();

		scrollBGWidth					*= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight					*= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGs						= new List<GameObject>();
		matScrollBG						= CommonFunc.Instance().createMaterial(1f);

		AppGameData appgamedata	= AppFunc.Instance().getGameData();
		itemList						= new List<UserItem>();
		listBase						= new List<GameObject>();
		numlist							= new List<GameObject>();
		scrollBarInitPos				= new Vector3(0f,0f,0f);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the atlas and materials, then setActive(false) destroys the GUI roots and the popup
	/// material as well.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// 可視化操作
	/// </summary>
	public void setActive(bool isActive)
	{
		// Hiding tears down everything InitView made, and showing rebuilds it from scratch, so
		// each show loads and packs the atlas again.
		gameObject.SetActive(isActive);
		
		if (!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy(listParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
		}
		else
		{
			InitView();
			// Runs after InitView has dropped its texBase references, so the source textures are
			// no longer held here.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	/// <summary>
	/// 初期化部挙動
	/// </summary>
	public void InitView()
	{
		// Builds the popup frame, the scroll strip, and the end, page and scroll-mark objects
		// under GUI, placing each relative to parentPopBG or parentScrollBG. One texbasedelegate
		// serves every object. Handlers are assigned just before the objects meant to use them and
		// cleared afterwards.
		AppGameData appgamedata = AppFunc.Instance().getGameData();
		AppUserData appuserdata = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>	txtbasedelegate		; txtbasedelegate	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texbasedelegate		; texbasedelegate	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3					txtbasevec3	= new Vector3(0f,0f,0f);

		// A rebuilt view always opens on the first page.
		pageNow							= 0;

		//変数初期化
		GUI				= new GameObject("GUI");
		GUI.transform.parent			= this.transform;
		listParent						= new GameObject("listParent");
		listParent.transform.parent		= this.transform;

		parentPopBG						= new GameObject("parentPopBG");
		parentPopBG.transform.parent	= GUI.transform;

		parentScrollBG					= new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		// 処理高速化用
		initCreateFlag					= false;

		// Slot order is the atlas order. The code below uses 0 for the dummy, 1 and 2 for the end
		// button, 5 and 6 for the tab, 9 for the item frame, 10 and 11 for the scroll marks, 12
		// for the scroll bar, and 13 and 14 for previous and next.
		textureImagePaths	=	new string[]
		{
			"Image/null",
			"Image/GUI/Button/button_011_0",
			"Image/GUI/Button/button_011_1",
			"Image/null",
			"Image/null",
			"Image/GUI/Tab/tab_000_0",
			"Image/GUI/Tab/tab_000_1",
			"Image/GUI/Tab/tab_000_0",
			"Image/GUI/Tab/tab_000_1",
			"Image/GUI/Item/item_m",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/GUI/Item/scrollMark",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
		};

		// FC規定Texture名
		textureAry			=	new string[]
		{
			"parts_000_0",
			"parts_000_1",
		};

		// TextureAtals製作準備 
		texBase		= new Texture2D[textureImagePaths.Length];
		// Each path loads into the same slot index, so the atlas order matches textureImagePaths.
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i]	= (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain		= new Texture2D(0, 0);
		// PackTextures resizes texMain, packs with 1 pixel of padding into at most 4096 square,
		// and returns one UV rect per input, in input order.
		rectUVs	= texMain.PackTextures(texBase, 1, 4096, false);

		// shaderに送る用のMaterial
		baseMaterial	= new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);

		// Textureアトラス保持配列は参照を解放する
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// Dropping these references lets the following GC and the UnloadUnusedAssets call in
			// setActive release the sources. Only the packed texMain stays.
			texBase[i]	= null;
		}

		// 明示的にGCして、不要メモリを明示的に回収する
		System.GC.Collect();

		// TextureData取得
		AppTextureData appteximage = AppFunc.Instance().getTextureData();
		// Material作成
		matPopBG						= CommonFunc.Instance().createMaterial(1f);

		// 背景生成
		CommonFunc.Instance().setNinePlanePopWindow(appteximage.popPath["window_000"], appteximage.popTexture["window_000"],
		                                            popBGWidth, popBGHeight, 15, 1.0f, popBGs, appteximage.popRcUvs["window_000"], parentPopBG,
		                                            appgamedata.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, texbasedelegate);
		
		parentPopBG.transform.position	= CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0f, 5f));

		// 旧関数で生成してParent移行したオブジェクトを自前でスライドさせる
		float		movsetX				= 0f;
		float		movsetY				= 0f;
		// Shifts the frame up by half its height. With the default fraction 1 and a 1920-high
		// screen, that is 960 units.
		movsetY							= popBGHeight / 2f;
		parentPopBG.transform.Translate(0f, movsetY, 0f);

		// ダミーオブジェクト
		Rect[] nullrect	= new Rect[1];
		int	[] nullint	= new int[1];
		nullrect			= CommonFunc.Instance().getGUI3DRectArray(rectUVs, nullint);
		nullpopBG			= GUI3DTextureBase.Instantiate(0, 
                                    			       new Vector3(0, 0, 5), nullrect, textureImagePaths[nullint[0]], baseMaterial,
                                                       appgamedata.m_ScaleGUI, texbasedelegate, GUIDefine.GUIAnchor.MiddleCenter,
                                                       false, -1);
		nullpopBG.transform.parent		= GUI.transform;
		// From here on, baseMaterial refers to the dummy renderer's shared material. Every later
		// icon and button is created with it, and it is what OnDestroy and setActive(false)
		// destroy.
		baseMaterial					= nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		// ダミーオブジェクト
		nullObj				= GUI3DTextBase.Instantiate(0, string.Empty, txtbasevec3, TextAnchor.MiddleCenter, TextAlignment.Center,
		                                                10, Color.black, txtbasedelegate, null);
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		nullObj.layer		= 2;
		nullObj.transform.parent		= GUI.transform;
		baseTextMaterial	= nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// スクロールイベント
		texbasedelegate.onDown			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
		texbasedelegate.onDrag			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
		texbasedelegate.onUp			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);

		CommonFunc.Instance().setOnePlanePopWindow(appteximage.scrollPath["parts_000_0"], appteximage.scrollTexture["parts_000_0"],
		                                           scrollBGWidth, scrollBGHeight, 15, 
		                                           scrollBGs, parentScrollBG, appgamedata.m_ScaleGUI, matScrollBG, FilterMode.Point,
		                                           true, texbasedelegate);
		parentScrollBG.transform.position	= new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, -3.5f);
		// Later positions use a fixed pattern: translate to the popup's bottom-left corner with
		// (-w/2, -h/2), then by a fraction times the size. Here the strip is centred horizontally
		// and its centre sits 41.09% up the frame.
		parentScrollBG.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, 0);
		movsetX			= popBGWidth / 2f;
		movsetY			= popBGHeight * 0.4109f;
		parentScrollBG.transform.Translate(movsetX, movsetY, 0f);

		// BaseTextureDelegate初期化
		texbasedelegate.onDown				= null;
		texbasedelegate.onDrag				= null;
		texbasedelegate.onUp				= null;

		// 戻る
		texbasedelegate.onDown				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		texbasedelegate.onUp				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		texbasedelegate.onExit				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// OnEnd fires on release over the button. Down, up and exit only swap its texture frame.
		texbasedelegate.onUpAsButton		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);

		// endBtn			
		Rect[]	endBtnImage				= new Rect[2];
		// OnBtnDown selects frame 1 and OnBtnUp and OnBtnExit select frame 0 of these two atlas
		// entries.
		int[]	endBtnUvs				= new int[]{ 1, 2 };
			
		endBtnImage						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, endBtnUvs);
		endBtn							= GUI3DTextureBase.Instantiate(
															0, 
															txtbasevec3, 
															endBtnImage, 
															textureImagePaths[endBtnUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI, 
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		endBtn.transform.position		= parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		// 95.59% across and 92.18% up, which is near the frame's top-right corner.
		movsetX							= popBGWidth * 0.9559f;
		movsetY							= popBGHeight * 0.9218f;
		endBtn.transform.Translate(movsetX, movsetY, 0f);
		endBtn.layer					= 15;
		endBtn.transform.parent			= GUI.transform;

		// 戻るイベント除去
		texbasedelegate.onDown			= null;
		texbasedelegate.onUp			= null;
		texbasedelegate.onExit			= null;
		texbasedelegate.onUpAsButton	= null;

		Rect[]		itemTabImage		= new Rect[2];
		int[]		itemTabUvs			= new int[]{ 5, 6 };
		
		itemTabImage					= CommonFunc.Instance().getGUI3DRectArray(rectUVs, itemTabUvs);
		itemTab							= GUI3DTextureBase.Instantiate(
															0, 
															txtbasevec3,
															itemTabImage, 
															textureImagePaths[itemTabUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI, 
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		itemTab.transform.position		= new Vector3(parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y,
		                                              parentPopBG.transform.position.z);
		// Left-aligned with the strip and placed just above it: half widths are subtracted and
		// half heights added.
		movsetX							= -scrollBGWidth / 2f + itemTab.transform.localScale.x / 2f;
		movsetY							= scrollBGHeight / 2f + itemTab.transform.localScale.y / 2f;
		itemTab.transform.Translate(movsetX, movsetY, -0.0001f);
		itemTab.layer					= 15;
		itemTab.transform.parent		= GUI.transform;
		itemTab.SetActive(false);

		Rect[]		scrollUpMarkImage	= new Rect[1];
		int[]		scrollUpMarkUvs		= new int[]{ 10 };
		
		scrollUpMarkImage				= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scrollUpMarkUvs);
		scrollUpMark					= GUI3DTextureBase.Instantiate(
															0, 
															txtbasevec3,
															scrollUpMarkImage, 
															textureImagePaths[scrollUpMarkUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI, 
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		scrollUpMark.transform.position	= new Vector3(parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y,
		                                              parentPopBG.transform.position.z);
		// The left mark sits at the strip's left edge, vertically centred.
		movsetX							= -scrollBGWidth / 2f + scrollUpMark.transform.localScale.x / 2f;
		movsetY							= 0f;
		scrollUpMark.transform.Translate(movsetX, movsetY, -0.0001f);
		scrollUpMark.layer				= 15;
		scrollUpMark.transform.parent	= GUI.transform;
		scrollUpMark.SetActive(false);
		
		Rect[]		scrollDownMarkImage	= new Rect[1];
		int[]		scrollDownMarkUvs	= new int[]{ 11 };
		
		scrollDownMarkImage				= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scrollDownMarkUvs);
		scrollDownMark					= GUI3DTextureBase.Instantiate(
															0, 
															txtbasevec3,
															scrollDownMarkImage, 
															textureImagePaths[scrollDownMarkUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI, 
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		scrollDownMark.transform.position	= new Vector3(parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y,
		                                              parentPopBG.transform.position.z);
		// Mirrors the left mark at the right edge, using scrollUpMark's width for the inset.
		movsetX							= scrollBGWidth / 2f - scrollUpMark.transform.localScale.x / 2f;
		movsetY							= 0f;
		scrollDownMark.transform.Translate(movsetX, movsetY, -0.0001f);
		scrollDownMark.layer				= 15;
		scrollDownMark.transform.parent	= GUI.transform;
		scrollDownMark.SetActive(false);

		Rect[]		scrollBarListImage	= new Rect[1];
		// listMax (12) used as an atlas index selects the scroll bar image.
		int[]		scrollBarListUvs	= new int[]{ listMax };
		
		scrollBarListImage				= CommonFunc.Instance().getGUI3DRectArray(rectUVs, scrollBarListUvs);
		scrollBarList					= GUI3DTextureBase.Instantiate(
															0, 
															txtbasevec3,
															scrollBarListImage, 
															textureImagePaths[scrollBarListUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI, 
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		scrollBarList.transform.position	= new Vector3(parentScrollBG.transform.position.x,
		                                                 parentScrollBG.transform.position.y,
		                                                 parentPopBG.transform.position.z);
		// Starts at the strip's bottom-left corner at double size. This position is saved below as
		// scrollBarInitPos, the zero point that Update moves from.
		scrollBarList.transform.Translate(-scrollBGWidth / 2f, -scrollBGHeight / 2f, -0.0001f);
		scrollBarList.transform.localScale	= new Vector3(scrollBarList.transform.localScale.x * 2f,
		                                               scrollBarList.transform.localScale.y * 2f,
		                                               scrollBarList.transform.localScale.z);
		scrollBarList.transform.parent		= GUI.transform;
		scrollBarList.layer					= 10;
		scrollBarList.SetActive(false);
		scrollBarInitPos					= scrollBarList.transform.position;

		string explainListString			= string.Empty;
		explainListText						= GUI3DTextBase.Instantiate(0,
		                                                  				explainListString, 
		                                                  				txtbasevec3, 
		                                                  				TextAnchor.MiddleCenter, 
		                                                  				TextAlignment.Center,
		                                                  				56,
		                                                  				Color.black, 
		                                                  				txtbasedelegate, 
		                                                  				baseTextMaterial);
		explainListText.transform.position		= parentScrollBG.transform.position;
		explainListText.transform.Translate(0f, 0f, -0.0001f);
		explainListText.layer					= 15;
		// Collider off so the text does not take pointer events over the list.
		explainListText.GetComponent<MeshCollider>().enabled	= false;
		explainListText.transform.parent		= GUI.transform;

		// ページ表示
		string strPage						= string.Empty;
		pageObj								= GUI3DTextBase.Instantiate(0, 
		                                                  				strPage, 
		                                                  				txtbasevec3, 
		                                                  				TextAnchor.MiddleCenter, 
		                                                  				TextAlignment.Center,
		                                                   				58,
		                                                  				Color.black, 
		                                                  				txtbasedelegate, 
		                                                  				baseTextMaterial);
		pageObj.transform.position				= parentPopBG.transform.position;
		pageObj.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		// 12.92% across and 94.25% up puts the label near the top-left. prev and next sit 7% of
		// the frame width to either side of it.
		movsetX									= popBGWidth * 0.1292f;
		movsetY									= popBGHeight * 0.9425f;
		pageObj.transform.Translate(movsetX, movsetY, 0f);
		pageObj.layer							= 10;
		pageObj.transform.parent				= GUI.transform;


		// ページ送りイベント
		texbasedelegate.onUpAsButton		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPage);

		Rect[]	prevImage				= new Rect[1];
		int[]	prevBtnUvs				= new int[]{ 13 };
			
		prevImage						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, prevBtnUvs);
		prevBtn							= GUI3DTextureBase.Instantiate(
															0, 
															txtbasevec3, 
															prevImage, 
															textureImagePaths[prevBtnUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI,
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		prevBtn.transform.position= pageObj.transform.position;
		movsetX							= -popBGWidth * 0.0700f;
		movsetY							= 0f;
		prevBtn.transform.Translate(movsetX, movsetY, 0f);
		prevBtn.layer					= 10;
		prevBtn.transform.parent		= GUI.transform;
		prevBtn.SetActive(false);

		Rect[]	nextImage				= new Rect[1];
		int[]	nextBtnUvs				= new int[]{ 14 };
			
		nextImage						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, nextBtnUvs);
		nextBtn							= GUI3DTextureBase.Instantiate(
															1, 
															txtbasevec3, 
															nextImage, 
															textureImagePaths[nextBtnUvs[0]], 
															baseMaterial,
															appgamedata.m_ScaleGUI,
															texbasedelegate, 
															GUIDefine.GUIAnchor.MiddleCenter, 
															false,
															-1);
		nextBtn.transform.position		= pageObj.transform.position;
		movsetX							= popBGWidth * 0.0700f;
		movsetY							= 0f;
		nextBtn.transform.Translate(movsetX, movsetY, 0f);
		nextBtn.layer					= 10;
		nextBtn.transform.parent		= GUI.transform;
		nextBtn.SetActive(false);

		// ページ送りイベント除去
		texbasedelegate.onUpAsButton		= null;

		// Slide distance for Rise and Hide. For example, a 1920-high screen gives 0.67175*1920 ≈
		// 1289.8 units below rest.
		initPosY						= -scrollBGHeight;
	}

	/// <summary>
	/// リストの更新
	/// </summary>
	public void setList()
	{
		// Rebuilds the current page from user data: setItem refilters, the label and arrows are
		// updated, and up to listMax icons starting at pageNow*listMax are created under
		// listParent. Scroll limits, marks and bar visibility are then recomputed. It runs after
		// each item reply and each page change, and ends by clearing the indicator and load mask.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData appgamedata					= AppFunc.Instance().getGameData();
		AppUserData appuserdata					= AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase>	txtbasedelegate		; txtbasedelegate	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texbasedelegate		; texbasedelegate	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3					txtbasevec3				= new Vector3(0f, 0f, 0f);
		string					numtext;
		float					localScaleX;
		float					localScaleY;
		Rect[]					imgrect;
		int[]					imgint;
		GameObject				imgobj;

		int						pageCols				= 0;

		// ドラッグ補正値初期化
		impact					= 0f;

		// GameObject初期化
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(numlist);

		// リスト親の座標初期化
		listParent.transform.position		= new Vector3(0f, 0f, 0f);
		listParent.transform.localPosition	= new Vector3(0f, 0f, 0f);

		// ソート処理
		setItem();

		CommonFunc.Instance().debugLog(itemList.Count);

		// ページ変数計算
		pageMax								= (int)Math.Ceiling((float)itemList.Count / (float)12.0);

		// ページ変数計算
		numtext								= (pageNow + 1).ToString();
		// The label is "pageNow+1/pageMax": 25 items on page 2 give ceil(25/12) = 3 and "2/3".
		// With no items pageMax is 0, the label becomes "0/0", and the page object is hidden
		// below.
		if (itemList.Count <= 0)
		{
			numtext							= "0";
		}
		numtext								= numtext
			+ "/" + pageMax.ToString();

		pageObj.GetComponent<GUI3DTextBase>().ChangeText(numtext);
		// ページ変数判定ボタン
		if (pageMax > 1)
		{
			// Previous shows only from the second page on.
			if (pageNow <= 0)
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
		if (pageMax > 1)
		{
			// Next shows only while a later page exists: with pageMax 3 and pageNow 2, 3-3 = 0, so
			// it hides.
			if ((pageMax - (pageNow + 1)) <= 0)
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

		if (pageMax <= 0)
		{
			pageObj.SetActive(false);
		}
		else
		{
			pageObj.SetActive(true);
		}

		// n indexes itemList across all pages, while pageCols counts icons on this page. pageNow 1
		// starts at n = 12 with pageCols 0.
		for (int n = (pageNow * listMax); n < itemList.Count; n++)
		{
			AppItem itemdata					= appgamedata.getItemData(itemList[n].itemId);

			// 子項目追加
			texbasedelegate.onDown				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnListDown);
			texbasedelegate.onDrag				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnListDrag);
			texbasedelegate.onUp				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnListUp);
			texbasedelegate.onUpAsButton		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnListTap);

			imgrect								= new Rect[1];
			imgint								= new int[]{ 9 };
			imgrect								= CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgint);
			// The icon's id is n, the whole-list index, which OnListTap uses to read
			// itemList[gui.id].
			imgobj								= GUI3DTextureBase.Instantiate(n,
                                                     txtbasevec3, imgrect, textureImagePaths[imgint[0]], baseMaterial,
                                                     appgamedata.m_ScaleGUI,
                                                     texbasedelegate, GUIDefine.GUIAnchor.MiddleCenter, false,
                                                     -1);
			imgobj.transform.position		= parentScrollBG.transform.position;
			// Even counts go half an icon up and odd counts half an icon down. With columnCnt 2
			// and icon size s, pageCols 5 lands in slot 2 of the lower row, at x = -w/2 + s/2 + 2s
			// from the strip centre.
			localScaleX						= -scrollBGWidth / 2f + imgobj.transform.localScale.x / 2f
												+ imgobj.transform.localScale.x * (pageCols / columnCnt);
			localScaleY						= imgobj.transform.localScale.y / 2f
												* ((pageCols % columnCnt == 0) ? 1 : -1);
			imgobj.transform.Translate(localScaleX, localScaleY, -0.0001f);
			imgobj.transform.parent			= listParent.transform;
			imgobj.layer						= 15;
			imgobj.GetComponent<GUI3DTextureBase>().setItemImageTexture(
				string.Empty, ItemKind.Item, itemList[n].itemId, TextureSizeKind.S, 0);
			listBase.Add(imgobj);

			texbasedelegate.onUp				= null;

			// 表示数
			numtext								= itemList[n].num.ToString();
			imgobj								= GUI3DTextBase.Instantiate(
				0, 
				numtext, 
				txtbasevec3, 
				TextAnchor.MiddleCenter, 
				TextAlignment.Center,
				42, 
				Color.black, 
				txtbasedelegate, 
				baseTextMaterial);
			// listBase[pageCols] is the icon just added for this item. The count text is shifted
			// from its centre by minus half the icon width on both axes, then by 77.52% of its
			// width and 12.07% of its height.
			imgobj.transform.position		= listBase[pageCols].transform.position;
			imgobj.transform.Translate(-listBase[pageCols].transform.localScale.x / 2f, -listBase[pageCols].transform.localScale.x / 2f, 0f);
			localScaleX						= listBase[pageCols].transform.localScale.x * 0.7752f;
			localScaleY						= listBase[pageCols].transform.localScale.y * 0.1207f;
			imgobj.transform.Translate(localScaleX, localScaleY, -0.0001f);
			imgobj.layer					= 15;
			imgobj.transform.parent			= listParent.transform;
			numlist.Add(imgobj);

			// 実質的には12個程度
			pageCols++;
			// One page never holds more than listMax icons, even when more items remain.
			if (pageCols >= listMax)
			{
				break;
			}
		}
		
		// 解説文
		numtext								= string.Empty;
		// The message appears only when this page built no icon.
		if (listBase.Count <= 0)
		{
			numtext							= "回復アイテムは所持していません。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(numtext);

		// リスト範囲計算
		dragLmtLeft							= parentScrollBG.transform.position.x - scrollBGWidth / 2f;
		dragLmtRight						= parentScrollBG.transform.position.x + scrollBGWidth / 2f;
		scrollBtmTrans						= 0f;
		if (listBase.Count > 0)
		{
			// Column count is ceil(count/columnCnt), so 5 icons make 3 columns. A page narrower
			// than the strip gives a negative value, which is clamped to 0 so it cannot scroll.
			scrollBtmTrans					= listBase[0].transform.localScale.x * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGWidth;
			if (scrollBtmTrans < 0f)
			{
				scrollBtmTrans				= 0f;
			}
		}

		// The page starts unscrolled, so nothing is hidden on the left. The right mark shows when
		// the last icon's right edge, minus 30% of its width, reaches dragLmtRight or beyond.
		scrollUpMark.SetActive(false);
		if (listBase.Count > 0)
		{
			if (dragLmtRight > (listBase[(listBase.Count - 1)].transform.position.x + listBase[(listBase.Count - 1)].transform.localScale.x / 2f
				- listBase[(listBase.Count - 1)].transform.localScale.x * 0.3f))
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		else
		{
			scrollDownMark.SetActive(false);
		}

		scrollBarList.SetActive(false);
		// The bar appears only when the last icon's right edge is past the right limit, so the
		// page is wider than the strip.
		if (listBase.Count > 0)
		{
			if (dragLmtRight < (listBase[(listBase.Count - 1)].transform.position.x + listBase[(listBase.Count - 1)].transform.localScale.x / 2f))
			{
				scrollBarList.SetActive(true);
			}
		}

		// Clears the indicator raised at the start of the method.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// id 0 steps back and id 1 steps forward, with clamping to 0 and to pageMax-1. Any other id
	/// only resets impact and rebuilds.
	/// </summary>
	public void OnPage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		AppGameData	appgamedata		= AppFunc.Instance().getGameData();

		switch (gui.id)
		{
		case 0:
			// 一番目以下にはしない
			pageNow--;
			if (pageNow < 0)
			{
				pageNow = 0;
			}
			break;
		case 1:
			// MAX以上にはしない
			pageNow++;
			if ((pageNow + 1) > pageMax)
			{
				pageNow = pageMax - 1;
			}
			break;
		}
		impact = 0f;
		setList();
	}
	
	/// <summary>
	/// Returns the button to frame 0, starts the slide-out and calls
	/// parentBase.apRecoverBtnActive(false).
	/// </summary>
	public void OnEnd(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);

		// 直ちに戻る演出が入る
		Hide();
		parentBase.apRecoverBtnActive(false);

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Frame 1 while held. Up and exit both restore frame 0, so sliding off the button without
	/// releasing also resets it.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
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
	/// ショートメニュー演出関連
	/// </summary>
	public void Rise()
	{
		// Drops the object by initPosY, then Update steps it up consMoveY per frame until y passes
		// 0. Rise only activates the object, and the view objects come from setActive(true).
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime				= 1;
		isAnime					= true;
		moveY					= consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Starts the slide-out. It reuses moveY, which Update set negative when the rise finished; a
	/// rise cut short still has a positive step, so it is set here.
	/// </summary>
	public void Hide()
	{
		if (moveY > 0f)
		{
			moveY					= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
		// Update's -1 branch keeps translating by moveY until y is at or below initPosY, then
		// tears the view down.
		dirAnime				= -1;
		isAnime					= true;
	}

	/// <summary>
	/// Translate is relative, so this moves from wherever the object is. The hide branch in Update
	/// resets the position to the origin, so the next Rise starts from 0.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0f, initPosY, 0f);
	}

	/// <summary>
	/// リスト部挙動
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui)
	{
		// Starts a gesture: pastX and initTouchPos take the press x. Clearing impact and isImpact
		// stops any inertia still running from the previous release.
		AppGameData appgamedata	= AppFunc.Instance().getGameData();
		pastX					= Input.mousePosition.x;
		isDraged				= false;

		// タップ判定用変数
		initTouchPos			= Input.mousePosition.x;
		isInitTap				= true;

		// ドラッグ補正値初期化
		impact					= 0f;
		isImpact				= false;
	}

	/// <summary>
	/// Hands the last drag delta in impact to Update, which keeps scrolling and slows down.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		isImpact				= true;
	}

	/// <summary>
	/// Opens the detail view for the tapped icon only when three conditions hold: the gesture was
	/// not a drag, the pointer lies within the strip horizontally, and it ended within a fifth of
	/// the screen width of the press.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui)
	{
		if (!isDraged)
		{
			AppGameData appgamedata	= AppFunc.Instance().getGameData();

			// スクロール範囲外の場合はスルー
			if (parentScrollBG.transform.position.x - scrollBGWidth / 2f > Input.mousePosition.x - appgamedata.m_screen_width / 2f
				||parentScrollBG.transform.position.x + scrollBGWidth / 2f < Input.mousePosition.x - appgamedata.m_screen_width / 2f)
			{
				return;
			}

			//初期マウス押下位置から一定以上離れたらスルー
			if (Math.Abs(initTouchPos - Input.mousePosition.x) > appgamedata.m_screen_width / 10.0f * 2 )
			{
				return;
			}

			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			// ドラッグ補正値初期化
			impact				= 0f;
			
			CommonFunc.Instance().debugLog(gui.id);
			
			parentBase.shortMenuApRecItemDetail.setActive(true);
			// gui.id is the whole-list index from setList, so the lookup picks the right item on
			// any page.
			parentBase.shortMenuApRecItemDetail.setInfo(itemList[gui.id].itemId);
		}
	}

	/// <summary>
	/// Moves listParent by the pointer delta unless that would pull the first icon's left edge
	/// right of dragLmtLeft or the last icon's right edge left of dragLmtRight. In those cases it
	/// snaps to 0 or -scrollBtmTrans instead. It also decides drag versus tap, stores the delta for
	/// inertia and updates the scroll marks.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData appgamedata	= AppFunc.Instance().getGameData();
		nowX					= Input.mousePosition.x;
		float listLeft;
		if (listBase.Count > 0)
		{
			listLeft			= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2f;
		}
		else
		{
			listLeft			= dragLmtLeft;
		}
		float listRight;
		if (listBase.Count > 0)
		{
			listRight			= listBase[(listBase.Count - 1)].transform.position.x + listBase[(listBase.Count - 1)].transform.localScale.x / 2f;
		}
		else
		{
			listRight			= dragLmtRight;
		}
		// For limits -350..350 with the first icon's left edge at -350, dragging +20 gives -330,
		// which is greater than -350, so moveX becomes 0 and the list cannot scroll past its
		// start.
		if (dragLmtLeft < listLeft + (nowX - pastX)
			|| dragLmtRight > listRight + (nowX - pastX))
		{
			// 端ならそれ以上動かさない
			if (dragLmtLeft < listLeft + (nowX - pastX))
			{
				moveX			= 0f;
			}
			else
			{
				moveX			= -scrollBtmTrans;
			}
		}
		else
		{
			// 端じゃないならドラッグ
			moveX				= listParent.transform.localPosition.x + (nowX - pastX);
			isDraged			= true;
		}
		listParent.transform.localPosition	= new Vector3(moveX, (listParent.transform.localPosition.y)
		    , listParent.transform.localPosition.z);
		// Overwrites the flag set above: any movement in this call counts as a drag, and the tap
		// test below can clear it again.
		isDraged				= !(pastX == nowX);

		// タップ判定
		if (isInitTap)
		{
			float diff			;
			if (initTouchPos > nowX)
			{
				diff			= initTouchPos - nowX;
			}
			else
			{
				diff			= nowX - initTouchPos;
			}

			// 10dots未満ならタップとみなす
			if (diff < 10f)
			{
				isDraged			= false;
			}
			else
			{
				// Once the pointer has moved 10 or more, the tap window stays closed for the rest
				// of the gesture, so later small moves still count as drags.
				isInitTap			= false;
			}
		}

		// This frame's delta. When OnListUp fires, it becomes the release speed.
		impact				= nowX - pastX;

		// スクロールマーク判定
		if (listBase.Count > 0)
		{
			// Edges are pulled 30% of an icon width inward, so a mark shows only when more than
			// 30% of an end icon is hidden.
			listLeft			= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2f + listBase[0].transform.localScale.x * 0.3f;
		}
		else
		{
			listLeft			= dragLmtLeft;
		}
		if (listBase.Count > 0)
		{
			listRight			= listBase[(listBase.Count - 1)].transform.position.x + listBase[(listBase.Count - 1)].transform.localScale.x / 2f
				- listBase[(listBase.Count - 1)].transform.localScale.x * 0.3f;
		}
		else
		{
			listRight			= dragLmtRight;
		}

		if (listBase.Count > 0)
		{
			// Marks change only while an end icon is hidden by more than that margin. Otherwise
			// both keep their previous state.
			if (dragLmtLeft >= listLeft
				|| dragLmtRight <= listRight)
			{
				// 上のスクロールマーク判定
				if (dragLmtLeft < listLeft + (nowX - pastX))
				{
					scrollUpMark.SetActive(false);
				}
				else
				{
					scrollUpMark.SetActive(true);
				}
				
				// 下のスクロールマーク判定
				if (dragLmtRight > listRight + (nowX - pastX))
				{
					scrollDownMark.SetActive(false);
				}
				else
				{
					scrollDownMark.SetActive(true);
				}
			}
		}

		// Saved so the next call measures its delta from here.
		pastX					= nowX;
	}

////////////////////////////////////////////////////////////////////////////////////
//////## UPDATE ##//////
////////////////////////////////////////////////////////////////////////////////////
	private void Update()
	{
		// Called each frame while active. States go SetList → SetListWait → UpdateMsk → Update,
		// and only the last state runs animation, inertia and the scroll bar, so none of these
		// work until the item request has been answered.
		switch (scene)
		{
		case Scene.SetList:
			getServerItem();
			scene			= Scene.SetListWait;
			break;
		case Scene.SetListWait:
			// Waits until ApiRequest raises server_request, then clears it so the next request
			// starts from false.
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
				CommonFunc.Instance().debugLog("scene SetListWait");

				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

				scene		= Scene.UpdateMsk;

				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene			= Scene.Update;
			break;
		case Scene.Update:
			// ショートメニューゲージアニメ
			if (isAnime)
			{
				AppGameData appgamedata	= AppFunc.Instance().getGameData();
				// The step is applied before the stop test. A rise snaps to the origin once y
				// passes 0, and a hide stops at or below initPosY.
				gameObject.transform.Translate(0f, moveY, 0f);
				switch (dirAnime)
				{
				case 1:
					if (moveY > 0f)
					{
						if (gameObject.transform.position.y > 0f)
						{
							gameObject.transform.position	= new Vector3(0f, 0f, 0f);
							// Stores a negative step ready for Hide, which recomputes moveY only
							// while it is positive.
							moveY					= -consMoveY * appgamedata.m_screenGUIRect.height * 5f;
							isAnime					= false;
						}
					}
					break;
				case -1:
					if (gameObject.transform.position.y <= initPosY)
					{
						moveY					= consMoveY * appgamedata.m_screenGUIRect.height;
						isAnime					= false;
						// setActive(false) destroys the view. The position is then reset to the
						// origin so the next SetInitPosition offsets from 0.
						setActive(false);
						gameObject.SetActive(false);
						gameObject.transform.position	= new Vector3(0f, 0f, 0f);
					}
					break;
				}
			}

			// 補正スクロール動作
			if (isImpact)
			{
				// Inertia uses the same clamp and mark logic as OnListDrag, with impact in place
				// of the pointer delta, and repeats each frame until impact reaches 0.
				AppGameData appgamedata	= AppFunc.Instance().getGameData();

				float listLeft;
				if (listBase.Count > 0)
				{
					listLeft			= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2f;
				}
				else
				{
					listLeft			= dragLmtLeft;
				}
				float listRight;
				if (listBase.Count > 0)
				{
					listRight			= listBase[(listBase.Count - 1)].transform.position.x + listBase[(listBase.Count - 1)].transform.localScale.x / 2f;
				}
				else
				{
					listRight			= dragLmtRight;
				}
				if (dragLmtLeft < listLeft + impact
					|| dragLmtRight > listRight + impact)
				{
					// 端ならそれ以上動かさない
					if (dragLmtLeft < listLeft + impact)
					{
						moveX				= 0f;
					}
					else
					{
						moveX				= -scrollBtmTrans;
					}
				}
				else
				{
					// 端じゃないならドラッグ
					moveX					= listParent.transform.localPosition.x + impact;
					isDraged				= true;
				}
				listParent.transform.localPosition	= new Vector3(moveX, (listParent.transform.localPosition.y)
				    , listParent.transform.localPosition.z);
		
				// スクロールマーク判定
				if (listBase.Count > 0)
				{
					listLeft				= listBase[0].transform.position.x - listBase[0].transform.localScale.x / 2f + listBase[0].transform.localScale.x * 0.3f;
				}
				else
				{
					listLeft				= dragLmtLeft;
				}
				if (listBase.Count > 0)
				{
					listRight				= listBase[(listBase.Count - 1)].transform.position.x + listBase[(listBase.Count - 1)].transform.localScale.x / 2f
						- listBase[(listBase.Count - 1)].transform.localScale.x * 0.3f;
				}
				else
				{
					listRight				= dragLmtRight;
				}
		
				if (listBase.Count > 0)
				{
					if (dragLmtLeft >= listLeft
				    || dragLmtRight <= listRight)
					{
						// 上のスクロールマーク判定
						if (dragLmtLeft < listLeft + impact)
						{
							scrollUpMark.SetActive(false);
						}
						else
						{
							scrollUpMark.SetActive(true);
						}
			
						// 下のスクロールマーク判定
						if (dragLmtRight > listRight + impact)
						{
							scrollDownMark.SetActive(false);
						}
						else
						{
							scrollDownMark.SetActive(true);
						}
					}
				}
		
				isDraged					= !(pastX == nowX);
		
				// Decays by m_ScaleGUI per frame. With impact 5 and scale 1, the list moves 5, 4,
				// 3, 2, 1 (15 in total) and stops when impact hits 0. An impact of exactly 0 takes
				// the else branch and stops after one frame.
				if (impact > 0f)
				{
					impact						-= 1f * appgamedata.m_ScaleGUI;
					if (impact <= 0f)
					{
						isImpact				= false;
					}
				}
				else
				{
					impact						+= 1f * appgamedata.m_ScaleGUI;
					if (impact >= 0f)
					{
						isImpact				= false;
					}
				}
			}

			// スクロールバー操作
			float scrollTrun	= 0f;
			// Maps the offset onto the bar: scrollTrun = scrollBGWidth * listParent world x /
			// scrollable width. With a scrollable width of 200, a strip of 700 and the list at
			// -100, scrollTrun is -350, so the bar sits 350 right of scrollBarInitPos. At -200 it
			// has moved the full strip width.
			if (listBase.Count > 0)
			{
				float scTmp	= listBase[0].transform.localScale.x * (float)Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGWidth;
				if (scTmp > 0f)
				{
					float chk	= listParent.transform.position.x;
					scrollTrun	= scrollBGWidth * chk / scTmp; 
				}

				scrollBarList.transform.position	= new Vector3(scrollBarInitPos.x - scrollTrun, scrollBarList.transform.position.y, scrollBarList.transform.position.z);
			}
			break;
		}
	}

	/// <summary>
	/// 利用アイテム取得
	/// </summary>
	public void getServerItem()
	{
		// Posts "user.get_item" with the fixed id parameter shown, and getRequestAvatarItem
		// handles the reply. It is called from Update's SetList state.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		Hashtable ht		= new Hashtable();
		ht.Add("id", "8");
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.get_item", ht, getRequestAvatarItem, false);
	}
	
	/// <summary>
	/// Returns at once, without rebuilding the list, when serverRequestState rejects the result.
	/// Otherwise it stores the reply's parts in user data on success, or shows an error window
	/// whose button hides this menu and changes to the Title scene. In both branches setList then
	/// redraws from the user data present.
	/// </summary>
	public void getRequestAvatarItem(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAvatarItem");
		
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppUserData appuserdata		= AppFunc.Instance().getUserData();
			CommonFunc.Instance().debugLog("RequestPossData ok");

			// Json.Deserialize yields dictionaries and lists. Missing or null keys are skipped,
			// which leaves that part of the user data as it was.
			IDictionary	rootJsonAry		= (IDictionary)Json.Deserialize(result.text);
			
			// ユーザデータ
			if (rootJsonAry.Contains("user") && rootJsonAry["user"] != null)
			{
				IDictionary	userData	= (IDictionary)rootJsonAry["user"];
				appuserdata.setUserWarehouse(userData, null);
			}
			
			// サポートアイテム取得
			if (rootJsonAry.Contains("support_item") && rootJsonAry["support_item"] != null)
			{
				// This local shadows the itemList field. The field is refilled from appuserdata by
				// setItem inside setList.
				IList	itemList		= (IList)rootJsonAry["support_item"];
				appuserdata.setItem(itemList);
			}
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase>	texbasedelegate	= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string			resultText	= string.Empty;
			resultText		= "所持アイテム取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(resultText);
			
			// The button closes the error window and this menu, then changes to the Title scene.
			texbasedelegate.onUpAsButton	= (gui) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.apRecoverBtnActive(false);
				
				CommonFunc.Instance().changeScene("Title", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texbasedelegate);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}

		setList();
	}

	/// <summary>
	/// Keeps only items with a count above zero, in the ApRecover category, that pass
	/// checkAppItemInterval. Order follows m_item.
	/// </summary>
	public void setItem()
	{
		// Clearing first means the result reflects only the current user data. Any item failing a
		// test is skipped with continue.
		AppGameData appgamedata	= AppFunc.Instance().getGameData();
		AppUserData appuserdata	= AppFunc.Instance().getUserData();
		itemList.Clear();
		foreach (UserItem value in appuserdata.m_item)
		{
			// Zero or negative counts are skipped before the item data lookup.
			if (value.num <= 0)
			{
				continue;
			}

			AppItem itemdata				= appgamedata.getItemData(value.itemId);

			// カテゴリ判定
			if (itemdata.category != ItemCategoryEnum.ApRecover)
			{
				continue;
			}

			// インターバル有無
			if (!appgamedata.checkAppItemInterval(itemdata.id))
			{
				continue;
			}

			itemList.Add(value);
		}
	}
}
