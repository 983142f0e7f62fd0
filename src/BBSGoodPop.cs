/*
 * Shows a paged popup listing the users who gave a "good" to a board topic or reply. Instantiate
 * attaches the component under a BBSBase and runs Init, which converts the size fractions to
 * screen units and leaves the object inactive. setActive(true) builds every visual through
 * InitView, and setActive(false) destroys them again. setInfo and OnPage request one page from the
 * topic or reply endpoint, chosen by sceneView. The two callbacks copy the page counts and user
 * entries into the fields and rebuild the rows through setList, or open the shared error window.
 * Rise and Hide set a direction and step that Update applies each frame to slide the popup in and
 * out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class BBSGoodPop : MonoBehaviour {

	//=============
	//定数や変数の宣言


	public const int listMax=5;

	/// <summary>
	/// Hidden placeholder built first in InitView; its renderer's shared material then becomes
	/// baseMaterial for every later texture object.
	/// </summary>
	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// Starts as a fraction of the screen width and becomes screen units after Init multiplies it,
	/// so Init must run only once per instance; for example 0.47535 times a width of 1280 gives
	/// about 608.4.
	/// </summary>
	public float popBGWidth=0.47535f;
	/// <summary>
	/// Same conversion on the height: 0.87291 times 720 gives about 628.5, which every vertical
	/// offset and the hidden start position are scaled from.
	/// </summary>
	public float popBGHeight=0.87291f;

	/// <summary>
	/// Base slide step per frame, set to 100 in Init; Rise uses it as is and Hide multiplies it for
	/// a faster exit.
	/// </summary>
	public float consMoveY;

	public BBSBase parentBase{ get; private set; }
	public bool initCreateFlag=true;
	public GameObject listParent{ get; private set; }
	public GameObject GUI{ get; private set; }
	public GameObject endBtn{ get; private set; }
	public GameObject nullText{ get; private set; }
	public GameObject title{ get; private set; }
	public GameObject explain{ get; private set; }

	public GameObject prevBtn{ get; private set; }
	public GameObject nextBtn{ get; private set; }
	public GameObject pageText{ get; private set; }

	/// <summary>
	/// Indices into this array, texBase and rectUVs refer to the same image, because PackTextures
	/// returns one UV rect per input texture in input order.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	/// <summary>
	/// The three lists hold one row each per user entry and are filled in step by setList, so index
	/// n in each belongs to the same row.
	/// </summary>
	public List<GameObject> listBase{ get; private set; }
	public List<GameObject> listName{ get; private set; }
	public List<GameObject> listCut{ get; private set; }

	public List<GoodUserInfo> goodUserInfoList;
	

	/// <summary>
	/// Zero-based page sent as "p" in requests; setList shows it plus one.
	/// </summary>
	public int nowPageNum;
	/// <summary>
	/// Page count from "total_pages"; 0 when the server sends none, which hides the page text.
	/// </summary>
	public int maxPageNum;
	public int goodUserNum;
	public int bbsIdx;

	public GameObject explainListText{ get; private set; }


	//Hideのアニメーション
	public bool isAnime{ get; private set; }
	/// <summary>
	/// +1 while rising, -1 while hiding; Update only reacts to these two values.
	/// </summary>
	public int dirAnime{ get; private set; }
	/// <summary>
	/// Vertical distance moved each frame while isAnime is true; its sign gives the direction.
	/// </summary>
	public float moveY{ get; private set; }
	/// <summary>
	/// Off-screen start height below the centre, set at the end of InitView and read by
	/// SetInitPosition and the hide check in Update.
	/// </summary>
	public float initPosY{ get; private set; }

	public GameObject CurtainDefault3D{ get; private set; }
	public BBSScene sceneView;

	//=============
	

	//=============
	public static BBSGoodPop Instantiate(BBSBase parent){

		GameObject obj=new GameObject("BBSGoodPop");
		obj.transform.parent=parent.transform;

		obj.AddComponent<BBSGoodPop>();
		obj.GetComponent<BBSGoodPop>().Init(parent);
		
		return obj.GetComponent<BBSGoodPop>();
		
	}
	
	/// <summary>
	/// Stores the owner, scales the popup size and creates empty lists; the visuals are built later
	/// by InitView.
	/// </summary>
	public void Init(BBSBase parent){
		
		parentBase=parent;
		
		consMoveY=100f;
		
		
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		popBGs=new List<GameObject>();
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		
		goodUserInfoList=new List<GoodUserInfo>();
		
		listBase=new List<GameObject>();
		listName=new List<GameObject>();
		listCut=new List<GameObject>();
		
		// The popup stays inactive until setActive(true) builds its view.
		this.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Frees the generated atlas and materials, then runs the full teardown in setActive(false),
	/// which also re-enables the owner's short menu.
	/// </summary>
	public void OnDestroy(){
		
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
		
	}
	
	/// <summary>
	/// Single switch for building or tearing down the popup; the short menu is turned off while the
	/// popup exists and back on when it goes away.
	/// </summary>
	public void setActive(bool isActive){
		
		this.gameObject.SetActive(isActive);
		
		if(isActive==false){
			
			// Destroys everything InitView created, so each later activation rebuilds the view
			// from scratch.
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(listParent);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			
			parentBase.shortMenu.shortMenuActive(true,false);
			
		}
		else{
			
			// UnloadUnusedAssets runs after InitView so the source textures, which InitView no
			// longer references after packing, can be released.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			
			parentBase.shortMenu.shortMenuActive(false,false);
			
		}
		
	}
	
	/// <summary>
	/// Builds the background, curtain, title, close button, page controls and text objects; it must
	/// run before setList, which positions rows relative to parentPopBG and reads rectUVs and the
	/// shared materials.
	/// </summary>
	public void InitView(){
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();
		
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText;
		onMouseText=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
		onMouse=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		
		Vector3 pos=new Vector3(0f,0f,0f);
		
		nowPageNum=0;
		maxPageNum=0;
		goodUserNum=0;
		
		
		GUI=new GameObject("GUI");
		GUI.transform.parent=this.transform;
		
		listParent=new GameObject("List");
		listParent.transform.parent=GUI.transform;
		
		parentPopBG=new GameObject("parentPopBG");
		parentPopBG.transform.parent=GUI.transform;
		
		initCreateFlag=false;
		
		
		// Indices used below: 0 for the hidden placeholder, 1 for the curtain, 2 and 3 for the
		// close button, 6 and 7 for previous, 8 and 9 for next, 4 for the row base and 10 for the
		// row separator.
		textureImagePaths=new string[12]{
			
			"Image/null",
			"Image/black_alpha",
			
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_102",
			"Image/GUI/Parts/parts_104",
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_141_0",//前のページ
			"Image/GUI/Button/button_142_0",
			"Image/GUI/Button/button_142_0",//次のページ
			"Image/GUI/Parts/parts_106", "Image/GUI/Parts/parts_107"

			
		};
		
		texBase=new Texture2D[textureImagePaths.Length];
		
		for(int i=0;i<textureImagePaths.Length;i++){
			
			texBase[i]=(Texture2D)Resources.Load(textureImagePaths[i]);
			
		}
		
		
		// Packs all loaded images into one atlas with 1 pixel of padding and at most 4096 pixels
		// per side; rectUVs keeps each image's UV rect in array order.
		texMain=new Texture2D(0,0);
		rectUVs=texMain.PackTextures(texBase,1,4096,false);
		
		baseMaterial=new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture=texMain;
		baseMaterial.color=new Color(1f,1f,1f,1f);
		
		
		// Drops the references to the loaded sources now that their pixels live in texMain, so the
		// later UnloadUnusedAssets can free them.
		for(int i=0;i<textureImagePaths.Length;i++){
			
			texBase[i]=null;
			
		}
		System.GC.Collect();
		
		
		AppTextureData texData=AppFunc.Instance().getTextureData();
		
		matPopBG=CommonFunc.Instance().createMaterial(1f);
		
		// Builds the nine-slice window into popBGs under parentPopBG at popBGWidth by popBGHeight,
		// then places it at GUI position (0.5, 0.5, 5).
		CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"],texData.popTexture["window_008"],popBGWidth,popBGHeight,0,1f,popBGs,texData.popRcUvs["window_008"],parentPopBG,gameData.m_ScaleGUI,matPopBG,FilterMode.Bilinear,false,onMouse);
		
		parentPopBG.transform.position=CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5f));
		
		
		
		Rect[] uvs;
		int[] frames;
		
		//=============
		//空のObject
		uvs=new Rect[1];
		frames=new int[1];
		frames=new int[1]{0};
		uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
		nullpopBG=GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,5f),uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
		nullpopBG.transform.parent=GUI.transform;
		// From here on, every texture object is created with the renderer's shared material
		// instead of the one created above.
		baseMaterial=nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);
		
				//=============
		//画面全体の影
		uvs=new Rect[1];
		frames=new int[1];
		frames=new int[1]{1};
		uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
		CurtainDefault3D=GUI3DTextureBase.Instantiate(0,new Vector3(0f,0f,0f),uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
		// Offsets the curtain by 0.00001 on z from the window so the two never share a depth, then
		// scales it to cover the screen.
		CurtainDefault3D.transform.Translate(0,0,parentPopBG.transform.position.z+0.00001f);
		CurtainDefault3D.transform.localScale=CommonFunc.Instance().getScreenCurtain();
		CurtainDefault3D.SetActive(false);
		
		//=============
		int fontSize=50;
		pos=new Vector3(0f,0f,0f);
		string contents=string.Empty;
		
		// Created with a null material only so its renderer's shared material can be taken as
		// baseTextMaterial for the other text objects.
		nullText=GUI3DTextBase.Instantiate(0,contents,pos,TextAnchor.UpperCenter,TextAlignment.Center,fontSize,Color.black,onMouseText,null);
		nullText.layer=2;
		
		nullText.transform.parent=GUI.transform;
		
		
		baseTextMaterial=nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullText.SetActive(false);
		
		
		//=============
		//タイトルText
		contents="グッドしてくれた人";
		fontSize=56;
		
		title=GUI3DTextBase.Instantiate(0,contents,pos,TextAnchor.MiddleCenter,TextAlignment.Center,fontSize,Color.black,onMouseText,baseTextMaterial);
		title.transform.position=parentPopBG.transform.position;
		// Placement pattern used below: move to the window's lower-left corner, then offset by
		// fractions of its size; the title lands at 50% width and 92% height, about (304, 578)
		// from the corner for a 608 by 628.5 window.
		title.transform.Translate(-popBGWidth/2f,-popBGHeight/2f,0f);
		
		float offPosX=popBGWidth*0.50f;
		float offPosY=popBGHeight*0.92f;
		title.transform.Translate(new Vector3(offPosX,offPosY,-0.0001f));
		title.transform.parent=GUI.transform;
		title.layer=2;

		
		//=============
		//========
		//Close-Btn
		onMouse.onDown=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		onMouse.onUp=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		onMouse.onExit=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		onMouse.onUpAsButton=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnNo);
		
		//=============
		
		uvs=new Rect[2];
		frames=new int[2];
		frames=new int[2]{2,3};
		uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
		// Frames 2 and 3: ChangeTexture(1) shows the pressed frame and ChangeTexture(0) restores
		// the normal one.
		endBtn=GUI3DTextureBase.Instantiate(0,pos,uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
		endBtn.transform.position=parentPopBG.transform.position;
		endBtn.transform.Translate(-popBGWidth/2f,-popBGHeight/2f,0f);
		
		offPosX=popBGWidth*0.50f;
		offPosY=popBGHeight*0.1f;
		endBtn.transform.Translate(new Vector3(offPosX,offPosY,-0.0001f));
		endBtn.transform.parent=GUI.transform;

		
		//=============


		//========
		//prev Page
		onMouse.onUpAsButton=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnPage);
		
		//=============
		
		uvs=new Rect[2];
		frames=new int[2];
		frames=new int[2]{6,7};
		uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
		// Id 0 tells OnPage this is the previous-page button; it is offset by the
		// corner-plus-fraction pattern to 30% width and 84% height.
		prevBtn=GUI3DTextureBase.Instantiate(0,pos,uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
		prevBtn.transform.Translate(new Vector3(-popBGWidth/2f,-popBGHeight/2f,0f));

		offPosX=popBGWidth*0.3f;
		offPosY=popBGHeight*0.84f;
		prevBtn.transform.Translate(new Vector3(offPosX,offPosY,0f));
		prevBtn.transform.parent=GUI.transform;
		prevBtn.layer=10;
		// Both page buttons start hidden; setList decides their visibility from the page counts.
		prevBtn.SetActive(false);

		
		//=============


		//========
		//next Page
		
		//=============
		
		uvs=new Rect[2];
		frames=new int[2];
		frames=new int[2]{8,9};
		uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
		// Id 1 marks the next-page button for the switch in OnPage.
		nextBtn=GUI3DTextureBase.Instantiate(1,pos,uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
		nextBtn.transform.Translate(new Vector3(-popBGWidth/2f,-popBGHeight/2f,0f));

		offPosX=popBGWidth*0.7f;
		offPosY=popBGHeight*0.84f;
		nextBtn.transform.Translate(new Vector3(offPosX,offPosY,0f));
		nextBtn.transform.parent=GUI.transform;
		nextBtn.layer=10;
		nextBtn.SetActive(false);
		
		//=============												
		//========
		onMouse.onUpAsButton=null;
		
		//=============
		
		
		contents=nowPageNum.ToString()+"/"+maxPageNum.ToString();
		pageText=GUI3DTextBase.Instantiate(0,contents,pos,TextAnchor.MiddleCenter,TextAlignment.Center,fontSize,Color.black,onMouseText,baseTextMaterial);
		
		pageText.transform.position=parentPopBG.transform.position;
		pageText.transform.Translate(-popBGWidth/2f,-popBGHeight/2f,-0.0001f);
		
		offPosX=popBGWidth*0.50f;
		offPosY=popBGHeight*0.84f;
		pageText.transform.Translate(offPosX,offPosY,0f);
		pageText.transform.parent=GUI.transform;
		pageText.layer=10;
		pageText.SetActive(false);

		
		//=============
		
		fontSize=48;
		contents=string.Empty;
		
		explainListText=GUI3DTextBase.Instantiate(0,contents,pos,TextAnchor.MiddleCenter,TextAlignment.Center,fontSize,Color.black,onMouseText,baseTextMaterial);
		explainListText.transform.position=parentPopBG.transform.position;
		// Horizontally centred on the window and raised to 60% of its height from the bottom edge.
		explainListText.transform.Translate(0f,-popBGHeight/2f,-0.0001f);
		explainListText.transform.Translate(0f,popBGHeight*0.6f,0);
		explainListText.layer=10;
		
		explainListText.transform.parent=GUI.transform;
		
		// Puts the popup's start half a window plus half a screen below centre, for example
		// -(628.5 + 720) / 2 = -674.25.
		initPosY=-(popBGHeight+gameData.m_screen_height)/2f;
		
		
	}
	
	
	/// <summary>
	/// Rebuilds the rows for the current page from goodUserInfoList and updates the page label and
	/// buttons; it relies on the objects made by InitView.
	/// </summary>
	public void setList(){
		
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		AppUserData userData=AppFunc.Instance().getUserData();
		
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText;
		onMouseText=new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
		onMouse=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		
		Vector3 pos=new Vector3(0f,0f,0f);

	
		string contents=string.Empty;
		
		float x,y;
		
		Rect[] uvs;
		int[] frames;

		GameObject obj;
		int fontSize;
		int listNum=0;

		
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(listName);
		CommonFunc.Instance().parenrCancelArray(listCut);
		// Resets the row container to the origin, so new rows are placed only relative to
		// parentPopBG.
		listParent.transform.position=new Vector3(0f,0f,0f);
		listParent.transform.localPosition=new Vector3(0f,0f,0f);
		

		//=============
		//ページめくり
		contents=(nowPageNum+1).ToString();
		contents+="/"+maxPageNum.ToString();
		pageText.GetComponent<GUI3DTextBase>().ChangeText(contents);

		// Previous shows only when there is more than one page and this is not the first page.
		if(maxPageNum>1){
			if(nowPageNum<=0){
				
				prevBtn.SetActive(false);
				
			}
			else{
				
				prevBtn.SetActive(true);
				
			}
		}
		else{

			prevBtn.SetActive(false);

		}

		if(maxPageNum>1){
			// Next hides on the last page: with 3 pages and nowPageNum 2, 3 - 3 = 0 hides it.
			if(maxPageNum-(nowPageNum+1)<=0){

				nextBtn.SetActive(false);

			}
			else{

				nextBtn.SetActive(true);

			}
		}
		else{

			nextBtn.SetActive(false);

		}



		// With no pages, for example when no one has given a good, the page label is hidden
		// entirely.
		if(maxPageNum<=0){

			pageText.SetActive(false);

		}
		else{

			pageText.SetActive(true);

		}
		//===========
		
		
		listNum=0;
		
		// One row per entry the server returned; the row count is not capped here.
		for(int i=0;i<goodUserInfoList.Count;i++){
			
			GoodUserInfo info=goodUserInfoList[i];
			
			uvs=new Rect[1];
			frames=new int[1];
			frames=new int[1]{4};
			uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
			obj=GUI3DTextureBase.Instantiate(0,pos,uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
			obj.transform.position=parentPopBG.transform.position;
			obj.transform.Translate(-popBGWidth/2f,-popBGHeight/2f,-0.0001f);
			
			x=popBGWidth*0.50f;
			y=popBGHeight*0.75f;
			// Row 0's base sits at 75% of the window height before its height is set to 12% of the
			// window.
			obj.transform.Translate(x,y,0f);
			
			obj.transform.localScale=new Vector3(obj.transform.localScale.x,popBGHeight*0.12f,obj.transform.localScale.z);
			
			x=0f;
			// Each row moves down by one row height per earlier row; with a 628.5 window a row is
			// about 75.4 high, so row 2 starts about 150.8 lower.
			y=-obj.transform.localScale.y*listNum-0;
			
			
			obj.transform.Translate(x,y,0f);
			
			obj.layer=10;
			
			obj.transform.parent=listParent.transform;
			
			// The base stays hidden; it only provides the row's position and size.
			obj.SetActive(false);
			
			listBase.Add(obj);


			//=====
			uvs=new Rect[1];
			frames=new int[1];
			frames=new int[1]{10};
			uvs=CommonFunc.Instance().getGUI3DRectArray(rectUVs,frames);
			// The separator gets the entry index as its id and sits on the lower edge of the base,
			// half the base height below its centre.
			obj=GUI3DTextureBase.Instantiate(i,pos,uvs,textureImagePaths[frames[0]],baseMaterial,gameData.m_ScaleGUI,onMouse);
			obj.transform.position=listBase[listNum].transform.position;
			obj.transform.Translate(0f,-listBase[listNum].transform.localScale.y/2f,0f);
			
			obj.layer=10;
			
			// The separator's collider is disabled so it does not receive clicks.
			obj.GetComponent<MeshCollider>().enabled=false;
			
			obj.transform.parent=listParent.transform;
			
			listCut.Add(obj);
			//=====
			
			
			//=====
			fontSize=66;
			contents=info.name;
			
			obj=GUI3DTextBase.Instantiate(0,contents,pos,TextAnchor.MiddleCenter,TextAlignment.Center,fontSize,Color.black,onMouseText,baseTextMaterial);
			// The name text is centred on the row base and moved 0.0001 nearer on z.
			obj.transform.position=listBase[listNum].transform.position;

			obj.transform.Translate(0f,0f,-0.0001f);
			
			obj.layer=10;
			
			obj.GetComponent<MeshCollider>().enabled=false;
			
			obj.transform.parent=listParent.transform;
			
			listName.Add(obj);
			//=====
			
			listBase[listNum].transform.localScale=new Vector3(listName[listNum].renderer.bounds.size.x,listName[listNum].renderer.bounds.size.y,listBase[listNum].transform.localScale.z);
			
			listNum++;
	
		}


    


		

		


		

		contents=string.Empty;

		explainListText.GetComponent<GUI3DTextBase>().ChangeText(contents);
	
		// Frees what the rebuild left unused, then clears the loading indicator and the mask that
		// the request started.
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}

	//==============
	
	public void OnBtn(GUI3DTextureBase gui){

		
		
	}

	/// <summary>
	/// Starts the hide animation and re-enables whichever list popup matches sceneView, so the user
	/// returns to the list they came from.
	/// </summary>
	public void OnNo(GUI3DTextureBase gui){
		
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		gui.ChangeTexture(0);
		
		Hide();
		
		if(sceneView==BBSScene.BBS){
			
			parentBase.bbsMainListPop.gameObject.SetActive(true);
			
		}
		
		if(sceneView==BBSScene.Reply){
			
			parentBase.bbsReplyListPop.gameObject.SetActive(true);
			
		}
	}

	/// <summary>
	/// Records which post and view this popup is for and requests the given page; a sceneView other
	/// than BBS or Reply sends no request.
	/// </summary>
	public void setInfo(int bbsIdx,BBSScene sceneView,int pageNum=0){
		
		this.sceneView=sceneView;
		
		this.bbsIdx=bbsIdx;

		nowPageNum=pageNum;

		if(this.sceneView==BBSScene.BBS){
			
			Hashtable requestData=new Hashtable();
			requestData.Add("topic",bbsIdx.ToString());
			requestData.Add("p",pageNum.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.topic_good_list",requestData,getRequestTopicGoodList,false);
			
		}
		
		if(this.sceneView==BBSScene.Reply){
			
			Hashtable requestData=new Hashtable();
			requestData.Add("reply",bbsIdx.ToString());
			requestData.Add("p",pageNum.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.reply_good_list",requestData,getRequestReplyGoodList,false);
			
		}
		
	}
	// 前・次ページ
	public void OnPage(GUI3DTextureBase gui) {

		// Id 0 steps back and stops at page 0; id 1 steps forward and stops at the last page, for
		// example 3 pages with nowPageNum 2 stays at 2.
		SingletonAudio<SoundPlayer>.instance.playSE("tap");

		gui.ChangeTexture(0);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		
		switch(gui.id) {
			
			case 0:
				nowPageNum--;
				if(nowPageNum<0){
					nowPageNum=0;
				}
				break;
				
			case 1:
				nowPageNum++;
				
				if(nowPageNum+1>maxPageNum){
					nowPageNum=maxPageNum-1;
				}
			break;
		}

		// Requests the adjusted page; the callback then replaces nowPageNum with the "page" value
		// the server returns.
		if(sceneView==BBSScene.BBS){
			
			Hashtable requestData=new Hashtable();
			requestData.Add("topic",bbsIdx.ToString());
			requestData.Add("p",nowPageNum.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.topic_good_list",requestData,getRequestTopicGoodList,false);
			
		}
		
		if(sceneView==BBSScene.Reply){
			
			Hashtable requestData=new Hashtable();
			requestData.Add("reply",bbsIdx.ToString());
			requestData.Add("p",nowPageNum.ToString());
			SingletonMonoBehaviour<ApiRequest>.Instance.Request("board.reply_good_list",requestData,getRequestReplyGoodList,false);
			
		}
	
	}

	/// <summary>
	/// Shared press handler: frame 1 is the pressed look.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui){
		
		gui.ChangeTexture(1);
		
	}


	/// <summary>
	/// Release and exit both return to frame 0 so a button does not stay pressed.
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui){
		
		gui.ChangeTexture(0);
		
	}
	
	public void OnBtnExit(GUI3DTextureBase gui){
		
		gui.ChangeTexture(0);
		
	}

	
	//==============

	
	//==============
	//アニメーション
	public void Rise(){
		
		// Shows the curtain, drops the popup to initPosY, then slides it up by consMoveY each
		// frame until Update snaps it to the centre.
		CurtainDefault3D.SetActive(true);
		SetInitPosition();
		this.gameObject.SetActive(true);
		dirAnime=+1;
		isAnime=true;
		moveY=consMoveY;
		AppManager.GetAppManager().loadMaskActive(false);
		
	}
	
	public void Hide(){
		
		// A popup still rising switches at once to a fast downward step, for example -100 times a
		// GUI height of 1 times 5 gives -500 per frame; a negative step is kept as is.
		if(moveY>0){
			moveY=-consMoveY*AppFunc.Instance().getGameData().m_screenGUIRect.height*5;
		}
		dirAnime=-1;
		isAnime=true;
		
	}

	public void SetInitPosition(){
		
		// Moves relative to the current position, so it assumes the popup starts at the origin,
		// where Update leaves it at the end of both animations.
		gameObject.transform.Translate(0f,initPosY,0f);
		
	}
	
	/// <summary>
	/// Applies moveY once per frame, not scaled by frame time, then checks the end condition for
	/// the current direction.
	/// </summary>
	private void Update(){
		
		if(isAnime==true){
			
			
			AppGameData gameData=AppFunc.Instance().getGameData();
			
			gameObject.transform.Translate(0f,moveY,0f);
			
			switch(dirAnime){
			case +1:

				if(moveY>0){
					
					// Once it rises past y = 0 it snaps to the origin and sets the downward step
					// that the next Hide will use.
					if(gameObject.transform.position.y>0f){

						gameObject.transform.position=new Vector3(0f,0f,0f);
						
						moveY=-consMoveY*gameData.m_screenGUIRect.height*5;

						isAnime=false;
					}
					
				}
				
				break;
				
			case -1:
				// Once it reaches the start height it hides the curtain, tears the view down
				// through setActive(false) and returns to the origin ready for the next Rise.
				if(gameObject.transform.position.y<=initPosY){
					
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					
					moveY=consMoveY*gameData.m_screenGUIRect.height;
					isAnime=false;
					
					CurtainDefault3D.SetActive(false);
					
					setActive(false);
					
					gameObject.SetActive(false);
					gameObject.transform.position=new Vector3(0f,0f,0f);
					
				}
				
				break;
			}
			
		}
		
	}

	
	//==============

	public void getRequestTopicGoodList(ApiRequest.Result result){
		
		// Handles the topic request; the page fields are cleared before parsing, so a failure
		// leaves them empty.
		CommonFunc.Instance().debugLog("TopicGoodList");
		
		// Returns without changing any field when the request state check fails.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)==false){
			
			return ;
			
		}
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		
		goodUserInfoList.Clear();
		
		goodUserNum=0;//該当件数
		nowPageNum=0;//現在のページ
		maxPageNum=0;//ページ数
		
		// Response code 0 means success; any other code takes the error path below.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code==0){
			
			System.Collections.IDictionary dic=(System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
			CommonFunc.Instance().debugLog("TopicGoodList ok");
			
			
			//該当件数
			goodUserNum=0;
			// A missing or null key leaves the value at 0, and a value that is not an integer
			// string makes int.Parse throw.
			if(dic.Contains("total_results") && dic["total_results"]!=null){
				
				goodUserNum=int.Parse(dic["total_results"].ToString());
				
			}
			
			//現在のページ
			nowPageNum=0;
			if(dic.Contains("page") && dic["page"]!=null){
				
				// The server's page value replaces the page that was requested.
				nowPageNum=int.Parse(dic["page"].ToString());
				
			}
			
			//ページ数
			maxPageNum=0;
			if(dic.Contains("total_pages") && dic["total_pages"]!=null){
				
				maxPageNum=int.Parse(dic["total_pages"].ToString());
				
			}
			
			
			if(dic.Contains("users") && dic["users"]!=null){
				
				IList users=(IList)dic["users"];
				
				// setGoodUserInfo fills goodUserInfoList in place from the "users" array.
				gameData.setGoodUserInfo(ref goodUserInfoList,users);
				
			}
			
			setList();
			
			
		}
		else{
			
			// The error text depends on the code: 1 and 2 have their own messages and every other
			// code gets a general one.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
			onMouse=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			
			string explain=string.Empty;
			
			
			
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){

			case 1:
				explain="トピックが存在しません";

				break;

			case 2:
				explain="自分が投稿した物ではありません";

				break;

			default:
				explain="トピックグッドリスト取得エラーが発生しました";

				break;
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);

			// Confirming the error closes the window, hides this popup, re-enables the main list
			// and reloads the BBS scene.
			onMouse.onUpAsButton=(GUI3DTextureBase g)=>{
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");

				AppManager.GetAppManager().errorWnd.Hide();

				Hide();
				
				parentBase.bbsMainListPop.gameObject.SetActive(true);

				CommonFunc.Instance().changeScene("BBS",true,true);

			};

			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);

			AppManager.GetAppManager().errorWnd.Rise(10f);
			
		}
		
		
		
	}

	/// <summary>
	/// Same flow as the topic callback for the reply endpoint, with reply messages; on error it
	/// re-enables the reply list popup instead of the main list.
	/// </summary>
	public void getRequestReplyGoodList(ApiRequest.Result result){
		
		CommonFunc.Instance().debugLog("RequestReplyGoodList");
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)==false){
			
			return ;
			
		}
		
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		
		AppGameData gameData=AppFunc.Instance().getGameData();
		
		goodUserInfoList.Clear();
		
		goodUserNum=0;//該当件数
		nowPageNum=0;//現在のページ
		maxPageNum=0;//ページ数
		
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code==0){
			
			System.Collections.IDictionary dic=(System.Collections.IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			AppManager.GetAppManager().loadAndServerObjActive(false);
			
			CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
			CommonFunc.Instance().debugLog("RequestReplyGoodList ok");
			
			
			//該当件数
			goodUserNum=0;
			if(dic.Contains("total_results") && dic["total_results"]!=null){
				
				goodUserNum=int.Parse(dic["total_results"].ToString());
				
			}
			
			//現在のページ
			nowPageNum=0;
			if(dic.Contains("page") && dic["page"]!=null){
				
				nowPageNum=int.Parse(dic["page"].ToString());
				
			}
			
			//ページ数
			maxPageNum=0;
			if(dic.Contains("total_pages") && dic["total_pages"]!=null){
				
				maxPageNum=int.Parse(dic["total_pages"].ToString());
				
			}
			
			
			if(dic.Contains("users") && dic["users"]!=null){
				
				IList users=(IList)dic["users"];
				
				gameData.setGoodUserInfo(ref goodUserInfoList,users);
				
			}
			
			setList();
			
			
		}
		else{
			
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
			onMouse=new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			string explain=string.Empty;
			
			switch(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code){
				
			case 1:
				explain="返信が存在しません";
				
				break;
				
			case 2:
				explain="自分が投稿した物ではありません";
				
				break;
				
			default:
				explain="返信グッドリスト取得エラーが発生しました";
				
				break;
				
			}
			
			AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
			
			onMouse.onUpAsButton=(GUI3DTextureBase g)=>{
				
				SingletonAudio<SoundPlayer>.instance.playSE("back");

				AppManager.GetAppManager().errorWnd.Hide();
				
				Hide();

				parentBase.bbsReplyListPop.gameObject.SetActive(true);

				CommonFunc.Instance().changeScene("BBS",true,true);
				
			};

			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouse);
			
			AppManager.GetAppManager().errorWnd.Rise(10f);
					
		}



	}
	
}
