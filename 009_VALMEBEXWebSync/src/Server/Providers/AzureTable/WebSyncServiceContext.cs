using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace VALMEBEX.WebSync.Server.Providers.AzureTable
{
    /// <summary>
    /// Represents the context of a WebSync table.
    /// </summary>
    /// <typeparam name="T">The specific entity type associated with the WebSync table.</typeparam>
    /// <remarks>This class exposes methods that hide the unnecessary complexity of working with Azure Tables.</remarks>
    internal abstract class WebSyncServiceContext<T> : TableServiceContext
        where T : TableServiceEntity
    {
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public abstract string TableName { get; }

        /// <summary>
        /// Creates a new WebSyncServiceContext instance.
        /// </summary>
        /// <param name="baseAddress">The base account address.</param>
        /// <param name="credentials">The account credentials.</param>
        public WebSyncServiceContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials)
        {
            // Every entity name in a response maps to T, so one context only materializes a single
            // entity type.
            ResolveType = ResolveEntityType;
            // Failed storage requests are retried up to 3 times, one second apart.
            RetryPolicy = RetryPolicies.Retry(3, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Resolves entity names to types.
        /// </summary>
        /// <param name="name">The name to resolve.</param>
        /// <returns>The type that matches the specified name.</returns>
        public Type ResolveEntityType(string name)
        {
            return typeof(T);
        }

        /// <summary>
        /// Checks to see if the table exists, and then creates it if it doesn't exist.
        /// </summary>
        public bool CreateIfNotExist()
        {
            // Builds a separate table client from this context's address and credentials; returns
            // true only when the table was created by this call.
            CloudTableClient tableClient = new CloudTableClient(BaseUri.ToString(), StorageCredentials);
            return tableClient.CreateTableIfNotExist(TableName);
        }

        /// <summary>
        /// Gets the queryable table collection.
        /// </summary>
        public IQueryable<T> Table
        {
            get
            {
                // A new query is built on every access, so each caller gets an independent query.
                return CreateQuery<T>(TableName);
            }
        }

        /// <summary>
        /// Gets the first table entity in a collection that satisfies a specified condition, or if no such entity is found, the default value for the type of the entity.
        /// </summary>
        /// <param name="where">The Where expression specifying the table selection.</param>
        /// <returns>The first table entity in the query.</returns>
        public T First(Expression<Func<T, bool>> where)
        {
            // AsTableServiceQuery makes the enumeration follow continuation tokens, so results
            // spread over pages are all fetched before the first is taken.
            List<T> entities = Table.Where(where).AsTableServiceQuery().ToList();
            // Empty result gives null, since T is a reference type.
            if (entities.Count == 0) return default(T);
            return entities.First();
        }

        /// <summary>
        /// Executes a query against the table.
        /// </summary>
        /// <returns>The resulting entities of the query.</returns>
        public List<T> SelectAll()
        {
            // A null condition skips the Where clause and returns every entity in the table.
            return Select(null);
        }

        /// <summary>
        /// Executes a query against the table.
        /// </summary>
        /// <param name="where">The Where expression specifying the table selection.</param>
        /// <returns>The resulting entities of the query.</returns>
        public List<T> Select(Expression<Func<T, bool>> where)
        {
            var selector = Table.Select(entity => entity);
            if (where != null)
            {
                selector = selector.Where(where);
            }
            // Executing through a table service query follows continuation tokens, so results
            // beyond one page are included.
            var query = selector.AsTableServiceQuery();
            return query.Execute().ToList();
        }

        /// <summary>
        /// Deletes the specified entity from the queue.
        /// </summary>
        /// <param name="entity">The entity to delete.</param>
        /// <param name="saveChanges">If true, the operation will complete instantly instead of batching.</param>
        public void Delete(T entity, bool saveChanges)
        {
            // Detaching first lets an entity that is already tracked, or came from another
            // context, be attached again without a tracking conflict.
            Detach(entity);
            // The "*" ETag makes the delete unconditional, so it succeeds even if the row changed
            // since it was read.
            AttachTo(TableName, entity, "*");
            DeleteObject(entity);
            if (saveChanges)
            {
                // Saves all pending changes of this context, not only this delete, as separate
                // requests.
                Save(false);
            }
        }

        /// <summary>
        /// Inserts the specified entity into the queue.
        /// </summary>
        /// <param name="entity">The entity to insert.</param>
        /// <param name="saveChanges">If true, the operation will complete instantly instead of batching.</param>
        public void Insert(T entity, bool saveChanges)
        {
            // Pending until saved; with saveChanges false, the insert waits for a later Save call.
            AddObject(TableName, entity);
            if (saveChanges)
            {
                Save(false);
            }
        }

        /// <summary>
        /// Updates the specified entity in the queue.
        /// </summary>
        /// <param name="entity">The entity to update.</param>
        /// <param name="saveChanges">If true, the operation will complete instantly instead of batching.</param>
        public void Update(T entity, bool saveChanges)
        {
            Detach(entity);
            // The "*" ETag makes the update overwrite the stored row regardless of concurrent
            // changes.
            AttachTo(TableName, entity, "*");
            UpdateObject(entity);
            if (saveChanges)
            {
                Save(false);
            }
        }

        /// <summary>
        /// Saves batched changes.
        /// </summary>
        /// <param name="batch">If it's batch then it will save as batch otherwise just save</param>
        public void Save(bool batch)
        {
            if (batch)
            {
                SaveChanges(System.Data.Services.Client.SaveChangesOptions.Batch);
            }
            else
            {
                SaveChanges();
            }
        }
    }
}
