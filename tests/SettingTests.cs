/*
 * Checks the settings scene and what it saves: the 12/24-hour clock, a preset wallpaper, and a
 * picture from album or camera as wallpaper. It also checks that no camera, a cancelled pick or a
 * failed copy leave the wallpaper as it was. Each Run starts a new program process, and a second
 * Run in one test reads the preferences the first wrote; this is how a kept choice is checked.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SolarWeather.Tests
{
	public class SettingTests : AppTest
	{
		private const string OpenSettings = "wait 4500\ntouch ImageBox_main_icon\n";

		[Fact]
		public void SwitchesTheClockBetween12And24HoursAndKeepsIt()
		{
			// Settings start empty, so the first touch of the checkbox turns on 24 hours.
			string output = Run(OpenSettings + "touch CheckBox_hour\nwait 100\ntouch Button_back\nwait 100");
			string settings = LastScreen(output, "SettingScene");
			Assert.Contains("Label_hour: 24 Hours\nCheckBox_hour: checked\n", settings);
			string screen = LastScreen(output, "MainScene");
			Assert.DoesNotContain("Label_apm", screen);
			// Takes the HH:mm shown on the main screen.
			string clock = Regex.Match(screen, @"Label_today_date: (\d\d:\d\d)").Groups[1].Value;
			// The minute may roll over between rendering and this check, so the minute before is
			// accepted too.
			Assert.Contains(clock, new[] { DateTime.Now.ToString("HH:mm"), DateTime.Now.AddMinutes(-1).ToString("HH:mm") });

			// The second run starts with 24 hours saved, so its first main screen has no AM/PM;
			// touching again returns to 12 hours.
			output = Run(OpenSettings + "touch CheckBox_hour\nwait 100\ntouch Button_back\nwait 100");
			Assert.DoesNotContain("Label_apm", Screens(output, "MainScene")[0]);
			Assert.Contains("Label_hour: 12 Hours\nCheckBox_hour: unchecked\n", LastScreen(output, "SettingScene"));
			Assert.Matches(@"Label_apm: (AM|PM)\n", LastScreen(output, "MainScene"));
		}

		[Fact]
		public void ChoosesAWallpaperAndKeepsIt()
		{
			// Item 1 of the wallpaper list is the 10002 preset.
			string output = Run(OpenSettings + "touch Label_wallpaper\nwait 100\ntouch Label_wallpaper\nselect GridListPanel_wallpaper 1\nwait 100\ntouch Button_back\nwait 100");

			// At least one settings screen is printed without the wallpaper list.
			Assert.Contains(Screens(output, "SettingScene"), s => !s.Contains("GridListPanel_wallpaper"));
			string settings = LastScreen(output, "SettingScene");
			// Only the picked item carries the selection marker.
			Assert.Contains("[0] ImageBox_wallpaper: /Application/assets/wallpaper/10001/main_page_background.jpg\n", settings);
			Assert.Contains("[1] ImageBox_wallpaper: /Application/assets/wallpaper/10002/main_page_background.jpg, "
				+ "ImageBox_selected: /Application/assets/wallpaper_selected.png\n", settings);
			Assert.Contains("ImageBox_background: /Application/assets/wallpaper/10002/main_page_background.jpg\n", LastScreen(output, "MainScene"));
			// The picked wallpaper saves its text color as "R,G,B,A", here all 255.
			Assert.Contains("\"themeTextColor\":\"255,255,255,255\"", File.ReadAllText(Preferences));

			// A fresh run still shows the saved preset as its background.
			Assert.Contains("ImageBox_background: /Application/assets/wallpaper/10002/main_page_background.jpg\n", LastScreen(Run("wait 4500"), "MainScene"));
		}

		/// <summary>
		/// The album case runs with no camera and the camera case with one, through PSM_CAMERAS.
		/// </summary>
		[Theory]
		[InlineData("Button_album", "0")]
		[InlineData("Button_camera", "1")]
		public void APictureBecomesTheWallpaper(string source, string cameras)
		{
			// ".jpg" is appended so the picked file has an extension for the copy to keep.
			string picture = Path.GetTempFileName() + ".jpg";
			File.WriteAllText(picture, "picture");

			string output = Run(OpenSettings + "touch Label_custom_wallpaper\ntouch " + source + "\nwait 100\npick " + picture
				+ "\nwait 2500\ntouch Button_back\nwait 100", cameras: cameras);

			// The copy's name is digits plus ".jpg" under /Documents, as
			// IOUtil.copyFileToDocuments builds it from DateTime.Now.Ticks and the source
			// extension.
			string copy = Regex.Match(LastScreen(output, "MainScene"), @"ImageBox_background: (/Documents/\d+\.jpg)\n").Groups[1].Value;
			Assert.Equal("picture", File.ReadAllText(copy));
			string settings = LastScreen(output, "SettingScene");
			Assert.Contains("ImageBox_background: " + copy + "\n", settings);
			// A custom picture marks no preset as selected.
			Assert.DoesNotContain("ImageBox_selected", settings);
			Assert.Contains("\"themeTextColor\":\"255,255,255,255\"", File.ReadAllText(Preferences));
			// The copy and the picture lie outside the per-test cleanup, so they are deleted here.
			File.Delete(copy);
			File.Delete(picture);
		}

		[Fact]
		public void NoCameraOrACancelledPickChangesNothing()
		{
			// With no camera, the camera button gives a toast; the album dialog is then opened and
			// cancelled.
			string output = Run(OpenSettings + "touch Label_custom_wallpaper\ntouch Button_camera\nwait 100\n"
				+ "touch Label_custom_wallpaper\ntouch Button_album\nwait 100\ncancel\nwait 500", cameras: "0");

			Assert.Contains("Label_toast: No Camera Device\n", output);
			Assert.Contains("PhotoImportDialog", output);
			string settings = LastScreen(output, "SettingScene");
			Assert.DoesNotContain("PhotoImportDialog", settings);
			Assert.Contains("ImageBox_background: /Application/assets/main_page_background.jpg\n", settings);
			// This key's absence from the saved settings shows that no wallpaper path was stored.
			Assert.DoesNotContain("wallPaperMainBgPath", File.ReadAllText(Preferences));
		}

		[Fact]
		public void AFailedCopyKeepsTheWallpaper()
		{
			// A path that does not exist makes the copy into /Documents fail.
			string output = Run(OpenSettings + "touch Label_custom_wallpaper\ntouch Button_album\nwait 100\npick /nothing/here.jpg\nwait 500");

			string settings = LastScreen(output, "SettingScene");
			Assert.Contains("Label_toast: Failed to add attach.\n", output);
			Assert.Contains("ImageBox_background: /Application/assets/main_page_background.jpg\n", settings);
			Assert.DoesNotContain("wallPaperMainBgPath", File.ReadAllText(Preferences));
		}
	}
}
