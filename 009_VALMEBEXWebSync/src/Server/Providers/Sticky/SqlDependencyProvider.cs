/*
 * Stores client state and published messages in SQL Server by passing the resolved connection
 * string to SqlProvider's static helpers. New messages for this server arrive through
 * SqlDependency query notifications rather than by polling. The constructor resolves the named
 * connection string and sets up the schema unless told not to. Startup starts the notification
 * listener, then calls GetMessages, which reads the pending rows for ServerName, arms a one-shot
 * dependency on that query, runs ClearMessages for the ids read and passes each message to the
 * cache. Each change notification drops the spent dependency and calls GetMessages again, which
 * re-arms it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Security;
using System.Text;

namespace VALMEBEX.WebSync.Server.Providers.Sticky
{
    public class SqlDependencyProvider : StickyPushProvider
    {
        #region Variables & Properties

        /// <summary>
        /// Static and shared by every instance; maps full resource names to loaded SQL text.
        /// </summary>
        internal static Hashtable EmbeddedSqls = new Hashtable();

        private string ConnectionStringName { get; set; }

        private string ConnectionString { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Throws ArgumentException when connectionStringName is missing or names no entry in the
        /// configuration's connection strings.
        /// </summary>
        public SqlDependencyProvider(NameValueCollection settings)
        {
            // Load the connection string name.
            ConnectionStringName = settings["connectionStringName"];
            if (String.IsNullOrEmpty(ConnectionStringName))
            {
                throw new ArgumentException("connectionStringName must be specified in your provider settings.");
            }

            // Turn it into a connection string.
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings[ConnectionStringName];
            if (cs == null)
            {
                throw new ArgumentException(String.Format("connectionStringName '{0}' could not be mapped to a valid connection string. Make sure connectionStringName is the *name* of a connection string, and not a connection string itself.", ConnectionStringName));
            }
            ConnectionString = cs.ConnectionString;

            // Load in the schema if specified.
            bool manageSchema;
            // A missing or unparseable manageSchema value means true; only text that
            // Boolean.TryParse reads as false, such as "false", skips ManageSchema.
            if (!Boolean.TryParse(settings["manageSchema"], out manageSchema))
            {
                manageSchema = true;
            }
            if (manageSchema)
            {
                ManageSchema();
            }
        }

        /// <summary>
        /// "GetMessages" maps to the resource
        /// "VALMEBEX.WebSync.Server.Providers.Sticky.SqlDependency.GetMessages.sql". A cached empty
        /// string counts as a miss, so a resource that is not found is looked up again on every
        /// call.
        /// </summary>
        internal static string GetEmbeddedSql(string name)
        {
            // Construct the name for the Embedded Resource
            name = "VALMEBEX.WebSync.Server.Providers.Sticky.SqlDependency." + name + ".sql";

            // Check for cache
            var sql = EmbeddedSqls[name] as string;
            if (!String.IsNullOrEmpty(sql))
            {
                return sql;
            }

            // Load from the appropriate assembly
            using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            {
                if (s == null)
                {
                    // A resource that is not found yields empty SQL text rather than an exception
                    // here.
                    sql = String.Empty;
                }
                else
                {
                    using (StreamReader sr = new StreamReader(s))
                    {
                        sql = sr.ReadToEnd();
                    }
                }
            }

            // Cache the SQL
            EmbeddedSqls[name] = sql;

            return sql;
        }

        #endregion

        #region Internal methods

        internal void ManageSchema()
        {
            SqlProvider._ManageSchema(ConnectionString);
        }

        /// <summary>
        /// The dependency armed by the latest GetMessages call; each call replaces it.
        /// </summary>
        internal SqlDependency CurrentDependency { get; set; }

        #endregion

        #region Overrides: StickyProvider

        /// <summary>
        /// SqlDependency.Start must run for this connection string before any SqlDependency is
        /// created on it. The first GetMessages then drains pending rows and arms the first
        /// notification.
        /// </summary>
        public override void Startup()
        {
            SqlDependency.Start(ConnectionString);
            GetMessages();
        }

        /// <summary>
        /// Detaching the handler keeps a late notification from calling GetMessages again after the
        /// listener has stopped.
        /// </summary>
        public override void Shutdown()
        {
            SqlDependency.Stop(ConnectionString);

            if (CurrentDependency != null)
            {
                CurrentDependency.OnChange -= GetMessages_OnChange;
            }
        }

        public override void StoreClient(ClientIdentity clientIdentity)
        {
            // ServerName records which server holds the client, matching the per-server filter
            // that GetMessages applies.
            SqlProvider._StoreClient(ConnectionString, clientIdentity, ServerName);
        }

        public override void StoreDisconnectedClient(ClientIdentity clientIdentity)
        {
            SqlProvider._StoreDisconnectedClient(ConnectionString, clientIdentity);
        }

        public override IdledClient[] StoreIdleDisconnectedClients(ClientIdentity[] clientIdentities)
        {
            return SqlProvider._StoreIdleDisconnectedClients(ConnectionString, clientIdentities, ServerName);
        }

        public override void StoreBoundRecords(ClientIdentity clientIdentity, Core.Record[] records)
        {
            SqlProvider._StoreBoundRecords(ConnectionString, clientIdentity, records);
        }

        public override void StoreUnboundRecords(ClientIdentity clientIdentity, Core.Record[] records)
        {
            SqlProvider._StoreUnboundRecords(ConnectionString, clientIdentity, records);
        }

        public override void StoreSubscribedChannels(ClientIdentity clientIdentity, string[] channels)
        {
            SqlProvider._StoreSubscribedChannels(ConnectionString, clientIdentity, channels);
        }

        public override void StoreUnsubscribedChannels(ClientIdentity clientIdentity, string[] channels)
        {
            SqlProvider._StoreUnsubscribedChannels(ConnectionString, clientIdentity, channels);
        }

        public override int GetClientCount(string domainKey)
        {
            return SqlProvider._GetClientCount(ConnectionString, domainKey);
        }

        public override int GetSubscribedClientCount(string channel, string domainKey)
        {
            return SqlProvider._GetSubscribedClientCount(ConnectionString, channel, domainKey);
        }

        public override string[] GetClientIds(string domainKey)
        {
            return SqlProvider._GetClientIds(ConnectionString, domainKey);
        }

        public override string[] GetSubscribedClientIds(string channel, string domainKey)
        {
            return SqlProvider._GetSubscribedClientIds(ConnectionString, channel, domainKey);
        }

        public override Core.SubscribedClient[] GetSubscribedClients(string channel, string domainKey)
        {
            return SqlProvider._GetSubscribedClients(ConnectionString, channel, domainKey);
        }

        public override Core.SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity)
        {
            return SqlProvider._GetSubscribedChannels(ConnectionString, clientIdentity);
        }

        public override Core.BoundRecords GetBoundRecords(ClientIdentity clientIdentity)
        {
            return SqlProvider._GetBoundRecords(ConnectionString, clientIdentity);
        }

        public override void RegisterServer()
        {
            SqlProvider._RegisterServer(ConnectionString, ServerName);
        }

        public override void Heartbeat()
        {
            SqlProvider._Heartbeat(ConnectionString, ServerName);
        }

        /// <summary>
        /// Nothing is distributed here; in this class, messages reach the cache only through
        /// GetMessages.
        /// </summary>
        public override bool PublishMessage(Core.Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            return SqlProvider._PublishMessage(ConnectionString, message, publisherIdentity, includePublisher);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the pending messages and arms the next notification on the same command, clears
        /// the ids it read, and only then distributes them.
        /// </summary>
        internal void GetMessages()
        {
            List<Envelope> envelopes = new List<Envelope>();
            List<Int64> ids = new List<Int64>();
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = GetEmbeddedSql("GetMessages");
                    command.Parameters.Add("@serverName", SqlDbType.NVarChar).Value = ServerName;
                    // The SqlDependency constructor attaches its own notification request to the
                    // command, so any existing one is cleared first.
                    command.Notification = null;

                    // The dependency must be bound before the command executes, since the
                    // notification subscription is registered when the query runs.
                    CurrentDependency = new SqlDependency(command);
                    CurrentDependency.OnChange += GetMessages_OnChange;

                    connection.Open();

                    // CloseConnection closes the connection when the reader is disposed, which
                    // lets the same connection be reopened for the clear step below.
                    using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection))
                    {
                        while (reader.Read())
                        {
                            // Columns: 0 row id, 1 publisher domain key, 2 message JSON, 3
                            // includePublisher flag.
                            ids.Add(reader.GetInt64(0));
                            string publisherKey = reader.GetString(1);
                            Core.Message message = Core.Message.FromJson(reader.GetString(2));
                            bool includePublisher = reader.GetBoolean(3);

                            // The publisher's client id moves from the message into the envelope's
                            // PublisherIdentity, and the message carries no ClientId when
                            // distributed.
                            string publisherClientId = message.ClientId;
                            message.ClientId = null;

                            envelopes.Add(new Envelope { Message = message, PublisherIdentity = new ClientIdentity(publisherClientId, publisherKey), IncludePublisher = includePublisher });
                        }
                    }

                    connection.Close();
                }

                if (ids.Count > 0)
                {
                    using (SqlCommand command = connection.CreateCommand())
                    {
                        // The @ids token in the SQL text is replaced with the ids joined by
                        // commas: ids 5, 7 and 9 become "5,7,9".
                        command.CommandText = GetEmbeddedSql("ClearMessages").Replace("@ids", String.Join(",", ids.ConvertAll<string>(delegate(Int64 x) { return x.ToString(); }).ToArray()));

                        connection.Open();
                        command.ExecuteNonQuery();
                        connection.Close();
                    }
                }
            }

            // Distribution runs after the connection is disposed and after the rows are cleared,
            // so a failure here does not bring those rows back.
            foreach (Envelope envelope in envelopes)
            {
                DistributeMessage(envelope.Message, envelope.PublisherIdentity, envelope.IncludePublisher);
            }
        }

        /// <summary>
        /// A SqlDependency fires once, and every notification, whatever its Info value, leads to a
        /// fresh read that arms a new one; errors from that read are logged, not rethrown.
        /// </summary>
        private void GetMessages_OnChange(object sender, SqlNotificationEventArgs e)
        {
            try
            {
                CurrentDependency.OnChange -= GetMessages_OnChange;
                CurrentDependency = null;
                GetMessages();
            }
            catch (Exception ex)
            {
                Log.Error("Could not re-establish dependency.", ex);
            }
        }

        private static string ChannelsToXml(string[] channels)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string channel in channels) {
                sb.Append("<c>" + SecurityElement.Escape(channel) + "</c>");
            }
            return sb.ToString();
        }

        private static string ClientIdentitiesToXml(ClientIdentity[] clientIdentities)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ClientIdentity clientIdentity in clientIdentities) {
                sb.Append("<i>" + SecurityElement.Escape(clientIdentity.ClientId.ToString()) + "</i>");
            }
            return sb.ToString();
        }

        #endregion
    }
}
