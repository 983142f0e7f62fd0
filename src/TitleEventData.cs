/*
 * Fetches event data from the server and stores it in the game data. getEventInfoData sends
 * data.get_event with no parameters, and the reply goes to getRequestEventInfoData. That method
 * clears the event, crop and object lists and refills each from the matching "events", "crops" or
 * "objects" array; a missing or null key leaves that list empty. A nonzero server code instead
 * raises an error window that returns to the Title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using MiniJSON;

public class TitleEventData : MonoBehaviour
{
    public TitleBase parentBase
    {
        get;
        private set;
    }
	
	public void getEventInfoData()
	{
		Hashtable parameter = new Hashtable();
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("data.get_event", parameter, getRequestEventInfoData, false);
	}
	
	public void getRequestEventInfoData(ApiRequest.Result result)
	{
		// A false from serverRequestState ends handling before any list is cleared.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) { return; }
		
		//サーバのエラーコード表示
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			CommonFunc.Instance().debugLog("RequestEventInfoData ok");
			
			string strPath = Application.persistentDataPath;
			AppGameData gData = AppFunc.Instance().getGameData();
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);
			
			// Each list is cleared before its key is checked, so entries from an earlier reply
			// never remain.
			gData.m_eventInfo.Clear();
			if (dict.Contains("events") && dict["events"] != null)
			{
				IList eventDataList = (IList)dict["events"];
				gData.setEventInfo(ref gData.m_eventInfo, eventDataList);
			}
			
			gData.m_eventCropInfo.Clear();
			if (dict.Contains("crops") && dict["crops"] != null)
			{
				IList eventCropList = (IList)dict["crops"];
				gData.setEventCropInfo(ref gData.m_eventCropInfo, eventCropList);
			}
			
			gData.m_eventObjectInfo.Clear();
			if (dict.Contains("objects") && dict["objects"] != null)
			{
				IList eventObjectList = (IList)dict["objects"];
				gData.setEventObjectInfo(ref gData.m_eventObjectInfo, eventObjectList);
			}
		}
		else
		{
			//データ取得エラー・通信失敗
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onUpedDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string		strText = string.Empty;
			
			strText = "イベント情報取得エラーが発生しました";
			AppManager.GetAppManager().errorWnd.ChangeExplain(strText);
			
			onUpedDlg.onUpAsButton = (GUI3DTextureBase g) => {
				SingletonAudio<SoundPlayer>.instance.playSE("back");
				AppManager.GetAppManager().errorWnd.Hide();
				CommonFunc.Instance().changeScene("Title", true, false);
			};
			AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onUpedDlg);
			AppManager.GetAppManager().errorWnd.Rise(10f);
		}
	}
	
    /// <summary>
    /// Creates a child GameObject under the parent, adds this component and sets parentBase through
    /// Init before returning it.
    /// </summary>
    public static TitleEventData Instantiate(TitleBase parent)
    {
        GameObject gameObject = new GameObject("TitleEventData");
        gameObject.transform.parent = parent.transform;

        gameObject.AddComponent<TitleEventData>();
        gameObject.GetComponent<TitleEventData>().Init(parent);

        return gameObject.GetComponent<TitleEventData>();
    }

    public void Init(TitleBase parent)
    {
        parentBase = parent;
    }

    // Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
    void Update()
    {
    }
}
