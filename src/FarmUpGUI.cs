/*
 * Builds a sliding button bar across the top of a farm screen, shows or hides it, and on a button
 * press writes to the shared game data and then switches scenes. Rise tears down any earlier bar
 * and rebuilds it through setActive(true) and InitView. InitView packs every image into one atlas
 * and creates the buttons for the selected farm type, then Rise raises the bar one row and starts
 * the slide that Update runs. setInfo then sets badges, labels and button visibility from the
 * current user and parentFarm data; it must follow a build made for the same farm type, because it
 * only touches the objects that branch created. OnDown, OnUp and OnExit give press feedback and
 * block or restore touches on the parent farm, and OnPush turns a button id into game-data changes
 * and a target scene.
 */
using UnityEngine;
using System;
using GUIDefine;

public class FarmUpGUI : MonoBehaviour
{
	/// <summary>
	/// Multiplier for the per-frame slide step. Init sets it to 100, and the step is this value
	/// times the height of gameData.m_screenGUIRect, negative while sliding down. Example: with a
	/// rect height of 0.001 the bar moves 0.1 units each frame.
	/// </summary>
	public float consMoveY;
	/// <summary>
	/// Written into elapsedTime when the bar reaches its rest position, and again when Rise is
	/// called while the bar already sits there.
	/// </summary>
	public const float closeTime = 20;
	public const float speed = 0.03f;
	/// <summary>
	/// Container for every object InitView builds. setActive(false) destroys it, so each rebuild
	/// starts from an empty tree.
	/// </summary>
	public GameObject GUI { get; private set; }
	/// <summary>
	/// Target scene for each button id, read in OnPush as sceneName[gui.id]. Ids must stay within 0
	/// to 15, and the order of entries must match the id cases there. Example: the own-farm shop
	/// button has id 4 and loads "Shop"; the living button has id 14 and loads "Living".
	/// </summary>
	string[] sceneName = { "myHome", "Friend", "BBS", "Friend", "Shop", "Quest",
		"MainFarm", "Friend", "MainFarm", "MainFarm", "Gacha", "myHome", "MainFarm", "MainFarm", "Living", "BBS"
	};

	/// <summary>
	/// Farm that created this bar. It supplies the owner data for labels and badges and receives
	/// the touch enable and disable calls.
	/// </summary>
	public MainFarmBase parentFarm { get; private set; }

	/// <summary>
	/// Hidden placeholder built first from atlas entry 0. InitView then takes the material its
	/// renderer ends up with and builds every later button with that material.
	/// </summary>
	public GameObject nullObj;
	/// <summary>
	/// Hidden placeholder text on layer 2, Unity's built-in Ignore Raycast layer. Its renderer's
	/// material becomes baseTextMaterial for the board labels.
	/// </summary>
	public GameObject nullText;

	//owner
	public GameObject myHome { get; private set; }

	/// <summary>
	/// Badge icons sit over the bottom-left corner of their button, have their collider disabled,
	/// and start hidden until setInfo shows them.
	/// </summary>
	public GameObject myHomeIcon { get; private set; }
	public GameObject mybbs { get; private set; }

	public GameObject mybbsIcon { get; private set; }
	public GameObject restaurant { get; private set; }

	public GameObject restaurantIcon { get; private set; }
	public GameObject shop { get; private set; }

	public GameObject shopIcon { get; private set; }
	public GameObject quest { get; private set; }

	public GameObject questIcon { get; private set; }
	public GameObject gacha { get; private set; }

	public GameObject gachaIcon { get; private set; }

	//friend
	public GameObject myFarm { get; private set; }

	/// <summary>
	/// In a couple farm this button gets id 9 when the viewer owns the farm and id 13 otherwise, so
	/// the same field leads to different game-data changes in OnPush.
	/// </summary>
	public GameObject friendFarm { get; private set; }

	public GameObject friendFarmIcon { get; private set; }
	public GameObject profile { get; private set; }
	/// <summary>
	/// Built hidden in both the own and friend layouts, and setInfo decides whether it shows. In
	/// the friend layout its id is 6 when the viewer is the owner's partner and 12 otherwise.
	/// </summary>
	public GameObject couple { get; private set; }
	public GameObject living { get; private set; }

	public GameObject livingIcon { get; private set; }
	public GameObject friendBBS { get; private set; }
	public GameObject friendList { get; private set; }
	/// <summary>
	/// Name board placed at the top of the screen in the couple and friend layouts. Its collider is
	/// disabled, and profileBoardName sits just in front of it with text that setInfo writes.
	/// </summary>
	public GameObject profileBoard { get; private set; }
	public GameObject profileBoardName { get; private set; }
	public GameObject coupleBoard { get; private set; }
	/// <summary>
	/// Text showing the couple level, placed at fixed fractions of coupleBoard's size measured from
	/// the board's bottom-left corner.
	/// </summary>
	public GameObject coupleBoardLevel { get; private set; }

	public bool initCreateFlag = true;
	/// <summary>
	/// Set by Rise. It stays true after the downward slide ends, with dirAnime then at 2, and is
	/// cleared by the upward case in Update or by Hide. Update does nothing while it is false.
	/// </summary>
	public bool isAnime{ get; private set;}
	/// <summary>
	/// Slide state read by Update and Rise. 1 moves by moveY and becomes 2 once the bar passes y =
	/// 0; 2 holds still; -1 moves until y reaches initPosY and then tears the bar down.
	/// </summary>
	public int dirAnime { get; private set;}
	/// <summary>
	/// Per-frame vertical step used by Update, negative while sliding down. Inside InitView a local
	/// variable of the same name hides it and holds only layout offsets.
	/// </summary>
	public float moveY { get; private set;}
	/// <summary>
	/// Height of the first element of the top row, set at the end of each InitView branch.
	/// SetInitPosition raises the bar by this much, and the upward case in Update stops when y
	/// reaches it.
	/// </summary>
	public float initPosY{ get; private set;}
	/// <summary>
	/// Reset to 0 by Init and InitView, and set to closeTime when the bar arrives or when Rise is
	/// called in state 2.
	/// </summary>
	public float elapsedTime = 0;

