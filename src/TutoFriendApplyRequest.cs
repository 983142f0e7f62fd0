/*
 * Builds and animates a tutorial popup that asks the player to approve a friend request.
 * Instantiate creates a hidden child object under the tutorial parent and runs Init, which
 * converts the dialog size from screen fractions to screen units. setActive(true) runs InitView,
 * which packs the button images into one atlas and builds the window, a screen curtain, three text
 * labels, three buttons and an arrow cursor under GUI; setActive(false) destroys them and their
 * materials. Rise shifts the view down by initPosY and lets Update slide it up to the origin. Hide
 * slides it down until it passes initPosY, then tears it down. setTutoFriendEntry160 points the
 * cursor at the yes button and rewires its release to advance the tutorial scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Meant to be created through the static Instantiate below, not placed in a scene, because Init
/// must receive the tutorial parent before any other method runs.
/// </summary>
public class TutoFriendApplyRequest : MonoBehaviour
{
	// 「否」ボタンのゲームオブジェクト
	public GameObject nullpopBG;
	// ポップアップの背景を作成するゲームオブジェクトの配列
	public List<GameObject> popBGs;	
	// メッセージボックスの親ビューオブジェクト
	public GameObject parentPopBG;	
    // ダイアログ背景板マテリアル
	public Material matPopBG;
	// ダイアログのサイズ
	public float popBGWidth = 0.48535f;
	/// <summary>
	/// Both sizes start as fractions of the screen; Init multiplies them in place, so on a 640x960
	/// screen they become about 310.6 by 838.0.
	/// </summary>
	public float popBGHeight = 0.87291f;
	// ビューの初期状態の生成フラグ
	public bool initCreateFlag = true;
	
	// 画面の移動するピクセル数
	public float consMoveY;
	/* 使用テクスチャデータ関連 */
	// 画像パスの一覧
	public string[] textureImagePaths;
	// 画像データの一覧
	public Texture2D[] texBase;
	// それらを結合したメインのテクスチャ
	public Texture2D texMain;
	// テクスチャに各画像データを貼り付けた際のUV座標の一覧
	public Rect[] rectUVs;
	// 共有のマテリアル
	public Material baseMaterial;
	// 共有のテキストマテリアル(文字フォント専用)
	public Material baseTextMaterial;
	
	/// <summary>
	/// Set only by Init; setActive uses its shortMenu, and the yes-button handler from
	/// setTutoFriendEntry160 writes the tutorial scene through it.
	/// </summary>
	public TutorialBase parentBase {get; private set;}
	public myHomeBase myHomeParentBase {get; private set;}
	/* ビューのオブジェクト */
	public GameObject GUI {get; private set;}
	/// <summary>
	/// InitView reads name from this when it builds the text, so SetInfo has to be called before
	/// setActive(true) for the chosen user's name to appear.
	/// </summary>
	public UserStatus userStatus;
	public GameObject title {get; private set;}
	public GameObject explain1 {get; private set;}
	public GameObject explain2 {get; private set;}
	public GameObject explain3 {get; private set;}
	public GameObject nameBG {get; private set;}
	public GameObject yesBtn {get; private set;}
	public GameObject noBtn {get; private set;}
	public GameObject cancelBtn {get; private set;}
	public GameObject explainObj {get; private set;}
	/* アニメーション変数 */	
	public bool isAnime	{get; private set;}
	/// <summary>
	/// 1 while sliding up, -1 while sliding down; Update picks its stop test by this value.
	/// </summary>
	public int dirAnime	{get; private set;}
	/// <summary>
	/// Vertical distance the view moves each frame while isAnime is true; its sign tells Update and
	/// Hide which way it is going.
	/// </summary>
	public float moveY {get; private set;}
	/// <summary>
	/// Off-screen start height, -(popBGHeight + screen height) / 2; with 838 and 960 it is -899,
	/// enough to put the window's top edge below the screen's bottom.
	/// </summary>
	public float initPosY {get; private set;}
	public GameObject CurtainDefault3D {get; private set;}

	public GameObject tutoCursor{get; private set;}
	
	/// <summary>
	/// The returned view is inactive, because Init switches it off; nothing is built until
	/// setActive(true).
	/// </summary>
	public static TutoFriendApplyRequest Instantiate(TutorialBase parent)
	{
		//ビューの親オブジェクト生成
		GameObject view = new GameObject("TutoFriendApplyRequest");
		
		//パーツを親ビューの子供に設定
		view.transform.parent = parent.transform;
		
		//指定クラスのスクリプトをアタッチ
		view.AddComponent<TutoFriendApplyRequest>();
		// Init must run before the component is handed out, since it stores the parent and scales
		// the dialog size.
		view.GetComponent<TutoFriendApplyRequest>().Init(parent);
		
		return view.GetComponent<TutoFriendApplyRequest>();
	}
	
	//**************************************
	/// <summary>
	/// 初期化
	/// </summary>
	//**************************************	
	public void Init(TutorialBase parent)
	{
		this.parentBase = parent;
		// 移動ピクセル数
		consMoveY = 100.0f;
		//ダイアログのサイズ
		popBGWidth  *= AppFunc.Instance().getGameData().m_screenRect.width;
		// Done once per instance; a second Init would scale the already scaled values again.
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		// Filled by setNinePlanePopWindow in InitView with the window's slice objects.
		popBGs = new List<GameObject>();
		userStatus = new UserStatus();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// The view stays hidden until setActive(true) builds it and Rise moves it in.
		base.gameObject.SetActive(false);	
	}
	
	/// <summary>
	/// インスタンスが破棄される時に呼ばれます。
	/// </summary>
	public void OnDestroy()
	{
		// テクスチャ破棄
		Destroy(this.texMain);
		// マテリアル破棄
		Destroy(this.baseMaterial);
		// Destroying the view also hides it through setActive(false), which releases the remaining
		// objects and hides the short menu.
		Destroy(this.baseTextMaterial);
		
		// ビューの状態を非表示に強制設定
		this.setActive(false);
	}
	
	//**************************************
	/// <summary>
	/// ビューの表示状態を設定
	/// </summary>
	/// <param name='isActive'>
	/// 表示状態
	/// </param>
	//**************************************
    public void setActive(bool isActive)
	{
		// Activation comes first, so InitView in the true branch builds its children under an
		// active object.
		this.gameObject.SetActive(isActive);
		
        // GUI owns the labels, buttons, hidden backdrop and cursor, so destroying it removes all
        // of them; the curtain is not under GUI and is destroyed on its own.
        if(isActive == false)
        {
            Destroy(this.texMain);
            Destroy(this.baseMaterial);
            Destroy(this.baseTextMaterial);
			
			Destroy(this.parentPopBG);
			Destroy(this.matPopBG);
            Destroy(this.GUI);
			
			Destroy(this.CurtainDefault3D);
			// The short menu is switched off whether the view is being shown or hidden.
			this.parentBase.shortMenu.shortMenuActive(false, false);
		}
		else
        {
			// Each showing builds a new atlas and new objects, which is why hiding destroys them.
			this.InitView();
			
			// 使用していないリソースの解放
			Resources.UnloadUnusedAssets();
			//スクリーンローダを解除
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			this.parentBase.shortMenu.shortMenuActive(false, false);
        }
	}
	
	//**************************************
	///<summary>
	/// ビューの初期化
	///</summary>
	//**************************************
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
			
		// These delegate objects are passed to the widgets; their handler fields are reassigned
		// between button creations further down.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textBaseOnMouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureBaseOnMouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		/*-- 共通コンポーネント --*/
		//座標パラメータ初期化
		Vector3 param_gameobj_parent_position = new Vector3(0.0f,0.0f,0.0f);
		
		// GUI
		GUI = new GameObject("GUI");
		// Every widget built below is parented under GUI so one Destroy in setActive(false)
		// removes them together.
		GUI.transform.parent = this.transform;
	
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		// グラフィックの命名、命名したものはLoadPath()で指定の名前を読み込みテクスチャにパックされます。
		textureImagePaths = new string[]
		{
			// 空のグラフィック
			"Image/null",								//0
			"Image/black_alpha",						//1
			"Image/GUI/Button/button_022_0",			//2
			"Image/GUI/Button/button_022_1",			//3
			
			"Image/GUI/Button/button_030_0",			//4
			"Image/GUI/Button/button_030_1",			//5
			"Image/GUI/Button/button_031_0",			//6
			"Image/GUI/Button/button_031_1",			//7
			
			"Image/GUI/Parts/parts_024",				//8
		};
		
		// 指定したパスの画像を読み込みます。
		texBase = new Texture2D[textureImagePaths.Length];
		// The array order matters: later code selects images by index, 0 for the hidden backdrop,
		// 1 for the curtain, 2/3 for yes, 4/5 for no and 6/7 for cancel.
		for(int i = 0;i < textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// 未使用のテクスチャを作成し、textureImagePathsに記録されている画像データを全て貼り付けます。
		texMain = new Texture2D(0, 0);
		// PackTextures packs with 1 pixel of padding and at most 4096 pixels per side; the
		// returned rects keep the input order, so rectUVs[i] belongs to textureImagePaths[i].
		rectUVs = texMain.PackTextures(texBase, 1, 4096,false);

		// メインマテリアルのテクスチャを texMain に変更
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// All textured widgets below draw from this one atlas material.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// 画像情報の保管領域を開放
		for(int i = 0;i < textureImagePaths.Length; i++){
			// The packed pixels now live in texMain, so the loaded source images are no longer
			// referenced here.
			texBase[i] = null;
		}
		
		// ゴミ箱を空にメモリを解放
		System.GC.Collect();
		
		
		AppTextureData tex = AppFunc.Instance().getTextureData();
		// Separate material for the window, released in setActive(false) with the atlas material.
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the window_008 nine-slice background at popBGWidth by popBGHeight under
		// parentPopBG, adding each slice to popBGs.
		CommonFunc.Instance().setNinePlanePopWindow(
				tex.popPath["window_008"],
				tex.popTexture["window_008"],
				popBGWidth, popBGHeight,
				0, 1.0f,
				popBGs,
				tex.popRcUvs["window_008"], 
				parentPopBG, 
				gameData.m_ScaleGUI, matPopBG, 
				FilterMode.Bilinear, 
				false, textureBaseOnMouseDel
				);
		// Every label and button below is positioned relative to this window centre.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 6f));

        //  「否」ボタンの作成(この上にポップアップボタンは配置)
        Rect[] nullbgUV = new Rect[1];
        int[] nullbgUVIndex = new int[1];
        // Index 0 picks the empty image's rect from the atlas.
        nullbgUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nullbgUVIndex);
        nullpopBG = GUI3DTextureBase.Instantiate(((int)GUI3DTextureBase.TextureIndex.BG),
                                                 new Vector3(0.0f, 0.0f, 5f),
                                                 nullbgUV,
                                                 textureImagePaths[nullbgUVIndex[0]],
                                                 baseMaterial,
                                                 gameData.m_ScaleGUI,
                                                 textureBaseOnMouseDel,
                                                 GUIDefine.GUIAnchor.MiddleCenter,
                                                 false,
                                                 -1);
        nullpopBG.transform.parent = GUI.transform;
        // From here on baseMaterial is the material the new widget renders with, and the following
        // widgets and setActive(false) use that one.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // Built but kept hidden.
        nullpopBG.SetActive(false);
		
        //スクリーンカーテンマテリアルの設定
        nullbgUV = new Rect[1];
        // Index 1 is the semi-transparent black image used for the curtain.
        nullbgUVIndex = new int[] { 1 };

        nullbgUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nullbgUVIndex);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(((int)GUI3DTextureBase.TextureIndex.BG),
                                                 new Vector3(0.0f, 0.0f, 0f),
                                                 nullbgUV,
                                                 textureImagePaths[nullbgUVIndex[0]],
                                                 baseMaterial,
                                                 gameData.m_ScaleGUI,
                                                 textureBaseOnMouseDel,
                                                 GUIDefine.GUIAnchor.MiddleCenter,
                                                 false,
                                                 -1);
        // Pushes the curtain along z by the window's depth plus 0.00001, so it sits just behind
        // the window.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        // Scaled to cover the whole screen behind the dialog.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);
		

        // タイトル
        int tempStringSize = (int)(60);
		Vector3 pos = new Vector3(0.0f,0.0f,0.0f);
        string inputText = "−友達申請承認確認−";
		
		// Each label starts at the window centre, moves by half the window size to its bottom-left
		// corner, then moves up by a fraction of the height: 0.92 of 838 is about 771, roughly 352
		// above the centre.
		title = GUI3DTextBase.Instantiate(0, inputText, pos, TextAnchor.MiddleCenter, TextAlignment.Center, tempStringSize, Color.black, textBaseOnMouseDel, null);
        title.transform.position = this.parentPopBG.transform.position;
		// The -0.0001 z step draws the text in front of the window.
		title.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
			float x = popBGWidth * 0.5f;
			float y = popBGHeight * 0.92f;
			title.transform.Translate (new Vector3 (x, y, 0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so the text does not take clicks.
		title.layer = 2;
		title.transform.parent = GUI.transform;

        // Later labels and teardown share the material this first label created.
        this.baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // ID
        tempStringSize = 54;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        // The name is copied into the text here, so a later SetInfo does not change what is shown.
        inputText = "この人からの\n友達申請をOKしますか？\nOKすると\nあなたの友達リストに\n" + userStatus.name + "さんが加わります。\n";

        explain2 = GUI3DTextBase.Instantiate(0, inputText, pos, TextAnchor.UpperCenter, TextAlignment.Center, tempStringSize, Color.black, textBaseOnMouseDel, this.baseTextMaterial);
        explain2.transform.position = this.parentPopBG.transform.position;
		explain2.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
			x = popBGWidth * 0.5f;
			y = popBGHeight * 0.82f;
			explain2.transform.Translate (new Vector3 (x, y, 0f));
        explain2.layer = 2;
        explain2.transform.parent = GUI.transform;

        // 説明
        tempStringSize = 54;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        inputText = "友達リストにいる人とは\n農園を手伝ったり、\nプレゼントを贈りあったりできます。\n";
		
        // Same placement scheme, lower in the window at 0.46 of its height.
        explain3 = GUI3DTextBase.Instantiate(0, inputText, pos, TextAnchor.UpperCenter, TextAlignment.Center, tempStringSize, Color.black, textBaseOnMouseDel, this.baseTextMaterial);
        explain3.transform.position = this.parentPopBG.transform.position;
		explain3.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
			x = popBGWidth * 0.5f;
			y = popBGHeight * 0.46f;
			explain3.transform.Translate (new Vector3 (x, y, 0f));
        explain3.layer = 2;
        explain3.transform.parent = GUI.transform;

		/*-- はい --*/
		textureBaseOnMouseDel.onDown = OnBtnDown;
		textureBaseOnMouseDel.onUp = OnBtnUp;
		textureBaseOnMouseDel.onExit = OnBtnExit;
		textureBaseOnMouseDel.onUpAsButton = null;
		
		Rect[] bgUV = new Rect[2];
		// First index is the normal image, second the pressed one; OnBtnDown shows index 1 and
		// release or exit shows index 0.
		int[] bgUVIndex = new int[] { 2, 3 };
		
		bgUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, bgUVIndex);
		// pos is the origin here; the real position is set right after.
		yesBtn = GUI3DTextureBase.Instantiate(((int)GUI3DTextureBase.TextureIndex.THEN),
		                                          pos,
		                                          bgUV,
		                                          textureImagePaths[bgUVIndex[0]],
		                                          baseMaterial,
		                                          gameData.m_ScaleGUI,
		                                          textureBaseOnMouseDel,
		                                          GUIDefine.GUIAnchor.MiddleCenter,
		                                          false,
		                                          -1);
		yesBtn.transform.position = this.parentPopBG.transform.position;
		yesBtn.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
			// yes goes at 0.8 of the width, cancel at 0.2 and no at 0.5, all at 0.15 of the height
			// along the bottom.
			x = popBGWidth * 0.8f;
			y = popBGHeight * 0.15f;
			yesBtn.transform.Translate (new Vector3 (x, y, 0f));
		yesBtn.transform.parent = GUI.transform;
	  
		/*-- OK-- */
		textureBaseOnMouseDel.onDown = null;
		textureBaseOnMouseDel.onUp = null;
		textureBaseOnMouseDel.onExit = null;
		
		bgUV = new Rect[2];
		bgUVIndex = new int[] { 6, 7};
		
		bgUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, bgUVIndex);
		cancelBtn = GUI3DTextureBase.Instantiate(((int)GUI3DTextureBase.TextureIndex.CANCEL),
		                                          pos,
		                                          bgUV,
		                                          textureImagePaths[bgUVIndex[0]],
		                                          baseMaterial,
		                                          gameData.m_ScaleGUI,
		                                          textureBaseOnMouseDel,
		                                          GUIDefine.GUIAnchor.MiddleCenter,
		                                          false,
		                                          -1);
		cancelBtn.transform.position = this.parentPopBG.transform.position;
		cancelBtn.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
			x = popBGWidth * 0.2f;
			y = popBGHeight * 0.15f;
			cancelBtn.transform.Translate (new Vector3 (x, y, 0f));
		cancelBtn.transform.parent = GUI.transform;

		//いいえ -> おいとく
		bgUV = new Rect[2];
		bgUVIndex = new int[] { 4, 5};
		bgUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, bgUVIndex);
		this.noBtn = GUI3DTextureBase.Instantiate(((int)GUI3DTextureBase.TextureIndex.CANCEL),
		                                          pos,
		                                          bgUV,
		                                          textureImagePaths[bgUVIndex[0]],
		                                          baseMaterial,
		                                          gameData.m_ScaleGUI,
		                                          textureBaseOnMouseDel,
		                                          GUIDefine.GUIAnchor.MiddleCenter,
		                                          false,
		                                          -1);
		this.noBtn.transform.position = this.parentPopBG.transform.position;
		this.noBtn.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
			x = popBGWidth * 0.5f;
			y = popBGHeight * 0.15f;
			this.noBtn.transform.Translate (new Vector3 (x, y, 0f));
		this.noBtn.transform.parent = this.GUI.transform;

		// Arrow sprite used to point the player at a button during the tutorial.
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		// Width and height follow the GUI scale, shrunk to three quarters; depth is unchanged.
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * gameData.m_ScaleGUI * 0.75f,
		                                                                  tutoCursor.transform.localScale.y * gameData.m_ScaleGUI * 0.75f,
		                                                                  tutoCursor.transform.localScale.z);
		// Placed on the yes button and nudged in front of it; setTutoFriendEntry160 moves it
		// again.
		tutoCursor.transform.position = this.yesBtn.transform.position;
		tutoCursor.transform.Translate (0f, 0f, - 0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = this.GUI.transform;
		
		// 画面の初期位置算出
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2 ;
	}
	
	/// <summary>
	/// 選択したユーザのステータスを保持する
	/// temp - 選択したユーザのステータス
	/// </summary>
	public void SetInfo(UserStatus temp)
	{
		// Must precede setActive(true), since the name is read only while the view is built.
		userStatus = temp;
	}
	
	/// <summary>
	/// はいボタンを押した時
	/// gui - 押されたボタン
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		// A button with id 0 plays the cancel sound; any other id plays the ok sound.
		if (gui.id == 0)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("cancel");
		}
		else
		{
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
		}
		
		// 選択状態解除
		gui.ChangeTexture(0);
		
		// ダイアログを隠す
		CommonFunc.Instance().debugLog("OnYes" + userStatus.id);
		Hide ();
	}
	
	/// <summary>
	/// Plays the back sound, clears the pressed image and starts the slide down.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		
		// 選択状態解除
		gui.ChangeTexture(0);
		// ダイアログを隠す
		Hide ();
	}
	
	public void OnBtnDown(GUI3DTextureBase gui)
    {		
		// Shows the pressed image, the second rect given when the button was built.
		gui.ChangeTexture(1);
    }
	
	public void OnBtnUp(GUI3DTextureBase gui){
		// Restores the normal image on release.
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit (GUI3DTextureBase gui)
    {
		// Restores the normal image if the pointer leaves the button while pressed.
		gui.ChangeTexture(0);
    }
	
    /// <summary>
    /// 画面を上へ移動させる
    /// </summary>
    public void Rise()
    {
		// Uses the curtain made in InitView, so setActive(true) has to come first.
		CurtainDefault3D.SetActive(true);
       // Moves relative to the current position; Update resets the view to the origin at the end
       // of each slide, so each Rise starts from there.
       this.SetInitPosition();
       this.gameObject.SetActive(true);
     
       this.dirAnime = 1;
       this.isAnime = true;
        
		// With consMoveY 100 and initPosY -899, Update reaches y 1 after nine frames and snaps to
		// the origin.
		this.moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
        
    }
	
	/// <summary>
    /// 画面を下へ移動させる
    /// </summary>
    public void Hide()
    {
        // Only a view still moving up gets the downward speed here; after a finished rise moveY is
        // already negative and is kept.
        if(this.moveY > 0){
            this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        // Hide just starts the slide; Update does the teardown when the view is off screen.
        this.dirAnime = -1;
        this.isAnime = true;        
    }

    
    /// <summary>
    /// 画面上部の説明を表示するように
    /// </summary>
    public void SetInitPosition()
    {
        //画面を移動させる
        this.gameObject.transform.Translate (0f, this.initPosY, 0f);
    }
    
    /// <summary>
    /// 更新関数
    /// </summary>
    void Update()
    {
        // Nothing moves until Rise or Hide sets isAnime.
        if(this.isAnime == true)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();

            // The step is applied before the stop test, so the view can pass its target by up to
            // one step before being snapped.
            this.gameObject.transform.Translate (0f, this.moveY, 0f);
                
            switch(this.dirAnime)
            {
                //上
                case 1:
                    // Stops only while moving up; if Hide interrupted the rise, moveY is negative
                    // and the case -1 branch ends the slide instead.
                    if(this.moveY > 0){
                    if( this.gameObject.transform.position.y > 0f)
                    {
                        // Snaps to the origin and stores the downward speed that a later Hide
                        // keeps.
                        this.gameObject.transform.position = new Vector3(0.0f, 0f, 0.0f);
                        this.moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						this.isAnime = false;
                    }
				}
                    break;
                //下
                case -1:
                    // Stops once the view has passed initPosY; moveY must already be negative
                    // here, which the end of the rise or Hide makes sure of.
                    if(this.gameObject.transform.position.y <= this.initPosY){
						// Clears any loading indicator before the view is removed.
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        // Left positive for the next showing; Rise sets it again to consMoveY.
                        this.moveY = consMoveY * gameData.m_screenGUIRect.height;
                        this.isAnime = false;
                        // Destroys GUI, the curtain and the materials, so showing the view again
                        // needs setActive(true) to rebuild them.
                        setActive(false);
                        this.CurtainDefault3D.SetActive(false);
                        this.gameObject.SetActive(false);
                        // Back at the origin so the next SetInitPosition offset starts from zero.
                        this.gameObject.transform.position = new Vector3(0.0f, 0f, 0.0f);
				}
                    break;
            }
        }
    }
	/// <summary>
	/// Moves the cursor right by half the yes button's x scale and down by half its y scale, then
	/// shows it.
	/// </summary>
	public void setTutoFriendEntry160(TutorialFriendEntry.Scene nextTutoScene){
		this.tutoCursor.transform.position = this.yesBtn.transform.position;
		this.tutoCursor.transform.Translate (this.yesBtn.transform.localScale.x / 2, - this.yesBtn.transform.localScale.y / 2, 0);
		this.tutoCursor.SetActive (true);
		
		// A fresh delegate replaces the yes button's handlers; the other buttons keep theirs.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureBaseOnMouseDel = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		textureBaseOnMouseDel.onDown = this.OnBtnDown;
		textureBaseOnMouseDel.onUp = this.OnBtnUp;
		textureBaseOnMouseDel.onExit = this.OnBtnExit;
		// Releasing the button advances the tutorial to nextTutoScene and hides the cursor; it
		// does not call Hide, so the dialog stays open.
		textureBaseOnMouseDel.onUpAsButton = (GUI3DTextureBase g) => 
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
			
			// チュートリアルを次のシーンへ進める
			this.parentBase.tutorialFriendEntry.scene = nextTutoScene;
			this.tutoCursor.SetActive (false);
			return;
		};
		// From here on the yes button runs these handlers instead of those set in InitView.
		this.yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc (textureBaseOnMouseDel);
	}
}
