/*
 * Forwards an ASP.NET request carrying messages to a remote request URL and writes the remote
 * reply into the current response. Invoke picks the target URL and checks the verb. It rebuilds
 * the query string with the domain key and takes the message payload from the query string or the
 * POST body. The OnBeforeProxy, OnProxy and OnAfterProxy hooks can rewrite the messages or the
 * outgoing request along the way. On failure, WriteError sends an Error JSON body with a status
 * code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;

namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// Provides a base implementation for server-side client proxies.
	/// </summary>
	public class Proxy
	{
		/// <summary>
		/// Invokes a proxy.
		/// </summary>
		public static void Invoke()
		{
			Invoke(new ProxyInvokeArgs());
		}

		/// <summary>
		/// Invokes a proxy.
		/// </summary>
		/// <param name="args">The proxy invokation arguments to apply.</param>
		public static void Invoke(ProxyInvokeArgs args)
		{
			var request = HttpContext.Current.Request;
			var response = HttpContext.Current.Response;
			try
			{
				string requestUrl = args.RequestUrl;
				// With no RequestUrl given, the incoming request's scheme picks the plain or the
				// SSL on-demand URL, so an HTTPS page is forwarded over HTTPS.
				if (string.IsNullOrEmpty(requestUrl))
				{
					if (request.IsSecureConnection)
					{
						requestUrl = Constants.OnDemandRequestUrlSsl;
					}
					else
					{
						requestUrl = Constants.OnDemandRequestUrl;
					}
				}

				if (request.HttpMethod != "GET" && request.HttpMethod != "POST")
				{
					WriteError(response, 405, "Invalid method specified. Please use GET or POST.");
					return;
				}

				Dictionary<string, string> queryStringItems = new Dictionary<string, string>();
				// Copies every query parameter except key, which is matched case-insensitively; a
				// key value only fills args.DomainKey when the caller left it empty, so an
				// explicit DomainKey wins.
				foreach (string queryStringName in request.QueryString)
				{
					if (string.Compare(queryStringName, "key", true) == 0)
					{
						if (string.IsNullOrEmpty(args.DomainKey))
						{
							args.DomainKey = request.QueryString[queryStringName];
						}
					}
					else
					{
						queryStringItems[queryStringName] = request.QueryString[queryStringName];
					}
				}

				// removeQueryString records that the messages arrived in the query string; it
				// later decides whether they are re-sent as a query parameter or written to the
				// forwarded body. message is checked before messages.
				bool removeQueryString = false;
				string content = request.QueryString["message"];
				if (!string.IsNullOrEmpty(content))
				{
					removeQueryString = true;
					queryStringItems.Remove("message");
				}
				else
				{
					content = request.QueryString["messages"];
					if (!string.IsNullOrEmpty(content))
					{
						removeQueryString = true;
						queryStringItems.Remove("messages");
					}
				}

				// A GET must carry its messages in the query string; only a POST falls back to
				// reading the request body.
				if (!removeQueryString)
				{
					if (request.HttpMethod == "GET")
					{
						WriteError(response, 400, "Verb type GET was used, but GET parameters were invalid.");
						return;
					}

					using (Stream requestStream = request.InputStream)
					{
						using (StreamReader requestReader = new StreamReader(requestStream))
						{
							content = requestReader.ReadToEnd();
						}
					}
				}

				if (string.IsNullOrEmpty(content))
				{
					WriteError(response, 400, "No messages were found in the client request.");
					return;
				}

				// The hook sees parsed messages; whatever it leaves in Messages is serialized back
				// into content, and it may also replace the domain key used below.
				if (args.OnBeforeProxy != null)
				{
					var messages = Message.FromJsonMultiple(content);
					var beforeProxyArgs = new BeforeProxyArgs { HttpContext = HttpContext.Current, DomainKey = args.DomainKey, Messages = messages };
					args.OnBeforeProxy(beforeProxyArgs);
					content = Message.ToJsonMultiple(beforeProxyArgs.Messages);
					args.DomainKey = beforeProxyArgs.DomainKey;
				}

				// Query-string payloads are re-added under the single name message, whichever of
				// message or messages they arrived as.
				if (removeQueryString)
				{
					queryStringItems["message"] = content;
				}

				if (args.DomainKey != null)
				{
					queryStringItems["key"] = args.DomainKey;
				}

				List<string> queryStringParameters = new List<string>();
				foreach (KeyValuePair<string, string> queryStringItem in queryStringItems)
				{
					queryStringParameters.Add(HttpUtility.UrlEncode(queryStringItem.Key) + "=" + HttpUtility.UrlEncode(queryStringItem.Value));
				}

				string queryStringData = string.Join("&", queryStringParameters.ToArray());
				// Example: a URL that already holds ?a=1 gets &key=..., a bare URL gets ?key=...;
				// with no parameters at all the URL is left unchanged.
				if (!string.IsNullOrEmpty(queryStringData))
				{
					if (requestUrl.Contains("?"))
					{
						requestUrl = requestUrl + '&';
					}
					else
					{
						requestUrl = requestUrl + '?';
					}
					requestUrl = requestUrl + queryStringData;
				}

				Uri serverUri = BaseClient.AbsolutizeUrl(requestUrl);
				HttpWebRequest serverRequest = WebRequest.Create(serverUri) as HttpWebRequest;
				// The verb, content type and user agent mirror the client request, so the remote
				// end sees the same method and body format.
				serverRequest.KeepAlive = false;
				serverRequest.Method = request.HttpMethod;
				serverRequest.Accept = "*/*";
				serverRequest.UserAgent = request.UserAgent + " WebSync Proxy";
				if (request.UrlReferrer != null)
				{
					serverRequest.Referer = request.UrlReferrer.ToString();
				}
				if (!string.IsNullOrEmpty(request.Headers["referring-domain"]))
				{
					serverRequest.Headers.Add("referring-domain", request.Headers["referring-domain"]);
				}
				serverRequest.ContentType = request.ContentType;

				// OnProxy runs before the body is written, while headers on serverRequest can
				// still be changed.
				if (args.OnProxy != null)
				{
					args.OnProxy(new ProxyArgs() { HttpContext = HttpContext.Current, ServerRequest = serverRequest, DomainKey = args.DomainKey });
				}

				if (!removeQueryString)
				{
					using (Stream serverRequestStream = serverRequest.GetRequestStream())
					{
						using (StreamWriter serverRequestWriter = new StreamWriter(serverRequestStream))
						{
							serverRequestWriter.Write(content);
						}
					}
				}

				// The remote content type is copied to the response, and OnAfterProxy only runs
				// when the reply is non-empty.
				HttpWebResponse serverResponse = serverRequest.GetResponse() as HttpWebResponse;
				response.ContentType = serverResponse.ContentType;
				using (Stream serverResponseStream = serverResponse.GetResponseStream())
				{
					using (StreamReader serverResponseReader = new StreamReader(serverResponseStream))
					{
						string responseData = serverResponseReader.ReadToEnd();
						if (!string.IsNullOrEmpty(responseData) && args.OnAfterProxy != null)
						{
							var messages = Message.FromJsonMultiple(responseData);
							var afterProxyArgs = new AfterProxyArgs { HttpContext = HttpContext.Current, DomainKey = args.DomainKey, Messages = messages };
							args.OnAfterProxy(afterProxyArgs);
							responseData = Message.ToJsonMultiple(afterProxyArgs.Messages);
						}
						response.Write(responseData);
					}
				}
			}
			catch (Exception e)
			{
				// ThreadAbortException is rethrown untouched; in classic ASP.NET Response.End
				// raises it, so the End inside WriteError is not turned into a 500.
				if (e.GetType() == typeof(System.Threading.ThreadAbortException))
					throw;
				if (args.ThrowExceptions)
					throw;
				WriteError(response, 500, e.Message);
			}
		}

		/// <summary>
		/// Sends an Error carrying the message under the error property with the given status code,
		/// then ends the response so nothing else is written.
		/// </summary>
		private static void WriteError(HttpResponse response, int code, string message)
		{
			Error error = new Error { Message = message };
			response.StatusCode = code;
			response.Write(error.ToJson());
			response.End();
		}
	}
}
