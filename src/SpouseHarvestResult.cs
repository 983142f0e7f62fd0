/*
 * Shows a harvest-result popup that slides up from below the screen and back down. Instantiate
 * attaches the component under the parent's GUI and runs Init, which scales the popup size to the
 * screen and leaves it inactive. setActive(true) builds the whole view in InitView: a texture
 * atlas, a nine-piece window, a curtain, a title, two texts and a button. setActive(false)
 * destroys them again. The view must be built before setInfo, ChangeEndBtnFunc or Rise, because
 * those use the objects InitView creates. Rise and Hide only set the direction and step, and
 * Update moves the popup each frame until it stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpouseHarvestResult : MonoBehaviour {
	/// <summary>
	/// Hide uses its shortMenu to turn the short menu back on.
	/// </summary>
	public MainFarmBase parentBase { get; private set; }		// 親機

	public GameObject GUI {get; private set; }
	public GameObject nullpopBG = null;
	public List<GameObject> popBGs = null;
	public GameObject parentPopBG = null;
	public Material matPopBG = null;

	public GameObject endBtn { get; private set; }			// おしりのボタン

	public GameObject title { get; private set; }
	/// <summary>
	/// 収穫の数を表示するフォント
	/// </summary>
	public GameObject explainText { get; private set; }
	/// <summary>
	/// 収穫した時の何かを表示するフォント
	/// </summary>
	public GameObject explainText00 { get; private set; }
	/// <summary>
	/// These are fractions of the screen size until Init multiplies them in place, so Init must run
	/// only once per instance. For example, 0.45962 times a screen width of 1280 gives about 588.3.
	/// </summary>
	public float popBGWidth = 0.45962f;
	public float popBGHeight = 0.79791f;
	public bool isAnime { get; private set; }
	/// <summary>
	/// Holds 1 while rising and -1 while dropping. Update reads it only while isAnime is true.
	/// </summary>
	public int dirAnime { get; private set; }
	/// <summary>
	/// Holds the per-frame y step that Update applies through Translate.
	/// </summary>
	public float moveY { get; private set; }
	public float initPosY { get; private set; }
	/// <summary>
	/// Init sets this to 100. It is the upward step per frame, and the downward step is derived
	/// from it.
	/// </summary>
	public float consMoveY;
	public GameObject CurtainDefault3D {get; private set;}
	public bool initCreateFlag = true;								// 初期化生成フラグ

	/// <summary>
	/// InitView fills these paths in a fixed order, and the uv indices used there are positions in
	/// this list and in rectUVs.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// The new object is inactive after Init, and none of its view objects exist until
	/// setActive(true).
	/// </summary>
	public static SpouseHarvestResult Instantiate(MainFarmBase parent) {
		GameObject gameObj = new GameObject ("SpouseHarvestResult");
		gameObj.transform.parent = parent.GUI.transform;
		gameObj.AddComponent<SpouseHarvestResult> ();
		gameObj.GetComponent<SpouseHarvestResult> ().Init (parent);

		return gameObj.GetComponent<SpouseHarvestResult> ();
	}
	
	public void Init(MainFarmBase parent) {
		parentBase = parent;

		consMoveY = 100;

		//--------
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject> ();

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// Starting inactive means Update does not run until the popup is shown.
		base.gameObject.SetActive (false);
	}

	public void OnDestroy(){
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive (false);
	}

	/// <summary>
	/// Passing false destroys the atlas texture, the materials and every generated view object.
	/// Passing true rebuilds all of them from scratch, so each show loads the textures again.
	/// </summary>
	public void setActive(bool isActive) {
		base.gameObject.SetActive (isActive);
		if (!isActive) {
			Destroy(texMain);
			Destroy (baseMaterial);
			Destroy(baseTextMaterial);
			Destroy (parentPopBG);
			Destroy (matPopBG);
			Destroy( GUI );
			Destroy(CurtainDefault3D);
		}
		else{
			InitView();
			// Runs after InitView has dropped its texBase references, so the source textures can
			// be freed.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
		
	public void InitView() {
		AppGameData gameData = AppFunc.Instance ().getGameData();
		AppUserData userData = AppFunc.Instance ().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseFunc2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		Vector3 pos = new Vector3(0, 0, 0);


		// Every view object hangs under this root, so one Destroy(GUI) removes the whole view.
		GUI = new GameObject ("GUI");
		GUI.transform.parent = transform;

		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		//--------
		initCreateFlag = false;

		// 画像素材読み込み
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_070",
		};
		// rectUVs[i] from PackTextures is the UV rect of textureImagePaths[i] inside texMain, with
		// 1-pixel padding and at most 4096 pixels per side.
		texBase = new Texture2D[ textureImagePaths.Length ];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		texMain = new Texture2D (0, 0);
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1, 1, 1, 1);
		// Clearing these references leaves texMain as the only copy that is still referenced.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;	// メモリからの削除用
		}
		System.GC.Collect ();

		AppTextureData textureData = AppFunc.Instance().getTextureData();		
		
//--------------
//生成ポップアップ一番奥の白背景
		
		
		// ポップアップ背景生成
		matPopBG = CommonFunc.Instance ().createMaterial (1.0f);
		CommonFunc.Instance().setNinePlanePopWindow ( // ポップアップウィンドウを作る
			textureData.popPath["window_029"],
			textureData.popTexture["window_029"], popBGWidth,  popBGHeight, 10, 1.0f,
			popBGs, textureData.popRcUvs["window_029"], parentPopBG,
			gameData.m_ScaleGUI, matPopBG,
			FilterMode.Bilinear, false, onMouseFunc2
			);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5));

		
//--------------
//背景暗                
		Rect[] rects = new Rect[1];
		int[] uv = new int[1];
		
		
		// Atlas slot 0 builds an element that is kept hidden. Its renderer's shared material then
		// replaces baseMaterial, so the curtain, title and button all share that material.
		uv[0] = 0;
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,uv);
		nullpopBG = GUI3DTextureBase.Instantiate(
			0, new Vector3(0,0,0), rects, textureImagePaths[uv[0]],
			baseMaterial, gameData.m_ScaleGUI, onMouseFunc2,
			GUIDefine.GUIAnchor.MiddleCenter
			);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		nullpopBG.SetActive(false);
		
		// The curtain uses atlas slot 1.
		uv [0] = 1 ;
		rects = CommonFunc.Instance().getGUI3DRectArray (rectUVs, uv);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(
			0, new Vector3(0,0,0), rects, textureImagePaths[uv[0]],
			baseMaterial, gameData.m_ScaleGUI, onMouseFunc2,
			GUIDefine.GUIAnchor.MiddleCenter
			);
		// Offsets the curtain in z from the popup by a tiny amount so the two do not sit at the
		// same depth.
		CurtainDefault3D.transform.Translate (0, 0, (parentPopBG.transform.position.z + 0.00001f));
		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		// Layer 10 is set on each visible part of the view.
		CurtainDefault3D.layer = 10;

		// The title and the texts start just in front of the popup's depth, by 0.0001.
		pos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);
		
		uv[0] = 4;
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,uv);
		title = GUI3DTextureBase.Instantiate(
			0, pos, rects, textureImagePaths[uv[0]],
			baseMaterial, gameData.m_ScaleGUI, onMouseFunc2,
			GUIDefine.GUIAnchor.MiddleCenter
			);
		// Moving by half the popup size to its lower-left corner and then by fractions of its size
		// places each element. The title goes at 50% of the width and 95% of the height, the texts
		// at 70% and 45%, and the button at 12%.
		title.transform.Translate (-popBGWidth/2, -popBGHeight/2, 0);
		float width = popBGWidth * 0.5f;
		float height = popBGHeight * 0.95f;
		title.transform.Translate (width, height, 0);
		title.transform.parent = GUI.transform;
		title.layer = 10;
		title.GetComponent<MeshCollider> ().enabled = false;
		
//------------収穫した時の何かを表示するフォント
		
		// ゲーム中に表示するテキスト生成
		string life = "ああああああああさんが\n作物を収穫しました";
		explainText00 = GUI3DTextBase.Instantiate(0,life,pos,TextAnchor.UpperCenter,TextAlignment.Center,54,Color.black,onMouseFunc,baseTextMaterial);
		explainText00.transform.position = parentPopBG.transform.position;
		explainText00.transform.Translate (-popBGWidth/2, -popBGHeight/2, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.7f;
		explainText00.transform.Translate (width, height, 0);
		explainText00.transform.parent = GUI.transform;
		explainText00.layer = 10;
		explainText00.GetComponent<MeshCollider> ().enabled = false;
		// The second text reuses the material that the first text's renderer ended up with.
		baseTextMaterial = explainText00.GetComponentInChildren<MeshRenderer> ().sharedMaterial;

//------------収穫した時の数を表示するフォント
		
		// ゲーム中に表示するテキスト生成
		life = "999999999マリーを獲得しました。\n（売上はすでに入金済みです）";
		explainText = GUI3DTextBase.Instantiate(0,life,pos,TextAnchor.UpperCenter,TextAlignment.Center,54,Color.red,onMouseFunc,baseTextMaterial);
		explainText.transform.position = parentPopBG.transform.position;
		explainText.transform.Translate (-popBGWidth/2, -popBGHeight/2, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.45f;
		explainText.transform.Translate (width, height, 0);
		explainText.transform.parent = GUI.transform;
		explainText.layer = 10;
		explainText.GetComponent<MeshCollider> ().enabled = false;
		

//-------------
//おしりの完了ボタン
		onMouseFunc2.onDown = OnBtnDown;
		onMouseFunc2.onUp = OnBtnUp;
		onMouseFunc2.onExit = OnBtnExit;
		
		Rect[] rectsBtn = new Rect[2];
		int[] uvBtn = new int[2];
		
		// Slot 2 is the button's normal look and slot 3 its pressed look. They become positions 0
		// and 1 of its rect array.
		uvBtn[0] = 2;
		uvBtn[1] = 3;
		rectsBtn = CommonFunc.Instance().getGUI3DRectArray(rectUVs,uvBtn);
		endBtn = GUI3DTextureBase.Instantiate(0, pos, rectsBtn, textureImagePaths[uvBtn[0]], baseMaterial, gameData.m_ScaleGUI, onMouseFunc2, GUIDefine.GUIAnchor.MiddleCenter);
		endBtn.transform.Translate (new Vector3 (-popBGWidth/2, -popBGHeight/2, 0));
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.12f;
		endBtn.transform.Translate (new Vector3 (width, height, 0));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		onMouseFunc2.onDown = null;
		onMouseFunc2.onUp = null;
		onMouseFunc2.onExit = null;
		onMouseFunc2.onUpAsButton = null;
	

		// This puts the popup's center half a popup plus half a screen below the origin. For
		// example, a popBGHeight of 383 and a screen height of 480 give -431.5.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
	}

	/// <summary>
	/// Only works after InitView has run. The amount is printed as a plain integer with no digit
	/// grouping.
	/// </summary>
	public void setInfo( string spouseName, int money, int exp ) {
		string text = string.Empty;

		text = spouseName + "が\n作物を収穫しました";
		explainText00.GetComponent<GUI3DTextBase> ().ChangeText( text );

		text = money.ToString () + "マリーを獲得しました。\n（売上はすでに入金済みです）";
		explainText.GetComponent<GUI3DTextBase> ().ChangeText( text );
	}

	// おしりのボタン押下時処理の変更
	public void ChangeEndBtnFunc( GUIDefine.OnMouseDelegate<GUI3DTextureBase> func ) {
		// The view must already be built, because endBtn is created in InitView.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc( func );
	}

	public void OnBtnDown( GUI3DTextureBase gui ) {
		// Passes 1, the position of atlas slot 3 in the button's rect array.
		gui.ChangeTexture (1);
	}
	
	public void OnBtnUp( GUI3DTextureBase gui ) {
		gui.ChangeTexture (0);
	}
	
	public void OnBtnExit( GUI3DTextureBase gui ) {
		gui.ChangeTexture (0);
	}


	// 収穫結果画面を表示させる
	public void Rise() {
		// Shows the curtain, moves the popup down to its start, and starts the upward slide with a
		// step of consMoveY.
		CurtainDefault3D.SetActive (true);
		SetInitPosition();
		base.gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

		// Turns the load mask off once the popup starts rising.
		AppManager.GetAppManager ().loadMaskActive( false );
	}
	
	public void Hide() {
		// Hide changes direction; moveY keeps the value Update left when the rise finished (a rise
		// cut short gets the same step here), and setActive(false) runs once the popup goes below
		// initPosY.
		parentBase.shortMenu.shortMenuActive (true, false);
		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}

	public void SetInitPosition() {
		// The move is relative. It lands at initPosY only because Update resets the position to
		// the origin after each rise and each drop.
		base.gameObject.transform.Translate (0f, initPosY, 0f);
	}
	
	/// <summary>
	/// Moves the popup by moveY every frame while isAnime is true, and then checks whether the
	/// current direction has reached its end.
	/// </summary>
	void Update() {
		if (isAnime) {
			AppGameData gameData = AppFunc.Instance ().getGameData();
			
			base.gameObject.transform.Translate (0f, moveY, 0f);

			switch( dirAnime ) {
			case 1:
				if (moveY > 0) {
					// Once the popup passes y 0 it is snapped to the origin. moveY is then made
					// negative so that a later Hide drops the popup at that speed.
					if (base.gameObject.transform.position.y > 0) {
						base.gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// The drop ends at or below initPosY. setActive(false) then destroys the view, so
				// Rise cannot be used again until setActive(true) rebuilds it.
				if (base.gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);	// ローディング画面＆くるくる非表示
					// Leaves moveY positive, so a Hide issued before the next rise finishes gets
					// the downward step again.
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;

					setActive(false);
					base.gameObject.SetActive (false);
					CurtainDefault3D.SetActive (false);
					base.gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
}
