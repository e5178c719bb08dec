namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Bind command that has completed.
  /// </summary>
  public class BindCompleteArgs : ClientCompleteArgs
    {
    #region Properties
    /// <summary>
    /// RESERVED - Indicates whether the request failed because of a server state issue where the bind should be retried.
    /// </summary>
    public bool IsRebind { get; internal set; }
      
    #endregion
    }
  }
