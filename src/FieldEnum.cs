/// <summary>
/// Two field states, Flat as 0 and Arable as 1.
/// </summary>
public enum FieldEnum : int
{
	Flat		= 0,
	Arable		= 1,
}
