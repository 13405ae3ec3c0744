/*
 * One row of the forecast list: weekday, weather icon, description, high and low. The four labels
 * share one style through newLabel and are placed along the row by x, with the icon between the
 * first two. setWeatherModel fills the row from a WeatherModel, choosing the C or F values and the
 * unit text from the saved setting on each call.
 */
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	// One day of the forecast list, in the temperature unit the user chose.
	public class WeatherItem : ListPanelItem
	{
		private Label Label_weekday;
		private ImageBox ImageBox_weather_icon;
		private Label Label_weather;
		private Label Label_high_temp;
		private Label Label_low_temp;

		public static ListPanelItem Creator()
		{
			return new WeatherItem();
		}

		public WeatherItem()
		{
			Label_weekday = newLabel("Label_weekday", 10);
			ImageBox_weather_icon = new ImageBox();
			ImageBox_weather_icon.Name = "ImageBox_weather_icon";
			ImageBox_weather_icon.SetPosition(120, 5);
			ImageBox_weather_icon.SetSize(40, 40);
			this.AddChildLast(ImageBox_weather_icon);
			Label_weather = newLabel("Label_weather", 170);
			Label_high_temp = newLabel("Label_high_temp", 330);
			Label_low_temp = newLabel("Label_low_temp", 450);
		}

		/// <summary>
		/// Also adds the label to the item, so callers only keep the returned reference.
		/// </summary>
		private Label newLabel(string name, float x)
		{
			Label label = new Label();
			label.Name = name;
			label.SetPosition(x, 10);
			label.SetSize(150, 30);
			label.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
			label.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
			this.AddChildLast(label);
			return label;
		}

		public void setWeatherModel(WeatherModel weatherModel)
		{
			// Read on every call, so rows filled after a unit change show the new unit.
			bool isSheShiDu = SettingUtil.getInstace().IsSheShiDu();
			string tempUnit = isSheShiDu ? MainScene.SHESHIDU : MainScene.HUASHI;

			Label_weekday.Text = CalendarUtil.getInstance().GetFormatWeekdayDescription(weatherModel.timestamp);
			// A null or empty icon name clears the image; otherwise it names a file under
			// assets/weather.
			ImageBox_weather_icon.Image = string.IsNullOrEmpty(weatherModel.icon) ? null : new ImageAsset("/Application/assets/weather/" + weatherModel.icon);
			Label_weather.Text = weatherModel.weather;
			// The number and unit are joined before formatting: a maxTempC of 23.5 gives "23.5"
			// followed by MainScene.SHESHIDU, which then fills the ID_HIGH_TEMP pattern.
			Label_high_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_HIGH_TEMP), (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + tempUnit);
			Label_low_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_LOW_TEMP), (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + tempUnit);
		}
	}
}
