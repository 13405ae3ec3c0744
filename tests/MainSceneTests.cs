/*
 * Checks the main screen: the weather and a seven-item forecast for the GPS position, the saved
 * city used without GPS, refresh reloading, and the Celsius/Fahrenheit switch kept across runs. It
 * also checks that the program moves on to settings when the server does not answer. Each Run is a
 * separate process, and a second Run in one test sees the preferences the first wrote.
 */
using System.Linq;
using Xunit;

namespace SolarWeather.Tests
{
	public class MainSceneTests : AppTest
	{
		[Fact]
		public void ShowsTheWeatherWhereYouAre()
		{
			// The position 51.5,-0.12 lies nearest london in the stub's data.
			string screen = LastScreen(Run("wait 6000", location: "51.5,-0.12"), "MainScene");

			string[] lines = { "Label_city_name: london", "Label_today_temp: 9℃", "Label_today_weather: Weather：Light Rain",
				"Label_today_max_temp: High：11℃", "Label_today_min_temp: Low：6℃", "Label_today_clother: Humidity：65",
				"Label_today_windspeed: Wind speed：6 km/h", "Label_today_winddir: Wind direction：SW",
				"Label_today_visibility: Visibility：10 km", "ImageBox_today_weather_icon: /Application/assets/weather/rain.png",
				"weather_listPanel: 7 items" };
			foreach (string line in lines)
				Assert.Contains(line + "\n", screen);
			// The update time must be a full date and a 24-hour time to the minute.
			Assert.Matches(@"Label_last_update_time: Latest update：\d{4}-\d\d-\d\d \d\d:\d\d\n", screen);
			// Row [1] is the second forecast day, and \w+day accepts any English weekday name.
			Assert.Matches(@"\[1\] Label_weekday: \w+day, ImageBox_weather_icon: /Application/assets/weather/cloudy.png, "
				+ "Label_weather: Cloudy, Label_high_temp: High：10℃, Label_low_temp: Low：6℃\n", screen);
		}

		[Fact]
		public void ShowsTheSavedCityWithoutTheGps()
		{
			// No location is passed, so the city can only come from the saved settings.
			SaveCity("tokyo", 35.6895, 139.6917);

			string output = Run("wait 6000");

			string screen = LastScreen(output, "MainScene");
			Assert.Contains("Label_city_name: tokyo\n", screen);
			Assert.Contains("Label_today_temp: 12℃\n", screen);
			Assert.DoesNotContain("The location information cannot be obtained", output);
		}

		[Fact]
		public void RefreshLoadsAgain()
		{
			SaveCity("london", 51.5074, -0.1278);

			string output = Run("wait 6000\ntouch ImageBox_btn_refresh\nwait 2000");

			// Takes one flag per main screen for the loading message, and a run of consecutive
			// flagged screens counts once. For example, [true, true, false, true] counts 2: the
			// first load and the refresh.
			bool[] loading = Screens(output, "MainScene").Select(s => s.Contains("Label_msg: Loading, please wait...")).ToArray();
			int shown = Enumerable.Range(0, loading.Length).Count(i => loading[i] && (i == 0 || !loading[i - 1]));
			Assert.Equal(2, shown);
			Assert.Contains("Label_today_temp: 9℃\n", LastScreen(output, "MainScene"));
		}

		[Fact]
		public void SwitchesBetweenCelsiusAndFahrenheitAndKeepsTheChoice()
		{
			SaveCity("london", 51.5074, -0.1278);

			// Fahrenheit values follow F = C × 9 / 5 + 32, so 9 gives 48.2, 11 gives 51.8, 10
			// gives 50 and 6 gives 42.8.
			string screen = LastScreen(Run("wait 6000\ntouch Label_temp_unit_switch\nwait 200"), "MainScene");
			Assert.Contains("Label_temp_unit_switch: ℉\n", screen);
			Assert.Contains("Label_today_temp: 48.2℉\n", screen);
			Assert.Contains("Label_today_max_temp: High：51.8℉\n", screen);
			Assert.Contains("Label_high_temp: High：50℉, Label_low_temp: Low：42.8℉\n", screen);

			// The new run starts in Fahrenheit from the saved choice, so some screen shows 48.2℉
			// before the touch switches back.
			string output = Run("wait 6000\ntouch Label_temp_unit_switch\nwait 200");
			Assert.Contains(Screens(output, "MainScene"), s => s.Contains("Label_today_temp: 48.2℉\n"));
			screen = LastScreen(output, "MainScene");
			Assert.Contains("Label_today_temp: 9℃\n", screen);
			Assert.Contains("Label_high_temp: High：10℃, Label_low_temp: Low：6℃\n", screen);
		}

		[Fact]
		public void TellsWhenTheServerDoesNotAnswerAndGoesOn()
		{
			SaveCity("london", 51.5074, -0.1278);
			StopServer();

			// Only the toast and a settings screen are expected, since the weather never loads.
			string output = Run("wait 5000\ntouch ImageBox_main_icon\nwait 100");

			Assert.Contains("Label_toast: Network timeout, please retry.\n", output);
			Assert.Contains("SettingScene\n", output);
		}
	}
}
