using System;

namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// An attribute used to configure a server extension class method as a WebSync event listener.
    /// <para>Normally event methods are configured to run in Normal Execution, which will cause them to run on the thread serving the web sync response. Apply <see cref="Execution.FireAndForget"/> to run the event on a new thread.</para>
    /// <para>Events run in the order of their <see cref="Priority"/> multiple events with the same priority will be executed in an arbitrary order.</para>
    /// </summary>
    public sealed class WebSyncEventAttribute : Attribute {
        /// <summary>
        /// Creates a priority 2147483647 <see cref="Normal"/> execution event handler.
        /// </summary>
        /// <param name="eventType">The type of event to handle.</param>
        public WebSyncEventAttribute(EventType eventType) : this(eventType, Execution.Normal, Int32.MaxValue) {}

        /// <summary>
        /// Creates a priority 2147483647 event handler.
        /// </summary>
        /// <param name="eventType">The type of event to handle.</param>
        /// <param name="execution">The type of execution for the handler.</param>
        public WebSyncEventAttribute(EventType eventType, Execution execution) : this(eventType, execution, Int32.MaxValue) {}

        /// <summary>
        /// Creates an event handler.
        /// </summary>
        /// <param name="eventType">The type of event to handle.</param>
        /// <param name="execution">The type of execution for the handler.</param>
        /// <param name="priority">The priority of the handler (lower is run first).</param>
        public WebSyncEventAttribute(EventType eventType,
                                     Execution execution,
                                     UInt32 priority) {
            // Priority is unsigned, so the two shorter constructors pass Int32.MaxValue
            // (2147483647) and not UInt32.MaxValue. Because lower runs first, any handler given a
            // priority above that still runs after handlers declared without one.
            this.EventType = eventType;
            // Execution is stored as given and not checked. Only FireAndForget (1) and Normal (2)
            // are defined, so a value cast from any other integer is kept here unchanged.
            this.Execution = execution;
            // Priorities are not required to be unique. Handlers that share a value, including
            // every handler that relies on the default, run in no fixed order among themselves.
            this.Priority = priority;
        }

        /// <summary>
        /// The type of event to handle.
        /// </summary>
        public EventType EventType { get; set; }

        /// <summary>
        /// The type of execution for the handler.
        /// </summary>
        public Execution Execution { get; set; }

        /// <summary>
        /// The priority of the handler (lower is run first).
        /// </summary>
        public UInt32 Priority { get; set; }
    }
}
