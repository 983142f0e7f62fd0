/// <summary>
/// Constants shared across the game.
/// </summary>
public static class AppConst
{
	/// <summary>
	/// "No value": an id that is not set, or an index that selects nothing (GUI3DTextureBase's
	/// idx uses -1 the same way).
	/// </summary>
	public const int INVALID = -1;
}
