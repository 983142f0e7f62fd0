/*
 * Shows a scrolling window that lists serial-post campaigns as banners. Tapping a banner inside
 * its acceptance period opens the entry window. Instantiate creates an inactive instance.
 * setActive(true) builds every GUI object through InitView from one packed texture atlas, and
 * setActive(false) or OnDestroy destroys them again and gives the short menu back. setInfo stores
 * the campaign list and calls setList, which rebuilds the banners under listParent, so it needs a
 * built view. OnListDown, OnListDrag and OnListUp share pastY, nowY, impact and the drag limits
 * with Update, which turns the release speed into inertia and keeps the scroll bar in step with
 * listParent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------
/// <summary>
/// 連続投稿キャンペーン一覧ウィンドウ用のクラス
/// </summary>
//-----------------------------------------------------------------
public class SerialListWindow : MonoBehaviour
{
    #region 変数
    /// <summary>
    /// Hidden sprite built from atlas entry 0. InitView creates it so it can take its renderer's
    /// shared material as baseMaterial.
    /// </summary>
    public GameObject nullpopBG;					                        // NullポップテクスチャGUI
    /// <summary>
    /// Receives the frame pieces made by setNinePlanePopWindow; Init starts it as an empty list.
    /// </summary>
    public List<GameObject> popBGs;					                        // ポップテクスチャGUI
    public GameObject parentPopBG;				                            // ポップテクスチャの親
    /// <summary>
    /// Created in InitView and destroyed by setActive(false), so every show gets a new one.
    /// </summary>
    public Material matPopBG;						                        // ポップテクスチャのマテリアル

    public List<GameObject> scrollBGs;					                        // スクロールテクスチャGUI
    public GameObject parentScrollBG;				                            // スクロールテクスチャの親
    /// <summary>
    /// Created once in Init and kept across show and hide cycles, unlike matPopBG.
    /// </summary>
    public Material matScrollBG;						                        //スクロールテクスチャのマテリアル

    /// <summary>
    /// Screen-pixel y at the moment of pressing. OnListDrag compares it with the current y against
    /// a 10-pixel threshold, and OnListTap against a tenth of the screen height.
    /// </summary>
    public float initTouchPos;                                      //押下をした際のY座標
    /// <summary>
    /// True from a press until the finger has moved 10 pixels or more; while it is true, smaller
    /// moves do not count as a drag.
    /// </summary>
    public bool isInitTap;                                          //初回ダウンフラグ
    /// <summary>
    /// Last per-event y delta of a drag. After release, Update uses it as a per-frame velocity and
    /// shrinks it toward zero.
    /// </summary>
    public float impact;                                            //慣性

    /// <summary>
    /// Set on release and cleared once impact reaches or crosses zero; Update applies inertia only
    /// while it is true.
    /// </summary>
    public bool isImpact;                                           //慣性終了判定

    /// <summary>
    /// Largest local y that listParent may take: total banner height minus the visible scroll-area
    /// height, clamped at zero.
    /// </summary>
    public float scrollBtmTrans;                                    //スクロールバーの移動範囲

    /// <summary>
    /// World position of the scroll bar at the top of its track; Update offsets the bar's y
    /// downward from this value.
    /// </summary>
    public Vector3 scrollBarInitPos;                                //スクロールバーの初期位置

    /// <summary>
    /// Position in this array is the index into rectUVs, and the ids passed to getGUI3DRectArray
    /// pick entries by this index.
    /// </summary>
    public string[] textureImagePaths;	                            //圧縮するtexture
    /// <summary>
    /// Holds the loaded textures only while they are packed; InitView sets every entry back to null
    /// afterward.
    /// </summary>
    public Texture2D[] texBase;				                        //圧縮前のtexture
    public Texture2D texMain;				                        //圧縮後のtexture			
    /// <summary>
    /// One UV rect per textureImagePaths entry, in the same order, as returned by PackTextures.
    /// </summary>
    public Rect[] rectUVs;					                        //圧縮したtextureUV
    /// <summary>
    /// Made for the atlas, then replaced in InitView by the shared material of nullpopBG; every
    /// later sprite is built with the replacement.
    /// </summary>
    public Material baseMaterial;			                        //圧縮後のマテリアル(テクスチャ0番のマテリアル)
    public Material baseTextMaterial;			                    //圧縮後のマテリアル(テキスト用)
    #endregion

    #region ローカル変数宣言
    /// <summary>
    /// Set by setInfo; setList builds one banner per entry, in list order.
    /// </summary>
    private List<SerialCampaign> serialInfoList;      // 連続投稿情報
    #endregion

    #region プロパティ
    /// <summary>
    /// These four sizes are fractions of the screen until Init multiplies them in place, for
    /// example 0.59859 × 1080 ≈ 646.5 on a 1080-wide screen. Init therefore has to run only once
    /// per instance.
    /// </summary>
    public float popBGWidth = 0.59859f;				//ポップテクスチャの横幅	
    public float popBGHeight = 1f;				//ポップテクスチャの縦幅
    public float scrollBGWidth = 0.57576f;				//スクロールテクスチャの横幅
    public float scrollBGHeight = 0.69258f;			//スクロールテクスチャの縦幅
    /// <summary>
    /// InitView sets this to false.
    /// </summary>
    public bool initCreateFlag = true;					            //初回作成フラグ

    /// <summary>
    /// 親ポインタを取得/設定します.
    /// </summary>
    public myHomeBase parentBase { get; private set; }

    /// <summary>
    /// GUIを取得（主にジェスチャー用）
    /// </summary>
    public GameObject GUI { get; private set; }

    /// <summary>
    /// 終了ボタン
    /// </summary>
    public GameObject endBtn { get; private set; }

    /// <summary>
    /// リストの親
    /// </summary>
    public GameObject listParent { get; private set; }

    /// <summary>
    /// リストが空白時に表示するやつ.
    /// </summary>
    public GameObject nullText { get; private set; }

    /// <summary>
    /// タイトルのテキスト.
    /// </summary>
    public GameObject title { get; private set; }

    /// <summary>
    /// スクロールバー
    /// </summary>
    public GameObject scrollBarList { get; private set; }

    /// <summary>
    /// 上
    /// </summary>
    public GameObject scrollUpMark { get; private set; }

    /// <summary>
    /// 下
    /// </summary>
    public GameObject scrollDownMark { get; private set; }

    /// <summary>
    /// リストを取得/設定します.
    /// </summary>
    public List<GameObject> listBase { get; private set; }

    /// <summary>
    /// スライド有無
    /// </summary>
    public bool isDraged { get; private set; }

    /// <summary>
    /// 終了する時の幕.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// Local y that the last drag or inertia step gave listParent: 0 when pinned at the list start,
    /// scrollBtmTrans when pinned at the end, otherwise the current y plus the delta.
    /// </summary>
    public float moveY { get; private set; }

    /// <summary>
    /// Offset that SetInitPosition moves the window by; InitView sets it.
    /// </summary>
    public float initPosY { get; private set; }

    /// <summary>
    /// Mouse y of the previous press or drag event. Each drag delta is nowY minus this value.
    /// </summary>
    public float pastY { get; private set; }

    /// <summary>
    /// World y of the scroll area's top edge, set in setList. A first banner whose top would drop
    /// below this line pins the list at its start.
    /// </summary>
    public float dragLmtTop { get; private set; }

    /// <summary>
    /// World y of the scroll area's bottom edge. A last banner whose bottom would rise above this
    /// line pins the list at its end.
    /// </summary>
    public float dragLmtBottom { get; private set; }

    /// <summary>
    /// Mouse y read by the current drag event; Update also compares it with pastY.
    /// </summary>
    public float nowY { get; private set; }
    #endregion

    #region Instance生成
    /// <summary>
    /// Creates a GameObject carrying this component, runs Init on it, which leaves it inactive, and
    /// returns the component. Nothing is built or visible until setActive(true).
    /// </summary>
    public static SerialListWindow Instantiate(myHomeBase parent)
    {
        GameObject obj = new GameObject("SerialListWindow");

        obj.AddComponent<SerialListWindow>();
        obj.GetComponent<SerialListWindow>().Init(parent);

        return obj.GetComponent<SerialListWindow>();
    }
    #endregion

    #region 生成時の処理
        //-----------------------------------------------------------------
        /// <summary>
        /// 生成時の処理
        /// </summary>
        /// <param name="parent">親</param>
        //-----------------------------------------------------------------
    public void Init(myHomeBase parent)
        {
            // The parent supplies the short menu, the campaign list used by taps, and the entry
            // window.
            parentBase = parent;

            AppGameData gameData = AppFunc.Instance().getGameData();
            // Converts the fractional sizes to screen units. For example, on a 1080×1920 screen
            // the pop window becomes about 646.5 × 1920 and the scroll area about 621.8 × 1329.8.
            popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
			popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
			popBGs = new List<GameObject>();
			scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
			scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
			scrollBGs = new List<GameObject>();
			// Scroll-panel material with an alpha argument of 1.0.
			matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
            serialInfoList = new List<SerialCampaign>();
            listBase = new List<GameObject>();

            //------------------------
            //自身の非アクティブ化
            //------------------------
            this.gameObject.SetActive(false);
        }
    #endregion

    #region 死ぬ時の処理
    //-----------------------------------------------------------------
    /// <summary>
    /// 死ぬ時の処理.
    /// </summary>
    //-----------------------------------------------------------------
    public void OnDestroy()
        {
            // Releases the atlas and its materials, then setActive(false) destroys the remaining
            // GUI objects and re-enables the short menu.
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            setActive(false);
        }
    #endregion

    #region 表示/非表示
    //-----------------------------------------------------------------
    /// <summary>
    /// 表示/非表示
    /// </summary>
    /// <param name="isActive">表示/非表示</param>
    //-----------------------------------------------------------------
    public void setActive(bool isActive)
    {
        // Deactivating also stops Update, so inertia and scroll-bar tracking pause while hidden.
        this.gameObject.SetActive(isActive);
        // Hiding destroys everything InitView built, so the next show rebuilds the whole view and
        // needs a new setInfo call for the banners.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(listParent);
            Destroy(parentPopBG);
            Destroy(matPopBG);

            Destroy(GUI);
            Destroy(CurtainDefault3D);

            // Gives the short menu back when the window closes; showing hides it again.
            parentBase.shortMenu.shortMenuActive(true, false);

        }
        else
        {
            // Builds the view before unloading unused assets, so textures dropped during packing
            // and by an earlier hide can be released.
            InitView();

            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
    }
    #endregion

    #region MonoDevelop
    //-----------------------------------------------------------------
    // ビューの生成とか初期化
    // 画像は参照のみ. 次に必要分だけ拡大縮小して保持する.
	// Awakeではなく, ここで複製できるようにした
    //-----------------------------------------------------------------
    public void InitView()
    {
        // Builds every GUI object of the window: it packs the textures into one atlas, then
        // creates the frames, curtain, title, scroll marks, scroll bar, empty-list text and end
        // button. Layout is worked out from the pop window's edges in screen units.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

		// One callback holder serves every object below. Handlers are assigned just before the
		// objects that need them and set back to null afterward.
		GUIDefine.OnMouseDelegate<GUI3DTextBase>v_cb = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();	// GUIイベントコールバック(文字列用)
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>v_tb = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();	// GUIイベントコールバック
   		Vector3 initPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
        // Window parts go under GUI and banners under List, both children of this object.
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;
        listParent = new GameObject("List");
        listParent.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");	// ポップテクスチャの親
		parentPopBG.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");	// スクロールテクスチャの親
		parentScrollBG.transform.parent = GUI.transform;

        initCreateFlag = false;                                              //初回作成フラグをfalseにしておく

        //baseImage変更
		textureImagePaths = new string[]
			{
				"Image/null",												// ポップ背景
				"Image/black_alpha",										// 暗幕用
				"Image/null",												// ポップ背景
				"Image/GUI/Parts/parts_020",								// スクロールマーク上
				"Image/GUI/Parts/parts_021",								// スクロールマーク下
                "Image/GUI/Item/scrollMark",                              //スクロールマーク
                "Image/GUI/Item/banner_null",                               //リスト
                "Image/GUI/Button/button_193_0",                            //ボタン
                "Image/GUI/Button/button_193_1",                            //ボタン

				"Image/GUI/Parts/parts_096_4",
				"Image/GUI/Parts/parts_096_5"							// タイトル
			};
		
		// 全テクスチャをロード.
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads the textures by path; their order fixes each atlas index used below.
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] =  (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		// PackTextures resizes the empty texture into the atlas, with 1 pixel of padding and at
		// most 4096 pixels per side. It returns one UV rect per input texture.
		texMain = new Texture2D(0, 0);  							// テクスチャをパック           			
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);	// テクスチャを1枚の画像にパック（パディング付き）
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);
		
		// 不要テクスチャ破棄
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			// Drops the references to the source textures so the collection and the asset unload
			// can free them.
			texBase[i] = null;
		}
		
		// ガベージコレクトを呼び出して削除開始         			
		System.GC.Collect();

        AppTextureData texData = AppFunc.Instance().getTextureData();    								// テクスチャ情報           			

		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
			
		
		// Frame window of popBGWidth × popBGHeight, built from nine pieces and stored in popBGs
		// under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_023"], texData.popTexture["window_023"], popBGWidth, popBGHeight, 10, 1.0f, popBGs, texData.popRcUvs["window_023"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, v_tb);
		Rect[] rect;			// GUIテクスチャ矩形UV
		int[] id;				// GUIテクスチャ矩形ID
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5f));
		// Because id is a new int[1], its only entry is 0, so getGUI3DRectArray returns the rect
		// of atlas entry 0.
		rect = new Rect[1];
		id = new int[1];
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, -5.0f), rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		nullpopBG.transform.parent = GUI.transform;
		// From here on every sprite uses nullpopBG's shared material instead of the one created
		// above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;		// GUIテクスチャのマテリアルを取得
		nullpopBG.SetActive(false);
		// The list drag handlers are assigned before the scroll background is created, so that
		// background is made with them.
		v_tb.onDown = OnListDown;
		v_tb.onDrag = OnListDrag;
		v_tb.onUp = OnListUp;

        CommonFunc.Instance().setOnePlanePopWindow(texData.scrollPath["parts_052"], texData.scrollTexture["parts_052"], scrollBGWidth, scrollBGHeight, 10, scrollBGs, parentScrollBG, gameData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, v_tb);


		// Starts at the pop window's bottom-left corner and then moves by half the width and
		// 54.68% of the height. This puts x at 0 and y at 0.0468 × popBGHeight, about 89.9 when
		// the height is 1920.
		parentScrollBG.transform.position = new Vector3(-popBGWidth/2, -popBGHeight/2, -4.9f);
		float x = popBGWidth * 0.5f;
		float y = popBGHeight * 0.5468f;
		parentScrollBG.transform.Translate(x, y, 0.0f);

		v_tb.onDown = null;
		v_tb.onDrag = null;
		v_tb.onUp = null;

        rect = new Rect[1];
        // Atlas entry 1 is the dark screen curtain.
        id = new int[] { 1 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Translate adds to the current z of 0, so the curtain lands 0.01 further along z than the
        // scroll panel.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentScrollBG.transform.position.z + 0.01f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);
        // Layer 10 is given to each window part and each banner.
        CurtainDefault3D.layer = 10;

        //------------------
        //タイトル
        //------------------
		rect = new Rect[1];
		// Atlas entry 10 is the title, centred horizontally and placed 94.31% of the pop height
		// above its bottom edge.
		id = new int[] {10};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
		title = GUI3DTextureBase.Instantiate(0, initPosition, rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.9431f;
		title.transform.Translate(new Vector3(x,y,0.0f));
		title.transform.parent = GUI.transform;
		// Colliders on purely decorative parts are disabled so they do not take touches.
		title.GetComponent<MeshCollider> ().enabled = false;
		title.layer = 10;

        //--------------
        // リストが最後でないことを示すマーク
        //--------------
		rect = new Rect[1];
		// Atlas entry 3 sits at the top edge of the scroll area, lowered by half its own height so
		// it stays inside.
		id = new int[] {3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
		scrollUpMark = GUI3DTextureBase.Instantiate(0, initPosition, rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		scrollUpMark.transform.Translate(0.0f, scrollBGHeight / 2 - scrollUpMark.transform.localScale.y / 2, -0.0001f);
		scrollUpMark.GetComponent<MeshCollider>().enabled = false;
		scrollUpMark.layer = 10;
		scrollUpMark.transform.parent = GUI.transform;
		scrollUpMark.SetActive(false);
							
        //-----------------
        //終わりではないといったマーク
        //-----------------
		rect = new Rect[1];
		// Atlas entry 4 mirrors the up mark at the bottom edge of the scroll area.
		id = new int[] {4};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
		scrollDownMark = GUI3DTextureBase.Instantiate(0, initPosition, rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		scrollDownMark.transform.Translate(0.0f, -scrollBGHeight / 2 + scrollDownMark.transform.localScale.y / 2, -0.0001f);
		scrollDownMark.GetComponent<MeshCollider>().enabled = false;
		scrollDownMark.layer = 10;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);
				

        //-------------------
        // リストをスクロールした際のスクロールマーク
        //-------------------
		rect = new Rect[1];
		// Atlas entry 5 is the scroll bar, placed at the scroll area's top-right corner.
		id = new int[] {5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
		scrollBarList = GUI3DTextureBase.Instantiate(0, initPosition, rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);			
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, parentPopBG.transform.position.z);
		scrollBarList.transform.Translate(scrollBGWidth/2, scrollBGHeight/2, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.SetActive(false);
		scrollBarList.GetComponent<MeshCollider> ().enabled = false;
		scrollBarList.layer = 10;
		// Recorded after placement and before any scrolling, so Update can measure the bar's
		// travel from it.
		scrollBarInitPos = scrollBarList.transform.position;
				
		// テキストのフォント.
		int fontSize = 60;
		initPosition = new Vector3(0.0f, 0.0f, 0.0f);
		string txt = string.Empty;
		// Created with an empty string, hidden, and centred 95.31% of the pop height above its
		// bottom edge.
		nullText = GUI3DTextBase.Instantiate(0, txt, initPosition, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, v_cb, null);
		nullText.transform.position = parentPopBG.transform.position;
		nullText.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.9531f;
		nullText.transform.Translate(new Vector3(x, y, 0.0f));			// ポジションを上部中央に
		nullText.transform.parent = GUI.transform;
		nullText.GetComponent<MeshCollider>().enabled = false;
		nullText.layer = 10;
		// Material of the text mesh, kept so it can be destroyed on hide and destroy.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;		// GUIテクスチャのマテリアルを取得
		nullText.SetActive(false);
				

        //------------------
        // 終了ボタン
        //------------------
		v_tb.onDown = OnBtnDown;
		v_tb.onUp = OnBtnUp;
		v_tb.onExit = OnBtnExit;
		// Entries 7 and 8 give the button two rects, so OnBtnDown shows the second one and OnBtnUp
		// or OnBtnExit return to the first.
		rect = new Rect[2];
		id = new int[] {7,8};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
		endBtn = GUI3DTextureBase.Instantiate(0, initPosition, rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		x = popBGWidth * 0.5f;
		// The end button sits 13% of the pop height above its bottom edge.
		y = popBGHeight * 0.13f;
		endBtn.transform.Translate(new Vector3(x, y, 0.0f));		//ポジションを下部中央に
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		v_tb.onDown = null;
		v_tb.onUp = null;
		v_tb.onExit = null;

		
		// Half of the scroll height plus the screen height, negated; on a 1920-high screen with a
		// scroll height of about 1329.8, this is about -1624.9.
		initPosY = -(scrollBGHeight + gameData.m_screen_height) / 2;


    }
    #endregion

    #region キャンペーン一覧を作成
    // Window表示時に毎回キャンペーン一覧を作成する
    public void setList()
	    {
		// Rebuilds every banner from serialInfoList and recomputes the limits, marks and scroll
		// bar. It needs InitView to have run since the last hide, because it uses listParent,
		// parentScrollBG and rectUVs.
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);        
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>v_cb = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase>v_tb = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
   		Vector3 initPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
        int key = 0;
        impact = 0;
        // Removes the previous banners so they are not added twice, and stops any running inertia.
        CommonFunc.Instance().parenrCancelArray(listBase);             //リストをクリアしておく
        //リストの親を整地に
        listParent.transform.position = new Vector3(0, 0, 0);
        // The list starts unscrolled, which is the state where moveY is 0.
        listParent.transform.localPosition = new Vector3(0, 0, 0);

        // Banners sit 0.0001 in front of the scroll panel along z.
        initPosition = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);

	    for (int i = 0; i < serialInfoList.Count; ++i)
        {
            SerialCampaign serialInfo = serialInfoList[i];

			v_tb.onDown = OnListDown;
			v_tb.onDrag = OnListDrag;
			v_tb.onUp = OnListUp;					
			v_tb.onUpAsButton = OnListTap;


			Rect[] rect;
			int[] id;
			rect = new Rect[1];
			id = new int[] {6};
			rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
			// The loop index becomes the banner's id, and OnListTap uses it as the index into
			// parentBase.serialInfoList.
			GameObject prefab = GUI3DTextureBase.Instantiate(i, initPosition, rect, textureImagePaths[id[0]], baseMaterial, gameData.m_ScaleGUI, v_tb, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
			prefab.transform.position = parentScrollBG.transform.position;
			// Scales the banner evenly so its width equals the scroll width. For example, a
			// 500-wide, 200-high banner in a 646-wide area gets a factor of 1.292 and becomes
			// 258.4 high.
			float adjust = scrollBGWidth / prefab.transform.localScale.x;
			prefab.transform.localScale = new Vector3(prefab.transform.localScale.x * adjust, prefab.transform.localScale.y * adjust, prefab.transform.localScale.z);
			// Moves the banner up so its top edge meets the top of the scroll area.
			prefab.transform.Translate(0.0f, scrollBGHeight/2 - prefab.transform.localScale.y/2, 0.0f);
			
			float x = 0;
			// Each later banner is pushed down by whole banner heights, so the banner with key 2
			// starts two heights below the top.
			float y = -prefab.transform.localScale.y * key;
			prefab.transform.Translate(x, y, -0.0001f);
			prefab.transform.parent = listParent.transform;
			prefab.layer = 10;
			// Banner artwork is set from the campaign's imagePath.
			prefab.GetComponent<GUI3DTextureBase>().setDlBannerTexture(serialInfo.imagePath);
			
			
			listBase.Add(prefab);
	
			v_tb.onDown = null;
			v_tb.onDrag = null;
			v_tb.onUp = null;
			v_tb.onUpAsButton = null;		
			
			key++;
        }

		
		// The drag limits are the scroll area's edges in world space, measured from its centre.
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight/2;					//上部ドラッグ限界値
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2;				//下部ドラッグ限界値
		
		scrollBtmTrans = 0;
		if(listBase.Count > 0)
		{
			// For example, 10 banners 200 high in a 1330-high area give 2000 - 1330 = 670. Content
			// that fits gives zero, so the list can never move.
			scrollBtmTrans = (listBase[0].transform.localScale.y * listBase.Count) - scrollBGHeight;
			if(scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0;
			}
		}
		
		//-----------------
		// リストが最後でないことを示すマーク
		//-----------------
		//初期化時は表示しない
		scrollUpMark.SetActive(false);
		
		//------------
		// 終わりではないといったマーク
		//------------
		if(listBase.Count > 0)
		{
			// The down mark stays hidden when the last banner's bottom, raised by 30% of its
			// height, is already at or above the area's bottom edge.
			if(dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count-1].transform.localScale.y * 0.3f)
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		else
		{
			scrollDownMark.SetActive(false);
		}
		
			
		//------------------
		// リストをスクロールした際のスクロールマーク
		//------------------
		scrollBarList.SetActive(false);		
		
		// The scroll bar appears only when the last banner's bottom lies below the scroll area,
		// which means the list overflows.
		if(listBase.Count > 0)
		{
			//リストが表示範囲からはみ出している時だけ表示
			if(dragLmtBottom > listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2)
			{
				scrollBarList.SetActive(true);
			}
		}
		

		Resources.UnloadUnusedAssets();
		
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		// Turns off the loading mask as well as the indicator once the list is ready.
		AppManager.GetAppManager().loadMaskActive(false);
		
		
	    }
	    #endregion
	    #region 終了ボタンのコールバックを差し替え
	    //-----------------------------------------------------------------
	    //終了ボタンのコールバックを差し替え
	    //-----------------------------------------------------------------
	    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase >func)
	    {
		// Replaces every mouse handler of the end button, so the caller decides what closing does.
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	    }
    #endregion
    #region 引き渡したキャンペーン情報を後々利用する.
    //-----------------------------------------------------------------
    //引き渡したキャンペーン情報を後々利用する.
    //-----------------------------------------------------------------

    public void setInfo(List<SerialCampaign> data)
	    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        // Keeps the caller's list itself rather than a copy, then rebuilds the banners at once;
        // call this only after setActive(true) has built the view.
        serialInfoList = data;

        setList();
	    }
	    #endregion

    #region ボタンGUIの切り替え
    //-----------------------------------------------------------------
    /// <summary>
    /// ボタンGUIの切り替え(OnDown時)
    /// </summary>
    /// <param name="gui">ボタンGUI</param>
    //-----------------------------------------------------------------
    public void OnBtnDown(GUI3DTextureBase gui)
        {
            // Texture 1 is the pressed look taken from atlas entry 8.
            gui.ChangeTexture(1);
        }

        public void OnBtnUp(GUI3DTextureBase gui)
        {
            gui.ChangeTexture(0);
        }

        public void OnBtnExit(GUI3DTextureBase gui)
        {
            gui.ChangeTexture(0);
        }
    #endregion
    #region Window表示
    //-----------------------------------------------------------------
    // Window表示
    //-----------------------------------------------------------------
    public void Rise()
        {
            // Makes the window and its curtain visible without rebuilding anything. The view must
            // already exist from setActive(true).
            impact = 0;
            //スクリーンカーテン表示
            CurtainDefault3D.SetActive(true);

            this.gameObject.SetActive(true);
			AppManager.GetAppManager().loadMaskActive(false);
        }
    #endregion
    #region 非表示
    //-----------------------------------------------------------------
    /// <summary>
    /// 非表示
    /// </summary>
    //-----------------------------------------------------------------
    public void Hide()
    {
        // Destroys the built view through setActive(false), which also restores the short menu.
        impact = 0;
        setActive(false);
        this.gameObject.SetActive(false);
    }
    #endregion
    #region 初期位置に移動
    //-----------------------------------------------------------------
    //　初期位置に移動
    //-----------------------------------------------------------------
    public void SetInitPosition()
        {
           // Moves relative to the current position, so each call shifts the window by initPosY
           // again.
           this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);
        }
    #endregion
    #region OnDown時の処理
    //-----------------------------------------------------------------
    // OnDown時の処理
    // 引数:リストGUI
    //-----------------------------------------------------------------
    public void OnListDown(GUI3DTextureBase gui)
	    {
        // Starts a new gesture: the press position feeds both the drag deltas and the tap-distance
        // test, and any inertia stops.
        AppGameData gameData = AppFunc.Instance().getGameData();

	    pastY = Input.mousePosition.y;			// 押した位置を記憶
			
			isDraged = false;

        initTouchPos = Input.mousePosition.y;
        isInitTap = true;

        impact = 0;
        isImpact = false;
	    }
	    #endregion
	    #region OnUp時の処理
	    //-----------------------------------------------------------------
	    // OnUp時の処理
	    // 引数:リストGUI
	    //-----------------------------------------------------------------
	    public void OnListUp(GUI3DTextureBase gui)
	    {
            // Hands the last drag delta over to Update as inertia.
            isImpact = true;
	    }
	    #endregion
	    #region OnUpButton押下時の処理
	    //-----------------------------------------------------------------
	    // OnUpButton押下時の処理
	    // 引数:リストGUI
	    //-----------------------------------------------------------------
	    public void OnListTap (GUI3DTextureBase gui)
	    {
	    // Only a press that did not become a drag can open a campaign.
	    if (isDraged == false)			// ドラッグしていなかったら...
	    {

            AppGameData gameData = AppFunc.Instance().getGameData();

            float scrollBGLimit = parentScrollBG.transform.position.y - scrollBGHeight / 2;
            float scrollBGLimit2 = parentScrollBG.transform.position.y + scrollBGHeight / 2;

            // Mouse y is measured from the screen's bottom, so subtracting half the screen height
            // moves it into the scroll area's centred space. For example, y 1000 on a 1920-high
            // screen becomes 40, and the tap is ignored if that lies outside the area.
            if (scrollBGLimit > Input.mousePosition.y - gameData.m_screen_height/2)
            {
                return;
            }
            else if (scrollBGLimit2 < Input.mousePosition.y - gameData.m_screen_height / 2)
            {
                return;
            }

            // A release more than a tenth of the screen height from the press is ignored, which is
            // 192 pixels on a 1920-high screen.
            if (Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10)
            {
                return;
            }
			//投稿を選択したので、投稿入力情報を参照して入力画面に移動

			//押下済みの情報を取得
			CommonFunc.Instance().debugLog(gui.id);
			
			impact = 0;

			//いつ期限のイベント開始か
			DateTime nowTime = DateTime.Now;
			// Start and end times are parsed from the campaign's strings. An empty string never
			// blocks a tap, because both checks below also require a non-empty string.
			DateTime startTime = CommonFunc.Instance().setDateTime(parentBase.serialInfoList[gui.id].acceptStDttm, false);
			CommonFunc.Instance().debugLog(parentBase.serialInfoList[gui.id].acceptStDttm);
			
			//いつ期限のイベント終了か
			DateTime endTime = CommonFunc.Instance().setDateTime(parentBase.serialInfoList[gui.id].acceptEdDttm, false);
			CommonFunc.Instance().debugLog(parentBase.serialInfoList[gui.id].acceptEdDttm);

			// Before the start time, a message shows when acceptance begins, and the entry window
			// is not opened.
			if(nowTime < startTime && parentBase.serialInfoList[gui.id].acceptStDttm != string.Empty)
			{
				//イベント開始前だった場合
				string time = string.Empty;		//いつからこのキャンペーンが開始するのか
				// Formats the start as zero-padded year/month/day hour:minute.
				time += startTime.Year.ToString("d4") + "/";			//年
				time += startTime.Month.ToString("d2") + "/";		    //月
				time += startTime.Day.ToString("d2") + " ";		    	//日
				time += startTime.Hour.ToString("d2") + ":";		    //時間
				time += startTime.Minute.ToString("d2");			    //分
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(("受付期間は" + time + "からです"));
				AppManager.GetAppManager().miniMesWnd.Rise(10);
			}
			else if(nowTime > endTime && parentBase.serialInfoList[gui.id].acceptEdDttm != string.Empty)
			{
				//イベント終了後だった場合
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(("受付は終了しました" ));
				AppManager.GetAppManager().miniMesWnd.Rise(10);
			}
			else
			{
				//期間内だった場合
				
				//----------------------
				// 応募画面を出す
				//----------------------
				base.gameObject.SetActive(false);						// リストは非表示
				// Inside the acceptance period, the list hides and the entry window is built,
				// filled with this campaign and raised, in that order.
				parentBase.serialInputWindow.setActive(true);				// 送信画面を表示
				parentBase.serialInputWindow.setInfo(parentBase.serialInfoList[gui.id]);
				parentBase.serialInputWindow.Rise();	// 送信画面を出す
			}
	    }
	    }
	    #endregion
	    #region ドラッグ操作における処理
	    //-----------------------------------------------------------------
	    // ドラッグ操作における処理
	    // 引数:バナーGUI用配列
		//-----------------------------------------------------------------
	    private void OnListDrag(GUI3DTextureBase gui)
	    {
        // Moves the list by the mouse's y change since the last event, but pins it at either end
        // instead of letting the banners leave the scroll area. It also records the delta as the
        // inertia speed and refreshes the scroll marks.
        AppGameData gameData = AppFunc.Instance().getGameData();

        nowY = Input.mousePosition.y;

		float headBoard;		// ボタンがスクロールマークを超えた位置にいるか判別する線.
		if(listBase.Count > 0)
		{
			// The top of the first banner and the bottom of the last one are the list's true
			// edges; with no banners, the area's own edges are used.
			headBoard = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2;
		}
		else
		{
			headBoard = dragLmtTop;
		}
			
		float tailBoard;		// ボタンがスクロールマークを超えた位置にいるか判別する線.
		if(listBase.Count > 0)
		{
			tailBoard = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2;
		}
		else
		{
			tailBoard = dragLmtBottom;
		}

		// Pins the list at its start when the move would bring the first banner's top below the
		// area's top. It pins the list at its end when the last banner's bottom would rise above
		// the area's bottom. For example, dragging down at the start gives a negative delta and
		// keeps moveY at 0.
		if(dragLmtTop > headBoard + (nowY - pastY) || dragLmtBottom < tailBoard + (nowY - pastY))		// 指定の位置を超えていたら...
		{
			if(dragLmtTop > headBoard + (nowY - pastY))
			{
				moveY = 0;		//移動量０
			}
			else
			{
				moveY = scrollBtmTrans;	//移動量最大
			}
		}
		else
		{
			// Otherwise the list follows the finger by the raw delta.
			moveY = listParent.transform.localPosition.y + (nowY - pastY);			// 移動量
			isDraged = true;					// ドラッグ中
		}

        listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);			// モーフ用オブジェクトを移動（はみ出し注意）
			
		// Any y change counts as dragging, until the tap threshold below overrides it.
		isDraged = (pastY == nowY) ? false : true;

        // While a press has not yet moved 10 pixels from where it began, the move is not treated
        // as a drag, so a slight wobble can still be a tap.
        if (isInitTap)
        {
            float subY;

            if (initTouchPos > nowY)
            {
                subY = initTouchPos - nowY;
            }
            else 
            {
                subY = nowY - initTouchPos;
            }


            if (subY < 10)
            {
                isDraged = false;
            }
            else
            {
                isInitTap = false;
            }

        }

        // The last delta becomes the starting speed for inertia after release.
        impact = nowY - pastY;


		//マークのチェック
		if(listBase.Count > 0)
		{
			// The mark tests use edges moved 30% of a banner's height inward, so the marks change
			// when a banner is mostly, not fully, inside the area.
			headBoard = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2 - listBase[0].transform.localScale.y * 0.3f;
		}
		else
		{
			headBoard = dragLmtTop;
		}
		
		if(listBase.Count > 0)
		{
			tailBoard = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2 + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
		}
		else
		{
			tailBoard = dragLmtBottom;
		}

		if(listBase.Count > 0)
		{
			// Marks are updated only while the first or last banner's inset edge is within the
			// area; otherwise they keep their state.
			if(dragLmtTop < headBoard || dragLmtBottom > tailBoard)	//最初か最後のリストが画面上にある時
			{
				if(dragLmtTop > headBoard + (nowY - pastY))
				{
					scrollUpMark.SetActive(false);
				}
				else
				{			
					scrollUpMark.SetActive(true);
				}
				
				if(dragLmtBottom <= tailBoard + (nowY - pastY))
				{					
					//一番下が画面下部端部よりも少し上にある場合
					//画面下部の下のスクロール可能を表すマークが不必要
					scrollDownMark.SetActive(false);

				}
				else
				{
					
					//一番下が画面下部端部よりも上にある場合
					//画面下部の下のスクロール可能を表すマークを表示
					scrollDownMark.SetActive(true);
					
				}
			}
			
		}
		//----------------------------
		// 次の処理用に記憶
		//----------------------------
		pastY = nowY;
		
	    }
	    #endregion

	    #region 更新
	    //-----------------------------------------------------------------
	    // 更新
	    //-----------------------------------------------------------------
	    void Update()
	    {

            // Applies inertia after a release: impact moves the list each frame with the same end
            // pinning as a drag, then shrinks by m_ScaleGUI until it reaches or crosses zero.
            if (isImpact)
            {
                AppGameData gameData = AppFunc.Instance().getGameData();
                float headBoard;		// ボタンがスクロールマークを超えた位置にいるか判別する線.
                if (listBase.Count > 0)
                {
                    headBoard = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2;
                }
                else
                {
                    headBoard = dragLmtTop;
                }

                float tailBoard;		// ボタンがスクロールマークを超えた位置にいるか判別する線.
                if (listBase.Count > 0)
                {
                    tailBoard = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2;
                }
                else
                {
                    tailBoard = dragLmtBottom;
                }

                // Same pinning as in OnListDrag, but with impact as the per-frame delta.
                if (dragLmtTop > headBoard + impact || dragLmtBottom < tailBoard + impact)		// 指定の位置を超えていたら...
                {
                    if (dragLmtTop > headBoard + impact)
                    {
                        moveY = 0;
                    }
                    else
                    {
                        moveY = scrollBtmTrans;
                    }
                }
                else
                {
                    moveY = listParent.transform.localPosition.y + impact;			// 移動量
                    isDraged = true;					// ドラッグ中
                }

                listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);			// モーフ用オブジェクトを移動（はみ出し注意）


                //慣性のための処理
                if (listBase.Count > 0)
                {
                    headBoard = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2 - listBase[0].transform.localScale.y * 0.3f;
                }
                else
                {
                    headBoard = dragLmtTop;
                }

                if (listBase.Count > 0)
                {
                    tailBoard = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2 + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
                }
                else
                {
                    tailBoard = dragLmtBottom;
                }

                if (listBase.Count > 0)
                {
                    if (dragLmtTop < headBoard || dragLmtBottom > tailBoard)	//最初か最後のリストが画面上にある時
                    {
                        if (dragLmtTop > headBoard + impact)
                        {
                            scrollUpMark.SetActive(false);
                        }
                        else
                        {
                            scrollUpMark.SetActive(true);
                        }

                        if (dragLmtBottom < tailBoard + impact)
                        {
                            //一番下が画面下部端部よりも少し上にある場合
                            //画面下部の下のスクロール可能を表すマークが不必要
                            scrollDownMark.SetActive(false);

                        }
                        else
                        {

                            //一番下が画面下部端部よりも上にある場合
                            //画面下部の下のスクロール可能を表すマークを表示
                            scrollDownMark.SetActive(true);

                        }
                    }

                }

                isDraged = (pastY == nowY) ? false : true;

                // For example, with impact 12 and a scale of 1, the list moves 12, 11 and so on
                // down to 1 over 12 frames, 78 units in all, before inertia stops.
                if (impact > 0)
                {
                    impact -= 1 * gameData.m_ScaleGUI;
                    if (impact <= 0)
                    {
                        isImpact = false;
                    }
                }
                else
                {
                    impact += 1 * gameData.m_ScaleGUI;

                    if (impact >= 0)
                    {
                        isImpact = false;
                    }

                }
            }


	    //-----------------
	    // リストを引っ張った時のスクロールマーク
	    //-----------------
		float scrollrate = 0;
		// Runs every frame, inertia or not, so the scroll bar tracks the list during both drags
		// and inertia.
		if(listBase.Count > 0)
		{
			float rate = (listBase[0].transform.localScale.y * listBase.Count) - scrollBGHeight;
			if(rate > 0)
			{
				float barPos = listParent.transform.position.y;
				// Maps the list's position onto the scroll height. For example, with an overflow
				// of 670, a list y of 335 and a 1330-high area, the bar sits 665 below its
				// starting point, halfway down its track.
				scrollrate = scrollBGHeight * barPos / rate;
			}
			scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollrate, scrollBarList.transform.position.z);
		}
		

	    }

    #endregion
}
