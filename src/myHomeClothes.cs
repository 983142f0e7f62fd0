/*
 * Runs a dress-up screen where the player picks owned avatar items by category, previews them on
 * an avatar, and leaves for the room or the gacha, with a confirm dialog when the outfit has
 * changed. setActive(true) builds every widget through InitView, which packs all listed images
 * into one atlas and ends by calling setTab. setList rebuilds the paged item grid whenever the
 * category, page or worn set changes. Update runs a small state machine: it requests the avatar
 * status, waits on the ApiRequest flag, and then in its Update state replays inertial scrolling
 * for the list and tab columns and slides their scroll bars. Taps edit wearAvatar, a working copy
 * that is compared with the wearAvatarInit snapshot taken from the server reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class myHomeClothes : MonoBehaviour
{
	/// <summary>
	/// Owning home screen. Used for its GUI root, the short menu, the myClothesConfirm dialog and
	/// the myRoom screen that OnRoom hands control back to.
	/// </summary>
	public myHomeBase parentBase{ private set; get; }
	
	/// <summary>
	/// Root of everything InitView builds. Destroying it in setActive(false) also removes the
	/// avatar, the scroll panels and every widget parented under it.
	/// </summary>
	public GameObject GUI{ private set; get; }
	/// <summary>
	/// Content parent for the item tiles. setList resets it to the origin, and list drags and
	/// inertia scroll the grid by changing its local y.
	/// </summary>
	public GameObject listParent{ private set; get; }
	/// <summary>
	/// Content parent for the category tabs. setTab resets it, setMove scrolls it to the selected
	/// tab, and tab drags and inertia change its local y.
	/// </summary>
	public GameObject tabParent{ private set; get; }

	public List<GameObject> scrollBGsTab;
	/// <summary>
	/// The panel sizes in these three groups start as fractions of the screen rect. Init multiplies
	/// them into screen units in place, so Init must run only once. For example, 0.1321 on a
	/// 1080-wide rect becomes about 142.7.
	/// </summary>
	public float scrollBGTabWidth = 0.1321f;
	public float scrollBGTabHeight = 0.7405f;
	public GameObject parentScrollBGTab;
	public Material matScrollBGTab;
	
	public List<GameObject> scrollBGsList;
	public float scrollBGListWidth = 0.53116f;
	public float scrollBGListHeight = 0.7405f;
	public GameObject parentScrollBGList;
	public Material matScrollBGList;
	
	public List<GameObject> avatarBGs;
	public float avatarBGWidth = 0.30916f;
	public float avatarBGHeight = 0.6915f;
	public GameObject parentAvatarBG;
	public Material matAvatarBG;
	
	/// <summary>
	/// Number of tiles on one page. setList stops after this many, and setTab uses it where the
	/// plain number 12 is needed.
	/// </summary>
	public const int listMax = 12;
	
	public bool maskFlag;
	
	/// <summary>
	/// Update moves SetItem to SetItemWait after sending the status request, SetItemWait to
	/// UpdateMsk once the reply flag is seen, and UpdateMsk to Update, where scrolling runs every
	/// frame.
	/// </summary>
	public enum Scene{
		SetItem,
		SetItemWait,
		SetAvatar,
		SetAvatarWait,
		UpdateMsk,
		Update,
	}
	/// <summary>
	/// Init sets this to Update, so the status request is only sent after something switches it to
	/// SetItem, as setSaveClothesAfter does after a save.
	/// </summary>
	public Scene scene;
	
	public GameObject myroomBtn{ private set; get; }
	public GameObject gachaBtn{ private set; get; }
	public GameObject yesBtn{ private set; get; }
	public GameObject seriesBtn{ private set; get; }
	public GameObject avatar{ private set; get; }
	public GameObject avatarObjBG{ private set; get; }
	public GameObject avatarObjFT{ private set; get; }
	public GameObject background{ private set; get; }
	public GameObject sense{ private set; get; }
	public GameObject senseVal{ private set; get; }
	public GameObject avatarName{ private set; get; }
	/// <summary>
	/// One row per worn series, rebuilt by setSeriesList. The three lists are filled together, so
	/// entry k of each belongs to the same series.
	/// </summary>
	public List<GameObject> listSeriesBG{ private set; get; }
	public List<GameObject> listSeriesName{ private set; get; }
	public List<GameObject> listSeriesNum{ private set; get; }
	
	public AvatarCategoryEnum category = new AvatarCategoryEnum();
	
	/// <summary>
	/// One tab per category, in creation order. Each tab's GUI3DTextureBase id is its
	/// AvatarCategoryEnum value, and setMove and OnTabTap compare that id with m_clothesKind.
	/// </summary>
	public List<GameObject> listTab{ private set; get; }
	/// <summary>
	/// Per-tile widgets rebuilt by setList, with entry k of each list belonging to the k-th tile on
	/// the page. listEquip and listCursor entries carry the avatar item id as their id, which
	/// OnListTap matches against the worn ids.
	/// </summary>
	public List<GameObject> listBase{ private set; get; }
	public List<GameObject> listAtr{ private set; get; }
	public List<GameObject> listCursor{ private set; get; }
	public List<GameObject> listNum{ private set; get; }
	public List<GameObject> listEquip{ private set; get; }
	public List<GameObject> listSenseBG{ private set; get; }
	
	public GameObject scrollBarList{ private set; get; }
	public GameObject scrollBarTan{ private set; get; }
	public GameObject scrollUpMarkTab{ private set; get; }
	public GameObject scrollDownMarkTab{ private set; get; }
	public GameObject scrollUpMarkList{ private set; get; }
	public GameObject scrollDownMarkList{ private set; get; }
	
	/// <summary>
	/// Columns in the item grid, so a full page of 12 tiles fills 12 / 4 = 3 rows.
	/// </summary>
	public int columnCnt = 4;
	
	public GameObject explainListText{ private set; get; }
	public GameObject prevBtn{ private set; get; }
	public GameObject nextBtn{ private set; get; }
	public GameObject pageObj{ private set; get; }
	/// <summary>
	/// pageMax is ceil(items / 12) and pageNow counts from zero. The page label shows pageNow + 1.
	/// </summary>
	public int pageMax;
	public int pageNow;
	
	/// <summary>
	/// isDraged stops OnListTap from treating the end of a drag as a tap. moveY is shared by list
	/// and tab scrolling as the last parent y computed. pastY and nowY are pointer y values from
	/// the latest list drag frame.
	/// </summary>
	public bool isDraged{ private set; get; }
	public float moveY{ private set; get; }
	public float pastY{ private set; get; }
	public float nowY{ private set; get; }
	/// <summary>
	/// Pointer y at touch-down, and a flag that stays set while the pointer is still within 10
	/// units of it. Once the pointer passes that distance, the flag clears for the rest of the
	/// touch.
	/// </summary>
	public float initTouchTabPos;
	public bool isInitTapTab;
	public float initTouchListPos;
	public bool isInitTapList;
	
	public bool isDragedTab{ private set; get; }
	public float moveYTab{ private set; get; }
	public float pastYTab{ private set; get; }
	public float nowYTab{ private set; get; }
	
	/// <summary>
	/// Last per-frame drag delta. After release, Update replays it and shrinks it toward zero while
	/// the matching isImpact flag is set.
	/// </summary>
	public float impactList;
	public bool isImpactList;
	public float impactTab;
	public bool isImpactTab;
	
	/// <summary>
	/// World y of the top and bottom edges of the list and tab viewports, set by setList and
	/// setTab. Scrolling clamps the content against these edges.
	/// </summary>
	public float dragLmtTop{ private set; get; }
	public float dragLmtBottom{ private set; get; }
	public float dragLmtTopTab{ private set; get; }
	public float dragLmtBottomTab{ private set; get; }
	
	/// <summary>
	/// Largest local y the content parent may scroll to: content height minus viewport height,
	/// never below 0.
	/// </summary>
	public float scrollBtmTrans;
	public float scrollBtmTransTab;
	
	/// <summary>
	/// Scroll bar positions when the content is at its top. Update moves each bar down from here in
	/// proportion to the scroll.
	/// </summary>
	public Vector3 scrollBarInitPosList;
	public Vector3 scrollBarInitPosTab;
	
	public int selectTab{ private set; get; }
	
	/// <summary>
	/// Index i in textureImagePaths, in rectUVs and in the num arrays passed to getGUI3DRectArray
	/// all refer to the same image inside the packed atlas texMain.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs; 
	
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// wearAvatarInit is the outfit as received from the server and wearAvatar is the working copy
	/// that taps edit. setInitWearAvatar fills them with separate lists, so editing one leaves the
	/// other unchanged.
	/// </summary>
	public UserWearAvatar wearAvatarInit{ private set; get; }
	public UserWearAvatar wearAvatar{ private set; get; }
	/// <summary>
	/// Owned items of the selected category that pass the sex and married filters in setKindList.
	/// Each tile's id is an index into this list.
	/// </summary>
	public List<UserHaveAvatar> itemList;
	
	/// <summary>
	/// Total atr of the snapshot outfit, shown on the left of the arrow in calcSense.
	/// </summary>
	public int senseInitVal;
	public int senseAfterVal;
	
	/// <summary>
	/// Passed to setInitWearAvatar to decide whether a status reply retakes the snapshot. InitView
	/// and a completed save (setSaveClothesAfter case 2) set it to true.
	/// </summary>
	public bool initFlag;
	
	public bool isActiveSeriesFlag;
	
	public bool initCreateFlag = true;
	
	/// <summary>
	/// Creates the component on a new object under the parent's GUI and runs Init. Init leaves the
	/// object inactive until setActive(true) is called.
	/// </summary>
	public static myHomeClothes Instantiate(myHomeBase parent){
		GameObject obj = new GameObject("myHomeClothes");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<myHomeClothes>();
		obj.GetComponent<myHomeClothes>().Init(parent);
		return obj.GetComponent<myHomeClothes>();
	}
	
	public void Init(myHomeBase parent)
	{
		// Converts the stored fractions into screen units. The same multiply is repeated below for
		// the list panel and the avatar panel.
		scrollBGTabWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGTabHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsTab = new List<GameObject>();
		matScrollBGTab = CommonFunc.Instance().createMaterial(1.0f);
		scrollBGListWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGListHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		scrollBGsList = new List<GameObject>();
		matScrollBGList = CommonFunc.Instance().createMaterial(1.0f);
		avatarBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		avatarBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		avatarBGs = new List<GameObject>();
		matAvatarBG = CommonFunc.Instance().createMaterial(1.0f);
		
		// Starts in the scrolling state. The server request is only made once the scene is set to
		// SetItem.
		scene = Scene.Update;
		
		parentBase = parent;
		listTab = new List<GameObject>();
		listBase = new List<GameObject>();
		listCursor = new List<GameObject>();
		listAtr = new List<GameObject>();
		listNum = new List<GameObject>();
		itemList = new List<UserHaveAvatar>();
		listSenseBG = new List<GameObject>();	
		scrollBarInitPosList = new Vector3();
		scrollBarInitPosTab = new Vector3();
		listEquip = new List<GameObject>();
		
		listSeriesBG = new List<GameObject>();
		listSeriesName = new List<GameObject>();
		listSeriesNum = new List<GameObject>();	
		
		// Stays hidden and without widgets until setActive(true) runs InitView.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the atlas and its materials, then runs the same teardown as hiding the screen.
	/// </summary>
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive (false);
	}
	
	/// <summary>
	/// Showing builds a fresh view every time and hiding destroys it, so widget references are only
	/// valid between the two calls.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);
		
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			// The tab, list and GUI roots are destroyed here. The tiles, tabs, avatar and panels
			// under them go with them.
			Destroy(tabParent);
			Destroy(listParent);
			Destroy(GUI);
			parentBase.shortMenu.shortMenuActive(true, false);
		}else{
			InitView ();
			// Unloads assets left unreferenced after the build, then clears the loading indicator.
			// The short menu is shown in both branches.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}
	
	public void InitView(){
		// Records that the navigation is on the clothes screen.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Clothes;
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
		Vector3 scl = new Vector3(0.0f,0.0f,0.0f);
		Vector3 vec;
		int fontSize;
		string str;
		Rect[] rect;
		int[] num;
		
		{
			float tmp_width = 0f;

			// Each new view starts on the first page of the item list.
			pageNow = 0;
		
			GUI = new GameObject("GUI");
			GUI.transform.parent = transform;
			
			listParent = new GameObject("List");
			listParent.transform.parent = GUI.transform;
	
			tabParent = new GameObject("Tab");
			tabParent.transform.parent = GUI.transform;

			parentScrollBGTab = new GameObject("parentScrollBGTab");
			parentScrollBGTab.transform.parent = GUI.transform;
			
			parentScrollBGList = new GameObject("parentScrollBGList");
			parentScrollBGList.transform.parent = GUI.transform;
			
			parentAvatarBG = new GameObject("parentAvatarBG");
			parentAvatarBG.transform.parent = GUI.transform;
			
			initFlag = true;

			isActiveSeriesFlag = false;
			
			initCreateFlag = false;
			
			// Order matters, because later code picks images by index: 4/5 the room button, 6/7
			// gacha, 8/9 save, 12 to 45 the tab pairs, 46 tile, 47 cursor, 48 scroll bar, 49 sense
			// badge, 50 series row, 51/52 series button, 53/54 page arrows, 55 equip mark.
			textureImagePaths = new string[]{
				"Image/GUI/Window/window_007",
				"Image/null",		
				"Image/null",		
				"Image/null",		
				"Image/GUI/Button/button_097_0",
				"Image/GUI/Button/button_097_1",
				"Image/GUI/Button/button_184_0",
				"Image/GUI/Button/button_184_1",
				"Image/GUI/Button/button_208_0",
				"Image/GUI/Button/button_208_1",
				"Image/GUI/Parts/parts_020",
				"Image/GUI/Parts/parts_021",
				
				"Image/GUI/Tab/tab_006_0",
				"Image/GUI/Tab/tab_006_1",
				"Image/GUI/Tab/tab_007_0",
				"Image/GUI/Tab/tab_007_1",
				"Image/GUI/Tab/tab_008_0",
				"Image/GUI/Tab/tab_008_1",
				"Image/GUI/Tab/tab_009_0",
				"Image/GUI/Tab/tab_009_1",
				"Image/GUI/Tab/tab_010_0",
				"Image/GUI/Tab/tab_010_1",
				"Image/GUI/Tab/tab_011_0",
				"Image/GUI/Tab/tab_011_1",
				"Image/GUI/Tab/tab_012_0",
				"Image/GUI/Tab/tab_012_1",
				"Image/GUI/Tab/tab_013_0",
				"Image/GUI/Tab/tab_013_1",
				"Image/GUI/Tab/tab_014_0",
				"Image/GUI/Tab/tab_014_1",
				"Image/GUI/Tab/tab_015_0",
				"Image/GUI/Tab/tab_015_1",
				"Image/GUI/Tab/tab_016_0",
				"Image/GUI/Tab/tab_016_1",
				"Image/GUI/Tab/tab_017_0",
				"Image/GUI/Tab/tab_017_1",
				"Image/GUI/Tab/tab_018_0",
				"Image/GUI/Tab/tab_018_1",
				"Image/GUI/Tab/tab_019_0",
				"Image/GUI/Tab/tab_019_1",
				
				"Image/GUI/Tab/tab_020_0",
				"Image/GUI/Tab/tab_020_1",
				"Image/GUI/Tab/tab_021_0",
				"Image/GUI/Tab/tab_021_1",
				"Image/GUI/Tab/tab_022_0",
				"Image/GUI/Tab/tab_022_1",
				
				"Image/GUI/Item/item_s",
				"Image/GUI/Parts/parts_023",
				"Image/GUI/Item/scrollMark",

				"Image/GUI/Icon/icon_021",
				"Image/GUI/Parts/parts_110",
				
				"Image/GUI/Button/button_243_0",
				"Image/GUI/Button/button_243_1",
				
				"Image/GUI/Button/button_141_0",
				"Image/GUI/Button/button_142_0",
				
				"Image/GUI/Icon/icon_025"
			};
			
			// Loads each image so it can be packed. These references are dropped again right after
			// packing.
			texBase = new Texture2D[textureImagePaths.Length];
			for (int i = 0; i < textureImagePaths.Length; i++) {
				texBase[i] = (Texture2D)Resources.Load (textureImagePaths[i]);
			}
			
			texMain = new Texture2D(0, 0);
			// PackTextures fills texMain with every image, using 1 pixel of padding and at most
			// 4096 per side. It returns one UV rect per input in the same order, which keeps the
			// textureImagePaths indices valid for rectUVs.
			rectUVs = texMain.PackTextures (texBase, 1, 4096, false);

			baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
			baseMaterial.mainTexture = texMain;
			baseMaterial.color = new Color (1f, 1f, 1f, 1f);
			
			// Drops the source texture references and forces a collection. The loaded assets
			// themselves are unloaded later by Resources.UnloadUnusedAssets in setActive.
			for (int i = 0; i < textureImagePaths.Length; i++) {
				texBase[i] = null;
			}
			System.GC.Collect();
			
			//---------------------------------------------------
			
			rect = new Rect[1];
			num = new int[1];
			// getGUI3DRectArray turns the indices in num into the matching atlas rects. Here num
			// is a fresh zero array, so it selects image 0 for the background.
			rect = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			
			background = GUI3DTextureBase.Instantiate (0, new Vector3 (0f, 0f, 10f), rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			// Unity's built-in layer 2 is Ignore Raycast. It is set on display-only objects, while
			// buttons and tabs keep their default layer.
			background.layer = 2;
			background.transform.parent = GUI.transform;
			// From here on, baseMaterial refers to the material the background's renderer actually
			// uses. Every later texture widget is built with that same reference, and OnDestroy
			// destroys it.
			baseMaterial = background.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
			
			//------------------
			
			AppTextureData packData = AppFunc.Instance().getTextureData();
			
			// Builds the avatar panel from the shared parts_014 scroll texture, then places it and
			// pushes it 10 units deeper than its computed position.
			CommonFunc.Instance().setOnePlanePopWindow(packData.scrollPath["parts_014"],packData.scrollTexture["parts_014"],avatarBGWidth,avatarBGHeight,0,
					avatarBGs, parentAvatarBG, gData.m_ScaleGUI, matAvatarBG, FilterMode.Point, false, onMouseTextureBase);			
			parentAvatarBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.8336f, 0.5117f, background.transform.position.z));
			parentAvatarBG.transform.Translate(0f,0f,10f);
			// Sizes the panel as a fraction of the background: 28.87% of its width and 66.4% of
			// its height.
			avatarBGs[0].transform.localScale = new Vector3((background.transform.localScale.x * 0.2887f),(background.transform.localScale.y * 0.664f),1.0f);
			

			avatar = (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
			// The avatar starts from the user's stored outfit and sex. Its sprite is set not to
			// play at start, and checkOccupyTexture and setAnimationTexture then apply the outfit.
			avatar.GetComponent<AvatarBase>().Init(uData.m_wearAvatar, uData.m_user.sex,string.Empty);
			avatar.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
			avatar.GetComponent<AvatarBase>().m_sprite.EndFrame = 0.0f;
			avatar.transform.localScale = new Vector3((gData.m_ScaleGUI * 0.46f),(gData.m_ScaleGUI * 0.46f),1.0f);
			avatar.transform.position = parentAvatarBG.transform.position;
			// Moves the avatar down by half the panel height from the panel centre, with a tiny z
			// step toward the camera.
			avatar.transform.Translate(0f,-avatarBGs[0].transform.localScale.y/2f,-0.0001f);
			avatar.layer = 2;
			avatar.transform.parent = GUI.transform;
			avatar.GetComponent<AvatarBase>().checkOccupyTexture(uData.m_wearAvatar);
			avatar.GetComponent<AvatarBase>().setAnimationTexture(null);

			avatarObjBG = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
			avatarObjBG.GetComponent<SsSprite> ().Animation = null;
			avatarObjBG.transform.localScale = avatar.transform.localScale;
			avatarObjBG.transform.position = avatar.transform.position;
			// Moves the object sprite back up by that same half height, so it sits at the panel
			// centre again. The +0.00005 z places this back layer behind the avatar, and the front
			// layer below uses -0.00005.
			avatarObjBG.transform.Translate(0f,avatarBGs[0].transform.localScale.y/2f,0.00005f);
			avatarObjBG.layer = 2;
			avatarObjBG.transform.parent = GUI.transform;

			avatarObjFT = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
			avatarObjFT.GetComponent<SsSprite> ().Animation = null;
			avatarObjFT.transform.localScale = avatar.transform.localScale;
			avatarObjFT.transform.position = avatar.transform.position;
			avatarObjFT.transform.Translate(0f,avatarBGs[0].transform.localScale.y/2f,-0.00005f);
			avatarObjFT.layer = 2;
			avatarObjFT.transform.parent = GUI.transform;

			//--------------------------------------
			// sense
			fontSize = 46;
			scl = new Vector3(0f,0f,background.transform.position.z-0.0001f);
			str = "センス";
			// The first text is created with a null material. Its renderer's material is then
			// captured as baseTextMaterial and reused by every later text, so all labels share one
			// material.
			sense = GUI3DTextBase.Instantiate (0, str, scl, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, onMouseTextBase,null);
			vec = CommonFunc.Instance().setGUI3DPosition(new Vector3 (0.7042f,0.1312f,0f));
			sense.transform.Translate(vec);
			sense.layer = 2;
			sense.transform.parent = GUI.transform;
			baseTextMaterial = sense.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
			// The sense label and its value stay hidden, although calcSense still rewrites the
			// value text.
			sense.SetActive(false);
			
			fontSize = 46;
			scl = new Vector3(0f,0f,background.transform.position.z-0.0001f);
			str = string.Empty;
			senseVal = GUI3DTextBase.Instantiate (0, str, scl, TextAnchor.MiddleRight, TextAlignment.Right, fontSize, Color.black, onMouseTextBase,baseTextMaterial);
			vec = CommonFunc.Instance().setGUI3DPosition(new Vector3 (0.9621f,0.1312f,0f));
			senseVal.transform.Translate(vec);
			senseVal.layer = 2;
			senseVal.transform.parent = GUI.transform;
			senseVal.SetActive(false);

			// avatarName
			fontSize = 42;
			scl = new Vector3(0f,0f,background.transform.position.z-0.0001f);
			str = string.Empty;
			avatarName = GUI3DTextBase.Instantiate (0, str, scl, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseTextBase,baseTextMaterial);
			// The avatar name is centred under the avatar panel at the same height as the sense
			// row.
			vec = CommonFunc.Instance().setGUI3DPosition(new Vector3 (0.8336f,0.1312f,0f));
			avatarName.transform.Translate(vec);
			avatarName.layer = 2;
			avatarName.transform.parent = GUI.transform;
						
			//------------------
			// myRoomBtn
			onMouseTextureBase.onDown = OnBtnDown;
			onMouseTextureBase.onUp = OnBtnUp;
			onMouseTextureBase.onExit = OnBtnExit;
			onMouseTextureBase.onUpAsButton = OnRoom;
			rect = new Rect[2];
			num = new int[2]{ 4,5};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			
			myroomBtn = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			myroomBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3 (1.0f,1.0f, background.transform.position.z));
			// Shifted left and down by half its own size, so its corner rather than its centre
			// sits at the point returned for (1, 1).
			myroomBtn.transform.Translate(-myroomBtn.transform.localScale.x/2f,-myroomBtn.transform.localScale.y/2f,-0.0001f);
			myroomBtn.transform.parent = GUI.transform;
			// gachaBtn
			onMouseTextureBase.onUpAsButton = OnGacha;
			rect = new Rect[2];
			num = new int[2]{ 6,7};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			gachaBtn = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			gachaBtn.transform.position = myroomBtn.transform.position;
			// The gacha button sits directly left of the room button, one button width away.
			gachaBtn.transform.Translate(-gachaBtn.transform.localScale.x,0f,-0.0001f);
			gachaBtn.transform.parent = GUI.transform;
			// yesBtn
			onMouseTextureBase.onUpAsButton = OnSave;
			rect = new Rect[2];
			num = new int[2]{ 8,9};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			yesBtn = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			yesBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3 (0f,1.0f, background.transform.position.z));
			// Anchored by its corner in the same way as the room button, but at the point for (0,
			// 1) and shifted right instead of left.
			yesBtn.transform.Translate(yesBtn.transform.localScale.x/2f,-yesBtn.transform.localScale.y/2f,-0.0001f);
			yesBtn.transform.parent = GUI.transform;
			// seriesBtn
			onMouseTextureBase.onUpAsButton = OnSeriesBtn;
			rect = new Rect[2];
			num = new int[2]{ 51,52};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			seriesBtn = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			seriesBtn.transform.position = parentAvatarBG.transform.position;
			seriesBtn.transform.position = new Vector3(seriesBtn.transform.position.x,seriesBtn.transform.position.y,background.transform.position.z);
			// Puts the series button in the top-left corner of the avatar panel: half the panel
			// size toward the corner minus half the button size.
			tmp_width =  - avatarBGs[0].transform.localScale.x/2f + seriesBtn.transform.localScale.x/2f;
			float tmp_height = avatarBGs[0].transform.localScale.y / 2f - seriesBtn.transform.localScale.y / 2f;
			seriesBtn.transform.Translate(tmp_width,tmp_height,-0.0001f);
			seriesBtn.transform.parent = GUI.transform;

			// Hidden until calcSense finds at least one worn series.
			seriesBtn.SetActive(false);
			
			//------------------
			onMouseTextureBase.onDown = null;
			onMouseTextureBase.onUp = null;
			onMouseTextureBase.onExit = null;
			onMouseTextureBase.onUpAsButton = null;
			onMouseTextureBase.onDown = OnTabDown;
			onMouseTextureBase.onDrag = OnTabDrag;
			onMouseTextureBase.onUp = OnTabUp;
			CommonFunc.Instance().setOnePlanePopWindow(packData.scrollPath["parts_047"],packData.scrollTexture["parts_047"],scrollBGTabWidth,scrollBGTabHeight,0,
					scrollBGsTab, parentScrollBGTab, gData.m_ScaleGUI, matScrollBGTab, FilterMode.Point, true, onMouseTextureBase);			
			// The tab panel's left edge is placed at this fraction of the screen, at z 15. The
			// half-width shift that follows moves its centre to the right of that point.
			parentScrollBGTab.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0211f,0.4703f,15f));
			tmp_width = scrollBGTabWidth / 2f;
			parentScrollBGTab.transform.Translate(tmp_width, 0f, 0f);
			//
			onMouseTextureBase.onDown = null;
			onMouseTextureBase.onDrag = null;
			onMouseTextureBase.onUp = null;
			onMouseTextureBase.onDown = OnListDown;
			onMouseTextureBase.onDrag = OnListDrag;
			onMouseTextureBase.onUp = OnListUp;
			CommonFunc.Instance().setOnePlanePopWindow(packData.scrollPath["parts_048"],packData.scrollTexture["parts_048"],scrollBGListWidth,scrollBGListHeight,0,
					scrollBGsList, parentScrollBGList, gData.m_ScaleGUI, matScrollBGList, FilterMode.Point, true, onMouseTextureBase);			
			parentScrollBGList.transform.position = parentScrollBGTab.transform.position;
			// The list panel sits flush to the right of the tab panel: half the tab width plus
			// half the list width from the tab centre.
			tmp_width = scrollBGTabWidth / 2f + scrollBGListWidth / 2f;
			parentScrollBGList.transform.Translate(tmp_width, 0f, 0f);

			// All handlers are cleared, so the scroll marks, bars and texts below are built with
			// no actions.
			onMouseTextureBase.onDown = null;
			onMouseTextureBase.onDrag = null;
			onMouseTextureBase.onUp = null;
			
			// scrollUpMarkTab
			rect = new Rect[1];
			num = new int[1]{ 10};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			scrollUpMarkTab = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			scrollUpMarkTab.transform.position = new Vector3(parentScrollBGTab.transform.position.x,parentScrollBGTab.transform.position.y,background.transform.position.z);
			tmp_width = 0f;
			// The up mark is inset inside the top edge of the tab panel by half its own height,
			// and the down mark gets the same inset at the bottom.
			tmp_height = scrollBGTabHeight / 2f - scrollUpMarkTab.transform.localScale.y / 2f;
			scrollUpMarkTab.transform.Translate(tmp_width,tmp_height,-0.0001f);
			scrollUpMarkTab.layer = 2;
			scrollUpMarkTab.transform.parent = GUI.transform;
			scrollUpMarkTab.SetActive(false);
			// scrollDownMarkTab
			rect = new Rect[1];
			num = new int[1]{ 11};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			scrollDownMarkTab = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			scrollDownMarkTab.transform.position = new Vector3(parentScrollBGTab.transform.position.x,parentScrollBGTab.transform.position.y,background.transform.position.z);
			tmp_width = 0f;
			tmp_height = -scrollBGTabHeight / 2f + scrollDownMarkTab.transform.localScale.y / 2f;
			scrollDownMarkTab.transform.Translate(tmp_width,tmp_height,-0.0001f);
			scrollDownMarkTab.layer = 2;
			scrollDownMarkTab.transform.parent = GUI.transform;
			scrollDownMarkTab.SetActive(false);
			// scrollBarList
			rect = new Rect[1];
			num = new int[1]{ 48};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			scrollBarList = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			scrollBarList.transform.position = new Vector3(parentScrollBGList.transform.position.x,parentScrollBGList.transform.position.y,background.transform.position.z);
			
			
			// Puts the scroll bar at the top-right corner of the list panel. That spot is saved as
			// its rest position for Update.
			scrollBarList.transform.Translate(scrollBGListWidth/2f,scrollBGListHeight / 2f,-0.0001f);
			scrollBarList.transform.parent = GUI.transform;
			scrollBarList.layer = 2;
			scrollBarList.SetActive(false);
			scrollBarInitPosList = scrollBarList.transform.position;
			// scrollUpMarkList
			rect = new Rect[1];
			num = new int[1]{ 10};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			scrollUpMarkList = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			scrollUpMarkList.transform.position = new Vector3(parentScrollBGList.transform.position.x,parentScrollBGList.transform.position.y,background.transform.position.z);
			tmp_width = 0f;
			tmp_height = scrollBGListHeight / 2f - scrollUpMarkList.transform.localScale.y / 2f;
			
			scrollUpMarkList.transform.Translate(tmp_width,tmp_height,-0.0001f);
			scrollUpMarkList.layer = 2;
			scrollUpMarkList.transform.parent = GUI.transform;
			scrollUpMarkList.SetActive(false);
			// scrollDownMarkList
			rect = new Rect[1];
			num = new int[1]{ 11};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			scrollDownMarkList = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			scrollDownMarkList.transform.position = new Vector3(parentScrollBGList.transform.position.x,parentScrollBGList.transform.position.y,background.transform.position.z);
			tmp_width = 0f;
			tmp_height = -scrollBGListHeight / 2f + scrollDownMarkList.transform.localScale.y / 2f;
			
			scrollDownMarkList.transform.Translate(tmp_width,tmp_height,-0.0001f);
			scrollDownMarkList.layer = 2;
			scrollDownMarkList.transform.parent = GUI.transform;
			scrollDownMarkList.SetActive(false);
			// scrollBarTan
			rect = new Rect[1];
			num = new int[1]{ 48};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			scrollBarTan = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			scrollBarTan.transform.position = new Vector3(parentScrollBGTab.transform.position.x,parentScrollBGTab.transform.position.y,background.transform.position.z);
			// The tab scroll bar starts at the top-right corner of the tab panel. Its rest
			// position is saved the same way.
			scrollBarTan.transform.Translate(scrollBGTabWidth/2f,scrollBGTabHeight / 2f,-0.0001f);
			scrollBarTan.transform.parent = GUI.transform;
			scrollBarTan.layer = 2;
			scrollBarTan.SetActive(false);
			scrollBarInitPosTab = scrollBarTan.transform.position;
			
			//------------------
			
			str = string.Empty;
			
			// Centred on the list panel. setList writes the category hint here when there are no
			// tiles and clears it otherwise.
			explainListText = GUI3DTextBase.Instantiate (0, str, scl, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, onMouseTextBase,baseTextMaterial);
			explainListText.transform.position = parentScrollBGList.transform.position;
			explainListText.transform.Translate(0f,0f,-0.0001f);
			explainListText.layer = 2;
			explainListText.transform.parent = GUI.transform;
			
			str = string.Empty;
			
			pageObj = GUI3DTextBase.Instantiate (0, str, scl, 
				TextAnchor.MiddleCenter, TextAlignment.Center, 58, Color.black, onMouseTextBase,baseTextMaterial);
			pageObj.transform.position = background.transform.position;
			// Measured from the background's bottom-left corner: 39.95% of its width across and
			// 93.33% of its height up.
			pageObj.transform.Translate(-background.transform.localScale.x / 2f,-background.transform.localScale.y / 2f,0f);
			tmp_width = background.transform.localScale.x * 0.3995f;
			tmp_height = background.transform.localScale.y * 0.9333f;
			pageObj.transform.Translate(tmp_width,tmp_height,-0.0001f);
			pageObj.layer = 2;
			pageObj.transform.parent = GUI.transform;
			// prevBtn
			onMouseTextureBase.onUpAsButton = OnPage;
			rect = new Rect[1];
			num = new int[1]{ 53};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			prevBtn = GUI3DTextureBase.Instantiate (0,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			prevBtn.transform.position = pageObj.transform.position;
			// The arrows sit 15% of the list panel width to either side of the page label.
			tmp_width = -scrollBGListWidth * 0.15f;
			tmp_height = 0f;
			prevBtn.transform.Translate(tmp_width,tmp_height,0f);
			prevBtn.transform.parent = GUI.transform;
			prevBtn.SetActive(false);
			// nextBtn
			rect = new Rect[1];
			num = new int[1]{ 54};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			nextBtn = GUI3DTextureBase.Instantiate (1,scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			nextBtn.transform.position = pageObj.transform.position;
			tmp_width = scrollBGListWidth * 0.15f;
			tmp_height = 0f;
			nextBtn.transform.Translate(tmp_width,tmp_height,0f);
			nextBtn.transform.parent = GUI.transform;
			nextBtn.SetActive(false);
		//------------------

			onMouseTextureBase.onUpAsButton = null;

			// Builds the tabs last, because setTab needs the tab panel, its scroll marks and its
			// scroll bar created above.
			setTab();
		}
	}
	
	/// <summary>
	/// When the flag is true, copies the server outfit into two independent lists (the snapshot and
	/// the working copy) and sums their atr into senseInitVal. When the flag is false it returns at
	/// once and leaves both unchanged.
	/// </summary>
	public void setInitWearAvatar(UserWearAvatar wearAva,bool initFlag){
		if(!initFlag){
			return;
		}
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		wearAvatarInit = new UserWearAvatar();
		wearAvatarInit.itemIds = new List<int>();
		foreach(int itemId in wearAva.itemIds){
			wearAvatarInit.itemIds.Add(itemId);
		}
		wearAvatarInit.seriesIds = new List<int>();
		foreach(int serId in wearAva.seriesIds){
			wearAvatarInit.seriesIds.Add(serId);
		}
		
		wearAvatar = new UserWearAvatar();
		wearAvatar.itemIds = new List<int>();
		foreach(int itemId in wearAva.itemIds){
			wearAvatar.itemIds.Add(itemId);
		}
		wearAvatar.seriesIds = new List<int>();
		foreach(int serId in wearAva.seriesIds){
			wearAvatar.seriesIds.Add(serId);
		}
	
		// For example, items with atr 3 and 5 plus a series with atr 10 give 18. Each id must
		// resolve through getAvatarData or getAvatarSeriesData.
		senseInitVal = 0;
		foreach(int itemId in wearAvatar.itemIds){
			
			AppAvatar avatar = gData.getAvatarData(itemId);
			senseInitVal += avatar.atr;
		}
		foreach(int serId in wearAvatar.seriesIds){
			AppAvatarSeries ser = gData.getAvatarSeriesData(serId);
			senseInitVal += ser.atr;
		}
		
		initFlag = false;
	}

	// ------------------------
	public void calcSense(){
		
		// Rewrites the sense text as initial then arrow then current, for example "18 → 25" after
		// adding a 7-atr item. It shows the series button only while some series is worn, and sets
		// the name label from the worn items.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		string str = string.Empty;
		int intVal = 0;
		
		str += senseInitVal.ToString() + " → ";
		
		intVal = 0;
		foreach(int itemId in wearAvatar.itemIds){
			
			AppAvatar avatar = gData.getAvatarData(itemId);
			intVal += avatar.atr;
		}
		foreach(int serId in wearAvatar.seriesIds){
			AppAvatarSeries series = gData.getAvatarSeriesData(serId);
			intVal += series.atr;
		}
		
		// The series button is visible only while at least one series is worn.
		if (wearAvatar.seriesIds.Count > 0 ) {
			seriesBtn.SetActive(true);
		} else {
			seriesBtn.SetActive(false);
		}
		
		str = str + intVal.ToString();
		senseVal.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		// Starts from a fixed label for the empty case. The outer loop keeps going after a match,
		// so when several worn items are in itemList, the last one in itemList names the avatar.
		str = "なし";
		for(int i=0;i<itemList.Count;i++){
			
			AppAvatar avatar = gData.getAvatarData(itemList[i].avatarId);
			foreach(int itemId in wearAvatar.itemIds){
				if(itemId != avatar.id){
					continue;
				}
				str = avatar.name;
				break;
			}
		}
		avatarName.GetComponent<GUI3DTextBase>().ChangeText(str);
	}
	
	public void setTab(){
		// Rebuilds the tab column from scratch. The old tabs go to parenrCancelArray, and
		// tabParent returns to the origin before the new tabs are laid out relative to it.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		CommonFunc.Instance().parenrCancelArray(listTab);
		
		tabParent.transform.position = new Vector3(0f,0f,0f);
		tabParent.transform.localPosition = new Vector3(0f,0f,0f);
		
		// The first argument is the slot counted from the top, and the second is the first of the
		// tab's two atlas images. listMax equals 12, so the first call uses image 12 and the Nose
		// call uses slot 12.
		tabCreate(0   ,listMax,AvatarCategoryEnum.Top);
		tabCreate(1   ,14,AvatarCategoryEnum.Bottom);
		tabCreate(2   ,16,AvatarCategoryEnum.Socks);
		tabCreate(3   ,18,AvatarCategoryEnum.Shoes);
		tabCreate(4   ,20,AvatarCategoryEnum.Hair_orn);
		tabCreate(5   ,22,AvatarCategoryEnum.Neck_orn);
		tabCreate(6   ,24,AvatarCategoryEnum.Rhand_orn);
		tabCreate(7   ,26,AvatarCategoryEnum.Lhand_orn);
		tabCreate(8   ,28,AvatarCategoryEnum.Face);
		tabCreate(9   ,30,AvatarCategoryEnum.Hair);
		tabCreate(10  ,32,AvatarCategoryEnum.Face_orn);
		tabCreate(11  ,34,AvatarCategoryEnum.Eye);
		tabCreate(listMax  ,36,AvatarCategoryEnum.Nose);
		tabCreate(13  ,38,AvatarCategoryEnum.Mouth);
		tabCreate(14  ,40,AvatarCategoryEnum.Wing);
		tabCreate(15  ,42,AvatarCategoryEnum.Front);
		tabCreate(16  ,44,AvatarCategoryEnum.Back);
		
		// Fixes the viewport edges from the tab panel's centre and height. Every later clamp
		// compares against these values.
		dragLmtTopTab = parentScrollBGTab.transform.position.y + scrollBGTabHeight / 2f;
		dragLmtBottomTab = parentScrollBGTab.transform.position.y - scrollBGTabHeight / 2f;
		
		scrollBtmTransTab = 0f;
		if(listTab.Count > 0){
			// Overflow of the column: for example, 17 tabs of height 60 in a 500-high view give 17
			// × 60 − 500 = 520, and the result is 0 when the tabs fit.
			scrollBtmTransTab = listTab[0].transform.localScale.y * listTab.Count - scrollBGTabHeight;
			if(scrollBtmTransTab < 0f){
				scrollBtmTransTab = 0f;
			}
		}
		
		scrollUpMarkTab.SetActive(false);
		if(listTab.Count > 0){
			// Shows the down mark only while the last tab's bottom, raised by 30% of a tab height,
			// lies below the viewport bottom.
			if(dragLmtBottomTab <= listTab[listTab.Count-1].transform.position.y - 
				listTab[listTab.Count-1].transform.localScale.y / 2f + listTab[listTab.Count-1].transform.localScale.y * 0.3f){
				scrollDownMarkTab.SetActive(false);
			}else{
				scrollDownMarkTab.SetActive(true);
			}
		}else{
			scrollDownMarkTab.SetActive(false);
		}
		scrollBarTan.SetActive(false);
		if(listTab.Count > 0){
			// Shows the scroll bar only when the last tab really extends past the viewport bottom.
			if(dragLmtBottomTab > listTab[listTab.Count-1].transform.position.y - 
				listTab[listTab.Count-1].transform.localScale.y / 2f){
				scrollBarTan.SetActive(true);
			}
		}

		// Scrolls the column so the selected tab is brought into view before the indicator is
		// cleared.
		setMove();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	public void tabCreate(int id ,int imgIdx,AvatarCategoryEnum kind){
		
		// Builds one tab, using atlas images imgIdx and imgIdx + 1, with its id set to the
		// category value. The tab is right-aligned at the top of the tab panel and then moved down
		// by id tab heights.
		AppGameData gData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		float fX,fY;

		Vector3 scl = new Vector3(0.0f,0.0f,0.0f);

		onMouseTextureBase.onDown = OnTabDown;
		onMouseTextureBase.onDrag = OnTabDrag;
		onMouseTextureBase.onUp = OnTabUp;
		onMouseTextureBase.onUpAsButton = OnTabTap;

		Rect[] rect = new Rect[2];
		int[] num = new int[2]{ imgIdx,(imgIdx+1)};
		rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);

		GameObject tab = GUI3DTextureBase.Instantiate ((int)kind, scl, rect, 
				textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);

		tab.transform.position = parentScrollBGTab.transform.position;
		fX = scrollBGTabWidth / 2f - tab.transform.localScale.x / 2f;
		fY = scrollBGTabHeight / 2f - tab.transform.localScale.y / 2f;
		tab.transform.Translate(fX,fY,-0.0001f);
		fX = 0f;
		// For example, with 60-unit tabs, slot 3 lands 180 units below the top slot.
		fY = -tab.transform.localScale.y * id;
		tab.transform.Translate(fX,fY,-0.0001f);
		tab.transform.parent = tabParent.transform;
		
		// Image 0 of the pair marks the selected category and image 1 every other category.
		if(gData.m_clothesKind == kind){
			tab.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}else{
			tab.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		
		listTab.Add(tab);
	}
	
	public void setMove(){
		// Scrolls the tab column toward the selected tab by reusing the drag clamp with a
		// synthetic delta. If no tab matches, the first tab is used.
		AppGameData gData = AppFunc.Instance().getGameData();
		
		int select = 0;
		for(int i=0;i<listTab.Count;i++){
			if((int)gData.m_clothesKind == listTab[i].GetComponent<GUI3DTextureBase>().id){
				select = i;
				break;
			}
		}
		pastYTab = 0f;
		// The delta is the distance from the first tab down to the selected one. For example,
		// index 5 with 60-unit tabs gives 300, which lifts the column so the selected tab reaches
		// the top.
		nowYTab = listTab[0].transform.position.y - listTab[select].transform.position.y;
		
		float topY;
		if(listTab.Count > 0){
			topY = listTab[0].transform.position.y + 
					listTab[0].transform.localScale.y / 2f;
		}else{
			topY = dragLmtTopTab;
		}
		float btmY;
		if(listTab.Count > 0){
			btmY = listTab[listTab.Count-1].transform.position.y - 
					listTab[listTab.Count-1].transform.localScale.y / 2f;
		}else{
			btmY = dragLmtBottomTab;
		}
			
		// If the move would pull the content top below the viewport top, the column snaps to 0. If
		// it would lift the content bottom above the viewport bottom, it snaps to
		// scrollBtmTransTab. Otherwise the delta is added.
		if(dragLmtTopTab > (topY) + (nowYTab - pastYTab) ||
		   dragLmtBottomTab < (btmY) + (nowYTab - pastYTab))
		{
			if(dragLmtTopTab > (topY) + (nowYTab - pastYTab)){
				moveY = 0f;
			}else{
				moveY = scrollBtmTransTab;
			}
		}else{
			moveY = tabParent.transform.localPosition.y + (nowYTab - pastYTab);
			isDragedTab = true;
		}
		tabParent.transform.localPosition = new Vector3(tabParent.transform.localPosition.x,moveY,tabParent.transform.localPosition.z);
		
		// The scroll marks use edges inset by 30% of a tab, so a tab that is only slightly clipped
		// does not turn a mark on.
		if(listTab.Count > 0){
			topY = listTab[0].transform.position.y + 
					listTab[0].transform.localScale.y / 2f - listTab[0].transform.localScale.y * 0.3f;	
		}else{
			topY = dragLmtTopTab;
		}
		if(listTab.Count > 0){
			btmY = listTab[listTab.Count-1].transform.position.y - 
					listTab[listTab.Count-1].transform.localScale.y / 2f + listTab[listTab.Count-1].transform.localScale.y * 0.3f;
		}else{
			btmY = dragLmtBottomTab;
		}
		if(listTab.Count > 0){
			if(dragLmtTopTab < (topY) ||
			   dragLmtBottomTab > (btmY))
			{
				if(dragLmtTopTab > (topY) + (nowYTab - pastYTab)){
					scrollUpMarkTab.SetActive(false);
				}else{
					scrollUpMarkTab.SetActive(true);
				}
				if(dragLmtBottomTab <= (btmY) + (nowYTab - pastYTab)){
					scrollDownMarkTab.SetActive(false);
				}else{
					scrollDownMarkTab.SetActive(true);
				}
			}
		}
	}
	
	public void setKindList(){
		// Rebuilds itemList from the owned items, keeping those whose category is the selected tab
		// and whose sex flag does not conflict with the user's sex.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		itemList.Clear();
		
		for(int i=0;i<uData.m_haveAvatar.Count;i++){
			AppAvatar item = gData.getAvatarData(uData.m_haveAvatar[i].avatarId);
			
			if(item.category != gData.m_clothesKind){
				continue;
			}
	
			bool addFlag = true;
			
			switch(uData.m_user.sex){
				case SexEnum.Man:{
					if(item.sex == AvatarSexEnum.Woman){
						addFlag = false;
					}
				}break;
				case SexEnum.Woman:{
					if(item.sex == AvatarSexEnum.Man){
						addFlag = false;
					}
				}break;
			}
			
			if(!addFlag){
				continue;
			}
			
			// A user with a couple index skips items marked UnMarried, and any other user skips
			// items marked Married. Items with any other value pass in both cases.
			if(uData.m_user.coupleIdx != -1){
				if(item.isMarried == MarriedEnum.UnMarried){
					continue;
				}
			}else{
				if(item.isMarried == MarriedEnum.Married){
					continue;
				}
			}
			
			itemList.Add(uData.m_haveAvatar[i]);
		}

	}
	
	public void setList(){
		// Rebuilds the current page of the item grid, along with the sense readout, the series
		// rows, the page controls, the empty-list hint and the scroll limits. It runs after every
		// tab, page or outfit change.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
		Vector3 scl = new Vector3(0.0f,0.0f,0.0f);
		string str;
		float fX,fY;
		Rect[] rect;
		int[] num;
		GameObject obj;
		
		int showCnt = 0;
		// Stops any inertial scrolling that is still running, because the content it would move is
		// about to be replaced.
		impactTab = 0f;
		impactList = 0f;
		
		// Each widget list is handed to parenrCancelArray before it is refilled, and listParent
		// goes back to the origin so the new tiles are laid out unscrolled.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listCursor);
		CommonFunc.Instance().parenrCancelArray(listAtr);
		CommonFunc.Instance().parenrCancelArray(listNum);
		CommonFunc.Instance().parenrCancelArray(listSenseBG);
		CommonFunc.Instance().parenrCancelArray(listEquip);
		
		listParent.transform.position = new Vector3(0f,0f,0f);
		listParent.transform.localPosition = new Vector3(0f,0f,0f);
		
		float menuW;
		Color mcol = avatarBGs[0].renderer.material.color;
		// Tints the avatar panel with the colour that getSexBGColor returns for the user's sex.
		avatarBGs[0].renderer.material.color = CommonFunc.Instance().getSexBGColor(uData.m_user.sex);
		
		setKindList();
		
		calcSense();
		
		// Fills itemList first, then updates the sense readout and collapses the series rows
		// before the tiles are built.
		setSeriesList(false);

		// For example, 13 items give ceil(13 / 12) = 2 pages, labelled "1/2" on the first page.
		// With no items the label reads "0/0".
		pageMax = (int)(System.Math.Ceiling((float)itemList.Count / 12f));
		str = (pageNow + 1).ToString();
		if(itemList.Count <= 0){
			str = "0";
		}
		str = str + "/" + pageMax.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		// Prev shows only when there is more than one page and this is not the first. Next shows
		// only when pageNow + 1 is below pageMax.
		if(pageMax > 1){
			if(pageNow <= 0){
				prevBtn.SetActive(false);
			}else{
				prevBtn.SetActive(true);
			}
		}else{
			prevBtn.SetActive(false);
		}
		if(pageMax > 1){
			if(pageMax - (pageNow + 1) <= 0){
				nextBtn.SetActive(false);
			}else{
				nextBtn.SetActive(true);
			}
		}else{
			nextBtn.SetActive(false);
		}
		
		if(pageMax <= 0){
			pageObj.SetActive(false);
		}else{
			pageObj.SetActive(true);
		}
		
		showCnt = 0;
		// Starts at the first item of the current page. For example, page 1 begins at index 12.
		for(int i=(pageNow * listMax);i<itemList.Count;i++){
			
			AppAvatar item = gData.getAvatarData(itemList[i].avatarId);
			
			onMouseTextureBase.onDown = OnListDown;
			onMouseTextureBase.onDrag = OnListDrag;
			onMouseTextureBase.onUpAsButton = OnListTap;
			onMouseTextureBase.onUp = OnListUp;
			rect = new Rect[1];
			num = new int[1]{ 46};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			// The tile id is the index i into itemList. OnListTap reads itemList[gui.id] with it.
			obj = GUI3DTextureBase.Instantiate (i, scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			obj.transform.position = parentScrollBGList.transform.position;
			// Scales the tile to a quarter of the list panel width. For example, a 100-wide tile
			// in a 600-wide panel is scaled by 1.5 to 150.
			menuW = scrollBGListWidth * 0.25f / obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * menuW,obj.transform.localScale.y * menuW,1.0f);
			
			fX = -scrollBGListWidth/2f + obj.transform.localScale.x/2f; 
			fY = scrollBGListHeight / 2f - obj.transform.localScale.y / 2f;
			obj.transform.Translate(fX,fY,0f);
			
			// showCnt % 4 gives the column and showCnt / 4 the row. For example, the sixth tile
			// (showCnt 5) goes to column 1, row 1.
			fX = obj.transform.localScale.x * (showCnt % columnCnt);
			fY = -obj.transform.localScale.y * (showCnt / columnCnt);
			obj.transform.Translate(fX,fY,-0.0001f);

			obj.transform.parent = listParent.transform;
			obj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(item.id, TextureSizeKind.S, 0);
			listBase.Add(obj);
			
			onMouseTextureBase.onDown = null;
			onMouseTextureBase.onDrag = null;
			onMouseTextureBase.onUpAsButton = null;
			onMouseTextureBase.onUp = null;
			
			// Owned counts above 99 are shown as 99.
			int intVal = itemList[i].num;
			if(intVal > 99){
				intVal = 99;
			}
			str = intVal.ToString();
			obj = GUI3DTextBase.Instantiate (0, str, scl, TextAnchor.MiddleRight, TextAlignment.Right, 36, Color.black, onMouseTextBase,baseTextMaterial);
			obj.transform.position = listBase[showCnt].transform.position;
			obj.transform.Translate(-listBase[showCnt].transform.localScale.x/2f,-listBase[showCnt].transform.localScale.y/2f,0f);
			fX = listBase[showCnt].transform.localScale.x * 0.8891f;
			fY = listBase[showCnt].transform.localScale.y * 0.1581f; 
			obj.transform.Translate(fX,fY,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			listNum.Add(obj);
			
			rect = new Rect[1];
			num = new int[1]{ 49};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			// The sense badge and its text are built with the item id but stay hidden.
			obj = GUI3DTextureBase.Instantiate (item.id, scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			obj.transform.position = listBase[showCnt].transform.position;
			obj.transform.Translate(-listBase[showCnt].transform.localScale.x/2f,-listBase[showCnt].transform.localScale.y/2f,-0.0001f);
			fX = obj.transform.localScale.x * 0.5f;
			fY = listBase[showCnt].transform.localScale.y * 0.9f; 
			obj.transform.Translate(fX,fY,0f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			listSenseBG.Add(obj);
			
			str = "センス+" + item.atr.ToString();
			obj = GUI3DTextBase.Instantiate (0, str, scl, 
				TextAnchor.MiddleCenter, TextAlignment.Center, 30, Color.black, onMouseTextBase,baseTextMaterial);
			obj.transform.position = listSenseBG[showCnt].transform.position;
			obj.transform.Translate(0f,0f,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			listAtr.Add(obj);
			
			rect = new Rect[1];
			num = new int[1]{ 55};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			
			obj = GUI3DTextureBase.Instantiate (item.id, scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			obj.transform.position = listBase[showCnt].transform.position;
			obj.transform.Translate(-listBase[showCnt].transform.localScale.x/2f,-listBase[showCnt].transform.localScale.y/2f,0f);
			fX = obj.transform.localScale.x * 0.5f;
			fY = obj.transform.localScale.y * 0.5f; 
			obj.transform.Translate(fX,fY,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			// The equip mark shows only when the item id is among the worn ids. OnListTap repeats
			// this same test after each tap.
			foreach(int id in wearAvatar.itemIds){
				if(id != item.id){
					continue;
				}
				obj.SetActive(true);
				break;
			}
			listEquip.Add(obj);
			
			rect = new Rect[1];
			num = new int[1]{ 47};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			obj = GUI3DTextureBase.Instantiate (item.id, scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			obj.transform.position = listBase[showCnt].transform.position;
			// Scales the cursor frame to the tile's width so it outlines the whole tile.
			menuW = listBase[showCnt].transform.localScale.x / obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * menuW,obj.transform.localScale.y * menuW,1.0f);
			obj.transform.Translate(0f,0f,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			obj.SetActive(false);
			foreach(int id in wearAvatar.itemIds){
				if(id != item.id){
					continue;
				}
				obj.SetActive(true);
				break;
			}
			listCursor.Add(obj);

			showCnt++;
			// Stops after 12 tiles, so only one page is ever built.
			if(showCnt >= listMax){
				break;
			}
		}
		
		str = string.Empty;
		// With no tiles, builds a hint that names the selected category. It is cleared to an empty
		// string when tiles exist.
		if(listBase.Count <= 0){
			
			string tabstr = string.Empty;
			switch(gData.m_clothesKind){
			case AvatarCategoryEnum.Face:tabstr = "顔";break;
			case AvatarCategoryEnum.Eye:tabstr = "目";break;
			case AvatarCategoryEnum.Nose:tabstr = "鼻";break;
			case AvatarCategoryEnum.Mouth:tabstr = "口";break;
			case AvatarCategoryEnum.Hair:tabstr = "髪型";break;
			case AvatarCategoryEnum.Top:tabstr = "トップス";break;
			case AvatarCategoryEnum.Bottom:tabstr = "ボトムス";break;
			case AvatarCategoryEnum.Socks:tabstr = "靴下";break;
			case AvatarCategoryEnum.Shoes:tabstr = "靴";break;
			case AvatarCategoryEnum.Hair_orn:tabstr = "髪飾り";break;
			case AvatarCategoryEnum.Neck_orn:tabstr = "ネックレス";break;
			case AvatarCategoryEnum.Rhand_orn:tabstr = "右手アイテム";break;
			case AvatarCategoryEnum.Lhand_orn:tabstr = "左手アイテム";break;
			case AvatarCategoryEnum.Face_orn:tabstr = "顔アクセ";break;
			case AvatarCategoryEnum.Wing:tabstr = "背中アイテム";break;
			case AvatarCategoryEnum.Front:tabstr = "オブジェ";break;
			case AvatarCategoryEnum.Back:tabstr = "背景";break;
			}
			str =  tabstr + "は所持していません。\n他のカテゴリを選択したいときは、\n左のタブをタップしてください。" +
				"\nまたタブは、上下にフリックすると\nスクロールします。\n";	
		}
		
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);
		
		scrollBtmTrans = 0f;
		if(listBase.Count > 0){
			// For example, 9 tiles make ceil(9 / 4) = 3 rows. With 150-unit tiles in a 400-high
			// panel that gives 450 − 400 = 50, floored at 0.
			scrollBtmTrans = listBase[0].transform.localScale.y * (float)(System.Math.Ceiling((float)listBase.Count / (float)columnCnt)) - scrollBGListHeight;
			if(scrollBtmTrans < 0f){
				scrollBtmTrans = 0f;
			}
		}
		
		dragLmtTop = parentScrollBGList.transform.position.y + scrollBGListHeight / 2f;
		dragLmtBottom = parentScrollBGList.transform.position.y - scrollBGListHeight / 2f;
		
		scrollUpMarkList.SetActive(false);
		if(listBase.Count > 0){
			// The down mark and scroll bar follow the same rules as in setTab, measured against
			// the last tile.
			if(dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - 
				listBase[listBase.Count-1].transform.localScale.y / 2f + listBase[listBase.Count-1].transform.localScale.y * 0.3f){
				scrollDownMarkList.SetActive(false);
			}else{
				scrollDownMarkList.SetActive(true);
			}
		}else{
			scrollDownMarkList.SetActive(false);
		}
		scrollBarList.SetActive(false);
		if(listBase.Count > 0){
			if(dragLmtBottom > listBase[listBase.Count-1].transform.position.y - 
				listBase[listBase.Count-1].transform.localScale.y / 2f){
				scrollBarList.SetActive(true);
			}
		}
		
		// Unloads assets that are left unreferenced once the old widgets have been released.
		Resources.UnloadUnusedAssets();
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Also clears the load mask that the UpdateMsk state normally clears.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void setSeriesList(bool isActive){
		// Removes the existing series rows. When isActive is true, it then rebuilds one row per
		// worn series over the bottom of the avatar panel.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
		Vector3 scl = new Vector3(0.0f,0.0f,0.0f);
		string str;
		float fX,fY;
		Rect[] rect;
		int[] num;
		GameObject obj;
		
		int showCnt = 0;
		
		// Records the shown state, so OnSeriesBtn toggles from the state actually displayed.
		isActiveSeriesFlag = isActive;
		
		CommonFunc.Instance().parenrCancelArray(listSeriesBG);
		CommonFunc.Instance().parenrCancelArray(listSeriesName);
		CommonFunc.Instance().parenrCancelArray(listSeriesNum);

		// Collapsing stops after the clear, and the indicator is turned off on this early path
		// too.
		if(!isActive){
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			return;
		}
		
		
		showCnt = 0;
		for(int i=0;i<wearAvatar.seriesIds.Count;i++){
			
			AppAvatarSeries item = gData.getAvatarSeriesData(wearAvatar.seriesIds[i]);
			
			rect = new Rect[1];
			num = new int[1]{ 50};
			rect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			obj = GUI3DTextureBase.Instantiate (i, scl, rect, 
					textureImagePaths [num [0]], baseMaterial, gData.m_ScaleGUI, onMouseTextureBase, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			obj.transform.position = parentAvatarBG.transform.position;
			obj.transform.position = new Vector3(obj.transform.position.x,obj.transform.position.y,background.transform.position.z);
			
			// The row spans the avatar panel's width and is first placed at the panel bottom.
			obj.transform.localScale = new Vector3(avatarBGs[0].transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
			obj.transform.Translate(0f,-avatarBGs[0].transform.localScale.y / 2f + obj.transform.localScale.y / 2f,-0.0001f);
			
			fX = 0f;
			// Each further series is stacked one row height higher. For example, the third sits
			// two rows above the bottom.
			fY = obj.transform.localScale.y * showCnt; 
			obj.transform.Translate(fX,fY,-0.0001f);
			obj.transform.parent = GUI.transform;
			obj.layer = 2;
			
			listSeriesBG.Add(obj);
			
			str = item.name.ToString();
			obj = GUI3DTextBase.Instantiate (0, str, scl, TextAnchor.MiddleLeft, TextAlignment.Left, 44, Color.black, onMouseTextBase,baseTextMaterial);
			obj.transform.position = listSeriesBG[showCnt].transform.position;
			// The name starts 2.47% of the row width in from the left edge and the bonus ends at
			// 97.53%, so both keep the same margin.
			obj.transform.Translate(-listSeriesBG[showCnt].transform.localScale.x/2f,0f,0f);
			fX = listSeriesBG[showCnt].transform.localScale.x * 0.0247f;
			fY = 0f; 
			obj.transform.Translate(fX,fY,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			listSeriesName.Add(obj);
			
			str = "+ " + item.atr.ToString();
			obj = GUI3DTextBase.Instantiate (0, str, scl, 
				TextAnchor.MiddleRight, TextAlignment.Right, 44, Color.black, onMouseTextBase,baseTextMaterial);
			obj.transform.position = listSeriesBG[showCnt].transform.position;
			obj.transform.Translate(-listSeriesBG[showCnt].transform.localScale.x/2f,0f,0f);
			fX = listSeriesBG[showCnt].transform.localScale.x * 0.9753f;
			fY = 0f; 
			obj.transform.Translate(fX,fY,-0.0001f);
			obj.layer = 2;
			obj.transform.parent = listParent.transform;
			listSeriesNum.Add(obj);

			showCnt++;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	/// <summary>
	/// Shared press feedback for the buttons: image 1 while held, and image 0 on release or when
	/// the pointer leaves.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	public void OnRoom(GUI3DTextureBase gui){

		// Returns to the room. When the outfit changed, it first asks through myClothesConfirm
		// with info 0.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		impactList = 0f;
		impactTab = 0f;
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		// Treats the outfit as unchanged when every current id is in the snapshot and both lists
		// have the same length. Order is ignored, so [2, 1] matches [1, 2].
		bool checkItem = true;
		foreach(int itemId in wearAvatar.itemIds){
			
			bool found = false;
			foreach(int itemIdInit in wearAvatarInit.itemIds){
				if(itemId != itemIdInit){
					continue;
				}
					found = true;
				break;
			}
			if(!found){
				checkItem = false;
			}
		}
		if(wearAvatar.itemIds.Count != wearAvatarInit.itemIds.Count){
			checkItem = false;
		}
		
		if(!checkItem){
			
			parentBase.myClothesConfirm.setActive(true);
			// The info value 0 selects the room variant of the dialog, and setSaveClothesAfter
			// uses the same code.
			parentBase.myClothesConfirm.setInfo(0);
			parentBase.myClothesConfirm.Rise();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> not = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			not.onDown = (g)=>
			{
				g.ChangeTexture(1);
			};
			not.onUp = (g) =>
			{
				g.ChangeTexture(0);	
			};
			not.onExit = (g) =>
			{
				g.ChangeTexture(0);	
			};
			// The No choice discards the edits by tearing the screen down and hands control to
			// myRoom in its SerialList scene.
			not.onUpAsButton = (g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");

				g.ChangeTexture(0);
				
				setActive(false);
				parentBase.myClothesConfirm.Hide();
				parentBase.myClothesConfirm.setActive(false);
				
				gData.setHomeKind(HomeKind.None);
				parentBase.myRoom.setActive(true);
				parentBase.myRoom.scene = myHomeRoom.Scene.SerialList;
			};
			parentBase.myClothesConfirm.ChangeNoBtnFunc(not);
		}else{
			
			setActive(false);
			
			gData.setHomeKind(HomeKind.None);
			parentBase.myRoom.setActive(true);
			parentBase.myRoom.scene = myHomeRoom.Scene.SerialList;
		}
	}
	
	public void OnGacha(GUI3DTextureBase gui){
		// Same check and dialog as OnRoom, using info 1. Either path ends by clearing the gacha
		// kind to -1 and switching to the Gacha scene.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		impactList = 0f;
		impactTab = 0f;
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		bool checkItem = true;
		foreach(int itemId in wearAvatar.itemIds){
			
			bool found = false;
			foreach(int itemIdInit in wearAvatarInit.itemIds){
				if(itemId != itemIdInit){
					continue;
				}
				found = true;
				break;
			}
			if(!found){
				checkItem = false;
			}
		}
		if(wearAvatar.itemIds.Count != wearAvatarInit.itemIds.Count){
			checkItem = false;
		}
		
		if(!checkItem){
			
			parentBase.myClothesConfirm.setActive(true);
			parentBase.myClothesConfirm.setInfo(1);
			parentBase.myClothesConfirm.Rise();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> not = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			not.onDown = (g)=>
			{
				g.ChangeTexture(1);
			};
			not.onUp = (g) =>
			{
				g.ChangeTexture(0);	
			};
			not.onExit = (g) =>
			{
				g.ChangeTexture(0);		
			};
			not.onUpAsButton = (g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				g.ChangeTexture(0);
				
				parentBase.myClothesConfirm.Hide();
				
				gData.setGachaKind(-1);
				CommonFunc.Instance().changeScene("Gacha",true,true);
			};
			parentBase.myClothesConfirm.ChangeNoBtnFunc(not);
		}else{
			gData.setGachaKind(-1);
			CommonFunc.Instance().changeScene("Gacha",true,true);
		}
	}
	
	public void OnSave(GUI3DTextureBase gui){
		// Always opens the confirm dialog, with info 2. Only the No choice is wired here.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		impactList = 0f;
		impactTab = 0f;
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		parentBase.myClothesConfirm.setActive(true);
		parentBase.myClothesConfirm.setInfo(2);
		parentBase.myClothesConfirm.Rise();
			
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> not = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		not.onDown = (g)=>
		{
			g.ChangeTexture(1);
		};
		not.onUp = (g) =>
		{
			g.ChangeTexture(0);	
		};
		not.onExit = (g) =>
		{
			g.ChangeTexture(0);
		};
		// No restores the worn item ids from the snapshot, reapplies them to the avatar and
		// rebuilds the list. Series ids are not copied back.
		not.onUpAsButton = (g) =>
		{
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			g.ChangeTexture(0);
			
			parentBase.myClothesConfirm.Hide();
			
			wearAvatar.itemIds.Clear();
			foreach(int itemIdInit in wearAvatarInit.itemIds){
				wearAvatar.itemIds.Add(itemIdInit);
			}
			avatar.GetComponent<AvatarBase>().checkOccupyTexture(wearAvatar);
			avatar.GetComponent<AvatarBase>().setAnimationTexture(null);
					
			setList();
		};
		parentBase.myClothesConfirm.ChangeNoBtnFunc(not);
	}
	
	public void setSaveClothesAfter(int sceneId){
		
		// Finishes after the confirm dialog, using the same codes passed to setInfo: 0 goes to the
		// room, 1 to the gacha, and 2 stays here.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
				
		switch(sceneId){
		case 0:{
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			setActive(false);
			parentBase.myClothesConfirm.Hide();
			
			gData.setHomeKind(HomeKind.None);
			parentBase.myRoom.setActive(true);
			parentBase.myRoom.scene = myHomeRoom.Scene.SerialList;
		}break;
		case 1:{
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			parentBase.myClothesConfirm.Hide();
			
			gData.setGachaKind(-1);
			CommonFunc.Instance().changeScene("Gacha",true,true);
		}break;
		// Case 2 sets initFlag and SetItem, so Update requests the status again and the reply
		// retakes the snapshot from the saved outfit.
		case 2:{
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			parentBase.myClothesConfirm.Hide();
			initFlag = true;
			scene = Scene.SetItem;

			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("着替えを保存しました");
			AppManager.GetAppManager().miniMesWnd.Rise(0f);
		}break;
		}
	}
	
	public void OnSeriesBtn(GUI3DTextureBase gui){
		// Toggles the series rows under the avatar panel. Any inertial scrolling is stopped first.
		impactList = 0f;
		impactTab = 0f;
		gui.ChangeTexture(0);
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();

		if(isActiveSeriesFlag){
			isActiveSeriesFlag = false;
		}else{
			isActiveSeriesFlag = true;
		}
		setSeriesList(isActiveSeriesFlag);
	}
	
	public void OnPage(GUI3DTextureBase gui){
		// Moves one page, clamped to the range 0 to pageMax − 1, then rebuilds the list. For
		// example, next on page 1 of 2 stays at index 1.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		AppGameData gData = AppFunc.Instance().getGameData();
		
		switch(gui.id){
			case 0:{
				pageNow--;
				if(pageNow < 0){
					pageNow = 0;
				}
			}break;
			case 1:{
				pageNow++;
				if(pageNow + 1 > pageMax){
					pageNow = pageMax - 1;
				}
			}break;
		}
		
		impactList = 0f;
		impactTab = 0f;
		
		setList();
	}
	
	public void OnListDown(GUI3DTextureBase gui){
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// Starts a touch: it stores the pointer y both as the drag origin and as the tap origin,
		// and stops inertia in both columns.
		pastY = Input.mousePosition.y;
		isDraged = false;
		
		initTouchListPos = Input.mousePosition.y;
		isInitTapList = true;
		
		impactList = 0f;
		isImpactList = false;
		impactTab = 0f;
	}

	public void OnTabDown(GUI3DTextureBase gui){
		AppGameData gData = AppFunc.Instance().getGameData();
		
		// Mirrors OnListDown for the tab column and also stops the list's inertia.
		pastYTab = Input.mousePosition.y;
		isDragedTab = false;
		
		initTouchTabPos = Input.mousePosition.y;
		isInitTapTab = true;
		
		impactTab = 0f;
		isImpactTab = false;
		impactList = 0f;
	}
	
	public void OnListTap(GUI3DTextureBase gui){
		// Toggles the tapped item on the avatar, unless the touch was a drag, fell outside the
		// list viewport, or moved more than a tenth of the screen height from its start.
		if(!isDraged){
			
			AppGameData gData = AppFunc.Instance().getGameData();
			
			// The pointer y is measured from the screen bottom. Subtracting half the screen height
			// gives a centred value that is compared with the panel edges.
			if(parentScrollBGList.transform.position.y - scrollBGListHeight / 2f > Input.mousePosition.y - gData.m_screen_height/2f){
				return;
			}
			if(parentScrollBGList.transform.position.y + scrollBGListHeight / 2f < Input.mousePosition.y - gData.m_screen_height/2f){
				return;
			}
			
			if(Mathf.Abs(initTouchListPos - Input.mousePosition.y) > gData.m_screen_height / 10f){
				return;
			}
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			AppUserData uData = AppFunc.Instance().getUserData();
			impactList = 0f;
			impactTab = 0f;
			// The tile's id is the itemList index that setList assigned to it.
			AppAvatar item = gData.getAvatarData(itemList[gui.id].avatarId);
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			bool founded = false;
			// Walks the worn ids from the end. Items whose type is 0 or more always skip removal,
			// so only items with a negative type can be taken off by a tap.
			for(int i=wearAvatar.itemIds.Count-1;i>=0;i--){
				
				if((int)item.type >= 0){
					continue;
				}
				
				if(wearAvatar.itemIds[i] != item.id){
					continue;
				}
				
				wearAvatar.itemIds.RemoveAt(i);
				
				founded = true;
				break;
			}
			// When nothing was removed, the item is passed to the avatar's setOccupy with the
			// working outfit.
			if(!founded){
				avatar.GetComponent<AvatarBase>().setOccupy(wearAvatar,item.id);
			}
			
			avatar.GetComponent<AvatarBase>().checkOccupyTexture(wearAvatar);
			avatar.GetComponent<AvatarBase>().setAnimationTexture(null);

			// Only a Back or Front item needs the matching object sprite refreshed.
			if(item.category == AvatarCategoryEnum.Back){
				CommonFunc.Instance().setAvatarObject(avatarObjBG,wearAvatar.itemIds,AvatarCategoryEnum.Back);
			}
			if(item.category == AvatarCategoryEnum.Front){
				CommonFunc.Instance().setAvatarObject(avatarObjFT,wearAvatar.itemIds,AvatarCategoryEnum.Front);
			}
			
			calcSense();
			
			setSeriesList(false);
			
			// Hides every marker, then shows the ones whose id is worn. When nothing is worn, the
			// outer loops never run and all markers stay hidden.
			for(int i=0;i<listEquip.Count;i++){
				listEquip[i].SetActive(false);
			}
			for(int i=0;i<listCursor.Count;i++){
				listCursor[i].SetActive(false);
			}
			
			foreach(int itemId in wearAvatar.itemIds){
				
				for(int i=0;i<listEquip.Count;i++){
					if(wearAvatar.itemIds.Contains(listEquip[i].GetComponent<GUI3DTextureBase>().id)){
						listEquip[i].SetActive(true);
					}else{
						listEquip[i].SetActive(false);
					}
				}
			}
			
			foreach(int itemId in wearAvatar.itemIds){
				
				for(int i=0;i<listCursor.Count;i++){
					if(wearAvatar.itemIds.Contains(listCursor[i].GetComponent<GUI3DTextureBase>().id)){
						listCursor[i].SetActive(true);
					}else{
						listCursor[i].SetActive(false);
					}
				}
			}
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			Resources.UnloadUnusedAssets();
		}
	}
	
	public void OnTabTap(GUI3DTextureBase gui){
		// Switches category on a tab tap, using the same drag, viewport and distance guards as
		// OnListTap.
		if(!isDragedTab){
			AppGameData gData = AppFunc.Instance().getGameData();
			
			if(parentScrollBGTab.transform.position.y - scrollBGTabHeight / 2f > Input.mousePosition.y - gData.m_screen_height/2f){
				return;
			}
			if(parentScrollBGTab.transform.position.y + scrollBGTabHeight / 2f < Input.mousePosition.y - gData.m_screen_height/2f){
				return;
			}
			if(Mathf.Abs(initTouchTabPos - Input.mousePosition.y) > gData.m_screen_height / 10f){
				return;
			}
			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			// A tap on the tab that is already selected only plays the sound.
			if(gui.id == (int)gData.m_clothesKind){
				return;
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			AppUserData uData = AppFunc.Instance().getUserData();
			impactList = 0f;
			impactTab = 0f;
			
			// Stores the new category, swaps each tab to its selected or unselected image, and
			// rebuilds the list from the first page.
			gData.setClothesKind((AvatarCategoryEnum)gui.id);
	
			for(int i=0;i<listTab.Count;i++){
				if((int)gData.m_clothesKind == listTab[i].GetComponent<GUI3DTextureBase>().id){
					listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				}else{
					listTab[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				}
			}
			
			pageNow = 0;
			setList();
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	public void OnListUp(GUI3DTextureBase gui){
		// Release starts the inertia that Update plays out with the last drag delta.
		isImpactList = true;
	}
	
	public void OnTabUp(GUI3DTextureBase gui){
		isImpactTab = true;
	}
	
	public void OnListDrag(GUI3DTextureBase gui){
		// Scrolls the grid by the pointer's movement since the last frame, clamped to the
		// content's ends, and updates the tap-versus-drag state and the scroll marks.
		AppGameData gData = AppFunc.Instance().getGameData();
		
		float topY;
		if(listBase.Count > 0){
			topY = listBase[0].transform.position.y + 
					listBase[0].transform.localScale.y / 2f;
		}else{
			// With no tiles, the top is taken from the bottom edge.
			topY = dragLmtBottom;
		}
		float btmY;
		if(listBase.Count > 0){
			btmY = listBase[listBase.Count-1].transform.position.y - 
					listBase[listBase.Count-1].transform.localScale.y / 2f;
		}else{
			btmY = dragLmtBottom;
		}
		
		nowY = Input.mousePosition.y;
		
		// For example, at rest with the top edge on the viewport top, a downward delta of −20
		// would leave a gap, so the grid snaps back to 0.
		if(dragLmtTop > (topY) + (nowY - pastY) ||
		   dragLmtBottom < (btmY) + (nowY - pastY))
		{
			if(dragLmtTop > (topY) + (nowY - pastY)){
				moveY = 0f;
			}else{
				moveY = scrollBtmTrans;
			}
		}else{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			isDraged = true;
		}
		listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY,listParent.transform.localPosition.z);
		
		// Any pointer movement this frame marks a drag. The check below then cancels it while the
		// touch is still within the tap slop.
		if(pastY != nowY){
			isDraged = true;
		}else{
			isDraged = false;
		}
		if(isInitTapList){
			
			float range;
			if(initTouchListPos > nowY){
				range = initTouchListPos - nowY;
			}else{
				range = nowY - initTouchListPos;
			}
			
			// Movements under 10 units from the start still count as a tap. Once a move reaches
			// 10, the slop ends and later frames count as a drag.
			if(range < 10f){
				isDraged = false;
			}else{
				isInitTapList = false;
			}
		}
		
		// Kept as the velocity that Update replays after release.
		impactList = nowY - pastY;
		
		if(listBase.Count > 0){
			topY = listBase[0].transform.position.y + 
					listBase[0].transform.localScale.y / 2f - listBase[0].transform.localScale.y * 0.3f;	
		}else{
			topY = dragLmtTop;
		}
		if(listBase.Count > 0){
			btmY = listBase[listBase.Count-1].transform.position.y - 
					listBase[listBase.Count-1].transform.localScale.y / 2f + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
		}else{
			btmY = dragLmtBottom;
		}
		if(listBase.Count > 0){
			if(dragLmtTop < (topY) ||
			   dragLmtBottom > (btmY))
			{
				if(dragLmtTop > (topY) + (nowY - pastY)){
					scrollUpMarkList.SetActive(false);
				}else{
					scrollUpMarkList.SetActive(true);
				}
				if(dragLmtBottom <= (btmY) + (nowY - pastY)){
					scrollDownMarkList.SetActive(false);
				}else{
					scrollDownMarkList.SetActive(true);
				}
			}
		}
		
		// Becomes the reference point for the next drag frame.
		pastY = nowY;
	}

	public void OnTabDrag(GUI3DTextureBase gui){
		// Same algorithm as OnListDrag, applied to the tab column and its own limits, flags and
		// velocity.
		AppGameData gData = AppFunc.Instance().getGameData();
		
		float topY;
		if(listTab.Count > 0){
			topY = listTab[0].transform.position.y + 
				listTab[0].transform.localScale.y / 2f;
		}else{
			topY = dragLmtTopTab;
		}
		float btmY;
		if(listTab.Count > 0){
			btmY = listTab[listTab.Count-1].transform.position.y - 
				listTab[listTab.Count-1].transform.localScale.y / 2f;
		}else{
			btmY = dragLmtBottomTab;
		}
		
		nowYTab = Input.mousePosition.y;
		
		if(dragLmtTopTab > (topY) + (nowYTab - pastYTab) ||
		   dragLmtBottomTab < (btmY) + (nowYTab - pastYTab))
		{
			if(dragLmtTopTab > (topY) + (nowYTab - pastYTab)){
				moveY = 0f;
			}else{
				moveY = scrollBtmTransTab;
			}
		}else{
			moveY = tabParent.transform.localPosition.y + (nowYTab - pastYTab);
			isDragedTab = true;
		}
		tabParent.transform.localPosition = new Vector3(tabParent.transform.localPosition.x,moveY,tabParent.transform.localPosition.z);
		
		if(pastYTab != nowYTab){
			isDragedTab = true;
		}else{
			isDragedTab = false;
		}
		if(isInitTapTab){
			
			float range;
			if(initTouchTabPos > nowYTab){
				range = initTouchTabPos - nowYTab;
			}else{
				range = nowYTab - initTouchTabPos;
			}
			
			if(range < 10f){
				isDragedTab = false;
			}else{
				isInitTapTab = false;
			}
		}
		
		impactTab = nowYTab - pastYTab;
		
		if(listTab.Count > 0){
			topY = listTab[0].transform.position.y + 
					listTab[0].transform.localScale.y / 2f - listTab[0].transform.localScale.y * 0.3f;	
		}else{
			topY = dragLmtTopTab;
		}
		if(listTab.Count > 0){
			btmY = listTab[listTab.Count-1].transform.position.y - 
					listTab[listTab.Count-1].transform.localScale.y / 2f + listTab[listTab.Count-1].transform.localScale.y * 0.3f;
		}else{
			btmY = dragLmtBottomTab;
		}
		if(listTab.Count > 0){
			if(dragLmtTopTab < (topY) ||
			   dragLmtBottomTab > (btmY))
			{
				if(dragLmtTopTab > (topY) + (nowYTab - pastYTab)){
					scrollUpMarkTab.SetActive(false);
				}else{
					scrollUpMarkTab.SetActive(true);
				}
				if(dragLmtBottomTab <= (btmY) + (nowYTab - pastYTab)){
					scrollDownMarkTab.SetActive(false);
				}else{
					scrollDownMarkTab.SetActive(true);
				}
			}
		}
		
		pastYTab = nowYTab;
	}
	
	void Update()
	{
		// Each frame advances the request states or, in Update, applies inertia and moves the
		// scroll bars.
		switch(scene)
		{
		case Scene.SetItem:{
			getServerAvatarStatus();	
			scene = Scene.SetItemWait;
		}break;
		case Scene.SetItemWait:{
			// Polls the ApiRequest singleton's server_request flag and clears it once seen, so a
			// later request starts from false.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request){
				CommonFunc.Instance().debugLog("scene SetItemWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
		}break;
		case Scene.UpdateMsk:{
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
		}break;
		case Scene.Update:{

			// Replays the last delta with the same clamp used by dragging. Once it hits an end,
			// the content stays snapped there.
			if(isImpactList){
				AppGameData gData = AppFunc.Instance().getGameData();
				
				float topY;
				if(listBase.Count > 0){
					topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2f;
				}else{
					topY = dragLmtTop;
				}
				float btmY;
				if(listBase.Count > 0){
					btmY = listBase[listBase.Count-1].transform.position.y - 
							listBase[listBase.Count-1].transform.localScale.y / 2f;
				}else{
					btmY = dragLmtBottom;
				}
				if(dragLmtTop > (topY) + (impactList) ||
				   dragLmtBottom < (btmY) + (impactList))
				{
					if(dragLmtTop > (topY) + (impactList)){
						moveY = 0f;
					}else{
						moveY = scrollBtmTrans;
					}
				}else{
					moveY = listParent.transform.localPosition.y + impactList;
					isDraged = true;
				}
				listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x,moveY,listParent.transform.localPosition.z);
				
				if(listBase.Count > 0){
					topY = listBase[0].transform.position.y + 
							listBase[0].transform.localScale.y / 2f - listBase[0].transform.localScale.y * 0.3f;	
				}else{
					topY = dragLmtTop;
				}
				if(listBase.Count > 0){
					btmY = listBase[listBase.Count-1].transform.position.y - 
							listBase[listBase.Count-1].transform.localScale.y / 2f + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
				}else{
					btmY = dragLmtBottom;
				}
				if(listBase.Count > 0){
					if(dragLmtTop < (topY) ||
					dragLmtBottom > (btmY))
					{
						if(dragLmtTop > (topY) + (impactList)){
							scrollUpMarkList.SetActive(false);
						}else{
							scrollUpMarkList.SetActive(true);
						}
						if(dragLmtBottom <= (btmY) + (impactList)){
							scrollDownMarkList.SetActive(false);
						}else{
							scrollDownMarkList.SetActive(true);
						}
					}
				}
				
				if(pastY != nowY){
					isDraged = true;
				}else{
					isDraged = false;
				}
				
				// The delta shrinks toward zero by m_ScaleGUI per frame. For example, 5 at scale 1
				// moves 5, 4, 3, 2 and 1 units, then stops.
				if(impactList > 0f){
					impactList -= 1f * gData.m_ScaleGUI;
					if(impactList <= 0f){
						isImpactList = false;
					}
				}else{
					impactList += 1f * gData.m_ScaleGUI;
					if(impactList >= 0f){
						isImpactList = false;
					}
				}
			}	
			if(isImpactTab){
				AppGameData gData = AppFunc.Instance().getGameData();
				
				float topY;
				if(listTab.Count > 0){
					topY = listTab[0].transform.position.y + 
						listTab[0].transform.localScale.y / 2f;
				}else{
					topY = dragLmtTopTab;
				}
				float btmY;
				if(listTab.Count > 0){
					btmY = listTab[listTab.Count-1].transform.position.y - 
						listTab[listTab.Count-1].transform.localScale.y / 2f;
				}else{
					btmY = dragLmtBottomTab;
				}
				if(dragLmtTopTab > (topY) + (impactTab) ||
				   dragLmtBottomTab < (btmY) + (impactTab))
				{
					if(dragLmtTopTab > (topY) + (impactTab)){
						moveY = 0f;
					}else{
						moveY = scrollBtmTransTab;
					}
				}else{
					moveY = tabParent.transform.localPosition.y + impactTab;
					isDragedTab = true;
				}
				tabParent.transform.localPosition = new Vector3(tabParent.transform.localPosition.x,moveY,tabParent.transform.localPosition.z);
				
				if(listTab.Count > 0){
					topY = listTab[0].transform.position.y + 
							listTab[0].transform.localScale.y / 2f - listTab[0].transform.localScale.y * 0.3f;	
				}else{
					topY = dragLmtTopTab;
				}
				if(listTab.Count > 0){
					btmY = listTab[listTab.Count-1].transform.position.y - 
							listTab[listTab.Count-1].transform.localScale.y / 2f + listTab[listTab.Count-1].transform.localScale.y * 0.3f;
				}else{
					btmY = dragLmtBottomTab;
				}
				if(listTab.Count > 0){
					if(dragLmtTopTab < (topY) ||
					dragLmtBottomTab > (btmY))
					{
						if(dragLmtTopTab > (topY) + (impactTab)){
							scrollUpMarkTab.SetActive(false);
						}else{
							scrollUpMarkTab.SetActive(true);
						}
						if(dragLmtBottomTab <= (btmY) + (impactTab)){
							scrollDownMarkTab.SetActive(false);
						}else{
							scrollDownMarkTab.SetActive(true);
						}
					}
				}
				
				if(pastYTab != nowYTab){
					isDragedTab = true;
				}else{
					isDragedTab = false;
				}
				
				if(impactTab > 0f){
					impactTab -= 1f * gData.m_ScaleGUI;
					if(impactTab <= 0f){
						isImpactTab = false;
					}
				}else{
					impactTab += 1f * gData.m_ScaleGUI;
					if(impactTab >= 0f){
						isImpactTab = false;
					}
				}
			}
			
			// The bar's offset is the content's y times viewport height divided by the overflow.
			// For example, y 25 with height 400 and overflow 50 moves it 200 down.
			float nowScr = 0f;
			if(listBase.Count > 0){
				float btm = listBase[0].transform.localScale.y * (float)(System.Math.Ceiling((float)listBase.Count / (float)columnCnt)) - scrollBGListHeight;
				if(btm > 0f){
					float now = listParent.transform.position.y;
					nowScr = scrollBGListHeight * now / btm;
				}
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPosList.y - nowScr, scrollBarList.transform.position.z);
			}
			nowScr = 0f;
			if(listTab.Count > 0){
				// Uses the same ratio for the tab column's bar, with the overflow computed from 17
				// equal-height tabs.
				float btm = listTab[0].transform.localScale.y * listTab.Count - scrollBGTabHeight;
				if(btm > 0f){
					float now = tabParent.transform.position.y;
					nowScr = scrollBGTabHeight * now / btm;
				}
				scrollBarTan.transform.position = new Vector3(scrollBarTan.transform.position.x, scrollBarInitPosTab.y - nowScr, scrollBarTan.transform.position.z);
			}
		}break;
		}
	}

	public void getServerAvatarStatus() {
		// Sends avatar.get_status with no parameters. The reply arrives in getRequestAvatarStatus.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		Hashtable hashtable = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("avatar.get_status", hashtable, new System.Action<ApiRequest.Result>(getRequestAvatarStatus), false);
	}

	public void getRequestAvatarStatus(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestAvatarStatus");

		// When serverRequestState rejects the result, the method returns at once, leaving the
		// indicator on and the view untouched.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();

			CommonFunc.Instance().debugLog("RequestAvatarStatus ok");
			
			// Each of the user, avatar and item sections is applied only when present and not
			// null.
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);
			if(dict.Contains("user") && dict["user"] != null){
				IDictionary user_dict = (IDictionary)dict["user"];
				uData.setUserAtr(user_dict, null);
			}
			
			gData.setSelectUserId(uData.m_user.id);
			
			if(dict.Contains("avatar") && dict["avatar"] != null){
				IDictionary avatar_dict = (IDictionary)dict["avatar"];
				uData.setWearAvatar(avatar_dict, null);
			}

			if(dict.Contains ("item") && dict ["item"] != null) {
				IList item_list = (IList)dict ["item"];
				uData.setHaveAvatar(item_list);
			}

			// Retakes the snapshot only while initFlag is set.
			setInitWearAvatar(uData.m_wearAvatar, initFlag);
		}
		else{
			// On a non-zero result code, the error window's Yes button returns to the myHome scene
			// with the home kind cleared.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			str = "所持アイテム取得エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			onMouseTextureBase.onUpAsButton = (g)=>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				scene = Scene.SetItem;
				
				AppFunc.Instance().getGameData().setHomeKind(HomeKind.None);
				CommonFunc.Instance().changeScene("myHome",true,true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseTextureBase);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
		
		// Runs after either branch: the avatar, its object sprites and the list are redrawn from
		// wearAvatar.
		avatar.GetComponent<AvatarBase>().checkOccupyTexture(wearAvatar);
		avatar.GetComponent<AvatarBase>().setAnimationTexture(null);
			
		CommonFunc.Instance().setAvatarObject(avatarObjBG,wearAvatar.itemIds,AvatarCategoryEnum.Back);
		CommonFunc.Instance().setAvatarObject(avatarObjFT,wearAvatar.itemIds,AvatarCategoryEnum.Front);
				
		setList();
	}
}
