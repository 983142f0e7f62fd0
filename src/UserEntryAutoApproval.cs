/*
 * Shows the auto-approval settings screen of the user entry flow, where date and proposal
 * auto-approval are switched on or off and stored as flags on the parent UserEntryBase.
 * Instantiate creates the component hidden under the parent's GUI root. setActive(true) then
 * builds every sprite and text through InitView, and setActive(false) destroys them again, so the
 * view is rebuilt each time it is shown. InitView packs eleven resource images into one atlas
 * texture with one shared material. The button handlers either flip a flag and swap the visible
 * ON/OFF button, or tear this screen down and activate the wish-type or confirm screen.
 */
using UnityEngine;

public class UserEntryAutoApproval : MonoBehaviour {
	/// <summary>
	/// Owner whose GUI root hosts this object and whose dateAutoAppFlag and proposeAutoAppFlag this
	/// screen reads and writes.
	/// </summary>
	public UserEntryBase parentBase{get;private set;}
	/// <summary>
	/// Root that InitView creates for every sprite and text; setActive(false) destroys it, and with
	/// it all of its children.
	/// </summary>
	public GameObject GUI{get;private set;}
	public GameObject background{get;private set;}
	public GameObject backBtn{get;private set;}
	public GameObject tutor{get;private set;}
	public GameObject title{get;private set;}
	public GameObject comment{get;private set;}
	public GameObject comment2{get;private set;}
	public GameObject commentBG{get;private set;}
	public GameObject dateText{get;private set;}
	public GameObject proposeText{get;private set;}
	public GameObject dateOnBtn{get;private set;}
	public GameObject dateOffBtn{get;private set;}
	public GameObject proposeOnBtn{get;private set;}
	public GameObject proposeOffBtn{get;private set;}
	public GameObject endBtn{get;private set;}
	/// <summary>
	/// Resource paths of the atlas sources; index i matches texBase[i] and rectUVs[i], and the ids
	/// arrays in InitView index into both.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangles returned by PackTextures, one per source texture, in the same order as
	/// textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;
	/// <summary>
	/// Starts as the material built in InitView, then is replaced by the background renderer's
	/// sharedMaterial; the destroy calls act on whichever one it holds.
	/// </summary>
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag=true;

	/// <summary>
	/// Needs parent.GUI to exist already, since the new object is parented to it; Init leaves it
	/// inactive, so nothing is built until setActive(true).
	/// </summary>
	public static UserEntryAutoApproval Instantiate(UserEntryBase parent){
		GameObject gameObject = new GameObject("UserEntryAutoApproval");
		gameObject.transform.parent = parent.GUI.transform;
		gameObject.AddComponent<UserEntryAutoApproval>();
		gameObject.GetComponent<UserEntryAutoApproval>().Init(parent);
		
		return gameObject.GetComponent<UserEntryAutoApproval>();	
	}

