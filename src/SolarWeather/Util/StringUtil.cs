/*
 * Wraps string.IsNullOrEmpty, so both null and "" count as empty.
 */
namespace SolarWeather
{
	public class StringUtil
	{
		public static bool isEmpty(string str)
		{
			return string.IsNullOrEmpty(str);
		}
	}
}
