/// <summary>
/// Holds a telop id, its text and an int num.
/// </summary>
public class TelopInfo
{
	public int id;
	public string text;
	public int num;
}
