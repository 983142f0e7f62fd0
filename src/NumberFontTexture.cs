using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A number drawn with digit images: one quad per digit, side by side, children of this object
/// (so moving this object moves the number).
/// </summary>
public class NumberFontTexture : MonoBehaviour {
	
	/// <summary>
	/// The ten digit images, fontPaths[d] for digit d.
	/// </summary>
	public string[] fontPaths;
	public Texture2D texMain;
	public Rect[] rectUVs;
	public Material baseMaterial;
	
	public List<GameObject> digits { get; private set; }
	
	/// <summary>
	/// Builds an empty number on a new object; it draws nothing until setInfo.
	/// </summary>
	public static NumberFontTexture Instantiate(string[] fontPaths) {
		GameObject obj = new GameObject("NumberFontTexture");
		obj.AddComponent<NumberFontTexture>();
		obj.GetComponent<NumberFontTexture>().Init(fontPaths);
		return obj.GetComponent<NumberFontTexture>();
	}
	
	public void Init(string[] fontPaths) {
		this.fontPaths = fontPaths;
		digits = new List<GameObject>();
		
		// One atlas holds the ten digits, so every digit quad shares one material.
		Texture2D[] texBase = new Texture2D[fontPaths.Length];
		for (int i = 0; i < fontPaths.Length; i++) {
			texBase[i] = (Texture2D)Resources.Load(fontPaths[i]);
		}
		texMain = new Texture2D(0, 0);
		rectUVs = texMain.PackTextures(texBase, 1, 4096, false);
		baseMaterial = new Material(Shader.Find("Custom/DiffuseZ"));
		baseMaterial.mainTexture = texMain;
		baseMaterial.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	public void OnDestroy() {
		Destroy(texMain);
		Destroy(baseMaterial);
	}
	
	public void setActive(bool isActive) {
		gameObject.SetActive(isActive);
	}
	
	/// <summary>
	/// Draws num (0 or more) at pos, scale times the GUI scale. anchor says which point of the
	/// number sits at pos (MiddleRight: the number ends there). layer is the layer of the digit
	/// quads; left out it is 10, the layer of the login bonus windows. digit is the least number
	/// of places (-1: as many as num has); the extra places on the left are 0 when zeroFill, else
	/// left empty.
	/// </summary>
	public void setInfo(int num, Vector3 pos, float scale, TextAnchor anchor, int layer = 10, int digit = -1, bool zeroFill = false) {
		AppGameData gameData = AppFunc.Instance().getGameData();
		GUIDefine.OnMouseDelegate<GUI3DTextureBase> onMouse = new GUIDefine.OnMouseDelegate<GUI3DTextureBase>();
		
		for (int i = 0; i < digits.Count; i++) {
			Destroy(digits[i]);
		}
		digits.Clear();
		
		string text = Mathf.Abs(num).ToString();
		int places = (digit > text.Length) ? digit : text.Length;
		
		// Each place is made at the origin first; its width comes from its image.
		List<GameObject> made = new List<GameObject>();
		List<float> widths = new List<float>();
		float width = 0f;
		float height = 0f;
		for (int i = 0; i < places; i++) {
			int pad = places - text.Length;
			int d = 0;
			if (i >= pad) {
				d = text[i - pad] - '0';
			}
			Rect[] rects = CommonFunc.Instance().getGUI3DRectArray(rectUVs, new int[]{ d });
			GameObject obj = GUI3DTextureBase.Instantiate(
				0,
				new Vector3(0f, 0f, 0f),
				rects,
				fontPaths[d],
				baseMaterial,
				gameData.m_ScaleGUI * scale,
				onMouse,
				GUIDefine.GUIAnchor.MiddleCenter
			);
			// The digits only show a value; taps go to what lies under them.
			obj.GetComponent<MeshCollider>().enabled = false;
			obj.layer = layer;
			if (i < pad && !zeroFill) {
				obj.renderer.enabled = false;
			}
			made.Add(obj);
			widths.Add(obj.transform.localScale.x);
			width += obj.transform.localScale.x;
			if (obj.transform.localScale.y > height) {
				height = obj.transform.localScale.y;
			}
		}
		
		float left = pos.x;
		switch (anchor) {
		case TextAnchor.UpperCenter:
		case TextAnchor.MiddleCenter:
		case TextAnchor.LowerCenter:
			left = pos.x - width / 2f;
			break;
		case TextAnchor.UpperRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.LowerRight:
			left = pos.x - width;
			break;
		}
		float centerY = pos.y;
		switch (anchor) {
		case TextAnchor.UpperLeft:
		case TextAnchor.UpperCenter:
		case TextAnchor.UpperRight:
			centerY = pos.y - height / 2f;
			break;
		case TextAnchor.LowerLeft:
		case TextAnchor.LowerCenter:
		case TextAnchor.LowerRight:
			centerY = pos.y + height / 2f;
			break;
		}
		
		// This object sits at the left edge, so getRenderPosLeftX can read it after any move.
		transform.position = new Vector3(left, centerY, pos.z);
		float x = left;
		for (int i = 0; i < made.Count; i++) {
			made[i].transform.position = new Vector3(x + widths[i] / 2f, centerY, pos.z);
			made[i].transform.parent = transform;
			x += widths[i];
			digits.Add(made[i]);
		}
	}
	
	/// <summary>
	/// World x of the left edge of the drawn number, following any move of this object since
	/// setInfo.
	/// </summary>
	public float getRenderPosLeftX() {
		return transform.position.x;
	}
}
