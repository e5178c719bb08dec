namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// Represents the server event execution type.
    /// </summary>
    public enum Execution {
        /// <summary>
        /// Represents an event handler execution method that runs the event handler on a new thread and returns immediately.
        /// </summary>
        FireAndForget = 1,

        /// <summary>
        /// Represents an event handler execution method that runs the event handler on the thread (UI "Normal") thread.
        /// </summary>
        Normal = 2,
    }
}
