/// <summary>
/// Gacha type, Normal as 0 and Special as 1.
/// </summary>
public enum GachaSpecialKind : int
{
	Normal				= 0,
	Special				= 1,
}
