using UnityEngine;

/// <summary>
/// ゲーム上で3D空間に表示するテキストの基礎.
/// Data for 3D text to be displayed in the game 
/// </summary>
public class GUI3DTextBase : MonoBehaviour {

	/// <summary>
	/// IDはGUISceneにて、置いた順番を管理しています。.
	/// Memo  
	///　この値はGUI3DMoveBufの_idBufferと対応しています。
	///         ※0 origin
	/// This value is set to a _idBuffer of GUI3DMoveBuf.
	/// </summary>
	/// <value>The identifier.</value>
	public int id { get; private set; }
	
	/// <summary>
	/// 表示しているテキスト.
	/// Displayed text.
	/// </summary>
	/// <value>The text.</value>
	public string text { get; private set; }
	
	/// <summary>
	/// GUI3Dの座標
	/// Position of the GUI3D. 
	/// </summary>
	/// <value>The position.</value>
	public Vector3 position { get; private set; }
	
	/// <summary>
	/// TextMesh.anchorに設定する変数.
	/// The Variables to be set to TextMesh.Anchor.
	/// </summary>
	/// <value>The anchor.</value>
	public TextAnchor anchor { get; private set; }
	
	/// <summary>
	/// TextMesh.alignmentに設定する変数.
	/// The Variables to be set to TextMesh.Alignment.
	/// </summary>
	/// <value>The alignment.</value>
	public TextAlignment alignment { get; private set; }
	
	/// <summary>
	/// フォントサイズ.
	/// The font size.
	/// </summary>
	/// <value>The size.</value>
	public int size { get; private set; }
	
	/// <summary>
	/// フォントの色.
	/// Color of the font.
	/// </summary>
	/// <value>The color.</value>
	public Color color { get; private set; }
	
	/// <summary>
	/// このテキストを操作したときに呼び出す処理のjump table.
	/// 処理に対応した処理を代入する.
	/// jump table of the process that calls when you operate this text.
	/// </summary>
	/// <value>The on mouse.</value>
	public GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse { get; private set; }
	
	/// <summary>
	/// Clearing the material here stops the renderer from keeping a reference after destruction.
	/// </summary>
	public void OnDestroy() {
		gameObject.renderer.material = null;
	}

	/// <summary>
	/// 3Dテキストを生成.
	/// Generate 3D text.
	/// </summary>
	/// <returns>3Dテキスト<see cref="UnityEngine.GameObject"/>(TextMesh).</returns>
	/// <param name="id">
	///　IDはGUISceneにて、置いた順番を管理しています。
	///　この値はGUI3DMoveBufの_idBufferと対応しています。
	///         ※0 origin
	/// ID is managed GUIScene by the cards is placed in the order.
	/// This value corresponds to _idBuffer of GUI3DMoveBuf.
	/// 0 origin
	/// </param>
	/// <param name="text">表示しているテキスト.Displayed Text</param>
	/// <param name="pos">GUI3Dの座標.Position of the GUI3D</param>
	/// <param name="anchor">TextMesh.anchorに設定する変数.</param>
	/// <param name="alignment">TextMesh.alignmentに設定する変数.</param>
	/// <param name="size">フォントサイズ.Font size</param>
	/// <param name="color">フォントの色.Color of the font</param>
	/// <param name="onMouse">このテキストを操作したときに呼び出す処理のjump table.The jump table of processing called when you manipulate this text</param>
	public static GameObject Instantiate(
		int id,
		string text,
		Vector3 pos,
		TextAnchor anchor,
		TextAlignment alignment,
		int size,
		Color color,
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse,
		Material mate = null) {
		
		// The prefab must carry a renderer, a TextMesh and this component, because every step
		// below relies on them.
		GameObject obj = Instantiate(Resources.Load ("Prefab/GUI3DTextBase")) as GameObject;
		
		//Text_Shaderを設定
		string shader="Custom/Text Shader Z";
		Shader sha = Shader.Find (shader);
		// The shader and color are set on the renderer's own material. A material passed in as
		// mate replaces it later in Init.
		obj.renderer.material.shader = Shader.Find (shader);
		obj.renderer.material.color = color;
		
		
		obj.GetComponent<GUI3DTextBase>().Init(
			id,
			text,
			pos,
			anchor,
			alignment,
			size,
			color,
			onMouse,
			mate);
		
		// Marked static once it is placed. Code that moves the text afterwards, as ErrorWnd does,
		// works on the object anyway.
		obj.isStatic = true; 
		return obj;
	}
	
