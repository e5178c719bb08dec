namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;
	using System.IO;
	using System.Net;
	using System.IO.Compression;
	using System.Threading;
	using System.Web;

	#endregion

	/// <summary>
	/// Represents a HTTP transfer mechanism that utilizes the System.Net.HttpWebRequest object.
	/// </summary>
	public class HttpWebRequestTransfer : HttpTransfer
	{
		#region Instance

		/// <summary>
		/// Releases resources held by the transfer; nothing is held by this implementation.
		/// </summary>
		public override void Shutdown()
		{
			// nothing to do here
		}

		/// <summary>
		/// Called when a timeout has occured while sending an HTTP connection.
		/// </summary>
		/// <param name="state">A <see cref="State"/> object.</param>
		private void RequestTimeoutCallback(Object state)
		{
			// Runs on the watchdog's timer when the timeout elapses.
			var s = (State) state;

			try
			{
				s.Request.Abort();
				// Aborted is set only when Abort succeeds; the async callbacks use it to treat the
				// attempt as timed out.
				s.Aborted = true;
			}
			catch (Exception)
			{
				// unfortunately HttpWebRequest is prone to randomly raising exceptions here, so
				// just ignore it...don't worry, the callback will still fire later, we just have
				// to wait instead of getting in here and hijacking it early
			}
		}

		#endregion

		#region Static

		private static HttpWebRequest CreateRequest(SendContentArgs args)
		{
			if (args.SupportCookielessAutoDetect)
				args.Url = BaseClient.AddCookielessAutoDetectToUrl(args.Url);

			var request = (HttpWebRequest) WebRequest.Create(args.Url);
			request.Method = "POST";
			request.ContentType = args.WriteContentType;
			request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");

			// Skipping 100-Continue and Nagle avoids extra round-trip and batching delays on small
			// POST bodies.
			request.ServicePoint.Expect100Continue = false;
			request.ServicePoint.UseNagleAlgorithm = false;

			// Used to supply the domain to the polling engine (there isn't another header that supplies this)
			request.Referer = args.Referrer;

			if (args.OnRequestCreated != null)
			{
				args.OnRequestCreated(new RequestCreatedArgs
				{
					Sender = args.Sender,
					Request = request
				});
			}

			return request;
		}

		#endregion

		#region Request sending

		/// <summary>
		/// Sends the content described by the arguments, synchronously or asynchronously.
		/// </summary>
		/// <param name="args">The content and settings of the request.</param>
		public override void SendContent(SendContentArgs args)
		{
			var state = new State();
			state.Args = args;
			// Starts at -1 because every attempt increments first, making the first attempt number
			// 0.
			state.Attempt = -1;

			// The asynchronous method assumes POST because it calls the CreateRequest method to
			// instantiate it, rather than being context sensitive.

			if (args.Synchronous)
			{
				// Attempt to send the request N times
				string readContent = null;
				// Runs Retries + 1 attempts in all; Retries = 2 means three tries.
				for (var i = 0; i <= args.Retries; i++)
				{
					state.Attempt += 1;

					try
					{
						// Instantiate the request
						state.Request = CreateRequest(args);
					}
					catch (Exception e)
					{
						// A failure creating the request is not retried.
						Finish(args, new ReceiveContentArgs {Exception = e});
						return;
					}

					try
					{
						// Start the HTTP timeout watchdog
						args.StartWatchdog(RequestTimeoutCallback, state);

						// Fetch the request stream
						var iar = state.Request.BeginGetRequestStream(null, null);

						using (Stream stream = state.Request.EndGetRequestStream(iar))
						using (var sw = new StreamWriter(stream))
						{
							sw.Write(args.WriteContent);
						}

						// Read the response
						iar = state.Request.BeginGetResponse(null, null);

						using (var response = (HttpWebResponse)state.Request.EndGetResponse(iar))
						{
							var responseStream = response.GetResponseStream();

							// Decompression follows the server's Content-Encoding, matching the
							// gzip,deflate offered in the request.
							var contentEncoding = response.ContentEncoding.ToLower();
							if (contentEncoding.Contains("gzip"))
								responseStream = new GZipStream(responseStream, CompressionMode.Decompress);
							else if (contentEncoding.Contains("deflate"))
								responseStream = new DeflateStream(responseStream, CompressionMode.Decompress);

							using (var sr = new StreamReader(responseStream))
							{
								readContent = sr.ReadToEnd();
							}

							responseStream.Close();
						}

						// Stop the HTTP timeout watchdog
						args.StopWatchdog();

						// Operation OK
						break;
					}
					catch (Exception e)
					{
						// Stop the HTTP timeout watchdog
						args.StopWatchdog();

						// Request error, exit the try loop if the max retries has been attempted
						if ((i == args.Retries) || (args.WatchdogTriggeredManually))
						{
							Finish(args, new ReceiveContentArgs {Exception = e});
							return;
						}
					}
				}

				// Reached only after a break on success, so readContent holds the response body.
				Finish(args, new ReceiveContentArgs {ReadContent = readContent});
			}
			else
			{
				StartAsyncRequest(state);
			}
		}

		private void StartAsyncRequest(State state)
		{
			// Cleared on each attempt so an abort of the previous request does not mark the new
			// one.
			state.Aborted = false;
			state.Attempt += 1;

			try
			{
				// Instantiate the request
				state.Request = CreateRequest(state.Args);
			}
			catch (Exception e)
			{
				Finish(state.Args, new ReceiveContentArgs {Exception = e});
				return;
			}

			try
			{
				// Start the HTTP timeout watchdog
				state.Args.StartWatchdog(RequestTimeoutCallback, state);

				// Get the request stream
				state.Request.BeginGetRequestStream(EndGetRequestStream, state);
			}
			catch (Exception e)
			{
				// Stop the HTTP timeout watchdog
				state.Args.StopWatchdog();

				// Retry or exit
				if ((state.Attempt == state.Args.Retries) || (state.Args.WatchdogTriggeredManually))
					Finish(state.Args, new ReceiveContentArgs {Exception = e});
				else
					StartAsyncRequest(state);
			}
		}

		/// <summary>
		/// Called at the end of the asynchronous GetRequestStream method.  This class is no longer
		/// instantiated with any contextual information (e.g. the request object, etc) and must use
		/// the AsyncState object to glean this information when required.
		/// </summary>
		/// <param name="asyncResult">The IAsyncResult object that was passed into
		/// BeginGetRequestStream during request sending.</param>
		private void EndGetRequestStream(IAsyncResult asyncResult)
		{
			var state = (asyncResult.AsyncState as State);

			// Can this even occur? Timeout caught in the watchdog and attempted to abort here?
			if (state.Aborted)
			{
				// The request was aborted by the timeout, so this completion is treated as a
				// failed attempt.
				state.Args.StopWatchdog();

				// Retry or exit
				if ((state.Attempt == state.Args.Retries) || (state.Args.WatchdogTriggeredManually))
					Finish(state.Args, new ReceiveContentArgs {Exception = new Exception("Request aborted by timeout.")});
				else
					StartAsyncRequest(state);
			}
			else
			{
				try
				{
					// Get the request stream
					using (Stream stream = state.Request.EndGetRequestStream(asyncResult))
					using (var sw = new StreamWriter(stream))
					{
						sw.Write(state.Args.WriteContent);
					}

					// Get the response stream
					state.Request.BeginGetResponse(EndGetResponse, state);
				}
				catch (Exception e)
				{
					// Stop the HTTP timeout watchdog
					state.Args.StopWatchdog();

					// Retry or exit
					if ((state.Attempt == state.Args.Retries) || (state.Args.WatchdogTriggeredManually))
					{
						Finish(state.Args, new ReceiveContentArgs {Exception = e});
					}
					else
					{
						StartAsyncRequest(state);
					}
				}
			}
		}

		/// <summary>
		/// Called at the end of the asynchronous GetResponse method.  This class is no longer
		/// instantiated with any contextual information (e.g. the request object, etc) and must use
		/// the AsyncState object to glean this information when required.
		/// </summary>
		/// <param name="asyncResult">The IAsyncResult object that was passed into
		/// BeginGetResponse during request sending.</param>
		private void EndGetResponse(IAsyncResult asyncResult)
		{
			var state = (asyncResult.AsyncState as State);

			var readContent = default(string);

			// Can this even occur? Timeout caught in the watchdog and attempted to abort here?
			if (state.Aborted)
			{
				state.Args.StopWatchdog();

				// Retry or exit
				if ((state.Attempt == state.Args.Retries) || (state.Args.WatchdogTriggeredManually))
					Finish(state.Args, new ReceiveContentArgs {Exception = new Exception("Request aborted by timeout.")});
				else
					StartAsyncRequest(state);
			}
			else
			{
				try
				{
					// Read the response
					using (var response = (HttpWebResponse) state.Request.EndGetResponse(asyncResult))
					{
						var responseStream = response.GetResponseStream();

						var contentEncoding = response.ContentEncoding.ToLower();
						if (contentEncoding.Contains("gzip"))
							responseStream = new GZipStream(responseStream, CompressionMode.Decompress);
						else if (contentEncoding.Contains("deflate"))
							responseStream = new DeflateStream(responseStream, CompressionMode.Decompress);
						
						using (var sr = new StreamReader(responseStream))
						{
							readContent = sr.ReadToEnd();
						}

						responseStream.Close();
					}

					// Stop the HTTP timeout watchdog
					state.Args.StopWatchdog();

					// Finish!
					Finish(state.Args, new ReceiveContentArgs {ReadContent = readContent});
				}
				catch (Exception e)
				{
					// Stop the HTTP timeout watchdog
					state.Args.StopWatchdog();

					if ((state.Attempt == state.Args.Retries) || (state.Args.WatchdogTriggeredManually))
					{
						Finish(state.Args, new ReceiveContentArgs {Exception = e});
					}
					else
					{
						StartAsyncRequest(state);
					}
				}
			}
		}

		/// <summary>
		/// All outcomes go through HttpTransfer.Respond, which delivers them to the sender's
		/// callback.
		/// </summary>
		private static void Finish(SendContentArgs sargs, ReceiveContentArgs rargs)
		{
			HttpTransfer.Respond(sargs, rargs);
		}

		#region State

		/// <summary>
		/// Carried as AsyncState through each asynchronous step, and reused across retries of one
		/// send.
		/// </summary>
		private class State
		{
			public SendContentArgs Args { get; set; }
			public HttpWebRequest Request { get; set; }
			public int Attempt { get; set; }
			public bool Aborted { get; set; }
		}

		#endregion

		#endregion
	}
}