	public void Init(UserEntryBase parent){
		parentBase = parent;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys the generated atlas and materials, then setActive(false) also destroys the GUI
	/// root.
	/// </summary>
	public void OnDestroy(){
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// True builds the whole view and then hides the loading indicator used while switching
	/// screens; false destroys the atlas, both materials and the GUI root.
	/// </summary>
	public void setActive(bool isActive) {
		this.gameObject.SetActive(isActive);
		if(!isActive){
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			UnityEngine.Object.Destroy(GUI);
		}else{
			InitView();
			// Runs after InitView has nulled texBase, so the source textures loaded with
			// Resources.Load are no longer referenced here and can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	/// <summary>
	/// Builds all pieces in one pass; later pieces take their positions from background and
	/// commentBG, so those two must be created first.
	/// </summary>
	public void InitView(){
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		
		// One delegate holder is passed to every sprite and text, and its handlers are reassigned
		// between creations, so each button group is instantiated while a different onUpAsButton
		// is set.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mdText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mdTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] rect;
		int[] ids;
		int mh=0;
		string tt=string.Empty;
		GUI = new GameObject("GUI");
		GUI.transform.parent=transform;
		
		initCreateFlag = false;
		// The indices noted beside the paths are the ids used below; 6 and 7, and 8 and 9, name
		// the same asset, so each ON and OFF toggle gets the same image for both of its textures.
		textureImagePaths = new string[]{"Image/GUI/Window/window_019",			//0
			"Image/GUI/Parts/parts_085",					//1
			"Image/GUI/Button/button_165_0",				//2
			"Image/GUI/Button/button_165_1",				//3
			"Image/GUI/Button/button_182_0",				//4
			"Image/GUI/Button/button_182_1",				//5
			"Image/GUI/Button/button_087_0",				//6
			"Image/GUI/Button/button_087_0",				//7
			"Image/GUI/Button/button_088_0",				//8
			"Image/GUI/Button/button_088_0",				//9
			"Image/GUI/Parts/parts_086"};					//10
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// Starts empty; PackTextures resizes it to fit all sources with 1 pixel of padding, at
		// most 4096 on a side, and returns the UV rects in source order.
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Drops the references to the source textures once they are copied into the atlas, so
		// GC.Collect and the later UnloadUnusedAssets can free them.
		for (int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();
		
		//背景フレーム
		rect = new Rect[1];
		// A new int[1] holds 0, so the background uses image 0 of the atlas.
		ids = new int[1];
		rect=CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10.0f),
		                                            rect,
		                                            textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                            mdTexture,
		                                            GUIDefine.GUIAnchor.MiddleCenter,
		                                            false);
		// Layer 2 is Unity's built-in Ignore Raycast layer; the background, help image, text panel
		// and labels go there, while the buttons keep the default layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here on, the sprites are given the background renderer's shared material rather
		// than the one created above.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//ヘルプ画像
		rect = new Rect[1];
		ids = new int[]{10};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		tutor = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10.0f),
		                                          rect,
		                                          textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                          mdTexture,
		                                          GUIDefine.GUIAnchor.MiddleCenter,
		                                          false);
		tutor.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2f, 0.6f, background.transform.position.z));
		// This z step of 0.0001001 differs from commentBG's 0.0001, so these two overlapping
		// images never sit at the same depth.
		tutor.transform.Translate(0.0f, 0.0f, -0.0001001f);
		tutor.layer = 2;
		tutor.transform.parent = GUI.transform;
		
