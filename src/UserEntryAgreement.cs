/*
 * Builds and runs the terms-of-use consent screen: a packed texture atlas, a nine-slice popup, a
 * web view that loads the terms page, and back, next and consent-toggle buttons. Instantiate
 * attaches the component under the parent's GUI and Init leaves it inactive; nothing is drawn
 * until setActive(true) calls InitView, which builds the whole GUI tree. setActive(false) destroys
 * that tree and the materials and atlas it made, so every showing rebuilds from scratch. The
 * consent state lives in parentBase.agreementConsentFlag, which OnConsent toggles and setnNextBtn
 * reads to enable or grey out the next button. OnNext hands over to parentBase.userEntryTakeOver,
 * and OnBack leaves for the Title scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ICSharpCode.SharpZipLib.Zip;

//利用規約同意画面
public class UserEntryAgreement : MonoBehaviour
{
	//nullを使っていない
	public GameObject nullpopBG;
	/// <summary>
	/// Pieces of the nine-slice popup window; setNinePlanePopWindow fills this list in InitView.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;

	/// <summary>
	/// Starts as a fraction of the screen and becomes pixels in Init, which multiplies it in place,
	/// so Init must run only once per instance.
	/// </summary>
	public float popBGWidth = 0.65535f;
	public float popBGHeight = 0.97291f;
	public GameObject nullText;
	/// <summary>
	/// Owner screen that holds the shared agreementConsentFlag and the next screen,
	/// userEntryTakeOver.
	/// </summary>
	public UserEntryBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject background { get; private set; }
	public GameObject nextBtn { get; private set; }
	public GameObject backBtn { get; private set; }
	public GameObject consentBtn { get; private set; }
	public GameObject titleBG { get; private set; }
	public GameObject titleText { get; private set; }
	public GameObject consentText { get; private set; }
	public bool initCreateFlag = true;

	/// <summary>
	/// Order matters: every index passed to getGUI3DRectArray and ChangeTexture refers to a
	/// position in this array and in rectUVs.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// One UV rect per entry of texBase, in the same order, as returned by PackTextures.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public enum BtnId
	{
		ID,
		CODE,
	}
	private BtnId btnId;

	//WebViewBase
	public GameObject webViewHtmlText;

	/// <summary>
	/// The returned component is inactive; the caller must call setActive(true) before anything
	/// appears.
	/// </summary>
	public static UserEntryAgreement Instantiate(UserEntryBase parent)
	{
		GameObject go = new GameObject("UserEntryAgreement");
		go.transform.parent = parent.GUI.transform;
		go.AddComponent<UserEntryAgreement>();
		go.GetComponent<UserEntryAgreement>().Init(parent);
		return go.GetComponent<UserEntryAgreement>();
	}

	/// <summary>
	/// Only scales sizes and prepares the list; the GUI itself is built later by InitView.
	/// </summary>
	public void Init(UserEntryBase parent)
	{
		parentBase = parent;

		// For example, with a screen 1000 wide, popBGWidth becomes 0.65535 * 1000 = 655.35.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		//基礎
		popBGs = new List<GameObject>();

		// Keeps the screen hidden until setActive(true) builds it.
		gameObject.SetActive(false);
	}
	
	//*********************************************************
	//変更禁止
	//*********************************************************
	public void OnDestroy()
	{
		// Releases the atlas and the materials this screen created, then runs the same teardown as
		// hiding.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Hiding destroys the atlas, materials and GUI tree; showing rebuilds everything through
	/// InitView, so a hide followed by a show yields a fresh set of objects.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive(isActive);

		//deactive時破棄する内容
		if (!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(matPopBG);
			Destroy(GUI);
		}
		//active時追加する内容
		else
		{
			// Must run before the unload below so the new atlas and materials are referenced and
			// survive it.
			InitView();

			// 未使用アセット解放.
			Resources.UnloadUnusedAssets();

			// Hides the loading indicator that OnNext and OnBack turn on.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	/// <summary>
	/// Builds every visual piece in a fixed order: atlas, background, popup, title, web view,
	/// buttons, consent text and checkbox, and finally the next-button state. Later steps read
	/// positions from earlier objects, so the order cannot change freely.
	/// </summary>
	public void InitView()
	{
		//最終的なGameObject
		string str;
		AppUserData userData = AppFunc.Instance().getUserData();
		AppGameData gameData = AppFunc.Instance().getGameData();

		// Shared handler holders; callbacks are assigned just before the button that needs them is
		// created and cleared afterwards.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> OnMouse3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> OnMouse3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] rects;
		int[] indices = new int[1];

		//Text
		int fontSize = 0;
		string text = string.Empty;
		Vector3 pos = new Vector3(0f, 0f, 0f);

		//***************************************
		//GUI
		//***************************************
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;

		//popBG
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		// Records that the view has been built at least once.
		initCreateFlag = false;

		//基礎画像をまとめて読み込む
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_019",		// 0
			"Image/GUI/Button/button_339_0",	// 1	前へ戻るボタン	Y
			"Image/GUI/Button/button_339_1",	// 2	前へ戻るボタン	G
			"Image/GUI/Button/button_182_0",	// 3	次へ進むボタン	Y
			"Image/GUI/Button/button_182_1",	// 4	次へ進むボタン	G
			"Image/GUI/Parts/parts_144",		// 5	タイトルバー
			"Image/GUI/Parts/parts_156_0",		// 6	ボタンのチェック箱
			"Image/GUI/Parts/parts_156_1",		// 7	トグルでチェックの入った箱
			"Image/GUI/Button/button_182_2",	// 8	次へ進むボタン	グレー
		};

		//texture情報の取得とPackTexture
		texBase = new Texture2D[textureImagePaths.Length];
		// Loads each listed image so they can be merged into one atlas.
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// The 0x0 texture is resized by PackTextures, which packs with 1 pixel padding, a 4096
		// maximum size, and keeps the atlas readable.
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		//Material作成
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		// One material shared by every atlas-based element, so they all draw from texMain.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1, 1, 1, 1);

		//いらなくなったTextureの削除
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			// The atlas holds the pixels now, so the source references are dropped before the
			// collection.
			texBase[i] = null;
		}
		GC.Collect();

		//背景
		rects = new Rect[1];
		indices = new int[1];
		// The new int[1] defaults to 0, so the background takes the first atlas entry, the window
		// image.
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		background = GUI3DTextureBase.Instantiate(0,
													new Vector3(0f, 0f, 10f),
													rects,
													textureImagePaths[indices[0]],
													baseMaterial,
													gameData.m_ScaleGUI,
													OnMouse3DTexture,
													GUIDefine.GUIAnchor.MiddleCenter,
													false
		                                      );
		// Layer 2 is Unity's Ignore Raycast layer, so the background does not take clicks.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Later elements are built with the material the background renderer ended up with, rather
		// than the local instance.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;


		//===================================================================================
		//PopBG
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		//変更可能なPopBGを作成
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds a resizable popup from the shared window_008 texture at the pixel size worked out
		// in Init, with its own material so destroying it leaves the shared one intact.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"],
		                                            textureData.popTexture["window_008"],
		                                            popBGWidth,
		                                            popBGHeight,
													0,
		                                            1f,
		                                            popBGs,
		                                            textureData.popRcUvs["window_008"],
		                                            parentPopBG,
		                                            gameData.m_ScaleGUI,
		                                            matPopBG,
		                                            FilterMode.Bilinear,
		                                            false,
		                                            OnMouse3DTexture );
		//中心位置をそろえる
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, background.transform.position.z - 0.0001f));


		//Tilte Bar + fonts


		pos = new Vector3(0f, 0f, parentPopBG.transform.position.z - 0.0001f);

		// Each layer sits 0.0001 closer to the camera than the one behind it, which sets the draw
		// order of background, popup, title and text.
		rects = new Rect[1];
		// Entry 5 is the title bar.
		indices = new int[1] { 5 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		titleBG = GUI3DTextureBase.Instantiate( 0,
		                                       pos,
		                                       rects,
		                                       textureImagePaths[indices[0]],
		                                       baseMaterial,
		                                       gameData.m_ScaleGUI, 
		                                       OnMouse3DTexture,
		                                       GUIDefine.GUIAnchor.MiddleCenter,
		                                       false
		                                      );
		// Moves from the popup's centre to its lower-left corner, then up by 90% of the height and
		// across by half the width; with a width of 655.35 the x steps are -327.675 and +327.675,
		// ending centred horizontally near the top.
		titleBG.transform.position = parentPopBG.transform.position;
		titleBG.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		float xPos = popBGWidth * 0.5f;
		float yPos = popBGHeight * 0.9f;
		titleBG.transform.Translate(xPos, yPos, 0f);

		titleBG.transform.parent = GUI.transform;
		// The title bar is created and placed but stays hidden, like its empty text.
		titleBG.SetActive(false);

		//text
		fontSize = 60;
		text = string.Empty;
		// An empty text used only to get a text material; it is hidden below.
		nullText = GUI3DTextBase.Instantiate(0,
		                                     text, 
		                                     pos,
		                                     TextAnchor.MiddleCenter,
		                                     TextAlignment.Center,
		                                     fontSize,
		                                     Color.black, 
		                                     OnMouse3DText,
		                                     null);
		nullText.transform.position = titleBG.transform.position;

		nullText.transform.Translate(0f, 0f, -0.0001f);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		// Kept so that OnDestroy and setActive(false) can destroy the text material.
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);
		//***************************************
		text = "<!DOCTYPE html><html><head><meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\"><meta name=\"format-detection\" content=\"telephone=no\" /><meta name=\"viewport\" content=\"initial-scale=1, user-scalable=no\" /><style type=\"text/css\">* { -webkit-touch-callout: none; -webkit-user-select: none; } body{ font-size: small; background-color:#FFF9D1; } .outer{ border: 4px #FFcc99 dotted; padding: 8px; }</style><title>NouKon</title></head><body><div class=\"outer\"></div></body></html>";

		CommonFunc.Instance().debugLog(string.Empty);
		// The rect is in screen fractions; the inline page is a styled placeholder shown until the
		// real terms page loads.
		webViewHtmlText = WebViewBase.Instantiate(
			0, new Rect(0.2136f, 0.204f, 0.5747f, 0.7055f), text, false);


		webViewHtmlText.transform.parent = GUI.transform;

		// Base address for the terms page; the query below adds the app start time.
		string srcUrl = "http://nkon.games-host.example/nkon/";
		srcUrl += "html/";
		string y = gameData.m_StartTime.Year.ToString();
		string mo = gameData.m_StartTime.Month.ToString();
		string d = gameData.m_StartTime.Day.ToString();
		string h = gameData.m_StartTime.Hour.ToString();
		string mi = gameData.m_StartTime.Minute.ToString();
		string s = gameData.m_StartTime.Second.ToString();
		// The fields are joined without padding or separators.
		string tm = y + mo + d + h + mi + s;
		text = srcUrl + "userAgreement.html?tm=" + tm;

		CommonFunc.Instance().debugLog(text);
		// Replaces the placeholder with the remote page and shows the web view.
		webViewHtmlText.GetComponent<WebViewBase>().Load(text);
		webViewHtmlText.GetComponent<WebViewBase>().setActive(true);



		// 画像ボタン
		OnMouse3DTexture.onDown = OnBtnDown;
		// Press, release and exit all swap between texture 0 and texture 1 of the button.
		OnMouse3DTexture.onUp = OnBtnUp;
		OnMouse3DTexture.onExit = OnBtnExit;


		rects = new Rect[2];
		// Entries 1 and 2 become texture slots 0 (normal) and 1 (pressed) of the back button.
		indices = new int[2] {1, 2};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		//戻るボタン
		OnMouse3DTexture.onUpAsButton = OnBack;

		backBtn = GUI3DTextureBase.Instantiate(0,
													new Vector3(0f, 0f, 0f),
													rects,
													textureImagePaths[indices[0]],
													baseMaterial,
													gameData.m_ScaleGUI,
													OnMouse3DTexture,
													GUIDefine.GUIAnchor.MiddleCenter,
													false
		                                      ); ;
		// The normalised point (0, 1) is the top-left corner; moving by half the button's scale
		// keeps the whole button on screen.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 1f, parentPopBG.transform.position.z ) );
		backBtn.transform.Translate(backBtn.transform.localScale.x / 2f, -backBtn.transform.localScale.y / 2f, -0.0001f);

		backBtn.transform.parent = GUI.transform;

		//次へ進むボタン
		OnMouse3DTexture.onUpAsButton = OnNext;

		rects = new Rect[3];
		// Slots 0 and 1 are the normal and pressed looks; slot 2 is the grey look setnNextBtn
		// shows while consent is off.
		indices = new int[3] {3, 4, 8};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);

		nextBtn = GUI3DTextureBase.Instantiate(0,
													new Vector3(0f, 0f, 0f),
													rects,
													textureImagePaths[indices[0]],
													baseMaterial,
													gameData.m_ScaleGUI,
													OnMouse3DTexture,
													GUIDefine.GUIAnchor.MiddleCenter,
													false
		                                      );
		// Same as the back button but pinned to the top-right corner.
		nextBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, parentPopBG.transform.position.z ) );
		nextBtn.transform.Translate(-nextBtn.transform.localScale.x / 2f, -nextBtn.transform.localScale.y / 2f, -0.0001f);

		nextBtn.transform.parent = GUI.transform;

		// Clears the handlers so the consent text and checkbox do not get the press and release
		// behaviour.
		OnMouse3DTexture.onDown = null;
		OnMouse3DTexture.onUp = null;
		OnMouse3DTexture.onExit = null;
		OnMouse3DTexture.onUpAsButton = null;

		//text
		fontSize = 52;
		text = "利用規約に同意する";
		consentText = GUI3DTextBase.Instantiate(0,
		                                        text,
		                                        pos, 
		                                        TextAnchor.MiddleCenter,
		                                        TextAlignment.Center,
		                                        fontSize,
		                                        Color.black,
		                                        OnMouse3DText,
		                                     null);


		// Placed like the title, but only 10% of the popup height up from its bottom edge.
		consentText.transform.position = parentPopBG.transform.position;
		consentText.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		xPos = popBGWidth * 0.5f;
		yPos = popBGHeight * 0.1f;
		consentText.transform.Translate(xPos, yPos, 0f);

		consentText.transform.parent = GUI.transform;
		consentText.layer = 2;


		//ボタン
		OnMouse3DTexture.onUpAsButton = OnConsent;

		rects = new Rect[2];
		// Slot 0 is the empty box and slot 1 the ticked box, matching ichange in setnNextBtn.
		indices = new int[2] {6, 7};
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indices);


		consentBtn = GUI3DTextureBase.Instantiate(0,
													new Vector3(0f, 0f, 0f),
													rects,
													textureImagePaths[indices[0]],
													baseMaterial,
													gameData.m_ScaleGUI,
													OnMouse3DTexture,
													GUIDefine.GUIAnchor.MiddleCenter,
													false

		                                      );
		consentBtn.transform.position = consentText.transform.position;
		// Puts the checkbox just left of the text: if the text is 300 wide and the box 40, x moves
		// by -150 - 20 = -170.
		xPos = -consentText.renderer.bounds.size.x / 2f - consentBtn.transform.localScale.x / 2f;
		consentBtn.transform.Translate(xPos, 0f, 0f);

		consentBtn.transform.parent = GUI.transform;

		OnMouse3DTexture.onUpAsButton = null;
		// Makes the next button and checkbox match the current flag, which can already be true
		// after an earlier visit.
		setnNextBtn();

		//===================================================================================

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// With consent on, the next button takes clicks and shows slot 0 and the box shows ticked;
	/// with consent off, its collider is disabled so it cannot be pressed, it shows grey, and the
	/// box is empty.
	/// </summary>
	public void setnNextBtn()
	{
		int ichange = 0;

		if (parentBase.agreementConsentFlag)
		{
			nextBtn.GetComponent<MeshCollider>().enabled = true;
			nextBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			ichange = 1;
		}
		else
		{
			ichange = 0;
			nextBtn.GetComponent<MeshCollider>().enabled = false;
			nextBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(2);
		}

		consentBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(ichange);
	}
	//***************************************
	//押した時
	//***************************************
	public void OnConsent(GUI3DTextureBase gui)
	{
		// This reset is overwritten by setnNextBtn below, which sets the box to the real state.
		gui.ChangeTexture(0);

		//音声
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		// Toggles rather than sets, so each press switches consent on or off.
		parentBase.agreementConsentFlag = !parentBase.agreementConsentFlag;

		setnNextBtn();
	}
	//***************************************
	//押した時
	//***************************************
	public void OnNext(GUI3DTextureBase gui)
	{
		// Only reachable while consent is on, since the collider is disabled otherwise.
		gui.ChangeTexture(0);

		//音声
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Tears down this screen's objects before the take-over screen is shown.
		setActive(false);

		parentBase.userEntryTakeOver.setActive(true);
	}

	//***************************************
	//戻るボタン
	//***************************************
	public void OnBack(GUI3DTextureBase gui)
	{
		// The web view is hidden first, before the scene change.
		webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
		gui.ChangeTexture(0);

		//音声
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		CommonFunc.Instance().changeScene("Title", true);
	}

	//***************************************
	//押した時
	//***************************************
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Slot 1 is the pressed look for the back and next buttons.
		gui.ChangeTexture(1);
	}
	//***************************************
	//押した時
	//***************************************
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);

	}
	//***************************************
	//離れた時
	//***************************************
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}

	private void Update()
	{
	}
}
//*********************************************************
