/*
 * Collects the game-wide helpers on one lazily created instance: placing GUI planes in the
 * letterboxed display area, building stretchable popup windows from atlas pieces, changing scenes
 * with the load mask, indicator and loading view, building save and download file paths, parsing
 * and comparing server date strings, reading names from master data, and checking and drawing
 * object placement on the farm grid. Most helpers fetch AppGameData and AppUserData through
 * AppFunc on every call instead of caching them. The instance keeps two kinds of state of its own:
 * the loading indicator object, created once and kept across scenes, and the server time base that
 * getServerRequestTime uses to move the last server timestamp on by the device time elapsed since.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/***************************************************************
//ゲーム全体で使う共通処理
//GUIの配置、シーン遷移、ファイル、日時、マスター参照、農園表示
***************************************************************/

public class CommonFunc {

	//splitDateTimeの戻り値の並び
	public enum PartOfDateTime : int {
		/// <summary>
		/// Indexes into splitDateTime's six-element array, e.g. t[(int)PartOfDateTime.Hour] is the
		/// hour.
		/// </summary>
		Year		= 0,
		Month		= 1,
		Day			= 2,
		Hour		= 3,
		Minute		= 4,
		Second		= 5,
	}

	//ロード画面・インジケータのオブジェクト名
	public const string LOADING_VIEW_NAME		= "LoadingView";
	/// <summary>
	/// Name given to the indicator object; loadScreenIndicator holds the object in m_indicator and
	/// never looks it up by name.
	/// </summary>
	public const string INDICATOR_NAME			= "LoadScreenIndicator";

	//日時の書式（サーバと同じ）
	public const string DTTM_FORMAT				= "yyyy-MM-dd HH:mm:ss";

	//星座名 (AppDefine.CONSTELLATION_DATASの番号順)
	private static readonly string[] CONSTELLATION_NAMES = {
		"やぎ座", "みずがめ座", "うお座", "おひつじ座", "おうし座", "ふたご座",
		"かに座", "しし座", "おとめ座", "てんびん座", "さそり座", "いて座",
	};

	//マスターデータのファイル (TitleMasterDataが保存する分)
	private static readonly string[] MASTER_FILES = {
		"myfield", "coufield", "crop", "object", "avatar_item", "item", "farm_house", "house",
		"gacha", "help", "help_chapter", "fixed_phrase_category", "fixed_phrase_subcategory",
		"fixed_phrase", "avatar_series", "farm_bg",
	};

	//前のアカウントの状態を持つファイル (ConfigFileSettingが無ければ作り直す)
	private static readonly string[] USER_FILES = {
		"birdRecommendation", "popupData", "telopSetting", "_InAppPurchase",
	};

	//行頭に来てはいけない文字 / 行末に来てはいけない文字
	private const string NO_LINE_START	= "、。，．,.・：；:;？！?!゛゜ヽヾゝゞ々ー～…‥」』）〕］｝〉》】)]}ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ";
	/// <summary>
	/// Used only by setAutomaticCarrierReturn3D: a character from the first set never starts a
	/// wrapped line (the line may run past the width instead), and one from this set at a line's
	/// end is carried down to the next line.
	/// </summary>
	private const string NO_LINE_END	= "「『（〔［｛〈《【([{";

	private CommonFunc() {}
	private static CommonFunc _Instance = null;
	/// <summary>
	/// Private constructor plus lazy creation: every caller shares this one instance, with its
	/// indicator and server time fields.
	/// </summary>
	public static CommonFunc Instance() {
		if (_Instance == null) {
			_Instance = new CommonFunc();
		}
		return _Instance;
	}

	//getServerRequestTime用：最後に見たサーバ時刻とその時の端末時刻
	private string m_serverDttmBase = null;
	/// <summary>
	/// Paired with m_serverDttmBase: the device time at the moment getServerRequestTime first saw
	/// that server string.
	/// </summary>
	private DateTime m_serverDttmLocal;

	//インジケータ
	private GameObject m_indicator = null;

	/************************

	GUI配置

	************************/

	//パックしたアトラスのUV配列から番号順に取り出す
	//offsetは番号に足す値
	public Rect[] getGUI3DRectArray(Rect[] rectUVs, int[] textureNo, int offset = 0) {
		// One rect per textureNo, in order; e.g. five rects, textureNo {2,7} and offset 1 give
		// rectUVs[3] and, for 8, a logged empty rect. A null rectUVs gives all empty rects.
		Rect[] rects = new Rect[textureNo.Length];
		for (int i = 0; i < textureNo.Length; i++) {
			int no = textureNo[i] + offset;
			if (rectUVs != null && 0 <= no && no < rectUVs.Length) {
				rects[i] = rectUVs[no];
			} else {
				// 範囲外は空の矩形にする
				debugLog("getGUI3DRectArray out of range:" + no);
				rects[i] = new Rect(0, 0, 0, 0);
			}
		}
		return rects;
	}

	//画面の割合(0～1)をGUIカメラのワールド座標にする
	//(0,0)が表示領域の左下、(1,1)が右上。zはそのまま
	public Vector3 setGUI3DPosition(Vector3 pos) {
		Rect rc = getScreenRect();
		// Maps 0 to 1 onto world units around the centre; e.g. a 1136-wide display area turns x
		// 0.25 into -284. AspectGUIPos then adds the area's offset.
		Vector3 world = new Vector3((pos.x - 0.5f) * rc.width, (pos.y - 0.5f) * rc.height, pos.z);
		return AspectGUIPos(world);
	}

	//GUIカメラの座標を黒帯付きの表示領域に合わせる
	//カメラは画面中央を原点に1単位=1ピクセルなので、表示領域の中心のずれを足す
	public Vector3 AspectGUIPos(Vector3 pos) {
		AppGameData data = AppFunc.Instance().getGameData();
		// Until the game data holds a display rect, positions come back unchanged.
		if (data == null || data.m_screenRect.width <= 0) {
			return pos;
		}
		Rect rc = data.m_screenRect;
		// Offset of the display area's centre from the screen centre; e.g. screen width 1200 with
		// a 1136-wide area at x 32 gives 32+568-600=0, at x 64 it gives 32.
		float offX = (rc.x + rc.width * 0.5f) - data.m_screen_width * 0.5f;
		float offY = (rc.y + rc.height * 0.5f) - data.m_screen_height * 0.5f;
		return new Vector3(pos.x + offX, pos.y + offY, pos.z);
	}

	//画面全体を覆う幕の大きさ（表示領域の1.1倍）
	public Vector3 getScreenCurtain() {
		Rect rc = getScreenRect();
		// 1.1 times the display area on each axis; e.g. 1136x640 gives 1249.6x704.
		return new Vector3(rc.width * 1.1f, rc.height * 1.1f, 1.0f);
	}

	//GUI用マテリアルの生成 alphaは不透明度
	public Material createMaterial(float alpha = 1.0f) {
		// Each call makes a new material, so setting its color or texture never touches another
		// window's.
		Material mate = new Material(Shader.Find("Custom/DiffuseZ"));
		mate.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		return mate;
	}

	//メッシュの初期UVを取得する
	public Vector2[] initUVPos(GameObject obj) {
		MeshFilter filter = (obj != null) ? obj.GetComponent<MeshFilter>() : null;
		// A missing filter or mesh gives the four corner UVs of a quad in the order (0,0), (1,0),
		// (0,1), (1,1).
		if (filter == null || filter.mesh == null || filter.mesh.uv == null) {
			// 四角ポリゴンの標準UV
			return new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		}
		// The returned array is separate from the mesh, so later changeUV calls map from these
		// starting values, not from UVs already changed.
		Vector2[] src = filter.mesh.uv;
		Vector2[] uv = new Vector2[src.Length];
		for (int i = 0; i < src.Length; i++) {
			uv[i] = src[i];
		}
		return uv;
	}

