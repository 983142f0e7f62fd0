/*
 * Shows a pop-up that asks whether to delete one posted board comment, either a topic or a reply,
 * sends the delete request when the user agrees, and then shows a done message or an error window.
 * Instantiate attaches the component under the parent's GUI, and Init scales the popup size to the
 * screen. setActive(true) builds the sprites and texts in InitView, and setActive(false) destroys
 * them again, so the view exists only while the popup is active. setInfo fills in the name, date
 * and comment and records which scene asked, and OnYes uses that scene to pick the topic or reply
 * request. Rise and Hide only set moveY, dirAnime and isAnime; Update moves the object by moveY
 * each frame until it reaches the centre or drops to initPosY, where it tears itself down.
 */
using UnityEngine;
using System.Collections.Generic;

// 掲示板投稿書き込み削除クラス
public class BBSDelete : MonoBehaviour {

    /// <summary>
    /// Sprite built from atlas entry 0 in InitView and kept hidden under GUI; its renderer's shared
    /// material becomes baseMaterial for the curtain and buttons made after it.
    /// </summary>
    public GameObject nullpopBG;
    /// <summary>
    /// Passed to setNinePlanePopWindow in InitView, which builds the background pieces under
    /// parentPopBG; Init starts it as an empty list.
    /// </summary>
    public List<GameObject> popBGs;
    /// <summary>
    /// Anchor for the background, placed in InitView; each text and button copies its position
    /// before applying its own offset.
    /// </summary>
    public GameObject parentPopBG;
    /// <summary>
    /// Background material from createMaterial(1f); destroyed in setActive(false).
    /// </summary>
    public Material matPopBG;
    /// <summary>
    /// Each setInfo overload sets one of these two fields. OnYes reads BBSTopicInfo for the BBS
    /// scene and BBSReplyInfo for the Reply scene.
    /// </summary>
    private BoardTopicListInfo BBSTopicInfo;
    private BoardTopicReplyInfo BBSReplyInfo;

    public BBSBase parentBase;      // 親キャラクターBBSBase  

    /// <summary>
    /// Root of the background, texts and buttons, so destroying it in setActive(false) removes them
    /// together.
    /// </summary>
    public GameObject GUI { get; private set; }      // 自擬似GUI3D

    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject nameTitle { get; private set; }
    public GameObject timeTitle { get; private set; }
    public GameObject commentTitle { get; private set; }
    public GameObject nameText { get; private set; }
    public GameObject timeText { get; private set; }
    public GameObject commentText { get; private set; }
    public GameObject explainText { get; private set; }
    public GameObject explainText1 { get; private set; }
    /// <summary>
    /// Start as fractions of the screen; Init multiplies them by m_screenRect, e.g. 0.47535 × 1280
    /// = 608.448 wide and 0.87291 × 720 ≈ 628.5 high, and every layout offset derives from these
    /// pixel values.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;
    private BBSScene sceneView;

    /// <summary>
    /// Set to 100 in Init; Rise uses it as the upward step per frame, and Hide and Update scale it
    /// for the downward step.
    /// </summary>
    public float consMoveY; // 移動速度
    /// <summary>
    /// Filled in InitView; the indexImage arrays refer to positions in it (0 blank, 1 curtain, 2–3,
    /// 4–5 and 6–7 the yes, no and end buttons).
    /// </summary>
    public string[] textureImagePaths;  // テクスチャのパス
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rectangles returned by PackTextures, one per textureImagePaths entry and in the same
    /// order.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;     // テクスチャのマテリアル
    public Material baseTextMaterial;   // テキストのマテリアル
    public bool initCreateFlag = true;

    /// <summary>
    /// Update moves the popup only while this is true; Rise and Hide set it, and Update clears it
    /// when the popup arrives.
    /// </summary>
    public bool isAnime { get; private set; }   // アニメ中か否か
    /// <summary>
    /// Holds an AnimeDirection cast to int, which selects the branch in Update.
    /// </summary>
    public int dirAnime { get; private set; }   // アニメが上がるか下がるか
    /// <summary>
    /// Per-frame Translate amount along y, applied without deltaTime, so the speed follows the
    /// frame rate.
    /// </summary>
    public float moveY { get; private set; }    // y平面移動量

