namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a publish that has failed.
  /// </summary>
  public class PublishFailureArgs : ClientFailureArgs
    {
    #region Properties
    #endregion
    }
  }
