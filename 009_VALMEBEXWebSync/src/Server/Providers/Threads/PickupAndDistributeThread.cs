/*
 * Calls StickyPullProvider.PickupAndDistribute on a background thread, starting immediately and
 * then every DistributeInterval milliseconds; exceptions are logged and the loop continues.
 */
using System;
using System.Threading;

namespace VALMEBEX.WebSync.Server.Providers.Threads
{
    internal class PickupAndDistributeThread
    {
        #region Variables

        private StickyPullProvider StickyPullProvider;

        // Default to an inactive status.
        private volatile bool Inactive = false;
        private volatile bool ShuttingDown = false;

        // Configure the loop.
        private int PickupAndDistributeInterval = Config.Current.Server.DistributeInterval;

        // The thread variable.
        private Thread Thread;

        #endregion

        public PickupAndDistributeThread(StickyPullProvider stickyPullProvider)
        {
            StickyPullProvider = stickyPullProvider;

            // Fire up the loop in another thread.
            Log.Info("Starting pickup-and-distribute thread.");
            Thread = new Thread(Loop);
            Thread.IsBackground = true;
            Thread.Start();
        }

        #region Internal methods

        /// <summary>
        /// Sets the stop flag and waits until the loop is sleeping or finished; it does not join
        /// the thread.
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
                    StickyPullProvider.PickupAndDistribute();
                }
                catch (Exception e)
                {
                    Log.Error("Unknown error in pickup-and-distribute thread.", e);
                }

                // Marking Inactive only around the sleep keeps Shutdown from returning while a
                // pickup-and-distribute pass is running.
                Inactive = true;
                Thread.Sleep(PickupAndDistributeInterval);
                Inactive = false;
            }
            Inactive = true;
        }

        #endregion

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(PickupAndDistributeThread));
    }
}
