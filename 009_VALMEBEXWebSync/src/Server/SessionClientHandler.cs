using System.Web;
using System.Web.SessionState;
using log4net;

namespace VALMEBEX.WebSync.Server
{
    /// <summary>
    /// Handles WebSync client connections using client sessions for state.
    /// </summary>
    public class SessionClientHandler : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Gets a value indicating whether another request can use the <see cref="T:System.Web.IHttpHandler"></see> instance.
        /// </summary>
        /// <value></value>
        /// <returns>true if the <see cref="T:System.Web.IHttpHandler"></see> instance is reusable; otherwise, false.</returns>
        public bool IsReusable
        {
            // Holds no per-request state and only forwards to the shared static handler, so one
            // instance can serve every request.
            get { return true; }
        }

        /// <summary>
        /// Handles a client request in order to deliver the user agent.
        /// </summary>
        /// <param name="context">An <see cref="T:System.Web.HttpContext"/> object that provides references to the intrinsic server objects (for example, Request, Response, Session, and Server) used to service HTTP requests.</param>
        public void ProcessRequest(HttpContext context)
        {
            // Same delivery path as ClientHandler; this class differs only in declaring read-only
            // session access, which makes ASP.NET load session state for the request.
            ClientHandler.ProcessRequestBase(new HttpContextWrapper(context));
        }
    }
}
