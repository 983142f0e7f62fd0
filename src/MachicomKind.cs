/// <summary>
/// Matching mode, CircleJoin as 0 and LevelJoin as 1.
/// </summary>
public enum MachicomKind : int
{
	CircleJoin			= 0,
	LevelJoin			= 1,
}
