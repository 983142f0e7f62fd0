/*
 * Builds textured quad GUI elements from a shared prefab and sizes each one from its image's pixel
 * dimensions times a ratio. It then shifts each one by an anchor offset, so the given position
 * becomes a corner, an edge midpoint or the centre. The static Instantiate calls load the prefab,
 * adjust its material, capture the mesh's starting UVs and hand off to a private Init, which
 * stores state, applies the first UV rectangle and scales the object. Afterwards the image can be
 * switched by index into uvRects. It can also be replaced by a texture fetched with WWW from a
 * local cache file or the game server, which resets uvRects to the single full 0–1 rectangle.
 * Unity mouse messages are forwarded to the delegates held in onMouse.
 */
using UnityEngine;
using System;
using System.Collections;

/***************************************************************
//3DのGUIを出力するスクリプト
//大きい場合はscaleもかけてください
***************************************************************/

public class GUI3DTextureBase : MonoBehaviour {
	//オブジェクトID参照用に使用する
	public int id;
	//idの値（0:背景・キャンセル、1:決定）
	public enum TextureIndex { BG = 0, CANCEL = 0, THEN = 1 }
	//生成位置
	public Vector3 position;
	//マウスイベント呼び出し時に必要な変数を詰めて呼び出す関数ポインタの入った構造体
	public GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse;
	//X系にUV座標の配列
	//例：0.0,0.5,0.5,1.0(左、右、上、下の数値)
	public Rect[] uvRects{get;private set;}
	/// <summary>
	/// Mesh UVs captured right after the prefab is created, before any changeUV call; every later
	/// UV change passes them to changeUV together with the chosen rectangle.
	/// </summary>
	public Vector2[] initUV;
	//表示に使用する画像のパスのファイル拡張子除いたもの。
	//テクスチャをつける場合はnullを使用する。
	public string imagePath{get;private set;}
	//表示に使用する画像のテクスチャ。
	//Resources上にある名前をつけて動的画像DLする場合はnullを使用する
	public Texture2D texture2d;

	// 表示倍率 1がデフォルトであり、変更すると表示倍率を変更できるScale2Dと同じようなことができる。
	// 画像が大きい場合はこの数値をかけて調節する
	public float ratio{get;private set;}
	//オブジェクト拡大時にマウスと当たり判定をとるのに必要。
	public Vector3 localScale;
	//生成時のO位置を選択する
	public GUIDefine.GUIAnchor anchor{get;private set;}

	public void OnDestroy()
	{
		gameObject.renderer.material = null;
	}

	//新規の3DのGUIを生成する
	public static GameObject Instantiate(int id,Vector3 pos,Rect[] rects,string imagePath,Material mate,float ratio,GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse,GUIDefine.GUIAnchor anchor, bool Dlflg = false, int idx =-1)
	{
		//これはResourceに作ったプレハブ。最初に付け足すスクリプトと当たり判定を入れておく
		GameObject obj = Instantiate( Resources.Load ("Prefab/GUI3DTextureBase") ) as GameObject;
		// Switches the new object's material to the DiffuseZ shader and forces alpha to 1 while
		// keeping the material's RGB.
		obj.renderer.material.shader = Shader.Find("Custom/DiffuseZ");
		Color cl = obj.renderer.material.color;
		obj.renderer.material.color = new Color(cl.r,cl.g,cl.b,1.0f);
		
		// Read before Init calls changeUV, so these UVs are the prefab mesh's untouched mapping.
		Vector2[] initUV = CommonFunc.Instance().initUVPos(obj);
		
		// Dlflg and idx decide where Init measures the image size from; see the size branch in
		// Init.
		obj.GetComponent<GUI3DTextureBase>().Init(id,pos,rects,imagePath,mate,ratio,onMouse,anchor,initUV,Dlflg, idx);
		obj.isStatic = true;
		return obj;
	}
	//アンカー省略時は中心
	public static GameObject Instantiate(int layer,Vector3 position,Rect[] uv,string imagePath,Material m,float ScaleGUI,GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse,GUIDefine.GUIAnchor gUIAnchor = GUIDefine.GUIAnchor.MiddleCenter)
	{
		// Forwards with Dlflg false and idx -1, so Init sizes the quad from the Resources texture
		// at imagePath.
		return Instantiate(layer,position,uv,imagePath,m,ScaleGUI,onMouse,gUIAnchor,false,-1);
	}

