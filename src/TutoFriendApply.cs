/*
 * Shows a tutorial popup asking whether to send a friend request: a nine-slice window, a screen
 * curtain, text lines, yes/no buttons and a pointer sprite, all built under one "GUI" child.
 * Instantiate creates the component and Init leaves it inactive. setActive(true) builds the view
 * through InitView, and Rise then slides the popup up from below the screen. Hide or the scene
 * step in tutoFriendEntry090 drives it down again, and Update moves it every frame. When it
 * reaches initPosY, setActive(false) destroys the built objects and materials.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutoFriendApply : MonoBehaviour
{
	public GameObject nullpopBG;
	public List<GameObject> popBGs;

	public GameObject parentPopBG;
	public Material matPopBG;
	public float popBGWidth = 0.48535f;
	public float popBGHeight = 0.87291f;
	public float consMoveY;

	public TutorialBase parentBase{ get; private set;}
	public myHomeBase myHomeParentBase{ get; private set;}

	//GUI
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public GameObject GUI{ get; private set;}

	public bool initCreateFlag = true;

	public GameObject title{ get; private set;}
	public GameObject explain1{ get; private set;}
	public GameObject explain2{ get; private set;}
	public GameObject explain3{ get; private set;}

	public GameObject nameBG{ get; private set;}

	public UserStatus userStatus;

	public GameObject yesBtn{ get; private set;}
	public GameObject noBtn{ get; private set;}

	public GameObject explainObj{get;private set;}

	public bool isAnime{ get; private set; }
	public int dirAnime{ get; private set; }
	public float moveY{ get; private set; }
	public float initPosY{ get; private set; }

	public GameObject CurtainDefault3D{ get; private set; }

	public GameObject tutoCursor{ get; private set;}



	/// <summary>
	/// Creates a new object under the tutorial's transform and runs Init on it, so the returned
	/// popup starts inactive with nothing built yet.
	/// </summary>
	public static TutoFriendApply Instantiate(TutorialBase parent)
	{
		GameObject popObj = new GameObject("TutoFriendApply");
		popObj.transform.parent = parent.transform;
		popObj.AddComponent<TutoFriendApply>();
		popObj.GetComponent<TutoFriendApply>().Init (parent);

		return popObj.GetComponent<TutoFriendApply>();
	}

	//-----------------------------------------------------------

	public void Init(TutorialBase parent)
	{
		parentBase = parent;
		consMoveY = 100.0f;
		// Turns the screen fractions into sizes in place, so each Init call rescales again; for
		// example, a screen width of 640 gives 0.48535 * 640 ≈ 310.6.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		// Gives a non-null default, so InitView can read userStatus.name even when SetInfo was
		// never called.
		userStatus = new UserStatus();

		//初期は非アクティブにしておく
		this.gameObject.SetActive(false);
	}

	//-----------------------------------------------------------

	public void OnDestroy()
	{
		Destroy(this.texMain);
		Destroy(this.baseMaterial);
		Destroy(this.baseTextMaterial);
		setActive(false);
	}

	//アクティブ状態の切り替え
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);

		if( isActive == false ){
			Destroy(this.texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy( this.matPopBG );
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(false, false);
		}
		else{
			InitView ();
			Resources.UnloadUnusedAssets();

			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
			parentBase.shortMenu.shortMenuActive(false, false);
		}
	}

	//-----------------------------------------------------------

	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> m_onMouse_Text;
		m_onMouse_Text = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> m_onMouse;
		m_onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 zero = new Vector3( 0, 0, 0 );

		////////////////////////////////////////////////////////
		//	GUI
		////////////////////////////////////////////////////////
		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		// All positions below start from parentPopBG, so it has to be placed before any text or
		// button is laid out.
		initCreateFlag = false;

		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_024"
		};

		// Loads each listed image and packs them into one atlas with 1 pixel of padding and a 4096
		// maximum. PackTextures returns the rects in input order, so rectUVs[i] matches
		// textureImagePaths[i], and the arrIndex values below rely on that order.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load (textureImagePaths [i]);
		}
		texMain = new Texture2D (0, 0);
		Rect[] rectUvs = texMain.PackTextures (texBase, 1, 4096, false);
		rectUVs = rectUvs;

		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1, 1, 1, 1);
		// Only the packed atlas is kept; the loaded source references are dropped before the
		// collection.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = null;
		}
		System.GC.Collect ();

		AppTextureData texData = AppFunc.Instance().getTextureData();

		//通常のおひろめポップアップ
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		CommonFunc.Instance().setNinePlanePopWindow
		(
			texData.popPath["window_008"],
			texData.popTexture["window_008"],
			popBGWidth, popBGHeight,
			0,
			1,
			popBGs,
			texData.popRcUvs["window_008"],
			parentPopBG,
			gameData.m_ScaleGUI,
			matPopBG,
			FilterMode.Bilinear,
			false,
			m_onMouse
		);
		// Converts a screen-relative position (centre, depth 5) into the GUI 3D space. Every later
		// element is offset from this point.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.5f, 5.0f )  );

		Rect[] btnRects;
		int[] arrIndex;

		btnRects = new Rect[1];
		arrIndex = new int[]{0};
		btnRects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrIndex );
		nullpopBG = GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,5),btnRects,textureImagePaths[arrIndex[0]],baseMaterial,gameData.m_ScaleGUI,m_onMouse,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		nullpopBG.transform.parent = GUI.transform;
		// Later widgets use the material taken from this first widget's renderer rather than the
		// one created above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		btnRects = new Rect[1];
		arrIndex = new int[]{1};
		btnRects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrIndex );
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,0),btnRects,textureImagePaths[arrIndex[0]],baseMaterial,gameData.m_ScaleGUI,m_onMouse,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		// Puts the curtain 0.00001 beyond the popup's z, so the two do not share a depth.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);



		int fontSize = 60;

		zero = new Vector3( 0f, 0f, 0f );
		string str = "−友達申請確認−";
		title = GUI3DTextBase.Instantiate ( 0, str, zero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize
			, Color.black, m_onMouse_Text, null);
		title.transform.position = parentPopBG.transform.position;
		// Moves from the popup centre to its lower-left corner, and 0.0001 toward the front in z.
		// The next Translate then places the text by fractions of the size. With a height of 800,
		// 0.92 puts the title 736 above the bottom edge.
		title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		float posX = popBGWidth * 0.5f;
		float posY = popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(posX, posY, 0));
		title.layer = 12;
		title.GetComponent<MeshCollider>().enabled = false;
		title.transform.parent = GUI.transform;
		// Later text objects get this material, so all text shares one material, and
		// setActive(false) destroys that single material.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;




		fontSize = 58;
		zero = new Vector3( 0f, 0f, 0f );
		str = string.Empty;
		explain1 = GUI3DTextBase.Instantiate ( 0, str, zero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize
			, Color.red, m_onMouse_Text, baseTextMaterial);
		explain1.transform.position = parentPopBG.transform.position;
		explain1.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.82f;
		explain1.transform.Translate(new Vector3(posX, posY, 0));
		explain1.transform.parent = GUI.transform;
		explain1.layer = 12;
		explain1.GetComponent<MeshCollider>().enabled = false;



		fontSize = 54;
		zero = new Vector3( 0f, 0f, 0f );
		// The user's name is read when the view is built, so SetInfo has to run before
		// setActive(true) for it to show.
		str = "友達申請をしますか？\n相手からOKがもらえれば\nあなたの友達リストに\n"+userStatus.name+"さんが加わります。\n";
		explain2 = GUI3DTextBase.Instantiate ( 0, str, zero, TextAnchor.UpperLeft, TextAlignment.Center, fontSize
			, Color.black, m_onMouse_Text, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.80f;
		explain2.transform.Translate(new Vector3(posX, posY, 0));
		explain2.layer = 12;
		explain2.GetComponent<MeshCollider>().enabled = false;
		explain2.transform.parent = GUI.transform;



		fontSize = 54;
		zero = new Vector3( 0f, 0f, 0f );
		str = "友達リストにいる人とは\n農園を手伝ったり、\nプレゼントを贈りあったりできます。\n";
		explain3 = GUI3DTextBase.Instantiate ( 0, str, zero, TextAnchor.UpperLeft, TextAlignment.Center, fontSize
			, Color.black, m_onMouse_Text, baseTextMaterial);
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		posX = popBGWidth * 0.5f;
		posY = popBGHeight * 0.48f;
		explain3.transform.Translate(new Vector3(posX, posY, 0));
		explain3.layer = 12;
		explain3.GetComponent<MeshCollider>().enabled = false;
		explain3.transform.parent = GUI.transform;




		// Press and release swap the button between texture 1 and texture 0. This button was given
		// the atlas rects at indices 2 and 3, and the no button gets 4 and 5.
		m_onMouse.onDown = OnBtnDown;
		m_onMouse.onUp = OnBtnUp;
		m_onMouse.onExit = OnBtnExit;
		m_onMouse.onUpAsButton = null;
		btnRects = new Rect[2];
		arrIndex = new int[]{2,3};
		btnRects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrIndex );
		yesBtn = GUI3DTextureBase.Instantiate(0,zero,btnRects,textureImagePaths[arrIndex[0]],baseMaterial,gameData.m_ScaleGUI,m_onMouse,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		// Yes sits at three quarters of the width and no at one quarter, both at 15% of the height
		// above the bottom edge.
		posX = popBGWidth * 0.75f;
		posY = popBGHeight * 0.15f;
		yesBtn.transform.Translate(new Vector3(posX, posY, 0));
		yesBtn.transform.parent = GUI.transform;

		m_onMouse.onDown = null;
		m_onMouse.onUp = null;
		m_onMouse.onExit = null;

		btnRects = new Rect[2];
		arrIndex = new int[]{4,5};
		btnRects = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrIndex );
		noBtn = GUI3DTextureBase.Instantiate(0,zero,btnRects,textureImagePaths[arrIndex[0]],baseMaterial,gameData.m_ScaleGUI,m_onMouse,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
		posX = popBGWidth * 0.25f;
		posY = popBGHeight * 0.15f;
		noBtn.transform.Translate(new Vector3(posX, posY, 0));
		noBtn.transform.parent = GUI.transform;

		// The pointer starts on the yes button, slightly in front of it in z. Layer 2 is Unity's
		// built-in Ignore Raycast layer.
		this.tutoCursor = UnityEngine.Object.Instantiate(Resources.Load("Prefab/AvatarObject")) as GameObject;
		this.tutoCursor.GetComponent<SsSprite>().Animation = Resources.Load("Animation/arrow/assets/arrow_1_ssa") as SsAnimation;
		this.tutoCursor.transform.localScale = new UnityEngine.Vector3(this.tutoCursor.transform.localScale.x * gameData.m_ScaleGUI * 0.75f, this.tutoCursor.transform.localScale.y * gameData.m_ScaleGUI * 0.75f, this.tutoCursor.transform.localScale.z);
		this.tutoCursor.transform.position = yesBtn.transform.position;
		this.tutoCursor.transform.Translate(0, 0, -0.0001f);
		this.tutoCursor.layer = 2;
		this.tutoCursor.transform.parent = GUI.transform;


		// Start height for the slide-in, placed below the screen. With a popup height of 800 and a
		// screen height of 1136 this is -(800 + 1136) / 2 = -968.
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
	}

	/// <summary>
	/// Only stores the status; the text already built keeps its old name until the view is rebuilt.
	/// </summary>
	public void SetInfo(UserStatus temp)
	{
		userStatus = temp;
	}

	//-----------------------------------------------------------

	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog("OnYes");

		Hide ();
	}

	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog("OnNo");

		Hide ();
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
	/// Needs the view built by setActive(true) first, since it uses CurtainDefault3D and initPosY.
	/// Translate is relative, so the popup must start at the origin, which Update restores after
	/// each slide-out.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition ();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide()
	{
		// A positive moveY means the last motion was upward. In that case the speed is set to a
		// downward value scaled by the GUI rect height; a negative moveY is kept as it is.
		if (moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}

	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0, initPosY, 0);
	}

	void Update()
	{
		if( isAnime )
		{
			// Moves by moveY every frame while animating. The branch below only decides when the
			// motion stops.
			AppGameData gameData = AppFunc.Instance().getGameData();

			this.gameObject.transform.Translate(0, moveY, 0);

			switch (dirAnime)
			{
			case 1://上昇
				// Rising stops once y passes 0. The popup snaps to the origin, and moveY is set
				// ahead of time to the downward speed Hide will use.
				if (moveY > 0)
				{
					if (this.gameObject.transform.position.y > 0)
					{
						this.gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;

						isAnime = false;
					}
				}
				break;
			case -1://下降
				// Falling stops at or below initPosY. The view is torn down and the position is
				// reset to the origin, so the next Rise starts from the right place. moveY is made
				// positive again, and Rise sets it to consMoveY in any case.
				if (this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					setActive(false);
					CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Points the cursor at the yes button, offset by half the button's scale to the right and
	/// downward. It then gives the button new handlers: a full click advances the parent tutorial
	/// to nextTutoScene and hides the cursor, but it does not hide the popup.
	/// </summary>
	public void tutoFriendEntry090(TutorialFriendEntry.Scene nextTutoScene)
	{
		this.tutoCursor.transform.position = this.yesBtn.transform.position;
		this.tutoCursor.transform.Translate(this.yesBtn.transform.localScale.x / 2, -this.yesBtn.transform.localScale.y / 2, 0);
		this.tutoCursor.SetActive(true);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
		onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		onMouse.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
		onMouse.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
		onMouse.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
		onMouse.onUpAsButton = delegate(GUI3DTextureBase g)
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
			this.parentBase.tutorialFriendEntry.scene = nextTutoScene;
			this.tutoCursor.SetActive(false);
		};
		this.yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(onMouse);
	}
}
