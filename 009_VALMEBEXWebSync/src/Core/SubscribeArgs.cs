namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Subscribe command.
  /// </summary>
  public class SubscribeArgs : ClientChannelArgs<SubscribeCompleteArgs, SubscribeFailureArgs, SubscribeSuccessArgs>
    {
    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<SubscribeCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<SubscribeFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<SubscribeSuccessArgs> OnSuccess { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run when a message is received on the subscribed channel(s).
    /// </summary>
    public SingleCallback<ReceiveArgs> OnReceive { get; set; }


    /// <summary>
    /// RESERVED - Indicates whether the client should treat this command as a resubscribe after a reconnect.
    /// </summary>
    internal bool Resubscribe { get; set; }
    #endregion
    }
  }
