/*
 * Builds and runs a slide-in pop-up that lets the player turn farm animation on or off and saves
 * the choice. Instantiate creates the object, and Init scales the frame size to the screen but
 * leaves the object inactive. setActive(true) then calls InitView to pack the textures and build
 * every visual, and setActive(false) destroys them again. setInfo must run after the view exists:
 * it reads the stored flag into animaFlag and shows the matching button. OnBtn flips the flag,
 * OnEnd writes a changed flag to an XML file and loads the Title scene, and Rise and Hide start
 * the per-frame slide that Update carries out with isAnime, dirAnime, moveY and initPosY.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 農園アニメーション設定
/// </summary>
public class AnimationSetting : MonoBehaviour {
	/// <summary>
	/// Root of the view; everything InitView creates is parented under it, so destroying it in
	/// setActive(false) removes the whole view in one step.
	/// </summary>
	public GameObject GUI{get; private set;}
	
	public GameObject nullpopBG;
	public List<GameObject> popBGs;			// ポップアップ枠オブジェクト(9枠*２(枠＋影)
	public GameObject parentPopBG;			// ポップアップオブジェクト管理用オブジェクト
	public Material matPopBG;			// ポップアップシーン共通マテリアル
	/// <summary>
	/// Init multiplies this by the screen width once, e.g. 0.47535 * 1000 = 475.35, and every
	/// layout offset in InitView is a fraction of that scaled value.
	/// </summary>
	public float popBGWidth = 0.47535f;			// ポップアップベース枠の横幅
	public float popBGHeight = 0.87291f;			// ポップアップベース枠の縦幅

	public bool initCreateFlag = true;
	
	public GameObject title{get; private set;}
	public GameObject comment{get; private set;}
	
	public GameObject animeOnBtn{get; private set;}
	public GameObject animeOffBtn{get; private set;}
	public GameObject endBtn{get; private set;}
	public GameObject backBtn{get; private set;}
	
	/// <summary>
	/// The flag as setInfo loaded it; OnEnd compares animaFlag with it to decide whether anything
	/// must be saved.
	/// </summary>
	public int initAnimaFlag;
	/// <summary>
	/// Current choice, where 1 means on; setInfo and OnBtn treat every other value as off.
	/// </summary>
	public int animaFlag;
	
	public bool isAnime{get; private set;}
	public int dirAnime{get; private set;}
	/// <summary>
	/// Base slide step, set to 100 in Init: Rise uses it directly as the upward distance per frame,
	/// while the downward step is it times m_screenGUIRect.height times -5.
	/// </summary>
	public float consMoveY;
	public float moveY{get; private set;}
	/// <summary>
	/// Off-screen start and end height of the slide, computed at the end of InitView, so Rise needs
	/// the view to be built first.
	/// </summary>
	public float initPosY{get; private set;}
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Rectangles returned by PackTextures, in the same order as textureImagePaths, so an index
	/// into one array is valid for the other.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	/// <summary>
	/// Returns a component that Init has already deactivated, with no view built yet.
	/// </summary>
	public static AnimationSetting Instantiate(){
		GameObject go = new GameObject("AnimationSetting");
		go.AddComponent<AnimationSetting>();
		
		go.GetComponent<AnimationSetting>().Init();
		
		return go.GetComponent<AnimationSetting>();
	}
	
	public void Init(){
		consMoveY = 100f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();

		// factor96-line514までは表示時に行うようにAppManagerよりsetActiveにより処理に移行
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Frees the packed texture and materials, then runs setActive(false), which also destroys the
	/// GUI tree and the frame material.
	/// </summary>
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Showing builds the whole view anew each time and hiding destroys it, so the objects behind
	/// the properties exist only while the pop-up is shown.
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
			
			// Runs after InitView has dropped its references to the source textures, so the loaded
			// originals can be unloaded now that their pixels live in texMain.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}	
	}
	
	public void InitView(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseFunc3D = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseFunc3DBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 position3D = new Vector3(0f, 0f, 0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		// factor96-line31からの表示物
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent=GUI.transform;


		initCreateFlag = false;
		
		// The imageNums below index this array: 0 for the hidden plane, 2 and 3 for ON, 4 and 5
		// for OFF, 6 and 7 for end, 8 and 9 for back; within each pair, OnBtnDown switches to
		// texture 1 and the release handlers switch back to 0.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_087_0",
			"Image/GUI/Button/button_087_0",//くわボタン
			"Image/GUI/Button/button_088_0",
			"Image/GUI/Button/button_088_0",//×ボタン
			"Image/null",
			"Image/null",//線
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// A zero-sized placeholder; PackTextures resizes it to hold every source image, with 1
		// pixel of padding and at most 4096 pixels per side.
		texMain = new Texture2D(0, 0);
		
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// Clearing the array drops the references this class holds to the loaded textures, which
		// the GC.Collect here and the UnloadUnusedAssets in setActive depend on.
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
		/*** 背景設定 ***/
		{
			matPopBG = CommonFunc.Instance().createMaterial(1.0f);
			CommonFunc.Instance().setNinePlanePopWindow(
				textureData.popPath["window_008"],
				textureData.popTexture["window_008"],// tips48-line164より修正20130515
				popBGWidth,
				popBGHeight, 
				 15,// factor92-line160より修正20130604
				1.0f,
				popBGs,
				textureData.popRcUvs["window_008"],// tips48-line164より修正20130515
				parentPopBG,
				gameData.m_ScaleGUI,
				matPopBG,
				FilterMode.Bilinear,
				false,
				onMouseFunc3DBtn
			);
			// Later elements are laid out from this point: each moves by half the frame size down
			// and left to reach the frame's lower-left corner, then up and right by fractions of
			// the frame size.
			parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));
		}
		Rect[] rects = new Rect[1];
		int[] imageNums = new int[1];

		/**黒幕（切替用のみ）**/
		{
			// imageNums still holds its default single 0, so this uses the first packed image for
			// the hidden plane.
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			nullpopBG = GUI3DTextureBase.Instantiate(
				 0,
				new Vector3(0f, 0f,5f),
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			nullpopBG.transform.parent = GUI.transform;
			// From here on the field holds the renderer's shared material; the later button
			// Instantiate calls and the Destroy calls in setActive use that object.
			baseMaterial = (nullpopBG.GetComponentInChildren<MeshRenderer>()).sharedMaterial;

			nullpopBG.SetActive(false);
		}

		int fontSize;

		/*** 名前題目変更 ***/
		{
			position3D = new Vector3(0f, 0f, parentPopBG.transform.position.z-0.0001f);
			
			fontSize = 60;
			position3D = new Vector3(0f, 0f, 0f);

			string title = "−農園アニメーション描画−";
			this.title = GUI3DTextBase.Instantiate(
				0,
				title,
				position3D,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				fontSize,
				Color.black,
				onMouseFunc3D
			);
			this.title.transform.position = parentPopBG.transform.position;
			this.title.transform.Translate(-popBGWidth/2f,  -popBGHeight/2f,  -0.0001f);
			// E.g. with a scaled frame of 475 by 900, the title moves from the corner by 237.5 and
			// 828, which centres it near the top of the frame.
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.92f;// factor92-line267より追加
			this.title.transform.Translate(new Vector3(x, y, 0f));
			this.title.layer = 15;// factor92-line273より追加
			this.title.transform.parent = GUI.transform;

			// The body text below is given this material, and setActive(false) destroys it through
			// baseTextMaterial.
			baseTextMaterial = (this.title.GetComponentInChildren<MeshRenderer>()).sharedMaterial;
		}
		
		/**文章**/
		{
			fontSize = 52;

			string exp = "農園のアニメーションの設定です\n" +
						 "OFFにすると作物やオブジェなどの\n" +
						 "アニメーションを停止させます\n"+
						 "スペックの低いデバイスでは\n"+
						 "こちらを選択してください\n"+
						 "完了ボタンを押すと設定が反映され\n"+
						 "タイトルから始まります\n"+
						 "※デフォルトではONです";
			comment = GUI3DTextBase.Instantiate(
				0,
				exp,
				position3D,
				TextAnchor.UpperCenter,
				TextAlignment.Center,
				fontSize,
				Color.black,
				onMouseFunc3D,
				baseTextMaterial
			);
			comment.transform.Translate(-popBGWidth/2f,  -popBGHeight/2f,  0f);
			// Placed at 0.8 of the frame height, below the title at 0.92.
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.8f;// factor92-line300より修正
			comment.transform.Translate(x, y, 0f);
			comment.layer = 15;// factor92-line306より修正
			comment.transform.parent = GUI.transform;
		}

		
		// Handlers are set on the shared delegate object before the buttons are created; ON and
		// OFF are built while onUpAsButton is OnBtn.
		onMouseFunc3DBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		onMouseFunc3DBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		onMouseFunc3DBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBtn);
		
		//ONボタン
		{
			rects = new Rect[2];
			imageNums = new int[]{ 2, 3};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			animeOnBtn = GUI3DTextureBase.Instantiate(
				0,
				position3D,
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			animeOnBtn.transform.Translate(new Vector3(-popBGWidth/2f,  -popBGHeight/2f,  0f));
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.3f;// factor92-line342より修正
			animeOnBtn.transform.Translate(x, y, 0f);

			animeOnBtn.layer = 15;// factor92-line345より修正
			animeOnBtn.transform.parent = GUI.transform;
		}// factor92-line347より追加

		
		//OFFボタン
		{
			rects = new Rect[2];
			imageNums = new int[]{ 4, 5};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			// OFF sits at exactly the same spot as ON; setInfo and OnBtn keep only one of the two
			// active, so together they act as a single toggle.
			animeOffBtn = GUI3DTextureBase.Instantiate(
				1,
				position3D,
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			animeOffBtn.transform.Translate(new Vector3(-popBGWidth/2f,  -popBGHeight/2f,  0f));
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.3f;// factor92-line367より修正
			animeOffBtn.transform.Translate(x, y, 0f);
			animeOffBtn.layer = 15;// factor92-line369より修正
			animeOffBtn.transform.parent = GUI.transform;
		}// factor92-line360より追加
		
		// From here onUpAsButton is OnEnd, so the end and back buttons are built with it;
		// ChangeBackBtnFunc can later give the back button another delegate set.
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);
		
		//完了
		{
			rects = new Rect[2];
			imageNums = new int[] { 6, 7};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			endBtn = GUI3DTextureBase.Instantiate(
				0,
				position3D,
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			endBtn.transform.Translate(new Vector3(-popBGWidth/2f,  -popBGHeight/2f,  0f));
			// End goes on the right quarter line (0.75 of the width) and back on the left (0.25),
			// both at 0.15 of the height.
			float x = popBGWidth*0.75f;

			float y = popBGHeight*0.15f;
			endBtn.transform.Translate(new Vector3(x, y, 0f));
			endBtn.transform.parent = GUI.transform;
			endBtn.layer = 15;// factor92-line391より修正
		}

		
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEnd);
		
		/**戻る**/
		{
			rects = new Rect[2];
			imageNums = new int[]{ 8, 9};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			backBtn = GUI3DTextureBase.Instantiate(
				0,
				position3D,
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			backBtn.transform.Translate(new Vector3(-popBGWidth/2f,  -popBGHeight/2f,  0f));
			float x = popBGWidth*0.25f;// factor92-line402より修正
			float y = popBGHeight*0.15f;
			backBtn.transform.Translate(new Vector3(x, y, 0f));
			backBtn.transform.parent = GUI.transform;
			backBtn.layer = 15; // factor92-line406より修正
		}

		// All handler fields are cleared once the last button has been created.
		onMouseFunc3DBtn.onDown = null;
		onMouseFunc3DBtn.onUp = null;
		onMouseFunc3DBtn.onExit = null;
		onMouseFunc3DBtn.onUpAsButton = null;

		// E.g. a scaled frame height of 900 on a screen height of 1000 gives -(900 + 1000) / 2 =
		// -950, which places the frame fully below the screen.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2f;
		
		
	}	

	/// <summary>
	/// Needs InitView to have run, because it uses the ON and OFF buttons. It loads the saved flag
	/// into both fields so that an unchanged choice is not saved.
	/// </summary>
	public void setInfo(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		initAnimaFlag = gameData.m_animationSetting.animationFlag;
		animaFlag = gameData.m_animationSetting.animationFlag;
		
		animeOnBtn.SetActive(true);
		animeOffBtn.SetActive(true);
		
		// A flag of 1 leaves only ON visible; any other value, such as 0 or 2, leaves only OFF
		// visible.
		if(animaFlag == 1){
			animeOffBtn.SetActive(false);
		}else{
			animeOnBtn.SetActive(false);
		}
		
	}

		
	/// <summary>
	/// Either toggle button flips the choice: 1 becomes 0 and any other value becomes 1, then the
	/// visible button is swapped to match; nothing is saved until OnEnd.
	/// </summary>
	public void OnBtn(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		CommonFunc.Instance().debugLog("OnBtn");
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		if(animaFlag == 1){
			animaFlag = 0;
		}else{
			animaFlag = 1;	
		}
		
		animeOnBtn.SetActive(true);
		animeOffBtn.SetActive(true);
		
		if(animaFlag == 1){
			animeOffBtn.SetActive(false);
		}else{
			animeOnBtn.SetActive(false);
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// Saves and restarts only when the choice differs from the one setInfo loaded; otherwise it
	/// only plays the sound and resets the texture.
	/// </summary>
	public void OnEnd(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		if(initAnimaFlag != animaFlag){
			gameData.m_animationSetting.animationFlag = animaFlag;
			
			string appDataPath = Application.persistentDataPath;
			
			System.Xml.Serialization.XmlSerializer serializer =new System.Xml.Serialization.XmlSerializer(typeof(FarmAnimationSetting));
			// With append false, each save overwrites the file with UTF-8 XML of
			// m_animationSetting.
			System.IO.StreamWriter streamWriter =new System.IO.StreamWriter(appDataPath+"/farmAnimationSetting", false, System.Text.Encoding.UTF8);
			serializer.Serialize(streamWriter, gameData.m_animationSetting);
			streamWriter.Close();
			
			// The scene change comes after Close, so the new setting is already on disk when Title
			// loads.
			CommonFunc.Instance().changeScene("Title", true, true);
		}
	}
	
	/// <summary>
	/// Works only while the view exists, since backBtn is created by InitView and destroyed on
	/// hide.
	/// </summary>
	public void ChangeBackBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func){
		backBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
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
	/// Moves by moveY every frame; this is a distance per frame, not scaled by deltaTime.
	/// </summary>
	void Update () {
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime){
			// Rising ends once y passes 0: the object snaps to the origin and moveY is preset to
			// the downward speed that Hide will use.
			case 1:
				if(moveY > 0){
					if(gameObject.transform.position.y > 0){
						gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5f;
						isAnime=false;
					}
				}
				break;
			// Falling ends at or below initPosY: moveY is reset to a positive value, the view is
			// destroyed, and the object returns to the origin so the next SetInitPosition starts
			// from y = 0.
			case -1:
				if(gameObject.transform.position.y <= initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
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
	
	/// <summary>
	/// E.g. starting at initPosY = -950, the first upward step of 100 gives -850, and the slide
	/// continues until y passes 0.
	/// </summary>
	public void Rise(){
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);	
	}

	/// <summary>
	/// Uses the downward speed set when the rise ended, or sets it when the rise is cut short.
	/// </summary>
	public void Hide(){
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
		// Update then moves down until y reaches initPosY, where the view is destroyed.
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// A relative move, so the object lands at initPosY only when it starts from y = 0, where the
	/// end of the last hide left it.
	/// </summary>
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY, 0);
	}

}
