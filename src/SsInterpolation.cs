using System;
using UnityEngine;

/// <summary>
/// 補間計算を行う静的クラス.
/// </summary>
public class SsInterpolation
{
	/// <summary>
	/// 線形補間を行います.
	/// </summary>
	/// <param name="cur">補間カーブ上の開始位置からの距離(0.0 - 1.0).</param>
	/// <param name="start">開始位置.</param>
	/// <param name="end">終了位置.</param>
	/// <returns>指定位置の値.</returns>
	public static float Linear(float cur, float start, float end)
	{
		// cur is not clamped, so values outside 0 to 1 extrapolate.
		return start + (end - start) * cur;
	}
	
	/// <summary>
	/// 線形補間を行います.
	/// </summary>
	/// <param name="cur">補間カーブ上の開始位置からの距離(0.0 - 1.0).</param>
	/// <param name="start">開始位置.</param>
	/// <param name="end">終了位置.</param>
	/// <returns>指定位置の値.</returns>
	public static int Linear(float cur, int istart, int iend)
	{
		float start = istart;
		float end = iend;
		// The cast truncates toward zero. E.g. cur 0.5 from 0 to 3 gives 1.5, which becomes 1.
		return (int)(start + (end - start) * cur);
	}
	
	/// <summary>
	/// エルミート曲線による補間を行います.
	/// </summary>
	/// <param name="fTime">補間カーブ上の開始位置からの距離(0.0 - 1.0).</param>
	/// <param name="fStartV">開始値.</param>
	/// <param name="fEndV">終了値.</param>
	/// <param name="fSParamV">開始位置の補間パラメータ.</param>
	/// <param name="fEParamV">終了位置の補間パラメータ.</param>
	/// <returns>指定位置の値.</returns>
	public static float Hermite(float fTime, float fStartV, float fEndV, float fSParamV, float fEParamV)
	{
		float t = fTime;
		float t2 = t * t;
		float t3 = t2 * t;
		// This is a cubic Hermite curve. The tangents are the params minus their key values, so
		// the params are absolute values, not slopes. It returns fStartV at t 0 and fEndV at t 1.
		float Ineterpolated = ((2.0f * t3  - 3.0f * t2 + 1.0f) * fStartV) + ((-2.0f * t3  + 3.0f * t2) * fEndV) + ((t3 - 2.0f * t2 + t) * (fSParamV - fStartV)) + ((t3 - t2) * (fEParamV - fEndV));
		return Ineterpolated;
	}

	/// <summary>
	/// エルミート曲線による補間を行います.
	/// </summary>
	/// <param name="fTime">補間カーブ上の開始位置からの距離(0.0 - 1.0).</param>
	/// <param name="fStartV">開始値.</param>
	/// <param name="fEndV">終了値.</param>
	/// <param name="fSParamV">開始位置の補間パラメータ.</param>
	/// <param name="fEParamV">終了位置の補間パラメータ.</param>
	/// <returns>指定位置の値.</returns>
	public static int Hermite(float fTime, int fStartV, int fEndV, float fSParamV, float fEParamV)
	{
		// The result is truncated toward zero.
		return (int)Hermite(fTime, (float)fStartV, (float)fEndV, fSParamV, fEParamV);
	}
	
	/// <summary>
	/// ベジエ曲線による補間を行います.
	/// </summary>
	/// <param name="fTime">補間カーブ上の開始位置からの距離(0.0 - 1.0).</param>
	/// <param name="fStartT">開始位置.</param>
	/// <param name="fStartV">開始値.</param>
	/// <param name="fEndT">終了位置.</param>
	/// <param name="fEndV">終了値.</param>
	/// <param name="fSParamT">開始位置の補間パラメータ.</param>
	/// <param name="fSParamV">開始値の補間パラメータ.</param>
	/// <param name="fEParamT">終了位置の補間パラメータ.</param>
	/// <param name="fEParamV">終了値の補間パラメータ.</param>
	/// <returns>指定位置の値.</returns>
	public static float Bezier(float fTime, float fStartT, float fStartV, float fEndT, float fEndV, float fSParamT, float fSParamV, float fEParamT, float fEParamV)
	{
		// This is the target time. Control points are fSParamT and fEParamT added to their keys,
		// so those params are offsets.
		float keyTpos = ((fEndT - fStartT) * fTime) + fStartT;
		float keyVpos = fEndV;

		float stime = 0.5f;
		float etime = 0.5f;

		// Bisects the curve parameter from 0.5 with halving steps (0.25, 0.125, ...), settling
		// within about 1/256. This assumes time rises along the curve.
		for (int i = 0; i < 8; i++)
		{
			float t2 = 1 - stime;
			float t2t2 = t2 * t2;
			float t2t2t2 = t2t2 * t2;
			float estimatedpos = t2t2t2 * fStartT
				+ 3 * t2t2 * stime * (fSParamT + fStartT)
				+ 3 * t2 * stime * stime * (fEParamT + fEndT)
				+ stime * stime * stime * fEndT;

			etime = etime / 2;
			if (estimatedpos > keyTpos)
			{
				stime -= etime;
			}
			else
			{
				stime += etime;
			}
		}

		float t = 1 - stime;
		float tt = t * t;
		float ttt = tt * t;

		// The value curve is evaluated at the parameter found for the time.
		keyVpos = (ttt * fStartV) + (3 * tt * stime * (fSParamV + fStartV)) + (3 * t * stime * stime * (fEParamV + fEndV)) + (stime * stime * stime * fEndV);
		return keyVpos;
	}
	
