/*
 * Builds and runs a slide-in popup that shows one bulletin-board entry (author name, time, text,
 * avatar face, reply and good counts) and offers reply, reply-list, good, report, delete and
 * profile actions. Instantiate and Init create it hidden. setActive(true) then builds its GUI
 * objects from one packed texture atlas. setInfo fills them and picks which action buttons are
 * live from a kind code and the entry's deletion state, and Rise slides the object up from below.
 * Update drives the slide and polls the on-screen keyboard; replies go out through
 * board.post_reply and goods through board.topic_good, and their callbacks show rewards or errors.
 * Hide slides it down, and at the end of that slide setActive(false) destroys what was built, so
 * the next setActive(true) starts from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBSMainListPop : MonoBehaviour {

	public GameObject GUI{ get; private set; }
	
	public GameObject endBtn{ get; private set;}
	/// <summary>
	/// Hidden placeholder texture element built with atlas index 0; its renderer's shared material
	/// becomes baseMaterial for every texture element built after it.
	/// </summary>
	public GameObject nullpopBG;
	/// <summary>
	/// Created empty in Init and filled by CommonFunc.setNinePlanePopWindow with the pieces of the
	/// window background.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	
	/// <summary>
	/// Opened by OnReply and polled every frame in Update while iskBoard is true.
	/// </summary>
	private TouchScreenKeyboard keyBoard;
	
	/// <summary>
	/// True from the moment OnReply opens the keyboard until Update sees it finish or disappear; it
	/// gates the polling and stops a second keyboard from being opened.
	/// </summary>
	private bool iskBoard = false;

	public GameObject tempBtn{ get; private set;}
	/// <summary>
	/// Action buttons built in InitView; each starts inactive and is switched on by setInfo through
	/// setOwnBtn or setOtherBtn.
	/// </summary>
	public GameObject profileBtn{ get; private set;}
	public GameObject reportBtn{ get; private set;}
	public GameObject deleteBtn{ get; private set;}
	public GameObject goodOwnBtn{ get; private set;}
	public GameObject goodOtherBtn{ get; private set;}
	public GameObject replyBtn{ get; private set;}
	public GameObject replyListBtn{ get; private set;}

	public GameObject explain{ get; private set;}
	public GameObject nullText{ get; private set;}

	/// <summary>
	/// Elements of the entry card: listBase is the card itself, and the other elements are placed
	/// by fractions of its scale.
	/// </summary>
	public GameObject listBase{ get; private set;}
	public GameObject listFace{ get; private set;}
	public GameObject listFaceBG{ get; private set;}
	public GameObject listName{ get; private set;}
	public GameObject listTime{ get; private set;}
	public GameObject listText{ get; private set;}
	public GameObject replyObjList{ get; private set;}
	public GameObject replyNumList{ get; private set;}
	public GameObject goodObjList{ get; private set;}
	public GameObject goodNumList{ get; private set;}

	public BBSBase parentBase;
	
	/// <summary>
	/// Fraction of the screen width until Init multiplies it by m_screenRect.width; from then on it
	/// is the window width used by every placement in InitView and by setPosition. Example: a
	/// 640-wide screen gives 0.72535 * 640 = 464.224.
	/// </summary>
	public float popBGWidth = 0.72535f;
	/// <summary>
	/// Same as popBGWidth but against m_screenRect.height; a 960-high screen gives about 818.79.
	/// </summary>
	public float popBGHeight = 0.85291f;

	/// <summary>
	/// isAnime is set by Rise and Hide and cleared by Update when a slide reaches its end; dirAnime
	/// is 1 while sliding up and -1 while sliding down.
	/// </summary>
	public bool isAnime{ get; private set;}
	public int dirAnime{ get; private set;}
	/// <summary>
	/// Per-frame upward step of the rise, set to 100 in Init and copied into moveY by Rise.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Per-frame translation applied in Update; positive moves up, negative moves down.
	/// </summary>
	public float moveY{ get; private set;}
	/// <summary>
	/// Off-screen start offset for the slide, computed near the end of InitView.
	/// </summary>
	public float initPosY{ get; private set;}

	/// <summary>
	/// CurtainDefault3D is shown by Rise and hidden when the slide-out ends; CurtainKeyboard3D is
	/// shown only while the reply keyboard is open.
	/// </summary>
	public GameObject CurtainDefault3D{ get; private set;}
	public GameObject CurtainKeyboard3D{ get; private set;}
	
	/// <summary>
	/// Order matters: the textureNums indices used throughout InitView point into this array, and
	/// rectUVs follows the same order because PackTextures returns one rect per input texture in
	/// input order.
	/// </summary>
	public string[] textureImagePaths;
	
	/// <summary>
	/// texBase holds the loaded source images only until they are packed; texMain is the atlas they
	/// are packed into and rectUVs holds each image's UV rect inside it.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	/// <summary>
	/// baseMaterial draws the atlas-textured elements and baseTextMaterial is shared by the text
	/// elements; OnDestroy and setActive(false) both destroy them.
	/// </summary>
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag = true;

	/// <summary>
	/// Text the reply keyboard opens with; setInfo empties it, and Update stores the submitted,
	/// trimmed reply here before posting it.
	/// </summary>
	public string tempComment;
	
	/// <summary>
	/// These keep the arguments of setInfo so the button handlers and server callbacks can still
	/// hand them to the report, delete, good and reply popups after setInfo returns.
	/// </summary>
	private BoardTopicListInfo BBSInfo;
	private OtherUserData userData;
	private int ouid;
	private string OUserComment;
	private UserStatus userStatus;
	private UserWearAvatar wearAvatar;
	private bool isFriendFlag;

	/// <summary>
	/// Receives the world position of nullText in InitView: the window's lower-left corner, offset
	/// by -0.0001 in z.
	/// </summary>
	public Vector3 initBtnPos;

	/// <summary>
	/// Creates a new GameObject under the parent board's GUI, adds this component and runs Init on
	/// it. The caller gets a hidden popup with nothing built yet; InitView runs later through
	/// setActive(true).
	/// </summary>
	public static BBSMainListPop Instantiate( BBSBase parent )
	{
		GameObject obj = new GameObject("BBSMainListPop");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<BBSMainListPop>();
		obj.GetComponent<BBSMainListPop>().Init( parent );
		return obj.GetComponent<BBSMainListPop>();
	}

	/// <summary>
	/// Stores the parent, sets the rise speed, turns the window size into absolute units and
	/// creates empty containers; it builds no visuals.
	/// </summary>
	public void Init( BBSBase parent )
	{
		parentBase = parent;
		
		consMoveY = 100.0f;
		
		// The multiply is in place, so the sizes are correct only after exactly one call;
		// Instantiate calls Init once per new object.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		//リスト動的準備
		BBSInfo = new BoardTopicListInfo();
		
		initBtnPos = new Vector3 ();
		
		// Starts hidden; nothing is built until setActive(true) calls InitView.
		gameObject.SetActive( false );
	}

	/// <summary>
	/// When the component itself is destroyed, releases the atlas and materials and then goes
	/// through setActive(false), which also destroys the GUI objects and pop material and turns the
	/// short menu back on.
	/// </summary>
	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		
		setActive( false );
	}
	
	/// <summary>
	/// Pairs construction with teardown. true builds the whole view through InitView and hides the
	/// short menu. false destroys what InitView created (atlas texture, both materials, window
	/// background, pop material, GUI root and default curtain) and shows the short menu again. Call
	/// it with true before setInfo, which writes into objects InitView creates.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive( isActive );
		if( isActive == false ){
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			// Destroying parentPopBG and GUI also removes every element InitView parents under
			// them; CurtainDefault3D is never parented there, so it is destroyed on its own.
			Destroy( parentPopBG );
			Destroy( matPopBG );
			Destroy( GUI );
			Destroy( CurtainDefault3D );
			
			// The short menu is looked up by name each time; if it is absent the toggle is
			// skipped.
			GameObject smmObj = GameObject.Find( "ShortMenuMain" );
			if( smmObj != null ) smmObj.GetComponent<ShortMenuMain>().shortMenuActive( true, false );
		}else{
			InitView();
			// Lets Unity release the source images whose references InitView dropped after
			// packing.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
			
			GameObject smmObj = GameObject.Find( "ShortMenuMain" );
			if( smmObj != null ) smmObj.GetComponent<ShortMenuMain>().shortMenuActive( false, false );
		}
	}

	/// <summary>
	/// Builds every visual element of the popup in world space. All sprites come from one atlas:
	/// the listed images are loaded, packed into texMain, and each element is given the atlas
	/// indices it uses. Window elements are placed by starting at the background's centre, moving
	/// by minus half the window size to its lower-left corner, then moving by fractions of the
	/// window size. Elements inside the entry card do the same against listBase's scale.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// One delegate set is handed to every element; its press, release, exit and tap fields are
		// set just before the buttons are created and cleared again afterwards.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onBtn = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 vec = new Vector3( 0.0f, 0.0f, 0.0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = base.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",//おk
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_271_0",//やめる
			"Image/GUI/Button/button_271_1",
			"Image/GUI/Button/button_311_0",//グッドボタン
			"Image/GUI/Button/button_311_1",
			"Image/GUI/Button/button_311_2",
			"Image/GUI/Button/button_310_0",//通報ボタン
			"Image/GUI/Button/button_310_1",
			"Image/GUI/Button/button_310_2",
			"Image/GUI/Button/button_309_0",//返信ボタン
			"Image/GUI/Button/button_309_1",
			"Image/GUI/Button/button_309_2",
			"Image/GUI/Button/button_308_0",//削除ボタン
			"Image/GUI/Button/button_308_1",
			"Image/GUI/Button/button_308_2",
			"Image/GUI/Button/button_306_0",//リスト
			"Image/GUI/Button/button_306_1",
			"Image/GUI/Button/button_306_2",
			"Image/GUI/Button/button_307_0",//返信一覧(返信ボタン部分)
			"Image/GUI/Button/button_307_1",
			"Image/GUI/Button/button_307_2",
			"Image/GUI/Parts/parts_015_0",//リストBase
			"Image/GUI/Parts/parts_017",//トピック顔枠
			"Image/GUI/Icon/icon_029_1",//返信
			"Image/GUI/Icon/icon_029_0",
			"Image/GUI/Icon/icon_030_1",//グッド
			"Image/GUI/Icon/icon_030_0"
		};
		
		// Loads the images in the order of textureImagePaths, so texBase[i] matches path i.
		texBase = new Texture2D[textureImagePaths.Length];
		for( int i = 0; i < textureImagePaths.Length; i ++ ){
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		
		// Starts from an empty texture that PackTextures resizes, with 1 pixel of padding and a
		// 4096 maximum size; rectUVs[i] becomes the UV rect of texBase[i] inside the atlas.
		texMain = new Texture2D( 0, 0 );
		rectUVs = texMain.PackTextures(texBase, 1, 4096);
		
		// Material using the shader named Custom/DiffuseZ, with the atlas as main texture and an
		// opaque white tint.
		baseMaterial = new Material( Shader.Find("Custom/DiffuseZ"));
		
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		
		// The images are now copied into the atlas, so their references are dropped and a
		// collection is forced; Resources.UnloadUnusedAssets follows in setActive(true) once
		// InitView returns.
		for( int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		AppTextureData appTexture = AppFunc.Instance().getTextureData();
		// The window background uses a separately held "window_008" texture rather than the atlas,
		// with its own material matPopBG. setNinePlanePopWindow fills popBGs and parents the
		// pieces under parentPopBG at the scaled window size.
		matPopBG = CommonFunc.Instance().createMaterial( 1.0f );
		CommonFunc.Instance().setNinePlanePopWindow(
		 	appTexture.popPath["window_008"],
			appTexture.popTexture["window_008"],
			popBGWidth, popBGHeight, 
			0, 1.0f,
		 	popBGs,
			appTexture.popRcUvs["window_008"],
			parentPopBG,
			gameData.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			onTexture );
		// Centres the window on screen at depth 5; every later placement starts from this
		// position, so it has to be set before them.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(
			new Vector3( 0.5f, 0.5f, 5.0f ) );
		
		//腹いせに普通のポップ用背景も作る
		Rect[] rect3Ds = new Rect[1];
		int[] textureNums = new int[1];
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		nullpopBG = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					new Vector3( 0.0f, 0.0f, 5.0f ),
					rect3Ds,
					textureImagePaths[textureNums[0]],
					baseMaterial,
					gameData.m_ScaleGUI,
					onTexture,
					GUIDefine.GUIAnchor.MiddleCenter );
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial refers to the material actually used by nullpopBG's renderer,
		// and every later texture element is created with that material.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive( false );
		
		rect3Ds = new Rect[1];
		// Index 1 serves both curtains: this one is shown behind the popup while it is up, and the
		// keyboard curtain built at the end uses the same image.
		textureNums = new int[]{1};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		CurtainDefault3D = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					new Vector3( 0.0f, 0.0f, 0.0f ),
					rect3Ds,
					textureImagePaths[textureNums[0]],
					baseMaterial,
					gameData.m_ScaleGUI,
					onTexture,
					GUIDefine.GUIAnchor.MiddleCenter );
		// Moves the curtain along z by the window's depth plus 0.00001, so it lies a hair past the
		// window's depth rather than level with it.
		CurtainDefault3D.transform.Translate( 0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f );
		// Stretches it to the full-screen curtain scale that CommonFunc provides.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive( false );

		vec = new Vector3( 0.0f, 0.0f, 0.0f );
		string str = string.Empty;
		// Invisible text element whose renderer supplies baseTextMaterial for the other texts.
		nullText = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.UpperCenter,
					TextAlignment.Center,
					62,
					Color.black,
					onBtn );
		nullText.transform.position = parentPopBG.transform.position; 
		// Lower-left corner of the window, offset by -0.0001 in z, the small depth offset most
		// elements use so they do not share the background's depth.
		nullText.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		nullText.layer = (int)GUIDefine.GUILayer.POPWnd;
		nullText.transform.parent = GUI.transform;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		initBtnPos = nullText.transform.position;
		nullText.SetActive( false );
		
		rect3Ds = new Rect[1];
		// Index 24 is the entry card background.
		textureNums = new int[]{24};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		listBase = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		listBase.transform.position = parentPopBG.transform.position;
		listBase.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		// Card centre at half the window width and 80% of its height, measured from the window's
		// lower-left corner. Example: with a 464.224 by 818.79 window the card centre is 232.112
		// across and about 655.03 up.
		listBase.transform.Translate( popBGWidth * 0.50f, popBGHeight * 0.8f , 0.0f );
		listBase.layer = (int)GUIDefine.GUILayer.POPWnd;
		listBase.transform.parent = GUI.transform;
		
		str = "名前 ";
		listName = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					56,
					Color.black,
					onBtn,
					baseTextMaterial );
		listName.transform.position = listBase.transform.position;
		// Name label: moved to the card's lower-left corner, then 20.83% across and 76.29% up the
		// card; it is left-anchored, so text grows rightward from there.
		listName.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		float setVectorX = listBase.transform.localScale.x * 0.2083f;
		float setVectorY = listBase.transform.localScale.y * 0.7629f;
		listName.transform.Translate( setVectorX, setVectorY, -0.0001f );
		listName.layer = (int)GUIDefine.GUILayer.POPWnd;
		listName.transform.parent = GUI.transform;
		
		str = "更新時間";
		listTime = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.MiddleRight,
					TextAlignment.Right,
					56,
					Color.black,
					onBtn,
					baseTextMaterial );
		listTime.transform.position = listBase.transform.position;
		listTime.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		// The time label uses the same height as the name but is right-anchored at 94.30% of the
		// card width, so longer times grow leftward.
		setVectorX = listBase.transform.localScale.x * 0.9430f;
		setVectorY = listBase.transform.localScale.y * 0.7629f;
		listTime.transform.Translate( setVectorX, setVectorY, -0.0001f );
		listTime.layer = (int)GUIDefine.GUILayer.POPWnd;
		listTime.transform.parent = GUI.transform;
		
		str = "コメント";
		int txtNum = 46;
		listText = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.UpperLeft,
					TextAlignment.Left,
					txtNum,
					Color.black,
					onBtn,
					baseTextMaterial );
		listText.transform.position = listBase.transform.position;
		listText.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		// The comment text is anchored upper-left at 58% of the card height, so wrapped lines flow
		// downward; setInfo wraps it to three quarters of the card width.
		setVectorX = listBase.transform.localScale.x * 0.2083f;
		setVectorY = listBase.transform.localScale.y * 0.580f;
		listText.transform.Translate( setVectorX, setVectorY, -0.0001f );
		listText.layer = (int)GUIDefine.GUILayer.POPWnd;
		listText.transform.parent = GUI.transform;
		
		rect3Ds = new Rect[1];
		// Index 25 is the face frame. The frame background and the face both start with it;
		// setInfo then loads the avatar into the face and tints the frame.
		textureNums = new int[]{25};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		listFaceBG = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		listFaceBG.transform.position = listBase.transform.position;
		listFaceBG.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		// Adding half the element's own scale turns a left and bottom margin into a centre
		// position, because the element is anchored at its middle. The frame's left edge ends
		// 3.53% across the card and its bottom 11.57% up, before the 5% enlargement.
		setVectorX = listBase.transform.localScale.x * 0.0353f + listFaceBG.transform.localScale.x / 2.0f;
		setVectorY = listBase.transform.localScale.y * 0.1157f + listFaceBG.transform.localScale.y / 2.0f;
		listFaceBG.transform.Translate( setVectorX, setVectorY, -0.00005f );
		listFaceBG.transform.localScale = new Vector3(
			listFaceBG.transform.localScale.x * 1.05f,
			listFaceBG.transform.localScale.y * 1.05f,
			listFaceBG.transform.localScale.z );
		listFaceBG.layer = (int)GUIDefine.GUILayer.POPWnd;
		listFaceBG.transform.parent = GUI.transform;
		
		rect3Ds = new Rect[1];
		textureNums = new int[]{25};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		listFace = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		// The face copies the frame's enlarged scale and position and is offset -0.00001 in z, so
		// it does not share the frame's depth.
		listFace.transform.localScale = new Vector3(
			listFaceBG.transform.localScale.x,
			listFaceBG.transform.localScale.y,
			1.0f );
		listFace.transform.position = listFaceBG.transform.position;
		listFace.transform.Translate( 0.0f, 0.0f, -0.00001f );
		listFace.layer = (int)GUIDefine.GUILayer.POPWnd;
		listFace.transform.parent = GUI.transform;
		
		rect3Ds = new Rect[2];
		// The reply icon has two atlas entries, 26 and 27. Its number and the good icon and number
		// that follow all sit on one row at 18.46% of the card height.
		textureNums = new int[]{26,27};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		replyObjList = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		replyObjList.transform.position = listBase.transform.position;
		replyObjList.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		setVectorX = listBase.transform.localScale.x * 0.7104f;
		setVectorY = listBase.transform.localScale.y * 0.1846f;
		replyObjList.transform.Translate( setVectorX, setVectorY, -0.0001f );
		replyObjList.transform.parent = GUI.transform;
		replyObjList.layer = (int)GUIDefine.GUILayer.POPWnd;
		
		str = string.Empty;
		// Count labels use font size 52 (txtNum + 6), slightly larger than the 46 of the comment
		// text.
		replyNumList = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					txtNum + 6,
					Color.black,
					onBtn,
					baseTextMaterial );
		replyNumList.transform.position = listBase.transform.position;
		replyNumList.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		setVectorX = listBase.transform.localScale.x * 0.7454f;
		setVectorY = listBase.transform.localScale.y * 0.1846f;
		replyNumList.transform.Translate( setVectorX, setVectorY, -0.0001f );
		replyNumList.layer = (int)GUIDefine.GUILayer.POPWnd;
		replyNumList.transform.parent = GUI.transform;
		
		rect3Ds = new Rect[2];
		textureNums = new int[]{28,29};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		goodObjList = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		goodObjList.transform.position = listBase.transform.position;
		goodObjList.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		setVectorX = listBase.transform.localScale.x * 0.8699f;
		setVectorY = listBase.transform.localScale.y * 0.1846f;
		goodObjList.transform.Translate( setVectorX, setVectorY, -0.0001f );
		goodObjList.transform.parent = GUI.transform;
		goodObjList.layer = (int)GUIDefine.GUILayer.POPWnd;
		
		str = string.Empty;
		goodNumList = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.MiddleLeft,
					TextAlignment.Left,
					txtNum + 6,
					Color.black,
					onBtn,
					baseTextMaterial );
		goodNumList.transform.position = listBase.transform.position;
		goodNumList.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, 0.0f);
		setVectorX = listBase.transform.localScale.x * 0.9020f;
		setVectorY = listBase.transform.localScale.y * 0.1846f;
		goodNumList.transform.Translate( setVectorX, setVectorY, -0.0001f );
		goodNumList.layer = (int)GUIDefine.GUILayer.POPWnd;
		goodNumList.transform.parent = GUI.transform;
		
		// Press, release and exit handlers swap the button texture between pushed and default;
		// they stay set for every button built until they are cleared after endBtn.
		onTexture.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onTexture.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );
		onTexture.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		
		// onUpAsButton is reassigned before each button, so each button is created while the
		// delegate names its own tap handler.
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnProfile );
		rect3Ds = new Rect[2];
		textureNums = new int[]{4,5};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		profileBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		profileBtn.transform.position = listBase.transform.position;
		// Profile button: moved to the card's lower-left corner, then right by half its own width
		// and down by half its height, so its upper-left corner meets the card's lower-left
		// corner.
		profileBtn.transform.Translate( -listBase.transform.localScale.x / 2.0f, -listBase.transform.localScale.y / 2.0f, -0.0001f );
		profileBtn.transform.Translate( profileBtn.transform.localScale.x / 2.0f, -profileBtn.transform.localScale.y / 2.0f, 0.0f );
		profileBtn.transform.parent = GUI.transform;
		// The action buttons start inactive; setInfo turns on those that apply.
		profileBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnReply );
		rect3Ds = new Rect[3];
		textureNums = new int[]{18,19,20};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		replyBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		// Action buttons are placed in window space: reply at 20% across, reply list at 50% and
		// good at 80%, all at half height; report at 30% and delete at 70%, both at 30% height.
		replyBtn.transform.position = parentPopBG.transform.position;
		replyBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.20f;
		setVectorY = popBGHeight * 0.50f;
		replyBtn.transform.Translate( setVectorX, setVectorY, 0.0f );
		replyBtn.transform.parent = GUI.transform;
		replyBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnReplyList );
		rect3Ds = new Rect[3];
		textureNums = new int[]{21,22,23};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		replyListBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		replyListBtn.transform.position = parentPopBG.transform.position;
		replyListBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.50f;
		setVectorY = popBGHeight * 0.50f;
		replyListBtn.transform.Translate( setVectorX, setVectorY, 0.0f );
		replyListBtn.transform.parent = GUI.transform;
		replyListBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnGoodOwn );
		rect3Ds = new Rect[3];
		textureNums = new int[]{12,13,14};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		goodOwnBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		// goodOwnBtn and goodOtherBtn share this spot. setOwnBtn touches only goodOwnBtn and
		// setOtherBtn only goodOtherBtn, so after one setInfo on a fresh view the untouched one
		// keeps its inactive starting state.
		goodOwnBtn.transform.position = parentPopBG.transform.position;
		goodOwnBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.80f;
		setVectorY = popBGHeight * 0.50f;
		goodOwnBtn.transform.Translate( setVectorX, setVectorY, 0.0f );
		goodOwnBtn.transform.parent = GUI.transform;
		goodOwnBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnGoodOther );
		rect3Ds = new Rect[3];
		textureNums = new int[]{15,16,17};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		goodOtherBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		goodOtherBtn.transform.position = parentPopBG.transform.position;
		goodOtherBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.80f;
		setVectorY = popBGHeight * 0.50f;
		goodOtherBtn.transform.Translate( setVectorX, setVectorY, 0.0f );
		goodOtherBtn.transform.parent = GUI.transform;
		goodOtherBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnReport );
		rect3Ds = new Rect[3];
		textureNums = new int[]{6,7,8};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		reportBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		reportBtn.transform.position = parentPopBG.transform.position;
		reportBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.30f;
		setVectorY = popBGHeight * 0.30f;
		reportBtn.transform.Translate( setVectorX, setVectorY, 0.0f );
		reportBtn.transform.parent = GUI.transform;
		reportBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnDelete );
		rect3Ds = new Rect[3];
		textureNums = new int[]{9,10,11};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		deleteBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		deleteBtn.transform.position = parentPopBG.transform.position;
		deleteBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.70f;
		setVectorY = popBGHeight * 0.30f;
		deleteBtn.transform.Translate( setVectorX, setVectorY, 0.0f );
		deleteBtn.transform.parent = GUI.transform;
		deleteBtn.SetActive( false );
		
		onTexture.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNo );
		rect3Ds = new Rect[2];
		textureNums = new int[]{2,3};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		// The close button is the one action button left active; it is centred at 12% of the
		// window height and calls OnNo.
		endBtn = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					 	vec,
						rect3Ds,
						textureImagePaths[textureNums[0]],
						baseMaterial,
						gameData.m_ScaleGUI,
						onTexture,
						GUIDefine.GUIAnchor.MiddleCenter );
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f );
		setVectorX = popBGWidth * 0.50f;
		setVectorY = popBGHeight * 0.12f;
		endBtn.transform.Translate( new Vector3( setVectorX, setVectorY, -0.0001f ) );
		endBtn.transform.parent = GUI.transform;
		
		// With the delegate fields cleared, the explain text and keyboard curtain built next get
		// no handlers.
		onTexture.onDown = null;
		onTexture.onUp = null;
		onTexture.onExit = null;
		onTexture.onUpAsButton = null;
		
		vec = new Vector3( 0.0f, 0.0f, 0.0f);
		str = string.Empty;
		// Centred message text in the middle of the window, created empty.
		explain = GUI3DTextBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					str,
					vec,
					TextAnchor.MiddleCenter,
					TextAlignment.Center,
					62,
					Color.black,
					onBtn );
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate( -popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f );
		setVectorX = popBGWidth * 0.50f;
		setVectorY = popBGHeight * 0.50f;
		explain.transform.Translate( new Vector3( setVectorX, setVectorY, 0.0f ) );
		explain.layer = (int)GUIDefine.GUILayer.POPWnd;
		explain.transform.parent = GUI.transform;
		
		// Start offset for the slide: half the window height plus half the screen height below
		// centre, which puts the window's top edge on the screen's bottom edge when the screen is
		// centred at the origin. Example: a window 818.79 high on a 960-high screen gives -(818.79
		// + 960) / 2, about -889.4.
		initPosY = - ( popBGHeight + gameData.m_screen_height ) / 2.0f;
		
		rect3Ds = new Rect[1];
		textureNums = new int[]{1};
		rect3Ds = CommonFunc.Instance().getGUI3DRectArray( rectUVs, textureNums );
		CurtainKeyboard3D = GUI3DTextureBase.Instantiate( (int)GUIDefine.GUILayer.GUI,
					new Vector3( 0.0f, 0.0f, 0.0f ),
					rect3Ds,
					textureImagePaths[textureNums[0]],
					baseMaterial,
					gameData.m_ScaleGUI,
					onTexture,
					GUIDefine.GUIAnchor.MiddleCenter );
		// Placed at z -9.5, far from the window's depth of 5. OnReply shows it while the keyboard
		// is open and Update hides it when the keyboard closes.
		CurtainKeyboard3D.transform.Translate( 0.0f, 0.0f, -9.5f );
		CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainKeyboard3D.transform.parent = GUI.transform;
		CurtainKeyboard3D.SetActive( false );
	}
	
	/// <summary>
	/// Stores the entry and its related user data for later handlers, fills the card texts, face
	/// and counters, and enables action buttons. Needs setActive(true) first, because it writes
	/// into objects InitView created. kind chooses the layout: 0, 3 and 6 use setOwnBtn with
	/// goodOwnBtn, the rest use setOtherBtn with goodOtherBtn. A state other than None marks a
	/// deleted entry.
	/// </summary>
	public void setInfo( BoardTopicListInfo BBSInfo, OtherUserData userData, int kind, int ouid, string OUserComment, UserStatus userStatus, UserWearAvatar wearAvatar, bool isFriendFlag )
	{
		string calcString = string.Empty;
		int txtsize = 10;
		
		this.BBSInfo = BBSInfo;
		this.userData = userData;
		this.ouid = ouid;
		this.OUserComment = OUserComment;
		this.userStatus = userStatus;
		this.wearAvatar = wearAvatar;
		this.isFriendFlag = isFriendFlag;
		
		//名前
		calcString = "名前 " + userData.name;
		listName.GetComponent<GUI3DTextBase>().ChangeText(calcString);

		//時間
		calcString = BBSInfo.time;
		listTime.GetComponent<GUI3DTextBase>().ChangeText(calcString);
		
		//高さ５行まで
		txtsize = 46;
		// A deleted entry shows a fixed notice instead of its text, chosen by who deleted it, and
		// the text is tinted red after wrapping.
		if (BBSInfo.state == BBSStateKind.Manager) {
			calcString = "このコメントは運営により削除されました。";
		} else if (BBSInfo.state == BBSStateKind.Owner) {
			calcString = "このコメントは掲示板所有者により削除されました。";
		} else if (BBSInfo.state == BBSStateKind.Author) {
			calcString = "このコメントは書き込んだユーザにより削除されました。";
		} else {
			calcString = BBSInfo.text;
		}
		// Wraps at font size 46 to 75% of the card width, cut down to an int; a card 400 wide
		// wraps at 300.
		calcString = CommonFunc.Instance().setAutomaticCarrierReturn3D( calcString, txtsize, (int)(listBase.transform.localScale.x * 0.75f));
		listText.GetComponent<GUI3DTextBase>().ChangeText(calcString);
		if (BBSInfo.state == BBSStateKind.Manager
				|| BBSInfo.state == BBSStateKind.Owner
				|| BBSInfo.state == BBSStateKind.Author) {
			listText.renderer.material.color = Color.red;
		}
		
		//アバターの顔テスクチャ
		listFace.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture( userData.userId, userData.avatar.hash, TextureSizeKind.S );
		listFaceBG.renderer.material.color = CommonFunc.Instance().getSexBGColor( userData.sex );
		
		//返信
		calcString = BBSInfo.replyNum.ToString();
		replyNumList.GetComponent<GUI3DTextBase>().ChangeText(calcString);
		// A zero or negative count hides the icon and its number together; a count of 3 shows "3".
		if (BBSInfo.replyNum <= 0) {
			replyObjList.SetActive( false );
			replyNumList.SetActive( false );
		}
		
		//グッド
		calcString = BBSInfo.goodNum.ToString();
		goodNumList.GetComponent<GUI3DTextBase>().ChangeText(calcString);
		if (BBSInfo.goodNum <= 0) {
			goodObjList.SetActive( false );
			goodNumList.SetActive( false );
		}
		
		// Emptying tempComment makes the reply keyboard open blank for each new entry.
		calcString = string.Empty;
		tempComment = calcString;
		bool isTempGood = false;
		// Flags are passed in the order reply, good, list, delete, report, profile. In every kind,
		// list is on, and a deleted entry loses delete and report. Profile is on only in the
		// other-user layouts. Delete is otherwise on for kinds 0 to 3 and 6, and report for kinds
		// 1, 2, 4, 5, 7 and 8. Example: kind 4 with good == 0 and state None enables reply, good,
		// list, report and profile.
		switch( kind ){
		  case 0://自分のコメント掲示板のオーナーかつまだ返信がない自分で書いたコメント
			// In the own-entry kinds the good button is live only once goodNum > 0; pressing it
			// opens the good popup through OnGoodOwn.
			if (BBSInfo.goodNum > 0) {
				isTempGood = true;
			}
			if( BBSInfo.state == BBSStateKind.None ){
				setOwnBtn(true, isTempGood, true, true, false, false );
			}else{
				//メッセージ違い
				setOwnBtn(false, isTempGood, true, false, false, false );
			}
			break;
		  case 1://他人のコメント掲示板のオーナーかつまだ返信がない他人で書いたコメント(グッドまだしてない)
			// In kinds 1 and 4 the good button is live only while good is 0. Kinds 2, 5, 7 and 8
			// leave isTempGood false, so their good button stays hidden.
			if (BBSInfo.good == 0) {
				isTempGood = true;
			}
			if( BBSInfo.state == BBSStateKind.None ){
				setOtherBtn(true, isTempGood, true, true, true, true ); 
			}else{
				setOtherBtn(true, isTempGood, true, false, false, true );
			}
			break;
		  case 2://他人のコメント掲示板のオーナーかつすでに返信がついてる他人で書いたコメント
			if( BBSInfo.state == BBSStateKind.None ){
				setOtherBtn(false, isTempGood, true, true, true, true );
			}else{
				setOtherBtn(false, isTempGood, true, false, false, true );
			}
			break;
		  case 3://自分のコメント掲示板のオーナーよそかつ返信がついている自分で書いたコメント
			if (BBSInfo.goodNum > 0) {
				isTempGood = true;
			}
			if( BBSInfo.state == BBSStateKind.None ){
				setOwnBtn(true, isTempGood, true, true, false, false );
				
			}else{
				setOwnBtn(false, isTempGood, true, false, false, false );
			}
			break;
		  case 4://他人のコメント掲示板のオーナーよそかつ返信がない他人で書いたコメント(グッドまだしてない)
			if (BBSInfo.good == 0) {
				isTempGood = true;
			}
			if( BBSInfo.state == BBSStateKind.None ){
				setOtherBtn(true, isTempGood, true, false, true, true ); 
			}else{
				setOtherBtn(false, isTempGood, true, false, false, true );
			}
			break;
		  case 5://他人のコメント掲示板のオーナーよそかつすでに返信がついてる他人で書いたコメント
			if( BBSInfo.state == BBSStateKind.None ){
				setOtherBtn(false, isTempGood, true, false, true, true );
			}else{
				setOtherBtn(false, isTempGood, true, false, false, true );
			}
			break;
		  case 6://自分のコメント掲示板のオーナーよその返信がついた自分のコメント
			if (BBSInfo.goodNum > 0) {
				isTempGood = true;
			}
			if( BBSInfo.state == BBSStateKind.None ){
				setOwnBtn(false, isTempGood, true, true, false, false );
			}else{
				setOwnBtn(false, isTempGood, true, false, false, false );
			}
			break;
		  case 7://他人のコメント掲示板のオーナーよその返信がない未読の他人のコメント
			if( BBSInfo.state == BBSStateKind.None ){
				setOtherBtn(false, isTempGood, true, false, true, true );
			}else{
				setOtherBtn(false, isTempGood, true, false, false, true );
			}
			break;
		  case 8://他人のコメント掲示板のオーナーよその返信がない既読の他人のコメント
			if( BBSInfo.state == BBSStateKind.None ){
				setOtherBtn(false, isTempGood, true, false, true, true );
			}else{
				setOtherBtn(false, isTempGood, true, false, false, true );
			}
			break;
		}
	}

	/// <summary>
	/// Applies the six flags through setTextureCollider, using goodOwnBtn as the good button;
	/// goodOtherBtn is left as it is.
	/// </summary>
	public void setOwnBtn( bool isReply, bool isGood, bool isList, bool isDelete, bool isReport, bool isProfile )
	{
		setTextureCollider( replyBtn, isReply );
		setTextureCollider( goodOwnBtn, isGood );
		setTextureCollider( replyListBtn, isList );
		setTextureCollider( deleteBtn, isDelete );
		setTextureCollider( reportBtn, isReport );
		setTextureCollider( profileBtn, isProfile );
	}
	
	/// <summary>
	/// Same as setOwnBtn, but with goodOtherBtn as the good button.
	/// </summary>
	public void setOtherBtn( bool isReply, bool isGood, bool isList, bool isDelete, bool isReport, bool isProfile )
	{
		setTextureCollider( replyBtn, isReply );
		setTextureCollider( goodOtherBtn, isGood );
		setTextureCollider( replyListBtn, isList );
		setTextureCollider( deleteBtn, isDelete );
		setTextureCollider( reportBtn, isReport );
		setTextureCollider( profileBtn, isProfile );
	}
	
	/// <summary>
	/// Moves obj by fractions of the window size from where it already is, so two calls add the
	/// offsets twice; then sets its visibility.
	/// </summary>
	public void setPosition(GameObject obj, float x, float y, bool isActive)
	{
		float setVectorX = popBGWidth * x;
		float setVectorY = popBGHeight * y;
		obj.transform.Translate( setVectorX, setVectorY, 0.0f );
		obj.SetActive( isActive );
	}

	/// <summary>
	/// true leaves the button active in its default texture with its collider on. false first tries
	/// to switch it to the last texture state, then always leaves it inactive with its collider
	/// off. The object is activated before ChangeTexture is called in both branches.
	/// </summary>
	public void setTextureCollider( GameObject obj, bool isCollider )
	{
		obj.SetActive( true );
		if ( isCollider ){
			obj.GetComponent<GUI3DTextureBase>().ChangeTexture( (int)GUIDefine.TEXTRE_STATE.DEFAULT );
		}else{
			if ( !obj.GetComponent<GUI3DTextureBase>().ChangeTexture((int)GUIDefine.TEXTRE_STATE.MAX_STATE - 1) ) {
				obj.SetActive( false );
			}
			obj.SetActive( false );
		}
		// With the MeshCollider off, the button gets no mouse events, which Unity delivers through
		// colliders.
		obj.GetComponent<MeshCollider>().enabled = isCollider;
	}
	
	//いいえボタン
	public void OnNo( GUI3DTextureBase gui )
	{
		// Close button: resets its texture and starts the slide-out; Update tears the view down
		// when the slide ends.
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		Hide();
	}

	/// <summary>
	/// Stores the entry author's id as the selected user, switches the home screen to its profile
	/// view and changes scene to "myHome".
	/// </summary>
	public void OnProfile( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnProfile");
		AppGameData gameData = AppFunc.Instance().getGameData();

		gameData.setSelectUserId( BBSInfo.userId );
		gameData.setHomeKind( HomeKind.Profile );
		gameData.setProfileKind( ProfileKind.None );
		CommonFunc.Instance().changeScene("myHome", true, true );

	}
	
	/// <summary>
	/// Starts this popup's slide-out and raises the report popup with the entry's index, name,
	/// time, text and state.
	/// </summary>
	public void OnReport( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnReport");
		
		Hide();
		parentBase.bbsReport.setActive (true);
		parentBase.bbsReport.setInfo( BBSInfo.idx, BBSInfo.name, BBSInfo.time, BBSInfo.text, BBSInfo.state, BBSScene.BBS);
		parentBase.bbsReport.Rise();
	}
	
	/// <summary>
	/// Same pattern for deletion, passing the whole entry to bbsDelete.
	/// </summary>
	public void OnDelete( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnDelete");
		
		Hide();

		parentBase.bbsDelete.setActive(true);
		parentBase.bbsDelete.setInfo( BBSInfo, BBSScene.BBS);
		parentBase.bbsDelete.Rise();
	}
	
	public void OnGoodOwn( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnGoodOwn");

		// Switches this object off directly instead of through Hide. There is no slide-out, and
		// this class's setActive(false) teardown is not run here; the good popup then receives the
		// entry index.
		gameObject.SetActive( false );
		parentBase.bbsGoodPop.setActive( true );
		parentBase.bbsGoodPop.setInfo( BBSInfo.idx, BBSScene.BBS, 0 );//BBS
		parentBase.bbsGoodPop.Rise();
	}
	
	/// <summary>
	/// Sends board.topic_good with the entry's index as a string; the popup stays up until
	/// getRequestTopicGood handles the answer.
	/// </summary>
	public void OnGoodOther( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnGoodOther");

		Hashtable argments	= new Hashtable();
		argments.Add( "topic", BBSInfo.idx.ToString() );
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "board.topic_good", argments, getRequestTopicGood);

	}

	public void OnReply( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnReply");
		
		// Opens the system keyboard only once; further taps do nothing until Update clears
		// iskBoard.
		if( iskBoard == false ){
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			string str = string.Empty;
				CommonFunc.Instance().debugLog("key");

				iskBoard = true;
				// Newlines are removed from the starting text, as they are from the submitted text
				// in Update.
				str = tempComment.Replace("\n", string.Empty);
				keyBoard = TouchScreenKeyboard.Open( str , TouchScreenKeyboardType.Default );
				CurtainKeyboard3D.SetActive( true );
		}
	}

	/// <summary>
	/// Hides this popup, opens the reply list for the entry with the stored user data in its list
	/// scene, and switches the main board off.
	/// </summary>
	public void OnReplyList( GUI3DTextureBase gui )
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
		CommonFunc.Instance().debugLog("OnReplyList");

		Hide();
		parentBase.bbsReply.setActive(true);
		parentBase.bbsReply.setInfo( BBSInfo.idx, BBSInfo.userId, ouid,
			OUserComment, userStatus, wearAvatar, isFriendFlag );
		parentBase.bbsReply.scene = BBSReply.Scene.SetList;
		parentBase.bbsMain.setActive( false );
	}

	public void OnBtnDown( GUI3DTextureBase gui )
	{
		// Pushed look while the finger is down; OnBtnUp and OnBtnExit restore the default look.
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.PUSHED);
	}
	
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
	}
	
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture((int)GUIDefine.TEXTRE_STATE.DEFAULT);
	}

	/// <summary>
	/// The object must be at position zero first, because SetInitPosition moves relative to the
	/// current position; Update puts it back at zero at the end of every slide. The rise then moves
	/// up 100 units per frame.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive( true );
		
		SetInitPosition ();
		gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive( false );
	}
	
	public void Hide()
	{
		// Replaces the step with the fast downward speed if the popup is still rising; after a
		// finished rise moveY already holds that value. Example: consMoveY 100 and a GUI rect
		// height of 2 give -1000 per frame.
		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition()
	{
		// Relative move by initPosY; two calls would put the popup twice as far down.
		gameObject.transform.Translate (0.0f, initPosY, 0.0f);
	}
	
	void Update()
	{
		// Each frame the keyboard is polled first, then one step of the slide runs.
		if( iskBoard == true ){
			// done marks that the user closed the keyboard; wasCanceled tells a submit from a
			// cancel, and only a submit posts the text.
			if (keyBoard.done == true) {
				if (keyBoard.wasCanceled == false ) {
					CommonFunc.Instance().debugLog("key");
					string str = keyBoard.text;
					str = str.Replace("\n", string.Empty);
					// Replies are capped at 32 characters after newlines are removed; a
					// 40-character entry keeps its first 32.
					if( str.Length > 32 ){
						str = str.Substring(0, 32);
					}
					tempComment = str;
					getServerReplyWrite( tempComment );
				}
				iskBoard = false;
				CurtainKeyboard3D.SetActive( false );
				keyBoard.active = false;
			}
			else if ( TouchScreenKeyboard.visible == false ){
				iskBoard = false;
				CurtainKeyboard3D.SetActive( false );
				keyBoard.active = false;
			}
		}
		
		if( isAnime == true )
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The step is applied before the end checks, so the last step can overshoot. The up
			// branch snaps back to zero: from -889.4 in steps of 100, the ninth frame reaches 10.6
			// and snaps to 0.
			gameObject.transform.Translate (0.0f, moveY, 0.0f);

			switch( dirAnime )
			{
				case 1://Up
					if( moveY > 0.0f ){
						if( gameObject.transform.position.y > 0.0f )
						{
							gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
							// Stores the downward speed so a later Hide slides out fast without
							// changing moveY itself.
							moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
							isAnime = false;
						}
					}
					break;
	
				case -1://Down
					// The slide ends once the object reaches or passes initPosY.
					if( gameObject.transform.position.y <= initPosY )
					{
						CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
						// moveY ends positive here; Rise overwrites it with consMoveY anyway, and
						// Hide reads only its sign.
						moveY = consMoveY * gameData.m_screenGUIRect.height;
						isAnime = false;
						
						// Tears down the whole view. Unity's Destroy takes effect at the end of
						// the frame, so CurtainDefault3D can still be switched off on the next
						// line.
						setActive( false );
						CurtainDefault3D.SetActive( false );
						gameObject.SetActive (false);

						// Back at zero, so the next Rise's relative SetInitPosition starts from
						// the same place.
						gameObject.transform.position = new Vector3( 0.0f, 0.0f, 0.0f );
					}
					break;
			}
		}
		
	}

	/// <summary>
	/// Shows the loading indicator and posts the reply text for the current entry; the answer
	/// arrives in getRequestReplyWrite.
	/// </summary>
	public void getServerReplyWrite( string target )
	{
		target = target.Replace("\n", string.Empty);
		CommonFunc.Instance().loadScreenIndicator( true, IndicatorColorKind.White);

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		Hashtable argments	= new Hashtable();
		argments.Add( "topic", BBSInfo.idx.ToString() );
		argments.Add( "text", target.ToString() );
		SingletonMonoBehaviour<ApiRequest>.Instance.Request( "board.post_reply", argments, getRequestReplyWrite);
	}

	public void getRequestReplyWrite( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog( "getRequestReplyWrite" );
		
		// If serverRequestState reports that the request did not go through, the callback returns
		// at once and leaves the popup as it is.
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) == false ){
			return;
		}
		
		// The indicator shown by getServerReplyWrite is switched off only after the state check
		// passes.
		CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White);
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.OK ){//「0 : リクエスト通った」
			IDictionary json = (IDictionary) MiniJSON.Json.Deserialize( result.text.ToString() );
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			
			// Each reward value is reset before parsing, so a missing or null key counts as none:
			// kexp and friendship become 0 and the level-up info is cleared.
			gameData.m_kExp = 0;
			if( json.Contains("kexp") &&  json["kexp"] != null ) {
				gameData.m_kExp = int.Parse( json["kexp"].ToString() );
			}
			
			gameData.m_klevelInfo.clear();
			if( json.Contains("klevelup") && json["klevelup"] != null )
			{
				IDictionary jsonTmp = (IDictionary) json["klevelup"];
				gameData.setKLevelUpInfo( ref gameData.m_klevelInfo, jsonTmp );
			}
			
			gameData.m_friendshipUpNum = 0;
			if( json.Contains("friendship") && json["friendship"] != null ) {
				gameData.m_friendshipUpNum = int.Parse( json["friendship"].ToString() );
			}
			
			int paramPoint = 100;//固定値。サーバで使用されていない。
			paramPoint = gameData.getEventInfoParam0( EventKind.FSBBSWrite, paramPoint );
			
			// The slide-out starts before the reward notice and reply list appear.
			Hide();
			
			/* お知らせを表示するためにテキスト編集 */
			string addMesStr = string.Empty;
			//ポイント獲得:ポイント
			if( gameData.m_kExp > 0 )
			{
				// The notice is built from point gain, a separator only when both gains are
				// present, and "UP！" when either is. Example: kexp 5 and friendship 2 give "婚活ポイント
				// 5、好感度 2UP！"; kexp 0 and friendship 3 give "好感度 3UP！".
				addMesStr += "婚活ポイント " + gameData.m_kExp.ToString();
			}
			
			if( gameData.m_kExp > 0 && gameData.m_friendshipUpNum > 0 )
			{
				addMesStr += "、";
			}
			
			if( gameData.m_friendshipUpNum > 0 )
			{
				addMesStr += "好感度 " + gameData.m_friendshipUpNum.ToString();
			}

			if( gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0 ) {
				addMesStr += "UP！";
			}

			// A level-up takes precedence: the level-up popup is raised and the reward notice is
			// not shown. klevel is set back to 0 so the same level-up is not reported again.
			if( gameData.m_klevelInfo.klevel > 0 )//レベルアップした時
			{
				//SE
				SingletonAudio<SoundPlayer>.instance.playSE("present");

				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTemp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				onTemp.onUpAsButton = null;
				// Hands the level-up popup's extra button a delegate with no tap handler.
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc( onTemp );
				
				gameData.m_klevelInfo.klevel = 0;
				
			}
			else if( addMesStr != string.Empty )//ポイントだけが増えた時 
			{
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(addMesStr);
				AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			}
				// In both success paths the reply list for this entry opens in its list scene and
				// the main board is switched off.
				parentBase.bbsReply.setActive(true);
				parentBase.bbsReply.setInfo( BBSInfo.idx, BBSInfo.userId, ouid,
					OUserComment, userStatus, wearAvatar, isFriendFlag );
			parentBase.bbsReply.scene = BBSReply.Scene.SetList;
			parentBase.bbsMain.setActive( false );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_NOT_EXIST_TOPIC ){//「1 : 投稿元が存在しない」
			// Every error branch follows one pattern. It marks the server request finished with
			// setServerRequest(false) and sets the error text. It then gives the error window an
			// OK handler that closes it, starts this popup's slide-out and returns the main board
			// to its list scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "投稿元が存在しないため書き込みできません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_TOPIC_ALREADY_DELETED ){//「2 : 投稿元がすでに削除されている」
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "投稿元がすでに削除されています";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_NO_FRIEND_BOARD_USER ){//「3 : 掲示板のユーザと友達でない」
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "掲示板のユーザと友達でないため、投稿できません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_TOPIC_BLACK_LIST ){//「4 : 投稿元、もしくは掲示板のユーザがブラックリストに登録されている」
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "ブラックリストに登録されているため、投稿できません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_NO_FRIEND_TOPIC_USER ){//「5 : 投稿元のユーザと友達でない」
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "投稿元のユーザと友達でないため、投稿できません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_BLACK_LIST_BOARD_USER ){//「6 : 掲示板のユーザがブラックリストに登録されている」
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "ブラックリストに登録されているため、投稿できません";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.BOARD_TOPIC_REPLY_WRITE_TEXT_NG ){//「7 : text に何らかのエラーがある」
			// The reason comes from text_error in the response body: 1 means empty, 2 too long, 3
			// a banned word; any other value leaves calcString as initialised.
			IDictionary json = (IDictionary) MiniJSON.Json.Deserialize( result.text.ToString() );
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			switch( int.Parse( json["text_error"].ToString() ) ){
			  case 1:
				//エラー「空」
				calcString = "コメントが入力されていません";
				break;
			  case 2:
				//エラー「文字だすぎる」
				calcString = "入力文字数がオーバーしています";
				break;
			  case 3:
				//エラー「NGワード」
				calcString = "NGワードが含まれています";
				break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
		else {
			// Any other result code gets a generic write-error message with the same close
			// behaviour.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			calcString = "書き込みエラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}
	
	
	/// <summary>
	/// Handles the answer to the board.topic_good request sent by OnGoodOther.
	/// </summary>
	public void getRequestTopicGood( ApiRequest.Result result )
	{
		CommonFunc.Instance().debugLog( "RequestTopicGood" );
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState( result ) == false ){
			return;
		}
		
		if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ServerResCode.OK ){//「0 : 登録」
			IDictionary json = (IDictionary) MiniJSON.Json.Deserialize( result.text.ToString() );
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();

			// Rewards are parsed the same way as in getRequestReplyWrite: each value is reset
			// before its key is read.
			gameData.m_kExp = 0;			
			if( json.Contains("kexp") &&  json["kexp"] != null ) {
				gameData.m_kExp = int.Parse( json["kexp"].ToString() );
			}

			gameData.m_klevelInfo.clear();
			if( json.Contains("klevelup") && json["klevelup"] != null )
			{
				IDictionary jsonTmp = (IDictionary) json["klevelup"];
				gameData.setKLevelUpInfo( ref gameData.m_klevelInfo, jsonTmp );
			}

			gameData.m_friendshipUpNum = 0;			
			if( json.Contains("friendship") &&  json["friendship"] != null )
			{
				gameData.m_friendshipUpNum = int.Parse( json["friendship"].ToString() );
			}

			int paramPoint = 100;//固定値。サーバで使用されていない。
			paramPoint = gameData.getEventInfoParam0( EventKind.FSBBSGood, paramPoint );

			// On success the popup slides out and the main board returns to its list scene before
			// any notice appears.
			Hide();
			parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			
			//グッド押したので文言変更
			string calcString = "グッドを押しました";
			
			// The confirmation line always appears; a newline and the reward text follow only when
			// something was gained. Example: kexp 0 and friendship 0 give just "グッドを押しました".
			if( gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0 ) {
				calcString += "\n";
			}
			
			//ポイント獲得:ポイント
			if( gameData.m_kExp > 0 ) {
				calcString += "婚活ポイント " + gameData.m_kExp.ToString();
			}
			
			if( gameData.m_kExp > 0 && gameData.m_friendshipUpNum > 0 ) {
				calcString += "、";
			}

			if( gameData.m_friendshipUpNum > 0 ) {
				calcString += "好感度 " + gameData.m_friendshipUpNum.ToString();
			}

			if( gameData.m_kExp > 0 || gameData.m_friendshipUpNum > 0 ) {
				calcString += "UP！";
			}

			// On a level-up only the level-up popup appears, and the confirmation text is not
			// shown.
			if( gameData.m_klevelInfo.klevel > 0 )//レベルアップした時
			{
				//SE
				SingletonAudio<SoundPlayer>.instance.playSE("present");

				parentBase.marriageLevelUpPop.setActive(true);
				parentBase.marriageLevelUpPop.setInfo();
				parentBase.marriageLevelUpPop.Rise();
				
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTemp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				onTemp.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc( onTemp );
				
				gameData.m_klevelInfo.klevel = 0;
				
			} 
			else//レベルアップしなかった時
			{
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(calcString);
				AppManager.GetAppManager().miniMesWnd.changeColor( Color.white );
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			}
		}
		else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest( false );//最初の画面まで戻す時
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onTBack = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string calcString = string.Empty;
			// Each good error code gets its own message, with a generic one for unknown codes;
			// closing the error window slides this popup out and returns the board to its list.
			switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ){
				case (int)ServerResCode.BOARD_TOPIC_GOOD_ERROR_DATA_NOT_EXIST:
					calcString = "トピックが存在しません";
					break;
				case (int)ServerResCode.BOARD_TOPIC_GOOD_ERROR_ALREADY_DATA_GOOD:
					calcString = "すでにグッドしています";
					break;
				case (int)ServerResCode.BOARD_TOPIC_GOOD_ERROR_MINE_GOOD:
					calcString = "自分の投稿にグッドはできません";
					break;
				case (int)ServerResCode.BOARD_TOPIC_GOOD_ERROR_DATA_BE_DELETE:
					calcString = "すでにトピックが削除されています";
					break;
				case (int)ServerResCode.BOARD_TOPIC_GOOD_ERROR_NOT_FRIEND_BOARD_USER:
					calcString = "掲示板ユーザと友達でないためグッドできません";
					break;
				case (int)ServerResCode.BOARD_TOPIC_GOOD_ERROR_NOT_FRIEND_TOPIC_USER:
					calcString = "トピック投稿ユーザと友達でないためグッドできません";
					break;
				default:
					calcString = "グッドエラー";
					break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain( calcString );
			onTBack.onUpAsButton = delegate( GUI3DTextureBase gui ) 
			{ 
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide(); 
				
				Hide();
				parentBase.bbsMain.scene = BBSMain.Scene.SetList;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( onTBack );
			AppManager.GetAppManager().errorWnd.Rise( 10.0f );
		}
	}
}
