namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;
	using System.Web;
	using System.Globalization;

	#endregion

	/// <summary>
	/// Represents the base functionality for maintaining a WebSync HTTP connection.
	/// </summary>
	public abstract class BaseClient
	{
		#region Instance

		#region Common messages

		internal const string InvalidResponseMessage = "Invalid response received from server.";

		#endregion

		#region Properties

		/// <summary>
		/// Gets the URL of a WebSync server (typically a request.ashx file).
		/// </summary>
		public string RequestUrl { get; protected internal set; }

		/// <summary>
		/// Gets the maximum amount of time, in milliseconds, to wait for a server response.
		/// </summary>
		public int RequestTimeout { get; protected internal set; }

		/// <summary>
		/// Gets the domain name that will be sent with every request.  If left null, the domain is localhost.
		/// </summary>
		public string DomainName { get; protected internal set; }

		/// <summary>
		/// Gets or sets the maximum number of attempts to communicate with the server upon an error.
		/// </summary>
		public int Retries { get; set; }

		/// <summary>
		/// Gets an indicator controlling whether requests are run asynchronously or not.
		/// </summary>
		public bool? Synchronous { get; protected internal set; }

		/// <summary>
		/// Gets or sets a callback that's invoked at the end of each request creation (before it's actually sent to
		/// the server).  Use this to add custom request headers, etc.
		/// </summary>
		public SingleCallback<RequestCreatedArgs> OnRequestCreated { get; set; }

		internal HttpTransfer HttpTransfer { get; set; }

		internal string Source { get; set; }

		#endregion

		#region Load

		protected BaseClient(BaseClientArgs args)
		{
			// A null URL falls back to the default server; an empty string is kept as is.
			this.RequestUrl = args.RequestUrl ?? "http://sync.example/request.ashx";
			// Zero or negative timeouts fall back to 15000 ms.
			this.RequestTimeout = args.RequestTimeout > 0 ? args.RequestTimeout : 15000;
			this.DomainName = SanitizeDomainName(args.DomainName ?? "localhost");
			this.Retries = args.Retries;
			this.Synchronous = args.Synchronous;
			this.OnRequestCreated = args.OnRequestCreated;

			this.HttpTransfer = args.HttpTransfer ?? new HttpWebRequestTransfer();
			this.Source = args.Source;
		}

		#endregion

		#region Static

		/// <summary>
		/// Given an inputted domain name, sanitizes it and returns it in web-friendly (URL)
		/// form.
		/// </summary>
		/// <param name="domainName">The domain name to sanitize; if it's already in a URL form,
		/// the value will be unchanged.</param>
		/// <returns>The new domain value, in sanitized web-friendly form.</returns>
		public static string SanitizeDomainName(string domainName)
		{
			if (domainName.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
				domainName.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				// already in sanitized web-friendly form, do not need to do anything
				return domainName;
			}

			var webfriendlyDomainName = string.Format(NumberFormatInfo.InvariantInfo, "http://{0}",
				domainName);

			return webfriendlyDomainName;
		}

		/// <summary>
		/// Appends a URL query value.
		/// </summary>
		/// <param name="url">The URL to append the query value to.</param>
		/// <param name="key">The key to add as the query value (e.g. "k" in k=v).</param>
		/// <returns>The URL with the new query.</returns>
		public static string AddQueryToUrl(string url, string key)
		{
			return AddQueryToUrl(url, key, null);
		}
		
		/// <summary>
		/// Appends a URL query value.
		/// </summary>
		/// <param name="url">The URL to append the query value to.</param>
		/// <param name="key">The key to add as the query value (e.g. "k" in k=v).</param>
		/// <param name="value">The value to add as the query value (e.g. "v" in k=v).</param>
		/// <returns>The URL with the new query.</returns>
		public static string AddQueryToUrl(string url, string key, string value)
		{
			// An empty key leaves the URL unchanged, while a null value is sent as "key=".
			if (string.IsNullOrEmpty(key))
				return url;

			if (value == null)
				value = string.Empty;

			key = Uri.EscapeDataString(key);
			value = Uri.EscapeDataString(value);

			// Any "?" already present means a query exists, so the pair is joined with "&".
			url += (url.IndexOf("?", StringComparison.OrdinalIgnoreCase) == -1) ? "?" : "&";
			url += key + "=" + value;

			return url;
		}

		/// <summary>
		/// Appends the AspxAutoDetectCookieSupport querystring to a URL, but only if the querystring
		/// else hasn't already been added.
		/// </summary>
		/// <param name="url">The URL to append the querystring to.</param>
		/// <returns>The new URL.</returns>
		public static string AddCookielessAutoDetectToUrl(string url)
		{
			// Skips the append when the flag is already present, so repeated calls do not
			// duplicate it.
			if (url != null && url.IndexOf("AspxAutoDetectCookieSupport=1") != -1)
				return url;

			return AddQueryToUrl(url, "AspxAutoDetectCookieSupport", "1");
		}

		internal static Uri AbsolutizeUrl(string url)
		{
			Uri uri;

			// Relative URLs are resolved against the current ASP.NET request, so they only work
			// inside a web request.
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				// if url is relative, return new http://<request.Url.Authority>/url
				var request = HttpContext.Current == null ? null : HttpContext.Current.Request;
				if (request == null)
				    throw new ArgumentException("Relative URLs are invalid without an active HTTP context.");

				var requestUrl = HttpContext.Current.Request.Url;
				if (!Uri.TryCreate(requestUrl, url, out uri))
				    uri = new Uri(url);
			}

			return uri;
		}

		#endregion

		#region Misc

		/// <summary>
		/// Precedence: per-call value, then client setting, then asynchronous.
		/// </summary>
		internal bool CheckSynchronous(bool? synchronous)
		{
			if (synchronous.HasValue)
				return synchronous.Value;

			if (this.Synchronous.HasValue)
				return Synchronous.Value;

			return false;
		}

		#endregion

		#endregion
	}
}
