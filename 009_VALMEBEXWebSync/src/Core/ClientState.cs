#region usings


#endregion

namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// Represents a client state.
    /// </summary>
    public enum ClientState {
        /// <summary>
        /// The client is connected.
        /// </summary>
        Connected = 0x01,

        /// <summary>
        /// The client is connecting.
        /// </summary>
        Connecting = 0x02,

        /// <summary>
        /// The client is disconnected.
        /// </summary>
        Disconnected = 0x03,
    }
}
