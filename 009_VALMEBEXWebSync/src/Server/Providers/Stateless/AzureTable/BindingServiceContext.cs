/*
 * Table context for BindingEntity rows; it adds nothing to WebSyncServiceContext except the fixed
 * table name BindingTable, which every inherited query, insert, update and delete uses.
 */
using Microsoft.WindowsAzure;
using VALMEBEX.WebSync.Server.Providers.AzureTable;
using Microsoft.WindowsAzure.StorageClient;

namespace VALMEBEX.WebSync.Server.Providers.Stateless.AzureTable
{
    internal class BindingServiceContext : WebSyncServiceContext<BindingEntity>
    {
        #region Constructors

        public BindingServiceContext(string baseAddress, StorageCredentials credentials) : base(baseAddress, credentials) { }

        #endregion

        #region Properties 

        public override string TableName
        {
            get { return "BindingTable"; }
        }

        #endregion
    }
}
