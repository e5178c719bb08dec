namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// Reprsents a connection reconnection method.
    /// </summary>
    public enum BayeuxReconnectAdvice {
        /// <summary>
        /// Reconnect via the retry strategy.
        /// </summary>
        Retry = 0x01,

        /// <summary>
        /// Reconnect via handshake.
        /// </summary>
        Handshake = 0x02,

        /// <summary>
        /// Don't attempt reconnection.
        /// </summary>
        None = 0x03,
    }
}
