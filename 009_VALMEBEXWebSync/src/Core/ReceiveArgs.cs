using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information available for a message received by the client.
  /// </summary>
  public class ReceiveArgs : ClientSuccessArgs
    {
    #region Fields
    /// <summary>
    /// The message that was received.
    /// </summary>
    private string _DataJson;
    #endregion


    #region Properties
    /// <summary>
    /// The channel the message was sent on.
    /// </summary>
    public string Channel { get; set; }


    /// <summary>
    /// The message that was received [JSON].
    /// </summary>
    public string DataJson
      {
      get { return _DataJson; }
      set
        {
        // Null is allowed and means no data; any other value must parse as JSON or the setter
        // throws and leaves the old value in place.
        if(value != null && !BaseSerializer.IsValidJson(value))
          { throw new ArgumentException("The value is not valid JSON."); }

        _DataJson = value;
        }
      }


    /// <summary>
    /// [WebSync DX Only] The publishing client.
    /// </summary>
    public PublishingClient PublishingClient 
      { 
        // This is read from the message extensions on every access, so each get builds a new
        // object rather than returning a stored one.
        get { return PublishingClient.FromJson(this.Extensions.GetValueJson(PublishingClientExtensionName)); }
        // A null value throws here, because ToJson is called on it.
        set { this.Extensions.SetValueJson(PublishingClientExtensionName, value.ToJson()); }
       }
    #endregion
    }
  }
