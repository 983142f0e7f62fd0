/// <summary>
/// Profile entry context, with None as 0 and then four sources numbered 1 to 4.
/// </summary>
public enum ProfileKind : int
{
	None				= 0,
	Friend				= 1,
	Search				= 2,
	ApplyReply			= 3,
	Propose				= 4,
}
