/*
 * Provides a sticky push provider that keeps no state outside the current process. Its lifecycle
 * and persistence hooks do nothing. Client, subscription and binding queries are answered from the
 * inherited Cache. Publishing goes straight to the inherited DistributeMessage.
 */
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers.Sticky
{
    /// <summary>
    /// None of the Store methods write anywhere, so the query methods report only what Cache holds.
    /// </summary>
    public class InProcProvider : StickyPushProvider
    {
        #region Startup / Shutdown / Lifecycle

        public override void Startup()
        {
            // no-op
        }

        public override void Shutdown()
        {
            // no-op
        }

        public override void RegisterServer()
        {
            // no-op
        }

        public override void Heartbeat()
        {
            // no-op
        }
        #endregion

        #region Persistence

        public override void StoreClient(ClientIdentity clientId)
        {
            // no-op
        }

        public override void StoreBoundRecords(ClientIdentity clientIdentity, Record[] records)
        {
            // no-op
        }

        public override void StoreUnboundRecords(ClientIdentity clientIdentity, Record[] records)
        {
            // no-op
        }

        public override void StoreSubscribedChannels(ClientIdentity clientId, string[] channels)
        {
            // no-op
        }

        public override void StoreUnsubscribedChannels(ClientIdentity clientId, string[] channels)
        {
            // no-op
        }

        public override void StoreDisconnectedClient(ClientIdentity clientIdentity)
        {
            // no-op
        }

        /// <summary>
        /// Returns an empty array rather than null, so this provider reports no idled clients.
        /// </summary>
        public override IdledClient[] StoreIdleDisconnectedClients(ClientIdentity[] clientIds)
        {
            return new IdledClient[0];
        }

        #endregion

        #region Publishing

        /// <summary>
        /// The publisher identity and includePublisher flag pass through unchanged, and the result
        /// is DistributeMessage's.
        /// </summary>
        public override bool PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            return DistributeMessage(message, publisherIdentity, includePublisher);
        }

        #endregion

        #region Querying

        /// <summary>
        /// Counts and id lists come from Cache by domain key; the channel queries narrow that to
        /// one channel within the domain.
        /// </summary>
        public override int GetClientCount(string domainKey)
        {
            return Cache.GetClientCount(domainKey);
        }

        public override int GetSubscribedClientCount(string channel, string domainKey)
        {
            return Cache.GetSubscribedClientCount(channel, domainKey);
        }

        public override string[] GetClientIds(string domainKey)
        {
            return Cache.GetClientIds(domainKey);
        }

        public override string[] GetSubscribedClientIds(string channel, string domainKey)
        {
            return Cache.GetSubscribedClientIds(channel, domainKey);
        }

        public override SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
        {
            return Cache.GetSubscribedClients(channel, domainKey);
        }

        /// <summary>
        /// Per-client lookups go through the client identity rather than a domain key.
        /// </summary>
        public override SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            return Cache.GetSubscribedChannels(clientIdentity);
        }

        public override BoundRecords GetBoundRecords(ClientIdentity clientIdentity)
        {
            return Cache.GetBoundRecords(clientIdentity);
        }
        #endregion
    }
}
