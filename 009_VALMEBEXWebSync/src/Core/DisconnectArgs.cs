namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Disconnect command.
  /// </summary>
  public class DisconnectArgs : ClientInputArgs<DisconnectCompleteArgs, DisconnectFailureArgs, DisconnectSuccessArgs>
    {
    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<DisconnectCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<DisconnectFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<DisconnectSuccessArgs> OnSuccess { get; set; }
    #endregion
    }
  }
