namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Bind command that has failed.
  /// </summary>
  public class BindFailureArgs : ClientFailureArgs
    {
    #region Properties
    /// <summary>
    /// RESERVED - Indicates whether a rebind is needed.
    /// </summary>
    public bool IsRebind { get; internal set; }
    #endregion
    }
  }
