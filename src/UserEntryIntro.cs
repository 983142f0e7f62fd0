/*
 * Shows the first screen of user registration: a background, a guide figure, a speech balloon with
 * a welcome line and a next button. All of them are drawn from one texture atlas that is built
 * each time the screen is shown. Instantiate attaches the component under the parent's GUI, and
 * Init leaves it hidden. setActive(true) runs InitView, which loads five images, packs them and
 * creates each control from the atlas rects by index. Pressing next runs setActive(false), which
 * destroys the atlas, the materials and the GUI tree, and then the parent's agreement screen is
 * shown, so every later show rebuilds from scratch.
 */
using System;
using System.Xml.XPath;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.BZip2;

using UnityEngine;

public class UserEntryIntro : MonoBehaviour {

	//リファレンス
	public UserEntryBase		parentBase					{get; private set;}			//ユーザー登録ベース
	/// <summary>
	/// Root object of every control built by InitView; destroying it in setActive(false) removes
	/// the whole view at once.
	/// </summary>
	public GameObject			GUI							{get; private set;}			//GUIリファレンス
	public GameObject			background					{get; private set;}			//バック
	public GameObject			tutor						{get; private set;}			//番長
	public GameObject			balloon						{get; private set;}			//フキダシ
	public GameObject			comment						{get; private set;}			//説明文
	public GameObject			nextBtn						{get; private set;}			//次へボタン
	
	//テクスチャパス
	public string[]				textureImagePaths;
	/// <summary>
	/// Source images loaded from textureImagePaths; entries are nulled right after packing, so only
	/// the atlas keeps their pixels.
	/// </summary>
	public Texture2D[]			texBase;
	/// <summary>
	/// Atlas produced by PackTextures; rectUVs holds one UV rect per textureImagePaths entry, in
	/// the same order.
	/// </summary>
	public Texture2D			texMain;
	public Rect[]				rectUVs;
	
	/// <summary>
	/// After InitView this points at the material taken from the background's renderer, and
	/// teardown destroys that one.
	/// </summary>
	public UnityEngine.Material	baseMaterial;
	public UnityEngine.Material	baseTextMaterial;

	/// <summary>
	/// Cleared by InitView on each build.
	/// </summary>
	public bool					initCreateFlag				= true;
	
	
	//----------------------------
	//インスタンス化
	//----------------------------
	public static UserEntryIntro Instantiate(UserEntryBase parent) {
		// The new object is parented under the parent's GUI, so it is removed along with that
		// tree.
		GameObject obj = new GameObject("UserEntryIntro");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntryIntro>();
		// AddComponent runs first so the lookup finds the component; Init then stores the parent
		// and hides the object.
		obj.GetComponent<UserEntryIntro>().Init(parent);
		return obj.GetComponent<UserEntryIntro>();
	}

	//----------------------------
	//初期化
	//----------------------------
	public void Init(UserEntryBase parent) {

		//親設定
		parentBase = parent;
		// Starts hidden; nothing is built until setActive(true) calls InitView.
		this.gameObject.SetActive(false);
	}

	//-----------------------
	//削除
	//-----------------------
	public void OnDestroy() {

		//データ削除
		Destroy(texMain);
		// setActive(false) below repeats these destroys and also destroys the GUI tree.
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		//非アクティブ化
		setActive(false);
	}

	//----------------------------
	//アクティブ設定
	//----------------------------
	public void setActive(bool isActive) {
		// The active state changes before the branch, so on show InitView builds into an already
		// active object.
		this.gameObject.SetActive(isActive);
		if( isActive == false ) {
			//メモリ削除
			Destroy(texMain);
			Destroy(baseMaterial);
			// Destroying the GUI root also takes down every child control created in InitView.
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
		// Parenting under this component's object ties the view to this screen's active state.
		GUI.transform.parent				= this.transform;
		
		initCreateFlag		= false;

		// 使用するリソース、GUIに表示するリソースの指定
		textureImagePaths											= new string[]{
				"Image/GUI/Window/window_019",				//背景
				"Image/GUI/Parts/parts_086",				//指導者
				"Image/GUI/Parts/parts_085",				//吹き出し
				"Image/GUI/Button/button_182_0",			//ボタン通常
				"Image/GUI/Button/button_182_1",			//ボタン押し
		};
		// One slot per path, so texBase[i] matches textureImagePaths[i] and rectUVs[i].
		texBase													= new Texture2D[textureImagePaths.Length];

		float x, y;
		
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i]											= (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain													= new Texture2D(0, 0);
		// Packs with 1 pixel padding into an atlas of at most 4096 pixels per side; the returned
		// rects follow the texBase order, so index 0 is the background and indices 3 and 4 are the
		// two button images.
		rectUVs													= texMain.PackTextures(texBase, 1, 4096, false);
		
		// All texture controls on this screen share this one material, so they all sample the same
		// atlas.
		baseMaterial											= new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture								= texMain;
		baseMaterial.color										= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			// Dropping these references lets the collect call and the later UnloadUnusedAssets in
			// setActive(true) release the separate source images.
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
		// new int[1] holds a single 0, so the background takes rectUVs[0], the window image.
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
		// Layer 2 is Unity's built-in Ignore Raycast layer; the next button, by contrast, keeps
		// its default layer.
		background.layer										= 2;
		background.transform.parent								= GUI.transform;
		
		// From here on the controls receive the material that is actually on the background's
		// renderer.
		baseMaterial											= background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		////////////////////////////////////////////////////
		// 説明者ビュー登録
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[1];
		// Index 1 selects the guide image in the atlas.
		guiIndexRect											= new int[]{1};
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		tutor													= GUI3DTextureBase.Instantiate(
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
		// setGUI3DPosition gets normalized-looking coordinates (0.2, 0.5) with the background's
		// depth, so only x and y come from the helper.
		tutor.transform.position								= CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2f, 0.5f, background.transform.position.z));
		// Depth step of -0.0001001, slightly beyond the balloon's -0.0001, so the guide and the
		// balloon never share one depth.
		tutor.transform.Translate(0.0f, 0.0f, -0.0001f*1.001f);
		tutor.layer												= 2;
		tutor.transform.parent									= GUI.transform;
		
		////////////////////////////////////////////////////
		// 吹き出しビュー登録
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[1];
		guiIndexRect											= new int[]{2};
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		balloon													= GUI3DTextureBase.Instantiate(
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
		// Places the balloon at (0.5, 0.75) at the background's depth before it is offset in z.
		balloon.transform.position								= CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.75f, background.transform.position.z));
		balloon.transform.Translate(0.0f, 0.0f, -0.0001f);
		balloon.layer											= 2;
		balloon.transform.parent								= GUI.transform;
		
