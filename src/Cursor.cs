/*
 * Loads the cursor prefab under a MainFarmBase, inactive, and passes the farm's fieldAdjustRatio
 * as widthRatio, which Start applies as the X and Y scale.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {
	public	float widthRatio{ get; private set; }	//	ボクセル幅の補正値

	//静的生成メソッド
	public static GameObject Instantiate( MainFarmBase parent ){
		GameObject cursor = Instantiate(Resources.Load( "Prefab/Cursor" )) as GameObject;
		cursor.GetComponent<Cursor>().widthRatio = parent.fieldAdjustRatio;
		cursor.transform.parent = parent.transform;
		cursor.SetActive(false);
		return cursor;
	}
	
	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(widthRatio, widthRatio, 1);
	}
}
