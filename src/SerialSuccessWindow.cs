/*
 * Builds, shows and animates a pop-up that presents a serial-code campaign's name, message and
 * reward items, one item per page, with arrow buttons to page through them and a close button.
 * Instantiate creates the component and runs Init, which scales the window size to the screen and
 * leaves the object inactive. setActive(true) builds the whole view through InitView, and
 * setActive(false) destroys it again. setInfo and setItem fill the built objects with campaign
 * data, and Rise and Hide start a vertical slide that Update runs frame by frame. When a slide-out
 * ends, Update tears the view down through setActive(false).
 */
using UnityEngine;
using System.Collections.Generic;

public class SerialSuccessWindow : MonoBehaviour
{
	/// <summary>
	/// Set once in Init; OnNo uses its serialListWindow to bring the list back when this window
	/// closes.
	/// </summary>
	public myHomeBase parentBase{ get; private set;}

	[SerializeField]
	public List<GameObject> popBGs;
	
	public const string serialCodeDefaultText = "ここをタップして入力してください";
	
	/// <summary>
	/// Init multiplies these ratios by the screen size in place, so after Init they hold sizes
	/// rather than ratios, and Init must run only once per instance.
	/// </summary>
	public float popBGWidth = 0.65535f;  // 0.65535に1142を乗算すると750になり、
	public float popBGHeight = 0.87291f; // 0.87291に1520を乗算すると1328になる。
	
	/// <summary>
	/// Created hidden in InitView; the code reads the atlas material back from its renderer and
	/// shares it with all later texture objects.
	/// </summary>
	public GameObject nullpopBG;
	public GameObject parentPopBG;

	public bool initCreateFlag = true;  // 複数回生成防止用
	
	public GameObject GUI{ get; private set;}
	public GameObject editBtn{ get; private set;}
	public GameObject sendBtn{ get; private set;}
	public GameObject endBtn{ get; private set;}
	public Material matPopBG;
	public GameObject title{ get; private set;}
	public GameObject explainText0{ get; private set;}
	public GameObject explainText1{ get; private set;}
	public GameObject serialCodeView{ get; private set;}
	public GameObject receiptNum{ get; private set;}
	public GameObject errorExplain{ get; private set;}
	
	/// <summary>
	/// Set to 100 in Init; Rise uses it as the per-frame rise step, and Hide and Update scale it
	/// for the fall.
	/// </summary>
	public float consMoveY;
	public GameObject itemBase{ get; private set;}
	public GameObject itemImage{ get; private set;}
	public GameObject itemName{ get; private set;}
	public GameObject itemNum{ get; private set;}
	public GameObject itemExplain{ get; private set;}
	public GameObject imgObjEffHav{ get; private set;}
	public GameObject imgObjEffHp{ get; private set;}
	public GameObject pageDown{ get; private set;}
	public GameObject pageUp{ get; private set;}
	public GameObject pageObj{ get; private set;}
	
	// 画像データ
	public string[] textureImagePaths;
	/// <summary>
	/// Holds the loaded source textures only long enough to pack them into texMain.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rect per entry of textureImagePaths, in the same order, so one kind index selects
	/// both a path and its area in the atlas.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	// アニメーション
	public bool isAnime{ get; private set;}
	/// <summary>
	/// 1 means rising and -1 means falling; Update reads it together with isAnime.
	/// </summary>
	public int dirAnime{ get; private set;}
	public float moveY{ get; private set;}

	// カーテン
	public float initPosY{ get; private set;}
	/// <summary>
	/// Not placed under GUI in this code, so setActive(false) destroys it on its own.
	/// </summary>
	public GameObject CurtainDefault3D{ get; private set;}
	public GameObject CurtainKeyboard3D{ get; private set;}
	
	// ページ計算
	public int pageMax;
	public int pageNow;
	public SerialCampaign info;

	// キーボード
	private TouchScreenKeyboard keyBoard;
	private bool iskBoard;  // true:キーボードが出ている false:出ていない
	public string serialCodeText;
	
