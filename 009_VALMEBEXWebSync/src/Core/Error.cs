using System;

namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// A transport-level error that can be returned back from the server.
	/// </summary>
	public class Error : Serializable
	{
		private string _Message = null;
		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		public string Message
		{
			get { return _Message; }
			// Any assignment marks the error dirty, even assigning the same value.
			set { IsDirty = true; _Message = value; }
		}

		/// <summary>
		/// Serializes the current instance of Error to a JSON string.
		/// </summary>
		public string ToJson()
		{
			return Error.ToJson(this);
		}

		/// <summary>
		/// Serializes the current instance of Error to a JSON string.
		/// </summary>
		/// <param name="error">The instance of Error to serialize.</param>
		public static string ToJson(Error error)
		{
			return Serializer.SerializeError(error);
		}

		/// <summary>
		/// Deserializes a JSON string to an instance of Error.
		/// </summary>
		/// <param name="errorJson">The JSON string to deserialize.</param>
		public static Error FromJson(string errorJson)
		{
			return Serializer.DeserializeError(errorJson);
		}
	}
}
