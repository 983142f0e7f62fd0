/*
 * Builds the tap targets of a farm grid: each static Instantiate overload loads the FarmCollider
 * prefab, adds one role component (Field, Soil, Crop, InstallObject or HouseObject), stores the
 * new object in the shared colliders array at its cell number, names it after that cell and then
 * calls the matching Init. Cell numbers are x + y * parent.width_max_count, with x and y taken
 * from the my-farm or couple-farm list chosen by gameData.m_selectFarmType. Each Init sizes the
 * collider, places it at the position computed for its cell, parents it under the farm and fills
 * in the field and object ids. A mouse click on the collider stores the tap position on the farm
 * and then calls OnTapped.
 */
using UnityEngine;

public class FarmCollider : MonoBehaviour {

    /// <summary>
    /// Set by every Init; it supplies the sizing, the grid width, the offsets and the parent
    /// transform.
    /// </summary>
    public MainFarmBase parentFarm { get; set; }
	/// <summary>
	/// The array this collider was stored in, indexed by cell number.
	/// </summary>
	public GameObject[] baseColliders;
	/// <summary>
	/// Cell number x + y * width_max_count; for houses it holds the value passed in, not the
	/// computed cell.
	/// </summary>
	public int fieldNo { get; set; }
	/// <summary>
	/// Index into the farm list for field, soil and object colliders, crop.fieldId for crops, and
	/// -1 for houses.
	/// </summary>
	public int fieldId { get; set; }
	public int baseFieldNo { get; set; }
	public int baseFieldId { get; set; }
	/// <summary>
	/// Reset to -1 by every Init.
	/// </summary>
	public float effAnmF = -1.0f;
    /// <summary>
    /// Set to crop.cropId for crops and to obj.objectId for installed objects; the field, soil and
    /// house Init overloads leave it unchanged.
    /// </summary>
    public int objectId = 0;
    public GameObject img;

    // 自身を生成する.
    public static GameObject Instantiate(int setPos, bool isField, MainFarmBase parent, GameObject[] colliders)
    {
        // setPos is both the cell number and the index into colliders, so it must be below
        // colliders.Length; isField chooses Field over Soil. Example: setPos 7 with isField true
        // gives the name fieldCollider_007.
        GameObject obj = Instantiate(Resources.Load("Prefab/FarmCollider")) as GameObject;

        if (isField) {
            obj.AddComponent<Field>();
            obj.name = "fieldCollider_" + setPos.ToString("d3");
        }
        else {
            obj.AddComponent<Soil>();
            obj.name = "soilCollider_" + setPos.ToString("d3");
        }

        // This slot now refers to the new object, replacing whatever it held before.
        colliders[setPos] = obj;

        obj.GetComponent<FarmCollider>().Init(setPos, parent, colliders);

        return obj;
    }

    /// <summary>
    /// Sets up a field or soil collider at cell setPos and resolves fieldId as the index of the
    /// farm-list entry whose cell equals setPos.
    /// </summary>
    public void Init(int setPos, MainFarmBase parent, GameObject[] colliders)
    {
        parentFarm = parent;
        baseColliders = colliders;
        effAnmF = -1.0f;

        // The collider is square in x and y, one field height scaled by fieldAdjustRatio, and z
        // scale stays 1. Example: fieldHeight 1.2 and ratio 0.5 give 0.6 by 0.6.
        float f = parent.fieldHeight * parent.fieldAdjustRatio;

        transform.localScale = new Vector3(f, f, 1.0f);

        AppGameData gameData = AppFunc.Instance().getGameData();

        // Linear search of the farm list for the current farm type; the first entry whose x + y *
        // width_max_count equals setPos wins, and if none matches, myFarmId stays 0 and the
        // collider is tied to entry 0.
        int myFarmId = 0;
        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            for (int i = 0; i < gameData.m_appMyFarm.Count; i++)
            {
                int field = gameData.m_appMyFarm[i].x + gameData.m_appMyFarm[i].y * parentFarm.width_max_count;
                if (setPos == field)
                {
                    myFarmId = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < gameData.m_appCoupleFarm.Count; i++)
            {
                int field = gameData.m_appCoupleFarm[i].x + gameData.m_appCoupleFarm[i].y * parentFarm.width_max_count;
                if (setPos == field)
                {
                    myFarmId = i;
                    break;
                }
            }
        }

        int otherX = 0, otherY = 0;

        if (gameData.m_selectFarmType != FarmType.Couple)
        {
            otherX = AppManager.GetAppManager().appGameData.m_appMyFarm[myFarmId].x;
            otherY = AppManager.GetAppManager().appGameData.m_appMyFarm[myFarmId].y;
        }
        else
        {
            otherX = AppManager.GetAppManager().appGameData.m_appCoupleFarm[myFarmId].x;
            otherY = AppManager.GetAppManager().appGameData.m_appCoupleFarm[myFarmId].y;
        }

        transform.position = FarmObjectImage.ConvertFieldNoToPosition(setPos, parent.offsetX, parent.offsetY, parent,null,0,0);
       
        transform.position = new Vector3(transform.position.x, transform.position.y, 100.0f);
        // Assigning transform.parent keeps the world position, so with an unscaled, unrotated
        // parent the local position becomes the converted position minus the parent's; adding the
        // parent's x and y back makes the converted x and y act as local coordinates. Example:
        // converted (1, 2) and parent at (5, 0) give local (-4, 2), then (1, 2), which is world
        // (6, 2).
        transform.parent = parent.transform;
        transform.localPosition = new Vector3(transform.localPosition.x + parent.transform.position.x, transform.localPosition.y + parent.transform.position.y, transform.localPosition.z);
        fieldNo = setPos;
        fieldId = myFarmId;
        // Field and soil colliders have no base cell, marked by -1.
        baseFieldNo = -1;
        baseFieldId = -1;
    }

