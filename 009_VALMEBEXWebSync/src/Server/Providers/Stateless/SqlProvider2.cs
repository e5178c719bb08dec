using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers.Stateless
{
    /// <summary>
    /// <para>Represents a <see cref="StatelessProvider" /> that uses SQL Server as its backing store.</para>
    /// <para>
    ///   To use this provider, set the <c>type</c> and <c>connectionStringName</c> attributes of your <c>webSyncProviders</c> section to
    ///   <c type="entity">&lt;webSyncProviders type="VALMEBEX.WebSync.Server.Providers.Stateless.SqlProvider2, VALMEBEX.WebSync.Server" ...&gt;</c>.
    ///   <see cref="ProvidersSection" /> and <see cref="ProviderSettings" /> for more.
    /// </para>
    /// </summary>
    public class SqlProvider2 : StatelessProvider
    {
        /// <summary>
        /// Gets or sets the connection string used for communication with your database.
        /// </summary>
        private string ConnectionString { get; set; }

        /// <summary>
        /// <para>Controls whether this provider manages the database schema automatically upon successful initialization. Preset to <c>true</c> when the <c>manageSchema</c> attribute does not evaluate to <c>true</c>/<c>false</c>.</para>
        /// <para>Chosen provider must be set in your configuration using the <c>connectionStringName</c> and the <c>manageSchema</c> attributes.</para>
        /// <para>See <see cref="SqlProvider2" /> and <see cref="ProviderSettings" /> for more.</para>
        /// </summary>
        /// <param name="settings">Settings pulled from your configuration.</param>
        public SqlProvider2(NameValueCollection settings)
        {
            // The setting must hold the name of an entry in the connectionStrings section, not a
            // connection string itself. A missing or empty name stops construction here.
            string connectionStringName = settings["connectionStringName"];
            if (string.IsNullOrEmpty(connectionStringName))
            {
                throw new ArgumentException("connectionStringName must be specified in your provider settings.");
            }

            // The lookup returns null when no connection string has this name. That case is turned
            // into an ArgumentException that repeats the name, because a raw connection string
            // placed here by mistake is the usual cause.
            ConnectionStringSettings connectionStringSetting = ConfigurationManager.ConnectionStrings[connectionStringName];
            if (connectionStringSetting == null)
            {
                throw new ArgumentException(string.Format("connectionStringName '{0}' could not be mapped to a valid connection string. Make sure connectionStringName is the *name* of a connection string, and not a connection string itself.", connectionStringName));
            }

            ConnectionString = connectionStringSetting.ConnectionString;

            bool manageSchema;
            // TryParse fails both when the attribute is absent and when it is not "true" or
            // "false". Either way schema management stays on, so only an explicit "false" turns it
            // off.
            if (!bool.TryParse(settings["manageSchema"], out manageSchema))
            {
                manageSchema = true;
            }
            if (manageSchema)
            {
                // Schema management runs inside the constructor. The database must therefore be
                // reachable when the provider is built, and any SQL error escapes the constructor
                // instead of being logged.
                ManageSchema();
            }
        }

        /// <summary>
        /// Gets the SQL query file with the specified name from this assembly.
        /// </summary>
        /// <param name="name">The name of the SQL query file.</param>
        /// <returns>The SQL query file contents.</returns>
        internal static string GetEmbeddedSql(string name)
        {
            // The short name is widened to the full manifest resource name. For example,
            // "PublishMessage" becomes
            // "VALMEBEX.WebSync.Server.Providers.Stateless.Sql2.PublishMessage.sql", so the file
            // must sit under that namespace path.
            name = "VALMEBEX.WebSync.Server.Providers.Stateless.Sql2." + name + ".sql";

            // A cached empty string does not count as a hit. A missing resource is therefore
            // looked up again on every call rather than served from the cache.
            string sql = EmbeddedSqls[name] as string;
            if (!string.IsNullOrEmpty(sql))
            {
                return sql;
            }

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    // A missing resource yields empty SQL rather than an exception here. The
                    // failure only appears when a command built from it is executed.
                    sql = string.Empty;
                }
                else
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        sql = streamReader.ReadToEnd();
                    }
                }
            }

            // Writes to the shared static Hashtable happen on whichever thread first loads a given
            // name.
            EmbeddedSqls[name] = sql;

            return sql;
        }

        /// <summary>
        /// Synchronizes the database schema with the relational storage schema for this WebSync provider.
        /// </summary>
        public void ManageSchema()
        {
            // Clients, subscriptions and binds are checked with the SqlProvider routines, and only
            // the messages table uses this class's own Sql2 script. The calls run one after
            // another, each on its own connection.
            SqlProvider._CheckClients(ConnectionString);
            SqlProvider._CheckSubscriptions(ConnectionString);
            SqlProvider._CheckBinds(ConnectionString);
            // This method is public, so it can be run again after construction, for example when
            // manageSchema is false.
            _CheckMessages(ConnectionString);
        }

        /// <summary>
        /// Starts this provider, preparing it for use.
        /// </summary>
        public override void Startup()
        {
        }

        /// <summary>
        /// Shuts this provider down.
        /// </summary>
        public override void Shutdown()
        {
        }

        /// <summary>
        /// Connects a client to the server.
        /// </summary>
        /// <param name="clientIdentity">The client to connect.</param>
        /// <returns>True if the client was connected; otherwise false.</returns>
        public override bool ConnectClient(ClientIdentity clientIdentity)
        {
            return SqlProvider._ConnectClient(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Binds records to a client.
        /// </summary>
        /// <param name="clientIdentity">The client to associate with bound records.</param>
        /// <param name="records">The records to bind.</param>
        /// <returns>Binds that were only persisted due to their sticky nature.</returns>
        public override Record[] BindClient(ClientIdentity clientIdentity, Record[] records)
        {
            return SqlProvider._BindClient(ConnectionString, clientIdentity, records);
        }

        /// <summary>
        /// Unbinds records from a client.
        /// </summary>
        /// <param name="clientIdentity">The client to associate with unbound records.</param>
        /// <param name="records">The records to unbind.</param>
        /// <returns>Binds that were only persisted due to their sticky nature.</returns>
        public override Record[] UnbindClient(ClientIdentity clientIdentity, Record[] records)
        {
            return SqlProvider._UnbindClient(ConnectionString, clientIdentity, records);
        }

        /// <summary>
        /// Subscribes a client to the specified channels.
        /// </summary>
        /// <param name="clientIdentity">The client to subscribe.</param>
        /// <param name="channels">The channels the client is to subscribe to.</param>
        /// <returns>The channels actually subscribed to. Non-subscribable channels will not be subscribed, and will not be returned here.</returns>
        public override string[] SubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            return SqlProvider._SubscribeClient(ConnectionString, clientIdentity, channels);
        }

        /// <summary>
        /// Unsubscribes a client from the specified channels.
        /// </summary>
        /// <param name="clientIdentity">The client to unsubscribe.</param>
        /// <param name="channels">The channels the client is to unsubscribe from.</param>
        /// <returns>Returns the channels actually unsubscribed from.</returns>
        public override string[] UnsubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            return SqlProvider._UnsubscribeClient(ConnectionString, clientIdentity, channels);
        }

        /// <summary>
        /// Disconnects a client from the server.
        /// </summary>
        /// <param name="clientIdentity">The client to disconnect.</param>
        /// <returns>True if the client was disconnected; otherwise false, such as in the case that the client was already disconnected.</returns>
        public override bool DisconnectClient(ClientIdentity clientIdentity)
        {
            return SqlProvider._DisconnectClient(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Disconnects idle clients from the server.
        /// </summary>
        /// <param name="allowedInactivity">The number of elapsed seconds since last confirmed client activity, after which clients are considered idle.</param>
        /// <returns>Idled clients that were disconnected.</returns>
        public override IdledClient[] DisconnectIdleClients(int allowedInactivity)
        {
            return SqlProvider._DisconnectIdleClients(ConnectionString, allowedInactivity);
        }

        /// <summary>
        /// Checks whether the specified client even exists.
        /// </summary>
        /// <param name="clientIdentity">The client for which to check existence.</param>
        /// <param name="boundRecords">Records bound to the client.</param>
        /// <param name="subscribedChannels">Channels to which the client is subscribed.</param>
        /// <returns>True if the client exists; otherwise false.</returns>
        public override bool VerifyClientExists(ClientIdentity clientIdentity, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
        {
            return SqlProvider._VerifyClientExists(ConnectionString, clientIdentity, out boundRecords, out subscribedChannels);
        }

        /// <summary>
        /// Registers activity with a client, preventing it from being disconnected while idle.
        /// </summary>
        /// <param name="clientIdentity">The client with which to register activity.</param>
        /// <returns>True if the client exists and activity was registered; otherwise false, such as in the case that the client isn't connected.</returns>
        public override bool KeepClientAlive(ClientIdentity clientIdentity)
        {
            return SqlProvider._KeepClientAlive(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Gets the total number of connected clients, within the specified domain.
        /// </summary>
        /// <param name="domainKey">The domain within which to count clients.</param>
        /// <returns>The total number of connected clients, within the specified domain.</returns>
        public override int GetClientCount(string domainKey)
        {
            return SqlProvider._GetClientCount(ConnectionString, domainKey);
        }

        /// <summary>
        /// Gets the number of clients connected to the specified channel, within the specified domain.
        /// </summary>
        /// <param name="channel">The channel within which to look for connections.</param>
        /// <param name="domainKey">The domain within which to count subscribed clients.</param>
        /// <returns>The number of subscribed clients.</returns>
        public override int GetSubscribedClientCount(string channel, string domainKey)
        {
            return SqlProvider._GetSubscribedClientCount(ConnectionString, channel, domainKey);
        }

        /// <summary>
        /// Gets the IDs of all the connected clients, within the specified domain.
        /// </summary>
        /// <param name="domainKey">The domain within which to look for connected clients.</param>
        /// <returns>The client IDs.</returns>
        public override string[] GetClientIds(string domainKey)
        {
            return SqlProvider._GetClientIds(ConnectionString, domainKey);
        }

        /// <summary>
        /// Gets the IDs of all the clients connected to the specified channel, within the specified domain.
        /// </summary>
        /// <param name="channel">The channel within which to look for subscribed clients.</param>
        /// <param name="domainKey">The domain within which to look for subscribed clients.</param>
        /// <returns>The client IDs.</returns>
        public override string[] GetSubscribedClientIds(string channel, string domainKey)
        {
            return SqlProvider._GetSubscribedClientIds(ConnectionString, channel, domainKey);
        }

        /// <summary>
        /// Gets information regarding the subscribed clients.
        /// </summary>
        /// <param name="channel">The channel for which to get information regarding subscribed clients.</param>
        /// <param name="domainKey">The domain within which to get subscribed clients.</param>
        /// <returns>Information regarding the subscribed clients.</returns>
        public override SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
        {
            return SqlProvider._GetSubscribedClients(ConnectionString, channel, domainKey);
        }

        /// <summary>
        /// Gets channels to which the specified client is subscribed.
        /// </summary>
        /// <param name="clientIdentity">The client for which to get subscribed channels.</param>
        /// <returns>Channels to which the client is subscribed.</returns>
        public override SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            return SqlProvider._GetSubscribedChannels(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Gets records bound to the specified client.
        /// </summary>
        /// <param name="clientIdentity">The client for which to get bound records.</param>
        /// <returns>Records bound to the client.</returns>
        public override BoundRecords GetBoundRecords(ClientIdentity clientIdentity)
        {
            return SqlProvider._GetBoundRecords(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Publishes a message to the associated clients.
        /// </summary>
        /// <param name="message">The message to publish.</param>
        /// <param name="publisherIdentity">The client who is publishing this message.</param>
        /// <param name="includePublisher">True to include the publisher in delivery of the message; otherwise false.</param>
        /// <returns>True if the message was published successfully; otherwise false.</returns>
        public override bool PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    connection.Open();

                    command.CommandText = GetEmbeddedSql("PublishMessage");
                    // A null client id is sent as an empty string. A parameter whose Value is null
                    // is not sent at all, which makes the query fail.
                    command.Parameters.Add("@publisherId", SqlDbType.Char).Value = publisherIdentity.ClientId ?? string.Empty;
                    command.Parameters.Add("@channel", SqlDbType.NVarChar).Value = message.Channel;
                    command.Parameters.Add("@messageJson", SqlDbType.NVarChar).Value = message.ToJson();
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = publisherIdentity.DomainKey;
                    command.Parameters.Add("@includePublisher", SqlDbType.Bit).Value = includePublisher;

                    // Client selection, publisher exclusion and queuing all happen inside the
                    // PublishMessage script. This method only supplies the five parameters.
                    command.ExecuteNonQuery();
                }
            }

            // This always returns true once the command completes. Any failure arrives as an
            // exception, which the base class wrapper logs and turns into false.
            return true;
        }

        /// <summary>
        /// Gets messages published for subscribed clients.
        /// </summary>
        /// <param name="clientIdentities">The clients for which to get messages.</param>
        /// <returns>Messages published for subscribed clients.</returns>
        public override ClientMessages GetClientMessages(ClientIdentity[] clientIdentities)
        {
            ClientMessages clientMessages = new ClientMessages();
            List<ActiveMessage> activeMessages = new List<ActiveMessage>();

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetClientMessages");
                    // The ids travel as one XML fragment of <i> elements, so any number of clients
                    // fits in a single round trip.
                    command.Parameters.Add("@clientIds", SqlDbType.Xml).Value = ClientIdentitiesToXml(clientIdentities);

                    connection.Open();

                    // CloseConnection ties the connection's lifetime to the reader, so disposing
                    // the reader also closes the connection.
                    using (SqlDataReader dataReader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (dataReader.Read())
                        {
                            // Column positions are fixed: 0 is a bigint id, 1 is the client id and
                            // 2 is the message JSON. The GetClientMessages script must return them
                            // in this order and without nulls, or GetInt64 and GetString throw.
                            activeMessages.Add(new ActiveMessage
                                                   {
                                                       Id = dataReader.GetInt64(0),
                                                       ClientId = dataReader.GetString(1),
                                                       MessageJson = dataReader.GetString(2)
                                                   });
                        }
                    }
                }
            }

            // The lookup is keyed by client id only. If an id appears twice in the request, the
            // later identity replaces the earlier one.
            Dictionary<string, ClientIdentity> clientIdentitiesDictionary = new Dictionary<string, ClientIdentity>();
            foreach (ClientIdentity clientIdentity in clientIdentities)
            {
                clientIdentitiesDictionary[clientIdentity.ClientId] = clientIdentity;
            }

            // Each distinct JSON text is deserialized once. A message queued for many clients
            // becomes one shared Message instance in every client's list.
            Dictionary<string, Message> messagesDictionary = new Dictionary<string, Message>();
            foreach (ActiveMessage activeMessage in activeMessages)
            {
                Message message;
                if (!messagesDictionary.TryGetValue(activeMessage.MessageJson, out message))
                {
                    message = (messagesDictionary[activeMessage.MessageJson] = Message.FromJson(activeMessage.MessageJson));
                }

                // The indexer throws KeyNotFoundException if a returned row names a client that
                // was not in the request. The script must only return rows for the ids it was
                // given.
                ClientIdentity clientIdentity = clientIdentitiesDictionary[activeMessage.ClientId];

                // Only clients with at least one message get an entry. Clients with nothing
                // pending are absent from the result rather than mapped to an empty list.
                if (!clientMessages.ContainsClientIdentity(clientIdentity))
                {
                    clientMessages.Add(clientIdentity, new List<Message> { message });
                }
                else
                {
                    clientMessages[clientIdentity].Add(message);
                }
            }

            return clientMessages;
        }

        /// <summary>
        /// Manages the schema of the messages storage in the database.
        /// </summary>
        /// <param name="connectionString">The connection string to use when communicating with the database.</param>
        internal static void _CheckMessages(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    // The CheckMessages script is run as a single batch, so it has to be safe to
                    // run on every start whether or not the table already exists.
                    command.CommandText = GetEmbeddedSql("CheckMessages");

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Converts a collection of client identities into an XML string.
        /// </summary>
        /// <param name="clientIdentities">The client identities to convert to XML.</param>
        /// <returns>The XML string.</returns>
        private static string ClientIdentitiesToXml(ClientIdentity[] clientIdentities)
        {
            // An empty identity array produces an empty string, which is sent as an XML value with
            // no <i> elements.
            StringBuilder sb = new StringBuilder();
            foreach (ClientIdentity clientIdentity in clientIdentities)
            {
                // Escape replaces the XML-special characters, so an id containing "<" or "&"
                // cannot break or inject elements into the fragment.
                sb.Append("<i>" + SecurityElement.Escape(clientIdentity.ClientId) + "</i>");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Stores embedded SQL queries from this assembly so that they're only loaded once.
        /// </summary>
        internal static Hashtable EmbeddedSqls = new Hashtable();

        /// <summary>
        /// Represents a message to be published to a client.
        /// </summary>
        private class ActiveMessage
        {
            /// <summary>
            /// Gets or sets the unique identifier for the message.
            /// </summary>
            public long Id { get; set; }

            /// <summary>
            /// Gets or sets the client id that should receive this message.
            /// </summary>
            public string ClientId { get; set; }

            /// <summary>
            /// Gets or sets the serialized message.
            /// </summary>
            public string MessageJson { get; set; }

            /// <summary>
            /// Gets or sets the deserialized message instance.
            /// </summary>
            public Message Message { get; set; }
        }
    }
}
