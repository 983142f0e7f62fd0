using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ショップ年齢確認: the diamond shop asks the player's age group before the first purchase of a
/// visit (the group sets the monthly cap ShopGold checks), and tells the player when a purchase
/// would pass that cap. Modelled on ShopMinorConfirm, which it opens for the under-20 groups.
/// </summary>
public class ShopAgeConfirm : MonoBehaviour {
	public GameObject GUI{get; private set;}
	public ShopBase parentBase{get; private set;}
	
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	
	public GameObject titleText{get; private set;}
	/// <summary>
	/// The age question: its text, one button per GoldShopAgeKind and the back button.
	/// </summary>
	public GameObject selectGroup{get; private set;}
	public GameObject selectText{get; private set;}
	public List<GameObject> ageBtns{get; private set;}
	public GameObject backBtn{get; private set;}
	/// <summary>
	/// The over-the-cap notice: its text and the close button.
	/// </summary>
	public GameObject noticeGroup{get; private set;}
	public GameObject noticeText{get; private set;}
	public GameObject closeBtn{get; private set;}
	
	/// <summary>
	/// true while asking the age, false while showing the notice.
	/// </summary>
	public bool isSelect{get; private set;}
	/// <summary>
	/// Where closing leaves the player: Gold stays in the diamond shop, None goes back to the shop
	/// menu.
	/// </summary>
	public ShopKind shopKind{get; private set;}
	
	public bool isAnime{get; private set;}
	public int dirAnime{get; private set;}
	public float consMoveY;
	public float moveY{get; private set;}
	public float initPosY{get; private set;}
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	public GameObject CurtainDefault3D{get; private set;}
	
	/// <summary>
	/// Age groups in button order, with their labels and monthly caps (0 = no cap), as ShopGold's
	/// OnListTap checks them.
	/// </summary>
	static readonly GoldShopAgeKind[] ageKinds = { GoldShopAgeKind.First, GoldShopAgeKind.Second, GoldShopAgeKind.Third };
	static readonly string[] ageLabels = { "16歳未満", "16歳～19歳", "20歳以上" };
	static readonly int[] ageLimits = { 5000, 20000, 0 };
	
	/// <summary>
	/// Creates the pop-up under the given shop so it is destroyed with it; Init leaves the object
	/// inactive until setActive(true).
	/// </summary>
	public static ShopAgeConfirm Instantiate(ShopBase parent){
		GameObject go = new GameObject("ShopAgeConfirm");
		go.transform.parent = parent.transform;
		go.AddComponent<ShopAgeConfirm>();
		
		go.GetComponent<ShopAgeConfirm>().Init(parent);
		
		return go.GetComponent<ShopAgeConfirm>();
	}
	
	public void Init(ShopBase parent){
		parentBase = parent;
		consMoveY = 100f;
		
		// Runs once: a second call would scale the size again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		ageBtns = new List<GameObject>();
		
		gameObject.SetActive(false);
	}
	
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Showing builds every widget and hides the short menu; hiding destroys them and gives the
	/// short menu back.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);
		
