/*
 * Wraps a GUITexture so one screen-space image can be created from a prefab, switch between
 * preloaded textures and pass Unity mouse events to callbacks. A static Instantiate loads the
 * prefab and calls the matching Init. Init clones each texture resource, converts the position
 * with AspectGUIPos and sizes the inset from the first texture. GetPixelInset turns texture size,
 * scale and the stored anchor into the inset used by Init, ChangeTexture(Texture) and Resize.
 */
using UnityEngine;
using System.Collections;

public class GUITextureBase : MonoBehaviour
{
	public Vector3 position ;
	public int id{ get; private set; }
	public Texture[] texture{ get; private set; }
	public float ratio{ get; private set; }
	public GUIDefine.GUIAnchor anchor{ get; private set; }
	/// <summary>
	/// Inset computed by Init from texture[0] and ratio; SizeReset returns to it after Resize or
	/// ChangeTexture(Texture).
	/// </summary>
	public Rect initInset { get; private set; }
	public GUIDefine.OnMouseDelegate< GUITextureBase > onMouse { get; private set; }
	public static GameObject Instantiate( int id, string[] imgPath, Vector3 pos, float ratio, GUIDefine.OnMouseDelegate< GUITextureBase > onMouse, GUIDefine.GUIAnchor anchor) {
		GameObject obj = Instantiate( Resources.Load("Prefab/GUITextureBase" ) ) as GameObject ;
		obj.GetComponent<GUITextureBase>().Init( id, imgPath, pos, ratio, onMouse, anchor) ;
		// Only this multi-texture overload marks the created object static.
		obj.isStatic = true ;
		return obj;
	}
	
	private void Init(int id, string[] imgPath, Vector3 pos, float ratio, GUIDefine.OnMouseDelegate< GUITextureBase > onMouse , GUIDefine.GUIAnchor anchor) {
		this.id = id;
		this.texture = new Texture[imgPath.Length] ;
		for( int i = 0; i < imgPath.Length; ++i ) {
			// Each resource is cloned with Instantiate, so the component holds its own copies; the
			// order of imgPath becomes the index used by ChangeTexture(int) and LateChangeTexture.
			this.texture[i] = Instantiate( Resources.Load( imgPath[i] ) ) as Texture ;
		}
		this.position = CommonFunc.Instance().AspectGUIPos(pos);
		this.ratio = ratio ;
		this.onMouse = onMouse ;
		// anchor has to be set before GetPixelInset runs below, since the inset offsets depend on
		// it.
		this.anchor = anchor ;
		guiTexture.texture = texture[ 0 ] ;
		guiTexture.pixelInset = GetPixelInset( this.texture[0], this.ratio );
		this.initInset = guiTexture.pixelInset ;
		transform.position = this.position;
	}	
	
	public static GameObject Instantiate( int id, string imgPath, Vector3 pos, float ratio, GUIDefine.OnMouseDelegate< GUITextureBase > onMouse, GUIDefine.GUIAnchor anchor) {
		GameObject obj = Instantiate( Resources.Load("Prefab/GUITextureBase" ) ) as GameObject ;
		obj.GetComponent<GUITextureBase>().Init( id, imgPath, pos, ratio, onMouse, anchor) ;
		return obj;
	}
	
	private void Init(int id, string imgPath, Vector3 pos, float ratio, GUIDefine.OnMouseDelegate< GUITextureBase > onMouse , GUIDefine.GUIAnchor anchor) {
		this.id = id;
		this.texture = new Texture[1] ;
		this.texture[0] = Instantiate( Resources.Load( imgPath ) ) as Texture ;
		this.position = CommonFunc.Instance().AspectGUIPos(pos);
		this.ratio = ratio ;
		this.onMouse = onMouse ;
		this.anchor = anchor ;
		guiTexture.texture = texture[ 0 ] ;
		guiTexture.pixelInset = GetPixelInset( this.texture[0], this.ratio );
		this.initInset = guiTexture.pixelInset ;
		transform.position = this.position;
	}	
	/// <summary>
	/// Switches only when more than one texture was loaded; with a single texture it returns false
	/// and nothing changes. The pixel inset is left as is.
	/// </summary>
	public bool ChangeTexture( int texNo ) {
		if(texture.Length > 1) {
			guiTexture.texture = this.texture[ texNo ];
			return true ;
		}
		return false ;
	}
	
