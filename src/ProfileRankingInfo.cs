/// <summary>
/// Holds one ranking row with id, name, an int state, a string time and the ranking.
/// </summary>
public class ProfileRankingInfo 
{
	public int id;
	public string name;
	public int state;
	public string timeDttm;
	public int ranking;
}
