using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music (one looping track at a time) and the sound effects. Clips are
/// Resources "Sound/BGM/name" and "Sound/SE/name". The BGM and SE switches are the ones
/// BgmSeSetting stores: ConfigFileSetting and ShortMenuSetting pass them in through
/// setVolumeBGM and setVolumeSE.
/// </summary>
public class SoundPlayer : SingletonAudio<SoundPlayer> {
	
	public const string kBgmPath = "Sound/BGM/";
	public const string kSePath = "Sound/SE/";
	
	private AudioSource bgmSource;
	private AudioSource seSource;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	
	/// <summary>
	/// Name of the track playing (or fading in), empty when none.
	/// </summary>
	public string bgmName { get; private set; }
	
	public bool seFlag { get; private set; }
	
	/// <summary>
	/// Fade state of the music: its volume goes from 0 to 1 (fade in) or to 0 (fade out) at
	/// fadeSpeed per second.
	/// </summary>
	private float bgmVolume;
	private float fadeTarget;
	private float fadeSpeed;
	
	protected override void Awake() {
		base.Awake();
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
		seSource.loop = false;
		bgmName = string.Empty;
		seFlag = true;
		bgmVolume = 0f;
		fadeTarget = 0f;
		fadeSpeed = 0f;
	}
	
	/// <summary>
	/// Plays an effect once. volume and pitch below 0 mean the normal 1. Nothing plays while the
	/// SE switch is off.
	/// </summary>
	public void playSE(string name, float volume = -1.0f, float pitch = -1.0f) {
		if (!seFlag) {
			return;
		}
		AudioClip clip = getClip(kSePath + name);
		if (clip == null) {
			return;
		}
		seSource.pitch = (pitch < 0f) ? 1.0f : pitch;
		seSource.PlayOneShot(clip, (volume < 0f) ? 1.0f : volume);
	}
	
	/// <summary>
	/// Starts a track, fading it in over fade seconds (0 = at once). Asking again for the track
	/// already playing keeps it going instead of restarting it, so screens of one scene family
	/// can each ask for their music.
	/// </summary>
	public void playBGM(string name, float fade = 0.0f, bool loop = true) {
		if (bgmName == name && bgmSource.clip != null && fadeTarget > 0f) {
			return;
		}
		bgmName = name;
		bgmSource.Stop();
		bgmSource.clip = getClip(kBgmPath + name);
		bgmSource.loop = loop;
		startFade(0f, 1f, fade);
		if (bgmSource.clip != null) {
			bgmSource.Play();
		}
	}
	
	/// <summary>
	/// Stops the music, fading it out over fade seconds (0 = at once).
	/// </summary>
	public void stopBGM(float fade) {
		bgmName = string.Empty;
		startFade(bgmVolume, 0f, fade);
		if (fade <= 0f) {
			bgmSource.Stop();
			bgmSource.clip = null;
		}
	}
	
	/// <summary>
	/// The BGM switch: off mutes the music (it keeps its place and is heard again when the switch
	/// is back on).
	/// </summary>
	public void setVolumeBGM(bool isOn) {
		bgmSource.mute = !isOn;
	}
	
	/// <summary>
	/// The SE switch: off silences every effect.
	/// </summary>
	public void setVolumeSE(bool isOn) {
		seFlag = isOn;
		seSource.mute = !isOn;
	}
	
	private void startFade(float from, float to, float fade) {
		fadeTarget = to;
		if (fade <= 0f) {
			bgmVolume = to;
			fadeSpeed = 0f;
		} else {
			bgmVolume = from;
			fadeSpeed = 1.0f / fade;
		}
		bgmSource.volume = bgmVolume;
	}
	
	private AudioClip getClip(string path) {
		AudioClip clip;
		if (!clips.TryGetValue(path, out clip)) {
			clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
			clips[path] = clip;
		}
		return clip;
	}
	
	void Update() {
		if (bgmVolume == fadeTarget) {
			return;
		}
		float step = fadeSpeed * Time.deltaTime;
		if (Mathf.Abs(fadeTarget - bgmVolume) <= step) {
			bgmVolume = fadeTarget;
		} else {
			bgmVolume += (fadeTarget > bgmVolume) ? step : -step;
		}
		bgmSource.volume = bgmVolume;
		if (bgmVolume <= 0f && fadeTarget <= 0f) {
			bgmSource.Stop();
			bgmSource.clip = null;
		}
	}
}
