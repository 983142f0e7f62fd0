/*
 * Builds and animates a popup that shows gacha prize rates. Instantiate creates it hidden under
 * the parent's GUI, and Init scales the popup size to the screen. setActive(true) builds the view
 * through InitView, and setInfo then rewrites the explanation text from a rarity list. Rise shifts
 * the object down by initPosY and starts a per-frame scroll that Update stops once y passes 0.
 * Hide reverses the scroll, and when Update sees y reach initPosY it reactivates the parent's
 * gachaPrize object and tears the view down through setActive(false).
 */
using UnityEngine;
using System.Collections.Generic;


public class GachaPrizeRate : MonoBehaviour {

	/// <summary>
	/// Base explanation text; InitView and setInfo append the per-rarity rate entries after its
	/// trailing mark.
	/// </summary>
	private const string constExplainText = "※確率の合計値は小数点第3位以降の切り捨てなどにより100%ではない\n　ことがあります。出現する景品は、重複して入手することがあります。\n※";				// 説明文


	public GachaBase parentBase { get; private set; }				// 親クラス

	public GameObject nullpopBG;										// ポップアップウィンドウのベース
	public List<GameObject> popBGs;									// ポップアップウィンドウリスト
	public GameObject parentPopBG;									// ポップアップウィンドウたちの親
	public Material matPopBG;

	/// <summary>
	/// Init multiplies this and popBGHeight in place by the screen rect size, so they hold
	/// screen-scale values afterwards and each Init call scales them again.
	/// </summary>
	public float popBGWidth = 0.95535f;								// ポップアップウィンドウの横サイズ(画面の半分で1とする)
	public float popBGHeight = 0.50291f;							// ポップアップウィンドウの縦サイズ(画面の半分で1とする)

	public GameObject GUI { get; private set; }
	public GameObject endBtn { get; private set; }
	public GameObject explainBG { get; private set; }
	public GameObject explainObj { get; private set; }

	#region プロパティ
	/// <summary>
	/// dirAnime is 1 while rising and -1 while hiding; Update reads both fields every frame.
	/// </summary>
	public bool isAnime { get; private set; }						// ウィンドウが動いているか
	public int dirAnime { get; private set; }						// ウィンドウが移動する向き
	public float moveY { get; private set; }						// Y方向への移動量
	/// <summary>
	/// Set by InitView; Rise moves down by this amount and Update ends the hide once y falls to it.
	/// </summary>
	public float initPosY { get; private set; }						// 初期座標
	#endregion
	public float consMoveY;			// Y方向へのスクロール速度

	public GameObject CurtainDefault3D { get; private set; }
	public bool initCreateFlag = true;

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	private List<GachaRarityInfo> gachaRarityInfo;

	/// <summary>
	/// このコンポーネントがアタッチされたゲームオブジェクトを生成する
	/// </summary>
	public static GachaPrizeRate Instantiate(GachaBase parent) {
		// Init runs right after AddComponent and deactivates the object, so the popup starts
		// hidden until setActive(true) and Rise.
		GameObject obj = new GameObject("GachaPrizeRate");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<GachaPrizeRate>();

		obj.GetComponent<GachaPrizeRate>().Init(parent);

		return obj.GetComponent<GachaPrizeRate>();
	}

	public void Init(GachaBase parent) {
		// 親クラス保存
		parentBase = parent;

		// Per-frame scroll step that Rise starts with.
		consMoveY = 100;

		// ポップアップの大きさを端末に合わせる
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject>();

		gachaRarityInfo = new List<GachaRarityInfo>();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Goes through setActive(false), which also uses parentBase.shortMenu, so Init must have run
	/// before the object is destroyed.
	/// </summary>
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Every true call runs InitView again, creating a fresh GUI hierarchy and atlas; a false call
	/// destroys those objects and materials.
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		// falseなら破棄
		if (!isActive){
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuViewActive(false);
		}else{
			// ビュー初期化
			InitView();
			
			// テクスチャ解体
			Resources.UnloadUnusedAssets();
			
			// インジケーター
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			// ショートカットメニューを非表示
			parentBase.shortMenu.shortMenuViewActive(false);
		}
	}

