namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for an Unsubscribe command.
  /// </summary>
  public class UnsubscribeArgs : ClientChannelArgs<UnsubscribeCompleteArgs, UnsubscribeFailureArgs, UnsubscribeSuccessArgs>
    {
    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<UnsubscribeCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<UnsubscribeFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<UnsubscribeSuccessArgs> OnSuccess { get; set; }
    #endregion
    }
  }
