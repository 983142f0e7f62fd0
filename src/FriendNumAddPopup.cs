/*
 * Builds, animates and tears down a modal popup that asks to extend a friend list, and handles the
 * server's reply to that request. Instantiate attaches the component under the parent screen and
 * leaves it inactive. setActive(true) then builds every part in InitView from one packed texture
 * atlas, after which setInfo fills the texts and button images and Rise slides the window up from
 * below. Update moves the popup by moveY each frame until it reaches the centre or, after Hide,
 * its start position, where setActive(false) destroys the built parts. getRequestAddFriendSpace
 * either hides the popup with a success message or shows an error window whose button reloads the
 * Friend scene.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;

/// <summary>
/// The built parts exist only between setActive(true) and setActive(false), so setInfo, Rise and
/// the button-function setters need InitView to have run; before that their GameObject properties
/// are null.
/// </summary>
public class FriendNumAddPopup : MonoBehaviour {

	/// <summary>
	/// Hidden placeholder built from atlas entry 0; its renderer supplies the material that the
	/// later textured parts share.
	/// </summary>
	public GameObject nullpopBG;
	/// <summary>
	/// Reset to an empty list in setInit and handed to setNinePlanePopWindow together with
	/// parentPopBG.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;

	/// <summary>
	/// Per-frame rise distance, set to 100 in setInit; the slide-out speed is derived from it as
	/// -consMoveY × GUI rect height × 5.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Index order defines the atlas: rectUVs[i] is the region of textureImagePaths[i], and every
	/// image number in this class indexes both arrays.
	/// </summary>
	public string[] textureImagePaths;
	/// <summary>
	/// Holds the loaded textures only until they are packed; the entries are nulled right after.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;

	/// <summary>
	/// setInit multiplies these fractions by the screen size in place, so afterwards they hold the
	/// window size in screen units; for example 0.6 × a 640-wide screen gives 384. A second setInit
	/// would scale them again.
	/// </summary>
	public float popBGWidth = 0.6f;
	public float popBGHeight = 0.88291f;
	
	public bool initCreateFlag = true;
	/// <summary>
	/// Replaced in InitView by the material read back from nullpopBG, so all later textured parts
	/// draw with that one material.
	/// </summary>
	public Material baseMaterial;
	/// <summary>
	/// Null when explain0 is built; then taken from explain0's renderer and passed to explain1 and
	/// explain2.
	/// </summary>
	public Material baseTextMaterial;

	/// <summary>
	/// Count shown in the success message; setInfo stores it.
	/// </summary>
	public int addNum;

	//友達一覧の親画面を管理するクラス
	public FriendBase parentBase { get; private set; }

	// 各パーツ
	public GameObject GUI { get; private set; }	          //フレーム
	public GameObject yesBtn { get; private set; }
	public GameObject endBtn { get; private set; }
	public GameObject title { get; private set; }
	public GameObject explain0 { get; private set; }
	public GameObject explain1 { get; private set; }
	public GameObject explain2 { get; private set; }

	//演出用
	public bool isAnime{ get; private set; }
	/// <summary>
	/// 1 while sliding in, -1 while sliding out; only Update reads it.
	/// </summary>
	public int dirAnime{ get; private set; }
	/// <summary>
	/// Signed per-frame move: positive moves up, negative moves down.
	/// </summary>
	public float moveY{ get; private set; }
	/// <summary>
	/// Set at the end of InitView to -(window height + screen height)/2; with a window 847.6 high
	/// on a 960-high screen that is -903.8.
	/// </summary>
	public float initPosY{ get; private set; }

	/// <summary>
	/// Full-screen dimmer on layer 10, shown by Rise and hidden when the slide-out ends.
	/// </summary>
	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// Parents the new host object under parent.GUI and runs Init, which leaves the popup inactive
	/// and unbuilt until setActive(true).
	/// </summary>
	public static FriendNumAddPopup Instantiate(FriendBase parent) 
	{
		GameObject obj = new GameObject("FriendNumAddPopup");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<FriendNumAddPopup>();
		obj.GetComponent<FriendNumAddPopup> ().Init (parent);
		
		return obj.GetComponent<FriendNumAddPopup>();
	}
	
	// 初期化
	public void Init( FriendBase parent)
	{
		// Kept so deactivation can re-enable the parent's short menu and a successful request can
		// switch the parent's friend list scene.
		parentBase = parent;

		//表示位置の調整
		setInit();
	}

	// 初期化
	public void setInit()
	{

		consMoveY = 100f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		//背景を初期化
		popBGs = new List<GameObject>();

		addNum = 0;

		// Keeps the popup invisible, with Update not running, until setActive(true) or Rise
		// activates it.
		gameObject.SetActive (false);

	}

	/// <summary>
	/// Destroying the component runs the same teardown as hiding it, including re-enabling the
	/// parent's short menu.
	/// </summary>
	public void OnDestroy ()
	{
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		
		setActive (false);
	}

	/// <summary>
	/// A call with true builds a new GUI tree and overwrites every part property; a call with false
	/// destroys the atlas, the materials and the built parts.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if(!isActive)
		{

			// Unity destroys objects at the end of the frame, so Update can still call
			// CurtainDefault3D.SetActive right after this teardown.
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			
			Destroy (parentPopBG);
			Destroy (matPopBG);
			// Destroying GUI removes every part parented to it: the window root, title, texts and
			// buttons.
			Destroy (GUI);

			Destroy (CurtainDefault3D);
			
			// The short menu is disabled while the popup is open and re-enabled here.
			if (parentBase != null) parentBase.shortMenu.shortMenuActive (true);

		}
		else
		{
			//画面初期化
			InitView();
			// Runs after the build so that the source textures whose references were dropped can
			// be unloaded.
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			if (parentBase != null) parentBase.shortMenu.shortMenuActive (false);

		}
	}

	//ポップアップ画面初期化
	public void InitView()
	{
		
		//必要要素取得
		AppGameData		gameData = AppFunc.Instance().getGameData();
		AppUserData		userData = AppFunc.Instance().getUserData();
		
		//コールバック用デリゲート作成
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delegate_mapViewBtn;
		// Both delegates start with no handlers, so parts built with them do nothing until
		// ChangeYesBtnFunc or ChangeEndBtnFunc attaches one.
		delegate_mapViewBtn = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegate_closeBtn;
		delegate_closeBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		//描画座標初期化
		Vector3 tmpPos = new Vector3( 0, 0, 0);
		
		// Root of the title, texts, buttons and window; destroying it in setActive(false) removes
		// them all.
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		// テクスチャのリストを作る
		textureImagePaths = new string[]
		{
			
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",

			"Image/GUI/Parts/parts_139_2",

			
		};
		
		
		// Each path is loaded through Resources.Load, and PackTextures receives the textures in
		// this order.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i< textureImagePaths.Length; ++i)
			texBase[i] = (Texture2D) Resources.Load (textureImagePaths[i]);
		
		texMain = new Texture2D (0, 0);
		// One pixel of padding and a maximum size of 4096; the returned rects follow texBase
		// order, so rectUVs[2] covers button_022_0.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		baseMaterial = new Material( Shader.Find (@"Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new  Color (1, 1, 1, 1);
		
		
		// The packed atlas has its own copy of the pixels, so dropping these references lets the
		// collection and UnloadUnusedAssets release the source textures.
		for (int i = 0; i< textureImagePaths.Length; ++i)
			texBase[i] = null;
		
		System.GC.Collect ();
		
		
		AppTextureData texDat = AppFunc.Instance().getTextureData();
		
		matPopBG = CommonFunc.Instance().createMaterial (1.0f);
		// The window uses the separate window_008 atlas from the texture data, stretched as nine
		// pieces to popBGWidth by popBGHeight.
		CommonFunc.Instance().setNinePlanePopWindow( texDat.popPath["window_008"], texDat.popTexture["window_008"], 
		                                            popBGWidth, popBGHeight,
		                                            10, 1.0f, popBGs,
		                                            texDat.popRcUvs["window_008"],
		                                            parentPopBG, gameData.m_ScaleGUI,
		                                            matPopBG, FilterMode.Bilinear, false,
		                                            delegate_closeBtn);
		//初期座標をDefault設定
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));
		
		//空テクスチャ読み込み
		//GUIによう
		Rect[] tmpRect = new Rect[1];
		// A new int[1] holds {0}, so the placeholder uses atlas entry 0.
		int[] tmpImageNoList = new int[1];
		
		tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
		nullpopBG = GUI3DTextureBase.Instantiate(0, 
		                                         new Vector3(0,0, -5.0f), 
		                                         tmpRect, 
		                                         textureImagePaths[(int)tmpImageNoList[0]],
		                                         baseMaterial, 
		                                         gameData.m_ScaleGUI,
		                                         delegate_closeBtn);
		nullpopBG.transform.parent = GUI.transform;
		// From here on every part built with baseMaterial shares this material instance.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;	//共通マテリアル取得
		nullpopBG.SetActive (false);
		
		tmpRect = new Rect[1];
		tmpImageNoList = new int[] {1};
		
		tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
		
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, 
		                                                new Vector3(0,0, 0), 
		                                                tmpRect, 
		                                                textureImagePaths[(int)tmpImageNoList[0]],
		                                                baseMaterial, 
		                                                gameData.m_ScaleGUI,
		                                                delegate_closeBtn);
		// The curtain sits 0.00001 above the window's z, while the title, texts and buttons sit
		// 0.0001 below it through tmpPos or their Translate.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		// Scaled to cover the screen, behind the window and in front of the parent screen.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 10;
		
		
		tmpPos = new Vector3(0, 0, parentPopBG.transform.position.z + -0.0001f);
		
		//GUIによう
		tmpRect = new Rect[1];
		tmpImageNoList = new int[] {10};
		
		tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
		
		title = GUI3DTextureBase.Instantiate(0, 
		                                     tmpPos, 
		                                     tmpRect, 
		                                     textureImagePaths[(int)tmpImageNoList[0]],
		                                     baseMaterial, 
		                                     gameData.m_ScaleGUI,
		                                     delegate_closeBtn);
		// Every part is placed the same way: shift by half the window size to its lower-left
		// corner, then add fractions of the width and height. For the title, -w/2 + 0.5w = 0 and
		// -h/2 + 0.9h = 0.4h, so it sits centred, 0.4 of the height above the middle.
		title.transform.Translate (new Vector3(-popBGWidth/2, -popBGHeight/2, 0));

		float corodsX =  popBGWidth * 0.5f;
		float corodsY =  popBGHeight * 0.9f;
		title.transform.Translate (new Vector3(corodsX, corodsY, 0));
		title.transform.parent = GUI.transform;
		title.layer = 10;
		
		//フォントサイズ
		int baseTextFontSize = 50;
		
		// Default text; setInfo replaces it.
		string tmpText = "拡張すると\n友達リスト登録数最大値\nが増えます";
		explain0 = GUI3DTextBase.Instantiate(0, tmpText, tmpPos, TextAnchor.UpperCenter, TextAlignment.Center, baseTextFontSize, Color.black, delegate_mapViewBtn, baseTextMaterial);
		// The texts start from the window's position rather than tmpPos, and their Translate adds
		// the -0.0001 z step.
		explain0.transform.position = parentPopBG.transform.position;
		explain0.transform.Translate (-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		corodsX =  popBGWidth * 0.5f;
		corodsY =  popBGHeight * 0.85f;
		explain0.transform.Translate (corodsX, corodsY, 0);
		explain0.transform.parent = GUI.transform;
		explain0.layer = 10;
		// With the collider off, the text is not hit by mouse rays.
		explain0.GetComponent<MeshCollider>().enabled = false;
		baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;	//共通マテリアル取得
		
		tmpText = "友達リストを拡張するには\n10ダイヤ必要です";
		explain1 = GUI3DTextBase.Instantiate(0, tmpText, tmpPos, TextAnchor.UpperCenter, TextAlignment.Center, baseTextFontSize, Color.black, delegate_mapViewBtn, baseTextMaterial);
		explain1.transform.position = parentPopBG.transform.position;
		explain1.transform.Translate (-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		corodsX =  popBGWidth * 0.5f;
		// Net offset 0.35h - 0.5h = -0.15h below the centre; explain2 uses 0.29h, so it ends up at
		// -0.21h.
		corodsY =  popBGHeight * 0.35f;
		explain1.transform.Translate (corodsX, corodsY, 0);
		explain1.transform.parent = GUI.transform;
		explain1.layer = 10;
		explain1.GetComponent<MeshCollider>().enabled = false;
		
		tmpText = "友達リストを拡張しますか？";
		explain2 = GUI3DTextBase.Instantiate(0, tmpText, tmpPos, TextAnchor.UpperCenter, TextAlignment.Center, baseTextFontSize, Color.black, delegate_mapViewBtn, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate (-popBGWidth/2, -popBGHeight/2, -0.0001f);
		
		corodsX =  popBGWidth * 0.5f;
		corodsY =  popBGHeight * 0.29f;
		explain2.transform.Translate (corodsX, corodsY, 0);
		explain2.transform.parent = GUI.transform;
		explain2.layer = 10;
		explain2.GetComponent<MeshCollider>().enabled = false;
		
		
		tmpRect = new Rect[2];
		// Each button takes two consecutive atlas entries: the first is its normal image and the
		// second is the pressed image that OnBtnDown selects.
		tmpImageNoList = new int[] {2, 3};
		
		tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
		
		yesBtn = GUI3DTextureBase.Instantiate(0, 
		                                       tmpPos, 
		                                       tmpRect, 
			                                   textureImagePaths[(int)tmpImageNoList[0]],
		                                       baseMaterial, 
		                                       gameData.m_ScaleGUI,
		                                       delegate_closeBtn);
		yesBtn.transform.Translate (new Vector3(-popBGWidth/2, -popBGHeight/2, 0));
		// Net offset +0.25w and -0.38h, so the yes button sits right of centre near the bottom;
		// endBtn mirrors it at -0.25w.
		corodsX =  popBGWidth * 0.75f;
		corodsY =  popBGHeight * 0.12f;
		yesBtn.transform.Translate (new Vector3(corodsX, corodsY, 0));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
		
		
		tmpRect = new Rect[2];
		tmpImageNoList = new int[] {4, 5};
		
		tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
		
		endBtn = GUI3DTextureBase.Instantiate(0, 
		                                       tmpPos, 
		                                       tmpRect, 
			                                   textureImagePaths[(int)tmpImageNoList[0]],
		                                       baseMaterial, 
		                                       gameData.m_ScaleGUI,
		                                       delegate_closeBtn);
		endBtn.transform.Translate (new Vector3(-popBGWidth/2, -popBGHeight/2, 0));
		corodsX =  popBGWidth * 0.25f;
		corodsY =  popBGHeight * 0.12f;
		endBtn.transform.Translate (new Vector3(corodsX, corodsY, 0));
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 10;
		
		//演出用初期座標
		initPosY = -(popBGHeight + gameData.m_screen_height)/2;

		
	}

	/// <summary>
	/// Each text is wrapped by setAutomaticCarrierReturn3D to 95% of the window width at size 50.
	/// An image id of -1 hides that button; any other id n uses atlas entries n and n+1, so with
	/// the 11 paths built in InitView, n can be at most 9. For example, 6 selects button_193_0 and
	/// button_193_1.
	/// </summary>
	public void setInfo(string exptext0, string exptext1, string exptext2, int yesBtnImgId, int endBtnImgId, bool leveMaxFlg = false, int addNum = 0)
	{
		string strWork = "";
		int baseTextFontSize = 50;
		
		this.addNum = addNum;

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		if( leveMaxFlg)
		{
			explain0.GetComponent<GUI3DTextBase>().ChangeText("");
		}
		
		strWork = exptext0;
		strWork = CommonFunc.Instance().setAutomaticCarrierReturn3D(strWork, baseTextFontSize, (int)(popBGWidth * 0.95f));
		explain0.GetComponent<GUI3DTextBase>().ChangeText( strWork );
		
		strWork = exptext1;
		strWork = CommonFunc.Instance().setAutomaticCarrierReturn3D(strWork, baseTextFontSize, (int)(popBGWidth * 0.95f));
		explain1.GetComponent<GUI3DTextBase>().ChangeText( strWork );
		
		strWork = exptext2;
		strWork = CommonFunc.Instance().setAutomaticCarrierReturn3D(strWork, baseTextFontSize, (int)(popBGWidth * 0.95f));
		explain2.GetComponent<GUI3DTextBase>().ChangeText( strWork );
		
		
		
		
		//ボタン画像(YES)指定
		if(yesBtnImgId != -1)
		{
			Rect[] tmpRect = new Rect[2];
			int[] tmpImageNoList = new int[] {yesBtnImgId, yesBtnImgId + 1};
			
			tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
			yesBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects (tmpRect);
			// Resets to the normal image after the rects change.
			yesBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			yesBtn.SetActive(true);
		}
		else
			yesBtn.SetActive(false);
		
		//ボタン画像(NO)指定
		if(endBtnImgId != -1)
		{
			Rect[] tmpRect = new Rect[2];
			int[] tmpImageNoList = new int[] {endBtnImgId, endBtnImgId + 1};
			
			tmpRect = CommonFunc.Instance().getGUI3DRectArray (rectUVs, tmpImageNoList);	//関数を通す
			endBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects (tmpRect);
			endBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			endBtn.SetActive(true);
		}
		else
			endBtn.SetActive(false);
		
	}

	/// <summary>
	/// Replaces the button's mouse handler; the popup itself attaches none.
	/// </summary>
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	
	/// <summary>
	/// Shows the pressed image, entry 1 of the button's pair.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
	}
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		
	}
	/// <summary>
	/// Restores the normal image when the pointer leaves, so dragging off the button doesn't leave
	/// it looking pressed.
	/// </summary>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	//ポップアップを表示させる
	public void Rise()
	{

		// Shown before the move so the screen behind is covered from the first frame.
		CurtainDefault3D.SetActive(true);

		//初期位置へ移動させる
		SetInitPosition();
		
		
		//姿勢を表示させる
		gameObject.SetActive(true);
		
		
		//演出用移動値を設定
		dirAnime = 1;			//下側から現れる演出
		isAnime = true;
		// Starts the rise at 100 units a frame; from -903.8 the popup passes 0 on the tenth frame
		// and then snaps to the origin.
		moveY = consMoveY;
		
		
		// Turns off the loading mask once the popup is on its way in.
		AppManager.GetAppManager().loadMaskActive (false);
		
	}

	//ポップアップを隠す
	public void Hide()
	{
		
		//演出用移動値を設定
		if(moveY > 0)
		{
			// moveY is still positive only while the rise is unfinished; a finished rise has
			// already left the negative slide-out speed.
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;	//スピード
		}
		dirAnime = -1;			//表示されている画面を消す演出
		isAnime = true;
		
	}

	//初期位置へ(演出用)
	public void SetInitPosition()
	{
		// Translates relative to the current position, so the popup lands at initPosY only if it
		// starts at the origin, which is where Update leaves it after each slide.
		gameObject.transform.Translate (0, initPosY, 0);
	}

	// Update is called once per frame
	void Update () {

		if( isAnime)
		{
			AppGameData		gameData = AppFunc.Instance().getGameData();
			// Each frame moves the popup by moveY whatever the direction; the direction only
			// decides when to stop. The slide out uses the negative value left from the last rise,
			// or the same value that Hide sets when the rise is cut short.
			gameObject.transform.Translate (0,  moveY, 0);

			switch( dirAnime)
			{
				//出現演出
				case 1:
					if(moveY > 0)
					{


						// The check is > 0, so the popup can overshoot by up to one step before it
						// snaps back to the origin.
						if(gameObject.transform.position.y > 0)
						{
							gameObject.transform.position = new Vector3(0, 0, 0);
							// Stores the slide-out speed ahead of time, so a later Hide keeps it
							// as it is.
							moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;	//スピード
							isAnime = false;
						}
					}
					break;
				//消え演出
				case -1:
					// The check uses <=, so if the popup overshoots initPosY the slide still ends;
					// Hide makes sure moveY is negative, so the popup always gets there.
					if(gameObject.transform.position.y <= initPosY)
					{

						// Turns off the indicator that a successful request turned on.
						CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
						// Rise overwrites this with consMoveY before the next slide-in.
						moveY = consMoveY * gameData.m_screenGUIRect.height;	//スピード
						isAnime = false;
						// Destroys the built parts and re-enables the short menu; the calls below
						// still reach CurtainDefault3D because destruction waits until the end of
						// the frame.
						setActive(false);
						
						gameObject.SetActive(false);

						CurtainDefault3D.SetActive(false);

						//表示を消す
						gameObject.transform.position = new Vector3(0, 0, 0);
				
					}
					break;
			}
		}
	
	}

	/// <summary>
	/// Callback for the friend-space extension request; it returns early when serverRequestState
	/// rejects the result, and otherwise branches on server_res_code, where 0 means success.
	/// </summary>
	public void getRequestAddFriendSpace(ApiRequest.Result result)
	{
		
		CommonFunc.Instance().debugLog("RequestAddFriendSpace");
		if( !ApiRequest.Instance.serverRequestState(result)) { return; }
		
		AppManager.GetAppManager().loadAndServerObjActive (false);
		
		if( ApiRequest.Instance.server_res_code == 0 )
		{
			
			// The indicator stays on until the slide-out started by Hide ends in Update.
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);

			CommonFunc.Instance().debugLog("RequestAddFriendSpace ok");

			Hide ();

			parentBase.friendList.scene = FriendList.Scene.Circle;

			
			AppManager.GetAppManager().miniMesWnd.changeColor( Color.white);
			// Uses addNum from the last setInfo call; setInfo's default is 0.
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("友達リストの友達枠を" + addNum + "つ購入しました");
			AppManager.GetAppManager().miniMesWnd.Rise(10);
		
		}
		else
		{
			ApiRequest.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpDelegate;
			tmpDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string tmpChangeText = "";
			// Codes 1 and 2 get their own messages; any other non-zero code gets the generic error
			// text.
			switch( ApiRequest.Instance.server_res_code )
			{
				case 1:
					tmpChangeText = "これ以上拡張できません";
					break;
				case 2:
					tmpChangeText = "ダイヤが足りません";
					break;					
				default:
					tmpChangeText = "友達枠の拡張エラーが発生しました";
					break;
				
				
			}
			
			
			AppManager.GetAppManager().errorWnd.ChangeExplain (tmpChangeText);
			// The error window's button plays the back sound, closes the error window, starts this
			// popup's slide-out and reloads the Friend scene.
			tmpDelegate.onUpAsButton = delegate(GUI3DTextureBase g){
				
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				
				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide ();

				CommonFunc.Instance().changeScene("Friend", true, true);
				
				return;
				
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc (tmpDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10);
			
			
		}
		
	}
}
