/// <summary>
/// Direction of a window's slide (the dirAnime value): Up rises into view, Down lowers out of it.
/// </summary>
public enum AnimeDirection : int
{
	Up = 1,
	Down = -1,
}
