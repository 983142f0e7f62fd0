/*
 * On Android, Init reports a conversion through a Java ad-manager object: it reaches Unity's
 * current activity, takes the application context, builds the object with it and calls
 * sendConversion. Start and Update do nothing.
 */
using UnityEngine;

public class AppTizerManager : MonoBehaviour
{
	//////////////////////////////////////////////////////////////////
	//
	// 変数
	//
	//////////////////////////////////////////////////////////////////
	AndroidJavaClass	unityPlayer;
	AndroidJavaObject	activity;
	AndroidJavaObject	context;

	AndroidJavaObject	adManager;

	string				accessURL = string.Empty;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// アップタイザー変換タグ初期化
	/// </summary>
	public void Init()
	{
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		context = activity.Call<AndroidJavaObject>("getApplicationContext");

		Debug.Log("AdManager");
		// The Java constructor receives the application context, not the activity.
		adManager = new AndroidJavaObject("jp.APPTIZER.android.AdManager", context );
		Debug.Log("Call");
		adManager.Call("sendConversion");
		Debug.Log("end");
	}

}
