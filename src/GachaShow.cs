/*
 * Plays a gacha reveal animation and then passes its results to the result screen. Instantiate
 * creates the object under the parent's GUI, and Init leaves it inactive in Wait. setInfo must run
 * before setActive(true), because InitView builds the animation path from the show id and rarity.
 * setActive(true) builds the background, the skip button and a paused sprite; startShow starts
 * music and playback and switches to Update. Update tracks the sprite's frame until the show ends
 * or is skipped, then tears this view down and activates parentBase.gachaResult with the same
 * data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GachaShow : MonoBehaviour {
	public enum Scene {
		Update,
		Wait,
	};
	/// <summary>
	/// Update means the per-frame poll in Update runs. Wait means idle. Only startShow sets Update.
	/// </summary>
	public Scene scene;

	public GameObject show;
	public SsSprite m_sprite;
	/// <summary>
	/// Last sprite frame that Update recorded. OnSkip raises it to EndFrame so the next poll treats
	/// the show as finished.
	/// </summary>
	public float animeFrameNow;
	public List<GachaResultInfo> resultList;
	public int gachaShowId;
	public int gachaRare;
	/// <summary>
	/// Order matters: index 0 is the background and indexes 1 and 2 are the skip button's normal
	/// and pressed images.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// PackTextures returns these rects in the same order as texBase, so index i here refers to
	/// textureImagePaths[i].
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public GachaBase parentBase{get; private set;}
	public GameObject GUI{get; private set;}
	public GameObject background{get; private set;}
	public GameObject skipBtn{get; private set;}

	/// <summary>
	/// parent.GUI must already exist, because the new object is parented under it.
	/// </summary>
	public static GachaShow Instantiate( GachaBase parent ) {
		GameObject obj = new GameObject ("GachaShow");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<GachaShow>();
		obj.GetComponent<GachaShow>().Init(parent);

		return obj.GetComponent<GachaShow>();
	}

	public void Init(GachaBase parent){
		this.parentBase = parent;
		AppGameData appData = AppFunc.Instance ().getGameData ();
		scene = Scene.Wait;
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Releases the atlas texture and materials, then setActive(false) also destroys the GUI
	/// hierarchy.
	/// </summary>
	public void OnDestroy() {
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}

	/// <summary>
	/// Passing true rebuilds the whole view through InitView each time. Passing false destroys the
	/// textures, materials and GUI that InitView created.
	/// </summary>
	public void setActive(bool isActive){
		this.gameObject.SetActive (isActive);
		if (isActive == false) {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy(this.GUI);
		}
		else {
			InitView();
			// Runs after InitView has cleared its texBase references, so the separately loaded
			// source textures can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	public void InitView(){
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Gacha;
		string		str;
		StreamWriter	writer;
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		AppGameData appData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		this.GUI = new GameObject("GUI");
		this.GUI.transform.parent = this.transform;
		
		this.textureImagePaths = new string[]{
			"Image/null",				
			"Image/GUI/Button/button_227_0",
			"Image/GUI/Button/button_227_1"
		};
		this.texBase = new Texture2D[ this.textureImagePaths.Length ];
		for ( int i = 0; i < this.textureImagePaths.Length; i++ ) {
			this.texBase[i] = (Texture2D)Resources.Load( this.textureImagePaths[i] );
		}
		// Starts as an empty 0x0 texture. PackTextures resizes it into an atlas, with 1 pixel of
		// padding and at most 4096 pixels per side.
		this.texMain = new Texture2D( 0, 0, TextureFormat.ARGB32, false );
		this.rectUVs = this.texMain.PackTextures( this.texBase, 1, 4096, false );
		this.baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		this.baseMaterial.mainTexture = this.texMain;
		this.baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
		// Drops the source texture references once they are packed into texMain.
		for ( int i = 0; i < this.textureImagePaths.Length; i++ ) {
			this.texBase[i] = null;
		}
		System.GC.Collect();	
		
		Rect[] uv = new Rect[1];
		int[] index = new int[1];
		uv = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, index );
		this.background = GUI3DTextureBase.Instantiate( 
		                                               0, 
		                                               new Vector3( 0.0f, 0.0f, 10.0f ), 
		                                               uv, 
		                                               this.textureImagePaths[index[0]], 
		                                               this.baseMaterial, 
		                                               appData.m_ScaleGUI,
		                                               onMouseDelegate,
		                                               GUIDefine.GUIAnchor.MiddleCenter,
		                                               false
		                                               );
		this.background.layer = 2;
		this.background.transform.parent = this.GUI.transform;
		// The skip button below is built with this renderer's shared material, so both share one
		// material.
		this.baseMaterial = this.background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		this.background.SetActive (false);

		// These handlers are filled in only around the skip button's creation and are cleared
		// again afterwards.
		onMouseDelegate.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onMouseDelegate.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );	
		onMouseDelegate.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		onMouseDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnSkip );
		
		uv = new Rect[2];
		// Images 1 and 2 become the button's textures 0 and 1. OnBtnDown shows 1 (pressed), and
		// OnBtnUp and OnBtnExit restore 0.
		index = new int[2]{ 1, 2 };
		uv = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, index);
		this.skipBtn = GUI3DTextureBase.Instantiate( 
		                                               0, 
		                                               new Vector3( 0.0f, 0.0f,-1.0f), 
		                                               uv, 
		                                               this.textureImagePaths[index[0]], 
		                                               this.baseMaterial, 
		                                               appData.m_ScaleGUI,
		                                               onMouseDelegate,
		                                               GUIDefine.GUIAnchor.MiddleCenter,
		                                               false
		                                               );
		// Anchors the button at GUI point (1,1) and scales it by 1.5. It then moves by half its
		// scaled width and height toward negative x and y, pulling it in from that point.
		this.skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f,1f,this.skipBtn.transform.position.z));
		this.skipBtn.transform.localScale = new Vector3(this.skipBtn.transform.localScale.x * 1.5f, this.skipBtn.transform.localScale.y * 1.5f, this.skipBtn.transform.localScale.z);
		this.skipBtn.transform.Translate( -this.skipBtn.transform.localScale.x / 2, -this.skipBtn.transform.localScale.y / 2, 0);
		this.skipBtn.transform.parent = this.GUI.transform;
		
		onMouseDelegate.onDown = null;
		onMouseDelegate.onUp = null;
		onMouseDelegate.onExit = null;
		onMouseDelegate.onUpAsButton = null;

		scene = Scene.Wait;

		show = (GameObject)Instantiate (Resources.Load ("Prefab/AvatarShow"));
		show.transform.position = new Vector3(0f, 0f, 0f);
		// The factors scale with screen size, for example 0.0008818342 × 1134 ≈ 1 for width and
		// 0.0015625 × 640 = 1 for height.
		show.transform.localScale = new Vector3 (0.0008818342f * appData.m_screenRect.width, 0.0015625f * appData.m_screenRect.height, 1);
		show.transform.parent = this.GUI.transform;
		m_sprite = show.GetComponent<SsSprite> ();

		m_sprite.PlayAtStart = false;
		m_sprite.Pause ();
		CommonFunc.Instance ().debugLog (gachaRare);
		// "d4" zero-pads the id. For show id 1 and rarity 2 the path is
		// Animation/Gacha/gacha_0001/assets/gacha_0001_2_ssa.
		string filePath = "Animation/Gacha/gacha_" + gachaShowId.ToString ("d4") +"/assets/gacha_"+gachaShowId.ToString ("d4");
		filePath += "_"+gachaRare+"_ssa";
		CommonFunc.Instance ().debugLog (filePath);
		m_sprite.Animation = (SsAnimation)Resources.Load (filePath);
		setShowInit ();
		parentBase.shortMenu.gameObject.SetActive(false);
	}

	public void setInfo(List<GachaResultInfo> results, int showId, int rare){
		resultList = results;
		gachaShowId = showId;
		gachaRare = rare;
	}

	public void setShowInit(){
		animeFrameNow = 0;
		m_sprite.Pause ();
		m_sprite.StartFrame = 0;
	}

	public void startShow(){
		CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
		setShowInit ();
		SingletonAudio<SoundPlayer>.instance.stopBGM(0.0f);
		// Only show ids 1 and 0 pick a track. Any other id leaves the music stopped.
		if (gachaShowId == 1) {
			SingletonAudio<SoundPlayer>.instance.playBGM ("gachaShow", 0.00001f, false);
		} else if (gachaShowId == 0) {
			SingletonAudio<SoundPlayer>.instance.playBGM ("gachaShowCharge", 0.00001f, false);
		}
		m_sprite.Play ();
		scene = Scene.Update;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	void Update () {
		switch (this.scene) {
		case Scene.Update:
			// The show ends when the current frame drops below the last recorded one. This happens
			// when playback wraps back to an earlier frame, or after a skip, for example a skip at
			// frame 40 with EndFrame 120 gives 120 > 40 on the next poll.
			if (animeFrameNow > m_sprite._animeFrame) {
				parentBase.shortMenu.gameObject.SetActive(true);
				m_sprite.AnimFrame = m_sprite.EndFrame;
				m_sprite.StartFrame = m_sprite.EndFrame;
				m_sprite.Pause ();

				CommonFunc.Instance ().debugLog ("here");
				scene = Scene.Wait;
				skipBtn.SetActive(false);
				// Destroys this view's GUI, including the sprite and button, before the result
				// screen is shown with the same results, id and rarity.
				setActive(false);
				parentBase.gachaResult.setInfo(resultList, gachaShowId, gachaRare);
				parentBase.gachaResult.setActive(true);
				parentBase.gachaResult.setList();
				SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 0.00001f, true);
				// Only rarities 2 and 3 get their own sound effect. Every other value plays the
				// normal one.
				if(gachaRare == 2){
					SingletonAudio<SoundPlayer>.instance.playSE("gachaRareS");
				}else if(gachaRare == 3){
					SingletonAudio<SoundPlayer>.instance.playSE("gachaRareSS");
				}else{
					SingletonAudio<SoundPlayer>.instance.playSE("gachaNormal");
				}
				parentBase.gachaResult.scene = GachaResult.Scene.Update;//スクロールなどのアニメーション
			} else {
				animeFrameNow = m_sprite._animeFrame;
			}
			break;
		}
	}

	#region callback

	public void OnBtnDown( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 1 );
	}

	public void OnBtnUp( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}
	public void OnBtnExit( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
	}
	/// <summary>
	/// Does not stop the sprite itself. It only sets animeFrameNow, so the ending is handled by the
	/// next Update.
	/// </summary>
	public void OnSkip( GUI3DTextureBase gui ) {
		gui.ChangeTexture( 0 );
		animeFrameNow = m_sprite.EndFrame;
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
	}
	#endregion
}
