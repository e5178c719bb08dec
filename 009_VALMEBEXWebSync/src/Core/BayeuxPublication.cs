/*
 * Turns publications into JSON and back through BayeuxSerializer, which writes and reads only the
 * fields shared with messages. It also converts publications to and from BayeuxMessage by copying
 * those shared fields with CopyTo. Message-only fields such as ClientId or Advice are dropped when
 * going to a publication.
 */
namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// The wire form of a publication: a Bayeux message with only the shared fields.
	/// </summary>
	internal class BayeuxPublication : BayeuxBaseMessage
	{
		public static string ToJson(BayeuxPublication publication)
		{
			return BayeuxSerializer.SerializePublication(publication);
		}

		public static BayeuxPublication FromJson(string publicationJson)
		{
			return BayeuxSerializer.DeserializePublication(publicationJson);
		}

		public static string ToJsonMultiple(BayeuxPublication[] publications)
		{
			return BayeuxSerializer.SerializePublicationArray(publications);
		}

		public static BayeuxPublication[] FromJsonMultiple(string publicationsJson)
		{
			return BayeuxSerializer.DeserializePublicationArray(publicationsJson);
		}

		public static BayeuxMessage ToMessage(BayeuxPublication publication)
		{
			// The new message gets the six shared fields; its own fields, such as Id and Advice,
			// stay null.
			return publication.CopyTo(new BayeuxMessage());
		}

		public static BayeuxPublication FromMessage(BayeuxMessage message)
		{
			return message.CopyTo(new BayeuxPublication());
		}

		public static BayeuxMessage[] ToMessages(BayeuxPublication[] publications)
		{
			return Array.ConvertAll(publications, ToMessage);
		}

		public static BayeuxPublication[] FromMessages(BayeuxMessage[] messages)
		{
			return Array.ConvertAll(messages, FromMessage);
		}
	}
}