		if(!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			
			parentBase.shortMenu.shortMenuActive(true,false);
		}else{
			InitView();
			
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			parentBase.shortMenu.shortMenuActive(false,false);
		}
	}
	
	public void InitView(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseFunc3D = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseFunc3DBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		// Index order matters: 0 blank, 1 curtain, 2-3 age buttons, 4-5 back, 6-7 close.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		System.GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		/*** 背景設定 ***/
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"],
			textureData.popTexture["window_008"],
			popBGWidth,
			popBGHeight,
			0,
			1.0f,
			popBGs,
			textureData.popRcUvs["window_008"],
			parentPopBG,
			gameData.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			onMouseFunc3DBtn
		);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));
		
		Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, new int[]{0});
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5f), rects, textureImagePaths[0], baseMaterial, gameData.m_ScaleGUI, onMouseFunc3DBtn, GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = (nullpopBG.GetComponentInChildren<MeshRenderer>()).sharedMaterial;
		nullpopBG.SetActive(false);
		
		/**黒幕**/
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, new int[]{1});
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rects, textureImagePaths[1], baseMaterial, gameData.m_ScaleGUI, onMouseFunc3DBtn, GUIDefine.GUIAnchor.MiddleCenter);
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z+0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		/*** タイトル ***/
		titleText = createText("―年齢確認―", 60, 0.5f, 0.9f, GUI, onMouseFunc3D);
		baseTextMaterial = (titleText.GetComponentInChildren<MeshRenderer>()).sharedMaterial;
		
		onMouseFunc3DBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		onMouseFunc3DBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		onMouseFunc3DBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		/*** 年齢選択 ***/
		selectGroup = new GameObject("selectGroup");
		selectGroup.transform.parent = GUI.transform;
		selectText = createText("ダイヤの購入には\n年齢の確認が必要です\n年齢を選んでください", 48, 0.5f, 0.72f, selectGroup, onMouseFunc3D);
		
		// Each age button's id is its index in ageKinds.
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnAge);
		ageBtns.Clear();
		for(int i = 0; i < ageKinds.Length; i++){
			GameObject btn = createButton(i, 2, 0.5f, 0.52f - 0.12f*i, selectGroup, onMouseFunc3DBtn);
			// The label takes no taps, so they reach the button under it.
			GameObject label = createText(ageLabels[i], 48, 0.5f, 0.52f - 0.12f*i, selectGroup, onMouseFunc3D);
			label.transform.Translate(0f, 0f, -0.0001f);
			label.GetComponent<MeshCollider>().enabled = false;
			ageBtns.Add(btn);
		}
		
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnClose);
		backBtn = createButton(0, 4, 0.5f, 0.1f, selectGroup, onMouseFunc3DBtn);
		
		/*** 上限のお知らせ ***/
		noticeGroup = new GameObject("noticeGroup");
		noticeGroup.transform.parent = GUI.transform;
		noticeText = createText(string.Empty, 48, 0.5f, 0.55f, noticeGroup, onMouseFunc3D);
		closeBtn = createButton(0, 6, 0.5f, 0.15f, noticeGroup, onMouseFunc3DBtn);
		
		onMouseFunc3DBtn.onDown = null;
		onMouseFunc3DBtn.onUp = null;
		onMouseFunc3DBtn.onExit = null;
		onMouseFunc3DBtn.onUpAsButton = null;
		
		// Start height below the screen: half of the frame height plus half of the screen height.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2f;
	}
	
	/// <summary>
	/// A black text placed by fractions of the frame from its lower-left corner.
	/// </summary>
	private GameObject createText(string text, int fontSize, float x, float y, GameObject parent, GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse){
		GameObject obj = GUI3DTextBase.Instantiate(0, text, new Vector3(0f, 0f, 0f), TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouse, baseTextMaterial);
		obj.transform.position = parentPopBG.transform.position;
		obj.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
		obj.transform.Translate(new Vector3(popBGWidth*x, popBGHeight*y, -0.0001f));
		obj.layer = 2;
		obj.transform.parent = parent.transform;
		return obj;
	}
	
	/// <summary>
	/// A button of the images image (released) and image+1 (pressed), placed like createText.
	/// </summary>
	private GameObject createButton(int id, int image, float x, float y, GameObject parent, GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse){
		Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, new int[]{ image, image+1 });
		GameObject obj = GUI3DTextureBase.Instantiate(id, new Vector3(0f, 0f, 0f), rects, textureImagePaths[image], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter);
		obj.transform.position = parentPopBG.transform.position;
		obj.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
		obj.transform.Translate(new Vector3(popBGWidth*x, popBGHeight*y, -0.0001f));
		obj.transform.parent = parent.transform;
		return obj;
	}
	
	/// <summary>
	/// isSelect true asks the age group; false tells that the purchase would pass this month's cap
	/// of the group chosen. kind is where closing leaves the player (see shopKind).
	/// </summary>
	public void setInfo(bool isSelect, ShopKind kind){
		this.isSelect = isSelect;
		shopKind = kind;
		
		selectGroup.SetActive(isSelect);
		noticeGroup.SetActive(!isSelect);
		
		if(!isSelect){
			int index = (int)parentBase.shopGold.ageKind;
			string text = "今月の購入上限を\n超えるため\n購入できません\n\n" + ageLabels[index] + "の方は\n1ヶ月" + ageLimits[index].ToString("#,0") + "円まで\n購入できます";
			text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, 48, (int)(popBGWidth*0.9f));
			noticeText.GetComponent<GUI3DTextBase>().ChangeText(text);
		}
	}
	
	/// <summary>
	/// Keeps the chosen group in the diamond shop. 20 and over may buy at once; the younger groups
	/// are first asked for a parent's consent (ShopMinorConfirm, whose yes ends the question for
	/// this visit).
	/// </summary>
	public void OnAge(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		
		GoldShopAgeKind kind = ageKinds[gui.id];
		parentBase.shopGold.ageKind = kind;
		CommonFunc.Instance().debugLog("OnAge " + kind);
		
		if(kind == GoldShopAgeKind.Third){
			parentBase.shopGold.ageOnceFlag = true;
			Hide();
		}else{
			// Closed at once rather than slid away, so its teardown cannot hand the short menu
			// back while the consent window is up.
			setActive(false);
			parentBase.shopMinorConfirm.setActive(true);
			parentBase.shopMinorConfirm.Rise();
		}
	}
	
	/// <summary>
	/// Back (age question) or close (notice). With shopKind Gold the player stays in the diamond
	/// shop; otherwise the diamond shop is left for the shop menu, as ShopMinorConfirm's no does.
	/// </summary>
	public void OnClose(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		
		if(shopKind == ShopKind.Gold){
			Hide();
			return;
		}
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		setActive(false);
		parentBase.shopGold.setActive(false);
		gameData.setShopKind(ShopKind.None);
		gameData.setShopTabKind(ShopTabKind.New);
		parentBase.shopMain.setActive(true);
		parentBase.shopMain.scene = ShopMain.Scene.UpdateMsk;
	}
	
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
	/// Slides the pop-up: upward until it passes y 0 and snaps there; downward until it reaches
	/// initPosY, then tears the GUI down.
	/// </summary>
	void Update () {
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime){
			case (int)AnimeDirection.Up:
				if(moveY > 0){
					if(gameObject.transform.position.y > 0){
						gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
			case (int)AnimeDirection.Down:
				if(gameObject.transform.position.y <= initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					CurtainDefault3D.SetActive(false);
					
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Starts below the screen and slides upward behind a curtain that covers the shop.
	/// </summary>
	public void Rise(){
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = (int)AnimeDirection.Up;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Slides away; a hide during the rise turns the speed downward first.
	/// </summary>
	public void Hide(){
		dirAnime = (int)AnimeDirection.Down;
		isAnime = true;
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
	}
	
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY, 0);
	}
}
