/*
 * Writes the Bayeux wire types as JSON objects and reads them back, building each object through
 * BaseSerializer callbacks. Writing appends one "name":value pair per set field through Append,
 * and null or unset fields are left out, except a record's key. Reading gets each property name as
 * a JSON string, decodes it and switches on it, so unknown names are skipped. A string, boolean or
 * integer field whose value has another JSON type reads as null. Advice, records and string arrays
 * go through their own converters, and messages and publications share the base-field helpers.
 */
namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;

	#endregion

	/// <summary>
	/// JSON converters for the Bayeux wire types. Null fields are left out; unknown fields are
	/// ignored when reading.
	/// </summary>
	internal static class BayeuxSerializer
	{
		#region Enumerations

		/// <summary>
		/// (int)connectionType - 1 indexes this list, so an integer value of 3 writes "iframe", and
		/// reading "iframe" finds index 2 and yields 3.
		/// </summary>
		private static readonly string[] ConnectionTypeNames = { "long-polling", "callback-polling", "iframe", "flash" };
		/// <summary>
		/// Indexed the same way by SerializeBaseAdviceProperties and DeserializeReconnect:
		/// "handshake" sits at index 1 and stands for integer value 2.
		/// </summary>
		private static readonly string[] ReconnectNames = { "retry", "handshake", "none" };

		// Both enumerations count from 1 in the order of the name lists.
		private static string SerializeConnectionType(BayeuxConnectionType connectionType)
		{
			// An integer value outside 1 to 4 falls outside the list and throws
			// IndexOutOfRangeException.
			return BaseSerializer.SerializeString(ConnectionTypeNames[(int)connectionType - 1]);
		}

		private static BayeuxConnectionType? DeserializeConnectionType(string valueJson)
		{
			// DeserializeString gives null for a non-string value, and IndexOf of null or of an
			// unknown name is -1, which becomes null rather than an enum value.
			var index = Array.IndexOf(ConnectionTypeNames, BaseSerializer.DeserializeString(valueJson));
			return index < 0 ? (BayeuxConnectionType?)null : (BayeuxConnectionType)(index + 1);
		}

		private static BayeuxReconnectAdvice? DeserializeReconnect(string valueJson)
		{
			var index = Array.IndexOf(ReconnectNames, BaseSerializer.DeserializeString(valueJson));
			return index < 0 ? (BayeuxReconnectAdvice?)null : (BayeuxReconnectAdvice)(index + 1);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The name is JSON-escaped, but valueJson must already be JSON; the comma after the last
		/// pair is trimmed by BaseSerializer when the object is closed.
		/// </summary>
		private static void Append(StringBuilder json, string name, string valueJson)
		{
			json.Append(BaseSerializer.SerializeString(name) + ":" + valueJson + ",");
		}

		private static string SerializeStringArray(string[] values)
		{
			// A null array writes the JSON null literal, and a null item inside the array is
			// written as null.
			return BaseSerializer.SerializeObjectArrayJson(values, (sources, json) =>
			{
				foreach (var value in sources)
					json.Append(BaseSerializer.SerializeString(value) + ",");
			});
		}

		private static string[] DeserializeStringArray(string valuesJson)
		{
			// A non-string item becomes a null entry instead of being dropped, so ["a",1] reads as
			// "a" followed by null.
			var values = BaseSerializer.DeserializeObjectArrayJson<string>(valuesJson, (targets, json) => targets.Add(BaseSerializer.DeserializeString(json)));
			return values == null ? null : values.ToArray();
		}

		private static string SerializeArray<T>(T[] sources, Func<T, string> serialize)
		{
			return BaseSerializer.SerializeObjectArrayJson(sources, (items, json) =>
			{
				foreach (var item in items)
					json.Append(serialize(item) + ",");
			});
		}

		/// <summary>
		/// Null when the JSON is not an array or an item is not an object.
		/// </summary>
		private static T[] DeserializeArray<T>(string json, Func<string, T> deserialize) where T : class
		{
			// Each item reader returns null for an item that is not an object, so the Contains
			// check lets one bad item void the whole array.
			var items = BaseSerializer.DeserializeObjectArrayJson<T>(json, (targets, itemJson) => targets.Add(deserialize(itemJson)));
			return items == null || items.Contains(null) ? null : items.ToArray();
		}

		#endregion

		#region Advice

		public static string SerializeBaseAdvice(BayeuxBaseAdvice advice)
		{
			// Only reconnect, interval and hosts are written; a null advice writes the JSON null
			// literal.
			return BaseSerializer.SerializeObjectJson(advice, SerializeBaseAdviceProperties);
		}

		public static BayeuxBaseAdvice DeserializeBaseAdvice(string adviceJson)
		{
			return BaseSerializer.DeserializeObjectJson<BayeuxBaseAdvice>(adviceJson, DeserializeBaseAdviceProperty);
		}

		public static string SerializeAdvice(BayeuxAdvice advice)
		{
			// The long-polling advice nests inside the top-level advice as its own object,
			// carrying only the base fields.
			return BaseSerializer.SerializeObjectJson(advice, (source, json) =>
			{
				SerializeBaseAdviceProperties(source, json);
				if (source.LongPolling != null)
					Append(json, "long-polling", SerializeBaseAdvice(source.LongPolling));
			});
		}

		public static BayeuxAdvice DeserializeAdvice(string adviceJson)
		{
			return BaseSerializer.DeserializeObjectJson<BayeuxAdvice>(adviceJson, (target, name, value) =>
			{
				// The name arrives still encoded as a JSON string, so it is decoded before the
				// comparison; every other name falls through to the base reader.
				if (BaseSerializer.DeserializeString(name) == "long-polling")
					target.LongPolling = DeserializeBaseAdvice(value);
				else
					DeserializeBaseAdviceProperty(target, name, value);
			});
		}

		private static void SerializeBaseAdviceProperties(BayeuxBaseAdvice advice, StringBuilder json)
		{
			if (advice.Reconnect.HasValue)
				Append(json, "reconnect", BaseSerializer.SerializeString(ReconnectNames[(int)advice.Reconnect.Value - 1]));
			if (advice.Interval.HasValue)
				Append(json, "interval", BaseSerializer.SerializeInteger(advice.Interval.Value));
			if (advice.Hosts != null)
				Append(json, "hosts", SerializeStringArray(advice.Hosts));
		}

		private static void DeserializeBaseAdviceProperty(BayeuxBaseAdvice advice, string name, string value)
		{
			// Names that match no case are ignored, and an interval that is not a JSON integer
			// becomes null.
			switch (BaseSerializer.DeserializeString(name))
			{
				case "reconnect": advice.Reconnect = DeserializeReconnect(value); break;
				case "interval": advice.Interval = BaseSerializer.DeserializeInteger(value); break;
				case "hosts": advice.Hosts = DeserializeStringArray(value); break;
			}
		}

		#endregion

		#region Record

		public static string SerializeRecord(BayeuxRecord record)
		{
			return BaseSerializer.SerializeObjectJson(record, (source, json) =>
			{
				// The key is written even when null, as the JSON null literal, while value and
				// private are left out when unset.
				Append(json, "key", BaseSerializer.SerializeString(source.Key));
				if (source.Value != null)
					Append(json, "value", BaseSerializer.SerializeRaw(source.Value));
				if (source.Private.HasValue)
					Append(json, "private", BaseSerializer.SerializeBoolean(source.Private.Value));
			});
		}

		public static BayeuxRecord DeserializeRecord(string recordJson)
		{
			return BaseSerializer.DeserializeObjectJson<BayeuxRecord>(recordJson, (target, name, value) =>
			{
				switch (BaseSerializer.DeserializeString(name))
				{
					case "key": target.Key = BaseSerializer.DeserializeString(value); break;
					// A JSON null value reads back as a null Value, the same as a missing one.
					case "value": target.Value = BaseSerializer.DeserializeRaw(value); break;
					case "private": target.Private = BaseSerializer.DeserializeBoolean(value); break;
				}
			});
		}

		public static string SerializeRecordArray(BayeuxRecord[] records)
		{
			return SerializeArray(records, SerializeRecord);
		}

		public static BayeuxRecord[] DeserializeRecordArray(string recordsJson)
		{
			return DeserializeArray(recordsJson, DeserializeRecord);
		}

		#endregion

		#region Message and publication

		/// <summary>
		/// Writes the six shared fields. Data and Ext are spliced in as raw JSON, and Timestamp is
		/// written as the string it already holds.
		/// </summary>
		private static void SerializeBaseMessageProperties(BayeuxBaseMessage message, StringBuilder json)
		{
			if (message.Channel != null)
				Append(json, "channel", BaseSerializer.SerializeString(message.Channel));
			if (message.Data != null)
				Append(json, "data", BaseSerializer.SerializeRaw(message.Data));
			if (message.Successful.HasValue)
				Append(json, "successful", BaseSerializer.SerializeBoolean(message.Successful.Value));
			if (message.Error != null)
				Append(json, "error", BaseSerializer.SerializeString(message.Error));
			if (message.Timestamp != null)
				Append(json, "timestamp", BaseSerializer.SerializeString(message.Timestamp));
			if (message.Ext != null)
				Append(json, "ext", BaseSerializer.SerializeRaw(message.Ext));
		}

		/// <summary>
		/// Reads one shared field; false when the name is not one of them.
		/// </summary>
		private static bool DeserializeBaseMessageProperty(BayeuxBaseMessage message, string name, string value)
		{
			// This helper takes the decoded name, unlike the advice and record readers, so
			// DeserializeMessage can decode once and reuse the name for its own switch.
			switch (name)
			{
				case "channel": message.Channel = BaseSerializer.DeserializeString(value); return true;
				case "data": message.Data = BaseSerializer.DeserializeRaw(value); return true;
				case "successful": message.Successful = BaseSerializer.DeserializeBoolean(value); return true;
				case "error": message.Error = BaseSerializer.DeserializeString(value); return true;
				case "timestamp": message.Timestamp = BaseSerializer.DeserializeString(value); return true;
				case "ext": message.Ext = BaseSerializer.DeserializeRaw(value); return true;
			}
			return false;
		}

		public static string SerializeMessage(BayeuxMessage message)
		{
			// Id and clientId come first, then the shared fields, then the message-only ones; each
			// field is left out when null or unset.
			return BaseSerializer.SerializeObjectJson(message, (source, json) =>
			{
				if (source.Id != null)
					Append(json, "id", BaseSerializer.SerializeString(source.Id));
				if (source.ClientId != null)
					Append(json, "clientId", BaseSerializer.SerializeString(source.ClientId));
				SerializeBaseMessageProperties(source, json);
				if (source.Subscription != null)
					Append(json, "subscription", SerializeStringArray(source.Subscription));
				if (source.Binding != null)
					Append(json, "binding", SerializeRecordArray(source.Binding));
				if (source.Advice != null)
					Append(json, "advice", SerializeAdvice(source.Advice));
				if (source.ConnectionType.HasValue)
					Append(json, "connectionType", SerializeConnectionType(source.ConnectionType.Value));
				// Each supported type is written as its wire name string inside a JSON array.
				if (source.SupportedConnectionTypes != null)
					Append(json, "supportedConnectionTypes", SerializeArray(source.SupportedConnectionTypes, SerializeConnectionType));
				if (source.Version != null)
					Append(json, "version", BaseSerializer.SerializeString(source.Version));
				if (source.MinimumVersion != null)
					Append(json, "minimumVersion", BaseSerializer.SerializeString(source.MinimumVersion));
			});
		}

		public static BayeuxMessage DeserializeMessage(string messageJson)
		{
			return BaseSerializer.DeserializeObjectJson<BayeuxMessage>(messageJson, (target, nameJson, value) =>
			{
				// The name is decoded once and used both for the shared-field check and for the
				// switch below.
				var name = BaseSerializer.DeserializeString(nameJson);
				if (DeserializeBaseMessageProperty(target, name, value))
					return;

				switch (name)
				{
					case "id": target.Id = BaseSerializer.DeserializeString(value); break;
					case "clientId": target.ClientId = BaseSerializer.DeserializeString(value); break;
					case "subscription": target.Subscription = DeserializeStringArray(value); break;
					case "binding": target.Binding = DeserializeRecordArray(value); break;
					case "advice": target.Advice = DeserializeAdvice(value); break;
					case "connectionType": target.ConnectionType = DeserializeConnectionType(value); break;
					case "supportedConnectionTypes":
						// Types this end does not know are dropped.
						var names = DeserializeStringArray(value);
						// Each name is encoded again as a JSON string so DeserializeConnectionType
						// can look it up, and null results are filtered out. For example,
						// ["long-polling","websocket"] yields only the long-polling type.
						target.SupportedConnectionTypes = names == null ? null : names
							.Select(x => DeserializeConnectionType(BaseSerializer.SerializeString(x)))
							.Where(x => x.HasValue).Select(x => x.Value).ToArray();
						break;
					case "version": target.Version = BaseSerializer.DeserializeString(value); break;
					case "minimumVersion": target.MinimumVersion = BaseSerializer.DeserializeString(value); break;
				}
			});
		}

		public static string SerializeMessageArray(BayeuxMessage[] messages)
		{
			return SerializeArray(messages, SerializeMessage);
		}

		public static BayeuxMessage[] DeserializeMessageArray(string messagesJson)
		{
			// Null when the text is not an array or any item is not an object; an object with no
			// known fields still reads as an empty message.
			return DeserializeArray(messagesJson, DeserializeMessage);
		}

		public static string SerializePublication(BayeuxPublication publication)
		{
			// Publications reuse the shared-field writer directly, so only the six base fields
			// ever appear.
			return BaseSerializer.SerializeObjectJson(publication, SerializeBaseMessageProperties);
		}

		public static BayeuxPublication DeserializePublication(string publicationJson)
		{
			// The bool result is discarded, so message-only names such as id in the JSON are
			// skipped.
			return BaseSerializer.DeserializeObjectJson<BayeuxPublication>(publicationJson,
				(target, name, value) => DeserializeBaseMessageProperty(target, BaseSerializer.DeserializeString(name), value));
		}

		public static string SerializePublicationArray(BayeuxPublication[] publications)
		{
			return SerializeArray(publications, SerializePublication);
		}

		public static BayeuxPublication[] DeserializePublicationArray(string publicationsJson)
		{
			// Uses the same all-or-nothing array rule as messages: one non-object item makes the
			// result null.
			return DeserializeArray(publicationsJson, DeserializePublication);
		}

		#endregion
	}
}
