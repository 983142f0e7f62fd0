/*
 * Builds a startup splash screen in which a full-screen mask fades away from a logo, waits, fades
 * back in and then hands over to the Title scene. Start first initializes the app manager. It then
 * packs three Resources images into one atlas that two materials share, and builds the background,
 * mask and logo quads from the atlas UV rects. It also aligns the other cameras with the main
 * camera and sets up the effect manager. After that, Update steps the scene state once per frame,
 * timing each phase in real milliseconds. A tap handled by onUp jumps straight to the scene
 * change.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartBase : MonoBehaviour
{

    // 各種変数群
    
    // シーン群
    private enum Scene
    {
        /// <summary>
        /// Set at the end of Start; Update moves on to UpdateMsk on the next frame, so the loading
        /// mask is removed one frame after setup.
        /// </summary>
        Init,
        Update,
        /// <summary>
        /// Resting state after the scene change has been requested, so changeScene is not called
        /// again every frame.
        /// </summary>
        UpdateWait,
        FadeIn,
        FadeWait,
        FadeOut,
        UpdateMsk
    } ;
    /// <summary>
    /// Current phase of Update; onUp also writes it and can jump ahead at any time.
    /// </summary>
    private Scene scene;

    // テクスチャ関連
    public string[] textureImagePaths;                // 利用する画像のパス
    public Texture2D[] texBase;                       // 利用画像
    public Texture2D texMain;                         // 利用するテクスチャ
    /// <summary>
    /// One UV rect per entry of textureImagePaths, in the same order; indices 0, 1 and 2 pick the
    /// background, mask and logo regions.
    /// </summary>
    public Rect[] rectUVs;                            // 各画像のUV値の配列

    // 使用する表示オブジェクト
    public GameObject GUI{private set; get;}
    public Material baseMaterial;
    public Material baseTextMaterial;
    public Material baseMaterialMask;
    public GameObject backGround;
    public GameObject fadeMask;
    public GameObject logo;
    public GameObject logoMask;
    public List<GameObject> backBGs;       // サブ背景配列
    public GameObject parentBackBG;        // 背景キャラ
    public Material matBackBG;
    /// <summary>
    /// Holds a factor before Start and a size afterwards: Start multiplies it by the screen width,
    /// so 1 on a 640-wide screen becomes 640.
    /// </summary>
    public float backBGWidth = 1f;
    public float backBGHeight = 1f;

    // 演出群
    public int baseTimeMs;
    public int nowTimeMs;
    public float elapsedTime;
    /// <summary>
    /// Length of a phase in milliseconds, compared against elapsedTime.
    /// </summary>
    public const int fadeInTime = 1000;
    public const int fadeWaitTime = 1000;
    public const int fadeOutTime = 1000;

    // オブジェクトが無効化されたらコール
    public void OnDestroy() {
    }

    // 初期化
    void Start () {
        
        // デバッグ用のスタート文
        CommonFunc.Instance().debugLog("start");

        // AppManagerの初期化
        GameObject obj = GameObject.Find("AppManager");
        // Runs before any AppFunc data is read below.
        obj.GetComponent<AppManager>().Init();

		// ステートの取得
        AppGameData appGameData = AppFunc.Instance().getGameData();
        AppTextureData appTextureData = AppFunc.Instance().getTextureData();

        // メインGUIの初期化
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> guiDelegate 
                = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

        // 背景画像初期化
        backBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        backBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        backBGs = new List<GameObject>();
        matBackBG = CommonFunc.Instance().createMaterial(1f);

        // メインオブジェクト起動
        GUI = new GameObject("GUI");
        GUI.transform.parent = this.transform;

        // 背景生成
        parentBackBG = new GameObject("parentBackBG");
        parentBackBG.transform.parent = GUI.transform;

        // 使用画像のテクスチャを合成する
        textureImagePaths = new string[]{
            "Image/white",
            "Image/black_margin",
            "Image/splash/logo_fentaro_0"
        };

        // Parallel to textureImagePaths, index for index.
        texBase = new Texture2D[textureImagePaths.Length];
        Rect[] rects;
        int[] textureIds;

        for (int i = 0; i < textureImagePaths.Length; i++) {
            // Paths are relative to a Resources folder and have no file extension.
            texBase[i] = (Texture2D) Resources.Load(textureImagePaths[i]);
        }

        // The zero-size texture is resized by PackTextures to fit the atlas.
        texMain = new Texture2D(0, 0);
        // Packs with 1 pixel of padding into at most 4096 pixels per side, and leaves the atlas
        // readable; the rects are normalized UVs in input order.
        rectUVs = texMain.PackTextures(texBase, 1, 4096, false);

        // マテリアルを置き換える
        baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterial.mainTexture = texMain;
        baseMaterial.color = new Color(1, 1, 1, 1);

        baseMaterialMask = new Material(Shader.Find("Custom/DiffuseZ"));
        baseMaterialMask.mainTexture = texMain;
        baseMaterialMask.color = new Color(1, 1, 1, 1);

        // Drops the references to the source textures once their pixels are in texMain, then
        // forces a collection.
        for (int i = 0; i < textureImagePaths.Length; i++) {
            texBase[i] = null;
        }

        System.GC.Collect();

        // 背景作成
        rects = new Rect[1];
        textureIds = new int[1];
        // textureIds starts zero-filled, so the background takes the first atlas entry, the white
        // image.
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureIds);
        backGround = GUI3DTextureBase.Instantiate(
                            0, new Vector3(0, 0, 10), rects, textureImagePaths[textureIds[0]], baseMaterial, appGameData.m_ScaleGUI,
                            guiDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Layer 2 is Unity's built-in Ignore Raycast layer, so physics raycasts pass through the
        // background.
        backGround.layer = 2;
        backGround.transform.parent = GUI.transform;
        // Re-reads the material actually assigned to the renderer; the logo below is built with
        // this one.
        baseMaterial = backGround.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        // The background stays hidden; only its position is used, to place parentBackBG and the
        // logo.
        backGround.SetActive(false);

        // 画面下部の背景生成
        CommonFunc.Instance().setOnePlanePopWindow( appTextureData.scrollPath["white"], appTextureData.scrollTexture["white"],
                                backBGWidth, backBGHeight, 0, backBGs, parentBackBG, appGameData.m_ScaleGUI,
                               matBackBG, FilterMode.Point, true, guiDelegate);
        parentBackBG.transform.position = backGround.transform.position;

        // マスク生成
        guiDelegate.onUpAsButton = this.onUp;

        rects = new Rect[1];
        textureIds = new int[] { 1 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureIds);
        logoMask = GUI3DTextureBase.Instantiate(
                            0, new Vector3(0, 0, -5), rects, textureImagePaths[textureIds[0]], baseMaterialMask, appGameData.m_ScaleGUI,
                            guiDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        // Scales the mask to 105% of the screen so its edges lie beyond it; 640×960 becomes
        // 672×1008.
        logoMask.transform.localScale = new Vector3( appGameData.m_screenRect.width * 1.05f , appGameData.m_screenRect.height * 1.05f , 1 );
        logoMask.transform.parent = GUI.transform;
        guiDelegate.onUpAsButton = null;
        baseMaterialMask = logoMask.GetComponentInChildren<MeshRenderer>().sharedMaterial;

        // ロゴ生成
        rects = new Rect[1];
        textureIds = new int[] { 2 };
        rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, textureIds);
        logo = GUI3DTextureBase.Instantiate(
                            0, new Vector3(0, 0, 0), rects, textureImagePaths[textureIds[0]], baseMaterial, appGameData.m_ScaleGUI,
                            guiDelegate, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        logo.transform.position = parentBackBG.transform.position;
        // A tiny shift along -z so the logo and the backdrop do not sit at exactly the same depth.
        logo.transform.Translate(0, 0, -0.0001f);
        logo.layer = 2;
        logo.transform.parent = GUI.transform;

        // 各カメラの設定
        obj = GameObject.Find("Main Camera");

        // Adds the component by class name; GetComponent then finds that newly added MainCamera.
        obj.AddComponent("MainCamera");
        obj.GetComponent<MainCamera>().Init();
        
        obj = GameObject.Find("EffCamera");
        obj.AddComponent("EffCamera");

        // Each listed camera copies the main camera's position, rotation, viewport rect and
        // orthographic size as set at this point.
        this.setOtherCamera("EffCamera");
        this.setOtherCamera("ShortMenuCamera");
        this.setOtherCamera("ErrorCamera");
        this.setOtherCamera("GUICamera");
        // AspectCamera keeps its own viewport rect.
        this.setOtherCamera01("AspectCamera");
        this.setOtherCamera("PopupCamera");
        this.setOtherCamera("LoadingCamera");

        // エフェクトマネージャーの設定
        obj = GameObject.Find("EffectManager");
        obj.AddComponent("EffManager");
        obj.GetComponent<EffManager>().Init();

        // チラつき防止の、Mask枠を用意する
        Vector2 leftBottom = MainCamera.GetMainCamera().ViewportToWorldPoint(new Vector2(0, 0));
        Vector2 rightTop = MainCamera.GetMainCamera().ViewportToWorldPoint(new Vector2(1, 1));
        Rect mainCameraRect = MainCamera.GetMainCamera().rect;
        AppManager.GetAppManager().initAspect(MainCamera.GetMainCamera().gameObject.transform.position, leftBottom, rightTop, mainCameraRect.width, mainCameraRect.height);

        // 演出開始のシーンへ遷移させる
        scene = Scene.Init;

        // PUSH通知処理
        AppManager.GetAppManager().initPushNotification();

        // デバッグ用のエンドテキスト
        CommonFunc.Instance().debugLog("start end");
    }
    
    /// <summary>
    /// シーンの更新処理
    /// </summary>
    void Update () {
        switch (scene) {
        // 初期化
        case Scene.Init:
            scene = Scene.UpdateMsk;
            break;
        // マスクを外す
        case Scene.UpdateMsk:
            AppManager.GetAppManager().loadMaskActive(false);
            // Both stamps come from the same clock reading, so the fade starts at elapsedTime 0.
            baseTimeMs = (int)(Time.realtimeSinceStartup * 1000);
            nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
            elapsedTime = nowTimeMs - baseTimeMs;
            scene = Scene.FadeIn;
            break;
        // フェードイン
        case Scene.FadeIn:
            nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
            elapsedTime = nowTimeMs - baseTimeMs;
            if (elapsedTime < fadeInTime) {
                // At 250 ms elapsed, alpha is 0.25 and the mask's alpha becomes 0.75, so the logo
                // shows through gradually.
                float alpha = elapsedTime / (float)fadeInTime;
                if (alpha >= 1) {
                    alpha = 1;
                }
                // Reading renderer.material gives this renderer its own material instance, so the
                // change affects only the mask.
                Color tmp = logoMask.renderer.material.color;
                logoMask.renderer.material.color = new Color(tmp.r, tmp.g, tmp.b, 1 - alpha);
            } else {
                Color tmp = logoMask.renderer.material.color;
                // Sets exactly 0 at the end, because the last in-loop frame may have left a small
                // alpha such as 0.02.
                logoMask.renderer.material.color = new Color(tmp.r, tmp.g, tmp.b, 0);

                baseTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                scene = Scene.FadeWait;
            }
            break;
        // フェード待ち
        case Scene.FadeWait:
            nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
            elapsedTime = nowTimeMs - baseTimeMs;
            // Nothing changes while waiting; the logo stays fully visible.
            if (elapsedTime < fadeInTime) {
                
            } else {

                baseTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                scene = Scene.FadeOut;
            }
            break;
        // フェードアウト
        case Scene.FadeOut:
            nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
            elapsedTime = nowTimeMs - baseTimeMs;
            if (elapsedTime < fadeInTime) {
                // Alpha now rises: at 500 ms the mask is half opaque.
                float alpha = elapsedTime / (float)fadeInTime;
                if (alpha >= 1) {
                    alpha = 1;
                }
                Color tmp = logoMask.renderer.material.color;
                logoMask.renderer.material.color = new Color(tmp.r, tmp.g, tmp.b, alpha);
            } else {
                Color tmp = logoMask.renderer.material.color;
                // The mask is fully opaque and covers the logo before the scene change.
                logoMask.renderer.material.color = new Color(tmp.r, tmp.g, tmp.b, 1);

                baseTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                nowTimeMs = (int)(Time.realtimeSinceStartup * 1000);
                scene = Scene.Update;
            }
            break;
        // 更新
        case Scene.Update:
            
            // シーンの遷移
            CommonFunc.Instance().changeScene("Title", false, true);
            // changeScene runs only once, because this state does nothing.
            scene = Scene.UpdateWait;
            
            break;
        // 遷移待ち(停止)
        case Scene.UpdateWait:
            
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// 画面が押されたときのコール
    /// </summary>
    /// <param name="GUI">G user interface.</param>
    void onUp( GUI3DTextureBase GUI ){
        // シーン遷移へ
        scene = Scene.Update;

        // マスクを解除する
        logoMask.GetComponent<MeshCollider>().enabled = false;
    }

    /// <summary>
    /// 他カメラの設定
    /// カメラの情報を、メインカメラから引用
    /// ※注　Editor上での見た目は変化がないが、実機とAndroid View上では違いがでる
    /// </summary>
    public void setOtherCamera( string objName )
    {
        // Does nothing unless both objects exist; the camera settings are copied only if both also
        // carry a Camera.
        GameObject objMain = GameObject.Find("Main Camera");
        GameObject obj = GameObject.Find(objName);
        if (objMain && obj) {
            obj.transform.position = objMain.transform.position;
            obj.transform.rotation = objMain.transform.rotation;

            Camera cameraMain = objMain.GetComponent<Camera>();
            Camera camera= obj.GetComponent<Camera>();
            if (cameraMain && camera) {
                camera.rect = cameraMain.rect;
                camera.orthographicSize = cameraMain.orthographicSize;  
            }
        }
    }

    /// <summary>
    /// カメラの表示領域は、メインカメラから引用しない。
    /// それ以外はsetOtherCameraと同様に実施
    /// </summary>
    /// <param name="objName">Object name.</param>
    public void setOtherCamera01( string objName )
    {
        // Same as setOtherCamera, but the viewport rect is left untouched.
        GameObject objMain = GameObject.Find("Main Camera");
        GameObject obj = GameObject.Find(objName);
        if (objMain && obj) {
            obj.transform.position = objMain.transform.position;
            obj.transform.rotation = objMain.transform.rotation;

            Camera cameraMain = objMain.GetComponent<Camera>();
            Camera camera= obj.GetComponent<Camera>();
            if (cameraMain && camera) {
                camera.orthographicSize = cameraMain.orthographicSize;  
            }
        }
    }

}
