/*
 * Draws a loading overlay that survives scene loads: Start builds a white text style with a font
 * size scaled from 60, and each OnGUI pass covers the screen with a semi-transparent texture and
 * places the label 100 units right of and below the screen centre.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	//画面全体で使うGUIスタイル.
	private GUIStyle guiStyle;	
	private GUIStyleState guiState;
	
	// Use this for initialization
	void Start () {
		CommonFunc cmf = CommonFunc.Instance();
		// GUIの共通スタイル設定.
		this.guiStyle = new GUIStyle();
		this.guiStyle.fontSize = cmf.acpectFontSize(60);
		this.guiState = new GUIStyleState();
		this.guiState.textColor = Color.white;
		this.guiStyle.normal = guiState;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnGUI() {
		AppGameData gm = AppFunc.Instance().getGameData();
		
		CommonFunc cmf = CommonFunc.Instance();
		
		//GUIスタイルの基本設定.

		GUI.depth = 0;
		
		GUI.DrawTexture(cmf.aspectRect(0,0,1136,960),Resources.Load("Image/black_alpha") as Texture);
		float x=gm.m_screenRect.width/2f+100f;
		float y=gm.m_screenRect.height/2f+100f;
		GUI.Label(cmf.aspectRect(x,y,200,200),"ロード中",guiStyle);
		
		// Leaves GUI.enabled false for GUI controls drawn after this point.
		GUI.enabled = false;
	}
	
	void Awake () {
		DontDestroyOnLoad(this);
	}
}
