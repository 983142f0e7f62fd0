/*
 * Applies player edits to placed farm objects (removal, placement, flipping and moving). Each edit
 * updates the user's list appUserData.m_putObject, the image array parentFarm.farmObjImages and
 * the per-cell colliders of the MainFarmBase passed in. Each edit asks CommonFunc.checkPutObject
 * whether the object fits. That answer, setFlag, decides whether a full footprint or only the
 * base-cell collider is torn down or built, and whether setErrorObjectFieldIdNo records or clears
 * the farm's error slot. Each edit ends by re-sorting the drawing order and refreshing the grid
 * overlay, after the data has changed.
 */
using UnityEngine;



/// <summary>
/// 設置オブジェクト操作関係の処理クラス
/// </summary>
public class FarmObjectAction : MonoBehaviour {

	public Color OBJECT_COLOR_DEFAULT = new Color(0.5f, 0.5f, 0.5f, 1);
	public Color OBJECT_COLOR_ERROR = new Color(1, 0.5f, 0.5f, 1);

	/// <summary>
	/// 畑オブジェクト削除計算
	/// </summary>
	public void calcObjectRemove(MainFarmBase parentFarm, int baseFieldId, int fieldNo, int baseFieldNo)
	{
		AppUserData appUserData = AppFunc.Instance().getUserData();
		AppGameData appGameData = AppFunc.Instance().getGameData();

		// 削除オブジェクト情報取得
		UserPutObject deleteObj = appUserData.getPutObjectFieldId(baseFieldId, appUserData.m_putObject);

		// 削除オブジェクトデータ取得
		AppObject appObject = appGameData.getObjectData(deleteObj.objectId);

		//画像描画削除
		Destroy(parentFarm.farmObjImages[baseFieldNo]);
		// Emptying the slot right after Destroy means later code sees no image here, even though
		// Unity only removes the GameObject at the end of the frame.
		parentFarm.farmObjImages[baseFieldNo] = null;

		// 反転削除前チェック
		bool setFlag = CommonFunc.Instance().checkPutObject(deleteObj.objectId, deleteObj.ReversalFlag, baseFieldId);
		CommonFunc.Instance().debugLog(setFlag);
		// The check runs while the object is still in the list and keeps its current flip, so it
		// matches how its colliders were built: the whole footprint when it fitted, only the base
		// cell when it was in error.
		if (setFlag) {
			// コライダー削除
			FarmObjectImage.deleteObjectColliders(baseFieldNo, deleteObj, parentFarm);
		}
		else {
			// 1個コライダ削除
			FarmObjectImage.deleteObjectOneCollider(baseFieldNo, deleteObj, parentFarm);
		}

		// エラーIDNo初期化
		setErrorObjectFieldIdNo(parentFarm, true, deleteObj.objectId, baseFieldId, baseFieldNo);

		// FarmObject情報削除
		for(int i=appUserData.m_putObject.Count-1;i>=0;i--)
		{
			// Scans from the end and stops at the first match, so exactly one entry with this
			// fieldId is removed even if several exist.
			if(appUserData.m_putObject[i].fieldId != baseFieldId)
				continue;
			appUserData.m_putObject.RemoveAt(i);
			break;
		}

		// 表示並び更新
		parentFarm.calcFarmObjectSort();
		
		// グリッドモード初期化
		parentFarm.clearObjectGrid();

		// グリッド表示（赤着色）
		CommonFunc.Instance().setObjectErrorGridView(baseFieldId, true, parentFarm);
	}

