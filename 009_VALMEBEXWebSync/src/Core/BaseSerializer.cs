namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Text;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	#endregion

	/// <summary>
	/// Low-level JSON reading and writing on top of Json.NET. Objects are written by callbacks that
	/// append "name":value pairs, or array items, each followed by a comma; they are read back by
	/// callbacks that get each property name as a JSON string and each value as raw JSON.
	/// </summary>
	public static class BaseSerializer
	{
		/// <summary>
		/// Parses one complete JSON value; null when the text is null, malformed or has anything
		/// after the value. Dates are kept as the strings they are written as.
		/// </summary>
		private static JToken Parse(string json)
		{
			if (json == null)
				return null;

			try
			{
				using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				{
					var token = JToken.ReadFrom(reader);
					return reader.Read() ? null : token;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Determines whether the text is one complete, well-formed JSON value.
		/// </summary>
		public static bool IsValidJson(string json)
		{
			return Parse(json) != null;
		}

		public static string SerializeString(string value)
		{
			return value == null ? "null" : JsonConvert.ToString(value);
		}

		/// <summary>
		/// Returns the string a JSON string literal holds; null for anything else.
		/// </summary>
		public static string DeserializeString(string valueJson)
		{
			var token = Parse(valueJson);
			return token != null && token.Type == JTokenType.String ? (string)token : null;
		}

		public static string SerializeBoolean(bool value)
		{
			return value ? "true" : "false";
		}

		public static bool? DeserializeBoolean(string valueJson)
		{
			var token = Parse(valueJson);
			return token != null && token.Type == JTokenType.Boolean ? (bool?)token : null;
		}

		public static string SerializeInteger(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static int? DeserializeInteger(string valueJson)
		{
			var token = Parse(valueJson);
			return token != null && token.Type == JTokenType.Integer ? (int?)token : null;
		}

		/// <summary>
		/// Writes JSON text as it is; null is written as the JSON null literal.
		/// </summary>
		public static string SerializeRaw(string valueJson)
		{
			return valueJson ?? "null";
		}

		/// <summary>
		/// Reads raw JSON text back; the JSON null literal becomes null.
		/// </summary>
		public static string DeserializeRaw(string valueJson)
		{
			return valueJson == "null" ? null : valueJson;
		}

		public static string SerializeObjectJson<T>(T source, SerializePropertiesCallback<T> callback)
		{
			if (source == null)
				return "null";

			var json = new StringBuilder();
			callback(source, json);
			return "{" + TrimComma(json) + "}";
		}

		/// <summary>
		/// Creates a new object and hands each property to the callback; null when the JSON is not
		/// an object.
		/// </summary>
		public static T DeserializeObjectJson<T>(string json, DeserializePropertyCallback<T> callback) where T : new()
		{
			var jsonObject = Parse(json) as JObject;
			if (jsonObject == null)
				return default(T);

			var target = new T();
			foreach (var property in jsonObject.Properties())
			{
				callback(target, SerializeString(property.Name), property.Value.ToString(Formatting.None));
			}
			return target;
		}

		public static string SerializeObjectArrayJson<T>(T[] sources, SerializeObjectsCallback<T> callback)
		{
			if (sources == null)
				return "null";

			var json = new StringBuilder();
			callback(sources, json);
			return "[" + TrimComma(json) + "]";
		}

		/// <summary>
		/// Hands each array item to the callback, which adds what it reads to the list; null when
		/// the JSON is not an array.
		/// </summary>
		public static List<T> DeserializeObjectArrayJson<T>(string json, DeserializeObjectCallback<T> callback)
		{
			var jsonArray = Parse(json) as JArray;
			if (jsonArray == null)
				return null;

			var targets = new List<T>();
			foreach (var item in jsonArray)
			{
				callback(targets, item.ToString(Formatting.None));
			}
			return targets;
		}

		private static string TrimComma(StringBuilder json)
		{
			if (json.Length > 0 && json[json.Length - 1] == ',')
				json.Length--;
			return json.ToString();
		}
	}
}
