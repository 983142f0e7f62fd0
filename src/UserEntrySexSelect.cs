/*
 * Shows the sex selection step of user registration: a background, a prompt on a comment plate, a
 * back button, and male and female avatars with a select button under each. The avatars are
 * dressed from the parent's userWearMan and userWearWom. The lifecycle matches the intro screen:
 * Init hides the object, setActive(true) builds the view through InitView from a freshly packed
 * eight-image atlas, and setActive(false) destroys the atlas, the materials and the GUI tree. The
 * back button returns to the parent's name input screen. A sex button stores its id as
 * parentBase.userSex and moves on to the clothes screen, which is first set to the Face category
 * and then prepared by four setup calls.
 */
using System;
using System.Xml.XPath;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.BZip2;

using UnityEngine;

/// <summary>
/// Each field below is filled by InitView and is released or replaced on the next teardown and
/// build.
/// </summary>
public class UserEntrySexSelect : MonoBehaviour {

	//リファレンス
	public UserEntryBase		parentBase					{get; private set;}			//ユーザー登録ベース
	public GameObject			GUI							{get; private set;}			//GUIリファレンス
	public GameObject			background					{get; private set;}			//バック
	public GameObject			backBtn						{get; private set;}			//戻るボタン
	public GameObject			comment						{get; private set;}			//コメント
	public GameObject			commentBG					{get; private set;}			//コメント背景
	public GameObject			avatarMan					{get; private set;}			//アバター　男
	public GameObject			avatarWmn					{get; private set;}			//アバター　女
	public GameObject			manBtn						{get; private set;}			//男選択ボタン
	public GameObject			wmnBtn						{get; private set;}			//女選択ボタン
	/// <summary>
	/// Stays null in the code of this class.
	/// </summary>
	public UserWearAvatar		wearAvatar					= null;
	
	//テクスチャパス
	public string[]				textureImagePaths;
	/// <summary>
	/// Eight source images, one per textureImagePaths entry, dropped right after packing.
	/// </summary>
	public Texture2D[]			texBase;
	public Texture2D			texMain;
	/// <summary>
	/// rectUVs[i] is the atlas rect of textureImagePaths[i]; guiIndexRect values index into it.
	/// </summary>
	public Rect[]				rectUVs;
	
	public UnityEngine.Material	baseMaterial;
	/// <summary>
	/// Taken from the prompt text's renderer so teardown can destroy it.
	/// </summary>
	public UnityEngine.Material	baseTextMaterial;
	
	/// <summary>
	/// Cleared by InitView on each build.
	/// </summary>
	public bool					initCreateFlag				= true;
	
	
	//----------------------------
	//インスタンス化
	//----------------------------
	public static UserEntrySexSelect Instantiate(UserEntryBase parent) {
		GameObject obj = new GameObject("UserEntrySexSelect");
		// Parenting under parent.GUI means the parent's tree owns this screen's object.
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntrySexSelect>();
		// The component must be added before Init, which stores the parent and hides the object.
		obj.GetComponent<UserEntrySexSelect>().Init(parent);
		return obj.GetComponent<UserEntrySexSelect>();
	}

	//----------------------------
	//初期化
	//----------------------------
	public void Init(UserEntryBase parent) {

		//親設定
		parentBase = parent;
		// Hidden until setActive(true) builds the view.
		this.gameObject.SetActive(false);
	}
	
	//-----------------------
	//削除
	//-----------------------
	public void OnDestroy() {

		//データ削除
		Destroy(texMain);
		// The following setActive(false) also destroys the GUI root.
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		//非アクティブ化
		setActive(false);
	}
	