	/// <summary>
	/// 畑オブジェクト設置計算
	/// </summary>
	public void calcObjectSetup(MainFarmBase parentFarm, int fieldNo, int fieldId, int objectId)
	{
		AppUserData appUserData = AppFunc.Instance().getUserData();
		AppGameData appGameData = AppFunc.Instance().getGameData();

		CommonFunc.Instance().debugLog(fieldNo);
		CommonFunc.Instance().debugLog(fieldId);
		CommonFunc.Instance().debugLog(objectId);

		// アドオンオブジェクトデータ取得
		AppObject appObject = appGameData.getObjectData(objectId);

		// FarmObject情報生成
		UserPutObject newObj = new UserPutObject();
		// The new entry starts unflipped, with the catalogue size sizeX by sizeY and the current
		// user as owner.
		newObj.setFieldId(fieldId);
		newObj.setObjectId(objectId);
		newObj.setReversalFlag(false);
		newObj.w = appObject.sizeX;
		newObj.h = appObject.sizeY;
		newObj.ownerId = appUserData.m_user.id;

		// FarmObject情報登録
		appUserData.m_putObject.Add(newObj);

		// 反転前チェック
		bool setFlag = CommonFunc.Instance().checkPutObject(newObj.objectId, newObj.ReversalFlag, fieldId);
		// The entry was added to m_putObject before this check ran. A false result keeps it in the
		// list but marks it below as the farm's error object, and Instantiate then builds only its
		// base-cell collider.
		CommonFunc.Instance().debugLog(setFlag);

		// エラーIDNo初期化
		setErrorObjectFieldIdNo(parentFarm, setFlag, newObj.objectId, fieldId, fieldNo);

		// 画像生成
		parentFarm.farmObjImages[fieldNo] = FarmObjectImage.Instantiate(fieldNo, newObj, parentFarm.offsetX, parentFarm.offsetY, parentFarm, parentFarm.farmObjImages, setFlag);
		// 親を登録
		parentFarm.farmObjImages[fieldNo].transform.parent = parentFarm.parentObject.transform;

		// 表示並び更新
		parentFarm.calcFarmObjectSort();

		// グリッド表示
		CommonFunc.Instance().setObjectGridView(fieldId, objectId, newObj.ReversalFlag, setFlag, parentFarm);

		// グリッド表示（赤着色）
		CommonFunc.Instance().setObjectErrorGridView(fieldId, setFlag, parentFarm);
	}

	/// <summary>
	/// 畑オブジェクト反転計算
	/// </summary>
	public void calcObjectReverce(MainFarmBase parentFarm, int baseFieldId, int fieldNo, int baseFieldNo)
	{
		AppUserData appUserData = AppFunc.Instance().getUserData();
		AppGameData appGameData = AppFunc.Instance().getGameData();

		// Stays false unless the list entry for baseFieldId is found, and then takes the new flip
		// state that drives the sprite and the grid overlay.
		bool reverse = false;
		// ベースパネルの持つオブジェクト情報取得
		UserPutObject baseObj = appUserData.getPutObjectFieldId(baseFieldId, appUserData.m_putObject);
		AppObject appObject = appGameData.getObjectData(baseObj.objectId);

		// 反転削除前のチェック
		bool setFlag = CommonFunc.Instance().checkPutObject(baseObj.objectId, baseObj.ReversalFlag, baseFieldId);
		CommonFunc.Instance().debugLog(setFlag);

		// Colliders are removed before the flag is toggled, because a flipped object swaps width
		// and height and the removal must use the shape the colliders were built with.
		if (setFlag) {
			// コライダー削除
			FarmObjectImage.deleteObjectColliders(baseFieldNo, baseObj, parentFarm);
		}
		else {
			// 1個のコライダ削除
			FarmObjectImage.deleteObjectOneCollider(baseFieldNo, baseObj, parentFarm);
		}
		
		// 反転フラグ値反転
		baseObj.setReversalFlag(!baseObj.ReversalFlag);

		// 反転フィールド情報設定
		for(int i=0; i<appUserData.m_putObject.Count; i++)
		{
			// Writes the toggled object back into its own slot in the list.
			if(appUserData.m_putObject[i].fieldId != baseFieldId)
				continue;
			appUserData.m_putObject[i] = baseObj;
			reverse = baseObj.ReversalFlag;
			break;
		}

		// 反転画像設定
		if (appGameData.m_animationSetting.animationFlag == 1) {
			// Animated images flip through SsSprite.hFlip.
			parentFarm.farmObjImages[baseFieldNo].GetComponent<SsSprite> ().hFlip = reverse;
		}
		else {
			// Without animation, the sign of localScale.x is forced to match the flip, so
			// repeating a state changes nothing: a scale.x of 1.2 with reverse true becomes -1.2,
			// and a second call leaves it at -1.2.
			Vector3 scale = parentFarm.farmObjImages[baseFieldNo].transform.localScale;
			if (reverse) {
				if (parentFarm.farmObjImages [baseFieldNo].transform.localScale.x > 0) {
					parentFarm.farmObjImages [baseFieldNo].transform.localScale = new Vector3 (scale.x * -1, scale.y, scale.z);
				}
			}
			else {
				if (parentFarm.farmObjImages [baseFieldNo].transform.localScale.x < 0) {
					parentFarm.farmObjImages [baseFieldNo].transform.localScale = new Vector3 (scale.x * -1, scale.y, scale.z);
				}
			}
		}

		// 反転補正後のチェック
		setFlag = CommonFunc.Instance().checkPutObject(baseObj.objectId, baseObj.ReversalFlag, baseFieldId);
		// This second check uses the toggled flip, so the error slot and the rebuilt colliders
		// below follow the swapped footprint.
		CommonFunc.Instance().debugLog(setFlag);

		// エラーIDNo初期化
		setErrorObjectFieldIdNo(parentFarm, setFlag, baseObj.objectId, baseFieldId, baseFieldNo);

		// コライダー再生成
		FarmObjectImage.setObjectCollider(baseFieldNo, baseObj, parentFarm, setFlag);

		// 表示並び更新
		parentFarm.calcFarmObjectSort();

		// グリッド表示
		CommonFunc.Instance().setObjectGridView(baseFieldId, parentFarm.selectActionObjectId, reverse, setFlag, parentFarm);

		// グリッド表示（赤着色）
		CommonFunc.Instance().setObjectErrorGridView(baseFieldId, setFlag, parentFarm);
	}

