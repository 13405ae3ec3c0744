/*
 * Drives city choice through the program: searching places by name, an empty or fruitless search,
 * picking a result, and locating by GPS. A second Run inside one test is a new process over the
 * same preferences file, so it shows what the first run kept. The leading waits give the program
 * time to reach the main scene before the first touch.
 */
using Xunit;

namespace SolarWeather.Tests
{
	public class CitySelectTests : AppTest
	{
		/// <summary>
		/// The stub's search matches names by prefix, ignoring case, and returns places in
		/// data-file order.
		/// </summary>
		private const string SearchParis = "wait 4500\ntouch Label_city_name\ntype EditableText_search paris\ntouch Button_search\nwait 1500";

		[Fact]
		public void SearchesPlacesByName()
		{
			string screen = LastScreen(Run(SearchParis), "CitySelectScene");

			Assert.Contains("GridListPanel_search_result: 2 items\n"
				+ "  [0] Label_city: paris Ile-de-France France\n"
				+ "  [1] Label_city: paris Texas United States\n", screen);
		}

		[Fact]
		public void AnEmptySearchSendsNothing()
		{
			// Nothing is typed before the search button is touched.
			string output = Run("wait 4500\ntouch Label_city_name\ntouch Button_search\nwait 1000");

			// The absence of the loading message anywhere in the output is taken as proof that no
			// search ran.
			Assert.DoesNotContain("Label_msg: Loading...", output);
		}

		[Fact]
		public void ThePickedCityIsShownAndKept()
		{
			// Index 1 is the Texas entry, so 18℃ comes from that place's weather, although the
			// label shows only "paris".
			string screen = LastScreen(Run(SearchParis + "\nselect GridListPanel_search_result 1\nwait 2500"), "MainScene");
			Assert.Contains("Label_city_name: paris\n", screen);
			Assert.Contains("Label_today_temp: 18℃\n", screen);

			// No search happens this time, so the same city and temperature must come from the
			// settings the first run saved.
			screen = LastScreen(Run("wait 6000"), "MainScene");
			Assert.Contains("Label_city_name: paris\n", screen);
			Assert.Contains("Label_today_temp: 18℃\n", screen);
		}

		[Fact]
		public void NoResultShowsTheHintAndResultsShowTheListAgain()
		{
			// "zzz" starts no place name; "lon" then matches only london.
			string output = Run("wait 4500\ntouch Label_city_name\ntype EditableText_search zzz\ntouch Button_search\nwait 1500"
				+ "\ntype EditableText_search lon\ntouch Button_search\nwait 1500");

			// Some screen after the first search shows the hint and no result list; the last
			// screen has the list and no hint.
			Assert.Contains(Screens(output, "CitySelectScene"), s => s.Contains("EditableText_search: zzz\n")
				&& s.Contains("Label_empty_result: No search result.Please enter the city's English name.\n") && !s.Contains("GridListPanel"));
			string screen = LastScreen(output, "CitySelectScene");
			Assert.Contains("GridListPanel_search_result: 1 items\n  [0] Label_city: london England United Kingdom\n", screen);
			Assert.DoesNotContain("Label_empty_result", screen);
		}

		[Fact]
		public void LocatesByGps()
		{
			// The saved city is london, but the GPS reading lies nearest tokyo in the stub's data,
			// so the located place must replace it.
			SaveCity("london", 51.5074, -0.1278);

			string output = Run("wait 5000\ntouch Label_city_name\ntouch ImageBox_auto_location\nwait 2500", location: "35.68,139.69");

			string screen = LastScreen(output, "MainScene");
			Assert.Contains("Label_city_name: tokyo\n", screen);
			Assert.Contains("Label_today_temp: 12℃\n", screen);
		}

		[Fact]
		public void LocatingWithoutGpsTellsToSetTheCity()
		{
			SaveCity("london", 51.5074, -0.1278);

			// No location is passed, so PSM_LOCATION is removed and the program gets no position.
			string output = Run("wait 5000\ntouch Label_city_name\ntouch ImageBox_auto_location\nwait 300");

			Assert.Contains("Label_toast: The location information cannot be obtained, Please manually set your location.\n",
				LastScreen(output, "CitySelectScene"));
		}
	}
}
