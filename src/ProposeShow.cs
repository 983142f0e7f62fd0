/*
 * Builds and plays a full-screen proposal animation made of four stacked SsSprite layers and four
 * avatar sprites, then hands off to the parent's proposeResult screen. Instantiate and Init create
 * a hidden, idle component, and setActive(true) runs InitView, which builds every object under a
 * GUI child and sets scene to Init. Update then requests the friend list. getRequestFriendUsers
 * removes the user and partner from the reply, dresses up to two random friends and calls
 * startShow, which restarts all eight sprites together. Update watches the front layer's frame
 * and, when it drops or the skip button forces it, freezes everything on its last frame and shows
 * the result. setActive(false) or destruction releases the packed texture, materials and GUI tree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*!
  プロポーズ演出
*/

public class ProposeShow : MonoBehaviour
{
    /*!
      @brief シーン設定
    */
    public enum Scene
    {
        /// <summary>
        /// Init is set by InitView and makes the next Update send the friend-list request, which
        /// then moves the state to InitWait.
        /// </summary>
        Init = 0,   //!< 初期化
        /// <summary>
        /// InitWait only clears the request flag while the reply callback is pending; the
        /// callback's startShow moves the state to Update.
        /// </summary>
        InitWait,   //!< ロード待ち
        /// <summary>
        /// StartWait is never assigned in this class, so the Update switch has no case for it.
        /// </summary>
        StartWait,  //!< 開始待ち
        /// <summary>
        /// Update is the only state in which the end of the animation is checked each frame.
        /// </summary>
        Update,     //!< 演出中
        /// <summary>
        /// Wait is both the idle state after Init and the state after the animation has been frozen
        /// on its last frame; Update does nothing in it.
        /// </summary>
        Wait,       //!< 待機
    };

    //! シーン状態
    public Scene scene;

    //! 男キャラ衣装データ
    public UserWearAvatar wearAvtarMan;

    //! 女キャラ衣装データ
    public UserWearAvatar wearAvtarWmn;

    //! 友達キャラ１衣装データ
    public UserWearAvatar wearAvtarFri0;

    //! 友達キャラ２衣装データ
    public UserWearAvatar wearAvtarFri1;

    //! 演出の元オブジェクト
    public GameObject avatarShow;

    //! 演出背景の元オブジェクト
    public GameObject avatarShowBG;

    //! 演出前景の元オブジェクト
    public GameObject avatarShowCNT;

    //! テキストスプライトの元オブジェクト
    public GameObject avatarShowTxt;

    //! 男キャラ０の基本スプライトオブジェクト
    public GameObject avatar0;

    //! 女キャラ１の基本スプライトオブジェクト
    public GameObject avatar1;

    //! 友達キャラ０の基本スプライトオブジェクト
    public GameObject avatarFri0;

    //! 友達キャラ１の基本スプライトオブジェクト
    public GameObject avatarFri1;

    //! 演出スプライトコンポーネント
    public SsSprite m_sprite;

    //! 演出フレーム
    public float animeFrameNow;

    //! 演出背景スプライトコンポーネント
    public SsSprite m_spriteBG;

    //! 演出前景スプライトコンポーネント
    public SsSprite m_spriteCNT;

    //! テキストスプライトコンポーネント
    public SsSprite m_spriteTxt;

    //! 親友達遷移用クラス
    public FriendBase parentFriendBase { get; private set; }

    //! 使用UIオブジェクト
    public GameObject GUI { get; private set; }

    //! 使用背景オブジェクト
    public GameObject background { get; private set; }

    //! スキップボタンオブジェクト
    public GameObject skipBtn { get; private set; }

    //! レンダリング描画中かどうか
    public bool initCreateFlag = true;

    //! サークルデータ
    public CircleData circleData;

    //! サークルユーザー情報
    public List<CircleMemberUsers> circleMemberUsers;

    //! フレンドユーザー情報
    public List<FriendUser> userList;

    //! キャラ衣装管理最大数
    public int countMax;

    //! 画像パスリスト
    public string[] textureImagePaths = null;

    //! ベーステクスチャリスト
    public Texture2D[] texBase;

    //! ベースメインテクスチャ
    public Texture2D texMain;

    //! 切り抜いた領域リスト
    public Rect[] rectUVs;

    //! ベースマテリアル
    public Material baseMaterial;

    //! テキストマテリアル
    public Material baseTextMaterial;
    /// <summary>
    /// Filled from the partner's entry in the friend-list (or circle-member) reply, reset to empty
    /// by InitView, and passed to proposeResult.setInfo when the show ends.
    /// </summary>
    public string partnerName;

