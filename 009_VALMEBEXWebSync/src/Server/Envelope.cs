/*
 * Pairs a message with its publisher's identity and the includePublisher flag used when
 * distributing it.
 */
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server
{
    public class Envelope
    {
        public Message Message { get; set; }
        public Providers.ClientIdentity PublisherIdentity { get; set; }
        public bool IncludePublisher { get; set; }
    }
}
