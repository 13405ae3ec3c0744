/*
 * Plain data for one reading or forecast day. Each temperature is kept in both C and F fields, and
 * WeatherItem picks one set by the saved unit setting; it reads timestamp as Unix seconds.
 */
namespace SolarWeather
{
	public class WeatherModel
	{
		public float tempC;
		public float tempF;
		public float minTempC;
		public float minTempF;
		public float maxTempC;
		public float maxTempF;
		public float humidity;
		public float lon;
		public float lat;
		public long timestamp;
		public string weather;
		public string icon;
		public string name;
		public string state;
		public string country;
		public string windSpeed;
		public string windDir;
		public string visibilityKM;
		public bool isEmpty;
	}
}
