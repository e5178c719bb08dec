using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// Represents a WebSync provider which is not stateful; meaning, each request is executed atomically.
    /// </summary>
    public abstract class StatelessProvider : Provider
    {
        /// <summary>
        /// Starts this provider, preparing it for use.
        /// </summary>
        public abstract void Startup();

        /// <summary>
        /// Shuts this provider down, relinquishing resources it may have allocated.
        /// </summary>
        public abstract void Shutdown();

        /// <summary>
        /// Connects a client to the server.
        /// </summary>
        /// <param name="clientIdentity">The client to connect.</param>
        /// <returns>True if the client was connected; other false, such as in the case that the client was already connected.</returns>
        public abstract bool ConnectClient(ClientIdentity clientIdentity);

        /// <summary>
        /// Binds records to a client.
        /// </summary>
        /// <param name="clientIdentity">The client to associate with bound records.</param>
        /// <param name="records">The records to bind.</param>
        /// <returns>Binds that were only persisted due to their sticky nature.</returns>
        public abstract Record[] BindClient(ClientIdentity clientIdentity, Record[] records);

        /// <summary>
        /// Unbinds records from a client.
        /// </summary>
        /// <param name="clientIdentity">The client to associate with unbound records.</param>
        /// <param name="records">The records to unbind.</param>
        /// <returns>Binds that were only persisted due to their sticky nature.</returns>
        public abstract Record[] UnbindClient(ClientIdentity clientIdentity, Record[] records);

        /// <summary>
        /// Subscribes a client to the specified channels.
        /// </summary>
        /// <param name="clientIdentity">The client to subscribe.</param>
        /// <param name="channels">The channels the client is to subscribe to.</param>
        /// <returns>The channels actually subscribed to. Non-subscribable channels will not be subscribed, and will not be returned here.</returns>
        public abstract string[] SubscribeClient(ClientIdentity clientIdentity, string[] channels);

        /// <summary>
        /// Unsubscribes a client from the specified channels.
        /// </summary>
        /// <param name="clientIdentity">The client to unsubscribe.</param>
        /// <param name="channels">The channels the client is to unsubscribe from.</param>
        /// <returns>Returns the channels actually unsubscribed from.</returns>
        public abstract string[] UnsubscribeClient(ClientIdentity clientIdentity, string[] channels);

        /// <summary>
        /// Disconnects a client from the server.
        /// </summary>
        /// <param name="clientIdentity">The client to disconnect.</param>
        /// <returns>True if the client was disconnected; otherwise false, such as in the case that the client was already disconnected.</returns>
        public abstract bool DisconnectClient(ClientIdentity clientIdentity);

        /// <summary>
        /// Disconnects idle clients from the server.
        /// </summary>
        /// <param name="allowedInactivity">The number of elapsed seconds since last confirmed client activity, after which clients are considered idle.</param>
        /// <returns>Idled clients that were disconnected.</returns>
        public abstract IdledClient[] DisconnectIdleClients(int allowedInactivity);

        /// <summary>
        /// Gets messages published for subscribed clients.
        /// </summary>
        /// <param name="clientIdentities">The clients for which to get messages.</param>
        /// <returns>Messages published for subscribed clients.</returns>
        public abstract ClientMessages GetClientMessages(ClientIdentity[] clientIdentities);

        /// <summary>
        /// Publishes a message to the associated clients.
        /// </summary>
        /// <param name="message">The message to publish.</param>
        /// <param name="publisherIdentity">The client who is publishing this message.</param>
        /// <param name="includePublisher">True to include the publisher in delivery of the message; otherwise false.</param>
        /// <returns>True if the message was published successfully; otherwise false.</returns>
        public abstract bool PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher);

        /// <summary>
        /// Checks whether the specified client even exists.
        /// </summary>
        /// <param name="clientIdentity">The client for which to check existence.</param>
        /// <param name="boundRecords">Records bound to the client.</param>
        /// <param name="subscribedChannels">Channels to which the client is subscribed.</param>
        /// <returns>True if the client exists; otherwise false.</returns>
        public abstract bool VerifyClientExists(ClientIdentity clientIdentity, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels);

        /// <summary>
        /// Registers activity with a client, preventing it from being disconnected while idle.
        /// </summary>
        /// <param name="clientIdentity">The client with which to register activity.</param>
        /// <returns>True if the client exists and activity was registered; otherwise false, such as in the case that the client isn't connected.</returns>
        public abstract bool KeepClientAlive(ClientIdentity clientIdentity);

        /// <summary>
        /// Gets the total number of connected clients, within the specified domain.
        /// </summary>
        /// <param name="domainKey">The domain within which to count clients.</param>
        /// <returns>The total number of connected clients, within the specified domain.</returns>
        public abstract int GetClientCount(string domainKey);

        /// <summary>
        /// Gets the number of clients connected to the specified channel, within the specified domain.
        /// </summary>
        /// <param name="channel">The channel within which to look for connections.</param>
        /// <param name="domainKey">The domain within which to count subscribed clients.</param>
        /// <returns>The number of subscribed clients.</returns>
        public abstract int GetSubscribedClientCount(string channel, string domainKey);

        /// <summary>
        /// Gets the IDs of all the connected clients, within the specified domain.
        /// </summary>
        /// <param name="domainKey">The domain within which to look for connected clients.</param>
        /// <returns>The client IDs.</returns>
        public abstract string[] GetClientIds(string domainKey);

        /// <summary>
        /// Gets the IDs of all the clients connected to the specified channel, within the specified domain.
        /// </summary>
        /// <param name="channel">The channel within which to look for subscribed clients.</param>
        /// <param name="domainKey">The domain within which to look for subscribed clients.</param>
        /// <returns>The client IDs.</returns>
        public abstract string[] GetSubscribedClientIds(string channel, string domainKey);

        /// <summary>
        /// Gets information regarding the subscribed clients.
        /// </summary>
        /// <param name="channel">The channel for which to get information regarding subscribed clients.</param>
        /// <param name="domainKey">The domain within which to get subscribed clients.</param>
        /// <returns>Information regarding the subscribed clients.</returns>
        public abstract SubscribedClient[] GetSubscribedClients(string channel, string domainKey);

        /// <summary>
        /// Gets channels to which the specified client is subscribed.
        /// </summary>
        /// <param name="clientIdentity">The client for which to get subscribed channels.</param>
        /// <returns>Channels to which the client is subscribed.</returns>
        public abstract SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity);

        /// <summary>
        /// Gets records bound to the specified client.
        /// </summary>
        /// <param name="clientIdentity">The client for which to get bound records.</param>
        /// <returns>Records bound to the client.</returns>
        public abstract BoundRecords GetBoundRecords(ClientIdentity clientIdentity);

        #region Overrides

        /// <summary>
        /// The provider only starts when initialization is forced or a request handler is
        /// registered. A failing Startup is logged and swallowed, so the provider may remain
        /// unstarted without any error reaching the caller.
        /// </summary>
        internal override void _Startup()
        {
            if (ForceInitialize || Manager.RequestHandlerExists(false))
            {
                try
                {
                    Startup();
                }
                catch (System.Exception ex)
                {
                    Log.Error("Could not start up stateless provider.", ex);
                }
            }
        }

        /// <summary>
        /// Shutdown errors are logged, not rethrown, so a failing provider cannot stop the rest of
        /// the teardown.
        /// </summary>
        internal override void _Shutdown()
        {
            try
            {
                Shutdown();
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not shut down stateless provider.", ex);
            }
        }

        /// <summary>
        /// The client id is generated before the store is asked to connect the client. The out
        /// value is set even when connecting fails or throws, and the caller must rely on the
        /// return value rather than the id.
        /// </summary>
        internal override bool _ConnectClient(string domainKey, out string clientId)
        {
            clientId = NewClientId();
            ClientIdentity clientIdentity = new ClientIdentity(clientId, domainKey);

            try
            {
                if (ConnectClient(clientIdentity))
                {
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not connect client.", ex);
            }

            return false;
        }

        /// <summary>
        /// Records with a null or empty key are silently dropped. For the same key, the last record
        /// wins. For example, keys [a, b, a, ""] produce two records, a (the second one) and b. The
        /// caller's Record objects are modified in place.
        /// </summary>
        internal override Record[] _BindClient(ClientIdentity clientIdentity, Record[] records)
        {
            System.Collections.Generic.Dictionary<string, Record> distinctRecords = new System.Collections.Generic.Dictionary<string, Record>();
            // The loop runs outside the try, so a null records array or a null element throws to
            // the caller instead of being logged.
            foreach (Record record in records)
            {
                if (string.IsNullOrEmpty(record.Key))
                {
                    continue;
                }

                // An unset Private flag is stored as false, so the store never receives a null
                // privacy value.
                if (!record.Private.HasValue)
                {
                    record.Private = false;
                }

                distinctRecords[record.Key] = record;
            }

            try
            {
                return BindClient(clientIdentity, System.Linq.Enumerable.ToArray(distinctRecords.Values));
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not bind client.", ex);
            }

            // Null means the store call threw. It is distinct from an empty array returned by a
            // successful bind.
            return null;
        }

        internal override Record[] _UnbindClient(ClientIdentity clientIdentity, Record[] records)
        {
            System.Collections.Generic.Dictionary<string, Record> distinctRecords = new System.Collections.Generic.Dictionary<string, Record>();
            foreach (Record record in records)
            {
                if (string.IsNullOrEmpty(record.Key))
                {
                    continue;
                }

                // Only the key matters for unbinding. ValueJson is cleared on the caller's own
                // Record objects, so those values are lost after the call.
                record.ValueJson = null;
                distinctRecords[record.Key] = record;
            }

            try
            {
                return UnbindClient(clientIdentity, System.Linq.Enumerable.ToArray(distinctRecords.Values));
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not unbind client.", ex);
            }

            return null;
        }

        internal override string[] _SubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            // HashSet removes duplicate channels but does not keep input order, so the channels
            // passed on may come in a different order. A null channels array throws here, outside
            // the try.
            System.Collections.Generic.HashSet<string> distinctChannels = new System.Collections.Generic.HashSet<string>(channels);

            try
            {
                return SubscribeClient(clientIdentity, System.Linq.Enumerable.ToArray(distinctChannels));
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not subscribe client.", ex);
            }

            // Null marks a failed store call. A successful call that subscribed nothing returns
            // whatever the store returned.
            return null;
        }

        internal override string[] _UnsubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            // Same de-duplication as subscribe. Ordering is not preserved, and a null array throws
            // before the try.
            System.Collections.Generic.HashSet<string> distinctChannels = new System.Collections.Generic.HashSet<string>(channels);

            try
            {
                return UnsubscribeClient(clientIdentity, System.Linq.Enumerable.ToArray(distinctChannels));
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not unsubscribe client.", ex);
            }

            return null;
        }

        internal override bool _DisconnectClient(ClientIdentity clientIdentity)
        {
            try
            {
                return DisconnectClient(clientIdentity);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not disconnect client.", ex);
            }

            return false;
        }

        /// <summary>
        /// Failures here are logged under a generic "process activity" message. A null result means
        /// no idle clients were reported, not that none exist.
        /// </summary>
        internal override IdledClient[] _DisconnectIdleClients(int allowedInactivity)
        {
            try
            {
                return DisconnectIdleClients(allowedInactivity);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not process activity.", ex);
            }

            return null;
        }

        /// <summary>
        /// Null means the fetch threw. The concrete provider's result simply leaves out clients
        /// with nothing pending.
        /// </summary>
        internal override ClientMessages _GetClientMessages(ClientIdentity[] clientIdentities)
        {
            try
            {
                return GetClientMessages(clientIdentities);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not get client messages.", ex);
            }

            return null;
        }

        /// <summary>
        /// Any exception from the store becomes false, so callers cannot tell a failed publish from
        /// one the provider itself rejected.
        /// </summary>
        internal override bool _PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            try
            {
                return PublishMessage(message, publisherIdentity, includePublisher);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not publish message.", ex);
            }

            return false;
        }

        /// <summary>
        /// The out parameters are assigned only on the exception path below. A successful call
        /// relies on the concrete provider to set them.
        /// </summary>
        internal override bool _VerifyClientExists(ClientIdentity clientIdentity, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
        {
            try
            {
                return VerifyClientExists(clientIdentity, out boundRecords, out subscribedChannels);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not verify the client exists.", ex);
            }

            // Out parameters must be assigned before returning, so both are set to null when
            // verification throws.
            boundRecords = null;
            subscribedChannels = null;
            return false;
        }

        internal override bool _KeepClientAlive(ClientIdentity clientIdentity)
        {
            try
            {
                return KeepClientAlive(clientIdentity);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not keep client alive.", ex);
            }

            return false;
        }

        /// <summary>
        /// Zero is returned both when there are no clients and when the count query failed. Only
        /// the log tells these apart.
        /// </summary>
        internal override int _GetClientCount(string domainKey)
        {
            try
            {
                return GetClientCount(domainKey);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not get client count.", ex);
            }

            return 0;
        }

        /// <summary>
        /// Zero here has the same double meaning: no subscribers, or a failed query.
        /// </summary>
        internal override int _GetSubscribedClientCount(string channel, string domainKey)
        {
            try
            {
                return GetSubscribedClientCount(channel, domainKey);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not get subscribed client count.", ex);
            }

            return 0;
        }

        /// <summary>
        /// Null, unlike an empty array, means the lookup threw.
        /// </summary>
        internal override string[] _GetClientIds(string domainKey)
        {
            try
            {
                return GetClientIds(domainKey);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not get client IDs.", ex);
            }

            return null;
        }

        internal override string[] _GetSubscribedClientIds(string channel, string domainKey)
        {
            try
            {
                return GetSubscribedClientIds(channel, domainKey);
            }
            catch (System.Exception ex)
            {
                Log.Error("Could not get subscribed client IDs.", ex);
            }

            return null;
        }

        internal override SubscribedClient[] _GetSubscribedClients(string channel, string domainKey)
        {
            try
            {
                return GetSubscribedClients(channel, domainKey);
            }
            catch (System.Exception ex)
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
            catch (System.Exception ex)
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
            catch (System.Exception ex)
            {
                Log.Error("Could not get bound records.", ex);
            }

            return null;
        }

        #endregion
    }
}
