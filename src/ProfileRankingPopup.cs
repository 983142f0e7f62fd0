using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ランキングポップアップ
/// </summary>
public class ProfileRankingPopup : MonoBehaviour
{
    /// <summary>定数：1ページに表示できる件数</summary>
    public const int listMax = 3;

    /// <summary>nullpopBG </summary>
    public GameObject nullpopBG;

    /// <summary>パネル背景 </summary>
    public List<GameObject> popBGs;

    /// <summary>親</summary>
    public myHomeBase parentBase { get; private set; }

    /// <summary>リスト親GameObject </summary>
    public GameObject listParent { get; private set; }

    /// <summary>背景画像であるパネル </summary>
    public GameObject parentPopBG;
    /// <summary>パネル背景マテリアル </summary>
    public Material matPopBG;
    /// <summary>パネル背景幅 </summary>
    public float popBGWidth = 0.50535f;
    /// <summary>パネル背景高さ </summary>
    public float popBGHeight = 0.88291f;

    /// <summary>Popup3DGUI親GameObject </summary>
    public GameObject GUI { get; private set; }

    /// <summary>閉じるボタン </summary>
    public GameObject endBtn { get; private set; }

    /// <summary>データなし表記 </summary>
    public GameObject nullText { get; private set; }

    /// <summary>ランキングタイトル </summary>
    public GameObject title { get; private set; }

    /// <summary>前ページ </summary>
    public GameObject prevBtn { get; private set; }

    /// <summary>次ページ </summary>
    public GameObject nextBtn { get; private set; }

    /// <summary>ページ表示 </summary>
    public GameObject pageText { get; private set; }

    /// <summary>一覧の背景 </summary>
    public List<GameObject> listBase { get; private set; }

    /// <summary>ランキング名 </summary>
    public List<GameObject> listName { get; private set; }

    /// <summary>順位 </summary>
    public List<GameObject> listRank { get; private set; }

    /// <summary>獲得ポイント </summary>
    public List<GameObject> listScore { get; private set; }

    /// <summary>開催状態 </summary>
    public List<GameObject> listState { get; private set; }

    /// <summary>参加状態 </summary>
    public List<GameObject> listJoinState { get; private set; }

    public float consMoveY;                             //移動量

    /// <summary>ボタンテクスチャ</summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    /// <summary>結合後の総合テクスチャ </summary>
    public Texture2D texMain;
    /// <summary>各UVサイズ </summary>
    public Rect[] rectUVs;
    /// <summary>GUI用マテリアル </summary>
    public Material baseMaterial;
    public Material baseTextMaterial;

    public bool isAnime { get; private set; }           //アニメーション中かどうか
    public int dirAnime { get; private set; }           //アニメーション方向
    public float moveY { get; private set; }            //移動量
    public float initPosY { get; private set; }         //初期座標

    /// <summary>全面幕：通常 </summary>
    public GameObject CurtainDefault3D { get; private set; }

    /// <summary>ランキング情報 </summary>
    public List<ProfileRankingInfo> rankingList;

    /// <summary>リスト一覧情報</summary>
    public List<RankComList> rankComList;
    public class RankComList
    {
        public int id;
        public string name;
        public int status;
        public int rank;
        public int score;
        public bool end;
        public RankingRSKind kind;
    }

    public List<RankingRegularResultItemInfo> rankRegularResultList;
    public List<RankingSpecialResultItemInfo> rankSpecialResultList;

    public int nowPageNum;
    public int maxPageNum;

    /// <summary>初期生成 </summary>
    public bool initCreateFlag = true;

