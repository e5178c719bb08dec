/*
 * Runs a background loop that asks the provider to remove clients idle longer than
 * AllowedInactivity, then raises the disconnect lifecycle events for each removed client. For each
 * idled client it fires BeforeDisconnect, then BeforeUnsubscribe and AfterUnsubscribe if the
 * client held channels, and finally AfterDisconnect, all with the Idler source and a null HTTP
 * context. The loop thread and the caller of Shutdown share the volatile Inactive and ShuttingDown
 * flags: Shutdown sets ShuttingDown and waits until the loop marks itself Inactive. Constructing
 * an instance starts the thread at once.
 */
using System;
using System.Threading;
using System.Web;
using System.Linq;
using log4net;
using VALMEBEX.WebSync.Server.Providers;

namespace VALMEBEX.WebSync.Server.Threads
{
    /// <summary>
    /// Handles idle disconnection of inactive clients.
    /// </summary>
    internal class IdleThread
    {
        /// <summary>
        /// The log for events in this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(IdleThread));


        /// <summary>
        /// The provider that will do the actual idle disconnections.
        /// </summary>
        private Provider Provider;

        /// <summary>
        /// Prevents some of the optimization that a compiler does.
        /// </summary>
        private volatile bool Inactive;

        /// <summary>
        /// Prevents some of the optimization that a compiler does.
        /// </summary>
        private volatile bool ShuttingDown;

        /// <summary>
        /// The thread handling the idle disconnections.
        /// </summary>
        private Thread Thread;


        /// <summary>
        /// The interval in milliseconds between idle checks.
        /// </summary>
        private int Interval = Config.Current.Server.LatencyBuffer;

        /// <summary>
        /// How long the client can go unchecked before they are idle-disconnected.
        /// </summary>
        private int AllowedInactivity = Config.Current.Server.Timeout + 
            Config.Current.Server.ReconnectInterval + Config.Current.Server.LatencyBuffer;


        /// <summary>
        /// Creates a new idle thread & starts it.
        /// </summary>
        /// <param name="provider">The provider that will do the actual work.</param>
        public IdleThread(Provider provider)
        {
            // The provider is assigned before the thread starts because Loop uses it on its first
            // pass.
            Provider = provider;

            Log.Info("Starting idle thread.");

            // With hypothetical settings of Timeout 25000, ReconnectInterval 5000 and
            // LatencyBuffer 5000, the loop runs every 5000 ms and disconnects clients idle for
            // more than 35000 ms.
            Thread = new Thread(Loop);
            // A background thread does not keep the process alive when foreground threads end. The
            // flag has to be set before Start.
            Thread.IsBackground = true;
            Thread.Start();
        }


        /// <summary>
        /// Shuts down the idle thread.
        /// </summary>
        internal void Shutdown()
        {
            // ShuttingDown is volatile so the loop thread sees this write on its next check.
            ShuttingDown = true;

            // wait until the loop is inactive
            while (!this.Inactive)
            {
                // Polls every millisecond. It returns once the loop is sleeping between passes or
                // has exited, so a pass already in progress finishes first.
                Thread.Sleep(1);
            }
        }


        /// <summary>
        /// Loops disconnecting idle clients.
        /// </summary>
        private void Loop()
        {
            // ShuttingDown is checked only at the top of each pass, so a pass that has started
            // always runs to the end.
            while (!ShuttingDown)
            {
                try
                {
                    // The result may be null, which is handled below. The shown sticky provider
                    // returns an empty array when storing the disconnects fails.
                    IdledClient[] idledClients = Provider._DisconnectIdleClients(AllowedInactivity);
                    // loop through & notify of disconnect
                    if (idledClients != null)
                    {
                        foreach (IdledClient idledClient in idledClients)
                        {
                            // domainKey is a local because FireEvent takes it by ref. The same
                            // local is passed to all four events, so a handler's change carries
                            // into the later events for this client.
                            string domainKey = idledClient.Identity.DomainKey;

                            // Synthesizes the request a client would send for a disconnect, so
                            // handlers can treat idle removals like client-initiated ones.
                            Core.Message disconnectMessage = new Core.Message
                            {
                                Channel = "/meta/disconnect",
                                ClientId = idledClient.Identity.ClientId,
                                Successful = true,
                                Timestamp = DateTime.UtcNow
                            };
                            RequestManager.FireEvent(
                                VALMEBEX.WebSync.Server.EventType.BeforeDisconnect,
                                VALMEBEX.WebSync.Server.EventSource.Idler,
                                (HttpContextBase)null,
                                idledClient.BoundRecords,
                                idledClient.SubscribedChannels,
                                ref disconnectMessage,
                                ref domainKey,
                                true);

                            // The unsubscribe events fire only when the client had at least one
                            // channel. A null or empty set skips straight to AfterDisconnect.
                            if (idledClient.SubscribedChannels != null &&
                                idledClient.SubscribedChannels.Count > 0)
                            {
                                Core.Message autoUnsubscribeMessage =
                                    new Core.Message
                                    {
                                        Channel = "/meta/unsubscribe",
                                        ClientId = idledClient.Identity.ClientId,
                                        Subscription = idledClient.SubscribedChannels.ToList(),
                                        Successful = true,
                                        Timestamp = DateTime.UtcNow
                                    };
                                RequestManager.FireEvent(
                                    VALMEBEX.WebSync.Server.EventType.BeforeUnsubscribe,
                                    VALMEBEX.WebSync.Server.EventSource.Idler,
                                    (HttpContextBase)null,
                                    idledClient.BoundRecords,
                                    idledClient.SubscribedChannels,
                                    ref autoUnsubscribeMessage,
                                    ref domainKey,
                                    true);

                                // The response lists every channel the client held when it went
                                // idle.
                                Core.Message unsubscribedMessage =
                                    MessageUtility.BuildUnsubscribeResponse(
                                        idledClient.Identity.ClientId,
                                        idledClient.SubscribedChannels.ToArray(),
                                        true, null, null, null, null, DateTime.UtcNow);
                                RequestManager.FireEvent(
                                    VALMEBEX.WebSync.Server.EventType.AfterUnsubscribe,
                                    VALMEBEX.WebSync.Server.EventSource.Idler,
                                    (HttpContextBase)null,
                                    idledClient.BoundRecords,
                                    idledClient.SubscribedChannels,
                                    ref unsubscribedMessage,
                                    ref domainKey,
                                    true);
                            }

                            Core.Message disconnectedMessage =
                                MessageUtility.BuildDisconnectResponse(
                                    idledClient.Identity.ClientId,
                                    true, null, null, null, DateTime.UtcNow);
                            RequestManager.FireEvent(
                                VALMEBEX.WebSync.Server.EventType.AfterDisconnect,
                                VALMEBEX.WebSync.Server.EventSource.Idler,
                                (HttpContextBase)null,
                                idledClient.BoundRecords,
                                idledClient.SubscribedChannels,
                                ref disconnectedMessage,
                                ref domainKey,
                                true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The try wraps the whole batch. An exception in one client's events skips the
                    // remaining clients of that batch, and the loop then continues on its next
                    // pass.
                    Log.Error("Unknown error in idle thread.", ex);
                }

                // mark inactive & sleep for an interval
                this.Inactive = true;
                // Inactive is true only while sleeping, which is the window in which Shutdown may
                // return.
                Thread.Sleep(this.Interval);
                this.Inactive = false;
            }

            // Set again after the loop exits, so a Shutdown call that arrives late still sees
            // Inactive and returns.
            this.Inactive = true;
        }
    }
}
