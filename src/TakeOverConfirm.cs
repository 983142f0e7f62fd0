/*
 * Builds and animates a modal popup that shows a transfer ID, code and expiry over a nine-slice
 * window, attached under either a ShortMenuMain or a TitleBase. Instantiate creates the object and
 * calls Init, whose setInit converts the popup size fractions into screen units and leaves the
 * object inactive. setActive(true) runs InitView to pack textures and create the window, the
 * labels and the end button under a GUI root, and setInfo then fills the value labels. Rise and
 * Hide only set direction and speed. Update moves the object each frame until it reaches the
 * origin or drops back to initPosY, where setActive(false) destroys the generated GUI and
 * materials.
 */
using System.Security.Cryptography;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A MonoBehaviour, so Update runs only while its GameObject is active; the slide-down must finish
/// before the object is deactivated.
/// </summary>
public class TakeOverConfirm : MonoBehaviour
{
    public ShortMenuMain parentShort { get; private set; } //親のショートメニュー
    public GameObject GUI { get; private set; } //GUI用親オブジェクト
    public GameObject title { get; private set; } //タイトル
    public GameObject idTitle { get; private set; } //ID
    public GameObject codeTitle { get; private set; } //コード
    public GameObject dttmTitle { get; private set; } //有効期限
    public GameObject idText { get; private set; } //ID数値
    public GameObject codeText { get; private set; } //コード数値
    public GameObject dttmText { get; private set; } //有効期限数値
    public GameObject explain { get; private set; } //説明文

    // [ボタン]

    public GameObject endBtn { get; private set; }   // 終了ボタン

    /// <summary>
    /// Hidden placeholder built from the packed slot at index 0; its renderer's material replaces
    /// baseMaterial, which the end button then uses.
    /// </summary>
    public GameObject nullpopBG; // 空のポップBG

    /// <summary>
    /// Filled by setNinePlanePopWindow with the window pieces; each setInit call replaces it with a
    /// new empty list.
    /// </summary>
    public List<GameObject> popBGs; //画面全体

    public GameObject parentPopBG; //親	
    public Material matPopBG;	//マテリアル	
    /// <summary>
    /// Starts as a fraction of the screen width, and popBGHeight as a fraction of the height;
    /// setInit overwrites both with absolute sizes, so a second setInit call would scale them
    /// again.
    /// </summary>
    public float popBGWidth = 0.47535f;
    public float popBGHeight = 0.87291f;	

    /*
     * 画面遷移のアニメーション設定
     * isAnime アニメーションフラグ
     * dirAnime アニメーションの方向　(上がって来る系は1　下がって戻す系は−1)
     * moveY 制限を加えないようにするため初期設定用の変数
     * consMoveY 毎フレーム毎移動させる量の調整用
     */
    public bool isAnime { get; private set; }       //アニメーションフラグ
    /// <summary>
    /// 1 while sliding up and -1 while sliding down; Update switches on these two values only.
    /// </summary>
    public int dirAnime { get; private set; }       //アニメーションの方向
    /// <summary>
    /// Distance added to the Y position every frame, not per second; it is positive while rising
    /// and negative while hiding.
    /// </summary>
    public float moveY { get; private set; }            //移動量
    /// <summary>
    /// Base step; setInit sets it to 100, and the hide speed is this value times
    /// m_screenGUIRect.height times 5.
    /// </summary>
    public float consMoveY;      //固定の移動量
    /// <summary>
    /// Off-screen start Y, set at the end of InitView to -(popBGHeight + m_screen_height) / 2; with
    /// popBGHeight 1000 and m_screen_height 1920 it is -1460, which is half the popup plus half the
    /// screen below the centre.
    /// </summary>
    public float initPosY { get; private set; }

    /// <summary>
    /// Creates a child GameObject under the short menu, adds this component and initialises it; the
    /// result starts inactive because setInit deactivates it.
    /// </summary>
    public static TakeOverConfirm Instantiate(ShortMenuMain parent)
    {
        GameObject obj = new GameObject("TakeOverConfirm");
        obj.transform.parent = parent.transform;
        obj.AddComponent<TakeOverConfirm>();
        obj.GetComponent<TakeOverConfirm>().Init(parent);
        return (obj.GetComponent<TakeOverConfirm>());
    }

