/*
 * Shows a modal popup that asks the player to confirm a divorce application, slides it in and out
 * vertically, and sends the application to the server. A static Instantiate attaches the component
 * under either a FriendBase or a LivingBase, and Init with setInit records that parent, scales the
 * popup size to the screen and leaves the object inactive. setActive(true) builds every texture,
 * material and GUI object through InitView and hides the parent's short menu, while
 * setActive(false) destroys them and shows the menu again. Rise and Hide only set the animation
 * state, and Update applies it each frame. The server callback then either refreshes the friend
 * list or shows an error window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DivorceApply : MonoBehaviour {
    /// <summary>
    /// Hidden helper built from texture entry 0; InitView reads its renderer's material and uses it
    /// as baseMaterial for the later textured objects.
    /// </summary>
    public GameObject nullpopBG;

    /// <summary>
    /// Filled by setNinePlanePopWindow with the pieces of the popup background; setInit gives it a
    /// new empty list.
    /// </summary>
    public List<GameObject> popBGs;

    public GameObject parentPopBG;

    /// <summary>
    /// Material created in InitView for the popup background and destroyed by setActive(false).
    /// </summary>
    public Material matPopBG;

    /// <summary>
    /// Starts as a fraction of the screen width; setInit multiplies it by m_screenRect.width, e.g.
    /// 0.55535 × 1000 gives 555.35, and InitView lays every element out in these units.
    /// </summary>
    public float popBGWidth = 0.55535f;

    /// <summary>
    /// Same scheme as popBGWidth, using m_screenRect.height.
    /// </summary>
    public float popBGHeight = 0.87291f;

    //アニメ時動かす距離
    public float	consMoveY;

    /// <summary>
    /// Init sets exactly one of parentFriend and parentLiving and leaves parentFarm null; which one
    /// is set decides whose short menu is toggled and where the server callback navigates.
    /// </summary>
    public FriendBase parentFriend { get; private set; }
    public LivingBase parentLiving { get; private set; }
    public MainFarmBase parentFarm { get; private set; }

    /// <summary>
    /// Root of every object InitView creates; destroying it in setActive(false) removes the whole
    /// popup tree.
    /// </summary>
    public GameObject GUI { get; private set; }
    public GameObject title { get; private set; }
    public GameObject nameObj { get; private set; }
    public GameObject explainText { get; private set; }
    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
    public GameObject explainObj { get; private set; }
    public GameObject timeText { get; private set; }

    //↓画像をロードして表示するもの
    //原本のイメージパス配列
    public string[] textureImagePaths;
    public Texture2D[] texBase;					//Textureの素材
    public Texture2D texMain;					//Textureのキャンバス
    public Rect[] rectUVs;						//原本のイメージの位置(uv)
    /// <summary>
    /// After InitView this refers to the renderer material of nullpopBG, which the curtain and both
    /// buttons receive.
    /// </summary>
    public Material baseMaterial;
    /// <summary>
    /// Taken from the title's renderer and passed to each later text so they render with the same
    /// material.
    /// </summary>
    public Material baseTextMaterial;

    public bool initCreateFlag = true;

    //フラグ
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    /// <summary>
    /// Vertical distance added to the position each frame; positive while rising and negative while
    /// hiding.
    /// </summary>
    public float moveY { get; private set; }
    /// <summary>
    /// Off-screen starting y computed at the end of InitView; Rise moves the object there, and
    /// hiding ends once y reaches it.
    /// </summary>
    public float initPosY { get; private set; }
    public GameObject CurtainDefault3D{ get; private set; }

/*-------------------------------------------------------------
			初期化関数
---------------------------------------------------------------*/
    //友だちリストからのインスタンス化
    public static DivorceApply Instantiate(FriendBase parent) {
        // The new object is parented under the friend, so it is destroyed along with it, and Init
        // leaves it inactive until setActive(true).
        GameObject obj = new GameObject("DivorceApply");
        //親越しを設定
        obj.transform.parent = parent.transform;
        //DivorceApplyを追加
        obj.AddComponent<DivorceApply>();
        //DivorceApplyのInitを呼び出す
        obj.GetComponent<DivorceApply>().Init(parent);

        return obj.GetComponent<DivorceApply>();
    }

    //友だちリストからのインスタンス化
    public void Init(FriendBase parent) {
        // Keeping only the friend parent makes setActive toggle the friend's short menu and makes
        // the request callback stay in the friend list instead of changing scene.
        this.parentFriend = parent;
        this.parentLiving = null;
        this.parentFarm = null;
        setInit();//初期化実行
    }

    //借り物小屋からのインスタンス化
    public static DivorceApply Instantiate(LivingBase parent) {
        // Same construction as the FriendBase overload, parented under the LivingBase.
        GameObject obj = new GameObject("DivorceApply");
        //親越しを設定
        obj.transform.parent = parent.transform;
        //DivorceApplyを追加
        obj.AddComponent<DivorceApply>();
        //DivorceApplyのInitを呼び出す
        obj.GetComponent<DivorceApply>().Init(parent);

        return obj.GetComponent<DivorceApply>();
    }

    //借り物小屋からのインスタンス化
    public void Init(LivingBase parent) {
        // With the living parent set, the request callback loads the Friend scene instead of
        // working on a friend list.
        this.parentFriend = null;
        this.parentLiving = parent;
        this.parentFarm = null;
        setInit();//初期化実行
    }

    //初期化
    public void setInit() {
        //定数
        consMoveY = 100.0f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        //リストセット
        popBGs = new List<GameObject>();
        //先に非アクティブにしておく
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases the generated texture and materials, then runs the same teardown as
    /// setActive(false), which also shows the parent's short menu again.
    /// </summary>
    void OnDestroy(){
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// True builds the popup from scratch via InitView, so each activation recreates all GUI
    /// objects; false destroys them, so the popup must be rebuilt before the next Rise.
    /// </summary>
    public void setActive(bool isActive){
        this.gameObject.SetActive(isActive);

        if(!isActive){
            //メモリ削除
            //追加メモリ削除
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            // Destroying GUI also removes every element parented to it, including the title, texts
            // and buttons.
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);

            // Gives the short menu back to the parent once the popup is gone.
            if(parentFriend != null) parentFriend.shortMenu.shortMenuActive(true, false);
            if(parentLiving != null) parentLiving.shortMenu.shortMenuActive(true, false);
        }
        else{
            // InitView must finish before Rise, because Rise activates CurtainDefault3D, which
            // only InitView creates.
            InitView();
            Resources.UnloadUnusedAssets();//メモリ
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            // Turns the parent's short menu off while the popup is shown.
            if(parentFriend != null) parentFriend.shortMenu.shortMenuActive(false, false);
            if(parentLiving != null) parentLiving.shortMenu.shortMenuActive(false, false);
        }
    }

/*-------------------------------------------------------------
			GUIの設定を行う関数
---------------------------------------------------------------*/
    public void InitView() {
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> delegateText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 pos = new Vector3(0, 0, 0);

        // All elements become children of GUI, and the popup background pieces go under
        // parentPopBG inside it.
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        this.initCreateFlag = false;

        //画像データの取得、原本の画像から配置する	----
        //このゲームオブジェクトが保持するImagePath
        textureImagePaths = new string[]{
            "Image/null",//0
            "Image/black_alpha",//1
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0",
            "Image/GUI/Button/button_023_1",                                     
        };
        //Textureの素材のメモリ確保
        texBase = new Texture2D[textureImagePaths.Length];

        string strView = "";

        Rect[] rectArray;
        int[] rect_numbers;
        float x;
        float y;
        int fontSize;

        //イメージからTextureを作成
        for(int i=0; i<textureImagePaths.Length; i++) {
            // Loaded in order, so index i of texBase matches index i of textureImagePaths; the
            // rect_numbers below rely on that order: 0 hidden helper, 1 curtain, 2 and 3 yes
            // button, 4 and 5 no button.
            texBase[i] = (Texture2D)Resources.Load((string)textureImagePaths[i]);
        }
        //ベースのTextureを作成
        texMain = new Texture2D(0, 0);
        //素材のTextureからベースのRGBのみをコピー
        //各Textureの原本のイメージの矩形座標(uv)を取得
        //rectUVsにはrect.x,yが格納されている
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        //マテリアル作成
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        //マテリアルにベースとなるTextureをセット
        baseMaterial.mainTexture = texMain;
        //色情報
        baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        //素材のTextureのメモリ解放
        for(int i=0; i<textureImagePaths.Length; i++) {
            // PackTextures has already copied the pixels into texMain and returned one UV rect per
            // input in the same order, so the loaded sources are no longer needed.
            texBase[i] = null;
        }
        //使われなくなったbyte配列の破棄を促す
        System.GC.Collect();
        // ポップのベース作成
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        //マテリアルの作成
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);

        // Builds the popup background from the window_008 entries at the scaled size under
        // parentPopBG, adding its pieces to popBGs.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1.0f, popBGs, textureData.popRcUvs["window_008"], parentPopBG, gData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, delegateTexture);
        // Every later element starts from this position, so where parentPopBG lands decides the
        // whole layout.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));

        rectArray = new Rect[1];
        rect_numbers = new int[1];
        // new int[1] holds 0, so this selects entry 0 of rectUVs, the same index used for
        // textureImagePaths.
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rect_numbers);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 5.0f), rectArray, textureImagePaths[rect_numbers[0]], baseMaterial, gData.m_ScaleGUI, delegateTexture);
        nullpopBG.transform.parent = GUI.transform;
        // From here baseMaterial is the material nullpopBG's renderer uses; the curtain and
        // buttons below receive it, and setActive(false) destroys it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        rectArray = new Rect[1];
        rect_numbers = new int[]{1};
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rect_numbers);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), rectArray, textureImagePaths[rect_numbers[0]], baseMaterial, gData.m_ScaleGUI, delegateTexture);
        // Translate is relative, so the curtain moves from z 0 to the popup's depth plus 0.00001,
        // keeping the two off the same depth.
        CurtainDefault3D.transform.Translate(0.0f, 0.0f, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        // Stays hidden until Rise turns it on, and is hidden again when the slide-out finishes.
        CurtainDefault3D.SetActive(false);

/*  タイトル  */
        fontSize = 56;
        pos = new Vector3(0, 0, 0);
        strView = "−離婚申請−";
        title = GUI3DTextBase.Instantiate(0, strView, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, delegateText, null);
        title.transform.position = parentPopBG.transform.position;
        // Moves from the popup center to its lower-left corner and 0.0001 lower in z; the next
        // Translate then places the element at fractions of the width and height. With a 400×600
        // popup, 0.5 and 0.92 end up 0 right and 252 above the center.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.5f;
        y = popBGHeight * 0.92f;
        title.transform.Translate(new Vector3(x, y, 0));
        title.layer = 10;
        title.transform.parent = GUI.transform;
        // Disabling the collider keeps the title from receiving mouse or touch hits; each text
        // below does the same.
        title.GetComponent<MeshCollider>().enabled = false;
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

/*  名前  */
        fontSize = 52;
        pos = new Vector3(0, 0, 0);
        strView = "離婚申請をすることができます。";
        nameObj = GUI3DTextBase.Instantiate(0, strView, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, delegateText, baseTextMaterial);
        nameObj.transform.position = parentPopBG.transform.position;
        nameObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.5f;
        y = popBGHeight * 0.82f;
        nameObj.transform.Translate(new Vector3(x, y, 0));
        nameObj.layer = 10;
        nameObj.transform.parent = GUI.transform;
        nameObj.GetComponent<MeshCollider>().enabled = false;
        // Built hidden; setInfo puts the partner name into this text.
        nameObj.SetActive(false);

/*  説明●  */
        fontSize = 52;
        pos = new Vector3(0, 0, 0);
        strView = "離婚すると……\n・カップル農園はなくなります。　　　　\n・カップル農園に置かれていたオブジェは\n　一時ボックスに移動します。　　　　　\n　作物はなくなります。　　　　　　　　\n・カップル農園の広さによって　　　　　\n　財産分与が発生します。　　　　　　　\n";
        explainText = GUI3DTextBase.Instantiate(0, strView, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.red, delegateText, baseTextMaterial);
        explainText.transform.position = parentPopBG.transform.position;
        explainText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.5f;
        y = popBGHeight * 0.6f;
        explainText.transform.Translate(new Vector3(x, y, 0));
        explainText.layer = 10;
        explainText.transform.parent = GUI.transform;
        explainText.GetComponent<MeshCollider>().enabled = false;

/*  時間--非表示  */
        fontSize = 52;
        pos = new Vector3(0, 0, 0);
        strView = "※返事待ち:2014/12/25まで";
        timeText = GUI3DTextBase.Instantiate(0, strView, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.red, delegateText, baseTextMaterial);
        timeText.transform.position = parentPopBG.transform.position;
        timeText.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.5f;
        y = popBGHeight * 0.5f;
        timeText.transform.Translate(new Vector3(x, y, 0));
        timeText.layer = 10;
        timeText.transform.parent = GUI.transform;
        timeText.GetComponent<MeshCollider>().enabled = false;
        // Built hidden; setInfo replaces this text with a time one day from now.
        timeText.SetActive(false);

/*  説明  */
        fontSize = 50;
        pos = new Vector3(0, 0, 0);
        strView = "離婚申請を出しますか？\nはいをタップすると離婚が確定します。";
        explainObj = GUI3DTextBase.Instantiate(0, strView, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, delegateText, baseTextMaterial);
        explainObj.transform.position = parentPopBG.transform.position;
        explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.5f;
        y = popBGHeight * 0.35f;
        explainObj.transform.Translate(new Vector3(x, y, 0));
        explainObj.layer = 10;
        explainObj.transform.parent = GUI.transform;
        explainObj.GetComponent<MeshCollider>().enabled = false;

        // These handlers swap button textures, index 1 on press and index 0 on release or leaving,
        // which is why each button gets a two-entry rect array.
        delegateTexture.onDown = OnBtnDown;
        delegateTexture.onUp = OnBtnUp;
        delegateTexture.onExit = OnBtnExit;

        //ボタン作成 -----------------------------------------------------------------------------------
        delegateTexture.onUpAsButton = OnYes;
        rectArray = new Rect[2];
        rect_numbers = new int[]{2, 3};
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rect_numbers);
        // yesBtn sits at 0.75 of the width and noBtn at 0.25, both at 0.12 of the height, so they
        // stand side by side near the bottom.
        yesBtn = GUI3DTextureBase.Instantiate(0, pos, rectArray, textureImagePaths[rect_numbers[0]], baseMaterial, gData.m_ScaleGUI, delegateTexture);
        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.75f;
        y = popBGHeight * 0.12f;
        yesBtn.transform.Translate(new Vector3(x, y, 0));
        yesBtn.transform.parent = GUI.transform;
        yesBtn.layer = 10;
        //------------------------------------------------------

        //ボタン作成
        delegateTexture.onUpAsButton = null;
        // onUpAsButton was cleared just before, so the no button is created without a release
        // handler; ChangeNoBtnFunc lets a caller supply handlers.
        rectArray = new Rect[2];
        rect_numbers = new int[]{4, 5};
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, rect_numbers);
        noBtn = GUI3DTextureBase.Instantiate(0, pos, rectArray, textureImagePaths[rect_numbers[0]], baseMaterial, gData.m_ScaleGUI, delegateTexture);
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
        x = popBGWidth * 0.25f;
        y = popBGHeight * 0.12f;
        noBtn.transform.Translate(new Vector3(x, y, 0));
        noBtn.transform.parent = GUI.transform;
        noBtn.layer = 10;

        //画面外	
        this.initPosY = -((this.popBGHeight) + gData.m_screen_height) / 2.0f;
    }

    //値のセット
    public void setInfo() {
        // Both targets are objects InitView creates, so this needs setActive(true) first.
        AppUserData uData = AppFunc.Instance().getUserData();

        string _str = uData.m_user.partnerName;
        // An empty or null name leaves the existing text in place.
        if (_str != string.Empty && _str != null)
        {
            GUI3DTextBase gui = nameObj.GetComponent<GUI3DTextBase>();
            gui.ChangeText(_str);
        }

        string view_str = string.Empty;
        // The deadline is now plus one day in seconds, 86400, in local time.
        const double etaSeconds = 24 * 60 * 60; // １日
        System.DateTime ldtEta = System.DateTime.Now.AddSeconds(etaSeconds);

        // Each part is zero-padded by d4 or d2, e.g. month 5 becomes 05, giving year/month/day
        // hour:minute.
        view_str = "※離婚成立 ";
        view_str = view_str + ldtEta.Year.ToString("d4") + "/";
        view_str = view_str + ldtEta.Month.ToString("d2") + "/";
        view_str = view_str + ldtEta.Day.ToString("d2") + " ";
        view_str = view_str + ldtEta.Hour.ToString("d2") + ":";
        view_str = view_str + ldtEta.Minute.ToString("d2");
        view_str = view_str + "まで";


        GUI3DTextBase gui2 = timeText.GetComponent<GUI3DTextBase>();
        string viewstr = view_str;
        gui2.ChangeText(viewstr);
    }

    //yesボタン
    public void OnYes(GUI3DTextureBase gui) {
        //ok
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        // Returns the button to its normal texture before the request goes out.
        gui.ChangeTexture(0);

        //共通変数
        AppGameData gData = AppFunc.Instance().getGameData();
        AppUserData uData = AppFunc.Instance().getUserData();

        CommonFunc.Instance().debugLog("OnYes");

        // The request carries no parameters; the server response arrives in
        // getRequestCoupleDivorce.
        var request_param = new Hashtable();
        SingletonMonoBehaviour<ApiRequest>.Instance.Request(
            "couple.apply_divorce",
            request_param,
            getRequestCoupleDivorce,
            false
        );
    }

    //noボタン
    public void OnNo(GUI3DTextureBase gui) {
        //back
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        // Hide only starts the slide-out; Update tears the popup down once it is fully moved away.
        gui.ChangeTexture(0);
        //非アクティブに変更
        Hide();
    }

    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func) {
        noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void OnBtnDown(GUI3DTextureBase gui) {
        gui.ChangeTexture(1);
    }
    public void OnBtnUp(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }
    public void OnBtnExit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    //出現
    public void Rise() {
        // Needs the GUI built by setActive(true), and assumes the object sits at the origin, where
        // the last slide-out left it.
        CurtainDefault3D.SetActive(true);

        // Translate is relative, so this moves down by initPosY from the current position.
        SetInitPosition();
        this.gameObject.SetActive(true);

        this.dirAnime = 1;
        this.isAnime = true;
        // consMoveY is 100 from setInit, so the popup climbs 100 units per frame until Update
        // snaps it to the origin.
        this.moveY = this.consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }
    //非表示
    public void Hide() {
        // When hiding starts mid-rise, moveY is still positive and is flipped to the fast downward
        // step; after a finished rise Update has already set that value.
        if(this.moveY > 0.0f) {
            this.moveY = (-consMoveY) * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }

    //初期位置へ
    public void SetInitPosition() {
        this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }
/*-------------------------------------------------------------
			モデル更新関数
---------------------------------------------------------------*/
    void Update() {
        if(this.isAnime) {
            AppGameData gData = AppFunc.Instance().getGameData();

            this.gameObject.transform.Translate(0.0f, this.moveY, 0.0f);

            switch(this.dirAnime) {
                case 1:
                // Overshoot above 0 is corrected by snapping to the origin, e.g. from -30 a step
                // of 100 reaches 70 and lands at 0.
                if(this.moveY > 0.0f && this.gameObject.transform.position.y > 0.0f) {
                    this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    // Hide reuses this value, or sets the same one when the rise is cut short, so it
                    // moves 5 times the screen GUI height per frame times consMoveY.
                    this.moveY = (-consMoveY) * gData.m_screenGUIRect.height * 5.0f;
                    this.isAnime = false;
                }
                break;
                case -1:
                // The slide-out ends once y drops to initPosY or below, and everything built by
                // InitView is torn down.
                if(this.gameObject.transform.position.y <= this.initPosY) {
                    // Turns off the indicator that the success callback turns on right after
                    // calling Hide.
                    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                    this.moveY = this.consMoveY * gData.m_screenGUIRect.height;
                    this.isAnime = false;
                    //メモリ削除
                    setActive(false);

                    //幕を閉じる
                    CurtainDefault3D.SetActive(false);
                    //非アクティブに変更
                    this.gameObject.SetActive(false);
                    // Resetting to the origin gives the next Rise a known point for its relative
                    // move.
                    this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                }
                break;
            }
        }
    }

/*-------------------------------------------------------------
			通信のためのコールバック関数
---------------------------------------------------------------*/
    private void getRequestCoupleDivorce(ApiRequest.Result result) {

        CommonFunc.Instance().debugLog("RequestCoupleDivorce");
        // When serverRequestState returns false, nothing else in this callback runs.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) return;

        AppGameData gData = AppFunc.Instance().getGameData();

        // Code 0 is success; every other code goes to the error window branch.
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            // 通信正常終了時
            IDictionary viewJSON = (IDictionary)MiniJSON.Json.Deserialize(result.text);
            AppUserData uData = AppFunc.Instance().getUserData();

            //離婚予定日時
            uData.m_user.setDivorceDttm(string.Empty);
            // The stored deadline is cleared first, so a missing or null divorce_dttm leaves it
            // empty rather than keeping an older value.
            if(true == viewJSON.Contains("divorce_dttm") && null != viewJSON["divorce_dttm"]) {
                uData.m_user.setDivorceDttm(viewJSON["divorce_dttm"].ToString());
            }
            //離婚申請をしたユーザーのid
            uData.m_user.setDivorceUserId(uData.m_user.id);

            AppManager.GetAppManager().loadAndServerObjActive(false);

            CommonFunc.Instance().debugLog("RequestCoupleDivorce ok");

            // Starts the slide-out; the indicator turned on next stays until Update finishes
            // hiding.
            Hide();
            //幕を開ける
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            //ミニメッセウィンドウの表示
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);//色を変更
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("離婚の申請をしました");
            // yesBtn still exists here because teardown waits for the slide-out, so its depth can
            // be used for the message window.
            AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);

            if(true == viewJSON.Contains("user_param")) {
                CommonFunc.Instance().debugLog("user_param");
                IDictionary user_param = (IDictionary)viewJSON["user_param"];
                // Applied only when the response carries user_param.
                uData.setUserParam(user_param);
            }

            if(parentFriend != null) {
                parentFriend.friendList.setActive(false);
                parentFriend.friendList.setActive(true);
                parentFriend.friendList.scene = FriendList.Scene.Circle;
            } else if(parentLiving != null) {
                // For a living parent the app leaves for the Friend scene with
                // FriendKind.FriendList selected.
                gData.setFriendKind(FriendKind.FriendList);
                CommonFunc.Instance().changeScene("Friend", true, true);
            }
        }
        else
        {
            // 通信エラー
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            //○ボタン押された時のプロトタイプ宣言
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateOkBtn;
            delegateOkBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string strText = string.Empty;

            // Codes 1 to 3 get specific messages: missing couple data, an application already sent
            // by this user, or one already received; anything else gets a generic error.
            switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
            {
            case 1:
                CommonFunc.Instance().debugLog("couple data empty");
                strText = "カップルデータがありません";
                break;
            case 2:
                CommonFunc.Instance().debugLog("set divorced");
                strText = "すでに離婚申請をしています";
                break;
            case 3:
                CommonFunc.Instance().debugLog("divorce reply now");
                strText = "すでに離婚申請をされています";
                break;
            default:
                strText = "離婚申請エラーが発生しました";
                break;
            }

            AppManager.GetAppManager().errorWnd.ChangeExplain(strText);
            // Closing the error also slides this popup out and navigates the same way as success,
            // but applies no server data.
            delegateOkBtn.onUpAsButton = delegate(GUI3DTextureBase g) {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                Hide();
                if(parentFriend != null) {
                    parentFriend.friendList.scene = FriendList.Scene.Circle;
                } else if(parentLiving != null) {
                    gData.setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
                }
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(delegateOkBtn);
            //Okボタンのみ表示
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
