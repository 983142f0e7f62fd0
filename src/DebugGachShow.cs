/*
 * Plays a gacha animation on a debug screen. The static factory attaches the component under a
 * parent's GUI and leaves it hidden in the Wait state. Callers set the show id and rarity with
 * setInfo, then setActive(true) builds the view: a texture atlas, a background, a skip button and
 * a sprite loaded with its animation asset. startShow then starts the music and playback. Each
 * tick, Update watches the sprite's frame; when playback wraps or the skip button pushes the
 * tracked frame to the end, it freezes on the last frame, tears the GUI down and reactivates the
 * parent's debugMain.
 */
using System;
using UnityEngine;

public class DebugGachShow : MonoBehaviour {

	// 状態
	public Scene scene;
	/// <summary>
	/// Update turns on the per-frame end check in Update(); Wait makes Update() do nothing.
	/// </summary>
	public enum Scene
	{
		Update,
		Wait
	}

	public GameObject show;
	public SsSprite m_sprite;
	/// <summary>
	/// Last sprite frame seen by Update(); OnSkip sets it to the end frame to force the finish.
	/// </summary>
	public float animeFrameNow;

	public int gachaShowId;
	public int gachaRare;

	// GUI
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rect per entry of textureImagePaths, in the same order, locating each image inside
	/// texMain.
	/// </summary>
	public Rect[] rectUVs;
	
	public Material baseMaterial;
	public Material baseTextMaterial;
	

	// 親参照
	public DebugBase parentBase { get; private set; }
	// GUIのGameObject
	public GameObject GUI { get; private set; }
	// 背景
	public GameObject background { get; private set; }

	public GameObject skipBtn { get; private set; }

	// 初期化
	public static DebugGachShow Instantiate(DebugBase parent)
	{
		// インスタンス
		GameObject obj = new GameObject("DebugGachShow");
		// 親を設定
		obj.transform.parent = parent.GUI.transform;
		// スクリプトアタッチ
		obj.AddComponent<DebugGachShow>();
		// 初期化
		obj.GetComponent<DebugGachShow>().Init(parent);
		
		// 返却
		return obj.GetComponent<DebugGachShow>();
	}

