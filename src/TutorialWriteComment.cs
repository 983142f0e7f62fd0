/*
 * Runs the tutorial step that teaches the player to post a comment on a friend's bulletin board.
 * Activating it builds its own 3D GUI (background, speech frame, speech text, skip button) from
 * textures packed into one atlas, and creates dummy friend data. Update then acts as a state
 * machine: each handled Scene value runs once, drives the parent's friend list, friend popup,
 * bulletin board or popup objects, hands them the next Scene value, and drops back to Wait.
 * setActive(true) must run before Update reaches any step, because the steps use skipBtn and the
 * friend list that InitView creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialWriteComment : MonoBehaviour {
	/// <summary>
	/// Update acts only on non-Wait values, and every handled value is reset to Wait, so one
	/// assignment runs its step exactly once.
	/// </summary>
	public Scene scene;

	/// <summary>
	/// The order of these paths fixes the indexes used everywhere else, because texBase and rectUVs
	/// follow the same order.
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
	public List<FriendUser> friendList;

//-------
// プロパティ
//-------
	public TutorialBase parentBase{
		get;
		private set;
	}
	public GameObject GUI{
		get;
		private set;
	}
	public GameObject background{
		get;
		private set;
	}
	public GameObject serifBG{
		get;
		private set;
	}
	public GameObject serif{
		get;
		private set;
	}
	public GameObject skipBtn{
		get;
		private set;
	}
//----------
// インスタンス生成
//----------
	public static TutorialWriteComment Instantiate( TutorialBase parent ){
		GameObject obj = new GameObject( "TutorialWriteComment" );

		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<TutorialWriteComment>();
		// Init deactivates the object, so Update does not run until setActive(true) builds the
		// view.
		obj.GetComponent<TutorialWriteComment>().Init( parent );

		return obj.GetComponent<TutorialWriteComment>();
	}
//----------
// 初期化
//----------
	public void Init( TutorialBase parent ){
		scene = Scene.Wait;
		parentBase = parent;
		textSerif = string.Empty;

		friendList = new List<FriendUser>();		// フレンドリスト

		this.gameObject.SetActive(false);
	}

//----------
// 解放
//----------
	public void OnDestroy(){
		// Releases the atlas and materials created at runtime, then runs the deactivation path,
		// which also destroys the GUI tree.
		Destroy( texMain );
		Destroy( baseMaterial );
		Destroy( baseTextMaterial );

		setActive(false);
	}
	public void setActive( bool isActive ){
		this.gameObject.SetActive(isActive);

		// Deactivating destroys everything InitView created, and activating rebuilds all of it, so
		// each activation starts from a fresh GUI.
		if( !isActive ){
			Destroy( texMain );
			Destroy( baseMaterial );
			Destroy( baseTextMaterial );
			Destroy( GUI );
		}
		else{
			InitView();
			
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator( false, IndicatorColorKind.White );
		}
	}
//----------
// 表示の初期化
//----------
	public void InitView(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> baseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		Rect[] setRect;
		int[] spriteIndex;
		Vector3 position = new Vector3( 0, 0, 0 ); 

		GUI = new GameObject( "GUI" );
		GUI.transform.parent = this.transform;

		// 画像読込
		textureImagePaths = new string[5] { "Image/image_base",
											"Image/GUI/Parts/parts_098",
											"Image/GUI/Parts/parts_086",
											"Image/GUI/Button/button_227_0",
											"Image/GUI/Button/button_227_1"
											};
		
		texBase = new Texture2D[ textureImagePaths.Length ];
		
		for( int idx = 0; idx < textureImagePaths.Length; idx++ ){
			texBase[idx] = (Texture2D)Resources.Load( textureImagePaths[idx] );
		}
		
		texMain = new Texture2D( 0, 0 );
		// PackTextures returns one UV rect per input texture in input order, with 1 pixel padding
		// and a 4096 maximum size, so rectUVs[i] belongs to textureImagePaths[i].
		rectUVs = texMain.PackTextures( texBase, 1, 4096, false );
		
		baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color( 1, 1, 1, 1 );
		
		// Once packed, the source textures are no longer referenced here, so they can be collected
		// and unloaded.
		for( int idx = 0; idx < textureImagePaths.Length; idx++ ){
			texBase[idx] = null;
		}
		
		System.GC.Collect();


		// ベースの作成
		setRect = new Rect[1];
		// new int[1] holds 0, so the background uses atlas entry 0, the first path.
		spriteIndex = new int[1];
		setRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, spriteIndex );

		background = GUI3DTextureBase.Instantiate( 0, new Vector3( 0.0f, 0f, 6f), setRect, textureImagePaths[ spriteIndex[0] ], 
													baseMaterial, gameData.m_ScaleGUI,
													baseDelegate,
													GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		background.layer = 2;
		background.transform.parent = GUI.transform;
		
		// マテリアルを統一
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		background.SetActive(false);
		
		// セリフ枠の背景
		setRect = new Rect[1];
		spriteIndex = new int[]{ 1 };
		setRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, spriteIndex );
		serifBG = GUI3DTextureBase.Instantiate( 0, position, setRect, textureImagePaths[ spriteIndex[0] ], 
											 	baseMaterial, gameData.m_ScaleGUI,
											 	baseDelegate,
											 	GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		serifBG.transform.position = background.transform.position;
		// Moves to the background's bottom-left corner, slightly toward the camera in z, then up
		// by 20% of its height. Example: a 10 by 8 background gives -5,-4, then +5,+1.6, so the
		// frame centre sits 2.4 below the background centre.
		serifBG.transform.Translate( -(background.transform.localScale.x / 2f), -(background.transform.localScale.y / 2f), -0.0001f );
		float x = background.transform.localScale.x * 0.5f;
		float y = background.transform.localScale.y * 0.2f;	
		serifBG.transform.Translate( x, y, 0 );
		serifBG.transform.parent = GUI.transform;
		
		//セリフ
		int fontSize = 52;
		string initStr = string.Empty;
		
		serif = GUI3DTextBase.Instantiate( 0, initStr, position,
										  TextAnchor.UpperLeft, TextAlignment.Left, fontSize, Color.black,
										  textDelegate, null );
		serif.transform.position = serifBG.transform.position;
		serif.transform.Translate( -(serifBG.transform.localScale.x / 2f), -(serifBG.transform.localScale.y / 2f), -0.0001f );
		// Puts the text's anchor at 3% of the frame width and 70% of its height, measured from the
		// frame's bottom-left corner. setTutorPos later uses 5% instead.
		x = serifBG.transform.localScale.x * 0.03f;
		y = serifBG.transform.localScale.y * 0.7f;
		serif.transform.Translate( x, y, 0 );
		serif.transform.parent = GUI.transform;
		serif.layer = 2;

		//スキップ
		baseDelegate.onDown = OnBtnDown;
		baseDelegate.onUp = OnBtnUp;
		baseDelegate.onExit = OnBtnExit;
		baseDelegate.onUpAsButton = OnSkip;
		
		setRect = new Rect[2];
		// Entries 3 and 4 are the button's two images. OnBtnDown switches to the second image and
		// OnBtnUp/OnBtnExit switch back to the first.
		spriteIndex = new int[]{ 3, 4 };
		setRect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, spriteIndex );
		skipBtn = GUI3DTextureBase.Instantiate( 0, new Vector3( 0, 0, -1f ), setRect, textureImagePaths[ spriteIndex[0] ], 
											 	baseMaterial, gameData.m_ScaleGUI,
											 	baseDelegate,
											 	GUIDefine.GUIAnchor.MiddleCenter,false,-1);
		skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3( 1f, 0f, serifBG.transform.position.z ) );
		// Enlarges the button by 10%, then shifts it left by half its width and up by half its
		// height. Example: a 2 by 1 scale becomes 2.2 by 1.1, then moves -1.1 and +0.55.
		skipBtn.transform.localScale = new Vector3( (skipBtn.transform.localScale.x * 1.1f),
														  skipBtn.transform.localScale.y * 1.1f,
			                                              skipBtn.transform.localScale.z );

		skipBtn.transform.Translate( -(skipBtn.transform.localScale.x / 2f), (skipBtn.transform.localScale.y / 2f), 0 );
		
		skipBtn.transform.parent = GUI.transform;


		baseDelegate.onDown = null;
		baseDelegate.onUp = null;
		baseDelegate.onExit = null;
		baseDelegate.onUpAsButton = null;

		// ***** ここから下個別の処理
		InitFriendUserList();

		parentBase.tutoFriendList.setActive( true );
		parentBase.tutoFriendList.setTutoWriteComment000( friendList );
		
		// ポップアップ
		parentBase.tutoPopup.setActive(true);
		
		text1 = "リストに並んでいるほかの\nユーザーをタップすると、\n\n友達コマンドが現れます。\n\n友達コマンドの中の「掲示板」を\nタップしてください。";
		text2 = string.Empty;
		text3 = string.Empty;
		text4 = string.Empty;
		
		// The popup receives Scene_010 as the step that follows it.
		parentBase.tutoPopup.setTutoWriteComment000( Scene.Scene_010, text1, text2, text3, text4 );
		parentBase.tutoPopup.Rise();

		// メッセージ
		textSerif = string.Empty;
		// Passing false hides both the speech frame and its text.
		setTutorPos( TutorSerifKind.Down, textSerif, false );

		skipBtn.SetActive(false);
	}

//----------
// シーンの進行
//----------
	void Update(){
		// The checks are separate ifs, but each branch ends at Wait, so at most one step runs per
		// frame. The chain is 010, friend list (given 020), friend popup (030), bulletin board
		// (040), board (060), popup (070), board (080), friend list (999). Scene_000 and Scene_050
		// only hide the skip button.
		if( scene == Scene.Scene_000 ){
			CommonFunc.Instance().debugLog("000");

			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_010 ){
			CommonFunc.Instance().debugLog("010");

			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendList.setTutoWriteComment010( Scene.Scene_020 );

			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_020 ){
			CommonFunc.Instance().debugLog("020");
			
			parentBase.tutoFriendListPopup.setTutoWriteComment020( Scene.Scene_030 );
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_030 ){
			CommonFunc.Instance().debugLog("030");
			
			parentBase.tutoFriendListPopup.Hide();
			parentBase.tutoFriendList.setActive( false );
			parentBase.tutoBBS.setActive( true );
			// friendList[1] is the first dummy friend, because index 0 holds the player.
			parentBase.tutoBBS.setTutoWriteComment030( friendList[1] );
			
			parentBase.tutoPopup.setActive(true);			
			// The popup text includes that friend's name twice.
			text1 = "ここが掲示板です。\n\nここには" +  friendList[1].name + "さんと\n" +  friendList[1].name + "さんの友人が\n自由にコメントを投稿できます。\n\nそれではコメントを\n投稿してみましょう。\n書き込むボタンをタップすると、\nソフトキーボードが出てきます。";
			text2 = string.Empty;
			text3 = string.Empty;
			text4 = string.Empty;
			
			parentBase.tutoPopup.setTutoWriteComment030( Scene.Scene_040, text1, text2, text3, text4 );
			parentBase.tutoPopup.Rise();

			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}		
		if( scene == Scene.Scene_040 ){
			CommonFunc.Instance().debugLog("040");
			
			parentBase.tutoPopup.Hide();
			parentBase.tutoBBS.setTutoWriteComment040( Scene.Scene_060 );
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_050 ){
			CommonFunc.Instance().debugLog("050");
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_060 ){
			CommonFunc.Instance().debugLog("060");

			parentBase.tutoPopup.setActive(true);			
			text1 = "これで投稿ができました。\n\n他の人への挨拶や雑談、\nプレゼント希望など\n\n好きなことを書き込んで\n活用しましょう！\n\nそれでは農園に戻りましょう。";
			text2 = string.Empty;
			text3 = string.Empty;
			text4 = string.Empty;
			
			parentBase.tutoPopup.setTutoWriteComment060( Scene.Scene_070, text1, text2, text3, text4 );
			parentBase.tutoPopup.Rise();

			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}		
		if( scene == Scene.Scene_070 ){
			CommonFunc.Instance().debugLog("070");
			
			parentBase.tutoPopup.Hide();			
			parentBase.tutoBBS.setTutoWriteComment070( Scene.Scene_080 );

			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_080 ){
			CommonFunc.Instance().debugLog("080");

			parentBase.tutoBBS.setActive( false );
			parentBase.tutoFriendList.setActive( true );
			// The friend list gets the whole list again and Scene_999 as its next step.
			parentBase.tutoFriendList.setTutoWriteComment080( Scene.Scene_999, friendList );

			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		if( scene == Scene.Scene_999 ){
			CommonFunc.Instance().debugLog("999");

			textSerif = string.Empty;
			setTutorPos( TutorSerifKind.Down, textSerif, false );

			skipBtn.SetActive(false);
			// Tells the parent through gerServerTutoEnd that this step has finished.
			parentBase.gerServerTutoEnd();
			scene = Scene.Wait;
		}
	}
//-------
// ボタンのイベント
//-------
	public void OnBtnDown( GUI3DTextureBase gui ){
		gui.ChangeTexture(1);
	}
	public void OnBtnUp( GUI3DTextureBase gui ){
		gui.ChangeTexture(0);
	}
	public void OnBtnExit( GUI3DTextureBase gui ){
		gui.ChangeTexture(0);
	}
	/// <summary>
	/// Restores the normal image, plays the tap sound, then raises the parent's skip popup
	/// configured for this tutorial.
	/// </summary>
	public void OnSkip( GUI3DTextureBase gui ){
		gui.ChangeTexture(0);
		
		// SE
		SoundPlayer.instance.playSE("tap");
		
		parentBase.tutoSkipPop.setActive(true);
		parentBase.tutoSkipPop.setWriteComment();
		parentBase.tutoSkipPop.Rise();		
	}
//----------
// フレンドリストの作成
//----------
	public void InitFriendUserList(){
		// Clearing first means repeated activations rebuild the list instead of adding to it.
		this.friendList.Clear();

		AppUserData userData = AppFunc.Instance().getUserData();

		// Entry 0 copies the current player's data, with friendship set to 0.
		FriendUser user = new FriendUser();
		user.user_id = userData.m_user.id;
		user.name = userData.m_user.name;
		user.level = userData.m_user.level;
		user.klevel = userData.m_user.marriyLevel;
		user.last_login_dttm = userData.m_user.lastLoginDttm;
		user.friendship = 0;
		user.sex = (int)userData.m_user.sex;
		user.couple_idx = userData.m_user.coupleIdx;
		user.proposal_cnt = userData.m_user.proposeNum;
		user.avatar = userData.m_wearAvatar;
		friendList.Add( user );		

		// 自分を除く２ユーザー分のデータを作成
		for( int idx = 0; idx < 2; idx++){
			FriendUser friend = new FriendUser();
			friend.user_id = 0;
			friend.level = 20;
			friend.klevel = 40;
			friend.last_login_dttm = string.Empty;
			friend.friendship = 0;
			friend.proposal_cnt = 0;
			
			if( idx < 2 ){	// ペアリング対象外
				friend.couple_idx = -1;
			}
			else{	// ペアリング対象（男は１以上、女は１以下）
				friend.couple_idx = idx;
			}

			// アバター情報の作成
			friend.avatar = new UserWearAvatar();	
			friend.avatar.itemIds = new List<int>();
			friend.avatar.seriesIds = new List<int>();

			// Even idx gives sex 0 and odd idx gives sex 1, each with a fixed list of seven item
			// ids for its avatar.
			if( (idx % 2) == 0 ){
				friend.sex = 0;
				
				friend.avatar.itemIds.Add( 30 );
				friend.avatar.itemIds.Add( 1000000 );
				friend.avatar.itemIds.Add( 2000020 );
				friend.avatar.itemIds.Add( 3000000 );
				friend.avatar.itemIds.Add( 4000030 );
				friend.avatar.itemIds.Add( 5000010 );
				friend.avatar.itemIds.Add( 6000000 );						
			}
			else{
				friend.sex = 1;

				friend.avatar.itemIds.Add(  100020 );
				friend.avatar.itemIds.Add( 1100000 );
				friend.avatar.itemIds.Add( 2100020 );
				friend.avatar.itemIds.Add( 3100060 );
				friend.avatar.itemIds.Add( 4100000 );
				friend.avatar.itemIds.Add( 5100070 );
				friend.avatar.itemIds.Add( 6100080 );
			}

			// ユーザー名
			if( friend.sex == 0 ){
				switch ( (int)( idx / 2 ) ){
				case 0:
					friend.name = "のうえん一郎";
					break;
				case 1:
					friend.name = "のうえん次郎";
					break;
				default:
					friend.name = "のうえん太郎";
					break;
				}
			}
			else{
				switch ( (int)( idx / 2 ) ){
				case 0:
					friend.name = "のうえん松子";
					break;
				case 1:
					friend.name = "のうえん竹子";
					break;
				default:
					friend.name = "のうえん花子";
					break;
				}
			}


			friendList.Add( friend );
		}
	}
//--------
// 列挙型
//--------
	public enum TutorSerifKind{
		Up = 0,
		Down,
	}
	/// <summary>
	/// Values are in step order. Wait is the idle value that Update ignores.
	/// </summary>
	public enum Scene{
		Scene_000	= 0,
		Scene_010,
		Scene_020,
		Scene_030,
		Scene_040,
		Scene_050,
		Scene_060,
		Scene_070,
		Scene_080,
		Scene_999,
		Wait,
	}
//---------
// セリフの配置
//---------
	public void setTutorPos(TutorSerifKind kind,string text, bool isActive){
		// セリフ枠の位置
		float scaler = 0f;
		float x;
		float y;
		float size = 0f;

		// The frame and text are shown or hidden together, and both are repositioned either way.
		serifBG.SetActive( isActive );
		serif.SetActive( isActive );

		// Down puts the frame centre at 20% of the background height from its bottom edge, and Up
		// puts it at 85%. Example: with height 8, Down gives 1.6 and Up gives 6.8.
		if( kind == TutorSerifKind.Down ){
			scaler = 0.2f;
		}
		else if( kind == TutorSerifKind.Up ){
			scaler = 0.85f;
		}

		// セリフ枠の位置
		serifBG.transform.position = background.transform.position;
		serifBG.transform.Translate( -(background.transform.localScale.x / 2f), -(background.transform.localScale.y / 2f), -0.0001f );
		x = background.transform.localScale.x * 0.5f;
		y = background.transform.localScale.y * scaler;	
		serifBG.transform.Translate( x, y, 0 );
		
		// セリフ位置
		serif.GetComponent<GUI3DTextBase>().ChangeText( text );
		serif.transform.position = serifBG.transform.position;
		serif.transform.Translate( -(serifBG.transform.localScale.x / 2f), -(serifBG.transform.localScale.y / 2f), -0.0001f );
		x = serifBG.transform.localScale.x * 0.05f;
		y = serifBG.transform.localScale.y * 0.7f;
		serif.transform.Translate( x, y, 0 );
		
	}
}
