using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Threading;

using VALMEBEX.WebSync.Core;
using Microsoft.WindowsAzure;
using VALMEBEX.WebSync.Server.Providers.AzureTable;
using VALMEBEX.WebSync.Server.Providers.Stateless.AzureTable;
using Encoder = VALMEBEX.WebSync.Server.Providers.AzureTable.Encoder;

namespace VALMEBEX.WebSync.Server.Providers.Stateless {
	/// <summary>
	/// Provides stateless storage using Microsoft Windows Azure Table.
	/// </summary>
	public class AzureTableProvider : StatelessProvider {

		/// <summary>
		/// The Azure account storage credentials.
		/// </summary>
		private StorageCredentialsAccountAndKey Credentials;

		/// <summary>
		/// The Azure table endpoint name.
		/// </summary>
		private String TableEndpoint;

		/// <summary>
		/// The number of milliseconds a message will be remain until it is deleted. 
		private int PublishedMessageLifespan = Config.Current.Server.DistributeInterval + Config.Current.Server.ReconnectInterval + Config.Current.Server.LatencyBuffer;

		/// <summary>
		/// A counter to keep track of how many calls to <see cref="GetClientMessages">.
		/// </summary>
		private static int GetClientMessagesCallCount = 0;

		/// <summary>
		/// The max number of <see cref="GetClientMessages"> calls after which some messages that should have been deleted will be deleted. 
		private static int CleanupMessagesCycle = Environment.ProcessorCount * 7;

		/// <summary>
		/// The length of the client id so that we can split the joined client ids and rejoin them. 
		/// This currently is not configurable since a change in this value will result in data corruption.
		private static int ClientIdLength = Provider.NewClientId().Length;

		/// <summary>
		/// The maximum count of client ids we can store in one item.
		/// An item's max size is 64K so we need to divide that by the length of the id.
		/// The hardcoding here is because of the design of the schema and reducing this value will result in data corruption.
		private static int ClientIdsMaxCount = 64 * 1024 / ClientIdLength;

		/// <summary>
		/// Initializes the provider.
		/// </summary>
		/// <param name="settings">Custom settings as specified in the WebSync configuration file.</param>
		public AzureTableProvider(NameValueCollection settings) : base() {
			Credentials = Settings.GetCredentials(settings);
			TableEndpoint = Settings.GetTableBaseAddress(settings);

			bool manageTables = Settings.GetManageTables(settings);

			if (manageTables) {
				ManageTables();
			}
		}

		/// <summary>
		/// Manages opening ports, creating tables, configuring indexes, etc.
		/// </summary>
		private void ManageTables() {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			clientService.CreateIfNotExist();
			// A throwaway row is inserted and then deleted in each table right after it is
			// created, which exercises each table once during setup.
			ClientEntity dummyClient = new ClientEntity { DomainKey = Guid.NewGuid().ToString(), ClientId = Provider.NewClientId() };
			clientService.Insert(dummyClient, true);
			clientService.Delete(dummyClient, true);

			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			subscriptionService.CreateIfNotExist();
			SubscriptionEntity dummySubscription = new SubscriptionEntity { DomainKey = Guid.NewGuid().ToString() };
			subscriptionService.Insert(dummySubscription, true);
			subscriptionService.Delete(dummySubscription, true);

			BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
			bindingService.CreateIfNotExist();
			BindingEntity dummyBinding = new BindingEntity { DomainKey = Guid.NewGuid().ToString() };
			bindingService.Insert(dummyBinding, true);
			bindingService.Delete(dummyBinding, true);

			PublishedMessageServiceContext publishedMessageService = new PublishedMessageServiceContext(TableEndpoint, Credentials);
			publishedMessageService.CreateIfNotExist();
			PublishedMessageEntity dummyPublishedMessage = new PublishedMessageEntity { MessageId = Guid.NewGuid().ToString() };
			publishedMessageService.Insert(dummyPublishedMessage, true);
			publishedMessageService.Delete(dummyPublishedMessage, true);

			DeliveredMessageServiceContext deliveredMessageService = new DeliveredMessageServiceContext(TableEndpoint, Credentials);
			deliveredMessageService.CreateIfNotExist();
			DeliveredMessageEntity dummyDeliveredMessage = new DeliveredMessageEntity();
			deliveredMessageService.Insert(dummyDeliveredMessage, true);
			deliveredMessageService.Delete(dummyDeliveredMessage, true);
		}

