/// <summary>
/// A value pair of an index and a user id.
/// </summary>
public struct ChatGood
{
	public int	idx;
	public int	userId;
}
