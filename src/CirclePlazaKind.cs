/// <summary>
/// Two plaza modes, Apply as 0 and Invite as 1.
/// </summary>
public enum CirclePlazaKind : int
{
	Apply				= 0,
	Invite				= 1,
}
