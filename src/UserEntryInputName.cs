/*
 * Runs one name-entry screen in a user registration flow owned by a UserEntryBase parent.
 * Instantiate places the component under the parent's GUI, and Init leaves it inactive.
 * setActive(true) calls InitView, which packs eleven Resources textures into one atlas, builds
 * every widget under a fresh GUI object and wires tap handlers through one delegate object.
 * Tapping the name area opens the on-screen keyboard, and Update polls it each frame to update
 * tempComment and the shown text. OnNext hands tempComment to the parent and raises the confirm
 * view, while OnBack tears this screen down and activates the take-over view.
 */
using System;
using UnityEngine;
public class UserEntryInputName : MonoBehaviour
{
    //マテリアルの元になるテクスチャ画像のパス
    public string[] textureImagePaths;
    //マテリアルの元になるテクスチャ
    public Texture2D[] texBase;
    //マテリアルに貼るテクスチャ
    public Texture2D texMain;
    //テクスチャ内の矩形リスト
    public Rect[] rectUVs;
    //マテリアルの元になるマテリアル
    public Material baseMaterial;
    //マテリアルの元になるテキストマテリアル
    public Material baseTextMaterial;
    //親ウィンドウベース
    public UserEntryBase parentBase { get; private set; }
    //親ウィンドウのGUIオブジェクト
    public GameObject GUI { get; private set; }
    //背景用テクスチャ
    public GameObject background { get; private set; }
    //次へボタン
    public GameObject nextBtn { get; private set; }
    //前へボタン
    public GameObject backBtn { get; private set; }
    //名前入力案内アイコンGUI
    public GameObject tutor { get; private set; }
    //吹き出しGUI
    public GameObject balloon { get; private set; }
    //コメントGUI
    public GameObject comment { get; private set; }
    //入力した名前背景GUI
    public GameObject nameBG { get; private set; }
    //入力した名前GUI
    public GameObject nameObj { get; private set; }
    //名前入力GUI
    public GameObject nameBtn { get; private set; }
    //名前入力時のダミーボタン
    public GameObject CurtainDefault { get; private set; }
    //名前編集時のコメント
    public const string editNameStr = "ここをタップして名前入力";
    /// <summary>
    /// ユーザーエントリー名前入力インスタンスを作成。
    /// </summary>
    public static UserEntryInputName Instantiate(UserEntryBase parent)
    {
        // ゲームオブジェクトを作成し、コンポーネントを取り出す
        GameObject gameObject = new GameObject("UserEntryInputName");
        // Parenting under the parent's GUI means the screen moves with that hierarchy and is
        // destroyed along with it.
        gameObject.transform.parent = parent.GUI.transform;
        gameObject.AddComponent<UserEntryInputName>();
        // Init deactivates the object, so the returned component shows nothing until
        // setActive(true) builds the view.
        gameObject.GetComponent<UserEntryInputName>().Init(parent);
        return gameObject.GetComponent<UserEntryInputName>();
    }

    /// <summary>
    /// Working copy of the name: seeded from parent.userName in Init and InitView, replaced by each
    /// non-empty keyboard result, and copied back to the parent only by OnNext.
    /// </summary>
    public string tempComment;
    /// <summary>
    /// Keyboard handle opened by OnName and read by Update only while iskBoard is true.
    /// </summary>
    private TouchScreenKeyboard keyBoard;
    /// <summary>
    /// True from the moment OnName opens the keyboard until Update sees it done or hidden; it
    /// blocks a second keyboard and gates the polling in Update.
    /// </summary>
    private bool iskBoard;
    /// <summary>
    /// Starts true, and InitView sets it to false on every build.
    /// </summary>
    public bool initCreateFlag = true;

    /// <summary>
    /// ユーザーエントリー名前入力の初期化処理を行う。
    /// </summary>
    public void Init(UserEntryBase parent)
    {
        parentBase = parent;
        tempComment = parent.userName;
        // Stays hidden and has no widgets until setActive(true) runs InitView.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// コンポーネントを削除する。
    /// </summary>
    public void OnDestroy()
    {
        // Frees the same atlas and materials as setActive(false), then calls it, which also
        // destroys the GUI hierarchy.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }
    /// <summary>
    /// アクティブにする場合の処理。
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);

        // Deactivating destroys the atlas, both materials and the whole GUI tree, so every later
        // activation has to rebuild them through InitView.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(GUI);
        }
        else
        {
            // InitView rebuilds from scratch. Afterwards the released source textures can be
            // unloaded, and the white indicator that OnNext and OnBack turn on is hidden.
            InitView();
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }
    /// <summary>
    /// 表示用のオブジェクト類を生成します。
    /// </summary>
    public void InitView()
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        AppGameData gameData = AppFunc.Instance().getGameData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Rect[] createRectUVs = new Rect[1];
        int[] nameID = new int[1];
        int fontSize = 0;
        string commentText = string.Empty;

