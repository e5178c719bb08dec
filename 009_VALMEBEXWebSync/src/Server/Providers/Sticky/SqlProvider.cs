using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;

namespace VALMEBEX.WebSync.Server.Providers.Sticky
{
    /// <summary>
    /// Represents a <see cref="StickyPullProvider"/> that is backed by a SQL Database.
    /// </summary>
    /// <remarks>
    /// It will automatically create its own schema when the provider is instantiated,
    /// unless the manageSchema setting is set to false.
    /// </remarks>
    public class SqlProvider : StickyPullProvider
    {
        /// <summary>
        /// Internal cache of SQL command text.
        /// </summary>
        internal static Hashtable EmbeddedSqls = new Hashtable();

        /// <summary>
        /// Gets or sets the name of the connection string.
        /// </summary>
        /// <value>The name of the connection string.</value>
        private string ConnectionStringName { get; set; }

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        /// <value>The connection string.</value>
        private string ConnectionString { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlProvider" /> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public SqlProvider(NameValueCollection settings)
        {
            // The setting must name an entry in the connectionStrings section; a literal
            // connection string here fails the lookup below instead of being used directly.
            ConnectionStringName = settings["connectionStringName"];
            if (string.IsNullOrEmpty(ConnectionStringName))
            {
                throw new ArgumentException(
                    "connectionStringName must be specified in your provider settings.");
            }

            // ConfigurationManager returns null for an unknown name rather than throwing, so the
            // null check that follows is the only guard.
            ConnectionStringSettings connectionStringSetting =
                ConfigurationManager.ConnectionStrings[ConnectionStringName];
            if (connectionStringSetting == null)
            {
                throw new ArgumentException(string.Format(
                    "connectionStringName '{0}' could not be mapped to a valid connection string. Make sure connectionStringName is the *name* of a connection string, and not a connection string itself.",
                    ConnectionStringName));
            }

            ConnectionString = connectionStringSetting.ConnectionString;

            bool manageSchema;
            // A missing or unparsable manageSchema value falls back to true, so schema management
            // only stays off when the setting is explicitly "false".
            if (!bool.TryParse(settings["manageSchema"], out manageSchema))
            {
                manageSchema = true;
            }

            if (manageSchema)
            {
                // Runs inside the constructor, so any SQL failure here surfaces as a failure to
                // create the provider.
                ManageSchema();
            }
        }

        /// <summary>
        /// Gets a cached version of embedded SQL resources.
        /// </summary>
        /// <param name="name">The name of the resource.</param>
        /// <returns>The text of the embedded SQL.</returns>
        internal static string GetEmbeddedSql(string name)
        {
            // Resource names are the namespace-qualified path of the embedded file, so a SQL file
            // moved to another folder or namespace changes the key and is no longer found.
            name = "VALMEBEX.WebSync.Server.Providers.Sticky.Sql." + name + ".sql";
            var sql = EmbeddedSqls[name] as string;
            // An empty string counts as a miss, so a resource that was not found is looked up
            // again on every call instead of being cached as empty.
            if (!string.IsNullOrEmpty(sql))
            {
                return sql;
            }

            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    // A missing resource yields empty command text rather than an exception; the
                    // failure then shows up later when the command is executed.
                    sql = string.Empty;
                }
                else
                {
                    using (var reader = new StreamReader(stream))
                    {
                        sql = reader.ReadToEnd();
                    }
                }
            }

            // The Hashtable is shared across threads; two callers may both load and store the same
            // text, which is harmless because the value is identical.
            EmbeddedSqls[name] = sql;

            return sql;
        }

        /// <summary>
        /// Manages the SQL schema.
        /// </summary>
        internal void ManageSchema()
        {
            // The static helpers take the connection string explicitly so they can be used without
            // an instance.
            _ManageSchema(ConnectionString);
        }
        #region Availability methods
        /// <summary>
        /// Called to start the server availability provider and perform any initialization or setup that is required
        /// in order to begin processing calls.
        /// </summary>
        public override void Startup()
        {
        }

        /// <summary>
        /// Called to shutdown the server availability provider.  This method should close any connections and cleanup
        /// resources in order to improve server performance.
        /// </summary>
        public override void Shutdown()
        {
        }

        /// <summary>
        /// Stores a client that has connected to the server.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <remarks>It is possible that the client has disconnected prior to having been stored</remarks>
        public override void StoreClient(ClientIdentity clientIdentity)
        {
            _StoreClient(ConnectionString, clientIdentity, ServerName);
        }

