/*
 * Creates text GUI elements from a prefab that carries a GUIText component, scaling the font size
 * to the screen and the position to the platform. Instantiate loads the prefab and calls Init,
 * which stores the values in read-only properties and copies them onto guiText. Unity mouse
 * messages are forwarded to the delegates in onMouse.
 */
using UnityEngine;

/***************************************************************
//3DテキストのGUIを出力するスクリプト
***************************************************************/
public class GUITextBase : MonoBehaviour {
	//オブジェクトID参照用に使用する
	public int id{get;private set;}
	//表示テキスト
	public string text{get;private set;}
	//生成位置
	public Vector3 position{get;private set;}
	//テキストアンカー　内部のアンカー
	public TextAnchor anchor{get;private set;}
	//テキストアラインメント　内部の揃え方
	public TextAlignment alignment{get;private set;}
	//フォントサイズ
	public int size{get;private set;}
	//カラー
	public Color color{get;private set;}
	//マウスイベント呼び出し時に必要な変数を詰めて呼び出す関数ポインタの入った構造体
	public GUIDefine.OnMouseDelegate<GUITextBase> onMouse{get;private set;}

	public static GameObject Instantiate(int id,string text,Vector3 pos,TextAnchor anchor,TextAlignment alignment,int size,Color color,GUIDefine.OnMouseDelegate<GUITextBase> onMouse)
	{
		//ResourceにすでにおいてあるPrefab
		GameObject obj = Instantiate( Resources.Load ("Prefab/GUITextBase") ) as GameObject;
		
		// Init runs before isStatic is set, so the object is already positioned and styled when it
		// is marked static.
		obj.GetComponent<GUITextBase>().Init(id,text,pos,anchor,alignment,size,color,onMouse);
		obj.isStatic = true;
		return obj;
	}
	
	private void Init(int id,string text,Vector3 pos,TextAnchor anchor,TextAlignment alignment,int size,Color color,GUIDefine.OnMouseDelegate<GUITextBase> onMouse)
	{
		//フォントサイズ係数を計算
		float ratio = CommonFunc.Instance ().getFontSizeScreen ();

		//必要な値を入れていく
		this.id = id;
		//プラットフォームにあわせた位置を計算する　
		position = CommonFunc.Instance().AspectGUIPos(pos);

		this.text = text;
		this.anchor = anchor;
		this.alignment = alignment;
		this.color = color;
		this.onMouse = onMouse;
		// The size is scaled by the screen factor and truncated to int, e.g. size 20 with factor
		// 1.26 gives 25.2, stored as 25.
		this.size = (int)(size * ratio);

		//生成位置を決める
		gameObject.transform.position = position;
		gameObject.guiText.text = this.text;
		gameObject.guiText.anchor = this.anchor;
		gameObject.guiText.alignment = this.alignment;
		gameObject.guiText.fontSize = this.size;
		gameObject.guiText.color = this.color;
	}

	/// <summary>
	/// Updates only the displayed guiText; the text property keeps the value given to Init.
	/// </summary>
	public void ChangeText(string text)
	{
		gameObject.guiText.text = text;
	}

	/// <summary>
	/// Each handler receives this component, and a delegate left null is skipped, so any subset of
	/// events can be handled.
	/// </summary>
	void OnMouseDown(){
		if(onMouse.onDown != null )
		{
			onMouse.onDown(this);
		}
	}
	void OnMouseDrag(){
		if(onMouse.onDrag != null )
		{
			onMouse.onDrag(this) ;
		}
	}	
	void OnMouseUp(){
		if(onMouse.onUp != null )
		{
			onMouse.onUp(this) ;
		}
	}	
	void OnMouseOver(){
		if(onMouse.onOver != null )
		{
			onMouse.onOver(this);
		}
	}	
	void OnMouseExit(){
		if(onMouse.onExit != null )
		{
			onMouse.onExit(this);
		}
	}	
	void OnMouseEnter(){
		if(onMouse.onEnter != null )
		{
			onMouse.onEnter(this) ;
		}
	}	
	void OnMouseUpAsButton(){
		if(onMouse.onUpAsButton != null )
		{
			onMouse.onUpAsButton(this) ;
		}
	}
}
