namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Unbind command that has failed.
  /// </summary>
  public class UnbindFailureArgs : ClientFailureArgs
    {
    }
  }