    //! UI生成
    /*!
      @brief 親トップ画面作成
    */
    public static ProposeShow Instantiate(FriendBase parent)
    {
      // Creates the object under the parent's GUI transform, so it lives and dies with that
      // hierarchy; the caller still has to call setActive(true) before anything is built or shown.
      GameObject G;
      G = new GameObject("ProposeShow");
      G.transform.parent = parent.GUI.transform;
      G.AddComponent<ProposeShow>();
      G.GetComponent<ProposeShow>().Init(parent);
      return G.GetComponent<ProposeShow>();
    }

    public void Init(FriendBase parent)
    {
        // The parent reference is needed later for its shortMenu and proposeResult, so Init must
        // run before setActive or Update.
        parentFriendBase = parent;
        AppGameData GD = AppFunc.Instance().getGameData();

        // Starting in Wait keeps Update idle until InitView switches the state to Init.
        scene = Scene.Wait;
        circleData = new CircleData();
        circleMemberUsers = new List<CircleMemberUsers>();
        // Each wear slot gets empty item and series lists so the friend callbacks can Add to them
        // and setShowInit can apply them even when no friend is chosen.
        wearAvtarMan = new UserWearAvatar();
        wearAvtarMan.itemIds = new List<int>();
        wearAvtarMan.seriesIds = new List<int>();
        wearAvtarWmn = new UserWearAvatar();
        wearAvtarWmn.itemIds = new List<int>();
        wearAvtarWmn.seriesIds = new List<int>();
        wearAvtarFri0 = new UserWearAvatar();
        wearAvtarFri0.itemIds = new List<int>();
        wearAvtarFri0.seriesIds = new List<int>();
        wearAvtarFri1 = new UserWearAvatar();
        wearAvtarFri1.itemIds = new List<int>();
        wearAvtarFri1.seriesIds = new List<int>();
        userList = new List<FriendUser>();
        // The object stays inactive, so Update does not run, until setActive(true).
        gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
      //デストロイでテクスチャを削除
      Destroy(texMain);
      // Releasing the packed texture and the runtime-created materials here keeps them from
      // staying in memory after the object is gone.
      Destroy(baseMaterial);
      Destroy(baseTextMaterial);
      // setActive(false) also destroys the GUI tree and hides the parent's short menu.
      setActive(false);
    }

