/// <summary>
/// Object footprints as width by height cells, numbered 0 to 4.
/// </summary>
public enum ObjectCategoryEnum : int
{
	Size1_1	= 0,
	Size1_2	= 1,
	Size2_2	= 2,
	Size2_3	= 3,
	Size3_3	= 4,
}
