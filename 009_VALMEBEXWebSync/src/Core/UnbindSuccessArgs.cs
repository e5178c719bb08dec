using System;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// Contains the information for a Unbind command that has succeeded.
  /// </summary>
  public class UnbindSuccessArgs : ClientSuccessArgs
    {
    #region Fields
    /// <summary>
    /// The records that were unbound.
    /// </summary>
    private Record[] _Records;
    #endregion


    #region Properties
    /// <summary>
    /// The record that was unbound.
    /// </summary>
    public Record Record
      {
      get
        {
        // Null and empty both read back as null.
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

        // Only non-null values reach this key check; null clears the set instead.
        if (String.IsNullOrEmpty(value.Key))
          { throw new ArgumentException("Records must have a key."); }
        _Records = new Record[] { value };
        }
      }


    /// <summary>
    /// The set of records that were unbound.
    /// </summary>
    public Record[] Records
      {
      get { return _Records; }
      set 
        {
        // Every element is validated before storing, so an invalid array leaves the previous
        // records in place.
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

        // Null clears the set; a non-null array is kept by reference.
        _Records = value; 
        }
      }
    #endregion
    }
  }
