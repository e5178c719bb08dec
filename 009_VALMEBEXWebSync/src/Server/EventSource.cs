namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// Identifies the source of the server event.
    /// </summary>
    public enum EventSource {
        /// <summary>
        /// The event originated from a client request.
        /// </summary>
        Client,

        /// <summary>
        /// The event originated from a server message publish request.
        /// </summary>
        Publisher,

        /// <summary>
        /// The event originated from internal server processing.
        /// </summary>
        Server,

        /// <summary>
        /// The event originated from an idle timeout (currently internal server only).
        /// </summary>
        /// <remarks>
        /// The Idler event type is currently considered experimental and is subject to change. Please use with caution.
        /// </remarks>
        Idler,
    }
}
