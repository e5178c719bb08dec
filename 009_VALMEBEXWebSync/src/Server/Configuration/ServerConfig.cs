using System;
using System.Configuration;

namespace VALMEBEX.WebSync.Server.Configuration {
    /// <summary>
    /// This class provides access to the server config section.
    /// </summary>
    public class ServerConfig : ConfigurationElement {
        /// <summary>
        /// Gets or sets a value indicating whether the server is self-hosted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is self-hosted; otherwise, <c>false</c>.
        /// </value>
        public static bool IsSelfHosted { get; set; }

        #region Constants

        /// <summary>
        /// These strings are the attribute names of the server element. Changing one changes the
        /// configuration file format, and existing files would still use the old name.
        /// </summary>
        private const string PROVIDER_TYPE = "providerType";
        private const string PROVIDER_SETTINGS = "providerSettings";
        private const string HOST = "host";
        private const string STREAM_HOST = "streamHost";
        private const string TIMEOUT = "timeout";
        private const string RECONNECT_INTERVAL = "reconnectInterval";
        private const string DISTRIBUTE_INTERVAL = "distributeInterval";
        private const string LATENCY_BUFFER = "latencyBuffer";
        private const string HEARTBEAT_INTERVAL = "heartbeatInterval";
        private const string HTTP_DIRECT_PUBLISH = "httpDirectPublish";
        private const string PUBLISH_TO_SELF = "publishToSelf";
        private const string TARGETED_SCAN = "targetedScan";
        private const string CONNECTION_STRING_NAME = "connectionStringName";

        #endregion // Constants

        #region Public Properties

        /// <summary>
        /// Gets or sets the provider type.
        /// </summary>
        /// <value>The type of the provider.</value>
        [ConfigurationProperty(PROVIDER_TYPE, DefaultValue = "VALMEBEX.WebSync.Server.Providers.Sticky.InProcProvider", IsRequired = false)]
        public string ProviderType {
            // The declared default ensures a value is present when the attribute is absent.
            get { return this[PROVIDER_TYPE].ToString(); }
            set { this[PROVIDER_TYPE] = value; }
        }

        /// <summary>
        /// Gets the provider settings.
        /// </summary>
        /// <value>The settings overides.</value>
        [ConfigurationProperty(PROVIDER_SETTINGS, IsDefaultCollection = false)]
        public SettingsCollection ProviderSettings {
            // There is no setter because the configuration system creates this collection and
            // fills it from the providerSettings element.
            get { return (SettingsCollection) this[PROVIDER_SETTINGS]; }
        }

        /// <summary>
        /// Gets or sets the http host.
        /// </summary>
        /// <value>The host.</value>
        [ConfigurationProperty(HOST, DefaultValue = "", IsRequired = false)]
        public string Host {
            // Empty by default, so callers get an empty string rather than null when the attribute
            // is absent.
            get { return this[HOST].ToString(); }
            set { this[HOST] = value; }
        }

        /// <summary>
        /// Gets or sets the HTTP streaming host.
        /// </summary>
        /// <value>The host.</value>
        [ConfigurationProperty(STREAM_HOST, DefaultValue = "", IsRequired = false)]
        public string StreamHost {
            get { return this[STREAM_HOST].ToString(); }
            set { this[STREAM_HOST] = value; }
        }

        /// <summary>
        /// Gets or sets the time in milliseconds after which a response will time out.
        /// </summary>
        /// <value>The timeout.</value>
        [ConfigurationProperty(TIMEOUT, DefaultValue = 25000, IsRequired = false)]
        [IntegerValidator(MinValue = 5000)]
        public int Timeout {
            // Values below 5000 fail validation when the section is loaded or the property is set.
            // The default is 25000 ms.
            get { return (int) this[TIMEOUT]; }
            set { this[TIMEOUT] = value; }
        }

        /// <summary>
        /// Gets or sets the amount of time to wait before reconnecting.
        /// </summary>
        /// <value>
        /// The amount of time to wait before reconnecting.
        /// </value>
        [ConfigurationProperty(RECONNECT_INTERVAL, DefaultValue = 250, IsRequired = false)]
        [IntegerValidator(MinValue = 0, MaxValue = 5000)]
        public int ReconnectInterval {
            // The range is 0 to 5000 inclusive, so zero is allowed; the default is 250.
            get { return (int) this[RECONNECT_INTERVAL]; }
            set { this[RECONNECT_INTERVAL] = value; }
        }

