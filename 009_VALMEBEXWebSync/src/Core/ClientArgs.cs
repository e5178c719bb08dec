namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// Provides configuration settings for a <see cref="Client"/> object.
	/// </summary>
	public class ClientArgs : BaseClientArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientArgs"/> class.
		/// </summary>
		public ClientArgs()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ClientArgs"/> class.
		/// </summary>
		/// <param name="requestUrl">The URL of a WebSync server (typically a request.ashx file).</param>
		public ClientArgs(string requestUrl)
		{
			this.RequestUrl = requestUrl;
		}

		/// <summary>
		/// Gets or sets the domain key authorization token.
		/// </summary>
		public string DomainKey { get; set; }

		/// <summary>
		/// Gets or sets the URL to which the long-running (streaming) requests are made.
		/// </summary>
		public string StreamRequestUrl { get; set; }

		/// <summary>
		/// Gets or sets the millisecond window within which a streaming request must time out.
		/// </summary>
		public int StreamRequestTimeout { get; set; }

		/// <summary>
		/// Gets or sets whether to ignore the Bayeux 'interval' advice received from the server.
		/// </summary>
		public bool IgnoreBayeuxIntervalAdvice { get; set; }

		/// <summary>
		/// Gets or sets the token sent with every request.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// Gets or sets the HTTP transfer mechanism used only for the streaming connection.
		/// </summary>
		public HttpTransfer StreamHttpTransfer { get; set; }
	}
}
