using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 気圏外やメンテ中など、致命的なエラーが発生したときに呼び出す表示のクラス.
/// Error-window. Call when you display a fatal error occurs.
/// </summary>
public class ErrorWnd : MonoBehaviour {
	
	public GameObject nullpopBG;
	
	/// <summary>
	/// 右上に表示するバツボタンのGameObject.{<see cref="GameObject"/>}
	/// GameObject of Cross-button to be displayed in the upper-right.
	/// </summary>
	/// <value>The button.</value>
	public GameObject btn { get; private set; }
	/// <summary>
	/// メッセージを格納するGameObject.
	/// GameObject to store the messages.
	/// </summary>
	/// <value>The explain.</value>
	public GameObject explain { get; private set; }
	
	
	/// <summary>
	/// メッセージパネルのGameObject配列GameObject of the message panel array
	/// </summary>	
	public List<GameObject> popBGs;
	
	/// <summary>
	/// popbgの親
	/// </summary>
	public GameObject parentPopBG;
	
	public Material matPopBG;
	/// <summary>
	/// popBGの横幅.
	/// The width of the popBG.
	/// </summary>
	public float popBGWidth = 0.40375f;
	/// <summary>
	/// popBGの高さ.
	/// The height of the popBG.
	/// </summary>
	public float popBGHeight = 0.76875f;
	
	public GameObject GUI;
	public GameObject objBG3D;
	
	/// <summary>
	/// 手前側の暗幕.
	/// </summary>
	public GameObject objBG3DShort;               
	
	/// <summary>
	/// シーン開始後、初めてGUIを生成する場合はtrue.
	/// true if you generate a GUI for the first time after the scene begins.
	/// </summary>
	public bool initCreateFlag = true;
	
	/// <summary>
	/// アニメーションしているか.
	/// Do you animation.
	/// </summary>
	/// <value><c>true</c> if this instance is animating; otherwise, <c>false</c>.</value>
	public bool isAnime { get; private set; }
	
	/// <summary>
	/// アニメーションの向き(1 or -1).
	/// Animation orientation
	/// </summary>
	/// <value>The dir anime.</value>
	public int dirAnime { get; private set; }
	
	/// <summary>
	/// アニメーション時の移動Y距離.
	/// Moving Y distance at the time of the animation.
	/// </summary>
	/// <value>The move y.</value>
	public float moveY { get; private set; }
	/// <summary>
	/// アニメーション時の移動Y距離.
	/// Moving Y distance at the time of the animation.
	/// </summary>
	public float consMoveY;
	
	/// <summary>
	/// GUIのスタート位置Y.
	/// Y start position of the GUI.
	/// </summary>
	/// <value>The init position y.</value>
	public float initPosY { get; private set; }
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Builds an empty window object and runs Init. The window comes back inactive and has no view
	/// until setActive(true) builds one.
	/// </summary>
	public static ErrorWnd Instantiate() {
		GameObject obj = new GameObject("ErrorWnd");
		obj.AddComponent<ErrorWnd>();
		
		obj.GetComponent<ErrorWnd>().Init();		
		return obj.GetComponent<ErrorWnd>();
	}
	
	public void Init() {				
		// The value is in the same units as the per-frame translation used in Update.
		consMoveY = 100;		
		// Width and height start as fractions of the screen and are turned into screen units here.
		// For example, 0.40375 × 800 = 323 and 0.76875 × 1280 = 984. Each call multiplies again,
		// so Init is meant to run once per window.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();						
		
    AppGameData appgdata = AppFunc.Instance ().getGameData ();
		// The window starts hidden. Showing it goes through setActive(true), which builds the
		// view.
		this.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// 破棄時にリソースを解放する
	/// </summary>
	public void OnDestroy() {
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);

    setActive(false);
	}
	
