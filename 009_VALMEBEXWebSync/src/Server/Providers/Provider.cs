/*
 * Base class for providers: subclasses supply the storage-specific client, binding, subscription,
 * publishing and query operations, while the base handles startup, shutdown and dispatch of wait
 * requests. StartupInternal gives the instance a server name unique to that start, hooks a
 * ShutdownMonitor so that host shutdown calls ShutdownInternal, and runs _Startup. Then, when
 * forced or when a request handler exists, it creates one IdleThread and a pool of WaitThreads.
 * QueueWaitRequest spreads requests over that pool round-robin, so it depends on StartupInternal
 * having built the pool. ShutdownInternal stops the threads before calling _Shutdown.
 */
using System;
using System.Threading;
using VALMEBEX.WebSync.Core;
using VALMEBEX.WebSync.Server.Configuration;
using VALMEBEX.WebSync.Server.Threads;
using System.Web.Hosting;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// Provides a base for implementing a WebSync provider.
    /// </summary>
    public abstract class Provider
    {
        #region Fields

        /// <summary>
        /// Created in StartupInternal, where its shutdown event is wired to ShutdownInternal;
        /// ShutdownInternal unwires it again.
        /// </summary>
        private ShutdownMonitor ShutdownMonitor;

        #endregion

        #region Abstract Methods

        /// <summary>
        /// StartupInternal and ShutdownInternal call these two; the abstract methods below are the
        /// operations each concrete provider implements against its own storage.
        /// </summary>
        internal abstract void _Startup();
        internal abstract void _Shutdown();
        internal abstract bool _ConnectClient(string domainKey, out string clientId);
        internal abstract Record[] _BindClient(ClientIdentity clientIdentity, Record[] records);
        internal abstract Record[] _UnbindClient(ClientIdentity clientIdentity, Record[] records);
        internal abstract string[] _SubscribeClient(ClientIdentity clientIdentity, string[] channels);
        internal abstract string[] _UnsubscribeClient(ClientIdentity clientIdentity, string[] channels);
        internal abstract bool _DisconnectClient(ClientIdentity clientIdentity);
        internal abstract IdledClient[] _DisconnectIdleClients(int allowedInactivity);
        internal abstract bool _PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher);
        internal abstract ClientMessages _GetClientMessages(ClientIdentity[] clientIdentities);
        internal abstract bool _VerifyClientExists(ClientIdentity clientIdentity, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels);

        internal abstract bool _KeepClientAlive(ClientIdentity clientIdentity);
        internal abstract int _GetClientCount(string domainKey);
        internal abstract int _GetSubscribedClientCount(string channel, string domainKey);
        internal abstract string[] _GetClientIds(string domainKey);
        internal abstract string[] _GetSubscribedClientIds(string channel, string domainKey);
        internal abstract SubscribedClient[] _GetSubscribedClients(string channel, string domainKey);
        internal abstract SubscribedChannels _GetSubscribedChannels(ClientIdentity clientIdentity);
        internal abstract BoundRecords _GetBoundRecords(ClientIdentity clientIdentity);
        #endregion

        #region Properties

        /// <summary>
        /// Static, so every provider shares one logger, and each constructor call assigns it again.
        /// </summary>
        protected static log4net.ILog Log { get; set; }
        /// <summary>
        /// This and IdleThread stay null when StartupInternal skips or fails before thread
        /// creation; ShutdownInternal checks for that.
        /// </summary>
        internal WaitThread[] WaitThreads { get; private set; }
        internal IdleThread IdleThread { get; private set; }

        /// <summary>
        /// When true, StartupInternal creates the worker threads even if
        /// Manager.RequestHandlerExists returns false.
        /// </summary>
        public static bool ForceInitialize { get; set; }
        internal string ServerName { get; set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Any exception is logged and swallowed, so a failed startup leaves threads partly or not
        /// created instead of throwing to the caller.
        /// </summary>
        internal void StartupInternal()
        {
            Log.Info("Starting up provider.");
            try
            {
                ServerName = Environment.MachineName;
                // Example: a machine named ABCDEFGHIJKLMNOPQR is cut to ABCDEFGHIJKLMNOP, then a
                // hyphen and the 32 hex digits of a new GUID are appended, so names differ on
                // every start, even on one machine.
                if (ServerName.Length > 16) ServerName=ServerName.Substring(0,16);
                ServerName = ServerName + "-" + Guid.NewGuid().ToString().Replace("-", "");
                ShutdownMonitor = new ShutdownMonitor();
                ShutdownMonitor.OnShutdown += new ShutdownMonitorShutdown(this.ShutdownInternal);
                // Runs before any thread is created, so an exception here skips thread creation
                // through the catch below.
                _Startup();
                if (ForceInitialize || Manager.RequestHandlerExists(true))
                {
                    IdleThread = new IdleThread(this);
                    // WaitThreadCount comes from a field initializer, which runs before the
                    // constructor, so its value is already set here.
                    WaitThreads = new WaitThread[WaitThreadCount];
                    for (int i = 0; i < WaitThreads.Length; i++)
                    {
                        WaitThreads[i] = new WaitThread(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Could not start up provider.", ex);
            }
        }

        /// <summary>
        /// Also runs as the ShutdownMonitor's OnShutdown handler; exceptions are logged, not
        /// rethrown.
        /// </summary>
        internal void ShutdownInternal()
        {
            Log.Info("Shutting down provider.");
            try
            {
                // The null checks cover a startup that failed or skipped creating threads.
                if (IdleThread != null)
                {
                    IdleThread.Shutdown();
                }
                if (WaitThreads != null)
                {
                    foreach (WaitThread waitThread in WaitThreads)
                    {
                        waitThread.Shutdown();
                    }
                }
                _Shutdown();
                // A new delegate for the same instance and method compares equal to the one added
                // in StartupInternal, so this removes that handler.
                ShutdownMonitor.OnShutdown -= new ShutdownMonitorShutdown(this.ShutdownInternal);
            }
            catch (Exception ex)
            {
                Log.Error("Could not shut down provider.", ex);
            }
        }

        /// <summary>
        /// Shared round-robin counter; it starts at -1 so that the first increment yields index 0.
        /// </summary>
        private int WaitThreadIndex = -1;
        /// <summary>
        /// One thread per processor except one, but at least one: 8 processors give 7 threads, 1
        /// processor gives 1.
        /// </summary>
        private int WaitThreadCount = (Environment.ProcessorCount == 1) ? 1 : Environment.ProcessorCount - 1;

        /// <summary>
        /// With a single wait thread, every request goes to index 0 and the counter stays
        /// untouched.
        /// </summary>
        internal void QueueWaitRequest(WaitRequest waitRequest)
        {
            int index = 0;
            if (WaitThreadCount > 1)
            {
                // Resets the counter to -1 once it reaches the last index, so the increment below
                // wraps to 0.
                Interlocked.CompareExchange(ref WaitThreadIndex, -1, WaitThreadCount - 1);
                // Round-robin: with 3 threads the indexes go 0, 1, 2, 0; the sign mask and modulo
                // keep the index in range under concurrent calls, even if the counter overflows.
                index = (Interlocked.Increment(ref WaitThreadIndex) & int.MaxValue) % WaitThreadCount;
            }
            // Precondition: StartupInternal must have created WaitThreads before any request is
            // queued.
            WaitThreads[index].QueueRequest(waitRequest);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new Provider instance.
        /// </summary>
        public Provider()
        {
            // Assigns the shared static logger, so Log is set once any provider has been
            // constructed.
            Log = log4net.LogManager.GetLogger(typeof(Provider));
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Generates a new client ID.
        /// </summary>
        /// <returns>The new client ID.</returns>
        public static string NewClientId()
        {
            // A GUID without hyphens, i.e. 32 hexadecimal characters, the same form used as the
            // suffix in ServerName.
            return Guid.NewGuid().ToString().Replace("-", "");
        }
        #endregion
    }
}