    /// <summary>
    /// Only one of parentShort and parentTitle is set; OnEnd re-enables the short menu settings
    /// only when parentShort is not null.
    /// </summary>
    public void Init(ShortMenuMain parent)
    {
        parentShort = parent;
        parentTitle = null;
        setInit();
    }

    public static TakeOverConfirm Instantiate(TitleBase parent)
    {
        GameObject obj = new GameObject("TakeOverConfirm");
        obj.transform.parent = parent.transform;
        obj.AddComponent<TakeOverConfirm>();
        obj.GetComponent<TakeOverConfirm>().Init(parent);
        return (obj.GetComponent<TakeOverConfirm>());
    }

    /// <summary>
    /// Title-screen variant: it clears parentShort, so OnEnd leaves any short menu untouched.
    /// </summary>
    public void Init(TitleBase parent)
    {
        parentShort = null;
        parentTitle = parent;
        setInit();
    }


    /// <summary>
    /// Order matters: index 0 feeds nullpopBG and indices 2 and 3 feed the end button's two images,
    /// and the nPoints lookups depend on these positions.
    /// </summary>
    public string[] textureImagePaths;
    //画像のパック用
    public Texture2D[] texBase;//画像配列用
    public Texture2D texMain;
    /// <summary>
    /// One UV rect per entry of texBase, in the same order, as returned by Texture2D.PackTextures.
    /// </summary>
    public Rect[] rectUVs;
    public Material baseMaterial;   //マテリアル
    public Material baseTextMaterial;//テキスト用

    // 各種初期設定
    public void setInit()
    {
        // Speed and size must be set here before InitView, which reads the scaled popBGWidth and
        // popBGHeight.
        consMoveY = 100f;
        //設定の時は前設定の変数の大きさを整える
        float width = popBGWidth * AppFunc.Instance().getGameData().m_screenRect.width;
        // Example: with a screen rect 1080 wide, popBGWidth becomes 0.47535 * 1080, about 513.4.
        float height = popBGHeight * AppFunc.Instance().getGameData().m_screenRect.height;
        popBGWidth = width;
        popBGHeight = height;

        //リスト作成
        popBGs = new List<GameObject>();

        // アプリ共通情報取得
        AppGameData appGameData = AppFunc.Instance().getGameData();

        // Starts hidden; nothing is built until setActive(true) calls InitView.
        gameObject.SetActive(false);
    }

    //  終了時処理
    public void OnDestroy()
    {
        // setActive(false) below destroys these again, together with the GUI tree, the popup root
        // and the popup material.
        Object.Destroy(texMain);
        Object.Destroy(baseMaterial);
        Object.Destroy(baseTextMaterial);

        //メモリリーク対応
        setActive(false);
        //メモリリーク対応
    }
    /// <summary>
    /// true runs InitView, which creates a new GUI tree and new materials each time; false destroys
    /// whatever the fields currently reference and deactivates the object.
    /// </summary>
    public void setActive(bool isActive)
    {
        // 自身のゲームオブジェクトのアクティブ切り替え
        this.gameObject.SetActive(isActive);
        // Destroying GUI removes every label and the end button as well, because InitView parents
        // all of them under it.
        if (!isActive)
        {
            Object.Destroy(texMain);
            Object.Destroy(baseMaterial);
            Object.Destroy(baseTextMaterial);
            Object.Destroy(parentPopBG);
            Object.Destroy(matPopBG);
            Object.Destroy(GUI);
        }
        else
        {
            InitView();

            //メモリリーク対応
            Resources.UnloadUnusedAssets();
            // Turns off the white screen indicator; Update makes the same call when the hide
            // animation ends.
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            //メモリリーク対応
        }
    }

    public bool initCreateFlag = true;


