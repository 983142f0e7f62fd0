/*
 * On start, removes the loading view and turns off the app manager's load mask; Update does
 * nothing each frame.
 */
using UnityEngine;

public class SandBox : MonoBehaviour 
{
    void Start ()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate3DTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        CommonFunc.Instance().destroyLoadingView();
        AppManager.GetAppManager().loadMaskActive(false);
    }

    void Update ()
    {

    }
}
