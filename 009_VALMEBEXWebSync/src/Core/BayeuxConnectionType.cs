namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// Represents a bayeux connection type.
    /// </summary>
    public enum BayeuxConnectionType {
        /// <summary>
        /// The bayeux long polling connection.
        /// </summary>
        LongPolling = 0x01,

        /// <summary>
        /// The bayeux callback polling connection.
        /// </summary>
        CallbackPolling = 0x02,

        /// <summary>
        /// The iframe connection.
        /// </summary>
        IFrame = 0x03,

        /// <summary>
        /// The flash connection.
        /// </summary>
        Flash = 0x04,
    }
}
