// Stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core): the members Solar Weather calls.
// No graphics or devices: the device settings come from the environment (PSM_LANGUAGE, PSM_LOCATION, PSM_CAMERAS),
// the camera and photo import dialogs wait for the "pick PATH" or "cancel" command of UISystem's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		/// <summary>
		/// Does nothing in this stub, whereas PSM processes pending system events here on each
		/// call.
		/// </summary>
		public static void CheckEvents ()
		{
		}
	}

	public static class SystemParameters
	{
		public static string Language {
			get { return System.Environment.GetEnvironmentVariable ("PSM_LANGUAGE") ?? "en-US"; }
		}
	}

	public enum CommonDialogState { None, Running, Finished }

	public enum CommonDialogResult { OK, Canceled }

	public abstract class CommonDialog : IDisposable
	{
		internal static CommonDialog Current;

		public CommonDialogState State { get; private set; }
		public CommonDialogResult Result { get; private set; }
		public string Filename { get; private set; }

		public void Open ()
		{
			State = CommonDialogState.Running;
			Current = this;
		}

		internal void Answer (string filename)
		{
			Filename = filename;
			Result = filename == null ? CommonDialogResult.Canceled : CommonDialogResult.OK;
			State = CommonDialogState.Finished;
			Current = null;
		}

		public void Dispose ()
		{
			if (Current == this)
				Current = null;
		}
	}

	public class PhotoImportDialog : CommonDialog
	{
	}

	public class CameraImportDialog : CommonDialog
	{
	}
}

namespace Sce.PlayStation.Core.Graphics
{
	public class GraphicsContext
	{
		public void SetClearColor (float r, float g, float b, float a)
		{
		}

		/// <summary>
		/// Draws nothing in this stub, whereas PSM clears the screen with the set color.
		/// </summary>
		public void Clear ()
		{
		}

		// one frame
		public void SwapBuffers ()
		{
			// Only sleeps for about one frame in this stub, whereas PSM swaps the drawn back
			// buffer to the screen.
			Thread.Sleep (16);
		}
	}
}

namespace Sce.PlayStation.Core.Input
{
	public struct TouchData
	{
	}

	// touches come as commands on standard input (see UISystem)
	public static class Touch
	{
		public static List<TouchData> GetData (int deviceIndex)
		{
			// Always empty in this stub, whereas PSM returns the touches currently on the device.
			return new List<TouchData> ();
		}
	}
}

namespace Sce.PlayStation.Core.Device
{
	public enum LocationDeviceType { None, Gps }

	public struct LocationData
	{
		public double Latitude;
		public double Longitude;
		public double Altitude;
		public bool HasLatitude;
		public bool HasLongitude;

		public override string ToString ()
		{
			return "lat:" + Latitude + " lon:" + Longitude;
		}
	}

	public static class Location
	{
		private static bool started;

		private static string[] setting ()
		{
			string value = System.Environment.GetEnvironmentVariable ("PSM_LOCATION");
			return string.IsNullOrEmpty (value) ? null : value.Split (',');
		}

		public static LocationDeviceType GetEnableDevices ()
		{
			return setting () == null ? LocationDeviceType.None : LocationDeviceType.Gps;
		}

		public static bool Start ()
		{
			started = setting () != null;
			return started;
		}

		public static void Stop ()
		{
			started = false;
		}

		public static LocationData GetData ()
		{
			LocationData data = new LocationData ();
			string[] latLon = setting ();
			if (started && latLon != null && latLon.Length == 2) {
				data.HasLatitude = double.TryParse (latLon [0], NumberStyles.Float, CultureInfo.InvariantCulture, out data.Latitude);
				data.HasLongitude = double.TryParse (latLon [1], NumberStyles.Float, CultureInfo.InvariantCulture, out data.Longitude);
			}
			return data;
		}
	}

	public static class Camera
	{
		public static int GetNumberOfCameras ()
		{
			int count;
			return int.TryParse (System.Environment.GetEnvironmentVariable ("PSM_CAMERAS"), out count) ? count : 0;
		}
	}
}

namespace Sce.PlayStation.Core.Imaging
{
}

namespace Sce.PlayStation.Core.Web
{
}
