/*
 * Builds and runs a home-room screen from one packed texture atlas. It shows a background whose
 * image depends on the user's sex, a row of navigation buttons, the user's avatar over a panel,
 * and optional entries for presents, banners and serial codes. Instantiate creates the component
 * inactive. setActive(true) builds everything through InitView and setBtn, and setActive(false)
 * destroys the atlas, the materials and the whole GUI tree. While active, Update steps through
 * Scene to fetch room data; its callback getRequestMyRoom fills parentBase's lists and calls
 * setInfo to show or hide the optional elements, while touch callbacks pan and clamp the
 * orthographic camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class myHomeRoom : MonoBehaviour {
	public myHomeBase parentBase { get; private set;}
	public GameObject GUI { get; private set; }
	public GameObject background { get; private set; }
	public GameObject nullObj;
	public GameObject farmBtn { get; private set; }
	public GameObject profileBtn { get; private set; }
	public GameObject warehouseBtn { get; private set; }
	public GameObject clothesBtn { get; private set; }
	public GameObject rankingBtn { get; private set; }
	public GameObject tvBtn { get; private set; }
	public GameObject bbsBtn { get; private set; }
	public GameObject serialCode { get; private set; }
	public GameObject marriageBtn { get; private set; }
	public GameObject warehouseIcon;//倉庫アイコン
	public GameObject bgTvBtn { get; private set; }
	public GameObject tutor { get; private set; }
	public GameObject board { get; private set; }
	public GameObject comment { get; private set; }
	
	/// <summary>
	/// Resource paths for every image on this screen, packed by InitView in this order. Each
	/// position is therefore also the index into rectUVs used by the indexs arrays below; for
	/// example {3,4} gives the profile button its first and second images.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase; 
	public Texture2D texMain;
	/// <summary>
	/// UV rectangles returned by PackTextures, one per entry of textureImagePaths and in the same
	/// order.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	/// <summary>
	/// Orthographic size sampled at the start of each swipe or pinch. Together with scrHeight, the
	/// screen height in pixels set in InitView, it gives pixels per world unit.
	/// </summary>
	private float camSize;
	private float scrHeight;
	/// <summary>
	/// zoomMax and zoomMin bound Camera.orthographicSize; InitView sets them to 1.0 and 0.5 times
	/// MainCamera.cameraSize. zoomSpd is the pinch step measured in pixels.
	/// </summary>
	public float zoomMax;      // zoomin
	public float zoomMin;      // zoomout
	public float zoomSpd;      // ピンチインアウト
	public TouchChecker touchChecker;
	
	/// <summary>
	/// Steps of Update's room-data loop: SerialList sends the request, SerialListWait waits for the
	/// server flag, UpdateMsk re-enables touch and drops the mask, and Update idles. As the first
	/// member, SerialList is the default value, so the request goes out on the first frame after
	/// activation; closing the serial window sets it back here to fetch again.
	/// </summary>
	public enum Scene
	{
		SerialList,
		SerialListWait,
		UpdateMsk,
		Update,
	}
 
	//アバター背景関連
	public List<GameObject> avatarBGs;
	public GameObject parentAvatarBG;
	/// <summary>
	/// Given as fractions of the screen rect. Init multiplies them in place by m_screenRect width
	/// and height, so running Init twice on one instance would scale them twice.
	/// </summary>
	public float avatarBGWidth = 0.183f; 
	public float avatarBGHeight = 0.3645f;
	public Material matAvatarBG;
	public GameObject avatarUser;
	public bool maskFlag;
	public bool initCreateFlag = true;
	
	static GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton wp = null;
	
	public Scene scene;
	
	/// <summary>
	/// Creates a new GameObject under parent.GUI, adds this component and runs Init on it. The
	/// returned room is inactive, and nothing is drawn until setActive(true).
	/// </summary>
	public static myHomeRoom Instantiate(myHomeBase parent)
	{
		GameObject obj = new GameObject("myHomeRoom");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<myHomeRoom>();
        obj.GetComponent<myHomeRoom>().Init(parent);
        
        return obj.GetComponent<myHomeRoom>();
		
    }
    
    /// <summary>
    /// Records the parent and adds the TouchChecker whose tap and swipe callbacks InitView assigns
    /// later. It also converts the avatar panel size to screen units and creates the panel
    /// material. Deactivating at the end keeps Update from starting the room request before the
    /// view exists.
    /// </summary>
    public void Init(myHomeBase parent){
		parentBase = parent;
    	touchChecker = this.gameObject.AddComponent<TouchChecker>();
		avatarBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width; 
		avatarBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		avatarBGs = new List<GameObject>();
		matAvatarBG = CommonFunc.Instance().createMaterial(1.0f);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the atlas texture and both materials, then runs the same teardown as
	/// setActive(false), which also removes the GUI tree and shows the short menu through
	/// parentBase.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	
	/// <summary>
	/// Showing activates the object first and then rebuilds the whole view, so every activation
	/// reloads and repacks the textures. Update only runs on a later frame, after InitView and
	/// setBtn have created the objects setInfo touches. Hiding destroys the atlas, the materials
	/// and the GUI root with every widget under it. Both branches show the short menu.
	/// </summary>
	public void setActive(bool isActive){
		
		this.gameObject.SetActive(isActive);

		if(!isActive){
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
			Destroy(GUI); 
			parentBase.shortMenu.shortMenuActive(true, false);
            }else {
            InitView();
			// Runs after InitView has dropped this script's references to the source textures, so
			// the unpacked originals can be released.
			Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            parentBase.shortMenu.shortMenuActive(true, false);
         }
 
	}
	/// <summary>
	/// Builds the visible scene under a fresh GUI root. It loads and packs the atlas, creates the
	/// background and buttons, sets the zoom limits and touch callbacks, places the avatar panel
	/// and avatar, and adds an invisible tap area over the background. Later steps read the
	/// background's scale and position, so the background must be created first.
	/// </summary>
	public void InitView(){
		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		// Marks the current navigation target as the room.
		gData.m_naviKind = NaviKind.MyRoom;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
 
		
		//コンポーネントの作成
		GUI = new GameObject("GUI");
 
 		// Every widget ends up parented under this root, so setActive(false) removes them all with
 		// a single Destroy of GUI.
 		GUI.transform.parent = transform;
 		
 		parentAvatarBG = new GameObject("parentAvatarBG");
		parentAvatarBG.transform.parent = this.GUI.transform;
 			
		initCreateFlag = false;
		
		textureImagePaths = new string[]{"Image/GUI/Window/window_017_0",
                                         "Image/GUI/Button/button_096_0","Image/GUI/Button/button_096_1",
                                         "Image/GUI/Button/button_091_0","Image/GUI/Button/button_091_1",
                                         "Image/GUI/Button/button_092_0","Image/GUI/Button/button_092_1",
                                         "Image/GUI/Button/button_093_0","Image/GUI/Button/button_093_1",
                                         "Image/GUI/Button/button_094_0","Image/GUI/Button/button_094_1",
                                         "Image/GUI/Button/button_095_0","Image/GUI/Button/button_095_1",
                                         "Image/GUI/Button/button_084_0","Image/GUI/Button/button_084_1",
                                         "Image/null","Image/null", "Image/GUI/Window/window_017_1",
										 "Image/GUI/Icon/icon_014",//倉庫アイコン
					                     "Image/GUI/Button/button_295_0","Image/GUI/Button/button_295_1",
										 "Image/GUI/Parts/parts_083",
										 "Image/GUI/Parts/parts_084",
					                     "Image/GUI/Button/button_244_0","Image/GUI/Button/button_244_1",
					                     "Image/null",
					                     };
		
		//texBaseの初期化
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i<textureImagePaths.Length; i++){
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		//texMainの初期化
		texMain = new Texture2D(0,0);
		// Packs all source images into one atlas with 1-pixel padding and at most 4096 pixels per
		// side; the last argument keeps texMain readable. The returned rects follow texBase order,
		// so rectUVs[i] is the image at textureImagePaths[i].
		rectUVs  = texMain.PackTextures(texBase, 1 , 4096 , false);
		
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ"));
 		
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f , 1.0f , 1.0f);
		

		// Clearing the array and then forcing a collection leaves the loaded originals
		// unreferenced by this script once their pixels live in texMain.
		for (int i = 0; i<textureImagePaths.Length; i++){
			texBase[i] = null;
		}

		
		System.GC.Collect();

		//背景の作成
		Rect[] rects = new Rect[2];
		// Indexes 0 and 17 give the background two images, and ChangeTexture(0) or
		// ChangeTexture(1) below chooses between them by the user's sex.
		int[] indexs = new int[]{0 , 17};
		rects  = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,10),rects,
		                                    textureImagePaths[indexs[0]], baseMaterial,
		                                    gData.m_ScaleGUI,
		                                    butFunc,
		                                    GUIDefine.GUIAnchor.MiddleCenter);
        background.layer = 0;
        background.transform.parent = GUI.transform;
        // From here on, baseMaterial is the material on the background's own renderer. Every later
        // widget is created with it, and it is what setActive(false) destroys.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        
        //何もしないオブジェクトの作成		
		nullObj = GUI3DTextBase.Instantiate( 0, string.Empty ,new Vector3(0,0,0),
		                                        TextAnchor.MiddleCenter,TextAlignment.Center,10 ,
		                                        Color.black,
		                                        textFunc,
		                                        null);
        
        // An empty text object on layer 2. Its renderer supplies baseTextMaterial until setBtn
        // replaces it with the comment text's material.
        nullObj.layer = 2;
        nullObj.transform.parent = GUI.transform;
        
        baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
                
		/***************
		 * 背景
		 ***************/
		// ユーザの性別を取って表示する
 		if (uData.m_user.sex == SexEnum.Man){
			// Man selects image 0 (window_017_0); any other value selects image 1 (window_017_1).
			background.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}else {
			background.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
 		
		// ボタンの作成
 		setBtn();
 		
 		/***************
 		 * ズーム
 		 ***************/
 		scrHeight = (int)gData.m_screen_height;
		// Zoom limits come from MainCamera.cameraSize. With a size of 8, zoomMin is 4, zoomMax is
		// 8, and the camera starts at 6, halfway between them.
		GameObject mainCamera = GameObject.Find("Main Camera");
		zoomMin = mainCamera.GetComponent<MainCamera>().cameraSize * 0.5f;
		zoomMax = mainCamera.GetComponent<MainCamera>().cameraSize * 1.0f;
		mainCamera.GetComponent<Camera>().orthographicSize = (zoomMax + zoomMin) / 2;
		
		zoomSpd = 20.0f;
		
		// TouchChecker calls Tapped on a tap and Swiped on a drag.
		touchChecker.onTapped = Tapped;
		touchChecker.onSwiped = Swiped;

		//アバター背景の作成
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		// Fills avatarBGs with the panel planes under parentAvatarBG, using the parts_014 scroll
		// texture. It must add at least one plane, because avatarBGs[0] is read below.
		CommonFunc.Instance().setOnePlanePopWindow(textureData.scrollPath["parts_014"],textureData.scrollTexture["parts_014"], 
		                                           avatarBGWidth, avatarBGHeight, 0, avatarBGs, 
		                                           parentAvatarBG, 
		                                    	   gData.m_ScaleGUI, 
		                                    	   matAvatarBG, 
		                                    	   FilterMode.Point, false, butFunc);
		// Puts the panel root at the background's center, then moves it down by half the
		// background height to the bottom edge. It also moves 0.0001 toward the camera so it draws
		// in front.
		parentAvatarBG.transform.position = background.transform.position;
		parentAvatarBG.transform.Translate( 0.0f,
		                                   -background.transform.localScale.y/2.0f,
		                                   -0.0001f);

        // Enlarges the first panel 2.5 times. The following shift of scaled height / 2.5 equals
        // the original height, so the root rises by one unscaled panel height. The panel is then
        // hidden, and only its position and scale are reused for the avatar.
        avatarBGs[0].transform.localScale = new Vector3(avatarBGs[0].transform.localScale.x * 2.5f,
		                                                          avatarBGs[0].transform.localScale.y * 2.5f,
		                                                          avatarBGs[0].transform.localScale.z);
		parentAvatarBG.transform.Translate( 0.0f,avatarBGs[0].transform.localScale.y /2.5f , 0.0f);
		parentAvatarBG.SetActive(false);
        System.DateTime date = System.DateTime.Now;
		// Joins the current year, month, day, hour, minute and second with no padding or
		// separator; a time of 9:05:03 contributes "953". The result is passed along with the
		// avatar request.
		string dateStr = date.Year.ToString() + date.Month.ToString() + date.Day.ToString() + date.Hour.ToString() + date.Minute.ToString() + date.Second.ToString();
		rects = new Rect[1];
        // Index 25 gives avatarUser its first atlas image, before setDlUserAvatarTexture applies
        // the downloaded avatar for the user's id at size M.
        indexs = new int[] { 25};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		avatarUser = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		
		// The avatar copies the enlarged panel's scale and position. It then moves left by a
		// quarter of that width and slightly forward, so it sits left of the panel's center.
		avatarUser.transform.localScale = avatarBGs[0].transform.localScale;
		avatarUser.transform.position = parentAvatarBG.transform.position;
 		float offsetX = -avatarBGs[0].transform.localScale.x / 4.0f;
		avatarUser.transform.Translate(offsetX,0, -0.0001f);
		
		avatarUser.layer = 2;
 		avatarUser.transform.parent = GUI.transform;
		avatarUser.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(uData.m_user.id,dateStr,TextureSizeKind.M);

		
		
		/***************
		 * テレビボタン
		 ***************/
		butFunc.onUpAsButton = OnTv;
		// bgTvBtn reuses the TV button images (11 and 12) and OnTv, but its renderer is disabled
		// at the end, so it works as an invisible tap area on the background.
		rects = new Rect[2];
        indexs = new int[] { 11 , 12};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		bgTvBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		// Starts from the screen point for (0,0), just in front of the background, then offsets by
		// fractions of the background size. The fractions differ per sex, matching the background
		// image chosen by sex above.
		bgTvBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,0, background.transform.position.z  - 0.0001f));
 		//位置を調整
 		float x;
		float y;
		float smallX;
		float smallY;
		if (uData.m_user.sex == SexEnum.Man){
			// With a background 10 units wide and 8 high, the Man case moves 4.436 right and
			// 3.4496 up, and sizes the area 1.514 by 1.416.
			x = background.transform.localScale.x * 0.4436f;
			y = background.transform.localScale.y * 0.4312f;
			smallX = background.transform.localScale.x * 0.1514f;
			smallY = background.transform.localScale.y * 0.1770f;
		}else{
			x = background.transform.localScale.x * 0.4718f;
			y = background.transform.localScale.y * 0.4500f;
			smallX = background.transform.localScale.x * 0.1185f;
			smallY = background.transform.localScale.y * 0.1395f;
		}		
		bgTvBtn.transform.Translate(x, y , 0);
		bgTvBtn.transform.localScale = new Vector3(smallX,smallY,bgTvBtn.transform.localScale.z);
		// After resizing, shifting by half its own size puts the area's lower-left corner, not its
		// center, at the offset point.
		bgTvBtn.transform.Translate(bgTvBtn.transform.localScale.x/2.0f, bgTvBtn.transform.localScale.y/2.0f, 0);
		bgTvBtn.transform.parent = GUI.transform;
		bgTvBtn.layer = 0;
		// Only the image is hidden; the object itself stays active on layer 0, the background's
		// layer.
		bgTvBtn.renderer.enabled = false;
		
 		
	}
	
	/// <summary>
	/// Creates every button and optional element on top of the background. All buttons share
	/// butFunc: onDown shows image 1, onUp and onExit show image 0, and onUpAsButton is reassigned
	/// just before each button is created. Positions chain off earlier buttons and off background,
	/// so the creation order matters. The warehouse icon, banner elements and serial button start
	/// hidden, and setInfo decides whether they appear.
	/// </summary>
	public void setBtn(){
		
		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
	
		string text = string.Empty;
		int fontSize;
		
		Rect[] rects;
		int[] indexs;
		
		float x;
		float y;
		
		butFunc.onDown = OnBtnDown;
		butFunc.onUp = OnBtnUp;
		butFunc.onExit = OnBtnExit;	
		
		/***************
		 * プロフィール
		 ***************/
		butFunc.onUpAsButton = OnProfile;
		rects = new Rect[2];
        indexs = new int[] { 3 , 4};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		profileBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		
		// The half-size shift that follows moves right and down from the point for (0,1); the farm
		// button later moves left and down from (1,1). This places their outer corners at the
		// top-left and top-right of the screen.
		profileBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,1, background.transform.position.z - 0.0001f));
 		profileBtn.transform.Translate(profileBtn.transform.localScale.x/2.0f , -profileBtn.transform.localScale.y/2.0f , 0);
		profileBtn.transform.parent = GUI.transform;
		profileBtn.layer = 10;
		
		/***************
		 * 倉庫
		 ***************/
 		butFunc.onUpAsButton = OnWarehouse;
		rects = new Rect[2];
        indexs = new int[] { 5 ,6};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		warehouseBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		// Each button in the top row starts at the previous button's center and moves right by its
		// own width. With equal widths w, the centers sit w apart and the buttons touch. From left
		// to right the row is profile, warehouse, clothes, ranking and TV.
		warehouseBtn.transform.position = profileBtn.transform.position;
		warehouseBtn.transform.Translate(warehouseBtn.transform.localScale.x , 0 , 0);
		warehouseBtn.transform.parent = GUI.transform;
		warehouseBtn.layer = 10;
		
		
		
		/***************
		 * 着せ替え
		 ***************/
		butFunc.onUpAsButton = OnClothes;
		rects = new Rect[2];
        indexs = new int[] { 7 , 8};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		clothesBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		clothesBtn.transform.position = warehouseBtn.transform.position;
		clothesBtn.transform.Translate(clothesBtn.transform.localScale.x , 0 , 0);
		clothesBtn.transform.parent = GUI.transform;
		clothesBtn.layer = 10;
		
		/***************
		 * ランキング
		 ***************/
		butFunc.onUpAsButton = OnRanking;
		rects = new Rect[2];
        indexs = new int[] { 9, 10};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		rankingBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		rankingBtn.transform.position = clothesBtn.transform.position;
		rankingBtn.transform.Translate(rankingBtn.transform.localScale.x, 0 , 0);
		rankingBtn.transform.parent = GUI.transform;
		rankingBtn.layer = 10;
		
		/***************
		 * テレビ
		 ***************/
		butFunc.onUpAsButton = OnTv;
		rects = new Rect[2];
        indexs = new int[] { 11, 12};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		tvBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		tvBtn.transform.position = rankingBtn.transform.position;
		tvBtn.transform.Translate(tvBtn.transform.localScale.x , 0 , 0); 
		tvBtn.transform.parent = GUI.transform;
		tvBtn.layer = 10;
		
		/***************
		 * 牧場へ
		 ***************/
		butFunc.onUpAsButton = OnFarm;
		rects = new Rect[2];
        indexs = new int[] { 1 , 2};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		farmBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
 		farmBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1,1, background.transform.position.z - 0.0001f));
 		farmBtn.transform.Translate(-farmBtn.transform.localScale.x/2.0f, -farmBtn.transform.localScale.y/2.0f, 0);
		farmBtn.transform.parent = GUI.transform;
		farmBtn.layer = 10;
		
		/***************
		 * 結婚
		 ***************/
		butFunc.onUpAsButton = OnMarriage;
		rects = new Rect[2];
        indexs = new int[] { 19 , 20};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		marriageBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		// Places marriage to the left of farm with their tops aligned. x moves left by half of
		// each width, and y raises it by the difference of the half heights. A farm button 2 high
		// and a marriage button 1 high give y = 0.5.
		marriageBtn.transform.position = farmBtn.transform.position;
		x = (- farmBtn.transform.localScale.x/2.0f )- ( marriageBtn.transform.localScale.x/2.0f);
 		y = (farmBtn.transform.localScale.y/2.0f ) - (marriageBtn.transform.localScale.y/2.0f);
 		 
		marriageBtn.transform.Translate(x, y , 0);
		marriageBtn.transform.parent = GUI.transform;
		marriageBtn.layer = 10;
		
		rects = new Rect[1];
        indexs = new int[] { 18 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
        warehouseIcon = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		// From the warehouse button's center, the icon goes to that button's lower-left corner and
		// then a third of its own size back inward. Each step moves it 0.0001 nearer the camera.
		// Its collider is off so it does not catch taps itself, and it stays hidden until setInfo
		// sees presents.
		warehouseIcon.transform.position = warehouseBtn.transform.position;
		warehouseIcon.transform.Translate(-warehouseBtn.transform.localScale.x / 2.0f , -warehouseBtn.transform.localScale.y/2.0f  , - 0.0001f);
 		warehouseIcon.transform.Translate(warehouseIcon.transform.localScale.x/3.0f , warehouseIcon.transform.localScale.y/3.0f , -0.0001f);
		warehouseIcon.transform.parent = GUI.transform;
		warehouseIcon.GetComponent<MeshCollider>().enabled = false;
		warehouseIcon.layer = 10;
		warehouseIcon.SetActive(false);

		//ローディング情報ボタン
		butFunc.onUpAsButton = OnBanner;
		rects = new Rect[1];
        indexs = new int[] {21};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
        tutor = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            					textureImagePaths[indexs[0]], baseMaterial,
                                           					 	gData.m_ScaleGUI ,
                                           						 butFunc,
                                           					 	GUIDefine.GUIAnchor.MiddleCenter);
		// After the half-size shift, the tutor's lower-left corner sits at the point
		// setGUI3DPosition returns for (0, 0.1).
		tutor.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,0.1f, background.transform.position.z - 0.0001f));
		x = tutor.transform.localScale.x/2.0f;
		y = tutor.transform.localScale.y/2.0f;
		tutor.transform.Translate(x, y , 0);
		tutor.transform.parent = GUI.transform;
		tutor.layer = 10;
		tutor.SetActive(false);
		
		//吹き出し
		rects = new Rect[1];
        indexs = new int[] {22};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		board = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI ,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		board.transform.position = tutor.transform.position;
		// The board sits directly right of tutor with bottoms aligned. It moves right by half of
		// each width and up by half the height difference.
		x = tutor.transform.localScale.x/2.0f + board.transform.localScale.x/2.0f;
		y = -tutor.transform.localScale.y/2.0f + board.transform.localScale.y/2.0f;
		board.transform.Translate(x, y , 0);
		board.transform.parent = GUI.transform;
		board.layer = 10;
		board.SetActive(false);
		
		fontSize = 38;
		text = string.Empty;
		// Wraps an empty string here. setInfo rewraps the first banner's text with the same font
		// size 38 and a width of 82% of the board's x scale, truncated to int; a scale of 300
		// gives 246.
		text =  CommonFunc.Instance().setAutomaticCarrierReturn3D("",
                         fontSize,(int)(board.transform.localScale.x * 0.82f));
		comment = GUI3DTextBase.Instantiate( 0, text ,new Vector3(0,0,0),
	                                        TextAnchor.MiddleCenter, TextAlignment.Left,fontSize , 
	                                        Color.black,
	                                        textFunc, null );
		comment.transform.position = board.transform.position;
		// From the board's center, the text goes to the board's lower-left corner, then 51.32% of
		// its width right and 57.57% of its height up.
		comment.transform.Translate( - board.transform.localScale.x/2.0f, - board.transform.localScale.y/2.0f , -0.0001f);
		x = board.transform.localScale.x * 0.5132f;
		y = board.transform.localScale.y * 0.5757f; 
		comment.transform.Translate(x, y , 0);
		comment.layer = 10;
		comment.GetComponent<MeshCollider>().enabled = false;
 		comment.transform.parent = GUI.transform;	
		// Replaces the material taken from nullObj; this text material is the one setActive(false)
		// later destroys.
		baseTextMaterial = comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		comment.SetActive(false);
		
		
		//シリアルコード
		butFunc.onUpAsButton = OnSerial;
		rects = new Rect[2];
        indexs = new int[] {23,24};
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexs);
		serialCode = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), rects,
                                            textureImagePaths[indexs[0]], baseMaterial,
                                            gData.m_ScaleGUI,
                                            butFunc,
                                            GUIDefine.GUIAnchor.MiddleCenter);
		
		// The serial button sits directly above tutor with left edges aligned.
		serialCode.transform.position = tutor.transform.position;
		x = -tutor.transform.localScale.x/2.0f + serialCode.transform.localScale.x/2.0f;
		y = tutor.transform.localScale.y/2.0f  + serialCode.transform.localScale.y/2.0f;
		serialCode.transform.Translate(x, y , 0);
		serialCode.transform.parent = GUI.transform;
		serialCode.layer = 10;
		serialCode.SetActive(false);
	}
	
	/// <summary>
	/// Refreshes the optional elements from data stored by the room request. Each one is hidden
	/// first and shown only when its condition holds, so repeated calls always match the latest
	/// data. The banner group shows only the text of bannerInfoList[0], wrapped the same way as in
	/// setBtn.
	/// </summary>
	private void setInfo() {
		
		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		
		warehouseIcon.SetActive(false);
		// A present count of zero or below keeps the icon hidden.
		if(uData.m_user.presentNum > 0){
			warehouseIcon.SetActive(true);
		}
		
		serialCode.SetActive(false);
		if(parentBase.serialCodeFlag){
			serialCode.SetActive(true);
		}
		
		tutor.SetActive(false);
		board.SetActive(false);
		comment.SetActive(false);
		if( parentBase.bannerInfoList.Count > 0){
			tutor.SetActive(true);
			board.SetActive(true);
			comment.SetActive(true);
			// Colliders are switched back on each time the banner group is shown.
			tutor.GetComponent<MeshCollider>().enabled = true;
			board.GetComponent<MeshCollider>().enabled = true;
			
			string text = parentBase.bannerInfoList[0].text;
			int fontSize = 38;
			text =  CommonFunc.Instance().setAutomaticCarrierReturn3D(text,
                         fontSize,(int)(board.transform.localScale.x * 0.82f));
			comment.GetComponent<GUI3DTextBase>().ChangeText(text);
		}
	}
	
	/*******************
	 * ボタン処理
	 *******************/
	private void OnFarm(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		gui.ChangeTexture(0);
 		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		// Selects the own farm type and the user's own id before loading the MainFarm scene.
		gData.setSelectFarmType(FarmType.Own);
		gData.setSelectUserId(uData.m_user.id);
        CommonFunc.Instance().changeScene("MainFarm", true,true);
	}
	
	/// <summary>
	/// Loads the Friend scene on its friend list.
	/// </summary>
	private void OnMarriage(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
        CommonFunc.Instance().changeScene("Friend", true,true);
	}
	
	/// <summary>
	/// Switches to the profile screen in place instead of loading a scene. This room tears itself
	/// down first, the selected user goes back to the current user, and the profile screen is
	/// activated and then told to load that user.
	/// </summary>
	private void OnProfile(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		gui.ChangeTexture(0);
 		MainCamera.GetMainCamera().GetComponent<MainCamera>().setUpdate();
 		setActive(false);
		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		gData.setSelectUserId(uData.m_user.id);//ユーザ情報取得のために一時的にIDを格納しているのでマイユーザーに戻す
 		gData.setHomeKind(HomeKind.Profile);
 		gData.setProfileKind(ProfileKind.None);
 		parentBase.myProfile.setActive(true);
        parentBase.myProfile.scene = myHomeProfile.Scene.SetUser;
	}
	
	/// <summary>
	/// The same in-place switch as the profile, going to the warehouse on its crop tab. The
	/// warehouse's scene is set to SetItem before it is activated.
	/// </summary>
	public void OnWarehouse(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		AppGameData  gData = AppFunc.Instance().getGameData();
		gui.ChangeTexture(0);
 		MainCamera.GetMainCamera().GetComponent<MainCamera>().setUpdate();
		CommonFunc.Instance().debugLog("OnWarehouse");
		setActive(false);
		gData.setHomeKind(HomeKind.Warehouse);
		gData.setWarehouseKind( WarehouseKind.Crop );
		parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetItem;
		parentBase.myWarehouse.setActive(true);
	}
	/// <summary>
	/// In-place switch to the clothes screen, opening the Top category.
	/// </summary>
	public void OnClothes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		gui.ChangeTexture(0);
 		MainCamera.GetMainCamera().GetComponent<MainCamera>().setUpdate();
 		CommonFunc.Instance().debugLog("OnClothes");
		AppUserData  uData = AppFunc.Instance().getUserData();
		setActive(false);
 		AppGameData  gData = AppFunc.Instance().getGameData();
		gData.setHomeKind(HomeKind.Clothes);
		gData.setClothesKind(AvatarCategoryEnum.Top);
		parentBase.myChothes.scene = myHomeClothes.Scene.SetItem;
		parentBase.myChothes.setActive(true);
	}
	
	/// <summary>
	/// Loads the Ranking scene in list mode.
	/// </summary>
	public void OnRanking(GUI3DTextureBase gui){
		CommonFunc.Instance().debugLog("OnRanking");
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		gui.ChangeTexture(0);
 		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		gData.setRankingKind(RankingKind.List);
        CommonFunc.Instance().changeScene("Ranking", true,true);
	}
	
	/// <summary>
	/// Disables touch and requests the forecast with no parameters. The TV window opens in
	/// getRequestWeatherForecast, not here.
	/// </summary>
	public void OnTv(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		gui.ChangeTexture(0);
 		CommonFunc.Instance().debugLog("OnTv");
 		touchChecker.enable = false;
		Hashtable param = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("weather.forecast", param, getRequestWeatherForecast);
	}
	
	/// <summary>
	/// Disables touch and requests the serial campaign list. getRequestSerialList opens the window,
	/// and its close button turns touch back on.
	/// </summary>
	public void OnSerial(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		touchChecker.enable = false;
		Hashtable param = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("serial.list", param, getRequestSerialList);
	}
	
	/// <summary>
	/// Opens the banner list without preselecting an entry.
	/// </summary>
	public void OnBanner(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
 		gui.ChangeTexture(0);
 		setBanner();
	}
	
	/// <summary>
	/// Shows parentBase's banner window with the current banner list, starting at position 0.
	/// bannerId, -1 by default, is passed on to select a specific banner. Touch stays off while the
	/// window is open; its end button plays the back sound, hides the window and re-enables touch.
	/// </summary>
	public void setBanner(int bannerId = -1){
		touchChecker.enable = false;
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
 		parentBase.bannerListWindow.setActive(true);
		parentBase.bannerListWindow.setInfo(parentBase.bannerInfoList,0, bannerId);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		butFunc.onDown = parentBase.bannerListWindow.OnBtnDown;
		butFunc.onExit = parentBase.bannerListWindow.OnBtnExit;
		butFunc.onUp = parentBase.bannerListWindow.OnBtnUp;
		butFunc.onUpAsButton = delegate( GUI3DTextureBase g ){
			SingletonAudio<SoundPlayer>.instance.playSE("back");
			parentBase.bannerListWindow.Hide();	
			touchChecker.enable = true;
            };
		parentBase.bannerListWindow.ChangeEndBtnFunc(butFunc);
		parentBase.bannerListWindow.Rise();	
	}

	
	/// <summary>
	/// Shared press feedback: down shows image 1, while up and exit return to image 0.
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
	/// Drives the room data fetch. SerialList sends user.myroom with invit 7 and moves straight to
	/// waiting, so one request goes out per entry into that state. SerialListWait advances once
	/// ApiRequest's server_request flag is set, clearing the flag and the loading object. UpdateMsk
	/// then turns touch on and removes the load mask.
	/// </summary>
	void Update() {
		switch (scene)
        {
      	  //シリアルコード表示
        	case Scene.SerialList:
			Hashtable param = new Hashtable();
			param.Add("invit", "7");
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.myroom", param, getRequestMyRoom);
			scene = Scene.SerialListWait;
			break;
			
			case Scene.SerialListWait:
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
				CommonFunc.Instance().debugLog("scene MypageDataWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				AppManager.GetAppManager().loadAndServerObjActive(false);
				scene = Scene.UpdateMsk;
			}
			break;
      	  	case Scene.UpdateMsk:
			touchChecker.enable = true;
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
            break; 
        	case Scene.Update:
            break;
        }
	}
    /// <summary>
    /// Any tap resets the camera through MainCamera.setInitPosition.
    /// </summary>
    void Tapped()
    {
         Touch touch = Input.GetTouch(0);
        MainCamera.setInitPosition();
    }
    
    /// <summary>
    /// Pans the camera by the finger's movement since TouchChecker's previous touch, converted to
    /// world units. It then clamps the camera so the view stays on the background.
    /// </summary>
    void Swiped()
    {
       CommonFunc.Instance().debugLog("Swiped");
		camSize = Camera.main.orthographicSize;
		// Half the screen height in pixels spans camSize world units. At 960 pixels and size 6
		// that is 80 pixels per unit, so a 40-pixel drag moves the camera 0.5 units, opposite to
		// the finger.
		float pixelPerUnitZ = scrHeight / 2.0f / camSize ;
        Touch t = Input.GetTouch(0);
        float x;
        float y;
        float z;
        GameObject mainCamera = MainCamera.GetMainCamera().gameObject;
        UnityEngine.Vector2 info = touchChecker.GetComponent<TouchChecker>().prevTouchPos;
        UnityEngine.Vector2 delta = new UnityEngine.Vector2(t.position.x - info.x,t.position.y - info.y);
        x = mainCamera.transform.position.x - delta.x / pixelPerUnitZ;
        y = mainCamera.transform.position.y - delta.y / pixelPerUnitZ;
        z = mainCamera.transform.position.z;        
        
        // The camera moves before the clamp so that the viewport corners below are measured at the
        // new spot.
        mainCamera.transform.position = new Vector3(x,y,z);

		//カメラの移動範囲を制限する
        UnityEngine.Vector2 cameraStart = (UnityEngine.Vector2)((UnityEngine.Camera)mainCamera.GetComponent<Camera>()).ViewportToWorldPoint(new UnityEngine.Vector2(0,0)); 
        UnityEngine.Vector2 cameraEnd = (UnityEngine.Vector2)((UnityEngine.Camera)mainCamera.GetComponent<Camera>()).ViewportToWorldPoint(new UnityEngine.Vector2(1,1)); 
        AppGameData  gData = AppFunc.Instance().getGameData();

		GameObject gameObj = background;
       	// World-space rectangle of the background, built from its center and scale.
       	Rect rect = new Rect(gameObj.transform.position.x - gameObj.transform.localScale.x/2.0f,gameObj.transform.position.y - gameObj.transform.localScale.y/2.0f,gameObj.transform.localScale.x,gameObj.transform.localScale.y);
        float cameraGameScreenWidth  = Mathf.Abs(cameraEnd.x - cameraStart.x);
        float cameraGameScreenHeight = Mathf.Abs(cameraEnd.y - cameraStart.y);

        // Compares how many world units per screen-rect unit the view spans horizontally and
        // vertically, then trims the larger span to the smaller ratio. A view 20 by 10 over an
        // m_screenRect of 10 by 10 gives ratios 2 and 1, so the width becomes 10 and each side
        // moves in by 5.
        float cameraGameScreenScale = cameraGameScreenWidth / gData.m_screenRect.width ;
        float cameraGameScale = cameraGameScreenHeight / gData.m_screenRect.height;
        
        //カメラの方が縦長だったら
        if(cameraGameScreenScale > cameraGameScale){  
            float changeWidth = cameraGameScreenWidth;
            cameraGameScreenWidth = gData.m_screenRect.width * cameraGameScale;
            changeWidth -= cameraGameScreenWidth;
            cameraStart =  new UnityEngine.Vector2(cameraStart.x + changeWidth/2.0f , cameraStart.y);
            cameraEnd =  new UnityEngine.Vector2(cameraEnd.x - changeWidth/2.0f , cameraEnd.y);
        }else if(cameraGameScreenScale < cameraGameScale){//カメラの方が横長だったら
            float changeHeight = cameraGameScreenHeight;
            cameraGameScreenHeight = gData.m_screenRect.height * cameraGameScreenScale;
            changeHeight -= cameraGameScreenHeight;
            cameraStart = new UnityEngine.Vector2(cameraStart.x  , cameraStart.y + changeHeight / 2.0f);
            cameraEnd =  new UnityEngine.Vector2(cameraEnd.x  , cameraEnd.y - changeHeight / 2.0f); 
        }

        // If the view's left edge lies past the background's left edge, the camera is centered so
        // the two edges align; right, bottom and top work the same way. Right and top are checked
        // last, so when the background is smaller than the view in one direction, those edges
        // decide.
        if(rect.x > cameraStart.x){       
            x = (float)rect.x + cameraGameScreenWidth/2.0f;
        }
        
        if(rect.x + rect.width < cameraEnd.x){
            x = (float)rect.x + rect.width - cameraGameScreenWidth/2.0f;
        }
        
        if(rect.y > cameraStart.y)
        {
            y = (float)rect.y + cameraGameScreenHeight/2.0f;
        }
        
        if(rect.y + rect.height < cameraEnd.y)
        {
            y = (float)rect.y + rect.height - cameraGameScreenHeight/2.0f;
        }

        mainCamera.transform.position = (new Vector3(x,y,z));
        

    }
	
	/// <summary>
	/// Widens the view by zoomSpd pixels' worth of world units, capped at zoomMax; at 960 pixels
	/// and size 6, 20 / 80 adds 0.25 to make 6.25. It then clamps the position to the background as
	/// Swiped does, but without the aspect trimming.
	/// </summary>
	void PinchedIn()
	{
		CommonFunc.Instance().debugLog("PinchedIn");		
		camSize = Camera.main.orthographicSize;
		float pixelPerUnitZ = scrHeight / 2.0f / camSize;
		float x;
		float y;
		float z;
			         
		float changeCamSize = camSize + zoomSpd / pixelPerUnitZ;
		if(zoomMax <= changeCamSize){
			changeCamSize = zoomMax;
		} 
		Camera.main.orthographicSize = changeCamSize; 
		
        //ピンチインでカメラを引いた時にゲーム外が映るのでそれの対処
		GameObject mainCamera = MainCamera.GetMainCamera().gameObject;

        x = mainCamera.transform.position.x;
        y = mainCamera.transform.position.y;
        z = mainCamera.transform.position.z;        
        
        mainCamera.transform.position = new Vector3(x,y,z);
 
		//カメラの移動範囲を制限する
        UnityEngine.Vector2 cameraStart = (UnityEngine.Vector2)((UnityEngine.Camera)mainCamera.GetComponent<Camera>()).ViewportToWorldPoint(new UnityEngine.Vector2(0,0)); 
        UnityEngine.Vector2 cameraEnd = (UnityEngine.Vector2)((UnityEngine.Camera)mainCamera.GetComponent<Camera>()).ViewportToWorldPoint(new UnityEngine.Vector2(1,1)); 
        //カメラ縮小時のカメラのサイズ計算
        AppGameData  gData = AppFunc.Instance().getGameData();
		GameObject gameObj = background;
       	Rect rect = new Rect(gameObj.transform.position.x - gameObj.transform.localScale.x/2.0f,gameObj.transform.position.y - gameObj.transform.localScale.y/2.0f,gameObj.transform.localScale.x,gameObj.transform.localScale.y);
        // カメラ比率計算
        float cameraGameScreenWidth = Mathf.Abs(cameraEnd.x - cameraStart.x);
        float cameraGameScreenHeight = Mathf.Abs(cameraEnd.y - cameraStart.y);   
        
        if(rect.x > cameraStart.x){       
            x = (float)rect.x + cameraGameScreenWidth/2.0f;
        }
        
        if(rect.x + rect.width < cameraEnd.x){
            x = (float)rect.x + rect.width - cameraGameScreenWidth/2.0f;
        }
        
        if(rect.y > cameraStart.y)
        {
            y = (float)rect.y + cameraGameScreenHeight/2.0f;
        }
        
        if(rect.y + rect.height < cameraEnd.y)
        {
            y = (float)rect.y + rect.height - cameraGameScreenHeight/2.0f;
        }

        mainCamera.transform.position = (new Vector3(x,y,z));
	}
	
	/// <summary>
	/// Mirror of PinchedIn: narrows the view by the same step, never below zoomMin, then clamps the
	/// position again.
	/// </summary>
	void PinchedOut()
	{
		CommonFunc.Instance().debugLog("PinchedOut");		
		camSize = Camera.main.orthographicSize;
		float pixelPerUnitZ = scrHeight / 2.0f / camSize;
		float x;
		float y;
		float z;
		
		float changeCamSize = camSize - zoomSpd / pixelPerUnitZ;
		if(zoomMin > changeCamSize){
			changeCamSize = zoomMin;
		} 
		Camera.main.orthographicSize = changeCamSize; 

		GameObject mainCamera = MainCamera.GetMainCamera().gameObject;

        x = mainCamera.transform.position.x;
        y = mainCamera.transform.position.y;
        z = mainCamera.transform.position.z;        
        
        mainCamera.transform.position = new Vector3(x,y,z);
 
		//カメラの移動範囲を制限する
        UnityEngine.Vector2 cameraStart = (UnityEngine.Vector2)((UnityEngine.Camera)mainCamera.GetComponent<Camera>()).ViewportToWorldPoint(new UnityEngine.Vector2(0,0)); 
        UnityEngine.Vector2 cameraEnd = (UnityEngine.Vector2)((UnityEngine.Camera)mainCamera.GetComponent<Camera>()).ViewportToWorldPoint(new UnityEngine.Vector2(1,1)); 
        //カメラ縮小時のカメラのサイズ計算
        AppGameData  gData = AppFunc.Instance().getGameData();
		GameObject gameObj = background;
       	Rect rect = new Rect(gameObj.transform.position.x - gameObj.transform.localScale.x/2.0f,gameObj.transform.position.y - gameObj.transform.localScale.y/2.0f,gameObj.transform.localScale.x,gameObj.transform.localScale.y);
        // カメラ比率計算
        float cameraGameScreenWidth = Mathf.Abs(cameraEnd.x - cameraStart.x);
        float cameraGameScreenHeight = Mathf.Abs(cameraEnd.y - cameraStart.y);   
        
        if(rect.x > cameraStart.x){       
            x = (float)rect.x + cameraGameScreenWidth/2.0f;
        }
        
        if(rect.x + rect.width < cameraEnd.x){
            x = (float)rect.x + rect.width - cameraGameScreenWidth/2.0f;
        }
        
        if(rect.y > cameraStart.y)
        {
            y = (float)rect.y + cameraGameScreenHeight/2.0f;
        }
        
        if(rect.y + rect.height < cameraEnd.y)
        {
            y = (float)rect.y + rect.height - cameraGameScreenHeight/2.0f;
        }

        mainCamera.transform.position = (new Vector3(x,y,z));
	}
	
	/// <summary>
	/// Handles user.myroom and does nothing when serverRequestState rejects the result. On code 0
	/// the response refreshes presents, the banner list, the serial flag and the SNS texts. Each is
	/// reset first, so a missing key leaves it empty or false, and then setInfo updates the screen.
	/// Any other code shows an error whose button loads the Title scene.
	/// </summary>
	public void getRequestMyRoom(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestMyRoom");
		
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			
			CommonFunc.Instance().debugLog("RequestMyRoom ok");
			AppGameData  gData = AppFunc.Instance().getGameData();
			AppUserData  uData = AppFunc.Instance().getUserData();
			IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			// プレゼント情報
			if(data.Contains("present") && data["present"] != null){
				IDictionary present = (IDictionary)data["present"];
				uData.setPresentStatus(present, null);
			} 
			
			// バナー情報取得　
			parentBase.bannerInfoList.Clear();
			if(data.Contains("banner") && data["banner"] != null){
				IList bannerInfo = (IList)data["banner"];
				gData.setBannerInfo(ref parentBase.bannerInfoList,bannerInfo);
				
			}
			
			parentBase.serialCodeFlag = false;
			if(data.Contains("serial") && data["serial"] != null){
				// The JSON value is parsed through its string form, so a boolean true becomes
				// "True" and parses back to true.
				parentBase.serialCodeFlag = bool.Parse(data["serial"].ToString());
			} 
			
			AppManager.GetAppManager().snsInfo.description = string.Empty;
			AppManager.GetAppManager().snsInfo.postText = string.Empty;
			if(data.Contains("sns") && data["sns"] != null){
				IDictionary twInfo = (IDictionary) data["sns"];
				gData.setSNSInfo( ref AppManager.GetAppManager().snsInfo,twInfo);
			} 
			
			setInfo();
			
			// A pending banner id opens that banner only if it appears in the new list. Either way
			// it is reset to -1, so it applies only once.
			if(gData.m_roomBannerId != -1){
				foreach (bannerInfo b in parentBase.bannerInfoList){
					if(b.id != gData.m_roomBannerId){
						continue;
					}
					setBanner(gData.m_roomBannerId);
					break;
				}
			}
			gData.setRoomBannerId(-1);
		}else{
			AppManager.GetAppManager().isActiveFarmMask(false);
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = "マイルーム取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			butFunc.onUpAsButton = delegate( GUI3DTextureBase g ){
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("Title", true, true);
            };
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(butFunc);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
	
	/// <summary>
	/// Handles serial.list. The list on parentBase is cleared before the code is checked, so a
	/// failed request leaves it empty. Closing the window on success, or acknowledging the error,
	/// sets scene back to SerialList so Update fetches room data again, and turns touch back on.
	/// </summary>
	public void getRequestSerialList(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestSerialList");
		 
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		
		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		parentBase.serialInfoList.Clear();
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			
			CommonFunc.Instance().debugLog("RequestSerialList ok");
			IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			if(data.Contains("list") && data["list"] != null){
				IList list = (IList)data["list"];
				gData.setSerialCampaign(ref parentBase.serialInfoList,list);
			}
			// The window is enabled before it is filled with the parsed list.
			parentBase.serialListWindow.setActive(true);
			parentBase.serialListWindow.setInfo(parentBase.serialInfoList);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			butFunc.onDown = parentBase.serialListWindow.OnBtnDown;
			butFunc.onExit = parentBase.serialListWindow.OnBtnExit;
			butFunc.onUp = parentBase.serialListWindow.OnBtnUp;
			butFunc.onUpAsButton = delegate( GUI3DTextureBase g ){
			SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentBase.shortMenu.shortMenuActive(true, false);
				parentBase.serialListWindow.Hide();
				scene = Scene.SerialList;
				touchChecker.enable = true;
				};
			parentBase.serialListWindow.ChangeEndBtnFunc(butFunc);
			parentBase.serialListWindow.Rise();	
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = "シリアルコード情報エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			butFunc.onUpAsButton = delegate( GUI3DTextureBase g ){
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                scene = Scene.SerialList;
                touchChecker.enable = true;
            };
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(butFunc);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
 	}	 
	/// <summary>
	/// Handles weather.forecast. On success, each entry of the weather list becomes a
	/// WeatherForecastInfo dated with the response's today value, or a fixed default string when
	/// that key is absent. The list goes to parentBase.myTV, which is then shown. On error, the
	/// dialog's button resets the selected user to the current user and reloads the myHome scene.
	/// </summary>
	public void getRequestWeatherForecast(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestWeatherForecast");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}		
		AppManager.GetAppManager().loadAndServerObjActive(false);
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
 		AppGameData  gData = AppFunc.Instance().getGameData();
		AppUserData  uData = AppFunc.Instance().getUserData();
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			CommonFunc.Instance().debugLog("RequestWeatherForecast ok");
			IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			string today = "1970-01-01";
			if( data.Contains("today") && data["today"] != null){
				today = data["today"].ToString();
			}
			
			int[] dateArray = new int[6];
			dateArray = CommonFunc.Instance().splitDateTime(today + " 00:00:00",false);
			List<WeatherForecastInfo> weatherForecast = new List<WeatherForecastInfo>();
			IList weather =  (IList)data["weather"];
			foreach(object elem in weather)
			{
				WeatherForecastInfo info = new WeatherForecastInfo();
				info.date = today;
				CommonFunc.Instance().debugLog(info.date);
				// Each element must be an integer in string form, since int.Parse throws on
				// anything else; the number is cast straight to WeatherEnum.
				info.forecast = (WeatherEnum)int.Parse(elem.ToString());
				CommonFunc.Instance().debugLog(info.forecast);
				weatherForecast.Add(info);
			}
			parentBase.myTV.setActive(true);
			parentBase.myTV.setInfo(weatherForecast);	
			parentBase.myTV.Rise();	
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> butFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string text = "天気情報エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(text);
			butFunc.onUpAsButton = delegate( GUI3DTextureBase g ){
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                gData.setSelectUserId(uData.m_user.id);//ユーザ情報取得のために一時的にIDを格納しているのでマイユーザーに戻す
                CommonFunc.Instance().changeScene("myHome", true, true);
            };
            
 			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(butFunc);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		} 
						
	}
}
