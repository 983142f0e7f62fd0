/*
 * Builds and tears down the wish-type selection screen that lives under a parent UserEntryBase.
 * Instantiate creates the component under the parent's GUI object, and Init leaves it inactive.
 * setActive(true) runs InitView, which packs the screen's textures into one atlas and builds the
 * background, texts and buttons under a fresh GUI root; setActive(false) destroys that root along
 * with the atlas and materials. The back button is set up with OnClothes, which opens the parent's
 * userEntryClothes screen. The choice buttons are set up with OnBtn, which stores a WishTypeEnum
 * on the parent and opens its userEntryConfirm screen.
 */
using UnityEngine;
using System;

public class UserEntryWishType : MonoBehaviour {
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial; 
	public Material baseTextMaterial;

	/// <summary>
	/// Set once by Init; OnClothes and OnBtn use it to reach the next screens and to store the
	/// chosen wish type.
	/// </summary>
	public UserEntryBase parentBase{ get; private set; }

	/// <summary>
	/// Root of every object InitView builds; it is recreated on each activation and destroyed on
	/// deactivation, so it and the element properties below are only valid while the screen is
	/// active.
	/// </summary>
	public GameObject GUI{ get; private set; }
	
	public GameObject background{ get; private set; }
	public GameObject backBtn{ get; private set; } 
	public GameObject tutor{ get; private set; }
	public GameObject comment{ get; private set; }
	public GameObject comment2{ get; private set; }
	public GameObject commentBG{ get; private set; }

	public GameObject firstBtn{ get; private set; }
	public GameObject secondBtn{ get; private set; }
	public GameObject thirdBtn{ get; private set; }

	public bool initCreateFlag = true;

	/// <summary>
	/// Instantiate the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static UserEntryWishType Instantiate(UserEntryBase parent){
		// The new object is parented under the parent's GUI transform, and Init runs at once, so
		// the screen stays hidden until setActive(true).
		GameObject obj = new GameObject("UserEntryWishType");
		obj.transform.parent = parent.GUI.transform;
		obj.AddComponent<UserEntryWishType>();
		obj.GetComponent<UserEntryWishType>().Init(parent);