    /// <summary>
    /// Builds the whole popup under a new GUI root: the packed atlas and base material, the
    /// nine-slice window, a hidden placeholder, seven text labels and the end button, and then sets
    /// initPosY; setInit must already have scaled the popup size.
    /// </summary>
    public void InitView()
    {
        // アプリ共通情報取得　
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 initPos = new Vector3(0, 0, 0);

        // GUIオブジェクト作成
        GUI = new GameObject("GUI");
        // Parented to this component's transform, so the whole GUI tree moves with the Rise/Hide
        // translation in Update.
        GUI.transform.parent = base.transform;

        // [親子関係オブジェクト生成]
        parentPopBG = new GameObject("parentPopBG");
        // The nine-slice window pieces hang under this object, and its position is the point every
        // label is offset from.
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        string text = "";

        /*
         * 画像のパックと位置の指定を行う
         */
        // パックする画像をセットする
        textureImagePaths = new string[]{
            "Image/null"
            ,"Image/black_alpha"
            ,"Image/GUI/Button/button_193_0"    //終了ボタン
            ,"Image/GUI/Button/button_193_1"    //終了ボタン押した後
            };
        //画像データをロードします
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        // 空のテクスチャーを作成する 
        texMain = new Texture2D(0, 0);
        // Packs all four images into texMain with 1 pixel of padding and at most 4096 pixels per
        // side; the returned rects are normalised UVs in texBase order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        // Shader.Find returns null if the shader is not included in the build.
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        //画像データをアンロードします
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            // Only clears the array slots; the GUI uses the packed copy in texMain, so GC.Collect
            // and the later UnloadUnusedAssets can free the source images.
            texBase[i] = null;
        }
        //使っていない画像データがメモリ解放されます
        System.GC.Collect();

        AppTextureData textureData = AppFunc.Instance().getTextureData();

        // ポップBG用マテリアルのコピー
        matPopBG = CommonFunc.Instance().createMaterial(1f);

        // ポップBG描画
        CommonFunc.Instance().setNinePlanePopWindow(
            textureData.popPath["window_008"],
            textureData.popTexture["window_008"],
            popBGWidth,
            popBGHeight,
            15,
            1,
            popBGs, textureData.popRcUvs["window_008"],
            parentPopBG,
            appGameData.m_ScaleGUI,
            matPopBG,
            FilterMode.Bilinear,        //デフォルトから
            false,                      //デフォルトから
            onMouse2);

