/*
 * Loads the WebSync configuration section once, in the static constructor, and exposes it through
 * Current along with its nested server element and xmlns attribute. TryGetHttpHandlerPath works
 * separately from that section. It opens the application's configuration file, choosing exe or web
 * configuration first by ServerConfig.IsSelfHosted, and reads the raw XML with XPath. It then
 * walks the handler entries and returns the path of the first entry whose type, or one of its base
 * types, has a full name starting with the given base type. All diagnostics go to the debug log
 * through LogForBaseType.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using VALMEBEX.WebSync.Server.Configuration;
using log4net;

namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// This class provides accessors to custom configuration sections.
    /// </summary>
    public class Config : ConfigurationSection {
        #region Static Properties

        /// <summary>
        /// This field stores the log4net log for this class.
        /// </summary>
        protected static readonly ILog Log;

        /// <summary>
        /// Assigned only by RefreshCurrent, which always stores a non-null instance.
        /// </summary>
        private static Config _Current;
        /// <summary>
        /// Gets the current configuration.
        /// </summary>
        public static Config Current {
            get { return _Current; }
        }

        #endregion // Static Properties

        #region Static Methods

        /// <summary>
        /// Refreshes the current configuration.
        /// </summary>
        public static void RefreshCurrent() {
            // The first name that yields a Config wins. A section under that name of another type
            // casts to null and falls through, and the last resort is a new instance that carries
            // only property defaults.
            _Current = ConfigurationManager.GetSection("WebSync") as Config
                       ?? ConfigurationManager.GetSection("WebSyncConfig") as Config
                       ?? new Config();
        }

        /// <summary>
        /// Runs before the first use of any static member, so Current is already populated when
        /// first read.
        /// </summary>
        static Config() {
            Log = LogManager.GetLogger(typeof(Config));
            RefreshCurrent();
        }

        #endregion // Static Methods

        #region Constants

        /// <summary>
        /// These names serve both as the ConfigurationProperty names and as indexer keys, so each
        /// pair must stay identical.
        /// </summary>
        private const string XMLNS = "xmlns";
        private const string SERVER = "server";

        #endregion // Constants

        #region Public Properties

        /// <summary>
        /// Gets or sets the server configuration.
        /// </summary>
        /// <value>The server configuration.</value>
        [ConfigurationProperty(SERVER, IsRequired = false)]
        public ServerConfig Server {
            get { return (ServerConfig) this[SERVER]; }
            set { this[SERVER] = value; }
        }

        /// <summary>
        /// Gets the XML element namespace.
        /// </summary>
        /// <value>The xml element namespace.</value>
        [ConfigurationProperty(XMLNS, IsRequired = false)]
        public string XmlNamespace {
            get { return (string) this[XMLNS]; }
            set { this[XMLNS] = value; }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// Gets the http handler path matching the specified base type.
        /// </summary>
        /// <param name="baseType">The base type which maps to the path.</param>
        /// <returns>Returns the path for the base type.</returns>
        public static string GetHttpHandlerPath(string baseType) {
            // Calls with defaultToTrue false and discards the result, so the path is null both
            // when nothing matches and when the configuration cannot be read.
            string path;
            TryGetHttpHandlerPath(baseType, false, out path);
            return path;
        }

        /// <summary>
        /// Attempts to get the http handler path matching the specified base type.
        /// </summary>
        /// <param name="baseType">The base type which maps to the path.</param>
        /// <param name="defaultToTrue">Indicates whether the method should succeed when the configuration cannot be opened.</param>
        /// <param name="path">The path.</param>
        /// <returns>Returns <c>true</c> if match is found.</returns>
        public static bool TryGetHttpHandlerPath(string baseType, bool defaultToTrue, out string path) {
            LogForBaseType(baseType, "Looking for matching handlers.");
            System.Configuration.Configuration c = null;
            // Self-hosted servers try the exe configuration first and the web configuration
            // second; others use the reverse order. Each failure is logged before the fallback is
            // tried, and if both fail, c stays null.
            if (ServerConfig.IsSelfHosted) {
                try {
                    c = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                } catch (Exception ex) {
                    LogForBaseType(baseType, ex, "Could not open app.config.");
                    try {
                        c = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~");
                    } catch (Exception ex2) {
                        LogForBaseType(baseType, ex2, "Could not open web.config.");
                    }
                }
            } else {
                try {
                    c = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~");
                } catch (Exception ex) {
                    LogForBaseType(baseType, ex, "Could not open web.config.");
                    try {
                        c = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    } catch (Exception ex2) {
                        LogForBaseType(baseType, ex2, "Could not open app.config.");
                    }
                }
            }
            // With no configuration to inspect, the caller's defaultToTrue decides the outcome and
            // the path is null.
            if (c == null) {
                LogForBaseType(baseType, "Configuration is null.");
                path = null;
                return defaultToTrue;
            }
            XPathDocument x = null;
            try {
                // Reads the file named by the configuration from disk, so only handler entries
                // written in that file are seen, not entries inherited from parent configuration
                // files.
                x = new XPathDocument(c.FilePath);
            } catch (Exception ex) {
                LogForBaseType(baseType, ex, "Could not read configuration file {0}.", c.FilePath);
            }
            if (x == null) {
                LogForBaseType(baseType, "Could not open configuration XML at {0}.", c.FilePath);
                path = null;
                return defaultToTrue;
            }
            // Snapshot of assemblies already loaded, searched when an entry names no assembly or
            // its assembly fails to load.
            Assembly[] dlls = AppDomain.CurrentDomain.GetAssemblies();
            // The classic httpHandlers section and the integrated-pipeline handlers section,
            // prefixed with "websync". The prefix is bound to the document's namespace below, or
            // removed.
            string[] sections = { "/websync:configuration/websync:system.web/websync:httpHandlers", "/websync:configuration/websync:system.webServer/websync:handlers" };
            XPathNavigator n = x.CreateNavigator();
            var ns = new XmlNamespaceManager(n.NameTable);
            // In XPath 1.0 an unprefixed name matches only elements with no namespace, so
            // namespaced files need a bound prefix.
            if (c.NamespaceDeclared) {
                // If a namespace is declared, I need to get it from the XML.
                n.MoveToRoot();
                // Steps past any nodes that precede the configuration element, such as a
                // declaration or comments.
                n.MoveToFirstChild();
                while (!n.LocalName.Equals("configuration", StringComparison.InvariantCultureIgnoreCase)) {
                    n.MoveToNext();
                }
                IDictionary<string, string> more = n.GetNamespacesInScope(XmlNamespaceScope.ExcludeXml);
                if (more.Count > 0) {
                    foreach (string key in more.Keys) {
                        // Only the first namespace in scope is bound; the break stops after one.
                        ns.AddNamespace("websync", more[key]);
                        break;
                    }
                }
            } else {
                // If a namespace is not declared, the paths must not use a prefix.
                for (int i = 0; i < sections.Length; i++) {
                    // For example,
                    // "/websync:configuration/websync:system.web/websync:httpHandlers" becomes
                    // "/configuration/system.web/httpHandlers".
                    sections[i] = sections[i].Replace("websync:", string.Empty);
                }
            }
            // Sections are searched in order, so a match under httpHandlers wins over one under
            // handlers.
            foreach (string item in sections) {
                XPathNavigator s = n.SelectSingleNode(item, ns);
                if (s == null) {
                    LogForBaseType(baseType, "Section {0} does not exist.", item);
                    continue;
                }
                LogForBaseType(baseType, "Analyzing section {0}.", item);
                XPathNodeIterator children = s.SelectChildren(XPathNodeType.Element);
                if (children == null || children.Count == 0) {
                    LogForBaseType(baseType, "Section {0} does not contain children.", item);
                    continue;
                }
                while (children.MoveNext()) {
                    LogForBaseType(baseType, "Processing handler {0}.", children.Current.OuterXml);
                    string type = children.Current.GetAttribute("type", string.Empty);
                    // Elements without a type attribute, such as remove or clear, are skipped.
                    if (string.IsNullOrEmpty(type)) {
                        LogForBaseType(baseType, "Handler {0} does not contain a type.", children.Current.OuterXml);
                        continue;
                    }
                    var types = new List<Assembly>();
                    int index = type.IndexOf(',');
                    if (index > -1) {
                        // The type is defined as a fully-defined type, including its assembly.
                        try {
                            string assemblyName = type.Substring(index + 1);
                            // The type name is cut down before Assembly.Load runs, so if loading
                            // fails, the search over all assemblies still uses the bare name.
                            type = type.Substring(0, index);
                            types.Add(Assembly.Load(assemblyName));
                        } catch (Exception) {
                            // Just ignore it, we'll use all assemblies.
                            types.AddRange(dlls);
                        }
                    } else {
                        types.AddRange(dlls);
                    }
                    foreach (Assembly dll in types) {
                        try {
                            // Walks the type and then each base type; GetType returns null for a
                            // name the assembly lacks. The test is a prefix match, so a baseType
                            // of "A.Handler" also matches "A.HandlerBase".
                            for (Type t = dll.GetType(type); t != null; t = t.BaseType) {
                                if (!t.FullName.StartsWith(baseType)) {
                                    continue;
                                }
                                LogForBaseType(baseType, "Found matching handler type {0}.", type);
                                string p = children.Current.GetAttribute("path", string.Empty);
                                // An empty path is read again for each further base type, so an
                                // entry without a path never produces a match.
                                if (string.IsNullOrEmpty(p)) {
                                    continue;
                                }
                                // Replace any wildcards with something a little more friendly.
                                path = p.Trim().Replace('*', '_');
                                return true;
                            }
                        } catch (Exception ex) {
                            // A failure while loading types from one assembly is logged, and the
                            // next assembly is tried.
                            LogForBaseType(baseType, ex, "Could not retrieve type {0} from assembly {1}.", type, dll);
                        }
                    }
                }
            }
            // Reached when no entry matched, and returns false whatever defaultToTrue is.
            path = null;
            return false;
        }

        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Both overloads write at debug level, prefixing each message with baseType so lookups for
        /// different base types can be told apart.
        /// </summary>
        private static void LogForBaseType(string baseType, Exception ex, string format, params object[] args) {
            Log.Debug(string.Format("{0} : {1}", baseType, string.Format(format, args)), ex);
        }

        private static void LogForBaseType(string baseType, string format, params object[] args) {
            Log.Debug(string.Format("{0} : {1}", baseType, string.Format(format, args)));
        }

        #endregion // Private Methods
    }
}
