/*
 * Builds and runs a slide-in popup, owned by a RankingBase, for searching rankings by user name or
 * numeric ID. Instantiate creates the object, and Init sizes it and leaves it inactive.
 * setActive(true) must run before Rise, because it calls InitView, which packs the textures into
 * one atlas and creates every widget that Rise and Update use. Tapping an input field opens the
 * touch keyboard, Update copies the typed text into tempName or tempId, and the yes button hands
 * both to parentBase.rankVote for a server search. Hide slides the popup down, and once it passes
 * initPosY, Update tears everything down through setActive(false).
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankingVoteSearchUser : MonoBehaviour {

    /// <summary>
    /// Placeholder shown in the name field whenever tempName is empty; Update puts it back after
    /// empty input.
    /// </summary>
    public const string editNameStr = "ここをタップして名前入力";

    /// <summary>
    /// Placeholder for the ID field; Update also restores it when the typed ID does not parse as an
    /// int.
    /// </summary>
    public const string editIdStr = "ここをタップしてID入力";
    
    /// <summary>
    /// Hidden widget built from texture 0; InitView reads baseMaterial back from its renderer.
    /// </summary>
    public GameObject nullpopBG;
	/// <summary>
	/// Background pieces that setNinePlanePopWindow fills in during InitView.
	/// </summary>
	public List<GameObject> popBGs; 
	public GameObject parentPopBG;
	public Material matPopBG;
    
    /// <summary>
    /// Owner passed to Init; its shortMenu is toggled on show and hide, and its rankVote receives
    /// the search values.
    /// </summary>
    public RankingBase parentBase { get; private set; }
    /// <summary>
    /// Root of every widget InitView creates, so destroying it in setActive(false) removes them
    /// together.
    /// </summary>
    public GameObject GUI { get; private set; }
    public GameObject title { get; private set; }
    public GameObject nameTitle { get; private set; }
    public GameObject idTitle { get; private set; }
	
    
    // 表示区画
    public GameObject nameBG { get; private set; }
    public GameObject idBG { get; private set; }
    public GameObject nameObj { get; private set; }
    public GameObject idObj { get; private set; }
    
    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
	
    public GameObject explainObj { get; private set; }
    /// <summary>
    /// Field the open keyboard edits, cast from the tapped widget's id: 0 is Name and any other
    /// value is handled as Id.
    /// </summary>
    public BtnEnum btnEnum;
    //デフォルト横幅
    public float popBGWidth = 0.47535f;
    //デフォルト高さ
    public float popBGHeight = 0.87291f;

    /// <summary>
    /// Set false once InitView has built the view.
    /// </summary>
    public bool initCreateFlag = true;
    
    /// <summary>
    /// True while Update is sliding the popup; dirAnime gives the direction, 1 for rising and -1
    /// for falling.
    /// </summary>
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    /// <summary>
    /// Per-frame vertical step Update applies; positive while rising, negative while falling.
    /// </summary>
    public float moveY { get; private set; }
    /// <summary>
    /// Base step; Init sets it to 100 and Rise copies it into moveY.
    /// </summary>
    public float consMoveY;
	
    /// <summary>
    /// Start height for the rise and the end threshold for the fall, computed in InitView.
    /// </summary>
    public float initPosY { get; private set; }
    
    /// <summary>
    /// An index into this array also indexes texBase and rectUVs, because PackTextures returns
    /// rects in input order.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// UV rects of each source image inside texMain, in the same order as textureImagePaths.
    /// </summary>
    public Rect[] rectUVs;
    
    /// <summary>
    /// Full-screen dim behind the popup; Rise shows it and the end of the fall hides it.
    /// </summary>
    public GameObject CurtainDefault3D { get; private set; }
    /// <summary>
    /// Dim shown while the touch keyboard is open; it is parented to GUI, so destroying GUI removes
    /// it.
    /// </summary>
    public GameObject CurtainKeyboard3D { get; private set; }
    
    public Material baseMaterial;
    public Material baseTextMaterial;
    /// <summary>
    /// Name entered so far, where empty means none; InitView resets it and tempId to empty each
    /// time the view is built.
    /// </summary>
    public string tempName;
    public string tempId;
    
    /// <summary>
    /// Values match the ids the input fields are created with: nameBG gets 0 and idBG gets 1.
    /// </summary>
    public enum BtnEnum {
        Name,
        Id
    }
    
    //キーボード
    private TouchScreenKeyboard keyBoard;
	/// <summary>
	/// True from the moment the keyboard opens until Update sees it done or hidden; OnEdit opens no
	/// second keyboard while it is set.
	/// </summary>
	private bool iskBoard;
    
    /// <summary>
    /// Creates a child GameObject under parent, attaches this component and runs Init before
    /// returning it; no widgets exist until setActive(true).
    /// </summary>
    public static RankingVoteSearchUser Instantiate(RankingBase parent) {
        //Gameobjectのインスタンス化
        GameObject gameObj = new GameObject("RankingVoteSearchUser");
        gameObj.transform.parent = parent.transform;
        //スクリプトの追加
        gameObj.AddComponent<RankingVoteSearchUser>();
        //スクリプトの獲得
        gameObj.GetComponent<RankingVoteSearchUser>().Init(parent);
        return gameObj.GetComponent<RankingVoteSearchUser>();
    }

    /// <summary>
    /// Stores the owner and base step, scales the popup size to screen units and leaves the object
    /// inactive, so Update does not run until the popup is shown.
    /// </summary>
    public void Init(RankingBase parent){
        parentBase = parent;
        consMoveY = 100;
        // Multiplies the width and height fractions in place, so a second call would scale them
        // again; e.g. a 1000 by 2000 screen gives 475.35 by 1745.82.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs = new List<GameObject>();
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		
        //表示をオフにしておく
        this.gameObject.SetActive(false);

    }
    //--------------------
    public void OnDestroy() {
        //先ずMaterialを全て壊す
        Destroy(this.texMain);
        // After the atlas and materials, setActive(false) destroys the remaining widgets and
        // re-enables the parent's short menu.
        Destroy(this.baseMaterial);
        Destroy(this.baseTextMaterial);
        setActive(false);
    }
    
    //--------------------
    // アクティブのセッッター
    //--------------------
    public void setActive(bool isActive) {
        // Hiding destroys everything InitView made and showing rebuilds it, so each show starts
        // with empty values and placeholders.
        this.gameObject.SetActive(isActive);
        //非アクティブのとき
        if(!isActive) {
            //各テクスチャ/マテリアルを不要にするために消滅
            Destroy(this.texMain);
            Destroy(this.baseMaterial);
            Destroy(this.baseTextMaterial);
            //親を削除。//----------------------------------------
            Destroy( this.parentPopBG );
            Destroy( this.matPopBG );
            Destroy(this.GUI);
            //黒幕は親のオブジェクトではないので別途行う
            Destroy(this.CurtainDefault3D);
            // Gives the short menu back to the parent once the popup is gone.
            parentBase.shortMenu.shortMenuActive(true);
        }
        else {
            //画面初期化メソッドを実行
            InitView();
            
            //メモリ解放
            Resources.UnloadUnusedAssets();
            // Turns off the loading indicator and the parent's short menu while the popup is up.
            CommonFunc.Instance().loadScreenIndicator(false);
            parentBase.shortMenu.shortMenuActive(false);
        }
    }
    
    //--------------------
    //画面初期化システム
    //--------------------
    public void InitView() {
        // Each element is placed by moving it to the popup centre, back by half the popup size to
        // its lower-left corner, then forward by fractions of width and height, slightly toward
        // negative z.
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse3DText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 setPos = new Vector3(0, 0, 0);
        // Values start empty to match the placeholders that nameObj and idObj show.
        tempName = string.Empty;
        tempId = string.Empty;
        //ここでコントロール
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;
		//---------
		parentPopBG = new GameObject("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;
        
        initCreateFlag = false;
      
		// テクスチャパス一覧
        textureImagePaths = new string[] {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_230_0",//選択したいしょう
            "Image/GUI/Button/button_230_1",
            "Image/GUI/Button/button_023_0",//キャンセル
            "Image/GUI/Button/button_023_1",
            "Image/GUI/Button/button_197_0",//検索
            "Image/GUI/Button/button_197_1",
            "Image/GUI/Parts/parts_024"
        };
        
        //ベーステクスチャを設定
        this.texBase = new Texture2D[ this.textureImagePaths.Length ];
        // Loads each source image in path order; PackTextures below merges them into texMain with
        // 1 pixel of padding and at most 4096 pixels per side.
        for( int i=0; i<this.textureImagePaths.Length; i++)
        {
            //テクスチャの指定
            this.texBase[i] = (Texture2D)Resources.Load( this.textureImagePaths[i]);
        }
		
        // 貼り付け用の白紙テクスチャ
        texMain = new Texture2D(0, 0);
        
        // Textureを p_spacing のマージンを取りつつ結合し、貼り合わされたテクスチャへのUVマップを返す
        // 各テクスチャの2^nサイズでの余白率も、矩形リストの形で取得可能
        this.rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        
        // マテリアル作成
        this.baseMaterial = new Material( Shader.Find( "Custom/DiffuseZ" ) );
        
        // そのメインテクスチャに、全テクスチャを内包したpackTexを指定
        this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new Color( 1f, 1f, 1f, 1f );
        
        // メモリ解放
        // 展開版画像を解放
        for( int i=0; i<this.textureImagePaths.Length; i++)
        {
            // The images now live in the atlas, so the references to the loaded copies are dropped
            // before the forced collection.
            this.texBase[i]= null;
        }
        System.GC.Collect();
        
		//--------------------
        // 表示バー			
        //--------------------
		AppTextureData textureData = AppFunc.Instance().getTextureData();
		
        // Separate material for the popup window; setActive(false) destroys it.
        matPopBG = CommonFunc.Instance().createMaterial(1);
		
		//window_008は赤を推奨する
        CommonFunc.Instance().setNinePlanePopWindow( textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 0, 1f,
							  this.popBGs, textureData.popRcUvs["window_008"], this.parentPopBG, gameData.m_ScaleGUI, this.matPopBG, FilterMode.Bilinear, 
							  false, onMouse3DTexture);
		
        // Anchor for every later offset: the popup position comes from setGUI3DPosition given
        // (0.5, 0.5, 0).
        this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition( new Vector3(0.5f,0.5f,0f) );
        Rect[] rects = new Rect[1];
        int[] textureNo = new int[1];
        
        // textureNo is still {0} here, so this picks the rect for Image/null.
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        this.nullpopBG = GUI3DTextureBase.Instantiate( 0, new Vector3(0, 0, 0),
                                                    rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                                    onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter) as GameObject;
        nullpopBG.transform.parent = GUI.transform;
        //nullpopBGからマテリアルを取得
        this.baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);
        rects = new Rect[1];
        // Index 1, the black_alpha image, serves both full-screen curtains.
        textureNo = new int[]{ 1 };
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        CurtainDefault3D = GUI3DTextureBase.Instantiate( 0, new Vector3(0, 0, 0),
                                                rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                                onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter) as GameObject;
        // Offsets the curtain to the popup's depth plus 0.00001.
        CurtainDefault3D.transform.Translate( 0f, 0f, this.parentPopBG.transform.position.z + 0.00001f );
        // Stretches the curtain to the scale getScreenCurtain returns.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);

        //　ユーザー検索
        //------------------
        // 各表示
        //------------------
        int fontSizeTemp = 60;
        setPos = new Vector3(0, 0, 0);
        //アウトゲームテキスト
        string inStr = @"−ユーザ検索−";
        title = GUI3DTextBase.Instantiate( 0, inStr, setPos,
                                           TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTemp, Color.black,
			                               onMouse3DText, null);
        title.transform.position = parentPopBG.transform.position;
        // Moves from the popup centre to its lower-left corner and 0.0001 toward negative z.
        title.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        float posX = popBGWidth * 0.5f;
        float posY = popBGHeight * 0.92f;
        // Offsets 0.5 of the width and 0.92 of the height from the corner, which centres the title
        // near the top; e.g. with height 1745.82 that is 1606.15 up.
        title.transform.Translate(new Vector3(posX, posY, 0));
        // Built-in layer 2 is Ignore Raycast, so physics raycasts pass through this label.
        title.layer = 2;
        title.transform.parent = GUI.transform;
        // Later labels pass this material, so all texts share the title's material.
        baseTextMaterial = title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        //名前表示
        fontSizeTemp = 54;
        setPos = new Vector3(0, 0, 0);
        //アウトゲームテキスト
        inStr = "名前";
        nameTitle = GUI3DTextBase.Instantiate( 0, inStr, setPos,
                                           TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTemp, Color.black,
			                               onMouse3DText, baseTextMaterial);
        nameTitle.transform.position = parentPopBG.transform.position;
        nameTitle.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        posX = popBGWidth * 0.2f;
        posY = popBGHeight * 0.75f;
        nameTitle.transform.Translate(new Vector3(posX, posY, 0));
        nameTitle.layer = 2;
        nameTitle.transform.parent = GUI.transform;
        //単体の入力エリア
        onMouse3DTexture.onUpAsButton = OnEdit;
        rects = new Rect[1];
        // Index 8 is the input-frame image, used by both fields.
        textureNo = new int[]{ 8 };
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        // Id 0 becomes BtnEnum.Name in OnEdit.
        nameBG = GUI3DTextureBase.Instantiate( 0, setPos,
                                           rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                           onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter ) as GameObject;
        nameBG.transform.position = parentPopBG.transform.position;
        nameBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        posX = popBGWidth * 0.6f;
        posY = popBGHeight * 0.75f;
        nameBG.transform.Translate(new Vector3(posX, posY, 0));
        // Narrows the frame to 80% of its width, keeping height and depth.
        nameBG.transform.localScale = new Vector3(nameBG.transform.localScale.x * 0.8f, nameBG.transform.localScale.y, nameBG.transform.localScale.z);
        nameBG.transform.parent = GUI.transform;
        //----------
        onMouse3DTexture.onUpAsButton = null;
        fontSizeTemp = 50;
        setPos = new Vector3(0, 0, 0);
        //アウトゲームテキスト
        inStr = editNameStr;
        nameObj = GUI3DTextBase.Instantiate( 0, inStr, setPos,
                                           TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTemp, Color.black,
			                               onMouse3DText, baseTextMaterial);
        // The text takes the frame's position, 0.0001 toward negative z.
        nameObj.transform.position = nameBG.transform.position;
        nameObj.transform.Translate(0, 0, -1* 0.0001f);
        nameObj.layer = 2;
        nameObj.transform.parent = GUI.transform;
        
        
        //ID表示
        fontSizeTemp = 54;
        setPos = new Vector3(0, 0, 0);
        //アウトゲームテキスト
        inStr = "ID";
        idTitle = GUI3DTextBase.Instantiate( 0, inStr, setPos,
                                           TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTemp, Color.black,
			                               onMouse3DText, baseTextMaterial);
        idTitle.transform.position = parentPopBG.transform.position;
        idTitle.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        posX = popBGWidth * 0.2f;
        posY = popBGHeight * 0.6f;
        idTitle.transform.Translate(new Vector3(posX, posY, 0));
        idTitle.layer = 2;
        idTitle.transform.parent = GUI.transform;
        //単体の入力エリア
        onMouse3DTexture.onUpAsButton = OnEdit;
        rects = new Rect[1];
        textureNo = new int[]{ 8 };
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        // Id 1 becomes BtnEnum.Id in OnEdit, which opens the number pad.
        idBG = GUI3DTextureBase.Instantiate( 1, setPos,
                                           rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                           onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter ) as GameObject;
        idBG.transform.position = parentPopBG.transform.position;
        idBG.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        posX = popBGWidth * 0.6f;
        posY = popBGHeight * 0.6f;
        idBG.transform.Translate(new Vector3(posX, posY, 0));
        idBG.transform.localScale = new Vector3(idBG.transform.localScale.x * 0.8f, idBG.transform.localScale.y, idBG.transform.localScale.z);
        idBG.transform.parent = GUI.transform;
        onMouse3DTexture.onUpAsButton = null;
        fontSizeTemp = 50;
        setPos = new Vector3(0, 0, 0);
        //アウトゲームテキスト
        inStr = editIdStr;
        idObj = GUI3DTextBase.Instantiate( 0, inStr, setPos,
                                           TextAnchor.MiddleCenter, TextAlignment.Center, fontSizeTemp, Color.black,
			                               onMouse3DText, baseTextMaterial);
        idObj.transform.position = idBG.transform.position;
        idObj.transform.Translate(0, 0, -1* 0.0001f);
        idObj.layer = 2;
        idObj.transform.parent = GUI.transform;
        fontSizeTemp = 52;
        setPos = new Vector3(0, 0, 0);
        //インゲームテキスト
        inStr = @" ID検索しますか？
(名前とIDどちらも入力している
場合は名前が優先されます)";
        explainObj = GUI3DTextBase.Instantiate( 0, inStr, setPos,
                                           TextAnchor.UpperCenter, TextAlignment.Center, fontSizeTemp, Color.black,
			                               onMouse3DText, baseTextMaterial);
        explainObj.transform.position = parentPopBG.transform.position;
        explainObj.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        posX = popBGWidth * 0.5f;
        posY = popBGHeight * 0.45f;
        explainObj.transform.Translate(new Vector3(posX, posY, 0));
        explainObj.layer = 2;
        explainObj.transform.parent = GUI.transform;
        
        //ボタン挙動
        onMouse3DTexture.onDown = OnBtnDown;
        // Both buttons get press feedback: down switches to the second rect of the pair, while up
        // and exit switch back to the first.
        onMouse3DTexture.onUp = OnBtnUp;
        onMouse3DTexture.onExit = OnBtnExit;
        //ボタンイベントの追加
        //はい
        onMouse3DTexture.onUpAsButton = OnYes;
        rects = new Rect[2];
        // Indices 2 and 3 give the yes button the two states that ChangeTexture switches between.
        textureNo = new int[]{ 2, 3 };
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        //ユーザー検索ボタンに切り替え
        yesBtn = GUI3DTextureBase.Instantiate( 0, setPos,
                                           rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                           onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter ) as GameObject;
        yesBtn.transform.position = parentPopBG.transform.position;
        yesBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
		
        // Yes sits at three quarters of the width and no at one quarter, both 13% up from the
        // bottom.
        posX = popBGWidth * 0.75f;
        posY = popBGHeight * 0.13f;
        yesBtn.transform.Translate(new Vector3(posX, posY, 0));
        yesBtn.transform.parent = GUI.transform;
        //いいえの設定
        onMouse3DTexture.onUpAsButton = OnNo;
        rects = new Rect[2];
        textureNo = new int[]{ 4, 5 };
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        //いいえ
        noBtn = GUI3DTextureBase.Instantiate( 0, setPos,
                                           rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                           onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter ) as GameObject;
        noBtn.transform.position = parentPopBG.transform.position;
        noBtn.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -1* 0.0001f);
        posX = popBGWidth * 0.25f;
        posY = popBGHeight * 0.13f;
        noBtn.transform.Translate(new Vector3(posX, posY, 0));
        noBtn.transform.parent = GUI.transform;
        //アニメ用初期位置
        initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
        //コールバック削除
        onMouse3DTexture.onDown = null;
        // All handlers are cleared before the keyboard curtain is created.
        onMouse3DTexture.onUp = null;
        onMouse3DTexture.onExit = null;
        onMouse3DTexture.onUpAsButton = null;
        rects = new Rect[1];
        textureNo = new int[]{ 1 };
        rects = CommonFunc.Instance().getGUI3DRectArray( this.rectUVs, textureNo );
        // Dim shown during keyboard entry, placed at z -9.5.
        CurtainKeyboard3D = GUI3DTextureBase.Instantiate( 0, new Vector3(0, 0, 0),
                                                rects, this.textureImagePaths[textureNo[0]], this.baseMaterial, gameData.m_ScaleGUI,
                                                onMouse3DTexture, GUIDefine.GUIAnchor.MiddleCenter) as GameObject;
        CurtainKeyboard3D.transform.Translate( 0f, 0f, -9.5f );
        CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainKeyboard3D.transform.parent = GUI.transform;
        CurtainKeyboard3D.SetActive(false);

    }

    /// <summary>
    /// Opens the touch keyboard pre-filled with the tapped field's current value; while a keyboard
    /// is open, a tap only resets the texture.
    /// </summary>
    public void OnEdit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
        CommonFunc.Instance().debugLog(gui.id);
        if(!iskBoard) {
            string temp = string.Empty;
            // The widget id picks the field; any id other than 0 falls to the ID branch.
            btnEnum = (BtnEnum)gui.id;
            TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;
            if(btnEnum == BtnEnum.Name) {
                temp = this.tempName;
                type = TouchScreenKeyboardType.Default;
            } else {
                temp = this.tempId;
                // The ID field opens a number pad; Update still checks that the text parses as an
                // int.
                type = TouchScreenKeyboardType.NumberPad;
            }
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
            //入力欄がタッチされたらキーボードを開く(第一引数:初期テキスト)
            CommonFunc.Instance().debugLog("key");
            this.iskBoard = true;
            // Update polls this keyboard each frame until it is done or no longer visible.
            this.keyBoard = TouchScreenKeyboard.Open(temp, type);
            CurtainKeyboard3D.SetActive(true);
        }
    }
    
    /// <summary>
    /// Starts the search when at least one value holds text; otherwise it plays an error sound and
    /// raises a red message at the yes button's depth.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        CommonFunc.Instance().debugLog("OnYes");
        CommonFunc.Instance().debugLog(this.tempName);
        CommonFunc.Instance().debugLog(this.tempId);
        //どちらか選ばれていればOK
        if(this.tempName != string.Empty || this.tempId != string.Empty)
        {
            // Removes line breaks before the values go to rankVote; Update already strips them
            // from keyboard text.
            this.tempName = this.tempName.Replace("\n", string.Empty);
            this.tempId = this.tempId.Replace("\n", string.Empty);
			SingletonAudio<SoundPlayer>.instance.playSE("ok");
            // Both values are handed over even when one is empty, then getServerVoteUserSearch
            // runs with them.
            parentBase.rankVote.searchName = this.tempName;
            parentBase.rankVote.searchId = this.tempId;
            //サーバから取得
            parentBase.rankVote.getServerVoteUserSearch();
        } else {
			SingletonAudio<SoundPlayer>.instance.playSE("error");
            //小表示
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.ChangeExplain("何も入力されていません");
            AppManager.GetAppManager().miniMesWnd.Rise( yesBtn.transform.position.z );
        }
        
    }
    
    /// <summary>
    /// Closes with the slide-down animation; Update does the teardown when the fall ends.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        //非表示
        Hide();
    }

    /// <summary>
    /// The second texture shows while the button is held.
    /// </summary>
    public void OnBtnDown(GUI3DTextureBase gui) {
        gui.ChangeTexture(1);
    }
    
    public void OnBtnUp(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Leaving the button while it is held restores the first texture.
    /// </summary>
    public void OnBtnExit(GUI3DTextureBase gui) {
        gui.ChangeTexture(0);
    }

    //------------------
    // 登場メソッド-------------
    //------------------
    public void Rise() {
        // Relies on InitView having run, since it uses CurtainDefault3D; the popup starts below
        // the screen and rises by consMoveY per frame.
        CurtainDefault3D.SetActive(true);
        SetInitPosition();
        this.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = consMoveY;
        // Turns off the app manager's load mask once the popup starts to appear.
        AppManager.GetAppManager().loadMaskActive(false);
    }

    //-------------------
    // 消滅メソッド------------
    //-------------------
    public void Hide() {
        // A positive step means the rise has not finished, so it is flipped to the downward step;
        // e.g. a GUI rect height of 1 gives -100 * 1 * 5 = -500 per frame.
        if(this.moveY > 0)
        {
            this.moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5;
        }
        this.dirAnime = -1;
        this.isAnime = true;
    }
    
    //--------------------
    // 初期位置BGセット
    //--------------------
    public void SetInitPosition() {
        // Translate is relative, so this lowers the object by initPosY from its current position;
        // e.g. popBGHeight 1745.82 and m_screen_height 2000 give -(1745.82 + 2000) / 2 = -1872.91.
        this.gameObject.transform.Translate(0f, this.initPosY, 0f);
    }
    
    //-------------------
    // 更新--------------------
    //-------------------
    void Update() {
        // Each frame while animating, the object moves by moveY and the direction decides when to
        // stop.
        if (this.isAnime)
        {
            //共通データ
            AppGameData gameData = AppFunc.Instance().getGameData();
            this.gameObject.transform.Translate(0f, moveY, 0f);
            switch(this.dirAnime)
            {
            case 1:
                // The rise ends once the object passes y = 0, and the object is snapped back to
                // the origin.
                if(this.moveY > 0)
                {
                    //判定
                    //上昇中
                    if(this.gameObject.transform.position.y > 0.0f)
                    {
                        //修正
                        this.gameObject.transform.position = new Vector3(0, 0, 0);
                        // Sets the step for the next slide; Hide sets the same value only when the
                        // rise is cut short, so moving down normally uses this negative value.
                        this.moveY = -consMoveY * gameData.m_screenGUIRect.height * 5;
                        this.isAnime = false;
                    }
                
                }
                break;
            
            case -1:
                //下降中、もしくは初期地点より下
                if(this.gameObject.transform.position.y <= this.initPosY)
                {
                    //ロードの非表示化----
                    CommonFunc.Instance().loadScreenIndicator(false);
                    // Returns the step to a positive value; Rise sets moveY from consMoveY again
                    // anyway.
                    this.moveY = consMoveY * gameData.m_screenGUIRect.height;
                    this.isAnime = false;
                    //自身の非表示
                    setActive( false );
                    this.CurtainDefault3D.SetActive(false);
                    //機能の終了
                    //vs1.12注意
                    this.gameObject.SetActive(false);
                    // Back at the origin, so the next Rise starts its downward offset from there.
                    this.gameObject.transform.position = new Vector3(0, 0, 0);
                }
				
                break;
            }
            
        }
        // Keyboard handling runs whether or not the popup is animating.
        if(this.iskBoard)
        {
            if(this.keyBoard.done)
            {
                // A canceled keyboard leaves tempName, tempId and the labels as they were.
                if(!this.keyBoard.wasCanceled)
                {
                    CommonFunc.Instance().debugLog("key");
                    //入力キャンセルではない
                    string keyStr = this.keyBoard.text;
                    CommonFunc.Instance().debugLog(keyStr);
                    // Non-empty text has its line breaks stripped and is cut to the field's limit
                    // before it is stored and shown.
                    if(keyStr != string.Empty)
                    {
                        //改行削除
                        keyStr = keyStr.Replace("\n", string.Empty);
                        if(this.btnEnum == BtnEnum.Name)
                        {
                            //8文字に丸める
                            if(keyStr.Length > 8)
                            {
                                // Substring counts UTF-16 code units, so "abcdefghij" becomes
                                // "abcdefgh".
                                keyStr = keyStr.Substring(0, 8);
                            }
                            this.tempName = keyStr;
                            CommonFunc.Instance().debugLog(this.tempName);
                            this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(keyStr);
                        } else {
                            if(keyStr.Length > 12)
                            {
                                // IDs keep at most 12 characters.
                                keyStr = keyStr.Substring(0, 12);
                            }
                            // int.TryParse accepts an optional sign and surrounding spaces but
                            // rejects values beyond the int range, so a 12-digit entry such as
                            // 123456789012 fails, tempId is cleared and the placeholder returns.
                            int tempNum = 0;
                            this.tempId = keyStr;
                            //数値判定
                            if(!int.TryParse(keyStr, out tempNum))
                            {
                                keyStr = editIdStr;
                                this.tempId = string.Empty;
                                //ポップメッセージ
								SingletonAudio<SoundPlayer>.instance.playSE("error");
                                AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
                                AppManager.GetAppManager().miniMesWnd.ChangeExplain("数値を入力してください");
                                AppManager.GetAppManager().miniMesWnd.Rise( yesBtn.transform.position.z );
                                
                            }
                            CommonFunc.Instance().debugLog(this.tempId);
                            // Shows the trimmed digits on success and the placeholder on failure.
                            this.idObj.GetComponent<GUI3DTextBase>().ChangeText(keyStr);
                        }
                    } else {
                        //空
                        if(this.btnEnum == BtnEnum.Name)
                        {
                            // Submitting empty text clears the stored value and restores the
                            // field's placeholder.
                            keyStr = editNameStr;
                            this.tempName = string.Empty;
                            this.nameObj.GetComponent<GUI3DTextBase>().ChangeText(keyStr);
                        } else {
                            keyStr = editIdStr;
                            this.tempId = string.Empty;
                            this.idObj.GetComponent<GUI3DTextBase>().ChangeText(keyStr);
                        }
                        
                    }
                    
                    
                }
                // Whether the text was accepted or canceled, the keyboard closes and the dim
                // hides, so OnEdit can open another.
                this.iskBoard = false;
                this.CurtainKeyboard3D.SetActive(false);
                this.keyBoard.active = false;
            } else {
                //非表示状態になったらキーボードとisKeyの情報をリセットする
                if(!TouchScreenKeyboard.visible)
                {
                    // A keyboard dismissed without finishing is discarded the same way, and its
                    // text is never read.
                    this.iskBoard = false;
                    this.CurtainKeyboard3D.SetActive(false);
                    this.keyBoard.active = false;
                }
            }
        }
        
    }
    
}
