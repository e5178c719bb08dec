namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Contains the outcome of sending content to a server.
	/// </summary>
	public class ReceiveContentArgs
	{
		/// <summary>
		/// Gets or sets the content read from the response.
		/// </summary>
		public string ReadContent { get; set; }

		/// <summary>
		/// Gets or sets the exception that made the request fail, if any.
		/// </summary>
		public Exception Exception { get; set; }

		/// <summary>
		/// Gets the arguments the content was sent with.
		/// </summary>
		public SendContentArgs SendArgs { get; internal set; }

		/// <summary>
		/// Gets the sender's state object from <see cref="SendContentArgs.State"/>.
		/// </summary>
		public object State { get; internal set; }

		/// <summary>
		/// Gets the milliseconds from sending to the response.
		/// </summary>
		public int Latency { get; internal set; }
	}
}
