/// <summary>
/// Notice type, Manage as 0 and Play as 1.
/// </summary>
public enum NoticeKind : int
{
	Manage				= 0,
	Play				= 1,
}