        /// <summary>
        /// Stores a client that has disconnected from the server, but not logged off.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <remarks>Even when a client is disconnected, they are remembered by the server for a specific amount of
        /// time.  This allows them to reconnect without losing their subscriptions or state.  Important note: when
        /// a client has disconnected *and* reconnected prior to having been sotred, they must *not* be stored.</remarks>
        public override void StoreDisconnectedClient(ClientIdentity clientIdentity)
        {
            _StoreDisconnectedClient(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Stores the provided set of disconnected clients that have been idle above the idle time setting in the
        /// configuration file.
        /// </summary>
        /// <param name="clientIdentities">The client identities.</param>
        /// <returns>A list of clients which no longer exist.</returns>
        public override IdledClient[] StoreIdleDisconnectedClients(ClientIdentity[] clientIdentities)
        {
            return _StoreIdleDisconnectedClients(ConnectionString, clientIdentities, ServerName);
        }

        /// <summary>
        /// Stores an update to the client's bound records.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="records">The records.</param>
        public override void StoreBoundRecords(ClientIdentity clientIdentity, Core.Record[] records)
        {
            _StoreBoundRecords(ConnectionString, clientIdentity, records);
        }

        /// <summary>
        /// Stores an update to the client's unbound records.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="records">The records.</param>
        public override void StoreUnboundRecords(ClientIdentity clientIdentity, Core.Record[] records)
        {
            _StoreUnboundRecords(ConnectionString, clientIdentity, records);
        }

        /// <summary>
        /// Stores the channels that the client has subscribed to.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="channels">The channels.</param>
        public override void StoreSubscribedChannels(ClientIdentity clientIdentity, string[] channels)
        {
            _StoreSubscribedChannels(ConnectionString, clientIdentity, channels);
        }

        /// <summary>
        /// Stores the channels that a client has unsubscribed from.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="channels">The channels.</param>
        public override void StoreUnsubscribedChannels(ClientIdentity clientIdentity, string[] channels)
        {
            _StoreUnsubscribedChannels(ConnectionString, clientIdentity, channels);
        }

        /// <summary>
        /// Gets the count of the clients currently connected.
        /// </summary>
        /// <param name="domainKey">The domain key of the clients to get.</param>
        /// <returns>The number of clients.</returns>
        public override int GetClientCount(string domainKey)
        {
            return _GetClientCount(ConnectionString, domainKey);
        }

        /// <summary>
        /// Gets the count of the subscribed clients.
        /// </summary>
        /// <param name="channel">The channel to get.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>The number of clients.</returns>
        public override int GetSubscribedClientCount(string channel, string domainKey)
        {
            return _GetSubscribedClientCount(ConnectionString, channel, domainKey);
        }

        /// <summary>
        /// Gets the client ids of the currently connected clients.
        /// </summary>
        /// <param name="domainKey">The domain key of the clients to get.</param>
        /// <returns>
        /// A set of client ids.
        /// </returns>
        public override string[] GetClientIds(string domainKey)
        {
            return _GetClientIds(ConnectionString, domainKey);
        }

        /// <summary>
        /// Gets the client ids of the subscribed clients.
        /// </summary>
        /// <param name="channel">The channel to get.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>A set of client ids.</returns>
        public override string[] GetSubscribedClientIds(string channel, string domainKey)
        {
            return _GetSubscribedClientIds(ConnectionString, channel, domainKey);
        }

        /// <summary>
        /// Gets the clients that are subscribed to a given channel.
        /// </summary>
        /// <param name="channel">The channel the clients are subscribed to.</param>
        /// <param name="domainKey">The domain key of the clients to get.</param>
        /// <returns>A list of subscribed clients.</returns>
        public override Core.SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
        {
            return _GetSubscribedClients(ConnectionString, channel, domainKey);
        }

        /// <summary>
        /// Gets the channels that a client is subscribed to.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns>The subscribed channels.</returns>
        public override Core.SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            return _GetSubscribedChannels(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Gets the records the client is bound to.
        /// </summary>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns>The bound records.</returns>
        public override Core.BoundRecords GetBoundRecords(ClientIdentity clientIdentity)
        {
            return _GetBoundRecords(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Registers the server with the availability provider so that client instances can find it.
        /// </summary>
        public override void RegisterServer()
        {
            _RegisterServer(ConnectionString, ServerName);
        }

        /// <summary>
        /// Updates the last availability timestamp of this server.  This is used to determine whether or not a server has died.
        /// </summary>
        public override void Heartbeat()
        {
            _Heartbeat(ConnectionString, ServerName);
        }
        #endregion

        #region Transport methods
        /// <summary>
        /// Publishes a message to the clients of this server instance.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="publisherIdentity">The publisher's client identity.</param>
        /// <param name="includePublisher">if set to <c>true</c> the message should be sent back to the publishing client.</param>
        /// <returns><c>true</c> if the client was published; <c>false</c> otherwise.</returns>
        public override bool PublishMessage(Core.Message message, ClientIdentity publisherIdentity,
                                            bool includePublisher)
        {
            return _PublishMessage(ConnectionString, message, publisherIdentity, includePublisher);
        }

        /// <summary>
        /// Picks up messages targeted for this server instance.
        /// </summary>
        /// <returns>An array of envelopes.</returns>
        public override Envelope[] PickupMessages()
        {
            return _PickupMessages(ConnectionString, ServerName);
        }
        #endregion

        /// <summary>
        /// Manages the schema of the SQL database.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        internal static void _ManageSchema(string connectionString)
        {
            // One connection and one command are reused for every check script, so the scripts run
            // in sequence on the same session.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    connection.Open();

                    // Order matters: servers first, then clients, subscriptions, binds and
                    // messages, then the general schema and data checks, so that later scripts can
                    // rely on objects created by earlier ones.
                    command.CommandText = GetEmbeddedSql("CheckServers");
                    command.ExecuteNonQuery();

                    command.CommandText = GetEmbeddedSql("CheckClients");
                    command.ExecuteNonQuery();

                    command.CommandText = GetEmbeddedSql("CheckSubscriptions");
                    command.ExecuteNonQuery();

                    command.CommandText = GetEmbeddedSql("CheckBinds");
                    command.ExecuteNonQuery();

                    command.CommandText = GetEmbeddedSql("CheckMessages");
                    command.ExecuteNonQuery();

                    // The schema and data checks run last, after every table check has completed.
                    command.CommandText = GetEmbeddedSql("CheckSchema");
                    command.ExecuteNonQuery();

                    command.CommandText = GetEmbeddedSql("CheckData");
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores the client.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="serverName">Name of the server.</param>
        internal static void _StoreClient(
            string connectionString, ClientIdentity clientIdentity, string serverName)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("StoreClient");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                    command.Parameters.Add("@serverName", SqlDbType.NVarChar).Value = serverName;

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores the disconnected client.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        internal static void _StoreDisconnectedClient(
            string connectionString, ClientIdentity clientIdentity)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText =
                        GetEmbeddedSql("StoreDisconnectedClient");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value =
                        clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value =
                        clientIdentity.DomainKey;

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores the idle disconnected clients.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentities">The client identities.</param>
        /// <param name="myServerName">My name of the server.</param>
        /// <returns>An array of idled clients.</returns>
        internal static IdledClient[] _StoreIdleDisconnectedClients(
            string connectionString, ClientIdentity[] clientIdentities, string myServerName)
        {
            List<string> authoritativeClientIds = new List<string>();
            List<IdledClient> idledClients = new List<IdledClient>();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("StoreIdleDisconnectedClients");
                    // All idle identities go in one XML parameter so the whole batch is handled by
                    // a single round trip.
                    command.Parameters.Add("@clientIdentities", SqlDbType.Xml).Value = ClientIdentitiesToXml(clientIdentities);
                    command.Parameters.Add("@serverName", SqlDbType.NVarChar).Value = myServerName;

                    connection.Open();

                    // CloseConnection closes the connection as soon as the reader is disposed.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        // An empty first result set skips reading the second set entirely, so no
                        // idled clients are returned.
                        if (reader.HasRows)
                        {
                            // The first result set lists the client ids this server is
                            // authoritative for.
                            while (reader.Read())
                            {
                                authoritativeClientIds.Add(reader.GetString(0));
                            }

                            // The second result set holds identity, subscription XML and
                            // bound-record XML; only rows whose id appeared in the first set are
                            // returned.
                            if (reader.NextResult())
                            {
                                while (reader.Read())
                                {
                                    string clientId = reader.GetString(0);
                                    // List.Contains is a linear scan, so this filter costs
                                    // first-set size times second-set size.
                                    if (authoritativeClientIds.Contains(clientId))
                                    {
                                        string identityClientId = reader.GetString(1);
                                        string identityDomainKey = reader.GetString(2);
                                        IdledClient idledClient = new IdledClient
                                        {
                                            Identity = new ClientIdentity(identityClientId, identityDomainKey)
                                        };

                                        // A null column becomes an empty collection, so callers
                                        // never receive null subscriptions or records.
                                        if (reader.IsDBNull(3))
                                        {
                                            idledClient.SubscribedChannels = new Core.SubscribedChannels();
                                        }
                                        else
                                        {
                                            idledClient.SubscribedChannels = XmlToSubscribedChannels(
                                                reader.GetString(3));
                                        }

                                        if (reader.IsDBNull(4))
                                        {
                                            idledClient.BoundRecords = new Core.BoundRecords();
                                        }
                                        else
                                        {
                                            idledClient.BoundRecords = XmlToBoundRecords(
                                                reader.GetString(4));
                                        }

                                        idledClients.Add(idledClient);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return idledClients.ToArray();
        }

        /// <summary>
        /// Stores the bound records.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="records">The records.</param>
        internal static void _StoreBoundRecords(
            string connectionString, ClientIdentity clientIdentity, Core.Record[] records)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("StoreBoundRecords");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                    // An empty records array produces an empty string, which is still sent as the
                    // XML parameter; a null array throws before the command runs.
                    command.Parameters.Add("@records", SqlDbType.Xml).Value = RecordsToXml(records);

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores the unbound records.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="records">The records.</param>
        internal static void _StoreUnboundRecords(
            string connectionString, ClientIdentity clientIdentity, Core.Record[] records)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("StoreUnboundRecords");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                    command.Parameters.Add("@records", SqlDbType.Xml).Value = RecordsToXml(records);

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores the subscribed channels.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="channels">The channels.</param>
        internal static void _StoreSubscribedChannels(
            string connectionString, ClientIdentity clientIdentity, string[] channels)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("StoreSubscribedChannels");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                    // Channel names are attribute-escaped into a flat fragment with no root
                    // element; an empty array yields an empty string.
                    command.Parameters.Add("@channels", SqlDbType.Xml).Value = ChannelsToXml(channels);

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Stores the unsubscribed channels.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <param name="channels">The channels.</param>
        internal static void _StoreUnsubscribedChannels(
            string connectionString, ClientIdentity clientIdentity, string[] channels)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("StoreUnsubscribedChannels");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                    command.Parameters.Add("@channels", SqlDbType.Xml).Value = ChannelsToXml(channels);

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Gets the client count.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>The number of clients.</returns>
        internal static int _GetClientCount(string connectionString, string domainKey)
        {
            object result;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetClientCount");
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;

                    connection.Open();
                    result = command.ExecuteScalar();
                }
            }
            // ExecuteScalar returns null only when there are no rows; a DBNull or non-int value
            // would make the cast throw.
            return result == null ? 0 : (int) result;
        }

        /// <summary>
        /// Gets the subscribed client count.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>The number of subscribed clients.</returns>
        internal static int _GetSubscribedClientCount(
            string connectionString, string channel, string domainKey)
        {
            object result;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetSubscribedClientCount");
                    command.Parameters.Add("@channel", SqlDbType.NVarChar).Value = channel;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;

                    connection.Open();
                    result = command.ExecuteScalar();
                }
            }
            return result == null ? 0 : (int)result;
        }

        /// <summary>
        /// Gets the client ids.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>The client ids.</returns>
        internal static string[] _GetClientIds(string connectionString, string domainKey)
        {
            List<string> result = new List<string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetClientIds");
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;

                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.GetString(0));
                        }
                        // Returning inside the using blocks still disposes the reader, which
                        // closes the connection.
                        return result.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the subscribed client ids.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>The subscribed client ids.</returns>
        internal static string[] _GetSubscribedClientIds(
            string connectionString, string channel, string domainKey)
        {
            List<string> result = new List<string>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetSubscribedClientIds");
                    command.Parameters.Add("@channel", SqlDbType.NVarChar).Value = channel;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;

                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.GetString(0));
                        }
                        return result.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the subscribed clients.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="domainKey">The domain key.</param>
        /// <returns>
        /// A set of subscribed clients.
        /// </returns>
        internal static Core.SubscribedClient[] _GetSubscribedClients(
            string connectionString, string channel, string domainKey)
        {
            // Rows arrive one per client per bound record, and are grouped by client id here; a
            // client with no records arrives as one row with a null key.
            Dictionary<string, Core.BoundRecords> clients = new Dictionary<string, Core.BoundRecords>();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetSubscribedClients");
                    command.Parameters.Add("@channel", SqlDbType.NVarChar).Value = channel;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;

                    connection.Open();

                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            string clientId = reader.GetString(0);
                            if (reader.IsDBNull(1))
                            {
                                // Assigning by index rather than Add means a repeated null-key row
                                // for the same client just resets it to empty without throwing.
                                clients[clientId] = new Core.BoundRecords();
                            }
                            else
                            {
                                string key = reader.GetString(1);
                                bool isPrivate = reader.GetBoolean(2);
                                string valueJson = reader.IsDBNull(3) ? null : reader.GetString(3);

                                if (clients.ContainsKey(clientId))
                                {
                                    // Records are added by key, so two rows with the same key for
                                    // one client follow the duplicate behaviour of
                                    // BoundRecords.Add.
                                    clients[clientId].Add(key, new Core.Record
                                    {
                                        Key = key,
                                        Private = isPrivate,
                                        ValueJson = valueJson
                                    });
                                }
                                else
                                {
                                    Core.BoundRecords boundRecords = new Core.BoundRecords();
                                    clients[clientId] = boundRecords;
                                    boundRecords.Add(key, new Core.Record
                                    {
                                        Key = key,
                                        Private = isPrivate,
                                        ValueJson = valueJson
                                    });
                                }
                            }
                        }
                    }
                }
            }

            List<Core.SubscribedClient> subscribedClients = new List<Core.SubscribedClient>();
            // Dictionary enumeration order is not defined, so the returned clients follow no
            // particular order.
            foreach (var clientId in clients.Keys)
            {
                subscribedClients.Add(new Core.SubscribedClient
                {
                    Id = clientId,
                    BoundRecords = clients[clientId]
                });
            }

            return subscribedClients.ToArray();
        }