	/// <summary>
	/// 初期化.
	/// Initialization
	/// </summary>
	/// <param name="id">
	///　IDはGUISceneにて、置いた順番を管理しています。
	///　この値はGUI3DMoveBufの_idBufferと対応しています。
	///   ※0 origin
	/// ID is managed GUIScene by the cards is placed in the order.
	/// This value corresponds to _idBuffer of GUI3DMoveBuf.
	/// 0 origin
	/// </param>
	/// <param name="text">表示しているテキスト.Displayed Text</param>
	/// <param name="pos">GUI3Dの座標.Position of the GUI3D</param>
	/// <param name="anchor">TextMesh.anchorに設定する変数.</param>
	/// <param name="alignment">TextMesh.alignmentに設定する変数.</param>
	/// <param name="size">フォントサイズ.Font size</param>
	/// <param name="color">フォントの色.Color of the font</param>
	/// <param name="onMouse">このテキストを操作したときに呼び出す処理のjump table.The jump table of processing called when you manipulate this text</param>
	private void Init(
		int id,
		string text,
		Vector3 pos,
		TextAnchor anchor,
		TextAlignment alignment,
		int size,
		Color color,
		GUIDefine.OnMouseDelegate<GUI3DTextBase> onMouse,
		Material mate) {
		
		// Font sizes are scaled by a screen factor and truncated. For example, 44 × 1.5 gives 66,
		// and 44 × 1.37 gives 60.
		float scale = CommonFunc.Instance().getFontSizeScreen();
		
		// 引数のセット
		// ID
		this.id = id;
		
		// 座標
		this.position = CommonFunc.Instance().AspectGUIPos(pos);
		
		// テキスト
		this.text = text;
		
		// テキストアンカー
		this.anchor = anchor;
		
		// テキストアライメント
		this.alignment = alignment;
		
		// カラー
		this.color = color;
		
		// タッチ処理のjump table
		this.onMouse = onMouse;
		
		// フォントサイズ
		this.size = (int)(size * scale);		
		
		// Without a material, the one set up in Instantiate with the Z text shader stays in place.
		if(mate != null){
			this.gameObject.renderer.material = mate;
		}
		
		// 座標の代入
		transform.position = position;
		
		// テキストの代入
		GetComponent<TextMesh>().text = this.text;
		
		// テキストアンカーの代入
		GetComponent<TextMesh>().anchor = this.anchor;
		
		// テキストアライメントの代入
		GetComponent<TextMesh>().alignment = this.alignment;
		
		// フォントサイズの代入
		GetComponent<TextMesh>().fontSize = this.size;
		
		// カラーの代入
		GetComponent<TextMesh>().color = this.color;
	}
	
	/// <summary>
	/// テキストの表記を変更.
	/// Change the notation text.
	/// </summary>
	/// <param name="text">変更先のテキスト.The text of the transfer destination.</param>
	public void ChangeText(string text, bool flag = false, int index = -1) {
		this.text = text;
		GetComponent<TextMesh>().text = this.text;
	}
	
	/// <summary>
	/// テキストの色を変更.
	/// Change the color of the text.
	/// </summary>
	/// <param name="color">変更先の色.Color of the transfer destination.</param>
	public void ChangeColor(Color color) {
		this.color = color;
		GetComponent<TextMesh>().color = this.color;
	}
	
	public void ChangeFontSize(int size) {

		// Uses the same screen scaling as Init, so the size argument is in unscaled units.
		this.size = (int)(size * CommonFunc.Instance().getFontSizeScreen());
		
		GetComponent<TextMesh>().fontSize = this.size;
	}
	
	public void ChangeFontStyle(FontStyle style = FontStyle.Normal) {
		GetComponent<TextMesh>().fontStyle = style;
	}
	
	void OnMouseDown() {
		
		CommonFunc.Instance().debugLog("OnMouseDown");
		// Each touch callback is optional, and an unset entry is simply ignored. Unity only sends
		// these mouse events while the object has an enabled collider.
		if(onMouse.onDown != null) {
			onMouse.onDown(this);
		}
	}
	
	void OnMouseDrag() {
		
		CommonFunc.Instance().debugLog("OnMouseDrag");
		if(this.onMouse.onDrag != null) {
			this.onMouse.onDrag(this);
		}
	}
	
	void OnMouseUp() {
		
		CommonFunc.Instance().debugLog("OnMouseUp");
		if(this.onMouse.onUp != null) {
			this.onMouse.onUp(this);
		}
	}
	
	void OnMouseOver() {
		
		CommonFunc.Instance().debugLog("OnMouseOver");
		if(this.onMouse.onOver != null) {
			this.onMouse.onOver(this);
		}
	}
	
	void OnMouseExit() {
		
		CommonFunc.Instance().debugLog("OnMouseExit");
		if(this.onMouse.onExit != null) {
			this.onMouse.onExit(this);
		}
	}
	
	void OnMouseEnter() {
		
		CommonFunc.Instance().debugLog("OnMouseEnter");
		if(this.onMouse.onEnter != null) {
			this.onMouse.onEnter(this);
		}
	}
	
	/// <summary>
	/// Unity calls this only when the release happens over the same collider that was pressed,
	/// which is why it is the one to use for button clicks.
	/// </summary>
	void OnMouseUpAsButton() {
		
		CommonFunc.Instance().debugLog("OnMouseUpAsButton");
		if(this.onMouse.onUpAsButton != null) {
			this.onMouse.onUpAsButton(this);
		}
	}
}
