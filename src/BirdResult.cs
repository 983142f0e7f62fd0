/*
 * Shows a popup that reports, for each crop, how many items birds damaged. It lists three crops
 * per page and has previous and next buttons plus an end button whose click handler the owner
 * supplies. Instantiate attaches the component under the parent's GUI, and Init scales the popup
 * size to the screen; setActive(true) then builds every widget through InitView, and
 * setActive(false) destroys them again. setInfo reads the parent's cropBirdInfoList, sets the
 * summary text and page count, and calls setList, which rebuilds the rows of the current page;
 * OnPage changes the page and calls setList again. Rise and Hide start a slide of the whole window
 * that Update advances each frame, and the end of the hide slide calls setActive(false).
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BirdResult : MonoBehaviour
{
	public const int			listMax = 3;								// 1ページに表示するリスト数

	// 他のウィンドウからコールされる様にpublicにしたメンバ
	public MainFarmBase			parentBase { get; private set; }			// 親
	public GameObject			GUI { get; private set; }					// このウィンドウの親オブジェクト
	public GameObject			listParent { get; private set; }			// 作物リストの親オブジェクト
	public GameObject			endBtn { get; private set; }				// 終了ボタン
	public GameObject			prevBtn { get; private set; }				// 前へボタン
	public GameObject			nextBtn { get; private set; }				// 次へボタン
	public GameObject			title { get; private set; }					// 一行情報タイトル
	public GameObject			explainText { get; private set; }			// 一行情報テキスト
	public GameObject			pageText { get; private set; }				// ページ情報

	public List<GameObject>		listBase { get; private set; }				// 作物ベースリスト
	public List<GameObject>		listName { get; private set; }				// 作物名前リスト
	public List<GameObject>		listNum { get; private set; }				// 作物数リスト
	public List<GameObject>		listRank { get; private set; }				// 作物ランクリスト
	public List<GameObject>		listInfo { get; private set; }				// 情報リスト

	// ポップアップウィンドウ下地関連
	public GameObject			nullpopBG;									// リサイズしないポップアップウィンドウの下地オブジェクト
	public List<GameObject>		popBGs;										// ポップアップウィンドウの下地オブジェクト
	public GameObject			parentPopBG;								// ポップアップウィンドウの下地オブジェクト
	public Material				matPopBG;									// ポップアップウィンドウの下地マテリアル
	/// <summary>
	/// These are fractions of the screen until Init multiplies them by the m_screenRect width and
	/// height; for example, a 1280-wide screen gives 0.47535 × 1280 ≈ 608.4. Because the
	/// multiplication is done in place, Init must run only once per instance.
	/// </summary>
	public float				popBGWidth = 0.47535f;						// ポップアップウィンドウ下地の幅
	public float				popBGHeight = 0.87291f;						// ポップアップウィンドウ下地の高さ

	/// <summary>
	/// Init sets this to 100. Rise uses it as the per-frame upward step, and Hide and Update derive
	/// the downward and reset steps from it.
	/// </summary>
	public float				consMoveY;									// この関数の移動量

	public bool					initCreateFlag = true;						// このウィンドウを開いて最初かどうか

	public string[]				textureImagePaths;							// テクスチャパス
	public Texture2D[]			texBase;									// テクスチャ
	public Texture2D			texMain;									// テクスチャ
	public Rect[]				rectUVs;									// テクスチャUV
	public Material				baseMaterial;								// UIが利用するマテリアル
	public Material				baseTextMaterial;							// テキストが利用するマテリアル

	public bool					isAnime { get; private set; }				// アニメーションの有無
	/// <summary>
	/// 1 while sliding up after Rise, -1 while sliding down after Hide; Update reads it only while
	/// isAnime is true.
	/// </summary>
	public int					dirAnime { get; private set; }				// 進行方向
	/// <summary>
	/// Update adds this to the y position every frame; a positive value moves the window up and a
	/// negative one moves it down.
	/// </summary>
	public float				moveY { get; private set; }					// 移動量
	/// <summary>
	/// InitView sets this to -(popBGHeight + m_screen_height) / 2. It is both the offset
	/// SetInitPosition applies and the y at which the hide slide stops.
	/// </summary>
	public float				initPosY { get; private set; }				// 初期Y座標
	public GameObject			CurtainDefault3D { get; private set; }		// 背景のカーテン

	/// <summary>
	/// Zero-based; setList shows it plus one and starts its rows at nowPageNum × listMax.
	/// </summary>
	public int					nowPageNum;								// 今の表示ページ番号
	/// <summary>
	/// setInfo sets this to ceil(count / listMax), which is 0 when the crop list is empty.
	/// </summary>
	public int					maxPageNum;								// 全体のページ番号

	// --------------------------------------------------
	// Rise：呼び出し 出てくる
	// Hide：呼び出し 消える
	// --------------------------------------------------

	// MEMO：インスタンス生成
	public static BirdResult Instantiate(MainFarmBase parent)
	{
		GameObject ins = new GameObject("BirdResult");
		ins.transform.parent = parent.GUI.transform;
		ins.AddComponent<BirdResult>();
		// Init runs right away and leaves the object inactive, so no widget exists until
		// setActive(true) runs InitView.
		ins.GetComponent<BirdResult>().Init(parent);
		return ins.GetComponent<BirdResult>();
	}

	// MEMO：初期化
	public void Init(MainFarmBase parent)
	{
		parentBase	= parent;
		consMoveY	= 100.0f;
		popBGWidth	*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight	*= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs		= new List<GameObject>();

		AppGameData gdata = AppFunc.Instance().getGameData();
		listBase		= new List<GameObject>();
		listName		= new List<GameObject>();
		listNum			= new List<GameObject>();
		listRank		= new List<GameObject>();
		listInfo		= new List<GameObject>();

		// The window starts hidden; the later setActive(true) is what builds its contents.
		this.gameObject.SetActive(false);
	}

	// MEMO：オブジェクトの破棄
	public void OnDestroy()
	{
		// Releases the generated atlas and materials; the setActive(false) call then releases the
		// widget objects too.
		Object.Destroy(this.texMain);
		Object.Destroy(this.baseMaterial);
		Object.Destroy(this.baseTextMaterial);

		setActive(false);
	}

	// MEMO：アクティブ状態の変更
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);

		// 後始末
		// ゲームオブジェクトを消してみる。
		if (isActive == false)
		{
			// Everything InitView created is released here, so the next setActive(true) must build
			// it all again; Rise also depends on CurtainDefault3D and initPosY from that build.
			Object.Destroy(this.texMain);
			Object.Destroy(this.baseMaterial);
			Object.Destroy(this.baseTextMaterial);

			Object.Destroy(this.listParent);
			Object.Destroy(this.parentPopBG);
			Object.Destroy(this.matPopBG);
			Object.Destroy(this.GUI);
			Object.Destroy(this.CurtainDefault3D);
		}
		else
		{
			// ボタン初期化
			InitView();
			// 応急処置。simplecacheの容量オーバー問題。
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	// MEMO：ボタンの初期化（ウィンドウが生成される時に実行される）
	public void InitView()
	{
		AppGameData		gdata		= AppFunc.Instance().getGameData();
		AppUserData		udata		= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>		tmouse;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		mouse;
		tmouse			= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		mouse			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3			position;	// 座標
		Vector3			UIpos;		// 一時変数

		string			explain;	// 文字置き場
			
		// Each build starts at the first page, while maxPageNum keeps whatever value it last had
		// until setInfo runs.
		nowPageNum		= 0;

		// Three containers are created: GUI holds every widget, listParent holds the rows built by
		// setList, and parentPopBG holds the resizable background.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		// MEMO:最初に生成されているかのフラグ
		initCreateFlag = false;
		
		// MEMO：使用するテクスチャ定義
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Parts/parts_029_1",
		};
		
		// MEMO：メモリ常駐テクスチャを時間短縮の為ロード
		texBase = new Texture2D[textureImagePaths.Length];
		// Index order matters, because cRectID values below pick rectUVs entries and
		// textureImagePaths entries by the same index. Entry 1 is the curtain, 2–3 are the end
		// button's normal and pressed images, 4–5 the previous button, 6–7 the next button, and 8
		// the row base.
		for (int c = 0; c < textureImagePaths.Length; c++)
		{
			texBase[c] = (Texture2D)Resources.Load(textureImagePaths[c]);
		}
		
		// 空のテクスチャを生成
		texMain = new Texture2D(0, 0);

		// 空テクスチャに画像をパッキングし、Rect代入
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		// メインのマテリアルを作成し、テクスチャ貼り付け
		baseMaterial				= new Material( Shader.Find("Custom/DiffuseZ") );
		// Every textured widget samples this single atlas through the UV rect that PackTextures
		// returned for its source image, in source order.
		baseMaterial.mainTexture	= texMain;
		baseMaterial.color			= new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// 使わなくなるので削除
		for (int c = 0; c < textureImagePaths.Length; c++)
		{
			// The atlas already holds the pixels, so the loaded source textures are dropped before
			// the collection runs.
			texBase[c] = null;
		}
		System.GC.Collect();
		
		// ポップアップウィンドウ背景（ポップアップウィンドウのサイズに合わせて変更されていくやつ）
		AppTextureData tex = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(
			tex.popPath["window_008"],
			tex.popTexture["window_008"],
			popBGWidth,
			popBGHeight,
			10,
			1.0f,
			popBGs,
			tex.popRcUvs["window_008"],
			parentPopBG,
			gdata.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			mouse
		);
		// Later widgets take this position as their reference point.
		parentPopBG.transform.position		= CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));
		
		// ポップアップウィンドウ背景（ポップアップウィンドウのサイズに合わせて変更されていかないやつ）
		Rect[] cRect		= new Rect[1];
		int[]  cRectID		= new int[1];
		cRect				= CommonFunc.Instance().getGUI3DRectArray(rectUVs, cRectID);
		nullpopBG			= GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0, 0, -5.0f),
			cRect,
			textureImagePaths[cRectID[0]],
			baseMaterial,
			gdata.m_ScaleGUI,
			mouse
		);
		nullpopBG.transform.parent		= GUI.transform;
		
		// From here on, baseMaterial is the material that nullpopBG's renderer holds, so later
		// widgets share it with nullpopBG.
		baseMaterial					= nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
		// カーテン
		cRect				= new Rect[1];
		cRectID				= new int[] {1};
		cRect				= CommonFunc.Instance().getGUI3DRectArray(rectUVs, cRectID);
		CurtainDefault3D	= GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 0.0f),
			cRect,
			textureImagePaths[cRectID[0]],
			baseMaterial,
			gdata.m_ScaleGUI,
			mouse
		);
		// The curtain is offset by +0.00001 in z from the popup background, on the opposite side
		// from the texts, which use -0.0001. It is then scaled by getScreenCurtain.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// Every widget in this window is put on layer 10, the same layer as the curtain.
		CurtainDefault3D.layer = 10;



		// ---------------------------------------------------
		// タイトル関連
		// ---------------------------------------------------
		
		// タイトル行のパス
		position	= new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		explain		= "―鳥追い払い情報―";
		title		= GUI3DTextBase.Instantiate(
			0,
			explain,
			position,
			TextAnchor.UpperCenter,
			TextAlignment.Center,
			60,
			Color.black,
			tmouse
		);
		title.transform.position	= parentPopBG.transform.position;
		// After this shift, the offsets that follow are fractions of popBGWidth and popBGHeight. A
		// width fraction of 0.5 centers a widget horizontally, and the height fraction orders the
		// lines: title 0.95, explanation 0.85, page text 0.25, end button 0.13.
		title.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);		// ポップアップウィンドウの中心に

		// 指定距離移動
		UIpos						= popBGWidth * 0.5f * Vector3.right;
		UIpos						+= popBGHeight * 0.95f * Vector3.up;
		title.transform.Translate(UIpos);
		title.transform.parent		= GUI.transform;
		title.layer					= 10;
		// Text is display only, so its collider is disabled to keep it out of collider hits.
		title.GetComponent<MeshCollider>().enabled = false;

		// pageText and the rows in setList are given this material, so all texts share the title's
		// material.
		baseTextMaterial			= title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// 補足説明行のパス
		explain						= "作物があらされました。\n収穫数が減ってしまいました。";
		explainText					= GUI3DTextBase.Instantiate(
			0,
			explain,
			position,
			TextAnchor.UpperCenter,
			TextAlignment.Center,
			48,
			Color.black,
			tmouse
		);
		explainText.transform.position	= parentPopBG.transform.position;
		explainText.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);						// ポップアップウィンドウの中心に

		// 指定距離移動
		UIpos						= popBGWidth * 0.5f * Vector3.right;
		UIpos						+= popBGHeight * 0.85f * Vector3.up;
		explainText.transform.Translate(UIpos);
		explainText.transform.parent = GUI.transform;
		explainText.layer			= 10;
		explainText.GetComponent<MeshCollider>().enabled = false;

		// ---------------------------------------------------
		// 終了ボタン 最初だけ設定
		// ---------------------------------------------------
		mouse.onDown				= OnBtnDown;
		mouse.onUp					= OnBtnUp;
		mouse.onExit				= OnBtnExit;

		// 通常
		cRect						= new Rect[2];
		cRectID						= new int[] { 2, 3 };
		cRect						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, cRectID);
		endBtn						= GUI3DTextureBase.Instantiate(
			0,
			position,
			cRect,
			textureImagePaths[cRectID[0]],
			baseMaterial,
			gdata.m_ScaleGUI,
			mouse
		);
		endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));

		// 指定距離移動
		UIpos						= popBGWidth * 0.5f * Vector3.right;
		UIpos						+= popBGHeight * 0.13f * Vector3.up;
		endBtn.transform.Translate(new Vector3(UIpos.x, UIpos.y, 0));
		endBtn.transform.parent		= GUI.transform;
		endBtn.layer				= 10;

		mouse.onUpAsButton			= OnPage;

		// 前へボタン
		cRect						= new Rect[2];
		cRectID						= new int[] { 4, 5 };
		cRect						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, cRectID);
		// id 0 selects the previous branch in OnPage.
		prevBtn						= GUI3DTextureBase.Instantiate(
			0,
			position,
			cRect,
			textureImagePaths[cRectID[0]],
			baseMaterial,
			gdata.m_ScaleGUI,
			mouse
		);
		prevBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));

		// 指定距離移動
		UIpos						= popBGWidth * 0.3f * Vector3.right;
		UIpos						+= popBGHeight * 0.25f * Vector3.up;
		prevBtn.transform.Translate(new Vector3(UIpos.x, UIpos.y, 0));
		prevBtn.transform.parent	= GUI.transform;
		prevBtn.layer				= 10;

		// 次へボタン
		cRect						= new Rect[2];
		cRectID						= new int[] { 6, 7 };
		cRect						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, cRectID);
		// id 1 selects the next branch in OnPage.
		nextBtn						= GUI3DTextureBase.Instantiate(
			1,
			position,
			cRect,
			textureImagePaths[cRectID[0]],
			baseMaterial,
			gdata.m_ScaleGUI,
			mouse
		);
		nextBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));

		// 指定距離移動
		UIpos						= popBGWidth * 0.7f * Vector3.right;
		UIpos						+= popBGHeight * 0.25f * Vector3.up;
		nextBtn.transform.Translate(new Vector3(UIpos.x, UIpos.y, 0));
		nextBtn.transform.parent	= GUI.transform;
		nextBtn.layer				= 10;

		mouse.onUpAsButton			= null;

		// ボタン行のパス
		explain						= nowPageNum.ToString() + "/" + maxPageNum.ToString();
		pageText					= GUI3DTextBase.Instantiate(
			0,
			explain,
			position,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			56,
			Color.black,
			tmouse,
			baseTextMaterial
		);
		pageText.transform.position	= parentPopBG.transform.position;
		pageText.transform.Translate(-this.popBGWidth / 2, -this.popBGHeight / 2, -0.0001f);						// ポップアップウィンドウの中心に

		// 指定距離移動
		UIpos						= popBGWidth * 0.5f * Vector3.right;
		UIpos						+= popBGHeight * 0.25f * Vector3.up;
		pageText.transform.Translate(UIpos);
		pageText.transform.parent	= GUI.transform;
		pageText.layer				= 10;

		// 後始末
		{
			mouse.onDown				= null;
			mouse.onUp					= null;
			mouse.onExit				= null;
			mouse.onUpAsButton			= null;
		}

		// カーテン生成後移動量決定
		initPosY = -(popBGHeight + gdata.m_screen_height) / 2;

	}

	public void setList()
	{
		// The indicator stays shown while the rows are rebuilt and is hidden again at the end of
		// the method.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData		gdata		= AppFunc.Instance().getGameData();
		AppUserData		udata		= AppFunc.Instance().getUserData();
		
		int					i;
		GUIDefine.OnMouseDelegate<GUI3DTextBase>		tmouse;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		mouse;
		tmouse			= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		mouse			= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3			position;	// 座標
		Vector3			UIpos;		// 一時変数

		string			explain;	// 文字置き場
		float			x, y;


		Rect[]			cRect;			// tmpのRect格納
		int[]			cRectID;		// tmpのRectID格納
		GameObject		obj;

		int				cntBase	= 0;	// (作物)ベース環境下で何番目に配置されているか
		
		CommonFunc.Instance().parenrCancelArray(this.listBase);
		CommonFunc.Instance().parenrCancelArray(this.listName);
		CommonFunc.Instance().parenrCancelArray(this.listNum);
		CommonFunc.Instance().parenrCancelArray(this.listRank);
		CommonFunc.Instance().parenrCancelArray(this.listInfo);

		listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// MEMO：終了位置作成
		{
			// 何も考えずparentのzを与えているが、
			// たまたま問題ないだけかも
			position = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		}

		// The shown page number is one-based, so page index 1 of 3 displays "2/3"; with an empty
		// list it reads "0/0".
		explain			= (nowPageNum + 1).ToString();
		if (parentBase.cropBirdInfoList.Count <= 0)
		{
			explain		= "0";
		}
		explain			+= "/" + maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText(explain);

		// prev appears only when there is more than one page and the current page is not the
		// first. With maxPageNum 3, index 0 hides it, and indexes 1 and 2 show it.
		if (maxPageNum > 1)
		{
			if (nowPageNum <= 0)
            {
				prevBtn.SetActive(false);
            }
			else
			{
				prevBtn.SetActive(true);
			}
		}
		else
        {
			prevBtn.SetActive(false);
        }


		// next appears only when a later page exists. With maxPageNum 3 and index 2, (3 - 1) - 2 =
		// 0, which hides it.
		if (maxPageNum > 1)
		{
			if ((maxPageNum-1) - nowPageNum <= 0)
			{
				nextBtn.SetActive(false);
			}
			else
			{
				nextBtn.SetActive(true);
			}
		}
		else
        {
			nextBtn.SetActive(false);
        }

		// With no crops there is no page count to show, so the page text is hidden.
		if (maxPageNum <= 0)
        {
			pageText.SetActive(false);
        }
		else
        {
			pageText.SetActive(true);
		}

		// The loop starts at the first crop of the current page; for example, page index 1 gives i
		// = 3. cntBase counts the rows placed, and the page ends after listMax rows or at the end
		// of the list, whichever comes first.
		for (i = nowPageNum * listMax; i < parentBase.cropBirdInfoList.Count; i++)
		{
			// (作物)情報格納
			AppCrop crop							= gdata.getCropData(parentBase.cropBirdInfoList[i].id);

			// (作物)ベース
			{
				// 通常テクスチャ
				cRect								= new Rect[1];
				cRectID								= new int[] { 8 };
				cRect								= CommonFunc.Instance().getGUI3DRectArray(rectUVs, cRectID);
				// The row base gets id i, which is the crop's index in cropBirdInfoList.
				obj									= GUI3DTextureBase.Instantiate( 
					i,
					position,
					cRect,
					textureImagePaths[cRectID[0]],
					baseMaterial,
					gdata.m_ScaleGUI,
					mouse
				);
				obj.transform.position				= parentPopBG.transform.position;
				obj.transform.Translate(			-popBGWidth / 2, -popBGHeight / 2, -0.0001f);		// ポップアップウィンドウの中心に

				// 指定距離移動
				UIpos								= popBGWidth * 0.5f * Vector3.right;
				UIpos								+= popBGHeight * 0.65f * Vector3.up;
				obj.transform.Translate(			UIpos);

				// サイズ調整
				obj.transform.localScale = new Vector3(obj.transform.localScale.x * 1.2f, obj.transform.localScale.y * 0.8f, obj.transform.localScale.z);

				UIpos = Vector3.zero;
				// Each row moves down by one scaled base height per earlier row; the third row
				// (cntBase 2) moves two heights down.
				UIpos += Vector3.down * obj.transform.localScale.y * cntBase;
				obj.transform.Translate(			UIpos);

				obj.layer							= 10;
				obj.GetComponent<MeshCollider>().enabled = false;

				obj.transform.parent				= listParent.transform;
				listBase.Add(obj);
			}

			// (作物)名前
			{
				explain								= crop.name;
				obj									= GUI3DTextBase.Instantiate(0,
					explain,
					position,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					44,
					Color.black,
					tmouse,
					baseTextMaterial
				);
				obj.transform.position				= listBase[cntBase].transform.position;
				// Texts are placed from this row's base the same way as the window texts: shifted
				// by half the base's scale, then moved by fractions of it. The name sits at 5%
				// across and 75% up, the damage at 5%/25%, and the state at 60%/25%.
				obj.transform.Translate(			-(listBase[cntBase].transform.localScale.x / 2), -(listBase[cntBase].transform.localScale.y / 2), 0);	// (作物)ベースの中心に

				// 指定距離移動
				x									= listBase[cntBase].transform.localScale.x * 0.05f;
				y									= listBase[cntBase].transform.localScale.y * 0.75f;
				obj.transform.Translate(			x, y, -0.0001f);
				obj.layer							= 10;
				obj.GetComponent<MeshCollider>().enabled = false;

				obj.transform.parent				= listParent.transform;
				listNum.Add(obj);
			}
			
			// (作物)被害数
			{
				explain = "被害数 " + parentBase.cropBirdInfoList[i].damage.ToString() + "個";

				obj = GUI3DTextBase.Instantiate(0,
					explain,
					position,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					44,
					Color.black,
					tmouse,
					baseTextMaterial
				);
				obj.transform.position				= listBase[cntBase].transform.position;
				obj.transform.Translate(			-(listBase[cntBase].transform.localScale.x / 2), -(listBase[cntBase].transform.localScale.y / 2), 0);	// (作物)ベースの中心に

				// 指定距離移動
				x									= listBase[cntBase].transform.localScale.x * 0.05f;
				y									= listBase[cntBase].transform.localScale.y * 0.25f;
				obj.transform.Translate(			x, y, -0.0001f);
				obj.layer							= 10;
				obj.GetComponent<MeshCollider>().enabled = false;

				obj.transform.parent				= listParent.transform;
				listNum.Add(obj);
			}

			// 被害状態（ありかなしか）
			{
				explain = "被害状態 ";

				// Zero or negative damage is shown as no damage.
				if (parentBase.cropBirdInfoList[i].damage <= 0)
				{
					explain += "なし";
				}
				else
				{
					explain += "あり";
				}


				obj = GUI3DTextBase.Instantiate(0,
					explain,
					position,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					44,
					Color.black,
					tmouse,
					baseTextMaterial
				);
				obj.transform.position				= listBase[cntBase].transform.position;
				obj.transform.Translate(			-(listBase[cntBase].transform.localScale.x / 2), -(listBase[cntBase].transform.localScale.y / 2), 0);	// (作物)ベースの中心に

				// 指定距離移動
				x									= listBase[cntBase].transform.localScale.x * 0.6f;
				y									= listBase[cntBase].transform.localScale.y * 0.25f;
				obj.transform.Translate(			x, y, -0.0001f);
				obj.layer							= 10;
				obj.GetComponent<MeshCollider>().enabled = false;

				obj.transform.parent				= listParent.transform;
				listInfo.Add(obj);

			}

			cntBase++;
			if (cntBase >= listMax)
			{
				break;
			}
		}
		// 応急処置。simplecacheの容量オーバー問題。
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// The load mask is turned off once the page is rebuilt.
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void setInfo()
	{
		string explain			= "";
		int cnt					= 0;

		// The total damage across all crops decides which summary text is shown.
		foreach (CropBirdInfo info in parentBase.cropBirdInfoList)
		{
			cnt += info.damage;
		}

		// Every call to setInfo restarts at the first page.
		nowPageNum				= 0;
		// The division is done in float before Ceiling, so 7 crops give 7 / 3 ≈ 2.33, which rounds
		// up to 3 pages, and 0 crops give 0 pages.
		maxPageNum				= (int)System.Math.Ceiling((double)(parentBase.cropBirdInfoList.Count / (float)listMax));

		explain					= "被害はありませんでした。";
		if (cnt > 0)
		{
			explain				= "作物があらされました。\n収穫数が減ってしまいました。";
		}
		explainText.GetComponent<GUI3DTextBase>().ChangeText(explain);
		setList();
	}

	public void OnPage(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		
		// Returns the button to its normal image after the click.
		gui.ChangeTexture(0);
		AppGameData gdata		= AppFunc.Instance().getGameData();

		// id 0 is the previous button and id 1 the next, and nowPageNum is clamped to the range 0
		// to maxPageNum - 1. With 3 pages, pressing next on index 2 gives 3, which is then set
		// back to 2.
		switch (gui.id)
		{
			case 0:		// 前へボタン
				{
					nowPageNum--;
					if (nowPageNum < 0)
						nowPageNum = 0;
				}
				break;

			case 1:		// 次へボタン
				{
					nowPageNum++;
					if (nowPageNum + 1 > maxPageNum)
						nowPageNum = maxPageNum-1;
				}
				break;
		}

		setList();
	}

	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// This is how the owner gives the end button its click behavior.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	// MEMO：押された時
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Index 1 is the second rect passed at creation, which is the pressed image.
		gui.ChangeTexture(1);
	}
	
	// MEMO：押して離された時
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	// MEMO：カーソルが対象から外れた時
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	// MEMO：起動する時に使用する
	public void Rise()
	{
		// カーテン設定
		CurtainDefault3D.SetActive(true);

		// ウィンドウ位置調整
		SetInitPosition();

		// ウィンドウを有効化
		this.gameObject.SetActive(true);

		// アニメ有効化
		dirAnime		= 1;
		// Update moves the window up by moveY (100) each frame until its y passes 0.
		isAnime			= true;
		moveY			= this.consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	// MEMO：渡された時に使う、除去する時に使用する
	public void Hide()
	{
		// Reactivates the parent's short menu as soon as hiding begins.
		this.parentBase.shortMenu.shortMenuActive(true, false);

		// moveY is positive only while a rise is still running. After a finished rise, Update has
		// already made it negative, so either way the window slides down at -consMoveY ×
		// m_screenGUIRect.height × 5 per frame.
		if (moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		// アニメ有効化
		dirAnime		= -1;
		isAnime			= true;
	}

    public void SetInitPosition()
    {
        // This is a relative move and assumes the window is at y 0, which is where the end of each
        // slide leaves it.
        this.gameObject.transform.Translate(0.0f, this.initPosY, 0.0f);
    }

	// MEMO：アニメーション用描画更新関数
	void Update ()
	{
		if (isAnime == true)
		{
			AppGameData gdata = AppFunc.Instance().getGameData();
			
			this.gameObject.transform.Translate(0, moveY, 0);

			switch (dirAnime)
			{
				case 1:
					if (moveY > 0)
					{
						// An overshoot past 0 is snapped back to the origin, and the downward step
						// is stored ready for Hide.
						if (this.gameObject.transform.position.y > 0.0f)
						{
							this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
							moveY = -consMoveY * gdata.m_screenGUIRect.height * 5.0f;
							isAnime = false;
						}
					}
					break;

				case -1:
					// The slide stops once the window reaches the start offset, and moveY is set
					// back to a positive step.
					if (this.gameObject.transform.position.y <= this.initPosY)
					{
						// ADD_FIX この関数から呼ばれる関数から発動するアニメーションが同時実行不可の為完了後発動に移行（厄介）
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						moveY = consMoveY * gdata.m_screenGUIRect.height;
						isAnime = false;

						// setActive(false) releases all widgets, so showing the window again needs
						// setActive(true) before Rise. The position is reset to the origin for the
						// next SetInitPosition.
						this.setActive(false);
						this.gameObject.SetActive(false);
						this.CurtainDefault3D.SetActive(false);
						this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
					}
					break;
			}

		}
	}
}
