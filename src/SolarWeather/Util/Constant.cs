/*
 * Fixed values for feedback mail: the mail service's base address, sender, recipient and subject,
 * all compile-time constants.
 */
namespace SolarWeather
{
	public class Constant
	{
		// the feedback mail service
		public const string EMAIL_API_BASE_URL = "http://mail.solarweather.net";
		public const string EMAIL_FROM_ADDRESS = "feedback@solarweather.net";
		public const string EMAIL_TO_ADDRESS = "support@solarweather.net";
		public const string EMAIL_SUBJECT = "Solar Weather feedback";
	}
}