    /// <summary>
    /// Set in InitView to minus half of popup height plus screen height, e.g. (628.5 + 720) / 2 →
    /// -674.25, which puts the popup's top edge at -m_screen_height / 2.
    /// </summary>
    public float initPosY { get; private set; } // 位置 Y 座標

    /// <summary>
    /// Full-screen sprite from atlas entry 1, shown by Rise and hidden after the descent; it is not
    /// under GUI, so setActive(false) destroys it separately.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }      // 幕


    // インスタンス生成
    public static BBSDelete Instantiate(BBSBase parent) {

        // Creates the holder under the parent's GUI, adds this component and runs Init at once, so
        // the popup starts hidden with its size already in pixels.
        GameObject obj = new GameObject("BBSDelete");
        obj.transform.parent = parent.GUI.transform;

        obj.AddComponent<BBSDelete>();
        obj.GetComponent<BBSDelete>().Init(parent);

        return obj.GetComponent<BBSDelete>();
    }

    // 初期化 (生成直後に呼ぶこと)
    public void Init(BBSBase parent) {
        // Stored so that the delete callbacks can switch the parent's bbsMain or bbsReply to
        // SetList.
        parentBase = parent;
        consMoveY = 100f;
        // Converts in place, so from here on these fields hold pixel sizes, not fractions.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        {
            AppGameData appdata = AppFunc.Instance().getGameData();
        }

