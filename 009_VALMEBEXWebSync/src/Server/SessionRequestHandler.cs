using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.SessionState;
using VALMEBEX.WebSync.Core;
using System.Reflection;
using log4net;
using VALMEBEX.WebSync.Utilities;
using System.Linq;
using VALMEBEX.WebSync.Server.Providers;

namespace VALMEBEX.WebSync.Server
{
    /// <summary>
    /// This is an overload of the RequestHandler, but is provided as a way for developers to differentiate requests which
    /// benefit from session state from requests which are truly stateless.
    /// </summary>
    /// <remarks>
    /// In situations where the live request handler must also be used for custom functionality beyond that of WebSync and/or
    /// attributed as a different IIS virtual directory to make use of session state then this class provides the a suitable 
    /// implementation of IHttpAsyncHandler.
    /// </remarks>
    public class SessionRequestHandler : IHttpAsyncHandler, IReadOnlySessionState
    {
        #region Public Methods

        /// <summary>
        /// This method provides proper initialization of the asynchronous request handler.
        /// </summary>
        public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, Object extraData)
        {
            // Calling RequestHandler here runs its static constructor first, so the provider is
            // loaded on the first request through either handler class. All work then goes through
            // the shared static RequestManager.
            return RequestHandler.BeginProcessRequestBase(new HttpContextWrapper(context), cb, extraData);
        }

        /// <summary>
        /// This method processes a given request.
        /// </summary>
        public void EndProcessRequest(IAsyncResult result)
        {
            // This is the same static path RequestHandler uses, so both handler classes act alike.
            // The only difference is the read-only session access that IReadOnlySessionState gives
            // this class.
            RequestHandler.EndProcessRequestBase(result);
        }

        /// <summary>
        /// Returns true because this class keeps no instance state, so ASP.NET may reuse one
        /// instance for many requests.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// Only the asynchronous Begin/End pair is supported. ASP.NET calls that pair for an
        /// IHttpAsyncHandler, so this synchronous entry point always throws.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// HTTP handler that serves as the primary entry point for all WebSync operations.
    /// </summary>
    /// <remarks>
    /// This class is not meant to be used by the developer to use in place of a typical
    /// ASHX file, but serves as a base class for each process that can authorize a context
    /// and process a request.
    /// </remarks>
    public class RequestHandler : IHttpAsyncHandler
    {
        #region Private Fields
        /// <summary>
        /// Static field initialisers run before the static constructor body, so this logger exists
        /// before ConfigureLog4net runs.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(RequestHandler));

        //Singleton holders
        private static RequestManager RequestManager;

        //Holds the last fatal message that occured in static constructor
        private static String LastFatalMessage = null;
        //Message shown to a developer if they use the handler in an invalid way (not WebSync)
        private static String NoRequestHandler = "The request handler could not be initialized. Validate your web.config and check your logs for additional details.";

        #endregion

