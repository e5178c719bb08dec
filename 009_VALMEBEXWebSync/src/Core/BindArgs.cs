using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// [WebSync DX Only] Contains the information for a Bind command.
  /// </summary>
  public class BindArgs : ClientInputArgs<BindCompleteArgs, BindFailureArgs, BindSuccessArgs>
    {
    #region Fields
    /// <summary>
    /// The set of records to bind.
    /// </summary>
    private Record[] _Records;
    #endregion


    #region Properties
    /// <summary>
    /// OPTIONAL - A callback to be run if a request completes successfully (passed by reference).
    /// </summary>
    public override SingleCallback<BindCompleteArgs> OnComplete { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request fails.
    /// </summary>
    public override SingleCallback<BindFailureArgs> OnFailure { get; set; }


    /// <summary>
    /// OPTIONAL - A callback to be run if a request succeeds.
    /// </summary>
    public override SingleCallback<BindSuccessArgs> OnSuccess { get; set; }


    /// <summary>
    /// The record to bind.
    /// </summary>
    public Record Record
      {
      get
        {
        // An empty array reads as null, the same as an unset one.
        if (_Records == null || _Records.Length == 0)
          { return null; }
        return _Records[0];
        }
      set 
        {
        if (value == null)
          {
          _Records = null;
          return;
          }

        // The key is checked only for non-null values; assigning null clears all records without
        // validation.
        if (String.IsNullOrEmpty(value.Key))
          { throw new ArgumentException("Records must have a key."); }
        _Records = new Record[] { value };
        }
      }

      
    /// <summary>
    /// The set of records to bind.
    /// </summary>
    public Record[] Records
      {
      get { return _Records; }
      set 
        {
        // Every element is checked before anything is stored, so a bad element leaves the previous
        // records untouched.
        if (value != null)
          {
          foreach (var record in value)
            {
            if (record == null)
              { throw new ArgumentNullException(); }

            if (String.IsNullOrEmpty(record.Key))
              { throw new ArgumentException("Records must have a key."); }
            }
          }

        // Null is accepted here and clears the set; a non-null array is kept by reference, not
        // copied.
        _Records = value; 
        }
      }

    
    /// <summary>
    /// RESERVED - Indicates whether the client should treat this command as a rebind for when a command was unsuccessful on a WebSync server with state.
    /// </summary>
    internal bool Rebind { get; set; }
    #endregion
    }
  }
