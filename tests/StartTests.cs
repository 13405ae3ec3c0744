/*
 * Checks start-up: the splash screen comes before the main screen, which asks for a location when
 * there is no saved city or position. It also checks that the title follows PSM_LANGUAGE, and that
 * settings and city selection open and lead back to the main screen.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace SolarWeather.Tests
{
	public class StartTests : AppTest
	{
		[Fact]
		public void StartsWithTheSplashThenTheMainScreenAskingForALocation()
		{
			string output = Run("wait 6000");

			Assert.Contains("SplashScreen\nImageBox_1: /Application/assets/solar_weather_splash.png\n", output);
			// IndexOf gives -1 for a missing scene, so a run with no main screen fails here too.
			Assert.True(output.IndexOf("SplashScreen") < output.IndexOf("MainScene"));
			string screen = LastScreen(output, "MainScene");
			Assert.Contains("Label_2: Weather Forecast\n", screen);
			Assert.Contains("Label_temp_unit_switch: ℃\n", screen);
			Assert.Matches(new Regex(@"Label_apm: (AM|PM)\n"), screen);
			Assert.Matches(new Regex(@"Label_today_date: \d\d:\d\d\n"), screen);
			// With no saved city and no location, the program can only ask for one.
			Assert.Contains("Label_toast: The location information cannot be obtained, Please manually set your location.", output);
		}

		/// <summary>
		/// Each language code passed as PSM_LANGUAGE must give its own title.
		/// </summary>
		[Theory]
		[InlineData("ja-JP", "天気予報")]
		[InlineData("zh-Hans", "天气預報")]
		[InlineData("zh-Hant", "天氣預報")]
		public void ShowsTheDeviceLanguage(string language, string title)
		{
			string output = Run("wait 5000", language: language);

			Assert.Contains("Label_2: " + title + "\n", LastScreen(output, "MainScene"));
		}

		[Fact]
		public void OpensSettingsAndCitySelectionAndComesBack()
		{
			// Settings open and close, then city selection opens and closes.
			string output = Run("wait 5000\ntouch ImageBox_main_icon\ntouch Button_back\ntouch Label_city_name\nwait 100\ntouch Button_back");

			int settings = output.IndexOf("SettingScene\n");
			int citySelect = output.IndexOf("CitySelectScene\n");
			// Settings must come after the start of the output, and city selection after settings.
			Assert.True(settings > 0 && citySelect > settings);
			Assert.Contains("Label_city_name: Select a city\n", LastScreen(output, "CitySelectScene"));
			// A main screen printed after city selection shows the program went back.
			Assert.True(output.LastIndexOf("MainScene\n") > citySelect);
		}
	}
}
