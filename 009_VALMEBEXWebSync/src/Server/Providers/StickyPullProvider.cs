/*
 * Base for providers whose messages must be fetched: subclasses implement PickupMessages, and a
 * background thread calls PickupAndDistribute at a fixed interval to hand the fetched envelopes to
 * the cache.
 */
using System;
using VALMEBEX.WebSync.Core;
using VALMEBEX.WebSync.Server.Providers.Threads;

namespace VALMEBEX.WebSync.Server.Providers
{
    public abstract class StickyPullProvider : StickyProvider
    {
        #region Methods to implement

        public abstract Envelope[] PickupMessages();

        #endregion

        #region Internal deploy methods

        internal override void _Startup()
        {
            base._Startup();

            // The thread is started only when initialization is forced or a request handler
            // exists.
            if (Provider.ForceInitialize || Manager.RequestHandlerExists(true))
            {
                // Only start the pickup-and-distribute thread if the request
                // handler is present.
                PickupAndDistributeThread = new PickupAndDistributeThread(this);
            }
        }

        /// <summary>
        /// The polling thread is stopped before the base shutdown runs.
        /// </summary>
        internal override void _Shutdown()
        {
            if (PickupAndDistributeThread != null)
            {
                PickupAndDistributeThread.Shutdown();
            }

            base._Shutdown();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// A pickup that throws is logged and treated like a null result, so nothing is distributed
        /// that round.
        /// </summary>
        internal void PickupAndDistribute()
        {
            Envelope[] messages = null;

            try
            {
                messages = PickupMessages();
            }
            catch (Exception e)
            {
                Log.Error("Could not pickup messages.", e);
            }

            if (messages == null)
            {
                return;
            }

            if (messages.Length > 0 && Log.IsDebugEnabled)
            {
                Log.Debug("About to distribute " + messages.Length + " messages.");
            }

            foreach (Envelope message in messages)
            {
                Cache.DistributeMessage(message.Message, message.PublisherIdentity, message.IncludePublisher);
            }
        }

        #endregion

        #region Internal variables

        internal PickupAndDistributeThread PickupAndDistributeThread { get; private set; }

        #endregion
    }
}
