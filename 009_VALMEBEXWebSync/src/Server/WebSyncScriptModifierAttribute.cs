namespace VALMEBEX.WebSync.Server
{
  using System;
  using VALMEBEX.WebSync.Core;

  /// <summary>
  /// Use to instruct WebSync to fire the methods with this attribute when the specific type of script is being fired, e.g. when the WebSync client is being retrieved (through the built-in handler or the SessionClientHandler)
  /// </summary>
  public sealed class WebSyncScriptModifierAttribute : Attribute
  {
    #region [ Constructors and Destructors ]

    /// <summary>
    /// Initializes a new instance of the <see cref="WebSyncScriptModifierAttribute"/> class with a default priority.
    /// </summary>
    /// <param name="scriptType">The type of script to be fired against.</param>
    public WebSyncScriptModifierAttribute(ScriptType scriptType)
      : this(scriptType, 2147483647)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebSyncScriptModifierAttribute"/> class with a given priority.
    /// </summary>
    /// <param name="scriptType">The type of script to be fired against.</param>
    /// <param name="priority">The priority the method invoked should be called at (i.e. if multiple methods are to be fired, they will be fired in order of priority). Default priority is 2147483647. Set to 0 for highest priority.</param>
    public WebSyncScriptModifierAttribute(ScriptType scriptType, UInt32 priority)
      : base()
    {
      // The script type is matched against the requested type bitwise, so a combined value fires
      // for each type it contains.
      ScriptType = scriptType;
      // Lower values run first. Priority is unsigned, so the default 2147483647 is not the
      // maximum, and larger values run after default-priority modifiers.
      Priority = priority;
    }

    #endregion

    #region [ Public Properties ]

    /// <summary>
    /// Gets or sets the type of script to be fired against.
    /// </summary>
    public ScriptType ScriptType { get; set; }

    /// <summary>
    /// Gets or sets the priority the method invoked should be called at (i.e. if multiple methods are to be fired, they will be fired in order of priority). Default priority is 2147483647. Set to 0 for highest priority.
    /// </summary>
    public UInt32 Priority { get; set; }

    #endregion
  }
}
