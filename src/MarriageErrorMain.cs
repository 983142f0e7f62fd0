/*
 * Builds and tears down a 3D GUI screen saying marriage hunting is not yet available, with three
 * buttons that jump to the farm, home and BBS scenes. Instantiate creates a GameObject under the
 * parent's GUI, adds this component and calls Init, which scales the popup size to the screen and
 * leaves the object inactive. setActive(true) then runs InitView, which packs seven textures into
 * one atlas and builds the background, nine-plane popup, buttons and text under a new GUI object.
 * setActive(false) destroys the generated textures, materials and that GUI object. All three
 * buttons are built with one shared delegate object whose handlers are reassigned between
 * creations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MarriageErrorMain : MonoBehaviour {
	/// <summary>
	/// Starts as a fraction of the screen; Init multiplies it in place by the screen rect width, so
	/// 0.65535 on a 640-wide screen becomes about 419.4.
	/// </summary>
	public float popBGWidth = 0.65535f;
	public float popBGHeight = 0.702910f;
	
	public GameObject nullpopBG = null;
	public bool initCreateFlag = true;
	public List<GameObject> popBGs;         //任意の数字でこの配列の数字を操作して、パーツの数を指定します。（9以上の場合はGridを拡張して対応してください）
	public GameObject parentPopBG = null;     //任意のものをNGUIのPopBGの親として指定してください。
	public Material matPopBG = null;
	
	#region public properties
	
	/// <summary>プロパティ
	/// このクラスの親クラス
	/// </summary>
	public MarriageErrorBase parentBase { get; private set; }
	
	/// <summary>
	/// Update moves this from UpdateMsk to Update after hiding the load mask once.
	/// </summary>
	public Scene scene;
	public GameObject nullText;
	
	/// <summary>
	/// Root of everything InitView builds; setActive(false) destroys it together with its children.
	/// </summary>
	public GameObject GUI{ get; private set; }
	
	// パーツ
	public GameObject background{ get; private set; }
	// リソース
	public string[] textureImagePaths;
	/// <summary>
	/// Holds the loaded source images only while they are packed; InitView nulls every entry
	/// afterwards.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Atlas rects in the same order as textureImagePaths: index 0 is the window, 1-2, 3-4 and 5-6
	/// are the normal and pressed images of the three buttons.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	// ボタン用 
	public GameObject farmBtn{ get; private set; }
	public GameObject roomBtn{ get; private set; }
	public GameObject BBSBtn{ get; private set; }
	public GameObject consentText{ get; private set; }
	
	#endregion
	
	#region public static methods
	
	/// <summary>
	/// Controller.csから呼び出されるインスタンス生成メソッド
	/// </summary>
	public static MarriageErrorMain Instantiate(MarriageErrorBase parent){
		GameObject root = new GameObject("MarriageErrorMain");
		// parent.GUI must already exist, since the new object is attached under its transform.
		root.transform.parent = parent.GUI.transform;
		root.AddComponent<MarriageErrorMain>();
		
		// Init runs straight after AddComponent and deactivates the object, so nothing is visible
		// until setActive(true).
		root.GetComponent<MarriageErrorMain>().Init(parent);
		return root.GetComponent<MarriageErrorMain>();
	}
	#endregion
	
	#region MonoBehaviour methods
	public void Init(MarriageErrorBase parent){
		this.parentBase = parent;
		
		// 解像度に合わせて大きさ調整
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		// ハッシュの作成
		this.popBGs = new List<GameObject>();
		
		// Views are not built here; InitView runs only when setActive(true) is called.
		this.gameObject.SetActive(false);
	}
	
	//setActive(false) 解放
	/// <summary>
	/// 破棄される直前に呼び出されます。
	/// </summary>
	public void OnDestroy() {
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		setActive(false);
	}
	
	/// <summary>
	/// Each activation rebuilds the whole view, and each deactivation destroys the atlas texture,
	/// both materials, the popup material and the GUI root.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);
		if(!isActive){
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( matPopBG );
			Destroy(GUI);
		} else {
			this.InitView();
			// Runs after InitView has dropped its references to the source textures.
			Resources.UnloadUnusedAssets(); 
			CommonFunc.Instance().loadScreenIndicator(false);
		}
	}
	#endregion
	
	#region private methods
	
	/// <summary>
	/// 自分の持つパーツの初期化を行います
	/// </summary>
	public void InitView(){
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData  gameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> text = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> texture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] gui3DRectArray;
		int[] rcPos;
		int i = 0;
		string str = string.Empty;
		float x, y;
		Vector3 pos = new Vector3(0,0,0);
		#region root
		// root
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform ;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform ;
		
		initCreateFlag = false;
			#endregion
			
			#region テクスチャパッキング用
		// テクスチャをパッキング用 
		textureImagePaths = new string[]{
				"Image/GUI/Window/window_019",
				"Image/GUI/Button/button_096_0",
				"Image/GUI/Button/button_096_1",
				"Image/GUI/Button/button_097_0",
				"Image/GUI/Button/button_097_1",
				"Image/GUI/Button/button_314_0",
				"Image/GUI/Button/button_314_1"
			};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int j=0;j<textureImagePaths.Length;j++){
			texBase[j] = (Texture2D)Resources.Load(textureImagePaths[j]);
		} 
		
			// テクスチャをパッキング
		texMain = new Texture2D(0, 0);
		// Padding 1 and a maximum atlas size of 4096; the returned rects are in UV space and
		// follow the order of texBase.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
			// マテリアルに貼り付り 
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Dropping these references leaves the packed atlas as the only use of the images before
		// the explicit GC.Collect.
		for(int j=0;j<textureImagePaths.Length;j++){
			texBase[j] = null;
		} 
		GC.Collect () ;
			#endregion	
		gui3DRectArray = new Rect[1];
		rcPos = new int[1];
			#region 背景
		// rcPos {0} picks the window rect, and rcPos[0] also picks the matching path passed as the
		// texture name.
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcPos);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10),
													gui3DRectArray,textureImagePaths[rcPos[0]], baseMaterial, gameData.m_ScaleGUI, texture,	// TextureButtonの場合は、このタイミングでメソッドを設定する必要がなくなりました 
													GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		background.layer = 2;
		background.transform.parent = GUI.transform ;
		// From here baseMaterial is the background renderer's shared material, and the buttons
		// below are created with it.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			#endregion	
			
			#region popBG用 
		AppTextureData texData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Fills popBGs with the nine-plane pieces cut from window_008 and places them under
		// parentPopBG, sized by the screen-scaled width and height.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"], this.popBGWidth, this.popBGHeight,
													0, 1.0f, this.popBGs, texData.popRcUvs["window_008"], this.parentPopBG, gameData.m_ScaleGUI, this.matPopBG, FilterMode.Point, false, texture);
		// NGUI で作ったパーツを初期位置に配置
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, background.transform.position.z - 0.0001f));
		
			#endregion
		pos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);
			#region 質問文
		i = 56;
		str = "";
		// Created with an empty string only to obtain baseTextMaterial, then hidden.
		nullText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 
											i, Color.black, text, null);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);
			#endregion
			
			#region ボタン
		// The handlers live on one shared delegate object; onUpAsButton is set to OnFarm, OnRoom
		// and OnBBS in turn just before the matching Instantiate call.
		texture.onDown = OnBtnDown;
		texture.onUp = OnBtnUp;
		texture.onExit = OnBtnExit;
		texture.onUpAsButton = OnFarm;
			#endregion
			#region 農場
		gui3DRectArray = new Rect[2];
		// Index 1 is the normal image and 2 the pressed one; OnBtnDown switches to texture 1,
		// OnBtnUp and OnBtnExit back to 0.
		rcPos = new int[]{1,2};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcPos);
		farmBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0),
												gui3DRectArray,textureImagePaths[rcPos[0]], baseMaterial, gameData.m_ScaleGUI, texture,	// TextureButtonの場合は、このタイミングでメソッドを設定する必要がなくなりました 
												GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		farmBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1, 1, parentPopBG.transform.position.z));
		// Starting from the normalized point (1, 1), moving back by half the button's scale on
		// each axis keeps the whole button inside that corner.
		farmBtn.transform.Translate(-farmBtn.transform.localScale.x/2, -farmBtn.transform.localScale.y/2, -0.0001f);
		farmBtn.transform.parent = GUI.transform;
			#endregion
			#region 部屋
		texture.onUpAsButton = OnRoom;
		gui3DRectArray = new Rect[2];
		rcPos = new int[]{3,4};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcPos);
		roomBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0),
												gui3DRectArray,textureImagePaths[rcPos[0]], baseMaterial, gameData.m_ScaleGUI, texture,	// TextureButtonの場合は、このタイミングでメソッドを設定する必要がなくなりました 
												GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		roomBtn.transform.position = farmBtn.transform.position;
		// x puts roomBtn just left of farmBtn; y lines up their top edges, e.g. heights 100 and 80
		// give y = 50 - 40 = 10.
		x = -farmBtn.transform.localScale.x/2 - roomBtn.transform.localScale.x/2;
		y = farmBtn.transform.localScale.y/2 - roomBtn.transform.localScale.y/2;
		roomBtn.transform.Translate(x, y, 0);
		roomBtn.transform.parent = GUI.transform;
			#endregion
			#region 掲示板
		texture.onUpAsButton = OnBBS;
		gui3DRectArray = new Rect[2];
		rcPos = new int[]{5,6};
		gui3DRectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs,rcPos);
		BBSBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0),
												gui3DRectArray,textureImagePaths[rcPos[0]], baseMaterial, gameData.m_ScaleGUI, texture,	// TextureButtonの場合は、このタイミングでメソッドを設定する必要がなくなりました 
												GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		BBSBtn.transform.position = roomBtn.transform.position;
		// Same placement as roomBtn, one step further left and top-aligned with roomBtn.
		x = -roomBtn.transform.localScale.x/2 - BBSBtn.transform.localScale.x/2;
		y = roomBtn.transform.localScale.y/2 - BBSBtn.transform.localScale.y/2;
		BBSBtn.transform.Translate(x, y, 0);
		BBSBtn.transform.parent = GUI.transform;
			#endregion
			
			#region 質問文
		// Done with the three buttons, so the shared delegate is left without handlers.
		texture.onDown = null;
		texture.onUp = null;
		texture.onExit = null;
		texture.onUpAsButton = null;
		i = 56;
		str = "婚活はまだできません。\n\n基本のチュートリアルクエストを\n一通りマスターすれば、\n婚活ができるように\nなりますよ！";
		consentText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 
											i, Color.black, text, null);
		consentText.transform.position = parentPopBG.transform.position;
		// This move and the next one cancel in x and y (with width 400, -200 then +200), so the
		// text stays at the popup's centre and only the -0.0001 z shift remains.
		consentText.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		x = popBGWidth * (0.500f);
		y = popBGHeight * (0.500f);
		consentText.transform.Translate(x, y,0);
		consentText.transform.parent = GUI.transform;
		consentText.layer = 2;
			#endregion
			
		// InitView is finished, so the load mask is hidden here.
		AppManager.GetAppManager().loadMaskActive(false);
	}
	/// 単画面遷移
	public void OnFarm(GUI3DTextureBase gui){
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData  gameData = AppFunc.Instance().getGameData();
		// Goes back to the normal image before the scene change, so the pressed image is not left
		// showing.
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		CommonFunc.Instance().loadScreenIndicator(true);
		// 表示するユーザーのユーザーIDを格納
		gameData.setSelectUserId(userData.m_user.id);
		gameData.setSelectFarmType( FarmType.Own );
		// ステートを変更
		// The scene referenced is not in your build settings.その場合は
		// 呼び出して欲しいシーンが表示されてないから先にです
		CommonFunc.Instance().changeScene( "MainFarm", true);
	}
	
	/// 単画面遷移
	public void OnRoom(GUI3DTextureBase gui){
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData  gameData = AppFunc.Instance().getGameData();
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true);
		// 表示するユーザーのユーザーIDを格納
		gameData.setSelectUserId(userData.m_user.id);
		// Both kinds are reset to None before myHome is loaded.
		gameData.setProfileKind( ProfileKind.None );
		gameData.setHomeKind( HomeKind.None );
		// ステートを変更
		CommonFunc.Instance().changeScene( "myHome", true);
	}
	
	/// 単画面遷移
	public void OnBBS(GUI3DTextureBase gui){
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData  gameData = AppFunc.Instance().getGameData();
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true);
		// 表示するユーザーのユーザーIDを格納
		gameData.setSelectUserId(userData.m_user.id);
		CommonFunc.Instance().changeScene( "BBS", true);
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
	#endregion
	////////////////////////////////////////////////
	private void Update () {
		// UpdateMsk hides the load mask once and then stays in Update, which does nothing.
		switch(scene){
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			break;
		}
	}
	////////////////////////////////////////////////
	public enum Scene
		{
			UpdateMsk,

			Update
		};
}
