// Stand-in for SpriteStudio's interpolation curve of a key (SsInterpolation reads it): the kind of
// curve and its start/end control values.
public class SsCurveParams
{
	public SsInterpolationType Type;
	public float StartT;
	public float StartV;
	public float EndT;
	public float EndV;

	public bool IsNone {
		get { return Type == SsInterpolationType.None; }
	}

	public SsCurveParams clone()
	{
		return (SsCurveParams)MemberwiseClone();
	}
}
