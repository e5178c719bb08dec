/*
 * Turns an HTTP request into Bayeux messages or publications. It reads JSON from the query string
 * first and from a POST body otherwise. It sorts the JSON into one of the two kinds and converts
 * the results into the core Message and Publication types.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server
{
	public static class RequestParser
	{
		/// <summary>
		/// Both outputs start null and stay null when nothing of that kind was found; at most one
		/// of them is filled, and the flag returned is the Bayeux parse's.
		/// </summary>
		public static bool DeserializeIncoming(HttpRequestBase request, out Message[] messages, out Publication[] publications)
		{
			messages = null;
			publications = null;

			BayeuxMessage[] bayeuxMessages;
			BayeuxPublication[] bayeuxPublications;
            
			// deserialize incoming messages
			bool success = DeserializeIncomingBayeux(request, out bayeuxMessages, out bayeuxPublications);

			if (bayeuxMessages != null)
			{
				messages = new Message[bayeuxMessages.Length];
				for (int i = 0; i < bayeuxMessages.Length; i++)
					messages[i] = Message.FromBayeux(bayeuxMessages[i]);
			}
			
			if (bayeuxPublications != null)
			{
				publications = new Publication[bayeuxPublications.Length];
				for (int i = 0; i < bayeuxPublications.Length; i++)
					publications[i] = Publication.FromBayeux(bayeuxPublications[i]);
			}
			
			return success;
		}
		
		internal static bool DeserializeIncomingBayeux(HttpRequestBase request, out BayeuxMessage[] messages, out BayeuxPublication[] publications)
		{
            messages = null;
            publications = null;
			
			// Internet Explorer may have cached the publish request from a previous HandleRequest call.
			// In this case, we need to populate the message and publication from the query.
			string json = request.QueryString["message"] ?? request.QueryString["messages"];
			if (!String.IsNullOrEmpty(json))
			{
				messages = BayeuxMessage.FromJsonMultiple(json);
				return messages != null && messages.Length > 0;
			}
			else 
			{
				json = request.QueryString["publication"] ?? request.QueryString["publications"];
				if (!String.IsNullOrEmpty(json))
				{
					publications = BayeuxPublication.FromJsonMultiple(json);
					return publications != null && publications.Length > 0;
				}
			}
			
			// With no query payload, only a POST (matched ignoring case) has a body to read; any
			// other method returns false.
			if (String.Compare(request.HttpMethod, "post", true) == 0)
				json = new StreamReader(request.InputStream).ReadToEnd();
			else
				return false;
            
			// parse JSON into dynamic object in preparation for building a message
	        BayeuxMessage[] incomingMessages = BayeuxMessage.FromJsonMultiple(json);
			
			if (incomingMessages == null || incomingMessages.Length == 0)
				return false;
            
			// Only the first item decides the kind: a meta channel or a client id marks the whole
			// batch as messages, and otherwise every item becomes a publication, so a body like
			// [{"channel":"/chat"}] is read as a publication.
			if (BayeuxMetaChannels.IsMeta(incomingMessages[0].Channel) || !String.IsNullOrEmpty(incomingMessages[0].ClientId))
				messages = incomingMessages;
			else
				publications = BayeuxPublication.FromMessages(incomingMessages);
            
			return true;
		}
	}
}
