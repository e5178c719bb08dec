namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// Represents a message type.
    /// </summary>
    public enum MessageType {
        /// <summary>
        /// The "connect" message type.
        /// </summary>
        Connect = 0x01,

        /// <summary>
        /// The "disconnect" message type.
        /// </summary>
        Disconnect = 0x02,

        /// <summary>
        /// The "bind" message type.
        /// </summary>
        Bind = 0x03,

        /// <summary>
        /// The "unbind" message type.
        /// </summary>
        Unbind = 0x04,

        /// <summary>
        /// The "subscribe" message type.
        /// </summary>
        Subscribe = 0x05,

        /// <summary>
        /// The "unsubscribe" message type.
        /// </summary>
        Unsubscribe = 0x06,

        /// <summary>
        /// The "publish" message type.
        /// </summary>
        Publish = 0x07,

        /// <summary>
        /// An unknown message type (implicitly means <see cref="Publish"/> when used in a <see cref="json.Message"/>.
        /// </summary>
        Unknown = 0x09,
    }
}
