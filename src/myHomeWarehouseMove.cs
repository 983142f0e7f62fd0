/*
 * Shows a popup that asks whether to receive one present from the warehouse present list, slides
 * it up from below the screen, and sends the receive request when the player confirms. Instantiate
 * creates the component, and Init sizes the window and leaves it inactive. setActive(true) builds
 * every GUI object through InitView, setItem then fills them from one entry of the user's gift
 * list, and Rise starts the slide-in. Update moves the object by moveY each frame in the direction
 * held in dirAnime, Hide turns it downward, and when the slide-out reaches initPosY,
 * setActive(false) destroys the GUI and its atlas. OnYes calls the server, and getRequestMoveItem
 * refreshes the warehouse paging fields and opens a message, error or reply window from the
 * response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;
using System.Linq;

public class myHomeWarehouseMove : MonoBehaviour {

	public myHomeBase parentBase {get; private set;}
	public GameObject GUI {get; private set;}
	public GameObject nullpopBG;
	public List<GameObject> popBGs;			//!< window画像
	public GameObject parentPopBG;
	public Material matPopBG;

	public GameObject yesBtn {get; private set;}
	public GameObject noBtn {get; private set;}
	public GameObject explainObj {get; private set;}
	public GameObject explainObj00 {get; private set;}
	public GameObject imgObj {get; private set;}
	public GameObject nameObj {get; private set;}
	public GameObject saleObj {get; private set;}
	public GameObject explaObj {get; private set;}
	public GameObject saleNumObj {get; private set;}
	public GameObject totalPriceObj {get; private set;}
	public GameObject imgObjEffHav {get; private set;}
	public GameObject imgObjEffHp {get; private set;}

	/// <summary>
	/// Starts as a fraction of the screen and becomes a size in Init; for example 0.40375 on a 1920
	/// wide m_screenRect gives 775.2.
	/// </summary>
	public float popBGWidth = 0.403750f;		//!< POPの横幅
	public float popBGHeight = 0.87291f;		//!< POPの高さ
	public bool initCreateFlag = true;

	/// <summary>
	/// Server-side index of the shown gift, copied from m_gift by setItem and sent as "idx" by
	/// OnYes.
	/// </summary>
	public int giftIdx;
	public int itemId;
	public ItemKind category;
	public CropRankEnum rank;
	public int itemNum;
	public int saleNum;
	public int price;
	public string itemName;
	/// <summary>
	/// While true, Update moves the popup by moveY every frame; it is cleared when a slide reaches
	/// its end.
	/// </summary>
	public bool isAnime {get; private set;}
	/// <summary>
	/// 1 while sliding in and -1 while sliding out; Update checks an end condition only for these
	/// two values.
	/// </summary>
	public int dirAnime {get; private set;}
	/// <summary>
	/// Per-frame vertical step, not scaled by frame time; positive values raise the popup and
	/// negative values lower it.
	/// </summary>
	public float moveY {get; private set;}
	/// <summary>
	/// Set to 100 by Init; Rise uses it directly, while the downward step is this value times five
	/// times the GUI rect height.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Offset below the centre where a slide starts and ends, set at the end of InitView.
	/// </summary>
	public float initPosY {get; private set;}

	// 共通
	public string[] textureImagePaths;
	/// <summary>
	/// Index i matches entry i of textureImagePaths; entries hold the loaded textures only until
	/// they are packed into texMain.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One atlas rectangle per texture path, in the same order, as returned by PackTextures;
	/// widgets pick their frames by index into this array.
	/// </summary>
	public Rect[]  rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	/// <summary>
	/// A value of -1 means no reply window is opened after a successful receive.
	/// </summary>
	public int ouid;
	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// Creates a child GameObject under the parent's transform, adds this component and runs Init,
	/// so the returned popup starts inactive with no GUI yet.
	/// </summary>
	public static myHomeWarehouseMove Instantiate( myHomeBase parent) {
		GameObject o = new GameObject("myHomeWarehouseMove");
		o.transform.parent = parent.transform;
		o.AddComponent<myHomeWarehouseMove>();
		o.GetComponent<myHomeWarehouseMove>().Init(parent);
		return o.GetComponent<myHomeWarehouseMove>();
	}

	public void Init(myHomeBase parent) {
		parentBase = parent;

		consMoveY = 100.0f;

		// POPサイズ指定
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		// The fractions are multiplied in place, so these fields hold screen-scale sizes after the
		// single Init call made by Instantiate.
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		AppGameData gameData_ = AppFunc.Instance().getGameData();
		// The popup stays hidden and has no widgets until setActive(true) runs InitView.
		gameObject.SetActive(false);
	}

	public void OnDestroy ()
	{
		// Frees the atlas and materials, then setActive(false) destroys the rest of the GUI and
		// shows the short menu again.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive (false);
	}

	/// <summary>
	/// True rebuilds the whole GUI and atlas through InitView and false destroys them, so each show
	/// after a hide starts from newly created objects.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);
		if(isActive == false) {
			// メモリ開放
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);

			// Destroying GUI removes every text, button and icon parented under it, including
			// nullpopBG and the window parent parentPopBG.
			Destroy(GUI);
			// The curtain is not parented under GUI, so it needs its own Destroy.
			Destroy (CurtainDefault3D);
			// Brings back the short menu that the show branch hides.
			parentBase.shortMenu.shortMenuActive(true, false);
		} else {
			InitView();

			// アセットバンドルからのロード中はリソースのキャッシュをクリアすることでメモリを確保する
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			// 下メニュー非表示
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}


	//! GUI初期化
	public void InitView() {

		AppGameData gameData_ = AppFunc.Instance().getGameData();
		AppUserData userData_ = AppFunc.Instance().getUserData();

		// One delegate set of each kind is shared by every widget created below; its handlers are
		// reassigned before the buttons and partly cleared after them.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> TextBaseFunc;
		TextBaseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> TextureBaseFunc;
		TextureBaseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 initPos = new Vector3(0, 0, 0);

		GUI = new GameObject("GUI");
		GUI.transform.parent = base.transform;

		// window作成
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		// ------
		// メモリ確保
		initCreateFlag = false;

		// 使用画像
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",	//5
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/GUI/Button/button_up_001_0",
			"Image/GUI/Button/button_stat_000_0",
		};
		
		// 配列のサイズ初期化
		texBase = new Texture2D[textureImagePaths.Length];
		
		// 画像読み込み
		for (int i = 0; i < textureImagePaths.Length; i++) {
			// The order of this array fixes the frame indices used below, such as 1 for the
			// curtain, 2 for the item image, 3 and 4 for the yes button and 5 and 6 for the no
			// button.
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		// テクスチャ貼り付け
		texMain = new Texture2D(0, 0);
		// Packs all loaded images into one atlas with 1 pixel padding and at most 4096 pixels per
		// side, so every widget can share one material.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// UV設定
		baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1.0f);
		
		for (int i = 0; i < textureImagePaths.Length; i++) {
			// Drops the references to the separate source textures after packing, so only the
			// packed texMain is held here.
			texBase[i] = null;
		}
		
		GC.Collect();


		// --------
		// 背景設定
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// The window background gets its own material, separate from the atlas material used by
		// the other widgets.
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		CommonFunc.Instance().setNinePlanePopWindow(
				textureData.popPath["window_002_0"], textureData.popTexture["window_002_0"], popBGWidth, popBGHeight,
				0, 1f, popBGs, textureData.popRcUvs["window_002_0"], parentPopBG, gameData_.m_ScaleGUI,
				matPopBG, FilterMode.Bilinear, false, TextureBaseFunc);

		// popの位置を画面中心へ
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));

		// マテリアル取得用ダミー
		Rect[] frameRectUVs;
		int[] frameIdxTbl;
		frameRectUVs = new Rect[1];
		frameIdxTbl = new int[1];
		// frameIdxTbl holds a single 0, so the dummy uses the first path, Image/null.
		frameRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, frameIdxTbl);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5f), frameRectUVs, textureImagePaths[frameIdxTbl[0]],
		                                               baseMaterial, gameData_.m_ScaleGUI, TextureBaseFunc, GUIDefine.GUIAnchor.MiddleCenter, false);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the material used by the renderer of nullpopBG, and all
		// later widgets are created with it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		// ------
		// カーテン
		frameRectUVs = new Rect[1];
		frameIdxTbl = new int[]{1};
		frameRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, frameIdxTbl);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), frameRectUVs, textureImagePaths[frameIdxTbl[0]],
		                                                      baseMaterial, gameData_.m_ScaleGUI, TextureBaseFunc, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Placed at the window's depth plus 0.00001 on z, while texts and buttons are offset by
		// -0.0001 from the window instead.
		CurtainDefault3D.transform.Translate (0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		// Scaled by getScreenCurtain and kept inactive until Rise turns it on.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain ();
		CurtainDefault3D.SetActive(false);

		int fontSize;
		string text;
		Vector3 pos;

		// --------
		// テキスト表示

		fontSize = 46;
		pos = new Vector3(0f, 0f, 0f);
		text = "アイテム名";
		nameObj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, TextBaseFunc);
		nameObj.transform.position = parentPopBG.transform.position;
		// Every element below is placed the same way: moved to the window centre, shifted by half
		// the window size to its lower-left corner and by -0.0001 on z, then moved by fractions of
		// the window size; here 0.5 and 0.95 centre the name horizontally near the top edge.
		nameObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		float x_move = popBGWidth * 0.5f;
		float y_move = popBGHeight * 0.95f;
		nameObj.transform.Translate(new Vector3(x_move, y_move, 0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so texts and the item image do not
		// take pointer hits; the two buttons are not moved to it.
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		// テキスト用マテリアル
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		// アイテム想定画像
		frameRectUVs = new Rect[1];
		frameIdxTbl = new int[]{2};
		frameRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, frameIdxTbl);
		imgObj = GUI3DTextureBase.Instantiate(0, pos, frameRectUVs, textureImagePaths[frameIdxTbl[0]],
		                                            baseMaterial, gameData_.m_ScaleGUI, TextureBaseFunc, GUIDefine.GUIAnchor.MiddleCenter, false);
		imgObj.transform.position = parentPopBG.transform.position;
		imgObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x_move = popBGWidth * 0.25f;
		y_move = popBGHeight * 0.72f;
		// A quarter of the width and 72 percent of the height puts the item image in the left
		// column, with the price and description at 45 percent to its right.
		imgObj.transform.Translate(x_move, y_move, 0f);
		imgObj.layer = 2;
		imgObj.transform.parent = GUI.transform;

		fontSize = 42;
		pos = new Vector3(0f, 0f, 0f);
		text = "売却価格";
		saleObj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, TextBaseFunc, baseTextMaterial);
		saleObj.transform.position = parentPopBG.transform.position;
		saleObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x_move = popBGWidth * 0.45f;
		y_move = popBGHeight * 0.85f;
		saleObj.transform.Translate(new Vector3(x_move, y_move, 0f));
		saleObj.layer = 2;
		saleObj.transform.parent = GUI.transform;

		// 説明文
		fontSize = 42;
		pos = new Vector3(0f, 0f, 0f);
		text = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Placeholder wrapped at 45 percent of the window width; setItem wraps the real
		// description with the same font size and width.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(popBGWidth * 0.45f));
		explaObj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperLeft, TextAlignment.Left,
		                                           fontSize, Color.black, TextBaseFunc, baseTextMaterial);
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x_move = popBGWidth * 0.45f;
		y_move = popBGHeight * 0.77f;
		explaObj.transform.Translate(new Vector3(x_move, y_move, 0f));
		explaObj.layer = 2;
		explaObj.transform.parent = GUI.transform;
		
		// SHOP説明文
		fontSize = 44;
		pos = new Vector3(0f, 0f, 0f);
		text = "アイテムを受け取りますか？";
		explainObj = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, TextBaseFunc, baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x_move = popBGWidth * 0.5f;
		y_move = popBGHeight * 0.35f;
		explainObj.transform.Translate(new Vector3(x_move, y_move, 0f));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;

		// ボタン
		TextureBaseFunc.onDown = OnBtnDown;
		TextureBaseFunc.onUp = OnBtnUp;
		TextureBaseFunc.onExit = OnBtnExit;
		// onUpAsButton is set to OnNo before the no button is created and to OnYes before the yes
		// button.
		TextureBaseFunc.onUpAsButton = OnNo;
		frameRectUVs = new Rect[2];
		frameIdxTbl = new int[] { 5, 6 };
		frameRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, frameIdxTbl);
		noBtn = GUI3DTextureBase.Instantiate(0, pos, frameRectUVs, textureImagePaths[frameIdxTbl[0]],
		                                           baseMaterial, gameData_.m_ScaleGUI, TextureBaseFunc, GUIDefine.GUIAnchor.MiddleCenter, false);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		// Both buttons sit at 15 percent of the window height, the no button at a quarter of the
		// width and the yes button at three quarters.
		x_move = popBGWidth * 0.25f;
		y_move = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(x_move, y_move, 0f));
		noBtn.transform.parent = GUI.transform;
		
		TextureBaseFunc.onUpAsButton = OnYes;
		frameRectUVs = new Rect[2];
		frameIdxTbl = new int[] { 3, 4 };
		frameRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, frameIdxTbl);
		yesBtn = GUI3DTextureBase.Instantiate(0, pos, frameRectUVs, textureImagePaths[frameIdxTbl[0]],
		                                            baseMaterial, gameData_.m_ScaleGUI, TextureBaseFunc, GUIDefine.GUIAnchor.MiddleCenter, false);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		x_move = popBGWidth * 0.75f;
		y_move = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(x_move, y_move, 0f));
		yesBtn.transform.parent = GUI.transform;

		// Cleared after both buttons, so the effect icon calls below receive the shared delegate
		// with no press handlers set.
		TextureBaseFunc.onDown = null;
		TextureBaseFunc.onUp = null;
		TextureBaseFunc.onExit = null;

		// エフェクトマニュアル設定
		imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object, imgObjEffHav, imgObj, null, 9, -0.0001f,
		                                                              rectUVs, textureImagePaths, baseMaterial, TextureBaseFunc, GUI, 0);
		imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object, imgObjEffHp, imgObj, null, 10, -0.0002f,
		                                                              rectUVs, textureImagePaths, baseMaterial, TextureBaseFunc, GUI, 0);

		// Half the window height plus half the screen height below the centre; with a window 800
		// high and m_screen_height 1200, initPosY is -1000.
		initPosY = -(popBGHeight + gameData_.m_screen_height) / 2.0f;
		//---------------------------
	}
	
	/// <summary>
	/// Shows the loading indicator and sends present.receive with giftIdx and the warehouse's
	/// current present page number; getRequestMoveItem handles the reply.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);		
		AppGameData gameData_ = AppFunc.Instance().getGameData();
		AppUserData userData_ = AppFunc.Instance().getUserData();
		
		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable request_data = new Hashtable();
		request_data.Add("idx", giftIdx.ToString());
		request_data.Add("p", parentBase.myWarehouse.presentPageNum.ToString());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("present.receive", request_data, getRequestMoveItem);
	}
	
	/// <summary>
	/// Starts the slide-out without any server request; the GUI is torn down when the slide ends.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}

	/// <summary>
	/// InitView must already have run, because every widget changed here is created there; ouid is
	/// stored for the reply window opened after a successful receive.
	/// </summary>
	public void setItem(int index, int ouid) {
		this.ouid = ouid;

		AppGameData gameData_ = AppFunc.Instance().getGameData();
		AppUserData userData_ = AppFunc.Instance().getUserData();
		string textStr = string.Empty;

		giftIdx = userData_.m_gift[index].idx;
		itemId = userData_.m_gift[index].itemId;
		itemNum = userData_.m_gift[index].num;
		itemName = CommonFunc.Instance().getItemName((ItemKind)userData_.m_gift[index].kind, itemId);
		// Crop gets the seed suffix and CropB, CropA and CropS get their rank letter; any other
		// kind keeps the plain name.
		switch((ItemKind)userData_.m_gift[index].kind) {
		case ItemKind.Crop:
			itemName += "のタネ";
			break;
		case ItemKind.CropB:
			itemName += " B";
			break;
		case ItemKind.CropA:
			itemName += " A";
			break;
		case ItemKind.CropS:
			itemName += " S";
			break;
		}
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
		imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, (ItemKind)userData_.m_gift[index].kind, itemId, TextureSizeKind.S,0);
		// アイテム説明
		textStr = userData_.m_gift[index].explain;
		// Uses the same font size 42 and 45 percent width as the placeholder in InitView.
		textStr = CommonFunc.Instance().setAutomaticCarrierReturn3D(textStr, 42, (int)(popBGWidth * 0.45f));
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(textStr);
		// 売却価格
		textStr = CommonFunc.Instance().getItemNum((ItemKind)userData_.m_gift[index].kind, itemNum);
		saleObj.GetComponent<GUI3DTextBase>().ChangeText(textStr);

		bool isEffect = false;
		// Effect icons are only shown for ItemKind.Object items that checkObjectEffect reports;
		// every other kind hides both.
		if((ItemKind)userData_.m_gift[index].kind == ItemKind.Object) {
			isEffect = CommonFunc.Instance().checkObjectEffect(itemId, EventKind.ObjectHarvest);
		}
		imgObjEffHav.SetActive(isEffect);
		
		isEffect = false;
		if((ItemKind)userData_.m_gift[index].kind == ItemKind.Object) {
			isEffect = CommonFunc.Instance().checkObjectEffect(itemId, EventKind.ObjectFAH);
		}
		imgObjEffHp.SetActive(isEffect);
	}
	
	/// <summary>
	/// ダウンボタン
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// 離したボタン
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// 範囲外ボタン
	/// </summary>
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Needs the curtain created by InitView; because SetInitPosition moves relative to the current
	/// position, which the end of each slide-out resets to the origin, every rise starts at
	/// initPosY.
	/// </summary>
	public void Rise(){
		CurtainDefault3D.SetActive (true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// With initPosY -1000 the popup climbs 100 per frame; after ten frames it is at 0, which
		// is not above 0, so the eleventh frame reaches 100 and Update snaps it to the origin.
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide(){
		dirAnime = -1;
		// moveY is positive while still rising or after a finished slide-out, so it is replaced by
		// the fast downward step; after a finished rise Update has already made it negative.
		if(moveY > 0){
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
		isAnime = true;
	}

	public void SetInitPosition(){
		// Relative move, so the result depends on the object being at the origin beforehand.
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}

	void Update(){
		if(isAnime){
			AppGameData userData_ = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0.0f, moveY, 0.0f);
			switch (dirAnime){
			case 1:
				if(moveY > 0.0f){
					// Overshoot past 0 is corrected by snapping to the origin, and moveY is preset
					// to the downward step used by Hide.
					if(gameObject.transform.position.y > 0.0f){
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						moveY = -consMoveY * userData_.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
			case -1:
				// Reaching initPosY hides the loading indicator, resets moveY, tears down the GUI
				// through setActive(false) and puts the object back at the origin for the next
				// Rise.
				if(gameObject.transform.position.y <= initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * userData_.m_screenGUIRect.height;
					isAnime = false;
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}
		}
	}

	//---------------------------
	public void getRequestMoveItem(ApiRequest.Result result) {
		
		CommonFunc.Instance().debugLog("RequestChatMenuBuy");
		
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}
		string mes;
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// 正常
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {

			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestChatMenuBuy ok");
			// レスポンスを指定型へ変換
			IDictionary parseResult = (IDictionary)Json.Deserialize(result.text);

			AppGameData gameData_ = AppFunc.Instance().getGameData();
			AppUserData userData_ = AppFunc.Instance().getUserData();
			
			// Starts the slide-out before reading the response; the indicator shown again below is
			// hidden when that slide-out ends in Update.
			Hide();

			// 受け取ったらリスト再取得
			if(parseResult.Contains("list") && parseResult["list"] != null) {
				IList iList = (IList) parseResult["list"];
				// The gift list is replaced only when the response carries a non-null "list".
				userData_.setGift(iList);
			}
			// ページ番号取得
			parentBase.myWarehouse.presentPageNum = 0;
			if(parseResult.Contains("page") && parseResult["page"] != null) {
				parentBase.myWarehouse.presentPageNum = int.Parse(parseResult["page"].ToString());
			}
			// 総ページ数取得
			parentBase.myWarehouse.presentMaxPage = 0;
			if(parseResult.Contains("total_pages") && parseResult["total_pages"] != null) {
				parentBase.myWarehouse.presentMaxPage = int.Parse(parseResult["total_pages"].ToString());
			}
			// 総数取得
			parentBase.myWarehouse.presentNum = 0;
			if(parseResult.Contains("total_results") && parseResult["total_results"] != null) {
				parentBase.myWarehouse.presentNum = int.Parse(parseResult["total_results"].ToString());
			}
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			// 所持数をプレゼントタブに設定			
			userData_.m_user.setPresentNum(parentBase.myWarehouse.presentNum);
			
			// 倉庫あふれ判定
			bool isOver = false;
			// A missing or null "over" counts as not over; otherwise its text is parsed as a bool.
			if(parseResult.Contains("over") && parseResult["over"] != null) {
				isOver = bool.Parse(parseResult["over"].ToString());
			}
			
			if(!isOver) {
				// 受け取りメッセージを表示
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("プレゼントを受け取りました");
				AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
				// 倉庫リスト再描画
				parentBase.myWarehouse.SetList();
				CommonFunc.Instance().debugLog(ouid);
				// -1 in ouid skips the reply window; any other value opens it with that id.
				if(ouid != -1) {
					parentBase.myWarePresentReply.setActive(true);
					parentBase.myWarePresentReply.setInfo(ouid);
					parentBase.myWarePresentReply.Rise ();
				}
			}
			else {
				// メッセージ設定
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> buttunBaseYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				mes = "倉庫がいっぱいで受け取れませんでした";
				AppManager.GetAppManager().errorWnd.ChangeExplain(mes);
				buttunBaseYesFunc.onUpAsButton = (g)=>{
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					// 後処理
					AppManager.GetAppManager().errorWnd.Hide();
					Hide();
					parentBase.myWarehouse.SetList();
					return;
				};
				// リトライ無し
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(buttunBaseYesFunc);
				// 上下関係のため少し大きい値
				AppManager.GetAppManager().errorWnd.Rise(10);
			}
			
		}
		// エラー
		else {		
			// Calls setServerRequest(false), then shows an error window whose button closes it,
			// starts the slide-out and sets the warehouse scene to SetPresent.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			// メッセージ設定
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> buttunBaseYesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			mes = "エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(mes);
			buttunBaseYesFunc.onUpAsButton = (g)=>{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				// 後処理
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
				return;
			};
			// リトライ無し
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(buttunBaseYesFunc);
			// 上下関係のため少し大きい値
			AppManager.GetAppManager().errorWnd.Rise(10);
		}
	}
}
