/*
 * Defines the Azure Table storage rows for clients, subscriptions, published messages and their
 * deliveries. It also defines one service context per table, which ties an entity type to its
 * table name. Domain keys, client ids and message ids are stored in the partition and row keys in
 * encoded form. Internal properties decode them on read and encode them on write.
 */
using System;
using System.Collections.Generic;
using VALMEBEX.WebSync.Server.Providers.AzureTable;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace VALMEBEX.WebSync.Server.Providers.Stateless.AzureTable
{
	/// <summary>
	/// Partitioned by the encoded domain key; each new instance gets a fresh GUID row key, so every
	/// subscription is its own row, even for the same client and channel.
	/// </summary>
	internal class SubscriptionEntity : TableServiceEntity
	{
		public override string PartitionKey { get; set; }
		public override string RowKey { get; set; }
		
		internal string DomainKey 
		{
			get { return PartitionKey.Decode(); }
			set { PartitionKey = value.Encode(); }
		}
		
		public string ClientId { get; set; }
		public string Channel { get; set; }
		
		public SubscriptionEntity()
		{
			RowKey = Guid.NewGuid().ToString();
		}
	}
	
	/// <summary>
	/// Keyed by encoded domain and client id, so there is one row key per client within a domain;
	/// LastActivity starts at the UTC time of construction.
	/// </summary>
	internal class ClientEntity : TableServiceEntity
	{
		public override string PartitionKey { get; set; }
		public override string RowKey { get; set; }
		
		internal string DomainKey
		{
			get { return PartitionKey.Decode(); }
			set { PartitionKey = value.Encode(); }
		}
		
		internal string ClientId
		{
			get { return RowKey.Decode(); }
			set { RowKey = value.Encode(); }
		}
		
		public DateTime LastActivity { get; set; }
		
		public ClientEntity()
		{
			LastActivity = DateTime.UtcNow;
		}
	}
	
	/// <summary>
	/// The partition key is set to String.Empty at construction, so all published messages share
	/// one partition and are told apart by the encoded message id in the row key.
	/// </summary>
	internal class PublishedMessageEntity : TableServiceEntity
	{
		public override string PartitionKey { get; set; }
		public override string RowKey { get; set; }
		
		internal string MessageId
		{
			get { return RowKey.Decode(); }
			set { RowKey = value.Encode(); }
		}
		
		public string MessageJson { get; set; }
		public string ClientIds { get; set; }
		
		public DateTime PublishedOn { get; set; }
		public string DomainKey { get; set; }
		
		/// <summary>
		/// These internal members hold working state beside the string columns: the client ids as a
		/// set, the related delivery rows, and a delivery flag.
		/// </summary>
		internal HashSet<string> InternalClientIds { get; set; }
		internal List<DeliveredMessageEntity> InternalDeliveredMessageEntities { get; set; }
		
		internal bool ActiveDelivery { get; set; }
		
		public PublishedMessageEntity()
		{
			PartitionKey = String.Empty;
			PublishedOn = DateTime.UtcNow;
		}
	}
	
    internal class ClientServiceContext : WebSyncServiceContext<ClientEntity>
    {
        public ClientServiceContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials) { }

        public override string TableName
        {
            get { return "ClientTable"; }
        }
    }
	
    internal class SubscriptionServiceContext : WebSyncServiceContext<SubscriptionEntity>
    {
        public SubscriptionServiceContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials) { }

        public override string TableName
        {
            get { return "SubscriptionTable"; }
        }
    }
	
    internal class PublishedMessageServiceContext : WebSyncServiceContext<PublishedMessageEntity>
    {
        public PublishedMessageServiceContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials) { }

        public override string TableName
        {
            get { return "PublishedMessageTable"; }
        }
    }
	
    internal class DeliveredMessageServiceContext : WebSyncServiceContext<DeliveredMessageEntity>
    {
        public DeliveredMessageServiceContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials) { }

        public override string TableName
        {
            get { return "DeliveredMessageTable"; }
        }
    }
	
	/// <summary>
	/// Like SubscriptionEntity, each instance gets a new GUID row key, here inside the one shared
	/// partition; the message id is a plain column.
	/// </summary>
	internal class DeliveredMessageEntity : TableServiceEntity
	{
		public override string PartitionKey { get; set; }
		public override string RowKey { get; set; }
		
		public string MessageId { get; set; }
		public string ClientIds { get; set; }
		public string DomainKey { get; set; }
		
		public DeliveredMessageEntity()
		{
			PartitionKey = String.Empty;
			RowKey = Guid.NewGuid().ToString();
		}
	}
}
