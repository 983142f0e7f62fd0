/// <summary>
/// Indicator colour, White as 0 and Gray as 1.
/// </summary>
public enum IndicatorColorKind : int
{
	White				= 0,
	Gray				= 1,
}
