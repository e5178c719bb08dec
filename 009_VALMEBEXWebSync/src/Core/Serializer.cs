/*
 * Maps WebSync types to and from JSON by pairing each public Serialize/Deserialize method with a
 * small callback that BaseSerializer drives. The serializing callbacks append name:value pairs,
 * each ending in a comma, to a StringBuilder. The deserializing callbacks receive one raw name and
 * value at a time and set the matching member. Nested types reuse the same methods, so a client's
 * boundRecords goes through SerializeBoundRecords and each record through BayeuxSerializer. The
 * array forms return null when BaseSerializer yields no list.
 */
using System.Collections.Generic;
using System.Text;

namespace VALMEBEX.WebSync.Core
{
	public class Serializer
	{
		public static string SerializeBoundRecords(BoundRecords boundRecords)
		{
			return BaseSerializer.SerializeObjectJson(boundRecords, AssignFromBoundRecords);
		}

		/// <summary>
		/// Emits one pair per key, with the key as a JSON string and the record in Bayeux form;
		/// records whose Private is true are left out, while null or false Private still goes out.
		/// </summary>
		internal static void AssignFromBoundRecords(BoundRecords boundRecords, StringBuilder json)
		{
			foreach (var key in boundRecords.Keys)
			{
				var record = boundRecords.GetRecord(key);
				if (!(record.Private.GetValueOrDefault() && record.Private.HasValue))
				{
					json.Append(BaseSerializer.SerializeString(record.Key) + ":" + BayeuxSerializer.SerializeRecord(Record.ToBayeux(record)) + ",");
				}
			}
		}

		public static BoundRecords DeserializeBoundRecords(string boundRecordsJson)
		{
			return BaseSerializer.DeserializeObjectJson<BoundRecords>(boundRecordsJson, AssignToBoundRecords);
		}

		internal static void AssignToBoundRecords(BoundRecords boundRecords, string name, string value)
		{
			// Each property name becomes a record key, and its value is parsed as a Bayeux record
			// and converted back to a Record.
			boundRecords.Add(BaseSerializer.DeserializeString(name), Record.FromBayeux(BayeuxSerializer.DeserializeRecord(value)));
		}

		public static string SerializeSubscribedClient(SubscribedClient subscribedClient)
		{
			return BaseSerializer.SerializeObjectJson(subscribedClient, AssignFromSubscribedClient);
		}

		internal static void AssignFromSubscribedClient(SubscribedClient subscribedClient, StringBuilder json)
		{
			// Members are written only when set: an empty Id or a null BoundRecords adds no
			// property instead of writing a null.
			if (!string.IsNullOrEmpty(subscribedClient.Id))
			{
				json.Append(BaseSerializer.SerializeString("id") + ":" + BaseSerializer.SerializeString(subscribedClient.Id) + ",");
			}
			if (subscribedClient.BoundRecords != null)
			{
				json.Append(BaseSerializer.SerializeString("boundRecords") + ":" + Serializer.SerializeBoundRecords(subscribedClient.BoundRecords) + ",");
			}
		}

		public static SubscribedClient DeserializeSubscribedClient(string subscribedClientJson)
		{
			return BaseSerializer.DeserializeObjectJson<SubscribedClient>(subscribedClientJson, AssignToSubscribedClient);
		}

		internal static void AssignToSubscribedClient(SubscribedClient subscribedClient, string name, string value)
		{
			string a;
			// Names other than id and boundRecords fall through and are ignored, and a null name
			// does nothing; for input with names id and other, only Id is set.
			if ((a = BaseSerializer.DeserializeString(name)) != null)
			{
				if (!(a == "id"))
				{
					if (!(a == "boundRecords"))
					{
						return;
					}
				}
				else
				{
					subscribedClient.Id = BaseSerializer.DeserializeString(value);
					return;
				}
				subscribedClient.BoundRecords = Serializer.DeserializeBoundRecords(value);
			}
		}

		public static string SerializeSubscribedClientArray(SubscribedClient[] subscribedClients)
		{
			return BaseSerializer.SerializeObjectArrayJson(subscribedClients, SerializeSubscribedClientObjects);
		}

		internal static void SerializeSubscribedClientObjects(SubscribedClient[] subscribedClients, StringBuilder json)
		{
			foreach (var subscribedClient in subscribedClients)
			{
				json.Append(Serializer.SerializeSubscribedClient(subscribedClient) + ",");
			}
		}

		public static SubscribedClient[] DeserializeSubscribedClientArray(string subscribedClientsJson)
		{
			// A null result from BaseSerializer is passed on as null rather than as an empty
			// array.
			var subscribedClients = BaseSerializer.DeserializeObjectArrayJson<SubscribedClient>(subscribedClientsJson, DeserializeSubscribedClientArrayCallback);
			if (subscribedClients != null)
			{
				return subscribedClients.ToArray();
			}
			return null;
		}

		internal static void DeserializeSubscribedClientArrayCallback(List<SubscribedClient> subscribedClients, string subscribedClientJson)
		{
			subscribedClients.Add(Serializer.DeserializeSubscribedClient(subscribedClientJson));
		}

