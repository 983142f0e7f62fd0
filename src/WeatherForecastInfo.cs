/// <summary>
/// Pairs a date string with its WeatherEnum forecast.
/// </summary>
public class WeatherForecastInfo
{
	public string date;
	public WeatherEnum forecast;
}
