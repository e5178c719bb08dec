using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a publish command.
  /// </summary>
  public class PublishArgs : ClientInputArgs<PublishCompleteArgs, PublishFailureArgs, PublishSuccessArgs>
    {
    #region Fields
    /// <summary>
    /// The channel to publish to.
    /// </summary>
    private string _Channel;


    /// <summary>
    /// The data to publish.
    /// </summary>
    private string _DataJson;
    #endregion


    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<PublishCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<PublishFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<PublishSuccessArgs> OnSuccess { get; set; }


    /// <summary>
    /// The channel to publish to.
    /// </summary>
    public string Channel 
      {
      get { return _Channel; } 
      set
        {
        // A null channel is rejected outright, so a publish cannot be sent without a channel.
        if (value == null) { throw new ArgumentNullException(); }
        // Only the leading slash is checked; for example "/chat" is accepted and "chat" throws.
        if (!value.StartsWith("/")) { throw new ArgumentException("Channels must start with a forward slash (/)."); }

        _Channel = value;
        }
      }


    /// <summary>
    /// The data to publish.
    /// </summary>
    public string DataJson
      {
      get { return _DataJson; }
      set
        {
        // Null means no data and skips the check; any other value must be valid JSON or the old
        // value is kept.
        if (value != null && !BaseSerializer.IsValidJson(value))
          { throw new ArgumentException("The value is not valid JSON."); }

        _DataJson = value;
        }
      }
    #endregion
    }
  }
