/// <summary>
/// FarmType names three farm owners, and farmSort is a value record of an id, a field number, an
/// x/y/z position, a type and a size in two axes.
/// </summary>
public enum FarmType : int
{
	Own		= 0,
	Couple	= 1,
	Friend	= 2,
}

public struct farmSort
{
	public int	id;
	public int	fieldNo;
	public float	x;
	public float	y;
	public float	z;
	public int	type;
	public int	sizeX;
	public int	sizeY;
}
