/// <summary>
/// All is 0, and the other places are separate bits 1, 2 and 4, so BBS with LivingChat gives 5.
/// </summary>
public enum FixTextPlace : int
{
	All					= 0,
	BBS					= 1,
	CircleChat			= 2,
	LivingChat			= 4,
}