	/// <summary>
	/// エラーウィンドウの描画状態の変更
	/// Change rendering state of the error window
	/// </summary>	
	/// <param name="isActive">True if you want to be draw.</param>
	public void setActive(bool isActive){
		
		this.gameObject.SetActive(isActive);
		
		// Hiding throws away the packed atlas, the materials and the whole GUI tree. Every later
		// setActive(true) rebuilds them through InitView.
		if(isActive == false){
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG);

			Destroy(GUI);
     }else{
      InitView();
			// This runs after InitView, so the source textures it released can be unloaded here.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	/// <summary>
	/// エラーウィンドウの描画状態の変更(GameObjectありで、invisible状態にする。)
	/// Change the rendering state of the error window (GameObject is in the Invisible State)
	/// </summary>	
	public void setVisible(){
		// Unlike setActive(false), this keeps the built view, so Rise can show the window again
		// without rebuilding it.
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// エラーウィンドウの中身を設定
	/// Set the contents of the error window
	/// </summary>	
	public void InitView(){
		AppGameData appgdata = AppFunc.Instance ().getGameData ();
		AppUserData appudata = AppFunc.Instance().getUserData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> del0;
		del0 = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> del1;
		del1 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 pos = new Vector3(0, 0, 0);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
    
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		// The order matters. The atlas rects follow this array, index 0 is used for nullpopBG, and
		// indices 2 and 3 are the two button images.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",	
			"Image/GUI/Button/button_193_1"
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i = 0; i < textureImagePaths.Length; ++i)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}	
		
		texMain = new Texture2D(0, 0);
		// Packs the four textures into one atlas with 1 pixel of padding and a maximum size of
		// 4096. rectUVs[i] is the area of textureImagePaths[i].
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		for(int i = 0; i < textureImagePaths.Length; ++i)
		{
			// Dropping these references leaves only the atlas alive, so the GC and
			// UnloadUnusedAssets can reclaim the source images.
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		AppTextureData texData = AppFunc.Instance ().getTextureData();		
		matPopBG = CommonFunc.Instance().createMaterial();
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_009"],
			texData.popTexture["window_009"],
			popBGWidth,
			popBGHeight,
			20,
			1.0f,
			popBGs,
			texData.popRcUvs["window_009"],
			parentPopBG,appgdata.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, del1);

		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 6.0f));

		Rect[] no_rect = new Rect[1] ;
		int[] No_use = new int[1];
		no_rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, No_use);
		nullpopBG = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 6.0f) ,
			no_rect,
			textureImagePaths[No_use[0]],
			baseMaterial,
			appgdata.m_ScaleGUI,
			del1);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, baseMaterial is the renderer's shared material. That is the object
		// OnDestroy and setActive(false) later destroy.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		pos = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		string test = "No set explain";
		explain = GUI3DTextBase.Instantiate(0, test, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, del0);
		// The message goes to the panel centre, then down half the panel height, then up 0.65 of
		// it, so it ends 0.15 of the panel height above the centre. For a height of 984 that is
		// −492 + 639.6 = +147.6.
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate(0.0f, -popBGHeight /2.0f  , 0.0f);
		float moveNum = popBGHeight * 0.65f;
		// The small negative z puts the text just in front of the panel so it is not hidden behind
		// it.
		explain.transform.Translate(0.0f, moveNum  ,-0.0001f);
		explain.layer = 20;
		explain.transform.parent = GUI.transform;
		// With the collider off, the message never takes touches, so touches on it do not go to
		// its handlers.
		explain.GetComponent<MeshCollider>().enabled = false;
		baseTextMaterial = explain.GetComponentInChildren<MeshRenderer>().sharedMaterial;		
		
		Rect[] rect = new Rect[2];
		int[] ses = new int[]{2, 3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ses);
		btn = GUI3DTextureBase.Instantiate(0 ,pos , rect, textureImagePaths[ses[0]], baseMaterial, appgdata.m_ScaleGUI, del1);
		btn.transform.position = parentPopBG.transform.position;
		btn.transform.Translate(0.0f, -popBGHeight / 2.0f, 0.0f);
		// The net offset is −0.5 + 0.17 = −0.33 of the panel height, which puts the button in the
		// lower part of the panel. For a height of 984 that is about −324.7.
		moveNum = popBGHeight * 0.17f;
		btn.transform.Translate(0.0f, moveNum , -0.0001f);
		btn.transform.parent = GUI.transform;
		btn.layer = 20;

		objBG3D = (GameObject)Instantiate(Resources.Load("Prefab/3DObj"));
		objBG3D.name = "LoadBG3D";
		objBG3D.renderer.material.shader = Shader.Find("Custom/DiffuseZ");
		objBG3D.renderer.material.mainTexture = Instantiate(Resources.Load("Image/black_alpha")) as Texture;
		objBG3D.transform.position = new Vector3(objBG3D.transform.position.x, objBG3D.transform.position.y, -9.0f);
		objBG3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		objBG3D.transform.parent = this.transform;

		objBG3DShort = (GameObject)Instantiate(Resources.Load("Prefab/3DObj"));
		objBG3DShort.name = "LoadBG3DShort";
		objBG3DShort.renderer.material.shader = Shader.Find("Custom/DiffuseZ");
		objBG3DShort.renderer.material.mainTexture = Instantiate(Resources.Load("Image/black_alpha")) as Texture;
		objBG3DShort.transform.position = new Vector3(objBG3DShort.transform.position.x, objBG3DShort.transform.position.y, -9.0f);
		objBG3DShort.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		objBG3DShort.transform.parent = this.transform;
		
		objBG3DShort.layer = 15;

		// The start Y is half the screen plus half the panel below the centre, so the panel begins
		// fully off screen. For a panel of 984 and a screen of 1280 this gives −1132.
		initPosY = -(popBGHeight + appgdata.m_screen_height) / 2.0f;
	}
	
	/// <summary>
	/// Yesボタンに与える処理の変更
	/// Changes given to the Yes button process
	/// </summary>	
	/// <param name="func">新しいfunction</param>
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		btn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// 表示している説明文を変更
	/// Change the text displayed
	/// </summary>	
	/// <param name="target">変更先のメッセージ</param>
	public void ChangeExplain(string target){
		target = CommonFunc.Instance().setAutomaticCarrierReturn3D(target, 44, (int)(popBGWidth * 0.9f));
		explain.GetComponent<GUI3DTextBase>().ChangeText(target);
	}
	
	/// <summary>
	/// エラーウィンドウの描画状態の変更（アニメーションさせます）
	/// Change rendering state of the error window (let the animation)
	/// </summary>	
	public void Rise(float posZ = 10.0f){
		// The translation is relative, so GUI must be at the origin first. Hide and the end of the
		// lowering animation both reset it to zero.
		SetInitPosition();
		
		this.gameObject.SetActive(true);
		GUI.SetActive(true);
		objBG3D.SetActive(true);
		objBG3DShort.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		
		// Raising moves by a fixed consMoveY per frame until Update sees the GUI pass y = 0.
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
	}
	
	/// <summary>
	/// Hides at once without animation and resets GUI to the origin, so the next Rise starts from
	/// the correct offset.
	/// </summary>
	public void Hide(){
		objBG3D.SetActive(false);
		objBG3DShort.SetActive(false);
		
		this.gameObject.SetActive(false);
		GUI.SetActive(false);
		GUI.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// GUIの初期化
	/// initialization of the GUI
	/// </summary>	
	public void SetInitPosition(){
		GUI.transform.Translate(0.0f, initPosY, 0.0f);
	}
	
	/// <summary>
	/// 毎フレーム更新処理
	/// Called every time the update processing every frame
	/// </summary>	
	void Update() {
		if (isAnime) {
			AppGameData appgdata = AppFunc.Instance().getGameData();
			
			// The GUI moves every frame before the checks, so on the last frame it may overshoot.
			// Raising snaps back to zero, but lowering does not snap to initPosY.
			GUI.transform.Translate(0.0f, moveY, 0.0f);
			
			switch (dirAnime) {
				case 1:
					if (moveY > 0.0f) {
						if (GUI.transform.position.y > 0.0f) {
							// Snapping back removes any overshoot past the centre.
							GUI.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
							
							// This stores the speed for lowering, with the sign flipped so the GUI
							// moves down.
							moveY = -(consMoveY * appgdata.m_screenGUIRect.height);
							isAnime = false;
						}
					}
					break;
				case -1:
					if (GUI.transform.position.y <= initPosY) {
						// Restores a positive speed for the next raise.
						moveY = (consMoveY * appgdata.m_screenGUIRect.height);
						isAnime = false;

						objBG3D.SetActive(false);
						objBG3DShort.SetActive(false);
						
						this.gameObject.SetActive(false);
						GUI.SetActive(false);						
						GUI.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
					}
					break;
			}
		}
	}
}