	/// <summary>
	/// GUI部分の初期化
	/// </summary>
	public void InitView(){
		// Loads the five images, packs them into one atlas texMain, and builds every widget from
		// entries in rectUVs, whose indices follow textureImagePaths; each widget picks its
		// entries through i_texArr.
		AppGameData data = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onTextEvt = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTextureEvt = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 mapPos = new Vector3(0, 0, 0);
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		textureImagePaths = new string[] { "Image/null", "Image/black_alpha", "Image/GUI/Button/button_193_0", "Image/GUI/Button/button_193_1", "Image/GUI/Parts/parts_133" };
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// Packs with 1 pixel padding and a 4096 maximum size, resizing texMain to fit.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);

		// Drops the loaded texture references; setActive(true) then calls
		// Resources.UnloadUnusedAssets.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect();

		#region 値の参照の用意
		AppTextureData textureData = AppFunc.Instance().getTextureData();			// 端末に合わせるためのインスタンス

		// ポップアップGUIの生成
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 0, 1f,
		                                            popBGs, textureData.popRcUvs["window_008"], parentPopBG, data.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, onTextureEvt);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));

		Rect[] rect_tArr = new Rect[1];
		// Left at its default value, so this widget uses atlas entry 0.
		int[] i_texArr = new int[1];
		rect_tArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, i_texArr);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5f), rect_tArr, textureImagePaths[i_texArr[0]],
		                                         baseMaterial, data.m_ScaleGUI, onTextureEvt, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, the material the widget's renderer actually uses becomes baseMaterial, so
		// later widgets share it and teardown destroys that one.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		// 画面のカーテン
		rect_tArr = new Rect[1];
		i_texArr = new int[] { 1 };
		rect_tArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, i_texArr);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rect_tArr, textureImagePaths[i_texArr[0]],
		                                                baseMaterial, data.m_ScaleGUI, onTextureEvt, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// Starts at z 0 and ends at the popup's z plus 0.00001, so the curtain sits just past the
		// popup in depth.
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		// 説明文の白背景
		rect_tArr = new Rect[1];
		i_texArr = new int[] { 4 };
		rect_tArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, i_texArr);
		explainBG = GUI3DTextureBase.Instantiate(0, mapPos, rect_tArr, textureImagePaths[i_texArr[0]],
		                                         baseMaterial, data.m_ScaleGUI, onTextureEvt, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		explainBG.transform.position = parentPopBG.transform.position;
		// Scaled to 1.2 times size, then moved to the popup's lower left and back by half the
		// width and 0.65 of the height. The net offset from the popup centre is (0, 0.15 ×
		// popBGHeight), with z 0.0001 nearer.
		explainBG.transform.localScale = new Vector3(explainBG.transform.localScale.x * 1.2f, explainBG.transform.localScale.y * 1.2f, explainBG.transform.localScale.z);
		explainBG.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float posX = popBGWidth * 0.5f;
		float posY = popBGHeight * 0.65f;
		Vector3 lpos = new Vector3(posX, posY, 0f);
		explainBG.transform.Translate(lpos);
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		explainBG.layer = 2;
		explainBG.transform.parent = GUI.transform;

		// 説明文の文字Objを生成
		int fontSize = 52;
		mapPos = new Vector3(0, 0, 0);
		// Initial text shown until setInfo replaces it with entries built from the rarity list.
		string text = constExplainText + "SSレア…約10% Sレア…約20% レア…約30% ノーマル…約40%";
		explainObj = GUI3DTextBase.Instantiate(0, text, mapPos, TextAnchor.MiddleCenter, TextAlignment.Left, fontSize, Color.black, onTextEvt, baseTextMaterial);
		explainObj.transform.position = explainBG.transform.position;
		explainObj.transform.Translate(0f, 0f, -0.0001f);
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		// baseTextMaterial was passed in unset; it is taken from the created renderer so teardown
		// can destroy it.
		baseTextMaterial = explainObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// These handlers are set on the shared delegate object only around the end button's
		// creation and cleared again after all widgets are built.
		onTextureEvt.onDown = OnBtnDown;
		onTextureEvt.onUp = OnBtnUp;
		onTextureEvt.onExit = OnBtnExit;
		onTextureEvt.onUpAsButton = OnEnd;
		rect_tArr = new Rect[2];
		// Two atlas entries give the button two frames, which OnBtnDown and OnBtnUp switch between
		// through ChangeTexture(1) and ChangeTexture(0).
		i_texArr = new int[] { 2, 3 };
		rect_tArr = CommonFunc.Instance().getGUI3DRectArray(rectUVs, i_texArr);
		endBtn = GUI3DTextureBase.Instantiate(0, mapPos, rect_tArr, textureImagePaths[i_texArr[0]],
		                                         baseMaterial, data.m_ScaleGUI, onTextureEvt, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		endBtn.transform.position = parentPopBG.transform.position;
		// Net offset from the popup centre is (0, -0.3 × popBGHeight): minus half the height, plus
		// 0.2 of it.
		endBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.2f;
		lpos = new Vector3(posX, posY, 0f);
		endBtn.transform.Translate(lpos);
		endBtn.transform.parent = GUI.transform;
		#endregion

		// Example: a popBGHeight of 500 and a screen height of 1000 give -750.
		initPosY = -(popBGHeight + data.m_screen_height) / 2;

		// デリゲート設定初期化
		onTextureEvt.onDown = null;
		onTextureEvt.onUp = null;
		onTextureEvt.onExit = null;
		onTextureEvt.onUpAsButton = null;
	}

	/// <summary>
	/// Needs InitView to have created explainObj. Entries are appended in the order SS, S, Rare,
	/// Normal, each rate string as given plus "%". A rarity missing from the list, or with an empty
	/// rate, is left out.
	/// </summary>
	public void setInfo(List<GachaRarityInfo> gachaRarityInfo) {
		this.gachaRarityInfo = gachaRarityInfo;
		string text = constExplainText;
		string rate = string.Empty;
		// テキストの作成します。


		rate = getRareInfo(gachaRarityInfo, Raritykind.SSRare);
		if (rate != string.Empty) {
			text += " SSレア…" + rate + "%";
		}

		rate = getRareInfo(gachaRarityInfo, Raritykind.SRare);
		if (rate != string.Empty) {
			text += " Sレア…" + rate + "%";
		}

		rate = getRareInfo(gachaRarityInfo, Raritykind.Rare);
		if (rate != string.Empty) {
			text += " レア…" + rate + "%";
		}

		rate = getRareInfo(gachaRarityInfo, Raritykind.Normal);
		if (rate != string.Empty) {
			text += " ノーマル…" + rate + "%";
		}


		explainObj.GetComponent<GUI3DTextBase>().ChangeText(text);
	}

	/// <summary>
	/// Returns the rate of the first entry with the given rarity, so later duplicates are ignored;
	/// it returns an empty string when none match.
	/// </summary>
	public string getRareInfo(List<GachaRarityInfo> gachaRarityInfo, Raritykind rarity) {

		string text = string.Empty;
		foreach (GachaRarityInfo rarityInfo in gachaRarityInfo) {
			if (rarityInfo.rarity == rarity) {
				text = rarityInfo.rate;
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// 終了ボタンが押されたら
	/// </summary>
	public void OnEnd(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE ("back");

		// Resets the button to frame 0 before the hide scroll starts.
		gui.ChangeTexture(0);
		// 上に上げながら非表示にする
		Hide();
	}
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	#region ウィンドウの表示管理
	/// <summary>
	/// ウィンドウを下からせり出すように表示する
	/// </summary>
	public void Rise() {
		// The shift is relative, so it assumes the object is at the origin; the hide path in
		// Update resets it there.
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;

		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);

	}

	/// <summary>
	/// ウィンドウを上にあげながら非表示処理する
	/// </summary>
	public void Hide() {
		dirAnime = -1;
		// Abs makes the hide scroll downward whatever sign moveY was left with. After a finished
		// rise, its size is consMoveY × screen GUI height × 5.
		moveY = -Mathf.Abs(moveY);
		isAnime = true;
	}

	public void SetInitPosition() {
		gameObject.transform.Translate(0, initPosY, 0);
	}
	#endregion

	/// <summary>
	/// Moves the popup by moveY each frame while isAnime is set, then checks the stop condition for
	/// the current direction.
	/// </summary>
	void Update() {
		#region ポップアップの移動
		// ポップアップが動くとき
		if (isAnime) {
			AppGameData data = AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0, moveY, 0);
			// ポップアップの動く向きで判定
			switch (dirAnime) {
				// 表示
			case 1:
				// 移動速度がプラスなら
				if (moveY > 0) {
					// 親クラスから子の位置までの距離が0より大きい(まだY方向に移動する必要がある)なら
					if (gameObject.transform.position.y > 0) {
						// 画面中央で固定
						gameObject.transform.position = new Vector3(0, 0, 0);
						// ウィンドウの挙動が上からすべる動きなので値を大きくして一瞬で止まれるように
						moveY = -consMoveY * data.m_screenGUIRect.height * 5;
						// Stops the rise. The large negative moveY left here sets the hide speed:
						// with consMoveY 100 and a GUI height of 2, Hide moves 1000 per frame.
						isAnime = false;
					}
				}
				break;
				// 非表示
			case -1:
				// 親クラスから子の位置までの距離が0より小さい(まだY方向に移動する必要がある)なら
				if (gameObject.transform.position.y <= initPosY) {
					// 砂時計アニメ停止
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// This value is not used by Rise, which resets moveY to consMoveY.
					moveY = consMoveY * data.m_screenGUIRect.height;
					isAnime = false;
					// ★★ 解像度がデカいと超高速移動の命令値がデカく下がりきらないので
					// 強制的に元に戻すように修正
					// ついでに親のガチャ演出GUIをアクティブ化
					parentBase.gachaPrize.gameObject.SetActive(true);
					// Destroys the GUI, atlas and materials. The position is then reset to the
					// origin so the next Rise's relative shift starts from 0.
					setActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
		#endregion
	}
}
