/*
 * Lets push-based providers hand the messages they receive to the shared Cache for delivery.
 */
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server.Providers
{
    public abstract class StickyPushProvider : StickyProvider
    {
        protected bool DistributeMessage(Message message, ClientIdentity publisherIdentity, bool includePublisher)
        {
            return Cache.DistributeMessage(message, publisherIdentity, includePublisher);
        }
    }
}