		/// <summary>
		/// Performs any one-time startup tasks.
		/// </summary>
		public override void Startup() {
		}

		/// <summary>
		/// Performs any shutdown tasks.
		/// </summary>
		public override void Shutdown() {
		}

		/// <summary>
		/// Creates a new <see cref="ClientEntity"/> for the new <see cref="ClientIdentity"/> if it doesn't already exist ignoring unique constraint violations.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <returns>true.</returns>
		public override bool ConnectClient(ClientIdentity clientIdentity) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			clientService.Insert(new ClientEntity {
				ClientId = clientIdentity.ClientId,
				DomainKey = clientIdentity.DomainKey
			}, true);

			return true;
		}

		/// <summary>
		/// Binds the client identified by the specific <see cref="ClientIdentity"/>.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <param name="records">The records to bind.</param>
		/// <returns>The <see cref="Record"> objects sent to be bound excluding the key and private fields and return null if the client identified by the specified <see cref="ClientIdentity"/> is not found.</returns>
		public override Record[] BindClient(ClientIdentity clientIdentity, Record[] records) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			// Keys are encoded before comparison with PartitionKey and RowKey, but ClientId is
			// compared raw as a property. These two forms must be kept consistent.
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (client == null) {
				return null;
			}
			BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
			List<BindingEntity> existingBindings = bindingService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			bool save = false;
			// Existing bindings are updated in place and new keys are inserted. Private.Value
			// throws if a record has no Private value set. All changes are committed together in
			// one save.
			foreach (Record record in records) {
				BindingEntity binding = existingBindings.FirstOrDefault(x => x.Key == record.Key);
				if (binding == null) {
					bindingService.Insert(new BindingEntity {
						ClientId = clientIdentity.ClientId,
						DomainKey = clientIdentity.DomainKey,
						Key = record.Key,
						Private = record.Private.Value,
						ValueJson = record.ValueJson
					}, false);
					save = true;
				}
				else {
					binding.Private = record.Private.Value;
					binding.ValueJson = record.ValueJson;
					bindingService.Update(binding, false);
					save = true;
				}
			}

			if (save) {
				bindingService.Save(true);
			}

