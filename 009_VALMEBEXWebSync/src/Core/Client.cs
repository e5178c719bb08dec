using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// Represents a client for connecting to the server and binding records and subscribing/publishing to channels.
    /// </summary>
    public class Client : BaseClient, IDisposable {
        private const string Version = "1.0";
        private const string MinimumVersion = "1.0";
        
        BoundRecords BoundRecords;
        List<ConnectArgs> ConnectArgsQueue;
        int Counter;
        string Token;
        Timer ReconnectTimer;
        string[] LastHosts;
        int LastInterval;
        BayeuxReconnectAdvice? LastReconnect;
        SendContentArgs LastStreamSendArgs;
        ConnectArgs LastConnectArgs;
        object CustomHandlersLock;
        Dictionary<string, SingleCallback<ReceiveArgs>> CustomHandlers;
        SingleCallback<ReceiveArgs> OnUnhandledReceive;
        object StateLock;
        Dictionary<string, List<ClientRequest>> RequestQueue;
        object ReconnectOrderLock;
        List<Extensible> ReconnectOrder;
        object BindArgsCacheLock;
        Dictionary<string, BindArgs> BindArgsCache;
        object SubscribeArgsCacheLock;
        Dictionary<string, SubscribeArgs> SubscribeArgsCache;
        bool InBatch;

        /// <summary>
        /// The unique ID of this client instance. 
        /// </summary>
        public string Id {
            get { return ClientId; }
        }
        /// <summary>
        /// The server-issued unique ID of this client instance.
        /// </summary>
        public string ClientId { get; private set; }
        /// <summary>
        /// The domain key authorization token.
        /// </summary>
        public string DomainKey { get; protected internal set; }
        /// <summary>
        /// Overrides the client connect request URL with a URL to which long-running http requests may be made.
        /// </summary>
        public string StreamRequestUrl { get; protected internal set; }
        /// <summary>
        /// The millisecond window within which a streaming connection request must time out. 
        /// If not specified, the <code>RequestTimeout</code> value will be used. This should usually be 25-30 seconds longer than the server timeout.
        /// </summary>
        public int StreamRequestTimeout { get; protected internal set; }
        /// <summary>
        /// Whether or not to ignore the Bayeux 'interval' advice received from the server.
        /// </summary>
        /// <remarks>
        /// You may receive exceptions if the client attempts to communicate with the server more 
        /// frequently than is recommended. By ignoring this advice, you may send requests to the 
        /// server as fast as you want.
        /// </remarks>
        public bool IgnoreBayeuxIntervalAdvice { get; protected internal set; }
        /// <summary>
        /// The current state of this client.
        /// </summary>
        public ClientState State { get; private set; }
        /// <summary>
        /// User-definable state object that is accessible within this client.
        /// </summary>
        public object UserState { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make connect requests to the WebSync backend.
        /// </summary>
        public string ConnectProxyUrl { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make disconnect requests to the WebSync backend.
        /// </summary>
        public string DisconnectProxyUrl { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make bind requests to the WebSync backend.
        /// </summary>
        public string BindProxyUrl { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make unbind requests to the WebSync backend.
        /// </summary>
        public string UnbindProxyUrl { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make subscribe requests to the WebSync backend.
        /// </summary>
        public string SubscribeProxyUrl { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make unsubscribe requests to the WebSync backend.
        /// </summary>
        public string UnsubscribeProxyUrl { get; set; }
        /// <summary>
        /// Overrides the URL that this client will use to make publish requests to the WebSync backend.
        /// </summary>
        public string PublishProxyUrl { get; set; }
        /// <summary>
        /// A standalone http transfer mechanism which is only used for the streaming connection established by this client.
        /// </summary>
        internal HttpTransfer StreamHttpTransfer { get; set; }

        /// <summary>
        /// Invoked before a connect request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforeConnectArgs> OnBeforeConnect;
        /// <summary>
        /// Invoked after a connect request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterConnectArgs> OnAfterConnect;
        /// <summary>
        /// Invoked before a disconnect request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforeDisconnectArgs> OnBeforeDisconnect;
        /// <summary>
        /// Invoked after a disconnect request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterDisconnectArgs> OnAfterDisconnect;
        /// <summary>
        /// Invoked before a bind request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforeBindArgs> OnBeforeBind;
        /// <summary>
        /// Invoked after a bind request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterBindArgs> OnAfterBind;
        /// <summary>
        /// Invoked before a unbind request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforeUnbindArgs> OnBeforeUnbind;
        /// <summary>
        /// Invoked after a unbind request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterUnbindArgs> OnAfterUnbind;
        /// <summary>
        /// Invoked before a subscribe request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforeSubscribeArgs> OnBeforeSubscribe;
        /// <summary>
        /// Invoked after a subscribe request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterSubscribeArgs> OnAfterSubscribe;
        /// <summary>
        /// Invoked before a unsubscribe request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforeUnsubscribeArgs> OnBeforeUnsubscribe;
        /// <summary>
        /// Invoked after a unsubscribe request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterUnsubscribeArgs> OnAfterUnsubscribe;
        /// <summary>
        /// Invoked before a publish request is made.
        /// </summary>
        public static event DoubleCallback<Client, BeforePublishArgs> OnBeforePublish;
        /// <summary>
        /// Invoked after a publish request is made.
        /// </summary>
        public static event DoubleCallback<Client, AfterPublishArgs> OnAfterPublish;

        /// <summary>
        /// Initializes a new Client.
        /// </summary>
        public Client()
            : this(new ClientArgs()) {
        }

        /// <summary>
        /// Initializes a new Client with the provided argument object.
        /// </summary>
        /// <param name="clientArgs">The ClientArgs class that specifies the client class behavior.</param>
        public Client(ClientArgs clientArgs)
            : base(clientArgs) {
            BoundRecords = new BoundRecords();
            DomainKey = clientArgs.DomainKey ?? "11111111-1111-1111-1111-111111111111";
            StreamRequestUrl = clientArgs.StreamRequestUrl ?? RequestUrl;
            // With no stream timeout given, the stream waits 25 000 ms longer than regular
            // requests. For example, a RequestTimeout of 15 000 gives 40 000.
            StreamRequestTimeout = clientArgs.StreamRequestTimeout > 0 ? clientArgs.StreamRequestTimeout : RequestTimeout + 25 * 1000;
            IgnoreBayeuxIntervalAdvice = clientArgs.IgnoreBayeuxIntervalAdvice;
            // With no token given, the current tick count is used.
            Token = clientArgs.Token ?? DateTime.Now.Ticks.ToString(CultureInfo.CurrentCulture);
            StreamHttpTransfer = clientArgs.StreamHttpTransfer ?? new HttpWebRequestTransfer();
            State = ClientState.Disconnected;
            ConnectArgsQueue = new List<ConnectArgs>();
            Counter = 0;
            LastHosts = new string[0];
            LastInterval = 0;
            // handler setup
            CustomHandlersLock = new Object();
            CustomHandlers = new Dictionary<string, SingleCallback<ReceiveArgs>>();
            // state setup
            StateLock = new Object();
            RequestQueue = new Dictionary<string, List<ClientRequest>>();
            // reconnect/rebind/resubscribe setup
            BindArgsCacheLock = new Object();
            BindArgsCache = new Dictionary<string, BindArgs>();
            SubscribeArgsCacheLock = new Object();
            SubscribeArgsCache = new Dictionary<string, SubscribeArgs>();
            ReconnectOrderLock = new Object();
            ReconnectOrder = new List<Extensible>();
            InBatch = false;
        }

        /// <summary>
        /// Initializes a new Client with the provided request URL.
        /// </summary>
        /// <param name="requestUrl">The URL this client will use to make the initial handshake request.</param>
        public Client(string requestUrl)
            : this(new ClientArgs(requestUrl)) {
        }

        #region Client Handlers

        /// <summary>
        /// Sets a method to be invoked when a notification is received on the specified channel.
        /// </summary>
        /// <param name="channel">The fully-qualified channel name.</param>
        /// <param name="onReceive">The handler method to invoke when a notification is received on the specified channel.</param>
        public void SetHandler(string channel, SingleCallback<ReceiveArgs> onReceive) {
            if (channel == null) {
                throw new ArgumentNullException("channel");
            }
            // Names are stored exactly as given; only the leading slash is checked.
            if (!channel.StartsWith("/")) {
                throw new ArgumentException("Channels must start with a forward slash (/).");
            }
            lock (CustomHandlersLock) {
                CustomHandlers[channel] = onReceive;
            }
        }

        /// <summary>
        /// Gets a method that is invoked when a notification is received on the specified channel.
        /// </summary>
        /// <param name="channel">The fully-qualified channel name.</param>
        /// <returns>The handler method previously set for this channel via <code>SetHandler</code>.</returns>
        public SingleCallback<ReceiveArgs> GetHandler(string channel) {
            SingleCallback<ReceiveArgs> onReceive = null;
            lock (CustomHandlersLock) {
                CustomHandlers.TryGetValue(channel, out onReceive);
            }
            return onReceive;
        }

        /// <summary>
        /// Removes the method that is invoked when a notification is received on the specified channel.
        /// </summary>
        /// <param name="channel">The fully-qualified channel name.</param>
        /// <returns>True if the channel was found.</returns>
        public bool UnsetHandler(string channel) {
            lock (CustomHandlersLock) {
                return CustomHandlers.Remove(channel);
            }
        }

        #endregion

        #region Client Actions

        private void ReconnectStream(ConnectArgs connectArgs) {
            if (IgnoreBayeuxIntervalAdvice) {
                Stream(connectArgs);
                return;
            }
            // wait for the advised interval before reconnecting
            ReconnectTimer = new Timer(ReconnectStreamCallback, connectArgs, LastInterval, System.Threading.Timeout.Infinite);
        }

        private void ReconnectStreamCallback(object state) {
            // The timer is disposed from inside its own callback because it is one-shot; Dispose
            // then also drops the reference that would keep it alive.
            if (ReconnectTimer != null) {
                ReconnectTimer.Dispose();
            }
            Stream((ConnectArgs)state);
        }

        private void Stream(ConnectArgs connectArgs) {
            // A Disconnected state stops the poll loop; every poll path ends in Stream, so this
            // check is what lets a disconnect end streaming.
            if (State == ClientState.Disconnected) {
                return;
            }
            // send connect request
            var request = new ClientRequest {
                Message = new Message {
                    Channel = "/meta/connect",
                    ConnectionType = BayeuxConnectionType.LongPolling
                },
                Callback = StreamCallback,
                State = connectArgs
            };
            Send(request, StreamRequestUrl, false, true);
        }

        private void StreamCallback(ClientResponseArgs responseArgs) {
            var connectArgs = (ConnectArgs)responseArgs.State;
            // A poll that returns after a disconnect is dropped, so its data is not delivered and
            // no new poll is opened.
            if (State == ClientState.Disconnected) {
                return;
            }
            if (responseArgs.Exception != null) {
                // Response is only set when the server answered the connect request, so a non-null
                // value here means the server replied; the last reconnect advice then decides whether
                // to handshake again, retry the poll, or give up.
                if (responseArgs.Response != null) {
                    // Handshake advice means the server no longer knows this client id, so a new
                    // handshake is needed and it will rebind and resubscribe.
                    if (LastReconnect == BayeuxReconnectAdvice.Handshake) {
                        RaiseStreamFailure(connectArgs, responseArgs, true);
                        Rehandshake(connectArgs);
                        return;
                    }
                    // Retry advice keeps the client id and only reopens the poll, after the
                    // advised interval unless interval advice is ignored.
                    if (LastReconnect == BayeuxReconnectAdvice.Retry) {
                        lock (StateLock) {
                            State = ClientState.Connecting;
                        }
                        ReconnectStream(connectArgs);
                        return;
                    }
                    RaiseStreamFailure(connectArgs, responseArgs, connectArgs.StayConnected);
                    if (connectArgs.StayConnected) {
                        Rehandshake(connectArgs);
                        return;
                    }
                } else {
                    RaiseStreamFailure(connectArgs, responseArgs, connectArgs.StayConnected);
                    if (connectArgs.StayConnected) {
                        // ClientId is cleared so RaiseStreamFailure on a later failure sees no id
                        // and stays silent unless RepeatOnStreamFailures is set, which keeps
                        // repeated network failures from raising one event each.
                        ClientId = null;
                        ReconnectStream(connectArgs);
                        return;
                    }
                }
            } else {
                // connect response only, nothing to deliver
                if (responseArgs.Responses.Length == 1 && responseArgs.Responses[0].Channel == "/meta/connect") {
                    lock (StateLock) {
                        State = ClientState.Connected;
                    }
                    ReconnectStream(connectArgs);
                    return;
                }
                lock (StateLock) {
                    State = ClientState.Connected;
                }
                // deliver messages
                foreach (var response in responseArgs.Responses) {
                    SubscribeArgs subscribeArgs = null;
                    lock (SubscribeArgsCacheLock) {
                        SubscribeArgsCache.TryGetValue(response.Channel, out subscribeArgs);
                    }
                    var customHandler = GetHandler(response.Channel);
                    // A handler set with SetHandler takes precedence over the subscribe callback,
                    // and the unhandled callback is used only when neither exists.
                    SingleCallback<ReceiveArgs> onReceive;
                    if (customHandler != null) {
                        onReceive = customHandler;
                    } else if (subscribeArgs != null && subscribeArgs.OnReceive != null) {
                        onReceive = subscribeArgs.OnReceive;
                    } else {
                        onReceive = OnUnhandledReceive;
                    }
                    RaiseDelivery(onReceive, response, responseArgs);
                }
                ReconnectStream(connectArgs);
            }
        }

        private Client Rehandshake(ConnectArgs connectArgs) {
            // Setting Reconnect marks the connect as a repeat so the success callback rebinds and
            // resubscribes from ReconnectOrder without adding those entries again.
            connectArgs.Reconnect = true;
            lock (StateLock) {
                // The state must be Disconnected before Connect, because PerformConnect returns at
                // once when Connected and only queues the args when Connecting.
                State = ClientState.Disconnected;
            }
            Connect(connectArgs);
            return this;
        }

        /// <summary>
        /// Reconnects the client to the server.
        /// </summary>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Reconnect() {
            return Reconnect(LastConnectArgs);
        }

        /// <summary>
        /// Reconnects the client to the server with the specified arguments, if not already connected.
        /// </summary>
        /// <param name="connectArgs">The argument object that specifies any connect parameters including synchronicity and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Reconnect(ConnectArgs connectArgs) {
            lock (StateLock) {
                // Reconnect only reopens the poll with the existing client id, without a
                // handshake, and does nothing while a connection is live or being made.
                if (State == ClientState.Connected || State == ClientState.Connecting) {
                    return this;
                }
                State = ClientState.Connecting;
            }
            Stream(connectArgs);
            return this;        
        }

        /// <summary>
        /// Connects the client to the server.
        /// </summary>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Connect() {
            return Connect(new ConnectArgs());
        }

        /// <summary>
        /// Connects the client to the server with the specified arguments.
        /// </summary>
        /// <param name="connectArgs">The argument object that specifies any connect parameters including synchronicity and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Connect(ConnectArgs connectArgs) {
            PerformConnect(connectArgs);
            return this;
        }

        private void PerformConnect(ConnectArgs connectArgs) {
            // Kept so Reconnect() with no arguments can reuse the arguments of the most recent
            // Connect.
            LastConnectArgs = connectArgs;
            var beforeEventArgs = new BeforeConnectArgs {
                MethodArgs = connectArgs
            };
            if (RaiseBeforeEvent(OnBeforeConnect, beforeEventArgs)) {
                // handlers setup
                if (connectArgs.OnUnhandledReceive != null) {
                    OnUnhandledReceive = connectArgs.OnUnhandledReceive;
                }
                // state check
                if (State == ClientState.Connected) {
                    var responseArgs = new ClientResponseArgs {
                        Latency = 0,
                        Response = new Message {
                            ClientId = ClientId,
                            Extensions = connectArgs.Extensions,
                            Timestamp = DateTime.UtcNow
                        }
                    };
                    var afterEventArgs = new AfterConnectArgs {
                        MethodArgs = connectArgs
                    };
                    if(RaiseAfterEvent(OnAfterConnect, afterEventArgs, responseArgs)) {
                        RaiseConnectSuccess(connectArgs, responseArgs);
                        RaiseConnectComplete(connectArgs, responseArgs);
                    }
                    return;
                }
                lock (StateLock) {
                    // Only one handshake is in flight at a time; later Connect calls wait in
                    // ConnectArgsQueue and are answered when it completes.
                    if (State == ClientState.Connecting) {
                        ConnectArgsQueue.Add(connectArgs);
                        return;
                    }
                    State = ClientState.Connecting;
                }
                // send handshake request
                var synchronous = CheckSynchronous(connectArgs.Synchronous);
                var url = connectArgs.ProxyUrl ?? ConnectProxyUrl;
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = "/meta/handshake",
                        Version = Version,
                        MinimumVersion = MinimumVersion,
                        SupportedConnectionTypes = new[] { BayeuxConnectionType.LongPolling },
                        Extensions = connectArgs.Extensions
                    },
                    Callback = PerformConnectCallback,
                    State = connectArgs
                };
                Send(request, url, synchronous, false);
            }
        }

        private void PerformConnectCallback(ClientResponseArgs responseArgs) {
            var connectArgs = (ConnectArgs)responseArgs.State;
            var afterEventArgs = new AfterConnectArgs {
                MethodArgs = connectArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterConnect, afterEventArgs, responseArgs)) {
                if (responseArgs.Exception != null) {
                    // set state
                    lock (StateLock) {
                        // The state is reset before the failure callbacks so a Connect called from
                        // inside them is not queued behind a handshake that has already failed.
                        State = ClientState.Disconnected;
                    }
                    // The failure handler may set Reconnect on its args to ask for another
                    // handshake; false is the default offered.
                    var rehandshake = RaiseConnectFailure(connectArgs, responseArgs, false);
                    RaiseConnectComplete(connectArgs, responseArgs);
                    if (rehandshake) {
                        Rehandshake(connectArgs);
                    }
                    return;
                }
                // set id
                ClientId = responseArgs.Response.ClientId;
                // rebind/resubscribe
                bool rebind = connectArgs.Reconnect, resubscribe = connectArgs.Reconnect;
                // Entries are replayed in the order they first succeeded, so a subscribe made
                // after a bind is restored after it too. The lock is held while Bind and Subscribe
                // only queue their requests, since the state is still Connecting and ProcessQueue
                // sends nothing yet.
                lock (ReconnectOrderLock) {
                    foreach (var extensible in ReconnectOrder) {
                        var bindArgs = extensible as BindArgs;
                        if (bindArgs != null) {
                            bindArgs.Rebind = rebind;
                            Bind(bindArgs);
                        } else {
                            var subscribeArgs = extensible as SubscribeArgs;
                            if (subscribeArgs != null) {
                                subscribeArgs.Resubscribe = resubscribe;
                                Subscribe(subscribeArgs);
                            }
                        }
                    }
                }
                // set state
                List<ConnectArgs> connectArgsQueue;
                // The state becomes Connected and the waiting connect args are swapped out under
                // one lock, so a Connect arriving in between either joins this queue or sees
                // Connected and is answered at once.
                lock (StateLock) {
                    State = ClientState.Connected;
                    connectArgsQueue = ConnectArgsQueue;
                    ConnectArgsQueue = new List<ConnectArgs>();
                }
                // callbacks
                RaiseConnectSuccess(connectArgs, responseArgs);
                RaiseConnectComplete(connectArgs, responseArgs);
                // Connect calls made while the handshake was pending share this one handshake
                // response; each gets its own after event and callbacks.
                foreach (var queuedConnectArgs in connectArgsQueue) {
                    afterEventArgs = new AfterConnectArgs {
                        MethodArgs = queuedConnectArgs
                    };
                    if(RaiseAfterEvent(OnAfterConnect, afterEventArgs, responseArgs)) {
                        RaiseConnectSuccess(queuedConnectArgs, responseArgs);
                        RaiseConnectComplete(queuedConnectArgs, responseArgs);
                    }
                }
                // process queue
                ProcessQueue();
                // start stream
                Stream(connectArgs);
            }
        }

        /// <summary>
        /// Disconnects the client from the server.
        /// </summary>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Disconnect() {
            return Disconnect(new DisconnectArgs());
        }

        /// <summary>
        /// Disconnects the client from the server with the specified arguments.
        /// </summary>
        /// <param name="disconnectArgs">The argument object that specifies any disconnect parameters including synchronicity and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Disconnect(DisconnectArgs disconnectArgs) {
            PerformDisconnect(disconnectArgs);
            return this;
        }

        private void PerformDisconnect(DisconnectArgs disconnectArgs) {
            var beforeEventArgs = new BeforeDisconnectArgs {
                MethodArgs = disconnectArgs
            };
            if (RaiseBeforeEvent(OnBeforeDisconnect, beforeEventArgs)) {
                // state
                var synchronous = CheckSynchronous(disconnectArgs.Synchronous);
                var url = disconnectArgs.ProxyUrl ?? DisconnectProxyUrl;
                // send disconnect request
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = "/meta/disconnect",
                        Extensions = disconnectArgs.Extensions
                    },
                    Callback = PerformDisconnectCallback,
                    State = disconnectArgs
                };
                // Disconnect is queued like the other requests, so while not connected or inside a
                // batch it waits in the queue.
                AddToQueue(request, url, synchronous);
                ProcessQueue();
            }
        }

        private void PerformDisconnectCallback(ClientResponseArgs responseArgs) {
            var disconnectArgs = (DisconnectArgs)responseArgs.State;
            var afterEventArgs = new AfterDisconnectArgs {
                MethodArgs = disconnectArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterDisconnect, afterEventArgs, responseArgs)) {
                // After a failed disconnect the state and caches are left as they were.
                if (responseArgs.Exception != null) {
                    RaiseDisconnectFailure(disconnectArgs, responseArgs);
                    RaiseDisconnectComplete(disconnectArgs, responseArgs);
                    return;
                }
                // set state
                lock (StateLock) {
                    State = ClientState.Disconnected;
                }
                lock (BindArgsCacheLock) {
                    BindArgsCache.Clear();  
                }
                lock (SubscribeArgsCacheLock) {
                    SubscribeArgsCache.Clear();
                }
                lock (ReconnectOrderLock) {
                    ReconnectOrder.Clear();   
                }
                // callbacks
                RaiseDisconnectSuccess(disconnectArgs, responseArgs);
                RaiseDisconnectComplete(disconnectArgs, responseArgs);
            }
        }

        /// <summary>
        /// Binds a record or set of records with the specified arguments.
        /// </summary>
        /// <param name="bindArgs">The argument object that specifies any bind parameters including synchronicity, records and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Bind(BindArgs bindArgs) {
            // Every record needs a key and a JSON value before anything is sent; a failure throws
            // before any event is raised.
            if (bindArgs.Records == null || bindArgs.Records.Length == 0) {
                throw new ArgumentException("Please specify the record(s) to bind.");
            }
            foreach (var record in bindArgs.Records) {
                if (record.Key == null) {
                    throw new ArgumentException("Each record must specify a key.");
                }
                if (record.ValueJson == null) {
                    throw new ArgumentException("Each record must specify a value in JSON format.");
                }
            }
            PerformBind(bindArgs);
            return this;
        }

        private void PerformBind(BindArgs bindArgs) {
            var beforeEventArgs = new BeforeBindArgs {
                MethodArgs = bindArgs
            };
            if (RaiseBeforeEvent(OnBeforeBind, beforeEventArgs)) {
                // state
                var synchronous = CheckSynchronous(bindArgs.Synchronous);
                var url = bindArgs.ProxyUrl ?? BindProxyUrl;
                // send bind request
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = "/meta/bind",
                        Binding = new List<Record>(bindArgs.Records),
                        Extensions = bindArgs.Extensions
                    },
                    Callback = PerformBindCallback,
                    State = bindArgs
                };
                AddToQueue(request, url, synchronous);
                ProcessQueue();
            }
        }

        private void PerformBindCallback(ClientResponseArgs responseArgs) {
            var bindArgs = (BindArgs)responseArgs.State;
            var afterEventArgs = new AfterBindArgs {
                MethodArgs = bindArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterBind, afterEventArgs, responseArgs)) {
                if (responseArgs.Exception != null) {
                    RaiseBindFailure(bindArgs, responseArgs);
                    RaiseBindComplete(bindArgs, responseArgs);
                    return;
                }
                // cache for rebinding
                var boundRecords = responseArgs.Response.Binding;
                // Every key the server confirmed points to the same args object, so a later unbind
                // can find and trim that object's record list.
                foreach (var boundRecord in boundRecords) {
                    lock (BindArgsCacheLock) {
                        BindArgsCache[boundRecord.Key] = bindArgs;
                    }
                }
                // Rebind callbacks skip this so replaying the order on reconnect does not add each
                // entry a second time.
                if (!bindArgs.Rebind) {
                    lock (ReconnectOrderLock) {
                        ReconnectOrder.Add(bindArgs);
                    }
                }
                // save bound records
                foreach (var boundRecord in boundRecords) {
                    BoundRecords[boundRecord.Key] = boundRecord;
                }
                // callbacks
                RaiseBindSuccess(bindArgs, responseArgs);
                RaiseBindComplete(bindArgs, responseArgs);
            }
        }

        /// <summary>
        /// Unbinds the specified record(s).
        /// </summary>
        /// <param name="unbindArgs">The argument object that specifies any unbind parameters including synchronicity, record keys and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Unbind(UnbindArgs unbindArgs) {
            if (unbindArgs.Records == null || unbindArgs.Records.Length == 0) {
                throw new ArgumentException("Please specify the record(s) to unbind.");
            }
            foreach (var record in unbindArgs.Records) {
                if (record.Key == null) {
                    throw new ArgumentException("Each record must specify a key.");
                }
            }
            PerformUnbind(unbindArgs);
            return this;
        }

        private void PerformUnbind(UnbindArgs unbindArgs) {
            var beforeEventArgs = new BeforeUnbindArgs {
                MethodArgs = unbindArgs
            };
            if (RaiseBeforeEvent(OnBeforeUnbind, beforeEventArgs)) {
                // state
                var synchronous = CheckSynchronous(unbindArgs.Synchronous);
                var url = unbindArgs.ProxyUrl ?? UnbindProxyUrl;
                // send unbind request
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = "/meta/unbind",
                        Binding = new List<Record>(unbindArgs.Records),
                        Extensions = unbindArgs.Extensions
                    },
                    Callback = PerformUnbindCallback,
                    State = unbindArgs
                };
                AddToQueue(request, url, synchronous);
                ProcessQueue();
            }
        }

        private void PerformUnbindCallback(ClientResponseArgs responseArgs) {
            var unbindArgs = (UnbindArgs)responseArgs.State;
            var afterEventArgs = new AfterUnbindArgs {
                MethodArgs = unbindArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterUnbind, afterEventArgs, responseArgs)) {
                if (responseArgs.Exception != null) {
                    RaiseUnbindFailure(unbindArgs, responseArgs);
                    RaiseUnbindComplete(unbindArgs, responseArgs);
                    return;
                }
                // remove bind cache
                var unboundRecords = responseArgs.Response.Binding;
                foreach (var unboundRecord in unboundRecords) {
                    lock (BindArgsCacheLock) {
                        BindArgs bindArgs = null;
                        BindArgsCache.TryGetValue(unboundRecord.Key, out bindArgs);
                        if (bindArgs != null) {
                            // Records with the unbound key are removed from the cached args in
                            // place, so a later rebind sends only the keys still bound. The index
                            // steps back after each removal so the next element is not skipped.
                            var records = new List<Record>(bindArgs.Records);
                            for (int i = 0; i < records.Count; i++) {
                                if (records[i].Key == unboundRecord.Key) {
                                    records.RemoveAt(i);
                                    i--;
                                }
                            }
                            bindArgs.Records = records.ToArray();
                            BindArgsCache.Remove(unboundRecord.Key);
                            // The args stay in ReconnectOrder while any other key still refers to
                            // them, and are dropped only when none is left.
                            if (!BindArgsCache.ContainsValue(bindArgs)) { // clean up reconnect order if no keys left
                                // ReconnectOrder is changed here under BindArgsCacheLock, not
                                // ReconnectOrderLock.
                                ReconnectOrder.Remove(bindArgs);
                            }
                        }
                    }
                }
                // cleanup bound records
                foreach (var unboundRecord in unboundRecords) {
                    BoundRecords.Remove(unboundRecord.Key);
                }
                // callbacks
                RaiseUnbindSuccess(unbindArgs, responseArgs);
                RaiseUnbindComplete(unbindArgs, responseArgs);
            }
        }

        /// <summary>
        /// Subscribes to one or more channels with the specified arguments.
        /// </summary>
        /// <param name="subscribeArgs">The argument object that specifies any subscribe parameters including synchronicity, channels and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Subscribe(SubscribeArgs subscribeArgs) {
            if (subscribeArgs.Channels == null || subscribeArgs.Channels.Length == 0) {
                throw new ArgumentException("Please specify the channel(s) to subscribe.");
            }
            PerformSubscribe(subscribeArgs);
            return this;
        }

        private void PerformSubscribe(SubscribeArgs subscribeArgs) {
            var beforeEventArgs = new BeforeSubscribeArgs {
                MethodArgs = subscribeArgs
            };
            if (RaiseBeforeEvent(OnBeforeSubscribe, beforeEventArgs)) {
                // state
                var synchronous = CheckSynchronous(subscribeArgs.Synchronous);
                var url = subscribeArgs.ProxyUrl ?? SubscribeProxyUrl;
                // send subscribe request
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = "/meta/subscribe",
                        Subscription = new List<string>(subscribeArgs.Channels),
                        Extensions = subscribeArgs.Extensions
                    },
                    Callback = PerformSubscribeCallback,
                    State = subscribeArgs
                };
                AddToQueue(request, url, synchronous);
                ProcessQueue();
            }
        }

        private void PerformSubscribeCallback(ClientResponseArgs responseArgs) {
            var subscribeArgs = (SubscribeArgs)responseArgs.State;
            var afterEventArgs = new AfterSubscribeArgs {
                MethodArgs = subscribeArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterSubscribe, afterEventArgs, responseArgs)) {
                if (responseArgs.Exception != null) {
                    RaiseSubscribeFailure(subscribeArgs, responseArgs);
                    RaiseSubscribeComplete(subscribeArgs, responseArgs);
                    return;
                }
                // cache for resubscribing
                foreach (var channel in responseArgs.Response.Subscription) {
                    lock (SubscribeArgsCacheLock) {
                        SubscribeArgsCache[channel] = subscribeArgs;
                    }
                }
                // As with binds, resubscribe callbacks skip this so the order list keeps one entry
                // per original subscribe.
                if (!subscribeArgs.Resubscribe) {
                    lock (ReconnectOrderLock) {
                        ReconnectOrder.Add(subscribeArgs);
                    }
                }
                // callbacks
                RaiseSubscribeSuccess(subscribeArgs, responseArgs);
                RaiseSubscribeComplete(subscribeArgs, responseArgs);
            }
        }

        /// <summary>
        /// Unsubscribes from one or more channels with the specified arguments.
        /// </summary>
        /// <param name="unsubscribeArgs">The argument object that specifies any unsubscribe parameters including synchronicity, channels and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Unsubscribe(UnsubscribeArgs unsubscribeArgs) {
            if (unsubscribeArgs.Channels == null || unsubscribeArgs.Channels.Length == 0) {
                throw new ArgumentException("Please specify the channel(s) to unsubscribe.");
            }
            PerformUnsubscribe(unsubscribeArgs);
            return this;
        }

        private void PerformUnsubscribe(UnsubscribeArgs unsubscribeArgs) {
            var beforeEventArgs = new BeforeUnsubscribeArgs {
                MethodArgs = unsubscribeArgs
            };
            if (RaiseBeforeEvent(OnBeforeUnsubscribe, beforeEventArgs)) {
                // state
                var synchronous = CheckSynchronous(unsubscribeArgs.Synchronous);
                var url = unsubscribeArgs.ProxyUrl ?? UnsubscribeProxyUrl;
                // send unsubscribe request
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = "/meta/unsubscribe",
                        Subscription = new List<string>(unsubscribeArgs.Channels),
                        Extensions = unsubscribeArgs.Extensions
                    },
                    Callback = PerformUnsubscribeCallback,
                    State = unsubscribeArgs
                };
                AddToQueue(request, url, synchronous);
                ProcessQueue();
            }
        }

        private void PerformUnsubscribeCallback(ClientResponseArgs responseArgs) {
            var unsubscribeArgs = (UnsubscribeArgs)responseArgs.State;
            var afterEventArgs = new AfterUnsubscribeArgs {
                MethodArgs = unsubscribeArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterUnsubscribe, afterEventArgs, responseArgs)) {
                if (responseArgs.Exception != null) {
                    RaiseUnsubscribeFailure(unsubscribeArgs, responseArgs);
                    RaiseUnsubscribeComplete(unsubscribeArgs, responseArgs);
                    return;
                }
                // remove subscribe cache
                var unsubscribedChannels = responseArgs.Response.Subscription;
                foreach (var unsubscribedChannel in unsubscribedChannels) {
                    lock (SubscribeArgsCacheLock) {
                        SubscribeArgs subscribeArgs = null;
                        SubscribeArgsCache.TryGetValue(unsubscribedChannel, out subscribeArgs);
                        if (subscribeArgs != null) {
                            var channels = new List<string>(subscribeArgs.Channels);
                            // List.Remove drops only the first matching channel name; a name
                            // listed twice in the args would leave one copy.
                            channels.Remove(unsubscribedChannel);
                            subscribeArgs.Channels = channels.ToArray();
                            SubscribeArgsCache.Remove(unsubscribedChannel);
                            if (!SubscribeArgsCache.ContainsValue(subscribeArgs)) { // clean up reconnect order if no channels left
                                // ReconnectOrder is changed here under SubscribeArgsCacheLock, not
                                // ReconnectOrderLock.
                                ReconnectOrder.Remove(subscribeArgs);
                            }
                        }
                    }
                }
                // callbacks
                RaiseUnsubscribeSuccess(unsubscribeArgs, responseArgs);
                RaiseUnsubscribeComplete(unsubscribeArgs, responseArgs);
            }
        }

        /// <summary>
        /// Publishes to a channel with the specified arguments.
        /// </summary>
        /// <param name="publishArgs">The argument object that specifies any publish parameters including synchronicity, channel, data and callbacks.</param>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client Publish(PublishArgs publishArgs) {
            // Null and empty strings are both rejected for the channel and the data.
            if (String.IsNullOrEmpty(publishArgs.Channel)) {
                throw new ArgumentException("Please specify the channel to which the data should be published.");
            }
            if (String.IsNullOrEmpty(publishArgs.DataJson)) {
                throw new ArgumentException("Please specify the data to publish.");
            }
            PerformPublish(publishArgs);
            return this;
        }

        private void PerformPublish(PublishArgs publishArgs) {
            var beforeEventArgs = new BeforePublishArgs {
                MethodArgs = publishArgs
            };
            if (RaiseBeforeEvent(OnBeforePublish, beforeEventArgs)) {
                // state
                var synchronous = CheckSynchronous(publishArgs.Synchronous);
                var url = publishArgs.ProxyUrl ?? PublishProxyUrl;
                // send publish request
                var request = new ClientRequest {
                    Message = new Message {
                        Channel = publishArgs.Channel,
                        DataJson = publishArgs.DataJson,
                        Extensions = publishArgs.Extensions
                    },
                    Callback = PerformPublishCallback,
                    State = publishArgs
                };
                AddToQueue(request, url, synchronous);
                ProcessQueue();
            }
        }

        private void PerformPublishCallback(ClientResponseArgs responseArgs) {
            var publishArgs = (PublishArgs)responseArgs.State;
            var afterEventArgs = new AfterPublishArgs {
                MethodArgs = publishArgs
            };
            // fire event
            if (RaiseAfterEvent(OnAfterPublish, afterEventArgs, responseArgs)) {
                if (responseArgs.Exception != null) {
                    RaisePublishFailure(publishArgs, responseArgs);
                    RaisePublishComplete(publishArgs, responseArgs);
                    return;
                }
                // callbacks
                RaisePublishSuccess(publishArgs, responseArgs);
                RaisePublishComplete(publishArgs, responseArgs);
            }
        }

        #endregion

        #region Helper Functions

        private void Send(ClientRequest request, string url, bool synchronous, bool stream) {
            Send(new []{request}, url, synchronous, stream);
        }

        private void Send(ClientRequest[] requests, string url, bool synchronous, bool stream) {
            // map requests
            var requestMapping = new Dictionary<string, ClientRequest>();
            var messages = new List<BayeuxMessage>();
            foreach (var request in requests) {
                // Each message carries the client id current at send time; the handshake goes out
                // with whatever id is held then, null on a first connect.
                request.Message.ClientId = ClientId;
                // Ids come from a counter shared by every send of this client, so they are unique
                // per client and let replies be matched to requests. The first id is "1".
                request.Message.Id = Interlocked.Increment(ref Counter).ToString(CultureInfo.CurrentCulture);
                messages.Add(Message.ToBayeux(request.Message));
                requestMapping[request.Message.Id] = request;
            }
            // build url
            if(String.IsNullOrEmpty(url)) {
                url = RequestUrl;
            }
            url = AbsolutizeUrl(url).ToString();
            // Every request carries the domain key, token and source as query values.
            url = AddQueryToUrl(url, "key", DomainKey);
            url = AddQueryToUrl(url, "token", Token);
            url = AddQueryToUrl(url, "src", Source);
            // build send args
            var timeout = stream ? StreamRequestTimeout : RequestTimeout;
            var httpTransfer = stream ? StreamHttpTransfer : HttpTransfer;
            var sendArgs = new SendContentArgs {
                Sender = this,
                Retries = Retries,
                Referrer = DomainName,
                Synchronous = synchronous,
                Url = url,
                WriteContent = BayeuxMessage.ToJsonMultiple(messages.ToArray()),
                WriteContentType = "application/json",
                Timeout = timeout,
                OnRequestCreated = OnRequestCreated,
                State = new ClientSendState {
                    Requests = requests,
                    RequestMapping = requestMapping,
                    Stream = stream
                },
                Callback = SendCallback
            };
            if (stream) {
                LastStreamSendArgs = sendArgs;
            }
            // send
            httpTransfer.SendContentInternal(sendArgs);
        }

        private void SendCallback(ReceiveContentArgs args) {
            var state = (ClientSendState)args.State;
            // general send error
            if (args.Exception != null) {
                // A transport error fails every request in the post, each with its own state.
                foreach (var request in state.Requests) {
                    request.Callback(new ClientResponseArgs {
                        State = request.State,
                        SendArgs = args.SendArgs,
                        Exception = args.Exception
                    });
                }
                return;
            }
            // parse response(s)
            var bayeuxMessages = BayeuxMessage.FromJsonMultiple(args.ReadContent);
            // An empty or unparsable body counts as a failure for every request in the post.
            if (bayeuxMessages == null || bayeuxMessages.Length == 0) {
                foreach (var request in state.Requests) {
                    request.Callback(new ClientResponseArgs {
                        Exception = new ClientException(InvalidResponseMessage),
                        Latency = args.Latency,
                        State = request.State,
                        SendArgs = args.SendArgs
                    });
                }
                return;
            }
            var streamResponses = new List<BayeuxMessage>();
            // we have a valid response set, map the response to it's request
            foreach (var response in bayeuxMessages) {
                // process advice
                var advice = response.Advice;
                if (advice != null) {
                    // Advice is read from every message before delivery, so the callbacks for this
                    // same reply already see the updated LastReconnect and LastInterval.
                    // Long-polling advice is applied second and so wins when both set a value.
                    ProcessAdvice(advice);
                    var longPollingAdvice = advice.LongPolling;
                    if (longPollingAdvice != null) {
                        ProcessAdvice(longPollingAdvice);
                    }
                }
                // deliver response(s) if not for the stream
                if (!state.Stream || response.Channel == "/meta/connect") {
                    //check corresponding request
                    if (!String.IsNullOrEmpty(response.Id)) {
                        // deliver response
                        ClientRequest request = null;
                        if (state.RequestMapping.TryGetValue(response.Id, out request)) {
                            request.Callback(new ClientResponseArgs {
                                Response = Message.FromBayeux(response),
                                Exception = !response.Successful.HasValue || !response.Successful.Value ?
                                                   new ClientException(response.Error) : null,
                                Latency = args.Latency,
                                State = request.State,
                                SendArgs = args.SendArgs
                            }); 
                        } else {
                            // A reply with an id that is not in this post, or with no id, throws
                            // from inside the transfer callback, and replies later in the batch
                            // are not delivered.
                            throw new ClientException(response.Error);
                        }
                    } else {
                        throw new ClientException(response.Error);
                    }
                } else {
                    streamResponses.Add(response);
                }
            }
            // deliver all the stream message(s) in one lump
            if (streamResponses.Count > 0) {
                // Stream messages are handed to the first request only, because a stream send
                // always carries exactly one request (the connect request built in Stream), so
                // Requests[0] is that request.
                state.Requests[0].Callback(new ClientResponseArgs {
                    Responses = Message.FromBayeuxMultiple(streamResponses.ToArray()),
                    Latency = args.Latency,
                    State = state.Requests[0].State,
                    SendArgs = args.SendArgs
                });
            }
        }

        private void ProcessAdvice(BayeuxBaseAdvice advice) {
            if (advice.Hosts != null) {
                LastHosts = advice.Hosts;
            }
            if (advice.Interval.HasValue) {
                LastInterval = advice.Interval.Value;
            }
            if (advice.Reconnect.HasValue) {
                LastReconnect = advice.Reconnect;
            }
        }

        #endregion

        #region Queue

        /// <summary>
        /// Starts a batch of requests that are held in queue for more efficient network communication.
        /// </summary>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client StartBatch() {
            // InBatch is read and written without a lock.
            InBatch = true;
            return this;
        }

        /// <summary>
        /// Sends any requests held in queue.
        /// </summary>
        /// <returns>The same client instance, to provide a fluent-style interface.</returns>
        public Client EndBatch() {
            InBatch = false;
            ProcessQueue();
            return this;
        }

        private void AddToQueue(ClientRequest request, string url, bool synchronous) {
            // Null means the default url; it is filled in before the key is built so null and
            // RequestUrl share one bucket.
            url = url ?? RequestUrl;
            // The key is one digit for the sync flag followed by the url. ProcessQueue splits it
            // at position 1. For example, a synchronous request to "/ws" gets the key "1/ws", and
            // requests sharing a key go in one HTTP post.
            var key = String.Format("{0}{1}", synchronous ? "1" : "0" , url);
            lock (StateLock) {
                if (!RequestQueue.ContainsKey(key)) {
                    RequestQueue[key] = new List<ClientRequest>();
                }
                RequestQueue[key].Add(request);
            }
        }

        private void ProcessQueue() {
            Dictionary<string, List<ClientRequest>> requestQueue;
            lock (StateLock) {
                // Nothing is sent until connected and outside a batch; requests stay queued and go
                // out from the handshake callback or from EndBatch.
                if (State != ClientState.Connected || InBatch) {
                    return;
                }
                // The queue is swapped for a new one under the lock and sent outside it, so
                // requests added during sending go into the next round.
                requestQueue = RequestQueue;
                RequestQueue = new Dictionary<string, List<ClientRequest>>();
            }
            foreach (var key in requestQueue.Keys) {
                var synchronous = key.Substring(0, 1) == "1" ? true : false;
                var url = key.Substring(1);
                Send(requestQueue[key].ToArray(), url, synchronous, false);
            }
        }

        #endregion

        #region Raise Events

        private void RaiseDelivery(SingleCallback<ReceiveArgs> onReceive, Message response, ClientResponseArgs responseArgs) {
            if (onReceive != null) {
                onReceive(new ReceiveArgs {
                    Channel = response.Channel,
                    DataJson = response.DataJson,
                    Latency = responseArgs.Latency,
                    Extensions = response.Extensions,
                    Timestamp = GetTimestamp(response),
                    ClientId = GetClientId(response),
                    Client = this
                });
            }
        }

        private void RaiseStreamFailure(ConnectArgs connectArgs, ClientResponseArgs responseArgs, bool willReconnect) {
            // The failure is reported, and the state changed, only while a client id is held or
            // the caller asked to hear every stream failure; otherwise the state is left as it
            // was.
            if (!String.IsNullOrEmpty(ClientId) || connectArgs.RepeatOnStreamFailures) {
                // set state
                lock (StateLock) {
                    if (willReconnect) {
                        State = ClientState.Connecting;
                    } else {
                        State = ClientState.Disconnected;
                    }
                }
                if (connectArgs.OnStreamFailure != null) {
                    connectArgs.OnStreamFailure(new StreamFailureArgs {
                        Exception = responseArgs.Exception,
                        Latency = responseArgs.Latency,
                        Extensions = GetExtensions(responseArgs.Response, connectArgs),
                        WillReconnect = willReconnect,
                        Timestamp = GetTimestamp(responseArgs.Response),
                        ClientId = GetClientId(responseArgs.Response),
                        Client = this
                    });
                }
            }
        }

        private bool RaiseConnectFailure(ConnectArgs connectArgs, ClientResponseArgs responseArgs, bool reconnect) {
            if (connectArgs.OnFailure != null) {
                var eventArgs = new ConnectFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, connectArgs),
                    Reconnect = reconnect,
                    IsReconnect = connectArgs.Reconnect,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                };
                connectArgs.OnFailure(eventArgs);
                reconnect = eventArgs.Reconnect;
            }
            return reconnect;
        }

        private void RaiseConnectSuccess(ConnectArgs connectArgs, ClientResponseArgs responseArgs) {
            if (connectArgs.OnSuccess != null) {
                connectArgs.OnSuccess(new ConnectSuccessArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, connectArgs),
                    IsReconnect = connectArgs.Reconnect,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseConnectComplete(ConnectArgs connectArgs, ClientResponseArgs responseArgs) {
            if (connectArgs.OnComplete != null) {
                connectArgs.OnComplete(new ConnectCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, connectArgs),
                    IsReconnect = connectArgs.Reconnect,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }
        private void RaiseDisconnectFailure(DisconnectArgs disconnectArgs, ClientResponseArgs responseArgs) {
            if (disconnectArgs.OnFailure != null) {
                disconnectArgs.OnFailure(new DisconnectFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, disconnectArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseDisconnectSuccess(DisconnectArgs disconnectArgs, ClientResponseArgs responseArgs) {
            if (disconnectArgs.OnSuccess != null) {
                disconnectArgs.OnSuccess(new DisconnectSuccessArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, disconnectArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseDisconnectComplete(DisconnectArgs disconnectArgs, ClientResponseArgs responseArgs) {
            if (disconnectArgs.OnComplete != null) {
                disconnectArgs.OnComplete(new DisconnectCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, disconnectArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseBindFailure(BindArgs bindArgs, ClientResponseArgs responseArgs) {
            if (bindArgs.OnFailure != null) {
                bindArgs.OnFailure(new BindFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, bindArgs),
                    IsRebind = bindArgs.Rebind,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseBindSuccess(BindArgs bindArgs, ClientResponseArgs responseArgs) {
            if (bindArgs.OnSuccess != null) {
                bindArgs.OnSuccess(new BindSuccessArgs {
                    Records = responseArgs.Response.Binding.ToArray(),
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, bindArgs),
                    IsRebind = bindArgs.Rebind,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseBindComplete(BindArgs bindArgs, ClientResponseArgs responseArgs) {
            if (bindArgs.OnComplete != null) {
                bindArgs.OnComplete(new BindCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, bindArgs),
                    IsRebind = bindArgs.Rebind,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseUnbindFailure(UnbindArgs unbindArgs, ClientResponseArgs responseArgs) {
            if (unbindArgs.OnFailure != null) {
                unbindArgs.OnFailure(new UnbindFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, unbindArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseUnbindSuccess(UnbindArgs unbindArgs, ClientResponseArgs responseArgs) {
            if (unbindArgs.OnSuccess != null) {
                unbindArgs.OnSuccess(new UnbindSuccessArgs {
                    Records = responseArgs.Response.Binding.ToArray(),
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, unbindArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseUnbindComplete(UnbindArgs unbindArgs, ClientResponseArgs responseArgs) {
            if (unbindArgs.OnComplete != null) {
                unbindArgs.OnComplete(new UnbindCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, unbindArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseSubscribeFailure(SubscribeArgs subscribeArgs, ClientResponseArgs responseArgs) {
            if (subscribeArgs.OnFailure != null) {
                subscribeArgs.OnFailure(new SubscribeFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, subscribeArgs),
                    IsResubscribe = subscribeArgs.Resubscribe,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseSubscribeSuccess(SubscribeArgs subscribeArgs, ClientResponseArgs responseArgs) {
            if (subscribeArgs.OnSuccess != null) {
                subscribeArgs.OnSuccess(new SubscribeSuccessArgs {
                    Channels = responseArgs.Response.Subscription.ToArray(),
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, subscribeArgs),
                    IsResubscribe = subscribeArgs.Resubscribe,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseSubscribeComplete(SubscribeArgs subscribeArgs, ClientResponseArgs responseArgs) {
            if (subscribeArgs.OnComplete != null) {
                subscribeArgs.OnComplete(new SubscribeCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, subscribeArgs),
                    IsResubscribe = subscribeArgs.Resubscribe,
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseUnsubscribeFailure(UnsubscribeArgs unsubscribeArgs, ClientResponseArgs responseArgs) {
            if (unsubscribeArgs.OnFailure != null) {
                unsubscribeArgs.OnFailure(new UnsubscribeFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, unsubscribeArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseUnsubscribeSuccess(UnsubscribeArgs unsubscribeArgs, ClientResponseArgs responseArgs) {
            if (unsubscribeArgs.OnSuccess != null) {
                unsubscribeArgs.OnSuccess(new UnsubscribeSuccessArgs {
                    Channels = responseArgs.Response.Subscription.ToArray(),
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, unsubscribeArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaiseUnsubscribeComplete(UnsubscribeArgs unsubscribeArgs, ClientResponseArgs responseArgs) {
            if (unsubscribeArgs.OnComplete != null) {
                unsubscribeArgs.OnComplete(new UnsubscribeCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, unsubscribeArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaisePublishFailure(PublishArgs publishArgs, ClientResponseArgs responseArgs) {
            if (publishArgs.OnFailure != null) {
                publishArgs.OnFailure(new PublishFailureArgs {
                    Exception = responseArgs.Exception,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, publishArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaisePublishSuccess(PublishArgs publishArgs, ClientResponseArgs responseArgs) {
            if (publishArgs.OnSuccess != null) {
                publishArgs.OnSuccess(new PublishSuccessArgs {
                    Channel = responseArgs.Response.Channel,
                    DataJson = responseArgs.Response.DataJson,
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, publishArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private void RaisePublishComplete(PublishArgs publishArgs, ClientResponseArgs responseArgs) {
            if (publishArgs.OnComplete != null) {
                publishArgs.OnComplete(new PublishCompleteArgs {
                    Latency = responseArgs.Latency,
                    Extensions = GetExtensions(responseArgs.Response, publishArgs),
                    Timestamp = GetTimestamp(responseArgs.Response),
                    ClientId = GetClientId(responseArgs.Response),
                    Client = this
                });
            }
        }

        private static Extensions GetExtensions(Message response, Extensible methodArgs) {
            if(response != null) {
                return response.Extensions;
            } else {
                return methodArgs.Extensions;
            }
        }

        private static DateTime? GetTimestamp(Message response) {
            if(response != null) {
                return response.Timestamp;
            } else {
                return null;
            }
        }

        private string GetClientId(Message response) {
            // Without a server response, the client's own id is reported instead.
            if(response != null) {
                return response.ClientId;
            } else {
                return ClientId;
            }
        }

        private void RaiseEvent<T>(DoubleCallback<Client, T> eventMethod, T args) where T : ClientEventArgs {
            args.Client = this;
            if (eventMethod != null) {
                eventMethod(this, args);
            }
        }

        private bool RaiseBeforeEvent<T>(DoubleCallback<Client, T> eventMethod, T args) where T: ClientBeforeEventArgs {
            RaiseEvent(eventMethod, args);
            // Any before handler can cancel the action, and then no request is made and no
            // callback runs.
            return !args.Cancel;
        }

        /// <summary>
        /// The response data is copied onto the event args before handlers run, so after handlers
        /// can read the outcome and cancel the callbacks.
        /// </summary>
        private bool RaiseAfterEvent<T>(DoubleCallback<Client, T> eventMethod, T args, ClientResponseArgs responseArgs) where T: ClientAfterEventArgs {
            args.Latency = responseArgs.Latency;
            args.Exception = responseArgs.Exception; 
            args.Response = responseArgs.Response;
            RaiseEvent(eventMethod, args);
            return !args.Cancel;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Disposes the transfer object(s) used by this client. This client will no longer be usable once this method has been called.
        /// </summary>
        public void Dispose() {
            // Disposing stops any pending reconnect timer and shuts down both transfers.
            if (ReconnectTimer != null) {
                ReconnectTimer.Dispose();
            }
            HttpTransfer.Shutdown();
            StreamHttpTransfer.Shutdown();
        }

        /// <summary>
        /// Retrieves the set of subscribed channels.
        /// </summary>
        public SubscribedChannels GetSubscribedChannels() {
            lock (SubscribeArgsCacheLock) {
                // A snapshot of the channel names taken under the lock, so later changes do not
                // affect the returned set.
                return new SubscribedChannels(SubscribeArgsCache.Keys);
            }
        }

        /// <summary>
        /// Retrieves the set of bound records.
        /// </summary>
        public BoundRecords GetBoundRecords() {
            lock (BindArgsCacheLock) {
                return BoundRecords.Clone();
            }
        }

        /// <summary>
        /// Gets the bound record with the specified key.
        /// </summary>
        /// <param name="key">The unique key of the record.</param>
        /// <remarks>We recommend that your keys are always less than 254 bytes.</remarks>
        public Record GetBoundRecord(string key) {
            if(BoundRecords == null) { 
                return null;
            }
            return BoundRecords.GetRecord(key);
        }

        /// <summary>
        /// Gets the value of the bound record with the specified key.
        /// </summary>
        /// <param name="key">The unique key of the record to return a value for.</param>
        /// <remarks>We recommend that your keys are always less than 254 bytes.</remarks>
        public String GetBoundValueJson(string key) {
            var value = GetBoundRecord(key);
            if(value == null) { 
                return null;
            }
            return value.ValueJson;
        }

        #endregion
    }
}
