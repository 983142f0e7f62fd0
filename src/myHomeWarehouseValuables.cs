/*
 * A popup window that shows one entry from the user's saved-item list and asks whether to receive
 * it. Init converts the popup size into screen units and hides the object. setActive(true) runs
 * InitView, which packs the textures into one atlas and creates the background, curtain, text,
 * image and button objects; setItem then fills them from userData.m_savedItem. Rise slides the
 * window up from below the screen, and Hide slides it back down; Update drives both using isAnime,
 * dirAnime and moveY. The yes button sends a "saved_item.receive" request, and its callback
 * refreshes the saved list and warehouse paging before showing a message or error window.
 */
using System;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 貴重品保管箱ウィンドウ
/// </summary>
public class myHomeWarehouseValuables : MonoBehaviour {
	/// <summary>
	/// Hidden quad built from atlas entry 0; after creation its shared material replaces
	/// baseMaterial for all later texture parts.
	/// </summary>
	public GameObject			nullpopBG;
	/// <summary>
	/// Filled by setNinePlanePopWindow with the nine-slice background pieces; Init recreates it as
	/// an empty list.
	/// </summary>
	public List<GameObject>		popBGs;
	public GameObject			parentPopBG;
	public Material				matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen width, and Init multiplies it into screen units; e.g. a
	/// width of 1000 gives 403.75.
	/// </summary>
	public float				popBGWidth = 0.40375f;
	/// <summary>
	/// Same as popBGWidth but for height; e.g. a height of 960 gives about 838.
	/// </summary>
	public float				popBGHeight = 0.87291f;

	/// <summary>
	/// Server index of the shown entry, copied by setItem and sent as "idx" when receiving.
	/// </summary>
	public int					saveIdx;
	public int					itemId;
	public ItemKind				category;
	public CropRankEnum			rank;
	public int					itemNum;
	public int					saleNum;
	public int					price;
	public string				itemName;
	public bool					initCreateFlag = true;

	/// <summary>
	/// Base slide step set by Init; Rise uses it as the upward step per frame, while the downward
	/// step is this times m_screenGUIRect.height times 5.
	/// </summary>
	public float				consMoveY;
	/// <summary>
	/// Each path's position here is also its index into texBase and rectUVs, which InitView selects
	/// by number.
	/// </summary>
	public string[]				textureImagePaths;
	/// <summary>
	/// Only a temporary source for packing; InitView clears every element once the atlas is built.
	/// </summary>
	public Texture2D[]			texBase;
	public Texture2D			texMain;
	/// <summary>
	/// UV rectangle of each packed texture inside texMain, in the same order as textureImagePaths.
	/// </summary>
	public Rect[]				rectUVs;
	public Material				baseMaterial;
	public Material				baseTextMaterial;

	/// <summary>
	/// 親を取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public myHomeBase parentBase { get; private set; }

	/// <summary>
	/// GUIコアを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject GUI { get; private set; }

	/// <summary>
	/// はいボタンを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject yesBtn { get; private set; }

	/// <summary>
	/// いいえボタンを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject noBtn { get; private set; }

	/// <summary>
	/// 説明文を取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject explainObj { get; private set; }
	public GameObject explainObj00 { get; private set; }

	/// <summary>
	/// アイテム画像テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject imgObj { get; private set; }

	/// <summary>
	/// アイテム名テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject nameObj { get; private set; }

	/// <summary>
	/// 売却価格テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject saleObj { get; private set; }

	/// <summary>
	/// アイテム説明文テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject explaObj { get; private set; }

	/// <summary>
	/// 売却個数表示テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject saleNumObj { get; private set; }

	/// <summary>
	/// 売却合計金額テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject totalPriceObj { get; private set; }

	/// <summary>
	/// 効果テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject imgObjEffHav { get; private set; }

	/// <summary>
	/// 効果テクスチャを取得します
	/// </summary>
	/// <value>
	/// 値
	/// </value>
	public GameObject imgObjEffHp { get; private set; }


