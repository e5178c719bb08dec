using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// Represents an idle disconnected client.
    /// </summary>
    public class IdledClient
    {
        /// <summary>
        /// Identity of the client.
        /// </summary>
        public ClientIdentity Identity { get; set; }
        
        /// <summary>
        /// Bound records the client had at the time of the
        /// idle disconnect.
        /// </summary>
        public BoundRecords BoundRecords { get; set; }
        
        /// <summary>
        /// Subscribed channels of the client at the time
        /// of the idle disconnect.
        /// </summary>
        public SubscribedChannels SubscribedChannels { get; set; }
    }
}
