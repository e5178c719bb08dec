namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// The wire form of a Bayeux message.
	/// </summary>
	internal class BayeuxMessage : BayeuxBaseMessage
	{
		public string ClientId { get; set; }
		public string Id { get; set; }
		public string[] Subscription { get; set; }
		public BayeuxRecord[] Binding { get; set; }
		public BayeuxAdvice Advice { get; set; }
		public BayeuxConnectionType? ConnectionType { get; set; }
		public string MinimumVersion { get; set; }
		public BayeuxConnectionType[] SupportedConnectionTypes { get; set; }
		public string Version { get; set; }

		public static string ToJson(BayeuxMessage message)
		{
			return BayeuxSerializer.SerializeMessage(message);
		}

		/// <summary>
		/// Null when the JSON is malformed or not an object.
		/// </summary>
		public static BayeuxMessage FromJson(string messageJson)
		{
			return BayeuxSerializer.DeserializeMessage(messageJson);
		}

		public static string ToJsonMultiple(BayeuxMessage[] messages)
		{
			return BayeuxSerializer.SerializeMessageArray(messages);
		}

		/// <summary>
		/// Null when the JSON is malformed or not an array.
		/// </summary>
		public static BayeuxMessage[] FromJsonMultiple(string messagesJson)
		{
			return BayeuxSerializer.DeserializeMessageArray(messagesJson);
		}
	}
}