	/// <summary>
	/// Stores the arguments, shows uvRects[0], then sizes and anchors the quad; rects needs at
	/// least one entry because index 0 is read without a check.
	/// </summary>
	private void Init(int id,Vector3 pos,Rect[] rects,string imagePath,Material mate,float ratio,GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse,GUIDefine.GUIAnchor anchor, Vector2[] initUV, bool Dlflg = false, int idx =-1)
	{
		//必要な値を入れていく
		this.id = id;
		//プラットフォームにあわせた位置を計算する　
		position = CommonFunc.Instance().AspectGUIPos(pos);
		// Rect is a struct, so copying element by element gives this object its own list that
		// later edits to the caller's array don't reach.
		uvRects = new Rect[rects.Length];
		for(int i =0;i<rects.Length;i++)
		{
			uvRects[i] = rects[i];
		}
		//テクスチャの位置
		this.imagePath = imagePath;
		this.ratio = ratio;
		this.onMouse = onMouse;
		this.anchor = anchor;
		this.initUV = initUV;
		localScale = new Vector3();
		gameObject.renderer.material = mate;
		
		// A Rect's x,y and xMax,yMax are the UV corners, e.g. Rect(0.5,0,0.5,1) maps the quad to U
		// 0.5–1.0 and V 0–1.
		CommonFunc.Instance().changeUV(gameObject, this.initUV,uvRects[0].x,uvRects[0].y,uvRects[0].xMax,uvRects[0].yMax);

		//生成位置を決める
		gameObject.transform.position = position;
		
		// Width x is pixel width times ratio and height y keeps the image's aspect. The source is
		// a region of mate's texture when idx is not -1, the Resources texture at imagePath
		// otherwise, or bytes from LoadBin when Dlflg is true.
		float x = 1, y = 1;

		if(Dlflg != true)
		{
			if(idx != -1)
			{
				// Pixel width of the atlas region times ratio, e.g. a 1024-px-wide texture, rect
				// width 0.25 and ratio 0.5 give 1024*0.25*0.5 = 128.
				x= (mate.mainTexture.width  * rects[0].width) * this.ratio;
				// Multiplies by the region's height/width in pixels; with a 512-px-high texture
				// and rect height 0.5 the region is 256x256, so y = 128 * (256/256) = 128.
				y= x * ( (mate.mainTexture.height * rects[0].height) / (mate.mainTexture.width * rects[0].width) );
			}else{
				// The float casts keep height/width from integer division, e.g. a 200x100 image at
				// ratio 1 gives x 200 and y 100 rather than 0.
				x = ((Texture2D)Resources.Load(this.imagePath)).width * this.ratio;
				y = x * ((float)((Texture2D)Resources.Load(this.imagePath)).height / ((float)((Texture2D)Resources.Load(this.imagePath)).width));
			}
		}else{
			// The 0x0 texture is resized by LoadImage to the decoded image; only its dimensions
			// are needed, so it is destroyed once they are read.
			Texture2D tex = new Texture2D(0, 0);
			tex.LoadImage( CommonFunc.Instance().LoadBin(this.imagePath) );
			x = tex.width * this.ratio;
			y = x * ( (float)(tex.height) / ((float)tex.width) ); 
			UnityEngine.Object.Destroy(tex);
		}

		// The scale must be set before the anchor shift, because setAnchorPosition reads
		// transform.localScale to get the half-width and half-height offsets.
		localScale = new Vector3(x,y,1);
		//画像の大きさを決める。
		gameObject.transform.localScale = localScale;
		
		//位置をアンカーに合わせる
		gameObject.transform.Translate(setAnchorPosition(anchor));
	}