	//初期UV(0～1)を指定矩形(左,下,右,上)に写してメッシュに設定する
	public void changeUV(GameObject obj, Vector2[] initUV, float left, float bottom, float right, float top) {
		MeshFilter filter = (obj != null) ? obj.GetComponent<MeshFilter>() : null;
		if (filter == null || filter.mesh == null || initUV == null) {
			return;
		}
		Vector2[] uv = new Vector2[initUV.Length];
		for (int i = 0; i < initUV.Length; i++) {
			// Maps each starting UV linearly into the rect; e.g. left 0.5 and right 0.75 send x 0
			// to 0.5 and x 1 to 0.75. Writing through filter.mesh gives this object its own mesh
			// instance, so only its UVs change.
			uv[i] = new Vector2(left + initUV[i].x * (right - left), bottom + initUV[i].y * (top - bottom));
		}
		filter.mesh.uv = uv;
	}

	//1136x640基準の矩形を画面(OnGUI)の矩形にする
	public Rect aspectRect(float x, float y, float width, float height) {
		// Scales from the 1136-wide base and adds the display area's corner; e.g. a 568-wide area
		// at x 100 turns x 200 into 100+200*0.5=200.
		Rect rc = getScreenRect();
		float scale = getFontSizeScreen();
		return new Rect(rc.x + x * scale, rc.y + y * scale, width * scale, height * scale);
	}

	//フォントの画面倍率 (表示領域の幅 / 1136)
	public float getFontSizeScreen() {
		Rect rc = getScreenRect();
		// A display area of no width counts as scale 1, so callers never get 0; otherwise e.g.
		// width 2272 gives 2.0.
		if (rc.width <= 0) {
			return 1.0f;
		}
		return rc.width / AppDefine.DISPLAY_ASP_WIDTH;
	}

	//OnGUI用のフォントサイズ
	public int acpectFontSize(int size) {
		// Truncates and never returns below 1; e.g. 32 at scale 0.75 gives 24, and 1 at 0.5 gives
		// 1.
		return Math.Max(1, (int)(size * getFontSizeScreen()));
	}

	//Resourcesにある画像の横幅
	//読めない・大きさの無い画像は基準の幅とする
	public static float GetPictureWidth(string path) {
		// An image that cannot be loaded, or has no width, counts as the base width rather than 0.
		Texture2D tex = Resources.Load(path) as Texture2D;
		if (tex == null || tex.width <= 0) {
			return AppDefine.DISPLAY_ASP_WIDTH;
		}
		return tex.width;
	}

	//テキストを表示した時の大きさ (幅,高さ,1)
	//全角1文字=フォントサイズ、半角=その半分、1行=フォントサイズ
	public Vector3 getFontBoundSize(string text, int fontSize) {
		// Width is the widest line and height is one font pixel size per line; e.g. size 20 at
		// scale 1 with "AB\nあい" gives width max(20,40)=40 and height 40. Null or empty text gives
		// (0,0,1).
		float px = getFontPixel(fontSize);
		if (string.IsNullOrEmpty(text)) {
			return new Vector3(0, 0, 1);
		}
		string[] lines = text.Replace("\r", string.Empty).Split('\n');
		float width = 0;
		foreach (string line in lines) {
			width = Math.Max(width, getTextWidth(line, px));
		}
		return new Vector3(width, px * lines.Length, 1);
	}

	//幅に収まるように改行を入れる (widthはワールド座標の幅)
	//句読点・閉じ括弧は行頭に置かず、開き括弧は行末に残さない
	public string setAutomaticCarrierReturn3D(string text, int fontSize, int width) {
		// Null gives an empty string; empty text or a width of 0 or less comes back as it is.
		if (string.IsNullOrEmpty(text) || width <= 0) {
			return (text == null) ? string.Empty : text;
		}
		float px = getFontPixel(fontSize);
		StringBuilder sb = new StringBuilder();
		float lineWidth = 0;
		int lineChars = 0;
		foreach (char c in text) {
			if (c == '\r') {
				continue;
			}
			// Existing line breaks are kept and start a fresh count; carriage returns are dropped.
			if (c == '\n') {
				sb.Append('\n');
				lineWidth = 0;
				lineChars = 0;
				continue;
			}
			float cw = getCharWidth(c, px);
			// A break is made only after at least one character on the line, when the next would
			// pass width, and never before a NO_LINE_START character; e.g. a 。 landing past the
			// edge stays on the same line.
			if (lineChars > 0 && lineWidth + cw > width && NO_LINE_START.IndexOf(c) < 0) {
				char last = sb[sb.Length - 1];
				// When the line ends in an opening bracket that is not alone there, the break is
				// inserted before it, so the bracket starts the new line and its width is carried
				// over as the new line's width.
				if (lineChars > 1 && NO_LINE_END.IndexOf(last) >= 0) {
					// 開き括弧は次の行へ送る
					sb.Insert(sb.Length - 1, '\n');
					lineWidth = getCharWidth(last, px);
					lineChars = 1;
				} else {
					sb.Append('\n');
					lineWidth = 0;
					lineChars = 0;
				}
			}
			sb.Append(c);
			lineWidth += cw;
			lineChars++;
		}
		return sb.ToString();
	}

	//性別ごとの背景色
	public Color getSexBGColor(SexEnum sex) {
		// Pink for Woman; every other value, including any default, gets blue.
		if (sex == SexEnum.Woman) {
			return new Color(1.0f, 0.75f, 0.85f, 1.0f);
		}
		return new Color(0.6f, 0.8f, 1.0f, 1.0f);
	}

	//リストのオブジェクトを親から外して破棄し、リストを空にする
	public void parenrCancelArray(List<GameObject> list) {
		// A null list is ignored and null entries are skipped; the list is always emptied
		// afterwards, so callers can reuse it.
		if (list == null) {
			return;
		}
		foreach (GameObject obj in list) {
			parentCancelAndDelete(obj);
		}
		list.Clear();
	}

