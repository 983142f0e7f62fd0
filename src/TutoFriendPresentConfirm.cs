/*
 * A tutorial popup that asks whether to give an item to a friend and shows how much their
 * friendship would rise. Instantiate attaches the component and Init sizes the popup and leaves it
 * inactive. setActive(true) builds the whole view through InitView, and setItem then fills the
 * labels and reports the friendship gain to the parent tutorial. Rise and Hide start a per-frame
 * slide that Update carries out, and when the slide-out ends Update calls setActive(false), which
 * destroys the atlas, the materials and the GUI tree. setTutoPresent050 points an arrow at the yes
 * button and rewires that button to move the tutorial to a given scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class TutoFriendPresentConfirm : MonoBehaviour {
	/// <summary>
	/// These start as fractions of the screen rect. Init multiplies them in place into sizes, so
	/// Init must run only once per component or the scaling compounds.
	/// </summary>
	public float	popBGWidth				= 0.47535f;
	public float	popBGHeight				= 0.87291f;
	public GameObject nullpopBG;		// ポップポガンのベースにするBG
	public List<GameObject> popBGs = new List<GameObject>();	// ポップの背景
	public GameObject parentPopBG;

	public bool initCreateFlag = true;
	
	public Material matPopBG;
	
	// 作る時に使用する
	public string[] textureImagePaths;		// image アドレス
	/// <summary>
	/// The atlas set: texBase holds the loaded source images, texMain is the packed atlas, and
	/// rectUVs holds one UV rect per image in the same order as textureImagePaths. An index into
	/// textureImagePaths therefore also selects its rect.
	/// </summary>
	public Texture2D[] texBase;				// pack texture
	public Texture2D texMain;				// pack 完成texture
	public Rect[] rectUVs;					// rectUV
	public Material baseMaterial;			// spritesbase material

	public Material baseTextMaterial;

	/// <summary>
	/// These values are set by setItem and read by OnYes and setTutoPresent050.
	/// </summary>
	public int tuid;
	public UserStatus targetUser;
	public int itemId;
	public WarehouseKind kind;
	public CropRankEnum rank;
	public int itemNum;
	public int saleNum;
	public int price;
	public string itemName;
	
	/// <summary>
	/// The rise step, set to 100 in Init. Each frame Update translates the popup by moveY.
	/// </summary>
	public float	consMoveY;

	public TutorialBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject yesBtn { get; private set; }
	public GameObject noBtn { get; private set; }
	public GameObject endBtn { get; private set; }
	public GameObject explainObj{ get; private set; }
	public GameObject imgObj{ get; private set; }
	public GameObject nameObj{ get; private set; }
	public GameObject numObj{ get; private set; }
	public GameObject explaObj{ get; private set; }
	public GameObject friName{ get; private set; }
	public GameObject friValue{ get; private set; }
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	/// <summary>
	/// The offset below the resting position that the popup starts a rise from and ends a hide at.
	/// It is set at the end of InitView.
	/// </summary>
	public float initPosY { get; private set; }
	
	public GameObject CurtainDefault3D{ get; private set; }
		
	public GameObject tutoCursor{ get; private set; }

	/// <summary>
	/// Creates a child of the tutorial's transform and runs Init on it. The popup has no GUI until
	/// setActive(true) is called.
	/// </summary>
	public static TutoFriendPresentConfirm Instantiate(TutorialBase parent) {
		GameObject obj = new GameObject("TutoFriendPresentConfirm");
		obj.transform.parent = parent.transform;

		obj.AddComponent<TutoFriendPresentConfirm>();
		obj.GetComponent<TutoFriendPresentConfirm>().Init(parent);
		return obj.GetComponent<TutoFriendPresentConfirm>();
	}

	
	public void Init(TutorialBase parent) {
		parentBase = parent;
		
		consMoveY = 100;
		
		// Example: on a 1000-wide screen rect the width becomes 0.47535 × 1000 = 475.35.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		// popBGs receives the window pieces that setNinePlanePopWindow creates in InitView.
		popBGs = new List<GameObject>();
		AppGameData gd = AppFunc.Instance().getGameData();
		// 最初はさせておいて、初期位置だけ変えておく
		gameObject.SetActive(false);
	}

	// 使用してるガレージは戻しておく
	public void OnDestroy() {
		// Frees the atlas and the two materials. setActive(false) then also destroys the GUI tree,
		// the window material and the curtain, and turns off the short menu.
		GameObject.Destroy(texMain);
		GameObject.Destroy(baseMaterial);
		GameObject.Destroy(baseTextMaterial);

		setActive(false);
	}
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		// Deactivating tears down everything InitView made, so each activation must be paired with
		// a later deactivation, or the previous GUI and atlas remain.
		if(!isActive) {
			GameObject.Destroy(texMain);
			GameObject.Destroy(baseMaterial);
			GameObject.Destroy(baseTextMaterial);
			GameObject.Destroy(parentPopBG);
			GameObject.Destroy(matPopBG);
			GameObject.Destroy(GUI);
			GameObject.Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(false);
		}
		else {
			// The view is rebuilt on every activation. Unused assets are unloaded after the build,
			// once InitView has dropped its references to the source images.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false);
			parentBase.shortMenu.shortMenuActive(false);
		}
	}

	/// <summary>
	/// Builds the popup once: it packs the button images into one atlas, creates the window
	/// background, the curtain, the labels, the three buttons and the tutorial arrow, and then
	/// computes initPosY. Each element is placed relative to parentPopBG's position.
	/// </summary>
	public void InitView() {
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> labelMoveFuncs = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnMoveFuncs = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
	
		int fontSize;
		Vector3 initPosition = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 position;
		Rect[] rect;
		string text;
		int[] drawTextureIndexAry;

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		// ポップ背景の親
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = this.GUI.transform;

		initCreateFlag = false;

		// The order matters: the layout code below refers to images by their index in this array
		// (0 for the null back, 1 for the curtain, 2 for the item frame, 3–6 and 9–10 for the
		// button pairs).
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1"
		};
		// Each image is loaded by path with Resources.Load, then packed with 1 pixel of padding
		// into an atlas of at most 4096 pixels.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		// The array's references to the source images are cleared once their pixels are in
		// texMain, before the collection is requested.
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();

		// background
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// The window background is built from the "window_008" entries of the texture data under
		// parentPopBG, using its own material, and is then centred through setGUI3DPosition(0.5,
		// 0.5).
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"], textureData.popTexture["window_008"], 
			popBGWidth, popBGHeight, 0, 1.0f, popBGs,
			textureData.popRcUvs["window_008"], parentPopBG, gd.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, btnMoveFuncs);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		// null pop back
		Rect[] rects;
		int[] texNumbers;
		
		rects = new Rect[1];
		// A fresh int[1] holds 0, so this element uses image 0, "Image/null".
		texNumbers = new int[1];
		// 買いたいはいいえのポップの背景
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNumbers);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5.0f),
		                                         rects, textureImagePaths[texNumbers[0]],
		                                         baseMaterial, gd.m_ScaleGUI, btnMoveFuncs, GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		// Every later texture element is given the material taken from this first element's
		// renderer rather than the material made above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rects = new Rect[1];
		texNumbers = new int[]{1};
		// Curtain Default 3D
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNumbers);
		// The curtain uses image 1 and is moved to the popup background's z plus 0.00001, then
		// scaled to the screen-curtain size. It stays hidden until Rise.
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f),
		                                                rects, textureImagePaths[texNumbers[0]],
		                                                baseMaterial, gd.m_ScaleGUI, btnMoveFuncs, GUIDefine.GUIAnchor.MiddleCenter);
		// ポップがあったら少し奥に設定するので、暗幕を張る
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
						
		fontSize = 46;
		position = new Vector3(0.0f, 0.0f, 0.0f);
		text = "アイテム名";
		nameObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, labelMoveFuncs);
		nameObj.transform.position = parentPopBG.transform.position;
		// Each element follows one layout pattern. It is moved to the popup centre, shifted by
		// half the size to the lower-left corner and 0.0001 toward the camera, and then moved by
		// fractions of the size. Example with a width of 475.35: the name label's 0.5 puts it back
		// on the centre line, and the yes button's 0.75 puts it 118.84 right of centre.
		nameObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float width = popBGWidth * 0.5f;
		float height = popBGHeight * 0.95f;
		nameObj.transform.Translate(new Vector3(width, height, 0));
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		// The first label's material is passed to every later label so that they share it.
		baseTextMaterial = nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		rect = new Rect[1];
		drawTextureIndexAry = new int[] {2};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, drawTextureIndexAry);
		imgObj = GUI3DTextureBase.Instantiate(0, initPosition, rect, textureImagePaths[drawTextureIndexAry[0]],
		                                                      				baseMaterial, gd.m_ScaleGUI, btnMoveFuncs, GUIDefine.GUIAnchor.MiddleCenter);
		imgObj.transform.position = parentPopBG.transform.position;
		imgObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.25f;
		height = popBGHeight * 0.72f;
		imgObj.transform.Translate(width, height, 0);
		imgObj.layer = 2;
		imgObj.transform.parent = GUI.transform;

		// item数
		fontSize = 42;
		position = new Vector3(0.0f, 0.0f, 0.0f);
		text = "個数";
		numObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, labelMoveFuncs, baseTextMaterial);
		numObj.transform.position = parentPopBG.transform.position;
		numObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.45f;
		height = popBGHeight * 0.85f;
		numObj.transform.Translate(new Vector3(width, height, 0));
		numObj.layer = 2;
		numObj.transform.parent = GUI.transform;

		fontSize = 42;
		position = new Vector3(0.0f, 0.0f, 0.0f);
		text = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// The placeholder is wrapped to 0.45 of the popup width. setItem later wraps the real
		// explanation with the same font size and width.
		text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, fontSize, (int)(popBGWidth*0.45f) );
		explaObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, labelMoveFuncs, baseTextMaterial);
		explaObj.transform.position = parentPopBG.transform.position;
		explaObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.45f;
		height = popBGHeight * 0.77f;
		explaObj.transform.Translate(new Vector3(width, height, 0));
		explaObj.layer = 2;
		explaObj.transform.parent = GUI.transform;

		text = "○○さんとの好感度";
		friName = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, labelMoveFuncs, baseTextMaterial);
		friName.transform.position = parentPopBG.transform.position;
		friName.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.5f;
		friName.transform.Translate(new Vector3(width, height, 0));
		friName.layer = 2;
		friName.transform.parent = GUI.transform;
		
		text = "好感度 ○○ → ○○ ";
		friValue = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.UpperCenter, TextAlignment.Center, 44, Color.black, labelMoveFuncs, baseTextMaterial);
		friValue.transform.position = parentPopBG.transform.position;
		friValue.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.4f;
		friValue.transform.Translate(new Vector3(width, height, 0));
		friValue.layer = 2;
		friValue.transform.parent = GUI.transform;

		// 説明のラベル
		fontSize = 54;
		position = new Vector3(0.0f, 0.0f, 0.0f);
		text = "プレゼントを贈りますか？";
		explainObj = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, labelMoveFuncs, baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.3f;
		explainObj.transform.Translate(new Vector3(width, height, 0));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		
		// These handlers are set only while the yes button is created, and they are cleared before
		// the no and OK buttons are created.
		btnMoveFuncs.onDown = OnBtnDown;
		btnMoveFuncs.onUp = OnBtnUp;
		btnMoveFuncs.onExit = OnBtnExit;
		btnMoveFuncs.onUpAsButton = OnYes;
		

		// yes
		rect = new Rect[2];
		drawTextureIndexAry = new int[] {3, 4};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, drawTextureIndexAry);
		yesBtn = GUI3DTextureBase.Instantiate(0, initPosition, rect,
		                                      textureImagePaths[drawTextureIndexAry[0]], baseMaterial, gd.m_ScaleGUI, btnMoveFuncs, 
		                                      GUIDefine.GUIAnchor.MiddleCenter);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.75f;
		height = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(width, height, 0));
		yesBtn.transform.parent = GUI.transform;

		btnMoveFuncs.onDown = null;
		btnMoveFuncs.onUp = null;
		btnMoveFuncs.onExit = null;
		btnMoveFuncs.onUpAsButton = null;

		// no
		rect = new Rect[2];
		drawTextureIndexAry = new int[] {5, 6};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, drawTextureIndexAry);
		noBtn = GUI3DTextureBase.Instantiate(0, initPosition, rect,
		                                     textureImagePaths[drawTextureIndexAry[0]], baseMaterial, gd.m_ScaleGUI, btnMoveFuncs, 
		                                     GUIDefine.GUIAnchor.MiddleCenter);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.25f;
		height = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(width, height, 0));
		noBtn.transform.parent = GUI.transform;
		
		btnMoveFuncs.onUpAsButton = null;
		
		//OK button 
		rect = new Rect[2];
		drawTextureIndexAry = new int[] {9, 10};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, drawTextureIndexAry);
		// Uses images 9 and 10. The button is created and then hidden straight away.
		endBtn = GUI3DTextureBase.Instantiate(0, initPosition, rect,
		                                      textureImagePaths[drawTextureIndexAry[0]], baseMaterial, gd.m_ScaleGUI, btnMoveFuncs, 
		                                      GUIDefine.GUIAnchor.MiddleCenter);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.15f;
		endBtn.transform.Translate(new Vector3(width, height,0));
		endBtn.transform.parent = GUI.transform;
		endBtn.SetActive(false);//OK 不需要 为了顺序




		// The arrow is an avatar prefab given an arrow animation. Its x and y scale are reduced to
		// 0.75 of the GUI scale, and it stays hidden until setTutoPresent050.
		tutoCursor = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * gd.m_ScaleGUI * 0.75f,
		                                              tutoCursor.transform.localScale.y * gd.m_ScaleGUI * 0.75f,
		                                              tutoCursor.transform.localScale.z );
		tutoCursor.transform.position = initPosition;
		tutoCursor.transform.Translate(0.0f,0.0f,-0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;
		tutoCursor.SetActive(false);



		// Example: with a popup height of 800 and a screen height of 960, initPosY is -(800 + 960)
		// / 2 = -880.
		initPosY = -(popBGHeight+gd.m_screen_height) / 2;
	}
	
	// ダイアログの表示
	public void OnYes(GUI3DTextureBase gui) {
		// Plays the confirm sound, resets the pressed texture, and builds request arguments with
		// the target user id, the item id and a kind code. It then logs the code, the item id and
		// the user id.
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable args = new Hashtable();
		args.Add("tuid", tuid.ToString());
		args.Add("id", itemId.ToString());
		// Non-crop kinds use the enum's integer. Crops are coded by rank: Seed becomes 0, B
		// becomes 9, A becomes 10 and S becomes 11. A crop rank outside these four keeps the enum
		// integer.
		int k = (int)kind;
		if(kind == WarehouseKind.Crop) {
			switch(rank) {
			case CropRankEnum.Seed:
				k = 0;
				break;
			case CropRankEnum.B:
				k = 9;
				break;
			case CropRankEnum.A:
				k = 10;
				break;
			case CropRankEnum.S:
				k = 11;
				break;
			}
		}
		args.Add("kind", k.ToString());
		CommonFunc.Instance().debugLog(k.ToString());
		CommonFunc.Instance().debugLog(itemId.ToString() );
		CommonFunc.Instance().debugLog(tuid.ToString() );
	}	
	
	/// <summary>
	/// Plays the back sound, resets the pressed texture and starts the slide-out.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}

	/// <summary>
	/// Needs InitView to have run, because it writes into the image and label objects. The num
	/// argument is the displayed count unless a matching holding is found.
	/// </summary>
	public void setItem(int tuid, UserStatus targetUser, int id, WarehouseKind kind, int num, CropRankEnum rnk = CropRankEnum.Seed) {
		this.tuid = tuid;
		this.targetUser = targetUser;
		string explation = string.Empty;
		itemId = id;
		itemNum = num;
		this.kind = kind;
		rank = rnk;
		int chgNamount = 0;
		AppGameData gd = AppFunc.Instance().getGameData();
		AppUserData ud = AppFunc.Instance().getUserData();
		
		// Picks the small image loader for the kind. Crops also pass the rank.
		switch(kind) {
		case WarehouseKind.Crop:
			imgObj.GetComponent<GUI3DTextureBase>().setDlCropTexture(id, TextureSizeKind.S, rnk);
			break;
		case WarehouseKind.Object:
			imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, id, TextureSizeKind.S);
			break;
		case WarehouseKind.Avatar:
			imgObj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(id, TextureSizeKind.S);
			break;
		case WarehouseKind.Item:
			imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, id, TextureSizeKind.S);
			break;
		}
		
		// Reads the name, explanation and friendship gain from the game data for the kind. Items
		// use addFriendly where the other kinds use friendly.
		switch(kind) {
		case WarehouseKind.Crop:
			itemName = gd.getCropData(id).name;
			explation = gd.getCropData(id).explanation;
			chgNamount = gd.getCropData(id).friendly;

			// Seeds get "のタネ" appended. Ranks B, A and S append the enum's name, so a crop named X
			// at rank A shows as "XA".
			switch(rank) {
			case CropRankEnum.Seed:
				itemName += "のタネ";
				break;
			case CropRankEnum.B:
				itemName += CropRankEnum.B;
				break;
			case CropRankEnum.A:
				itemName += CropRankEnum.A;
				break;
			case CropRankEnum.S:
				itemName += CropRankEnum.S;
				break;
			}
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			break;
		case WarehouseKind.Object:
			itemName = gd.getObjectData(id).name;
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			explation = gd.getObjectData(id).explanation;
			chgNamount = gd.getObjectData(id).friendly;
			
			// The first holding with a matching id replaces itemNum. If none matches, the num
			// passed in stays. Crops skip this lookup.
			foreach(UserHaveObject o in ud.m_haveObject) {
				if(o.objectId != id) {
					continue;
				}
				itemNum = o.num;
				break;
			}
			break;
		case WarehouseKind.Avatar:
			itemName = gd.getAvatarData(id).name;
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			explation = gd.getAvatarData(id).explanation;
			chgNamount = gd.getAvatarData(id).friendly;
			
			foreach(UserHaveAvatar a in ud.m_haveAvatar) {
				if(a.avatarId != id) {
					continue;
				}
				itemNum = a.num;
				break;
			}
			break;
		case WarehouseKind.Item:
			itemName = gd.getItemData(id).name;
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
			explation = gd.getItemData(id).explanation;
			chgNamount = gd.getItemData(id).addFriendly;
			
			foreach(UserItem i in ud.m_item) {
				if(i.itemId != id) {
					continue;
				}
				itemNum = i.num;
				break;
			}
			break;
		}
		
		// The wrap width matches the placeholder wrap in InitView.
		explation = CommonFunc.Instance().setAutomaticCarrierReturn3D(explation, 42, (int)(popBGWidth*0.45f) ); 
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(explation);
				
		explation = "所持数 " + itemNum.ToString();
		numObj.GetComponent<GUI3DTextBase>().ChangeText(explation);
		
		explation = targetUser .name + "さんとの";
		friName.GetComponent<GUI3DTextBase>().ChangeText(explation);
		explation = "好感度が " + chgNamount.ToString() + " あがります";
		friValue.GetComponent<GUI3DTextBase>().ChangeText(explation);
		
		// The parent tutorial receives the same gain shown on the label.
		parentBase.tutorialPresent.addFriendship = chgNamount;
		
	}

	/// <summary>
	/// Index 1 is the second rect of the button's pair (pressed), and index 0 the first (normal).
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);	
	}

	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Shows the curtain, moves the popup down by initPosY from where it stands and starts the
	/// upward slide. The move assumes the popup sits at the origin, which Update guarantees by
	/// resetting it there at the end of a hide.
	/// </summary>
	public void Rise() {
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// Example: starting at y = -880 with a step of 100, the popup passes 0 on the ninth frame
		// (y = 20) and Update snaps it back to 0.
		moveY = consMoveY;
		AppManager.GetAppManager ().loadMaskActive (false);
	}

	public void Hide() {
		parentBase.shortMenu.shortMenuActive(false);
		// Hide uses the negative moveY that the end of the rise leaves behind. A rise cut short
		// still has a positive step, so it is set here.
		if(0 < moveY) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		// The actual motion and teardown happen in Update once isAnime is set.
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// The translate is relative to the current position, so calling this twice moves the popup
	/// twice as far.
	/// </summary>
	public void SetInitPosition() {
		gameObject.transform.Translate(0, initPosY, 0);
	}

	/// <summary>
	/// The step is applied every frame without time scaling, so the slide speed depends on frame
	/// rate.
	/// </summary>
	void Update() {
		if(isAnime) {
			AppGameData gd = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime) {
			case 1:
				if(0 < moveY) {
					// When the rise overshoots 0, the popup is snapped to the origin and moveY is
					// preset to the downward step that Hide relies on.
					if(0 < gameObject.transform.position.y) {
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						moveY = -consMoveY * gd.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// When the popup reaches initPosY, moveY is reset upward and the GUI is torn down.
				// The popup is then parked back at the origin for the next Rise.
				if(gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false);
					moveY = consMoveY * gd.m_screenGUIRect.height;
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

	/// <summary>
	/// Points the arrow at the yes button's lower-right corner by offsetting half of the button's
	/// local scale, slightly in front of it. The yes button's handlers are replaced with a fresh
	/// set.
	/// </summary>
	public void setTutoPresent050(TutorialPresent.Scene nextTutoScene) {


		tutoCursor.transform.position = yesBtn.transform.position;
		tutoCursor.transform.Translate(yesBtn.transform.localScale.x/2,-yesBtn.transform.localScale.y/2,-0.0002f);

		tutoCursor.SetActive(true);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnMoveFuncs = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		btnMoveFuncs.onDown = OnBtnDown;
		btnMoveFuncs.onUp = OnBtnUp;
		btnMoveFuncs.onExit = OnBtnExit;

		// A tap plays the confirm sound, sets the parent tutorial's scene to nextTutoScene, shows
		// a white mini message with the target user's name via Rise(10), and hides the arrow.
		btnMoveFuncs.onUpAsButton = (GUI3DTextureBase g) => {

			SingletonAudio<SoundPlayer>.instance.playSE("ok");
			parentBase.tutorialPresent.scene = nextTutoScene;
			string explanation = targetUser.name + "にプレゼントを贈りました。";
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(explanation);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10);
			tutoCursor.SetActive(false);

			return;
		};


		// This replaces the yes button's handlers, so OnYes is no longer its release handler.
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(btnMoveFuncs);
	}



}
