/*
 * Ties provider shutdown to the ASP.NET host: when the server is not self-hosted it registers with
 * HostingEnvironment, and when the host calls Stop it raises OnShutdown and then unregisters. When
 * ServerConfig.IsSelfHosted is true, it neither registers nor raises the event.
 */
using System;
using System.Web.Hosting;
using VALMEBEX.WebSync.Server.Configuration;

namespace VALMEBEX.WebSync.Server.Providers
{
    // Based on the work here: http://msdn.microsoft.com/en-us/library/ms972977.aspx#cpconndedfailuretowritetoclient_topic9
    internal class ShutdownMonitor : IRegisteredObject
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ShutdownMonitor));

        /// <summary>
        /// Raised only from Stop; Provider subscribes ShutdownInternal here.
        /// </summary>
        public event ShutdownMonitorShutdown OnShutdown;

        public ShutdownMonitor()
        {
            if (!ServerConfig.IsSelfHosted)
            {
                Log.Info("Registering application with IIS.");
                try
                {
                    HostingEnvironment.RegisterObject(this);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not register application with IIS.", ex);
                }
            }
        }

        /// <summary>
        /// The immediate flag is not read; the event fires before unregistering, so handlers run
        /// while the object is still registered.
        /// </summary>
        public void Stop(bool immediate)
        {
            if (!ServerConfig.IsSelfHosted)
            {
                if (OnShutdown != null) OnShutdown();
                Log.Info("Unregistering application with IIS.");
                try
                {
                    HostingEnvironment.UnregisterObject(this);
                }
                catch (Exception ex)
                {
                    Log.Error("Could not unregister application with IIS.", ex);
                }
            }
        }
    }
}