    /// <summary>
    /// インスタンス化
    /// </summary>
    /// <param name="parent"></param>
    public static ProfileRankingPopup Instantiate(myHomeBase parent)
    {
        GameObject instance = new GameObject("ProfileRankingPopup");
        instance.transform.parent = parent.transform;
        instance.AddComponent<ProfileRankingPopup>();
        instance.GetComponent<ProfileRankingPopup>().Init(parent);

        return instance.GetComponent<ProfileRankingPopup>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProfileRankingPopup"/> class.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public void Init(myHomeBase parent)
    {
        //親情報
        parentBase = parent;

        consMoveY = 100f;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;

        popBGs = new List<GameObject>();

        AppGameData appGameData = AppFunc.Instance().getGameData();

        //ランキング情報初期化
        rankingList = new List<ProfileRankingInfo>();
        rankRegularResultList = new List<RankingRegularResultItemInfo>();
        rankSpecialResultList = new List<RankingSpecialResultItemInfo>();
        rankComList = new List<RankComList>();

        listBase = new List<GameObject>();
        listName = new List<GameObject>();
        listState = new List<GameObject>();
        listScore = new List<GameObject>();
        listRank = new List<GameObject>();
        listJoinState = new List<GameObject>();

        //無効化
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    public void OnDestroy()
    {
        Object.Destroy(texMain);
        Object.Destroy(baseMaterial);
        Object.Destroy(baseTextMaterial);

        setActive(false);
    }

    /// <summary>
    /// Sets the active sefになっている時に呼ぶ.
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public void setActive(bool isActive)
    {
        // オブジェクトの有効無効をリセット
        this.gameObject.SetActive(isActive);

        if (!isActive)
        {
            Object.Destroy(texMain);
            Object.Destroy(baseMaterial);
            Object.Destroy(baseTextMaterial);

            Object.Destroy(listParent);

            Object.Destroy(parentPopBG);
            Object.Destroy(matPopBG);

            Object.Destroy(GUI);

            Object.Destroy(CurtainDefault3D);

            parentBase.shortMenu.shortMenuActive(true, false);
        }
        else
        {
            InitView();

            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

            parentBase.shortMenu.shortMenuActive(false, false);
        }
    }
    
    /// <summary>
    /// Inits the view.
    /// </summary>
    public void InitView()
    {
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 offset = new Vector3(0, 0, 0);

        //表示ページ数初期化
        nowPageNum = 0;
        maxPageNum = 0;

        //GameObject等初期化
        GUI = new GameObject("GUI");
        GUI.transform.parent = base.transform;
        listParent = new GameObject("List");
        listParent.transform.parent = GUI.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;

        initCreateFlag = false;


        // テクスチャリストを作成
        textureImagePaths = new string[]
        {
            "Image/null",   //0
			"Image/black_alpha",   //1
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
			"Image/GUI/Parts/parts_102",
			"Image/GUI/Parts/parts_103",

			"Image/GUI/Button/button_141_0",    //6
			"Image/GUI/Button/button_141_0",
			"Image/GUI/Button/button_142_0",
            "Image/GUI/Button/button_142_0",
        };

        //UVを使ってテクスチャを結合
        texBase = new Texture2D[textureImagePaths.Length];
        for (int num = 0; num < textureImagePaths.Length; num++)
        {
            texBase[num] = (Texture2D)Resources.Load(textureImagePaths[num]);
        }

        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);


        //マテリアル作成
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);


        //パネル背景作成
        AppTextureData textureData = AppFunc.Instance().getTextureData();

        //画像を削除
        for (int num = 0; num < textureImagePaths.Length; num++)
        {
            texBase[num] = null;
        }

        //このタイミングしか無い
        System.GC.Collect();


        matPopBG = CommonFunc.Instance().createMaterial(1.0f);
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"],
                                                    popBGWidth, popBGHeight,
                                                    0, 1.0f, popBGs, textureData.popRcUvs["window_008"], parentPopBG,
                                                    appGameData.m_ScaleGUI, matPopBG,
                                                    FilterMode.Bilinear,
        #if !UNITY_IOS
                                                    false,
        #else
                                                    false,
        #endif
                                                    onMouseTexture);