        //各GUIパーツの親
        GUI = new GameObject("GUI");
        // Every widget below is parented to this object, so destroying GUI removes the whole
        // screen in one call.
        GUI.transform.parent = this.transform;

        //初回生成フラグをfalse
        initCreateFlag = false;

        //GUI画像の相対パスを格納　添え字はnameID
        textureImagePaths = new string[] {
            "Image/GUI/Window/window_019",
            "Image/GUI/Parts/parts_086",
            "Image/GUI/Parts/parts_085",
            "Image/GUI/Button/button_182_0",
            "Image/GUI/Button/button_182_1",
            "Image/GUI/Parts/parts_024",
            "Image/GUI/Button/button_051_0",
            "Image/GUI/Button/button_051_1",
            "Image/black_alpha",
            "Image/GUI/Button/button_328_0",
            "Image/GUI/Button/button_328_1",
		};

        //UV取得用バッファ
        texBase = new Texture2D[textureImagePaths.Length];
        for (int num = 0; num < textureImagePaths.Length; num++)
        {
            texBase[num] = (Texture2D)Resources.Load(textureImagePaths[num]);
        }

        //作成先UV
        texMain = new Texture2D(0, 0);
        //UV座標詰め込み
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        //マテリアル作成
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        // texMain now holds all eleven images, packed with 1 pixel of padding into at most 4096
        // pixels per side. rectUVs[i] is the UV rectangle of textureImagePaths[i], which is why
        // each nameID below indexes both arrays.
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new UnityEngine.Color(1, 1, 1, 1f);

        //UV貼り付けが終わったので開放
        for (int num = 0; num < textureImagePaths.Length; num++)
        {
            // Only the references are dropped here; unloading the assets is left to
            // Resources.UnloadUnusedAssets, which setActive calls after InitView returns.
            texBase[num] = null;
        }
        System.GC.Collect();

        //背景用テクスチャ
        createRectUVs = new Rect[1];
        nameID = new int[1] { 0 };
        // getGUI3DRectArray selects the atlas rectangles for the listed nameIDs, here index 0 for
        // the window image.
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        background = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        //最前面の背景のため、レイヤー変更
        background.layer = 2;
        background.transform.parent = GUI.transform;
        // From here on, the widgets receive the material read back from the background's renderer
        // instead of the one created above.
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        //ダミーのタッチ・クリックイベント無視テクスチャ
        createRectUVs = new Rect[1];
        nameID = new int[1] { 8 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        // Full-screen overlay from image 8, created with no handlers and kept hidden; OnName shows
        // it while the keyboard is open, and Update hides it again.
        this.CurtainDefault = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        // The overlay is placed at z -9.5, away from the z 10 depth at which the other widgets are
        // created.
        this.CurtainDefault.transform.Translate(0, 0, -9.5f);
        //キーボードが出る部分は外側まで覆っていないので画面サイズに応じて外まで起必要がある
        this.CurtainDefault.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        this.CurtainDefault.transform.parent = GUI.transform;
        this.CurtainDefault.SetActive(false);

        //名前入力案内アイコンGUI
        createRectUVs = new Rect[1];
        nameID = new int[1] { 1 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        tutor = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        // setGUI3DPosition takes x and y between 0 and 1 (here 0.2 and 0.5) with the background's
        // z. The -0.0001 z nudge on the next line keeps each part off the background's exact
        // depth.
        tutor.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2f, 0.5f, background.transform.position.z));
        tutor.transform.Translate(0, 0, -0.0001f);
        // Layer 2 is Unity's built-in Ignore Raycast layer. The background, tutor, balloon,
        // comment and nameObj use it, while nameBG and the buttons, which carry tap handlers, keep
        // their default layer.
        tutor.layer = 2;
        tutor.transform.parent = GUI.transform;

