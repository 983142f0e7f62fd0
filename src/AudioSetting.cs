using UnityEngine;

/// <summary>
/// 音設定: ShortMenuMain makes one at start and nothing opens it (ShortMenuSetting has the BGM and
/// SE switch in its list).
/// </summary>
public class AudioSetting : MonoBehaviour {
	
	public static AudioSetting Instantiate(){
		AudioSetting audioSetting = new GameObject("AudioSetting").AddComponent<AudioSetting>();
		audioSetting.gameObject.SetActive(false);
		return audioSetting;
	}
}
