namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// Arguments for <see cref="Proxy.Invoke(ProxyInvokeArgs)"/>.
	/// </summary>
	public class ProxyInvokeArgs
	{
		/// <summary>
		/// Gets or sets the URL of the WebSync server to forward to; null means the on-demand URL.
		/// </summary>
		public string RequestUrl { get; set; }

		/// <summary>
		/// Gets or sets the domain key; null means the one in the request's query.
		/// </summary>
		public string DomainKey { get; set; }

		/// <summary>
		/// Gets or sets whether errors are thrown rather than written to the response.
		/// </summary>
		public bool ThrowExceptions { get; set; }

		/// <summary>
		/// Gets or sets a callback that may change the messages and domain key before they are forwarded.
		/// </summary>
		public SingleCallback<BeforeProxyArgs> OnBeforeProxy { get; set; }

		/// <summary>
		/// Gets or sets a callback that may change the request to the server before it is sent.
		/// </summary>
		public SingleCallback<ProxyArgs> OnProxy { get; set; }

		/// <summary>
		/// Gets or sets a callback that may change the server's messages before they are returned.
		/// </summary>
		public SingleCallback<AfterProxyArgs> OnAfterProxy { get; set; }
	}
}
