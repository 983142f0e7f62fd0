/// <summary>
/// Codes 0 to 3, with None as 0 and three named roles.
/// </summary>
public enum BBSStateKind : int
{
	None		= 0,
	Manager		= 1,
	Owner		= 2,
	Author		= 3,
}
