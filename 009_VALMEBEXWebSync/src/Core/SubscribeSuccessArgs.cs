namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Subscribe command that has succeeded.
  /// </summary>
  public class SubscribeSuccessArgs : ClientSuccessArgs
    {
    #region Properties
    /// <summary>
    /// The channels reported by the server.
    /// </summary>
    public string[] Channels { get; internal set; }

    /// <summary>
    /// Indicates whether the request was a resubscribe after a reconnect.
    /// </summary>
    public bool IsResubscribe { get; internal set; }
    #endregion
    }
  }
