namespace VALMEBEX.WebSync.Server
{
  using System.Web;

  /// <summary>
  /// The arguments describing the script being modified.
  /// </summary>
  public class WebSyncScriptModifierArgs
  {
    #region [ Constructors and Destructors ]

    /// <summary>
    /// Initializes a new instance of the <see cref="WebSyncScriptModifierArgs"/> class.
    /// </summary>
    public WebSyncScriptModifierArgs()
    {

    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// The body of the script being fired against (such as the source of the client).
    /// </summary>
    public string Body
    {
      // Modifiers may replace Body. A null left here becomes an empty string after all modifiers
      // have run.
      get;
      set;
    }

    /// <summary>
    /// The header of the script being fired against (such as a Multi-line comment of the version of the client, or the version of the client and the content of the body are separated into multiple pages).
    /// </summary>
    public string Header
    {
      get;
      set;
    }

    /// <summary>
    /// The HTTP request object used to generate the file pushed to clients.
    /// </summary>
    public HttpRequestBase HttpRequest
    {
      // Set by the server before any modifier runs, and not settable outside this assembly.
      get;
      internal set;
    }
    #endregion
  }
}
