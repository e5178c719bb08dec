/*
 * Builds the Bayeux response messages the server sends back, and sorts incoming requests by
 * channel. Each builder creates a fresh Message, fixes the channel and success flag for its case,
 * and copies the caller's client id, extensions, id and timestamp through unchanged. Error text
 * comes from ErrorCode, either as a complete constant or as a generic prefix plus caller text.
 * Reconnect advice differs by case: a successful handshake advises retry with the given interval,
 * a failed handshake or a missing thread pool advises no reconnect, and an unknown client id
 * advises a new handshake.
 */
using System;
using System.Linq;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server
{
	internal static class MessageUtility
	{
		/// <summary>
		/// Matches the channel exactly against the seven meta channels; any other channel, such as
		/// "/chat/room" or an unlisted "/meta/" path, falls through to Publish.
		/// </summary>
		public static RequestType DetectRequestType(Message request)
		{
			switch (request.Channel)
			{
				case "/meta/handshake": return RequestType.Handshake;
				case "/meta/connect": return RequestType.Connect;
				case "/meta/disconnect": return RequestType.Disconnect;
				case "/meta/bind": return RequestType.Bind;
				case "/meta/unbind": return RequestType.Unbind;
				case "/meta/subscribe": return RequestType.Subscribe;
				case "/meta/unsubscribe": return RequestType.Unsubscribe;
			}
			
			return RequestType.Publish;
		}
        
        /// <summary>
        /// This is the only handshake reply that carries the client id; its advice is Retry with
        /// reconnectInterval as the advised interval.
        /// </summary>
        public static Message BuildSuccessfulHandshakeResponse(string clientId, BayeuxConnectionType[] supportedConnectionTypes, string version, Extensions extensions, string id, string minimumVersion, int reconnectInterval, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/handshake", 
                ClientId = clientId,
				Successful = true,
                SupportedConnectionTypes = supportedConnectionTypes,
                Version = version,
                Advice = new BayeuxAdvice()
                {
                    Reconnect = BayeuxReconnectAdvice.Retry,
                    Interval = reconnectInterval
                },
                Extensions = extensions,
                Id = id,
                MinimumVersion = minimumVersion,
                Timestamp = timestamp
            };
            return response;
        }

        /// <summary>
        /// No client id is set, and advice of None tells the client not to reconnect; the supported
        /// connection types and version are still returned with the failure.
        /// </summary>
        public static Message BuildUnsuccessfulHandshakeResponse(string error, Extensions extensions, string id, string minimumVersion, BayeuxConnectionType[] supportedConnectionTypes, string version, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/handshake",
                Error = error,
                Successful = false,
                Advice = new BayeuxAdvice()
                {
                    Reconnect = BayeuxReconnectAdvice.None
                },
                Extensions = extensions,
                Id = id,
                MinimumVersion = minimumVersion,
                SupportedConnectionTypes = supportedConnectionTypes,
                Version = version,
                Timestamp = timestamp
            };
            return response;
        }

        public static Message BuildDisconnectResponse(string clientId, bool successful, string error, Extensions extensions, string id, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/disconnect",
                ClientId = clientId,
                Successful = successful,
                Error = error,
                Extensions = extensions,
                Id = id,
                Timestamp = timestamp
            };
            return response;
        }

        /// <summary>
        /// The records array is copied into a new list for Binding; a null array leaves Binding
        /// null rather than empty.
        /// </summary>
        public static Message BuildBindResponse(string clientId, Record[] records, bool successful, BayeuxAdvice advice, string error, Extensions extensions, string id, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/bind",
                ClientId = clientId,
                Binding = records == null ? null : records.ToList(),
                Successful = successful,
                Advice = advice,
                Error = error,
                Extensions = extensions,
                Id = id,
				Timestamp = timestamp
            };
            return response;
        }

        /// <summary>
        /// Mirrors BuildBindResponse on "/meta/unbind", with the unbound records placed in the same
        /// Binding field.
        /// </summary>
        public static Message BuildUnbindResponse(string clientId, Record[] records, bool successful, BayeuxAdvice advice, string error, Extensions extensions, string id, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/unbind",
                ClientId = clientId,
                Binding = records == null ? null : records.ToList(),
                Successful = successful,
                Advice = advice,
                Error = error,
                Extensions = extensions,
                Id = id,
				Timestamp = timestamp
            };
            return response;
        }

        /// <summary>
        /// The channel names are copied into the Subscription list; a null array stays null.
        /// </summary>
        public static Message BuildSubscribeResponse(string clientId, string[] subscription, bool successful, BayeuxAdvice advice, string error, Extensions extensions, string id, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/subscribe",
                ClientId = clientId,
                Subscription = subscription == null ? null : subscription.ToList(),
                Successful = successful,
                Advice = advice,
                Error = error,
                Extensions = extensions,
                Id = id,
				Timestamp = timestamp
            };
            return response;
        }

        public static Message BuildUnsubscribeResponse(string clientId, string[] subscription, bool successful, BayeuxAdvice advice, string error, Extensions extensions, string id, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/unsubscribe",
                ClientId = clientId,
                Subscription = subscription == null ? null : subscription.ToList(),
                Successful = successful,
                Advice = advice,
                Error = error,
                Extensions = extensions,
                Id = id,
				Timestamp = timestamp
            };
            return response;
        }

        /// <summary>
        /// Publish replies use the channel the data was published to instead of a meta channel, and
        /// carry the data JSON back.
        /// </summary>
        public static Message BuildPublishResponse(string channel, bool successful, BayeuxAdvice advice, string error, string clientId, Extensions extensions, string id, string dataJson, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = channel,
                Successful = successful,
                Error = error,
                Extensions = extensions,
                Id = id,
                DataJson = dataJson,
                ClientId = clientId,
                Advice = advice,
				Timestamp = timestamp
            };
            return response;
        }
        
        /// <summary>
        /// Delivered messages are always marked successful; the publisher's id and bound records
        /// are wrapped in a PublishingClient and attached as the "fm.publishingClient" extension.
        /// </summary>
        public static Message BuildDeliverResponse(string channel, string dataJson, BayeuxAdvice advice, string clientId, BoundRecords boundRecords, Extensions extensions, string id, DateTime? timestamp, string publisherId)
        {
            Message response = new Message()
            {
                Channel = channel,
                DataJson = dataJson,
                Successful = true,
                Advice = advice,
                ClientId = clientId,
                Extensions = extensions,
                Id = id,
                Timestamp = timestamp
            };
			
			PublishingClient publishingClient = new PublishingClient() { Id = publisherId, BoundRecords = boundRecords };
			response.SetExtensionValueJson("fm.publishingClient", publishingClient.ToJson());
			
            return response;
        }

        /// <summary>
        /// Advice and error are both passed in, so the same builder serves successful connects and
        /// failures.
        /// </summary>
        public static Message BuildConnectResponse(string clientId, bool successful, BayeuxAdvice advice, string error, Extensions extensions, string id, DateTime? timestamp)
        {
            Message response = new Message()
            {
                Channel = "/meta/connect",
                ClientId = clientId,
                Successful = successful,
                Advice = advice,
                Extensions = extensions,
                Error = error,
                Id = id,
				Timestamp = timestamp
            };
            return response;
        }
		
		/// <summary>
		/// Used when the client id is not recognized: the Handshake advice tells the client to
		/// start over with a new handshake, and the fixed 604 error goes back with the rejected id.
		/// </summary>
		public static Message BuildInvalidClientIdResponse(string clientId, string channel, Extensions extensions, string id)
		{
			Message response = new Message()
			{
				Successful = false,
                Advice = new BayeuxAdvice()
                {
                    Reconnect = BayeuxReconnectAdvice.Handshake
                },
				Error = ErrorCode.InvalidClientId,
				ClientId = clientId,
				Channel = channel,
				Extensions = extensions,
				Id = id
			};
			return response;
		}

		/// <summary>
		/// The error becomes "801::" plus the given text, so an event failure with the text
		/// "denied" is reported as "801::denied".
		/// </summary>
		public static Message BuildEventFailureResponse(string clientId, string channel, Extensions extensions, string id, string error)
		{
			Message response = new Message()
			{
				Successful = false,
				Error = ErrorCode.GenericEventFailed + error,
				ClientId = clientId,
				Channel = channel,
				Extensions = extensions,
				Id = id
			};
			return response;
		}
        
        /// <summary>
        /// Only the exception's Message is sent, behind the "901::" prefix; no stack trace or inner
        /// exception is included.
        /// </summary>
        public static Message BuildExceptionResponse(string clientId, string channel, Extensions extensions, string id, Exception ex)
        {
            Message response = new Message()
            {
                Successful = false,
                Error = ErrorCode.GenericWebSyncException + ex.Message,
                ClientId = clientId,
                Channel = channel,
                Extensions = extensions,
                Id = id
            };
            return response;
        }
        
        /// <summary>
        /// Carries only the failure flag and "902::" plus the exception message; no channel, client
        /// id or message id is passed in to copy.
        /// </summary>
        public static Message BuildIISExceptionResponse(Exception ex)
        {
            Message response = new Message()
            {
                Successful = false,
                Error = ErrorCode.GenericIISException + ex.Message
            };
            return response;
        }

        /// <summary>
        /// Keeps the channel and extensions of the rejected publication beside the fixed 606 error.
        /// </summary>
        public static Message BuildPublisherNotAllowedResponse(string channel, Extensions extensions)
        {
            Message response = new Message()
            {
                Successful = false,
                Error = ErrorCode.PublisherNotAllowed,
                Channel = channel,
                Extensions = extensions
            };
            return response;
        }
		
        /// <summary>
        /// Empty-request and deserialization failures have no message to copy from, so these
        /// responses carry only the failure flag and a fixed error.
        /// </summary>
        public static Message BuildEmptyRequestResponse()
        {
            Message response = new Message()
            {
                Successful = false,
                Error = ErrorCode.EmptyRequest
            };
            return response;
        }

        public static Message BuildDeserializationFailureResponse()
        {
            Message response = new Message()
            {
                Successful = false,
                Error = ErrorCode.DeserializationFailure
            };
            return response;
        }
        
        /// <summary>
        /// A null or empty message gives the full default 609 text; otherwise the text follows the
        /// bare "609::" prefix, so "config missing" becomes "609::config missing".
        /// </summary>
        public static Message BuildNoRequestHandlerResponse(string errorMessage)
        {
            Message response = new Message()
            {
                Successful = false,
                Error = String.IsNullOrEmpty(errorMessage) ? ErrorCode.NoRequestHandler : ErrorCode.NoRequestHandlerCodePrefix + errorMessage
            };
            return response;
        }
		
		/// <summary>
		/// Reported on the connect channel with no timestamp and advice of None, so the client is
		/// told not to reconnect.
		/// </summary>
		public static Message BuildNoThreadPoolResponse(string clientId, Extensions extensions, string id)
		{
			return BuildConnectResponse(clientId, false, new BayeuxAdvice() { Reconnect = BayeuxReconnectAdvice.None }, ErrorCode.NoThreadPool, extensions, id, null);
		}
	}
}
