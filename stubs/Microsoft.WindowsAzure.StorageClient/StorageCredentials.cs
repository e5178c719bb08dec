// Stand-in for the account credentials of the old 1.x Azure storage client (Microsoft.WindowsAzure). The
// in-memory tables of this stand-in (see TableServiceContext.cs) sign no requests, so the key is not kept.
namespace Microsoft.WindowsAzure
{
    public abstract class StorageCredentials
    {
    }

    public class StorageCredentialsAccountAndKey : StorageCredentials
    {
        public StorageCredentialsAccountAndKey(string accountName, string key)
        {
        }
    }
}
