/*
 * Drives the title-screen data update: it loads or creates the revision record in
 * persistentDataPath/appRevision, asks the server which files changed since that revision, and
 * then works through the returned list one entry at a time, fetching or deleting each file. Shared
 * state lives on the parent TitleBase (downloadDataList, downloadCnt, newRevision) and in the game
 * data's m_appRevision. The record is rewritten to disk after each finished entry, so an
 * interrupted run can resume. Instantiate sets parentBase first, setAppRevisionInit sends the
 * request, and getRequestAppRevision fills the list and the starting index that startDownload
 * reads. Each finished entry comes back through getServerDownloadData or the delete branch of
 * setDownloadData, which start the next entry until the list is used up and then commit rev =
 * newRevision.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using System.Text;
using MiniJSON;

public class TitleDataDownload : MonoBehaviour
{
	public string				download_str;
	public string				unzip_str;
	public List<string>			unzipList;
	public string				finish_str;

    /// <summary>
    /// Owning title controller, set only through Init; every download step reads and writes its
    /// list, counter and UI objects, so it must be set before any other method here runs.
    /// </summary>
    public TitleBase parentBase
    {
        get;
        private set;
    }
	
	/// <summary>
	/// Returns the rev stored in the appRevision file, or 0 when the file does not exist; it only
	/// reads the file and does not change the in-memory game data.
	/// </summary>
	public int getDataRevision()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		AppRevision revisionInfo = new AppRevision();
		int returnRev = 0;
		
		string strPath = Application.persistentDataPath;
		
		if (CommonFunc.Instance().fileExists("appRevision", 1))
		{
			CommonFunc.Instance().debugLog("appRevision");
			XmlSerializer xmlSer = new XmlSerializer(typeof(AppRevision));
			FileStream fs = new FileStream(strPath + "/appRevision", FileMode.Open, FileAccess.Read, FileShare.Read);
			revisionInfo = (AppRevision)xmlSer.Deserialize(fs);
			fs.Close();
			returnRev = revisionInfo.rev;
		}
		
		return returnRev;
	}
	
	/// <summary>
	/// Loads the revision record into gData.m_appRevision and asks the server for changes since it.
	/// In the record, rev is the revision fully applied, revDl is the revision whose file list is
	/// being worked through, and lastDlPath is the path of the last entry saved as done. A new
	/// record starts with rev and revDl at -1 and an empty path. The reply arrives in
	/// getRequestAppRevision.
	/// </summary>
	public void setAppRevisionInit()
	{
		AppGameData gData = AppFunc.Instance().getGameData();
		
		download_str = string.Empty;
		unzip_str = string.Empty;
		unzipList = new List<string>();
		finish_str = string.Empty;
		
		string strPath = Application.persistentDataPath;
		
		CommonFunc.Instance().debugLog(!CommonFunc.Instance().fileExists("appRevision", 1));
		if (!CommonFunc.Instance().fileExists("appRevision", 1))
		{
			//バージョンファイルが無い為、新規作成
			CommonFunc.Instance().debugLog("appRevision");
			AppRevision revisionFile = new AppRevision();
			revisionFile.rev = -1;
			revisionFile.revDl = -1;
			revisionFile.lastDlPath = string.Empty;
			
			XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
			StreamWriter writer = new StreamWriter(strPath + "/appRevision", false, Encoding.UTF8);
			serializer.Serialize(writer, revisionFile);
			writer.Close();
		}
		CommonFunc.Instance().debugLog("appRevision file");
		//バージョンファイルの取得・デシリアライズ(メモリ資産変換)
		XmlSerializer serializer2 = new XmlSerializer(typeof(AppRevision));
		CommonFunc.Instance().debugLog("appRevision serializer2");
		FileStream fs2 = new System.IO.FileStream(strPath + "/appRevision", System.IO.FileMode.Open,
		                                         System.IO.FileAccess.Read, System.IO.FileShare.Read);
		CommonFunc.Instance().debugLog("appRevision fs2");
		// The file is read back even when it was just created, so gData holds what is on disk
		// either way.
		gData.m_appRevision = (AppRevision)serializer2.Deserialize(fs2);
		fs2.Close();
		CommonFunc.Instance().debugLog("appRevision gData.m_appRevision");
		
		// dat_rev is kept in step with rev each time this class writes the record.
		SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev = gData.m_appRevision.rev.ToString();
		
		Hashtable parameter = new Hashtable();
		parameter.Add("revision", gData.m_appRevision.rev.ToString());
		
		SingletonMonoBehaviour<ApiRequest>.Instance.Request("data.get_appdata", parameter, getRequestAppRevision, false);		
	}
	
	/// <summary>
	/// Handles the data.get_appdata reply: it builds downloadDataList from the "data" object, picks
	/// the index to resume from, and commits at once when there is nothing to download. A non-empty
	/// list is not started here; startDownload uses the list and downloadCnt set by this method.
	/// </summary>
	public void getRequestAppRevision(ApiRequest.Result result)
	{
		CommonFunc.Instance().debugLog("RequestAppRevision");
		
		// A false from serverRequestState ends handling here, before the indicator is hidden.
		if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result)) { return; }
		
		CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		
		//サーバのエラーコード表示
		if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
		{
			CommonFunc.Instance().debugLog("RequestAppRevision ok");
			
			AppGameData gData = AppFunc.Instance().getGameData();
			IDictionary dict = (IDictionary)Json.Deserialize(result.text);
			
			parentBase.downloadDataList.Clear();
			parentBase.downloadCnt = 0;
			// A revision of -1 skips all of the list and resume handling below, leaving the list
			// empty and the record unchanged.
			parentBase.newRevision = int.Parse(dict["revision"].ToString());
			
			if (parentBase.newRevision != -1)
			{
				// Each key of "data" is a file path and each value is its action code. Keys and
				// Values of the same dictionary enumerate in matching order, so the two lists pair
				// up by index. int.Parse throws on a value that is not an integer string, and a
				// "data" that is not an object leaves the list empty.
				if (dict["data"] is IDictionary)
				{
					IDictionary dataList = (IDictionary)dict["data"];
					List<string> pathWL = new List<string>();
					List<int> actWL = new List<int>();
					
					foreach (string stringKey in dataList.Keys)
					{
						pathWL.Add(stringKey);
					}
					
					foreach (object stringVal in dataList.Values)
					{
						actWL.Add(int.Parse(stringVal.ToString()));
					}
					
					for (int i = 0; i < pathWL.Count; ++ i)
					{
						AppDownloadData data = new AppDownloadData();
						data.path = pathWL[i];
						data.act = actWL[i];
						
						parentBase.downloadDataList.Add(data);
					}
				}
				
				// A revision different from the one in progress drops the saved resume point; e.g.
				// revDl 6 and new revision 7 sets revDl to 7 and clears lastDlPath, so work starts
				// at index 0.
				if (parentBase.newRevision != gData.m_appRevision.revDl)
				{
					gData.m_appRevision.revDl = parentBase.newRevision;
					gData.m_appRevision.lastDlPath = string.Empty;
				}
				
				// With a saved path, downloadCnt becomes that path's index in the new list; e.g.
				// list [a, b, c] with lastDlPath b gives downloadCnt 1.
				if (parentBase.downloadDataList.Count > 0 && gData.m_appRevision.lastDlPath != string.Empty)
				{
					CommonFunc.Instance().debugLog("here");
					bool masterPathFlag = false;
					
					for (int i = 0; i < parentBase.downloadDataList.Count; ++ i)
					{
						if (parentBase.downloadDataList[i].path == gData.m_appRevision.lastDlPath)
						{
							CommonFunc.Instance().debugLog(i);
							CommonFunc.Instance().debugLog(gData.m_appRevision.lastDlPath);
							parentBase.downloadCnt = i;
							masterPathFlag = true;
							break;
						}
					}
					
					// A saved path that is missing from the list can't be placed, so downloadCnt
					// stays 0 and the whole list is covered. rev is set to -1 in memory, and that
					// -1 reaches the file with the next record write.
					if (!masterPathFlag)
					{
						//マスターデータをすべての項目をダウンロードし直し
						gData.m_appRevision.rev = -1;
						gData.m_appRevision.revDl = parentBase.newRevision;
						gData.m_appRevision.lastDlPath = string.Empty;
					}
				}
				
				// An empty list means nothing to fetch, so the new revision is committed to the
				// file right away. A write failure shows an error message and returns to the Title
				// scene.
				if (parentBase.downloadDataList.Count <= 0)
				{
					try
					{
						string strPath = Application.persistentDataPath;
						gData.m_appRevision.rev = parentBase.newRevision;
						gData.m_appRevision.revDl = parentBase.newRevision;
						gData.m_appRevision.lastDlPath = string.Empty;
						XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
						StreamWriter writer = new StreamWriter(strPath + "/appRevision", false, Encoding.UTF8);
						serializer.Serialize(writer, gData.m_appRevision);
						writer.Close();
						
						SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev = gData.m_appRevision.rev.ToString();
					}
					catch (System.Exception e)
					{
						CommonFunc.Instance().debugLog(e.Message);
						//ダウンロードに失敗しました
						string explain_str = string.Empty;
						parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(explain_str);
						parentBase.titleDLView.Hide();
						SingletonAudio<SoundPlayer>.instance.playSE("error");
						AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
						AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
						AppManager.GetAppManager().miniMesWnd.Rise(10f);
						
						CommonFunc.Instance().changeScene("Title", true, false);
					}
				}
			}
		}
		else
		{
			//データ取得エラー・通信失敗
			SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
			
			// On a nonzero server code, the request state is cleared and an error window is
			// raised; its button plays a sound, hides the window and reloads the Title scene.
			GUIDefine.OnMouseDelegate<GUI3DTextureBase> onUpedDlg = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
			string		strText = string.Empty;
			
			CommonFunc.Instance().debugLog("error code");
			strText = "アプリ更新データエラーが発生しました";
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
	/// Shows progress and starts the entry at downloadCnt. The list must be non-empty with
	/// downloadCnt below its count, otherwise the index throws. deltaTime records the start time in
	/// seconds since startup.
	/// </summary>
	public void startDownload()
	{
		string str = "ダウンロード中 " + parentBase.downloadCnt.ToString() + "/" + parentBase.downloadDataList.Count.ToString();
		parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
		parentBase.titleDLView.changeDlNum(parentBase.downloadCnt, parentBase.downloadDataList.Count, string.Empty, false);
		parentBase.titleDLView.Rise();
		
		parentBase.deltaTime = Time.realtimeSinceStartup;
		CommonFunc.Instance().debugLog("開始時間:" + parentBase.deltaTime);
		setDownloadData(parentBase.downloadDataList[parentBase.downloadCnt]);
	}

    /// <summary>
    /// Runs one entry by its act code: 0 fetches the file and 1 deletes it. A fetch finishes later
    /// through getServerDownloadData, while a delete completes here and advances on its own.
    /// </summary>
    public void setDownloadData(AppDownloadData data)
	{
		string path = data.path;
		string str = string.Empty;
		
		if (data.act == 0)
		{
			// Paths containing "AssetBundle" go through the coroutine loader and all others
			// through DownloadContentSave; both report success as a bool to getServerDownloadData.
			if (path.IndexOf("AssetBundle") >= 0)
			{
				StartCoroutine(SingletonMonoBehaviour<HttpRequest>.Instance.downloadAssetBundle(path, getServerDownloadData));
			}
			else
			{
				SingletonMonoBehaviour<HttpRequest>.Instance.DownloadContentSave(path, getServerDownloadData);
			}
		}
		else if (data.act == 1)
		{
			CommonFunc.Instance().debugLog(path);
			try
			{
				CommonFunc.Instance().fileDelete(path, 1, false);
			}
			catch (System.Exception)
			{
				str = string.Empty;
				parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
				parentBase.titleDLView.Hide();
				SingletonAudio<SoundPlayer>.instance.playSE("error");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("データ削除に失敗しました");
				AppManager.GetAppManager().miniMesWnd.Rise(10f);
				
				CommonFunc.Instance().changeScene("Title", true, false);
			}
			
			try
			{
				AppGameData gData = AppFunc.Instance().getGameData();
				
				string strPath = Application.persistentDataPath;
				// lastDlPath is saved after the delete so that getRequestAppRevision can match it
				// on a restart.
				gData.m_appRevision.lastDlPath = parentBase.downloadDataList[parentBase.downloadCnt].path;
				XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
				StreamWriter writer = new StreamWriter(strPath + "/appRevision", false, Encoding.UTF8);
				serializer.Serialize(writer, gData.m_appRevision);
				writer.Close();
				
				SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev = gData.m_appRevision.rev.ToString();
			}
			catch (System.Exception e)
			{
				CommonFunc.Instance().debugLog(e.Message);
				//ダウンロードに失敗しました
				str = string.Empty;
				parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
				parentBase.titleDLView.Hide();
				SingletonAudio<SoundPlayer>.instance.playSE("error");
				AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
				AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
				AppManager.GetAppManager().miniMesWnd.Rise(10f);
				
				CommonFunc.Instance().changeScene("Title", true, false);
			}
			
			// Advances and calls itself for the next entry, so a run of consecutive deletes nests
			// one call per entry until a fetch or the end of the list is reached.
			parentBase.downloadCnt ++;
			str = "ダウンロード中 " + parentBase.downloadCnt.ToString() + "/" + parentBase.downloadDataList.Count.ToString();
			parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
			parentBase.titleDLView.changeDlNum(parentBase.downloadCnt, parentBase.downloadDataList.Count, string.Empty, false);
			parentBase.titleDLView.Rise();
			
			if (parentBase.downloadCnt < parentBase.downloadDataList.Count)
			{
				setDownloadData(parentBase.downloadDataList[parentBase.downloadCnt]);
			}
			else
			{
				str = "ダウンロードが終了しました";
				CommonFunc.Instance().debugLog("ダウンロードが終了しました:getServerDownloadData");
				parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
				
				// After the last entry, rev and revDl become newRevision and the resume path is
				// cleared, so the next setAppRevisionInit asks from the new revision.
				try
				{
					AppGameData gData = AppFunc.Instance().getGameData();
					
					string strPath = Application.persistentDataPath;
					gData.m_appRevision.rev = parentBase.newRevision;
					gData.m_appRevision.revDl = parentBase.newRevision;
					gData.m_appRevision.lastDlPath = string.Empty;
					XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
					StreamWriter writer = new StreamWriter(strPath + "/appRevision", false, Encoding.UTF8);
					serializer.Serialize(writer, gData.m_appRevision);
					writer.Close();
					
					SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev = gData.m_appRevision.rev.ToString();
					CommonFunc.Instance().debugLog(SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev);
				}
				catch (System.Exception e)
				{
					CommonFunc.Instance().debugLog(e.Message);
					//ダウンロードに失敗しました
					str = string.Empty;
					parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
					parentBase.titleDLView.Hide();
					SingletonAudio<SoundPlayer>.instance.playSE("error");
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
					
					CommonFunc.Instance().changeScene("Title", true, false);
				}
			}
		}
	}

    /// <summary>
    /// Completion callback for a fetch. A false isFlag shows a failure message and returns to the
    /// Title scene without writing the record, so the saved resume point stays at the last entry
    /// recorded as done.
    /// </summary>
    public void getServerDownloadData(bool isFlag)
    {
		CommonFunc.Instance().debugLog(isFlag);
		
		string str = string.Empty;
		
		if (isFlag)
		{
			// While TitleBase.titleZipOpenNowFlag is set, the resume path is not saved, the next
			// entry is not started and the final commit is skipped; only the counter, the text and
			// the view (with its last argument true) are updated.
			if (!TitleBase.titleZipOpenNowFlag)
			{
				try
				{
					AppGameData gData = AppFunc.Instance().getGameData();
					
					string strPath = Application.persistentDataPath;
					gData.m_appRevision.lastDlPath = parentBase.downloadDataList[parentBase.downloadCnt].path;
					XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
					StreamWriter writer = new StreamWriter(strPath + "/appRevision", false, Encoding.UTF8);
					serializer.Serialize(writer, gData.m_appRevision);
					writer.Close();
					
					SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev = gData.m_appRevision.rev.ToString();
				}
				catch (System.Exception e)
				{
					CommonFunc.Instance().debugLog(e.Message);
					//ダウンロードに失敗しました
					str = string.Empty;
					parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
					parentBase.titleDLView.Hide();
					SingletonAudio<SoundPlayer>.instance.playSE("error");
					AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
					AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
					AppManager.GetAppManager().miniMesWnd.Rise(10f);
					
					CommonFunc.Instance().changeScene("Title", true, false);
				}
			}
			
			// downloadCnt counts finished entries, so the text reads e.g. 3/5 after the third of
			// five.
			parentBase.downloadCnt ++;
			str = "ダウンロード中 " + parentBase.downloadCnt.ToString() + "/" + parentBase.downloadDataList.Count.ToString();
			parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
			
			if (!TitleBase.titleZipOpenNowFlag)
			{
				parentBase.titleDLView.changeDlNum(parentBase.downloadCnt, parentBase.downloadDataList.Count, string.Empty, false);
			}
			else
			{
				parentBase.titleDLView.changeDlNum(parentBase.downloadCnt, parentBase.downloadDataList.Count, string.Empty, true);
			}
			parentBase.titleDLView.Rise();
			
			if (parentBase.downloadCnt < parentBase.downloadDataList.Count)
			{
				if (!TitleBase.titleZipOpenNowFlag)
				{
					setDownloadData(parentBase.downloadDataList[parentBase.downloadCnt]);
				}
			}
			else
			{
				str = "ダウンロードが終了しました";
				CommonFunc.Instance().debugLog("ダウンロードが終了しました:getServerDownloadData");
				parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
				
				if (!TitleBase.titleZipOpenNowFlag)
				{
					parentBase.titleDLView.changeDlNum(parentBase.downloadCnt, parentBase.downloadDataList.Count, "ダウンロードが終了しました", false);
					parentBase.titleDLView.Rise();
					
					try
					{
						AppGameData gData = AppFunc.Instance().getGameData();
						
						string strPath = Application.persistentDataPath;
						gData.m_appRevision.rev = parentBase.newRevision;
						gData.m_appRevision.revDl = parentBase.newRevision;
						gData.m_appRevision.lastDlPath = string.Empty;
						XmlSerializer serializer = new XmlSerializer(typeof(AppRevision));
						StreamWriter writer = new StreamWriter(strPath + "/appRevision", false, Encoding.UTF8);
						serializer.Serialize(writer, gData.m_appRevision);
						writer.Close();
						
						SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev = gData.m_appRevision.rev.ToString();
						CommonFunc.Instance().debugLog(SingletonMonoBehaviour<ApiRequest>.Instance.dat_rev);
					}
					catch (System.Exception e)
					{
						CommonFunc.Instance().debugLog(e.Message);
						//ダウンロードに失敗しました
						str = string.Empty;
						parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
						parentBase.titleDLView.Hide();
						SingletonAudio<SoundPlayer>.instance.playSE("error");
						AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
						AppManager.GetAppManager().miniMesWnd.ChangeExplain("更新に失敗しました");
						AppManager.GetAppManager().miniMesWnd.Rise(10f);
						
						CommonFunc.Instance().changeScene("Title", true, false);
					}
				}
			}
		}
		else
		{
			//ダウンロードに失敗しました
			str = string.Empty;
			parentBase.explainText.GetComponent<GUI3DTextBase>().ChangeText(str);
			parentBase.titleDLView.Hide();
			AppManager.GetAppManager().miniMesWnd.changeColor(Color.red);
			SingletonAudio<SoundPlayer>.instance.playSE("error");
			AppManager.GetAppManager().miniMesWnd.ChangeExplain("ダウンロードに失敗しました");
			AppManager.GetAppManager().miniMesWnd.Rise(10f);
			
			CommonFunc.Instance().changeScene("Title", true, false);
		}
    }

    /// <summary>
    /// Creates a child GameObject under the parent, adds this component and calls Init, so
    /// parentBase is set before the instance is returned.
    /// </summary>
    public static TitleDataDownload Instantiate(TitleBase parent)
    {
        GameObject gameObject = new GameObject("TitleDataDownload");
        gameObject.transform.parent = parent.transform;

        gameObject.AddComponent<TitleDataDownload>();
        gameObject.GetComponent<TitleDataDownload>().Init(parent);

        return gameObject.GetComponent<TitleDataDownload>();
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
