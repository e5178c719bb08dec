namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	#endregion

	/// <summary>
	/// The records bound to a client, by key.
	/// </summary>
	[Serializable]
	public class BoundRecords : Serializable, IEnumerable<KeyValuePair<string, Record>>
	{
		private Dictionary<string, Record> Records = new Dictionary<string, Record>();

		/// <summary>
		/// Gets the record with the specified key (null when there is none), or sets it.
		/// </summary>
		public Record this[string key]
		{
			get { return GetRecord(key); }
			set
			{
				Records[key] = value;
				IsDirty = true;
			}
		}

		/// <summary>
		/// Gets the keys of the bound records.
		/// </summary>
		public string[] Keys
		{
			get { return Records.Keys.ToArray(); }
		}

		/// <summary>
		/// Adds a record under the specified key; a key that is already present throws.
		/// </summary>
		public void Add(string key, Record record)
		{
			Records.Add(key, record);
			IsDirty = true;
		}

		/// <summary>
		/// Adds a record under its own key.
		/// </summary>
		public void Add(Record record)
		{
			Add(record.Key, record);
		}

		/// <summary>
		/// Removes the record with the specified key; false when there was none.
		/// </summary>
		public bool Remove(string key)
		{
			if (Records.Remove(key))
			{
				IsDirty = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the record with the specified key, or null when there is none.
		/// </summary>
		public Record GetRecord(string key)
		{
			Record record;
			Records.TryGetValue(key, out record);
			return record;
		}

		/// <summary>
		/// Copies the set and its records, so changes to the copy leave this set as it is.
		/// </summary>
		public BoundRecords Clone()
		{
			var clone = new BoundRecords();
			foreach (var pair in Records)
			{
				clone.Records[pair.Key] = pair.Value == null ? null : new Record(pair.Value.Key, pair.Value.ValueJson, pair.Value.Private);
			}
			return clone;
		}

		public IEnumerator<KeyValuePair<string, Record>> GetEnumerator()
		{
			return Records.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Records.GetEnumerator();
		}
	}
}