		////////////////////////////////////////////////////
		// 説明文ビュー登録
		////////////////////////////////////////////////////
		size													= 60;
		// The \n gives a two-line message, left aligned inside a middle-center anchor.
		text													= "農園婚活へようこそ\nこれからあなたのことを色々教えてね！";
		comment													= GUI3DTextBase.Instantiate(
				0,
				text,
				new Vector3(0, 0, 10.0f),
				TextAnchor.MiddleCenter,
				TextAlignment.Left,
				size,
				Color.black,
				guiDelegateGUI3DTextBase,
				null
				);
		// Starting from the balloon's already offset position, the further -0.0001 step puts the
		// text at -0.0002 from the background's depth.
		comment.transform.position								= balloon.transform.position;
		x														= 0.0f;
		y														= 0.0f;
		comment.transform.Translate(x, y, -0.0001f);
		comment.layer											= 2;
		comment.transform.parent								= GUI.transform;
		
		// Kept only so teardown can destroy the text renderer's material.
		baseTextMaterial										= comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// ボタンイベント関数登録
		
		guiDelegateGUI3DTextureBase.onDown						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		// These handlers, with onDown above, are set on the shared delegate object only after the
		// static controls exist and before the next button is created, so only that button is
		// built with them in place.
		guiDelegateGUI3DTextureBase.onUp						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		guiDelegateGUI3DTextureBase.onExit						= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		guiDelegateGUI3DTextureBase.onUpAsButton				= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNext);
		
		////////////////////////////////////////////////////
		// 次へビュー生成
		////////////////////////////////////////////////////
		guiSrcRect												= new Rect[2];
		// The two atlas rects for the button, normal (3) then pressed (4); ChangeTexture(0) and
		// ChangeTexture(1) choose between them.
		guiIndexRect											= new int[]{3, 4};
		guiSrcRect												= CommonFunc.Instance().getGUI3DRectArray(rectUVs, guiIndexRect);
		
		nextBtn													= GUI3DTextureBase.Instantiate(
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
		nextBtn.transform.position								= CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		// Moves the button back by half its scale on x and y. With a scale of (2, 1), the point
		// (1.0, 1.0) shifts by (-1, -0.5), so the middle-center anchored button sits fully inside
		// that corner.
		x														= (-nextBtn.transform.localScale.x)/2;
		y														= (-nextBtn.transform.localScale.y)/2;
		nextBtn.transform.Translate(x, y, -0.0001f);
		nextBtn.transform.parent								= GUI.transform;
		
		//余りの登録をクリア
		guiDelegateGUI3DTextureBase.onDown						= null;
		// Cleared after the last Instantiate, so the delegate object carries no handlers when
		// InitView returns.
		guiDelegateGUI3DTextureBase.onUp						= null;
		guiDelegateGUI3DTextureBase.onExit						= null;
		guiDelegateGUI3DTextureBase.onUpAsButton				= null;
		
		//ローディング表示を削除
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	//----------------------------
	//GUI押したとき
	//----------------------------

	//次へ
	private void OnNext(GUI3DTextureBase gui) {
		//効果音
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		
		//空を表示
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		//ボタンの色変更
		gui.ChangeTexture(0);
		
		//非表示
		setActive(false);
		
		// This screen is torn down before the agreement screen is shown, so the two views never
		// exist at the same time.
		parentBase.userEntryAgreement.setActive(true);
	}
	
	
	//ボタン押下
	public void OnBtnDown(GUI3DTextureBase gui) {
		// Shows the pressed image while the pointer is held down.
		gui.ChangeTexture(1);
	}

	public void OnBtnUp(GUI3DTextureBase gui) {
		// Goes back to the normal image on release; OnNext also resets it before teardown.
		gui.ChangeTexture(0);
	}

	public void OnBtnExit(GUI3DTextureBase gui) {
		// Goes back to the normal image when the pointer leaves, so a cancelled press does not
		// stay highlighted.
		gui.ChangeTexture(0);
	}
}