        #region Constructors
        /// <summary>
        /// Static constructor performs all necessary setup to run the handler.
        /// </summary>
        static RequestHandler()
        {
            // Logging setup is optional. A failure here is swallowed so the rest of initialisation
            // still runs and can still record a fatal message.
            try
            {
                //Configure L4Net if we can
                ConfigureLog4net();
            }
            catch (Exception) { }

            Log.Info("Initializing request handler.");

            // The configuration must be refreshed before the provider type is read from
            // Config.Current. If the refresh fails, nothing else can be set up, so initialisation
            // stops here.
            try
            {
                //Force refresh the configuration for the handler 
                Config.RefreshCurrent();
            }
            catch (Exception error)
            {
                Fatal("Could not load WebSync configuration section.", error);
                return;
            }

            // Failures from here on are recorded through Fatal instead of thrown, because an
            // exception escaping a static constructor would make the type unusable. While
            // RequestManager is null, every public call throws InvalidOperationException with
            // LastFatalMessage, and each request gets an error response.
            try
            {
                String configuredProviderType = GetProviderTypeName();

                if ( !String.IsNullOrEmpty(configuredProviderType))
                {
                    try
                    {
                        //Get the type
                        Assembly assembly;
                        // A name with a comma loads the named assembly; a name without one
                        // searches the assemblies already loaded. A null result means the type was
                        // not found.
                        Type providerType = LoadType(configuredProviderType, out assembly);

                        // A provider type that is found is accepted only if it lives in this same
                        // assembly (see IsOfficial). A type from any other assembly stops
                        // initialisation before any instance is created.
                        if (providerType != null)
                        {
                            //Validate the provider as official
                            if (!IsOfficial(assembly))
                            {
                                Fatal("Handler could not be initialized.  Only the Enterprise edition of WebSync can load third-party providers.");
                                return;
                            }

                            try
                            {
                                //Load the specified provider type if possible
                                Providers.Provider provider = LoadProvider(providerType);
                                
                                //Instantiate a new RequestManager
                                try
                                {
                                    // The manager receives a provider that LoadProvider has
                                    // already started.
                                    RequestManager = new RequestManager(provider);
                                    //Validate if we are configured to use HttpDirectPublish
                                    RequestManager.HttpDirectPublish = GetHttpDirectPublish();
                                }
                                catch (Exception ex)
                                {
                                    Fatal("Request handler could not be initialized. Could not create WebSync manager.", 
                                        ex );
                                    //We've already logged
                                }
                            }
                            catch (Exception ex)
                            {
                                Fatal("Request handler could not be initialized. Could not create instance of provider.",
                                    ex);
                                //We've already logged
                            }
                        }
                        else
                            Fatal(String.Format(
                                "Request handler could not be initialized. Could not locate provider type {0}.", configuredProviderType));
                    }
                    catch (Exception ex)
                    {
                        Fatal(
                            "Request handler could not be initialized. Could not retrieve provider type from assembly.",
                            ex);                        
                    }
                }
                else
                    Fatal("Request handler could not be initialized. Provider type is null or empty.");
            }
            catch (Exception ex)
            {
                Fatal(
                    "Request handler could not be initialized. Provider type could not be loaded from Web.config.", 
                    ex);                
            }
        }
        #endregion

        #region Misc. Internal Methods

        /// <summary>
        /// Sets the last fatal message and attempts to log.
        /// </summary>
        private static void Fatal(String message)
        {
            // The message is stored before logging, so it survives even if the logger throws. Each
            // call overwrites the previous message, so only the last failure is kept.
            LastFatalMessage = message;

            try
            {
                Log.Fatal(message);
            }
            catch { }
        }

        /// <summary>
        /// Sets the last fatal message AND exception details and attempts to log.
        /// </summary>
        private static void Fatal(String message, Exception exception)
        {
            // Example: message "X" with exception message "Y" and inner message "Z" gives "X
            // (Exception: Y) (Inner Exception: Z)". Only one level of inner exception is included.
            LastFatalMessage = message + " (Exception: " + exception.Message + ")";
            if (exception.InnerException != null)
                LastFatalMessage += " (Inner Exception: " + exception.InnerException.Message + ")";

            try
            {
                // The log receives the full exception, while LastFatalMessage keeps only the
                // messages.
                Log.Fatal(message, exception);
            }
            catch { }
        }

