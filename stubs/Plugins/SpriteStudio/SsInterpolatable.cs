// Stand-in for SpriteStudio's interface of key values that interpolate themselves
// (SsInterpolation.InterpolateKeyValue calls it).
public interface SsInterpolatable
{
	SsInterpolatable GetInterpolated(SsCurveParams curve, float time, SsInterpolatable start, SsInterpolatable end, int startTime, int endTime);
}
