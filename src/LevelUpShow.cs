/*
 * Shows a level-up sequence. A full-screen sprite animation plays first, then a nine-plane panel
 * with the new farm level, two notes and a button slides up from below the screen. Either a
 * MainFarmBase or a QuestBase can own it; Instantiate and Init record which one and leave the
 * object inactive. setActive(true) builds every child in InitView and hides the owner's short
 * menu, and StartShow then starts the sound and animation. Update waits for the animation to wrap,
 * then freezes it, restarts farm BGM and calls Rise. OnYes hands off to the owner's statusDivide
 * panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LevelUpShow : MonoBehaviour {
    
    /// <summary>
    /// Update means the level-up animation is still playing; Wait means the panel is up and only
    /// its slide is handled. As the first member, Update is the value scene holds before StartShow
    /// sets it.
    /// </summary>
    public enum Scene
    {
        Update,
        Wait
    }
    //ポップ
    public GameObject nullpopBG;	    //ポップ退避場所
    public List<GameObject> popBGs;	       //ポップの背景
	public GameObject parentPopBG;		   //ポップの置き場
	public Material matPopBG;                 //ポップのマテリアル
    public Scene scene;
    public GameObject levelText;

    //全般
    public float popBGWidth = 0.47535f;    //ポップの大きさ
    public float popBGHeight = 0.87291f;   //ポップの大きさ

    public float consMoveY;

    public bool initCreateFlag = true;
    //テクスチャ==========================
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    //親==========================
    public MainFarmBase parentFarm { get; private set; }
    public QuestBase parentQuest { get; private set; }
    public GameObject GUI { get; private set; }
    //================================
    //====================================
    public GameObject showGUI { get; private set; }
    /// <summary>
    /// Prefab instance that carries the SsSprite level-up animation; it ends up under showGUI.
    /// </summary>
    public GameObject directShow;
    public GameObject expText { get; private set; }
    public GameObject comment0 { get; private set; }
    public GameObject comment1 { get; private set; }
    public GameObject endBtn { get; private set; }
    public SsSprite m_sprite;
    public GameObject CurtainDefault3D { get; private set; }
    public GameObject yesBtn { get; private set; }
    public GameObject noBtn { get; private set; }
    /// <summary>
    /// Last animation frame Update saw; a current frame lower than this means the animation has
    /// wrapped around.
    /// </summary>
    public float animeFrameNow;
    public bool isAnime { get; private set; }
    public int dirAnime { get; private set; }
    public float moveY { get; private set; }
    /// <summary>
    /// Start offset for Rise: half the panel height plus half the screen height below the resting
    /// spot, which puts the panel off screen. For an 838-high panel on a 960 screen it is about
    /// -899.
    /// </summary>
    public float initPosY { get; private set; }

    
    //================================================
    public static LevelUpShow Instantiate(MainFarmBase parent)
    {
        // The object is parented under the farm's GUI before Init runs.
        GameObject obj = new GameObject("LevelUpShow");
        obj.transform.parent = parent.GUI.transform;
        //ボタンのインスタンスを与えます。
        obj.AddComponent<LevelUpShow>();

        //ボタンにパラメーターを代入します。
        obj.GetComponent<LevelUpShow>().Init(parent);

        return obj.GetComponent<LevelUpShow>();
    }

    
    //================================================
    public void Init(MainFarmBase parent)
    {
        // Records the farm as owner and clears the quest. The size fields are multiplied in place,
        // so each extra Init call would scale them again.
        this.parentFarm = parent;
        this.parentQuest = null;
        consMoveY = 100;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.popBGs = new List<GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();

        this.gameObject.SetActive(false);
        
    }
    /// <summary>
    /// Works like the farm overload, but the object hangs under the quest's GUI and the quest is
    /// recorded as owner.
    /// </summary>
    public static LevelUpShow Instantiate(QuestBase parent)
    {
        GameObject obj = new GameObject("LevelUpShow");
        obj.transform.parent = parent.GUI.transform;
        //ボタンのインスタンスを与えます。
        obj.AddComponent<LevelUpShow>();

        //ボタンにパラメーターを代入します。
        obj.GetComponent<LevelUpShow>().Init(parent);

        return obj.GetComponent<LevelUpShow>();
    }


    //================================================
    public void Init(QuestBase parent)
    {
        this.parentFarm = null;
        this.parentQuest = parent;
        consMoveY = 100;

        popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.popBGs = new List<GameObject>();
        AppGameData gameData = AppFunc.Instance().getGameData();

        this.gameObject.SetActive(false);

    }
    public void OnDestroy()
    {
        // Frees the atlas and materials, then runs the full teardown of setActive(false).
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        this.setActive(false);
    }
    public void setActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        // Deactivating destroys every object InitView built, including showGUI with the animation
        // and the curtain, so the next setActive(true) starts from nothing.
        if (!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);

            Destroy(parentPopBG);
            Destroy(matPopBG);
            Destroy(GUI);
            Destroy(showGUI);

            Destroy(CurtainDefault3D);
        }

        if (isActive)
        {
            InitView();

            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false);
            // Hides the short menu of whichever owner is set; with neither set, this step does
            // nothing.
            if (parentFarm != null)
            {
                 parentFarm.shortMenu.shortMenuViewActive( false);
            }
            else if (parentQuest != null)
            {
                parentQuest.shortMenu.shortMenuViewActive(false);
            }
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
        // showGUI holds the animation and GUI holds the panel, so each can be shown on its own:
        // GUI is hidden while the animation plays, and showGUI is hidden in Rise.
        showGUI = new GameObject("showGUI");
        showGUI.transform.parent = this.transform;

        parentPopBG = new GameObject("parentPopBG");
        parentPopBG.transform.parent = GUI.transform;
        initCreateFlag = false;

        // Index 0 is the hidden placeholder, 1 the curtain, and 2 and 3 the two button states;
        // PackTextures returns rectUVs in this same order.
        textureImagePaths = new string[]
        {
            "Image/null",
           "Image/black_alpha",
			"Image/GUI/Button/button_193_0",
			"Image/GUI/Button/button_193_1",
        };
        texBase = new Texture2D[textureImagePaths.Length];
        for (int n = 0; n < this.textureImagePaths.Length; n++)
        {
            texBase[n] = (Texture2D)Resources.Load(textureImagePaths[n]);
        }
        texMain = new Texture2D(0, 0);
        // One atlas, with 1 pixel of padding and at most 4096 pixels per side, backs every
        // textured object below through baseMaterial.
        rectUVs  = texMain.PackTextures(texBase, 1, 4096);
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        // Clearing these references lets GC.Collect and the later UnloadUnusedAssets free the
        // source textures once they are packed.
        for (int n = 0; n < this.textureImagePaths.Length; n++)
        {
            texBase[n] = null;
        }
        System.GC.Collect();
       
        AppTextureData textureData = AppFunc.Instance().getTextureData();

        matPopBG = CommonFunc.Instance().createMaterial(1);

        // Builds the nine-plane window from window_008 and its UV rects into popBGs under
        // parentPopBG, then positions the group at setGUI3DPosition(0.5, 0.5).
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], popBGWidth, popBGHeight, 10, 1, popBGs, textureData.popRcUvs["window_008"], parentPopBG, gameData.m_ScaleGUI, matPopBG, FilterMode.Trilinear, false, onMouseTextureFunc);
        parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, -5));

        //NullPop
        Rect[] arrayRU = new Rect[1];
        int[] arrayIndex = new int[1];
        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);

        nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, -5), arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);
        nullpopBG.transform.parent = GUI.transform;

        // From here on, objects use the material held by the placeholder's renderer.
        baseMaterial = nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        nullpopBG.SetActive(false);

        arrayRU = new Rect[1];
        arrayIndex = new int[1] { 1 };
        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);
        
        // The curtain uses the black_alpha texture, is scaled by getScreenCurtain and is moved
        // just past the panel's depth; its renderer stays off until the panel rises.
        CurtainDefault3D = GUI3DTextureBase.Instantiate(0, new Vector3(0, 0, 0), arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);
        CurtainDefault3D.transform.Translate(0, 0, parentPopBG.transform.position.z + 0.00001f);
       
        CurtainDefault3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        CurtainDefault3D.layer = 10;

        CurtainDefault3D.renderer.enabled = false;       

        //説明文
        Vector3 explanationPos = new Vector3(0.0f, 0.0f, parentPopBG.transform.position.z - 0.0001f);


        string txt = "HPが全回復しました\nボーナスポイントを\n振り分けてください";
        // Line breaks are fitted for font size 56 within 95% of the panel width.
        txt = CommonFunc.Instance().setAutomaticCarrierReturn3D(txt, 56, (int)(popBGWidth * 0.95f));
        comment0 = GUI3DTextBase.Instantiate(0, txt, explanationPos, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, onMouseTextFunc);
        // -h/2 + 0.7h places this note 0.2 of the panel height above the origin. comment1 ends up
        // 0.1 below it, levelText 0.35 above it and endBtn 0.35 below it.
        comment0.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        float tmpPosX = popBGWidth * 0.5f;
        float tmpPosY = popBGHeight * 0.7f;
        comment0.transform.Translate(new Vector3(tmpPosX, tmpPosY, 0));

        comment0.layer = 10;
        comment0.transform.parent = GUI.transform;


        //テキストのマテリアルを取得
        baseTextMaterial = comment0.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        txt = "※ここで振り分けなくても\n後で振り分けることができます";
        txt = CommonFunc.Instance().setAutomaticCarrierReturn3D(txt, 50, (int)(popBGWidth * 0.95f));
        // Passes comment0's text material, so this note and levelText are built with the same
        // material.
        comment1 = GUI3DTextBase.Instantiate(0, txt, explanationPos, TextAnchor.UpperCenter, TextAlignment.Left, 50, Color.red, onMouseTextFunc, baseTextMaterial);
        comment1.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));

        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.4f;
        comment1.transform.Translate(new Vector3(tmpPosX, tmpPosY, 0));

        comment1.layer = 10;
        comment1.transform.parent = GUI.transform;

        


        //レベルをセット
        txt = "農園レベルが" + userData.m_user.level.ToString() + "に上がりました";
        txt = CommonFunc.Instance().setAutomaticCarrierReturn3D(txt, 56, (int)(popBGWidth * 0.95f));
        levelText = GUI3DTextBase.Instantiate(0, txt, explanationPos, TextAnchor.UpperCenter, TextAlignment.Center, 56, Color.black, onMouseTextFunc, baseTextMaterial);
        levelText.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.85f;
        levelText.transform.Translate(new Vector3(tmpPosX, tmpPosY, 0));

        levelText.layer = 10;
        levelText.transform.parent = GUI.transform;

        // These handlers are set on the shared delegate holder before endBtn is built: a press
        // swaps the texture, and a release over the button calls OnYes.
        onMouseTextureFunc.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        onMouseTextureFunc.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        onMouseTextureFunc.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        onMouseTextureFunc.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnYes);

        // ====================================================================
        // ボタン
        // ====================================================================
        arrayRU = new Rect[2] { new Rect(), new Rect() };
        arrayIndex = new int[] { 2, 3 };
        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);

        endBtn = GUI3DTextureBase.Instantiate(0, explanationPos, arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);

        endBtn.transform.Translate(new Vector3(-popBGWidth / 2, -popBGHeight / 2, 0));
        tmpPosX = popBGWidth * 0.5f;
        tmpPosY = popBGHeight * 0.15f;
        endBtn.transform.Translate(new Vector3(tmpPosX, tmpPosY, 0));

        endBtn.transform.parent = GUI.transform; 
        endBtn.layer = 10;

        // onUpAsButton is cleared before yesBtn and noBtn are made, and the other handlers are
        // cleared after them; those buttons get their handlers through ChangeYesBtnFunc and
        // ChangeNoBtnFunc.
        onMouseTextureFunc.onUpAsButton = null;

        arrayRU = new Rect[2] { new Rect(), new Rect() };
        arrayIndex = new int[] { 2, 3 };
        arrayRU = CommonFunc.Instance().getGUI3DRectArray(rectUVs, arrayIndex);

        yesBtn = GUI3DTextureBase.Instantiate(0, explanationPos, arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);
        yesBtn.transform.parent = GUI.transform;
        // yesBtn and noBtn stay hidden; they carry handlers that can be passed on, as OnYes does
        // with noBtn.
        yesBtn.SetActive(false);
        noBtn = GUI3DTextureBase.Instantiate(0, explanationPos, arrayRU, textureImagePaths[arrayIndex[0]], baseMaterial, gameData.m_ScaleGUI, onMouseTextureFunc, GUIDefine.GUIAnchor.MiddleCenter);
        noBtn.transform.parent = GUI.transform;
        noBtn.SetActive(false);
        onMouseTextureFunc.onDown = null;
        onMouseTextureFunc.onUp = null;
        onMouseTextureFunc.onExit = null;
        onMouseTextureFunc.onUpAsButton = null;

        //演出オブジェクト
        this.GUI.SetActive(false);
        directShow = (GameObject)(GameObject.Instantiate(Resources.Load("Prefab/AvatarShow")));
        directShow.transform.position = new Vector3(0, 0, -5);
        // Scale grows linearly with the screen width and height.
        directShow.transform.localScale = new Vector3
            (0.0008818342f*gameData.m_screenRect.width, 0.0015625f*gameData.m_screenRect.height, 1);
        directShow.transform.parent= this.gameObject.transform;
        // The second assignment wins, so the animation ends up under showGUI.
        directShow.transform.parent = showGUI.transform;
        directShow.layer = 10;

        m_sprite = directShow.GetComponent<SsSprite>();
        // The sprite is loaded paused at frame 0; StartShow begins playback.
        m_sprite.PlayAtStart = false;
        m_sprite.Pause();
        m_sprite.Animation = (SsAnimation)Resources.Load("Animation/level up/assets/LEVEL_UP_anime_1_ssa");
        m_sprite.StartFrame = 0;
        
        this.initPosY = -(popBGHeight + gameData.m_screen_height) / 2;
    }

    public void StartShow()
    {
        // Stops the current BGM at once and plays the level-up sound; Update starts farm BGM again
        // when the animation ends.
        SingletonAudio<SoundPlayer>.instance.stopBGM(0.0f);
        SingletonAudio<SoundPlayer>.instance.playSE("levelup");
        CommonFunc.Instance().loadScreenIndicator(false);

        // The curtain object is active, but its renderer stays off until the panel rises.
        CurtainDefault3D.SetActive(true);
        CurtainDefault3D.renderer.enabled = false;
        m_sprite.StartFrame = 0;
        m_sprite.Play();
        // animeFrameNow is set back to 0, so Update's wrap check starts fresh.
        scene = Scene.Update;
        animeFrameNow = 0;
        AppManager.GetAppManager().loadMaskActive(false);
    }
    /// <summary>
    /// Needs the view built by InitView, since levelText is used without a check; levelText is
    /// refreshed with the user's current level.
    /// </summary>
    public void setInfo(int exp)
    {
        AppUserData userData = AppFunc.Instance().getUserData();
        string txt = string.Empty;
        txt = exp.ToString() + "の農園経験値を獲得しました";
        // expText is never assigned in the shown code, so this call is skipped while it is
        // unset.
        if (expText != null)
        {
            expText.GetComponent<GUI3DTextBase>().ChangeText(txt);
        }
        //レベルをセット
        txt = "農園レベルが" + userData.m_user.level.ToString() + "に上がりました";
        levelText.GetComponent<GUI3DTextBase>().ChangeText(txt);
        CommonFunc.Instance().debugLog(txt);
    }
    /// <summary>
    /// Needs parentFarm or parentQuest to be set; when the farm is null, the quest branch runs.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            CommonFunc.Instance().loadScreenIndicator(true);

            this.gameObject.transform.position = new Vector3(0, 0, 0);
            if (parentFarm != null)
            {
                parentFarm.statusDivide.setActive(true);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> cancelOnMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                // The owner's status panel gets this object's noBtn handlers, so whatever was set
                // here through ChangeNoBtnFunc carries over to that panel's no button.
                cancelOnMouseFunc = noBtn.GetComponent<GUI3DTextureBase>().onMouse;
                parentFarm.statusDivide.ChangeNoBtnFunc(cancelOnMouseFunc);
                parentFarm.statusDivide.Rise();
            }
            else
            {
                parentQuest.statusDivide.setActive(true);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> cancelOnMouseFunc = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                cancelOnMouseFunc = noBtn.GetComponent<GUI3DTextureBase>().onMouse;
                parentQuest.statusDivide.ChangeNoBtnFunc(cancelOnMouseFunc);
                parentQuest.statusDivide.Rise();
            }
            // Teardown comes last: noBtn's handlers are read before setActive(false) destroys the
            // view.
            this.setActive(false);

        }
    /// <summary>
    /// These setters need the buttons built by InitView, so they work only after setActive(true).
    /// </summary>
    public void ChangeEndBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        endBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);

    }
    public void ChangeYesBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        yesBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);

    }
    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }

    /// <summary>
    /// A press shows texture state 1, and a release or leaving the button shows state 0; the end
    /// button here gets the rects of paths 2 and 3, in that order.
    /// </summary>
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
    /// Called from Update when the animation wraps. It hides the animation, shows the panel and
    /// starts it sliding up by consMoveY per frame from initPosY. From -899 it reaches y = 1 after
    /// nine frames, and Update then snaps it to 0.
    /// </summary>
    public void Rise()
    {

        this.SetInitPosition();
        showGUI.SetActive(false);
        this.GUI.SetActive(true);

        //ボタンをセットする
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = consMoveY;
        AppManager.GetAppManager().loadMaskActive(false);
    }

    /// <summary>
    /// Only sets the flags. The slide-out runs in Update, using the negative moveY that the end of
    /// the slide-in left behind.
    /// </summary>
    public void Hide()
    {
        this.dirAnime = -1;
        this.isAnime = true;
    }

    public void SetInitPosition()
    {
        // Adds initPosY to the current position, so the object has to be at the origin before Rise
        // for the panel to start at initPosY.
        this.gameObject.transform.Translate(0.0f, initPosY, 0.0f);
    }

    void Update()
    {
        switch( scene)
        {
            case Scene.Update:

                // A current frame lower than the last one seen means the animation has wrapped;
                // until then, the frame is recorded on each tick.
                if (animeFrameNow > m_sprite._animeFrame)
                {
                    AppGameData gameData = AppFunc.Instance().getGameData();
                    AppUserData userData = AppFunc.Instance().getUserData();

                    // Pins the sprite to its end frame with zero speed and pauses it.
                    m_sprite.AnimFrame = m_sprite.EndFrame;
                    m_sprite.StartFrame = m_sprite.EndFrame;
                    m_sprite.Speed = 0;
                    m_sprite.Pause();
                    // A selected id of 0, or the user's own id, means the user's own view: an own
                    // farm gets nouenOne and anything else gets nouenCouple, as does viewing
                    // another user.
                    if (userData.m_user.id == gameData.m_selectUserId ||gameData.m_selectUserId == 0)
                    {
                        if (gameData.m_selectFarmType == FarmType.Own)
                        {
                            //[SSTP09_1] ここにBGMの再生を記載
                            SingletonAudio<SoundPlayer>.instance.playBGM("nouenOne", 0.00001f, true);
                        }
                        else
                        {
                            //[SSTP09_1] ここにBGMの再生を記載
                            SingletonAudio<SoundPlayer>.instance.playBGM("nouenCouple", 0.00001f, true);
                        }
                    }
                    else
                    {
                        //[SSTP09_1] ここにBGMの再生を記載
                        SingletonAudio<SoundPlayer>.instance.playBGM("nouenCouple", 0.00001f, true);
                    }
                    Rise();
                    // The curtain is shown together with the panel, and moving to Wait makes this
                    // branch run only once per StartShow.
                    CurtainDefault3D.renderer.enabled = true;
                    scene = Scene.Wait;

                }
                else
                {
                    animeFrameNow = m_sprite._animeFrame;

                }
                break;
            case Scene.Wait:
                if (this.isAnime)
                {
                    AppGameData gameData = AppFunc.Instance().getGameData();
                    this.gameObject.transform.Translate(0.0f, moveY, 0.0f);
                    switch (this.dirAnime)
                    {
                        case 1:
                            // The slide-in stops only while moving upward. Crossing above 0 snaps
                            // the panel to the origin and sets a downward step five times the
                            // GUI-height-scaled base for a later Hide.
                            if (moveY > 0)//上に上がっていくとき
                            {
                                if (this.gameObject.transform.position.y > 0.0f)
                                {
                                    this.gameObject.transform.position = new Vector3(0, 0, 0);
                                    moveY = -this.consMoveY * gameData.m_screenGUIRect.height*5;
                                    this.isAnime = false;
                                }
                            }
                            break;

                        case -1:
                            // Once the panel is back at or below initPosY, the whole view is torn
                            // down. Unity's Destroy takes effect after the current frame's update,
                            // so the curtain can still be deactivated right after
                            // setActive(false).
                            if (this.gameObject.transform.position.y <= initPosY)
                            {
                                CommonFunc.Instance().loadScreenIndicator(false);

                                this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
                                this.isAnime = false;
                            
                                setActive(false);
                                CurtainDefault3D.SetActive(false);
              
                                this.gameObject.SetActive(false);
                                this.gameObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
                            }
                            break;
                        default:

                            break;
                
                    }
                }
                break;
            default:
                break;
        }
    }
    //================================================

}
