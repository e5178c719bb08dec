/*
 * Holds the error strings that responses carry, each written as a numeric code, two colons and a
 * message. The 6xx codes cover failures of the request as a whole and the 7xx codes failures of
 * one Bayeux operation. The 8xx and 9xx entries are bare prefixes that callers complete with their
 * own text.
 */
namespace VALMEBEX.WebSync.Server
{
	public class ErrorCode
	{
		public const string DeserializationFailure = "601::Could not deserialize incoming messages or publications.";
		public const string EmptyRequest = "602::Incoming request was empty.";
		public const string InvalidClientId = "604::Invalid client ID."; 
		public const string PublisherNotAllowed = "606::HTTP publication is disabled. Check your web.config settings.";
		public const string UserLimit = "607::User limit reached. The Community Edition is limited to 10 concurrent users.";
		public const string DomainKey = "608::Invalid domain key. The Community Edition is limited to the default domain key.";
		public const string NoRequestHandler = "609::The request handler could not be initialized. Check your web.config settings and logs."; 
        /// <summary>
        /// Same code as NoRequestHandler but with no message, so a caller can put its own text
        /// behind the 609 code.
        /// </summary>
        internal const string NoRequestHandlerCodePrefix = "609::"; 
		public const string NoThreadPool = "610::The thread pool has not been initialized. Check your web.config handler settings."; 
		
		public const string HandshakeFailure = "701::The handshake could not be completed.";  
		public const string NoConnectionType = "702::A common connection type could not be negotiated.";
		
		public const string BindFailure = "761::The record(s) could not be bound."; 
		public const string UnbindFailure = "771::The record(s) could not be unbound."; 
		public const string SubscribeFailure = "721::The channel(s) could not be subscribed."; 
		public const string PublishFailure = "731::The data could not be published."; 
		public const string UnsubscribeFailure = "741::The channel(s) could not be unsubscribed."; 
		public const string DisconnectFailure = "751::The client could not be disconnected."; 
	
		// errors
		public const string GenericEventFailed = "801::";
		/// <summary>
		/// Like the 801 prefix, these two are completed with an exception message by the response
		/// builders.
		/// </summary>
		public const string GenericWebSyncException = "901::";
		public const string GenericIISException = "902::";
	}
}
