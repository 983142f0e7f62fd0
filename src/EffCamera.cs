using UnityEngine;

/// <summary>
/// Camera holder kept alive across scene loads.
/// </summary>
public class EffCamera : MonoBehaviour
{
    //---------------------------------------------------------------------------
    #region 公開メンバ
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    #endregion


    //---------------------------------------------------------------------------
    #region 非公開メンバ

    void Awake() {
		// Only this component is marked persistent. Unity treats that as marking its whole game
		// object, which keeps the camera.
		DontDestroyOnLoad(this);
    }

    #endregion
}
