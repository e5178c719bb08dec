namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for an Unsubscribe command that has succeeded.
  /// </summary>
  public class UnsubscribeSuccessArgs : ClientSuccessArgs
    {
    #region Properties
    /// <summary>
    /// The channels reported by the server.
    /// </summary>
    public string[] Channels { get; internal set; }
    #endregion
    }
  }