	/// <summary>
	/// The returned component is inactive because Init disables its object; nothing visible exists
	/// until setActive(true) is called.
	/// </summary>
	public static SerialSuccessWindow Instantiate(myHomeBase parent)
	{
		GameObject obj = new GameObject("SerialSuccessWindow");
		obj.transform.parent = parent.transform;
		obj.AddComponent<SerialSuccessWindow>();
		obj.GetComponent<SerialSuccessWindow>().Init(parent);

		return obj.GetComponent<SerialSuccessWindow>();
	}
	
	public void Init(myHomeBase parent)
	{
		parentBase = parent;

		consMoveY = 100f;
		
		// Turns the width and height ratios into screen-based sizes that the rest of the layout
		// divides into fractions.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance ().getGameData ().m_screenRect.height;
		popBGs = new List<GameObject>();

		AppGameData appGD = AppFunc.Instance().getGameData();

		info = new SerialCampaign();
		
		// Starts inactive; the view objects are built only later, by setActive(true).
		gameObject.SetActive(false);
	}

	// UNITYファンクション終了処理
	public void OnDestroy()
	{
		// Releases the atlas texture and the two materials, then lets setActive(false) destroy the
		// remaining objects built by InitView.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	// 表示と非表示
	public void setActive(bool isActive)
	{
		// Each deactivation destroys everything InitView made, and each activation builds it all
		// again, so calls must alternate true and false to avoid a second GUI tree.
		gameObject.SetActive(isActive);
		if(!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
		}
		else
		{
			InitView();
			// ここでリソース開放
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	// 初期表示
	public void InitView()
	{
		AppGameData appGD = AppFunc.Instance ().getGameData ();
		AppUserData appUD = AppFunc.Instance ().getUserData ();

		// アウトライン文字列
		GUIDefine.OnMouseDelegate<GUI3DTextBase> gui3dtb_om;
		// These delegate objects are reused for every element. Callbacks are set just before the
		// buttons that need them are created and cleared just after, so the other elements are
		// built with null callbacks.
		gui3dtb_om = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3dtso_om;
		gui3dtso_om = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 buf3 = new Vector3(0, 0, 0);

		// 窓作成前にGUIオブジェクト作成
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		// 窓作成前に親パネル作成
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		// 生成用テクスチャ名設定
		// ボタンの大きさを出す為に193と183のボタンが必要
		initCreateFlag = false;
		// The order of this list is relied on: kind 0 and 1 are the two curtains, 2 is the item
		// image, 3 and 4 are the arrows, 5 and 6 are the close button's two states, and 11 is the
		// item frame. The whole list is also passed to the effect-icon helper along with 12 and
		// 13.
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_193_0",	// キーボードを閉じるボタン 0:非選択
			"Image/GUI/Button/button_193_1", 	// キーボードを閉じるボタン 1:選択
			"Image/GUI/Parts/parts_024",
			"Image/GUI/Parts/parts_024",
			"Image/GUI/Button/button_183_0", 	// 編集ボタン 0:非選択
			"Image/GUI/Button/button_183_1", 	// 編集ボタン 1:選択
			"Image/GUI/Parts/parts_044",
			"Image/GUI/Button/button_up_001_0",
			"Image/GUI/Button/button_stat_000_0", 	// ▶
		};
		
		// 変数基本準備
		texBase = new Texture2D[textureImagePaths.Length];
		
		// 文章
		string str;

		// UVレクト
		Rect[] uaa;
		
		// 座標用各種
		int[] kind;
		float posx, posy;

		// フォントサイズ
		int fontSize;
		
		
		// テクスチャをPackして使用 ファイルが足りない場合はここに追加すること
		for(int i=0; i< textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// PackTextures puts all the sources into one atlas with 1 pixel of padding and at most
		// 4096 pixels per side, and returns normalized UV rects in input order.
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// 使用が終わったらUnload(Texture)しておく
		for(int i=0; i< textureImagePaths.Length; i++){
			// Drops the references so that Resources.UnloadUnusedAssets in setActive(true) can
			// free the source textures.
			texBase[i] = null;
		}
		System.GC.Collect();
		
		// 背景用BOXのマテリアルを専用に作る
		AppTextureData appTextureData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		
		// 背景を装飾
		CommonFunc.Instance().setNinePlanePopWindow(
			appTextureData.popPath["window_008"],
			appTextureData.popTexture["window_008"],
			popBGWidth, popBGHeight, 10, 1.0f,
			popBGs,
			appTextureData.popRcUvs["window_008"],
			parentPopBG,
			appGD.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear, false, gui3dtso_om
		);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f-0.00f, 0.5f-0f,-5));

		// 入力完了ボタンを押した時のカーテン
		uaa = new Rect[1];
		kind = new int[1]{0};
		// Picks rects by index, so kind {0} gives one rect; for the close button, kind {5, 6}
		// gives two rects, one per state.
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, -5), uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;

		// テクスチャを使うために再合成
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// 非表示にする
		nullpopBG.SetActive(false);
		
		// 真っ黒カーテン
		uaa = new Rect[1];
		kind = new int[1]{1};
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// 真っ黒カーテンを下の階層に
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10;
		CurtainDefault3D.SetActive(false);
		
		// テキスト表示
		fontSize = 48;
		// タイトル用テキスト表示
		buf3 = new Vector3(0, 0, 0);
		str = "シリアルコード\nキャンペーン";
		title = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, gui3dtb_om, null);
		title.transform.position = parentPopBG.transform.position;
		// Elements are first moved to the window's bottom-left corner and then moved by fractions
		// of its size. With a 750 by 1328 window, the title moves by (-375, -664) and then by
		// (375, 1261.6), which puts it 597.6 above the window centre.
		title.transform.Translate(-1*popBGWidth/2.0f, -1*popBGHeight/2.0f, -0.0001f);
		posx = 1f*popBGWidth * 0.5f;
		posy = 1f*popBGHeight * 0.95f;
		title.transform.Translate(new Vector3(posx, posy, 0));
		title.GetComponent<MeshCollider>().enabled = false;
		title.layer = 10;
		title.transform.parent = GUI.transform;
		// テクスチャを使うために再合成
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		// テキスト表示
		fontSize = 42;
		// 右テキスト表示
		buf3 = new Vector3(0, 0, 0);
		str = "ありがとうございました!\n以下のアイテムを取得";
		explainText0 = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, gui3dtb_om, baseTextMaterial);
		explainText0.transform.position = parentPopBG.transform.position;
		explainText0.transform.Translate(-1*popBGWidth/2.0f, -1*popBGHeight/2.0f, -0.0001f);
		posx = 1f*popBGWidth * 0.5f;
		posy = 1f*popBGHeight * 0.89f;
		explainText0.transform.Translate(new Vector3(posx, posy, 0));
		explainText0.GetComponent<MeshCollider>().enabled = false;
		explainText0.layer = 10;
		explainText0.transform.parent = GUI.transform;
		
		
		// イメージ表示
		uaa = new Rect[1];
		kind = new int[]{11};
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		itemBase = GUI3DTextureBase.Instantiate(0, buf3, uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		itemBase.transform.position = parentPopBG.transform.position;
		// Shrinks the item frame to 75% of its width and height and keeps its depth.
		itemBase.transform.localScale = new Vector3(itemBase.transform.localScale.x*0.75f, itemBase.transform.localScale.y*0.75f, itemBase.transform.localScale.z);
		itemBase.transform.Translate(-1*popBGWidth/2.0f, -1*popBGHeight/2.0f, -0.0001f);
		posx = 1f*popBGWidth * 0.5f;
		posy = 1f*popBGHeight * 0.63f;
		itemBase.transform.Translate(new Vector3(posx, posy, 0));
		itemBase.GetComponent<MeshCollider>().enabled = false;
		itemBase.layer = 10;
		itemBase.transform.parent = GUI.transform;

		uaa = new Rect[1];
		kind = new int[]{2};
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		itemImage = GUI3DTextureBase.Instantiate(0, buf3, uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		itemImage.transform.position = itemBase.transform.position;
		// Scales the image so its width becomes 90% of the frame's height. For example, a frame
		// 100 high and an image 50 wide give 1.8, so the image ends up 90 wide; both axes use the
		// same factor and z is set to 1.
		float zoomAmount = (itemBase.transform.localScale.y * 0.9f) / itemImage.transform.localScale.x;
		itemImage.transform.localScale = new Vector3(itemImage.transform.localScale.x * zoomAmount, itemImage.transform.localScale.y * zoomAmount, 1f);
		// Moves left by half the frame width and back right by half the image width, which aligns
		// the image with the frame's left edge.
		posx = (-itemBase.transform.localScale.x / 2.0f) + (itemImage.transform.localScale.x / 2.0f);
		posy = 0.0f;
		itemImage.transform.Translate(posx, posy, -0.0001f);
		itemImage.GetComponent<MeshCollider>().enabled = false;
		itemImage.layer = 10;
		itemImage.transform.parent = GUI.transform;

		// テキスト表示
		fontSize = 38;
		// 右テキスト表示
		buf3 = new Vector3(0f, 0f, 0f);
		str = "";
		itemName = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, gui3dtb_om, baseTextMaterial);
		itemName.transform.position = itemBase.transform.position;
		itemName.transform.Translate((-itemBase.transform.localScale.x/2f), (-itemBase.transform.localScale.y/2f), -0.0001f);
		// The text column begins 1.1 image widths right of the frame's left edge; the name sits at
		// 85% of the frame height and the count at 60%.
		posx = itemImage.transform.localScale.x * (1f + 0.1f);
		posy = itemBase.transform.localScale.y * (0.85f);
		itemName.transform.Translate(new Vector3(posx, posy, 0));
		itemName.GetComponent<MeshCollider>().enabled = false;
		itemName.layer = 10;
		itemName.transform.parent = GUI.transform;
		
		fontSize = 38;
		buf3 = new Vector3(0f, 0f, 0f);
		str = "";
		itemNum = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, gui3dtb_om, baseTextMaterial);
		itemNum.transform.position = itemBase.transform.position;
		itemNum.transform.Translate((-itemBase.transform.localScale.x/2f), (-itemBase.transform.localScale.y/2f), -0.0001f);
		posx = itemImage.transform.localScale.x * (1f + 0.1f);
		posy = itemBase.transform.localScale.y * (0.6f);
		itemNum.transform.Translate(new Vector3(posx, posy, 0));
		itemNum.GetComponent<MeshCollider>().enabled = false;
		itemNum.layer = 10;
		itemNum.transform.parent = GUI.transform;
		
		fontSize = 38;
		str = "";
		itemExplain = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, gui3dtb_om, baseTextMaterial);
		itemExplain.transform.position = itemBase.transform.position;
		itemExplain.transform.Translate((-itemBase.transform.localScale.x/2f), (-itemBase.transform.localScale.y/2f), -0.0001f);
		posx = itemImage.transform.localScale.x * (1f + 0.1f);
		// 3.7 eighths, which is 46.25% of the frame height, is where the explanation's upper-left
		// anchor goes.
		posy = ((itemBase.transform.localScale.y/8) * (3+0.7f));
		itemExplain.transform.Translate(new Vector3(posx, posy, 0));
		itemExplain.GetComponent<MeshCollider>().enabled = false;
		itemExplain.layer = 10;
		itemExplain.transform.parent = GUI.transform;

		// pageDown is created with 0 as the first argument and pageUp with 1, and OnArrow treats
		// gui.id 0 as back and 1 as forward.
		gui3dtso_om.onUpAsButton = OnArrow;
		uaa = new Rect[1];
		kind = new int[]{3};
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		pageDown = GUI3DTextureBase.Instantiate(0, buf3, uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		pageDown.transform.position = itemBase.transform.position;
		// The arrows sit at the item frame's height, 43% of the window width to the left and right
		// of its centre.
		posx = -popBGWidth*(0.5f-0.07f);
		posy = 0;
		pageDown.transform.Translate(new Vector3(posx, posy, 0));
		pageDown.layer = 10;
		pageDown.transform.parent = GUI.transform;

		uaa = new Rect[1];
		kind = new int[]{4};
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		pageUp = GUI3DTextureBase.Instantiate(1, buf3, uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		pageUp.transform.position = itemBase.transform.position;
		posx = popBGWidth*(0.5f-0.07f);
		posy = 0;
		pageUp.transform.Translate(new Vector3(posx, posy, 0));
		pageUp.layer = 10;
		pageUp.transform.parent = GUI.transform;
		gui3dtso_om.onUpAsButton = null;
		
		// テキスト表示
		fontSize = 42;
		// 右テキスト表示
		buf3 = new Vector3(0, 0, 0);
		// setInfo rewrites this counter and hides it when there is only one item.
		str = "1/2";
		pageObj = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, gui3dtb_om, baseTextMaterial);
		pageObj.transform.position = parentPopBG.transform.position;
		pageObj.transform.Translate(-1*popBGWidth/2.0f, -1*popBGHeight/2.0f, -0.0001f);
		posx = 1f*popBGWidth * 0.93f;
		posy = 1f*popBGHeight * 0.55f;
		pageObj.transform.Translate(new Vector3(posx, posy, 0));
		pageObj.GetComponent<MeshCollider>().enabled = false;
		pageObj.layer = 10;
		pageObj.transform.parent = GUI.transform;

		// テキスト表示
		fontSize = 44;
		// 説明用テキスト表示
		buf3 = new Vector3(0, 0, 0);
		str = "ギフトボックスに送られました!";
		explainText1 = GUI3DTextBase.Instantiate(0, str, buf3, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, gui3dtb_om, baseTextMaterial);
		explainText1.transform.position = parentPopBG.transform.position;
		explainText1.transform.Translate(-1*popBGWidth/2.0f, -1*popBGHeight/2.0f, -0.0001f);
		posx = 1f*popBGWidth * 0.5f;
		posy = 1f*popBGHeight * 0.45f;
		explainText1.transform.Translate(new Vector3(posx, posy, 0));
		explainText1.GetComponent<MeshCollider>().enabled = false;
		explainText1.layer = 10;
		explainText1.transform.parent = GUI.transform;
		
		// The close button shows rect 1 while pressed and rect 0 otherwise, through the down, up
		// and exit handlers; OnNo runs on release over the button.
		gui3dtso_om.onDown = OnBtnDown;
		gui3dtso_om.onUp = OnBtnUp;
		gui3dtso_om.onExit = OnBtnExit;
		
		gui3dtso_om.onUpAsButton = OnNo;
		uaa = new Rect[2];
		kind = new int[]{5, 6};
		uaa = CommonFunc.Instance().getGUI3DRectArray(rectUVs, kind);
		endBtn = GUI3DTextureBase.Instantiate(0, buf3, uaa, textureImagePaths[kind[0]], baseMaterial, appGD.m_ScaleGUI, gui3dtso_om, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-1*popBGWidth/2.0f, -1*popBGHeight/2.0f, -0.0001f);
		posx = 1f*popBGWidth * 0.5f;
		posy = 1f*popBGHeight * 0.13f;
		endBtn.transform.Translate(new Vector3(posx, posy, 0));
		endBtn.layer = 10;
		endBtn.transform.parent = GUI.transform;
		
		// Cleared so the effect icons created next get no handlers.
		gui3dtso_om.onDown = null;
		gui3dtso_om.onUp = null;
		gui3dtso_om.onExit = null;
		gui3dtso_om.onUpAsButton = null;
		
		// 収穫促進用
		imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest
		                                                              , ItemKind.Object, imgObjEffHav, itemImage, null, 12, -0.0001f
		                                                              , rectUVs, textureImagePaths, baseMaterial, gui3dtso_om, GUI, 10);
		// 歓声促進用
		imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH
		                                                             , ItemKind.Object, imgObjEffHp, itemImage, null, 13, -0.0002f
		                                                             , rectUVs, textureImagePaths, baseMaterial, gui3dtso_om, GUI, 10);
		
		// アニメ用初期位置設定
		initPosY = -1 * (popBGHeight + appGD.m_screen_height)/2f;
	}

	// 閉じるボタン
	public void OnNo(GUI3DTextureBase gui)
	{
		// se再生
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		// Puts the button back to its unpressed texture before the window slides away.
		gui.ChangeTexture(0);
		Hide();
		// The list window comes back at once, while this window is still sliding down.
		parentBase.serialListWindow.gameObject.SetActive(true);
	}
	
	// 情報を書き換える イベントまとめて報酬取得 画像入手
	public void setInfo(SerialCampaign info)
	{
		// Needs InitView to have run, because it writes into the title, texts and arrows, and
		// needs at least one item, because it reads itemList[0] directly.
		string textbuf = string.Empty;

		this.info = info;
		this.serialCodeText = string.Empty;

		pageNow = 0;
		pageMax = info.itemList.Count;

		// タイトルを書き換える
		textbuf = info.name;
		title.GetComponent<GUI3DTextBase>().ChangeText(textbuf);

		// テキストを書き換える
		int fontSize = 44;
		textbuf = info.text;
		// Wraps the message at 90% of the window width using size 44.
		textbuf = CommonFunc.Instance().setAutomaticCarrierReturn3D(textbuf, fontSize, (int)(popBGWidth * 0.9f));
		explainText0.GetComponent<GUI3DTextBase>().ChangeText(textbuf);

		// 0ページ目のセットを重視
		setItem(info.itemList[0]);

		// On entry pageNow is 0, so pageDown is hidden, and pageUp is shown whenever there are at
		// least 2 items. With 3 items the counter reads 1/3, only the forward arrow is visible,
		// and the counter is shown.
		if(pageMax > 1)
		{
			if(pageNow < 1) pageDown.SetActive(false);
			else pageDown.SetActive(true);
		}
		else pageDown.SetActive(false);
		if(pageMax > 1)
		{
			if(pageMax - pageNow <= 0) pageUp.SetActive(false);
			else pageUp.SetActive(true);
		}
		else pageUp.SetActive(false);
		// The counter is one-based, while pageNow is zero-based.
		textbuf = (pageNow + 1).ToString() + "/" + pageMax.ToString();
		pageObj.GetComponent<GUI3DTextBase>().ChangeText(textbuf);
		if(pageMax <= 1) pageObj.SetActive(false);
		else pageObj.SetActive(true);

	}

	// アイテムをセットする
	public void setItem(ItemInfo item)
	{
		AppGameData appGD = AppFunc.Instance ().getGameData ();
		AppUserData appUD = AppFunc.Instance ().getUserData ();

		// 文字列用
		string itemName = string.Empty;
		// The count shown is replaced below by the string from getItemNum.
		string itemNum = item.num.ToString();
		string itemExplain = string.Empty;

		// 名称取得
		itemName = CommonFunc.Instance().getItemName(item.kind, item.id);
		// 説明文取得
		switch(item.kind)
		{
			// The crop kinds add a suffix to the name and take their text from crop data; any kind
			// not listed here keeps an empty explanation.
			case ItemKind.Crop:
				itemName += "のタネ";
				itemExplain = appGD.getCropData(item.id).explanation;
				break;
			case ItemKind.CropB:
				itemName += " B";
				itemExplain = appGD.getCropData(item.id).explanation;
				break;
			case ItemKind.CropA:
				itemName += " A";
				itemExplain = appGD.getCropData(item.id).explanation;
				break;
			case ItemKind.CropS:
				itemName += " S";
				itemExplain = appGD.getCropData(item.id).explanation;
				break;
			case ItemKind.Object:
				itemExplain = appGD.getObjectData(item.id).explanation;
				break;
			case ItemKind.Avatar:
				itemExplain = appGD.getAvatarData(item.id).explanation;
				break;
			case ItemKind.Item:
				itemExplain = appGD.getItemData(item.id).explanation;
				break;
		}

		// 画像取得
		this.itemImage.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, item.kind, item.id, TextureSizeKind.S, 0);
		// 個数取得
		itemNum = CommonFunc.Instance().getItemNum(item.kind, item.num);
		// テキスト書き換え
		this.itemName.GetComponent<GUI3DTextBase>().ChangeText(itemName);
		this.itemNum.GetComponent<GUI3DTextBase>().ChangeText(itemNum);
		// Wraps to the width left beside the image. For example, a frame 300 wide with an image 90
		// wide gives 300 - 99 = 201.
		itemExplain = CommonFunc.Instance().setAutomaticCarrierReturn3D(itemExplain, 38, (int)(this.itemBase.transform.localScale.x-(this.itemImage.transform.localScale.x*(1f+0.1f))));
		this.itemExplain.GetComponent<GUI3DTextBase>().ChangeText(itemExplain);
		
		// 収穫促進
		bool isEffect = false;
		// Only Object items can show either effect icon; for every other kind, both icons are
		// hidden.
		if(item.kind == ItemKind.Object)
		{
			isEffect = CommonFunc.Instance().checkObjectEffect(item.id, EventKind.ObjectHarvest);
		}
		this.imgObjEffHav.SetActive(isEffect);
		// 歓声促進
		isEffect = false;
		if(item.kind == ItemKind.Object)
		{
			isEffect = CommonFunc.Instance().checkObjectEffect(item.id, EventKind.ObjectFAH);
		}
		this.imgObjEffHp.SetActive(isEffect);
	}

	// 矢印ボタン
	public void OnArrow(GUI3DTextureBase gui)
	{
		// se再生
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		gui.ChangeTexture(0);
		
		string contentText;
		// Back stops at page 0. Forward stays reachable only while pageUp is visible, which is
		// while pageNow is before the last index.
		switch(gui.id)
		{
		case 0:
			this.pageNow--;
			if(this.pageNow < 0) this.pageNow = 0;
			break;
		case 1:
			this.pageNow++;
			if(this.pageNow >= this.pageMax) this.pageNow = this.pageMax;
			break;
		}
		if(this.pageMax > 1)
		{
			if(this.pageNow < 1) this.pageDown.SetActive(false);
			else this.pageDown.SetActive(true);
		}
		else this.pageDown.SetActive(false);
		if(this.pageMax > 1)
		{
			// Unlike setInfo, this subtracts one more, so the forward arrow hides on the last
			// page. With 3 items, moving from page 1 to 2 gives 3 - 2 - 1 = 0, which hides it.
			if(this.pageMax - this.pageNow - 1 <= 0) this.pageUp.SetActive(false);
			else this.pageUp.SetActive(true);
		}
		else this.pageUp.SetActive(false);
		contentText = (this.pageNow + 1).ToString() + "/" + this.pageMax.ToString();
		this.pageObj.GetComponent<GUI3DTextBase>().ChangeText(contentText);
		// Reloads the image, texts and effect icons for the item on the new page.
		setItem(this.info.itemList[this.pageNow]);
	}

	// おした
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Shared by the close button: rect 1 is its pressed state.
		gui.ChangeTexture(1);
	}

	// はなした
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	// 押してないのに乗っからないようになった
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		// Resets the button when the pointer leaves it while still pressed, so it does not stay in
		// the pressed state.
		gui.ChangeTexture(0);
	}
	
	// 呼ばれて浮き出てくる
	public void Rise()
	{
		// Needs the view to be built, since it uses CurtainDefault3D. The order matters: the
		// window is moved down by initPosY from its current position before the rise starts.
		CurtainDefault3D.SetActive(true);

		// アニメ用初期位置に設定
		SetInitPosition();
		
		gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	// 呼ばれて隠れる
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		// Negative and much larger than the rise step: 5 times consMoveY times the GUI height. If
		// that height were 1, the window would fall 500 per frame.
		moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
	}

	// アニメ用初期位置設定
	public void SetInitPosition()
	{
		// Translate is relative, so this gives initPosY only from the origin; Update returns the
		// window to the origin at the end of both slides.
		this.gameObject.transform.Translate(0, initPosY, 0);
	}
	
	private void Update()
	{
		if(isAnime)
		{
			AppGameData appGD = AppFunc.Instance().getGameData();
			// Moves by a fixed amount each frame while isAnime is set; the switch below only
			// decides when to stop.
			this.gameObject.transform.Translate(0, moveY, 0);
			switch(dirAnime)
			{
			case 1:
				// 下から上に上昇
				if(moveY > 0.0f)
				{
					// When the window passes y = 0, it snaps to the origin and stops, and moveY is
					// set to the falling step.
					if(this.gameObject.transform.position.y > 0.0f)
					{
						this.gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * appGD.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
			case -1:
				// 上から下に
				if(this.gameObject.transform.position.y <=  initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * appGD.m_screenGUIRect.height;
					isAnime = false;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			default:
				break;
			}
		}
	}
}
