// Stand-in for the SpriteStudio player component (SsSprite): it draws nothing but keeps the
// animation's time. While playing, AnimFrame advances by Speed each frame (Speed frames a frame at
// the animation's FPS) from StartFrame to EndFrame. Past EndFrame a play is counted: it wraps back
// to StartFrame, or, once PlayCount plays are done (0 = loop for ever), it stays on EndFrame, stops,
// and destroys its GameObject when DestroyAtEnd. A sprite with no Animation keeps time over the
// StartFrame..EndFrame it was given.
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public bool PlayAtStart = true;
	public bool DestroyAtEnd = false;

	public SsAnimation _animation;
	public float _animeFrame;
	public float _startAnimeFrame;
	public float _endAnimeFrame;
	public float _speed = 1f;
	public int _playCount;
	public bool _hFlip;
	public bool _vFlip;

	bool _isPlaying;
	bool _isFinished;
	int _currentPlayCount;

	public SsAnimation Animation {
		get { return _animation; }
		set {
			_animation = value;
			_startAnimeFrame = 0;
			_endAnimeFrame = value != null ? value.EndFrame : 0;
			_animeFrame = 0;
			_currentPlayCount = 0;
			_isFinished = false;
		}
	}

	public float AnimFrame {
		get { return _animeFrame; }
		set { _animeFrame = value; }
	}

	public float StartFrame {
		get { return _startAnimeFrame; }
		set { _startAnimeFrame = value; }
	}

	public float EndFrame {
		get { return _endAnimeFrame; }
		set { _endAnimeFrame = value; }
	}

	public float Speed {
		get { return _speed; }
		set { _speed = value; }
	}

	public int PlayCount {
		get { return _playCount; }
		set {
			_playCount = value;
			_currentPlayCount = 0;
		}
	}

	public bool hFlip {
		get { return _hFlip; }
		set { _hFlip = value; }
	}

	public bool vFlip {
		get { return _vFlip; }
		set { _vFlip = value; }
	}

	public void Play()
	{
		if (_isFinished) {
			_isFinished = false;
			_currentPlayCount = 0;
			_animeFrame = _startAnimeFrame;
		}
		_isPlaying = true;
	}

	public void Pause()
	{
		_isPlaying = false;
	}

	public bool IsLastFrame()
	{
		return _animeFrame >= _endAnimeFrame;
	}

	void Start()
	{
		if (PlayAtStart) {
			Play();
		}
	}

	void Update()
	{
		if (!_isPlaying) {
			return;
		}
		int fps = _animation != null ? _animation.FPS : SsAnimation.DefaultFPS;
		float frame = _animeFrame + _speed * fps * Time.deltaTime;
		// Whole frames stay whole despite float steps (30 fps * 1/30 s is not exactly 1).
		float whole = Mathf.Round(frame);
		if (Mathf.Abs(frame - whole) < 0.001f) {
			frame = whole;
		}
		_animeFrame = frame;
		if (_animeFrame <= _endAnimeFrame) {
			return;
		}
		_currentPlayCount++;
		if (_playCount <= 0 || _currentPlayCount < _playCount) {
			_animeFrame = _startAnimeFrame;
			return;
		}
		_animeFrame = _endAnimeFrame;
		_isPlaying = false;
		_isFinished = true;
		if (DestroyAtEnd) {
			Destroy(gameObject);
		}
	}
}