	//----------------------------
	//アクティブ設定
	//----------------------------
	public void setActive(bool isActive) {
		
		// Hide and teardown, or show and rebuild; each show creates a new atlas, new materials and
		// new controls.
		this.gameObject.SetActive(isActive);
		
		if( isActive == false ) {
			//メモリ削除
			Destroy(texMain);
			Destroy(baseMaterial);
			// Releases what the previous InitView created; the next show rebuilds all of it.
			Destroy(baseTextMaterial);
			
			//オブジェクト削除
			Destroy(GUI);
		}
		else {
			//View初期化
			InitView();
			
			//メモリ開放
			Resources.UnloadUnusedAssets();
			
			//空もやを消す
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	//-----------------------
	//View初期化
	//-----------------------
	public void InitView() {
		///////////////////////////////////////////////////////
		//Object
		///////////////////////////////////////////////////////
		AppGameData		appGameData		= AppFunc.Instance().getGameData();
		AppUserData		userData		= AppFunc.Instance().getUserData();
		
		///////////////////////////////////////////////////////
		//初期化
		///////////////////////////////////////////////////////
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		guiDelegateGUI3DTextBase		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		guiDelegateGUI3DTextureBase		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Rect[]				guiSrcRect;
		int[]				guiIndexRect;
		
		int					size			= 0;
		string				text			= string.Empty;
		
		////////////////////////////////////////////////////
		// ビュー生成
		////////////////////////////////////////////////////

		GUI					= new GameObject("GUI");
		// Every control, including both avatars, is parented here, so destroying GUI removes them
		// all.
		GUI.transform.parent								= this.transform;
		
		initCreateFlag		= false;

		// 使用するリソース、GUIに表示するリソースの指定
		textureImagePaths						= new string[]{
				"Image/GUI/Window/window_019",				//背景
				"Image/GUI/Parts/parts_024",				//コメント背景
				"Image/GUI/Button/button_162_0",			//戻るボタン
				"Image/GUI/Button/button_162_1",			//戻るボタン
				"Image/GUI/Button/button_104_0",			//男ボタン
				"Image/GUI/Button/button_104_1",			//男ボタン
				"Image/GUI/Button/button_105_0",			//女ボタン
				"Image/GUI/Button/button_105_1",			//女ボタン
		};
		
		// Sized from the path list, so adding a path adds a slot and a rect with the same index.
		texBase													= new Texture2D[textureImagePaths.Length];
		
		float x, y;
		
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i]											= (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain													= new Texture2D(0, 0);
		// 1 pixel padding and a 4096 limit. Button pairs sit at 2–3 (back), 4–5 (male) and 6–7
		// (female), normal image first.
		rectUVs													= texMain.PackTextures(texBase, 1, 4096, false);

		// One shared material over the atlas for every texture control on this screen.
		baseMaterial											= new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture								= texMain;
		baseMaterial.color										= new Color(1.0f, 1.0f, 1.0f, 1.0f);

		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			// Releasing these references lets the packed atlas be the only copy this component
			// keeps.
			texBase[i]											= null;
		}

		//メモリ解放
		System.GC.Collect();
		
		///////////////////////////////////////////////////////
		//コンポーネントセット
		///////////////////////////////////////////////////////
		
		////////////////////////////////////////////////////
		// 背景登録
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[1];
		guiIndexRect											= new int[1];
		// The default-filled new int[1] is {0}, so the background uses the window image.
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);

		background												= GUI3DTextureBase.Instantiate(
				0,
				new Vector3(0, 0, 10.0f),
				guiSrcRect,
				textureImagePaths[guiIndexRect[0]],
				baseMaterial,
				appGameData.m_ScaleGUI,
				guiDelegateGUI3DTextureBase,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1
				);
		// Layer 2 is Unity's built-in Ignore Raycast layer; the three buttons keep their default
		// layer.
		background.layer										= 2;
		background.transform.parent								= GUI.transform;
		
		// Later controls get the material that is on the background's renderer, and teardown
		// destroys that one.
		baseMaterial											= background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		///////////////////////////////////////////////////////
		//アバター
		///////////////////////////////////////////////////////
		
		////////////////////////////////////////////////////
		// ビュー生成 男
		////////////////////////////////////////////////////
		avatarMan												= (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
		// Dressed from the parent's male wear data; the same data is passed again to
		// checkOccupyTexture below.
		avatarMan.GetComponent<AvatarBase>().Init(parentBase.userWearMan, SexEnum.Man, string.Empty);
		avatarMan.GetComponent<AvatarBase>().m_sprite.PlayAtStart	= false;
		// With PlayAtStart off and EndFrame 0, the sprite is set up not to start playing by
		// itself.
		avatarMan.GetComponent<AvatarBase>().m_sprite.EndFrame		= 0;
		// 0.6 times the GUI scale on x and y, while z stays 1.
		avatarMan.transform.localScale							= new Vector3(
				appGameData.m_ScaleGUI*0.6f,
				appGameData.m_ScaleGUI*0.6f,
				1.0f
				);

		avatarMan.transform.position							= background.transform.position;
		// Moves left by a third of the background's width and down by half its height. With a
		// background scale of (12, 20), the avatar lands at (-4, -10) from the background's
		// center.
		avatarMan.transform.Translate(-background.transform.localScale.x/3f, -background.transform.localScale.y/2f, -0.0001f);
		avatarMan.layer											= 2;
		avatarMan.transform.parent								= GUI.transform;
		
		// Runs after parenting and placement, with the same wear data given to Init.
		avatarMan.GetComponent<AvatarBase>().checkOccupyTexture(parentBase.userWearMan);
		avatarMan.GetComponent<AvatarBase>().setAnimationTexture(null);
		
		////////////////////////////////////////////////////
		// ビュー生成 女
		////////////////////////////////////////////////////
		avatarWmn												= (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
		// Same setup as the male avatar, but with the parent's female wear data and SexEnum.Woman.
		avatarWmn.GetComponent<AvatarBase>().Init(parentBase.userWearWom, SexEnum.Woman, string.Empty);
		avatarWmn.GetComponent<AvatarBase>().m_sprite.PlayAtStart	= false;
		avatarWmn.GetComponent<AvatarBase>().m_sprite.EndFrame		= 0;
		avatarWmn.transform.localScale							= new Vector3(
				appGameData.m_ScaleGUI*0.6f,
				appGameData.m_ScaleGUI*0.6f,
				1.0f
				);

		avatarWmn.transform.position							= background.transform.position;
		// Mirrors the male avatar on x (+width/3), so the two stand one third left and one third
		// right of center.
		avatarWmn.transform.Translate(background.transform.localScale.x/3f, -background.transform.localScale.y/2f, -0.0001f);
		avatarWmn.layer											= 2;
		avatarWmn.transform.parent								= GUI.transform;
		
		avatarWmn.GetComponent<AvatarBase>().checkOccupyTexture(parentBase.userWearWom);
		avatarWmn.GetComponent<AvatarBase>().setAnimationTexture(null);

		////////////////////////////////////////////////////
		// コメント背景ビュー生成
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[1];
		guiIndexRect											= new int[]{1};
		// Index 1 selects the comment plate image.
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		commentBG												= GUI3DTextureBase.Instantiate(
				0,
				new Vector3(0, 0, 10.0f),
				guiSrcRect,
				textureImagePaths[guiIndexRect[0]],
				baseMaterial,
				appGameData.m_ScaleGUI,
				guiDelegateGUI3DTextureBase,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1
				);
		// Placed at (0.5, 0.9) through the helper, at the background's depth.
		commentBG.transform.position							= CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.9f, background.transform.position.z));
		commentBG.transform.Translate(0.0f, 0.0f, -0.0001f);
		commentBG.layer											= 2;
		commentBG.transform.parent								= GUI.transform;

		////////////////////////////////////////////////////
		// コメントビュー生成
		////////////////////////////////////////////////////
		size													= 56;
		// Centered one-line prompt; its position is copied from the plate below.
		text													= "性別を選んでください";
		comment													= GUI3DTextBase.Instantiate(
				0,
				text,
				new Vector3(0, 0, 10.0f),
				TextAnchor.MiddleCenter,
				TextAlignment.Center,
				size,
				Color.black,
				guiDelegateGUI3DTextBase,
				null
				);
		// Starting from the plate's already offset position, the next step places the text a
		// further -0.0001 in z.
		comment.transform.position								= commentBG.transform.position;
		x														= 0.0f;
		y														= 0.0f;
		comment.transform.Translate(x, y, -0.0001f);
		comment.layer											= 2;
		comment.transform.parent								= GUI.transform;

		// Kept so teardown can destroy the text renderer's material.
		baseTextMaterial										= comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// ボタンイベント関数登録

		guiDelegateGUI3DTextureBase.onDown						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		guiDelegateGUI3DTextureBase.onUp						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		guiDelegateGUI3DTextureBase.onExit						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		// OnName is the handler assigned here, so the back button is the control created with it
		// in place.
		guiDelegateGUI3DTextureBase.onUpAsButton				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnName);
		
