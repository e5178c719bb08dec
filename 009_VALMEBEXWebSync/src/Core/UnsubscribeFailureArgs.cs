namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for an Unsubscribe command that has failed.
  /// </summary>
  public class UnsubscribeFailureArgs : ClientFailureArgs
    {
    #region Properties
    #endregion
    }
  }
