using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a publish that has succeeded.
  /// </summary>
  public class PublishSuccessArgs : ClientSuccessArgs
    {
    #region Fields
    /// <summary>
    /// The message that was published.
    /// </summary>
    private string _DataJson;
    #endregion


    #region Properties
    /// <summary>
    /// The channel that the message was published to.
    /// </summary>
    public string Channel { get; set; }


    /// <summary>
    /// The message that was published [JSON].
    /// </summary>
    public string DataJson
      {
      get { return _DataJson; }
      set
        {
        // The same rule as PublishArgs: null is allowed, and any other value must parse as JSON or
        // the setter throws.
        if(value != null && !BaseSerializer.IsValidJson(value))
          { throw new ArgumentException("The value is not valid JSON."); }

        _DataJson = value;
        }
      }

    #endregion
    }
  }
