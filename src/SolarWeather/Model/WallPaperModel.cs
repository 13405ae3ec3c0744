/*
 * Plain holder for one wallpaper: its background image path and text color.
 */
namespace SolarWeather
{
	public class WallPaperModel
	{
		public string MainBgPath { get; set; }

		// "r,g,b,a", each 0-255
		public string TextColor { get; set; }
	}
}
