namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Subscribe command that has failed.
  /// </summary>
  public class SubscribeFailureArgs : ClientFailureArgs
    {
    #region Properties
    /// <summary>
    /// Indicates whether the request was a resubscribe after a reconnect.
    /// </summary>
    public bool IsResubscribe { get; internal set; }
    #endregion
    }
  }
