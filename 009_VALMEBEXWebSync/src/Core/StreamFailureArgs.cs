namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information associated with a stream failure.
  /// </summary>
  public class StreamFailureArgs : ClientFailureArgs
    {
    #region Properties
    /// <summary>
    /// Indicates whether the client will attempt to reconnect.
    /// </summary>
    public bool WillReconnect { get; internal set; }
     #endregion
    }
  }
