/*
 * Runs StickyProvider.Heartbeat on a background thread, starting right away in the constructor and
 * repeating every HeartbeatInterval milliseconds; errors are logged and the loop keeps going.
 */
using System;
using System.Threading;

namespace VALMEBEX.WebSync.Server.Providers.Threads
{
    internal class HeartbeatThread
    {
        #region Variables

        private StickyProvider StickyProvider;

        // Default to an inactive status.
        private volatile bool Inactive = false;
        private volatile bool ShuttingDown = false;

        // Configure the loop.
        private int HeartbeatInterval = Config.Current.Server.HeartbeatInterval;

        // The thread variable.
        private Thread Thread;

        #endregion

        public HeartbeatThread(StickyProvider stickyProvider)
        {
            StickyProvider = stickyProvider;

            // Fire up the loop in another thread.
            Log.Info("Starting heartbeat thread.");
            Thread = new Thread(Loop);
            Thread.IsBackground = true;
            Thread.Start();
        }

        #region Internal methods

        /// <summary>
        /// Spins until the loop reports Inactive, which happens during each sleep or after the loop
        /// exits. It does not join the thread, so it can return while the thread is still sleeping.
        /// </summary>
        internal void Shutdown()
        {
            ShuttingDown = true;
            while (!Inactive)
            {
                Thread.Sleep(1);
            }
        }

        #endregion

        #region Private methods

        private void Loop()
        {
            while (!ShuttingDown)
            {
                try
                {
                    StickyProvider.Heartbeat();
                }
                catch (Exception e)
                {
                    Log.Error("Could not heartbeat.", e);
                }

                // Inactive is true only while sleeping, so Shutdown never returns in the middle of
                // a heartbeat call.
                Inactive = true;
                Thread.Sleep(HeartbeatInterval);
                Inactive = false;
            }
            Inactive = true;
        }

        #endregion

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(HeartbeatThread));
    }
}
