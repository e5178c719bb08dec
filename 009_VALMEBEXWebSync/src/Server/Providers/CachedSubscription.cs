using System.Collections.Generic;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// The clients subscribed to one channel of one domain. Every member takes the
    /// subscription's own lock.
    /// </summary>
    internal class CachedSubscription
    {
        private readonly object Lock = new object();
        private readonly List<CachedClient> Clients = new List<CachedClient>();

        public void Add(CachedClient client)
        {
            lock (Lock)
            {
                if (!Clients.Contains(client))
                {
                    Clients.Add(client);
                }
            }
        }

        public void Remove(CachedClient client)
        {
            lock (Lock)
            {
                Clients.Remove(client);
            }
        }

        public int GetClientCount()
        {
            lock (Lock)
            {
                return Clients.Count;
            }
        }

        public List<CachedClient> GetClients()
        {
            lock (Lock)
            {
                return new List<CachedClient>(Clients);
            }
        }

        /// <summary>
        /// Queues the message for every subscribed client, leaving out the publisher unless
        /// includePublisher is set.
        /// </summary>
        public void Distribute(Message message, string publisherClientId, bool includePublisher)
        {
            foreach (CachedClient client in GetClients())
            {
                if (includePublisher || client.Identity.ClientId != publisherClientId)
                {
                    client.AddMessage(message);
                }
            }
        }
    }
}
