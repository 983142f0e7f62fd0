using UnityEngine;

/// <summary>
/// A short message on a dark band in the middle of the screen. Rise shows it and lets it rise a
/// little; after a moment it fades out by itself. It never takes a tap. AppManager owns the one
/// instance (miniMesWnd): callers set the text and colour, then Rise.
/// </summary>
public class MiniMessageWindow : MonoBehaviour {
	
	enum State {
		Hidden,
		Rising,
		Showing,
		Fading,
	}
	
	public GameObject GUI { get; private set; }
	public GameObject messageBG { get; private set; }
	public GameObject explain { get; private set; }
	
	/// <summary>
	/// Size of the band as fractions of the screen; Init turns them into screen units.
	/// </summary>
	public float bgWidth = 0.7f;
	public float bgHeight = 0.2f;
	
	public int fontSize = 44;
	
	/// <summary>
	/// Seconds of each phase: rising, staying, fading.
	/// </summary>
	public float riseTime = 0.3f;
	public float showTime = 1.5f;
	public float fadeTime = 0.3f;
	
	/// <summary>
	/// How far the band rises, as a fraction of its height.
	/// </summary>
	public float riseRate = 0.5f;
	
	public string[] textureImagePaths;
	public Texture2D[] texBase;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	public Material baseTextMaterial;
	
	private State state = State.Hidden;
	private float timer;
	private Color textColor = Color.white;
	
	/// <summary>
	/// Builds an empty window object and runs Init. The window comes back inactive and has no view
	/// until setActive(true) builds one.
	/// </summary>
	public static MiniMessageWindow Instantiate() {
		GameObject obj = new GameObject("MiniMessageWindow");
		obj.AddComponent<MiniMessageWindow>();
		obj.GetComponent<MiniMessageWindow>().Init();
		return obj.GetComponent<MiniMessageWindow>();
	}
	
	public void Init() {
		// Runs once: a second call would scale the size again.
		bgWidth *= AppFunc.Instance().getGameData().m_screenRect.width;
		bgHeight *= AppFunc.Instance().getGameData().m_screenRect.height;
		gameObject.SetActive(false);
	}
	
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
		Destroy(baseTextMaterial);
	}
	
	/// <summary>
	/// true builds the band and its text (left hidden until Rise); false throws them away.
	/// </summary>
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
		
		if (isActive == false) {
			Destroy(texMain);
			Destroy(baseMaterial);
			Destroy(baseTextMaterial);
			Destroy(GUI);
			GUI = null;
			state = State.Hidden;
		} else {
			InitView();
			Resources.UnloadUnusedAssets();
		}
	}
	
	public void InitView() {
		AppGameData appgdata = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextBase> del0 = new GUIDefine.OnMouseDelegate<GUI3DTextBase>();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> del1 = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		GUI = new GameObject("GUI");
		GUI.transform.parent = transform;
		
		textureImagePaths = new string[]{
			"Image/null",
			"Image/black_alpha"
		};
		texBase = new Texture2D[textureImagePaths.Length];
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = (Texture2D)Resources.Load(textureImagePaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		for (int i = 0; i < textureImagePaths.Length; ++i) {
			texBase[i] = null;
		}
		
		Vector3 center = CommonFunc.Instance().setGUI3DPosition(new Vector3(0.5f, 0.5f, 0.0f));
		
		int[] imageNums = new int[]{1};
		Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, imageNums);
		messageBG = GUI3DTextureBase.Instantiate(
			0,
			center,
			rects,
			textureImagePaths[imageNums[0]],
			baseMaterial,
			appgdata.m_ScaleGUI,
			del1,
			GUIDefine.GUIAnchor.MiddleCenter);
		messageBG.transform.localScale = new Vector3(bgWidth, bgHeight, 1.0f);
		messageBG.GetComponent<MeshCollider>().enabled = false;
		messageBG.layer = 20;
		messageBG.transform.parent = GUI.transform;
		baseMaterial = messageBG.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		
		explain = GUI3DTextBase.Instantiate(0, string.Empty, center, TextAnchor.MiddleCenter, TextAlignment.Center, fontSize, textColor, del0);
		explain.transform.Translate(0.0f, 0.0f, -0.0001f);
		explain.GetComponent<MeshCollider>().enabled = false;
		explain.layer = 20;
		explain.transform.parent = GUI.transform;
		baseTextMaterial = explain.GetComponentInChildren<MeshRenderer>().sharedMaterial;
	}
	
	/// <summary>
	/// Changes the message; long lines are broken to fit the band.
	/// </summary>
	public void ChangeExplain(string target) {
		target = CommonFunc.Instance().setAutomaticCarrierReturn3D(target, fontSize, (int)(bgWidth * 0.9f));
		explain.GetComponent<GUI3DTextBase>().ChangeText(target);
	}
	
	/// <summary>
	/// Colour of the message text (white for news, red for a refusal).
	/// </summary>
	public void changeColor(Color color) {
		textColor = color;
		explain.GetComponent<GUI3DTextBase>().ChangeColor(color);
	}
	
	public void Rise() {
		Rise(0.0f);
	}
	
	/// <summary>
	/// Shows the message at depth posZ (just in front of it), starting it over if it is already
	/// showing.
	/// </summary>
	public void Rise(float posZ) {
		Vector3 pos = messageBG.transform.position;
		messageBG.transform.position = new Vector3(pos.x, pos.y, posZ - 0.0001f);
		pos = explain.transform.position;
		explain.transform.position = new Vector3(pos.x, pos.y, posZ - 0.0002f);
		
		setAlpha(1.0f);
		GUI.transform.localPosition = new Vector3(0.0f, -bgHeight * riseRate, 0.0f);
		gameObject.SetActive(true);
		GUI.SetActive(true);
		state = State.Rising;
		timer = 0.0f;
	}
	
	/// <summary>
	/// A message on screen fades out at once; a hidden one stays hidden.
	/// </summary>
	public void Hide() {
		if (GUI != null && (state == State.Rising || state == State.Showing)) {
			state = State.Fading;
			timer = 0.0f;
			return;
		}
		hideNow();
	}
	
	private void hideNow() {
		state = State.Hidden;
		if (GUI != null) {
			GUI.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			GUI.SetActive(false);
		}
		gameObject.SetActive(false);
	}
	
	private void setAlpha(float alpha) {
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		explain.GetComponent<GUI3DTextBase>().ChangeColor(new Color(textColor.r, textColor.g, textColor.b, textColor.a * alpha));
	}
	
	void Update() {
		if (GUI == null) {
			return;
		}
		timer += Time.deltaTime;
		switch (state) {
		case State.Rising:
			float rate = (timer < riseTime) ? timer / riseTime : 1.0f;
			GUI.transform.localPosition = new Vector3(0.0f, -bgHeight * riseRate * (1.0f - rate), 0.0f);
			if (rate >= 1.0f) {
				state = State.Showing;
				timer = 0.0f;
			}
			break;
		case State.Showing:
			if (timer >= showTime) {
				state = State.Fading;
				timer = 0.0f;
			}
			break;
		case State.Fading:
			float alpha = (timer < fadeTime) ? 1.0f - timer / fadeTime : 0.0f;
			setAlpha(alpha);
			if (alpha <= 0.0f) {
				hideNow();
			}
			break;
		}
	}
}
