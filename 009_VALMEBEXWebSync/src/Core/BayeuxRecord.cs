/*
 * Turns bound records into JSON and back through BayeuxSerializer; a record is an object with key,
 * value and private fields.
 */
namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// The wire form of a bound record; Value holds raw JSON.
	/// </summary>
	internal class BayeuxRecord
	{
		public string Key { get; set; }
		public string Value { get; set; }
		public bool? Private { get; set; }

		public static string ToJson(BayeuxRecord record)
		{
			return BayeuxSerializer.SerializeRecord(record);
		}

		public static BayeuxRecord FromJson(string recordJson)
		{
			return BayeuxSerializer.DeserializeRecord(recordJson);
		}

		public static string ToJsonMultiple(BayeuxRecord[] records)
		{
			return BayeuxSerializer.SerializeRecordArray(records);
		}

		/// <summary>
		/// Null when the text is not an array or when any item in it is not an object.
		/// </summary>
		public static BayeuxRecord[] FromJsonMultiple(string recordsJson)
		{
			return BayeuxSerializer.DeserializeRecordArray(recordsJson);
		}
	}
}
