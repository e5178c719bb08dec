/*
 * Declares an internal delegate type that takes no arguments and returns nothing.
 */
using log4net;

namespace VALMEBEX.WebSync.Server.Providers {
    delegate void ShutdownMonitorShutdown();
}