		return obj.GetComponent<UserEntryWishType>();
	}

	/// <summary>
	/// Init the specified parent.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void Init(UserEntryBase parent){
		parentBase = parent;
		
		// Starts hidden; nothing is built until setActive(true) calls InitView.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Releases the atlas and materials, then setActive(false) also destroys the GUI root.
	/// </summary>
	public void OnDestroy(){
		UnityEngine.Object.Destroy(texMain);
		UnityEngine.Object.Destroy(baseMaterial);
		UnityEngine.Object.Destroy(baseTextMaterial);
		
		setActive(false);
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void setActive(bool isActive){
		
		gameObject.SetActive(isActive);
		
		// Deactivation frees the per-activation resources: the packed atlas, both materials (by
		// then the ones taken from the background and the title text) and the GUI root with all
		// its children.
		if(!isActive){
			UnityEngine.Object.Destroy(texMain);
			UnityEngine.Object.Destroy(baseMaterial);
			UnityEngine.Object.Destroy(baseTextMaterial);
			
			UnityEngine.Object.Destroy(GUI);
			
		}else{
			// Activations must alternate with setActive(false), because each one builds a new GUI
			// root and reassigns every element property.
			InitView();
			
			// Runs after InitView, which has cleared the texBase references, so the source
			// textures are no longer held by this component when unused assets are unloaded.
			Resources.UnloadUnusedAssets();
			
			// Hides the white indicator that OnBtn and OnClothes show before they switch screens.
			CommonFunc.Instance().loadScreenIndicator(false, IndicatorColorKind.White);
		}
		
	}

	public void InitView() {
		AppGameData game_data = AppFunc.Instance().getGameData();
		AppUserData user_data = AppFunc.Instance().getUserData();

		// dgBtns has no handlers while the background, tutor and comment panel are created; its
		// handlers are filled in just before the buttons. dgTexts is never given handlers.
		GUIDefine.OnMouseDelegate<GUI3DTextBase> dgTexts = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> dgBtns = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();

		Rect[] src = null;
		int[] column = null;
		int i = 0;
		string str = string.Empty;

		GUI = new GameObject("GUI");
		GUI.transform.parent = base.transform;

		initCreateFlag = false;

		// gui settings
		textureImagePaths = new string[]{
			"Image/GUI/Window/window_019",
			
			"Image/GUI/Parts/parts_085", //背景

			"Image/GUI/Button/button_164_0", // 戻る
			"Image/GUI/Button/button_164_1",

			"Image/null",
			"Image/null", // kind btn
			
			"Image/null",
			
			"Image/null",
			
			"Image/null",
			"Image/null",

			"Image/GUI/Parts/parts_086",    // 注意文
		};
		
		// The order of textureImagePaths matters. PackTextures returns one UV rect per input
		// texture, in input order, so an index names the same image in rectUVs and
		// textureImagePaths: 0 background, 1 comment panel, 2–3 back button, 4–5 and 8–9 choice
		// buttons, 10 tutor.
		texBase = new Texture2D[textureImagePaths.Length];
		for(int j = 0 ; j < textureImagePaths.Length ; j ++){
			texBase[j] = (Texture2D)Resources.Load(textureImagePaths[j]);
		}
		// A 0x0 texture is enough as the target; PackTextures resizes it to fit all inputs, with 1
		// pixel padding and at most 4096 pixels per side.
		texMain = new Texture2D(0, 0);
		
		// テクスチャーパックを使うため
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		
		// One material on the atlas serves every texture element, and each element picks its image
		// by UV rect.
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		// テクスチャーパックを使うのでそのままは不必要
		for(int j = 0 ; j < textureImagePaths.Length ; j ++){
			texBase[j] = null;
		}
		// Forces a collection after the texBase references are dropped; the loaded assets
		// themselves are released later by Resources.UnloadUnusedAssets in setActive.
		GC.Collect();
		
		src = new Rect[1];
		column = new int[1];
		// column is a one-element array still holding 0, so the background takes the rect of
		// textureImagePaths[0].
		src = CommonFunc.Instance().getGUI3DRectArray(rectUVs, column);
		background = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), src, textureImagePaths[column[0]], baseMaterial, game_data.m_ScaleGUI, dgBtns, GUIDefine.GUIAnchor.MiddleCenter, false);
		// Layer 2 is Unity's built-in Ignore Raycast layer. The decorative elements and texts use
		// it, while the buttons keep the default layer.
		background.layer = 2;
		background.transform.parent = GUI.transform;
		// From here on the background's shared material replaces the one created above, so later
		// elements and the Destroy calls in setActive use it.
		baseMaterial = background.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		//tutor
		src = new Rect[1];
		column = new int[]{10};
		src = CommonFunc.Instance().getGUI3DRectArray(rectUVs, column);
		tutor = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), src, textureImagePaths[column[0]], baseMaterial, game_data.m_ScaleGUI, dgBtns, GUIDefine.GUIAnchor.MiddleCenter, false);
		tutor.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.2f, 0.6f, background.transform.position.z));
		// The offset is a hair larger than the comment panel's -0.0001, so the tutor and the panel
		// never share a depth.
		tutor.transform.Translate(0.0f, 0.0f, -0.0001001f);
		tutor.layer = 2;
		tutor.transform.parent = GUI.transform;

		//comment bg
		src = new Rect[1];
		column = new int[]{1};
		src = CommonFunc.Instance().getGUI3DRectArray(rectUVs, column);
		commentBG = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 10.0f), src, textureImagePaths[column[0]], baseMaterial, game_data.m_ScaleGUI, dgBtns, GUIDefine.GUIAnchor.MiddleCenter, false);
		commentBG.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.85f, background.transform.position.z));
		commentBG.transform.Translate(0.0f, 0.0f, -0.0001f);
		commentBG.layer = 2;
		commentBG.transform.parent = GUI.transform;

		// title
		i = 60;
		str = "好みのタイプを設定してください";
		comment = GUI3DTextBase.Instantiate(0, str, new Vector3(0.0f, 0.0f, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, i,  Color.black, dgTexts, null);
		comment.transform.position = commentBG.transform.position;
		// Moves to the panel's lower-left corner by half its scale, then to the horizontal centre
		// at three quarters of its height. With a 4 x 2 scale that is (-2, -1) and then (+2,
		// +1.5), ending 0.5 above the panel centre.
		comment.transform.Translate(-commentBG.transform.localScale.x / 2.0f, -commentBG.transform.localScale.y / 2.0f, 0.0f);                  
		float h = commentBG.transform.localScale.x * 0.5f;
		float v = commentBG.transform.localScale.y / 4.0f * 3.0f;
		comment.transform.Translate(h, v, -0.0001f);
		comment.layer = 2;
		comment.transform.parent = GUI.transform;
		// The title's material is captured and handed to comment2, so both texts share one
		// material, which setActive(false) destroys.
		baseTextMaterial = comment.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		i = 56;
		str = "※この設定は後でも変えられます";
		comment2 = GUI3DTextBase.Instantiate(0, str, new Vector3(0.0f, 0.0f, 10.0f), TextAnchor.MiddleCenter, TextAlignment.Center, i, Color.red,  dgTexts, baseTextMaterial);
		comment2.transform.position = commentBG.transform.position;
		comment2.transform.Translate(-commentBG.transform.localScale.x / 2.0f, -commentBG.transform.localScale.y / 2.0f, 0.0f);
		h = commentBG.transform.localScale.x * 0.5f;
		// Same placement as the title but at one quarter of the panel height, which is 0.5 below
		// the centre in the 4 x 2 example.
		v = commentBG.transform.localScale.y / 4.0f * 1.0f;
		comment2.transform.Translate(h, v, -0.0001f);
		comment2.layer = 2;
		comment2.transform.parent = GUI.transform;

		// Press, release and exit swap between texture 0 and texture 1, the two rects given to
		// each button.
		dgBtns.onDown = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnDown(OnBtnDown);
		dgBtns.onUp = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUp(OnBtnUp);
		dgBtns.onExit = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnExit(OnBtnExit);

		// The back button is created while the release-as-button handler is OnClothes.
		dgBtns.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnClothes);
		
		// others
		src = new Rect[2];
		column = new int[]{2, 3};
		src = CommonFunc.Instance().getGUI3DRectArray(rectUVs, column); 
		backBtn= GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), src, textureImagePaths[column[0]], baseMaterial, game_data.m_ScaleGUI, dgBtns, GUIDefine.GUIAnchor.MiddleCenter, false);    
		// Placed at the (1, 1) corner, then shifted left and down by half its own scale so that it
		// sits inside the edge.
		backBtn.transform.position = CommonFunc.Instance().setGUI3DPosition(new Vector3(1.0f, 1.0f, background.transform.position.z));
		h = -backBtn.transform.localScale.x / 2.0f;   
		v = -backBtn.transform.localScale.y / 2.0f;           
		backBtn.transform.Translate(h, v, -0.0001f);
		backBtn.transform.parent = GUI.transform;

		//btns 
		dgBtns.onUpAsButton = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>.OnUpButton(OnBtn);
		
		// The choice buttons are created after onUpAsButton has switched to OnBtn.
		src = new Rect[2];
		column = new int[]{4, 5};
		src = CommonFunc.Instance().getGUI3DRectArray(rectUVs, column);
		firstBtn = GUI3DTextureBase.Instantiate(0, new Vector3(0.0f, 0.0f, 0.0f), src, textureImagePaths[column[0]], baseMaterial, game_data.m_ScaleGUI, dgBtns, GUIDefine.GUIAnchor.MiddleCenter, false);
		firstBtn.transform.position = background.transform.position;
		// Same corner-then-offset placement on the background: half its width across and 55% of
		// its height up from the lower-left corner.
		firstBtn.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, 0.0f);
		h = background.transform.localScale.x * 0.5f;
		v = background.transform.localScale.y * 0.55f;
		firstBtn.transform.Translate(h, v, -0.0001f);
		firstBtn.transform.parent = GUI.transform;


		src = new Rect[2];
		column = new int[]{8, 9};
		src = CommonFunc.Instance().getGUI3DRectArray(rectUVs, column);
		// thirdBtn is created with 1 as the first argument, where every other element passes 0,
		// and sits at 70% across and 25% up the background.
		thirdBtn = GUI3DTextureBase.Instantiate(1, new Vector3(0.0f, 0.0f, 0.0f), src, textureImagePaths[column[0]], baseMaterial, game_data.m_ScaleGUI, dgBtns, GUIDefine.GUIAnchor.MiddleCenter, false);
		thirdBtn.transform.position = background.transform.position;
		thirdBtn.transform.Translate(-background.transform.localScale.x / 2.0f, -background.transform.localScale.y / 2.0f, 0.0f);
		h = background.transform.localScale.x * 0.7f;
		v = background.transform.localScale.y * 0.25f;
		thirdBtn.transform.Translate(h, v, -0.0001f);
		thirdBtn.transform.parent = GUI.transform;

		// All handlers are cleared once the last button exists.
		dgBtns.onDown = null;
		dgBtns.onUp = null;
		dgBtns.onExit = null;
		dgBtns.onUpAsButton = null;

		AppManager.GetAppManager().loadMaskActive(false);
	}

	/// <summary>
	/// Ons the clothes.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnClothes(GUI3DTextureBase gui) {
		// Shows the indicator that the next screen's activation is expected to hide, and restores
		// the pressed button's normal texture before the view is torn down.
		SingletonAudio<SoundPlayer>.instance.playSE("back");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);		
		gui.ChangeTexture(0);

		AppGameData game_data = AppFunc.Instance().getGameData();

		// This screen's GUI is destroyed before the clothes screen is activated.
		setActive(false);
		parentBase.userEntryClothes.setActive(true);
		
		// The category is set to Face before setTab and the list calls, all of which run on the
		// already-activated clothes screen.
		game_data.setClothesKind(AvatarCategoryEnum.Face);
		parentBase.userEntryClothes.setTab();
		
		parentBase.userEntryClothes.setHaveAvatar();
		parentBase.userEntryClothes.setEquipAvatar();
		parentBase.userEntryClothes.setList();
	}

	/// <summary>
	/// Ons the button.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtn(GUI3DTextureBase gui) {
		SingletonAudio<SoundPlayer>.instance.playSE("ok");
		CommonFunc.Instance().loadScreenIndicator(true, IndicatorColorKind.White);
		gui.ChangeTexture(0);

		// The button id becomes the parent's wish type; the enum cast does not check range, so the
		// id must be a defined WishTypeEnum value.
		parentBase.userWishType = (WishTypeEnum)gui.id;

		// Tears this screen down before the confirm screen is activated.
		setActive(false);
		parentBase.userEntryConfirm.setActive(true);
	}

	/// <summary>
	/// Raises the button down event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtnDown(GUI3DTextureBase gui) {
		// Texture index 1 is the second rect of the button's pair, for example column 3 for the
		// back button.
		gui.ChangeTexture(1);
	}
	
	/// <summary>
	/// Raises the button up event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtnUp(GUI3DTextureBase gui) {
		gui.ChangeTexture(0);                
	}
	
	/// <summary>
	/// Raises the button exit event.
	/// </summary>
	/// <param name="gui">GUI.</param>
	public void OnBtnExit(GUI3DTextureBase gui) {
		// Restores the normal texture when the pointer leaves while pressed, since no release will
		// follow on this button.
		gui.ChangeTexture(0);                   
	}
}
