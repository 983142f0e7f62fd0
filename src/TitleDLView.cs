/*
 * Builds and drives the popup shown while game data downloads and unzips: a nine-slice window, an
 * explanation text and a file-count/progress text. Init scales the popup size to the screen and
 * leaves the object inactive. setActive(true) builds the view through InitView, and
 * setActive(false) destroys the GUI tree, materials and atlas. changeDlNum stores the counts that
 * changeDlProgressNum and changeopenZipProgressNum reuse when they rewrite the progress label.
 * Rise and Hide toggle the view together with the loading indicator, while Update slides the GUI
 * vertically whenever isAnime is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class TitleDLView : MonoBehaviour {

#region 変数宣言
    // GameObject
    public GameObject nullpopBG;// ポップアップ背景、ダウンロードパネル
    /// <summary>
    /// Passed to setNinePlanePopWindow together with parentPopBG when the window is built.
    /// </summary>
    public List<GameObject> popBGs;// ポップウィンドウ
    public GameObject parentPopBG;// 親クンポップ窓
    // Material
    public Material matPopBG;// ポップ窓用
    public Material baseMaterial;// 基本
    public Material baseTextMaterial;// GUIテキスト用
    // GameObject
    public GameObject GUI;
    // 座標移動値
    public float consMoveY;
    /// <summary>
    /// Both values start as screen fractions and Init multiplies them by m_screenRect, for example
    /// 0.65375 × 1600 ≈ 1046; a second Init call would scale them again.
    /// </summary>
    public float popBGWidth = 0.65375f;
    public float popBGHeight = 0.50875f;
    // フラグ
    public bool initCreateFlag = true;
    // ----- テクスチャ用 -----
    // テクスチャパス
    public string[] textureImagePaths;
    // テクスチャ本体
    public Texture2D[] texBase;
    public Texture2D texMain;
    // uv値
    public Rect[] rectUVs;
    // ダウンロード数関係
    public int nowDlNum;
    public int allDlNum;
    // ファイルダウンロード進捗率
    public float progressDlNum;
#endregion

#region プロパティー
    // 親のタイトル
    public TitleBase parentBase
    {
        get;
        private set;
    }
    // GUIボタンタイトル
    public GameObject btn
    {
        get;
        private set;
    }
    // GUIタイトル
    public GameObject explain
    {
        get;
        private set;
    }
    // ダウンロード数
    public GameObject downloadNum
    {
        get;
        private set;
    }
    // 進捗率
    public GameObject progressNum
    {
        get;
        private set;
    }
    // 移動中かどうか
    public bool isAnime
    {
        get;
        private set;
    }
    // ポップの移動方向（1：出る方向、−1：しまう方向）
    public int dirAnime
    {
        get;
        private set;
    }
    // 画面移動Yの値
    public float moveY
    {
        get;
        private set;
    }
    /// <summary>
    /// An off-screen Y set at the end of InitView: -(popBGHeight + m_screen_height) / 2, for
    /// example -(509 + 1136) / 2 = -822.5.
    /// </summary>
    public float initPosY
    {
        get;
        private set;
    }
#endregion

#region インスタンス作成
    //------------------------------------------------------------------
    /** インスタンス化
     * \param parent 親となるタイトルベース
     * \return 作成したコンポーネントを返す
     */
    public static TitleDLView Instantiate(TitleBase parent)
    {
        // Parented under the title's GUI; Init then leaves it inactive until setActive(true).
        GameObject obj = new GameObject("TitleDLView");
        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<TitleDLView>();
        obj.GetComponent<TitleDLView>().Init(parent);
        return obj.GetComponent<TitleDLView>();
    }

    //-----------------------------------------------------------------------
    /** 初期処理
     * \param parent 親となるタイトルベース
     */
    public void Init(TitleBase parent)
    {
        parentBase = parent;
        consMoveY = 100.0f;
        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();
        AppGameData appData = AppFunc.Instance().getGameData();
        this.gameObject.SetActive(false);
    }