	/// <summary>
	/// 畑オブジェクト移動計算
	/// </summary>
	public void calcObjectMove(MainFarmBase parentFarm, int befFieldId, int befFieldNo, int aftFieldId, int aftFieldNo)
	{
		AppUserData appUserData = AppFunc.Instance().getUserData();
		AppGameData appGameData = AppFunc.Instance().getGameData();

		// ベースパネルの持つオブジェクト情報取得
		UserPutObject baseObj = appUserData.getPutObjectFieldId(befFieldId, appUserData.m_putObject);

		// アドオンオブジェクトデータ取得
		AppObject appObject = appGameData.getObjectData(baseObj.objectId);

		// 移動削除前チェック
		bool setFlag = CommonFunc.Instance().checkPutObject(baseObj.objectId, baseObj.ReversalFlag, befFieldId);
		CommonFunc.Instance().debugLog(setFlag);

		//画像、コライダー削除
		Destroy(parentFarm.farmObjImages[befFieldNo]);
		// The footprint used for collider removal is still the pre-move field and flip.
		parentFarm.farmObjImages[befFieldNo] = null;

		if (setFlag) {
			// コライダー削除
			FarmObjectImage.deleteObjectColliders(befFieldNo, baseObj, parentFarm);
		}
		else {
			// 1個のコライダ削除
			FarmObjectImage.deleteObjectOneCollider(befFieldNo, baseObj, parentFarm);
		}

		// FarmObject情報書き換え
		for(int i=0;i<appUserData.m_putObject.Count;i++)
		{
			// Only fieldId changes, while objectId and the flip carry over. baseObj is re-read
			// from the list so the later calls use the stored entry.
			if(appUserData.m_putObject[i].fieldId != befFieldId)
				continue;
			baseObj = appUserData.m_putObject[i];
			baseObj.setFieldId(aftFieldId);
			appUserData.m_putObject[i] = baseObj;
			break;
		}

		// 反転前のチェック
		setFlag = CommonFunc.Instance().checkPutObject(baseObj.objectId, baseObj.ReversalFlag, aftFieldId);
		// setFlag is recomputed at the destination and decides whether Instantiate builds full or
		// single-cell colliders there.
		CommonFunc.Instance().debugLog(setFlag);

		// エラーIDNo初期化
		setErrorObjectFieldIdNo(parentFarm, setFlag, baseObj.objectId, aftFieldId, aftFieldNo);

		// 画像生成
		parentFarm.farmObjImages[aftFieldNo] = FarmObjectImage.Instantiate(aftFieldNo, baseObj, parentFarm.offsetX, parentFarm.offsetY, parentFarm, parentFarm.farmObjImages, setFlag);
		// 親を登録
		parentFarm.farmObjImages[aftFieldNo].transform.parent = parentFarm.parentObject.transform;

		// 表示並び更新
		parentFarm.calcFarmObjectSort();

		// グリッド表示
		CommonFunc.Instance().setObjectGridView(aftFieldId, baseObj.objectId, baseObj.ReversalFlag, setFlag, parentFarm);

		// グリッド表示（赤着色）
		CommonFunc.Instance().setObjectErrorGridView(aftFieldId, setFlag, parentFarm);
	}

	/// <summary>
	/// エラーIDNo設定
	/// </summary>
	public void setErrorObjectFieldIdNo(MainFarmBase parentFarm, bool setFlag, int objectId, int fieldId, int fieldNo)
	{
		// A failed check records the object and both cell indices as the farm's one error object,
		// overwriting any earlier one. A passing check resets all three to -1, which means no
		// error.
		if (!setFlag) {
			parentFarm.errorObjectId = objectId;
			parentFarm.errorFieldId = fieldId;
			parentFarm.errorFieldNo = fieldNo;
		} else {
			parentFarm.errorObjectId = -1;
			parentFarm.errorFieldId = -1;
			parentFarm.errorFieldNo = -1;
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