        /// <summary>
        /// Configures L4Net using web.config Log4net section
        /// </summary>
        /// <remarks>
        /// We do this because WebSync Server requires L4Net, but the developer may not use it
        /// or use it the same way.  We need to ensure L4Net is configured if we can.
        /// </remarks>
        internal static bool ConfigureLog4net()
        {
            // log4net is configured only when the application config has a log4net section, so
            // applications without that section are left untouched. Returns whether configuration
            // was applied.
            object section = System.Configuration.ConfigurationManager.GetSection("log4net");

            if ( section != null )
            {
                // The parameterless overload reads the log4net section from the application's
                // configuration file.
                log4net.Config.XmlConfigurator.Configure();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the provider type from the web.config
        /// </summary>
        internal static String GetProviderTypeName()
        {
            // Null and empty both come back as String.Empty, so the caller needs only one
            // IsNullOrEmpty check.
            if (!String.IsNullOrEmpty(Config.Current.Server.ProviderType))
                return Config.Current.Server.ProviderType;

            return String.Empty;
        }

        /// <summary>
        /// Loads the given provider type from the specified assembly.
        /// </summary>
        internal static Type LoadType(String typeName, out Assembly assembly)
        {
            // Only the first two comma-separated parts are used. "Ns.Type, MyAssembly,
            // Culture=neutral" loads assembly "MyAssembly" and looks up "Ns.Type"; any further
            // parts are ignored.
            if (typeName.Contains(','))
            {
                String[] parts = typeName.Split(',');

                assembly = AppDomain.CurrentDomain.Load(new AssemblyName(parts[1].Trim()));
                
                // Returns null when the assembly loads but lacks the type. A missing assembly
                // throws instead, and the static constructor records that as a fatal error.
                return assembly.GetType(parts[0].Trim());
            }
            else
            {
                // Assemblies are searched in load order and the first match wins. A type name
                // defined in two loaded assemblies resolves to whichever comes first.
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    assembly = asm;
                    Type provType = assembly.GetType(typeName);
                    if (provType != null)
                        return provType;
                }
            }

            // Both outputs are null when no loaded assembly defines the type.
            assembly = null;
            return null;
        }

        /// <summary>
        /// Loads a the provider configured in web.config using the specified type name
        /// </summary>
        internal static Providers.Provider LoadProvider(Type providerType)
        {
            // A public constructor taking exactly one NameValueCollection is preferred, and it
            // receives the configured provider settings. Otherwise the public parameterless
            // constructor is used, and Activator throws if there is none.
            Providers.Provider provider = null;

            //Get all constructors
            foreach (ConstructorInfo cInfo in providerType.GetConstructors())
            {
                //Get all parameters for the constructor
                ParameterInfo[] parameters = cInfo.GetParameters();

                //Validate that the provider has the right constructors
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(NameValueCollection))
                {
                    //Create a new instance with NameValueCollection of provider settings
                    provider = Activator.CreateInstance(providerType,
                        new Object[] { Config.Current.Server.ProviderSettings.ToCollection() }) as Providers.Provider;
                    // Stopping at the first match is enough, since a type can declare only one
                    // constructor with this signature.
                    break;
                }
            }

            if (provider == null)
                provider = Activator.CreateInstance(providerType) as Providers.Provider;

            // The provider is started here, before it is handed to the RequestManager.
            provider.StartupInternal();

            //Return the new provider.
            return provider;
        }

        /// <summary>
        /// Gets the HttpDirectPublish configuration setting
        /// </summary>
        internal static bool GetHttpDirectPublish()
        {
            return Config.Current.Server.HttpDirectPublish;
        }
        #endregion

        #region Is Official Method
        /// <summary>
        /// True only when the provider type comes from the same assembly as this handler.
        /// </summary>
        internal static bool IsOfficial(Assembly assembly)
        {
            return assembly == Assembly.GetExecutingAssembly();
        }

        #endregion

        #region Start Programmatic Calls
        #region - Publish
        /// <summary>
        ///  Publishes the given object to a channel for the default domain.
        /// </summary>
        public static Publication Publish<T>(string channel, T data)
        {
            // This literal is the default domain key used by every overload that takes no
            // domainKey. All such overloads must keep the same value, or their callers end up in
            // different domains.
            return Publish(channel, data, "11111111-1111-1111-1111-111111111111");
        }


        /// <summary>
        /// Publishes the given JSON object to a channel for the default domain.
        /// </summary>
        public static Publication Publish(string channel, string dataJson)
        {
            return Publish(channel, dataJson, "11111111-1111-1111-1111-111111111111");
        }


        /// <summary>
        /// Publishes the given object to a channel for the default domain.
        /// </summary>
        public static Publication Publish(Publication publication)
        {
            return Publish(publication, "11111111-1111-1111-1111-111111111111");
        }


        /// <summary>
        /// Publishes the given object to a channel for the default domain.
        /// </summary>
        public static Publication[] Publish(Publication[] publications)
        {
            return Publish(publications, "11111111-1111-1111-1111-111111111111");
        }


        /// <summary>
        /// Publishes the given object to a channel for the specified domain.
        /// </summary>
        public static Publication Publish<T>(string channel, T data, string domainKey)
        {
            // The object is serialised to JSON here, so the remaining overloads handle only JSON
            // strings.
            return Publish(channel, Json.Serialize(data), domainKey);
        }

