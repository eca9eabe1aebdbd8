// Stand-in for the Prime31 plug-in pieces the game uses: P31Error (the error type of the Facebook
// plug-in callbacks, never raised here) and the MiniJSON string extension that reads the texture atlas descriptions.
using System.Collections.Generic;
using System.Text.Json;

namespace Prime31
{
	public class P31Error
	{
	}
}

public static class MiniJsonExtensions
{
	// Parses a JSON object into Dictionary<string, object>; nested objects are Dictionary<string, object>,
	// arrays List<object>, numbers double, plus string, bool and null. Returns null if the text is not a JSON object.
	public static Dictionary<string, object> hashtableFromJson(this string json)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToValue(document.RootElement) as Dictionary<string, object>;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object ToValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dict[property.Name] = ToValue(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToValue(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
