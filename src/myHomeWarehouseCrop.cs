/*
 * Shows a popup for selling a warehouse crop or seed and sends the sale to the server. InitView
 * packs every popup image into one runtime atlas and builds text objects and textured buttons
 * under a single GUI root. setItem fills these with name, description and a unit price adjusted by
 * rank and sale events, and the arrow buttons keep the quantity between 1 and the owned count.
 * Rise slides the popup up from below the screen, Hide slides it down, and Update moves it each
 * frame; at the bottom, setActive(false) destroys the GUI. setItem dereferences objects that
 * InitView creates, so setActive(true) must run before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// ウェアハウスアイテム売却ポップアップ.
/// </summary>
public class myHomeWarehouseCrop : MonoBehaviour {
	public myHomeBase parentBase { get; private set; }
	//GUIオブジェクト
	public GameObject GUI { get; private set; }
	public GameObject yesBtn { get; private set; }	//「はい」ボタン
	public GameObject noBtn { get; private set; }	//「いいえ」ボタン
	public GameObject explainObj { get; private set; }		//説明
	public GameObject explainObj00 { get; private set; }		//説明
	public GameObject imgObj { get; private set; }			//アイテム画像
	public GameObject nameObj { get; private set; }	//アイテム名
	public GameObject saleTitle { get; private set; } //売却価格の文字
	public GameObject saleObj { get; private set; }	//売却価格
	public GameObject explaObj { get; private set; }	//アイテム説明
	public GameObject saleNumObj { get; private set; }	//売却個数
	public GameObject totalPriceObj { get; private set; }	//合計金額
	public GameObject leftBtn { get; private set; }	//左矢印ボタン
	public GameObject rightBtn { get; private set; }	//右矢印ボタン

	//レイアウトに使う
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen width; Init multiplies it in place, so after Init it is a
	/// size and every layout offset in InitView is a fraction of it.
	/// </summary>
	public float popBGWidth = 0.40375f;
	public float popBGHeight = 0.87291f;
	//データ系
	public int itemId;		//アイテムID
	public int itemNum;		//所持数
	public int saleNum;		//売却数
	public int price;		//価格
	public string itemName;	//アイテム名

	/// <summary>
	/// Whether Update should move the popup; it is cleared when the rise or fall completes.
	/// </summary>
	public bool isAnime { get; private set; }	//演出中
	/// <summary>
	/// 1 while rising and -1 while falling; Update switches on it.
	/// </summary>
	public int dirAnime { get; private set; }	//演出の方向
	/// <summary>
	/// Y step that Update applies every frame: positive while rising, negative while falling.
	/// </summary>
	public float moveY { get; private set; }	//演出による移動値（Y）
	/// <summary>
	/// Y offset below the screen that SetInitPosition applies; computed at the end of InitView.
	/// </summary>
	public float initPosY { get; private set; }	//演出による初期座標（Y）
	public float consMoveY;						//演出による移動値（Y）
	public WarehouseKind kind;					//アイテム種別
	public CropRankEnum rank;					//作物ランク

	/// <summary>
	/// The position of each path here is the index used in every target array below, and it is also
	/// the index into rectUVs.
	/// </summary>
	public string[] textureImagePaths;
	public GameObject CurtainDefault3D { get; private set; }	//カーテン
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One atlas rect per entry of textureImagePaths, in the same order, as returned by
	/// PackTextures.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public bool initCreateFlag = true;

	/// <summary>
	/// Instantiate this instance.
	/// </summary>
	public static myHomeWarehouseCrop Instantiate(myHomeBase parent) {
		// Init leaves the new object inactive and without a GUI; the view is built only when
		// setActive(true) calls InitView.
		GameObject obj = new GameObject("myHomeWarehouseCrop");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeWarehouseCrop>();
		obj.GetComponent<myHomeWarehouseCrop>().Init(parent);
		return obj.GetComponent<myHomeWarehouseCrop>();
	}

	/// <summary>
	/// Init the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void Init(myHomeBase parent) {
		parentBase = parent;
		// Base per-frame step for Rise; Hide and Update scale it by the GUI height for the
		// downward and reset steps.
		consMoveY = 100;
		
		// 横、縦のサイズ変更
		popBGWidth = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
		
		//布団背景
		popBGs = new List<GameObject>();
		AppGameData gameData = AppFunc.Instance().getGameData();

		// Starts hidden with no GUI objects; setActive(true) builds them.
		this.gameObject.SetActive(false);
	}

	//=============================================================================================
	//	func
	//=============================================================================================

	public void OnDestroy() {
		// Releases the atlas and materials created at run time, then setActive(false) destroys the
		// GUI tree and shows the short menu again.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void setActive(bool isActive) {
		this.gameObject.SetActive(isActive);
		if(!isActive) {
			// Teardown destroys everything InitView created, so each activation rebuilds the atlas
			// and objects from scratch.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			// 登録解除
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else {
			// InitView allocates a new GUI tree and atlas on every call; the matching
			// setActive(false) is what destroys them.
			InitView();
			// Runs after packing, once InitView has cleared its references to the source textures,
			// so those loaded textures can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			// すでに出ていたら隠す
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}
	
	/// <summary>
	/// Inits the view.
	/// </summary>
	public void InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// デリゲート登録
		var delegateBasic = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		var delegateObj = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();		//ボタン用
		
		Vector3 pos = new Vector3(0, 0, 0);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		//布団背景
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		initCreateFlag = false;
		
		// Index map: 0 null, 1 curtain, 2 item image, 3–4 yes, 5–6 no, 7–10 arrows, 11–12 the
		// centred button used for unsellable items. Each button uses a pair: texture 0 is normal
		// and texture 1 is pressed. Entries 7/8 and 9/10 repeat a path, so the arrows look the
		// same when pressed.
		textureImagePaths = new string[] {
			"Image/null",//0
			"Image/black_alpha",//1

			"Image/GUI/Item/item_s",//2
			
			"Image/GUI/Button/button_022_0",//3
			"Image/GUI/Button/button_022_1",//4
			"Image/GUI/Button/button_023_0",//5
			"Image/GUI/Button/button_023_1",//6
			"Image/GUI/Button/button_141_0",//7
			"Image/GUI/Button/button_141_0",//8
			"Image/GUI/Button/button_142_0",//9
			"Image/GUI/Button/button_142_0",//10
			"Image/GUI/Button/button_118_0",//11
			"Image/GUI/Button/button_118_1",//12
		};
		
		//テクスチャ配列作成
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		//マージ用テクスチャ
		texMain = new Texture2D (0,0);
		
		//テクスチャを合成し、UV配列を返す
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		//マテリアルへ設定
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);
		
		//パックした時点でいらなくなるので解放する
		for(int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		GC.Collect();

		
		//布団背景
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds a nine-slice window of popBGWidth × popBGHeight into popBGs under parentPopBG; it
		// is the visual frame that the layout fractions refer to.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_002_0"], textureData.popTexture["window_002_0"], popBGWidth, popBGHeight, 0, 1f, popBGs, textureData.popRcUvs["window_002_0"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, delegateObj);
		// Every later element is placed relative to this position, so it must be set before them.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5));
		Rect[] rectBGUVs;
		int[] target;
		rectBGUVs = new Rect[1];
		target = new int[] {0};     //0:null
		// Selects the atlas rects for the indices in target, here only the null image.
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		
		//形式にそって配置情報作成
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5.0f), rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the material on nullpopBG's renderer. Later elements share
		// it, and it is the one that teardown destroys.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// Kept hidden; it exists to supply the shared material.
		nullpopBG.SetActive(false);
		
		rectBGUVs = new Rect[1];
		target = new int[] {1};     //1:black_alpha
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		
		//形式にそって配置情報作成
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0f), rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		// Puts the curtain a hair further along z than the popup background.
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		// Scales the curtain to cover the whole screen behind the popup.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();	//画面を覆う大きさとする
		CurtainDefault3D.SetActive(false);
		
		// *** new ***
		int fontSizeTmp = 46;
		pos = new Vector3(0.0f, 0.0f, 0f);
		string txtTmp = "アイテム名";
		// Created with a null material; its material is captured next and passed to every later
		// text so they all share it.
		nameObj = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSizeTmp, Color.black, delegateBasic, null);
		nameObj.transform.position = parentPopBG.transform.position;
		nameObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float xTmp = popBGWidth * 0.5f;
		float yTmp = popBGHeight * 0.95f;
		nameObj.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		// Layer 2 is Unity's Ignore Raycast layer. Texts and the image are put on it, while the
		// buttons stay on their default layer.
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		rectBGUVs = new Rect[1];
		target = new int[] {2};				//アイテムイメージ
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		
		//形式にそって配置情報作成
		imgObj = GUI3DTextureBase.Instantiate(0, pos, rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		imgObj.transform.position = parentPopBG.transform.position;
		imgObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.25f;
		yTmp = popBGHeight * 0.72f;
		imgObj.transform.Translate(xTmp, yTmp, 0);
		imgObj.layer = 2;
		imgObj.transform.parent = GUI.transform;
		
		fontSizeTmp = 42;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = "売却価格";
		saleTitle = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		saleTitle.transform.position = parentPopBG.transform.position;
		saleTitle.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.45f;
		yTmp = popBGHeight * 0.88f;
		saleTitle.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		saleTitle.layer = 2;
		saleTitle.transform.parent = GUI.transform;
		
		fontSizeTmp = 42;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = string.Empty;
		saleObj = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		saleObj.transform.position = parentPopBG.transform.position;
		saleObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.65f;
		yTmp = popBGHeight * 0.83f;
		saleObj.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		saleObj.layer = 2;
		saleObj.transform.parent = GUI.transform;
		
		fontSizeTmp = 42;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps the placeholder to 45% of the popup width at size 42. setItem wraps the real
		// description with the same size and width, so change both together.
		txtTmp = CommonFunc.Instance().setAutomaticCarrierReturn3D(txtTmp, fontSizeTmp, (int)(popBGWidth * 0.45f));
		explaObj = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.45f;
		yTmp = popBGHeight * 0.77f;
		explaObj.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		explaObj.layer = 2;
		explaObj.transform.parent = GUI.transform;
		
		fontSizeTmp = 40;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = "売却個数を設定してください";
		// This prompt is replaced by a red message in setItem when the crop cannot be sold.
		explainObj00 = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		explainObj00.transform.position = parentPopBG.transform.position;
		explainObj00.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.5f;
		yTmp = popBGHeight * 0.55f;
		explainObj00.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		explainObj00.layer = 2;
		explainObj00.transform.parent = GUI.transform;
		
		fontSizeTmp = 40;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = string.Empty;
		saleNumObj = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		saleNumObj.transform.position = parentPopBG.transform.position;
		saleNumObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.5f;
		yTmp = popBGHeight * 0.45f;
		saleNumObj.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		saleNumObj.layer = 2;
		saleNumObj.transform.parent = GUI.transform;
		
		//********* 画像ボタン名作成
		// デリゲート作成
		delegateObj.onDown = OnBtnDown;
		delegateObj.onUp = OnBtnUp;
		delegateObj.onExit = OnBtnExit;
		delegateObj.onUpAsButton = OnArrow;
		
		rectBGUVs = new Rect[2];
		target = new int[] {7, 8};			//個数変更矢印
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		// OnArrow decrements for id 0 and increments for id 1, so the left arrow is created with 0
		// and the right arrow with 1.
		leftBtn = GUI3DTextureBase.Instantiate(0, pos, rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		// The arrows sit on the quantity row, 30% of the popup width to either side of its centre.
		leftBtn.transform.position = saleNumObj.transform.position;
		xTmp = -popBGWidth * 0.3f;
		yTmp = 0;
		leftBtn.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		leftBtn.transform.parent = GUI.transform;

		rectBGUVs = new Rect[2];
		target = new int[] {9, 10};
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		// Unlike the other elements, the arrows are placed relative to saleNumObj rather than the
		// background, so saleNumObj must be positioned first.
		rightBtn = GUI3DTextureBase.Instantiate(1, pos, rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		rightBtn.transform.position = saleNumObj.transform.position;
		xTmp = popBGWidth * 0.3f;
		yTmp = 0;
		rightBtn.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		rightBtn.transform.parent = GUI.transform;

		delegateObj.onDown = null;
		delegateObj.onUp = null;
		delegateObj.onExit = null;
		delegateObj.onUpAsButton = null;
		//********* 画像ボタン名作成

		fontSizeTmp = 42;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = string.Empty;
		totalPriceObj = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		totalPriceObj.transform.position = parentPopBG.transform.position;
		totalPriceObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.5f;
		yTmp = popBGHeight * 0.35f;
		totalPriceObj.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		totalPriceObj.layer = 2;
		totalPriceObj.transform.parent = GUI.transform;
				
		fontSizeTmp = 42;
		pos = new Vector3(0.0f, 0.0f, 0f);
		txtTmp = "で売りますか？";
		explainObj = GUI3DTextBase.Instantiate(0, txtTmp, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSizeTmp, Color.black, delegateBasic, baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.5f;
		yTmp = popBGHeight * 0.3f;
		explainObj.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		
		//はい・いいえボタン作成
		// デリゲート作成
		delegateObj.onDown = OnBtnDown;
		delegateObj.onUp = OnBtnUp;
		delegateObj.onExit = OnBtnExit;
		// Both yes and no buttons share the press-texture handlers; only onUpAsButton differs
		// (OnNo here, OnYes below).
		delegateObj.onUpAsButton = OnNo;
		
		rectBGUVs = new Rect[2];
		target = new int[] {5, 6};			//いいえボタン
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		noBtn = GUI3DTextureBase.Instantiate(0, pos, rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.25f;
		yTmp = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		noBtn.transform.parent = GUI.transform;
		
		delegateObj.onUpAsButton = OnYes;
		rectBGUVs = new Rect[2];
		target = new int[] {3, 4};			//はいボタン
		rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
		yesBtn = GUI3DTextureBase.Instantiate(0, pos, rectBGUVs, textureImagePaths[target[0]], baseMaterial, gameData.m_ScaleGUI, delegateObj);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		xTmp = popBGWidth * 0.75f;
		yTmp = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(xTmp, yTmp, 0f));
		yesBtn.transform.parent = GUI.transform;
		
		delegateObj.onDown = null;
		delegateObj.onUp = null;
		delegateObj.onExit = null;
		// *** new ***

		initPosY = -(popBGHeight + gameData.m_screen_height)/ 2;
		
	}
	
	/// <summary>
	/// Raises the yes event.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnYes (GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		// インジケータ開始
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("OnYes");
		
		System.Collections.Hashtable param = new System.Collections.Hashtable();
		int kindTmp = 0;

		// 種別設定
		switch(rank) {
		case CropRankEnum.Seed:
			kindTmp = (int)WarehouseKind.Crop;
			break;
		case CropRankEnum.B:
			kindTmp = kindTmp = (int)ItemKind.CropB;
			break;
		case CropRankEnum.A:
			kindTmp = kindTmp = (int)ItemKind.CropA;
			break;
		case CropRankEnum.S:
			kindTmp = kindTmp = (int)ItemKind.CropS;
			break;
		default:
			break;
		}

		param.Add("kind", kindTmp.ToString());
		param.Add("id", itemId.ToString());
		param.Add("num", saleNum.ToString());
		
		// Kind, id and quantity go as strings. The reply is handled asynchronously by
		// getRequestPresentItem.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.sell_item", param, getRequestPresentItem, false);
	}
	
	/// <summary>
	/// Raises the no event.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public void OnNo (GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		//フェードアウト開始
		Hide();
	}
	
	/// <summary>
	/// Sets the item.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="num">Number.</param>
	public void setItem(int id, WarehouseKind kind, int num, CropRankEnum rnk = CropRankEnum.Seed) {
		string strTemp = string.Empty;
		itemId = id;
		itemNum = num;
		// The quantity starts at the full owned count, so the right arrow starts hidden and the
		// left arrow shows when more than one is owned.
		saleNum = num;
		this.kind = kind;
		rank = rnk;
		price = 0;

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// 作物情報取得
		AppCrop tmpCrop = gameData.getCropData(id);

		// アイテム画像
		imgObj.GetComponent<GUI3DTextureBase>().setDlCropTexture(id, TextureSizeKind.S, rnk);	//ダウンロード
		
		strTemp = string.Empty;
		// ランク表示追加
		switch(rank) {
		case CropRankEnum.Seed:
			strTemp = tmpCrop.name + "のタネ";
			break;
		case CropRankEnum.B:
			strTemp = tmpCrop.name + " B";
			break;
		case CropRankEnum.A:
			strTemp = tmpCrop.name + " A";
			break;
		case CropRankEnum.S:
			strTemp = tmpCrop.name + " S";
			break;
		default:
			break;
		}
	
		CommonFunc.Instance().debugLog(rank);
		
		itemName = strTemp;
		nameObj.GetComponent<GUI3DTextBase> ().ChangeText(strTemp);
		
		strTemp = "説明 " + tmpCrop.explanation;
		strTemp = CommonFunc.Instance().setAutomaticCarrierReturn3D(strTemp, 42, (int)(popBGWidth * 0.45f));
		explaObj.GetComponent<GUI3DTextBase> ().ChangeText(strTemp);
		
		// Unit price is the crop value times the rank multiplier, truncated by the int cast.
		// Example: a value of 100 with a multiplier of 1.5 gives 150.
		price = tmpCrop.value;

		switch(rank) {
		case CropRankEnum.Seed:
			price = (int)(price * AppDefine.CROP_RANK_SEED);
			break;
		case CropRankEnum.B:
			price = (int)(price * AppDefine.CROP_RANK_B);
			break;
		case CropRankEnum.A:
			price = (int)(price * AppDefine.CROP_RANK_A);
			break;
		case CropRankEnum.S:
			price = (int)(price * AppDefine.CROP_RANK_S);
			break;
		default:
			break;
		}

		// Sale-event rate in percent, defaulting to 100 (unchanged). If the event returns 150,
		// then 150 × 150 / 100 = 225. Multiplying before dividing keeps the integer truncation to
		// one step.
		int rateTemp = 100;
		//ここでイベント作物チェック
		if(gameData.getEventActive(EventKind.CropSale)) {
			int eventIdTemp = gameData.getEventInfo(EventKind.CropSale).id;
			if(eventIdTemp != -1) {
				rateTemp = gameData.getEventCropInfoParam0(eventIdTemp, tmpCrop.id, rateTemp);	//レートのみ
			}
		}
		price = price * rateTemp / 100;

		
		//ここでイベント作物チェック
		bool bTemp = false;
		// The rank-harvest event result is only logged; it does not affect the price.
		if(gameData.getEventActive(EventKind.RankHarvest)) {
			int eventIdTemp = gameData.getEventInfo(EventKind.RankHarvest).id;
			if(eventIdTemp != -1) {
				bTemp = gameData.getEventCropInfoActive(eventIdTemp, tmpCrop.id);
			}
		}
		
		//デバッグ画面表示
		CommonFunc.Instance().debugLog(bTemp);
		
		strTemp = string.Empty + price.ToString() + "マリー";
		saleObj.GetComponent<GUI3DTextBase> ().ChangeText(strTemp);
		
		strTemp = price.ToString() + "マリー × " + saleNum.ToString();
		saleNumObj.GetComponent<GUI3DTextBase>().ChangeText(strTemp);
		
		strTemp = "合計 " + (price * saleNum).ToString() + "マリー";
		totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText(strTemp);
		
		// Arrow visibility rule, repeated in OnArrow and to be kept in step: left only when more
		// than one is owned and saleNum > 1, right only when saleNum < itemNum.
		if(itemNum > 1) {
			if(saleNum <= 1) {
				leftBtn.SetActive(false);
			} else {
				leftBtn.SetActive(true);
			}
		} else {
			leftBtn.SetActive(false);
		}
		if(itemNum > 1) {
			if(itemNum - saleNum <= 0) {
				rightBtn.SetActive(false);
			} else {
				rightBtn.SetActive(true);
			}
		} else {
			rightBtn.SetActive(false);
		}
		
		//ウエディング作物はここで表示属性変更20130305
		bool bSale = false;
		// unsalable 1 blocks every sale. unsalable 2 blocks only when the user's coupleIdx is not
		// -1, which matches the married-user message.
		if(tmpCrop.unsalable == 1) {
			bSale = true;
			strTemp = "このアイテムは売る事ができません";
			explainObj00.GetComponent<GUI3DTextBase> ().ChangeText(strTemp);
			explainObj00.GetComponent<GUI3DTextBase> ().ChangeColor(Color.red);
		} else if(tmpCrop.unsalable == 2 && userData.m_user.coupleIdx != -1) {
			bSale = true;
			strTemp = "既婚時は売る事ができません";
			explainObj00.GetComponent<GUI3DTextBase> ().ChangeText(strTemp);
			explainObj00.GetComponent<GUI3DTextBase> ().ChangeColor(Color.red);
		}

		// Hides the quantity controls, total, question and yes button. It also swaps the no button
		// to textures 11/12 and centres it. Nothing in setItem reactivates these, so a fresh view
		// from setActive(false) then setActive(true) is needed to restore them.
		if(bSale) {
			saleNumObj.SetActive(false);
			leftBtn.SetActive(false);
			rightBtn.SetActive(false);
			totalPriceObj.SetActive(false);
			explainObj.SetActive(false);
			yesBtn.SetActive(false);
			
			Rect[] rectBGUVs = new Rect[2];
			int[] target = new int[2];
			target = new int[] {11, 12};
			rectBGUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, target);
			noBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectBGUVs);
			noBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			
			//中央作成
			noBtn.transform.position = new Vector3 (parentPopBG.transform.position.x - popBGWidth / 2, parentPopBG.transform.position.y - popBGHeight / 2, noBtn.transform.position.z);
			noBtn.transform.Translate (popBGWidth * 0.5f, popBGHeight * 0.15f, 0f);
		}
	}
	
	/// <summary>
	/// Changes the quantity from the arrow taps, clamps it to 1..itemNum, then refreshes arrow
	/// visibility and the price texts.
	/// </summary>
	public void OnArrow (GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		
		//================================================================
		string strTemp;
		//================================================================
		int id = gui.id;
		
		//個数変更
		switch(id) {
		case 0:
			saleNum--;
			// Clamp example: with itemNum 5 and saleNum 5, a right tap gives 6, which clamps back
			// to 5; a left tap at 1 stays 1.
			if(saleNum < 1) {
				saleNum = 1;
			}
			break;
		case 1:
			saleNum++;
			if(saleNum > itemNum) {
				saleNum = itemNum;
			}
			break;
		default:
			break;
		}
		
		if(itemNum > 1) {
			if(saleNum <= 1) {
				leftBtn.SetActive(false);
			} else {
				leftBtn.SetActive(true);
			}
		} else {
			leftBtn.SetActive(false);
		}
		
		if(itemNum > 1) {
			if(itemNum - saleNum <= 0) {
				rightBtn.SetActive(false);
			} else {
				rightBtn.SetActive(true);
			}
		} else {
			rightBtn.SetActive(false);
		}
		
		strTemp = price.ToString() + "マリー × " + saleNum.ToString();
		saleNumObj.GetComponent<GUI3DTextBase>().ChangeText(strTemp);
		
		// The total is the integer product: a unit price of 225 with 3 items shows 675.
		strTemp = "合計 " + (price * saleNum).ToString() + "マリー";
		totalPriceObj.GetComponent<GUI3DTextBase>().ChangeText(strTemp);
	}

	public void OnBtnDown (GUI3DTextureBase gui) {
		// Texture 1 of a button's pair is its pressed look; release or leaving the button restores
		// texture 0.
		gui.ChangeTexture(1);
	}
	public void OnBtnUp (GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	public void OnBtnExit (GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	
	#region public
	public void Rise()
	{
		// Shows the curtain, then moves the popup below the screen and starts it rising at
		// consMoveY per frame.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	public void Hide()
	{
		// If the popup is still rising (moveY > 0), the step becomes a large negative one.
		// Otherwise it keeps the negative step that Update stored when the rise finished.
		dirAnime = - 1;
		isAnime = true;
		if(moveY > 0f) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
	}
	public void SetInitPosition()
	{
		// A relative Translate, so it assumes the popup is at the origin; Update resets the
		// position to the origin at the end of each slide.
		this.gameObject.transform.Translate(0f, initPosY, 0f);
	}
	#endregion
	
	#region private
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(isAnime) {
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The step is per frame, not scaled by frame time, so the slide speed follows the
			// frame rate.
			this.gameObject.transform.Translate(0f, moveY, 0f);
			switch (dirAnime) {
			case 1:	//上に移動
				if (moveY > 0f) {
					// Once the popup passes y = 0, it snaps to the origin and stores the downward
					// step that a later Hide will use.
					if(this.gameObject.transform.position.y > 0) {
						this.gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5f;

						isAnime = false;
					}
				}
				break;
			case -1:	//下に移動
				// Once the popup reaches initPosY, it stops, clears the indicator and hides the
				// curtain. It also destroys the GUI through setActive(false) and returns to the
				// origin so the next SetInitPosition starts from there.
				if (this.gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			default:
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Gets the request present item.
	/// </summary>
	/// <param name="result">Result.</param>
	public void getRequestPresentItem(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestChatMenuBuy");
		// When the request state check fails, it returns without touching the popup.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// A response code of 0 means the sale succeeded; any other value goes to the error window
		// below.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestChatMenuBuy ok");
			System.Collections.IDictionary dic = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);

			//ポップアップ出しても大丈夫です
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			SingletonAudio<SoundPlayer>.instance.playSE("sale");

			//売却完了
			Hide();
			parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;

			int sumTmp = 0;
			// "sum" is optional; if it is missing or null, the message shows 0. int.Parse throws
			// if the value is not an integer.
			if (dic.Contains("sum")){
				if(dic["sum"] != null) {
					sumTmp =  int.Parse(dic["sum"].ToString());
				}
			}

			string strTemp = itemName + "を" + saleNum.ToString() + "個、売却し" + sumTmp.ToString() + "マリーになりました";
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(strTemp);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			// Raises the result message at the yes button's depth; yesBtn still exists because the
			// GUI is destroyed only after the slide ends.
			AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);


		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			// デリゲート登録
			var deWarning = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string strTemp = string.Empty;
			//ここでエラー分岐
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 1://売却不可アイテム
				strTemp = "これは売れないアイテムです";
				break;
			case 2://アイテム無し
				strTemp = "アイテムを所持していません";
				break;
			default: //エラー
				strTemp = "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(strTemp);
			// Closing the error window also slides the popup away and returns the warehouse to its
			// item-selection scene.
			deWarning.onUpAsButton = (GUI3DTextureBase g) =>
			{
				// ここに閉じたときの入力情報
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(deWarning);
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
}
