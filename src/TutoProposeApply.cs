/*
 * Builds, fills and slides a tutorial proposal-request popup made of a nine-slice window, text
 * lines, yes/no buttons, overlay images and an animated arrow. Instantiate attaches the component,
 * and Init scales the window size to the screen and leaves the object inactive. setActive(true)
 * builds every piece through InitView and btnCurtain, and setActive(false) destroys them. setInfo
 * writes the target's name, outfit hint and deadline into the built texts, so the view must exist
 * first. Rise and Hide only set animation state: Update moves the object each frame and, at the
 * end of a hide, tears the view down and resets the position to the origin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TutoProposeApply : MonoBehaviour {

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	/// <summary>
	/// Fraction of the screen width. Init multiplies it in place by m_screenRect.width, so after
	/// Init it holds world units, and a second Init would scale it again.
	/// </summary>
	public float popBGWidth = 0.50535f;
	public float popBGHeight = 0.87291f;
	public GameObject parentPopBG;
	public Material matPopBG;

	public UserStatus user;
	public UserWearAvatar avatar;

	/// <summary>
	/// Starts true and is cleared by InitView once the view has been built; nothing in this class
	/// reads it.
	/// </summary>
	public bool initCreateFlag = true;

	// GUI
	public GameObject GUI { get; private set; }
	public GameObject yesBtn { get; private set; }
	public GameObject noBtn { get; private set; }
	public GameObject explainObj { get; private set; }
	public GameObject title { get; private set; }
	public GameObject nameObj { get; private set; }
	public GameObject timeText { get; private set; }
	public GameObject explainText { get; private set; }
	public GameObject yesBtnCur { get; private set; }
	public GameObject noBtnCur { get; private set; }
	public GameObject tutoCursor { get; private set; }

	/// <summary>
	/// Creates a GameObject under the tutorial's transform, adds this component and runs Init on
	/// it; the returned component starts inactive, with no view built.
	/// </summary>
	public static TutoProposeApply Instantiate(TutorialBase parent)
	{
		GameObject instance = new GameObject("TutoProposeApply");
		instance.transform.parent = parent.transform;
		instance.AddComponent<TutoProposeApply>();
		instance.GetComponent<TutoProposeApply>().Init(parent);
		return instance.GetComponent<TutoProposeApply>();
	}
	public void Init(TutorialBase parent)
	{
		parentBase = parent;

		consMoveY = 100.0f;
		// The window size becomes world units here: a screen width of 10 gives 0.50535 × 10 ≈
		// 5.05. Every later placement is a fraction of these two values.
		popBGWidth *= AppFunc.Instance ().getGameData ().m_screenRect.width;
		popBGHeight *= AppFunc.Instance ().getGameData ().m_screenRect.height;

		// 写真載せるやつ
		popBGs = new List<GameObject>();

		AppGameData app_gamedata = AppFunc.Instance().getGameData();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Frees the atlas texture and materials, then runs the full teardown in setActive(false),
	/// which also destroys the window, GUI tree and curtain.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	/// <summary>
	/// A true call rebuilds the whole view, so each one creates fresh GUI objects, an atlas and
	/// materials; a false call destroys them. Calls must alternate, because a second true without a
	/// false in between builds a second GUI tree.
	/// </summary>
	public void setActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
		if(!isActive) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy (CurtainDefault3D);
		}else{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	public void InitView()
	{
		AppGameData app_gamedata = AppFunc.Instance().getGameData();
		AppUserData app_userdata = AppFunc.Instance().getUserData();

		// デリゲート
		GUIDefine.OnMouseDelegate<GUI3DTextBase> mouse_del_for_trans_text = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse_del_for_trans = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 pos;
		string txt;

		// GUIを初期化
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = this.GUI.transform;

		// 終了
		initCreateFlag = false;

		// The order of these sources fixes the indices used below: 0 is the plate kept in
		// nullpopBG, 1 the curtain, 2–3 and 4–5 the two images of the yes and no buttons, and 6
		// the cursor overlay.
		textureImagePaths = new string[] {
				"Image/null",
				"Image/black_alpha",
				"Image/GUI/Button/button_022_0",
				"Image/GUI/Button/button_022_1",

				"Image/GUI/Button/button_023_0",
				"Image/GUI/Button/button_023_1",
				"Image/GUI/Item/button_curtain",
		};

		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}

		texMain = new Texture2D(0, 0);
		// ※ここは不具合で最後に読み込んだ物がアトラスの最後に切り貼られる。
		// ※ベーステクスチャのサイズによってうまく常に切り貼られないことがありそう。
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		// base
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		// ベースが読み込んだテクスチャを削除
		for(int i = 0; i < textureImagePaths.Length; i++)
		{
			// Drops the references to the loaded sources once they are copied into the atlas, so
			// GC.Collect and the later UnloadUnusedAssets can release them.
			texBase[i] = null;
		}
		GC.Collect();


		//枠の作成（写真載せる面）
		AppTextureData app_texturedata = AppFunc.Instance().getTextureData();

		matPopBG = CommonFunc.Instance().createMaterial(1.0f);
		CommonFunc.Instance().setNinePlanePopWindow(
				app_texturedata.popPath["window_008"],
				app_texturedata.popTexture["window_008"],
				popBGWidth,
				popBGHeight,
				0,
				1.0f,
				popBGs,
				app_texturedata.popRcUvs["window_008"],
				parentPopBG,
				app_gamedata.m_ScaleGUI,
				matPopBG,
				FilterMode.Bilinear,
				false,
				mouse_del_for_trans
			);
		// Centres the window at viewport (0.5, 0.5) at depth 5; every text and button below is
		// placed relative to this position.
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));
		/** @brief ぬる板ポリゴン */
		Rect[] null_rect = new Rect[1];
		int[] null_index = new int[1];
		// null_index is a fresh int array, so it holds 0 and selects the first atlas rect.
		null_rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, null_index);
		nullpopBG = GUI3DTextureBase.Instantiate(0,
				new Vector3(0.0f, 0.0f, 5.0f),
				null_rect,
				textureImagePaths[null_index[0]],
				baseMaterial,
				app_gamedata.m_ScaleGUI,
				mouse_del_for_trans,
				GUIDefine.GUIAnchor.MiddleCenter,
				false, -1
			);
		nullpopBG.transform.parent = GUI.transform;
		// From here on, atlas pieces are built with the material the plate's renderer actually
		// uses, and this is the material destroyed on teardown.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		nullpopBG.SetActive(false);


		/** @brief カーテン */
		Rect[] curtain_rect = new Rect[1];
		int[] curtain_index = new int[] {1};
		curtain_rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, curtain_index);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0,
				new Vector3(0.0f, 0.0f, 0.0f),
				curtain_rect,
				textureImagePaths[curtain_index[0]],
				baseMaterial,
				app_gamedata.m_ScaleGUI,
				mouse_del_for_trans,
				GUIDefine.GUIAnchor.MiddleCenter,
				false, -1
			);
		// Moves the curtain along z by the window's depth plus 0.00001, then scales it to the
		// screen curtain size.
		CurtainDefault3D.transform.Translate(0.0f, 0.0f,
				parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);

		// タイトルテキストを追加
		int font_size = 60;
		pos = new Vector3(0.0f,0.0f,0.0f);
		txt = "−プロポーズ申請−";
		title = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter,TextAlignment.Center,
				font_size, Color.black, mouse_del_for_trans_text, null);
		// 文字列の親座標を写真枠に合わせる
		title.transform.position = parentPopBG.transform.position;
		// Moves from the window centre to its lower-left corner and 0.0001 along -z, so the next
		// Translate can use fractions of the window size. Here x 0.5 × width puts the title back
		// on the centre line, and y 0.92 × height puts it near the top.
		title.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float title_pos_x = popBGWidth * 0.5f;;
		float title_pos_y = popBGHeight * 0.92f;
		title.transform.Translate(new Vector3(title_pos_x, title_pos_y, 0.0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through the text to
		// the buttons.
		title.layer = 2;
		title.transform.parent = GUI.transform;
		// The title was created with no material. Its renderer's material is kept and passed to
		// every later text so they all share it.
		baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		// 対象者の名前
		font_size = 52;
		pos = new Vector3(0.0f, 0.0f, 0.0f);
		txt = "○○○○○○○○";
		nameObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter, TextAlignment.Center,
				font_size, Color.red, mouse_del_for_trans_text, baseTextMaterial);
		nameObj.transform.position = parentPopBG.transform.position;
		nameObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float nameObj_pos_x = popBGWidth * 0.5f;;
		// Same corner-based layout as the title. Text rows sit at 0.92, 0.8, 0.7, 0.6 and 0.4 of
		// the height, from top to bottom.
		float nameObj_pos_y = popBGHeight * 0.8f;
		nameObj.transform.Translate(new Vector3(nameObj_pos_x, nameObj_pos_y, 0.0f));
		nameObj.layer = 2;
		nameObj.transform.parent = GUI.transform;

		// 申請の期限
		font_size = 52;
		pos = new Vector3(0.0f,0.0f,0.0f);
		txt = "※返事待ち:2014/12/25まで";
		timeText = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter, TextAlignment.Center,
				font_size, Color.red, mouse_del_for_trans_text, baseTextMaterial);
		timeText.transform.position = parentPopBG.transform.position;
		timeText.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float timeText_pos_x = popBGWidth * 0.5f;;
		float timeText_pos_y = popBGHeight * 0.7f;
		timeText.transform.Translate(new Vector3(timeText_pos_x, timeText_pos_y, 0.0f));
		timeText.layer = 2;
		timeText.transform.parent = GUI.transform;

		// 説明（結婚したことなります画面）
		font_size = 48;
		pos = new Vector3(0.0f,0.0f,0.0f);
		txt = "プロポーズしますか？";

		explainObj = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter,TextAlignment.Center,
				font_size, Color.black, mouse_del_for_trans_text, baseTextMaterial);
		// 文字列の親座標を写真枠に合わせる
		explainObj.transform.position = parentPopBG.transform.position;

		// 座標をポップアップの左上に合わせる
		explainObj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float ex_pos_x = popBGWidth * 0.5f;;
		float ex_pos_y = popBGHeight * 0.6f;
		explainObj.transform.Translate(new Vector3(ex_pos_x, ex_pos_y, 0.0f));
		explainObj.layer = 2;
		explainObj.transform.parent = GUI.transform;


		// 説明（結婚したことなります画面）
		font_size = 52;
		pos = new Vector3(0.0f,0.0f,0.0f);
		txt = "プロポーズをしたら、\nウェディングドレスに着替えましょう。\nプロポーズが承認されると\nすぐに結婚式が始まります。"; 
		explainText = GUI3DTextBase.Instantiate(0, txt, pos, TextAnchor.MiddleCenter,TextAlignment.Center,
				font_size, Color.red, mouse_del_for_trans_text, baseTextMaterial);
		// 文字列の親座標を写真枠に合わせる
		explainText.transform.position = parentPopBG.transform.position;

		// 座標をポップアップの左上に合わせる
		explainText.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float exm_pos_x = popBGWidth * 0.5f;;
		float exm_pos_y = popBGHeight * 0.4f;
		explainText.transform.Translate(new Vector3(exm_pos_x, exm_pos_y, 0.0f));
		explainText.layer = 2;
		explainText.transform.parent = GUI.transform;
		
		// ok
		Rect[] ok_rect = new Rect[2];
		// Each button gets two rects. OnBtnDown calls ChangeTexture(1), and OnBtnUp and OnBtnExit
		// call ChangeTexture(0), once setTutoPropose030 installs them.
		int[] ok_index = { 2, 3 };
		ok_rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ok_index);
		// pos still holds (0,0,0) from the text above; the real position is set right after, from
		// the window.
		yesBtn = GUI3DTextureBase.Instantiate(0,
				pos,
				ok_rect,
				textureImagePaths[ok_index[0]],
				baseMaterial,
				app_gamedata.m_ScaleGUI,
				mouse_del_for_trans,
				GUIDefine.GUIAnchor.MiddleCenter,
				false, -1
			);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		// Yes sits at three quarters of the width and no at one quarter, both at 0.13 of the
		// height.
		float exok_pos_x = popBGWidth * 0.75f;
		float exok_pos_y = popBGHeight * 0.13f;
		yesBtn.transform.Translate(new Vector3(exok_pos_x, exok_pos_y, 0.0f));
		yesBtn.transform.parent = GUI.transform;

		// no
		Rect[] no_rect = new Rect[2];
		int[] no_index = { 4, 5 };
		no_rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, no_index);
		noBtn = GUI3DTextureBase.Instantiate(0,
				pos,
				no_rect,
				textureImagePaths[no_index[0]],
				baseMaterial,
				app_gamedata.m_ScaleGUI,
				mouse_del_for_trans,
				GUIDefine.GUIAnchor.MiddleCenter,
				false, -1
			);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float exno_pos_x = popBGWidth * 0.25f;
		float exno_pos_y = popBGHeight * 0.13f;
		noBtn.transform.Translate(new Vector3(exno_pos_x, exno_pos_y, 0.0f));
		noBtn.transform.parent = GUI.transform;

		// 初期の位置情報を更新。
		initPosY = -(popBGHeight + app_gamedata.m_screen_height) / 2;
		// Must run after the buttons exist, because the overlays copy their position and scale.
		btnCurtain();
	}

	public void btnCurtain()
	{
		AppGameData app_gamedata = AppFunc.Instance().getGameData();
		AppUserData app_userdata = AppFunc.Instance().getUserData();

		// A new delegate with no handlers assigned here, shared by both overlays.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse_cur = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		// カーソルのボタン
		Rect[] ok_rect = new Rect[1];
		// Atlas index 6; both overlays reuse this single rect.
		int[] ok_index = { 6 };
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		ok_rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, ok_index);
		yesBtnCur = GUI3DTextureBase.Instantiate(0,
				pos,
				ok_rect,
				textureImagePaths[ok_index[0]],
				baseMaterial,
				app_gamedata.m_ScaleGUI,
				mouse_cur,
				GUIDefine.GUIAnchor.MiddleCenter,
				false, -1
				);
		yesBtnCur.transform.position = yesBtn.transform.position;
		// emotionにサイズは合わせる。
		yesBtnCur.transform.localScale = yesBtn.transform.localScale;
		// Moves the overlay 0.0001 further along -z than the button, the same step used between
		// the window and its texts.
		yesBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
		yesBtnCur.transform.parent = GUI.transform;
		
		// カーソルのボタン
		noBtnCur = GUI3DTextureBase.Instantiate(0,
				pos,
				ok_rect,
				textureImagePaths[ok_index[0]],
				baseMaterial,
				app_gamedata.m_ScaleGUI,
				mouse_cur,
				GUIDefine.GUIAnchor.MiddleCenter,
				false, -1
				);
		noBtnCur.transform.position = noBtn.transform.position;
		// emotionにサイズは合わせる。
		noBtnCur.transform.localScale = noBtn.transform.localScale;
		noBtnCur.transform.Translate(0.0f, 0.0f, -0.0001f);
		noBtnCur.transform.parent = GUI.transform;

		// カーソル
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		// Scales x and y by the GUI scale times 0.75 and keeps the prefab's z scale.
		tutoCursor.transform.localScale = new Vector3(tutoCursor.transform.localScale.x * app_gamedata.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.y * app_gamedata.m_ScaleGUI * 0.75f, tutoCursor.transform.localScale.z);
		// Starts on the yes overlay; setTutoPropose030 later moves it to the overlay's corner and
		// flips it.
		tutoCursor.transform.position = yesBtnCur.transform.position;
		tutoCursor.transform.Translate(0.0f, 0.0f, -0.0001f);
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = this.GUI.transform;
	}

	/**
	 * @brief プロポーズ申請・強制挙式用のユーザー情報を設定。
	 */
	public void setInfo(UserStatus user, UserWearAvatar avatar)
	{
		AppGameData app_gamedata = AppFunc.Instance().getGameData();
		AppUserData app_userdata = AppFunc.Instance().getUserData();

		string txt = string.Empty;

		// Stored for setTutoPropose030, whose confirm handler reads user.name when it fires.
		// InitView must have run before this, since nameObj and the texts are written here.
		this.user = user;
		this.avatar = avatar;

		txt = user.name;
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(txt);

		txt = "ウェディングドレス";
		// The outfit word follows the local player's sex from AppUserData, not the target's:
		// wedding dress by default, tuxedo for SexEnum.Man.
		if(app_userdata.m_user.sex == SexEnum.Man)
		{
			txt = "タキシード";
		}

		txt = "プロポーズをしたら、\n" + txt + "に着替えましょう。\nプロポーズが承認されると\nすぐに結婚式が始まります。";
		explainText.GetComponent<GUI3DTextBase>().ChangeText(txt);

		// The deadline is 86400 seconds (one day) after now, in local time. It is written as
		// year/month/day hour:minute with d4 and d2 zero padding, so 9:05 becomes 09:05.
		DateTime time = DateTime.Now.AddSeconds(86400.0);
		txt = "※返事待ち ";
		txt += time.Year.ToString ("d4") + "/";
		txt += time.Month.ToString ("d2") + "/";
		txt += time.Day.ToString ("d2") + " ";
		txt += time.Hour.ToString ("d2") + ":";
		txt += time.Minute.ToString ("d2");
		txt += "まで";
		timeText.GetComponent<GUI3DTextBase>().ChangeText(txt);
	}

	/// <summary>
	/// These three handlers swap between a button's two atlas images; setTutoPropose030 wires them
	/// to the yes button.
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

	// カーテンの表示
	public void Rise()
	{
		// SetInitPosition translates relative to the current position, so the object must be at
		// the origin first; the end of a hide in Update restores that.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		// Upward step per frame; Update keeps it until the object passes y 0.
		moveY = consMoveY;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	// カーテンの非表示
	public void Hide()
	{
		// If the rise is still running, moveY is still positive and is replaced by the downward
		// step. After a finished rise, Update has already set it.
		if(moveY > 0.0f)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}

	// 自身の初期位置
	public void SetInitPosition()
	{
		// A relative move by initPosY, e.g. from the origin to -9.
		this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}

	public TutorialBase parentBase { get; private set; }

	#region Anime
	public bool isAnime { get; private set; }		// アニメ中？

	public int dirAnime { get; private set; }		// アニメの方向

	/// <summary>
	/// Per-frame vertical step used by Update: positive while rising, negative while hiding.
	/// </summary>
	public float moveY { get; private set; }
	public float consMoveY;							// 移動値（高さ）

	public float initPosY { get; private set; }		// 初期値

	// テクスチャアトラスシステムのために作る変数達
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public GameObject CurtainDefault3D { get; private set; }	//カーテン（トグルリストビュー用）
	

	/// <summary>
	/// While isAnime is set, moves the object by moveY every frame, then checks whether the current
	/// direction has reached its end.
	/// </summary>
	void Update()
	{
		if(isAnime)
		{
			AppGameData app_gamedata = AppFunc.Instance().getGameData();
			this.gameObject.transform.Translate(0.0f, this.moveY, 0.0f);

			switch(dirAnime)
			{
			case 1:		// 表示時
				// 上がりきったら戻す。
				if(moveY > 0.0f)
				{
					// もし座標が０以上なら
					if(this.gameObject.transform.position.y > 0.0f)
					{
						// The popup snaps to the origin once it has passed y 0. Then moveY is
						// preloaded downward (-consMoveY × GUI height × 5), the value Hide reuses
						// (or sets itself when the rise is cut short).
						this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						moveY = -consMoveY * app_gamedata.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			case -1:	// 非表示時
				// 下まで下がったら止める。
				if(this.gameObject.transform.position.y <= initPosY)
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					// The next Rise does not use this value, because Rise sets moveY to consMoveY
					// itself.
					moveY = consMoveY * app_gamedata.m_screenGUIRect.height;
					isAnime = false;
					this.CurtainDefault3D.SetActive(false);

					this.setActive(false);

					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			default:
				break;
			}
		}
	}
	#endregion

	/**
	 * @brief チュートリアルプロポーズ30
	 */
	public void setTutoPropose030(TutorialPropose.Scene nextTutoScene)
	{
		// カーソルをはずす。
		yesBtnCur.SetActive(false);

		// カーソルの位置調整
		tutoCursor.transform.position = yesBtnCur.transform.position;
		// Moves the arrow from the hidden overlay's centre by half its scale on x and y, to its
		// corner, and 0.0005 along -z; the arrow is then flipped vertically.
		tutoCursor.transform.Translate(yesBtnCur.transform.localScale.x / 2.0f, yesBtnCur.transform.localScale.y / 2.0f, -0.00049999997f);

		tutoCursor.GetComponent<SsSprite>().vFlip = true;

		// デリゲート
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse_del = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		mouse_del.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		mouse_del.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		mouse_del.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

		// ↑ボタンと2択から１択にするボタンと同化させているのでここでボタンの押下時間の情報が必要です。
		mouse_del.onUpAsButton = delegate(GUI3DTextureBase g) {
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

			g.ChangeTexture(0);

			SingletonAudio<SoundPlayer>.instance.playSE ("ok");

			// Hides the short menu and shows the engagement view, then swaps that view's button
			// handler so its confirm advances the tutorial.
			parentBase.shortMenu.shortMenuViewActive(false);
			this.parentBase.engageShow.setActive(true);

			// 同意した時のデリゲート
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> del = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			// ok
			del.onUpAsButton = delegate(GUI3DTextureBase gu) {
				// Runs only when the engagement view's confirm fires. It sets the next scene,
				// brings the short menu back and shows the message with the stored user's name,
				// passing 10 to Rise.
				parentBase.tutorialPropose.scene = nextTutoScene;

				parentBase.shortMenu.shortMenuViewActive(true);

				string message = user.name + "にプロポーズしました。";

				AppManager.GetAppManager().miniMesWnd.ChangeExplain(message);
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
			};

			// ボタンの関数切り替え
			parentBase.engageShow.ChangeTempBtnFunc(del);

			parentBase.engageShow.startShow();

			// Starts the slide-out. When it finishes, Update destroys the GUI, overlays included,
			// so re-enabling the overlay here lasts only until then.
			Hide();

			yesBtnCur.SetActive(true);
		};
		
		// Replaces the yes button's handlers; noBtn keeps the delegate it was built with.
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(mouse_del);
	}

}
