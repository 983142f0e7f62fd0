// Stand-in for SpriteStudio's key frames: the interface SsInterpolation reads (time, curve,
// value) and the int key (SsIntKeyFrame) used for part priorities.
public interface SsKeyFrameInterface
{
	int Time { get; set; }
	SsCurveParams Curve { get; set; }
	object ObjectValue { get; set; }
}

public class SsIntKeyFrame : SsKeyFrameInterface
{
	public int Time { get; set; }
	public SsCurveParams Curve { get; set; } = new SsCurveParams();
	public int Value;

	public object ObjectValue {
		get { return Value; }
		set { Value = System.Convert.ToInt32(value); }
	}

	public SsIntKeyFrame clone()
	{
		SsIntKeyFrame k = new SsIntKeyFrame();
		k.Time = Time;
		k.Curve = Curve.clone();
		k.Value = Value;
		return k;
	}
}
