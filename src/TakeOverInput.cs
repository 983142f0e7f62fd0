/*
 * Builds and runs a pop-up window for typing a transfer ID and code and sending them to the
 * server, attached either to a ShortMenuMain or to a TitleBase parent. Instantiate attaches the
 * component and calls Init, which records the parent and sizes the window; setActive(true) then
 * builds every 3D GUI element in InitView, and Rise slides the window up from below the screen.
 * Tapping a field opens a TouchScreenKeyboard that Update polls to copy the result into tempId or
 * tempCode. OnYes posts both values, getRequestTransfer handles the reply, and Hide slides the
 * window down until Update tears it down through setActive(false).
 */
using System;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TakeOverInput : MonoBehaviour
{
    /// <summary>
    /// The values match the first argument idBtn (0) and codeBtn (1) are created with, which OnEdit
    /// casts gui.id to in order to pick the field to edit.
    /// </summary>
    public enum BtnId
    {
        ID,
        CODE
    }
    /// <summary>
    /// Placeholder shown in an empty field; OnEdit treats any text containing it as empty, and
    /// Update writes it back when the keyboard returns nothing.
    /// </summary>
    public const string constComment = "ここをタップして入力";
    public GameObject nullpopBG;
    public List<GameObject> popBGs;
    public GameObject parentPopBG;
    public Material matPopBG;
    /// <summary>
    /// Field that the keyboard opened by OnEdit is editing; Update reads it to decide whether the
    /// result goes to tempId or tempCode.
    /// </summary>
    private TakeOverInput.BtnId btnId;
    public TitleBase parentTitle;
    public ShortMenuMain parentShort
    {
        get;
        private set;
    }
    public GameObject GUI
    {
        get;
        private set;
    }
    public GameObject title
    {
        get;
        private set;
    }
    public GameObject idTitle
    {
        get;
        private set;
    }
    public GameObject codeTitle
    {
        get;
        private set;
    }
    public GameObject idText
    {
        get;
        private set;
    }
    public GameObject codeText
    {
        get;
        private set;
    }
    public GameObject idBtn
    {
        get;
        private set;
    }
    public GameObject codeBtn
    {
        get;
        private set;
    }
    public GameObject explain
    {
        get;
        private set;
    }
    public GameObject yesBtn
    {
        get;
        private set;
    }
    public GameObject noBtn
    {
        get;
        private set;
    }
    /// <summary>
    /// True while Update is sliding the window; Rise and Hide set it, and Update clears it when the
    /// slide reaches its end.
    /// </summary>
    public bool isAnime
    {
        get;
        private set;
    }
    /// <summary>
    /// 1 for the upward slide started by Rise, -1 for the downward slide started by Hide; Update
    /// branches on these two values only.
    /// </summary>
    public int dirAnime
    {
        get;
        private set;
    }
    /// <summary>
    /// Per-frame vertical step applied in Update; positive while rising, negative while falling.
    /// </summary>
    public float moveY
    {
        get;
        private set;
    }
    /// <summary>
    /// Base step size, set to 100 in setInit; the rise uses it as is and the fall uses it scaled by
    /// the GUI rect height and 5.
    /// </summary>
    public float consMoveY;
    /// <summary>
    /// Off-screen start height, computed in InitView, so Rise before the first setActive(true)
    /// translates by 0.
    /// </summary>
    public float initPosY
    {
        get;
        private set;
    }
    /// <summary>
    /// Fraction of screen width until setInit multiplies it in place, after which it holds the
    /// window width in screen units; a second setInit call would scale it again.
    /// </summary>
    public float popBGWidth = 0.47535f;	//magic number

    public float popBGHeight = 0.87291f;	//magic number
    public bool initCreateFlag = true;
    /// <summary>
    /// Paths loaded in InitView; the index of each path is also the index of its rectangle in
    /// rectUVs, and the index arrays passed to getGUI3DRectArray refer to both.
    /// </summary>
    public string[] textureImagePaths;
    public Texture2D[] texBase;
    public Texture2D texMain;
    public Rect[] rectUVs;
    public Material baseMaterial;
    public Material baseTextMaterial;
    public GameObject CurtainKeyboard3D
    {
        get;
        private set;
    }
    /// <summary>
    /// Keyboard opened by OnEdit; iskBoard is true while Update still has to poll it.
    /// </summary>
    private TouchScreenKeyboard keyBoard;
    private bool iskBoard;
    public int id;
    public string code;
    /// <summary>
    /// tempId and tempCode hold the current field text; setInfo resets both to constComment, Update
    /// replaces them with keyboard input, and OnYes sends them.
    /// </summary>
    public string tempId;
    public string tempCode;
    /// <summary>
    /// Creates a child GameObject under the ShortMenuMain, adds this component and initialises it,
    /// returning the same component that Init ran on.
    /// </summary>
    public static TakeOverInput Instantiate(ShortMenuMain parent)
    {
        GameObject gameObject = new GameObject("TakeOverInput");
        gameObject.transform.parent = parent.transform;
        gameObject.AddComponent<TakeOverInput>();
        gameObject.GetComponent<TakeOverInput>().Init(parent);
        return gameObject.GetComponent<TakeOverInput>();
    }
    /// <summary>
    /// Clears parentTitle so that OnNo and getRequestTransfer follow the short menu path.
    /// </summary>
    public void Init(ShortMenuMain parent)
    {
        this.parentShort = parent;
        this.parentTitle = null;
        this.setInit();
    }
    /// <summary>
    /// Same as the ShortMenuMain overload, but parented under a TitleBase.
    /// </summary>
    public static TakeOverInput Instantiate(TitleBase parent)
    {
        GameObject gameObject = new GameObject("TakeOverInput");
        gameObject.transform.parent = parent.transform;
        gameObject.AddComponent<TakeOverInput>();
        gameObject.GetComponent<TakeOverInput>().Init(parent);
        return gameObject.GetComponent<TakeOverInput>();
    }
    /// <summary>
    /// Clears parentShort; getRequestTransfer then reloads the Title scene on success instead of
    /// showing a success window.
    /// </summary>
    public void Init(TitleBase parent)
    {
        this.parentShort = null;
        this.parentTitle = parent;
        this.setInit();
    }
    /// <summary>
    /// Turns the size fractions into screen units; for example a screen width of 1000 gives
    /// popBGWidth 0.47535 × 1000 = 475.35. The object starts inactive until setActive(true) builds
    /// the GUI.
    /// </summary>
    public void setInit()
    {
        this.consMoveY = 100f;
		//magic number
        this.popBGWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
        this.popBGHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
        this.popBGs = new List<GameObject>();
        base.gameObject.SetActive(false);
    }
    public void OnDestroy()
    {
        UnityEngine.Object.Destroy(this.texMain);
        UnityEngine.Object.Destroy(this.baseMaterial);
        UnityEngine.Object.Destroy(this.baseTextMaterial);
        this.setActive(false);
    }
    /// <summary>
    /// Activation rebuilds the whole GUI through InitView and hides the loading indicator;
    /// deactivation destroys the atlas, materials, the window parent and the GUI root, so each show
    /// builds fresh objects.
    /// </summary>
    public void setActive(bool isActive)
    {
        base.gameObject.SetActive(isActive);
        if (!isActive)
        {
            UnityEngine.Object.Destroy(this.texMain);
            UnityEngine.Object.Destroy(this.baseMaterial);
            UnityEngine.Object.Destroy(this.baseTextMaterial);
            UnityEngine.Object.Destroy(this.parentPopBG);
            UnityEngine.Object.Destroy(this.matPopBG);
            UnityEngine.Object.Destroy(this.GUI);
        }
        else
        {
            this.InitView();
            Resources.UnloadUnusedAssets();
            CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
        }
    }
    /// <summary>
    /// Builds every element as a child of a new GUI root: the window background, the title and
    /// labels, the two input fields, the Yes and No buttons and the keyboard curtain. Each element
    /// is placed relative to the window centre, using fractions of popBGWidth and popBGHeight.
    /// </summary>
    public void InitView()
    {
        AppGameData gameData = AppFunc.Instance().getGameData();
        AppUserData userData = AppFunc.Instance().getUserData();
        GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
        GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate2 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
        Vector3 pos = new Vector3(0f, 0f, 0f);
        this.GUI = new GameObject("GUI");
        this.GUI.transform.parent = base.transform;
        this.parentPopBG = new GameObject("parentPopBG");
        this.parentPopBG.transform.parent = this.GUI.transform;
        this.initCreateFlag = false;
        // Index 0 is the invisible background, 1 the curtain, 2 and 3 the Yes button frames, 4 and
        // 5 the No button frames, and 6 and 7 the input field frames.
        this.textureImagePaths = new string[]
        {
            "Image/null",
            "Image/black_alpha",
            "Image/GUI/Button/button_197_0",
            "Image/GUI/Button/button_197_1",
            "Image/GUI/Button/button_193_0",
            "Image/GUI/Button/button_193_1",
            "Image/GUI/Parts/parts_024",
            "Image/GUI/Parts/parts_024"
        };
        this.texBase = new Texture2D[this.textureImagePaths.Length];
        for (int i = 0; i < this.textureImagePaths.Length; i++)
        {
            this.texBase[i] = (Texture2D)Resources.Load(this.textureImagePaths[i]);
        }
        this.texMain = new Texture2D(0, 0);
        // Unity packs the loaded textures into the single texMain atlas with 1 pixel padding and a
        // 4096 maximum size; the returned UV rectangles follow the order of texBase.
        this.rectUVs = this.texMain.PackTextures(this.texBase, 1, 4096, false);
        this.baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
        this.baseMaterial.mainTexture = this.texMain;
        this.baseMaterial.color = new Color(1f, 1f, 1f, 1f);
        // Once the atlas holds the pixels, the source texture references are dropped before the
        // forced collection.
        for (int j = 0; j < this.textureImagePaths.Length; j++)
        {
            this.texBase[j] = null;
        }
        GC.Collect();
        AppTextureData textureData = AppFunc.Instance().getTextureData();
        this.matPopBG = CommonFunc.Instance().createMaterial(1f);
        // Builds the nine-slice window out of popBGs under parentPopBG, sized to popBGWidth by
        // popBGHeight, with its own material in matPopBG.
        CommonFunc.Instance().setNinePlanePopWindow(textureData.popPath["window_008"], textureData.popTexture["window_008"], this.popBGWidth, this.popBGHeight, 15, 1f, this.popBGs, textureData.popRcUvs["window_008"], this.parentPopBG, gameData.m_ScaleGUI, this.matPopBG, FilterMode.Bilinear, false, onMouseDelegate2);
        this.parentPopBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 7f));
        Rect[] array = new Rect[1];
        int[] array2 = new int[1];
        array = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, array2);
        this.nullpopBG = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 7f), array, this.textureImagePaths[array2[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseDelegate2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        this.nullpopBG.transform.parent = this.GUI.transform;
        // From here on the elements are created with the material taken from nullpopBG's renderer
        // rather than the freshly built one.
        this.baseMaterial = this.nullpopBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        this.nullpopBG.SetActive(false);
        pos = new Vector3(0f, 0f, this.parentPopBG.transform.position.z - 0.0001f);
        int fontSize = 60;
        pos = new Vector3(0f, 0f, 0f);
        string text = "−引き継ぎコード入力−";
        this.title = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseDelegate, null);
        this.title.transform.position = this.parentPopBG.transform.position;
        // Moves the text from the window centre to its lower-left corner and 0.0001 toward the
        // camera; the next Translate adds fractions of the size. For example, with popBGHeight
        // 1676, the y fraction 0.92 leaves the title 0.42 × 1676 ≈ 704 above the centre,
        // horizontally centred.
        this.title.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        float x = this.popBGWidth * 0.5f;
        float y = this.popBGHeight * 0.92f;
        this.title.transform.Translate(new Vector3(x, y, 0f));
        this.title.layer = 15;
        this.title.transform.parent = this.GUI.transform;
        // The title is created with no material, and its generated text material is then reused by
        // every later text element.
        this.baseTextMaterial = this.title.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        fontSize = 48;
        pos = new Vector3(0f, 0f, 0f);
        text = "引き継ぎID";
        this.idTitle = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseDelegate, this.baseTextMaterial);
        this.idTitle.transform.position = this.parentPopBG.transform.position;
        this.idTitle.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.78f;
        this.idTitle.transform.Translate(new Vector3(x, y, 0f));
        this.idTitle.layer = 15;
        this.idTitle.transform.parent = this.GUI.transform;
        // One delegate object is filled in turn with each button's handlers before that button is
        // created; the press handlers switch frames, and the release-as-button handler routes to
        // OnEdit here.
        onMouseDelegate2.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
        onMouseDelegate2.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
        onMouseDelegate2.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
        onMouseDelegate2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnEdit);
        array = new Rect[2];
        array2 = new int[]
        {
            6,
            7
        };
        array = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, array2);
        // Created with id 0, which OnEdit reads as BtnId.ID.
        this.idBtn = GUI3DTextureBase.Instantiate(0, pos, array, this.textureImagePaths[array2[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseDelegate2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        this.idBtn.transform.Translate(new Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.7f;
        this.idBtn.transform.Translate(new Vector3(x, y, 0f));
        this.idBtn.transform.parent = this.GUI.transform;
        this.idBtn.layer = 15;
        fontSize = 50;
        pos = new Vector3(0f, 0f, 0f);
        text = "0000000000000000";
        this.idText = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseDelegate, this.baseTextMaterial);
        this.idText.transform.position = this.idBtn.transform.position;
        // The field text sits at the button's position, 0.0001 nearer the camera, so it draws on
        // top of the field frame.
        this.idText.transform.Translate(new Vector3(0f, 0f, -0.0001f));
        this.idText.layer = 15;
        this.idText.transform.parent = this.GUI.transform;
        fontSize = 48;
        pos = new Vector3(0f, 0f, 0f);
        text = "引き継ぎコード";
        this.codeTitle = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseDelegate, this.baseTextMaterial);
        this.codeTitle.transform.position = this.parentPopBG.transform.position;
        this.codeTitle.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.58f;
        this.codeTitle.transform.Translate(new Vector3(x, y, 0f));
        this.codeTitle.layer = 15;
        this.codeTitle.transform.parent = this.GUI.transform;
        onMouseDelegate2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnEdit);
        array = new Rect[2];
        array2 = new int[]
        {
            6,
            7
        };
        array = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, array2);
        // Created with id 1, which OnEdit reads as BtnId.CODE.
        this.codeBtn = GUI3DTextureBase.Instantiate(1, pos, array, this.textureImagePaths[array2[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseDelegate2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        this.codeBtn.transform.Translate(new Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.5f;
        this.codeBtn.transform.Translate(new Vector3(x, y, 0f));
        this.codeBtn.transform.parent = this.GUI.transform;
        this.codeBtn.layer = 15;
        fontSize = 50;
        pos = new Vector3(0f, 0f, 0f);
        text = "0000000000000000";
        this.codeText = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, Color.black, onMouseDelegate, this.baseTextMaterial);
        this.codeText.transform.position = this.codeBtn.transform.position;
        this.codeText.transform.Translate(new Vector3(0f, 0f, -0.0001f));
        this.codeText.layer = 15;
        this.codeText.transform.parent = this.GUI.transform;
        fontSize = 40;
        pos = new Vector3(0f, 0f, 0f);
        text = "発行されたIDとコードは\n１度だけご利用可能です\nお間違えの無いようにご注意ください";
        this.explain = GUI3DTextBase.Instantiate(0, text, pos, TextAnchor.UpperCenter, TextAlignment.Center, fontSize, Color.black, onMouseDelegate, this.baseTextMaterial);
        this.explain.transform.position = this.parentPopBG.transform.position;
        this.explain.transform.Translate(-this.popBGWidth / 2f, -this.popBGHeight / 2f, -0.0001f);
        x = this.popBGWidth * 0.5f;
        y = this.popBGHeight * 0.38f;
        this.explain.transform.Translate(new Vector3(x, y, 0f));
        this.explain.layer = 15;
        this.explain.transform.parent = this.GUI.transform;
        onMouseDelegate2.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(this.OnBtnDown);
        onMouseDelegate2.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(this.OnBtnUp);
        onMouseDelegate2.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(this.OnBtnExit);
        onMouseDelegate2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnYes);
        array = new Rect[2];
        array2 = new int[]
        {
            2,
            3
        };
        array = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, array2);
        // At 0.75 of the width the Yes button sits a quarter-width right of centre; the No button
        // below, at 0.25, sits the same distance left.
        this.yesBtn = GUI3DTextureBase.Instantiate(0, pos, array, this.textureImagePaths[array2[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseDelegate2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        this.yesBtn.transform.Translate(new Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.75f;
        y = this.popBGHeight * 0.15f;
        this.yesBtn.transform.Translate(new Vector3(x, y, 0f));
        this.yesBtn.transform.parent = this.GUI.transform;
        this.yesBtn.layer = 15;
        onMouseDelegate2.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(this.OnNo);
        array = new Rect[2];
        array2 = new int[]
        {
            4,
            5
        };
        array = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, array2);
        this.noBtn = GUI3DTextureBase.Instantiate(0, pos, array, this.textureImagePaths[array2[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseDelegate2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        this.noBtn.transform.Translate(new Vector3(-this.popBGWidth / 2f, -this.popBGHeight / 2f, 0f));
        x = this.popBGWidth * 0.25f;
        y = this.popBGHeight * 0.15f;
        this.noBtn.transform.Translate(new Vector3(x, y, 0f));
        this.noBtn.transform.parent = this.GUI.transform;
        this.noBtn.layer = 15;
        // All handlers are cleared before the curtain is created from the same delegate object.
        onMouseDelegate2.onDown = null;
        onMouseDelegate2.onUp = null;
        onMouseDelegate2.onExit = null;
        onMouseDelegate2.onUpAsButton = null;
        // Half the window height plus half the screen height below centre; for example popBGHeight
        // 1676 and screen height 1920 give -(1676 + 1920) / 2 = -1798.
        this.initPosY = -(this.popBGHeight + gameData.m_screen_height) / 2f;
        array = new Rect[1];
        array2 = new int[]
        {
            1
        };
        array = CommonFunc.Instance().getGUI3DRectArray(this.rectUVs, array2);
        // Full-screen curtain built from the second atlas entry, scaled by getScreenCurtain and
        // pushed 9.5 toward the camera; it stays hidden except while the keyboard is open.
        this.CurtainKeyboard3D = GUI3DTextureBase.Instantiate(0, new Vector3(0f, 0f, 0f), array, this.textureImagePaths[array2[0]], this.baseMaterial, gameData.m_ScaleGUI, onMouseDelegate2, GUIDefine.GUIAnchor.MiddleCenter, false, -1);
        this.CurtainKeyboard3D.transform.Translate(0f, 0f, -9.5f);
        this.CurtainKeyboard3D.transform.localScale = CommonFunc.Instance().getScreenCurtain();
        this.CurtainKeyboard3D.transform.parent = this.GUI.transform;

        this.CurtainKeyboard3D.SetActive(false);
    }
    /// <summary>
    /// Requires InitView to have run, since it writes into idText and codeText; both fields and
    /// their stored values are reset to the placeholder.
    /// </summary>
    public void setInfo()
    {
        string text = string.Empty;
        this.tempId = TakeOverInput.constComment;
        text = TakeOverInput.constComment;
        this.idText.GetComponent<GUI3DTextBase>().ChangeText(text);
        this.tempCode = TakeOverInput.constComment;
        text = TakeOverInput.constComment;
        this.codeText.GetComponent<GUI3DTextBase>().ChangeText(text);
    }
    /// <summary>
    /// Does nothing while a keyboard is already open. Otherwise it records which field was tapped,
    /// opens the keyboard with that field's text minus line breaks, and shows the curtain; Update
    /// finishes the edit.
    /// </summary>
    public void OnEdit(GUI3DTextureBase gui)
    {
        CommonFunc.Instance().debugLog(gui.id);
        if (!this.iskBoard)
        {
            SingletonAudio<SoundPlayer>.instance.playSE("tap");
            string text = string.Empty;
            this.btnId = (TakeOverInput.BtnId)gui.id;
            CommonFunc.Instance().debugLog("key");
            this.iskBoard = true;
            switch (this.btnId)
            {
            case TakeOverInput.BtnId.ID:
                text = this.tempId.Replace("\n", string.Empty);
                break;
            case TakeOverInput.BtnId.CODE:
                text = this.tempCode.Replace("\n", string.Empty);
                break;
            }
            // Placeholder text is not offered for editing, so the keyboard opens empty for a field
            // that was never filled.
            if (text.Contains(TakeOverInput.constComment))
            {
                text = string.Empty;
            }
            this.keyBoard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default);
            this.CurtainKeyboard3D.SetActive(true);
        }
    }
    /// <summary>
    /// Shows the loading indicator and sends a "transfer" request; getRequestTransfer receives the
    /// result.
    /// </summary>
    public void OnYes(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("ok");
        CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
        CommonFunc.Instance().debugLog("OnYes");
        gui.ChangeTexture(0);
        // Line breaks are stripped, and the values are sent as they stand, including the
        // placeholder for a field that was never edited.
        this.tempId = this.tempId.Replace("\n", string.Empty);
        this.tempCode = this.tempCode.Replace("\n", string.Empty);
        Hashtable hashtable = new Hashtable();
        hashtable.Add("id", this.tempId);
        hashtable.Add("code", this.tempCode);
        SingletonMonoBehaviour<ApiRequest>.Instance.Request("transfer", hashtable, new Action<ApiRequest.Result>(getRequestTransfer), false);
    }
    /// <summary>
    /// Slides the window away; under a short menu it also re-activates that menu's settings object.
    /// </summary>
    public void OnNo(GUI3DTextureBase gui)
    {
        SingletonAudio<SoundPlayer>.instance.playSE("back");
        CommonFunc.Instance().debugLog("OnNo");
        gui.ChangeTexture(0);
        AppGameData gameData = AppFunc.Instance().getGameData();
        this.Hide();

        if (parentShort != null)
        {
            parentShort.shortMenuSetting.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Requires InitView to have run, since noBtn exists only after it.
    /// </summary>
    public void ChangeNoBtnFunc(GUIDefine.OnMouseDelegate<GUI3DTextureBase> func)
    {
        this.noBtn.GetComponent<GUI3DTextureBase>().SetOnMouseFunc(func);
    }
    /// <summary>
    /// Down, up and exit form a two-frame press effect: frame 1 while held, frame 0 on release or
    /// when the pointer leaves.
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
    /// Relies on the object sitting at y = 0, as Update leaves it after a finished fall, because
    /// SetInitPosition moves relative to the current position. Starting moveY at consMoveY lets the
    /// rise branch in Update run.
    /// </summary>
    public void Rise()
    {
        this.SetInitPosition();
        base.gameObject.SetActive(true);
        this.dirAnime = 1;
        this.isAnime = true;
        this.moveY = this.consMoveY;
        AppManager appManager = AppManager.GetAppManager();
        appManager.loadMaskActive(false);
    }
    /// <summary>
    /// The negative moveY stored when the rise finished drives the slide down; a hide during the
    /// rise sets it here.
    /// </summary>
    public void Hide()
    {
        this.dirAnime = -1;
        this.isAnime = true;
        if (this.moveY > 0f)
        {
            this.moveY = -this.consMoveY * AppFunc.Instance().getGameData().m_screenGUIRect.height * 5f;
        }
    }
    /// <summary>
    /// Relative Translate, not an absolute set; calling it twice moves the window down by initPosY
    /// twice.
    /// </summary>
    public void SetInitPosition()
    {
        base.gameObject.transform.Translate(0f, this.initPosY, 0f);
    }
    /// <summary>
    /// Polls the keyboard first, then advances any slide by moveY each frame.
    /// </summary>
    private void Update()
    {
        if (this.iskBoard)
        {
            // When the keyboard is done, accepted text is stored; either way, the keyboard state,
            // the curtain and the keyboard itself are closed.
            if (this.keyBoard.done)
            {
                if (!this.keyBoard.wasCanceled)
                {
                    CommonFunc.Instance().debugLog("key");
                    string text = this.keyBoard.text;
                    text = text.Replace("\n", string.Empty);
                    // Empty input, including input made only of line breaks, restores the
                    // placeholder so the field never shows blank.
                    if (text == string.Empty)
                    {
                        text = TakeOverInput.constComment;
                    }
                    switch (this.btnId)
                    {
                    case TakeOverInput.BtnId.ID:
                        this.tempId = text;
                        this.idText.GetComponent<GUI3DTextBase>().ChangeText(text);
                        break;
                    case TakeOverInput.BtnId.CODE:
                        this.tempCode = text;
                        this.codeText.GetComponent<GUI3DTextBase>().ChangeText(text);
                        break;
                    }
                }
                this.iskBoard = false;
                this.CurtainKeyboard3D.SetActive(false);
                this.keyBoard.active = false;
            }
	    else if ( !TouchScreenKeyboard.visible)
	    {
                this.iskBoard = false;
                this.CurtainKeyboard3D.SetActive(false);
                this.keyBoard.active = false;
	    }
        }
        if (this.isAnime)
        {
            AppGameData gameData = AppFunc.Instance().getGameData();
            base.gameObject.transform.Translate(0f, this.moveY, 0f);
            int num = this.dirAnime;
            if (num != 1)
            {
                if (num == -1)
                {
                    // The fall ends once the window reaches or passes the start height. It resets
                    // moveY to a positive value, destroys the GUI through setActive(false), and
                    // puts the object back at 0 for the next Rise.
                    if (base.gameObject.transform.position.y <= this.initPosY)
                    {
                        CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
                        this.moveY = this.consMoveY * gameData.m_screenGUIRect.height;
                        this.isAnime = false;
                        this.setActive(false);
                        base.gameObject.SetActive(false);
                        base.gameObject.transform.position = new Vector3(0f, 0f, 0f);
                    }
                }
            }
            else if (this.moveY > 0f
               && base.gameObject.transform.position.y > 0f)
            {
                base.gameObject.transform.position = new Vector3(0f, 0f, 0f);
                this.moveY = -this.consMoveY * gameData.m_screenGUIRect.height * 5f;
                this.isAnime = false;
            }
        }
    }
    /// <summary>
    /// Handles the transfer reply. Code 0 means success, 1 and 2 have their own error messages, and
    /// any other code gets a generic message in the shared error window.
    /// </summary>
    public void getRequestTransfer(ApiRequest.Result result)
    {
        CommonFunc.Instance().debugLog("RequestTransfer");
        // A false result from serverRequestState stops all handling here.
        if (!SingletonMonoBehaviour<ApiRequest>.Instance.serverRequestState(result))
        {
            return;
        }
        if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 0)
        {
            AppManager.GetAppManager().loadAndServerObjActive(false);
            IDictionary dictionary = (IDictionary)Json.Deserialize(result.text);
            CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
            // On success the local user file is deleted before the window hides and the next
            // screen is shown.
            CommonFunc.Instance().deleteUserFile();
            this.Hide();
            // The title has no success window, so it reloads at once, as that window's OK does.
            if (parentShort != null)
            {
                parentShort.takeOverSuccess.setActive(true);
                parentShort.takeOverSuccess.Rise();
            }
            else
            {
                CommonFunc.Instance().changeScene("Title", true, true);
            }
        }
        else
        {
            // On failure the indicator shown by OnYes is not cleared here; the error window's
            // button only plays a sound and closes the window, leaving this window open for
            // another try.
            SingletonMonoBehaviour<ApiRequest>.Instance.setServerRequest(false);
            AppGameData gameData = AppFunc.Instance().getGameData();
            GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouseDelegate = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
            string explain = string.Empty;
            if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 1)
            {
                explain = "データの引き継ぎに失敗しました";
            }
            else if (SingletonMonoBehaviour<ApiRequest>.Instance.server_res_code == 2)
            {
                explain = "引き継ぎ元と同じです";
            }
            else
            {
                explain = "コード入力エラーが発生しました";
            }
            AppManager.GetAppManager().errorWnd.ChangeExplain(explain);
            // Handler for the error window's Yes button, installed through ChangeYesBtnFunc before
            // the window rises.
            onMouseDelegate.onUpAsButton = ((GUI3DTextureBase g) =>
            {
                SingletonAudio<SoundPlayer>.instance.playSE("back");
                AppManager.GetAppManager().errorWnd.Hide();
            });
            AppManager.GetAppManager().errorWnd.ChangeYesBtnFunc(onMouseDelegate);
            AppManager.GetAppManager().errorWnd.Rise(10f);
        }
    }
}
