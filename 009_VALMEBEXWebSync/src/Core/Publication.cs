namespace VALMEBEX.WebSync.Core
{
	#region Using

	#endregion

	/// <summary>
	/// Represents a printer-friendly (HTML, JS) Bayeux message.
	/// </summary>
	public class Publication : BaseMessage
	{
		#region Static

		#region Json

		/// <summary>
		/// Converts the publication to JSON.
		/// </summary>
		/// <returns>The publication encoded as JSON.</returns>
		public string ToJson()
		{
			return ToJson(this);
		}

		/// <summary>
		/// Converts a publication to JSON.
		/// </summary>
		/// <param name="publication">The publication to convert to JSON.</param>
		/// <returns>The publication encoded as JSON.</returns>
		public static string ToJson(Publication publication)
		{
			return BayeuxPublication.ToJson(ToBayeux(publication));
		}

		/// <summary>
		/// Converts JSON to a new instance of a publication.
		/// </summary>
		public static Publication FromJson(string publicationJson)
		{
			return FromBayeux(BayeuxPublication.FromJson(publicationJson));
		}

		/// <summary>
		/// Converts an array of publications to JSON.
		/// </summary>
		/// <param name="publications">The publications to convert to JSON.</param>
		/// <returns>The publications encoded as JSON.</returns>
		public static string ToJsonMultiple(Publication[] publications)
		{
			return BayeuxPublication.ToJsonMultiple(ToBayeuxMultiple(publications));
		}

		/// <summary>
		/// Converts JSON to an array of new instances of publications.
		/// </summary>
		public static Publication[] FromJsonMultiple(string publicationJsons)
		{
			return FromBayeuxMultiple(BayeuxPublication.FromJsonMultiple(publicationJsons));
		}

		#endregion

		#region Conversion

		/// <summary>
		/// Extensions are written only when there is at least one, so an empty set yields no ext
		/// field at all.
		/// </summary>
		internal static BayeuxPublication ToBayeux(Publication publication)
		{
			return new BayeuxPublication
			{
				Channel = publication.Channel,
				Data = publication.DataJson,
				Error = publication.Error,
				Successful = publication.Successful,
				Timestamp = BayeuxBaseMessage.ConvertDateTimeToString(publication.Timestamp),
				Ext = (publication.Extensions.Count > 0 ? publication.Extensions.ToJson() : null)
			};
		}

		/// <summary>
		/// Builds a fresh object from the server copy; fields not present in the JSON keep their
		/// defaults.
		/// </summary>
		internal static Publication FromBayeux(BayeuxPublication bayeuxPublication)
		{
			return new Publication
			{
				Channel = bayeuxPublication.Channel,
				DataJson = bayeuxPublication.Data,
				Successful = bayeuxPublication.Successful,
				Timestamp = BayeuxBaseMessage.ConvertStringToDateTime(bayeuxPublication.Timestamp),
				Extensions = VALMEBEX.WebSync.Core.Extensions.FromJson(bayeuxPublication.Ext),
				Error = bayeuxPublication.Error
			};
		}

		/// <summary>
		/// Order is kept index for index, so result i corresponds to input i.
		/// </summary>
		internal static BayeuxPublication[] ToBayeuxMultiple(Publication[] publications)
		{
			var bayeuxPublications = new BayeuxPublication[publications.Length];

			for (var i = 0; i < publications.Length; i++)
			{
				bayeuxPublications[i] = ToBayeux(publications[i]);
			}

			return bayeuxPublications;
		}

		/// <summary>
		/// Throws if the input array is null, as Length is read directly.
		/// </summary>
		internal static Publication[] FromBayeuxMultiple(BayeuxPublication[] bayeuxPublications)
		{
			var publications = new Publication[bayeuxPublications.Length];

			for (var i = 0; i < bayeuxPublications.Length; i++)
			{
				publications[i] = FromBayeux(bayeuxPublications[i]);
			}

			return publications;
		}

		#endregion

		#region Compatibility shifters

		/// <summary>
		/// Message and Publication share the Bayeux form, so conversion goes through it in both
		/// directions.
		/// </summary>
		internal static Message ToMessage(Publication publication)
		{
			return Message.FromBayeux(BayeuxPublication.ToMessage(ToBayeux(publication)));
		}

		internal static Publication FromMessage(Message message)
		{
			return FromBayeux(BayeuxPublication.FromMessage(Message.ToBayeux(message)));
		}

		internal static Message[] ToMessages(Publication[] publications)
		{
			return Message.FromBayeuxMultiple(BayeuxPublication.ToMessages(ToBayeuxMultiple(publications)));
		}

		internal static Publication[] FromMessages(Message[] messages)
		{
			return FromBayeuxMultiple(BayeuxPublication.FromMessages(Message.ToBayeuxMultiple(messages)));
		}

		#endregion

		#endregion
	}
}