	public void ChangeTexture( Texture tex ) {
		guiTexture.texture = tex ;
		// The inset is recomputed from the new texture's size at the original ratio, so any
		// earlier Resize scale is dropped.
		guiTexture.pixelInset = GetPixelInset( tex, ratio );
	}
	
	public void LateChangeTexture( int texNo, float time ) {
		StartCoroutine( _LateChangeTexture( texNo, time ) );
	}
	
	/// <summary>
	/// With a single texture the coroutine ends at once without waiting or switching.
	/// </summary>
	private IEnumerator _LateChangeTexture( int texNo, float time ) {
		if( texture.Length > 1) {
			yield return new WaitForSeconds( time );
			guiTexture.texture = this.texture[ texNo ];
		}
	}
		
	public void Resize( float scale ) {
		// The scale multiplies ratio rather than the current size: with ratio 0.5, Resize(2) draws
		// at full texture size, and repeated calls don't compound.
		guiTexture.pixelInset = GetPixelInset( this.guiTexture.texture, scale * ratio );
	}
	
	public void SizeReset() {
		guiTexture.pixelInset = this.initInset ;
	}
	
	public void PositionReset() {
		this.guiTexture.transform.position = this.position;
	}

	public void SetOnMouseFunc( GUIDefine.OnMouseDelegate< GUITextureBase > func ) {
		this.onMouse = func ;
	}
	
	private void OnMouseDown() {
		// Each mouse handler forwards this component to its delegate only when that delegate is
		// set.
		if( onMouse.onDown != null ) onMouse.onDown( this ) ;
	}
	
	private void OnMouseDrag() {
		if( onMouse.onDrag != null ) onMouse.onDrag( this ) ;
	}
			
	private void OnMouseUp() {
		if( onMouse.onUp != null ) onMouse.onUp( this ) ;
	}
	
	private void OnMouseOver() {
		if( onMouse.onOver != null ) onMouse.onOver( this ) ;
	}
	
	private void OnMouseExit() {
		if( onMouse.onExit != null ) onMouse.onExit( this ) ;
	}
	
	private void OnMouseEnter() {
		if( onMouse.onEnter != null ) onMouse.onEnter( this ) ;
	}

	private void OnMouseUpAsButton() {
		if( onMouse.onUpAsButton != null ) onMouse.onUpAsButton( this ) ;	
	}
	
	/// <summary>
	/// The offsets place the anchor point on the transform position: Upper shifts down by the full
	/// height, Middle by half, Lower by none; Left by none, Center by half the width, Right by the
	/// full width. Example: a 200x100 texture at scale 0.5 with MiddleCenter gives top -25, left
	/// -50 and the rect (-50, -25, 100, 50).
	/// </summary>
	private Rect GetPixelInset( Texture tex, float scalse ) {
		float top = 0 ;
		switch( anchor ) {
		case GUIDefine.GUIAnchor.UpperLeft:
		case GUIDefine.GUIAnchor.UpperCenter:
		case GUIDefine.GUIAnchor.UpperRight:
			top = - tex.height * scalse;
			break ;
		case GUIDefine.GUIAnchor.MiddleLeft:
		case GUIDefine.GUIAnchor.MiddleCenter:
		case GUIDefine.GUIAnchor.MiddleRight:
			top = - tex.height * scalse / 2;
			break ;
		case GUIDefine.GUIAnchor.LowerLeft:
		case GUIDefine.GUIAnchor.LowerCenter:
		case GUIDefine.GUIAnchor.LowerRight:
			top = 0;
			break ;
		}
		
		float left = 0;
		switch( anchor ) {
		case GUIDefine.GUIAnchor.UpperLeft:
		case GUIDefine.GUIAnchor.MiddleLeft:
		case GUIDefine.GUIAnchor.LowerLeft:
			left = 0 ;
			break ;
		case GUIDefine.GUIAnchor.UpperCenter:
		case GUIDefine.GUIAnchor.MiddleCenter:
		case GUIDefine.GUIAnchor.LowerCenter:
			left = - tex.width * scalse / 2;
			break ;
		case GUIDefine.GUIAnchor.UpperRight:
		case GUIDefine.GUIAnchor.MiddleRight:
		case GUIDefine.GUIAnchor.LowerRight:
		// Any anchor not listed falls through to right alignment here, while in the vertical
		// switch it keeps top at 0.
		default:
			left = - tex.width * scalse;
			break ;
		}
		
		return new Rect(left, top, tex.width * scalse, tex.height * scalse);
	}
}
