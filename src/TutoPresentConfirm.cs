/*
 * Builds and runs a tutorial popup that asks whether to give an item to a member, showing the
 * item's image, name, count and description and how much affection the gift adds. Instantiate
 * creates the component hidden; setActive(true) then builds every GUI object through InitView,
 * which packs the textures into one atlas, lays out the window, texts and buttons, and calls
 * btnCurtain for the overlays and tutorial arrow. setItem, Rise and setTutoPresent050 all use
 * objects made in InitView, so they only work after setActive(true). Rise and Hide only set flags
 * and Update does the per-frame slide. When the slide down ends, setActive(false) destroys
 * everything InitView made, so each showing rebuilds the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutoPresentConfirm : MonoBehaviour {

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen and is turned into a size by Init, e.g. 0.47535 on a
	/// 640-wide screen becomes about 304.2; calling Init again would multiply again.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	public int ouId = 0;
	public CircleMemberUsers member = new CircleMemberUsers();
	public int itemId = 0;
	public WarehouseKind kind;
	public CropRankEnum rank;
	public int itemNum = 0;
	public int saleNum = 0;
	public int price = 0;
	public string itemName = string.Empty;
	
	public bool initCreateFlag = true;


	public TutorialBase parentBase 			{ get; private set;}
	public GameObject GUI 					{ get; private set;}
	public GameObject yesBtn 				{ get; private set;}
	public GameObject noBtn 				{ get; private set;}
	public GameObject endBtn 				{ get; private set;}
	public GameObject yesBtnCur 			{ get; private set;}
	public GameObject noBtnCur 				{ get; private set;}
	public GameObject tutoCursor 			{ get; private set;}
	public GameObject explainObj			{ get; private set;}
	public GameObject imgObj 				{ get; private set;}
	public GameObject nameObj 				{ get; private set;}
	public GameObject numObj 				{ get; private set;}
	public GameObject explaObj 				{ get; private set;}
	public GameObject friName 				{ get; private set;}
	public GameObject friValue 				{ get; private set;}


	/// <summary>
	/// Update moves the popup only while this is true; dirAnime is 1 while rising and -1 while
	/// lowering.
	/// </summary>
	public bool isAnime						{ get; private set;}
	public int  dirAnime					{ get; private set;}
	public float moveY						{ get; private set;}
	/// <summary>
	/// Vertical step per frame, set to 100 in Init; Rise copies it into moveY.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Offset that puts the popup below the screen, computed at the end of InitView.
	/// </summary>
	public float initPosY					{ get; private set;}

	public GameObject CurtainDefault3D		{ get; private set;}

	/// <summary>
	/// The order matters: layout code selects atlas entries by index into this array (0 blank, 1
	/// curtain, 2 item image, 3/4 yes, 5/6 no, 9/10 end, 11 button overlay).
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain = null;
	/// <summary>
	/// One UV rect per entry of textureImagePaths, in the same order, as returned by PackTextures.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial = null;

	/// <summary>
	/// Creates a child of the tutorial object and runs Init, which leaves it inactive with no GUI
	/// yet.
	/// </summary>
	public static TutoPresentConfirm Instantiate(TutorialBase parent) {

		GameObject obj = new GameObject("TutoPresentConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<TutoPresentConfirm>();
		obj.GetComponent<TutoPresentConfirm>().Init(parent);
		return obj.GetComponent<TutoPresentConfirm>();
	}
	public void Init(TutorialBase parent) {

		this.parentBase = parent;
		consMoveY = 100.0f;

		// Converts the screen fractions into sizes; every later layout step is computed from these
		// two values.
		popBGWidth  *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();
		// Starts hidden; the popup is shown only through setActive(true) and Rise.
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Frees the runtime atlas and materials, then setActive(false) destroys the remaining GUI
	/// objects.
	/// </summary>
	public void OnDestroy() {

		//テクスチャ削除
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		this.setActive(false);
	}

	/******************************************************************************************************/
	/*! @brief	表示・非表示するメソッド
	 * 
	 * 引　数	1:表示する場合はtrue
	 * 
	 *******************************************************************************************************/
	public void setActive(bool isActive) {

		this.gameObject.SetActive(isActive);

		// Hiding destroys everything InitView made, so the fields keep references to destroyed
		// objects until the next setActive(true) builds new ones.
		if(isActive != true) {
			//テクスチャ削除
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);

			Destroy(GUI);
			Destroy(CurtainDefault3D);

		}else {
			// Rebuilds the whole view, then unloads assets that are no longer referenced, which
			// includes the source textures InitView released after packing.
			InitView();

			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	/******************************************************************************************************/
	/*! @brief	Viewの初期化処理
	 * 
	 * 引　数	なし
	 * 
	 *******************************************************************************************************/
	public void InitView() {

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// タッチイベント
		GUIDefine.OnMouseDelegate<GUI3DTextBase> dlgGUI3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dlgMenu = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 zero = new Vector3(0.0f, 0.0f, 0.0f);

		// Every element is parented under this root, so destroying it in setActive(false) removes
		// the whole popup at once.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		Rect[] rectArray;
		int[] rectid;

		textureImagePaths = new string[] {
			"Image/null"
			,"Image/black_alpha"
			,"Image/GUI/Item/item_s"
			,"Image/GUI/Button/button_022_0"
			,"Image/GUI/Button/button_022_1"
			,"Image/GUI/Button/button_023_0"
			,"Image/GUI/Button/button_023_1"
			,"Image/GUI/Parts/parts_002"
			,"Image/GUI/Parts/parts_003"
			,"Image/GUI/Button/button_193_0"
			,"Image/GUI/Button/button_193_1"
			,"Image/GUI/Item/button_curtain"
		};

		// Each path is loaded with Resources.Load and cast to Texture2D; the order matches
		// textureImagePaths so indices stay aligned with rectUVs.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		texMain = new Texture2D(0, 0);
		// Packs all textures into one atlas with 1 pixel padding and a maximum size of 4096, so
		// every element can share one material and pick its part by UV rect.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		// Drops the references to the source textures so that Resources.UnloadUnusedAssets in
		// setActive can free them once packing is done.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();

		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// The nine-slice window uses its own material and texture data rather than the atlas.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		//枠
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"], textureData.popTexture["window_008"],
			popBGWidth, popBGHeight, 0, 1.0f, popBGs, textureData.popRcUvs["window_008"], parentPopBG,
			gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, dlgMenu);

		// Every later element is placed relative to this position, so it must be set before them.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5));

		rectArray   = new Rect[1];
		rectid      = new int[1];
		// rectid holds only 0, so this takes the first atlas entry.
		rectArray = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs, rectid);
		nullpopBG = GUI3DTextureBase.Instantiate(
				0, new Vector3(0,0,5), rectArray, textureImagePaths[rectid[0]],
				baseMaterial, gameData.m_ScaleGUI, dlgMenu);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, elements are given this renderer's shared material instead of the one
		// built above.
		baseMaterial = nullpopBG.GetComponentInChildren <MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive (false);

		//遷移カーテン
		rectArray   = new Rect[1];
		rectid      = new int[1] {1};
		rectArray   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectid);
		CurtainDefault3D  = GUI3DTextureBase.Instantiate(
							0, new Vector3(0,0,0), rectArray,textureImagePaths[rectid[0]],
							baseMaterial, gameData.m_ScaleGUI, dlgMenu);
		// Moves the curtain to the window's depth plus a tiny offset so the two are not drawn at
		// the same depth.
		CurtainDefault3D.transform.Translate(
						 0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale= CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive (false);

		int fontSize;
		Color col;
		string text = string.Empty;

		//アイテム名テキスト
		zero = new Vector3(0, 0, 0);
		fontSize = 46;
		col = Color.black;
		text = "アイテム名";
		nameObj  = GUI3DTextBase.Instantiate(0, text, zero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, col, dlgGUI3DText, null );
		nameObj.transform.position = parentPopBG.transform.position;
		// Each element uses the same layout: start at the window center, move to its lower-left
		// corner and slightly forward in z, then move by fractions of the window size.
		nameObj.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);

		float position_x = popBGWidth * 0.50f;
		float position_y = popBGHeight * 0.95f;
		// With a 300 by 600 window, this puts the name 0.5*300-150 = 0 across and 0.95*600-300 =
		// 270 above the window center.
		nameObj.transform.Translate(new Vector3(position_x, position_y, 0));
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		// The first text's material is kept and passed to the other texts so they share it.
		baseTextMaterial = nameObj.GetComponentInChildren <MeshRenderer>().sharedMaterial;

		//アイテム画像
		rectArray   = new Rect[1];
		rectid      = new int[] {2};
		rectArray   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectid);
		imgObj  = GUI3DTextureBase.Instantiate(
			0, zero, rectArray,textureImagePaths[rectid[0]],
			baseMaterial, gameData.m_ScaleGUI, dlgMenu);
		imgObj.transform.position = parentPopBG.transform.position;
		imgObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		position_x = popBGWidth * 0.25f;
		position_y = popBGHeight * 0.72f;
		imgObj.transform.Translate(position_x, position_y, 0);
		imgObj.layer = 2;
		imgObj.transform.parent = GUI.transform;


		//所持数テキスト
		fontSize = 42;
		zero = new Vector3(0, 0, 0);
		text = "個数";
		numObj  = GUI3DTextBase.Instantiate(0, text, zero, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, dlgGUI3DText, baseTextMaterial );
		numObj.transform.position = parentPopBG.transform.position;
		numObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		position_x = popBGWidth * 0.45f;
		position_y = popBGHeight * 0.85f;
		numObj.transform.Translate(new Vector3(position_x, position_y, 0));
		numObj.layer = 2;
		numObj.transform.parent = GUI.transform;


		//説明テキスト
		fontSize = 42;
		zero = new Vector3(0, 0, 0);
		text = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps the text at 45 percent of the window width, truncated to whole pixels.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(popBGWidth * 0.45f));
		explaObj  = GUI3DTextBase.Instantiate(0, text, zero, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, dlgGUI3DText, baseTextMaterial );
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

		position_x = popBGWidth * 0.45f;
		position_y = popBGHeight * 0.77f;
		explaObj.transform.Translate(new Vector3(position_x, position_y, 0));
		explaObj.layer = 2;
		explaObj.transform.parent = GUI.transform;

		//好感度名前テキスト
		text = "○○さんとの好感度";
		friName  = GUI3DTextBase.Instantiate(0, text, zero, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, dlgGUI3DText, baseTextMaterial );
		friName.transform.position = parentPopBG.transform.position;
		friName.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);

		position_x = popBGWidth * 0.50f;
		position_y = popBGHeight * 0.50f;
		friName.transform.Translate(new Vector3(position_x, position_y, 0));
		friName.layer = 2;
		friName.transform.parent = GUI.transform;

		//好感度値テキスト
		text = "好感度 ○○ → ○○ ";
		friValue  = GUI3DTextBase.Instantiate(0, text, zero, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, dlgGUI3DText, baseTextMaterial );
		friValue.transform.position = parentPopBG.transform.position;
		friValue.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);

		position_x = popBGWidth * 0.50f;
		position_y = popBGHeight * 0.40f;
		friValue.transform.Translate(new Vector3(position_x, position_y, 0));
		friValue.layer = 2;
		friValue.transform.parent = GUI.transform;


		//確認文言
		text = "プレゼントを贈りますか？";
		explainObj  = GUI3DTextBase.Instantiate(0, text, zero, TextAnchor.UpperCenter, TextAlignment.Center, 54, Color.black, dlgGUI3DText, baseTextMaterial );
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);
		
		position_x = popBGWidth * 0.50f;
		position_y = popBGHeight * 0.30f;
		explainObj.transform.Translate(new Vector3(position_x, position_y, 0));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;

		/*!
		 * ボタンの描画
		 */
		//@ YES_ボタン

		rectArray   = new Rect[2];
		// Two atlas entries: index 0 of the pair is the normal look and index 1 the pressed look,
		// matching ChangeTexture(0) and ChangeTexture(1) in the button handlers.
		rectid      = new int[] {3,4};
		rectArray   = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs, rectid);
		yesBtn  = GUI3DTextureBase.Instantiate(
			0, zero, rectArray,textureImagePaths[rectid[0]],
			baseMaterial, gameData.m_ScaleGUI, dlgMenu);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);
		
		position_x = popBGWidth * 0.75f;
		position_y = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(position_x, position_y, 0));

		yesBtn.transform.parent = GUI.transform;


		//@ NO_ボタン

		rectArray   = new Rect[2];
		rectid      = new int[] {5,6};
		rectArray   = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs, rectid);
		noBtn  = GUI3DTextureBase.Instantiate(
			0, zero, rectArray,textureImagePaths[rectid[0]],
			baseMaterial, gameData.m_ScaleGUI, dlgMenu);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);
		
		position_x = popBGWidth * 0.25f;
		position_y = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(position_x, position_y, 0));

		noBtn.transform.parent = GUI.transform;


		//贈る終わりボタン
		
		rectArray   = new Rect[2];
		rectid      = new int[] {9,10};
		rectArray   = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs, rectid);
		endBtn  = GUI3DTextureBase.Instantiate(
			0, zero, rectArray,textureImagePaths[rectid[0]],
			baseMaterial, gameData.m_ScaleGUI, dlgMenu);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-(float)popBGWidth/2, -(float)popBGHeight/2, -0.0001f);
		
		position_x = popBGWidth * 0.50f;
		position_y = popBGHeight * 0.15f;
		endBtn.transform.Translate(new Vector3(position_x, position_y, 0));
		
		endBtn.transform.parent = GUI.transform;
		// The end button is built but left hidden; nothing in this component shows it.
		endBtn.SetActive(false);

		// Half of the window height plus the screen height, negated, e.g. 600 and 1136 give -868.
		initPosY = -( popBGHeight + gameData.m_screen_height ) / 2;

		// Must run last, because the overlays copy the yes and no buttons' positions and scales.
		btnCurtain();
	}
	
	
	/******************************************************************************************************/
	/*! @brief	カーテンの描画
	 * 
	 * 引　数	なし
	 * 
	 *******************************************************************************************************/
	public void btnCurtain() {
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// タッチイベント
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Rect[] rectArray;
		
		Vector3 zero = new Vector3(0, 0, 0);
		
		rectArray   = new Rect[1];
		int[] rectid    = new int[] {11};
		rectArray   = CommonFunc.Instance().getGUI3DRectArray(
			rectUVs, rectid
		);
		// The overlays take the yes and no buttons' position and scale and sit slightly in front
		// of them in z, covering the buttons.
		yesBtnCur  = GUI3DTextureBase.Instantiate(
			0, zero, rectArray,textureImagePaths[rectid[0]],
			baseMaterial, gameData.m_ScaleGUI, dlg);
		yesBtnCur.transform.position = yesBtn.transform.position;
		yesBtnCur.transform.localScale = yesBtn.transform.localScale;
		yesBtnCur.transform.Translate(0,0,-0.0001f);
		yesBtnCur.transform.parent = GUI.transform;
		
		// Reuses the same atlas rect (index 11) as the yes overlay.
		noBtnCur  = GUI3DTextureBase.Instantiate(
			0, zero, rectArray,textureImagePaths[rectid[0]],
			baseMaterial, gameData.m_ScaleGUI, dlg);
		noBtnCur.transform.position = noBtn.transform.position;
		noBtnCur.transform.localScale = noBtn.transform.localScale;
		noBtnCur.transform.Translate(0,0,-0.0001f);
		noBtnCur.transform.parent = GUI.transform;
		
		// Loads the arrow animation into an avatar prefab and scales it to 0.75 of the GUI scale,
		// leaving z unchanged.
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x*gameData.m_ScaleGUI*0.75f, tutoCursor.transform.localScale.y*gameData.m_ScaleGUI*0.75f, tutoCursor.transform.localScale.z);
		tutoCursor.transform.position = yesBtnCur.transform.position;
		tutoCursor.transform.Translate(0,0,-0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = this.GUI.transform;
	}
	
	/******************************************************************************************************/
	/*! @brief	表示する各データをセットするメソッド
	 * 
	 * 引　数	1:贈り先のメンバー
	 * 			2:アイテムのID
	 * 			3:アイテムの種類
	 * 			4:個数
	 * 			5:作物のランク
	 * 
	 *******************************************************************************************************/
	public void setItem( CircleMemberUsers member, int id, WarehouseKind kind, int num, CropRankEnum rnk = CropRankEnum.Seed) {
		this.member = member;
		string text = string.Empty;
		this.itemId = id;
		this.itemNum = num;
		this.kind = kind;
		this.rank = rnk;
		int kandoValue = 0;

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		// Sets the image from the kind and id; a kind outside these four cases leaves the image as
		// it was.
		switch(this.kind) {

			case WarehouseKind.Crop: {

				this.imgObj.GetComponent<GUI3DTextureBase>().setDlCropTexture(id, TextureSizeKind.S, rnk);
			}break;
			case WarehouseKind.Object: {
				
				this.imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, id, TextureSizeKind.S, 0);
			}break;
			case WarehouseKind.Avatar:
			{
				this.imgObj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(id, TextureSizeKind.S, 0);
			}break;
			case WarehouseKind.Item: {
				
				this.imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, id, TextureSizeKind.S, 0);
			}break;
		}

		// Reads name, description and affection gain from game data for the kind, and for most
		// kinds the count the user holds.
		switch(this.kind)
		{
		case WarehouseKind.Crop:
		{
			this.itemName = gameData.getCropData(id).name;
			text = gameData.getCropData(id).explanation;
			kandoValue = gameData.getCropData(id).friendly;

			UserHaveCrop crop = new UserHaveCrop();
			
			foreach(UserHaveCrop data in userData.m_haveCrop) {
				
				if(data.cropId == id) {
					crop = data;
					break;
				}
			}

			// For crops the shown count is always the num argument.
			itemNum = num;
			// Appends the rank's enum name, e.g. rank A gives the name followed by "A", and seeds
			// get "のタネ" instead.
			switch(rank) {
				
			case CropRankEnum.Seed:
				
				itemName = itemName + "のタネ"; break;
			case CropRankEnum.B:
				
				itemName = itemName + CropRankEnum.B; break;
			case CropRankEnum.A:
				
				itemName = itemName + CropRankEnum.A; break;
			case CropRankEnum.S:
				
				itemName = itemName + CropRankEnum.S; break;
			}
			this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
		}	break;
		case WarehouseKind.Object:
		{
			this.itemName = gameData.getObjectData(id).name;
			this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			text = gameData.getObjectData(id).explanation;
			kandoValue = gameData.getObjectData(id).friendly;
			
			// Uses the first holding with a matching id; if there is none, itemNum keeps the num
			// argument.
			foreach(UserHaveObject data in userData.m_haveObject)
			{
				if(data.objectId == id) {

					this.itemNum = data.num;
					break;
				}
			}

		}	break;
		case WarehouseKind.Avatar:
		{
			this.itemName = gameData.getAvatarData(id).name;
			this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			text = gameData.getAvatarData(id).explanation;
			kandoValue = gameData.getAvatarData(id).friendly;
			
			foreach(UserHaveAvatar data in userData.m_haveAvatar)
			{
				if(data.avatarId == id) {
					
					this.itemNum = data.num;
					break;
				}
			}
			
		}	break;
		case WarehouseKind.Item:
		{
			this.itemName = gameData.getItemData(id).name;
			this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			text = gameData.getItemData(id).explanation;
			// Items take their affection gain from addFriendly; the other kinds use friendly.
			kandoValue = gameData.getItemData(id).addFriendly;
			
			foreach(UserItem data in userData.m_item) {
				
				if(data.itemId == id) {
					
					this.itemNum = data.num;
					break;
				}
			}
		}	break;
		}
		
		// Wraps at font size 42 and 45 percent of the window width, the same values InitView used
		// for this text.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, 42, (int)(popBGWidth * 0.45f));
		this.explaObj.GetComponent<GUI3DTextBase>().ChangeText(text);
		
		// E.g. a count of 3 gives "所持数 3".
		text = "所持数 " + this.itemNum.ToString();
		this.numObj.GetComponent<GUI3DTextBase>().ChangeText(text);

		text = member.name + "さんとの";
		this.friName.GetComponent<GUI3DTextBase>().ChangeText(text);
		// E.g. a gain of 5 gives "好感度が 5 あがります".
		text = "好感度が " + kandoValue.ToString() + " あがります";
		this.friValue.GetComponent<GUI3DTextBase>().ChangeText(text);
	}
	

	/******************************************************************************************************/
	/*! @brief	ボタンが押されたとき
	 * 
	 * 引　数	1:オブジェクトの状態
	 * 
	 *******************************************************************************************************/
	public void OnBtnDown(GUI3DTextureBase gui) {
		
		// Index 1 is the second rect of the button's pair, the pressed look.
		gui.ChangeTexture(1);
	}
	
	/******************************************************************************************************/
	/*! @brief	ボタンが離したとき
	 * 
	 * 引　数	1:オブジェクトの状態
	 * 
	 *******************************************************************************************************/
	public void OnBtnUp(GUI3DTextureBase gui) {
		
		// Back to the normal look on release.
		gui.ChangeTexture(0);
	}
	
	/******************************************************************************************************/
	/*! @brief	ボタンから指が離れたとき
	 * 
	 * 引　数	1:オブジェクトの状態
	 * 
	 *******************************************************************************************************/
	public void OnBtnExit(GUI3DTextureBase gui) {
		
		// Also restores the normal look when the finger leaves the button.
		gui.ChangeTexture(0);
	}

	/******************************************************************************************************/
	/*! @brief	上スライドするメソッド
	 * 
	 * 引　数	なし
	 * 
	 *******************************************************************************************************/
	public void Rise(){

		//遷移かーテン
		CurtainDefault3D.SetActive(true);

		// Translate is relative, so this relies on the popup being at the origin, which Update
		// restores after each slide down.
		SetInitPosition();

		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// The popup rises by consMoveY each frame until Update sees it pass y = 0.
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);

	}

	/******************************************************************************************************/
	/*! @brief	下スライドするメソッド
	 * 
	 * 引　数	なし
	 * 
	 *******************************************************************************************************/
	public void Hide(){
		// moveY is not changed here; the slide uses the negative step that Update stored when the
		// rise finished.
		dirAnime = -1;
		isAnime = true;
	}

	/******************************************************************************************************/
	/*! @brief	初期位置にセットするメソッド
	 * 
	 * 引　数	なし
	 * 
	 *******************************************************************************************************/
	public void SetInitPosition(){
		// Moves the popup down by initPosY from where it is now.
		this.gameObject.transform.Translate(0, initPosY, 0);
	}

	/******************************************************************************************************/
	/*! @brief	スライドするメソッド
	 * 
	 * 引　数	なし
	 * 
	 *******************************************************************************************************/
	void Update(){

		if (isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			// Moves before checking, so the last step can overshoot; each case then snaps or
			// stops.
			this.gameObject.transform.Translate(0,moveY,0);
			
			switch(dirAnime){
			case 1:

				if(moveY>0){

					// Once above 0, the popup snaps to the origin and a downward step of consMoveY
					// times the GUI rect height times 5 is stored for Hide.
					if(this.gameObject.transform.position.y>0){
						this.gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY*gameData.m_screenGUIRect.height*5;
						isAnime = false;
					}
				}
				break;
			case -1:

				// Once at or below the start offset, the popup is torn down, hidden and put back
				// at the origin so the next Rise starts from the same place.
				if(this.gameObject.transform.position.y<=initPosY){
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// Resets moveY to a positive step; Rise overwrites it with consMoveY anyway.
					moveY = consMoveY*gameData.m_screenGUIRect.height;
					isAnime = false;
					this.setActive(false);
					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);

					this.gameObject.transform.position = new Vector3(0,0,0);
				}
	
				break;
			}
		}

	}

	/// <summary>
	/// Tutorial step: hides the yes overlay, points the flipped arrow at the yes button, and makes
	/// a tap on yes move the tutorial to nextTutoScene.
	/// </summary>
	public void setTutoPresent050(TutorialPresent.Scene nextTutoScene){
		//チュートリアルボタン設定

		yesBtnCur.SetActive(false);
		tutoCursor.transform.position = yesBtnCur.transform.position;
		// Moves the arrow by half the overlay's scale on x and y and slightly forward so it shows
		// beside the button rather than on it.
		tutoCursor.transform.Translate(yesBtnCur.transform.localScale.x/2, yesBtnCur.transform.localScale.y/2, -0.00049999997f);
		tutoCursor.GetComponent<SsSprite>().vFlip = true;

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		dlg.onDown = OnBtnDown;
		dlg.onUp = OnBtnUp;
		dlg.onExit = OnBtnExit;
		// On a completed tap: restore the normal look, play the tap sound, show the overlay again
		// and set the next tutorial scene.
		dlg.onUpAsButton = (GUI3DTextureBase g) => { 
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap"); 
			yesBtnCur.SetActive(true);
			
			parentBase.tutorialPresent.scene = nextTutoScene;
		};
		
		// Only the yes button gets handlers here; the no button keeps the empty delegate it was
		// built with.
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(dlg);
	}
}
