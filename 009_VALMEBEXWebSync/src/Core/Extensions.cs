namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;
	using System.Collections.Generic;
	using System.Linq;

	#endregion

	/// <summary>
	/// A set of named extension values, each held as JSON.
	/// </summary>
	[Serializable]
	public class Extensions
	{
		private Dictionary<string, string> Values = new Dictionary<string, string>();

		/// <summary>
		/// Gets the number of extension values.
		/// </summary>
		public int Count
		{
			get { return Values.Count; }
		}

		/// <summary>
		/// Gets the names of the extension values, in the order they were first set.
		/// </summary>
		public string[] Names
		{
			get { return Values.Keys.ToArray(); }
		}

		/// <summary>
		/// Gets the JSON value of the named extension, or null when it is not set.
		/// </summary>
		public string GetValueJson(string name)
		{
			string valueJson;
			Values.TryGetValue(name, out valueJson);
			return valueJson;
		}

		/// <summary>
		/// Sets the JSON value of the named extension, replacing any earlier value.
		/// </summary>
		public void SetValueJson(string name, string valueJson)
		{
			Values[name] = valueJson;
		}

		/// <summary>
		/// Converts the extensions to a JSON object.
		/// </summary>
		public string ToJson()
		{
			return Serializer.SerializeExtensions(this);
		}

		/// <summary>
		/// Converts a JSON object to extensions; null when the JSON is absent or not an object.
		/// </summary>
		public static Extensions FromJson(string extensionsJson)
		{
			return Serializer.DeserializeExtensions(extensionsJson);
		}
	}
}
