/*
 * Dispatches incoming Bayeux-style HTTP requests and server-side calls through one shared pipeline
 * of validation, user event handlers and a storage Provider. BeginRequest deserializes a request
 * body, answers load-balancer probes and direct publications, and handles a handshake or connect
 * on its own. Otherwise it groups runs of same-typed messages into calls such as Bind or Publish.
 * Each operation goes through HandleSingleRequest or HandleMultipleRequests, which check that the
 * client exists, fire the before event, run a processor delegate that calls the Provider, then
 * fire the after event. Event handlers come from methods registered into a static table keyed by
 * event mask and run synchronously or on the thread pool. EndRequest serializes the collected
 * responses unless the request already wrote its own body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using VALMEBEX.WebSync.Core;
using VALMEBEX.WebSync.Server.Providers;
using VALMEBEX.WebSync.Server.Threads;
using VALMEBEX.WebSync.Utilities;

namespace VALMEBEX.WebSync.Server
{
	/// <summary>
	/// Each instance holds one Provider, but the event-handler table is static, so handlers
	/// registered through any instance apply to all of them.
	/// </summary>
	internal class RequestManager : Manager
	{
		#region Variables

		/// <summary>
		/// Maps an EventType mask to the List&lt;WebSyncEventMethodInfo&gt; registered under it;
		/// FireEvent merges every list whose mask covers the fired event.
		/// </summary>
		private static Hashtable EventMethodInfosMapping = new Hashtable();
		/// <summary>
		/// Connection types this server offers. A handshake succeeds only if the client lists at
		/// least one of them, and the negotiated result keeps this array's order.
		/// </summary>
		private static BayeuxConnectionType[] SupportedConnectionTypes = new BayeuxConnectionType[] { BayeuxConnectionType.LongPolling, BayeuxConnectionType.CallbackPolling };

		private static string BayeuxVersion = "1.0";

		/// <summary>
		/// Read from configuration once, when the instance is created, and sent to clients in every
		/// successful handshake response.
		/// </summary>
		private int ReconnectInterval = Config.Current.Server.ReconnectInterval;

		private Provider Provider;

		#endregion

		#region Properties

		/// <summary>
		/// When false, BeginRequest rejects every publication posted directly over HTTP, adding one
		/// publisher-not-allowed response per publication.
		/// </summary>
		internal bool HttpDirectPublish { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Throws ArgumentNullException on a null provider, because every processor method calls
		/// it. It also hands RegisterEventMethod to Manager.CacheMethods as the callback for each
		/// method that call supplies, which fills the shared event table.
		/// </summary>
		internal RequestManager(Provider provider)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}

			Provider = provider;
			HttpDirectPublish = false;

			Manager.CacheMethods(delegate(MethodInfo methodInfo)
			{
				RegisterEventMethod(methodInfo);
			});
		}

		#endregion

		#region Async Handlers

		/// <summary>
		/// Completes asyncResult on every path except a connect that passes the thread-pool and
		/// keep-alive checks, where it returns without calling SetCompleted after queuing the wait.
		/// If any publications were parsed, messages in the same body are not processed at all.
		/// </summary>
		internal void BeginRequest(AsyncResult asyncResult)
		{
			Message[] messages = null;
			Publication[] publications = null;

			// Validate and deserialize the data.
			if (!RequestParser.DeserializeIncoming(asyncResult.Context.Request, out messages, out publications))
			{
				// Test for load balancer.
				if (asyncResult.Context.Request.HttpMethod == "GET" && string.IsNullOrEmpty(asyncResult.Context.Request.Url.Query))
				{
					// AsyncState true tells EndRequest to skip SendResponse, because the body
					// was already written directly.
					asyncResult.AsyncState = true;

					// The body is the plain text OK rather than a JSON message array.
					OutputWriter.Write(asyncResult.Context, "OK");
					asyncResult.SetCompleted();
				}
				else
				{
					// Any other unparseable request gets a single deserialization-failure message,
					// which EndRequest serializes later.
					asyncResult.AddMessageToResult(MessageUtility.BuildDeserializationFailureResponse());
					asyncResult.SetCompleted();
				}

				return;
			}

			// Validate the content.
			if (messages == null && publications == null)
			{
				// Parsing succeeded but produced neither messages nor publications.
				asyncResult.AddMessageToResult(MessageUtility.BuildEmptyRequestResponse());
				asyncResult.SetCompleted();
				return;
			}

			// Test for a direct publisher push.
			if (publications != null)
			{
				if (!HttpDirectPublish)
				{
					foreach (Publication publication in publications)
					{
						// One rejection per publication, each carrying that publication's channel
						// and extensions so the publisher can match the replies.
						asyncResult.AddMessageToResult(MessageUtility.BuildPublisherNotAllowedResponse(publication.Channel, publication.Extensions));
					}
					asyncResult.SetCompleted();
					return;
				}
				else
				{
					foreach (Publication publication in publications)
					{
						// Each publication is stamped with the server's UTC receive time before it
						// is published.
						publication.Timestamp = DateTime.UtcNow;
					}

					PublisherPublish(publications, asyncResult);
					// Set because PublisherPublish may have written a JSON array straight to the
					// response, so EndRequest must not write again. When all publications succeed,
					// nothing is written and the body stays empty.
					asyncResult.AsyncState = true;
					asyncResult.SetCompleted();
					return;
				}
			}

			// Handle handshake and connect requests up front since each will connect on behalf of the parent client.
			foreach (Message message in messages)
			{
				// When the batch holds no handshake or connect, this pre-pass stamps every
				// message's Timestamp. The dispatch loop below therefore sees timestamps already
				// set.
				RequestType type = MessageUtility.DetectRequestType(message);

				message.Timestamp = DateTime.UtcNow;

				if (type == RequestType.Handshake)
				{
					// The first handshake found ends the request; any other messages in the same
					// batch get no response.
					ClientHandshake(message, asyncResult);
					asyncResult.SetCompleted();
					return;
				}
				else if (type == RequestType.Connect)
				{
					// ClientConnect completes asyncResult itself on failure. On success it leaves
					// the request open for a worker thread, so SetCompleted must not be called
					// here.
					ClientConnect(message, asyncResult);
					return;
				}
			}

			// Loop through the requests and send them to the methods that handle each.
			for (int i = 0; i < messages.Length; i++)
			{
				Message message = messages[i];

				// A message without an explicit Successful flag is treated as successful. Event
				// handlers and the failure checks therefore see true unless a handler sets false.
				if (message.Successful == null)
				{
					message.Successful = true;
				}

				RequestType type = MessageUtility.DetectRequestType(message);

				switch (type)
				{
					case RequestType.Handshake:
						{
							// Ignore.  We handle this above because it must connect.
							break;
						}
					case RequestType.Connect:
						{
							// Ignore.  We handle this above because it is so resource hungry.
							break;
						}
					case RequestType.Disconnect:
						{
							ClientDisconnect(message, asyncResult);
							break;
						}
					case RequestType.Bind:
					case RequestType.Unbind:
					case RequestType.Subscribe:
					case RequestType.Unsubscribe:
					case RequestType.Publish:
						{
							// Get a set of requests of the same type.
							List<Message> sameRequests = new List<Message>();

							// Consumes the run of consecutive messages sharing this type, starting
							// at the current one. For types [Subscribe, Subscribe, Publish], the
							// run is the first two: i reaches 2, is stepped back to 1, and the
							// outer loop's i++ lands on Publish. A run reaching the end leaves i
							// at Length, so the outer loop stops.
							for (; i < messages.Length; i++)
							{
								if (MessageUtility.DetectRequestType(messages[i]) == type)
								{
									sameRequests.Add(messages[i]);
								}
								else
								{
									i--;
									break;
								}
							}

							// Same-typed messages that are not consecutive form separate runs and
							// therefore separate calls. Each call appends its responses in batch
							// order.
							switch (type)
							{
								case RequestType.Bind:
									{
										ClientBind(sameRequests.ToArray(), asyncResult);
										break;
									}
								case RequestType.Unbind:
									{
										ClientUnbind(sameRequests.ToArray(), asyncResult);
										break;
									}
								case RequestType.Subscribe:
									{
										ClientSubscribe(sameRequests.ToArray(), asyncResult);
										break;
									}
								case RequestType.Unsubscribe:
									{
										ClientUnsubscribe(sameRequests.ToArray(), asyncResult);
										break;
									}
								case RequestType.Publish:
									{
										ClientPublish(sameRequests.ToArray(), asyncResult);
										break;
									}
							}

							break;
						}
					default:
						{
							// Unknown types are only logged; no response message is added for
							// them.
							Log.Error("Unknown request type: " + Enum.GetName(typeof(RequestType), type));
							break;
						}
				}
			}

			asyncResult.SetCompleted();
		}

		/// <summary>
		/// The host calls this when the async operation ends. The result must be the AsyncResult
		/// created for this request, or the cast throws InvalidCastException.
		/// </summary>
		internal static void EndRequest(IAsyncResult result)
		{
			AsyncResult asyncResult = (AsyncResult)result;

			// Only requests that did not write their own output (AsyncState true) are serialized
			// here; the host's extra data, which Mono passes non-null, counts as not written.
			if (!Equals(asyncResult.AsyncState, true))
			{
				// Write the results to the output stream.
				asyncResult.SendResponse();
			}
		}

		#endregion

		#region Common Methods

		/// <summary>
		/// Returns null when the client id is present and the Provider accepts the keep-alive for
		/// this client and domain key. Otherwise it returns an invalid-client-id response; callers
		/// treat null as success.
		/// </summary>
		private Message KeepAlive(Message request, string domainKey)
		{
			// Server generated requests will not send a client id.
			if (string.IsNullOrEmpty(request.ClientId))
			{
				return MessageUtility.BuildInvalidClientIdResponse(request.ClientId, request.Channel, request.Extensions, request.Id);
			}

			// Keep the client alive.
			if (!Provider._KeepClientAlive(new ClientIdentity(request.ClientId, domainKey)))
			{
				return MessageUtility.BuildInvalidClientIdResponse(request.ClientId, request.Channel, request.Extensions, request.Id);
			}

			return null;
		}

		/// <summary>
		/// Slot i of the returned array is null when requests[i] passed, or holds its error
		/// response. The out arrays are filled at the same indices with that client's bound records
		/// and subscribed channels.
		/// </summary>
		private Message[] VerifyExists(Message[] requests, string domainKey, out BoundRecords[] boundRecordsArray, out SubscribedChannels[] subscribedChannelsArray)
		{
			Message[] outputs = new Message[requests.Length];

			boundRecordsArray = new BoundRecords[requests.Length];
			subscribedChannelsArray = new SubscribedChannels[requests.Length];

			for (int i = 0; i < requests.Length; i++)
			{
				outputs[i] = VerifyExists(requests[i], domainKey, out boundRecordsArray[i], out subscribedChannelsArray[i]);
			}

			return outputs;
		}

		/// <summary>
		/// Returns null when the client exists, with boundRecords and subscribedChannels filled by
		/// the Provider. An empty client id fails before the Provider is asked, and both outs are
		/// then null.
		/// </summary>
		private Message VerifyExists(Message request, string domainKey, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
		{
			// Server generated requests will not send a client id.
			if (string.IsNullOrEmpty(request.ClientId))
			{
				boundRecords = null;
				subscribedChannels = null;
				return MessageUtility.BuildInvalidClientIdResponse(request.ClientId, request.Channel, request.Extensions, request.Id);
			}

			// Verify that the client exists.
			if (!Provider._VerifyClientExists(new ClientIdentity(request.ClientId, domainKey), out boundRecords, out subscribedChannels))
			{
				return MessageUtility.BuildInvalidClientIdResponse(request.ClientId, request.Channel, request.Extensions, request.Id);
			}

			return null;
		}

		/// <summary>
		/// Drops null records and records with an empty Key, keeping the order of the rest. A null
		/// list becomes an empty one, so processors can read Count without a null check.
		/// </summary>
		private static List<Record> ValidateRecords(List<Record> records)
		{
			List<Record> outputs = new List<Record>();

			if (records == null)
			{
				return new List<Record>();
			}

			foreach (Record record in records)
			{
				if (record != null && !string.IsNullOrEmpty(record.Key))
				{
					outputs.Add(record);
				}
			}

			return outputs;
		}

		/// <summary>
		/// Keeps only non-empty channels that start with '/' and are not meta channels. For
		/// ["/news", "news", ""] the result is ["/news"]. A null list becomes empty, which the
		/// processors answer as a successful no-op.
		/// </summary>
		private static List<string> ValidateChannels(List<string> channels)
		{
			List<string> outputs = new List<string>();

			if (channels == null)
			{
				return new List<string>();
			}

			foreach (string channel in channels)
			{
				if (string.IsNullOrEmpty(channel) || BayeuxMetaChannels.IsMeta(channel) || channel[0] != '/')
				{
					continue;
				}

				outputs.Add(channel);
			}

			return outputs;
		}

		#endregion

		#region Server Methods

		/// <summary>
		/// Runs a bind for server-side code through the same pipeline clients use, with a null
		/// HttpContext. Event handlers may rewrite domainKey, which is passed back by ref. Returns
		/// null when the single response carries no Binding.
		/// </summary>
		internal Record[] ServerBind(string clientId, Record[] records, ref string domainKey)
		{
			Message[] requests = new Message[] { new Message() { Channel = "/meta/bind", ClientId = clientId, Binding = records.ToList(), Timestamp = DateTime.UtcNow } };

			Message[] responses = Bind(EventSource.Server, null, ref requests, ref domainKey);
			Message response = responses[0];

			if (response.Binding == null)
			{
				return null;
			}

			return response.Binding.ToArray();
		}

		/// <summary>
		/// Mirror of ServerBind for unbinding: the single response's Binding becomes the result, or
		/// null if it has none.
		/// </summary>
		internal Record[] ServerUnbind(string clientId, Record[] records, ref string domainKey)
		{
			Message[] requests = new Message[] { new Message() { Channel = "/meta/unbind", ClientId = clientId, Binding = records.ToList(), Timestamp = DateTime.UtcNow } };

			Message[] responses = Unbind(EventSource.Server, null, ref requests, ref domainKey);
			Message response = responses[0];

			if (response.Binding == null)
			{
				return null;
			}

			return response.Binding.ToArray();
		}

		/// <summary>
		/// Subscribes on behalf of server code. The returned channels are those the response
		/// reports, after ValidateChannels has dropped malformed entries.
		/// </summary>
		internal string[] ServerSubscribe(string clientId, string[] channels, ref string domainKey)
		{
			Message[] requests = new Message[] { new Message() { Channel = "/meta/subscribe", ClientId = clientId, Subscription = channels.ToList(), Timestamp = DateTime.UtcNow } };

			Message[] responses = Subscribe(EventSource.Server, null, ref requests, ref domainKey);
			Message response = responses[0];

			if (response.Subscription == null)
			{
				return null;
			}

			return response.Subscription.ToArray();
		}

		/// <summary>
		/// Mirror of ServerSubscribe: returns the channels the single unsubscribe response reports,
		/// or null if it has none.
		/// </summary>
		internal string[] ServerUnsubscribe(string clientId, string[] channels, ref string domainKey)
		{
			Message[] requests = new Message[] { new Message() { Channel = "/meta/unsubscribe", ClientId = clientId, Subscription = channels.ToList(), Timestamp = DateTime.UtcNow } };

			Message[] responses = Unsubscribe(EventSource.Server, null, ref requests, ref domainKey);
			Message response = responses[0];

			if (response.Subscription == null)
			{
				return null;
			}

			return response.Subscription.ToArray();
		}

		/// <summary>
		/// Every publication is stamped with the current UTC time. Publish verifies clients only
		/// for EventSource.Client, so server publishes need no connected client behind them.
		/// </summary>
		internal Publication[] ServerPublish(Publication[] publications, ref string domainKey)
		{
			Message[] requests = Publication.ToMessages(publications);

			foreach (Message request in requests)
			{
				request.Timestamp = DateTime.UtcNow;
			}

			Message[] responses = Publish(EventSource.Server, null, ref requests, ref domainKey);

			return Publication.FromMessages(responses);
		}

		#endregion

		#region Publisher Methods

		/// <summary>
		/// Publishes publications posted directly over HTTP as EventSource.Publisher, also without
		/// a client-existence check. Any domain key rewritten by event handlers is not written back
		/// to asyncResult.
		/// </summary>
		private void PublisherPublish(Publication[] publications, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;
			Message[] requests = Publication.ToMessages(publications);

			Message[] responses = Publish(EventSource.Publisher, asyncResult.Context, ref requests, ref domainKey);

			publications = Publication.FromMessages(responses);

			// If every request did not complete successfully then add the simplified responses to the output.
			if(publications.Count(x => x.Successful != null && x.Successful.Value) != publications.Length)
			{
				// Reached only if at least one publication failed. Three publications with one
				// failure write a JSON array of all three results, while three successes write
				// nothing.
				string[] responseData = Array.ConvertAll(publications, x => x.ToJson());
				asyncResult.Context.Response.Write("[" + string.Join(",", responseData) + "]");
			}
		}

		#endregion

		#region Client Methods

		/// <summary>
		/// Event handlers may rewrite domainKey, so the new value is copied back to asyncResult.
		/// The Client* methods below follow the same pattern.
		/// </summary>
		private void ClientHandshake(Message request, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message response = Handshake(EventSource.Client, asyncResult.Context, ref request, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessageToResult(response);
		}

		private void ClientDisconnect(Message request, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message response = Disconnect(EventSource.Client, asyncResult.Context, ref request, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessageToResult(response);
		}

		/// <summary>
		/// Each Client* batch method receives the whole run of same-typed messages and appends
		/// their responses in request order.
		/// </summary>
		private void ClientBind(Message[] requests, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message[] responses = Bind(EventSource.Client, asyncResult.Context, ref requests, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessagesToResult(responses);
		}

		private void ClientUnbind(Message[] requests, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message[] responses = Unbind(EventSource.Client, asyncResult.Context, ref requests, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessagesToResult(responses);
		}

		private void ClientSubscribe(Message[] requests, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message[] responses = Subscribe(EventSource.Client, asyncResult.Context, ref requests, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessagesToResult(responses);
		}

		private void ClientUnsubscribe(Message[] requests, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message[] responses = Unsubscribe(EventSource.Client, asyncResult.Context, ref requests, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessagesToResult(responses);
		}

		private void ClientPublish(Message[] requests, AsyncResult asyncResult)
		{
			string domainKey = asyncResult.DomainKey;

			Message[] responses = Publish(EventSource.Client, asyncResult.Context, ref requests, ref domainKey);
			asyncResult.DomainKey = domainKey;

			asyncResult.AddMessagesToResult(responses);
		}

		/// <summary>
		/// Fails fast when Provider.IdleThread is null, because the long-held wait depends on the
		/// provider's worker threads.
		/// </summary>
		private void ClientConnect(Message request, AsyncResult asyncResult)
		{
			// Ensure that the thread pool is available.
			if (Provider.IdleThread == null)
			{
				Log.Error("An attempt was made to establish a long-held connection, but the thread pool has not been initialized.  Verify that your handlers are correctly defined in web.config.");
				asyncResult.AddMessageToResult(MessageUtility.BuildNoThreadPoolResponse(request.ClientId, request.Extensions, request.Id));
				asyncResult.SetCompleted();
				return;
			}

			// Keep the client alive.
			Message response = KeepAlive(request, asyncResult.DomainKey);

			// Test if the response was not null.
			if (response != null)
			{
				// Any response from KeepAlive is an error, such as an unknown or empty client id.
				asyncResult.AddMessageToResult(response);
				asyncResult.SetCompleted();
				return;
			}

			// Queues the connection request so one of the worker threads can wait for a response.
			try
			{
				// BeginRequest's pre-pass stamped this request's Timestamp before calling
				// ClientConnect, so .Value has a value here.
				WaitRequest waitRequest = new WaitRequest(request.ClientId, asyncResult, request.Id, request.Timestamp.Value);
				Provider.QueueWaitRequest(waitRequest);
			}
			catch (Exception exception)
			{
				Log.Error("Unknown connect error.", exception);
			}
		}

		#endregion

		#region Base Methods

		/// <summary>
		/// Runs one request through verification, the before event, the processor and the after
		/// event. It returns early with the verification error, with an event-failure response when
		/// a before handler set Successful to false, or with an exception response when the
		/// processor throws; the after event is then skipped. The processor sees any request and
		/// domainKey that the before event replaced.
		/// </summary>
		private Message HandleSingleRequest(EventSource eventSource, EventType before, EventType after, HttpContextBase context, bool verifyExists, ref Message request, ref string domainKey, RequestProcessor process)
		{
			// Verify that the message is valid.
			BoundRecords boundRecords;
			SubscribedChannels subscribedChannels;
			Message response;

			if (verifyExists)
			{
				response = VerifyExists(request, domainKey, out boundRecords, out subscribedChannels);

				// Test if the message was invalid.
				if (response != null)
				{
					return response;
				}
			}
			else
			{
				// Without verification, as for a handshake whose client does not exist yet,
				// handlers and the processor get empty collections instead of nulls.
				boundRecords = new BoundRecords();
				subscribedChannels = new SubscribedChannels();
				response = null;
			}

			// Allow the user to before-do things.
			FireEvent(before, eventSource, context, boundRecords, subscribedChannels, ref request, ref domainKey);

			// Test if the event failed.
			if (request.Successful != null && request.Successful.Value == false)
			{
				// The error text is whatever the handler left in request.Error, or the generic
				// text FireEvent fills in.
				return MessageUtility.BuildEventFailureResponse(request.ClientId, request.Channel, request.Extensions, request.Id, request.Error);
			}

			// Service the request.
			try
			{
				response = process(request, boundRecords, subscribedChannels, domainKey, context);
			}
			catch (Exception exception)
			{
				Log.Error("An exception was encountered while handling the request.", exception);
				return MessageUtility.BuildExceptionResponse(request.ClientId, request.Channel, request.Extensions, request.Id, exception);
			}

			// Allow the user to after-do things.
			FireEvent(after, eventSource, context, boundRecords, subscribedChannels, ref response, ref domainKey);

			// Return the response.
			return response;
		}

		/// <summary>
		/// Batch form of HandleSingleRequest. Slots in responses that stay null after verification
		/// mark good requests; only those pass through the before event, and only responses with
		/// Successful true pass through the after event. Each event gets one compacted array, so
		/// handlers run once per batch, with the first request's bound records and channels.
		/// </summary>
		private Message[] HandleMultipleRequests(EventSource eventSource, EventType before, EventType after, HttpContextBase context, bool verifyExists, ref Message[] requests, ref string domainKey, RequestProcessor process)
		{
			// Verify that the messages are valid.
			BoundRecords[] boundRecordsArray;
			SubscribedChannels[] subscribedChannelsArray;
			Message[] responses;

			int i;

			if (verifyExists)
			{
				responses = VerifyExists(requests, domainKey, out boundRecordsArray, out subscribedChannelsArray);
			}
			else
			{
				// Without verification every slot starts null, so every request counts as good.
				boundRecordsArray = new BoundRecords[requests.Length];
				subscribedChannelsArray = new SubscribedChannels[requests.Length];

				for (i = 0; i < requests.Length; i++)
				{
					boundRecordsArray[i] = new BoundRecords();
					subscribedChannelsArray[i] = new SubscribedChannels();
				}

				responses = new Message[requests.Length];
			}

			// Get the good requests.
			Message[] goodRequests = new Message[responses.Count(x => x == null)];

			if (goodRequests.Length > 0)
			{
				// Allow the user to before-do things.
				int k = 0;

				for (i = 0; i < responses.Length; i++)
				{
					if (responses[i] == null)
					{
						// Compacts the good requests in order. With verification results [error,
						// null, null], goodRequests holds requests[1] and requests[2].
						goodRequests[k++] = requests[i];
					}
				}

				FireEvent(before, eventSource, context, boundRecordsArray[0], subscribedChannelsArray[0], ref goodRequests, ref domainKey);

				int m = 0;

				for (i = 0; i < responses.Length; i++)
				{
					if (responses[i] == null)
					{
						// Copies any handler replacements back to their original positions; m
						// walks goodRequests in the same order k filled it.
						requests[i] = goodRequests[m++];
					}
				}
			}

			// Service the requests.
			for (i = 0; i < requests.Length; i++)
			{
				Message request = requests[i];
				Message response = responses[i];

				if (response == null)
				{
					// Test if the event failed.
					Boolean? successful = request.Successful;
					// A before handler rejected this message, so it gets an event-failure response
					// and the processor is skipped.
					if (successful != null && successful.Value == false)
					{
						responses[i] = MessageUtility.BuildEventFailureResponse(request.ClientId, request.Channel, request.Extensions, request.Id, request.Error);
						continue;
					}

					try
					{
						// Each message is processed with its own bound records and channels,
						// unlike the batch events.
						responses[i] = process(request, boundRecordsArray[i], subscribedChannelsArray[i], domainKey, context);
					}
					catch (Exception exception)
					{
						Log.Error("Unknown request handling error.", exception);
						// A throwing processor affects only its own slot; the rest of the batch
						// continues.
						responses[i] = MessageUtility.BuildExceptionResponse(request.ClientId, request.Channel, request.Extensions, request.Id, exception);
					}
				}
			}

			// Get the successful response messages.
			Message[] goodResponses = new Message[responses.Count(x => x.Successful != null && x.Successful.Value)];

			// Allow the user to after-do things.
			if (goodResponses.Length > 0)
			{
				// Same compact, fire and restore pattern as the before event, now over successful
				// responses. Failed responses are returned without being shown to after handlers.
				int k = 0;

				for (i = 0; i < responses.Length; i++)
				{
					if (responses[i].Successful != null && responses[i].Successful.Value)
					{
						goodResponses[k++] = responses[i];
					}
				}

				FireEvent(after, eventSource, context, boundRecordsArray[0], subscribedChannelsArray[0], ref goodResponses, ref domainKey);

				int m = 0;

				for (i = 0; i < responses.Length; i++)
				{
					if (responses[i].Successful != null && responses[i].Successful.Value)
					{
						responses[i] = goodResponses[m++];
					}
				}
			}

			// Return the responses.
			return responses;
		}

		/// <summary>
		/// Rejects any domain key other than the one fixed value, with error 608, before anything
		/// else runs. Passing false for verifyExists admits a client that has no id yet. The before
		/// and after events use the connect event types.
		/// </summary>
		private Message Handshake(EventSource eventSource, HttpContextBase context, ref Message request, ref string domainKey)
		{
			if (domainKey != "11111111-1111-1111-1111-111111111111")
			{
				Log.Warn("Invalid domain key.");
				return MessageUtility.BuildUnsuccessfulHandshakeResponse("608::Invalid domain key. The Community Edition is limited to the default domain key.", request.Extensions, request.Id, null, null, null, request.Timestamp);
			}

			// Check that we have enough capacity to handle another client.
			int clientCount = GetClientCount(domainKey);

			if (clientCount > Int32.MaxValue)
			{
				Log.Warn("Client limit reached.");
				return MessageUtility.BuildUnsuccessfulHandshakeResponse("607::User limit reached. Limit is 2,147,483,647 concurrent users.", request.Extensions, request.Id, null, null, null, request.Timestamp);
			}

			return HandleSingleRequest(eventSource, EventType.BeforeConnect, EventType.AfterConnect, context, false, ref request, ref domainKey, HandshakeProcessor);
		}

		/// <summary>
		/// Intersects the server's connection types with the client's list; a client offering only
		/// [CallbackPolling] gets [CallbackPolling], and no overlap fails with 702. A missing list
		/// throws, which HandleSingleRequest turns into an exception response. On success the
		/// Provider creates the client id sent back.
		/// </summary>
		private Message HandshakeProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Check that the connection type was correctly passed.
			if (request.SupportedConnectionTypes == null)
			{
				throw new ArgumentException("Request is missing required supportedConnectionTypes property.");
			}

			// Get the common connection types.
			BayeuxConnectionType[] connectionTypes = SupportedConnectionTypes.Intersect(request.SupportedConnectionTypes).ToArray();

			if (connectionTypes.Length == 0)
			{
				return MessageUtility.BuildUnsuccessfulHandshakeResponse("702::A common connection type could not be negotiated.", request.Extensions, request.Id, null, null, null, request.Timestamp);
			}

			// Connect the user.
			string clientId;
			if (!Provider._ConnectClient(domainKey, out clientId))
			{
				return MessageUtility.BuildUnsuccessfulHandshakeResponse("701::The handshake could not be completed.", request.Extensions, request.Id, null, null, null, request.Timestamp);
			}

			// Write the final response.
			return MessageUtility.BuildSuccessfulHandshakeResponse(clientId, connectionTypes.ToArray(), BayeuxVersion, request.Extensions, request.Id, null, ReconnectInterval, request.Timestamp);
		}

		private Message Disconnect(EventSource eventSource, HttpContextBase context, ref Message request, ref string domainKey)
		{
			// Service the request.
			return HandleSingleRequest(eventSource, EventType.BeforeDisconnect, EventType.AfterDisconnect, context, true, ref request, ref domainKey, DisconnectProcessor);
		}

		/// <summary>
		/// Disconnects the client. If it had subscriptions, read during verification, it then fires
		/// forced BeforeUnsubscribe and AfterUnsubscribe events with a synthetic unsubscribe of
		/// every channel, so handlers see the implicit unsubscription. The event results are not
		/// checked, and a provider failure returns 751 before any event fires.
		/// </summary>
		private Message DisconnectProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Disconnect the client.
			if (!Provider._DisconnectClient(new ClientIdentity(request.ClientId, domainKey)))
			{
				return MessageUtility.BuildDisconnectResponse(request.ClientId, false, "751::The client could not be disconnected.", request.Extensions, request.Id, request.Timestamp);
			}

			// Test if there were any subscribed channels.
			if (subscribedChannels != null && subscribedChannels.Count > 0)
			{
				// Unsubscribe any channels from this client, and let the user know.
				Message message = new Message()
				{
					Channel = "/meta/unsubscribe",
					ClientId = request.ClientId,
					Subscription = subscribedChannels.ToList(),
					Successful = true,
					Extensions = request.Extensions,
					Timestamp = request.Timestamp
				};

				FireEvent(EventType.BeforeUnsubscribe, EventSource.Client, context, boundRecords, subscribedChannels, ref message, ref domainKey, true);

				Message response = MessageUtility.BuildUnsubscribeResponse(message.ClientId, subscribedChannels.ToArray(), true, null, null, message.Extensions, null, message.Timestamp);

				FireEvent(EventType.AfterUnsubscribe, EventSource.Client, context, boundRecords, subscribedChannels, ref response, ref domainKey, true);
			}

			return MessageUtility.BuildDisconnectResponse(request.ClientId, true, null, request.Extensions, request.Id, request.Timestamp);
		}

		/// <summary>
		/// Bindings are sanitized before verification, so processors and event handlers only see
		/// records that have a key.
		/// </summary>
		private Message[] Bind(EventSource eventSource, HttpContextBase context, ref Message[] requests, ref string domainKey)
		{
			// Validate the incoming data.
			foreach (Message request in requests)
			{
				request.Binding = ValidateRecords(request.Binding);
			}

			// Service the requests.
			return HandleMultipleRequests(eventSource, EventType.BeforeBind, EventType.AfterBind, context, true, ref requests, ref domainKey, BindProcessor);
		}

		/// <summary>
		/// An empty binding after sanitizing is answered as a success without calling the Provider.
		/// Otherwise the response lists the records the Provider reports as bound, and a null or
		/// empty result fails with 761.
		/// </summary>
		private Message BindProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Verify that there are records in this request.
			if (request.Binding.Count == 0)
			{
				return MessageUtility.BuildBindResponse(request.ClientId, request.Binding.ToArray(), true, null, null, request.Extensions, request.Id, request.Timestamp);
			}

			// Create a bound record and add it to the provider database.
			Record[] recordsBound = Provider._BindClient(new ClientIdentity(request.ClientId, domainKey), request.Binding.ToArray());
			if (recordsBound == null || recordsBound.Length == 0)
			{
				return MessageUtility.BuildBindResponse(request.ClientId, null, false, null, "761::The record(s) could not be bound.", request.Extensions, request.Id, request.Timestamp);
			}

			return MessageUtility.BuildBindResponse(request.ClientId, recordsBound, true, null, null, request.Extensions, request.Id, request.Timestamp);
		}

		private Message[] Unbind(EventSource eventSource, HttpContextBase context, ref Message[] requests, ref string domainKey)
		{
			// Validate the incoming data.
			foreach (Message request in requests)
			{
				request.Binding = ValidateRecords(request.Binding);
			}

			// Service the requests.
			return HandleMultipleRequests(eventSource, EventType.BeforeUnbind, EventType.AfterUnbind, context, true, ref requests, ref domainKey, UnbindProcessor);
		}

		/// <summary>
		/// Same shape as BindProcessor: empty input succeeds without a Provider call, and a null or
		/// empty Provider result fails with 771.
		/// </summary>
		private Message UnbindProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Verify there are records in this request.
			if (request.Binding.Count == 0)
			{
				return MessageUtility.BuildUnbindResponse(request.ClientId, request.Binding.ToArray(), true, null, null, request.Extensions, request.Id, request.Timestamp);
			}

			// Remove the bound records from the provider database.
			Record[] recordsUnbound = Provider._UnbindClient(new ClientIdentity(request.ClientId, domainKey), request.Binding.ToArray());

			if (recordsUnbound == null || recordsUnbound.Length == 0)
			{
				return MessageUtility.BuildUnbindResponse(request.ClientId, null, false, null, "771::The record(s) could not be unbound.", request.Extensions, request.Id, request.Timestamp);
			}

			return MessageUtility.BuildUnbindResponse(request.ClientId, recordsUnbound, true, null, null, request.Extensions, request.Id, request.Timestamp);
		}

		/// <summary>
		/// Channels are filtered by ValidateChannels first, so meta channels and names without a
		/// leading slash never reach the Provider.
		/// </summary>
		private Message[] Subscribe(EventSource eventSource, HttpContextBase context, ref Message[] requests, ref string domainKey)
		{
			// Validate the incoming data.
			foreach (Message request in requests)
			{
				request.Subscription = ValidateChannels(request.Subscription);
			}

			// Service the requests.
			return HandleMultipleRequests(eventSource, EventType.BeforeSubscribe, EventType.AfterSubscribe, context, true, ref requests, ref domainKey, SubscribeProcessor);
		}

		/// <summary>
		/// An empty subscription after filtering succeeds as a no-op. Otherwise the response echoes
		/// the channels the Provider reports as subscribed, or fails with 721 when there are none.
		/// </summary>
		private Message SubscribeProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Verify that there are channels in this request.
			if (request.Subscription.Count == 0)
			{
				return MessageUtility.BuildSubscribeResponse(request.ClientId, request.Subscription.ToArray(), true, null, null, request.Extensions, request.Id, request.Timestamp);
			}

			// Subscribe the client.
			string[] channels = Provider._SubscribeClient(new ClientIdentity(request.ClientId, domainKey), request.Subscription.ToArray());
			if (channels == null || channels.Length == 0)
			{
				return MessageUtility.BuildSubscribeResponse(request.ClientId, null, false, null, "721::The channel(s) could not be subscribed.", request.Extensions, request.Id, request.Timestamp);
			}

			return MessageUtility.BuildSubscribeResponse(request.ClientId, channels, true, null, null, request.Extensions, request.Id, request.Timestamp);
		}

		private Message[] Unsubscribe(EventSource eventSource, HttpContextBase context, ref Message[] requests, ref string domainKey)
		{
			// Validate the incoming data.
			foreach (Message request in requests)
			{
				request.Subscription = ValidateChannels(request.Subscription);
			}

			return HandleMultipleRequests(eventSource, EventType.BeforeUnsubscribe, EventType.AfterUnsubscribe, context, true, ref requests, ref domainKey, UnsubscribeProcessor);
		}

		/// <summary>
		/// An empty list succeeds without a Provider call. Otherwise the response echoes the
		/// channels the Provider reports as removed, or fails with 741 when there are none.
		/// </summary>
		private Message UnsubscribeProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Verify that there are channels in this request.
			if (request.Subscription.Count == 0)
			{
				return MessageUtility.BuildUnsubscribeResponse(request.ClientId, request.Subscription.ToArray(), true, null, null, request.Extensions, request.Id, request.Timestamp);
			}

			// Unsubscribe the client.
			string[] channels = Provider._UnsubscribeClient(new ClientIdentity(request.ClientId, domainKey), request.Subscription.ToArray());
			if (channels == null || channels.Length == 0)
			{
				return MessageUtility.BuildUnsubscribeResponse(request.ClientId, null, false, null, "741::The channel(s) could not be unsubscribed.", request.Extensions, request.Id, request.Timestamp);
			}

			return MessageUtility.BuildUnsubscribeResponse(request.ClientId, channels, true, null, null, request.Extensions, request.Id, request.Timestamp);
		}

		/// <summary>
		/// Only client publishes are checked against existing clients. Server and publisher sources
		/// skip verification and therefore get empty bound records.
		/// </summary>
		private Message[] Publish(EventSource eventSource, HttpContextBase context, ref Message[] requests, ref string domainKey)
		{
			// Service the requests.
			return HandleMultipleRequests(eventSource, EventType.BeforePublish, EventType.AfterPublish, context, (eventSource == EventSource.Client), ref requests, ref domainKey, PublishProcessor);
		}

		/// <summary>
		/// Wraps the data in a deliver message carrying the publisher's bound records and client
		/// id, then hands it to the Provider with the PublishToSelf setting. A success response
		/// echoes DataJson; a failure returns 731 without it.
		/// </summary>
		private Message PublishProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context)
		{
			// Publish the data to the clients.
			bool result = Provider._PublishMessage(MessageUtility.BuildDeliverResponse(request.Channel, request.DataJson, null, null, boundRecords, null, request.Id, request.Timestamp, request.ClientId), new ClientIdentity(request.ClientId, domainKey), Config.Current.Server.PublishToSelf);
			if (!result)
			{
				return MessageUtility.BuildPublishResponse(request.Channel, false, null, "731::The data could not be published.", request.ClientId, request.Extensions, request.Id, null, request.Timestamp);
			}

			return MessageUtility.BuildPublishResponse(request.Channel, true, null, null, request.ClientId, request.Extensions, request.Id, request.DataJson, request.Timestamp);
		}

		#endregion

		#region Event Methods

		/// <summary>
		/// Registers methodInfo through Manager.RegisterMethod, passing RegisterEventMethodCallback
		/// to file the handler; the bool comes from that call.
		/// </summary>
		internal static bool RegisterEventMethod(MethodInfo methodInfo)
		{
			return Manager.RegisterMethod<WebSyncEventAttribute, WebSyncEventArgs>(methodInfo, "WebSync event", new RegisterMethodCallback<WebSyncEventAttribute>(RegisterEventMethodCallback));
		}

		/// <summary>
		/// Builds the handler entry, including a cached invoker, and files it under
		/// attribute.EventType. A method already present under that key, compared with
		/// IsEquivalent, is not added again, so registering twice leaves one entry.
		/// </summary>
		private static void RegisterEventMethodCallback(WebSyncEventAttribute attribute, MethodInfo methodInfo)
		{
			WebSyncEventMethodInfo info = new WebSyncEventMethodInfo();
			info.Execution = attribute.Execution;
			info.EventType = attribute.EventType;
			info.Priority = attribute.Priority;
			info.MethodInvoker = DynamicCalls.GetMethodInvoker(methodInfo);
			info.MethodInfo = methodInfo;

			// Add the event to the mapping table.
			List<WebSyncEventMethodInfo> infos;
			if (EventMethodInfosMapping[attribute.EventType] != null)
			{
				infos = EventMethodInfosMapping[attribute.EventType] as List<WebSyncEventMethodInfo>;
			}
			else
			{
				infos = new List<WebSyncEventMethodInfo>();
				EventMethodInfosMapping[attribute.EventType] = infos;
			}

			if (!infos.Any(x => x.MethodInfo.IsEquivalent(info.MethodInfo)))
			{
				if (Log.IsDebugEnabled)
				{
					Log.DebugFormat("Found event method, {0}.", info.MethodInfo);
				}

				infos.Add(info);
			}
		}

		internal static bool UnregisterEventMethod(MethodInfo methodInfo)
		{
			return Manager.UnregisterMethod<WebSyncEventAttribute>(methodInfo, new UnregisterMethodCallback<WebSyncEventAttribute>(UnregisterEventMethodCallback));
		}

		/// <summary>
		/// Removes entries under attribute.EventType whose method, execution, event type and
		/// priority all match, and adds the number removed to the running count.
		/// </summary>
		private static void UnregisterEventMethodCallback(WebSyncEventAttribute attribute, MethodInfo methodInfo, ref int removed)
		{
			if (EventMethodInfosMapping[attribute.EventType] != null)
			{
				List<WebSyncEventMethodInfo> infos = EventMethodInfosMapping[attribute.EventType] as List<WebSyncEventMethodInfo>;

				removed += infos.RemoveAll(info => info.MethodInfo == methodInfo && info.Execution == attribute.Execution && info.EventType == attribute.EventType && info.Priority == attribute.Priority);
			}
		}

		internal static void FireEvent(EventType eventType, EventSource source, HttpContextBase context, BoundRecords boundRecords, SubscribedChannels subscribedChannels, ref Message message, ref string domainKey)
		{
			FireEvent(eventType, source, context, boundRecords, subscribedChannels, ref message, ref domainKey, false);
		}

		/// <summary>
		/// Wraps the message in a one-element array and copies element 0 back afterwards, so a
		/// handler that replaces args.Messages[0] replaces the caller's message.
		/// </summary>
		internal static void FireEvent(EventType eventType, EventSource source, HttpContextBase context, BoundRecords boundRecords, SubscribedChannels subscribedChannels, ref Message message, ref string domainKey, bool forced)
		{
			Message[] messages = new Message[] { message };
			FireEvent(eventType, source, context, boundRecords, subscribedChannels, ref messages, ref domainKey, forced);
			message = messages[0];
		}

		internal static void FireEvent(EventType eventType, EventSource source, HttpContextBase context, BoundRecords boundRecords, SubscribedChannels subscribedChannels, ref Message[] messages, ref string domainKey)
		{
			FireEvent(eventType, source, context, boundRecords, subscribedChannels, ref messages, ref domainKey, false);
		}

		/// <summary>
		/// Collects handlers from every table key whose bits include all bits of eventType, so a
		/// handler registered under a combined mask runs for each event in it. Synchronous handlers
		/// run on the calling thread and may change messages and args.DomainKey. Fire-and-forget
		/// handlers are queued afterwards with the same args object.
		/// </summary>
		internal static void FireEvent(EventType eventType, EventSource source, HttpContextBase context, BoundRecords boundRecords, SubscribedChannels subscribedChannels, ref Message[] messages, ref string domainKey, bool forced)
		{
			List<WebSyncEventMethodInfo> infos = null;

			foreach (EventType eventMask in EventMethodInfosMapping.Keys)
			{
				if ((eventMask & eventType) == eventType)
				{
					if (infos == null)
					{
						infos = new List<WebSyncEventMethodInfo>();
					}

					infos.AddRange(EventMethodInfosMapping[eventMask] as List<WebSyncEventMethodInfo>);
				}
			}

			// With no matching handlers, domainKey is returned unchanged and is not upper-cased.
			if (infos == null || infos.Count == 0)
			{
				return;
			}

			// Sort the events in the list from highest priority to lowest, as some events need to be fired before others.
			infos.Sort(delegate(WebSyncEventMethodInfo x, WebSyncEventMethodInfo y)
			{
				return x.Priority.CompareTo(y.Priority);
			});

			// Setup the event arguments.
			WebSyncEventArgs args = new WebSyncEventArgs();
			args.EventType = eventType;
			args.Messages = messages;
			args.Source = source;
			args.Forced = forced;
			args.HttpContext = context;
			args.DomainKey = domainKey;

			// Client details come from the first message only, paired with the bound records and
			// channels the caller passed; with no client id, args.Client stays unset.
			if (!string.IsNullOrEmpty(messages[0].ClientId))
			{
				args.Client = new WebSyncClient() { Id = messages[0].ClientId, DomainKey = domainKey, BoundRecords = boundRecords, SubscribedChannels = subscribedChannels };
			}

			// Loop through each event.
			FireAndForgetEvents fireAndForget = null;

			foreach (WebSyncEventMethodInfo info in infos)
			{
				// Test if this method is fire-and-forget.
				if (info.Execution == Execution.FireAndForget)
				{
					if (fireAndForget == null)
					{
						fireAndForget = new FireAndForgetEvents() { Args = args, Infos = new List<WebSyncEventMethodInfo>() };
					}

					fireAndForget.Infos.Add(info);
					continue;
				}

				// Fire the event.
				try
				{
					// Handlers are invoked with a null target and the arguments (null, args),
					// matching a static method that takes a sender and the event args.
					info.MethodInvoker(null, new object[] { null, args });
				}
				catch (Exception exception)
				{
					// One failing handler marks every message in the batch failed with its
					// exception text, and later handlers still run.
					foreach (Message message in args.Messages)
					{
						// Attempt to user friendlify stacktrace output.
						try
						{
							message.Error = string.Format("An unhandled exception was thrown by method {0} in declaring type {1}. ({2})", info.MethodInfo.Name, info.MethodInfo.DeclaringType.FullName, exception.Message);
						}
						catch (Exception)
						{
							message.Error = string.Format("An unhandled exception was thrown by a user-defined method. ({0})", exception.Message);
						}

						message.Successful = false;
					}

					Log.Error(string.Format("Unknown error while firing {0} method (normal) for {1} event.", info.MethodInfo.Name, Enum.GetName(typeof(EventType), eventType)), exception);
				}
			}

			// Add generic error messages if the user has forgotten to add explanations.
			foreach (Message message in args.Messages)
			{
				// A handler that sets Successful to false without an Error gets generic text here,
				// so the event-failure responses built later carry a message.
				if (message.Successful != null && message.Successful.Value == false && string.IsNullOrEmpty(message.Error))
				{
					message.Error = "Request failed.";
				}
			}

			// Queue event to run later if there were any Fire-And-Forget events to run.
			if(fireAndForget != null)
			{
				// Queued only after the synchronous handlers and the error fill-in, so
				// fire-and-forget handlers start from the messages as the synchronous ones left
				// them.
				ThreadPool.QueueUserWorkItem(FireAndForget, fireAndForget);
			}

			// Upper-casing keeps the domain key in one case for later Provider calls, matching the
			// Core API methods below.
			domainKey = args.DomainKey.ToUpperInvariant();
		}

		/// <summary>
		/// Runs on a thread-pool thread. Handlers run one after another in the order they were
		/// queued, and an exception marks every message failed and is logged without stopping the
		/// rest.
		/// </summary>
		private static void FireAndForget(object state)
		{
			FireAndForgetEvents fireAndForget = state as FireAndForgetEvents;

			foreach (WebSyncEventMethodInfo info in fireAndForget.Infos)
			{
				try
				{
					info.MethodInvoker(null, new object[] { null, fireAndForget.Args });
				}
				catch (Exception exception)
				{
					foreach (Message message in fireAndForget.Args.Messages)
					{
						message.Error = exception.Message;
						message.Successful = false;
					}

					Log.Error(string.Format("Unknown error while firing {0} method (fire-and-forget) for {1} event.", info.MethodInfo.Name, Enum.GetName(typeof(EventType), fireAndForget.Args.EventType)), exception);
				}
			}
		}

		#endregion

		#region Core API

		public delegate void EventMultipleCallback(Message[] messages, string key);
		public delegate void EventSingleCallback(Message message, string key);

		/// <summary>
		/// Signature shared by the *Processor methods; HandleSingleRequest and
		/// HandleMultipleRequests call it after verification and the before event.
		/// </summary>
		private delegate Message RequestProcessor(Message request, BoundRecords boundRecords, SubscribedChannels subscribedChannels, string domainKey, HttpContextBase context);

		/// <summary>
		/// Each Core API query upper-cases domainKey before asking the Provider, so callers may
		/// pass any case; a null domainKey throws NullReferenceException.
		/// </summary>
		internal int GetClientCount(string domainKey)
		{
			return Provider._GetClientCount(domainKey.ToUpperInvariant());
		}

		internal int GetSubscribedClientCount(string channel, string domainKey)
		{
			return Provider._GetSubscribedClientCount(channel, domainKey.ToUpperInvariant());
		}

		internal string[] GetClientIds(string domainKey)
		{
			return Provider._GetClientIds(domainKey.ToUpperInvariant());
		}

		internal string[] GetSubscribedClientIds(string channel, string domainKey)
		{
			return Provider._GetSubscribedClientIds(channel, domainKey.ToUpperInvariant());
		}

		internal SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
		{
			return Provider._GetSubscribedClients(channel, domainKey.ToUpperInvariant());
		}

		internal SubscribedChannels GetSubscribedChannels(string clientId, string domainKey)
		{
			return Provider._GetSubscribedChannels(new ClientIdentity(clientId, domainKey.ToUpperInvariant()));
		}

		internal BoundRecords GetBoundRecords(string clientId, string domainKey)
		{
			return Provider._GetBoundRecords(new ClientIdentity(clientId, domainKey.ToUpperInvariant()));
		}

		#endregion
	}
}
