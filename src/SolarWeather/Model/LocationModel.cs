/*
 * Plain holder for a position: latitude, longitude and altitude as doubles.
 */
namespace SolarWeather
{
	public class LocationModel
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Altitude { get; set; }
	}
}
