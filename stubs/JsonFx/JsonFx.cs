// Stand-in for JsonFx: hands the work to System.Text.Json. Objects read as Dictionary<string, object>, arrays as
// object[], true/false as bool, numbers as int, long or double, strings as string.
using System.Collections.Generic;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public T Read<T> (string json)
		{
			// Unlike JsonFx, which can fill a typed T, this stub only casts the loose tree it
			// builds, so any other T throws InvalidCastException.
			using (JsonDocument document = JsonDocument.Parse (json))
				return (T)toObject (document.RootElement);
		}

		private static object toObject (JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object> ();
				foreach (JsonProperty property in element.EnumerateObject ())
					dictionary [property.Name] = toObject (property.Value);
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object> ();
				foreach (JsonElement item in element.EnumerateArray ())
					list.Add (toObject (item));
				return list.ToArray ();
			case JsonValueKind.String:
				return element.GetString ();
			case JsonValueKind.Number:
				int intValue;
				long longValue;
				if (element.TryGetInt32 (out intValue))
					return intValue;
				if (element.TryGetInt64 (out longValue))
					return longValue;
				return element.GetDouble ();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}

	public class JsonWriter
	{
		public string Write (object value)
		{
			return JsonSerializer.Serialize (value);
		}
	}
}