        //NGUIで言うところのAnchorをPopWindow中央に設定しました
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 7f));

        // nPoints is a new int array, so its only element is 0 and the lookup below selects the
        // rect of textureImagePaths[0].
        Rect[] rectPointUVs1 = new Rect[1];
        int[] nPoints = new int[1];

        /*
         * 空のオブジェクト作成
         */
        rectPointUVs1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nPoints);
        //非表示に
        nullpopBG = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0, 0, 7)
            , rectPointUVs1
            , textureImagePaths[nPoints[0]]
            , baseMaterial
            , appGameData.m_ScaleGUI
            , onMouse2
            , GUIDefine.GUIAnchor.MiddleCenter
            , false
            , -1
            );

        // Setting transform.parent keeps the world position, so the later parenting of each label
        // does not undo its positioning.
        nullpopBG.transform.parent = GUI.transform;
        // From here on baseMaterial is the placeholder renderer's shared material; the end button
        // is created with it, and setActive(false) destroys it.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // Stays inactive; nothing here shows it again.
        nullpopBG.SetActive(false);

        //	「引き継ぎコード確認」描画
        /*
         * それぞれの位置を調整するためにPositionをせっていする
         */
        initPos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);

        int fontSize = 60; // 適当

        /*
         * タイトルの表示&指定
         */
        initPos = new Vector3(0, 0, 0);
        text = "−引き継ぎコード確認−";
        // Created with a null material; its renderer's material is then read into baseTextMaterial
        // and passed to every later label, so all labels share one text material.
        title = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleCenter,
            TextAlignment.Center,
            fontSize,
            Color.black,
            onMouse,
            null);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        title.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        title.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        float translateWidth = popBGWidth * 0.5f;
        float translateHeight = popBGHeight * 0.92f;
        // Net offset from the window centre: x = 0.5w - 0.5w = 0 and y = 0.92h - 0.5h = 0.42h, so
        // the title sits centred near the top edge.
        title.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        title.layer = 15;
        // Layer 15 is set on this GameObject only; Unity does not pass it on to child objects.
        title.transform.parent = GUI.transform;
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        /*
         * ID部分の表示＆指定
         */
        fontSize = 48; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "引き継ぎID";
        idTitle = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleLeft,          //これで位置指定を放してくれる
            TextAlignment.Left,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        idTitle.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        idTitle.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.2f;
        translateHeight = popBGHeight * 0.8f;
        // The ID label ends at x = -0.3w, y = +0.3h from the centre; its value label below starts
        // further right at x = -0.1w, y = +0.25h.
        idTitle.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        idTitle.layer = 15;
        idTitle.transform.parent = GUI.transform;

        /*
         * ID数値部分の表示＆指定
         */
        fontSize = 50; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "0000000000000000";
        idText = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleLeft,
            TextAlignment.Left,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        idText.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        idText.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.4f;
        translateHeight = popBGHeight * 0.75f;
        idText.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        idText.layer = 15;
        idText.transform.parent = GUI.transform;

        /*
         * コード部分の表示＆指定
         */
        fontSize = 48; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "引き継ぎコード";
        codeTitle = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleLeft,
            TextAlignment.Left,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        codeTitle.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        codeTitle.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.2f;
        // The code pair repeats the ID layout 0.15h lower, at 0.65h and 0.6h.
        translateHeight = popBGHeight * 0.65f;
        codeTitle.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        codeTitle.layer = 15;
        codeTitle.transform.parent = GUI.transform;

        /*
         * コードの数値部分の表示&指定
         */
        fontSize = 50; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "0000000000000000";
        codeText = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleLeft,
            TextAlignment.Left,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        codeText.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        codeText.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.4f;
        translateHeight = popBGHeight * 0.6f;
        codeText.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        codeText.layer = 15;
        codeText.transform.parent = GUI.transform;

        /*
         * 登録日時の表示&指定
         */
        fontSize = 48; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "有効期限";
        dttmTitle = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleLeft,
            TextAlignment.Left,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        dttmTitle.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        dttmTitle.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.2f;
        // The expiry pair sits another 0.15h lower, at 0.5h and 0.45h.
        translateHeight = popBGHeight * 0.5f;
        dttmTitle.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        dttmTitle.layer = 15;
        dttmTitle.transform.parent = GUI.transform;


        /*
         * 登録日時の数値＆指定
         */
        fontSize = 50; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "2014/05/20 00:00";
        dttmText = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.MiddleLeft,
            TextAlignment.Left,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        dttmText.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        dttmText.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.4f;
        translateHeight = popBGHeight * 0.45f;
        dttmText.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        dttmText.layer = 15;
        dttmText.transform.parent = GUI.transform;

        /*
         * 説明文の表示&指定
         */
        fontSize = 40; // 適当
        initPos = new Vector3(0, 0, 0);
        text = "IDとコードを\n"
            + "コード入力画面で入力すると\n"
            + "データを引き継ぐ事ができます";
        explain = GUI3DTextBase.Instantiate(
            0,
            text,
            initPos,
            TextAnchor.UpperCenter,
            TextAlignment.Center,
            fontSize,
            Color.black,
            onMouse,
            baseTextMaterial);
        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの中央位置にする
        explain.transform.position = parentPopBG.transform.position;

        //そしてポップの左上に移動させる
        explain.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

        //指定位置まで移動させる
        translateWidth = popBGWidth * 0.5f;
        // With UpperCenter anchoring, the explanation's top is at 0.38h - 0.5h = -0.12h from the
        // centre, and its three lines hang below that point.
        translateHeight = popBGHeight * 0.38f;
        explain.transform.Translate(new Vector3(translateWidth, translateHeight, 0));

        //フォルダ構成の指定とアタッチしているレイヤーの変更
        explain.layer = 15;
        explain.transform.parent = GUI.transform;

        /*
         * ボタン部分の処理
         */
        /* 
         * まずボタンのマウスのアクションのイベントを処理します
         */
        //クリックします
        onMouse2.onDown = OnBtnDown;
        //クリックをやめます
        onMouse2.onUp = OnBtnUp;
        //クリックでマウスが指定範囲から出てもクリックをやめます
        onMouse2.onExit = OnBtnExit;
        //そしてボタンとしてクリックをやめた時にクリックをしました状態にします
        onMouse2.onUpAsButton = OnEnd;

        /*
         * ボタンのそれぞれの画像の座標を指定する
         */
        rectPointUVs1 = new Rect[2];
        // Indices 2 and 3 select the two end-button images, and textureImagePaths[nPoints[0]]
        // names the first of them.
        nPoints = new[] { 2, 3 };
        rectPointUVs1 = CommonFunc.Instance().getGUI3DRectArray(rectUVs, nPoints);

        /*
         * 終了ボタンの表示＆位置調整処理
         */
        endBtn = GUI3DTextureBase.Instantiate(
            0, // 他にポップが無いので0
            initPos,
            rectPointUVs1,
            textureImagePaths[nPoints[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            onMouse2,
            GUIDefine.GUIAnchor.MiddleCenter,
            false,
            -1
            );

        //NGUIのオブジェクトの親子関係が上手くいかないので一旦ポップの左上に移動させます
        endBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0f));

        // The button is not moved to parentPopBG first: it starts at initPos, which is zero here,
        // so these offsets (0 across, 0.15h - 0.5h = -0.35h) are measured from the origin.
        translateWidth = popBGWidth * 0.5f;
        translateHeight = popBGHeight * 0.15f;
        //指定の位置にあるように移動させます
        endBtn.transform.Translate(new Vector3(translateWidth, translateHeight, 0f));
        //GameObjectの親子関係を指定している
        endBtn.transform.parent = GUI.transform;
        //このGameObjectにアタッチされたレイヤーのセッティング
        endBtn.layer = 15;
        //マウスのアクションのイベントを初期化しておく
        onMouse2.onDown = null;
        // The handlers are set only while endBtn is being created and are cleared afterwards; the
        // window pieces and the placeholder were created earlier with this same delegate object
        // while it was still empty.
        onMouse2.onUp = null;
        onMouse2.onExit = null;
        onMouse2.onUpAsButton = null;
        // アニメーション変数初期化
        initPosY = -(popBGHeight + appGameData.m_screen_height) / 2f;
    }

    /// <summary>
    /// ID代入
    /// コード代入
    /// 登録日時代入
    /// いずれの変数も管理サーバー管理→UserManagementD02を参考のこと
    /// </summary>
    /// <param name="id">ID代入</param>
    /// <param name="code">コード代入</param>
    /// <param name="dttm">"20140520000000"の様な文字列でいい感じに取る用</param>
    public void setInfo(int id, string code, string dttm)
    {
        // Stores the raw values and writes them to the labels; InitView must have run, because
        // idText, codeText and dttmText are null before it.
        string text = string.Empty;
        this.id = id;
        this.code = code;
        this.dttm = dttm;

        //引き継ぎIDについて
        text = id.ToString();
        idText.GetComponent<GUI3DTextBase>().ChangeText(text);

        //引き継ぎコードについて
        text = code;
        codeText.GetComponent<GUI3DTextBase>().ChangeText(text);

        //引き継ぎID、引き継ぎコードの有効期限について(引数が = 20140520000000)
        text = string.Empty;
        // Indices 0 to 4 are read below, so splitDateTime must return at least five elements:
        // year, month, day, hour and minute.
        int[] splitDate = CommonFunc.Instance().splitDateTime(dttm, false);

        // "d4" and "d2" zero-pad the numbers, so hour 9 and minute 7 become "09:07".
        text = splitDate[0].ToString("d4") + "/";   //年
        text += splitDate[1].ToString("d2") + "/";  //月
        text += splitDate[2].ToString("d2") + " "; //日付
        text += splitDate[3].ToString("d2") + ":";  //時
        text += splitDate[4].ToString("d2");        //分
        dttmText.GetComponent<GUI3DTextBase>().ChangeText(text);
    }

    /// <summary>
    /// End-button handler: plays the back sound, shows the screen indicator until Update finishes
    /// the hide, restores image 0 on the button and starts Hide.
    /// </summary>
    public void OnEnd(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");

        //メモリリーク対応
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        //メモリリーク対応

        CommonFunc.Instance().debugLog("OnConfirm");
        gui.ChangeTexture(0);
        AppGameData appGameData = AppFunc.Instance().getGameData();
        Hide();
        // Only a short-menu parent gets its settings object re-enabled; a TitleBase parent gets
        // nothing here.
        if (parentShort != null)
            parentShort.shortMenuSetting.gameObject.SetActive(true);

    }

    /// <summary>
    /// Replaces the end button's handlers; endBtn exists only after InitView has run.
    /// </summary>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// Shows image 1 while the button is held; OnBtnUp and OnBtnExit both revert to image 0, so
    /// dragging off the button also restores it.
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
    /// The last values passed to setInfo, kept as given.
    /// </summary>
    public int id;
    public string code;
    public string dttm;
    /// <summary>
    /// Set by Init; null when the parent is a ShortMenuMain.
    /// </summary>
    public TitleBase parentTitle;

    // 上がってくる時の設定
    public void Rise()
    {
        //位置調整する
        SetInitPosition();
        //自身のゲームオブジェクトをアクティブにする
        gameObject.SetActive(true);
        //アニメーション用の設定
        this.dirAnime = 1;
        // Rise activates the GameObject directly instead of going through setActive, so InitView
        // must already have built the GUI; SetInitPosition offsets by initPosY from the current
        // position, which should be the origin.
        this.isAnime = true;
        moveY = consMoveY;
        //入力無効

        AppManager.GetAppManager().loadMaskActive(false);
    }

    // 降りていく時の設定
    public void Hide()
    {
        //降りるアニメーション用設定
        this.dirAnime = -1;
        this.isAnime = true;
        // moveY is still positive if the rise has not finished or a hide has already completed;
        // after a finished rise it already holds this speed. Example: a height of 2 gives -100 * 2
        // * 5 = -1000 per frame.
        if (moveY > 0)
        {
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
    }

    /// <summary>
    /// A relative Translate: it expects the object at the origin, where a new GameObject starts and
    /// where Update puts it back after each hide.
    /// </summary>
    public void SetInitPosition()
    {
        //位置調整
        gameObject.transform.Translate(0, initPosY, 0);
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs only while the object is active, so setActive(false) or deactivation stops the
        // animation.
        if (isAnime)
        {
            // アプリ共通情報取得
            AppGameData appGameData = AppFunc.Instance().getGameData();

            //フラグが立っていた場合は毎フレーム移動させます
            gameObject.transform.Translate(0, moveY, 0);

            switch (dirAnime)
            {
                //ほんの少しだけ表示場所を過ぎてしまうので過ぎたら戻す
                case 1:
                    if (moveY > 0)
                    {
                        // The last step can carry Y above 0, so the position is snapped back to
                        // the origin.
                        if (gameObject.transform.position.y > 0)
                        {
                            gameObject.transform.position = new Vector3(0, 0, 0);
                            // Preloads the fast downward speed, so a later Hide can start sliding
                            // without recomputing it.
                            moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5;
                            isAnime = false;

                        }
                    }
                    break;

                // Hiding continues until Y reaches initPosY, the starting position below the
                // screen.
                case -1:
                    // メモリリーク対応
                    if (gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        // Resets moveY to a positive value, so the next Hide call recomputes the
                        // fast downward speed.
                        moveY = consMoveY * appGameData.m_screenGUIRect.height;
                        isAnime = false;
                        // Destroys the GUI tree and materials; the next showing needs
                        // setActive(true) to rebuild them before Rise.
                        setActive(false);  //メモリリーク対応
                        gameObject.SetActive(false);
                        // Returns to the origin, so the next SetInitPosition offset starts from
                        // there.
                        gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    // メモリリーク対応
                    break;
            }
        }
    }
}
