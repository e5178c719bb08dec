namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	#region Events

	/// <summary>
	/// Provides additional information for events raised after a publisher request completes.
	/// </summary>
	public abstract class PublisherAfterEventArgs : PublisherEventArgs
	{
		/// <summary>
		/// Filled from the response before after-event handlers run; null when the request failed.
		/// </summary>
		public Publication[] Response { get; set; }
		public int Latency { get; set; }
		public Exception Exception { get; set; }
	}

	/// <summary>
	/// Gives after-event handlers access to the args that started the operation.
	/// </summary>
	public abstract class GenericPublisherAfterEventArgs<T> : PublisherAfterEventArgs
	{
		public T OriginalArgs { get; set; }
	}

	public abstract class PublisherBeforeEventArgs : PublisherEventArgs
	{
	}

	/// <summary>
	/// Gives before-event handlers the mutable args about to be sent.
	/// </summary>
	public abstract class GenericPublisherBeforeEventArgs<T> : PublisherBeforeEventArgs
	{
		public T OriginalArgs { get; set; }
	}

	/// <summary>
	/// Arguments for the event raised after a publication.
	/// </summary>
	public class AfterPublicationArgs : GenericPublisherAfterEventArgs<PublicationArgs>
	{
	}

	/// <summary>
	/// Arguments for the event raised before a publication.
	/// </summary>
	public class BeforePublicationArgs : GenericPublisherBeforeEventArgs<PublicationArgs>
	{
	}

	#endregion
}
