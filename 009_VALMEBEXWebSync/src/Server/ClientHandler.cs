using System;
using System.Web;
using System.Web.Configuration;
using log4net;

namespace VALMEBEX.WebSync.Server
{
    /// <summary>
    /// Handles WebSync client connections using cookies for state.
    /// </summary>
    public class ClientHandler : IHttpHandler
    {
        private static readonly ILog Log;
        private static ClientManager ClientManager;
        private static string LastFatalMessage;
        private static string NoClientHandler = "The client handler could not be initialized. Validate your web.config and check your logs for additional details.";

        static ClientHandler()
        {
            LastFatalMessage = null;

            Log = LogManager.GetLogger(typeof(ClientHandler));
            // Logging setup failures are ignored so that a broken log configuration cannot stop
            // the handler from initialising.
            try
            {
                RequestHandler.ConfigureLog4net();
            }
            catch (Exception)
            {
            }

            Log.Info("Initializing client handler.");

            // A failure leaves ClientManager null; every request then receives the stored fatal
            // message instead of throwing from the type initializer.
            try
            {
                ClientManager = new ClientManager();
            }
            catch (Exception ex)
            {
                Fatal("Client handler could not be initialized. Could not create client manager.", ex);
            }
        }

        private static void Fatal(string message)
        {
            LastFatalMessage = message;
            Log.Fatal(message);
        }

        private static void Fatal(string message, Exception exception)
        {
            // Only the first level of inner exception is included in the message shown to clients;
            // the full exception goes to the log.
            LastFatalMessage = message + " (Exception: " + exception.Message + ")";
            if (exception.InnerException != null)
            {
                LastFatalMessage = LastFatalMessage + " (Inner Exception: " + exception.InnerException.Message + ")";
            }
            Log.Fatal(message, exception);
        }

        #region IHttpHandler Members

        /// <summary>
        /// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler"></see> instance.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Web.IHttpHandler"></see> instance is reusable; otherwise, false.</returns>
        public bool IsReusable
        {
            get { return true; }
        }

        /// <summary>
        /// Handles a client request in order to deliver the user agent.
        /// </summary>
        /// <param name="context">An <see cref="T:System.Web.HttpContext"/> object that provides references to the intrinsic server objects (for example, Request, Response, Session, and Server) used to service HTTP requests.</param>
        public void ProcessRequest(HttpContext context)
        {
            ProcessRequestBase(new HttpContextWrapper(context));
        }

        public static void ProcessRequestBase(HttpContextBase context)
        {
            // Null only when construction failed in the static constructor; the reason is reported
            // to the caller as a script alert.
            if (ClientManager == null)
            {
                SendError(context, LastFatalMessage ?? NoClientHandler);
                return;
            }

            try
            {
                ClientManager.Deliver(context);
            }
            catch (Exception ex)
            {
                string message = "Could not deliver client.";
                Log.Error(message, ex);
                SendError(context, message + " (Exception: " + ex.Message + ")");
            }
        }

        private static void SendError(HttpContextBase context, string message)
        {
            // The error is sent as script because the response is loaded as a client script;
            // Json.Serialize quotes and escapes the text so it forms a valid string literal.
            context.Response.Write("alert(" + Json.Serialize(message) + ")");
        }
        #endregion
    }
}