	//新規の3DのGUIを生成する
	public static GameObject Instantiate(int id,Vector3 pos, float ratio,Texture2D tex,float width,float height,GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse)
	{
		//これはResourceに作ったプレハブ。最初に付け足すスクリプトと当たり判定を入れておく
		GameObject obj = Instantiate( Resources.Load ("Prefab/GUI3DTextureBase") ) as GameObject;
		// This variant uses the Transparent/Diffuse shader and puts tex on the object's own
		// material, which is then passed to Init.
		obj.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		obj.renderer.material.mainTexture = tex;
		Color cl = obj.renderer.material.color;
		obj.renderer.material.color = new Color(cl.r,cl.g,cl.b,1.0f);
		
		Vector2[] initUV = CommonFunc.Instance().initUVPos(obj);
		
		// This Init does not set uvRects, imagePath or anchor, so calling ChangeTexture(int) on
		// such an object needs ChangeTextureRects first.
		obj.GetComponent<GUI3DTextureBase>().Init(id,pos,tex,obj.renderer.material,width,height,ratio,onMouse);
		// Assigned after Init because this Init overload takes no UV parameter.
		obj.GetComponent<GUI3DTextureBase>().initUV = initUV;
		obj.isStatic = true;
		return obj;
	}
	/// <summary>
	/// Computes an aspect-correct size from the texture, then overrides the transform scale with
	/// the explicit width and height. It also sets mainTextureScale so texels keep their
	/// ratio-scaled size instead of stretching to the new shape.
	/// </summary>
	private void Init(int id,Vector3 pos,Texture2D texture2d,Material mate,float width,float height,float ratio,GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse)
	{
		//データにアクセス
		AppGameData gData = AppFunc.Instance().getGameData ();
		
		//必要な値を入れていく
		this.id = id;
		//プラットフォームにあわせた位置を計算する　
		position = CommonFunc.Instance().AspectGUIPos(pos);

		this.texture2d = texture2d;
		
		this.ratio = ratio;
		this.onMouse = onMouse;
		gameObject.renderer.material = mate;

		//生成位置を決める
		gameObject.transform.position = position;
		
		
		float x = 1, y = 1;

		x = texture2d.width * this.ratio;
		// x is a float, so the expression is evaluated in floating point left to right with no
		// truncation, e.g. a 100x50 texture at ratio 2 gives x 200 and y 100.
		y = x * this.texture2d.height / this.texture2d.width;

		// The localScale field keeps this aspect-derived size, while the transform's scale is
		// overwritten with width and height just below.
		localScale = new Vector3(x,y,1);
		//画像の大きさを決める。
		gameObject.transform.localScale = localScale;
		gameObject.transform.localScale = new Vector3(width, height, gameObject.transform.localScale.z);
		
		// Example: a 100x50 texture at ratio 1 on a 200x50 quad gives mainTextureScale (2,1), two
		// texture widths across the quad.
		gameObject.renderer.material.mainTextureScale  = new Vector2(width/x, height/y);
	}

	//生成し終わったオブジェクトのUVを変更する際に使用する、
	//事前に全UVを生成時に設定しておく必要がある
	public bool ChangeTexture(int texNo)
	{
		// An out-of-range index returns false and leaves the UVs as they are; uvRects must have
		// been set, since its Length is read first.
		if( 0 <= texNo && texNo < uvRects.Length)
		{
			CommonFunc.Instance().changeUV(gameObject, initUV,uvRects[texNo].x,uvRects[texNo].y,uvRects[texNo].xMax,uvRects[texNo].yMax);
			return true;
		}
		return false;
	}
	public void ChangeTextureRects(Rect[] rects)
	{
		// Copies rather than stores the caller's array, as in Init; ChangeTexture indices refer to
		// this new list from now on.
		uvRects = new Rect[rects.Length];
		for(int i =0;i<rects.Length;i++)
		{
			uvRects[i] = rects[i];
		}

	}
	public void ChangeTexture(Texture tex)
	{
	}
	public void LateChangeTexture(int texNo, float time)
	{
	}
	
