/*
 * Shows a popup that confirms buying one shop product. It builds its 3D GUI on demand, fills it
 * from the product chosen in the parent shop's sorted list, lets the player step the quantity and
 * sends a purchase request to the server. Calls are expected in this order: Instantiate (which
 * runs Init and leaves the object inactive), setActive(true) to build the controls through
 * InitView, setInfo with a list index, then Rise to slide the panel in. setInfo stores the index
 * in shopId and the quantity in itmCount, and OnYes, the arrow handlers and getRequestShopBuy all
 * read the product back through that index. Hide and Update slide the panel out; reaching the
 * bottom calls setActive(false), which destroys the GUI tree, the atlas and the materials, so the
 * next opening rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;

public class ShopGoodsBuyConfirm : MonoBehaviour
{
    //basic
    public float popBGWidth = 0.47535f;
    /// <summary>
    /// Both sizes start as fractions of the screen and Init multiplies them in place into world
    /// sizes. For example, 0.47535 of a 1280-wide screen gives about 608.4.
    /// </summary>
    public float popBGHeight = 0.87291f;
    public bool initCreateFlag = true;


    //background
    public GameObject nullpopBG;                    //nullpopBG(dummy)
    /// <summary>
    /// Init creates this list empty, and setNinePlanePopWindow in InitView fills it with the pieces
    /// of the popup background.
    /// </summary>
    public List<GameObject> popBGs;                 //popBG
    /// <summary>
    /// Root of the popup background. InitView puts it at the GUI point (0.5, 0.5, 5), and most
    /// labels and buttons are placed relative to its world position.
    /// </summary>
    public GameObject parentPopBG;

    /// <summary>
    /// Material from createMaterial used by the background pieces. It is separate from the atlas
    /// material, so the close path destroys it on its own.
    /// </summary>
    public Material matPopBG; 

    //gui
    public GameObject GUI{get;private set;}


    /// <summary>
    /// Yes and No are shown when the product can be bought. setInfo hides them and shows endBtn
    /// instead when buying is blocked.
    /// </summary>
    public GameObject yesBtn{get;private set;}
    public GameObject noBtn{get;private set;}
    public GameObject explainText{get;private set;}

    /// <summary>
    /// Close-only button that also calls OnNo. It is visible only when setInfo sets buyFlag to
    /// false.
    /// </summary>
    public GameObject endBtn{get;private set;}

    public GameObject itemImg{get;private set;}
    public GameObject itemName{get;private set;}
    public GameObject itemPrice{get;private set;}
    public GameObject itemHave{get;private set;}
    public GameObject itemExplain{get;private set;}
    /// <summary>
    /// Shows the chosen quantity. The two arrow buttons are positioned from this label.
    /// </summary>
    public GameObject itemCount{get;private set;}
    public GameObject itemSumPrice{get;private set;}
    public GameObject itemCost{get;private set;}
    /// <summary>
    /// Effect icons attached to itemImg. setInfo shows each one only for Object items whose effect
    /// check passes.
    /// </summary>
    public GameObject imgObjEffHav{get; private set;}
    public GameObject imgObjEffHp{get; private set;}
 
    /// <summary>
    /// Quantity arrows with GUI ids 0 (left, decrease) and 1 (right, increase). OnArrow and
    /// onBtnArrow switch on these ids.
    /// </summary>
    public GameObject leftBtn{get;private set;}
    public GameObject rightBtn{get;private set;}

    private static GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton td;

    /// <summary>
    /// Images to pack into the atlas. Each path's index is also its index in rectUVs, so the texId
    /// arrays in InitView (such as 8 for the item image) must follow this order.
    /// </summary>
    public string[] textureImagePaths;
    /// <summary>
    /// Holds the loaded source textures only until PackTextures runs; InitView then clears the
    /// entries.
    /// </summary>
    public Texture2D[] texBase;											//gui用テクスチャリスト
    /// <summary>
    /// Atlas texture created by InitView. It is destroyed both on close and in OnDestroy.
    /// </summary>
    public Texture2D texMain;
    /// <summary>
    /// UV rectangle of each packed image inside texMain, in textureImagePaths order.
    /// </summary>
    public Rect[] rectUVs;
    /// <summary>
    /// After the hidden dummy control is built, this is replaced by that control's shared material.
    /// Every later textured control receives that material.
    /// </summary>
    public Material baseMaterial;
    /// <summary>
    /// Taken from itemName's renderer and passed to every later label, so all labels share one text
    /// material.
    /// </summary>
    public Material baseTextMaterial;
    /// <summary>
    /// Full-screen curtain sized by getScreenCurtain. Rise shows it and Update hides it when the
    /// hide animation ends.
    /// </summary>
    public GameObject CurtainDefault3D{get; private set;}

    /// <summary>
    /// Shop that owns this popup. It provides the sorted product list, the short menu and the
    /// result and error panels.
    /// </summary>
    public ShopBase parentBase{get;private set;}
	/// <summary>
	/// Animation state read by Update. isAnime gates movement, dirAnime is 1 while rising and -1
	/// while hiding, and moveY is the vertical step per frame. initPosY is the off-screen start,
	/// -(popBGHeight + screen height) / 2; for example, 940 and 1280 give -1110.
	/// </summary>
	public bool isAnime{get; private set;}
	public int dirAnime{get; private set;}
	public float moveY{get; private set;}
	public float initPosY{get; private set;}

    /// <summary>
    /// itmCount is the chosen quantity, which the arrow handlers keep between 1 and buyMax. shopId
    /// is the index into parentBase.shopGoodsList.shopItemSort, not the product id sent to the
    /// server.
    /// </summary>
    public int itmCount;
    public int shopId;
    public int buyMax;

    /// <summary>
    /// Base vertical step, set to 100 in Init. Rising uses it directly per frame, while hiding
    /// multiplies it by the GUI rect height and 5.
    /// </summary>
    public float consMoveY;



    /// <summary>
    /// Creates a new GameObject under the shop, attaches this component and runs Init. The returned
    /// component stays inactive until setActive(true).
    /// </summary>
    public static ShopGoodsBuyConfirm Instantiate(ShopBase parent)
    {
        GameObject obj = new GameObject("ShopGoodsBuyConfirm");
        obj.transform.parent = parent.transform;

        obj.AddComponent<ShopGoodsBuyConfirm>();
		obj.GetComponent<ShopGoodsBuyConfirm>().Init(parent);

        return obj.GetComponent<ShopGoodsBuyConfirm>();
    }
    /// <summary>
    /// Must run only once per component. It multiplies the size fractions in place, so a second
    /// call would scale them by the screen size again.
    /// </summary>
    public void Init(ShopBase parent)
    {
        parentBase = parent;

		consMoveY = 100.0f;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();

        AppGameData appGameData = AppFunc.Instance().getGameData();
        // Starts hidden. Controls are built only when setActive(true) calls InitView.
        this.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Releases the atlas texture and materials, then runs the close path, which also re-enables
    /// the parent's short menu.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// Opening builds a fresh GUI tree through InitView and hides the parent's short menu. Closing
    /// destroys everything InitView created and shows the short menu again. Each true call builds a
    /// new tree, so true and false calls should alternate.
    /// </summary>
    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);

        if(!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(CurtainDefault3D);
            // Brings back the shop's short menu that was hidden when the popup opened.
            parentBase.shortMenu.shortMenuActive(true,false);
        }
        else
        {
            InitView();
            
			// Lets Unity free assets that lost their last reference while building, such as the
			// source textures cleared from texBase.
			Resources.UnloadUnusedAssets();

            // The white loading indicator is hidden once the panel is fully built.
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            parentBase.shortMenu.shortMenuActive(false,false);
        }
    }

    /// <summary>
    /// Builds every control from scratch. It packs the listed images into one atlas, makes the
    /// background, then creates labels and buttons, placing each from the popup's lower-left corner
    /// by fractions of its size. Handlers are loaded into the shared texTd bundle just before the
    /// controls that need them and cleared afterwards, so the order of these assignments and
    /// Instantiate calls decides which control reacts to which input.
    /// </summary>
    public void InitView()
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

        // Labels all receive this bundle with no handlers assigned, so they have no input
        // callbacks.
        GUIDefine.OnMouseDelegate<GUI3DTextBase> td;
        td = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();


        GUIDefine.OnMouseDelegate<GUI3DTextureBase> texTd;
        texTd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        
        Vector3 scale = new Vector3(0,0,0);
        
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;

        //背景
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;

        textureImagePaths = new string[]{                               //登録したImageのパス群
            "Image/null",                                               //0
            "Image/black_alpha",                                               //1
            "Image/GUI/Button/button_022_0",                                //2
            "Image/GUI/Button/button_022_1",                                //3
            "Image/GUI/Button/button_023_0",                                //4
            "Image/GUI/Button/button_023_1",                                //5
            "Image/GUI/Button/button_141_0",                                //6
            "Image/GUI/Button/button_142_0",                                //7
            "Image/GUI/Item/item_s",                                    //8
            "Image/GUI/Button/button_193_0",                                    //9
            "Image/GUI/Button/button_193_1",                                    //10

            "Image/GUI/Button/button_up_001_0",                                    //11

            "Image/GUI/Button/button_stat_000_0",                                    //12

        };

        texBase = new Texture2D[textureImagePaths.Length];                  //テクスチャリストに画像数分アクセス枠を追加
        
        for(int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] =  (Texture2D)Resources.Load(textureImagePaths[i]);  //パス群で指定した画像をテクスチャリストの数分、読み込んでいく
        }
        
        texMain = new Texture2D(0,0);                                       //create texture.
        // Unity's PackTextures returns one UV rect per input in the same order as texBase, with
        // each atlas side capped at 4096 pixels. The texId lookups below depend on that order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);            //packing texture.２番目のパラメータは画像間のマージン（隙間）


        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));        //使用するシェーダ指定
        baseMaterial.mainTexture = texMain;                                   //マテリアルに合体画像をマッピング
        baseMaterial.color = new Color(1.0f,1.0f,1.0f,1.0f);                  //マテリアルの色指定　α値などを変更する場合ここ
        
        // Once packed, the sources are no longer needed. Dropping the references before collecting
        // lets the later UnloadUnusedAssets release them.
        for(int i = 0; i < textureImagePaths.Length; i++){
            texBase[i] = null;
        }
        System.GC.Collect();
       
	   AppTextureData appTextureData = AppFunc.Instance().getTextureData();
	   matPopBG = CommonFunc.Instance().createMaterial(1.0f);
       // Builds the popup background from the "window_008" entries of the texture data at
       // popBGWidth by popBGHeight, adding its pieces to popBGs under parentPopBG.
       CommonFunc.Instance().setNinePlanePopWindow(appTextureData.popPath["window_008"],appTextureData.popTexture["window_008"],popBGWidth,popBGHeight,0,1.0f,popBGs,appTextureData.popRcUvs["window_008"],parentPopBG,appGameData.m_ScaleGUI,matPopBG/*Material*/,FilterMode.Bilinear,false,texTd);//判定A.B

        // The normalized point (0.5, 0.5, 5) is turned into a world position, which becomes the
        // anchor for the controls below.
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));

        //イメージを貼るGUIをインスタンス
        Rect[] tmpRects = new Rect[1];
        int[] texId_test= new int[1];
        // getGUI3DRectArray returns the atlas rects for the indices in texId_test, here only entry
        // 0.
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        //ダミ
       nullpopBG = GUI3DTextureBase.Instantiate(0,new Vector3(0.0f,0.0f,5.0f), tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
       nullpopBG.transform.parent = GUI.transform;
       // From here on baseMaterial refers to the renderer's shared material, so that object is
       // what OnDestroy and setActive(false) destroy.
       baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
       nullpopBG.SetActive(false);

        tmpRects = new Rect[1];
        texId_test= new int[]{1};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        //ダミ
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0,new Vector3(0.0f,0.0f,0.0f), tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        // Translate is relative, so the curtain moves from z 0 to the popup's z plus 0.00001. It
        // stays hidden until Rise.
        CurtainDefault3D.transform.Translate(0.0f,0.0f,parentPopBG.transform.position.z + 0.00001f);
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.SetActive(false);
        
        scale = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
        
        //カテゴリ名/ヘッダー名:
        
        int fontSize = 52;
        scale = new Vector3(0,0,0);
        string str = "アイテム名";
        // Holds placeholder text until setInfo replaces it. This first label gets no material, so
        // baseTextMaterial can be taken from it below.
        itemName = GUI3DTextBase.Instantiate(0,str,scale,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,td,null);
        itemName.transform.position = parentPopBG.transform.position;
        // Moves from the popup centre to its lower-left corner and slightly toward smaller z. The
        // next Translate then adds fractions of the size: for a 608 by 940 popup, half the width
        // and 95% of the height give 304 right and 893 up from the corner.
        itemName.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
        float localPopW = popBGWidth * 0.5f;
        float localPopH = popBGHeight *0.95f;
        itemName.transform.Translate(new Vector3(localPopW,localPopH,0.0f));
        // Layer 2 is Unity's built-in Ignore Raycast layer, so physics raycasts skip this label.
        itemName.layer = 2; 
        itemName.transform.parent = GUI.transform;    
        
        baseTextMaterial = itemName.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        tmpRects = new Rect[1];
        texId_test= new int[]{8};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        // Item image from atlas entry 8, placed at a quarter of the width and 72% of the height.
        // setInfo swaps its texture for the product's own.
        itemImg = GUI3DTextureBase.Instantiate(0,scale, tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        itemImg.transform.position = parentPopBG.transform.position;
        itemImg.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
        localPopW = popBGWidth *0.25f;
        localPopH = popBGHeight *0.72f;
        itemImg.transform.Translate(localPopW, localPopH, 0.0f);
        itemImg.layer = 2;
        itemImg.transform.parent = GUI.transform;
   
        fontSize = 46;
        scale = new Vector3(0,0,0);
        str = "価格:";
		itemPrice = GUI3DTextBase.Instantiate(0,str,scale,TextAnchor.UpperLeft,TextAlignment.Left,fontSize,Color.black,td,baseTextMaterial);
        itemPrice.transform.position = parentPopBG.transform.position;
        itemPrice.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
        localPopW = popBGWidth * 0.43f;
        localPopH = popBGHeight * 0.875f;
        itemPrice.transform.Translate(new Vector3(localPopW , localPopH, 0.0f));
        itemPrice.layer = 2; 
        itemPrice.transform.parent = GUI.transform; 
        
        str = "所持数:";
		itemHave = GUI3DTextBase.Instantiate(0,str,scale,TextAnchor.MiddleLeft,TextAlignment.Left,fontSize,Color.black,td,baseTextMaterial);
        // Unlike itemPrice, this label is not first moved to parentPopBG's position. Its offsets
        // are applied from its creation position instead.
        itemHave.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.43f;
        localPopH = popBGHeight * 0.785f;
        itemHave.transform.Translate(localPopW, localPopH, 0.0f);
        itemHave.layer = 2; 
        itemHave.transform.parent = GUI.transform; 
        

        fontSize = 46;
        scale = new Vector3(0,0,0);
        str = "アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
        // Wraps the placeholder to 45% of the popup width; setInfo repeats this with the real
        // text. A width of 608 gives a limit of 273.
        str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str,fontSize,(int)(popBGWidth* 0.45f));
		itemExplain = GUI3DTextBase.Instantiate(0,str, scale,TextAnchor.UpperLeft,TextAlignment.Left,fontSize,Color.black,td,baseTextMaterial);
        itemExplain.transform.position = parentPopBG.transform.position;
        itemExplain.transform.Translate(-popBGWidth / 2.0f,-popBGHeight / 2.0f,-0.0001f);
        localPopW = popBGWidth * 0.43f;
        localPopH = popBGHeight * 0.75f;
        itemExplain.transform.Translate(new Vector3(localPopW , localPopH, 0.0f));
        itemExplain.layer = 2; 
        itemExplain.transform.parent = GUI.transform; 

 
        str = "必要コスト:";
        itemCost = GUI3DTextBase.Instantiate(0,str, scale,TextAnchor.MiddleLeft,TextAlignment.Left,44,Color.black,td,baseTextMaterial);
        itemCost.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.43f;
        localPopH = popBGHeight *0.56f;
        itemCost.transform.Translate(localPopW,localPopH,0.0f);
        itemCost.layer = 2; 
        itemCost.transform.parent = GUI.transform; 
        
        str = "個数";
        // Count label centred at half the width and 46% of the height.
        itemCount = GUI3DTextBase.Instantiate(0,str, scale,TextAnchor.MiddleCenter,TextAlignment.Center,50,Color.black,td,baseTextMaterial);
        itemCount.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.5f;
        localPopH = popBGHeight * 0.46f;
        itemCount.transform.Translate(localPopW,localPopH,0.0f);
        itemCount.layer = 2; 
        itemCount.transform.parent = GUI.transform; 
        

        //増減ボタン
        texTd.onDown = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnLongDown);
        texTd.onUp = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnLongUp);
        texTd.onExit = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnLongExit);
        texTd.onDrag = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDrag(OnBtnLongDrag);

        //イメージを貼るGUIをインスタンス
        tmpRects = new Rect[1];
        texId_test= new int[]{6};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);

        // Created with GUI id 0, which onBtnArrow treats as decrease. It sits a quarter of the
        // popup width left of the count label.
        leftBtn = GUI3DTextureBase.Instantiate(0,scale, tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        leftBtn.transform.position = itemCount.transform.position; 
        localPopW = -popBGWidth * 0.25f;
        localPopH = 0.0f;
        leftBtn.transform.Translate(new Vector3(localPopW, localPopH, 0.0f));
        leftBtn.transform.parent = GUI.transform;
        
        
        //イメージを貼るGUIをインスタンス
        tmpRects = new Rect[1];
        texId_test= new int[]{7};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        // Created with GUI id 1, which onBtnArrow treats as increase. It sits a quarter of the
        // width right of the count label.
        rightBtn = GUI3DTextureBase.Instantiate(1,scale, tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        rightBtn.transform.position = itemCount.transform.position; 
        localPopW = popBGWidth * 0.25f;
        localPopH = 0.0f;
        rightBtn.transform.Translate(new Vector3(localPopW, localPopH, 0.0f));
        rightBtn.transform.parent = GUI.transform;
        

        // Clears every handler so the controls created next start without the arrow handlers.
        texTd.onDrag = null;

        texTd.onUpAsButton = null;
        texTd.onDown = null;
        texTd.onUp = null;
        texTd.onExit = null;

        fontSize = 52;
        scale = new Vector3(0,0,0);
        str = "合計金額:";
        itemSumPrice = GUI3DTextBase.Instantiate(0,str, scale,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,td,baseTextMaterial);
        itemSumPrice.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.5f;
        localPopH = popBGHeight * 0.39f;
        itemSumPrice.transform.Translate(new Vector3(localPopW,localPopH,0.0f));
        itemSumPrice.layer = 2; 
        itemSumPrice.transform.parent = GUI.transform; 

         fontSize = 50;
        scale = new Vector3(0,0,0);
        str = "購入しますか？";
        explainText = GUI3DTextBase.Instantiate(0,str, scale,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,td,baseTextMaterial);
        explainText.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.5f;
        localPopH = popBGHeight * 0.29f;
        explainText.transform.Translate(localPopW,localPopH,0.0f);
        explainText.layer = 2; 
        explainText.transform.parent = GUI.transform; 

        //Yesボタン
        texTd.onDown = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        texTd.onUp = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        texTd.onExit = new  GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        texTd.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);

        //イメージを貼るGUIをインスタンス
        tmpRects = new Rect[2];
        // Two rects are used here. OnBtnDown selects rect 1 and OnBtnUp or OnBtnExit selects rect
        // 0 through ChangeTexture.
        texId_test= new int[]{2,3};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        yesBtn = GUI3DTextureBase.Instantiate(0,scale, tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        yesBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.75f;
        localPopH = popBGHeight * 0.115f;
        yesBtn.transform.Translate(new Vector3(localPopW, localPopH, 0.0f));
        yesBtn.transform.parent = GUI.transform;



        //Noボタン

        texTd.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);

        //イメージを貼るGUIをインスタンス
        tmpRects = new Rect[2];
        texId_test= new int[]{4,5};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        noBtn = GUI3DTextureBase.Instantiate(0,scale, tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        noBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.25f;
        localPopH = popBGHeight * 0.115f;
        noBtn.transform.Translate(new Vector3(localPopW, localPopH, 0.0f));
        noBtn.transform.parent = GUI.transform;


        // The close button reuses OnNo, so it closes the popup the same way No does.
        texTd.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);

        //イメージを貼るGUIをインスタンス
        tmpRects = new Rect[2];
        texId_test= new int[]{9,10};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,texId_test);
        endBtn = GUI3DTextureBase.Instantiate(0,scale, tmpRects, textureImagePaths[texId_test[0]],baseMaterial,appGameData.m_ScaleGUI,texTd,GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        endBtn.transform.Translate(new Vector3(-popBGWidth / 2.0f,-popBGHeight / 2.0f,0.0f));
        localPopW = popBGWidth * 0.5f;
        localPopH = popBGHeight * 0.115f;
        endBtn.transform.Translate(new Vector3(localPopW, localPopH, 0.0f));
        endBtn.transform.parent = GUI.transform;
        
        // Hidden until setInfo finds that the product cannot be bought.
        endBtn.SetActive(false);
        

        // The press handlers are cleared so the effect icons created next do not get them.
        texTd.onDown = null;
        texTd.onUp = null;
        texTd.onExit = null;


        // Effect icons use atlas entries 11 and 12 and attach to itemImg at slightly different z
        // offsets. setInfo decides whether each is shown.
        imgObjEffHav = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectHarvest, ItemKind.Object , imgObjEffHav, itemImg, null, 11, -0.0001f, 
                                                                      rectUVs, textureImagePaths, baseMaterial, texTd, GUI, 0);

        imgObjEffHp = CommonFunc.Instance().setObjectEffectImageIcon(0, EventKind.ObjectFAH, ItemKind.Object , imgObjEffHp, itemImg, null, 12, -0.0002f, 
                                                                     rectUVs, textureImagePaths, baseMaterial, texTd, GUI, 0);


        //初期位置
        initPosY = -(popBGHeight + appGameData.m_screen_height)  / 2.0f;
    }
    

    /// <summary>
    /// Fills the popup for the product at index idx of the sorted shop list, resets the quantity to
    /// 1 and decides whether buying is allowed. Must run after setActive(true), because it writes
    /// into the controls built by InitView.
    /// </summary>
    public void setInfo(int idx)
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

        ShopProduct targetProduct = parentBase.shopGoodsList.shopItemSort[idx];
        string str = string.Empty;
        string str2 = string.Empty;
        int fontSize = 0;
        bool buyFlag = true;

        shopId = idx;
        // The seller's limit becomes the quantity cap.
        buyMax = targetProduct.buyable;

        // buyable -1 means there is no seller limit. The cap is then 9999 minus owned, at most 99:
        // owned 9950 gives 49, and owned 10 gives 99.
        if(targetProduct.buyable == -1)//無限のとき
        {
            buyMax = 9999 - targetProduct.owned;
            if(buyMax > 99)
            buyMax = 99;
        }

        //画像
        itemImg.GetComponent<GUI3DTextureBase>().setShopTexture(targetProduct.imagePath,targetProduct.itemKind,targetProduct.itemId, TextureSizeKind.S , 0);
        
        //名前
        str = targetProduct.name;
        itemName.GetComponent<GUI3DTextBase>().ChangeText(str);
        
        //価格
        str = "価格:" + targetProduct.price;
        
        // The price suffix depends on the shop kind. The NoCharge shop shows one currency word and
        // every other kind shows the other.
        if(appGameData.m_shopKind ==  ShopKind.NoCharge)
        {
            str += "マリー";
        }
        else
        {
            str += "ダイヤ";
        }
        
        itemPrice.GetComponent<GUI3DTextBase>().ChangeText(str);

        //所持数
        str = "所持数:-";
        
        // A negative owned count leaves the dash in place.
        if(targetProduct.owned >= 0)
        {
        str = "所持数:" + targetProduct.owned.ToString();
        }

        itemHave.GetComponent<GUI3DTextBase>().ChangeText(str);   
        
        //説明
        fontSize = 46;
        str = targetProduct.text;
        str = CommonFunc.Instance().setAutomaticCarrierReturn3D(str,fontSize,(int)(popBGWidth* 0.45f));
        itemExplain.GetComponent<GUI3DTextBase>().ChangeText(str);   

        
        //個数
        itmCount = 1;
        // The quantity restarts at 1 for each product shown.
        str = "購入個数:" + itmCount.ToString();
        itemCount.GetComponent<GUI3DTextBase>().ChangeText(str);    
        
        
        //合計金額
        str = "合計金額:" + (itmCount * targetProduct.price).ToString();

        if(appGameData.m_shopKind ==  ShopKind.NoCharge)
        {
            str += "マリー";
        }
        else
        {
            str += "ダイヤ";
        }

        itemSumPrice.GetComponent<GUI3DTextBase>().ChangeText(str);   
        
        leftBtn.SetActive(true);
        rightBtn.SetActive(true);
        
        // With itmCount at 1 the left arrow is always hidden here. The right arrow hides when
        // buyMax is 1 or less.
        if(itmCount <= 1)
        {
            leftBtn.SetActive(false);
        }
        else
        {
            leftBtn.SetActive(true);
        }
        
        if(itmCount >= buyMax)
        {
            rightBtn.SetActive(false);
        }
        else
        {
            rightBtn.SetActive(true);
        }
        
        //購入確認コメント
        str2 = "購入しますか？";
        // Reset to black because a previous product may have left it red.
        explainText.renderer.material.color = Color.black;


        // Crops compare the user's str with the crop's needStr, and objects compare inte with
        // needInte. A shortfall blocks buying and shows a red message. Other kinds show no
        // requirement line.
        switch(targetProduct.itemKind)
        {
            case ItemKind.Crop:
                {
                    AppCrop appCrop = appGameData.getCropData(targetProduct.itemId);
                    str = "必要栽培スキル:" + appCrop.needStr.ToString();
                    
                    if(appUserData.m_user.str < appCrop.needStr)
                    {
                        buyFlag = false;
                        str2 = "栽培スキルが足りないので\n購入できません";
                        explainText.renderer.material.color = Color.red;
                    }
                }
                break;
            case ItemKind.Object:
                {
                    AppObject appObject = appGameData.getObjectData(targetProduct.itemId);
                    str = "必要オブジェスキル:" + appObject.needInte.ToString();
                    
                    if(appUserData.m_user.inte < appObject.needInte)
                    {
                        buyFlag = false;
                        str2 = "オブジェスキルが足りないので\n購入できません";
                        explainText.renderer.material.color = Color.red;
                    }
                    
                }
                break;
            default:
                str = string.Empty;
                break;
        }

        itemCost.GetComponent<GUI3DTextBase>().ChangeText(str); 


        //コメントを変更
        explainText.GetComponent<GUI3DTextBase>().ChangeText(str2);

        //所持上限の場合、購入できない
        

        if (targetProduct.itemKind != ItemKind.Money
            && targetProduct.itemKind != ItemKind.Gold
            && targetProduct.itemKind != ItemKind.PaidDiamond
            && targetProduct.itemKind != ItemKind.Gold_Chip
            && 9999 <= targetProduct.owned
            )
        {
            // Non-currency products with 9999 or more owned cannot be bought. The button states
            // set here are overwritten below, where buyFlag decides.
            buyFlag = false;
            str = "これ以上購入できません";
            explainText.renderer.material.color = Color.red;
            explainText.GetComponent<GUI3DTextBase>().ChangeText(str); 
            yesBtn.SetActive(false);
        }
        


        // Final visibility is set here. A buyable product shows Yes and No; otherwise only the
        // close button remains and the arrows are hidden too.
        yesBtn.SetActive(true);
        noBtn.SetActive(true);

        endBtn.SetActive(false);
        
        if(!buyFlag)
        {
            yesBtn.SetActive(false);
            noBtn.SetActive(false);
            leftBtn.SetActive(false);
            rightBtn.SetActive(false);
            endBtn.SetActive(true);
        }	

        //エフェクトをつけるか.--------		
        bool objEffTf = false;
        // Only Object items can show the effect icons, each according to its own event kind check.
        if(targetProduct.itemKind == ItemKind.Object)
        {
            objEffTf = CommonFunc.Instance().checkObjectEffect(targetProduct.itemId, EventKind.ObjectHarvest);
        }
        imgObjEffHav.SetActive(objEffTf);


        //エフェクトをつけるか.--------		
        objEffTf = false;
        if(targetProduct.itemKind == ItemKind.Object)
        {
            objEffTf = CommonFunc.Instance().checkObjectEffect(targetProduct.itemId, EventKind.ObjectFAH);
        }
        imgObjEffHp.SetActive(objEffTf);
    }

    /// <summary>
    /// Checks the total against money, or against gold in the Charge shop, before sending. The
    /// server still answers with its own result codes, which getRequestShopBuy handles.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);

		CommonFunc.Instance().debugLog("OnYes");
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

        ShopProduct targetProduct = parentBase.shopGoodsList.shopItemSort[shopId];
        
        // For example, 3 items at price 120 give 360, which is compared with the current balance.
        int sumPrice = (itmCount * targetProduct.price);
        
        long motyOrGold = appUserData.m_user.money;

        if(appGameData.m_shopKind == ShopKind.Charge)
        {
            motyOrGold = appUserData.m_user.gold;
        }

        //マリーの不足確認
        if(sumPrice <= motyOrGold)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("ok");
            // The indicator shown here is hidden again when the response arrives.
            CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
            Hashtable param = new Hashtable();

            param.Add("id",targetProduct.id.ToString());
            param.Add("qty",itmCount.ToString());
            CommonFunc.Instance().debugLog(targetProduct.id);CommonFunc.Instance().debugLog(itmCount);
            // Sends the product id and quantity as strings, with getRequestShopBuy as the
            // callback.
            SingletonMonoBehaviour<ApiRequest>.Instance.Request("shop.buy", param, getRequestShopBuy, false);

        }
        else
        {
            SingletonAudio<SoundPlayer>.instance.playSE("error");
            string expStr = "マリーが足りません";
    
            if(appGameData.m_shopKind == ShopKind.Charge)
            {
                expStr = "ダイヤが足りません";
            }
            
            // Not enough currency: a red message window rises and the popup stays open.
            AppManager.GetAppManager().miniMesWnd.ChangeExplain(expStr);
            
            AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
            AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
            
        }


        }

    /// <summary>
    /// Plays the back sound, resets the button frame and starts the hide animation. The closing
    /// itself finishes in Update.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);
        Hide();
    }

    public void OnBtnDown(GUI3DTextureBase gui){
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
    }
    

    /// <summary>
    /// Starts a hold by resetting the shared counter in game data and setting the flag that
    /// OnBtnLongDrag checks.
    /// </summary>
    public void OnBtnLongDown(GUI3DTextureBase gui){
        gui.ChangeTexture(1);
        AppFunc.Instance().getGameData().m_keepDownCount = 0;
        AppFunc.Instance().getGameData().m_keepDownFlag = true;
    }
    
    /// <summary>
    /// Ends the hold so further drag calls stop stepping the quantity.
    /// </summary>
    public void OnBtnLongUp(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
        AppFunc.Instance().getGameData().m_keepDownCount = 0;
        AppFunc.Instance().getGameData().m_keepDownFlag = false;
    }

    public void OnBtnLongExit(GUI3DTextureBase gui){
        gui.ChangeTexture(0);
        AppFunc.Instance().getGameData().m_keepDownCount = 0;
        AppFunc.Instance().getGameData().m_keepDownFlag = false;
    }

    /// <summary>
    /// Repeats the arrow action while held, counting calls in m_keepDownCount. Below 15 it fires
    /// only at count 0, from 15 to 29 every third call (15, 18, 21, 24, 27), and from 30 on every
    /// call. A short press therefore changes the quantity once, and holding speeds it up.
    /// </summary>
    public void OnBtnLongDrag(GUI3DTextureBase gui){
        
        if(AppFunc.Instance().getGameData().m_keepDownFlag)
        {
            gui.ChangeTexture(1);

            if(AppFunc.Instance().getGameData().m_keepDownCount < 15)
            {
                if(AppFunc.Instance().getGameData().m_keepDownCount % 15 == 0)
                {
                    onBtnArrow(gui.id);
                }
            }
            else if(AppFunc.Instance().getGameData().m_keepDownCount < 30)
            {
                if(AppFunc.Instance().getGameData().m_keepDownCount % 3 == 0)
                {
                    onBtnArrow(gui.id);
                }
            }
            else
            {
                if(AppFunc.Instance().getGameData().m_keepDownCount % 1 == 0)
                {
                    onBtnArrow(gui.id);
                }
            }

            AppFunc.Instance().getGameData().m_keepDownCount++;
        }
    }

    /// <summary>
    /// Steps the quantity by the button's id and refreshes the labels, also resetting the button
    /// frame.
    /// </summary>
    public void OnArrow(GUI3DTextureBase gui){
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        AppGameData appGameData = AppFunc.Instance().getGameData();
        
        ShopProduct targetProduct = parentBase.shopGoodsList.shopItemSort[shopId];
        gui.ChangeTexture(0);

        switch(gui.id){
            case 0:
            // Decrease stops at 1 and increase stops at buyMax. With buyMax 5, pressing right at 5
            // keeps 5 and hides the right arrow.
            itmCount--;
            if(itmCount < 1)
            {
                itmCount = 1;
            }
        break;
            case 1:
            itmCount++;
            if(itmCount >= buyMax)
            {
                itmCount = buyMax;
            }
        break;
        }

        if(itmCount <= 1)
        {
            leftBtn.SetActive(false);
        }
        else
        {
            leftBtn.SetActive(true);
        }
        
        if(itmCount >= buyMax)
        {
            rightBtn.SetActive(false);
        }
        else
        {
            rightBtn.SetActive(true);
        }
        
        string str = "購入個数:" + itmCount.ToString();
        itemCount.GetComponent<GUI3DTextBase>().ChangeText(str);    

        //合計金額
        str = "合計金額:";

        int tmpSumPrice = itmCount * targetProduct.price;

        str = str + tmpSumPrice.ToString();
        
        if(appGameData.m_shopKind ==  ShopKind.NoCharge)
        {
            str += "マリー";
        }
        else
        {
            str += "ダイヤ";
        }

        itemSumPrice.GetComponent<GUI3DTextBase>().ChangeText(str);   

    }

    /// <summary>
    /// Called by the hold repeater with the GUI id: 0 decreases, 1 increases, and any other id only
    /// refreshes the labels.
    /// </summary>
    public void onBtnArrow(int btnId){
        AppGameData appGameData = AppFunc.Instance().getGameData();
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        ShopProduct targetProduct = parentBase.shopGoodsList.shopItemSort[shopId];


        switch(btnId)
        {
            case 0:
            itmCount--;
            if(itmCount < 1)
            {
                itmCount = 1;
            }
        break;
            case 1:
            itmCount++;
            if(itmCount >= buyMax)
            {
                itmCount = buyMax;
            }
        break;
        }

        if(itmCount <= 1)
        {
            leftBtn.SetActive(false);
        }
        else
        {
            leftBtn.SetActive(true);
        }
        
        if(itmCount >= buyMax)
        {
            rightBtn.SetActive(false);
        }
        else
        {
            rightBtn.SetActive(true);
        }
        
        string str = "購入個数:" + itmCount.ToString();
        itemCount.GetComponent<GUI3DTextBase>().ChangeText(str);    

        //合計金額
        str = "合計金額:";

        // The total is recomputed from the current quantity, for example 4 × 250 = 1000.
        int tmpSumPrice = itmCount * targetProduct.price;

        str = str + tmpSumPrice.ToString();
        
        if(appGameData.m_shopKind ==  ShopKind.NoCharge)
        {
            str += "マリー";
        }
        else
        {
            str += "ダイヤ";
        }

        itemSumPrice.GetComponent<GUI3DTextBase>().ChangeText(str);   

    }

	/// <summary>
	/// Shows the curtain, moves the panel down by initPosY and starts rising at consMoveY per
	/// frame; Update stops it at y 0. Expects the panel to start at the origin, where Update leaves
	/// it after hiding.
	/// </summary>
	public void Rise()
	{
        CurtainDefault3D.SetActive(true);
		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// If the panel is still rising (moveY positive), the step is flipped to a fast downward one.
	/// After a completed rise, Update has already stored that downward step.
	/// </summary>
	public void Hide()
	{
		dirAnime = -1;
		isAnime = true;
		if(moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
	}
	
	/// <summary>
	/// This is a relative move, so the result depends on the current position.
	/// </summary>
	public void SetInitPosition()
	{
		this.gameObject.transform.Translate(0,initPosY,0);
	}
 
    /// <summary>
    /// Moves by moveY each frame, with no scaling by frame time. When rising, once y passes 0 it
    /// snaps to the origin, stores the downward step for Hide and stops. When hiding, once y
    /// reaches initPosY it hides the indicator, restores the upward step, destroys the GUI through
    /// setActive(false) and returns to the origin.
    /// </summary>
    void Update()
	{
		if(isAnime == true) 
		{
			AppGameData appGameData = AppFunc.Instance().getGameData();

			this.gameObject.transform.Translate(0,moveY,0);

			switch(dirAnime)
			{
				case 1:
				if(moveY > 0)
				{
					if(this.gameObject.transform.position.y > 0)
					{
						this.gameObject.transform.position = new Vector3(0,0,0);
						// Stored for the next Hide. With a GUI rect height of 1 the step is -500
						// per frame.
						moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
				
				case -1:
				if(this.gameObject.transform.position.y <= initPosY)
				{
			    CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

					moveY = consMoveY * appGameData.m_screenGUIRect.height;
					isAnime = false;
					setActive(false);
                    CurtainDefault3D.SetActive(false);
					this.gameObject.SetActive(false);
					this.gameObject.transform.position = new Vector3(0,0,0);
				}
				break;
			}
		}
	}

    /// <summary>
    /// Handles the shop.buy response by server result code. Code 0 opens the purchase result panel,
    /// code 5 opens the buy-error panel, and any other code shows a message in the error window.
    /// </summary>
    public void getRequestShopBuy(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("getRequestShopBuy");
        //通信タイムアウトだったらreturn
        if( ! SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) )
        return;

        string str = string.Empty;
        
        ShopProduct targetProduct = parentBase.shopGoodsList.shopItemSort[shopId];

        
        // The indicator from OnYes is hidden before any branch runs.
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        
        if( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code  == 0 )
        {
            SingletonAudio<SoundPlayer>.instance.playSE("buy");
            IDictionary jsonObject = (IDictionary)MiniJSON.Json.Deserialize(result.text);

            AppManager.GetAppManager().loadAndServerObjActive(false);

            // The indicator is shown again while the result panel takes over.
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

            CommonFunc.Instance().debugLog("getRequestShopBuy ok");

            // Closes this popup at once, without the slide animation, before the result panel
            // rises.
            setActive(false);
			this.gameObject.SetActive(false);
            parentBase.shopGoodsBuyResult.setActive(true);
            // Passes the list index and chosen quantity, not the server id.
            parentBase.shopGoodsBuyResult.setInfo(shopId,itmCount);
            parentBase.shopGoodsBuyResult.Rise();
            
        }
        else if ( SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code  == 5 )
        {
            IDictionary jsonObject = (IDictionary)MiniJSON.Json.Deserialize(result.text);
           
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            
            AppManager.GetAppManager().loadAndServerObjActive(false);
            
            CommonFunc.Instance().debugLog("getRequestShopBuy ok");

            setActive(false);
            this.gameObject.SetActive(false);

            parentBase.shopGoodsBuyError.setActive(true);
            parentBase.shopGoodsBuyError.Rise();
        }
        else
        {
            // Clears the request state before showing the error.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
           
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> texTd;
            texTd = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            str = "エラーが発生しました";

            // Codes 1 to 4 get specific messages, and any other code keeps the generic text.
            switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code)
            {
            case 1:
                str = "商品が存在ません";
            break;
            case 2:
                str = "マリーが足りません";
            break;
            case 3:
                str = "ダイヤが足りません";
            break;
            case 4:
                str = "購入制限数を超えています";
            break;
            case 5:
                str = "倉庫に入りきりません";
            break;
            default:
            break;
            }

			AppManager.GetAppManager().errorWnd.ChangeExplain(str);

            // Dismissing the error hides it and reloads the Shop scene.
            texTd.onUpAsButton = (g) =>
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("Shop",true,true);
            };

			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(texTd);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
