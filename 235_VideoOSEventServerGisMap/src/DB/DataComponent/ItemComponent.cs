/*
 * Reads, adds, updates and deletes map items in the database through stored procedures, checks
 * each item's authorization for the calling users and writes audit entries. Every public operation
 * runs inside Connection.ExecuteRetryableAsync, and the write operations open a ReadCommitted
 * transaction, roll it back on any exception and commit only after all checks pass. Item types are
 * looked up first so that one instance of each type can supply the property names the next stored
 * procedure must return, and the nested Columns classes turn result rows back into items. Items
 * referenced through DependsOnItem properties are loaded recursively and passed as known items so
 * authorization can inspect them. Audit logging happens only after the retryable block returns.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Items;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.DB.Converters;
using VideoOS.EventServer.GisMap.DB.DataAccessFramework;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Services.Security.Data;
using VideoOS.GisMapSharedData;
using CommandExceptions = VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    /// <summary>
    /// Uses the statement helpers from BaseComponent (PrepareStoredProcedureWithSchema, the Bind
    /// methods, ExecuteReaderAsync and the transaction calls). Each database step below follows the
    /// same order: prepare, bind parameters, execute the reader, read rows.
    /// </summary>
    public class ItemComponent : BaseComponent
    {
        /// <summary>
        /// Passes the service container to BaseComponent, which exposes it as ServiceContainer for
        /// the IsAuthorized and AuditLogAsync calls below.
        /// </summary>
        public ItemComponent(IServiceContainer serviceContainer)
            : base(serviceContainer)
        {
        }

        /// <summary>
        /// Collects the targets of an item's DependsOnItem properties. A property is taken only
        /// when its Value is a boxed Guid, so null or other value types are skipped. Repeated ids
        /// stay in the list, and callers fold the result into a HashSet. Example: DependsOnItem=G1,
        /// DependsOnItem=null, DependsOnItem=G1 give [G1, G1].
        /// </summary>
        private static List<Guid> FindDependsOnItemIds(IItem item)
        {
            var list = new List<Guid>();
            foreach (var property in item.Properties.Where(x => (x.PropertyType == PropertyTypes.DependsOnItem)))
            {
                if (property.Value is Guid)
                {
                    list.Add((Guid)property.Value);
                }
            }
            return list;
        }

        #region Query

        #region QueryItemByItemIdWithoutAuthorizationCheck

        /// <summary>
        /// Loads one item without checking permissions, in two steps. When helperType is null, the
        /// item's stored type name is read first, and an instance of that type supplies the
        /// property names the second stored procedure must return as columns. Throws item-not-found
        /// when either step returns no row, invalid-type when the stored name maps to no type, and
        /// extra-rows when the item query returns more than one row.
        /// </summary>
        private async Task<IItem> QueryItemByItemIdWithoutAuthorizationCheck(Guid itemId, Type helperType)
        {
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                var itemType = helperType;

                // A caller-supplied helperType skips the first round trip.
                if (itemType == null)
                {
                    PrepareStoredProcedureWithSchema("Query_Item_Type_By_Item_Id");
                    BindUniqueIdentifier("ItemId", itemId);
                    var reader = await ExecuteReaderAsync();
                    if (!await reader.ReadAsync())
                    {
                        throw new CommandExceptions.MapCommandItemNotFoundException();
                    }
                    itemType = ItemTypeColumns.Bind(reader);
                    if (itemType == null)
                    {
                        throw new CommandExceptions.MapCommandInvalidTypeException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to get item: \"{0}\" non-existing item type found in database.", itemId));
                    }
                }

                // This instance only supplies PropertyNames for the binding below;
                // ItemColumns.Bind creates the item that is returned.
                var item = Activator.CreateInstance(itemType) as IItem;

                PrepareStoredProcedureWithSchema("Query_Item_By_Item_Id");
                BindUniqueIdentifier("ItemId", itemId);
                BindPropertyNames(item.PropertyNames);
                var reader2 = await ExecuteReaderAsync();
                if (!await reader2.ReadAsync())
                {
                    throw new CommandExceptions.MapCommandItemNotFoundException();
                }
                // A set holding only itemType restricts the binder to that type; a row whose
                // stored type differs yields null from ItemColumns.Bind.
                var result = ItemColumns.Bind(reader2, new HashSet<Type> { itemType });
                // Exactly one row is expected, and a second one raises extra-rows instead of the
                // first row being used.
                if (await reader2.ReadAsync())
                {
                    throw new CommandExceptions.MapCommandDatabaseExtraRowsException();
                }
                return result;
            });
        }

        #endregion

        #region QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck

        /// <summary>
        /// Loads the given items and, transitively, every item they reference through
        /// DependsOnItem, without permission checks. Ids in knownItemIds are never returned and are
        /// carried into each deeper call, which ends cycles. Example: A depends on B and B on A;
        /// start with {B} and known {A}. B is returned with dependency {A}. The call for {A} with
        /// known {A, B} drops A's row, finds no new dependencies and returns empty, so the result
        /// is [B].
        /// </summary>
        private async Task<IEnumerable<IItem>> QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck(IEnumerable<Guid> itemIds, IEnumerable<Guid> knownItemIds)
        {
            // Optimization
            if (!itemIds.Any())
            {
                return new List<IItem>();
            }

            return await Connection.ExecuteRetryableAsync(async () =>
            {
                PrepareStoredProcedureWithSchema("Query_Item_Types_By_Item_Ids");
                BindUniqueIdentifiers("ItemIds", itemIds);
                var reader = await ExecuteReaderAsync();
                var itemTypes = new HashSet<Type>();
                while (await reader.ReadAsync())
                {
                    // Type names that map to no type are logged by ItemTypeColumns and left out
                    // here, so their rows are later dropped by ItemColumns.Bind.
                    var type = ItemTypeColumns.Bind(reader);
                    if (type != null)
                    {
                        itemTypes.Add(type);
                    }
                }
                var result = new List<IItem>();
                // With no resolvable types no row could be bound, so the item query is skipped and
                // an empty list is returned.
                if (itemTypes.Count > 0)
                {
                    // Hashed once so the per-row Contains check below does not scan the caller's
                    // sequence for each row.
                    var hashedKnownItemIds = new HashSet<Guid>(knownItemIds);
                    var dependsOnItemIds = new HashSet<Guid>();

                    // Property names come from one throwaway instance per type, so a single query
                    // can return the columns for a mix of item types.
                    var propertyNames = new List<PropertyName>();
                    foreach (var itemType in itemTypes)
                    {
                        var item = Activator.CreateInstance(itemType) as IItem;
                        propertyNames.AddRange(item.PropertyNames);
                    }

                    PrepareStoredProcedureWithSchema("Query_Items_By_Item_Ids");
                    BindUniqueIdentifiers("ItemIds", itemIds);
                    // Different types may declare a property with the same name, and DistinctBy
                    // keeps the first PropertyName per Name so each column is requested once.
                    // Example: two types that both declare a property named Color bind one Color
                    // entry.
                    BindPropertyNames(propertyNames.DistinctBy(x => x.Name));
                    reader = await ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        var item = ItemColumns.Bind(reader, itemTypes);
                        // Rows already known to the caller are dropped here. This avoids
                        // duplicates in the combined result and stops the recursion from
                        // revisiting them.
                        if (item != null && !hashedKnownItemIds.Contains(item.Id))
                        {
                            // Dependency ids are collected only from items kept in the result, so
                            // a known item's dependencies are not followed again.
                            dependsOnItemIds.UnionWith(FindDependsOnItemIds(item));
                            result.Add(item);
                        }
                    }
                    if (dependsOnItemIds.Count > 0)
                    {
                        // The next level must not return this level's items or anything the caller
                        // already knew, so both id sets are merged into a new list instead of
                        // changing the caller's collection.
                        var knownItemIds2 = new List<Guid>(knownItemIds);
                        knownItemIds2.AddRange(result.Select(x => x.Id));
                        // Each level appends its deeper results after its own items, so the list
                        // is ordered by dependency depth.
                        result.AddRange(await QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck(dependsOnItemIds, knownItemIds2));
                    }
                }
                return result;
            });
        }

        #endregion

        #endregion

        #region Add

        #region AddItem

        /// <summary>
        /// Adds one item after checking that the users may add it, then audits it with the parent
        /// map returned by Add_Item. IUnknownObject items are ignored without error. KnownItems in
        /// the parameters holds items the caller treats as already present or being added together,
        /// which lets authorization look at them before they are stored.
        /// </summary>
        private async Task AddItem(UserId[] userIds, IItem item, ItemAuthorizationParameters itemAuthorizationParameters)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item is IUnknownObject)
            {
                return;
            }

            // Assigned inside the retryable block and read after it for the audit entry.
            IBrowseMap addedItemParentMap = null;

            await Connection.ExecuteRetryableAsync(async () =>
            {
                var dependsOnItemIds = new HashSet<Guid>(FindDependsOnItemIds(item));
                // Ids of known items are excluded, so a dependency on an item being added in the
                // same batch is not looked up in the database, where it may not be stored yet.
                var parentItems = await QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck(dependsOnItemIds, itemAuthorizationParameters.KnownItems.Select(x => x.Id));

                // We must take into consideration other items that will be added or already exists
                var itemAuthorizationParameters2 = new ItemAuthorizationParameters { KnownItems = parentItems.Concat(itemAuthorizationParameters.KnownItems) };
                // Any result other than Ok, including Error, rejects the add before the
                // transaction is opened.
                var authorizationResult = await item.IsAuthorized(ServiceContainer, userIds, itemAuthorizationParameters2);

                // Check item authorization
                if (authorizationResult != AuthorizationType.Ok)
                {
                    throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to add item: \"{0}\" permission denied.", item.Id));
                }

                // Begin update of the database
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    // Add_Item answers with a row describing the map the item was placed on. No
                    // row is treated as a missing parent map and a second row as extra rows, and
                    // both roll the insert back.
                    PrepareStoredProcedureWithSchema("Add_Item");
                    BindUniqueIdentifier("ItemId", item.Id);
                    BindUniqueIdentifier("LayerId", item.LayerId);
                    BindString("Name", item.Name, true);
                    BindString("Note", item.Note, true);
                    // The type is stored by name, at most 100 characters, so the type lookups in
                    // this class can recreate the concrete class through
                    // DatabaseTypeNameConverter.ConvertToType.
                    BindString("TypeName", DatabaseTypeNameConverter.ConvertToTypeName(item.GetType()), 100, false, SqlDbType.NVarChar);
                    BindProperties(item.Properties);
                    var reader4 = await ExecuteReaderAsync();
                    if (await reader4.ReadAsync())
                    {
                        addedItemParentMap = BrowseMapColumns.Bind(reader4);
                        if (await reader4.ReadAsync())
                        {
                            throw new CommandExceptions.MapCommandDatabaseExtraRowsException();
                        }

                        // The commit comes only after the single-row check, so any exception above
                        // still finds the transaction open for the rollback in the catch blocks.
                        CommitTransaction();
                    }
                    else
                    {
                        throw new CommandExceptions.MapCommandMapNotFoundException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to add item: \"{0}\" parent map not found.", item.Id));
                    }
                }
                catch (DatabaseException e)
                {
                    RollbackTransaction();
                    // A unique key violation is reported as item-already-exists for this item's
                    // id; every other database error is rethrown unchanged after the rollback.
                    if (e.IsUniqueKeyViolation())
                    {
                        throw new CommandExceptions.MapCommandItemAlreadyExistsException(item.Id);
                    }
                    throw;
                }
                catch (Exception)
                {
                    RollbackTransaction();
                    throw;
                }
            });

            var itemAuditParameters = new ItemAuditParameters { Map = addedItemParentMap };
            // Runs after the retryable block completes, so the audit entry is written only when
            // the insert committed.
            await item.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added, itemAuditParameters);
        }

        /// <summary>
        /// Single-item entry point: the item itself is the only known item, so authorization can
        /// see it and its id is excluded from dependency loading.
        /// </summary>
        public async Task AddItem(UserId[] userIds, IItem item)
        {
            await AddItem(userIds, item, new ItemAuthorizationParameters { KnownItems = new List<IItem> { item } });
        }

        #endregion

        #region AddItems

        /// <summary>
        /// Adds a batch in one outer transaction by calling the private AddItem for each item in
        /// order. The first failure rolls back and rethrows, so later items are not attempted.
        /// </summary>
        public async Task AddItems(UserId[] userIds, IEnumerable<IItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Filter, remove all unknown items
            items = items.Where(x => !(x is IUnknownObject));

            // Optimization
            if (!items.Any())
            {
                return;
            }

            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Begin update of the database
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    // Every batch item is known to every AddItem call, so an item whose
                    // DependsOnItem points at another item in this batch can be authorized even
                    // though that item is not stored yet.
                    var itemAuthorizationParameters = new ItemAuthorizationParameters { KnownItems = items };

                    foreach (var item in items)
                    {
                        await AddItem(userIds, item, itemAuthorizationParameters);
                    }

                    CommitTransaction();
                }
                catch (Exception)
                {
                    RollbackTransaction();
                    throw;
                }
            });
        }

        #endregion 
        #endregion

        #region Update

        #region UpdateItem

        /// <summary>
        /// Updates a single item through UpdateItems and returns its id. Returns Guid.Empty when
        /// the item is an UnknownItem or when the database row reported it as not updated.
        /// </summary>
        public async Task<Guid> UpdateItem(UserId[] userIds, IItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item is UnknownItem)
            {
                return Guid.Empty;
            }

            var updatedIds = await UpdateItems(userIds, new List<IItem> { item });
            return updatedIds.Count > 0 ? updatedIds[0] : Guid.Empty;
        }

        #endregion
        #region UpdateItems

        // Returns a list of updated item ids
        public async Task<System.Collections.ObjectModel.ReadOnlyCollection<Guid>> UpdateItems(UserId[] userIds, IEnumerable<IItem> items)
        {
            // Updates all given items in one transaction. It loads their stored versions, checks
            // every item before any write, runs Update_Item for each item and checks the returned
            // type and layer, then commits. Unknown items are filtered out first, and an empty
            // remainder returns the shared empty collection.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Filter, remove all unknown items
            items = items.Where(x => !(x is IUnknownObject));
            // Optimization
            if (!items.Any())
            {
                return _emptyGuidReadOnlyCollection;
            }

            // Maps each updated item to its stored version and to the map from the Update_Item
            // row. Filled inside the transaction and used for auditing only after the transaction
            // succeeds.
            var updatedItems = new Dictionary<IItem, Tuple<IItem, IBrowseMap>>();

            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Begin update of the database
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    // Get old items
                    var oldItems = await QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck(items.Select(x => x.Id), new List<Guid>());

                    // Check if everything is found
                    var itemsNotFound = items.Select(x => x.Id).Except(oldItems.Select(x => x.Id));
                    // Except yields the requested ids that are missing from the stored set.
                    // Example: updating X and Y when only X is stored reports Y. The stored set
                    // can also hold dependency items, which do not affect this check.
                    if (itemsNotFound.Any())
                    {
                        throw new CommandExceptions.MapCommandItemNotFoundException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to update item: \"{0}\" item not found.", itemsNotFound.First()));
                    }

                    // Prepare authorization parameters, only old items mush be known (not updated items)
                    var itemAuthorizationParameters = new ItemAuthorizationParameters { KnownItems = oldItems };
                    // Keyed by id so each incoming item can find its stored version; every
                    // incoming id is present because the not-found check above passed.
                    var oldItemsLookup = oldItems.ToDictionary(x => x.Id, (x => x));

                    // Validate all items, before we do any update
                    foreach (var item in items)
                    {
                        var oldItem = oldItemsLookup[item.Id];
                        // Both the new state and the stored state must authorize Ok. This loop
                        // finishes before any Update_Item call, so a rejection happens before
                        // anything is written.
                        if ((await item.IsAuthorized(ServiceContainer, userIds, itemAuthorizationParameters) != AuthorizationType.Ok) ||
                                (await oldItem.IsAuthorized(ServiceContainer, userIds, itemAuthorizationParameters) != AuthorizationType.Ok))
                        {
                            throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to update item: \"{0}\" permission denied.", item.Id));
                        }
                    }

                    // Update items
                    foreach (var item in items)
                    {
                        // Each item gets its own Update_Item call. Its type and layer are compared
                        // only after the statement ran, so a mismatch relies on the rollback in
                        // the catch block to undo the write.
                        PrepareStoredProcedureWithSchema("Update_Item");
                        BindUniqueIdentifier("ItemId", item.Id);
                        BindUniqueIdentifier("LayerId", item.LayerId);
                        BindString("Name", item.Name, true);
                        BindString("Note", item.Note, true);
                        BindString("TypeName", DatabaseTypeNameConverter.ConvertToTypeName(item.GetType()), 100, false, SqlDbType.NVarChar);
                        BindProperties(item.Properties);
                        var reader4 = await ExecuteReaderAsync();
                        if (await reader4.ReadAsync())
                        {
                            var result = ItemUpdateResultColumns.Bind(reader4);
                            // The stored type must equal the item's runtime type exactly, so a
                            // subtype or base type counts as incompatible. An unresolvable stored
                            // name (Item6 null) is reported with an empty actual name.
                            if (result.Item6 == null || result.Item6 != item.GetType())
                            {
                                throw new CommandExceptions.MapCommandInvalidTypeException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to update item: \"{0}\" incompatible item type found in database, actual: {1} expected: {2}.", item.Id, result.Item6 != null ? result.Item6.Name : string.Empty, item.GetType().Name));
                            }
                            // Item2 is the layer id from the database row; an update cannot move
                            // an item to another layer.
                            if (result.Item2 != item.LayerId)
                            {
                                throw new CommandExceptions.MapCommandOperationNotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to update item: \"{0}\" changing layer id is not supported.", item.Id));
                            }
                            if (await reader4.ReadAsync())
                            {
                                throw new CommandExceptions.MapCommandDatabaseExtraRowsException();
                            }
                            // A result Id of Guid.Empty means the item is not recorded as updated:
                            // it gets no audit entry and its id is not returned.
                            if (result.Item1 != Guid.Empty)
                            {
                                var oldItem = oldItemsLookup[item.Id];
                                // Item3 to Item5 carry the id, name and note of the map returned
                                // with the update.
                                var map = new BrowseMap { Id = result.Item3, Name = result.Item4, Note = result.Item5 };
                                updatedItems.Add(item, new Tuple<IItem, IBrowseMap>(oldItem, map));
                            }
                        }
                        else
                        {
                            throw new CommandExceptions.MapCommandItemNotFoundException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to update item: \"{0}\" item not found.", item.Id));
                        }
                    }

                    CommitTransaction();
                }
                catch (Exception)
                {
                    // Cleared so that nothing from a rolled-back attempt reaches the audit loop
                    // below.
                    updatedItems.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            // Audit entries are written after the commit, each with the stored version as OldItem.
            var updatedIds = new List<Guid>();
            foreach (var updatedItem in updatedItems)
            {
                var itemAuditParameters = new ItemAuditParameters { OldItem = updatedItem.Value.Item1, Map = updatedItem.Value.Item2 };
                await updatedItem.Key.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, itemAuditParameters);
                updatedIds.Add(updatedItem.Key.Id);
            }
            return updatedIds.AsReadOnly();
        }
        #endregion

        #endregion

        #region Query

        #region QueryItemByItemId

        /// <summary>
        /// Loads one item and returns it only when authorization is Ok. Guid.Empty returns null
        /// with no database access, and every other authorization result throws with its own
        /// message.
        /// </summary>
        public async Task<IItem> QueryItemByItemId(UserId[] userIds, Guid itemId)
        {
            if (itemId == Guid.Empty)
            {
                return null;
            }

            var item = await QueryItemByItemIdWithoutAuthorizationCheck(itemId);

            // No known items are supplied, so authorization has only the item itself to look at.
            switch (await item.IsAuthorized(ServiceContainer, userIds, ItemAuthorizationParameters.NoKnownItems))
            {
                case AuthorizationType.Ok:
                    return item;
                case AuthorizationType.NotOk:
                    throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to get item id: \"{0}\", permission denied.", itemId));
                case AuthorizationType.Error:
                    throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to get item id: \"{0}\", unable to check permission at this time.", itemId));
                default:
                    throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to get item id: \"{0}\", unable to check permission, item is unknown.", itemId));
            }
        }

        /// <summary>
        /// Public wrapper that passes no helper type, so the stored type is looked up first.
        /// </summary>
        public async Task<IItem> QueryItemByItemIdWithoutAuthorizationCheck(Guid itemId)
        {
            return await QueryItemByItemIdWithoutAuthorizationCheck(itemId, null);
        }
        #endregion

        #region QueryItemsByLayerId

        /// <summary>
        /// Returns the items of a layer that the users may see. Unlike the single-item query, items
        /// failing authorization are left out instead of raising an error. A layer with no
        /// resolvable item types gives an empty collection.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ReadOnlyCollection<IItem>> QueryItemsByLayerId(UserId[] userIds, Guid layerId)
        {
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                PrepareStoredProcedureWithSchema("Query_Item_Types_By_Layer_Id");
                BindUniqueIdentifier("LayerId", layerId);
                var reader = await ExecuteReaderAsync();
                var itemTypes = new HashSet<Type>();
                while (await reader.ReadAsync())
                {
                    var type = ItemTypeColumns.Bind(reader);
                    if (type != null)
                    {
                        itemTypes.Add(type);
                    }
                }
                var result = new List<IItem>();
                // Candidates are collected first so their dependencies can be loaded in one
                // recursive query before any authorization check.
                var candidateItems = new List<IItem>();
                if (itemTypes.Count > 0)
                {
                    var dependsOnItemIds = new HashSet<Guid>();

                    var propertyNames = new List<PropertyName>();
                    foreach (var itemType in itemTypes)
                    {
                        var item = Activator.CreateInstance(itemType) as IItem;
                        propertyNames.AddRange(item.PropertyNames);
                    }

                    PrepareStoredProcedureWithSchema("Query_Items_By_Layer_Id");
                    BindUniqueIdentifier("LayerId", layerId);
                    // Requests one column per property name across all types found on the layer.
                    BindPropertyNames(propertyNames.DistinctBy(x => x.Name));
                    reader = await ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Bind returns null for a row whose type is not in itemTypes;
                        // such rows are skipped.
                        var item = ItemColumns.Bind(reader, itemTypes);
                        if (item != null)
                        {
                            dependsOnItemIds.UnionWith(FindDependsOnItemIds(item));
                            candidateItems.Add(item);
                        }
                    }

                    // Fetch all depends on items
                    var dependsOnItems = new List<IItem>();
                    if (dependsOnItemIds.Count > 0)
                    {
                        // Candidate ids are passed as known, so dependencies that are themselves
                        // on this layer are not loaded a second time.
                        dependsOnItems.AddRange(await QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck(dependsOnItemIds, candidateItems.Select(x=>x.Id)));
                    }

                    // Create authorizationParameters with depends on items
                    var itemAuthorizationParameters = new ItemAuthorizationParameters { KnownItems = dependsOnItems };

                    // Now we can check all the itemItems with the possibility to check depends on items
                    foreach (var item in candidateItems)
                    {
                        // Only Ok keeps the item; NotOk, Error and any other result drop it
                        // without an exception.
                        if (await item.IsAuthorized(ServiceContainer, userIds, itemAuthorizationParameters) == AuthorizationType.Ok)
                        {
                            result.Add(item);
                        }
                    }
                }
                return result.AsReadOnly();
            });
        }

        #endregion

        #endregion

        #region Delete

        #region DeleteItemByItemId

        /// <summary>
        /// Deletes one item and returns its id, or Guid.Empty when no type row or no deleted row
        /// comes back. The delete runs before the authorization check, and a refused check throws
        /// inside the transaction, so the rollback restores the row.
        /// </summary>
        public async Task<Guid> DeleteItemByItemId(UserId[] userIds, Guid itemId)
        {
            Tuple<IItem, IBrowseMap> deletedItem = null;

            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Begin update of the database
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    PrepareStoredProcedureWithSchema("Query_Item_Type_By_Item_Id");
                    BindUniqueIdentifier("ItemId", itemId);
                    var reader3 = await ExecuteReaderAsync();
                    if (await reader3.ReadAsync())
                    {
                        var propertyNames = new List<PropertyName>();
                        var itemType = ItemTypeColumns.Bind(reader3);
                        // An unresolvable type name leaves the property list empty. The null type
                        // then fails the type check in DeleteItemColumns, so the row is bound as
                        // an UnknownItem.
                        if (itemType != null)
                        {
                            propertyNames = new List<PropertyName>((Activator.CreateInstance(itemType) as IItem).PropertyNames);
                        }

                        PrepareStoredProcedureWithSchema("Delete_Item_By_Item_Id");
                        BindUniqueIdentifier("ItemId", itemId);
                        BindPropertyNames(propertyNames);
                        var reader4 = await ExecuteReaderAsync();
                        if (await reader4.ReadAsync())
                        {
                            // The deleted row also carries the map the item was on, which is used
                            // later for the audit entry.
                            deletedItem = DeleteItemColumns.Bind(reader4, new HashSet<Type> { itemType });
                            if (await reader4.ReadAsync())
                            {
                                throw new CommandExceptions.MapCommandDatabaseExtraRowsException();
                            }

                            // Check item authorization
                            var authorizationResult = await deletedItem.Item1.IsAuthorized(ServiceContainer, userIds, ItemAuthorizationParameters.NoKnownItems);
                            // Only NotOk and Error refuse the delete; Ok and any other result let
                            // it commit.
                            if (authorizationResult == AuthorizationType.NotOk || authorizationResult == AuthorizationType.Error)
                            {
                                throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to delete item: \"{0}\" permission denied.", itemId));
                            }

                            CommitTransaction();
                        }
                        else
                        {
                            // No deleted row means nothing was removed, so deletedItem stays null
                            // and the result is Guid.Empty.
                            RollbackTransaction();
                        }
                    }
                    else
                    {
                        // No type row means the id is not stored, so the transaction is rolled
                        // back and the result is Guid.Empty.
                        RollbackTransaction();
                    }
                }
                catch (Exception)
                {
                    // Reset so a failed attempt is neither audited nor returned.
                    deletedItem = null;
                    RollbackTransaction();
                    throw;
                }
            });

            // Auditing happens only for a committed delete.
            if (deletedItem != null)
            {
                var itemAuditParameters = new ItemAuditParameters { Map = deletedItem.Item2 };
                await deletedItem.Item1.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, itemAuditParameters);
                return deletedItem.Item1.Id;
            }
            else
            {
                return Guid.Empty;
            }
        }

        #endregion
        #region DeleteItemsByItemIds

        /// <summary>
        /// Deletes many items in one transaction and returns the ids actually deleted; ids with no
        /// row are ignored. As in the single delete, rows are removed first and authorization is
        /// checked afterwards, so one refused item throws and rolls back the whole batch.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ReadOnlyCollection<Guid>> DeleteItemsByItemIds(UserId[] userIds, IEnumerable<Guid> itemIds)
        {
            if (itemIds == null)
            {
                throw new ArgumentNullException("itemIds");
            }

            var deletedItems = new List<Tuple<IItem, IBrowseMap>>();

            await Connection.ExecuteRetryableAsync(async () =>
             {
                 // Begin update of the database
                 await BeginTransaction(IsolationLevel.ReadCommitted);
                 try
                 {
                     PrepareStoredProcedureWithSchema("Query_Item_Types_By_Item_Ids");
                     BindUniqueIdentifiers("ItemIds", itemIds);
                     var reader = await ExecuteReaderAsync();
                     var itemTypes = new HashSet<Type>();
                     while (await reader.ReadAsync())
                     {
                         var type = ItemTypeColumns.Bind(reader);
                         // Unlike the query methods, this adds a null type to the set. The loop
                         // below skips it when gathering property names, and matching rows become
                         // UnknownItem in DeleteItemColumns.Bind.
                         itemTypes.Add(type);
                     }
                     // No type rows means none of the ids are stored, so the transaction is rolled
                     // back and an empty collection is returned.
                     if (itemTypes.Count > 0)
                     {
                         var dependsOnItemIds = new HashSet<Guid>();

                         var propertyNames = new List<PropertyName>();
                         foreach (var itemType in itemTypes)
                         {
                             if (itemType != null)
                             {
                                 var item = Activator.CreateInstance(itemType) as IItem;
                                 propertyNames.AddRange(item.PropertyNames);
                             }
                         }

                         PrepareStoredProcedureWithSchema("Delete_Items_By_Item_Ids");
                         BindUniqueIdentifiers("ItemIds", itemIds);
                         BindPropertyNames(propertyNames.DistinctBy(x => x.Name));
                         reader = await ExecuteReaderAsync();
                         while (await reader.ReadAsync())
                         {
                             var item = DeleteItemColumns.Bind(reader, itemTypes);
                             // Dependencies are gathered from every deleted row, because each row
                             // yields an item here, typed or UnknownItem.
                             dependsOnItemIds.UnionWith(FindDependsOnItemIds(item.Item1));
                             deletedItems.Add(item);
                         }
                         // Fetch all depends on items
                         var dependsOnItems = new List<IItem>();
                         if (dependsOnItemIds.Count > 0)
                         {
                             // Deleted ids are passed as known so they are not requested again;
                             // their rows were removed earlier in this transaction.
                             dependsOnItems.AddRange(await QueryItemsByItemsIdsRecursivlyWithoutAuthorizationCheck(dependsOnItemIds, deletedItems.Select(x => x.Item1.Id)));
                         }

                         // Create authorizationParameters with depends on items
                         var itemAuthorizationParameters = new ItemAuthorizationParameters { KnownItems = dependsOnItems };

                         // Check item authorization
                         foreach (var item in deletedItems.Select(x => x.Item1))
                         {
                             // Same rule as the single delete: NotOk or Error refuses, and any
                             // other result lets the batch proceed.
                             var authorizationResult = await item.IsAuthorized(ServiceContainer, userIds, itemAuthorizationParameters);
                             if (authorizationResult == AuthorizationType.NotOk || authorizationResult == AuthorizationType.Error)
                             {
                                 throw new CommandExceptions.MapCommandInvalidAuthorizationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to delete item: \"{0}\" permission denied.", item.Id));
                             }
                         }

                         CommitTransaction();
                     }
                     else
                     {
                         RollbackTransaction();
                     }
                 }
                 catch (Exception)
                 {
                     // Emptied so the audit loop and the returned ids stay empty after a failure.
                     deletedItems.Clear();
                     RollbackTransaction();
                     throw;
                 }
             });

            foreach (var deletedItem in deletedItems)
            {
                var itemAuditParameters = new ItemAuditParameters { Map = deletedItem.Item2 };
                await deletedItem.Item1.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, itemAuditParameters);
            }
            // Ids come back in the order the delete procedure returned its rows.
            return deletedItems.ConvertAll(x => x.Item1.Id).AsReadOnly();
        }

        #endregion

        #endregion

        #region Columns
        /// <summary>
        /// Shared read-only empty result that UpdateItems returns when its input is empty after
        /// unknown items are filtered out.
        /// </summary>
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<Guid> _emptyGuidReadOnlyCollection = Array.Empty<Guid>().ToList().AsReadOnly();

        /// <summary>
        /// Reads the TypeName column and resolves it to a CLR type. An unresolvable name is logged
        /// and returned as null, and each caller decides whether to throw, skip or keep the null.
        /// </summary>
        private static class ItemTypeColumns
        {
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            public static Type Bind(DatabaseDataReader reader)
            {
                var typeName = TypeName.GetString(reader);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);
                if (type == null)
                {
                    GisMapFileLogger.Instance.Error("ItemTypeColumns", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error reading map item type from database, unknown type: \"{0}\".", typeName));
                }
                return type;
            }
        }

        /// <summary>
        /// Reads the row returned by Update_Item into a tuple ordered item id, layer id, map id,
        /// name, note, type. UpdateItems uses the name and note for the BrowseMap in its audit
        /// entry.
        /// </summary>
        private static class ItemUpdateResultColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static readonly DatabaseColumnBinder LayerId = new DatabaseColumnBinder("LayerId");
            private static readonly DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static readonly DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            public static Tuple<Guid, Guid, Guid, string, string, Type> Bind(DatabaseDataReader reader)
            {
                // Id is read with Guid.Empty passed as the fallback value, which UpdateItems
                // treats as not updated.
                var id = Id.GetGuid2(reader, true, Guid.Empty);
                var layerId = LayerId.GetGuid2(reader);
                var mapId = MapId.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var typeName = TypeName.GetString(reader);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);
                if (type == null)
                {
                    GisMapFileLogger.Instance.Error("ItemUpdateResultColumns", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error reading map item type from database, unknown type: \"{0}\".", typeName));
                }
                return new Tuple<Guid, Guid, Guid, string, string, Type>(id, layerId, mapId, name, note, type);
            }
        }

        /// <summary>
        /// Builds an item from a result row only when the row's type resolves and is in
        /// validItemTypes; otherwise it returns null so callers skip the row.
        /// </summary>
        private static class ItemColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static readonly DatabaseColumnBinder LayerId = new DatabaseColumnBinder("LayerId");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static readonly DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            public static IItem Bind(DatabaseDataReader reader, HashSet<Type> validItemTypes)
            {
                var id = Id.GetGuid2(reader);
                var layerId = LayerId.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var type = DatabaseTypeNameConverter.ConvertToType(TypeName.GetString(reader));

                if (type != null && validItemTypes.Contains(type))
                {
                    // A fresh instance is needed because its PropertyNames decide which property
                    // columns are read from this row.
                    var item = Activator.CreateInstance(type) as IItem;

                    var properties = new List<PropertyData>();
                    foreach (var propertyName in item.PropertyNames)
                    {
                        // Each property column is read as the PropertyType declared for it. A
                        // column absent from the result surfaces as IndexOutOfRangeException, and
                        // that property is then left out of the list passed to UpdateProperties.
                        var sqlPropertyColumnBinder = new SqlPropertyColumnBinder(propertyName.Name);
                        try
                        {
                            var property = sqlPropertyColumnBinder.GetProperty(reader, propertyName.PropertyType);
                            properties.Add(new PropertyData(propertyName.Name, property));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            // Property not found
                        }
                    }

                    item.Id = id;
                    item.LayerId = layerId;
                    item.Name = name;
                    item.Note = note;
                    // UpdateProperties receives only the properties that were found in the row.
                    item.UpdateProperties(properties);

                    return item;
                }

                return null;
            }
        }

        /// <summary>
        /// Reads rows the same way as ItemColumns, plus the map columns. A row of unknown or
        /// unexpected type is kept as an UnknownItem with its id, layer, name and note, so every
        /// deleted row is reported and audited.
        /// </summary>
        private static class DeleteItemColumns
        {
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static readonly DatabaseColumnBinder LayerId = new DatabaseColumnBinder("LayerId");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static readonly DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");
            private static readonly DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static readonly DatabaseColumnBinder MapName = new DatabaseColumnBinder("MapName");
            private static readonly DatabaseColumnBinder MapNote = new DatabaseColumnBinder("MapNote");

            public static Tuple<IItem, IBrowseMap> Bind(DatabaseDataReader reader, HashSet<Type> validItemTypes)
            {
                var id = Id.GetGuid2(reader);
                var layerId = LayerId.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var typeName = TypeName.GetString(reader);
                // MapId, MapName and MapNote describe the map the deleted item was on and become
                // the BrowseMap returned with it.
                var mapId = MapId.GetGuid2(reader);
                var mapName = MapName.GetString(reader, true);
                var mapNote = MapNote.GetString(reader, true);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);
                IItem item;

                if (type != null && validItemTypes.Contains(type))
                {
                    item = Activator.CreateInstance(type) as IItem;

                    var properties = new List<PropertyData>();
                    foreach (var propertyName in item.PropertyNames)
                    {
                        var sqlPropertyColumnBinder = new SqlPropertyColumnBinder(propertyName.Name);
                        try
                        {
                            var property = sqlPropertyColumnBinder.GetProperty(reader, propertyName.PropertyType);
                            properties.Add(new PropertyData(propertyName.Name, property));
                        }
                        catch (IndexOutOfRangeException)
                        {
                            // Property not found
                        }
                    }
                    item.UpdateProperties(properties);
                }
                else
                {
                    item = new UnknownItem();
                }

                // Set after the branch so both the typed item and the UnknownItem carry the row's
                // id, layer, name and note.
                item.Id = id;
                item.LayerId = layerId;
                item.Name = name;
                item.Note = note;

                var map = new BrowseMap { Id = mapId, Name = mapName, Note = mapNote };

                return new Tuple<IItem, IBrowseMap>(item, map);
            }
        }
        #endregion
    }
}
