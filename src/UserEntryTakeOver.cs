/*
 * Builds and runs a popup in which the player types an ID and a code, then sends them to the
 * server as a "transfer" request. Instantiate creates the object under the parent's GUI, and Init
 * sizes the popup to the screen and hides it. setActive(true) builds the whole view through
 * InitView, and setActive(false) destroys what InitView made. Tapping an entry field opens a touch
 * keyboard in OnEdit; Update polls it each frame and stores the result in tempId or tempCode.
 * OnInput checks both values before sending, getRequestTransfer handles the reply, and OnNext and
 * OnBack hand control to other screens of parentBase.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UserEntryTakeOver : MonoBehaviour
{
	public UserEntryBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	
	public GameObject background { get; private set; }
	public GameObject nextBtn { get; private set; }
	public GameObject backBtn { get; private set; }
	public GameObject inputBtn { get; private set; }
	
	public GameObject titleBG { get; private set; }
	public GameObject titleText  { get; private set; }
	
	public GameObject idTitle  { get; private set; }
	public GameObject idBG { get; private set; }
	public GameObject idText { get; private set; }
	
	public GameObject codeTitle  { get; private set; }
	public GameObject codeBG { get; private set; }
	public GameObject codeText { get; private set; }
	
	public GameObject commentBG { get; private set; }
	public GameObject comment  { get; private set; }
	public GameObject CurtainKeyboard3D { get; private set; }
	
	public GameObject nullpopBG = null;
	public List<GameObject> popBGs = null;
	public GameObject parentPopBG = null;
	public Material matPopBG = null;
	
	/// <summary>
	/// Records which field the open keyboard is editing, so Update knows whether its text goes to
	/// tempId or tempCode.
	/// </summary>
	private BtnId btnId = 0;
	
	public enum BtnId
	{
		ID = 0,
		CODE = 1,
	}
	
	
	public GameObject nullText = null;
	/// <summary>
	/// These start as fractions of the screen and Init multiplies them by the screen size. For
	/// example, a 1000-wide screen gives a popup width of 655.35, and a second Init call would
	/// shrink it again.
	/// </summary>
	public float popBGWidth = 0.65535f;	
	public float popBGHeight = 0.95291f;
	
	public string[] textureImagePaths = null;	
	public Texture2D[] texBase;
	public Texture2D texMain;		
	/// <summary>
	/// Filled by PackTextures, so rectUVs[i] is the atlas rectangle of textureImagePaths[i]; the
	/// temp_id indices used in InitView are indices into both arrays.
	/// </summary>
	public Rect[] rectUVs;		//	メインテクスチャ内のUV座標
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;
	
	/// <summary>
	/// keyBoard is only meaningful while iskBoard is true, and Update reads it only in that state.
	/// </summary>
	private TouchScreenKeyboard keyBoard = null;
	public const string constComment = "ここをタップして入力";
	private bool iskBoard = false;
	public bool initCreateFlag = true;
	public int id;
	public string code;
	/// <summary>
	/// Both are emptied on every InitView. After keyboard input they hold the typed text, or
	/// constComment if the player confirmed an empty entry, which is why OnInput rejects both
	/// values.
	/// </summary>
	public string tempId;
	public string tempCode;
	
	/// <summary>
	/// Init runs before the component is returned, so the caller gets an inactive object with
	/// parentBase set and popup size already scaled.
	/// </summary>
	public static UserEntryTakeOver Instantiate(UserEntryBase parent)
	{
		GameObject obj = new GameObject("UserEntryTakeOver");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntryTakeOver>();
		obj.GetComponent<UserEntryTakeOver>().Init(parent);	
		
		return obj.GetComponent<UserEntryTakeOver>();
	}
	
	/// <summary>
	/// Deactivating the object here keeps Update from running and leaves the view unbuilt until
	/// setActive(true) is called.
	/// </summary>
	public void Init(UserEntryBase parent)
	{
		parentBase = parent;
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// setActive(false) is called after the destroys so matPopBG and the GUI tree are also released
	/// when the component goes away.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Each activation rebuilds the whole view, with a new atlas, materials and objects, and each
	/// deactivation destroys them; the two must alternate or objects are leaked or missing. After
	/// building, unused assets are unloaded and the loading indicator that OnNext and OnBack switch
	/// on is switched off.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		
		if(isActive == false)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(matPopBG);
			Destroy(GUI);
		}
		else
		{
			InitView();	
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false);
		}
		
	}
	
	public void InitView()
	{
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> MouseDelegate0 = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> MouseDelegate99 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Rect[] temp_rectUVs;
		int[] temp_id;		
		   
	    int fontSize = 0;
		string comment = string.Empty;
	   
		float width , height;
	   
		Vector3 parentPos = new Vector3(0.0f, 0.0f, 0.0f);
	   
	   	// Every object built below is parented to GUI, so destroying GUI in setActive(false)
	   	// removes the whole view at once.
	   	GUI = new GameObject("GUI");
	   	GUI.transform.parent = transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
	   
		// Resetting here means each showing starts with empty values, while the labels show the
		// constComment placeholder.
		tempId = string.Empty;
		tempCode = string.Empty;
	   	initCreateFlag = false;
	   	
	   	// Order matters, because later code picks images by index: 0 background, 1-2 input button,
	   	// 3-4 next button, 5 title back, 6 field back, 7 text back, 8 curtain, 9-10 back button.
	   	textureImagePaths = new string[] {
	   		"Image/GUI/Window/window_019",
			"Image/GUI/Button/button_333_0" ,		//	ここをタップして入力
			"Image/GUI/Button/button_333_1" ,
			"Image/GUI/Button/button_324_0" ,
			"Image/GUI/Button/button_324_1" ,
			"Image/GUI/Parts/parts_144" , 			//	IDタイトル背景
			"Image/GUI/Parts/parts_024" , 			//	文字枠背景
			"Image/GUI/Parts/parts_145" , 			//	説明背景
			"Image/black_alpha" , 
			"Image/GUI/Button/button_338_0" , 		//	戻る
			"Image/GUI/Button/button_338_1"	
		};
	   
	    //	テクスチャの読み込み等諸々の基本素材データの読み込み
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++)
		    texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		texMain = new Texture2D(0, 0);
		// All images are packed into one atlas of at most 4096 pixels with 1 pixel padding, so
		// every object below can share baseMaterial.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Dropping the source references leaves only the atlas referenced, which the GC.Collect
		// call and the later UnloadUnusedAssets can then reclaim.
		for (int i = 0; i < textureImagePaths.Length; i++)
			texBase[i] = null;
	   
		GC.Collect();
	   
	   
	    //	タイトル画面内のGUI3DObjectを作成します(マルチテクスチャ対応完了)
		temp_rectUVs = new Rect[1];													//	GUIに使うUV座標を状支出するためサイズ指定
		// A new int array is zero-filled, so this picks image 0, the window background.
		temp_id = new int[1];

		// The returned array replaces the one allocated just above; temp_id chooses which atlas
		// rectangles the object gets.
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		background = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 10.0f),
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
		
		// Layer 2 is Unity's built-in Ignore Raycast layer; the static labels and backgrounds use
		// it too.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here baseMaterial is the background renderer's shared material; the later objects
		// are built with it and setActive(false) destroys it.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//	カーテンA(全面)
		temp_rectUVs = new Rect[1];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 8 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		CurtainKeyboard3D = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 0.0f),
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
		// The curtain sits in front of the popup and is scaled to cover the screen. It stays
		// hidden until OnEdit opens a keyboard, and Update hides it again when the keyboard
		// closes.
		CurtainKeyboard3D.transform.Translate(0, 0, -9.5f);
		CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainKeyboard3D.transform.parent = GUI.transform;
		CurtainKeyboard3D.SetActive(false);
		
		
		AppTextureData texData = AppFunc.Instance().getTextureData();

		matPopBG = CommonFunc.Instance().createMaterial();
		
		// Builds the nine-slice popup window of popBGWidth by popBGHeight from the shared popup
		// texture, filling popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow( 
			texData.popPath["window_008"], texData.popTexture["window_008"],
			popBGWidth, popBGHeight, 0, 1f,
			popBGs, texData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI,
			matPopBG, FilterMode.Bilinear, false, MouseDelegate99);
			
		
		//	一番でかいポップアップウィンドウを作る
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, background.transform.position.z - 0.0001f));
		
		//	一番でかいポップアップウィンドウを作る
		parentPos = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
		
		//	タイトル画面内のGUI3DObjectを作成します(マルチテクスチャ対応完了)
		temp_rectUVs = new Rect[1];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 5 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		titleBG = GUI3DTextureBase.Instantiate(
			0,
			parentPos,
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
		titleBG.transform.position = parentPopBG.transform.position;
		// Each placed object first moves from the popup centre to its lower-left corner, then by
		// fractions of the popup size. Here, with width 655.35, it moves by -327.675 and then by
		// +327.675, ending horizontally centred and 90% of the way up.
		titleBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.9f;
		titleBG.transform.Translate(width , height, 0);
		titleBG.transform.parent = GUI.transform;
	   
	    //	無印ボタンにテキストオブジェクトを追加(テキストサイズではなくオブジェクトサイズで調整するだめ、ここは時間さき知事するだめワールドサイズ調整なし！)
		fontSize = 60;
	    comment = string.Empty;
		// This label is empty and hidden. It exists so its renderer's shared material can be kept
		// as baseTextMaterial and destroyed with the view.
		nullText = GUI3DTextBase.Instantiate(
			0,
			comment,
			parentPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			MouseDelegate0,
			null
			);
		nullText.transform.position = titleBG.transform.position;
		nullText.transform.Translate(0.0f , 0.0f , -0.0001f);
	    nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
	   
		nullText.SetActive(false);
	   
		// The handler on MouseDelegate99 changes between Instantiate calls, so each object is
		// built while a different handler is set. OnEdit is set only while idBG and codeBG are
		// created, and it is cleared again afterwards.
		MouseDelegate99.onUpAsButton = OnEdit;
	   
		//	無印ボタンにテキストオブジェクトを追加(テキストサイズではなくオブジェクトサイズで調整するだめ、ここは時間さき知事するだめワールドサイズ調整なし！)
		fontSize = 56;
	    comment = "ID";
		idTitle = GUI3DTextBase.Instantiate(
			0,
			comment,
			parentPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			MouseDelegate0,
			null
			);
		idTitle.transform.position = parentPopBG.transform.position;
		idTitle.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.18f;
		height = popBGHeight * 0.77f;
		idTitle.transform.Translate(width , height, 0);
	    idTitle.layer = 2;
		idTitle.transform.parent = GUI.transform;
	   
		//	タイトル画面内のGUI3DObjectを作成します(マルチテクスチャ対応完了)
		temp_rectUVs = new Rect[1];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 6 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		// The 0 passed here matches BtnId.ID; OnEdit switches on gui.id to decide which field to
		// edit.
		idBG = GUI3DTextureBase.Instantiate(
			0,
			parentPos,
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
	    idBG.transform.position = parentPopBG.transform.position;
		idBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.55f;
		height = popBGHeight * 0.77f;
	    idBG.transform.Translate(width , height, 0);
		idBG.transform.parent = GUI.transform;
	   
		//	無印ボタンにテキストオブジェクトを追加(テキストサイズではなくオブジェクトサイズで調整するだめ、ここは時間さき知事するだめワールドサイズ調整なし！)
		fontSize = 56;
	   	// The entry labels start with the placeholder; OnEdit treats any text containing it as
	   	// empty when opening the keyboard.
	   	comment = constComment;
		idText = GUI3DTextBase.Instantiate(
			0,
			comment,
			parentPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			MouseDelegate0,
			null
			);
		idText.transform.position = idBG.transform.position;
		idText.transform.Translate(0.0f , 0.0f , -0.0001f);
		idText.layer = 2;
		idText.transform.parent = GUI.transform;
	   
	   
		//	無印ボタンにテキストオブジェクトを追加(テキストサイズではなくオブジェクトサイズで調整するだめ、ここは時間さき知事するだめワールドサイズ調整なし！)
		fontSize = 56;
	    comment = "コード";
		codeTitle = GUI3DTextBase.Instantiate(
			0,
			comment,
			parentPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			MouseDelegate0,
			null
			);
		codeTitle.transform.position = parentPopBG.transform.position;
		codeTitle.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.18f;
		height = popBGHeight * 0.67f;
		codeTitle.transform.Translate(width , height, 0);
		codeTitle.layer = 2;
		codeTitle.transform.parent = GUI.transform;
	   
		//	タイトル画面内のGUI3DObjectを作成します(マルチテクスチャ対応完了)
		temp_rectUVs = new Rect[1];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 6 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		// The 1 here, versus 0 for idBG, matches BtnId.CODE.
		codeBG = GUI3DTextureBase.Instantiate(
			1,
			parentPos,
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
		codeBG.transform.position = parentPopBG.transform.position;
		codeBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.55f;
		height = popBGHeight * 0.67f;
		codeBG.transform.Translate(width , height , 0);
		codeBG.transform.parent = GUI.transform;
	   
	    //	無印ボタンにテキストオブジェクトを追加(テキストサイズではなくオブジェクトサイズで調整するだめ、ここは時間さき知事するだめワールドサイズ調整なし！)
		fontSize = 56;
	   	comment = constComment;
		codeText = GUI3DTextBase.Instantiate(
			0,
			comment,
			parentPos,
			TextAnchor.MiddleCenter,
			TextAlignment.Center,
			fontSize,
			Color.black,
			MouseDelegate0,
			null
			);
		codeText.transform.position = codeBG.transform.position;
		codeText.transform.Translate(0.0f , 0.0f , -0.0001f);
		codeText.layer = 2;
		codeText.transform.parent = GUI.transform;
		MouseDelegate99.onUpAsButton = null;
	   	
	   	//	タイトル画面内のGUI3DObjectを作成します(マルチテクスチャ対応完了)
		temp_rectUVs = new Rect[1];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 7 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		commentBG = GUI3DTextureBase.Instantiate(
			0,
			parentPos,
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
	    commentBG.transform.position = parentPopBG.transform.position;
		commentBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f,-0.0001f);
		commentBG.transform.localScale = new Vector3(commentBG.transform.localScale.x, commentBG.transform.localScale.y, commentBG.transform.localScale.z);
		width = popBGWidth * 0.5f;
		height = popBGHeight * 0.4f;
		commentBG.transform.Translate(width , height, 0);
		commentBG.transform.parent = GUI.transform;
	   
	   
		
	    //	無印ボタンにテキストオブジェクトを追加(テキストサイズではなくオブジェクトサイズで調整するだめ、ここは時間さき知事するだめワールドサイズ調整なし！)
		fontSize = 40;
		comment = "他の端末からデータを引き継ぎ、続きからプレーする場合\nは、ここで引き継ぎIDとコードを入力してください。\n" +
			"発行されたIDとコードは1度だけ利用可能です。\n" +
			"お間違えの無いようにご注意ください。\n" +
			"初めからプレーする場合は\n今回は入力しないをタップしてください。\n" +
			"（初めからプレーした後に、\n引き継ぎコードを入力することもできます）";
		// The local string comment hides the field of the same name, so this. is needed to store
		// the GameObject.
		this.comment = GUI3DTextBase.Instantiate(
			 0,
			 comment,
			 parentPos,
			 TextAnchor.MiddleCenter,
			 TextAlignment.Center,
			 fontSize,
			 Color.black,
			 MouseDelegate0,
			 null
		);
		this.comment.transform.position = commentBG.transform.position;
		this.comment.transform.Translate(0.0f , 0.0f , -0.0001f);
		this.comment.layer = 2;
		this.comment.transform.parent = GUI.transform;

		
		//	明示的に個々で初期化しておく
		MouseDelegate99.onDown = OnBtnDown;
		MouseDelegate99.onUp = OnBtnUp;
		MouseDelegate99.onExit = OnBtnExit;

		
		// The input button gets images 1 and 2 and submits through OnInput; it sits at 75% of the
		// popup width and 10% of its height.
		MouseDelegate99.onUpAsButton = OnInput;
		temp_rectUVs = new Rect[2];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 1,2 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		inputBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 0.0f),
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
		inputBtn.transform.position = parentPopBG.transform.position;
		inputBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.75f;
		height = popBGHeight * 0.1f;
		inputBtn.transform.Translate(width , height, 0);
		inputBtn.transform.parent = GUI.transform;
	   
		// The next button sits at 25% of the width, mirroring the input button, and leaves without
		// submitting.
		MouseDelegate99.onUpAsButton = OnNext;
		temp_rectUVs = new Rect[2];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 3,4 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
	    nextBtn = GUI3DTextureBase.Instantiate(
			0,
			new Vector3(0.0f, 0.0f, 0.0f),
			temp_rectUVs,
			textureImagePaths[temp_id[0]],
			baseMaterial,
			gameData.m_ScaleGUI,
			MouseDelegate99,
			GUIDefine.GUIAnchor.MiddleCenter,
			false,
			-1
		);
		nextBtn.transform.position = parentPopBG.transform.position;
	   	nextBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		width = popBGWidth * 0.25f;
		height = popBGHeight * 0.1f;
	   	nextBtn.transform.Translate(width , height, 0);
	   	nextBtn.transform.parent = GUI.transform;
	   
		
		
		MouseDelegate99.onUpAsButton = OnBack;
		temp_rectUVs = new Rect[2];											//	GUIに使うUV座標を状支出するためサイズ指定
		temp_id = new int[]{ 9,10 };
		
		temp_rectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, temp_id);
		backBtn = GUI3DTextureBase.Instantiate(
		0,
		new Vector3(0.0f, 0.0f, 0.0f),
		temp_rectUVs,
		textureImagePaths[temp_id[0]],
		baseMaterial,
		gameData.m_ScaleGUI,
		MouseDelegate99,
		GUIDefine.GUIAnchor.MiddleCenter,
		false,
		-1
		);
		// Anchored to the top-left screen corner, then shifted by half its own scale so the whole
		// button stays on screen.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0f, 1.0f, parentPopBG.transform.position.z));
		backBtn.transform.Translate(backBtn.transform.localScale.x / 2.0f, -backBtn.transform.localScale.y / 2.0f, -0.0001f);
		backBtn.transform.parent = GUI.transform;
	   
		//	明示的に個々で初期化しておく
		MouseDelegate99.onDown = null;
		MouseDelegate99.onUp = null;
		MouseDelegate99.onExit = null;
		MouseDelegate99.onUpAsButton = null;
	   
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	// ボタンが押されたら呼ばれる
	public void OnNext( GUI3DTextureBase gui )
	{
		// ChangeTexture runs first because setActive(false) destroys the GUI tree that this button
		// belongs to.
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		
		CommonFunc.Instance().loadScreenIndicator(true);
		setActive(false);
		// The loading indicator stays on until the next screen finishes building.
		parentBase.userEntryInputName.setActive(true);

	}
	
	// ボタンが押されたら呼ばれる
	public void OnBack( GUI3DTextureBase gui )
	{
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true);
		setActive(false);
		parentBase.userEntryAgreement.setActive(true);

	}
	
	
	/// <summary>
	/// The iskBoard guard stops a second keyboard opening while one is in use.
	/// </summary>
	public void OnEdit(GUI3DTextureBase gui) {
		CommonFunc.Instance().debugLog(gui.id);
		
		if (iskBoard == false) {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			string text = string.Empty;
	
			// An id that is neither 0 nor 1 leaves text empty, and the keyboard result is stored
			// by whatever btnId then holds.
			btnId = (BtnId)gui.id;
			
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;
			switch (btnId)
			{
			case BtnId.ID:
				text = tempId.Replace("\n","");
				break;
			case BtnId.CODE:
				text = tempCode.Replace("\n","");
				break;
			}
	
			// A value equal to the placeholder is not offered as initial text, so the player
			// starts from an empty keyboard.
			if (text.Contains(constComment))
			{
				text = string.Empty;
			}
		
			keyBoard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default);
			CurtainKeyboard3D.SetActive(true);
		}
	}
	
	
	// ボタンが押されたら呼ばれる
	public void OnInput( GUI3DTextureBase gui )
	{
		CommonFunc.Instance().debugLog("OnYes");
		
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog(tempId);
		
		// ID is checked before code, so only one message shows. A request is sent only when both
		// values are non-empty and not the placeholder.
		if (tempId == string.Empty || tempId == constComment)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("IDを入力してください");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		}
		else if (tempCode == string.Empty || tempCode == constComment)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("コードを入力してください");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		}
		else
		{
			SingletonAudio<SoundPlayer>.instance.playSE("ok");

			Hashtable parameter = new Hashtable();
			parameter.Add("id", tempId);
			parameter.Add("code", tempCode);
			// 引き継ぎ要求があったよと、apiサーバに通知しています
			ApiRequest.Instance.Request("transfer", parameter, getRequestTransfer);
		}
		
	}
	
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		// 押し込まれたときの画像にチェンジ
		gui.ChangeTexture(1);
	}
	
	// 上で離され、リリース
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		// 通常時の画像にチェンジ (ボタンを離した)
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// ボタンが領域から外れた時に呼ばれる
	/// </summary>
	/// <param name="gui"></param>
	public void OnBtnExit( GUI3DTextureBase gui )
	{
		// 通常時の画像にチェンジ (ボタンを離した)
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Runs only while the object is active, and does work only while a keyboard opened by OnEdit
	/// is pending.
	/// </summary>
	void Update()
	{
		if (iskBoard == true)
		{
			if (!keyBoard.done)
			{
				// If the keyboard closes without finishing, the edit is dropped and nothing is
				// stored.
				if (!TouchScreenKeyboard.visible)
				{
					iskBoard = false;
					CurtainKeyboard3D.SetActive(false);
					keyBoard.active = false;
				}

				// Returning here waits for the next frame while the keyboard is still open.
				return;
			}
			
			if (keyBoard.wasCanceled == false)
			{
				CommonFunc.Instance().debugLog("key");
				string text = keyBoard.text;
				// Newlines are removed, so "AB\n12" is stored as "AB12". An empty result becomes
				// the placeholder again, which OnInput then rejects.
				text = text.Replace("\n", string.Empty);
				if (text == string.Empty)
				{
					text = constComment;
				}
	
				switch (btnId)
				{
				case BtnId.ID:
					tempId = text;
					this.idText.GetComponent<GUI3DTextBase>().ChangeText(text);
					break;
				case BtnId.CODE:
					tempCode = text;
					this.codeText.GetComponent<GUI3DTextBase>().ChangeText(text);
					break;
				}
			}
			
			// Cancelled and confirmed input both reach this reset, so the curtain is hidden and
			// OnEdit may open the keyboard again.
			iskBoard = false;
			CurtainKeyboard3D.SetActive(false);
			keyBoard.active = false;
		}
	}
	
	/// <summary>
	/// Callback for the "transfer" request sent by OnInput.
	/// </summary>
	public void getRequestTransfer (ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestTransfer");
		
		// 通信が失敗していたらをここで処理しちゃう。
		if (! ApiRequest.Instance.serverRequestState (result))
			return;
		
		// 引き継ぎ成功分岐
		if (ApiRequest.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			var dict = (IDictionary)MiniJSON.Json.Deserialize (result.text);
			
			CommonFunc.Instance().loadScreenIndicator(true);
			// The local user file is deleted before the success popup is shown.
			CommonFunc.Instance().deleteUserFile();
			
			// The fields and buttons move to layer 2 with the static parts, so they no longer take
			// taps behind the success popup.
			this.idBG.layer = 2;
			this.codeBG.layer = 2;
			
			this.inputBtn.layer = 2;
			this.nextBtn.layer = 2;
			this.backBtn.layer = 2;
			
			parentBase.takeOverSuccess.setActive(true);
			parentBase.takeOverSuccess.Rise();
		}
		else
		{
			ApiRequest.Instance.setServerRequest (false);
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> input = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string comment = string.Empty;

			// Code 1 and code 2 have their own messages; every other code shares a general
			// input-error message.
			switch (ApiRequest.Instance.server_res_code)
			{
				case 1:
					comment = "データの引き継ぎに失敗しました";
					break;
				case 2:
					comment = "引き継ぎ元と同じです";
					break;
				default:
					comment = "コード入力エラーが発生しました";
					break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(comment);
			// Confirming the error hides the window and changes to the Title scene instead of
			// returning to this popup, so after a failure the player starts over from the title.
			input.onUpAsButton = delegate(GUI3DTextureBase g)
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, true);
			};

			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(input);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
