/*
 * One cell of a wallpaper grid: the wallpaper image stretched over the cell, with a small selected
 * mark, hidden at first, near its lower right.
 */
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	// A wallpaper's picture, marked while it is the selected one.
	public class WallpaperListPanelItem : ListPanelItem
	{
		private ImageBox ImageBox_wallpaper;
		private ImageBox ImageBox_selected;

		private WallPaperModel wallpaperModel;

		public static ListPanelItem Creator()
		{
			return new WallpaperListPanelItem();
		}

		public WallpaperListPanelItem()
		{
			ImageBox_wallpaper = new ImageBox();
			ImageBox_wallpaper.Name = "ImageBox_wallpaper";
			ImageBox_wallpaper.SetPosition(5, 5);
			ImageBox_wallpaper.SetSize(335, 190);
			ImageBox_wallpaper.ImageScaleType = ImageScaleType.Stretch;
			this.AddChildLast(ImageBox_wallpaper);

			ImageBox_selected = new ImageBox();
			ImageBox_selected.Name = "ImageBox_selected";
			// The mark ends at (335,190), 5 inside the wallpaper box's far corner at (340,195).
			ImageBox_selected.SetPosition(295, 150);
			ImageBox_selected.SetSize(40, 40);
			ImageBox_selected.Image = new ImageAsset("/Application/assets/wallpaper_selected.png");
			ImageBox_selected.Visible = false;
			this.AddChildLast(ImageBox_selected);
		}

		public WallPaperModel WallpaperModel
		{
			get { return wallpaperModel; }
			set
			{
				wallpaperModel = value;
				// Builds a new image from MainBgPath on each set. A null value is stored first and
				// then throws here.
				ImageBox_wallpaper.Image = new ImageAsset(wallpaperModel.MainBgPath);
			}
		}

		public bool IsSelected
		{
			// The mark's visibility is the only selection state, so reading IsSelected reports
			// exactly what is shown.
			get { return ImageBox_selected.Visible; }
			set { ImageBox_selected.Visible = value; }
		}
	}
}
