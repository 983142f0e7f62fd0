/*
 * Shows the closing screen of user registration: a window with a tutor image, a speech balloon
 * carrying a message, and a next button that takes the new user to their own farm. As on the
 * confirm screen, Instantiate leaves it inactive. setActive(true) packs the images into one atlas
 * and builds every widget, and setActive(false) destroys the atlas, materials and GUI.
 * getRequestUData handles a server reply: OK goes to the main farm, and any other code raises an
 * error window that returns to Title.
 */
using UnityEngine;
using System.IO;

public class UserEntryEndIntro : MonoBehaviour
{
	// 各画像の Path
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV areas in the atlas, in the order of textureImagePaths: 0 window, 1 tutor, 2 balloon, 3
	/// and 4 the next button.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

  	// 生成が必要か否か
	public  bool 	initCreateFlag	= true;

	// メンバ
	public UserEntryBase parentBase { get; private set; }
	public GameObject	GUI			{ get; private set; }
	public GameObject	background	{ get; private set; }
	public GameObject	tutor		{ get; private set; }
	public GameObject	balloon		{ get; private set; }
	public GameObject	comment  	{ get; private set; }
	public GameObject	nextBtn  	{ get; private set; }

	/// <summary>
	/// Parents a new object under the parent's GUI and calls Init, which deactivates it; nothing is
	/// built until setActive(true).
	/// </summary>
	public static UserEntryEndIntro Instantiate( UserEntryBase parent )
	{
		GameObject obj = new GameObject ("UserEntryEndIntro");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntryEndIntro> ();
		obj.GetComponent<UserEntryEndIntro> ().Init (parent);
		return obj.GetComponent<UserEntryEndIntro>();
	}

	public void Init( UserEntryBase parent )
	{
		this.parentBase = parent;
		gameObject.SetActive (false);
	}
	
	public void OnDestroy()
	{
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}

	/// <summary>
	/// true builds the view and then hides the load indicator that the confirm screen left on;
	/// false destroys the atlas, both materials and the GUI root with all its widgets.
	/// </summary>
	public void setActive( bool isActive )
	{
		gameObject.SetActive (isActive);
		
		if (!isActive)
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
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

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
		
		textureImagePaths = new string[]	{
												"Image/GUI/Window/window_019",
												"Image/GUI/Parts/parts_086",
												"Image/GUI/Parts/parts_085",
												"Image/GUI/Button/button_182_0",
												"Image/GUI/Button/button_182_1"
											};

		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = (Texture2D)Resources.Load (textureImagePaths [i]);
		}

		texMain = new Texture2D (0, 0);
		// All five textures become one atlas with padding 1 and at most 4096 pixels a side; rect i
		// belongs to path i.
		rectUVs	= texMain.PackTextures (texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1f, 1f, 1f, 1f);

		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();

		rectUV = new Rect[1];
		ids = new int[1];
		// ids holds 0 by default, which selects the window rectangle.
		rectUV = CommonFunc.Instance().getGUI3DRectArray( rectUVs, ids );
		background			= GUI3DTextureBase.Instantiate( 0, new Vector3( 0f, 0f, 10f ), rectUV, textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI, onMTexDelegate );
		background.layer	= 2;
		background.transform.parent = GUI.transform;
		// The tutor, balloon and button are then built with the background's own material.
		baseMaterial= background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		#endregion
		
		#region create comment

