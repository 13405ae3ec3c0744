/*
 * Keeps each setting as one key in a single SharedPreference store named by CONFIG_NAME. Every
 * Save call commits the whole store to disk at once. Reads go through getString, which turns any
 * stored value into text, so flags saved as longs are compared as "0" or "1". A missing key reads
 * as null, and each getter maps null to its own default.
 */
using library_SharePreferences;

namespace SolarWeather
{
	// The app's settings, all in the store that MainScene and CitySelectScene read.
	public class SettingUtil
	{
		private const string CONFIG_NAME = "sola_weather_config_info";

		private static SettingUtil instance;

		public static SettingUtil getInstace()
		{
			if (null == instance)
			{
				instance = new SettingUtil();
			}
			return instance;
		}

		private Editor getEditor()
		{
			return SharedPreference.getInstance().editor(CONFIG_NAME);
		}

		private string getString(string key)
		{
			object obj;
			// A key stored with a null value reads the same as a missing one.
			if (getEditor().configDictionary.TryGetValue(key, out obj) && null != obj)
			{
				return obj.ToString();
			}
			return null;
		}

		// isSheShiDu: 0 for ℃, 1 for ℉
		public void SaveSheShiDu(bool isSheShiDu)
		{
			// true stores 0, the reverse of Save24Hour. IsSheShiDu treats anything but "1",
			// including a missing key, as true.
			getEditor().PutLong("isSheShiDu", isSheShiDu ? 0 : 1).Commit();
		}

		public bool IsSheShiDu()
		{
			return getString("isSheShiDu") != "1";
		}

		public bool Is24Hour()
		{
			// Only a stored 1 counts, so with nothing saved the clock is 12-hour.
			return getString("is24Hour") == "1";
		}

		public void Save24Hour(bool is24Hour)
		{
			getEditor().PutLong("is24Hour", is24Hour ? 1 : 0).Commit();
		}

		public string GetCityName()
		{
			return getString("cityName");
		}

		public void SaveCityName(string cityName)
		{
			getEditor().PutString("cityName", cityName).Commit();
		}

		public bool SaveCityModel(CityModel cityModel)
		{
			// Chains all three puts into one Commit, so the returned bool tells whether the file
			// write succeeded.
			return getEditor().PutString("cityName", cityModel.name).PutDouble("cityLat", cityModel.lat).PutDouble("cityLon", cityModel.lon).Commit();
		}

		public string GetWallPaperMainBgPath()
		{
			string path = getString("wallPaperMainBgPath");
			// With nothing saved, falls back to the first built-in wallpaper. GetThemeTextColor
			// takes its default from the same entry, so the two defaults match.
			return null != path ? path : Util.GetConfigWallPaperList()[0].MainBgPath;
		}

		public void SaveWallPaperMainBgPath(string path)
		{
			getEditor().PutString("wallPaperMainBgPath", path).Commit();
		}

		public string GetThemeTextColor()
		{
			string color = getString("themeTextColor");
			return null != color ? color : Util.GetConfigWallPaperList()[0].TextColor;
		}

		public void SaveThemeTextColor(string color)
		{
			getEditor().PutString("themeTextColor", color).Commit();
		}
	}
}