        /// <summary>
        /// Publishes the given JSON object to a channel for the specified domain.
        /// </summary>
        public static Publication Publish(string channel, string dataJson, string domainKey)
        {
            return Publish(new Publication() { Channel = channel, DataJson = dataJson }, domainKey);
        }

        /// <summary>
        /// Publishes the given object to a channel for the specified domain.
        /// </summary>
        public static Publication Publish(Publication publication, string domainKey)
        {
            Publication[] results = Publish(new Publication[] { publication }, domainKey);

            // Returns null when the manager gives back no publications; otherwise it returns the
            // first one.
            return (results == null || results.Length == 0) ? null : results[0];
        }

        /// <summary>
        /// Publishes the given set of objects to channels for the specified domain.
        /// </summary>
        public static Publication[] Publish(Publication[] publications, String domainKey)
        {
            // Initialisation did not produce a manager. The recorded fatal message is reported, or
            // a generic one if none was recorded. The other server calls below use the same check.
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            // Domain keys are upper-cased before they reach the manager, so "abc" and "ABC" arrive
            // as the same string. A null domainKey throws NullReferenceException here.
            domainKey = domainKey.ToUpperInvariant();

            // domainKey is passed by reference, so any value the manager writes back stays in this
            // local copy and never reaches the caller.
            return RequestManager.ServerPublish(publications, ref domainKey);
        }
        #endregion

