namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Represents the fields that messages and publications share.
	/// </summary>
	[Serializable]
	public abstract class BaseMessage : Extensible
	{
		private string _DataJson;

		/// <summary>
		/// Gets or sets the channel the message is sent on.
		/// </summary>
		public string Channel { get; set; }

		/// <summary>
		/// Gets or sets the data of the message [JSON].
		/// </summary>
		public string DataJson
		{
			get { return _DataJson; }
			set
			{
				// Null means no data; any other value must parse as JSON.
				if (value != null && !BaseSerializer.IsValidJson(value))
					throw new ArgumentException("The value is not valid JSON.");

				_DataJson = value;
			}
		}

		/// <summary>
		/// Gets or sets the error reported by the server.
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Gets or sets whether the server handled the message successfully.
		/// </summary>
		public bool? Successful { get; set; }

		/// <summary>
		/// Gets or sets the time the message was handled, in UTC.
		/// </summary>
		public DateTime? Timestamp { get; set; }
	}
}
