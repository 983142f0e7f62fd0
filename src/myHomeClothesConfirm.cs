/*
 * Shows a confirmation popup in the my-room dressing screen that asks whether to save the current
 * outfit, and sends the chosen items to the server when Yes is chosen. Instantiate creates the
 * component hidden. setActive(true) then builds the whole view through InitView, and
 * setActive(false) destroys those generated objects and materials again. Rise and Hide only set a
 * vertical speed and direction, and Update moves the window each frame until it reaches the centre
 * or its start position below the screen. OnYes posts the item list, and getRequestWearAvatar
 * either commits the ids to user data and closes, or shows an error window that reloads the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>マイルームの着替え変更の確認画面</summary>
public class myHomeClothesConfirm : MonoBehaviour {
	// ポップウィンドウ用背景（９分割背景）
	public GameObject nullpopBG = null;
    /// <summary>
    /// Panels filled by setNinePlanePopWindow to form the nine-part popup background; they are
    /// parented under parentPopBG.
    /// </summary>
    public List<GameObject> popBGs = null;
    public GameObject parentPopBG = null;
    public Material matPopBG = null;
    /// <summary>
    /// Fractions of the screen size until Init multiplies them in place, e.g. 0.47535 × a 640-wide
    /// screen rect ≈ 304.2.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;
    public myHomeBase parentBase {
		get;
		private set;
	}
	public GameObject GUI {
		get;
		private set;
	}
	public GameObject comment {
		get;
		private set;
	}
	public GameObject yesBtn {
		get;
		private set;
	}
	public GameObject noBtn {
		get;
		private set;
	}
	public bool isAnime {
		get;
		private set;
	}
	public int dirAnime {
		get;
		private set;
	}
	/// <summary>
	/// Base rise speed per frame, set to 100 in Init; Hide and Update derive the descent speed from
	/// it.
	/// </summary>
	public float consMoveY;
	public float moveY {
		get;
		private set;
	}
	public float initPosY {
		get;
		private set;
	}
    public bool initCreateFlag = true;

    // 表示用
    public string[] textureImagePaths = null;
    public Texture2D[] texBase = null;
    public Texture2D texMain = null;
    /// <summary>
    /// UV rectangles from PackTextures, in the same order as textureImagePaths, so index n is the
    /// region of image n inside texMain.
    /// </summary>
    public Rect[] rectUVs = null;
    public Material baseMaterial = null;
    public Material baseTextMaterial = null;
    public GameObject CurtainDefault3D { get; private set; }

    public int sceneId;

    /// <summary>
    /// The component starts hidden because Init deactivates its GameObject; setActive(true) must
    /// run before Rise, since Rise uses CurtainDefault3D and initPosY, which are set only by
    /// InitView.
    /// </summary>
    public static myHomeClothesConfirm Instantiate(myHomeBase parent) {
		GameObject obj = new GameObject("myHomeClothesConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<myHomeClothesConfirm>();
		obj.GetComponent<myHomeClothesConfirm>().Init(parent);
		return obj.GetComponent<myHomeClothesConfirm>();
	}
	/// <summary> 初期化</summary>
	public void Init(myHomeBase parent) {
    	parentBase = parent;
		consMoveY = 100.0f;
        // 高品質化
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        AppGameData gameDate = AppFunc.Instance().getGameData();

        // 非表示にしておく
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls setActive(false), which also reaches parentBase.shortMenu, so parentBase must still be
    /// usable when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// Hiding destroys every object and material InitView created and re-enables the short menu;
    /// showing rebuilds them from scratch and disables the short menu.
    /// </summary>
    public void setActive(bool isActive){
        gameObject.SetActive(isActive);
        if(!isActive){
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);

            parentBase.shortMenu.shortMenuActive(true, false);
        }else{
            InitView();

            // Runs after InitView so the source textures it released can be unloaded.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            parentBase.shortMenu.shortMenuActive(false, false);

        }
    }

    /// <summary>
    /// Builds the popup each time it is shown: it packs six images into one atlas, creates the
    /// nine-part window, the full-screen curtain, the message text and the two buttons, and
    /// computes the off-screen start height.
    /// </summary>
    public void InitView()
    {
        AppGameData gameDate = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> _textmouse;
        _textmouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> _mouse;
        _mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 tempTextWndV = new Vector3(0.0f, 0.0f, 0.0f);
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
        initCreateFlag = false;

        textureImagePaths = new string[] {
             "Image/null",                // null
             "Image/black_alpha",         // 全体フォーカス
             "Image/GUI/Button/button_022_0",            // ポップアップ画面：Yes：通常
             "Image/GUI/Button/button_022_1",            // ポップアップ画面：Yes：フォーカス
             "Image/GUI/Button/button_023_0",            // ポップアップ画面：No：通常
             "Image/GUI/Button/button_023_1",            // ポップアップ画面：No：フォーカス
        };

        // テクスチャ読み込み→パッキング(_objectは対象になっていないのでここでpackTexture
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0);
        // Packs with 1 pixel of padding into an atlas of at most 4096 pixels; the returned rects
        // follow texBase's order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            // The packed atlas now holds the pixels, so the source references are dropped before
            // GC.Collect.
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData textureData = AppFunc.Instance().getTextureData();

        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        CommonFunc.Instance().setNinePlanePopWindow(
            textureData.popPath["window_008"],
            textureData.popTexture["window_008"],
            popBGWidth,
            popBGHeight,
            0,
            1.0f,
            popBGs,
            textureData.popRcUvs["window_008"],
            parentPopBG,
            gameDate.m_ScaleGUI,
            matPopBG,
            FilterMode.Bilinear,
            false,
            _mouse
        );
        // Centres the popup (0.5, 0.5) at depth 5; the curtain and text below are offset from this
        // z.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5f));

        Rect[] tempUVs = new Rect[1];
        int[] tempSrcIndex = new int[1];
        tempUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempSrcIndex);
        nullpopBG = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0.0f, 0.0f, 5f),
            tempUVs,
            textureImagePaths[tempSrcIndex[0]],
            baseMaterial,
            gameDate.m_ScaleGUI,
            _mouse,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
            -1
        );
        nullpopBG.transform.parent = GUI.transform;
        // Later objects use the renderer's material, so the curtain and buttons share one material
        // with this hidden placeholder.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        // 全体フォーカス
        tempUVs = new Rect[1];
        tempSrcIndex = new int[] { 1 };
        tempUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempSrcIndex);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0.0f, 0.0f, 0.0f),
            tempUVs,
            textureImagePaths[tempSrcIndex[0]],
            baseMaterial,
            gameDate.m_ScaleGUI,
            _mouse,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
            -1
        );
        // Places the curtain a hair farther along z than the popup, while the text and buttons use
        // z − 0.0001, so the window lies between them.
        CurtainDefault3D.transform.Translate(new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f));
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);


        float tempwidth;
        float tempheight;

        tempTextWndV = new Vector3(0f, 0f, parentPopBG.transform.position.z - 0.0001f);
        string tempstring = "着替えを保存しますか？\nいいえを選択すると\nここに入った時の状態に戻ります";
        // Wraps the message for font size 52 within 95% of the popup width, which is the same size
        // used for the text object.
        tempstring = CommonFunc.Instance().setAutomaticCarrierReturn3D(tempstring, 52, (int)(popBGWidth * 0.95f));
        comment = GUI3DTextBase.Instantiate(0, tempstring, tempTextWndV, TextAnchor.UpperCenter, TextAlignment.Left, 52, UnityEngine.Color.black, _textmouse, null);
        // Moves the text from the popup centre to its lower-left corner, then by (0.5w, 0.7h);
        // with a height of 550 the text sits 385 up, i.e. 110 above the centre.
        comment.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0.0f));
        tempwidth = popBGWidth * 0.5f;
        tempheight = popBGHeight * 0.7f;
        comment.transform.Translate(tempwidth, tempheight, 0f);

        // Layer 2 is Unity's built-in Ignore Raycast layer, so the text does not catch touches
        // meant for the buttons.
        comment.layer = 2;
        comment.transform.parent = GUI.transform;
        baseTextMaterial = comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // These handlers are set before the buttons are created so that the buttons receive them;
        // they are cleared again once both buttons exist.
        _mouse.onDown = OnBtnDown;
        _mouse.onUp = OnBtnUp;
        _mouse.onExit = OnBtnExit;
        _mouse.onUpAsButton = OnYes;

        tempUVs = new Rect[2];
        // Each button gets two regions, normal then focus, matching ChangeTexture(0) and
        // ChangeTexture(1) in the handlers below.
        tempSrcIndex = new int[] { 2, 3 };
        tempUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempSrcIndex);
        yesBtn = GUI3DTextureBase.Instantiate(
            0,
            tempTextWndV,
            tempUVs,
            textureImagePaths[tempSrcIndex[0]],
            baseMaterial,
            gameDate.m_ScaleGUI,
            _mouse,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
            -1
        );
        yesBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0.0f));
        // Measured from the lower-left corner: with a width of 300 the Yes button lands 75 right
        // of centre, and No at 0.25w lands 75 left of it.
        tempwidth = popBGWidth * 0.75f;
        tempheight = popBGHeight * 0.2f;
        yesBtn.transform.Translate(new Vector3(tempwidth, tempheight, 0f));
        yesBtn.transform.parent = GUI.transform;

        tempUVs = new Rect[2];
        tempSrcIndex = new int[] { 4, 5 };
        tempUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, tempSrcIndex);
        noBtn = GUI3DTextureBase.Instantiate(
            0,
            tempTextWndV,
            tempUVs,
            textureImagePaths[tempSrcIndex[0]],
            baseMaterial,
            gameDate.m_ScaleGUI,
            _mouse,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
            -1
        );
        noBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0.0f));
        tempwidth = popBGWidth * 0.25f;
        tempheight = popBGHeight * 0.2f;
        noBtn.transform.Translate(new Vector3(tempwidth, tempheight, 0f));
        noBtn.transform.parent = GUI.transform;

        _mouse.onDown = null;
        _mouse.onUp = null;
        _mouse.onExit = null;
        // Half the popup height plus half the screen height below centre; e.g. with a popup height
        // of 800 and a screen height of 1136 this is −968, which places the window out of view.
        initPosY = -(popBGHeight + gameDate.m_screen_height) / 2f;
    }
    public void setInfo(int info) {
        sceneId = info;
    }

    /// <summary> 着替えを保存するかどうかのイベント Yesボタン押下イベント</summary>
    public void OnYes(GUI3DTextureBase gui) {

        // Shows the loading indicator and sends the request; the indicator is cleared in
        // getRequestWearAvatar.
        SingletonAudio<SoundPlayer>.instance.playSE("ok");

		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        gui.ChangeTexture(0);

		AppGameData gameDate = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		CommonFunc.Instance().debugLog("OnYes");

		string rVal = string.Empty;
		// Joins the ids with commas, e.g. 3, 17, 42 gives "3,17,42," and the Remove below trims it
		// to "3,17,42". At least one id is needed, because with none Remove gets index −1 and
		// throws.
		foreach (int itemId in parentBase.myChothes.wearAvatar.itemIds)
		{
			rVal += itemId.ToString() + ",";
		}
		// カンマ削除
		rVal = rVal.Remove(rVal.Length - 1, 1);

		CommonFunc.Instance().debugLog(rVal);

		Hashtable data = new Hashtable();
		data.Add("items", rVal);

		// Sends the joined ids under "items"; the reply goes to getRequestWearAvatar.
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("avatar.change", data, getRequestWearAvatar, false);
    }
	/// <summary> 着替えを保存するかどうかのイベント Noボタン押下イベント</summary>
	public void OnNo(GUI3DTextureBase gui)
	{
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        Hide();
	}
	/// <summary>ボタンにイベントを入れ替え</summary>
	public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
	}
	/// <summary> オブジェクトにイベントを入れる</summary>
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
	/// Jumps down by initPosY from the current position, then rises at consMoveY per frame until
	/// Update sees y pass 0.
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
		// A positive moveY means Rise's speed is still set, so it is replaced by a downward one,
		// e.g. 100 × a GUI-rect height of 0.002 × 5 = −1 per frame. If Update already switched it
		// to that value at the top, it is kept.
		if (moveY > 0.0f) {
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	}
	public void SetInitPosition()
	{
		// Relative move: it assumes the object is at the origin, which Update restores at the end
		// of both animations.
		gameObject.transform.Translate(0.0f, initPosY, 0.0f);
	}

	void Update()
	{
		if (isAnime) {
			AppGameData gameDate = AppFunc.Instance().getGameData();
			// Moves by moveY every frame, so the speed is per frame and does not depend on elapsed
			// time.
			gameObject.transform.Translate( 0.0f, moveY, 0.0f );
			switch (dirAnime) {
			case 1:
				//上昇しているなら
				if (moveY > 0.0f) {
					//真ん中を越えていたら
					if (gameObject.transform.position.y > 0.0f)
					{
						//初期座標に戻し、移動ベクトルを下降加速用に切り替え
						gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
						// Snaps to the origin and presets the downward speed, so a later Hide
						// finds moveY negative and keeps it.
						moveY = -consMoveY * gameDate.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			case -1:
				//下降しているなら
				if (gameObject.transform.position.y <= initPosY )
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					//移動ベクトルを初期化してアニメフラグを戻し、こちらのオブジェクトを非表示にする
					moveY = consMoveY * gameDate.m_screenGUIRect.height;
					isAnime = false;
                    // Destroy in Unity takes effect at the end of the frame, so CurtainDefault3D
                    // can still be deactivated on the next line.
                    setActive(false);
                    CurtainDefault3D.SetActive(false);
                    gameObject.SetActive(false);

					gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				}
				break;
			}

		}
	}
	// 着用中アバター変更リクエスト
	public void getRequestWearAvatar(ApiRequest.Result result)
	{
        CommonFunc.Instance().debugLog("RequestWearAvatar");
		// Returns early when serverRequestState reports the request as not finished or failed.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

		// A response code of 0 is treated as success; any other code goes to the error window.
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			IDictionary res_data = (IDictionary)MiniJSON.Json.Deserialize(result.text);
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

			AppUserData userData = AppFunc.Instance().getUserData();
			// Replaces the stored worn items with the ones sent, keeping user data in step with
			// the server.
			userData.m_wearAvatar.itemIds.Clear();
			foreach (int tmp in parentBase.myChothes.wearAvatar.itemIds)
			{
				userData.m_wearAvatar.itemIds.Add(tmp);
			}

			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestWearAvatar ok");
			Hide();
			// 一覧を表示
            parentBase.myChothes.setSaveClothesAfter(sceneId);
		}
		else
		{
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> _mouse;
            _mouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			System.String _message = string.Empty;

            _message = "エラーが発生しました";
            AppManager.GetAppManager().errorWnd.ChangeExplain(_message);
            // Closing the error window also hides this popup and reloads the myHome scene,
            // discarding the local outfit changes.
            _mouse.onUpAsButton = delegate(GUI3DTextureBase g)
            {

                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();

                // リロード
                CommonFunc.Instance().changeScene("myHome", true, true);

            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(_mouse);
			// Shows the error window with the argument 10.
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
}
