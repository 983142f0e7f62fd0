/*
 * Shows a slide-in pop-up inside the shop that asks, over a full-screen curtain, whether a
 * guardian allowed the purchase of diamonds. Instantiate parents it to a ShopBase, and Init scales
 * the frame to the screen and leaves the object inactive. setActive(true) builds the view through
 * InitView and turns the shop's short menu off, while setActive(false) destroys the view and turns
 * the menu back on. Rise shows the curtain and starts the upward slide that Update performs. The
 * yes button sets shopGold.ageOnceFlag and slides the pop-up away with Hide; the no button closes
 * it at once and returns the shop to its main screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ショップ年齢確認
/// </summary>
public class ShopMinorConfirm : MonoBehaviour {
	public GameObject GUI{get; private set;}
	/// <summary>
	/// Set by Init; setActive, OnYes and OnNo reach the short menu, shopGold and shopMain through
	/// it, so Init must run before any of them.
	/// </summary>
	public ShopBase parentBase{get; private set;}	
	
	public GameObject nullpopBG;
	public List<GameObject> popBGs;			// ポップアップ枠オブジェクト(9枠*２(枠＋影)
	public GameObject parentPopBG;			// ポップアップオブジェクト管理用オブジェクト
	public Material matPopBG;			// ポップアップシーン共通マテリアル
	/// <summary>
	/// Like the width, Init multiplies this by the screen height once; every vertical offset in
	/// InitView is a fraction of the result.
	/// </summary>
	public float popBGWidth = 0.47535f;			// ポップアップベース枠の横幅
	public float popBGHeight = 0.87291f;			// ポップアップベース枠の縦幅

	public bool initCreateFlag = true;

	public GameObject yesBtn{get; private set;}
	public GameObject noBtn{get; private set;}
	public GameObject titleText{get; private set;}
	public GameObject explainText0{get; private set;}
	public GameObject explainText1{get; private set;}
	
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
	
	/// <summary>
	/// Full-screen curtain behind the frame; Rise turns it on and the end of the downward slide
	/// turns it off.
	/// </summary>
	public GameObject CurtainDefault3D{get; private set;}
	
	/// <summary>
	/// Parents the new object to the shop before Init, so it moves and is destroyed together with
	/// the shop.
	/// </summary>
	public static ShopMinorConfirm Instantiate(ShopBase parent){
		GameObject go = new GameObject("ShopMinorConfirm");
		go.transform.parent = parent.transform;
		go.AddComponent<ShopMinorConfirm>();
		
		go.GetComponent<ShopMinorConfirm>().Init(parent);
		
		return go.GetComponent<ShopMinorConfirm>();
	}
	
	public void Init(ShopBase parent){
		parentBase = parent;
		consMoveY = 100f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();
		// factor96-line454までは表示時に行うようにAppManagerよりsetActiveにより処理に移行


		gameObject.SetActive(false);
	}
	
	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Each show rebuilds the whole view and each hide destroys it along with the curtain, so the
	/// properties hold live objects only while the pop-up is shown.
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
			
			parentBase.shortMenu.shortMenuActive(true,false);// factor96-line16からのメニュー処理
		}else{
			InitView();
			
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			// The short menu stays off while the pop-up is up and is turned back on in the hide
			// branch above.
			parentBase.shortMenu.shortMenuActive(false,false);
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

		// The imageNums below index this array: 0 for the hidden plane, 1 for the curtain, 2 and 3
		// for yes, 4 and 5 for no.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i = 0; i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D(0, 0);
		
		// Packs every image into texMain; rectUVs follows the order of textureImagePaths.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// Drops the references to the loaded originals so that the later UnloadUnusedAssets in
		// setActive can free them.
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
				0,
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
			parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));
		}
		Rect[] rects = new Rect[1];
		int[] imageNums = new int[1];

		/**黒幕（切替用のみ）**/
		{
			// imageNums still holds its default 0, so the hidden plane uses the first packed
			// image.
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
			baseMaterial = (nullpopBG.GetComponentInChildren<MeshRenderer>()).sharedMaterial;

			nullpopBG.SetActive(false);
		}


		/**黒幕初期**/
		{
			rects = new Rect[1];
			imageNums = new int[]{1};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			CurtainDefault3D = GUI3DTextureBase.Instantiate(
				 0,
				new Vector3(0f, 0f, 0f),
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			// Gives the curtain a z just past the frame's, so it sits behind the pop-up.
			CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z+0.00001f); 
			// getScreenCurtain supplies the scale that stretches the plane over the screen.
			CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

			CurtainDefault3D.SetActive(false);
		}


		/*** タイトル ***/
		{
			position3D = new Vector3(0f, 0f, 0f);
			string title = "―未成年の方へ―";
			titleText = GUI3DTextBase.Instantiate(
				0,
				title,
				position3D,
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				60,
				Color.black,
				onMouseFunc3D
			);
			titleText.transform.position = parentPopBG.transform.position;
			titleText.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.9f;
			titleText.transform.Translate(new Vector3(x, y, -0.0001f));		
			// The text objects go on layer 2, Unity's built-in Ignore Raycast layer; the buttons
			// keep the default layer.
			titleText.layer = 2;
			titleText.transform.parent = GUI.transform;
			baseTextMaterial = (titleText.GetComponentInChildren<MeshRenderer>()).sharedMaterial;
		}

		/**文章①**/
		{
			int fontSize = 54;
			position3D = new Vector3(0f, 0f, 0f);
			string exp = "ダイヤの購入には\nお金がかかります\n必ず保護者の許可をもらってから\n購入してください";
			// Wraps the text to 90% of the frame width, truncated to an int: a width of 475.35
			// gives 427.
			exp = CommonFunc.Instance().setAutomaticCarrierReturn3D(exp, fontSize, (int)(popBGWidth*0.9f));
			explainText0 = GUI3DTextBase.Instantiate(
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
			explainText0.transform.position = parentPopBG.transform.position;
			explainText0.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.75f;
			explainText0.transform.Translate(new Vector3(x, y, -0.0001f));
			explainText0.layer = 2;
			explainText0.transform.parent = GUI.transform;
		}

		/**文章②**/
		{
			int fontSize = 54;
			position3D = new Vector3(0f,0f,0f);
			string exp = "保護者に許可をもらいましたか？";

			exp = CommonFunc.Instance().setAutomaticCarrierReturn3D(exp, fontSize, (int)(popBGWidth*0.9f));
			explainText1 = GUI3DTextBase.Instantiate(
				0,
				exp,
				position3D,
				TextAnchor.UpperCenter,
				TextAlignment.Left,
				fontSize,
				Color.black,
				onMouseFunc3D,
				baseTextMaterial
			);
			explainText1.transform.position = parentPopBG.transform.position;
			explainText1.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
			float x = popBGWidth*0.5f;
			float y = popBGHeight*0.35f;
			explainText1.transform.Translate(new Vector3(x, y, -0.0001f));
			explainText1.layer = 2;
			explainText1.transform.parent = GUI.transform;
		}
		
		onMouseFunc3DBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		onMouseFunc3DBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		onMouseFunc3DBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		// onUpAsButton is OnYes while the yes button is created and OnNo while the no button is
		// created.
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);
		
		/*** はいボタン ***/
		{
			rects = new Rect[2];
			imageNums = new int[] { 2, 3};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			yesBtn = GUI3DTextureBase.Instantiate(
				0,
				position3D,
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			// Yes goes on the right quarter line (0.75 of the width) and no on the left (0.25),
			// both at 0.15 of the frame height.
			yesBtn.transform.position = parentPopBG.transform.position;
			yesBtn.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
			float x = popBGWidth*0.75f;
			float y = popBGHeight*0.15f;
			yesBtn.transform.Translate(new Vector3(x, y, -0.0001f));	
			yesBtn.transform.parent = GUI.transform;
		}
		
		onMouseFunc3DBtn.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);
		
		/*** 戻るボタン ***/
		{
			rects = new Rect[2];
			imageNums = new int[] { 4, 5};
			rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);

			noBtn = GUI3DTextureBase.Instantiate(
				0,
				position3D,
				rects,
				textureImagePaths[imageNums[0]],
				baseMaterial,
				gameData.m_ScaleGUI,
				onMouseFunc3DBtn
			);
			noBtn.transform.position = parentPopBG.transform.position;
			noBtn.transform.Translate(new Vector3(-popBGWidth/2f, -popBGHeight/2f, -0.0001f));
			float x = popBGWidth*0.25f;
			float y = popBGHeight*0.15f;
			noBtn.transform.Translate(new Vector3(x, y, -0.0001f));	
			noBtn.transform.parent = GUI.transform;
		}

		onMouseFunc3DBtn.onDown = null;
		onMouseFunc3DBtn.onUp = null;
		onMouseFunc3DBtn.onExit = null;
		onMouseFunc3DBtn.onUpAsButton = null;
		
		// E.g. a scaled frame height of 900 on a screen height of 1000 gives -950, which places
		// the frame fully below the screen.
		initPosY = -(popBGHeight+gameData.m_screen_height)/2f;
		
		
	}	
	
	/// <summary>
	/// Records that the question was answered and slides away; the view is destroyed only once
	/// Update sees the slide end.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		parentBase.shopGold.ageOnceFlag = true;
		
		gui.ChangeTexture(0);
		
		Hide();
		
		CommonFunc.Instance().debugLog("OnYes");
	}
	
	/// <summary>
	/// Closes without sliding: it destroys the view and restores the short menu, closes shopGold,
	/// resets the shop kind and tab, then shows shopMain in its UpdateMsk state.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog("OnNo");
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		setActive(false);
		parentBase.shopGold.setActive(false);// factor116-line119から追加
		gameData.setShopKind(ShopKind.None);
		gameData.setShopTabKind(ShopTabKind.New);
		parentBase.shopMain.setActive(true);
		parentBase.shopMain.scene = ShopMain.Scene.UpdateMsk;// factor116-line125から追加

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
	/// Moves by moveY every frame, a distance per frame with no deltaTime; rising ends once y
	/// passes 0, with the object snapped to the origin and the downward speed preset.
	/// </summary>
	void Update () {
		if(isAnime){
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime){
			case 1:
				if(moveY > 0){
					if(gameObject.transform.position.y > 0){
						gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
			case -1:
				// Falling ends at or below initPosY: the curtain is hidden, the view is destroyed,
				// and the object returns to the origin so the next SetInitPosition starts from y =
				// 0.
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
	/// The curtain is shown before the slide starts, so the screen behind is covered for the whole
	/// rise.
	/// </summary>
	public void Rise(){
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);	
	}

	/// <summary>
	/// A hide during the rise turns moveY downward first, so the pop-up always slides down.
	/// </summary>
	public void Hide(){
		dirAnime = -1;
		isAnime = true;
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
	}

	/// <summary>
	/// A relative move, so the object lands at initPosY only when it starts from y = 0.
	/// </summary>
	public void SetInitPosition(){
		gameObject.transform.Translate(0, initPosY, 0);
	}

}
