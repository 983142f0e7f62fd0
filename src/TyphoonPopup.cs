/*
 * Builds and animates a modal popup that shows two counts, one with a 回 suffix and one with a 個
 * suffix, plus a word-wrapped explanation and one end button, over a screen-wide curtain.
 * Instantiate creates the GameObject under the parent's GUI and runs Init, which scales the window
 * size to the screen and leaves the object inactive. setActive(true) builds every view object
 * through InitView, and setActive(false) destroys them again. Rise and Hide only set the animation
 * state, and Update slides the object each frame. Because these need the objects from InitView,
 * setActive(true) must come before Rise, setInfo or ChangeEndBtnFunc.
 */
using UnityEngine;


using System.Collections.Generic;



public class TyphoonPopup : MonoBehaviour

{

	//GUIオブジェクトの初期化

	public const	int		listMax		= 3 ;

	public GameObject nullpopBG = null;

	public List<GameObject> popBGs = null;

	public GameObject parentPopBG = null;

	public Material matPopBG = null;



	public MainFarmBase parentBase { get; private set; }

	/// <summary>
	/// Holds a fraction of the screen width until Init runs, and the scaled size after that.
	/// </summary>
	public float popBGWidth = 0.553750f;

	public float popBGHeight = 0.922910f;

	public GameObject GUI{get; private set;}

	public GameObject endBtn { get; private set; }

	public GameObject title { get; private set; }

	public GameObject numText { get; private set; }

	public GameObject numObj { get; private set; }

	public GameObject guardText { get; private set; }

	public GameObject guardObj { get; private set; }

	public GameObject explainText { get; private set; }

	public bool initCreateFlag = true;



	//パラメータ設定

	public bool isAnime { get; private set; }

	public int dirAnime { get; private set; }

	public float moveY { get; private set; }

	/// <summary>
	/// Upward step per frame during Rise. Init sets it to 100, and Hide and Update derive the
	/// downward step from it.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// Negative y offset used to park the window below the screen. It is set at the end of
	/// InitView.
	/// </summary>
	public float initPosY { get; private set; }



	//3Dテクスチャの初期化

	public  string[]	textureImagePaths ;

	public Texture2D[] texBase = null ;

	public Texture2D texMain;

	public Rect[] rectUVs;

	public Material baseMaterial;

	public Material baseTextMaterial;

	public int nowPageNum;

	public int maxPageNum;



	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// Makes the popup a child of the parent's GUI object, so it moves with that hierarchy and is
	/// destroyed with it.
	/// </summary>
	public static TyphoonPopup Instantiate(MainFarmBase parent)

	{

		GameObject obj = new GameObject("TyphoonPopup");

		obj.transform.parent = parent.GUI.transform;



		TyphoonPopup component = obj.AddComponent<TyphoonPopup>();

		obj.GetComponent<TyphoonPopup>().Init(parent);

		return obj.GetComponent<TyphoonPopup>();

	}



	public void Init(MainFarmBase parent)

	{

		this.parentBase = parent;



		// Init scales the two size fields in place, so it should run only once per component. For
		// example, 0.55375 times a screen width of 1280 gives about 708.8.
		consMoveY = 100;



		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;

		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;



		popBGs = new List<GameObject>();



		AppGameData gameData = AppFunc.Instance().getGameData();

		// Stays hidden until setActive(true) builds the view.
		this.gameObject.SetActive(false);



	}



	/// <summary>
	/// Releases the texture and materials made at runtime, then lets setActive(false) destroy the
	/// remaining view objects.
	/// </summary>
	public void OnDestroy()

	{

		Destroy(texMain);

		Destroy(baseMaterial);

		Destroy(baseTextMaterial);

		setActive(false);

	}

	

	/// <summary>
	/// False tears down everything InitView created, so the next true rebuilds it from scratch.
	/// True builds the view, then unloads assets that are no longer referenced and hides the
	/// loading indicator.
	/// </summary>
	public void setActive(bool isActive)