		public static string SerializePublishingClient(PublishingClient publishingClient)
		{
			return BaseSerializer.SerializeObjectJson(publishingClient, AssignFromPublishingClient);
		}

		internal static void AssignFromPublishingClient(PublishingClient publishingClient, StringBuilder json)
		{
			if (!string.IsNullOrEmpty(publishingClient.Id))
			{
				json.Append(BaseSerializer.SerializeString("id") + ":" + BaseSerializer.SerializeString(publishingClient.Id) + ",");
			}
			if (publishingClient.BoundRecords != null)
			{
				json.Append(BaseSerializer.SerializeString("boundRecords") + ":" + Serializer.SerializeBoundRecords(publishingClient.BoundRecords) + ",");
			}
		}

		public static PublishingClient DeserializePublishingClient(string publishingClientJson)
		{
			return BaseSerializer.DeserializeObjectJson<PublishingClient>(publishingClientJson, AssignToPublishingClient);
		}

		internal static void AssignToPublishingClient(PublishingClient publishingClient, string name, string value)
		{
			string a;
			// Same dispatch as for subscribed clients: id sets Id, boundRecords is parsed through
			// DeserializeBoundRecords, and any other name is ignored.
			if ((a = BaseSerializer.DeserializeString(name)) != null)
			{
				if (!(a == "id"))
				{
					if (!(a == "boundRecords"))
					{
						return;
					}
				}
				else
				{
					publishingClient.Id = BaseSerializer.DeserializeString(value);
					return;
				}
				publishingClient.BoundRecords = Serializer.DeserializeBoundRecords(value);
			}
		}

		public static string SerializeSubscribedChannels(SubscribedChannels subscribedChannels)
		{
			// The list is copied to an array, and each channel is written as a JSON string
			// element.
			return BaseSerializer.SerializeObjectArrayJson(subscribedChannels.ToArray(), AssignFromSubscribedChannels);
		}

		internal static void AssignFromSubscribedChannels(string[] subscribedChannels, StringBuilder json)
		{
			foreach (var subscribedChannel in subscribedChannels)
			{
				json.Append(BaseSerializer.SerializeString(subscribedChannel) + ",");
			}
		}

		public static SubscribedChannels DeserializeSubscribedChannels(string subscribedChannelsJson)
		{
			var subscribedChannels = BaseSerializer.DeserializeObjectArrayJson<string>(subscribedChannelsJson, AssignToSubscribedChannels);
			if (subscribedChannels != null)
			{
				// The parsed strings seed a new SubscribedChannels through its collection
				// constructor.
				return new SubscribedChannels(subscribedChannels);
			}
			return null;
		}

		internal static void AssignToSubscribedChannels(List<string> subscribedChannels, string value)
		{
			subscribedChannels.Add(BaseSerializer.DeserializeString(value));
		}

		public static string SerializeError(Error error)
		{
			return BaseSerializer.SerializeObjectJson(error, SerializeErrorProperties);
		}

		internal static void SerializeErrorProperties(Error error, StringBuilder json)
		{
			// The message goes out under the property name error; a null or empty message adds no
			// property.
			if (!string.IsNullOrEmpty(error.Message))
			{
				json.Append(BaseSerializer.SerializeString("error") + ":" + BaseSerializer.SerializeString(error.Message) + ",");
			}
		}

		public static Error DeserializeError(string errorJson)
		{
			return BaseSerializer.DeserializeObjectJson<Error>(errorJson, DeserializeErrorProperty);
		}

		internal static void DeserializeErrorProperty(Error error, string name, string value)
		{
			string a;
			if ((a = BaseSerializer.DeserializeString(name)) != null)
			{
				// Only the error property is read back into Message and other names are ignored,
				// matching what SerializeErrorProperties writes.
				if (!(a == "error"))
				{
					return;
				}
				error.Message = BaseSerializer.DeserializeString(value);
			}
		}

		public static string SerializeExtensions(Extensions extensions)
		{
			return BaseSerializer.SerializeObjectJson(extensions, SerializeExtensionsProperties);
		}

		internal static void SerializeExtensionsProperties(Extensions extensions, StringBuilder json)
		{
			// Extension values are already JSON text, so they are inserted raw instead of being
			// quoted as strings.
			foreach (var valueName in extensions.Names)
			{
				json.Append(BaseSerializer.SerializeString(valueName) + ":" + BaseSerializer.SerializeRaw(extensions.GetValueJson(valueName)) + ",");
			}
		}

		public static Extensions DeserializeExtensions(string extensionsJson)
		{
			return BaseSerializer.DeserializeObjectJson<Extensions>(extensionsJson, DeserializeExtensionsProperty);
		}

		private static void DeserializeExtensionsProperty(Extensions extensions, string name, string value)
		{
			// Every property is kept: the name is unquoted, and the value is stored as raw JSON
			// text.
			extensions.SetValueJson(BaseSerializer.DeserializeString(name), BaseSerializer.DeserializeRaw(value));
		}
	}
}
