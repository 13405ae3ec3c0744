// Stand-in for the Aeris weather API (http://api.aerisapi.com) and the feedback mail service, on 127.0.0.1.
// The app reaches it through http_proxy, so every request arrives with its full URL, whatever its host.
// It answers from a data file of places with their weather, and appends the mails it takes to an outbox file.
// Usage: WeatherServer PORT DATA_FILE OUTBOX_FILE
using System;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace SolarWeather.Stubs
{
	public static class WeatherServer
	{
		public static WebApplication Start (int port, string dataFile, string outboxFile)
		{
			JsonArray places = JsonNode.Parse (File.ReadAllText (dataFile)) ["places"].AsArray ();
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder ();
			builder.Logging.ClearProviders ();
			builder.WebHost.UseUrls ("http://127.0.0.1:" + port);
			WebApplication app = builder.Build ();

			// No handler here reads client_id or client_secret, unlike the Aeris API, which
			// refuses requests without valid credentials.
			app.MapGet ("/observations/closest", (string p) => {
				JsonNode place = closest (places, p);
				if (place == null)
					return answer (null);
				JsonObject ob = place ["ob"].DeepClone ().AsObject ();
				ob ["tempF"] = fahrenheit (ob ["tempC"]);
				return answer (new JsonArray (new JsonObject () { ["loc"] = loc (place), ["place"] = placeOf (place), ["ob"] = ob }));
			});

			app.MapGet ("/forecasts/closest", (string p, int? limit) => {
				JsonNode place = closest (places, p);
				if (place == null)
					return answer (null);
				JsonArray days = place ["days"].AsArray ();
				JsonArray periods = new JsonArray ();
				long today = new DateTimeOffset (DateTime.Today).ToUnixTimeSeconds ();
				for (int i = 0; i < Math.Min (limit ?? 1, days.Count); i++) {
					JsonObject day = days [i].DeepClone ().AsObject ();
					day ["timestamp"] = today + i * 86400L;
					day ["maxTempF"] = fahrenheit (day ["maxTempC"]);
					day ["minTempF"] = fahrenheit (day ["minTempC"]);
					periods.Add (day);
				}
				return answer (new JsonArray (new JsonObject () { ["loc"] = loc (place), ["periods"] = periods }));
			});

			app.MapGet ("/places/search", (string query, int? limit) => {
				string prefix = (query ?? "").Replace ("name:", "").TrimStart ('^');
				JsonArray found = new JsonArray ();
				foreach (JsonNode place in places) {
					if (found.Count < (limit ?? 1) && ((string)place ["name"]).StartsWith (prefix, StringComparison.OrdinalIgnoreCase))
						found.Add (new JsonObject () { ["loc"] = loc (place), ["place"] = placeOf (place) });
				}
				return answer (found);
			});

			app.MapPost ("/send/email/", async (HttpRequest request) => {
				JsonNode mail = null;
				try {
					mail = await JsonNode.ParseAsync (request.Body);
				} catch (Exception) {
				}
				string[] keys = { "FromAddress", "ToAddress", "Subject", "TextBody" };
				foreach (string key in keys) {
					JsonValue value = mail == null ? null : mail [key] as JsonValue;
					string text;
					if (value == null || !value.TryGetValue (out text) || text.Length == 0)
						return Results.Text ("{\"Status\":400}", "application/json");
				}
				lock (outboxFile)
					File.AppendAllText (outboxFile, "From: " + mail ["FromAddress"] + "\nTo: " + mail ["ToAddress"] + "\nSubject: "
						+ mail ["Subject"] + "\n\n" + mail ["TextBody"] + "\n-----\n");
				return Results.Text ("{\"Status\":200}", "application/json");
			});

			app.Start ();
			return app;
		}

		public static void Main (string[] args)
		{
			Start (int.Parse (args [0]), args [1], args [2]).WaitForShutdown ();
		}

		private static IResult answer (JsonArray response)
		{
			JsonObject result = new JsonObject () {
				["success"] = response != null,
				["error"] = response == null ? "invalid_location" : null,
				["response"] = response ?? new JsonArray ()
			};
			return Results.Text (result.ToJsonString (), "application/json");
		}

		private static double fahrenheit (JsonNode celsius)
		{
			return (double)celsius * 9 / 5 + 32;
		}

		private static JsonObject loc (JsonNode place)
		{
			return new JsonObject () { ["long"] = place ["long"].DeepClone (), ["lat"] = place ["lat"].DeepClone () };
		}

		private static JsonObject placeOf (JsonNode place)
		{
			JsonObject result = new JsonObject ();
			foreach (string key in new string[] { "name", "state", "stateFull", "country", "countryFull" })
				result [key] = place [key].DeepClone ();
			return result;
		}

		// the place nearest to "LAT,LON", null when p is no position
		private static JsonNode closest (JsonArray places, string p)
		{
			string[] latLon = (p ?? "").Split (',');
			double lat, lon;
			if (latLon.Length != 2 || !double.TryParse (latLon [0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
				|| !double.TryParse (latLon [1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
				return null;
			JsonNode nearest = null;
			double nearestDistance = double.MaxValue;
			foreach (JsonNode place in places) {
				double distance = distanceKm (lat, lon, (double)place ["lat"], (double)place ["long"]);
				if (distance < nearestDistance) {
					nearest = place;
					nearestDistance = distance;
				}
			}
			return nearest;
		}

		private static double distanceKm (double lat1, double lon1, double lat2, double lon2)
		{
			double toRadians = Math.PI / 180;
			double a = Math.Pow (Math.Sin ((lat2 - lat1) * toRadians / 2), 2)
				+ Math.Cos (lat1 * toRadians) * Math.Cos (lat2 * toRadians) * Math.Pow (Math.Sin ((lon2 - lon1) * toRadians / 2), 2);
			return 12742 * Math.Asin (Math.Sqrt (a));
		}
	}
}