	/// <summary>
	/// Swaps or resets the material, puts tex on it, and makes the full rectangle the only UV entry
	/// so index 0 shows the whole image.
	/// </summary>
	public void ChangeMaterialTexture(Texture2D tex, Material mate = null)
	{
		ChangeNewMaterial(mate);
		Rect rc = new Rect(0,0,1,1);
		this.gameObject.renderer.material.mainTexture = tex;
		Rect[] rcs = {rc};
		ChangeTextureRects(rcs);
		ChangeTexture(0);
	}
	
	//新しいマテリアルチェンジ
	public void ChangeNewMaterial(Material mate = null)
	{
		// With no material given, the current material keeps its texture but gets the DiffuseZ
		// shader and alpha 1, matching the first Instantiate.
		if(mate == null)
		{
			gameObject.renderer.material.shader = Shader.Find("Custom/DiffuseZ");
			Color cl = gameObject.renderer.material.color;
			gameObject.renderer.material.color = new Color(cl.r,cl.g,cl.b,1.0f);
		}else{

			gameObject.renderer.material = mate;
		}
	}

	/**
	//////////////////////////////
	*
	*background品やobject品のダウンロード
	*
	//////////////////////////////
	*/
	public void setDlTexture(int id, BuildItemKind item, TextureSizeKind size, CropRankEnum rank)
	{
		// Local file URL for WWW, with the path built by CommonFunc from id, item kind, size and
		// rank; the texture is applied when the coroutine finishes, not on return.
		string strURL  = "file://" + CommonFunc.Instance().setDlTexturePath(id, item, size, rank);
		
		StartCoroutine(CacheTextureLoad(strURL));
		CommonFunc.Instance().debugLog(strURL);
	}
	
	public void setDlCropTexture(int id, TextureSizeKind size, CropRankEnum rank)
	{
		// Same flow as setDlTexture, with the path built from crop id, size and rank.
		string strURL  = "file://" + CommonFunc.Instance().setDlCropTexturePath(id, size, rank);
		CommonFunc.Instance().debugLog(strURL);
		
		StartCoroutine(CacheTextureLoad(strURL));
	}
	
	public void setDlObjectTexture(int id, TextureSizeKind size)
	{
		// Local cache file for an object image, chosen by id and size.
		string strURL  = "file://" + CommonFunc.Instance().setDlObjectTexturePath(id, size);
		CommonFunc.Instance().debugLog(strURL);
		StartCoroutine(CacheTextureLoad(strURL));
	}

	public void setDlItemTexture(int id, TextureSizeKind size)
	{
		// Local cache file for an item image, chosen by id and size.
		string strURL  = "file://" + CommonFunc.Instance().setDlItemTexturePath(id, size);
		CommonFunc.Instance().debugLog(strURL);
		StartCoroutine(CacheTextureLoad(strURL));
	}

	public void setDlAvatarTexture(int id, TextureSizeKind size, int subId = 0)
	{
		// Local cache file for an avatar image; subId selects a variant, and the fixed false
		// argument is passed through to setDlAvatarTexture.
		string strURL  = "file://" + CommonFunc.Instance().setDlAvatarTexturePath(id, size, subId, false);
		CommonFunc.Instance().debugLog(strURL);
		StartCoroutine(CacheTextureLoad(strURL));
	}

	public void setDlUserAvatarTexture(int userId, string hash, TextureSizeKind size = TextureSizeKind.S)
	{
		// Server URL made of avatar/, s or l, the user id and .png, with hash as the h query
		// value, e.g. user 42 at size M gives avatar/l/42.png?h= followed by the hash.
		string strURL = "http://game-server.example/app/";
		string img = "s";
		// Any size other than M selects the small image.
		if(size == TextureSizeKind.M)
		{
			img = "l";
		}
		strURL = strURL + "avatar/" + img + "/" + userId.ToString () + ".png" + "?h=" + hash;
		CommonFunc.Instance().debugLog(strURL);
		StartCoroutine(CacheTextureLoad(strURL));
	}

