/*
 * A pop-up window that shows the player's current name, takes a new one from the on-screen
 * keyboard and sends it to the server. One of the two Instantiate overloads creates the component
 * under a ShortMenuMain or TitleBase parent. setInit sizes the window and leaves it inactive.
 * setActive(true) builds every GUI object and texture through InitView, and setActive(false)
 * destroys them again, so a new view is built each time the window opens. Rise and Hide only set
 * the animation state. Update then slides the window each frame and polls the open keyboard. OnYes
 * posts the name, and getRequestChangeName reports the server's answer in the shared message or
 * error windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChangeConfirmName : MonoBehaviour
{
    /// <summary>
    /// Placeholder shown in the new-name field ("tap here to enter"). It is never stored in
    /// tempName, and OnEdit opens the keyboard empty when the field text contains it.
    /// </summary>
    public const string constComment = "ここをタップして入力";

	public GameObject nullpopBG;
	// ウィンドウのイメージ
	public List<GameObject> popBGs;
	/// <summary>
	/// Starts as a fraction of the screen size and is turned into world units by setInit. For
	/// example, with a screen rect 1000 wide the width becomes 555.35.
	/// </summary>
	public float popBGWidth = 0.55535f;
	public float popBGHeight = 0.98291f;
	// 親子関係
	public GameObject parentPopBG;
	public Material matPopBG;
	// 組み込み先
	public ShortMenuMain parentShort { get; private set; }
	public TitleBase parentTitle;
	public bool initCreateFlag = true;
	public GameObject GUI { get; private set; }
	public  GameObject title { get; private set; }
	public GameObject nameTitleNow { get; private set; }
	public GameObject nameTextNow { get; private set; }
	public GameObject nameTextBGNow { get; private set; }
	public GameObject nameTitleNew { get; private set; }
	public GameObject nameTextNew { get; private set; }
	public GameObject nameTextBGNew { get; private set; }
	public GameObject nameBtnNew { get; private set; }
	public GameObject explain { get; private set; }
	public GameObject yesBtn { get; private set; }
	public GameObject noBtn { get; private set; }
	// アニメーション
	public bool isAnime { get; private set; }
	/// <summary>
	/// 1 while the window slides up into place, -1 while it slides back down. Update reads it
	/// together with isAnime.
	/// </summary>
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	public float initPosY { get; private set; }
	/// <summary>
	/// Vertical step per frame for the rising slide. setInit sets it to 100, which overrides any
	/// inspector value.
	/// </summary>
	public float consMoveY;
	// テクスチャ
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public GameObject CurtainKeyboard3D { get; private set; }
	// キーボード
	TouchScreenKeyboard keyBoard;
	/// <summary>
	/// True from the moment OnEdit opens the keyboard until Update sees it finish or vanish. This
	/// stops a second tap from opening another keyboard.
	/// </summary>
	bool iskBoard;
	/// <summary>
	/// The name typed by the player with newlines removed, or empty when nothing has been entered.
	/// OnYes sends it as is.
	/// </summary>
	public string tempName;

	/// <summary>
	/// Creates the host object as a child of the short menu, adds this component and initialises
	/// it. The window is returned inactive because setInit switches it off.
	/// </summary>
	public static ChangeConfirmName Instantiate(ShortMenuMain parent)
	{
		GameObject obj = new GameObject("ChangeConfirmName");
		obj.transform.parent = parent.transform;
		obj.AddComponent<ChangeConfirmName>();
		obj.GetComponent<ChangeConfirmName>().Init(parent);
		
		return obj.GetComponent<ChangeConfirmName>();
	}
	
	/// <summary>
	/// Only one of parentShort and parentTitle is set. The other is cleared so the window records
	/// which kind of parent owns it.
	/// </summary>
	public void Init(ShortMenuMain parent)
	{
		parentShort = parent;
		parentTitle = null;
		
		setInit();
	}

	public static ChangeConfirmName Instantiate(TitleBase parent)
	{
		GameObject obj = new GameObject("ChangeConfirmName");
		obj.transform.parent = parent.transform;
		obj.AddComponent<ChangeConfirmName>();
		obj.GetComponent<ChangeConfirmName>().Init(parent);
		
		return obj.GetComponent<ChangeConfirmName>();
	}
	
	public void Init(TitleBase parent)
	{
		parentShort = null;
		parentTitle = parent;
		
		setInit();
	}

	/// <summary>
	/// Multiplies the size fractions by the screen rect in place, so each call scales the stored
	/// values again.
	/// </summary>
	public void setInit()
	{
		consMoveY = 100f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		// Nothing is built yet. The GUI only exists after setActive(true) calls InitView.
		this.gameObject.SetActive(false);
	}
	
	// デストラクタ
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Opening builds the view, then frees assets that nothing still uses, then turns the loading
	/// indicator off. Closing destroys the packed texture, both shared materials, the popup frame
	/// and the whole GUI tree. setInfo and ChangeNoBtnFunc therefore only work between
	/// setActive(true) and the next setActive(false).
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		
		if(!isActive)
		{
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);

			Destroy(matPopBG);
			Destroy(GUI);
		}
		else
		{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	/// <summary>
	/// Builds every element under a new GUI object. Each element starts at the popup centre, is
	/// moved by (-w/2, -h/2) to the popup's lower-left corner, and then by (w*0.5, h*f). This
	/// centres it horizontally at fraction f of the popup height: title 0.93, current-name label
	/// 0.85, its field 0.78, explanation 0.72, new-name label 0.47, its field 0.40, yes 0.27, no
	/// 0.12.
	/// </summary>
	public void InitView()
	{
		// インスタンス群の定義
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> on3dText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3dTexBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 TitleGui = new Vector3(0f, 0f, 0f);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;

		initCreateFlag = false;
		
		// テクスチャの読み込み
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_197_0",
			"Image/GUI/Button/button_197_1",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",

			"Image/GUI/Parts/parts_024",
			"Image/GUI/Parts/parts_024",
			"Image/GUI/Button/button_rename_001_0",
			"Image/GUI/Button/button_rename_001_1"
		};
		// Indices into this path array are also indices into rectUVs, because PackTextures returns
		// one UV rect per input texture in input order. Each pair of indices used below is
		// {normal, pressed}.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = Resources.Load(textureImagePaths[i]) as Texture2D;
		}

		// The ten textures are packed into one atlas with 1 pixel of padding and a size of at most
		// 4096, so that all image elements can share baseMaterial.
		texMain = new Texture2D(0, 0);
		// textureのパック
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false); // textureを一つにパックする

		// 一枚にパックされたテクスチャを利用する場合は必ず共通のマテリアルを利用
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f, 1f, 1f, 1f);

		// Drops the array's references to the loaded source textures so the later unload of unused
		// assets is free to release them.
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			texBase[i] = null;
		}
		
		// 明示的なGCの起動したい時
		System.GC.Collect();

		var textureData = AppFunc.Instance().getTextureData();
		
		matPopBG = CommonFunc.Instance().createMaterial();
		
		// popの設定
		CommonFunc.Instance().setNinePlanePopWindow(
			textureData.popPath["window_008"],
			textureData.popTexture["window_008"],
			popBGWidth, popBGHeight,
			15, 1f,
			popBGs,
			textureData.popRcUvs["window_008"],
			this.parentPopBG,
			gameData.m_ScaleGUI, matPopBG,
			FilterMode.Bilinear,
			false,
			on3dTexBase);
		
		// The position is computed from the normalised point (0.5, 0.5) at depth 7, which places
		// the frame at the screen centre. Every element below is laid out relative to this
		// position.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 7f));

		// Rectの作成
		Rect[] rect = new Rect[1];
		// A one-element array defaults to {0}, so this hidden template uses the first path and its
		// UV rect.
		int[] cnt = new int[1];
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, cnt );

		// 　共通のボタンを生成⇒setParent で子を孫に変える
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 7f), rect, textureImagePaths[cnt[0]], baseMaterial, gameData.m_ScaleGUI,
		                                         on3dTexBase, GUIDefine.GUIAnchor.MiddleCenter);

		nullpopBG.transform.parent = GUI.transform;
		// From here on, the image elements use the material that the template's renderer actually
		// holds rather than the one created above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		TitleGui = new Vector3(0f, 0f, parentPopBG.transform.position.z - 0.0001f);
		int fontSize = 60;
		TitleGui = new Vector3(0f, 0f, 0f);
		string text = "−名前の変更・確認−";
		title = GUI3DTextBase.Instantiate(0, text, TitleGui, TextAnchor.MiddleCenter,
                                     TextAlignment.Center, fontSize, Color.black, on3dText);

		// The text sits 0.0001 nearer the camera than the frame so that it draws in front of it.
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		float x = popBGWidth * 0.5f;
		float y = popBGHeight * 0.93f;
		title.transform.Translate(new Vector3(x, y, 0f));

		title.layer = 15;
		title.transform.parent = this.GUI.transform;

		// Later text objects are created with the title's material, so all text shares one
		// material, which setActive(false) destroys.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		fontSize = 53;
		TitleGui = new Vector3(0f, 0f, 0f);
		text = "今の名前";
		nameTitleNow = GUI3DTextBase.Instantiate(0, text, TitleGui, TextAnchor.MiddleCenter,
		                                         TextAlignment.Center, fontSize, Color.black, on3dText, baseTextMaterial);
		
		nameTitleNow.transform.position = parentPopBG.transform.position;
		nameTitleNow.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.85f;
		nameTitleNow.transform.Translate(new Vector3(x, y, 0f));
		
		nameTitleNow.layer = 15;
		nameTitleNow.transform.parent = this.GUI.transform;


		rect = new Rect[2];
		// Indices 6 and 7 both load the same field image, so the current-name field looks the same
		// whether pressed or not.
		cnt = new int[2]{ 6, 7 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, cnt );
		
		nameTextBGNow = GUI3DTextureBase.Instantiate(0, TitleGui, rect, textureImagePaths[cnt[0]],
                                                       baseMaterial, gameData.m_ScaleGUI, on3dTexBase);
		
		nameTextBGNow.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0f));
		
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.78f;
		nameTextBGNow.transform.Translate(new Vector3(x, y, 0f));
		nameTextBGNow.transform.parent = GUI.transform;
		
		nameTextBGNow.layer = 15;

		fontSize = 50;
		TitleGui = new Vector3(0f, 0f, 0f);
		text = "0000000000000000";
		// The current name is written over this sample text later by setInfo.
		nameTextNow = GUI3DTextBase.Instantiate(0, text, TitleGui, TextAnchor.MiddleCenter,
		                                        TextAlignment.Center, fontSize, Color.black, on3dText, baseTextMaterial);
		
		nameTextNow.transform.position = nameTextBGNow.transform.position;
		nameTextNow.transform.Translate(new Vector3(0f, 0f, -0.0001f));
		nameTextNow.layer = 15;
		nameTextNow.transform.parent = this.GUI.transform;



		fontSize = 46;
		TitleGui = new Vector3(0f, 0f, 0f);
		text = "ここで名前を変更することができます\n８文字まで入力することができます\n他のユーザと同じ名前を使用することができます\n他のユーザが不快にならない名前にしてください";
		explain = GUI3DTextBase.Instantiate(0, text, TitleGui, TextAnchor.UpperCenter,
		                                    TextAlignment.Center, fontSize, Color.black, on3dText, baseTextMaterial);
		
		explain.transform.position = parentPopBG.transform.position;
		explain.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.72f;
		explain.transform.Translate(new Vector3(x, y, 0f));
		
		explain.layer = 15;
		explain.transform.parent = this.GUI.transform;



		fontSize = 56;
		TitleGui = new Vector3(0f, 0f, 0f);
		text = "新しい名前";
		nameTitleNew = GUI3DTextBase.Instantiate(0, text, TitleGui, TextAnchor.MiddleCenter,
		                                         TextAlignment.Center, fontSize, Color.black, on3dText, baseTextMaterial);
		
		nameTitleNew.transform.position = parentPopBG.transform.position;
		nameTitleNew.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.47f;
		nameTitleNew.transform.Translate(new Vector3(x, y, 0f));
		
		nameTitleNew.layer = 15;
		nameTitleNew.transform.parent = this.GUI.transform;

		// The handlers set on this delegate before each Instantiate call are the ones in place
		// when that element is created. The new-name field gets OnEdit, yes gets OnYes and no gets
		// OnNo.
		on3dTexBase.onDown = OnBtnDown;
		on3dTexBase.onUp = OnBtnUp;
		on3dTexBase.onExit = OnBtnExit;
		on3dTexBase.onUpAsButton = OnEdit;

		rect = new Rect[2];
		cnt = new int[2]{ 6, 7 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, cnt );
		
		nameTextBGNew = GUI3DTextureBase.Instantiate(0, TitleGui, rect, textureImagePaths[cnt[0]],
                                                       baseMaterial, gameData.m_ScaleGUI, on3dTexBase);
		
		nameTextBGNew.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0f));
		
		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.4f;
		nameTextBGNew.transform.Translate(new Vector3(x, y, 0f));
		nameTextBGNew.transform.parent = GUI.transform;
		
		nameTextBGNew.layer = 15;

		
		fontSize = 50;
		TitleGui = new Vector3(0f, 0f, 0f);
		text = "0000000000000000";
		nameTextNew = GUI3DTextBase.Instantiate(0, text, TitleGui, TextAnchor.MiddleCenter,
		                                        TextAlignment.Center, fontSize, Color.black, on3dText, baseTextMaterial);
		                                        
		nameTextNew.transform.position = nameTextBGNew.transform.position;
		nameTextNew.transform.Translate(new Vector3(0f, 0f, -0.0001f));
		nameTextNew.layer = 15;
		nameTextNew.transform.parent = this.GUI.transform;
		
		on3dTexBase.onDown = OnBtnDown;
		on3dTexBase.onUp = OnBtnUp;
		on3dTexBase.onExit = OnBtnExit;
		on3dTexBase.onUpAsButton = OnYes;

		rect = new Rect[2];
		// The yes button uses the rename images at 8 and 9, while no uses 4 and 5.
		cnt = new int[2]{ 8, 9 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, cnt );
		yesBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rect, textureImagePaths[cnt[0]],
                                                       baseMaterial, gameData.m_ScaleGUI, on3dTexBase);
		
		yesBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0f));

		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.27f;
		yesBtn.transform.Translate(new Vector3(x, y, 0f));
		yesBtn.transform.parent = GUI.transform;

		yesBtn.layer = 15;

		on3dTexBase.onUpAsButton = OnNo;
		
		rect = new Rect[2];
		cnt = new int[2]{ 4, 5 };
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, cnt );
		noBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rect, textureImagePaths[cnt[0]],
                                                      baseMaterial, gameData.m_ScaleGUI, on3dTexBase);
		
		noBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0f));

		x = popBGWidth * 0.5f;
		y = popBGHeight * 0.12f;
		noBtn.transform.Translate(new Vector3(x, y, 0f));
		noBtn.transform.parent = GUI.transform;

		noBtn.layer = 15;
		
		// 確認ダイアログでは共用はここまで
		on3dTexBase.onDown        = null;
		// The handlers are cleared before the curtain is created, so the curtain is built with no
		// press actions.
		on3dTexBase.onUp          = null;
		on3dTexBase.onExit        = null;
		on3dTexBase.onUpAsButton  = null;
		
		// アニメーション初期化
		initPosY = -(popBGHeight + gameData.m_screen_height) / 2f;

		// 背景の登録
		rect = new Rect[1];
		// Index 1 is the black_alpha image. It is pushed 9.5 toward the camera and scaled to cover
		// the screen, and it stays hidden except while the keyboard is open.
		cnt = new int[1]{1};
		rect = CommonFunc.Instance().getGUI3DRectArray( rectUVs, cnt );
		CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rect, textureImagePaths[cnt[0]],
                                                          baseMaterial, gameData.m_ScaleGUI, on3dTexBase);
		
		CurtainKeyboard3D.transform.Translate(0f, 0f, -9.5f);
		CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainKeyboard3D.transform.parent = GUI.transform;
		CurtainKeyboard3D.SetActive(false);
	}

	/// <summary>
	/// Shows the stored user name as the current name, clears any typed name and puts the
	/// placeholder back in the new-name field. It needs the objects built by InitView.
	/// </summary>
	public void setInfo()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();

		string setText = string.Empty;
		setText = userData.m_user.name;
		this.nameTextNow.GetComponent<GUI3DTextBase>().ChangeText(setText);
		
		tempName = string.Empty;
		setText = constComment;
		this.nameTextNew.GetComponent<GUI3DTextBase>().ChangeText(setText);
	}

	/// <summary>
	/// Does nothing while a keyboard is already open. Otherwise it opens the keyboard pre-filled
	/// with the typed name and shows the curtain. The result is read later in Update, not here.
	/// </summary>
	public void OnEdit(GUI3DTextureBase gui)
	{
		if (!iskBoard)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("tap");

			string str = string.Empty;

			CommonFunc.Instance().debugLog("key");
			
			iskBoard = true;
			
			// tempName never holds the placeholder, but the check makes sure the keyboard never
			// opens with it as its text.
			str = tempName.Replace("\n", string.Empty);
			
			if (str.Contains(ChangeConfirmName.constComment)) {
				str = string.Empty;
			}
			
			CommonFunc.Instance().debugLog("text:" + str);
			keyBoard = TouchScreenKeyboard.Open(str, TouchScreenKeyboardType.Default);
			
			CurtainKeyboard3D.SetActive(true);
		}
	}

	/// <summary>
	/// The loading indicator stays on after a request is sent, until the callback handles the
	/// reply. When there is no name, the indicator is turned off again and a red "no name entered"
	/// message rises instead.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		CommonFunc.Instance().debugLog("OnYes");
		gui.ChangeTexture(0);
		
		CommonFunc.Instance().debugLog(tempName);

		if (tempName != string.Empty)
		{
			// Newlines are removed again, so any line break left in tempName is never sent to the
			// server.
			tempName = tempName.Replace("\n", string.Empty);
			
			Hashtable arg = new Hashtable();
			arg.Add("name", tempName);
			ApiRequest.Instance.Request("user.change_name", arg, getRequestChangeName);

		}
		else
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("名前が入力されていません");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
		}
	}

	/// <summary>
	/// Plays the back sound and starts the slide out. It then shows the parent short menu's
	/// settings object again, and relies on parentShort for that.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance().debugLog("OnNo");
		gui.ChangeTexture(0);

		AppGameData gameData = AppFunc.Instance().getGameData();
		
		Hide();
		
		parentShort.shortMenuSetting.gameObject.SetActive(true);
	}

	/// <summary>
	/// Replaces the no button's handler. noBtn must already exist, so this is called after
	/// setActive(true).
	/// </summary>
	public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}

	/// <summary>
	/// Texture 0 is the normal image of an element's pair and texture 1 the pressed image.
	/// Releasing the press or dragging off the element puts the normal image back.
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
	/// The move by initPosY is relative, so it assumes the window sits at the origin. The end of
	/// the hide slide leaves it there. initPosY is -(popup height + screen height)/2. For example,
	/// with a popup 982.91 high and a screen 1000 high, the window starts at -991.455 and rises 100
	/// per frame.
	/// </summary>
	public void Rise()
	{
		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	public void Hide()
	{
		// A rise that has not finished still has a positive step; it is turned into the downward
		// step that Update stores when the rise finishes.
		if (moveY > 0f)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		}
		dirAnime = -1;
		isAnime = true;
	}

	/// <summary>
	/// Moves by initPosY from the current position rather than setting it, so repeated calls keep
	/// pushing the window further down.
	/// </summary>
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0f, initPosY, 0f);
	}

	/// <summary>
	/// Keyboard polling and the slide animation are separate steps, and both can run in the same
	/// frame.
	/// </summary>
	void Update () {
		if (iskBoard)
		{
			if (keyBoard.done == true)
			{
				// A cancelled keyboard leaves tempName and the shown text unchanged. A confirmed
				// empty entry clears tempName and shows the placeholder again.
				if (keyBoard.wasCanceled == false)
				{
					CommonFunc.Instance().debugLog("key");
					
					string str = keyBoard.text;
					
					str = str.Replace("\n", string.Empty);

					if (str == string.Empty)
					{
						str = ChangeConfirmName.constComment;
						tempName = string.Empty;
					}
					else
					{
						tempName = str;
					}

					CommonFunc.Instance().debugLog(str);
					nameTextNew.GetComponent<GUI3DTextBase>().ChangeText(str);
				}
				
				iskBoard = false;
				
				CurtainKeyboard3D.SetActive(false);
				
				keyBoard.active = false;
			}
			else if (TouchScreenKeyboard.visible == false)
			{
				// The keyboard was dismissed without being finished, so the edit is abandoned
				// without changing tempName.
				iskBoard = false;
				
				CurtainKeyboard3D.SetActive(false);
				
				keyBoard.active = false;
			}
		}
		
		if (isAnime)
		{
			// インスタンス群の定義
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			// The window moves before the end checks run, so the frame that crosses the limit
			// first moves past it and is then corrected.
			this.gameObject.transform.Translate(0f, moveY, 0f);
			switch (dirAnime)
			{
			case 1:
				// In the example from Rise, the window is at 8.545 after the tenth step. It is
				// snapped to 0, and moveY is set to a downward step of -500 per unit of GUI-rect
				// height, ready for Hide.
				if(moveY > 0f)
				{
					if (this.gameObject.transform.position.y > 0f)
					{
						this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
			case -1:
				// When the window has moved below its start height, the GUI is destroyed and the
				// window is deactivated. It is then reset to the origin, which the next Rise's
				// relative move needs. moveY is left positive, so the next Hide swaps in the
				// downward step.
				if (this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					
					setActive(false);

					this.gameObject.SetActive(false);

					this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
				}
				break;
			}
		}
	}

	// リクエスト受信コールバック
	public void getRequestChangeName(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestChangeName");
		
		// When serverRequestState returns false, this method does nothing more, and the indicator
		// and masks are left as they are.
		if (!ApiRequest.Instance.serverRequestState(result))
		{
			return;
		}
		
		// Code 0 is success. setInfo fills the current-name field from the stored user data and
		// resets the new-name field to the placeholder. A white "name changed" message then rises.
		if (ApiRequest.Instance.server_res_code == 0)
		{
			AppManager.GetAppManager().loadAndServerObjActive(false);
			AppManager.GetAppManager().loadMaskActive(false);
			var params_ = MiniJSON.Json.Deserialize (result.text) as IDictionary;
			
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			
			setInfo();

			AppManager.GetAppManager().miniMesWnd.ChangeExplain("名前を変更しました");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
		}
		else
		{
			ApiRequest.Instance.setServerRequest(false);
			
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> on3dTexBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string errmsg = string.Empty;

			switch (ApiRequest.Instance.server_res_code)
			{
			// Code 2 carries a name_error number in the reply: 1 means empty, 2 means too long and
			// 3 means a blocked word. Any other number leaves the message empty.
			case 2:
				IDictionary arg = MiniJSON.Json.Deserialize (result.text) as IDictionary;
				switch(int.Parse(arg["name_error"].ToString()))
				{
				case 1:
					errmsg = "名前が入力されていません";
					break;
				case 2:
					errmsg = "入力文字数がオーバーしています";
					break;
				case 3:
					errmsg = "NGワードが含まれています";
					break;
				}
				break;
			// Code 3 means the new name is the same as the old one. Every other code shows a
			// generic error.
			case 3:
				CommonFunc.Instance().debugLog("entry name");
				errmsg = "前と同じ名前です。";
				break;
			default:
				errmsg = "エラーが発生しました";
				break;
			}

			AppManager.GetAppManager().errorWnd.ChangeExplain(errmsg);
			
			// The error window's yes button only plays the back sound and closes that window, so
			// the name popup stays open for another try.
			on3dTexBase.onUpAsButton = (g) =>
			{
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(on3dTexBase);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
