namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System.Net;
	using System.Web;

	#endregion

	/// <summary>
	/// Contains the request a proxy is about to send to the server.
	/// </summary>
	public class ProxyArgs
	{
		public HttpContext HttpContext { get; internal set; }
		public string DomainKey { get; internal set; }
		public HttpWebRequest ServerRequest { get; internal set; }
	}

	/// <summary>
	/// Contains the messages a proxy is about to forward; handlers may replace them and the domain key.
	/// </summary>
	public class BeforeProxyArgs
	{
		public HttpContext HttpContext { get; internal set; }
		public string DomainKey { get; set; }
		public Message[] Messages { get; set; }
	}

	/// <summary>
	/// Contains the messages the server returned; handlers may replace them.
	/// </summary>
	public class AfterProxyArgs : BeforeProxyArgs
	{
	}
}