	public void setShopTexture(string url, ItemKind itemKind, int itemId, TextureSizeKind size, int subId = 0)
	{
		CommonFunc.Instance().debugLog(url);
		// A non-empty url is a server image path. Otherwise the item kind picks either a cached
		// local download or an image bundled in Resources.
		if(url != string.Empty && url != null) // サーバ上の画像を使用
		{
			string strURL = "http://game-server.example/app/";

			strURL = strURL + "image/" + url;
			CommonFunc.Instance().debugLog(strURL);
			
			AppGameData gData = AppFunc.Instance().getGameData ();
			// Session start time fields are concatenated without padding as the tm query value,
			// e.g. month 3 and day 5 contribute "35"; the value stays the same while m_StartTime
			// is unchanged.
			string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
			strURL = strURL + "?tm=" + datetime.ToString();
			
			StartCoroutine(CacheTextureLoad(strURL));
		}
		else // サーバ上の画像が取得できない場合、外部連携できている分で対応する
		{
			CommonFunc.Instance().debugLog(itemKind);
			CommonFunc.Instance().debugLog(ItemKind.GachaTicket);
			CommonFunc.Instance().debugLog(7);
			// Item kinds not listed here match no case and leave the current texture unchanged.
			switch(itemKind)
			{
			case ItemKind.Crop:		//種
				setDlCropTexture(itemId, size, CropRankEnum.Seed);
				break;
			case ItemKind.CropB:		//野菜B
				setDlCropTexture(itemId, size, CropRankEnum.B);
				break;
			case ItemKind.CropA:		//野菜A
				setDlCropTexture(itemId, size, CropRankEnum.A);
				break;
			case ItemKind.CropS:		//野菜S
				setDlCropTexture(itemId, size, CropRankEnum.S);
				break;
			case ItemKind.Object:		//品物
				setDlObjectTexture(itemId, size);
				break;
			case ItemKind.Avatar:		//アバター
				setDlAvatarTexture(itemId, size, subId);
				break;
			case ItemKind.Item:		//アイテム
				setDlItemTexture(itemId, size);
				break;
			case ItemKind.Money:			//コイン
				// Currency and ticket kinds load a bundled image from Resources at once, without
				// the coroutine; Gold and PaidDiamond share one image.
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/marry_0000"));
				break;
			case ItemKind.Gold://ゴールド
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/dmarry_0000"));
				break;
			case ItemKind.PaidDiamond:		//有料ダイヤ
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/dmarry_0000"));
				break;
			case ItemKind.GachaTicket:		//ガチャチケット
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/gacha_1003"));
				break;
			case ItemKind.ItemSet:		//アイテムセット
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/item_set"));
				break;
			case ItemKind.Gold_Chip:		//ダイヤチップ
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/dia_chip"));
				break;
			}
		}
	}
	
