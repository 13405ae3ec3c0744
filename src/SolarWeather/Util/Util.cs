/*
 * Holds the built-in wallpaper list and turns the saved theme color string into a UIColor.
 * GetConfigWallPaperList builds a new list on each call, and its entry 0 is the default that
 * SettingUtil falls back to.
 */
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	public class Util
	{
		public static List<WallPaperModel> GetConfigWallPaperList()
		{
			List<WallPaperModel> list = new List<WallPaperModel>();
			list.Add(new WallPaperModel() { MainBgPath = "/Application/assets/wallpaper/10001/main_page_background.jpg", TextColor = "0,0,0,255" });
			list.Add(new WallPaperModel() { MainBgPath = "/Application/assets/wallpaper/10002/main_page_background.jpg", TextColor = "255,255,255,255" });
			list.Add(new WallPaperModel() { MainBgPath = "/Application/assets/wallpaper/10003/main_page_background.jpg", TextColor = "255,255,255,255" });
			list.Add(new WallPaperModel() { MainBgPath = "/Application/assets/wallpaper/10004/main_page_background.jpg", TextColor = "0,0,0,255" });
			return list;
		}

		public static UIColor GetTextColorForMainPage()
		{
			string[] rgba = SettingUtil.getInstace().GetThemeTextColor().Split(',');
			// Each part is divided by 255, so "255,255,255,255" gives (1,1,1,1). A string with
			// fewer than four parts, or with non-integer parts, throws here.
			return new UIColor(int.Parse(rgba[0]) / 255.0f, int.Parse(rgba[1]) / 255.0f, int.Parse(rgba[2]) / 255.0f, int.Parse(rgba[3]) / 255.0f);
		}
	}
}
