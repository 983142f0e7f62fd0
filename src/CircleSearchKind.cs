/// <summary>
/// Search target: circles as 0, users as 1.
/// </summary>
public enum CircleSearchKind : int
{
	Circle				= 0,
	User				= 1,
}
