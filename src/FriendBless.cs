/*
 * Builds and runs a popup that lets the player send a wedding blessing for a friend couple to the
 * server. Instantiate attaches the component and Init scales the window size to the screen, then
 * leaves the object inactive. setActive(true) builds the whole view in InitView, after which
 * setInfo fills in the names and Rise slides the popup up. Pressing a button posts a
 * "friend.attend_wedding" request, and getRequestBlessWedding then hides the popup or shows an
 * error window. When the hide animation in Update reaches its end, setActive(false) destroys
 * everything InitView created.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class FriendBless : MonoBehaviour
{

	public FriendBase parentBase { get; private set; }

	public GameObject GUI { get; private set; }

	public GameObject nullpopBG;
	public GameObject yesBtn { get; private set; }

	public GameObject noBtn { get; private set; }

	public GameObject explainObj { get; private set; }

	public GameObject title { get; private set; }


	public GameObject nameText0 { get; private set; }
	public GameObject nameText1 { get; private set; }
	public GameObject nameText2 { get; private set; }
	public GameObject explain0 { get; private set; }

	/// <summary>
	/// Animation state read each frame by Update: dirAnime is 1 while rising and -1 while hiding,
	/// and moveY is the distance moved per frame.
	/// </summary>
	public bool isAnime { get; private set; }

	public int dirAnime { get; private set; }

	public float moveY { get; private set; }

	/// <summary>
	/// Off-screen start height, computed at the end of InitView; the hide animation stops once the
	/// popup falls to or below it.
	/// </summary>
	public float initPosY { get; private set; }

	public List<GameObject> popBGs;

	public GameObject parentPopBG;

	public Material matPopBG;

	/// <summary>
	/// These start as fractions of the screen and become absolute sizes in Init, so Init must run
	/// only once or the sizes compound.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;

	public bool initCreateFlag = true;

	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// Stays -1 until setInfo supplies the couple, and is sent to the server as the "couple" field.
	/// </summary>
	public int couple_idx;

	public string name0;
	public string name1;

	/// <summary>
	/// Copied from the id of the pressed button in OnYes and sent as "bless"; a value of 1 also
	/// triggers the success message.
	/// </summary>
	public int bless;


	public float consMoveY;

	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// Creates the popup as a child of the parent's transform, so it follows that object in the
	/// hierarchy and is destroyed along with it.
	/// </summary>
	public static FriendBless Instantiate(FriendBase parent)
	{
		GameObject obj = new GameObject("FriendBless");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendBless>();

		obj.GetComponent<FriendBless>().Init(parent);

		return obj.GetComponent<FriendBless>();
	}

	public void Init(FriendBase parent)
	{
		parentBase = parent;

		consMoveY = 100.0f;

		// Example: a screen width of 640 gives 0.47535 * 640 ≈ 304.2 units of window width.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		couple_idx = -1;
		name0 = string.Empty;
		name1 = string.Empty;

		AppGameData appGameData = AppFunc.Instance().getGameData();

		// Nothing is built yet; the view only exists after setActive(true).
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the atlas and materials, then runs the same teardown as hiding, which also reactivates
	/// the parent's short menu.
	/// </summary>
	public void OnDestroy()
	{
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);

		setActive(false);
	}

	/// <summary>
	/// Activating builds a fresh view, and deactivating destroys it, so every show rebuilds the
	/// textures, materials and widgets from scratch.
	/// </summary>
	public void setActive(bool isActive)
	{

		this.gameObject.SetActive(isActive);

		if (!isActive) {

			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			UnityEngine.Object.Destroy(parentPopBG);
			UnityEngine.Object.Destroy(matPopBG);
			UnityEngine.Object.Destroy(GUI);
			UnityEngine.Object.Destroy(CurtainDefault3D);

			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else {

			// Built before unloading, so textures still referenced by the new view are kept while
			// the released sources can be freed.
			InitView();

			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			// The short menu is turned off while the popup is up and back on in the deactivating
			// branch.
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	public void InitView()
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTex = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 pos = new Vector3(0f, 0f, 0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		// Index order matters: rectPt values below pick entries here and in rectUVs. 0 is used by
		// the hidden helper, 1 by the curtain, 2 and 3 by the yes button's two states, and 4 and 5
		// by the no button's.
		textureImagePaths = new string[]{
			"Image/null"
			,"Image/black_alpha"
			,"Image/GUI/Button/button_022_0"
			,"Image/GUI/Button/button_022_1"
			,"Image/GUI/Button/button_023_0"
			,"Image/GUI/Button/button_023_1"
		};
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// Packs all images into one atlas with 1 pixel of padding, up to 4096 pixels per side; the
		// returned UV rects follow the input order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		// Drops references to the source textures so that Resources.UnloadUnusedAssets in
		// setActive can free them once the atlas holds their pixels.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		GC.Collect();

		AppTextureData textureData = AppFunc.Instance().getTextureData();


		// popBG

		matPopBG = CommonFunc.Instance().createMaterial(1f);

		// Builds the nine-slice window background into popBGs under parentPopBG, using the scaled
		// popBGWidth and popBGHeight.
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"]
			, textureData.popTexture["window_008"]
			, popBGWidth, popBGHeight
			, 0
			, 1f
			, popBGs
			, textureData.popRcUvs["window_008"]
			, parentPopBG
			, appGameData.m_ScaleGUI
			, matPopBG
			, FilterMode.Bilinear
			, false
			, onMouseTex
		);
		// Centers the window on the screen at depth 5; every later widget is positioned relative
		// to this point.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));


		Rect[] rect = new Rect[1];
		int[] rectPt = new int[1];

		rect = new Rect[1];
		rectPt = new int[1];
		// rectPt holds a single 0 here, so the helper gets the UV rect of the first image.
		rect = CommonFunc.Instance().getGUI3DRectArray(
				   rectUVs
				   , rectPt
			   );

		// A hidden widget whose rendered material replaces baseMaterial, so the curtain and
		// buttons all draw with the material this widget ends up using.
		nullpopBG = GUI3DTextureBase.Instantiate(
						GUIDefine.ButtonKind.Common
						, new Vector3(0f, 0f, 5.0f)
						, rect
						, textureImagePaths[rectPt[0]]
						, baseMaterial
						, appGameData.m_ScaleGUI
						, onMouseTex
						, GUIDefine.GUIAnchor.MiddleCenter
						, false
						, -1
					);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rect = new Rect[1];
		rectPt = new int[] {
			1
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(
				   rectUVs
				   , rectPt
			   );

		CurtainDefault3D = GUI3DTextureBase.Instantiate(
							   GUIDefine.ButtonKind.Common
							   , new Vector3(0f, 0f, 0f)
							   , rect
							   , textureImagePaths[rectPt[0]]
							   , baseMaterial
							   , appGameData.m_ScaleGUI
							   , onMouseTex
							   , GUIDefine.GUIAnchor.MiddleCenter
							   , false
							   , -1
						   );
		// Places the curtain a hair beyond the window's depth, so it sits just behind the window
		// and in front of what lies farther back.
		CurtainDefault3D.transform.Translate(0f, 0f, (parentPopBG.transform.position.z + 0.00001f));
		// The curtain is stretched to cover the screen; Rise shows it and the end of the hide
		// animation hides it.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		// title
		{
			int fontSize = 60;
			pos = new Vector3(0, 0, 0f);
			string text = "−祝福拍手−";
			title = GUI3DTextBase.Instantiate(
						GUIDefine.TextKind.None
						, text
						, pos
						, TextAnchor.MiddleCenter
						, TextAlignment.Center
						, fontSize
						, Color.black
						, onMouse
						, null
					);
			title.transform.position = parentPopBG.transform.position;
			// Moves from the window center to its bottom-left corner and slightly toward the
			// camera, so the next step can place by fractions of the window size.
			title.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			// Example: with a window height of 1000, 0.92 puts the title 920 units above the
			// bottom edge, or 420 above the center.
			float pos_x = popBGWidth * 0.5f;
			float pos_y = popBGHeight * 0.92f;
			title.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			title.layer = 2;//UI Layer
			title.transform.parent = GUI.transform;
			// The title creates its own text material, which every later text widget reuses.
			baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		}

		// name
		{
			int fontSize = 52;
			pos = new Vector3(0f, 0f, 0f);
			string text = "○○○○○○○○さんと";
			nameText0 = GUI3DTextBase.Instantiate(
							GUIDefine.TextKind.None
							, text
							, pos
							, TextAnchor.MiddleCenter
							, TextAlignment.Center
							, fontSize
							, Color.black
							, onMouse
							, baseTextMaterial
						);
			nameText0.transform.position = parentPopBG.transform.position;
			nameText0.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.5f;
			float pos_y = popBGHeight * 0.8f;
			nameText0.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			nameText0.layer = 2;//UI Layer
			nameText0.transform.parent = GUI.transform;
		}

		// name
		{
			int fontSize = 52;
			pos = new Vector3(0f, 0f, 0f);
			string text = "○○○○○○○○さんが";
			nameText1 = GUI3DTextBase.Instantiate(
							GUIDefine.TextKind.None
							, text
							, pos
							, TextAnchor.MiddleCenter
							, TextAlignment.Center
							, fontSize
							, Color.black
							, onMouse
							, baseTextMaterial
						);
			nameText1.transform.position = parentPopBG.transform.position;
			nameText1.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.5f;
			float pos_y = popBGHeight * 0.75f;
			nameText1.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			nameText1.layer = 2;//UI Layer
			nameText1.transform.parent = GUI.transform;
		}

		// name
		{
			int fontSize = 52;
			pos = new Vector3(0f, 0f, 0f);
			string text = "結婚します！";
			nameText2 = GUI3DTextBase.Instantiate(
							GUIDefine.TextKind.None
							, text
							, pos
							, TextAnchor.MiddleCenter
							, TextAlignment.Center
							, fontSize
							, Color.black
							, onMouse
							, baseTextMaterial
						);
			nameText2.transform.position = parentPopBG.transform.position;
			nameText2.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.5f;
			float pos_y = popBGHeight * 0.7f;
			nameText2.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			nameText2.layer = 2;//UI Layer
			nameText2.transform.parent = GUI.transform;
		}

		// explain0
		{
			int fontSize = 48;
			pos = new Vector3(0f, 0f, 0f);
			string text = "二人を祝福する\n拍手を送る事ができます！";
			explain0 = GUI3DTextBase.Instantiate(
						   GUIDefine.TextKind.None
						   , text
						   , pos
						   , TextAnchor.MiddleCenter
						   , TextAlignment.Center
						   , fontSize
						   , Color.black
						   , onMouse
						   , baseTextMaterial
					   );
			explain0.transform.position = parentPopBG.transform.position;
			explain0.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.5f;
			float pos_y = popBGHeight * 0.5f;
			explain0.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			explain0.layer = 2;//UI Layer
			explain0.transform.parent = GUI.transform;
		}

		// explainObj
		{
			int fontSize = 46;
			pos = new Vector3(0f, 0f, 0f);
			string text = "2人を祝福し\n拍手を送りますか？";
			explainObj = GUI3DTextBase.Instantiate(
							 GUIDefine.TextKind.None
							 , text
							 , pos
							 , TextAnchor.MiddleCenter
							 , TextAlignment.Center
							 , fontSize
							 , Color.black
							 , onMouse
							 , baseTextMaterial
						 );
			explainObj.transform.position = parentPopBG.transform.position;
			explainObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.5f;
			float pos_y = popBGHeight * 0.3f;
			explainObj.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			explainObj.layer = 2;//UI Layer
			explainObj.transform.parent = GUI.transform;
		}

		// The single handler set is passed to both buttons, swapping to image 1 on press and back
		// to 0 on release or exit.
		onMouseTex.onDown = OnBtnDown;
		onMouseTex.onUp = OnBtnUp;
		onMouseTex.onExit = OnBtnExit;

		// yesBtn
		{
			// Two rects give the button a normal and a pressed image, chosen by ChangeTexture(0)
			// and ChangeTexture(1).
			rect = new Rect[2];
			rectPt = new int[] {
				2
				,3
			};
			rect = CommonFunc.Instance().getGUI3DRectArray(
					   rectUVs
					   , rectPt
				   );
			onMouseTex.onUpAsButton = OnYes;
			yesBtn = GUI3DTextureBase.Instantiate(
						 GUIDefine.ButtonKind.Number
						 , pos
						 , rect
						 , textureImagePaths[rectPt[0]]
						 , baseMaterial
						 , appGameData.m_ScaleGUI
						 , onMouseTex
						 , GUIDefine.GUIAnchor.MiddleCenter
						 , false
						 , -1
					 );
			yesBtn.transform.position = parentPopBG.transform.position;
			yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.75f;
			float pos_y = popBGHeight * 0.15f;
			yesBtn.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			yesBtn.transform.parent = GUI.transform;
		}

		// noBtn
		{
			rect = new Rect[2];
			rectPt = new int[] {
				4
				,5
			};

			rect = CommonFunc.Instance().getGUI3DRectArray(
					   rectUVs
					   , rectPt
				   );

			onMouseTex.onUpAsButton = OnYes;
			noBtn = GUI3DTextureBase.Instantiate(
						GUIDefine.ButtonKind.Common
						, pos
						, rect
						, textureImagePaths[rectPt[0]]
						, baseMaterial
						, appGameData.m_ScaleGUI
						, onMouseTex
						, GUIDefine.GUIAnchor.MiddleCenter
						, false
						, -1
					);
			noBtn.transform.position = parentPopBG.transform.position;
			noBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
			float pos_x = popBGWidth * 0.25f;
			float pos_y = popBGHeight * 0.15f;
			noBtn.transform.Translate(
				new Vector3(pos_x, pos_y, 0)
			);
			noBtn.transform.parent = GUI.transform;
		}

		// Puts the window center half a window plus half a screen below the origin. Example: a
		// window height of 800 and screen height of 1136 give -968, so the window's top edge lands
		// at -568, half a screen down.
		initPosY = -(popBGHeight + appGameData.m_screen_height) / 2;

	}

	/// <summary>
	/// Must be called after setActive(true), because the name widgets only exist once InitView has
	/// built them.
	/// </summary>
	public void setInfo(
		int couple_idx
		, string name0
		, string name1
	)
	{
		AppGameData appGameData = AppFunc.Instance().getGameData();
		string str = string.Empty;

		this.couple_idx = couple_idx;
		this.name0 = name0;
		this.name1 = name1;

		str = name0 + "さんと";
		nameText0.GetComponent<GUI3DTextBase>().ChangeText(str);

		str = name1 + "さんが";
		nameText1.GetComponent<GUI3DTextBase>().ChangeText(str);
	}

	/// <summary>
	/// Sends the blessing request; the result is handled asynchronously in getRequestBlessWedding,
	/// which also starts the hide.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");

		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");

		bless = gui.id;

		Hashtable post = new Hashtable();
		post.Add("couple", couple_idx.ToString());
		post.Add("bless", bless.ToString());

		CommonFunc.Instance().debugLog(couple_idx);
		CommonFunc.Instance().debugLog(bless);

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.attend_wedding", post, getRequestBlessWedding, false);

		// Set as soon as the request is sent, before any server reply arrives.
		parentBase.friendList.popupHide = true;
	}

	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
		parentBase.friendList.popupHide = true;
	}

	/// <summary>
	/// Together with OnBtnUp and OnBtnExit, this gives the button visual press feedback using its
	/// two atlas rects.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui)
	{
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

	/// <summary>
	/// SetInitPosition runs first so the popup starts below the screen before it becomes visible
	/// and moves up.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);

		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// The downward step is much larger than the rising one. Example: with a GUI rect height of 2,
	/// each frame moves -100 * 2 * 5 = -1000.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
	}

	/// <summary>
	/// Translate adds to the current position, so this relies on the popup starting at the origin,
	/// where the end of the hide animation leaves it.
	/// </summary>
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0f, initPosY, 0f);
	}

	/// <summary>
	/// Moves a fixed amount per frame, not scaled by frame time, and checks the end condition after
	/// each move.
	/// </summary>
	private void Update()
	{
		if (isAnime) {
			AppGameData appGameData = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate(0, moveY, 0);
			switch (dirAnime)
			{
				case 1:
					// When the popup passes the origin it snaps exactly to the origin and stops.
					// The hide step stored here is only used after Hide restarts the animation.
					if (moveY > 0f) {
						if (this.gameObject.transform.position.y > 0f) {
							this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
							moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5f;

							isAnime = false;
						}
					}
					break;
				case -1:
					// At the bottom it clears the loading indicator and mask, destroys the view
					// through setActive(false), and resets the position for the next Rise.
					if (this.gameObject.transform.position.y <= initPosY) {
						CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
						
						AppManager.GetAppManager().loadMaskActive(false);
						moveY = consMoveY * appGameData.m_screenGUIRect.height;
						isAnime = false;
						CurtainDefault3D.SetActive(false);
						setActive(false);
						this.gameObject.SetActive(false);
						this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Response handler for the request sent in OnYes.
	/// </summary>
	public void getRequestBlessWedding(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBlessWedding");

		// When the request-state check fails, the handler returns without hiding or showing
		// anything.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		AppGameData appGameData = AppFunc.Instance().getGameData();

		// A result code of 0 counts as success; any other code goes to the error window.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);

			AppManager.GetAppManager().loadAndServerObjActive(false);

			CommonFunc.Instance().debugLog("RequestBlessWedding ok");

			Hide();

			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			int point = 100;
			point = appGameData.getEventInfoParam0(
					EventKind.FSBless
					, point
				);

			// The success message appears only for bless == 1; for other values the popup still
			// hides, but nothing is shown.
			if (bless == 1) {

				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("拍手して2人の前途を祝福しました！");
				AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

			}

		}
		else
		{
			// Codes 1 and 2 get specific messages, and any other nonzero code gets the generic
			// error text.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegator = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string text = string.Empty;

			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
				case 1:
					text = "対象者と友達ではありません";
					break;
				case 2:
					text = "結婚式前の友達ではありません";
					break;
				default:
					text = "結婚式祝福エラーが発生しました";
					break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(
					text
				);
				// Confirming the error hides both windows, then toggles the friend list off and on
				// so it is rebuilt, and finally changes the scene to "Title".
				delegator.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");

					AppManager.GetAppManager().errorWnd.Hide();
					Hide();
					parentBase.friendList.setActive(false);
					parentBase.friendList.setActive(true);

					CommonFunc
					.Instance()
					.changeScene(
						"Title"
						, true
						, true
					);
				};
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegator);
				AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}
}