    // 自身を作成した上で必要な初期化を行う。
    public static GameObject Instantiate(UserPutCrop crop, MainFarmBase parent, GameObject[] colliders)
    {
        // The cell comes from the crop's fieldId looked up in the my-farm or couple-farm data, so
        // the collider sits on that field's cell.
        GameObject obj = Instantiate(Resources.Load("Prefab/FarmCollider")) as GameObject;

        obj.AddComponent<Crop>();

        AppGameData gamedata = AppFunc.Instance().getGameData();
        AppField field;
        if (gamedata.m_selectFarmType != FarmType.Couple)
        {
            field = AppFunc.Instance().getGameData().getMyFarmData(crop.fieldId);
        }
        else
        {
            field = AppFunc.Instance().getGameData().getCoupleFarmData(crop.fieldId);
        }
        int fieldNo = field.x + field.y * parent.width_max_count;
        // The slot has to be written before Init, because Init reaches the Crop component through
        // parentFarm.farmColliders[fieldNo]; that lookup finds this object only when the colliders
        // array passed in is parent.farmColliders.
        colliders[fieldNo] = obj;

        obj.name = "cropCollider_" + fieldNo.ToString("d3");

        obj.GetComponent<FarmCollider>().Init(crop, parent, colliders);

        return obj;
    }

    /// <summary>
    /// Places a crop collider on the cell of crop.fieldId, copies the crop's state into its Crop
    /// component and records crop.cropId as objectId.
    /// </summary>
    public void Init(UserPutCrop crop, MainFarmBase parent, GameObject[] colliders)
    {
        parentFarm = parent;
        baseColliders = colliders;
        effAnmF = -1.0f;

        float f = parent.fieldHeight * parent.fieldAdjustRatio;

        transform.localScale = new Vector3(f, f, 1.0f);

        int otherX = 0, otherY = 0;
        AppField field;
        AppGameData gamedata = AppFunc.Instance().getGameData();
        if (gamedata.m_selectFarmType != FarmType.Couple)
        {
            otherX = AppManager.GetAppManager().appGameData.m_appMyFarm[crop.fieldId].x;
            otherY = AppManager.GetAppManager().appGameData.m_appMyFarm[crop.fieldId].y;
            field = AppFunc.Instance().getGameData().getMyFarmData(crop.fieldId);
        }
        else
        {
            otherX = AppManager.GetAppManager().appGameData.m_appCoupleFarm[crop.fieldId].x;
            otherY = AppManager.GetAppManager().appGameData.m_appCoupleFarm[crop.fieldId].y;
            field = AppFunc.Instance().getGameData().getCoupleFarmData(crop.fieldId);
        }
        // crop.fieldId serves both as a list index and as the key for getMyFarmData or
        // getCoupleFarmData, so it must be a valid index into the farm list for the current farm
        // type.
        int no = field.x + field.y * parentFarm.width_max_count;

        transform.position = FarmObjectImage.ConvertFieldNoToPosition(no, parent.offsetX, parent.offsetY, parent, null, 0, 0);
       
        transform.position = new Vector3(transform.position.x, transform.position.y, 100.0f);
        transform.parent = parent.transform;
        transform.localPosition = new Vector3(transform.localPosition.x + parent.transform.position.x, transform.localPosition.y + parent.transform.position.y, transform.localPosition.z);
        fieldNo = no;
        // SetStatus receives the crop record, and mDataCrop receives the crop data looked up by
        // its cropId.
        parentFarm.farmColliders[fieldNo].GetComponent<Crop>().SetStatus(crop);
        parentFarm.farmColliders[fieldNo].GetComponent<Crop>().mDataCrop = AppFunc.Instance().getGameData().getCropData(crop.cropId);
        fieldId = crop.fieldId;
        baseFieldNo = -1;
        baseFieldId = -1;
        objectId = crop.cropId;
    }

