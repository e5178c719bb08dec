// Stand-in for the table part of the old 1.x Azure storage client (Microsoft.WindowsAzure.StorageClient), which
// no registry serves. Azure Table storage is a cloud service: here each account's tables are kept in memory,
// shared by every context and table client of the process that names the same base address. A context queries
// the rows with LINQ and, like the data-service context it stands in for, tracks the entities it is given and
// writes them on SaveChanges; only an entity's public read/write properties are stored, as on the wire.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;
using System.Reflection;

namespace Microsoft.WindowsAzure.StorageClient
{
    public abstract class TableServiceEntity
    {
        public virtual string PartitionKey { get; set; }
        public virtual string RowKey { get; set; }
    }

    /// <summary>
    /// How failed requests are retried; the in-memory tables only fail on a conflict or a missing row or
    /// table, which are not retried.
    /// </summary>
    public class RetryPolicy
    {
    }

    public static class RetryPolicies
    {
        public static RetryPolicy Retry(int retryCount, TimeSpan intervalBetweenRetries)
        {
            return new RetryPolicy();
        }
    }

    /// <summary>
    /// The tables of every account: rows by partition and row key, each row its property values by name.
    /// </summary>
    internal static class TableStore
    {
        private static readonly Dictionary<string, Dictionary<Tuple<string, string>, Dictionary<string, object>>> Tables =
            new Dictionary<string, Dictionary<Tuple<string, string>, Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);

        internal static object Sync
        {
            get { return Tables; }
        }

        /// <summary>
        /// Returns true when the table is created by this call.
        /// </summary>
        internal static bool Create(Uri baseUri, string tableName)
        {
            lock (Sync)
            {
                if (Tables.ContainsKey(baseUri.AbsoluteUri + tableName))
                    return false;
                Tables.Add(baseUri.AbsoluteUri + tableName, new Dictionary<Tuple<string, string>, Dictionary<string, object>>());
                return true;
            }
        }

        /// <summary>
        /// Call under lock (Sync).
        /// </summary>
        internal static Dictionary<Tuple<string, string>, Dictionary<string, object>> Get(Uri baseUri, string tableName)
        {
            Dictionary<Tuple<string, string>, Dictionary<string, object>> table;
            if (!Tables.TryGetValue(baseUri.AbsoluteUri + tableName, out table))
                throw new InvalidOperationException("TableNotFound: " + tableName);
            return table;
        }

