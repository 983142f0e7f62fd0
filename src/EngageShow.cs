/*
 * Plays a one-shot sprite animation over a screen curtain, then tears itself down. Instantiate
 * creates the object inactive in the Wait state. setActive(true) builds the GUI tree: a packed
 * texture atlas, a shared material, a hidden background, an undrawn button, the avatar sprite and
 * the curtain. startShow starts playback and switches to Update. Update watches the sprite's
 * frame, and when the frame goes backwards it ends the show, fires the button's mouse-up handler
 * and calls setActive(false), which destroys the atlas, the materials and the GUI tree.
 */
using UnityEngine;
using System;

/// <summary>
/// 告白演出表示
/// </summary>
public class EngageShow : MonoBehaviour
{
	// ---- 親GUI ----
	public GameObject GUI
	{
		get;
		private set;
	}
	// ---- 背景 ----
	public GameObject background
	{
		get;
		private set;
	}
	// ---- 演出ボタン
	public GameObject tempBtn
	{
		get;
		private set;
	}
	
	// ---- カーテン ----
	public GameObject CurtainDefault3D
	{
		get;
		private set;
	}

	// ---- シーン遷移用
	public enum Scene{
		Update,
		Wait,
	}
	/// <summary>
	/// The initializer yields Update, the first member with value 0. Init changes it to Wait, so
	/// Update does nothing until startShow.
	/// </summary>
	public Scene scene = new Scene();

	//　---- アバター演出用
	public GameObject avatarShow;
	// ---- スプライトファイル ---- 
	public SsSprite m_sprite;	
	
	// ---- シーンがCreateだったら初期化する ----
	public bool initCreateFlag = true;
	// ---- アニメーションの初期化 ----
	public float animeFrameNow = 0.0f;

	// ---- テクスチャファイル ---- 
	public string[] textureImagePaths;
	/// <summary>
	/// Loaded textures are held only long enough to be packed, and their slots are nulled right
	/// after.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Holds one rect per entry of textureImagePaths, in the same order as PackTextures returns
	/// them, so setFrameNum values index both arrays.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

	/// <summary>
	/// 生成します
	/// </summary>
	/// <returns>The instantiate.</returns>
	public static EngageShow Instantiate()
	{
		// Init leaves the new object inactive, so no Update runs until setActive(true).
		GameObject go = new GameObject("EngageShow");
		go.AddComponent<EngageShow>();
		go.GetComponent<EngageShow>().Init();
		return go.GetComponent<EngageShow>();
	}

	public void Init()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		//シーン遷移初期化
		scene = Scene.Wait;
		
