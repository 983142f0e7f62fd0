/// <summary>
/// Living tabs, with None as 0 followed by Chat, Present and Log.
/// </summary>
public enum LivingKind : int
{
	None				= 0,
	Chat				= 1,
	Present				= 2,
	Log					= 3,
}
