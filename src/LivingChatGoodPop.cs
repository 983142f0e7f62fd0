/*
 * Builds a pop-up window listing user names over a LivingBase and slides it on and off screen.
 * Instantiate attaches it under the parent and Init sizes it, but it stays inactive.
 * setActive(true) runs InitView, which packs the textures into one atlas and builds the window,
 * curtain, title, close button and hint text. setInfo then rebuilds one row per user, skipping the
 * signed-in user. Rise slides the whole object up from below the screen, and Hide or the close
 * button slides it back down; when Update sees the start point reached, it calls setActive(false),
 * which destroys the generated objects. InitView has to run before setList or Rise, because both
 * use the objects it creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LivingChatGoodPop : MonoBehaviour
{
	public LivingBase parentBase { get; private set; }

	public static LivingChatGoodPop Instantiate(LivingBase parent)
	{
		// The object is parented to the LivingBase, so it moves and is destroyed along with it.
		GameObject obj = new GameObject("LivingChatGoodPop");
		obj.transform.parent = parent.transform;
		obj.AddComponent<LivingChatGoodPop>();
		// Init deactivates the new object, so the pop-up stays hidden until setActive(true) or
		// Rise.
		obj.GetComponent<LivingChatGoodPop>().Init(parent);

		return obj.GetComponent<LivingChatGoodPop>();
	}

	public void Init(LivingBase parent)
	{
		parentBase				= parent;
		// Per-frame upward step used by Rise; Hide and Update derive the downward step from it.
		consMoveY				= 100.0f;
		// popBGWidth and popBGHeight start as fractions of the screen and become absolute sizes
		// here. A second call to Init would multiply them again; for example, 0.47535 of a
		// 1080-wide rect gives about 513.4.
		popBGWidth				*= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight				*= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs					= new List<GameObject>();

		AppGameData gameData	= AppFunc.Instance().getGameData();
		userDatas				= new List<CoupleChatUserData>();

		listBase				= new List<GameObject>();
		listName				= new List<GameObject>();
		listCut					= new List<GameObject>();

		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		// These are destroyed again by setActive(false) below, which also re-enables the parent's
		// short menu.
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);

		setActive(false);
	}

	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		if (!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			// Rebuilds the atlas, materials and GUI objects each time the pop-up is switched on.
			InitView();
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	public void InitView()
	{
		AppGameData gameData		= AppFunc.Instance().getGameData();
		AppUserData userData		= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>		onMouseGUI3DTextBase;
		onMouseGUI3DTextBase		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		onMouseGUI3DTextureBase;
		onMouseGUI3DTextureBase		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3		pos				= new Vector3(0, 0, 0);

		// These page counters are reset on every build.
		nowPageNum					= 0;
		maxPageNum					= 0;
		goodUserNum					= 0;

		GUI							= new GameObject("GUI");
		GUI.transform.parent		= this.transform;

		listParent					= new GameObject("List");
		listParent.transform.parent = GUI.transform;

		parentPopBG					= new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag				= false;

		// Each position in this array is an atlas index, because PackTextures returns rectUVs in
		// the same order. Index 0 is the invisible base, 1 the curtain, 2 and 3 the close button's
		// normal and pressed states, 4 the row frame and 10 the row's cut piece.
		textureImagePaths			= new string[]
		{
			"Image/null",
			"Image/black_alpha",

			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",

			"Image/GUI/Parts/parts_102",
			"Image/GUI/Parts/parts_104",

			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_141_0",

			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_142_0",

			"Image/GUI/Parts/parts_106",

			"Image/GUI/Parts/parts_107",
		};

		texBase						= new Texture2D[textureImagePaths.Length];

		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i]				= (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		texMain						= new Texture2D(0, 0);
		// Packs all loaded textures into texMain with 1 pixel of padding and a 4096 size cap.
		// rectUVs holds each source's UV rectangle.
		rectUVs						= texMain.PackTextures(texBase, 1, 4096);
		baseMaterial				= new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture	= texMain;
		baseMaterial.color			= new Color(1, 1, 1, 1);

		// Once packed, the source textures are no longer referenced, so UnloadUnusedAssets in
		// setActive can release them.
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i]				= null;
		}

		GC.Collect();
		AppTextureData textureData	= AppFunc.Instance().getTextureData();

		matPopBG					= CommonFunc.Instance().createMaterial(1.0f);
		// Builds the nine-slice window background under parentPopBG at the computed size and
		// collects its pieces in popBGs.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"],
													textureData.popTexture["window_008"],
													popBGWidth,
													popBGHeight,
													0,
													1.0f,
													popBGs,
													textureData.popRcUvs["window_008"],
													parentPopBG,
													gameData.m_ScaleGUI,
													matPopBG,
													FilterMode.Bilinear,
													false,
													onMouseGUI3DTextureBase);
		// Places the window at the screen centre; the title, close button, rows and hint text are
		// all positioned relative to it.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		Rect[]			rects		= new Rect[1];
		int[]			rectNum		= new int[1];
		rectNum[0]					= 0;

		// Rect from atlas index 0, the invisible base image.
		rects						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);
		nullpopBG					= GUI3DTextureBase.Instantiate(0,
																   new Vector3(0, 0, 5.0f),
																   rects,
																   textureImagePaths[rectNum[0]],
																   baseMaterial,
																   gameData.m_ScaleGUI,
																   onMouseGUI3DTextureBase);
		nullpopBG.transform.parent	= GUI.transform;
		// From here on, every texture object shares the renderer material of this hidden object.
		baseMaterial				= nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rects						= new Rect[1];
		rectNum[0]					= 1;

		rects						= CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);

		CurtainDefault3D				= GUI3DTextureBase.Instantiate(0,
														  new Vector3(0, 0, 0),
														  rects,
														  textureImagePaths[rectNum[0]],
														  baseMaterial,
														  gameData.m_ScaleGUI,
														  onMouseGUI3DTextureBase);
		// Moves the curtain by a tiny depth step from the window so the two do not fight at the
		// same depth.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		// The curtain is scaled to fill the screen.
		CurtainDefault3D.transform.localScale	= CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		int fontSize				= 54;
		pos							= new Vector3(0, 0, 0);
		string text					= String.Empty;
		nullText					= GUI3DTextBase.Instantiate(0,
																text,
																pos,
																TextAnchor.UpperCenter,
																TextAlignment.Center,
																fontSize,
																Color.black,
																onMouseGUI3DTextBase,
																null);
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		nullText.layer				= 2;
		nullText.transform.parent	= GUI.transform;
		// The hidden empty text exists only to supply a material that the title, hint and row
		// names share.
		baseTextMaterial			= nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullText.SetActive(false);

		text						= "グッドしてくれた人";
		title						= GUI3DTextBase.Instantiate(0,
																text,
																pos,
																TextAnchor.MiddleCenter,
																TextAlignment.Center,
																56,
																Color.black,
																onMouseGUI3DTextBase,
																baseTextMaterial);

		title.transform.position	= parentPopBG.transform.position;
		// Moves from the window centre to its lower-left corner, so the offsets below are
		// fractions measured from that corner. The title ends up centred horizontally at 92% of
		// the window height.
		title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0);

		float offsetX				= popBGWidth * 0.5f;
		float offsetY				= popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(offsetX, offsetY, -0.0001f));

		title.transform.parent		= GUI.transform;
		title.layer					= 2;

		// These handlers are wired before the close button is created. Up-as-button closes the
		// pop-up through OnNo.
		onMouseGUI3DTextureBase.onDown			= OnBtnDown;
		onMouseGUI3DTextureBase.onUp			= OnBtnUp;
		onMouseGUI3DTextureBase.onExit			= OnBtnExit;
		onMouseGUI3DTextureBase.onUpAsButton	= OnNo;

		rects					= new Rect[2];
		rectNum					= new int[2];
		// Atlas indices 2 and 3 become the button's texture states 0 and 1, which OnBtnDown,
		// OnBtnUp and OnBtnExit switch between.
		rectNum[0]				= 2;
		rectNum[1]				= 3;
		rects					= CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);

		endBtn						= GUI3DTextureBase.Instantiate(0,
																   pos,
																   rects,
																   textureImagePaths[rectNum[0]],
																   baseMaterial,
																   gameData.m_ScaleGUI,
																   onMouseGUI3DTextureBase);

		endBtn.transform.position	= parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0);

		offsetX						= popBGWidth * 0.5f;
		offsetY						= popBGHeight * 0.1f;
		endBtn.transform.Translate(new Vector3(offsetX, offsetY, -0.0001f));
		endBtn.transform.parent		= GUI.transform;

		text						= String.Empty;
		explainListText				= GUI3DTextBase.Instantiate(0,
																text,
																pos,
																TextAnchor.MiddleCenter,
																TextAlignment.Center,
																fontSize - 4,
																Color.black,
																onMouseGUI3DTextBase,
																baseTextMaterial);

		explainListText.transform.position	= parentPopBG.transform.position;
		explainListText.transform.Translate(0, -popBGHeight / 2.0f, -0.0001f);
		// These two moves go to the bottom edge and then up 60% of the height, so the hint text
		// sits just above the window centre.
		explainListText.transform.Translate(0, popBGHeight * 0.6f, 0);

		explainListText.layer				= 10;
		explainListText.transform.parent	= GUI.transform;

		// Start point for the slide, half the window height plus half the screen height below
		// centre, which puts the window just off screen. For example, with a window height of 800
		// and a screen height of 1200, the start is -1000.
		initPosY					= -(popBGHeight + gameData.m_screen_height) / 2.0f;
	}

	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		AppGameData gameData		= AppFunc.Instance().getGameData();
		AppUserData userData		= AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase>		onMouseGUI3DTextBase;
		onMouseGUI3DTextBase		= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase>		onMouseGUI3DTextureBase;
		onMouseGUI3DTextureBase		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 pos					= new Vector3(0, 0, 0);

		string text					= String.Empty;
		
		float offSetX				= 0;
		float offSetY				= 0;

		Rect[]			rect		= new Rect[1];
		int[]			rectNum		= new int[1];
		GameObject		obj			= null;
		int				fontSize	= 0;

		int				no			= 0;

		// Detaches the previous rows from their parent before new ones are built.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listCut);

		listParent.transform.position		= new Vector3(0, 0, 0);
		listParent.transform.localPosition	= new Vector3(0, 0, 0);
		// The row counter counts only rows actually built, while i counts entries in userDatas. If
		// entry 0 is the signed-in user, entry 1 becomes row 0, so listBase[no], listName[no] and
		// listCut are indexed by row.
		no									= 0;

		// ユーザーリスト
		for (int i = 0; i < userDatas.Count; i++)
		{
			CoupleChatUserData userData1 = userDatas[i];
			// The signed-in user's own entry gets no row.
			if (userData1.userId == userData.m_user.id)
			{
				continue;
			}

			// リストの枠
			rect					= new Rect[1];
			rectNum					= new int[1];
			rectNum[0]				= 4;
			rect					= CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);

			obj						= GUI3DTextureBase.Instantiate(0,
																   pos,
																   rect,
																   textureImagePaths[rectNum[0]],
																   baseMaterial,
																   gameData.m_ScaleGUI,
																   onMouseGUI3DTextureBase);
			obj.transform.position	= parentPopBG.transform.position;
			obj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);

			offSetX					= popBGWidth * 0.5f;
			offSetY					= popBGHeight * 0.72f;
			obj.transform.Translate(offSetX, offSetY, 0);
			// The frame height is set to 12% of the window height before the row offset is taken
			// from it.
			obj.transform.localScale = new Vector3(obj.transform.localScale.x,
												   popBGHeight * 0.12f,
												   obj.transform.localScale.z);

			offSetX					= 0;
			// Each row sits one frame height below the previous one. With a window height of 800,
			// the frame height is 96, so row 2 moves down 192. The resize at the end of the loop
			// happens after this offset is computed, so the spacing is unaffected.
			offSetY					= -(obj.transform.localScale.y * no);
			obj.transform.Translate(offSetX, offSetY, 0);

			obj.layer				= 10;
			obj.transform.parent	= listParent.transform;
			// The frame is kept hidden; only the cut piece and the name are shown.
			obj.SetActive(false);
			listBase.Add(obj);

			// 切れ端
			rect					= new Rect[1];
			rectNum					= new int[1];
			rectNum[0]				= 10;
			rect					= CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectNum);

			// The cut piece gets the source index i rather than the row number, and is placed on
			// the frame's lower edge.
			obj						= GUI3DTextureBase.Instantiate(i,
																   pos,
																   rect,
																   textureImagePaths[rectNum[0]],
																   baseMaterial,
																   gameData.m_ScaleGUI,
																   onMouseGUI3DTextureBase);
			obj.transform.position	= listBase[no].transform.position;
			obj.transform.Translate(0, -listBase[no].transform.localScale.y / 2.0f, 0);
			obj.layer				= 10;
			obj.GetComponent<MeshCollider>().enabled	= false;
			obj.transform.parent	= listParent.transform;
			listCut.Add(obj);

			// テキスト
			fontSize				= 66;
			text					= userData1.name;
			obj						= GUI3DTextBase.Instantiate(0,
																text,
																pos,
																TextAnchor.MiddleCenter,
																TextAlignment.Center,
																fontSize,
																Color.black,
																onMouseGUI3DTextBase,
																baseTextMaterial);

			obj.transform.position	= listBase[no].transform.position;
			obj.transform.Translate(0, 0, -0.0001f);

			obj.layer				= 10;
			obj.GetComponent<MeshCollider>().enabled = false;
			obj.transform.parent	= listParent.transform;
			listName.Add(obj);

			// After the name is created, the frame is resized to the name's rendered bounds.
			listBase[no].transform.localScale		= new Vector3(listName[no].renderer.bounds.size.x,
																 listName[no].renderer.bounds.size.y,
																 listBase[no].transform.localScale.z);

			no						+= 1;
		}

		text						= String.Empty;
		// Clears the hint text once the list is built.
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(text);
		Resources.UnloadUnusedAssets();

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Hides both the indicator shown at the top of this method and the load mask.
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void OnBtn(GUI3DTextureBase gui)
	{

	}

	public void OnNo(GUI3DTextureBase gui)
	{
		// Resets the close button to its normal texture, starts the slide-down, and reopens the
		// parent's chat list pop-up.
		SingletonAudio<SoundPlayer>.instance.playSE("back");

		gui.ChangeTexture(0);

		Hide();

		parentBase.chatListPop.gameObject.SetActive(true);
	}

	public void setInfo(List<CoupleChatUserData> userDatas)
	{
		// Stores the caller's list itself and rebuilds every row from it right away.
		this.userDatas			= userDatas;
		setList();
	}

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
	/// SetInitPosition translates relative to the current position, so it relies on the object
	/// being at the origin. Update resets the position to the origin after each slide-down.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);

		dirAnime					= 1;
		isAnime						= true;
		// The upward step is a fixed amount per frame, so the slide speed depends on the frame
		// rate.
		moveY						= consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide()
	{
		// The slide-down speed is set here, the same value a finished rise sets. Its negative
		// value turns the same per-frame Translate into a downward move.
		moveY						= -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		dirAnime					= -1;
		isAnime						= true;
	}

	public void SetInitPosition()
	{
		// Moves the pop-up down to initPosY, below the screen, so Rise can start from there.
		gameObject.transform.Translate(0, initPosY, 0);
	}

	/// <summary>
	/// 描画
	/// </summary>
	private void Update()
	{
		if (isAnime == true)
		{
			AppGameData gameData		= AppFunc.Instance().getGameData();

			// Moves the pop-up by moveY every frame while a slide is running; moveY is positive
			// going up and negative going down.
			gameObject.transform.Translate(0, moveY, 0);

			switch (dirAnime)
			{
				case 1:
				// 上に移動するとき
				if (moveY > 0)
				{
					// Once the pop-up passes the centre, it snaps back to the origin and the
					// downward step is preset for a later Hide.
					if (gameObject.transform.position.y > 0)
					{
						gameObject.transform.position	= new Vector3(0, 0, 0);
						moveY							= -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime							= false;
					}
				}
				break;

				case -1:
				// 下に移動するとき
				if (gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// Presets an upward step, but Rise overwrites moveY with consMoveY anyway.
					moveY							= consMoveY * gameData.m_screenGUIRect.height;
					isAnime							= false;
					CurtainDefault3D.SetActive(false);
					setActive(false);
					gameObject.SetActive(false);
					// Returning to the origin lets the next Rise offset by initPosY from a known
					// position.
					gameObject.transform.position	= new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}

	public const int listMax						= 4;

	public GameObject		nullpopBG;
	public GameObject		GUI					{ get; private set; }
	
	public List<GameObject> popBGs;
	public GameObject		parentPopBG;
	public GameObject		listParent			{ get; private set; }

	public GameObject		endBtn				{ get; private set; }
	public GameObject		nullText			{ get; private set; }

	public GameObject		title				{ get; private set; }
	public GameObject		explain				{ get; private set; }
	public GameObject		prevBtn				{ get; private set; }
	public GameObject		nextBtn				{ get; private set; }
	public GameObject		pageText			{ get; private set; }

	public List<GameObject> listBase			{ get; private set; }
	public List<GameObject> listName			{ get; private set; }
	public List<GameObject> listCut				{ get; private set; }
	public GameObject		explainListText		{ get; private set; }

	public Material			matPopBG;
	/// <summary>
	/// Fractions of the screen width and height until Init turns them into absolute sizes.
	/// </summary>
	public float			popBGWidth			= 0.47535f;
	public float			popBGHeight			= 0.87291f;

	/// <summary>アニメフラグ</summary>
	public bool				isAnime				{ get; private set; }
	/// <summary>アニメ方向</summary>
	public int				dirAnime			{ get; private set; }
	/// <summary>移動Y</summary>
	public float			moveY				{ get; private set; }

	/// <summary>移動ビッドY</summary>
	public float			consMoveY;
	/// <summary>初期位置Ｙ</summary>
	public float			initPosY			{ get; private set; }

	public GameObject		CurtainDefault3D	{ get; private set; }
	public string[]			textureImagePaths;
	public Texture2D[]		texBase;
	public Texture2D		texMain;
	/// <summary>
	/// UV rectangles inside texMain, one per textureImagePaths entry and in the same order.
	/// </summary>
	public Rect[]			rectUVs;
	public Material			baseMaterial;
	public Material			baseTextMaterial;

	public int				nowPageNum;
	public int				maxPageNum;
	public int				goodUserNum;

	/// <summary>
	/// The list passed to setInfo, held by reference; rows are built from it in order.
	/// </summary>
	public List<CoupleChatUserData>		userDatas;
	public bool				initCreateFlag		= true;
	public int				bbsIdx;
}
