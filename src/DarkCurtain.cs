/*
 * Loads a curtain prefab, stretches its GUI texture to the screen size and places it at a
 * caller-chosen depth. Callers keep the returned component to show, hide or destroy that same
 * curtain later.
 */
using UnityEngine;

public class DarkCurtain : MonoBehaviour {

   
    /// <summary>
    /// 指定した座標に遷移用画面を作成します。
    /// Instantiate the screen to the specified coordinates.
    /// </summary>
    /// <returns>The created DarkCurtain.</returns>
    public static DarkCurtain Instantiate(float setZ) {
        AppGameData gameData = AppFunc.Instance().getGameData();
        GameObject obj = Instantiate(Resources.Load("Prefab/DarkCurtain")) as GameObject;

        obj.guiTexture.pixelInset = new Rect(
            0.0f, 0.0f ,
            gameData.m_screenRect.width,
            gameData.m_screenRect.height);

        // Only the depth comes from the caller; x and y follow the GUI rect's origin.
        obj.transform.position = new Vector3(gameData.m_screenGUIRect.x, gameData.m_screenGUIRect.y, setZ);
        return obj.GetComponent<DarkCurtain>();
    }

    public void Destroy(){
        Destroy (this.gameObject);
    }

    public void setActive(bool isActive){
        this.gameObject.SetActive (isActive);
    }

}
