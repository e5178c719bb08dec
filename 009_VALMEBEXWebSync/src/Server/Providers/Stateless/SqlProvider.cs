/*
 * Stores connected clients, their channel subscriptions, their bound records and published
 * messages in a SQL database through ADO.NET. Each public override hands the configured connection
 * string to a static helper. That helper opens its own connection, runs one embedded SQL script
 * fetched by name, and turns the rows or scalar into client, record, channel or message objects.
 * The constructor resolves a named connection string from application configuration and, unless
 * turned off, runs the four schema check scripts in a fixed order. Script text is read once per
 * name from manifest resources into a static cache shared by all instances. Lists go to the
 * database as small XML fragments, and message delivery is tracked as strings of 32-character
 * client ids joined together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;

using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers.Stateless
{
    /// <summary>
    /// The connection string is the only instance state; every other piece of state is read from or
    /// written to the database on each call, so nothing carries over between calls in memory.
    /// </summary>
    public class SqlProvider : StatelessProvider
    {
        #region Private Properties

        /// <summary>
        /// Set once in the constructor and passed to every helper, each of which builds a new
        /// SqlConnection from it.
        /// </summary>
        private string ConnectionString { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Expects settings to hold connectionStringName, which is the key of an entry in the
        /// configuration's connection strings and not a raw connection string, and optionally
        /// manageSchema.
        /// </summary>
        public SqlProvider(NameValueCollection settings)
            : base()
        {
            string connectionStringName = settings["connectionStringName"];
            // Null and empty names are both rejected before the configuration lookup is attempted.
            if (String.IsNullOrEmpty(connectionStringName))
                throw new ArgumentException("connectionStringName must be specified in your provider settings.");
            // ConfigurationManager yields null for an unknown name, which the next check turns
            // into an ArgumentException that quotes the value given.
            ConnectionStringSettings connectionStringSettings =
                ConfigurationManager.ConnectionStrings[connectionStringName];
            if (connectionStringSettings == null)
                throw new ArgumentException(String.Format(
                    "connectionStringName '{0}' could not be mapped to a valid connection string. Make sure connectionStringName is the *name* of a connection string, and not a connection string itself.",
                    connectionStringName));
            ConnectionString = connectionStringSettings.ConnectionString;
            bool manageSchema;
            // TryParse fails on a missing or unparseable value, so leaving manageSchema out turns
            // schema management on; only a parseable false, in any letter case, turns it off.
            if (!Boolean.TryParse(settings["manageSchema"], out manageSchema))
                manageSchema = true;
            // The schema scripts run synchronously inside construction, so an unreachable database
            // or a failing script makes the constructor throw.
            if (manageSchema)
                ManageSchema();
        }

        #endregion

        #region ManageSchema

        /// <summary>
        /// Script text keyed by full resource name; being static, it is filled once per name and
        /// shared by every instance.
        /// </summary>
        internal static Hashtable EmbeddedSqls = new Hashtable();

        /// <summary>
        /// Turns a short script name into a manifest resource name: "GetMessages" becomes the
        /// Providers.Stateless.Sql.GetMessages.sql resource under this namespace. The resource is
        /// read only when the cache holds no non-empty text for it.
        /// </summary>
        internal static string GetEmbeddedSql(string name)
        {
            name = "VALMEBEX.WebSync.Server.Providers.Stateless.Sql." + name + ".sql";
            string text = EmbeddedSqls[name] as string;
            // An empty cached entry counts as a miss, so a resource that is not found is looked up
            // again on every call instead of being served from the cache.
            if (!String.IsNullOrEmpty(text))
                return text;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                // A missing resource gives an empty string rather than an exception here; the
                // problem shows only when a command with that empty text is executed.
                if (stream == null)
                {
                    text = String.Empty;
                }
                else
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        text = reader.ReadToEnd();
                    }
                }
            }
            // Stored under the full resource name, the same key the lookup above uses.
            EmbeddedSqls[name] = text;
            return text;
        }

        /// <summary>
        /// Each check opens and closes its own connection in turn. If one throws, the earlier
        /// checks stay applied and the later ones never run.
        /// </summary>
        internal void ManageSchema()
        {
            _CheckClients(ConnectionString);
            _CheckSubscriptions(ConnectionString);
            _CheckBinds(ConnectionString);
            _CheckMessages(ConnectionString);
        }

        #endregion
        
        #region IStatelessProvider Members

        /// <summary>
        /// Nothing to start or stop, since connections are opened and closed within each call.
        /// </summary>
        public override void Startup()
        {
        }

        public override void Shutdown()
        {
        }

        /// <summary>
        /// True only when the ConnectClient script reports exactly one affected row; zero or
        /// several rows give false.
        /// </summary>
        public override bool ConnectClient(ClientIdentity clientIdentity)
        {
            return _ConnectClient(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Returns the same array that was passed in on success and null when the script's status
        /// is anything but 1.
        /// </summary>
        public override Record[] BindClient(ClientIdentity clientIdentity, Record[] records)
        {
            return _BindClient(ConnectionString, clientIdentity, records);
        }

        public override Record[] UnbindClient(ClientIdentity clientIdentity, Record[] records)
        {
            return _UnbindClient(ConnectionString, clientIdentity, records);
        }

        public override string[] SubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            return _SubscribeClient(ConnectionString, clientIdentity, channels);
        }

        public override string[] UnsubscribeClient(ClientIdentity clientIdentity, string[] channels)
        {
            return _UnsubscribeClient(ConnectionString, clientIdentity, channels);
        }

        public override bool DisconnectClient(ClientIdentity clientIdentity)
        {
            return _DisconnectClient(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// allowedInactivity goes to the script unchanged as an int; its unit is whatever the
        /// DisconnectIdleClients script compares it against.
        /// </summary>
        public override IdledClient[] DisconnectIdleClients(int allowedInactivity)
        {
            return _DisconnectIdleClients(ConnectionString, allowedInactivity);
        }

        /// <summary>
        /// Both out values come back null when the client is not found, and as empty collections
        /// when it exists with nothing bound or subscribed.
        /// </summary>
        public override bool VerifyClientExists(ClientIdentity clientIdentity,
            out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
        {
            return _VerifyClientExists(ConnectionString, clientIdentity, out boundRecords, out subscribedChannels);
        }

        public override bool KeepClientAlive(ClientIdentity clientIdentity)
        {
            return _KeepClientAlive(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Counts and id lists are all scoped by domain key; the subscribed variants add a channel
        /// filter on top.
        /// </summary>
        public override int GetClientCount(string domainKey)
        {
            return _GetClientCount(ConnectionString, domainKey);
        }

        public override int GetSubscribedClientCount(string channel, string domainKey)
        {
            return _GetSubscribedClientCount(ConnectionString, channel, domainKey);
        }

        public override string[] GetClientIds(string domainKey)
        {
            return _GetClientIds(ConnectionString, domainKey);
        }

        public override string[] GetSubscribedClientIds(string channel, string domainKey)
        {
            return _GetSubscribedClientIds(ConnectionString, channel, domainKey);
        }

        public override SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
        {
            return _GetSubscribedClients(ConnectionString, channel, domainKey);
        }

        public override SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            return _GetSubscribedChannels(ConnectionString, clientIdentity);
        }

        public override BoundRecords GetBoundRecords(ClientIdentity clientIdentity)
        {
            return _GetBoundRecords(ConnectionString, clientIdentity);
        }

        /// <summary>
        /// Stores one message through the SendMessage script and returns true whenever the script
        /// runs. Database failures surface as exceptions, not as false.
        /// </summary>
        public override bool PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("SendMessage");
                // A publisher with no client id is sent as an empty string rather than null.
                // Whether the publisher also receives the message is passed through as
                // includePublisher and handled in the script.
                cmd.Parameters.Add("@publisherId", SqlDbType.Char).Value = (publisherIdentity.ClientId ?? String.Empty);
                cmd.Parameters.Add("@channel", SqlDbType.NVarChar).Value = message.Channel;
                // The whole message is stored in its JSON form and rebuilt with Message.FromJson
                // when GetClientMessages reads it back.
                cmd.Parameters.Add("@messageJson", SqlDbType.NVarChar).Value = message.ToJson();
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = publisherIdentity.DomainKey;
                cmd.Parameters.Add("@includePublisher", SqlDbType.Bit).Value = includePublisher;
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Working row for GetClientMessages. The Zip strings are id columns joined without
        /// separators, as read from or written to the database. The array and set fields hold those
        /// strings split into 32-character ids.
        /// </summary>
        private class ActiveMessage
        {
            public long Id { get; set; }
            public string MessageJson { get; set; }
            public string[] SentClientIds { get; set; }
            public string[] ReceivedClientIds { get; set; }
            /// <summary>
            /// Ids that were sent the message, have not yet received it, and belong to one of the
            /// identities asked for in the current call.
            /// </summary>
            public HashSet<string> NewClientIds { get; set; }

            public string SentClientIdsZip { get; set; }
            public string ReceivedClientIdsZip { get; set; }
            /// <summary>
            /// NewClientIds joined back into one string for MessageUpdatesToXml.
            /// </summary>
            public string NewClientIdsZip { get; set; }
            /// <summary>
            /// Parsed only for messages that have at least one new recipient, so JSON nobody here
            /// will receive is never parsed.
            /// </summary>
            public Message Message { get; set; }
        }

        /// <summary>
        /// Reads every active message and works out in memory which of the given clients still need
        /// each one. It then groups those messages per client identity and records the new
        /// deliveries in a single ReceiveMessages call. The result holds entries only for clients
        /// that got at least one message; an empty input array gives an empty result.
        /// </summary>
        public override ClientMessages GetClientMessages(ClientIdentity[] clientIdentities)
        {
            ClientMessages clientMessages = new ClientMessages();
            List<ActiveMessage> activeMessages = new List<ActiveMessage>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                // GetMessages takes no parameters, so all filtering by client happens below. Its
                // columns are read in order: id, message JSON, sent ids, received ids.
                cmd.CommandText = GetEmbeddedSql("GetMessages");
                conn.Open();
                // CloseConnection closes the connection as soon as the reader is disposed, before
                // the in-memory work below starts.
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        activeMessages.Add(new ActiveMessage
                        {
                            Id = reader.GetInt64(0),
                            MessageJson = reader.GetString(1),
                            SentClientIdsZip = reader.GetString(2),
                            ReceivedClientIdsZip = reader.GetString(3)
                        });
                    }
                }
            }
            // Keyed by client id. If two identities in the array share an id, the later one wins
            // and receives the messages for both.
            Dictionary<string, ClientIdentity> idents = new Dictionary<string, ClientIdentity>();
            foreach (ClientIdentity cid in clientIdentities)
                idents[cid.ClientId] = cid;
            List<ActiveMessage> activeMessagesUpdated = new List<ActiveMessage>();
            foreach (ActiveMessage activeMessage in activeMessages)
            {
                // Each id takes exactly 32 characters, so length divided by 32 is the id count. A
                // 96-character column gives 3 ids; with integer division a 100-character column
                // also gives 3, and its last 4 characters are dropped.
                activeMessage.SentClientIds = new string[activeMessage.SentClientIdsZip.Length/32];
                activeMessage.ReceivedClientIds = new string[activeMessage.ReceivedClientIdsZip.Length/32];
                for (int i = 0; i < activeMessage.SentClientIds.Length; i++)
                    activeMessage.SentClientIds[i] = activeMessage.SentClientIdsZip.Substring(i * 32, 32);
                for (int i = 0; i < activeMessage.ReceivedClientIds.Length; i++)
                    activeMessage.ReceivedClientIds[i] = activeMessage.ReceivedClientIdsZip.Substring(i * 32, 32);
                // Example: sent A, B, C; received B; requested A and B. {A, B, C} minus {B} is {A,
                // C}, and intersecting with {A, B} leaves {A}, so only A gets the message now.
                activeMessage.NewClientIds = new HashSet<string>(activeMessage.SentClientIds);
                activeMessage.NewClientIds.ExceptWith(activeMessage.ReceivedClientIds);
                activeMessage.NewClientIds.IntersectWith(idents.Keys);
                // Messages with no new recipient here are skipped entirely and are not written
                // back.
                if (activeMessage.NewClientIds.Count > 0)
                {
                    activeMessage.Message = Message.FromJson(activeMessage.MessageJson);
                    // One parsed Message instance is shared by the lists of every client that
                    // receives it.
                    foreach (string clientId in activeMessage.NewClientIds)
                    {
                        ClientIdentity cid = idents[clientId];
                        // A client's first message creates its list and later ones are appended,
                        // so each client's messages keep the order in which the query returned
                        // them.
                        if (!clientMessages.ContainsClientIdentity(cid))
                            clientMessages.Add(cid, new List<Message> { activeMessage.Message });
                        else
                            clientMessages[cid].Add(activeMessage.Message);
                    }
                    activeMessagesUpdated.Add(activeMessage);
                    // Only ids newly delivered in this call go to ReceiveMessages, keyed by
                    // message id. HashSet order is undefined, so the ids come out in no set order,
                    // but each still takes exactly 32 characters.
                    activeMessage.NewClientIdsZip = String.Join("", activeMessage.NewClientIds.ToArray());
                }
            }
            // The second round trip is skipped when nothing new was delivered.
            if (activeMessagesUpdated.Count > 0)
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                using (SqlCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = GetEmbeddedSql("ReceiveMessages");
                    cmd.Parameters.Add("@updates", SqlDbType.Xml).Value =
                        MessageUpdatesToXml(activeMessagesUpdated);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            return clientMessages;
        }

        #endregion
        
        #region Various Database Method Implementations

        /// <summary>
        /// Runs CheckClients with no parameters. Like the other check helpers it returns nothing,
        /// so any problem surfaces only as an exception.
        /// </summary>
        internal static void _CheckClients(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("CheckClients");
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Two scripts on one open connection: first the table check, then its index check.
        /// </summary>
        internal static void _CheckSubscriptions(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("CheckSubscriptions");
                conn.Open();
                cmd.ExecuteNonQuery();
                // The same command is reused with new text; the index script starts only after the
                // table script has completed.
                cmd.CommandText = GetEmbeddedSql("CheckSubscriptionsIndex");
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same pattern as the subscriptions check: the table script first, then its index script,
        /// on one connection.
        /// </summary>
        internal static void _CheckBinds(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("CheckBinds");
                conn.Open();
                cmd.ExecuteNonQuery();
                cmd.CommandText = GetEmbeddedSql("CheckBindsIndex");
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A single script with no index step, run on its own connection.
        /// </summary>
        internal static void _CheckMessages(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("CheckMessages");
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// ClientId is sent as a fixed-length Char parameter, as in most helpers here.
        /// GetSubscribedChannels and GetBoundRecords send it as NVarChar instead.
        /// </summary>
        internal static bool _ConnectClient(string connectionString, ClientIdentity clientIdentity)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("ConnectClient");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                conn.Open();
                // ExecuteNonQuery returns -1 when the script turns row counting off, and that also
                // gives false here.
                return cmd.ExecuteNonQuery() == 1;
            }
        }

        /// <summary>
        /// Sends all records as one XML parameter. The script's first scalar must be the int 1 for
        /// success, in which case the caller's own array is returned; any other int gives null.
        /// </summary>
        internal static Record[] _BindClient(string connectionString, ClientIdentity clientIdentity, Record[] records)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("BindClient");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@records", SqlDbType.Xml).Value = RecordsToXml(records);
                conn.Open();
                // The scalar is unboxed straight to int, so a null or non-int result throws
                // instead of returning null.
                return (int)cmd.ExecuteScalar() == 1 ? records : null;
            }
        }

        /// <summary>
        /// Unbinds the given keys and returns the caller's array, with Private and ValueJson
        /// overwritten from the rows the script returns.
        /// </summary>
        internal static Record[] _UnbindClient(string connectionString, ClientIdentity clientIdentity, Record[] records)
        {
            // get values in db for each record key
            List<Record> dbRecords = new List<Record>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("UnbindClient");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@records", SqlDbType.Xml).Value = RecordsToXml(records);
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    // The first result set carries one status value. Anything but 1 returns null
                    // and leaves the caller's records untouched.
                    reader.Read();
                    if (reader.GetInt32(0) != 1)
                        return null;
                    reader.NextResult(); // move on to unbind procedure results
                    while (reader.Read())
                    {
                        // Columns in the second result set are key, private flag and value JSON; a
                        // database null value stays null.
                        dbRecords.Add(new Record
                        {
                            Key = reader.GetString(0),
                            Private = reader.GetBoolean(1),
                            ValueJson = reader.IsDBNull(2) ? null : reader.GetString(2)
                        });
                    }
                }
            }
            // Keys match exactly and case-sensitively. Records with no matching row keep the
            // values the caller supplied, and if a key comes back twice the first row wins.
            foreach (Record record in records)
            {
                var dbRecord = dbRecords.FirstOrDefault(x => x.Key == record.Key);
                if (dbRecord != null)
                {
                    record.Private = dbRecord.Private;
                    record.ValueJson = dbRecord.ValueJson;
                }
            }
            return records;
        }

        /// <summary>
        /// Success rule as in _BindClient: a scalar of 1 returns the given channels array itself,
        /// anything else null. Unlike unsubscribe, the domain key is also passed.
        /// </summary>
        internal static string[] _SubscribeClient(string connectionString, ClientIdentity clientIdentity,
            string[] channels)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("SubscribeClient");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                cmd.Parameters.Add("@channels", SqlDbType.Xml).Value = ChannelsToXml(channels);
                conn.Open();
                return (int)cmd.ExecuteScalar() == 1 ? channels : null;
            }
        }

        /// <summary>
        /// Only the client id and the channel list are sent; no domain key is passed.
        /// </summary>
        internal static string[] _UnsubscribeClient(string connectionString, ClientIdentity clientIdentity,
            string[] channels)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("UnsubscribeClient");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@channels", SqlDbType.Xml).Value = ChannelsToXml(channels);
                conn.Open();
                return (int)cmd.ExecuteScalar() == 1 ? channels : null;
            }
        }

        /// <summary>
        /// True only for exactly one affected row, so a count of zero gives false rather than an
        /// exception.
        /// </summary>
        internal static bool _DisconnectClient(string connectionString, ClientIdentity clientIdentity)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("DisconnectClient");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                conn.Open();
                return cmd.ExecuteNonQuery() == 1;
            }
        }

        /// <summary>
        /// Reads three result sets in a fixed order: subscribed channels per client, bound records
        /// per client, then the idle clients. It attaches the first two to each client in the third
        /// by client id.
        /// </summary>
        internal static IdledClient[] _DisconnectIdleClients(string connectionString, int allowedInactivity)
        {
            List<IdledClient> idledClients = new List<IdledClient>();
            // Both maps are filled before any client row is read, because the client list comes
            // last in the script's output.
            Dictionary<string, SubscribedChannels> subscribebChannelsDict = new Dictionary<string, SubscribedChannels>();
            Dictionary<string, BoundRecords> boundRecordsDict = new Dictionary<string, BoundRecords>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("DisconnectIdleClients");
                cmd.Parameters.Add("@allowedInactivity", SqlDbType.Int).Value = allowedInactivity;
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        string clientId = reader.GetString(0);
                        string channel = reader.GetString(1);
                        // Rows for one client gather into one SubscribedChannels. For example,
                        // rows (a, x), (a, y), (b, x) give a -> {x, y} and b -> {x}.
                        if (subscribebChannelsDict.ContainsKey(clientId))
                            subscribebChannelsDict[clientId].Add(channel);
                        else
                            subscribebChannelsDict[clientId] = new SubscribedChannels { channel };
                    }

                    // Moves past the channel rows; the record rows must come next for the
                    // four-column reads below to line up.
                    reader.NextResult();

                    while (reader.Read())
                    {
                        string clientId = reader.GetString(0);
                        string recordKey = reader.GetString(1);
                        bool _private = reader.GetBoolean(2);
                        string valueJson = reader.IsDBNull(3) ? null : reader.GetString(3);

                        // A client's first record creates its BoundRecords; later records are
                        // added under their own keys.
                        if (boundRecordsDict.ContainsKey(clientId))
                            boundRecordsDict[clientId].Add(recordKey,
                                new Record { Key = recordKey, Private = _private, ValueJson = valueJson });
                        else
                            boundRecordsDict[clientId] = new BoundRecords
                                                         {
                                                             {
                                                                 recordKey,
                                                                 new Record { Key = recordKey, Private = _private, ValueJson = valueJson }
                                                                 }
                                                         };
                    }

                    reader.NextResult();

                    // A client with no channel rows or no record rows gets null for that field,
                    // not an empty collection.
                    while (reader.Read())
                    {
                        string clientId = reader.GetString(0);
                        string domainKey = reader.GetString(1);
                        idledClients.Add(new IdledClient
                        {
                            Identity = new ClientIdentity(clientId, domainKey),
                            BoundRecords = boundRecordsDict.ContainsKey(clientId) ? boundRecordsDict[clientId] : null,
                            SubscribedChannels =
                                subscribebChannelsDict.ContainsKey(clientId)
                                    ? subscribebChannelsDict[clientId]
                                    : null
                        });
                    }
                    return idledClients.ToArray();
                }
            }
        }

        /// <summary>
        /// Expects two result sets, records then channels, where column 1 may be null. Existence is
        /// decided by the first set alone: if it has no rows the client counts as missing and the
        /// second set is never read.
        /// </summary>
        internal static bool _VerifyClientExists(string connectionString, ClientIdentity clientIdentity,
            out BoundRecords boundRecords, out SubscribedChannels subscribedChannels)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("VerifyClientExists");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                conn.Open();
                // Opened without CloseConnection, unlike the other readers; the using on the
                // connection closes it instead.
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (!reader.HasRows)
                    {
                        boundRecords = null;
                        subscribedChannels = null;
                        return false;
                    }
                    boundRecords = new BoundRecords();
                    while (reader.Read())
                    {
                        // A row with a null key adds nothing, so a client that exists but has no
                        // records returns true with an empty collection, not null.
                        if (!reader.IsDBNull(1))
                        {
                            string key = reader.GetString(1);
                            bool _private = reader.GetBoolean(2);
                            string valueJson = reader.IsDBNull(3) ? null : reader.GetString(3);
                            boundRecords.Add(key, 
                                new Record { Key = key, Private = _private, ValueJson = valueJson });
                        }
                    }
                    reader.NextResult();
                    subscribedChannels = new SubscribedChannels();
                    while (reader.Read())
                    {
                        // The same null skip applies to channels, so an existing client with no
                        // subscriptions gets an empty SubscribedChannels.
                        if (!reader.IsDBNull(1))
                        {
                            string channel = reader.GetString(1);
                            subscribedChannels.Add(channel);
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// True only when exactly one row is affected, as in _ConnectClient.
        /// </summary>
        internal static bool _KeepClientAlive(string connectionString, ClientIdentity clientIdentity)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("KeepClientAlive");
                cmd.Parameters.Add("@clientId", SqlDbType.Char).Value = clientIdentity.ClientId;
                conn.Open();
                return cmd.ExecuteNonQuery() == 1;
            }
        }

        /// <summary>
        /// A missing result from ExecuteScalar maps to 0. Any other value is unboxed straight to
        /// int, so the script must return an int column.
        /// </summary>
        internal static int _GetClientCount(string connectionString, string domainKey)
        {
            object scalar;
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetClientCount");
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;
                conn.Open();
                scalar = cmd.ExecuteScalar();
            }
            return scalar == null ? 0 : (int)scalar;
        }

        /// <summary>
        /// Same mapping as _GetClientCount, with the channel added as a filter.
        /// </summary>
        internal static int _GetSubscribedClientCount(string connectionString, string channel, string domainKey)
        {
            object scalar;
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetSubscribedClientCount");
                cmd.Parameters.Add("@channel", SqlDbType.NVarChar).Value = channel;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;
                conn.Open();
                scalar = cmd.ExecuteScalar();
            }
            return scalar == null ? 0 : (int)scalar;
        }

        /// <summary>
        /// Returns an empty array, not null, when the domain has no clients.
        /// </summary>
        internal static string[] _GetClientIds(string connectionString, string domainKey)
        {
            List<string> clientIds = new List<string>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetClientIds");
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        clientIds.Add(reader.GetString(0));
                    }
                    return clientIds.ToArray();
                }
            }
        }

        /// <summary>
        /// Same as _GetClientIds, with the channel added as a filter; an empty array when nothing
        /// matches.
        /// </summary>
        internal static string[] _GetSubscribedClientIds(string connectionString, string channel, string domainKey)
        {
            List<string> clientIds = new List<string>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetSubscribedClientIds");
                cmd.Parameters.Add("@channel", SqlDbType.NVarChar).Value = channel;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        clientIds.Add(reader.GetString(0));
                    }
                    return clientIds.ToArray();
                }
            }
        }

        /// <summary>
        /// Builds one SubscribedClient for each distinct client id in the rows, with that client's
        /// bound records. Output order follows the dictionary's enumeration, not the row order.
        /// </summary>
        internal static SubscribedClient[] _GetSubscribedClients(string connectionString, string channel,
            string domainKey)
        {
            // group together clients and their bound records as there will be many rows to parse
            Dictionary<string, BoundRecords> boundRecordsDict = new Dictionary<string, BoundRecords>();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetSubscribedClients");
                cmd.Parameters.Add("@channel", SqlDbType.NVarChar).Value = channel;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = domainKey;
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        string clientId = reader.GetString(0);
                        // bound records pivot is left joined
                        if (reader.IsDBNull(1))
                        {
                            // A null key gives this client an empty collection. The assignment
                            // replaces anything already built for that id, so such a row must be
                            // the client's only row for its records to survive.
                            boundRecordsDict[clientId] = new BoundRecords();
                            continue;
                        }
                        string recordKey = reader.GetString(1);
                        bool _private = reader.GetBoolean(2);
                        string valueJson = reader.IsDBNull(3) ? null : reader.GetString(3);
                        if (boundRecordsDict.ContainsKey(clientId))
                            boundRecordsDict[clientId].Add(recordKey,
                                new Record { Key = recordKey, Private = _private, ValueJson = valueJson });
                        else
                            boundRecordsDict[clientId] = new BoundRecords
                                                         {
                                                             {
                                                                 recordKey,
                                                                 new Record
                                                                 {
                                                                     Key = recordKey,
                                                                     Private = _private,
                                                                     ValueJson = valueJson
                                                                 }
                                                                 }
                                                         };
                    }
                }
            }
            // Every id in the map becomes a client, including those with an empty record
            // collection.
            List<SubscribedClient> subscribedClients = new List<SubscribedClient>();
            foreach (string key in boundRecordsDict.Keys)
            {
                subscribedClients.Add(new SubscribedClient
                                      {
                                          Id = key,
                                          BoundRecords = boundRecordsDict[key]
                                      });
            }
            return subscribedClients.ToArray();
        }

        /// <summary>
        /// Returns an empty collection rather than null when nothing matches; rows whose column 1
        /// is null are skipped.
        /// </summary>
        internal static SubscribedChannels _GetSubscribedChannels(string connectionString,
            ClientIdentity clientIdentity)
        {
            SubscribedChannels subscribedChannels = new SubscribedChannels();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetSubscribedChannels");
                cmd.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    // The early return gives the same empty result the loop would; it only skips
                    // the loop.
                    if (!reader.HasRows)
                        return subscribedChannels;
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(1))
                            subscribedChannels.Add(reader.GetString(1));
                    }
                    return subscribedChannels;
                }
            }
        }

        /// <summary>
        /// Same shape as _GetSubscribedChannels, but it reads key, private flag and nullable value
        /// JSON from columns 1 to 3 into a BoundRecords.
        /// </summary>
        internal static BoundRecords _GetBoundRecords(string connectionString, ClientIdentity clientIdentity)
        {
            BoundRecords boundRecords = new BoundRecords();
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = GetEmbeddedSql("GetBoundRecords");
                cmd.Parameters.Add("@clientId", SqlDbType.NVarChar).Value = clientIdentity.ClientId;
                cmd.Parameters.Add("@domainKey", SqlDbType.NVarChar).Value = clientIdentity.DomainKey;
                conn.Open();
                using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    if (!reader.HasRows)
                        return boundRecords;
                    while (reader.Read())
                    {
                        // Rows with a null key are skipped, so a client with only such rows gets
                        // an empty collection.
                        if (!reader.IsDBNull(1))
                        {
                            string key = reader.GetString(1);
                            bool _private = reader.GetBoolean(2);
                            string valueJson = reader.IsDBNull(3) ? null : reader.GetString(3);
                            boundRecords.Add(key,
                                new Record { Key = key, Private = _private, ValueJson = valueJson });
                        }
                    }
                    return boundRecords;
                }
            }
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Builds a fragment with no root: one c element per channel, with XML special characters
        /// escaped. ["a", "b&amp;c"] gives &lt;c&gt;a&lt;/c&gt;&lt;c&gt;b&amp;amp;c&lt;/c&gt;, and
        /// an empty list gives an empty string.
        /// </summary>
        private static string ChannelsToXml(IEnumerable<string> channels)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string channel in channels)
            {
                stringBuilder.Append("<c>" + SecurityElement.Escape(channel) + "</c>");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// One r element per record, holding key, private flag as 1 or 0 and value JSON. A null
        /// Private becomes 0. Key k, Private true, value 5 gives
        /// &lt;r&gt;&lt;k&gt;k&lt;/k&gt;&lt;p&gt;1&lt;/p&gt;&lt;v&gt;5&lt;/v&gt;&lt;/r&gt;.
        /// </summary>
        private static string RecordsToXml(IEnumerable<Record> records)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Record record in records)
            {
                // SecurityElement.Escape returns null for null input, so a null ValueJson produces
                // an empty v element.
                stringBuilder.Append("<r><k>" + SecurityElement.Escape(record.Key) + "</k><p>" + (record.Private.GetValueOrDefault() ? "1" : "0") + "</p>" +
                                     "<v>" + SecurityElement.Escape(record.ValueJson) + "</v></r>");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// One u element per updated message, holding its numeric id and the joined new client ids.
        /// Id 7 with two new ids gives &lt;u&gt;&lt;i&gt;7&lt;/i&gt;&lt;n&gt; followed by 64
        /// characters, then &lt;/n&gt;&lt;/u&gt;. The ids go in unescaped and are the same
        /// substrings split from the database columns.
        /// </summary>
        private static string MessageUpdatesToXml(IEnumerable<ActiveMessage> activeMessages)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var activeMessage in activeMessages)
            {
                stringBuilder.Append("<u><i>" + activeMessage.Id + "</i><n>" +
                                     activeMessage.NewClientIdsZip + "</n></u>");
            }
            return stringBuilder.ToString();
        }

        #endregion
    }
}
