using UnityEngine;

/// <summary>
/// ストップウォッチ
/// </summary>
public class SsTimer
{
	/// <summary>
	/// タイマーをスタートする
	/// </summary>
	public static void StartTimer()
	{
        // _startTime is one static value, so a second StartTimer overwrites any timing already
        // running.
        _startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// タイマーをストップする
	/// <param name="label">デバッグログのラベル</param>
	/// </summary>
	public static void EndTimer(string label)
	{
        // realtimeSinceStartup is in seconds; times 1000 gives milliseconds, so 0.0125 prints as
        // 12.5000msec.
        float endTime = (Time.realtimeSinceStartup - _startTime) * 1000.0f;
        Debug.Log(label + ": " + endTime.ToString("F4") + "msec");
	}

	/// <summary>
	/// タイマー開始時点から現在までの経過時間を取得する
	/// </summary>
	/// <returns>経過時間</returns>
	public static float ElapsedTime()
	{
        float endTime = (Time.realtimeSinceStartup - _startTime) * 1000.0f;
		return endTime;
	}

    private static float _startTime;
}
