/// <summary>
/// Num is 5, the count of part types before it.
/// </summary>
public enum SsPartType : int
{
	Normal,
	Root,
	Null,
	Bound,
	Sound,
	Num,
};
