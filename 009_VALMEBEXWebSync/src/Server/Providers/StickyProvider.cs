using System;
using System.Collections.Generic;
using System.Linq;
using VALMEBEX.WebSync.Server.Providers.Threads;
using log4net;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// Represents a WebSync.Plus data provider that is capable of sticking to a
    /// client in the event it moves from one server to another.
    /// </summary>
    public abstract class StickyProvider : Provider
    {
        /// <summary>
        /// The internal cache layer.
        /// </summary>
        internal Cache Cache { get; set; }

        /// <summary>
        /// The heartbeat thread if its enabled.
        /// </summary>
        internal HeartbeatThread HeartbeatThread { get; private set; }


        // public abstract members
        /// <summary>
        /// Called when the VALMEBEX.WebSync.Server.HttpModule is started.
        /// </summary>
        public abstract void Startup();

        /// <summary>
        /// Called when the HttpApplication is ended.
        /// </summary>
        public abstract void Shutdown();

        /// <summary>
        /// Called after activation sent from active -> standby -> active.  This method should also handle
        /// de-registering a server if it was shutdown.
        /// </summary>
        public abstract void RegisterServer();

        /// <summary>
        /// The method will be called to update the online/offline status of servers.
        /// </summary>
        public abstract void Heartbeat();

        /// <summary>
        /// Stores a newly connected client.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client to store.</param>
        public abstract void StoreClient(ClientIdentity clientIdentity);

        /// <summary>
        /// Stores the bound record values for a particular client.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        /// <param name="records">The records that the client is bound to.</param>
        public abstract void StoreBoundRecords(ClientIdentity clientIdentity, Record[] records);

        /// <summary>
        /// Stores the unbound record values for a particular client.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        /// <param name="records">The records that the client is unbound from.</param>
        public abstract void StoreUnboundRecords(ClientIdentity clientIdentity, Record[] records);

        /// <summary>
        /// Stores the channels that a particular client is subscribed to.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        /// <param name="channels">The channels to store the client subscription to.</param>
        public abstract void StoreSubscribedChannels(ClientIdentity clientIdentity, string[] channels);

        /// <summary>
        /// Stores the channels a particular client is unsubscribed from.
        /// </summary>
        /// <param name="clientId">The identity of the client.</param>
        /// <param name="channels">The channels to store the client unsubscription from.</param>
        public abstract void StoreUnsubscribedChannels(ClientIdentity clientId, string[] channels);

        /// <summary>
        /// Stores a disconnection for a client which has disconnected.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        public abstract void StoreDisconnectedClient(ClientIdentity clientIdentity);

        /// <summary>
        /// Removes clients which have disconnected based on a known list of clients, should 
        /// return an array of the clients who have been disconnected due to idling.
        /// </summary>
        /// <param name="clientIdentities">The identities of the clients to store disconnects for.</param>
        /// <returns>The components of the clients who were idle (removed).</returns>
        public abstract IdledClient[] StoreIdleDisconnectedClients(ClientIdentity[] clientIdentities);

        /// <summary>
        /// Publishes a message to all acceptable subscribers.
        /// </summary>
        /// <param name="message">The message to publish.</param>
        /// <param name="publisherIdentity">The identity of the publisher of the message.</param>
        /// <param name="includePublisher">Whether to publish the message back to the publisher.</param>
        /// <returns>True if the message was published.</returns>
        public abstract bool PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher);

        /// <summary>
        /// Gets the number of clients connected to the server domain.
        /// </summary>
        /// <param name="domainKey">
        /// The domain key of the clients to get counts for, or if null, clients in the unscoped domain.
        /// </param>
        /// <returns>The number of currently connected clients.</returns>
        public abstract int GetClientCount(string domainKey);

        /// <summary>
        /// Gets the number of clients subscribed to a specific channel.
        /// </summary>
        /// <param name="channel">The channel to retrieve the number of subscribed clients.</param>
        /// <param name="domainKey">
        /// The domain key of the clients to check the subscriptions for, 
        /// or if null, the unscoped domain.
        /// </param>
        /// <returns>The number of clients subscribed to the channel.</returns>
        public abstract int GetSubscribedClientCount(string channel, string domainKey);

        /// <summary>
        /// Gets the ids of the connected clients.
        /// </summary>
        /// <param name="domainKey">
        /// The domain key of the clients to get ids for, or 
        /// if null, the unscoped domain will be searched.
        /// </param>
        /// <returns>An array containing the ids of all connected client IDs.</returns>
        public abstract string[] GetClientIds(string domainKey);

        /// <summary>
        /// Gets the ids of connected clients which are subscribed to the specified channel.
        /// </summary>
        /// <param name="channel">The channel to retrieve the client ids for.</param>
        /// <param name="domainKey">
        /// The domain key of the clients to get ids for, or 
        /// if null, the unscoped domain will be searched.
        /// </param>
        /// <returns>An array containing the ids of all connected client IDs subscribed to the given channel.</returns>
        public abstract string[] GetSubscribedClientIds(string channel, string domainKey);

        /// <summary>
        /// Gets connected clients which are subscribed to the specified channel.
        /// </summary>
        /// <param name="channel">The channel to retrieve the client ids for.</param>
        /// <param name="domainKey">
        /// The domain key of the clients to get ids for, or 
        /// if null, the unscoped domain will be searched.
        /// </param>
        /// <returns>An array containing the clients that are subscribed to the given channel.</returns>
        public abstract SubscribedClient[] GetSubscribedClients(string channel, string domainKey);

        /// <summary>
        /// Gets the channels subscribed to by the given client connection.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        /// <returns>An SubscribedChannels instance containing the channels the specified client is subscribed to.</returns>
        public abstract SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity);

        /// <summary>
        /// Gets the records that have been bound by the given client connection.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        /// <returns>A BoundRecords instance containing the records the specified client is bound to.</returns>
        public abstract BoundRecords GetBoundRecords(ClientIdentity clientIdentity);


        // internal methods
        internal override void _Startup()
        {
            // execute startup
            Startup();

            // check if the server is in scope of being able to handle requests
            if (Provider.ForceInitialize || Manager.RequestHandlerExists(true))
            {
                // Cache, registration and the heartbeat are created only when this server can
                // handle requests or initialization is forced. Otherwise Cache stays null, and the
                // cache-backed members below would fail.
                this.Cache = new Cache();
                try
                {
                    // A registration failure is logged, and startup still continues with the
                    // heartbeat.
                    RegisterServer();
                }
                catch (Exception ex)
                {
                    Provider.Log.Error("Could not register server.", ex);
                }
                this.HeartbeatThread = new HeartbeatThread(this);
            }
        }

        internal override void _Shutdown()
        {
            // The heartbeat is stopped before the derived Shutdown so that it does not run against
            // a provider that is shutting down.
            if (this.HeartbeatThread != null)
                this.HeartbeatThread.Shutdown();

            Shutdown();
        }

        internal override bool _ConnectClient(string domainKey, out string clientId)
        {
            // The new id is written out by the out parameter even when storing fails and false is
            // returned.
            clientId = NewClientId();
            ClientIdentity clientIdentity = new ClientIdentity(clientId, domainKey);
            try
            {
                // The client is written to storage before the cache. If storage fails, the cache
                // never sees the client.
                StoreClient(clientIdentity);
            }
            catch (Exception ex)
            {
                Log.Error("Could not store client.", ex);
                return false;
            }
            // The cache is updated only after storage succeeds, so the cache never holds a client
            // that storage lacks.
            Cache.AddClient(clientIdentity);
            return true;
        }

        internal override Record[] _BindClient(ClientIdentity clientIdentity,
            Record[] records)
        {
            // Records are keyed by Key, so for a duplicate key the last one wins. Records with a
            // null or empty key are dropped.
            Dictionary<string, Record> boundRecords = new Dictionary<string, Record>();
            foreach (Record record in records)
            {
                if (!string.IsNullOrEmpty(record.Key))
                {
                    // A null Private flag defaults to false before the record reaches the cache.
                    if (record.Private == null)
                        record.Private = false;
                    boundRecords[record.Key] = record;
                }
            }

            // A null result from the cache is passed straight back. Storage is written only when
            // something actually bound.
            Record[] bindResults = Cache.BindClient(clientIdentity, boundRecords.Values.ToArray());
            if (bindResults == null) { return null; }
            if (bindResults.Length > 0)
            {
                
                // save the results
                try
                {
                    // A storage failure is only logged, so the cache and the returned results can
                    // end up ahead of storage.
                    StoreBoundRecords(clientIdentity, bindResults);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not store bound records.", ex);
                }
            }

            return bindResults;
        }

        internal override Record[] _UnbindClient(ClientIdentity clientIdentity,
            Record[] records)
        {
            Dictionary<string, Record> boundRecords = new Dictionary<string, Record>();
            foreach (Record record in records)
            {
                if (!string.IsNullOrEmpty(record.Key))
                {
                    // Values are cleared because unbinding depends only on the key.
                    record.ValueJson = null;
                    boundRecords[record.Key] = record;
                }
            }

            // Same rules as binding: dedupe by key, pass null through, and store only non-empty
            // results.
            Record[] bindResults = Cache.UnbindClient(clientIdentity, boundRecords.Values.ToArray());
            if (bindResults == null) { return null; }
            if (bindResults.Length > 0)
            {
                
                // save the results
                try
                {
                    StoreUnboundRecords(clientIdentity, bindResults);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not store unbound records.", ex);
                }
            }

            return bindResults;
        }

        internal override string[] _SubscribeClient(ClientIdentity clientIdentity,
            String[] channels)
        {
            // Duplicate channels are removed before the cache sees them.
            HashSet<string> channelSet = new HashSet<string>(channels);

            string[] subscriptions = Cache.SubscribeClient(clientIdentity,
                channelSet.ToArray());
            if (subscriptions == null) { return null; }
            if (subscriptions.Length > 0)
            {
                
                // save the results
                try
                {
                    StoreSubscribedChannels(clientIdentity, subscriptions);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not store subscribed channels.", ex);
                }
            }

            return subscriptions;
        }

        internal override string[] _UnsubscribeClient(ClientIdentity clientIdentity,
            String[] channels)
        {
            HashSet<string> channelSet = new HashSet<string>(channels);

            // The raw channels array goes to the cache, not the deduplicated set.
            string[] unsubscriptions = Cache.UnsubscribeClient(clientIdentity, channels);
            if (unsubscriptions == null) { return null; }
            if (unsubscriptions.Length > 0)
            {
                
                // save the results
                try
                {
                    StoreUnsubscribedChannels(clientIdentity, unsubscriptions);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not store unsubscribed channels.", ex);
                }
            }

            return unsubscriptions;
        }

        internal override bool _DisconnectClient(ClientIdentity clientIdentity)
        {
            try
            {
                // Storage is updated first. If it fails, the client stays in the cache and false
                // is returned.
                StoreDisconnectedClient(clientIdentity);
            }
            catch (Exception ex)
            {
                Log.Error("Could not store disconnected client.", ex);
                return false;
            }
            Cache.RemoveClient(clientIdentity);
            return true;
        }

        internal override IdledClient[] _DisconnectIdleClients(int allowedInactivity)
        {
            // The cache decides which clients are idle. Those identities are then passed to
            // storage, which can also report other clients it considers dead.
            List<IdledClient> idleDisconnected =
                new List<IdledClient>(Cache.GetIdledClients(
                    allowedInactivity));
            if (idleDisconnected.Count > 0)
            {
                Log.InfoFormat("Removing {0} idling client(s).",
                    idleDisconnected.Count);
            }
            ClientIdentity[] clientIdentities = idleDisconnected.ConvertAll(
                new Converter<IdledClient, ClientIdentity>(
                (x) => x.Identity)).ToArray();
            IdledClient[] deadDisconnected;
            try
            {
                // If storage fails, nothing is removed from the cache and an empty array is
                // returned, so the same clients come back on the next check.
                deadDisconnected = StoreIdleDisconnectedClients(clientIdentities);
            }
            catch (Exception ex)
            {
                Log.Error("Could not store idle-disconnected clients.", ex);
                return new IdledClient[0];
            }
            if (idleDisconnected.Count > 0)
            {
                // Only the cache-detected clients are removed here. Dead clients reported by
                // storage are returned for events without being removed from the cache here.
                Cache.RemoveClients(clientIdentities);
            }
            if (deadDisconnected.Length > 0)
            {
                Log.InfoFormat("Removing {0} dead client(s).",
                    deadDisconnected.Length);

                idleDisconnected.AddRange(deadDisconnected);
            }
            return idleDisconnected.ToArray();
        }

        internal override bool _PublishMessage(Message message,
            ClientIdentity publisherIdentity, bool includePublisher)
        {
            try
            {
                bool wasPublished = PublishMessage(message, publisherIdentity,
                    includePublisher);
                // The message is serialized to JSON only when debug logging is on.
                if (wasPublished && Provider.Log.IsDebugEnabled)
                {
                    Log.Debug("Message inserted: " + message.ToJson());
                }
                return wasPublished;
            }
            catch (Exception ex)
            {
                Log.Error("Could not publish message.", ex);
            }
            return false;
        }

        internal override ClientMessages _GetClientMessages(ClientIdentity[] clientIdentity)
        {
            // Messages come only from the cache, with no storage fallback or exception handling.
            // Any error reaches the wait thread's catch.
            return Cache.PickupMessages(clientIdentity);
        }

        internal override bool _VerifyClientExists(ClientIdentity clientIdentity,
            out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
        {
            return Cache.VerifyClientExists(clientIdentity, out boundRecords,
                out subscribedChannels);
        }

        internal override bool _KeepClientAlive(ClientIdentity clientIdentity)
        {
            return Cache.KeepAlive(clientIdentity);
        }

        internal override int _GetClientCount(string domainKey)
        {
            try
            {
                // Failures are logged and turn into 0, so an error cannot be told apart from an
                // empty domain.
                return GetClientCount(domainKey);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get client count.", ex);
            }
            return 0;
        }

        internal override int _GetSubscribedClientCount(string channel,
            string domainKey)
        {
            try
            {
                return GetSubscribedClientCount(channel, domainKey);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get subscribed client count.", ex);
            }
            return 0;
        }

        internal override string[] _GetClientIds(string domainKey)
        {
            try
            {
                // Failures are logged and turn into null.
                return GetClientIds(domainKey);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get client IDs.", ex);
            }
            return null;
        }

        internal override string[] _GetSubscribedClientIds(string channel,
            string domainKey)
        {
            try
            {
                return GetSubscribedClientIds(channel, domainKey);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get subscribed client IDs.", ex);
            }
            return null;
        }

        internal override SubscribedClient[] _GetSubscribedClients(string channel,
            string domainKey)
        {
            try
            {
                return GetSubscribedClients(channel, domainKey);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get subscribed clients.", ex);
            }
            return null;
        }

        internal override SubscribedChannels _GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            try
            {
                return GetSubscribedChannels(clientIdentity);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get subscribed channels.", ex);
            }
            return null;
        }

        internal override BoundRecords _GetBoundRecords(ClientIdentity clientIdentity)
        {
            try
            {
                return GetBoundRecords(clientIdentity);
            }
            catch (Exception ex)
            {
                Log.Error("Could not get bound records.", ex);
            }
            return null;
        }
    }
}