        //吹き出しGUI
        createRectUVs = new Rect[1];
        nameID = new int[1] { 2 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        balloon = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        balloon.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.75f, background.transform.position.z));
        balloon.transform.Translate(0, 0, -0.0001f);
        balloon.layer = 2;
        balloon.transform.parent = GUI.transform;

        //コメントGUI
        fontSize = 56;
        commentText = "あなたの名前を教えてね！\n8文字まで入力できますよ";

        // This parent flag, set through setonceAgainInputName, switches the prompt to the retry
        // text and also hides backBtn further down.
        if ( parentBase.onceAgainInputNameFlag )
        {
            commentText = "名前がすでに使われていたね……\nもう一度名前を入力してね\n8文字まで入力できますよ";
        }
        comment = GUI3DTextBase.Instantiate(0, commentText, new Vector3(0f, 0f, 10f), TextAnchor.MiddleCenter, TextAlignment.Left, fontSize, Color.black, textMouseDelegate, null);
        comment.transform.position = balloon.transform.position;
        float xPos = 0f;
        float yPos = 0f;
        comment.transform.Translate(xPos, yPos, -0.0001f);
        comment.layer = 2;
        comment.transform.parent = GUI.transform;
        // The comment's text material is kept so nameObj can share it and so setActive(false) can
        // destroy it.
        baseTextMaterial = comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        //入力した名前背景GUI
        textureMouseDelegate.onUpAsButton = OnName;

        // textureMouseDelegate is one object whose fields change between Instantiate calls. nameBG
        // is created while onUpAsButton is OnName, so tapping the name background opens the
        // keyboard.
        createRectUVs = new Rect[1];
        nameID = new int[1] { 5 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        nameBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 10f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        nameBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.35f, background.transform.position.z));
        nameBG.transform.Translate(0, 0, -0.0001f);
        nameBG.transform.parent = GUI.transform;

        //入力した名前GUI
        fontSize = 56;
        tempComment = parentBase.userName;
        commentText = tempComment;
        // An empty stored name shows the editNameStr placeholder while tempComment stays empty, so
        // OnNext still takes its error path.
        if (commentText == string.Empty)
        {
            commentText = editNameStr;
        }
        // Built with textMouseDelegate, which gets no handlers assigned in this method.
        nameObj = GUI3DTextBase.Instantiate(0, commentText, new Vector3(0f, 0f, 10f), TextAnchor.MiddleCenter, TextAlignment.Left, fontSize, Color.black, textMouseDelegate, this.baseTextMaterial);
        nameObj.transform.position = nameBG.transform.position;
        xPos = 0f;
        yPos = 0f;
        nameObj.transform.Translate(xPos, yPos, -0.0001f);
        nameObj.layer = 2;
        nameObj.transform.parent = GUI.transform;

        //名前入力GUI
        textureMouseDelegate.onDown = OnBtnDown;
        // onDown, onUp and onExit are set here and not cleared until after nextBtn, so nameBtn,
        // backBtn and nextBtn are all created with these press-state handlers.
        textureMouseDelegate.onUp = OnBtnUp;
        textureMouseDelegate.onExit = OnBtnExit;

        createRectUVs = new Rect[2];
        // Each button widget gets two nameIDs. The handlers call ChangeTexture(1) on press and
        // ChangeTexture(0) on release, exit and click.
        nameID = new int[] { 6, 7 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        nameBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        nameBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.25f, background.transform.position.z));
        nameBtn.transform.Translate(0, 0, -0.0001f);
        nameBtn.transform.parent = GUI.transform;
        nameBtn.SetActive(false);

        //前へボタン
        textureMouseDelegate.onUpAsButton = OnBack;

        createRectUVs = new Rect[2];
        nameID = new int[] { 9, 10 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        backBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, 1f, background.transform.position.z));
        // The button is placed at (0, 1), then shifted by half its own scale in +x and -y. For
        // example, a scale of 2 by 1 moves it by 1 and -0.5.
        xPos = backBtn.transform.localScale.x / 2.0f;
        yPos = -backBtn.transform.localScale.y / 2.0f;
        backBtn.transform.Translate(xPos, yPos, -0.0001f);
        backBtn.transform.parent = GUI.transform;

        // On a retry, the back button is hidden, leaving only the next button.
        if ( parentBase.onceAgainInputNameFlag )
        {
            backBtn.SetActive(false);
        }

        //次へボタン
        textureMouseDelegate.onUpAsButton = OnNext;

        createRectUVs = new Rect[2];
        nameID = new int[] { 3, 4 };
        createRectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nameID);
        nextBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), createRectUVs, textureImagePaths[nameID[0]], baseMaterial, gameData.m_ScaleGUI, textureMouseDelegate, GUIDefine.GUIAnchor.MiddleCenter, false);
        nextBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, 1f, background.transform.position.z));
        // Mirror of backBtn: it starts at (1, 1) and shifts by minus half its scale in both x and
        // y.
        xPos = -nextBtn.transform.localScale.x / 2.0f;
        yPos = -nextBtn.transform.localScale.y / 2.0f;
        nextBtn.transform.Translate(xPos, yPos, -0.0001f);
        nextBtn.transform.parent = GUI.transform;

        // Clears the shared delegate fields once every widget has been created.
        textureMouseDelegate.onDown = null;
        textureMouseDelegate.onUp = null;
        textureMouseDelegate.onExit = null;
        textureMouseDelegate.onUpAsButton = null;

        AppManager.GetAppManager().loadMaskActive(false);
    }
    /// <summary>
    /// 名前入力ボタンを押下した時の処理。
    /// </summary>
    public void OnName(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        // iskBoard blocks a reopen while a keyboard is already up. The curtain shown below stays
        // until Update closes it.
        if (!iskBoard)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            CommonFunc.Instance().debugLog("key");
            iskBoard = true;
            // Newlines are stripped so the keyboard starts with a single-line name; for example,
            // ab, newline, cd becomes abcd.
            string str = tempComment.Replace("\n", string.Empty);
            keyBoard = TouchScreenKeyboard.Open(str, TouchScreenKeyboardType.Default);
            this.CurtainDefault.SetActive(true);
        }
    }
    /// <summary>
    /// 次へボタンを押下した時の処理。
    /// </summary>
    public void OnNext(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        // Only a non-empty tempComment proceeds. The placeholder text never reaches tempComment,
        // so a user with no name gets the error message.
        if (tempComment != string.Empty)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            // The name is written to the parent before the confirm view is activated and then
            // given that name through setName.
            parentBase.userName = tempComment;
            parentBase.userEntryInputNameConfirm.setActive(true);
            parentBase.userEntryInputNameConfirm.setName(parentBase.userName);
            parentBase.userEntryInputNameConfirm.Rise();
        }
        else
        {
            //NGサウンド
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("名前を入力してください");
            // Shows the white mini message with a 10.0 argument to Rise.
            AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
        }
    }
    /// <summary>
    /// 前へボタンを押下した時の処理。
    /// </summary>
    public void OnBack(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        // Deactivating first destroys this screen's GUI and materials, and only then is the
        // take-over view activated.
        setActive(false);
        parentBase.userEntryTakeOver.setActive(true);
    }
    /// <summary>
    /// もう一回名前を入力させるフラグをオンにします。
    /// </summary>
    public void setonceAgainInputName()
    {
        // Only InitView reads this flag, so it changes the prompt and the back button on the next
        // setActive(true).
        parentBase.onceAgainInputNameFlag = true;
    }
    /// <summary>
    /// ボタン押下時の処理。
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
    private void Update()
    {
        // Polls each frame while a keyboard opened by OnName is pending.
        if (iskBoard)
        {
            if (keyBoard.done)
            {
                // キーボードが終了したときの処理
                if (!keyBoard.wasCanceled)
                {
                    string str = keyBoard.text;
                    str = str.Replace("\n", string.Empty);
                    // The text is cut to 8 characters after newlines are removed; for example, the
                    // 10-character entry abcdefghij becomes abcdefgh.
                    if (str.Length > 8)
                    {
                        str = str.Substring(0, 8);
                    }
                    CommonFunc.Instance().debugLog(str);
                    if (str != string.Empty)
                    {
                        tempComment = str;
                        nameObj.GetComponent<GUI3DTextBase>().ChangeText(str);
                    }
                    else
                    {
                        // An empty result shows the placeholder but leaves tempComment at its
                        // previous value.
                        str = editNameStr;
                        nameObj.GetComponent<GUI3DTextBase>().ChangeText(str);
                    }
                    CommonFunc.Instance().debugLog(nameObj.GetComponent<TextMesh>().text);
                }
                // Whether the input was accepted or cancelled, the state resets so the next tap
                // can open a keyboard again.
                iskBoard = false;
                this.CurtainDefault.SetActive(false);
                keyBoard.active = false;
            }
            else
            {
                // If the keyboard disappears without reporting done, it is treated as closed and
                // the current name is kept.
                if (!TouchScreenKeyboard.visible)
                {
                    iskBoard = false;
                    this.CurtainDefault.SetActive(false);
                    keyBoard.active = false;
                }
            }
        }
    }
}
