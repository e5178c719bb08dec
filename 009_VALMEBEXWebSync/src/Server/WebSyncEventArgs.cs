using System;
using VALMEBEX.WebSync.Core;
using System.Web;

namespace VALMEBEX.WebSync.Server
{
    /// <summary>
    /// Event arguments for all WebSyncClients
    /// </summary>
    public class WebSyncEventArgs : EventArgs
    {
        /// <summary>
        /// Gets type of event being raised
        /// </summary>
        public EventType EventType { get; internal set; }

        /// <summary>
        /// Gets a collection of messages associated with the event being raised
        /// </summary>
        public Message[] Messages { get; internal set; }
        
        /// <summary>
        /// Gets the source of the event being raised
        /// </summary>
        public EventSource Source { get; internal set; }

        /// <summary>
        /// Gets a flag that determines if message was forced
        /// </summary>
        public bool Forced { get; internal set; }

        /// <summary>
        /// Gets the HttpContext associated with the event being raised
        /// </summary>
        public HttpContextBase HttpContext { get; internal set; }

        /// <summary>
        /// Gets or sets a custom domain key to use.
        /// </summary>
        /// <remarks>
        /// This is useful if you want to customize the publication or making a server
        /// subscription to a different domain you might otherwise default to.
        /// </remarks>
        public String DomainKey { get; set; }

        /// <summary>
        /// Gets the WebSyncClient being used
        /// </summary>
        public WebSyncClient Client { get; internal set; }
    }
}
