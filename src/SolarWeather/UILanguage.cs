namespace SolarWeather
{
	public enum UILanguage
	{
		English,
		Chinese_tradition,
		Chinese_simple,
		Janpanse
	}
}
