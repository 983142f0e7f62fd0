/*
 * Caches server-provided constants as XML files under Application.persistentDataPath and loads
 * them into the shared AppGameData. checkConstDataVersion first writes a default version file
 * (version -1) and an empty ConstData file if either is absent, then loads both. It returns true
 * only when the cached version equals parentBase.newConstVer, and it deletes the cached const
 * files when they differ. getConstData sends "data.get_const", and getRequestConstData applies the
 * reply to the game data before rewriting both files. Init, called by Instantiate, must set
 * parentBase before checkConstDataVersion runs.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System;
using MiniJSON;
using System.Xml.XPath;
using System.Collections.Generic;

public class TitleConstData : MonoBehaviour
{
    public TitleBase parentBase
    {
        get; private set;
    }

    //定数データバージョンをチェック
    public bool checkConstDataVersion()
    {
        string dir = Application.persistentDataPath;
        XmlSerializer serializer;
        FileStream fs;
        AppGameData appData = AppFunc.Instance().getGameData();

        //定数データバージョンファイルの初期化
        if (!CommonFunc.Instance().fileExists("ConstVer", 0))
        {
            CommonFunc.Instance().debugLog("ConstVer");
            ConstVersion inconstVer = new ConstVersion();
            inconstVer.constVer = -1;
            XmlSerializer fc = new XmlSerializer(typeof(ConstVersion));
            StreamWriter file = new System.IO.StreamWriter(dir + "/" + "ConstVer", false, Encoding.UTF8);
            fc.Serialize(file, inconstVer);
            file.Close();
        }
        serializer = new XmlSerializer(typeof(ConstVersion));
        fs = new FileStream(dir + "/" + "ConstVer", FileMode.Open, FileAccess.Read, FileShare.Read);
        appData.m_constVersion = (ConstVersion)serializer.Deserialize(fs);
        fs.Close();

        bool checkFlag = false;
        // On a mismatch the delete runs before the ConstData existence check, so if that call
        // removes the ConstData file an empty one is written and loaded in its place.
        if (parentBase.newConstVer == appData.m_constVersion.constVer)
        {
            checkFlag = true;
        }
        else
        {
            //定数ファイルが古い場合は削除する
            CommonFunc.Instance().deleteConstFile(false);
            checkFlag = false;
        }

        //定数データファイルの初期化
        if (!CommonFunc.Instance().fileExists("ConstData", 0))
        {
            CommonFunc.Instance().debugLog("ConstData");
            ConstData inconstData = new ConstData();
            XmlSerializer fc = new XmlSerializer(typeof(ConstData));
            StreamWriter file = new System.IO.StreamWriter(dir + "/" + "ConstData", false, Encoding.UTF8);
            fc.Serialize(file, inconstData);
            file.Close();
        }
        // ConstData is loaded in both branches, so m_constData is set whatever the version check
        // decided.
        serializer = new XmlSerializer(typeof(ConstData));
        fs = new FileStream(dir + "/" + "ConstData", FileMode.Open, FileAccess.Read, FileShare.Read);
        appData.m_constData = (ConstData)serializer.Deserialize(fs);
        fs.Close();

        return checkFlag;
    }


    //定数取得リクエストを送る
    public void getConstData()
    {
        Hashtable sendData = new Hashtable();
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("data.get_const", sendData, getRequestConstData, false);
    }

    //定数取得リクエスト返答の受け取り
    public void getRequestConstData(ApiRequest.Result result)
    {
        // When serverRequestState returns false, handling stops here with nothing applied, saved
        // or shown.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return;
        }
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            CommonFunc.Instance().debugLog("RequestConstData ok");


            string dir = Application.persistentDataPath;
            XmlSerializer serializer;
            StreamWriter file;

            AppGameData appData = AppFunc.Instance().getGameData();

            // The reply must be a JSON object whose "version" and "const" keys are each optional;
            // a missing or null key leaves the value loaded by checkConstDataVersion in place. For
            // example, {"version":5} sets constVer to 5 and keeps the old constants. A version
            // that is not an integer makes int.Parse throw.
            IDictionary dict = (IDictionary)Json.Deserialize(result.text);
            if (dict.Contains("version") && dict["version"] != null)
            {
                appData.m_constVersion.constVer = int.Parse(dict["version"].ToString());
            }

            if (dict.Contains("const") && dict["const"] != null)
            {
                IDictionary dictConst = (IDictionary)dict["const"];
                appData.setConstData(dictConst);
            }

            //重要でないパラメータはファイルに保存
            //重要なパラメータはGameDataにすぐに保存（改ざん防止のため）
            setGameConstData();

            //バージョン情報をファイルに保存
            serializer = new XmlSerializer(typeof(ConstVersion));
            // Both files are overwritten, not appended, and only after the in-memory update, so
            // the saved version always matches the data just applied.
            file = new System.IO.StreamWriter(dir + "/" + "ConstVer", false, Encoding.UTF8);
            serializer.Serialize(file, appData.m_constVersion);
            file.Close();
            //定数データをファイルに保存
            serializer = new XmlSerializer(typeof(ConstData));
            file = new System.IO.StreamWriter(dir + "/" + "ConstData", false, Encoding.UTF8);
            serializer.Serialize(file, appData.m_constData);
            file.Close();
        }
        else
        {
            //定数取得異常
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> yesFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explanStr = string.Empty;
            explanStr = "定数取得エラーが発生しました";

            AppManager.GetAppManager().errorWnd.ChangeExplain(explanStr);
            yesFunc.onUpAsButton = delegate(GUI3DTextureBase button)
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
                CommonFunc.Instance().changeScene("Title", true, false);
            };

            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(yesFunc);

            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }

    //定数読み込みゲームパラメータに反映
    public void setGameConstData()
    {
        AppGameData appData = AppFunc.Instance().getGameData();
        appData.setGameConstData();
    }

    //------------------------------------------------------------------
    /** インスタンス化
     * \param parent 親となるタイトルベース
     * \return 作成したコンポーネントを返す
     */
    public static TitleConstData Instantiate(TitleBase parent)
    {
        GameObject obj = new GameObject("TitleConstData");
        obj.transform.parent = parent.transform;
        obj.AddComponent<TitleConstData>();
        obj.GetComponent<TitleConstData>().Init(parent);
        return obj.GetComponent<TitleConstData>();
    }
    //-----------------------------------------------------------------------
    /** 初期処理
     * \param parent 親となるタイトルベース
     */
    public void Init(TitleBase parent)
    {
        parentBase = parent;
    }

    //--------------------------------フレーム処理--------------------------------

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
