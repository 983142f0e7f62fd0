/*
 * Builds the farm screen's right-hand column of 3D buttons (scarecrow, weather, notice, bonus,
 * couple log), with badge icons and a scarecrow countdown, and slides the column in along X.
 * Instantiate attaches the component under the farm's GUI and Init leaves it inactive. Rise tears
 * the view down and rebuilds it through setActive and InitView, starts the slide, then calls
 * setIcon to pick which buttons show for the current farm type. Every button draws from one packed
 * atlas: rectUVs is indexed in parallel with textureImagePaths, and the buttons share one
 * material. Update counts down the user's m_scarecrowTime and moves the column while isAnime is
 * set, and OnPush routes taps by button id to panels, scene changes or the weather request whose
 * reply getRequestWeatherForecast handles.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FarmRightGUI : MonoBehaviour
{
    /// <summary>
    /// Button kinds, cast from GUI3DTextureBase.id in OnPush; InitView passes 0, 1, 2, 3 and 5 as
    /// the first argument of the matching buttons.
    /// </summary>
    enum ICon
    {
        Scarecrow = 0,
        Weather,
        Notice,
        Bonus,
        Serial,
        CoupleLog,
    }

    /// <summary>
    /// Vertical screen positions given to setGUI3DPosition: row 0 holds weather and scarecrow, row
    /// 1 holds notice and couple log, row 2 holds bonus.
    /// </summary>
    public const float BTN_0_POS_Y = 0.77f;
    public const float BTN_1_POS_Y = 0.6f;
    public const float BTN_2_POS_Y = 0.43f;
    public const float BTN_3_POS_Y = 0.24f;

    /// <summary>
    /// Value that Rise and Update copy into elapsedTime when the column reaches or is held in its
    /// shown state.
    /// </summary>
    public const float closeTime = 20f;
    public const float speed = 0.03f;
    /// <summary>
    /// World X of the notice button after InitView places it; the weather, bonus and couple log
    /// buttons are moved to this same X so the column lines up.
    /// </summary>
    public float BTN_BASE_POS_X;

    /// <summary>
    /// Per-frame slide multiplier, set to 100 in Init; moveX is this times
    /// AGD.m_screenGUIRect.width, negative when sliding in and positive when sliding out.
    /// </summary>
    public float consMoveX;

    public MainFarmBase parentFarm { get; private set; }
    public GameObject GUI { get; private set; }
    public GameObject scarecrow { get; private set; }
    public GameObject weather { get; private set; }
    public GameObject notice { get; private set; }
    public GameObject bonus { get; private set; }
    public GameObject coupleLog { get; private set; }
    public GameObject scarecrowTime { get; private set; }
    public GameObject scarecrowIcon { get; private set; }
    public GameObject noticeNewIcon { get; private set; }
    public GameObject bonusIcon { get; private set; }

    public bool isAnime { get; private set; }
    /// <summary>
    /// Slide state read by Update and Rise: 1 slides left toward x = 0, -1 slides right toward
    /// initPosX, 2 holds still at the shown position.
    /// </summary>
    public int dirAnime { get; private set; }
    public float moveX { get; private set; }

    public Texture2D[] texBase;
    public Texture2D texMain;
    /// <summary>
    /// Atlas sub-rects from PackTextures, one per entry of textureImagePaths and in the same order,
    /// so a path index also selects its rect.
    /// </summary>
    public Rect[] rectUVs;

    public string[] textureImagePaths;

    public Material baseMaterial;
    public Material baseTextMaterial;

    /// <summary>
    /// Offset that SetInitPosition adds to start the column off to the right; Update's slide-out
    /// stops once x reaches it.
    /// </summary>
    public float initPosX { get; private set; }

    public bool initCreateFlag = true;

    public float elapsedTime;
    /// <summary>
    /// Seconds built up from Time.deltaTime since the countdown last dropped one second.
    /// </summary>
    private float scarecrowTimeCnt;
    
    /// <summary>
    /// Creates a GameObject under parent.GUI, adds this component and runs Init; because Init
    /// deactivates the object, nothing shows until Rise is called.
    /// </summary>
    public static FarmRightGUI Instantiate(MainFarmBase parent)
    {
        GameObject obj = new GameObject("FarmRightGUI");

        obj.transform.parent = parent.GUI.transform;
        obj.AddComponent<FarmRightGUI>();
        obj.GetComponent<FarmRightGUI>().Init(parent);
        return obj.GetComponent<FarmRightGUI>();
    }

    /// <summary>
    /// Stores the parent farm and resets the slide settings; the buttons themselves are built later
    /// by InitView, not here.
    /// </summary>
    public void Init(MainFarmBase parent)
    {
        parentFarm = parent;

        elapsedTime = 0f;

        consMoveX = 100f;

        AppGameData gameData = AppFunc.Instance().getGameData();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Frees the atlas texture and materials, then setActive(false) also destroys the GUI child
    /// that holds every button.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        setActive(false);
    }

    /// <summary>
    /// False releases the atlas, both materials and the GUI root of all buttons; true rebuilds them
    /// all through InitView, unloads assets with no remaining references, and hides the loading
    /// indicator.
    /// </summary>
    public void setActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        if(!isActive)
        {
            Destroy(texMain);
            Destroy(baseMaterial);
            Destroy(baseTextMaterial);
            Destroy(GUI);
        }
        else
        {
            InitView();
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }

    /// <summary>
    /// Loads every icon texture, packs them into one atlas, then makes each button with
    /// GUI3DTextureBase.Instantiate, placing it by screen fraction and by offsets from the buttons
    /// made before it. The order matters: notice must come first because it sets BTN_BASE_POS_X and
    /// the material later buttons use, and weather must precede scarecrow, which is placed beside
    /// it.
    /// </summary>
    public void InitView()
    {
        AppGameData AGD = AppFunc.Instance().getGameData();
        AppUserData AUD = AppFunc.Instance().getUserData();

        GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseListener = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> mouseListenerText = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();

        Rect[] rect;
        int[] buttons;
        Vector3 localPos = new Vector3(0f, 0f, 0f);

        scarecrowTimeCnt = 0;
        elapsedTime = 0f;
        isAnime = false;

        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        initCreateFlag = false;

        // Pairs of entries are a button's normal and pressed image, picked by ChangeTexture(0) and
        // ChangeTexture(1); the pair indices used below (0-1, 2-3, 4-5, 6-13, 16-17, 20-21) and
        // the badges 14 and 15 depend on this exact order.
        textureImagePaths = new string[] {
            "Image/GUI/Icon/icon_013_0",
            "Image/GUI/Icon/icon_013_0",
            "Image/GUI/Button/button_106_0",
            "Image/GUI/Button/button_106_1",
            "Image/GUI/Button/button_107_0",
            "Image/GUI/Button/button_107_1",
            "Image/GUI/Icon/icon_012_0",
            "Image/GUI/Icon/icon_012_0",
            "Image/GUI/Icon/icon_012_1",
            "Image/GUI/Icon/icon_012_1",
            "Image/GUI/Icon/icon_012_2",
            "Image/GUI/Icon/icon_012_2",
            "Image/GUI/Icon/icon_012_3",
            "Image/GUI/Icon/icon_012_3",
            "Image/GUI/Icon/icon_014",
            "Image/GUI/Icon/icon_015",
            "Image/GUI/Icon/icon_012_4",
            "Image/GUI/Icon/icon_012_4",
            "Image/GUI/Button/button_244_0",
            "Image/GUI/Button/button_244_1",
            "Image/GUI/Button/button_331_0",
            "Image/GUI/Button/button_331_1"
        };

        texBase = new Texture2D[textureImagePaths.Length];
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        // PackTextures resizes this empty texture into one atlas with 1 pixel of padding and a
        // 4096 maximum size, and returns each source's UV rect in input order.
        texMain = new Texture2D(0, 0);
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1f, 1f, 1f, 1f);

        // Once packed, the source textures are dropped from the array so the later
        // Resources.UnloadUnusedAssets in setActive can free them.
        for (int i = 0; i < textureImagePaths.Length; i++)
        {
            texBase[i] = null;
        }
        System.GC.Collect();

        mouseListener.onDown = OnDown;
        mouseListener.onUp = OnUp;
        mouseListener.onExit = OnExit;
        mouseListener.onUpAsButton = OnPush;

        //お知らせ
        localPos = new Vector3(0f, 0f, -3f);
        rect = new Rect[2];
        buttons = new int[] { 2, 3 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        notice = GUI3DTextureBase.Instantiate(2, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Starts at the right screen edge (x fraction 1) on row 1, then moves left by half its
        // width; with the MiddleCenter anchor this puts the button's right edge on the screen
        // edge.
        notice.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1f, BTN_1_POS_Y, notice.transform.position.z));
        float x = -notice.transform.localScale.x / 2f;
        float y = 0f;
        notice.transform.Translate(x, y, 0f);
        notice.transform.parent = GUI.transform;
        notice.layer = 10;

        BTN_BASE_POS_X = notice.transform.position.x;

        // From here on, buttons are given the material held by the notice button's renderer
        // instead of the one built above, and setActive(false) destroys that one.
        baseMaterial = notice.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        rect = new Rect[1];
        buttons = new int[] { 14 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        noticeNewIcon = GUI3DTextureBase.Instantiate(2, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        noticeNewIcon.transform.position = notice.transform.position;
        // Places the new-notice badge up and to the left of the notice center by width/2.5 and
        // height/2.5, with a tiny negative Z so it draws in front of the button.
        x = -notice.transform.localScale.x / 2.5f;
        y = notice.transform.localScale.y / 2.5f;
        noticeNewIcon.transform.Translate(x, y, -0.0001f);
        noticeNewIcon.transform.parent = GUI.transform;
        noticeNewIcon.layer = 10;
        // The badge's collider is turned off so it never catches taps meant for the notice button
        // beneath it.
        noticeNewIcon.GetComponent<MeshCollider>().enabled = false;
        noticeNewIcon.SetActive(false);

        //共育ログ
        rect = new Rect[2];
        buttons = new int[] { 20, 21 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        coupleLog = GUI3DTextureBase.Instantiate(5, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Uses the same row as notice; setIcon never turns both on together, since the couple
        // branch hides notice and the main branch hides couple log.
        coupleLog.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, BTN_1_POS_Y, coupleLog.transform.position.z));
        coupleLog.transform.position = new Vector3(BTN_BASE_POS_X, coupleLog.transform.position.y, coupleLog.transform.position.z);
        x = 0f;
        y = 0f;
        coupleLog.transform.Translate(x, y, 0f);
        coupleLog.transform.parent = GUI.transform;
        coupleLog.layer = 10;

        //おてつだいレポート
        rect = new Rect[2];
        buttons = new int[] { 4, 5 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        bonus = GUI3DTextureBase.Instantiate(3, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        bonus.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, BTN_2_POS_Y, bonus.transform.position.z));
        bonus.transform.position = new Vector3(BTN_BASE_POS_X, bonus.transform.position.y, bonus.transform.position.z);
        x = 0f;
        y = 0f;
        bonus.transform.Translate(x, y, 0f);
        bonus.transform.parent = GUI.transform;
        bonus.layer = 10;

        rect = new Rect[1];
        buttons = new int[] { 15 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        bonusIcon = GUI3DTextureBase.Instantiate(3, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        bonusIcon.transform.position = bonus.transform.position;
        // Puts the bonus badge on the bonus button's top-left corner, half a width left and half a
        // height up from its center.
        x = -bonus.transform.localScale.x / 2f;
        y = bonus.transform.localScale.y / 2f;
        bonusIcon.transform.Translate(x, y, -0.0001f);
        bonusIcon.transform.parent = GUI.transform;
        bonusIcon.layer = 10;
        bonusIcon.GetComponent<MeshCollider>().enabled = false;
        bonusIcon.SetActive(false);

        //天気
        rect = new Rect[2];
        buttons = new int[] {6, 7};
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        weather = GUI3DTextureBase.Instantiate(1, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        weather.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0f, BTN_0_POS_Y, weather.transform.position.z));
        weather.transform.position = new Vector3(BTN_BASE_POS_X, weather.transform.position.y, weather.transform.position.z);
        x = 0f;
        y = 0f;
        weather.transform.Translate(x, y, 0f);
        weather.transform.parent = GUI.transform;
        weather.layer = 10;

        //案山子
        rect = new Rect[2];
        buttons = new int[] { 0, 1 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        scarecrow = GUI3DTextureBase.Instantiate(0, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        scarecrow.transform.position = weather.transform.position;
        // Sets scarecrow flush against the left side of weather and lines up their top edges; for
        // example, heights of 2 and 1.5 give y = 1 - 0.75 = 0.25.
        x = -weather.transform.localScale.x / 2f - scarecrow.transform.localScale.x / 2f;
        y = weather.transform.localScale.y / 2f - scarecrow.transform.localScale.y / 2f;
        scarecrow.transform.Translate(x, y, 0f);
        scarecrow.transform.parent = GUI.transform;
        scarecrow.layer = 10;

        rect = new Rect[1];
        buttons = new int[] { 15 };
        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);

        scarecrowIcon = GUI3DTextureBase.Instantiate(0, localPos, rect, textureImagePaths[buttons[0]], baseMaterial, AGD.m_ScaleGUI, mouseListener, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        scarecrowIcon.transform.position = scarecrow.transform.position;
        x = -scarecrow.transform.localScale.x / 2f;
        y = scarecrow.transform.localScale.y / 2f;
        scarecrowIcon.transform.Translate(x, y, -0.0001f);
        scarecrowIcon.transform.parent = GUI.transform;
        scarecrowIcon.layer = 10;
        scarecrowIcon.GetComponent<MeshCollider>().enabled = false;
        scarecrowIcon.SetActive(false);

        //案山子鳴き時間
        int hour = (int)AUD.m_scarecrowTime / 3600;
        int minute = ((int)AUD.m_scarecrowTime % 3600) / 60;
        string str = hour.ToString() + ":" + minute.ToString("d2");

        int scale = 44;
        scarecrowTime = GUI3DTextBase.Instantiate(0, str, localPos, TextAnchor.MiddleCenter, TextAlignment.Center, scale, Color.black, mouseListenerText, null);
        scarecrowTime.transform.position = scarecrow.transform.position;
        x = 0f;
        // Places the countdown text below the scarecrow center by 0.325 of the button height, in
        // front of it, with its collider off so taps reach the scarecrow.
        y = -scarecrow.transform.localScale.y * 0.325f;
        scarecrowTime.transform.Translate(x, y, -0.0001f);
        scarecrowTime.transform.parent = GUI.transform;
        scarecrowTime.layer = 10;
        scarecrowTime.GetComponent<MeshCollider>().enabled = false;
        // Keeps the text's material so that setActive(false) and OnDestroy can destroy it.
        baseTextMaterial = scarecrowTime.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        mouseListener.onDown = null;
        mouseListener.onUp = null;
        mouseListener.onExit = null;
        mouseListener.onUpAsButton = null;

        // Width of the notice button plus half the new badge's width; SetInitPosition uses it to
        // start the column that far to the right.
        initPosX = notice.transform.localScale.x + noticeNewIcon.transform.localScale.x / 2f;

        // Leaves the object inactive; Rise turns it back on after placing it at the start
        // position.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles a completed tap on a column button: shows the indicator, resets the button to its
    /// normal image, then acts on gui.id. curtainFlag records whether a panel opened; the block
    /// after the switch either raises the curtain and locks farm touch, or hides the indicator when
    /// nothing opened.
    /// </summary>
    public void OnPush(GUI3DTextureBase gui)
    {
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        AppGameData AGD = AppFunc.Instance().getGameData();
        AppUserData AUD = AppFunc.Instance().getUserData();

        gui.ChangeTexture(0);

        bool curtainFlag = false;

        CommonFunc.Instance().troutLevelUpAnimationClear(parentFarm);

        switch ((ICon)gui.id)
        {
            case ICon.Scarecrow:
                // The scarecrow panel opens only when 86400 seconds (one day) or less are left;
                // above that curtainFlag stays false and the tap only hides the indicator again.
                if (AUD.m_scarecrowTime <= 86400f) {
                    SingletonAudio<SoundPlayer>.instance.playSE("tap");
                    CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                    curtainFlag = true;
                    parentFarm.actMenuItemScare.setActive(true);
                    parentFarm.actMenuItemScare.setInfo(ItemCategoryEnum.Scarecrow);
                    parentFarm.SetGUIActive(false);
                    GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseListener = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                    mouseListener.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(parentFarm.actMenuItemScare.OnBtnDown);
                    mouseListener.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(parentFarm.actMenuItemScare.OnBtnExit);
                    mouseListener.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(parentFarm.actMenuItemScare.OnBtnUp);
                    // The panel's end button reverses the opening: it hides the item panel, brings
                    // back the short menu and farm GUI, lowers the curtain and re-enables farm
                    // touch.
                    mouseListener.onUpAsButton = (g) =>
                    {
                        SingletonAudio<SoundPlayer>.instance.playSE("back");
                        parentFarm.shortMenu.shortMenuActive(true, false);
                        parentFarm.actMenuItemScare.Hide();
                        parentFarm.SetTouchEnable(true);
                        parentFarm.CurtainDefault3D.SetActive(false);
                        parentFarm.SetGUIActive(true);
                    };
                    parentFarm.actMenuItemScare.ChangeEndBtnFunc(mouseListener);
                    parentFarm.actMenuItemScare.setList();
                    parentFarm.actMenuItemScare.Rise();
                }
                break;

            case ICon.Weather:
                SingletonAudio<SoundPlayer>.instance.playSE("tap");
                curtainFlag = true;

                var options = new Hashtable();
                // Only sends the request; the forecast panel is opened later by
                // getRequestWeatherForecast, while the curtain raised below stays up in the
                // meantime.
                SingletonMonoBehaviour<ApiRequest>.Instance.Request("weather.forecast", options, getRequestWeatherForecast, false);
                break;

            case ICon.Notice:
                SingletonAudio<SoundPlayer>.instance.playSE("tap");

                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

                // Opens the notice scene on the manage list with no notice picked (id -1).
                AGD.setnNoticeKind(NoticeKind.Manage);
                AGD.setNoticeSelectId(-1);

                CommonFunc.Instance().changeScene("Notice", true, true);
                break;

            case ICon.Bonus:
                SingletonAudio<SoundPlayer>.instance.playSE("tap");

                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

                curtainFlag = true;

                parentFarm.statusDivide.setActive(true);
                
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseListenerRecieveStatusPoint = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
                mouseListenerRecieveStatusPoint.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(parentFarm.statusDivide.OnBtnUp);
                mouseListenerRecieveStatusPoint.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(parentFarm.statusDivide.OnBtnDown);
                mouseListenerRecieveStatusPoint.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(parentFarm.statusDivide.OnBtnExit);
                // The "no" button of the status panel restores the short menu, GUI and base scene
                // and lowers the curtain, but leaves farm touch disabled.
                mouseListenerRecieveStatusPoint.onUpAsButton = (g) =>
                {
                    parentFarm.shortMenu.shortMenuActive(true, false);
                    parentFarm.SetTouchEnable(false);
                    parentFarm.CurtainDefault3D.SetActive(false);
                    parentFarm.SetGUIActive(true);
                    parentFarm.scene = parentFarm.baseScene;
                };
                parentFarm.statusDivide.ChangeNoBtnFunc(mouseListenerRecieveStatusPoint);
                parentFarm.statusDivide.Rise();
                break;

            // Serial does nothing, so curtainFlag stays false and the indicator is hidden below.
            case ICon.Serial:
                break;

            case ICon.CoupleLog:
                SingletonAudio<SoundPlayer>.instance.playSE("tap");

                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);

                AppFunc.Instance().getGameData().setLivingKind(LivingKind.Log);
                CommonFunc.Instance().changeScene("Living", true, true);
                break;
        }

        // Notice and couple log are skipped because they have already started a scene change and
        // should keep the indicator up.
        if (gui.id != (int)ICon.Notice && gui.id != (int)ICon.CoupleLog)
        {
            CommonFunc.Instance().debugLog(curtainFlag);
            if (curtainFlag)
            {
                CommonFunc.Instance().debugLog("here");
                parentFarm.shortMenu.shortMenuActive(false, false);
                parentFarm.SetTouchEnable(false);
                parentFarm.CurtainDefault3D.SetActive(true);
                parentFarm.SetGUIActive(false);
            }
            else
            {
                CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            }
        }
    }

    /// <summary>
    /// お知らせ、お手伝いレポートボタン本体の状態を変更し、案山子、案山子時間、お知らせ、天気、新着、ゲストイベント状態を変更
    /// </summary>
    public void setIcon()
    {
        AppGameData AGD = AppFunc.Instance().getGameData();
        AppUserData AUD = AppFunc.Instance().getUserData();

        string str = string.Empty;

        //彼女の畑　メニュー
        if (AGD.m_selectFarmType == FarmType.Couple)
        {
            scarecrow.SetActive(false);
            scarecrowIcon.SetActive(false);
            scarecrowTime.SetActive(false);
            notice.SetActive(false);
            bonus.SetActive(false);
            noticeNewIcon.SetActive(false);
            bonusIcon.SetActive(false);
            coupleLog.SetActive(false);
            weather.SetActive(false);

            if (parentFarm.userData.id == AUD.m_user.id)
            {
                weather.SetActive(true);
                WeatherEnum weatherForecast = WeatherEnum.Sunny;
                // Forecast choice: Sunny when the list is empty, otherwise entry 0, or entry 1 if
                // weatherChangeFlag is set and a second entry exists. For example [Rain, Snow]
                // with the flag set gives Snow, and [Rain] with the flag set gives Rain.
                if (parentFarm.weatherInfoList.Count > 0)
                {
                    weatherForecast = parentFarm.weatherInfoList[0].forecast;
                    if (parentFarm.weatherChangeFlag)
                    {
                        if (parentFarm.weatherInfoList.Count > 1)
                        {
                            weatherForecast = parentFarm.weatherInfoList[1].forecast;
                        }
                    }
                }
                changeWeatherIcon(weatherForecast);
                scarecrow.SetActive(false);
                scarecrowTime.SetActive(false);
                // The scarecrow and its countdown are hidden above and come back only if
                // checkPeriodScarecrow allows it, by way of setScarecrow.
                if (CommonFunc.Instance().checkPeriodScarecrow())
                {
                    setScarecrow();
                }
                coupleLog.SetActive(true);
            }
        }
        //お友達の畑　メニュー
        else if (AGD.m_selectFarmType == FarmType.Friend)
        {
            scarecrow.SetActive(false);
            scarecrowIcon.SetActive(false);
            scarecrowTime.SetActive(false);
            weather.SetActive(false);
            notice.SetActive(false);
            bonus.SetActive(false);
            noticeNewIcon.SetActive(false);
            bonusIcon.SetActive(false);
            coupleLog.SetActive(false);
        }
        //メインの畑（兼ゲストの全てメニュー）
        else
        {
            notice.SetActive(true);
            noticeNewIcon.SetActive(false);

            coupleLog.SetActive(false);

            scarecrow.SetActive(false);
            scarecrowTime.SetActive(false);
            if (CommonFunc.Instance().checkPeriodScarecrow())
            {
                setScarecrow();
            }


            weather.SetActive(true);
            WeatherEnum weatherForecast = WeatherEnum.Sunny;

            if (parentFarm.weatherInfoList.Count > 0)
            {
                weatherForecast = parentFarm.weatherInfoList[0].forecast;
                if (parentFarm.weatherChangeFlag)
                {
                    if (parentFarm.weatherInfoList.Count > 1)
                    {
                        weatherForecast = parentFarm.weatherInfoList[1].forecast;
                    }
                }
            }
            changeWeatherIcon(weatherForecast);

            // The bonus badge is hidden in both branches; only the bonus button itself depends on
            // statusPt.
            if ((AUD.m_user.statusPt) > 0)
            {
                bonus.SetActive(true);
                bonusIcon.SetActive(false);
            }
            else
            {
                bonus.SetActive(false);
                bonusIcon.SetActive(false);
            }

            // The new-notice badge, hidden just above, is shown again when parentFarm.noticeYet is
            // above 0.
            if (parentFarm.noticeYet > 0)
            {
                noticeNewIcon.SetActive(true);
            }
        }
    }

    /// <summary>
    /// アイコンの状態を変更
    /// </summary>
    public void setScarecrow()
    {
        AppGameData AGD = AppFunc.Instance().getGameData();
        AppUserData AUD = AppFunc.Instance().getUserData();

        string str = string.Empty;

        scarecrow.SetActive(true);
        scarecrowTime.SetActive(true);

        if (AUD.m_scarecrowTime >= 86400f)
        {
            int hour = (int)AUD.m_scarecrowTime / (60 * 60 * 24);
            int minute = ((int)AUD.m_scarecrowTime % 86400) / 3600;
            str = hour.ToString() + "日";
            scarecrowTime.GetComponent<GUI3DTextBase>().ChangeText(str);
        }
        else
        {
            int hour = (int)AUD.m_scarecrowTime / 3600;
            int minute = ((int)AUD.m_scarecrowTime % 3600) / 60;
            str = hour.ToString() + ":" + minute.ToString("d2");
            scarecrowTime.GetComponent<GUI3DTextBase>().ChangeText(str);
        }
    }

    /// <summary>
    /// アニメーションでメニューボタンを上に動かす
    /// </summary>
    public void Rise()
    {
        AppGameData AGD = AppFunc.Instance().getGameData();

        if (isAnime)
        {
            switch (dirAnime)
            {
                case 1:
                    // GUI上がってる
                    break;
                case -1:
                    // GUI下がるアニメーション
                    gameObject.SetActive(true);
                    dirAnime = 1;
                    moveX = -consMoveX * AGD.m_screenGUIRect.width;
                    break;
                case 2:
                    // GUI見えてるけどアニメ中
                    elapsedTime = closeTime;
                    break;
            }
        }
        else
        {
            setActive(false);
            setActive(true);
            SetInitPosition();
            gameObject.SetActive(true);
            dirAnime = 1;
            moveX = -consMoveX * AGD.m_screenGUIRect.width;
            isAnime = true;
        }
        setIcon();
    }

    /// <summary>
    /// アニメーションでメニューボタンを下に動かす
    /// </summary>
    public void Hide()
    {
        AppGameData AGD = AppFunc.Instance().getGameData();
        moveX = consMoveX * AGD.m_screenGUIRect.width;

        isAnime = false;
        gameObject.SetActive(false);
        gameObject.transform.position = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Shows the pressed image and blocks farm touch so the press does not also reach the farm
    /// beneath.
    /// </summary>
    public void OnDown(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(1);
        parentFarm.SetTouchEnable(false);
    }

    public void OnUp(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
        parentFarm.SetTouchEnable(true);
    }

    /// <summary>
    /// Reverts to the normal image when the pointer leaves; touch stays off until OnUp runs.
    /// </summary>
    public void OnExit(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);
    }

    /// <summary>
    /// メニューの初期位置設定
    /// DownAnimeで見えない状態で見えないようにする
    /// </summary>
    private void SetInitPosition()
    {
        gameObject.transform.Translate(initPosX, 0f, 0f);
    }

    /// <summary>
    /// Takes at most one second off m_scarecrowTime per frame once a full second has built up,
    /// carrying the remainder; a 2.5 second frame takes off 1 and leaves 1.5 for the next frames.
    /// The time is clamped at 0 and the label redrawn in day or hour:minute form. It then moves the
    /// column by moveX while isAnime is set.
    /// </summary>
    void Update()
    {
        AppUserData AUD = AppFunc.Instance().getUserData();

        if (AUD.m_scarecrowTime > 0f)
        {
            scarecrowTimeCnt += Time.deltaTime;
            float deltaTime = 1f;

            if (scarecrowTimeCnt >= 1f)
            {
                scarecrowTimeCnt--;

                AUD.m_scarecrowTime = AUD.m_scarecrowTime - deltaTime;
                if (AUD.m_scarecrowTime <= 0f)
                {
                    AUD.m_scarecrowTime = 0f;
                }

                if (AUD.m_scarecrowTime >= 86400f)
                {
                    int hour = (int)AUD.m_scarecrowTime / (60*60*24);
                    int minute = ((int)AUD.m_scarecrowTime % 86400) / 3600;
                    string str = hour.ToString() + "日";
                    scarecrowTime.GetComponent<GUI3DTextBase>().ChangeText(str);
                }
                else
                {
                    int hour = (int)AUD.m_scarecrowTime / 3600;
                    int minute = ((int)AUD.m_scarecrowTime % 3600) / 60;
                    string str = hour.ToString() + ":" + minute.ToString("d2");
                    scarecrowTime.GetComponent<GUI3DTextBase>().ChangeText(str);
                }
            }
        }

        if (isAnime)
        {
            AppGameData AGD = AppFunc.Instance().getGameData();

            switch (dirAnime)
            {
                // Sliding in: moves by the negative moveX each frame until X passes below 0, then
                // snaps to the origin, flips moveX positive for a later slide-out, and switches to
                // the resting state 2.
                case 1:
                    gameObject.transform.Translate(moveX, 0f, 0f);
                    if (gameObject.transform.position.x < 0f)
                    {
                        gameObject.transform.position = new Vector3(0f, 0f, 0f);
                        moveX = consMoveX * AGD.m_screenGUIRect.width;

                        elapsedTime = closeTime;
                        dirAnime = 2;
                    }
                    break;

                // Sliding out: moves right until X reaches initPosX, then destroys the buttons
                // through setActive(false), ends the slide, resets position and gives touch back
                // to the farm.
                case -1:
                    gameObject.transform.Translate(moveX, 0f, 0f);
                    if (gameObject.transform.position.x >= initPosX)
                    {
                        setActive(false);

                        moveX = -consMoveX * AGD.m_screenGUIRect.width;

                        isAnime = false;
                        gameObject.SetActive(false);
                        gameObject.transform.position = new Vector3(0f, 0f, 0f);

                        parentFarm.SetTouchEnable(true);
                    }
                    break;

                case 2:
                    break;
            }
        }
    }

    /// <summary>
    /// UVの変更
    /// </summary>
    /// <param name="kind">Kind.</param>
    public void changeWeatherIcon(WeatherEnum kind)
    {
        Rect[] rect = new Rect[2];
        int[] buttons = new int[2];

        switch (kind)
        {
            case WeatherEnum.Sunny:
                buttons = new int[2] { 6, 7 };
                break;

            case WeatherEnum.Cloudy:
                buttons = new int[2] { 8, 9 };
                break;

            case WeatherEnum.Rain:
                buttons = new int[2] { 10, 11 };
                break;

            case WeatherEnum.Snow:
                buttons = new int[2] { 12, 13 };
                break;

            case WeatherEnum.Typhoon:
                buttons = new int[2] { 16, 17 };
                break;

            case WeatherEnum.Event:
                buttons = new int[2] { 6, 7 };
                break;

            default:
                buttons = new int[2] { 6, 7 };
                break;
        }

        rect = CommonFunc.Instance().getGUI3DRectArray(rectUVs, buttons);
        weather.GetComponent<GUI3DTextureBase>().ChangeTextureRects(rect);
        weather.GetComponent<GUI3DTextureBase>().ChangeTexture(0);
    }

    /// <summary>
    /// 天気予報の取得
    /// </summary>
    public void getRequestWeatherForecast(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestWeatherForecast");
        if (SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
            if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
            {
                CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
                CommonFunc.Instance().debugLog("RequestWeatherForecast ok");
                AppUserData AUD = AppFunc.Instance().getUserData();
                IDictionary rootNode = (IDictionary)MiniJSON.Json.Deserialize(result.text);

                // Without a non-null "today" value, the default date string is used, and every
                // forecast entry is stamped with it.
                string today = "1970-01-01";
                if (rootNode.Contains("today") && rootNode["today"] != null)
                {
                    today = rootNode["today"].ToString();
                }

                bool quest = false;
                // Any non-null "quest" value counts as true; its content is not read.
                if (rootNode.Contains("quest") && rootNode["quest"] != null)
                {
                    quest = true;
                }

                int[] todayDate = new int[6];
                todayDate = CommonFunc.Instance().splitDateTime(today + " 00:00:00", false);

                List<WeatherForecastInfo> weatherForecastList = new List<WeatherForecastInfo>();
                if (rootNode.Contains("weather") && rootNode["weather"] != null)
                {
                    IList weatherNodeList = (IList)rootNode["weather"];
                    foreach (object weatherNode in weatherNodeList)
                    {
                        WeatherForecastInfo tmpInfo = new WeatherForecastInfo();
                        tmpInfo.date = today;
                        // Each element of "weather" is parsed as an integer and cast to
                        // WeatherEnum, in list order; a non-numeric element makes int.Parse throw.
                        tmpInfo.forecast = (WeatherEnum)(int.Parse(weatherNode.ToString()));
                        weatherForecastList.Add(tmpInfo);
                    }
                }

                parentFarm.weatherForecast.setActive(true);
                parentFarm.weatherForecast.setInfo(weatherForecastList, quest);
                parentFarm.weatherForecast.Rise();
            }
            else
            {
                parentFarm.SetTouchEnable(false);
                SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
                GUIDefine.OnMouseDelegate<GUI3DTextureBase> mouseListenerError = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

                // The user-facing message, in Japanese, that an error occurred.
                string str = "エラーが発生しました";

                AppManager.GetAppManager().errorWnd.ChangeExplain(str);
                mouseListenerError.onUpAsButton = (g) =>
                {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    AppManager.GetAppManager().errorWnd.Hide();
                    parentFarm.SetTouchEnable(false);
                    parentFarm.CurtainDefault3D.SetActive(false);
                    parentFarm.SetGUIActive(true);
                    CommonFunc.Instance().changeScene("MainFarm", true, true);
                };
                AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(mouseListenerError);
                AppManager.GetAppManager().errorWnd.Rise(10f);
            }
        }
    }
}
