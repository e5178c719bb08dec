namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a publish that has completed.
  /// </summary>
  public class PublishCompleteArgs : ClientCompleteArgs
    {
    #region Properties
    #endregion
    }
  }
