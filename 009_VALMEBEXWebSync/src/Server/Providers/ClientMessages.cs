using System.Collections;
using System.Collections.Generic;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// A mapping between client identities & map of pending messages.
    /// </summary>
    public class ClientMessages
    {
        /// <summary>
        /// The underlying dictionary object.
        /// </summary>
        private Dictionary<ClientIdentity, List<Message>> Hash;

        /// <summary>
        /// Initializes a new instance of the VALMEBEX.WebSync.Server.Providers.ClientMessages class.
        /// </summary>
        public ClientMessages()
        {
            // Keys are ClientIdentity values, so lookups depend on ClientIdentity's equality,
            // which is not defined here.
            Hash = new Dictionary<ClientIdentity, List<Message>>();
        }

        /// <summary>
        /// Initializes a new instance of the VALMEBEX.WebSync.Server.Providers.ClientMessages class.
        /// </summary>
        /// <param name="capacity">The initial maximum size of the instance.</param>
        public ClientMessages(int capacity)
        {
            Hash = new Dictionary<ClientIdentity, List<Message>>(capacity);
        }

        /// <summary>
        /// Adds a mapping between the specified client identity & set of messages.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client.</param>
        /// <param name="messages">The messages the client has pending.</param>
        public void Add(ClientIdentity clientIdentity, List<Message> messages)
        {
            // This throws on a duplicate identity. Use the indexer to replace an existing entry.
            Hash.Add(clientIdentity, messages);
        }

        /// <summary>
        /// Determines whether this ClientMessages instance contains
        /// the specified identity of a client.
        /// </summary>
        /// <param name="clientIdentity">
        /// The identity of the client to locate in the ClientMessages.
        /// </param>
        /// <returns>
        /// True when the specified client identity is located in 
        /// this instance, otherwise false.
        /// </returns>
        public bool ContainsClientIdentity(ClientIdentity clientIdentity)
        {
            return Hash.ContainsKey(clientIdentity);
        }

        /// <summary>
        /// A collection containing the client identities stored in this ClientMessages. 
        /// </summary>
        public ICollection<ClientIdentity> ClientIdentities
        {
            get
            {
                // This is the live key collection. It changes as entries are added or removed.
                return Hash.Keys;
            }
        }

        /// <summary>
        /// Removes the mapping between the specified client identity &
        /// associated messages from this ClientMessages instance.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client to remove.</param>
        /// <returns>True if the mapping is successfully removed, otherwise false.</returns>
        public bool Remove(ClientIdentity clientIdentity)
        {
            return Hash.Remove(clientIdentity);
        }

        /// <summary>
        /// Retrieves the messages associated with the specified client identity from the ClientMessages.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client for which to retrieve the associated messaged.</param>
        /// <param name="messages">
        /// When this method returns, the messages associated with the specified client identity,
        /// if the client identity is found; otherwise, the default value for the messages parameter. 
        /// This parameter is passed uninitialized.
        /// </param>
        /// <returns>True if the ClientMessages instance contains a mapping for the client identity, otherwise false.</returns>
        public bool TryGetValue(ClientIdentity clientIdentity, out List<Message> messages)
        {
            return Hash.TryGetValue(clientIdentity, out messages);
        }

        /// <summary>
        /// Gets or sets the value associated with the specified client identity.
        /// </summary>
        /// <param name="clientIdentity">The identity of the client to get or set the messages of.</param>
        /// <returns>
        /// The value of the messages associated with the specified client identity.
        /// If the specified client identity is not found, an exception is thrown.
        /// </returns>
        public List<Message> this[ClientIdentity clientIdentity]
        {
            set
            {
                // The setter adds the entry or overwrites an existing one. The getter throws when
                // the identity is missing.
                Hash[clientIdentity] = value;
            }
            get
            {
                return Hash[clientIdentity];
            }
        }

        /// <summary>
        /// Removes all items, client identity & messages mappings from the ClientMessages.
        /// </summary>
        public void Clear()
        {
            Hash.Clear();
        }

        /// <summary>
        /// Returns the number of key/value pairs contained in the ClientMessages.
        /// </summary>
        public int Count { get { return Hash.Count; } }

        /// <summary>
        /// Returns an enumerator that iterates through the 
        /// VALMEBEX.WebSync.Server.Providers.ClientMessages.
        /// </summary>
        /// <returns>
        /// An enumerator that iterates through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<ClientIdentity, List<Message>>> GetEnumerator()
        {
            return Hash.GetEnumerator();
        }
    }
}
