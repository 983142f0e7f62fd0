/*
 * Builds and animates a login-bonus popup made of 3D panels. setActive(true) runs InitView, which
 * packs the images into one texture and creates the background, curtain, title, text and buttons
 * under a GUI object; setActive(false) destroys them again. Rise places the object below the
 * screen, and Update slides it up by moveY each frame until it reaches y 0. Hide reverses the
 * direction; when the object falls back to initPosY, Update triggers the hidden back button's
 * handling and tears the popup down. Callers set the text with setinfo and the button actions with
 * the Change*Func methods, after InitView has created the objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// FarmLoginBonusクラス
/// </summary>
public class FarmLoginBonus : MonoBehaviour {

	public MainFarmBase parentBase { get; private set; } // MainFarmBase
	public GameObject GUI { get; private set; }
	public GameObject nullpopBG; // ダミーポップアップ（サイズ計算で必要）
	public List<GameObject> popBGs; // ポップアップ背景
	public GameObject parentPopBG; // popBGsの親

	public GameObject yesBtn { get; private set; } // ボタン
    public GameObject linkBtn { get; private set; } // リンクボタン
    public GameObject hideBtn { get; private set; } // もどるボタン
	public GameObject title { get; private set; } // 見出し
	public GameObject explainObj { get; private set; } // 説明
	public Material matPopBG;
	public float popBGWidth = 475.35f / 1000; // ポップアップの横サイズ
	public float popBGHeight = 872.91f / 1000; // ポップアップの縦サイズ

	public bool isAnime { get; private set; }
	/// <summary>
	/// 1 while sliding up after Rise and -1 while sliding down after Hide; Update reads it only
	/// while isAnime is true.
	/// </summary>
	public int dirAnime { get; private set; }
	/// <summary>
	/// Per-frame vertical step: positive while rising, then set negative when the rise ends so that
	/// a later Hide moves downward.
	/// </summary>
	public float moveY { get; private set; }
	/// <summary>
	/// Off-screen start and end height, computed at the end of InitView; Update's hide branch stops
	/// once y reaches it.
	/// </summary>
	public float initPosY { get; private set; }

	public float consMoveY; // 上下移動

	public GameObject CurtainDefault3D { get; private set; } // 暗転

	// 画像ファイル（3Dテキストマップ用）
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	// 最初から作成
	public bool initCreateFlag = true;


	// インスタンス化
	public static FarmLoginBonus Instantiate() {
		GameObject obj = new GameObject("FarmLoginBonus");
		obj.AddComponent<FarmLoginBonus>();
		// Init runs right after AddComponent, so the returned object is inactive and has no panels
		// until setActive(true) is called.
		obj.GetComponent<FarmLoginBonus>().Init();
		return obj.GetComponent<FarmLoginBonus>();
	}

	// 初期化
	public void Init() {
		consMoveY = 100.0f;

		// Turns the width and height fractions into screen units; e.g. a 720-wide screen gives
		// 0.47535 × 720 ≈ 342.3.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		// ポップアップ背景
		popBGs = new List<GameObject>();

		// 非表示
		gameObject.SetActive(false);

		AppGameData appGameData = AppFunc.Instance().getGameData();
	}

	// クラスが消えた時に呼ばれる
	public void OnDestroy() {
		// Frees the generated texture and materials; setActive(false) then destroys the rest of
		// the view objects.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
        setActive(false);
	}

	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		// Closing destroys everything InitView created, so the view must be rebuilt by
		// setActive(true) before Rise or setinfo can use it.
		if(isActive == false) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			GameObject obj1 = GameObject.Find("ShortMenuMain");
			if(obj1 != null) {
				obj1.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
		}
		else {
			// 画面遷移時にUnityが持っているキャッシュを削除
			InitView();
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			// Both branches collapse the short menu when it exists in the scene.
			GameObject obj = GameObject.Find("ShortMenuMain");
			if(obj != null) {
				obj.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
			}
		}
	}

	// 再構築のみ
	public void InitView() {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 posZero = new Vector3(0, 0, 0);
		string str = string.Empty;

		// Every panel is parented under GUI, so setActive(false) removes them with one Destroy and
		// they move with this object's slide.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		// ポップアップ背景
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// 画像パス
		textureImagePaths = new string[]{
			"Image/null", // ダミー用
			"Image/black_alpha", // 背景
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_241_0",
			"Image/GUI/Button/button_241_1",
		};

		// ベーステクスチャにまとめる用
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads each listed image; its position in this array is the index later used to pick its
		// packed UV rectangle.
		for(int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		// 固有3Dパネル用の生成
		// デフォルトをテクスチャにまとめる
		texMain = new Texture2D(0, 0);
		// PackTextures returns one UV rectangle per input texture in the same order, so rectUVs[i]
		// belongs to textureImagePaths[i].
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false); // 1 : パディング、 2 : 最大テクスチャサイズ、 3 : ミップマップ
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);

		// 元のテクスチャを解放
		for(int i = 0; i < textureImagePaths.Length; i++) {
			// Drops the references to the source textures once they have been copied into texMain.
			texBase[i] = null;
		}
		System.GC.Collect();

		//
		// ポップアップ背景
		//
		AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(appTextureData.popPath["window_008"], appTextureData.popTexture["window_008"], popBGWidth, popBGHeight, 10,
													1.0f, popBGs, appTextureData.popRcUvs["window_008"], parentPopBG, appGameData.m_ScaleGUI,
													matPopBG, FilterMode.Bilinear, false, onMouseTex);

		// 座標設定
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5));

		Rect[] rectUV = new Rect[1];
		int[] tmpWidScaleFlag = new int[1];
		// tmpWidScaleFlag holds indices into the packed images; here its default 0 picks the dummy
		// image, and its first index also selects the path passed to Instantiate.
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpWidScaleFlag);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -5), rectUV, textureImagePaths[tmpWidScaleFlag[0]],
												 baseMaterial, appGameData.m_ScaleGUI, onMouseTex);

		nullpopBG.transform.parent = GUI.transform;
		// Later panels use the material read back from nullpopBG's renderer instead of the one
		// built above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullpopBG.SetActive(false);

		rectUV = new Rect[1];
		tmpWidScaleFlag = new int[] { 1 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpWidScaleFlag);

		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), rectUV, textureImagePaths[tmpWidScaleFlag[0]],
													baseMaterial, appGameData.m_ScaleGUI, onMouseTex);
		// The curtain starts at z 0, so this puts it at the popup's depth plus 0.00001 and the two
		// never share a z value.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10;

		// タイトル
		int fontSize = 52;
		posZero = new Vector3(0, 0, 0);
		str = "ログインボーナス";
		title = GUI3DTextBase.Instantiate(0, str, posZero, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouse, null);
		title.transform.position = parentPopBG.transform.position;
		// Moves from the popup centre to its lower-left corner and slightly forward in z; the next
		// Translate places the text by fractions of the popup size. For example, 0.5 and 0.85 put
		// the title 0.35 × popBGHeight above the centre.
		title.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float tmpX = popBGWidth * 0.5f; // 中央
		float tmpY = popBGHeight * 0.85f; // 上から15％
		title.transform.Translate(new Vector3(tmpX, tmpY, 0));
		title.layer = 10;
		title.GetComponent<MeshCollider>().enabled = false;
		title.transform.parent = GUI.transform;
		// The title's material is reused for the description text below.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// アイテム説明文
		fontSize = 42;
		posZero = new Vector3(0, 0, 0);
		str = "内容";
		explainObj = GUI3DTextBase.Instantiate(0, str, posZero, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouse, baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tmpX = popBGWidth * 0.5f; // 中央
		tmpY = popBGHeight * 0.5f; // 上から50％
		explainObj.transform.Translate(new Vector3(tmpX, tmpY, 0));
		explainObj.layer = 10;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		explainObj.transform.parent = GUI.transform;

		// オンマウスダウン
		onMouseTex.onDown = OnBtnDown;
		// オンマウスアップ
		onMouseTex.onUp = OnBtnUp;
		// オンマウスエグジット
		onMouseTex.onExit = OnBtnExit;

		// ボタン
		onMouseTex.onUpAsButton = null;
        
		// Indices 4 and 5 pair the normal and pressed images; OnBtnDown switches to texture 1, and
		// OnBtnUp and OnBtnExit switch back to 0.
		rectUV = new Rect[2];
		tmpWidScaleFlag = new int[] { 4, 5 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpWidScaleFlag);
		yesBtn = GUI3DTextureBase.Instantiate(0, posZero, rectUV, textureImagePaths[tmpWidScaleFlag[0]], baseMaterial, appGameData.m_ScaleGUI, onMouseTex);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tmpX = popBGWidth * 0.5f;
		tmpY = popBGHeight * 0.15f; // 下から15％
		yesBtn.transform.Translate(new Vector3(tmpX, tmpY, 0));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
        
        // オンマウスアップ
		onMouseTex.onUpAsButton = null;
        
		rectUV = new Rect[2];
		tmpWidScaleFlag = new int[] { 2, 3 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpWidScaleFlag);
		hideBtn = GUI3DTextureBase.Instantiate(0, posZero, rectUV, textureImagePaths[tmpWidScaleFlag[0]], baseMaterial, appGameData.m_ScaleGUI, onMouseTex);
		hideBtn.transform.position = parentPopBG.transform.position;
		hideBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		tmpX = popBGWidth * 0.25f;
		tmpY = popBGHeight * 0.15f; // 下から15％
		hideBtn.transform.Translate(new Vector3(tmpX, tmpY, 0));
		hideBtn.transform.parent = GUI.transform;
		hideBtn.layer = 10;
		// With its collider disabled and zero scale, the back button can be neither seen nor
		// clicked; Update calls its up-as-button handling directly at the end of the hide
		// animation.
		hideBtn.GetComponent<MeshCollider>().enabled = false;

		hideBtn.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		// Puts the popup centre half a popup plus half a screen below its resting height of 0,
		// fully off screen; e.g. popBGHeight 1117 and screen height 1280 give -1198.5.
		initPosY = -(popBGHeight + appGameData.m_screen_height) / 2;
	}

	// ポップアップ情報セット
	public void setinfo(string titleTxt, string explainTxt) {
		// タイトル
		title.GetComponent<GUI3DTextBase>().ChangeText(titleTxt);

		// アイテム説明
		explainObj.GetComponent<GUI3DTextBase>().ChangeText(explainTxt);
	}

	// 「はい」
	public void OnYes(GUI3DTextureBase gui) {
		// サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("ok"); // 音声

		// Resets the pressed image, then hands the button to the up-as-button handler that
		// ChangeYesBtnFunc installed on yesBtn.
		gui.ChangeTexture(0);

        // マウスアップ処理
		yesBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
	}
    
    // 「もどる」ボタンの処理を変更
	public void ChangeHideBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
		hideBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
    
    // 「はい」ボタンの処理を変更
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    
    // リンクボタンの処理を変更
    public void ChangeLiskBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
        // linkBtn is never created in this class, so nothing is changed while it does not exist.
        if(linkBtn != null) {
            linkBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
        }
    }
	
	// 「プレゼントボックスへ」
	public void OnPresent(GUI3DTextureBase gui) {
		// サウンド
		SingletonAudio<SoundPlayer>.instance.playSE("tap"); // 音声

		// Shows the loading indicator and stores the home, warehouse and profile kinds in the
		// shared game data, so they are in place before the switch to the myHome scene.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		AppGameData appGameData = AppFunc.Instance().getGameData();

        // 取得ページ
		appGameData.setHomeKind(HomeKind.Warehouse);
		appGameData.setWarehouseKind(WarehouseKind.Gift);
		appGameData.setProfileKind(ProfileKind.None);

        CommonFunc.Instance().changeScene("myHome", true, true);
	}

	// ボタン、オンマウスダウン
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}

	// ボタン、オンマウスアップ
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	// ボタン、オンマウスエグジット
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	// 開始
	public void Rise() {
		// ポップアップ用のライン　初期化
		CurtainDefault3D.SetActive(true);
		// SetInitPosition translates relative to the current position, so it expects the object at
		// y 0, which Update's hide branch restores.
		SetInitPosition();
		gameObject.SetActive(true);

		dirAnime = 1;
		isAnime = true;
		// Starts rising at a fixed consMoveY per frame, whatever moveY a previous hide left
		// behind.
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide() {
		// Only flips direction; the downward speed is the negative moveY set when the rise
		// finished.
		dirAnime = -1;
		isAnime = true;
	}

	// 座標の初期化
	public void SetInitPosition() {
		gameObject.transform.Translate(0, initPosY, 0);
	}

	// アップデータ
	void Update() {
		if(isAnime) {
			AppGameData appGameData = AppFunc.Instance().getGameData();

			// Moves by moveY every frame before checking the stop condition, so the last step can
			// overshoot and the rise case snaps back to 0. E.g. from -1200 at 100 per frame, y
			// reaches 100 on the 13th frame and is reset to 0.
			gameObject.transform.Translate(0, moveY, 0);
			switch (dirAnime) {
			case 1: // 上
				if(moveY > 0) {
					if(gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3(0, 0, 0);
						// Prepares the downward speed for Hide: five times the rise step, scaled
						// by the GUI height.
						moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1: // 下
				if(gameObject.transform.position.y <= initPosY) {
					// The back button's handling is triggered before setActive(false) destroys GUI
					// and its children. The position is then reset to 0 so that the next Rise's
					// relative translate starts from the same place.
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// キャンセルボタンが押されたときに消す処理
					hideBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
					// Restores a positive step for the next rise, although Rise overwrites it with
					// consMoveY.
					moveY = consMoveY * appGameData.m_screenGUIRect.height;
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
}