	//親から外して破棄
	public void parentCancelAndDelete(GameObject obj) {
		if (obj == null) {
			return;
		}
		// Unparented first so the object leaves its parent's children at once, while Destroy only
		// takes effect at the end of the frame.
		obj.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	/************************

	ポップアップウィンドウ
	rcUvsは画像のピクセル矩形(左上原点)。AppTextureData参照
	部品はparentの子で、parentの位置を中心に置く

	************************/

	//9分割ウィンドウ
	//rcUvs：左上,右上,左下,右下,上,左,右,下,中央
	public void setNinePlanePopWindow(string path, Texture2D tex, float width, float height, int layer, float alpha,
		List<GameObject> list, Rect[] rcUvs, GameObject parent, float scale, Material mate, FilterMode filter,
		bool isHitTestVissible, GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse) {
		setPopMaterial(tex, mate, filter, alpha);
		// The list is cleared without destroying what it held, so callers remove old parts before
		// rebuilding.
		list.Clear();

		// Side sizes come from the corner rects in pixels times scale; e.g. 20-pixel corners at
		// scale 2 give l=r=40.
		float l = rcUvs[0].width * scale;
		float r = rcUvs[1].width * scale;
		float t = rcUvs[0].height * scale;
		float b = rcUvs[2].height * scale;
		// 角が入りきらない場合は縮める
		if (l + r > width && l + r > 0) {
			float f = width / (l + r);
			l *= f;
			r *= f;
		}
		if (t + b > height && t + b > 0) {
			float f = height / (t + b);
			t *= f;
			b *= f;
		}
		float m = width - l - r;
		float h = height - t - b;
		// x0,y0 are the window's bottom-left relative to the parent, so the nine parts sit around
		// the parent's position.
		float x0 = -width / 2;
		float y0 = -height / 2;

		float[,] parts = {
			// 中心x, 中心y, 幅, 高さ
			{ x0 + l / 2,			y0 + height - t / 2,	l, t },
			{ x0 + width - r / 2,	y0 + height - t / 2,	r, t },
			{ x0 + l / 2,			y0 + b / 2,				l, b },
			{ x0 + width - r / 2,	y0 + b / 2,				r, b },
			{ x0 + l + m / 2,		y0 + height - t / 2,	m, t },
			{ x0 + l / 2,			y0 + b + h / 2,			l, h },
			{ x0 + width - r / 2,	y0 + b + h / 2,			r, h },
			{ x0 + l + m / 2,		y0 + b / 2,				m, b },
			{ x0 + l + m / 2,		y0 + b + h / 2,			m, h },
		};
		// Parts are created in rcUvs order and added to the list in that order, so list[i] pairs
		// with rcUvs[i].
		for (int i = 0; i < 9; i++) {
			GameObject obj = createPopPart(i, path, tex, rcUvs[i], mate, scale, onMouse, parent, layer, isHitTestVissible);
			setPopPartRect(obj, parts[i, 0], parts[i, 1], parts[i, 2], parts[i, 3]);
			list.Add(obj);
		}
	}

	//1枚絵のウィンドウ（画像全体を幅・高さに引き伸ばす）
	public void setOnePlanePopWindow(string path, Texture2D tex, float width, float height, int layer,
		List<GameObject> list, GameObject parent, float scale, Material mate, FilterMode filter = FilterMode.Point,
		bool isHitTestVissible = true, GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouse3DTexBase = default(GUIDefine.OnMouseDelegate<GUI3DTextureBase>)) {
		// Alpha -1 leaves the material's alpha alone; the whole texture, or a 1x1 rect when there
		// is none, is stretched to width by height around the parent.
		setPopMaterial(tex, mate, filter, -1);
		list.Clear();

		Rect whole = new Rect(0, 0, (tex != null) ? tex.width : 1, (tex != null) ? tex.height : 1);
		GameObject obj = createPopPart(0, path, tex, whole, mate, scale, mouse3DTexBase, parent, layer, isHitTestVissible);
		setPopPartRect(obj, 0, 0, width, height);
		list.Add(obj);
	}

	/// <summary>
	/// Shorthand with point filtering and hit testing on.
	/// </summary>
	public void setOnePlanePopWindow(string path, Texture2D tex, float width, float height, int layer,
		List<GameObject> list, GameObject parent, float scale, Material mate,
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseGUITexture) {
		setOnePlanePopWindow(path, tex, width, height, layer, list, parent, scale, mate, FilterMode.Point, true, onMouseGUITexture);
	}

	//横3分割ウィンドウ（高さは画像のまま）
	//rcUvs：左,右,中央 → listも同じ順
	public void setThreePlaneLRPopWindow(string path, Texture2D tex, float width, int layer, float alpha,
		List<GameObject> list, Rect[] rcUvs, GameObject parent, float scale, Material mate, FilterMode filter,
		bool isHitTestVissible, GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse) {
		// Parts are made first and then sized by threePlaneLRPopWindowScale, which can later be
		// called on the same list to change only the width.
		setPopMaterial(tex, mate, filter, alpha);
		list.Clear();
		for (int i = 0; i < 3; i++) {
			list.Add(createPopPart(i, path, tex, rcUvs[i], mate, scale, onMouse, parent, layer, isHitTestVissible));
		}
		threePlaneLRPopWindowScale(path, tex, width, list, rcUvs, scale, mate);
	}

	//横3分割ウィンドウの幅を変える（左右はそのまま、中央を伸縮）
	public void threePlaneLRPopWindowScale(string path, Texture2D tex, float width, List<GameObject> list, Rect[] rcUvs, float scale, Material mate) {
		// Fewer than three parts does nothing. All three take the left rect's height; the middle
		// takes the width left between the sides, e.g. 30-wide sides in 200 leave m=140 centred at
		// x 0.
		if (list == null || list.Count < 3) {
			return;
		}
		float l = rcUvs[0].width * scale;
		float r = rcUvs[1].width * scale;
		float h = rcUvs[0].height * scale;
		if (l + r > width && l + r > 0) {
			float f = width / (l + r);
			l *= f;
			r *= f;
		}
		float m = width - l - r;
		float x0 = -width / 2;
		setPopPartRect(list[0], x0 + l / 2, 0, l, h);
		setPopPartRect(list[1], x0 + width - r / 2, 0, r, h);
		setPopPartRect(list[2], x0 + l + m / 2, 0, m, h);
	}

	//ウィンドウ用マテリアルに画像とフィルタを設定 (alpha<0は変えない)
	private void setPopMaterial(Texture2D tex, Material mate, FilterMode filter, float alpha) {
		// filterMode is set on the texture itself, so it applies to every other user of that
		// texture too; alpha below 0 keeps the material's current alpha.
		if (tex != null) {
			tex.filterMode = filter;
		}
		mate.mainTexture = tex;
		if (alpha >= 0) {
			Color cl = mate.color;
			mate.color = new Color(cl.r, cl.g, cl.b, alpha);
		}
	}

	//ウィンドウの部品を1枚作る pxRectは画像のピクセル矩形(左上原点)
	private GameObject createPopPart(int id, string path, Texture2D tex, Rect pxRect, Material mate, float scale,
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse, GameObject parent, int layer, bool isHitTestVissible) {
		// A missing or zero-sized texture counts as 1x1, so the division below never divides by
		// zero.
		float texW = (tex != null && tex.width > 0) ? tex.width : 1;
		float texH = (tex != null && tex.height > 0) ? tex.height : 1;
		// 左上原点のピクセル → 左下原点のUV
		Rect uv = new Rect(pxRect.x / texW, 1.0f - (pxRect.y + pxRect.height) / texH, pxRect.width / texW, pxRect.height / texH);
		// Passes index 0 when the material already has a texture, otherwise -1, the index that
		// selects nothing.
		GameObject obj = GUI3DTextureBase.Instantiate(id, Vector3.zero, new Rect[] { uv }, path, mate, scale, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false, (mate.mainTexture != null) ? 0 : -1);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		obj.layer = layer;
		Collider col = obj.GetComponent<Collider>();
		if (col != null) {
			// Hit testing is switched by enabling or disabling the collider, which stays on the
			// part.
			col.enabled = isHitTestVissible;
		}
		return obj;
	}

	//部品の位置(親からの中心)と大きさ
	private void setPopPartRect(GameObject obj, float x, float y, float width, float height) {
		Vector3 local = new Vector3(x, y, 0);
		// Sizes below 0 are clamped to 0, so a part never flips.
		obj.transform.localScale = new Vector3(Math.Max(0, width), Math.Max(0, height), 1);
		obj.transform.localPosition = local;
		GUI3DTextureBase tb = obj.GetComponent<GUI3DTextureBase>();
		if (tb != null) {
			// 当たり判定用の大きさも合わせる
			tb.localScale = obj.transform.localScale;
		}
	}

	/************************

	シーン遷移・ロード表示

	************************/

	//シーン遷移
	//loadFlag：ロード用オブジェクト(マスク・インジケータ)を出す
	//viewFlag：ロード画面(Loading)を出す。次のシーンがdestroyLoadingViewで消す
	public void changeScene(string sceneName, bool loadFlag = true, bool viewFlag = true) {
		// 婚活(Friend)の前に: 残ったチュートリアル(m_tutoKinds)はTutorial、婚活制限中(restriction 1)はMarriageError
		if (sceneName == "Friend") {
			// A remaining tutorial kind other than Tuto_None sends the player to Tutorial first;
			// otherwise restriction bit 1 sends them to MarriageError.
			if (AppFunc.Instance().getGameData().m_tutoKinds.Exists(k => k != TutorialKind.Tuto_None)) {
				sceneName = "Tutorial";
			} else if (checkRestriction(1)) {
				sceneName = "MarriageError";
			}
		}
		debugLog("changeScene:" + sceneName);
		if (loadFlag) {
			AppManager manager = findAppManager();
			// the mask and the indicator (the next scene hides them: TitleBase UpdateMsk, *Base Start);
			// loadAndServerObj's backing would keep taking taps on a scene that never hides it (Title)
			if (manager != null && manager.GUI != null) {
				manager.loadMaskActive(true);
			}
			loadScreenIndicator(true, IndicatorColorKind.White);
		}
		// Only one loading view is made; GameObject.Find sees active objects only, so one that is
		// active blocks another.
		if (viewFlag && GameObject.Find(LOADING_VIEW_NAME) == null) {
			GameObject view = new GameObject(LOADING_VIEW_NAME);
			view.AddComponent<Loading>();
		}
		Application.LoadLevel(sceneName);
	}

	//ロード画面の破棄
	public void destroyLoadingView() {
		// Finds the view by name and destroys it; with none present it does nothing.
		GameObject view = GameObject.Find(LOADING_VIEW_NAME);
		if (view != null) {
			UnityEngine.Object.Destroy(view);
		}
	}

	//通信・読込中のインジケータ表示
	public void loadScreenIndicator(bool isActive, IndicatorColorKind color = IndicatorColorKind.White) {
		// Hiding only deactivates the object, keeping it for the next show.
		if (!isActive) {
			if (m_indicator != null) {
				m_indicator.SetActive(false);
			}
			return;
		}
		// Built on the first show and marked DontDestroyOnLoad, so it survives scene changes and
		// m_indicator stays valid.
		if (m_indicator == null) {
			m_indicator = new GameObject(INDICATOR_NAME);
			m_indicator.AddComponent<MeshRenderer>();
			TextMesh mesh = m_indicator.AddComponent<TextMesh>();
			mesh.text = "Now Loading...";
			mesh.anchor = TextAnchor.LowerRight;
			mesh.alignment = TextAlignment.Right;
			// 1単位=フォントの1ピクセル (GUI3DTextBaseのプレハブと同じ)
			mesh.characterSize = 10.0f;
			// ロード用オブジェクトと同じレイヤー
			m_indicator.layer = 28;
			UnityEngine.Object.DontDestroyOnLoad(m_indicator);
		}
		TextMesh text = m_indicator.GetComponent<TextMesh>();
		// Size, color and position are set again on every show, so a changed display area is
		// picked up; e.g. 32 at scale 0.5 gives 16.
		text.fontSize = acpectFontSize(32);
		text.color = (color == IndicatorColorKind.Gray) ? new Color(0.5f, 0.5f, 0.5f, 1.0f) : Color.white;
		// 表示領域の右下
		m_indicator.transform.position = setGUI3DPosition(new Vector3(0.99f, 0.01f, -9.5f));
		m_indicator.SetActive(true);
	}

	/// <summary>
	/// Casts the int straight to IndicatorColorKind; any value other than Gray shows white.
	/// </summary>
	public void loadScreenIndicator(bool isActive, int color) {
		loadScreenIndicator(isActive, (IndicatorColorKind)color);
	}

	/************************

	ファイル
	location 0：設定・マスター・ユーザーのファイル
	location 1：ダウンロードデータ(HttpRequestが展開する所)
	location 2：キャッシュ

	************************/

	public bool fileExists(string name, int location) {
		return File.Exists(getFilePath(name, location));
	}

	//mustExistがtrueでファイルが無い時は例外
	public void fileDelete(string name, int location, bool mustExist) {
		// With mustExist false a missing file is ignored; with true it throws
		// FileNotFoundException carrying the full path.
		string path = getFilePath(name, location);
		if (File.Exists(path)) {
			File.Delete(path);
		} else if (mustExist) {
			throw new FileNotFoundException("fileDelete", path);
		}
	}

	/// <summary>
	/// Deletes the folder with all its contents; a missing folder is ignored.
	/// </summary>
	public void FolderDelete(string name, int location) {
		string path = getFilePath(name, location);
		if (Directory.Exists(path)) {
			Directory.Delete(path, true);
		}
	}

	//ファイルの中身 (file://付きも可)、無い時は空
	public byte[] LoadBin(string path) {
		if (string.IsNullOrEmpty(path)) {
			return new byte[0];
		}
		if (path.StartsWith("file://")) {
			path = path.Substring("file://".Length);
		}
		if (!File.Exists(path)) {
			debugLog("LoadBin none:" + path);
			return new byte[0];
		}
		return File.ReadAllBytes(path);
	}

	//引き継ぎ後、前のアカウントの状態を消す（uuidと端末の設定は残す）
	public void deleteUserFile() {
		// Deletes each listed name at location 0, skipping any that are missing.
		foreach (string name in USER_FILES) {
			fileDelete(name, 0, false);
		}
	}

	//マスターデータ削除 versionFlagでMasterVerも消す
	public void deleteMasterFile(bool versionFlag) {
		// Same pattern for the master files; MasterVer goes only when versionFlag is set.
		foreach (string name in MASTER_FILES) {
			fileDelete(name, 0, false);
		}
		if (versionFlag) {
			fileDelete("MasterVer", 0, false);
		}
	}

	//定数データ削除 versionFlagでConstVerも消す
	public void deleteConstFile(bool versionFlag) {
		fileDelete("ConstData", 0, false);
		if (versionFlag) {
			fileDelete("ConstVer", 0, false);
		}
	}

	//ダウンロード画像のパス (persistentDataPath/Texture/種類/サイズ/名前.png)
	public string setDlTexturePath(int id, BuildItemKind kind, TextureSizeKind size, CropRankEnum rank) {
		switch (kind) {
		case BuildItemKind.CROP:
			return setDlCropTexturePath(id, size, rank);
		case BuildItemKind.OBJECT:
			return setDlObjectTexturePath(id, size);
		case BuildItemKind.AVATAR:
			// An avatar reached through this entry always gets the icon image with sub id 0.
			return setDlAvatarTexturePath(id, size, 0, false);
		case BuildItemKind.ITEM:
			return setDlItemTexturePath(id, size);
		default:
			// Kinds without their own helper use the kind's name, lower case in the file name and
			// as written in the folder; e.g. id 12 is written as 0000012.
			string name = kind.ToString().ToLower();
			return getTextureDir(kind.ToString(), size) + name + "_" + id.ToString("d7") + ".png";
		}
	}

	//作物 crop_0000001_ランク(0:タネ,1:B,2:A,3:S)
	public string setDlCropTexturePath(int id, TextureSizeKind size, CropRankEnum rank) {
		// E.g. id 42 with rank value 2 gives crop_0000042_2.png under CROP/<size>/.
		return getTextureDir("CROP", size) + "crop_" + id.ToString("d7") + "_" + ((int)rank).ToString() + ".png";
	}

	public string setDlObjectTexturePath(int id, TextureSizeKind size) {
		return getTextureDir("OBJECT", size) + "object_" + id.ToString("d7") + ".png";
	}

	public string setDlItemTexturePath(int id, TextureSizeKind size) {
		return getTextureDir("ITEM", size) + "item_" + id.ToString("d7") + ".png";
	}

	//アバター partsFlag：着せ替え用(avatar/)、falseはアイコン(icon/)
	public string setDlAvatarTexturePath(int id, TextureSizeKind size, int subId, bool partsFlag) {
		string dir = getTextureDir("AVATAR", size) + (partsFlag ? "avatar/" : "icon/");
		// Avatar ids use eight digits, unlike the seven of the other kinds; e.g. id 5 with sub id
		// 1 gives avatar_00000005_1.png.
		return dir + "avatar_" + id.ToString("d8") + "_" + subId.ToString() + ".png";
	}

	private string getTextureDir(string kind, TextureSizeKind size) {
		// Lives under the download location; TEXTURE_PATH has its slashes trimmed so the path gets
		// single separators.
		return getFilePath(AppDefine.TEXTURE_PATH.Trim('/'), 1) + "/" + kind + "/" + size.ToString() + "/";
	}

	/// <summary>
	/// Location 2 uses temporaryCachePath; 0, 1 and any other value use persistentDataPath, so 0
	/// and 1 share a root. A leading slash on the name is dropped, and an empty name gives the root
	/// itself.
	/// </summary>
	private string getFilePath(string name, int location) {
		string root = Application.persistentDataPath;
		if (location == 2) {
			root = Application.temporaryCachePath;
		}
		if (string.IsNullOrEmpty(name)) {
			return root;
		}
		return root + "/" + name.TrimStart('/');
	}

	/************************

	日時

	************************/

	//"yyyy-MM-dd HH:mm:ss"をDateTimeに (日付だけ・"/"区切りも可)
	//読めない時は1970-01-01 00:00:00
	//utcFlag：UTCの時刻として読み、端末の時刻にする
	public DateTime setDateTime(string dttm, bool utcFlag = false) {
		// Always returns a valid DateTime, since splitDateTime clamps each field first.
		int[] t = splitDateTime(dttm, utcFlag);
		return new DateTime(t[0], t[1], t[2], t[3], t[4], t[5]);
	}

	//日時を年,月,日,時,分,秒の配列に (PartOfDateTimeの順)
	public int[] splitDateTime(string dttm, bool utcFlag = false) {
		// Reads up to six runs of digits in order, whatever separates them, so "2015/3/4" and
		// "2015-03-04 05:06:07" both work; missing fields keep the defaults, e.g. "2015-03-04"
		// gives 2015,3,4,0,0,0.
		int[] t = new int[] { 1970, 1, 1, 0, 0, 0 };
		if (string.IsNullOrEmpty(dttm)) {
			return t;
		}
		MatchCollection nums = Regex.Matches(dttm, "[0-9]+");
		for (int i = 0; i < nums.Count && i < t.Length; i++) {
			int v;
			// A run of digits too large for int fails TryParse and keeps its default.
			if (int.TryParse(nums[i].Value, out v)) {
				t[i] = v;
			}
		}
		// 年月日が正しくない時(0000-00-00等)は基準日時
		if (t[0] < 1 || t[0] > 9999 || t[1] < 1 || t[1] > 12 || t[2] < 1) {
			return new int[] { 1970, 1, 1, 0, 0, 0 };
		}
		// The day is clamped to the month, e.g. 2015-02-31 becomes 2015-02-28; time fields are
		// clamped, so hour 24 reads as 23.
		t[2] = Math.Min(t[2], DateTime.DaysInMonth(t[0], t[1]));
		t[3] = Math.Min(Math.Max(t[3], 0), 23);
		t[4] = Math.Min(Math.Max(t[4], 0), 59);
		t[5] = Math.Min(Math.Max(t[5], 0), 59);
		if (utcFlag) {
			// With utcFlag the fields are read as UTC and the device-local time is returned, e.g.
			// 00:00 UTC reads as 09:00 on a device at UTC+9.
			DateTime local = new DateTime(t[0], t[1], t[2], t[3], t[4], t[5], DateTimeKind.Utc).ToLocalTime();
			t = new int[] { local.Year, local.Month, local.Day, local.Hour, local.Minute, local.Second };
		}
		return t;
	}

	//DateTimeをサーバの書式の文字列に
	public string changeDateTime(DateTime dttm) {
		// Invariant culture keeps the digits and separators the same on every device locale.
		return dttm.ToString(DTTM_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
	}

	//1970-01-01 00:00:00からの秒数 (時刻はそのまま数える)
	public int getUnixTime(int year, int month, int day, int hour, int minute, int second) {
		// Goes through the string parser, so values are clamped the same way (31 April counts as
		// 30 April) and year 0 falls back to 1970, giving 0. No zone shift is applied; e.g.
		// 1970-01-02 00:00:00 gives 86400.
		string dttm = year.ToString("d4") + "-" + month.ToString("d2") + "-" + day.ToString("d2") + " " + hour.ToString("d2") + ":" + minute.ToString("d2") + ":" + second.ToString("d2");
		DateTime t = setDateTime(dttm, false);
		return (int)(t - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
	}

	//ゲームの現在時刻：最後のサーバ時刻＋その後の経過時間
	//サーバ時刻が無い時は端末の時刻
	public DateTime getServerRequestTime() {
		AppGameData data = AppFunc.Instance().getGameData();
		string dttm = (data != null) ? data.m_serverRequestDttm : null;
		if (string.IsNullOrEmpty(dttm)) {
			return DateTime.Now;
		}
		// A new stamp resets the base; e.g. stamp 10:00:00 first seen at device time 12:00:00
		// reads as 10:05:00 at device 12:05:00.
		if (dttm != m_serverDttmBase) {
			m_serverDttmBase = dttm;
			m_serverDttmLocal = DateTime.Now;
		}
		TimeSpan elapsed = DateTime.Now - m_serverDttmLocal;
		// A device clock moved backwards yields the stamp itself, never an earlier time.
		if (elapsed.Ticks < 0) {
			elapsed = TimeSpan.Zero;
		}
		return setDateTime(dttm, false) + elapsed;
	}

	//誕生日の入力を正しい日付に丸める
	public DateTime setDateOfBirth(int year, int month, int day) {
		// Each part is clamped in turn; e.g. 2001-02-30 becomes 2001-02-28, and a year outside the
		// range goes to its nearest end.
		year = Math.Min(Math.Max(year, AppDefine.BIRTH_YEAR_MIX), AppDefine.BIRTH_YEAR_MAX);
		month = Math.Min(Math.Max(month, 1), 12);
		day = Math.Min(Math.Max(day, 1), DateTime.DaysInMonth(year, month));
		return new DateTime(year, month, day);
	}

	//経過時間の文字列 (N分前 / N時間前 / N日前)
	public string getLastLoginTimeText(string dttm) {
		// Measured against game time; e.g. 30 seconds ago shows 1 minute, 90 minutes shows 1 hour
		// and 49 hours shows 2 days. A future time shows 1 minute.
		TimeSpan span = getServerRequestTime() - setDateTime(dttm, false);
		if (span.TotalHours < 1) {
			return Math.Max(1, (int)span.TotalMinutes).ToString() + "分前";
		}
		if (span.TotalDays < 1) {
			return ((int)span.TotalHours).ToString() + "時間前";
		}
		return ((int)span.TotalDays).ToString() + "日前";
	}

	//星座の番号 (AppDefine.CONSTELLATION_DATASの月*100+日の上限で決める)
	public int getConstellationKind(DateTime date) {
		// Compares month*100+day with each row's upper bound in table order and returns the first
		// row that covers it; e.g. March 21 is 321. A date past every bound wraps to the first
		// row.
		int md = date.Month * 100 + date.Day;
		int[,] datas = AppDefine.CONSTELLATION_DATAS;
		for (int i = 0; i < datas.GetLength(0); i++) {
			if (md <= datas[i, 1]) {
				return datas[i, 0];
			}
		}
		return datas[0, 0];
	}

	public string getgetConstellationName(int kind) {
		// A kind outside the twelve names gives an empty string.
		if (kind < 0 || kind >= CONSTELLATION_NAMES.Length) {
			return string.Empty;
		}
		return CONSTELLATION_NAMES[kind];
	}

	//ゲームの現在時刻が期間内か (開始含む、終了含まず)
	public bool checkPeriodDttmStEd(string stDttm, string edDttm) {
		// An empty bound gives false; an unparsable one reads as 1970-01-01 through setDateTime,
		// so a bad end date makes the period already over.
		if (string.IsNullOrEmpty(stDttm) || string.IsNullOrEmpty(edDttm)) {
			return false;
		}
		DateTime now = getServerRequestTime();
		return setDateTime(stDttm, false) <= now && now < setDateTime(edDttm, false);
	}

	//カラスの出る期間か (期間の無い時はfalse)
	public bool checkPeriodScarecrow() {
		// False whenever either bird date is empty.
		return checkPeriodDttmStEd(AppDefine.FARM_BIRD_ST_DTTM, AppDefine.FARM_BIRD_ED_DTTM);
	}

	//ユーザーの制限ビットが立っているか
	public bool checkRestriction(int bit) {
		// bit is a mask; e.g. 1 tests the lowest bit and 3 either of the two lowest. Without user
		// data nobody counts as restricted.
		AppUserData user = AppFunc.Instance().getUserData();
		if (user == null || user.m_user == null) {
			return false;
		}
		return (user.m_user.restriction & bit) != 0;
	}

	/************************

	マスター参照

	************************/

	//名前 (作物はタネ・ランク無しの名前)
	public string getItemName(ItemKind kind, int id) {
		// The crop ranks all share the crop's name; without game data names are empty; a
		// GachaTicket whose gacha has no name falls back to a generic label.
		AppGameData data = AppFunc.Instance().getGameData();
		switch (kind) {
		case ItemKind.Crop:
		case ItemKind.CropB:
		case ItemKind.CropA:
		case ItemKind.CropS:
			return (data != null) ? nullToEmpty(data.getCropData(id).name) : string.Empty;
		case ItemKind.Object:
			return (data != null) ? nullToEmpty(data.getObjectData(id).name) : string.Empty;
		case ItemKind.Avatar:
			return (data != null) ? nullToEmpty(data.getAvatarData(id).name) : string.Empty;
		case ItemKind.Item:
			return (data != null) ? nullToEmpty(data.getItemData(id).name) : string.Empty;
		case ItemKind.Money:
			return AppDefine.MONEY_NAME;
		case ItemKind.Gold:
		case ItemKind.PaidDiamond:
			return AppDefine.GOLD_NAME;
		case ItemKind.GachaTicket:
			string gacha = (data != null) ? nullToEmpty(data.getGachaData(id).name) : string.Empty;
			return (gacha != string.Empty) ? gacha + "チケット" : "ガチャチケット";
		case ItemKind.Field:
			return AppDefine.FIELD_NAME;
		case ItemKind.ItemSet:
			return "アイテムセット";
		case ItemKind.Gold_Chip:
			return AppDefine.GOLD_CHIP_NAME;
		}
		return string.Empty;
	}

	//個数の文字列 (通貨は単位付き)
	public string getItemNum(ItemKind kind, int num) {
		// Currencies and fields get their unit; every other kind is counted in pieces.
		switch (kind) {
		case ItemKind.Money:
			return num.ToString() + AppDefine.MONEY_UNIT;
		case ItemKind.Gold:
		case ItemKind.PaidDiamond:
			return num.ToString() + AppDefine.GOLD_UNIT;
		case ItemKind.Field:
			return num.ToString() + "マス";
		}
		return num.ToString() + "個";
	}

	//画像に重ねる個数 (×N、通貨は単位付き)
	public string getHaveItemNumTexture(ItemKind kind, int num) {
		// Currencies show amount and unit; other kinds show only ×N.
		switch (kind) {
		case ItemKind.Money:
		case ItemKind.Gold:
		case ItemKind.PaidDiamond:
			return getItemNum(kind, num);
		}
		return "×" + num.ToString();
	}

	//種類名 (作物の分類、オブジェのマス数、アバターの部位)
	public string getItemKindName(ItemKind kind, int id) {
		// A category not matched, or missing game data, ends at the empty string; kinds outside
		// the ones listed use the trimmed item name.
		AppGameData data = AppFunc.Instance().getGameData();
		switch (kind) {
		case ItemKind.Crop:
		case ItemKind.CropB:
		case ItemKind.CropA:
		case ItemKind.CropS:
			if (data == null) {
				break;
			}
			switch (data.getCropData(id).category) {
			case CropCategoryEnum.Vegetable:	return AppDefine.CROP_KIND_VEGETABLE;
			case CropCategoryEnum.Fruit:		return AppDefine.CROP_KIND_FRUIT;
			case CropCategoryEnum.Flower:		return AppDefine.CROP_KIND_FLOWER;
			case CropCategoryEnum.Couple:		return AppDefine.CROP_KIND_COUPLE;
			case CropCategoryEnum.Special:		return AppDefine.CROP_KIND_SPECIAL;
			}
			break;
		case ItemKind.Object:
			if (data == null) {
				break;
			}
			switch (data.getObjectData(id).category) {
			case ObjectCategoryEnum.Size1_1:	return AppDefine.OBJECT_KIND_1;
			case ObjectCategoryEnum.Size1_2:	return AppDefine.OBJECT_KIND_2;
			case ObjectCategoryEnum.Size2_2:	return AppDefine.OBJECT_KIND_4;
			case ObjectCategoryEnum.Size2_3:	return AppDefine.OBJECT_KIND_6;
			case ObjectCategoryEnum.Size3_3:	return AppDefine.OBJECT_KIND_9;
			}
			break;
		case ItemKind.Avatar:
			if (data == null) {
				break;
			}
			return getAvatarCategoryName(data.getAvatarData(id).category);
		case ItemKind.Item:
			return "アイテム";
		default:
			return getItemName(kind, id).Trim();
		}
		return string.Empty;
	}

	private string getAvatarCategoryName(AvatarCategoryEnum category) {
		switch (category) {
		case AvatarCategoryEnum.Face:		return AppDefine.AVATER_KIND_FACE;
		case AvatarCategoryEnum.Eye:		return AppDefine.AVATER_KIND_EYE;
		case AvatarCategoryEnum.Nose:		return AppDefine.AVATER_KIND_NOSE;
		case AvatarCategoryEnum.Mouth:		return AppDefine.AVATER_KIND_MOUTH;
		case AvatarCategoryEnum.Hair:		return AppDefine.AVATER_KIND_HAIR;
		case AvatarCategoryEnum.Top:		return AppDefine.AVATER_KIND_TOP;
		case AvatarCategoryEnum.Bottom:		return AppDefine.AVATER_KIND_BOTTOM;
		case AvatarCategoryEnum.Socks:		return AppDefine.AVATER_KIND_SOCKS;
		case AvatarCategoryEnum.Shoes:		return AppDefine.AVATER_KIND_SHOES;
		case AvatarCategoryEnum.Hair_orn:	return AppDefine.AVATER_KIND_HAIR_ORN;
		case AvatarCategoryEnum.Neck_orn:	return AppDefine.AVATER_KIND_NECK_ORN;
		case AvatarCategoryEnum.Rhand_orn:	return AppDefine.AVATER_KIND_RHAND_ORN;
		case AvatarCategoryEnum.Lhand_orn:	return AppDefine.AVATER_KIND_LHAND_ORN;
		case AvatarCategoryEnum.Face_orn:	return AppDefine.AVATER_KIND_FACE_ORN;
		case AvatarCategoryEnum.Wing:		return AppDefine.AVATER_KIND_WING;
		case AvatarCategoryEnum.Front:		return AppDefine.AVATER_KIND_FRONT;
		case AvatarCategoryEnum.Back:		return AppDefine.AVATER_KIND_BACK;
		}
		return string.Empty;
	}

	//オブジェが開催中のイベント(種類kind)の対象か
	public bool checkObjectEffect(int objectId, EventKind kind) {
		// True when any event of this kind is within its period and lists the object as active;
		// events of other kinds are skipped.
		AppGameData data = AppFunc.Instance().getGameData();
		if (data == null || data.m_eventInfo == null) {
			return false;
		}
		// 期間はAppGameDataのイベント判定と同じく端末の時刻で見る
		DateTime now = DateTime.Now;
		foreach (EventInfo info in data.m_eventInfo) {
			if (info.kind != kind) {
				continue;
			}
			if (setDateTime(info.stDttm, false) <= now && now < setDateTime(info.edDttm, false)
				&& data.getEventObjectInfoActive(info.id, objectId)) {
				return true;
			}
		}
		return false;
	}

	//イベント効果アイコンを作る
	//baseObjの上の角に置く(収穫はObjectHarvestで左上、それ以外は右上)、listがあれば追加
	//frontObjがbaseObjより手前ならその手前に置く。オブジェ以外・対象外は非表示
	public GameObject setObjectEffectImageIcon(int itemId, EventKind eventKind, ItemKind itemKind, GameObject frontObj, GameObject baseObj,
		List<GameObject> list, int textureNo, float depth, Rect[] rectUVs, string[] textureImagePaths, Material mate,
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse, GameObject parent, int layer = -1) {
		AppGameData data = AppFunc.Instance().getGameData();
		// Without game data the icon is built at scale 1.
		float scale = (data != null) ? data.m_ScaleGUI : 1.0f;

		Rect[] rects = getGUI3DRectArray(rectUVs, new int[] { textureNo });
		GameObject icon = GUI3DTextureBase.Instantiate(0, Vector3.zero, rects, textureImagePaths[textureNo], mate, scale, onMouse, GUIDefine.GUIAnchor.MiddleCenter, false, (mate.mainTexture != null) ? textureNo : -1);

		Vector3 basePos = (baseObj != null) ? baseObj.transform.position : ((parent != null) ? parent.transform.position : Vector3.zero);
		Vector3 baseScale = (baseObj != null) ? baseObj.transform.localScale : icon.transform.localScale;

		// 元画像の4割より大きい時は縮める
		float limit = Math.Abs(baseScale.x) * 0.4f;
		if (limit > 0 && icon.transform.localScale.x > limit) {
			float f = limit / icon.transform.localScale.x;
			icon.transform.localScale = new Vector3(icon.transform.localScale.x * f, icon.transform.localScale.y * f, 1);
		}
		float iconW = icon.transform.localScale.x;
		float iconH = icon.transform.localScale.y;
		// ObjectHarvest puts the icon flush with the base's left edge, other kinds with its right
		// edge; y is flush with the top edge. All are offsets from the base's world position.
		float x = -Math.Abs(baseScale.x) / 2 + iconW / 2;
		if (eventKind != EventKind.ObjectHarvest) {
			x = Math.Abs(baseScale.x) / 2 - iconW / 2;
		}
		float y = Math.Abs(baseScale.y) / 2 - iconH / 2;
		float z = basePos.z;
		// z comes from frontObj when its z is smaller than the base's; depth is added after.
		if (frontObj != null && frontObj.transform.position.z < z) {
			z = frontObj.transform.position.z;
		}
		icon.transform.position = new Vector3(basePos.x + x, basePos.y + y, z + depth);
		icon.GetComponent<GUI3DTextureBase>().localScale = icon.transform.localScale;

		Collider col = icon.GetComponent<Collider>();
		if (col != null) {
			col.enabled = false;
		}
		if (layer < 0) {
			layer = (baseObj != null) ? baseObj.layer : 0;
		}
		icon.layer = layer;
		if (parent != null) {
			icon.transform.parent = parent.transform;
		}
		// The icon is always made, but it is only shown for objects in an event of this kind that
		// is running now.
		icon.SetActive(itemKind == ItemKind.Object && checkObjectEffect(itemId, eventKind));
		if (list != null) {
			list.Add(icon);
		}
		return icon;
	}

	//作物画像の名前 crop_作物ID7桁_段階(0:タネ,1:芽,2:成長,3:収穫)
	//タネと芽は5種類の共通画像(作物IDの万の位まで。無い時は作物の分類)
	public static string getCropAnimationId(int cropId, int growth) {
		// E.g. crop 4021234 at growth 0 uses family 4020000 and gives crop_4020000_0; crop 5001234
		// at growth 1 falls back to 4000000 plus category*10000, so category 2 gives
		// crop_4020000_1. From growth 2 the crop's own id is used.
		int id = cropId;
		if (growth <= 1) {
			int family = (cropId / 10000) * 10000;
			if (family < 4000000 || family > 4040000) {
				int category = 0;
				AppGameData data = AppFunc.Instance().getGameData();
				if (data != null) {
					// The category is clamped to 0 to 4, so the fallback family is always between
					// 4000000 and 4040000.
					category = Math.Min(Math.Max((int)data.getCropData(cropId).category, 0), 4);
				}
				family = 4000000 + category * 10000;
			}
			id = family;
			growth = Math.Max(0, growth);
		}
		return "crop_" + id.ToString("d7") + "_" + growth.ToString();
	}

	//オブジェを置けるか
	//範囲内で、契約済みの平地で、作物・家・他のオブジェと重ならないこと
	//fieldIdに置いているオブジェ自身は除いて調べる
	public bool checkPutObject(int objectId, bool reverse, int fieldId) {
		// Cells are numbered x + y*widthMax. Without game or user data, or with an unknown
		// fieldId, placement is refused.
		AppGameData data = AppFunc.Instance().getGameData();
		AppUserData user = AppFunc.Instance().getUserData();
		if (data == null || user == null) {
			return false;
		}
		int widthMax = AppDefine.FARM_MY_X_MAX;
		int heightMax = AppDefine.FARM_MY_Y_MAX;
		if (data.m_selectFarmType == FarmType.Couple) {
			widthMax = AppDefine.FARM_COUPLE_X_MAX;
			heightMax = AppDefine.FARM_COUPLE_Y_MAX;
		}
		AppField anchor = getFarmField(fieldId);
		if (anchor.id == -1) {
			return false;
		}
		AppObject obj = data.getObjectData(objectId);
		// Reversing swaps the sides; e.g. a 1x2 object reversed takes 2 cells across and 1 down.
		int sizeX = reverse ? obj.sizeY : obj.sizeX;
		int sizeY = reverse ? obj.sizeX : obj.sizeY;

		// 他のオブジェ・家・作物の使っているマス
		HashSet<int> used = new HashSet<int>();
		foreach (UserPutObject put in user.m_putObject) {
			if (put.fieldId == fieldId) {
				continue;
			}
			AppField f = getFarmField(put.fieldId);
			if (f.id == -1) {
				continue;
			}
			AppObject o = data.getObjectData(put.objectId);
			int sx = put.ReversalFlag ? o.sizeY : o.sizeX;
			int sy = put.ReversalFlag ? o.sizeX : o.sizeY;
			addCells(used, f.x, f.y, sx, sy, widthMax);
		}
		foreach (AppFarmHouse house in data.m_appFarmHouse) {
			// Only the houses of the farm being shown count: the own house on the own farm, the
			// others on the couple farm. Each blocks a HOUSE_COLLIDER_XY square.
			bool own = (house.type == HouseTypeEnum.Myself);
			if ((data.m_selectFarmType == FarmType.Couple) == own) {
				continue;
			}
			addCells(used, house.x, house.y, AppDefine.HOUSE_COLLIDER_XY, AppDefine.HOUSE_COLLIDER_XY, widthMax);
		}
		foreach (UserPutCrop crop in user.m_putCrop) {
			AppField f = getFarmField(crop.fieldId);
			if (f.id != -1) {
				// Each crop blocks its single cell.
				used.Add(f.x + f.y * widthMax);
			}
		}

		for (int y = 0; y < sizeY; y++) {
			for (int x = 0; x < sizeX; x++) {
				int cx = anchor.x + x;
				int cy = anchor.y + y;
				// Any cell past the farm's edge refuses; e.g. anchor x 9 with sizeX 2 on a 10-wide
				// farm reaches x 10.
				if (cx >= widthMax || cy >= heightMax) {
					return false;
				}
				if (used.Contains(cx + cy * widthMax)) {
					return false;
				}
				// 契約済みの平地であること
				AppField cell = getFarmFieldXY(cx, cy);
				if (cell == null) {
					return false;
				}
				UserField uf = user.getUserField(cell.id);
				// A cell the user does not hold (fieldId -1) or that is not Flat refuses.
				if (uf.fieldId == -1 || uf.state != FieldEnum.Flat) {
					return false;
				}
			}
		}
		return true;
	}

	private void addCells(HashSet<int> cells, int x, int y, int sizeX, int sizeY, int widthMax) {
		for (int j = 0; j < sizeY; j++) {
			for (int i = 0; i < sizeX; i++) {
				cells.Add((x + i) + (y + j) * widthMax);
			}
		}
	}

	//表示中の農園のマス (無い時はid -1)
	private AppField getFarmField(int fieldId) {
		// Returns a placeholder with id -1 instead of null, so callers test id; getFarmFieldXY
		// returns null instead.
		AppGameData data = AppFunc.Instance().getGameData();
		List<AppField> fields = (data.m_selectFarmType == FarmType.Couple) ? data.m_appCoupleFarm : data.m_appMyFarm;
		foreach (AppField f in fields) {
			if (f.id == fieldId) {
				return f;
			}
		}
		AppField none = new AppField();
		none.setId(-1);
		return none;
	}

	private AppField getFarmFieldXY(int x, int y) {
		AppGameData data = AppFunc.Instance().getGameData();
		List<AppField> fields = (data.m_selectFarmType == FarmType.Couple) ? data.m_appCoupleFarm : data.m_appMyFarm;
		foreach (AppField f in fields) {
			if (f.x == x && f.y == y) {
				return f;
			}
		}
		return null;
	}

	/************************

	農園・アバター表示

	************************/

	//アバターの背景(Back)・オブジェ(Front)を着ている物で表示する
	public void setAvatarObject(GameObject obj, List<int> itemIds, AvatarCategoryEnum category) {
		if (obj == null) {
			return;
		}
		AppGameData data = AppFunc.Instance().getGameData();
		AppAvatar wear = null;
		if (data != null && itemIds != null) {
			// The first worn id of the category wins; negative ids are skipped.
			foreach (int id in itemIds) {
				if (id < 0) {
					continue;
				}
				AppAvatar ava = data.getAvatarData(id);
				if (ava.category != category) {
					continue;
				}
				wear = ava;
				break;
			}
		}
		SsSprite sprite = obj.GetComponent<SsSprite>();
		// With nothing worn the animation is cleared and the object hidden; otherwise the
		// animation is loaded by the eight-digit id and played.
		if (wear == null) {
			if (sprite != null) {
				sprite.Animation = null;
			}
			obj.SetActive(false);
			return;
		}
		obj.SetActive(true);
		if (sprite != null) {
			sprite.Animation = Resources.Load(AvatarBase.ANIMA_PATH + "avatar_" + wear.id.ToString("d8") + "_ssa") as SsAnimation;
			sprite.Play();
		}
	}

	//オブジェ配置のグリッドを表示 (setFlag：置けるか)
	public void setObjectGridView(int fieldId, int objectId, bool reverse, bool setFlag, MainFarmBase farm) {
		// Blue when the object can be placed, red when it cannot; the previous grid is cleared
		// first.
		farm.clearObjectGrid();
		AppObject obj = AppFunc.Instance().getGameData().getObjectData(objectId);
		int sizeX = reverse ? obj.sizeY : obj.sizeX;
		int sizeY = reverse ? obj.sizeX : obj.sizeY;
		Color color = setFlag ? new Color(0.5f, 0.8f, 1.0f, 0.6f) : new Color(1.0f, 0.5f, 0.5f, 0.6f);
		createFarmGrid(farm, farm.farmObjGridImages, fieldId, sizeX, sizeY, color, AppDefine.FARM_DEPTH_OBJECT_GRID);
	}

	//置けないオブジェのマスを赤で表示 (setFlagがtrueなら消す)
	public void setObjectErrorGridView(int fieldId, bool setFlag, MainFarmBase farm) {
		// setFlag true only clears; otherwise the placed object's cells are shown at least 1x1,
		// drawn at a slightly different depth from the placement grid.
		farm.clearObjectErrorGrid();
		if (setFlag) {
			return;
		}
		AppUserData user = AppFunc.Instance().getUserData();
		UserPutObject put = user.getPutObjectFieldId(fieldId, user.m_putObject);
		AppObject obj = AppFunc.Instance().getGameData().getObjectData(put.objectId);
		int sizeX = put.ReversalFlag ? obj.sizeY : obj.sizeX;
		int sizeY = put.ReversalFlag ? obj.sizeX : obj.sizeY;
		createFarmGrid(farm, farm.farmObjErrorGridImages, fieldId, Math.Max(1, sizeX), Math.Max(1, sizeY),
			new Color(1.0f, 0.0f, 0.0f, 0.6f), AppDefine.FARM_DEPTH_OBJECT_GRID - AppDefine.FARM_DEPTH_SIDE);
	}

	//マスに色付きの板を置く (images[マス番号]に入れる)
	private void createFarmGrid(MainFarmBase farm, GameObject[] images, int fieldId, int sizeX, int sizeY, Color color, float depth) {
		// Cells off the farm are skipped; each plate destroys and replaces what images held at its
		// index, so repeated calls never stack.
		AppField anchor = getFarmField(fieldId);
		if (anchor.id == -1) {
			return;
		}
		AppGameData data = AppFunc.Instance().getGameData();
		string path = "Image/effect/tex/field_0";
		Material mate = createMaterial(color.a);
		mate.color = color;
		float tileW = farm.fieldWidth * farm.fieldAdjustRatio;
		float tileH = farm.fieldHeight * farm.fieldAdjustRatio;
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> none = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		for (int y = 0; y < sizeY; y++) {
			for (int x = 0; x < sizeX; x++) {
				int cx = anchor.x + x;
				int cy = anchor.y + y;
				if (cx >= farm.width_max_count || cy >= farm.height_max_count) {
					continue;
				}
				int no = cx + cy * farm.width_max_count;
				Vector3 pos;
				if (farm.farmColliders[no] != null) {
					pos = farm.farmColliders[no].transform.position;
				} else {
					AppFarmHouse cell = new AppFarmHouse();
					cell.setX(cx);
					cell.setY(cy);
					// Without a collider the cell's position is computed and moved by the farm's
					// position, at the collider depth.
					pos = FarmObjectImage.ConvertFieldNoToPosition(no, farm.offsetX, farm.offsetY, farm, cell, 0, 0);
					pos = new Vector3(pos.x + farm.transform.position.x, pos.y + farm.transform.position.y, AppDefine.FARM_DEPTH_COLLIDER);
				}
				GameObject grid = GUI3DTextureBase.Instantiate(0, Vector3.zero, new Rect[] { new Rect(0, 0, 1, 1) }, path, mate, data.m_ScaleGUI, none, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
				grid.name = "objGrid_" + no.ToString("d3");
				grid.transform.localScale = new Vector3(tileW, tileH, 1);
				grid.transform.position = new Vector3(pos.x, pos.y, pos.z + depth);
				grid.transform.parent = farm.transform;
				grid.layer = farm.gameObject.layer;
				Collider col = grid.GetComponent<Collider>();
				if (col != null) {
					col.enabled = false;
				}
				UnityEngine.Object.Destroy(images[no]);
				images[no] = grid;
			}
		}
	}

	//マスのレベルアップ演出を止める
	public void troutLevelUpAnimationClear(MainFarmBase farm) {
		// Stops only the cells still in their level-up animation.
		if (farm == null || farm.farmTroutGridImages == null) {
			return;
		}
		foreach (GameObject obj in farm.farmTroutGridImages) {
			if (obj == null) {
				continue;
			}
			TroutObject trout = obj.GetComponent<TroutObject>();
			if (trout != null && trout.levelupFlag) {
				trout.levelUpAnimationClear();
			}
		}
	}

	//持っている畑のマスレベル表示の切り替え (演出中の物は出したまま)
	public void setTroutAnimatioIsActive(MainFarmBase farm, bool isActive) {
		// Cells in a level-up animation stay shown even when isActive is false; cells without a
		// trout object are skipped.
		AppUserData user = AppFunc.Instance().getUserData();
		if (farm == null || user == null || farm.farmTroutGridImages == null) {
			return;
		}
		foreach (UserField field in user.m_field) {
			AppField cell = getFarmField(field.fieldId);
			if (cell.id == -1) {
				continue;
			}
			int no = cell.x + cell.y * farm.width_max_count;
			if (no < 0 || no >= farm.farmTroutGridImages.Length || farm.farmTroutGridImages[no] == null) {
				continue;
			}
			TroutObject trout = farm.farmTroutGridImages[no].GetComponent<TroutObject>();
			if (trout == null) {
				continue;
			}
			trout.activeView(isActive || trout.levelupFlag);
		}
	}

	/************************

	デバッグ

	************************/

	public void debugLog(object message) {
		// A null message is logged as the word null.
		Debug.Log((message == null) ? "null" : message.ToString());
	}

	/************************

	内部

	************************/

	//黒帯を除いた表示領域 (Init前は画面全体)
	private Rect getScreenRect() {
		// Uses the full screen until the game data holds a display rect wider than 0.
		AppGameData data = AppFunc.Instance().getGameData();
		if (data != null && data.m_screenRect.width > 0) {
			return data.m_screenRect;
		}
		return new Rect(0, 0, Screen.width, Screen.height);
	}

	/// <summary>
	/// Null when no active object named AppManager exists or it lacks the component.
	/// </summary>
	private AppManager findAppManager() {
		GameObject obj = GameObject.Find("AppManager");
		return (obj != null) ? obj.GetComponent<AppManager>() : null;
	}

	//表示されるフォントのピクセル (GUI3DTextBaseと同じ切り捨て)
	private float getFontPixel(int fontSize) {
		// The same truncation as acpectFontSize, so measured text matches what is drawn.
		return Math.Max(1, (int)(fontSize * getFontSizeScreen()));
	}

	private float getTextWidth(string line, float px) {
		float w = 0;
		foreach (char c in line) {
			w += getCharWidth(c, px);
		}
		return w;
	}

	//半角(ASCII・半角カナ)はフォントの半分、それ以外は全角
	private float getCharWidth(char c, float px) {
		// E.g. at px 20, A and half-width kana count 10 and あ counts 20; tabs and other control
		// characters count as full width.
		if ((c >= 0x20 && c <= 0x7E) || (c >= 0xFF61 && c <= 0xFF9F)) {
			return px * 0.5f;
		}
		return px;
	}

	private string nullToEmpty(string str) {
		return (str == null) ? string.Empty : str;
	}
}
