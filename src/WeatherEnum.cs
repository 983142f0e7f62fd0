/// <summary>
/// Weather codes, with None as 6 placed after every real weather value.
/// </summary>
public enum WeatherEnum : int
{
	Sunny		= 0,
	Cloudy		= 1,
	Rain		= 2,
	Snow		= 3,
	Typhoon		= 4,
	Event		= 5,
	None		= 6,
}