    //! 初期化
    /*!
      @brief 設定アクティブ
      @param [in] bool isActive アクティブか
    */
    public void setActive(bool isActive)
    {
      // Deactivating stops Update; activating lets the state machine run after InitView sets scene
      // to Init.
      gameObject.SetActive(isActive);
      if(isActive == false)
      {
        Destroy(texMain);
        Destroy(baseMaterial);
        Destroy(baseTextMaterial);
        // Destroying GUI removes every object InitView parented under it: background, skip button,
        // the four show layers and the four avatars.
        Destroy(GUI);

        parentFriendBase.shortMenu.shortMenuActive(false, false);
      }
      else
      {
        //画面データ初期化
        InitView();

        // リソースクリア
        Resources.UnloadUnusedAssets();

        // ローディングを非表示
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);

        parentFriendBase.shortMenu.shortMenuActive(false, false);

      }
    }


    //! 画面初期化

    /*!
       @brief 画面データ初期化
     */
    public void InitView()
    {
        // GD supplies screen size and GUI scale; AD supplies the user's own wear and sex used to
        // create the avatars.
        AppGameData GD = AppFunc.Instance().getGameData();
        AppUserData AD = AppFunc.Instance().getUserData();

        //ビュー格納用
        GUIDefine.OnMouseDelegate<GUI3DTextBase> textDe;
        textDe = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> textureDe;
        textureDe = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        // Every object built below is parented here so that setActive(false) can destroy the whole
        // view with one call.
        GUI = new GameObject("GUI");
        GUI.transform.parent = transform;
        scene = Scene.Init;
        partnerName = string.Empty;

        //! 画像パスをセット
        textureImagePaths = new[]{
          "Image/null",
          "Image/GUI/Button/button_227_0",
          "Image/GUI/Button/button_227_1"
        };

        // Each path's index is kept: texBase[i], rectUVs[i] and textureImagePaths[i] all refer to
        // the same image, which is how the index arrays below pick sub-rectangles.
        texBase = new Texture2D[textureImagePaths.Length];

        //テクスチャファイルのロード
        for(int i=0;i<textureImagePaths.Length;i++)
        {
          texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
        }

        // Packing into one texture with 1-pixel padding and a 4096 maximum lets the background and
        // both button states share a single material.
        texMain = new Texture2D(0,0,TextureFormat.ARGB32,false);

        //テクスチャを結合して矩形データを取得
        rectUVs = texMain.PackTextures(texBase,1,4096, false);

        //ベースマテリアルを作成
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1,1,1,1);

        for(int i=0;i<textureImagePaths.Length;i++)
        {
          // The source textures are dropped once packed, since only texMain is used from here on.
          texBase[i] = null;
        }
        System.GC.Collect();

        //背景
        Rect[] tmpRects = new Rect[1];
        int[] imgIndice = new int[1];
        // Index 0 selects the first packed image's rectangle for the background.
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,imgIndice);
        background = GUI3DTextureBase.Instantiate(0,
            new Vector3(0,0, 10),
            tmpRects,
            textureImagePaths[imgIndice[0]],
            baseMaterial,
          GD.m_ScaleGUI,
          textureDe,
          GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        // Layer 2 is Unity's built-in Ignore Raycast layer; the background is also deactivated
        // just below.
        background.layer = 2;
        background.transform.parent=GUI.transform;

        //マテリアル情報を設定
        baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        background.SetActive(false);

        //デリゲート設定
        textureDe.onDown =  new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
        textureDe.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
        textureDe.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);
        textureDe.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnSkip);

        // ボタン
        tmpRects = new Rect[2];
        // Indices 1 and 2 give the skip button its normal and pressed images, which
        // ChangeTexture(0) and ChangeTexture(1) switch between.
        imgIndice = new int[]{1,2};
        tmpRects = CommonFunc.Instance().getGUI3DRectArray(rectUVs,imgIndice);

        skipBtn = GUI3DTextureBase.Instantiate(0,
            new Vector3(0,0, -1),
            tmpRects,
            textureImagePaths[imgIndice[0]],
            baseMaterial,
          GD.m_ScaleGUI,
          textureDe,
          GUIDefine.GUIAnchor.MiddleCenter,false,-1);
        skipBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1, 1, skipBtn.transform.position.z));
        // The button is enlarged by 1.5 on x and y, then moved back by half its new size on both
        // axes so it sits inward from the point set by setGUI3DPosition.
        skipBtn.transform.localScale = new Vector3(skipBtn.transform.localScale.x * 1.5f, skipBtn.transform.localScale.y * 1.5f, skipBtn.transform.localScale.z);
        skipBtn.transform.Translate(-skipBtn.transform.localScale.x / 2, -skipBtn.transform.localScale.y / 2, 0);
        skipBtn.transform.parent=GUI.transform;


        //デリゲート解除
        textureDe.onDown =  null;
        textureDe.onUp = null;
        textureDe.onExit = null;
        textureDe.onUpAsButton = null;

        //演出生成
        avatarShowBG = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
        // The background layer is anchored half a screen height down, and every other layer and
        // avatar copies this position and scale, so all sprites share one coordinate frame.
        avatarShowBG.transform.position = new Vector3(0, -GD.m_screenRect.height / 2, 0);
        // Scale is proportional to the screen's width and height, so the animation stretches with
        // the screen's aspect.
        avatarShowBG.transform.localScale = new Vector3(0.0008818342151675485f * GD.m_screenRect.width, 0.0015625f * GD.m_screenRect.height, 1);
        avatarShowBG.transform.parent = GUI.transform;

        //演出スプライトコンポーネント取得
        m_spriteBG = avatarShowBG.GetComponent<SsSprite>();
        // Every layer is paused with PlayAtStart off so none runs before startShow plays all eight
        // together.
        m_spriteBG.PlayAtStart = false;
        m_spriteBG.Pause();
        m_spriteBG.Animation = (SsAnimation)Resources.Load("Animation/wedding/tex/assets/wedding_back00_wedding_ssa");

        //演出生成
        avatarShowCNT = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
        avatarShowCNT.transform.position = avatarShowBG.transform.position;
        // Small z offsets fix the stacking: background 0, friend 1 -0.0002, friend 0 -0.0003, this
        // layer -0.0005, man -0.0006, woman -0.0007, front -0.0009, text -0.0011.
        avatarShowCNT.transform.Translate(0, 0, -0.0005f);
        avatarShowCNT.transform.localScale = avatarShowBG.transform.localScale;
        avatarShowCNT.transform.parent = GUI.transform;

        //演出スプライトコンポーネント取得
        m_spriteCNT = avatarShowCNT.GetComponent<SsSprite>();
        m_spriteCNT.PlayAtStart = false;
        m_spriteCNT.Pause();
        m_spriteCNT.Animation = (SsAnimation)Resources.Load("Animation/wedding/tex/assets/wedding_back01_wedding_ssa");

        //演出生成
        avatarShow = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
        avatarShow.transform.position = avatarShowBG.transform.position;
        avatarShow.transform.Translate(0, 0, -0.0009f);
        avatarShow.transform.localScale = avatarShowBG.transform.localScale;
        avatarShow.transform.parent = GUI.transform;

        //演出スプライトコンポーネント取得
        m_sprite = avatarShow.GetComponent<SsSprite>();
        m_sprite.PlayAtStart = false;
        m_sprite.Pause();
        m_sprite.Animation = (SsAnimation)Resources.Load("Animation/wedding/tex/assets/wedding_front_wedding_ssa");

        //演出生成
        avatarShowTxt = (GameObject)Instantiate(Resources.Load("Prefab/AvatarShow"));
        avatarShowTxt.transform.position = avatarShowBG.transform.position;
        avatarShowTxt.transform.Translate(0, 0, -0.0011f);
        avatarShowTxt.transform.localScale = avatarShowBG.transform.localScale;
        avatarShowTxt.transform.parent = GUI.transform;

        //演出スプライトコンポーネント取得
        m_spriteTxt = avatarShowTxt.GetComponent<SsSprite>();
        m_spriteTxt.PlayAtStart = false;
        m_spriteTxt.Pause();
        m_spriteTxt.Animation = (SsAnimation)Resources.Load("Animation/wedding/tex/assets/wedding_tex_wedding_ssa");

        //キャラ基本の生成
        UserWearAvatar tmpBase = new UserWearAvatar();
        tmpBase.itemIds = new List<int>();

        avatar0 = (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
        // All four avatars start from the user's own wear and sex, and each is given a different
        // animation name for its role.
        avatar0.GetComponent<AvatarBase>().Init(AD.m_wearAvatar, AD.m_user.sex, "wedding_chara_wedding_m_ssa");
        avatar0.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
        avatar0.GetComponent<AvatarBase>().m_sprite.Pause();
        avatar0.GetComponent<AvatarBase>().checkOccupyTexture(tmpBase);
        avatar0.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatar0.transform.position = avatarShowBG.transform.position;
        avatar0.transform.Translate(0, 0, -0.0006f);
        avatar0.transform.localScale = avatarShowBG.transform.localScale;
        avatar0.layer = 2;
        avatar0.transform.parent = GUI.transform;

        avatar1 = (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
        avatar1.GetComponent<AvatarBase>().Init(AD.m_wearAvatar, AD.m_user.sex, "wedding_chara_wedding_w_ssa");
        avatar1.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
        avatar1.GetComponent<AvatarBase>().m_sprite.Pause();
        avatar1.GetComponent<AvatarBase>().checkOccupyTexture(tmpBase);
        avatar1.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatar1.transform.position = avatarShowBG.transform.position;
        avatar1.transform.Translate(0, 0, -0.0007f);
        avatar1.transform.localScale = avatarShowBG.transform.localScale;
        avatar1.layer = 2;
        avatar1.transform.parent = GUI.transform;

        avatarFri0 = (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
        avatarFri0.GetComponent<AvatarBase>().Init(AD.m_wearAvatar, AD.m_user.sex, "wedding_chara_wedding_f0_ssa");
        avatarFri0.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
        avatarFri0.GetComponent<AvatarBase>().m_sprite.Pause();
        avatarFri0.GetComponent<AvatarBase>().checkOccupyTexture(tmpBase);
        avatarFri0.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatarFri0.transform.position = avatarShowBG.transform.position;
        // The two friends are pushed a quarter of the screen width to the left and right of the
        // shared position.
        avatarFri0.transform.Translate(-GD.m_screenRect.width / 4, 0, -0.0003f);
        avatarFri0.transform.localScale = avatarShowBG.transform.localScale;
        avatarFri0.layer = 2;
        avatarFri0.transform.parent = GUI.transform;

        avatarFri1 = (GameObject)Instantiate(Resources.Load("Prefab/Avatar"));
        avatarFri1.GetComponent<AvatarBase>().Init(AD.m_wearAvatar, AD.m_user.sex, "wedding_chara_wedding_f1_ssa");
        avatarFri1.GetComponent<AvatarBase>().m_sprite.PlayAtStart = false;
        avatarFri1.GetComponent<AvatarBase>().m_sprite.Pause();
        avatarFri1.GetComponent<AvatarBase>().checkOccupyTexture(tmpBase);
        avatarFri1.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatarFri1.transform.position = avatarShowBG.transform.position;
        avatarFri1.transform.Translate(GD.m_screenRect.width / 4, 0, -0.0002f);
        avatarFri1.transform.localScale = avatarShowBG.transform.localScale;
        avatarFri1.layer = 2;
        avatarFri1.transform.parent = GUI.transform;

        //キャラ衣装管理最大数を取得しておく
        countMax = avatar0.GetComponent<AvatarBase>().countMax;

        SingletonAudio<SoundPlayer>.instance.stopBGM(0.0f);

        //初期化している間は押させない
        setShowInit();

        // The short menu stays hidden during the animation and is shown again when Update reaches
        // the end.
        parentFriendBase.shortMenu.gameObject.SetActive(false);

    }


    /// <summary>
    /// Only the man and woman slots can be set here, and only before setShowInit, which applies
    /// them; the friend slots are filled by the server callbacks.
    /// </summary>
    public void setAvatar(UserWearAvatar wear, SexEnum sex)
    {
        // Any value other than Man goes to the woman's slot.
        if( sex == SexEnum.Man )
        {
            wearAvtarMan = wear;
        }else
        {
            wearAvtarWmn = wear;
        }
    }

    //! 演出初期化

    /*!
      @brief 演出初期化
    */
    public void setShowInit()
    {
        // Resetting animeFrameNow to 0 keeps Update from treating the first frame of the new run
        // as a drop in frame.
        animeFrameNow = 0.0f;

        // Each avatar takes its slot's current wear, so data received after InitView only appears
        // once this runs again.
        avatar0.GetComponent<AvatarBase>().checkOccupyTexture(wearAvtarMan);
        avatar0.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatar1.GetComponent<AvatarBase>().checkOccupyTexture(wearAvtarWmn);
        avatar1.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatarFri0.GetComponent<AvatarBase>().checkOccupyTexture(wearAvtarFri0);
        avatarFri0.GetComponent<AvatarBase>().setAnimationTexture(null);
        avatarFri1.GetComponent<AvatarBase>().checkOccupyTexture(wearAvtarFri1);
        avatarFri1.GetComponent<AvatarBase>().setAnimationTexture(null);

        //演出スプライト
        m_sprite.Pause();
        m_spriteBG.Pause();
        m_spriteCNT.Pause();
        m_spriteTxt.Pause();
        avatar0.GetComponent<AvatarBase>().m_sprite.Pause();
        avatar1.GetComponent<AvatarBase>().m_sprite.Pause();
        avatarFri0.GetComponent<AvatarBase>().m_sprite.Pause();
        avatarFri1.GetComponent<AvatarBase>().m_sprite.Pause();

        // All eight sprites start from frame 0 so they stay in step when startShow plays them.
        m_sprite.StartFrame = 0.0f;
        m_spriteBG.StartFrame = 0.0f;
        m_spriteCNT.StartFrame = 0.0f;
        m_spriteTxt.StartFrame = 0.0f;
        avatar0.GetComponent<AvatarBase>().m_sprite.StartFrame = 0.0f;
        avatar1.GetComponent<AvatarBase>().m_sprite.StartFrame = 0.0f;
        avatarFri0.GetComponent<AvatarBase>().m_sprite.StartFrame = 0.0f;
        avatarFri1.GetComponent<AvatarBase>().m_sprite.StartFrame = 0.0f;
    }

    //! 演出開始

    /*!
      @brief 演出開始
    */
    public void startShow()
    {
        // setShowInit runs first so the friends picked by the callback are dressed and all sprites
        // are rewound before Play.
        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        setShowInit();
        CommonFunc.Instance().debugLog("start");

        //演出スプライト
        m_sprite.Play();
        m_spriteBG.Play();
        m_spriteCNT.Play();
        m_spriteTxt.Play();
        avatar0.GetComponent<AvatarBase>().m_sprite.Play();
        avatar1.GetComponent<AvatarBase>().m_sprite.Play();
        avatarFri0.GetComponent<AvatarBase>().m_sprite.Play();
        avatarFri1.GetComponent<AvatarBase>().m_sprite.Play();

        // Switching to Update starts the per-frame end check; it must come after Play so the front
        // layer is running.
        scene = Scene.Update;

        // The wedding track is started with false as its third argument, while the closing music
        // below uses true.
        SingletonAudio<SoundPlayer>.instance.playBGM("wedding", 1e-05f, false);

        // マスクはアプリ管理で実行
        AppManager.GetAppManager().loadMaskActive(false);

    }

    void Update()
    {
        switch(scene)
        {
          case Scene.Init:
          {
            Hashtable data = new Hashtable();
            // The request is sent once; changing the state to InitWait in the same frame keeps
            // later frames from sending it again.
            SingletonMonoBehaviour<ApiRequest>.Instance.Request("friend.list", data, getRequestFriendUsers, false);
            scene = Scene.InitWait;
            break;
          }

          case Scene.InitWait:
            if(SingletonMonoBehaviour<ApiRequest>.Instance.server_request)
            {
              CommonFunc.Instance().debugLog("scene SetCircleWait");
              SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            }
            break;

          case Scene.Update:
            // The show ends when the front layer's frame is lower than the value recorded on the
            // previous frame, either because playback returned to an earlier frame or because
            // OnSkip raised animeFrameNow to EndFrame; e.g. skipping at frame 40 of 300 gives 300
            // > 40 on the next frame.
            if(animeFrameNow > m_sprite._animeFrame)
            {
                parentFriendBase.shortMenu.gameObject.SetActive(true);

                //演出スプライト
                m_sprite.AnimFrame = m_sprite.EndFrame;
                m_spriteBG.AnimFrame = m_sprite.EndFrame;
                m_spriteCNT.AnimFrame = m_sprite.EndFrame;
                m_spriteTxt.AnimFrame = m_sprite.EndFrame;
                avatar0.GetComponent<AvatarBase>().m_sprite.AnimFrame = avatar0.GetComponent<AvatarBase>().m_sprite.EndFrame;
                avatar1.GetComponent<AvatarBase>().m_sprite.AnimFrame = avatar1.GetComponent<AvatarBase>().m_sprite.EndFrame;
                avatarFri0.GetComponent<AvatarBase>().m_sprite.AnimFrame = avatarFri0.GetComponent<AvatarBase>().m_sprite.EndFrame;
                avatarFri1.GetComponent<AvatarBase>().m_sprite.AnimFrame = avatarFri1.GetComponent<AvatarBase>().m_sprite.EndFrame;

                // Setting StartFrame to EndFrame as well keeps the last frame as the frame each
                // sprite starts from if it is replayed.
                m_sprite.StartFrame = m_sprite.EndFrame; ;
                m_spriteBG.StartFrame = m_sprite.EndFrame; ;
                m_spriteCNT.StartFrame = m_sprite.EndFrame; ;
                m_spriteTxt.StartFrame = m_sprite.EndFrame; ;
                avatar0.GetComponent<AvatarBase>().m_sprite.StartFrame = avatar0.GetComponent<AvatarBase>().m_sprite.EndFrame;
                avatar1.GetComponent<AvatarBase>().m_sprite.StartFrame = avatar1.GetComponent<AvatarBase>().m_sprite.EndFrame;
                avatarFri0.GetComponent<AvatarBase>().m_sprite.StartFrame = avatarFri0.GetComponent<AvatarBase>().m_sprite.EndFrame;
                avatarFri1.GetComponent<AvatarBase>().m_sprite.StartFrame = avatarFri1.GetComponent<AvatarBase>().m_sprite.EndFrame;

                m_sprite.Pause();
                m_spriteBG.Pause();
                m_spriteCNT.Pause();
                m_spriteTxt.Pause();
                avatar0.GetComponent<AvatarBase>().m_sprite.Pause();
                avatar1.GetComponent<AvatarBase>().m_sprite.Pause();
                avatarFri0.GetComponent<AvatarBase>().m_sprite.Pause();
                avatarFri1.GetComponent<AvatarBase>().m_sprite.Pause();
                // Wait stops further checks, so the closing steps below run only once per show.
                scene = Scene.Wait;

                skipBtn.SetActive(false);
                avatarShowTxt.SetActive(false);

                SingletonAudio<SoundPlayer>.instance.playBGM("marriage", 1e-05f, true);

                // The result screen is activated, given the partner's name and raised after the
                // skip button and text layer are hidden.
                parentFriendBase.proposeResult.setActive(true);
                parentFriendBase.proposeResult.setInfo(partnerName);
                parentFriendBase.proposeResult.Rise();
            }
            else
            {
                // Otherwise the current frame is recorded for the next comparison.
                animeFrameNow = m_sprite._animeFrame;
            }
            break;
        }
    }

    //! 小ボタンダウン実行
    /*!
      @brief 小ボタンダウンしたときの処理
    */
    public void OnBtnDown(GUI3DTextureBase gui)
    {
      // Shows packed image 2, the button's pressed state.
      gui.ChangeTexture(1);
    }

    //! 小ボタンアップ実行
    /*!
      @brief 小ボタンアップしたときの処理
    */
    public void OnBtnUp(GUI3DTextureBase gui)
    {
      // Release and pointer exit both restore packed image 1, the normal state.
      gui.ChangeTexture(0);
    }

    //! 小ボタン退出実行
    /*!
      @brief 小ボタンが退出したときの処理
    */
    public void OnBtnExit(GUI3DTextureBase gui)
    {
      gui.ChangeTexture(0);
    }

    //! スキップ実行
    /*!
      @brief スキップボタンをしたときの処理
    */
    public void OnSkip(GUI3DTextureBase gui)
    {
        gui.ChangeTexture(0);

        SingletonAudio<SoundPlayer>.instance.playSE("tap");
        // Raising the recorded frame to EndFrame makes the next Update see a drop and run the same
        // closing steps as a natural finish.
        animeFrameNow = m_sprite.EndFrame;
    }

    // サーバー処理

    //! サーバーから通信取得(特定のサークルの指定情報取得)
    /*!
      @brief 特定のサークルのデータを受け取り
    */
    public void getRequestCircleData(ApiRequest.Result result)
    {
        AppGameData GD = AppFunc.Instance().getGameData();
        AppUserData AD = AppFunc.Instance().getUserData();

        CommonFunc.Instance().debugLog("RequestCircleData");

        // If serverRequestState returns false the method does nothing more and the show is not
        // started.
        if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false)
        {
            return;
        }

       // 処理成功
       if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
       {
            AppManager.GetAppManager().loadAndServerObjActive(false);

            CommonFunc.Instance().debugLog("RequestCircleData ok");

            // JsonからDictionary作成
            IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(result.text);

            // ユーザー情報
            if(data.Contains("user") && data["user"] != null)
            {
                CommonFunc.Instance().debugLog("user");
                IDictionary user = (IDictionary)data["user"];
                AD.setUserCircleData(user, null);
            }

            // サークルユーザー情報
            circleMemberUsers.Clear();
            if(data.Contains("member_users"))
            {
                CommonFunc.Instance().debugLog("member_users");
                IList member_users = (IList)data["member_users"];
                GD.setCircleMemberUsers(ref circleMemberUsers, member_users, null);
            }

            // Walking backwards lets RemoveAt drop the user and the partner without skipping the
            // entry that moves into the freed index.
            for(int i=circleMemberUsers.Count-1;i>=0;i--)
            {
                if( circleMemberUsers[i].userId == AD.m_user.id )
                {
                    CommonFunc.Instance().debugLog(i);
                    circleMemberUsers.RemoveAt(i);
                }else
                if( circleMemberUsers[i].userId == AD.m_user.partnerUserId )
                {
                    partnerName = circleMemberUsers[i].name;
                    CommonFunc.Instance().debugLog(i);
                    circleMemberUsers.RemoveAt(i);
                }
            }
            CommonFunc.Instance().debugLog(circleMemberUsers.Count);
            // Each block picks one random remaining member, copies its item ids into a friend slot
            // and removes it, so the two friends are always different; with 0 members both slots
            // stay empty, with 1 only the first is filled.
            if(circleMemberUsers.Count > 0)
            {
                System.Random r = new System.Random();
                int nextInt = r.Next(circleMemberUsers.Count);
                foreach(int n in circleMemberUsers[nextInt].wearAvatar.itemIds)
                {
                    wearAvtarFri0.itemIds.Add(n);
                }
                circleMemberUsers.RemoveAt(nextInt);
            }
            CommonFunc.Instance().debugLog(circleMemberUsers.Count);
            if(circleMemberUsers.Count > 0)
            {
                System.Random r = new System.Random();
                int nextInt = r.Next(circleMemberUsers.Count);
                foreach(int n in circleMemberUsers[nextInt].wearAvatar.itemIds)
                {
                    wearAvtarFri1.itemIds.Add(n);
                }
                circleMemberUsers.RemoveAt(nextInt);
            }

            // The show starts only on result code 0; the other branches show an error window
            // instead.
            startShow();
        }else
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
        {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpDe;
            tmpDe = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMsg = string.Empty;
            errMsg = "広場に登録してません";
            AppManager.GetAppManager().errorWnd.ChangeExplain(errMsg);

            // Pressing the error window's button hides it and returns to the Friend scene with the
            // friend-list view selected.
            tmpDe.onUpAsButton = delegate(GUI3DTextureBase g)
            {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    AppManager.GetAppManager().errorWnd.Hide();
                    AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpDe);

            // モーダルの表示位置を指定
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }else
        {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpDe;
            tmpDe = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMsg = string.Empty;
            errMsg = "サークルデータ取得エラーが発生しました";
            AppManager.GetAppManager().errorWnd.ChangeExplain(errMsg);

            tmpDe.onUpAsButton =  delegate(GUI3DTextureBase g)
            {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    AppManager.GetAppManager().errorWnd.Hide();
                    AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpDe);

            // モーダルの表示位置を指定
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }

    //! サーバーから通信取得(友達リスト)
    /*!
      @brief 友達リストを受け取り
    */
    public void getRequestFriendUsers(ApiRequest.Result result)
    {
        AppGameData GD = AppFunc.Instance().getGameData();
        AppUserData AD = AppFunc.Instance().getUserData();

        CommonFunc.Instance().debugLog("RequestFriendUsers");

        // If serverRequestState returns false the method does nothing more, and the state machine
        // stays in InitWait.
        if(SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result) == false)
        {
            return;
        }

        // 処理成功
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);

            CommonFunc.Instance().debugLog("RequestFriendUsers ok");

            // JsonからDictionary作成
            IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(result.text);

            // フレンドユーザー情報
            userList.Clear();
            if(data.Contains("friends"))
            {
                CommonFunc.Instance().debugLog("friends");
                IList friends = (IList)data["friends"];
                GD.setFriendUsers(ref userList, friends, 0, -1);

            }

            // ユーザーparam情報
            if(data.Contains("user_param"))
            {
                CommonFunc.Instance().debugLog("user_param");
                IDictionary user_param = (IDictionary)data["user_param"];
                AD.setUserParam(user_param);
            }

            // Walking backwards keeps RemoveAt safe; e.g. [self, A, partner, B] becomes [A, B],
            // with partnerName set to the partner's name and saved to the user data.
            for(int i=userList.Count-1;i>=0;i--)
            {
                if( userList[i].user_id == AD.m_user.id )
                {
                    CommonFunc.Instance().debugLog("i" + i);
                    userList.RemoveAt(i);
                }else
                if( userList[i].user_id == AD.m_user.partnerUserId )
                {
                    partnerName = userList[i].name;
                    AD.m_user.setpartnerName(partnerName);
                    CommonFunc.Instance().debugLog("yome" + i);
                    userList.RemoveAt(i);
                }
            }
            CommonFunc.Instance().debugLog(userList.Count);
            // Up to two distinct friends are chosen: with [A, B], Next(2) returning 1 dresses
            // friend 0 as B, leaving [A] for friend 1; with an empty list neither slot gains
            // items.
            if(userList.Count > 0)
            {
                System.Random r = new System.Random();
                int nextInt = r.Next(userList.Count);
                // Item ids are appended, not replaced, onto the slot lists created in Init.
                foreach(int n in userList[nextInt].avatar.itemIds)
                {
                    wearAvtarFri0.itemIds.Add(n);
                }
                userList.RemoveAt(nextInt);
            }
            CommonFunc.Instance().debugLog(userList.Count);
            if(userList.Count > 0)
            {
                System.Random r = new System.Random();
                int nextInt = r.Next(userList.Count);
                foreach(int n in userList[nextInt].avatar.itemIds)
                {
                    wearAvtarFri1.itemIds.Add(n);
                }
                userList.RemoveAt(nextInt);
            }


            // startShow reapplies the wear through setShowInit, so the friends picked above appear
            // on screen.
            startShow();
        }else
        if(SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
        {
            // Clearing the request flag here, as in the final branch, ends the pending request
            // before the error window is shown.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);

            GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpDe;
            tmpDe = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMsg = string.Empty;
            errMsg = "友達リストの取得を失敗しました";
            AppManager.GetAppManager().errorWnd.ChangeExplain(errMsg);

            tmpDe.onUpAsButton = delegate(GUI3DTextureBase g)
            {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    AppManager.GetAppManager().errorWnd.Hide();
                    AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpDe);

            // モーダルの表示位置を指定
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }else
        {
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> tmpDe;
            tmpDe = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

            string errMsg = string.Empty;
            CommonFunc.Instance().debugLog("here");
            errMsg = "友達リストの取得エラーが発生しました";
            AppManager.GetAppManager().errorWnd.ChangeExplain(errMsg);

            // As with code 1, the button leaves this screen for the Friend scene instead of
            // retrying the request.
            tmpDe.onUpAsButton =  delegate(GUI3DTextureBase g)
            {
                    SingletonAudio<SoundPlayer>.instance.playSE("back");
                    AppManager.GetAppManager().errorWnd.Hide();
                    AppFunc.Instance().getGameData().setFriendKind(FriendKind.FriendList);
                    CommonFunc.Instance().changeScene("Friend", true, true);
            };
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(tmpDe);

            // モーダルの表示位置を指定
            AppManager.GetAppManager().errorWnd.Rise(10.0f);
        }
    }
}
