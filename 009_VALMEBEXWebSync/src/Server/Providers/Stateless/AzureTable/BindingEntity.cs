/*
 * Table row for one record a client has bound. The partition key holds the encoded domain key, so
 * the bindings of one domain share a partition, and each new instance gets a random GUID as its
 * row key.
 */
using System;
using System.Text;
using System.Web;
using Microsoft.WindowsAzure.StorageClient;
using VALMEBEX.WebSync.Server.Providers.AzureTable;

namespace VALMEBEX.WebSync.Server.Providers.Stateless.AzureTable
{
    internal class BindingEntity : TableServiceEntity
    {
        #region Key Properties

        public override string PartitionKey { get; set; }
        public override string RowKey { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Has no storage of its own: setting it overwrites PartitionKey with the encoded value,
        /// and every read decodes PartitionKey again.
        /// </summary>
        internal string DomainKey
        {
            get
            {
                return VALMEBEX.WebSync.Server.Providers.AzureTable.Encoder.Decode(PartitionKey);
            }
            set
            {
                PartitionKey = VALMEBEX.WebSync.Server.Providers.AzureTable.Encoder.Encode(value);
            }
        }
        public string ClientId { get; set; }
        public string Key { get; set; }
        public bool Private { get; set; }
        public string ValueJson { get; set; }

        #endregion

        #region Constructor

        public BindingEntity()
        {
            RowKey = Guid.NewGuid().ToString();
        }

        #endregion
    }
}
