/*
 * A debug screen component builds a scrollable 3D GUI panel, fetches the account's debug flags
 * from the server and lets a user scroll with drag and inertia, return to the Title scene, or type
 * a quest id on a touch keyboard. Instantiate attaches the component and Init prepares sizes,
 * lists and titles while leaving the object inactive. setActive(true) builds the widgets through
 * InitView, and setActive(false) destroys them. Once active, Update sends debug.get_status, waits
 * for the reply flag and clears the load mask. After that it drives inertia, the scroll bar and
 * keyboard input each frame. getRequestDebugStatus stores the returned bitmasks, which
 * checkBitDebugFlag reads, and then calls setList to recompute scroll limits and arrow visibility.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

/// <summary>
/// Every widget is parented under GUI, so destroying GUI removes them together. Scroll code reads
/// listBase as ordered rows: element 0 is the top row and the last element is the bottom row.
/// </summary>
public class DebugMain : MonoBehaviour
{
	/// <summary>
	/// Steps of the frame loop in Update. The field scene starts at SetList, the enum's zero value,
	/// so the first active frame sends the status request.
	/// </summary>
	public enum Scene
    {
        SetList,
        SetListWait,
        UpdateMsk,
		Update,
	}
	public Scene scene;
	/// <summary>
	/// One entry per debug action. setDebugTitles gives every member except End a display title,
	/// and checkBitDebugFlag maps five of them to server bits.
	/// </summary>
	public enum DebugKind
    {
        MoneyAdd10000,       //お金10000追加
        GoldAdd1000,         //課金マネー1000追加
        ApRecoverItemAdd10,  //体力回復アイテム10追加
        AvatarItemAllAdd,    //アバター全アイテム１増やす
        ObjectAllAdd,        //農園オブジェクト全部１増やす

        UserLevelUp,         //自分農園レベル+1
        UserMarriageLevelUp, //自分婚活レベル+1


        CoupleLevelUp,        //カップル農園レベル+1
        CoupleInfoDelete,     //カップル情報リセット

        QuestReset,           //クエスト消去
        QuestSelectReset,     //クエスト選択消去
        QuestTutorialFinish,  //クエ完
        QuestSelectFinish,    //クエ完

        Tutorial0,
        Tutorial1,
        Tutorial2,
        Tutorial3,
    
        UserMarriageLimit,      //婚活制限
        FarmLevelReset,        //農場増やすレベルリセット

        FarmCropClearOwn,         //自農園作物全クリア
        FarmCropClearCouple,      //カ農園作物全クリア
        FarmResetOwn,            //マイファームリセット
        FarmResetCouple,         //カップルファームリセット

        //API
        DataVerReset,         //データバージョン強制リセット
        ConstVerReset,        //定数バージョン強制リセット
        RevisionSub_1,        //リビジョン-1 マイナス

        UserInfoDelete,         //user情報抹消

        //デバッグフラグ
        DebugFlagGrowth,        //収穫量アップ、即成長 
        DebugFlagNotice,        //お知らせ確認（時間無視） 
        DebugFlagInsect,        //100％虫発生
        DebugFlagPresent,        //プレゼント時間制限なし

		//クエスト新規追加
		ElapseCoupleTime,	//恋人日数1日経過

		//api test
		APITEST,

        End,
    }
    /// <summary>
    /// Chooses how Update reads the text typed on the touch keyboard once OnKeyEdit has opened it;
    /// both members parse the text as an integer id.
    /// </summary>
    public enum KeyEdit
    {
        QuestSelectReset, //クエスト選択消去
        QuestSelectFinish,//クエ選択完
    }
    
    /// <summary>
    /// Scroll background pieces, handed to setOnePlanePopWindow together with parentScrollBG during
    /// InitView.
    /// </summary>
    public List<GameObject> scrollBGs;
    public GameObject parentScrollBG; //スクロール背景の親
    public Material matScrollBG;
    public bool maskFlag;

    /// <summary>
    /// Fractions of the screen size. Init multiplies them by the screen rect, so afterwards they
    /// hold screen-scaled extents, and a second Init would scale them again. Example: 0.79791 on a
    /// height of 1136 gives about 906.
    /// </summary>
    public float scrollBGWidth = 0.71009f; //スクロール背景の横幅（parent）
    public float scrollBGHeight = 0.79791f;//スクロール背景の高さ（parent）

	public KeyEdit keyEdit;
	public bool initCreateFlag = true; 
    public DebugBase parentBase { get; private set; }
    public Dictionary<DebugKind, string> debugTitles;
    
    /// <summary>
    /// Root of all widgets built by InitView; setActive(false) destroys it to remove them at once.
    /// </summary>
    public GameObject GUI { get; private set; }
	public GameObject background { get; private set; }
    public GameObject nullObj;
    public GameObject userInfo;
    public GameObject backBtn { get; private set; }
    /// <summary>
    /// Row containers of the scroll list. listBase is the one that every limit, arrow and scroll
    /// bar calculation measures.
    /// </summary>
    public List <GameObject> listBase { get; private set; }
    public List <GameObject> listBtn  { get; private set; }
    public List <GameObject> listText { get; private set; }
    public List <GameObject> listCut  { get; private set; }
    
    public GameObject scrollBarList { get; private set; } //スクロールバー
    public GameObject scrollUpMark  { get; private set; } //スクロール矢印
    public GameObject scrollDownMark{ get; private set; } //スクロール矢印
    
    /// <summary>
    /// Parent of all rows, and scrolling changes only its local y. A value of 0 means the first row
    /// sits at the top, and scrollBtmTrans means the list is scrolled to its end.
    /// </summary>
    public GameObject listParent { get; private set; }
    /// <summary>
    /// True while the current touch has moved the list. OnListTap ignores releases while it is set,
    /// and the 10 pixel tolerance in OnListDrag keeps small jitters from setting it.
    /// </summary>
    public bool isDraged { get; private set; }
    
    public float moveY { get; private set; }
    public float initPosY { get; private set; }
    /// <summary>
    /// Pointer y from the previous drag event. nowY minus pastY is the per-event movement that
    /// drives both dragging and the inertia value.
    /// </summary>
    public float pastY { get; private set; }
    
    /// <summary>
    /// Top and bottom edges of the scroll background in world y, set by setList as its centre plus
    /// or minus half of scrollBGHeight.
    /// </summary>
    public float dragLmtTop { get; private set; }
    public float dragLmtBottom { get; private set; }

    public float nowY { get; private set; }
    
    public int own;

    /// <summary>
    /// Pointer y when the touch began. OnListTap rejects a release that lands more than a tenth of
    /// the screen height away from it.
    /// </summary>
    public float initTouchPos;      // 押した位置
    public bool isInitTap;

    /// <summary>
    /// Inertia speed per frame. OnListDrag sets it to the last movement, and Update keeps adding it
    /// to the list position while isImpact is true, stepping it toward zero.
    /// </summary>
    public float impact;            // 慣性
    public bool isImpact;
    
    /// <summary>
    /// Largest local y of listParent, i.e. how far the list can scroll: the total row span minus
    /// the viewport height, never below zero.
    /// </summary>
    public float scrollBtmTrans;    // 移動可能時の位置
    /// <summary>
    /// Top spot of the scroll bar, recorded in InitView; Update offsets the bar downward from it in
    /// proportion to the scroll.
    /// </summary>
    public Vector3 scrollBarInitPos;//　初めのスクロールバーの位置
    
    /// <summary>
    /// Full-screen sheet that is shown while the touch keyboard is open and hidden again when the
    /// keyboard closes.
    /// </summary>
    public GameObject CurtainDefault { get; private set; }

    /// <summary>
    /// These three arrays line up by index: a path, its loaded texture, and that texture's
    /// rectangle inside the packed atlas texMain.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;

    public Material baseMaterial;
    public Material baseTextMaterial;  //背景素材
    
    //System_states ずらしてる
    public int debugState;
    /// <summary>
    /// This field and debugState just above are bitmasks taken from the debug.get_status reply;
    /// checkBitDebugFlag tests single bits of them.
    /// </summary>
    public int debugRestriction;
    public DebugKind debugServerFlag;
    
	public string tempComment;
	/// <summary>
	/// The open touch keyboard and whether one is in use. Only one keyboard is opened at a time,
	/// and OnDestroy and Update deactivate it when iskBoard is set.
	/// </summary>
	private TouchScreenKeyboard keyBoard;
	private bool iskBoard = false;
	
	#region funcs	
	/// <summary>
	/// Creates the host object under the parent's GUI, then attaches and initialises the component.
	/// The returned component stays inactive until setActive(true).
	/// </summary>
	public static DebugMain Instantiate(DebugBase parent)
    {
        GameObject obj = new GameObject("DebugMain");
        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<DebugMain>();
        obj.GetComponent<DebugMain>().Init(parent);
        return obj.GetComponent<DebugMain>();
    }
    
    /// <summary>
    /// Must run before setActive(true), because InitView and setList use the scaled scroll sizes
    /// and the lists created here. Deactivating the object keeps Update from running until the view
    /// exists.
    /// </summary>
    public void Init(DebugBase parent)
    {
        parentBase = parent;
        scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        scrollBGs = new List<GameObject>();
        matScrollBG = CommonFunc.Instance().createMaterial(1);
        listBase = new List<GameObject>();
        listBtn = new List<GameObject>();
        listText = new List<GameObject>();
        listCut = new List<GameObject>();
        debugTitles = new Dictionary<DebugKind, string>();
        setDebugTitles();
        debugState = 0;
        debugRestriction = 0;
		gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Closes an open keyboard first, then frees the atlas and materials. setActive(false) then
    /// calls Destroy on them again, along with the widget roots.
    /// </summary>
    public void OnDestroy()
    {
		if (iskBoard) {
			keyBoard.active = false;
		}
    	Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
		setActive(false);
    }

	/// <summary>
	/// Activation and view lifetime are tied together. true rebuilds every widget from scratch
	/// through InitView, and false destroys the atlas, both materials and the three root objects,
	/// so each reactivation reloads the textures.
	/// </summary>
	public void setActive(bool isActive){
		gameObject.SetActive(isActive);
        if (!isActive)
        {
        	Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(listParent);
            Destroy(GUI);
            Destroy(CurtainDefault);
        }
        else {
            InitView();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Builds the atlas, the material and every fixed widget. setList depends on parentScrollBG,
    /// the arrows and scrollBarList created here, so it must not run before this.
    /// </summary>
    public void InitView() //第0階層表示物体の作製('Init'で作る物は常に一定)
    {
       	AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

		var onMouse3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        var onMouse3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        
        //余白スペース用
        Vector3 nullVec = new Vector3(0.0f, 0.0f, 0.0f);

        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;

        listParent = new GameObject("List");
        listParent.transform.parent = GUI.transform;
        
        parentScrollBG = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
        #region imageBox
        // Order matters, since widgets pick their picture by position in this array: 0 for the
        // background, 1 for the curtain, and 5 and 6 for the back button's normal and pressed
        // states.
        textureImagePaths = new string[]{
            "Image/GUI/Window/window_024",      //背景なし用
            "Image/null",                       //黒フィルム
            "Image/GUI/Parts/parts_132",        //背景
            "Image/GUI/Button/button_201_0",    //確認ボタン平常
            "Image/GUI/Button/button_201_1",    //確認ボタン押し
            "Image/GUI/Button/button_011_0",    //戻るボタン平常 
            "Image/GUI/Button/button_011_1",    //戻るボタン押し
            "Image/GUI/Parts/parts_020",        //配色用線0
            "Image/GUI/Parts/parts_021",        //配色用線1
            "Image/GUI/Item/scrollMark",        //スクロールバーのマーク
            "Image/GUI/Parts/parts_106",        //スクロールバー
        };
        // Loads each texture so they can be packed into one atlas; the cast assumes each path
        // resolves to a Texture2D.
        texBase = new Texture2D[textureImagePaths.Length];
        for(int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        
        texMain = new Texture2D(0, 0); //テクスチャ準備
        // Packs all textures with 1 pixel of padding into an atlas of at most 4096 pixels. rectUVs
        // receives each texture's rectangle in the same order as the paths.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        
        

        //マテリアル
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));         //背景画像用のマテリアル
        // The material draws from the atlas, so every widget sharing it selects its picture
        // through a rectangle from rectUVs.
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // After packing, the atlas holds its own copy of the pixels. Dropping these references and
        // unloading unused assets lets the source textures be released.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        
        // A fresh one-element int array holds 0, so the background uses atlas rectangle 0 and
        // textureImagePaths[0].
        Rect[] rects = new Rect[1]; 
        int [] num = new int[1]; 
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
		background = GUI3DTextureBase.Instantiate(
		0,         //depth
		new Vector3(0,0,10f), //offset座標
		rects,     //適用該当Rect
		textureImagePaths[num[0]],      //テクスチャ
		baseMaterial,                                                  //マテリアル	
		appGameData.m_ScaleGUI,                                        //Scale
		onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter,            //mouse.. ,GUI中心		
		false,                                                         //isFrame
		-1);                                                           //frameDepth;
		
		background.layer = 2;
		background.transform.parent = GUI.transform;
		
        // Swaps in the material the background renderer actually uses, so the arrows, bar, button
        // and curtain created below share that material.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;                                          //マテリアルを新しく取得

        // Only the scroll background gets the list handlers. They are assigned just before it is
        // built and reset to null right after, before the same delegate object is passed to the
        // next widgets.
        onMouse3DTexture.onDown = OnListDown;
        onMouse3DTexture.onDrag = OnListDrag;
        onMouse3DTexture.onUp = OnListUp;
        
        AppTextureData appTextureData = AppFunc.Instance().getTextureData();
        CommonFunc.Instance().setOnePlanePopWindow(appTextureData.scrollPath["parts_056"], appTextureData.scrollTexture["parts_056"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG,
                                                   appGameData.m_ScaleGUI, matScrollBG, FilterMode.Point, isHitTestVissible: true, mouse3DTexBase:onMouse3DTexture); 
        parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.4991f, 0.5039f, 15.0f + 0.0f));

        onMouse3DTexture.onDown = null;
        onMouse3DTexture.onDrag = null;
        onMouse3DTexture.onUp = null;
        

        string textContent = string.Empty;
        
        
        // An empty text object created only to obtain the text material for baseTextMaterial; it
        // is hidden right after.
        nullObj = GUI3DTextBase.Instantiate(                           //余白用
        	0,                                                         //depth
        	textContent,                                               //テキスト内容
            nullVec,                                                   //offset座標
            TextAnchor.MiddleCenter,                                   //アンカー
            TextAlignment.Center,                                      //alignment
            10,                                                        //フォントサイズ
            Color.black,                                               //テキストのカラー
            onMouse3DText,                                             //3Dデリゲート
            null);                                                     //外枠のPrefab
		nullObj.transform.position = parentScrollBG.transform.position;//ここから位置の決定
        nullObj.layer = 2;                                             //カメラのlayer決め
        nullObj.transform.parent = GUI.transform;                      //x,y,zの座標決め

        baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial; //マテリアルを新しく取得
        nullObj.SetActive(false);

		// Shows the user's name and id on two lines, anchored at the top centre. Its z is 0.0001
		// smaller than the background's, the same step the other overlays use.
		textContent = appUserData.m_user.name + "\n" + appUserData.m_user.id;
		userInfo = GUI3DTextBase.Instantiate(
			0,
			textContent,                                                //テキスト内容
			nullVec,                                                   //offset座標
			TextAnchor.UpperCenter,                                    //アンカー
			TextAlignment.Center,                                      //alignment
			60,                                                         //フォントサイズ
			Color.black,                                               //テキストのカラー
			onMouse3DText,                                             //3Dデリゲート
			null                                                       //外枠のPrefab
		);  
        userInfo.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 1.0f, background.transform.position.z -1.0f * 0.0001f)); 
        userInfo.transform.parent = GUI.transform;
		userInfo.layer = 2;
        


        
        rects = new Rect[1];
        num = new int[]{7}; 
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        scrollUpMark= GUI3DTextureBase.Instantiate(
            0,                                                             //depth
            new Vector3(0, 0, 0),                                          //offset座標
            rects,                                                         //適用該当Rect
            textureImagePaths[num[0]],                                     //テクスチャ
            baseMaterial,                                                  //マテリアル
            appGameData.m_ScaleGUI,                                        //Scale
            onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter,            //mouse.. ,GUI中心
            false,                                                         //isFrame
            -1);                                                           //frameDepth;
		// Starts at the scroll background's centre, then moves up by half the viewport height
		// minus half its own height, so its top edge lines up with the viewport's top.
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, 
        	parentScrollBG.transform.position.y,
        	background.transform.position.z);
		scrollUpMark.transform.Translate(0.0f, scrollBGHeight/2.0f - scrollUpMark.transform.localScale.y/2.0f, -0.0001f);
        scrollUpMark.layer = 2;
        scrollUpMark.transform.parent = GUI.transform;
    
        rects = new Rect[1];
        num = new int[]{8}; 
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        scrollDownMark = GUI3DTextureBase.Instantiate(
            0,                                                             //depth
            new Vector3(0, 0, 0),                                          //offset座標
            rects,                                                         //適用該当Rect
            textureImagePaths[num[0]],                                     //テクスチャ
            baseMaterial,                                                  //マテリアル
            appGameData.m_ScaleGUI,                                        //Scale
            onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter,            //mouse.. ,GUI中心
            false,                                                         //isFrame
            -1);                                                           //frameDepth;
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x,
        	parentScrollBG.transform.position.y,
        	background.transform.position.z);
		// Mirror of the up arrow: moving down by the same amount lines its bottom edge up with the
		// viewport's bottom.
		scrollDownMark.transform.Translate(0.0f, -scrollBGHeight/2.0f + scrollDownMark.transform.localScale.y/2.0f, -0.0001f);
        scrollDownMark.layer = 2;
        scrollDownMark.transform.parent = GUI.transform;
        
        rects = new Rect[1];
        num = new int[]{9}; 
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        scrollBarList = GUI3DTextureBase.Instantiate(
            0,                                                             //depth
            new Vector3(0, 0, 0),                                          //offset座標
            rects,                                                         //適用該当Rect
            textureImagePaths[num[0]],                                     //テクスチャ
            baseMaterial,                                                  //マテリアル
            appGameData.m_ScaleGUI,                                        //Scale
            onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter,            //mouse.. ,GUI中心
            false,                                                         //isFrame
            -1);                                                           //frameDepth;
        // The bar is placed at the viewport's top-right corner and hidden. setList shows it when
        // the rows overflow, and scrollBarInitPos keeps this spot as the zero point for Update.
        scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y,background.transform.position.z);
		scrollBarList.transform.Translate(scrollBGWidth/2.0f, scrollBGHeight/2.0f,  -0.0001f);
        scrollBarList.transform.parent = GUI.transform;
        scrollBarList.layer = 2;
        scrollBarList.SetActive(false);
        scrollBarInitPos = scrollBarList.transform.position;
        
        // The back button gets press feedback: the pressed picture on down, and the normal picture
        // on up or exit. OnTitle is its click action, and rectangles 5 and 6 supply the pictures
        // that ChangeTexture(0) and ChangeTexture(1) select.
        onMouse3DTexture.onDown = OnBtnDown;
        onMouse3DTexture.onUp = OnBtnUp;
        onMouse3DTexture.onExit = OnBtnExit;
        onMouse3DTexture.onUpAsButton = OnTitle;                                   //アクション用のデリゲート
        
        rects = new Rect[2];
        num = new int[]{5, 6}; 
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        backBtn = GUI3DTextureBase.Instantiate(
            0,                                                             //depth
            new Vector3(0, 0, 0),                                          //offset座標
            rects,                                                                //適用該当Rect
            textureImagePaths[num[0]],                                     //テクスチャ
            baseMaterial,                                                  //マテリアル
            appGameData.m_ScaleGUI,                                        //Scale
            onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter,            //mouse.. ,GUI中心
            false,                                                         //isFrame
            -1);                                                           //frameDepth;
        backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
        // Moves the button inward by half its scale on both axes, so its corner meets the screen's
        // top-right corner.
        backBtn.transform.Translate(-backBtn.transform.localScale.x/2.0f, -backBtn.transform.localScale.y/2.0f, -0.0001f);
        backBtn.transform.parent = GUI.transform;
        
        onMouse3DTexture.onDown = null;
        onMouse3DTexture.onUp = null;
        onMouse3DTexture.onExit = null;
        onMouse3DTexture.onUpAsButton = null;
        
        rects = new Rect[1];
        num = new int[]{1}; 
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
        // The curtain uses atlas rectangle 1, is pushed 9.5 units toward smaller z and scaled to
        // cover the screen, and stays hidden until OnKeyEdit shows it.
        CurtainDefault = GUI3DTextureBase.Instantiate(0, nullVec, rects, textureImagePaths[num[0]], baseMaterial, appGameData.m_ScaleGUI, onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        CurtainDefault.transform.Translate(0.0f ,0.0f, -9.5f);
        CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault.transform.parent = GUI.transform;
        CurtainDefault.SetActive(false);
        #endregion
    }
    
    /// <summary>
    /// Puts the list back at its first position and recomputes drag limits, the scroll range and
    /// arrow visibility from the current rows. It ends by hiding the loading indicator and the load
    /// mask.
    /// </summary>
    public void setList()
    {
    	CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();
        
		var onMouse3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        var onMouse3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        
        Vector3 nullVec = new Vector3(0.0f, 0.0f, 0.0f);

        impact = 0; //フラグ
        
    	CommonFunc.Instance().parenrCancelArray(listBase);
    	CommonFunc.Instance().parenrCancelArray(listBtn);
        CommonFunc.Instance().parenrCancelArray(listText);
        CommonFunc.Instance().parenrCancelArray(listCut);

		// World and local positions are both zeroed, so listParent starts unscrolled, which the
		// clamps and the scroll bar treat as the top.
		listParent.transform.position = new Vector3(0,0, 0);
		listParent.transform.localPosition = new Vector3(0,0, 0);

        nullVec = new Vector3(0, 0, parentScrollBG.transform.position.z - 0.0001f);
        
        dragLmtTop =  parentScrollBG.transform.position.y + scrollBGHeight/2.0f;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight/2.0f;


        scrollBtmTrans = 0;
        if (listBase.Count > 0)
        {
            float topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2.0f;
            float btmY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2.0f;
            
            // Example: a first-row top of 300 and a last-row bottom of -500 give a span of 800.
            // With a 600 high viewport the list can scroll 200, and a list shorter than the
            // viewport clamps to 0.
            scrollBtmTrans = Math.Abs(topY-btmY) - scrollBGHeight;
            if (scrollBtmTrans < 0)
            {
                scrollBtmTrans = 0;
            }

        }
        
		// The list starts at its top, so the up arrow is hidden unconditionally here.
		scrollUpMark.SetActive(false);
        if (listBase.Count > 0)
        {
            // The down arrow hides when the viewport bottom reaches a point 30% of a row below the
            // last row's top edge. Example: a row of height 100 centred at -320 gives -320+50-30 =
            // -300, so a limit of -300 hides it. Centred at -400 the point is -380, so the arrow
            // and the scroll bar show.
            if (dragLmtBottom <= listBase[listBase.Count-1].transform.position.y + listBase[listBase.Count-1].transform.localScale.y/2.0f - listBase[listBase.Count-1].transform.localScale.y * 0.30f)
            {
                scrollDownMark.SetActive(false);
            }
            else
            {
                scrollBarList.SetActive(true);
                scrollDownMark.SetActive(true);
            }
        }
        else
        {
            scrollDownMark.SetActive(false);
        }

        Resources.UnloadUnusedAssets();
        
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    #region debugs
    
    /// <summary>
    /// Clears first because Dictionary.Add throws on a duplicate key, so calling this again refills
    /// the same titles without error.
    /// </summary>
    public void setDebugTitles()
    {
        debugTitles.Clear();
        debugTitles.Add(DebugKind.MoneyAdd10000,        "お金＋10000");               
        debugTitles.Add(DebugKind.GoldAdd1000,          "課金マネー＋1000");          
        debugTitles.Add(DebugKind.ApRecoverItemAdd10,   "お茶（体力回復アイテム）＋10");     
        debugTitles.Add(DebugKind.AvatarItemAllAdd,     "全アバターアイテム+1");      
        debugTitles.Add(DebugKind.ObjectAllAdd,         "全オブジェクト+1");
        
        debugTitles.Add(DebugKind.UserLevelUp,          "ユーザ農園レベルアップ（＋１）");            
        debugTitles.Add(DebugKind.UserMarriageLevelUp,  "ユーザ婚活レベルアップ（＋１）");

        debugTitles.Add(DebugKind.CoupleLevelUp,  "ユーザカップルレベルアップ（＋１）");
        debugTitles.Add(DebugKind.UserMarriageLimit,    "婚活制限");
        
        debugTitles.Add(DebugKind.CoupleInfoDelete,     "結婚状態情報リセット");
        
        debugTitles.Add(DebugKind.FarmLevelReset,       "農園拡張レベルリセット");
        debugTitles.Add(DebugKind.FarmCropClearOwn,     "自分農園全作物削除");                 
        debugTitles.Add(DebugKind.FarmCropClearCouple,  "カップル農園全作物削除");             
        debugTitles.Add(DebugKind.FarmResetOwn,         "自分農園情報リセット");  
        debugTitles.Add(DebugKind.FarmResetCouple,      "カップル農園情報リセット"); 
        
        debugTitles.Add(DebugKind.QuestReset,           "クエスト初めから");             
        debugTitles.Add(DebugKind.QuestSelectReset,     "クエストId選択リセット");       
        debugTitles.Add(DebugKind.QuestTutorialFinish,  "チュートリアルクリア");         
        debugTitles.Add(DebugKind.QuestSelectFinish,    "クエストId選択クリア");     
        
        debugTitles.Add(DebugKind.Tutorial0,            "チュートリアル（友達を作ろう）");
        debugTitles.Add(DebugKind.Tutorial1,            "チュートリアル（コメントを入れよう）");
        debugTitles.Add(DebugKind.Tutorial2,            "チュートリアル（プレゼントを贈ろう）");
        debugTitles.Add(DebugKind.Tutorial3,            "チュートリアル（プロポーズをしよう）");


        debugTitles.Add(DebugKind.DataVerReset,         "データバージョンリセット");
        debugTitles.Add(DebugKind.ConstVerReset,        "定数バージョンリセット");
        debugTitles.Add(DebugKind.RevisionSub_1,        "リビジョン-1");
        
        debugTitles.Add(DebugKind.UserInfoDelete, "ユーザ情報消去（最初から始める）");
        
        debugTitles.Add(DebugKind.DebugFlagGrowth,   "収穫量アップ、即成長");
        debugTitles.Add(DebugKind.DebugFlagNotice,   "お知らせ確認（時間無視）");
        debugTitles.Add(DebugKind.DebugFlagInsect, "１００％虫発生");
        debugTitles.Add(DebugKind.DebugFlagPresent,  "プレゼント時間制限なし");
        
        debugTitles.Add(DebugKind.ElapseCoupleTime,  "カップル日数1日経過");
        debugTitles.Add(DebugKind.APITEST,   "api test");

        
    }
    /// <summary>
    /// Maps five kinds to single bits. UserMarriageLimit reads bit 1 of debugRestriction, and the
    /// four flag kinds read bits 1, 2, 8 and 16 of debugState; any other kind yields false.
    /// Example: debugState 10 makes Notice and Insect true and Growth false. The local own hides
    /// the field of the same name.
    /// </summary>
    public bool checkBitDebugFlag(DebugKind kind)
    {
        bool ret = false;
        int own = 0;

        switch (kind)
        {
            case DebugKind.UserMarriageLimit:  own = this.debugRestriction & 1;    break;
            case DebugKind.DebugFlagGrowth:    own = this.debugState & 1;    break;
            case DebugKind.DebugFlagNotice:    own = this.debugState & 2;    break;
            case DebugKind.DebugFlagInsect:    own = this.debugState & 8;    break;
            case DebugKind.DebugFlagPresent:   own = this.debugState & 16;   break;
            default: break;
        }
        
        if (own > 0) ret = true;
        return ret;
    }

    #endregion

    /// <summary>
    /// Treats a release as a tap only when no drag happened, the pointer is vertically inside the
    /// viewport band, and it moved at most a tenth of the screen height since OnListDown. A tap
    /// resets the picture and stops inertia.
    /// </summary>
    public void OnListTap(GUI3DTextureBase gui)
    {
        if (!this.isDraged)
        {
            AppGameData appGameData = AppFunc.Instance().getGameData();
            // Converts the pointer's pixel y to a centre-origin value by subtracting half the
            // screen height before comparing it with the viewport edges. Example: on a 1136 high
            // screen, pointer y 800 becomes 232.
            if (parentScrollBG.transform.position.y - scrollBGHeight/2.0f > Input.mousePosition.y - appGameData.m_screen_height/2.0f
                || parentScrollBG.transform.position.y + scrollBGHeight/2.0f < Input.mousePosition.y - appGameData.m_screen_height/2.0f)
            {
                return;
            }
			
			
			//移動量がすくなければ反応しないように変更
            if ( Math.Abs (initTouchPos - Input.mousePosition.y) > (appGameData.m_screen_height / 10f)) {
                // Example: on a 1136 high screen the allowed movement is 113.6 pixels; a larger
                // move returns without changing anything.
                return;
            }
            //---------------------------------------------------------------------------------------
            
            gui.ChangeTexture(0);

			//押した位置が該当地点でなかったら、選択済み判定を解除する処理
			impact = 0;
        }
    }

    /// <summary>
    /// Shows the pressed picture, index 1 of the two rectangles given to the widget.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui){
       
        gui.ChangeTexture(1);
        
    }
    public void OnBtnUp(GUI3DTextureBase gui){
    	gui.ChangeTexture(0);
    }
    public void OnBtnExit(GUI3DTextureBase gui){
    	gui.ChangeTexture(0);
    }

	/// <summary>
	/// Click action of the back button: restores the normal picture, then switches to the Title
	/// scene.
	/// </summary>
	public void OnTitle(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
		CommonFunc.Instance().changeScene( "Title" , true , true );
	}
	
	
    /// <summary>
    /// Starts a new touch. It records the start y for the tap tolerance and the drag deltas, clears
    /// the drag state, and stops any running inertia so the list follows the finger.
    /// </summary>
    public void OnListDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
        AppGameData appGameData = AppFunc.Instance().getGameData();
        this.pastY = Input.mousePosition.y;
        this.isDraged = false;
        
        initTouchPos = Input.mousePosition.y;
        isInitTap = true;

		impact = 0;
        this.isImpact = false; //惰性フラグ
    }
    
    /// <summary>
    /// Hands control to the inertia in Update, which continues with the impact last set by
    /// OnListDrag. A touch without any drag leaves impact at the 0 set in OnListDown, so inertia
    /// ends after one frame.
    /// </summary>
    public void OnListUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        
        this.isImpact = true; //惰性フラグ
    }
    
    /// <summary>
    /// Opens the keyboard only if none is open, so a second call while typing is ignored. edit
    /// tells Update how to read the result, the default type is the number pad, and the curtain
    /// covers the screen until Update closes the keyboard.
    /// </summary>
    public void OnKeyEdit(KeyEdit edit, TouchScreenKeyboardType type = TouchScreenKeyboardType.NumberPad){
		impact = 0;
		if (!iskBoard) {
			keyEdit = edit;
			this.iskBoard = true;
			tempComment = string.Empty;
			keyBoard = TouchScreenKeyboard.Open (tempComment, type);
			CurtainDefault.SetActive(true); 
		}
	}
    
    /// <summary>
    /// Moves the list by the pointer's change since the previous event, clamped at both ends, then
    /// updates the drag state, inertia speed and arrows. pastY is updated last because every test
    /// here uses nowY minus pastY.
    /// </summary>
    void OnListDrag(GUI3DTextureBase gui)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        this.nowY = Input.mousePosition.y; //マウス位置取得

        float topY, btmY;
        // With no rows, the edges fall back to the viewport limits. Then any downward move snaps
        // moveY to 0 and any upward move snaps it to scrollBtmTrans.
        if (listBase.Count > 0)
        {
            topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2.0f;
        }
        else
        {
            topY = this.dragLmtTop;
        }
        if (listBase.Count > 0)
        {
            btmY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2.0f;
        }
        else
        {
            btmY = this.dragLmtBottom;
        }

        // Snaps instead of overshooting. If the move would bring the first row's top below the
        // viewport top, the list goes back to 0; if it would bring the last row's bottom above the
        // viewport bottom, it goes to scrollBtmTrans. Example: a first-row top of 300 at a limit
        // of 300, moved down by 20, gives 280, below 300, so moveY becomes 0.
        if (this.dragLmtTop > topY + (this.nowY - this.pastY)
        ||  this.dragLmtBottom < btmY + (this.nowY - this.pastY)) 
        {
            if (this.dragLmtTop > topY + (this.nowY - this.pastY))
            {
                this.moveY = 0;
            }
            else
            {
                this.moveY = scrollBtmTrans;
            }
        }
        else
        {
            this.moveY = listParent.transform.localPosition.y + (this.nowY - this.pastY);
            this.isDraged = true;
        }
        
        listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, this.moveY, 
                                                         listParent.transform.localPosition.z);
        
        // Overrides the value set above: any pointer movement counts as a drag, even when the list
        // was clamped.
        this.isDraged = (this.pastY == this.nowY) ? false : true;
        
        //-------------------------------------------------------------
        //押してる位置合わせ，クリック判定実装
        
        if(isInitTap)
        {
			// Within 10 pixels of the start point the touch still counts as a tap. The first move
			// beyond that clears isInitTap, so later small moves no longer reset isDraged.
			float dis = (initTouchPos > nowY) ? initTouchPos - nowY : nowY - initTouchPos;
			if(dis < 10.0f)
			{
				isDraged = false; 
			}
			else
			{
				isInitTap = false;
			}
		}
		
        //---------------------------------------------------------------
        
        //惰性実装
        this.impact = (this.nowY - this.pastY);
        
        // For arrow visibility the row edges are moved 30% of a row inward, so an arrow disappears
        // once the end row is mostly visible rather than exactly aligned.
        if (listBase.Count > 0)
        {
            topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2.0f - listBase[0].transform.localScale.y * 0.30f;
        }
        else
        {
            topY = this.dragLmtTop;
        }
        if (listBase.Count > 0)
        {
            btmY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.30f;
        }
        else
        {
            btmY = this.dragLmtBottom;
        }
        
		if (listBase.Count > 0)
		{
	        // Arrows change only while a row extends past an inset edge. The up arrow hides when
	        // the move would bring the first row's inset top below the viewport top, and the down
	        // arrow hides when the last row's inset bottom would reach the viewport bottom.
	        if (dragLmtTop < topY || dragLmtBottom > btmY)
	        {
	            if (this.dragLmtTop > topY + (this.nowY - this.pastY))
	            {
	                scrollUpMark.SetActive(false);
	            }
	            else
	            {
	                scrollUpMark.SetActive(true);
	            }
	
	            if (this.dragLmtBottom <= btmY + (this.nowY - this.pastY))
	            {
	                scrollDownMark.SetActive(false);
	            }
	            else
	            {
	                scrollDownMark.SetActive(true);
	            }
	        }
        }

        this.pastY = this.nowY;
        
    }

    
    /// <summary>
    /// The first two steps send one status request and wait for its flag. After that, the Update
    /// step runs every frame unless scene is changed from outside.
    /// </summary>
    void Update(){
        switch(scene){
            case Scene.SetList:
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                Hashtable dResParamA = new Hashtable();
                // Sends an empty parameter table, with getRequestDebugStatus as the reply handler.
                // The state moves on at once so the request goes out only once.
                SingletonMonoBehaviour<ApiRequest>.Instance.Request ("debug.get_status", dResParamA, getRequestDebugStatus, false);
                scene = Scene.SetListWait;
                break;
            case Scene.SetListWait:
                // Polls the request flag each frame and clears it as soon as it is seen, before
                // moving to the mask step.
                if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request){
                    CommonFunc.Instance().debugLog("scene SetListWait");
                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
                    scene = Scene.UpdateMsk;
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
                break;
            case Scene.UpdateMsk:
                AppManager.GetAppManager().loadMaskActive (false);
                scene = Scene.Update;
                break;
            case Scene.Update:
                // Inertia reuses the clamp and arrow logic of OnListDrag, with impact in place of
                // the pointer delta.
                if (this.isImpact == true) //惰性フラグ
                {
                    AppGameData appGameData = AppFunc.Instance().getGameData();
                    //慣性
                    float topY, btmY;
                    if (listBase.Count > 0)
                    {
                        topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2.0f;
                    }
                    else
                    {
                       topY = this.dragLmtTop;
                    }
                    if (listBase.Count > 0)
                    {
                        btmY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2.0f;
                    }
                    else
                    {
                       btmY = this.dragLmtBottom;
                    }
                    
                    if (this.dragLmtTop > topY + this.impact
                        ||  this.dragLmtBottom < btmY + this.impact) 
                    {
                        if (this.dragLmtTop > topY + this.impact)
                        {
                            this.moveY = 0;
                        }
                        else
                        {
                            this.moveY = scrollBtmTrans;
                        }
                    }
                    else
                    {
                        this.moveY = listParent.transform.localPosition.y + this.impact;
                        this.isDraged = true;
                    }
                    
                    listParent.transform.localPosition = new Vector3(listParent.transform.localPosition.x, this.moveY, 
                                                                     listParent.transform.localPosition.z);
                    
                    
                    if (listBase.Count > 0)
                    {
                        topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2.0f - listBase[0].transform.localScale.y * 0.30f;
                    }
                    else
                    {
                        topY = this.dragLmtTop;
                    }
                    if (listBase.Count > 0)
                    {
                        btmY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.30f;
                    }
                    else
                    {
                        btmY = this.dragLmtBottom;
                    }
                    
					if (listBase.Count > 0)
					{
	                    if (dragLmtTop < topY || dragLmtBottom > btmY)
	                    {
	                        if (this.dragLmtTop > topY + this.impact)
	                        {
	                            scrollUpMark.SetActive(false);
	                        }
	                        else
	                        {
	                            scrollUpMark.SetActive(true);
	                        }
	
	                        if (this.dragLmtBottom < btmY + this.impact)
	                        {
	                            scrollDownMark.SetActive(false);
	                        }
	                        else
	                        {
	                            scrollDownMark.SetActive(true);
	                        }
	                    }
                    }
    
                    // Each drag event ends with pastY equal to nowY, so after a drag this clears
                    // isDraged. After a touch with no drag event, pastY comes from OnListDown and
                    // nowY from an earlier touch.
                    this.isDraged = (this.pastY == this.nowY) ? false : true;
                    
                    //---------------------------------------------------------
                    if (this.impact > 0)
                    {
                        // Steps impact toward zero by m_ScaleGUI per frame and stops inertia once
                        // it reaches or crosses zero. Example: impact 5 with scale 1 moves the
                        // list by 5, 4, 3, 2 and 1 over five frames.
                        this.impact -= 1 * appGameData.m_ScaleGUI;
                        if (this.impact <= 0)
                        {
                            this.isImpact = false;
                        }
                    }
                    else 
                    {
                        this.impact += 1 * appGameData.m_ScaleGUI;
                        if (this.impact >= 0)
                        {
                            this.isImpact = false;
                        }
                    }
                }
                
                // Moves the scroll bar down from its start in proportion to how far the list has
                // scrolled: ratio is the viewport height times listParent's y divided by the
                // overflow. Example: an overflow of 200, a viewport of 600 and a list y of 100
                // give a ratio of 300. With no overflow, ratio stays 0 and the bar stays at its
                // start.
                float ratio = 0; 
                if (listBase.Count > 0)
                {
                    float topY = listBase[0].transform.position.y + listBase[0].transform.localScale.y/2.0f;
                    float btmY = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y/2.0f;

                    float txtListHeight = Math.Abs(topY-btmY) - scrollBGHeight;
                    if (txtListHeight > 0)
                    {
                        float currentTxtListHeight = listParent.transform.position.y;
                        ratio = scrollBGHeight * currentTxtListHeight/txtListHeight;
                    }
                    scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x, 
                                                                   scrollBarInitPos.y - ratio, 
                                                                   scrollBarList.transform.position.z);
                }
                
				//keyboard
				if (iskBoard) {
					// Handles the keyboard's result once. For a finished, not cancelled entry,
					// line breaks are stripped and any remaining text is parsed as an integer id,
					// with -1 when parsing fails; the id is only logged.
					if (keyBoard.done) {
						if (!keyBoard.wasCanceled) {
                            string val = keyBoard.text;
                            val = val.Replace("\n", string.Empty);
							if(val != string.Empty)
							{
		                        AppGameData appGameData = AppFunc.Instance().getGameData();
		                        AppUserData appUserData = AppFunc.Instance().getUserData(); 
                                int resId = -1;
								switch (keyEdit)
                                {
                                    case KeyEdit.QuestSelectReset:
                                        if (!int.TryParse(val, out resId))
                                        {
                                            resId = -1;
                                        }
                                        Debug.Log(resId);
                                        break;
                                    case KeyEdit.QuestSelectFinish:
                                        if (!int.TryParse(val, out resId))
                                        {
                                            resId = -1;
                                        }
                                        Debug.Log(resId);
                                        break;

                                }
							}
						}
                        iskBoard = false;
                        CurtainDefault.SetActive(false);
						keyBoard.active = false;
					} else if (!TouchScreenKeyboard.visible) {
                        // When the keyboard is no longer visible without reporting done, the same
                        // cleanup runs, so the curtain does not stay up and a new OnKeyEdit can
                        // open another keyboard.
                        iskBoard = false;
                        CurtainDefault.SetActive(false);
						keyBoard.active = false;
					}
				}
                break;
        }
    }
    /// <summary>
    /// Reply handler for debug.get_status. A false serverRequestState ends it early without calling
    /// setList; otherwise it stores the bitmasks or shows an error window, then calls setList in
    /// both cases.
    /// </summary>
    public void getRequestDebugStatus(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("getRequestDebugStatus");
        if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
            return;
        }
        
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
            CommonFunc.Instance().debugLog("getRequestDebugStatus ok");
            AppManager.GetAppManager().loadAndServerObjActive(false);
            // Both keys are read through ToString and int.Parse. A missing key or a non-integer
            // value throws here, and the rest of the handler, including setList, does not run.
            IDictionary dicA = (IDictionary)Json.Deserialize(result.text);
            debugState = int.Parse(dicA["debug"].ToString());
            Debug.Log(debugState);
            debugRestriction = int.Parse(dicA["restriction"].ToString());
            Debug.Log(debugRestriction);
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        }
        else {
            // On a non-zero code the request flag is cleared and the error window is armed: its
            // button plays the back sound, hides the window and returns to Title.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
            var callback = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string axe = string.Empty;
            axe = "リスト取得エラーが発生しました";
            AppManager.GetAppManager().errorWnd.ChangeExplain(axe);      //ウィンドウの説明を変更
            callback.onUpAsButton = (GUI3DTextureBase GUI) => {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("Title" , true , true);
                
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(callback);             //ウィンドウのボタンにファンクションを登録
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
        // setList turns the indicator on and off itself. The calls after it leave the indicator
        // and the load mask hidden, whichever branch ran.
        setList();
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive (false);
    }
    #endregion
    
}
