/*
 * Boots the app: it picks the UI language from the system setting, creates the graphics context
 * and UI system, then loops forever pumping system events, passing touch input to the UI and
 * drawing. Startup shows a splash scene with a cubic ease-out cross-fade. When that transition
 * ends, a flip-board transition swaps in the main scene. CheckLanguage runs before Initialize, so
 * the string table is set before any scene is built.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	public class AppMain
	{
		private const float crossFadeTime = 4000.0f;
		private const float flipBoradTime = 2500.0f;

		private static GraphicsContext graphics; 

		public static void Main (string[] args)
		{
			CheckLanguage ();
			Initialize ();

			while (true) {
				SystemEvents.CheckEvents ();
				Update ();
				Render ();
			}
		}

		public static void CheckLanguage()
		{
			string language = SystemParameters.Language;
			Console.WriteLine ("lang=" + language);
			// Only these three exact tags pick a non-English table; any other value, such as "ja"
			// or "zh-CN", falls back to English.
			switch (language) {
			case "zh-Hant":
				UIStringTable.UILanguage = UILanguage.Chinese_tradition;
				break;
			case "zh-Hans":
				UIStringTable.UILanguage = UILanguage.Chinese_simple;
				break;
			case "ja-JP":
				UIStringTable.UILanguage = UILanguage.Janpanse;
				break;
			default:
				UIStringTable.UILanguage = UILanguage.English;
				break;	
			}
		}
		
		public static void Initialize ()
		{
			// Set up the graphics system
			graphics = new GraphicsContext ();
			
			// initialize the UI system
			UISystem.Initialize (graphics);
			
			// Set the default scene for your UI
			CrossFadeTransition transition = new CrossFadeTransition ();
			transition.Time = crossFadeTime;
			transition.Interpolator = CrossFadeInterpolator;
			// Chains the startup: the main scene is created only after the splash cross-fade
			// completes.
			transition.TransitionEnd += stopSceneTransition;
			UISystem.SetScene (new SplashScreen (), transition);
		}
	
		static float CrossFadeInterpolator (float from, float to, float ratio)
		{
			return AnimationUtility.EaseOutCubicInterpolator (from, to, ratio);
		}

		private static void stopSceneTransition(object sender, EventArgs e)
		{
			FlipBoardTransition trans = new FlipBoardTransition ();
			trans.Time = flipBoradTime;
			MainScene scene = new MainScene ();
			UISystem.SetScene (scene, trans);
		}

		public static void Update ()
		{
			// Reads touch data from device 0 only.
			var touchData = Touch.GetData (0);
			
			// forward the input to the UI system, it will be processed and eaten if needed
			UISystem.Update (touchData);
		}
			
		public static void Render ()
		{
			// Clear the screen
			graphics.SetClearColor (0.0f, 0.0f, 0.0f, 0.0f);
			graphics.Clear ();
			
			// Render the UI system
			UISystem.Render ();
			
			// Present the screen
			graphics.SwapBuffers ();
		}
	}
}