	/// <summary>
	/// 変数定義
	/// </summary>
	/// <param name="parent">親</param>
	public void Init(myHomeBase parent) {
		// Must run before any other method, since setActive, Rise and Update all rely on
		// parentBase and consMoveY.
		parentBase = parent;
		consMoveY=100f;


		// Multiplied here, once per Init call, so later layout code works in screen units.
		popBGWidth*=AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight*=AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs=new List<GameObject>();

		AppGameData chGD=AppFunc.Instance().getGameData();
		// The window starts hidden; setActive(true) builds its view.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates a GameObject under parent, adds this component and runs Init on it before returning
	/// it.
	/// </summary>
	public static myHomeWarehouseValuables Instantiate(myHomeBase parent){
		GameObject go=new GameObject("myHomeWarehouseValuables");
		go.transform.parent=parent.transform;

		go.AddComponent<myHomeWarehouseValuables>();
		go.GetComponent<myHomeWarehouseValuables>().Init(parent);
		return go.GetComponent<myHomeWarehouseValuables>();
	}
	
	/// <summary>
	/// Frees the atlas and materials, then runs setActive(false), which also destroys the GUI tree
	/// and re-enables the short menu.
	/// </summary>
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}
	/// <summary>
	/// false tears down everything InitView created and gives the short menu back; true rebuilds
	/// the view and hides the short menu while the popup is open.
	/// </summary>
	public void  setActive(bool isActive){
		gameObject.SetActive(isActive);
		if(isActive==false){
			//テクスチャ解放
			Destroy(texMain);
			//マテリアル解放
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);

			Destroy(parentPopBG);
			Destroy(matPopBG);

			Destroy(GUI);
			Destroy(CurtainDefault3D);

			parentBase.shortMenu.shortMenuActive(true,false);
		}else{
			InitView();
			// Runs after InitView has dropped its references to the source textures, so those
			// loaded assets can be unloaded.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false,false);
		}
	}

	public void InitView(){
		AppGameData	chGD=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();

		initCreateFlag=false;
		// The order is fixed: index 0 is used for nullpopBG, 1 for the curtain, 2 for the item
		// image, 3 and 4 for yes, 5 and 6 for no, and 9 and 10 for the effect icons.
		textureImagePaths=new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Item/item_s",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Parts/parts_002",
			"Image/GUI/Parts/parts_003",
			"Image/GUI/Button/button_up_001_0",
			"Image/GUI/Button/button_stat_000_0",
		};

		texBase=new Texture2D[textureImagePaths.Length];

		for(int i=0;i<textureImagePaths.Length;i++){
			texBase[i]=(Texture2D)Resources.Load(textureImagePaths[i]);
		}
		
		texMain=new Texture2D(0,0);
		// Packs every source texture into texMain with 1 pixel of padding and a maximum size of
		// 4096.
		rectUVs=texMain.PackTextures(texBase,1,4096,false);
		
		baseMaterial=new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture=texMain;
		baseMaterial.color=new Color(1f,1f,1f,1f);

		// References are dropped so that GC.Collect and the later UnloadUnusedAssets can release
		// the source textures.
		for(int i=0;i<textureImagePaths.Length;i++){
			texBase[i]=null;
		}
		System.GC.Collect();

		AppTextureData texData=AppFunc.Instance().getTextureData();

		//元になるGUIパーツ
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onTextMouseUp=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		// This one delegate object is passed to every texture part below, with its handler fields
		// changed between the Instantiate calls.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 vec3=new Vector3(0,0,0);
		//コア取得
		GUI=new GameObject("GUI");
		GUI.transform.parent=transform;
		
		//ポップアップ用3D
		parentPopBG=new GameObject("parentPopBG");
		parentPopBG.transform.parent=GUI.transform;

		matPopBG=CommonFunc.Instance().createMaterial(1.0f);
		// Builds the nine-slice popup background of popBGWidth by popBGHeight under parentPopBG.
		CommonFunc.Instance().setNinePlanePopWindow(
			texData.popPath["window_002_0"],texData.popTexture["window_002_0"],
			popBGWidth,popBGHeight,0,1.0f,popBGs,texData.popRcUvs["window_002_0"],
			parentPopBG,chGD.m_ScaleGUI,matPopBG,FilterMode.Bilinear,false,onMouseUp);
		// Centres the popup on screen at a depth of 5.
		parentPopBG.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5.0f));


		//元々のポップアップ用3Dオブジェクト
		Rect[] tmpRC=new Rect[1];
		int[] tmpInt=new int[1];
		// Picks the rectangles from rectUVs by the indices in tmpInt; a new int[1] is zero, so
		// this selects entry 0.
		tmpRC=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpInt);
		nullpopBG=GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,5f),
		                                       tmpRC,textureImagePaths[tmpInt[0]],baseMaterial,chGD.m_ScaleGUI,
		                                       onMouseUp,GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent=GUI.transform;
		baseMaterial=nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		tmpRC=new Rect[1];
		tmpInt=new int[]{1};
		tmpRC=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpInt);
		CurtainDefault3D=GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,0f),
		                                       tmpRC,textureImagePaths[tmpInt[0]],baseMaterial,chGD.m_ScaleGUI,
		                                       onMouseUp,GUIDefine.GUIAnchor.MiddleCenter);
		// The curtain sits just behind the popup's z.
		CurtainDefault3D.transform.Translate(0f,0f,parentPopBG.transform.position.z+0.00001f);
		// Stretched to the screen curtain scale.
		CurtainDefault3D.transform.localScale=CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);


		//アイテム名
		int		fontSize=46;
		vec3=new Vector3(0,0,0);
		string	tmpOutStr="アイテム名";
		nameObj=GUI3DTextBase.Instantiate(0,tmpOutStr,vec3,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,onTextMouseUp);
		nameObj.transform.position=parentPopBG.transform.position;
		// Every part follows this pattern: start at the popup centre, shift by half the size to
		// the lower-left corner and 0.0001 toward the camera, then offset by fractions of the
		// size. For example, 0.5 of the width and 0.95 of the height places the name at top
		// centre.
		nameObj.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		float	tmpX=popBGWidth*0.5f;
		float	tmpY=popBGHeight*0.95f;
		nameObj.transform.Translate(new Vector3(tmpX,tmpY,0f));
		// Layer 2 is Unity's Ignore Raycast layer, so text and image parts don't catch clicks; the
		// buttons keep their default layer.
		nameObj.layer=2;
		nameObj.transform.parent=GUI.transform;
		// This text material is reused by every later text object.
		baseTextMaterial=nameObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		
		//アイテム
		tmpRC=new Rect[1];
		tmpInt=new int[]{2};
		tmpRC=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpInt);
		imgObj=GUI3DTextureBase.Instantiate(0,vec3,tmpRC,textureImagePaths[tmpInt[0]],baseMaterial,chGD.m_ScaleGUI,onMouseUp
		                                    ,GUIDefine.GUIAnchor.MiddleCenter);
		imgObj.transform.position=parentPopBG.transform.position;
		imgObj.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		tmpX=popBGWidth*0.25f;
		tmpY=popBGHeight*0.72f;
		imgObj.transform.Translate(new Vector3(tmpX,tmpY,0f));
		imgObj.layer=2;
		imgObj.transform.parent=GUI.transform;


		//売却価格
		fontSize=42;
		vec3=new Vector3(0,0,0);
		tmpOutStr="売却価格";
		saleObj=GUI3DTextBase.Instantiate(0,tmpOutStr,vec3,TextAnchor.UpperLeft,TextAlignment.Left,fontSize,Color.black,onTextMouseUp,
		                                  baseTextMaterial);
		saleObj.transform.position=parentPopBG.transform.position;
		saleObj.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		tmpX=popBGWidth*0.45f;
		tmpY=popBGHeight*0.85f;
		saleObj.transform.Translate(new Vector3(tmpX,tmpY,0f));
		saleObj.layer=2;
		saleObj.transform.parent=GUI.transform;


		//アイテム説明文
		fontSize=42;
		vec3=new Vector3(0,0,0);
		tmpOutStr="アイテム説明アイテム説明アイテム説明アイテム説明アイテム説明あい";
		// Wraps the text to 45% of the popup width at font size 42; setItem wraps the real
		// description the same way.
		tmpOutStr=CommonFunc.Instance().setAutomaticCarrierReturn3D(tmpOutStr,fontSize,(int)(popBGWidth*0.45f));
		explaObj=GUI3DTextBase.Instantiate(0,tmpOutStr,vec3,TextAnchor.UpperLeft,TextAlignment.Left,fontSize,Color.black,onTextMouseUp,
		                                   baseTextMaterial);
		explaObj.transform.position=parentPopBG.transform.position;
		explaObj.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		tmpX=popBGWidth*0.45f;
		tmpY=popBGHeight*0.77f;
		explaObj.transform.Translate(new Vector3(tmpX,tmpY,0f));
		explaObj.layer=2;
		explaObj.transform.parent=GUI.transform;

		
		//アイテムを受け取りますか？
		tmpOutStr="アイテムを受け取りますか？";
		explainObj=GUI3DTextBase.Instantiate(0,tmpOutStr,vec3,TextAnchor.UpperCenter,TextAlignment.Center,46,Color.black,onTextMouseUp,
		                                     baseTextMaterial);
		explainObj.transform.position=parentPopBG.transform.position;
		explainObj.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		tmpX=popBGWidth*0.5f;
		tmpY=popBGHeight*0.35f;
		explainObj.transform.Translate(new Vector3(tmpX,tmpY,0f));
		explainObj.layer=2;
		explainObj.transform.parent=GUI.transform;


		// Pressing shows texture 1 and releasing or leaving restores texture 0; the no button is
		// created while onUpAsButton is OnNo.
		onMouseUp.onDown=OnBtnDown;
		onMouseUp.onUp=OnBtnUp;
		onMouseUp.onExit=OnBtnExit;
		onMouseUp.onUpAsButton=OnNo;
		tmpRC=new Rect[2];
		// Indices 5 and 6 supply the normal and pressed images of the no button.
		tmpInt=new int[]{5,6};
		tmpRC=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpInt);
		noBtn=GUI3DTextureBase.Instantiate(0,vec3,
		                                   tmpRC,textureImagePaths[tmpInt[0]],baseMaterial,chGD.m_ScaleGUI,
		                                   onMouseUp,GUIDefine.GUIAnchor.MiddleCenter);
		noBtn.transform.position=parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		tmpX=popBGWidth*0.25f;
		tmpY=popBGHeight*0.15f;
		noBtn.transform.Translate(new Vector3(tmpX,tmpY,0f));
		noBtn.transform.parent=GUI.transform;
		
		// onUpAsButton is switched to OnYes before the yes button is created.
		onMouseUp.onUpAsButton=OnYes;
		tmpRC=new Rect[2];
		tmpInt=new int[]{3,4};
		tmpRC=CommonFunc.Instance().getGUI3DRectArray(rectUVs,tmpInt);
		yesBtn=GUI3DTextureBase.Instantiate(0,vec3,
		                                    tmpRC,textureImagePaths[tmpInt[0]],baseMaterial,chGD.m_ScaleGUI,
		                                    onMouseUp,GUIDefine.GUIAnchor.MiddleCenter);
		yesBtn.transform.position=parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2,-popBGHeight/2,-0.0001f);
		tmpX=popBGWidth*0.75f;
		tmpY=popBGHeight*0.15f;
		yesBtn.transform.Translate(new Vector3(tmpX,tmpY,0f));
		yesBtn.transform.parent=GUI.transform;

		onMouseUp.onDown=null;
		onMouseUp.onUp=null;
		onMouseUp.onExit=null;

		//エフェクト
		imgObjEffHav=CommonFunc.Instance().setObjectEffectImageIcon(0,EventKind.ObjectHarvest,ItemKind.Object, imgObjEffHav,imgObj,
																	null,  9,-0.0001f, rectUVs, textureImagePaths,baseMaterial, onMouseUp,GUI,0);
		imgObjEffHp  = CommonFunc.Instance().setObjectEffectImageIcon(0,EventKind.ObjectFAH, ItemKind.Object, imgObjEffHp,  imgObj,
																	 null, 10,-0.0002f, rectUVs, textureImagePaths,baseMaterial, onMouseUp,GUI,0);
		// Offset that puts the window below the screen; e.g. a popup height of 838 and a screen
		// height of 960 give -899.
		initPosY=-(popBGHeight+chGD.m_screen_height)/2;
	}

	/// <summary>
	/// Shows the indicator and sends the entry index and the current warehouse page; the window
	/// stays open until getRequestMoveItem handles the reply.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		gui.ChangeTexture(0);
		AppGameData	chGD=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();

		CommonFunc.Instance().debugLog("OnYes");

		System.Collections.Hashtable row=new System.Collections.Hashtable();
		row.Add("idx",	saveIdx.ToString());
		row.Add("p",   parentBase.myWarehouse.presentPageNum.ToString());

		SingletonMonoBehaviour<ApiRequest>.Instance.Request("saved_item.receive",row,getRequestMoveItem);
	}
	/// <summary>
	/// Slides the window out without any request.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		Hide();
	}
	/// <summary>
	/// Copies entry index of userData.m_savedItem into the objects InitView created, so it only
	/// works after setActive(true).
	/// </summary>
	public void  setItem(int index){
		AppGameData		chGD=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();
		string	tmpStr=string.Empty;
		saveIdx=userData.m_savedItem[index].idx;
		itemId=userData.m_savedItem[index].itemId;
		itemNum=userData.m_savedItem[index].num;
		itemName=CommonFunc.Instance().getItemName(userData.m_savedItem[index].kind,userData.m_savedItem[index].itemId);
		// Crop kinds get a suffix: Crop appends "のタネ", while CropB, CropA and CropS append their
		// rank letter. Other kinds keep the plain name.
		switch(userData.m_savedItem[index].kind){
		case ItemKind.Crop:
			itemName+="のタネ";
			break;
		case ItemKind.CropB:
			itemName+=" B";
			break;
		case ItemKind.CropA:
			itemName+=" A";
			break;
		case ItemKind.CropS:
			itemName+=" S";
			break;
		}
		nameObj.GetComponent<GUI3DTextBase>().ChangeText(itemName);
		imgObj.GetComponent<GUI3DTextureBase>().setItemImageTexture(string.Empty,userData.m_savedItem[index].kind,itemId,TextureSizeKind.S,0);

		tmpStr=userData.m_savedItem[index].text;
		tmpStr=CommonFunc.Instance().setAutomaticCarrierReturn3D(tmpStr,42,(int)(popBGWidth*0.45f));
		explaObj.GetComponent<GUI3DTextBase>().ChangeText(tmpStr);

		// getItemNum formats the count for the item's kind, and the result is shown in the sale
		// text.
		tmpStr=CommonFunc.Instance().getItemNum(userData.m_savedItem[index].kind,itemNum);
		saleObj.GetComponent<GUI3DTextBase>().ChangeText(tmpStr);

		// Effect icons are shown only for Object items that have the matching effect; every other
		// kind hides both icons.
		bool	objEffHarvesFlag=false;
		if(userData.m_savedItem[index].kind==ItemKind.Object){
			objEffHarvesFlag=CommonFunc.Instance().checkObjectEffect(itemId,EventKind.ObjectHarvest);
		}
		imgObjEffHav.SetActive(objEffHarvesFlag);

		bool	objEffFAHFlag=false;
		if(userData.m_savedItem[index].kind==ItemKind.Object){
			objEffFAHFlag=CommonFunc.Instance().checkObjectEffect(itemId,EventKind.ObjectFAH);
		}
		imgObjEffHp.SetActive(objEffFAHFlag);
	}

	public void  OnBtnDown(GUI3DTextureBase gui){
		gui.ChangeTexture(1);
	}
	public void  OnBtnUp(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}
	public void  OnBtnExit(GUI3DTextureBase gui){
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Needs InitView to have set initPosY and CurtainDefault3D. It moves the window below the
	/// screen and starts the upward slide at consMoveY per frame.
	/// </summary>
	public void  Rise(){
		CurtainDefault3D.SetActive(true);
		
		SetInitPosition();
		gameObject.SetActive(true);
		dirAnime=1;
		isAnime=true;
		moveY=consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
	}
	public void Hide(){
		dirAnime=-1;
		// If the window is still rising, the step is flipped to a large downward value; e.g.
		// consMoveY 100 with a GUI height of 1 gives -500 per frame. A negative step is kept as it
		// is.
		if(moveY>0){moveY=-consMoveY*AppFunc.Instance().getGameData().m_screenGUIRect.height*5f;}
		isAnime=true;
	}
	public void SetInitPosition(){
		// The move is relative, so it assumes the window is at the origin; Update resets it there
		// when each slide ends.
		gameObject.transform.Translate(0f,initPosY,0f);
	}
	public bool		isAnime{get;private set;}
	public int		dirAnime{get;private set;}
	public float	moveY{get;private set;}
	public float	initPosY{get;private set;}

	public GameObject	CurtainDefault3D{get;private set;}

	/// <summary>
	/// While isAnime is set, the window moves by moveY each frame. Rising stops once y passes 0,
	/// snapping the window to the origin. Falling stops at or below initPosY and then tears the
	/// view down.
	/// </summary>
	void Update(){
		if(isAnime==true){
			AppGameData	chGD=AppFunc.Instance().getGameData();
			gameObject.transform.Translate(0f,moveY,0f);
			switch(dirAnime){
			case 1:
				if(moveY>0){
					if(gameObject.transform.position.y>0f){
						gameObject.transform.position=new Vector3(0f,0f,0f);
						// Preloads the downward step for a later Hide.
						moveY=-consMoveY*chGD.m_screenGUIRect.height*5f;

						isAnime=false;
					}
				}
				break;
			case -1:
				if(gameObject.transform.position.y<=initPosY){
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					// Leaves moveY positive, which is the state Hide checks before choosing the
					// downward step.
					moveY=(consMoveY*chGD.m_screenGUIRect.height);
					isAnime=false;
					// Destroy in Unity takes effect at the end of the frame, so the curtain can
					// still be deactivated right after this.
					setActive(false);
					
					CurtainDefault3D.SetActive(false);

					gameObject.SetActive(false);
					// Resets the position so that the next Rise's relative offset starts from
					// zero.
					gameObject.transform.position=new Vector3(0f,0f,0f);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Handles the receive reply. Code 0 hides the window, replaces the saved list and paging
	/// values from the JSON, then shows either a success message or a "warehouse full" error. Any
	/// other code shows a general error.
	/// </summary>
	public void  getRequestMoveItem(ApiRequest.Result result){

		CommonFunc.Instance().debugLog("RequestChatMenuBuy");
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))return;
		string	tmpStr=string.Empty;
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);

		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code==0){
			AppManager.GetAppManager().loadAndServerObjActive(false);
			CommonFunc.Instance().debugLog("RequestChatMenuBuy ok");
			Hide();

			IDictionary rDic=(IDictionary)Json.Deserialize(result.text);

			// The indicator is shown again for the slide-out; Update hides it when the window
			// reaches initPosY.
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
			AppGameData chGD=AppFunc.Instance().getGameData();
			AppUserData userData=AppFunc.Instance().getUserData();
			if(rDic.Contains("list") && rDic["list"]!=null){
				IList jsonArray=(IList)rDic["list"];
				userData.setSavedItem(jsonArray);
			}

			// Each paging value is reset to 0 and then overwritten only when its key is present
			// and non-null; e.g. a reply without "total_pages" leaves presentMaxPage at 0.
			parentBase.myWarehouse.presentPageNum=0;
			if(rDic.Contains("page") && rDic["page"]!=null){
				parentBase.myWarehouse.presentPageNum=int.Parse(rDic["page"].ToString());
			}
			parentBase.myWarehouse.presentMaxPage=0;
			if(rDic.Contains("total_pages") && rDic["total_pages"]!=null){
				parentBase.myWarehouse.presentMaxPage=int.Parse(rDic["total_pages"].ToString());
			}
			parentBase.myWarehouse.presentNum=0;
			if(rDic.Contains("total_results") && rDic["total_results"]!=null){
				parentBase.myWarehouse.presentNum=int.Parse(rDic["total_results"].ToString());
			}

			bool overFlag=false;
			// A missing or null "over" is treated as false.
			if(rDic.Contains("over") && rDic["over"]!=null){overFlag=bool.Parse(rDic["over"].ToString());}
			if(overFlag==false){
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.white);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("アイテムを受け取りました");
				// The message window is raised at the yes button's depth, and the warehouse list
				// is rebuilt straight away.
				AppManager.GetAppManager().miniMesWnd.Rise(yesBtn.transform.position.z);
				//リスト生成
				parentBase.myWarehouse.SetList();
			}else{
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseUp;
				onMouseUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

				tmpStr="倉庫がいっぱいで受け取れませんでした";
				AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);

				// For the full case, the error button closes the error window and this popup and
				// rebuilds the list.
				onMouseUp.onUpAsButton=delegate(GUI3DTextureBase gui){
					SingletonAudio<SoundPlayer>.instance.playSE("back");
					AppManager.GetAppManager().errorWnd.Hide();
					Hide();
					//リスト生成
					parentBase.myWarehouse.SetList();
				};
				AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseUp);
				AppManager.GetAppManager().errorWnd.Rise(10f);
			}
		}else{ // API
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			//エラー時
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseUp;
			onMouseUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			tmpStr="エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(tmpStr);

			// For the general error, the button closes both windows and sets the warehouse scene
			// to SetSavedItem instead of rebuilding the list.
			onMouseUp.onUpAsButton=delegate(GUI3DTextureBase gui){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				Hide();
				parentBase.myWarehouse.scene=myHomeWarehouse.Scene.SetSavedItem;
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseUp);
			AppManager.GetAppManager().errorWnd.Rise(10f);

		}
	}
}
