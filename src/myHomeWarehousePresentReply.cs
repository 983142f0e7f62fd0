/*
 * Shows a slide-in popup in which the user writes a short thank-you message for a received present
 * and posts it to a server board. The panel is set up in stages: Instantiate calls Init once,
 * setActive(true) builds the whole widget tree through InitView, setInfo stores the target id and
 * shows the default text, and Rise slides the panel up from below the screen. Update polls the
 * touch keyboard while editing and moves the panel each frame. OnWrite sends the text with the id
 * through ApiRequest, and getRequestBBWrite reports success or shows an error window whose OK
 * button slides the panel away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;        // List<T>を使用
using MiniJSON;

public class myHomeWarehousePresentReply : MonoBehaviour
{
   	/// <summary>
   	/// Hidden widget that uses the first atlas entry; it exists mainly so its renderer's shared
   	/// material can replace baseMaterial for the widgets built after it.
   	/// </summary>
   	public GameObject				nullpopBG;
    /// <summary>
    /// The owning home screen; its shortMenu is toggled when the panel is shown or hidden, and its
    /// myWarehouse scene is reset after an error.
    /// </summary>
    public myHomeBase               parentBase              { get; private set; }   // 倉庫クラス参照用
    public GameObject GUI { get; private set; }
    
    public GameObject endBtn { get; private set; }	        			            //閉じるボタン
    public GameObject explainObj { get; private set; }
    public GameObject explainObj00 { get; private set; }
	public GameObject title { get; private set; }
    public GameObject commentBG { get; private set; }
    public GameObject commentObj { get; private set; }
    public GameObject commentBtn { get; private set; }
    public GameObject writeBtn { get; private set; }
    /// <summary>
    /// Pieces of the nine-slice popup window, filled by setNinePlanePopWindow under parentPopBG.
    /// </summary>
    public List<GameObject> popBGs = null;
    public GameObject parentPopBG = null;
    public Material matPopBG = null;
    /// <summary>
    /// Starts as a fraction of the screen width and is multiplied by it in Init, so Init must run
    /// only once per instance or the size is scaled twice.
    /// </summary>
    public float popBGWidth = 0.5375f;				//ポップウィンドウ横のピクセル数
    public float popBGHeight = 0.80291f;			//ポップウィンドウ縦のピクセル数
    /// <summary>
    /// True while Update is moving the panel; cleared when the rise or hide reaches its end.
    /// </summary>
    public bool isAnime         { get; private set; }   //アニメーションしてるか
    /// <summary>
    /// 1 while rising and -1 while hiding; Update's switch reads it to pick the stop test.
    /// </summary>
    public int dirAnime         { get; private set; }   //アニメーション方向
    /// <summary>
    /// Distance added to the panel's y on each frame; positive rises, negative sinks.
    /// </summary>
    public float moveY          { get; private set; }   //移動量Y
    /// <summary>
    /// Offset that puts the panel just below the screen, computed in InitView and applied by
    /// SetInitPosition.
    /// </summary>
    public float initPosY       { get; private set; }
    /// <summary>
    /// Base speed per frame; Init overwrites any value set in the inspector with 100.
    /// </summary>
    public float 		consMoveY;			//動き速度定数
	public bool				initCreateFlag=true;
	
	//テクスチャー
	public string[] textureImagePaths;	//テクスチャー画像の名前指定
	public Texture2D[] texBase;
	public Texture2D texMain = null;
	/// <summary>
	/// Atlas rectangles in the same order as textureImagePaths, so an index into the path array
	/// also selects the matching part of texMain.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

	public GameObject				CurtainDefault3D { get; private set; }
	public GameObject				CurtainKeyboard3D { get; private set; }		//キーボードでカーテン

    /// <summary>
    /// Current comment text; after keyboard input it holds the wrapped form with inserted line
    /// breaks, which OnEdit and OnWrite strip again.
    /// </summary>
    public string tempComment = null;
    
    /// <summary>
    /// Handle to the open system keyboard; Update reads it only while iskBoard is true.
    /// </summary>
    private TouchScreenKeyboard	keyBoard;           //  キーボードフラグ
    bool iskBoard = false;           //  キーボード

	/// <summary>
	/// Builds a new GameObject under the parent, adds this component and runs Init, so callers get
	/// a ready but inactive instance.
	/// </summary>
	public static myHomeWarehousePresentReply Instantiate(myHomeBase parent){
		GameObject obj = new GameObject("myHomeWarehousePresentReply");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeWarehousePresentReply>();
		obj.GetComponent<myHomeWarehousePresentReply>().Init(parent);
		return obj.GetComponent<myHomeWarehousePresentReply>();
	}
   	/// <summary>
   	/// Id of the recipient, stored by setInfo and sent as the "ouid" parameter when posting.
   	/// </summary>
   	public int ouid = 0;
    //　初期化
    public void Init(myHomeBase parent)
    {
        // The two size fields are scaled here from screen fractions to screen units; InitView's
        // layout relies on the scaled values.
        parentBase = parent;
        consMoveY = 100;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        //　ゲームデータ
        AppGameData gameData = AppFunc.Instance().getGameData();

        // The panel starts inactive and is built only when setActive(true) runs.
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Releases the generated atlas and materials, then runs the hide path of setActive for the
    /// remaining objects.
    /// </summary>
    public void OnDestroy()
    {
    	//解放
    	Destroy(texMain);
    	Destroy(baseMaterial);
    	Destroy(baseTextMaterial);
    	setActive(false);
    }

    //　表示設定
    public void setActive(bool isActive)
    {
        // Turning off destroys the generated atlas, materials and every widget under GUI, so each
        // later show rebuilds them all in InitView.
        gameObject.SetActive(isActive);
        if(isActive == false) {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            // CurtainDefault3D is never parented under GUI in InitView, so it has to be destroyed
            // on its own.
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
             // 共通UI
            parentBase.shortMenu.shortMenuActive(true, false);
        }
        else {
            
            // Builds the widgets before the loading indicator is turned off, so the panel is
            // complete when it becomes usable.
            InitView();
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false);
            // 共通UI
            parentBase.shortMenu.shortMenuActive(false, false);
        }
    }
    //ビュー初期化
    public void InitView() {
        // Creates every widget under a fresh GUI root and a popup window centered on the screen;
        // it must run again after each setActive(false) because that call destroys all of them.
        AppGameData gameData = AppFunc.Instance().getGameData();        
        AppUserData userData = AppFunc.Instance().getUserData();        

        // ボタンファンクション
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textFunctions = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> functions = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 pos = new Vector3(0f,0f,0f);
		string str=null;

        GUI = new GameObject(@"GUI");
        GUI.transform.parent = this.transform;

		//ポップウィンドウ作成
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		// Default message shown in the comment box until the user edits it.
		tempComment = "素敵なプレゼントをありがとう！";
		initCreateFlag=false;

		//-------------------------------------------------------------------------------
		//画像設定
		//-------------------------------------------------------------------------------
        textureImagePaths = new string[] {
	   		"Image/null",
            "Image/black_alpha",
            "Image/GUI/Item/item_s",
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
            "Image/GUI/Parts/parts_002",
            "Image/GUI/Parts/parts_003",
            "Image/GUI/Button/button_028_0",
            "Image/GUI/Button/button_028_1",
            "Image/GUI/Button/button_056_0",
            "Image/GUI/Button/button_056_1",
            "Image/GUI/Parts/parts_067",
        };

        //テクスチャーに登録　ゲームオブジェクト作成
        texBase = new Texture2D[textureImagePaths.Length];
        // The fourteen images are loaded from Resources and packed into one atlas so that every
        // widget can share one material.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        texMain = new Texture2D(0, 0);
        // PackTextures uses 1 pixel of padding and a 4096 maximum size and returns one UV
        // rectangle per input image, in input order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // The source images are no longer needed once packed, so the references are dropped and a
        // collection is forced.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();
        //-------------------------------------------------------------------------------
        //テクスチャ処理
        //-------------------------------------------------------------------------------
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // Builds the nine-slice popup of popBGWidth by popBGHeight under parentPopBG; the other
        // widgets are laid out relative to its position.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_002_0"],textureData.popTexture["window_002_0"],popBGWidth,popBGHeight,0, 1.0f, popBGs, textureData.popRcUvs["window_002_0"], parentPopBG, gameData.m_ScaleGUI , matPopBG, FilterMode.Bilinear,false, functions);
		
		// Places the window at the middle of the screen (0.5, 0.5) at depth 5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));

		//----------------------------------------------------------------
		//真っ黒画像差し込み
         Rect[]      tmpRc   = new Rect[1];
        int[] tmpArray = new int[1];
        tmpArray = new int[] { 0};
        // getGUI3DRectArray picks the atlas rectangles for the listed indices; index 0 here
        // matches the first path in textureImagePaths.
        tmpRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpArray);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 5.0f), tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        nullpopBG.transform.parent = GUI.transform;
        // From here on, widgets are built with the material taken from this renderer rather than
        // the one created above.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);


        tmpRc = new Rect[1];
        tmpArray = new int[] { 1 };
        tmpRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpArray);

        // Full-screen backdrop using atlas entry 1, placed just behind the window's depth and
        // shown only while the panel is up.
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);

        //タイトル
        int fontSize = 52;
        pos = new Vector3(0f,0f,0f);
        str = "送ってくれたユーザに\nお礼を書きましょう。";
		// Widgets are placed in two steps: move to the window center, translate by half the size
		// to the lower-left corner, then translate by fractions of the size. For the title, with
		// popBGHeight of 800 it ends 0.92 × 800 − 400 = 336 above the center, horizontally
		// centered.
		title = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, textFunctions, null);
        title.transform.position = parentPopBG.transform.position;
        // The −0.0001 z step puts each widget slightly in front of the window so it draws on top.
        title.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);

        float tmpX = popBGWidth * 0.5f;
        float tmpY = popBGHeight * 0.92f;
        title.transform.Translate(new Vector3(tmpX,tmpY,0));
        // Layer 2 is Unity's Ignore Raycast layer, so the text does not catch taps meant for
        // buttons.
        title.layer = 2;
        title.transform.parent = GUI.transform;
        // The title's material is reused by the later text widgets so they share one material.
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        //----------------------------------------------------------------

        //コメントボックス
		tmpRc=new Rect[1];
        // Atlas entry 13 is the comment box background, enlarged by 1.3 and centered at 65% of the
        // window height.
        tmpArray = new int[] { 13 };
      	tmpRc=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpArray);
        commentBG = GUI3DTextureBase.Instantiate(0, pos, tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        commentBG.transform.position = parentPopBG.transform.position;
        commentBG.transform.localScale = new Vector3(commentBG.transform.localScale.x * 1.3f, commentBG.transform.localScale.y * 1.3f, commentBG.transform.localScale.z);
        commentBG.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
        tmpX = popBGWidth * 0.5f;
        tmpY = popBGHeight * 0.65f;
        commentBG.transform.Translate(new Vector3(tmpX,tmpY,0));
        commentBG.transform.parent = GUI.transform;
        
        fontSize = 50;
        pos = new Vector3(0f, 0f, 0f);
        str = string.Empty;
        // Empty until setInfo or keyboard input writes the wrapped comment into it.
        commentObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, textFunctions, baseTextMaterial);
        commentObj.transform.position = commentBG.transform.position;
        commentObj.transform.Translate(0f, 0f, -0.0001f);
        commentObj.layer = 2;
        commentObj.transform.parent = GUI.transform;
        
        //》ボタン
        functions.onDown = OnBtnDown;
        functions.onUp = OnBtnUp;
        functions.onExit = OnBtnExit;
        // The comment button (entries 9 and 10) opens the keyboard on release.
        functions.onUpAsButton = OnEdit;
        
        tmpRc = new Rect[2];
        tmpArray = new int[] { 9, 10 };
        tmpRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpArray);
        commentBtn = GUI3DTextureBase.Instantiate(0, pos, tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        commentBtn.transform.position = parentPopBG.transform.position;
        commentBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
        tmpX = popBGWidth * 0.3f;
        tmpY = popBGHeight * 0.4f;
        commentBtn.transform.Translate(new Vector3(tmpX,tmpY,0));
        commentBtn.transform.parent = GUI.transform;
        
        // The write button (entries 11 and 12) keeps the same down, up and exit handlers; only the
        // release handler changes to OnWrite.
        functions.onUpAsButton = OnWrite;
        tmpRc = new Rect[2];
        tmpArray = new int[] { 11, 12 };
        tmpRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpArray);
        writeBtn = GUI3DTextureBase.Instantiate(0, pos, tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        writeBtn.transform.position = parentPopBG.transform.position;
        writeBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
        tmpX = popBGWidth * 0.75f;
        tmpY = popBGHeight * 0.4f;
        writeBtn.transform.Translate(new Vector3(tmpX,tmpY,0));
       writeBtn.transform.parent = GUI.transform;

        // The handlers are cleared after the buttons are built; the explanation text below is
        // created with none set.
        functions.onUpAsButton = null;
        functions.onDown = null;
        functions.onUp = null;
        functions.onExit = null;
        
        //小文字 下側
        fontSize = 46;
        pos = new Vector3(0f,0f,0f);
        str = string.Empty;
		// Status line under the buttons; the success path of getRequestBBWrite writes into it.
		explainObj = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, textFunctions, baseTextMaterial);
        explainObj.transform.position = parentPopBG.transform.position;
        
        explainObj.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
        tmpX = popBGWidth * 0.5f;
        tmpY = popBGHeight * 0.3f;
        explainObj.transform.Translate(new Vector3(tmpX,tmpY,0));
        explainObj.layer = 2;
        explainObj.transform.parent = GUI.transform;

        
        //》ボタン
        functions.onDown = OnBtnDown;
        functions.onUp = OnBtnUp;
        functions.onExit = OnBtnExit;
        // The close button (entries 5 and 6) slides the panel away through OnNo.
        functions.onUpAsButton = OnNo;
        
        tmpRc = new Rect[2];
        tmpArray = new int[] { 5, 6 };
        tmpRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tmpArray);
        endBtn = GUI3DTextureBase.Instantiate(0, pos, tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        endBtn.transform.position = parentPopBG.transform.position;
        endBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
        tmpX = popBGWidth * 0.5f;
        tmpY = popBGHeight * 0.12f;
        endBtn.transform.Translate(new Vector3(tmpX,tmpY,0));
        endBtn.transform.parent = GUI.transform;
        
        // Half the window height plus half the screen height, negated, moves the panel's center so
        // the window sits just below the screen. With a window height of 1542 and a screen height
        // of 1920 this gives −1731.
        initPosY = -( popBGHeight + gameData.m_screen_height ) / 2;
        
		functions.onUpAsButton = null;
        functions.onDown = null;
        functions.onUp = null;
        functions.onExit = null;

        tmpRc = new Rect[1];
        tmpArray = new int[] { 1};
      	tmpRc=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpArray);
        // Second backdrop at z −9.5, in front of the panel, shown only while the touch keyboard is
        // open.
        CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, pos, tmpRc, textureImagePaths[tmpArray[0]], baseMaterial, gameData.m_ScaleGUI, functions);
        CurtainKeyboard3D.transform.Translate(0, 0, -9.5f);
        CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainKeyboard3D.transform.parent = GUI.transform;

        CurtainKeyboard3D.SetActive(false);
    }
    
    //set各情報
    public void setInfo( int ouid )
    {
    	// Needs InitView to have run, since it writes into commentObj and measures commentBG.
    	string tempStr = string.Empty;
		int fontSize=50;
        this.ouid = ouid;

        tempStr = tempComment;
  		// Wraps the text at font size 50 to 95% of the comment box's x scale; the wrapped copy is
  		// only displayed, and tempComment itself is not changed here.
  		tempStr=CommonFunc.Instance().setAutomaticCarrierReturn3D(tempStr, fontSize, (int)(commentBG.transform.localScale.x*0.95f));

		commentObj.GetComponent<GUI3DTextBase>().ChangeText(tempStr);

    }
       public void OnNo(GUI3DTextureBase gui){

    	
		SingletonAudio<SoundPlayer>.instance.playSE("back");
        // Resets the close button to its normal image before the panel starts sinking.
        gui.ChangeTexture(0);
        Hide();
    }
    public void OnEdit(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnEdit");
        // Opens the keyboard only once; Update clears iskBoard when input ends, which allows
        // another open.
        if(iskBoard == false) {
            string			tmpStr=string.Empty;
            CommonFunc.Instance().debugLog("key");
            iskBoard = true;
            // Line breaks added by the wrapping are removed so the keyboard shows the plain text.
            tmpStr=tempComment.Replace("\n", "");
            keyBoard=TouchScreenKeyboard.Open( tmpStr, TouchScreenKeyboardType.Default);
            CurtainKeyboard3D.SetActive(true);
        }

    }
        public void OnWrite(GUI3DTextureBase gui){
            // Removes the wrapping line breaks so the server gets the comment as typed.
            tempComment = tempComment.Replace( "\n", "" );

    	
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
        gui.ChangeTexture(0);

        CommonFunc.Instance().debugLog("OnWrite");
        // The indicator stays on until getRequestBBWrite or the end of a hide animation turns it
        // off.
        CommonFunc.Instance().loadScreenIndicator(true);

        Hashtable parameter = new Hashtable();

        CommonFunc.Instance().debugLog(ouid);
        parameter.Add("ouid", ouid.ToString());
        parameter.Add("text", tempComment);
        // The reply is handled asynchronously by getRequestBBWrite.
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.post_topic", parameter, getRequestBBWrite);
    }
    //ボタンのダウン
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
    }
    //ボタンのアップ
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }
    //ボタンから離れた
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }
    //　アニメーションを行いながら表示
    public void Rise()
    {
        // Uses widgets built by InitView, so setActive(true) has to run before Rise.
        CurtainDefault3D.SetActive(true);
        // Translate is relative, so this works only when the panel starts at the origin; the end
        // of the hide in Update resets it there.
        SetInitPosition();
        gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        // With consMoveY at 100 and a start of −1731, the panel passes y = 0 on the 18th frame
        // (−1731 + 1800 = 69) and is snapped to the origin.
        moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);

    }
    
    //　アニメーションを行いながら非表示
    public void Hide()
    {
        // Flips the direction and sets the downward speed, so a hide that starts during the rise
        // also moves down.
        dirAnime = -1;
        // The sinking speed scales with the GUI rect height and is five times the base step.
        moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        isAnime = true;
    }

    public void SetInitPosition()
    {
        gameObject.transform.Translate(0, initPosY, 0);
    }

    //　フレーム毎の更新処理
    void Update()
    {
        // While the keyboard is open it is polled every frame, because TouchScreenKeyboard reports
        // completion only through its fields.
        if(iskBoard == true) {

            // 入力が完了したか？
            if( keyBoard.done == true ){
                // キャンセルしたか？
                if( keyBoard.wasCanceled == false ){

                    CommonFunc.Instance().debugLog("key");
                    string		tmpStr=null;
					int fontSize=50;
                    tmpStr=keyBoard.text;

					tmpStr=tmpStr.Replace( "\n", "" );
                    // Input is capped at 32 characters after removing line breaks; a 40-character
                    // entry keeps only its first 32.
                    if( tmpStr.Length > 32 ){
                        tmpStr = tmpStr.Substring( 0, 32 );
                    }

					//str取得
					tmpStr=CommonFunc.Instance().setAutomaticCarrierReturn3D(tmpStr,fontSize, (int)(commentBG.transform.localScale.x*0.95f));
                    // The wrapped form is stored, so it contains line breaks that OnEdit and
                    // OnWrite strip later.
                    tempComment = tmpStr;
					commentObj.GetComponent<GUI3DTextBase>().ChangeText(tmpStr);

                }
                // Input has ended either way, so the flag, keyboard backdrop and keyboard are
                // cleared.
                iskBoard = false;
                CurtainKeyboard3D.SetActive(false);
               
                keyBoard.active = false;
            }
            else
                if ( ! TouchScreenKeyboard.visible ){
                iskBoard = false;
                CurtainKeyboard3D.SetActive(false);
                
                keyBoard.active = false;
            }

        }

        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();

            // The step is applied per frame without scaling by frame time, so the speed depends on
            // the frame rate.
            gameObject.transform.Translate(0, moveY, 0);
            switch (dirAnime)
            {
                case 1:
                    if (moveY > 0)
                    {
                        // Stops on the first frame past y = 0 and snaps to the origin, since the
                        // fixed step rarely lands on zero exactly.
                        if (gameObject.transform.position.y > 0f)
                        {
                            gameObject.transform.position = new Vector3(0f, 0f, 0f);
                            // Sets the downward speed ahead of time so a later sink uses it even
                            // though Hide also sets it.
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
                            isAnime = false;
                        }
                    }
                    break;

                case -1:
                    // Once the panel is at or below its start offset, the hide finishes.
                    if (gameObject.transform.position.y <= initPosY )
                    {
                        CommonFunc.Instance().loadScreenIndicator(false);
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;

                        // Destroys the GUI and restores the short menu, so the next show must
                        // rebuild through setActive(true).
                        setActive(false);
                        CurtainDefault3D.SetActive(false);
                        gameObject.SetActive(false);
                        // Putting the panel back at the origin keeps the next SetInitPosition,
                        // which is a relative move, correct.
                        gameObject.transform.position = new Vector3(0f, 0f, 0f);
                    }
                    break;
            }
        }
    }

    //お礼メッセージ送信完了
    public void getRequestBBWrite(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestBBWrite");
        //エラー
    	if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;
        CommonFunc.Instance().loadScreenIndicator(false);
		AppGameData gameData = AppFunc.Instance().getGameData();

		AppManager.GetAppManager().loadAndServerObjActive(false);
        // server_res_code picks the outcome: 0 success, 1 to 4 fixed errors, 5 comment error
        // detail, anything else a generic error.
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {	//正常終了
            IDictionary dic = (IDictionary)Json.Deserialize(result.text);
            explainObj.GetComponent<GUI3DTextBase>().ChangeText("お礼を書き込みました");

            // Both comment and write buttons are hidden after a successful post, so the same panel
            // cannot post again; only the close button is left.
            commentBtn.SetActive(false);
            writeBtn.SetActive(false);

			//ポイントゲット
			int point=100;
			point = gameData.getEventInfoParam0(EventKind.FSBBSWrite, point);

            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("お礼のコメントを送りました");
            AppManager.GetAppManager().miniMesWnd.Rise();
            AppManager.GetAppManager().loadMaskActive(false);


        }
        else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
        {	//投稿先エラー
            // Each error branch clears the server request state before showing the error window.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> okFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string tempS = string.Empty;
            tempS = "投稿先書き込みできません";
            AppManager.GetAppManager().errorWnd.ChangeExplain(tempS);

            // The OK handler closes the error window, slides this panel away and sets the
            // warehouse scene back to SetPresent.
            okFunc.onUpAsButton = (gui) =>
            {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
               parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
            };

            // OKボタンにファンクションを登録
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(okFunc);
            AppManager.GetAppManager().errorWnd.Rise();
        }
        else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2)
        {   //投稿制限
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> okFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string tempS = string.Empty;
            tempS = "投稿に制限がかかっています";
            AppManager.GetAppManager().errorWnd.ChangeExplain(tempS);

            okFunc.onUpAsButton = (gui) =>
            {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                 parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
            };

            // OKボタンにファンクションを登録
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(okFunc);
            AppManager.GetAppManager().errorWnd.Rise();
        }
        else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 3)
        {   //友達でない
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> okFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string tempS = string.Empty;
            tempS = "投稿先のユーザと友達ではないため、投稿できません";
            AppManager.GetAppManager().errorWnd.ChangeExplain(tempS);

            okFunc.onUpAsButton = (gui) =>
            {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
            };

            // OKボタンにファンクションを登録
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(okFunc);
            AppManager.GetAppManager().errorWnd.Rise();
        }
        else if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 4)
        {   //ブラックリスト登録
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> okFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string tempS = string.Empty;
            tempS = "ブラックリストに登録されているため、投稿できません";
            AppManager.GetAppManager().errorWnd.ChangeExplain(tempS);

            okFunc.onUpAsButton = (gui) =>
            {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                 parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
            };

            // OKボタンにファンクションを登録
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(okFunc);
            AppManager.GetAppManager().errorWnd.Rise();
        }
        else
        {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> okFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string tempS = string.Empty;
            if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 5)	//書き込みエラー
            {
                IDictionary dic = (IDictionary)Json.Deserialize(result.text);
                // Reads comment_error from the reply: 1 empty comment, 2 too long, 3 blocked word;
                // any other value leaves tempS empty, so the error window shows no text.
                switch (int.Parse(dic["comment_error"].ToString()))
                {
                    case 1:
                        tempS = "コメントが入力されていません";
                        break;
                    case 2:
                        tempS = "入力文字数がオーバーしています";
                        break;
                    case 3:
                        tempS = "NGワードが含まれています";
                        break;
                }
            }
            else
            {
                // Codes other than 0 to 5 all show this general write error.
                tempS = "書き込みエラーが発生しました";
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(tempS);

            okFunc.onUpAsButton = (gui) =>
           {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                parentBase.myWarehouse.scene = myHomeWarehouse.Scene.SetPresent;
            };

            // OKボタンにファンクションを登録
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(okFunc);
            AppManager.GetAppManager().errorWnd.Rise();
        }

    }
}
