using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Bind command that has succeeded.
  /// </summary>
  public class BindSuccessArgs : ClientSuccessArgs
    {
    #region Fields
    /// <summary>
    /// The records that were bound.
    /// </summary>
    private Record[] _Records;
    #endregion


    #region Properties
    /// <summary>
    /// The record that was bound.
    /// </summary>
    public Record Record
      {
      get
        {
        // Both null and empty read back as null.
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

        // A record with no key is rejected, the same rule BindArgs applies to input.
        if (String.IsNullOrEmpty(value.Key))
          { throw new ArgumentException("Records must have a key."); }
        _Records = new Record[] { value };
        }
      }


    /// <summary>
    /// The set of records that were bound.
    /// </summary>
    public Record[] Records
      {
      get { return _Records; }
      set 
        {
        // All elements are validated before the assignment, so a failure leaves the previous
        // records unchanged.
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

        // The array is kept by reference; later changes by the caller to its elements are not
        // checked again.
        _Records = value; 
        }
      }


    /// <summary>
    /// RESERVED - Indicates whether a rebind is needed.
    /// </summary>
    public bool IsRebind { get; internal set; }
    #endregion
    }
  }
