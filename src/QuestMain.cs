/*
 * Drives a scrollable quest list screen with three tabs, each showing one category of quests.
 * Instantiate and Init prepare the component and leave it inactive; setActive(true) runs InitView,
 * which packs every listed image into one atlas, builds the static widgets and calls setTab. When
 * the SetList state runs, Update sends a "quest.list" request, and getRequestQuestList fills
 * questList and calls setList, which filters questList into itemList by the selected tab and
 * builds one row per item. OnListDown, OnListDrag and OnListUp share pastY, nowY, impact and the
 * tap flags with Update, which keeps the list coasting after release and moves the scroll bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestMain : MonoBehaviour
{
	//List上限
	public const int listMax = 100;

	/// <summary>
	/// States stepped through by Update. SetList sends the request and moves to SetListWait, which
	/// waits for the server flag and moves to UpdateMsk, which hides the load mask and settles in
	/// Update. ShowWait moves to ShowInit once showHide is set, and ShowInit calls checkFarmShow
	/// every frame without leaving that state.
	/// </summary>
	public enum Scene
	{
		SetList = 0,
		SetListWait,
		UpdateMsk,
		Update,
		ShowInit,
		ShowWait,
	}

	//自分の親
	public QuestBase parentBase{ get; private set; }
	//GUI親
	public GameObject GUI{ get; private set; }
	//背景
	public GameObject background{ get; private set; }
	//タイトル
	public GameObject title{ get; private set; }
	//説明文
	public GameObject explainText{ get; private set; }
	//戻るボタン
	public GameObject backBtn{ get; private set; }
	//ふたりの農場ボタン
	public GameObject coupleFarmBtn{ get; private set; }
	//タブ
	public List<GameObject> tabList{ get; private set; }
	//メインプログレス
	public GameObject scrollBarList{ get; private set; }
	//スクロールマーク(上)
	public GameObject scrollUpMark{ get; private set; }
	//スクロールマーク(下)
	public GameObject scrollDownMark{ get; private set; }
	//List親
	public GameObject listParent{ get; private set; }
	//Tab親
	public GameObject tabParent{ get; private set; }
	//リスト背景
	public List<GameObject> listBase{ get; private set; }
	//画像リスト
	public List<GameObject> imgList{ get; private set; }
	//クエスト名リスト
	public List<GameObject> nameList{ get; private set; }
	//条件リスト
	public List<GameObject> conditionList{ get; private set; }
	//報酬リスト
	public List<GameObject> rewardList{ get; private set; }
	//有効期限リスト
	public List<GameObject> timeList{ get; private set; }
	//Newリスト
	public List<GameObject> newList{ get; private set; }
	//説明テキスト(リストが無い時用)
	public GameObject explainListText{ get; private set; }
	
	//リストのスケールサイズ
	public float scrollBGWidth = 0.71309f;
	/// <summary>
	/// Both sizes start as fractions of the screen, and Init multiplies them in place by the screen
	/// rect, so Init must run only once per instance. For example, a screen height of 1136 gives
	/// 0.80091 × 1136 ≈ 909.83 for the visible list area.
	/// </summary>
	public float scrollBGHeight = 0.80091f;
	/// <summary>
	/// Filled by setOnePlanePopWindow in InitView with the pieces of the scroll area's background.
	/// </summary>
	public List<UnityEngine.GameObject> scrollBGs;
	public UnityEngine.GameObject parentScrollBG;

	public UnityEngine.Material matScrollBG;
	public bool maskFlag = false;

	/// <summary>
	/// Init overwrites this with Update, so the request states run only after scene is set back to
	/// SetList.
	/// </summary>
	public Scene scene = Scene.SetList;
	
	//スクロール判定
	public bool isDraged{ get; private set; }
	//ドラッグした座標
	public float moveY{ get; private set; }
	//初期座標
	public float initPosY{ get; private set; }
	//1フレーム前の座標
	public float pastY{ get; private set; }
	//ドラッグ可能なリストの上端
	public float dragLmtTop{ get; private set; }
	//ドラッグ可能なリストの下端
	public float dragLmtBottom{ get; private set; }
	//現在の座標
	public float nowY{ get; private set; }
	//リスト最下部の許容量
	public float scrollBtmTrans;
	/// <summary>
	/// Scroll bar position recorded in InitView at the top right of the scroll area. Update moves
	/// the bar down from this y in proportion to how far the list has scrolled.
	/// </summary>
	public Vector3 scrollBarInitPos;
	//キャラ教えて画面用(座標取得の取りこぼし回避用)
	public GameObject nullObj;
	/// <summary>
	/// Screen y where the current press began. OnListDrag uses it for a 10-unit drag threshold, and
	/// OnListTap uses it to reject taps that moved more than a tenth of the screen height.
	/// </summary>
	public float initTouchPos = 0f;
	/// <summary>
	/// True from a press until the pointer first strays 10 or more units from initTouchPos. While
	/// it is true, small drags do not count as drags.
	/// </summary>
	public bool isInitTap = false;
	//慣性値
	public float impact = 0f;
	//慣性可能か
	public bool isImpact = false;

	public int columnCnt = 1;
	/// <summary>
	/// Position in this array is the index shared with texBase and rectUVs. Widgets pick their
	/// images by these indices.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangles of each source image inside texMain, in the same order as textureImagePaths.
	/// </summary>
	public Rect[] rectUVs;

	/// <summary>
	/// After the background widget is created, this holds that widget's shared material. It is
	/// destroyed on hide and on destroy.
	/// </summary>
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag = true;
	
	//クエストの配列
	public List<QuestInfo> questList;
	/// <summary>
	/// Subset of questList for the selected tab, built by setQuestList. Row i shows itemList[i],
	/// and a row's gui.id is that index.
	/// </summary>
	public List<QuestInfo> itemList;
	/// <summary>
	/// Creates the host object under the parent's GUI, adds this component and runs Init. Because
	/// Init deactivates the object, nothing is built until setActive(true) is called.
	/// </summary>
	public static QuestMain Instantiate(QuestBase parent)
	{
		GameObject prefab;
		prefab = new GameObject("QuestMain");
		prefab.transform.parent = parent.GUI.transform;
		prefab.AddComponent<QuestMain>();
		prefab.GetComponent<QuestMain>().Init(parent);
		return prefab.GetComponent<QuestMain>();
	}
	
	public void Init(QuestBase parent)
	{
		// Converts the screen fractions into actual sizes. A second call would scale them again.
		scrollBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		scrollBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		
		scrollBGs = new List<UnityEngine.GameObject>();
		matScrollBG = CommonFunc.Instance().createMaterial(1.0f);
		// Starts in Update, which skips the request states.
		scene = Scene.Update;

		parentBase = parent;
		tabList = new List<GameObject>();
		listBase = new List<GameObject>();
		imgList = new List<GameObject>();
		nameList = new List<GameObject>();
		conditionList = new List<GameObject>();
		rewardList = new List<GameObject>();
		timeList = new List<GameObject>();
		newList = new List<GameObject>();
		questList = new List<QuestInfo>();
		itemList = new List<QuestInfo>();
		
		// Keeps the component idle until setActive(true) builds the view.
		gameObject.SetActive(false);
	}

	public bool showHide;

	/// <summary>
	/// Frees the atlas and both materials, then also runs the hide path, which destroys the widget
	/// tree and restores the short menu.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	//表示非表示
	public void setActive(bool isActive)
	{
	//生成
		gameObject.SetActive(isActive);
		
		// Hiding destroys the whole GUI tree, including the tab and list parents. Because of this,
		// every later setActive(true) rebuilds the view from InitView.
		if(isActive == false)
		{
			//削除
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
		//保険
			//メニュー
			Destroy(tabParent);
			//ユーザーリスト
			Destroy(listParent);
			//背景
			Destroy(GUI);
			//戻るボタン等の処理を戻す
			parentBase.shortMenu.shortMenuActive(true, false);
		}
		else
		{
			// Builds the widgets before unloading unused assets, so the source images released in
			// InitView can be unloaded.
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(true, false);
		}
	}

	//ビュー初期化
	public void InitView()
	{
		// Records the quest screen as the current navigation kind in the shared game data.
		AppFunc.Instance().getGameData().m_naviKind = NaviKind.Quest;

		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDelegate;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegate;
		textDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		mouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 textVec = new Vector3(0.0f, 0.0f, 0.0f);

		// All widgets hang under GUI. Rows go under List, tabs under Tab, and the scroll
		// background pieces under parentScrollBG, so destroying GUI removes the whole screen.
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		listParent = new GameObject("List");
		listParent.transform.parent = GUI.transform;
		
		tabParent = new GameObject("Tab");
		tabParent.transform.parent = GUI.transform;
		
		parentScrollBG = new GameObject("parentScrollBG");
		parentScrollBG.transform.parent = GUI.transform;

		initCreateFlag = false;

		// Indices used below: 0 background, 2 row background, 3/4 back button, 5/6 scroll marks,
		// 9–14 tab image pairs, 15 scroll bar, 16/17 row status icon, 18 title, 19/20 couple farm
		// button.
		textureImagePaths = new string[] {
			"Image/GUI/Window/window_024",//0
			"Image/null",//1
			"Image/GUI/Parts/parts_057",//2
			"Image/GUI/Button/button_096_0",//3
			"Image/GUI/Button/button_096_1",//4
			"Image/GUI/Parts/parts_020",//5
			"Image/GUI/Parts/parts_021",//6
			"Image/GUI/Tab/tab_006_0",//7
			"Image/GUI/Tab/tab_006_1",//8
			"Image/GUI/Tab/tab_059_0",//9
			"Image/GUI/Tab/tab_059_1",//10
			"Image/GUI/Tab/tab_060_0",//11
			"Image/GUI/Tab/tab_060_1",//12
			"Image/GUI/Tab/tab_061_0",//13
			"Image/GUI/Tab/tab_061_1",//14
			"Image/GUI/Item/scrollMark",//15
			"Image/GUI/Icon/icon_014",//16
			"Image/GUI/Icon/icon_015",//17
			"Image/GUI/Parts/parts_079",//18
			"Image/GUI/Button/button_137_0",//19
			"Image/GUI/Button/button_137_1",//20
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i = 0; i < textureImagePaths.Length; ++i)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		// PackTextures resizes the empty texture into an atlas with 1 pixel of padding and at most
		// 4096 pixels per side. It returns one UV rect per input, in input order.
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// Drops the references to the source images and forces a collection. This lets
		// Resources.UnloadUnusedAssets, called after InitView, free them; only the atlas stays in
		// memory.
		for(int i = 0; i < textureImagePaths.Length; ++i)
		{
			texBase[i] = null;
		}
		System.GC.Collect();
		
		/*Start-----以下、表示パーツ表示---------------------------------------*/
		Rect[] rect_uv;
		rect_uv = new Rect[1];
		int[] texNums = new int[1];
		//トーク枠表示からのlist部分を表示
		rect_uv	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, new int[]{0});
		// The background is at z 10. Each layer placed over it is offset from it by -0.0001 in z
		// so every widget gets its own depth. Layer 2 is Unity's built-in Ignore Raycast layer.
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), rect_uv, textureImagePaths[0], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		background.layer = 2;
		// baseMaterial is replaced just below by the renderer's shared material, so later widgets
		// and the Destroy calls use the material actually rendered.
		background.transform.parent = GUI.transform;
		//マテリアルをセット
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//ダミーを生成
		nullObj = GUI3DTextBase.Instantiate(0, string.Empty, textVec, TextAnchor.MiddleCenter, TextAlignment.Center, 10, Color.black, textDelegate, null);
		// The empty text object is created only so that its renderer's shared material can become
		// baseTextMaterial, which every later text widget uses.
		nullObj.layer = 2;
		nullObj.transform.parent = GUI.transform;
		//マテリアルをセット
		baseTextMaterial = nullObj.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		rect_uv = new Rect[1];
		texNums = new int[]{18};
		rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		title = GUI3DTextureBase.Instantiate(0, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		// Placed 0.0001 in z from the background, following the depth rule used for every widget.
		title.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.9458f, background.transform.position.z - 0.0001f));
		title.layer = 2;
		title.transform.parent = GUI.transform;
		
		// The list drag handlers are set only while the scroll background is created, so dragging
		// on empty parts of the area also scrolls. They are cleared right after, before the same
		// delegate object is passed to the next widgets.
		mouseDelegate.onDown = OnListDown;
		mouseDelegate.onDrag = OnListDrag;
		mouseDelegate.onUp = OnListUp;

		AppTextureData textureData = AppFunc.Instance().getTextureData();

		CommonFunc.Instance().setOnePlanePopWindow(
			textureData.scrollPath["parts_056"],
			textureData.scrollTexture["parts_056"],
			scrollBGWidth,
			scrollBGHeight,
			0,
			scrollBGs,
			parentScrollBG,
			gameData.m_ScaleGUI,
			matScrollBG,
			FilterMode.Point,
			true,
			mouseDelegate
			);

		parentScrollBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.4991f, 0.5039f, 15.0f));
		mouseDelegate.onDown = null;
		mouseDelegate.onDrag = null;
		mouseDelegate.onUp = null;

		rect_uv = new Rect[1];
		texNums = new int[]{5};
		rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		scrollUpMark = GUI3DTextureBase.Instantiate(0, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		scrollUpMark.transform.position = new Vector3(parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y,
		                                              background.transform.position.z);
		// Moves the up mark so its top edge meets the top of the scroll area. For example, with an
		// area height of 909.83 and a mark 40 high, it rises 454.9 − 20 = 434.9 above the area's
		// centre.
		scrollUpMark.transform.Translate(0.0f, scrollBGHeight / 2.0f - scrollUpMark.transform.localScale.y / 2.0f, -0.0001f);
		scrollUpMark.layer = 2;
		scrollUpMark.transform.parent = GUI.transform;
		// Both marks start hidden. setList, OnListDrag and Update decide when they show.
		scrollUpMark.SetActive(false);
		
		rect_uv = new Rect[1];
		texNums = new int[]{6};
		rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		scrollDownMark = GUI3DTextureBase.Instantiate(0, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		scrollDownMark.transform.position = new Vector3(parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y,
		                                              background.transform.position.z);
		scrollDownMark.transform.Translate(0.0f, -scrollBGHeight / 2.0f + scrollDownMark.transform.localScale.y / 2.0f, -0.0001f);
		scrollDownMark.layer = 2;
		scrollDownMark.transform.parent = GUI.transform;
		scrollDownMark.SetActive(false);
		
		rect_uv = new Rect[1];
		texNums = new int[]{15};
		rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		scrollBarList = GUI3DTextureBase.Instantiate(0, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		scrollBarList.transform.position = new Vector3(parentScrollBG.transform.position.x,
		                                              parentScrollBG.transform.position.y,
		                                              background.transform.position.z);
		// Puts the scroll bar at the area's top-right corner. This becomes scrollBarInitPos, the
		// reference for Update's bar offset.
		scrollBarList.transform.Translate(scrollBGWidth / 2.0f, scrollBGHeight / 2.0f, -0.0001f);
		scrollBarList.transform.parent = GUI.transform;
		scrollBarList.layer = 2;
		scrollBarList.SetActive(false);
		scrollBarInitPos = scrollBarList.transform.position;
		
	//戻るボタン
		mouseDelegate.onDown = OnBtnDown;
		mouseDelegate.onUp = OnBtnUp;
		mouseDelegate.onExit = OnBtnExit;
		// Pressing shows texture 1 and releasing or leaving shows texture 0. A full tap runs
		// OnFarm, which opens the MainFarm scene with the user's own farm selected.
		mouseDelegate.onUpAsButton = OnFarm;
		rect_uv = new Rect[2];
		texNums = new int[]{3, 4};
		rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		backBtn = GUI3DTextureBase.Instantiate(0, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		// Position (1,1) is passed to setGUI3DPosition. The button is then shifted inward by half
		// its own size, so its corner sits there.
		backBtn.transform.Translate(-backBtn.transform.localScale.x / 2.0f, -backBtn.transform.localScale.y / 2.0f, -0.0001f);
		backBtn.transform.parent = GUI.transform;

		//ふたりの農場ボタン
		mouseDelegate.onUpAsButton = OnCoupleFarm;
		rect_uv = new Rect[2];
		texNums = new int[]{19, 20};
		rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		coupleFarmBtn = GUI3DTextureBase.Instantiate(0, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		coupleFarmBtn.transform.position = backBtn.transform.position;
		// Aligns the right edges and puts the couple button directly under the back button. For
		// example, with a back width of 100 and a couple width of 80, posx = 50 − 40 = 10.
		float posx = (backBtn.transform.localScale.x / 2.0f - coupleFarmBtn.transform.localScale.x / 2.0f);
		float posy = (-backBtn.transform.localScale.y / 2.0f - coupleFarmBtn.transform.localScale.y / 2.0f);
		coupleFarmBtn.transform.Translate(posx, posy, 0.0f);
		coupleFarmBtn.transform.parent = GUI.transform;
	
		// Stays hidden until getRequestQuestList finds coupleIdx >= 0.
		coupleFarmBtn.SetActive(false);

		mouseDelegate.onDown = null;
		mouseDelegate.onUp = null;
		mouseDelegate.onExit = null;
		mouseDelegate.onUpAsButton = null;
		
		/*Start-----説明文---------------------------------------*/
		string strText = string.Empty;
		
		// Centred in the scroll area with empty text. setList gives it text only when the selected
		// tab has no rows.
		explainListText = GUI3DTextBase.Instantiate(0,
		                                        strText,
		                                        textVec,
		                                        TextAnchor.MiddleCenter,
		                                        TextAlignment.Center,
		                                        56,
		                                        Color.black,
		                                        textDelegate,
		                                        baseTextMaterial);
		explainListText.transform.position = parentScrollBG.transform.position;
		explainListText.transform.Translate(0f, 0f, -0.0001f);
		explainListText.layer = 2;
		explainListText.transform.parent = GUI.transform;
		/*End-----説明文---------------------------------------*/
		
		//メニューの設定
		setTab();
	}

	//リストを設定する
	public void setTab()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// tabList goes through parenrCancelArray before the three tabs are rebuilt, the same step
		// setList applies to the row lists.
		CommonFunc.Instance().parenrCancelArray(tabList);
		//タブの設定
		tabCreate(0, 9, QuestKind.Own);
		// Tabs at slots 0, 1 and 2 use the image pairs 9/10, 13/14 and 11/12. Each tab's widget id
		// is (int)kind, not its slot, and OnTabTap relies on that.
		tabCreate(1, 13, QuestKind.Couple);
		tabCreate(2, 11, QuestKind.Event);
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	//自分追加のタブ
	public void tabCreate(int id, int imgIdx, QuestKind kind)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegate;
		mouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 textVec = new Vector3(0.0f, 0.0f, 0.0f);
		mouseDelegate.onUpAsButton = OnTabTap;
		Rect[] rect_uv;
		rect_uv = new Rect[2];
		int[] texNums = new int[]{imgIdx, imgIdx + 1};
		rect_uv	= CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
		GameObject objTmp;
		// The id given here is the quest kind, so OnTabTap can compare it with m_questKind.
		objTmp = GUI3DTextureBase.Instantiate((int)kind, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
		objTmp.transform.position = new Vector3(parentScrollBG.transform.position.x,
		                                        parentScrollBG.transform.position.y,
		                                        background.transform.position.z);

		// Tabs hang off the left edge of the scroll area, stacked downward from its top. For
		// example, with a tab height of 120, the tab at slot 2 has posY = H/2 − 60 − 240.
		float posX = -scrollBGWidth / 2.0f - objTmp.transform.localScale.x / 2.0f;
		float posY = scrollBGHeight / 2.0f - objTmp.transform.localScale.y / 2.0f - objTmp.transform.localScale.y * id;
		objTmp.transform.Translate(posX, posY, -0.0001f);
		objTmp.transform.parent = tabParent.transform;
		//選択中のタブは選択状態にしておく
		if(gameData.m_questKind == kind)
		{
			// Texture 0 marks the selected tab and 1 an unselected one; OnTabTap uses the same
			// rule.
			objTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
		}
		else
		{
			objTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
		}
		tabList.Add(objTmp);
	}
	
	//リスト用クエスト配列を作る
	public void setQuestList()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// Rebuilt from scratch on every setList. Rows are indexed by position in this list.
		itemList.Clear();
		//イベント按分け
		foreach(QuestInfo item in questList)
		{
			// Event keeps any quest with an expiry, whatever its type. Couple keeps every Couple
			// quest, with or without an expiry. Any other kind keeps Own quests without an expiry.
			// So a Couple quest with an expiry appears on both the Event and Couple tabs.
			if(gameData.m_questKind == QuestKind.Event)
			{
				if(item.expiDttm == string.Empty)
				{
					continue;
				}
			}
			else if(gameData.m_questKind == QuestKind.Couple)
			{
				if(item.type != QuestKind.Couple)
				{
					continue;
				}
			}
			else if(item.type != QuestKind.Own || item.expiDttm != string.Empty)
			{
				continue;
			}
			itemList.Add(item);
		}
	}

	//リストを設定する
	public void setList()
	{
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textDelegate;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegate;
		textDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		mouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		Vector3 textVec = new Vector3(0.0f, 0.0f, 0.0f);
		//リスト初期化
		impact = 0.0f;
		// Setting impact to zero stops any coasting before the old rows are released and replaced.
		CommonFunc.Instance().parenrCancelArray(listBase);
		CommonFunc.Instance().parenrCancelArray(imgList);
		CommonFunc.Instance().parenrCancelArray(nameList);
		CommonFunc.Instance().parenrCancelArray(conditionList);
		CommonFunc.Instance().parenrCancelArray(rewardList);
		CommonFunc.Instance().parenrCancelArray(timeList);
		CommonFunc.Instance().parenrCancelArray(newList);
		
		// Resets the scroll offset so the new rows start at the top of the area.
		listParent.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		listParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		//クエスト配列の設定
		setQuestList();

		//リストの設定
		Rect[] rect_uv;
		
		textVec = new Vector3(0.0f, 0.0f, parentScrollBG.transform.position.z - 0.0001f);
		
		string strText;
		// Each item adds exactly one object to each of listBase, nameList, rewardList, timeList,
		// conditionList and newList, so index i means the same row in all of them.
		for(int i = 0; i < itemList.Count; ++i)
		{
			QuestInfo item = itemList[i];
			mouseDelegate.onDown = OnListDown;
			mouseDelegate.onDrag = OnListDrag;
			mouseDelegate.onUp = OnListUp;
			mouseDelegate.onUpAsButton = OnListTap;
			rect_uv = new Rect[1];
			int[] texNums = new int[]{2};
			rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
			GameObject objTmp;
			// The row background's id is i, which lets OnListTap look up itemList[gui.id]. It is
			// the only row part with drag and tap handlers.
			objTmp = GUI3DTextureBase.Instantiate(i, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
			//コメントの背景
			objTmp.transform.position = parentScrollBG.transform.position;
			// The row's top edge is aligned to the area's top, the row is widened to the area
			// width, and it is then moved down by i row heights. For example, with a row height of
			// 150 and an area of 909.83, row 0 is centred at +379.9 and row 2 at +79.9.
			objTmp.transform.Translate(0, scrollBGHeight / 2.0f - objTmp.transform.localScale.y / 2.0f, 0f);
			objTmp.transform.localScale = new Vector3(scrollBGWidth,objTmp.transform.localScale.y,objTmp.transform.localScale.z);
			float posX = 0.0f;
			float posY = -objTmp.transform.localScale.y * i;
			objTmp.transform.Translate(posX, posY, -0.0001f);
			objTmp.transform.parent = listParent.transform;
			
			listBase.Add(objTmp);
			
			// Clears the handlers so the text and icon objects created next with this delegate get
			// no input callbacks.
			mouseDelegate.onDown = null;
			mouseDelegate.onDrag = null;
			mouseDelegate.onUp = null;
			mouseDelegate.onUpAsButton = null;
			
			//タイトルテキスト
			int size = 54;
			
			textVec = new Vector3(0.0f, 0.0f, 0.0f);
			strText = item.title;
			
			objTmp = GUI3DTextBase.Instantiate(0,
			                               strText,
			                               textVec,
			                               TextAnchor.MiddleCenter,
			                               TextAlignment.Left,
			                               size,
			                               Color.black,
			                               textDelegate,
			                               baseTextMaterial);
			// Each text is placed from the row's bottom-left corner, then offset by fractions of
			// the row size. The title is at 50% of the width and 85.52% of the height; the reward,
			// expiry and condition texts use their own fractions.
			objTmp.transform.position = listBase[i].transform.position;
			objTmp.transform.Translate(new Vector3(-listBase[i].transform.localScale.x / 2.0f,
			                                       -listBase[i].transform.localScale.y / 2.0f,
			                                       0.0f));
			posX = (listBase[i].transform.localScale.x * 0.5f);
			posY = (listBase[i].transform.localScale.y * 0.8552f);
			objTmp.transform.Translate(new Vector3(posX,
			                                       posY,
			                                       -0.0001f));
			objTmp.layer = 2;
			objTmp.transform.parent = listParent.transform;
			
			nameList.Add(objTmp);
			
			//報酬用テキスト
			size = 50;
			textVec = new Vector3(0.0f, 0.0f, 0.0f);
			strText = item.itemText;
			// Shows only the first line of the reward text, followed by a full-width space and a
			// fixed suffix when more lines follow. For example, "A\nB" becomes "A" plus the
			// suffix. An empty text is replaced by a fixed placeholder.
			int linefeed = strText.IndexOf("\n");//改行位置取得
			CommonFunc.Instance().debugLog( linefeed );
			if( linefeed != -1 )
			{
				strText = strText.Remove( linefeed );
				strText += "\u3000など";
			}
			else if(strText == string.Empty)
			{
				strText = "なし";
			}
			
			objTmp = GUI3DTextBase.Instantiate(0,
			                               strText,
			                               textVec,
			                               TextAnchor.MiddleLeft,
			                               TextAlignment.Left,
			                               size,
			                               Color.black,
			                               textDelegate,
			                               baseTextMaterial);
			objTmp.transform.position = listBase[i].transform.position;
			objTmp.transform.Translate(new Vector3(-listBase[i].transform.localScale.x / 2.0f,
			                                       -listBase[i].transform.localScale.y / 2.0f,
			                                       0.0f));
			posX = (listBase[i].transform.localScale.x * 0.1272f);
			posY = (listBase[i].transform.localScale.y * 0.3947f);
			objTmp.transform.Translate(new Vector3(posX,
			                                       posY,
			                                       -0.0001f));
			objTmp.layer = 2;
			objTmp.transform.parent = listParent.transform;
			
			rewardList.Add(objTmp);

			//有効期限テキスト
			size = 50;
			textVec = new Vector3(0.0f, 0.0f, 0.0f);
			strText = item.expiDttm;
			// With no expiry the placeholder is shown. Otherwise the first five values from
			// splitDateTime are printed zero-padded, the first to four digits and the rest to two
			// (3 becomes 03), separated by "/", "/", " " and ":", then a fixed suffix.
			if(item.expiDttm == string.Empty)
			{
				strText = "なし";
			}
			else
			{
				int[] splitTime = CommonFunc.Instance().splitDateTime(item.expiDttm);
				strText = splitTime[0].ToString("d4") + "/" ;
				strText = strText + splitTime[1].ToString("d2") + "/";
				strText = strText + splitTime[2].ToString("d2") + " ";
				strText = strText + splitTime[3].ToString("d2") + ":";
				strText = strText + splitTime[4].ToString("d2") + "まで";
			}
			
			objTmp = GUI3DTextBase.Instantiate(0,
			                               strText,
			                               textVec,
			                               TextAnchor.MiddleCenter,
			                               TextAlignment.Center,
			                               size,
			                               Color.black,
			                               textDelegate,
			                               baseTextMaterial);
			objTmp.transform.position = listBase[i].transform.position;
			objTmp.transform.Translate(new Vector3(-listBase[i].transform.localScale.x / 2.0f,
			                                       -listBase[i].transform.localScale.y / 2.0f,
			                                       0.0f));
			posX = (listBase[i].transform.localScale.x * 0.752f);
			posY = (listBase[i].transform.localScale.y * 0.171f);
			objTmp.transform.Translate(new Vector3(posX,
			                                       posY,
			                                       -0.0001f));
			objTmp.layer = 2;
			objTmp.transform.parent = listParent.transform;
			timeList.Add(objTmp);
			
			//条件用テキスト
			size = 50;
			textVec = new Vector3(0.0f, 0.0f, 0.0f);
			strText = string.Empty;
			
			int text_count = 0;
			List<string> taskTextList = new List<string>();
			List<string> taskProgressList = new List<string>();
			List<string> taskReqList = new List<string>();
			// Only tasks with text are counted. A negative progress shows as "-", and progress
			// above the required number is capped at it. For example, progress 7 with a
			// requirement of 5 shows 5.
			foreach(QuestTask task in item.questTaskList)
			{
				if(task.text != string.Empty)
				{
					strText = string.Empty;
					taskTextList.Add(task.text);
					taskReqList.Add(task.reqNum.ToString());
					if(task.progress < 0)
					{
						taskProgressList.Add("-");
					}
					else
					{
						int prog = task.progress;
						if(task.progress > task.reqNum)
						{
							prog = task.reqNum;
						}
						taskProgressList.Add(prog.ToString());
					}
					++text_count;
				}
			}
			
			strText = string.Empty;
			// One task shows "text progress/required". Two or more show only the first task's text
			// with a suffix. No tasks fall back to the placeholder.
			if(text_count >= 1)
			{
				strText = taskTextList[0] + " " + taskProgressList[0] + "/" + taskReqList[0];
			}
			if(text_count >= 2)
			{
				strText = taskTextList[0] + "　など";
			}
			taskTextList.Clear();
			
			if(strText == string.Empty)
			{
				strText = "なし";
			}

			objTmp = GUI3DTextBase.Instantiate(0,
			                               strText,
			                               textVec,
			                               TextAnchor.MiddleLeft,
			                               TextAlignment.Left,
			                               size,
			                               Color.black,
			                               textDelegate,
			                               baseTextMaterial);
			objTmp.transform.position = listBase[i].transform.position;
			objTmp.transform.Translate(new Vector3(-listBase[i].transform.localScale.x / 2.0f,
			                                       -listBase[i].transform.localScale.y / 2.0f,
			                                       0.0f));
			posX = listBase[i].transform.localScale.x * 0.1272f;
			posY = listBase[i].transform.localScale.y * 0.625f;
			objTmp.transform.Translate(new Vector3(posX,
			                                       posY,
			                                       -0.0001f));
			objTmp.layer = 2;
			objTmp.transform.parent = listParent.transform;
			
			conditionList.Add(objTmp);
			
			//N表示用
			rect_uv = new Rect[2];
			texNums = new int[]{16, 17};
			rect_uv = CommonFunc.Instance().getGUI3DRectArray(rectUVs, texNums);
			// Status icon at the row's top-right corner. Status 2 shows texture 1. Any other
			// status shows texture 0, and that icon is hidden when started is 1.
			objTmp = GUI3DTextureBase.Instantiate(i, textVec, rect_uv, textureImagePaths[texNums[0]], baseMaterial, gameData.m_ScaleGUI, mouseDelegate, GUIDefine.GUIAnchor.MiddleCenter);
			objTmp.transform.position = listBase[i].transform.position;
			objTmp.transform.Translate(new Vector3(listBase[i].transform.localScale.x / 2.0f,
			                                       listBase[i].transform.localScale.y / 2.0f,
			                                       0.0f));
			posX = -objTmp.transform.localScale.x / 2.0f;
			posY = -objTmp.transform.localScale.y / 2.0f;
			objTmp.transform.Translate(posX,
			                                       posY,
			                                       -0.0001f);
			objTmp.transform.parent = listParent.transform;
			objTmp.layer = 2;
			if(item.status == 2)
			{
				objTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(1);
			}
			else
			{
				objTmp.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				if(item.started == 1)
				{
					objTmp.SetActive(false);
				}
			}

			newList.Add(objTmp);//リストに追加
		}

	//説明テキスト
		strText = string.Empty;
		// With no rows, the message names the selected tab's category. Otherwise the empty string
		// clears any earlier message.
		if(listBase.Count <= 0)
		{
			string questKind = string.Empty;
			switch(gameData.m_questKind)
			{
			case QuestKind.Own:
				questKind = "クエスト";
				break;
			case QuestKind.Couple:
				questKind = "カップルクエスト";
				break;
			case QuestKind.Event:
				questKind = "期間限定クエスト";
				break;
			default:
				break;
			}
			strText = "現在進行中の" + questKind + "はありません。";
		}
		explainListText.GetComponent<GUI3DTextBase>().ChangeText(strText);


		// World y of the scroll area's top and bottom edges. The drag, inertia and mark logic
		// clamp against these.
		dragLmtTop = parentScrollBG.transform.position.y + scrollBGHeight / 2.0f;
		dragLmtBottom = parentScrollBG.transform.position.y - scrollBGHeight / 2.0f;
		if(listBase.Count > 0)
		{
			// How far the list can move up: total row height minus the area height, never below 0.
			// For example, 10 rows of 150 give 1500 − 909.83 = 590.17, the value moveY snaps to at
			// the bottom.
			scrollBtmTrans = listBase[0].transform.localScale.y * listBase.Count - scrollBGHeight;
			if(scrollBtmTrans < 0)
			{
				scrollBtmTrans = 0.0f;
			}
		}
		else
		{
			scrollBtmTrans = 0.0f;
		}
		//フレーム細工
		scrollUpMark.SetActive(false);

		if(listBase.Count > 0)
		{
			// Shows the down mark only when more than 30% of a row hangs below the area. The last
			// row's bottom plus 0.3 of a row height must lie below dragLmtBottom.
			if (dragLmtBottom <= listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.3f)
			{
				scrollDownMark.SetActive(false);
			}
			else
			{
				scrollDownMark.SetActive(true);
			}
		}
		else
		{
			scrollDownMark.SetActive(false);
		}
		scrollBarList.SetActive(false);
		if(listBase.Count > 0)
		{
			// The scroll bar shows only when the last row's bottom lies below the area, which
			// means the list overflows.
			if (dragLmtBottom > listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f)
			{
				scrollBarList.SetActive(true);
			}
		}
		
		Resources.UnloadUnusedAssets();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	
	
	//戻るボタン押した
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// Texture 1 shows the pressed look; OnBtnUp and OnBtnExit restore texture 0.
		gui.ChangeTexture(1);
	}
	//戻るボタン押した
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	//戻るボタン押した
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	//戻るボタン押した
	public void OnFarm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Selects the user's own farm, leaves couple transition off and switches to the MainFarm
		// scene.
		gameData.setSelectFarmType(FarmType.Own);
		gameData.setSelectUserId(userData.m_user.id);
		gameData.setCoupleTrans(false);

		CommonFunc.Instance().changeScene("MainFarm", true, true);
	}

	//ふたりの農場ボタン押した
	public void OnCoupleFarm(GUI3DTextureBase gui)
	{
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);


		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Same as OnFarm, except that it selects the couple farm type.
		gameData.setSelectFarmType(FarmType.Couple);
		gameData.setSelectUserId(userData.m_user.id);
		gameData.setCoupleTrans(false);

		CommonFunc.Instance().changeScene("MainFarm", true, true);
	}

	//タブ押した
	public void OnTabTap(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		
		// Tapping the tab already selected does nothing, so the list is not rebuilt.
		if(gui.id == (int)gameData.m_questKind)
		{
			return;
		}
		
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		
		// Stores the new kind first, because both the texture loop and setList's filter read
		// m_questKind.
		gameData.setQuestKind((QuestKind)gui.id);
		for(int i = 0; i < tabList.Count; ++i)
		{
			if((int)gameData.m_questKind == tabList[i].GetComponent<GUI3DTextureBase>().id)
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
				CommonFunc.Instance().debugLog("true:" + i);
			}
			else
			{
				tabList[i].GetComponent<GUI3DTextureBase>().ChangeTexture(1);
				CommonFunc.Instance().debugLog("false:" + i);
			}
		}
		
		impact = 0.0f;
		setList();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}
	
	//リスト押した
	public void OnListDown(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		// Records where the press began and stops any coasting. isDraged stays false until
		// OnListDrag sees real movement.
		pastY = Input.mousePosition.y;
		isDraged = false;
		initTouchPos = Input.mousePosition.y;
		isInitTap = true;
		impact = 0.0f;
		isImpact = false;
	}
	//リスト離した
	public void OnListUp(GUI3DTextureBase gui)
	{
		// Release hands the last per-event movement in impact to Update, which keeps the list
		// coasting.
		isImpact = true;
	}

	/*リストを押した時
	 * 
	 * @param gui リストに与えられている番号
	 */
	public void OnListTap(GUI3DTextureBase gui)
	{
		// A tap counts only if no drag was seen. The mouse y, shifted down by half the screen
		// height, must also fall between the area's bottom and top.
		if(!isDraged)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			
			if(parentScrollBG.transform.position.y - scrollBGHeight / 2.0f
			   <= Input.mousePosition.y - gameData.m_screen_height / 2.0f
			   && parentScrollBG.transform.position.y + scrollBGHeight / 2.0f
			   >= Input.mousePosition.y - gameData.m_screen_height / 2.0f)
			{}
			else
			{
				return;
			}
			
			// Rejects the tap if the pointer ended more than a tenth of the screen height from
			// where it was pressed. For example, that is 113.6 on a 1136-high screen.
			if(System.Math.Abs(initTouchPos - Input.mousePosition.y) > gameData.m_screen_height / 10.0f)
			{
				return;
			}

			
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
			
			impact = 0.0f;
			
			CommonFunc.Instance().debugLog("tap");
			CommonFunc.Instance().debugLog(gui.id);

			
			parentBase.questDetail.setActive(true);
			// gui.id is the row index set in setList, so it selects the tapped quest.
			parentBase.questDetail.setInfo(itemList[gui.id]);

			// For Help links, the detail's help button first hides the detail's web view, shows
			// helpDetail with linkParam and disables questDetail. It then refills the same
			// delegate object with helpDetail's handlers and installs it as helpDetail's end
			// button, which hides help and restores questDetail and its web view.
			if(itemList[gui.id].link == LinkKind.Help)
			{
				GUIDefine.OnMouseDelegate<GUI3DTextureBase> backDelegate;
				backDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
				
				backDelegate.onDown = parentBase.questDetail.OnBtnDown;
				backDelegate.onExit = parentBase.questDetail.OnBtnExit;
				backDelegate.onUp = parentBase.questDetail.OnBtnUp;
				backDelegate.onUpAsButton = delegate(GUI3DTextureBase g) {
					SingletonAudio<SoundPlayer>.instance.playSE("tap");
					parentBase.questDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(false);
					parentBase.helpDetail.setActive(true);
					parentBase.helpDetail.setInfo(itemList[gui.id].linkParam, false);
					parentBase.helpDetail.Rise();
					parentBase.questDetail.enabled = false;
					//戻るボタンの入力動作を追加する
					backDelegate.onDown = parentBase.helpDetail.OnBtnDown;
					backDelegate.onExit = parentBase.helpDetail.OnBtnExit;
					backDelegate.onUp = parentBase.helpDetail.OnBtnUp;
					backDelegate.onUpAsButton = delegate (GUI3DTextureBase g2) {
						SingletonAudio<SoundPlayer>.instance.playSE("back");
						g2.ChangeTexture(0);
						parentBase.helpDetail.Hide();
						parentBase.helpDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(false);//ヘルプを透明にする
						parentBase.questDetail.enabled = true;
						parentBase.questDetail.webViewHtmlText.GetComponent<WebViewBase>().setActive(true);
					};
					parentBase.helpDetail.ChangeEndBtnFunc(backDelegate);
				};
				parentBase.questDetail.ChangeHelpBtnFunc(backDelegate);
			}
			parentBase.questDetail.Rise();
		}
	}

	/// <summary>
	/// The step is nowY − pastY. max is the first row's top and min the last row's bottom. If the
	/// step would put the first row's top below the area's top, the list snaps to 0. If it would
	/// lift the last row's bottom above the area's bottom, it snaps to scrollBtmTrans. Otherwise
	/// the step is added to the current offset.
	/// </summary>
	private void OnListDrag(GUI3DTextureBase gui)
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		
		nowY = Input.mousePosition.y;
		
		float max;
		if (listBase.Count > 0)
		{
			max = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
		}
		else
		{
			max = dragLmtTop;
		}
		float min;
		if (listBase.Count > 0)
		{
			min = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f;
		}
		else
		{
			min = dragLmtBottom;
		}
		if(dragLmtTop > max + (nowY - pastY) || dragLmtBottom < min + (nowY - pastY))
		{
			if (dragLmtTop > max + (nowY - pastY))
			{
				moveY = 0.0f;
			}
			else
			{
				moveY = scrollBtmTrans;
			}
		}
		else
		{
			moveY = listParent.transform.localPosition.y + (nowY - pastY);
			//移動した時だけ押したフラグを立てる
			isDraged = true;
		}
		
		listParent.transform.localPosition = new Vector3(
			listParent.transform.localPosition.x,
			moveY,
			listParent.transform.localPosition.z
			);
		// Replaces the flag set above: a drag is any event whose y differs from the previous one.
		isDraged = pastY != nowY;
		
		//ホントに移動しているか…
		if(isInitTap)
		{
			//移動値取得
			float retWidth;
			// Until the pointer is 10 or more units from the press point, isDraged is forced false
			// so a tap still registers. Past that point isInitTap turns off and this check stops.
			if(initTouchPos > nowY)
			{
				retWidth = initTouchPos - nowY;
			}
			else
			{
				retWidth = nowY - initTouchPos;
			}
			
			if(retWidth < 10.0f)
			{
				isDraged = false;
			}
			else
			{
				isInitTap = false;
			}
		}
		
		//慣性値
		impact = nowY - pastY;
		
		//フレーム細工
		if (listBase.Count > 0)
		{
			// The marks use a 30% row-height margin. They change only when the content extends
			// past an edge by more than that margin. The up mark hides when the first row's top,
			// after this step, would sit below that margin line; the down mark follows the same
			// rule at the bottom.
			max = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
		}
		else
		{
			max = dragLmtTop;
		}
		
		if (listBase.Count > 0)
		{
			min = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
		}
		else
		{
			min = dragLmtBottom;
		}
		
		if (listBase.Count > 0)
		{
			if (dragLmtTop < max || dragLmtBottom > min)
			{
				if (dragLmtTop > max + (nowY - pastY))
				{
					scrollUpMark.SetActive(false);
				}
				else
				{
					scrollUpMark.SetActive(true);
				}
				
				if (dragLmtBottom <= min + (nowY - pastY))
				{
					scrollDownMark.SetActive(false);
				}
				else
				{
					scrollDownMark.SetActive(true);
				}
			}
		}
		
		//押したとかの処理に影響するため、最後に呼ぶこと
		pastY = nowY;
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(scene)
		{
		case Scene.SetList:
			{
				Hashtable args = new Hashtable();
				// Sends the list request with no arguments. getRequestQuestList handles the reply
				// and builds the rows.
				SingletonMonoBehaviour<ApiRequest>.Instance.Request("quest.list", args, getRequestQuestList, false);
				scene = Scene.SetListWait;
			}
			break;
		case Scene.SetListWait:
			// Advances only once the request's completion flag is set, then clears the flag for
			// the next request.
			if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
			{
				CommonFunc.Instance().debugLog("scene SetListWait");
				SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
				scene = Scene.UpdateMsk;
				AppManager.GetAppManager().loadAndServerObjActive(false);
			}
			break;
		case Scene.UpdateMsk:
			AppManager.GetAppManager().loadMaskActive(false);
			scene = Scene.Update;
			break;
		case Scene.Update:
			// Coasting uses the same clamping as OnListDrag, with impact as the step. impact moves
			// toward zero by m_ScaleGUI each frame. For example, impact 12 with a scale of 2 moves
			// the list 12, 10, 8, 6, 4 and 2, a total of 42, then stops when impact reaches 0.
			if(isImpact)
			{
				AppGameData gameData = AppFunc.Instance().getGameData();
				float max;
				//座標
				if (listBase.Count > 0)
				{
					max = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
				}
				else
				{
					max = dragLmtTop;
				}
				float min;
				if (listBase.Count > 0)
				{
					min = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f;
				}
				else
				{
					min = dragLmtBottom;
				}
				if(dragLmtTop > max + impact || dragLmtBottom < min + impact)
				{
					if (dragLmtTop > max + impact)
					{
						moveY = 0.0f;
					}
					else
					{
						moveY = scrollBtmTrans;
					}
				}
				else
				{
					moveY = listParent.transform.localPosition.y + impact;
					//移動した時だけ押したフラグを立てる
					isDraged = true;
				}
				
				listParent.transform.localPosition = new Vector3(
					listParent.transform.localPosition.x,
					moveY,
					listParent.transform.localPosition.z
					);
				
				//フレーム細工
				if (listBase.Count > 0)
				{
					max = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f - listBase[0].transform.localScale.y * 0.3f;
				}
				else
				{
					max = dragLmtTop;
				}
				
				if (listBase.Count > 0)
				{
					min = listBase[listBase.Count-1].transform.position.y - listBase[listBase.Count-1].transform.localScale.y / 2.0f + listBase[listBase.Count-1].transform.localScale.y * 0.3f;
				}
				else
				{
					min = dragLmtBottom;
				}

				if (listBase.Count > 0)
				{
					if (dragLmtTop < max || dragLmtBottom > min)
					{
						if (dragLmtTop > max + impact)
						{
							scrollUpMark.SetActive(false);
						}
						else
						{
							scrollUpMark.SetActive(true);
						}
						
						if (dragLmtBottom < min + impact)
						{
							scrollDownMark.SetActive(false);
						}
						else
						{
							scrollDownMark.SetActive(true);
						}
					}
				}
				
				isDraged = pastY != nowY;
				
				if(impact > 0)
				{
					impact -= 1.0f * gameData.m_ScaleGUI;
					if(impact <= 0)
					{
						isImpact = false;
					}
				}
				else
				{
					impact += 1.0f * gameData.m_ScaleGUI;
					if(impact >= 0)
					{
						isImpact = false;
					}
				}
			}
			
			//scrollBarList
			float tmpDis = 0.0f;
			// Moves the bar down in proportion to the scroll. dif is the content height minus the
			// area height, and the bar offset is the area height times the list parent's y divided
			// by dif. For example, with dif 590.17 and a list y of 295.08, the bar moves 909.83 ×
			// 0.5 ≈ 454.9 below its start.
			if(listBase.Count > 0)
			{
				float max = listBase[0].transform.position.y + listBase[0].transform.localScale.y / 2.0f;
				float min = listBase[listBase.Count - 1].transform.position.y - listBase[listBase.Count - 1].transform.localScale.y / 2.0f;
				float dif = System.Math.Abs(max - min) - scrollBGHeight;
				if(dif > 0)
				{
					float tmp = listParent.transform.position.y;
					float ratio = tmp / dif;
					tmpDis = scrollBGHeight * ratio;
				}
				
				scrollBarList.transform.position = new Vector3(scrollBarList.transform.position.x,
				                                               scrollBarInitPos.y - (tmpDis),
				                                               scrollBarList.transform.position.z);
			}
			break;
		case Scene.ShowInit:
			parentBase.checkShow.checkFarmShow();
			break;
		case Scene.ShowWait:
			if(showHide==true)
			{
				showHide = false;
				scene = Scene.ShowInit;
			}
			break;
		}
	}
	
	//result結果を見て動作変更ー
	public void getRequestQuestList(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestQuestList");
		// If serverRequestState rejects the result, the method returns before setList, so the rows
		// are not rebuilt.
		if(!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
		{
			return ;
		}
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		questList.Clear();
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		// With response code 0, the "quests" array is parsed into questList. The couple farm
		// button shows only when coupleIdx is 0 or more.
		if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			//JSON解析
			IDictionary dicJson;
			dicJson = (IDictionary)MiniJSON.Json.Deserialize(result.text);
			
			questList.Clear();
			
			//配列データを設定
			if (dicJson.Contains("quests") && dicJson["quests"] != null)
			{
				IList list = (IList)dicJson["quests"];
				gameData.setQuestInfo(ref questList, list);
			}
			coupleFarmBtn.SetActive(false);
			if(userData.m_user.coupleIdx >= 0)
			{
				coupleFarmBtn.SetActive(true);
			}
		}
		else
		{
			// Any other code shows the error window. Its yes button returns to the Title scene.
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseDelegate;
			mouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			
			//ネットワークエラーが発生した際の動作を記述する
			string str = string.Empty;
			str = "クエスト取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(str);
			//戻る時の動作
			mouseDelegate.onUpAsButton = delegate(GUI3DTextureBase g){
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				
				CommonFunc.Instance().changeScene("Title", true, true);
			};
			
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseDelegate);
			AppManager.GetAppManager().errorWnd.Rise(10.0f);
		}

		// Runs after both success and failure. After a failure questList is empty, so the tab
		// shows its empty-list message.
		setList();
	}
}