			return records;
		}

		/// <summary>
		/// Unbinds the client identified by the specific <see cref="ClientIdentity"/>.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <param name="records">The records to unbind.</param>
		/// <returns>The <see cref="Record"> with value and private set, and return null if the client identified by the specified <see cref="ClientIdentity"/> is not found.</returns>
		public override Record[] UnbindClient(ClientIdentity clientIdentity, Record[] records) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (client == null) {
				return null;
			}

			BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
			List<BindingEntity> existingBindings = bindingService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			bool save = false;
			foreach (Record record in records) {
				BindingEntity binding = existingBindings.FirstOrDefault(x => x.Key == record.Key);
				if (binding != null) {
					// The stored value and privacy are copied onto the caller's record before the
					// binding is deleted, so the caller gets back what was removed. Keys that have
					// no binding are returned unchanged.
					record.ValueJson = binding.ValueJson;
					record.Private = binding.Private;
					bindingService.Delete(binding, false);
					save = true;
				}
			}

			if (save) {
				bindingService.Save(true);
			}

			return records;
		}

		/// <summary>
		/// Subscribes the client identified by the specified <see cref="ClientIdentity"/> to a set of channels.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <param name="channels">The channels to subscribe the client to.</param>
		/// <returns>The channels subscribed to and return null if the client identified by the specified <see cref="ClientIdentity"/> is not found.</returns>
		public override string[] SubscribeClient(ClientIdentity clientIdentity, string[] channels) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (client == null) {
				return null;
			}

			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> existingSubscriptions = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			var save = false;
			foreach (string channel in channels) {
				// Channels the client already holds are skipped, so subscribing twice creates no
				// duplicate row. Duplicates within the same channels array are not filtered out.
				if (!existingSubscriptions.Exists(x => x.Channel == channel)) {
					subscriptionService.Insert(new SubscriptionEntity {
						Channel = channel,
						ClientId = clientIdentity.ClientId,
						DomainKey = clientIdentity.DomainKey
					}, false);
					save = true;
				}
			}

			if (save) {
				subscriptionService.Save(true);
			}

			return channels;
		}

		/// <summary>
		/// Unsubscribes the client identified by the specific <see cref="ClientIdentity"/> from a set of channels.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <param name="channels">The channels to unsubscribe the client from.</param>
		/// <returns>The channels unsubscribed from and return null if the client identified by the specified <see cref="ClientIdentity"/> is not found.</returns>
		public override string[] UnsubscribeClient(ClientIdentity clientIdentity, string[] channels) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (client == null) {
				return null;
			}

			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> existingSubscriptions = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			var save = false;
			foreach (SubscriptionEntity subscription in existingSubscriptions) {
				if (channels.Contains(subscription.Channel)) {
					subscriptionService.Delete(subscription, false);
					save = true;
				}
			}

			if (save) {
				subscriptionService.Save(true);
			}

			return channels;
		}

		/// <summary>
		/// Disconnects the client identified by the specified <see cref="ClientIdentity"/>.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <returns>true if the client is found, otherwise false.</returns>
		public override bool DisconnectClient(ClientIdentity clientIdentity) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (client == null) {
				return false;
			}

			// remove client from Client table.
			clientService.Delete(client, true);

			// remove subscriptions for this client.
			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> subscriptions = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			if (subscriptions.Count > 0) {
				foreach (SubscriptionEntity subscription in subscriptions) {
					subscriptionService.Delete(subscription, false);
				}
				subscriptionService.Save(true);
			}

			return true;
		}

		/// <summary>
		/// Disconnects the idled clients based on the specified allowed inactivity in milliseconds.
		/// </summary>
		/// <param name="allowedInactivity">The allowed inactivity in milliseconds after which a specific client is considered to be idle.</param>
		/// <returns>An array of <see cref="IdledClient"/> representing all the disconnected clients, or an empty array if no clients were disconnected.</returns>
		public override IdledClient[] DisconnectIdleClients(int allowedInactivity) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			// Clients whose LastActivity is older than now minus allowedInactivity are treated as
			// idle. This query spans all partitions.
			DateTime minDateTime = DateTime.UtcNow.AddMilliseconds(-allowedInactivity);
			List<ClientEntity> clients = clientService.Select(x => x.LastActivity < minDateTime);

			bool save = false;
			foreach (ClientEntity clientEntity in clients) {
				clientService.Delete(clientEntity, false);
				save = true;
			}
			// Client rows are removed first. Their subscriptions and bindings are then collected
			// into the result and deleted, with each table saved once.
			if (save) {
				clientService.Save(true);
			}

			List<IdledClient> idledClients = new List<IdledClient>();
			if (clients.Count > 0) {
				SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
				save = false;
				BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
				bool saveBindings = false;

				foreach (ClientEntity clientEntity in clients) {
					SubscribedChannels subscribedChannels = new SubscribedChannels();
					BoundRecords boundRecords = new BoundRecords();

					// The client's stored PartitionKey is already encoded, so it is compared
					// directly without calling Encoder.Encode.
					foreach (SubscriptionEntity subscription in subscriptionService.Select(x => x.PartitionKey == clientEntity.PartitionKey && x.ClientId == clientEntity.ClientId)) {
						subscribedChannels.Add(subscription.Channel);
						subscriptionService.Delete(subscription, false);
						save = true;
					}

					foreach (BindingEntity binding in bindingService.Select(x => x.PartitionKey == clientEntity.PartitionKey && x.ClientId == clientEntity.ClientId)) {
						boundRecords.Add(binding.Key, new Record { Key = binding.Key, Private = binding.Private, ValueJson = binding.ValueJson });
						bindingService.Delete(binding, false);
						saveBindings = true;
					}

					idledClients.Add(new IdledClient {
						Identity = new ClientIdentity(clientEntity.ClientId, clientEntity.DomainKey),
						BoundRecords = boundRecords,
						SubscribedChannels = subscribedChannels
					});
				}

				if (save) {
					subscriptionService.Save(true);
				}
				if (saveBindings) {
					bindingService.Save(true);
				}
			}

			return idledClients.ToArray();
		}

		/// <summary>
		/// Publishes a message on the specified channels and returns true if the message was publsihed, otherwise false.
		/// </summary>
		/// <param name="message">The <see cref="Message"/> to publish.</param>
		/// <param name="publisherIdentity">The <see cref="ClientIdentity"/> of the client making the call.</param>
		/// <param name="includePublisher">Send the publish message back to the publisher too or not.</param>		
		/// <returns>True.</returns>
		public override bool PublishMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher) {
			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> subscriptions = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(publisherIdentity.DomainKey) && x.Channel == message.Channel);
			// When the publisher is excluded, its own subscription rows are dropped before the
			// recipient list is built.
			if (!includePublisher) {
				subscriptions.RemoveAll(x => x.ClientId == publisherIdentity.ClientId);
			}

			if (subscriptions.Count > 0) {
				PublishedMessageServiceContext publishedMessageService = new PublishedMessageServiceContext(TableEndpoint, Credentials);
				// One published row is written per chunk of up to ClientIdsMaxCount subscriber
				// ids, and each row gets its own MessageId.
				string[] joinedClientIds = JoinClientIds(subscriptions.ConvertAll(x => x.ClientId));
				foreach (string joinedClientId in joinedClientIds) {
					publishedMessageService.Insert(new PublishedMessageEntity {
						ClientIds = joinedClientId,
						DomainKey = publisherIdentity.DomainKey,
						MessageJson = message.ToJson(),
						MessageId = Guid.NewGuid().ToString()
					}, false);
				}
				publishedMessageService.Save(true);
			}

			return true;
		}

		/// <summary>
		/// Get all messages for the specified client identities.
		/// </summary>
		/// <param name="clientIdentities">The <see cref="ClientIdentity"/> values of the clients you need the messages for.</param>
		/// <returns>An instance of <see cref="ClientMessages"> carrying all the messages for all the matching clients, or null if no published messages exist.</returns>
		public override ClientMessages GetClientMessages(ClientIdentity[] clientIdentities) {
			PublishedMessageServiceContext publishedMessageService = new PublishedMessageServiceContext(TableEndpoint, Credentials);
			// Every published message across all domains is loaded, and rows with no ClientIds are
			// ignored. Delivery state is rebuilt in memory on each call, so the cost grows with
			// the size of both message tables.
			List<PublishedMessageEntity> publishedMessageEntities = publishedMessageService.SelectAll().Where(p => p.ClientIds != null).ToList();
			bool saveChangesInPublishedTable = false;

			// With no pending messages the method returns null rather than an empty
			// ClientMessages, and no cleanup is counted for this call.
			if (publishedMessageEntities.Count == 0) {
				return null;
			}

			Dictionary<string, PublishedMessageEntity> publishedMessageEntityDic = new Dictionary<string, PublishedMessageEntity>(publishedMessageEntities.Count);
			foreach (PublishedMessageEntity pme in publishedMessageEntities) {
				// InternalClientIds starts as the full recipient set and is narrowed below to the
				// clients still owed this message.
				pme.InternalClientIds = new HashSet<string>(SplitClientIds(pme.ClientIds));
				publishedMessageEntityDic[pme.MessageId] = pme;
			}

			DeliveredMessageServiceContext deliveredMessageService = new DeliveredMessageServiceContext(TableEndpoint, Credentials);
			List<DeliveredMessageEntity> deliveredMessageEntities = deliveredMessageService.SelectAll();
			bool saveChangesInDeliveredTable = false;

			// Delivered rows are matched back to their published message by MessageId. Each id
			// they list is removed from the outstanding set, and the row is kept so it can be
			// deleted together with its parent.
			foreach (DeliveredMessageEntity dme in deliveredMessageEntities) {
				if (publishedMessageEntityDic.ContainsKey(dme.MessageId)) {
					PublishedMessageEntity pme = publishedMessageEntityDic[dme.MessageId];
					if (pme.InternalDeliveredMessageEntities == null) {
						pme.InternalDeliveredMessageEntities = new List<DeliveredMessageEntity> { dme };
					}
					else {
						pme.InternalDeliveredMessageEntities.Add(dme);
					}

					foreach (string clientId in SplitClientIds(dme.ClientIds)) {
						pme.InternalClientIds.Remove(clientId);
					}
				}
			}

			// A message with no outstanding recipients left has been delivered to everyone, so it
			// and all its delivered rows are queued for deletion. InternalDeliveredMessageEntities
			// cannot be null here because the set could only have emptied through a delivered row.
			foreach (PublishedMessageEntity pme in publishedMessageEntityDic.Values.Where(x => x.InternalClientIds.Count == 0)) {
				// this entity has been delivered to all the clients it's meant for, it should be deleted.
				publishedMessageService.Delete(pme, false);
				saveChangesInPublishedTable = true;
				foreach (DeliveredMessageEntity dme in pme.InternalDeliveredMessageEntities) {
					deliveredMessageService.Delete(dme, false);
					saveChangesInDeliveredTable = true;
				}
			}

			ClientMessages clientMessages = null;

			// Only ClientId is used for matching, not DomainKey. The domain of each result is
			// taken from the message itself.
			HashSet<string> clientIds = new HashSet<string>(clientIdentities.ToList().ConvertAll(x => x.ClientId));
			// Iterating over ToArray copies allows removing from InternalClientIds while looping.
			// After this pass each set holds only requested clients that are still owed the
			// message.
			foreach (PublishedMessageEntity pme in publishedMessageEntityDic.Values.ToArray()) {
				foreach (string clientId in pme.InternalClientIds.ToArray()) {
					if (!clientIds.Contains(clientId)) {
						// this message is not meant for any of the passed in clientIds so remove it.
						pme.InternalClientIds.Remove(clientId);
						continue;
					}
				}
			}

			clientMessages = new ClientMessages(clientIds.Count);
			// Messages already queued for deletion above have empty sets here and are skipped.
			foreach (PublishedMessageEntity pme in publishedMessageEntityDic.Values) {
				if (pme.InternalClientIds.Count == 0) {
					continue;
				}
				Message message = Message.FromJson(pme.MessageJson);
				foreach (string clientId in pme.InternalClientIds) {
					ClientIdentity clientIdentity = new ClientIdentity(clientId, pme.DomainKey);
					if (clientMessages.ContainsClientIdentity(clientIdentity)) {
						clientMessages[clientIdentity].Add(message);
					}
					else {
						clientMessages.Add(clientIdentity, new List<Message> { message });
					}
				}

				// ActiveDelivery protects a message from the expiry cleanup later in this same
				// call, because delivered rows are being written for it right now.
				pme.ActiveDelivery = true;
				// Delivered rows are chunked the same way as published rows so each stays within
				// the 64K ClientIdsMaxCount limit.
				string[] joinedClientIds = JoinClientIds(pme.InternalClientIds.ToList());
				foreach (string joinedClientId in joinedClientIds) {
					deliveredMessageService.Insert(new DeliveredMessageEntity {
						ClientIds = joinedClientId,
						DomainKey = pme.DomainKey,
						MessageId = pme.MessageId
					}, false);
					saveChangesInDeliveredTable = true;
				}
			}

			// perform some cleanup as well
			int currentCount = Interlocked.Increment(ref GetClientMessagesCallCount);
			if (currentCount % CleanupMessagesCycle == 0) {
				var utcNow = DateTime.UtcNow;
				// A message is expired once it is older than DistributeInterval +
				// ReconnectInterval + LatencyBuffer. This gives subscribers a window to reconnect
				// and collect it before removal.
				var publishExpiration = utcNow.AddMilliseconds(-PublishedMessageLifespan);
				var publishedOn = publishExpiration.Ticks;

				foreach (PublishedMessageEntity pme in publishedMessageEntityDic.Values) {
					if (!pme.ActiveDelivery) {
						if (pme.PublishedOn.Ticks < publishedOn) {
							publishedMessageService.Delete(pme, false);
							saveChangesInPublishedTable = true;

							// A message that was never delivered has no delivered rows, so the
							// list may be null here.
							if (pme.InternalDeliveredMessageEntities != null) {
								foreach (DeliveredMessageEntity dme in pme.InternalDeliveredMessageEntities) {
									deliveredMessageService.Delete(dme, false);
									saveChangesInDeliveredTable = true;
								}
							}
						}
					}
				}
			}

			// The published and delivered tables are saved separately, each once at the end, so
			// all deletes and inserts are batched into at most two saves.
			if (saveChangesInPublishedTable) {
				publishedMessageService.Save(true);
			}
			if (saveChangesInDeliveredTable) {
				deliveredMessageService.Save(true);
			}

			return clientMessages;
		}

		/// <summary>
		/// Verify a specific client identified by the specified <see cref="ClientIdentity"/> exists and return its <see cref="SubscribedChannels">.
		/// Implementors of this method should set the <see cref="BoundRecord"> to the records bound for that specific client identity or null if none exist and <see cref="SubscribedChannels"> to the channel names the client is subscribed to.
		/// </summary>
		/// <param name="clientIdentity">A <see cref="ClientIdentity"/> instance identifying the client to which <see cref="BoundRecords"> should be returned.</param>
		/// <param name="boundRecords">An out parameter to which all binding records will be set.</param>
		/// <param name="subscribedChannels">An out parameter to which subscribed channels will be set.</param>
		/// <returns>True if the client exists, otherwise false.</returns>
		public override bool VerifyClientExists(ClientIdentity clientIdentity, out BoundRecords boundRecords, out SubscribedChannels subscribedChannels) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity clientEntity = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (clientEntity == null) {
				boundRecords = null;
				subscribedChannels = null;
				return false;
			}

			BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
			List<BindingEntity> bindingEntities = bindingService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			boundRecords = new BoundRecords();
			foreach (BindingEntity bindingEntity in bindingEntities) {
				boundRecords.Add(bindingEntity.Key, new Record { Key = bindingEntity.Key, Private = bindingEntity.Private, ValueJson = bindingEntity.ValueJson });
			}

			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> subscriptionEntities = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			subscribedChannels = new SubscribedChannels();
			foreach (SubscriptionEntity subscriptionEntity in subscriptionEntities) {
				subscribedChannels.Add(subscriptionEntity.Channel);
			}

			return true;
		}

		/// <summary>
		/// Update the last activity of a client to keep him alive.
		/// </summary>
		/// <param name="clientIdentity">A <see cref="ClientIdentity"/> instance identifying the client.</param>
		/// <returns>True if the client is alive and still valid, otherwise false.</returns>
		public override bool KeepClientAlive(ClientIdentity clientIdentity) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			if (client == null) {
				return false;
			}

			// Refreshing LastActivity is what keeps the client out of DisconnectIdleClients.
			client.LastActivity = DateTime.UtcNow;
			clientService.Update(client, true);

			return true;
		}

		/// <summary>
		/// Returns the number of clients under the specified domain.
		/// </summary>
		/// <param name="domainKey">The domain key under which the count will be calculated.</param>
		/// <returns>The number of clients under the specified domain.</returns>
		public override int GetClientCount(string domainKey) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			int count = clientService.Select(x => x.PartitionKey == Encoder.Encode(domainKey)).Count;

			return count;
		}

		/// <summary>
		/// Returns the number of subscribed clients for a specific channel under the specified domain.
		/// </summary>
		/// <param name="channel">The channel under which subscribed clients will be counted.</param>
		/// <param name="domainKey">The domain key under which the count will be calculated.</param>
		/// <returns>The number of subscribed clients for the specified channel under the specified domain.</returns>
		public override int GetSubscribedClientCount(string channel, string domainKey) {
			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			var count = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(domainKey) && x.Channel == channel).Count;

			return count;
		}

		/// <summary>
		/// Returns the client ids for the specified domain.
		/// </summary>
		/// <param name="domainKey">The domain key under which client ids will be returned.</param>
		/// <returns>The client ids for the speciified domain.</returns>
		public override string[] GetClientIds(string domainKey) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			List<ClientEntity> clientEntities = clientService.Select(x => x.PartitionKey == Encoder.Encode(domainKey));
			return clientEntities.ConvertAll(x => x.ClientId).ToArray();
		}

		/// <summary>
		/// Returns the subscribed client ids for the specified channel name and domain key.
		/// </summary>
		/// <param name="channel">The channel under which subscribed clients will be returned.</param>
		/// <param name="domainKey">The domain key under which the count will be calculated.</param>
		/// <returns>The client ids for the subscribed clients for the specified channel under the specified domain.</returns>
		public override string[] GetSubscribedClientIds(string channel, string domainKey) {
			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> subscriptionEntities = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(domainKey) && x.Channel == channel);
			return subscriptionEntities.ConvertAll(x => x.ClientId).ToArray();
		}

		/// <summary>
		/// Get the clients subscribed to the specified channel.
		/// </summary>
		/// <param name="channel">The channel for which the subscribed clients need to be returned.</param>
		/// <param name="domainKey">The domain key under which subscribed clients will be counted.</param>
		/// <returns>The clients subscribed to the specified channel.</returns>
		public override SubscribedClient[] GetSubscribedClients(string channel, string domainKey) {
			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> subscriptionEntities = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(domainKey) && x.Channel == channel);

			List<SubscribedClient> subscribedClients = new List<SubscribedClient>();
			BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
			foreach (SubscriptionEntity subscriptionEntity in subscriptionEntities) {
				// Bindings are queried once per subscriber, so the number of table calls grows
				// linearly with the subscriber count.
				List<BindingEntity> bindingEntities = bindingService.Select(x => x.PartitionKey == Encoder.Encode(domainKey) && x.ClientId == subscriptionEntity.ClientId);
				BoundRecords boundRecords = new BoundRecords();
				foreach (BindingEntity bindingEntity in bindingEntities) {
					boundRecords.Add(bindingEntity.Key, new Record { Key = bindingEntity.Key, Private = bindingEntity.Private, ValueJson = bindingEntity.ValueJson });
				}
				subscribedClients.Add(new SubscribedClient { Id = subscriptionEntity.ClientId, BoundRecords = boundRecords });
			}

			return subscribedClients.ToArray();
		}

		/// <summary>
		/// Gets the channels a specific client identified by the specified <see cref="ClientIdentity"/> is subscribed to.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <returns>The <see cref="SubscribedChannels"> instance carrying the channels the client is subscribed to.</returns>
		public override SubscribedChannels GetSubscribedChannels(ClientIdentity clientIdentity) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			// An unknown client yields an empty set rather than null, unlike the subscribe and
			// unsubscribe methods.
			if (client == null) {
				return new SubscribedChannels();
			}

			SubscriptionServiceContext subscriptionService = new SubscriptionServiceContext(TableEndpoint, Credentials);
			List<SubscriptionEntity> subscriptions = subscriptionService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);
			return new SubscribedChannels(subscriptions.ConvertAll(x => x.Channel));
		}

		/// <summary>
		/// Returns the bound records for the specified client identified by the specified <see cref="ClientIdentity">.
		/// </summary>
		/// <param name="clientIdentity">The <see cref="ClientIdentity"/> of the client.</param>
		/// <returns></returns>
		public override BoundRecords GetBoundRecords(ClientIdentity clientIdentity) {
			ClientServiceContext clientService = new ClientServiceContext(TableEndpoint, Credentials);
			ClientEntity client = clientService.First(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.RowKey == Encoder.Encode(clientIdentity.ClientId));
			BoundRecords boundRecords = new BoundRecords();
			if (client == null) {
				return boundRecords;
			}

			BindingServiceContext bindingService = new BindingServiceContext(TableEndpoint, Credentials);
			List<BindingEntity> bindings = bindingService.Select(x => x.PartitionKey == Encoder.Encode(clientIdentity.DomainKey) && x.ClientId == clientIdentity.ClientId);

			foreach (BindingEntity binding in bindings) {
				boundRecords.Add(binding.Key, new Record { Key = binding.Key, Private = binding.Private, ValueJson = binding.ValueJson });
			}

			return boundRecords;
		}

		/// <summary>
		/// Splits a joined and padded list of client ids into a list of <see cref="Client"> ids.
		/// </summary>
		/// <param name="joinedClientIds">The joined and padded list of client ids to split.</param>
		/// <returns>An string array of client ids.</returns>
		private static string[] SplitClientIds(string joinedClientIds) {
			// Ids are fixed width, so the joined string is cut into ClientIdLength slices with no
			// separator. Example: if ClientIdLength is 36, a 108-char string yields 3 ids. Any
			// trailing remainder shorter than one id is dropped by the integer division.
			int count = joinedClientIds.Length / ClientIdLength;
			string[] splitClientIds = new string[count];
			for (int i = 0; i < count; i++) {
				splitClientIds[i] = joinedClientIds.Substring(i * ClientIdLength, ClientIdLength);
			}

			return splitClientIds;
		}

		/// <summary>
		/// Joins a list of client ids into strings holding at most ClientIdsMaxCount concatenated client ids each.
		/// </summary>
		/// <param name="clientIds"></param>
		/// <returns></returns>
		private static string[] JoinClientIds(List<string> clientIds) {
			// Ceiling division gives the number of chunks. Example: with ClientIdsMaxCount 1820
			// and 4000 ids, (4000 + 1819) / 1820 = 3 chunks holding 1820, 1820 and 360 ids. An
			// empty list yields an empty array.
			string[] joinedClientIds = new string[(clientIds.Count + ClientIdsMaxCount - 1) / ClientIdsMaxCount];
			StringBuilder sb = null;
			for (var i = 0; i < clientIds.Count; i++) {
				// A new builder starts on every multiple of ClientIdsMaxCount, sized exactly for
				// the ids that chunk will hold.
				if (i % ClientIdsMaxCount == 0) {
					// start next string
					int size = Math.Min(ClientIdsMaxCount, clientIds.Count - i);
					sb = new StringBuilder(size * ClientIdLength);
				}
				sb.Append(clientIds[i]);

				// A chunk is stored either when it is full or when the last id has been appended,
				// so a short final chunk is not lost.
				if (i == clientIds.Count - 1 || i % ClientIdsMaxCount == ClientIdsMaxCount - 1) {
					// end of string, add it
					joinedClientIds[i / ClientIdsMaxCount] = sb.ToString();
				}
			}

			return joinedClientIds;
		}
	}
}