	/// <summary>
	/// Same flow as setShopTexture: a server path when url is non-empty, otherwise the same
	/// per-kind mapping to cached or bundled images.
	/// </summary>
	public void setItemImageTexture(string url, ItemKind itemKind, int itemId, TextureSizeKind size, int subId = 0)
	{
		CommonFunc.Instance().debugLog(url);
		if(url != string.Empty && url != null) // サーバ上の画像を使用
		{
			string strURL = "http://game-server.example/app/";
			
			strURL = strURL + "image/" + url;
			CommonFunc.Instance().debugLog(strURL);
			
			AppGameData gData = AppFunc.Instance().getGameData ();
			string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
			strURL = strURL + "?tm=" + datetime.ToString();
			
			StartCoroutine(CacheTextureLoad(strURL));
		}
		else // サーバ上の画像が取得できない場合、ローカルの画像で対応する
		{
			CommonFunc.Instance().debugLog(itemKind);
			CommonFunc.Instance().debugLog(ItemKind.GachaTicket);
			CommonFunc.Instance().debugLog(7);
			switch(itemKind)
			{
			case ItemKind.Crop:		//種
				setDlCropTexture(itemId, size, CropRankEnum.Seed);
				break;
			case ItemKind.CropB:		//野菜B
				setDlCropTexture(itemId, size, CropRankEnum.B);
				break;
			case ItemKind.CropA:		//野菜A
				setDlCropTexture(itemId, size, CropRankEnum.A);
				break;
			case ItemKind.CropS:		//野菜S
				setDlCropTexture(itemId, size, CropRankEnum.S);
				break;
			case ItemKind.Object:		//品物
				setDlObjectTexture(itemId, size);
				break;
			case ItemKind.Avatar:		//アバター
				setDlAvatarTexture(itemId, size, subId);
				break;
			case ItemKind.Item:		//アイテム
				setDlItemTexture(itemId, size);
				break;
			case ItemKind.Money:			//コイン
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/marry_0000"));
				break;
			case ItemKind.Gold://ゴールド
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/dmarry_0000"));
				break;
			case ItemKind.PaidDiamond:		//有料ダイヤ
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/dmarry_0000"));
				break;
			case ItemKind.GachaTicket:		//ガチャチケット
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/gacha_1003"));
				break;
			case ItemKind.ItemSet:		//アイテムセット
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/item_set"));
				break;
			case ItemKind.Gold_Chip:		//ダイヤチップ
				ChangeMaterialTexture((Texture2D)Resources.Load("Image/GUI/Item/dia_chip"));
				break;
			}
		}
	}
	/**
	//////////////////////////////
	*
	*ガチャバナーのダウンロード
	*
	//////////////////////////////
	*/
	public void setDlBannerTexture(string path)
	{
		string strURL = "http://game-server.example/app/";
		
		// path is appended after image/, then the session tm value is added as in setShopTexture.
		strURL = strURL + "image/" + path;
		CommonFunc.Instance().debugLog(strURL);

		
		AppGameData gData = AppFunc.Instance().getGameData ();
		string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
		strURL = strURL + "?tm=" + datetime.ToString();
		
		StartCoroutine(CacheTextureLoad(strURL));
	}
	
	/**
	//////////////////////////////
	*
	*ガチャ詳細のダウンロード
	*
	//////////////////////////////
	*/
	public void setDlGachaDetailTexture(int id)
	{
		string strURL = "http://game-server.example/app/";
		
		// d4 zero-pads the id to four digits, e.g. id 7 gives gacha_0007.png.
		strURL = strURL + "image/gacha/gacha_" + id.ToString ("d4") + ".png";
		CommonFunc.Instance().debugLog(strURL);

		
		AppGameData gData = AppFunc.Instance().getGameData ();
		string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
		strURL = strURL + "?tm=" + datetime.ToString();
		
		StartCoroutine(CacheTextureLoad(strURL));
	}
	
	
	/**
	//////////////////////////////
	*
	*ガチャ詳細上部のダウンロード
	*
	//////////////////////////////
	*/
	public void setDlGachaDetailTopTexture(int id)
	{
		string strURL = "http://game-server.example/app/";
		
		// Same as setDlGachaDetailTexture but with the gacha_top_ prefix, e.g. id 7 gives
		// gacha_top_0007.png.
		strURL = strURL + "image/gacha/gacha_top_" + id.ToString ("d4") + ".png";
		CommonFunc.Instance().debugLog(strURL);
		
		
		AppGameData gData = AppFunc.Instance().getGameData ();
		string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
		strURL = strURL + "?tm=" + datetime.ToString();
		
		StartCoroutine(CacheTextureLoad(strURL));
	}

	/**
	//////////////////////////////
	*
	*ガチャタブボタンのダウンロード
	*
	//////////////////////////////
	*/
	public void setDlGachaTabTexture(int id, int subId)
	{
		string strURL = "http://game-server.example/app/";
		
		// The id is padded to four digits and subId is not padded, e.g. id 12 and subId 3 give
		// button_gacha_0012_3.png.
		strURL = strURL + "image/gacha/button_gacha_" + id.ToString ("d4") + "_" + subId.ToString () + ".png";
		CommonFunc.Instance().debugLog(strURL);
		
		AppGameData gData = AppFunc.Instance().getGameData ();
		string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
		strURL = strURL + "?tm=" + datetime.ToString();
		
		StartCoroutine(CacheTextureLoad(strURL));
	}
	
