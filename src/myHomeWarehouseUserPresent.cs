/*
 * Shows one gift from the user's present list in a popup. The player can accept the gift through a
 * "present.receive" server call, or send a thank-you comment through "board.post_topic". Init
 * scales the popup size once and leaves the object inactive. setActive(true) builds the whole view
 * in InitView, setItem fills it in for one gift, and Rise starts a slide-up animation that Update
 * runs each frame. Hide starts the slide down, and when it finishes Update calls setActive(false),
 * which destroys the view. The calls must come in that order, because setItem and Rise use objects
 * that only InitView creates. Update also polls the touch-screen keyboard opened by OnEdit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Created from code through Instantiate rather than placed in a scene; most GUI objects are
/// rebuilt on every show and destroyed on every hide.
/// </summary>
public class myHomeWarehouseUserPresent : MonoBehaviour {
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	
	/// <summary>
	/// Server-side index of the shown gift, copied from m_gift in setItem and sent as "idx" when
	/// the gift is received.
	/// </summary>
	public int giftIdx = 0;
	public int itemId = 0;
	public ItemKind category;
	public CropRankEnum rank;
	public int itemNum = 0;
	public int saleNum = 0;
	public int price = 0;
	public string itemName;
	
	/// <summary>
	/// Set to 100 in Init; Rise uses it as the per-frame upward step, and Hide and Update scale it
	/// by the GUI rect height for the other steps.
	/// </summary>
	public float consMoveY;
	
	/// <summary>
	/// Starts as a fraction of the screen and becomes pixels once Init multiplies it; for example,
	/// 0.40375 on a 1080-wide screen gives about 436. Calling Init a second time would scale it
	/// again.
	/// </summary>
	public float popBGWidth = 0.40375f;
	public float popBGHeight = 0.87291f;
	
	/// <summary>
	/// InitView refers to these entries by position: 0 backs nullpopBG, 1 both curtains, 2 the item
	/// image, 3/4 yes, 5/6 no, 9/10 comment, 11/12 write, and 13/14 the effect icons. Reordering
	/// the list breaks those indices.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Rectangles returned by PackTextures, in the same order as textureImagePaths, so an index
	/// into one is an index into the other.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Line breaks inserted by wrapping are kept here for display and removed again before the
	/// keyboard opens and before posting.
	/// </summary>
	public string tempComment;
	
	/// <summary>
	/// iskBoard stays true from OnEdit until Update sees the keyboard done or hidden, so only one
	/// keyboard is opened at a time.
	/// </summary>
	private TouchScreenKeyboard keyBoard;
	private bool iskBoard = false;
	
	/// <summary>
	/// Target user sent as "ouid" with the comment post; set by setItem.
	/// </summary>
	public int ouid;
	
	public bool initCreateFlag = true;
	
	public myHomeBase parentBase
	{
		get;
		private set;
	}
	
	public GameObject GUI
	{
		get;
		private set;
	}
	
	public GameObject yesBtn
	{
		get;
		private set;
	}
	public GameObject noBtn
	{
		get;
		private set;
	}
	public GameObject explainObj
	{
		get;
		private set;
	}
	public GameObject explainObj00
	{
		get;
		private set;
	}
	public GameObject imgObj
	{
		get;
		private set;
	}
	public GameObject nameObj
	{
		get;
		private set;
	}
	public GameObject saleObj
	{
		get;
		private set;
	}
	public GameObject explaObj
	{
		get;
		private set;
	}
	public GameObject saleNumObj
	{
		get;
		private set;
	}
	public GameObject totalPriceObj
	{
		get;
		private set;
	}
	public GameObject commentObj
	{
		get;
		private set;
	}
	
	public GameObject commentBtn
	{
		get;
		private set;
	}
	public GameObject writeBtn
	{
		get;
		private set;
	}
	
	public GameObject imgObjEffHav
	{
		get;
		private set;
	}
	public GameObject imgObjEffHp
	{
		get;
		private set;
	}
	
	public bool isAnime
	{
		get;
		private set;
	}
	/// <summary>
	/// 1 while rising, -1 while hiding; Update reads it only while isAnime is true.
	/// </summary>
	public int dirAnime
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Vertical distance applied to the whole panel in each Update frame while animating; its sign
	/// and size are switched by Rise, Hide and Update.
	/// </summary>
	public float moveY
	{
		get;
		private set;
	}
	/// <summary>
	/// Off-screen start and end height computed in InitView, where the panel is fully below the
	/// visible area.
	/// </summary>
	public float initPosY
	{
		get;
		private set;
	}
	public GameObject CurtainDefault3D {
		get;
		private set;
	}
	
	/// <summary>
	/// Full-screen curtain placed at z -9.5, in front of the popup, and shown only while the
	/// keyboard is open.
	/// </summary>
	public GameObject CurtainKeyboard3D {
		get;
		private set;
	}
	
	/// <summary>
	/// Builds a child GameObject of the parent and attaches and initializes this component; the
	/// result is inactive until setActive(true) is called.
	/// </summary>
	public static myHomeWarehouseUserPresent Instantiate(myHomeBase parent)
	{
		GameObject obj = new GameObject("myHomeWarehouseUserPresent");
		obj.transform.parent = parent.transform;
		
		obj.AddComponent<myHomeWarehouseUserPresent>();
		obj.GetComponent<myHomeWarehouseUserPresent>().Init(parent);
		return obj.GetComponent<myHomeWarehouseUserPresent>();
	}
	
	public void Init(myHomeBase parent)
	{
		parentBase = parent;
		
		// Overwrites any inspector value, so the rise speed always starts from 100.
		consMoveY = 100.0f;
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// Kept inactive so nothing renders or updates until the owner calls setActive(true).
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the atlas and materials, then routes through setActive(false) so the remaining GUI
	/// objects are destroyed and the short menu is turned back on.
	/// </summary>
	public void OnDestroy()
	{
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// true rebuilds the whole view through InitView and hides the short menu; false destroys the
	/// atlas, materials, window and GUI tree and shows the short menu again, so every show starts
	/// from freshly created objects.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		
		if(isActive == false)
		{
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			UnityEngine.Object.Destroy(parentPopBG);
			UnityEngine.Object.Destroy(matPopBG);
			UnityEngine.Object.Destroy(GUI);
			UnityEngine.Object.Destroy(CurtainDefault3D);
			
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			InitView();
			// Runs after InitView has dropped its references to the source textures, so the
			// individual images can be freed once they are packed into the atlas.
			Resources.UnloadUnusedAssets();
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// dg is shared by the text objects and dz by the texture objects; dz's handler fields are
		// reassigned before each button's Instantiate call so that each button is created with its
		// own set.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> dg = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		tempComment = "素敵なプレゼントをありがとう！";
		
		// Set to false on every build; nothing else in the class reads it.
		initCreateFlag = false;
		
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Item/item_s",
			
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/GUI/Button/button_028_0",
			"Image/GUI/Button/button_028_1",
			
			"Image/GUI/Button/button_056_0",
			"Image/GUI/Button/button_056_1",
			
			"Image/GUI/Button/button_up_001_0",
			
			"Image/GUI/Button/button_stat_000_0"
		};
		
		// Each path is loaded with Resources.Load and cast to Texture2D; an entry with no asset
		// leaves a null slot in the array passed to PackTextures.
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i=0; i< textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0,0);
		// Packs every loaded image into one texture of at most 4096 pixels with 1 pixel of
		// padding, so all GUI parts can share baseMaterial and differ only by UV rectangle.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// The loaded textures are released right after packing so that UnloadUnusedAssets and
		// GC.Collect can reclaim them; only texMain keeps the pixels.
		for(int i=0; i< textureImagePaths.Length; i++)
		{
			texBase[i] = null;
		}
		
		GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// The window gets its own material and is drawn as a nine-plane frame of popBGWidth by
		// popBGHeight from the shared popup texture "window_002_0", with its pieces collected in
		// popBGs.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_002_0"], textureData.popTexture["window_002_0"], popBGWidth, popBGHeight, 0, 1.0f, popBGs, textureData.popRcUvs["window_002_0"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, dz);
		
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));
		
		Rect[] uvs;
		
		string txt;
		
		{
			uvs = new Rect[1];
			int[] index = new int[1];
			
			// getGUI3DRectArray picks the atlas rectangles at the listed indices; index[0] also
			// names the path passed to Instantiate.
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5.0f), uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			nullpopBG.transform.parent = GUI.transform;
			
			// From here on, baseMaterial refers to the material actually used by nullpopBG's
			// renderer, so every later texture object shares it, and that is the one destroyed in
			// setActive(false).
			baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			nullpopBG.SetActive(false);
			
			uvs = new Rect[1];
			index = new int[]{1};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			CurtainDefault3D = GUI3DTextureBase.Instantiate (0, new Vector3 (0.0f, 0.0f, 0.0f), uvs, textureImagePaths [index [0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			// Placed just behind the window's depth so that the curtain dims the scene under the
			// popup without covering it.
			CurtainDefault3D.transform.Translate (0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
			CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
			CurtainDefault3D.SetActive(false);
				
			int fontSize = 46;
			pos = new Vector3(0.0f, 0.0f, 0.0f);
			txt = "アイテム名";
			
			nameObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, dg);
			// Layout pattern used for every element: start at the window centre, move to its
			// bottom-left corner, then move by fractions of the window size. For example, with a
			// width of 436, 0.50 returns to the horizontal centre, and 0.95 of the height puts the
			// name near the top edge. The -0.0001 on z draws the element in front of the window.
			nameObj.transform.position = parentPopBG.transform.position;
			nameObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			float x = popBGWidth * 0.50f;
			float y = popBGHeight * 0.95f;
			
			nameObj.transform.Translate(new Vector3(x, y, 0.0f));
			
			// Layer 2 is Unity's built-in Ignore Raycast layer, so the text does not take touches
			// meant for the buttons.
			nameObj.layer = 2;
			
			nameObj.transform.parent = GUI.transform;
			
			// Later text objects are built with this material passed in, so all labels share one
			// text material, which setActive(false) destroys.
			baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			
			uvs = new Rect[1];
			index = new int[]{2};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			
			imgObj = GUI3DTextureBase.Instantiate(0, pos, uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			imgObj.transform.position = parentPopBG.transform.position;
			imgObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.25f;
			y = popBGHeight * 0.72f;
			imgObj.transform.Translate(x, y, 0.0f);
			imgObj.layer = 2;
			
			imgObj.transform.parent = GUI.transform;
			
			fontSize = 42;
			pos = new Vector3(0.0f, 0.0f, 0.0f);
			txt = "売却価格";
			
			saleObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, dg, baseTextMaterial);
			saleObj.transform.position = parentPopBG.transform.position;
			saleObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.45f;
			y = popBGHeight * 0.85f;
			saleObj.transform.Translate(new Vector3(x, y, 0.0f));
			
			saleObj.layer = 2;
			
			saleObj.transform.parent = GUI.transform;
			
			fontSize =42;
			pos = new Vector3(0.0f, 0.0f, 0.0f);
			txt = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
			// The placeholder description is wrapped to 45% of the window width; setItem replaces
			// it with the real text.
			txt = CommonFunc.Instance().setAutomaticCarrierReturn3D(txt, fontSize, (int)(popBGWidth*0.45f));
			
			explaObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, dg, baseTextMaterial);
			explaObj.transform.position = parentPopBG.transform.position;
			explaObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.45f;
			y = popBGHeight * 0.77f;
			explaObj.transform.Translate(new Vector3(x, y, 0.0f));
			
			explaObj.layer = 2;
			
			explaObj.transform.parent = GUI.transform;
			
			fontSize = 40;
			pos = new Vector3(0.0f, 0.0f, 0.0f);
			txt = tempComment;
			txt = CommonFunc.Instance().setAutomaticCarrierReturn3D(txt, fontSize, (int)(popBGWidth*0.92f));
			commentObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.UpperCenter, TextAlignment.Left, fontSize, Color.black, dg, baseTextMaterial);
			commentObj.transform.position = parentPopBG.transform.position;
			commentObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.50f;
			y = popBGHeight * 0.55f;
			commentObj.transform.Translate(new Vector3(x, y, 0.0f));
			
			commentObj.layer = 2;
			
			commentObj.transform.parent = GUI.transform;
			
			
			dz.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
			dz.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
			dz.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
			
			// In the atlas, 9 is the comment button's normal image and 10 its pressed image.
			// OnBtnDown switches to image 1 and the other handlers switch back to image 0.
			dz.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
			uvs = new Rect[2];
			index = new int[]{9,10};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			commentBtn = GUI3DTextureBase.Instantiate(0, pos, uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			commentBtn.transform.position = parentPopBG.transform.position;;
			commentBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.30f;
			y = popBGHeight * 0.38f;
			commentBtn.transform.Translate(new Vector3(x, y, 0.0f));
			
			commentBtn.transform.parent = GUI.transform;
			
			dz.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnWrite);
			uvs = new Rect[2];
			index = new int[]{11,12};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			writeBtn = GUI3DTextureBase.Instantiate(0, pos, uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			writeBtn.transform.position = parentPopBG.transform.position;;
			writeBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.75f;
			y = popBGHeight * 0.38f;
			writeBtn.transform.Translate(new Vector3(x, y, 0.0f));
			
			writeBtn.transform.parent = GUI.transform;
			
			
			// Handlers are cleared so that the texture objects created before the next assignment
			// get no touch callbacks.
			dz.onUpAsButton = null;
			dz.onDown       = null;
			dz.onUp         = null;
			dz.onExit       = null;
			
			
			fontSize = 46;
			pos = new Vector3(0.0f, 0.0f, 0.0f);
			txt = "アイテムを受け取りますか？";
			
			explainObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, dg, baseTextMaterial);
			explainObj.transform.position = parentPopBG.transform.position;
			explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.50f;
			y = popBGHeight * 0.28f;
			explainObj.transform.Translate(new Vector3(x, y, 0.0f));
			
			explainObj.layer = 2;
			
			explainObj.transform.parent = GUI.transform;
			
			dz.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
			dz.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
			dz.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
			
			dz.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);
			uvs = new Rect[2];
			index = new int[]{5,6};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			noBtn = GUI3DTextureBase.Instantiate(0, pos, uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			noBtn.transform.position = parentPopBG.transform.position;;
			noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth * 0.25f;
			y = popBGHeight * 0.12f;
			noBtn.transform.Translate(new Vector3(x, y, 0.0f));
			
			noBtn.transform.parent = GUI.transform;
			
			dz.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);
			uvs = new Rect[2];
			index = new int[]{3,4};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			yesBtn = GUI3DTextureBase.Instantiate(0, pos, uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			yesBtn.transform.position = parentPopBG.transform.position;;
			yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
			
			x = popBGWidth *0.75f;
			y = popBGHeight *0.12f;
			yesBtn.transform.Translate(new Vector3(x, y, 0.0f));
			
			yesBtn.transform.parent = GUI.transform;
			
			// For example, with a window height of 1676 and a screen height of 1920, the start
			// height is -(1676 + 1920) / 2 = -1798.
			initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
			
			// Cleared again so the keyboard curtain and the effect icons created below do not
			// react to touches.
			dz.onUpAsButton = null;
			dz.onDown = null;
			dz.onUp = null;
			dz.onExit = null;
			
			uvs = new Rect[1];
			index = new int[]{1};
			
			uvs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, index);
			CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), uvs, textureImagePaths[index[0]], this.baseMaterial, gameData.m_ScaleGUI, dz);
			CurtainKeyboard3D.transform.Translate(0.0f, 0.0f, -9.5f);
			CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
			CurtainKeyboard3D.transform.parent = GUI.transform;
			CurtainKeyboard3D.SetActive(false);

		// Effect icons use atlas entries 13 and 14, are attached relative to imgObj, and use z
		// offsets of -0.0001 and -0.0002 to stack in front of it; setItem decides whether each is
		// shown.
		imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object, imgObjEffHav, imgObj, null, 
		                                              13, -0.0001f, rectUVs, textureImagePaths, baseMaterial, dz, GUI, 0);

		imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object, imgObjEffHp, imgObj, null, 
		                                                                  14, -0.0002f, rectUVs, textureImagePaths, baseMaterial, dz, GUI, 0);
		}
	}
	
	/// <summary>
	/// Shows the loading indicator, then requests receipt of giftIdx on the warehouse's current
	/// present page; getRequestMoveItem handles the reply.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		
		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable sendData = new Hashtable();
		
		sendData.Add("idx", giftIdx.ToString());
		sendData.Add("p", parentBase.myWarehouse.presentPageNum.ToString());
		CommonFunc.Instance().debugLog(giftIdx);
		CommonFunc.Instance().debugLog(parentBase.myWarehouse.presentPageNum);
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("present.receive", sendData, new Action<ApiRequest.Result>(getRequestMoveItem), false);
	}
	
	/// <summary>
	/// Closes without any server call by starting the slide-down animation.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		gui.ChangeTexture(0);
		Hide();
	}
	
	/// <summary>
	/// Opens the touch-screen keyboard at most once at a time, pre-filled with the current comment
	/// without its wrap breaks; Update collects the result and clears iskBoard.
	/// </summary>
	public void OnEdit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog("OnEdit");
		
		if(iskBoard == false)
		{
			
			string temp = string.Empty;
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;
			temp = tempComment.Replace("\n", string.Empty);
			keyBoard = TouchScreenKeyboard.Open(temp, TouchScreenKeyboardType.Default);
			
			CurtainKeyboard3D.SetActive(true);
		}
	}
	
	/// <summary>
	/// Posts the comment as one unbroken line to the target user's board; getRequestBBWrite handles
	/// the reply.
	/// </summary>
	public void OnWrite(GUI3DTextureBase gui)
	{
		{
			tempComment = tempComment.Replace("\n", string.Empty);
		}
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog("OnWrite");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		Hashtable sendData = new Hashtable();
		
		CommonFunc.Instance().debugLog(this.ouid);
		sendData.Add("ouid", this.ouid.ToString());
		sendData.Add("text", tempComment);
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.post_topic", sendData, new Action<ApiRequest.Result>(getRequestBBWrite), false);
	}
	
	/// <summary>
	/// index must be a valid position in userData.m_gift. Every label, the image and the effect
	/// icons are filled from that entry, so InitView must have run first.
	/// </summary>
	public void setItem(int index, int ouid)
	{
		this.ouid = ouid;
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		string text = string.Empty;
		
		giftIdx = userData.m_gift[index].idx;
		itemId = userData.m_gift[index].itemId;
		itemNum = userData.m_gift[index].num;
		
		
		itemName = CommonFunc.Instance().getItemName(userData.m_gift[index].kind, itemId);
		// Crop items get a seed suffix and CropB, CropA and CropS get their grade letter appended;
		// every other kind keeps the plain name.
		switch(userData.m_gift[index].kind)
		{
		case ItemKind.Crop:
			itemName += "のタネ";
			break;
			
		case ItemKind.CropB:
			itemName += " B";
			break;
			
		case ItemKind.CropA:
			itemName += " A";
			break;
			
		case ItemKind.CropS:
			itemName += " S";
			break;
				
		}
		
		
		
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
		imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, userData.m_gift[index].kind, itemId, TextureSizeKind.S, 0);
		text = userData.m_gift[index].explain;
		// Wrapped at font size 40 to 45% of the window width, the same width used for the
		// placeholder in InitView.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, 40, (int)(popBGWidth*0.45f));
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		// The label created as a sale-price field actually shows the item count text returned by
		// getItemNum.
		text = CommonFunc.Instance().getItemNum(userData.m_gift[index].kind, itemNum);
		saleObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		bool wFlag = false;
		// Effect icons appear only for Object items whose effect check passes; every other kind
		// hides both icons.
		if(userData.m_gift[index].kind == ItemKind.Object){
			wFlag = CommonFunc.Instance().checkObjectEffect(itemId,EventKind.ObjectHarvest);
		}else{
			wFlag = false;
		}
		imgObjEffHav.SetActive(wFlag);
		wFlag = false;
		if(userData.m_gift[index].kind == ItemKind.Object){
			wFlag = CommonFunc.Instance().checkObjectEffect(itemId,EventKind.ObjectFAH);
		}else{
			wFlag = false;
		}
		imgObjEffHp.SetActive(wFlag);
	}
	
	/// <summary>
	/// Image 1 is the pressed look; up and exit restore image 0, so a drag off the button does not
	/// leave it looking pressed.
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
	/// The Translate in SetInitPosition is relative, so Rise assumes the panel sits at the origin,
	/// which Update restores at the end of each hide.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// If the panel is still rising with a positive step, the step is replaced by a fast downward
	/// one. With a GUI rect height of 1.0, that step is -100 * 1.0 * 5 = -500 per frame. Otherwise
	/// the downward step that Update stored when the rise finished is kept.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1;
		if(moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		isAnime = true;
	}
	
	/// <summary>
	/// Calling this twice without resetting the position would move the panel down by twice
	/// initPosY.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}
	
	void Update()
	{
		// The keyboard is polled every frame rather than through a callback. A finished,
		// uncancelled edit is stored; a cancel, or a keyboard that disappears without finishing,
		// closes the edit and keeps the old comment.
		if(iskBoard == true)
		{
			if(keyBoard.done == true)
			{
				if(keyBoard.wasCanceled == false)
				{
					CommonFunc.Instance().debugLog("key");
					
					string temp = keyBoard.text;
					temp = temp.Replace("\n", string.Empty);
					
					// Input longer than 32 characters is cut to its first 32 after removing
					// newlines; for example, a 40-character entry keeps characters 0 to 31.
					if(temp.Length > 32)
					{
						temp = temp.Substring(0, 32);
					}
					
					int fontSize = 40;
					
					temp = CommonFunc.Instance().setAutomaticCarrierReturn3D(temp, fontSize, (int)(popBGWidth*0.92f));
					
					tempComment = temp;
					
					commentObj.GetComponent<GUI3DTextBase>().ChangeText(temp);
				}
				
				iskBoard = false;
				CurtainKeyboard3D.SetActive(false);
				
				keyBoard.active = false;
			}
			else
			{
				if(TouchScreenKeyboard.visible == false)
				{
					iskBoard = false;
					CurtainKeyboard3D.SetActive(false);
					
					keyBoard.active = false;
				}
			}
		}
		
		if(isAnime == true)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The step is applied per frame, not scaled by frame time, so the slide speed depends
			// on the frame rate.
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
			
			switch(dirAnime)
			{
			case 1:
				if(moveY > 0.0f)
				{
					// The first frame past y = 0 snaps the panel to the origin and stores the
					// downward step that a later Hide will use.
					if(gameObject.transform.position.y > 0.0f)
					{
						gameObject.transform.position = new Vector3(0.0f, 0.0f,0.0f);
						
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						
						isAnime = false;
					}
				}
				break;
				
			case -1:
				// Once at or below the start height, the panel resets its step, destroys the view
				// through setActive(false) and returns to the origin so that the next Rise's
				// relative move starts from 0.
				if(gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					
					isAnime = false;
					
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
	}
	
	#region ServerRequest
	/// <summary>
	/// Returns early when serverRequestState rejects the result. Response code 0 starts the hide,
	/// copies the gift list and page counters into the user data and warehouse, and then shows
	/// either a success message or a full-warehouse error. Any other code shows a generic error.
	/// </summary>
	public void getRequestMoveItem(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestMoveItem");
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false)
		{
			return;
			
		}
		string temp = string.Empty;
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().debugLog("RequestMoveItem ok");
			Hide();
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			IDictionary dic01 = (IDictionary)Json.Deserialize(result.text);
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			
			// Each field falls back to 0, or to an unchanged gift list, when its key is missing or
			// null in the response.
			if(dic01.Contains("list") == true && dic01["list"] != null)
			{
				IList list = (IList)dic01["list"];
				
				userData.setGift(list);
			}
			
			parentBase.myWarehouse.presentPageNum = 0;
			if(dic01.Contains("page") == true && dic01["page"] != null)
			{
				parentBase.myWarehouse.presentPageNum = int.Parse(dic01["page"].ToString());
			}
			
			parentBase.myWarehouse.presentMaxPage = 0;
			if(dic01.Contains("total_pages") == true && dic01["total_pages"] != null)
			{
				parentBase.myWarehouse.presentMaxPage = int.Parse(dic01["total_pages"].ToString());
			}
			
			parentBase.myWarehouse.presentNum = 0;
			if(dic01.Contains("total_results") == true && dic01["total_results"] != null)
			{
				parentBase.myWarehouse.presentNum = int.Parse(dic01["total_results"].ToString());
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			userData.m_user.setPresentNum(parentBase.myWarehouse.presentNum);
			
			bool over_flag = false;
			if(dic01.Contains("over") == true && dic01["over"] != null)
			{
				// A JSON true is converted to text and read back with bool.Parse, which accepts
				// "True" regardless of case.
				over_flag = bool.Parse(dic01["over"].ToString());
			}
			
			if(over_flag == false)
			{
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("プレゼントを受け取りました");
				// yesBtn still exists at this point, because Hide only starts the animation and
				// the GUI is destroyed frames later in Update.
				AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
				parentBase.myWarehouse.SetList();
				
			}
			else
			{
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
				dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				
				temp = "倉庫がいっぱいで受け取れませんでした";
				
				AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
				dz.onUpAsButton = 	(GUI3DTextureBase g) =>
				{
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					
					AppManager.GetAppManager().errorWnd.Hide();
					// The warehouse list is refreshed in both the success branch and the
					// full-warehouse branch, because the server reply has already updated the
					// stored gift list.
					parentBase.myWarehouse.SetList();
				};
				
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
				AppManager.GetAppManager().errorWnd.Rise(10.0f);
			}
		}
		else
		{
			// On failure, the error window's OK button closes the popup and returns the warehouse
			// to its SetPresent scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
			dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			temp = "エラーが発生しました";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
			dz.onUpAsButton = 	(GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide();
				
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	/// <summary>
	/// Code 0 confirms the post and removes both comment buttons, so a popup can send at most one
	/// comment. Codes 1 to 4 each show a fixed message, code 5 reads a detail code from
	/// "comment_error", and any other code shows a generic write error. Every error path's OK
	/// button closes the popup and returns the warehouse to SetPresent.
	/// </summary>
	public void getRequestBBWrite(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBBWrite");
		
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false)
		{
			return;
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			IDictionary dic01 = (IDictionary)Json.Deserialize(result.text);
			
			commentObj.GetComponent<GUI3DTextBase>().ChangeText("書き込みました");
			
			commentBtn.SetActive(false);
			writeBtn.SetActive(false);
			
			int coin = 100;
			coin = gameData.getEventInfoParam0(EventKind.FSBBSWrite, coin);
			
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("お礼のコメントを送りました");
			AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
			
			AppManager.GetAppManager().loadMaskActive(false);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
			dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string temp = string.Empty;
			
			temp = "投稿先書き込みできません";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
			dz.onUpAsButton = 	(GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();
				
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
			dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string temp = string.Empty;
			
			temp = "投稿に制限がかかっています";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
			dz.onUpAsButton = 	(GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();
				
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
			dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string temp = string.Empty;
			
			temp = "投稿先のユーザと友達ではないため、投稿できません";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
			dz.onUpAsButton = 	(GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();
				
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4)
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
			dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string temp = string.Empty;
			
			temp = "ブラックリストに登録されているため、投稿できません";
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
			dz.onUpAsButton = 	(GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();
				
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> dz;
			dz = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string temp = string.Empty;
			
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 5:
				IDictionary dic01 = (IDictionary)Json.Deserialize(result.text);
				// Only "comment_error" values 1 to 3 set a message; the key must be present in the
				// reply for this parse to succeed.
				switch(int.Parse(dic01["comment_error"].ToString()))
				{
				case 1:
					temp = "コメントが入力されていません";
					break;
					
				case 2:
					temp = "入力文字数がオーバーしています";
					break;
					
				case 3:
					temp = "NGワードが含まれています";
					break;
				}
				break;
				
			default:
				temp = "書き込みエラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(temp);
			dz.onUpAsButton = 	(GUI3DTextureBase g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();
				
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(dz);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	#endregion
}
