/*
 * Builds and animates a result popup that slides up from below the screen and offers two buttons
 * leading to other scenes. The expected order is Instantiate, which leaves the object inactive,
 * then setActive(true), which builds every visual through InitView, then setInfo to fill the item
 * line, then Rise to slide it in. Update moves the object by moveY each frame and handles both
 * directions. When a slide-down ends, Update calls setActive(false), which destroys the generated
 * textures, materials and GUI hierarchy, so the next showing must rebuild them. Either button
 * starts Hide and hands over to the shared SNS popup, whose end button changes the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using GUIDefine;

public class ProposeResult : MonoBehaviour {
	public GameObject nullpopBG;
	/// <summary>
	/// popBGWidth and popBGHeight start as fractions of the screen and become absolute sizes in
	/// Init. For example, a screen width of 640 gives a window width of about 304.2.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Set to 100 in Init. Rise uses it as the per-frame upward step, and Hide and Update scale it
	/// for the downward speed.
	/// </summary>
	public float consMoveY;
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Each rectUVs[i] is the atlas UV rect of textureImagePaths[i], so an index picks the same
	/// image in both arrays.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public string userName;
	
	public bool initCreateFlag = true;
	
	public FriendBase parentFriendBase {get; private set;}
	public GameObject GUI {get; private set;}
	public GameObject farmBtn {get;private set;}
	public GameObject marriageBtn {get;private set;}
	public GameObject title {get;private set;}
	public GameObject nameObj {get;private set;}
	public GameObject friendryObj {get; private set;}
	public bool isAnime {get; private set;}
	/// <summary>
	/// 1 while sliding in and -1 while sliding out. Update only acts while isAnime is true.
	/// </summary>
	public int dirAnime {get; private set;}
	public float moveY {get; private set;}
	/// <summary>
	/// A negative y offset that places the window fully below the screen. It is set at the end of
	/// InitView.
	/// </summary>
	public float initPosY {get; private set;}
	public GameObject CurtainDefault3D {get; private set;}
	
	//==========================================================
	public static ProposeResult Instantiate(FriendBase parent)
	{
		GameObject obj = new GameObject("ProposeResult");
		obj.transform.parent = parent.transform;
		
		//コンポーネントを追加する
		obj.AddComponent<ProposeResult>();
		obj.GetComponent<ProposeResult>().Init(parent);

		return obj.GetComponent<ProposeResult>();
	}
	
	public void Init(FriendBase parent)
	{
		parentFriendBase = parent;
		consMoveY = 100.0f;
		// This scales the field values in place, so a second call to Init would multiply them by
		// the screen size again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		AppGameData gData = AppFunc.Instance().getGameData();
		
		this.gameObject.SetActive(false);
	}
	
	public void OnDestroy()
	{
		Object.Destroy(texMain);
		Object.Destroy(baseMaterial);
		Object.Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Passing false destroys everything InitView created, and passing true builds it all again.
	/// Both branches turn off the parent's short menu.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive) {
			Object.Destroy(texMain);
			Object.Destroy(baseMaterial);
			Object.Destroy(baseTextMaterial);
			Object.Destroy(parentPopBG);
			Object.Destroy(matPopBG);
			
			Object.Destroy(GUI);
			Object.Destroy(CurtainDefault3D);			
			
			parentFriendBase.shortMenu.shortMenuActive(false, false);
			
		}
		else {
			InitView();
			
			// Runs after InitView has dropped its references to the source textures, so they can
			// be unloaded once the atlas is built.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			parentFriendBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	/// <summary>
	/// Loads the source images, packs them into one atlas, and places the window, curtain, three
	/// text lines and two buttons under a new GUI object. Every element is placed relative to
	/// parentPopBG.
	/// </summary>
	public void InitView()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		
		var func = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		var funcBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0, 0, 0);
		GUI = new GameObject("GUI");
		GUI.transform.parent = gameObject.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		userName = string.Empty;
		initCreateFlag = false;
		//----------------------
		//画像イメージ
		textureImagePaths = new string[]{	"Image/null",
													"Image/black_alpha",
													"Image/GUI/Button/button_137_0",
													"Image/GUI/Button/button_137_1",
													"Image/GUI/Button/button_295_0",
													"Image/GUI/Button/button_295_1" };
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = Resources.Load(textureImagePaths[i]) as Texture2D;
		}
		
		
		
		texMain = new Texture2D(0,0);
		// Packs all source images into texMain with 1 pixel of padding and a maximum size of 4096.
		// The returned UV rects keep the order of texBase.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Clears the references to the source textures so that only the packed atlas keeps their
		// pixels.
		for(int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = null;
		}
		//携帯用
		System.GC.Collect();
		
		var texData = AppFunc.Instance().getTextureData();
		
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"],  
													texData.popTexture["window_008"],
													popBGWidth,
													popBGHeight,
													0,
													1.0f,
													popBGs,
													texData.popRcUvs["window_008"],
													parentPopBG,
													gData.m_ScaleGUI,
													matPopBG,
													FilterMode.Bilinear,
													false,
													funcBase);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -1.0f));
		
		Rect[] texRect = new Rect[1];
		int[] findIndex = new int[1];
		//nullpopbg
		texRect = new Rect[1];
		findIndex = new int[1];
		// findIndex is still the default {0}, so this picks the first atlas entry.
		texRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, findIndex);
		
		nullpopBG = GUI3DTextureBase.Instantiate(0,
													new Vector3(0, 0, -1.0f),
													texRect,
													textureImagePaths[ findIndex[0] ],
													baseMaterial,
													gData.m_ScaleGUI,
													funcBase,
													GUIDefine.GUIAnchor.MiddleCenter,
													false,
													-1);
		nullpopBG.transform.parent = GUI.transform;
		
		// From here on, the buttons and the curtain use the renderer's shared material, and
		// setActive(false) destroys that material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		//Curtaindefault
		texRect = new Rect[1];
		findIndex = new int[]{ 1 };
		texRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, findIndex);
		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
													new Vector3(0, 0, 0),
													texRect,
													textureImagePaths[ findIndex[0] ],
													baseMaterial,
													gData.m_ScaleGUI,
													funcBase,
													GUIDefine.GUIAnchor.MiddleCenter,
													false,
													-1);
		// Moves the full-screen curtain along z by the window's z plus a small amount, which keeps
		// it on a different depth from the window.
		CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		int fontSize = 56;
		pos = new Vector3(0, 0, 0.0f);
		string text = "幸せな結婚式でした";
		title = GUI3DTextBase.Instantiate(0,
												text,
												pos,
												TextAnchor.MiddleCenter,
												TextAlignment.Center,
												fontSize,
												Color.black,
												func,
												null);		
		title.transform.position = parentPopBG.transform.position;
												
		// Every element follows the same layout. It starts at the window centre, shifts to the
		// lower-left corner with a small negative z step, then adds fractions of the window size.
		// For a 304 by 558 window, the title ends at +0 x and +195.3 y from the centre, because
		// 0.85 of 558 is 474.3 and 474.3 minus 279 is 195.3.
		title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		float offX = popBGWidth * 0.5f;
		float offY = popBGHeight * 0.85f;
		title.transform.Translate(new Vector3(offX, offY, 0));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the text does not take touches.
		title.layer = 2;
		title.transform.parent = GUI.transform;
		
		// The title's text material is passed to the next two text objects so they share it.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		
		//ペアリングをゲットしました
		
		fontSize = 52;
		pos = new Vector3(0, 0, 0.0f);
		// This placeholder text is replaced by setInfo.
		text = "ペアリング\nをゲットしました";
		nameObj = GUI3DTextBase.Instantiate(0,
												text,
												pos,
												TextAnchor.MiddleCenter,
												TextAlignment.Center,
												fontSize,
												Color.black,
												func,
												baseTextMaterial);
		nameObj.transform.position = parentPopBG.transform.position;
		
		nameObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		offX = popBGWidth * 0.5f;
		offY = popBGHeight * 0.7f;
		nameObj.transform.Translate(new Vector3(offX, offY, 0));
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		//カップル農園が誕生しました
		
		fontSize = 52;
		pos = new Vector3(0, 0, 0.0f);
		text = "カップル農園が誕生しました";
		friendryObj = GUI3DTextBase.Instantiate(0,
												text,
												pos,
												TextAnchor.MiddleCenter,
												TextAlignment.Center,
												fontSize,
												Color.black,
												func,
												baseTextMaterial);
		friendryObj.transform.position = parentPopBG.transform.position;
		
		friendryObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		offX = popBGWidth * 0.5f;
		offY = popBGHeight * 0.5f;
		friendryObj.transform.Translate(new Vector3(offX, offY, 0));
		friendryObj.layer = 2;
		friendryObj.transform.parent = GUI.transform;

		
		//========================
		//農園へ行く
		funcBase.onDown = OnBtnDown;
		funcBase.onUp = OnBtnUp;
		funcBase.onExit= OnBtnExit;
		funcBase.onUpAsButton = OnFarm;
		
		texRect = new Rect[2];
		// Entries 2 and 3 are the button's normal and pressed images. OnBtnDown switches to
		// texture 1, and the up and exit handlers switch back to texture 0.
		findIndex = new int[]{	2,3 };
		texRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, findIndex);
		farmBtn = GUI3DTextureBase.Instantiate(1,
													pos,
													texRect,
													textureImagePaths[ findIndex[0] ],
													baseMaterial,
													gData.m_ScaleGUI,
													funcBase,
													GUIDefine.GUIAnchor.MiddleCenter,
													false,	//ピボット補正を入れるか
													-1); //-1で補正なし
		farmBtn.transform.position = parentPopBG.transform.position;
		farmBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		// The farm button sits at 75% of the width and the marriage button at 25%. Both sit at 15%
		// of the height.
		offX = popBGWidth * 0.75f;
		offY = popBGHeight * 0.15f;
		farmBtn.transform.Translate(new Vector3(offX, offY, 0));
		farmBtn.transform.parent = GUI.transform;
		//========================
		//ふれんどりー見に行く
		funcBase.onUpAsButton = OnMarriage;

		texRect = new Rect[2];
		findIndex = new int[]{	4,5 };
		texRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, findIndex);
		marriageBtn = GUI3DTextureBase.Instantiate(1,
													pos,
													texRect,
													textureImagePaths[ findIndex[0] ],
													baseMaterial,
													gData.m_ScaleGUI,
													funcBase,
													GUIDefine.GUIAnchor.MiddleCenter,
													false,	//ピボット補正を入れるか
													-1); //-1で補正なし
		marriageBtn.transform.position = parentPopBG.transform.position;		
		marriageBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		offX = popBGWidth * 0.25f;
		offY = popBGHeight * 0.15f;
		marriageBtn.transform.Translate(new Vector3(offX, offY, 0));
		marriageBtn.transform.parent = GUI.transform;
		
		// For example, a window 558 high on a 960-high screen gives -(558 + 960) / 2 = -759.
		initPosY = -(popBGHeight + gData.m_screen_height)/2.0f;
	}
	/// <summary>
	/// Stores the partner name for the SNS messages and builds the item line. The loop breaks after
	/// the first item, so only that item's name and count appear. Crop kinds get a suffix, and a
	/// trailing marker is added when there is more than one item.
	/// </summary>
	public void setInfo(string partnerName)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		string gotItemInfo = string.Empty;
		userName = partnerName;
		for(int i=0;i<gData.m_proposeItems.Count;++i)
		{
			ItemInfo it = gData.m_proposeItems[i];
			string info = string.Empty;
			info = CommonFunc.Instance().getItemName(it.kind,it.id);
			switch(it.kind)
			{
				case ItemKind.Crop:
					info+="のタネ";
					break;
				case ItemKind.CropB:
					info+=" B";
					break;
				case ItemKind.CropA:
					info+=" A";
					break;
				case ItemKind.CropS:
					info+=" S";
					break;
			}
			string info2 = CommonFunc.Instance().getItemNum(it.kind,it.num);
			gotItemInfo = info + " " + info2;
			break;
		}
		if(gData.m_proposeItems.Count > 1)
		{
			gotItemInfo+="など";
		}
		
		gotItemInfo+="\nをゲットしました";
		
		// An empty item list overrides the text built above and blanks the line.
		if(gData.m_proposeItems.Count <= 0)
		{
			gotItemInfo = string.Empty;
		}
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(gotItemInfo);
	}
	
	/// <summary>
	/// Starts the slide-down, fills the SNS popup with two messages built from userName, and
	/// replaces its end-button handler. That handler selects the current user's couple farm, loads
	/// MainFarm and sets the friend kind to FriendList.
	/// </summary>
	public void OnFarm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		
		Hide();
		
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		string snsString01 = userName + "さんと\n結婚できたことを\nみんなに自慢しましょう！";
		string snsString02 = userName + "さんと結婚したよ！";
		
		AppManager.GetAppManager().snsPop.setInfo(snsString01, snsString02);
		
		OnMouseDelegate<GUI3DTextureBase> funcBase = new OnMouseDelegate<GUI3DTextureBase>();
		funcBase.onDown = AppManager.GetAppManager().snsPop.OnBtnDown;
		funcBase.onExit = AppManager.GetAppManager().snsPop.OnBtnExit;
		funcBase.onUp = AppManager.GetAppManager().snsPop.OnBtnUp;
		funcBase.onUpAsButton = delegate(GUI3DTextureBase g){
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			
			AppManager.GetAppManager().snsPop.Hide();
			gData.setSelectUserId(uData.m_user.id);
			gData.setSelectFarmType(FarmType.Couple);
			CommonFunc.Instance().changeScene("MainFarm", true,true);
			AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
		};
		AppManager.GetAppManager().snsPop.ChangeEndBtnFunc(funcBase);
		
		AppManager.GetAppManager().snsPop.Rise();
	}
	/// <summary>
	/// Follows the same flow as OnFarm, but the SNS end button only sets the friend kind and loads
	/// the Friend scene.
	/// </summary>
	public void OnMarriage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		Hide();

		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		string snsString01 = userName + "さんと\n結婚できたことを\nみんなに自慢しましょう！";
		string snsString02 = userName + "さんと結婚したよ！";
		
		AppManager.GetAppManager().snsPop.setInfo(snsString01, snsString02);
		
		OnMouseDelegate<GUI3DTextureBase> funcBase = new OnMouseDelegate<GUI3DTextureBase>();
		funcBase.onDown = AppManager.GetAppManager().snsPop.OnBtnDown;
		funcBase.onExit = AppManager.GetAppManager().snsPop.OnBtnExit;
		funcBase.onUp = AppManager.GetAppManager().snsPop.OnBtnUp;
		funcBase.onUpAsButton = delegate(GUI3DTextureBase g){
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			
			AppManager.GetAppManager().snsPop.Hide();
			
			AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
			CommonFunc.Instance().changeScene("Friend", true,true);
		};
		AppManager.GetAppManager().snsPop.ChangeEndBtnFunc(funcBase);
		
		AppManager.GetAppManager().snsPop.Rise();
	}
	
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
	/// Shows the curtain, moves the object down to initPosY and starts the upward slide at
	/// consMoveY per frame. With an initPosY of -759, the slide takes 8 frames before Update snaps
	/// the object to the origin.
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
	/// A moveY that is still positive means the rise has not finished, so it is replaced with a
	/// downward step. Otherwise the downward step that Update stored when the rise ended is used.
	/// </summary>
	public void Hide()
	{
		if(moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height*5 ;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		// Translate is relative, so this lands at initPosY only if the object starts at the
		// origin. Update resets the position to the origin at the end of each slide.
		gameObject.transform.Translate(0, initPosY,0);
	}
	
	/// <summary>
	/// Moves the object by moveY each frame. When rising, once y passes 0 the object snaps to the
	/// origin, the downward step is stored and the animation stops. When hiding, once y reaches
	/// initPosY the animation stops and the popup is torn down.
	/// </summary>
	void Update()
	{
		if(isAnime) {
			AppGameData gData = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0, moveY,0);
			switch(dirAnime)
			{
				case 1:
					if(moveY > 0)
					{
						if(gameObject.transform.position.y > 0)
						{
							gameObject.transform.position = new Vector3(0,0,0);
							moveY = -consMoveY * gData.m_screenGUIRect.height*5 ;
							isAnime = false;
						}
					}
					break;
				case -1:
					// Hide() turns a still positive moveY downward, so this y <= initPosY check
					// also fires when Hide runs during the slide-in.
					if(gameObject.transform.position.y <= initPosY)
					{
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						// Restores a positive step. Rise sets moveY to consMoveY anyway.
						moveY = consMoveY*gData.m_screenGUIRect.height ;
						isAnime = false;
						CurtainDefault3D.SetActive(false);
						// Destroys the GUI hierarchy and the atlas, so the popup can only be shown
						// again after setActive(true) rebuilds it.
						setActive(false);
						gameObject.SetActive(false);
						// Resets the position so that the next SetInitPosition call starts from
						// the origin.
						gameObject.transform.position = new Vector3(0,0,0);
						
					}
					break;
			}
		}
	}
}
