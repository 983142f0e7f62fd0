/*
 * Shows a popup for viewing and editing a user's greeting comment, attached either to a
 * bulletin-board parent or a home parent. Instantiate creates an inactive object, and
 * setActive(true) builds the whole view in InitView and hides the parent's short menu. setInfo
 * fills in the comment and, when the viewed user is not the current user, disables editing. Rise
 * and Hide set the slide state that Update plays out each frame, and Update also polls the
 * on-screen keyboard. The submit button posts the text to "user.set_comment", and
 * getRequestGreetingEdit either stores the returned comment or opens the error window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBSGreetingEdit : MonoBehaviour
{
    /// <summary>
    /// Built from atlas entry 0 and kept hidden; InitView reads its renderer's shared material and
    /// uses that as baseMaterial for every later widget.
    /// </summary>
    public GameObject nullpopBG = null;
    public List<GameObject> popBGs = null;
    public GameObject parentPopBG = null;

    public Material matPopBG = null;

	/// <summary>
	/// Fractions of the screen size until setInit multiplies them in place, e.g. 0.95535 × a width
	/// of 1000 gives 955.35; each further setInit call would scale them again.
	/// </summary>
	public float popBGWidth = 0.95535f;
	public float popBGHeight = 0.65291f;
	
	/// <summary>
	/// Upward step per frame during Rise; setInit resets it to 100.
	/// </summary>
	public float consMoveY = 100;

	public bool initCreateFlag = true;

	/// <summary>
	/// The order matters: InitView refers to entries by index, 1 for the curtains, 2/3 for the end
	/// button, 4/5 for the submit button and 6 for the comment background, and rectUVs follows the
	/// same order.
	/// </summary>
	public string[] textureImagePaths = null;
	public Texture2D[] texBase = null;
	public Texture2D texMain = null;
	public Rect[] rectUVs = null;
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

    public string commentDefault = "";
    public string tempComment = "";
	
	/// <summary>
	/// While iskBoard is true, Update polls keyBoard each frame and clears the flag when input
	/// ends.
	/// </summary>
	private TouchScreenKeyboard keyBoard = null;
	private bool iskBoard = false;
    /// <summary>
    /// Compared with the current user's id in setInfo to decide whether the comment can be edited.
    /// </summary>
    public int ouid = -1;
    /// <summary>
    /// When the parent is a BBS, 0 makes OnEnd restore the comment in bbsMain and any other value
    /// uses bbsReply.
    /// </summary>
    public int sceneView;

	/// <summary>
	/// Init sets one of parentBBS and parentHome and sets the other to null; later code branches on
	/// which is non-null.
	/// </summary>
	public BBSBase parentBBS { get; private set; }
	public myHomeBase parentHome { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject endBtn { get; private set; }
	public GameObject editBtn { get; private set; }
	public GameObject commentBG { get; private set; }
	public GameObject comment { get; private set; }
	public GameObject explainText { get; private set; }

	/// <summary>
	/// Slide state for Update: dirAnime 1 rises, -1 falls, moveY is the per-frame step and initPosY
	/// the offscreen start.
	/// </summary>
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	public float initPosY { get; private set; }
	
	public GameObject CurtainDefault3D { get; private set; }
	public GameObject CurtainKeyboard3D { get; private set; }

	/// <summary>
	/// Parents the new object under the BBS GUI; setInit leaves it inactive, so setActive(true)
	/// must run before setInfo or Rise.
	/// </summary>
	public static BBSGreetingEdit Instantiate(BBSBase parent)
	{
		GameObject myGui = new GameObject("BBSGreetingEdit");
		myGui.transform.parent = parent.GUI.transform;
		myGui.AddComponent<BBSGreetingEdit>();
		(myGui.GetComponent("BBSGreetingEdit") as BBSGreetingEdit).Init(parent);
		return (myGui.GetComponent("BBSGreetingEdit") as BBSGreetingEdit);
	}

	public void Init(BBSBase parent)
	{
		parentBBS = parent;
		parentHome = null;
		setInit();
	}

	public static BBSGreetingEdit Instantiate(myHomeBase parent)
	{
		GameObject myGui = new GameObject("BBSGreetingEdit");
		myGui.transform.parent = parent.GUI.transform;
		myGui.AddComponent<BBSGreetingEdit>();
		(myGui.GetComponent("BBSGreetingEdit") as BBSGreetingEdit).Init(parent);
		return (myGui.GetComponent("BBSGreetingEdit") as BBSGreetingEdit);
	}
	
	public void Init(myHomeBase parent)
	{
		parentBBS = null;
		parentHome = parent;
		setInit();
	}
	
	/// <summary>
	/// Sizes the window to the screen and deactivates the object until setActive(true) builds the
	/// view.
	/// </summary>
	public void setInit()
    {
		consMoveY = 100f;
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;	
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Frees the atlas and materials, then setActive(false) tears down the rest and gives the short
    /// menu back to the parent.
    /// </summary>
    public void OnDestroy()
    {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
        setActive(false);
    }

	/// <summary>
	/// Passing false destroys everything InitView built and re-enables the parent's short menu;
	/// passing true builds a fresh view each time and disables the menu, where a null parentBBS
	/// means parentHome is used.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);

		if(isActive == false)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			if(parentBBS != null)
			{
				parentBBS.shortMenu.shortMenuActive(true, false);
			}else if(parentHome != null){
				parentHome.shortMenu.shortMenuActive(true, false);
			}
		}else{
			InitView();
			
			// Runs after InitView has dropped its references to the loaded source textures, so
			// they can be unloaded now that they are packed into texMain.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			if(parentBBS != null)
			{
				parentBBS.shortMenu.shortMenuActive(false, false);
			}else{
				parentHome.shortMenu.shortMenuActive(false, false);
			}
		}
	}
	
	/// <summary>
	/// Builds the GUI: it packs the textures into one atlas, then creates the window, curtains,
	/// explanation text, comment background and text, and the submit and end buttons, all
	/// positioned relative to the window.
	/// </summary>
	public void InitView()
    {
        int fontSize = 0;
		AppGameData gameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
        string text = "";
        Rect[] rect = new Rect[1];
        int[] idRect = { 0 };
        Vector3 position = new Vector3(0, 0, 0.0f);
		
		tempComment = string.Empty;
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;

		textureImagePaths = new string[]{
            "Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Button/button_039_0",
			"Image/GUI/Button/button_039_1",
			"Image/GUI/Parts/parts_133"
		};
		texBase = new Texture2D[textureImagePaths.Length];

		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		
		// Packs the loaded textures into texMain with 1 pixel of padding and at most 4096 pixels
		// per side; the returned UV rects are in textureImagePaths order.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Drops the references to the source textures once they are packed, so only the atlas
		// keeps their pixels.
		for(int i = 0; i < textureImagePaths.Length ; i++)
		{
			texBase[i] = null;
		}
		
		System.GC.Collect();
		
		AppTextureData texData = AppFunc.Instance().getTextureData();

		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		// Builds the nine-plane window at popBGWidth × popBGHeight under parentPopBG, adding its
		// pieces to popBGs.
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_008"],
			texData.popTexture["window_008"],
			popBGWidth,	popBGHeight,
			0,	1.0f,	popBGs,
			texData.popRcUvs["window_008"],
			parentPopBG,
			gameData.m_ScaleGUI,
			matPopBG, FilterMode.Bilinear,
			false,
			onMouse);

		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

		rect = new Rect[1];
		int[] rectUVindex = new int[1];
		
		// rectUVindex is still all zero here, so this picks the UV rect of atlas entry 0.
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rectUVindex);
		
		nullpopBG = GUI3DTextureBase.Instantiate(0 , new Vector3(0.0f , 0.0f , 5f) , rect , textureImagePaths[rectUVindex[0]] , baseMaterial , gameData.m_ScaleGUI , onMouse ,  GUIDefine.GUIAnchor.MiddleCenter , false );
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
        rect = new Rect[1];
        idRect[0] = 1;
		
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs , idRect);
        
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0 , new Vector3(0.0f , 0.0f , 0.0f) , rect , textureImagePaths[idRect[0]] , baseMaterial , gameData.m_ScaleGUI ,onMouse,  GUIDefine.GUIAnchor.MiddleCenter , false);
		// Puts the default curtain just behind the window's depth.
		CurtainDefault3D.transform.Translate(0 , 0 , parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		fontSize = 56;
		position = new Vector3(0.0f, 0.0f, 0.0f);
		text = "タップすると変更できます";
		explainText = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseText, null);
		explainText.transform.position = parentPopBG.transform.position;
		// Moves to the window's lower-left corner and slightly forward, then adds a fraction of
		// the size. For a 600-high window, 0.9 × 600 − 300 places the text 240 above the centre.
		explainText.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		float trans_x = popBGWidth * 0.5f;
		float trans_y = popBGHeight * 0.9f;
		explainText.transform.Translate(new Vector3(trans_x, trans_y, 0.0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, which keeps raycasts from hitting the
		// text.
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		baseTextMaterial = explainText.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// OnEdit is set on the shared handler set just before the comment background is created
		// and cleared right after it.
		onMouse.onUpAsButton = OnEdit;
		
		rect = new Rect[1];
		rectUVindex = new int[]{6};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs , rectUVindex);
		
		commentBG = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[rectUVindex[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
		commentBG.transform.position = parentPopBG.transform.position;
		// Enlarges the comment background to 1.3 times its atlas size in x and y; setComment wraps
		// text to this width.
		commentBG.transform.localScale = new Vector3(commentBG.transform.localScale.x * 1.3f, commentBG.transform.localScale.y * 1.3f, commentBG.transform.localScale.z);
		commentBG.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		trans_x = popBGWidth * 0.5f;
		trans_y = popBGHeight * 0.65f;
		commentBG.transform.Translate(new Vector3(trans_x, trans_y, 0.0f));
		commentBG.transform.parent = GUI.transform;

		onMouse.onUpAsButton = null;

        fontSize = 48;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        text = string.Empty;
		
        comment = GUI3DTextBase.Instantiate(0, text, position, TextAnchor.MiddleCenter, TextAlignment.Left, fontSize, Color.black, onMouseText, baseTextMaterial);
		comment.transform.position = commentBG.transform.position;
		// The half-size shift and the half-size offset cancel in x and y, so the comment sits at
		// the background's centre and only moves forward in z.
		comment.transform.Translate(-commentBG.transform.localScale.x/2f, -commentBG.transform.localScale.y/2f, 0.0f);
		trans_x = commentBG.transform.localScale.x * 0.5f;
		trans_y = commentBG.transform.localScale.y * 0.5f;
		comment.transform.Translate(trans_x, trans_y, -0.0001f);
		comment.layer = 2;
		comment.transform.parent = GUI.transform;

		// Press, release and exit switch the button between its two atlas frames, and a completed
		// tap submits through OnChange.
		onMouse.onDown = OnBtnDown;
		onMouse.onUp = OnBtnUp;
		onMouse.onExit = OnBtnExit;
		onMouse.onUpAsButton = OnChange;
		
		rect = new Rect[2];
		// Frame 0 is the normal image and frame 1 the pressed image that OnBtnDown shows.
		rectUVindex = new int[]{4, 5};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs , rectUVindex);
		
		editBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[rectUVindex[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
		editBtn.transform.position = parentPopBG.transform.position;
		editBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		trans_x = popBGWidth * 0.5f;
		trans_y = popBGHeight * 0.35f;
		editBtn.transform.Translate(new Vector3(trans_x, trans_y, 0.0f));
		editBtn.transform.parent = GUI.transform;
		
		// The end button keeps the same press handlers, and only the tap action changes to OnEnd.
		onMouse.onUpAsButton = OnEnd;
		rect = new Rect[2];
		rectUVindex = new int[]{2, 3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs , rectUVindex);
		
		endBtn = GUI3DTextureBase.Instantiate(0, position, rect, textureImagePaths[rectUVindex[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
		endBtn.transform.position = parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		trans_x = popBGWidth * 0.5f;
		trans_y = popBGHeight * 0.14f;
		endBtn.transform.Translate(new Vector3(trans_x, trans_y, 0.0f));
		endBtn.transform.parent = GUI.transform;

		//Animation
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2f;

		// Cleared before the keyboard curtain is created.
		onMouse.onDown = null;
		onMouse.onUp = null;
		onMouse.onExit = null;
		onMouse.onUpAsButton = null;
		
		rect = new Rect[1];
		idRect[0] = 1;
		
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs , idRect);

        CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rect, textureImagePaths[idRect[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Puts the keyboard curtain at z −9.5, in front of the popup widgets.
		CurtainKeyboard3D.transform.Translate(0, 0, -9.50f);
		CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainKeyboard3D.transform.parent = GUI.transform;
		CurtainKeyboard3D.SetActive(false);
    }

	private static GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton gj;
	
	/// <summary>
	/// Opens the keyboard only if none is open, seeding it with the current comment after removing
	/// line breaks.
	/// </summary>
	public void OnEdit(GUI3DTextureBase gui){
		CommonFunc.Instance().debugLog(gui.id);
		if(!iskBoard)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			
			string tempString = string.Empty;
				CommonFunc.Instance().debugLog("key");
				iskBoard = true;
			
				tempString = tempComment.Replace("\n", string.Empty);
				keyBoard = TouchScreenKeyboard.Open(tempString, TouchScreenKeyboardType.Default);
        		CurtainKeyboard3D.SetActive(true);
		}
	}
	
	/// <summary>
	/// Saves the text as both the working copy and the value OnEnd restores. For other users it
	/// hides the hint and submit button and gives commentBG an empty handler set, so a tap does
	/// nothing.
	/// </summary>
	public void setInfo(int ouid, string commentText, int sceneView)
	{
		AppUserData userData = AppFunc.Instance().getUserData();
		this.ouid = ouid;
		tempComment = commentText;
        commentDefault = commentText;
        this.sceneView = sceneView;
		setComment(tempComment);

		if(userData.m_user.id != ouid)
		{
			explainText.SetActive(false);
			editBtn.SetActive(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			onMouse.onUpAsButton = null;
			commentBG.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(onMouse);
		}
	}

	/// <summary>
	/// Changes only the display: the text is wrapped at font size 48 to 97% of the background
	/// width, and tempComment is left unchanged.
	/// </summary>
	private void setComment(string tmptext)
	{
		int fontSize = 48;
		
		string convertText = tmptext;

		convertText = CommonFunc.Instance().setAutomaticCarrierReturn3D(convertText, fontSize, (int)(commentBG.transform.localScale.x * 0.97f));
		comment.GetComponent<GUI3DTextBase>().ChangeText(convertText);
	}

	/// <summary>
	/// Sends the comment only if it is non-empty; an empty comment gets an error sound and a red
	/// mini message instead.
	/// </summary>
	public void OnChange(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog("OnYes");
		if(tempComment != string.Empty){
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
			getServerGreetingEdit(tempComment);
		}else{
            SingletonAudio<SoundPlayer>.instance.playSE("error");
			
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("コメントが入力されていません");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		}
	}
	
	/// <summary>
	/// Slides the popup away and restores commentDefault in the parent view chosen by parent type
	/// and sceneView. commentDefault changes only on a successful server reply, so an unsent edit
	/// is dropped.
	/// </summary>
	public void OnEnd(GUI3DTextureBase gui)
	{
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        Hide();
        //===restore
        if (parentBBS != null)
        {
            if (sceneView == 0)
            {
                parentBBS.bbsMain.userStatus.setComment(commentDefault);
                parentBBS.bbsMain.setComment(commentDefault);
            }
            else
            {
                parentBBS.bbsReply.userStatus.setComment(commentDefault);
                parentBBS.bbsReply.setComment(commentDefault);
            }
        }
        else
        {
            parentHome.myProfile.userStatus.setComment(commentDefault);
            parentHome.myProfile.setComment(commentDefault);
        }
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
	/// Moves the popup down by initPosY, then Update raises it by consMoveY per frame until it
	/// passes y 0.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide()
	{
		// Hide reuses the moveY left by the rise, which is negative, so the popup slides back
		// down. A rise cut short still has a positive step, so it is set here.
		if (moveY > 0) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
		}
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// Relative move; it assumes the popup starts at the origin, which the end of the hide
	/// animation restores.
	/// </summary>
	public void SetInitPosition()
	{
		gameObject.transform.Translate(0 , initPosY , 0);
	}

    void Update()
    {
		if(iskBoard)
		{
			// done with wasCanceled false means the text was accepted; if the keyboard is closed
			// without done, the branch below treats it as a cancel.
			if(keyBoard.done)
			{
				if(!keyBoard.wasCanceled)
				{
					CommonFunc.Instance().debugLog("key");
					string commentText = keyBoard.text;
					commentText = commentText.Replace("\n", string.Empty);

					// Keeps at most the first 150 characters, after line breaks have been removed.
					if(commentText.Length > 150)
						commentText = commentText.Substring(0, 150);
					tempComment = commentText;

					setComment(commentText);
				}
				
				iskBoard = false;
				CurtainKeyboard3D.SetActive(false);
				keyBoard.active = false;
            }
            else if (!TouchScreenKeyboard.visible)
            {
                iskBoard = false;
                CurtainKeyboard3D.SetActive(false);
                keyBoard.active = false;
            }
		}
		
		if (isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			// Moves by moveY every frame while animating; the switch below only decides when to
			// stop.
			gameObject.transform.Translate(0, moveY, 0);
			
			switch(dirAnime)
			{
			case 1:
                // Once the popup passes y 0 it snaps to the origin and stores a downward step of
                // −500 × the GUI rect height for Hide to use.
                if (moveY > 0)
                {
					if (gameObject.transform.position.y > 0)
					{
						gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
						isAnime = false;
					}
				}
				break;
			case -1:
				// When the popup reaches initPosY, the animation stops, the view is torn down by
				// setActive(false), the position returns to the origin and moveY becomes positive
				// again.
				if (gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
    }

	/// <summary>
	/// Removes line breaks, shows the loading indicator and sends the text under the "comment" key;
	/// the reply goes to getRequestGreetingEdit.
	/// </summary>
	public void getServerGreetingEdit(string target)
	{
		target = target.Replace("\n", string.Empty);
		
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		Hashtable hash = new Hashtable();
		hash.Add("comment", target);
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("user.set_comment", hash, getRequestGreetingEdit);
	}

	public void getRequestGreetingEdit(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestGreetingEdit");
		
		// Returns without further handling when serverRequestState reports the result as not
		// usable.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)){
			return;
		}
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// On code 0 the server's "comment" replaces tempComment when present and non-null;
		// otherwise the sent text is kept. It then becomes commentDefault, the user data and the
		// shown text.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0){
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			AppUserData userData = AppFunc.Instance().getUserData();
			
			IDictionary dic = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			if(dic.Contains("comment") && dic["comment"] != null)
			{
				tempComment = dic["comment"].ToString();
			}
			
			commentDefault = tempComment;
			userData.m_user.setComment(tempComment);
			setComment(tempComment);
			
			AppManager.GetAppManager().loadMaskActive(false);
		}else{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			string explain = string.Empty;
			
			// Codes 1, 2 and 3 each get their own message, and any other code falls back to a
			// general write-error message.
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				explain = "コメントが入力されていません";
				break;
			case 2:
				explain = "文字数がオーバーしています";
				break;
			case 3:
				explain = "NGワードが含まれています";
				break;
			default:
				explain = "書き込みエラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			// The error window's button only plays a sound and closes that window; the popup and
			// its unsent text stay as they were.
			onMouse.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
            };
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
			
		}
	}
}