	/**
	//////////////////////////////
	*
	*デートスポットのダウンロード
	*
	//////////////////////////////
	*/
	public void setDlDateTexture(int id)
	{
		// Reads from the app's temporary cache folder, with the id padded to five digits and a
		// fixed _0 suffix, e.g. id 12 gives date_spot_00012_0.png.
		string strURL = "file://" + Application.temporaryCachePath + "/Texture/DATESPOT/date_spot_" + id.ToString ("d5")  + "_" + 0  + ".png";
		CommonFunc.Instance().debugLog(strURL);
		
		StartCoroutine(CacheTextureLoad(strURL));
	}
	
	/**
	//////////////////////////////
	*
	*チャットメニューのダウンロード
	*
	//////////////////////////////
	*/
	public void setDlChatMenuTexture(int id)
	{
		// Same cache layout as setDlDateTexture under CHATMENU, e.g. id 12 gives
		// chat_menu_00012_0.png.
		string strURL = "file://" + Application.temporaryCachePath + "/Texture/CHATMENU/chat_menu_" + id.ToString ("d5")  + "_" + 0  + ".png";
		CommonFunc.Instance().debugLog(strURL);
		
		StartCoroutine(CacheTextureLoad(strURL));
	}
	
	/**
	//////////////////////////////
	*
	*ナビ詳細のダウンロード
	*
	//////////////////////////////
	*/
	public void setDlNaviDetailTexture(int id)
	{
		string strURL = "http://game-server.example/app/";
		
		// d3 pads to three digits, e.g. id 5 gives navi_005.png.
		strURL = strURL + "image/navi/navi_" + id.ToString ("d3") + ".png";
		CommonFunc.Instance().debugLog(strURL);

		AppGameData gData = AppFunc.Instance().getGameData ();
		string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
		strURL = strURL + "?tm=" + datetime.ToString();
		
		StartCoroutine(CacheTextureLoad(strURL));
	}

	/**
	//////////////////////////////
	*
	*お知らせアイコン
	*
	//////////////////////////////
	*/
	public void setDlNoticeIconTexture(int id)
	{
		string strURL = "http://game-server.example/app/";
		
		// Three-digit padded notice icon, e.g. id 5 gives notice_icon_005.png, plus the session tm
		// value.
		strURL = strURL + "image/notice/notice_icon_" + id.ToString ("d3") + ".png";
		CommonFunc.Instance().debugLog(strURL);
		
		AppGameData gData = AppFunc.Instance().getGameData ();
		string datetime = gData.m_StartTime.Year.ToString() + gData.m_StartTime.Month.ToString() + gData.m_StartTime.Day.ToString() + gData.m_StartTime.Hour.ToString() + gData.m_StartTime.Minute.ToString() + gData.m_StartTime.Second.ToString();
		strURL = strURL + "?tm=" + datetime.ToString();
		
		StartCoroutine(CacheTextureLoad(strURL));
	}

	/// <summary>
	/// Fetches path with WWW and, on success, shows the texture full-frame through the same steps
	/// as ChangeMaterialTexture with no material. m_asynCount goes up on entry and down once in
	/// both the error and the success branch, so it tracks loads still in flight.
	/// </summary>
	public IEnumerator CacheTextureLoad (string path)
	{
		// インスタンスを読んでない限りWWW関数は開放されないっぽい
		// インスタンス化して破棄処理を追加しないとメモリリークしてる
		// WWWクラスでFile::ReadAllBytesが呼び出されているらしく面倒な状態
		// WWWクラスにdisposeが追加されているのでwwwインスタンスから直接referesh出来ますが、
		// dispose後にwwwを触るとエラーが出るみたい。

		AppGameData gData = AppFunc.Instance().getGameData ();
		AppManager.GetAppManager().m_asynCount ++;
		using (WWW www = new WWW(path))
		{
			// Suspends the coroutine until the request finishes or fails.
			yield return www;
			
			if(www.error !=null)
			{
				CommonFunc.Instance().debugLog("url error:" + path);
				AppManager.GetAppManager().m_asynCount--;
			} else {
				Texture2D tex = www.texture;
				
				// A request without error can still give no texture; that case is only logged and
				// the current image stays.
				if(tex == null)
				{
					CommonFunc.Instance().debugLog("none:" + path);
				} else {
					//取得できたら反映
					ChangeNewMaterial();
					Rect rc = new Rect(0,0,1,1);
					this.gameObject.renderer.material.mainTexture = tex;
					Rect[] rcs = {rc};
					ChangeTextureRects(rcs);
					ChangeTexture(0);
				}
				AppManager.GetAppManager().m_asynCount--;
			}
			www.Dispose();
		}
	}
	