        internal static IEnumerable<PropertyInfo> StoredProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0);
        }
    }

    public class CloudTableClient
    {
        private readonly Uri baseUri;

        public CloudTableClient(string baseAddress, StorageCredentials credentials)
        {
            baseUri = new Uri(baseAddress);
        }

        public bool CreateTableIfNotExist(string tableName)
        {
            return TableStore.Create(baseUri, tableName);
        }
    }

    public class TableServiceContext
    {
        private enum EntityState { Unchanged, Added, Modified, Deleted }

        private class TrackedEntity
        {
            public string TableName;
            public TableServiceEntity Entity;
            public EntityState State;
        }

        private readonly List<TrackedEntity> tracked = new List<TrackedEntity>();

        public TableServiceContext(string baseAddress, StorageCredentials credentials)
        {
            BaseUri = new Uri(baseAddress);
            StorageCredentials = credentials;
        }

        public Uri BaseUri { get; private set; }
        public StorageCredentials StorageCredentials { get; private set; }
        public RetryPolicy RetryPolicy { get; set; }

        /// <summary>
        /// Maps the entity type name of a row to the type it is read into.
        /// </summary>
        public Func<string, Type> ResolveType { get; set; }

        /// <summary>
        /// The rows are read when the query runs, ordered by partition and row key as the service returns them.
        /// </summary>
        public IQueryable<T> CreateQuery<T>(string entitySetName)
        {
            return Read<T>(entitySetName).AsQueryable();
        }

        private IEnumerable<T> Read<T>(string tableName)
        {
            List<Dictionary<string, object>> rows;
            lock (TableStore.Sync)
            {
                rows = TableStore.Get(BaseUri, tableName)
                    .OrderBy(r => r.Key.Item1, StringComparer.Ordinal).ThenBy(r => r.Key.Item2, StringComparer.Ordinal)
                    .Select(r => r.Value).ToList();
            }
            foreach (Dictionary<string, object> row in rows)
            {
                Type type = ResolveType != null ? ResolveType(tableName) : typeof(T);
                object entity = Activator.CreateInstance(type);
                foreach (PropertyInfo property in TableStore.StoredProperties(type))
                {
                    object value;
                    if (row.TryGetValue(property.Name, out value))
                        property.SetValue(entity, value);
                }
                yield return (T)entity;
            }
        }

        private TrackedEntity Find(object entity)
        {
            return tracked.Find(t => ReferenceEquals(t.Entity, entity));
        }

        private void Track(string entitySetName, object entity, EntityState state)
        {
            if (Find(entity) != null)
                throw new InvalidOperationException("The context is already tracking the entity.");
            tracked.Add(new TrackedEntity { TableName = entitySetName, Entity = (TableServiceEntity)entity, State = state });
        }

        private TrackedEntity Tracked(object entity)
        {
            TrackedEntity trackedEntity = Find(entity);
            if (trackedEntity == null)
                throw new InvalidOperationException("The context is not currently tracking the entity.");
            return trackedEntity;
        }

        public void AddObject(string entitySetName, object entity)
        {
            Track(entitySetName, entity, EntityState.Added);
        }

        /// <summary>
        /// The etag is not checked: the in-memory rows keep none.
        /// </summary>
        public void AttachTo(string entitySetName, object entity, string etag)
        {
            Track(entitySetName, entity, EntityState.Unchanged);
        }

        public bool Detach(object entity)
        {
            return tracked.Remove(Find(entity));
        }

        public void DeleteObject(object entity)
        {
            TrackedEntity trackedEntity = Tracked(entity);
            if (trackedEntity.State == EntityState.Added)
                tracked.Remove(trackedEntity);
            else
                trackedEntity.State = EntityState.Deleted;
        }

        public void UpdateObject(object entity)
        {
            TrackedEntity trackedEntity = Tracked(entity);
            if (trackedEntity.State == EntityState.Unchanged)
                trackedEntity.State = EntityState.Modified;
        }

        public void SaveChanges()
        {
            SaveChanges(SaveChangesOptions.None);
        }

        /// <summary>
        /// Writes the pending changes in the order they were made. A batch is one transaction: it is checked
        /// whole before any change is written; otherwise the changes before a failing one stay written.
        /// </summary>
        public void SaveChanges(SaveChangesOptions options)
        {
            List<TrackedEntity> changes = tracked.FindAll(t => t.State != EntityState.Unchanged);
            lock (TableStore.Sync)
            {
                if (options == SaveChangesOptions.Batch)
                    changes.ForEach(change => Write(change, false));
                foreach (TrackedEntity change in changes)
                {
                    Write(change, true);
                    if (change.State == EntityState.Deleted)
                        tracked.Remove(change);
                    else
                        change.State = EntityState.Unchanged;
                }
            }
        }

        private void Write(TrackedEntity change, bool apply)
        {
            Dictionary<Tuple<string, string>, Dictionary<string, object>> table = TableStore.Get(BaseUri, change.TableName);
            Tuple<string, string> key = Tuple.Create(change.Entity.PartitionKey, change.Entity.RowKey);
            bool exists = table.ContainsKey(key);
            if (exists == (change.State == EntityState.Added))
                throw new InvalidOperationException((exists ? "EntityAlreadyExists: " : "ResourceNotFound: ") + change.TableName + key);
            if (!apply)
                return;
            if (change.State == EntityState.Deleted)
            {
                table.Remove(key);
                return;
            }
            // An update merges: stored properties that the entity does not have stay.
            Dictionary<string, object> row = change.State == EntityState.Modified
                ? new Dictionary<string, object>(table[key]) : new Dictionary<string, object>();
            foreach (PropertyInfo property in TableStore.StoredProperties(change.Entity.GetType()))
                row[property.Name] = property.GetValue(change.Entity);
            table[key] = row;
        }
    }

    public class CloudTableQuery<T> : IEnumerable<T>
    {
        private readonly IQueryable<T> query;

        internal CloudTableQuery(IQueryable<T> query)
        {
            this.query = query;
        }

        /// <summary>
        /// All the rows that match; the in-memory tables need no continuation tokens.
        /// </summary>
        public IEnumerable<T> Execute()
        {
            return query;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class TableServiceExtensionMethods
    {
        public static CloudTableQuery<T> AsTableServiceQuery<T>(this IQueryable<T> query)
        {
            return new CloudTableQuery<T>(query);
        }
    }
}
