/*
 * Builds and drives a sliding tutorial popup in the 3D GUI: a nine-plane window, four text lines,
 * a yes button with a cover sprite and an animated arrow cursor, and a full-screen curtain.
 * Instantiate attaches the component under a TutorialBase, and Init sizes the window and leaves it
 * inactive. setActive(true) builds every view object through InitView, and setActive(false)
 * destroys them again. Rise and Hide set a direction and a per-frame step, which Update applies
 * until the popup comes to rest. The setTuto* methods move and retext the four lines and rebind
 * the yes button, so a click writes the next scene into one of the parent's tutorial objects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Everything InitView creates hangs under GUI except CurtainDefault3D, which gets no parent.
/// Translating this object therefore slides the window, texts, button and cursor together, while
/// the curtain stays where it was placed.
/// </summary>
public class TutoCommonPopup : MonoBehaviour {
	/// <summary>
	/// Hidden quad built from the packed Image/null region; InitView uses it only as the source of
	/// the material that replaces baseMaterial.
	/// </summary>
	public GameObject nullpopBG;

	/// <summary>
	/// Init gives it a fresh list, and setNinePlanePopWindow fills it with the window pieces it
	/// creates.
	/// </summary>
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	/// <summary>
	/// Created in InitView by createMaterial(1f) for the window pieces and destroyed by
	/// setActive(false).
	/// </summary>
	public Material matPopBG;

	/// <summary>
	/// The TutorialBase whose tutorial objects receive the next scene when the yes button is
	/// clicked.
	/// </summary>
	public TutorialBase parentBase{ get; private set; }
	public GameObject GUI{ get; private set; }

	public GameObject explain1 { get; private set; }
	public GameObject explain2 { get; private set; }
	public GameObject explain3 { get; private set; }
	public GameObject explain4 { get; private set; }

	public GameObject yesBtn { get; private set; }
	public GameObject explain { get; private set; }
	public GameObject yesBtnCur { get; private set; }

	public GameObject tutoCursor { get; private set; }

	/// <summary>
	/// Rise speed in world units per frame, set to 100 by Init; Hide and Update derive both falling
	/// speeds from it.
	/// </summary>
	public float consMoveY;
	public bool isAnime { get; private set; }
	/// <summary>
	/// 1 means rising toward y 0 and -1 means falling toward initPosY; Update's switch ignores any
	/// other value.
	/// </summary>
	public int dirAnime { get; private set; }
	/// <summary>
	/// Added to the object's y every animated frame; Hide also reads its sign to tell whether a
	/// rise reached the top.
	/// </summary>
	public float moveY { get; private set; }

	//テクスチャ関連
	public string[] textureImagePaths;
	/// <summary>
	/// Source textures loaded from textureImagePaths; their entries are set to null right after
	/// packing, so only texMain and rectUVs keep the image data.
	/// </summary>
	public Texture2D[] texBase = null;
	public Texture2D texMain = null;
	/// <summary>
	/// UV rect of each packed texture in the same order as textureImagePaths, so an index into one
	/// is an index into the other.
	/// </summary>
	public Rect[] rectUVs = null;
	public Material baseMaterial = null;
	public Material baseTextMaterial = null;

	public int plazaId;

	/// <summary>
	/// Starts as a fraction of the screen; Init multiplies the stored value in place by
	/// m_screenRect width, e.g. 0.47535 × 1000 = 475.35, and every further Init call scales it
	/// again.
	/// </summary>
	public float popBGWidth = 0.47535f; // 0.9507 / 2.0f
	public float popBGHeight = 0.87291f; // 1.74582 / 2.0f
	/// <summary>
	/// Vertical offset the popup rises from and falls back to; computed at the end of InitView.
	/// </summary>
	public float initPosY{ get; private set; }

	/// <summary>
	/// Full-screen quad built from the black_alpha region; it is shown by Rise and hidden when the
	/// fall ends.
	/// </summary>
	public GameObject CurtainDefault3D{ get; private set; }

	public bool initCreateFlag = true;

	/// <summary>
	/// Creates a new GameObject under the parent, adds this component, runs Init and returns it.
	/// The popup starts inactive with no view objects, so callers need setActive(true) before Rise
	/// or any setTuto* method.
	/// </summary>
	static public TutoCommonPopup Instantiate(TutorialBase parent)
	{
		//myselfをインスタンス化
		GameObject instance = new GameObject("TutoCommonPopup");
		instance.transform.parent = parent.transform;
		instance.AddComponent<TutoCommonPopup>();

		//初期化処理
		instance.GetComponent<TutoCommonPopup>().Init(parent);

		return instance.GetComponent<TutoCommonPopup>();

	}

	/// <summary>
	/// Only stores the parent, the speed and the window size; no view objects exist until InitView
	/// runs.
	/// </summary>
	public void Init(TutorialBase parent)
	{
		//親Baseの参照を保持
		parentBase = parent; 

		//初期化
		consMoveY = 100f;

		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();

		AppGameData gameData = AppFunc.Instance().getGameData();

		//表示/非表示設定
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases the texture and materials, then setActive(false) deactivates the object and
	/// destroys GUI, the window material and the curtain as well.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
		setActive(false);
	}

	//親Baseクラスから呼ばれるメソッド
	public void setActive(bool isActive)
	{	
		// Deactivating also stops Update, so a slide in progress simply halts.
		gameObject.SetActive(isActive);
		if(!isActive)
		{	//Initで作成したもの等を順番に削除していく
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			// Destroying GUI removes every child built in InitView; CurtainDefault3D has no parent
			// and has to be destroyed on its own.
			Destroy(CurtainDefault3D);
		}
		else
		{
			// Every activation builds a complete new view, so calling setActive(true) twice
			// without false in between creates a second set of objects.
			InitView();
			// Runs after InitView, when the source textures dropped from texBase after packing are
			// no longer referenced here, so they can be released.
			Resources.UnloadUnusedAssets();
			// Hides the white loading indicator once the view has been built.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}

	//3Dオブジェクトの生成
	public void InitView()
	{
		AppGameData gameData = AppFunc.Instance().getGameData();
		// The same delBtn instance is passed to the window, nullpopBG, the curtain and the yes
		// button; its handlers are assigned only just before the yes button is built.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> delText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Vector3 pos;
		string parse;
		int size;

		//初期色や初期位置等、ここから
		pos = new Vector3(0f, 0f, 0f);

		Rect[] rect;
		int[] idx;
		float x1;
		float y1;

		//空のオブジェクトを生成
		GUI = new GameObject("GUI");
		// Root of every object the popup moves; it sits under this object, which Update
		// translates.
		GUI.transform.parent = gameObject.transform;

		parentPopBG = new GameObject("parentPopBG");
		// Anchor for the window pieces; every text and button position below is measured from its
		// world position.
		parentPopBG.transform.parent = GUI.transform;


		initCreateFlag = false; //二回目以降の生成はコモンをいれないようにする

		//3DTextureまとめ打ち
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0",
			"Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_023_0",
			"Image/GUI/Button/button_023_1",
			"Image/GUI/Item/button_curtain",
		};
		texBase = new Texture2D[textureImagePaths.Length];
		for(int i=0; i<textureImagePaths.Length; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		//------------------作成と破棄用-----------------
		texMain = new Texture2D(0, 0);
		// Packs all seven textures into texMain with 1 pixel of padding and a maximum size of
		// 4096. The returned rects follow the input order, so index 2 is the button_022_0 region.
		rectUVs = texMain.PackTextures(texBase, 1,4096,false);
		//----------------------------------------------

		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1f,1f,1f,1f);

		//テクスチャを破棄する処理
		for(int i=0; i<textureImagePaths.Length; i++)
		{
			texBase[i] = null;
		}
		// Once packed, the separate textures are no longer needed, so the array entries are
		// cleared and a collection is forced before UnloadUnusedAssets runs in setActive.
		System.GC.Collect();
		//----------------------------

		AppTextureData textureData = AppFunc.Instance().getTextureData();
		//パーツの中身を作る処理
		matPopBG = CommonFunc.Instance().createMaterial(1f);
		// Builds the window from the window_008 pop texture at popBGWidth × popBGHeight under
		// parentPopBG and adds its pieces to popBGs.
		CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 0, 1, 
		                                            popBGs, textureData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG,FilterMode.Bilinear,false,delBtn);
		//背景枠の親オブジェクトの位置調整
		parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f,0.5f,5));

		//null背景の作成
		rect = new Rect[1];
		idx = new int[1];
		// getGUI3DRectArray picks the rectUVs entries named by idx; idx 0 selects the Image/null
		// region.
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		// Placed at z 5, the same depth given to the window anchor.
		nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f,0f,5f), rect, textureImagePaths[idx[0]], baseMaterial, 
		                                         gameData.m_ScaleGUI, delBtn, GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial; //参照先を変更する
		// Stays hidden; the curtain, yesBtn and yesBtnCur built after this point receive the
		// material taken from it.
		nullpopBG.SetActive(false);

		//--------- Curtain用白壁作成 ---------
		rect = new Rect[1];
		// Index 1 is the Image/black_alpha region.
		idx = new int[]{1};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), rect, textureImagePaths[idx[0]], baseMaterial, gameData.m_ScaleGUI, delBtn, GUIDefine.GUIAnchor.MiddleCenter);
		// Moves the curtain to just past the window's z. Since it is never parented to GUI, it
		// stays in place while the popup slides.
		CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
		// The scale comes from getScreenCurtain so that the quad covers the screen.
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
		// Hidden until Rise shows it.
		CurtainDefault3D.SetActive(false);

		//-------------------------
		//チュートリアルの説明
		//-------------------------
		size = 48;
		pos = new Vector3(0f,0f,0f);
		parse = "さあ、いよいよ婚活の開始です！";
		explain1 = GUI3DTextBase.Instantiate(0, parse, pos, 
		                                     TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, delText);
		// Starts at the window centre, steps to its lower left corner and 0.0001 along negative z,
		// then moves right by half the width and up by 95% of the height. With a height of 873, it
		// ends 0.45 × 873 ≈ 393 above the centre.
		explain1.transform.position = parentPopBG.transform.position;
		explain1.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		x1 = popBGWidth * 0.5f;
		y1 = popBGHeight * 0.95f;
		explain1.transform.Translate(new Vector3(x1, y1,0f));
		// Layer 2 is Unity's built-in Ignore Raycast layer, so this text is skipped by raycasts.
		explain1.layer = 2;
		explain1.transform.parent = GUI.transform;

		baseTextMaterial = explain1.GetComponentInChildren<MeshRenderer>().sharedMaterial; //参照先を変更する

		//-------------------------
		//チュートリアルの説明
		//-------------------------
		size = 48;
		pos = new Vector3(0f,0f,0f);
		parse = "婚活にあたっては以下の事をしましょう！";
		// explain2 to explain4 receive baseTextMaterial, so all four lines share the material of
		// explain1; explain2 alone is drawn in red.
		explain2 = GUI3DTextBase.Instantiate(0, parse, pos, 
		                                     TextAnchor.UpperCenter, TextAlignment.Center, size, Color.red, delText, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		x1 = popBGWidth * 0.5f;
		y1 = popBGHeight * 0.85f;
		explain2.transform.Translate(new Vector3(x1, y1,0f));
		explain2.layer = 2;
		explain2.transform.parent = GUI.transform;

		//-------------------------
		//チュートリアルの説明
		//-------------------------
		size = 48;
		pos = new Vector3(0f,0f,0f);
		parse =	"・まずサークルに入るか\n\u3000作るかをしましょう！\n"+
				"・レストランで交流しましょう！\n"+
				"・気に言った人がいたら\n\u3000プレゼントをしてみましょう！\n"+
				"・仲良くなった異性がいたら\n\u3000デートに誘ってみましょう！";
		explain3 = GUI3DTextBase.Instantiate(0, parse, pos, 
		                                     TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, delText, baseTextMaterial);
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		x1 = popBGWidth * 0.5f;
		y1 = popBGHeight * 0.75f;
		explain3.transform.Translate(new Vector3(x1, y1,0f));
		explain3.layer = 2;
		explain3.transform.parent = GUI.transform;

		//-------------------------
		//チュートリアルの説明
		//-------------------------
		size = 48;
		pos = new Vector3(0f,0f,0f);
		parse =	"婚活を開始します。よろしいですか？";

		explain4 = GUI3DTextBase.Instantiate(0, parse, pos, 
		                                     TextAnchor.UpperCenter, TextAlignment.Center, size, Color.black, delText, baseTextMaterial);
		explain4.transform.position = parentPopBG.transform.position;
		explain4.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		x1 = popBGWidth * 0.5f;
		// explain4 sits at 30% of the height, below the list and above the yes button at 12%.
		y1 = popBGHeight * 0.3f;
		explain4.transform.Translate(new Vector3(x1, y1,0f));
		explain4.layer = 2;
		explain4.transform.parent = GUI.transform;

		//---------- はいボタンの追加 ----------
		delBtn.onDown = 
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown (OnBtnDown);
		// Pressing shows the pressed image and releasing or leaving restores the normal one; these
		// remain the yes button's only handlers until a setChangeScenePro call replaces them.
		delBtn.onUp = 
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp (OnBtnUp);
		delBtn.onExit = 
			new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit (OnBtnExit);

		rect = new Rect[2];
		// The yes button gets two rects, button_022_0 and button_022_1, which ChangeTexture(0) and
		// ChangeTexture(1) switch between.
		idx = new int[]{2,3};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		//コマンド用ボタン
		yesBtn = GUI3DTextureBase.Instantiate(0, pos, rect, textureImagePaths[idx[0]], baseMaterial, 
		                                      gameData.m_ScaleGUI, delBtn, GUIDefine.GUIAnchor.MiddleCenter);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth/2, -popBGHeight/2, -0.0001f);
		x1 = popBGWidth * 0.5f;
		y1 =  popBGHeight * 0.12f;
		yesBtn.transform.Translate(new Vector3(x1, y1,0f));
		yesBtn.transform.parent = GUI.transform;

		// Puts the popup below the screen: with popBGHeight 873 and m_screen_height 1000, it is
		// -(873 + 1000) / 2 = -936.5.
		initPosY = -(popBGHeight + gameData.m_screen_height)/2;

		//チュートリアルのカーソル作成
		btnCurtain();
	}

	/// <summary>
	/// Builds the cover and the arrow cursor over yesBtn. It has to run after yesBtn exists,
	/// because it copies that button's position and scale.
	/// </summary>
	public void btnCurtain(){
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppUserData userData = AppFunc.Instance().getUserData();
		// No handlers are assigned to this delegate before the cover is built with it.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Rect[] rect;
		int[] idx;

		Vector3 pos = new Vector3 (0,0,0);

		//Button Curtain
		rect = new Rect[1];
		// Index 6 is the Image/GUI/Item/button_curtain region.
		idx = new int[]{6};
		rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, idx);
		yesBtnCur = GUI3DTextureBase.Instantiate(0, pos, rect, textureImagePaths[idx[0]], baseMaterial, 
		                                   gameData.m_ScaleGUI, delBtn, GUIDefine.GUIAnchor.MiddleCenter);
		yesBtnCur.transform.position = yesBtn.transform.position;
		yesBtnCur.transform.localScale = yesBtn.transform.localScale;
		// Same position and scale as the button, one 0.0001 step further along negative z, the
		// same step the texts use over the window.
		yesBtnCur.transform.Translate(0,0,-0.0001f);
		yesBtnCur.transform.parent = GUI.transform;

		//ボタンカーソルの設定
		tutoCursor = (GameObject)Instantiate(Resources.Load("Prefab/AvatarObject"));
		// The cursor is a clone of Prefab/AvatarObject made by Unity's Object.Instantiate, since
		// the static Instantiate above takes a TutorialBase. Its SsSprite plays arrow_1_ssa, and
		// it is then scaled by m_ScaleGUI × 0.75 in x and y.
		tutoCursor.GetComponent<SsSprite>().Animation = (SsAnimation)Resources.Load("Animation/arrow/assets/arrow_1_ssa");
		//大きさ
		tutoCursor.transform.localScale = new Vector3 (tutoCursor.transform.localScale.x * gameData.m_ScaleGUI*0.75f, 
		                                               tutoCursor.transform.localScale.y * gameData.m_ScaleGUI*0.75f, 
		                                               tutoCursor.transform.localScale.z);
		//~の位置
		tutoCursor.transform.position = yesBtnCur.transform.position;
		tutoCursor.transform.Translate (0, 0, -0.0001f);
		// Ignore Raycast layer, like the texts.
		tutoCursor.layer = 2;
		tutoCursor.transform.parent = GUI.transform;
	}

	/// <summary>
	/// Index 1 is the pressed image of the two rects the yes button was built with.
	/// </summary>
	public void OnBtnDown(GUI3DTextureBase gui) {
		gui.ChangeTexture(1);
	}
	/// <summary>
	/// Release and exit both restore the normal image, so dragging off the button does not leave it
	/// pressed.
	/// </summary>
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}
	public void OnBtnExit(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);
	}

	/// <summary>
	/// Needs setActive(true) first, because it uses CurtainDefault3D and initPosY from InitView.
	/// From -936.5 at 100 per frame, the tenth frame reaches 63.5, which is above 0, and Update
	/// snaps the popup to the origin.
	/// </summary>
	public void Rise()
	{
		CurtainDefault3D.SetActive(true);

		//スタート位置にする
		SetInitPosition();

		// Activation here makes sure Update runs the slide.
		gameObject.SetActive(true);

		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		// Turns off the app's load mask as the rise starts.
		AppManager.GetAppManager().loadMaskActive(false);

	} 

	/// <summary>
	/// Starts the downward slide. It uses the negative moveY left behind when Rise finished, and
	/// sets that speed itself when the rise is cut short.
	/// </summary>
	public void Hide()
	{
		if(moveY > 0)
		{
			moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
		}
		dirAnime = -1;
		isAnime = true;
	} 

	/// <summary>
	/// Translate is relative, so this lands on initPosY only when the object starts at y 0, which
	/// Update restores at the end of each slide.
	/// </summary>
	public void SetInitPosition()
	{	
		gameObject.transform.Translate(0f,initPosY,0);
	}

	/// <summary>
	/// Each animated frame adds moveY first and then checks whether the target was passed, so the
	/// last step overshoots before the position is snapped.
	/// </summary>
	void Update()
	{
		if(isAnime)
		{
			AppGameData gameData = AppFunc.Instance().getGameData();
			//動かすY座標属性値を計算
			gameObject.transform.Translate(0, moveY, 0);


			switch(dirAnime)
			{
			case 1:
				// During a rise, y is checked only while moveY is positive. Once y passes 0, the
				// popup snaps to the origin and stores the falling speed -consMoveY ×
				// m_screenGUIRect.height × 5 (e.g. -1000 per frame for a height of 2) for Hide to
				// use.
				if(moveY > 0) 
				{	//現在地がイベントの表示中
					if((gameObject.transform.position.y ) > 0){
						//位置調整　元に戻す
						gameObject.transform.position = new Vector3(0, 0, 0);
						moveY = -consMoveY * gameData.m_screenGUIRect.height * 5.0f;
						isAnime = false;
					}
				}
				break;
			// Falling ends once y is at or below initPosY. moveY is then reset to a positive
			// value, so a later Hide that follows no Rise still takes its branch that sets a
			// negative speed.
			case -1:
				//現在地が初期位置未満の場合
				if(gameObject.transform.position.y <= initPosY) 
				{
					CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
					//引き上げる動きを止める
					moveY = consMoveY * gameData.m_screenGUIRect.height;
					isAnime = false;
					// Unity defers Destroy to the end of the frame, so CurtainDefault3D and this
					// object can still be deactivated and moved back to the origin after this
					// call.
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive(false);

					//位置調整　元に戻す
					gameObject.transform.position = new Vector3(0, 0, 0);
				}
				break;
			}

		}
	}

	/// <summary>
	/// Sets the four texts, hides the cover and points the cursor at yesBtn, then replaces the yes
	/// button's handlers with a fresh delegate. The press and release handlers are the same as
	/// before; the new onUpAsButton writes nextTutoScene into parentBase.tutorialFriendEntry.scene.
	/// </summary>
	public void setChangeScenePro(TutorialFriendEntry.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){

		setTextCursor (text1, text2, text3, text4);

		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		delBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

		delBtn.onUpAsButton = 
			(g)=>{
			//ボタンを押した時の設定
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			// The cover is shown over the button after a click; setTextCursor hides it again at
			// the next step.
			yesBtnCur.SetActive(true);
			parentBase.tutorialFriendEntry.scene = nextTutoScene;
		};
		yesBtn.GetComponent< GUI3DTextureBase >().SetOnMouseFunc(delBtn);

	}


	/// <summary>
	/// Same steps as the TutorialFriendEntry overload, but a click writes
	/// parentBase.tutorialWriteComment.scene.
	/// </summary>
	public void setChangeScenePro(TutorialWriteComment.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextCursor (text1, text2, text3, text4);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		delBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		delBtn.onUpAsButton = 
			(g)=>{
			//ボタンを押した時の設定
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			yesBtnCur.SetActive(true);
			parentBase.tutorialWriteComment.scene = nextTutoScene;
		};
		yesBtn.GetComponent< GUI3DTextureBase >().SetOnMouseFunc(delBtn);
		
	}
	/// <summary>
	/// Same steps as the TutorialFriendEntry overload, but a click writes
	/// parentBase.tutorialPresent.scene.
	/// </summary>
	public void setChangeScenePro(TutorialPresent.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextCursor (text1, text2, text3, text4);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		delBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		delBtn.onUpAsButton = 
			(g)=>{
			//ボタンを押した時の設定
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			yesBtnCur.SetActive(true);
			parentBase.tutorialPresent.scene = nextTutoScene;
		};
		yesBtn.GetComponent< GUI3DTextureBase >().SetOnMouseFunc(delBtn);
		
	}
	/// <summary>
	/// Same steps as the TutorialFriendEntry overload, but a click writes
	/// parentBase.tutorialPropose.scene.
	/// </summary>
	public void setChangeScenePro(TutorialPropose.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextCursor (text1, text2, text3, text4);
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delBtn = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		delBtn.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		delBtn.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		delBtn.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
		
		delBtn.onUpAsButton = 
			(g)=>{
			//ボタンを押した時の設定
			g.ChangeTexture(0);
			SingletonAudio<SoundPlayer>.instance.playSE("tap");
			yesBtnCur.SetActive(true);
			parentBase.tutorialPropose.scene = nextTutoScene;
		};
		yesBtn.GetComponent< GUI3DTextureBase >().SetOnMouseFunc(delBtn);
		
	}





	public void setTextPos(GameObject obj, float x, float y){
		obj.transform.position = parentPopBG.transform.position;
		obj.transform.Translate(-popBGWidth / 2, -popBGHeight / 2, -0.0001f);
		float x1 = popBGWidth * x;
		float y1 = popBGHeight * y;
		obj.transform.Translate(new Vector3(x1, y1, 0f));
	}

	/// <summary>
	/// Every text defaults to an empty string, so callers may pass fewer than four.
	/// </summary>
	public void setTextCursor(string text1="",string text2="",string text3="",string text4=""){
		//テキストなどの変更
		explain1.GetComponent< GUI3DTextBase >().ChangeText(text1);
		explain2.GetComponent< GUI3DTextBase >().ChangeText(text2);
		explain3.GetComponent< GUI3DTextBase >().ChangeText(text3);
		explain4.GetComponent< GUI3DTextBase >().ChangeText(text4);
		
		//カーソルの表示位置の変更
		yesBtnCur.SetActive(false);
		tutoCursor.transform.position = yesBtn.transform.position;
		// Moves the cursor from the button centre by half the button's local scale on each axis
		// and flips the arrow vertically.
		tutoCursor.transform.Translate(yesBtn.transform.localScale.x/2, yesBtn.transform.localScale.y/2, 0);
		tutoCursor.GetComponent<SsSprite>().vFlip = true;
	}

	//-----------------------------------------
	//友達登録テキスト
	//-----------------------------------------
	public void setTutoFriendEntry000(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){

		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		// explain2 to explain4 share a height of 0.50 here, so any of them that carry text
		// overlap. Each setTuto* method differs from the others only in these positions and in
		// which overload it reaches.
		setTextPos(explain2, 0.5f, 0.50f);
		setTextPos(explain3, 0.5f, 0.50f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	/// <summary>
	/// All four lines get distinct heights: 0.75, 0.60, 0.40 and 0.50.
	/// </summary>
	public void setTutoFriendEntry010(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.60f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	public void setTutoFriendEntry030(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.45f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	
	public void setTutoFriendEntry060(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}


	/// <summary>
	/// Uses exactly the same positions as setTutoFriendEntry060.
	/// </summary>
	public void setTutoFriendEntry100(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	/// <summary>
	/// explain1 drops to 0.55 and the other three share 0.50.
	/// </summary>
	public void setTutoFriendEntry110(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.55f);
		setTextPos(explain2, 0.5f, 0.50f);
		setTextPos(explain3, 0.5f, 0.50f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	/// <summary>
	/// Lines step down from 0.80 to 0.40, with explain4 lowest.
	/// </summary>
	public void setTutoFriendEntry130(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.80f);
		setTextPos(explain2, 0.5f, 0.70f);
		setTextPos(explain3, 0.5f, 0.60f);
		setTextPos(explain4, 0.5f, 0.40f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	/// <summary>
	/// explain2 and explain3 share 0.45.
	/// </summary>
	public void setTutoFriendEntry170(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.65f);
		setTextPos(explain2, 0.5f, 0.45f);
		setTextPos(explain3, 0.5f, 0.45f);
		setTextPos(explain4, 0.5f, 0.30f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	/// <summary>
	/// Same layout as setTutoFriendEntry170 but with explain1 raised to 0.85 and explain2 to 0.65.
	/// </summary>
	public void setTutoFriendEntry190(TutorialFriendEntry.Scene nextTutoScene,
	                                  string text1="",string text2="",string text3="",string text4=""){
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.85f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.45f);
		setTextPos(explain4, 0.5f, 0.30f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}



	//-----------------------------------------
	//コメント投稿テキスト
	//-----------------------------------------
	public void setTutoWriteComment000(TutorialWriteComment.Scene nextTutoScene,
	                                   string text1="",string text2="",string text3="",string text4=""){
		
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.50f);
		setTextPos(explain3, 0.5f, 0.50f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	/// <summary>
	/// explain1 is raised to 0.85; setTutoWriteComment000 and setTutoWriteComment060 use identical
	/// positions.
	/// </summary>
	public void setTutoWriteComment030(TutorialWriteComment.Scene nextTutoScene,
	                                   string text1="",string text2="",string text3="",string text4=""){
		
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.85f);
		setTextPos(explain2, 0.5f, 0.50f);
		setTextPos(explain3, 0.5f, 0.50f);
		setTextPos(explain4, 0.5f, 0.50f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	public void setTutoWriteComment060(TutorialWriteComment.Scene nextTutoScene,
	                                   string text1="",string text2="",string text3="",string text4=""){
		
		//ポジション系の初期化
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.50f);
		setTextPos(explain3, 0.5f, 0.50f);
		setTextPos(explain4, 0.5f, 0.50f);
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}





	//-----------------------------------------
	//プレゼントテキスト
	//-----------------------------------------
	public void setTutoPresent000(TutorialPresent.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		// In the present steps explain2 sits above explain1, here at 0.85 over 0.65, and explain1
		// shares its height with explain3.
		setTextPos(explain1, 0.5f, 0.65f);
		setTextPos(explain2, 0.5f, 0.85f);
		setTextPos(explain3, 0.5f, 0.65f);
		setTextPos(explain4, 0.5f, 0.32f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	public void setTutoPresent030(TutorialPresent.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.85f);
		setTextPos(explain3, 0.5f, 0.65f);
		setTextPos(explain4, 0.5f, 0.32f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	public void setTutoPresent060(TutorialPresent.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.55f);
		setTextPos(explain2, 0.5f, 0.75f);
		setTextPos(explain3, 0.5f, 0.55f);
		setTextPos(explain4, 0.5f, 0.35f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	/// <summary>
	/// explain3 and explain4 end 0.03 of the window height apart.
	/// </summary>
	public void setTutoPresent080(TutorialPresent.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.90f);
		setTextPos(explain2, 0.5f, 0.75f);
		setTextPos(explain3, 0.5f, 0.35f);
		setTextPos(explain4, 0.5f, 0.32f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}






	//-----------------------------------------
	//プロポーズテキスト
	//-----------------------------------------
	public void setTutoPropose000(TutorialPropose.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){

		// setTutoPropose000 and setTutoPropose100 use identical positions.
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.35f);

		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	/// <summary>
	/// explain1 and explain2 share 0.65.
	/// </summary>
	public void setTutoPropose040(TutorialPropose.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.65f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.35f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}
	public void setTutoPropose060(TutorialPropose.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){

		setTextPos(explain1, 0.5f, 0.80f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.35f);

		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	public void setTutoPropose100(TutorialPropose.Scene nextTutoScene,
	                              string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.75f);
		setTextPos(explain2, 0.5f, 0.65f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.35f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}






	//-----------------------------------------
	//デートテキスト
	//-----------------------------------------
	public void setTutoDate000(TutorialPropose.Scene nextTutoScene,
	                           string text1="",string text2="",string text3="",string text4=""){
		

		// The date steps take TutorialPropose.Scene, so they reach the TutorialPropose overload,
		// and a click writes parentBase.tutorialPropose.scene.
		setTextPos(explain1, 0.5f, 0.90f);
		setTextPos(explain2, 0.5f, 0.75f);
		setTextPos(explain3, 0.5f, 0.60f);
		setTextPos(explain4, 0.5f, 0.40f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	/// <summary>
	/// setTutoDate060 and setTutoDate080 use identical positions, with explain3 and explain4 both
	/// at 0.40.
	/// </summary>
	public void setTutoDate060(TutorialPropose.Scene nextTutoScene,
	                           string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.80f);
		setTextPos(explain2, 0.5f, 0.60f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.40f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}

	public void setTutoDate080(TutorialPropose.Scene nextTutoScene,
	                           string text1="",string text2="",string text3="",string text4=""){
		
		setTextPos(explain1, 0.5f, 0.80f);
		setTextPos(explain2, 0.5f, 0.60f);
		setTextPos(explain3, 0.5f, 0.40f);
		setTextPos(explain4, 0.5f, 0.40f);
		
		//遷移先の変更とテキスト変更
		setChangeScenePro(nextTutoScene, text1, text2, text3, text4);
	}





}