        //パネルの位置調整
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 5.0f));


        //旗背景非表示
        {
            Rect[] setUV = new Rect[1];
            int[] setUVID = new int[1];

            setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);

            nullpopBG = GUI3DTextureBase.Instantiate(
                0,
                new Vector3(0f, 0f, 5f),
                setUV,
                textureImagePaths[setUVID[0]],
                baseMaterial,
                appGameData.m_ScaleGUI,
                onMouseTexture,
                GUIDefine.GUIAnchor.MiddleCenter
                );

            nullpopBG.transform.parent = GUI.transform;
            baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;

            nullpopBG.SetActive(false);
        }


        //全面幕：通常
        {
            Rect[] setUV = new Rect[1];
            int[] setUVID = new int[] { 1 };

            setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);

            CurtainDefault3D = GUI3DTextureBase.Instantiate(
            0,
            new Vector3(0f, 0f, 0),
            setUV,
            textureImagePaths[setUVID[0]],
            baseMaterial,
            appGameData.m_ScaleGUI,
            onMouseTexture,
            GUIDefine.GUIAnchor.MiddleCenter
            );

            //ポップアップパネルの１つ後に表示
            CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
            CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();

            //無効化
            CurtainDefault3D.SetActive(false);
        }

        {
            int text_size = 54;
            offset = new Vector3(0, 0, 0);
            string st = "";
            nullText = GUI3DTextBase.Instantiate(0, st,
                                       offset,
                                       TextAnchor.UpperCenter, TextAlignment.Center, text_size,
                                       Color.black, onMouse);

            nullText.layer = 2;
            nullText.transform.parent = GUI.transform;

            baseTextMaterial = nullText.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            nullText.SetActive(false);
        }

        //ランキングパネルタイトル作成
        {
            Rect[] setUV = new Rect[1];
            int[] setUVID = new int[] { 5 };

            setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);

            title = GUI3DTextureBase.Instantiate(0, offset, setUV, textureImagePaths[setUVID[0]],
                                                  baseMaterial,
                                                  appGameData.m_ScaleGUI,
                                                  onMouseTexture,
                                                  GUIDefine.GUIAnchor.MiddleCenter);

            this.title.transform.position = parentPopBG.transform.position;
            this.title.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, 0);

            {
                float x = popBGWidth * 0.5f;

                float y = popBGHeight * 0.93f;
                this.title.transform.Translate(new Vector3(x, y, -0.0001f));
            }

            this.title.transform.parent = GUI.transform;
            this.title.layer = 2;

            onMouseTexture.onDown = OnBtnDown;
            onMouseTexture.onUp = OnBtnUp;
            onMouseTexture.onExit = OnBtnExit;

            onMouseTexture.onUpAsButton = OnNo;
        }


        //閉じるボタン
        {
            Rect[] setUV = new Rect[2];
            int[] setUVID = new int[] { 2, 3 };

            setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);

            this.endBtn = GUI3DTextureBase.Instantiate(0, offset, setUV, textureImagePaths[setUVID[0]],
                                                        baseMaterial,
                                                        appGameData.m_ScaleGUI,
                                                        onMouseTexture,
                                                        GUIDefine.GUIAnchor.MiddleCenter);

            this.endBtn.transform.position = parentPopBG.transform.position;
            this.endBtn.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, 0);

            {
                float x = popBGWidth * 0.5f;
                float y = popBGHeight * 0.12f;
                this.endBtn.transform.Translate(new Vector3(x, y, -0.0001f));
            }

            this.endBtn.transform.parent = GUI.transform;

            onMouseTexture.onUpAsButton = OnPage;
        }

        //前後ページに進める
        {
            Rect[] setUV = new Rect[2];
            int[] setUVID = new int[] { 6, 7 };

            //前ページ数
            setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);

            this.prevBtn = GUI3DTextureBase.Instantiate(0, offset, setUV, textureImagePaths[setUVID[0]],
                                                        baseMaterial,
                                                        appGameData.m_ScaleGUI,
                                                        onMouseTexture,
                                                        GUIDefine.GUIAnchor.MiddleCenter);

            this.prevBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0));

            {
                float x = popBGWidth * 0.25f;
                float y = popBGHeight * 0.88f;
                this.prevBtn.transform.Translate(new Vector3(x, y, 0f));
            }

            this.prevBtn.transform.parent = GUI.transform;
            this.prevBtn.layer = 10;


            //次ページ数            
            setUV = new Rect[2];
            setUVID = new int[] { 8, 9 };
            setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);
            {
                int dir = 1;
                this.nextBtn = GUI3DTextureBase.Instantiate(dir, offset, setUV, textureImagePaths[setUVID[0]],
                                                            baseMaterial,
                                                            appGameData.m_ScaleGUI,
                                                            onMouseTexture,
                                                            GUIDefine.GUIAnchor.MiddleCenter);
            }

            this.nextBtn.transform.Translate(new Vector3(-popBGWidth / 2f, -popBGHeight / 2f, 0));

            {
                float x = popBGWidth * 0.75f;
                float y = popBGHeight * 0.88f;
                this.nextBtn.transform.Translate(new Vector3(x, y, 0f));
            }

            this.nextBtn.transform.parent = GUI.transform;
            this.nextBtn.layer = 10;
        }

        onMouseTexture.onUpAsButton = null;


        //ページ数表示
        {
            string page = nowPageNum.ToString() + "/" + maxPageNum.ToString();
            pageText = GUI3DTextBase.Instantiate(0, page,
                                                offset,
                                                TextAnchor.MiddleCenter, TextAlignment.Center, 54,
                                                Color.black, onMouse, baseTextMaterial);
            pageText.transform.position = parentPopBG.transform.position;
            pageText.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

            {
                float x = popBGWidth * 0.5f;
                float y = popBGHeight * 0.86f;
                pageText.transform.Translate(x, y, 0f);
            }
            pageText.transform.parent = GUI.transform;

            pageText.layer = 10;
        }

        //初期座標設定
        initPosY = -(popBGHeight + appGameData.m_screen_height) / 2f;

    }

    /// <summary>
    /// Sets the list.リスト一覧表示
    /// </summary>
    public void setList()
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppUserData appUserData = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTexture = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        Vector3 offset = new Vector3(0, 0, 0);

        //文字
        string text;
        float x, y;

        Rect[] setUV;
        int[] setUVID;

        GameObject listViewObject;

        //対象ページより表示を行う
        int setI = 0;

        CommonFunc.Instance().parenrCancelArray(listBase);
        CommonFunc.Instance().parenrCancelArray(listName);
        CommonFunc.Instance().parenrCancelArray(listState);
        CommonFunc.Instance().parenrCancelArray(listRank);
        CommonFunc.Instance().parenrCancelArray(listJoinState);
        CommonFunc.Instance().parenrCancelArray(listScore);

        listParent.transform.position = new Vector3(0, 0, 0);
        listParent.transform.localPosition = new Vector3(0, 0, 0);

        //ページ数表表示
        {
            text = (nowPageNum + 1).ToString();
            if (rankRegularResultList.Count + rankSpecialResultList.Count <= 0)
            {
                text = "0";
            }
            text = text + "/" + maxPageNum.ToString();
            pageText.GetComponent<GUI3DTextBase>().ChangeText(text);

            if (maxPageNum > 1)
            {
                //0ページ目なら矢印を無効にする
                if (nowPageNum <= 0)
                {
                    prevBtn.SetActive(false);
                }
                else
                {
                    prevBtn.SetActive(true);
                }
            }
            else
            {
                //1ページ目以下なら矢印を無効にする
                prevBtn.SetActive(false);
            }

            if (maxPageNum > 1)
            {
                //最終ページ目なら矢印を無効にする
                if (maxPageNum - (nowPageNum + 1) <= 0)
                {
                    nextBtn.SetActive(false);
                }
                else
                {
                    nextBtn.SetActive(true);
                }
            }
            else
            {
                //1ページ目以下なら矢印を無効にする
                nextBtn.SetActive(false);
            }

            if (maxPageNum <= 0)
            {
                pageText.SetActive(false);
            }
            else
            {
                pageText.SetActive(true);
            }
        }

        setI = 0;
        for (int i = nowPageNum * listMax; i < rankComList.Count; i++)
        {
            RankComList setData = rankComList[i];

            //リスト背景
            {
                setUV = new Rect[1];
                setUVID = new int[1] { 4 };

                setUV = CommonFunc.Instance().getGUI3DRectArray(rectUVs, setUVID);

                listViewObject = GUI3DTextureBase.Instantiate(i, offset, setUV, textureImagePaths[setUVID[0]],
                                                      baseMaterial,
                                                      appGameData.m_ScaleGUI,
                                                      onMouseTexture,
                                                      GUIDefine.GUIAnchor.MiddleCenter);

                listViewObject.transform.position = parentPopBG.transform.position;
                listViewObject.transform.Translate(-popBGWidth / 2f, -popBGHeight / 2f, -0.0001f);

                x = popBGWidth * 0.5f;
                y = popBGHeight * 0.72f;
                listViewObject.transform.Translate(x, y, 0f);

                x = 0f;
                y = -listViewObject.transform.localScale.y * setI + -listViewObject.transform.localScale.y * 0.05f * setI;
                listViewObject.transform.Translate(x, y, 0f);

                listViewObject.layer = 10;

                //コライダーを無効にする
                listViewObject.GetComponent<MeshCollider>().enabled = false;

                listViewObject.transform.parent = listParent.transform;
                listBase.Add(listViewObject);
            }

            //ランキング名
            {
                int text_size = 48;
                text = setData.name;
                listViewObject = GUI3DTextBase.Instantiate(0, text,
                                                           offset,
                                                           TextAnchor.MiddleLeft, TextAlignment.Left, text_size,
                                                           Color.black, onMouse, baseTextMaterial);

                listViewObject.transform.position = listBase[setI].transform.position;
                listViewObject.transform.Translate(-listBase[setI].transform.localScale.x / 2f, -listBase[setI].transform.localScale.y / 2f, 0);

                x = listBase[setI].transform.localScale.x * 0.0252f;
                y = listBase[setI].transform.localScale.y * 0.8023f;
                listViewObject.transform.Translate(x, y, -0.0001f);

                listViewObject.layer = 10;

                //コライダーを無効にする
                listViewObject.GetComponent<MeshCollider>().enabled = false;

                listViewObject.transform.parent = listParent.transform;
                listName.Add(listViewObject);
            }

            //開催状態表記
            {
                text = string.Empty;
                int text_size = 48;

                if (setData.status == 0)
                {
                    text = "未集計";
                }
                else if (setData.status == 1)
                {
                    text = "開催中";
                }
                else if (setData.status == 2)
                {
                    text = "終了";
                }

                listViewObject = GUI3DTextBase.Instantiate(0, text,
                                                           offset,
                                                           TextAnchor.MiddleRight, TextAlignment.Right, text_size,
                                                           Color.black, onMouse, baseTextMaterial);

                listViewObject.transform.position = listBase[setI].transform.position;
                listViewObject.transform.Translate(-listBase[setI].transform.localScale.x / 2f, -listBase[setI].transform.localScale.y / 2f, 0);

                x = listBase[setI].transform.localScale.x * 0.4606f;
                y = listBase[setI].transform.localScale.y * 0.4767f;
                listViewObject.transform.Translate(x, y, -0.0001f);

                listViewObject.layer = 10;

                //コライダーを無効にする
                listViewObject.GetComponent<MeshCollider>().enabled = false;

                listViewObject.transform.parent = listParent.transform;
                listState.Add(listViewObject);
            }

            //参加状態表記
            {
                int text_size = 48;
                if (setData.rank == 0)
                {
                    text = "未参加";
                }
                else
                {
                    text = "参加";
                }

                listViewObject = GUI3DTextBase.Instantiate(0, text,
                                                           offset,
                                                           TextAnchor.MiddleRight, TextAlignment.Right, text_size,
                                                           Color.black, onMouse, baseTextMaterial);

                listViewObject.transform.position = listBase[setI].transform.position;
                listViewObject.transform.Translate(-listBase[setI].transform.localScale.x / 2f, -listBase[setI].transform.localScale.y / 2f, 0);

                x = listBase[setI].transform.localScale.x * 0.9606f;
                y = listBase[setI].transform.localScale.y * 0.4767f;
                listViewObject.transform.Translate(x, y, -0.0001f);

                listViewObject.layer = 10;

                //コライダーを無効にする
                listViewObject.GetComponent<MeshCollider>().enabled = false;

                listViewObject.transform.parent = listParent.transform;
                listJoinState.Add(listViewObject);
            }

            //順位
            {
                int text_size = 48;
                text = setData.rank + "位";
                if (setData.rank == 0)
                {
                    text = "- 位";
                }

                listViewObject = GUI3DTextBase.Instantiate(0, text,
                                                           offset,
                                                           TextAnchor.MiddleRight, TextAlignment.Right, text_size,
                                                           Color.black, onMouse, baseTextMaterial);

                listViewObject.transform.position = listBase[setI].transform.position;
                listViewObject.transform.Translate(-listBase[setI].transform.localScale.x / 2f, -listBase[setI].transform.localScale.y / 2f, 0);

                x = listBase[setI].transform.localScale.x * 0.4606f;
                y = listBase[setI].transform.localScale.y * 0.1744f;
                listViewObject.transform.Translate(x, y, -0.0001f);

                listViewObject.layer = 10;

                //コライダーを無効にする
                listViewObject.GetComponent<MeshCollider>().enabled = false;

                listViewObject.transform.parent = listParent.transform;
                listRank.Add(listViewObject);
            }

            //ポイント
            {
                int text_size = 48;
                text = setData.score.ToString();

                listViewObject = GUI3DTextBase.Instantiate(0, text,
                                                           offset,
                                                           TextAnchor.MiddleRight, TextAlignment.Right, text_size,
                                                           Color.black, onMouse, baseTextMaterial);

                listViewObject.transform.position = listBase[setI].transform.position;
                listViewObject.transform.Translate(-listBase[setI].transform.localScale.x / 2f, -listBase[setI].transform.localScale.y / 2f, 0);

                x = listBase[setI].transform.localScale.x * 0.9606f;
                y = listBase[setI].transform.localScale.y * 0.1744f;
                listViewObject.transform.Translate(x, y, -0.0001f);

                listViewObject.layer = 10;

                //コライダーを無効にする
                listViewObject.GetComponent<MeshCollider>().enabled = false;

                listViewObject.transform.parent = listParent.transform;
                listScore.Add(listViewObject);
            }

            setI++;
            if (setI >= listMax)
            {
                break;
            }
        }

        //画像を削除
        Resources.UnloadUnusedAssets();

        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void OnBtn(GUI3DTextureBase gui)
    {
    }

    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        gui.ChangeTexture(0);

        Hide();
    }

    public void setInfo(List<RankingRegularResultItemInfo> rankRegInfoList, List<RankingSpecialResultItemInfo> rankSpeInfoList)
    {
        rankRegularResultList = rankRegInfoList;
        rankSpecialResultList = rankSpeInfoList;

        nowPageNum = 0;
        maxPageNum = (int)System.Math.Ceiling((float)(rankRegularResultList.Count + rankSpecialResultList.Count) / listMax);

        rankComList.Clear();

        //特別ランキングの順位
        foreach (var setData in rankSpeInfoList)
        {
            RankComList setList = new RankComList();

            setList.id = setData.id;
            setList.name = setData.name;
            setList.rank = setData.rank;
            setList.score = setData.score;
            setList.status = setData.status;
            setList.kind = RankingRSKind.Special;
            setList.end = setData.end;
            rankComList.Add(setList);
        }

        //通常ランキングの順位
        foreach (var setData in rankRegInfoList)
        {
            RankComList setList = new RankComList();

            setList.id = setData.id;
            setList.name = setData.name;
            setList.rank = setData.rank;
            setList.score = setData.score;
            setList.status = setData.status;
            setList.end = false;
            setList.kind = RankingRSKind.Regular;
            rankComList.Add(setList);
        }

        this.setList();
    }

    public void OnPage(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        gui.ChangeTexture(0);

        AppGameData appGameData = AppFunc.Instance().getGameData();

        switch (gui.id)
        {
            case 0:
                nowPageNum--;
                if (nowPageNum < 0)
                {
                    nowPageNum = 0;
                }

                break;
            case 1:
                nowPageNum++;
                if (nowPageNum + 1 > maxPageNum)
                {
                    nowPageNum = maxPageNum - 1;
                }
                break;
        }

        setList();
    }

    public void OnBtnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
    }

    public void OnBtnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    public void OnBtnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// Rise this instance.パネル表示
    /// </summary>
    public void Rise()
    {
        CurtainDefault3D.SetActive(true);

        SetInitPosition();

        this.gameObject.SetActive(true);

        dirAnime = 1;
        isAnime = true;
        moveY = consMoveY;

        AppManager.GetAppManager().loadMaskActive(false);
    }

    public void Hide()
    {
        if (moveY > 0f)
        {
            moveY = -consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5.0f;
        }
        dirAnime = -1;
        isAnime = true;
    }

    /// <summary>
    /// 初期位置の設定
    /// </summary>
    public void SetInitPosition()
    {
        this.gameObject.transform.Translate(0f, initPosY, 0f);
    }

    private void Update()
    {
        if (isAnime)
        {
            AppGameData appGameData = AppFunc.Instance().getGameData();

            this.gameObject.transform.Translate(0f, moveY, 0f);

            switch (dirAnime)
            {
                case 1: //上に上げる場合

                    if (moveY > 0f)
                    {
                        if (this.gameObject.transform.position.y > 0f)
                        {
                            this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
                            moveY = -consMoveY * appGameData.m_screenGUIRect.height * 5.0f;//バウンド量
                            isAnime = false;
                        }
                    }
                    break;

                case -1: //下に下げる場合

                    if (this.gameObject.transform.position.y <= initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

                        moveY = consMoveY * appGameData.m_screenGUIRect.height;
                        isAnime = false;
                        CurtainDefault3D.SetActive(false);
                        this.setActive(false);

                        this.gameObject.SetActive(false);

                        this.gameObject.transform.position = new Vector3(0f, 0f, 0f);


                    }
                    break;
            }
        }
    }

}