        #region - Bind
        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind<T>(String clientId, String key, T value)
        {
            Record[] boundRecords;
            return Bind<T>(clientId, key, value, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind<T>(String clientId, String key, T value, out Record[] boundRecords )
        {
            return Bind<T>(clientId, key, value, "11111111-1111-1111-1111-111111111111", out boundRecords);
        }


        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, String key, String valueJson)
        {
            Record[] boundRecords;
            return Bind(clientId, key, valueJson, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, String key, String valueJson, out Record[] boundRecords)
        {
            return Bind(clientId, key, valueJson, "11111111-1111-1111-1111-111111111111", out boundRecords);
        }


        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, Record record)
        {
            Record[] boundRecords;
            return Bind(clientId, record, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, Record record, out Record[] boundRecords)
        {
            return Bind(clientId, record, "11111111-1111-1111-1111-111111111111", out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static Record[] Bind(String clientId, Record[] records)
        {
            return Bind(clientId, records, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind<T>(String clientId, String key, T value, String domainKey)
        {
            Record[] boundRecords;
            return Bind<T>(clientId, key, value, domainKey, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind<T>(String clientId, String key, T value, String domainKey, out Record[] boundRecords)
        {
            return Bind(clientId, key, Json.Serialize(value), domainKey, out boundRecords);
        }


        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, String key, String valueJson, String domainKey)
        {
            Record[] boundRecords;
            return Bind(clientId, key, valueJson, domainKey, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, String key, String valueJson, String domainKey, out Record[] boundRecords)
        {
            return Bind(clientId, new Record(key, valueJson), domainKey, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, Record record, String domainKey)
        {
            Record[] boundRecords;
            return Bind(clientId, record, domainKey, out boundRecords);
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static bool Bind(String clientId, Record record, String domainKey, out Record[] boundRecords)
        {
            // True when at least one record came back. When false, boundRecords may be null or
            // empty.
            boundRecords = Bind(clientId, new Record[] { record }, domainKey );

            return ( boundRecords != null && boundRecords.Length > 0 );
        }

        /// <summary>
        /// Binds the given record data to the specified client.
        /// </summary>
        public static Record[] Bind(String clientId, Record[] records, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            // An empty batch is rejected before anything is sent.
            if (records == null || records.Length == 0)
                throw new ArgumentException("Please specify the record(s) to bind.");

            // Every record is checked before any is sent, so one invalid record rejects the whole
            // batch. A null element throws NullReferenceException on rec.Key.
            foreach (Record rec in records)
            {
                if (String.IsNullOrEmpty(rec.Key))
                    throw new ArgumentException("Each record must specify a key.");
                if (String.IsNullOrEmpty(rec.ValueJson))
                    throw new ArgumentException("Each record must specify a value in JSON format.");
            }

            // Domain keys are upper-cased here, as in Publish.
            domainKey = domainKey.ToUpperInvariant();

            return RequestManager.ServerBind(clientId, records, ref domainKey);
        }
        #endregion

        #region - Unbind
        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, String key)
        {
            Record[] unboundRecords;
            return Unbind(clientId, key, out unboundRecords);
        }

        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, String key, out Record[] unboundRecords)
        {
            return Unbind(clientId, key, "11111111-1111-1111-1111-111111111111", out unboundRecords);
        }


        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, Record record)
        {
            Record[] unboundRecords;
            return Unbind(clientId, record, out unboundRecords);
        }

        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, Record record, out Record[] unboundRecords)
        {
            return Unbind(clientId, record, "11111111-1111-1111-1111-111111111111", out unboundRecords);
        }

        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static Record[] Unbind(String clientId, Record[] records)
        {
            return Unbind(clientId, records, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, String key, String domainKey)
        {
            Record[] unboundRecords;
            return Unbind(clientId, key, domainKey, out unboundRecords);
        }
        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, String key, String domainKey, out Record[] unboundRecords)
        {
            // Unbinding needs only the key, so the record is built without a value.
            return Unbind(clientId, new Record(key), domainKey, out unboundRecords);
        }

        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, Record record, String domainKey)
        {
            Record[] unboundRecords;
            return Unbind(clientId, record, domainKey, out unboundRecords);
        }

        /// <summary>
        /// Unbinds the given record data to the specified record and alerts other clients.
        /// </summary>
        public static bool Unbind(String clientId, Record record, String domainKey, out Record[] unboundRecords)
        {
            // True when at least one record came back. When false, unboundRecords may be null or
            // empty.
            unboundRecords = Unbind(clientId, new Record[] { record }, domainKey);

            return ( unboundRecords != null && unboundRecords.Length > 0 );
        }

        /// <summary>
        /// Unbinds the given records from the specified client.
        /// </summary>
        public static Record[] Unbind(String clientId, Record[] records, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            if (records == null || records.Length == 0)
                throw new ArgumentException("Please specify the record(s) to unbind.");

            // Unlike Bind, only the key is required here; ValueJson is not checked.
            foreach (Record rec in records)
            {
                if (String.IsNullOrEmpty(rec.Key))
                    throw new ArgumentException("Each record must specify a key.");
            }

            domainKey = domainKey.ToUpperInvariant();

            return RequestManager.ServerUnbind(clientId, records, ref domainKey);
        }

        #endregion

        #region - Subscribe
        /// <summary>
        /// Subscribes the client to the specified channel with the default domain.
        /// </summary>
        public static bool Subscribe(String clientId, String channel)
        {
            String[] subscribedChannels;

            return Subscribe(clientId, channel, out subscribedChannels);
        }

        /// <summary>
        /// Subscribes the client to the specified channel with the default domain.
        /// </summary>
        public static bool Subscribe(String clientId, String channel, out String[] subscribedChannels)
        {
            return Subscribe(clientId, channel, "11111111-1111-1111-1111-111111111111", out subscribedChannels);

        }

        /// <summary>
        /// Subscribes the specified client to the specified channels with the default domain.
        /// </summary>
        public static String[] Subscribe(String clientId, String[] channels)
        {
            return Subscribe(clientId, channels, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Subscribes the client to the specified channel.
        /// </summary>
        public static bool Subscribe(String clientId, String channel, String domainKey)
        {
            String[] subscribedChannels;

            return Subscribe(clientId, channel, domainKey, out subscribedChannels);
        }

        /// <summary>
        /// Subscribes the client to the specified channel.
        /// </summary>
        public static bool Subscribe(String clientId, String channel, String domainKey, out String[] subscribedChannels)
        {
            // True when at least one channel came back from the manager.
            subscribedChannels = Subscribe(clientId, new String[] { channel }, domainKey);

            return ( subscribedChannels != null && subscribedChannels.Length > 0 );
        }

        /// <summary>
        /// Subscribes the specified client to the specified channels.
        /// </summary>
        public static String[] Subscribe(String clientId, String[] channels, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            // Only the array itself is checked; individual channel names reach the manager
            // unvalidated.
            if (channels == null || channels.Length == 0)
                throw new ArgumentException("Please specify the channel(s) to bind.");            
            
            domainKey = domainKey.ToUpperInvariant();

            return RequestManager.ServerSubscribe(clientId, channels, ref domainKey);
        }
        #endregion

        #region - Unsubscribe
        /// <summary>
        /// Unsubscribes the client from the specified channel with the default domain.
        /// </summary>
        public static bool Unsubscribe(String clientId, String channel)
        {
            String[] unsubscribedChannels;

            return Unsubscribe(clientId, channel, out unsubscribedChannels);
        }

        /// <summary>
        /// Unsubscribes the client from the specified channel with the default domain.
        /// </summary>
        public static bool Unsubscribe(String clientId, String channel, out String[] unsubscribedChannels)
        {
            return Unsubscribe(clientId, channel, "11111111-1111-1111-1111-111111111111", out unsubscribedChannels);

        }

        /// <summary>
        /// Unsubscribes the specified client from the specified channels with the default domain.
        /// </summary>
        public static String[] Unsubscribe(String clientId, String[] channels)
        {
            return Unsubscribe(clientId, channels, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Unsubscribes the client from the specified channel.
        /// </summary>
        public static bool Unsubscribe(String clientId, String channel, String domainKey)
        {
            String[] unsubscribedChannels;

            return Unsubscribe(clientId, channel, domainKey, out unsubscribedChannels);
        }

        /// <summary>
        /// Unsubscribes the client from the specified channel.
        /// </summary>
        public static bool Unsubscribe(String clientId, String channel, String domainKey, out String[] unsubscribedChannels)
        {
            // True when at least one channel came back from the manager.
            unsubscribedChannels = Unsubscribe(clientId, new String[] { channel }, domainKey );

            return (unsubscribedChannels != null && unsubscribedChannels.Length > 0);
        }

        /// <summary>
        /// Unsubscribes the specified client from the specified channels.
        /// </summary>
        public static String[] Unsubscribe(String clientId, String[] channels, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            if (channels == null || channels.Length == 0)
                throw new ArgumentException("Please specify the channel(s) to bind.");

            domainKey = domainKey.ToUpperInvariant();

            return RequestManager.ServerUnsubscribe(clientId, channels, ref domainKey);
        }
        #endregion

        #region - Client Management
        /// <summary>
        /// Gets the number of connected clients for the default domain.
        /// </summary>
        public static int GetClientCount()
        {
            return GetClientCount("11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets the number of connected clients for the specified domain.
        /// </summary>
        public static int GetClientCount(String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetClientCount(domainKey);
        }

        /// <summary>
        /// Gets the number of clients subscribed to a specified channel for the default domain.
        /// </summary>
        public static int GetSubscribedClientCount(String channel)
        {
            return GetSubscribedClientCount(channel, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets the number of clients subscribed to a specified channel for the specified domain.
        /// </summary>
        public static int GetSubscribedClientCount(String channel, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetSubscribedClientCount(channel, domainKey);
        }

        /// <summary>
        /// Gets a listing of all connected client ids
        /// </summary>
        public static String[] GetClientIds()
        {
            return GetClientIds("11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets a listing of all connected client ids for the specified domain
        /// </summary>
        public static String[] GetClientIds(String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetClientIds(domainKey);
        }

        /// <summary>
        /// Gets a listing of all connected client ids subscribed to a specific channel
        /// </summary>
        public static String[] GetSubscribedClientIds(String channel)
        {
            return GetSubscribedClientIds(channel, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets a listing of all connected client ids subscribed to a specific channel
        /// </summary>
        public static String[] GetSubscribedClientIds(String channel, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetSubscribedClientIds(channel, domainKey);
        }

        /// <summary>
        /// Gets the client ids and associated custom properties of all connected clients subscribed
        /// to a particular channel.
        /// </summary>
        public static SubscribedClient[] GetSubscribedClients(String channel)
        {
            return GetSubscribedClients(channel, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets the client ids and associated custom properties of all connected clients subscribed
        /// to a particular channel.
        /// </summary>
        public static SubscribedClient[] GetSubscribedClients(String channel, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetSubscribedClients(channel, domainKey);
        }
        #endregion

        #region - Helper Functions for Subscribe / Binding Records
        /// <summary>
        /// Gets the list of subscribed channels for a particular client.
        /// </summary>
        public static SubscribedChannels GetSubscribedChannels(String clientId)
        {
            return GetSubscribedChannels(clientId, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets the list of subscribed channels for a particular client.
        /// </summary>
        public static SubscribedChannels GetSubscribedChannels(String clientId, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetSubscribedChannels(clientId, domainKey);
        }

        /// <summary>
        /// Gets the bound records for a particular client.
        /// </summary>
        public static BoundRecords GetBoundRecords(String clientId)
        {
            return GetBoundRecords(clientId, "11111111-1111-1111-1111-111111111111");
        }

        /// <summary>
        /// Gets the bound records for a particular client.
        /// </summary>
        public static BoundRecords GetBoundRecords(String clientId, String domainKey)
        {
            if (RequestManager == null)
                throw new InvalidOperationException(LastFatalMessage ?? NoRequestHandler);

            return RequestManager.GetBoundRecords(clientId, domainKey);
        }
        #endregion
        #endregion

        #region BeginProcessRequest
        /// <summary>
        /// This method provides proper initialization of the asynchronous request handler.
        /// </summary>
        public static IAsyncResult BeginProcessRequestBase(HttpContextBase context, AsyncCallback cb, Object extraData)
        {
            // Both failure paths still complete the result synchronously and return it. ASP.NET
            // therefore always gets an IAsyncResult and then calls EndProcessRequestBase.
            AsyncResult asyncResult = new AsyncResult(context, cb, extraData);

            if (RequestManager == null)
            {
                // Not initialised: the error is written straight to the response.
                // EndProcessRequestBase does nothing while RequestManager is null, so this output
                // is the whole reply.
                asyncResult.AsyncState = true;
                OutputWriter.Write(context, MessageUtility.BuildIISExceptionResponse(new Exception(LastFatalMessage)).ToJson());
                asyncResult.SetCompleted();
            }
            else
            {
                try
                {
                    //Start our request
                    RequestManager.BeginRequest(asyncResult);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not begin request.", ex);

                    // Here the manager exists, so the error is added to the result instead of
                    // being written directly. EndProcessRequestBase later hands this result to
                    // RequestManager.EndRequest.
                    asyncResult.AsyncState = null;
                    asyncResult.AddMessageToResult(MessageUtility.BuildIISExceptionResponse(ex));
                    asyncResult.SetCompleted();
                }
            }

            return asyncResult;
        }


        /// <summary>
        /// This method processes a given request.
        /// </summary>
        public static void EndProcessRequestBase(IAsyncResult result)
        {
            if (RequestManager != null )
            {
                try
                {
                    // Exceptions are logged and swallowed so they do not propagate into the
                    // ASP.NET pipeline.
                    RequestManager.EndRequest(result);                
                }
                catch ( Exception ex )
                {
                    Log.Error("Could not end request.", ex);
                }
            }
        }
        #endregion //End BeginProcessRequest

        #region ProcessRequest Methods
        /// <summary>
        /// This method provides proper initialization of the asynchronous request handler.
        /// </summary>
        public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, Object extraData)
        {
            // This uses the same static path as SessionRequestHandler, since all state is static.
            return BeginProcessRequestBase(new HttpContextWrapper(context), cb, extraData);
        }

        /// <summary>
        /// This method processes a given request.
        /// </summary>
        public void EndProcessRequest(IAsyncResult result)
        {
            EndProcessRequestBase(result);
        }

        /// <summary>
        /// Virtual so derived handlers can change reuse. This class keeps no instance state, so one
        /// instance can serve many requests.
        /// </summary>
        public virtual bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// Only the asynchronous Begin/End pair is supported, so this synchronous entry point
        /// always throws.
        /// </summary>
        public virtual void ProcessRequest(HttpContext context)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
