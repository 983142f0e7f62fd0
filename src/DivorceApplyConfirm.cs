/*
 * Builds and animates a popup that asks whether to cancel a pending divorce application, shows the
 * partner's name and a live countdown to the deadline, and sends the cancel request to the server.
 * Instantiate creates a hidden component. setActive(true) builds every visual through InitView,
 * and setActive(false) destroys them again, so each showing gets fresh objects. Rise slides the
 * popup up from initPosY and Hide slides it back down; Update steps that motion each frame and
 * calls setActive(false) once the popup is back at the start. The yes button posts the request,
 * and getRequestCancelDivorce then either leaves for the Friend scene or shows an error window
 * whose button falls through to OnNo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DivorceApplyConfirm : MonoBehaviour
{

	public GameObject GUI{
		get;
		private set;
	}
	/// <summary>
	/// Built from atlas entry 0 and kept inactive; InitView takes its renderer's shared material
	/// for the later curtain and buttons.
	/// </summary>
	public GameObject nullpopBG;		//ウィンドウ画像（背景）
	/// <summary>
	/// Filled with the window pieces by setNinePlanePopWindow in InitView.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	
	public GameObject yesBtn{
		get;
		private set;
	}
	public GameObject noBtn{
		get;
		private set;
	}
	public GameObject explainObj{
		get;
		private set;
	}
	public GameObject title{
		get;
		private set;
	}
	public GameObject nameObj{
		get;
		private set;
	}
	public GameObject timeText{
		get;
		private set;
	}
	public GameObject CurtainDefault3D{
		get;
		private set;
	}
	/// <summary>
	/// Rise step per frame, set to 100 by Init. The hide step is derived from it.
	/// </summary>
	public float consMoveY;
	
	public bool isAnime{
		get;
		private set;
	}
	
	/// <summary>
	/// 1 while rising and -1 while hiding. Update reads it only while isAnime is true.
	/// </summary>
	public int dirAnime{
		get;
		private set;
	}
	
	/// <summary>
	/// Added to the y position on every Update frame while an animation runs; positive moves up.
	/// </summary>
	public float moveY{
		get;
		private set;
	}
	/// <summary>
	/// Negative offset from the rest position where the popup starts a rise and ends a hide. It is
	/// computed at the end of InitView.
	/// </summary>
	public float initPosY{
		get;
		private set;
	}

	public string[] textureImagePaths;						//テクスチャの画像パス
	public Texture2D[] texBase;												//基盤になるテクスチャ
	public Texture2D texMain;												//実際に適応されるテクスチャ
	/// <summary>
	/// The indexes line up with textureImagePaths, so the same index array picks both a UV rect and
	/// its path.
	/// </summary>
	public Rect[] rectUVs;											//各画像がメインテクスチャ中におさめられている位置
	public Material baseMaterial;
	
	public Material baseTextMaterial;
	
	/// <summary>
	/// When true, InitView moves the window to z -5, so it must be set before setActive(true).
	/// </summary>
	public bool farmFlag = false;
	/// <summary>
	/// Deadline string that Update re-renders every frame; setInfo sets it.
	/// </summary>
	public string limitTime;
	#region GUIのサイズに関係した変数
	/// <summary>
	/// Fractions of the screen size until Init multiplies them in place into sizes; for example, a
	/// screen width of 1000 gives 475.35.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	#endregion

	/// <summary>
	/// Init runs right after AddComponent, so the returned component is inactive and has no visuals
	/// until setActive(true) is called.
	/// </summary>
	public static DivorceApplyConfirm Instantiate()
	{
		GameObject obj = new GameObject("DivorceApplyConfirm");
		obj.AddComponent<DivorceApplyConfirm>();
		obj.GetComponent<DivorceApplyConfirm>().Init();
		return obj.GetComponent<DivorceApplyConfirm>();
	}
	
	public void Init()
	{
		consMoveY = 100;
		#region GUIのサイズを画面サイズによって変える計算
		// Scales in place, so the fractions become absolute sizes; Instantiate calls Init exactly
		// once.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		#endregion
		
		popBGs = new List<GameObject>();
		// Stays inactive so Update does not touch the not-yet-built text objects.
		gameObject.SetActive(false);
	}
	

	public bool initCreateFlag = true;	
	/// <summary>
	/// Releases the generated atlas and materials, then runs the same teardown as hiding, which
	/// also re-enables the short menu.
	/// </summary>
	public void OnDestroy()
	{

		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	

	/// <summary>
	/// false destroys every object InitView made and gives the short menu back; true rebuilds the
	/// view, hides the loading indicator and disables the short menu while the popup is up.
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if(isActive == false)
		{	
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy (parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			GameObject smm = GameObject.Find ("ShortMenuMain");
			if (smm != null)
			{
				smm.GetComponent<ShortMenuMain>().shortMenuActive (true);
			}
			
		}
		else
		{
			// The view is built anew on each activation because the false branch destroys it.
			InitView();
			
			
			// Runs after InitView has dropped its texBase references, so the unpacked source
			// textures can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			GameObject smm = GameObject.Find ("ShortMenuMain");
			if (smm != null)
			{
				smm.GetComponent<ShortMenuMain>().shortMenuActive (false);
			}
		}
	}
	/// <summary>
	/// Packs six images into one atlas and builds the window, curtain, three text lines and two
	/// buttons. Each piece is placed at the window's bottom-left corner plus a fraction of the
	/// window size.
	/// </summary>
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
	
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 initVec = new Vector3(0,0,0);
		string txt = string.Empty;
		
		GUI = new GameObject("GUI");						
		GUI.transform.parent = this.transform;
		
		parentPopBG = new GameObject("parentPopBG");			// 灰色背景
		parentPopBG.transform.parent = GUI.transform;
		
		initCreateFlag = false;
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onEvent;
		onEvent = onMouse;

		#region ウィンドウ表示
		textureImagePaths = new string[]
		{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1"
		};
		texBase = new Texture2D[textureImagePaths.Length];
		
		for(int i=0;i < textureImagePaths.Length;i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0,0);
		// Packs with 1 pixel padding and at most 4096 pixels; the returned rects hold each image's
		// UV area, in the same order as the paths.
		rectUVs = texMain.PackTextures(texBase,1,4096,false);
		
	
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);
	
		//不要テクスチャのメモリ開放
		for (int i=0; i < textureImagePaths.Length; i++) {
			// Only the packed texMain is kept, and it is freed in setActive(false) and OnDestroy.
			texBase[i] = null;
		}
		System.GC.Collect();
		#endregion
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the nine-piece window at the scaled size under parentPopBG, adding each piece to
		// popBGs.
		CommonFunc.Instance ().setNinePlanePopWindow (textureData.popPath["window_008"],
		                                              textureData.popTexture["window_008"],
		                                              popBGWidth,
		                                              popBGHeight,
		                                              10,
		                                              1f,
		                                              popBGs,
		                                              textureData.popRcUvs["window_008"],
		                                              parentPopBG,
		                                              gameData.m_ScaleGUI,
		                                              matPopBG, 
		                                              FilterMode.Bilinear,
		                                              false,
		                                              onMouse);
		
		// Centres the window on screen at depth 5.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));
		
		Rect[] uvRc = new Rect[1];
		int[] no = new int[1];
		
		// Selects the UV rect of atlas entry 0, the index in no.
		uvRc = CommonFunc.Instance().getGUI3DRectArray (rectUVs, no);
		
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5), uvRc, textureImagePaths[no[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false,-1);
		nullpopBG.transform.parent = GUI.transform;

		// Runs before the curtain and texts are placed, so they take their depth from the adjusted
		// window.
		if(farmFlag == true)
		{
			parentPopBG.transform.position = new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, -5f);
		}
		
		// From here on, the curtain and both buttons use this renderer material rather than the
		// one built above.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		
		uvRc = new Rect[1];
		no = new int[] { 1 };
		
		uvRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, no);
		// Atlas entry 1 becomes the full-screen curtain: it sits just behind the window's depth,
		// is scaled to the screen, and stays hidden until Rise.
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0) , uvRc, textureImagePaths[no[0]], baseMaterial, gameData.m_ScaleGUI, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false,-1);
		CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z+0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		CurtainDefault3D.layer = 10;
		#region タイトル
		int size = 60;
		initVec = new Vector3(0,0,0);
		txt = "−離婚申請キャンセル確認−";
		title = GUI3DTextBase.Instantiate(0,
		                                  txt, 
		                                  initVec,
		                                  TextAnchor.MiddleCenter,
		                                  TextAlignment.Center,
		                                  size,
		                                  Color.black,
		                                  textMouseFunc,
		                                  null);
		// Starts at the window centre, moves to the bottom-left corner, then adds half the width
		// and 92% of the height. With a 475.35 wide window, the x offsets cancel and the title is
		// centred horizontally near the top.
		title.transform.position = parentPopBG.transform.position;
		title.transform.Translate(new Vector3(-popBGWidth/2f,
		                                      -popBGHeight/2f, 
		                                      -0.0001f));
		float titleWidth = popBGWidth*(0.5f );
		float titleHeight = popBGHeight*0.92f;
		
		title.transform.Translate(new Vector3(titleWidth, 
		                                      titleHeight,
		                                      0));
		
		title.layer = 2;
		title.transform.parent = GUI.transform;
		title.GetComponent<MeshCollider>().enabled = false;
		
		// Only this later assignment of layer 10 remains in effect.
		title.layer = 10;
		#endregion
		
		// The remaining text lines reuse the title's material.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		#region 名前
		size = 56;
		initVec = new Vector3(0,0,0);
		txt = "離婚申請をしています";
		nameObj = GUI3DTextBase.Instantiate(0,
		                                    txt, 
		                                    initVec,
		                                    TextAnchor.MiddleCenter,
		                                    TextAlignment.Center,
		                                    size,
		                                    Color.black,
		                                    textMouseFunc,
		                                    baseTextMaterial);
		nameObj.transform.position = parentPopBG.transform.position;
		nameObj.transform.Translate(new Vector3((-popBGWidth/2f), 
		                                        (-popBGHeight/2f), 
		                                        -0.0001f));
		float nameObjWidth = popBGWidth*(0.5f );
		float nameObjHeight = popBGHeight*(0.7f );
		
		nameObj.transform.Translate(new Vector3(nameObjWidth,
		                                        nameObjHeight,
		                                        0));
		
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		nameObj.GetComponent<MeshCollider>().enabled = false;
		
		nameObj.layer = 10;
		#endregion
		
		#region 時間表示
		size = 56;
		initVec = new Vector3(0,0,0);
		txt = "※返事待ち:2014/12/25まで";
		timeText = GUI3DTextBase.Instantiate(0,
		                                     txt,
		                                     initVec,
		                                     TextAnchor.MiddleCenter,
		                                     TextAlignment.Center,
		                                     size,
		                                     Color.red,
		                                     textMouseFunc,
		                                     baseTextMaterial);
		timeText.transform.position = parentPopBG.transform.position;
		timeText.transform.Translate(new Vector3((-popBGWidth/2f),
		                                         (-popBGHeight/2f), 
		                                         -0.0001f));
		float timeTextWidth = popBGWidth*(0.5f );
		float timeTextHeight = popBGHeight*(0.55f );
		
		timeText.transform.Translate(new Vector3(timeTextWidth,
		                                         timeTextHeight,
		                                         0));
		
		timeText.layer = 2;
		timeText.transform.parent = GUI.transform;
		timeText.GetComponent<MeshCollider>().enabled = false;
		
		timeText.layer = 10;
		#endregion
		
		#region 説明
		size = 50;
		initVec = new Vector3(0,0,0);
		txt = "離婚申請をキャンセルしますか？";
		explainObj = GUI3DTextBase.Instantiate(0,
		                                       txt,
		                                       initVec,
		                                       TextAnchor.MiddleCenter,
		                                       TextAlignment.Center,
		                                       size,
		                                       Color.black,
		                                       textMouseFunc,
		                                       baseTextMaterial);
		explainObj.transform.position = parentPopBG.transform.position;
		explainObj.transform.Translate(new Vector3((-popBGWidth/2f),
		                                           (-popBGHeight/2f),
		                                           -0.0001f));
		float explainWidth = popBGWidth*(0.5f );
		float explainHeight = popBGHeight*(0.35f );
		
		explainObj.transform.Translate(new Vector3(explainWidth,
		                                           explainHeight, 
		                                           0));
		
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;
		explainObj.GetComponent<MeshCollider>().enabled = false;
		
		explainObj.layer = 10;
		#endregion
		
		#region はいボタン
		// Pressed state shows the second atlas image and release or exit shows the first, so each
		// button needs a two-entry UV array.
		onEvent.onDown = OnBtnDown;
		onEvent.onUp = OnBtnUp;
		onEvent.onExit = OnBtnExit;
		
		onEvent.onUpAsButton = OnYes;
		
		uvRc = new Rect[2];
		// Entries 2 and 3 are the yes button's normal and pressed images.
		no = new int[2] { 2, 3 };
		
		uvRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, no);
		
		yesBtn = GUI3DTextureBase.Instantiate(0, initVec, uvRc, textureImagePaths[no[0]], baseMaterial, gameData.m_ScaleGUI, onEvent, GUIDefine.GUIAnchor.MiddleCenter, false,-1);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(new Vector3(-popBGWidth/2f, 
		                                       -popBGHeight/2f, 
		                                       -0.0001f));
		// Placed at 75% of the width, so it sits a quarter of the window width right of centre;
		// the no button at 25% mirrors it on the left.
		float yesBtnWidth = popBGWidth*(0.75f );
		float yesBtnHeight = popBGHeight*(0.15f );
		yesBtn.transform.Translate(new Vector3(yesBtnWidth, 
		                                       yesBtnHeight,
		                                       0));
		yesBtn.transform.parent = GUI.transform;
		yesBtn.layer = 10;
		#endregion
		
		#region いいえボタン
		// The no button starts with no up-as-button action; ChangeNoBtnFunc supplies one.
		onEvent.onUpAsButton = null;
		
		uvRc = new Rect[2];
		no = new int[2] { 4, 5 };
		
		uvRc = CommonFunc.Instance().getGUI3DRectArray(rectUVs, no);
		
		noBtn = GUI3DTextureBase.Instantiate(0, initVec, uvRc, textureImagePaths[no[0]], baseMaterial, gameData.m_ScaleGUI, onEvent, GUIDefine.GUIAnchor.MiddleCenter, false,-1);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(new Vector3(-popBGWidth/2f, 
		                                      -popBGHeight/2f, 
		                                      -0.0001f));
		float noBtnWidth = popBGWidth*(0.25f );
		float noBtnHeight = popBGHeight*(0.15f );
		noBtn.transform.Translate(new Vector3(noBtnWidth, 
		                                      noBtnHeight, 
		                                      0));
		noBtn.transform.parent = GUI.transform;
		noBtn.layer = 10;
		#endregion
		
		// Half the window height plus half the screen height below the rest position; for example,
		// 872.91 and 1000 give -936.455.
		initPosY = -((popBGHeight + gameData.m_screen_height)/2f);
	}
	/// <summary>
	/// Shows the partner's name in place of the default line, and stores the deadline so Update
	/// keeps the countdown current.
	/// </summary>
	public void setInfo(string rimitTime)
	{
		AppUserData userData = AppFunc.Instance().getUserData();
		
		string name = userData.m_user.partnerName;
		
		// An empty or missing partner name keeps the default text.
		if(name !=string.Empty && name != null)
		{
			nameObj.GetComponent<GUI3DTextBase>().ChangeText(name);
		}
		
		limitTime = rimitTime;
		
		setLimitTime(rimitTime);
	}
	
	#region イベントハンドラー
	#region ボタン用イベントハンドラー
	/// <summary>
	/// Plays a sound, resets the button image and posts the cancel request with no parameters;
	/// getRequestCancelDivorce handles the reply.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("cancel");
		gui.ChangeTexture(0);
		CommonFunc.Instance().debugLog("OnYes");
		
		Hashtable h = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("couple.cancel_divorce", h, getRequestCancelDivorce, false);
	}
	/// <summary>
	/// Calls the no button's up-as-button handler, so ChangeNoBtnFunc must have set one first.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		noBtn.GetComponent<GUI3DTextureBase>().onMouse.onUpAsButton(gui);
	}
	public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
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
	#endregion
	#endregion
	#region アニメーション関連のメソッド
	/// <summary>
	/// Shows the curtain, moves the popup down to its start offset, and starts rising at consMoveY
	/// per frame. For example, from -936.455 at 100 per frame, y passes 0 on the tenth frame, where
	/// Update snaps it to rest.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		this.moveY = consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	public void Hide()
	{
		// Uses the current moveY. After a finished rise this is negative, so the popup slides
		// down. A rise cut short still has a positive step, so it is set here.
		if(this.moveY > 0)
		{
			this.moveY = -consMoveY*AppFunc.Instance().getGameData().m_screenGUIRect.height*5;
		}
		dirAnime = -1;
		isAnime=true;
	}
	public void SetInitPosition()
	{
		// Relative move, so it relies on the popup being at the origin, which the end of a hide
		// restores.
		this.gameObject.transform.Translate(0,initPosY,0);
	}
	
	/// <summary>
	/// Writes the remaining time to the deadline as two-digit hours and minutes. A passed or empty
	/// deadline shows 00 hours 00 minutes.
	/// </summary>
	public void setLimitTime(string limitTime)
	{
		string str = "離婚成立まで";
		
		
		if (limitTime != string.Empty) {
			
			System.DateTime nowDt = System.DateTime.Now;
		
			// The current local time and the deadline both go through getUnixTime, so their
			// difference is in seconds.
			int devide = CommonFunc.Instance ().getUnixTime (nowDt.Year, nowDt.Month, nowDt.Day, nowDt.Hour, nowDt.Minute, nowDt.Second);
			
			int[] dateTimes = CommonFunc.Instance ().splitDateTime (limitTime, false);
			int responceTimeSeconds = CommonFunc.Instance ().getUnixTime (dateTimes [0], //年
			                                                    dateTimes [1], //月
			                                                    dateTimes [2], //日
			                                                    dateTimes [3], //時
			                                                    dateTimes [4], //分
			                                                    dateTimes [5]); //秒
			
			if (devide <= responceTimeSeconds) {
				
				int timeSeconds = responceTimeSeconds-devide;
				
				// Hours are whole hours and minutes come from the remainder; for example, 90061
				// seconds gives 25 hours and 61 seconds, shown as 25時間01分. Hours above 99 print
				// with three digits.
				int hour = (int)(timeSeconds/3600f);
				str += hour.ToString("d2")+"時間";

				int totalSecondes = (timeSeconds - (hour*3600));
				int min = totalSecondes / 60;

				str += min.ToString("d2")+"分";
			}
			else
			{
				str+=("00"+"時間");
				str+=("00"+"分");
				
			}	
		}
		else
		{
			str+=("00"+"時間");
			str+=("00"+"分");
		}
		
		timeText.GetComponent<GUI3DTextBase>().ChangeText(str);
	}
	
	/// <summary>
	/// Refreshes the countdown, then applies one step of any running animation. Because Update runs
	/// only while active, a finished hide stops both.
	/// </summary>
	void Update()
	{
		
		setLimitTime(limitTime);
		
		if(isAnime == true)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate(0,moveY,0);
			switch (this.dirAnime)
			{
			case 1:
				//表示時のアニメ調整
				if(this.moveY > 0)
				{
					// Once the popup passes its rest height, it snaps to the origin and stores the
					// downward hide step for the next Hide.
					if(this.gameObject.transform.position.y > 0)
					{
						this.gameObject.transform.position = new Vector3(0,0,0);
						this.moveY = -consMoveY*gameData.m_screenGUIRect.height*5;
						this.isAnime = false;
					}
				}
				break;
			case -1:
				//非表示時のアニメ調整
				if(this.gameObject.transform.position.y <= initPosY)
				{
					// At the start offset the hide is done: the step is reset, the curtain is
					// hidden, everything built is destroyed, and the popup returns to the origin
					// ready for the next Rise.
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					this.moveY = consMoveY*gameData.m_screenGUIRect.height;
					isAnime = false;
					
					CurtainDefault3D.SetActive(false);
		
					setActive (false);
					
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}
	#endregion
	/// <summary>
	/// Handles the reply to the cancel request. Nothing happens when serverRequestState rejects the
	/// result. Code 0 closes the popup and moves to the Friend scene; any other code opens the
	/// error window.
	/// </summary>
	public void getRequestCancelDivorce(ApiRequest.Result result)
	{
		
		CommonFunc.Instance ().debugLog ("RequestCancelDivorce");
		
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState (result)) {
			return;
		}
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0) {
			
			IDictionary res = (IDictionary)MiniJSON.Json.Deserialize (result.text);
			
			AppManager.GetAppManager ().loadAndServerObjActive (false);
			
			CommonFunc.Instance ().debugLog ("RequestCancelDivorce ok");
			AppGameData gameData = AppFunc.Instance ().getGameData ();
			AppUserData userData = AppFunc.Instance ().getUserData ();
			
			// Shows the indicator, which the finished hide animation turns off again, then tells
			// the user the application was withdrawn.
			CommonFunc.Instance ().loadScreenIndicator (true, IndicatorColorKind.White);
			Hide ();
			
			AppManager.GetAppManager ().miniMesWnd.ChangeExplain ("離婚申請を取り下げました");
			
			AppManager.GetAppManager ().miniMesWnd.Rise (yesBtn.transform.position.z);
			AppManager.GetAppManager ().miniMesWnd.changeColor (Color.white);
			
			// Clears the stored divorce time locally before switching scenes.
			userData.m_user.setDivorceDttm (string.Empty);
			CommonFunc.Instance ().changeScene ("Friend", true, true);
			
		} else {
			// Codes 1 and 2 have their own messages; any other code shows a general cancel error.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest (false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onEvent;
			onEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			
			string str = string.Empty;
			
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				CommonFunc.Instance().debugLog("couple data empty");
				str = "カップルデータがありません";
				break;
			case 2:
				CommonFunc.Instance().debugLog("not divorce apply");
				str = "離婚申請をしていません";
				break;
			default:
				str = "離婚申請取り消しエラーが発生しました";
				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			// Closing the error window plays a sound, hides that window and runs the popup's own
			// no-button action through OnNo.
			onEvent.onUpAsButton = (g)=>{
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				OnNo(noBtn.GetComponent<GUI3DTextureBase>());
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onEvent);
			
			AppManager.GetAppManager().errorWnd.Rise(10);
			
			
		}
		
	}
}