		//show関係
		gameObject.SetActive(false);
	}

	// ---- プレハブから呼ばれる ----
	public void OnDestroy()
	{
		// Destroys the atlas and materials created at runtime, then setActive(false) repeats those
		// destroys and also destroys the GUI tree.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	// ---- テクスチャ画像の設定とともに、表示非表示の切替え ---- 
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		// Hiding releases everything InitView created. Showing again rebuilds it from scratch, so
		// tempBtn and the other properties then point to new objects.
		if(!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(GUI);
		}
		//表示されているとき。
		else
		{
			InitView();
			Resources.UnloadUnusedAssets();
			
			//買い物中のくるくるはだめ
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	// ---- テクスチャ画像の設定とともに、画面のオブジェクトの設置 ----
	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> MouseFuncText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> MouseFunc  = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 createPos3D= new Vector3(0.0f, 0.0f, 0.0f);

		// A new parent is made on each call, and setActive(false) destroys it along with every
		// element below it.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		//シーン遷移初期化
		scene = Scene.Wait;

		//********************************************************************
		// テクスチャ画像の設定
		//********************************************************************
		textureImagePaths = new string[]{ "Image/null",
			"Image/GUI/Button/button_227_0",
			"Image/GUI/Button/button_227_1",
			"Image/black_alpha",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// Packs the four images into one atlas with 1-pixel padding and at most 4096 size, so
		// every element can share one material. rectUVs gives each image's area.
		texMain = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		rectUVs = texMain.PackTextures(texBase, 1, 4096);
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ") );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// Dropping these references lets the following GC.Collect, and the UnloadUnusedAssets call
		// in setActive, release the loaded textures.
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();


		Rect[] Rect3D = new Rect[1];
		int[] setFrameNum = new int[1];

		// Picks the atlas rects for the listed frame indices, here frame 0, the first path.
		Rect3D = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setFrameNum);
		
		//********************************************************************
		// 背景を暗くする。 
		//********************************************************************
		background = GUI3DTextureBase.Instantiate(0,
		                                          new Vector3(0.0f, 0.0f, 10.0f),
		                                          Rect3D,
		                                          textureImagePaths[setFrameNum[0]],
		                                          baseMaterial,
		                                          appGameData.m_ScaleGUI,
		                                          MouseFunc);
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// The elements created after this point receive the renderer's shared material instead of
		// the one created above.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		background.SetActive(false);

		Rect3D = new Rect[2];
		// Uses frames 1 and 2, the two button images.
		setFrameNum = new int[]{1,2};

		Rect3D = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setFrameNum);
		//********************************************************************
		// 告白画面に飛ぶボタン
		//********************************************************************
		tempBtn = GUI3DTextureBase.Instantiate(0,
		                                       new Vector3(0.0f,0.0f,-1.0f),
		                                       Rect3D,
		                                       textureImagePaths[setFrameNum[0]],
		                                       baseMaterial,
		                                       appGameData.m_ScaleGUI,
		                                       MouseFunc);
		// Places the button with setGUI3DPosition, enlarges its x and y scale by 1.5, then shifts
		// it by half the new scale. For example, a scale of 100 becomes 150 and the button moves
		// by 75.
		tempBtn.transform.position= CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f,1.0f,tempBtn.transform.position.z));
		tempBtn.transform.localScale = new Vector3(tempBtn.transform.localScale.x*1.5f,tempBtn.transform.localScale.y*1.5f,tempBtn.transform.localScale.z);
		tempBtn.transform.Translate(tempBtn.transform.localScale.x/2.0f, tempBtn.transform.localScale.y/2.0f, 0.0f);
		tempBtn.transform.parent = GUI.transform;
		// The button is not drawn, but it still exists, so Update can call OnMouseUpAsButton on
		// its component.
		tempBtn.renderer.enabled=false;
		
		//********************************************************
		// ＡＶＡＴＡＲ セリフ 立ち位置
		//********************************************************
		avatarShow = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
		avatarShow.transform.position = new Vector3(0f, 0f, 0.0f);
		// The scale is proportional to the screen width and height.
		avatarShow.transform.localScale = new Vector3(0.0008818342f * appGameData.m_screenRect.width, 0.0015625f * appGameData.m_screenRect.height, 1.0f);
		avatarShow.transform.parent = GUI.transform;	

		m_sprite = avatarShow.GetComponent<SsSprite>();	
		// Autoplay is off and the sprite is paused, so nothing moves until startShow calls Play.
		m_sprite.PlayAtStart=false;
		m_sprite.Pause();
		m_sprite.Animation = (SsAnimation)Resources.Load("Animation/propose/assets/propose_ssa");

		//********************************************************
		//カーテン
		//********************************************************
		Rect3D = new Rect[1];
		setFrameNum = new int[]{3};

		Rect3D = CommonFunc.Instance().getGUI3DRectArray(rectUVs,setFrameNum);	
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
		                                                new Vector3(0.0f, 0.0f, 0.0f),
		                                                Rect3D,
		                                                textureImagePaths[setFrameNum[0]],
		                                                baseMaterial,
		                                                appGameData.m_ScaleGUI,
		                                                MouseFunc);
		// Offsets the curtain on z by 0.00001 from the avatar's z, keeping the two layers apart in
		// depth.
		CurtainDefault3D.transform.Translate(0,0,avatarShow.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		setShowInit();
	}

	//*************************************************************
	// 演出中にボタンとしている画像のイベントを付け替える
	//*************************************************************
	public void ChangeTempBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// Needs InitView to have run first. A later setActive(true) creates a new button that does
		// not have this handler.
		tempBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	//**************************************
	// 演出A初期化
	//**************************************
	public void setShowInit()
	{
		// Resetting to 0 makes Update's backward-frame check start fresh for the new run.
		animeFrameNow = 0.0f;
		
		m_sprite.Pause();
		m_sprite.StartFrame=0;
	}

	//**************************************
	// 演出Aスタート
	//**************************************
	public void startShow()
	{
		//BGM変更
		SingletonAudio<SoundPlayer>.instance.stopBGM(0.0f);
		SingletonAudio<SoundPlayer>.instance.playSE("notice");

		CurtainDefault3D.SetActive(true);
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		setShowInit();
		CommonFunc.Instance().debugLog("start");
		m_sprite.Play();
		// Switching to Update turns on the end-of-animation check in Update.
		scene = EngageShow.Scene.Update;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	//==================================================================================
	// ---- 告白アニメの停止判定 ----
	//==================================================================================	
	void Update ()
	{
		switch(scene)
		{
		case Scene.Update:
			// A frame lower than the one stored last means the animation wrapped past its end. For
			// example, a stored 59 and a current 0 give 59 > 0, so the show ends, while going from
			// 12 to 13 just stores 13.
			bool param = animeFrameNow > m_sprite._animeFrame ;
			if(param)
			{
				//アニメーションをすべて止めて、 更新位置を最後のフレームへ
				m_sprite.AnimFrame=m_sprite.EndFrame;
				m_sprite.StartFrame=m_sprite.EndFrame;
				m_sprite.Pause();
				scene = Scene.Wait;
				// Runs whatever handler was attached through ChangeTempBtnFunc.
				tempBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
				SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
				CurtainDefault3D.SetActive(false);
				
				// Destroys the GUI tree, including the curtain and the avatar, and deactivates the
				// object. The next line repeats that deactivation.
				setActive(false);
				gameObject.SetActive(false);
			}
			else
			{
				animeFrameNow = m_sprite._animeFrame;
			}
			break;
		}
		return;
	}
}
