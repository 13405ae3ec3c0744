/*
 * Base of every test class here. For each test it deletes the preferences file, starts the stub
 * server on a free port with a fresh outbox file, and runs the program as a child process whose
 * http_proxy points at that server. StopServer only sends later Run calls to a dead port, and the
 * server keeps running until Dispose stops it and deletes the outbox. Run returns standard output,
 * which Screens and LastScreen cut into the screens the tests check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using SolarWeather.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolarWeather.Tests
{
	// Runs the program as a user does, through stubs' PSM stand-in: commands on standard input, the screen on standard
	// output, against the weather and mail stand-in server that the test starts on 127.0.0.1. Each test begins with
	// no saved settings.
	public abstract class AppTest : IDisposable
	{
		/// <summary>
		/// The settings file the program keeps; SaveCity writes it by hand and tests read it back
		/// to see what was saved.
		/// </summary>
		protected const string Preferences = "/Documents/sola_weather_config_info.json";

		/// <summary>
		/// GetTempFileName creates an empty file, so a test that sends no mail can expect the
		/// outbox to read "".
		/// </summary>
		protected readonly string Outbox = Path.GetTempFileName();
		private readonly WebApplication server;
		private string proxy;

		protected AppTest()
		{
			Directory.CreateDirectory("/Documents");
			File.Delete(Preferences);
			// Port 0 lets the OS choose a free port, and server.Urls then reports the address
			// actually bound, which becomes the proxy.
			server = WeatherServer.Start(0, Path.Combine(AppContext.BaseDirectory, "places.json"), Outbox);
			proxy = server.Urls.First();
		}

		public void Dispose()
		{
			server.StopAsync().Wait();
			File.Delete(Outbox);
		}

		// points the program at a port where nothing answers
		protected void StopServer()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// The port was free when bound and is released at once, so connections to it are
			// refused rather than answered.
			proxy = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
		}

		protected static void SaveCity(string name, double lat, double lon)
		{
			// The JSON is assembled by hand, with name inserted unescaped and the numbers in the
			// current culture's format. For example, ("london", 51.5074, -0.1278) gives cityLat
			// 51.5074 and cityLon -0.1278 under a dot-decimal culture.
			File.WriteAllText(Preferences, "{\"cityName\":\"" + name + "\",\"cityLat\":" + lat + ",\"cityLon\":" + lon + "}");
		}

		protected string Run(string commands, string location = null, string cameras = null, string language = null)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SolarWeather.dll"));
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			// A null argument removes the variable, so a value from the test process's own
			// environment cannot reach the program.
			setting(start, "PSM_LOCATION", location);
			setting(start, "PSM_CAMERAS", cameras);
			setting(start, "PSM_LANGUAGE", language);
			start.Environment["http_proxy"] = proxy;
			using (Process process = Process.Start(start))
			{
				// Standard error is drained asynchronously while standard output is read to its
				// end, so a full error pipe cannot stall the child; its text is never checked.
				Task<string> errors = process.StandardError.ReadToEndAsync();
				// The trailing quit ends the program after the commands, and closing the stream
				// marks the end of input.
				process.StandardInput.Write(commands + "\nquit\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				// A run longer than 60 s, or any exit code but 0, fails the test.
				Assert.True(process.WaitForExit(60000));
				Assert.Equal(0, process.ExitCode);
				return output;
			}
		}

		private static void setting(ProcessStartInfo start, string name, string value)
		{
			if (value == null)
				start.Environment.Remove(name);
			else
				start.Environment[name] = value;
		}

		// the screens printed, in order, each from its scene's line on
		protected static List<string> Screens(string output, string scene)
		{
			List<string> screens = new List<string>();
			// Screens are separated by blank lines, and a block counts when one of its lines is
			// exactly the scene name. Prefixing "\n" lets that be the block's first line. For
			// example, "MainScene\nLabel_a: 1" yields "MainScene\nLabel_a: 1\n", with the newline
			// restoring what Split removed.
			foreach (string block in output.Replace("\r\n", "\n").Split("\n\n"))
			{
				int at = ("\n" + block).IndexOf("\n" + scene + "\n");
				if (at >= 0)
					screens.Add(block.Substring(at) + "\n");
			}
			return screens;
		}

		protected static string LastScreen(string output, string scene)
		{
			List<string> screens = Screens(output, scene);
			// A scene that was never printed fails the test here instead of giving an empty
			// result.
			Assert.NotEmpty(screens);
			return screens.Last();
		}
	}
}