		rectUV = new Rect[1];
		ids = new int[]{ 1 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids );
		tutor = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), rectUV,
														textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI,
														onMTexDelegate);
		// The tutor goes to (0.2, 0.5) and the balloon to (0.5, 0.75) through setGUI3DPosition,
		// both at the background's depth and 0.0001 in front of it.
		tutor.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.2f, 0.5f, background.transform.position.z ) );
		tutor.transform.Translate( 0, 0, -0.0001f );
		tutor.layer = 2;
		tutor.transform.parent = GUI.transform;

		rectUV = new Rect[1];
		ids = new int[]{ 2 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids );
		balloon = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), rectUV,
														textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI,
														onMTexDelegate);
		balloon.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 0.5f, 0.75f, background.transform.position.z ) );
		balloon.transform.Translate( 0, 0, -0.0001f );
		balloon.layer = 2;
		balloon.transform.parent = GUI.transform;

		fontSize = 60;
		text = "これから農園婚活がんばってね！";
		comment = GUI3DTextBase.Instantiate( 0, text, new Vector3(0,0,10), TextAnchor.MiddleCenter, TextAlignment.Left, fontSize, Color.black, onMTextDelegate, null );
		// The text takes the balloon's position with a MiddleCenter anchor, so it is centered on
		// the balloon, and is pulled slightly in front of it.
		comment.transform.position	= balloon.transform.position;
		comment.transform.Translate( 0 , 0, -0.0001f );
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		
		baseTextMaterial= comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		#endregion
		#region create buttons
		
		onMTexDelegate.onDown 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown( OnBtnDown );
		onMTexDelegate.onUp 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp( OnBtnUp );
		onMTexDelegate.onExit 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit( OnBtnExit );
		// The next button gets press feedback (texture 1 on down, 0 on up or exit) and OnNext on
		// release.
		onMTexDelegate.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton( OnNext );
		
		rectUV = new Rect[2];
		ids = new int[]{ 3, 4 };
		rectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ids );
		nextBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rectUV,
															textureImagePaths[ids[0]], baseMaterial, gameData.m_ScaleGUI,
															onMTexDelegate);
		
		nextBtn.transform.position	= CommonFunc.Instance().setGUI3DPosition( new Vector3( 1f, 1f, background.transform.position.z ) );
		// Placed at (1, 1), then moved by half its own scale down and to the left.
		nextBtn.transform.Translate( -nextBtn.transform.localScale.x / 2, -nextBtn.transform.localScale.y / 2, -0.0001f );
		nextBtn.transform.parent = GUI.transform;
		
		// Handlers are cleared once the button is built.
		onMTexDelegate.onDown 			= null;
		onMTexDelegate.onUp 			= null;
		onMTexDelegate.onExit 			= null;
		onMTexDelegate.onUpAsButton 	= null;
		
		AppManager.GetAppManager ().loadMaskActive (false);

		#endregion
	}
	
	/// <summary>
	/// Selects the player's own farm using the user id in userData, which getRequestUserEntry sets
	/// before showing this screen, then loads MainFarm; no request is sent.
	/// </summary>
	private void OnNext(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		gameData.setSelectFarmType(FarmType.Own);
		gameData.setSelectUserId(userData.m_user.id);

		CommonFunc.Instance().changeScene("MainFarm", true, true);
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
	/// Reply handler that returns early if serverRequestState rejects the result; OK selects the
	/// own farm and loads MainFarm, the same path OnNext takes.
	/// </summary>
	public void getRequestUData(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestUData");
		
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
			return;

		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == (int)ApiDefine.ServerResponse.OK)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);

			AppGameData gameData = AppFunc.Instance().getGameData();
			AppUserData userData = AppFunc.Instance().getUserData();
			
			gameData.setSelectFarmType(FarmType.Own);
			gameData.setSelectUserId(userData.m_user.id);

			CommonFunc.Instance().changeScene("MainFarm", true, true);
		}
		else
		{
			// Every non-OK code gets the same generic message, and closing the window loads Title.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMTexPropose 		= new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string explainText = string.Empty;

			// それ以外はエラー
			explainText = "エラーが発生しました";
			onMTexPropose.onUpAsButton = delegate(GUI3DTextureBase g) {
											SingletonAudio<SoundPlayer>.instance.playSE("back");
											AppManager.GetAppManager().errorWnd.Hide();
											CommonFunc.Instance().changeScene("Title", true, true);
											return;
			};
			AppManager.GetAppManager().errorWnd.ChangeExplain(explainText);
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMTexPropose);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