    // 自身を作成した上で必要な初期化を行う。
    public static GameObject Instantiate(UserPutObject obj, MainFarmBase parent, GameObject[] colliders, int moveX, int MoveY, int b_fieldNo = -1, int b_fieldId = -1)
    {
        // moveX and MoveY shift the cell away from the field's own position, one unit per cell.
        // Example: a field at (2, 1) with moveX 1, MoveY 1 and width_max_count 10 gives cell 3 + 2
        // * 10 = 23, named objCollider_023.
        GameObject objects = Instantiate(Resources.Load("Prefab/FarmCollider")) as GameObject;

        objects.AddComponent<InstallObject>();

        AppGameData gamedata = AppFunc.Instance().getGameData();
        AppField field;
        if (gamedata.m_selectFarmType != FarmType.Couple)
        {
            field = AppFunc.Instance().getGameData().getMyFarmData(obj.fieldId);
        }
        else
        {
            field = AppFunc.Instance().getGameData().getCoupleFarmData(obj.fieldId);
        }

        int fieldNo = field.x + moveX + (field.y + MoveY) * parent.width_max_count;
        colliders[fieldNo] = objects;

        objects.name = "objCollider_" + fieldNo.ToString("d3");

        objects.GetComponent<FarmCollider>().Init(obj, parent, colliders, moveX, MoveY, b_fieldNo, b_fieldId);

        return objects;
    }

