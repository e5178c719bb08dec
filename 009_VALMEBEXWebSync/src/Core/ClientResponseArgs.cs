using System;
using System.Linq;
using System.Security;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the response information received by a client.
  /// </summary>
  internal class ClientResponseArgs
    {
    #region Fields
    /// <summary>
    /// The responses received from the server.
    /// </summary>
    private Message[] _Responses;
    #endregion


    #region Properties
    /// <summary>
    /// The most recent response message received from the server.
    /// </summary>
    public Message Response
      {
      get
        {
        // Both null and an empty array read back as null, so callers cannot tell "no responses"
        // from "not set" through this property.
        if (_Responses == null || _Responses.Length == 0) { return null; }
        return _Responses[0];
        }
      set
        {
        // Assigning null clears the whole set, not just the first entry; a non-null value replaces
        // any earlier batch with a one-element array.
        if (value == null) { _Responses = null; return; }
        _Responses = new Message[] { value };
        }
      }


    /// <summary>
    /// The set of response messages received from the server.
    /// </summary>
    /// <remarks>The responses are sent in the same order as the requests were received.</remarks>
    public Message[] Responses
      {
      get { return _Responses; }
      // The array is stored as given, without a copy, so later changes by the caller show through
      // Response and Responses.
      set { _Responses = value; }
      }


    /// <summary>
    /// The length of time it took for the response to travel from the server to the client.
    /// </summary>
    public int Latency { get; set; }


    /// <summary>
    /// The exception that occurred that caused the failure, if any.
    /// </summary>
    public Exception Exception { get; set; }


    /// <summary>
    /// The Command-defined state object provided in the original call to Client.Send.
    /// </summary>
    public object State { get; set; }


    /// <summary>
    /// The SendContentArgs for the http request.
    /// </summary>
    public SendContentArgs SendArgs { get; set; }
    #endregion
    }
  }
