/*
 * Runs the proposal part of a tutorial as a one-step-per-frame state machine over the public scene
 * field. A parent TutorialBase creates it through Instantiate, which leaves it inactive with empty
 * data, and setActive(true) then builds the 3D GUI from one packed texture atlas and seeds a
 * friend list of the player plus two made-up partners. Each Update branch hands the sibling
 * screens (popup, friend list, list popup, apply, propose list, request) the Scene value for the
 * next step, then parks itself on Wait. The code here never sets scene to anything but Wait, so
 * every advance comes from outside. setActive(false) and OnDestroy free the generated texture,
 * materials and GUI.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TutorialPropose : MonoBehaviour
{
	/// <summary>
	/// Steps in running order; Wait is the idle value that Update ignores between steps.
	/// </summary>
	public enum Scene
	{
		Scene_000,
		Scene_010,
		Scene_020,
		Scene_030,
		Scene_040,
		Scene_050,
		Scene_060,
		Scene_070,
		Scene_080,
		Scene_090,
		Scene_100,
		Scene_110,
		Scene_120,
		Scene_999,
		Wait
	}
	
	/// <summary>
	/// Current step. It stays on Wait until outside code writes a step value here; Update consumes
	/// it once and resets it.
	/// </summary>
	public Scene scene;
	
	public TutorialBase parentBase { get ; private set ; }
	public GameObject GUI { get ; private set ; }

	public GameObject background { get ; private set ; }
	public GameObject serifBG { get ; private set ; }
	public GameObject serif { get ; private set ; }
	public GameObject skipBtn { get ; private set ; }
	
	/// <summary>
	/// Resources paths packed into texMain; rectUVs[i] is the atlas area of textureImagePaths[i],
	/// so the two arrays must stay in the same order.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public string text1;
	public string text2;
	public string text3;
	public string text4;
	public string textSerif;
	
	public List<CircleSimpleCircle> simpleCircles;	
	public CircleData circleData;
	public List<CircleMemberUsers> circleMemberUsers;
	public List<SimpleUserData> simpleUsers;
	public List<ChatLog> chatLogs;
	public List<ChatUser> chatUsers;
	public List<UserHaveCrop> userHaveCrops;
	public string inputComment;
	public Scene keyInputScene;
	public int dateTicketNum;
	public AppDateSpot dateSpot;
	public Scene nextScene;
	public UserWearAvatar wearAvatar;
	public UserStatus userStatus;
	/// <summary>
	/// Entry 0 is the player and entries 1 and 2 are the made-up partners from InitFriendUserList;
	/// Scene_050 and Scene_060 index these directly.
	/// </summary>
	public List<FriendUser> friendList;
	/// <summary>
	/// Filled only by Scene_060, which appends one partner each time that step runs.
	/// </summary>
	public List<FriendUser> proposeList;
	
	public enum TutorSerifKind
	{
		Up,
		Down
	}
	
	/// <summary>
	/// Attaches the component under the parent's GUI object and runs Init. The object comes back
	/// inactive, so nothing is drawn until setActive(true).
	/// </summary>
	public static TutorialPropose Instantiate( TutorialBase parent )
	{
		GameObject obj = new GameObject( "TutorialPropose" );
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<TutorialPropose>();
		obj.GetComponent<TutorialPropose>().Init(parent);
		
		return obj.GetComponent<TutorialPropose>();
	}
	
	/// <summary>
	/// Puts every data container in a fresh, empty state so later steps never meet null lists. The
	/// avatar's two id lists also need their own allocation.
	/// </summary>
	public void Init( TutorialBase parent )
	{
		scene = Scene.Wait;
		
		// GUIの機能設定
		parentBase = parent;
		
		circleData = new CircleData();
		simpleCircles = new List<CircleSimpleCircle>();
		circleMemberUsers = new List<CircleMemberUsers>();
		simpleUsers = new List<SimpleUserData>();
		chatLogs = new List<ChatLog>();
		chatUsers = new List<ChatUser>();
		userHaveCrops = new List<UserHaveCrop>();
		dateSpot = new AppDateSpot();
		wearAvatar = new UserWearAvatar();
		wearAvatar.itemIds = new List<int>();
		wearAvatar.seriesIds = new List<int>();
		userStatus = new UserStatus();
		friendList = new List<FriendUser>();
		proposeList = new List<FriendUser>();
		
		textSerif = string.Empty;
		
		// Deactivating here defers InitView to the first setActive(true).
		gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Runs setActive(false), so besides these frees the GUI tree is destroyed too.
	/// </summary>
	public void OnDestroy()
	{
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );
		
		setActive(false);
	}
	
	/// <summary>
	/// true builds the whole view via InitView and unloads unused assets afterwards. false frees
	/// the atlas texture, both materials and the GUI root, so each reactivation rebuilds them from
	/// scratch.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive( isActive );
		
		if( !isActive )
		{
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			
			Destroy( GUI );
		}
		else
		{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}
	}

	/// <summary>
	/// Builds the atlas, background, dialogue box, dialogue text and skip button, seeds the friend
	/// list and shows it. Calling it twice without setActive(false) in between would create a
	/// second GUI tree.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> backDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		Rect[] rect;
		int[] arrayPointer;
		Vector3 pos = new Vector3(0f,0f,0f);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = gameObject.transform;
		
		textureImagePaths = new string[]{
			"Image/image_base",
			"Image/GUI/Parts/parts_098",
			"Image/GUI/Parts/parts_086",
			"Image/GUI/Button/button_227_0",
			"Image/GUI/Button/button_227_1",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		for( int i = 0 ; i < textureImagePaths.Length ; i++ )
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain = new Texture2D( 0, 0 );
		// Padding 1 and a 4096 maximum size; the returned rects follow texBase's order, which is
		// how arrayPointer indices below map back to textureImagePaths.
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
		
		// The packed copy lives in texMain, so the source references are dropped before the forced
		// collection.
		for( int i = 0 ; i < textureImagePaths.Length ; i++ )
		{
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		rect = new Rect[1];
		arrayPointer = new int[1];
		// arrayPointer chooses which atlas entries the widget gets: 0 is the background, 1 the
		// dialogue box, and 3 and 4 the two skip button states.
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrayPointer );
		background = GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 6f ), rect, textureImagePaths[arrayPointer[0]], baseMaterial, gameData.m_ScaleGUI, backDelegate, GUIDefine.GUIAnchor.MiddleCenter, false );
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// Later widgets are built with the material the background's renderer actually holds, and
		// this is also the one destroyed in setActive(false).
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		background.SetActive(false);

		rect = new Rect[1];
		arrayPointer = new int[]{1};
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrayPointer );
		serifBG = GUI3DTextureBase.Instantiate( 0, pos, rect, textureImagePaths[arrayPointer[0]], baseMaterial, gameData.m_ScaleGUI, backDelegate, GUIDefine.GUIAnchor.MiddleCenter, false );
		serifBG.transform.position = background.transform.position;
		// Moves from the background's centre to its lower-left corner and slightly toward the
		// camera. The next Translate then adds half the width and 20% of the height. With a 10 by
		// 6 background the net offset is (0, -1.8), centred horizontally and low on screen.
		serifBG.transform.Translate( -background.transform.localScale.x / 2, -background.transform.localScale.y / 2, -0.0001f );
		float setPosX = background.transform.localScale.x * 0.5f;
		float setPosY = background.transform.localScale.y * 0.2f;
		serifBG.transform.Translate( setPosX, setPosY, 0f );
		serifBG.transform.parent = GUI.transform;
		
		int textSize = 52;
		string textName1 = string.Empty;
		serif = GUI3DTextBase.Instantiate( 0, textName1, pos, TextAnchor.UpperLeft, TextAlignment.Left, textSize, Color.black, textDelegate, null );
		serif.transform.position = serifBG.transform.position;
		// The text starts from the box's lower-left corner and moves 3% of its width right and 70%
		// of its height up, so a box 8 wide and 2 tall puts the text anchor at (+0.24, +1.4) from
		// that corner.
		serif.transform.Translate( -serifBG.transform.localScale.x / 2, -serifBG.transform.localScale.y / 2, -0.0001f );
		setPosX = serifBG.transform.localScale.x * 0.03f;
		setPosY = serifBG.transform.localScale.y * 0.7f;
		serif.transform.Translate( setPosX, setPosY, 0f );
		serif.transform.parent = GUI.transform;
		serif.layer = 2;
		

		// Handlers are attached only around the skip button's creation. The background and
		// dialogue box were created while these fields were still empty.
		backDelegate.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		backDelegate.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		backDelegate.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		backDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnSkip);
		rect = new Rect[2];
		// The two rects become texture states 0 and 1 of the button, which OnBtnDown, OnBtnUp and
		// OnBtnExit switch between.
		arrayPointer = new int[]{3,4};
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, arrayPointer );
		skipBtn = GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, -1f ), rect, textureImagePaths[arrayPointer[0]], baseMaterial, gameData.m_ScaleGUI, backDelegate, GUIDefine.GUIAnchor.MiddleCenter, false );
		skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3( 1f, 0f, serifBG.transform.position.z));
		skipBtn.transform.localScale = new Vector3(skipBtn.transform.localScale.x * 1.1f,
		                                           skipBtn.transform.localScale.y * 1.1f,
		                                           skipBtn.transform.localScale.z);
		// Scaled up by 10% first, then shifted left and up by half its own size. With the
		// MiddleCenter anchor, this puts the button's lower-right corner on the point from
		// setGUI3DPosition.
		skipBtn.transform.Translate( -skipBtn.transform.localScale.x / 2, skipBtn.transform.localScale.y / 2, 0f );
		skipBtn.transform.parent = GUI.transform;
		
		backDelegate.onDown = null;
		backDelegate.onUp = null;
		backDelegate.onExit = null;
		backDelegate.onUpAsButton = null;
		
		// Must run before handing friendList to tutoFriendList, which receives the seeded
		// three-entry list.
		InitFriendUserList();
		
		parentBase.tutoFriendList.setActive( true );
		parentBase.tutoFriendList.setTutoPropose000( friendList );
		
		textSerif = string.Empty;
		
		// Places the dialogue box in its upper position but keeps it hidden, because isActive is
		// false.
		setTutorPos( TutorSerifKind.Up, textSerif, false );
		
		skipBtn.SetActive(true);
	}
	
	/// <summary>
	/// Checks one step per frame, and each branch ends on Wait, so a step's actions run exactly
	/// once per request. The skip button is hidden while a popup, apply or request screen is up and
	/// shown again when control goes back to a list screen.
	/// </summary>
	private void Update()
	{
		if( scene == Scene.Scene_000 )
		{
			parentBase.tutoPopup.setActive( true );
			
			text1 = "それではプロポーズの練習です。\n（練習ですので実際にプロポーズ\nするわけではありません）\n\nプロポーズしたい相手を\nタップしましょう。\nその後プロポーズボタンを押すと\nプロポーズができます。";
			text2 = string.Empty;
			text3 = string.Empty;
			text4 = string.Empty;
			
			// Scene_010 is only passed along here; the popup is expected to hand that value back
			// through the scene field.
			parentBase.tutoPopup.setTutoPropose000( Scene.Scene_010, text1, text2, text3, text4 );
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_010 )
		{
			CommonFunc.Instance().debugLog( "010" );
			
			parentBase.tutoPopup.Hide();
			
			parentBase.tutoFriendList.setTutoPropose010( Scene.Scene_020 );
			skipBtn.SetActive(true);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_020 )
		{
			CommonFunc.Instance().debugLog( "020" );
			
			parentBase.tutoFriendListPopup.setTutoPropose020( Scene.Scene_030 );
			
			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_030 )
		{
			CommonFunc.Instance().debugLog( "030" );
			
			parentBase.tutoFriendListPopup.Hide();
			
			parentBase.tutoProposeApply.setTutoPropose030( Scene.Scene_040 );
			
			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_040 )
		{
			CommonFunc.Instance().debugLog( "040" );
			
			parentBase.tutoPopup.setActive(true);
			
			text1 = "これでプロポーズができました。\nあとは返事を待つのみです。\n\nそれではここで\nプロポーズリストを見てみましょう。";
			text2 = string.Empty;
			text3 = string.Empty;
			text4 = string.Empty;
			
			parentBase.tutoPopup.setTutoPropose040( Scene.Scene_050, text1, text2, text3, text4 );
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_050 )
		{
			CommonFunc.Instance().debugLog( "050" );
			
			parentBase.tutoPopup.Hide();
			
			// Marks the first made-up partner as already proposed to before the friend list is
			// redrawn, so it reflects the practice proposal.
			friendList[1].proposal_cnt = 1;
			parentBase.tutoFriendList.setTutoPropose050( Scene.Scene_060 );
			skipBtn.SetActive(true);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_060 )
		{
			CommonFunc.Instance().debugLog( "060" );
			
			parentBase.tutoFriendList.setActive(false);
			// The second made-up partner becomes the entry in the propose list. It throws if
			// friendList was not seeded with at least three entries.
			proposeList.Add(friendList[2]);
			parentBase.tutoFriendProposeList.setActive(true);
			parentBase.tutoFriendProposeList.setTutoPropose060( proposeList );

			parentBase.tutoPopup.setActive( true );
			text1 = "送信箱には、\nあなたが送ったプロポーズが、\n受信箱には、\nあなたにプロポーズを\nしてきた人が並びます。\n\nあなたへのプロポーズを受ける場合は、\nここで受けます。\nではためしに受けてみましょう。";
			// Only text1 and text4 are reassigned here; text2 and text3 keep whatever earlier
			// steps left in them.
			text4 = string.Empty;
			parentBase.tutoPopup.setTutoPropose060( Scene.Scene_070, text1, text2, text3, text4 );
			parentBase.tutoPopup.Rise();

			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_070 )
		{
			CommonFunc.Instance().debugLog( "070" );
			
			parentBase.tutoPopup.Hide();
			
			parentBase.tutoFriendProposeList.setTutoPropose070( Scene.Scene_080 );
			skipBtn.SetActive(true);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_080 )
		{
			CommonFunc.Instance().debugLog( "080" );
			
			parentBase.tutoFriendListPopup.setTutoPropose080( Scene.Scene_090 );

			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_090 )
		{
			CommonFunc.Instance().debugLog( "090" );
			
			parentBase.tutoFriendListPopup.Hide();
			
			parentBase.tutoProposeRequest.setTutoPropose090( Scene.Scene_100 );

			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_100 )
		{
			CommonFunc.Instance().debugLog( "100" );
			
			parentBase.tutoProposeRequest.Hide();
			
			parentBase.tutoPopup.setActive(true);
			
			text1 = "これで、晴れて結婚となります！\n\n本当ならここで盛大な結婚式が\n行われるのですが…\nそれは実際に結婚してみてのお楽しみ。\n\nそれでは農園に戻りましょう。";
			text2 = string.Empty;
			text3 = string.Empty;
			text4 = string.Empty;
			
			parentBase.tutoPopup.setTutoPropose100( Scene.Scene_110, text1, text2, text3, text4 );
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_110 )
		{
			CommonFunc.Instance().debugLog( "110" );
			
			parentBase.tutoPopup.Hide();
			
			parentBase.tutoFriendProposeList.setTutoPropose110( Scene.Scene_120 );
			skipBtn.SetActive(true);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_120 )
		{
			CommonFunc.Instance().debugLog( "120" );
			
			parentBase.tutoFriendProposeList.setActive(false);
			parentBase.tutoFriendList.setActive( true );
			// Returns to the friend list with the same seeded data; the last argument is passed
			// through as 1.
			parentBase.tutoFriendList.setTutoPropose120( Scene.Scene_999, friendList, 1 );
			skipBtn.SetActive(true);
			
			scene = Scene.Wait;
		}
		else if( scene == Scene.Scene_999 )
		{
			CommonFunc.Instance().debugLog( "999" );
			
			// Ends the tutorial: clears the profile kind, moves the hidden dialogue box to its
			// lower position and reports completion through the parent.
			AppFunc.Instance().getGameData().setProfileKind(ProfileKind.None);
			
			textSerif = string.Empty;
			
			setTutorPos( TutorSerifKind.Down, textSerif, false );
			
			skipBtn.SetActive(false);
			parentBase.gerServerTutoEnd();
			
			scene = Scene.Wait;
		}
	}
	
	/// <summary>
	/// Repositions the dialogue box relative to the background and its text relative to the box,
	/// using the same corner-then-offset steps as InitView. Only the box's vertical fraction
	/// depends on kind: 0.2 for Down and 0.85 for Up.
	/// </summary>
	public void setTutorPos( TutorSerifKind kind, string text, bool isActive )
	{
		serifBG.SetActive(isActive);
		serif.SetActive(isActive);

		float setPosX;
		float setPosY;
		float setSerifPosY = 0f;
		float setSerifPosX = 0f;
		if( kind == TutorSerifKind.Down )
		{
			setSerifPosY = 0.2f;
		}
		else if( kind == TutorSerifKind.Up )
		{
			setSerifPosY = 0.85f;
		}
		
		serifBG.transform.position = background.transform.position;
		serifBG.transform.Translate( -background.transform.localScale.x / 2, -background.transform.localScale.y / 2, -0.0001f );
		setPosX = background.transform.localScale.x * 0.5f;
		setPosY = background.transform.localScale.y * setSerifPosY;
		serifBG.transform.Translate( setPosX, setPosY, 0f );
		
		serif.GetComponent<GUI3DTextBase>().ChangeText( text );
		serif.transform.position = serifBG.transform.position;
		serif.transform.Translate( -serifBG.transform.localScale.x / 2, -serifBG.transform.localScale.y / 2, -0.0001f );
		setPosX = serifBG.transform.localScale.x * 0.03f;
		setPosY = serifBG.transform.localScale.y * 0.7f;
		serif.transform.Translate( setPosX, setPosY, 0f );
	}
	
	//---[ Callback ]----------------------------------------
	public void OnBtnDown( GUI3DTextureBase gui )
	{
		// State 1 is the second rect given at creation, atlas entry 4; state 0 is entry 3.
		gui.ChangeTexture( 1 );
	}
	
	public void OnBtnUp( GUI3DTextureBase gui )
	{
		gui.ChangeTexture( 0 );
	}

	public void OnBtnExit( GUI3DTextureBase gui )
	{
		gui.ChangeTexture( 0 );
	}
	
	/// <summary>
	/// Only opens the skip confirmation popup with the proposal-specific info; ending the tutorial
	/// is left to that popup.
	/// </summary>
	public void OnSkip( GUI3DTextureBase gui )
	{
		gui.ChangeTexture( 0 );
		SingletonAudio<SoundPlayer>.instance.playSE( "tap" );
		
		parentBase.tutoSkipPop.setActive(true);
		parentBase.tutoSkipPop.setInfoPropose();
		parentBase.tutoSkipPop.Rise();
	}
	
	/// <summary>
	/// Rebuilds friendList in place: the player's own record first, then two partners of the
	/// opposite sex.
	/// </summary>
	public void InitFriendUserList()
	{
		friendList.Clear();
		
		AppUserData UserData = AppFunc.Instance().getUserData();
		
		// Copies the live user fields and avatar into a FriendUser, so the list screen can show
		// the player next to the made-up partners.
		FriendUser userData = new FriendUser();
		
		userData.user_id = UserData.m_user.id;
		userData.name = UserData.m_user.name;
		userData.level = UserData.m_user.level;
		userData.klevel = UserData.m_user.marriyLevel;
		userData.last_login_dttm = UserData.m_user.lastLoginDttm;
		userData.friendship = 0;
		userData.sex = (int)UserData.m_user.sex;
		userData.couple_idx = UserData.m_user.coupleIdx;
		userData.proposal_cnt = UserData.m_user.proposeNum;
		userData.avatar = UserData.m_wearAvatar;
		
		friendList.Add(userData);
		
		for( int i = 0 ; i < 2 ; ++i)
		{
			FriendUser friendUserData = new FriendUser();
			
			// Negative ids keep the made-up partners apart from the player's id: i = 0 gives -10
			// and i = 1 gives -9.
			friendUserData.user_id = (i-10);
			friendUserData.level = 20;
			friendUserData.klevel = 40;
			friendUserData.last_login_dttm = string.Empty;
			friendUserData.friendship = 999;
			friendUserData.proposal_cnt = 0;

			if( i < 2 )
			{
				friendUserData.couple_idx = -1;
			}
			else
			{
				friendUserData.couple_idx = i;
			}

			friendUserData.avatar = new UserWearAvatar();
			friendUserData.avatar.itemIds = new List<int>();
			friendUserData.avatar.seriesIds = new List<int>();
			
			// The partners get the opposite sex of the player and a fixed outfit matching that
			// sex.
			if( UserData.m_user.sex == SexEnum.Woman )
			{
				friendUserData.sex = 0;
				
				friendUserData.avatar.itemIds.Add(30);
				friendUserData.avatar.itemIds.Add(1000000);
				friendUserData.avatar.itemIds.Add(2000020);
				friendUserData.avatar.itemIds.Add(3000000);
				friendUserData.avatar.itemIds.Add(4000030);
				friendUserData.avatar.itemIds.Add(5000010);
				friendUserData.avatar.itemIds.Add(6000000);
			}
			else
			{
				friendUserData.sex = 1;
				
				friendUserData.avatar.itemIds.Add(100020);
				friendUserData.avatar.itemIds.Add(1100000);
				friendUserData.avatar.itemIds.Add(2100020);
				friendUserData.avatar.itemIds.Add(3100060);
				friendUserData.avatar.itemIds.Add(4100000);
				friendUserData.avatar.itemIds.Add(5100070);
				friendUserData.avatar.itemIds.Add(6100080);
			}
			
			if( friendUserData.sex == 0 )
			{
				// i runs over 0 and 1, so the two partners get the first two names of each set.
				switch( i % 2 )
				{
				case 0:
					friendUserData.name = "のうえん一郎";
					break;
				case 1:
					friendUserData.name = "のうえん次郎";
					break;
				default:
					friendUserData.name = "のうえん太郎";
					break;
				}
			}
			else
			{
				switch( i % 2 )
				{
				case 0:
					friendUserData.name = "のうえん松子";
					break;
				case 1:
					friendUserData.name = "のうえん竹子";
					break;
				default:
					friendUserData.name = "のうえん花子";
					break;
				}
			}
			
			friendList.Add(friendUserData);
		}
	}
}
