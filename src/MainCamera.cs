/*
 * Sets up the orthographic main camera in Init and reapplies its viewport rect, size and position
 * whenever a different scene is loaded. Update compares the loaded level name with the one
 * setUpdate last stored. The static helpers find the camera by the object name "Main Camera".
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
	private string sceneName;
	private Rect cameraRect;
	public float cameraSize;
	
	public FarmType type ;

	// Use this for initialization
	void Start () {
		
	}
	
	public void Init () {
		AppGameData gm = AppFunc.Instance().getGameData();
		
		sceneName = System.String.Empty;
		
		cameraRect = calcAspect(gm.m_screen_width,gm.m_screen_height);
		
		// Orthographic size is half the vertical view, so a screen height of 960 gives 480 and a
		// view 960 units tall.
		cameraSize = gm.m_screen_height/2f;
		CommonFunc.Instance().debugLog("ScreenW="+gm.m_screen_width );
		CommonFunc.Instance().debugLog("ScreenH="+gm.m_screen_height );
		CommonFunc.Instance().debugLog("ScreenRW="+gm.m_screenRect.width );
		CommonFunc.Instance().debugLog("ScreenRH="+gm.m_screenRect.height );
		GameObject gdlt = GameObject.Find("Directional light");
		gdlt.light.intensity  = 0.4f;
		
		type = FarmType.Own ;
		
		setUpdate();
	}

	// Update is called once per frame
	void Update () {
		
		// Nothing is reapplied until the loaded level name differs from the one stored by the last
		// setUpdate.
		if(sceneName == Application.loadedLevelName) return;
		
		setUpdate();
		
	}
	
	public void setUpdate() {
		//シーン更新時だけ更新する処理
		sceneName = Application.loadedLevelName;
		
		camera.rect = cameraRect;
		
		camera.orthographicSize = cameraSize;
		
		transform.position = new Vector3(0,0,-50);
	}
	
	/// <summary>
	/// Fits a layout of the given width and height into the screen by letterboxing or pillarboxing.
	/// Example: layout aspect 0.75 on screen aspect 0.5 gives magnify 0.667, so y = 0.167 and
	/// height = 0.667. Init passes the screen's own size, so magnify is 1 and the full rect
	/// results.
	/// </summary>
	public Rect calcAspect(float width,float height){
		AppGameData gm = AppFunc.Instance().getGameData();
		
		float layoutAspect = width / height;
		
		float screenAspect = gm.m_screen_width/gm.m_screen_height;
		
		float magnify = screenAspect / layoutAspect;
		
		Rect rct = new Rect(0,0,1,1);
		if( screenAspect < layoutAspect){
			rct.x = 0;
			rct.y = (1f - magnify ) / 2;
			rct.width = 1f;
			rct.height = magnify ;
			
		}else{
			float rate=1f/magnify;
			rct.x = ( 1f - rate ) / 2;
			rct.y = 0 ;
			rct.width = rate ;
			rct.height = 1f;
		}
		return rct ;
	}

    public static Camera GetMainCamera() {

        GameObject obj = GameObject.Find("Main Camera");
        if (obj) {
            return obj.camera;
        }
        return null;
    }
    public static void setInitPosition() {

        GameObject obj = GameObject.Find("Main Camera");
        if (obj) {
            // Only x and y are reset; the camera keeps its depth.
            obj.transform.position = new Vector3(0, 0,obj.transform.position.z);
        }
    }
}
