/*
 * On mouse release, selects the Own farm type and changes to the MainFarm scene; Start clears the
 * loading view in every level except Title.
 */
using UnityEngine;

public class TempGoBack : MonoBehaviour
{
    void Start() {
        if ("Title" != Application.loadedLevelName ) {
            CommonFunc.Instance().destroyLoadingView();
        }
    }

    void OnMouseUp() {       
        AppGameData cAppGameData = AppFunc.Instance().getGameData();
        cAppGameData.setSelectFarmType(FarmType.Own);
        CommonFunc.Instance().changeScene("MainFarm", true, true);
    }
}