	{

		gameObject.SetActive(isActive);

		if (!isActive)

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

			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		}

	}



	/// <summary>
	/// Builds the whole window. Each element is first placed at the background's centre, then moved
	/// back by half the width and height to the lower-left corner, brought 0.0001 forward in z, and
	/// finally offset by fractions of the window size.
	/// </summary>
	public void InitView()

	{

		AppGameData gameData = AppFunc.Instance().getGameData();

		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> text;

		text = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> obj; 

		obj = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();



		Vector3 pos = new Vector3(0, 0, 0);

		string initStr;

		Rect[] tempRect;



		int[] arrayNum;

		int initFontSize = 0;

		nowPageNum = 0;



		GUI = new GameObject("GUI");

		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");

		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;



		// The array order fixes the atlas indices that arrayNum uses below: 0 null image, 1
		// darkening image, 2 button, 3 current button.
		textureImagePaths = new string[4]{

			//  null画像
			"Image/null",

			//画面暗くする

			"Image/black_alpha",

			//	ボタン（青）

			"Image/GUI/Button/button_118_0",

			//	ボタン（カレント）

			"Image/GUI/Button/button_118_1",

		};

		texBase = new Texture2D[textureImagePaths.Length];

		

		for(int i=0;i<textureImagePaths.Length; i++)

		{

			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);

		}

		texMain = new Texture2D(0,0);

		// Packs the four images into one atlas with 1 pixel of padding and a maximum size of 4096.
		// rectUVs comes back in the same order as texBase.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));

		baseMaterial.mainTexture = texMain;

		baseMaterial.color = new Color(1,1,1,1);



		// Once packed, the source textures are no longer referenced here, so they can be
		// collected.
		for(int i=0;i<textureImagePaths.Length; i++)

		{

			texBase[i] = null;



		}	

		System.GC.Collect();



		AppTextureData textureData = AppFunc.Instance ().getTextureData ();

				

		matPopBG = CommonFunc.Instance().createMaterial(1.000f);

		// Draws the window background as nine planes at the scaled size under parentPopBG, using
		// material matPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_002_4"], textureData.popTexture["window_002_4"], popBGWidth, popBGHeight,10, 1.0f, popBGs, textureData.popRcUvs["window_002_4"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, obj);

		// Centres the background on screen at depth -5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f, -5));



		tempRect = new Rect[1];

		arrayNum = new int[1];

		tempRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayNum);

		// Built from atlas index 0 and then hidden. Its renderer's material is taken as
		// baseMaterial for the elements created after it.
		nullpopBG = GUI3DTextureBase.Instantiate(

			0, // 番号。使わないなら0に 

			new Vector3(0, 0, -5), // ポジション（Z座標だけ使用）

			tempRect,

			textureImagePaths[arrayNum[0]], //　画像ID

			this.baseMaterial, // 使用するマテリアル

			gameData.m_ScaleGUI, // 拡大率

			obj, // 当たり判定後の処理

			GUIDefine.GUIAnchor.MiddleCenter);

		nullpopBG.transform.parent = GUI.transform;



		// Later textured elements use whatever material the created renderer holds, not the one
		// built above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullpopBG.SetActive(false);



		tempRect = new Rect[1];

		arrayNum = new int[]{

			1, 

		};

		tempRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayNum);

		// Curtain from atlas index 1, scaled to cover the screen behind the window.
		CurtainDefault3D = GUI3DTextureBase.Instantiate(

			0, // 番号。使わないなら0に 

			new Vector3(0, 0, 0), // ポジション（Z座標だけ使用）

			tempRect,

			textureImagePaths[arrayNum[0]], //　画像ID

			baseMaterial, // 使用するマテリアル

			gameData.m_ScaleGUI, // 拡大率

			obj, // 当たり判定後の処理

			GUIDefine.GUIAnchor.MiddleCenter);

		// Offsets the curtain's depth from the background by a tiny step so that the two do not
		// share a z value.
		CurtainDefault3D.transform.Translate (0, 0, parentPopBG.transform.position.z + 0.00001f);

		CurtainDefault3D.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();

		CurtainDefault3D.layer = 10;

		

		pos = new Vector3(0, 0, parentPopBG.transform.position.z-0.0001f);

		initFontSize = 56;



		pos = new Vector3(0, 0, 0);

		initStr = "-台風による被害-";

		title = GUI3DTextBase.Instantiate(

			0,//番号。使わないなら0に

			initStr,

			pos,//表示位置

			TextAnchor.UpperCenter,//表示アンカー

			TextAlignment.Center,//テキスト配置

			initFontSize, // フォントサイズ

			Color.black,//フォントカラー（Color.red）看板用；看板サイズで変動。

			text//当たり判定後の処理

			);



		title.transform.position = parentPopBG.transform.position;


		// With a width of 708.8, this -354.4 and the +354.4 below put the title at the horizontal
		// centre, 5% of the height below the top edge.
		title.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);




		float popBGx = popBGWidth * 0.5f;

		float popBGy = popBGHeight * 0.95f;

		title.transform.Translate (new Vector3(popBGx, popBGy, 0));

		title.layer = 10;

		// Text takes no pointer hits, so touches fall through to the button.
		title.GetComponent<MeshCollider>().enabled = false;

		//テキストの親オブジェクトをGUIに設定

		title.transform.parent = GUI.transform;

		// Keeps the text material so that OnDestroy and setActive(false) can destroy it.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		

		initFontSize = 50;

		//オブジェクトの初期位置を設定

		pos = new Vector3(0, 0, 0);

		//テキスト内容

		initStr = "台風発生回数";

		//テキストを作成し、変数にGameObjectで返す

		numText = GUI3DTextBase.Instantiate(

			0,//番号。使わないなら0に

			initStr,

			pos,//表示位置

			TextAnchor.UpperLeft,//表示アンカー

			TextAlignment.Left,//テキスト配置

			initFontSize, // フォントサイズ

			Color.black,//フォントカラー（Color.red）看板用；看板サイズで変動。

			text//当たり判定後の処理

			);



		numText.transform.position = parentPopBG.transform.position;



		numText.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);



		popBGx = popBGWidth * 0.15f;

		popBGy = popBGHeight * 0.85f;

		// Labels sit at 15% of the width and values at 85%. Label anchors are UpperLeft and value
		// anchors UpperRight, so the texts grow toward each other.
		numText.transform.Translate (new Vector3(popBGx, popBGy, 0));

		numText.layer = 10;

		numText.GetComponent<MeshCollider>().enabled = false;

		//テキストの親オブジェクトをGUIに設定

		numText.transform.parent = GUI.transform;





		initFontSize = 50;

		//オブジェクトの初期位置を設定

		pos = new Vector3(0, 0, 0);

		//テキスト内容

		initStr = "999回";

		//テキストを作成し、変数にGameObjectで返す

		numObj = GUI3DTextBase.Instantiate(

			0,//番号。使わないなら0に

			initStr,

			pos,//表示位置

			TextAnchor.UpperRight,//表示アンカー

			TextAlignment.Right,//テキスト配置

			initFontSize, // フォントサイズ

			Color.black,//フォントカラー（Color.red）看板用；看板サイズで変動。

			text//当たり判定後の処理

			);

		numObj.transform.position = parentPopBG.transform.position;


		numObj.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);



		popBGx = popBGWidth * 0.85f;

		popBGy = popBGHeight * 0.85f;

		numObj.transform.Translate (new Vector3(popBGx, popBGy, 0));

		numObj.layer = 10;

		numObj.GetComponent<MeshCollider>().enabled = false;

		//テキストの親オブジェクトをGUIに設定

		numObj.transform.parent = GUI.transform;





		initFontSize = 50;

		//オブジェクトの初期位置を設定

		pos = new Vector3(0, 0, 0);

		//テキスト内容

		initStr = "お守り消費数";

		//テキストを作成し、変数にGameObjectで返す

		guardText = GUI3DTextBase.Instantiate(

			0,//番号。使わないなら0に

			initStr,

			pos,//表示位置

			TextAnchor.UpperLeft,//表示アンカー

			TextAlignment.Left,//テキスト配置

			initFontSize, // フォントサイズ

			Color.black,//フォントカラー（Color.red）看板用；看板サイズで変動。

			text//当たり判定後の処理

			);

		guardText.transform.position = parentPopBG.transform.position;


		guardText.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);



		popBGx = popBGWidth * 0.15f;

		popBGy = popBGHeight * 0.75f;

		guardText.transform.Translate (new Vector3(popBGx, popBGy, 0));

		guardText.layer = 10;

		guardText.GetComponent<MeshCollider>().enabled = false;

		//テキストの親オブジェクトをGUIに設定

		guardText.transform.parent = GUI.transform;





		initFontSize = 50;

		//オブジェクトの初期位置を設定

		pos = new Vector3(0, 0, 0);

		//テキスト内容

		initStr = "999個";

		//テキストを作成し、変数にGameObjectで返す

		guardObj = GUI3DTextBase.Instantiate(

			0,//番号。使わないなら0に

			initStr,

			pos,//表示位置

			TextAnchor.UpperRight,//表示アンカー

			TextAlignment.Right,//テキスト配置

			initFontSize, // フォントサイズ

			Color.black,//フォントカラー（Color.red）看板用；看板サイズで変動。

			text//当たり判定後の処理

			);

		guardObj.transform.position = parentPopBG.transform.position;


		guardObj.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);



		popBGx = popBGWidth * 0.85f;

		popBGy = popBGHeight * 0.75f;

		guardObj.transform.Translate (new Vector3(popBGx, popBGy, 0));

		guardObj.layer = 10;

		guardObj.GetComponent<MeshCollider>().enabled = false;

		//テキストの親オブジェクトをGUIに設定

		guardObj.transform.parent = GUI.transform;



		initFontSize = 44;

		pos = new Vector3(0, 0, 0);

		initStr = "";

		// The wrap width is 90% of the window width, the same as in setInfo.
		initStr = CommonFunc.Instance().setAutomaticCarrierReturn3D(initStr, initFontSize, (int)(popBGWidth*0.90f));

		explainText = GUI3DTextBase.Instantiate(

			0,								//番号。使わないなら0に

			initStr,

			pos,							//表示位置

			TextAnchor.MiddleCenter,		//表示アンカー

			TextAlignment.Left,			//テキスト配置

			initFontSize,					// フォントサイズ

			Color.black,					//フォントカラー（Color.red）看板用；看板サイズで変動。

			text							//当たり判定後の処理

			);

		explainText.transform.position = parentPopBG.transform.position;


		explainText.transform.Translate (-popBGWidth / 2, -popBGHeight / 2, -0.0001f);



		popBGx = popBGWidth * 0.5f;

		popBGy = popBGHeight * 0.43f;

		explainText.transform.Translate (new Vector3(popBGx, popBGy, 0));

		explainText.layer = 10;

		explainText.GetComponent<MeshCollider> ().enabled = false;

		explainText.transform.parent = GUI.transform;



		

		

		// Handlers are assigned just before endBtn is created and cleared right after. The
		// elements created earlier received obj while its handlers were still unset.
		obj.onDown = OnBtnDown;

		obj.onUp = OnBtnUp;

		obj.onExit = OnBtnExit;

		tempRect = new Rect[2];

		arrayNum = new int[]{

			2,

			3,

		};

		tempRect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayNum);

		// The two rects are atlas indices 2 and 3. Texture slot 0 is the normal button and slot 1
		// the pressed one.
		endBtn = GUI3DTextureBase.Instantiate(

			0, // 番号。使わないなら0に 

			pos, // ポジション（Z座標だけ使用）

			tempRect,

			textureImagePaths[ arrayNum [0]], //　画像ID

			baseMaterial, // 使用するマテリアル

			gameData.m_ScaleGUI, // 拡大率

			obj, // 当たり判定後の処理

			GUIDefine.GUIAnchor.MiddleCenter);



		endBtn.transform.position = parentPopBG.transform.position;



		endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, -0.0001f));


		popBGx = popBGWidth * 0.5f;

		popBGy = popBGHeight * 0.11f;

		// Horizontally centred, 11% of the height above the bottom edge.
		endBtn.transform.Translate(new Vector3(popBGx, popBGy, 0));

		endBtn.transform.parent = GUI.transform;

		endBtn.layer = 10;



		obj.onDown = null;

		obj.onUp = null;

		obj.onExit = null;

		obj.onUpAsButton = null;

		

		//非表示時のポップアップウィンドウが存在しないようにする

		initPosY = -(popBGHeight + gameData.m_screen_height) / 2 ;



	}



	/// <summary>
	/// For example, num 3 and guard 2 show "3回" and "2個". The explanation's font size is changed
	/// before wrapping, so the line breaks match the size that will be drawn.
	/// </summary>
	public void setInfo(int num, int guard, string explain, int fontSize = 44)

	{

		string tempStr = string.Empty;

		tempStr = num.ToString()+"回" ;

		numObj.GetComponent<GUI3DTextBase>().ChangeText(tempStr);

		tempStr = guard.ToString()+"個" ;

		guardObj.GetComponent<GUI3DTextBase>().ChangeText(tempStr);

		explainText.GetComponent<GUI3DTextBase>().ChangeFontSize(fontSize);

		tempStr = explain;

		tempStr = CommonFunc.Instance().setAutomaticCarrierReturn3D(tempStr, fontSize, (int)(popBGWidth*0.90f));

		explainText.GetComponent<GUI3DTextBase>().ChangeText(tempStr);

	}



	/// <summary>
	/// Replaces the end button's handlers, including the press visuals set in InitView.
	/// </summary>
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)

	{

		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);

	}



	public void OnBtnDown(GUI3DTextureBase gui)

	{

		// Shows the pressed image, which is atlas index 3.
		gui.ChangeTexture( 1 );

	}



	public void OnBtnUp(GUI3DTextureBase gui)

	{

		// Up and Exit both return to the normal image, so dragging off the button also clears the
		// pressed look.
		gui.ChangeTexture( 0 );

	}



	public void OnBtnExit(GUI3DTextureBase gui)

	{

		gui.ChangeTexture( 0 );

	}



	//ポップウィンドウを出現させる

	public void Rise()

	{

		// Rise requires InitView to have run, because the curtain is created there.
		CurtainDefault3D.SetActive(true);

		//非表示時のポップアップウィンドウを画面下に移動

		SetInitPosition();



		this.gameObject.SetActive(true);



		// Update moves the object up by moveY (100) each frame until y goes past 0.
		dirAnime = 1;

		isAnime = true;

		moveY = consMoveY;

		//ポップアップ表示時もボタン操作を行えるボタンがあるので、ローディングボタンは表示しないように

		AppManager.GetAppManager().loadMaskActive(false);



	}



	//ポップウィンドウを隠す

	public void Hide()

	{

		// Restores the short menu before the slide-out starts.
		parentBase.shortMenu.shortMenuActive(true, false);

		dirAnime = -1;

		// Only during a rise is moveY still positive, so a Hide in mid-rise turns the step around.
		// After a finished rise, Update has already set it negative.
		if(moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}

		isAnime = true;

	}



	public void SetInitPosition()

	{

		// Translate is relative, so Rise assumes the object starts at the origin. Update resets it
		// there after hiding.
		this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);

	}



	private void Update()

	{

		if(isAnime)

		{

			AppGameData gameData = AppFunc.Instance().getGameData();

			// Moves first and checks the bounds afterwards, so the last step can overshoot the
			// target.
			this.gameObject.transform.Translate(0.0f, moveY, 0.0f);

			

			switch(dirAnime)

			{

			case 1:

				if(moveY > 0)

				{

					if(this.gameObject.transform.position.y > 0.0f)

					{

						// Snaps exactly to the origin to undo the overshoot, and prepares the
						// downward step that Hide will use.
						this.gameObject.transform.position = new Vector3(0,0,0);

						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;

						isAnime = false;

					}

				}

				

				break;

			case -1:

				// For example, if both screen heights were 1280, popBGHeight is about 1181.3 and
				// initPosY is about -1230.7. The window's top edge then sits 640 below centre.
				if(this.gameObject.transform.position.y <= initPosY)

				{

					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

					moveY = consMoveY * gameData.m_screenGUIRect.height;

					isAnime = false;
					// Destroy is deferred to the end of the frame, so CurtainDefault3D can still
					// be deactivated on the following lines.
					setActive(false);
					this.gameObject.SetActive(false);
					CurtainDefault3D.SetActive(false);
					// Returns to the origin so that the next Rise's relative offset starts from a
					// known place.
					this.gameObject.transform.position = new Vector3(0,0,0);



				}

				break;

			}

			

		}

	}


}
