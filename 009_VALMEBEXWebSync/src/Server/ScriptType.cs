using System;

#region usings

#endregion

namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// Represents the allowed script resource types.
    /// </summary>
    [Flags]
    public enum ScriptType {
        /// <summary>
        /// Represents the script embedded in the client.js file.
        /// </summary>
        Client = 0x01,

        /// <summary>
        /// Represents the script to be embedded in a frame (returned via frame.js query string).
        /// </summary>
        Frame = 0x02,
    }
}
