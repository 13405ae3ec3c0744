/*
 * Plain data for one city: its names, latitude and longitude.
 */
namespace SolarWeather
{
	public class CityModel
	{
		public string name;
		public string displayName;
		public float lat;
		public float lon;
	}
}
