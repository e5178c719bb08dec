/*
 * Keeps in memory the connected clients and the per-domain channel subscriptions, in two
 * Hashtables, each with its own lock for writes and full enumerations. Clients are keyed by
 * ClientIdentity. Subscriptions are keyed by a domain key joined to a channel name; subscribing
 * creates them and publishing looks them up. A client must be added with AddClient before bind,
 * subscribe or keep-alive calls, which return null or false for identities not in the table.
 * Published messages go through DistributeMessage to the matching CachedSubscription and are later
 * drained per client by PickupMessages; GetIdledClients compares each client's last activity tick
 * against an inactivity limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    [Serializable]
    internal class Cache
    {

        #region Variables

        // <clientKey, CachedClient>
        private Hashtable CachedClients = new Hashtable();
        // <subscriptionKey, CachedSubscription>
        private Hashtable CachedSubscriptions = new Hashtable();

        /// <summary>
        /// Writes and whole-table enumerations take the matching lock; single-key reads such as
        /// GetClient and GetSubscription do not.
        /// </summary>
        private Object CachedClientsLock = new Object();
        private Object CachedSubscriptionsLock = new Object();

        #endregion

        #region Interface methods

        /// <summary>
        /// Returns null when the identity has no entry; the Hashtable matches keys through
        /// ClientIdentity's Equals and GetHashCode.
        /// </summary>
        public CachedClient GetClient(ClientIdentity clientIdentity)
        {
            return CachedClients[clientIdentity] as CachedClient;
        }

        /// <summary>
        /// An identity already present keeps its existing CachedClient and whatever state that
        /// object holds, so calling this twice does not reset the client.
        /// </summary>
        public void AddClient(ClientIdentity clientIdentity)
        {
            // If the client already exists, do nothing.
            if (GetClient(clientIdentity) != null)
            {
                return;
            }

            // Store the client.
            CachedClient client = new CachedClient()
            {
                Identity = clientIdentity
            };
            lock (CachedClientsLock)
            {
                CachedClients[clientIdentity] = client;
            }
        }

        /// <summary>
        /// Returns false for an unknown identity. The client leaves the client table first, and is
        /// then detached from every subscription it was listed in.
        /// </summary>
        public bool RemoveClient(ClientIdentity clientIdentity)
        {
            // Check for the client's existence.
            CachedClient client = GetClient(clientIdentity);
            if (client == null)
            {
                return false;
            }

            // Remove the client, the subscriptions list, the subscriptions,
            // and the bindings.
            lock (CachedClientsLock)
            {
                CachedClients.Remove(clientIdentity);
            }

            // Unsubscribe!
            SubscribedChannels channels = client.GetSubscribedChannels();
            foreach (string channel in channels)
            {
                CachedSubscription subscription = GetSubscription(channel, clientIdentity.DomainKey);
                if (subscription != null)
                {
                    subscription.Remove(client);
                }
            }

            return true;
        }

        /// <summary>
        /// The result of each removal is ignored, so unknown identities pass without notice; a null
        /// array makes the foreach throw.
        /// </summary>
        public void RemoveClients(ClientIdentity[] clientIdentities)
        {
            // Remove the clients.
            foreach (ClientIdentity clientIdentity in clientIdentities)
            {
                RemoveClient(clientIdentity);
            }
        }

        public ExistingClient[] GetExistingClients()
        {
            // Grab all clients.
            ArrayList clients;
            // The values are copied under the lock so that building the records below, which calls
            // into each client, does not hold the table lock.
            lock (CachedClientsLock)
            {
                clients = new ArrayList(CachedClients.Values);
            }

            // Build records of what each client is doing.
            List<ExistingClient> records = new List<ExistingClient>();
            foreach (CachedClient client in clients)
            {
                records.Add(new ExistingClient()
                {
                    Identity = client.Identity,
                    BoundRecords = client.GetBoundRecords(),
                    SubscribedChannels = client.GetSubscribedChannels()
                });
            }

            // Return.
            return records.ToArray();
        }

        /// <summary>
        /// Domain matching is exact, case-sensitive string equality on Identity.DomainKey.
        /// </summary>
        public int GetClientCount(string domainKey)
        {
            int count = 0;

            lock (CachedClientsLock)
            {
                foreach (CachedClient client in CachedClients.Values)
                {
                    if (client.Identity.DomainKey == domainKey)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counts clients of every domain and reads Count without taking the lock.
        /// </summary>
        internal int GetClientCount()
        {
            return CachedClients.Count;
        }

        public int GetSubscribedClientCount(string channel, string domainKey)
        {
            CachedSubscription subscription = GetSubscription(channel, domainKey);

            // An absent subscription entry yields 0, not an error.
            return subscription == null ? 0 : subscription.GetClientCount();
        }

        public string[] GetClientIds(string domainKey)
        {
            List<string> clientIds = new List<string>();

            lock (CachedClientsLock)
            {
                foreach (CachedClient client in CachedClients.Values)
                {
                    if (client.Identity.DomainKey == domainKey)
                    {
                        clientIds.Add(client.Identity.ClientId);
                    }
                }
            }

            return clientIds.ToArray();
        }

        /// <summary>
        /// Returns an empty array, never null, when the channel has no subscription entry in that
        /// domain.
        /// </summary>
        public string[] GetSubscribedClientIds(string channel, string domainKey)
        {
            CachedSubscription subscription = GetSubscription(channel, domainKey);
            if (subscription == null)
            {
                return new string[] { };
            }

            List<CachedClient> clients = subscription.GetClients();

            return clients.ConvertAll<string>(delegate(CachedClient x) { return x.Identity.ClientId; }).ToArray();
        }

        public SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
        {
            CachedSubscription subscription = GetSubscription(channel, domainKey);
            if (subscription == null)
            {
                return new SubscribedClient[] { };
            }

            List<CachedClient> clients = subscription.GetClients();

            // Each result pairs a subscriber's client id with a fresh copy of its bound records
            // taken from the client.
            return clients.ConvertAll<SubscribedClient>(delegate(CachedClient x) { return new SubscribedClient() { Id = x.Identity.ClientId, BoundRecords = x.GetBoundRecords() }; }).ToArray();
        }

        /// <summary>
        /// allowedInactivity is in milliseconds, the unit of Environment.TickCount, which wraps
        /// from Int32.MaxValue to Int32.MinValue.
        /// </summary>
        public IdledClient[] GetIdledClients(int allowedInactivity)
        {
            // Make a copy of the clients for speed.
            ArrayList clients;
            lock (CachedClientsLock)
            {
                clients = new ArrayList(CachedClients.Values);
            }

            // Go through each, looking for idled ones.
            int checkTickCount = Environment.TickCount - allowedInactivity;
            // Distances over half the int range (1073741823 ms, about 12.4 days) are read as the
            // two ticks lying on opposite sides of a TickCount wrap.
            int wrapLimit = Int32.MaxValue / 2;
            List<IdledClient> idledClients = new List<IdledClient>();
            foreach (CachedClient client in clients)
            {
                long idleTickCount = client.GetLastActivity();

                // Check for wrap.
                if (Math.Abs(idleTickCount - checkTickCount) > wrapLimit)
                {
                    // A last-activity tick far below the check tick was taken after the wrap, so
                    // it is moved above Int32.MaxValue. Example: check is MaxValue-499 and
                    // activity is MinValue+100; the activity becomes MaxValue+100, which is above
                    // check, so the client is not idle.
                    if (idleTickCount < checkTickCount)
                    {
                        // idleTickCount is a long, so this sum goes past Int32.MaxValue without
                        // overflowing.
                        idleTickCount = Int32.MaxValue + (idleTickCount - Int32.MinValue);;
                    }
                    else
                    {
                        // A tick far above the check tick was taken before the wrap, so it is
                        // moved below Int32.MinValue. Example: check MinValue+5000, activity
                        // MaxValue-100; the activity becomes MinValue-100, which is at or below
                        // check, so the client counts as idled.
                        idleTickCount = Int32.MinValue - (Int32.MaxValue - idleTickCount);
                    }
                }

                if (idleTickCount <= checkTickCount)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.DebugFormat("The client {0}, domainKey {1} has idled out.", client.Identity.ClientId, client.Identity.DomainKey);
                    }
                    idledClients.Add(new IdledClient()
                    {
                        Identity = client.Identity,
                        BoundRecords = client.GetBoundRecords(),
                        SubscribedChannels = client.GetSubscribedChannels()
                    });
                }
            }

            return idledClients.ToArray();
        }

        /// <summary>
        /// Returns false when the identity is not cached; otherwise it refreshes the activity tick
        /// that GetIdledClients reads.
        /// </summary>
        public bool KeepAlive(ClientIdentity clientIdentity)
        {
            CachedClient client = GetClient(clientIdentity);

            if (client == null)
            {
                return false;
            }

            client.KeepAlive();
            return true;
        }

        /// <summary>
        /// On a miss both out values are null, unlike GetBoundRecords and GetSubscribedChannels,
        /// which return empty objects.
        /// </summary>
        public bool VerifyClientExists(ClientIdentity clientIdentity, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
        {
            CachedClient client = GetClient(clientIdentity);

            if (client == null)
            {
                boundRecords = null;
                subscribedChannels = null;
                return false;
            }

            boundRecords = client.GetBoundRecords();
            subscribedChannels = client.GetSubscribedChannels();
            return true;
        }

        /// <summary>
        /// Returns null when records is null or the client is unknown; otherwise returns the
        /// records that were passed to client.Bind.
        /// </summary>
        public Record[] BindClient(ClientIdentity clientIdentity, Record[] records)
        {
            if (records == null)
            {
                return null;
            }

            CachedClient client = GetClient(clientIdentity);
            if (client == null)
            {
                return null;
            }

            // Records with a null or empty key are dropped, and for a repeated key the later
            // record wins: keys "a","b","a" bind two records, the second "a" and "b".
            Dictionary<string, Record> uniqueRecords = new Dictionary<string, Record>();
            foreach (Record record in records)
            {
                if (!String.IsNullOrEmpty(record.Key))
                {
                    uniqueRecords[record.Key] = record;
                }
            }

            List<Record> boundRecords = new List<Record>();
            foreach (Record record in uniqueRecords.Values)
            {
                client.Bind(record);
                boundRecords.Add(record);
            }

            return boundRecords.ToArray();
        }

        /// <summary>
        /// Same null rules and key de-duplication as BindClient; each unique keyed record is passed
        /// to client.Unbind and reported, whether or not it was bound.
        /// </summary>
        public Record[] UnbindClient(ClientIdentity clientIdentity, Record[] records)
        {
            if (records == null)
            {
                return null;
            }

            CachedClient client = GetClient(clientIdentity);
            if (client == null)
            {
                return null;
            }

            Dictionary<string, Record> uniqueRecords = new Dictionary<string, Record>();
            foreach (Record record in records)
            {
                if (!String.IsNullOrEmpty(record.Key))
                {
                    uniqueRecords[record.Key] = record;
                }
            }

            List<Record> boundRecords = new List<Record>();
            foreach (Record record in uniqueRecords.Values)
            {
                client.Unbind(record);
                boundRecords.Add(record);
            }

            return boundRecords.ToArray();
        }

        /// <summary>
        /// Returns null for a null channel array or an unknown client; otherwise returns the
        /// channels actually subscribed.
        /// </summary>
        public string[] SubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            if (channels == null)
            {
                return null;
            }

            CachedClient client = GetClient(clientIdentity);
            if (client == null)
            {
                return null;
            }

            List<string> subscribedChannels = new List<string>();
            // The HashSet drops repeated names, and null or empty names are skipped: "a","a",""
            // subscribes "a" once.
            foreach (string channel in new HashSet<string>(channels))
            {
                if (!String.IsNullOrEmpty(channel))
                {
                    client.Subscribe(channel);

                    // Creates the subscription entry on first use, keyed by the client's DomainKey
                    // plus the channel, then records the client in it.
                    CachedSubscription subscription = GetsertSubscription(channel, client.Identity.DomainKey);
                    subscription.Add(client);

                    subscribedChannels.Add(channel);
                }
            }

            return subscribedChannels.ToArray();
        }

        /// <summary>
        /// Looks up existing subscriptions only, so unsubscribing never creates entries; every
        /// non-empty channel asked for is reported, even if the client was not in it.
        /// </summary>
        public string[] UnsubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            if (channels == null)
            {
                return null;
            }

            CachedClient client = GetClient(clientIdentity);
            if (client == null)
            {
                return null;
            }

            List<string> unsubscribedChannels = new List<string>();
            foreach (string channel in new HashSet<string>(channels))
            {
                if (!String.IsNullOrEmpty(channel))
                {
                    client.Unsubscribe(channel);

                    CachedSubscription subscription = GetSubscription(channel, client.Identity.DomainKey);
                    if (subscription != null)
                    {
                        subscription.Remove(client);
                    }

                    unsubscribedChannels.Add(channel);
                }
            }

            return unsubscribedChannels.ToArray();
        }

        public SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            CachedClient client = GetClient(clientIdentity);

            // An unknown client yields a new empty collection rather than null.
            return client == null ? new SubscribedChannels() : client.GetSubscribedChannels();
        }

        public BoundRecords GetBoundRecords(ClientIdentity clientIdentity)
        {
            CachedClient client = GetClient(clientIdentity);

            return client == null ? new BoundRecords() : client.GetBoundRecords();
        }

        /// <summary>
        /// Returns false only when the message has no channel; having no subscribers still counts
        /// as success and returns true.
        /// </summary>
        public bool DistributeMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            if (String.IsNullOrEmpty(message.Channel))
            {
                Log.Warn("Message channel is empty.  Cannot distribute.");
                return false;
            }

            // Get the subscription.
            CachedSubscription subscription = GetSubscription(message.Channel, publisherIdentity.DomainKey.ToUpperInvariant());
            if (subscription == null)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("No subscribers for channel " + message.Channel + " and key " + publisherIdentity.DomainKey + " were found.");
                }
                return true;
            }

            if (Log.IsDebugEnabled)
            {
                Log.Debug("Distributing message.");
            }

            // Allocate the message to clients.
            subscription.Distribute(message, publisherIdentity.ClientId, includePublisher);

            return true;
        }

        /// <summary>
        /// Returns null when no listed client yielded messages. Unknown clients, and clients whose
        /// PickupMessages returns null, get no entry.
        /// </summary>
        public ClientMessages PickupMessages(ClientIdentity[] clientIdentities)
        {
            ClientMessages clientMessages = null;

            foreach (ClientIdentity clientIdentity in clientIdentities)
            {
                // Check for the client's existence.
                CachedClient client = GetClient(clientIdentity);
                if (client == null)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Client " + clientIdentity.ClientId + " could not be found.  Could not pickup messages.");
                    }
                    continue;
                }

                List<Message> messages = client.PickupMessages();
                if (messages == null)
                {
                    continue;
                }

                if (clientMessages == null)
                {
                    clientMessages = new ClientMessages();
                }

                clientMessages[clientIdentity] = messages;
            }

            return clientMessages;
        }

        #endregion

        #region Private

        /// <summary>
        /// The key is the domain key followed directly by the channel: "ABC" and "/chat" give
        /// "ABC/chat".
        /// </summary>
        private CachedSubscription GetSubscription(string channel, string domainKey)
        {
            return CachedSubscriptions[domainKey + channel] as CachedSubscription;
        }

        /// <summary>
        /// Adds an empty subscription under the lock only if the key is missing, then reads the
        /// entry back through GetSubscription.
        /// </summary>
        private CachedSubscription GetsertSubscription(string channel, string domainKey)
        {
            string subscriptionKey = domainKey + channel;
            lock (CachedSubscriptionsLock)
            {
                if (!CachedSubscriptions.ContainsKey(subscriptionKey))
                {
                    CachedSubscriptions.Add(subscriptionKey, new CachedSubscription());
                }
            }
            return GetSubscription(channel, domainKey);
        }

        #endregion

        [NonSerialized]
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Cache));
    }
}
