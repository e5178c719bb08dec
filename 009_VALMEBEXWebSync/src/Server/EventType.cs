using System;

#region usings

#endregion

namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// Identifies the type of event.
    /// </summary>
    [Flags]
    public enum EventType {
        /// <summary>
        /// Occurs before a client connects to the server.
        /// </summary>
        BeforeConnect = 0x0001,

        /// <summary>
        /// Occurs before a client binds to one or more event channels on the server.
        /// </summary>
        BeforeBind = 0x0400,

        /// <summary>
        /// Occurs before a client unbinds from one or more event channels on the server.
        /// </summary>
        BeforeUnbind = 0x1000,

        /// <summary>
        /// Occurs before a client subscribes to one or more subscriptions for a URL or relative channel path on the server.
        /// </summary>
        BeforeSubscribe = 0x0002,

        /// <summary>
        /// Occurs before a client publishes one or more messages to one or more channels on the server.
        /// </summary>
        BeforePublish = 0x0004,

        /// <summary>
        /// Occurs before a subscribed client unsubscribes from one or more subscriptions for a URL or relative channel path on the server.
        /// </summary>
        BeforeUnsubscribe = 0x0008,

        /// <summary>
        /// Occurs before a client disconnects from the server.
        /// </summary>
        BeforeDisconnect = 0x0010,

        /// <summary>
        /// Occurs after a client has connected to the server.
        /// </summary>
        AfterConnect = 0x0020,

        /// <summary>
        /// Occurs after a client has binded to one or more event channels on the server.
        /// </summary>
        AfterBind = 0x0800,

        /// <summary>
        /// Occurs after a client unbinds from one or more event channels on the server.
        /// </summary>
        AfterUnbind = 0x2000,

        /// <summary>
        /// Occurs after a client has subscribed to one or more subscriptions for a URL or relative channel path on the server.
        /// </summary>
        AfterSubscribe = 0x0040,

        /// <summary>
        /// Occurs after a client has published one or more messages to one or more channels on the server.
        /// </summary>
        AfterPublish = 0x0080,

        /// <summary>
        /// Occurs after a subscribed client has unsubscribed from one or more subscriptions for a URL or relative channel path on the server.
        /// </summary>
        AfterUnsubscribe = 0x0100,

        /// <summary>
        /// Occurs after a client has disconnected from the server.
        /// </summary>
        AfterDisconnect = 0x0200,

        /// <summary>
        /// Occurs before all "before" events.
        /// </summary>
        AllBefore = 0x141F,

        /// <summary>
        /// Occurs before all "after" events
        /// </summary>
        AllAfter = 0x2BE0,

        /// <summary>
        /// Occurs on all events.
        /// </summary>
        All = 0x3FFF,
    }
}