	/// <summary>
	/// Image paths in atlas order. The indices in InitView's num arrays point into this list and
	/// into rectUVs at once, so inserting or removing a path shifts every index after it.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	/// <summary>
	/// Atlas built by PackTextures. rectUVs holds one UV rectangle per path, in the same order as
	/// textureImagePaths.
	/// </summary>
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// Creates a new GameObject under the parent farm's GUI, adds this component and runs Init on
	/// it. Nothing is drawn until the bar is built and shown later.
	/// </summary>
	public static FarmUpGUI Instantiate(MainFarmBase parent)
	{
		GameObject gameObject = new GameObject("FarmUpGUI");
		gameObject.transform.parent = parent.GUI.transform;
		gameObject.AddComponent<FarmUpGUI>();
		gameObject.GetComponent<FarmUpGUI>().Init(parent);
		return gameObject.GetComponent<FarmUpGUI>();
	}

	/// <summary>
	/// Stores the parent, resets the timer and sets the step multiplier. It then deactivates the
	/// object, so the bar stays hidden until something activates it.
	/// </summary>
	public void Init(MainFarmBase parent)
	{
		parentFarm = parent;
		elapsedTime = 0;
		consMoveY = 100f;
		AppGameData gameData = AppFunc.Instance().getGameData();

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the atlas and both materials, then runs the same teardown as setActive(false), which
	/// also destroys the GUI tree.
	/// </summary>
	public void OnDestroy(){
		Destroy(this.texMain);
		Destroy(this.baseMaterial);
		Destroy(this.baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// With false, it deactivates the object and destroys the atlas, the materials and the GUI
	/// tree. With true, it activates the object, rebuilds through InitView, unloads unused assets
	/// and hides the loading indicator. InitView deactivates the object at its end, so after
	/// setActive(true) the object is inactive and the caller has to activate it again, as Rise
	/// does.
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if (!isActive) {
			//destroy
			Destroy(this.texMain);
			Destroy(this.baseMaterial);
			Destroy(this.baseTextMaterial);
			Destroy(this.GUI);
		}else{
			InitView();
			// Runs after InitView has dropped its references to the source images, so only the
			// atlas still holds them.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		}
	}

	/// <summary>
	/// Rebuilds the whole bar for gameData.m_selectFarmType. The own farm gets six buttons in a
	/// row, a couple button below them and six badges. A couple farm gets a name board, a level
	/// board, one or two farm buttons and living, shop and gacha buttons. Any other type gets a
	/// name board, profile, friend list and friend BBS buttons, plus a couple button. The method
	/// ends with the object inactive.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();

		OnMouseDelegate<GUI3DTextBase> onMouseOver = new OnMouseDelegate<GUI3DTextBase>();

		OnMouseDelegate<GUI3DTextureBase> onMouse = new OnMouseDelegate<GUI3DTextureBase>();

		Vector3 pos = new Vector3(0, 0, 0);
		Rect[] rc;
		int[] num;
		// These locals hold layout offsets only and hide the moveY property inside this method, so
		// the animation step is never changed here.
		float moveX, moveY;

		string str = string.Empty;

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		elapsedTime = 0;

		isAnime = false;
		initCreateFlag = false;

		//GUI読み込み
		textureImagePaths = new string[] {
			"Image/GUI/Button/button_012_0",
			"Image/GUI/Button/button_012_1",
			"Image/GUI/Button/button_084_0",
			"Image/GUI/Button/button_084_1",
			"Image/GUI/Button/button_013_0",
			"Image/GUI/Button/button_013_1",
			"Image/GUI/Button/button_014_0",
			"Image/GUI/Button/button_014_1",
			"Image/GUI/Button/button_015_0",
			"Image/GUI/Button/button_015_1",
			"Image/GUI/Button/button_016_0",
			"Image/GUI/Button/button_016_1",
			"Image/GUI/Icon/icon_006",
			"Image/GUI/Icon/icon_006",
			"Image/GUI/Button/button_079_0",
			"Image/GUI/Button/button_079_1",
			"Image/GUI/Button/button_077_0",
			"Image/GUI/Button/button_077_1",
			"Image/GUI/Button/button_078_0",
			"Image/GUI/Button/button_078_1",
			"Image/GUI/Button/button_091_0",
			"Image/GUI/Button/button_091_1",
			"Image/GUI/Icon/icon_014",
			"Image/GUI/Icon/icon_015",
			"Image/GUI/Parts/parts_143_0",
			"Image/GUI/Button/button_076_0",
			"Image/GUI/Button/button_076_1",
			"Image/GUI/Button/button_096_0",
			"Image/GUI/Button/button_096_1",
			"Image/GUI/Button/button_207_0",
			"Image/GUI/Button/button_207_1",
			"Image/GUI/Button/button_116_0",
			"Image/GUI/Button/button_116_1",
			"Image/GUI/Button/button_091_0",
			"Image/GUI/Button/button_091_1",
			"Image/GUI/Button/button_295_0",
			"Image/GUI/Button/button_295_1",
			"Image/GUI/Button/button_115_0",
			"Image/GUI/Button/button_115_1",
			"Image/GUI/Parts/parts_152",
			"Image/GUI/Icon/icon_034",
			"Image/GUI/Icon/icon_014_1",
			"Image/GUI/Button/button_138_0",
			"Image/GUI/Button/button_138_1",
			"Image/GUI/Button/button_184_0",
			"Image/GUI/Button/button_184_1",
		};

		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		texMain = new Texture2D(0, 0);
		// Packs all images into one atlas with 1 pixel of padding and at most 4096 pixels per
		// side. rectUVs gets the rectangle of each image in path order, so index 24 in a num array
		// means the rectangle of path 24.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);

		// Dropping the source references and forcing a collection leaves only the atlas holding
		// the pixels. setActive(true) then calls Resources.UnloadUnusedAssets.
		for(int i = 0; i < textureImagePaths.Length; i++)
			texBase[i] = null;
		System.GC.Collect();

		rc = new Rect[1];
		num = new int[1];
		// A new int array is zero-filled, so this picks atlas entry 0 for the placeholder.
		rc = CommonFunc.Instance().getGUI3DRectArray(rectUVs,num);
		nullObj = GUI3DTextureBase.Instantiate(0, pos, rc, textureImagePaths[num[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
		nullObj.transform.parent = GUI.transform;
		// From here on, baseMaterial is the placeholder renderer's shared material, not the one
		// created above. OnDestroy and setActive(false) destroy whichever object it refers to at
		// that moment.
		baseMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullObj.SetActive(false);

		nullText = GUI3DTextBase.Instantiate (0, "", pos, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, onMouseOver, null);
		nullText.layer = 2;
		nullText.transform.parent = GUI.transform;
		baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);

		// The handlers are put on the shared onMouse object before the clickable buttons are
		// created. They are cleared again before the badge icons are built and at the end of the
		// method.
		onMouse.onDown = OnDown;
		onMouse.onUp = OnUp;
		onMouse.onExit = OnExit;
		onMouse.onUpAsButton = OnPush;

		// Every button and board starts at z = -3 before it is moved into place.
		pos = new Vector3(0, 0, -3); 

		if (gameData.m_selectFarmType == FarmType.Own) {
			//owner
			rc = new Rect[2];
			num = new int[2]{ 0, 1 };
			rc = CommonFunc.Instance().getGUI3DRectArray (rectUVs, num);
			myHome = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			// スクリーンGUIの上端へ配置
			myHome.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0f, 1f, myHome.transform.position.z));
			// After the centre is put at the screen GUI point (0, 1), moving half a width right
			// and half a height down puts the button's top-left corner on that point. Example: a
			// button 2 wide and 1 high moves by (1, -0.5).
			moveX = myHome.transform.localScale.x / 2;
			moveY = -myHome.transform.localScale.y / 2;
			myHome.transform.Translate (moveX, moveY, 0);
			myHome.transform.parent = this.GUI.transform;
			myHome.layer = 10;

			rc = new Rect[2];
			num = new int[2]{ 4, 5 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			restaurant = GUI3DTextureBase.Instantiate (3, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			restaurant.transform.position = myHome.transform.position;
			// Each following button starts at its left neighbour's centre and moves right by its
			// own full width. That equals the distance between centres only while neighbouring
			// buttons share a width; for example, two buttons 2 wide end up with centres 2 apart
			// and touching edges.
			moveX = restaurant.transform.localScale.x;
			moveY = 0;
			restaurant.transform.Translate (moveX, moveY, 0);
			restaurant.transform.parent = this.GUI.transform;
			restaurant.layer = 10;

			rc = new Rect[2];
			num = new int[2]{ 6, 7 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			shop = GUI3DTextureBase.Instantiate (4, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			shop.transform.position = restaurant.transform.position;
			moveX = shop.transform.localScale.x;
			moveY = 0;
			shop.transform.Translate (moveX, moveY, 0);
			shop.transform.parent = this.GUI.transform;
			shop.layer = 10;

			rc = new Rect[2];
			num = new int[2]{ 8, 9 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			gacha = GUI3DTextureBase.Instantiate (10, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			gacha.transform.position = shop.transform.position;
			moveX = gacha.transform.localScale.x;
			moveY = 0;
			gacha.transform.Translate (moveX, moveY, 0);
			gacha.transform.parent = this.GUI.transform;
			gacha.layer = 10;

			rc = new Rect[2];
			num = new int[2]{ 10, 11 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			quest = GUI3DTextureBase.Instantiate (5, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			quest.transform.position = gacha.transform.position;
			moveX = quest.transform.localScale.x;
			moveY = 0;
			quest.transform.Translate (moveX, moveY, 0);
			quest.transform.parent = this.GUI.transform;
			quest.layer = 10;

			rc = new Rect[2];
			num = new int[2]{ 2, 3 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			mybbs = GUI3DTextureBase.Instantiate (2, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			mybbs.transform.position = quest.transform.position;
			moveX = mybbs.transform.localScale.x;
			moveY = 0;
			mybbs.transform.Translate (moveX, moveY, 0);
			mybbs.transform.parent = this.GUI.transform;
			mybbs.layer = 10;

			rc = new Rect[2];
			num = new int[2]{ 25, 26 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			couple = GUI3DTextureBase.Instantiate (6, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			couple.transform.position = myHome.transform.position;
			// Aligns couple's left edge with myHome's and puts its top edge on myHome's bottom
			// edge. Example: with myHome 2 by 1 and couple 1 by 0.5, the offset is (-0.5, -0.75).
			moveX = couple.transform.localScale.x / 2 - myHome.transform.localScale.x / 2;
			moveY = -couple.transform.localScale.y / 2 - myHome.transform.localScale.y / 2;
			couple.transform.Translate (moveX, moveY, 0);
			couple.transform.parent = this.GUI.transform;
			couple.layer = 10;
			couple.SetActive (false);


			// The badge icons below are built while onMouse holds no handlers, and their colliders
			// are also disabled.
			onMouse.onDown = null;
			onMouse.onUp = null;
			onMouse.onExit = null;
			onMouse.onUpAsButton = null;

			//icon　オブジェクトの登録
			rc = new Rect[3];
			num = new int[3]{ 22, 23,40 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			myHomeIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			myHomeIcon.transform.position = myHome.transform.position;
			// The first move goes to the button's bottom-left corner, and the second moves back by
			// half the icon's size, so the icon's bottom-left corner lies on the button's. Each
			// move also steps 0.0001 toward negative z, 0.0002 in all, so the icon sits just in
			// front of its button.
			myHomeIcon.transform.Translate (-myHome.transform.localScale.x / 2, -myHome.transform.localScale.y / 2, -0.0001f);
			myHomeIcon.transform.Translate (myHomeIcon.transform.localScale.x / 2f, myHomeIcon.transform.localScale.y / 2f, -0.0001f);
			myHomeIcon.transform.parent = this.GUI.transform;
			myHomeIcon.GetComponent<MeshCollider> ().enabled = false;
			myHomeIcon.layer = 10;
			myHomeIcon.SetActive (false);

			rc = new Rect[3];
			num = new int[3]{ 22, 23,40 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			mybbsIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			mybbsIcon.transform.position = mybbs.transform.position;
			mybbsIcon.transform.Translate (-mybbs.transform.localScale.x / 2, -mybbs.transform.localScale.y / 2, -0.0001f);
			mybbsIcon.transform.Translate (mybbsIcon.transform.localScale.x / 2f, mybbsIcon.transform.localScale.y / 2f, -0.0001f);
			mybbsIcon.transform.parent = this.GUI.transform;
			mybbsIcon.GetComponent<MeshCollider> ().enabled = false;
			mybbsIcon.layer = 10;
			mybbsIcon.SetActive (false);

			rc = new Rect[4];
			num = new int[4]{ 22, 23,40,41 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			// Built with four image indices instead of three, because setInfo switches this badge
			// to indices 0, 2 and 3.
			restaurantIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			restaurantIcon.transform.position = restaurant.transform.position;
			restaurantIcon.transform.Translate (-restaurant.transform.localScale.x / 2, -restaurant.transform.localScale.y / 2, -0.0001f);
			restaurantIcon.transform.Translate (restaurantIcon.transform.localScale.x / 2f, restaurantIcon.transform.localScale.y / 2f, -0.0001f);
			restaurantIcon.transform.parent = this.GUI.transform;
			restaurantIcon.GetComponent<MeshCollider> ().enabled = false;
			restaurantIcon.layer = 10;
			restaurantIcon.SetActive (false);

			rc = new Rect[3];
			num = new int[3]{ 22, 23,40 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			shopIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			shopIcon.transform.position = shop.transform.position;
			shopIcon.transform.Translate (-shop.transform.localScale.x / 2, -shop.transform.localScale.y / 2, -0.0001f);
			shopIcon.transform.Translate (shopIcon.transform.localScale.x / 2f, shopIcon.transform.localScale.y / 2f, -0.0001f);
			shopIcon.transform.parent = this.GUI.transform;
			shopIcon.GetComponent<MeshCollider> ().enabled = false;
			shopIcon.layer = 10;
			shopIcon.SetActive (false);

			rc = new Rect[3];
			num = new int[3]{ 22, 23,40 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			gachaIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			gachaIcon.transform.position = gacha.transform.position;
			gachaIcon.transform.Translate (-gacha.transform.localScale.x / 2, -gacha.transform.localScale.y / 2, -0.0001f);
			gachaIcon.transform.Translate (gachaIcon.transform.localScale.x / 2f, gachaIcon.transform.localScale.y / 2f, -0.0001f);
			gachaIcon.transform.parent = this.GUI.transform;
			gachaIcon.GetComponent<MeshCollider> ().enabled = false;
			gachaIcon.layer = 10;
			gachaIcon.SetActive (false);

			rc = new Rect[3];
			num = new int[3]{ 22, 23,40 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			questIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			questIcon.transform.position = quest.transform.position;
			questIcon.transform.Translate (-quest.transform.localScale.x / 2, -quest.transform.localScale.y / 2, -0.0001f);
			questIcon.transform.Translate (questIcon.transform.localScale.x / 2f, questIcon.transform.localScale.y / 2f, -0.0001f);
			questIcon.transform.parent = this.GUI.transform;
			questIcon.GetComponent<MeshCollider> ().enabled = false;
			questIcon.layer = 10;
			questIcon.SetActive (false);

			// The own farm uses myHome's height as the distance the bar is raised before sliding
			// in.
			initPosY = myHome.transform.localScale.y;
		} else if (gameData.m_selectFarmType == FarmType.Couple) {
			// The couple-farm layout has a name board at the top, the couple level board under it,
			// and a row of buttons to the right of the name board.
			rc = new Rect[1];
			num = new int[1]{ 24 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			profileBoard = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			// スクリーンGUIの上端へ配置
			profileBoard.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0f, 1f, profileBoard.transform.position.z));
			moveX = profileBoard.transform.localScale.x / 2;
			moveY = -profileBoard.transform.localScale.y / 2;
			profileBoard.transform.Translate (moveX, moveY, 0);
			profileBoard.transform.parent = this.GUI.transform;
			profileBoard.layer = 10;
			profileBoard.GetComponent<MeshCollider> ().enabled = false;

			str = string.Empty;
			// Starts empty; setInfo writes the farm name into it.
			profileBoardName = GUI3DTextBase.Instantiate (0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 42, Color.black, onMouseOver, this.baseTextMaterial);
			profileBoardName.transform.position = profileBoard.transform.position;
			profileBoardName.transform.Translate (0, 0, -0.0001f);
			profileBoardName.layer = 10;
			profileBoardName.GetComponent<MeshCollider> ().enabled = false;
			profileBoardName.transform.parent = this.GUI.transform;

			//couple
			rc = new Rect[1];
			num = new int[1]{ 39 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			coupleBoard = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			coupleBoard.transform.position = profileBoard.transform.position;
			// Aligns the left edges of the two boards and puts coupleBoard directly under
			// profileBoard.
			moveX = -profileBoard.transform.localScale.x / 2 + coupleBoard.transform.localScale.x / 2;
			moveY = -profileBoard.transform.localScale.y / 2 - coupleBoard.transform.localScale.y / 2;
			coupleBoard.transform.Translate (moveX, moveY, 0);
			coupleBoard.transform.parent = this.GUI.transform;
			coupleBoard.layer = 10;
			coupleBoard.GetComponent<MeshCollider> ().enabled = false;

			str = string.Empty;
			coupleBoardLevel = GUI3DTextBase.Instantiate (0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 42, Color.black, onMouseOver, this.baseTextMaterial);
			coupleBoardLevel.transform.position = coupleBoard.transform.position;
			coupleBoardLevel.transform.Translate (-coupleBoard.transform.localScale.x / 2, -coupleBoard.transform.localScale.y / 2, -0.0001f);
			// Offsets from the board's bottom-left corner as fractions of its size. Example: on a
			// board 2 wide and 1 high, the text centre ends up at (1.3544, 0.5681) from that
			// corner.
			moveX = coupleBoard.transform.localScale.x * 0.6772f;
			moveY = coupleBoard.transform.localScale.y * 0.5681f;
			coupleBoardLevel.transform.Translate (moveX, moveY, 0);
			coupleBoardLevel.layer = 10;
			coupleBoardLevel.GetComponent<MeshCollider> ().enabled = false;
			coupleBoardLevel.transform.parent = this.GUI.transform;

			// A viewer on their own couple farm gets two buttons: myFarm with id 8 and the
			// partner's farm with id 9. Anyone else gets a single friend-farm button with id 13.
			if (gameData.m_selectUserId == appUserData.m_user.id) {
				//myFarm
				rc = new Rect[2];
				num = new int[2]{ 14, 15 };
				rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
				myFarm = GUI3DTextureBase.Instantiate (8, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
				myFarm.transform.position = profileBoard.transform.position;
				// Puts myFarm to the right of the board with their top edges aligned. Example: a
				// board 2 by 1 and a button 1 by 0.5 give an offset of (1.5, 0.25).
				moveX = profileBoard.transform.localScale.x / 2 + myFarm.transform.localScale.x / 2;
				moveY = profileBoard.transform.localScale.y / 2 - myFarm.transform.localScale.y / 2;
				myFarm.transform.Translate (moveX, moveY, 0);
				myFarm.transform.parent = this.GUI.transform;
				myFarm.layer = 10;

				//friendFarm
				rc = new Rect[2];
				// The partner-farm image depends on the user's sex: indices 18 and 19 for a man,
				// 16 and 17 otherwise.
				if(appUserData.m_user.sex == SexEnum.Man)
					num = new int[2]{ 18, 19 };
				else
					num = new int[2]{ 16, 17 };
				rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
				friendFarm = GUI3DTextureBase.Instantiate (9, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
				friendFarm.transform.position = myFarm.transform.position;
				moveX = myFarm.transform.localScale.x / 2 + friendFarm.transform.localScale.x / 2;
				moveY = myFarm.transform.localScale.y / 2 - friendFarm.transform.localScale.y / 2;
				friendFarm.transform.Translate (moveX, moveY, 0);
				friendFarm.transform.parent = this.GUI.transform;
				friendFarm.layer = 10;
			} else {
				//friendFarm
				rc = new Rect[2];
				num = new int[2]{ 31, 32 };
				rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
				friendFarm = GUI3DTextureBase.Instantiate (13, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
				friendFarm.transform.position = profileBoard.transform.position;
				moveX = profileBoard.transform.localScale.x / 2 + friendFarm.transform.localScale.x / 2;
				moveY = profileBoard.transform.localScale.y / 2 - friendFarm.transform.localScale.y / 2;
				friendFarm.transform.Translate (moveX, moveY, 0);
				friendFarm.transform.parent = this.GUI.transform;
				friendFarm.layer = 10;
			}

			//livingroom
			num = new int[2]{ 29,30 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			living = GUI3DTextureBase.Instantiate(14, pos, rc, textureImagePaths[num[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			// living is placed after whichever friendFarm was built in the branch above, so it
			// always follows the rightmost farm button.
			living.transform.position = friendFarm.transform.position;
			moveX = friendFarm.transform.localScale.x / 2 + living.transform.localScale.x / 2;
			moveY = friendFarm.transform.localScale.y / 2 - living.transform.localScale.y / 2;
			living.transform.Translate(moveX, moveY, 0);
			living.transform.parent = this.GUI.transform;
			living.layer = 10;

			//livingicon
			rc = new Rect[1];
			num = new int[1]{ 23 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			livingIcon = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			// icon
			livingIcon.transform.position = living.transform.position;
			// Quarter-size offsets put the icon's centre a quarter of its size inside the button's
			// bottom-left corner, so the icon reaches past that corner. Example: an icon 0.4 wide
			// has its centre 0.1 right of the corner and spans from 0.1 left of it to 0.3 right.
			moveX = -living.transform.localScale.x / 2 + livingIcon.transform.localScale.x / 4;
			moveY = -living.transform.localScale.y / 2 + livingIcon.transform.localScale.y / 4;
			livingIcon.transform.Translate (moveX, moveY, -0.0001f);
			livingIcon.transform.parent = this.GUI.transform;
			livingIcon.GetComponent<MeshCollider> ().enabled = false;
			livingIcon.layer = 10;
			livingIcon.SetActive (false);

			//shop
			rc = new Rect[2];
			num = new int[2]{ 42, 43 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			// Shop and gacha here use images 42 to 45 instead of the own-farm images, but they
			// keep ids 4 and 10, so OnPush handles them the same way.
			shop = GUI3DTextureBase.Instantiate (4, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			shop.transform.position = living.transform.position;
			moveX = living.transform.localScale.x / 2 + shop.transform.localScale.x / 2;
			moveY = living.transform.localScale.y / 2 - shop.transform.localScale.y / 2;
			shop.transform.Translate (moveX, moveY, 0);
			shop.transform.parent = this.GUI.transform;
			shop.layer = 10;

			//gacha
			rc = new Rect[2];
			num = new int[2]{ 44, 45 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			gacha = GUI3DTextureBase.Instantiate (10, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			gacha.transform.position = shop.transform.position;
			moveX = shop.transform.localScale.x / 2 + gacha.transform.localScale.x / 2;
			moveY = shop.transform.localScale.y / 2 - gacha.transform.localScale.y / 2;
			gacha.transform.Translate (moveX, moveY, 0);
			gacha.transform.parent = this.GUI.transform;
			gacha.layer = 10;

			// The couple farm raises the bar by the name board's height.
			initPosY = profileBoard.transform.localScale.y;
		} else {
			// Any farm type other than own or couple lands here: a name board, then profile,
			// friend list and friend BBS buttons to its right.
			rc = new Rect[1];
			num = new int[1]{ 24 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			profileBoard = GUI3DTextureBase.Instantiate (0, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			// スクリーンGUIの上端へ配置
			profileBoard.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0f, 1f, profileBoard.transform.position.z));
			moveX = profileBoard.transform.localScale.x / 2;
			moveY = -profileBoard.transform.localScale.y / 2;
			profileBoard.transform.Translate (moveX, moveY, 0);
			profileBoard.transform.parent = this.GUI.transform;
			profileBoard.layer = 10;
			profileBoard.GetComponent<MeshCollider> ().enabled = false;

			str = string.Empty;
			profileBoardName = GUI3DTextBase.Instantiate (0, str, pos, TextAnchor.MiddleCenter, TextAlignment.Center, 42, Color.black, onMouseOver, this.baseTextMaterial);
			profileBoardName.transform.position = profileBoard.transform.position;
			profileBoardName.transform.Translate (0, 0, -0.0001f);
			profileBoardName.layer = 10;
			profileBoardName.GetComponent<MeshCollider> ().enabled = false;
			profileBoardName.transform.parent = this.GUI.transform;

			//profile
			rc = new Rect[2];
			num = new int[2]{ 33,34 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			profile = GUI3DTextureBase.Instantiate (11, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			profile.transform.position = profileBoard.transform.position;
			moveX = profileBoard.transform.localScale.x / 2 + profile.transform.localScale.x / 2;
			moveY = profileBoard.transform.localScale.y / 2 - profile.transform.localScale.y / 2;
			profile.transform.Translate (moveX, moveY, 0);
			profile.transform.parent = this.GUI.transform;
			profile.layer = 10;

			//friendList
			rc = new Rect[2];
			num = new int[2]{ 35,36 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			friendList = GUI3DTextureBase.Instantiate (3, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			friendList.transform.position = profile.transform.position;
			moveX = profile.transform.localScale.x / 2 + friendList.transform.localScale.x / 2;
			// friendList and friendBBS align their bottom edges with the left neighbour, where the
			// couple layout aligns top edges.
			moveY = -profile.transform.localScale.y / 2 + friendList.transform.localScale.y / 2;
			friendList.transform.Translate (moveX, moveY, 0);
			friendList.transform.parent = this.GUI.transform;
			friendList.layer = 10;

			//friendBBS
			rc = new Rect[2];
			num = new int[2]{ 37,38 };
			rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
			friendBBS = GUI3DTextureBase.Instantiate (15, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
			friendBBS.transform.position = friendList.transform.position;
			moveX = friendList.transform.localScale.x / 2 + friendBBS.transform.localScale.x / 2;
			moveY = -friendList.transform.localScale.y / 2 + friendBBS.transform.localScale.y / 2;
			friendBBS.transform.Translate (moveX, moveY, 0);
			friendBBS.transform.parent = this.GUI.transform;
			friendBBS.layer = 10;

			//couple
			if (parentFarm.userData.partnerUserId == appUserData.m_user.id) {
				rc = new Rect[2];
				num = new int[2]{ 25, 26 };
				rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
				couple = GUI3DTextureBase.Instantiate (6, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
				couple.transform.position = profileBoard.transform.position;
				moveX = couple.transform.localScale.x / 2 - profileBoard.transform.localScale.x / 2;
				moveY = -couple.transform.localScale.y / 2 - profileBoard.transform.localScale.y / 2;
				couple.transform.Translate (moveX, moveY, 0);
				couple.transform.parent = this.GUI.transform;
				couple.layer = 10;
				couple.SetActive (false);
			} else {
				rc = new Rect[2];
				num = new int[2]{ 25, 26 };
				rc = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, num);
				couple = GUI3DTextureBase.Instantiate (12, pos, rc, textureImagePaths [num [0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter,false);
				couple.transform.position = profileBoard.transform.position;
				moveX = couple.transform.localScale.x / 2 - profileBoard.transform.localScale.x / 2;
				moveY = -couple.transform.localScale.y / 2 - profileBoard.transform.localScale.y / 2;
				couple.transform.Translate (moveX, moveY, 0);
				couple.transform.parent = this.GUI.transform;
				couple.layer = 10;
				couple.SetActive (false);
			}

			// Here the bar is raised by the profile button's height, not the name board's.
			initPosY = profile.transform.localScale.y;
		}

		onMouse.onDown = null;
		onMouse.onUp = null;
		onMouse.onExit = null;
		onMouse.onUpAsButton = null;
		// Leaves the object inactive after every build; whoever shows the bar must activate it.
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the loading indicator, restores the button's normal image, clears the farm's level-up
	/// animation and plays the tap sound. It then sets the game data for the button id and loads
	/// sceneName[gui.id]. Cases 1 and 7 change no game data.
	/// </summary>
	public void OnPush(GUI3DTextureBase gui)
	{
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		gui.ChangeTexture(0);
		CommonFunc.Instance().troutLevelUpAnimationClear(parentFarm);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().debugLog("GuiPush");
		switch (gui.id)
		{
		case 0:		//自主ホーム
			gameData.setProfileKind(ProfileKind.None);
			gameData.setHomeKind(HomeKind.None);
			break;
		case 1:	//友達ホーム
			break;
		case 2:	//自主掲示板
			gameData.setSelectUserId(parentFarm.userData.id);
			CommonFunc.Instance().debugLog(parentFarm.userData.id);
			break;
		// friendList in the friend layout also has id 3, so it opens the friend list in the same
		// way.
		case 3:	//食事
			gameData.setFriendKind(FriendKind.FriendList);
			break;
		case 4:	//商店
			gameData.setShopKind(ShopKind.None);
			gameData.setShopTabKind(ShopTabKind.New);
			break;
		case 5:	//依頼
			gameData.setQuestKind(QuestKind.Own);
			break;
		// Selects the viewer's own id, which sends them to their own couple farm.
		case 6: //couple
			gameData.setSelectUserId(appUserData.m_user.id);
			gameData.setSelectFarmType(FarmType.Couple);
			break;
		case 7:	//自分の農園
			break;
		case 8: //myFarm
			gameData.setSelectFarmType(FarmType.Own);
			gameData.setSelectUserId(appUserData.m_user.id);
			gameData.setCoupleTrans(false);
			break;
		case 9:	//partnerFarm
			// Visiting the partner's farm marks a couple transition and selects the partner's id
			// from the current farm's data.
			gameData.setCoupleTrans(true);
			gameData.setSelectFarmType(FarmType.Friend);
			gameData.setProfileKind(ProfileKind.None);
			gameData.setSelectUserId(parentFarm.userData.partnerUserId);
			break;
		case 10: //自主ガチャ
			gameData.setGachaKind(-1);
			break;
		case 11: //profile
			gameData.setHomeKind(HomeKind.Profile);
			gameData.setProfileKind(ProfileKind.None);
			break;
		case 12: //couple
			gameData.setSelectFarmType(FarmType.Couple);
			break;
		case 13: //friendFarm
			gameData.setSelectFarmType(FarmType.Friend);
			break;
		case 14: //living
			// The living room opens with LivingKind.None on the viewer's own farm and in chat mode
			// otherwise.
			if (gameData.m_selectUserId == appUserData.m_user.id) {
				gameData.setLivingKind (LivingKind.None);
			} else {
				gameData.setLivingKind (LivingKind.Chat);
			}
			break;
		case 15:
			// Stores this farm owner's id as the selected user before switching to the BBS scene.
			gameData.setSelectUserId(parentFarm.userData.id);
			break;
		}
		CommonFunc.Instance().changeScene(sceneName[gui.id], true, true);
	}

	/// <summary>
	/// Runs the slide each frame while isAnime is true. State 2 does nothing, so the bar stays
	/// where it arrived until Rise, Hide or another change of state.
	/// </summary>
	void Update()
	{
		if (isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();

			switch (dirAnime)
			{
			case 1:
				// Moves by the negative step. Once y drops below 0, the bar snaps to the origin so
				// any overshoot is never drawn, then it switches to state 2 and stores a positive
				// step for a later upward move.
				this.gameObject.transform.Translate(0, moveY, 0);
				if (this.gameObject.transform.position.y < 0)
				{
					this.gameObject.transform.position = new Vector3 (0, 0, 0);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					elapsedTime = closeTime;
					dirAnime = 2;
				}
				break;
			case -1:
				this.gameObject.transform.Translate(0, moveY, 0);
				// Once y reaches initPosY, the bar is torn down, Update stops, the object goes
				// back to the origin and touches on the parent farm are enabled again.
				if (this.gameObject.transform.position.y >= initPosY)
				{
					setActive(false);
					moveY = -consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3 (0, 0, 0);
					parentFarm.SetTouchEnable(true);
				}
				break;
			case 2:

				break;
			}
		}
	}

	/// <summary>
	/// Raises the bar, or adjusts a slide already in progress, and refreshes its contents.
	/// </summary>
	public void Rise()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		string str = string.Empty;

		if (isAnime) {
			switch (dirAnime) {
			case 1:		//更新
				break;
			case 2:		//ボタンすり抜け防止
				elapsedTime = closeTime;
				break;
			case -1:	//歯抜けの場合の処理
				this.gameObject.SetActive (true);
				dirAnime = 1;
				moveY = -consMoveY * gameData.m_screenGUIRect.height;
				break;
			}
		}else{
			// Destroying and then rebuilding gives a fresh atlas and button tree each time the bar
			// is raised from rest. SetInitPosition has to come after the rebuild, and the explicit
			// activation is needed because InitView leaves the object inactive.
			setActive(false);
			setActive(true);
			SetInitPosition ();
			this.gameObject.SetActive (true);
			dirAnime = 1;
			moveY = -consMoveY * gameData.m_screenGUIRect.height;
			isAnime = true;
		}
		// Runs on every call, including during a slide, so badges and labels show the latest data.
		setInfo ();
	}

	/// <summary>
	/// Updates contents only; it creates nothing. Each branch uses objects built only by the
	/// matching InitView branch, and a farm type other than own, friend or couple changes nothing
	/// here.
	/// </summary>
	public void setInfo(){
		AppUserData appUserData=AppFunc.Instance().getUserData();
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		string str = string.Empty;

		if (gameData.m_selectFarmType == FarmType.Own) {
			UserStatus user = appUserData.m_user;

			//アイコン追加
			myHomeIcon.SetActive(false);
			// The home badge shows only while the user has at least one present waiting.
			if (appUserData.m_user.presentNum > 0) {
				myHomeIcon.SetActive(true);
			}
			restaurantIcon.SetActive(false);
			CommonFunc.Instance().debugLog(parentFarm.friendProposalNum);
			CommonFunc.Instance().debugLog(parentFarm.friendWeddingIdx);
			// Badge priority: a divorce date that is set shows image 2. Otherwise, received
			// proposals or friend requests show image 0. Otherwise, a wedding index other than -1
			// or any proposal count on the farm shows image 3. The tutorial check afterwards can
			// switch to image 0 over any of these.
			if (appUserData.m_user.divorceDttm != string.Empty && appUserData.m_user.divorceDttm != null) {
				restaurantIcon.SetActive (true);
				restaurantIcon.GetComponent<GUI3DTextureBase> ().ChangeTexture (2);
			} else if (appUserData.m_user.propReceiveNum > 0 || appUserData.m_user.friendRecvNum > 0) { 
				restaurantIcon.SetActive (true);
				restaurantIcon.GetComponent<GUI3DTextureBase> ().ChangeTexture (0);
			} else if (parentFarm.friendWeddingIdx != -1 || parentFarm.friendProposalNum > 0) {
				restaurantIcon.SetActive (true);
				restaurantIcon.GetComponent<GUI3DTextureBase> ().ChangeTexture (3);
			}

			foreach (var a in gameData.m_tutoKinds) {
				if (a == TutorialKind.Tuto_Friend_Entry || a == TutorialKind.Tuto_BBS_Comment || a == TutorialKind.Tuto_Present || a == TutorialKind.Tuto_Propose) {
					restaurantIcon.SetActive (true);
					restaurantIcon.GetComponent<GUI3DTextureBase> ().ChangeTexture (0);
					break;
				}
			}

			shopIcon.SetActive(false);
			// The badge shows while the parsed new-product time lies after the local current time.
			// Example: a product time an hour ahead shows it; one an hour ago leaves it hidden.
			if (parentFarm.shopNewProduct != null)
			{
				int[] num = new int[6];
				System.DateTime dt = CommonFunc.Instance().setDateTime(parentFarm.shopNewProduct);
				System.DateTime now = System.DateTime.Now;
				if (dt > now)
				{
					shopIcon.SetActive(true);
				}
			}

			questIcon.SetActive(false);

			if (parentFarm.tutorialFlag) {
				questIcon.SetActive (true);
			}
			// A coupleIdx of -1 means the user has no couple, which keeps the couple button
			// hidden.
			if (user.coupleIdx != -1) {
				couple.SetActive (true);
			} else {
				couple.SetActive (false);
			}
		} else if (gameData.m_selectFarmType == FarmType.Friend) {
			//セットしたいネーム
			str = "農園";
			// Example: a first owner named Taro gives "Taroの農園"; an empty owner list leaves just
			// "農園".
			if (parentFarm.farmOwnerList.Count > 0){
				str = parentFarm.farmOwnerList[0].name + "の農園";
			}
			profileBoardName.GetComponent<GUI3DTextBase>().ChangeText(str);

			couple.SetActive (false);
			// The button shows whenever the farm owner has a partner, that is, partnerUserId is
			// not -1; the first test covers the viewer being that partner.
			if (appUserData.m_user.id == parentFarm.userData.partnerUserId) {
				couple.SetActive (true);
			} else if(parentFarm.userData.partnerUserId != -1){
				couple.SetActive (true);
			}
		} else if (gameData.m_selectFarmType == FarmType.Couple) {
			str = "農園";
			// With two owners, the viewer's name comes first on the viewer's own couple farm. On
			// another couple's farm, the first listed owner comes first if a woman, otherwise the
			// second. Either way the text ends in "の農園", for example "AとのBの農園" without the joining
			// line break.
			if (parentFarm.farmOwnerList.Count > 0){
				if(parentFarm.farmOwnerList.Count > 1){
					if (gameData.m_selectUserId == appUserData.m_user.id){
						if (appUserData.m_user.id == parentFarm.farmOwnerList[0].userId){
							str = parentFarm.farmOwnerList[0].name + "と\n";
							str += parentFarm.farmOwnerList[1].name;
						}else{
							str = parentFarm.farmOwnerList[1].name + "と\n";
							str += parentFarm.farmOwnerList[0].name;
						}
					}else if (parentFarm.farmOwnerList[0].sex == SexEnum.Woman){
						str = parentFarm.farmOwnerList[0].name + "と\n";
						str += parentFarm.farmOwnerList[1].name;
					}else{
						str = parentFarm.farmOwnerList[1].name + "と\n";
						str += parentFarm.farmOwnerList[0].name;
					}
				}else {
					str = parentFarm.farmOwnerList[0].name;
				}
				str += "の農園";
			}
			profileBoardName.GetComponent<GUI3DTextBase>().ChangeText(str);

			// Reads the level from parentFarm.farmOwnerCouple, which must be set before a couple
			// farm's bar is raised.
			str = parentFarm.farmOwnerCouple.level.ToString();
			coupleBoardLevel.GetComponent<GUI3DTextBase>().ChangeText(str);
			livingIcon.SetActive (false);
			if (appUserData.m_farmCouple.newChat) {
				livingIcon.SetActive(true);
			}

			// Living, shop and gacha show only when the selected user is the viewer, that is, on
			// the viewer's own couple farm.
			living.SetActive (false);
			shop.SetActive (false);
			gacha.SetActive (false);
			if (gameData.m_selectUserId == appUserData.m_user.id) {
				living.SetActive (true);
				shop.SetActive (true);
				gacha.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Stops the slide and hides the bar at the origin without destroying the GUI tree. With
	/// isAnime cleared, the next Rise rebuilds everything from scratch.
	/// </summary>
	public void Hide()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		moveY = consMoveY * gameData.m_screenGUIRect.height;
		isAnime = false;
		this.gameObject.SetActive(false);
		this.gameObject.transform.position = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Shows the pressed image and disables touches on the parent farm until OnUp or the end of an
	/// upward slide enables them again.
	/// </summary>
	public void OnDown(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(1);
		parentFarm.SetTouchEnable(false);
	}

	public void OnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		parentFarm.SetTouchEnable(true);
	}

	/// <summary>
	/// Restores the normal image only; touches on the farm stay as OnDown left them.
	/// </summary>
	public void OnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Moves up by initPosY from wherever the object is. Update, Hide and the upward case all leave
	/// it at the origin beforehand.
	/// </summary>
	private void SetInitPosition()
	{
		this.gameObject.transform.Translate (0f, initPosY, 0f);
	}
}
