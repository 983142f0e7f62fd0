/// <summary>
/// Num is 3, the count of targets before it.
/// </summary>
public enum SsColorBlendTarget : int
{
	None,
	Overall,
	Vertex,
	Num
};
