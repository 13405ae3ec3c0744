/*
 * Splash scene showing one image, which is built in the constructor and laid out for landscape by
 * default or for portrait. When the scene is hidden it disposes the image and widget and unloads
 * the asset from the cache, so this instance cannot be shown again afterward.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	public class SplashScreen : Sce.PlayStation.HighLevel.UI.Scene
	{
		private Sce.PlayStation.HighLevel.UI.ImageBox ImageBox_1;
		// Landscape layout dimensions: 960x544
		// Portrait layout dimensions: 544x960
		private void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}

		private void InitializeWidget (LayoutOrientation orientation)
		{
			ImageBox_1 = new Sce.PlayStation.HighLevel.UI.ImageBox ();
			ImageBox_1.Name = "ImageBox_1";
			this.RootWidget.AddChildLast (ImageBox_1);
			
			ImageBox_1.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset ("/Application/assets/solar_weather_splash.png");
			
			SetWidgetLayout (orientation);
			UpdateLanguage ();
		}

		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation) {
			case LayoutOrientation.Vertical :
				this.DesignWidth = 544;
				this.DesignHeight = 960;
				
				ImageBox_1.SetPosition (387,206);
				ImageBox_1.SetSize (200,200);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				break;
			// Horizontal and any other orientation get the landscape layout, with the image
			// filling the whole 960x544 design area.
			default :
				this.DesignWidth = 960;
				this.DesignHeight = 544;
				
				ImageBox_1.SetPosition (0, 0);
				ImageBox_1.SetSize (960, 544);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;
				break;
			}
			
			// Stored so the showing and shown handlers can branch on the current layout.
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ()
		{
		}

		void onShowing (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical :
				break;
			default :
				break;
			}
		}

		void onShown (object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical :
				break;
			default :
				break;
			}
		}

		private LayoutOrientation _currentLayoutOrientation;

		public SplashScreen ()
		{
			InitializeWidget ();
		}
		protected override void OnHidden ()
		{
			Console.WriteLine ("Splash OnHidden");
			base.OnHidden ();
			// Dispose the assets and widgets that are used in this scene
			ImageBox_1.Image.Dispose ();
			ImageBox_1.Image = null;
			
			ImageBox_1.Dispose ();
			ImageAsset.UnloadFromCache ("/Application/assets/solar_weather_splash.png");
		}
	}
}
