/*
 * Shows a sliding popup for one user picked from a friend screen, with a button panel built from
 * textures packed into a single atlas, and sends each tap to a scene change or to a sibling dialog
 * owned by the parent FriendBase. Instantiate creates the component and runs Init, which sizes the
 * popup from the screen and leaves it inactive. The caller then sets the state and the user data,
 * calls setActive(true) so InitView builds every part, and calls Rise to start the upward slide.
 * Button handlers call Hide, and Update moves the popup by moveY each frame. When the downward
 * slide ends, Update calls setActive(false), which destroys the whole view, so each later showing
 * builds it again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FriendListPopup : MonoBehaviour
{

	/// <summary>
	/// Chooses which action buttons InitView builds. Friend builds farm help, present and propose
	/// buttons when the selected user is not the player. Each of the other three states builds one
	/// button in the farmHelpBtn slot.
	/// </summary>
	public enum State
	{
		Friend,
		Search,
		FriendApply,
		FriendRequest
	}

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Both sizes start as fractions of the screen. Init multiplies them in place by the screen
	/// rect, so after Init they hold absolute sizes, used for every offset in this class.
	/// </summary>
	public float popBGWidth = 0.50176f;
	public float popBGHeight = 0.87291f;

	/// <summary>
	/// Per-frame slide step. Init sets it to 100. Rise uses it as is, and Hide scales it.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// Filled by InitView. Each index matches the same index in rectUVs, because PackTextures
	/// returns its rects in input order.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// Atlas UV rect for each entry of textureImagePaths, looked up through getGUI3DRectArray with
	/// an idx array.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial; //!< マテリアル
	public Material baseTextMaterial;

	public FriendBase parentBase { get; private set; }

	public GameObject GUI { get; private set; }

	public GameObject endBtn { get; private set; }

	public GameObject profileBtn { get; private set; }

	public GameObject bbsBtn { get; private set; }

	public GameObject farmHelpBtn { get; private set; }

	public GameObject proposeBtn { get; private set; }

	public GameObject presentBtn { get; private set; }

	public GameObject bbsNewIcon { get; private set; }

	public GameObject bbsReplyIcon { get; private set; }

	public GameObject tutor { get; private set; }

	public GameObject serifBG { get; private set; }

	public GameObject title { get; private set; }

	/// <summary>
	/// Set by SetObject. SetSubObject and SetAvatar use its position and localScale as the frame
	/// for their own placement, so SetObject must run first.
	/// </summary>
	public GameObject copyBG;
	public GameObject copyName;
	public GameObject copyLevel;
	public GameObject copyType;
	public GameObject copyFaceBG;
	public GameObject copyFace;
	public GameObject copyMarriage;

	/// <summary>
	/// Collects the objects placed by SetSubObject and SetAvatar. Init creates the list, so neither
	/// method works before Init.
	/// </summary>
	public List<GameObject> copylist { get; private set; }

	public bool isAnime { get; private set; }

	/// <summary>
	/// 1 while rising, -1 while sliding out. Update switches on it.
	/// </summary>
	public int dirAnime { get; private set; }

	/// <summary>
	/// Distance moved along y each frame while isAnime is true. It is positive for Rise and
	/// negative for Hide.
	/// </summary>
	public float moveY { get; private set; }

	/// <summary>
	/// Off-screen y where the popup starts its rise and where the downward slide ends. Set at the
	/// end of InitView.
	/// </summary>
	public float initPosY { get; private set; }

	public FriendUser friendUserData;

	public State state;

	/// <summary>
	/// The z given to SetObject. SetSubObject and SetAvatar subtract their own z from it to get a
	/// depth offset.
	/// </summary>
	public float saveBGZ;

	public UserStatus userStatus;

	public GameObject CurtainDefault3D { get; set; }

	/// <summary>
	/// Passed to shortMenuActive when the view is torn down. Handlers that open another dialog set
	/// it false so the short menu stays hidden under that dialog.
	/// </summary>
	public bool showShortMenu { get; private set; }

	/// <summary>
	/// Set by OnPresent. When the slide-out ends, Update opens the present screen instead of
	/// clearing the loading indicator.
	/// </summary>
	public bool present;

	public GameObject avatar;

	public bool initCreateFlag = true;

	/// <summary>
	/// Copies obj under GUI at local (0, 0, -5), moves it to the popup's lower-left corner, then
	/// moves it by x and y as fractions of the popup size. For example, x = 0.5 and y = 0.5 lands
	/// on the popup centre. The z argument is only stored, for later sub-objects.
	/// </summary>
	public void SetObject(GameObject obj, float x, float y, float z)
	{
		copyBG = UnityEngine.Object.Instantiate(obj) as GameObject;
		copyBG.transform.parent = GUI.transform;
		Vector3 vec = new Vector3(0f, 0f, -5f);
		copyBG.transform.position = vec;
		copyBG.transform.localPosition = vec;
		copyBG.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		float moveX = popBGWidth * x;
		float moveY = popBGHeight * y;
		copyBG.transform.Translate(new Vector3(moveX, moveY, 0f));
		saveBGZ = z;
		copyBG.layer = 12;
	}

	/// <summary>
	/// Places a copy of obj relative to copyBG, treating copyBG's localScale as its size. x and y
	/// are fractions of that size. For z the copy moves by -(saveBGZ - z): with saveBGZ = -5 and z
	/// = -6, z2 is 1 and the copy moves -1 along z.
	/// </summary>
	public void SetSubObject(GameObject obj, float x, float y, float z)
	{
		float z2 = 0;
		z2 = saveBGZ - z;
		GameObject copyObj = UnityEngine.Object.Instantiate(obj) as GameObject;
		copyObj.transform.parent = GUI.transform;
		copyObj.transform.position = copyBG.transform.position;
		copyObj.transform.Translate(new Vector3(-copyBG.transform.localScale.x / 2, -copyBG.transform.localScale.y / 2, 0f));
		float moveX = copyBG.transform.localScale.x * x;
		float moveY = copyBG.transform.localScale.y * y;
		copyObj.transform.Translate(new Vector3(moveX, moveY, -z2));
		copyObj.layer = 12;
		copylist.Add(copyObj);
	}

	///	<summary>
	///	フレンドの顔を表示
	///	</summary>
	///    <param name="wearAvatar">フレンドの装着アバター情報</param>
	///    <param name="z">BGのメッシュのz値</param>
	public void SetAvatar(UserWearAvatar wearAvatar, float z)
	{
		// Reuses the single avatar object made in InitView, so InitView and SetObject must both
		// have run. The texture is requested by userStatus.id and the avatar hash at size S.
		// Position follows the same fractional scheme as SetSubObject, using parentBase.vecFace.
		avatar.SetActive(true);
		avatar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(userStatus.id, wearAvatar.hash, TextureSizeKind.S);

		float z2 = 0;

		z2 = saveBGZ - z;
		avatar.transform.parent = GUI.transform;
		avatar.transform.position = copyBG.transform.position;
		avatar.transform.Translate(new Vector3(-copyBG.transform.localScale.x / 2, -copyBG.transform.localScale.y / 2, 0f));
		float moveX = copyBG.transform.localScale.x * parentBase.vecFace.x;
		float moveY = copyBG.transform.localScale.y * parentBase.vecFace.y;
		avatar.transform.Translate(new Vector3(moveX, moveY, -z2));
		avatar.layer = 12;
		copylist.Add(avatar);
	}

	/// <summary>
	/// The popup is made in code and parented to the FriendBase. Init leaves it inactive, so
	/// nothing shows until setActive(true) and Rise.
	/// </summary>
	public static FriendListPopup Instantiate(FriendBase parent)
	{
		GameObject obj = new GameObject("FriendListPopup");
		obj.transform.parent = parent.transform;
		obj.AddComponent<FriendListPopup>();
		obj.GetComponent<FriendListPopup>().Init(parent);
		return obj.GetComponent<FriendListPopup>();
	}

	public void Init(FriendBase parent)
	{
		parentBase = parent;

		consMoveY = 100f;
		// Turns the fractions into absolute sizes. For example, with a screen width of 640,
		// 0.50176 becomes 321.1264. Every later call to Init multiplies the value again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();
		copylist = new List<GameObject>();

		state = State.Friend;

		AppGameData game = AppFunc.Instance().getGameData();

		showShortMenu = true;
		present = false;

		// Stays hidden until setActive(true), which is also when the view gets built.
		this.gameObject.SetActive(false);

	}

	/// <summary>
	/// Releases the atlas and materials, then hands the remaining teardown and the short-menu
	/// restore to setActive(false).
	/// </summary>
	public void OnDestroy()
	{
		// 各アセットデータの削除
		UnityEngine.Object.Destroy(this.texMain);
		UnityEngine.Object.Destroy(this.baseMaterial);
		UnityEngine.Object.Destroy(this.baseTextMaterial);
        UnityEngine.Object.Destroy(this.avatar);
		setActive(false);
	}

	/// <summary>
	/// true builds the whole view from scratch through InitView. false destroys what the previous
	/// build created: the atlas, both materials, the window, the GUI tree, the curtain and the
	/// avatar. It then restores the short menu according to showShortMenu.
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);

		if (!isActive) {
			UnityEngine.Object.Destroy(this.texMain);
			UnityEngine.Object.Destroy(this.baseMaterial);
			UnityEngine.Object.Destroy(this.baseTextMaterial);
			UnityEngine.Object.Destroy(this.parentPopBG);
			UnityEngine.Object.Destroy(this.matPopBG);
			UnityEngine.Object.Destroy(this.GUI);
			UnityEngine.Object.Destroy(this.CurtainDefault3D);
            UnityEngine.Object.Destroy(this.avatar);
			parentBase.shortMenu.shortMenuActive(showShortMenu, false);
		} else {
			InitView();
			// InitView drops its references to the source textures once they are packed, so this
			// can unload them.
			Resources.UnloadUnusedAssets();
			
			// ローディングマスク
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			// The short menu is hidden while the popup is up. showShortMenu is reset so the menu
			// comes back on close, unless a handler clears the flag.
			parentBase.shortMenu.shortMenuActive(false, false);
			showShortMenu = true;

		}
	}

	/// <summary>
	/// Only stores the state. It takes effect at the next InitView, so call it before
	/// setActive(true).
	/// </summary>
	public void SetState(State state)
	{
		this.state = state;
	}


	/// <summary>
	/// GUI and parentPopBG are created first because every part below is parented to one of them.
	/// State, friendUserData and the selected user id must already be set, since they decide which
	/// buttons exist.
	/// </summary>
	public void InitView()
	{

		AppGameData game = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> dgt = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dgtBG = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Vector3 vec = new Vector3(0f, 0f, 0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		//クラス初期値
		textureImagePaths = new string[]{
			"Image/null",											//0 nullpopBG
			"Image/black_alpha",									//1 CurtainDefault3D
			"Image/GUI/Button/button_193_0",						//2 btn03
			"Image/GUI/Button/button_193_1",						//3 btn03
			"Image/GUI/Icon/icon_012_0",							//4 endBtn
			"Image/GUI/Icon/icon_012_1",							//5 endBtn
			"Image/GUI/Icon/icon_012_2",							//6 endBtn
			"Image/GUI/Icon/icon_012_3",							//7 endBtn
			"Image/GUI/Icon/icon_012_4",							//8 endBtn
			"Image/GUI/Parts/parts_086",							//9 plate
			"Image/GUI/Parts/parts_108",							//10 mobBG
			"Image/GUI/Parts/parts_109",							//11 mobFaceBG
			"Image/GUI/Button/button_271_0",						//12 プロフィール
			"Image/GUI/Button/button_271_1",						//13 プロフィール
			"Image/GUI/Button/button_268_0",						//14 掲示板
			"Image/GUI/Button/button_268_1",						//15 掲示板
			"Image/GUI/Button/button_267_0",						//16 畑ヘルプ
			"Image/GUI/Button/button_267_1",						//17 畑ヘルプ
			"Image/GUI/Button/button_269_0",						//18 結婚
			"Image/GUI/Button/button_269_1",						//19 結婚
			"Image/GUI/Button/button_270_0",						//20 プレゼント
			"Image/GUI/Button/button_270_1",						//21 プレゼント
			"Image/GUI/Button/button_312_0",						//22 申請
			"Image/GUI/Button/button_312_1",						//23 申請
			"Image/GUI/Button/button_292_0",						//24 友達申請確認
			"Image/GUI/Button/button_292_1",						//25 友達申請確認
			"Image/GUI/Button/button_291_0",						//26 友達申請取消
			"Image/GUI/Button/button_291_1",						//27 友達申請取消
			"Image/GUI/Icon/icon_015",								//28 掲示板新着アイコン
			"Image/GUI/Icon/icon_014",								//29 掲示板返信アイコン
			"Image/GUI/Button/button_293_0",						//30 プロポーズ申請
			"Image/GUI/Button/button_293_1",						//31 プロポーズ申請
			"Image/GUI/Button/button_294_0",						//32 プロポーズ申請キャンセル
			"Image/GUI/Button/button_294_1",						//33 プロポーズ申請キャンセル
			"Image/GUI/Button/button_299_0",						//34 離婚申請
			"Image/GUI/Button/button_299_1",						//35 離婚申請
			"Image/GUI/Button/button_300_0",						//36 離婚申請拒否
			"Image/GUI/Button/button_300_1",						//37 離婚申請拒否
			"Image/GUI/Button/button_301_0",						//38 離婚申請取消
			"Image/GUI/Button/button_301_1",						//39 離婚申請取消
			"Image/GUI/Button/button_269_2",						//40 結婚ボタン(off)
			"Image/GUI/Parts/parts_017",							//41 アバター
		};


		// The idx arrays below are positions in textureImagePaths. A single index picks both a
		// path and its atlas rect, so inserting a path shifts every later index.
		texBase = new Texture2D[this.textureImagePaths.Length];

		for (int i = 0; i < this.textureImagePaths.Length; i++) {
			this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
		}

		this.texMain = new Texture2D(0, 0);
		// Packs every loaded texture into texMain with 1-pixel padding and a 4096 maximum size.
		// The false argument keeps the atlas readable.
		this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);
		this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = this.texMain;
		this.baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0F);

		// Clears the only references this class holds to the source textures. The GC call here and
		// UnloadUnusedAssets in setActive(true) can then release them.
		for (int i = 0; i < this.textureImagePaths.Length; i++) {
			this.texBase[i] = null;
		}
		GC.Collect();


		AppTextureData texData = AppFunc.Instance().getTextureData();

		// BG
		matPopBG = CommonFunc.Instance().createMaterial(1.0f);

		// Builds the window at popBGWidth by popBGHeight from the window_008 entries of the shared
		// texture data, adding its planes to popBGs under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"],
		                popBGWidth, popBGHeight, 12, 1f, popBGs, texData.popRcUvs["window_008"], parentPopBG, game.m_ScaleGUI, matPopBG,
		                FilterMode.Bilinear, false, dgtBG);

		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));


		Rect[] rect;
		int[] idx;

		// nullbutton
		rect = new Rect[1];
		// A new int[1] holds {0}, so this picks path 0 and its rect.
		idx = new int[1];
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, -5.0f), rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);

		nullpopBG.transform.parent = GUI.transform;
		// From here on, parts use the material actually on nullpopBG's renderer, not the one built
		// above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rect = new Rect[1];
		idx = new int[] {
			1
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0.0f), rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
		// Sits at the window's z plus a small bias, so the curtain and the window never share a
		// depth.
		CurtainDefault3D.transform.Translate(0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		// Stretched to the size getScreenCurtain gives, so it covers the screen behind the window.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.layer = 12;

		// Start position for every button below: centred, and 0.0001 in front of the window in z.
		vec = new Vector3(0f, 0f, parentPopBG.transform.position.z - 0.0001f);
		rect = new Rect[1];
		idx = new int[1];
		idx = new int[] {
			10
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);
		// The pressed, released and exit handlers stay set for the ordinary buttons. Before each
		// button is created, onUpAsButton is set to that button's tap handler.
		dgtBG.onDown = this.OnBtnDown;
		dgtBG.onUp = this.OnBtnUp;
		dgtBG.onExit = this.OnBtnExit;
		dgtBG.onUpAsButton = this.OnNo;




		rect = new Rect[2];
		idx = new int[] {
			2,
			3
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

		// Close button. A tap runs OnNo. Its offsets work out to x = -W/2 + 0.5W = 0 and y = -H/2
		// + 0.12H = -0.38H from vec, so it sits centred near the bottom of the window.
		endBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
		endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		float moveX = popBGWidth * 0.5f;
		float moveY = popBGHeight * 0.12f;
		endBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
		// Each button is translated before it is parented. Setting transform.parent keeps the
		// world position already reached.
		endBtn.transform.parent = GUI.transform;
		endBtn.layer = 12;


		// プロフィールボタン
		dgtBG.onUpAsButton = this.OnProfile;

		rect = new Rect[2];
		idx = new int[] {
			12,
			13
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

		profileBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
		profileBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		moveX = popBGWidth * 0.232f;
		moveY = popBGHeight * 0.623f;
		// The extra -0.0001 in z moves the profile button slightly in front of the other buttons.
		profileBtn.transform.Translate(new Vector3(moveX, moveY, -0.0001f));
		profileBtn.transform.parent = GUI.transform;
		profileBtn.layer = 12;


		//掲示板ボタン
		dgtBG.onUpAsButton = this.OnBBS;

		rect = new Rect[2];
		idx = new int[] {
			14,
			15
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

		bbsBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
		bbsBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
		moveX = popBGWidth * 0.72f;
		moveY = popBGHeight * 0.46f;
		bbsBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
		bbsBtn.transform.parent = GUI.transform;
		bbsBtn.layer = 12;


		// Both BBS icons are built only when friend data is present. Their colliders are disabled
		// so they take no input.
		if (friendUserData != null) {
			//掲示板新着アイコン
			{
				rect = new Rect[2];
				idx = new int[] { 28 };
				rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

				bbsNewIcon = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
				bbsNewIcon.transform.position = bbsBtn.transform.position;
				// Starts at the BBS button's position and drops by 0.6 of the icon's own height.
				bbsNewIcon.transform.Translate(new Vector3(0, -bbsNewIcon.transform.localScale.y * 0.6f, -0.0001f));
				bbsNewIcon.transform.parent = GUI.transform;
				bbsNewIcon.layer = 12;
				bbsNewIcon.GetComponent<MeshCollider>().enabled = false;
			}

			//掲示板返信アイコン
			{
				rect = new Rect[2];
				idx = new int[] { 29 };
				rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

				bbsReplyIcon = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
				bbsReplyIcon.transform.position = bbsNewIcon.transform.position;
				bbsReplyIcon.transform.Translate(new Vector3(bbsReplyIcon.transform.position.x * 0.5f, 0, 0));
				bbsReplyIcon.transform.parent = GUI.transform;
				bbsReplyIcon.layer = 12;
				bbsReplyIcon.GetComponent<MeshCollider>().enabled = false;
			}

			// どっちをONにするか
			if (friendUserData.new_topic != 1) {
				bbsNewIcon.SetActive(false);
			}
			if (friendUserData.new_reply != 1) {
				bbsReplyIcon.SetActive(false);
			}
		}

		// This branch reads friendUserData, so SetFriendUserData must have run. When state is
		// Friend and the selected user is the player, no branch here runs, and only the close,
		// profile and BBS buttons appear.
		if (state == State.Friend && game.m_selectUserId != user.m_user.id) {
			//畑ヘルプボタン
			dgtBG.onUpAsButton = this.OnFarmHelp;

			rect = new Rect[2];
			idx = new int[] {
				16,
				17
			};
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

			farmHelpBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
			moveX = popBGWidth * 0.28f;
			moveY = popBGHeight * 0.46f;
			farmHelpBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
			farmHelpBtn.transform.parent = GUI.transform;
			farmHelpBtn.layer = 12;


			//プレゼントボタン
			dgtBG.onUpAsButton = this.OnPresent;

			rect = new Rect[2];
			idx = new int[] {
				20,
				21
			};
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

			presentBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
			presentBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
			moveX = popBGWidth * 0.72f;
			moveY = popBGHeight * 0.28f;
			presentBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
			presentBtn.transform.parent = GUI.transform;
			presentBtn.layer = 12;


			//プロポーズボタン
			idx = new int[] {
				18,
				19
			};

			// Unmarried player. The button is greyed (path 40, no handlers) if the two users are
			// the same sex, the friendship is below the need, or the friend is already coupled.
			// Otherwise a proposal the player sent gives a cancel button, and one the player
			// received gives an answer button. If the marriage level is too low it is greyed.
			// Anything left gets the plain propose button at paths 18 and 19.
			if (user.m_user.coupleIdx == -1) {    //既婚済でない
				int FSNeed = AppDefine.PROPOSE_FRIENDSHIP_NEED;    //親密度必要数
				// The event data may replace the default friendship requirement. The AppDefine
				// constant is passed in as the fallback.
				FSNeed = game.getEventInfoParam0(EventKind.ProposeFS, FSNeed);
				CommonFunc.Instance().debugLog(FSNeed);

				if ((int)user.m_user.sex == friendUserData.sex || friendUserData.friendship < FSNeed || friendUserData.couple_idx != -1) {
					// The greyed button has a single rect, so its handlers are cleared and the
					// texture swaps in OnBtnDown and OnBtnUp never run on it.
					dgtBG.onUpAsButton = null;
					dgtBG.onDown = null;
					dgtBG.onUp = null;
					dgtBG.onExit = null;
					idx = new int[] {
						40
					};
				} else if (friendUserData.send_proposal_status == 1) {  //プロポーズ申請中
					dgtBG.onUpAsButton = this.OnProposeConfirm;

					idx = new int[] {
						32,
						33
					};
				} else if (friendUserData.recv_proposal_status == 1) {  //プロポーズ承認依頼
					dgtBG.onUpAsButton = this.OnProposeRequest;

					idx = new int[] {
						30,
						31
					};
				} else if (user.m_user.marriyLevel < AppDefine.PROPOSE_MARRIAGE_LEVEL_NEED) {  //必要なレベルに届いていない場合
					dgtBG.onUpAsButton = null;
					dgtBG.onDown = null;
					dgtBG.onUp = null;
					dgtBG.onExit = null;
					idx = new int[] {
						40
					};
				} else {
					dgtBG.onUpAsButton = this.OnPropose;
				}

			} else if (((int)user.m_user.sex != friendUserData.sex) && (friendUserData.couple_idx == user.m_user.coupleIdx)) {
				dgtBG.onUpAsButton = this.OnDivorce;

				//離婚関連
				if (!(user.m_user.divorceDttm == string.Empty) && (user.m_user.divorceDttm != null)) {
					if (user.m_user.divorceUserId == user.m_user.id) {
						//離婚取り消し
						idx = new int[] {
							38,
							39
						};
					} else {
						//離婚拒否
						idx = new int[] {
							36,
							37
						};
					}
				} else {
					//離婚申請
					idx = new int[] {
						34,
						35
					};
				}
			} else {
				// The player is married to someone else, so the button is greyed and inert.
				dgtBG.onUpAsButton = null;
				dgtBG.onDown = null;
				dgtBG.onUp = null;
				dgtBG.onExit = null;
				idx = new int[] {
					40
				};
			}

			rect = new Rect[2];
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

			proposeBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
			proposeBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
			moveX = popBGWidth * 0.28f;
			moveY = popBGHeight * 0.28f;
			proposeBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
			proposeBtn.transform.parent = GUI.transform;
			proposeBtn.layer = 12;
		} else if (state == State.Search) {
			//加入申請連絡ボタン
			dgtBG.onUpAsButton = this.OnApply;

			// The three non-friend states reuse the farmHelpBtn field and its slot at fractions
			// (0.28, 0.46) for their single action button.
			rect = new Rect[2];
			idx = new int[] {
				22,
				23
			};
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

			farmHelpBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
			moveX = popBGWidth * 0.28f;
			moveY = popBGHeight * 0.46f;
			farmHelpBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
			farmHelpBtn.transform.parent = GUI.transform;
			farmHelpBtn.layer = 12;
		} else if (state == State.FriendApply) {
			//加入申請決定ボタン
			dgtBG.onUpAsButton = this.OnApplyConfirm;

			rect = new Rect[2];
			idx = new int[] {
				24,
				25
			};
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

			farmHelpBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
			moveX = popBGWidth * 0.28f;
			moveY = popBGHeight * 0.46f;
			farmHelpBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
			farmHelpBtn.transform.parent = GUI.transform;
			farmHelpBtn.layer = 12;
		} else if (state == State.FriendRequest) {
			//加入申請取り消しボタン
			dgtBG.onUpAsButton = this.OnApplyRequest;

			rect = new Rect[2];
			idx = new int[] {
				26,
				27
			};
			rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

			farmHelpBtn = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
			farmHelpBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0f));
			moveX = popBGWidth * 0.28f;
			moveY = popBGHeight * 0.46f;
			farmHelpBtn.transform.Translate(new Vector3(moveX, moveY, 0f));
			farmHelpBtn.transform.parent = GUI.transform;
			farmHelpBtn.layer = 12;
		}

		// ダミー
		dgtBG.onDown = null;
		dgtBG.onUp = null;
		dgtBG.onExit = null;
		dgtBG.onUpAsButton = null;
		rect = new Rect[1];
		idx = new int[] {
			41
		};
		rect = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, idx);

		avatar = GUI3DTextureBase.Instantiate(0, vec, rect, this.textureImagePaths[idx[0]], this.baseMaterial, game.m_ScaleGUI, dgtBG, GUIDefine.GUIAnchor.MiddleCenter);
        avatar.transform.parent = GUI.transform;
		avatar.layer = 12;
		avatar.SetActive(false);

		// For example, a popup height of 600 and a screen height of 960 give -780. That is half
		// the sum, enough to put the popup fully below a screen centred on zero.
		initPosY = -(popBGHeight + game.m_screen_height) / 2;
	}

	/// <summary>
	/// Overwrites any status given through SetUserStatus with one derived from the friend data.
	/// </summary>
	public void SetFriendUserData(FriendUser tempData)
	{
		friendUserData = tempData;
		userStatus = GetUserStatus();
	}

	/// <summary>
	/// For callers without a FriendUser. Handlers only rebuild userStatus from friendUserData when
	/// it is still null.
	/// </summary>
	public void SetUserStatus(UserStatus tempStatus)
	{
		userStatus = tempStatus;
	}

	/// <summary>
	/// Puts the button back to its released texture and starts the slide-out. The view is torn down
	/// later, in Update.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		this.Hide();
	}

	/// <summary>
	/// Maps the current friend screen to a profile kind, so the profile scene knows where it was
	/// opened from. Any other friend kind leaves ProfileKind.None.
	/// </summary>
	public void OnProfile(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture(0);
		this.Hide();

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		CommonFunc.Instance().debugLog("friendPopup -> profile");

		AppGameData game = AppFunc.Instance().getGameData();

		game.setSelectUserId(userStatus.id);

		game.setHomeKind(HomeKind.Profile);

		ProfileKind pfKind = ProfileKind.None;
		if (game.m_friendKind == FriendKind.FriendList) {
			pfKind = ProfileKind.Friend;
		} else if (game.m_friendKind == FriendKind.ApplyConfirm) {
			pfKind = ProfileKind.ApplyReply;
		} else if (game.m_friendKind == FriendKind.Search) {
			pfKind = ProfileKind.Search;
		} else if (game.m_friendKind == FriendKind.ProposeList) {
			pfKind = ProfileKind.Propose;
		}
		game.setProfileKind(pfKind);

		CommonFunc.Instance().changeScene("myHome", true, true);
	}

	/// <summary>
	/// Stores the chosen user as the selected user before loading the BBS scene.
	/// </summary>
	public void OnBBS(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		this.Hide();
		AppGameData game = AppFunc.Instance().getGameData();
		game.setSelectUserId(userStatus.id);

		CommonFunc.Instance().changeScene("BBS", true, true);
	}

	/// <summary>
	/// Opens the chosen user's farm, marked as a friend farm.
	/// </summary>
	public void OnFarmHelp(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

		gui.ChangeTexture(0);
		this.Hide();

		AppGameData game = AppFunc.Instance().getGameData();

		game.setSelectUserId(userStatus.id);

		//クエストタイプセット
		game.setSelectFarmType(FarmType.Friend);

		CommonFunc.Instance().changeScene("MainFarm", true, true);
	}


	/// <summary>
	/// Builds a status from four fields of friendUserData. It must not be null here.
	/// </summary>
	public UserStatus GetUserStatus()
	{
		UserStatus status = new UserStatus();

		status.setName(friendUserData.name);
		status.setId(friendUserData.user_id);
		status.setSex((SexEnum)friendUserData.sex);
		status.setLastPresentDttm(friendUserData.present_dttm);

		return status;
	}

	/// <summary>
	/// Hide only starts the slide. setActive(false) reads showShortMenu when the slide ends, so
	/// clearing the flag after Hide still keeps the short menu hidden behind the proposal dialog.
	/// </summary>
	public void OnPropose(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		this.Hide();
		CommonFunc.Instance().debugLog("friendPopup -> propose");
		parentBase.proposeInvite.setActive(true);

		if (userStatus == null) {
			userStatus = GetUserStatus();
		}

		parentBase.proposeInvite.setInfo(userStatus, null);

		parentBase.proposeInvite.Rise();
		showShortMenu = false;
	}

	public void OnProposeConfirm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		this.Hide();
		CommonFunc.Instance().debugLog("friendPopup -> proposeConfirm");
		parentBase.proposeInviteConfirm.setActive(true);

		if (userStatus == null) {
			userStatus = GetUserStatus();
		}

		// Passes the expiry of the proposal the player sent, so the confirm dialog can show it.
		parentBase.proposeInviteConfirm.setInfo(userStatus, friendUserData.send_proposal_expiry);

		parentBase.proposeInviteConfirm.Rise();
		showShortMenu = false;
	}

	public void OnProposeRequest(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		this.Hide();
		CommonFunc.Instance().debugLog("friendPopup -> proposeRequest");
		parentBase.proposeRequest.setActive(true);

		if (userStatus == null) {
			userStatus = GetUserStatus();
		}

		// Passes the expiry of the received proposal and the friend's avatar data to the answer
		// dialog.
		parentBase.proposeRequest.setInfo(userStatus, friendUserData.recv_proposal_expiry, friendUserData.avatar);

		parentBase.proposeRequest.Rise();
		showShortMenu = false;
	}

	/// <summary>
	/// Opens one of three divorce dialogs, chosen by the same test InitView used for the button
	/// texture. Each dialog gets a no-button handler that hides it and brings the short menu back,
	/// because showShortMenu was cleared above.
	/// </summary>
	public void OnDivorce(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		this.Hide();
		showShortMenu = false;

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dgtBGConfirm = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		AppUserData user = AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("Divorce");

		if (!(user.m_user.divorceDttm == string.Empty) && (user.m_user.divorceDttm != null)) {

			if (user.m_user.divorceUserId == user.m_user.id) {

				CommonFunc.Instance().debugLog("DivorceConfirm");
				parentBase.divorceApplyConfirm.setActive(true);
				parentBase.divorceApplyConfirm.setInfo(user.m_user.divorceDttm);

				dgtBGConfirm.onDown = parentBase.divorceApplyConfirm.OnBtnDown;
				dgtBGConfirm.onExit = parentBase.divorceApplyConfirm.OnBtnExit;
				dgtBGConfirm.onUp = parentBase.divorceApplyConfirm.OnBtnUp;
				dgtBGConfirm.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					parentBase.divorceApplyConfirm.Hide();
					parentBase.shortMenu.shortMenuActive(true, false);
				};

				parentBase.divorceApplyConfirm.ChangeNoBtnFunc(dgtBGConfirm);

				parentBase.divorceApplyConfirm.Rise();

			} else {

				CommonFunc.Instance().debugLog("DivorceRequest");
				parentBase.divorceInviteRequest.setActive(true);
				parentBase.divorceInviteRequest.setInfo(user.m_user.divorceDttm);

				dgtBGConfirm.onDown = parentBase.divorceInviteRequest.OnBtnDown;
				dgtBGConfirm.onExit = parentBase.divorceInviteRequest.OnBtnExit;
				dgtBGConfirm.onUp = parentBase.divorceInviteRequest.OnBtnUp;
				dgtBGConfirm.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					parentBase.divorceInviteRequest.Hide();
					parentBase.shortMenu.shortMenuActive(true, false);
				};

				parentBase.divorceInviteRequest.ChangeNoBtnFunc(dgtBGConfirm);

				parentBase.divorceInviteRequest.Rise();
			}
		} else {
			CommonFunc.Instance().debugLog("DivorceInvite");
			parentBase.divorceApply.setActive(true);
			parentBase.divorceApply.setInfo();

			dgtBGConfirm.onDown = parentBase.divorceApply.OnBtnDown;
			dgtBGConfirm.onExit = parentBase.divorceApply.OnBtnExit;
			dgtBGConfirm.onUp = parentBase.divorceApply.OnBtnUp;
			dgtBGConfirm.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				parentBase.divorceApply.Hide();
				parentBase.shortMenu.shortMenuActive(true, false);
			};

			parentBase.divorceApply.ChangeNoBtnFunc(dgtBGConfirm);

			parentBase.divorceApply.Rise();
		}
	}

	public void OnPresent(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> present");

		AppGameData game = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();

		if (userStatus == null) {
			userStatus = GetUserStatus();
		}

		CommonFunc.Instance().debugLog(userStatus.lastPresentDttm);
		// The six parts are read in DateTime constructor order, year through second. The indexing
		// or the constructor throws if the split gives fewer parts or values out of range.
		int[] sendDttm = CommonFunc.Instance().splitDateTime(userStatus.lastPresentDttm, false);
		DateTime timeNow = DateTime.Now;

		DateTime lastSendTime = new DateTime(sendDttm[0], sendDttm[1], sendDttm[2], sendDttm[3], sendDttm[4], sendDttm[5]);

		// Presents are blocked until the last send plus PRESENT_INTERVAL_TIME seconds passes,
		// measured against local time. With an interval of 1800, a send at 12:00:00 blocks until
		// 12:30:00.
		DateTime limitlastSendTime = lastSendTime.AddSeconds(AppDefine.PRESENT_INTERVAL_TIME);
		if (limitlastSendTime > timeNow) {
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("プレゼントは1ユーザ30分につき1回までしかできません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
		} else {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			this.Hide();
			present = true;
		}
	}

	public void OnApply(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> apply");

		AppUserData user = AppFunc.Instance().getUserData();

		bool isLimited = false;

		// 倍化の場合は友達を超えてもここでは止めない！(要件)
		if ((user.m_friendStatus.friend_cap + user.m_friendStatus.friend_pow) < (user.m_friendStatus.friend_num + 1)) {
			isLimited = true;
		}

		if (isLimited) {
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("自分の友達数が上限に達しています");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
		} else {
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			parentBase.friendApply.SetInfo(userStatus);
			CommonFunc.Instance().debugLog(userStatus.name);

			parentBase.friendApply.setActive(true);
			parentBase.friendApply.Rise();
			this.Hide();
			showShortMenu = false;
		}
	}

	/// <summary>
	/// Hands the user to the confirm dialog, shows it, then slides this popup out and keeps the
	/// short menu hidden.
	/// </summary>
	public void OnApplyConfirm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> applyConfirm");
		parentBase.friendApplyConfirm.SetInfo(userStatus);
		parentBase.friendApplyConfirm.setActive(true);

		parentBase.friendApplyConfirm.Rise();
		this.Hide();
		showShortMenu = false;
	}

	/// <summary>
	/// Same flow as OnApplyConfirm, using the request dialog instead.
	/// </summary>
	public void OnApplyRequest(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("friendPopup -> applyRequest");
		parentBase.friendApplyRequest.SetInfo(userStatus);
		parentBase.friendApplyRequest.setActive(true);

		parentBase.friendApplyRequest.Rise();
		this.Hide();
		showShortMenu = false;
	}

	/// <summary>
	/// Texture 1 is the second rect of a two-texture button, the pressed image. Texture 0 is the
	/// normal one.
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
	/// Requires setActive(true) first, since InitView creates the curtain. The popup drops to
	/// initPosY, then rises by consMoveY per frame.
	/// </summary>
	public void Rise()
	{

		CurtainDefault3D.SetActive(true);
		this.SetInitPosition();
		this.gameObject.SetActive(true);
		this.dirAnime = 1;
		this.isAnime = true;
		this.moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);

	}

	public void Hide()
	{
		this.dirAnime = -1;
		this.isAnime = true;
		// For example, with a GUI rect height of 1 the popup falls 500 units per frame, much
		// faster than it rises.
		this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
	}

	/// <summary>
	/// Translate is relative. This works because Update puts the popup back at the origin at the
	/// end of each animation.
	/// </summary>
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0, initPosY, 0);
	}


	/// <summary>
	/// Moves the popup by moveY every frame, with no deltaTime factor. Direction decides how the
	/// animation ends.
	/// </summary>
	void Update()
	{

		if (this.isAnime) {
			AppGameData game = AppFunc.Instance().getGameData();

			this.gameObject.transform.Translate(0f, moveY, 0f);

			switch (this.dirAnime) {
				case 1:
					// 上に上がる

					if (this.moveY > 0) {
						// Rising stops once the popup passes y = 0. It is snapped back to the
						// origin, and moveY is flipped to the same negative step that Hide() sets.
						if (gameObject.transform.position.y > 0) {
							this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
							this.moveY = -consMoveY * game.m_screenGUIRect.height*5.0f;
							this.isAnime = false;
						}

					}

					break;
				// The slide-out ends once the popup is at or below its start height.
				case -1:
					// 元の位置にもどる
					if (this.gameObject.transform.position.y <= initPosY) {

						// ローディングマスク
						if (!present) {
							CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
							CurtainDefault3D.SetActive(false);
						} else {
							present = false;

							// The present path keeps the loading indicator on. It closes the
							// friend list or the propose list, depending on the current friend
							// kind, and opens the present screen for this user.
							CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
							//友達リスト
							if (game.m_friendKind == FriendKind.FriendList) {
								parentBase.friendList.setActive(false);
							} else {    //結婚対象
								parentBase.friendProposeList.setActive(false);
							}
							//プレゼント
							parentBase.friendPresent.setActive(true);
							parentBase.friendPresent.SetInfo(userStatus);
							parentBase.friendPresent.scene = FriendPresent.Scene.SetCircle;
							CommonFunc.Instance().debugLog("pop end");
						}

						// Resets the step to a positive value. Rise sets its own step anyway.
						this.moveY = consMoveY * game.m_screenGUIRect.height;
						this.isAnime = false;

						// Destroys the built view and restores the short menu. The origin reset
						// below lets the next SetInitPosition start from zero.
						setActive(false);
						this.gameObject.SetActive(false);

						this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
					}

					break;
			}
		}
	}
}
