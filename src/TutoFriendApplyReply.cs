/*
 * Builds and drives a tutorial copy of a friend-request list screen made of textured 3D quads and
 * 3D texts. Instantiate attaches the component and Init sets up empty collections. setActive(true)
 * then builds the whole GUI through InitView, which packs one texture atlas and calls btnCurtain
 * to lay covers over the buttons. Tutorial steps call the setTutoFriendEntry methods to fill rows
 * through setList, point an arrow cursor and rebind taps so they advance the tutorial. Touch
 * handlers and the Update state machine share the drag fields and impact to scroll listParent
 * between limits, with inertia, scroll marks and a scroll bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GUIDefine;

/// <summary>
/// The component is created hidden by Init. Every GUI object hangs under the GUI root that InitView
/// builds and setActive(false) destroys.
/// </summary>
public class TutoFriendApplyReply : MonoBehaviour {
	//背景スクロール
	public List<GameObject> scrollBGs;
	/// <summary>
	/// Init multiplies this by the screen width, so after Init it holds a world width rather than a
	/// fraction: 0.75182 × 960 ≈ 721.7.
	/// </summary>
	public float scrollBGWidth = 0.75182f;			//スクロール枠の幅（Viewの割合）
	/// <summary>
	/// Like scrollBGWidth, this becomes a world height in Init, and all scroll limits and row
	/// layout in setList are measured against it.
	/// </summary>
	public float scrollBGHeight = 0.66925f;			//スクロール枠の高さ（Viewの割合）
	public GameObject parentScrollBG;
	public Material matScrollBG;

	public bool maskFlag = false;
	
	/// <summary>
	/// Update steps this through Circle, CircleWait, SetList, UpdateMsk and then stays in Update.
	/// OnTab and OnPageBtn set it back to Circle to run the sequence again.
	/// </summary>
	public TutoFriendApplyReply.Scene scene = Scene.Circle;
	
	/// <summary>
	/// InitView clears this to false when it builds the GUI.
	/// </summary>
	public bool initCreateFlag = true;
	
	/// <summary>
	/// Created with empty text and left hidden by InitView.
	/// </summary>
	public GameObject nullText;
	
	public enum Scene
	{
		Circle,
		CircleWait,
		SetList,
		UpdateMsk,
		Update,
	}
	
	//	タッチ位置取得用
    public float initTouchPos;
    /// <summary>
    /// Stays true from the press until the finger has moved at least 10 pixels from initTouchPos.
    /// Until then OnListDrag keeps isDraged false, so small wobbles still count as taps.
    /// </summary>
    public bool isInitTap;
	/// <summary>
	/// Per-event vertical drag delta saved by OnListDrag and reused as the inertia speed in Update.
	/// Each frame Update moves it toward zero by m_ScaleGUI.
	/// </summary>
	public float impact = 0;
	/// <summary>
	/// Set by OnListUp and cleared by OnListDown or by Update once impact crosses zero; while true,
	/// Update keeps scrolling the list.
	/// </summary>
	public bool isImpact = false;
	
	//1ページ当たり表示のカラム数
	public int columnCnt = 2;
	/// <summary>
	/// Largest y the list root may be moved to: the total row height minus the frame height, never
	/// below 0. OnListDrag and Update snap to it at the bottom end.
	/// </summary>
	public float scrollBtmTrans = 0;
	/// <summary>
	/// World position of the scroll bar at the top of the frame; Update moves the bar down from
	/// here in proportion to the scroll offset.
	/// </summary>
	public Vector3 scrollBarInitPos = new Vector3();
	
	/// <summary>
	/// The order of these paths is load-bearing: every rectNum index used later picks the atlas
	/// rectangle of the path at that index. Inserting or removing a path shifts every later index.
	/// </summary>
	public string[] textureImagePaths;
	/// <summary>
	/// Source textures loaded from the paths; InitView nulls each entry once they are packed so
	/// they can be unloaded.
	/// </summary>
	public Texture2D[] texBase;
	/// <summary>
	/// Atlas that all path textures are packed into; destroyed in OnDestroy and setActive(false).
	/// </summary>
	public Texture2D texMain;
	/// <summary>
	/// UV rectangle of each packed texture, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	
	/// <summary>
	/// First built on texMain, then replaced by the background's shared material so every later
	/// quad reuses one material.
	/// </summary>
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public List<Texture2D> listTexMain;
	public List<Material> listBaseMaterial;
	
	/// <summary>
	/// One cell background per shown user. Index i here, in each per-field row list and in userList
	/// all describe the same user.
	/// </summary>
	public List<GameObject>		listBase { get; private set; }
	
	//スクロールバー
	public GameObject scrollBarList { get; private set; }
	/// <summary>
	/// Hint marks at the top and bottom of the frame, shown when more rows lie beyond that edge.
	/// </summary>
	public GameObject scrollUpMarkList { get; private set; }
	public GameObject scrollDownMarkList { get; private set; }
	
	/// <summary>
	/// Owner screen that supplies the GUI parent, the short menu, the per-field layout vectors, the
	/// tutorial state and the profile popup.
	/// </summary>
	public TutorialBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject listParent { get; private set; }
	public GameObject background { get; private set; }
	public GameObject backBtn { get; private set; }
	/// <summary>
	/// requestBtn and applyBtn are the two tabs, with ids 0 and 1; setList and OnTab compare these
	/// ids with (int)m_friendApplyKind.
	/// </summary>
	public GameObject requestBtn { get; private set; }
	public GameObject applyBtn { get; private set; }
	public GameObject searchBtn { get; private set; }
	
	/// <summary>
	/// Cover quads built by btnCurtain from atlas index 28, each laid exactly over its button
	/// slightly nearer the camera.
	/// </summary>
	public GameObject backBtnCur { get; private set; }
	public GameObject requestBtnCur { get; private set; }
	public GameObject applyBtnCur { get; private set; }
	public GameObject searchBtnCur { get; private set; }

	public GameObject listBelt { get; private set; }
	public GameObject listTitle { get; private set; }

	/// <summary>
	/// Page buttons with ids 0 and 1, which OnPageBtn reads to step the page back or forward;
	/// InitView creates them hidden.
	/// </summary>
	public GameObject leftBtn { get; private set; }
	public GameObject rightBtn { get; private set; }
	

	public CircleData circleData;
	public List<CircleUserData> circleUserData;
	public List<CircleMemberUsers> circleMemberUsers;
	public List<SimpleUserData> simpleUsers;
	public List<CircleSimpleCircle> simpleCircles;
	
	/// <summary>
	/// Users shown as rows by setList; setTutoFriendEntry130 replaces it and setTutoFriendEntry170
	/// empties it.
	/// </summary>
	public List<SimpleUserData> userList;
	
	/// <summary>
	/// Its send_friend_request count is the number setList shows when the Apply kind is selected.
	/// </summary>
	public FriendStatus friendStatus;
	
	/// <summary>
	/// True while the current touch counts as a drag; OnListTapUser and OnListTap ignore taps while
	/// it is set.
	/// </summary>
	public bool isDraged { get; private set; }
	
	/// <summary>
	/// moveY is the next local y of listParent; pastY and nowY are the previous and current mouse y
	/// of a drag.
	/// </summary>
	public float moveY { get; private set; }
	public float pastY { get; private set; }
	public float nowY { get; private set; }
	/// <summary>
	/// World y of the scroll frame's top and bottom edges, set by setList; content edges are
	/// compared against them to clamp scrolling.
	/// </summary>
	public float dragLmtTop { get; private set; }
	public float dragLmtBottom { get; private set; }
	
	/// <summary>
	/// Per-row objects built by setList, one entry per user in userList order, parallel to
	/// listBase.
	/// </summary>
	public List<GameObject>	listName { get; private set; }			//名前
	public List<GameObject> listLevel { get; private set; }			//農場レベル
	public List<GameObject> listKLevel { get; private set; }		//結婚レベル
	public List<GameObject> listFace { get; private set; }			//顔写真
	public List<GameObject> listFaceBG { get; private set; }		//性別背景
	public List<GameObject> listMarriage { get; private set; }	//ケッコン表示
	public List<GameObject> listWishType { get; private set; }		//タイプ
	public List<GameObject> listLastLogin { get; private set; }	//最終ログイン
	
	/// <summary>
	/// Texts placed by InitView; setList fills explainListText only when there are no rows.
	/// </summary>
	public GameObject explainText { get; private set; }					//フレンドなしのときの文章
	public GameObject explainListText { get; private set; }			//リストがないときの説明文
	
	//区分部
	public GameObject	tabParent { get; private set; }
	/// <summary>
	/// The tab buttons whose texture setList switches to show which kind is selected.
	/// </summary>
	public List<GameObject> tabList { get; private set; }
	
	public GameObject pageNumFrame { get; private set; }		//ページ数背景
	/// <summary>
	/// Recreated on every setList call, after the previous one is destroyed.
	/// </summary>
	public GameObject pageNumText { get; private set; }			//ページ数表示
	
	public int total_results { get; private set; }
	public int total_pages { get; private set; }
	/// <summary>
	/// Page index that OnPageBtn keeps between 0 and total_pages inclusive; setActive(true) resets
	/// it to 0.
	/// </summary>
	public int page { get; private set; }
	public GameObject totalResultText { get; private set; }
	
	/// <summary>
	/// Animated arrow pointing at the element the tutorial wants tapped; setTutoFriendEntry140 and
	/// setTutoFriendEntry180 position and show it.
	/// </summary>
	public GameObject tutoCursor { get; private set; }
	
	/// <summary>
	/// Creates a GameObject under the owner's GUI root, adds this component and runs Init on it.
	/// The returned component starts inactive until setActive(true) is called.
	/// </summary>
	public static TutoFriendApplyReply Instantiate(TutorialBase parent)
	{
		GameObject instance = new GameObject("TutoFriendApplyReply");
		instance.transform.parent = parent.GUI.transform;
		instance.AddComponent<TutoFriendApplyReply>();
		instance.GetComponent<TutoFriendApplyReply>().Init(parent);
		
		return instance.GetComponent<TutoFriendApplyReply>();
	}
	
	/// <summary>
	/// Call once per component: each call multiplies scrollBGWidth and scrollBGHeight by the screen
	/// size again.
	/// </summary>
	public void Init(TutorialBase parent)
	{
		//親クラスの設定
		parentBase = parent;
		
		scrollBGWidth		*=  AppFunc.Instance().getGameData().m_screenRect.width;				//スクロール枠の幅
		scrollBGHeight		*= AppFunc.Instance().getGameData().m_screenRect.height;			//スクロール枠の高さ
		
		scrollBGs = new List<GameObject>();
		// Material for the scroll frame pieces, passed to setOnePlanePopWindow in InitView.
		matScrollBG		= CommonFunc.Instance().createMaterial(1);
		
		scrollBarInitPos = new Vector3();
		
		//リスト
		listBase	= new List<GameObject>();

		circleMemberUsers = new List<CircleMemberUsers>();							//リスト用ユーザー
		circleUserData = new List<CircleUserData>();							//リスト用ユーザー
		
		simpleCircles = new List<CircleSimpleCircle>();			//リスト用サークル
		
		simpleUsers = new List<SimpleUserData>();
		userList = new List<SimpleUserData>();
		
		listName				= new List<GameObject>();
		listLevel				= new List<GameObject>();
		listKLevel			= new List<GameObject>();
		listFace			= new List<GameObject>();
		listFaceBG		= new List<GameObject>();
		listMarriage			= new List<GameObject>();
		listWishType		= new List<GameObject>();
		listLastLogin	= new List<GameObject>();
		
		friendStatus = new FriendStatus();
		
		total_results = 0;
		total_pages = 0;
		
		// Leaves the object hidden; nothing is built until setActive(true) runs InitView.
		this.gameObject.SetActive(false);
		
		//区分部初期化
		tabList = new List<GameObject>();
	}
	
	/// <summary>
	/// Releases the atlas and both materials, then runs the hide path, which destroys them again
	/// along with the GUI tree and turns off the short menu.
	/// </summary>
	public void OnDestroy()
	{
		GameObject.Destroy(texMain);
		GameObject.Destroy(baseMaterial);
		GameObject.Destroy(baseTextMaterial);
		
		setActive (false);
	}
	
	/// <summary>
	/// Hiding tears the screen down and showing rebuilds it from scratch through InitView, so each
	/// activation creates a fresh atlas, material and object tree.
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive (isActive);
		
		if(!isActive) {
			
			GameObject.Destroy(texMain);
			GameObject.Destroy(baseMaterial);
			GameObject.Destroy(baseTextMaterial);
			
			// listParent lives under GUI, so destroying GUI also removes every row object built by
			// setList.
			GameObject.Destroy(listParent);
			GameObject.Destroy(GUI);
			
			parentBase.shortMenu.shortMenuActive (false, false);
			
		}
		else {
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The Reply kind is set before building so that a later setList selects the matching
			// tab and count text.
			gameData.setFriendApplyKind(FriendApplyKind.Reply);
			
			InitView();
			
			// Runs after InitView has dropped its texBase references, so the source textures that
			// now live only in the atlas can be released.
			Resources.UnloadUnusedAssets();
			
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			
			parentBase.shortMenu.shortMenuActive (false, false);
			
			// Each activation starts again at the first page.
			page = 0;
		}
	}
		
	/// <summary>
	/// Builds the whole static screen in one pass. The root objects come first, then the atlas and
	/// material, then each element positioned from the background or the scroll frame, and finally
	/// the button covers.
	/// </summary>
	public void InitView()
	{
		// Cleared because each activation adds the two tabs again.
		tabList.Clear();
		
		AppGameData 		gameData 			= AppFunc.Instance().getGameData();
		
		OnMouseDelegate <GUI3DTextBase>				onMouseText;
		onMouseText = new OnMouseDelegate<GUI3DTextBase>();
		
		OnMouseDelegate <GUI3DTextureBase>				onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 texturePosZero = new Vector3(0, 0, 0);
		
		{
			GUI = new GameObject("GUI");
			GUI.transform.parent = this.transform;
			
			listParent = new GameObject("List");
			listParent.transform.parent = GUI.transform;
			
			tabParent = new GameObject("Tab");
			tabParent.transform.parent = GUI.transform;
			
			parentScrollBG = new GameObject("parentScrollBG");
			parentScrollBG.transform.parent = GUI.transform;
			
			initCreateFlag = false;
			
			// Indices used below: 0 background, 2/3 back, 6/7 search, 22/23 left, 24/25 right, 4/5
			// request, 18/19 apply, 26 page frame, 10 and 11 marks, 12 bar, 13 cell, 14 face
			// background and face, 16/15 marriage mark, 28 covers.
			textureImagePaths = new string[]{
				"Image/GUI/Window/window_044",
				"Image/null",
				"Image/GUI/Button/button_295_0",
				"Image/GUI/Button/button_295_1",
				"Image/GUI/Tab/tab_065_0",
				"Image/GUI/Tab/tab_065_1",
				"Image/GUI/Button/button_262_0",
				"Image/GUI/Button/button_262_1",
				"Image/GUI/Button/button_258_0",
				"Image/GUI/Button/button_258_1",
				
				"Image/GUI/Parts/parts_020",
				"Image/GUI/Parts/parts_021",
				
				"Image/GUI/Item/scrollMark",
				"Image/GUI/Parts/parts_130",
				"Image/GUI/Parts/parts_017",
				"Image/GUI/Icon/icon_010",
				"Image/GUI/Icon/icon_011",
				"Image/GUI/Icon/icon_020",
			
				"Image/GUI/Tab/tab_066_0",
				"Image/GUI/Tab/tab_066_1",
				
				"Image/GUI/Parts/parts_128_0",
				"Image/GUI/Parts/parts_129_0",

				
				"Image/GUI/Button/button_259_0",
				"Image/GUI/Button/button_259_1",
				
				"Image/GUI/Button/button_260_0",
				"Image/GUI/Button/button_260_1",

				"Image/GUI/Parts/parts_127_0",
				"Image/GUI/Parts/parts_126",
				"Image/GUI/Item/button_curtain",
			};
			
			texBase = new Texture2D[textureImagePaths.Length];
			
			for(int i = 0; i < textureImagePaths.Length; i++){
				texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
			}
			
			//構成要素
			texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
			// Packs every source into one atlas with 1 pixel padding and at most 4096 pixels on a
			// side. rectUVs[i] is then the UV rectangle of textureImagePaths[i].
			rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
			
			baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
			baseMaterial.mainTexture = texMain;
			baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f);
			
			// Dropping the source references and forcing a collection lets the later
			// UnloadUnusedAssets free the separate textures.
			for(int i = 0; i < textureImagePaths.Length; i++){
				texBase[i] = null;
			}
			
			GC.Collect();
			
			Rect[] gui3DRect;
			int[] rectNum;
			string aa = string.Empty;
			
			//背景
			rectNum = new int[]{0};
			// Maps the chosen path indices to their UV rectangles. Buttons below pass two indices;
			// their handlers call ChangeTexture(1) on press and ChangeTexture(0) on release.
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// Layer 2 is Unity's built-in Ignore Raycast layer, so the background and the texts do
			// not catch touches. Buttons and the scroll frame keep the default layer and stay
			// touchable.
			background.layer = 2;
			background.transform.parent = GUI.transform;
			// Later quads are given this shared material instead of the one built above, so they
			// all draw with one material.
			baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			
			//テキスト
			aa = string.Empty;
			
			nullText = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleLeft, TextAlignment.Left, 40, Color.white, onMouseText, null );
			nullText.layer = 2;
			nullText.transform.parent = GUI.transform;
			nullText.SetActive(false);
			
			//テキスト
			baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			aa = string.Empty;
			explainText = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black, onMouseText, null);
			explainText.transform.position = background.transform.position;
			// Moves from the background centre to its bottom-left corner so the offsets that
			// follow are fractions of its size measured from that corner.
			explainText.transform.Translate(-background.transform.localScale.x / 2, -background.transform.localScale.y / 2, 0.0f);
			
			// Fractions of an 800-unit layout: with a background 800 wide and 800 high, the text
			// lands 500 across and 660 up from the corner.
			float x = background.transform.localScale.x * (500f / 800f);
			float y = background.transform.localScale.y * (660f / 800f);
			
			explainText.transform.Translate(x, y, -0.0001f);
			
			explainText.layer = 2;
			explainText.transform.parent = GUI.transform;
			
			// Back, search and page buttons only change their pressed look here; onUpAsButton
			// stays null, so releasing them triggers nothing until another handler is set with
			// SetOnMouseFunc.
			onMouseTexture.onDown		= new OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
			onMouseTexture.onUp			= new OnMouseDelegate<GUI3DTextureBase>.OnUp ( OnBtnUp   );
			onMouseTexture.onExit		= new OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
			onMouseTexture.onUpAsButton	= null;
			
			rectNum = new int[]{2, 3};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			backBtn = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			// Places the button at the screen point (1, 1), then shifts it left and down by half
			// its size so its edge, not its centre, sits on that point.
			backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
			backBtn.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, -0.0001f);
			backBtn.transform.parent = GUI.transform;
			
			rectNum = new int[]{6, 7};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			searchBtn = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			searchBtn.transform.position = backBtn.transform.position;
			// Search sits exactly one button width to the left of back.
			searchBtn.transform.Translate(-searchBtn.transform.localScale.x, 0f, 0f);
			searchBtn.transform.parent = GUI.transform;
			
			rectNum = new int[]{22, 23};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			leftBtn = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			leftBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.076f, 0.46f, background.transform.position.z));
			leftBtn.transform.Translate(0f, 0f, -0.0001f);
			leftBtn.transform.parent = GUI.transform;
			leftBtn.SetActive(false);
			
			rectNum = new int[]{24, 25};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			// Id 1 marks the right button for OnPageBtn, against id 0 on the left one.
			rightBtn = GUI3DTextureBase.Instantiate(1, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			rightBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.924f, 0.46f, background.transform.position.z));
			rightBtn.transform.Translate(0f, 0f, -0.0001f);
			rightBtn.transform.parent = GUI.transform;
			rightBtn.SetActive(false);
			
			//区分部
			onMouseTexture.onDown		= null;
			onMouseTexture.onUp			= null;
			onMouseTexture.onExit		= null;
			
			rectNum = new int[]{4, 5};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			requestBtn = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			requestBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3118f, 0.815f, background.transform.position.z));
			requestBtn.transform.Translate(0f, 0f, -0.0001f);
			requestBtn.transform.parent = GUI.transform;
			tabList.Add(requestBtn);
			
			rectNum = new int[]{18, 19};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			applyBtn = GUI3DTextureBase.Instantiate(1, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			applyBtn.transform.position = requestBtn.transform.position;
			// The apply tab sits one tab width to the right of the request tab and starts with
			// texture 1, the unselected look that setList also uses.
			applyBtn.transform.Translate(applyBtn.transform.localScale.x, 0f, 0f);
			applyBtn.transform.parent = GUI.transform;
			applyBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			tabList.Add(applyBtn);
			
			//背景スクロール
			//スクロール１
			onMouseTexture.onDown			= new OnMouseDelegate<GUI3DTextureBase>.OnDown( OnListDown );
			onMouseTexture.onDrag			= new OnMouseDelegate<GUI3DTextureBase>.OnDrag( OnListDrag );
			onMouseTexture.onUp				= new OnMouseDelegate<GUI3DTextureBase>.OnUp ( OnListUp );
			onMouseTexture.onUpAsButton	= null;
			
			AppTextureData textureData = AppFunc.Instance().getTextureData();
			CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_009_0"], textureData.scrollTexture["parts_009_0"],
																				scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, 
																				gameData.m_ScaleGUI , matScrollBG, 
																				FilterMode.Point, true, onMouseTexture);
			
			parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.433f, background.transform.position.z));
			// Pushed 10 units further back along z so the frame draws behind the rows and buttons.
			parentScrollBG.transform.Translate(0.0f, 0.0f, 10f);
			
			onMouseTexture.onDown			= null;
			onMouseTexture.onDrag			= null;
			onMouseTexture.onUp				= null;
			
			//ページ番号とレーンのフレーム
			rectNum = new int[]{26};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			pageNumFrame = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			pageNumFrame.transform.position =  CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9225f, 0.81f, background.transform.position.z));
			pageNumFrame.transform.Translate(0f, 0f, -0.0001f);
			// The page frame is shrunk to 70% width and 80% height after positioning, around its
			// centre.
			pageNumFrame.transform.localScale = new Vector3(pageNumFrame.transform.localScale.x * 0.7f, pageNumFrame.transform.localScale.y * 0.8f, pageNumFrame.transform.localScale.z);
			pageNumFrame.transform.parent = GUI.transform;
			
			//スクロール上マーク
			rectNum = new int[]{10};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			scrollUpMarkList = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			// The up mark goes to the frame's top edge, then half its own height downward so it
			// sits inside the frame.
			scrollUpMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			scrollUpMarkList.transform.Translate(0f, (scrollBGHeight / 2f), -0.0001f);
			x = 0.0f;
			y = -scrollUpMarkList.transform.localScale.y / 2;
			scrollUpMarkList.transform.Translate( x, y, 0.0f);
			scrollUpMarkList.transform.parent = GUI.transform;
			scrollUpMarkList.layer = 2;
			scrollUpMarkList.SetActive(false);
			
			//スクロール下マーク
			rectNum = new int[]{11};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			scrollDownMarkList = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			// The down mark mirrors the up mark at the frame's bottom edge, nudged up by half its
			// height.
			scrollDownMarkList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			scrollDownMarkList.transform.Translate(0f, -(scrollBGHeight / 2f), -0.0001f);
			x = 0.0f;
			y = scrollDownMarkList.transform.localScale.y / 2;
			scrollDownMarkList.transform.Translate( x, y, 0.0f);
			scrollDownMarkList.transform.parent = GUI.transform;
			scrollDownMarkList.layer = 2;
			scrollDownMarkList.SetActive(false);
			
			//スクロールバー
			rectNum = new int[]{12};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			scrollBarList = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
			// The bar starts at the frame's top-right corner; scrollBarInitPos saves this spot as
			// the zero point for Update.
			scrollBarList.transform.Translate(scrollBGWidth / 2f, (scrollBGHeight / 2f), -0.0001f);
			x = 0.0f;
			y = 0.0f;
			scrollBarList.transform.Translate( x, y, 0.0f);
			scrollBarList.transform.parent = GUI.transform;
			scrollBarList.layer = 2;
			scrollBarList.SetActive(false);
			
			scrollBarInitPos = scrollBarList.transform.position;
			
			aa = string.Empty;
			explainListText = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, onMouseText, baseTextMaterial );
			explainListText.transform.position = parentScrollBG.transform.position;
			explainListText.transform.Translate( 0.0f, 0.0f, -0.0001f);
			explainListText.layer = 2;
			explainListText.transform.parent = GUI.transform;
			
			aa = string.Empty;
			totalResultText = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.white, onMouseText, baseTextMaterial );
			// Starts at the background's bottom-left corner; setList repeats this and then adds an
			// offset that depends on the selected kind.
			totalResultText.transform.position = new Vector3( background.transform.position.x , background.transform.position.y, requestBtn.transform.position.z);
			totalResultText.transform.Translate(-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);
			totalResultText.layer = 2;
			totalResultText.transform.parent = GUI.transform;
			
			// This Instantiate takes a loaded asset, so it resolves to Unity's Object.Instantiate,
			// not the static factory of this class.
			tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
			tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
			// The arrow is scaled to 75% of the GUI scale in x and y; z is left as loaded.
			tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * gameData.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.y * gameData.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.z);
			tutoCursor.transform.position = texturePosZero;
			tutoCursor.transform.Translate( 0.0f, 0.0f, -0.0001f);
			tutoCursor.layer = 2;
			tutoCursor.transform.parent = GUI.transform;
		}
		
		// Must run after every button exists, because each cover copies its button's position and
		// scale.
		btnCurtain();
	}
	
	/// <summary>
	/// Creates four cover quads from atlas index 28 over back, request, apply and search. Each
	/// copies its button's position and scale and sits 0.0001 nearer the camera. Their handler set
	/// is empty. setTutoFriendEntry180 hides the back cover and restores it once back is tapped.
	/// </summary>
	public void btnCurtain()
	{
		AppGameData 		gameData 			= AppFunc.Instance().getGameData();
		AppUserData			userData			= AppFunc.Instance().getUserData();
		
		OnMouseDelegate <GUI3DTextureBase>				onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		
		Rect[] gui3DRect;
		int[] rectNum;
		
		Vector3 texturePosZero = new Vector3(0, 0, 0);
		
		//戻る
		rectNum = new int[]{28};
		gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
		backBtnCur = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
		backBtnCur.transform.position = backBtn.transform.position;
		backBtnCur.transform.localScale = backBtn.transform.localScale;
		backBtnCur.transform.Translate(0f, 0f, -0.0001f);
		backBtnCur.transform.parent = GUI.transform;
		
		requestBtnCur = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
		requestBtnCur.transform.position = requestBtn.transform.position;
		requestBtnCur.transform.localScale = requestBtn.transform.localScale;
		requestBtnCur.transform.Translate(0f, 0f, -0.0001f);
		requestBtnCur.transform.parent = GUI.transform;
		
		applyBtnCur = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
		applyBtnCur.transform.position = applyBtn.transform.position;
		applyBtnCur.transform.localScale = applyBtn.transform.localScale;
		applyBtnCur.transform.Translate(0f, 0f, -0.0001f);
		applyBtnCur.transform.parent = GUI.transform;
		
		searchBtnCur = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
		searchBtnCur.transform.position = searchBtn.transform.position;
		searchBtnCur.transform.localScale = searchBtn.transform.localScale;
		searchBtnCur.transform.Translate(0f, 0f, -0.0001f);
		searchBtnCur.transform.parent = GUI.transform;
	}
	
	/// <summary>
	/// Rebuilds the list from userList. It clears the old rows, recreates the page text, updates
	/// the count text and tab looks, lays out one grid cell of objects per user, sets the
	/// empty-list message, and recomputes the scroll limits, marks and bar before hiding the
	/// loading indicator and mask.
	/// </summary>
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		
		AppGameData 		gameData 				= AppFunc.Instance().getGameData();
		AppUserData			myUserData			= AppFunc.Instance().getUserData();
		
		OnMouseDelegate <GUI3DTextBase>				onMouseText;
		onMouseText = new OnMouseDelegate<GUI3DTextBase>();
		
		OnMouseDelegate <GUI3DTextureBase>				onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 texturePosZero = new Vector3(0, 0, 0);
		
		float x, y;
		Rect[] gui3DRect;
		int[] rectNum;
		
		GameObject sample = null;
		
		int visible_num = 0;
		
		impact = 0;
		
		//削除前に原始的に戻しておく
		string aa = string.Empty;
		// parenrCancelArray detaches and destroys the old row objects and clears each list before
		// the lists are refilled.
		CommonFunc.Instance().parenrCancelArray( listBase );
		CommonFunc.Instance().parenrCancelArray( listName );			//名前
		CommonFunc.Instance().parenrCancelArray( listLevel );			//農場レベル
		CommonFunc.Instance().parenrCancelArray( listKLevel );		//結婚レベル
		CommonFunc.Instance().parenrCancelArray( listFace );			//顔写真
		CommonFunc.Instance().parenrCancelArray( listFaceBG );		//性別背景
		CommonFunc.Instance().parenrCancelArray( listMarriage );			//ケッコン表示
		CommonFunc.Instance().parenrCancelArray( listWishType );		//タイプ
		CommonFunc.Instance().parenrCancelArray( listLastLogin );	//最終ログイン
		
		GameObject.Destroy(pageNumText);
		
		// Resets the scroll offset so the new rows start at the top of the frame.
		listParent.transform.position = new Vector3(0, 0, 0);
		listParent.transform.localPosition = new Vector3(0, 0, 0);
		
		// The page text is always the fixed string shown here.
		aa = "1 / 1";
		pageNumText = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, onMouseText, baseTextMaterial );
		pageNumText.transform.position = pageNumFrame.transform.position;
		pageNumText.transform.Translate(0f, -pageNumFrame.transform.localScale.y * 0.02f, -0.0001f);
		pageNumText.layer = 2;
		pageNumText.transform.parent = GUI.transform;
		
		totalResultText.transform.position = new Vector3( background.transform.position.x , background.transform.position.y , requestBtn.transform.position.z);
		totalResultText.transform.Translate(-background.transform.localScale.x * 0.5f, -background.transform.localScale.y * 0.5f, -0.0001f);
		
		// Reply shows the number of rows in userList and Apply shows
		// friendStatus.send_friend_request. The two texts are shifted right by different fractions
		// of the background width, 0.3809 and 0.7271, and both 644/800 of its height up.
		if(gameData.m_friendApplyKind == FriendApplyKind.Reply)
		{
			totalResultText.GetComponent<GUI3DTextBase>().ChangeText(userList.Count.ToString() + "件の友達申請があります。");
			totalResultText.transform.Translate(background.transform.localScale.x * 0.3809f, background.transform.localScale.y * (644f/800f), 0f);
		}
		else if(gameData.m_friendApplyKind == FriendApplyKind.Apply)
		{
			totalResultText.GetComponent<GUI3DTextBase>().ChangeText(friendStatus.send_friend_request.ToString() + "件の友達申請中です。");
			totalResultText.transform.Translate(background.transform.localScale.x * 0.7271f, background.transform.localScale.y * (644f/800f), 0f);
		}
		
		/////////////////////////////////////////////////////////////////////////
		
		for(int t=0; t<tabList.Count; t++)
		{
			// The tab whose id equals the selected kind gets texture 0 and the other gets 1; if
			// (int)m_friendApplyKind is 1, applyBtn (id 1) gets 0 and requestBtn gets 1.
			if((int)gameData.m_friendApplyKind == tabList[t].GetComponent<GUI3DTextureBase>().id)
			{
				tabList[t].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:" + t);
			}
			else
			{
				tabList[t].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:" + t);
			}
		}
		
		/////////////////////////////////////////////////////////////////////////
		
		for(int i=0; i<userList.Count; i++)
		{
			SimpleUserData		userData		= userList[i];

			onMouseTexture.onDown			= null;
			onMouseTexture.onDrag			= null;
			onMouseTexture.onUp				= null;
			onMouseTexture.onUpAsButton		= null;
			
			rectNum = new int[]{13};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			// The cell's id is its row index i; its handlers are all null, so the cell itself
			// reacts to nothing.
			sample = GUI3DTextureBase.Instantiate(i, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			sample.transform.position = parentScrollBG.transform.position;
			// First aligns the cell's top-left corner with the frame's top-left corner by
			// offsetting half the frame minus half the cell.
			x = -(scrollBGWidth / 2f) + sample.transform.localScale.x / 2f;
			y = (scrollBGHeight / 2f) - sample.transform.localScale.y / 2f;
			sample.transform.Translate(x, y, 0f);
			// Then moves by grid slot: with columnCnt 2, visible_num 3 gives column 3 % 2 = 1 and
			// row 3 / 2 = 1, so one cell width right and one cell height down.
			x = (sample.transform.localScale.x) * ((float)visible_num % columnCnt);
			y = -(sample.transform.localScale.y) * (visible_num / columnCnt);
			sample.transform.Translate(x, y, -0.0001f);

			sample.transform.parent = listParent.transform;
			
			listBase.Add(sample);
			
			aa = userData.name;
			sample = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleLeft, TextAlignment.Left, 48, Color.black, onMouseText, baseTextMaterial );
			
			sample.transform.position = listBase[visible_num].transform.position;
			// Each field starts at its cell's bottom-left corner and then moves by the owner's
			// layout vector: x and y are fractions of the cell size and z is an absolute depth
			// step.
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecName.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecName.y;
			sample.transform.Translate(x, y, parentBase.vecName.z);
			
			sample.layer = 2;
			sample.transform.parent = listParent.transform;
			
			listName.Add(sample);
			
			aa = userData.level.ToString();
			sample = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, onMouseText, baseTextMaterial );
			
			sample.transform.position = listBase[visible_num].transform.position;
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecFarmLevel.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecFarmLevel.y;
			sample.transform.Translate(x, y, parentBase.vecFarmLevel.z);
			
			sample.layer = 2;
			sample.transform.parent = listParent.transform;
			
			listLevel.Add(sample);
			
			aa = userData.marriageLevel.ToString();
			sample = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Left, 44, Color.black, onMouseText, baseTextMaterial );
			
			sample.transform.position = listBase[visible_num].transform.position;
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecMarriageLevel.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecMarriageLevel.y;
			sample.transform.Translate(x, y, parentBase.vecMarriageLevel.z);
			
			sample.layer = 2;
			sample.transform.parent = listParent.transform;
			
			listKLevel.Add(sample);
			
			// The friendship and last-login fields show fixed texts rather than values from the
			// user data.
			aa = "--";
			sample = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, onMouseText, baseTextMaterial );
			
			sample.transform.position = listBase[visible_num].transform.position;
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecFriendShip.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecFriendShip.y;
			sample.transform.Translate(x, y, parentBase.vecFriendShip.z);
			
			sample.layer = 2;
			sample.transform.parent = listParent.transform;
			
			listWishType.Add(sample);
			
			aa = "0分前";
			sample = GUI3DTextBase.Instantiate(0, aa, texturePosZero, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, onMouseText, baseTextMaterial );
			
			sample.transform.position = listBase[visible_num].transform.position;
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecTime.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecTime.y;
			sample.transform.Translate(x, y, parentBase.vecTime.z);
			
			sample.layer = 2;
			sample.transform.parent = listParent.transform;
			
			listLastLogin.Add(sample);
			
			//背景
			rectNum = new int[]{14};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			sample = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			sample.transform.position = listBase[visible_num].transform.position;
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecFaceBG.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecFaceBG.y;
			sample.transform.Translate(x, y, parentBase.vecFaceBG.z);
			sample.transform.parent = listParent.transform;
			sample.layer = 2;
			// The face background is tinted by the user's sex using the shared colour helper.
			sample.renderer.material.color = CommonFunc.Instance().getSexBGColor(userData.sex);
			
			listFaceBG.Add(sample);
			
			//写真
			if(userData.userId != myUserData.m_user.id)
			{
				string grayPath = "Image/avatar/ava/tuto_S_0";
				if(userData.sex == SexEnum.Woman) {
					grayPath = "Image/avatar/ava/tuto_S_1";
				}
				rectNum = new int[]{14};
				gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
				sample = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
				sample.GetComponent<GUI3DTextureBase>().ChangeMaterialTexture((Texture2D)Resources.Load(grayPath), null);
			}
			else
			{
				rectNum = new int[]{14};
				gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
				sample = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
				sample.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userData.userId, userData.wearAvatar.hash, TextureSizeKind.S);
			}
			// The face takes the face background's x/y scale and position, and only its depth
			// comes from the layout vector.
			sample.transform.localScale = new Vector3(listFaceBG[visible_num].transform.localScale.x, listFaceBG[visible_num].transform.localScale.y, 1.0f);
			sample.transform.position = listFaceBG[visible_num].transform.position;
			sample.transform.Translate(0f, 0f, parentBase.vecFace.z);
			sample.layer = 2;
			sample.isStatic = true;
			sample.transform.parent = listParent.transform;
			
			listFace.Add(sample);
			
			//結婚
			rectNum = new int[]{16, 15};
			gui3DRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
			sample = GUI3DTextureBase.Instantiate(0, texturePosZero, gui3DRect, textureImagePaths[rectNum[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTexture, GUIAnchor.MiddleCenter, false, -1);
			sample.transform.position = listBase[visible_num].transform.position;
			sample.transform.Translate(-listBase[visible_num].transform.localScale.x / 2f, -listBase[visible_num].transform.localScale.y / 2f, 0f);
			x = listBase[visible_num].transform.localScale.x * parentBase.vecCoupleMark.x;
			y = listBase[visible_num].transform.localScale.y * parentBase.vecCoupleMark.y;
			sample.transform.Translate(x, y, parentBase.vecCoupleMark.z);
			sample.transform.localScale = new Vector3(sample.transform.localScale.x * 0.8f, sample.transform.localScale.y * 0.8f, sample.transform.localScale.z);
			
			sample.layer = 2;
			
			sample.transform.parent = listParent.transform;
			
			if(userData.coupleIdx == -1)		//ユーザー個人
			{
				sample.SetActive(false);
			}
		
			listMarriage.Add(sample);
			
			visible_num++;
		}
		
		aa = string.Empty;
		// Both branches leave the text empty, so only the empty-list check below can set a
		// message.
		if(gameData.m_appPlaza.Count <= 0) aa = string.Empty;
		
		// A message appears only when there are no rows, with different text for Reply and Apply;
		// any other kind leaves it empty.
		if(userList.Count <= 0)
		{
			if(gameData.m_friendApplyKind == FriendApplyKind.Reply)
			{
				aa = "他のユーザーの掲示板に書き込んだり\n農園を手伝うと友達申請が届くかもしれません。";
			}
			else if(gameData.m_friendApplyKind == FriendApplyKind.Apply)
			{
				aa = "気に入ったユーザーがいたら\n積極的に友達申請を送ってみましょう。";
			}
		}
		
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(aa);
		
		scrollBtmTrans = 0;
		
		// Overflow of the content past the frame: cell height × rows − frame height. With 5 users,
		// 2 columns, cells 100 high and a frame 250 high: 100 × ceil(2.5) − 250 = 300 − 250 = 50.
		if(listBase.Count > 0) scrollBtmTrans = listBase[0].transform.localScale.y * (float)System.Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
		// When the rows fit inside the frame there is nothing to scroll, so the limit stays 0.
		if(scrollBtmTrans < 0) scrollBtmTrans = 0;
		
		// Frame edges in world y; these stay fixed while listParent moves the rows.
		dragLmtTop = parentScrollBG.transform.position.y + (scrollBGHeight / 2);
		dragLmtBottom = parentScrollBG.transform.position.y - (scrollBGHeight / 2);
		
		//スワイプスクロール
		scrollUpMarkList.SetActive(false);
		
		if(listBase.Count > 0) 
		{
			// The down mark stays hidden when the last cell's bottom, raised by 30% of its height,
			// is at or above the frame bottom. A cell 100 high ending 20 below the frame still
			// counts as fitting, since 100 × 0.3 = 30 exceeds 20.
			if(dragLmtBottom <= (listBase[listBase.Count -1].transform.position.y - (listBase[listBase.Count -1].transform.localScale.y/2) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f)))
			{
				scrollDownMarkList.SetActive(false);
			} 
			else 
			{
				scrollDownMarkList.SetActive(true);
			}
		}
		else
		{
			scrollDownMarkList.SetActive(false);
		}
		
		//スクロールバー
		scrollBarList.SetActive(false);
		if(listBase.Count > 0) 
		{
			// The bar appears only when the last cell's bottom edge lies strictly below the frame
			// bottom, so its check has no 30% margin.
			if(dragLmtBottom > listBase[listBase.Count - 1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y/2))
			{
				scrollBarList.SetActive(true);
			}
		}
		
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		// Runs on every rebuild; the UpdateMsk step in Update also clears the mask.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Press and release looks for buttons: texture 1 while held, back to 0 on release or when the
	/// pointer leaves.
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
	
	//xボタン反応時
	public void OnBack(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		setActive(false);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setFriendKind(FriendKind.FriendList);
	}
	
	/// <summary>
	/// A tap on the tab that is already selected returns before any state changes. Otherwise the
	/// kind changes, inertia stops, and the Update sequence restarts from Circle.
	/// </summary>
	public void OnTab(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().debugLog("OnTab");
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		if((int)gameData.m_friendApplyKind == gui.id) return;
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		gameData.setFriendApplyKind((FriendApplyKind)gui.id);
		impact = 0;
		
		this.scene = Scene.Circle;
	}
	
	/// <summary>
	/// Same teardown as OnBack, but switches to the search kind.
	/// </summary>
	public void OnSearch(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		setActive(false);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		gameData.setFriendKind(FriendKind.Search);
	}
	
	/// <summary>
	/// Counts only a short, still tap inside the frame. Mouse y minus half the screen height is
	/// compared with the frame edges, and movement from the press must not exceed a tenth of the
	/// screen height: 96 pixels on a 960-pixel screen.
	/// </summary>
	public void OnListTapUser(GUI3DTextureBase gui)
	{
		if(!isDraged)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			if(parentScrollBG.transform.position.y - (scrollBGHeight / 2) > Input.mousePosition.y - (gameData.m_screen_height / 2)
				|| parentScrollBG.transform.position.y + (scrollBGHeight / 2) < Input.mousePosition.y - (gameData.m_screen_height / 2))
			{
				return;
			}
			
			if((System.Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10f)) return;
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			gui.ChangeTexture(0);
			
			CommonFunc.Instance().debugLog("OnListTapUser");
		}
	}
	
	/// <summary>
	/// Id 0 steps back and stops at 0; any other id steps forward and stops at total_pages. With
	/// total_pages 3, a tap on page 3 leaves it at 3.
	/// </summary>
	public void OnPageBtn(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		gui.ChangeTexture(0);
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		
		if(gui.id == 0)
		{
			CommonFunc.Instance().debugLog("OnPageLeft");
			page--;
			if(page <= 0) page = 0;
		}
		else
		{
			CommonFunc.Instance().debugLog("OnPageRight");
			page++;
			if(page >= total_pages) page = total_pages;
		}
		
		this.scene = Scene.Circle;
	}
	
	/// <summary>
	/// Starts a new touch: it records the start y for both tap checks and drag deltas, and stops
	/// any running inertia.
	/// </summary>
	public void OnListDown(GUI3DTextureBase gui)
	{
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		
		initTouchPos = Input.mousePosition.y;
        isInitTap = true;
		impact = 0;
		isImpact = false;
	}
	
	/// <summary>
	/// Release hands the last drag delta to Update as inertia.
	/// </summary>
	public void OnListUp(GUI3DTextureBase gui)
	{
		//しばらくスクロールはある
		isImpact = true;
	}
	
	/// <summary>
	/// Uses the same frame and distance checks as OnListTapUser but only plays the tap sound.
	/// </summary>
	public void OnListTap(GUI3DTextureBase gui)
	{
		if(!isDraged)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			if(parentScrollBG.transform.position.y - (scrollBGHeight / 2) > Input.mousePosition.y - (gameData.m_screen_height / 2)
				|| parentScrollBG.transform.position.y + (scrollBGHeight / 2) < Input.mousePosition.y - (gameData.m_screen_height / 2))
			{
				return;
			}
			
			if((System.Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10f)) return;
			
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
		}
	}
	
	/// <summary>
	/// Moves the rows by the mouse delta since the last event, clamped to the content edges. If the
	/// move would pull the first cell's top below the frame top, it snaps to 0. If it would lift
	/// the last cell's bottom above the frame bottom, it snaps to scrollBtmTrans.
	/// </summary>
	private void OnListDrag( GUI3DTextureBase gui)
	{
		nowY = Input.mousePosition.y;
		
		float topLmt = 0;
		float btmLmt = 0;
		// The content edges are the first cell's top and the last cell's bottom; with no rows the
		// frame edges stand in, so the move is always clamped.
		if(listBase.Count > 0) topLmt = listBase[0].transform.position.y + (listBase[0].transform.localScale.y/2);
		else topLmt = dragLmtTop;
		
		if(listBase.Count > 0) btmLmt = listBase[listBase.Count -1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y/2);
		else btmLmt = dragLmtBottom;
		
		// Example: frame top 300 and first cell top 300 at rest; dragging down by 20 gives 300 >
		// 280, so moveY snaps to 0 and the list cannot be pulled below the top.
		if( dragLmtTop > topLmt + (nowY - pastY) || dragLmtBottom < btmLmt + (nowY - pastY) )
		{
			if(dragLmtTop > topLmt + (nowY - pastY))
			{
				moveY = 0;
			}
			else
			{
				moveY = scrollBtmTrans;
			}
		}
		else
		{
			moveY = listParent.transform.localPosition.y + ( nowY - pastY );
			isDraged = true;
		}
		
		listParent.transform.localPosition =	new Vector3( listParent.transform.localPosition.x, 
												moveY, listParent.transform.localPosition.z );
		
		// A drag event with no movement counts as not dragging.
		if(pastY == nowY) isDraged = false;
		else isDraged = true;
		
		// While still inside the first 10 pixels from the press, isDraged is forced false. Once 10
		// pixels are passed, isInitTap clears and later small moves no longer reset it.
		if(isInitTap)
		{
			float dif;
			if(initTouchPos > nowY) dif = initTouchPos - nowY;
			else dif = nowY - initTouchPos;
			
			if(dif < 10) isDraged = false;
			else isInitTap = false;
		}
		
		
		// The last per-event delta becomes the inertia speed if the finger lifts next.
		impact = nowY - pastY;

		// The content edges are recomputed 30% of a cell inside each end, so a mark appears only
		// once more than that much of a row is hidden past the frame.
		if(listBase.Count > 0) topLmt = listBase[0].transform.position.y + (listBase[0].transform.localScale.y/2) - (listBase[0].transform.localScale.y * 0.3f);
		else topLmt = dragLmtTop;
		
		if(listBase.Count > 0) btmLmt = listBase[listBase.Count -1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y/2) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f);
		else btmLmt = dragLmtBottom;
		
		if(listBase.Count > 0) 
		{
			if( dragLmtTop < topLmt || dragLmtBottom > btmLmt)	//一定以上スクロールしたら
			{
				// Up mark visibility: hidden when this frame's move reaches the top clamp, shown
				// otherwise. The down mark uses the same test at the bottom with <=.
				if(dragLmtTop > topLmt + (nowY - pastY)) {
					scrollUpMarkList.SetActive(false);
				} else {
					scrollUpMarkList.SetActive(true);
				}
				
				if(dragLmtBottom <= btmLmt + (nowY - pastY)) {
					scrollDownMarkList.SetActive(false);
				} else {
					scrollDownMarkList.SetActive(true);
				}
			}
		}
		
		// Saves the position so the next drag event measures only its own movement.
		pastY = nowY;
	}
	
	/// <summary>
	/// Runs the screen's state machine once per frame. Circle moves straight to CircleWait.
	/// CircleWait waits for ApiRequest's server_request flag and clears it. SetList moves to
	/// UpdateMsk, which hides the load mask. Update applies inertia and moves the scroll bar every
	/// frame.
	/// </summary>
	private void Update() {
		
		switch(scene)
		{
		case Scene.Circle:
		{
				AppGameData gameData = AppFunc.Instance().getGameData();
				
				scene = Scene.CircleWait;
			}
			break;
		case Scene.CircleWait:
			// The shared server_request flag is cleared here so that the next wait needs a new
			// request.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
	CommonFunc.Instance().debugLog("scene SetCircleWait");
				
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				
				scene = Scene.SetList;
			}
			break;
		case Scene.SetList:
			scene = Scene.UpdateMsk;
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive (false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			
			// Inertia uses the same clamping as OnListDrag, with impact in place of the drag
			// delta, and snaps to 0 or scrollBtmTrans at the ends.
			if(isImpact)
			{
				AppGameData gameData = AppFunc.Instance().getGameData();
				
				float topLmt = 0;
				float btmLmt = 0;
				if(listBase.Count > 0) topLmt = listBase[0].transform.position.y + (listBase[0].transform.localScale.y/2);
				else topLmt = dragLmtTop;
	
				if(listBase.Count > 0) btmLmt = listBase[listBase.Count -1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y/2);
				else btmLmt = dragLmtBottom;
				
				if(dragLmtTop > topLmt + impact || dragLmtBottom < btmLmt + impact ) 
				{
					if(dragLmtTop > topLmt + impact)
					{
						moveY = 0;
					}
					else
					{
						moveY = scrollBtmTrans;
					}
				}
				else
				{
					moveY = listParent.transform.localPosition.y + ( impact );
					isDraged = true;
				}
				
				listParent.transform.localPosition =	new Vector3( listParent.transform.localPosition.x, 
														moveY, listParent.transform.localPosition.z );
				
				if(listBase.Count > 0) topLmt = listBase[0].transform.position.y + (listBase[0].transform.localScale.y/2) - (listBase[0].transform.localScale.y * 0.3f);
				else topLmt = dragLmtTop;
	
				if(listBase.Count > 0) btmLmt = listBase[listBase.Count -1].transform.position.y - (listBase[listBase.Count - 1].transform.localScale.y/2) + (listBase[listBase.Count - 1].transform.localScale.y * 0.3f);
				else btmLmt = dragLmtBottom;
				
				if(listBase.Count > 0) 
				{
					if( dragLmtTop < topLmt || dragLmtBottom > btmLmt	)	//一定以上スクロールしたら
					{
						if(dragLmtTop > topLmt + impact) {
							scrollUpMarkList.SetActive(false);
						} else {
							scrollUpMarkList.SetActive(true);
						}
						
						// Unlike OnListDrag, the bottom test here uses a strict <.
						if(dragLmtBottom < btmLmt + impact) {
							scrollDownMarkList.SetActive(false);
						} else {
							scrollDownMarkList.SetActive(true);
						}
					}
				}
				
				if(pastY == nowY) isDraged = false;
				else isDraged = true;
				
				// impact shrinks toward zero by m_ScaleGUI each frame. With impact 5 and scale 1
				// it runs 4, 3, 2, 1, 0 and then stops. An impact of exactly 0 takes the else
				// branch and stops at once.
				if(impact > 0) 
				{
					impact -= 1 * gameData.m_ScaleGUI;
					if(impact <= 0) isImpact = false;
				}
				else 
				{
					impact += 1 * gameData.m_ScaleGUI;
					if(impact >= 0) isImpact = false;
				}
			
			}
			
			// The bar's offset is proportional to the scroll: frame height × listParent y /
			// overflow. Frame 250, overflow 50 and the list moved up 25 give 250 × 25 / 50 = 125
			// down from the top.
			float scrollBarTrans = 0f;
			//スクロールバー
			if(listBase.Count > 0) 
			{
				float dif = listBase[0].transform.localScale.y * (float)System.Math.Ceiling((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
				// When the rows fit there is no overflow to divide by, so the bar stays at its
				// start position.
				if(dif > 0)
				{
					float tmp_d = listParent.transform.position.y;
					scrollBarTrans = ((scrollBGHeight * tmp_d) / dif);
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollBarTrans, scrollBarList.transform.position.z); 
			}
			
			break;
		}
		
	}
	
	/// <summary>
	/// userList then refers to the caller's list object, so the Clear in setTutoFriendEntry170
	/// empties that same list.
	/// </summary>
	public void setTutoFriendEntry130(List<SimpleUserData> listData)
	{
		tutoCursor.SetActive(false);
		userList = listData;
		setList();
	}
	
	/// <summary>
	/// Needs at least one row, since it reads listBase[0] and userList[0]. It points the arrow at
	/// the first cell's bottom-right corner and replaces that cell's handlers with press looks plus
	/// a release action.
	/// </summary>
	public void setTutoFriendEntry140(TutorialFriendEntry.Scene nextTutoScene)
	{
		tutoCursor.transform.position = listBase[0].transform.position;
		tutoCursor.transform.Translate(listBase[0].transform.localScale.x / 2, -listBase[0].transform.localScale.y / 2, 0f);
		tutoCursor.SetActive(true);
		
		OnMouseDelegate <GUI3DTextureBase>				onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		
		onMouseTexture.onDown		= new OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onMouseTexture.onUp		= new OnMouseDelegate<GUI3DTextureBase>.OnUp ( OnBtnUp   );
		onMouseTexture.onExit		= new OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		
		// On release it advances the tutorial to the captured scene, hides the arrow, loads the
		// first user's id, name and sex into the popup, and opens it. It then passes the first
		// row's objects to the popup, each with the same layout fractions setList used.
		onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			g.ChangeTexture( 0 );
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			
			UserStatus data = new UserStatus();
			data.setId(userList[0].userId);
			data.setName(userList[0].name);
			data.setSex(userList[0].sex);
			parentBase.tutoFriendListPopup.SetUserStatus(data);
			parentBase.tutoFriendListPopup.SetState(TutoFriendListPopup.State.FriendRequest);
			parentBase.tutoFriendListPopup.setActive(true);
			parentBase.tutoFriendListPopup.Rise();
			
			parentBase.tutoFriendListPopup.SetObject(listBase[0], 0.5f, 0.8f, listBase[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listName[0], parentBase.vecName.x, parentBase.vecName.y, listName[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLevel[0], parentBase.vecFarmLevel.x, parentBase.vecFarmLevel.y, listLevel[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listKLevel[0], parentBase.vecMarriageLevel.x, parentBase.vecMarriageLevel.y, listKLevel[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listWishType[0], parentBase.vecFriendShip.x, parentBase.vecFriendShip.y, listWishType[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listLastLogin[0], parentBase.vecTime.x, parentBase.vecTime.y, listLastLogin[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFaceBG[0], parentBase.vecFaceBG.x, parentBase.vecFaceBG.y, listFaceBG[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listFace[0], parentBase.vecFace.x, parentBase.vecFace.y, listFace[0].transform.position.z);
			parentBase.tutoFriendListPopup.SetSubObject(listMarriage[0], parentBase.vecCoupleMark.x, parentBase.vecCoupleMark.y, listMarriage[0].transform.position.z);
			
		};
		// Replaces the handlers only on the first cell; the other rows stay unresponsive.
		listBase[0].GetComponent<GUI3DTextureBase>().SetOnMouseFunc(onMouseTexture);
	}
	
	/// <summary>
	/// Rebuilding with no users shows the empty-list message for the current kind.
	/// </summary>
	public void setTutoFriendEntry170()
	{
		userList.Clear();
		setList();
	}
	
	/// <summary>
	/// Points the flipped arrow at the back button's bottom-left corner. It hides the back cover,
	/// so releasing back advances the tutorial and restores the cover instead of calling OnBack.
	/// </summary>
	public void setTutoFriendEntry180(TutorialFriendEntry.Scene nextTutoScene)
	{
		tutoCursor.transform.position = backBtn.transform.position;
		tutoCursor.transform.Translate(-backBtn.transform.localScale.x / 2, -backBtn.transform.localScale.y / 2, 0f);
		tutoCursor.GetComponent<SsSprite>().hFlip = true;
		tutoCursor.SetActive(true);
		
		backBtnCur.SetActive(false);
		
		OnMouseDelegate <GUI3DTextureBase>				onMouseTexture;
		onMouseTexture = new OnMouseDelegate<GUI3DTextureBase>();
		
		onMouseTexture.onDown		= new OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onMouseTexture.onUp		= new OnMouseDelegate<GUI3DTextureBase>.OnUp ( OnBtnUp   );
		onMouseTexture.onExit		= new OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		
		onMouseTexture.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			g.ChangeTexture( 0 );
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
			tutoCursor.SetActive(false);
			backBtnCur.SetActive(true);
		};
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(onMouseTexture);
	}
}