#endregion

    /// <summary>
    /// setActive(false) below deactivates the object and destroys the popup, the GUI tree and the
    /// indicator state as well.
    /// </summary>
    public void OnDestroy()
    {
        // テクスチャ関連
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        // Indicator
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        //ダウンロード中に進んでしまった場合はDeactive
        setActive(false);
    }

    //表示のON/OFF
    public void setActive(bool isActive)
    {
        // With true, InitView creates a new GUI hierarchy on each call; with false, everything
        // InitView created is destroyed.
        base.gameObject.SetActive(isActive);
        if (!isActive)
        {
            //テクスチャ関連
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            //ポップアップ関連
            Destroy(parentPopBG);
            Destroy(matPopBG);

            //GUIをオンオフするObject
            Destroy(GUI);

            // Indicator
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
        else
        {
            InitView();

            // テクスチャ編集リソース解放
            Resources.UnloadUnusedAssets();

            // Indicator
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }
    // 消えた時の処理
    public void setVisible()
    {
        // Unlike setActive(false), nothing is destroyed, so Rise can show the same view again.
        base.gameObject.SetActive(false);
        // Indicator
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

#region 初期化
    //------------------------------------------------------------------
    /** 初期化
     */
    public void InitView()
    {
        AppGameData appData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();

        // アンカーデリゲート
        GUIDefine.OnMouseDelegate<GUI3DTextBase> gnullfunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        // アンカーデリゲート
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> gfunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        // 座標
        Vector3 pos = new Vector3(0, 0, 0);

        // GUI
        GUI = new GameObject("GUI");
        GUI.transform.parent = base.transform;
        // 親クンポップ窓
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        // ダウンロード
        nowDlNum = 0;
        allDlNum = 0;
        progressDlNum = 0f;

        initCreateFlag = false;

        // テクスチャパス
        textureImagePaths = new string[] { 
			"Image/null",
			"Image/black_alpha",
			"Image/null",
			"Image/null"
		};

        // テクスチャ本体
        texBase = new Texture2D[textureImagePaths.Length];
        // Loads each path from Resources and packs the results into the single atlas texMain with
        // 1-pixel padding, up to 4096 pixels per side.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }
        texMain = new Texture2D(0, 0);
        // テクスチャ結合
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
        // テクスチャToマテリアル
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // テクスチャ解放
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            // Dropping the references leaves the atlas as the only holder of pixel data, ready for
            // GC.Collect and UnloadUnusedAssets.
            texBase[i] = null;
        }
        // ゴミ集め
        System.GC.Collect();

        // テクスチャデータクラス
        AppTextureData texData = AppFunc.Instance().getTextureData();
        // ポップアップウィンドウのマテリアル設定
        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        // The window uses the "window_008" pop texture at popBGWidth × popBGHeight and is then
        // placed through setGUI3DPosition(0.5, 0.5, -15).
        CommonFunc.Instance().setNinePlanePopWindow(texData.popPath["window_008"], texData.popTexture["window_008"], popBGWidth, popBGHeight, 25, 1.0f, popBGs, texData.popRcUvs["window_008"], parentPopBG, appData.m_ScaleGUI, matPopBG, FilterMode.Bilinear, false, gfunc);
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -15.0f));

        // ---- nullpopBG ----
        Rect[] rectBase;
        int[] cIdx;
        // cIdx {0} selects the UV rect of the first packed texture; nullpopBG is created and then
        // hidden.
        rectBase = new Rect[1];
        cIdx = new int[1];
        cIdx[0] = 0;
        rectBase = CommonFunc.Instance().getGUI3DRectArray(rectUVs, cIdx);
        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 6f), rectBase, textureImagePaths[cIdx[0]], baseMaterial, appData.m_ScaleGUI, gfunc, GUIDefine.GUIAnchor.MiddleCenter);
        nullpopBG.transform.parent = GUI.transform;
        // Points baseMaterial at the material the renderer actually uses, so the later Destroy
        // calls release that one.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        // ビルド上ギリギリだと表示されないのでちょっと前にだす
        Vector3 posBase;
        // Text is placed just in front of the window's z.
        posBase = new Vector3(0, 0, parentPopBG.transform.position.z - 0.0001f);
        string str;
        str = "ゲームデータダウンロード中です\n完了するまで時間がかかる場合があります。\nしばらくお待ち下さい。";
        explain = GUI3DTextBase.Instantiate(0, str, posBase, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, gnullfunc);
        explain.transform.position = parentPopBG.transform.position;
        // アンカー位置から移動
        explain.transform.Translate(0, -popBGHeight / 2.0f, 0);
        {
            float posy;
            posy = popBGHeight * 0.9f;
            explain.transform.Translate(0, posy, -0.0001f);
        }
        explain.layer = 25;
        explain.transform.parent = GUI.transform;
        // Disabling the collider keeps the text from receiving touches.
        explain.GetComponent<MeshCollider>().enabled = false;
        baseTextMaterial = explain.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // A placeholder until changeDlNum sets the real count; its net offset is -0.5 + 0.4 = -0.1
        // of the height.
        str = "1/3";
        downloadNum = GUI3DTextBase.Instantiate(0, str, posBase, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, gnullfunc);
        downloadNum.transform.position = parentPopBG.transform.position;
        // アンカー位置から移動
        downloadNum.transform.Translate(0, -popBGHeight / 2.0f, 0);
        {
            float posy;
            posy = popBGHeight * 0.4f;
            downloadNum.transform.Translate(0, posy, -0.0001f);
        }
        downloadNum.layer = 25;
        downloadNum.transform.parent = GUI.transform;
        downloadNum.GetComponent<MeshCollider>().enabled = false;

        // 元の位置から下へ
        initPosY = -(popBGHeight + appData.m_screen_height) / 2.0f;
    }
