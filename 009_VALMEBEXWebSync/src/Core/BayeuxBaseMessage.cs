namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;
	using System.Globalization;

	#endregion

	/// <summary>
	/// The wire form of the fields that Bayeux messages and publications share. Data and Ext hold
	/// raw JSON.
	/// </summary>
	internal abstract class BayeuxBaseMessage
	{
		private const string TimestampFormat = "yyyy-MM-dd'T'HH:mm:ss.ff";

		public string Channel { get; set; }
		public string Data { get; set; }
		public string Error { get; set; }
		public bool? Successful { get; set; }
		public string Timestamp { get; set; }
		public string Ext { get; set; }

		/// <summary>
		/// Copies the shared fields onto another wire object.
		/// </summary>
		internal T CopyTo<T>(T target) where T : BayeuxBaseMessage
		{
			target.Channel = Channel;
			target.Data = Data;
			target.Error = Error;
			target.Successful = Successful;
			target.Timestamp = Timestamp;
			target.Ext = Ext;
			return target;
		}

		/// <summary>
		/// Writes a time as a Bayeux timestamp (UTC, "YYYY-MM-DDThh:mm:ss.ss").
		/// </summary>
		internal static string ConvertDateTimeToString(DateTime? dateTime)
		{
			if (!dateTime.HasValue)
				return null;

			return dateTime.Value.ToUniversalTime().ToString(TimestampFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a Bayeux timestamp back as a UTC time; null when absent or unreadable.
		/// </summary>
		internal static DateTime? ConvertStringToDateTime(string timestamp)
		{
			DateTime dateTime;
			if (timestamp != null && DateTime.TryParse(timestamp, CultureInfo.InvariantCulture,
				DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dateTime))
				return dateTime;

			return null;
		}
	}
}
