namespace VALMEBEX.WebSync.Server.Configuration {
    /// <summary>
    /// Reprsents the options for <see cref="ServerConfiguration.TargetedScan"/> property.
    /// </summary>
    public enum TargetedScan {
        /// <summary>
        /// Automatically detect or infer the value of the targeted scan setting (this is the default).
        /// </summary>
        Auto = 0x00,

        /// <summary>
        /// Turn the targeted scan setting off.
        /// </summary>
        Off = 0x01,

        /// <summary>
        /// Turn the targeted scan setting on.
        /// </summary>
        On = 0x02,
    }
}
