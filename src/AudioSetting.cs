using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 音設定: the BGM and SE switches on their own pop-up (ShortMenuSetting has the same switch,
/// both at once, in its list). Each tap saves BgmSeSetting to the file ConfigFileSetting reads
/// and passes the switch to the SoundPlayer.
/// </summary>
public class AudioSetting : MonoBehaviour {
	public GameObject GUI{get; private set;}
	
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	
	public GameObject title{get; private set;}
	public GameObject bgmText{get; private set;}
	public GameObject seText{get; private set;}
	public GameObject bgmOnBtn{get; private set;}
	public GameObject bgmOffBtn{get; private set;}
	public GameObject seOnBtn{get; private set;}
	public GameObject seOffBtn{get; private set;}
	public GameObject backBtn{get; private set;}
	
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
	
	// Button ids: which switch a tap on an on/off button turns.
	const int kBgm = 0;
	const int kSe = 1;
	
	/// <summary>
	/// Created without a parent, so its lifetime is not tied to any screen object.
	/// </summary>
	public static AudioSetting Instantiate(){
		GameObject go = new GameObject("AudioSetting");
		go.AddComponent<AudioSetting>();
		
		go.GetComponent<AudioSetting>().Init();
		
		return go.GetComponent<AudioSetting>();
	}
	
	public void Init(){
		consMoveY = 100f;
		
		// Runs once: a second call would scale the size again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();
		
		gameObject.SetActive(false);
	}
	
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Showing builds the GUI and sets the buttons from the stored switches; hiding destroys it.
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
		}else{
			InitView();
			setInfo();
			
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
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
		
		// Index order matters: 0 blank, 2-3 on button, 4-5 off button, 6-7 back button up/down.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_087_0",
			"Image/GUI/Button/button_087_0",
			"Image/GUI/Button/button_088_0",
			"Image/GUI/Button/button_088_0",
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
			15,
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
		
		title = createText("−BGM・SE設定−", 60, 0.5f, 0.92f, onMouseFunc3D);
		baseTextMaterial = (title.GetComponentInChildren<MeshRenderer>()).sharedMaterial;
		bgmText = createText("BGM", 54, 0.5f, 0.72f, onMouseFunc3D);
		seText = createText("SE", 54, 0.5f, 0.47f, onMouseFunc3D);
		
		onMouseFunc3DBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		onMouseFunc3DBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		onMouseFunc3DBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		// The on and off buttons of a switch sit at the same spot; setInfo shows one of them.
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnSwitch);
		bgmOnBtn = createButton(kBgm, 2, 0.5f, 0.6f, onMouseFunc3DBtn);
		bgmOffBtn = createButton(kBgm, 4, 0.5f, 0.6f, onMouseFunc3DBtn);
		seOnBtn = createButton(kSe, 2, 0.5f, 0.35f, onMouseFunc3DBtn);
		seOffBtn = createButton(kSe, 4, 0.5f, 0.35f, onMouseFunc3DBtn);
		
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);
		backBtn = createButton(0, 6, 0.5f, 0.12f, onMouseFunc3DBtn);
		
		onMouseFunc3DBtn.onDown = null;
		onMouseFunc3DBtn.onUp = null;
		onMouseFunc3DBtn.onExit = null;
		onMouseFunc3DBtn.onUpAsButton = null;
		
		initPosY = -(popBGHeight+gameData.m_screen_height)/2f;
	}
	
	private GameObject createText(string text, int fontSize, float x, float y, GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse){
		GameObject obj = GUI3DTextBase.Instantiate(0, text, new Vector3(0f, 0f, 0f), TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouse, baseTextMaterial);
		obj.transform.position = parentPopBG.transform.position;
		obj.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		obj.transform.Translate(popBGWidth*x, popBGHeight*y, 0f);
		obj.layer = 15;
		obj.transform.parent = GUI.transform;
		return obj;
	}
	
	private GameObject createButton(int id, int image, float x, float y, GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse){
		Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, new int[]{ image, image+1 });
		GameObject obj = GUI3DTextureBase.Instantiate(id, new Vector3(0f, 0f, 0f), rects, textureImagePaths[image], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter);
		obj.transform.position = parentPopBG.transform.position;
		obj.transform.Translate(-popBGWidth/2f, -popBGHeight/2f, -0.0001f);
		obj.transform.Translate(popBGWidth*x, popBGHeight*y, 0f);
		obj.layer = 15;
		obj.transform.parent = GUI.transform;
		return obj;
	}
	
	/// <summary>
	/// Shows the on or the off button of each switch as stored.
	/// </summary>
	public void setInfo(){
		BgmSeSetting setting = AppFunc.Instance().getGameData().m_bgmSeSetting;
		bgmOnBtn.SetActive(setting.bgmFlag);
		bgmOffBtn.SetActive(!setting.bgmFlag);
		seOnBtn.SetActive(setting.seFlag);
		seOffBtn.SetActive(!setting.seFlag);
	}
	
	/// <summary>
	/// Turns the tapped switch over, saves both switches and hands them to the SoundPlayer.
	/// </summary>
	public void OnSwitch(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
		AppGameData gameData = AppFunc.Instance().getGameData();
		BgmSeSetting setting = gameData.m_bgmSeSetting;
		
		if(gui.id == kBgm){
			setting.bgmFlag = !setting.bgmFlag;
		}else{
			setting.seFlag = !setting.seFlag;
		}
		
		System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(BgmSeSetting));
		System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(Application.persistentDataPath + "/bgmSeSetting", false, System.Text.Encoding.UTF8);
		serializer.Serialize(streamWriter, setting);
		streamWriter.Close();
		
		SingletonAudio<SoundPlayer>.instance.setVolumeBGM(setting.bgmFlag);
		SingletonAudio<SoundPlayer>.instance.setVolumeSE(setting.seFlag);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		setInfo();
	}
	
	public void OnEnd(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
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
	/// Same slide as the other setting pop-ups: up until y passes 0, down until initPosY, then
	/// teardown.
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
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
	
	public void Rise(){
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = (int)AnimeDirection.Up;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Relies on the downward speed set when the rise ended.
	/// </summary>
	public void Hide(){
		dirAnime = (int)AnimeDirection.Down;
		isAnime = true;
	}
	
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY, 0);
	}
}
