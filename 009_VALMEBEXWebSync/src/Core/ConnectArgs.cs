namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for connecting to a server.
  /// </summary>
  public class ConnectArgs : ClientInputArgs<ConnectCompleteArgs, ConnectFailureArgs, ConnectSuccessArgs>
    {
    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<ConnectCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<ConnectFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<ConnectSuccessArgs> OnSuccess { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if the stream fails.
    /// </summary>
    public SingleCallback<StreamFailureArgs> OnStreamFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a message is received from the server that is not associated with a subscription or another request.
    /// </summary>
    public SingleCallback<ReceiveArgs> OnUnhandledReceive { get; set; }


    /// <summary>
    /// OPTIONAL - Indicates whether the connection should attempt to avoid a disconnect due to inactivity.  True indicates it should; False indicates it should not.
    /// </summary>
    public bool StayConnected { get; set; }


    /// <summary>
    /// OPTIONAL - Indicates whether the connection should be repeated in the event of a stream failure.  True indicates it should; False indicates it should not.
    /// </summary>
    public bool RepeatOnStreamFailures { get; set; }



    /// <summary>
    /// RESERVED - Indicates whether the client should automatically reconnect on failure.
    /// </summary>
    internal bool Reconnect { get; set; }
    #endregion
    }
  }
