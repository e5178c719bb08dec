/*
 * Represents one server-side client and lets server code bind records and subscribe channels for
 * it. Each operation passes this client's Id and DomainKey to the static RequestHandler. It then
 * applies the records or channels reported back to the local BoundRecords and SubscribedChannels,
 * so the local copies follow what the handler reports. The single-item overloads without an out
 * parameter drop the reported items and return only the success flag. The array overloads return
 * the processed items instead of a flag.
 */
using System;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server
{
	public class WebSyncClient
	{
		public string Id { get; internal set; }
		public string DomainKey { get; internal set; } 
		
		internal BoundRecords BoundRecords { get; set; }
		internal SubscribedChannels SubscribedChannels { get; set; }
		
		public bool Bind<T>(string key, T value)
		{
			Record[] boundRecords;
			return Bind<T>(key, value, out boundRecords);
		}
		
		/// <summary>
		/// Local records are updated from whatever RequestHandler reports bound, even when success
		/// is false, so a partial result is still mirrored.
		/// </summary>
		public bool Bind<T>(string key, T value, out Record[] boundRecords)
		{
			bool success = RequestHandler.Bind<T>(Id, key, value, DomainKey, out boundRecords);
			AddRecords(boundRecords);
			return success;
		}
		
		public bool Bind(string key, string valueJson)
		{
			Record[] boundRecords;
			return Bind(key, valueJson, out boundRecords);
		}
		
		public bool Bind(string key, string valueJson, out Record[] boundRecords)
		{
			bool success = RequestHandler.Bind(Id, key, valueJson, DomainKey, out boundRecords);
			AddRecords(boundRecords);
			return success;
		}
		
		public bool Bind(Record record)
		{
			Record[] boundRecords;
			return Bind(record, out boundRecords);
		}
		
		public bool Bind(Record record, out Record[] boundRecords)
		{
			bool success = RequestHandler.Bind(Id, record, DomainKey, out boundRecords);
			AddRecords(boundRecords);
			return success;
		}
		
		public Record[] Bind(Record[] records)
		{
			Record[] boundRecords = RequestHandler.Bind(Id, records, DomainKey);
			AddRecords(boundRecords);
			return boundRecords;
		}
		
		public bool Unbind(string key)
		{
			Record[] unboundRecords;
			return Unbind(key, out unboundRecords);
		}
		
		/// <summary>
		/// Records reported unbound are removed from the local collection by key, whether or not
		/// the call succeeded.
		/// </summary>
		public bool Unbind(string key, out Record[] unboundRecords)
		{
			bool success = RequestHandler.Unbind(Id, key, DomainKey, out unboundRecords);
			RemoveRecords(unboundRecords);
			return success;
		}
		
		public bool Unbind(Record record)
		{
			Record[] unboundRecords;
			return Unbind(record, out unboundRecords);
		}
		
		public bool Unbind(Record record, out Record[] unboundRecords)
		{
			bool success = RequestHandler.Unbind(Id, record, DomainKey, out unboundRecords);
			RemoveRecords(unboundRecords);
			return success;
		}
		
		public Record[] Unbind(Record[] records)
		{
			Record[] unboundRecords = RequestHandler.Unbind(Id, records, DomainKey);
			RemoveRecords(unboundRecords);
			return unboundRecords;
		}
		
		public bool Subscribe(string channel)
		{
			string[] subscribedChannels;
			return Subscribe(channel, out subscribedChannels);
		}
		
		/// <summary>
		/// Channels reported subscribed are added locally whether or not the call succeeded.
		/// </summary>
		public bool Subscribe(string channel, out string[] subscribedChannels)
		{
			bool success = RequestHandler.Subscribe(Id, channel, DomainKey, out subscribedChannels);
			AddChannels(subscribedChannels);
			return success;
		}
		
		public string[] Subscribe(string[] channels)
		{
			string[] subscribedChannels = RequestHandler.Subscribe(Id, channels, DomainKey);
			AddChannels(subscribedChannels);
			return subscribedChannels;
		}
		
		public bool Unsubscribe(string channel)
		{
			string[] unsubscribedChannels;
			return Unsubscribe(channel, out unsubscribedChannels);
		}
		
		public bool Unsubscribe(string channel, out string[] unsubscribedChannels)
		{
			bool success = RequestHandler.Unsubscribe(Id, channel, DomainKey, out unsubscribedChannels);
			RemoveChannels(unsubscribedChannels);
			return success;
		}
		
		public string[] Unsubscribe(string[] channels)
		{
			string[] unsubscribedChannels = RequestHandler.Unsubscribe(Id, channels, DomainKey);
			RemoveChannels(unsubscribedChannels);
			return unsubscribedChannels;
		}
		
		/// <summary>
		/// A null result is skipped; records are stored by key, so binding an existing key replaces
		/// its record.
		/// </summary>
		private void AddRecords(Record[] records)
		{
			if (records == null) return;
			foreach (Record record in records)
				BoundRecords[record.Key] = record;	
		}
		
		private void RemoveRecords(Record[] records)
		{
			if (records == null) return;
			foreach (Record record in records)
				BoundRecords.Remove(record.Key);	
		}
		
		/// <summary>
		/// The Contains check keeps each channel in the list once, even if it is reported
		/// subscribed twice.
		/// </summary>
		private void AddChannels(string[] channels)
		{
			if (channels == null) return;
			foreach (string channel in channels)
			{
				if (!SubscribedChannels.Contains(channel))
					SubscribedChannels.Add(channel);
			}	
		}
		
		private void RemoveChannels(string[] channels)
		{
			if (channels == null) return;
			foreach (string channel in channels)
				SubscribedChannels.Remove(channel);
		}
		
		public string[] GetSubscribedChannels()
		{
			return SubscribedChannels.ToArray();
		}
		
		public BoundRecords GetBoundRecords()
		{
			return BoundRecords.Clone();
		}
		
		/// <summary>
		/// Returns null when no records are attached; otherwise the key lookup is
		/// BoundRecords.GetRecord's.
		/// </summary>
		public Record GetBoundRecord(string key)
		{
			if (BoundRecords == null) return null;
			return BoundRecords.GetRecord(key);
		}
        
        /// <summary>
        /// Null when the key has no record; GetBoundValue passes that null straight to the JSON
        /// deserializer.
        /// </summary>
        public string GetBoundValueJson(string key)
        {
            Record record = GetBoundRecord(key);
            if (record == null) return null;
            return record.ValueJson;
        }
        
		public T GetBoundValue<T>(string key)
		{
            return Json.Deserialize<T>(GetBoundValueJson(key));
		}
		
		/// <summary>
		/// Any exception from the lookup or the deserialization is caught: value becomes default(T)
		/// and the result is false, so a value that fails to parse as T reports false instead of
		/// throwing.
		/// </summary>
		public bool TryGetBoundValue<T>(string key, out T value)
		{
			try
			{
				value = GetBoundValue<T>(key);
				return true;
			}
			catch
			{
				value = default(T);
				return false;	
			}
		}
	}
}
