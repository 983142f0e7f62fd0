/*
 * Builds and animates the confirmation popup for extending the house. The static factory attaches
 * the component under the parent's GUI, and Init converts the window size from a screen fraction
 * to screen units, then leaves the object inactive. setActive(true) calls InitView, which packs
 * the listed textures into one atlas and lays out the curtain, title, image, three text lines and
 * two buttons relative to the popup background; setActive(false) destroys all of that again.
 * Callers fill the content with setInfo, attach button handlers, then call Rise; Hide starts the
 * slide-out, and Update moves the window each frame and tears the GUI down once it is back
 * off-screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// 家増築ウインドウ
/// </summary>
public class AddHouseWnd : MonoBehaviour
{
    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    /// <summary>
    /// Holds a fraction of the screen width until Init multiplies it in place; after that it is the
    /// window width in the screen rect's units, and all layout offsets are taken from it.
    /// </summary>
    public float popBGWidth = 0.40375f; //ポップアップウィンドウ横幅
    public float popBGHeight = 0.87291f; //ポップアップウィンドウ縦幅
    public Material matPopBG; //ポップアップウィンドウ
    
    public MainFarmBase parentBase { get; private set; }
    public GameObject GUI   { get; private set; }
    public GameObject yesBtn   { get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject title   { get; private set; }
    public GameObject explain0   { get; private set; }
    public GameObject explain1   { get; private set; }
    public GameObject explain2   { get; private set; }
    public GameObject img   { get; private set; }
    public GameObject imgObjEffHav   { get; private set; }
    public GameObject imgObjEffHp   { get; private set; }
    
    /// <summary>
    /// Set by Rise and Hide, cleared by Update when the slide reaches its end; Update moves the
    /// window only while this is true.
    /// </summary>
    public bool isAnime { get; private set; }
    /// <summary>
    /// 1 means sliding up into view (set by Rise), -1 means sliding down out of view (set by Hide);
    /// Update switches on it.
    /// </summary>
    public int dirAnime { get; private set; }
    /// <summary>
    /// Vertical step added to the window's position in every Update frame while animating; it is
    /// positive when rising and negative when sinking.
    /// </summary>
    public float moveY { get; private set; }
    public float initPosY { get; private set; } //画面外の初期位置
    public float consMoveY; //毎フレームの移動量
    
    public bool initCreateFlag = true;
    
    public GameObject CurtainDefault3D { get; private set; } //カーテン
    //-----------------------------------------------------------------------------------------
    public string[] textureImagePaths; //テクスチャ画像のファイルパス
    /// <summary>
    /// Filled only while InitView builds the atlas, then cleared; rectUVs keeps one rect per entry
    /// of textureImagePaths, in the same order, so a path index is also an atlas index.
    /// </summary>
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    //-----------------------------------------------------------------------------------------
    //インスタンス＆初期化
    public static AddHouseWnd Instantiate(MainFarmBase parent)
    {
        // Parented under the owner's GUI so the window moves and is destroyed with it.
        GameObject dest = new GameObject("AddHouseWnd");
        dest.transform.parent = parent.GUI.transform;
        dest.AddComponent<AddHouseWnd>();
        dest.GetComponent<AddHouseWnd>().Init(parent);
        return dest.GetComponent<AddHouseWnd>();
    }
    //各変数を初期化する
    public void Init(MainFarmBase parent)
    {
        parentBase = parent;
        consMoveY = 100.0f;
        // Example: with a screen width of 1000, 0.40375 becomes 403.75; the height is scaled the
        // same way from the screen height.
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        AppGameData data = AppFunc.Instance().getGameData();
        // Starts hidden with no GUI built; setActive(true) must run before setInfo, Rise or the
        // button setters, since they all use objects made by InitView.
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// 削除処理
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        //GUI解放
        setActive(false);
    }
    
    /// <summary>
    /// GUIオブジェクトを指定した状態にセットする
    /// </summary>
    /// <param name="isActive"></param>
    public void setActive(bool isActive)
    {
        // Deactivating destroys every object and material InitView made, so each later
        // setActive(true) builds the whole GUI again from nothing.
        gameObject.SetActive(isActive);
        
        //GUI解放
        if( isActive == false )
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
        }
        else
        {
            //GUI初期化＆生成
            InitView();
            
            // Runs after InitView has dropped its references to the source textures, so those
            // loaded images can be released now that only the packed atlas is used.
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    /// <summary>
    /// GUIの作成
    /// </summary>
    public void InitView()
    {
        AppGameData data = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        
        // Fresh delegate objects handed to every element at creation; the two buttons receive
        // their real handlers later through ChangeYesBtnFunc and ChangeEndBtnFunc.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textClick = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureClick = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 localPos = new Vector3(0,0,0);
        
        //GUI
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;
        
        //parentPopBG作成
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
        
        initCreateFlag = false;
        
        // 画像テクスチャの読み込み
        textureImagePaths = new string[]
        {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_022_0", "Image/GUI/Button/button_022_1",
            "Image/GUI/Button/button_023_0", "Image/GUI/Button/button_023_1",
            "Image/GUI/Button/button_193_0", "Image/GUI/Button/button_193_1",
            "Image/GUI/Button/button_022_0", "Image/GUI/Button/button_022_1",
            "Image/GUI/Parts/parts_074",
            "Image/GUI/Item/item_m",
            "Image/GUI/Button/button_up_001_0","Image/GUI/Button/button_stat_000_0"
        };
        // Index layout relied on below: 0 empty fill, 1 curtain, 2/3 yes button, 4/5 no button, 10
        // title, 11 picture, 12 and 13 effect icons; each button pair is normal then pressed,
        // matching ChangeTexture(0) and ChangeTexture(1).
        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        
        //アトラスの生成
        texMain = new Texture2D(0, 0);
        // Returns one UV rect per input texture in the same order, with 1 pixel of padding and an
        // atlas no larger than 4096 pixels.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);   //(texture配列, 余白(pixel),最大サイズ(pixel))
        
        //マテリアルの設定
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);
        
        // Drops the only references to the loaded source textures once they are packed, so the
        // collection and the later UnloadUnusedAssets can free them.
        for (int i = 0; i < textureImagePaths.Length; ++i)
        {
            texBase[i] = null;
        }
        System.GC.Collect();
        
        AppTextureData textureD = AppFunc.Instance().getTextureData();
        
        //背景パネルを張る
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // Builds the nine-slice background at the scaled window size; its pieces are stored in
        // popBGs and parented to parentPopBG, which is then placed at the centre of the screen.
        CommonFunc.Instance().setNinePlanePopWindow(
            textureD.popPath["window_002_1"],
            textureD.popTexture["window_002_1"],
            popBGWidth,
            popBGHeight,
            (int)(10),
            1.0f, popBGs,
            textureD.popRcUvs["window_002_1"],
            parentPopBG,
            data.m_ScaleGUI,
            matPopBG,
            FilterMode.Bilinear,
            false,
            textureClick
        );
        // Normalised screen point (0.5, 0.5) is the screen centre; every later element is laid out
        // relative to this position.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5.0f));
        
        //---------------------------------------------------------
        //背景塗りつぶし(null)
        {
            Rect[] nullrectUVs = new Rect[1];
            int[] num = new int[1];
            // Selects the atlas rects for the indices held in num, here index 0.
            nullrectUVs = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            nullpopBG = GUI3DTextureBase.Instantiate(
                0,
                new Vector3(0.0f, 0.0f, -5.0f),
                nullrectUVs, textureImagePaths[num[0]], 
                baseMaterial,
                data.m_ScaleGUI,
                textureClick
            );
            nullpopBG.transform.parent = GUI.transform;
            // From here on baseMaterial is the renderer's shared material, which every later
            // element receives and which setActive(false) destroys.
            baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            nullpopBG.SetActive(false);
        }
        
        //暗幕
        Rect[] shieldrectUV = new Rect[1];
        int[] shieldnum = new int[]{1};
        shieldrectUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, shieldnum);
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), shieldrectUV, textureImagePaths[shieldnum[0]], baseMaterial, data.m_ScaleGUI, textureClick);
        // Pushes the curtain a tiny step away from the popup's z so the two never share the same
        // depth.
        CurtainDefault3D.transform.Translate(
            0.0f, 0.0f,
            parentPopBG.transform.position.z + 0.00001f
        );
        // Scaled to cover the screen, so it sits behind the popup as a dark backdrop while the
        // window is open.
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 10;
        
        //微調整用
        localPos = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);
        
        // ウインドウのタイトル
        {
            Rect[] rectU = new Rect[1];
            int[] num = new int[]{10};
            rectU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            
            title = GUI3DTextureBase.Instantiate(0, localPos, rectU, textureImagePaths[num[0]], baseMaterial, data.m_ScaleGUI, textureClick);
            // Moves from the popup centre to its lower-left corner; the next translate then places
            // the title at 50% of the width and 93% of the height. Example: a height of 400 puts
            // it at -200 + 372 = 172 above the centre.
            title.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
            float posX = (popBGWidth) * 0.50f;
            float posY = (popBGHeight) * 0.93f;
            title.transform.Translate(new Vector3(posX, posY, 0.0f));
            title.transform.parent = GUI.transform;
            title.layer = 10;
        }
        

        // アイキャッチ
        {
            Rect[] rectU = new Rect[1];
            int[] num = new int[]{11};
            rectU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            
            img = GUI3DTextureBase.Instantiate(0, localPos, rectU, textureImagePaths[num[0]], baseMaterial, data.m_ScaleGUI, textureClick);
            img.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
            float posX = (popBGWidth) * 0.50f;
            float posY = (popBGHeight) * 0.75f;
            img.transform.Translate(new Vector3(posX, posY, 0.0f));
            // Shrinks the picture to 70% in x and y; z is kept.
            img.transform.localScale = new Vector3(img.transform.localScale.x * 0.7f, img.transform.localScale.y * 0.7f, img.transform.localScale.z);
            img.transform.parent = GUI.transform;
            img.layer = 10;
        }
        
        string strDest = "";
        
        // 説明文０(増築すると)
        {
            strDest = "増築すると倉庫容量が増えます";
            // explain0 is created with whatever baseTextMaterial holds at this point; its
            // resulting shared material is stored just below and handed to explain1 and explain2.
            explain0 = GUI3DTextBase.Instantiate(0, strDest, localPos, TextAnchor.UpperCenter, TextAlignment.Center, 52, Color.black, textClick, baseTextMaterial);
            explain0.transform.position = parentPopBG.transform.position;
            explain0.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
            float posX = (popBGWidth) * 0.50f;
            float posY = (popBGHeight) * 0.6f;
            explain0.transform.Translate(posX, posY, 0.0f);
            explain0.transform.parent = GUI.transform;
            explain0.layer = 10;
            // Turns off the text's collider so the label cannot take clicks.
            explain0.GetComponent<MeshCollider>().enabled = false; //ボタンを無効化
            baseTextMaterial = explain0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        }
        
        // 説明文１(増築するには)
        {
            strDest = "家を増築するには10ダイヤ必要です";
            explain1 = GUI3DTextBase.Instantiate(0, strDest, localPos, TextAnchor.UpperCenter, TextAlignment.Center, 52, Color.black, textClick, baseTextMaterial);
            explain1.transform.position = parentPopBG.transform.position;
            explain1.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
            float posX = (popBGWidth) * 0.50f;
            float posY = (popBGHeight) * 0.5f;
            explain1.transform.Translate(posX, posY, 0.0f);
            explain1.transform.parent = GUI.transform;
            explain1.layer = 10;
            explain1.GetComponent<MeshCollider>().enabled = false; //ボタンを無効化
        }
        
        
        // 説明文２(増築しますか)
        {
            strDest = "家を増築しますか？";
            explain2 = GUI3DTextBase.Instantiate(0, strDest, localPos, TextAnchor.UpperCenter, TextAlignment.Center, 52, Color.black, textClick, baseTextMaterial);
            explain2.transform.position = parentPopBG.transform.position;
            explain2.transform.Translate(-popBGWidth / 2.0f, -popBGHeight / 2.0f, -0.0001f);
            float posX = (popBGWidth) * 0.50f;
            float posY = (popBGHeight) * 0.31f;
            explain2.transform.Translate(posX, posY, 0.0f);
            explain2.transform.parent = GUI.transform;
            explain2.layer = 10;
            explain2.GetComponent<MeshCollider>().enabled = false; //ボタンを無効化
        }
        
        // はい
        {
            // Atlas indices 2 and 3 give the normal and pressed frames; the button sits at 75% of
            // the width and 12% of the height, to the right of the no button at 25%.
            Rect[] rectU = new Rect[2];
            int[] num = new int[]{2,3};
            rectU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            
            yesBtn = GUI3DTextureBase.Instantiate(0, localPos, rectU, textureImagePaths[num[0]], baseMaterial, data.m_ScaleGUI, textureClick);
            yesBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
            float posX = (popBGWidth) * 0.75f;
            float posY = (popBGHeight) * 0.12f;
            yesBtn.transform.Translate(new Vector3(posX, posY, 0.0f));
            yesBtn.transform.parent = GUI.transform;
            yesBtn.layer = 10;
        }
        
        // いいえ
        {
            Rect[] rectU = new Rect[2];
            int[] num = new int[]{4,5};
            rectU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            
            endBtn = GUI3DTextureBase.Instantiate(0, localPos, rectU, textureImagePaths[num[0]], baseMaterial, data.m_ScaleGUI, textureClick);
            endBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f, -popBGHeight / 2.0f, 0.0f));
            float posX = (popBGWidth) * 0.25f;
            float posY = (popBGHeight) * 0.12f;
            endBtn.transform.Translate(new Vector3(posX, posY, 0.0f));
            endBtn.transform.parent = GUI.transform;
            endBtn.layer = 10;
        }

        // Both effect icons are placed against img with atlas indices 12 and 13 and slightly
        // different z offsets, so they do not share a depth; the returned objects replace the
        // stored fields.
        imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0,EventKind.ObjectHarvest,ItemKind.Object,imgObjEffHav,
                                        img,null,12,-0.0001f,rectUVs,textureImagePaths,baseMaterial,textureClick,GUI,10);
        imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0,EventKind.ObjectFAH,ItemKind.Object,imgObjEffHp,
                                        img,null,13,-0.0002f,rectUVs,textureImagePaths,baseMaterial,textureClick,GUI,10);
        
        // Example: a popup height of 400 on a screen height of 1000 gives -700, moving the
        // window's centre 700 down so its top edge ends half a screen below the centre.
        initPosY = -(popBGHeight+data.m_screen_height)/2.0f;
    }
    
    /// <summary>
    /// 情報初期化
    /// </summary>
    public void setInfo(int id, string exptext1, string exptext2,int yesBtnImgId,int endBtnImgId,bool leveMaxFlg = false)
    {
        string strDest = string.Empty;
        AppGameData data = AppFunc.Instance().getGameData();

        // 説明文
        if(leveMaxFlg){
            // Only clears explain0 when the flag is set; otherwise the text set in InitView stays.
            explain0.GetComponent<GUI3DTextBase>().ChangeText(string.Empty);
        }
        
        strDest = exptext1;
        // Wraps the text for font size 46 to 95% of the popup width before showing it.
        strDest = CommonFunc.Instance().setAutomaticCarrierReturn3D(strDest, 46, (int)(popBGWidth * 0.95f));
        explain1.GetComponent<GUI3DTextBase>().ChangeText(strDest);
        
        strDest = exptext2;
        strDest = CommonFunc.Instance().setAutomaticCarrierReturn3D(strDest, 46, (int)(popBGWidth * 0.95f));
        explain2.GetComponent<GUI3DTextBase>().ChangeText(strDest);
        
        //はいボタン
        if(yesBtnImgId != -1){
            Rect[] rectU = new Rect[2];
            // The id and id + 1 are the normal and pressed atlas frames, so an id must point at
            // the first of such a pair; -1 hides the button instead.
            int[] num = new int[]{yesBtnImgId,yesBtnImgId+1};
            rectU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            yesBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectU);
            yesBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            yesBtn.SetActive(true);
        }else{
            yesBtn.SetActive(false);
        }
        
        // いいえボタン
        if(endBtnImgId != -1){
            Rect[] rectU = new Rect[2];
            int[] num = new int[]{endBtnImgId,endBtnImgId+1};
            rectU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, num);
            endBtn.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectU);
            endBtn.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
            endBtn.SetActive(true);
        }else{
            endBtn.SetActive(false);
        }
        
        // アイキャッチの設定
        if(id != -1){
            // With id -1 the picture keeps its previous texture; the effect checks below still run
            // with that id.
            img.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty, ItemKind.Object, id, TextureSizeKind.S, 0);
        }
        
        {
            bool isDisp = false;
            isDisp = CommonFunc.Instance().checkObjectEffect(id,EventKind.ObjectHarvest);
            imgObjEffHav.SetActive(isDisp);
            
            isDisp = false;
            isDisp = CommonFunc.Instance().checkObjectEffect(id,EventKind.ObjectFAH);
            imgObjEffHp.SetActive(isDisp);
        }
    }
    
    /// <summary>
    /// はいボタンに処理を登録する
    /// </summary>
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        // Replaces any handler set earlier; it is the only way the yes button gets real behaviour.
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    
    /// <summary>
    /// いいえボタンに処理を登録する
    /// </summary>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    
    //ボタンを押された
    public void OnBtnDown(GUI3DTextureBase gui)
    {
        // Frame 1 is the pressed image of the button's pair; the up and exit handlers both restore
        // frame 0.
        gui.ChangeTexture(1);
    }
    
    //ボタンを離された
    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }
    
    //ボタンから外れた
    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }
    
    
    //---------------------------------------------------------------------
    /// <summary>
    /// ウィンドウをスライドインさせる
    /// </summary>
    public void Rise ()
    {
        //カーテンOn
        CurtainDefault3D.SetActive(true);
        
        //画面外の初期位置にすぐ戻す
        SetInitPosition();
        
        gameObject.SetActive(true);
        //移動開始
        dirAnime = 1;    //上スライドイン
        isAnime = true;
        //毎フレームごとの移動量
        moveY = consMoveY;
        
        //ロードマスク解除
        AppManager.GetAppManager().loadMaskActive(false);
    }
    
    /// <summary>
    /// ウィンドウをスライドアウトさせる
    /// </summary>
    public void Hide ()
    {
        //移動開始
        if (moveY > 0.0f)
        {
            // Only when the window is still moving up; after a finished Rise, Update has already
            // stored this negative speed. Example: with consMoveY 100 and a GUI height of h, the
            // window sinks 500·h per frame.
            moveY = -(consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f);
        }
        dirAnime = -1;    //下スライドアウト
        isAnime = true;
    }
    
    /// <summary>
    /// ウィンドウを初期位置に戻す
    /// </summary>
    public void SetInitPosition ()
    {
        gameObject.transform.Translate (0f, initPosY, 0f);
    }
    
    /// <summary>
    /// Update
    /// </summary>
    void Update ()
    {
        if (isAnime == true)
        {
            AppGameData data = AppFunc.Instance().getGameData();
            gameObject.transform.Translate (0f, moveY, 0f);
            switch (dirAnime)
            {
                case 1:    //上がってくる
                    if (moveY > 0.0f)    //移動速度が正
                    {
                        // Snaps to the origin, so overshoot from the fixed step never shows, and
                        // stores the negative speed Hide will use.
                        if (gameObject.transform.position.y > 0.0f)    //中心座標を超えた
                        {
                            gameObject.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);    //調整
                            moveY = -(consMoveY * data.m_screenGUIRect.height * 5f);    //スピードを減らして戻す
                            isAnime = false;    //アニメーション終了
                        }
                    }
                    break;
                case -1:    //下がっていく
                    // Once the window has sunk to the start position, moveY is reset to a positive
                    // value and the GUI is destroyed; Unity destroys objects at the end of the
                    // frame, so CurtainDefault3D can still be deactivated right after
                    // setActive(false).
                    if (gameObject.transform.position.y <= initPosY)    //初期位置まで下がった
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        moveY = consMoveY * data.m_screenGUIRect.height; 
                        isAnime = false;    //アニメーション終了
                        setActive(false);
                        this.gameObject.SetActive(false);
                        CurtainDefault3D.SetActive(false);
                        // Puts the window back at the origin so the relative move in the next Rise
                        // starts from zero.
                        gameObject.transform.position = new Vector3(0f, 0f, 0f);
                    }
                    break;
            }
        }
    }
}
