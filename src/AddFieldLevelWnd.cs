/*
 * Builds a confirmation popup from 3D GUI meshes placed under the parent's GUI object, and slides
 * it on and off screen. Instantiate creates the host object, and Init converts the popup size from
 * screen fractions to screen units and leaves the object inactive. setActive(true) runs InitView,
 * which packs the button and title textures into one atlas material and places the window,
 * curtain, title, three text lines and two buttons; setActive(false) destroys them again. Callers
 * fill the texts and button images with setInfo, attach handlers with ChangeYesBtnFunc and
 * ChangeEndBtnFunc, and then call Rise and Hide, which Update turns into a per-frame slide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AddFieldLevelWnd : MonoBehaviour {

	public MainFarmBase parentBase{ get; private set; }

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Init multiplies these in place by the screen size, so after Init they hold absolute sizes.
	/// For example, a width of 1000 gives 403.75. Calling Init a second time would scale them
	/// again.
	/// </summary>
	public float popBGWidth = 0.40375f, popBGHeight = 0.87291f;//popBG横幅、縦幅（％）
	public GameObject GUI{get; private set;}

	//全てのオブジェクト格納
	public GameObject yesBtn{get; private set;}
	public GameObject endBtn{get; private set;}
	public GameObject title{ get; private set;}
	public GameObject explain0{ get; private set;}
	public GameObject explain1{ get; private set;}
	public GameObject explain2{ get; private set;}
	
	public bool isAnime{ get; private set;}
	/// <summary>
	/// Update stops a forward slide once y passes 0, and a backward slide once y reaches initPosY.
	/// </summary>
	public int dirAnime{ get; private set;}	//1が前進、-1が後退
	public bool initCreateFlag = true;	// 生成したかどうか
	public float moveY{ get; private set;}		//動かすY
	public float initPosY{ get; private set;}
	/// <summary>
	/// Set to 100 by Init; Rise uses it as the per-frame upward step.
	/// </summary>
	public float consMoveY;

	//3D座標
	public GameObject CurtainDefault3D{ get; private set;}

	//テクスチャ用
	public string[] textureImagePaths;		// パス
	/// <summary>
	/// Entries match textureImagePaths index for index; after packing, rectUVs[i] is the UV rect of
	/// entry i inside texMain.
	/// </summary>
	public Texture2D[] texBase;				// 統合される前
	public Texture2D texMain;				// 統合後のテクスチャ
	public Rect[] rectUVs;					// UV
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// Init leaves the object inactive with no view built, so the caller must call setActive(true)
	/// before setInfo or Rise.
	/// </summary>
	public static AddFieldLevelWnd Instantiate(MainFarmBase parent){
		GameObject dummy = new GameObject ("AddFieldLevelWnd");
		dummy.transform.parent = parent.GUI.transform;
		dummy.AddComponent<AddFieldLevelWnd> ();
		dummy.GetComponent<AddFieldLevelWnd> ().Init(parent);
		return dummy.GetComponent<AddFieldLevelWnd>();
	}

	public void Init(MainFarmBase parent){
		parentBase = parent;
		consMoveY = 100;
		popBGWidth *= (float)AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= (float)AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject> ();
		//テクスチャデータ取得
		AppGameData gameMgr = AppFunc.Instance().getGameData();

		// はじめはOFFでコンストラクトが走る（されてる？）ので、一度　ここでOFFにしとく
		this.gameObject.SetActive(false);
	}
	public void OnDestroy()
	{

		// テクスチャをいったんここで開放
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		this.setActive ( false );
	}
	/// <summary>
	/// Passing false destroys every object and material that InitView built, while the fields keep
	/// their old references. Passing true builds a fresh view, so each showing reloads and repacks
	/// the textures.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive ( isActive );
		
		//オブジェクトをすべて削除
		if (isActive == false) {
			// テクスチャをいったんここで開放
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			UnityEngine.Object.Destroy(parentPopBG);
			UnityEngine.Object.Destroy(matPopBG);
			UnityEngine.Object.Destroy(GUI);
			UnityEngine.Object.Destroy(CurtainDefault3D);
			

		}else {
			// GUI構築
			this.InitView();
			
			// 不要なアセットを開放
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
		}
		
	}
	/// <summary>
	/// Parts are placed relative to parentPopBG, so the window must be built and positioned before
	/// the title, texts and buttons.
	/// </summary>
	public void InitView(){
		//テクスチャデータ取得
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> tc = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> tex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> { onExit = OnBtnExit };
		Vector3 pos = new Vector3 (0, 0, 0);

		GUI = new GameObject ("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		this.initCreateFlag = false;

		// The order of this array fixes the atlas indices used everywhere else. Index 0 is the
		// hidden background, 1 the curtain, 2-3 and 4-5 the yes and end button pairs, and 10 the
		// title. setInfo also indexes into this array.
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",

			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",

			"Image/GUI/Parts/parts_150",
		};
		// テクスチャをロード
		texBase = new Texture2D[textureImagePaths.Length];
		for( int i=0; i<textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D) Resources.Load(textureImagePaths[i]);
		}
		
		// ロードしたテクスチャを結合して一枚の大きなテクスチャにする
		texMain = new Texture2D( 0, 0 );
		// The textures are packed with 1 pixel of padding into at most 4096 pixels, and one rect
		// is returned per input in the same order.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		// 結合して作成したテクスチャ
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1, 1, 1, 1 );
		
		
		// 引数に使用したテクスチャはここで破棄( UnityEngine.Object.Destroy( tx ); でも可 )
		for( int i=0; i<textureImagePaths.Length; i++) {
			// Only the references are cleared here; the loaded textures themselves are not
			// destroyed.
			texBase[i] = null;
		}
		System.GC.Collect();
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial (1.0f);
		// Builds a nine-slice window sized popBGWidth by popBGHeight. Its pieces go into popBGs
		// under parentPopBG, and it uses its own material, matPopBG, which setActive(false)
		// destroys separately.
		CommonFunc.Instance ().setNinePlanePopWindow (textureData.popPath["window_002_1"], textureData.popTexture["window_002_1"], 
		                                              popBGWidth, popBGHeight, 10, 1.0f, popBGs, textureData.popRcUvs["window_002_1"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, tex);
		parentPopBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.5f, 0.5f, -5.0f));
		// 下から飛び出す黒画面
		Rect[] rects = new Rect[1];
		int[] temp = new int[1];
		// temp selects which packed rects are used; {0} yields the rect of the first atlas entry.
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
		nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3(0,0,-5), rects, textureImagePaths[ temp[0] ], baseMaterial, gameData.m_ScaleGUI, tex, 
		                                         GUIDefine.GUIAnchor.MiddleCenter );
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the renderer's shared material, so all later textures share
		// it, and it is the one destroyed on teardown.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive( false );

		rects = new Rect[1];
		temp = new int[] { 1 };
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
		CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3(0,0,0), rects, textureImagePaths[ temp[0] ], baseMaterial, gameData.m_ScaleGUI, tex, 
		                                                GUIDefine.GUIAnchor.MiddleCenter );
		// A tiny z offset keeps the curtain from sharing a depth with the window.
		CurtainDefault3D.transform.Translate (0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		CurtainDefault3D.layer = 10;

		// All parts start 0.0001 toward the camera side of the window in z.
		pos = new Vector3 (0, 0, parentPopBG.transform.position.z - 0.0001f);

		rects = new Rect[1];
		temp = new int[] { 10 };
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
		title = GUI3DTextureBase.Instantiate( 0, pos, rects, textureImagePaths[ temp[0] ], baseMaterial, gameData.m_ScaleGUI, tex, 
		                                     GUIDefine.GUIAnchor.MiddleCenter);
		// Each part is first moved to the window's lower-left corner and then offset by fractions
		// of its size. With a 400×600 window, the title moves by (-200,-300) and then by
		// (200,540), ending 240 above the centre.
		title.transform.Translate (new Vector3 (-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
		var per1 = popBGWidth * 0.5f;
		var per2 = popBGHeight * 0.9f;
		title.transform.Translate (new Vector3 (per1, per2, 0.0f)); 
		title.transform.parent = GUI.transform;
		title.layer = 10;

		//---------------------
		// 説明文
		//---------------------
		string str1 = "農園を拡大すると\n平地が今より広がります";
		// Texts are placed at 80%, 60% and 40% of the window height, all horizontally centred.
		explain0 = GUI3DTextBase.Instantiate (0, str1, pos, TextAnchor.UpperCenter, TextAlignment.Center, 54, Color.black, tc, baseTextMaterial);
		explain0.transform.position = parentPopBG.transform.position;
		explain0.transform.Translate (-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		var per3 = popBGWidth * 0.5f;
		var per4 = popBGHeight * 0.8f;
		explain0.transform.Translate (per3, per4, 0.0f); 
		explain0.transform.parent = GUI.transform;
		
		explain0.layer = 10;
		explain0.GetComponent<MeshCollider>().enabled = false;
		// The material is taken from the first text so the next two texts share it.
		baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		str1 = "増やすには\n10ダイヤ必要です";
		explain1 = GUI3DTextBase.Instantiate (0, str1, pos, TextAnchor.UpperCenter, TextAlignment.Center, 54, Color.black, tc, baseTextMaterial);
		explain1.transform.position = parentPopBG.transform.position;
		explain1.transform.Translate (-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		per3 = popBGWidth * 0.5f;
		per4 = popBGHeight * 0.6f;
		explain1.transform.Translate (per3, per4, 0.0f); 
		explain1.transform.parent = GUI.transform;
		explain1.layer = 10;
		explain1.GetComponent<MeshCollider>().enabled = false;

		str1 = "畑を増やしますか？";
		explain2 = GUI3DTextBase.Instantiate (0, str1, pos, TextAnchor.UpperCenter, TextAlignment.Center, 54, Color.black, tc, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate (-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		per3 = popBGWidth * 0.5f;
		per4 = popBGHeight * 0.4f;
		explain2.transform.Translate (per3, per4, 0.0f); 
		explain2.transform.parent = GUI.transform;
		//タッチイベントを阻害するためColliderは排除しておく
		explain2.layer = 10;
		explain2.GetComponent<MeshCollider>().enabled = false;

		rects = new Rect[2];
		temp = new int[]{ 2,3};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
		// Yes uses atlas entries 2 and 3 as its normal and pressed images, and sits at 75% of the
		// width and 13% of the height. End uses 4 and 5 at 25%.
		yesBtn = GUI3DTextureBase.Instantiate( 0, pos, rects, textureImagePaths[ temp[0] ], baseMaterial, gameData.m_ScaleGUI, tex, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		yesBtn.transform.Translate (new Vector3 (-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
		var per5 = popBGWidth * 0.75f;
		var per6 = popBGHeight * 0.13f;
		yesBtn.transform.Translate (new Vector3 (per5, per6, 0.0f));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;

		rects = new Rect[2];
		temp = new int[]{ 4, 5};
		rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
		endBtn = GUI3DTextureBase.Instantiate( 0, pos, rects, textureImagePaths[ temp[0]], baseMaterial, gameData.m_ScaleGUI, tex, GUIDefine.GUIAnchor.MiddleCenter, false, -1 );
		endBtn.transform.Translate (new Vector3 (-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
		var per7 = popBGWidth * 0.25f;
		var per8 = popBGHeight * 0.13f;
		endBtn.transform.Translate (new Vector3 (per7, per8, 0.0f));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;


		// This puts the window half its own height plus half the screen height below the origin.
		// For example, a height of 600 on a 1000 screen gives -800.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2.0f;
	}

	/// <summary>
	/// 表示するを情報をセットする
	/// </summary>
	/// <param name="exptext1">説明文1</param>
	/// <param name="exptext2">説明文2</param>
	/// <param name="yesBtnImgId">YESボタンの画像番号（-1で非表示）</param>
	/// <param name="endBtnImgId">NOボタンの画像番号（-1で非表示）</param>
	/// <param name="levelMaxFlg">レベル上限かどうか</param>
	public void setInfo( string exptext1, string exptext2, int yesBtnImgId, int endBtnImgId, bool levelMaxFlg = false ){

		// Each image id selects entries id and id+1 of the atlas as the normal and pressed images.
		// The id therefore must leave id+1 inside textureImagePaths; 2 gives 2 and 3. A value of
		// -1 hides that button.
		string str = string.Empty;
		AppGameData gameData = AppFunc.Instance ().getGameData ();
		if (levelMaxFlg) {
			explain0.GetComponent<GUI3DTextBase>().ChangeText("");
		}

		str = exptext1;
		// Text is wrapped to 95% of the window width, truncated to an int. For example, 403.75
		// becomes 383.
		str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, 50, (int)(popBGWidth * 0.95f));
		explain1.GetComponent<GUI3DTextBase>().ChangeText( str );

		str = exptext2;
		str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, 50, (int)(popBGWidth * 0.95f));
		explain2.GetComponent<GUI3DTextBase>().ChangeText( str );

		if (yesBtnImgId != -1) {
			Rect[] rects;
			rects = new Rect[2];
			int[] temp = new int[]{ yesBtnImgId, yesBtnImgId + 1};
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
			yesBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
			// Resets the button to its normal image after the rects are swapped.
			yesBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
			yesBtn.SetActive(true);
		} else {
			yesBtn.SetActive(false);
		}

		if (endBtnImgId != -1) {
			Rect[] rects;
			rects = new Rect[2];
			int[] temp = new int[]{ endBtnImgId, endBtnImgId + 1};
			rects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, temp);
			endBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rects);
			endBtn.GetComponent<GUI3DTextureBase>().ChangeTexture( 0 );
			endBtn.SetActive(true);
		} else {
			endBtn.SetActive(false);
		}
	}

	/// <summary>
	/// YESボタンを押した時のデリゲートを変更する
	/// </summary>
	/// <param name="func">OnMouseDelegate型のデリゲート</param>
	public void ChangeYesBtnFunc (GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// Replaces the handler set built in InitView, which carried only onExit.
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc (func);
	}
	
	/// <summary>
	/// NOボタンを押した時のデリゲートを変更する
	/// </summary>
	/// <param name="func">OnMouseDelegate型のデリゲート</param>
	public void ChangeEndBtnFunc (GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc (func);
	}

	/// <summary>
	/// デリゲート受渡し用手動でコールするメソッド
	/// </summary>
	/// <param name="gui">GUIのゲームオブジェクト</param>
	public void OnBtnDown(GUI3DTextureBase gui){
		// Index 1 is the pressed image and 0 the normal one. Only OnBtnExit is wired in InitView;
		// the others are meant to be handed to callers' delegates.
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// 確認Windowをスライドさせます
	/// </summary>
	public void Rise()
	{
		// The curtain is shown, the window is moved down by initPosY relative to its current
		// position, and it is then shown and started rising by consMoveY per frame. This relies on
		// the object starting at the origin, where Update leaves it after each slide.
		CurtainDefault3D.SetActive(true);
		SetInitPosition ();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	/// <summary>
	/// 確認Windowスライドアウト
	/// </summary>
	public void Hide(){
		// A positive moveY means the rise has not finished, so it is swapped for a downward step.
		// After a completed rise, Update has already stored that step.
		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 0.5f * 10.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}

	public void SetInitPosition()
	{
		// The move is relative, so repeated calls without a reset would accumulate.
		gameObject.transform.Translate (0.0f, initPosY, 0.0f);

	}

	void Update () {
		if (isAnime) {
			AppGameData gameData = AppFunc.Instance ().getGameData ();
			// The step is applied once per frame with no time scaling, so the slide speed follows
			// the frame rate.
			gameObject.transform.Translate (0.0f, moveY, 0.0f);
			switch (dirAnime) {
			case 1:
				if (moveY > 0) {
					// On overshooting y = 0, the window snaps to the origin, and the downward step
					// for Hide is stored.
					if (gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3 (0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 0.5f * 10.0f;
						isAnime = false;
					}
				}
				break;
			case -1:
				// Once at or below initPosY, the window stops and tears down the view. Its
				// position is reset to the origin so that the next Rise's relative move lands at
				// initPosY again.
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					//スライドアウトしたら非表示にする
					setActive ( false );
					gameObject.SetActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.transform.position = new Vector3 (0, 0, 0);
				}
				break;
			}
		}
	}
}
