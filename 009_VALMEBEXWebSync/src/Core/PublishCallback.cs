/*
 * Collects publish results for a caller. PublishCallback and PublishMultipleCallback each hold an
 * output object passed in at construction. They copy either the exception or the completed
 * publication(s) from the callback args into it, so the caller reads the outcome from that same
 * instance afterwards. PublisherSendState carries the publications being written together with the
 * caller's callback and state.
 */
using System;

namespace VALMEBEX.WebSync.Core
{
	internal class PublishOutput
	{
		public Publication PublishedPublication { get; set; }
		public Exception Exception { get; set; }
	}

	internal class PublishCallback
	{
		/// <summary>
		/// Shared with the caller, who keeps the same instance and reads it after a callback fires.
		/// </summary>
		private PublishOutput PublishOutput { get; set; }

		public PublishCallback(PublishOutput publishOutput)
		{
			this.PublishOutput = publishOutput;
		}

		public void OnException(PublicationExceptionArgs args)
		{
			this.PublishOutput.Exception = args.Exception;
		}

		public void OnComplete(PublicationCompleteArgs args)
		{
			this.PublishOutput.PublishedPublication = args.Publication;
		}
	}

	internal class PublishMultipleOutput
	{
		public Publication[] PublishedPublications { get; set; }
		public Exception Exception { get; set; }
	}

	internal class PublishMultipleCallback
	{
		private PublishMultipleOutput PublishMultipleOutput { get; set; }

		public PublishMultipleCallback(PublishMultipleOutput publishMultipleOutput)
		{
			this.PublishMultipleOutput = publishMultipleOutput;
		}

		public void OnException(PublicationExceptionArgs args)
		{
			this.PublishMultipleOutput.Exception = args.Exception;
		}

		public void OnComplete(PublicationCompleteArgs args)
		{
			this.PublishMultipleOutput.PublishedPublications = args.Publications;
		}
	}

	internal class PublisherSendState
	{
		public Publication[] WritePublications { get; set; }
		public SingleCallback<PublisherResponseArgs> Callback { get; set; }
		public object State { get; set; }
	}
}
