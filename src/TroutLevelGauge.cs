/*
 * Builds a level and experience gauge from the parent's texture atlas and shared material. The
 * parts are a background plate, a level text, an hours text, a bar background and a stretchable
 * three-piece bar. Instantiate runs Init, which leaves the object inactive. setActive(true) builds
 * the view, and setActive(false) or OnDestroy destroys it. setInfo then sets the texts and resizes
 * the bar so its left edge stays fixed and the bar grows toward the right.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroutLevelGauge : MonoBehaviour {
	public MainFarmBase parentBase { get; private set; }		// 親機

	public GameObject GUI {get; private set; }
	public GameObject nullpopBG = null;
	public List<GameObject> popBGs = null;
	public GameObject parentPopBG = null;
	public Material matPopBG = null;

	public GameObject baseBG = null;
	public GameObject levelText = null;
	public GameObject expText = null;

	public GameObject expBarBG = null;
	public GameObject expBar = null;
	/// <summary>
	/// Init scales these by the screen size, and InitView then replaces them with the bar
	/// background's scale.
	/// </summary>
	public float popBGWidth = 0.40375f;
	public float popBGHeight = 0.87291f;

	public int level = 0;
	public int nowExp = 0;
	public int nextExp = 0;
	public int baseExp = 0;
	/// <summary>
	/// Set to the full bar width at the end of InitView.
	/// </summary>
	public float barScaleXMax = 0;

	public Material baseTextMaterial = null;

	/// <summary>
	/// gaugeCenterScaleMax is the part of the bar width that grows with progress, and gaugeLRScale
	/// is the fixed rest.
	/// </summary>
	public float gaugeCenterScaleMax = 0;
	public float gaugeLRScale = 0;

	public static TroutLevelGauge Instantiate(MainFarmBase parent) {
		GameObject gameObj = new GameObject ("TroutLevelGauge");
		gameObj.transform.parent = parent.GUI.transform;
		gameObj.AddComponent<TroutLevelGauge> ();
		gameObj.GetComponent<TroutLevelGauge> ().Init (parent);

		return gameObj.GetComponent<TroutLevelGauge> ();
	}
	
	/// <summary>
	/// Init multiplies the size fields in place, so it must run only once per instance.
	/// </summary>
	public void Init(MainFarmBase parent) {
		parentBase = parent;

		//--------
		popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		popBGs = new List<GameObject> ();
		
		base.gameObject.SetActive (false);
	}

	public void OnDestroy(){
		setActive (false);
	}
	
	/// <summary>
	/// Passing true builds a fresh view each time. Passing false destroys the text material and the
	/// GUI root holding every part.
	/// </summary>
	public void setActive(bool isActive) {
		base.gameObject.SetActive (isActive);
		if (!isActive) {
			Destroy(baseTextMaterial);
			Destroy( GUI );
		}
		else{
			InitView();
			Resources.UnloadUnusedAssets();
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
	}
	
	public void InitView() {
		AppGameData gameData = AppFunc.Instance ().getGameData();
		AppUserData userData = AppFunc.Instance ().getUserData();

		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseFunc2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

		Vector3 pos = new Vector3(0, 0, 0);
		gaugeCenterScaleMax = 0;
		gaugeLRScale = 0;


		GUI = new GameObject ("GUI");
		GUI.transform.parent = transform;
		
		parentPopBG = new GameObject ("parentPopBG");
		parentPopBG.transform.parent = GUI.transform;


		transform.position = Vector3.zero;
		transform.localPosition = Vector3.zero;

		pos = new Vector3(0, 0, -3);

		Rect[] rects = new Rect[1];
		int[] uv = new int[1];


		{
			// Slots 68 and 66 index the parent's rectUVs and textureImagePaths, so the parent's
			// atlas must be ready before this runs.
			uv[0] = 68;
			
			rects = CommonFunc.Instance().getGUI3DRectArray(parentBase.rectUVs,uv);
			
			baseBG = GUI3DTextureBase.Instantiate(
				0, pos, rects, parentBase.textureImagePaths[uv[0]],
				parentBase.baseMaterial, gameData.m_ScaleGUI, onMouseFunc2,
				GUIDefine.GUIAnchor.MiddleCenter
				);
			baseBG.transform.parent = GUI.transform;
			baseBG.layer = 10;
			baseBG.GetComponent<MeshCollider> ().enabled = false;
		}
		

		//--------------------------
		// ゲーム中に表示するテキスト生成
		string life = "999";
		levelText = GUI3DTextBase.Instantiate(
			0, life, pos,TextAnchor.MiddleCenter, TextAlignment.Center, 40, Color.black, onMouseFunc, baseTextMaterial
			);
		levelText.transform.position = baseBG.transform.position;
		// The texts and the bar background are placed from the plate's lower-left corner by
		// fractions of its scale, all at 56.81% of its height.
		levelText.transform.Translate (-baseBG.transform.localScale.x/2, -baseBG.transform.localScale.y/2, -0.0001f);
		float width = baseBG.transform.localScale.x * 0.26f;
		float height = baseBG.transform.localScale.y * 0.5681f;
		levelText.transform.Translate (width, height, 0);
		levelText.transform.parent = GUI.transform;
		levelText.layer = 10;
		levelText.GetComponent<MeshCollider> ().enabled = false;
		// expText reuses the material that levelText's renderer ended up with.
		baseTextMaterial = levelText.GetComponentInChildren<MeshRenderer> ().sharedMaterial;

		//-------------
		// ゲーム中に表示するテキスト生成
		life = "999/999時間";
		expText = GUI3DTextBase.Instantiate(
			0, life, pos, TextAnchor.MiddleRight, TextAlignment.Right, 40, Color.black,
			onMouseFunc, baseTextMaterial
			);
		expText.transform.position = baseBG.transform.position;
		expText.transform.Translate (-baseBG.transform.localScale.x/2, -baseBG.transform.localScale.y/2, -0.0001f);
		// With its right anchor, this text ends at 97% of the plate's width.
		width = baseBG.transform.localScale.x * 0.97f;
		height = baseBG.transform.localScale.y * 0.5681f;
		expText.transform.Translate (width, height, 0);
		expText.transform.parent = GUI.transform;
		expText.layer = 10;
		expText.GetComponent<MeshCollider> ().enabled = false;
//--------------
//ゲージ
		uv[0] = 66;
		
		rects = CommonFunc.Instance().getGUI3DRectArray(parentBase.rectUVs,uv);
		
		expBarBG = GUI3DTextureBase.Instantiate(
			0, pos, rects, parentBase.textureImagePaths[uv[0]],
			parentBase.baseMaterial, gameData.m_ScaleGUI, onMouseFunc2,
			GUIDefine.GUIAnchor.MiddleCenter
			);
		expBarBG.transform.position = baseBG.transform.position;
		expBarBG.transform.Translate (-baseBG.transform.localScale.x/2, -baseBG.transform.localScale.y/2, -0.0001f);
		// Adding half the bar background's own width puts its left edge at 34.14% of the plate's
		// width.
		width = baseBG.transform.localScale.x * 0.3414f + expBarBG.transform.localScale.x/2;
		height = baseBG.transform.localScale.y * 0.5681f;
		expBarBG.transform.Translate (width, height, 0);
		expBarBG.transform.parent = GUI.transform;
		expBarBG.layer = 10;
		expBarBG.GetComponent<MeshCollider> ().enabled = false;

		// The bar popup is sized to the bar background from here on.
		popBGWidth = expBarBG.transform.localScale.x;
		popBGHeight = expBarBG.transform.localScale.y;
		
		AppTextureData textureData = AppFunc.Instance().getTextureData();		
		
		// ポップアップ背景生成
		matPopBG = CommonFunc.Instance ().createMaterial (1.0f);
		CommonFunc.Instance().setThreePlaneLRPopWindow ( // ポップアップウィンドウを作る
			textureData.popPath["parts_148_1"],
			textureData.popTexture["parts_148_1"], popBGWidth, 10, 1.0f,
			popBGs, textureData.popRcUvs["parts_148_1"], parentPopBG,
			gameData.m_ScaleGUI, matPopBG,
			FilterMode.Bilinear, false, onMouseFunc2
			);

		parentPopBG.transform.position = expBarBG.transform.position;
		// The local position is also set to the bar background's world position.
		parentPopBG.transform.localPosition = expBarBG.transform.position;

		parentPopBG.transform.Translate(0, 0, -0.0001f);

		// 測定
		gaugeCenterScaleMax = popBGs [2].transform.localScale.x;
		gaugeLRScale = popBGWidth - gaugeCenterScaleMax;

		// 比較用
		barScaleXMax = popBGWidth;
	}

	public Vector3 getScale() {
		return baseBG.transform.localScale;
	}

	/// <summary>
	/// Needs InitView to have run, because it uses levelText, expText, expBarBG and popBGs.
	/// </summary>
	public void setInfo(int level, int nowExp, int baseExp, int nextExp) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		AppTextureData textureData = AppFunc.Instance().getTextureData();		

		this.level = level;
		this.nowExp = nowExp;
		this.baseExp = baseExp;
		this.nextExp = nextExp;

		string text;

		// The values are seconds, and both progress and goal are counted from baseExp.
		int today = nowExp - baseExp;
		int next = nextExp - baseExp;

		// A level of 7 shows as "007", and more digits are not cut, so 1234 shows as "1234".
		text = level.ToString ("d3");
		levelText.GetComponent<GUI3DTextBase> ().ChangeText (text);



		// Integer division drops partial hours. For example, 7200 out of 34200 seconds shows
		// "2/9時間".
		text = (today / 60 / 60).ToString () + "/" + (next / 60 / 60).ToString () + "時間";
		expText.GetComponent<GUI3DTextBase> ().ChangeText (text);

		bool gaugeActive = true;
		// For example, 7200 / 34200 gives about 0.21. A value of 0 or less hides the bar, and
		// values above 1 are cut to 1.
		float num = (float)today / (float)next;
		if (0 >= num) {
			gaugeActive = false;
			num = 0;
		}
		if (1.0f <= num) {
			num = 1.0f;			// 超えた分を補正
		}
		// Only the third piece's part scales with num, so the bar is never narrower than
		// gaugeLRScale. For example, with a total of 200 and a center part of 180, num 0.5 gives a
		// width of 20 + 90 = 110.
		float width = gaugeCenterScaleMax * num + gaugeLRScale;	// 経験値ゲージは数値で割ると1に満たない場合があるので

		parentPopBG.transform.position = expBarBG.transform.position;
		parentPopBG.transform.localPosition = expBarBG.transform.position;

		CommonFunc.Instance().threePlaneLRPopWindowScale(
			textureData.popPath["parts_148_1"], textureData.popTexture["parts_148_1"], width,
			popBGs, textureData.popRcUvs["parts_148_1"], gameData.m_ScaleGUI, matPopBG
			);

		// Shifting left by half the full width and then right by half the new width keeps the left
		// edge fixed. With 200 and 110 the bar's center ends up 45 left of the bar background's
		// center.
		parentPopBG.transform.Translate (-expBarBG.transform.localScale.x/2, 0, -0.0001f);
		parentPopBG.transform.Translate (width/2, 0, 0);

		parentPopBG.SetActive (gaugeActive);
	}

	/// <summary>
	/// 一日を超える場合は日と時間、それ以外は時間と分の文字列で返却
	/// </summary>
	/// <param name="secTime">Sec time.</param>
	public string calcTimeView(int secTime) {
		string str = string.Empty;

		// The test is strict, so exactly 86400 seconds gives "24h00m". For example, 90000 gives
		// "01d01h", and 5400 gives "01h30m". Leftover seconds, and minutes in the day form, are
		// dropped.
		if (secTime > 86400) { // 一日以上
			int day = secTime / 86400;
			str = day.ToString ("d2") + "d";

			int hour = (secTime - day * 86400) / 3600;
			str += hour.ToString ("d2") + "h";
		} else {
			int hour = secTime / 3600;
			str = hour.ToString ("d2") + "h";

			int minute = (secTime - hour * 3600) / 60;
			str += minute.ToString ("d2") + "m";
		}
		return str;
	}
}
