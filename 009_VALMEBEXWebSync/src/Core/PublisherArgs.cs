namespace VALMEBEX.WebSync.Core
{
	#region Using


	#endregion

	/// <summary>
	/// Provides configuration settings for a <see cref="Publisher"/> object.
	/// </summary>
	public class PublisherArgs : BaseClientArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PublisherArgs"/> class.
		/// </summary>
		public PublisherArgs() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PublisherArgs"/> class.
		/// </summary>
		/// <param name="requestUrl">The URL of a WebSync server (typically a request.ashx file).  If null, the
		/// default WebSync server will be used.</param>
		public PublisherArgs(string requestUrl)
		{
			// Default domain key used when the caller supplies none.
			this.DomainKey = "11111111-1111-1111-1111-111111111111";
			this.RequestUrl = requestUrl;
		}

		/// <summary>
		/// Gets or sets the domain key that will be used for all communication by this publisher.
		/// </summary>
		public string DomainKey { get; set; }

		/// <summary>
		/// Identifies this client type to the server through the "src" query value.
		/// </summary>
		internal override string Source { get { return "csp"; } }
	}
}
