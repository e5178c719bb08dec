using System;

namespace VALMEBEX.WebSync.Core {
    /// <summary>
    /// An individual record value.
    /// </summary>
    [Serializable]
    public class Record {
        
        #region Constructors

        /// <summary>
        /// The default no argument constructor.
        /// </summary>
        public Record() {}        
        /// <summary>
        /// Initialises a blank record, with only a key (null value).
        /// </summary>
        /// <param name="key">The record key.</param>
        public Record(string key) : this(key, null) {}
        /// <summary>
        /// Initializes a record with a key, and JSON encoded value.
        /// </summary>
        /// <param name="key">The record key.</param>
        /// <param name="valueJson">The JSON encoded value for the record. May be null to remove records value.</param>
        public Record(string key, string valueJson) : this(key, valueJson, null) {}
        /// <summary>
        /// Initializes a record with a key, and JSON encoded value, and optionally used privately.
        /// </summary>
        /// <param name="key">The record key.</param>
        /// <param name="valueJson">The JSON encoded value for the record. May be null to remove records value.</param>
        /// <param name="priv">True to make the value private, i.e. not considered in channel presence; false, or don't specify for regular (globally visible) record.</param>
        public Record(string key, string valueJson, bool? priv) {
            Key = key;
            ValueJson = valueJson;
            Private = priv;
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// The unique record key.
        /// </summary>
        public string Key {
            get; set;
        }

        private bool? _Private;
        /// <summary>
        /// True to make the value private, i.e. not considered in channel presence; false, or don't specify for regular (globally visible) record.
        /// </summary>
        public bool? Private {
            get {
                return _Private;
            }
            set {
                _Private = value;
            }
        }

        private string _ValueJson;
        /// <summary>
        /// The JSON encoded value for the record. May be null to remove records value.
        /// </summary>
        /// <exception cref="ArgumentException">If the value is not valid JSON.</exception>
        public string ValueJson {
            get {
                return _ValueJson;
            }
            set {
                // Null skips the check so that a record can carry no value; anything else must
                // parse as JSON, so the constructor and FromBayeux throw ArgumentException on bad
                // input.
                if (value != null && !BaseSerializer.IsValidJson(value)) {
                    throw new ArgumentException("The value is not valid JSON.");
                }
                _ValueJson = value;
            } 
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Serializes this record.
        /// </summary>
        /// <returns>The serialized JSON.</returns>
        public string ToJson() {
            return ToJson(this);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Serializes the specified record.
        /// </summary>
        /// <param name="record">The record to serialize.</param>
        /// <returns>The record serialized as JSON.</returns>
        public static string ToJson(Record record) {
            var bayeuxRecord = ToBayeux(record);
            return BayeuxRecord.ToJson(bayeuxRecord);
        }

        /// <summary>
        /// Serializes the specified JSON back in to a Record.
        /// </summary>
        /// <param name="recordJson">The record JSON.</param>
        /// <returns>The record.</returns>
        public static Record FromJson(string recordJson) {
            // The parsed value is checked again by the ValueJson setter and throws
            // ArgumentException if it is not valid JSON.
            return FromBayeux(BayeuxRecord.FromJson(recordJson));
        }

        /// <summary>
        /// Serializes the records list to JSON.
        /// </summary>
        /// <param name="records">The records to seriailze.</param>
        /// <returns>The records serialized as JSON.</returns>
        public static string ToJsonMultiple(Record[] records) {
            return BayeuxRecord.ToJsonMultiple(ToBayeuxMultiple(records));
        }

        /// <summary>
        /// Deserializes JSON back in to records array.
        /// </summary>
        /// <param name="recordJsons">The records serialized as JSON</param>
        /// <returns>The records.</returns>
        public static Record[] FromJsonMultiple(string recordJsons) {
            return FromBayeuxMultiple(BayeuxRecord.FromJsonMultiple(recordJsons));
        }

        #region Internal Methods

        /// <summary>
        /// Converts an active record to a Bayeux version of the record.
        /// </summary>
        /// <param name="record">The active record.</param>
        /// <returns>The Bayeux record.</returns>
        internal static BayeuxRecord ToBayeux(Record record) {
            // A null record throws NullReferenceException here, and so do ToJson and
            // ToJsonMultiple when given one.
            return new BayeuxRecord {
                Key = record.Key,
                Value = record.ValueJson,
                Private = record.Private
            };
        }

        /// <summary>
        /// Converts an Bayeux version of a record to an active version.
        /// </summary>
        /// <param name="bayeuxRecord">The Bayeux record.</param>
        /// <returns>The active record.</returns>
        internal static Record FromBayeux(BayeuxRecord bayeuxRecord) {
            return new Record {
                Key = bayeuxRecord.Key,
                ValueJson = bayeuxRecord.Value,
                Private = bayeuxRecord.Private
            };
        }

        /// <summary>
        /// Converts active records array to a Bayeux version of the records array.
        /// </summary>
        /// <param name="records">The active records.</param>
        /// <returns>The Bayeux records.</returns>
        internal static BayeuxRecord[] ToBayeuxMultiple(Record[] records) {
            // Keeps the input order. An empty array gives an empty array, while a null array or a
            // null element throws NullReferenceException.
            var result = new BayeuxRecord[records.Length];
            for (int i = 0; i < records.Length; i++) {
                result[i] = ToBayeux(records[i]);
            }
            return result;
        }

        /// <summary>
        /// Converts an Bayeux version of a array of records to an active version.
        /// </summary>
        /// <param name="bayeuxRecords">The Bayeux records.</param>
        /// <returns>The active records.</returns>
        internal static Record[] FromBayeuxMultiple(BayeuxRecord[] bayeuxRecords) {
            // Each element goes through the ValueJson setter, so one invalid value fails the whole
            // array with ArgumentException.
            var result = new Record[bayeuxRecords.Length];
            for (int i = 0; i < bayeuxRecords.Length; i++) {
                result[i] = FromBayeux(bayeuxRecords[i]);
            }
            return result;
        }

        #endregion

        #endregion

        #region Standard Overrides

        /// <summary>
        /// Uses the same three fields as ==, so equal records hash alike. Every property is
        /// settable, so a record must not change while it sits in a hash-keyed collection.
        /// </summary>
        public override int GetHashCode() {
            // A null Private hashes as 0, so a record with all fields null hashes to 17 * 23 + 0 =
            // 391.
            int hash = 17;
            if (Key != null) {
                hash = hash * 23 + Key.GetHashCode();
            }
            if (ValueJson != null) {
                hash = hash * 23 + ValueJson.GetHashCode();
            }
            hash = hash * 23 + Private.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj) {
            Record otherRec = obj as Record;
            // A null or non-Record argument becomes null here, and since this is never null the
            // comparison then returns false.
            return (otherRec == this);
        }

        public static bool operator ==(Record r1, Record r2) {
            // NB: The code checks for nulls, hence the weird object casts
            if (Object.ReferenceEquals(r1, r2)) return true;            
            if ((object)r1 == null && (object)r2 == null) return true;
            // The object casts keep these null checks from calling this operator again.
            if ((object)r1 == null || (object)r2 == null) return false;
            // Both values must be null to match. This also keeps Equals from being called on a
            // null value below.
            if (r1.ValueJson == null || r2.ValueJson == null) {
                // Private compares as a nullable, so null and false differ even though both mean a
                // regular record.
                return (string.Equals(r1.Key, r2.Key) && r1.Private.Equals(r2.Private) && r1.ValueJson == null && r2.ValueJson == null);
            }
            return (
                string.Equals(r1.Key, r2.Key) &&
                r1.Private.Equals(r2.Private) &&
                r1.ValueJson.Equals(r2.ValueJson)
            );
        }

        public static bool operator !=(Record r1, Record r2) {
            return !(r1 == r2);
        }

        #endregion

    }
}
