/*
 * Counts frames in Update and, once more than half a second of real time has passed, divides the
 * count by the elapsed time and shows the result in a GUI label.
 */
using UnityEngine;

//! fps　カウナー
public class SsFpsCounter : MonoBehaviour
{
	//!前回      
	double lastInterval;
	//!フレーム       
	int frames = 0;
	//!fps           
	float fps;
	//!更新頻度		  
	float updateInterval = 0.5f;

	//! 初期化
	public void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	//! GUIラベル表示
	public void OnGUI()
	{
		GUILayout.Label ("" + fps.ToString("f2"));
	}

	//!毎フレーム
	public void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;

		// 計算間隔が経過している
		if( timeNow > lastInterval + updateInterval )
		{
			// Fpsを計算する
			fps = frames / (float)(timeNow - lastInterval);
			// Resetting the count and the start time together makes each reading cover only the
			// latest interval; for example, 31 frames over 0.52 s shows 59.62.
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
