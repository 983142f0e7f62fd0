/*
 * Provides one lazily created AppFunc and, through it, the data held by the scene object named
 * "AppManager". Each getter searches the scene by name on every call and returns null when no such
 * object exists, so callers must check the result.
 */
using UnityEngine;



/// <summary>
/// アプリケーション全体のメソッド管理
/// </summary>
public class AppFunc {
	public enum PaymentType { MARI = 0 }			// 0 マリー、それ以外 ダイヤ
	public enum GachaType { NORMAL = 0, ONESTEP = 1 }	// 通常ガチャ、ステップアップガチャ
	private AppFunc() {}
	private static AppFunc _Instance=null;
	public static AppFunc Instance() {
		if (_Instance==null) {
			_Instance = new AppFunc();
		}
		return _Instance;
	}
	
	public AppGameData getGameData() {
		GameObject gameObject = GameObject.Find("AppManager");
		if (gameObject) {
			return gameObject.GetComponent<AppManager>().appGameData;
		}
		return null;
	}

	public AppUserData getUserData() {
		GameObject gameObject = GameObject.Find("AppManager");
		if (gameObject) {
			return gameObject.GetComponent<AppManager>().appUserData;
		}
		return null;
	}

	public AppTextureData getTextureData() {
		GameObject gameObject = GameObject.Find("AppManager");
		if (gameObject) {
			return gameObject.GetComponent<AppManager>().appTextureData;
		}
		return null;
	}
}