    /// <summary>
    /// Places an installed-object collider on the shifted cell, then sets fieldId by searching the
    /// farm list for an entry at that shifted cell, which can differ from obj.fieldId.
    /// </summary>
    public void Init(UserPutObject obj, MainFarmBase parent, GameObject[] colliders, int moveX, int MoveY, int b_fieldNo = -1, int b_fieldId = -1)
    {
        parentFarm = parent;
        baseColliders = colliders;
        effAnmF = -1.0f;

        float f = parent.fieldHeight * parent.fieldAdjustRatio;

        transform.localScale = new Vector3(f, f, 1.0f);

        int otherX = 0, otherY = 0;
        AppField field;
        AppGameData gamedata = AppFunc.Instance().getGameData();
        if (gamedata.m_selectFarmType != FarmType.Couple)
        {
            otherX = AppManager.GetAppManager().appGameData.m_appMyFarm[obj.fieldId].x + moveX;
            otherY = AppManager.GetAppManager().appGameData.m_appMyFarm[obj.fieldId].y + MoveY;
            field = AppFunc.Instance().getGameData().getMyFarmData(obj.fieldId);
        }
        else
        {
            otherX = AppManager.GetAppManager().appGameData.m_appCoupleFarm[obj.fieldId].x + moveX;
            otherY = AppManager.GetAppManager().appGameData.m_appCoupleFarm[obj.fieldId].y + MoveY;
            field = AppFunc.Instance().getGameData().getCoupleFarmData(obj.fieldId);
        }

        int no = field.x + moveX + (field.y + MoveY) * parent.width_max_count;

        transform.position = FarmObjectImage.ConvertFieldNoToPosition(no, parent.offsetX, parent.offsetY, parent, null, 0, 0);
        transform.position = new Vector3(transform.position.x, transform.position.y, 100.0f);
        transform.parent = parent.transform;
        transform.localPosition = new Vector3(transform.localPosition.x + parent.transform.position.x, transform.localPosition.y + parent.transform.position.y, transform.localPosition.z);
        fieldNo = no;

        // As in the field overload, no match leaves fieldId at 0.
        int myFarmId = 0;
        if (gamedata.m_selectFarmType != FarmType.Couple)
        {
            for (int i = 0; i < gamedata.m_appMyFarm.Count; i++)
            {
                int field_id = gamedata.m_appMyFarm[i].x + gamedata.m_appMyFarm[i].y * parent.width_max_count;
                if (no == field_id)
                {
                    myFarmId = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < gamedata.m_appCoupleFarm.Count; i++)
            {
                int field_id = gamedata.m_appCoupleFarm[i].x + gamedata.m_appCoupleFarm[i].y * parent.width_max_count;
                if (no == field_id)
                {
                    myFarmId = i;
                    break;
                }
            }
        }

        fieldId = myFarmId;
        // baseFieldNo and baseFieldId stay -1 unless the caller supplies them.
        baseFieldNo = b_fieldNo;
        baseFieldId = b_fieldId;
        objectId = obj.objectId;
    }

    // 自身を作成した上で必要な初期化を行う。
    public static GameObject Instantiate(UserHouse obj, AppFarmHouse house, MainFarmBase parent, GameObject[] colliders, int moveX, int moveY, int b_fieldNo = -1, int b_fieldId = -1)
    {
        // The cell comes from the house's own x and y plus the offsets, not from a farm-list
        // entry.
        GameObject objects = Instantiate(Resources.Load("Prefab/FarmCollider")) as GameObject;

        objects.AddComponent<HouseObject>();

        AppGameData gamedata = AppFunc.Instance().getGameData();

        int fieldNo = house.x + moveX + (house.y + moveY) * parent.width_max_count;
        colliders[fieldNo] = objects;

        objects.name = "houseCollider_" + fieldNo.ToString("d3");

        // Arguments bind by position: b_fieldNo arrives in Init as fieldNo, and b_fieldId arrives
        // as b_fieldNo.
        objects.GetComponent<FarmCollider>().Init(obj, house, parent, colliders, moveX, moveY, b_fieldNo, b_fieldId);
        return objects;
    }

    /// <summary>
    /// Positions a house collider; unlike the other overloads, it passes the house and the offsets
    /// to ConvertFieldNoToPosition.
    /// </summary>
    public void Init(UserHouse obj, AppFarmHouse house, MainFarmBase parent, GameObject[] colliders, int moveX, int moveY, int fieldNo = -1, int b_fieldNo = -1)
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        parentFarm = parent;
        baseColliders = colliders;
        effAnmF = -1.0f;

        float f = parent.fieldHeight * parent.fieldAdjustRatio;

        transform.localScale = new Vector3(f, f, 1.0f);

        int no = house.x + moveX + (house.y + moveY) * parent.width_max_count;

        transform.position = FarmObjectImage.ConvertFieldNoToPosition(no, parent.offsetX, parent.offsetY, parent, house, moveX, moveY);
        transform.position = new Vector3(transform.position.x, transform.position.y, 100.0f);
        transform.parent = parent.transform;
        transform.localPosition = new Vector3(transform.localPosition.x + parent.transform.position.x, transform.localPosition.y + parent.transform.position.y, transform.localPosition.z);

        // The stored fieldNo is the parameter, not the computed cell no, so with default arguments
        // both fieldNo and baseFieldNo are -1; fieldId and baseFieldId are always -1 for houses.
        baseFieldNo = b_fieldNo;
        baseFieldId = -1;
        this.fieldNo = fieldNo;
        fieldId = -1;
    }

    /// <summary>
    /// Empty hooks; OnMouseUpAsButton calls OnTapped, and since both are virtual, a derived class
    /// can override them.
    /// </summary>
    public virtual void OnTapped()
    {
    }
    public virtual void OnSwiped()
    {
    }

    /// <summary>
    /// Unity calls this when a mouse button is released over the same collider it was pressed on.
    /// It acts only when there are no active touches, and it stores the mouse position (with z = 0)
    /// on the farm before OnTapped so the tap handling can read it.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (Input.touchCount == 0)
        {
            parentFarm.actionTapPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
            OnTapped();
            CommonFunc.Instance().debugLog("mouse");
        }
    }
}
