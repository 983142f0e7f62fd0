/// <summary>
/// Vote entry filters numbered 0 to 2, and vote tabs Entry and Voted.
/// </summary>
public enum VoteEntryFilterKind : int
{
	All					= 0,
	Upper				= 1,
	Friend				= 2,
}

public enum VoteKind : int
{
	Entry				= 0,
	Voted				= 1,
}
