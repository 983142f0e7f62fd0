/*
 * Shows a pop-up window of results after a cheer vote in the ranking screen, built from 3D GUI
 * widgets, and slides it up from below the screen and back down. Instantiate creates the component
 * inactive, and setActive(true) runs InitView, which packs the needed images into one atlas
 * texture and builds the window, curtain, texts, avatar face, speech bubble and buttons under a
 * single GUI root. setInfo then writes the user's name, points, bonus items, remaining cheers and
 * speech text into those widgets. Rise and Hide only set shared animation state (isAnime,
 * dirAnime, moveY), which Update applies frame by frame. When the slide-down ends, Update calls
 * setActive(false), which destroys the built GUI and its textures and materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingVoteResult : MonoBehaviour {
	public RankingBase parentBase { get; private set; }
	public GameObject GUI { get; private set; }
	public GameObject explain1 { get; private set; }
	public GameObject explain2 { get; private set; }
	public GameObject explain3 { get; private set; }
	public GameObject explain4 { get; private set; }
	public GameObject face  { get; private set; }
	public GameObject faceBG  { get; private set; }
	public GameObject serif  { get; private set; }
	public GameObject serifBG  { get; private set; }
	public GameObject yesBtn  { get; private set; }
	public GameObject noBtn  { get; private set; }
	public GameObject explain  { get; private set; }

	public GameObject nullpopBG;
	public List<GameObject> popBGs;
	public GameObject parentPopBG;
	public Material matPopBG;
	/// <summary>
	/// These two start as fractions of the screen rectangle's width and height; Init multiplies
	/// them in place, so calling Init again would scale them a second time.
	/// </summary>
	public float popBGWidth = 0.47535f;
	public float popBGHeight = 0.87291f;
	/// <summary>
	/// Base slide step, set to 100 in Init; Rise uses it as is, while Hide and Update scale it by
	/// the GUI rect height.
	/// </summary>
	public float consMoveY;

	/// <summary>
	/// Indices into this array also index texBase and rectUVs, because PackTextures returns one UV
	/// rect per input texture in the same order.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;

	public bool initCreateFlag = true;
	public RankingVoteEntryUserInfo rankVoteEntryUserInfo;

	/// <summary>
	/// Animation state shared by Rise, Hide and Update: dirAnime is 1 while rising and -1 while
	/// sinking, and moveY is the vertical step applied each frame.
	/// </summary>
	public bool isAnime { get; private set; }
	public int dirAnime { get; private set; }
	public float moveY { get; private set; }
	/// <summary>
	/// Offset that puts the window below the screen; it is computed at the end of InitView.
	/// </summary>
	public float initPosY { get; private set;}

	public int voteNum;
	public GameObject CurtainDefault3D { get; private set; }

	/// <summary>
	/// Creates the holder object under the parent, attaches this component, runs Init and returns
	/// the component; the object starts inactive, so nothing is drawn until setActive(true) builds
	/// the view.
	/// </summary>
	public static RankingVoteResult Instantiate(RankingBase parent) {
		GameObject gameObject = new GameObject ("RankingVoteResult");
		gameObject.transform.parent = parent.transform;
		gameObject.AddComponent<RankingVoteResult> ();
		gameObject.GetComponent<RankingVoteResult>().Init(parent);

		return gameObject.GetComponent<RankingVoteResult>();
	}

	public void Init(RankingBase parent){
		parentBase = parent;
		consMoveY = 100f;
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

		popBGs = new List<GameObject>();
		AppGameData gamedata = AppFunc.Instance().getGameData();

		// Inactive objects get no Update calls, so no animation runs before the view is built and
		// raised.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Releases the atlas and materials, then setActive(false) destroys the rest of the GUI and
	/// turns the parent's short menu back on.
	/// </summary>
	public void OnDestroy(){
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);

		setActive (false);
	}

	/// <summary>
	/// Each setActive(true) builds a new GUI tree through InitView, and each setActive(false)
	/// destroys the built objects, textures and materials; showing the view hides the parent's
	/// short menu and hiding restores it.
	/// </summary>
	public void setActive(bool isActive){
		this.gameObject.SetActive (isActive);
		if (isActive) {
			InitView();	
			// Once InitView has packed the source images and dropped its references to them, this
			// call can release them.
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
			parentBase.shortMenu.shortMenuActive(false,false);
		}else {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy(parentPopBG);
			Destroy(matPopBG);
			Destroy(GUI);
			Destroy(CurtainDefault3D);
			parentBase.shortMenu.shortMenuActive(true,false);
		}
	}

	/// <summary>
	/// Builds the whole window. Each widget is moved to parentPopBG's position, shifted back by
	/// half the window width and height, then moved by fractions of the window size, so the layout
	/// follows popBGWidth and popBGHeight; small negative z steps set depth order against the
	/// window.
	/// </summary>
	public void InitView(){
		AppGameData gamedata = AppFunc.Instance().getGameData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseText = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		Vector3 localPosZero = new Vector3 (0f, 0f, 0f);

		GUI = new GameObject ("GUI");
		GUI.transform.parent = transform;
		{
			parentPopBG = new GameObject("parentPopBG");
			parentPopBG.transform.parent = GUI.transform;
		}
		
		initCreateFlag = false;

		// 使用画像のパスの列挙.
		textureImagePaths = new string[] {
			"Image/null",
			"Image/black_alpha",
			"Image/GUI/Button/button_022_0", "Image/GUI/Button/button_022_1",
			"Image/GUI/Button/button_193_0", "Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_034",
			"Image/GUI/Parts/parts_085",
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		// Loads each listed image, so texBase[i] matches textureImagePaths[i].
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = (Texture2D)Resources.Load (textureImagePaths[i]);
		}
		
		texMain = new Texture2D (0, 0);
		// Packs all images into one atlas with 1 pixel padding and at most 4096 pixels per side;
		// rectUVs[i] is the UV rect of texBase[i], so one material can draw every widget by UV
		// range.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1f, 1f, 1f, 1f);

		// Drops the references to the source textures after packing so that only the atlas keeps
		// their pixels.
		for (int i = 0; i < textureImagePaths.Length; i++) {
			texBase [i] = null;
		}
		System.GC.Collect ();

		// popBGセットアップ
		AppTextureData texData = AppFunc.Instance().getTextureData();
		matPopBG = CommonFunc.Instance ().createMaterial (1f);
		// Builds the nine-slice window at the scaled size from the shared pop texture data, adding
		// its pieces to popBGs under parentPopBG.
		CommonFunc.Instance ().setNinePlanePopWindow (texData.popPath ["window_008"],
		                                              texData.popTexture ["window_008"],
		                                              popBGWidth, popBGHeight, 0, 1.0f, popBGs,
		                                              texData.popRcUvs ["window_008"],
		                                              parentPopBG, gamedata.m_ScaleGUI, 
		                                              matPopBG, FilterMode.Bilinear, false, onMouseTexture);
		// setGUI3DPosition is given (0.5, 0.5) with depth 5; every later widget takes its position
		// from this point.
		parentPopBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.5f, 0.5f, 5f));

		Rect[] rectTemp = new Rect[1];
		// iNo lists atlas indices; new int[1] holds 0, so this widget uses the first image.
		int[] iNo = new int[1];
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);
		nullpopBG = GUI3DTextureBase.Instantiate (0, new Vector3 (0f, 0f, 5f),
		                                        rectTemp, textureImagePaths [ iNo[0] ],
		                                        baseMaterial, gamedata.m_ScaleGUI, 
		                                        onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter);
		nullpopBG.transform.parent = GUI.transform;
		// Later widgets are given the material actually on this widget's renderer, so they all
		// share it.
		baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		nullpopBG.SetActive(false);

		rectTemp = new Rect[1];
		iNo = new int[] {1};
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);

		CurtainDefault3D = GUI3DTextureBase.Instantiate (0, new Vector3 (0f, 0f, 0f),
		                                        rectTemp, textureImagePaths [ iNo[0] ],
		                                        baseMaterial, gamedata.m_ScaleGUI, 
		                                        onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter);
		// Moves the curtain along z to the window's z plus 0.00001, so the two never share a
		// depth; it is scaled to cover the screen and stays hidden until Rise.
		CurtainDefault3D.transform.Translate (0f, 0f, parentPopBG.transform.position.z + 0.00001f);
		CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

		CurtainDefault3D.SetActive(false);

		int fontSize = 50;

		localPosZero = new Vector3(0f, 0f, 0f);
		string text = "エールを送りました！";
		explain1 = GUI3DTextBase.Instantiate(0, text, 
		                                     localPosZero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, onMouseText);
		explain1.transform.position = parentPopBG.transform.position;
		// Shifts back by half the window size, so the fractions applied next are measured from
		// that point; e.g. with popBGWidth 475 the 0.5 step of 237.5 returns the text to the
		// window's horizontal position.
		explain1.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		float wid = popBGWidth * 0.5f;
		float hei = popBGHeight * 0.95f;
		// explain1 sits at 95% of the window height; explain2, 3 and 4 follow at 68%, 52% and 29%.
		explain1.transform.Translate(new Vector3(wid, hei, 0f));
		explain1.layer = 2;	// 最前面表示レイヤーに指定
		explain1.transform.parent = GUI.transform;


		// Text widgets created after this are passed this material, so all texts share it.
		baseTextMaterial = explain1.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		fontSize = 50;
		localPosZero = new Vector3(0f, 0f, 0f);
		// These texts are placeholders; setInfo overwrites explain2, explain3 and explain4.
		text = "※※※※※※※の特別効果が発動しています\n※※※※※※※のセット効果が発動しています";
		explain2 = GUI3DTextBase.Instantiate(0, text, 
		                                     localPosZero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, onMouseText, baseTextMaterial);
		explain2.transform.position = parentPopBG.transform.position;
		explain2.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		wid = popBGWidth * 0.5f;
		hei = popBGHeight * 0.68f;
		explain2.transform.Translate(new Vector3(wid, hei, 0f));
		explain2.layer = 2;	// 最前面表示レイヤーに指定
		explain2.transform.parent = GUI.transform;



		fontSize = 50;
		localPosZero = new Vector3(0f, 0f, 0f);
		text = "※※※※※※※さんは\n※※※※ポイント獲得！";
		explain3 = GUI3DTextBase.Instantiate(0, text, 
		                                     localPosZero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, onMouseText, baseTextMaterial);
		explain3.transform.position = parentPopBG.transform.position;
		explain3.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		wid = popBGWidth * 0.5f;
		hei = popBGHeight * 0.52f;
		explain3.transform.Translate(new Vector3(wid, hei, 0f));
		explain3.layer = 2;	// 最前面表示レイヤーに指定
		explain3.transform.parent = GUI.transform;



		fontSize = 50;
		localPosZero = new Vector3(0f, 0f, 0f);
		text = "エールを送ったことでボーナスとして\n※※※※※※※※\nをゲットしました！";
		explain4 = GUI3DTextBase.Instantiate(0, text, 
		                                     localPosZero, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, onMouseText, baseTextMaterial);
		explain4.transform.position = parentPopBG.transform.position;
		explain4.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		
		wid = popBGWidth * 0.5f;
		hei = popBGHeight * 0.29f;
		explain4.transform.Translate(new Vector3(wid, hei, 0f));
		explain4.layer = 2;	// 最前面表示レイヤーに指定
		explain4.transform.parent = GUI.transform;



		localPosZero = new Vector3(0f, 0f, 0f);
		rectTemp = new Rect[1];
		iNo = new int[] {6};
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);
		faceBG = GUI3DTextureBase.Instantiate (0, localPosZero,
		                                       rectTemp, textureImagePaths [ iNo[0] ],
		                                       baseMaterial, gamedata.m_ScaleGUI, 
		                                       onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false);
		faceBG.transform.position = parentPopBG.transform.position;
		faceBG.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, 0f);
		wid = popBGWidth * 0.12f;
		hei = popBGHeight * 0.76f;
		faceBG.transform.Translate (wid, hei, -0.0001f);
		faceBG.layer = 2;	// 最前面表示レイヤーに指定
		faceBG.transform.parent = GUI.transform;
		
		float xp = 1.2f;
		// Enlarges the face background by 20% in x and y; face copies this scale below.
		faceBG.transform.localScale = new Vector3 (faceBG.transform.localScale.x * xp, faceBG.transform.localScale.y * xp, faceBG.transform.localScale.z);
		
		
		rectTemp = new Rect[1];
		// face uses atlas index 0 until setInfo loads the user's avatar texture into it.
		iNo = new int[1];
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);
		face = GUI3DTextureBase.Instantiate (0, localPosZero,
		                                     rectTemp, textureImagePaths [ iNo[0] ],
		                                     baseMaterial, gamedata.m_ScaleGUI, 
		                                     onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false);
		face.transform.localScale = faceBG.transform.localScale;
		face.transform.position = faceBG.transform.position;
		// Same spot as faceBG with a slightly smaller z, so the two do not share a depth.
		face.transform.Translate (0f, 0f, -0.00001f);
		face.layer = 2;	// 最前面表示レイヤーに指定
		face.transform.parent = GUI.transform;
		
		
		//seri用
		localPosZero = new Vector3(0f, 0f, 0f);
		rectTemp = new Rect[1];
		iNo = new int[] {7};
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);
		serifBG = GUI3DTextureBase.Instantiate (0, localPosZero,
		                                        rectTemp, textureImagePaths [ iNo[0] ],
		                                        baseMaterial, gamedata.m_ScaleGUI, 
		                                        onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false);
		serifBG.transform.position = parentPopBG.transform.position;
		serifBG.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, 0f);
		wid = popBGWidth * 0.57f;
		hei = popBGHeight * 0.78f;
		serifBG.transform.Translate (wid, hei, -0.0001f);
		
		// Uniform factor that makes the bubble 74% of the window width and keeps its aspect; e.g.
		// popBGWidth 475 and a starting x scale of 200 give xp ≈ 1.76 and a final width of about
		// 351.5.
		xp = popBGWidth * 0.74f / serifBG.transform.localScale.x;
		serifBG.transform.localScale = new Vector3 (serifBG.transform.localScale.x * xp,
		                                            serifBG.transform.localScale.y * xp, serifBG.transform.localScale.z);
		serifBG.layer = 2;	// 最前面表示レイヤーに指定
		serifBG.transform.parent = GUI.transform;
		
		fontSize = 42;
		localPosZero = new Vector3(0f, 0f, 0f);
		text = "私のファッション、いけてるでしょ！";
		// Inserts line breaks so the text fits 95% of the bubble's x scale, truncated to an
		// integer; setInfo rewraps new speech text the same way.
		text = CommonFunc.Instance ().setAutomaticCarrierReturn3D (text, fontSize,
		                                                           (int)(serifBG.transform.localScale.x * 0.95f));
		serif = GUI3DTextBase.Instantiate(0, text, 
		                                  localPosZero, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseText,
		                                  baseTextMaterial);
		serif.transform.position = serifBG.transform.position;
		serif.transform.Translate (0f, 0f, -0.0001f);
		serif.layer = 2;	// 最前面表示レイヤーに指定
		serif.transform.parent = GUI.transform;

		// onMouseTexture is one shared object: press and release swap frames 1 and 0, and
		// onUpAsButton is set to OnYes before yesBtn is built and replaced with OnNo before noBtn
		// is built.
		onMouseTexture.onDown = OnBtnDown;
		onMouseTexture.onUp = OnBtnUp;
		onMouseTexture.onExit = OnBtnExit;
		onMouseTexture.onUpAsButton = OnYes;

		rectTemp = new Rect[2];
		// The two atlas indices give the normal (0) and pressed (1) frames that ChangeTexture
		// switches between.
		iNo = new int[] {2, 3};
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);
		yesBtn = GUI3DTextureBase.Instantiate (0, localPosZero,
		                                       rectTemp, textureImagePaths [ iNo[0] ],
		                                       baseMaterial, gamedata.m_ScaleGUI, 
		                                       onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false);
		yesBtn.transform.position = parentPopBG.transform.position;
		yesBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

		wid = popBGWidth * 0.75f;
		hei = popBGHeight * 0.12f;
		yesBtn.transform.Translate(new Vector3(wid, hei, 0f));
		yesBtn.transform.parent = GUI.transform;
		// The yes button is built but hidden; noBtn stays visible.
		yesBtn.SetActive(false);
		
		onMouseTexture.onUpAsButton = OnNo;
		
		rectTemp = new Rect[2];
		iNo = new int[] {4, 5};
		rectTemp = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, iNo);
		noBtn = GUI3DTextureBase.Instantiate (0, localPosZero,
		                                      rectTemp, textureImagePaths [ iNo[0] ],
		                                      baseMaterial, gamedata.m_ScaleGUI, 
		                                      onMouseTexture, GUIDefine.GUIAnchor.MiddleCenter, false);
		noBtn.transform.position = parentPopBG.transform.position;
		noBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

		wid = popBGWidth * 0.5f;
		hei = popBGHeight * 0.12f;
		noBtn.transform.Translate(new Vector3(wid, hei, 0f));
		noBtn.transform.parent = GUI.transform;
		
		// Half the window height plus half the screen height, negated, takes the window from the
		// origin to below the screen; e.g. popBGHeight 873 and m_screen_height 1000 give -936.5.
		initPosY = -(popBGHeight + gamedata.m_screen_height) / 2f;
	}

	/// <summary>
	/// Fills the widgets built by InitView with one vote result, so InitView must have run first;
	/// the values read are user, point, items, serifText and ticketNum.
	/// </summary>
	public void setInfo(RankingVoteEntryUserInfo user,
	                      string itemName,
	                      string setName,
	                      int point,
	                      List<ItemInfo> items,
	                      string serifText,
	                      UserWearAvatar wear,
	                      int ticketNum)
	{
		
		AppGameData gamedata = AppFunc.Instance().getGameData();
		string text = string.Empty;


		// 表情BGの設定
		Color pp = faceBG.renderer.material.color;
		// Reading renderer.material gives faceBG its own material instance in Unity, so this color
		// does not change the shared baseMaterial used by other widgets.
		faceBG.renderer.material.color = CommonFunc.Instance ().getSexBGColor(user.sex);

		// UI設定.
		{
			// Replaces the placeholder face with the user's downloaded avatar in small size, keyed
			// by user id and the wear hash.
			face.GetComponent<GUI3DTextureBase>().setDlUserAvatarTexture (user.userId, user.wearAvatar.hash, TextureSizeKind.S);
		}

		text = string.Empty;
		// explain2 gets the user's name and points; e.g. point 120 makes the second line start
		// with 120.
		text = user.name + "さんは\n" + point.ToString () + "ポイント獲得！";
		explain2.GetComponent<GUI3DTextBase>().ChangeText (text);

		string itemstr = string.Empty;
		string itemNumStr = string.Empty;
		string itemName2 = string.Empty;
		// Builds one line per item; with an empty list itemstr stays empty and the message runs
		// straight from its first line to the closing words.
		foreach(ItemInfo item in items){

			itemName2 = CommonFunc.Instance().getItemName (item.kind, item.id);
			itemName2 = CommonFunc.Instance().getItemName (item.kind, item.id);

			// Crop kinds get a suffix after the name; other kinds keep the plain name.
			switch(item.kind){
			case ItemKind.Crop:
				itemName2 += "のタネ";
				break;
				
			case ItemKind.CropB:
				itemName2 += " B";
				break;
				
			case ItemKind.CropA:
				itemName2 += " A";
				break;
				
			case ItemKind.CropS:
				itemName2 += " S";
				break;
			}

			itemNumStr = CommonFunc.Instance().getItemNum (item.kind, item.num);

			// For these currency kinds only the amount string from getItemNum is shown, without
			// the item name.
			if(item.kind == ItemKind.Money || item.kind == ItemKind.Gold || item.kind == ItemKind.PaidDiamond){
				itemstr += itemNumStr + "\n";
			} else {
				itemstr += itemName2 + itemNumStr + "\n";
			}
		}

		text = "エールを送ったことでボーナスとして\n" + itemstr + "をゲットしました！";
		(explain3.GetComponent<GUI3DTextBase>() as GUI3DTextBase).ChangeText(text);



		text = "あと" + ticketNum.ToString() + "回エールが送れます！";
		// Zero or a negative count swaps the remaining-count message for the no-more-cheers
		// message.
		if(ticketNum <= 0){
			text = "これ以上エールは送れません！";
		}
		(explain4.GetComponent<GUI3DTextBase>() as GUI3DTextBase).ChangeText(text);

		{
			int fontSize = 42;
			text = serifText;
			text = CommonFunc.Instance ().setAutomaticCarrierReturn3D (text, fontSize,
				(int)(serifBG.transform.localScale.x * 0.95f));
			(serif.GetComponent<GUI3DTextBase>() as GUI3DTextBase).ChangeText (text);
		}
		
		// Turns off the loading indicator and load mask once the texts are in place.
		CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
		AppManager.GetAppManager().loadMaskActive(false);
	}


	/// <summary>
	/// Yes button: restores the normal frame and slides the window down through Hide.
	/// </summary>
	public void OnYes(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("tap");
		gui.ChangeTexture (0);
		CommonFunc.Instance().debugLog("OnYes");
		Hide();
	}
	
	public void OnNo(GUI3DTextureBase gui){
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		// The indicator shown here is turned off by Update when the slide-down ends.
		CommonFunc.Instance().loadScreenIndicator(true,IndicatorColorKind.White);
		gui.ChangeTexture (0);
		Hide ();
		// The vote kind goes back to entry and the parent's vote scene to the ranking scene.
		AppFunc.Instance().getGameData().m_voteKind = VoteKind.Entry;
		parentBase.rankVote.scene = RankingVote.Scene.Ranking;
	}

	/// <summary>
	/// Press shows frame 1; release and leaving the button both return frame 0, so dragging off the
	/// button does not leave it pressed.
	/// </summary>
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
	/// Starts the rise from below the screen. It needs CurtainDefault3D, so InitView must have run;
	/// the object moves by consMoveY (100) each frame until Update snaps it to the origin.
	/// </summary>
	public void Rise(){
		CurtainDefault3D.SetActive (true);
		SetInitPosition ();
		this.gameObject.SetActive (true);
		dirAnime = 1;
		isAnime = true;
		moveY = consMoveY;
		
		AppManager.GetAppManager().loadMaskActive(false);
	}
	
	/// <summary>
	/// Starts the slide-down; Update stops it at initPosY and then tears the view down.
	/// </summary>
	public void Hide(){
		// This uses the same downward moveY that Update sets when the rise finishes.
		moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
		dirAnime = -1;
		isAnime = true;
	}
	
	public void SetInitPosition(){
		// Translate is relative, so this depends on the object starting at the origin, which
		// Update restores at the end of each slide-down.
		gameObject.transform.Translate (0f, initPosY, 0f);
	}
	
	void Update () {
		if (isAnime) {
			AppGameData gamedata = AppFunc.Instance().getGameData();	// 必須.

			gameObject.transform.Translate (0f, moveY, 0f);
			switch (dirAnime) {
			case 1:
				// Rising stops on the first frame past y = 0; e.g. from -936.5 at 100 per frame,
				// the tenth step reaches 63.5 and the object is snapped to the origin.
				if(moveY>0){
					if (gameObject.transform.position.y > 0) {
						gameObject.transform.position = new Vector3 (0f, 0f, 0f);
						// The step is preset to the descent speed for a later slide-down.
						moveY = -consMoveY * gamedata.m_screenGUIRect.height * 5f;
						isAnime = false;
					}
				}
				break;
				
			case -1:
				// Descent ends once y reaches initPosY or goes below it.
				if (gameObject.transform.position.y <= initPosY) {
					CommonFunc.Instance().loadScreenIndicator(false,IndicatorColorKind.White);
					moveY = consMoveY * gamedata.m_screenGUIRect.height;
					isAnime = false;
					// setActive(false) destroys the GUI tree and the curtain, but Destroy takes
					// effect after the current frame, so CurtainDefault3D can still be deactivated
					// on the next line.
					setActive(false);
					CurtainDefault3D.SetActive(false);
					gameObject.SetActive (false);
					// Back to the origin, so the next Rise's relative SetInitPosition starts from
					// the same place.
					this.gameObject.transform.position = new Vector3 (0f, 0f, 0f);
				}
				break;
			}
		}
	}
}
