/*
 * Snapshot of one cached client's identity, bound records and subscribed channels.
 */
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    public class ExistingClient
    {
        public ClientIdentity Identity { get; set; }
        public BoundRecords BoundRecords { get; set; }
        public SubscribedChannels SubscribedChannels { get; set; }
    }
}