        /// <summary>
        /// Gets the subscribed channels.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns>
        /// The client's subscribed channels.
        /// </returns>
        internal static Core.SubscribedChannels _GetSubscribedChannels(
            string connectionString, ClientIdentity clientIdentity)
        {
            Core.SubscribedChannels channels = new Core.SubscribedChannels();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetSubscribedChannels");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;

                    connection.Open();

                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                channels.Add(reader.GetString(0));
                            }
                        }
                        return channels;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the bound records.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns>
        /// The client's bound records.
        /// </returns>
        internal static Core.BoundRecords _GetBoundRecords(
            string connectionString, ClientIdentity clientIdentity)
        {
            Core.BoundRecords records = new Core.BoundRecords();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetBoundRecords");
                    command.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;

                    connection.Open();

                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                string key = reader.GetString(0);
                                bool isPrivate = reader.GetBoolean(1);
                                string valueJson = reader.IsDBNull(2) ? null : reader.GetString(2);

                                records.Add(key, new Core.Record
                                {
                                    Key = key,
                                    Private = isPrivate,
                                    ValueJson = valueJson
                                });
                            }
                        }
                        return records;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the server.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="serverName">Name of the server.</param>
        internal static void _RegisterServer(
            string connectionString, string serverName)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("RegisterServer");
                    command.Parameters.Add("@serverName", SqlDbType.NVarChar).Value = serverName;

                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Heartbeats the specified server name.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="serverName">Name of the server.</param>
        internal static void _Heartbeat(
            string connectionString, string serverName)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("Heartbeat");
                    command.Parameters.Add("@serverName", SqlDbType.NVarChar).Value = serverName;
                    
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Publishes the message.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="message">The message.</param>
        /// <param name="publisherIdentity">The publisher's client identity.</param>
        /// <param name="includePublisher">if set to <c>true</c> the message should be sent back to the publishing client.</param>
        /// <returns><c>true</c> once the message has been stored.</returns>
        internal static bool _PublishMessage(
            string connectionString, Core.Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            // The publisher id is written into the message itself because only the domain key is
            // stored separately; pickup reads it back out of the JSON.
            message.ClientId = publisherIdentity.ClientId;

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("PublishMessage");
                    command.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = publisherIdentity.DomainKey;
                    command.Parameters.Add("@messageJson", SqlDbType.NVarChar).Value = message.ToJson();
                    command.Parameters.Add("@includePublisher", SqlDbType.Bit).Value = includePublisher;

                    connection.Open();
                    command.ExecuteNonQuery();
                    // Returns true whenever the insert does not throw; a failure surfaces as an
                    // exception, not false.
                    return true;
                }
            }
        }

        /// <summary>
        /// Picks up messages targeted for a specific server instance.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <returns>An array of envelopes.</returns>
        internal static Envelope[] _PickupMessages(
            string connectionString, string serverName)
        {
            List<Envelope> result = new List<Envelope>();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("PickupMessages");
                    command.Parameters.Add("@serverName", SqlDbType.NVarChar).Value = serverName;

                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            // Column order is domain key, message JSON, include-publisher flag.
                            string dk = reader.GetString(0);
                            Core.Message message = Core.Message.FromJson(reader.GetString(1));
                            bool includePublisher = reader.GetBoolean(2);
                            string clientId = message.ClientId;
                            // The publisher id is moved into the envelope and cleared from the
                            // message, undoing what publishing added.
                            message.ClientId = null;

                            result.Add(new Envelope
                            {
                                Message = message,
                                PublisherIdentity = new ClientIdentity(clientId, dk),
                                IncludePublisher = includePublisher
                            });
                        }
                        return result.ToArray();
                    }
                }
            }
        }
        #region Support methods
        /// <summary>
        /// Converts an array of channels to an XML snippet.
        /// </summary>
        /// <param name="channels">The channels array.</param>
        /// <returns>The XML snippet.</returns>
        private static string ChannelsToXml(string[] channels)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string channel in channels)
            {
                // SecurityElement.Escape covers the five XML special characters, keeping channel
                // names safe inside a double-quoted attribute.
                sb.Append("<c v=\"" + SecurityElement.Escape(channel) + "\" />");
            }
            return sb.ToString();
        }

        private static string RecordsToXml(Core.Record[] records)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Core.Record record in records)
            {
                // Private is written as 1 or 0, matching the check made when the XML is read back;
                // a null ValueJson makes Escape return null, written as an empty attribute.
                sb.Append("<r k=\"" + SecurityElement.Escape(record.Key) +
                          "\" p=\"" + (record.Private == true ? "1" : "0") +
                          "\" v=\"" + SecurityElement.Escape(record.ValueJson) +
                          "\" />");
            }
            return sb.ToString();
        }

        private static string ClientIdentitiesToXml(ClientIdentity[] clientIdentities)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ClientIdentity identity in clientIdentities)
            {
                // Both id and domain key must be non-null, since ToString is called on them before
                // escaping.
                sb.Append("<c i=\"" + SecurityElement.Escape(identity.ClientId.ToString()) +
                         "\" dk=\"" + SecurityElement.Escape(identity.DomainKey.ToString()) +
                         "\" />");
            }
            return sb.ToString();
        }

        internal static Core.SubscribedChannels XmlToSubscribedChannels(string xml)
        {
            Core.SubscribedChannels channels = new Core.SubscribedChannels();

            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs in the stored XML are not fetched.
            doc.XmlResolver = null;
            // Stored fragments have no single root, so one is wrapped around them before parsing;
            // an empty fragment gives an empty root and an empty result.
            doc.LoadXml("<root>" + xml + "</root>");

            foreach (XmlNode node in doc.FirstChild.ChildNodes)
            {
                // Reads attribute "v" of each <c> element, as ChannelsToXml writes it.
                string channel = node.Attributes["v"].Value;
                channels.Add(channel);
            }

            return channels;
        }

        internal static Core.BoundRecords XmlToBoundRecords(string xml)
        {
            Core.BoundRecords records = new Core.BoundRecords();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml("<root>" + xml + "</root>");

            foreach (XmlNode node in doc.FirstChild.ChildNodes)
            {
                string key = node.Attributes["k"].Value;
                string valueJson = node.Attributes["v"].Value;
                // Any value other than "1" is read as not private.
                bool isPrivate = node.Attributes["p"].Value == "1";

                records.Add(new Core.Record(key, valueJson, isPrivate));
            }

            return records;
        }
        #endregion
    }
}
