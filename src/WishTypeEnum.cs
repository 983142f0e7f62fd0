/// <summary>
/// Wish types with implicit values, Economic as 0 and Sense as 1.
/// </summary>
public enum WishTypeEnum : int
{
	Economic,
	Sense,
}
