using System.Threading;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information needed to send content to a server.
  /// </summary>
  public class SendContentArgs
    {
    #region Fields
    /// <summary>
    /// Guards access to the watchdog timer.
    /// </summary>
    private object WatchdogLock = new object();
    #endregion


    #region Constructors
    /// <summary>
    /// Creates a new instance with default settings.
    /// </summary>
    public SendContentArgs()
      {
      // The default timeout is 15000 ms (15 seconds); it is read when StartWatchdog builds the
      // timer, so changing it later does not affect a timer already running.
      Timeout = 15000;
      SupportCookielessAutoDetect = true;
      }
    #endregion


    #region Properties
    /// <summary>
    /// The object sending the content.
    /// </summary>
    public object Sender { get; set; }


    /// <summary>
    /// The content to write.
    /// </summary>
    public string WriteContent { get; set; }


    /// <summary>
    /// The content type of the content to write.
    /// </summary>
    public string WriteContentType { get; set; }


    /// <summary>
    /// The target URL.
    /// </summary>
    public string Url { get; set; }


    /// <summary>
    /// Indicates whether the request is sent synchronously.
    /// </summary>
    public bool Synchronous { get; set; }


    /// <summary>
    /// The number of retries.
    /// </summary>
    public int Retries { get; set; }


    /// <summary>
    /// The referrer of the request.
    /// </summary>
    public string Referrer { get; set; }


    /// <summary>
    /// Indicates whether cookieless auto-detection is supported.
    /// </summary>
    public bool SupportCookielessAutoDetect { get; set; }


    /// <summary>
    /// The callback to run when content is received.
    /// </summary>
    public SingleCallback<ReceiveContentArgs> Callback { get; set; }


    /// <summary>
    /// The callback to run when the request has been created.
    /// </summary>
    public SingleCallback<RequestCreatedArgs> OnRequestCreated { get; set; }


    /// <summary>
    /// The timeout in milliseconds.
    /// </summary>
    public int Timeout { get; set; }


    /// <summary>
    /// A custom state object.
    /// </summary>
    public object State { get; set; }


    /// <summary>
    /// The tick count when the request was started.
    /// </summary>
    public int StartTicks { get; set; }


    /// <summary>
    /// The timer watching the request for a timeout.
    /// </summary>
    public Timer Watchdog { get; internal set; }


    /// <summary>
    /// Indicates whether the watchdog was triggered manually.
    /// </summary>
    public bool WatchdogTriggeredManually { get; internal set; }
    #endregion


    #region Methods
    /// <summary>
    /// Starts the watchdog timer, replacing any existing one.
    /// </summary>
    /// <param name="callback">The callback to run when the timer elapses.</param>
    /// <param name="state">The state passed to the callback.</param>
    public void StartWatchdog(TimerCallback callback, object state)
      {
      // The flag is reset before the lock is taken, so a concurrent TriggerWatchdog that sets it
      // just after this line may still leave it true for the new timer.
      WatchdogTriggeredManually = false;
      lock (WatchdogLock)
        {
        // Disposing the old timer first keeps only one watchdog alive per request; otherwise a
        // stale timer could still fire its callback after a restart.
        if (Watchdog != null)
          { Watchdog.Dispose(); }
        // The period is Infinite, so the timer fires once after Timeout milliseconds and never
        // repeats.
        Watchdog = new Timer(callback, state, Timeout, System.Threading.Timeout.Infinite);
        }
      }


    /// <summary>
    /// Stops and disposes the watchdog timer.
    /// </summary>
    public void StopWatchdog()
      {
      lock (WatchdogLock)
        {
        if (Watchdog != null)
          {
          // Disarming the timer before Dispose stops any pending due time; a callback already
          // queued on the thread pool may still run.
          Watchdog.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
          Watchdog.Dispose();
          // Setting the field to null lets StopWatchdog and TriggerWatchdog be called again
          // safely, since both treat null as "no timer".
          Watchdog = null;
          }
        }
      }


    /// <summary>
    /// Fires the watchdog timer immediately.
    /// </summary>
    public void TriggerWatchdog()
      {
      lock (WatchdogLock)
        {
        if (Watchdog != null)
          {
          // The flag is set before the timer is re-armed, so the callback can tell a manual
          // trigger from a real timeout.
          WatchdogTriggeredManually = true;
          // A due time of 0 makes the callback run at once on a thread-pool thread; it does not
          // run on the calling thread.
          Watchdog.Change(0, System.Threading.Timeout.Infinite);
          }
        }
      }
    #endregion
    }
  }
