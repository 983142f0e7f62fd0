/*
 * Shows a confirmation popup for an entered name that slides up from below the screen and, on Yes,
 * either checks the name with the server or sends a full registration. Instantiate creates the
 * component under the entry parent, and Init scales the popup size to the screen and leaves the
 * object inactive. setActive(true) builds every GUI object through InitView, and setActive(false)
 * destroys them along with the packed atlas and materials. Rise and Hide only set direction flags;
 * Update moves the whole object each frame and tears the view down when a Hide reaches the bottom.
 * The two response handlers move the parent's entry flow to its next screen or fill in and raise
 * the shared error window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class UserEntryInputNameConfirm : MonoBehaviour
{

#region Const Values

	/// <summary>コメントの初期値</summary>
	public const string commentDefault = "";

#endregion

#region Class Values
	/// <summary>親クラスのUserEntryBase</summary>
	public UserEntryBase parentBase { get; private set; }
	
	/// <summary>ポップアップ背景</summary>
	public GameObject nullpopBG;
	/// <summary>ポップアップ背景</summary>
	public List<GameObject> popBGs;
	/// <summary>
	/// Root object for the nine-plane popup window pieces; it is destroyed and rebuilt on every
	/// setActive(false)/setActive(true) cycle.
	/// </summary>
	public GameObject parentPopBG;
	/// <summary>
	/// Material made by createMaterial(1f) for the popup window; it is destroyed together with the
	/// other view objects on deactivation.
	/// </summary>
	public Material matPopBG;

	/// <summary>GUI</summary>
	public GameObject GUI { get; private set; }
	/// <summary>comment</summary>
	public GameObject comment { get; private set; }
	/// <summary>nameBG</summary>
	public GameObject nameBG { get; private set; }
	/// <summary>nameObj</summary>
	public GameObject nameObj { get; private set; }
	/// <summary>comment</summary>
	public GameObject comment2 { get; private set; }
	/// <summary>yesBtn</summary>
	public GameObject yesBtn { get; private set; }
	/// <summary>noBtn</summary>
	public GameObject noBtn { get; private set; }

	/// <summary>ポップアップ背景swidth</summary>
	public float popBGWidth = 0.47535f;
	/// <summary>ポップアップ背景height</summary>
	public float popBGHeight = 0.87291f;

	/// <summary>アニメーション中かどうかを判定するフラグ</summary>
	public bool isAnime { get; private set; }
	/// <summary>アニメーションの向きを判定する数値</summary>
	public int dirAnime { get; private set; }
	/// <summary>移動値Y</summary>
	public float moveY { get; private set; }
	/// <summary>移動値consY</summary>
	public float consMoveY;
	/// <summary>初期位置Y</summary>
	public float initPosY { get; private set; }

	/// <summary>
	/// Full-screen overlay built from the black_alpha tile; Rise shows it and the end of a Hide
	/// animation hides it.
	/// </summary>
	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>初めての作成かどうかのフラグ</summary>
	public bool initCreateFlag = true;
	/// <summary>テクスチャパスのリスト</summary>
	public string[] textureImagePaths;
	/// <summary>テクスチャのリスト</summary>
	public Texture2D[] texBase;
	/// <summary>メインテクスチャ</summary>
	public Texture2D texMain;
	/// <summary>テクスチャUV</summary>
	public Rect[] rectUVs;
	/// <summary>基本マテリアル</summary>
	public Material baseMaterial;
	/// <summary>
	/// Taken from the first text object's renderer in InitView and passed to the later text objects
	/// so they draw with that same material.
	/// </summary>
	public Material baseTextMaterial;

#endregion

#region Integration events

	/// <summary>
	/// インスタンス化
	/// </summary>
	public static UserEntryInputNameConfirm Instantiate(UserEntryBase parent) {
		// The new object is parented to the entry base before Init runs, and Init deactivates it,
		// so the returned component starts hidden with no GUI built.
		GameObject tmpObj = new GameObject("UserEntryInputNameConfirm");
		tmpObj.transform.parent = parent.transform;
		tmpObj.AddComponent<UserEntryInputNameConfirm>();
		tmpObj.GetComponent<UserEntryInputNameConfirm>().Init(parent);
		
		return tmpObj.GetComponent<UserEntryInputNameConfirm>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(UserEntryBase parent)
	{
		parentBase = parent;
		
		// 移動値を代入
		consMoveY = 100;
		// Converts the screen fractions into sizes in place, e.g. 0.47535 on a 1000-wide screen
		// gives 475.35; each further Init call would multiply again.
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		// ポップアップ背景を生成
		popBGs = new List<GameObject>();
		AppGameData appGameData = AppFunc.Instance().getGameData();

		// Nothing is visible until setActive(true) builds the view.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// インスタンス削除時
	/// </summary>
	public void OnDestroy()
	{
		// テクスチャの破棄
		Destroy(texMain);
		// マテリアルの破棄
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		
		// Runs the same teardown as deactivation, so the GUI children, curtain and popup material
		// are released when the component is destroyed.
		setActive(false);
	}

	/// <summary>
	/// True builds a fresh GUI hierarchy through InitView each time it is called; false destroys
	/// the current hierarchy, atlas and materials and deactivates the object.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);

		if(!isActive)
		{
			// テクスチャの破棄
			Destroy(texMain);
			// マテリアルの破棄
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
		}
		else
		{
			InitView();
			
			// 未使用アセット破棄
			Resources.UnloadUnusedAssets();
			
			// The loading indicator is turned off only once the view has been built.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	/// <summary>
	/// 画面を設定
	/// </summary>
	public void InitView()
	{
		// 変数を取得する処理
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppUserData appUserData = AppFunc.Instance().getUserData();
		
		// デリゲートを取得する処理
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> btnMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		

		// 変数を適用する処理
		Vector3 tmpStartPos = new Vector3(0,0,0);

		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
		
		// Marks that the first build has happened.
		initCreateFlag = false;

		// テクスチャをタイルに登録する
		textureImagePaths = new string[]{"Image/null", "Image/black_alpha", "Image/GUI/Button/button_022_0", "Image/GUI/Button/button_022_1", "Image/GUI/Button/button_023_0", "Image/GUI/Button/button_023_1", "Image/GUI/Parts/parts_024"};
		// The array order is relied on later: index 0 is the invisible backdrop, 1 the curtain, 2
		// and 3 the Yes button up and down, 4 and 5 the No button, and 6 the name frame.
		texBase = new Texture2D[textureImagePaths.Length];

		for(int i=0; i<textureImagePaths.Length; ++i) {
			texBase[i] = (Texture2D) Resources.Load(textureImagePaths[i]);
		}

		// マテリアルを作る処理
		this.texMain = new Texture2D(0, 0);
		// Packs all tiles into one atlas with 1 pixel padding and a 4096 limit; rectUVs[i] is the
		// UV rectangle of texBase[i], which is why indices into textureImagePaths also pick the
		// right UVs.
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		this.baseMaterial.mainTexture = texMain;
		this.baseMaterial.color = new Color(1F, 1F, 1F, 1F);
		

		// テクスチャを開放する
		for(int i=0; i<textureImagePaths.Length; ++i) {
			// Drops the references to the loaded tiles once the atlas holds their pixels, before
			// forcing a collection.
			texBase[i] = null;
		}

		System.GC.Collect();
		
		// テクスチャデータを取得する処理
		AppTextureData textureData = AppFunc.Instance().getTextureData();

		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the popup window from the shared window_008 texture data at the scaled width and
		// height under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 0, 1F, popBGs, textureData.popRcUvs["window_008"], parentPopBG, appGameData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, btnMouseDelegate);
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5));

		// 背景ボタンをインスタンス化
		Rect[] tmpRects = new Rect[1];
		int[] tRectArrNo = new int[1];
		//------------非選択状態
		tRectArrNo[0] = 0;
		// Picks the UV rectangles for the indices in tRectArrNo, here only tile 0.
		tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tRectArrNo);
		//インスタンス化
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,5), tmpRects, textureImagePaths[tRectArrNo[0]], baseMaterial, appGameData.m_ScaleGUI, btnMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		// From here on baseMaterial is the renderer's shared material, so the later GUI objects
		// use it and it is the material that teardown destroys.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//タップ中非表示
		nullpopBG.SetActive(false);
		
		tRectArrNo = new int[1] {1};
		tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tRectArrNo);
		//curtain
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0,0,0), tmpRects, textureImagePaths[tRectArrNo[0]], baseMaterial, appGameData.m_ScaleGUI, btnMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		// Offsets the curtain by 0.00001 in z from the popup window.
		CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z+0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		// Content starts 0.0001 in z on the other side of the popup window from the curtain, so
		// window content, window and curtain sit at three different depths.
		tmpStartPos = new Vector3(0,0,parentPopBG.transform.position.z-0.0001f);

		
		float baseX, baseY;

		//「あなたの名前は」
		string commentText = "あなたの名前は";
		comment = GUI3DTextBase.Instantiate(0, commentText, tmpStartPos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textMouseDelegate);
		
		// Moves from the popup centre to its lower-left corner; the next Translate then adds
		// fractions of the size. With a height of 800, the text ends at 640 - 400 = 240 above the
		// centre.
		comment.transform.Translate(new Vector3(-popBGWidth/2, -popBGHeight/2, 0));

		baseX = popBGWidth * 0.5f;
		baseY = popBGHeight*0.8f;
		comment.transform.Translate(baseX, baseY, 0);

		// Layer 2 is Unity's built-in Ignore Raycast layer, so this text is skipped by raycasts.
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		
		// The material is captured here so nameObj and comment2 can be created with it.
		baseTextMaterial = comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		
		tRectArrNo[0] = 6;
		tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tRectArrNo);
		nameBG = GUI3DTextureBase.Instantiate(0, tmpStartPos, tmpRects, textureImagePaths[tRectArrNo[0]], baseMaterial, appGameData.m_ScaleGUI, btnMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		
		nameBG.transform.Translate(new Vector3(-popBGWidth/2, -popBGHeight/2, 0));

		baseX = popBGWidth * 0.5f;
		baseY = popBGHeight*0.6f;
		// Centres the name frame at 60% of the popup height, between the question text at 80% and
		// the second line at 40%.
		nameBG.transform.Translate(new Vector3(baseX, baseY, 0));
		nameBG.transform.parent = GUI.transform;
		
		
		//「名前」
		commentText = "名前";
		nameObj = GUI3DTextBase.Instantiate(0, commentText, tmpStartPos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textMouseDelegate, baseTextMaterial);
		
		// The name text is placed on the frame's centre and then pulled 0.0001 in z so it sits in
		// front of the frame.
		nameObj.transform.position = nameBG.transform.position;

		baseX = 0;
		baseY = 0;
		nameObj.transform.Translate(baseX, baseY, -0.0001f);

		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;
		
		//「これでよろしいですか」
		commentText = "これでよろしいですか？";
		comment2 = GUI3DTextBase.Instantiate(0, commentText, tmpStartPos, TextAnchor.MiddleCenter, TextAlignment.Center, 56, Color.black, textMouseDelegate, baseTextMaterial);
		comment2.transform.Translate(new Vector3(-popBGWidth/2, -popBGHeight/2, 0));

		baseX = popBGWidth * 0.5f;
		baseY = popBGHeight*0.4f;
		comment2.transform.Translate(baseX, baseY, 0);

		comment2.layer = 2;
		comment2.transform.parent = GUI.transform;

		//Yesボタン
		btnMouseDelegate.onDown = OnBtnDown;
		btnMouseDelegate.onUp = OnBtnUp;
		btnMouseDelegate.onExit = OnBtnExit;
		btnMouseDelegate.onUpAsButton = OnYes;
		
		tRectArrNo = new int[]{2, 3};
		tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tRectArrNo);
		// Passing two rectangles gives the button its normal (index 0) and pressed (index 1)
		// textures, which OnBtnDown and OnBtnUp switch between.
		yesBtn = GUI3DTextureBase.Instantiate(0, tmpStartPos, tmpRects, textureImagePaths[tRectArrNo[0]], baseMaterial, appGameData.m_ScaleGUI, btnMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		yesBtn.transform.Translate(new Vector3(-popBGWidth/2, -popBGHeight/2, 0));

		// Yes sits at 75% of the width and No at 25%, both at 20% of the height.
		baseX = popBGWidth * 0.75f;
		baseY = popBGHeight*0.2f;
		yesBtn.transform.Translate(new Vector3(baseX, baseY, 0));
		
		yesBtn.transform.parent = GUI.transform;
		
		//Noボタン
		btnMouseDelegate.onUpAsButton = OnNo;
		
		tRectArrNo = new int[]{4, 5};
		tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tRectArrNo);
		noBtn = GUI3DTextureBase.Instantiate(0, tmpStartPos, tmpRects, textureImagePaths[tRectArrNo[0]], baseMaterial, appGameData.m_ScaleGUI, btnMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		noBtn.transform.Translate(new Vector3(-popBGWidth/2, -popBGHeight/2, 0));

		baseX = popBGWidth * 0.25f;
		baseY = popBGHeight*0.2f;
		noBtn.transform.Translate(new Vector3(baseX, baseY, 0));
		
		noBtn.transform.parent = GUI.transform;
		
		//デリゲートの初期化
		btnMouseDelegate.onDown = null;
		btnMouseDelegate.onUp = null;
		btnMouseDelegate.onExit = null;

		// ウィンドウ下部に移動
		initPosY = -(popBGHeight + appGameData.m_screen_height) / 2;
	}


	/// <summary>
	/// Requires InitView to have run, since it writes into nameObj; the stored text is what OnYes
	/// checks and sends.
	/// </summary>
	public void setName(string name)
	{
		tempComment = name;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(tempComment);
	}

	public string tempComment;

	/// <summary>
	/// The indicator is shown first and is turned off again here only when the name is empty;
	/// otherwise the response handlers manage it.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui)
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		gui.ChangeTexture(0);
		
		Hashtable hashtable = new Hashtable();
		if(tempComment != string.Empty)
		{
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
			// 新規登録
			if(!parentBase.onceAgainInputNameFlag)
			{
				hashtable.Add("name", tempComment);
				// A first-time entry only checks the name; getRequestUserName then stores the
				// server's accepted name on the parent.
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("check_name", hashtable, getRequestUserName, false);
			}
			else
			{
				
				int bPart = 0;
				
				// Registration sends the name already stored on the parent by the earlier check,
				// not the text held in tempComment.
				hashtable.Add("name", parentBase.userName);
				hashtable.Add("sex", ((int)parentBase.userSex).ToString());
				hashtable.Add("by", parentBase.birthDay.Year.ToString());
				hashtable.Add("bm", parentBase.birthDay.Month.ToString());
				hashtable.Add("bd", parentBase.birthDay.Day.ToString());
				
				bPart = 0;
				// bp is 1 when westernCalendarFlag is set and 0 otherwise.
				if(parentBase.westernCalendarFlag)
				{
					bPart = 1;
				}
				
				hashtable.Add("bp", bPart.ToString());
				
				string tmpItemString = "";
				foreach(int id in parentBase.userWear.itemIds)
				{
					// Builds a comma-joined id list, e.g. ids 12 and 34 give "12,34," and the next
					// line removes the trailing comma to give "12,34".
					tmpItemString = tmpItemString + id.ToString() + ",";
				}
				tmpItemString = tmpItemString.Remove(tmpItemString.Length-1, 1);
				CommonFunc.Instance().debugLog(tmpItemString);
				hashtable.Add("avatar", tmpItemString.ToString());
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("register", hashtable, getRequestUserEntry, false);
			}
		}
		else
		{
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("名前が入力されていません");
			// The message window is raised with 10.0 and the popup stays open so the name can be
			// fixed.
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		}
	}

	public void OnNo(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		// Only starts the downward animation; Update destroys the view once the popup reaches
		// initPosY.
		Hide();
	}

	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture index 1 is the pressed tile and index 0 the normal one.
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
	/// SetInitPosition moves relative to the current position, so this depends on the object being
	/// back at the origin; the end of Hide and both success handlers reset it there.
	/// </summary>
	public void Rise()
	{
		// ドアを降ろすアニメーション
		CurtainDefault3D.SetActive(true);
		
		gameObject.SetActive(true);
		
		SetInitPosition();
		
		dirAnime = 1;
		isAnime = true;
		
		// Upward speed per frame for this animation; it replaces whatever value the last Hide left
		// in moveY.
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}

	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
	}

	public void SetInitPosition()
	{
		// Relative move, so repeated calls without a reset add up.
		gameObject.transform.Translate(0, initPosY, 0);
	}

	/// <summary>
	/// Moves the object by moveY every frame while isAnime is set. Rising stops once y passes 0,
	/// snaps to the origin and sets a downward speed of consMoveY × GUI height × 5 (500 × height
	/// with the default 100) ready for Hide. Hiding stops at initPosY, hides the curtain, destroys
	/// the view and resets the position for the next Rise.
	/// </summary>
	void Update()
	{
		// アニメーションで動かす処理
		if (isAnime == true){
			// ゲームデータを取得する処理
			AppGameData appGameData = AppFunc.Instance().getGameData();

			gameObject.transform.Translate(0, moveY, 0);
			
			switch (dirAnime){
			case 1:
				if (this.moveY > 0) {
					if(gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3(0,0,0);
						moveY = -consMoveY*appGameData.m_screenGUIRect.height*5.0f;
						isAnime = false;
					}
				}
				break;
				
			case -1:
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					
					moveY = consMoveY*appGameData.m_screenGUIRect.height;
					isAnime = false;
					
					CurtainDefault3D.SetActive(false);
					
					// Destroys the GUI hierarchy and materials; the next Rise needs a new
					// setActive(true) first, since the view objects are gone.
					setActive(false);
					gameObject.SetActive(false);
					
					gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}







	/// <summary>
	/// 登録可能な名前かどうか (check_name) に対するレスポンス 
	/// </summary>
	/// <param name="result">サーバーからのレスポンス</param>
	public void getRequestUserName(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestUserName");
		// Returns without further handling when serverRequestState reports false.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// レスポンスコードで判断
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);
			// Code 0 means the name was accepted, and the server's returned name is kept on the
			// parent for the later register request.
			parentBase.userName = dict["name"].ToString();
			
			//読込中UI：非表示
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			// ゲームデータを取得する処理
			AppGameData appGameData = AppFunc.Instance().getGameData();

			//画面を戻る処理
			Hide();
			gameObject.transform.position = new Vector3(0,0,0);
			setActive(false);
			parentBase.userEntryInputName.setActive(false);

			// Closes both name screens and moves the flow on to sex selection.
			parentBase.userEntrySexSelect.setActive(true);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpOnMouseDelegate  = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			//エラーtextの初期化
			string explain = "";
			IDictionary dict;
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 2:
				
				dict  = (IDictionary) Json.Deserialize(result.text);
				// Code 2 carries a name_error detail of 1, 2 or 3; any other value leaves explain
				// as an empty string.
				if (int.Parse(dict["name_error"].ToString()) == 1)
				{
					explain = "名前が入力されていません";
				}
				else if(int.Parse(dict["name_error"].ToString()) == 2)
				{
					explain = "入力文字数がオーバーしています";
				}
				else if(int.Parse(dict["name_error"].ToString()) == 3)
				{
					explain = "NGワードが含まれています";
				}
				break;
			case 3:
			{
				CommonFunc.Instance().debugLog("entry name");
				explain = "すでに使われている名前です。";
			}
				break;
			default:
				explain = "エラーが発生しました";
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			// Closing the error window also starts this popup's Hide, so after a failed check the
			// user returns to the name input screen.
			tmpOnMouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpOnMouseDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}

		return;	
	}
	
	/// <summary>
	/// ユーザーを新規登録 (register) に対するレスポンス 
	/// </summary>
	/// <param name="result">サーバーからのレスポンス</param>
	public void getRequestUserEntry(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestUserEntry");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return;
		}
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// レスポンスコードで判断
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);
			
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			//読込中UI：非表示
			AppManager.GetAppManager().loadAndServerObjActive(false);
			// ゲームデータを取得する処理
			AppGameData appGameData = AppFunc.Instance().getGameData();
			AppUserData appUserData = AppFunc.Instance().getUserData();
			
			// ユーザデータを変更する処理
			appUserData.m_user.setId(int.Parse(dict["user_id"].ToString()));
			appUserData.m_user.setName(dict["name"].ToString());
			
			//画面を戻る処理
			Hide();
			gameObject.transform.position = new Vector3(0,0,0);
			setActive(false);
			parentBase.userEntryInputName.setActive(false);
			parentBase.userEntryEndIntro.setActive(true);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpOnMouseDelegate  = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			//エラーtextの初期化
			string explain = "";
			IDictionary dict;
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
			{
			case 1:
				// Code 1 skips the error window: the game sets the player's own farm as the
				// selection and changes to the MainFarm scene, returning early.
				AppGameData appGameData = AppFunc.Instance().getGameData();
				AppUserData appUserData = AppFunc.Instance().getUserData();
				appGameData.setSelectFarmType(FarmType.Own);
				appGameData.setSelectUserId(appUserData.m_user.id);
			
				CommonFunc.Instance().changeScene("MainFarm", true, true);
				return;
			case 2:
				dict  = (IDictionary) Json.Deserialize(result.text);
				if (int.Parse(dict["name_error"].ToString()) == 1)
				{
					explain = "名前が入力されていません";
				}
				else if(int.Parse(dict["name_error"].ToString()) == 2)
				{
					explain = "入力文字数がオーバーしています";
				}
				else if(int.Parse(dict["name_error"].ToString()) == 3)
				{
					explain = "NGワードが含まれています";
				}
				// For codes 2, 3 and 4 closing the error window leaves this popup open, so the
				// user can answer No to go back.
				tmpOnMouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				};
				break;
			case 3:
			{
				CommonFunc.Instance().debugLog("entry name");
				explain = "すでに使われている名前です";
				tmpOnMouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				};
			}
				break;
			case 4:
			{
				CommonFunc.Instance().debugLog("entry birth");
				explain = "生年月日が正しい日付ではありません";
				tmpOnMouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				};
			}
				break;
			default:
				explain = "エラーが発生しました";
				// For unknown codes, closing the error window returns to the Title scene.
				tmpOnMouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, true);
				};
				break;
			}
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpOnMouseDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}
		
		return;	
	}
#endregion
}
