/*
 * Runs the friend-registration tutorial as a per-frame state machine on top of sibling tutorial
 * panels reached through parentBase. Instantiate creates the component and Init leaves it
 * inactive; setActive(true) builds the view from a packed texture atlas, and setActive(false) or
 * destruction frees it. Update acts only when the public scene field holds a step other than Wait:
 * it sets up panels and popups, hands the next Scene value to one of them, and drops back to Wait.
 * The step therefore advances only when code outside Update writes the next value into scene. The
 * dummy user lists are shared between steps: built at step 010, trimmed at 060, and reused at 130
 * and 190.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * チュートリアル（フレンド編）
 */
public class TutorialFriendEntry : MonoBehaviour
{
	/// <summary>
	/// Current tutorial step. Every branch of Update resets it to Wait, so each step's setup runs
	/// once per write.
	/// </summary>
	public Scene scene;

	/// <summary>
	/// Order matters: position i here is also position i in texBase and rectUVs, and
	/// buildRectIndexes pick images by this index.
	/// </summary>
	public string[] 		textureImagePaths;
	/// <summary>
	/// Source textures, needed only while the atlas is packed in InitView; the references are
	/// cleared right after.
	/// </summary>
	public Texture2D[] 		texBase;
	/// <summary>
	/// Atlas created at runtime and owned here; destroyed both in setActive(false) and in
	/// OnDestroy.
	/// </summary>
	public Texture2D		texMain;
	/// <summary>
	/// One UV rect per packed texture, in the same order as texBase, as returned by PackTextures.
	/// </summary>
	public Rect[]			rectUVs;
	/// <summary>
	/// Material sampling the atlas; every textured part is built with it.
	/// </summary>
	public Material			baseMaterial;
	public Material			baseTextMaterial;
	
	/// <summary>
	/// Popup texts passed to tutoPopup; only text1 is ever given content, and the other three stay
	/// empty.
	/// </summary>
	public string			text1,text2,text3,text4;
	public string			textSerif;
	/// <summary>
	/// Filled with four dummy users at step 010 and cut to two at step 060; later steps read from
	/// it.
	/// </summary>
	public List<SimpleUserData> searchDummyList;
	/// <summary>
	/// Gains the last remaining search entry at step 130 and is passed to the reply panel.
	/// </summary>
	public List<SimpleUserData> requestDummyList;
	
	/// <summary>
	/// Set in Init; every sibling panel, the popup and the end-of-tutorial call are reached through
	/// it.
	/// </summary>
	public TutorialBase parentBase{ get; private set; }			// TutorialBase
	
	/// <summary>
	/// Root of all view objects, parented under this object; destroying it in setActive(false)
	/// removes the whole view at once.
	/// </summary>
	public GameObject GUI{ get; private set; }					// GUI
	
	public GameObject background{ get; private set; }			// 背景
	public GameObject serifBG{ get; private set; }				// セリフ用テキスト親BG
	public GameObject serif{ get; private set; }				// セリフ
	public GameObject skipBtn{ get; private set;}				// スキップボタン
	
	/*
	 *  状態
	 */
	public enum Scene
	{
		/// <summary>
		/// Entry step. Init sets Wait, so something outside must set Scene_000 to start the
		/// sequence.
		/// </summary>
		Scene_000,
		Scene_005,
		Scene_010,
		Scene_020,
		Scene_030,
		Scene_040,
		Scene_050,
		Scene_060,
		Scene_070,
		Scene_080,
		Scene_090,
		Scene_100,
		Scene_105,
		Scene_110,
		Scene_120,
		Scene_130,
		Scene_140,
		Scene_150,
		Scene_160,
		Scene_170,
		Scene_180,
		Scene_190,
		Scene_200,
		/// <summary>
		/// Final step: hides the board and asks parentBase to end the tutorial on the server.
		/// </summary>
		Scene_999,
		Wait
	}
	
	/*
	 *  セリフの位置
	 */
	public enum TutorSerifKind
	{
		/// <summary>
		/// Chooses the board height in setTutorPos: Down puts the board centre 20% and Up 85% of
		/// the background height above its bottom edge.
		/// </summary>
		Up,
		Down
	}
	
