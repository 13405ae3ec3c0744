/*
 * One row of a city list: a white label whose text is the CityName property. Creator is the
 * factory handed to a list panel to build rows.
 */
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	public class CityListPanelItem : ListPanelItem
	{
		private Label Label_city;

		public static ListPanelItem Creator()
		{
			return new CityListPanelItem();
		}

		public CityListPanelItem()
		{
			Label_city = new Label();
			Label_city.Name = "Label_city";
			Label_city.SetPosition(10, 0);
			Label_city.SetSize(330, 31);
			Label_city.TextColor = new UIColor(1f, 1f, 1f, 1f);
			Label_city.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
			this.AddChildLast(Label_city);
		}

		public string CityName
		{
			get { return Label_city.Text; }
			set { Label_city.Text = value; }
		}
	}
}