		//文章背景
		rect = new Rect[1];
		ids = new int[]{1};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		commentBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10.0f),
		                                              rect,
		                                              textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                             mdTexture,
		                                              GUIDefine.GUIAnchor.MiddleCenter,
		                                              false);
		commentBG.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.85f, background.transform.position.z));
		commentBG.transform.Translate(0.0f, 0.0f, -0.0001f);
		commentBG.layer = 2;
		commentBG.transform.parent = GUI.transform;
		
		//タイトル１
		mh=62;
		tt="―自動承認モード―";
		title = GUI3DTextBase.Instantiate(0, tt, new Vector3(0, 0, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, mh, Color.black, mdText);
		// Text is placed relative to commentBG: move to its center, back by half its scale to its
		// lower-left corner, then forward by fractions of its size. With a y scale of 8, py =
		// 8/8*7 = 7 puts the title 3 units above the center.
		title.transform.position=commentBG.transform.position;
		title.transform.Translate(-commentBG.transform.localScale.x/2, -commentBG.transform.localScale.y/2, 0.0f);
		float px=commentBG.transform.localScale.x*0.5f;
		float py=commentBG.transform.localScale.y/8*7;
		title.transform.Translate(px, py, -0.0001f);
		title.layer = 2;
		title.transform.parent = GUI.transform;
		// The title's text material is kept and passed to every later text, so all labels share
		// one material, which setActive(false) destroys.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//文章１
		mh=52;
		tt="ONになっていると他人から申し込みが有った場合、\n自動的にOKします";
		comment = GUI3DTextBase.Instantiate(0, tt, new Vector3(0, 0, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, mh, Color.black, mdText, baseTextMaterial);
		comment.transform.position=commentBG.transform.position;
		comment.transform.Translate(-commentBG.transform.localScale.x/2, -commentBG.transform.localScale.y/2, 0.0f);
		px=commentBG.transform.localScale.x*0.5f;
		// Rows inside commentBG sit at 7/8 of its height for the title, 4.5/8 for this line and
		// 2/8 for the red note below.
		py=commentBG.transform.localScale.y/8*4.5f;
		comment.transform.Translate(px, py, -0.0001f);
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		
		//文章２
		mh=48;
		tt="※この設定は後でも変えられます";
		comment2 = GUI3DTextBase.Instantiate(0, tt, new Vector3(0, 0, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, mh, Color.red, mdText, baseTextMaterial);
		comment2.transform.position=commentBG.transform.position;
		comment2.transform.Translate(-commentBG.transform.localScale.x/2, -commentBG.transform.localScale.y/2, 0.0f);
		px=commentBG.transform.localScale.x*0.5f;
		py=commentBG.transform.localScale.y/8*2f;
		comment2.transform.Translate(px, py, -0.0001f);
		comment2.layer = 2;
		comment2.transform.parent = GUI.transform;

		//テキスト，デート
		mh=65;
		tt="デート";
		dateText = GUI3DTextBase.Instantiate(0, tt, new Vector3(0, 0, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, mh, Color.black, mdText, baseTextMaterial);
		// Labels and toggles use the same corner method on background: x at 0.35 of its width for
		// date and 0.65 for proposal, labels at 0.55 of its height and buttons at 0.4, just below
		// them.
		dateText.transform.position=background.transform.position;
		dateText.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		px=background.transform.localScale.x*0.35f;
		py=background.transform.localScale.y*0.55f;
		dateText.transform.Translate(px, py, -0.0001f);
		dateText.layer = 2;
		dateText.transform.parent = GUI.transform;
		
		//テキスト，プロポーズ
		mh=65;
		tt="プロポーズ";
		proposeText = GUI3DTextBase.Instantiate(0, tt, new Vector3(0, 0, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, mh, Color.black, mdText, baseTextMaterial);
		proposeText.transform.position=background.transform.position;
		proposeText.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		px=background.transform.localScale.x*0.65f;
		py=background.transform.localScale.y*0.55f;
		proposeText.transform.Translate(px, py, -0.0001f);
		proposeText.layer = 2;
		proposeText.transform.parent = GUI.transform;
		
		// Press handlers set from here on swap between texture 0 and 1; the background, help and
		// text pieces were created before any handler was assigned.
		mdTexture.onDown = OnBtnDown;
		mdTexture.onUp = OnBtnUp;
		mdTexture.onExit = OnBtnExit;
		mdTexture.onUpAsButton = OnWish;
		
		//back
		rect = new Rect[2];
		ids = new int[]{2, 3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		// Back button, created while onUpAsButton is OnWish, which returns to the wish-type
		// screen.
		backBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0.0f),
		                                       rect,
		                                       textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                       mdTexture,
		                                       GUIDefine.GUIAnchor.MiddleCenter,
		                                       false);
		// Placed at x 1, y 1, then moved back by half its own scale on both axes, so the button
		// sits inside that corner rather than centered on it.
		backBtn.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(1, 1, background.transform.position.z));
		px=-backBtn.transform.localScale.x/2;
		py=-backBtn.transform.localScale.y/2;
		backBtn.transform.Translate(px, py, -0.0001f);
		backBtn.transform.parent = GUI.transform;
		
		// The end button is created while onUpAsButton is OnEnd.
		mdTexture.onUpAsButton = OnEnd;
		
		//end
		rect = new Rect[2];
		ids = new int[]{4, 5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		endBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0.0f),
		                                      rect,
		                                      textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                      mdTexture,
		                                      GUIDefine.GUIAnchor.MiddleCenter,
		                                      false);
		endBtn.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.2f, background.transform.position.z));
		px=0;
		py=0;
		endBtn.transform.Translate(px, py, -0.0001f);
		endBtn.transform.parent = GUI.transform;
		
		// The four toggles are created while onUpAsButton is OnBtnAs, which switches on their
		// first Instantiate argument: 0 date ON, 1 date OFF, 2 proposal ON, 3 proposal OFF.
		mdTexture.onUpAsButton = OnBtnAs;
		
		//デートボタンＯＮ
		rect = new Rect[2];
		ids = new int[]{6, 7};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		dateOnBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0.0f),
		                                     rect,
		                                     textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                     mdTexture,
		                                     GUIDefine.GUIAnchor.MiddleCenter,
		                                     false);
		// The ON and OFF buttons of one setting share a position; only one of them is left active
		// after the checks at the end.
		dateOnBtn.transform.position=background.transform.position;
		dateOnBtn.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		px=background.transform.localScale.x*0.35f;
		py=background.transform.localScale.y*0.4f;
		dateOnBtn.transform.Translate(px, py, -0.0001f);
		dateOnBtn.transform.parent = GUI.transform;
		
		//デートボタンＯＦＦ
		rect = new Rect[2];
		ids = new int[]{8, 9};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		dateOffBtn = GUI3DTextureBase.Instantiate(1, new Vector3(0, 0, 0.0f),
		                                         rect,
		                                         textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                         mdTexture,
		                                         GUIDefine.GUIAnchor.MiddleCenter,
		                                         false);
		dateOffBtn.transform.position=background.transform.position;
		dateOffBtn.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		px=background.transform.localScale.x*0.35f;
		py=background.transform.localScale.y*0.4f;
		dateOffBtn.transform.Translate(px, py, -0.0001f);
		dateOffBtn.transform.parent = GUI.transform;
		
		//プロポーズボタンＯＮ
		rect = new Rect[2];
		ids = new int[]{6, 7};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		proposeOnBtn = GUI3DTextureBase.Instantiate(2, new Vector3(0, 0, 0.0f),
		                                         rect,
		                                         textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                         mdTexture,
		                                         GUIDefine.GUIAnchor.MiddleCenter,
		                                         false);
		proposeOnBtn.transform.position=background.transform.position;
		proposeOnBtn.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		px=background.transform.localScale.x*0.65f;
		py=background.transform.localScale.y*0.4f;
		proposeOnBtn.transform.Translate(px, py, -0.0001f);
		proposeOnBtn.transform.parent = GUI.transform;
		
		//プロポーズボタンＯＦＦ
		rect = new Rect[2];
		ids = new int[]{8, 9};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids);
		proposeOffBtn = GUI3DTextureBase.Instantiate(3, new Vector3(0, 0, 0.0f),
		                                          rect,
		                                          textureImagePaths[ids[0]], baseMaterial, gd.m_ScaleGUI,
		                                          mdTexture,
		                                          GUIDefine.GUIAnchor.MiddleCenter,
		                                          false);
		proposeOffBtn.transform.position=background.transform.position;
		proposeOffBtn.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0.0f);
		px=background.transform.localScale.x*0.65f;
		py=background.transform.localScale.y*0.4f;
		proposeOffBtn.transform.Translate(px, py, -0.0001f);
		proposeOffBtn.transform.parent = GUI.transform;
		
		// All handlers are cleared once the last button is created.
		mdTexture.onDown = null;
		mdTexture.onUp = null;
		mdTexture.onExit = null;
		mdTexture.onUpAsButton = null;
		
		// Shows the ON button when the flag is true and the OFF button otherwise; proposal is
		// handled the same way below.
		if(parentBase.dateAutoAppFlag){
			dateOffBtn.SetActive(false);
		}else{
			dateOnBtn.SetActive(false);
		}
		
		if(parentBase.proposeAutoAppFlag){
			proposeOffBtn.SetActive(false);
		}else{
			proposeOnBtn.SetActive(false);
		}

		AppManager.GetAppManager().loadMaskActive(false);
	}



	
	/// <summary>
	/// テクスチャをタッチした時のイベント.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// テクスチャから指がはなれたのち呼ばれるイベント.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture( 0);
	}
	
	/// <summary>
	/// テクスチャの外から指がはなれたのち呼ばれるイベント.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Tapping the visible button flips its setting: the ON button (id 0 or 2) sets the flag false
	/// and shows OFF, and the OFF button (id 1 or 3) sets it true and shows ON. Any other id only
	/// plays the sound and resets the texture.
	/// </summary>
	public void OnBtnAs(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		// Resets to texture 0 before the switch below may hide this button.
		gui.ChangeTexture(0);
		AppGameData gd = AppFunc.Instance().getGameData();
		
		switch(gui.id){
		case 0:
	    		parentBase.dateAutoAppFlag = false;
			dateOnBtn.SetActive(false);
			dateOffBtn.SetActive(true);
			break;
		case 1:
			parentBase.dateAutoAppFlag = true;
			dateOnBtn.SetActive(true);
			dateOffBtn.SetActive(false);
			break;
		case 2:
			parentBase.proposeAutoAppFlag = false;
			proposeOnBtn.SetActive(false);
			proposeOffBtn.SetActive(true);
			break;
		case 3:
			parentBase.proposeAutoAppFlag = true;
			proposeOnBtn.SetActive(true);
			proposeOffBtn.SetActive(false);
			break;
		}
	}
	
	/// <summary>
	/// Tears down this screen before activating the wish-type screen; the flags survive because
	/// they live on parentBase.
	/// </summary>
	public void OnWish(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		// This indicator is hidden again by a screen's setActive(true), as this class's own
		// setActive does after InitView.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		setActive(false);
		parentBase.userEntryWishType.setActive(true);
	}


	/// <summary>
	/// Same teardown as OnWish, but moves forward to the confirm screen; dateAutoAppFlag and
	/// proposeAutoAppFlag stay set on parentBase.
	/// </summary>
	public void OnEnd(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		setActive(false);
		parentBase.userEntryConfirm.setActive(true);

	}
}
