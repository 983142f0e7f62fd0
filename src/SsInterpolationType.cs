/// <summary>
/// Num is 4, the count of interpolation modes before it.
/// </summary>
public enum SsInterpolationType : int
{
	None	,
	Linear	,
	Hermite	,
	Bezier	,
	Num
}
