/*
 * Builds and positions the GameObjects that draw farm cells, crops, placed objects and houses, and
 * keeps the per-cell collider array parent.farmColliders matched to each object's footprint. Each
 * static Instantiate loads the FarmObject prefab, stores it in the caller's image array and
 * attaches this component through Init. When animationFlag is 0, it destroys that prefab and puts
 * a non-animated object at the same position. Cells are numbered two ways: FieldNo is x + y *
 * width_max_count on the visual grid, and FieldId is the cell's index in m_appMyFarm or
 * m_appCoupleFarm, chosen by m_selectFarmType. ConvertFieldNoToPosition maps a cell to an
 * isometric world position, and the collider helpers rebuild a width by height block of cells
 * starting at the base cell.
 */
using UnityEngine;

public class FarmObjectImage : MonoBehaviour {
	/// <summary>
	/// Visual grid index (x + y * width_max_count) of the cell this image sits on.
	/// </summary>
	public int FieldNo;
	/// <summary>
	/// Index in the current farm's cell list, -1 when Init finds no match, or the grid index itself
	/// for houses.
	/// </summary>
	public int FieldId;

	public MainFarmBase parentMainFarm { get; set; }
	/// <summary>
	/// Copied from parent.fieldAdjustRatio in Init and used as the x and y scale of animated
	/// images.
	/// </summary>
	public float widthRatio { get; set; }
	/// <summary>
	/// Set by Init: the crop id for crops, the house grade for houses, and -1 otherwise.
	/// </summary>
	public int id{ get; set; }

	/// <summary>
	/// Copies parentMainFarm, widthRatio, FieldNo, id and FieldId into a newly constructed
	/// instance.
	/// </summary>
	public FarmObjectImage clone()
	{
		FarmObjectImage farmObjectImage = new FarmObjectImage();

		farmObjectImage.parentMainFarm = parentMainFarm;
		farmObjectImage.widthRatio = widthRatio;
		farmObjectImage.FieldNo = FieldNo;
		farmObjectImage.id = id;
		farmObjectImage.FieldId = FieldId;
		
		return farmObjectImage;
	}

	/// <summary>
	/// Overwrites this instance's five values with those of data.
	/// </summary>
	public void clone(FarmObjectImage data)
	{
		parentMainFarm = data.parentMainFarm;
		widthRatio = data.widthRatio;
		FieldNo = data.FieldNo;
		id = data.id;
		FieldId = data.FieldId;
	}
	
	// 畑作成
	public static GameObject Instantiate(int setFieldNo, UserField field, float offsetX, float offsetY, MainFarmBase parent, GameObject[] fieldImages, FarmType type) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GameObject GO = (GameObject)Instantiate (UnityEngine.Resources.Load ("Prefab/FarmObject")) as GameObject;

		// The slot is filled at once so the non-animated branch can destroy the prefab through it.
		// Names are zero-padded to three digits, so cell 7 becomes fieldObj_007.
		fieldImages [setFieldNo] = GO;
		(GO as GameObject).name = "fieldObj_" + setFieldNo.ToString ("d3");

		// Couple farms use their own field animation asset, and every other farm type shares the
		// first one.
		if(type != FarmType.Couple) {
			(GO).GetComponent<SsSprite>().Animation = (Instantiate(Resources.Load("Image/effect/ani/assets/field_anime_1_ssa")) as SsAnimation);
		}
		else {
			(GO).GetComponent<SsSprite>().Animation = (Instantiate(Resources.Load("Image/effect/ani/assets/field_2_anime_1_ssa")) as SsAnimation);
		}

		GO.AddComponent ("FarmObjectImage");
		(GO).GetComponent<FarmObjectImage> ().Init (setFieldNo, offsetX, offsetY, parent);

