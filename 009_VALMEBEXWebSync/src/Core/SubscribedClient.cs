namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// A client subscribed to a channel, with the records it has bound.
	/// </summary>
	public class SubscribedClient
	{
		/// <summary>
		/// Gets or sets the client ID.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the records the client has bound.
		/// </summary>
		public BoundRecords BoundRecords { get; set; }
	}
}