		////////////////////////////////////////////////////
		// 戻るビュー生成
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[2];
		// Back button pair: normal image at index 2, pressed image at index 3.
		guiIndexRect											= new int[]{2, 3};
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		backBtn													= GUI3DTextureBase.Instantiate(
				0,
				new Vector3(0f, 0f, 0),
				guiSrcRect,
				textureImagePaths[guiIndexRect[0]],
				baseMaterial,
				appGameData.m_ScaleGUI,
				guiDelegateGUI3DTextureBase,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1
				);
		// The top-left point (0, 1); shifting by +x/2 and -y/2 pulls the button inward by half its
		// size.
		backBtn.transform.position								= CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 1.0f, background.transform.position.z));
		x														= (backBtn.transform.localScale.x)/2;
		y														= (-backBtn.transform.localScale.y)/2;
		backBtn.transform.Translate(x, y, -0.0001f);
		backBtn.transform.parent								= GUI.transform;
		
		// Replaced before the sex buttons are created, so they are built with OnBtn while onDown,
		// onUp and onExit stay the same.
		guiDelegateGUI3DTextureBase.onUpAsButton				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBtn);
		
		////////////////////////////////////////////////////
		// 男ボタンビュー生成
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[2];
		guiIndexRect											= new int[]{4, 5};
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		// Created with id 0; OnBtn casts this id to SexEnum.
		manBtn													= GUI3DTextureBase.Instantiate(
				0,
				new Vector3(0, 0, 0),
				guiSrcRect,
				textureImagePaths[guiIndexRect[0]],
				baseMaterial,
				appGameData.m_ScaleGUI,
				guiDelegateGUI3DTextureBase,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1
				);
		manBtn.transform.position								= background.transform.position;
		// The first Translate moves from the background's center to its corner by half its size on
		// each axis.
		manBtn.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0);
		x														= background.transform.localScale.x*0.4f;
		y														= background.transform.localScale.y*0.5f;
		// Then 40% of the width and 50% of the height back. With a background scale of (10, 20),
		// the net offset is (-5+4, -10+10) = (-1, 0) from the center.
		manBtn.transform.Translate(x, y, -0.0001f);
		manBtn.transform.parent									= GUI.transform;

		////////////////////////////////////////////////////
		// 女ボタンビュー生成
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[2];
		guiIndexRect											= new int[]{6, 7};
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		// Created with id 1, so pressing it sets userSex to (SexEnum)1.
		wmnBtn													= GUI3DTextureBase.Instantiate(
				1,
				new Vector3(0, 0, 0),
				guiSrcRect,
				textureImagePaths[guiIndexRect[0]],
				baseMaterial,
				appGameData.m_ScaleGUI,
				guiDelegateGUI3DTextureBase,
				GUIDefine.GUIAnchor.MiddleCenter,
				false,
				-1
				);
		wmnBtn.transform.position								= background.transform.position;
		wmnBtn.transform.Translate(-background.transform.localScale.x/2, -background.transform.localScale.y/2, 0);
		// 60% of the width gives a net offset of (+1, 0) for a (10, 20) background, mirroring the
		// male button.
		x														= background.transform.localScale.x*0.6f;
		y														= background.transform.localScale.y*0.5f;
		wmnBtn.transform.Translate(x, y, -0.0001f);
		wmnBtn.transform.parent									= GUI.transform;
		
		//余りの登録をクリア
		guiDelegateGUI3DTextureBase.onDown						= null;
		guiDelegateGUI3DTextureBase.onUp						= null;
		guiDelegateGUI3DTextureBase.onExit						= null;
		guiDelegateGUI3DTextureBase.onUpAsButton				= null;

		//ローディング表示を削除
		AppManager.GetAppManager().loadMaskActive(false);
	}

	//----------------------------
	//GUI押したとき
	//----------------------------

	//戻る
	public void OnName(GUI3DTextureBase gui) {
		//効果音
		SingletonAudio<SoundPlayer>.instance.playSE("back");

		//空を表示
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		//ボタンの色変更
		gui.ChangeTexture(0);

		//非表示
		setActive(false);

		// The view is torn down first, then the name input screen is shown.
		parentBase.userEntryInputName.setActive(true);
	}
	
	//性別選択
	public void OnBtn(GUI3DTextureBase gui) {

		//効果音
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		
		//空を表示
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		//ボタンの色変更
		gui.ChangeTexture(0);

		AppGameData		appGameData		= AppFunc.Instance().getGameData();
		
		CommonFunc.Instance().debugLog("gui "+gui.id);
		
		// The button's creation id becomes the chosen sex: 0 from the male button, 1 from the
		// female button.
		parentBase.userSex		= (SexEnum)gui.id;
		
		//非表示
		setActive(false);
		
		//着せ替え
		parentBase.userEntryClothes.setActive(true);
		
		//コンポーネント初期化
		appGameData.setClothesKind(AvatarCategoryEnum.Face);
		
		//View初期化
		parentBase.userEntryClothes.setTab();
		// These run in a fixed order after the clothes screen is active: tabs, owned items,
		// equipped items, then the list.
		parentBase.userEntryClothes.setHaveAvatar();
		parentBase.userEntryClothes.setEquipAvatar();
		parentBase.userEntryClothes.setList();
	}
	
	//ボタン押下
	public void OnBtnDown(GUI3DTextureBase gui) {
		// Shows the pressed image of the button's pair while it is held.
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui) {
		// Back to the normal image on release.
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui) {
		// Back to the normal image when the pointer leaves without releasing.
		gui.ChangeTexture(0);
	}
}
