namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Unbind command that has completed.
  /// </summary>
  public class UnbindCompleteArgs : ClientCompleteArgs
    {
    }
  }
