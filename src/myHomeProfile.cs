/*
 * Builds and drives a profile panel for one user as a Unity MonoBehaviour. Instantiate attaches it
 * under the parent's GUI, and Init resets its data and hides it. setActive(true) runs InitView and
 * btnInit, which pack the listed images into one atlas and create every label and button with most
 * of them hidden; setActive(false) destroys that whole tree again. The Update state machine
 * requests the selected user's profile, and getRequestOUserData fills userStatus and wearAvatar
 * and calls setView, which writes the labels and uses setBtn to pick the buttons for self, friend
 * or other user. Button handlers change scene, open popups held by parentBase, or send API
 * requests whose callbacks mostly set scene back to SetUser so the profile is fetched and drawn
 * again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class myHomeProfile : MonoBehaviour
{
	/// <summary>
	/// States of the Update loop. SetUser sends the profile request and moves straight on;
	/// SetUserWait waits until ApiRequest's server_request flag is set; UpdateMsk lowers the app's
	/// load mask for one frame; Update stays put and only watches the on-screen keyboard. Success
	/// and error callbacks write SetUser back to scene to force a fresh fetch and redraw.
	/// </summary>
	public enum Scene
	{
		SetUser,
		SetUserWait,
		UpdateMsk,
		Update,
	};
	public const float scaleMinX = 0.01f;

	/// <summary>
	/// Owner passed to Init. The short menu, room view and every popup opened by the handlers below
	/// are reached through it, so Init must run before setActive or any handler.
	/// </summary>
	public myHomeBase parentBase { get; private set; }
	/// <summary>
	/// Root of everything InitView builds. setActive(false) destroys it, which removes all labels
	/// and buttons in one call, so each activation rebuilds the whole view and replaces every
	/// object reference below.
	/// </summary>
	public GameObject GUI { get; private set; }
	/// <summary>
	/// Child of GUI that holds the profile text labels, the small in-window buttons and the
	/// proposal icons made by setProposeList.
	/// </summary>
	public GameObject proParent { get; private set; }
	/// <summary>
	/// avatar shows the downloaded avatar image. avatarObjBG and avatarObjFT are sprite objects set
	/// 0.00005 above and below it in z, which setView fills with the back-category and
	/// front-category worn items.
	/// </summary>
	public GameObject avatar { get; private set; }
	public GameObject avatarObjBG { get; private set; }
	public GameObject avatarObjFT { get; private set; }
	public GameObject greetingBtn { get; private set; }
	public GameObject background { get; private set; }
	public GameObject friendListBtn { get; private set; }
	public GameObject friendReplyBtn { get; private set; }
	public GameObject propListBtn { get; private set; }
	public GameObject searchListBtn { get; private set; }
	public GameObject farmBtn { get; private set; }
	public GameObject farmHelpBtn { get; private set; }
	public GameObject bbsBtn { get; private set; }
	public GameObject bbsOtherBtn { get; private set; }
	public GameObject presentBtn { get; private set; }
	public GameObject propApplyBtn { get; private set; }
	public GameObject propApplyConfirmBtn { get; private set; }
	public GameObject propApplyRequestBtn { get; private set; }
	public GameObject propApplyCloseBtn { get; private set; }
	public GameObject myRoomBtn { get; private set; }
	public GameObject removeBtn { get; private set; }
	public GameObject friendApplyBtn { get; private set; }
	public GameObject friendApplyConfirnBtn { get; private set; }
	public GameObject friendApplyRequestBtn { get; private set; }
	public GameObject blackListBtn { get; private set; }
	public GameObject blackListAddBtn { get; private set; }
	public GameObject blackListSubBtn { get; private set; }
	public GameObject friendBtn { get; private set; }
	public GameObject birthPublicBtn { get; private set; }
	public GameObject avatarGoodBtn { get; private set; }
	public GameObject nameObj { get; private set; }
	public GameObject levelFarm { get; private set; }
	public GameObject levelMarriage { get; private set; }
	public GameObject levelSynthesis { get; private set; }
	public GameObject farmExp { get; private set; }
	public GameObject farmExpNext { get; private set; }
	public GameObject marriageExp { get; private set; }
	public GameObject marriageExpNext { get; private set; }
	public GameObject totalAsset { get; private set; }
	public GameObject apMax { get; private set; }
	/// <summary>
	/// Label object for the value that setView shows with a pt suffix from userStatus.str. InitView
	/// declares a local string also named str, so inside InitView this field is reached as
	/// this.str.
	/// </summary>
	public GameObject str { get; private set; }
	public GameObject inte { get; private set; }
	public GameObject birth { get; private set; }
	public GameObject constellation { get; private set; }
	public GameObject lastLogin { get; private set; }
	public GameObject avatarGood { get; private set; }
	public GameObject proposeTitleEff { get; private set; }
	public GameObject proposeTitle { get; private set; }
	/// <summary>
	/// Icons made by setProposeList, one per proposal until the row reaches past half the screen
	/// width; the list is passed to parenrCancelArray before each rebuild and cleared in InitView.
	/// </summary>
	public List<GameObject> proposeIconList { get; private set; }
	public GameObject divorceNum { get; private set; }
	public GameObject married { get; private set; }
	public GameObject marriageIcon { get; private set; }
	public GameObject comment { get; private set; }
	public GameObject commentContinue { get; private set; }
	public GameObject userSearchId { get; private set; }
	public GameObject rankingBtn { get; private set; }
	public GameObject propBtnEffect { get; private set; }
	public GameObject propIconClose { get; private set; }
	/// <summary>
	/// Full-screen layer made from atlas image 43, set at z -9.5 and scaled by getScreenCurtain.
	/// Update hides it again when keyboard input finishes or the keyboard is no longer visible.
	/// </summary>
	public GameObject CurtainDefault { get; private set; }

	/// <summary>
	/// Base size of the avatar backdrop window. Init multiplies both values by m_ScaleGUI, so
	/// running Init twice on one object would scale them twice.
	/// </summary>
	public float avatarBGWidth = 156.0f;
	public float avatarBGHeight = 175.0f;

	/// <summary>
	/// Filled by setOnePlanePopWindow in InitView. Only element 0 is read afterward: InitView sizes
	/// the backdrop and avatar from it, and setView tints it by the user's sex.
	/// </summary>
	public List<GameObject>	avatarBGs;
	public GameObject		parentAvatarBG;
	public Material			matAvatarBG;

	/// <summary>
	/// Current Update state. Its default is the first enum member, SetUser, so the first Update
	/// after the object becomes active sends the profile request.
	/// </summary>
	public Scene		scene;
	public bool			maskFlag;
	public bool			initCreateFlag = true;
	/// <summary>
	/// Resource paths indexed by the pNums values used across this class. Unity's PackTextures
	/// returns rects in input order, so an index into this array is also the index into rectUVs;
	/// inserting or removing an entry shifts every later index used below.
	/// </summary>
	public string[] 	textureImagePaths;
	/// <summary>
	/// Holds the loaded source images only while InitView packs them; the entries are set to null
	/// right after packing.
	/// </summary>
	public Texture2D[]	texBase;
	/// <summary>
	/// Atlas made by PackTextures from texBase. This component owns it and destroys it in
	/// setActive(false) and OnDestroy.
	/// </summary>
	public Texture2D	texMain;
	/// <summary>
	/// UV rect of each packed image inside texMain, in textureImagePaths order; getGUI3DRectArray
	/// picks entries from it by the indices in pNums.
	/// </summary>
	public Rect[] 		rectUVs;
	/// <summary>
	/// Material for every atlas-textured object. InitView replaces it with the background
	/// renderer's sharedMaterial, so the objects made after the background are given that same
	/// material object.
	/// </summary>
	public Material		baseMaterial;
	/// <summary>
	/// Taken from nameObj's renderer in InitView and passed to every later text label, so all
	/// labels after the name share one text material.
	/// </summary>
	public Material		baseTextMaterial;

	/// <summary>
	/// Profile of the user on display, filled by setUserProfile in getRequestOUserData. Most
	/// display and button rules compare its id with the logged-in user's id, and its friend value 1
	/// marks a friend.
	/// </summary>
	public UserStatus	userStatus;
	/// <summary>
	/// Worn avatar data. Its itemIds and seriesIds lists are created in Init so that setWearAvatar
	/// and setAvatarObject get lists and not null.
	/// </summary>
	public UserWearAvatar wearAvatar;
	public List<ProfileRankingInfo> rankingInfoList;
	/// <summary>
	/// Both result lists are cleared and refilled by getRequestRankingList on each ranking request,
	/// then handed to the ranking popup.
	/// </summary>
	public List<RankingRegularResultItemInfo> rankRegularResultList;
	public List<RankingSpecialResultItemInfo> rankSpecialResultList;

	public float	statusBarInitScaleX = 1.0f;
	/// <summary>
	/// Latest comment text. setView sets it from the profile, Update from keyboard input, and
	/// getRequestBBWriteEdit from the server's reply.
	/// </summary>
	public string	tempComment;

	/// <summary>
	/// Keyboard handle and the flag Update checks. Update reads keyBoard only while iskBoard is
	/// true and clears the flag once input is done or the keyboard has gone.
	/// </summary>
	private TouchScreenKeyboard keyBoard;
	private bool iskBoard;

	public float	graphInitPosX = 0.0f;

	/// <summary>
	/// Reset to false in InitView. setView downloads the avatar texture only on its first call
	/// after that, so later redraws on the same activation keep the loaded image.
	/// </summary>
	public bool		onceSetAvataerFlag;
	/// <summary>
	/// Reset in InitView. Lets setBtn start the engagement show only once per activation, even
	/// though setBtn runs again on every profile reload.
	/// </summary>
	public bool		onceProposeShowFlag;

	/// <summary>
	/// Set by OnPropApplyClose before its request and read by getRequestPropClose to pick its
	/// message: 0 when sendProposeStatus was 3 (and for any other value), 1 when it was 4.
	/// </summary>
	public int		proposeKind;

	/// <summary>
	/// Creates a GameObject named after the class under parent's GUI, adds this component and runs
	/// Init on it. The object ends up inactive because Init hides it, so the caller has to call
	/// setActive(true) to build the view and start Update.
	/// </summary>
	public static myHomeProfile Instantiate (myHomeBase parent)
	{
		GameObject obj = new GameObject ("myHomeProfile");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<myHomeProfile> ();
		obj.GetComponent<myHomeProfile> ().Init (parent);
		return obj.GetComponent<myHomeProfile> ();
	}

	public void Init (myHomeBase parent)
	{
		// Converts the backdrop size to scaled units: with m_ScaleGUI 2, 156 x 175 becomes 312 x
		// 350. InitView later reads these scaled values.
		avatarBGWidth	*= AppFunc.Instance().getGameData().m_ScaleGUI;
		avatarBGHeight	*= AppFunc.Instance().getGameData().m_ScaleGUI;

		avatarBGs	= new List<GameObject>();
		// Material for the backdrop window; it is separate from the atlas material and is not
		// destroyed by setActive(false).
		matAvatarBG	= CommonFunc.Instance().createMaterial (1.0f);

		parentBase = parent;
		// Data objects and lists are made here, not in InitView, so they survive setActive(false)
		// and are reused by every later activation.
		userStatus = new UserStatus();
		wearAvatar = new UserWearAvatar();
		wearAvatar.itemIds = new List<int> ();
		wearAvatar.seriesIds = new List<int> ();
		rankingInfoList = new List<ProfileRankingInfo> ();
		rankRegularResultList = new List<RankingRegularResultItemInfo> ();
		rankSpecialResultList = new List<RankingSpecialResultItemInfo> ();
		proposeIconList = new List<GameObject>();
		statusBarInitScaleX = 1.0f;
		graphInitPosX = 0.0f;
		// Starts hidden. Unity does not call Update on an inactive object, so no profile request
		// is sent until setActive(true).
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Frees the atlas and both materials when the component is destroyed, then runs
	/// setActive(false) to destroy the GUI tree and bring the short menu back.
	/// </summary>
	public void OnDestroy ()
	{
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}
	
	/// <summary>
	/// Single switch for the panel. false hides it, destroys the atlas, materials and GUI tree and
	/// turns the short menu back on; true rebuilds the full view through InitView, unloads unused
	/// assets and hides the loading indicator.
	/// </summary>
	public void setActive (bool isActive)
	{
		gameObject.SetActive (isActive);
		// Destroying GUI also destroys proParent and every child button and label, so the object
		// fields keep pointing at destroyed objects until the next InitView.
		if (!isActive) {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (proParent);
			Destroy (GUI);
			// Both branches call shortMenuActive with the same arguments, so the short menu is
			// turned on whichever way the panel is switched.
			parentBase.shortMenu.shortMenuActive (true, false);
		} else {
			InitView ();
			// Runs after InitView has cleared texBase, so the source images loaded for packing are
			// no longer held by this component when unused assets are released.
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive (true, false);
		}
	}

	/// <summary>
	/// Builds the full panel in a fixed order: atlas and base material, background, avatar backdrop
	/// and avatar objects, text labels, small buttons, curtain, greeting area, comment labels,
	/// propose title, then btnInit. Most positions and sizes are derived from the background's
	/// position and scale, so the background must be created first. One shared mouseCbS object is
	/// reused for all buttons; its handler fields are set just before each Instantiate call and
	/// replaced or cleared after it.
	/// </summary>
	public void InitView ()
	{
		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		// Defaults the navigation kind to the own profile; setView sets it again once the
		// displayed user is known.
		AppFunc.Instance ().getGameData ().m_naviKind = NaviKind.ProfileOwn;

		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseCbT = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();//NULLで渡す引数;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();//NULLで渡す引数;

		GUI = new GameObject("GUI");
		GUI.transform.parent = gameObject.transform;

		// proParent and parentAvatarBG both hang under GUI, so destroying GUI in setActive(false)
		// removes them too.
		proParent = new GameObject("pro");
		proParent.transform.parent = GUI.transform;

		parentAvatarBG = new GameObject("parentAvatarBG");
		parentAvatarBG.transform.parent = GUI.transform;

		// These resets make each activation behave like the first for the avatar download and the
		// engagement show.
		onceSetAvataerFlag	= false;
		onceProposeShowFlag	= false;
		initCreateFlag		= false;
		// Atlas index table. Each pNums value below picks one path here and the rect with the same
		// index in rectUVs. Paired button images sit on consecutive indices; the first is shown
		// normally and the second while pressed, because OnBtnDown calls ChangeTexture(1) and
		// OnBtnUp and OnBtnExit call ChangeTexture(0).
		textureImagePaths = new string[] {
			"Image/GUI/Window/window_004",//0		ビジネスウィンドウ白
			"Image/null",//1
			"Image/null",//2
			"Image/null",//3
			"Image/null",//4
			"Image/GUI/Button/button_322_1",//5
			"Image/GUI/Button/button_087_0",//6
			"Image/GUI/Button/button_322_0",//7
			"Image/GUI/Button/button_088_0",//8
			"Image/null",//9
			"Image/null",//10
			
			"Image/GUI/Button/button_097_0",//11
			"Image/GUI/Button/button_097_1",//12
			"Image/GUI/Button/button_295_0",//13
			"Image/GUI/Button/button_295_1",//14
			"Image/GUI/Button/button_320_0",//15
			"Image/GUI/Button/button_320_1",//16
			"Image/GUI/Button/button_318_0",//17
			"Image/GUI/Button/button_318_1",//18
			"Image/GUI/Button/button_319_0",//19
			"Image/GUI/Button/button_319_1",//20
			
			"Image/GUI/Button/button_314_0",//21
			"Image/GUI/Button/button_314_1",//22
			"Image/GUI/Button/button_315_0",//23
			"Image/GUI/Button/button_315_1",//24
			"Image/null",//25
			"Image/null",//26
			"Image/null",//27
			"Image/null",//28
			"Image/null",//29
			"Image/GUI/Button/button_289_0",//30
			
			"Image/GUI/Button/button_289_1",//31
			"Image/GUI/Button/button_069_0",//32
			"Image/GUI/Button/button_069_1",//33
			"Image/GUI/Button/button_206_0",//34
			"Image/GUI/Button/button_206_1",//35
			"Image/GUI/Button/button_070_0",//36
			"Image/GUI/Button/button_070_1",//37
			"Image/GUI/Button/button_236_0",//38
			"Image/GUI/Button/button_236_1",//39
			"Image/GUI/Parts/parts_045_0",//40
			
			"Image/GUI/Parts/parts_045_2",//41
			"Image/GUI/Parts/parts_046",//42
			"Image/black_alpha",	//43
			
			"Image/GUI/Button/button_237_0",//44
			"Image/GUI/Button/button_237_1",//45
			"Image/GUI/Button/button_238_0",//46
			"Image/GUI/Button/button_238_1",//47
			"Image/GUI/Button/button_242_0",//48
			"Image/GUI/Button/button_242_1",//49
			"Image/GUI/Button/button_223_0",//50
			"Image/GUI/Button/button_223_1",//51
			"Image/null",//52
			"Image/null",//53
			
			"Image/GUI/Button/button_321_0",//54
			"Image/GUI/Button/button_321_1",//55
			"Image/GUI/Button/button_321_0",//56
			"Image/GUI/Parts/parts_142",//57
			"Image/GUI/Icon/icon_033",//58
			
			"Image/GUI/Button/button_290_0",//59
			"Image/GUI/Button/button_290_1",//60
			"Image/GUI/Button/button_096_0",//61
			"Image/GUI/Button/button_096_1",//62
			"Image/GUI/Button/button_316_0",//63
			
			"Image/GUI/Button/button_316_1",//64
			"Image/GUI/Button/button_317_0",//65
			"Image/GUI/Button/button_317_1",//66
			"Image/GUI/Icon/icon_031",//67
			"Image/GUI/Button/button_262_0",//68
			
			"Image/GUI/Button/button_262_1",//69
			"Image/GUI/Icon/icon_032",//70
			"Image/GUI/Icon/icon_010",//71
			"Image/GUI/Icon/icon_011"//72
		};
		// Loads each listed image; Unity's Resources.Load returns null when no asset exists at a
		// path.
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = ((Texture2D)Resources.Load (textureImagePaths[i]));
		}

		// Starts as an empty texture that PackTextures resizes into the atlas, with 1 pixel of
		// padding between images and a maximum size of 4096.
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);

		// Drops the references to the source images and forces a collection now that their pixels
		// are in texMain.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();

		// getGUI3DRectArray picks rects by the indices in pNums, and the arrays assigned before
		// each call are replaced by its return value. A new int[1] holds zero, so the background
		// uses atlas image 0.
		Rect[] porigRects = new Rect[1];
		int[] pNums = new int[1];
		porigRects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		background =  GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 10f), porigRects, textureImagePaths[pNums[0]], baseMaterial, AppFunc.Instance().getGameData().m_ScaleGUI, mouseCbS);
		// Layer 2 is Unity's built-in Ignore Raycast layer, so physics raycasts pass over the
		// objects placed on it.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here baseMaterial is the material the background renderer uses, and every later
		// atlas object is created with it.
		baseMaterial = background.GetComponentInChildren< MeshRenderer >().sharedMaterial;

		AppTextureData tData = AppFunc.Instance ().getTextureData ();
		CommonFunc.Instance()
			.setOnePlanePopWindow (
				tData.scrollPath ["parts_014"],
				tData.scrollTexture ["parts_014"],
				avatarBGWidth,
				avatarBGHeight,
				0,
				avatarBGs,
				parentAvatarBG,
				AppFunc.Instance().getGameData().m_ScaleGUI,
				matAvatarBG,
				FilterMode.Point,
				false,
				mouseCbS);

		// Positions given to setGUI3DPosition in this class are all between 0 and 1, with a z
		// value passed through alongside.
		parentAvatarBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.1748f, 0.527f, 15f));

		// Factor that makes the backdrop's width 0.3098 of the background's x scale, applied to
		// the height too so the backdrop keeps its shape. Example: background x 1000 and a scaled
		// width of 312 give scaleX about 0.993, so 312 x 350 becomes about 309.8 x 347.5.
		float scaleX		= background.transform.localScale.x * 0.3098f / avatarBGWidth;

		avatarBGs [0].transform.localScale = new Vector3 (avatarBGWidth * scaleX, avatarBGHeight * scaleX, avatarBGs [0].transform.localScale.z);

		porigRects			= new Rect[1];
		// The avatar starts with atlas image 1; setView later loads the user's avatar into it
		// through setDlUserAvatarTexture.
		pNums				= new int[1]{ 1 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		avatar	= GUI3DTextureBase.Instantiate( 0,
		                      new Vector3(0, 0, 15f),
		                      porigRects,
		                      textureImagePaths[pNums[0]],
		                      baseMaterial,
		                      AppFunc.Instance().getGameData().m_ScaleGUI, 
		                      mouseCbS);

		// Takes the backdrop's size and position, then sits 0.0001 lower in z, which sets the
		// drawing order between the two.
		avatar.transform.localScale = avatarBGs [0].transform.localScale;
		avatar.transform.position = parentAvatarBG.transform.position;
		avatar.transform.Translate (0.0f, 0.0f, -0.0001f);
		avatar.layer = 2;
		avatar.transform.parent = GUI.transform;

		// Prefab instance with its SsSprite animation cleared, sized to 0.42 of m_ScaleGUI. Its z
		// lies halfway between the backdrop and the avatar; setView fills it with back-category
		// items.
		avatarObjBG	= (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		avatarObjBG.GetComponent<SsSprite> ().Animation = null;
		avatarObjBG.transform.localScale = new Vector3 (AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.42f, AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.42f, 1.0f);
		avatarObjBG.transform.position = avatar.transform.position;
		avatarObjBG.transform.Translate (0.0f, 0.0f, 0.00005f);
		avatarObjBG.layer = 2;
		avatarObjBG.transform.parent = GUI.transform;

		// Same prefab and size as avatarObjBG, but 0.00005 lower in z than the avatar, on the far
		// side from avatarObjBG; setView fills it with front-category items.
		avatarObjFT	= (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		avatarObjFT.GetComponent<SsSprite> ().Animation = null;
		avatarObjFT.transform.localScale = new Vector3 (AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.42f, AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.42f, 1.0f);
		avatarObjFT.transform.position = avatar.transform.position;
		avatarObjFT.transform.Translate (0.0f, 0.0f, -0.00005f);
		avatarObjFT.layer = 2;
		avatarObjFT.transform.parent = GUI.transform;

		// Shared start point for labels and buttons: x and y at 0 and z 0.0001 below the
		// background. Each label is then moved by a setGUI3DPosition offset, which the in-code
		// comments call the distance from the window origin.
		Vector3 pos   = new Vector3(0,0, background.transform.position.z - 0.0001f);
		Vector3 disPos = new Vector3(0,0,0);
		string str	  = userStatus.name;
		// The text given here is replaced by setView with the fetched name. The null material
		// argument makes nameObj the one label whose material the others then borrow.
		nameObj =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 58, Color.black,  mouseCbT, null);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.4577f,0.7875f,0));
		nameObj.transform.Translate(disPos);
		nameObj.layer = 2;
		nameObj.transform.parent = proParent.transform;
		baseTextMaterial = nameObj.GetComponentInChildren< MeshRenderer >().sharedMaterial;

		str	  = string.Empty;
		// Every label from here on is created empty and gets its text from setView, setBirth or
		// setComment after the profile reply.
		userSearchId =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.6807f,0.7875f,0));
		userSearchId.transform.Translate(disPos);
		userSearchId.layer = 2;
		userSearchId.transform.parent = proParent.transform;

		str	  = string.Empty;
		levelSynthesis  = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9389f,0.7875f,0));
		levelSynthesis.transform.Translate(disPos);
		levelSynthesis.layer = 2;
		levelSynthesis.transform.parent = proParent.transform;
		
		str	  = string.Empty;
		totalAsset  = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black,  mouseCbT, baseTextMaterial);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.507f,0.7166f,0));
		totalAsset.transform.Translate(disPos);
		totalAsset.layer = 2;
		totalAsset.transform.parent = proParent.transform;

		str	  = string.Empty;
		married  = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.6901f,0.7166f,0));
		married.transform.Translate(disPos);
		married.layer = 2;
		married.transform.parent = proParent.transform;

		// Icon with two atlas images, 71 and 72; setView shows it only for a married user and
		// picks image 0 or 1.
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 71, 72 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		marriageIcon =  GUI3DTextureBase.Instantiate(0, pos,
		                      porigRects,
		                      textureImagePaths[pNums[0]],
		                      baseMaterial,
		                      AppFunc.Instance().getGameData().m_ScaleGUI, 
		                      mouseCbS);
		// Placed by an absolute position at the background's z, then moved 0.0001 down in z like
		// the labels, and hidden until setView needs it.
		marriageIcon.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.7376f,0.7166f,background.transform.position.z));
		marriageIcon.transform.Translate(0, 0, -0.0001f);
		marriageIcon.transform.parent = proParent.transform;
		marriageIcon.SetActive (false);

		str	  = string.Empty;
		divorceNum  = GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.9014f,0.7166f,0));
		divorceNum.transform.Translate(disPos);
		divorceNum.layer = 2;
		divorceNum.transform.parent = proParent.transform;

		str	  = string.Empty;
		levelFarm =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5669f,0.6458f,0));
		levelFarm.transform.Translate(disPos);
		levelFarm.layer = 2;
		levelFarm.transform.parent = proParent.transform;
		
		str	  = string.Empty;
		levelMarriage =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.6458f,0));
		levelMarriage.transform.Translate(disPos);
		levelMarriage.layer = 2;
		levelMarriage.transform.parent = proParent.transform;

		str	  = string.Empty;
		farmExp =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5669f,0.5895f,0));
		farmExp.transform.Translate(disPos);
		farmExp.layer = 2;
		farmExp.transform.parent = proParent.transform;
		
		str	  = string.Empty;
		farmExpNext =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5669f,0.5354f,0));
		farmExpNext.transform.Translate(disPos);
		farmExpNext.layer = 2;
		farmExpNext.transform.parent = proParent.transform;

		str	  = string.Empty;
		marriageExp =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.5895f,0));
		marriageExp.transform.Translate(disPos);
		marriageExp.layer = 2;
		marriageExp.transform.parent = proParent.transform;
		
		str	  = string.Empty;
		marriageExpNext =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 46, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.5354f,0));
		marriageExpNext.transform.Translate(disPos);
		marriageExpNext.layer = 2;
		marriageExpNext.transform.parent = proParent.transform;

		str	  = string.Empty;
		// The local string str is passed as text here, while this.str receives the created label
		// object.
		this.str =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5669f,0.4687f,0));
		this.str.transform.Translate(disPos);
		this.str.layer = 2;
		this.str.transform.parent = proParent.transform;
		
		str	  = string.Empty;
		inte =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5669f,0.4f,0));
		inte.transform.Translate(disPos);
		inte.layer = 2;
		inte.transform.parent = proParent.transform;

		str	  = string.Empty;
		apMax =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5669f,0.3208f,0));
		apMax.transform.Translate(disPos);
		apMax.layer = 2;
		apMax.transform.parent = proParent.transform;
		
		str	  = string.Empty;
		birth =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 48, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.475f,0));
		birth.transform.Translate(disPos);
		birth.layer = 2;
		birth.transform.parent = proParent.transform;
		
		// OnBirth is attached only when the selected user is the logged-in user; on other profiles
		// birthPublicBtn is created with no tap handler, and setBirth does not show it there.
		if (gData.m_selectUserId == uData.m_user.id) {
			mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBirth);
		}
		porigRects			= new Rect[2];
		// Images 5 and 7 are the button's two states; setBirth picks 1 when the birth year is
		// hidden and 0 when it is public.
		pNums				= new int[2]{ 5, 7 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		birthPublicBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		birthPublicBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.7464f,0.475f,background.transform.position.z));
		birthPublicBtn.transform.Translate(0, 0, -0.0001f);
		birthPublicBtn.transform.parent = proParent.transform;
		birthPublicBtn.SetActive (false);

		// Cleared so the label made next does not get the OnBirth handler.
		mouseCbS.onUpAsButton = null;

		str	  = string.Empty;
		this.constellation =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.4229f,0));
		this.constellation.transform.Translate(disPos);
		this.constellation.layer = 2;
		this.constellation.transform.parent = proParent.transform;

		str	  = string.Empty;
		lastLogin =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 48, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.3666f,0));
		lastLogin.transform.Translate(disPos);
		lastLogin.layer = 2;
		lastLogin.transform.parent = proParent.transform;

		str	  = string.Empty;
		avatarGood =  GUI3DTextBase.Instantiate(0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 52, Color.black,  mouseCbT, baseTextMaterial);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.892f,0.3145f,0));
		avatarGood.transform.Translate(disPos);
		avatarGood.layer = 2;
		avatarGood.transform.parent = proParent.transform;
		
		// The good button's press feedback and OnAvatarGood are attached only when viewing another
		// user; on the own profile it is created with no handlers and setAvatarGood keeps it
		// hidden.
		if (gData.m_selectUserId != uData.m_user.id) {
			mouseCbS.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
			mouseCbS.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
			mouseCbS.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
			mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnAvatarGood);
		}
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 54, 55 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		avatarGoodBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		avatarGoodBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.7464f,0.3145f,background.transform.position.z));
		avatarGoodBtn.transform.Translate(0, 0, -0.0001f);
		avatarGoodBtn.transform.parent = proParent.transform;
		avatarGoodBtn.SetActive (false);

		// All handler fields are cleared so the curtain made next gets no handlers.
		mouseCbS.onUpAsButton = null;
		mouseCbS.onDown = null;
		mouseCbS.onUp = null;
		mouseCbS.onExit = null;

		porigRects			= new Rect[1];
		pNums				= new int[1]{ 43 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		CurtainDefault = GUI3DTextureBase.Instantiate (0, new Vector3 (0.0f, 0.0f, 0.0f),
		                                           porigRects,
		                                           textureImagePaths [pNums [0]],
		                                           baseMaterial,
		                                           AppFunc.Instance ().getGameData ().m_ScaleGUI, 
		                                           mouseCbS);

		// Moved to z -9.5, well below the labels near the background's z, and scaled to cover the
		// screen.
		CurtainDefault.transform.Translate (0.0f, 0.0f, -9.5f);
		CurtainDefault.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		CurtainDefault.transform.parent = GUI.transform;
		CurtainDefault.SetActive (false);

		// The greeting area opens the comment editor through OnEdit; this is the only handler set
		// for it.
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnEdit);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 40, 41 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		greetingBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		greetingBtn.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.345f, 0.275f, background.transform.position.z));
		// Sized as a share of the background, 62.67% of its width and 15.62% of its height, then
		// moved right by half its width and down by half its height, so the position set above
		// becomes its top-left corner, the same point the comment text starts from.
		greetingBtn.transform.localScale = new Vector3 (background.transform.localScale.x * 0.6267f, background.transform.localScale.y * 0.1562f, greetingBtn.transform.localScale.z);
		float wide = greetingBtn.transform.localScale.x / 2;
		float widthe = -greetingBtn.transform.localScale.y / 2;
		greetingBtn.transform.Translate (wide, widthe, -0.0001f);
		greetingBtn.transform.parent = proParent.transform;
		// The renderer is off, so the greeting area is an invisible tap region over the comment;
		// setComment decides whether it is active.
		greetingBtn.renderer.enabled = false;

		// Cleared so the comment labels made next carry no tap handler.
		mouseCbS.onUpAsButton = null;

		pos   = new Vector3(0,0, background.transform.position.z - 0.0001f);
		disPos   = new Vector3(0,0,0);
		str = string.Empty;
		// Upper-left anchored at the same point as greetingBtn, moved in by 0.5% of the
		// background's width and down by 1.5% of its height.
		comment =  GUI3DTextBase.Instantiate(0, str, pos,
		                                     TextAnchor.UpperLeft, TextAlignment.Left, 42, Color.black,  mouseCbT, baseTextMaterial);
		comment.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.345f, 0.275f, background.transform.position.z));
		wide = background.transform.localScale.x * 0.005f;
		widthe = -background.transform.localScale.y * 0.015f;
		comment.transform.Translate (wide, widthe, -0.0001f);
		comment.layer = 2;
		comment.transform.parent = GUI.transform;

		// This label's text is fixed here; setComment shows it only when the comment was cut to 70
		// characters.
		str = "続きを見る";
		commentContinue =  GUI3DTextBase.Instantiate(0, str, pos,
		                                     TextAnchor.LowerRight, TextAlignment.Right, 42, Color.black,  mouseCbT, baseTextMaterial);
		commentContinue.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.9718f, 0.1187f, background.transform.position.z));
		wide = -background.transform.localScale.x * 0.005f;
		widthe = background.transform.localScale.y * 0.005f;
		commentContinue.transform.Translate (wide, widthe, -0.0001f);
		commentContinue.layer = 2;
		commentContinue.transform.parent = GUI.transform;
		commentContinue.SetActive (false);

		// Press feedback handlers stay set for the ranking and black-list buttons that follow,
		// each of which gets its own tap handler.
		mouseCbS.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		mouseCbS.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		mouseCbS.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnRanking);

		porigRects			= new Rect[2];
		pNums				= new int[2]{ 38, 39 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		rankingBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2535f,0.1583f,0));
		// Moved from pos by the offset, so its position is relative to the shared start point
		// rather than absolute.
		rankingBtn.transform.Translate(disPos);
		rankingBtn.transform.parent = proParent.transform;

		// The three black-list buttons sit on one spot; setView hides them all and then shows
		// exactly one, depending on whose profile it is and on blackListFlag.
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBlackList);

		porigRects			= new Rect[2];
		pNums				= new int[2]{ 44, 45 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		blackListBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0933f,0.1583f,0));
		blackListBtn.transform.Translate(disPos);
		blackListBtn.transform.parent = proParent.transform;
		blackListBtn.SetActive (false);
		
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBlackListAdd);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 46, 47 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		blackListAddBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0933f,0.1583f,0));
		blackListAddBtn.transform.Translate(disPos);
		blackListAddBtn.transform.parent = proParent.transform;
		blackListAddBtn.SetActive (false);
		
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBlackListSub);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 48, 49 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		blackListSubBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0933f,0.1583f,0));
		blackListSubBtn.transform.Translate(disPos);
		blackListSubBtn.transform.parent = proParent.transform;
		blackListSubBtn.SetActive (false);


		// Heart animation sprite placed at pos, scaled to 0.75 of m_ScaleGUI times the prefab's
		// scale and hung under GUI rather than proParent; setProposeList shows it only when
		// proposeNum is above zero.
		proposeTitleEff = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		proposeTitleEff.transform.position = pos;
		proposeTitleEff.GetComponent<SsSprite> ().Animation = (SsAnimation)Resources.Load ("Animation/propose_heart/assets/propose_heart_1_ssa");
		proposeTitleEff.transform.localScale = new Vector3 (proposeTitleEff.transform.localScale.x * AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.75f, proposeTitleEff.transform.localScale.y * AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.75f, proposeTitleEff.transform.localScale.z);
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.0316f,0.8468f,0));
		proposeTitleEff.transform.Translate(disPos);
		proposeTitleEff.layer = 2;
		proposeTitleEff.transform.parent = GUI.transform;
		proposeTitleEff.SetActive (false);

		porigRects			= new Rect[1];
		pNums				= new int[1]{ 57 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		// Title image 57 for the proposal row; mouseCbS still holds the press handlers here but no
		// tap handler.
		proposeTitle = GUI3DTextureBase.Instantiate (0, pos,
		                                           porigRects,
		                                           textureImagePaths [pNums [0]],
		                                           baseMaterial,
		                                           AppFunc.Instance ().getGameData ().m_ScaleGUI, 
		                                           mouseCbS);		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.0501f, 0.8203f, 0));
		proposeTitle.transform.Translate (disPos);
		// Moved by half its width and height after the offset, so the offset point becomes its
		// lower-left corner if the image is centred on its position.
		proposeTitle.transform.Translate (proposeTitle.transform.localScale.x / 2.0f, proposeTitle.transform.localScale.y / 2.0f, 0.0f);
		proposeTitle.transform.parent = proParent.transform;
		proposeTitle.layer = 2;
		proposeTitle.SetActive (false);

		// The icons these entries named were children of proParent, which setActive(false) already
		// destroyed, so only the references are dropped here.
		proposeIconList.Clear ();

		mouseCbS.onDown = null;
		mouseCbS.onUp = null;
		mouseCbS.onExit = null;

		// btnInit relies on background, baseMaterial and rectUVs set above, so it must run after
		// them.
		btnInit ();

		// setView shows the indicator again while it fills the view after the profile reply.
		CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);

	}

	/// <summary>
	/// Creates the navigation and action buttons, all hidden, so setBtn only has to toggle them.
	/// Buttons that stand in for one another share a position: propList, friendReply and searchList
	/// sit on friendListBtn; farmHelp on farm; bbsOther on bbs; the four propose buttons in one
	/// slot left of present; and myRoom, remove and the three friend-apply buttons at the corner
	/// given by setGUI3DPosition(0, 1). The right-hand row is built right to left, each button
	/// placed from the one before, so creation order matters.
	/// </summary>
	public void btnInit ()
	{
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();//NULLで渡す引数;
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseCbT = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();//NULLで渡す引数;

		int[] pNums = new int[2];
		Rect[] porigRects = new Rect[2];

		Vector3 pos   = new Vector3(0,0,0);
		Vector3 disPos   = new Vector3(0,0,0);
		string str = string.Empty;
		string str2 = string.Empty;
		float wide;
		float widthe;
		GameObject baseObj;

		// Same start point as in InitView, 0.0001 below the background in z.
		pos   = new Vector3(0,0, background.transform.position.z - 0.0001f);

		// Every button made here shares these press feedback handlers; each gets its own tap
		// handler just before it is created.
		mouseCbS.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		mouseCbS.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		mouseCbS.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

		//	友人帳リストへ
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendList);

		porigRects			= new Rect[2];
		pNums				= new int[2]{ 13, 14 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		friendListBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f,1f,0));
		// The offset (1, 1) puts the button's centre at that corner; the next move back by half
		// its width and height brings its edges onto the corner.
		friendListBtn.transform.Translate(disPos);
		friendListBtn.transform.Translate(-friendListBtn.transform.localScale.x / 2, -friendListBtn.transform.localScale.y / 2, 0);
		friendListBtn.transform.parent = GUI.transform;
		friendListBtn.SetActive (false);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPropList);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 30, 31 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		propListBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                              porigRects,
		                                              textureImagePaths[pNums[0]],
		                                              baseMaterial,
		                                              AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                              mouseCbS);
		// Takes friendListBtn's final position directly, so the two occupy the same place and
		// setBtn shows one of them.
		propListBtn.transform.position = friendListBtn.transform.position;
		propListBtn.transform.parent = GUI.transform;
		propListBtn.SetActive (false);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendReply);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 59, 60 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		friendReplyBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                            porigRects,
		                                            textureImagePaths[pNums[0]],
		                                            baseMaterial,
		                                            AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                            mouseCbS);
		friendReplyBtn.transform.position = friendListBtn.transform.position;
		friendReplyBtn.transform.parent = GUI.transform;
		friendReplyBtn.SetActive (false);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendSearch);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 68, 69 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		searchListBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                            porigRects,
		                                            textureImagePaths[pNums[0]],
		                                            baseMaterial,
		                                            AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                            mouseCbS);
		searchListBtn.transform.position = friendListBtn.transform.position;
		searchListBtn.transform.parent = GUI.transform;
		searchListBtn.SetActive (false);

		//	ファームへ
		baseObj = friendListBtn;
		// baseObj is the button this one is placed next to; it moves one step left after each new
		// slot.
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFarm);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 61, 62 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		farmBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		farmBtn.transform.position = baseObj.transform.position;
		
		// Places the new button directly left of baseObj with their top edges aligned. Example:
		// baseObj 100 x 80 and farmBtn 120 x 60 give a move of (-50 - 60, 40 - 30) = (-110, 10).
		wide = -baseObj.transform.localScale.x /2 - farmBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - farmBtn.transform.localScale.y / 2;
		
		farmBtn.transform.Translate(wide, widthe, 0.0f);
		farmBtn.transform.parent = GUI.transform;
		farmBtn.SetActive (false);

		// farmHelpBtn uses the same OnFarm handler; OnFarm chooses own or friend farm from
		// userStatus.id.
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFarm);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 23, 24 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		farmHelpBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                              porigRects,
		                                              textureImagePaths[pNums[0]],
		                                              baseMaterial,
		                                              AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                              mouseCbS);
		farmHelpBtn.transform.position = farmBtn.transform.position;
		farmHelpBtn.transform.parent = GUI.transform;
		farmHelpBtn.SetActive (false);
		
		baseObj = farmBtn;
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBBS);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 21, 22 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		bbsBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		bbsBtn.transform.position = baseObj.transform.position;
		
		wide = -baseObj.transform.localScale.x /2 - bbsBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - bbsBtn.transform.localScale.y / 2;
		
		bbsBtn.transform.Translate(wide, widthe, 0.0f);
		bbsBtn.transform.parent = GUI.transform;
		bbsBtn.SetActive (false);
		
		// bbsOtherBtn also calls OnBBS, which opens the board of userStatus.id whichever of the
		// two buttons is tapped.
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBBS);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 63, 64 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		bbsOtherBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                              porigRects,
		                                              textureImagePaths[pNums[0]],
		                                              baseMaterial,
		                                              AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                              mouseCbS);
		bbsOtherBtn.transform.position = bbsBtn.transform.position;
		bbsOtherBtn.transform.parent = GUI.transform;
		bbsOtherBtn.SetActive (false);

		baseObj = bbsBtn;
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPresent);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 50, 51 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		presentBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                              porigRects,
		                                              textureImagePaths[pNums[0]],
		                                              baseMaterial,
		                                              AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                              mouseCbS);
		presentBtn.transform.position = baseObj.transform.position;
		
		wide = -baseObj.transform.localScale.x /2 - presentBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - presentBtn.transform.localScale.y / 2;
		presentBtn.transform.Translate(wide, widthe, 0.0f);
		presentBtn.transform.parent = GUI.transform;
		presentBtn.SetActive (false);

		// All four propose buttons are placed from presentBtn, so they share one slot left of it;
		// setBtn shows at most one of them.
		baseObj = presentBtn;
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPropApply);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 32, 33 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		propApplyBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		propApplyBtn.transform.position = baseObj.transform.position;
		wide = -baseObj.transform.localScale.x /2 - propApplyBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - propApplyBtn.transform.localScale.y / 2;
		propApplyBtn.transform.Translate(wide, widthe, 0.0f);
		propApplyBtn.transform.parent = GUI.transform;
		propApplyBtn.SetActive (false);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPropApplyConfirm);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 34, 35 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		propApplyConfirmBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                             porigRects,
		                                             textureImagePaths[pNums[0]],
		                                             baseMaterial,
		                                             AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                             mouseCbS);
		propApplyConfirmBtn.transform.position = baseObj.transform.position;
		wide = -baseObj.transform.localScale.x /2 - propApplyConfirmBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - propApplyConfirmBtn.transform.localScale.y / 2;
		propApplyConfirmBtn.transform.Translate(wide, widthe, 0.0f);
		propApplyConfirmBtn.transform.parent = GUI.transform;
		propApplyConfirmBtn.SetActive (false);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPropApplyRequest);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 36, 37 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		propApplyRequestBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                                     porigRects,
		                                                     textureImagePaths[pNums[0]],
		                                                     baseMaterial,
		                                                     AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                                     mouseCbS);
		propApplyRequestBtn.transform.position = baseObj.transform.position;
		wide = -baseObj.transform.localScale.x /2 - propApplyRequestBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - propApplyRequestBtn.transform.localScale.y / 2;
		propApplyRequestBtn.transform.Translate(wide, widthe, 0.0f);
		propApplyRequestBtn.transform.parent = GUI.transform;
		propApplyRequestBtn.SetActive (false);

		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPropApplyClose);
		porigRects			= new Rect[2];
		// Uses the same atlas images, 34 and 35, as propApplyConfirmBtn; propIconClose is laid
		// over it to mark its state.
		pNums				= new int[2]{ 34, 35 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		propApplyCloseBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                                    porigRects,
		                                                    textureImagePaths[pNums[0]],
		                                                    baseMaterial,
		                                                    AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                                    mouseCbS);
		propApplyCloseBtn.transform.position = baseObj.transform.position;
		wide = -baseObj.transform.localScale.x /2 - propApplyCloseBtn.transform.localScale.x / 2;
		widthe = baseObj.transform.localScale.y /2 - propApplyCloseBtn.transform.localScale.y / 2;
		propApplyCloseBtn.transform.Translate(wide, widthe, 0.0f);
		propApplyCloseBtn.transform.parent = GUI.transform;
		propApplyCloseBtn.SetActive (false);

		// Sparkle animation set on the shared propose slot and raised 0.0001 in z above it; setBtn
		// shows it together with the apply, confirm and request buttons.
		propBtnEffect = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		propBtnEffect.GetComponent<SsSprite> ().Animation = (SsAnimation)Resources.Load ("Animation/kirakira/assets/kirakira_1_ssa");
		propBtnEffect.transform.localScale = new Vector3 (propBtnEffect.transform.localScale.x * AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.75f, propBtnEffect.transform.localScale.y * AppFunc.Instance ().getGameData ().m_ScaleGUI * 0.75f, propBtnEffect.transform.localScale.z);
		propBtnEffect.transform.position = propApplyBtn.transform.position;
		propBtnEffect.transform.Translate(0.0f, 0.0f, -0.0001f);
		propBtnEffect.layer = 2;
		propBtnEffect.transform.parent = GUI.transform;
		propBtnEffect.SetActive (false);

		// Created while mouseCbS still holds the OnPropApplyClose handler and the press feedback,
		// so tapping the icon runs the same handler as the button under it. setBtn picks image 67
		// or 70 with ChangeTexture 0 or 1.
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 67, 70 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		propIconClose =  GUI3DTextureBase.Instantiate(0, pos,
		                                          porigRects,
		                                          textureImagePaths[pNums[0]],
		                                          baseMaterial,
		                                          AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                          mouseCbS);

		propIconClose.transform.position = propApplyCloseBtn.transform.position;
		// Ratio that gives the icon 1.1 times the button's width while keeping its own shape.
		// Example: button x 100 and icon x 50 give radio 2, so the icon becomes 110 wide and its
		// height doubles and gains the same 10%.
		float radio = propApplyCloseBtn.transform.localScale.x / propIconClose.transform.localScale.x;

		propIconClose.transform.localScale = new Vector3 (propIconClose.transform.localScale.x * radio * 1.1f, propIconClose.transform.localScale.y * radio * 1.1f, propIconClose.transform.localScale.z);
		// This move puts the icon's bottom edge on the button's bottom edge; the next move lowers
		// it by a further 20% of the button's height, so it hangs below the button.
		widthe = -propApplyCloseBtn.transform.localScale.y /2 + propIconClose.transform.localScale.y / 2;
		propIconClose.transform.Translate(0, widthe, -0.0001f);
		propIconClose.transform.Translate(0, -propApplyCloseBtn.transform.localScale.y * 0.2f, 0.0f);
		propIconClose.layer = 2;
		propIconClose.transform.parent = GUI.transform;
		propIconClose.SetActive (false);

		//	ルームへ
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnRoom);
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 11, 12 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		myRoomBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                        porigRects,
		                                        textureImagePaths[pNums[0]],
		                                        baseMaterial,
		                                        AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                        mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,
		                                                                  1, 0));
		myRoomBtn.transform.Translate(disPos);

		// Shifts by half its own size so its top-left corner lands on the corner given by the
		// offset above.
		wide = myRoomBtn.transform.localScale.x /2;
		widthe = -myRoomBtn.transform.localScale.y /2;
		
		myRoomBtn.transform.Translate(wide, widthe, 0.0f);
		myRoomBtn.transform.parent = GUI.transform;
		myRoomBtn.SetActive (false);

		//	フレンド解除
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendRemove);
		
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 65, 66 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		removeBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                          porigRects,
		                                          textureImagePaths[pNums[0]],
		                                          baseMaterial,
		                                          AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                          mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,
		                                                            1, 0));
		removeBtn.transform.Translate(disPos);

		// The shift here uses myRoomBtn's size, which places removeBtn on the same spot as
		// myRoomBtn when both images have the same size.
		wide = myRoomBtn.transform.localScale.x /2;
		widthe = -myRoomBtn.transform.localScale.y /2;
		
		removeBtn.transform.Translate(wide, widthe, 0.0f);
		removeBtn.transform.parent = GUI.transform;
		removeBtn.SetActive (false);

		//	フレンド申請
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendApply);
		
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 15, 16 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		friendApplyBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                         porigRects,
		                                         textureImagePaths[pNums[0]],
		                                         baseMaterial,
		                                         AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                         mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,
		                                                            1, 0));
		friendApplyBtn.transform.Translate(disPos);

		// The friend-apply buttons use their own sizes for the shift and end up in the same corner
		// as myRoomBtn and removeBtn.
		wide = friendApplyBtn.transform.localScale.x /2;
		widthe = -friendApplyBtn.transform.localScale.y /2;
		
		friendApplyBtn.transform.Translate(wide, widthe, 0.0f);
		friendApplyBtn.transform.parent = GUI.transform;
		friendApplyBtn.SetActive (false);

		//	フレンド申請確認
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendApplyConfirm);
		
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 17, 18 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		friendApplyConfirnBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                              porigRects,
		                                              textureImagePaths[pNums[0]],
		                                              baseMaterial,
		                                              AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                              mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,
		                                                            1, 0));
		friendApplyConfirnBtn.transform.Translate(disPos);

		wide = friendApplyConfirnBtn.transform.localScale.x /2;
		widthe = -friendApplyConfirnBtn.transform.localScale.y /2;
		
		friendApplyConfirnBtn.transform.Translate(wide, widthe, 0.0f);
		friendApplyConfirnBtn.transform.parent = GUI.transform;
		friendApplyConfirnBtn.SetActive (false);

		//	フレンド申請中
		mouseCbS.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnFriendApplyRequest);
		
		porigRects			= new Rect[2];
		pNums				= new int[2]{ 19, 20 };
		porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
		friendApplyRequestBtn =  GUI3DTextureBase.Instantiate(0, pos,
		                                                      porigRects,
		                                                      textureImagePaths[pNums[0]],
		                                                      baseMaterial,
		                                                      AppFunc.Instance().getGameData().m_ScaleGUI, 
		                                                      mouseCbS);
		//	ウィンドウの原点からの距離
		disPos = CommonFunc.Instance().setGUI3DPosition(new Vector3(0,
		                                                            1, 0));
		friendApplyRequestBtn.transform.Translate(disPos);

		wide = friendApplyRequestBtn.transform.localScale.x /2;
		widthe = -friendApplyRequestBtn.transform.localScale.y /2;
		
		friendApplyRequestBtn.transform.Translate(wide, widthe, 0.0f);
		friendApplyRequestBtn.transform.parent = GUI.transform;
		friendApplyRequestBtn.SetActive (false);
	}

	public void setBtn ()
	{
		// setBtn runs from setView after a profile reply, so userStatus is filled and every button
		// from btnInit exists.
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		//	ウィンドウ内
		friendListBtn.SetActive(false);
		// Everything is hidden first, so the rules below only have to switch buttons on, apart
		// from the propose resets that follow.
		propListBtn.SetActive(false);
		friendReplyBtn.SetActive(false);
		searchListBtn.SetActive(false);
		farmBtn.SetActive(false);
		farmHelpBtn.SetActive(false);
		bbsBtn.SetActive(false);
		bbsOtherBtn.SetActive(false);
		presentBtn.SetActive(false);
		propApplyBtn.SetActive(false);
		propApplyConfirmBtn.SetActive(false);
		propApplyRequestBtn.SetActive(false);
		propApplyCloseBtn.SetActive(false);
		propBtnEffect.SetActive(false);
		propIconClose.SetActive(false);
		myRoomBtn.SetActive(false);
		removeBtn.SetActive(false);
		friendApplyBtn.SetActive(false);
		friendApplyConfirnBtn.SetActive(false);
		friendApplyRequestBtn.SetActive(false);

		//	自分自身
		if (userStatus.id == uData.m_user.id) {
			//	王道四つボタン
			friendListBtn.SetActive(true);
			// Own profile: friend list, farm, board and room buttons, and nothing else from this
			// set.
			farmBtn.SetActive(true);
			bbsBtn.SetActive(true);
			myRoomBtn.SetActive(true);
		//	フレンド
		} else if (userStatus.friend == 1) {
			//	王道三つボタン
			farmHelpBtn.SetActive(true);
			// Friend branch, chosen when userStatus.friend is 1 and the profile is not the
			// viewer's own.
			bbsOtherBtn.SetActive(true);
			presentBtn.SetActive(true);

			// Chooses which back button fills the friendListBtn slot, based on where the profile
			// was opened from: Propose shows the propose list button, every other kind the friend
			// list button.
			switch (gData.m_profileKind)
			{
				case ProfileKind.None:
					friendListBtn.SetActive(true);
					break;
				case ProfileKind.Friend:
					friendListBtn.SetActive(true);
					break;
				case ProfileKind.Propose:
					propListBtn.SetActive(true);
					break;
				default:
					friendListBtn.SetActive(true);
					break;
			}

			//	友人帳から出た場合のプロポーズ関連
			//	友人帳解除ボタン
			if ((userStatus.coupleIdx == -1) || (uData.m_user.coupleIdx == -1)) {
				removeBtn.SetActive(true);
			} else if (userStatus.coupleIdx != uData.m_user.coupleIdx) {
				removeBtn.SetActive(true);
			}
			// Propose rules apply only to an unmarried target. sendProposeStatus 3 or 4 shows the
			// close button with icon 0 or 1; otherwise recvProposeStatus 1 shows the request
			// button; otherwise sendProposeStatus 1 shows the confirm button; otherwise the apply
			// button appears once the thresholds are met. A send status of 3 or 4 takes priority
			// over a received proposal.
			if (userStatus.coupleIdx == -1) {
				if (userStatus.sendProposeStatus == 3) {
					//	プロポーズ拒否返答済み
					//	プロポーズ拒否返答ボタン
					propApplyCloseBtn.SetActive(true);
					propIconClose.SetActive(true);
					propIconClose.GetComponent<GUI3DTextureBase>().ChangeTexture (0);
				} else if (userStatus.sendProposeStatus == 4) {
					//	プロポーズ拒否返答済み
					//	プロポーズ拒否返答ボタン
					propApplyCloseBtn.SetActive(true);
					propIconClose.SetActive(true);
					propIconClose.GetComponent<GUI3DTextureBase>().ChangeTexture (1);
				} else if (userStatus.recvProposeStatus == 1) {
					//	プロポーズされている
					//	プロポーズされている場合のリクエストボタン
					propApplyRequestBtn.SetActive(true);
					// The sparkle effect goes with the request, confirm and apply buttons, but not
					// with the close button.
					propBtnEffect.SetActive(true);

					// Runs the engagement show once per activation and hides the short menu during
					// it.
					if (!onceProposeShowFlag) {
						onceProposeShowFlag	= true;

						parentBase.shortMenu.shortMenuViewActive (false);

						parentBase.engageShow.setActive (true);

						GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCb;
						mouseCb = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
						// When the show's button is tapped the short menu hidden above is shown
						// again.
						mouseCb.onUpAsButton = delegate(GUI3DTextureBase g) {
							parentBase.shortMenu.shortMenuViewActive (true);
						};
						parentBase.engageShow.ChangeTempBtnFunc (mouseCb);

						parentBase.engageShow.startShow ();
					}

				} else if (userStatus.sendProposeStatus == 1) {
					//	プロポーズ返事待ち
					//	プロポーズ結果確認ボタン
					propApplyConfirmBtn.SetActive(true);
					propBtnEffect.SetActive(true);
				} else {
					//	プロポーズ出来るか？
					//	プロポーズボタン
					int target = AppDefine.PROPOSE_FRIENDSHIP_NEED;
					// Friendship threshold starts from the default constant and is passed through
					// getEventInfoParam0 for the ProposeFS event kind; OnPropApply checks against
					// the same value.
					target = gData.getEventInfoParam0 (EventKind.ProposeFS, target);
					// Both conditions are needed: for example a threshold of 100 with friendship
					// 120 still shows nothing if the viewer's marriyLevel is below
					// PROPOSE_MARRIAGE_LEVEL_NEED.
					if (userStatus.friendship >= target && uData.m_user.marriyLevel >= AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED) {
						propApplyBtn.SetActive (true);
						propBtnEffect.SetActive (true);
					}
				}
			}

			//	既婚者ならプロポーズしない
			if (uData.m_user.coupleIdx != -1) {
				// These two checks run after the chain above and hide every propose control, so
				// within setBtn a married viewer or a same-sex pair ends with none of them
				// visible, whatever the proposal statuses are.
				propApplyBtn.SetActive (false);
				propApplyConfirmBtn.SetActive (false);
				propApplyRequestBtn.SetActive (false);
				propApplyCloseBtn.SetActive (false);
				propBtnEffect.SetActive (false);
				propIconClose.SetActive (false);
			}

			//	同性ならプロポーズしない
			if (uData.m_user.sex == userStatus.sex) {
				propApplyBtn.SetActive (false);
				propApplyConfirmBtn.SetActive (false);
				propApplyRequestBtn.SetActive (false);
				propApplyCloseBtn.SetActive (false);
				propBtnEffect.SetActive (false);
				propIconClose.SetActive (false);
			}
		//	フレンド申請関連
		} else {
			//	王道三つボタン
			farmHelpBtn.SetActive(true);
			// Branch for a user who is neither the viewer nor a friend (friend not 1): farm help
			// and board buttons, but no present button.
			bbsOtherBtn.SetActive(true);

			switch (gData.m_profileKind)
			{
				case ProfileKind.None:
					friendListBtn.SetActive(true);
					break;
				case ProfileKind.Search:
					searchListBtn.SetActive(true);
					break;
				case ProfileKind.ApplyReply:
					friendReplyBtn.SetActive(true);
					break;
				default:
					friendListBtn.SetActive(true);
					break;
			}

			// friend 2 shows the confirm button; friend 3 shows the request button and any other
			// value the apply button, but both of these only when checkRestriction(1) returns
			// false.
			if (userStatus.friend == 2) {
				//	フレンド申請返事待ち
				//	フレンド申請結果確認ボタン
				friendApplyConfirnBtn.SetActive(true);
			} else if (userStatus.friend == 3) {
				if (!CommonFunc.Instance().checkRestriction(1)){
					//	条件満たし中→申請中
					//	フレンド申請結果確認ボタン（キャンセル不可）
					friendApplyRequestBtn.SetActive(true);
				}
			} else  {
				if (!CommonFunc.Instance().checkRestriction(1)){
					//	条件満たし中→未申請
					//	フレンド申請ボタン
					friendApplyBtn.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Writes the fetched profile into the labels built by InitView and refreshes the buttons.
	/// Called from getRequestOUserData once userStatus and wearAvatar are filled. It first sets the
	/// navigation kind from the relation to the viewer, and at the end hides the loading indicator
	/// and lowers the app's load mask.
	/// </summary>
	public void setView ()
	{
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();
		AppFunc.Instance ().getGameData ().m_naviKind = NaviKind.ProfileOwn;
		// Navigation kind: own profile by default, friend when friend is 1, otherwise other.
		if (userStatus.id != uData.m_user.id) {
			if (userStatus.friend == 1) {
				AppFunc.Instance ().getGameData ().m_naviKind = NaviKind.ProfileFriend;
			} else {
				AppFunc.Instance ().getGameData ().m_naviKind = NaviKind.ProfileOther;
			}
		} 

		//	ボタンの設定
		setBtn ();

		//	ユーザ情報設定
		string str;

		Color color = avatarBGs [0].renderer.material.color;
		// Tints the avatar backdrop with the colour getSexBGColor returns for the user's sex.
		avatarBGs [0].renderer.material.color = CommonFunc.Instance ().getSexBGColor (userStatus.sex);

		if (!onceSetAvataerFlag) {
			onceSetAvataerFlag	= true;
			avatar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture (userStatus.id, wearAvatar.hash, TextureSizeKind.M);
		}

		// Avatar objects are refilled on every call from wearAvatar.itemIds, unlike the avatar
		// texture above.
		CommonFunc.Instance ().setAvatarObject (avatarObjBG, wearAvatar.itemIds, AvatarCategoryEnum.Back);
		CommonFunc.Instance ().setAvatarObject (avatarObjFT, wearAvatar.itemIds, AvatarCategoryEnum.Front);

		nameObj.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.name);
		userSearchId.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.code.ToString ());

		levelFarm.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.level.ToString ());
		levelMarriage.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.marriyLevel.ToString ());
		// Average of farm and marriage levels, truncated: levels 7 and 4 give 5.5, shown as 5.
		levelSynthesis.GetComponent<GUI3DTextBase> ().ChangeText (((int)((userStatus.level + userStatus.marriyLevel) / 2.0f)).ToString ());

		str = userStatus.exp.ToString ();
		// expNext 0 is taken as the top level, and then both farm fields show the same max-level
		// text instead of numbers; the marriage fields below follow the same rule with
		// marriageExpNext.
		if (userStatus.expNext == 0) {
			str = "農園レベル最大";
		}
		farmExp.GetComponent<GUI3DTextBase> ().ChangeText (str);

		str = userStatus.expNext.ToString ();
		if (userStatus.expNext == 0) {
			str = "農園レベル最大";
		}
		farmExpNext.GetComponent<GUI3DTextBase> ().ChangeText (str);

		str = userStatus.marriageExp.ToString ();
		if (userStatus.marriageExpNext == 0) {
			str = "婚活レベル最大";
		}
		marriageExp.GetComponent<GUI3DTextBase> ().ChangeText (str);

		str = userStatus.marriageExpNext.ToString ();
		if (userStatus.marriageExpNext == 0) {
			str = "婚活レベル最大";
		}
		marriageExpNext.GetComponent<GUI3DTextBase> ().ChangeText (str);

		// Asset total is shown with a unit suffix added to the number.
		str = userStatus.totalAsset.ToString () + "マリー";
		totalAsset.GetComponent<GUI3DTextBase> ().ChangeText (str);

		this.str.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.str.ToString () + "pt");
		inte.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.inte.ToString () + "pt");
		apMax.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.apMax.ToString ());

		// setBirth also sets the constellation label and the birthPublicBtn state.
		setBirth ();

		str = userStatus.lastLoginDttm.ToString ();
		// splitDateTime returns an int array; parts 1 to 4 are used here as month, day, hour and
		// minute, with d2 padding each to two digits, so 9 becomes 09.
		int[] pDate = CommonFunc.Instance ().splitDateTime (str, false);
		str = string.Empty;
		str  = pDate[1].ToString ("d2") + "/";
		str += pDate[2].ToString ("d2") + " ";
		str += pDate[3].ToString ("d2") + ":";
		str += pDate[4].ToString ("d2");
		lastLogin.GetComponent<GUI3DTextBase> ().ChangeText (str);

		avatarGood.GetComponent<GUI3DTextBase> ().ChangeText (userStatus.goodNum.ToString ());
		// setAvatarGood decides whether the good button is shown; the count label is set just
		// above regardless.
		setAvatarGood ();

		str = userStatus.divorceNum.ToString () + "回";
		divorceNum.GetComponent<GUI3DTextBase> ().ChangeText (str);

		str = string.Empty;
		// Married state text from coupleIdx: -1 counts as unmarried, any other value as married.
		if (userStatus.coupleIdx != -1) {
			str += "既婚";
		} else {
			str += "未婚";
		}
		married.GetComponent<GUI3DTextBase> ().ChangeText (str);

		marriageIcon.SetActive (false);
		// For a married user the icon shows image 0 when the profile is the viewer's own or the
		// viewer's partner, and image 1 for anyone else.
		if (userStatus.coupleIdx != -1) {
			marriageIcon.SetActive (true);
			CommonFunc.Instance().debugLog(uData.m_user.id);
			CommonFunc.Instance().debugLog(userStatus.id);
			CommonFunc.Instance().debugLog(uData.m_user.partnerUserId);
			if ((uData.m_user.id == userStatus.id) || (uData.m_user.partnerUserId == userStatus.id)) {
				marriageIcon.GetComponent<GUI3DTextureBase>().ChangeTexture (0);
			} else {
				marriageIcon.GetComponent<GUI3DTextureBase>().ChangeTexture (1);
			}
		}

		// setComment stores the comment again in userStatus and tempComment before drawing it.
		tempComment = userStatus.comment;
		setComment (tempComment);

		// All three black-list buttons are hidden first and exactly one is turned back on below.
		blackListBtn.SetActive (false);
		blackListAddBtn.SetActive (false);
		blackListSubBtn.SetActive (false);
		if (userStatus.id == uData.m_user.id) {
			blackListBtn.SetActive (true);
		} else {
			if (!userStatus.blackListFlag) {
				blackListAddBtn.SetActive (true);
			} else {
				blackListSubBtn.SetActive (true);
			}
		}

		// The proposal row is rebuilt on every setView call, since setProposeList empties the old
		// list first.
		setProposeList ();

		CommonFunc.Instance ().loadScreenIndicator (false, IndicatorColorKind.White);
		AppManager.GetAppManager ().loadMaskActive (false);

	}

	/// <summary>
	/// Rebuilds the row of proposal icons from userStatus.proposeNum, starting at a point right of
	/// the propose title and stepping one icon width per icon. The loop breaks once an icon's left
	/// edge is past half of m_screenRect.width, so a large proposeNum adds only that many icons;
	/// the icon that crossed the limit is kept.
	/// </summary>
	public void setProposeList ()
	{
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();//NULLで渡す引数;

		Vector3 pos   = new Vector3(0,0,0);
		float wide;
		float widthe;
		Rect[] porigRects;
		int[] pNums;
		GameObject listObj;
		int cnt = 0;

		// The old icon objects are handed to parenrCancelArray before the list is refilled.
		CommonFunc.Instance ().parenrCancelArray (proposeIconList);
		// Title and heart effect show only when there is at least one proposal; a zero or negative
		// count hides both and the loop below adds nothing.
		if (userStatus.proposeNum <= 0) {
			proposeTitle.SetActive (false);
			proposeTitleEff.SetActive (false);
		} else {
			proposeTitle.SetActive (true);
			proposeTitleEff.SetActive (true);
		}

		for (int i = 0; i < userStatus.proposeNum; i++) {
			porigRects			= new Rect[1];
			pNums				= new int[1]{ 58 };
			porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
			listObj = GUI3DTextureBase.Instantiate (0, pos,
			                                       porigRects,
			                                       textureImagePaths[pNums[0]],
			                                       baseMaterial,
			                                       AppFunc.Instance ().getGameData ().m_ScaleGUI, 
			                                       mouseCbS);
			listObj.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.2367f, 0.8203f, background.transform.position.z));
			// Icon n is moved n widths right and half a height up from the start point; with width
			// 40, the fourth icon (cnt 3) sits 120 to the right.
			wide = listObj.transform.localScale.x * cnt;
			widthe = listObj.transform.localScale.y * 0.5f;
			listObj.transform.Translate (wide, widthe, -0.0001f);
			listObj.layer = 2;
			listObj.transform.parent = proParent.transform;
			proposeIconList.Add (listObj);


			Vector3 proPos = listObj.transform.position;
			Vector3 viewScale = listObj.transform.localScale;

			// Compares the icon's left edge with half the screen width; cnt only grows while the
			// row is inside that limit.
			if ((proPos.x - viewScale.x / 2.0f) > (AppFunc.Instance ().getGameData ().m_screenRect.width / 2.0f)) {
				break;
			} else {
				cnt++;
			}
		}
	}

	/// <summary>
	/// Stores the comment in userStatus and tempComment, then draws a shortened copy: newlines
	/// removed, cut to 70 characters with an ellipsis, and wrapped to a width taken from the
	/// background. greetingBtn stays active on the own profile and also on any profile whose
	/// comment was cut, so the full text can be opened through OnEdit.
	/// </summary>
	public void setComment (string target)
	{
		AppUserData uData = AppFunc.Instance ().getUserData ();
		userStatus.setComment (target);
		tempComment = target;

		commentContinue.SetActive (false);
		// Shown first and hidden below for other users; a long comment turns it on again.
		greetingBtn.SetActive (true);
		if (userStatus.id != uData.m_user.id) {
			greetingBtn.SetActive (false);
		}

		string str = target;

		// A null comment is drawn as empty text rather than failing in Replace.
		if (str == null) {
			str = string.Empty;
		}
		str = str.Replace ("\n", string.Empty);

		//	コメントが長さ以上なら短縮
		if (str.Length > 70) {
			// A 100-character comment becomes its first 70 characters plus one ellipsis character,
			// 71 in all, and the continue label appears.
			str = str.Remove (70);
			str += "…";
			commentContinue.SetActive (true);
			greetingBtn.SetActive (true);
		}

		//	文字間隔が42でずっと計算しているので気にしない
		str = CommonFunc.Instance ().setAutomaticCarrierReturn3D (str, 42, (int)(background.transform.localScale.x * 0.6167f));
		// Wrap uses spacing 42, the label's font size, and a width of 61.67% of the background's x
		// scale cast to int.
		comment.GetComponent<GUI3DTextBase> ().ChangeText (str);
	}

	/// <summary>
	/// Shows the birth date and constellation of userStatus. The year is shown only when
	/// birthPublic is 1. On the own profile the toggle button is shown with image 1 while the year
	/// is hidden and image 0 while it is public.
	/// </summary>
	public void setBirth ()
	{
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		if (gData.m_selectUserId == uData.m_user.id) {
			birthPublicBtn.SetActive (true);
			if (userStatus.birthPublic == 0) {
				birthPublicBtn.GetComponent<GUI3DTextureBase> ().ChangeTexture (1);
			} else {
				birthPublicBtn.GetComponent<GUI3DTextureBase> ().ChangeTexture (0);
			}
		}

		// splitDateTime gives year, month and day in parts 0, 1 and 2; the year is padded to four
		// digits and month and day to two.
		string str = userStatus.birthDttm.ToString ();
		int[] pDate = CommonFunc.Instance ().splitDateTime (str, false);
		str = string.Empty;
		if (userStatus.birthPublic == 1) {
			str += pDate[0].ToString ("d4") + "/"; 
		}
		str = str + pDate[1].ToString ("d2") + "/" + pDate[2].ToString ("d2");
		birth.GetComponent<GUI3DTextBase> ().ChangeText (str);

		str = string.Empty;
		// Zero or negative parts are raised to 1 before building the DateTime, whose constructor
		// throws on a year, month or day of 0; the constellation is then taken from the adjusted
		// date.
		if (pDate[0] <= 0) {
			pDate[0] = 1;
		}
		if (pDate[1] <= 0) {
			pDate[1] = 1;
		}
		if (pDate[2] <= 0) {
			pDate[2] = 1;
		}
		DateTime date = new DateTime (pDate[0], pDate[1], pDate[2]);
		str = CommonFunc.Instance ().getgetConstellationName (CommonFunc.Instance ().getConstellationKind (date));
		constellation.GetComponent<GUI3DTextBase> ().ChangeText (str);
	}

	/// <summary>
	/// Shows the good button only on a friend's profile that is not the viewer's own, and only when
	/// the year, month or day of avatarGoodDttm differs from the local date now; after a good on
	/// the same local day it stays hidden.
	/// </summary>
	public void setAvatarGood ()
	{
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();
	
		if (gData.m_selectUserId != uData.m_user.id) {
			Rect[]	porigRects;
			int[]	pNums;
			DateTime current = DateTime.Now;
			if (userStatus.friend == 1) {
				int[] pDate = CommonFunc.Instance ().splitDateTime (userStatus.avatarGoodDttm, false);

				// Any one part differing is enough: a stored good from the same month and day in
				// another year still counts as not today.
				if ((current.Year != pDate [0]) || (current.Month != pDate [1]) || (current.Day != pDate [2])) {
					porigRects = new Rect[2];
					pNums = new int[2]{ 54, 55 };
					avatarGoodBtn.SetActive (true);
				} else {
					porigRects = new Rect[1];
					pNums = new int[1]{ 56 };
					avatarGoodBtn.SetActive (false);
				}
				porigRects			= CommonFunc.Instance ().getGUI3DRectArray (rectUVs, pNums);
			} else {
				avatarGoodBtn.SetActive (false);
			}
		} else {
			avatarGoodBtn.SetActive (false);
		}
	}

	private void OnRoom (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		// Tears down this panel before showing the room view; setActive(false) also brings the
		// short menu back.
		setActive (false);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		gData.setHomeKind (HomeKind.None);
		parentBase.myRoom.setActive (true);
		parentBase.myRoom.scene = myHomeRoom.Scene.SerialList;
	}

	private void OnFarm (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		// The selected user and farm type are set before the scene change so the farm scene opens
		// on this profile's owner.
		gData.setSelectUserId (userStatus.id);
		if (userStatus.id == uData.m_user.id) {
			gData.setSelectFarmType (FarmType.Own);
		} else {
			gData.setSelectFarmType (FarmType.Friend);
		}

		CommonFunc.Instance ().changeScene ("MainFarm", true, true);
	}

	private void OnBBS (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		// The board scene opens on the board of userStatus.id.
		gData.setSelectUserId (userStatus.id);
		CommonFunc.Instance ().changeScene ("BBS", true, true);

	}

	private void OnFriendApply (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		// The friend-apply, confirm, request and remove handlers follow one pattern: record the
		// selected user, pass userStatus to the matching popup, then show and raise it.
		gData.setSelectUserId (userStatus.id);
		
		parentBase.friendApply.SetInfo (userStatus);
		parentBase.friendApply.setActive (true);
		parentBase.friendApply.Rise();
	}

	private void OnFriendApplyConfirm (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		gData.setSelectUserId (userStatus.id);
		
		parentBase.friendApplyConfirm.SetInfo (userStatus);
		parentBase.friendApplyConfirm.setActive (true);
		parentBase.friendApplyConfirm.Rise();
	}

	private void OnFriendApplyRequest (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		gData.setSelectUserId (userStatus.id);
		
		parentBase.friendApplyRequest.SetInfo (userStatus);
		parentBase.friendApplyRequest.setActive (true);
		parentBase.friendApplyRequest.Rise();
	}

	private void OnFriendRemove (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		gData.setSelectUserId (userStatus.id);
		
		parentBase.friendRemove.SetInfo (userStatus);
		parentBase.friendRemove.setActive (true);
		parentBase.friendRemove.Rise();
	}

	/// <summary>
	/// Refuses a present when fewer than PRESENT_INTERVAL_TIME seconds have passed since
	/// lastPresentDttm, measured with local DateTime.Now; otherwise it opens the present view and
	/// hides this panel. Example: a last present at 10:00 with an interval of 1800 gives a limit of
	/// 10:30, so a tap at 10:20 is refused.
	/// </summary>
	private void OnPresent (GUI3DTextureBase gui)
	{
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();

		CommonFunc.Instance ().debugLog (userStatus.lastPresentDttm);

		// Parts 0 to 5 of splitDateTime are used as year, month, day, hour, minute and second.
		int[] date = CommonFunc.Instance().splitDateTime (userStatus.lastPresentDttm, false);
		DateTime current = DateTime.Now;
		DateTime last = new DateTime(date[0], date[1], date[2], date[3], date[4], date[5]);
		DateTime limit = last.AddSeconds (AppDefine.PRESENT_INTERVAL_TIME);
		if (limit > current) {
			SingletonAudio<SoundPlayer>.instance.playSE ("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("プレゼントは1ユーザ30分につき1回までしかできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		} else {
			// The tap sound plays only after the interval check, unlike the other handlers that
			// play it first.
			SingletonAudio<SoundPlayer>.instance.playSE ("tap");
			parentBase.friendPresent.setActive (true);
			parentBase.friendPresent.SetInfo (userStatus);
			parentBase.friendPresent.scene = FriendPresent.Scene.SetCircle;
			// The present view is set up before this panel is torn down by setActive(false).
			setActive (false);
		}
	}

	private void OnFriendList(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		gData.setSelectUserId (userStatus.id);
		gData.setFriendKind (FriendKind.FriendList);

		CommonFunc.Instance ().changeScene ("Friend", true, true);
	}

	private void OnFriendReply(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		gData.setSelectUserId (userStatus.id);
		gData.setFriendKind (FriendKind.ApplyConfirm);

		CommonFunc.Instance ().changeScene ("Friend", true, true);
	}

	private void OnFriendSearch(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		gData.setSelectUserId (userStatus.id);
		gData.setFriendKind (FriendKind.Search);

		CommonFunc.Instance ().changeScene ("Friend", true, true);
	}

	private void OnPropList(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		gui.ChangeTexture (0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		// The propose list is opened by friend kind alone; no selected user is set here, unlike
		// the other friend scene handlers.
		gData.setFriendKind (FriendKind.ProposeList);

		CommonFunc.Instance ().changeScene ("Friend", true, true);
	}

	private void OnPropApply(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		CommonFunc.Instance().debugLog("OnPropApply");

		string str = string.Empty;

		int target = AppDefine.PROPOSE_FRIENDSHIP_NEED;
		target = gData.getEventInfoParam0 (EventKind.ProposeFS, target);
		// Checks the same two conditions setBtn used to show this button, reporting the first that
		// fails: marriage level before friendship.
		if (uData.m_user.marriyLevel < AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED) {
			SingletonAudio<SoundPlayer>.instance.playSE ("error");
			str = "婚活レベルが足りません。プロポーズは婚活レベル" + AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED + "からできます";
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		} else if (userStatus.friendship < target) {
			SingletonAudio<SoundPlayer>.instance.playSE ("error");
			str = "好感度が足りません。プロポーズは好感度" + target + "からできます";
			AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		} else {

			// The indicator is turned on only once both checks pass; the error paths show a red
			// mini message instead.
			SingletonAudio<SoundPlayer>.instance.playSE ("tap");
			CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
			parentBase.proposeInvite.setActive (true);
			parentBase.proposeInvite.setInfo (userStatus, wearAvatar);
			parentBase.proposeInvite.Rise();
		}
	}

	private void OnPropApplyConfirm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		gui.ChangeTexture (0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		CommonFunc.Instance().debugLog("OnPropApplyConfirm");
		string str = string.Empty;

		parentBase.proposeInviteConfirm.setActive (true);
		// The confirm popup gets userStatus together with its sendProposeExpliry value.
		parentBase.proposeInviteConfirm.setInfo (userStatus, userStatus.sendProposeExpliry);
		parentBase.proposeInviteConfirm.Rise();
	}

	private void OnPropApplyRequest(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		gui.ChangeTexture (0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		CommonFunc.Instance().debugLog("OnPropApplyRequest");
		
		parentBase.proposeRequest.setActive (true);
		// The request popup gets the received proposal's expiry value and the target's worn
		// avatar.
		parentBase.proposeRequest.setInfo (userStatus, userStatus.recvProposeExpliry, wearAvatar);
		parentBase.proposeRequest.Rise();
	}

	private void OnPropApplyClose(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		gui.ChangeTexture (0);

		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData();
		CommonFunc.Instance().debugLog("OnPropApplyClose");

		// Records which close message getRequestPropClose should show, since the reply handler
		// reads it rather than userStatus.
		proposeKind = 0;
		if (userStatus.sendProposeStatus == 3) {
			proposeKind = 0;
		} else if (userStatus.sendProposeStatus == 4) {
			proposeKind = 1;
		}

		System.Collections.Hashtable prm = new System.Collections.Hashtable ();
		// The target user id is sent as tuid; the reply goes to getRequestPropClose.
		prm.Add ("tuid", userStatus.id.ToString ());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.close_proposal", prm, getRequestPropClose, false);
	}

	public void OnEdit(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		parentBase.bbsGreeting.setActive (true);
		// Opens the greeting popup with the user id, the current comment and the value 2.
		parentBase.bbsGreeting.setInfo (userStatus.id, userStatus.comment, 2);
		parentBase.bbsGreeting.Rise();
	}

	/// <summary>
	/// Sends the flipped birthPublic value without changing userStatus; getRequestBirthPublic flips
	/// userStatus.birthPublic again in the same way after success, so both rely on that value not
	/// changing in between.
	/// </summary>
	public void OnBirth(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnBirth");

		int birthPublic = userStatus.birthPublic;
		if (birthPublic == 0) {
			birthPublic = 1;
		} else {
			birthPublic = 0;
		}

		System.Collections.Hashtable prm = new System.Collections.Hashtable ();
		prm.Add ("bp", birthPublic.ToString ());
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.set_birth", prm, getRequestBirthPublic, false);
	}

	public void OnAvatarGood(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnAvatarGood");

		System.Collections.Hashtable prm = new System.Collections.Hashtable ();
		prm.Add ("tuid", userStatus.id.ToString ());
		// The target id goes as tuid; the reply goes to getRequestAvatarGood.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.good", prm, getRequestAvatarGood, false);
	}

	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Press feedback for every button created with these handlers: down shows image 1, and up
		// or leaving the button returns to image 0.
		gui.ChangeTexture (1);
	}

	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}

	public void OnRanking (GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnRanking");
		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		
		System.Collections.Hashtable prm = new System.Collections.Hashtable();
		// ouid is added only for another user; for the own profile an empty parameter table is
		// sent.
		if (gData.m_selectUserId != uData.m_user.id) {
			prm.Add ("ouid", gData.m_selectUserId.ToString ());
		}
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("ranking.result_list", prm, getRequestRankingList, false);
	}

	public void OnBlackList(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnBlackList");
		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		parentBase.profileBlackListPopup.setActive (true);
		// The black-list popup gets the value 0; the add and sub popups below get the target's id
		// and name instead.
		parentBase.profileBlackListPopup.setInfo (0);
		parentBase.profileBlackListPopup.Rise();
	}

	public void OnBlackListAdd(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnBlackListAdd");
		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		parentBase.profileBlackListAdd.setActive (true);
		parentBase.profileBlackListAdd.setInfo (userStatus.id, userStatus.name);
		parentBase.profileBlackListAdd.Rise();
	}

	public void OnBlackListSub(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnBlackListSub");
		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		parentBase.profileBlackListSub.setActive (true);
		parentBase.profileBlackListSub.setInfo (userStatus.id, userStatus.name);
		parentBase.profileBlackListSub.Rise();
	}


	void Update ()
	{
		// Runs only while the panel is active; see Scene for the meaning of each state.
		switch (scene) {
		case Scene.SetUser:
			{
				AppGameData gData = AppFunc.Instance().getGameData ();
				AppUserData uData = AppFunc.Instance().getUserData ();
				System.Collections.Hashtable prm = new System.Collections.Hashtable();
				// tuid is added only for another user; for the own profile an empty parameter
				// table is sent.
				if (gData.m_selectUserId != uData.m_user.id) {
					prm.Add ("tuid", gData.m_selectUserId.ToString());
				}
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.get_profile", prm, getRequestOUserData, false);
				// Moves on at once; getRequestOUserData fills and draws the view, while
				// SetUserWait only waits for ApiRequest's server_request flag.
				scene = Scene.SetUserWait;
			}
			break;

		case Scene.SetUserWait:
			if (SingletonMonoBehaviour<ApiRequest>.Instance.server_request) {
				CommonFunc.Instance().debugLog("scene SetUserWait");
				// Clears the flag and the load object so the next request starts from a clean
				// state.
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				AppManager.GetAppManager().loadAndServerObjActive(false);
				scene = Scene.UpdateMsk;
			}
			break;

		case Scene.UpdateMsk:
			AppManager.GetAppManager ().loadMaskActive (false);
			scene = Scene.Update;
			break;

		case Scene.Update:
			// A finished, not cancelled entry is stripped of newlines; non-empty text is sent with
			// getServerBBWriteEdit and empty text shows an error window. Whether finished or
			// closed without finishing, the flag, curtain, keyboard and short menu are reset.
			if (iskBoard) {
				CommonFunc.Instance ().debugLog ("don" + keyBoard.done);
				CommonFunc.Instance ().debugLog ("can" + keyBoard.wasCanceled);

				if (keyBoard.done) {
					if (!keyBoard.wasCanceled) {
						CommonFunc.Instance ().debugLog ("key");
						string str = keyBoard.text;
						str = str.Replace ("\n", string.Empty);
						if(str != string.Empty)
						{
							AppGameData gData = AppFunc.Instance ().getGameData ();
							AppUserData uData = AppFunc.Instance ().getUserData ();
							tempComment = str;
							getServerBBWriteEdit (tempComment);
						} else {
							GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
							mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
							string strMes = string.Empty;
							strMes = "何も入力されていません";
							AppManager.GetAppManager().errorWnd.ChangeExplain(strMes);
							// The error window's button only plays a sound and closes the window;
							// the panel stays in the Update state.
							mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
								SingletonAudio<SoundPlayer>.instance.playSE ("back");
								AppManager.GetAppManager().errorWnd.Hide();
							};
							AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
							AppManager.GetAppManager().errorWnd.Rise(10.0f);
						}
					}
					// Reset happens whether the entry was sent, empty or cancelled.
					iskBoard = false;
					CurtainDefault.SetActive (false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive (true, false);
				} else if(!TouchScreenKeyboard.visible){
					// Covers a keyboard that was closed without reporting done; the same reset
					// runs without sending anything.
					iskBoard = false;
					CurtainDefault.SetActive (false);
					keyBoard.active = false;
					parentBase.shortMenu.shortMenuActive (true, false);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Reply handler for user.get_profile. It returns at once when serverRequestState rejects the
	/// result. On code 0 it copies the profile into userStatus (with a second setUserProfile call,
	/// given null, for the own profile) and the avatar into wearAvatar, then calls setView. Any
	/// other code shows an error window whose button resets the selection to the viewer and changes
	/// to the myHome scene.
	/// </summary>
	public void getRequestOUserData(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestOUserData");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			CommonFunc.Instance().debugLog("RequestOUserData ok");
			System.Collections.IDictionary Result = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			// Each section of the JSON is read only when present and not null; a missing profile
			// or avatar section leaves the earlier values in place.
			if (Result.Contains("profile") && Result["profile"] != null) {
				System.Collections.IDictionary Results = (System.Collections.IDictionary)Result["profile"];
				AppFunc.Instance().getUserData().setUserProfile(Results, userStatus);

				if (gData.m_selectUserId == uData.m_user.id) {
					AppFunc.Instance().getUserData().setUserProfile(Results, null);
				}
			}

			// For another user with a hidden year, birthDttm gets a 2000- prefix so setBirth can
			// still split it and build a DateTime; the year is not displayed because birthPublic
			// is 0.
			if (gData.m_selectUserId != uData.m_user.id) {
				if (userStatus.birthPublic == 0) {
					userStatus.setBirthDttm ("2000-" + userStatus.birthDttm);
				}
			}

			CommonFunc.Instance().debugLog(userStatus.birthDttm);

			if (Result.Contains("avatar") && Result["avatar"] != null) {
				System.Collections.IDictionary Results = (System.Collections.IDictionary)Result["avatar"];
				AppFunc.Instance().getUserData().setWearAvatar(Results, wearAvatar);
			}

			CommonFunc.Instance().debugLog(wearAvatar.itemIds);
			foreach (int target in wearAvatar.itemIds) {
				CommonFunc.Instance().debugLog(target);
			}

			// The view is drawn straight from the callback; the Update state machine only clears
			// the request flag and the mask.
			setView ();
			Resources.UnloadUnusedAssets ();
		} else {

			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
			mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			str = "ユーザ取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId (uData.m_user.id);
				AppFunc.Instance().getGameData().setHomeKind(HomeKind.None);
				CommonFunc.Instance ().changeScene ("myHome", true, true);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

	public void getServerBBWriteEdit(string target)
	{
		// Newlines are removed again here, so callers can pass raw keyboard text.
		target = target.Replace ("\n", string.Empty);
		CommonFunc.Instance().loadScreenIndicator (true, IndicatorColorKind.White);

		System.Collections.Hashtable prm = new System.Collections.Hashtable();
		prm.Add ("comment", target);
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.set_comment", prm, getRequestBBWriteEdit, false);
	}

	/// <summary>
	/// Reply handler for user.set_comment. On success it takes the comment the server returns
	/// (empty when absent), stores it in the logged-in user's data and redraws the comment label.
	/// Error codes 1, 2 and 3 each have their own message, and the error window's button selects
	/// the viewer and sets scene to SetUser to reload.
	/// </summary>
	public void getRequestBBWriteEdit(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBBWrite");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			AppManager.GetAppManager ().loadAndServerObjActive (false);

			System.Collections.IDictionary Result = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			// Starts empty so a reply without a comment field clears the text rather than keeping
			// the old one.
			tempComment = string.Empty;
			if (Result.Contains("comment") && Result["comment"] != null) {
				tempComment = Result["comment"].ToString ();
			}

			uData.m_user.setComment (tempComment);

			//	文字間隔が42でずっと計算しているので気にしない
			string str = CommonFunc.Instance ().setAutomaticCarrierReturn3D (tempComment, 42, (int)(background.transform.localScale.x * 0.3f));
			// This redraw wraps to 30% of the background's x scale and does not cut the text to 70
			// characters or toggle the continue label the way setComment does.
			comment.GetComponent<GUI3DTextBase> ().ChangeText (str);

			AppManager.GetAppManager ().loadMaskActive (false);
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
			mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 1:
				str = "コメントが入力されていません";
				break;
			case 2:
				str = "文字数がオーバーしています";
				break;
			case 3:
				str = "NGワードが含まれています";
				break;
			default:
				str = "書き込みエラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId (uData.m_user.id);
				scene = Scene.SetUser;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

	/// <summary>
	/// Reply handler for ranking.result_list. On success it fills the regular and special result
	/// lists from the JSON and opens the ranking popup with them; on failure it shows an error
	/// whose button selects the viewer and reloads through SetUser.
	/// </summary>
	public void getRequestRankingList(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestRankingList");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
		AppGameData gData = AppFunc.Instance ().getGameData ();
		AppUserData uData = AppFunc.Instance ().getUserData ();

		// Cleared before the result code is checked, so a failed request leaves both lists empty.
		rankRegularResultList.Clear ();
		rankSpecialResultList.Clear ();

		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			AppManager.GetAppManager ().loadAndServerObjActive (false);
			System.Collections.IDictionary Result = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);

			if (Result.Contains ("regular") && Result ["regular"] != null) {
				System.Collections.IList targetList = (System.Collections.IList)Result ["regular"];
				// gData fills the list passed by ref from the JSON list; a missing section leaves
				// that list empty.
				gData.setRankingRegularResultItemInfo (ref rankRegularResultList, targetList);
			}
			
			if (Result.Contains ("special") && Result ["special"] != null) {
				System.Collections.IList targetList = (System.Collections.IList)Result ["special"];
				gData.setRankingSpecialResultItemInfo (ref rankSpecialResultList, targetList);
			}

			parentBase.profileRankingPopup.setActive (true);
			parentBase.profileRankingPopup.setInfo (rankRegularResultList, rankSpecialResultList);
			parentBase.profileRankingPopup.Rise();

			AppManager.GetAppManager ().loadMaskActive (false);
			
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
			mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			int code = SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code;
			str = "ランキングリスト取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId (uData.m_user.id);
				scene = Scene.SetUser;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

	/// <summary>
	/// Reply handler for user.set_birth. On success it flips birthPublic and redraws the birth
	/// fields; on failure it shows an error whose button selects the viewer and reloads.
	/// </summary>
	public void getRequestBirthPublic(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestBirthPublic");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			CommonFunc.Instance().debugLog("RequestBirthPublic ok");
			AppManager.GetAppManager ().loadAndServerObjActive (false);
			System.Collections.IDictionary Result = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);

			AppManager.GetAppManager ().loadMaskActive (false);

			// Flips userStatus.birthPublic the same way OnBirth did to build its request, and
			// writes the result to both the displayed user and the logged-in user; OnBirth is
			// attached only on the own profile, so both describe the same person.
			int birthPublic = userStatus.birthPublic;
			if (birthPublic == 0) {
				birthPublic = 1;
			} else {
				birthPublic = 0;
			}

			uData.m_user.setBirthPublic (birthPublic);
			userStatus.setBirthPublic (birthPublic);
			setBirth ();
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
			mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			str = "年公開変更エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId (uData.m_user.id);
				scene = Scene.SetUser;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}


	/// <summary>
	/// Reply handler for user.good. On success it reads kexp, klevelup and friendship into gData,
	/// shows either a level-up popup or a mini message, and reloads the profile. Error codes 1, 2
	/// and 3 have their own messages, and the error window's button selects the viewer and reloads.
	/// </summary>
	public void getRequestAvatarGood(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAvatarGood");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		AppGameData gData = AppFunc.Instance().getGameData ();
		AppUserData uData = AppFunc.Instance().getUserData ();
		CommonFunc.Instance().loadScreenIndicator (false, IndicatorColorKind.White);
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			CommonFunc.Instance().debugLog("RequestAvatarGood ok");
			AppManager.GetAppManager ().loadAndServerObjActive (false);
			System.Collections.IDictionary Result = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);

			AppManager.GetAppManager ().loadMaskActive (false);

			// Each gain is reset before parsing, so a reply without that field counts as no gain.
			gData.m_kExp = 0;
			if (Result.Contains ("kexp") && Result ["kexp"] != null) {
				gData.m_kExp = int.Parse(Result["kexp"].ToString());
			}

			gData.m_klevelInfo.clear ();
			if (Result.Contains ("klevelup") && Result ["klevelup"] != null) {
				System.Collections.IDictionary klevelTarget = (System.Collections.IDictionary)Result ["klevelup"];
				gData.setKLevelUpInfo (ref gData.m_klevelInfo, klevelTarget);
			}

			gData.m_friendshipUpNum = 0;
			if (Result.Contains ("friendship") && Result ["friendship"] != null) {
				gData.m_friendshipUpNum = int.Parse (Result ["friendship"].ToString ());
			}

			// Message example: kexp 5 and friendship 100 give the base text, a newline, the
			// marriage-point part with 5, a comma, the friendship part with 100 and the UP suffix;
			// with both zero only the base text remains.
			string str = "アバターをグッドしました";
			if (gData.m_kExp > 0 || gData.m_friendshipUpNum > 0) {
				str += "\n";
			}
			if (gData.m_kExp > 0) {
				str += "婚活ポイント " + gData.m_kExp.ToString();
			}
			if (gData.m_kExp > 0 && gData.m_friendshipUpNum > 0) {
				str += "、";
			}
			if (gData.m_friendshipUpNum > 0) {
				str += "好感度 " + gData.m_friendshipUpNum.ToString();
			}
			if (gData.m_kExp > 0 || gData.m_friendshipUpNum > 0) {
				str += "UP！";
			}

			int target = 100;
			target = gData.getEventInfoParam0 (EventKind.FSAvaGood, target);

			// A marriage level-up shows the level-up popup instead of the mini message, and klevel
			// is set back to 0 so the next reply starts clean.
			if (gData.m_klevelInfo.klevel > 0) {
				//	レベルアップ
				SingletonAudio<SoundPlayer>.instance.playSE ("present");
				parentBase.marriageLevelUpPop.setActive (true);
				parentBase.marriageLevelUpPop.setInfo ();
				parentBase.marriageLevelUpPop.Rise();
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCb;
				mouseCb = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
				mouseCb.onUpAsButton = null;
				parentBase.marriageLevelUpPop.ChangeTempBtnFunc(mouseCb);
				gData.m_klevelInfo.klevel = 0;
			} else {
				AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			}
			// Reloads the profile so the good count and the good button reflect the server's
			// state.
			scene = Scene.SetUser;
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
			mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 1:
				str = "自分にはグッドできません";
				break;
			case 2:
				str = "友達以外にグッドできません";
				break;
			case 3:
				str = "グッドは1日１回までです";
				break;
			default:
				str = "アバターグッドエラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				gData.setSelectUserId (uData.m_user.id);
				scene = myHomeProfile.Scene.SetUser;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

	/// <summary>
	/// Reply handler for friend.close_proposal. On success it shows the message chosen by
	/// proposeKind and reloads the profile; error codes 1 and 2 have their own messages, and the
	/// error window's button reloads without changing the selected user.
	/// </summary>
	public void getRequestPropClose(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestPropRequest");
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) {
			return;
		}

		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			AppManager.GetAppManager ().loadAndServerObjActive (false);
			CommonFunc.Instance().debugLog("RequestPropRequest ok");

			string str = string.Empty;
			// proposeKind 0 and 1 each pick a message; any other value would leave the mini
			// message empty.
			if (proposeKind == 0) {
				str = "プロポーズが断られました……";
			} else if (proposeKind == 1) {
				str = "プロポーズが期限切れになりました……";
			}

			AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			scene = Scene.SetUser;
		} else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseCbS;
			mouseCbS = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string str = string.Empty;
			switch (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code) {
			case 1:
				str = "まだプロポーズしていない";
				break;
			case 2:
				str = "まだ返答されていません";
				break;
			default:
				str = "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			mouseCbS.onUpAsButton = delegate (GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE ("back");
				AppManager.GetAppManager().errorWnd.Hide();
				scene = myHomeProfile.Scene.SetUser;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseCbS);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
	}

}
