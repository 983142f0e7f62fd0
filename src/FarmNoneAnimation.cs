/*
 * Builds texture atlases of farm images, keeps a hidden template quad for each atlas under a
 * private GUI node, and places GUI3DTextureBase quads over the farm's field colliders. The static
 * Instantiate(MainFarmBase) creates the component and calls Init, which must run before any set*
 * builder because it creates the path lists and the GUI parent. The builders fill the path lists
 * and atlases. The get*Idx and get*ListNo lookups then search those lists by substring to pick an
 * atlas slot for the placement overloads. Crop stages and single objects can instead use one
 * texture per image from the shared cache gData.m_recMatTex, keyed by image name and filled either
 * synchronously from disk or by the CacheTextureLoad coroutine. OnDestroy releases the atlases,
 * materials, templates and GUI node.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ファーム共通アニメクラス
/// </summary>
public class FarmNoneAnimation : MonoBehaviour
{
	public string[] textureImagePaths;
	/// <summary>
	/// Scratch array of source textures, reallocated by each atlas builder to match its path list.
	/// Its entries are released after packing, so it holds nothing between builds.
	/// </summary>
	public Texture2D[] texBase;
	/// <summary>
	/// Set once in Init; the calc*Position helpers and RequestCrop, RequestObject and
	/// CacheTextureLoad read its farmColliders and farmObjImages arrays.
	/// </summary>
	public MainFarmBase parentBase { get; private set; }
	/// <summary>
	/// Child of the parent's GUI node, created in Init, that holds every hidden atlas template;
	/// OnDestroy destroys it last.
	/// </summary>
	public GameObject GUI { get; private set; }
	/// <summary>
	/// Each id here yields a _0 and a _1 crop path, and these are placed at the front of the crop
	/// path list, so these frames always fill the first crop atlas before any other crop image.
	/// </summary>
	private string[] seedSproutName = {
		"4000000", //パセリ
		"4010000", //大根
		"4020000", //小かぶ
		"4030000", //ねぎ
		"4040000"  //芝
	};

	/// <summary>
	/// Most paths one crop atlas takes; setInitCropName splits its path list into two atlases of at
	/// most this many, so paths past index 259 go into neither.
	/// </summary>
	public const int cropMaxCnt = 130;
	/// <summary>
	/// Most paths one object atlas takes; setInitObjName splits its list over four atlases, 144
	/// paths in all.
	/// </summary>
	public const int objectMaxCnt = 36;
	/// <summary>
	/// Set true by Init and cleared by the first setInitCropName call, so the crop atlases are
	/// built only once per Init even though that method appends to its lists without clearing them.
	/// </summary>
	public bool cropInitFlag = false;
	/// <summary>
	/// Each group of five fields (path list, packed atlas, UV rects, material, hidden template)
	/// describes one atlas; a path's index in its list equals the index of its rect, because
	/// PackTextures returns rects in input order.
	/// </summary>
	public List<string> imagePathEffects;
	public Texture2D texMainEffects;
	public Rect[] rectUVsEffects;
	public Material baseMaterialEffects;
	public GameObject noneObjEffect;
	public List<string> imagePathCrop_0;
	public Texture2D texMainCrop_0;
	public Rect[] rectUVsCrop_0;
	public Material baseMaterialCrop_0;
	public GameObject noneObjCrop_0;
	public List<string> imagePathCrop_1;
	public Texture2D texMainCrop_1;
	public Rect[] rectUVsCrop_1;
	public Material baseMaterialCrop_1;
	public GameObject noneObjCrop_1;
	public List<string> imagePathObj_0;
	public Texture2D texMainObj_0;
	public Rect[] rectUVsObj_0;
	public Material baseMaterialObj_0;
	public GameObject noneObjObj_0;
	/// <summary>
	/// Plays the same build-once role for setInitObjName that cropInitFlag plays for crops.
	/// </summary>
	public bool objectInitFlag = false;
	public List<string> imagePathObj_1;
	public Texture2D texMainObj_1;
	public Rect[] rectUVsObj_1;
	public Material baseMaterialObj_1;
	public GameObject noneObjObj_1;
	public List<string> imagePathObj_2;
	public Texture2D texMainObj_2;
	public Rect[] rectUVsObj_2;
	public Material baseMaterialObj_2;
	public GameObject noneObjObj_2;
	public List<string> imagePathObj_3;
	public Texture2D texMainObj_3;
	public Rect[] rectUVsObj_3;
	public Material baseMaterialObj_3;
	public GameObject noneObjObj_3;
	public List<string> imagePathHouse;
	public Texture2D texMainHouse;
	public Rect[] rectUVsHouse;
	public Material baseMaterialHouse;
	public GameObject noneObjHouse;

	/// <summary>
	/// 破棄時のイベント
	/// </summary>
	public void OnDestroy()
	{
		// Releases everything the builders created; the baseMaterial fields by now point at the
		// templates' renderer materials, not at the ones first made with new Material.
		Object.Destroy(texMainEffects);
		Object.Destroy(baseMaterialEffects);
		Object.Destroy(noneObjEffect);
		Object.Destroy(texMainCrop_0);
		Object.Destroy(baseMaterialCrop_0);
		Object.Destroy(noneObjCrop_0);
		Object.Destroy(texMainCrop_1);
		Object.Destroy(baseMaterialCrop_1);
		Object.Destroy(noneObjCrop_1);
		Object.Destroy(texMainObj_0);
		Object.Destroy(baseMaterialObj_0);
		Object.Destroy(noneObjObj_0);
		Object.Destroy(texMainObj_1);
		Object.Destroy(baseMaterialObj_1);
		Object.Destroy(noneObjObj_1);
		Object.Destroy(texMainObj_2);
		Object.Destroy(baseMaterialObj_2);
		Object.Destroy(noneObjObj_2);
		Object.Destroy(texMainObj_3);
		Object.Destroy(baseMaterialObj_3);
		Object.Destroy(noneObjObj_3);
		Object.Destroy(texMainHouse);
		Object.Destroy(baseMaterialHouse);
		Object.Destroy(noneObjHouse);
		Object.Destroy(GUI);
	}

	/// <summary>
	/// エフェクト画像定義
	/// </summary>
	public void setEffectName()
	{		
		//インジケータOn
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// gData.m_ScaleGUI is passed to GUI3DTextureBase.Instantiate when the template is built.
		AppGameData gData = AppFunc.Instance().getGameData();
		// An empty mouse delegate, passed only because GUI3DTextureBase.Instantiate takes one.
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		//GUI関連
		Object.Destroy(texMainEffects);
		// The previous atlas, material and template are destroyed first, so this method can be
		// called again to rebuild the effect atlas without leaking the old one.
		Object.Destroy(baseMaterialEffects);
		Object.Destroy(noneObjEffect);

		imagePathEffects.Clear();
		// Index 0 is the blank fallback: getEffectIdx returns 0 when no path contains the
		// requested name, so an unknown effect draws this image.
		imagePathEffects.Add("Image/null");
		imagePathEffects.Add("Image/effect/tex/field_0");
		imagePathEffects.Add("Image/effect/tex/field_2_0");

		imagePathEffects.Add("Image/effect/tex/bird_icon");
		imagePathEffects.Add("Image/effect/tex/dry_icon");
		imagePathEffects.Add("Image/effect/tex/guard_icon");
		imagePathEffects.Add("Image/effect/tex/harvest_icon");
		imagePathEffects.Add("Image/effect/tex/insect_icon");
		imagePathEffects.Add("Image/effect/tex/manure_icon");
		imagePathEffects.Add("Image/effect/tex/manure1_icon");
		
		// These come from Resources rather than the download folder, so no file-existence fallback
		// is used here.
		texBase = new Texture2D[imagePathEffects.Count];
		for(int i=0; i<imagePathEffects.Count; i++)
		{
			texBase[i] = (Texture2D)Resources.Load(imagePathEffects[i]);
		}
		// The 4096 size is only a starting value; PackTextures resizes the atlas to fit its
		// inputs, up to the 4096 limit given next.
		texMainEffects = new Texture2D(4096, 4096);
		// Arguments are padding 1 pixel, maximum atlas size 4096 and makeNoLongerReadable true, so
		// the packed atlas cannot be read back on the CPU afterwards.
		rectUVsEffects = texMainEffects.PackTextures(texBase, 1, 4096, true);
		// Every atlas and cached material in this class uses the Custom/DiffuseZ shader with an
		// opaque white tint.
		baseMaterialEffects = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterialEffects.mainTexture = texMainEffects;
		baseMaterialEffects.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		for(int i=0; i<imagePathEffects.Count; i++)
		{
			// Only references are dropped here; unlike the downloaded-file builders, these
			// Resources-loaded textures are not passed to Object.Destroy.
			texBase[i] = null;
		}

		Rect[] rectUvs = new Rect[1];
		int[] imageNo = new int[1];
		// imageNo is passed in as a one-element array; its first element after the call selects
		// the path given to the template.
		rectUvs = CommonFunc.Instance().getGUI3DRectArray(rectUVsEffects, imageNo);
		// This template quad lives under GUI and is hidden below; the placement code builds new
		// quads from the same material and rects rather than using the template itself.
		noneObjEffect = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUvs, imagePathEffects[imageNo[0]], baseMaterialEffects, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		noneObjEffect.transform.parent = GUI.transform;
		noneObjEffect.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvs);
		// The field is repointed to the material the new renderer actually uses, so later quads
		// built from baseMaterialEffects share that material.
		baseMaterialEffects = noneObjEffect.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		//GUIオブジェクトを非表示
		noneObjEffect.SetActive(false);
		
		//インジケータOff
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// 家画像定義
	/// </summary>
	public void setInitHouseName()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		//インジケータOn
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();		
		//GUI関連
		Object.Destroy(texMainHouse);
		Object.Destroy(baseMaterialHouse);
		Object.Destroy(noneObjHouse);
		
		imagePathHouse.Clear();
		//ダウンロードしたインデックスを参照
		string dlPath = Application.persistentDataPath + "/Texture/OBJECT/Farm/";
		// Index 0 is the fallback: setHouseTextureDl loads this file in place of any missing house
		// image, and getHouseIdx returns 0 when no name matches.
		imagePathHouse.Add(dlPath + "null.png");
		//納屋
		imagePathHouse.Add(dlPath + "object_0170000.png");
		imagePathHouse.Add(dlPath + "object_0170001.png");
		imagePathHouse.Add(dlPath + "object_0170002.png");
		//搾乳室
		imagePathHouse.Add(dlPath + "object_0180000.png");
		imagePathHouse.Add(dlPath + "object_0180001.png");
		imagePathHouse.Add(dlPath + "object_0180002.png");
		
		texBase = new Texture2D[imagePathHouse.Count];
		for(int i=0; i<imagePathHouse.Count; i++)
		{
			// A 0×0 texture is enough because LoadImage resizes it to the decoded image.
			texBase[i] = new Texture2D(0,0);
			// A missing file is replaced by the bytes of imagePathHouse[0], which is already in
			// the list because it is added first.
			texBase[i].LoadImage(setHouseTextureDl(imagePathHouse[i]));
		}

		// Starts at 0×0, unlike the other atlases; PackTextures sets the final size either way.
		texMainHouse = new Texture2D(0, 0);
		rectUVsHouse = texMainHouse.PackTextures(texBase, 1, 4096, true);
		baseMaterialHouse = new Material(Shader.Find ("Custom/DiffuseZ"));
		baseMaterialHouse.mainTexture = texMainHouse;
		baseMaterialHouse.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		for(int i=0; i<imagePathHouse.Count; i++)
		{
			// These textures were created here from file bytes, so they are destroyed once packed
			// into the atlas.
			Object.Destroy(texBase[i]);
			texBase[i] = null;
		}

		Rect[] rectUvs = new Rect[1];
		int[] imageNo = new int[1];
		rectUvs = CommonFunc.Instance().getGUI3DRectArray(rectUVsHouse, imageNo);
		// This template passes true where the effect template passes false for the same argument
		// of GUI3DTextureBase.Instantiate.
		noneObjHouse = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUvs, imagePathHouse[imageNo[0]], baseMaterialHouse, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
		noneObjHouse.transform.parent = GUI.transform;
		noneObjHouse.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvs);
		baseMaterialHouse = noneObjHouse.GetComponentInChildren<MeshRenderer>().sharedMaterial;

		//GUIオブジェクトを非表示
		noneObjHouse.SetActive(false);
		//インジケータOff
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// 作物画像定義
	/// </summary>
	public void setInitCropName2()
	{
		//インジケータOn
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Unlike setInitCropName, this method builds no atlas: it only fills the shared
		// single-texture cache with the current stage image of every placed crop.
		AppGameData gData = AppFunc.Instance().getGameData();
		AppUserData uData = AppFunc.Instance().getUserData();
		//ダウンロードしたインデックスを参照
		string dlImgAtlasPath = Application.persistentDataPath + "/Texture/CROP/Farm/";
		string dlNullName = Application.persistentDataPath + "/Texture/CROP/Farm/null.png";
		CommonFunc.Instance().debugLog(uData.m_putCrop.Count);
		foreach(UserPutCrop pCrop in uData.m_putCrop)
		{
			AppCrop appData = gData.getCropData(pCrop.cropId);
			
			//作物の成長度に伴うイメージの取得
			int texture = 0;
			// The growth ratio picks one of four stage images. Example: growth 45 of 100 gives
			// 0.45, so texture 1. With maxGrowth 0 the float division gives infinity or NaN, both
			// of which fail every comparison and give texture 3.
			float growth = (float)pCrop.growth / (float)pCrop.maxGrowth;
			//0 - 30%
			if(growth < 0.3f)
			{
				texture = 0;
			}
			//0 - 60%
			else if(growth < 0.6f)
			{
				texture = 1;
			}
			//≦100%
			else if(growth < 1.0f)
			{
				texture = 2;
			}
			//枯れた感じに
			else
			{
				texture = 3;
			}
			//画像取得
			string imageName = CommonFunc.getCropAnimationId(pCrop.cropId, texture);
			string dlImgPath = dlImgAtlasPath + imageName + ".png";
			bool cacheFlag = false;

			// A linear search of the cache by name; an image already cached by any earlier caller
			// is not loaded again.
			foreach(RecycleMateTex recycle in gData.m_recMatTex)
			{
				if(recycle.itemName != imageName)
					continue;
				cacheFlag = true;
				break;
			}
			if(!cacheFlag)
			{
				RecycleMateTex mateTex = new RecycleMateTex();
				mateTex.itemName = imageName;
				mateTex.path = dlImgPath;
				mateTex.tex = new Texture2D(0, 0);
				// setFarmTextureDl falls back to the crop folder's null.png when the stage file
				// has not been downloaded.
				mateTex.tex.LoadImage(setFarmTextureDl(dlImgPath, dlNullName));
				mateTex.mate = new Material (Shader.Find ("Custom/DiffuseZ"));
				Color c = mateTex.mate.color;
				// Only alpha is forced to 1; the material's default RGB is kept.
				mateTex.mate.color = new Color(c.r, c.g, c.b, 1.0f);
				mateTex.mate.mainTexture = mateTex.tex;
				gData.m_recMatTex.Add(mateTex);
			}
		}
		//インジケータOff
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	public void RequestObject(MainFarmBase parent, int id, int fieldNo, ItemKind kind, BuildItemKind buildItem, bool hFlip = false)
	{
	}

	/// <summary>
	/// 作物画像定義
	/// </summary>
	public void setInitCropName()
	{
		//インジケータOn
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// The indicator is shown and hidden even when the flag is already false and nothing is
		// built.
		if (cropInitFlag == true) {
			// The flag is cleared before the work, so a second call returns without rebuilding
			// even if this build fails part way.
			cropInitFlag = false;
			AppGameData gData = AppFunc.Instance ().getGameData ();
			AppUserData uData = AppFunc.Instance ().getUserData ();
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
		
			//ダウンロードしたインデックスを参照
			List<string> vList = new List<string> ();
			// Every crop path has the form crop_<7-digit id>_<stage>.png in this folder.
			string dlImgAtlasPath = Application.persistentDataPath + "/Texture/CROP/Farm/";

			//種、芽を読み込む為だけの配列に文字を格納
			foreach (string path in seedSproutName) {
				// The seed and sprout frames go first, so they always land in the first crop
				// atlas.
				vList.Add (dlImgAtlasPath + "crop_" + path + "_0.png");
				vList.Add (dlImgAtlasPath + "crop_" + path + "_1.png");
			}

			foreach (UserPutCrop pCrop in uData.m_putCrop) {
				//種、芽が被ったら除く
				bool flg = false;
				foreach (string path in vList) {
					// ToString("d7") zero-pads the id to seven digits, so id 123 becomes 0000123.
					// Any id already found in a path, including one of the seed/sprout ids, adds
					// nothing here, so a crop placed on several fields adds its frames once.
					if (path.Contains(pCrop.cropId.ToString("d7")))
						flg = true;
				}
				if (flg)
					continue;
				//種、芽以外を格納
				vList.Add(dlImgAtlasPath + "crop_" + pCrop.cropId.ToString("d7") + "_2.png");
				vList.Add(dlImgAtlasPath + "crop_" + pCrop.cropId.ToString("d7") + "_3.png");
			}

			foreach (UserHaveCrop pCrop in uData.m_haveCrop) {
				// Held crops add images only while the player still has seeds of them; a count of
				// 0 or below skips the crop.
				if(pCrop.seedNum <= 0)
					continue;
				//種、芽が被ったら除く
				bool flg = false;
				foreach (string path in vList) {
					if (path.Contains(pCrop.cropId.ToString("d7")))
						flg = true;
				}
				if (flg)
					continue;
				//種、芽以外を格納
				vList.Add(dlImgAtlasPath + "crop_" + pCrop.cropId.ToString("d7") + "_2.png");
				vList.Add(dlImgAtlasPath + "crop_" + pCrop.cropId.ToString("d7") + "_3.png");
			}

			int cur = 0;
			//種、芽を格納
			int len = cur;
			// The loop copies up to cropMaxCnt paths from the start of vList. Example: with 10
			// seed/sprout paths and 50 other crops (110 paths), all 110 go here and the second
			// list gets only null.png. With 200 paths, indices 0 to 129 go here and the rest go to
			// the second list.
			for (int n = 0; n < vList.Count - len; n++) {
				imagePathCrop_0.Add (vList [cur]);
				cur++;
				// n counts from 0, so the break after n reaches 129 leaves exactly 130 entries.
				if (n >= cropMaxCnt - 1)
					break;
			}

			//ダミーデータ。存在しないと保存できないみたい
			if (imagePathCrop_0.Count == 0)
				imagePathCrop_0.Add (dlImgAtlasPath + "null.png");

			//それ以外を格納
			len = cur;
			// cur continues from where the first list stopped, so the two lists never share a
			// path.
			for (int n = 0; n < vList.Count - len; n++) {
				imagePathCrop_1.Add (vList [cur]);
				cur++;
				if (n >= cropMaxCnt - 1)
					break;
			}
		
			//ダミーデータ。存在しないと保存できないみたい
			if (imagePathCrop_1.Count == 0)
				imagePathCrop_1.Add (dlImgAtlasPath + "null.png");
			// The first crop list is complete before loading begins, which setCropTextureDl relies
			// on because it falls back to imagePathCrop_0[0] for a missing file.
			texBase = new Texture2D[imagePathCrop_0.Count];
			for (int i = 0; i < imagePathCrop_0.Count; i++) {
				//アトラスにするテクスチャをダウンロード済みのファイル名から作成
				texBase [i] = new Texture2D (0, 0);
				texBase [i].LoadImage (setCropTextureDl (imagePathCrop_0 [i]));
			}
			// Same atlas steps as the effect atlas: pack with padding 1 up to 4096, wrap in a
			// DiffuseZ material, then destroy the scratch textures.
			texMainCrop_0 = new Texture2D (4096, 4096);
			rectUVsCrop_0 = texMainCrop_0.PackTextures (texBase, 1, 4096, true);
			baseMaterialCrop_0 = new Material (Shader.Find ("Custom/DiffuseZ"));
			baseMaterialCrop_0.mainTexture = texMainCrop_0;
			baseMaterialCrop_0.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			for (int i = 0; i < imagePathCrop_0.Count; i++) {
				Object.Destroy (texBase [i]);
				texBase [i] = null;
			}

			Rect[] rectUvs = new Rect[1];
			int[] imageNo = new int[1];
			rectUvs = CommonFunc.Instance ().getGUI3DRectArray (rectUVsCrop_0, imageNo);
			// The first crop template is built from imagePathCrop_0 and its atlas; the second is
			// built the same way below.
			noneObjCrop_0 = GUI3DTextureBase.Instantiate (0, new Vector3 (0.0f, 0.0f, 0.0f), rectUvs, imagePathCrop_0 [imageNo [0]], baseMaterialCrop_0, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			noneObjCrop_0.transform.parent = GUI.transform;
			noneObjCrop_0.GetComponent<GUI3DTextureBase> ().ChangeTextureRects (rectUvs);
			baseMaterialCrop_0 = noneObjCrop_0.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		
			//GUIオブジェクトを非表示
			noneObjCrop_0.SetActive (false);
		
		
			// texBase is reallocated for the second list; the first array's entries were already
			// destroyed and set to null.
			texBase = new Texture2D[imagePathCrop_1.Count];
			for (int i = 0; i < imagePathCrop_1.Count; i++) {
				//アトラスにするテクスチャをダウンロード済みのファイル名から作成
				texBase [i] = new Texture2D (0, 0);
				texBase [i].LoadImage (setCropTextureDl (imagePathCrop_1 [i]));
			}
			// Note that missing files in the second list also fall back to imagePathCrop_0[0],
			// because setCropTextureDl always reads its fallback from the first list.
			texMainCrop_1 = new Texture2D (4096, 4096);
			rectUVsCrop_1 = texMainCrop_1.PackTextures (texBase, 1, 4096, true);
			baseMaterialCrop_1 = new Material (Shader.Find ("Custom/DiffuseZ"));
			baseMaterialCrop_1.mainTexture = texMainCrop_1;
			baseMaterialCrop_1.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			for (int i = 0; i < imagePathCrop_1.Count; i++) {
				Object.Destroy (texBase [i]);
				texBase [i] = null;
			}

			rectUvs = new Rect[1];
			imageNo = new int[1];
			rectUvs = CommonFunc.Instance ().getGUI3DRectArray (rectUVsCrop_1, imageNo);
			noneObjCrop_1 = GUI3DTextureBase.Instantiate (0, new Vector3 (0.0f, 0.0f, 0.0f), rectUvs, imagePathCrop_1 [imageNo [0]], baseMaterialCrop_1, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			noneObjCrop_1.transform.parent = GUI.transform;
			noneObjCrop_1.GetComponent<GUI3DTextureBase> ().ChangeTextureRects (rectUvs);
			baseMaterialCrop_1 = noneObjCrop_1.GetComponentInChildren<MeshRenderer> ().sharedMaterial;
		
			//GUIオブジェクトを非表示
			noneObjCrop_1.SetActive (false);
		}
		//インジケータOff
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// オブジェクト画像定義
	/// </summary>
	public void setInitObjName()
	{
		//インジケータOn
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		// Same build-once guard as setInitCropName, using objectInitFlag.
		if(objectInitFlag == true)
		{
			objectInitFlag = false;
			AppGameData gData = AppFunc.Instance().getGameData();
			AppUserData uData = AppFunc.Instance().getUserData();
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

			//ダウンロードしたインデックスを参照
			List<string> vList = new List<string>();
			// Object paths have the form object_<7-digit id>.png, one image per object with no
			// stages.
			string dlImgAtlasPath = Application.persistentDataPath + "/Texture/OBJECT/Farm/";
			
			foreach(UserPutObject pObject in uData.m_putObject)
			{
				//同じ画像を片付ける
				bool flg = false;
				foreach(string path in vList)
				{
					// Substring match on the zero-padded id, so an object placed several times
					// adds one path.
					if(path.Contains(pObject.objectId.ToString("d7")))
						flg = true;
				}
				if(flg)
					continue;
				vList.Add(dlImgAtlasPath + "object_" + pObject.objectId.ToString("d7") + ".png");
			}

			foreach(UserHaveObject pObject in uData.m_haveObject) 
			{
				// Held objects contribute only while the player owns at least one.
				if(pObject.num <= 0)
					continue;
				//同じ画像を片付ける
				bool flg = false;
				foreach(string path in vList)
				{
					if(path.Contains(pObject.objectId.ToString("d7")))
						flg = true;
				}
				if(flg)
					continue;
				vList.Add(dlImgAtlasPath + "object_" + pObject.objectId.ToString("d7") + ".png");
			}

			int cur = 0;
			int len = cur;
			// The same chunking as for crops, with objectMaxCnt. Example: 80 distinct objects fill
			// 36, then 36, then 8 paths, and the fourth list gets only null.png.
			for(int n=0; n<vList.Count - len; n++)
			{
				imagePathObj_0.Add(vList[cur]);
				cur++;
				if(n >= objectMaxCnt - 1)
					break;
			}
			
			//ダミーデータ。存在しないと保存できないみたい
			if(imagePathObj_0.Count == 0)
				imagePathObj_0.Add(dlImgAtlasPath + "null.png");
			
			//それ以外を格納
			len = cur;
			// Each later chunk starts at cur, where the previous one stopped.
			for(int n=0; n<vList.Count - len; n++)
			{
				imagePathObj_1.Add(vList[cur]);
				cur++;
				if(n >= objectMaxCnt - 1)
					break;
			}
			
			//ダミーデータ。存在しないと保存できないみたい
			if(imagePathObj_1.Count == 0)
				imagePathObj_1.Add(dlImgAtlasPath + "null.png");
			
			//それ以外を格納
			len = cur;
			for(int n=0; n<vList.Count - len; n++)
			{
				imagePathObj_2.Add(vList[cur]);
				cur++;
				if(n >= objectMaxCnt - 1)
					break;
			}
			
			//ダミーデータ。存在しないと保存できないみたい
			if(imagePathObj_2.Count == 0)
				imagePathObj_2.Add(dlImgAtlasPath + "null.png");
			
			//それ以外を格納
			len = cur;
			for(int n=0; n<vList.Count - len; n++)
			{
				imagePathObj_3.Add(vList[cur]);
				cur++;
				if(n >= objectMaxCnt - 1)
					break;
			}
			
			//ダミーデータ。存在しないと保存できないみたい
			if(imagePathObj_3.Count == 0)
				imagePathObj_3.Add(dlImgAtlasPath + "null.png");
		
			// The first object list is complete before any image is loaded, so
			// setObjectTextureDl's fallback to imagePathObj_0[0] can read it.
			texBase = new Texture2D[imagePathObj_0.Count];
			for(int i=0; i<imagePathObj_0.Count; i++)
			{
				//アトラスにするテクスチャをダウンロード済みのファイル名から作成
				texBase[i] = new Texture2D(0,0);
				texBase[i].LoadImage(setObjectTextureDl(imagePathObj_0[i]));
			}
			texMainObj_0 = new Texture2D(4096, 4096);
			rectUVsObj_0 = texMainObj_0.PackTextures(texBase, 1, 4096, true);
			baseMaterialObj_0 = new Material(Shader.Find ("Custom/DiffuseZ"));
			baseMaterialObj_0.mainTexture = texMainObj_0;
			baseMaterialObj_0.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			for(int i=0; i<imagePathObj_0.Count; i++)
			{
				Object.Destroy(texBase[i]);
				texBase[i] = null;
			}
			
			Rect[] rectUvs = new Rect[1];
			int[] imageNo = new int[1];
			rectUvs = CommonFunc.Instance().getGUI3DRectArray(rectUVsObj_0, imageNo);
			// Each of the four object atlases gets its own hidden template, built the same way as
			// the crop ones.
			noneObjObj_0 = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUvs, imagePathObj_0[imageNo[0]], baseMaterialObj_0, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			noneObjObj_0.transform.parent = GUI.transform;
			noneObjObj_0.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvs);
			baseMaterialObj_0 = noneObjObj_0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			//GUIオブジェクトを非表示
			noneObjObj_0.SetActive(false);
			
			
			// The remaining three atlases repeat the first one's steps with their own list, rect
			// and material fields.
			texBase = new Texture2D[imagePathObj_1.Count];
			for(int i=0; i<imagePathObj_1.Count; i++)
			{
				//アトラスにするテクスチャをダウンロード済みのファイル名から作成
				texBase[i] = new Texture2D(0,0);
				texBase[i].LoadImage(setObjectTextureDl(imagePathObj_1[i]));
			}
			texMainObj_1 = new Texture2D(4096, 4096);
			rectUVsObj_1 = texMainObj_1.PackTextures(texBase, 1, 4096, true);
			baseMaterialObj_1 = new Material(Shader.Find ("Custom/DiffuseZ"));
			baseMaterialObj_1.mainTexture = texMainObj_1;
			baseMaterialObj_1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			for(int i=0; i<imagePathObj_1.Count; i++)
			{
				Object.Destroy(texBase[i]);
				texBase[i] = null;
			}
			
			rectUvs = new Rect[1];
			imageNo = new int[1];
			rectUvs = CommonFunc.Instance().getGUI3DRectArray(rectUVsObj_1, imageNo);
			noneObjObj_1 = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUvs, imagePathObj_1[imageNo[0]], baseMaterialObj_1, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			noneObjObj_1.transform.parent = GUI.transform;
			noneObjObj_1.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvs);
			baseMaterialObj_1 = noneObjObj_1.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			
			//GUIオブジェクトを非表示
			noneObjObj_1.SetActive(false);
			
			
			texBase = new Texture2D[imagePathObj_2.Count];
			for(int i=0; i<imagePathObj_2.Count; i++)
			{
				//アトラスにするテクスチャをダウンロード済みのファイル名から作成
				texBase[i] = new Texture2D(0,0);
				texBase[i].LoadImage(setObjectTextureDl(imagePathObj_2[i]));
			}
			texMainObj_2 = new Texture2D(4096, 4096);
			rectUVsObj_2 = texMainObj_2.PackTextures(texBase, 1, 4096, true);
			baseMaterialObj_2 = new Material(Shader.Find ("Custom/DiffuseZ"));
			baseMaterialObj_2.mainTexture = texMainObj_2;
			baseMaterialObj_2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			for(int i=0; i<imagePathObj_2.Count; i++)
			{
				Object.Destroy(texBase[i]);
				texBase[i] = null;
			}
			
			rectUvs = new Rect[1];
			imageNo = new int[1];
			rectUvs = CommonFunc.Instance().getGUI3DRectArray(rectUVsObj_2, imageNo);
			noneObjObj_2 = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUvs, imagePathObj_2[imageNo[0]], baseMaterialObj_2, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			noneObjObj_2.transform.parent = GUI.transform;
			noneObjObj_2.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvs);
			baseMaterialObj_2 = noneObjObj_2.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			
			//GUIオブジェクトを非表示
			noneObjObj_2.SetActive(false);
			
			texBase = new Texture2D[imagePathObj_3.Count];
			for(int i=0; i<imagePathObj_3.Count; i++)
			{
				//アトラスにするテクスチャをダウンロード済みのファイル名から作成
				texBase[i] = new Texture2D(0,0);
				texBase[i].LoadImage(setObjectTextureDl(imagePathObj_3[i]));
			}
			texMainObj_3 = new Texture2D(4096, 4096);
			rectUVsObj_3 = texMainObj_3.PackTextures(texBase, 1, 4096, true);
			baseMaterialObj_3 = new Material(Shader.Find ("Custom/DiffuseZ"));
			baseMaterialObj_3.mainTexture = texMainObj_3;
			baseMaterialObj_3.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			for(int i=0; i<imagePathObj_3.Count; i++)
			{
				Object.Destroy(texBase[i]);
				texBase[i] = null;
			}
			
			rectUvs = new Rect[1];
			imageNo = new int[1];
			rectUvs = CommonFunc.Instance().getGUI3DRectArray(rectUVsObj_3, imageNo);
			noneObjObj_3 = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rectUvs, imagePathObj_3[imageNo[0]], baseMaterialObj_3, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			noneObjObj_3.transform.parent = GUI.transform;
			noneObjObj_3.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rectUvs);
			baseMaterialObj_3 = noneObjObj_3.GetComponentInChildren<MeshRenderer>().sharedMaterial;
			
			//GUIオブジェクトを非表示
			noneObjObj_3.SetActive(false);
		}

		//インジケータOff
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
	}

	/// <summary>
	/// 基礎絨毯座標を計算
	/// </summary>
	public void calcFarmEffectPosition(GameObject obj)
	{
		// Only the first non-null collider is measured, so every field is assumed to share that
		// collider's scale.
		for(int i=0; i<parentBase.farmColliders.Length; i++){
			if(parentBase.farmColliders[i] == null)
				continue;
			GameObject col = parentBase.farmColliders[i];
			// Translate defaults to the object's own axes, so this moves it right and up by half
			// the collider's localScale. Example: a collider of scale (2, 1) shifts the object by
			// (1, 0.5).
			obj.transform.Translate(col.transform.localScale.x / 2.0f, col.transform.localScale.y / 2.0f, 0.0f);
			break;
		}
	}

	/// <summary>
	/// 作物絨毯座標を計算
	/// </summary>
	public void calcFarmCropPosition(GameObject obj)
	{
		//離す
		for(int i=0; i<parentBase.farmColliders.Length; i++){
			if(parentBase.farmColliders[i] == null)
				continue;
			GameObject col = parentBase.farmColliders[i];
			// Raises the quad by half its own height, then lowers it by a sixth of the collider's
			// height. Example: own height 3 and collider height 1.2 give +1.5 − 0.2 = +1.3.
			obj.transform.Translate(0, obj.transform.localScale.y / 2.0f, 0);
			obj.transform.Translate(0, -col.transform.localScale.y / 6.0f, 0);
			break;
		}
	}

	/// <summary>
	/// オブジェクト絨毯座標を計算
	/// </summary>
	public void calcFarmObjectPosition(GameObject obj)
	{
		//離す
		for(int i=0; i<parentBase.farmColliders.Length; i++){
			if(parentBase.farmColliders[i] == null)
				continue;
			GameObject col = parentBase.farmColliders[i];
			// Starting from the collider's centre, these two moves put the quad's bottom edge on
			// the collider's bottom edge, in localScale units.
			obj.transform.Translate(0, obj.transform.localScale.y / 2.0f, 0);
			obj.transform.Translate(0, -col.transform.localScale.y / 2.0f, 0);
			break;
		}
	}

	/// <summary>
	/// オブジェクト一段座標を計算
	/// </summary>
	public void calcFarmObjectBasePosition(GameObject obj)
	{
		//下を離す
		for(int i=0; i<parentBase.farmColliders.Length; i++){
			if(parentBase.farmColliders[i] == null)
				continue;
			GameObject col = parentBase.farmColliders[i];
			// The reverse of calcFarmObjectPosition: lowering by half its own height and raising
			// by half the collider's height puts the quad's top edge on the collider's top edge.
			obj.transform.Translate(0, -obj.transform.localScale.y / 2.0f, 0);
			obj.transform.Translate(0, col.transform.localScale.y / 2.0f, 0);
			break;
		}
	}

	/// <summary>
	/// エフェクト絨毯格納場所取得
	/// </summary>
	public int getEffectIdx(string imageName)
	{
		// Returns the first path containing the name as a substring; when none does, it returns 0,
		// the Image/null slot.
		int imageNo = 0;
		for(int i=0; i<imagePathEffects.Count; i++){
			if(imagePathEffects[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		return imageNo;
	}

	/// <summary>
	/// 作物絨毯格納場所取得
	/// </summary>
	public int getCropIdx(string imageName)
	{		
		// The index alone does not say which crop atlas it belongs to; callers pair it with
		// getCropListNo.
		int imageNo = 0;
		for(int i=0; i<imagePathCrop_0.Count; i++){
			if(imagePathCrop_0[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		if(imageNo != 0)
			return imageNo;
		
		for(int i=0; i<imagePathCrop_1.Count; i++){
			if(imagePathCrop_1[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		return imageNo;
	}

	/// <summary>
	/// 作物絨毯格納場所の番号　0：mtx 1：mtx_2
	/// </summary>
	public int getCropListNo(string imageName)
	{		
		// Returns 0 when the name is found in the first crop list, and 1 otherwise, whether or not
		// the second list holds it.
		int listNo = 0;
		bool flg = false;
		for(int i=0; i<imagePathCrop_0.Count; i++){
			if(imagePathCrop_0[i].Contains(imageName)){
				flg = true;
				break;
			}
		}
		if(flg)
			return listNo;

		listNo = 1;
		for(int i=0; i<imagePathCrop_1.Count; i++){
			if(imagePathCrop_1[i].Contains(imageName)){
				flg = true;
				break;
			}
		}
		return listNo;
	}

	/// <summary>
	/// オブジェクト絨毯格納場所取得
	/// </summary>
	public int getObjectIdx(string imageName)
	{		
		// Searches the four object lists in order and returns the index found in the first list
		// that yields a non-zero index; when nothing matches, the result is 0.
		int imageNo = 0;
		for(int i=0; i<imagePathObj_0.Count; i++){
			if(imagePathObj_0[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		if(imageNo != 0)
			return imageNo;
		
		for(int i=0; i<imagePathObj_1.Count; i++){
			if(imagePathObj_1[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		if(imageNo != 0)
			return imageNo;
		
		for(int i=0; i<imagePathObj_2.Count; i++){
			if(imagePathObj_2[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		if(imageNo != 0)
			return imageNo;
		
		for(int i=0; i<imagePathObj_3.Count; i++){
			if(imagePathObj_3[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		return imageNo;
	}

	/// <summary>
	/// オブジェクト絨毯格納場所の番号　0：mtx 1：mtx_2 2：mtx_3 3：mtx_4
	/// </summary>
	public int getObjectListNo(string imageName)
	{		
		// Returns the number (0 to 3) of the first object list holding the name; a name found in
		// none of them gives 3.
		int listNo = 0;
		bool flg = false;
		for(int i=0; i<imagePathObj_0.Count; i++){
			if(imagePathObj_0[i].Contains(imageName)){
				flg = true;
				break;
			}
		}
		if(flg)
			return listNo;
		
		listNo = 1;
		for(int i=0; i<imagePathObj_1.Count; i++){
			if(imagePathObj_1[i].Contains(imageName)){
				flg = true;
				break;
			}
		}
		if(flg)
			return listNo;
		
		listNo = 2;
		for(int i=0; i<imagePathObj_2.Count; i++){
			if(imagePathObj_2[i].Contains(imageName)){
				flg = true;
				break;
			}
		}
		if(flg)
			return listNo;
		
		listNo = 3;
		for(int i=0; i<imagePathObj_3.Count; i++){
			if(imagePathObj_3[i].Contains(imageName)){
				flg = true;
				break;
			}
		}
		return listNo;
	}

	/// <summary>
	/// 家絨毯格納場所取得
	/// </summary>
	public int getHouseIdx(string imageName)
	{
		// Unmatched names give 0, the null.png slot added first by setInitHouseName.
		int imageNo = 0;
		for(int i=0; i<imagePathHouse.Count; i++){
			if(imagePathHouse[i].Contains(imageName)){
				imageNo = i;
				break;
			}
		}
		return imageNo;
	}
	/// <summary>
	/// ファーム作物画像差し替えを行う
	/// </summary>
	public byte[] setCropTextureDl(string imgPath)
	{
		//1.0.6 テクスチャを全て取得しているわけではないので柔軟にnullを返す
		if(!System.IO.File.Exists(imgPath))
			return CommonFunc.Instance().LoadBin(imagePathCrop_0[0]);	
		// LoadBin receives the requested path when the file exists, otherwise the first entry of
		// the first crop list.
		return CommonFunc.Instance().LoadBin(imgPath);
	}

	/// <summary>
	/// ファームオブジェクト画像差し替えを行う
	/// </summary>
	public byte[] setObjectTextureDl(string imgPath)
	{		
		//1.0.6 テクスチャを全て取得しているわけではないので柔軟にnullを返す
		if(!System.IO.File.Exists(imgPath))
			return CommonFunc.Instance().LoadBin(imagePathObj_0[0]);
		// Missing object files fall back to the first entry of the first object list, which may
		// itself be a real object image rather than null.png.
		return CommonFunc.Instance().LoadBin(imgPath);
	}

	/// <summary>
	/// ファーム家画像差し替えを行う
	/// </summary>
	public byte[] setHouseTextureDl(string imgPath)
	{		
		//1.0.6 テクスチャを全て取得しているわけではないので柔軟にnullを返す
		if(!System.IO.File.Exists(imgPath))
			return CommonFunc.Instance().LoadBin(imagePathHouse[0]);
		// Falls back to imagePathHouse[0], the null.png entry.
		return CommonFunc.Instance().LoadBin(imgPath);
	}

	/// <summary>
	/// ファームイメージ画像差し替えを行う
	/// </summary>
	public byte[] setFarmTextureDl(string imgPath, string nullPath)
	{
		// Unlike the three methods above, the fallback path is supplied by the caller rather than
		// read from a list.
		if(!System.IO.File.Exists(imgPath))
			return CommonFunc.Instance().LoadBin(nullPath);
		return CommonFunc.Instance().LoadBin(imgPath);
	}

	/// <summary>
	/// 作物画像差し替え
	/// </summary>
	public void changeCropImage(MainFarmBase parent, int id, int growth, int fieldNo)
	{
		// Swaps the image shown on an existing field quad to the given growth stage, loading it
		// into the shared cache synchronously if needed.
		AppGameData gData = AppFunc.Instance().getGameData();
		
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		AppCrop appData = gData.getCropData(id);

		//ダウンロードしたインデックスを参照
		string dlImgAtlasPath = Application.persistentDataPath + "/Texture/CROP/Farm/";
		string dlNullName = Application.persistentDataPath + "/Texture/CROP/Farm/null.png";
			
		//画像取得
		string imageName = CommonFunc.getCropAnimationId(id, growth);
		string dlImgPath = dlImgAtlasPath + imageName + ".png";
			
		bool flg = false;
		foreach(RecycleMateTex recycle in gData.m_recMatTex)
		{
			if(recycle.itemName != imageName)
				continue;
			flg = true;
			break;
		}
		//キャッシュされていなかったら
		if(!flg)
		{
			RecycleMateTex mateTex = new RecycleMateTex();
			mateTex.itemName = imageName;
			mateTex.path = dlImgPath;
			mateTex.tex = new Texture2D(0, 0);
			// The load goes through parent.farmNoneAnimation rather than this instance.
			mateTex.tex.LoadImage( parent.farmNoneAnimation.setFarmTextureDl(dlImgPath, dlNullName));
			mateTex.mate = new Material (Shader.Find ("Custom/DiffuseZ"));
			Color c = mateTex.mate.color;
			mateTex.mate.color = new Color(c.r, c.g, c.b, 1.0f);
			mateTex.mate.mainTexture = mateTex.tex;
			gData.m_recMatTex.Add(mateTex);
		}

		// After the cache step above the entry always exists, so this loop always finds it and
		// applies it.
		foreach(RecycleMateTex recycle in gData.m_recMatTex)
		{
			if(recycle.itemName != imageName)
				continue;
			
			parent.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeMaterialTexture(recycle.tex, recycle.mate);
			parent.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			// The quad is first sized to the texture's pixel size times the component's ratio,
			// keeping the image's aspect. Example: a 128×256 texture with ratio 0.01 gives 1.28 by
			// 2.56.
			float scaleX = (float)recycle.tex.width * (float)parent.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ratio;
			float scaleY = (float)scaleX * ((float)recycle.tex.height / (float)recycle.tex.width);
			parent.farmObjImages[fieldNo].transform.localScale = new Vector3(scaleX, scaleY, parent.farmObjImages[fieldNo].transform.localScale.z);
			// The factor is this field's collider width divided by the width of field_0. Example:
			// collider width 2 and picture width 200 give 0.01.
			scaleX = (float)parent.farmColliders[fieldNo].transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
			// Both axes are divided by m_ScaleGUI and multiplied by factor × 2, so with m_ScaleGUI
			// 1 the 1.28 × 2.56 quad becomes 0.0256 × 0.0512.
			parent.farmObjImages[fieldNo].transform.localScale = new Vector3(parent.farmObjImages[fieldNo].transform.localScale.x / gData.m_ScaleGUI * scaleX * 2, parent.farmObjImages[fieldNo].transform.localScale.y / gData.m_ScaleGUI * scaleX * 2, 1.0f);
			// The quad's mesh collider is turned off, so the field's own collider is left to
			// receive input.
			parent.farmObjImages[fieldNo].GetComponent<MeshCollider>().enabled = false;
			// The quad is centred on this field's collider in x and y, keeping its own z, before
			// the crop offset is applied.
			parent.farmObjImages[fieldNo].transform.position = new Vector3(parent.farmColliders[fieldNo].transform.position.x, parent.farmColliders[fieldNo].transform.position.y, parent.farmObjImages[fieldNo].transform.position.z);
			calcFarmCropPosition(parent.farmObjImages[fieldNo]);
			break;
		}
	}

	public static FarmNoneAnimation Instantiate(MainFarmBase parent)
	{
		// Creates a new GameObject under the parent's GUI node, adds this component, runs Init and
		// returns the component.
		GameObject obj = new GameObject("FarmNoneAnimation");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<FarmNoneAnimation>();
		obj.GetComponent<FarmNoneAnimation>().Init(parent);
		return obj.GetComponent<FarmNoneAnimation>();
	}

	/// <summary>
	/// インスタンス化時に呼ばれます
	/// </summary>
	public void Init(MainFarmBase parent)
	{
		// Must run before any set* builder or placement call, because those use these lists,
		// parentBase and GUI.
		parentBase = parent;
		AppGameData gData = AppFunc.Instance().getGameData();
		imagePathEffects = new List<string>();
		imagePathCrop_0 = new List<string>();
		imagePathCrop_1 = new List<string>();
		imagePathObj_0 = new List<string>();
		imagePathObj_1 = new List<string>();
		imagePathObj_2 = new List<string>();
		imagePathObj_3 = new List<string>();
		imagePathHouse = new List<string>();
		// Both flags start true, so the first setInitCropName and setInitObjName calls after Init
		// build their atlases.
		cropInitFlag = true;
		objectInitFlag = true;
		//GUI関連
		GUI = new GameObject("GUI");
		GUI.transform.parent = parent.GUI.transform;
	}

	/// <summary>
	/// アトラス化したファーム前後画像配置
	/// </summary>
	public static GameObject Instantiate(string animeName, GameObject gameObject, MainFarmBase parent, List<string> imagePaths, Rect[] rectUVs, Material baseMaterial, float depth = 0.001f)
	{
		// Places one effect image from an atlas over gameObject and parents it to the farm.
		AppGameData gData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		// The index always comes from imagePathEffects, so imagePaths and rectUVs must be the
		// effect atlas's list and rects for the slot to match.
		int imageNo = parent.farmNoneAnimation.getEffectIdx(animeName);
		Rect[] rUvAnime = new Rect[1];
		int[] vImage = { imageNo };
		rUvAnime = CommonFunc.Instance().getGUI3DRectArray(rectUVs, vImage);
		//gObjectだけでは拡大率がイメージに依存してしまうので、いったん抜いて計算。。
		GameObject obj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, imagePaths[vImage[0]], baseMaterial, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
		Vector3 position = gameObject.transform.position;
		// The quad takes gameObject's position, moved back along z by depth (0.001 by default) so
		// it stacks apart from what is already there.
		obj.transform.position = new Vector3(position.x, position.y, position.z - depth);
		// Same sizing rule as changeCropImage: gameObject's width over the field_0 picture width,
		// times 2, divided by m_ScaleGUI.
		float scaleY = gameObject.transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
		obj.transform.localScale = new Vector3(obj.transform.localScale.x / gData.m_ScaleGUI * scaleY * 2.0f, obj.transform.localScale.y / gData.m_ScaleGUI * scaleY * 2.0f, 1.0f);
		obj.GetComponent<MeshCollider>().enabled = false;
		// Effects get the half-collider right-and-up shift rather than the crop or object offsets.
		parent.farmNoneAnimation.calcFarmEffectPosition(obj);

		//空ゲームオブジェクトのとして管理
		obj.transform.parent = parent.transform;
		return obj;
	}

	/// <summary>
	/// 成長段階に伴って作物前後画像配置
	/// </summary>
	public static GameObject Instantiate(int id, int growth, GameObject gameObject, MainFarmBase parent)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();		
		AppCrop appData = gData.getCropData(id);
		// A placeholder that is destroyed and replaced below; the cache step always creates the
		// entry, so the returned object is always the textured quad.
		GameObject crop = new GameObject("none");
			
		//ダウンロードしたインデックスを参照
		string dlImgAtlasPath = Application.persistentDataPath + "/Texture/CROP/Farm/";
		string dlNullName = Application.persistentDataPath + "/Texture/CROP/Farm/null.png";
			
		//画像取得
		string imageName = CommonFunc.getCropAnimationId(id, growth);
		string dlImgPath = dlImgAtlasPath + imageName + ".png";

		bool flg = false;
		foreach(RecycleMateTex recycle in gData.m_recMatTex)
		{
			if(recycle.itemName != imageName)
				continue;
			flg = true;
			break;
		}
		//キャッシュされていなかったら
		if(!flg)
		{
			RecycleMateTex mateTex = new RecycleMateTex();
			mateTex.itemName = imageName;
			mateTex.path = dlImgPath;
			mateTex.tex = new Texture2D(0, 0);
			mateTex.tex.LoadImage( parent.farmNoneAnimation.setFarmTextureDl(dlImgPath, dlNullName));
			mateTex.mate = new Material (Shader.Find ("Custom/DiffuseZ"));
			Color c = mateTex.mate.color;
			mateTex.mate.color = new Color(c.r, c.g, c.b, 1.0f);
			mateTex.mate.mainTexture = mateTex.tex;
			gData.m_recMatTex.Add(mateTex);
		}

		foreach(RecycleMateTex recycle in gData.m_recMatTex)
		{
			if(recycle.itemName != imageName)
				continue;
			Rect[] rUvAnime = new Rect[1];
			// A full 0-to-1 UV rect, because cached crop images are single textures, not atlas
			// slots.
			rUvAnime[0] = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
			Object.Destroy(crop);
			crop = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, recycle.path, recycle.mate, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
			break;
		}
		Vector3 position = gameObject.transform.position;
		crop.transform.position = new Vector3(position.x, position.y, position.z);
		// Sizing and positioning follow the effect overload, except that z is left unchanged and
		// the crop offset is used.
		float scaleY = gameObject.transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
		crop.transform.localScale = new Vector3(crop.transform.localScale.x / gData.m_ScaleGUI * scaleY * 2.0f, crop.transform.localScale.y / gData.m_ScaleGUI * scaleY * 2.0f, 1.0f);
		crop.GetComponent<MeshCollider>().enabled = false;
		parent.farmNoneAnimation.calcFarmCropPosition(crop);
		
		//空ゲームオブジェクトのとして管理
		crop.transform.parent = parent.transform;
		return crop;
	}

	/// <summary>
	/// アトラス化したファームオブジェクト配置
	/// </summary>
	public static GameObject Instantiate(int id, GameObject gameObject, MainFarmBase parent, bool tempFlag = false)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();		
		//GUI関連
		Rect[] rUvAnime = new Rect[1];
		int[] vImage;
		string imageName = string.Empty;
		// The atlas lookup uses the id held in the object data record, zero-padded to seven
		// digits.
		AppObject appData = gData.getObjectData(id);

		imageName = appData.id.ToString("d7");

		GameObject obj;
		// The slot index and list number come from two separate searches, and the index is used in
		// whichever atlas the list number picks.
		int imageNo = parent.farmNoneAnimation.getObjectIdx(imageName);
		int listNo = parent.farmNoneAnimation.getObjectListNo(imageName);
		rUvAnime = new Rect[1];
		vImage = new int[1]{ imageNo };
		// Each branch uses the rects, path list and shared material of one object atlas; the final
		// else also catches names found in no list.
		if(listNo == 0){
			rUvAnime = CommonFunc.Instance().getGUI3DRectArray(parent.farmNoneAnimation.rectUVsObj_0, vImage);
			obj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, parent.farmNoneAnimation.imagePathObj_0[vImage[0]], parent.farmNoneAnimation.baseMaterialObj_0, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
		}
		else if(listNo == 1)
		{
			rUvAnime = CommonFunc.Instance().getGUI3DRectArray(parent.farmNoneAnimation.rectUVsObj_1, vImage);
			obj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, parent.farmNoneAnimation.imagePathObj_1[vImage[0]], parent.farmNoneAnimation.baseMaterialObj_1, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
		}
		else if(listNo == 2)
		{
			rUvAnime = CommonFunc.Instance().getGUI3DRectArray(parent.farmNoneAnimation.rectUVsObj_2, vImage);
			obj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, parent.farmNoneAnimation.imagePathObj_2[vImage[0]], parent.farmNoneAnimation.baseMaterialObj_2, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
		}
		else {
			rUvAnime = CommonFunc.Instance().getGUI3DRectArray(parent.farmNoneAnimation.rectUVsObj_3, vImage);
			obj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, parent.farmNoneAnimation.imagePathObj_3[vImage[0]], parent.farmNoneAnimation.baseMaterialObj_3, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
		}
		Vector3 position = gameObject.transform.position;
		obj.transform.position = new Vector3(position.x, position.y, position.z);
		float scaleY = gameObject.transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
		obj.transform.localScale = new Vector3(obj.transform.localScale.x / gData.m_ScaleGUI * scaleY * 2.0f, obj.transform.localScale.y / gData.m_ScaleGUI * scaleY * 2.0f, 1.0f);
		obj.GetComponent<MeshCollider>().enabled = false;
		// Objects sit with their bottom edge on the collider's bottom edge.
		parent.farmNoneAnimation.calcFarmObjectPosition(obj);
		//空ゲームオブジェクトのとして管理
		obj.transform.parent = parent.transform;
		return obj;
	}

	/// <summary>
	/// アトラス化したファーム家配置
	/// </summary>
	public static GameObject Instantiate(SexEnum sex, int grade, FarmType farmType, GameObject gameObject, MainFarmBase parent)
	{
		// Places a house image from the house atlas, choosing one of two building types from the
		// SexEnum value.
		AppGameData gData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> msDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		//GUI関連
		Rect[] rUvAnime = new Rect[1];
		int[] vImage;
		string imageName = string.Empty;

		// A value equal to 0 picks the first building type; any other value picks the second.
		CommonFunc.Instance().debugLog(sex);
		//納屋
		if(sex == 0)
			imageName = "01700" + grade.ToString("d2");
		//搾乳室
		else
			imageName = "01800" + grade.ToString("d2");
		CommonFunc.Instance().debugLog(imageName);
		// Example: grade 1 formats as 01, giving 0170001, which matches object_0170001.png at
		// index 2 of imagePathHouse; an unlisted grade gives index 0, the null.png slot.
		int imageNo = parent.farmNoneAnimation.getHouseIdx(imageName);
		rUvAnime = new Rect[1];
		vImage = new int[1]{ imageNo };
		rUvAnime = CommonFunc.Instance().getGUI3DRectArray(parent.farmNoneAnimation.rectUVsHouse, vImage);
		GameObject obj = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), rUvAnime, parent.farmNoneAnimation.imagePathHouse[vImage[0]], parent.farmNoneAnimation.baseMaterialHouse, gData.m_ScaleGUI, msDown, GUIDefine.GUIAnchor.MiddleCenter, true, -1);
		Vector3 position = gameObject.transform.position;
		obj.transform.position = new Vector3(position.x, position.y, position.z);
		float scaleY = gameObject.transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
		obj.transform.localScale = new Vector3(obj.transform.localScale.x / gData.m_ScaleGUI * scaleY * 2.0f, obj.transform.localScale.y / gData.m_ScaleGUI * scaleY * 2.0f, 1.0f);
		obj.GetComponent<MeshCollider>().enabled = false;
		parent.farmNoneAnimation.calcFarmObjectPosition(obj);
		//空ゲームオブジェクトのとして管理
		obj.transform.parent = parent.transform;
		return obj;
	}

	/// <summary>
	/// 成長段階に伴って作物前後画像配置
	/// </summary>
	public void RequestCrop(MainFarmBase parent, int id, int growth, int fieldNo)
	{
		//画像
		string imageName = CommonFunc.getCropAnimationId(id, growth);
		// Shows a crop stage on field fieldNo at once if the image is cached, otherwise starts an
		// asynchronous load that applies it later.
		string dlImgAtlasPath = Application.persistentDataPath + "/Texture/CROP/Farm/";
		string dlImgPath = "file://" + dlImgAtlasPath + "/" + imageName + ".png";
		
		AppGameData gData = AppFunc.Instance().getGameData();
		bool flg = false;
		foreach(RecycleMateTex recycle in gData.m_recMatTex)
		{
			if(recycle.itemName != imageName)
				continue;
			flg = true;
			// The cached texture and material are applied with the same sizing and placement steps
			// as changeCropImage, but through parentBase.
			parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeMaterialTexture(recycle.tex, recycle.mate);
			parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			float scaleX = (float)recycle.tex.width * (float)parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ratio;
			float scaleY = (float)scaleX * ((float)recycle.tex.height / (float)recycle.tex.width);
			parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(scaleX, scaleY, parentBase.farmObjImages[fieldNo].transform.localScale.z);
			scaleX = (float)parentBase.farmColliders[fieldNo].transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
			parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x / gData.m_ScaleGUI * scaleX * 2, parentBase.farmObjImages[fieldNo].transform.localScale.y / gData.m_ScaleGUI * scaleX * 2, 1.0f);
			parentBase.farmObjImages[fieldNo].GetComponent<MeshCollider>().enabled = false;
			parentBase.farmObjImages[fieldNo].transform.position = new Vector3(parentBase.farmColliders[fieldNo].transform.position.x, parentBase.farmColliders[fieldNo].transform.position.y, parentBase.farmObjImages[fieldNo].transform.position.z);
			calcFarmCropPosition(parentBase.farmObjImages[fieldNo]);
			break;
		}
		if(!flg)
		{
			// On a cache miss nothing changes on screen until the coroutine finishes, and the
			// cache key is the bare image name without a path.
			StartCoroutine(CacheTextureLoad(dlImgPath, imageName, fieldNo));
		}
	}

	/// <summary>
	/// オブジェクト画像配置
	/// </summary>
	public void RequestObject(MainFarmBase parent, int id, int fieldNo, bool hFlip = false)
	{
		//画像
		string imageName = "object_" + id.ToString("d7");
		string dlImgAtlasPath = Application.persistentDataPath + "/Texture/OBJECT/Farm/";
		string dlPath = "file://" + dlImgAtlasPath + "/" + imageName + ".png";
		AppGameData gData = AppFunc.Instance().getGameData();
		bool flg = false;
		
		foreach(RecycleMateTex recycle in gData.m_recMatTex)
		{
			if(recycle.itemName != imageName)
				continue;
			flg = true;
			parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeMaterialTexture(recycle.tex, recycle.mate);
			parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
			float scaleX = (float)recycle.tex.width * (float)parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ratio;
			float scaleY = (float)scaleX * ((float)recycle.tex.height / (float)recycle.tex.width);
			parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(scaleX, scaleY, parentBase.farmObjImages[fieldNo].transform.localScale.z);
			scaleX = (float)parentBase.farmColliders[fieldNo].transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
			parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x / gData.m_ScaleGUI * scaleX * 2, parentBase.farmObjImages[fieldNo].transform.localScale.y / gData.m_ScaleGUI * scaleX * 2, 1.0f);
			parentBase.farmObjImages[fieldNo].GetComponent<MeshCollider>().enabled = false;
			parentBase.farmObjImages[fieldNo].transform.position = new Vector3(parentBase.farmColliders[fieldNo].transform.position.x, parentBase.farmColliders[fieldNo].transform.position.y, parentBase.farmObjImages[fieldNo].transform.position.z);
			calcFarmObjectPosition(parentBase.farmObjImages[fieldNo]);

			//左右反転する場合
			if(hFlip)
			{
				// The sign of x scale is set to match hFlip (negative when mirrored, positive
				// otherwise), so repeated calls never toggle the image back and forth.
				if(parentBase.farmObjImages[fieldNo].transform.localScale.x > 0)
					parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x * -1.0f, parentBase.farmObjImages[fieldNo].transform.localScale.y, parentBase.farmObjImages[fieldNo].transform.localScale.z);
			}
			else
			{
				if(parentBase.farmObjImages[fieldNo].transform.localScale.x < 0)
					parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x * -1.0f, parentBase.farmObjImages[fieldNo].transform.localScale.y, parentBase.farmObjImages[fieldNo].transform.localScale.z);
			}
			break;
		}
		if(!flg)
		{
			// objFlg true makes the coroutine place the image as an object, and hFlip is passed on
			// for mirroring.
			StartCoroutine(CacheTextureLoad(dlPath, imageName, fieldNo, hFlip, true));
		}
	}

	/// <summary>
	/// Loads one image by URL and then caches and applies it to field fieldNo; the crop or object
	/// placement is chosen by objFlg.
	/// </summary>
	public IEnumerator CacheTextureLoad(string path, string itemName, int fieldNo, bool hFlip = false, bool objFlg = false)
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		// The shared m_asynCount counter is raised here and lowered exactly once on both the error
		// and the success path, so other code can wait until it returns to its prior value.
		AppManager.GetAppManager().m_asynCount++;
		using(WWW www = new WWW(path))
		{
			// Execution resumes here on a later frame, once the request has finished or failed.
			yield return www;
			
			// On error nothing is cached or applied and the field keeps its previous image.
			if(www.error != null)
			{
				CommonFunc.Instance().debugLog("error:" + www.error + ":" + path);
				//アセット取ろうにも取れない状態
				AppManager.GetAppManager().m_asynCount--;
			}
			else
			{
				Texture2D texture = www.texture;
				//キャッシュされていなかったら
				if(itemName == string.Empty)
				{
					CommonFunc.Instance().debugLog("none:" + path);
				}
				else if(texture != null)
				{
					// The cache is checked again because another load for the same name may have
					// finished while this one was waiting.
					bool flg = false;
					foreach(RecycleMateTex recycle in gData.m_recMatTex)
					{
						if(recycle.itemName != itemName)
							continue;
						flg = true;
						break;
					}
					if(!flg)
					{
						RecycleMateTex rec = new RecycleMateTex();
						rec.itemName = itemName;
						rec.path = path;
						rec.tex = texture;
						rec.mate = new Material (Shader.Find ("Custom/DiffuseZ"));
						Color c = rec.mate.color;
						rec.mate.color = new Color(c.r, c.g, c.b, 1.0f);
						rec.mate.mainTexture = rec.tex;
						gData.m_recMatTex.Add(rec);
					}
					foreach(RecycleMateTex recycle in gData.m_recMatTex)
					{
						if(recycle.itemName != itemName)
							continue;
						// Applies the image with the same sizing and centring as RequestCrop and
						// RequestObject.
						parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeMaterialTexture(recycle.tex, recycle.mate);
						parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ChangeTexture(0);
						float scaleX = (float)recycle.tex.width * (float)parentBase.farmObjImages[fieldNo].GetComponent<GUI3DTextureBase>().ratio;
						float scaleY = (float)scaleX * ((float)recycle.tex.height / (float)recycle.tex.width);
						parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(scaleX, scaleY, parentBase.farmObjImages[fieldNo].transform.localScale.z);
						scaleX = (float)parentBase.farmColliders[fieldNo].transform.localScale.x / CommonFunc.GetPictureWidth("Image/effect/tex/field_0");
						parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x / gData.m_ScaleGUI * scaleX * 2, parentBase.farmObjImages[fieldNo].transform.localScale.y / gData.m_ScaleGUI * scaleX * 2, 1.0f);
						parentBase.farmObjImages[fieldNo].GetComponent<MeshCollider>().enabled = false;
						parentBase.farmObjImages[fieldNo].transform.position = new Vector3(parentBase.farmColliders[fieldNo].transform.position.x, parentBase.farmColliders[fieldNo].transform.position.y, parentBase.farmObjImages[fieldNo].transform.position.z);
						//作物
						if(!objFlg)
						{
							// Crops get the crop offset only; no mirroring is applied to them.
							calcFarmCropPosition(parentBase.farmObjImages[fieldNo]);
						}
						//オブジェクト
						else
						{
							calcFarmObjectPosition(parentBase.farmObjImages[fieldNo]);
							// Only when hFlip is set is the x scale made negative; when it is not
							// set, the scale is left as the sizing steps above produced it.
							if(hFlip)
							{
								if(hFlip)
								{
									if(parentBase.farmObjImages[fieldNo].transform.localScale.x > 0)
										parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x * -1.0f, parentBase.farmObjImages[fieldNo].transform.localScale.y, parentBase.farmObjImages[fieldNo].transform.localScale.z);
								}
								else
								{
									if(parentBase.farmObjImages[fieldNo].transform.localScale.x < 0)
										parentBase.farmObjImages[fieldNo].transform.localScale = new Vector3(parentBase.farmObjImages[fieldNo].transform.localScale.x * -1.0f, parentBase.farmObjImages[fieldNo].transform.localScale.y, parentBase.farmObjImages[fieldNo].transform.localScale.z);
								}
							}
						}
						break;
					}
					
				}
				else
				{
					
					CommonFunc.Instance().debugLog("null");
				}
				// The success path lowers the counter here after all branches, including an empty
				// item name or a null texture.
				AppManager.GetAppManager().m_asynCount--;
			}
			www.Dispose();
		}
	}

}
