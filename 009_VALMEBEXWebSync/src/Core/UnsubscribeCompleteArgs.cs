namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for an Unsubscribe command that has completed.
  /// </summary>
  public class UnsubscribeCompleteArgs : ClientCompleteArgs
    {
    #region Properties
    #endregion
    }
  }
