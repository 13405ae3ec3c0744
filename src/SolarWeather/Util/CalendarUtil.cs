/*
 * Formats Unix-second timestamps as local-time strings through one lazily made shared instance.
 * Every pattern uses the invariant culture, so weekday names stay English whatever the device
 * language.
 */
using System;
using System.Globalization;

namespace SolarWeather
{
	public class CalendarUtil
	{
		private static CalendarUtil instance;

		public static CalendarUtil getInstance()
		{
			if (null == instance)
			{
				instance = new CalendarUtil();
			}
			return instance;
		}

		private DateTime toLocalTime(long timestamp)
		{
			return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
		}

		public long GetCurrentTimeForSeconds()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public string getFormatWeatherDateDescription(long timestamp, bool is24Hour)
		{
			// With is24Hour false, "hh" gives a 12-hour time with no AM or PM, so 14:05 local
			// shows as "02:05"; getFormatWeatherAPMDescription gives the marker separately.
			return toLocalTime(timestamp).ToString(is24Hour ? "HH:mm" : "hh:mm", CultureInfo.InvariantCulture);
		}

		public string getFormatWeatherAPMDescription(long timestamp)
		{
			// Hours 0 to 11 are AM, so midnight is AM and noon is PM.
			return toLocalTime(timestamp).Hour < 12 ? "AM" : "PM";
		}

		public string getLastUpdatedTime()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
		}

		public string GetFormatWeekdayDescription(long timestamp)
		{
			return toLocalTime(timestamp).ToString("dddd", CultureInfo.InvariantCulture);
		}
	}
}