	/*
	 *  生成/破棄
	 */
	public static TutorialFriendEntry Instantiate(TutorialBase parent)
	{
		// Needs parent.GUI to exist, because the new object is parented under it.
		GameObject obj = new GameObject("TutorialFriendEntry");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<TutorialFriendEntry>();
		// AddComponent has just attached the only TutorialFriendEntry, so each GetComponent
		// returns that same instance.
		obj.GetComponent<TutorialFriendEntry>().Init(parent);
		
		return obj.GetComponent<TutorialFriendEntry>();
	}
	
	public void Init(TutorialBase parent)
	{
		// Starting in Wait keeps Update idle until a step is assigned.
		scene		= Scene.Wait;
		parentBase 	= parent;
		
		textSerif = string.Empty;
		
		searchDummyList = new List<SimpleUserData>();
		requestDummyList = new List<SimpleUserData>();
		
		// Leaves the object inactive so it builds no view; setActive(true) must be called before
		// any step can run.
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		// Frees the runtime atlas and materials; setActive(false) then also destroys the GUI root.
		Object.Destroy(texMain);
		Object.Destroy(baseMaterial);
		Object.Destroy(baseTextMaterial);
		
		setActive(false);
	}
	
	/// <summary>
	/// Activation rebuilds the whole view through InitView. Deactivation frees the atlas, materials
	/// and GUI, so the next activation starts from scratch.
	/// </summary>
	public void setActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		
		if(isActive == false)
		{
			Object.Destroy(texMain);
			Object.Destroy(baseMaterial);
			Object.Destroy(baseTextMaterial);
			Object.Destroy(GUI);
		}
		else
		{
			// Runs after the object is activated, so the view is created under an active
			// hierarchy.
			InitView();	// 描画初期化
			
			// デバッグ：不要アセットのアンロード
			Resources.UnloadUnusedAssets();
			
			// 画面遷移中くるくるOFF
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		}
	}
	
	/*
	 *  表示
	 */
	public void InitView()
	{
		AppGameData 		gameData 			= AppFunc.Instance().getGameData();
		AppUserData 		userData 			= AppFunc.Instance().getUserData();
		
		// ----------------------------------------------------
		// デリゲートインスタンス
		// ----------------------------------------------------
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegateGUI3DTextureBase = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseDelegateGUI3DTextBase = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		
		// ----------------------------------------------------
		// テクスチャイメージの指定
		// ----------------------------------------------------
		textureImagePaths = new string[]{
			"Image/image_base",
			"Image/GUI/Parts/parts_098",
			"Image/GUI/Parts/parts_086",
			"Image/GUI/Button/button_227_0",
			"Image/GUI/Button/button_227_1",
		};
		
		// イメージ読み込み
		texBase = new Texture2D[ textureImagePaths.Length ];
		// Each path must name a Texture2D asset under Resources, because the result is cast
		// directly.
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			texBase[i] = (Texture2D)Resources.Load( textureImagePaths[i] );
		}
		
		// ●ベースとなるテクスチャの作成
		// ●各テクスチャのUVを配列で返してもらう
		texMain = new Texture2D ( 0, 0 );
		// Padding 1, maximum size 4096. Unity returns the UV rects in texBase order, which keeps
		// rectUVs[i] matched to textureImagePaths[i].
		rectUVs = texMain.PackTextures(texBase, 1, 4096,false);
		
		// ●マテリアルの作成
		baseMaterial 			= new Material (Shader.Find("Custom/DiffuseZ"));
		// Every textured part shares this material, so all of them draw from the one atlas.
		baseMaterial.mainTexture = texMain;
		baseMaterial.color 		 = new Color(1, 1, 1, 1);
		
		// メモリ削減のためテクスチャはもう利用しない
		for(int i=0;i<textureImagePaths.Length;i++)
		{
			// Drops the references so the source textures can be unloaded; the atlas already holds
			// their pixels.
			texBase[i] = null;
		}
		System.GC.Collect();

		Rect[] buildRect 			= new Rect[1];
		int[] buildRectIndexes 		= new int[1];
		
		Vector3 vec;
		float tmpScaleX,tmpScaleY;
		
		vec = new Vector3(0,0,0);
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = this.transform;

		//--
		buildRect 			= new Rect[1];
		// Index 0 selects the base image's rect from the atlas.
		buildRectIndexes 	= new int[]{ 0 };	// 0=base
		buildRect 			= CommonFunc.Instance().getGUI3DRectArray(rectUVs,buildRectIndexes);
		// z = 6 places it behind the board and text. Layer 2 is Unity's built-in Ignore Raycast
		// layer.
		background		 	= GUI3DTextureBase.Instantiate
								(0, new Vector3(0,0, 6), buildRect, textureImagePaths[buildRectIndexes[0]], baseMaterial, gameData.m_ScaleGUI,					 onMouseDelegateGUI3DTextureBase,GUIDefine.GUIAnchor.MiddleCenter,false);
		background.layer	= 2;
		background.transform.parent 		= GUI.transform;
		// Later parts are built from the material the background's renderer actually uses.
		baseMaterial						= background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// Hidden, but it still serves as the position and scale reference for the board in
		// InitView and in setTutorPos.
		background.SetActive(false);
		
		//--
		buildRect 			= new Rect[1];
		buildRectIndexes 	= new int[]{ 1 };	// 1=serifBG
		buildRect 			= CommonFunc.Instance().getGUI3DRectArray(rectUVs,buildRectIndexes);
		serifBG		 		= GUI3DTextureBase.Instantiate
				(0, vec, buildRect, textureImagePaths[buildRectIndexes[0]], baseMaterial, gameData.m_ScaleGUI,					 onMouseDelegateGUI3DTextureBase,GUIDefine.GUIAnchor.MiddleCenter,false);
		// Moves the board to the background's bottom-left corner, nudged 0.0001 toward the camera
		// so it draws in front.
		serifBG.transform.position 			= background.transform.position;		
		serifBG.transform.Translate(-background.transform.localScale.x / 2.0f,-background.transform.localScale.y / 2.0f,-0.0001f);
		
		tmpScaleX = background.transform.localScale.x * 0.5f;	// ByReduceRateWidowWidth
		tmpScaleY = background.transform.localScale.y * 0.2f;	// ByReduceRateWidowHeight
		// Offsets 50% of the width and 20% of the height. For an unrotated background of scale 10
		// by 20 at the origin, the corner is (-5,-10), and adding 5 and 4 puts the board centre at
		// (0,-6).
		serifBG.transform.Translate(tmpScaleX,tmpScaleY,0);
		serifBG.transform.parent 			= GUI.transform;
		
		//--
		// コーチのセリフ
		int fontSize		= 48;
		string text 		= string.Empty;
		serif 				= GUI3DTextBase.Instantiate(0, text, vec, TextAnchor.UpperLeft, TextAlignment.Left, fontSize
				, Color.black,onMouseDelegateGUI3DTextBase,null);
		serif.transform.position 			= serifBG.transform.position;		
		// Starts from the board's bottom-left corner, 0.0001 in front of it, because the text is
		// anchored upper-left.
		serif.transform.Translate(-serifBG.transform.localScale.x / 2.0f,-serifBG.transform.localScale.y / 2.0f,-0.0001f);
		
		tmpScaleX = serifBG.transform.localScale.x * 0.03f;
		tmpScaleY = serifBG.transform.localScale.y * 0.7f;
		// Places the text 3% in and 70% up. The setTutorPos call at the end of InitView re-places
		// it 5% in.
		serif.transform.Translate(tmpScaleX,tmpScaleY,0);
		
		serif.transform.parent 	= GUI.transform;
		// Same Ignore Raycast layer as the background.
		serif.layer				= 2;
		
		//----
		// GUI3DTextureBaseのデリゲートを格納する
		onMouseDelegateGUI3DTextureBase.onDown				+= OnBtnDown;
		onMouseDelegateGUI3DTextureBase.onUp				+= OnBtnUp;
		onMouseDelegateGUI3DTextureBase.onExit				+= OnBtnExit;
		onMouseDelegateGUI3DTextureBase.onUpAsButton		+= OnSkip;
		
		//----
		// スキップボタン
		buildRect 			= new Rect[2];
		// Indices 3 and 4 are the button's two images. OnBtnDown switches to the second with
		// ChangeTexture(1), and the other handlers return to the first with ChangeTexture(0).
		buildRectIndexes 	= new int[]{ 3,4 };
		buildRect 			= CommonFunc.Instance().getGUI3DRectArray(rectUVs,buildRectIndexes);
		skipBtn				= GUI3DTextureBase.Instantiate
				(0, new Vector3(	0,	0,	-1	), buildRect, textureImagePaths[buildRectIndexes[0]], baseMaterial, gameData.m_ScaleGUI, onMouseDelegateGUI3DTextureBase,GUIDefine.GUIAnchor.MiddleCenter,false);
		// Uses the board's z so the button sits at the board's depth.
		skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(
				1.0f,
				0.0f,
				serifBG.transform.position.z
				));
		
		// Enlarges the button by 10% on x and y only, before the half-size shift below uses the
		// new scale.
		skipBtn.transform.localScale = new Vector3(
				skipBtn.transform.localScale.x * 1.10f,
				skipBtn.transform.localScale.y * 1.10f,
				skipBtn.transform.localScale.z
				);
		
		// 移動
		skipBtn.transform.Translate(
				-skipBtn.transform.localScale.x / 2.0f
				,skipBtn.transform.localScale.y / 2.0f
				,0
				);
		skipBtn.transform.parent = GUI.transform;
		
		//----
		// GUI3DTextureBaseのデリゲートをクリア
		onMouseDelegateGUI3DTextureBase.onDown			= null;
		onMouseDelegateGUI3DTextureBase.onUp			= null;
		onMouseDelegateGUI3DTextureBase.onExit			= null;
		onMouseDelegateGUI3DTextureBase.onUpAsButton	= null;

		// The friend list is the first screen of the tutorial, so it is shown as soon as the view
		// exists.
		parentBase.tutoFriendList.setActive(true);
		parentBase.tutoFriendList.setTutoFriendEntry000();
		
		textSerif = string.Empty;
		// The board and text start hidden with no text, and the skip button starts hidden as well.
		setTutorPos(TutorSerifKind.Down,textSerif,false);
		skipBtn.SetActive(false);
	}

	/*
	 *  毎フレーム
	 */
	void Update()
	{
		// Steps go to panels as a pair of calls: the popup step shows text and gets the next step,
		// then the next step hides the popup and gives a panel the step after it.
		if(scene == Scene.Scene_000)
		{
			// **********************************
			 parentBase.tutoPopup.setActive(true);
			 text1="友達リストに\n他のユーザーを登録すると、\n\nそのユーザーと掲示板を使った\n交流や、プレゼント、\n結婚をすることができます。\n\nまず、友達候補ボタンを押して\n他のユーザーを探しましょう。";
			 text2="";
			 text3="";
			 text4="";
			// tutoPopup receives Scene_005 as the step to follow this explanation.
			parentBase.tutoPopup.setTutoFriendEntry000(Scene.Scene_005,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_005)
		{
			// **********************************
			CommonFunc.Instance().debugLog("005");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendList.setTutoFriendEntry005(Scene.Scene_010);
			// The skip button is shown only at steps 005, 020, 070, 105, 120, 140, 180 and 200,
			// and hidden at all others.
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_010)
		{
			// **********************************
			CommonFunc.Instance().debugLog("010");
			parentBase.tutoFriendList.setActive(false);
			
			// Rebuilds exactly four dummy entries before the search panel shows them.
			InitSearchDummyData();
			
			parentBase.tutoFriendSearch.setActive(true);
			parentBase.tutoFriendSearch.setTutoFriendEntry010(searchDummyList);
			
			parentBase.tutoPopup.setActive(true);
			text1="ここでは、友達リストに\n加わっていないユーザーが並びます。\n\n今は最終ログイン時間順に\n並んでいます。\n\n検索条件をタップして、\n検索条件を選択してみましょう。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry010(Scene.Scene_020,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_020)
		{
			// **********************************
			CommonFunc.Instance().debugLog("020");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendSearch.setTutoFriendEntry020(Scene.Scene_030);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_030)
		{
			// **********************************
			CommonFunc.Instance().debugLog("030");
			parentBase.tutoFriendSearchEntry.setActive(true);
			parentBase.tutoFriendSearchEntry.Rise();
			parentBase.tutoFriendSearchEntry.setTutoFriendEntry030();
			
			parentBase.tutoPopup.setActive(true);
			text1="様々な検索条件が選べます。\n\n結婚を目指し、\n未婚の人だけを検索してみましょう。\n\n検索条件ボタンをタップしてから\n検索ボタンをタップすると、\n検索されます。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry030(Scene.Scene_040,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_040)
		{
			// **********************************
			CommonFunc.Instance().debugLog("040");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendSearchEntry.setTutoFriendEntry040(Scene.Scene_050);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_050)
		{
			// **********************************
			CommonFunc.Instance().debugLog("050");
			parentBase.tutoFriendSearchEntry.setTutoFriendEntry050(Scene.Scene_060);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_060)
		{
			// **********************************
			CommonFunc.Instance().debugLog("060");
			parentBase.tutoFriendSearchEntry.Hide();
			
			// リストから自分の友達リストに入っている2人のダミーユーザーを削除
			searchDummyList.RemoveAt(searchDummyList.Count -1);
			searchDummyList.RemoveAt(searchDummyList.Count -1);
			
			parentBase.tutoFriendSearch.setTutoFriendEntry060(searchDummyList);
			
			parentBase.tutoPopup.setActive(true);
			text1="これで未婚の人だけが並びました。\n\nでは次に、\n友達申請を出してみましょう。\n（ここではダミーユーザーに\n対する練習です）\n\nリストに並んだユーザーをタップして、\n友達申請をしてください。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry060(Scene.Scene_070,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_070)
		{
			// **********************************
			CommonFunc.Instance().debugLog("070");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendSearch.setTutoFriendEntry070(Scene.Scene_080);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_080)
		{
			// **********************************
			CommonFunc.Instance().debugLog("080");
			parentBase.tutoFriendListPopup.setTutoFriendEntry080(Scene.Scene_090);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_090)
		{
			// **********************************
			CommonFunc.Instance().debugLog("090");
			parentBase.tutoFriendListPopup.Hide();
			parentBase.tutoFriendApply.tutoFriendEntry090(Scene.Scene_100);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_100)
		{
			// **********************************
			CommonFunc.Instance().debugLog("100");
			parentBase.tutoFriendApply.Hide();
			
			parentBase.tutoPopup.setActive(true);
			text1="これで友達申請が出せました。\n\n相手があなたの\n申請にOKしてくれたら、\n友達リストに加わります。\n\nいったん友達リストに戻りましょう。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry100(Scene.Scene_105,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_105)
		{
			// **********************************
			CommonFunc.Instance().debugLog("105");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendSearch.setTutoFriendEntry105(Scene.Scene_110);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_110)
		{
			// **********************************
			CommonFunc.Instance().debugLog("110");
			parentBase.tutoFriendSearch.setActive(false);
			parentBase.tutoFriendList.setActive(true);
			parentBase.tutoFriendList.setTutoFriendEntry110();
			
			parentBase.tutoPopup.setActive(true);
			text1="申請確認をタップしてみましょう。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry110(Scene.Scene_120,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_120)
		{
			// **********************************
			CommonFunc.Instance().debugLog("120");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendList.setTutoFriendEntry120(Scene.Scene_130);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_130)
		{
			// **********************************
			CommonFunc.Instance().debugLog("130");
			parentBase.tutoFriendList.setActive(false);

			// After step 060 the last entry is the i = 1 woman. The same object is added, so both
			// lists refer to it.
			requestDummyList.Add(searchDummyList[searchDummyList.Count -1]);
			
			parentBase.tutoFriendApplyReply.setActive(true);
			parentBase.tutoFriendApplyReply.setTutoFriendEntry130(requestDummyList);
			
			parentBase.tutoPopup.setActive(true);
			text1="ここには、あなたが友達申請した人と、\nあなたに友達申請を\n送ってくれた人が並びます。\n\n送信箱タブをタップすると、\nあなたが友達申請した人が見られます。\n\n相手からの友達申請に\nOKしてみましょう。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry130(Scene.Scene_140,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			// Hides the board again, because this step explains everything through the popup.
			textSerif = string.Empty;
			setTutorPos(TutorSerifKind.Down,textSerif,false);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_140)
		{
			// **********************************
			CommonFunc.Instance().debugLog("140");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendApplyReply.setTutoFriendEntry140(Scene.Scene_150);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_150)
		{
			// **********************************
			CommonFunc.Instance().debugLog("150");
			parentBase.tutoFriendListPopup.setTutoFriendEntry150(Scene.Scene_160);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_160)
		{
			// **********************************
			CommonFunc.Instance().debugLog("160");
			parentBase.tutoFriendListPopup.Hide();
			parentBase.tutoFriendApplyRequest.setTutoFriendEntry160(Scene.Scene_170);
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_170)
		{
			// **********************************
			CommonFunc.Instance().debugLog("170");
			parentBase.tutoFriendApplyRequest.Hide();
			parentBase.tutoFriendApplyReply.setTutoFriendEntry170();
			
			parentBase.tutoPopup.setActive(true);
			text1="これで、いまOKした人が\nあなたの友達リストに加わりました。\n\nでは、友達リストへ戻ってみましょう。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry170(Scene.Scene_180,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_180)
		{
			// **********************************
			CommonFunc.Instance().debugLog("180");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendApplyReply.setTutoFriendEntry180(Scene.Scene_190);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_190)
		{
			// **********************************
			CommonFunc.Instance().debugLog("190");
			parentBase.tutoFriendApplyReply.setActive(false);
			parentBase.tutoFriendList.setActive(true);
			// Passes the two entries left after step 060, which the list now shows as friends.
			parentBase.tutoFriendList.setTutoFriendEntry190(searchDummyList);
			
			parentBase.tutoPopup.setActive(true);
			text1="先ほどあなたから送った\n友達申請に対して、\n相手からOKが返ってきました。\n\nこれで2人が\n友達リストに追加されました。\n\nこのようにして、\nどんどん友達を増やしていきましょう。\nそれでは農園に戻って下さい。";
			text2="";
			text3="";
			text4="";
			parentBase.tutoPopup.setTutoFriendEntry190(Scene.Scene_200,text1,text2,text3,text4);
			parentBase.tutoPopup.Rise();
			
			skipBtn.SetActive(false);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_200)
		{
			// **********************************
			CommonFunc.Instance().debugLog("200");
			parentBase.tutoPopup.Hide();
			parentBase.tutoFriendList.setTutoFriendEntry200(Scene.Scene_999);
			skipBtn.SetActive(true);
			scene = Scene.Wait;
		}
		else if(scene == Scene.Scene_999)
		{
			// **********************************
			CommonFunc.Instance().debugLog("999");
			textSerif = string.Empty;
			setTutorPos(TutorSerifKind.Down,textSerif,false);
			skipBtn.SetActive(false);
			// Ends the tutorial through parentBase. scene returns to Wait, so no further step runs
			// unless one is written.
			parentBase.gerServerTutoEnd();
			scene = Scene.Wait;
		}
	}

	/*
	 *  操作
	 */
	public void OnBtnDown(GUI3DTextureBase gui)
	{
		// The pressed look is texture 1.
		gui.ChangeTexture(1);
	}
	
	public void OnBtnUp(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Leaving the button while pressed restores texture 0, so it does not stay drawn as pressed.
	/// </summary>
	public void OnBtnExit(GUI3DTextureBase gui)
	{
		gui.ChangeTexture(0);
	}
	
	/// <summary>
	/// Restores the normal image and plays the tap sound. It then opens the skip confirmation popup
	/// without changing scene.
	/// </summary>
	public void OnSkip(GUI3DTextureBase gui)
	{
		//---------------------------------
		// スキップボタンのタップ時
		//---------------------------------
		gui.ChangeTexture(0);
		SoundPlayer.instance.playSE("tap");
		
		// スキップポップの表示
		parentBase.tutoSkipPop.setActive(true);
		parentBase.tutoSkipPop.setFriendEntry();
		parentBase.tutoSkipPop.Rise();
	}
	
	//
	// 3番目は出ていた人で登録済み
	//
	public void InitSearchDummyData()
	{
		// Clearing first keeps the list at exactly four entries if step 010 runs again.
		searchDummyList.Clear();
		
		// ----------------------------------------------------
		for(int i=0;i<4;i++)
		{
			SimpleUserData simpleUserData;
			simpleUserData = new SimpleUserData();
			// ------------------------------------------------
			simpleUserData.setUserId(0);
			simpleUserData.setLevel(20);
			simpleUserData.setMarriageLevel(40);
			simpleUserData.setWishType(WishTypeEnum.Economic);
			
			// autoセット
			simpleUserData.setAutoDate((int)0);
			simpleUserData.setAutoProp((int)0);
				
			//
			// 3 4 マッチするまでは-1
			//
			if(i < 2)
				simpleUserData.setCoupleIdx(-1);
			else
				simpleUserData.setCoupleIdx(i);
			
			// Overwritten just below by the parity test.
			simpleUserData.setSex(SexEnum.Man);
			simpleUserData.wearAvatar = new UserWearAvatar();
			simpleUserData.wearAvatar.itemIds	= new List<int>();
			simpleUserData.wearAvatar.seriesIds	= new List<int>();
			
			// Even i gives a man and odd i a woman, each with a fixed set of seven item ids.
			if(i%2 == 0)
			{
				simpleUserData.setSex(SexEnum.Man);
				
				simpleUserData.wearAvatar.itemIds.Add(30);
				simpleUserData.wearAvatar.itemIds.Add(1000000);
				simpleUserData.wearAvatar.itemIds.Add(2000020);
				simpleUserData.wearAvatar.itemIds.Add(3000000);
				simpleUserData.wearAvatar.itemIds.Add(4000030);
				simpleUserData.wearAvatar.itemIds.Add(5000010);
				simpleUserData.wearAvatar.itemIds.Add(6000000);
			}
			else
			{
				simpleUserData.setSex(SexEnum.Woman);
				
				simpleUserData.wearAvatar.itemIds.Add(100020);
				simpleUserData.wearAvatar.itemIds.Add(1100000);
				simpleUserData.wearAvatar.itemIds.Add(2100020);
				simpleUserData.wearAvatar.itemIds.Add(3100060);
				simpleUserData.wearAvatar.itemIds.Add(4100000);
				simpleUserData.wearAvatar.itemIds.Add(5100070);
				simpleUserData.wearAvatar.itemIds.Add(6100080);
			}

			if(simpleUserData.sex == SexEnum.Man)
			{
				// i / 2 is 0 for i = 0 and 1, and 1 for i = 2 and 3. With four entries the default
				// case is never reached.
				int index = (int)(i / 2);
				switch(index)
				{
				case 0:
					simpleUserData.setName("のうえん一郎");
					break;
				case 1:
					simpleUserData.setName("のうえん次郎");
					break;
				default:
					simpleUserData.setName("のうえん太郎");
					break;
				}
			}
			else
			{
				int index = (int)(i / 2);
				switch(index)
				{
				case 0:
					simpleUserData.setName("のうえん松子");
					break;
				case 1:
					simpleUserData.setName("のうえん竹子");
					break;
				default:
					simpleUserData.setName("のうえん花子");
					break;
				}
			}
			searchDummyList.Add(simpleUserData);
		}
	}
	
	/*
	 *  テキストとボードの位置
	 */
	public void setTutorPos(TutorSerifKind kind,string text,bool isActive)
	{
		// Visibility is set first, but the board is still repositioned while hidden, so it is in
		// place when next shown.
		serifBG.SetActive(isActive);
		serif.SetActive(isActive);
		
		float tmpScaleX,tmpScaleY;
		// A kind other than Up or Down would leave 0, putting the board centre on the background's
		// bottom edge.
		float arrangePosY = 0;
		
		if(kind == TutorSerifKind.Down)		arrangePosY = 0.20f;
		if(kind == TutorSerifKind.Up)		arrangePosY = 0.85f;
		
		// Each call starts again from the background's position, so repeated calls do not add up
		// their translations. With the background above (10 by 20 at the origin), Down gives y =
		// -10 + 4 = -6 and Up gives -10 + 17 = 7.
		serifBG.transform.position = background.transform.position;
		serifBG.transform.Translate(-background.transform.localScale.x / 2.0f,-background.transform.localScale.y / 2.0f,-0.0001f);
		
		tmpScaleX = background.transform.localScale.x * 0.5f;	// ByReduceRateWidowWidth
		tmpScaleY = background.transform.localScale.y * arrangePosY;	// ByReduceRateWidowHeight
		serifBG.transform.Translate(tmpScaleX,tmpScaleY,0);
		
		// The text is replaced before repositioning; its placement depends only on the board, not
		// on the text length.
		serif.GetComponent<GUI3DTextBase>().ChangeText(text);
		serif.transform.position = serifBG.transform.position;
		serif.transform.Translate(-serifBG.transform.localScale.x / 2.0f,-serifBG.transform.localScale.y / 2.0f,-0.0001f);
		
		tmpScaleX = serifBG.transform.localScale.x * 0.05f;
		tmpScaleY = serifBG.transform.localScale.y * 0.7f;
		// Places the text 5% in and 70% up from the board's bottom-left corner, matching the
		// upper-left anchor.
		serif.transform.Translate(tmpScaleX,tmpScaleY,0);
	}
}