		// With animation off, the prefab is replaced by a FarmNoneAnimation object built on this
		// cell's collider. Init runs with noneAnime true so it leaves scale and position alone,
		// and the saved position is then restored.
		if (appGameData.m_animationSetting.animationFlag == 0) {
			Vector3 savepos = (GO as GameObject).transform.position;
			Destroy (GO as GameObject);
			Destroy (fieldImages [setFieldNo]);
			GO = FarmNoneAnimation.Instantiate ("field_0", parent.farmColliders [setFieldNo], parent, parent.farmNoneAnimation.imagePathEffects, parent.farmNoneAnimation.rectUVsEffects, parent.farmNoneAnimation.baseMaterialEffects, 0f);
			fieldImages [setFieldNo] = (GO as GameObject);
			(GO as GameObject).AddComponent ("FarmObjectImage");
			(GO).GetComponent<FarmObjectImage> ().Init (setFieldNo, offsetX, offsetY, parent, -1, null, true);
			(GO as GameObject).transform.position = savepos;
		}

		return GO;
	}

	public static GameObject Instantiate(int setFieldNo, UserPutCrop crop, float offsetX, float offsetY, MainFarmBase parent, GameObject[] objImages) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GameObject GO = (GameObject) Instantiate(Resources.Load("Prefab/FarmObject")) as GameObject;
		objImages[setFieldNo] = GO;
		(GO as GameObject).name = "cropObj_" + setFieldNo.ToString("d3");
		GO.AddComponent("FarmObjectImage");
		(GO).GetComponent<FarmObjectImage>().Init (setFieldNo, offsetX, offsetY, parent, crop.cropId);

		AppCrop cropData = appGameData.getCropData(crop.cropId);
		int image_no = 0;
		// rate picks one of four growth images: below 0.3 gives 0, below 0.6 gives 1, below 1
		// gives 2, and 1 or more gives 3. For example, a rate of 0.45 gives image 1.
		float rate = crop.growth / crop.maxGrowth;
		if(rate < 0.3f)
		{
			image_no = 0;
		}
		else if(rate < 0.6f)
		{
			image_no = 1;
		}
		else if(rate < 1f)
		{
			image_no = 2;
		}
		else
		{
			image_no = 3;
		}

		// In animated mode a FarmImageData component loads the picture. Otherwise the prefab is
		// replaced by a GUI3DTextureBase quad using the full UV rect and the Image/null texture,
		// and farmNoneAnimation then requests the crop picture for this cell.
		if (appGameData.m_animationSetting.animationFlag == 1) {
			// 処理画像初期化
			GO.AddComponent("FarmImageData");
			GO.GetComponent<FarmImageData>().RequestCrop(parent, crop.cropId, image_no, setFieldNo, ItemKind.Crop, BuildItemKind.CROP,false);
		}
		else {
			Vector3 savepos = (GO as GameObject).transform.position;
			Destroy (GO as GameObject);
			Destroy (objImages [setFieldNo]);

			GUIDefine.OnMouseDelegate<GUI3DTextureBase> l_OnMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();

			Rect[] rectUVs = new Rect[1]{new Rect(0,0,1,1)};
			Material baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
				
			GO = GUI3DTextureBase.Instantiate(0, Vector3.zero, rectUVs, "Image/null", baseMaterial, appGameData.m_ScaleGUI, l_OnMouse);
			
			objImages [setFieldNo] = (GO as GameObject);
			(GO as GameObject).AddComponent ("FarmObjectImage");
			(GO).GetComponent<FarmObjectImage> ().Init (setFieldNo, offsetX, offsetY, parent, -1, null, true);
			(GO as GameObject).transform.position = savepos;
			parent.farmNoneAnimation.RequestCrop (parent, crop.cropId, image_no, setFieldNo);
		}

		return GO;
	}

	/// <summary>
	/// dateleColliderFlg true builds colliders over the whole footprint, and false only on the base
	/// cell. Callers pass the placement check result here.
	/// </summary>
	public static GameObject Instantiate(int setFieldNo, UserPutObject obj, float offsetX, float offsetY, MainFarmBase parent, GameObject[] objImages, bool dateleColliderFlg = true, bool tempFlag = false) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		GameObject GO = (GameObject) Instantiate(Resources.Load("Prefab/FarmObject")) as GameObject;
		objImages[setFieldNo] = GO;
		(GO as GameObject).name = "objObj_" + setFieldNo.ToString("d3");
		GO.AddComponent ("FarmObjectImage");
		(GO).GetComponent<FarmObjectImage> ().Init (setFieldNo, offsetX, offsetY, parent);

		// The flip is passed to the image request in both modes.
		if (appGameData.m_animationSetting.animationFlag == 1) {
			// 処理画像初期化
			GO.AddComponent ("FarmImageData");
			GO.GetComponent<FarmImageData> ().RequestObject (parent, obj.objectId, setFieldNo, ItemKind.Object, BuildItemKind.OBJECT, obj.ReversalFlag);
		}
		else {
			Vector3 savepos = (GO as GameObject).transform.position;
			Destroy (GO as GameObject);
			Destroy (objImages [setFieldNo]);
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> l_OnMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase> ();
			
			Rect[] rectUVs = new Rect[1]{new Rect(0,0,1,1)};
			Material baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
			

			GO = GUI3DTextureBase.Instantiate(0, Vector3.zero, rectUVs, "Image/null", baseMaterial, appGameData.m_ScaleGUI, l_OnMouse);
			
			objImages [setFieldNo] = (GO as GameObject);
			(GO as GameObject).AddComponent ("FarmObjectImage");
			(GO).GetComponent<FarmObjectImage> ().Init (setFieldNo, offsetX, offsetY, parent, -1, null, true);
			(GO as GameObject).transform.position = savepos;
			parent.farmNoneAnimation.RequestObject (parent, obj.objectId, setFieldNo, obj.ReversalFlag);
			// In the non-animated path a flip is shown by the sign of localScale.x, negative when
			// ReversalFlag is set and positive otherwise. A scale that already has the right sign
			// is kept.
			if (obj.ReversalFlag) {
				if ((GO as GameObject).transform.localScale.x > 0) {
					(GO as GameObject).transform.localScale = new Vector3 ((GO as GameObject).transform.localScale.x * -1, (GO as GameObject).transform.localScale.y, (GO as GameObject).transform.localScale.z);
				}
			}
			else {
				if ((GO as GameObject).transform.localScale.x < 0) {
					(GO as GameObject).transform.localScale = new Vector3 ((GO as GameObject).transform.localScale.x * -1, (GO as GameObject).transform.localScale.y, (GO as GameObject).transform.localScale.z);
				}
			}
		}

		// コライダー設定
		setObjectCollider(setFieldNo, obj, parent, dateleColliderFlg);

		return GO;
	}

	/// <summary>
	/// Rebuilds the colliders an object occupies. Existing colliders on those cells are destroyed
	/// first and their array slots reused.
	/// </summary>
	public static void setObjectCollider(int setFieldNo, UserPutObject obj, MainFarmBase parent, bool dateleColliderFlg = true) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppObject setObjData = AppManager.GetAppManager().appGameData.getObjectData(obj.objectId);
		
		// 設定時のオブジェクトデータのサイズを取得
		int setObjSizeX = setObjData.sizeX;
		int setObjSizeY = setObjData.sizeY;
		// A flipped object swaps width and height, so sizeX 2 and sizeY 3 become 3 cells wide and
		// 2 tall.
		if (obj.ReversalFlag) {
			setObjSizeX = setObjData.sizeY;
			setObjSizeY = setObjData.sizeX;
		}
		
		// dataNo is the farm-list index of the base cell, found by matching x + y *
		// width_max_count. It stays 0 when no cell matches.
		int dataNo = 0;
		if(appGameData.m_selectFarmType != FarmType.Couple) {
			for (int i = 0; i < appGameData.m_appMyFarm.Count; i++) {
				int colFieldNo = appGameData.m_appMyFarm[i].x + (appGameData.m_appMyFarm[i].y * parent.width_max_count);
				if(setFieldNo == colFieldNo)
				{
					dataNo = i;
					break;
				}
			}
		}
		else {
			for (int i = 0; i < appGameData.m_appCoupleFarm.Count; i++) {
				int colFieldNo = appGameData.m_appCoupleFarm[i].x + (appGameData.m_appCoupleFarm[i].y * parent.width_max_count);
				if(setFieldNo == colFieldNo)
				{
					dataNo = i;
					break;
				}
			}
		}

		if (dateleColliderFlg) {
			for (int y=0; y<setObjSizeY; y++) {
				for (int x=0; x<setObjSizeX; x++) {
					// Cells are addressed relative to the base cell: with width_max_count 10, base
					// 23 and a 2 by 2 footprint this gives cells 23, 24, 33 and 34. Each new
					// collider receives its x, y offset, the base cell and dataNo.
					int setColFieldNo = setFieldNo + x + y * parent.width_max_count;
					Destroy (parent.farmColliders [setColFieldNo]);
					
					parent.farmColliders [setColFieldNo] = FarmCollider.Instantiate (obj, parent, parent.farmColliders, x, y, setFieldNo, dataNo);
					
					parent.farmColliders [setColFieldNo].transform.parent = parent.parentColliders.transform;
				}
			}
		} else {
			// Single-cell mode covers only the base cell and is used for an object that failed its
			// placement check.
			int setColFieldNo = setFieldNo;
			int x = 0;
			int y = 0;
			
			Destroy (parent.farmColliders [setColFieldNo]);
			
			parent.farmColliders [setColFieldNo] = FarmCollider.Instantiate (obj, parent, parent.farmColliders, x, y, setFieldNo, dataNo);
			
			parent.farmColliders [setColFieldNo].transform.parent = parent.parentColliders.transform;
		}
	}

	/// <summary>
	/// Undoes setObjectCollider over the full footprint by putting a plain collider, created with
	/// false, on every covered cell. The flip must be the one the colliders were built with,
	/// because it sets the footprint size.
	/// </summary>
	public static void deleteObjectColliders(int setFieldNo, UserPutObject obj, MainFarmBase parent) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppObject setObjData = AppManager.GetAppManager().appGameData.getObjectData(obj.objectId);
		
		// 設定時のオブジェクトデータのサイズを取得
		int setObjSizeX = setObjData.sizeX;
		int setObjSizeY = setObjData.sizeY;
		if (obj.ReversalFlag) {
			setObjSizeX = setObjData.sizeY;
			setObjSizeY = setObjData.sizeX;
		}
		
		int dataNo = 0;
		if(appGameData.m_selectFarmType != FarmType.Couple) {
			for (int i = 0; i < appGameData.m_appMyFarm.Count; i++) {
				int colFieldNo = appGameData.m_appMyFarm[i].x + (appGameData.m_appMyFarm[i].y * parent.width_max_count);
				if(setFieldNo == colFieldNo)
				{
					dataNo = i;
					break;
				}
			}
		}
		else {
			for (int i = 0; i < appGameData.m_appCoupleFarm.Count; i++) {
				int colFieldNo = appGameData.m_appCoupleFarm[i].x + (appGameData.m_appCoupleFarm[i].y * parent.width_max_count);
				if(setFieldNo == colFieldNo)
				{
					dataNo = i;
					break;
				}
			}
		}

		for (int y=0; y<setObjSizeY; y++) {
			for (int x=0; x<setObjSizeX; x++) {
				int setColFieldNo = setFieldNo + x + y * parent.width_max_count;
				Destroy (parent.farmColliders [setColFieldNo]);
				
				parent.farmColliders [setColFieldNo] = FarmCollider.Instantiate (setColFieldNo, false, parent, parent.farmColliders);
				
				parent.farmColliders [setColFieldNo].transform.parent = parent.parentColliders.transform;
			}
		}
	}

	/// <summary>
	/// Resets only the base cell, matching the single collider built for an object in error.
	/// </summary>
	public static void deleteObjectOneCollider(int setFieldNo, UserPutObject obj, MainFarmBase parent) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		AppObject setObjData = AppManager.GetAppManager().appGameData.getObjectData(obj.objectId);
		
		int dataNo = 0;
		if(appGameData.m_selectFarmType != FarmType.Couple) {
			for (int i = 0; i < appGameData.m_appMyFarm.Count; i++) {
				int colFieldNo = appGameData.m_appMyFarm[i].x + (appGameData.m_appMyFarm[i].y * parent.width_max_count);
				if(setFieldNo == colFieldNo)
				{
					dataNo = i;
					break;
				}
			}
		}
		else {
			for (int i = 0; i < appGameData.m_appCoupleFarm.Count; i++) {
				int colFieldNo = appGameData.m_appCoupleFarm[i].x + (appGameData.m_appCoupleFarm[i].y * parent.width_max_count);
				if(setFieldNo == colFieldNo)
				{
					dataNo = i;
					break;
				}
			}
		}
		int setColFieldNo = setFieldNo;
		
		Destroy (parent.farmColliders [setColFieldNo]);
		
		parent.farmColliders [setColFieldNo] = FarmCollider.Instantiate (setColFieldNo, false, parent, parent.farmColliders);
		
		parent.farmColliders [setColFieldNo].transform.parent = parent.parentColliders.transform;
	}

	/// <summary>
	/// Colliders are set before the image is requested. The image resource number is 170000 for a
	/// male owner and 180000 otherwise, plus the grade, so a grade 2 house of a non-male owner uses
	/// 180002.
	/// </summary>
	public static GameObject Instantiate(int setFieldNo, UserHouse obj, AppFarmHouse house, FarmOwnerUser own, float offsetX, float offsetY, MainFarmBase parent, GameObject[] objImages) {
		AppGameData appGameData = AppFunc.Instance().getGameData();

		GameObject GO = (GameObject) Instantiate(Resources.Load("Prefab/FarmObject")) as GameObject;
		objImages[setFieldNo] = GO;
		(GO as GameObject).name = "houseObj_" + setFieldNo.ToString("d3");
		GO.AddComponent("FarmObjectImage");
		(GO).GetComponent<FarmObjectImage>().Init (setFieldNo, offsetX, offsetY, parent, obj.grade, house);
		// コライダー設定
		setHouseCollider(setFieldNo, obj, house, parent);

		// 画像要求データ作成
		int resourceNo = 0;
		if ((int)own.sex == (int)SexEnum.Man) {
			resourceNo = 170000;
		}
		else {
			resourceNo = 180000;
		}
		resourceNo += obj.grade;

		if (appGameData.m_animationSetting.animationFlag == 1) {
			// 処理画像初期化
			GO.AddComponent ("FarmImageData");
			GO.GetComponent<FarmImageData> ().RequestHouse (parent, resourceNo, setFieldNo, ItemKind.Object, BuildItemKind.OBJECT);
		}
		else {
			Vector3 savepos = (GO as GameObject).transform.position;
			Destroy (GO as GameObject);
			Destroy (objImages [setFieldNo]);
			// Non-animated houses are built by FarmNoneAnimation from sex, grade and farm type.
			// They are placed again by calcFarmObjectPosition after the saved position is
			// restored.
			GO = FarmNoneAnimation.Instantiate(own.sex, obj.grade, appGameData.m_selectFarmType, parent.farmColliders[setFieldNo], parent);
			objImages [setFieldNo] = (GO as GameObject);
			(GO as GameObject).AddComponent ("FarmObjectImage");
			(GO).GetComponent<FarmObjectImage> ().Init (setFieldNo, offsetX, offsetY, parent, -1, null, true);
			(GO as GameObject).transform.position = savepos;
			parent.farmNoneAnimation.calcFarmObjectPosition(GO as GameObject);
		}

		return GO;
	}

	/// <summary>
	/// Houses always cover a fixed 3 by 3 block from the base cell, and each collider gets both its
	/// own cell number and the base cell number.
	/// </summary>
	public static void setHouseCollider(int setFieldNo, UserHouse obj, AppFarmHouse house, MainFarmBase parent) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		
		for (int y=0; y<3; y++) {
			for (int x=0; x<3; x++) {
				int setColFieldNo = setFieldNo + x + y * parent.width_max_count;
				Destroy (parent.farmColliders [setColFieldNo]);
				//家の場合は自分のファームから設定フィールドNoを取得
				parent.farmColliders [setColFieldNo] = FarmCollider.Instantiate (obj, house, parent, parent.farmColliders, x, y, setColFieldNo, setFieldNo);
				parent.farmColliders [setColFieldNo].transform.parent = parent.parentColliders.transform;
			}
		}
	}
	
	// Use this for initialization
	void Init (int setFieldNo, float offsetX, float offsetY, MainFarmBase parent, int setId = -1, AppFarmHouse house = null, bool noneAnime = false) {
		FieldNo = setFieldNo;
		widthRatio = parent.fieldAdjustRatio;
		id = setId;
		parentMainFarm = parent;

		// Scale and position are set only for animated images, and non-animated objects keep what
		// their builder gave them.
		if (noneAnime == false) {
			this.transform.localScale = new Vector3 (widthRatio, widthRatio, 1f);
		}

		if (noneAnime == false) {
			this.transform.position = ConvertFieldNoToPosition (FieldNo, offsetX, offsetY, parentMainFarm, house);
		}
		// After parenting to the farm, the farm's world x and y are added to localPosition, so the
		// image is offset once more by the farm's position.
		this.transform.parent = parentMainFarm.transform;
		if (noneAnime == false) {
			this.transform.localPosition = new Vector3 (this.transform.localPosition.x + parentMainFarm.transform.position.x, this.transform.localPosition.y + parentMainFarm.transform.position.y, this.transform.localPosition.z);
		}

		AppGameData appGameData = AppFunc.Instance().getGameData();

		// FieldId becomes the farm-list index of setFieldNo, or -1 when none matches. For houses
		// it is setFieldNo unchanged.
		int dataNo = -1;
		if(house == null) {
			if(appGameData.m_selectFarmType != FarmType.Couple) {
				for (int i = 0; i < appGameData.m_appMyFarm.Count; i++) {
					int colFieldNo = appGameData.m_appMyFarm[i].x + (appGameData.m_appMyFarm[i].y * parent.width_max_count);
					if(setFieldNo == colFieldNo)
					{
						dataNo = i;
						break;
					}
				}
			}
			else {
				for (int i = 0; i < appGameData.m_appCoupleFarm.Count; i++) {
					int colFieldNo = appGameData.m_appCoupleFarm[i].x + (appGameData.m_appCoupleFarm[i].y * parent.width_max_count);
					if(setFieldNo == colFieldNo)
					{
						dataNo = i;
						break;
					}
				}
			}
			FieldId = dataNo;
		}
		else {
			FieldId = setFieldNo;
		}
	}
	
	
	/// <summary>
	/// Unlike Init, an unmatched fieldNo falls back to list index 0 here.
	/// </summary>
	public static Vector3 ConvertFieldNoToPosition(int fieldNo, float offsetX, float offsetY, MainFarmBase parentFarm, AppFarmHouse house = null, int moveX = 0, int moveY = 0) {
		AppGameData appGameData = AppFunc.Instance().getGameData();
		// fieldNo（見た目の番号）からFieldId（見た目以外の情報の番号）へ変換
		int FieldId = 0;
		if(appGameData.m_selectFarmType != FarmType.Couple) {
			for (int i = 0; i < appGameData.m_appMyFarm.Count; i++) {
				int colFieldNo = appGameData.m_appMyFarm[i].x + (appGameData.m_appMyFarm[i].y * parentFarm.width_max_count);
				if(fieldNo == colFieldNo)
				{
					FieldId = i;
					break;
				}
			}
		}
		else {
			for (int i = 0; i < appGameData.m_appCoupleFarm.Count; i++) {
				int colFieldNo = appGameData.m_appCoupleFarm[i].x + (appGameData.m_appCoupleFarm[i].y * parentFarm.width_max_count);
				if(fieldNo == colFieldNo)
				{
					FieldId = i;
					break;
				}
			}
		}

		// Houses use their own stored x and y plus moveX and moveY instead of the farm list.
		int setX = 0;
		int setY = 0;
		// FieldId(見た目以外の情報を格納したインデックス)からXとYを取得
		if(appGameData.m_selectFarmType != FarmType.Couple) {
			if(house == null) {
				setX = AppManager.GetAppManager().appGameData.m_appMyFarm[FieldId].x;
				setY = AppManager.GetAppManager().appGameData.m_appMyFarm[FieldId].y;
			}
			else {
				setX = house.x + moveX;
				setY = house.y + moveY;
			}
		}
		else {
			if(house == null) {
				setX = AppManager.GetAppManager().appGameData.m_appCoupleFarm[FieldId].x;
				setY = AppManager.GetAppManager().appGameData.m_appCoupleFarm[FieldId].y;
			}
			else {
				setX = house.x + moveX;
				setY = house.y + moveY;
			}
		}

		// The farm's x and y position is subtracted inside the formula and added back on return,
		// so it cancels. This gives x = (setY - setX) * w / 2 + offsetX * w, y = (setX + setY) * h
		// / 2 - offsetY * h and z = 1.1 * setX + 0.1 * setY, where w and h are the scaled tile
		// size. For setX 2, setY 1, w 2, h 1 and zero offsets the result is (-1, 1.5, 2.3).
		float tile_width = parentFarm.fieldWidth * parentFarm.fieldAdjustRatio;
		float tile_height = parentFarm.fieldHeight * parentFarm.fieldAdjustRatio;
		Vector3 tilePosition = 
			new Vector3 (-((setX*tile_width/2)-(setY*tile_width/2)-(offsetX*tile_width)+parentFarm.transform.position.x),
			             -((setX*-(tile_height/2)-setY*tile_height/2)+(offsetY*tile_height)+parentFarm.transform.position.y),
			             -((setX * -(0.1f)-setY * 0.1f) - setX));
		return new Vector3 (tilePosition.x + parentFarm.transform.position.x, tilePosition.y + parentFarm.transform.position.y, tilePosition.z);
	}
	
	/// <summary>
	/// Replaces the sprite animation of the image at this component's own FieldNo in objImages.
	/// </summary>
	public void setImage(SsAnimation setImage, GameObject[] objImages) {
		objImages [FieldNo].GetComponent<SsSprite> ().Animation = setImage;
	}

	/// <summary>
	/// Requests the crop picture for stage growth, through this object's FarmImageData when
	/// animated and through farmNoneAnimation otherwise.
	/// </summary>
	public void setImage(MainFarmBase parent, int id, int growth, int fieldNo, ItemKind kind, BuildItemKind buildItem, GameObject[] objImages) {
		AppGameData appGameData = AppFunc.Instance ().getGameData ();

		if (appGameData.m_animationSetting.animationFlag == 1) {
			base.GetComponent<FarmImageData> ().RequestCrop (parent, id, growth, fieldNo, kind, buildItem);
		} else {
			Vector3 savepos = objImages [fieldNo].transform.position;
			parent.farmNoneAnimation.RequestCrop (parent, id, growth, fieldNo);
		}
	}
}
