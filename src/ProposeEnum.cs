/// <summary>
/// Proposal states from None as 0 up to Direction as 5.
/// </summary>
public enum ProposeEnum : int
{
	None		= 0,
	Pending		= 1,
	Filed		= 2,
	Consent		= 3,
	Cancel		= 4,
	Direction	= 5,
}
