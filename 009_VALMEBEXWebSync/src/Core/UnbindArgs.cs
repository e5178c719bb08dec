using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// [WebSync DX Only] Contains the information for a Unbind command.
  /// </summary>
  public class UnbindArgs : ClientInputArgs<UnbindCompleteArgs, UnbindFailureArgs, UnbindSuccessArgs>
    {
    #region Fields
    /// <summary>
    /// The record to unbind.
    /// </summary>
    private Record _Record;


    /// <summary>
    /// The records to unbind.
    /// </summary>
    private Record[] _Records;
    #endregion


    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<UnbindCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<UnbindFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<UnbindSuccessArgs> OnSuccess { get; set; }


    /// <summary>
    /// The record to unbind.
    /// </summary>
    public Record Record 
      {
      get
        {
        // When Records is empty, the getter falls back to _Record, which Record's setter always
        // keeps in step with the first entry.
        if (Records == null || Records.Length == 0)
          { return _Record; } 
        return Records[0]; 
        }
      set
        {
        // Unlike BindArgs, null cannot be used to clear the set; both setters here throw on null.
        if (value == null)
          { throw new ArgumentNullException(); }

        if (String.IsNullOrEmpty(value.Key))
          { throw new ArgumentException("Records must have a key."); }

        // _Record is set before Records, so if the Records setter throws on a bad array, _Record
        // already holds the new value.
        _Record = value;
        Records = new Record [] { _Record };
        }
      }


    /// <summary>
    /// The records to unbind.
    /// </summary>
    public Record[] Records
      {
      get { return _Records; }
      set
        {
        // An array is required here, but an empty array is accepted and makes Record fall back to
        // _Record.
        if (value == null)
          { throw new ArgumentNullException(); }

        foreach (var record in value)
          {
          if (record == null)
            { throw new ArgumentNullException(); }

          if (String.IsNullOrEmpty(record.Key))
            { throw new ArgumentException("Records must have a key."); }
          }

        _Records = value;
        }
      }
    #endregion
    }
  }
