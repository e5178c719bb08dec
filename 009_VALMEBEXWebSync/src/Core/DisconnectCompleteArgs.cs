namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Disconnect command that has completed.
  /// </summary>
  public class DisconnectCompleteArgs : ClientCompleteArgs
    {
    }
  }
