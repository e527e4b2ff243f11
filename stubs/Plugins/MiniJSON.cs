// Stand-in for the MiniJSON plug-in, handing on to System.Text.Json: objects become
// Dictionary<string, object>, arrays List<object>, numbers long (no '.' or exponent) or double.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// A null string makes JsonDocument.Parse throw an ArgumentNullException that is not caught
		/// here; MiniJSON returns null for null input.
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dictionary[p.Name] = Convert(p.Value);
					return dictionary;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					string raw = e.GetRawText();
					if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
						return long.Parse(raw, CultureInfo.InvariantCulture);
					return double.Parse(raw, CultureInfo.InvariantCulture);
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
			}
			return null;
		}
	}
}
