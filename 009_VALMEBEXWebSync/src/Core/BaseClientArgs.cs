namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// Provides the configuration settings shared by <see cref="Client"/> and <see cref="Publisher"/>.
	/// </summary>
	public abstract class BaseClientArgs
	{
		/// <summary>
		/// Gets or sets the URL of a WebSync server (typically a request.ashx file).
		/// </summary>
		public string RequestUrl { get; set; }

		/// <summary>
		/// Gets or sets the maximum amount of time, in milliseconds, to wait for a server response.
		/// </summary>
		public int RequestTimeout { get; set; }

		/// <summary>
		/// Gets or sets the domain name that will be sent with every request.
		/// </summary>
		public string DomainName { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of attempts to communicate with the server upon an error.
		/// </summary>
		public int Retries { get; set; }

		/// <summary>
		/// Gets or sets an indicator controlling whether requests are run synchronously.
		/// </summary>
		public bool? Synchronous { get; set; }

		/// <summary>
		/// Gets or sets a callback that's invoked at the end of each request creation.
		/// </summary>
		public SingleCallback<RequestCreatedArgs> OnRequestCreated { get; set; }

		/// <summary>
		/// Gets or sets the HTTP transfer mechanism; null means <see cref="HttpWebRequestTransfer"/>.
		/// </summary>
		public HttpTransfer HttpTransfer { get; set; }

		/// <summary>
		/// Identifies the client type to the server through the "src" query value.
		/// </summary>
		internal virtual string Source { get { return "cs"; } }
	}
}
