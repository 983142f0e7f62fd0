/// <summary>
/// Rarity levels rising from Normal as 0 to SSRare as 3.
/// </summary>
public enum Raritykind : int
{
	Normal				= 0,
	Rare				= 1,
	SRare				= 2,
	SSRare				= 3,
}
