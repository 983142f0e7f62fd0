/*
 * Runs the present-giving tutorial. When activated it packs five resource images into one atlas,
 * builds a background, speech box, speech text and skip button under a GUI child, fills a sample
 * friend list, and opens the tutorial popup and friend list owned by the parent TutorialBase.
 * Progress is a scene state machine polled in Update: each non-Wait scene runs once, shows or
 * hides the parent's tutorial parts, passes them the next Scene value, and falls back to Wait.
 * Deactivation destroys the atlas, materials and GUI root, so each activation rebuilds them from
 * scratch.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPresent : MonoBehaviour {
	public TutorialBase parentBase { get; private set; }
	public Scene scene;

	public GameObject GUI { get; private set; }
	public GameObject background { get; private set; }
	public GameObject serifBG { get; private set; }
	public GameObject serif { get; private set; }
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public GameObject skipBtn { get; private set; }

	public string text1;
	public string text2;
	public string text3;
	public string text4;

	public string textSerif;

	public List<FriendUser> friendList;
	public string inputComment;

	public Scene keyInputScene;
	public int addFriendship;

	/// <summary>
	/// Creates the object under the parent's GUI, adds this component and calls Init, which leaves
	/// the object inactive; no view exists until setActive(true) is called.
	/// </summary>
	public static TutorialPresent Instantiate(TutorialBase parent)
	{
		GameObject go = new GameObject("TutorialPresent");
		go.transform.parent = parent.GUI.transform;
		go.AddComponent<TutorialPresent>();
		go.GetComponent<TutorialPresent>().Init(parent);
		return go.GetComponent<TutorialPresent>();
	}

	/// <summary>
	/// Resets state only. Scene starts at Wait, so Update does nothing until a step is assigned;
	/// this class itself never assigns any step other than Wait, so steps start only when scene is
	/// set from outside.
	/// </summary>
	public void Init(TutorialBase parent) {
		scene = Scene.Wait;
		parentBase = parent;
		textSerif = string.Empty;
		friendList = new List<FriendUser>();
		addFriendship = 0;

		gameObject.SetActive(false);
	}

	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// Turning on activates the object first, then builds the whole view in InitView, then unloads
	/// assets nothing references any more (the source textures released in InitView) and hides the
	/// loading indicator. Turning off destroys the atlas, both materials and the GUI root; the
	/// background, speech parts and skip button are parented under that root and go with it.
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		if (!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(GUI);
		} else {
			InitView();
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	public void InitView() {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseT = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		Rect[] rects;
		int[] rectArray;

		Vector3 zero = new Vector3(0f, 0f, 0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.gameObject.transform;

		// Each part below picks its image by its index in this array, so the order must match the
		// rectArray indices used further down.
		textureImagePaths = new string[]{"Image/image_base",
			"Image/GUI/Parts/parts_098",
			"Image/GUI/Parts/parts_086",
			"Image/GUI/Button/button_227_0",
			"Image/GUI/Button/button_227_1"
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0 ; i < textureImagePaths.Length ; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		// PackTextures returns one UV rect per input in input order, so index n of rectUVs belongs
		// to textureImagePaths[n]; padding is 1 pixel and the atlas may grow to at most 4096.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);
		
		// Only the packed atlas is kept; dropping the source references lets the
		// UnloadUnusedAssets call in setActive release them.
		for(int i = 0 ; i < textureImagePaths.Length ; i++) { texBase[i] = null; }
		System.GC.Collect();
		
		// 背景
		rects = new Rect[1];
		// A new int[1] holds 0, so the background uses the first packed image, image_base.
		rectArray = new int[1];
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectArray);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 6f), rects,
		                                          textureImagePaths[rectArray[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// The speech box and skip button are built with the material the background's renderer
		// holds rather than the one created above.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		background.SetActive(false);
		
		// 台詞BG
		rects = new Rect[1];
		rectArray = new int[1]{ 1 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectArray);
		serifBG = GUI3DTextureBase.Instantiate(0, zero, rects,
		                                       textureImagePaths[rectArray[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
		serifBG.transform.position = background.transform.position;
		// Moves from the background's centre to its lower-left corner, slightly nearer the camera
		// so the box draws in front. Example: a 10 by 20 background gives an offset of (-5, -10),
		// then the next step adds (5, 4), which leaves the box centred horizontally and 20% up
		// from the bottom.
		serifBG.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, -0.0001f);
		float Width = background.transform.localScale.x * 0.5f;
		float Height = background.transform.localScale.y * 0.2f;
		serifBG.transform.Translate(Width, Height, 0f);
		serifBG.transform.parent = GUI.transform;
		
		// 台詞
		int fontSize = 52;
		string serifText = string.Empty;
		serif = GUI3DTextBase.Instantiate(0, serifText, zero, TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black, mouseT);
		serif.transform.position = serifBG.transform.position;
		// The text is placed from the speech box's lower-left corner, 3% across and 70% up; with
		// the UpperLeft anchor the lines hang downward from that point.
		serif.transform.Translate(-serifBG.transform.localScale.x / 2.0f, -serifBG.transform.localScale.y / 2.0f, -0.0001f);
		Width = serifBG.transform.localScale.x * 0.03f;
		Height = serifBG.transform.localScale.y * 0.70f;
		serif.transform.Translate(Width, Height, 0f);
		serif.transform.parent = GUI.transform;
		serif.layer = 2;
		
		// スキップボタン
		mouse.onDown = OnBtnDown;                mouse.onUp = OnBtnUp;                mouse.onExit = OnBtnExit;
		mouse.onUpAsButton = OnSkip;
		
		rects = new Rect[2];
		rectArray = new int[2]{ 3, 4 };
		rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectArray);
		skipBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, -1f), rects,
		                                       textureImagePaths[rectArray[0]], baseMaterial, gameData.m_ScaleGUI, mouse);
		skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 0f, serifBG.transform.position.z));
		skipBtn.transform.localScale = new Vector3(skipBtn.transform.localScale.x * 1.1f,
		                                           skipBtn.transform.localScale.y * 1.1f, skipBtn.transform.localScale.z);
		// After the 1.1x enlargement, shifting left by half the width and up by half the height
		// puts the button's lower-right corner at the point given by setGUI3DPosition.
		skipBtn.transform.Translate(-skipBtn.transform.localScale.x / 2.0f, skipBtn.transform.localScale.y / 2.0f, 0.0f);
		skipBtn.transform.parent = GUI.transform;
		
		mouse.onDown = null;
		mouse.onUp = null;
		mouse.onExit = null;
		mouse.onUpAsButton = null;

		// ユーザーリスト
		InitFriendUserList();

		// The parent's friend list is shown with the sample list built just above, so
		// InitFriendUserList must run first.
		parentBase.tutoFriendList.setActive(true);
		parentBase.tutoFriendList.setTutoPresent000(friendList);
		
		// ポップアップ
		parentBase.tutoPopup.setActive(true);
		text1	= "それではプレゼントの練習です。\n" +
				"（練習ですので実際には\n" +
				"アイテムは減りません）\n\n" +
				"プレゼントしたい相手を\n" +
				"タップしましょう。";
		text2	= string.Empty;
		text3	= string.Empty;
		text4	= string.Empty;
		// Scene_010 is handed to the popup as the step that follows it.
		parentBase.tutoPopup.setTutoPresent000(Scene.Scene_010,
		                                       text1, text2, text3, text4);
		parentBase.tutoPopup.Rise();
		
		// 台詞
		textSerif = string.Empty;
		// The speech box starts hidden and empty at the lower position.
		setTutorPos(TutorSerifKind.Down, textSerif, false);

		// スキップボタン
		skipBtn.SetActive(true);

		// 畑へ
		AppFunc.Instance().getGameData().setWarehouseKind(WarehouseKind.Crop);
		
		scene = Scene.Wait;
	}

	/// <summary>
	/// Each branch runs for a single frame and sets Wait again. The skip button is hidden while a
	/// confirmation-style part (friend popup, present confirm, tutorial popup) is up, and shown
	/// again on the steps that hand control to a list or selection screen.
	/// </summary>
	void Update() {
		if(scene == Scene.Scene_000) {
			CommonFunc.Instance().debugLog("000");

			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_010) {
			CommonFunc.Instance().debugLog("010");

			parentBase.tutoPopup.Hide();
			
			parentBase.tutoFriendList.setTutoPresent010(Scene.Scene_020);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_020) {
			CommonFunc.Instance().debugLog("020");

			parentBase.tutoFriendListPopup.setTutoPresent020(Scene.Scene_030);

			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_030) {
			CommonFunc.Instance().debugLog("030");

			parentBase.tutoFriendListPopup.Hide();

			parentBase.tutoFriendList.setActive(false);
			
			parentBase.tutoPopup.setActive(true);
			text1	= "ここであなたの所持品が並びますので、\n" +
					"プレゼントしたいアイテムを\n" +
					"タップします。\n\n" +
					"その後、確認ウィンドウで\n" +
					"「はい」をタップすると、\n" +
					"プレゼントすることができます。";
			text2	= string.Empty;
			text3	= string.Empty;
			text4	= string.Empty;
			parentBase.tutoPopup.setTutoPresent030(Scene.Scene_040,
			                                       text1, text2, text3, text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_040) {
			CommonFunc.Instance().debugLog("040");

			parentBase.tutoPopup.Hide();
			
			parentBase.tutoFriendPresent.setTutoPresent040(Scene.Scene_050);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_050) {
			CommonFunc.Instance().debugLog("050");

			parentBase.tutoFriendPresentConfirm.setTutoPresent050(Scene.Scene_060);

			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_060) {
			CommonFunc.Instance().debugLog("060");

			parentBase.tutoFriendPresentConfirm.Hide();

			parentBase.tutoFriendPresent.setActive(false);

			// Index 1 is the first sample friend (the one built with i = 0); index 0 is the
			// current user.
			friendList[1].friendship = addFriendship;
			
			parentBase.tutoFriendList.setActive(true);
			parentBase.tutoFriendList.setTutoPresent060(friendList);

			parentBase.tutoPopup.setActive(true);
			text1	= "これでプレゼントができました。";
			text2	= string.Empty;
			text3	= string.Empty;
			text4	= string.Empty;
			parentBase.tutoPopup.setTutoPresent060(Scene.Scene_070,
			                                       text1, text2, text3, text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_070) {
			CommonFunc.Instance().debugLog("070");

			parentBase.tutoPopup.setActive(false);
			
			// Scene_999 is handed on as the final step, which clears the speech text, hides the
			// skip button and calls gerServerTutoEnd on the parent.
			parentBase.tutoFriendList.setTutoPresent070(Scene.Scene_999);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_999) {
			CommonFunc.Instance().debugLog("999");
			textSerif		= string.Empty;
			setTutorPos(TutorSerifKind.Down, textSerif, false);

			skipBtn.SetActive(false);
			
			parentBase.gerServerTutoEnd();
			scene = Scene.Wait;
		}
	}

	/// <summary>
	/// Positions are recomputed from the background each call, so repeated calls never pile up
	/// offsets. Down puts the speech box 20% up the background and Up puts it 85% up; with isActive
	/// false the parts are still moved and their text still changed, only hidden.
	/// </summary>
	public void setTutorPos(TutorSerifKind kind, string text, bool isActive) {
		float Width;
		float Height;
		float Depth = 0f;
		float heightB = 0f;
		
		serifBG.SetActive(isActive);
		serif.SetActive(isActive);
		
		// 主な設置場所を変える
		if(kind == TutorSerifKind.Down) {
			heightB	= 0.2f;
		}
		else if(kind == TutorSerifKind.Up) {
			heightB	= 0.85f;
		}

		// 台詞BG
		serifBG.transform.position = background.transform.position;
		serifBG.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, -0.0001f);
		Width = background.transform.localScale.x * 0.5f;
		Height = background.transform.localScale.y * heightB;
		serifBG.transform.Translate(Width, Height, 0f);
		
		// 台詞
		serif.GetComponent<GUI3DTextBase>().ChangeText(text);
		serif.transform.position = serifBG.transform.position;
		serif.transform.Translate(-serifBG.transform.localScale.x / 2.0f, -serifBG.transform.localScale.y / 2.0f, -0.0001f);
		Width = serifBG.transform.localScale.x * 0.03f;
		Height = serifBG.transform.localScale.y * 0.70f;
		serif.transform.Translate(Width, Height, 0f);
	}
	
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Resets the button image, plays the tap sound and opens the parent's skip popup with its
	/// present-tutorial content.
	/// </summary>
	public void OnSkip(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		parentBase.tutoSkipPop.setActive(true);
		parentBase.tutoSkipPop.setInfoPresent();
		parentBase.tutoSkipPop.Rise();
	}

	/// <summary>
	/// Rebuilds the list as three entries: the current user copied from the user data at index 0,
	/// then two sample friends at indices 1 and 2.
	/// </summary>
	public void InitFriendUserList() {
		friendList.Clear();
		AppUserData userData = AppFunc.Instance().getUserData();
		FriendUser user0 = new FriendUser();
		user0.user_id = userData.m_user.id;
		user0.name = userData.m_user.name;
		user0.level = userData.m_user.level;
		user0.klevel = userData.m_user.marriyLevel;
		user0.last_login_dttm = userData.m_user.lastLoginDttm;
		user0.friendship = 0;
		user0.sex = (int)userData.m_user.sex;
		user0.couple_idx = (int)userData.m_user.coupleIdx;
		user0.proposal_cnt = userData.m_user.proposeNum;
		user0.avatar = userData.m_wearAvatar;
		friendList.Add(user0);
		// Both samples are level 20 with klevel 40, user_id 0, no login time and couple_idx -1.
		// Even i gives sex 0 and odd i gives sex 1, each with its own fixed avatar item set.
		for(int i = 0 ; i < 2 ; i++) {
			FriendUser user1 = new FriendUser();
			user1.user_id = 0;
			user1.level = 20;
			user1.klevel = 40;
			user1.last_login_dttm = string.Empty;
			user1.friendship = 0;
			user1.proposal_cnt = 0;
			if(i < 2) {
				user1.couple_idx = -1;
			}
			else {
				user1.couple_idx = i;
			}
			user1.avatar = new UserWearAvatar();
			user1.avatar.itemIds = new List<int>();
			user1.avatar.seriesIds = new List<int>();
			if(i % 2 == 0) {
				user1.sex = 0;
				user1.avatar.itemIds.Add(30);
				user1.avatar.itemIds.Add(1000000);
				user1.avatar.itemIds.Add(2000020);
				user1.avatar.itemIds.Add(3000000);
				user1.avatar.itemIds.Add(4000030);
				user1.avatar.itemIds.Add(5000010);
				user1.avatar.itemIds.Add(6000000);
			}
			else {
				user1.sex = 1;
				user1.avatar.itemIds.Add(100020);
				user1.avatar.itemIds.Add(1100000);
				user1.avatar.itemIds.Add(2100020);
				user1.avatar.itemIds.Add(3100060);
				user1.avatar.itemIds.Add(4100000);
				user1.avatar.itemIds.Add(5100070);
				user1.avatar.itemIds.Add(6100080);

			}
			if(user1.sex == 0) {
				// i / 2 is 0 for both i = 0 and i = 1, so the samples take the case-0 name of
				// their sex.
				switch(i / 2) {
				case 0:		user1.name = "のうえん一郎";
					break;
				case 1:		user1.name = "のうえん次郎";
					break;
				default:	user1.name = "のうえん太郎";
					break;
				}
			}
			else {
				switch(i / 2) {
				case 0:		user1.name = "のうえん松子";
					break;
				case 1:		user1.name = "のうえん竹子";
					break;
				default:	user1.name = "のうえん花子";
					break;
				}
			}
			friendList.Add(user1);
		}
	}

	/// <summary>
	/// Steps run in declared order from Scene_000 to Scene_999; Wait is the idle value Update
	/// ignores.
	/// </summary>
	public enum Scene {
		Scene_000,
		Scene_010,
		Scene_020,
		Scene_030,
		Scene_040,
		Scene_050,
		Scene_060,
		Scene_070,
		Scene_999,
		Wait,
	}

	/// <summary>
	/// Selects the speech box height in setTutorPos: Up is 85% and Down is 20% of the background's
	/// height.
	/// </summary>
	public enum TutorSerifKind {
		Up,
		Down,
	}
}
