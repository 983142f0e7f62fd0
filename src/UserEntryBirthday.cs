/*
 * Builds and runs the birthday entry screen of a multi-step user registration flow, reading and
 * writing the birth date and western-calendar flag held on the parent UserEntryBase. Instantiate
 * attaches the component hidden and Init sizes the popup once; each setActive(true) rebuilds every
 * widget through InitView, and setActive(false) destroys them along with the packed texture and
 * materials. Tapping the year, month or day box opens a numeric touch keyboard, and Update polls
 * it each frame, stores the typed value in a temp string, rebuilds the date and refreshes the
 * labels. The back and next buttons hand control to the clothes or confirm screens of the same
 * parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserEntryBirthday: MonoBehaviour
{
	private const float posY0 = 0.62f;
	private const float posY1 = 0.47f;
	private const float posY2 = 0.32f;
	/// <summary>
	/// Height fraction for the year, month and day boxes, applied to commentBG's scale in InitView.
	/// </summary>
	private const float posY3 = 0.25f;
	private const int timeFontSize = 80;
	private const int constellationFontSize = 80;
	/// <summary>
	/// Font size for the title line; the two western-calendar text lines use it minus 6 and minus
	/// 8.
	/// </summary>
	private const int westernCalendarFontSize = 60;
	public GameObject nullpopBG = null;
	public List<GameObject> popBGs;
	/// <summary>
	/// Starts as a fraction of the screen and becomes pixels in Init; with a 1080-wide screen this
	/// gives 0.70535 × 1080 ≈ 761.8.
	/// </summary>
	public float popBGWidth = 0.70535f;
	public float popBGHeight = 0.75291f;
	public GameObject parentPopBG = null;
	public Material matPopBG;
	/// <summary>
	/// Values 0, 1 and 2 match the ids given to yearBG, monthBG and dayBG, so OnEdit can cast
	/// gui.id straight to this enum.
	/// </summary>
	private enum BtnKind : int
	{
		Year,
		Month,
		Day
	}
	private BtnKind btnkind;
	/// <summary>
	/// Index order matters: every textures array in InitView selects entries by position in this
	/// list, and rectUVs follows the same order.
	/// </summary>
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	/// <summary>
	/// UV rectangle of each source image inside texMain, in textureImagePaths order, as returned by
	/// Texture2D.PackTextures.
	/// </summary>
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	public bool initCreateFlag = true;
	
	public UserEntryBase parentBase{ get; private set; }
	/// <summary>
	/// Digit strings for the date being edited; Update writes the typed value into one of them and
	/// then resyncs all three from the rebuilt birthDay.
	/// </summary>
	public string tempYear;
	public string tempMonth;
	public string tempDay;
	
	public GameObject GUI{ get; private set; }
	public GameObject background{ get; private set; }
	
	public GameObject backBtn{ get; private set; }
	public GameObject nextBtn{ get; private set; }
	public GameObject tutor{ get; private set; }

	public GameObject comment{ get; private set; }
	public GameObject comment1{ get; private set; }
	public GameObject comment2{ get; private set; }
	public GameObject commentBG{ get; private set; }
	
	public GameObject yearBG{ get; private set; }
	public GameObject yearText{ get; private set; }
	public GameObject yearSign{ get; private set; }
	
	public GameObject monthBG{ get; private set; }
	public GameObject monthText{ get; private set; }
	public GameObject monthSign{ get; private set; }
	
	public GameObject dayBG{ get; private set; }
	public GameObject dayText{ get; private set; }
	public GameObject daySign{ get; private set; }
	
	public GameObject constellationBG{ get; private set; }
	public GameObject constellationText{ get; private set; }
	public GameObject constellationSign{ get; private set; }
	
	public GameObject westernCalendarText{ get; private set; }
	public GameObject westernCalendarExplain{ get; private set; }
	public GameObject westernCalendarOnBtn{ get; private set; }
	public GameObject westernCalendarOffBtn{ get; private set; }
	
	/// <summary>
	/// Open numeric keyboard; iskBoard stays true from OnEdit until Update sees the keyboard finish
	/// or disappear.
	/// </summary>
	private TouchScreenKeyboard keyBoard;
	private bool iskBoard = false;
	
	public GameObject CurtainDefault{ get; private set; }

	/// <summary>
	/// Creates a GameObject under the parent's GUI, adds this component and runs Init before
	/// returning it, so callers receive an already hidden instance.
	/// </summary>
	public static UserEntryBirthday Instantiate (UserEntryBase parent)
	{
		GameObject obj = new GameObject ("UserEntryBirthday");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntryBirthday> ();
		obj.GetComponent<UserEntryBirthday> ().Init (parent);
		return obj.GetComponent<UserEntryBirthday> ();
	}

	public void Init (UserEntryBase parent)
	{
		// Scales the stored size fractions in place, so it expects a single call per component; a
		// second call would multiply by the screen size again.
		parentBase = parent;
		popBGWidth *= AppFunc.Instance ().getGameData ().m_screenRect.width;
		popBGHeight *= AppFunc.Instance ().getGameData ().m_screenRect.height;
		popBGs = new List<GameObject> ();
		gameObject.SetActive (false);
		return;
	}

	public void OnDestroy ()
	{
		// Frees the runtime texture and the two materials, then runs the same teardown as hiding
		// the screen.
		Destroy (texMain);
		Destroy (baseMaterial);
		Destroy (baseTextMaterial);
		setActive (false);
	}

	public void setActive (bool isActive)
	{
		// Hiding destroys the whole widget tree and the runtime assets; showing rebuilds
		// everything from scratch, so no widget survives between visits.
		gameObject.SetActive (isActive);
		if (isActive == false) {
			Destroy (texMain);
			Destroy (baseMaterial);
			Destroy (baseTextMaterial);
			Destroy (matPopBG);
			Destroy (GUI);
		} else {
			InitView ();
			// Run after InitView so assets released by an earlier teardown can be unloaded, then
			// the loading indicator turned on by OnClothes or OnConfirm is cleared.
			Resources.UnloadUnusedAssets ();
			CommonFunc.Instance ().loadScreenIndicator (false,IndicatorColorKind.White);
		}
		return;
	}

	public void InitView ()
	{
		// Builds every widget under a new GUI root, packing all images into one atlas first; later
		// steps place widgets relative to parentPopBG and commentBG, so those two must be created
		// before the rest.
		AppGameData gamedata = AppFunc.Instance ().getGameData ();
		AppUserData userdata = AppFunc.Instance ().getUserData ();
		
		GUIDefine.OnMouseDelegate<GUI3DTextBase> textdelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase> ();
	
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> delegateArray = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
		Rect[] rects;
		int[] textures;
		
		int kind = 0;
		
		string istr = string.Empty;
		
		Vector3 pos = new Vector3 (0f, 0f, 0f);
		float scale_x;
		float scale_y;
		
		Vector3 scale;
		
		GUI = new GameObject ("GUI");
		GUI.transform.parent = gameObject.transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		
		parentPopBG.transform.parent = GUI.transform;

		// Seeds the edit strings from the stored birthday so OnConfirm has values even when
		// nothing is typed.
		tempYear = parentBase.birthDay.Year.ToString ();
		tempMonth = parentBase.birthDay.Month.ToString ();
		tempDay = parentBase.birthDay.Day.ToString ();

		initCreateFlag = false;
		
		textureImagePaths = new string[] {
			"Image/GUI/Window/window_019",
			"Image/GUI/Parts/parts_146",
			"Image/GUI/Button/button_164_0",
			"Image/GUI/Button/button_164_1",
			"Image/GUI/Parts/parts_086",
			"Image/GUI/Button/button_334_0",
			"Image/GUI/Button/button_334_1",
			"Image/GUI/Parts/parts_042_0",
			"Image/GUI/Parts/parts_042_1",
			"Image/GUI/Parts/parts_042_2",
			"Image/GUI/Parts/parts_024",
			"Image/black_alpha",
			"Image/GUI/Button/button_326_0",
			"Image/GUI/Button/button_326_1",
			"Image/GUI/Button/button_327_0",
			"Image/GUI/Button/button_327_1"
		};
		
		texBase = new Texture2D[textureImagePaths.Length];
		
		for (int loop=0; loop<textureImagePaths.Length; loop++) {
			// Loads each image by path; the cast to Texture2D follows the array order, which the
			// later textures index arrays rely on.
			texBase [loop] = (Texture2D)Resources.Load (textureImagePaths [loop]);
		}
		
		texMain = new Texture2D (0, 0);
		
		// PackTextures resizes the empty 0×0 texture into an atlas of up to 4096 pixels with 1
		// pixel of padding and returns one UV rect per source.
		rectUVs = texMain.PackTextures (texBase, 1, 4096, false);
		
		baseMaterial = new Material (Shader.Find ("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		
		for (int loop=0; loop<textureImagePaths.Length; loop++) {
			// Drops the references to the source images now that their pixels live in texMain,
			// then forces a collection.
			texBase [loop] = null;
		}
		
		System.GC.Collect ();
		
		rects = new Rect[1];
		
		textures = new int[1];
		
		// textures still holds its default {0}, so the background is built from the first image in
		// the list.
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);
		background = GUI3DTextureBase.Instantiate (0, new Vector3 (0f, 0f, 10f), rects, textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		// Layer 2 is Unity's built-in Ignore Raycast layer; decorative images and text are placed
		// on it while buttons keep their default layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		
		// From here on every texture widget is built with the background's shared material rather
		// than the locally created one.
		baseMaterial = background.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		
		AppTextureData texdata = AppFunc.Instance ().getTextureData ();
		
		matPopBG = CommonFunc.Instance ().createMaterial (1.0f);
		
		// Lays out a nine-slice popup window of popBGWidth × popBGHeight pixels under parentPopBG,
		// using the preloaded window_008 atlas and its own material.
		CommonFunc.Instance ().setNinePlanePopWindow (texdata.popPath ["window_008"], texdata.popTexture ["window_008"], popBGWidth, popBGHeight, 0, 1.0f, popBGs, texdata.popRcUvs ["window_008"], parentPopBG, gamedata.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, delegateArray);
		// Centers the popup on screen just in front of the background; each later layer steps
		// another 0.0001 toward the camera to keep draw order.
		parentPopBG.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0.5f, 0.5f, background.transform.position.z - 0.0001f));
		
		pos = new Vector3 (0f, 0f, parentPopBG.transform.position.z - 0.0001f);
		
		kind = westernCalendarFontSize;
		istr = "生年月日を設定してください";
		
		comment = GUI3DTextBase.Instantiate (0, istr, pos, TextAnchor.MiddleCenter,
			TextAlignment.Center, kind, Color.black, textdelegate, null);
		
		comment.transform.position = parentPopBG.transform.position;
		// Moves to the popup's lower-left corner, then up and right by fractions of its size; 0.5
		// wide and 0.88 high lands centered and 0.38 × height above the popup center, about 549
		// pixels for a 1445-pixel height.
		comment.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, 0f);
		scale_x = popBGWidth * 0.5f;
		
		scale_y = popBGHeight * 0.88f;
		comment.transform.Translate (scale_x, scale_y, -0.0001f);
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		
		baseTextMaterial = comment.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		
		rects = new Rect[1];
		
		textures = new int[] {1};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);
		// commentBG is the frame that the range hint, the three date boxes and the constellation
		// label are all positioned against.
		commentBG = GUI3DTextureBase.Instantiate (0, pos, rects, textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		commentBG.transform.position = parentPopBG.transform.position;
		commentBG.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, 0f);
		scale_x = popBGWidth * 0.5f;
		
		scale_y = popBGHeight * 0.6f;
		commentBG.transform.Translate (scale_x, scale_y, -0.0001f);
		commentBG.layer = 2;
		commentBG.transform.parent = GUI.transform;
		
		kind = 46;
		istr = "1900/1/1〜2100/12/31の間で設定してください";
		
		comment1 = GUI3DTextBase.Instantiate (0, istr, pos, TextAnchor.MiddleCenter, TextAlignment.Center, kind, Color.red, textdelegate, baseTextMaterial);
		
		comment1.transform.position = commentBG.transform.position;
		// Same corner-then-fraction placement, but measured with commentBG's localScale, so the
		// hint sits centered near its top edge at 91.3 % of its height.
		comment1.transform.Translate (-commentBG.transform.localScale.x / 2f, -commentBG.transform.localScale.y / 2f, 0f);
		scale_x = commentBG.transform.localScale.x * 0.5f;
		
		scale_y = commentBG.transform.localScale.y * 0.913f;
		comment1.transform.Translate (scale_x, scale_y, -0.0001f);
		comment1.layer = 2;
		comment1.transform.parent = GUI.transform;
		
		// Press, release and exit handlers swap button textures between pressed (1) and normal
		// (0); these are set before the back and next buttons are created.
		delegateArray.onDown = OnBtnDown;
		delegateArray.onUp = OnBtnUp;
		delegateArray.onExit = OnBtnExit;
		
		delegateArray.onUpAsButton = OnClothes;
		
		rects = new Rect[2];
		
		textures = new int[] {2, 3};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);
		backBtn = GUI3DTextureBase.Instantiate (0, pos, rects, textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		
		// Anchors the back button to the screen's top-left, then shifts it by half its scale right
		// and down so its corner meets the screen corner.
		backBtn.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (0f, 1f, background.transform.position.z));
		scale_x = backBtn.transform.localScale.x / 2.0f;
		
		scale_y = -backBtn.transform.localScale.y / 2.0f;
		backBtn.transform.Translate (scale_x, scale_y, -0.0001f);
		backBtn.transform.parent = GUI.transform;
		
		delegateArray.onUpAsButton = OnConfirm;
		
		rects = new Rect[2];
		
		textures = new int[] {5, 6};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);
		nextBtn = GUI3DTextureBase.Instantiate (0, pos, rects, textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		
		// Mirrors the back button into the top-right corner by shifting left and down by half its
		// scale.
		nextBtn.transform.position = CommonFunc.Instance ().setGUI3DPosition (new Vector3 (1f, 1f, background.transform.position.z));
		scale_x = -nextBtn.transform.localScale.x / 2.0f;
		
		scale_y = -nextBtn.transform.localScale.y / 2.0f;
		nextBtn.transform.Translate (scale_x, scale_y, -0.0001f);
		nextBtn.transform.parent = GUI.transform;

		// The date boxes get no press textures, only the OnEdit tap handler.
		delegateArray.onDown = null;
		delegateArray.onUp = null;
		delegateArray.onExit = null;
		
		delegateArray.onUpAsButton = OnEdit;
		
		rects = new Rect[1];
		
		textures = new int[]{7};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);

		// Id 0 here, 1 for monthBG and 2 for dayBG become BtnKind values in OnEdit.
		yearBG = GUI3DTextureBase.Instantiate (0,
			                                pos,
			                                rects,
			                                textureImagePaths [textures [0]],
			                                baseMaterial,
			                                gamedata.m_ScaleGUI,
			                                delegateArray,
			                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		
		yearBG.transform.position = commentBG.transform.position;
		yearBG.transform.Translate (-commentBG.transform.localScale.x / 2f,
			-commentBG.transform.localScale.y / 2f, -0.0001f);
		scale_x = commentBG.transform.localScale.x * 0.1803f;

		scale_y = commentBG.transform.localScale.y * 0.6739f;
		// Center sits at 18.03 % of commentBG's width and 67.39 % of its height from the
		// lower-left; the box is resized to 27 % by 25 % of commentBG.
		yearBG.transform.Translate (scale_x, scale_y, 0f); 
		scale = yearBG.transform.localScale;
		yearBG.transform.localScale = new Vector3 (commentBG.transform.localScale.x * 0.27f, commentBG.transform.localScale.y * posY3, scale.z);
		yearBG.transform.parent = GUI.transform;
		// The renderer is turned off so the box is an invisible tap area; its text label drawn on
		// top is what the user sees.
		yearBG.renderer.enabled = false;
		
		kind = 56;
		istr = "年";
		
		yearText = GUI3DTextBase.Instantiate(0, istr, pos, TextAnchor.MiddleCenter,
			TextAlignment.Center, kind, Color.red, textdelegate, baseTextMaterial);

		// Each label copies its box center and moves one step forward in z, so editing the box and
		// refreshing the label stay aligned.
		yearText.transform.position = yearBG.transform.position;
		yearText.transform.Translate (0f, 0f, -0.0001f);
		yearText.layer = 2;
		yearText.transform.parent = GUI.transform;

		rects = new Rect[1];
		
		textures = new int[]{7};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);

		monthBG = GUI3DTextureBase.Instantiate (1,
			                                pos,
			                                rects,
			                                textureImagePaths [textures [0]],
			                                baseMaterial,
			                                gamedata.m_ScaleGUI,
			                                delegateArray,
			                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);

		monthBG.transform.position = commentBG.transform.position;
		monthBG.transform.Translate (-commentBG.transform.localScale.x / 2f,
			-commentBG.transform.localScale.y / 2f, -0.0001f);
		scale_x = commentBG.transform.localScale.x * 0.5137f;

		scale_y = commentBG.transform.localScale.y * 0.6739f;
		monthBG.transform.Translate (scale_x, scale_y, 0f);
		scale = monthBG.transform.localScale;
		monthBG.transform.localScale = new Vector3 (commentBG.transform.localScale.x * 0.215f, commentBG.transform.localScale.y * posY3, scale.z);
		monthBG.transform.parent = GUI.transform;
		monthBG.renderer.enabled = false;

		kind = 56;
		istr = "月";
		
		monthText = GUI3DTextBase.Instantiate(0, istr, pos, TextAnchor.MiddleCenter,
			TextAlignment.Center, kind, Color.red, textdelegate, baseTextMaterial);

		monthText.transform.position = monthBG.transform.position;
		monthText.transform.Translate (0f, 0f, -0.0001f);
		monthText.layer = 2;
		monthText.transform.parent = GUI.transform;

		rects = new Rect[1];
		
		textures = new int[]{7};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);

		dayBG = GUI3DTextureBase.Instantiate (2,
			                                pos,
			                                rects,
			                                textureImagePaths [textures [0]],
			                                baseMaterial,
			                                gamedata.m_ScaleGUI,
			                                delegateArray,
			                                GUIDefine.GUIAnchor.MiddleCenter, false, -1);

		dayBG.transform.position = commentBG.transform.position;
		dayBG.transform.Translate (-commentBG.transform.localScale.x / 2f,
			-commentBG.transform.localScale.y / 2f, -0.0001f);
		scale_x = commentBG.transform.localScale.x * 0.8117f;

		scale_y = commentBG.transform.localScale.y * 0.6739f;
		dayBG.transform.Translate (scale_x, scale_y, 0f);
		scale = dayBG.transform.localScale;
		dayBG.transform.localScale = new Vector3 (commentBG.transform.localScale.x * 0.211f, commentBG.transform.localScale.y * posY3, scale.z);
		dayBG.transform.parent = GUI.transform;
		dayBG.renderer.enabled = false;

		kind = 56;
		istr = "日";
		
		dayText = GUI3DTextBase.Instantiate(0, istr, pos, TextAnchor.MiddleCenter,
			TextAlignment.Center, kind, Color.red, textdelegate, baseTextMaterial);

		dayText.transform.position = dayBG.transform.position;
		dayText.transform.Translate (0f, 0f, -0.0001f);
		dayText.layer = 2;
		dayText.transform.parent = GUI.transform;

		// Cleared so the constellation label and the texts after it carry no tap handler.
		delegateArray.onUpAsButton = null;

		kind = 56;
		istr = "星座";
		
		constellationText = GUI3DTextBase.Instantiate(0, istr, pos, TextAnchor.MiddleCenter
			, TextAlignment.Center, kind, Color.red, textdelegate, baseTextMaterial);

		constellationText.transform.position = commentBG.transform.position;
		constellationText.transform.Translate (-commentBG.transform.localScale.x / 2f,
			-commentBG.transform.localScale.y / 2f, -0.0001f);
		scale_x = commentBG.transform.localScale.x * 0.3843f;

		scale_y = commentBG.transform.localScale.y * 0.2898f;
		constellationText.transform.Translate (scale_x, scale_y, 0f);
		constellationText.layer = 2;
		constellationText.transform.parent = GUI.transform;

		// Overwrites the placeholder labels with the stored date and its constellation; it needs
		// yearText, monthText, dayText and constellationText to exist already.
		setBirthDayView(parentBase.birthDay);
		
		kind = westernCalendarFontSize - 6;
		istr = "プロフィール画面の生まれた年の表示…";

		westernCalendarText = GUI3DTextBase.Instantiate(0, istr, pos, TextAnchor.MiddleLeft,
			TextAlignment.Left, kind, Color.red, textdelegate, baseTextMaterial);

		westernCalendarText.transform.position = parentPopBG.transform.position;
		westernCalendarText.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		scale_x = popBGWidth * 0.1f;

		scale_y = popBGHeight * 0.3f;
		westernCalendarText.transform.Translate (scale_x, scale_y, 0f);
		westernCalendarText.layer = 2;
		westernCalendarText.transform.parent = GUI.transform;

		kind = westernCalendarFontSize - 8;
		istr = "表示/非表示は後でも変更可能です";
		
		westernCalendarExplain = GUI3DTextBase.Instantiate(0, istr, pos, TextAnchor.MiddleCenter, 
			TextAlignment.Center, kind, Color.red, textdelegate, baseTextMaterial);

		westernCalendarExplain.transform.position = parentPopBG.transform.position;
		westernCalendarExplain.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		scale_x = popBGWidth * 0.5f;

		scale_y = popBGHeight * 0.16f;
		westernCalendarExplain.transform.Translate (scale_x, scale_y, 0f);
		westernCalendarExplain.layer = 2;
		westernCalendarExplain.transform.parent = GUI.transform;
		
		delegateArray.onDown = OnBtnDown;
		delegateArray.onUp = OnBtnUp;
		delegateArray.onExit = OnBtnExit;
		
		delegateArray.onUpAsButton = OnWestern;
		
		rects = new Rect[2];
		
		textures = new int[] {12, 13};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs,  textures);
		// The on and off buttons are stacked at the same spot, both toggle through OnWestern, and
		// setWesternCalendar keeps exactly one active to match the flag.
		westernCalendarOnBtn = GUI3DTextureBase.Instantiate (1, pos, rects,
			textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		
		westernCalendarOnBtn.transform.position = parentPopBG.transform.position;
		westernCalendarOnBtn.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		scale_x = popBGWidth * 0.85f;

		scale_y = popBGHeight * 0.3f;
		westernCalendarOnBtn.transform.Translate (scale_x, scale_y, 0f);
		westernCalendarOnBtn.transform.parent = GUI.transform;
		westernCalendarOnBtn.SetActive (false);

		rects = new Rect[2];
		
		textures = new int[]{14, 15};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);
		westernCalendarOffBtn = GUI3DTextureBase.Instantiate (1, pos, rects,
			textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		
		westernCalendarOffBtn.transform.position = parentPopBG.transform.position;
		westernCalendarOffBtn.transform.Translate (-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);
		scale_x = popBGWidth * 0.85f;

		scale_y = popBGHeight * 0.3f;
		westernCalendarOffBtn.transform.Translate (scale_x, scale_y, 0f);
		westernCalendarOffBtn.transform.parent = GUI.transform;
		westernCalendarOffBtn.SetActive (false);

		setWesternCalendar ();
		
		delegateArray.onDown = null;
		delegateArray.onUp = null;
		delegateArray.onExit = null;
		
		delegateArray.onUpAsButton = null;
		
		rects = new Rect[1];
		
		textures = new int[]{11};
		
		rects = CommonFunc.Instance ().getGUI3DRectArray (rectUVs, textures);
		// Full-screen image from the black_alpha texture, kept hidden until OnEdit shows it while
		// the keyboard is open.
		CurtainDefault = GUI3DTextureBase.Instantiate (0, pos, rects, textureImagePaths [textures [0]], baseMaterial, gamedata.m_ScaleGUI, delegateArray, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		
		// Starts in front of the popup, then moves 9.5 units toward the camera so it covers every
		// other widget of this screen.
		CurtainDefault.transform.Translate (0f, 0f, -9.5f);
		
		CurtainDefault.transform.localScale = CommonFunc.Instance ().getScreenCurtain ();
		
		CurtainDefault.transform.parent = GUI.transform;
		CurtainDefault.SetActive (false);

		
		// Clears the loading mask once the screen is fully built.
		AppManager.GetAppManager ().loadMaskActive (false);
		
		return;
	}

	/// <summary>
	/// Refreshes the three date labels and the constellation label from dTime; the label strings
	/// come straight from the DateTime fields without zero padding.
	/// </summary>
	public void setBirthDayView (DateTime dTime)
	{
		string istr = string.Empty;
		
		istr = dTime.Year.ToString ();
		yearText.GetComponent<GUI3DTextBase> ().ChangeText (istr);
		istr = dTime.Month.ToString ();
		monthText.GetComponent<GUI3DTextBase> ().ChangeText (istr);
		istr = dTime.Day.ToString ();
		dayText.GetComponent<GUI3DTextBase> ().ChangeText (istr);
		istr = CommonFunc.Instance ().getgetConstellationName (CommonFunc.Instance ().getConstellationKind (dTime));
		
		constellationText.GetComponent<GUI3DTextBase> ().ChangeText (istr);
		
		return;
	}

	public void setWesternCalendar ()
	{
		// Shows only the button matching the current flag, so after a toggle the other image
		// appears in the same place.
		westernCalendarOnBtn.SetActive (parentBase.westernCalendarFlag);
		westernCalendarOffBtn.SetActive (!parentBase.westernCalendarFlag);
	}
	
	// ClothesBtn
	public void OnClothes (GUI3DTextureBase gui)
	{
		// Back button handler: plays a sound, shows the loading indicator, tears this screen down,
		// then activates the clothes screen and sets it to the Face category before refreshing its
		// tab, owned and equipped avatars and list.
		SingletonAudio<SoundPlayer>.instance.playSE ("back");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		AppGameData gamedata = AppFunc.Instance ().getGameData ();
		setActive (false);
		parentBase.userEntryClothes.setActive (true);
		gamedata.setClothesKind (AvatarCategoryEnum.Face);
		parentBase.userEntryClothes.setTab ();
		parentBase.userEntryClothes.setHaveAvatar ();
		parentBase.userEntryClothes.setEquipAvatar ();
		parentBase.userEntryClothes.setList ();
		return;
	}

	// ConfirmBtn
	public void OnConfirm (GUI3DTextureBase gui)
	{
		// Next button handler: builds the DateTime from the three edit strings, stores it on the
		// parent and moves to the confirm screen.
		SingletonAudio<SoundPlayer>.instance.playSE ("ok");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture (0);
		
		// When any edit string is empty the screen stays open and a red message is raised for 10
		// seconds; the loading indicator shown above stays on until another setActive(true) clears
		// it.
		if (tempYear != string.Empty && tempMonth != string.Empty && tempDay != string.Empty) {
			parentBase.birthDay = new DateTime (int.Parse (tempYear), int.Parse (tempMonth), int.Parse (tempDay));
			setActive (false);
			parentBase.userEntryConfirm.setActive (true);
		} else {
			SingletonAudio<SoundPlayer>.instance.playSE ("error");
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("生年月日が全て入力されていません");
			AppManager.GetAppManager().miniMesWnd.Rise(10.0f);
		}
		return;
	}

	public void OnWestern (GUI3DTextureBase gui)
	{
		// Flips the parent's western-calendar flag and swaps which of the two stacked buttons is
		// visible.
		gui.ChangeTexture (0);
		SingletonAudio<SoundPlayer>.instance.playSE ("tap");
		if (parentBase.westernCalendarFlag == true) {
			parentBase.westernCalendarFlag = false;
		} else {
			parentBase.westernCalendarFlag = true;
		}
		setWesternCalendar ();
		return;
	}

	public void OnEdit (GUI3DTextureBase gui)
	{
		// Ignores taps while a keyboard is already open, so only one field is edited at a time.
		gui.ChangeTexture (0);
		
		if (iskBoard == false) {
			SingletonAudio<SoundPlayer>.instance.playSE ("tap");
			CommonFunc.Instance().debugLog("key");
			iskBoard = true;
			string istr = string.Empty;
			
			// Remembers which field this keyboard session edits; Update routes the typed text by
			// this value.
			btnkind = (BtnKind)gui.id;
			
			// Opens an empty numeric keypad instead of prefilling the current value.
			keyBoard = TouchScreenKeyboard.Open (istr, TouchScreenKeyboardType.NumberPad);
			
			CurtainDefault.SetActive (true);
		}
		return;
	}
	
	/// <summary>
	/// Shared press feedback: down shows the pressed image (1); up and exit restore the normal one
	/// (0).
	/// </summary>
	public void OnBtnDown (GUI3DTextureBase gui)
	{
		gui.ChangeTexture (1);
		return;
	}

	public void OnBtnUp (GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
		return;
	}

	public void OnBtnExit (GUI3DTextureBase gui)
	{
		gui.ChangeTexture (0);
		return;
	}

	/// <summary>
	/// Polls the keyboard opened by OnEdit every frame; nothing happens unless a session is active.
	/// </summary>
	private void Update ()
	{
		if (iskBoard == true) {
			// Finishing with non-empty text applies it; cancelling or finishing empty leaves the
			// date unchanged, and every path closes the curtain and the keyboard.
			if (keyBoard.done == true) {
				if (keyBoard.wasCanceled == false) {
					CommonFunc.Instance().debugLog("key");
					string istr = keyBoard.text;
					CommonFunc.Instance().debugLog(istr);
					if (istr != string.Empty) {
						int value = 0;

						switch (btnkind) {
							
						case BtnKind.Year:
						
							tempYear = istr;
							
							// Non-numeric input such as "abc" is replaced by "1" so the int.Parse
							// calls below get a number.
							if (int.TryParse (tempYear, out value) == false) {
								tempYear = "1";
							}
							
							break;
						
						case BtnKind.Month:
						
							tempMonth = istr;
							
							if (int.TryParse (tempMonth, out value) == false) {
								tempMonth = "1";
							}
							
							break;
						
						case BtnKind.Day:
						
							tempDay = istr;
							
							if (int.TryParse (tempDay, out value) == false) {
								tempDay = "1";
							}
							
							break;
						
						default:
						
							break;
						
						}
						// CommonFunc.setDateOfBirth builds the stored birthday from the three
						// numbers; the temp strings are then reread from it, so the labels and
						// later confirmation use that result rather than the raw input.
						parentBase.birthDay = CommonFunc.Instance ().setDateOfBirth (int.Parse (tempYear), int.Parse (tempMonth), int.Parse (tempDay));
						tempYear = parentBase.birthDay.Year.ToString ();
						tempMonth = parentBase.birthDay.Month.ToString ();
						tempDay = parentBase.birthDay.Day.ToString ();
						setBirthDayView (parentBase.birthDay);

					}
				}
				iskBoard = false;
				CurtainDefault.SetActive (false);
				keyBoard.active = false;
			} else if (TouchScreenKeyboard.visible == false) {
				iskBoard = false;
				CurtainDefault.SetActive (false);
				keyBoard.active = false;
			}
		}
	}
}