	/************************

	マウスイベント

	************************/

	//指定したマウスイベントの処理を行う関数
	public void SetOnMouseFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
	{
		// Replaces the whole set of handlers at once; a handler left null is skipped by the mouse
		// callbacks below.
		onMouse = func;
	}
	
	/// <summary>
	/// Each Unity mouse message calls the matching delegate only when it is set, passing this
	/// component so the handler can read id or swap the texture.
	/// </summary>
	public void OnMouseDown(){
		if(onMouse.onDown != null )
		{
			onMouse.onDown(this);
		}
	}
	public void OnMouseDrag(){
		if(onMouse.onDrag != null )
		{
			onMouse.onDrag(this);
		}
	}	
	public void OnMouseUp(){
		if(onMouse.onUp != null )
		{
			onMouse.onUp(this);
		}
	}	
	public void OnMouseOver(){
		if(onMouse.onOver != null )
		{
			onMouse.onOver(this);
		}
	}	
	public void OnMouseExit(){
		if(onMouse.onExit != null )
		{
			onMouse.onExit(this);
		}
	}	
	public void OnMouseEnter(){
		if(onMouse.onEnter != null )
		{
			onMouse.onEnter(this);
		}
	}	
	public void OnMouseUpAsButton(){
		if(onMouse.onUpAsButton != null )
		{
			onMouse.onUpAsButton(this);
		}
	}
	/************************

	マウスイベントここまで

	************************/
	
	
	//オブジェクトを生成した位置からアンカー位置を基準に移動させる関数
	private Vector3 setAnchorPosition(GUIDefine.GUIAnchor anchor)
	{
		// Returns the offset from a centred quad to the anchor point, half the scale toward the
		// opposite side. E.g. a 200x100 quad at UpperLeft gives (100,-50), so its top-left corner
		// lands on the original position. Anchor values not listed take the right and lower
		// offsets.
		float x_off = 0;
		float y_off = 0;

		switch (anchor) 
		{
		case GUIDefine.GUIAnchor.UpperLeft:
		case GUIDefine.GUIAnchor.MiddleLeft:
		case GUIDefine.GUIAnchor.LowerLeft:
			x_off = (gameObject.transform.localScale.x / 2);
			break;
		case GUIDefine.GUIAnchor.UpperCenter:
		case GUIDefine.GUIAnchor.MiddleCenter:
		case GUIDefine.GUIAnchor.LowerCenter:
			x_off = 0;
			break;
		case GUIDefine.GUIAnchor.UpperRight:
		case GUIDefine.GUIAnchor.MiddleRight:
		case GUIDefine.GUIAnchor.LowerRight:
		default:
			x_off = - (gameObject.transform.localScale.x/2);
			break;
		}

		switch (anchor) 
		{
		case GUIDefine.GUIAnchor.UpperLeft:
		case GUIDefine.GUIAnchor.UpperCenter:
		case GUIDefine.GUIAnchor.UpperRight:
			y_off = - (gameObject.transform.localScale.y / 2);
			break;
		case GUIDefine.GUIAnchor.MiddleLeft:
		case GUIDefine.GUIAnchor.MiddleCenter:
		case GUIDefine.GUIAnchor.MiddleRight:
			y_off = 0;
			break;
		case GUIDefine.GUIAnchor.LowerLeft:
		case GUIDefine.GUIAnchor.LowerCenter:
		case GUIDefine.GUIAnchor.LowerRight:
		default:
			y_off = (gameObject.transform.localScale.y/ 2);
			break;
		}
		return new Vector3(x_off,y_off,0);
	}
}
