namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Disconnect command that has succeeded.
  /// </summary>
  public class DisconnectSuccessArgs : ClientSuccessArgs
    {
    #region Properties
    #endregion
    }
  }
