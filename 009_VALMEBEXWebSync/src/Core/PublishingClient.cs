/*
 * Holds a client's identifier and an optional set of bound records. It offers null-tolerant
 * lookups of a record, or its JSON value, by key, and converts to and from JSON through
 * Serializer. Assigning the identifier flags the object dirty through the inherited IsDirty state.
 */
using System;

namespace VALMEBEX.WebSync.Core
{
    public class PublishingClient : Serializable
    {
        # region Private Fields (1) 

        private string _Id;

        # endregion Private Fields 
        
        # region Constructors (3) 

        public PublishingClient()
        {
          
        }

        /// <summary>
        /// Chains to the two-argument constructor with null bound records, so every lookup on this
        /// instance returns null.
        /// </summary>
        public PublishingClient(string id) : this(id, null)
        {

        }

        public PublishingClient(string id, BoundRecords boundRecords)
        {
            // Goes through the Id setter, so a client built with an id starts with IsDirty true;
            // the parameterless constructor skips this.
            Id = id;
            this.BoundRecords = boundRecords;
        }

        # endregion Constructors 

        # region Public Properties (1) 

        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
                // Set on every assignment, even when the new value equals the old one.
                IsDirty = true;
            }
        }

        # endregion Public Properties 

        # region Internal Properties (1) 

        internal BoundRecords BoundRecords { get; set; }

        # endregion Internal Properties 

        # region Public Methods (6) 

        public Record GetBoundRecord(string key)
        {
            if (this.BoundRecords == null)
            {
                return null;
            }
            return this.BoundRecords.GetRecord(key);
        }

        /// <summary>
        /// Returns null both when BoundRecords is null and when the key has no record, so callers
        /// cannot tell these cases apart.
        /// </summary>
        public string GetBoundValueJson(string key)
        {
            Record rec = GetBoundRecord(key);
            if (rec == null)
            {
                return null;
            }
            return rec.ValueJson;
        }

        public BoundRecords GetBoundRecords()
        {
            if (this.BoundRecords == null)
            {
                return null;
            }
            // Hands out the result of Clone rather than the held instance.
            return this.BoundRecords.Clone();
        }

        public string ToJson()
        {
            return ToJson(this);
        }

        public static string ToJson(PublishingClient publishingClient)
        {
            return Serializer.SerializePublishingClient(publishingClient);
        }

        public static PublishingClient FromJson(string publishingClientJson)
        {
            return Serializer.DeserializePublishingClient(publishingClientJson);
        }

        # endregion Public Methods 
    }
}
