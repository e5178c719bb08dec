namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Disconnect command that has failed.
  /// </summary>
  public class DisconnectFailureArgs : ClientFailureArgs
    {
    #region Properties
    #endregion
    }
  }
