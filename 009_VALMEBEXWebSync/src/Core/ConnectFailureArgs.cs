namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Connect command that has failed.
  /// </summary>
  public class ConnectFailureArgs : ClientFailureArgs
    {
    #region Properties
    /// <summary>
    /// Indicates whether the client should automatically reconnect on stream failure.
    /// </summary>
    public bool Reconnect { get; set; }


    /// <summary>
    /// Indicates whether the connection process was a reconnect or an initial connection.
    /// </summary>
    public bool IsReconnect { get; internal set; }
    #endregion
    }
  }
