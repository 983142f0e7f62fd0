/// <summary>
/// Divorce progress: None, Pending, Filed and Consent, numbered 0 to 3.
/// </summary>
public enum DivorceEnum : int
{
	None		= 0,
	Pending		= 1,
	Filed		= 2,
	Consent		= 3,
}
