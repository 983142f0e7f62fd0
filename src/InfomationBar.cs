/*
 * Builds and animates a top bar panel: a one-plane pop window with one line of centered text and
 * two buttons drawn from a packed texture atlas, which slides down into place. Instantiate
 * attaches the component under the parent's GUI, and Init scales the panel size to the screen and
 * leaves the object inactive. setActive(true) builds every child through InitView, and
 * setActive(false) destroys them along with the atlas and materials. Callers must therefore
 * activate it before calling ChangeEndBtnFunc, ChangeCancelBtnFunc, ChangeExplain or changeColor.
 * Rise and Hide set the movement fields, and Update applies them each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfomationBar : MonoBehaviour
{
    //ポップ
    public GameObject nullpopBG;                               //ポップ退避場所
    public List<GameObject> popBGs;                            //ポップの背景
    public GameObject parentPopBG;                             //ポップの置き場
	public Material matPopBG;                                  //ポップのマテリアル

    //全般
    public float popBGWidth = 1.0f;    //ポップの大きさ
    public float popBGHeight = 0.23125f;   //ポップの大きさ

    /// <summary>
    /// Per-frame slide step in world units, set to 100 in Init and later scaled in Update.
    /// </summary>
    public float consMoveY;

    public bool initCreateFlag = true;
    //テクスチャ==========================
    public string[] textureImagePaths;
    /// <summary>
    /// texBase holds the loaded source textures only until they are packed into texMain. rectUVs
    /// gets one UV rect per path, in the same order as textureImagePaths, so a path index also
    /// selects its rect.
    /// </summary>
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    //親==========================

    public MainFarmBase parentFarm { get; private set; }
    public GameObject GUI { get; private set; }
    public GameObject explain { get; private set; }
    public GameObject endBtn { get; private set; }
    public GameObject cancelBtn { get; private set; }
    public GameObject endCaverBtn { get; private set; }
    public GameObject cancelCaverBtn { get; private set; }
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    public float moveY { get; private set; }
    /// <summary>
    /// Rise starts the bar this far above its resting spot; InitView sets it to the scaled panel
    /// height.
    /// </summary>
    public float initPosY { get; private set; }

    //================================================
    public static InfomationBar Instantiate(MainFarmBase parent)
    {
        // The object is parented under the owner's GUI before Init runs, so it sits inside that
        // hierarchy from the start.
        GameObject obj = new GameObject("InfomationBar");
        obj.transform.parent = parent.GUI.transform;
        //ボタンのインスタンスを与えます。
        obj.AddComponent<InfomationBar>();
        //ボタンにパラメーターを代入します。
        obj.GetComponent<InfomationBar>().Init(parent);

        return obj.GetComponent<InfomationBar>();
    }
    public void Init(MainFarmBase parent)
    {
        // Init multiplies the size fields in place, so each further call would scale them again;
        // it runs once per component.
        consMoveY = 100;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        popBGs = new List<GameObject>();

        AppGameData gameData = AppFunc.Instance().getGameData();

        // The object stays inactive until setActive(true) builds the view.
        this.gameObject.SetActive(false);
    }
    public void OnDestroy()
    {
        // Frees the atlas texture and both materials, then runs the same teardown as
        // setActive(false).
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);

        this.setActive(false);
    }
    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        // Deactivating destroys everything InitView created, so a later setActive(true) rebuilds
        // the panel from scratch.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
        }

        if (isActive)
        {
            // The view is built first, so UnloadUnusedAssets can then free the source textures
            // that InitView loaded and let go of.
            InitView();

            Resources.UnloadUnusedAssets();

            CommonFunc.Instance().loadScreenIndicator(false);
        }
    }

    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseTextFunc = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseTextureFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        //リソースのパスを指定
        //オブジェクト
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        // parentPopBG holds the window pieces so they move as one and are destroyed together.
        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
        initCreateFlag = false;
        textureImagePaths = new string[]
        {
            "Image/null", 
			"Image/GUI/Button/button_018_0",
			"Image/GUI/Button/button_018_1",
			"Image/GUI/Button/button_329_0",
			"Image/GUI/Button/button_329_1",
        };
        // Index 0 is used for the hidden placeholder, 1 and 2 for the end button, and 3 and 4 for
        // the cancel button.
        texBase = new Texture2D[textureImagePaths.Length];
        for (int n = 0; n < this.textureImagePaths.Length; n++)
        {
            texBase[n] = (Texture2D)Resources.Load(textureImagePaths[n]);
        }
        texMain = new Texture2D(0, 0);
        // Packs all sources into one atlas with 1 pixel of padding and at most 4096 pixels per
        // side, so every textured object below can share baseMaterial.
        rectUVs  = texMain.PackTextures(texBase, 1, 4096);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // Clearing these references lets GC.Collect and the later UnloadUnusedAssets release the
        // source textures, which are no longer needed once packed.
        for (int n = 0; n < this.textureImagePaths.Length; n++)
        {
            texBase[n] = null;
        }
        System.GC.Collect();
       
        AppTextureData textureData = AppFunc.Instance().getTextureData();

        matPopBG = CommonFunc.Instance().createMaterial(1);

        // Builds the one-plane window from the window_003_0 pop texture into popBGs under
        // parentPopBG, on layer 10.
        CommonFunc.Instance().setOnePlanePopWindow(textureData.popPath["window_003_0"], textureData.popTexture["window_003_0"], popBGWidth, popBGHeight, 10, popBGs, parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Trilinear, false, onMouseTextureFunc);

        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 1, -5));
        // Moves the window down by half its height from the point set above; for a 222-high panel
        // that is 111 units.
        float workMoveY = -popBGHeight / 2;
        parentPopBG.transform.Translate(0, workMoveY, 0);


        //NullPop
        Rect[] arrayRU = new Rect[1];
        int[] arrayIndex = new int[1];
        // arrayIndex holds only a zero here, so the placeholder takes the rect of path 0.
        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);

        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, -5), arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);
        nullpopBG.transform.parent = GUI.transform;

        // From here on, the buttons use the material held by the placeholder's renderer instead of
        // the one built above.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);
        //説明文
        Vector3 explanationPos = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);
        string txt = "No set explain";
        explain = GUI3DTextBase.Instantiate(0, txt, explanationPos, TextAnchor.MiddleCenter, TextAlignment.Center, 44, Color.black, onMouseTextFunc);
        // The two translations place the text relative to the window's lower-left corner: -h/2 +
        // 0.65h puts it 0.15 of the panel height above the window's center, with x centered.
        explain.transform.position = new Vector3(parentPopBG.transform.position.x, parentPopBG.transform.position.y, explain.transform.position.z);
        explain.transform.Translate(-popBGWidth / 2, -popBGHeight / 2,0);
        float tmpPosX = popBGWidth * 0.5f;
        float tmpPosY = popBGHeight * 0.65f;
        explain.transform.Translate(new Vector3(tmpPosX, tmpPosY, -0.0001f));
        explain.layer = 10;
        explain.transform.parent = GUI.transform;

        MeshCollider textCollider = explain.GetComponent<MeshCollider>();
        // The label's collider is turned off, so it takes no mouse events.
        textCollider.enabled = false;

        //テキストのマテリアルを取得
        baseTextMaterial = explain.GetComponentInChildren<MeshRenderer>().sharedMaterial;


        // ====================================================================
        // ボタン
        // ====================================================================
        arrayRU = new Rect[2] { new Rect(), new Rect() };
        arrayIndex = new int[] { 1, 2 };

        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);

        endBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 1.0f, 5), arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);

        endBtn.transform.position = parentPopBG.transform.position;
        tmpPosX = -popBGWidth / 2;
        tmpPosY = -popBGHeight / 2;
        // The end button uses the same corner-relative placement: x = -0.5w + 0.9255w puts it
        // 0.4255 of the panel width right of center, and y ends 0.05 of the height above center.
        endBtn.transform.Translate(tmpPosX, tmpPosY,0);
        tmpPosX = popBGWidth * 0.9255f;
        tmpPosY = popBGHeight * 0.55f;
        endBtn.transform.Translate(tmpPosX, tmpPosY, -0.0001f);
        endBtn.layer = 10;
        endBtn.transform.parent = GUI.transform;

        //cancelボタン
        arrayRU = new Rect[2] { new Rect(), new Rect() };
        arrayIndex = new int[] { 3, 4 };

        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);
        cancelBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 5), arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);
        cancelBtn.transform.position = parentPopBG.transform.position;
        tmpPosX = -popBGWidth / 2;
        tmpPosY = -popBGHeight / 2;
        cancelBtn.transform.Translate(tmpPosX, tmpPosY,0);
        // -0.5w + 0.0732w puts the cancel button 0.4268 of the width left of center, mirroring the
        // end button.
        tmpPosX = popBGWidth * 0.0732f;
        tmpPosY = popBGHeight * 0.55f;
        cancelBtn.transform.Translate(tmpPosX, tmpPosY, -0.0001f);
        cancelBtn.layer = 10;
        cancelBtn.transform.parent = GUI.transform;

        // Rise translates by this amount before sliding down, so the bar starts one panel height
        // above its resting spot.
        this.initPosY = popBGHeight;

    }

    /// <summary>
    /// This setter and the two that follow need the children built by InitView, so they work only
    /// while the view is active.
    /// </summary>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void ChangeCancelBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        cancelBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    public void ChangeExplain(string text)
    {
        explain.GetComponent<GUI3DTextBase>().ChangeText(text);
    }

    public void Rise()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();

        // SetInitPosition adds initPosY to the current position. Hide and Update put the object
        // back at the origin, so after either of them the bar starts one panel height up.
        this.SetInitPosition();

        this.gameObject.SetActive(true);


        //ボタンをセットする
        this.dirAnime = 1;
        this.isAnime = true;
        // The bar slides down 100 units per frame. With a 222-high panel, y goes 222, 122, 22,
        // -78, and Update snaps it to 0 on that third frame.
        this.moveY = -consMoveY;

    }

    public void Hide()
    {

        // Sets the upward flags, then deactivates the object at once and puts it back at the
        // origin.
        this.dirAnime = -1;
        this.isAnime = true;
        this.gameObject.SetActive(false);
        this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
    }

    public void changeColor(Color color)
    {
        // Colors only the first window piece. Renderer.material gives this renderer its own
        // material instance, so matPopBG itself is not recolored.
        popBGs[0].renderer.material.color = color;
    }
    private void SetInitPosition()
    {
        this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }

    void Update()
    {
        if (this.isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData(); 
            // Moves by moveY on every frame the animation flag is set; the direction checks below
            // decide when to stop.
            this.gameObject.transform.Translate(0.0f, moveY, 0.0f);
            switch (this.dirAnime)
            {

                case 1:
                    // Dropping below 0 ends the slide-in: the position snaps to the origin and
                    // moveY turns positive, scaled by the GUI screen height, for the next move.
                    if (this.gameObject.transform.position.y < 0.0f)
                    {
                        this.gameObject.transform.position = new Vector3(0, 0, 0);

                        this.isAnime = false;

                        this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
                    }
                    break;

                case -1:
                    // The slide-out ends once the bar is at or above initPosY: moveY is reset to
                    // negative, and the object is hidden and returned to the origin.
                    if (this.gameObject.transform.position.y >= initPosY)
                    {
                        this.moveY = -this.consMoveY * gameData.m_screenGUIRect.height;
                        this.isAnime = false;


                        this.gameObject.SetActive(false);
                        this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                    }
                    break;

                default:

                    break;
                
            }
        }
    }
    //================================================

}