	// 初期化
	public void Init(DebugBase parent) {
		this.parentBase = parent;
		
		AppGameData gameData = AppFunc.Instance().getGameData();

		scene = Scene.Wait;

		// Stays hidden until setActive(true) builds the view.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// setActive(false) repeats these Destroy calls and also removes the GUI tree.
	/// </summary>
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		// Teardown destroys the atlas, the materials and the whole GUI tree, so a later
		// setActive(true) must rebuild everything through InitView.
		if(!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(GUI);
		}
		else
		{
			InitView();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
		Resources.UnloadUnusedAssets();
	}

	public void	InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// GUI
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		// テクスチャに使用する画像
		textureImagePaths =
			new string[]
		{
			"Image/null",
			"Image/GUI/Button/button_227_0",
			"Image/GUI/Button/button_227_1",


		};
		
		// GUIに使用するテクスチャ
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0;i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// mainTextureを作成
		texMain = new Texture2D(0, 0, TextureFormat.RGBA32, false);
		// UV情報を取得
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// マテリアルの作成
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// texMain is the atlas packed just above, with 1 pixel of padding and at most 4096 pixels
		// a side; rectUVs gives each image's place in normalized coordinates.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		// 不必要なテクスチャを解放
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			// PackTextures has already copied the pixels into texMain, so dropping these
			// references lets the GC and UnloadUnusedAssets free the source textures.
			texBase[i] = null;
		}
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		// 背景
		Rect[] backgroundUVs = new Rect[1];
		// A fresh int[1] holds 0, so the background takes the first path's rect.
		int[] indicesBackground = new int[1];
		backgroundUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indicesBackground);
		background = GUI3DTextureBase.Instantiate(0,
		                                          new Vector3(0.0f, 0.0f, 10.0f),
		                                          backgroundUVs,
		                                          textureImagePaths[indicesBackground[0]],
		                                          baseMaterial,
		                                          gameData.m_ScaleGUI,
		                                          mouseDelegate,
		                                          GUIDefine.GUIAnchor.MiddleCenter,
		                                          false,
		                                          -1);
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here baseMaterial is the material the background's renderer uses, so the skip
		// button shares it and the teardown Destroy calls target it.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		background.SetActive(false);
		
		// These handlers are set only after the background is built and are cleared right after
		// the skip button is built.
		mouseDelegate.onDown = OnBtnDown;
		mouseDelegate.onUp = OnBtnUp;
		mouseDelegate.onExit = OnBtnExit;

		mouseDelegate.onUpAsButton = OnSkip;

		Rect[] skipUV = new Rect[2];
		// Two rects: rect 0 is the normal image and rect 1 the pressed one, matching
		// ChangeTexture(0) and ChangeTexture(1) in the handlers.
		int[] indicesSkip = { 1, 2 };
		skipUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indicesSkip);
		skipBtn = GUI3DTextureBase.Instantiate(0,
		                                         new Vector3(0.0f, 0.0f, -1.0f),
		                                         skipUV,
		                                         textureImagePaths[indicesSkip[0]],
		                                         baseMaterial,
		                                         gameData.m_ScaleGUI,
		                                         mouseDelegate,
		                                         GUIDefine.GUIAnchor.MiddleCenter,
		                                         false,
		                                         -1);
		
		// SKIP
		skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, skipBtn.transform.position.z));
		// Enlarged 1.5 times, then shifted left and down by half its new size, so it sits inward
		// from the point setGUI3DPosition(1,1) returns.
		skipBtn.transform.localScale = new Vector3(skipBtn.transform.localScale.x * 1.5f, skipBtn.transform.localScale.y * 1.5f, skipBtn.transform.localScale.z);
		skipBtn.transform.Translate(-skipBtn.transform.localScale.x / 2.0f, -skipBtn.transform.localScale.y / 2.0f, 0.0f);
		skipBtn.transform.parent = GUI.transform;
		
		mouseDelegate.onDown = null;
		mouseDelegate.onUp = null;
		mouseDelegate.onExit = null;
		mouseDelegate.onUpAsButton = null;


		scene = Scene.Wait;

		show = (GameObject) Instantiate( Resources.Load ("Prefab/AvatarShow") );
		show.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		// The x and y scale grow linearly with screen width and height, so the animation follows
		// the screen size.
		show.transform.localScale = new Vector3(0.0008818342f * gameData.m_screenRect.width, 0.0015625f * gameData.m_screenRect.height, 1);
		show.transform.parent = GUI.transform;
		
		m_sprite = show.GetComponent<SsSprite>();
		m_sprite.PlayAtStart = false;
		m_sprite.Pause();
		CommonFunc.Instance().debugLog(gachaRare);

		// setInfo must run before setActive(true), because the path is built here; for example, id
		// 1 and rare 3 give "Animation/Gacha/gacha_0001/assets/gacha_0001_3_ssa".
		string animePath = "Animation/Gacha/gacha_" + gachaShowId.ToString("d4") + "/assets/gacha_" + gachaShowId.ToString("d4");

		animePath = animePath + "_" + gachaRare.ToString() + "_ssa";
		CommonFunc.Instance().debugLog(animePath);
		m_sprite.Animation = (SsAnimation) Resources.Load(animePath);
		setShowInit();
	}

	public void setInfo( int showId, int rare ) {
		gachaShowId = showId;
		gachaRare = rare;
	}

	/// <summary>
	/// Resetting animeFrameNow to 0 keeps a value left from an earlier run, such as a skip's end
	/// frame, from ending the next run on its first tick.
	/// </summary>
	public void setShowInit() {
		animeFrameNow = 0.0f;
		m_sprite.Pause();
		m_sprite.StartFrame = 0;
	}

	public void startShow() {
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		setShowInit();
		SingletonAudio<SoundPlayer>.instance.stopBGM(0.0f);

		// Only ids 1 and 0 get music; any other id plays silently after the stop.
		if(gachaShowId == 1) {
			SingletonAudio<SoundPlayer>.instance.playBGM("gachaShow", 0.00001f, false);
			//bgmに切り替え


		} else if(gachaShowId == 0) {
			SingletonAudio<SoundPlayer>.instance.playBGM("gachaShowCharge", 0.00001f, false);
			//bgmに切り替え
		}


		// ここで再生
		m_sprite.Play();
		
		scene = Scene.Update;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}

	void Update () {
		switch(this.scene) {
		case Scene.Update: {
			// The show ends when the tracked frame is ahead of the sprite's current one. For
			// example, an animation wrapping from 59 to 0 gives 59 > 0, and OnSkip storing an end
			// frame of 59 while the sprite is at 20 ends it on the next tick.
			if(this.animeFrameNow > m_sprite._animeFrame) {
				m_sprite.AnimFrame = m_sprite.EndFrame;
				m_sprite.StartFrame = m_sprite.EndFrame;
				m_sprite.Pause();

				CommonFunc.Instance().debugLog("here");
				scene = Scene.Wait;
				skipBtn.SetActive(false);
				// Destroys the GUI tree, which includes skipBtn and the sprite object parented
				// under it.
				setActive(false);

				parentBase.debugMain.setActive(true);
				SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
				
				//bgmをダンジョン画面に切り替え
			} else {
				this.animeFrameNow = m_sprite._animeFrame;
			}
			
			break;
		}
		}
	}
	
	// ボタンが押された時の処理
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(1);
	}
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
	}

	public void OnSkip(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
		// Playback is not stopped here; Update sees this value ahead of the current frame and runs
		// the ending branch.
		animeFrameNow = m_sprite.EndFrame;
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
	}
}
