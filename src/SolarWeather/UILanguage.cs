/*
 * Four interface languages; as a plain enum they number 0 to 3 in order.
 */
namespace SolarWeather
{
	public enum UILanguage
	{
		English,
		Chinese_simple,
		Chinese_tradition,
		Janpanse
	}
}
