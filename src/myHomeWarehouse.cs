/*
 * Builds and runs a Unity warehouse screen. The screen lists a player's crops, objects, avatar
 * items, support items, gifts and saved items in a scrollable area with tabs and page buttons.
 * Instantiate and Init set up empty state, setActive(true) builds the GUI tree through InitView
 * and setTab, and setActive(false) destroys that tree again. Tab, page and extension handlers set
 * the scene field, and Update turns it into a server request whose callback stores the data and
 * calls SetList to rebuild rows for the current warehouse kind. Press, drag and release handlers
 * scroll listParent vertically, and Update continues the motion with a decaying impact value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

//******************************************************************************
//  class myHomeWarehouse
//******************************************************************************
public class myHomeWarehouse : MonoBehaviour
{
    #region property

    /// <summary>
    /// Owner screen passed to Init. setActive toggles its shortMenu, and the button and list
    /// handlers open its sibling panels (myRoom, myChothes, myWareAdd, the myWare* detail panels
    /// and the two bundle panels).
    /// </summary>
    [HideInInspector]
    public myHomeBase   parentBase  { get; private set; }

    /// <summary>
    /// Root of the visible tree. Each InitView call creates a new one, and setActive(false)
    /// destroys it together with the List, Tab and parentScrollBG children created under it.
    /// </summary>
    [HideInInspector]
    public GameObject   GUI         { get; private set; }
    /// <summary>
    /// Parent of every row object the list builders create. Its localPosition.y is the scroll
    /// offset: SetList resets it to 0, and OnListDrag and the Update state both change it.
    /// </summary>
    [HideInInspector]
    public GameObject   listParent  { get; private set; }
    /// <summary>
    /// Parent of the six tab controls that tabCreate makes. setActive(false) destroys it by name as
    /// well as through GUI.
    /// </summary>
    [HideInInspector]
    public GameObject   tabParent   { get; private set; }

    /// <summary>
    /// Receives the pieces that setOnePlanePopWindow builds for the scroll area's background. Init
    /// creates the list once.
    /// </summary>
    [HideInInspector]
    public List<GameObject> scrollBGs;
    /// <summary>
    /// Starts as a fraction of the screen width, and Init multiplies it in place by
    /// m_screenRect.width. After Init it holds the scroll area width; for example, a width of 640
    /// gives 0.65675 × 640 ≈ 420.3. Because the multiplication is in place, the value is correct
    /// only if Init runs once per instance.
    /// </summary>
    [HideInInspector]
    public float scrollBGWidth      = 0.65675f;
    /// <summary>
    /// Follows the same scheme as scrollBGWidth but uses the screen height; for example, 960 gives
    /// 0.68425 × 960 ≈ 656.9. Row placement, the drag limits, scrollBtmTrans and the scroll bar
    /// travel are all measured against it.
    /// </summary>
    [HideInInspector]
    public float scrollBGHeight     = 0.68425f;   
    /// <summary>
    /// Centre of the scroll area. Rows, scroll marks, the scroll bar and explainListText take their
    /// positions from its transform, and SetList derives the drag limits from its y plus or minus
    /// half of scrollBGHeight.
    /// </summary>
    [HideInInspector]
    public GameObject parentScrollBG;
    /// <summary>
    /// Material created in Init with the argument 1.0 and handed to setOnePlanePopWindow for the
    /// scroll background pieces.
    /// </summary>
    [HideInInspector]
    public Material matScrollBG;

    [HideInInspector]
    public bool maskFlag;

    [HideInInspector]
    public bool initCreateFlag      = true;

    //---------------------
    //  parts
    [HideInInspector]
    public GameObject myRoomBtn { get; private set; }
    /// <summary>
    /// Paid-shop button at the right edge. noChargeShopBtn and warehouseAddBtn are laid out
    /// relative to its position and scaled size, so moving it moves them too.
    /// </summary>
    [HideInInspector]
    public GameObject chargeShopBtn { get; private set; }
    [HideInInspector]
    public GameObject noChargeShopBtn { get; private set; }
    [HideInInspector]
    public GameObject explainPresent { get; private set; }
    [HideInInspector]
    public GameObject clothesBtn { get; private set; }
    [HideInInspector]
    public GameObject warehouseAddBtn { get; private set; }
    [HideInInspector]
    public GameObject farmBtn { get; private set; }
    [HideInInspector]
    public GameObject goldChipBG { get; private set; }
    [HideInInspector]
    public GameObject goldChipText { get; private set; }

    /// <summary>
    /// Current state of the Update state machine. Init sets Update, the idle state. OnTab, OnPage
    /// and getRequestAddWarehouse set SetItem, SetPresent or SetSavedItem so that the next frame
    /// starts a server fetch.
    /// </summary>
    [HideInInspector]
    public Scene        scene;

    //---------------------
    //  tab

    [HideInInspector]
    public List<GameObject> listTab { get; private set; }
    //---------------------
    //  bg
    [HideInInspector]
    public GameObject background { get; private set; }
    /// <summary>
    /// Empty text object. It exists so that its renderer's shared material can be captured as
    /// baseTextMaterial and reused by later text objects.
    /// </summary>
    [HideInInspector]
    public GameObject nullObj;
    //---------------------
    //  list
    [HideInInspector]
    public List<GameObject> listBase { get; private set; }
    /// <summary>
    /// Per-cell lists built alongside listBase. In the grid builder, entry j of listNum,
    /// listSenseBG, listSense, listEquip and listCursor belongs to cell j. The gift and saved-item
    /// builders fill listItem, listName, listItemNum, listTime and listText the same way, one entry
    /// per row.
    /// </summary>
    [HideInInspector]
    public List<GameObject> listNum { get; private set; }
    /// <summary>
    /// Cursor highlights, one per grid cell. Each carries the cell's itemInfos index as its control
    /// id, and OnListTap shows the highlight whose id equals cursorId and hides the rest.
    /// </summary>
    [HideInInspector]
    public List<GameObject> listCursor { get; private set; }
    /// <summary>
    /// Equipped marks, one per grid cell. A mark stays active only when its entry's equip flag is
    /// set, which setItem does for worn avatar items.
    /// </summary>
    [HideInInspector]
    public List<GameObject> listEquip { get; private set; }

    /// <summary>
    /// Sense badges. setItemList creates them deactivated, and the sense labels in listSense are
    /// placed on top of them.
    /// </summary>
    [HideInInspector]
    public List<GameObject> listSenseBG { get; private set; }
    [HideInInspector]
    public List<GameObject> listSense { get; private set; }
    [HideInInspector]
    public List<GameObject> listItem { get; private set; }
    [HideInInspector]
    public List<GameObject> listName { get; private set; }
    [HideInInspector]
    public List<GameObject> listItemNum { get; private set; }
    [HideInInspector]
    public List<GameObject> listTime { get; private set; }
    [HideInInspector]
    public List<GameObject> listText { get; private set; }

    /// <summary>
    /// Harvest-up effect icons (image 42) that setObjectEffectImageIcon collects. SetList releases
    /// them together with the other row lists.
    /// </summary>
    [HideInInspector]
    public List<GameObject> imgObjEffHavList    { get; private set; }
    /// <summary>
    /// Second set of effect icons (image 43), collected and released the same way as
    /// imgObjEffHavList.
    /// </summary>
    [HideInInspector]
    public List<GameObject> imgObjEffHpList     { get; private set; }

    /// <summary>
    /// Collect-all button. setItemList hides it, while the gift and saved-item builders show it
    /// when presentMaxPage is above 0. OnBundle opens a different panel for each of those two tabs.
    /// </summary>
    [HideInInspector]
    public GameObject   bundleBtn { get; private set; }

    /// <summary>
    /// Previous-page button, created with control id 0. OnPage reads that id to step back one page.
    /// </summary>
    [HideInInspector]
    public GameObject   prevBtn { get; private set; }
    /// <summary>
    /// Next-page button, created with control id 1. OnPage reads that id to step forward one page.
    /// </summary>
    [HideInInspector]
    public GameObject   nextBtn { get; private set; }
    /// <summary>
    /// Page label in the form "current/max". Each builder hides it when presentMaxPage is 0 or
    /// less.
    /// </summary>
    [HideInInspector]
    public GameObject   pageObj { get; private set; }
    /// <summary>
    /// Capacity label. SetList rewrites it as have/cap for the four grid kinds and empties it for
    /// gifts and saved items.
    /// </summary>
    [HideInInspector]
    public GameObject   capacity { get; private set; }

    /// <summary>
    /// Badge on the gift tab. setTab creates it, showing it when presentNum is positive, and
    /// setPresentList toggles it again from the gift count.
    /// </summary>
    [HideInInspector]
    public GameObject   presentIcon;

    /// <summary>
    /// Scroll position indicator. Update moves it down from scrollBarInitPos in proportion to how
    /// far listParent has scrolled.
    /// </summary>
    [HideInInspector]
    public GameObject   scrollBarList { get; private set; }
    /// <summary>
    /// Pointer y at the moment of the press. OnListTap ignores a tap when the pointer has moved
    /// more than a tenth of the screen height from it, and OnListDrag measures its 10-unit dead
    /// zone from it.
    /// </summary>
    [HideInInspector]
    public float        initTouchPos;
    /// <summary>
    /// True from the press until the pointer first moves 10 or more units away from initTouchPos.
    /// While it is true, OnListDrag keeps isDraged false.
    /// </summary>
    [HideInInspector]
    public bool         isInitTap;
    /// <summary>
    /// Marks shown at the top and bottom of the scroll area when more rows lie beyond that edge.
    /// SetList and both scrolling paths switch them.
    /// </summary>
    [HideInInspector]
    public GameObject   scrollUpMark { get; private set; }
    [HideInInspector]
    public GameObject   scrollDownMark { get; private set; }
    /// <summary>
    /// Centred message inside the scroll area. A builder fills it only when its list is empty and
    /// clears it otherwise.
    /// </summary>
    [HideInInspector]
    public GameObject   explainListText { get; private set; }
    /// <summary>
    /// Set by the drag code whenever the pointer's y changed since the last event. OnListTap opens
    /// a detail panel only while it is false.
    /// </summary>
    [HideInInspector]
    public bool         isDraged { get; private set; }
    /// <summary>
    /// Target localPosition.y for listParent, computed by the latest drag event or inertia step.
    /// </summary>
    [HideInInspector]
    public float        moveY { get; private set; }
    /// <summary>
    /// Pointer y at the previous drag event. The difference nowY − pastY drives each scroll step.
    /// </summary>
    [HideInInspector]
    public float        pastY { get; private set; }
    /// <summary>
    /// Top edge of the scroll area in world y. SetList sets it, and when the list is empty it
    /// stands in for the first row's top edge.
    /// </summary>
    [HideInInspector]
    public float        dragLmtTop { get; private set; }
    /// <summary>
    /// Bottom edge of the scroll area in world y. When the list is empty it stands in for the last
    /// row's bottom edge.
    /// </summary>
    [HideInInspector]
    public float        dragLmtBottom { get; private set; }
    /// <summary>
    /// Pointer y at the current drag event.
    /// </summary>
    [HideInInspector]
    public float        nowY { get; private set; }
    /// <summary>
    /// Drag delta from the last drag event. After release, Update keeps applying it and shrinks its
    /// size by m_ScaleGUI per frame. Most handlers reset it to 0 so that the list stops coasting.
    /// </summary>
    [HideInInspector]
    public float        impact;
    /// <summary>
    /// Tells Update to keep applying impact. OnListUp sets it, OnListDown clears it, and Update
    /// clears it once impact reaches or crosses zero.
    /// </summary>
    [HideInInspector]
    public bool         isImpact;
    /// <summary>
    /// Largest scroll offset: content height minus scrollBGHeight, clamped at 0. A drag or coast
    /// past the last row snaps listParent to this value, and one past the first row snaps it to 0.
    /// </summary>
    [HideInInspector]
    public float        scrollBtmTrans;
    /// <summary>
    /// Scroll bar position recorded in InitView. Update offsets the bar's y from this base.
    /// </summary>
    [HideInInspector]
    public Vector3      scrollBarInitPos;

    /// <summary>
    /// Grid entries that setItem builds for the current tab. Grid cells carry their index into this
    /// list as their control id, and OnListTap uses that index to look up the tapped entry.
    /// </summary>
    [HideInInspector]
    public List<ItemInfo> itemInfos { get; private set; }

    /// <summary>
    /// Zero-based page number. For the gift and saved-item tabs, the server callback overwrites it
    /// with the page the server returned.
    /// </summary>
    [HideInInspector]
    public int          presentPageNum;
    /// <summary>
    /// Page count. For grid tabs it is ceil(count / listMax); for gift and saved-item tabs it is
    /// total_pages from the server. It is 0 when nothing is listed.
    /// </summary>
    [HideInInspector]
    public int          presentMaxPage;
    /// <summary>
    /// total_results from the last gift or saved-item response.
    /// </summary>
    [HideInInspector]
    public int          presentNum;

    /// <summary>
    /// Control id of the last tapped row, or -1 before any tap. It is stored together with
    /// cursorTab so that the highlight is restored only on the same tab.
    /// </summary>
    [HideInInspector]
    public int          cursorId;
    /// <summary>
    /// Warehouse kind that was active when cursorId was stored.
    /// </summary>
    [HideInInspector]
    public WarehouseKind   cursorTab;

    #endregion

    /// <summary>
    /// Cells per page on grid tabs. setItemList stops placing cells after this many.
    /// </summary>
    public const int listMax    = 20;
    /// <summary>
    /// Number of grid columns; for example, 20 cells over 5 columns make 4 rows. Update uses 1
    /// instead for the gift and saved-item lists.
    /// </summary>
    public int       columnCnt   = 5;

    //texture
    public string[]            textureImagePaths;
    /// <summary>
    /// Source images loaded in the same order as textureImagePaths. They are kept only until they
    /// are packed into texMain.
    /// </summary>
    public Texture2D[]         texBase;
    /// <summary>
    /// Atlas holding every image, with rectUVs giving each image's rectangle. OnDestroy and
    /// setActive(false) destroy it.
    /// </summary>
    public Texture2D           texMain;

    //rect
    public Rect[]              rectUVs;

    //material
    [HideInInspector]
    public Material baseMaterial;
    /// <summary>
    /// Text material taken from nullObj's renderer and passed to every later text object.
    /// </summary>
    [HideInInspector]
    public Material baseTextMaterial;

    /// <summary>
    /// One grid entry. For crops, the same itemId appears once per rank with a nonzero count. equip
    /// is set only for avatars, and sense only for objects and avatars.
    /// </summary>
    [HideInInspector]
    public struct ItemInfo
    {
        public int itemId;
        public CropRankEnum rank;
        public int num;
        public bool equip;
        /// <summary>
        /// Value shown after the sense label on object and avatar cells.
        /// </summary>
        public int sense;
    }
    /// <summary>
    /// States for Update. Each Set* state sends a request and moves to a wait state. The wait
    /// states poll ApiRequest.server_request and then move to UpdateMsk, which hides the load mask
    /// and returns to Update. Update is the idle state, which runs inertial scrolling and positions
    /// the scroll bar.
    /// </summary>
    public enum Scene
    {
        SetItem, SetItemWait, SetPresent, SetPresentWait, SetSavedItem, SetSavedItemWait, UpdateMsk, Update
    }

    //******************************************************************************
    //  Instantiate
    //******************************************************************************
    public static myHomeWarehouse Instantiate(myHomeBase parent)
    {
        // Creates a new object under the parent's GUI and attaches this component. Init leaves the
        // object inactive, so nothing is visible until setActive(true) runs.
        GameObject gameObj      = new GameObject("myHomeWarehouse");
        gameObj.transform.parent= parent.GUI.transform;
        gameObj.AddComponent<myHomeWarehouse>();
        gameObj.GetComponent<myHomeWarehouse>().Init(parent);

        return gameObj.GetComponent<myHomeWarehouse>();
    }

    //******************************************************************************
    //  init
    //******************************************************************************
    public void Init(myHomeBase parent)
    {
        // Starts idle; no fetch begins until a handler changes scene.
        scene = Scene.Update;

        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();


        // Turns the two fractions into absolute sizes, as described at scrollBGWidth.
        scrollBGWidth   *= AppFunc.Instance().getGameData().m_screenRect.width;
        scrollBGHeight  *= AppFunc.Instance().getGameData().m_screenRect.height;

        scrollBGs       = new List<GameObject>();
        matScrollBG     = CommonFunc.Instance().createMaterial(1.0f);

        //--------------------
        //  input
        parentBase      = parent;
        // No row is created with id -1, so no cursor is highlighted until OnListTap stores a real
        // index.
        cursorId        = -1;
        presentPageNum  = 0;

        //--------------------
        //  init
        itemInfos       = new List<ItemInfo>();
        // The row lists are created once here and reused afterwards. SetList and setTab pass the
        // old contents to parenrCancelArray before filling them again.
        listTab         = new List<GameObject>();
        listBase        = new List<GameObject>();
        listNum         = new List<GameObject>();
        listEquip       = new List<GameObject>();
        listCursor      = new List<GameObject>();
        listItem        = new List<GameObject>();
        listName        = new List<GameObject>();
        listTime        = new List<GameObject>();
        listText        = new List<GameObject>();
        listItemNum     = new List<GameObject>();
        listSense       = new List<GameObject>();
        listSenseBG     = new List<GameObject>();

        imgObjEffHavList = new List<GameObject>();
        imgObjEffHpList  = new List<GameObject>();

        // The real value is recorded in InitView once the scroll bar exists.
        scrollBarInitPos    = new Vector3();

        // Stays hidden until setActive(true) builds the view.
        this.gameObject.SetActive(false);
    }

    //******************************************************************************
    //  OnDestroy
    //******************************************************************************
    public void OnDestroy()
    {
        // Releases the atlas and both materials, then calls setActive(false), which destroys them
        // again along with the GUI tree and re-enables the short menu.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        setActive(false);
    }

    //******************************************************************************
    //  setActive
    //******************************************************************************
    public void setActive(bool isActive)
    {
        // Hiding destroys everything InitView created, so each later show rebuilds the whole
        // screen from scratch.
        this.gameObject.SetActive(isActive);
        if(!isActive) {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(listParent);
            Destroy(tabParent);
            Destroy(GUI);
            // Both branches call shortMenuActive(true, false), so the short menu is enabled
            // whether the warehouse opens or closes.
            parentBase.shortMenu.shortMenuActive(true, false);
        }else{
            // InitView must run before any list code, because the builders take their positions
            // from objects it creates, such as parentScrollBG, background and pageObj.
            InitView();
            // Lets Unity free the source images that InitView released after packing.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            parentBase.shortMenu.shortMenuActive(true, false);
        }
    }

    //******************************************************************************
    //  InitView
    //******************************************************************************
    public void InitView()
    {
        // Records the warehouse as the current navigation target before the screen is built.
        AppFunc.Instance().getGameData().m_naviKind = NaviKind.Warehouse;

        AppGameData         gData       = AppFunc.Instance().getGameData();
        AppUserData         uData       = AppFunc.Instance().getUserData();

        // Delegate with no handlers, given to every text object.
        GUIDefine.OnMouseDelegate<GUI3DTextBase>    okMouse     = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        // One delegate object serves many controls. The handlers for a group of controls are
        // assigned just before those controls are created and set back to null afterwards, so
        // controls created later are not given them.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3         pos     = new Vector3(0.0f, 0.0f, 0.0f);
        string          str;
        Rect[]          rects;
        int[]           id;
        int             cnt;
        float           x;
        float           y;

        // Builds the hierarchy GUI → List, Tab and parentScrollBG. Destroying GUI later removes
        // the whole screen in one call.
        GUI             = new GameObject("GUI");

        GUI.transform.parent            = this.transform;

        listParent       = new GameObject("List");
        listParent.transform.parent     = GUI.transform;

        tabParent       = new GameObject("Tab");
        tabParent.transform.parent      = GUI.transform;

        parentScrollBG  = new GameObject("parentScrollBG");
        parentScrollBG.transform.parent = GUI.transform;
        

        //*****
        //  texture

        initCreateFlag  = false;

        // Image table. A position in this array is the image id used throughout the file; for
        // example, 22 is the item cell, 26 the list row, and 42 and 43 the effect icons. Two-state
        // controls use consecutive ids, with the normal image first.
        textureImagePaths = new string[]{   
                                            // 倉庫窓背景                   0
                                            "Image/GUI/Window/window_018",      
                                            // 空白                         1
                                            "Image/null",                       
                                            // マイルーム                   2
                                            "Image/GUI/Button/button_097_0",    
                                            "Image/GUI/Button/button_097_1",    
                                            // プレミアムショップ           4
                                            "Image/GUI/Button/button_168_0",    
                                            "Image/GUI/Button/button_168_1",    
                                            // スクロールマーク             6
                                            "Image/GUI/Parts/parts_020",        
                                            "Image/GUI/Parts/parts_021",        
                                            // 前ページ                     8
                                            "Image/GUI/Button/button_141_0",    
                                            // 次ページ                     9
                                            "Image/GUI/Button/button_142_0",    
                                            // 作物倉庫         10
                                            "Image/GUI/Tab/tab_034_0",          
                                            "Image/GUI/Tab/tab_034_1",          
                                            // 家具倉庫         12
                                            "Image/GUI/Tab/tab_036_0",          
                                            "Image/GUI/Tab/tab_036_1",          
                                            // アバター倉庫     14
                                            "Image/GUI/Tab/tab_037_0",          
                                            "Image/GUI/Tab/tab_037_1",          
                                            // アイテム倉庫     16
                                            "Image/GUI/Tab/tab_035_0",          
                                            "Image/GUI/Tab/tab_035_1",          
                                            // プレゼント box   18
                                            "Image/GUI/Tab/tab_038_0",          
                                            "Image/GUI/Tab/tab_038_1",
                                            // 一時ボックス     20
                                            "Image/GUI/Tab/tab_039_0",          
                                            "Image/GUI/Tab/tab_039_1",      
                                            // アイテムリスト                   22
                                            "Image/GUI/Item/item_s",            
                                            // アイテムリスト選択                23
                                            "Image/GUI/Parts/parts_023",        
                                            // まとめて受け取りボタン            24
                                            "Image/GUI/Button/button_256_0",    
                                            "Image/GUI/Button/button_256_1",    
                                            // リストバー                       26
                                            "Image/GUI/Parts/parts_044",        
                                            // スクロールバー                    27
                                            "Image/GUI/Item/scrollMark",        
                                            // 装備中マーク                      28
                                            "Image/GUI/Icon/icon_025",          
                                            // 服を着るボタン                    29
                                            "Image/GUI/Button/button_257_0",    
                                            "Image/GUI/Button/button_257_1",    
                                            // センス背景
                                            "Image/GUI/Icon/icon_021",          //31
                                            "Image/GUI/Icon/icon_023",          //32
                                            // プレゼントマーク
                                            "Image/GUI/Icon/icon_014",          //33
                                            // 倉庫拡張ボタン
                                            "Image/GUI/Button/button_255_0",     //34
                                            "Image/GUI/Button/button_255_1",     //35
                                            // 通常ショップ
                                            "Image/GUI/Button/button_225_0",
                                            "Image/GUI/Button/button_225_1",    //37
                                            // マイファーム
                                            "Image/GUI/Button/button_096_0",
                                            "Image/GUI/Button/button_096_1",    //39
                                            // プレミアム商品
                                            "Image/GUI/Parts/parts_124_0",
                                            "Image/GUI/Parts/parts_124_1",      //41
                                            // 収穫量アップ
                                            "Image/GUI/Button/button_up_001_0",
                                            // プレ花配達
                                            "Image/GUI/Button/button_stat_000_0",
                                            // ゴールドチップ背景
                                            "Image/GUI/Window/wnd_dia_001"  //44
                                        }; 

        texBase     = new Texture2D[textureImagePaths.Length];

        // Loads each path in order, so texBase[k] matches textureImagePaths[k].
        for(int cnt1 = 0; cnt1 < textureImagePaths.Length; cnt1++) {
            texBase[cnt1]   = (Texture2D)Resources.Load(textureImagePaths[cnt1]);
        }

        // PackTextures resizes this empty texture into an atlas of every image, with 1 pixel of
        // padding and at most 4096 pixels on a side. It returns UV rects in input order, so
        // rectUVs[k] belongs to image k.
        texMain     = new Texture2D(0, 0);
        rectUVs     = texMain.PackTextures(texBase, 1, 4096, false);

        // Material using the "Custom/DiffuseZ" shader, textured with the atlas and given an
        // untinted white colour.
        baseMaterial= new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture    = texMain;
        baseMaterial.color          = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Drops the references to the source images so that UnloadUnusedAssets in setActive can
        // release them. From here on only the atlas is used.
        for(int cnt1 = 0; cnt1 < textureImagePaths.Length; cnt1++) {
            texBase[cnt1]           = null;
        }

        // Forces a managed collection right after the source references are dropped.
        System.GC.Collect();

        //--------------------
        //  background
        rects   = new Rect[1];
        // A fresh int[1] holds 0, so the background takes image 0.
        id      = new int[1];
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        // Background placed at z 10 and centred. Its position and scale later serve as the
        // reference for the page label and the capacity text.
        background      = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, 
                                                       GUIDefine.GUIAnchor.MiddleCenter);
        // Layer 2 is Unity's built-in Ignore Raycast layer, so the object does not catch pointer
        // input. Many labels and marks below go on the same layer for that reason.
        background.layer        = 2;
        background.transform.parent = GUI.transform;

        // Later controls take the material the background's renderer actually uses, so they all
        // share one material.
        baseMaterial                = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        //--------------------
        //  space
        nullObj         = GUI3DTextBase.Instantiate(0, string.Empty, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, okMouse);
        nullObj.layer   = 2;
        nullObj.transform.parent = GUI.transform;

        // Later text objects receive the material of this empty text, mirroring what happens with
        // baseMaterial.
        baseTextMaterial            = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;            

        // list map
        mouse.onDown   = OnListDown;
        // The list handlers are attached to the scroll background pieces, so a drag that starts
        // between rows still scrolls the list.
        mouse.onDrag   = OnListDrag;
        mouse.onUp     = OnListUp;

        AppTextureData      tData   = AppFunc.Instance().getTextureData();

        // Builds the scroll area background from the parts_043 path and texture, sized
        // scrollBGWidth × scrollBGHeight, with point filtering, under parentScrollBG.
        CommonFunc.Instance().setOnePlanePopWindow(tData.scrollPath["parts_043"], tData.scrollTexture["parts_043"], scrollBGWidth, scrollBGHeight, 0, scrollBGs, parentScrollBG, 
            gData.m_ScaleGUI, matScrollBG, FilterMode.Point, true, mouse);
 
        parentScrollBG.transform.position  = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.3705f, 0.4359f, background.transform.position.z));
        // Moves the background 10 units along z. Rows later copy its position and then subtract
        // 0.0001 from z, which keeps them apart from it in depth.
        parentScrollBG.transform.Translate(0.0f, 0.0f, 10.0f);

        //--------------------
        //  初期化
        mouse.onDown         = null;
        // Clears the list handlers before the buttons are built.
        mouse.onDrag         = null;
        mouse.onUp           = null;




        //--------------------
        //  マイルーム
        mouse.onDown         = OnBtnDown;
        // Button feedback: pressing shows texture 1, while releasing or leaving restores texture
        // 0. onUpAsButton is changed before each button below to set that button's action.
        mouse.onUp           = OnBtnUp;
        mouse.onExit         = OnBtnExit;
        mouse.onUpAsButton   = OnRoom;

        rects   = new Rect[2];
        // Normal and pressed images of the room button.
        id      = new int[]{ 2, 3 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        myRoomBtn   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        // Anchored at (1, 1) through setGUI3DPosition, then moved left and down by half its own
        // size so the whole button stays inside that corner.
        myRoomBtn.transform.position    = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
        myRoomBtn.transform.Translate(-myRoomBtn.transform.localScale.x / 2.0f, -myRoomBtn.transform.localScale.y / 2.0f, -0.0001f);
        myRoomBtn.transform.parent      = GUI.transform;
        //--------------------
        //  マイファーム
        mouse.onUpAsButton   = OnFarm;
        
        rects   = new Rect[2];
        id      = new int[]{ 38, 39 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        farmBtn  = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);        
        farmBtn.transform.position      = myRoomBtn.transform.position;
        // Places the farm button directly left of the room button with their tops aligned: x =
        // −(roomW/2 + farmW/2) and y = roomH/2 − farmH/2. With a room button of 100×80 and a farm
        // button of 90×60, it moves 95 left and 10 up.
        x       = -myRoomBtn.transform.localScale.x / 2.0f - farmBtn.transform.localScale.x /2.0f;
        y       = myRoomBtn.transform.localScale.y / 2.0f - farmBtn.transform.localScale.y / 2.0f;
        farmBtn.transform.Translate(x, y, 0.0f);
        farmBtn.transform.parent        = GUI.transform;


        //--------------------
        //  プレミアムショップ
        mouse.onUpAsButton   = OnChargeShop;

        rects   = new Rect[2];
        id      = new int[]{ 4, 5 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        chargeShopBtn   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        // Anchored at x 1 and shrunk to 90 %, then shifted left by half its scaled width so its
        // right edge meets the anchor.
        chargeShopBtn.transform.position    = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 0.2093f, background.transform.position.z));
        chargeShopBtn.transform.localScale = new Vector3(chargeShopBtn.transform.localScale.x * 0.9f,
                                                         chargeShopBtn.transform.localScale.y * 0.9f,
                                                         chargeShopBtn.transform.localScale.z);
        chargeShopBtn.transform.Translate(-chargeShopBtn.transform.localScale.x / 2.0f, 0.0f, -0.0001f);
        chargeShopBtn.transform.parent  = GUI.transform;

        //--------------------
        //  通常ショップ
        mouse.onUpAsButton   = OnNoChargeShop;

        rects   = new Rect[2];
        id      = new int[]{ 36, 37 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        noChargeShopBtn   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        // Free shop button at the same centre height as the paid one and the same 90 % scale,
        // shifted left by half of each width so the two edges touch.
        noChargeShopBtn.transform.position    = chargeShopBtn.transform.position;
        noChargeShopBtn.transform.localScale  = new Vector3(noChargeShopBtn.transform.localScale.x * 0.9f,
                                                            noChargeShopBtn.transform.localScale.y * 0.9f,
                                                            noChargeShopBtn.transform.localScale.z);
        x       = -chargeShopBtn.transform.localScale.x / 2.0f - noChargeShopBtn.transform.localScale.x /2.0f;
        y       = 0.0f;
        noChargeShopBtn.transform.Translate(x, y, 0.0f);
        noChargeShopBtn.transform.parent  = GUI.transform;

        //--------------------
        //  倉庫拡張
        mouse.onUpAsButton   = OnWarehouseAddBtn;

        rects   = new Rect[2];
        id      = new int[]{ 34, 35 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        warehouseAddBtn   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        // Extension button above the paid shop button: shifted left by half the shop button's
        // width and up by half of each height, so the two touch vertically.
        warehouseAddBtn.transform.position  = chargeShopBtn.transform.position;
        x                                   = -chargeShopBtn.transform.localScale.x / 2.0f;
        y                                   = chargeShopBtn.transform.localScale.y / 2.0f + warehouseAddBtn.transform.localScale.y / 2.0f;
        warehouseAddBtn.transform.Translate(x, y, 0.0f);
        warehouseAddBtn.transform.parent    = GUI.transform;

        //--------------------
        //  プレゼントまとめて受け取り
        mouse.onUpAsButton   = OnBundle;

        rects   = new Rect[2];
        id      = new int[]{ 24, 25 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        bundleBtn   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        // Bundle button stacked directly on top of the extension button.
        bundleBtn.transform.position    = warehouseAddBtn.transform.position;
        y                               = warehouseAddBtn.transform.localScale.y / 2.0f + bundleBtn.transform.localScale.y / 2.0f;
        bundleBtn.transform.Translate(0.0f, y, 0.0f);
        bundleBtn.transform.parent      = GUI.transform;
        // Starts hidden; the gift and saved-item builders show it.
        bundleBtn.SetActive(false);

        //--------------------
        //  服を着る
        mouse.onUpAsButton   = OnClothes;

        rects   = new Rect[2];
        id      = new int[]{ 29, 30 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        clothesBtn   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        // Shares the bundle button's position. setItemList hides the bundle button whenever it
        // shows this one on the avatar tab, and the gift and saved-item builders hide this one, so
        // the builders show at most one of the two at a time.
        clothesBtn.transform.position   = bundleBtn.transform.position;
        clothesBtn.transform.parent     = GUI.transform;
        clothesBtn.SetActive(false);


        //--------------------
        //  初期化
        mouse.onDown         = null;
        // Clears the button handlers so the marks, bar and labels created next get none.
        mouse.onUp           = null;
        mouse.onExit         = null;
        mouse.onUpAsButton   = null;

        //--------------------
        //  scroll mark
        rects   = new Rect[1];
        id      = new int[]{ 6 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        scrollUpMark    = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);
        scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z); 
        x       = 0.0f;
        // Up mark centred horizontally at the top of the scroll area: half the area height up,
        // minus half the mark's own height.
        y       = scrollBGHeight / 2.0f - scrollUpMark.transform.localScale.y / 2.0f;
        scrollUpMark.transform.Translate(x, y, -0.0001f);
        scrollUpMark.layer  = 2;
        scrollUpMark.transform.parent   = GUI.transform;
        scrollUpMark.SetActive(false);

        //--------------------
        //  scroll mark
        rects   = new Rect[1];
        id      = new int[]{ 7 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        scrollDownMark  = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);
        scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z); 
        x       = 0.0f;
        // Down mark mirrors the up mark at the bottom edge of the scroll area.
        y       = -scrollBGHeight / 2.0f + scrollDownMark.transform.localScale.y / 2.0f;
        scrollDownMark.transform.Translate(x, y, -0.0001f);
        scrollDownMark.layer    = 2;
        scrollDownMark.transform.parent   = GUI.transform;
        scrollDownMark.SetActive(false);

        //--------------------
        //  list bar
        rects   = new Rect[1];
        id      = new int[]{ 27 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        scrollBarList   = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        scrollBarList.transform.position    = new Vector3(parentScrollBG.transform.position.x, parentScrollBG.transform.position.y, background.transform.position.z);
        // The scroll bar starts at the top-right corner of the scroll area. Update later changes
        // only its y, measured from scrollBarInitPos.
        scrollBarList.transform.Translate(scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, -0.0001f);
        scrollBarList.transform.parent      = GUI.transform;
        scrollBarList.layer                 = 2;
        scrollBarList.SetActive(false);
        scrollBarInitPos                    = scrollBarList.transform.position;

        //--------------------
        //  page
        str                 = string.Empty;
        pageObj             = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 58, Color.black, okMouse, baseTextMaterial);

        pageObj.transform.position  = background.transform.position;
        // Positioned from the background's bottom-left corner at 57.05 % of its width and 83.43 %
        // of its height. The capacity label uses the same height fraction, so both sit on one
        // line.
        pageObj.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, 0.0f);
        x                           = background.transform.localScale.x * 0.5705f;
        y                           = background.transform.localScale.y * 0.8343f;
        pageObj.transform.Translate(x, y, -0.0001f);

        pageObj.layer           = 2;
        pageObj.transform.parent= GUI.transform;

        //--------------------
        //  prevBtn
        mouse.onUpAsButton      = OnPage;

        // OnPage serves both page buttons, which are told apart by their control ids, 0 and 1.
        rects   = new Rect[1];
        id      = new int[]{ 8 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        prevBtn = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        prevBtn.transform.position      = pageObj.transform.position;
        // The previous button sits left of the page label by 15 % of the scroll width; the next
        // button mirrors it on the right.
        x       = -scrollBGWidth * 0.15f;
        y       = 0.0f;
        prevBtn.transform.Translate(x, y, 0.0f);
        prevBtn.transform.parent        = GUI.transform;
        prevBtn.SetActive(false);

        //--------------------
        //  nextBtn
        rects   = new Rect[1];
        id      = new int[]{ 9 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        // Control id 1 marks this as the next button for OnPage.
        nextBtn  = GUI3DTextureBase.Instantiate(1, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        nextBtn.transform.position      = pageObj.transform.position;
        x       = scrollBGWidth * 0.15f;
        y       = 0.0f;
        nextBtn.transform.Translate(x, y, 0.0f);

        nextBtn.transform.parent        = GUI.transform;
        nextBtn.SetActive(false);

        //--------------------
        //  初期化
        mouse.onUpAsButton   = null;

        //--------------------
        //  capacity
        str     = "倉庫容量 2/10";

        // Left-aligned label at 3.52 % of the background width from its left edge. SetList
        // replaces its placeholder text.
        capacity         = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 44, Color.black, okMouse, baseTextMaterial);

        capacity.transform.position     = background.transform.position;
        capacity.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, 0.0f);
        x       = background.transform.localScale.x * 0.0352f;
        y       = background.transform.localScale.y * 0.8343f;
        capacity.transform.Translate(x, y, -0.0001f);

        capacity.layer          = 2;
        capacity.transform.parent    = GUI.transform;

        //--------------------
        //  ゴールドチップ背景
        rects   = new Rect[1];
        id      = new int[]{ 44 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        goldChipBG  = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        goldChipBG.transform.position    = bundleBtn.transform.position;
        // Gold chip backing stacked on top of the bundle button. Its renderer stays off until
        // SetList turns it on for the gift tab.
        y       = bundleBtn.transform.localScale.y / 2.0f + goldChipBG.transform.localScale.y / 2.0f;
        goldChipBG.transform.Translate(0.0f, y, -0.0001f);
        goldChipBG.transform.parent      = GUI.transform;
        goldChipBG.renderer.enabled      = false;

        //--------------------
        //  ゴールドチップ数
        cnt     = 58;
        str     = string.Empty;
        // Right-aligned count text at font size 58, drawn over the backing.
        goldChipText    = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleRight, TextAlignment.Right, cnt, Color.black, okMouse, baseTextMaterial);

        goldChipText.transform.position    = goldChipBG.transform.position;
        // Moves the right-aligned text to just inside the backing's right edge, inset by 5 % of
        // its width.
        x       = goldChipBG.transform.localScale.x / 2.0f - goldChipBG.transform.localScale.x * 0.05f;
        goldChipText.transform.Translate(x, 0.0f, -0.0001f);

        goldChipText.layer          = 2;
        goldChipText.transform.parent   = GUI.transform;
        goldChipText.renderer.enabled   = false; 

        //--------------------
        //  プレミアム商品
        rects   = new Rect[2];
        id      = new int[]{ 40, 41 };
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
        // Two-image banner above the gold chip backing, scaled to 85 %. SetList shows image 0 on
        // the gift tab and image 1 on the saved-item tab, and hides the banner on the other tabs.
        explainPresent  = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        explainPresent.transform.position   = goldChipBG.transform.position;
        explainPresent.transform.localScale = new Vector3(explainPresent.transform.localScale.x * 0.85f, 
                                                          explainPresent.transform.localScale.y * 0.85f, 
                                                          explainPresent.transform.localScale.z);
        x       = 0.0f;
        y       = goldChipBG.transform.localScale.y / 2.0f + explainPresent.transform.localScale.y / 2.0f;
        explainPresent.transform.Translate(x, y, 0.0f);
        explainPresent.transform.parent = GUI.transform;
        explainPresent.SetActive(false);

        //--------------------
        //  explain

        str     = string.Empty;
        // Centred message for empty lists. The list builders fill it in.
        explainListText = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black, okMouse, baseTextMaterial);

        explainListText.transform.position    = parentScrollBG.transform.position;
        explainListText.transform.Translate(0.0f, 0.0f, -0.0001f);

        explainListText.layer           = 2;
        explainListText.transform.parent= GUI.transform;

        // The tabs are built last because tabCreate takes its positions from background.
        setTab();
    }

    //--------------------
    //  タブ作成
    public void setTab()
    {
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse    = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();

        float               x;
        float               y;
        Vector3             pos     = new Vector3(0.0f, 0.0f, 0.0f);
        Rect[]              rects;
        int[]               imgId;

        // Shows the loading indicator while the tabs are rebuilt and hides it at the end of the
        // method.
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        // Releases the previous tabs before new ones are added to listTab.
        CommonFunc.Instance().parenrCancelArray(listTab);

        // Creates six tabs in slot order. Each image id starts a normal/alternate pair (10 and 11,
        // 12 and 13, and so on up to 20 and 21), and the warehouse kind becomes the control id
        // that OnTab reads.
        tabCreate(0, 10, WarehouseKind.Crop);
        tabCreate(1, 12, WarehouseKind.Object);
        tabCreate(2, 14, WarehouseKind.Avatar);
        tabCreate(3, 16, WarehouseKind.Item);
        tabCreate(4, 18, WarehouseKind.Gift);
        tabCreate(5, 20, WarehouseKind.Valuable);

        // Slot 4 is the gift tab created above; the badge is attached to it.
        int             id      = 4;

        rects   = new Rect[1];
        imgId   = new int[]{33};
        rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgId);
        presentIcon = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[imgId[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);
        presentIcon.transform.position = listTab[id].transform.position;
        // The badge starts at the gift tab's top-left corner, is scaled to 75 %, and is then moved
        // half its new size right and down so that it sits inside that corner.
        presentIcon.transform.Translate(-listTab[id].transform.localScale.x/2.0f, listTab[id].transform.localScale.y/2.0f, -0.0001f);
        presentIcon.transform.localScale    = new Vector3(presentIcon.transform.localScale.x * 0.75f, presentIcon.transform.localScale.y * 0.75f, 
            presentIcon.transform.localScale.z);
        x                   = presentIcon.transform.localScale.x * 0.5f;
        y                   = -presentIcon.transform.localScale.y * 0.5f;
        presentIcon.transform.Translate(x, y, 0.0f);
        presentIcon.transform.parent = GUI.transform;
        presentIcon.layer   = 2;
        // Hidden when presentNum is 0 or negative.
        if(uData.m_user.presentNum <= 0) {
            presentIcon.SetActive(false);
        }else{
            presentIcon.SetActive(true);
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

    //--------------------
    //  タブ作成
    public void tabCreate(int id, int imgIdx, WarehouseKind kind)
    {
        AppGameData     gData   = AppFunc.Instance().getGameData();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse    = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        float           x;
        float           y;
        Vector3         pos     = new Vector3(0.0f, 0.0f, 0.0f);

        // Every tab shares OnTab and is identified by its control id.
        mouse.onUpAsButton              = OnTab;

        Rect[]          rects   = new Rect[2];
        // Image pair imgIdx and imgIdx + 1; for example, 10 and 11 for the crop tab.
        int[]           imgIds  = new int[]{ imgIdx, imgIdx + 1 };

        rects                           = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imgIds);
        // Using the kind cast to int as the control id is what lets OnTab recover the tab's
        // warehouse kind.
        GameObject  gObj                = GUI3DTextureBase.Instantiate((int)kind, pos, rects, textureImagePaths[imgIds[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

        gObj.transform.position         = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0316f, 0.8875f, background.transform.position.z));
        // All tabs start from the same anchor, and x = w/2 + w·id lines them up left to right
        // without gaps. With a tab width of 100, slot 2 lands 250 to the right of the anchor.
        x                               = gObj.transform.localScale.x / 2.0f + gObj.transform.localScale.x * id;
        y                               = gObj.transform.localScale.y / 2.0f;
        gObj.transform.Translate(x, y, -0.0001f);

        gObj.transform.parent           = tabParent.transform;
       
        //--------------------
        //  id == warehouseKind

        if(gData.m_warehouseKind == kind){
            gObj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
        }else{
            gObj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
        }

        // Tabs are added in slot order, so listTab[4] is the gift tab that setTab decorates.
        listTab.Add(gObj);
    }

    //--------------------
    //  アイテム
    public void setItem()
    {
        AppGameData     gData   = AppFunc.Instance().getGameData();
        AppUserData     uData   = AppFunc.Instance().getUserData();

        // The gift and saved-item tabs match none of the branches below, so itemInfos stays empty
        // for them; their rows come from server lists instead.
        itemInfos.Clear();

        //--------------------
        //  作物
        if(gData.m_warehouseKind == WarehouseKind.Crop) {
            //--------------------
            //  種、実については個別にだす

            foreach(UserHaveCrop item in uData.m_haveCrop) {
                // Crops are split by rank, giving one entry per nonzero count in the order Seed,
                // B, A, S. A crop with 3 seeds and 2 rank A gives two entries.
                ItemInfo        info;
                info         = new ItemInfo();
                info.itemId  = item.cropId;

                // ItemInfo is a struct, so Add stores a copy. Changing info for the next rank does
                // not alter entries already in the list.
                if(item.seedNum > 0) {
                    info.num    = item.seedNum;
                    info.rank   = CropRankEnum.Seed;
                    itemInfos.Add(info);
                }
                if(item.rankBNum > 0) {
                    info.num    = item.rankBNum;
                    info.rank   = CropRankEnum.B;
                    itemInfos.Add(info);
                }
                if(item.rankANum > 0) {
                    info.num    = item.rankANum;
                    info.rank   = CropRankEnum.A;
                    itemInfos.Add(info);
                }
                if(item.rankSNum > 0) {
                    info.num    = item.rankSNum;
                    info.rank   = CropRankEnum.S;
                    itemInfos.Add(info);
                }
            }
        }
        //--------------------
        //  オブジェクト
        else if(gData.m_warehouseKind == WarehouseKind.Object) {
            foreach(UserHaveObject item in uData.m_haveObject) {
                // Objects with a count of zero or less are left out.
                if(item.num <= 0) {
                    continue;
                }

                ItemInfo        info;
                info         = new ItemInfo();
                info.itemId  = item.objectId;
                info.num     = item.num;
                // The object's sense value comes from its master data field addAtr.
                info.sense   = gData.getObjectData(item.objectId).addAtr;
                itemInfos.Add(info);
            }
        }
        //--------------------
        //  アバター
        else if(gData.m_warehouseKind == WarehouseKind.Avatar) {
            foreach(UserHaveAvatar item in uData.m_haveAvatar) {
                if(item.num <= 0) {
                    continue;
                }
                ItemInfo        info;
                info         = new ItemInfo();
                info.itemId  = item.avatarId;
                info.num     = item.num;
                // The avatar's sense value comes from its master data field atr.
                info.sense   = gData.getAvatarData(item.avatarId).atr;
                // An avatar counts as equipped when its id appears in the worn item list; the loop
                // stops at the first match.
                foreach(int cnt in uData.m_wearAvatar.itemIds) {
                    if(cnt != item.avatarId) {
                        continue;
                    }
                    info.equip   = true;
                    break;
                }
                itemInfos.Add(info);
            }
        }
        //--------------------
        //  アイテム
        else if(gData.m_warehouseKind == WarehouseKind.Item) {
            foreach(UserItem item in uData.m_item) {
                // The master data is fetched before the count check; its id is what
                // checkAppItemInterval tests.
                AppItem     itemData    = gData.getItemData(item.itemId);
                if(item.num <= 0) {
                    continue;
                }

                // Items for which checkAppItemInterval returns false are left out.
                if(!gData.checkAppItemInterval(itemData.id)) {
                    continue;
                }

                ItemInfo        info;
                info         = new ItemInfo();
                info.itemId  = item.itemId;
                info.num     = item.num;
                itemInfos.Add(info);
            }
        }
    }

    //--------------------
    //  アイテム
    public void SetList()
    {
        // Rebuilds the list for gData.m_warehouseKind. It clears the old rows, updates the header
        // labels, runs the builder for the current kind, then sets the drag limits, scroll marks
        // and scroll bar from the new rows.
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        //--------------------
        //  作成
        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase>    okMouse     = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3             pos     = new Vector3(0.0f, 0.0f, 0.0f);
        string              str     = string.Empty;
        float               x, y;
        Rect[]              rects;
        int[]               id;

        GameObject              obj;
        int                     j           = 0;

        // Stops coasting so that momentum from the old rows does not act on the new ones.
        impact      = 0.0f;

        // The old row objects are released before new ones are added to the same lists.
        CommonFunc.Instance().parenrCancelArray(listBase);
        CommonFunc.Instance().parenrCancelArray(listNum);
        CommonFunc.Instance().parenrCancelArray(listEquip);
        CommonFunc.Instance().parenrCancelArray(listCursor);
        CommonFunc.Instance().parenrCancelArray(listItem);
        CommonFunc.Instance().parenrCancelArray(listName);
        CommonFunc.Instance().parenrCancelArray(listItemNum);
        CommonFunc.Instance().parenrCancelArray(listTime);
        CommonFunc.Instance().parenrCancelArray(listText);
        CommonFunc.Instance().parenrCancelArray(listSense);
        CommonFunc.Instance().parenrCancelArray(listSenseBG);

        CommonFunc.Instance().parenrCancelArray(imgObjEffHavList);
        CommonFunc.Instance().parenrCancelArray(imgObjEffHpList);

        // The new rows start unscrolled.
        listParent.transform.position       = new Vector3(0.0f, 0.0f, 0.0f);
        listParent.transform.localPosition  = new Vector3(0.0f, 0.0f, 0.0f);

        pos         = new Vector3 (0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);

        // Gold chip count; it becomes visible below only on the gift tab.
        goldChipText.GetComponent<GUI3DTextBase>().ChangeText(uData.m_user.goldChip.ToString() + "個");

        // Turned off by default and turned back on for the gift tab.
        goldChipBG.renderer.enabled   = false;
        goldChipText.renderer.enabled = false;
        if(gData.m_warehouseKind == WarehouseKind.Gift) {
            goldChipBG.renderer.enabled   = true;
            goldChipText.renderer.enabled = true;
        }

        // For the four grid kinds the capacity text is a prefix, the held count, "/" and the cap;
        // for example, 12 crops with cropCap 50 end in "12/50". Gifts and saved items show no
        // capacity.
        switch(gData.m_warehouseKind) {
            case WarehouseKind.Crop:
                str     = "作物倉庫容量 " + uData.getHaveCropNum() + "/" + uData.m_user.cropCap;
                break;
            case WarehouseKind.Object:
                str     = "オブジェ倉庫容量 " + uData.getHaveObjectNum() + "/" + uData.m_user.objectCap;
                break;
            case WarehouseKind.Avatar:
                str     = "アバターアイテム倉庫容量 " + uData.getHaveAvatarNum() + "/" + uData.m_user.avatarCap;
                break;
            case WarehouseKind.Item:
                str     = "アイテム倉庫容量 " + uData.getHaveItemNum() + "/" + uData.m_user.itemCap;
                break;
            case WarehouseKind.Gift:
                str     = string.Empty;
                break;
            case WarehouseKind.Valuable:
                str     = string.Empty;
                break;
        }
        capacity.GetComponent<GUI3DTextBase>().ChangeText(str);

        // Activated first so that the gift and saved-item branches can change its image; every
        // other kind deactivates it again.
        explainPresent.SetActive(true);
        if(gData.m_warehouseKind == WarehouseKind.Gift) {
            explainPresent.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
        }else if(gData.m_warehouseKind == WarehouseKind.Valuable) {
            explainPresent.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
        }else{
            explainPresent.SetActive(false);
        }

        // Gift and saved-item tabs list server data; the grid tabs go through setItemList, which
        // calls setItem.
        if(gData.m_warehouseKind == WarehouseKind.Gift) {
            setPresentList();
        }else if(gData.m_warehouseKind == WarehouseKind.Valuable) {
               setSavedItemList();
        }else{
            setItemList();
        }

        // The limits are the top and bottom edges of the scroll area; with a centre y of 0 and a
        // height of 600 they are 300 and −300.
        dragLmtTop      = parentScrollBG.transform.position.y + scrollBGHeight / 2.0f;
        dragLmtBottom   = parentScrollBG.transform.position.y - scrollBGHeight /2.0f;

        // The list starts at its top, so there is nothing above to indicate.
        scrollUpMark.SetActive(false);

        // The down mark is hidden when the last row's bottom edge, raised by 30 % of a row height,
        // is still at or above the bottom limit. With a limit of −300 and a last row centred at
        // −280 with height 60: −310 + 18 = −292, which is ≥ −300, so the mark is hidden.
        if(listBase.Count > 0) {
            if( dragLmtBottom <= 
                listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + (listBase[listBase.Count-1].transform.localScale.y * 0.3f)) {
                scrollDownMark.SetActive(false);
            }else{
                scrollDownMark.SetActive(true);
            }
        }else{
            scrollDownMark.SetActive(false);
        }

        // The scroll bar appears only when the last row's bottom edge is strictly below the bottom
        // limit, with no 30 % tolerance.
        scrollBarList.SetActive(false);
        if(listBase.Count > 0) {
            if(dragLmtBottom > listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f) {
                scrollBarList.SetActive(true);
            }
        }

        // Frees the textures of the released rows.
        Resources.UnloadUnusedAssets();

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        // Hides the load mask once the new rows are in place.
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //--------------------
    //  アイテム
    public void setItemList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        //--------------------
        //  作成
        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase>    okMouse     = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3             pos     = new Vector3(0.0f, 0.0f, 0.0f);
        string              str;
        float               x, y;
        Rect[]              rects;
        int[]               id;
        GameObject          obj;
        int                 j           = 0;

        //--------------------
        //  bundle btn

        bundleBtn.SetActive(false);


        // Hidden on every grid tab except the avatar tab, where it opens the clothes screen.
        clothesBtn.SetActive(false);
        if(gData.m_warehouseKind == WarehouseKind.Avatar) {
            clothesBtn.SetActive(true);            
        }


        //--------------------
        //  アイテム情報設定

        setItem();


        //--------------------
        //  最大ページ数
        presentMaxPage  = Mathf.CeilToInt((float)itemInfos.Count / (float)listMax);
        //--------------------
        //  page

        string          pageStr;
        // The label shows the page number counted from 1; with no entries it reads "0/0".
        pageStr         = (presentPageNum + 1).ToString();

        if(itemInfos.Count <= 0) {
            pageStr     = "0";
        }


        pageStr         = pageStr+ "/" + presentMaxPage.ToString();

        pageObj.GetComponent<GUI3DTextBase>().ChangeText(pageStr);

        //--------------------
        //  前後ページのボタン表示切り替え
        if(presentMaxPage > 1) {
            // The previous button shows when there is more than one page and the current page is
            // not the first.
            if(presentPageNum <= 0) {
                prevBtn.SetActive(false);
            }else{
                prevBtn.SetActive(true);
            }
        }else{
            prevBtn.SetActive(false);
        }

        // The next button shows while pages remain after the current one. With 3 pages and page
        // index 2, 3 − 3 = 0, so it is hidden.
        if(presentMaxPage > 1) {
            if(presentMaxPage - (presentPageNum + 1) <= 0) {
                nextBtn.SetActive(false);
            }else{
                nextBtn.SetActive(true);
            }
        }else{
            nextBtn.SetActive(false);
        }

        // The page label is hidden when there are no pages.
        if(presentMaxPage <= 0) {
            pageObj.SetActive(false);
        }else{
            pageObj.SetActive(true);
        }

        CommonFunc.Instance().debugLog(itemInfos.Count);

        //--------------------
        //  アイテムリスト作成

        float           pos_x, pos_y, scale;

        // i walks itemInfos from the first entry of the current page, while j counts the cells
        // placed on this page. Page 1 covers indexes 20 to 39.
        for(int i = presentPageNum * listMax; i < itemInfos.Count; ++i) {

            //--------------------
            //  base
            mouse.onDown         = OnListDown;
            mouse.onDrag         = OnListDrag;
            mouse.onUp           = OnListUp;
            mouse.onUpAsButton   = OnListTap;

            rects   = new Rect[1];
            id      = new int[]{ 22 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            // The control id is the itemInfos index i rather than the slot j; OnListTap and the
            // cursor matching both rely on this.
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position          = parentScrollBG.transform.position;
            // Scales the cell so its width is a fifth of the scroll width, keeping its aspect
            // ratio.
            scale   = (scrollBGWidth * 0.2f) / obj.transform.localScale.x;
            obj.transform.localScale        = new Vector3(obj.transform.localScale.x * scale, obj.transform.localScale.y * scale, 1.0f);
            // The first translation puts the cell's centre at the top-left cell of the scroll
            // area.
            pos_x   = -scrollBGWidth / 2.0f + obj.transform.localScale.x / 2.0f;
            pos_y   = scrollBGHeight / 2.0f - obj.transform.localScale.y / 2.0f;
            obj.transform.Translate(pos_x, pos_y, 0.0f);
            // Steps through the grid by column j % 5 and row j / 5; cell 7 lands in column 2 of
            // row 1.
            x       = obj.transform.localScale.x * (j % columnCnt);
            y       = -obj.transform.localScale.y * (j / columnCnt);
            obj.transform.Translate(x, y, -0.0001f);

            obj.transform.parent            = listParent.transform;
            // Picks the image by kind; crops also pass the rank.
            switch(gData.m_warehouseKind) {
                case WarehouseKind.Crop:
                    obj.GetComponent<GUI3DTextureBase>().setDlCropTexture(itemInfos[i].itemId, TextureSizeKind.S, itemInfos[i].rank);
                    break;
                case WarehouseKind.Object:
                    obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, itemInfos[i].itemId, TextureSizeKind.S, 0);
                    break;
                case WarehouseKind.Avatar:
                    obj.GetComponent<GUI3DTextureBase>().setDlAvatarTexture(itemInfos[i].itemId, TextureSizeKind.S, 0);
                    break;
                case WarehouseKind.Item:
                    obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Item, itemInfos[i].itemId, TextureSizeKind.S, 0);
                    break;
            }
            // listBase[j] is the cell that the labels and marks below are placed on.
            listBase.Add(obj);

            //--------------------
            //  初期化
            mouse.onDown         = null;
            // Clears the cell handlers so that the labels and marks added to this cell get none.
            mouse.onDrag         = null;
            mouse.onUp           = null;
            mouse.onUpAsButton   = null;            

            //--------------------
            //  アイテム数
            int     max     = 99;
            int     num     = itemInfos[i].num;
            if(num > max) {
                num = max;
            }

            str     = num.ToString();
            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleRight, TextAlignment.Right, 38, Color.black, okMouse, baseTextMaterial);
            // Places the count from the cell's bottom-left corner at 88.91 % of its width and
            // 15.81 % of its height.
            obj.transform.position = listBase[j].transform.position;
            obj.transform.Translate(-listBase[j].transform.localScale.x / 2.0f, -listBase[j].transform.localScale.y / 2.0f, 0.0f);
            x       = listBase[j].transform.localScale.x * 0.8891f;
            y       = listBase[j].transform.localScale.y * 0.1581f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            listNum.Add(obj);

            //--------------------
            //  センス背景
            rects   = new Rect[2];
            // Sense badge with two images, placed near the top-left of the cell.
            id      = new int[]{ 31, 32 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            obj     = GUI3DTextureBase.Instantiate(0, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position  = listBase[j].transform.position;
            obj.transform.Translate(-listBase[j].transform.localScale.x / 2.0f, -listBase[j].transform.localScale.y / 2.0f, -0.0001f);
            x       = obj.transform.localScale.x * 0.5f;
            y       = listBase[j].transform.localScale.y * 0.9f;
            obj.transform.Translate(x, y, 0.0f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;

            // Chooses image 0 for avatars and 1 for objects, and deactivates the badge for other
            // kinds. The SetActive(false) after this choice runs in every case, so the badge is
            // created hidden.
            if(gData.m_warehouseKind == WarehouseKind.Avatar){
                obj.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            }else if(gData.m_warehouseKind == WarehouseKind.Object){
                obj.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
            }else{
                obj.SetActive(false);
            }

            obj.SetActive(false);

            listSenseBG.Add(obj);


            //--------------------
            //  ときめきポイント
            int     atr     = itemInfos[i].sense;
            if(gData.m_warehouseKind == WarehouseKind.Avatar || gData.m_warehouseKind == WarehouseKind.Object) {
                str     = "センス+" + atr;
            }else{
                str     = string.Empty;
            }
            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 30, Color.black, okMouse, baseTextMaterial);
            // Centred on the badge and created inactive, like the badge.
            obj.transform.position  = listSenseBG[j].transform.position;

            obj.transform.Translate(0.0f, 0.0f, -0.0001f);
            obj.layer           = 2;
            obj.transform.parent= listParent.transform;
            obj.SetActive(false);
            listSense.Add(obj);

            //--------------------
            //  装備中マーク
            rects   = new Rect[1];
            id      = new int[]{ 28 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            // Equipped mark in the cell's bottom-left corner, carrying control id i.
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position  = listBase[j].transform.position;
            obj.transform.Translate(-listBase[j].transform.localScale.x / 2.0f, -listBase[j].transform.localScale.y / 2.0f, 0.0f);
            x                       = obj.transform.localScale.x * 0.5f;
            y                       = obj.transform.localScale.y * 0.5f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer               = 2;
            obj.transform.parent    = listParent.transform;

            //--------------------
            //  装備されているかどうか
            if(!itemInfos[i].equip) {
                obj.SetActive(false);
            }
            listEquip.Add(obj);

            //--------------------
            //  カーソル      up
            rects   = new Rect[1];
            id      = new int[]{ 23 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            // Cursor carrying control id i, so that OnListTap's loop can match it against
            // cursorId.
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position  = listBase[j].transform.position;
            // Scaled to match the cell's width.
            scale                   = listBase[j].transform.localScale.x / obj.transform.localScale.x;
            obj.transform.localScale    = new Vector3(obj.transform.localScale.x * scale, obj.transform.localScale.y * scale, 1.0f);
            obj.transform.Translate(0.0f, 0.0f, -0.0001f);

            obj.layer               = 2;
            obj.transform.parent    = listParent.transform;
            obj.SetActive(false);
            // Shown only when this same index was the last one tapped while the current tab was
            // active.
            if(cursorTab == gData.m_warehouseKind && cursorId == i) {
                obj.SetActive(true);
            }

            listCursor.Add(obj);

            //--------------------
            //  プレミアム作物確認
            bool    eventHarvestActive  = false;
            if(gData.m_warehouseKind == WarehouseKind.Crop) {
                if(gData.getEventActive(EventKind.RankHarvest)) {
                    int     ehId    = gData.getEventInfo(EventKind.RankHarvest).id;
                    if(ehId != -1) {
                        eventHarvestActive      = gData.getEventCropInfoActive(ehId, itemInfos[i].itemId);
                    }
                }
            }
            CommonFunc.Instance().debugLog(eventHarvestActive);

            // Effect icons use the Crop kind unless the object tab is active. The two
            // setObjectEffectImageIcon calls below pass the entry's id, the latest created object,
            // the cell, and image 42 or 43 with z offsets −0.0001 and −0.0002, so the two icons
            // sit at different depths.
            ItemKind    objectEffKind   = ItemKind.Crop;
            if(gData.m_warehouseKind == WarehouseKind.Object) {
                objectEffKind   = ItemKind.Object;
            }
            //--------------------
            //  収穫量アップ

            CommonFunc.Instance().setObjectEffectImageIcon(itemInfos[i].itemId, EventKind.ObjectHarvest, objectEffKind, obj, listBase[j], imgObjEffHavList, 42, -0.0001f,
                                                           rectUVs, textureImagePaths, baseMaterial, mouse, listParent);

            //--------------------
            //  プレ花配達

            CommonFunc.Instance().setObjectEffectImageIcon(itemInfos[i].itemId, EventKind.ObjectFAH, objectEffKind, obj, listBase[j], imgObjEffHpList, 43, -0.0002f,
                                                           rectUVs, textureImagePaths, baseMaterial, mouse, listParent);
            // Stops after listMax cells, which ends the page.
            j++;
            if(j >= listMax) {
                break;
            }
        }

        //--------------------
        //  説明文
        str     = string.Empty;
        // Each grid kind has its own empty-list message; the message is cleared when the page has
        // cells.
        if(listBase.Count <= 0) {
            string          listStr     = string.Empty;
            switch(gData.m_warehouseKind) {
                case WarehouseKind.Crop:
                    str     = "ここには所持している作物のタネか\n作物の実が並びます。\n現在はどちらも所持していません。";
                    break;
                case WarehouseKind.Object:
                    str     = "オブジェは所持していません。";
                    break;
                case WarehouseKind.Avatar:
                    str     = "アバターアイテムは所持していません。";
                    break;
                case WarehouseKind.Item:
                    str     = "ここには所持しているお茶、肥料などの\n便利なアイテムが並びます。\n現在所持している便利なアイテムはありません。";
                    break;
            }
        }
        explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);

        // Computes cell height × number of rows − view height. For example, 20 cells of height 200
        // in 5 columns make 4 rows, so 800 − 600 = 200 with a view height of 600. Content shorter
        // than the view clamps to 0.
        scrollBtmTrans          = 0.0f;
        if(listBase.Count > 0) {
            scrollBtmTrans          = listBase[0].transform.localScale.y * Mathf.CeilToInt((float)listBase.Count / (float)columnCnt) - scrollBGHeight;
            if(scrollBtmTrans < 0.0f) {
                scrollBtmTrans  = 0.0f;
            }
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //--------------------
    //  プレゼント
    public void setPresentList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        //--------------------
        //  作成
        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase>    okMouse     = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3             pos     = new Vector3(0.0f, 0.0f, 0.0f);
        string              str;
        float               x, y;
        Rect[]              rects;
        int[]               id;
        GameObject          obj;
        int                 j           = 0;

        CommonFunc.Instance().debugLog(presentNum);
        CommonFunc.Instance().debugLog(uData.m_user.presentNum);

        //--------------------
        //  プレゼントマーク
        if(uData.m_gift.Count <= 0) {
            // The badge follows the number of gifts actually received.
            presentIcon.SetActive(false);
        }else{
            presentIcon.SetActive(true);
        }

        //--------------------
        //  bundle btn

        bundleBtn.SetActive(true);

        // presentMaxPage comes from getRequestPresentList, which runs before SetList. When there
        // are no pages, the bundle button is hidden.
        if(presentMaxPage <= 0) {
            bundleBtn.SetActive(false);
        }

        clothesBtn.SetActive(false);

        //--------------------
        //  前後ページのボタン表示切り替え
        if(presentMaxPage > 1) {
            // Page buttons follow the same rules as in setItemList.
            if(presentPageNum <= 0) {
                prevBtn.SetActive(false);
            }else{
                prevBtn.SetActive(true);
            }
        }else{
            prevBtn.SetActive(false);
        }

        if(presentMaxPage > 1) {
            if(presentMaxPage - (presentPageNum + 1) <= 0) {
                nextBtn.SetActive(false);
            }else{
                nextBtn.SetActive(true);
            }
        }else{
            nextBtn.SetActive(false);
        }

        //--------------------
        //  page
        str         = (presentPageNum + 1).ToString();
        // The label shows the server page plus one over total_pages; it is hidden below when there
        // are no pages.
        str         = str+ "/" + presentMaxPage.ToString();
        pageObj.GetComponent<GUI3DTextBase>().ChangeText(str);

        if(presentMaxPage <= 0) {
            pageObj.SetActive(false);
        }else{
            pageObj.SetActive(true);
        }

        //--------------------
        //  プレゼント通知
        gData.m_popupData.presentTime      = CommonFunc.Instance().changeDateTime(System.DateTime.Now);

        // Stores the current time as presentTime and writes the whole m_popupData object as UTF-8
        // XML to popupData under persistentDataPath, replacing any earlier file. StreamWriter and
        // XmlSerializer throw if the write or serialization fails.
        string                  saveBasePath    = Application.persistentDataPath;

        XmlSerializer           serializer      = new XmlSerializer(typeof(PopUpData));
        System.IO.StreamWriter  sw              = new System.IO.StreamWriter(saveBasePath + "/popupData", false, System.Text.Encoding.UTF8);
        serializer.Serialize(sw, gData.m_popupData);
        sw.Close(); 

        // With no gifts, the user's present count is reset to 0.
        if(uData.m_gift.Count <= 0) {
            uData.m_user.setPresentNum(0);
        }

        //--------------------
        //  アイテムリスト作成
        CommonFunc.Instance().debugLog(uData.m_gift.Count);

        float           pos_x, pos_y, scale;

        // Creates one row per entry in m_gift. Which page that is was set by the "p" parameter in
        // getServerPresent.
        for(int i = 0; i < uData.m_gift.Count; ++i) {
            UserGift    itemInfo    = uData.m_gift[i];

            //--------------------
            //  base
            mouse.onDown         = OnListDown;
            mouse.onDrag         = OnListDrag;
            mouse.onUp           = OnListUp;
            mouse.onUpAsButton   = OnListTap;

            rects   = new Rect[1];
            id      = new int[]{ 26 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            // Row bar carrying control id i; OnListTap reads m_gift[i] with that id.
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position          = parentScrollBG.transform.position;
            pos_x   = 0.0f;
            pos_y   = scrollBGHeight / 2.0f - obj.transform.localScale.y / 2.0f;
            obj.transform.Translate(pos_x, pos_y, 0.0f);
            x       = 0.0f;
            // Rows stack down from the top of the scroll area one row height apart, so row i moves
            // −h·i.
            y       = -obj.transform.localScale.y * i;
            obj.transform.Translate(x, y, -0.0001f);

            obj.transform.parent            = listParent.transform;

            listBase.Add(obj);

            //--------------------
            //  初期化
            mouse.onDown         = null;
            mouse.onDrag         = null;
            mouse.onUp           = null;
            mouse.onUpAsButton   = null;            

            //--------------------
            //  アイテム
            rects   = new Rect[1];
            id      = new int[]{ 22 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            // Item icon at the row's left edge, carrying the same control id.
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position          = listBase[i].transform.position;
            pos_x   = -scrollBGWidth / 2.0f + obj.transform.localScale.x / 2.0f;
            pos_y   = 0.0f;
            obj.transform.Translate(pos_x, pos_y, -0.0001f);

            // Scaled after it is placed, so that its width equals 90 % of the row height.
            scale   = listBase[i].transform.localScale.y * 0.9f / obj.transform.localScale.x;
            obj.transform.localScale        = new Vector3(obj.transform.localScale.x * scale, obj.transform.localScale.y * scale, 1.0f);


            obj.transform.parent            = listParent.transform;
            obj.layer                       = 2;

            CommonFunc.Instance().debugLog(uData.m_gift[i].kind);
            obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, uData.m_gift[i].kind, uData.m_gift[i].itemId, TextureSizeKind.S, 0);
            listItem.Add(obj);

            //--------------------
            //  item name
            str     = CommonFunc.Instance().getItemName(itemInfo.kind, itemInfo.itemId);

            // Crop kinds replace the generic name with the crop's name plus a seed or rank suffix.
            switch(itemInfo.kind) {
                case ItemKind.Crop:
                    str     = gData.getCropData(itemInfo.itemId).name + "のタネ";
                    break;
                case ItemKind.CropB:
                    str     = gData.getCropData(itemInfo.itemId).name + " B";
                    break;
                case ItemKind.CropA:
                    str     = gData.getCropData(itemInfo.itemId).name + " A";
                    break;
                case ItemKind.CropS:
                    str     = gData.getCropData(itemInfo.itemId).name + " S";
                    break;
            }

            // Name at 7/8 of the row height, indented 1.1 icon widths from the left.
            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            x       = listItem[i].transform.localScale.x * 1.1f;
            y       = listBase[i].transform.localScale.y / 8.0f * 7.0f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            listName.Add(obj);

            //--------------------
            //  item num
            str     = CommonFunc.Instance().getItemNum(itemInfo.kind, itemInfo.num);

            // Count at 5/8 of the row height, on the same indent as the name.
            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            x       = listItem[i].transform.localScale.x * 1.1f;
            y       = listBase[i].transform.localScale.y / 8.0f * 5.0f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            listItemNum.Add(obj);

            //--------------------
            //  time limit
            int[]   dttm                = CommonFunc.Instance().splitDateTime(itemInfo.limitDttm, false);

            // Builds year/month/day hour:minute from splitDateTime, padding the year to four
            // digits and the other parts to two, so 7 prints as "07".
            str                 = string.Empty;

            str     += dttm[0].ToString("d4") + "/";
            str     += dttm[1].ToString("d2") + "/";
            str     += dttm[2].ToString("d2") + " ";
            str     += dttm[3].ToString("d2") + ":";
            str     += dttm[4].ToString("d2");

            str     = "受取有効期限:" + str;

            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            // The time text starts at half the row width, on the same line as the count.
            x       = listBase[i].transform.localScale.x * 0.5f;
            y       = listBase[i].transform.localScale.y / 8.0f * 5.0f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            listTime.Add(obj);

            //--------------------
            //  explain
            str     = itemInfo.explain;
            // Wraps the description to the space right of the icon: the row width minus 1.1 icon
            // widths, truncated to an int.
            str     = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, 42, (int)(listBase[i].transform.localScale.x - listItem[i].transform.localScale.x * 1.1f));

            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            x       = listItem[i].transform.localScale.x * 1.1f;
            // The description is anchored at its top-left, 3.7/8 of the row height up from the
            // bottom.
            y       = listBase[i].transform.localScale.y / 8.0f * 3.7f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            // After the description, the two effect icon calls below anchor their icons to the
            // row's item icon and key them on the gift's own kind.
            listText.Add(obj);


            //--------------------
            //  収穫量アップ

            CommonFunc.Instance().setObjectEffectImageIcon(itemInfo.itemId, EventKind.ObjectHarvest, itemInfo.kind, obj, listItem[i], imgObjEffHavList, 42, -0.0001f,
                                                           rectUVs, textureImagePaths, baseMaterial, mouse, listParent);

            //--------------------
            //  プレ花配達

            CommonFunc.Instance().setObjectEffectImageIcon(itemInfo.itemId, EventKind.ObjectFAH, itemInfo.kind, obj, listItem[i], imgObjEffHpList, 43, -0.0002f,
                                                           rectUVs, textureImagePaths, baseMaterial, mouse, listParent);
        }

        //--------------------
        //  説明文
        str     = string.Empty;
        // Message shown when there are no gifts.
        if(listBase.Count <= 0) {
            str     = "ここには他の人からのプレゼントや\nランキングの賞品などが並びます。\n現在は何もありません。";
        }
        explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);

        scrollBtmTrans          = 0.0f;
        if(listBase.Count > 0) {
            // Gift rows form one column, so content height is row height × count. For example, 10
            // rows of 100 against a view of 600 give 400.
            scrollBtmTrans          = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
            if(scrollBtmTrans < 0.0f) {
                scrollBtmTrans  = 0.0f;
            }
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //--------------------
    //  プレゼントまとめて受け取りBOX
    private void setSavedItemList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        //--------------------
        //  作成
        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase>    okMouse     = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3             pos     = new Vector3(0.0f, 0.0f, 0.0f);
        string              str;
        float               x, y;
        Rect[]              rects;
        int[]               id;
        GameObject          obj;
        int                 j           = 0;

        //--------------------
        //  bundle btn
        bundleBtn.SetActive(true);
        // The bundle button shows when the server reported at least one page.
        if(presentMaxPage <= 0) {
            bundleBtn.SetActive(false);
        }

        clothesBtn.SetActive(false);

        //--------------------
        //  前後ページのボタン表示切り替え
        if(presentMaxPage > 1) {
            if(presentPageNum <= 0) {
                prevBtn.SetActive(false);
            }else{
                prevBtn.SetActive(true);
            }
        }else{
            prevBtn.SetActive(false);
        }

        if(presentMaxPage > 1) {
            if(presentMaxPage - (presentPageNum + 1) <= 0) {
                nextBtn.SetActive(false);
            }else{
                nextBtn.SetActive(true);
            }
        }else{
            nextBtn.SetActive(false);
        }

        //--------------------
        //  page
        str         = (presentPageNum + 1).ToString();
        str         = str+ "/" + presentMaxPage.ToString();
        pageObj.GetComponent<GUI3DTextBase>().ChangeText(str);

        if(presentMaxPage <= 0) {
            pageObj.SetActive(false);
        }else{
            pageObj.SetActive(true);
        }

        //--------------------
        //  アイテムリスト作成
        CommonFunc.Instance().debugLog(uData.m_savedItem.Count);

        float           pos_x, pos_y, scale;

        // Creates one row per entry in m_savedItem. Which page that is was set by the "p"
        // parameter in getServerSavedItem.
        for(int i = 0; i < uData.m_savedItem.Count; ++i) {
            UserSavedItem    itemInfo    = uData.m_savedItem[i];

            //--------------------
            //  base
            mouse.onDown         = OnListDown;
            mouse.onDrag         = OnListDrag;
            mouse.onUp           = OnListUp;
            mouse.onUpAsButton   = OnListTap;

            rects   = new Rect[1];
            id      = new int[]{ 26 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            // Row bar carrying control id i; OnListTap passes this index to myWareValu.
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position          = parentScrollBG.transform.position;
            pos_x   = 0.0f;
            pos_y   = scrollBGHeight / 2.0f - obj.transform.localScale.y / 2.0f;
            obj.transform.Translate(pos_x, pos_y, 0.0f);
            x       = 0.0f;
            // Rows stack downward one row height apart, as in the gift list.
            y       = -obj.transform.localScale.y * i;
            obj.transform.Translate(x, y, -0.0001f);

            obj.transform.parent            = listParent.transform;

            listBase.Add(obj);

            //--------------------
            //  初期化
            mouse.onDown         = null;
            mouse.onDrag         = null;
            mouse.onUp           = null;
            mouse.onUpAsButton   = null;            

            //--------------------
            //  アイテム
            rects   = new Rect[1];
            id      = new int[]{ 22 };
            rects   = CommonFunc.Instance().getGUI3DRectArray(rectUVs, id);
            obj     = GUI3DTextureBase.Instantiate(i, pos, rects, textureImagePaths[id[0]], baseMaterial, gData.m_ScaleGUI, mouse, GUIDefine.GUIAnchor.MiddleCenter);

            obj.transform.position          = listBase[i].transform.position;
            pos_x   = -scrollBGWidth / 2.0f + obj.transform.localScale.x / 2.0f;
            pos_y   = 0.0f;
            obj.transform.Translate(pos_x, pos_y, -0.0001f);

            scale   = listBase[i].transform.localScale.y * 0.9f / obj.transform.localScale.x;
            obj.transform.localScale        = new Vector3(obj.transform.localScale.x * scale, obj.transform.localScale.y * scale, 1.0f);


            obj.transform.parent            = listParent.transform;
            obj.layer                       = 2;

            CommonFunc.Instance().debugLog(uData.m_savedItem[i].kind);
            obj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, uData.m_savedItem[i].kind, uData.m_savedItem[i].itemId, TextureSizeKind.S, 0);
 
            listItem.Add(obj);

            //--------------------
            //  item name
            str     = CommonFunc.Instance().getItemName(itemInfo.kind, itemInfo.itemId);

            // Crop kinds get the crop name with a seed or rank suffix, as in the gift list.
            switch(itemInfo.kind) {
                case ItemKind.Crop:
                    str     = gData.getCropData(itemInfo.itemId).name + "のタネ";
                    break;
                case ItemKind.CropB:
                    str     = gData.getCropData(itemInfo.itemId).name + " B";
                    break;
                case ItemKind.CropA:
                    str     = gData.getCropData(itemInfo.itemId).name + " A";
                    break;
                case ItemKind.CropS:
                    str     = gData.getCropData(itemInfo.itemId).name + " S";
                    break;
            }

            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            x       = listItem[i].transform.localScale.x * 1.1f;
            y       = listBase[i].transform.localScale.y / 8.0f * 7.0f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            listName.Add(obj);

            //--------------------
            //  item num
            str     = CommonFunc.Instance().getItemNum(itemInfo.kind, itemInfo.num);

            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            x       = listItem[i].transform.localScale.x * 1.1f;
            y       = listBase[i].transform.localScale.y / 8.0f * 5.0f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            listItemNum.Add(obj);

            //--------------------
            //  explain

            str     = itemInfo.text;
            // The saved item's text is wrapped to the width right of the icon.
            str     = CommonFunc.Instance().setAutomaticCarrierReturn3D(str, 42, (int)(listBase[i].transform.localScale.x - listItem[i].transform.localScale.x * 1.1f));

            obj     = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleLeft, TextAlignment.Left, 42, Color.black, okMouse, baseTextMaterial);
            obj.transform.position = listBase[i].transform.position;
            obj.transform.Translate(-listBase[i].transform.localScale.x / 2.0f, -listBase[i].transform.localScale.y / 2.0f, 0.0f);
            x       = listItem[i].transform.localScale.x * 1.1f;
            // Unlike the gift list, this text is middle-left anchored at 3/8 of the row height,
            // and there is no time line.
            y       = listBase[i].transform.localScale.y / 8.0f * 3.0f;
            obj.transform.Translate(x, y, -0.0001f);

            obj.layer           = 2;
            obj.transform.parent    = listParent.transform;
            // The effect icon calls below anchor their icons to the row's item icon.
            listText.Add(obj);

            //--------------------
            //  収穫量アップ

            CommonFunc.Instance().setObjectEffectImageIcon(itemInfo.itemId, EventKind.ObjectHarvest, itemInfo.kind, obj, listItem[i], imgObjEffHavList, 42, -0.0001f,
                                                           rectUVs, textureImagePaths, baseMaterial, mouse, listParent);

            //--------------------
            //  プレ花配達

            CommonFunc.Instance().setObjectEffectImageIcon(itemInfo.itemId, EventKind.ObjectFAH, itemInfo.kind, obj, listItem[i], imgObjEffHpList, 43, -0.0002f,
                                                           rectUVs, textureImagePaths, baseMaterial, mouse, listParent);
        }

        //--------------------
        //  説明文
        str     = string.Empty;
        if(listBase.Count <= 0) {
            // Message shown when the saved-item box is empty.
            str     = "ここには、離婚した時に\nカップル農園に置かれていたオブジェが\n戻ってきます。\n現在は何もありません。";
        }
        explainListText.GetComponent<GUI3DTextBase>().ChangeText(str);

        scrollBtmTrans          = 0.0f;
        if(listBase.Count > 0) {
            // One row per entry, so content height is row height × count.
            scrollBtmTrans          = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
            if(scrollBtmTrans < 0.0f) {
                scrollBtmTrans  = 0.0f;
            }
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //---------------
    //  ボタン1        okDown
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Shared by the screen's two-image buttons: image 1 while pressed.
        gui.ChangeTexture(1);
    }

    //---------------
    //  ボタン1        okUp
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        // Restores the normal image when the button is released.
        gui.ChangeTexture(0);
    }

    //---------------
    //  ボタン1        okExit
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        // Restores the normal image when the pointer leaves the button while pressed.
        gui.ChangeTexture(0);
    }

    //---------------
    //  マイルーム
    public void OnRoom(GUI3DTextureBase gui)
    {
        // Stops coasting before leaving the screen.
        impact      = 0.0f;

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        AppGameData         gData   = AppFunc.Instance().getGameData();

        // Hiding destroys this screen's GUI before the room screen opens.
        setActive(false);
        gData.setHomeKind(HomeKind.None);

        // The room panel is activated first and then given the SerialList scene.
        parentBase.myRoom.setActive(true);
        parentBase.myRoom.scene     = myHomeRoom.Scene.SerialList;
    }

    //---------------
    //  マイファーム
    void OnFarm(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);

        AppGameData         gData       = AppFunc.Instance().getGameData();
        AppUserData         uData       = AppFunc.Instance().getUserData();

        // Selects the player's own farm by user id before loading the MainFarm scene.
        gData.setSelectFarmType(FarmType.Own);
        gData.setSelectUserId(uData.m_user.id);

        CommonFunc.Instance().changeScene("MainFarm", true, true);
    }

    //---------------
    //  服を着る
    public void OnClothes(GUI3DTextureBase gui)
    {
        impact      = 0.0f;

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        AppGameData         gData   = AppFunc.Instance().getGameData();

        setActive(false);
        // Switches the home view to clothes with the Top category preselected.
        gData.setHomeKind(HomeKind.Clothes);
        gData.setClothesKind(AvatarCategoryEnum.Top);

        // Here the scene is set before the panel is activated, the opposite order from OnRoom.
        parentBase.myChothes.scene  = myHomeClothes.Scene.SetItem;
        parentBase.myChothes.setActive(true);
    }

    //---------------
    //  有料ショップ
    public void OnChargeShop(GUI3DTextureBase gui)
    {
        impact      = 0.0f;

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        AppGameData         gData   = AppFunc.Instance().getGameData();

        // Opens the Shop scene on the paid shop's New tab.
        gData.setShopKind(ShopKind.Charge);
        gData.setShopTabKind(ShopTabKind.New);

        CommonFunc.Instance().changeScene("Shop", true, true);
    }

    //---------------
    //  無料ショップ
    public void OnNoChargeShop(GUI3DTextureBase gui)
    {
        impact      = 0.0f;

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        AppGameData         gData   = AppFunc.Instance().getGameData();

        // Opens the Shop scene on the free shop's New tab.
        gData.setShopKind(ShopKind.NoCharge);
        gData.setShopTabKind(ShopTabKind.New);

        CommonFunc.Instance().changeScene("Shop", true, true);
    }

    //---------------
    //  まとめて受け取り
    public void OnBundle(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        impact      = 0.0f;

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);
        AppGameData         gData   = AppFunc.Instance().getGameData();

        // The gift tab opens the gift bundle panel. Any other kind opens the saved-item bundle
        // panel; the button is shown only on those two tabs.
        if(gData.m_warehouseKind == WarehouseKind.Gift) {
            parentBase.myWareMoveBundle.setActive(true);
            parentBase.myWareMoveBundle.Rise();
        }else{
            parentBase.myWareValuBundle.setActive(true);
            parentBase.myWareValuBundle.Rise();
        }
    }

    //---------------
    //  page
    public void OnPage(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        AppGameData         gData       = AppFunc.Instance().getGameData();

        // Id 0 steps back and id 1 steps forward, clamped to the range 0 to presentMaxPage − 1.
        // With 3 pages, stepping forward from index 2 gives 3, which clamps back to 2.
        switch(gui.id){
            case 0:
                presentPageNum--;
                if(presentPageNum < 0) {
                    presentPageNum  = 0;
                }
                break;
            case 1:
                presentPageNum++;
                if(presentPageNum + 1> presentMaxPage) {
                    presentPageNum  = presentMaxPage - 1;
                }
                break;
        }
        impact      = 0.0f;

        // Gift and saved-item pages come from the server, so the scene triggers a fetch. Grid
        // pages are sliced locally by SetList from itemInfos.
        if(gData.m_warehouseKind == WarehouseKind.Gift) {
            scene   = Scene.SetPresent;
        }else if(gData.m_warehouseKind == WarehouseKind.Valuable) {
            scene   = Scene.SetSavedItem;
        }else{
            SetList();
        }
    }

    //--------------------
    //  tab
    public void OnTab(GUI3DTextureBase gui)
    {
        AppGameData         gData   = AppFunc.Instance().getGameData();
        AppUserData         uData   = AppFunc.Instance().getUserData();

        // Tapping the tab that is already active does nothing.
        if(gui.id == (int)gData.m_warehouseKind) {
            return;
        }

        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        // The new kind is stored before the fetch and SetList, which both read it.
        gData.setWarehouseKind((WarehouseKind)gui.id);

        string              str     = string.Empty;
        // Texture 0 for the tab whose id matches the new kind and texture 1 for the others.
        for(int cnt = 0; cnt < listTab.Count; cnt++) {
            if((int)gData.m_warehouseKind == listTab[cnt].GetComponent<GUI3DTextureBase>().id) {
                listTab[cnt].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
                CommonFunc.Instance().debugLog("true:" + cnt);
            }else{
                listTab[cnt].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
                CommonFunc.Instance().debugLog("false:" + cnt);
            }
        }
        // A new tab always starts from its first page.
        presentPageNum   = 0;

        // Every tab change goes through a server fetch, grid tabs included via SetItem.
        if(gData.m_warehouseKind == WarehouseKind.Gift) {
            scene       = Scene.SetPresent;
        }else if(gData.m_warehouseKind == WarehouseKind.Valuable) {
            scene       = Scene.SetSavedItem;
        }else{
            scene       = Scene.SetItem;
        }

        impact      = 0.0f;

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

    //--------------------
    //  倉庫拡張ボタン
    public void OnWarehouseAddBtn(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");

        impact  = 0.0f;

        AppUserData         uData   = AppFunc.Instance().getUserData();
        AppGameData         gData   = AppFunc.Instance().getGameData();

        gui.ChangeTexture(0);

        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        // Opens the extension confirmation panel. The checks below choose its texts, its button
        // style and what its yes button does.
        parentBase.myWareAdd.setActive(true);

        // Delegate for the panel's yes button. Press, exit and release reuse the panel's own
        // feedback handlers.
        GUIDefine.OnMouseDelegate<GUI3DTextureBase>     upBtnOn     = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        upBtnOn.onDown           = parentBase.myWareAdd.OnBtnDown;
        upBtnOn.onExit           = parentBase.myWareAdd.OnBtnExit;
        upBtnOn.onUp             = parentBase.myWareAdd.OnBtnUp;
        upBtnOn.onUpAsButton     = null;


        // Cost line built from ADD_WAREHOUSE_GOLD.
        string              str1     = "拡張するには\n" + AppDefine.ADD_WAREHOUSE_GOLD.ToString() + "ダイヤ 必要です";
        string              str2     = "倉庫を拡張しますか？";

        //--------------------
        //  ボタンの画像と色を変えるために用意する
        int                 btnImg  = -1;  
        // btnImg and btnClr stay −1 unless a branch below sets them; both are passed to setInfo.
        int                 btnClr  = -1;

        // Set only when the step cap is reached.
        bool                endFlag = false;

        // The next step needs level (step + 1) × ADD_WAREHOUSE_LEVEL_INTERVAL; for example, step 1
        // with an interval of 10 needs level 20. This branch changes only str2 and btnClr, and the
        // chain below still picks the yes action from the step and gold checks.
        if((uData.m_house.warehouseCapStep + 1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL > uData.m_user.level) {
            CommonFunc.Instance().debugLog("level");
            int         necessaryLevel      = (uData.m_house.warehouseCapStep + 1) * AppDefine.ADD_WAREHOUSE_LEVEL_INTERVAL;
            str2      = "拡張するには\n農園レベルが" + necessaryLevel.ToString() + "以上必要です";
            btnClr  = 6;
        }

        if(uData.m_house.warehouseCapStep >= AppDefine.HOUSE_EXTEND_ITEM_CAPACITY_MAX_STEP) {
            CommonFunc.Instance().debugLog("AddMax");
            str1        = "拡張回数が最大のため\nこれ以上拡張することは\nできません";
            str2        = string.Empty;
            endFlag     = true;
            btnClr      = 6;
        }else if(AppDefine.ADD_WAREHOUSE_GOLD > uData.m_user.gold) {
            // When there is not enough gold, the yes button goes to the gold shop.
            CommonFunc.Instance().debugLog("gold");
            str2        = "ダイヤが足りません\nダイヤを購入しますか？";
            btnImg      = 8;
            btnClr      = 4;

            upBtnOn.onUpAsButton     = (GUI3DTextureBase g) => {
                SingletonAudio<SoundPlayer>.instance.playSE("tap");

                gData.setShopKind(ShopKind.Gold);
                gData.setShopTabKind(ShopTabKind.New);
                CommonFunc.Instance().changeScene("Shop", true, true);
            };
        }else{
            // Otherwise the yes button sends house.extend_item_capacity with empty parameters, and
            // getRequestAddWarehouse handles the reply.
            CommonFunc.Instance().debugLog("ok");
            btnImg      = 2;
            btnClr      = 4;
            upBtnOn.onUpAsButton     =
                (GUI3DTextureBase g) => {
                            SingletonAudio<SoundPlayer>.instance.playSE("ok");

                            Hashtable              reason       = new Hashtable();

                            SingletonMonoBehaviour<ApiRequest>.Instance.Request("house.extend_item_capacity", reason, getRequestAddWarehouse);
                };
            parentBase.myWareAdd.ChangeYesBtnFunc(upBtnOn);
        }

        parentBase.myWareAdd.setInfo(str1, str2, btnImg, btnClr, endFlag);

        //--------------------
        //  はいボタンのふるまい設定
        parentBase.myWareAdd.ChangeYesBtnFunc(upBtnOn);

        //--------------------
        //  もどるボタンのふるまい設定
        upBtnOn.onUpAsButton     =
            (GUI3DTextureBase g) => {
                SingletonAudio<SoundPlayer>.instance.playSE("back");

                parentBase.myWareAdd.Hide();
                AppManager.GetAppManager().miniMesWnd.Hide();
            };
        // The same upBtnOn object is given the back action, which hides the panel and the mini
        // message window, and is then passed to ChangeEndBtnFunc.
        parentBase.myWareAdd.ChangeEndBtnFunc(upBtnOn);

        // Shows the configured panel.
        parentBase.myWareAdd.Rise();
    }

    //--------------------
    //  リスト
    public void OnListDown(GUI3DTextureBase gui)
    {
        AppGameData         gData   = AppFunc.Instance().getGameData();

        // Records the press y as both the drag origin and the tap origin, and stops coasting, so a
        // press halts a moving list.
        pastY       = Input.mousePosition.y;
        isDraged    = false;
        initTouchPos = Input.mousePosition.y;
        isInitTap    = true;

        impact      = 0.0f;
        isImpact    = false;
    }

    //--------------------
    //  リスト up
    public void OnListUp(GUI3DTextureBase gui)
    {
        // Releasing starts coasting in Update with whatever impact the last drag event left.
        isImpact        = true;
    }

    //--------------------
    //  リスト
    public void OnListTap(GUI3DTextureBase gui)
    {
        // Ignored when the press turned into a drag.
        if(!isDraged) {
            AppGameData         gData   = AppFunc.Instance().getGameData();
            // Subtracting half the screen height converts the pointer's pixel y to coordinates
            // centred on the screen, which are compared with the scroll area's edges. With a
            // screen height of 960, a pointer y of 700 becomes 220, and the tap counts only if 220
            // lies between the area's bottom and top. This ignores rows scrolled out of view.
            if(parentScrollBG.transform.position.y - scrollBGHeight / 2.0f > Input.mousePosition.y - gData.m_screen_height / 2.0f ||
               parentScrollBG.transform.position.y + scrollBGHeight / 2.0f < Input.mousePosition.y - gData.m_screen_height / 2.0f) {
                return;
            }

            // Also ignored when the pointer moved more than a tenth of the screen height since the
            // press, which is 96 on a 960-pixel screen.
            if(Mathf.Abs(initTouchPos - Input.mousePosition.y) > gData.m_screen_height / 10.0f) {
                return;
            }

            SingletonAudio<SoundPlayer>.instance.playSE("tap");

            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            AppUserData         uData   = AppFunc.Instance().getUserData();

            CommonFunc.Instance().debugLog(gui.id);

            impact      = 0.0f;
            // Remembers the tapped index and tab so that the cursor is restored on rebuild.
            cursorId    = gui.id;
            cursorTab   = gData.m_warehouseKind;

            // Grid kinds read itemInfos[gui.id], gift rows pass the index and the sender id from
            // m_gift, and saved items pass the index alone.
            switch(gData.m_warehouseKind) {
                case WarehouseKind.Crop:
                    parentBase.myWareCrop.setActive(true);
                    parentBase.myWareCrop.setItem(itemInfos[gui.id].itemId, gData.m_warehouseKind, itemInfos[gui.id].num, itemInfos[gui.id].rank);
                    parentBase.myWareCrop.Rise();
                    break;
                case WarehouseKind.Object:
                    parentBase.myWareObj.setActive(true);
                    parentBase.myWareObj.setItem(itemInfos[gui.id].itemId, gData.m_warehouseKind, itemInfos[gui.id].num, CropRankEnum.Seed);
                    parentBase.myWareObj.Rise();
                    break;
                case WarehouseKind.Avatar:
                    parentBase.myWareAvatar.setActive(true);
                    parentBase.myWareAvatar.setItem(itemInfos[gui.id].itemId, gData.m_warehouseKind, itemInfos[gui.id].num, CropRankEnum.Seed);
                    parentBase.myWareAvatar.Rise();
                    break;
                case WarehouseKind.Item:
                    parentBase.myWareItem.setActive(true);
                    parentBase.myWareItem.setItem(itemInfos[gui.id].itemId, itemInfos[gui.id].num);
                    parentBase.myWareItem.Rise();
                    break;
                case WarehouseKind.Gift:
                    parentBase.myWareMove.setActive(true);
                    parentBase.myWareMove.setItem(gui.id, uData.m_gift[gui.id].sendUId);
                    parentBase.myWareMove.Rise();
                    break;
                case WarehouseKind.Valuable:
                    parentBase.myWareValu.setActive(true);
                    parentBase.myWareValu.setItem(gui.id);
                    parentBase.myWareValu.Rise();
                    break;
            }
        }

        // Runs even after a drag, showing only the cursor whose id equals cursorId. Only grid
        // cells create cursors.
        foreach(GameObject obj in  listCursor) {
            if(cursorId == obj.GetComponent<GUI3DTextureBase>().id) {
                obj.SetActive(true);
            }else{
                obj.SetActive(false);
            }
        }
    }


    //--------------------
    //  リスト drag
    private void OnListDrag(GUI3DTextureBase gui)
    {
        AppGameData     gData   = AppFunc.Instance().getGameData();

        // Current pointer y; the step this event applies is nowY − pastY.
        nowY        = Input.mousePosition.y - 0.0f;
        float           pos_y;

        // pos_y is the first row's top edge and end_y the last row's bottom edge; with no rows,
        // the drag limits stand in for them.
        if(listBase.Count > 0) {
            pos_y       = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
        }else{
            pos_y       = dragLmtTop;
        }

        float           end_y;

        if(listBase.Count > 0) {
            end_y       = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
        }else{
            end_y       = dragLmtBottom;
        }

        // If this delta would push the first row's top below the top limit, the list snaps to 0.
        // If it would lift the last row's bottom above the bottom limit, it snaps to
        // scrollBtmTrans. Otherwise the offset moves by the delta. For example, with a top limit
        // of 300, a first-row top of 300 and a delta of −5: 295 < 300, so the offset becomes 0.
        if(dragLmtTop > pos_y + (nowY - pastY) || dragLmtBottom < end_y + (nowY - pastY)) {
            if(dragLmtTop > pos_y + (nowY - pastY)) {
                moveY   = 0.0f;
            }else{
                moveY   = scrollBtmTrans;
            }
        }else{
            moveY   = listParent.transform.localPosition.y + (nowY - pastY);
            isDraged    = true;
        }

        listParent.transform.localPosition  = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

        // Overrides the flag set above: any change in y since the last event counts as a drag.
        isDraged    = (pastY == nowY)? false : true;

        // Dead zone: until the pointer first moves 10 or more units from the press, isDraged stays
        // false. The first larger move ends the dead zone for the rest of the press.
        if(isInitTap) {
            float           initY   = 0.0f;
            if(initTouchPos > nowY) {
                initY   = initTouchPos - nowY;
            }else{
                initY   = nowY - initTouchPos;
            }

            if(initY < 10.0f) {
                isDraged    = false;
            }else{
                isInitTap   = false;
            }
        }

        // Keeps this event's delta for coasting after release.
        impact  = nowY - pastY;

        // The edges are pulled inward by 30 % of a row height, giving the marks some tolerance.
        if(listBase.Count > 0) {
            pos_y       = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
        }else{
            pos_y       = dragLmtTop;
        }
        if(listBase.Count > 0) {
            end_y       = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
        }else{
            end_y       = dragLmtBottom;
        }

        if(listBase.Count > 0) {
            // The marks are updated only when the rows reach past the area by more than that
            // tolerance.
            if(dragLmtTop < pos_y || dragLmtBottom > end_y) {
                if(dragLmtTop > pos_y + (nowY - pastY)) {
                    scrollUpMark.SetActive(false);
                }else{
                    scrollUpMark.SetActive(true);
                }

                if(dragLmtBottom <= end_y + (nowY - pastY)) {
                    scrollDownMark.SetActive(false);
                }else{
                    scrollDownMark.SetActive(true);
                }
            }
        }
        // Stores this y for the next event's delta.
        pastY   = nowY;
    }


    //******************************************************************************
    //  Update
    //******************************************************************************
    private void Update()
    {
        switch(scene) {
            case Scene.SetItem:
                // Grid tabs request the owned item lists.
                getServerAvatarItem();
                scene   = Scene.SetItemWait;
                break;
            case Scene.SetItemWait:
                // Polls ApiRequest.server_request. Once it is true, the flag is reset and the
                // loading object hidden before moving to UpdateMsk.
                if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true) {
                    CommonFunc.Instance().debugLog("scene SetItemWait");

                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                    scene   = Scene.UpdateMsk;

                    AppManager.GetAppManager().loadAndServerObjActive(false);
                }
                break;
            case Scene.SetPresent:
                // Gift tab requests the present list for presentPageNum.
                getServerPresent();
                scene   = Scene.SetPresentWait;
                break;
            case Scene.SetPresentWait:
                if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true) {
                    CommonFunc.Instance().debugLog("scene SetPresentWait");

                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

                    AppManager.GetAppManager().loadAndServerObjActive(false);
                    scene   = Scene.UpdateMsk;
                }
                break;
            case Scene.SetSavedItem:
                // Saved-item tab requests its list. The state then moves to SetPresentWait, whose
                // completion steps are the same as SetSavedItemWait's.
                getServerSavedItem();
                scene   = Scene.SetPresentWait;
                break;
            case Scene.SetSavedItemWait:
                if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request == true) {
                    CommonFunc.Instance().debugLog("scene SetSavedItemWait");

                    SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                    AppManager.GetAppManager().loadAndServerObjActive(false);
                    scene = Scene.UpdateMsk;
                }
                break;
            case Scene.UpdateMsk:
                // Hides the load mask, then returns to idle.
                AppManager.GetAppManager().loadMaskActive(false);
                scene   = Scene.Update;
                break;
            case Scene.Update:
                // Coasting applies impact with the same snapping rules as OnListDrag, then updates
                // the scroll marks.
                if(isImpact) {
                    AppGameData         gData   = AppFunc.Instance().getGameData();
                    float           pos_y;

                    if(listBase.Count > 0) {
                        pos_y       = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
                    }else{
                        pos_y       = dragLmtTop;
                    }
                    float           end_y;

                    if(listBase.Count > 0) {
                        end_y       = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
                    }else{
                        end_y       = dragLmtBottom;
                    }

                    if(dragLmtTop > pos_y + impact || dragLmtBottom < end_y + impact) {
                        if(dragLmtTop > pos_y + impact) {
                            moveY   = 0.0f;
                        }else{
                            moveY   = scrollBtmTrans;
                        }
                    }else{
                        moveY   = listParent.transform.localPosition.y + impact;
                        isDraged    = true;
                    }

                    listParent.transform.localPosition  = new Vector3(listParent.transform.localPosition.x, moveY, listParent.transform.localPosition.z);

                    // Scroll marks use the same 30 % tolerance as in OnListDrag.
                    if(listBase.Count > 0) {
                        pos_y   = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
                    }else{
                        pos_y   = dragLmtTop;
                    }

                    if(listBase.Count > 0) {
                        end_y   = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f + listBase[listBase.Count - 1].transform.localScale.y * 0.3f;
                    }else{
                        end_y   = dragLmtBottom;
                    }

                    if(listBase.Count > 0) {
                        if(dragLmtTop < pos_y || dragLmtBottom > end_y) {
                            if(dragLmtTop > pos_y + impact ) {
                                scrollUpMark.SetActive(false);
                            }else{
                                scrollUpMark.SetActive(true);
                            }

                            if(dragLmtBottom < end_y + impact) {
                                scrollDownMark.SetActive(false);
                            }else{
                                scrollDownMark.SetActive(true);
                            }
                        }
                    }

                    isDraged    = (pastY == nowY)? false : true;

                    // Decay: the size shrinks by m_ScaleGUI per frame until it reaches or crosses
                    // 0. With a scale of 1, an impact of 5 applies 5, 4, 3, 2, 1 (15 in total) and
                    // stops; −3 applies −3, −2, −1.
                    if(impact > 0.0f) {
                        impact     -= 1.0f * gData.m_ScaleGUI;
                        if(impact <= 0.0f) {
                            isImpact    = false;
                        }
                    }else{
                        impact     += 1.0f * gData.m_ScaleGUI;
                        if(impact >= 0.0f) {
                            isImpact    = false;
                        }
                    }

                }

                // Runs every idle frame to keep the scroll bar in step with the list offset.
                float           scrollY     = 0.0f;

                if(listBase.Count > 0) {
                    AppGameData     gData   = AppFunc.Instance().getGameData();
                    int             col     = columnCnt;

                    // Gift and saved-item lists have one row per entry, so they count as one
                    // column.
                    if(gData.m_warehouseKind == WarehouseKind.Gift || gData.m_warehouseKind == WarehouseKind.Valuable) {
                        col = 1;
                    }
                    // mov is content height minus view height, the distance the list can travel.
                    float           mov     = listBase[0].transform.localScale.y * Mathf.CeilToInt((float)listBase.Count / (float)col) - scrollBGHeight;

                    if(mov > 0.0f) {
                        float           y   = listParent.transform.position.y;

                        // scrollY = viewH × y / mov, where y is listParent's world y. With a view
                        // of 600, mov of 200 and y of 100, the bar moves 300 down from
                        // scrollBarInitPos. When content fits the view (mov ≤ 0), the bar stays at
                        // its start.
                        scrollY         = scrollBGHeight * y / mov;
                    }
                    scrollBarList.transform.position    = new Vector3(scrollBarList.transform.position.x, scrollBarInitPos.y - scrollY, scrollBarList.transform.position.z);
                }
                break;
        }
    }

    //--------------------
    // リスト作成
    public void getServerAvatarItem()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        AppGameData     gData   = AppFunc.Instance().getGameData();

        Hashtable              reason       = new Hashtable();

        int             id      = 0;
        // Maps the tab to the id value 1, 2, 4 or 8 sent as "id"; the gift and saved-item kinds
        // send 0.
        if(gData.m_warehouseKind == WarehouseKind.Crop) {
            id          = 1;
        }else if(gData.m_warehouseKind == WarehouseKind.Object) {
            id          = 2;
        }else if(gData.m_warehouseKind == WarehouseKind.Avatar) {
            id          = 4;
        }else if(gData.m_warehouseKind == WarehouseKind.Item) {
            id          = 8;
        }

        reason.Add("id", id.ToString());

        // The reply goes to getRequestAvatarItem.
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.get_item", reason, getRequestAvatarItem);
    }

    public void getRequestAvatarItem(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestAvatarItem");

        // When serverRequestState returns false, the method ends before SetList, leaving the
        // previous rows on screen.
        if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            return;
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        // Code 0: each section updates user data only when it is present and not null, and missing
        // sections keep their previous data.
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            AppUserData         uData   = AppFunc.Instance().getUserData();

            CommonFunc.Instance().debugLog("RequestPossData ok");

            // MiniJSON returns nested dictionaries and lists, which the setters below receive
            // directly.
            var                 resultJson = MiniJSON.Json.Deserialize(result.text) as System.Collections.IDictionary;

            if(resultJson.Contains("user") && resultJson["user"] != null) {
                var         wareInfo   = resultJson["user"] as System.Collections.IDictionary;
                uData.setUserWarehouse(wareInfo);
            }

            if(resultJson.Contains("crop") && resultJson["crop"] != null) {
                System.Collections.IList    havsList    = resultJson["crop"] as System.Collections.IList;
                uData.setHaveCrop(havsList);
            }

            if(resultJson.Contains("object") && resultJson["object"] != null) {
                System.Collections.IList    havoList    = resultJson["object"] as System.Collections.IList;
                uData.setHaveObject(havoList);
            }

            if(resultJson.Contains("avatar_item") && resultJson["avatar_item"] != null) {
                System.Collections.IList    havaList    = resultJson["avatar_item"] as System.Collections.IList;
                uData.setHaveAvatar(havaList);
            }

            if(resultJson.Contains("support_item") && resultJson["support_item"] != null) {
                System.Collections.IList    hatiList    = resultJson["support_item"] as System.Collections.IList;
                uData.setItem(hatiList);
            }
        }else {
            // For a nonzero code, clears the request flag and shows an error window whose OK
            // button returns to the myHome scene. SetList still runs afterwards with the data
            // already held.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase>     forOk       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMessage =   "所持アイテム取得エラーが発生しました";

            AppManager.GetAppManager().errorWnd.ChangeExplain(errMessage);

            forOk.onUpAsButton   = (GUI3DTextureBase g) => {
                                    SingletonAudio<SoundPlayer>.instance.playSE("back");

                                    AppManager.GetAppManager().errorWnd.Hide();
                                    AppFunc.Instance().getGameData().setHomeKind(HomeKind.None);
                                    CommonFunc.Instance().changeScene("myHome", true, true);
                                };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(forOk);

            AppManager.GetAppManager().errorWnd.Rise();
        }

        //---------------
        // データ通信終了
        SetList();
    }

    //--------------------
    // プレゼントリスト作成
    public void getServerPresent()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        Hashtable              reason       = new Hashtable();

        // Sends the current page as "p", so the server decides which gifts this page holds.
        reason.Add("p", presentPageNum.ToString());

        SingletonMonoBehaviour<ApiRequest>.Instance.Request("present.list", reason, getRequestPresentList);
    }

    public void getRequestPresentList(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestPresentList");

        // When serverRequestState returns false, the method ends before SetList.
        if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            return;
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            CommonFunc.Instance().debugLog("RequestPresentList ok");
            AppGameData         gData       = AppFunc.Instance().getGameData();
            AppUserData         uData       = AppFunc.Instance().getUserData();

            //--------------------
            //  プレゼント取得
            var         resultJson  = MiniJSON.Json.Deserialize(result.text) as System.Collections.IDictionary;

            // Replaces the gift list with the page the server returned.
            if(resultJson.Contains("list") && resultJson["list"] != null) {
                System.Collections.IList    giftList    = resultJson["list"] as System.Collections.IList;
                uData.setGift(giftList);
            }

            // The page from the server replaces presentPageNum and defaults to 0. int.Parse throws
            // a FormatException for text that is not an integer.
            presentPageNum  = 0;
            if(resultJson.Contains("page") && resultJson["page"] != null) {
                presentPageNum  = int.Parse(resultJson["page"].ToString());
            }

            // total_pages drives the page buttons, the page label and the bundle button in
            // setPresentList.
            presentMaxPage  = 0;
            if(resultJson.Contains("total_pages") && resultJson["total_pages"] != null) {
                presentMaxPage  = int.Parse(resultJson["total_pages"].ToString());
            }

            presentNum      = 0;
            if(resultJson.Contains("total_results") && resultJson["total_results"] != null) {
                presentNum      = int.Parse(resultJson["total_results"].ToString());
            }
            CommonFunc.Instance().debugLog(presentNum);

            // Stores total_results as the user's present count, which setTab reads for the badge.
            uData.m_user.setPresentNum(presentNum);
        }else {
            // Error path: same handling as getRequestAvatarItem, with its own message.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase>     forOk       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMessage =   "プレゼント取得エラーが発生しました";

            AppManager.GetAppManager().errorWnd.ChangeExplain(errMessage);

            forOk.onUpAsButton   = (GUI3DTextureBase g) => {
                                    SingletonAudio<SoundPlayer>.instance.playSE("back");

                                    AppManager.GetAppManager().errorWnd.Hide();
                                    AppFunc.Instance().getGameData().setHomeKind(HomeKind.None);
                                    CommonFunc.Instance().changeScene("myHome", true, true);
                                };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(forOk);

            AppManager.GetAppManager().errorWnd.Rise();
        }

        //---------------
        // データ通信終了
        SetList();
    }

    //--------------------
    // プレゼント一時ボックスリスト作成
    public void getServerSavedItem()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        Hashtable              reason       = new Hashtable();

        // Sends the current page as "p" for the saved-item list.
        reason.Add("p", presentPageNum.ToString());

        SingletonMonoBehaviour<ApiRequest>.Instance.Request("saved_item.list", reason, getRequestSavedItemList);
    }

    public void getRequestSavedItemList(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestSavedItemList");

        // When serverRequestState returns false, the method ends before SetList.
        if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            return;
        }

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            CommonFunc.Instance().debugLog("RequestSavedItemList ok");
            AppGameData         gData       = AppFunc.Instance().getGameData();
            AppUserData         uData       = AppFunc.Instance().getUserData();

            //--------------------
            //  一時ボックス取得

            var         resultJson  = MiniJSON.Json.Deserialize(result.text) as System.Collections.IDictionary;

            if(resultJson.Contains("list") && resultJson["list"] != null) {
                System.Collections.IList    giftList    = resultJson["list"] as System.Collections.IList;
                // Replaces the saved-item list with the returned page.
                uData.setSavedItem(giftList);
            }

            // Page and page count are read as in getRequestPresentList.
            presentPageNum  = 0;
            if(resultJson.Contains("page") && resultJson["page"] != null) {
                presentPageNum  = int.Parse(resultJson["page"].ToString());
            }

            presentMaxPage  = 0;
            if(resultJson.Contains("total_pages") && resultJson["total_pages"] != null) {
                presentMaxPage  = int.Parse(resultJson["total_pages"].ToString());
            }

            // total_results is kept only in presentNum here; the user's present count is not
            // changed.
            presentNum      = 0;
            if(resultJson.Contains("total_results") && resultJson["total_results"] != null) {
                presentNum      = int.Parse(resultJson["total_results"].ToString());
            }
        }else {
            // Error path with the saved-item message; OK returns to myHome.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase>     forOk       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMessage =   "一時ボックス取得エラーが発生しました";

            AppManager.GetAppManager().errorWnd.ChangeExplain(errMessage);

            forOk.onUpAsButton   = (GUI3DTextureBase g) => {
                                    SingletonAudio<SoundPlayer>.instance.playSE("back");

                                    AppManager.GetAppManager().errorWnd.Hide();
                                    AppFunc.Instance().getGameData().setHomeKind(HomeKind.None);
                                    CommonFunc.Instance().changeScene("myHome", true, true);
                                };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(forOk);

            AppManager.GetAppManager().errorWnd.Rise();
        }

        //---------------
        // データ通信終了
        SetList();
    }

    //--------------------
    // 倉庫拡張
    public void getRequestAddWarehouse(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestAddWarehouse");

        // When serverRequestState returns false, nothing else runs.
        if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
            return;
        }

        // Hides the loading object before either result path.
        AppManager.GetAppManager().loadAndServerObjActive(false);

        AppGameData     gData   = AppFunc.Instance().getGameData();

        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
            var         resultJson  = MiniJSON.Json.Deserialize(result.text) as System.Collections.IDictionary;

            if(resultJson.Contains("ex_cap_step") && resultJson["ex_cap_step"] != null) {
                // Stores the new extension step so that the next OnWarehouseAddBtn check uses it.
                AppFunc.Instance().getUserData().m_house.setWarehouseCapStep(int.Parse(resultJson["ex_cap_step"].ToString()));
            }

            // The indicator stays on during the refetch that the scene change below triggers.
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            CommonFunc.Instance().debugLog("RequestAddWarehouse ok");

            parentBase.myWareAdd.Hide();

            // Refetches the current tab so that the capacity and rows reflect the extension.
            if(gData.m_warehouseKind == WarehouseKind.Gift) {
                scene   = Scene.SetPresent;
            }else if(gData.m_warehouseKind == WarehouseKind.Valuable) {
                scene   = Scene.SetSavedItem;
            }else{
                scene   = Scene.SetItem;
            }

            // Shows a white mini message confirming the extension.
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("倉庫を拡張しました");
            AppManager.GetAppManager().miniMesWnd.Rise();
        }else {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase>     forOk       = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string              errMessage  = string.Empty;

            // Codes 1, 2 and 3 map to the step cap, level and gold messages, and any other code to
            // a general error.
            switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
                case 1:
                    errMessage  = "これ以上、倉庫拡張することはできません";
                    break;
                case 2:
                    errMessage  = "農園レベルが足りません";
                    break;
                case 3:
                    errMessage  = "ダイヤが足りません";
                    break;
                default:
                    errMessage  = "倉庫拡張エラーが発生しました";
                    break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(errMessage);

            // OK hides both windows and refetches the current tab.
            forOk.onUpAsButton   = (GUI3DTextureBase g) => {
                                    SingletonAudio<SoundPlayer>.instance.playSE("back");

                                    AppManager.GetAppManager().errorWnd.Hide();
                                    parentBase.myWareAdd.Hide();
                                    if(gData.m_warehouseKind == WarehouseKind.Gift) {
                                        scene   = Scene.SetPresent;
                                    }else if(gData.m_warehouseKind == WarehouseKind.Valuable) {
                                        scene   = Scene.SetSavedItem;
                                    }else{
                                        scene   = Scene.SetItem;
                                    }
                                };

            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(forOk);

            AppManager.GetAppManager().errorWnd.Rise();

            // The error path leaves the screen as it was until OK is pressed.
            return;
        }
    }
}
