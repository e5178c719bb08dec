namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion
	
	/// <summary>
	/// Provides mechanisms for publishing messages to WebSync channels.
	/// </summary>
	/// <example>
	/// <code>
	/// Publisher publisher = new Publisher(new PublisherArgs("http://localhost:12345/request.ashx"));
	/// publisher.Publish(new Publication("/demo", "{ ... }"));
	/// </code>
	/// <code>
	/// Publisher.QuickPublish("/demo", "{ ... }");
	/// </code>
	/// </example>
	public class Publisher : BaseClient, IDisposable
	{
		#region Static

		/// <summary>
		/// Occurs before each publication after the <see cref="Publisher.Publish(PublicationArgs)"/> method has been called.
		/// The <see cref="PublicationArgs"/> supplied to the method can be changed (useful for customizing the publication,
		/// such as inserting a timestamp before it is sent).  Setting <see cref="PublisherEventArgs.Cancel"/> to true
		/// will prevent the publication from proceeding.
		/// </summary>
		public static event DoubleCallback<Publisher, BeforePublicationArgs> OnBeforePublication;

		/// <summary>
		/// Occurs after each publication succeeds or fails, provided the <see cref="OnBeforePublication"/> event has firing
		/// has not been cancelled.
		/// </summary>
		public static event DoubleCallback<Publisher, AfterPublicationArgs> OnAfterPublication;

		#region Static methods

		/// <summary>
		/// Publishes a string of JSON data to the specified channel.  This statically creates a <see cref="PublisherArgs"/>
		/// object and invokes the <see cref="QuickPublish(string, string, PublisherArgs)"/> method.
		/// </summary>
		/// <param name="channel">The URL path to publish the message to.</param>
		/// <param name="dataJson">The JSON data to publish.</param>
		/// <returns>The <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public static Publication QuickPublish(string channel, string dataJson)
		{
			return QuickPublish(channel, dataJson, new PublisherArgs());
		}

		/// <summary>
		/// Publishes a message to a client connection.  This statically creates a <see cref="PublisherArgs"/> 
		/// object and invokes the <see cref="QuickPublish(Publication, PublisherArgs)"/> method.
		/// </summary>
		/// <param name="publication">The message to publish.</param>
		/// <returns>The <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public static Publication QuickPublish(Publication publication)
		{
			return QuickPublish(publication, new PublisherArgs());
		}

		/// <summary>
		/// Publishes an array of messages to client connections.  This statically creates a <see cref="PublisherArgs"/> 
		/// object and invokes the <see cref="QuickPublish(Publication[], PublisherArgs)"/> method.
		/// </summary>
		/// <param name="publications">The messages to publish.</param>
		/// <returns>An array containing the <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public static Publication[] QuickPublish(Publication[] publications)
		{
			return QuickPublish(publications, new PublisherArgs());
		}

		/// <summary>
		/// Publishes a string of JSON data to all subscribers of the specified channel.  This statically creates a 
		/// <see cref="Publisher"/> object and invokes the <see cref="Publish(string, string)"/> method.
		/// </summary>
		/// <param name="channel">The URL path to publish the message to.</param>
		/// <param name="dataJson">The JSON data to publish.</param>
		/// <param name="args">Arguments controlling the behaviour of the publisher.</param>
		/// <returns>The <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public static Publication QuickPublish(string channel, string dataJson, PublisherArgs args)
		{
			return new Publisher(args).Publish(channel, dataJson);
		}

		/// <summary>
		/// Publishes a message to a client connection.  This statically creates a <see cref="Publisher"/> object 
		/// and invokes the <see cref="Publish(Publication)"/> method.
		/// </summary>
		/// <param name="publication">The message to publish.</param>
		/// <param name="args">Arguments controlling the behaviour of the publisher.</param>
		/// <returns>The <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public static Publication QuickPublish(Publication publication, PublisherArgs args)
		{
			return new Publisher(args).Publish(publication);
		}

		/// <summary>
		/// Publishes an array of messages to client connections.  This statically creates a <see cref="Publisher"/> 
		/// object and invokes the <see cref="Publish(Publication[])"/> method.
		/// </summary>
		/// <param name="publications">The messages to publish.</param>
		/// <param name="args">Arguments controlling the behaviour of the publisher.</param>
		/// <returns>An array containing the <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public static Publication[] QuickPublish(Publication[] publications, PublisherArgs args)
		{
			return new Publisher(args).Publish(publications);
		}

		#endregion

		#endregion

		#region Publisher instance

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Publisher"/> class.
		/// </summary>
		public Publisher() : this(new PublisherArgs())
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Publisher"/> class.
		/// </summary>
		/// <param name="publisherArgs">Arguments controlling the behaviour of the publisher.</param>
		public Publisher(PublisherArgs publisherArgs) : base(publisherArgs)
		{
			this.DomainKey = publisherArgs.DomainKey;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Publisher"/> class.
		/// </summary>
		/// <param name="requestUrl">The URL of a WebSync server (typically a request.ashx file).  If null, the
		/// default WebSync server will be used.</param>
		public Publisher(string requestUrl) : this(new PublisherArgs(requestUrl))
		{
		}

		#endregion

		/// <summary>
		/// Gets the domain key that is used every time this publisher communicates with a WebSync server.
		/// </summary>
		public string DomainKey { get; protected internal set; }

		#region Publish methods

		/// <summary>
		/// Synchronously publishes a string of JSON data to all subscribers of the specified channel.
		/// </summary>
		/// <param name="channel">The URL path to publish the message to.</param>
		/// <param name="dataJson">The JSON data to publish.</param>
		/// <returns>The <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public Publication Publish(string channel, string dataJson)
		{
			var publication = new Publication {Channel = channel, DataJson = dataJson};
			return this.Publish(publication);
		}

		/// <summary>
		/// Synchronously publishes a message to a client connection.
		/// </summary>
		/// <param name="publication">The message to publish.</param>
		/// <returns>The <see cref="Publication"/> in its final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public Publication Publish(Publication publication)
		{
			// The callback writes the outcome into this output object; with Synchronous = true the
			// send completes before Publish returns, so the fields are read only after it has run.
			var out1 = new PublishOutput();
			var cb1 = new PublishCallback(out1);

			// Setting Publication also fills Publications with a one-item array, which is what the
			// validation in Publish(PublicationArgs) checks.
			this.Publish(new PublicationArgs
			{
				Publication = publication,
				Synchronous = true,
				OnException = cb1.OnException,
				OnComplete = cb1.OnComplete
			});

			// A failure reported through OnException is rethrown here so the synchronous overloads
			// surface errors as exceptions rather than callbacks.
			if (out1.Exception != null)
				throw out1.Exception;

			// When a before-hook cancels, neither callback fires, so this returns whatever the
			// output object holds by default.
			return out1.PublishedPublication;
		}

		/// <summary>
		/// Synchronously publishes an array of messages to client connections.
		/// </summary>
		/// <param name="publications">The messages to publish.</param>
		/// <returns>The publications in their final form after server processing.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public Publication[] Publish(Publication[] publications)
		{
			// Same pattern as the single overload, but the callback collects the whole array of
			// returned publications.
			var out1 = new PublishMultipleOutput();
			var cb1 = new PublishMultipleCallback(out1);

			this.Publish(new PublicationArgs
			{
				Publications = publications,
				Synchronous = true,
				OnException = cb1.OnException,
				OnComplete = cb1.OnComplete
			});

			if (out1.Exception != null)
				throw out1.Exception;

			return out1.PublishedPublications;
		}

		/// <summary>
		/// Asynchronously publishes a message, or a set of messages, to client connections.
		/// </summary>
		/// <param name="publicationArgs">Arguments controlling the publish operation.</param>
		/// <returns>This instance of <see cref="Publisher"/>.</returns>
		/// <exception cref="PublisherException">A WebSync error occurred.</exception>
		public Publisher Publish(PublicationArgs publicationArgs)
		{
			// Both a null and an empty array are rejected before any hook fires or any request is
			// built.
			if (publicationArgs.Publications == null || publicationArgs.Publications.Length == 0)
				throw new ArgumentException("Please specify the publication(s) to publish.");

			this.PerformPublish(publicationArgs);

			return this;
		}

		private void PerformPublish(PublicationArgs publicationArgs)
		{
			// The static event is copied to a local so a handler detaching on another thread
			// cannot null it between the check and the call.
			var before = OnBeforePublication;

			var beforePublicationArgs = new BeforePublicationArgs();
			// Handlers receive the caller's own args object, so changes they make to it are what
			// gets sent.
			beforePublicationArgs.OriginalArgs = publicationArgs;

			// A handler that sets Cancel stops the send; no request, after-event or completion
			// callback follows.
			if (this.RaiseBeforeEvent(before, beforePublicationArgs))
			{
				// The per-call Synchronous wins over the publisher's setting, which wins over the
				// default of asynchronous.
				Send(publicationArgs.Publications, base.CheckSynchronous(publicationArgs.Synchronous), PerformPublishCallback, publicationArgs);
			}
		}

		private void PerformPublishCallback(PublisherResponseArgs responseArgs)
		{
			// State carries back the PublicationArgs passed to Send, so this cast depends on
			// PerformPublish passing exactly that object.
			var publicationArgs = (PublicationArgs) responseArgs.State;

			// The after-event fires for success and failure alike; cancelling it suppresses both
			// OnException and OnComplete.
			if (!this.RaiseAfterEvent(OnAfterPublication, new AfterPublicationArgs {OriginalArgs = publicationArgs}, responseArgs))
				return;

			if (responseArgs.Exception != null)
			{
				RaisePublicationException(publicationArgs, responseArgs);
				return;
			}

			RaisePublicationComplete(publicationArgs, responseArgs);
		}

		#endregion

		#region Misc

		/// <summary>
		/// Every publication in the array is serialized into one JSON body and sent as a single
		/// request.
		/// </summary>
		private void Send(Publication[] writePublications, bool synchronous, SingleCallback<PublisherResponseArgs> callback, object state)
		{
			var bayeuxPublications = Publication.ToBayeuxMultiple(writePublications);
			var writeContent = BayeuxPublication.ToJsonMultiple(bayeuxPublications);

			var requestUrl = AbsolutizeUrl(this.RequestUrl).ToString();
			// Key and source travel as query values; with no existing "?" the first gets "?" and
			// the second "&".
			requestUrl = AddQueryToUrl(requestUrl, "key", this.DomainKey);
			requestUrl = AddQueryToUrl(requestUrl, "src", this.Source);

			this.HttpTransfer.SendContentInternal(
				new SendContentArgs
				{
					Sender = this,
					Retries = Retries,
					Referrer = this.DomainName,
					Synchronous = synchronous,
					Url = requestUrl,
					WriteContent = writeContent,
					WriteContentType = "application/json",
					Timeout = this.RequestTimeout,
					OnRequestCreated = this.OnRequestCreated,
					State = new PublisherSendState
					{
						WritePublications = writePublications,
						Callback = callback,
						State = state
					},
					Callback = SendCallback
				});
		}

		private void SendCallback(ReceiveContentArgs args)
		{
			// The state is the PublisherSendState built in Send, holding the caller's callback and
			// its own state object.
			var state = (PublisherSendState) args.State;
			var callback = state.Callback;

			if (args.Exception != null)
			{
				callback(new PublisherResponseArgs
				         	{
				         		State = state.State,
								Exception = args.Exception
				         	});

				return;
			}

			Publication[] readPublications;

			// An empty body is taken as success: the outgoing publications are marked successful,
			// stamped with the current UTC time, and returned in place of a server copy.
			if (string.IsNullOrEmpty(args.ReadContent))
			{
				var writePublications = state.WritePublications;
				foreach (var writePublication in writePublications)
				{
					writePublication.Successful = true;
					writePublication.Timestamp = DateTime.UtcNow;
				}

				readPublications = writePublications;
			}
			else
			{
				var readBayeuxPublications = BayeuxPublication.FromJsonMultiple(args.ReadContent);
				readPublications = Publication.FromBayeuxMultiple(readBayeuxPublications);
			}

			// A body that parses to no publications is reported as a PublisherException rather
			// than an empty success.
			if (readPublications == null || readPublications.Length == 0)
			{
				callback(new PublisherResponseArgs
				         	{
								Latency = args.Latency,
				         		State = state.State,
				         		Exception = new PublisherException(InvalidResponseMessage)
				         	});

				return;
			}

			callback(new PublisherResponseArgs
			         	{
							Response = readPublications,
							Latency = args.Latency,
							State = state.State
			         	});
		}

		private void RaisePublicationException(PublicationArgs publicationArgs, PublisherResponseArgs responseArgs)
		{
			if (publicationArgs.OnException != null)
			{
				publicationArgs.OnException(new PublicationExceptionArgs
				{
					Exception = responseArgs.Exception,
					Latency = responseArgs.Latency,
					Publisher = this
				});
			}
		}

		private void RaisePublicationComplete(PublicationArgs publicationArgs, PublisherResponseArgs responseArgs)
		{
			if (publicationArgs.OnComplete != null)
			{
				publicationArgs.OnComplete(new PublicationCompleteArgs
				{
					Latency = responseArgs.Latency,
					Publications = responseArgs.Response,
					Publisher = this
				});
			}
		}

		/// <summary>
		/// Publisher is set on the args even when no handler is attached, so later readers of the
		/// args always see it.
		/// </summary>
		private void RaiseEvent<T>(DoubleCallback<Publisher, T> eventMethod, T args) where T : PublisherEventArgs
		{
			args.Publisher = this;

			if (eventMethod != null)
				eventMethod(this, args);
		}

		private bool RaiseBeforeEvent<T>(DoubleCallback<Publisher, T> eventMethod, T args) where T : PublisherBeforeEventArgs
		{
			this.RaiseEvent(eventMethod, args);
			return !args.Cancel;
		}

		/// <summary>
		/// The response outcome is copied onto the event args first so after-handlers can inspect
		/// success or failure.
		/// </summary>
		private bool RaiseAfterEvent<T>(DoubleCallback<Publisher, T> eventMethod, T args, PublisherResponseArgs responseArgs) where T : PublisherAfterEventArgs
		{
			args.Latency = responseArgs.Latency;
			args.Exception = responseArgs.Exception;
			args.Response = responseArgs.Response;

			this.RaiseEvent(eventMethod, args);
			return !args.Cancel;
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Disposing shuts down the shared transfer, so the publisher should not send
			// afterwards.
			this.HttpTransfer.Shutdown();
		}

		#endregion

		#endregion
	}
}