        /// <summary>
        /// Gets or sets the interval used by the timer to check for new events.
        /// </summary>
        /// <value>The distribute interval.</value>
        [IntegerValidator(MinValue = 1)]
        [ConfigurationProperty(DISTRIBUTE_INTERVAL, DefaultValue = 100, IsRequired = false)]
        public int DistributeInterval {
            // The value must be at least 1, so a zero timer period cannot be configured; the
            // default is 100.
            get { return (int) this[DISTRIBUTE_INTERVAL]; }
            set { this[DISTRIBUTE_INTERVAL] = value; }
        }

        /// <summary>
        /// Gets or sets how long old events will continue to be sent out.
        /// The latency buffer is about handling transient networking issues.
        /// </summary>
        /// <value>The latency buffer in milliseconds.</value>
        [ConfigurationProperty(LATENCY_BUFFER, DefaultValue = 10000, IsRequired = false)]
        [IntegerValidator(MinValue = 1000)]
        public int LatencyBuffer {
            // At least 1000 ms. The default of 10000 keeps old events going out for ten seconds.
            get { return (int) this[LATENCY_BUFFER]; }
            set { this[LATENCY_BUFFER] = value; }
        }

        /// <summary>
        /// Gets or sets the interval in which connections are checked for heartbeat.
        /// </summary>
        /// <value>The heartbeat interval in milliseconds.</value>
        [ConfigurationProperty(HEARTBEAT_INTERVAL, DefaultValue = 30000, IsRequired = false)]
        [IntegerValidator(MinValue = 5000, MaxValue = 30000)]
        public int HeartbeatInterval {
            // The range is 5000 to 30000 ms. The default sits at the maximum, so the interval can
            // only be shortened.
            get { return (int) this[HEARTBEAT_INTERVAL]; }
            set { this[HEARTBEAT_INTERVAL] = value; }
        }

        /// <summary>
        /// Gets or sets whether to output client publishes directly to the
        /// long-living poll rather than needing to poll the server.
        /// </summary>
        [ConfigurationProperty(HTTP_DIRECT_PUBLISH, DefaultValue = false, IsRequired = false)]
        public bool HttpDirectPublish {
            get { return (bool) this[HTTP_DIRECT_PUBLISH]; }
            set { this[HTTP_DIRECT_PUBLISH] = value; }
        }

        /// <summary>
        /// Gets or sets whether to publish to the sending client.
        /// </summary>
        [ConfigurationProperty(PUBLISH_TO_SELF, DefaultValue = false, IsRequired = false)]
        public bool PublishToSelf {
            get { return (bool) this[PUBLISH_TO_SELF]; }
            set { this[PUBLISH_TO_SELF] = value; }
        }

        /// <summary>
        /// Indicates when the server should scan for targeted clients.
        /// </summary>
        [ConfigurationProperty(TARGETED_SCAN, DefaultValue = "auto", IsRequired = false)]
        public string TargetedScan {
            // Kept as free text, which GetTargetedScan interprets.
            get { return (string) this[TARGETED_SCAN]; }
            set { this[TARGETED_SCAN] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the default connection string.
        /// </summary>
        /// <value>The name of the default connection string.</value>
        [ConfigurationProperty(CONNECTION_STRING_NAME, DefaultValue = "", IsRequired = false)]
        public string ConnectionStringName {
            get { return (string) this[CONNECTION_STRING_NAME]; }
            set { this[CONNECTION_STRING_NAME] = value; }
        }

        /// <summary>
        /// Gets the value of the targeted scan field.
        /// </summary>
        /// <returns>Returns an enumerated type representing the strongly typed value.</returns>
        public TargetedScan GetTargetedScan() {
            // The comparison is case-insensitive, so "TRUE" and "On" give On, and "False" and
            // "OFF" give Off. Anything else, including "auto", an empty string or a misspelling,
            // falls back to Auto without error.
            switch (TargetedScan.ToLowerInvariant()) {
                case "true":
                case "on":
                    return VALMEBEX.WebSync.Server.Configuration.TargetedScan.On;
                case "false":
                case "off":
                    return VALMEBEX.WebSync.Server.Configuration.TargetedScan.Off;
            }
            return VALMEBEX.WebSync.Server.Configuration.TargetedScan.Auto;
        }

        /// <summary>
        /// Sets the value of the targeted scan field.
        /// </summary>
        /// <param name="targetedScan">The strongly typed value.</param>
        public void SetTargetedScan(VALMEBEX.WebSync.Server.Configuration.TargetedScan targetedScan) {
            // Writes the lowercase enum name, so On becomes "on" and Auto becomes "auto".
            // GetTargetedScan reads each of these back as the same value.
            TargetedScan = Enum.GetName(typeof (TargetedScan), targetedScan).ToLowerInvariant();
        }

        #endregion // Public Properties
    }
}