#endregion

    /// <summary>
    /// nowDlNum keeps the raw value while the label clamps it. Outside zip mode, now is zero-based,
    /// displayed as now+1 and capped at all: now=3, all=3 gives "3/3". In zip mode now is shown as
    /// is. A non-empty end replaces the whole label.
    /// </summary>
    public void changeDlNum(int now, int all, string end = "", bool zipFlag = false)
    {
        string strDownloadNum = string.Empty;
        nowDlNum = now;
        allDlNum = all;
        progressDlNum = 0.0f;

        if (!zipFlag)
        {
            // ダウンロード完了時に鯖かぶってるかどうか判定
            if ((now + 1) > allDlNum)
            {
                now = allDlNum - 1;
            }

            strDownloadNum = "ファイル数 " + (now + 1).ToString() + "/" + allDlNum.ToString();
        }
        else
        {
            strDownloadNum = "ファイル数 " + now.ToString() + "/" + allDlNum.ToString();
        } 

        if ( end != string.Empty )
        {
            strDownloadNum = end;
        }

        downloadNum.GetComponent<GUI3DTextBase>().ChangeText( strDownloadNum );
    }
	
    // ダウンロード数と％
    public void changeDlProgressNum(float progress)
    {
        string strDownloadNum = string.Empty;
        progressDlNum = progress;
        int tmp = nowDlNum;
        // ダウンロード完了時に鯖かぶってるかどうか判定
        if ((tmp + 1) > allDlNum)
        {
            tmp = allDlNum - 1;
        }
        strDownloadNum = "ファイル数 " + (tmp + 1).ToString() + "/" + allDlNum.ToString() + "\nダウンロード中 " + progress.ToString() + "%";

        if (progress <= 0.0f || progress >= 100.0f)
        {
            strDownloadNum = "ファイル数 " + (tmp + 1).ToString() + "/" + allDlNum.ToString();
        }

        downloadNum.GetComponent<GUI3DTextBase>().ChangeText( strDownloadNum );
    }

    /// <summary>
    /// In the unzip variant the count is shown without +1 and capped at allDlNum, so nowDlNum 5
    /// with all 3 shows "3/3".
    /// </summary>
    public void changeopenZipProgressNum(float progress)
    {
        string strDownloadNum = string.Empty;
        progressDlNum = progress;
        int tmp = nowDlNum;
        // ダウンロード完了時に鯖かぶってるかどうか判定
        if (tmp > allDlNum)
        {
            tmp = allDlNum;
        }
        strDownloadNum = "ファイル数 " + tmp.ToString() + "/" + allDlNum.ToString() + "\n解凍中 " + progress.ToString() + "%";

        if (progress <= 0.0f || progress >= 100.0f)
        {
            strDownloadNum = "ファイル数 " + tmp.ToString() + "/" + allDlNum.ToString();
        }

        downloadNum.GetComponent<GUI3DTextBase>().ChangeText( strDownloadNum );
    }

    // 上がってくるときの処理
    public void Rise()
    {
        // 表示時の処理
        base.gameObject.SetActive(true);
        GUI.SetActive(true);
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.Gray);
    }

    // 戻る時の処理
    public void Hide()
    {
        base.gameObject.SetActive(false);
        GUI.SetActive(false);
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
    }

    // 起動時、ポップを下にもっていく
    public void SetInitPosition()
    {
        // The move is relative, so each call shifts the GUI down by another initPosY.
        GUI.transform.Translate(0, initPosY, 0);
    }

    //--------------------------------フレーム処理--------------------------------

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // 画面移動
        if (isAnime)
        {
            AppGameData appData = AppFunc.Instance().getGameData();
            GUI.transform.Translate(0, moveY, 0);



            switch (dirAnime)
            {
                // Moving out: once y passes 0 the GUI snaps to the origin and moveY is reversed
                // for the next hide.
                case 1:
                    if (moveY > 0.0f)
                    {
                        if (GUI.transform.position.y > 0)
                        {
                            GUI.transform.position = new Vector3(0, 0, 0);
                            moveY = -consMoveY * appData.m_screenGUIRect.height;
                            isAnime = false;
                        }
                    }
                    break;
                // Moving in: once y reaches initPosY, moveY is made positive, the view is
                // deactivated and the GUI is reset to the origin for the next showing.
                case -1:
                    if (GUI.transform.position.y <= initPosY)
                    {
                        moveY = consMoveY * appData.m_screenGUIRect.height;
                        isAnime = false;
                        this.gameObject.SetActive(false);
                        GUI.SetActive(false);
                        GUI.transform.position = new Vector3(0, 0, 0);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
