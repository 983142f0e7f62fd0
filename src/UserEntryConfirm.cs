/*
 * Builds the last confirmation step of user registration, showing the name, birthday,
 * constellation, birth-year display choice and avatar taken from the parent UserEntryBase, with
 * yes and no buttons. Instantiate attaches the component under the parent's GUI and leaves it
 * inactive. setActive(true) builds the whole view through InitView, and setActive(false) destroys
 * it again, so the widgets exist only while the screen is shown. Yes sends a "register" request
 * through ApiRequest with the entered data, and getRequestUserEntry routes the reply to the end
 * intro screen, the player's own farm, or an error window. No returns to the birthday entry
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class UserEntryConfirm : MonoBehaviour
{
	// 各画像の Path
	public string[] textureImagePaths;
	/// <summary>
	/// Source textures, one per path in textureImagePaths; InitView loads them only to pack them
	/// into texMain, then sets each slot to null.
	/// </summary>
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangles returned by PackTextures, in the same order as textureImagePaths, so an index
	/// into the path array also selects that image's area in the atlas.
	/// </summary>
	public Rect[] rectUVs;
	/// <summary>
	/// Created in InitView for the atlas, then replaced by the background renderer's
	/// sharedMaterial, which is the one handed to the buttons.
	/// </summary>
	public Material baseMaterial = null;
	/// <summary>
	/// Material of the first text object, handed to each later text line; set in InitView and
	/// destroyed in setActive(false).
	/// </summary>
	public Material baseTextMaterial = null;
	/// <summary>
	/// Both lists are created in Init, and setActive(false) destroys and removes their items, so
	/// setActive(false) needs Init to have run.
	/// </summary>
	public List<Texture2D> listTexMain;
	public List<Material> listBaseMaterial;

  	// 生成が必要か否か
	public  bool 	initCreateFlag	= true;

	// メンバ
	public UserEntryBase parentBase { get; private set; }
	/// <summary>
	/// Root of every widget built by InitView; destroying it in setActive(false) removes all
	/// children at once.
	/// </summary>
	public GameObject	GUI			{ get; private set; }
	public GameObject	background	{ get; private set; }
	public GameObject	backBtn		{ get; private set; }
	public GameObject	yesBtn  	{ get; private set; }
	public GameObject	noBtn  		{ get; private set; }
	
	public GameObject	avatar		{ get; private set; }
	public GameObject	nameObj		{ get; private set; }
	public GameObject	wishObj		{ get; private set; }

	public GameObject autoTitle		{ get; private set; }
	public GameObject dateTitle		{ get; private set; }
	public GameObject proposeTitle	{ get; private set; }

	public GameObject 	dateText	{ get; private set; }
	public GameObject 	proposeText	{ get; private set; }

	public GameObject	birthText			{ get; private set; }
	public GameObject	constellationText	{ get; private set; }
	public GameObject	westernCalendarText	{ get; private set; }

	public GameObject	comment		{ get; private set; }

	/// <summary>
	/// Creates a GameObject named after the class under the parent's GUI, adds this component and
	/// calls Init, which deactivates it; the caller must call setActive(true) to build and show the
	/// view.
	/// </summary>
	public static UserEntryConfirm Instantiate( UserEntryBase parent )
	{
		GameObject obj = new GameObject ("UserEntryConfirm");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntryConfirm> ();
		obj.GetComponent<UserEntryConfirm> ().Init (parent);
		return obj.GetComponent<UserEntryConfirm>();
	}

	/// <summary>
	/// Stores the owning entry flow and creates the two resource lists; the object starts inactive,
	/// so nothing is visible until setActive(true).
	/// </summary>
	public void Init( UserEntryBase parent )
	{
		this.parentBase = parent;
		listTexMain 	= new List<Texture2D>();
		listBaseMaterial= new List<Material>();
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Releases the atlas and materials, then runs the close path of setActive, which destroys them
	/// again along with the list contents and the GUI root.
	/// </summary>
	public void OnDestroy()
	{
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}

	/// <summary>
	/// Not a cheap toggle: true rebuilds every widget and the atlas through InitView, and false
	/// destroys them, so each show starts from the current values on parentBase.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive (isActive);
		
		if (!isActive)
		{
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			// Walks from the end so RemoveAt(i) never shifts an entry that has yet to be visited.
			for( int i = listBaseMaterial.Count-1; i >= 0; i-- )
			{
				Destroy(listBaseMaterial[i]);
				listBaseMaterial.RemoveAt(i);
			}
			for( int i = listTexMain.Count-1; i >= 0; i-- )
			{
				Destroy(listTexMain[i]);
				listTexMain.RemoveAt(i);
			}
			Destroy (GUI);
		}
		else
		{
			InitView();
			// Runs after InitView, so loaded resources that nothing references any more may be
			// freed; the load indicator is then hidden.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	/// <summary>
	/// Builds the view in a fixed order. The window atlas and background come first, because every
	/// text line and the avatar are placed from the background's position and scale. The text
	/// lines, the avatar and the two buttons follow.
	/// </summary>
	public void InitView()
	{
		// create GUI
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> 	onMTextDelegate 	= new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMTexDelegate 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		Rect[] rectUV;
		int[] ids;
		int	fontSize = 0;
		string text = string.Empty;

		GUI = new GameObject( "GUI" );
		GUI.transform.parent = transform;
		
        this.initCreateFlag = false;

		#region create window
		
		// Index order matters: 0 is the window, 3 and 4 the yes button's pair, 5 and 6 the no
		// button's pair; the same indices pick atlas rectangles below.
		textureImagePaths = new string[]	{
												"Image/GUI/Window/window_019",
												"Image/null",
												"Image/null",
												"Image/GUI/Button/button_022_0",
												"Image/GUI/Button/button_022_1",
												"Image/GUI/Button/button_023_0",
												"Image/GUI/Button/button_023_1"
											};

		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = (Texture2D)Resources.Load (textureImagePaths [i]);
		}

		texMain = new Texture2D (0, 0);
		// Packs all loaded textures into one atlas with 1 pixel padding and at most 4096 pixels a
		// side; the returned rects are in UV space and follow the input order.
		rectUVs	= texMain.PackTextures (texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1f, 1f, 1f, 1f);

		// The source textures are dropped after packing; only the atlas in texMain is kept.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();

		rectUV = new Rect[1];
		// A new int[1] holds 0, so this picks the rectangle at index 0, the window image.
		ids = new int[1];
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, ids );
		background			= GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 10f ), rectUV, textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI, onMTexDelegate );
		background.layer	= 2;
		background.transform.parent = GUI.transform;
		// Later widgets take the material the background actually renders with.
		baseMaterial= background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		#endregion

		#region create comment
		
		fontSize = 66;
		text = "この内容でよろしいですか？";
		comment = GUI3DTextBase.Instantiate( 0, text, new Vector3(0,0,10), TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, onMTextDelegate, null );
		// Each text line starts at the background's position and is moved by half the background's
		// scale to its lower-left. It then goes up to a fraction of that height: 0.8 here, then
		// 0.7, 0.6, 0.5 and 0.4 for the following lines, all at 0.15 of the width. For a
		// background scale of 10 by 6, this line ends 1.5 right and 4.8 up from that corner.
		comment.transform.position	= background.transform.position;
		comment.transform.Translate( -background.transform.localScale.x / 2 , -background.transform.localScale.y / 2, 0 );
		// The -0.0001 on z keeps the text at a depth apart from the window.
		comment.transform.Translate( background.transform.localScale.x * 0.15f , background.transform.localScale.y * 0.8f , -0.0001f );
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		
		// The first text object is built with a null material; the material it ends up with is
		// reused for the following lines so they share one.
		baseTextMaterial= comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
	
		fontSize = 56;
		text = "名前 : " + parentBase.userName;
		nameObj = GUI3DTextBase.Instantiate( 0, text, new Vector3(0,0,10), TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, onMTextDelegate, baseTextMaterial );
		nameObj.transform.position	= background.transform.position;
		nameObj.transform.Translate( -background.transform.localScale.x / 2 , -background.transform.localScale.y / 2, 0 );
		nameObj.transform.Translate( background.transform.localScale.x * 0.15f , background.transform.localScale.y * 0.7f , -0.0001f );
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;

		fontSize = 56;
		text = "生年月日 : ";
		// The date is shown as year/month/day without zero padding, for example 1990/4/7.
		text += parentBase.birthDay.Year.ToString() + "/" + parentBase.birthDay.Month.ToString() + "/" + parentBase.birthDay.Day.ToString();
		birthText = GUI3DTextBase.Instantiate( 0, text, new Vector3(0,0,10), TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, onMTextDelegate, baseTextMaterial );
		birthText.transform.position	= background.transform.position;
		birthText.transform.Translate( -background.transform.localScale.x / 2 , -background.transform.localScale.y / 2, 0 );
		birthText.transform.Translate( background.transform.localScale.x * 0.15f , background.transform.localScale.y * 0.6f , -0.0001f );
		birthText.layer = 2;
		birthText.transform.parent = GUI.transform;
		
		fontSize = 56;
		text = "星座 : ";
		// The constellation is derived from parentBase.birthDay through CommonFunc, so it always
		// matches the date shown above.
		text += CommonFunc.Instance().getgetConstellationName( CommonFunc.Instance().getConstellationKind( parentBase.birthDay ) );
		
		constellationText = GUI3DTextBase.Instantiate( 0, text, new Vector3(0,0,10), TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, onMTextDelegate, baseTextMaterial );
		constellationText.transform.position	= background.transform.position;
		constellationText.transform.Translate( -background.transform.localScale.x / 2 , -background.transform.localScale.y / 2, 0 );
		constellationText.transform.Translate( background.transform.localScale.x * 0.15f , background.transform.localScale.y * 0.5f, -0.0001f );
		constellationText.layer = 2;
		constellationText.transform.parent = GUI.transform;

		fontSize = 56;
		text = "生まれた年の表示 : ";
        // Picks one of two labels from westernCalendarFlag, the same flag that OnYes sends as bp.
        if( parentBase.westernCalendarFlag )
            text += "表示する";
        else
            text += "表示しない";
        westernCalendarText = GUI3DTextBase.Instantiate( 0, text, new Vector3(0,0,10), TextAnchor.MiddleLeft, TextAlignment.Left, fontSize, Color.black, onMTextDelegate, baseTextMaterial );
		westernCalendarText.transform.position	= background.transform.position;
		westernCalendarText.transform.Translate( -background.transform.localScale.x / 2 , -background.transform.localScale.y / 2, 0 );
		westernCalendarText.transform.Translate( background.transform.localScale.x * 0.15f , background.transform.localScale.y * 0.4f , -0.0001f );
		westernCalendarText.layer = 2;
		westernCalendarText.transform.parent = GUI.transform;

		#endregion
		
		#region create avatar
		
		// The avatar prefab is set up with the entered wear and sex, and PlayAtStart and EndFrame
		// are set before it is placed.
		avatar = Instantiate(Resources.Load("Prefab/Avatar" )) as GameObject;
		avatar.GetComponent<AvatarBase>().Init(parentBase.userWear, parentBase.userSex, string.Empty);
		avatar.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
		avatar.GetComponent<AvatarBase>().m_sprite.EndFrame = 0f;

		// Scaled to 0.6 of the GUI scale, then moved from the background's position by a third of
		// its width to the right and half its height down.
		avatar.transform.localScale = new Vector3(gameData.m_ScaleGUI * 0.6f, gameData.m_ScaleGUI * 0.6f, 1 );
		avatar.transform.position	 	 = background.transform.position;
		avatar.transform.Translate( background.transform.localScale.x / 3 , -background.transform.localScale.y / 2, -0.0001f );
		avatar.layer = 2;
		avatar.transform.parent = GUI.transform;
		avatar.GetComponent<AvatarBase>().checkOccupyTexture(parentBase.userWear);
		avatar.GetComponent<AvatarBase>().setAnimationTexture(null);
		
		#endregion
		
		#region create buttons
		
		// Press feedback: down shows texture 1, and up or exit go back to 0.
		onMTexDelegate.onDown 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onMTexDelegate.onUp 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );
		onMTexDelegate.onExit 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		// onUpAsButton is swapped between the two Instantiate calls: the yes button is built while
		// it holds OnYes, the no button while it holds OnNo.
		onMTexDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnYes );
		
		rectUV = new Rect[2];
		// Indices 3 and 4 give two rectangles, and the path at the first index is passed with
		// them.
		ids = new int[]{ 3, 4 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids );
		yesBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rectUV,
															textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI,
															onMTexDelegate);
		
		// Both buttons sit at a height of 0.2, with yes at x 0.45 and no at x 0.2, at the
		// background's depth and 0.0001 in front of it.
		yesBtn.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.45f, 0.2f, background.transform.position.z ) );
        yesBtn.transform.Translate( 0, 0, -0.0001f );
		yesBtn.transform.parent = GUI.transform;
		
		onMTexDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNo );
		
		rectUV = new Rect[2];
		ids = new int[]{ 5, 6 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids );
		noBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rectUV,
												textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI, onMTexDelegate);

		noBtn.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.2f, 0.2f, background.transform.position.z ) );
        noBtn.transform.Translate( 0, 0, -0.0001f );
		noBtn.transform.parent = GUI.transform;

		// All handlers are cleared once both buttons exist.
		onMTexDelegate.onDown 			= null;
		onMTexDelegate.onUp 			= null;
		onMTexDelegate.onExit 			= null;
		onMTexDelegate.onUpAsButton 	= null;
		
		AppManager.GetAppManager ().loadMaskActive (false);

		#endregion
	}

	/// <summary>
	/// Confirms the entry: it shows the indicator, resets the pressed texture and sends a
	/// "register" request whose reply arrives in getRequestUserEntry.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		int	flag;
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnBtn");

		// Every value is sent as a string: sex as its enum number, the birthday as by, bm and bd,
		// bp as 1 when westernCalendarFlag is set and 0 otherwise, and avatar as the comma list of
		// item ids.
		Hashtable param = new Hashtable();
		param.Add("name",	parentBase.userName);
		
		string sex = ((int)parentBase.userSex).ToString();
		param.Add("sex",		sex);

		param.Add("by",	parentBase.birthDay.Year.ToString() );
		param.Add("bm",	parentBase.birthDay.Month.ToString() );
		param.Add("bd",	parentBase.birthDay.Day.ToString() );
		flag = 0;
		if( parentBase.westernCalendarFlag )
			flag = 1;
		param.Add("bp",	flag.ToString()  );

		string avatarData = string.Empty;
		foreach( int id in parentBase.userWear.itemIds )
		{
			avatarData += id.ToString() + ",";
		}
		// Drops the trailing comma, so the list reads "id,id,id". If itemIds is empty, avatarData
		// stays empty.
		if( avatarData.Length > 0 )
			avatarData = avatarData.Remove( avatarData.Length -1, 1 );

		param.Add("avatar",	avatarData.ToString() );

		SingletonMonoBehaviour<ApiRequest>.Instance.Request ("register", param, getRequestUserEntry);
	}
	/// <summary>
	/// Goes back one step: it tears down this view and shows the birthday screen.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		gui.ChangeTexture (0);
		setActive(false);
		parentBase.userEntryBirthday.setActive (true);
	}

	/// <summary>
	/// Goes back to the name input screen the same way OnNo goes back to the birthday screen.
	/// </summary>
	public void OnBack(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		gui.ChangeTexture (0);
		setActive(false);
		parentBase.userEntryInputName.setActive (true);
	}
	
	public void OnBtnDown (GUI3DTextureBase gui)
	{
		gui.ChangeTexture (1);
	}
	public void OnBtnUp (GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}
	public void OnBtnExit (GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
	}
	
	/// <summary>
	/// Handles the register reply. If serverRequestState rejects the result, it returns at once and
	/// leaves on the indicator that OnYes showed.
	/// </summary>
	public void getRequestUserEntry(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestUserEntry");
		
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
			return;

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// Only OK is taken into this branch; the name-error case is handled in the else switch
		// below. OK is expected to carry "user_id" and "name" in the body; a missing key throws here.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ApiDefine.ServerResponse.OK)
		{
			// The body is parsed with MiniJSON, and the returned id and name are stored on the
			// user.
			System.Collections.IDictionary data = (System.Collections.IDictionary) MiniJSON.Json.Deserialize(result.text);
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			
			userData.m_user.setId(int.Parse(data["user_id"].ToString()));
			userData.m_user.setName(data["name"].ToString());
			
			// The indicator is shown again before this view is torn down; the end intro's
			// setActive(true) hides it once its view is built.
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			setActive(false);
			parentBase.userEntryEndIntro.setActive(true);
		}
		else
		{
			// For every non-OK code the request state is reset, then a single error window gets a
			// message and a close handler chosen by the code.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMTexDelegate 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string explainText = string.Empty;

			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			// A user who is already registered skips the error window and goes to their own farm,
			// using the id already in userData.
			case (int)ApiDefine.ServerResponse.USER_ALREADY_SET:
			{
				AppGameData gameData = AppFunc.Instance().getGameData();
				AppUserData userData = AppFunc.Instance().getUserData();
				
				gameData.setSelectFarmType(FarmType.Own);
				gameData.setSelectUserId(userData.m_user.id);
				CommonFunc.Instance().changeScene("MainFarm", true, true);
				return;
			}
			case (int)ApiDefine.ServerResponse.NG_USER://name
			{
				System.Collections.IDictionary data = (System.Collections.IDictionary) MiniJSON.Json.Deserialize(result.text);
				
				// Only the three listed reasons set a message. Any other value leaves explainText
				// empty. Closing the window keeps this screen open, so the player can go back to
				// the name input.
				switch(int.Parse(data["name_error"].ToString()))
				{
				case (int)ApiDefine.ServerNgUserReason.NONE:
					explainText = "名前が入力されていません";
					break;
				case (int)ApiDefine.ServerNgUserReason.NAME_OVER:
					explainText = "入力文字数がオーバーしています";
					break;
				case (int)ApiDefine.ServerNgUserReason.CENSOR_OVER:
					explainText = "NGワードが含まれています";
					break;
				}
				onMTexDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
				};
				break;
			}
			// A name that is already taken sends the player back to name input with
			// onceAgainInputNameFlag set, after this view is destroyed.
			case (int)ApiDefine.ServerResponse.DUPLICATE_USER_NAME://name
			{
				
				CommonFunc.Instance().debugLog("entry name");
				
				explainText = "すでに使われている名前です";
				
				onMTexDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					setActive(false);			
					parentBase.onceAgainInputNameFlag = true;
					parentBase.userEntryInputName.setActive (true);
					return;
				};
				break;
			}
			// A bad birthday only closes the window; the player stays here and can press No to
			// return to the birthday screen.
			case (int)ApiDefine.ServerResponse.NG_BIRTHDAY://birth
			{
				CommonFunc.Instance().debugLog("entry birth");
				
				explainText = "生年月日が正しい日付ではありません";
				
				onMTexDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					return;
				};
				break;
			}
			// Any other code shows a generic error, and closing it loads the Title scene.
			default:	// それ以外はエラー
				explainText = "エラーが発生しました";
				onMTexDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					CommonFunc.Instance().changeScene("Title", true, true);
					return;
				};
				break;
			}		
			// The window is filled and raised after the switch; USER_ALREADY_SET never reaches
			// here because it returns first.
			AppManager.GetAppManager().errorWnd.ChangeExplain(explainText);
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMTexDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