        gameObject.SetActive(false);		// 初めは非表示
    }



    // GUI 破棄時に呼ばれる
    public void OnDestroy()
    {
        // Releases the atlas and materials from InitView; setActive(false) then tears down the
        // other view objects and turns the short menu back on.
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    public void setActive(bool isActive)
    {
        // Activation and deactivation pair up: true builds a new view with InitView, false
        // destroys it.
        this.gameObject.SetActive(isActive);

        if (isActive == false)
        {
            // Frees what InitView created: the packed atlas, both shared materials, the background
            // material, the GUI root and the curtain.
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
            
            // The short menu is looked up by name and skipped if absent; closing the popup turns
            // the menu on, opening it turns the menu off.
            GameObject obj = GameObject.Find("ShortMenuMain");
            if (obj != null) {
                obj.GetComponent<ShortMenuMain>().shortMenuActive(true, false);
            }
        }
        else
        {
            // The view is built first because setInfo and Rise use the objects it creates.
            InitView();
            // Frees assets nothing references any more, such as the source images InitView
            // released after packing.
            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            GameObject obj = GameObject.Find("ShortMenuMain");
            if (obj != null) {
                obj.GetComponent<ShortMenuMain>().shortMenuActive(false, false);
            }
        }
    }

    // view初期化
    public void InitView() {

        // Called from setActive(true) each time the popup opens, so every object here is new and
        // hangs under a new GUI root.
        AppGameData appdata = AppFunc.Instance().getGameData();
        AppUserData userdata = AppFunc.Instance().getUserData();
        // Event holders passed to each text and sprite; texMouseEvent gets button handlers set
        // just before each button is made and cleared at the end.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textMouseEvent = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> texMouseEvent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        // 初期位置
        Vector3 initPosition = new Vector3(0, 0, 0);

            GUI = new GameObject("GUI");
            GUI.transform.parent = this.transform;

            parentPopBG = new GameObject("parentPopBG");
            parentPopBG.transform.parent = GUI.transform;

            initCreateFlag = false;

            // Order matters, since the indexImage arrays below refer to these positions.
            textureImagePaths = new string[] {
                "Image/null",
                "Image/black_alpha",
                "Image/GUI/Button/button_022_0",
                "Image/GUI/Button/button_022_1",
                "Image/GUI/Button/button_023_0",
                "Image/GUI/Button/button_023_1",
                "Image/GUI/Button/button_193_0",
                "Image/GUI/Button/button_193_1",
            };
            // テクスチャの読み込み
            texBase = new Texture2D[textureImagePaths.Length];
            for (int i = 0; i < textureImagePaths.Length; i++) {
                texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
            }
            texMain = new Texture2D(0, 0);
            // Packs all source images into one atlas with 1 pixel padding and at most 4096 pixels
            // per side; rectUVs[i] is the UV rectangle of textureImagePaths[i].
            rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
            baseMaterial =  new Material(Shader.Find("Custom/DiffuseZ"));
            baseMaterial.mainTexture = texMain;
            baseMaterial.color = new Color(1, 1, 1, 1);

            // 元画像のテクスチャの破棄
            for (int i = 0; i < textureImagePaths.Length; i++) {
                // Drops the references to the source images so that Resources.UnloadUnusedAssets
                // in setActive can free them; the atlas holds the packed pixels.
                texBase[i] = null;
            }
            System.GC.Collect();

            AppTextureData textureData = AppFunc.Instance().getTextureData();
            // ポップアップ background
            matPopBG =  CommonFunc.Instance().createMaterial(1f);
            // Builds the background from the window_008 entry of the shared texture data at the
            // scaled popup size, adding its pieces to popBGs under parentPopBG.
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
                appdata.m_ScaleGUI,
                matPopBG,
                FilterMode.Bilinear,
                false,
                texMouseEvent
            );

            // Places the background anchor at GUI position (0.5, 0.5) and depth 5; the texts and
            // buttons below are offset from this point.
            parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5));

            Rect[] filterRectTable;
            int[] indexImage;
            filterRectTable = new Rect[1];
            indexImage = new int[1];
            // indexImage is a fresh int[1], so its only value is 0, the blank image.
            filterRectTable = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexImage);

            nullpopBG = GUI3DTextureBase.Instantiate(		// 空画像
                0,
                new Vector3(0.0f, 0f, 5),
                filterRectTable,
                textureImagePaths[indexImage[0]],
                baseMaterial,
                appdata.m_ScaleGUI,
                texMouseEvent,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
                -1
            );
            nullpopBG.transform.parent = GUI.transform;
            // From here on baseMaterial is the material this sprite's renderer uses, and the
            // curtain and buttons receive that one.
            baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            nullpopBG.SetActive(false);
            Color nullpopBGColor = baseMaterial.color;

            filterRectTable = new Rect[1];
            // Index 1 is the curtain image.
            indexImage = new int[]{ 1 };
            filterRectTable = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexImage);
            CurtainDefault3D = GUI3DTextureBase.Instantiate(		// 幕
                0,
                new Vector3(0, 0, 0),
                filterRectTable,
                textureImagePaths[indexImage[0]],
                baseMaterial,
                appdata.m_ScaleGUI,
                texMouseEvent,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
                -1
            );
            // Moves the curtain along z by the background's depth plus 0.00001, just past the
            // popup.
            CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
            CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
            // Hidden until Rise shows it.
            CurtainDefault3D.SetActive(false);

            // 表示テキスト(コメント)
            initPosition = new Vector3(0, 0, 0);
            string text = "名前";
            nameTitle = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                58,
                Color.black,
                textMouseEvent,
                null
            );
            // Each text copies the background's position, then moves up by popBGHeight / 20 × k;
            // here k = 9, e.g. 628.5 / 20 × 9 ≈ 282.8, and z −0.0001 sets it slightly toward
            // negative z from the background.
            nameTitle.transform.position = parentPopBG.transform.position;
            float width = 0;
            float height = popBGHeight / 20 * 9 ;
            nameTitle.transform.Translate(new Vector3(width, height, -0.0001f));
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            nameTitle.layer = 2;
            nameTitle.transform.parent = GUI.transform;
            // The first text's material is reused: later texts receive baseTextMaterial where this
            // one got null.
            baseTextMaterial = nameTitle.GetComponentInChildren<MeshRenderer>().sharedMaterial;

            // Blank until setInfo writes the poster's name.
            text = string.Empty;
            nameText = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                58,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            nameText.transform.position = parentPopBG.transform.position;
            width = 0;
            // Rows step down by 1.5 twentieths of the height: 9, 7.5, 6, 4.5, 3 and 1.5 for the
            // title and value rows.
            height = popBGHeight / 20 * 7.5f ;
            nameText.transform.Translate(new Vector3(width, height, -0.0001f));
            nameText.layer = 2;
            nameText.transform.parent = GUI.transform;

            text = "日付";
            timeTitle = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                58,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            timeTitle.transform.position = parentPopBG.transform.position;
            width = 0;
            height = popBGHeight / 20 * 6 ;
            timeTitle.transform.Translate(new Vector3(width, height, -0.0001f));
            timeTitle.layer = 2;
            timeTitle.transform.parent = GUI.transform;

            // Blank until setInfo writes the post time.
            text = string.Empty;
            timeText = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                58,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            timeText.transform.position = parentPopBG.transform.position;
            width = 0;
            height = popBGHeight / 20 * 4.5f;
            timeText.transform.Translate(new Vector3(width, height, -0.0001f));
            timeText.layer = 2;
            timeText.transform.parent = GUI.transform;


            text = "コメント";
            commentTitle = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                58,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            commentTitle.transform.position = parentPopBG.transform.position;
            width = 0;
            height = popBGHeight / 20 * 3 ;
            commentTitle.transform.Translate(new Vector3(width, height, -0.0001f));
            commentTitle.layer = 2;
            commentTitle.transform.parent = GUI.transform;

            text = string.Empty;
            // Same font size and width as setInfo uses, applied to an empty string; the width is
            // 95% of the popup cut to int, e.g. 608.448 × 0.95 → 578.
            text = CommonFunc.Instance().setAutomaticCarrierReturn3D(text, 58, (int)(popBGWidth * 0.95f));
            commentText = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                58,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            commentText.transform.position = parentPopBG.transform.position;
            width = 0;
            height = popBGHeight / 20 * 1.5f;
            commentText.transform.Translate(new Vector3(width, height, -0.0001f));
            commentText.layer = 2;
            commentText.transform.parent = GUI.transform;

            text = "投稿されているコメントを\n削除しますか？";
            explainText = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                50,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            explainText.transform.position = parentPopBG.transform.position;
            width = 0;
            // The question sits two twentieths below the centre; explainText1 uses the same spot
            // so the two can swap after a successful delete.
            height = -popBGHeight / 20 * 2;
            explainText.transform.Translate(new Vector3(width, height, -0.0001f));
            explainText.layer = 2;
            explainText.transform.parent = GUI.transform;

            text = "投稿されているコメントを\n削除しました";
            explainText1 = GUI3DTextBase.Instantiate(		// 表示テキスト
                0,
                text,
                initPosition,
                TextAnchor.UpperCenter,
                TextAlignment.Center,
                54,
                Color.black,
                textMouseEvent,
                baseTextMaterial
            );
            explainText1.transform.position = parentPopBG.transform.position;
            width = 0;
            height = -popBGHeight / 20 * 2;
            explainText1.transform.Translate(new Vector3(width, height, -0.0001f));
            explainText1.layer = 2;
            explainText1.transform.parent = GUI.transform;
            // Hidden until a delete succeeds.
            explainText1.SetActive(false);

            // ボタン
            texMouseEvent.onDown = OnBtnDown;       // 押下 --- ボタン押し下げ状態へ
            texMouseEvent.onUp = this.OnBtnUp;      // 離上 --- ボタン押し上げ状態へ
            texMouseEvent.onExit = OnBtnExit;       // 離脱 --- ボタン押し上げ状態へ
            // はいボタン
            texMouseEvent.onUpAsButton = OnYes;    // ボタンクリック
            // Atlas entries 2 and 3 are the yes button's two images, switched by ChangeTexture(0)
            // and ChangeTexture(1) in the button handlers.
            filterRectTable = new Rect[2];
            indexImage = new int[] { 2, 3 };
            filterRectTable = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexImage);
            yesBtn = GUI3DTextureBase.Instantiate(
                0,
                initPosition,
                filterRectTable,
                textureImagePaths[indexImage[0]],
                baseMaterial,
                appdata.m_ScaleGUI,
                texMouseEvent,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
                -1
            );
            yesBtn.transform.position = parentPopBG.transform.position;
            // Yes sits a quarter of the popup width right of centre and seven twentieths of the
            // height below it; the no button mirrors it on the left.
            width = popBGWidth / 4;
            height = -popBGHeight / 20 * 7;
            yesBtn.transform.Translate(new Vector3(width, height, -0.0001f));
            yesBtn.transform.parent = GUI.transform;

            // いいえボタン
            texMouseEvent.onUpAsButton = OnNo;    // ボタンクリック
            filterRectTable = new Rect[2];
            indexImage = new int[] { 4, 5 };
            filterRectTable = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexImage);
            
            noBtn = GUI3DTextureBase.Instantiate(
                0,
                initPosition,
                filterRectTable,
                textureImagePaths[indexImage[0]],
                baseMaterial,
                appdata.m_ScaleGUI,
                texMouseEvent,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
                -1
            );
            noBtn.transform.position = parentPopBG.transform.position;
            width = -popBGWidth / 4;
            height = -popBGHeight / 20 * 7;
            noBtn.transform.Translate(new Vector3(width, height, -0.0001f));
            noBtn.transform.parent = GUI.transform;



            // The end button also calls OnNo, so after a successful delete it slides the popup
            // away.
            texMouseEvent.onUpAsButton = OnNo;    // ボタンクリック
            filterRectTable = new Rect[2];
            // Entries 6 and 7 are the end button's two images.
            indexImage = new int[] { 6, 7 };
            filterRectTable = CommonFunc.Instance().getGUI3DRectArray(rectUVs, indexImage);

            endBtn = GUI3DTextureBase.Instantiate(
                0,
                initPosition,
                filterRectTable,
                textureImagePaths[indexImage[0]],
                baseMaterial,
                appdata.m_ScaleGUI,
                texMouseEvent,
                GUIDefine.GUIAnchor.MiddleCenter,
                false,
                -1
            );
            endBtn.transform.position = parentPopBG.transform.position;
            width = 0;
            height = -popBGHeight / 20 * 7;
            endBtn.transform.Translate(new Vector3(width, height, -0.0001f));
            endBtn.transform.parent = GUI.transform;
            // Shown in place of yes and no once the delete succeeds.
            endBtn.SetActive(false);

            // Clears the handlers on the shared holder once all buttons are made.
            texMouseEvent.onDown = null;
            texMouseEvent.onUp = null;
            texMouseEvent.onExit = null;
            texMouseEvent.onUpAsButton = null;

        // Recomputed each time the view is built, from the scaled popup height.
        initPosY = -(popBGHeight + appdata.m_screen_height) / 2;        // 画面外下側

    }

    /// <summary>
    /// Stores the topic and scene for OnYes and shows the name, time and comment; the Manager,
    /// Owner and Author states replace the text with a fixed notice of who deleted it.
    /// </summary>
    public void setInfo(BoardTopicListInfo BBSInfo, BBSScene scene) {
        string tempstr = string.Empty;

        BBSTopicInfo = BBSInfo;
        sceneView = scene;
        nameText.GetComponent<GUI3DTextBase>().ChangeText(BBSTopicInfo.name);
        timeText.GetComponent<GUI3DTextBase>().ChangeText(BBSTopicInfo.time);
     
        if (BBSTopicInfo.state == BBSStateKind.Manager) {
			tempstr = "このコメントは運営により削除されました。";
       } else if(BBSTopicInfo.state ==  BBSStateKind.Owner ){
			tempstr = "このコメントは掲示板所有者により削除されました。";
        } else if(BBSTopicInfo.state ==  BBSStateKind.Author ){
			tempstr = "このコメントは書き込んだユーザにより削除されました。";
		} else {
            tempstr = BBSTopicInfo.text;
        }
        // Formats the comment with font size 58 at 95% of the popup width, as InitView does.
        tempstr = CommonFunc.Instance().setAutomaticCarrierReturn3D(tempstr, 58, (int)(popBGWidth * 0.95f));
       commentText.GetComponent<GUI3DTextBase>().ChangeText(tempstr);
    }

    /// <summary>
    /// Same as the topic overload but records a reply, which OnYes sends when the scene is Reply;
    /// BBSTopicInfo keeps its earlier value.
    /// </summary>
    public void setInfo(BoardTopicReplyInfo BBSInfo, BBSScene scene) {
        string tempstr = string.Empty;

        BBSReplyInfo = BBSInfo;
        sceneView = scene;
        nameText.GetComponent<GUI3DTextBase>().ChangeText(BBSReplyInfo.name);
        timeText.GetComponent<GUI3DTextBase>().ChangeText(BBSReplyInfo.time);
        if (BBSReplyInfo.state == BBSStateKind.Manager) {
			tempstr = "このコメントは運営により削除されました。";
       } else if(BBSReplyInfo.state ==  BBSStateKind.Owner ){
			tempstr = "このコメントは掲示板所有者により削除されました。";
        } else if(BBSReplyInfo.state ==  BBSStateKind.Author ){
			tempstr = "このコメントは書き込んだユーザにより削除されました。";
		} else {
            tempstr = BBSReplyInfo.text;
        }
        tempstr = CommonFunc.Instance().setAutomaticCarrierReturn3D(tempstr, 58, (int)(popBGWidth * 0.95f));
        commentText.GetComponent<GUI3DTextBase>().ChangeText(tempstr);
    }


    
    public void OnYes(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        // The indicator stays on until the matching callback turns it off.
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        // Returns the pressed button to its normal image.
        gui.ChangeTexture(0);
        AppGameData appData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        CommonFunc.Instance().debugLog("OnYes");
		// The request parameters carry one key, topic or reply, with the post's idx as a string.
		System.Collections.Hashtable aData = new System.Collections.Hashtable();
        // Only the BBS (topic) and Reply scenes send a request. Any other sceneView sends nothing, and
        // the indicator turned on above stays on.
        if(sceneView == BBSScene.BBS) {
			aData.Add("topic", BBSTopicInfo.idx.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.delete_topic", aData, getRequestDeleteTopic, false);
        }else if(sceneView == BBSScene.Reply) {
			aData.Add("reply", BBSReplyInfo.idx.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.delete_reply", aData, getRequestDeleteReply, false);
        }
     }

    /// <summary>
    /// Used by the no and end buttons: plays the back sound, resets the button image and starts the
    /// descent; Update destroys the view when the descent ends.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui) {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        Hide();
     }
    // 共通ボタンイベント
    public void OnBtnDown(GUI3DTextureBase gui) {
        // Image 1 while pressed; release and exit both return to image 0, so dragging off the
        // button does not leave it pressed.
        gui.ChangeTexture(1);
    }
    public void OnBtnUp(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }
    public void OnBtnExit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }


    /// 上昇処理準備 
    public void Rise() {
		// Needs InitView first. From y = -674.25 at 100 per frame, y is -74.25 after six frames
		// and 25.75 after seven, where Update snaps it to 0.
		CurtainDefault3D.SetActive(true);
		// SetInitPosition moves relative to the current position, which is 0 after a finished
		// descent because Update resets it.
		SetInitPosition();
        gameObject.SetActive(true);		// とりあえず表示

        dirAnime = (int)AnimeDirection.Up;
        isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
    }

    /// 下降処理準備
    public void Hide() {
        // Only sets the direction and a downward step scaled by m_screenGUIRect.height; Update
        // does the move and the teardown.
        dirAnime = (int)AnimeDirection.Down;
        moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        isAnime = true;
    }


    // 初期位置設定
    public void SetInitPosition() {
        // Translate is relative, so this lands at initPosY only when the object starts at y = 0.
        gameObject.transform.Translate(
            0,
            initPosY,
            0
        );
    }



	/// フレーム更新
    void Update() {
        // アニメ時処理 
        if(isAnime) {
			AppGameData appdata = AppFunc.Instance().getGameData();
            // The move comes before the arrival check, so the last step can overshoot; the Up
            // branch corrects this by snapping to the origin.
            gameObject.transform.Translate(
			    0,
			    moveY,
			    0
			);
            switch(dirAnime) {
            case (int)AnimeDirection.Up:	// 上昇中
                if(moveY > 0) {     // 上向き
                    // Compares world y, and the popup finishes at the world origin.
                    if(gameObject.transform.position.y > 0) { // 目標高さより上
                        gameObject.transform.position = new Vector3(0, 0, 0);
                        // Once the popup overshoots into place, moveY is preloaded with a negative
                        // speed. Hide() sets this same value as the descent speed. For
                        // example, with consMoveY 100 and m_screenGUIRect.height 1 the popup drops
                        // 500 units per frame.
                        moveY = -consMoveY * appdata.m_screenGUIRect.height * 5;
                        isAnime = false;
                    }
                }
                break;

            case (int)AnimeDirection.Down:	// 下降中
                // The Down case never checks the sign of moveY. It relies on the negative value
                // set by Hide().
                if(gameObject.transform.position.y <= initPosY) { // 画面下側で非表示
					// At or below initPosY: turns the indicator off, restores an upward moveY and
					// calls setActive(false), which destroys the view and turns the short menu
					// back on.
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					moveY = consMoveY * appdata.m_screenGUIRect.height;
					isAnime = false;
					setActive(false);
					// Destroy takes effect at the end of the frame, so the curtain can still be
					// deactivated here.
					CurtainDefault3D.SetActive(false);
                    gameObject.SetActive(false);
					// 表示初期化
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}
		}
	}
	
	
 
	/// <summary>
	/// Callback for board.delete_topic; if serverRequestState rejects the result it returns at once
	/// and leaves the indicator as it is.
	/// </summary>
	public void getRequestDeleteTopic(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestDeleteTopic");
		if ( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) ) return;

		// サーバー通信が完了したので、ロード表示を切ります
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		// Code 0 is success: the popup swaps in the done text and the end button.
		if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ) {
			// jsonパース
			System.Collections.IDictionary dic = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestDeleteTopic ok");

            yesBtn.SetActive(false);
            noBtn.SetActive(false);
            endBtn.SetActive(true);
            explainText.SetActive(false);
            explainText1.SetActive(true);


            // Puts the parent's bbsMain into its SetList scene.
            parentBase.bbsMain.scene = BBSMain.Scene.SetList;
        } else {
            // Failure: clears the request state and shows the shared error window with a message
            // chosen by code.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3Devent;
            gui3Devent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string str = string.Empty;
            // Codes 1, 2 and 3 get specific messages, e.g. 3 gives the cannot-delete message; any
            // other nonzero code gets the generic delete error.
            switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ) {
            case 1:		// 指定ログID無し
                str =  "指定したログは存在しません";
                break;
            case 2:		// 対象がログが無い
                str =  "すでに削除されたログです";
                break;
            case 3:		// 削除権限無し
                str =  "削除することができないログです";
                break;
            default:
                str =  "削除エラーが発生しました";
                break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(str);

			// はいボタン
			gui3Devent.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.Hide();
                endBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
                CommonFunc.Instance().changeScene("BBS", true, true);
                return;			// イベント終了
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( gui3Devent );

            AppManager.GetAppManager().errorWnd.Rise(10);
        }
	}

	/// <summary>
	/// Mirrors getRequestDeleteTopic for board.delete_reply; on success it sets the parent's
	/// bbsReply, not bbsMain, to SetList.
	/// </summary>
	public void getRequestDeleteReply(ApiRequest.Result result) {
		CommonFunc.Instance().debugLog("RequestDeleteReply");
		if ( !SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) ) return;

		// サーバー通信が完了したので、ロード表示を切ります
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0 ) {
			// jsonパース
			System.Collections.IDictionary dic = (System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestDeleteReply ok");

            yesBtn.SetActive(false);
            noBtn.SetActive(false);
            endBtn.SetActive(true);
            explainText.SetActive(false);
            explainText1.SetActive(true);

            parentBase.bbsReply.scene = BBSReply.Scene.SetList;
        } else {
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> gui3Devent;
            gui3Devent = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string str = string.Empty;
            // Same codes and messages as the topic callback.
            switch( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code ) {
            case 1:		// 指定ログID無し
                str =  "指定したログは存在しません";
                break;
            case 2:		// 対象がログが無い
                str =  "すでに削除されたログです";
                break;
            case 3:		// 削除権限無し
                str =  "削除することができないログです";
                break;
            default:
                str =  "削除エラーが発生しました";
                break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(str);

			// はいボタン
			gui3Devent.onUpAsButton = delegate(GUI3DTextureBase g) {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				this.Hide();
                endBtn.GetComponent<GUI3DTextureBase>().OnMouseUpAsButton();
                CommonFunc.Instance().changeScene("BBS", true, true);
                return;			// イベント終了
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc( gui3Devent );

            AppManager.GetAppManager().errorWnd.Rise(10);
        }
	}
}
