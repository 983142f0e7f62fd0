/*
 * A pop-up that asks the player to confirm sending a cheer (エール) to one ranking entry user, slides
 * in from below and slides back out. Instantiate attaches the component under the ranking screen
 * and Init turns the window's screen fractions into sizes, leaving the object inactive.
 * setActive(true) builds every widget through InitView, and setActive(false) destroys them and
 * gives the short menu back. The caller fills the fields with setInfo and shows the pop-up with
 * Rise. OnYes sends the vote through parentBase.rankVote, OnNo calls Hide, and Update moves the
 * object each frame until it stops at the centre or tears itself down at the bottom.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// エール送る確認ダイアログ
/// </summary>
public class RankingVoteConfirm : MonoBehaviour
{
	
	//遷移元クラスのクラスを保存
	public RankingBase parentBase { get ; private set; }
	//ポップアップ背景横幅
	public float popBGWidth = 0.52535f;
	//ポップアップ背景縦幅
	public float popBGHeight = 0.87291f;
	//GUIの原点
	public GameObject GUI{ get ; private set; }
	//Nullobj
	public GameObject nullpopBG = null;
	//9Plainでつくったやつ
	public List<GameObject> popBGs = null;
	//押したときに一つの親を押した判定にしたいから
	public GameObject parentPopBG = null;
    //オブジェクト説明文
    public GameObject explain1 { get; private set; }
    // 説明文
    public GameObject explain2 { get; private set; }
    // 説明文
    public GameObject explain3 { get; private set; }
    public GameObject explain4 { get; private set; }
    //はいボタン
    public GameObject yesBtn { get; private set; }
    //いいえボタン
    public GameObject noBtn { get; private set; }
    //OKボタン
    public GameObject endBtn { get; private set; }
    //個数表示用のやつ GameObject
    public GameObject explain { get; private set; }
    //リストの欄のベース
    public GameObject listBase { get; private set; }
    //リストの欄のベース
    public GameObject listAvatar { get; private set; }
    //リストの欄のベースの裏
    public GameObject listAvaBG { get; private set; }
    //リストの欄のベースの裏
    public GameObject listAvaFT { get; private set; }
    //リストの欄のセンス値（名前）
    public GameObject listName { get; private set; }
    //リストの欄のセンス値（名前）のベースの背景
    public GameObject listNameBG { get; private set; }
    //リストの欄のセンス値
    public GameObject listSense { get; private set; }
    //リストの欄のセンス値のベースの背景
    public GameObject listSenseBG { get; private set; }
    //リストの欄のセンス値部分の文字
    public GameObject listSenseTitle { get; private set; }
    //リストの欄のアバターフレーム
    public GameObject listAvaFrame { get; private set; }
	//アクティブのゲッター
    public bool isAnime { get ; private set; }
    /// <summary>
    /// Direction read by Update: 1 while rising, -1 while lowering.
    /// </summary>
    public int dirAnime { get ; private set; }
    /// <summary>
    /// Amount added to the object's y each frame while isAnime is true. It is positive only while
    /// rising.
    /// </summary>
    public float moveY { get ; private set; }
    public float consMoveY = 100.0f;
    /// <summary>
    /// Y offset of the hidden, off-screen start position. It is set at the end of InitView and used
    /// by SetInitPosition and by the lowering stop test in Update.
    /// </summary>
    public float initPosY { get ; private set; }
	//出来上がった材料を
	public Material matPopBG = null;
    /// <summary>
    /// Each index here is also the index into texBase and rectUVs, so the numbers in each
    /// addTextureArray below select entries from this list.
    /// </summary>
    public string[] textureImagePaths;
    /// <summary>
    /// Textures loaded from textureImagePaths in the same order. They are only held until packing,
    /// then nulled.
    /// </summary>
    public Texture2D[] texBase;
    /// <summary>
    /// Atlas that packs every entry of texBase. It becomes the main texture of baseMaterial.
    /// </summary>
    public Texture2D texMain;
    /// <summary>
    /// One atlas rect for each packed texture, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;
    /// <summary>
    /// After InitView this holds the shared material taken from nullpopBG's renderer, which every
    /// later texture widget uses.
    /// </summary>
    public Material baseMaterial = null;
    public Material baseTextMaterial = null;
    //初回生成用フラグ
    public bool initCreateFlag = true;
    /// <summary>
    /// Entry stored by setInfo. OnYes reads its userId, so setInfo has to run before the yes button
    /// can be used.
    /// </summary>
    public RankingVoteEntryUserInfo rankVoteEntryUserInfo = null;
    //遮蔽用Object
    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>
    /// Creates a new GameObject under the ranking screen, adds this component, runs Init and
    /// returns the component. The result is inactive until setActive(true) is called.
    /// </summary>
    public static RankingVoteConfirm Instantiate(RankingBase parent)
	{
		GameObject obj = new GameObject("RankingVoteConfirm");
		obj.transform.parent = parent.transform;
		obj.AddComponent<RankingVoteConfirm>();
        obj.GetComponent<RankingVoteConfirm>().Init(parent);
		return obj.GetComponent<RankingVoteConfirm>();
	}
	
	/// <summary>
	/// popBGWidth and popBGHeight start as fractions of the screen and are multiplied in place, so
	/// Init must run only once. For example, 0.52535 on a 1000-wide screen gives 525.35, and a
	/// second call would multiply that again.
	/// </summary>
	public void Init (RankingBase parent)
	{
		parentBase = parent;
        consMoveY = 100.0f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        AppGameData gameData = AppFunc.Instance().getGameData();
        // Keeps the object inactive, so Update does nothing until the view is built and shown.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Frees the atlas and materials, then runs the teardown branch of setActive, which also
    /// destroys the widget tree and re-enables the short menu.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }
    //アクティブを見るよ
    public void setActive(bool isActive)
    {

        this.gameObject.SetActive(isActive);
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            // Most widgets are children of GUI and go with it. The window root, its material and
            // the curtain are destroyed by name as well.
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);

            // Gives back the short menu that the show branch disabled.
            parentBase.shortMenu.shortMenuActive(true, false);
        }
        else
        {
            // InitView drops its references to the source textures, so the unload that follows can
            // free them.
            InitView();

            //アセット開放
            Resources.UnloadUnusedAssets();
            // Clears the loading indicator once the view has been built.
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
    }

    /// <summary>
    /// Builds the whole dialog. It loads and packs textures into one atlas, builds the nine-plane
    /// window, then the entry row, the message and the two buttons. Most widgets are placed by
    /// moving them to the window's lower-left corner (minus half its width and height) and then by
    /// a fraction of the window size. Small negative z steps bring later parts in front of earlier
    /// ones.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        // These two holders are passed to every widget built below. The button callbacks are
        // attached to textureBtn only in the buttons region.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textBtn = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 pos = new Vector3(0, 0, 0);

        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        //テクスチャのパス
        textureImagePaths = new string[]
        {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_022_0",
            "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0",
            "Image/GUI/Button/button_023_1",
            "Image/GUI/Parts/parts_024",
            "Image/GUI/Parts/parts_095",
            "Image/avatar/ava_white",
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
            "Image/GUI/Parts/parts_155",
        };

        //読み込んでパック
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        //UberShaderからマテリアル作って各種設定
        texMain = new Texture2D(0, 0);
       　//パッキングした結果を受け取る
        rectUVs = texMain.PackTextures(texBase, padding: 1, maximumAtlasSize: 4096, makeNoLongerReadable: false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        //Materialの色
        baseMaterial.color = new Color(1f, 1f, 1f, 1f);

        //不要なら、消しといて
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            // Drops the references to the source textures once they are in the atlas, so the
            // garbage collection and the later UnloadUnusedAssets can release them.
            texBase[i] = null;
        }
        System.GC.Collect();

        AppTextureData textureData = AppFunc.Instance().getTextureData();
        #region createPopBG

        matPopBG = CommonFunc.Instance().createMaterial(1f);
        //9Plainで窓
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
            gameData.m_ScaleGUI,
            matPopBG,
            FilterMode.Bilinear,
            false,
            textureBtn
            );

        // Places the window root at the (0.5, 0.5) position returned by setGUI3DPosition. Every
        // widget below is laid out from this position.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.50f, 0.5f, 0));

        // A new int[1] holds 0, so this hidden widget uses atlas entry 0.
        Rect[] rectArray = new Rect[1];
        int[] addTextureArray = new int[1];
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        nullpopBG = GUI3DTextureBase.Instantiate(
                    layer: 0, 
                    position: new Vector3(0,0,0),
                    uv: rectArray,
                    imagePath: textureImagePaths[addTextureArray[0]],
                    m: baseMaterial,
                    ScaleGUI: gameData.m_ScaleGUI, 
                    onMouse : textureBtn);

        nullpopBG.transform.parent = GUI.transform;
        // From here on, every widget shares the material of this widget's renderer instead of the
        // one created above.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        //背景
        rectArray = new Rect[1];
        addTextureArray = new int[1] { 1 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(
                    layer: 0, 
                    position: new Vector3(0, 0, 0),
                    uv: rectArray,
                    imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                    ScaleGUI: gameData.m_ScaleGUI,
                    onMouse: textureBtn);

        // Set at a larger z than the window, the opposite way from the -0.0001 steps used for
        // content drawn over the window, so it sits behind the window.
        CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        // Hidden until Rise shows it.
        CurtainDefault3D.SetActive(false);


        #endregion

        #region Base
        //ここからリスト
        //base
        rectArray = new Rect[1];
        // Index 8 selects the white avatar base image for the row background.
        addTextureArray = new int[] { 8};
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        listBase = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        listBase.transform.position = parentPopBG.transform.position;
        // Moves the row to the window's lower-left corner before the fractional offset below.
        listBase.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, 0);
        // Both factors divide by the y scale, so the row keeps its aspect ratio and its height
        // becomes half the window height. For example, with a window 698 high and a y scale of
        // 100, the factor is 3.49 and the row becomes 349 high.
        float scaleX = (popBGHeight * 0.5f) / listBase.transform.localScale.y;
        float scaleY = (popBGHeight * 0.5f) / listBase.transform.localScale.y;
        listBase.transform.localScale = new Vector3(listBase.transform.localScale.x * scaleX, listBase.transform.localScale.y * scaleY, listBase.transform.localScale.z);
        float X = popBGWidth * 0.5f;
        float Y = popBGHeight * 0.65f;
        // Centres the row at half the window width and 65% of its height, slightly in front of the
        // window.
        listBase.transform.Translate(X, Y, -0.0001f);
        // Layer 2 is Unity's built-in Ignore Raycast layer. The row parts below use it too.
        listBase.layer = 2;
        listBase.transform.parent = GUI.transform;


        //Avatar
        rectArray = new Rect[1];
        // Entry 0 is only a placeholder. setInfo loads the user's downloaded avatar into this
        // widget.
        addTextureArray = new int[] { 0 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        listAvatar = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        listAvatar.transform.localScale = listBase.transform.localScale;
        listAvatar.transform.position = listBase.transform.position;
        // Takes the row's scale and position, one small step in front of the row.
        listAvatar.transform.Translate(0, 0, -0.0001f);
        listAvatar.layer = 2;
        listAvatar.transform.parent = GUI.transform;

        //Avatar作成　今回は一般アバターをとって-
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
        // Clears the sprite's Animation. setInfo puts the user's Back-category items on this copy.
        obj.GetComponent<SsSprite>().Animation = null;
        obj.transform.localScale = new Vector3(AppFunc.Instance().getGameData().m_ScaleGUI * 0.3f, AppFunc.Instance().getGameData().m_ScaleGUI * 0.3f, 1);

        obj.transform.position = listAvatar.transform.position;
        // Set slightly behind the avatar picture, so back items show behind it.
        obj.transform.Translate(0f, 0f, 0.00005f);


        //リストの写真の背景
        obj.layer = 2;
        obj.transform.parent = GUI.transform;
        listAvaBG = obj;

        //リストの写真（手前用
        //Avatar作成　今回は一般アバターをとって-
        obj = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
        obj.GetComponent<SsSprite>().Animation = null;
        obj.transform.localScale = new Vector3(AppFunc.Instance().getGameData().m_ScaleGUI * 0.3f, AppFunc.Instance().getGameData().m_ScaleGUI * 0.3f, 1);

        obj.transform.position = listAvatar.transform.position;
        // This second copy takes the Front-category items and sits slightly in front of the avatar
        // picture.
        obj.transform.Translate(0f, 0f, -0.00005f);

        //リストの写真（手前用
        obj.layer = 2;
        obj.transform.parent = GUI.transform;
        listAvaFT = obj;

        //リストの写真のフレーム
        //Avatar
        rectArray = new Rect[1];
        addTextureArray = new int[] { 11 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        listAvaFrame = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        // Uses the front layer's depth, then moves a little further forward at the translate
        // below, so the frame covers the front items.
        listAvaFrame.transform.position = new Vector3(listAvatar.transform.position.x,listAvatar.transform.position.y,listAvaFT.transform.position.z);
        listAvaFrame.transform.localScale = listAvatar.transform.localScale;
        // Makes the frame 13% wider and 11% taller than the avatar so that it surrounds the
        // picture.
        float frameRateX = 1.13f;
        float frameRateY = 1.11f;
        listAvaFrame.transform.localScale = new Vector3(listAvaFrame.transform.localScale.x * frameRateX, listAvaFrame.transform.localScale.y * frameRateY, listAvaFrame.transform.localScale.z);
        listAvaFrame.transform.Translate(0f, 0f, -0.00001f);
        listAvaFrame.layer = 2;
        listAvaFrame.transform.parent = GUI.transform;

        //リストのセンス値背景
        rectArray = new Rect[1];
        addTextureArray = new int[] { 6 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        listNameBG = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        listNameBG.transform.position = new Vector3(listBase.transform.position.x, listBase.transform.position.y, listAvaFT.transform.position.z);
        // Scales the name plate evenly so that its width is 90% of the row width.
        float rate = (listBase.transform.localScale.x * 0.9f) / listNameBG.transform.localScale.x;
        listNameBG.transform.localScale = new Vector3(listNameBG.transform.localScale.x * rate, listNameBG.transform.localScale.y * rate, listNameBG.transform.localScale.z);
        // Raises the plate by half the row height, centring it on the row's top edge.
        listNameBG.transform.Translate(0, listBase.transform.localScale.y / 2f, -0.0001f);
        listNameBG.layer = 2;
        listNameBG.transform.parent = GUI.transform;

        var anchor = TextAnchor.MiddleCenter;
        var alignment = TextAlignment.Center;
        var fontPixel = 50;
        var fontColor = Color.black;
        // Placeholder text that setInfo replaces with the user's name.
        var text2 = "名前";
        
        listName = GUI3DTextBase.Instantiate(0, text: text2, pos: pos, anchor: anchor, alignment: alignment, size: fontPixel, color: fontColor, onMouse: textBtn, mate : baseTextMaterial);
        listName.transform.position = listNameBG.transform.position;
        listName.transform.Translate(0, 0, -0.0001f);
        listName.layer = 2;
        listName.transform.parent = GUI.transform;

        //センス値背景

        rectArray = new Rect[1];
        addTextureArray = new int[] { 7 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        listSenseBG = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        listSenseBG.transform.position = new Vector3(listBase.transform.position.x, listBase.transform.position.y, listAvaFT.transform.position.z);
        // Moves the sense box so that its lower-right corner meets the row's lower-right corner:
        // half the difference in widths to the right and half the difference in heights down.
        X = (listBase.transform.localScale.x / 2f) - (listSenseBG.transform.localScale.x / 2f);
        Y = -(listBase.transform.localScale.y / 2f) + (listSenseBG.transform.localScale.y / 2f);
        listSenseBG.transform.Translate(X, Y, -0.0001f);
        listSenseBG.layer = 2;
        listSenseBG.transform.parent = GUI.transform;
        // The sense box, its title and its value are all hidden. setInfo still writes the value
        // text.
        listSenseBG.SetActive(false);

        anchor = TextAnchor.MiddleLeft;
        alignment = TextAlignment.Left;
        fontPixel = 38;
        fontColor = Color.black;
        text2 = "センス値";
        
        listSenseTitle = GUI3DTextBase.Instantiate(0, text: text2, pos: pos, anchor: anchor, alignment: alignment, size: fontPixel, color: fontColor, onMouse: textBtn, mate : baseTextMaterial);
        listSenseTitle.transform.position = listSenseBG.transform.position;
        // Moves the title to the box's lower-left corner, then 6.1% across and half the box's
        // height up. Its left anchor makes the text start there, centred vertically.
        listSenseTitle.transform.Translate(-listSenseBG.transform.localScale.x / 2f, -listSenseBG.transform.localScale.y / 2f, -0.0001f);
        X = listSenseBG.transform.localScale.x * 0.061f;
        Y = listSenseBG.transform.localScale.y * 0.5f;
        listSenseTitle.transform.Translate(X, Y, 0);
        listSenseTitle.layer = 2;
        listSenseTitle.transform.parent = GUI.transform;
        listSenseTitle.SetActive(false);

        anchor = TextAnchor.MiddleRight;
        alignment = TextAlignment.Right;
        fontPixel = 46;
        fontColor = Color.black;
        text2 = "99999";
        
        listSense = GUI3DTextBase.Instantiate(0, text: text2, pos: pos, anchor: anchor, alignment: alignment, size: fontPixel, color: fontColor, onMouse: textBtn, mate : baseTextMaterial);
        listSense.transform.position = listSenseBG.transform.position;
        listSense.transform.Translate(-listSenseBG.transform.localScale.x / 2f, -listSenseBG.transform.localScale.y / 2f, -0.0001f);
        // At 90.9% across, the right-anchored value ends near the box's right edge.
        X = listSenseBG.transform.localScale.x * 0.909f;
        Y = listSenseBG.transform.localScale.y * 0.5f;
        listSense.transform.Translate(X, Y, 0);
        listSense.layer = 2;
        listSense.transform.parent = GUI.transform;
        listSense.SetActive(false);

        //説明文

        anchor = TextAnchor.UpperCenter;
        alignment = TextAlignment.Center;
        fontPixel = 48;
        fontColor = Color.black;
        // Placeholder that setInfo replaces with the remaining count and the level requirement.
        text2 = "この人にエールを送ります\nよろしいですか？\n（残りエール数 10回）";
        
        explain = GUI3DTextBase.Instantiate(0, text: text2, pos: pos, anchor: anchor, alignment: alignment, size: fontPixel, color: fontColor, onMouse: textBtn, mate : baseTextMaterial);
        explain.transform.position = parentPopBG.transform.position;
        explain.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        X = popBGWidth * 0.5f;
        Y = popBGHeight * 0.36f;
        explain.transform.Translate(new Vector3(X, Y, 0));
        explain.transform.parent = GUI.transform;

        #endregion

        #region buttons

        //ボタンを色変更--------------------------------------
        //コールバック等した
        textureBtn.onDown = OnBtnDown;
        textureBtn.onUp = OnBtnUp;
        textureBtn.onExit = OnBtnExit;
        //ここまで，デフォルトで必要

        //yesBtn
        textureBtn.onUpAsButton = OnYes;
        rectArray = new Rect[2];
        // Entries 2 and 3 give the yes button's normal and pressed frames.
        addTextureArray = new int[2] { 2, 3 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        yesBtn = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        
        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        // Yes sits at 75% of the window width and 12% of its height from the lower-left corner. No
        // mirrors it at 25%.
        X = popBGWidth * 0.75f;
        Y = popBGHeight * 0.12f;
        yesBtn.transform.Translate(new Vector3(X, Y, 0));
        yesBtn.transform.parent = GUI.transform;

        //noBtn
        textureBtn.onUpAsButton = OnNo;
        rectArray = new Rect[2];
        // Entries 4 and 5 give the no button's normal and pressed frames.
        addTextureArray = new int[2] { 4, 5 };
        rectArray = CommonFunc.Instance().getGUI3DRectArray(rectUVs, addTextureArray);
        noBtn = GUI3DTextureBase.Instantiate(
                   layer: 0,
                   position: pos,
                   uv: rectArray,
                   imagePath: textureImagePaths[addTextureArray[0]],
                   m: baseMaterial,
                   ScaleGUI: gameData.m_ScaleGUI,
                   onMouse: textureBtn,
                   gUIAnchor: GUIDefine.GUIAnchor.MiddleCenter);
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
        X = popBGWidth * 0.25f;
        Y = popBGHeight * 0.12f;
        noBtn.transform.Translate(new Vector3(X, Y, 0));
        noBtn.transform.parent = GUI.transform;

        #endregion

        #region animations

        //下から出したい
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2f;

        #endregion
    }

    //表示するユーザー情報を設定
    public void setInfo(RankingVoteEntryUserInfo user, int ticketNum)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        string str = string.Empty;
        
        rankVoteEntryUserInfo = user;

        //背景の色を変える
        var temp = listBase.renderer.material.color;
        // Tints the row background with the colour returned for the user's sex.
        listBase.renderer.material.color = CommonFunc.Instance().getSexBGColor(user.sex);

        //アバター画像の設定
        listAvatar.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture(user.userId, user.wearAvatar.hash, TextureSizeKind.M);
        //アバターオブジェクトの設定
        CommonFunc.Instance().setAvatarObject(listAvaBG, user.wearAvatar.itemIds, AvatarCategoryEnum.Back);
        // Puts the same item ids on the two avatar layers, back and front categories, around the
        // avatar picture.
        CommonFunc.Instance().setAvatarObject(listAvaFT, user.wearAvatar.itemIds, AvatarCategoryEnum.Front);

        //名前を設定
        str = user.name;
        listName.GetComponent<GUI3DTextBase>().ChangeText(str);
        
        //センス値を設定
        str = user.atr.ToString();
        listSense.GetComponent<GUI3DTextBase>().ChangeText(str);

        //残りの回数を設定
        str = "この人にエールを送ります。\nあと" + ticketNum.ToString() + "回エールを送れます。\n（農園レベル" + AppDefine.PLAYER_BEGINNER_LEVEL + "以上の方のみ）";

        //チケットの数だけテキストの変更
        explain.GetComponent<GUI3DTextBase>().ChangeText(str);
    }
    /// <summary>
    /// Below PLAYER_BEGINNER_LEVEL it plays an error sound and raises a red mini message. Otherwise
    /// it stores the target user id on the vote object and asks it to send the vote. This method
    /// does not close the pop-up.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // Resets the button to its normal frame, since the release may come after OnBtnDown.
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog("OnYes");
        if(userData.m_user.level < AppDefine.PLAYER_BEGINNER_LEVEL)
        {
            //レベル足りてないよ
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            string str = "農園レベルが足りません。エールは農園レベル" + AppDefine.PLAYER_BEGINNER_LEVEL + "からできます";
            AppManager.GetAppManager().miniMesWnd.ChangeExplain(str);
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            // Passes 10.0 to Rise on the shared mini message window.
            AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
        }
        else
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            parentBase.rankVote.voteUserId = rankVoteEntryUserInfo.userId;
            parentBase.rankVote.getServerVoteUser();
        }
    }

    /// <summary>
    /// Turns on the loading indicator, which Update turns off again once the pop-up has finished
    /// lowering.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        //インジケーター用のやつ
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        gui.ChangeTexture(0);

        Hide();
    }

    //これが定番のやつ
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Frame 1 is the pressed image that InitView packed second for each button.
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    //離したときの処理
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    //上がってくる
    public void Rise()
    {
        //ちょっと変更
        CurtainDefault3D.SetActive(true);
        // Moves the object down by initPosY, so it must start at the origin.
        SetInitPosition();
        this.gameObject.SetActive(true);
        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //下がっていくよの↓
    public void Hide()
    {
        // A positive speed means the pop-up is still rising, so the speed is switched to downward.
        // After a finished rise, Update has already stored this downward speed.
        if (moveY > 0)
        {
            // consMoveY times the GUI height times 5. With consMoveY at 100 and a GUI height of h,
            // that is -500h each frame.
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        dirAnime = -1;
        isAnime = true;
    }

    //初期値に戻す
    public void SetInitPosition()
    {
        // Translate moves relative to the current position. Update puts the object back at the
        // origin at both ends so that this lands on initPosY.
        this.gameObject.transform.Translate(0, initPosY, 0);
    }

    /// <summary>
    /// Moves by moveY once per frame, not scaled by elapsed time, so the speed of the slide follows
    /// the frame rate.
    /// </summary>
    void Update()
    {
        if (isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            this.gameObject.transform.Translate(0, moveY, 0);

            switch (dirAnime)
            {
                case 1://上がる
                    if (moveY > 0)
                    {
                        // Once past zero it snaps to the centre, preloads the downward speed for
                        // Hide and stops.
                        if (this.gameObject.transform.position.y > 0.0f)
                        {
                            this.gameObject.transform.position = new Vector3(0, 0, 0);
                            moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;

                            isAnime = false;
                        }
                    }
                    break;
                case -1://下がる
                    // At or below the start position it stops, clears the indicator and runs the
                    // teardown branch of setActive. It also hides the curtain, which still exists
                    // this frame because Destroy takes effect only at the end of the frame.
                    if (this.gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = consMoveY * gameData.m_screenGUIRect.height;
                        isAnime = false;
                        setActive(false);
                        CurtainDefault3D.SetActive(false);

                        this.gameObject.SetActive(false);
                        // Resets to the origin so that the next Rise's relative Translate starts
                        // from zero.
                        this.gameObject.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
            }
        }
    }
}
