namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Connect command that has succeeded.
  /// </summary>
  public class ConnectSuccessArgs : ClientSuccessArgs
    {
    #region Properties
    /// <summary>
    /// Indicates whether the connection process was a reconnect or an initial connection.
    /// </summary>
    public bool IsReconnect { get; internal set; }

    #endregion
    }
  }