	/// <summary>
	/// Curveで指定した補間方法で補間を行います.
	/// </summary>
	/// <param name="curve">補間カーブ情報.</param>
	/// <param name="time">補間位置.</param>
	/// <param name="startValue">開始値.</param>
	/// <param name="endValue">終了値.</param>
	/// <param name="startTime">開始位置.</param>
	/// <param name="endTime">終了位置.</param>
	/// <returns>補間された値.</returns>
	public static float Interpolate<T>(SsCurveParams curve, float time, T startValue, T endValue, int startTime, int endTime)
	{
		// T must convert with Convert.ToSingle. Any other curve type returns the start value
		// unchanged.
		switch(curve.Type) {
				// 線形補間
			case SsInterpolationType.Linear: return Linear(time, Convert.ToSingle(startValue), Convert.ToSingle(endValue));
				// エルミート曲線に基づく補間
			case SsInterpolationType.Hermite: return Hermite(time, Convert.ToSingle(startValue), Convert.ToSingle(endValue), curve.StartV, curve.EndV);
				// ベジエ曲線に基づく補間
			case SsInterpolationType.Bezier: return Bezier(time, startTime, Convert.ToSingle(startValue), endTime, Convert.ToSingle(endValue), curve.StartT, curve.StartV, curve.EndT, curve.EndV);
		}
		
		return Convert.ToSingle(startValue);
	}
	
	/// <summary>
	/// Curveで指定した補間方法で補間を行います.
	/// </summary>
	/// <param name="curve">補間カーブ情報.</param>
	/// <param name="time">補間位置.</param>
	/// <param name="startValue">開始値.</param>
	/// <param name="endValue">終了値.</param>
	/// <param name="startTime">開始位置.</param>
	/// <param name="endTime">終了位置.</param>
	/// <returns>補間された値.</returns>
	public static int Interpolate(SsCurveParams curve, float time, int startValue, int endValue, int startTime, int endTime)
	{
		// The result is truncated toward zero.
		return (int)Interpolate<float>(curve, time, startValue, endValue, startTime, endTime);
	}

	/// <summary>
	/// 補間して値を取得します.
	/// </summary>
	public static object InterpolateKeyValue(SsKeyFrameInterface prevKey, SsKeyFrameInterface nextKey, int time)
	{
		// With no curve, the previous key's value holds until the next key.
		if(prevKey.Curve.IsNone) {
			return prevKey.ObjectValue;
		} else {
			int prevTime = prevKey.Time;
			int nextTime = nextKey.Time;
			float t = 0;
			// When both keys share a time, t stays 0 and the result is the start value.
			if(prevTime < nextTime) {
				t = ((float)time - (float)prevTime) / ((float)nextTime - (float)prevTime);
			}
			
			if(prevKey.ObjectValue is SsInterpolatable) {
				return (prevKey.ObjectValue as SsInterpolatable).GetInterpolated(
					prevKey.Curve,
					t,
					(SsInterpolatable)prevKey.ObjectValue,
					(SsInterpolatable)nextKey.ObjectValue,
					prevTime, nextTime);
			} else {
				// Values that are not SsInterpolatable come back as a boxed float.
				return Interpolate(prevKey.Curve, t, prevKey.ObjectValue, nextKey.ObjectValue, prevTime, nextTime);
			}
		}
	}
}
