/*
 * Maps GIS map layers to and from database stored procedures: it adds, updates, queries, deletes
 * and reorders layers, and writes an audit entry after each successful change. Nested static
 * binder classes turn one result row into a layer type, a layer object, a browse layer or a
 * layer/map tuple, using fixed column names. Most queries run in two steps: first read each stored
 * layer's type, then create a throwaway instance of that type to learn its property names, and
 * bind those names so the second procedure returns those property columns. Each write opens a
 * ReadCommitted transaction inside Connection.ExecuteRetryableAsync and commits only after the
 * result rows pass their checks. Audit logging runs after the retryable block, once the outcome is
 * known.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.DB.Converters;
using VideoOS.EventServer.GisMap.DB.DataAccessFramework;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    /// <summary>
    /// Every operation goes through the base class's single prepared-command state, so each Prepare
    /// call followed by its Bind calls and the read must finish before the next Prepare replaces
    /// them.
    /// </summary>
    public class LayerComponent : BaseComponent
    {
        public LayerComponent(IServiceContainer serviceContainer) : base(serviceContainer)
        {
        }

        /// <summary>
        /// Runs its commands inside a transaction the caller already owns, so several components
        /// can share one unit of work.
        /// </summary>
        public LayerComponent(IServiceContainer serviceContainer, DatabaseTransaction transaction) : base(serviceContainer, transaction)
        {
        }

        /// <summary>
        /// Reads only the TypeName column, for the first step of the two-step queries that must
        /// know a layer's type before its property columns can be requested.
        /// </summary>
        private static class LayerTypeColumns
        {
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            /// <summary>
            /// Returns null for a type name the converter cannot resolve and logs the name, so
            /// callers must check for null themselves.
            /// </summary>
            public static Type Bind(DatabaseDataReader reader)
            {
                var typeName = TypeName.GetString(reader);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);
                if (type == null)
                {
                    GisMapFileLogger.Instance.Error("LayerTypeColumns", string.Format(CultureInfo.InvariantCulture, "Error reading map layer type from database, unknown type: {0}", typeName));
                }

                return type;
            }
        }

        /// <summary>
        /// Binds the single row Update_Layer returns: the layer id, its map's id, name and note,
        /// and the stored layer type, which UpdateLayer compares with the caller's type.
        /// </summary>
        private static class LayerUpdateResultColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static DatabaseColumnBinder MapName = new DatabaseColumnBinder("MapName");
            private static DatabaseColumnBinder MapNote = new DatabaseColumnBinder("MapNote");
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            public static Tuple<Guid, Guid, string, string, Type> Bind(DatabaseDataReader reader)
            {
                // A null Id reads as Guid.Empty, and that empty value is what UpdateLayer then
                // returns as the updated id.
                var layerId = Id.GetGuid2(reader, true, Guid.Empty);
                var mapId = MapId.GetGuid2(reader);
                var mapName = MapName.GetString(reader, true);
                var mapNote = MapNote.GetString(reader, true);
                var typeName = TypeName.GetString(reader);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);
                if (type == null)
                {
                    GisMapFileLogger.Instance.Error("LayerUpdateResultColumns", string.Format(CultureInfo.InvariantCulture, "Error reading map layer type from database, unknown type: {0}", typeName));
                }

                return new Tuple<Guid, Guid, string, string, Type>(layerId, mapId, mapName, mapNote, type);
            }
        }

        /// <summary>
        /// Internal rather than private, so code elsewhere in the assembly can bind layer rows the
        /// same way.
        /// </summary>
        internal static class LayerColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder IsVisible = new DatabaseColumnBinder("IsVisible");
            private static DatabaseColumnBinder Order = new DatabaseColumnBinder("Order");
            private static DatabaseColumnBinder LevelId = new DatabaseColumnBinder("LevelId");
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");

            /// <summary>
            /// Builds a layer only when the row's type resolves and is in validLayerTypes; for any
            /// other row it returns null, and callers drop those rows.
            /// </summary>
            public static ILayer Bind(DatabaseDataReader reader, HashSet<Type> validLayerTypes, ILayerFactory layerFactory)
            {
                var id = Id.GetGuid2(reader);
                var mapId = MapId.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var isVisible = IsVisible.GetBoolean(reader);
                var order = Order.GetInt32(reader, true, 0);
                var levelId = LevelId.GetGuid2(reader, true, Guid.Empty);
                var type = DatabaseTypeNameConverter.ConvertToType(TypeName.GetString(reader));
                // validLayerTypes holds the types whose property columns were requested, so rows
                // of any other type are rejected rather than read with columns that may be
                // missing.
                if (type != null && validLayerTypes.Contains(type))
                {
                    // This instance exists only to list the type's property names and types; the
                    // returned layer comes from layerFactory.
                    var instance = Activator.CreateInstance(type) as ILayer;

                    var properties = new List<BusinessObjects.PropertyData>();
                    foreach (var nameTypePair in instance.PropertyNames)
                    {
                        var propertyColumnBinder = new SqlPropertyColumnBinder(nameTypePair.Name);
                        // A property whose column is absent from the result set makes the reader
                        // throw IndexOutOfRangeException; that property is left out of the list
                        // and the remaining ones are still read.
                        try
                        {
                            var value = propertyColumnBinder.GetProperty(reader, nameTypePair.PropertyType);
                            properties.Add(new BusinessObjects.PropertyData(nameTypePair.Name, value));
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                    return layerFactory.CreateLayer(id, mapId, name, note, isVisible, order, levelId, type, properties);
                }

                return null;
            }
            /// <summary>
            /// Same binding as the overload above, but any resolvable type is accepted, so nothing
            /// checks that this type's property columns were requested.
            /// </summary>
            public static ILayer Bind(DatabaseDataReader reader, ILayerFactory layerFactory)
            {
                var id = Id.GetGuid2(reader);
                var mapId = MapId.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var isVisible = IsVisible.GetBoolean(reader);
                var order = Order.GetInt32(reader, true, 0);
                var levelId = LevelId.GetGuid2(reader, true, Guid.Empty);
                var type = DatabaseTypeNameConverter.ConvertToType(TypeName.GetString(reader));
                if (type != null)
                {
                    var instance = Activator.CreateInstance(type) as ILayer;

                    var properties = new List<BusinessObjects.PropertyData>();
                    foreach (var nameTypePair in instance.PropertyNames)
                    {
                        var propertyColumnBinder = new SqlPropertyColumnBinder(nameTypePair.Name);
                        try
                        {
                            var value = propertyColumnBinder.GetProperty(reader, nameTypePair.PropertyType);
                            properties.Add(new BusinessObjects.PropertyData(nameTypePair.Name, value));
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }
                    return layerFactory.CreateLayer(id, mapId, name, note, isVisible, order, levelId, type, properties);
                }

                return null;
            }
        }

        /// <summary>
        /// Binds the rows Reorder_Layers returns, one per layer it changed; ReorderLayers compares
        /// their ids with the request.
        /// </summary>
        private static class BrowseLayerColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder Order = new DatabaseColumnBinder("Order");

            public static BrowseLayer Bind(DatabaseDataReader reader)
            {
                var id = Id.GetGuid2(reader);
                var mapId = MapId.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var order = Order.GetInt32(reader, true, 0);
                return new BrowseLayer
                {
                    Id = id,
                    MapId = mapId,
                    Name = name,
                    Note = note,
                    Order = order
                };
            }
        }

        /// <summary>
        /// Binds the single row Add_Layer returns: the parent map as a browse map, paired with the
        /// order value given to the new layer.
        /// </summary>
        private static class BrowseMapLayerOrderColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder Order = new DatabaseColumnBinder("Order");

            /// <summary>
            /// A null Order column reads as 0, so the returned tuple always carries an int.
            /// </summary>
            public static Tuple<IBrowseMap, int> Bind(DatabaseDataReader reader, IMapFactory mapFactory)
            {
                var id = Id.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var order = Order.GetInt32(reader, true, 0);
                return new Tuple<IBrowseMap, int>(mapFactory.CreateBrowseMap(id, name, note), order);
            }
        }

        /// <summary>
        /// Binds the row Delete_Layer_By_Layer_Id returns: the removed layer's common fields, its
        /// property columns and its parent map's id, name and note.
        /// </summary>
        private static class DeleteLayerColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder IsVisible = new DatabaseColumnBinder("IsVisible");
            private static DatabaseColumnBinder TypeName = new DatabaseColumnBinder("TypeName");
            private static DatabaseColumnBinder Order = new DatabaseColumnBinder("Order");
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static DatabaseColumnBinder MapName = new DatabaseColumnBinder("MapName");
            private static DatabaseColumnBinder MapNote = new DatabaseColumnBinder("MapNote");

            /// <summary>
            /// Unlike LayerColumns, this binder builds the layer with Activator rather than a
            /// factory and never returns null, so a deleted row always yields something to audit.
            /// </summary>
            public static Tuple<ILayer, IBrowseMap> Bind(DatabaseDataReader reader, HashSet<Type> validLayerTypes)
            {
                var id = Id.GetGuid2(reader);
                var name = Name.GetString(reader, true);
                var note = Note.GetString(reader, true);
                var isVisible = IsVisible.GetBoolean(reader);
                var typeName = TypeName.GetString(reader);
                var order = Order.GetInt32(reader, true, 0);
                var mapId = MapId.GetGuid2(reader);
                var mapName = MapName.GetString(reader, true);
                var mapNote = MapNote.GetString(reader, true);
                var type = DatabaseTypeNameConverter.ConvertToType(typeName);
                ILayer layer;
                // A type that does not resolve, or is not the one expected, falls back to an
                // UnknownLayer that carries only the common fields set below.
                if (type != null && validLayerTypes.Contains(type))
                {
                    layer = Activator.CreateInstance(type) as ILayer;

                    var properties = new List<BusinessObjects.PropertyData>();
                    foreach (var nameTypePair in layer.PropertyNames)
                    {
                        var propertyColumnBinder = new SqlPropertyColumnBinder(nameTypePair.Name);
                        try
                        {
                            var value = propertyColumnBinder.GetProperty(reader, nameTypePair.PropertyType);
                            properties.Add(new BusinessObjects.PropertyData(nameTypePair.Name, value));
                        }
                        catch (IndexOutOfRangeException)
                        {
                        }
                    }

                    layer.UpdateProperties(properties);
                }
                else
                {
                    layer = new UnknownLayer();
                }
                // The common fields are assigned after the properties in both branches, so an
                // UnknownLayer still reports the id, map, name, note, visibility and order of the
                // deleted row.
                layer.Id = id;
                layer.MapId = mapId;
                layer.Name = name;
                layer.Note = note;
                layer.IsVisible = isVisible;
                layer.Order = order;

                var browseMap = new BrowseMap
                {
                    Id = mapId,
                    Name = mapName,
                    Note = mapNote
                };

                return new Tuple<ILayer, IBrowseMap>(layer, browseMap);
            }
        }

        /// <summary>
        /// Fills the table parameter named Layers with one row per layer holding Id, MapId and
        /// Order.
        /// </summary>
        private void BindReorderLayers(IEnumerable<IBrowseLayer> browseLayers)
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("MapId", typeof(Guid));
            table.Columns.Add("Order", typeof(int));

            foreach (var layer in browseLayers)
            {
                var row = table.NewRow();
                row["Id"] = layer.Id;
                row["MapId"] = layer.MapId;
                // A positive order is passed on; 0 becomes DBNull. For example, layers with orders
                // 2 and 0 yield rows with Order 2 and Order NULL.
                if (layer.Order > 0)
                {
                    row["Order"] = layer.Order;
                }
                else
                {
                    row["Order"] = DBNull.Value;
                }

                table.Rows.Add(row);
            }

            BindDataTable("Layers", table);
        }

        /// <summary>
        /// Deletes one layer inside whatever transaction the caller has begun and returns the
        /// removed layer with its parent map, or null when no layer with that id exists.
        /// </summary>
        private async Task<Tuple<ILayer, IBrowseMap>> DeleteLayerByLayerId(Guid layerId)
        {
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                // First step: read the stored type so its property names can be sent with the
                // delete, letting the delete result carry those property columns.
                PrepareStoredProcedureWithSchema("Query_Layer_Type_By_Layer_Id");
                BindUniqueIdentifier("LayerId", layerId);
                var reader = await ExecuteReaderAsync();
                if (await reader.ReadAsync())
                {
                    var layerProperties = new List<PropertyName>();
                    var layerType = LayerTypeColumns.Bind(reader);
                    // If the type does not resolve, the property list stays empty and the delete
                    // still runs; the binder below then produces an UnknownLayer.
                    if (layerType != null)
                    {
                        var layer = Activator.CreateInstance(layerType) as ILayer;
                        layerProperties = new List<PropertyName>(layer.PropertyNames);
                    }

                    PrepareStoredProcedureWithSchema("Delete_Layer_By_Layer_Id");
                    BindUniqueIdentifier("LayerId", layerId);
                    // Names are de-duplicated so each property column is requested once even if
                    // the type lists the same name twice.
                    BindPropertyNames(layerProperties.DistinctBy(x => x.Name));

                    // The second reader replaces the first; the row it returns describes the layer
                    // just removed.
                    reader = await ExecuteReaderAsync();
                    if (await reader.ReadAsync())
                    {
                        var deletedLayer = DeleteLayerColumns.Bind(reader, new HashSet<Type> { layerType });
                        // More than one row means the delete matched more than one layer, so an
                        // exception is thrown and the caller's transaction is rolled back.
                        if (await reader.ReadAsync())
                        {
                            throw new MapCommandDatabaseExtraRowsException();
                        }

                        return deletedLayer;
                    }
                }

                return null;
            });
        }

        /// <summary>
        /// Adds one layer and returns its browse form, whose Order is the value the database
        /// assigned or stored; unknown layers are skipped and give null.
        /// </summary>
        public async Task<IBrowseLayer> AddLayer(UserId[] userIds, ILayer layer)
        {
            if (layer == null)
            {
                throw new ArgumentNullException(nameof(layer));
            }

            // An IUnknownObject layer has no stored type to write, so nothing is added and nothing
            // is audited.
            if (layer is IUnknownObject)
            {
                return null;
            }

            // Set inside the retryable lambda and read after it, so it carries the database's
            // answer out to the audit call and the return value.
            Tuple<IBrowseMap, int> addedLayerParentMap = null;
            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Opens a ReadCommitted transaction; when AddLayers has already begun one, this
                // call runs as part of that outer work.
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    PrepareStoredProcedureWithSchema("Add_Layer");
                    BindUniqueIdentifier("LayerId", layer.Id);
                    BindUniqueIdentifier("MapId", layer.MapId);
                    BindString("Name", layer.Name, true);
                    BindString("Note", layer.Note, true);
                    BindBoolean("IsVisible", layer.IsVisible);
                    BindUniqueIdentifier("LevelId", layer.LevelId);
                    // The database picks the order when Order is -1 or the layer sits on a level.
                    // Order 3 with LevelId empty keeps 3; Order 3 with a LevelId set is assigned;
                    // Order -1 is always assigned.
                    BindBoolean("AutoAssignOrder", layer.Order == -1 || layer.LevelId != Guid.Empty);
                    // The type name is stored as an NVarChar of at most 100 characters and is what
                    // later queries turn back into a Type.
                    BindString("TypeName", DatabaseTypeNameConverter.ConvertToTypeName(layer.GetType()), 100, false, SqlDbType.NVarChar);
                    // Sends the layer's property values so they are stored with the layer's common
                    // fields.
                    BindProperties(layer.Properties);

                    var reader = await ExecuteReaderAsync();
                    // No returned row means the parent map was not found; the exception below
                    // makes the catch roll back.
                    if (await reader.ReadAsync())
                    {
                        addedLayerParentMap = BrowseMapLayerOrderColumns.Bind(reader, ServiceContainer.MapFactory);
                        if (await reader.ReadAsync())
                        {
                            throw new MapCommandDatabaseExtraRowsException();
                        }

                        CommitTransaction();
                    }
                    else
                    {
                        throw new MapCommandMapNotFoundException(string.Format(CultureInfo.InvariantCulture, "Unable to add layer: {0} parent map not found", layer.Id));
                    }
                }
                catch (DatabaseException exception)
                {
                    // Clearing the result keeps a failed attempt from leaving a stale map behind
                    // for the code after the retryable block.
                    addedLayerParentMap = null;
                    RollbackTransaction();
                    // A unique-key violation is reported as the layer already existing, using the
                    // requested layer id.
                    if (exception.IsUniqueKeyViolation())
                    {
                        throw new MapCommandLayerAlreadyExistsException(layer.Id);
                    }
                    throw;
                }
                catch (Exception)
                {
                    addedLayerParentMap = null;
                    RollbackTransaction();
                    throw;
                }
            });

            // Reached only after a commit, because every failure path rethrows, so
            // addedLayerParentMap is set here.
            var layerAuditParameters = new LayerAuditParameters { Map = addedLayerParentMap.Item1 };
            await layer.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added, layerAuditParameters);
            return new BrowseLayer
            {
                Id = layer.Id,
                MapId = layer.MapId,
                Name = layer.Name,
                Note = layer.Note,
                Order = addedLayerParentMap.Item2
            };
        }

        /// <summary>
        /// Adds several layers in one outer transaction. Unknown layers and DrarivelLayer instances are
        /// filtered out, since plug-in layers are not stored in the database.
        /// </summary>
        public async Task<IEnumerable<IBrowseLayer>> AddLayers(UserId[] userIds, IEnumerable<ILayer> layers)
        {
            if (layers == null)
            {
                throw new ArgumentNullException(nameof(layers));
            }

            // The filter is deferred: the source is enumerated once by Any and again by the loop
            // below.
            layers = layers.Where(x => !(x is IUnknownObject) && !(x is DrarivelLayer));
            if (!layers.Any())
            {
                return Array.Empty<IBrowseLayer>();
            }

            var addedLayers = new List<IBrowseLayer>();
            // All layers are added under one outer transaction, so a failure on any layer rolls
            // back the ones added before it.
            await Connection.ExecuteRetryableAsync(async () =>
            {
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    foreach (var layer in layers)
                    {
                        // The audit entry for each layer is written inside AddLayer, before the
                        // outer commit.
                        addedLayers.Add(await AddLayer(userIds, layer));
                    }

                    CommitTransaction();
                }
                catch (Exception)
                {
                    addedLayers.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            return addedLayers;
        }

        /// <summary>
        /// Updates a stored layer's common fields and properties and returns the id the database
        /// reports, or Guid.Empty for an unknown layer; suppressAuditLog skips only the audit
        /// entry, not the update.
        /// </summary>
        public async Task<Guid> UpdateLayer(UserId[] userIds, ILayer layer, bool suppressAuditLog)
        {
            if (layer == null)
            {
                throw new ArgumentNullException(nameof(layer));
            }

            if (layer is IUnknownObject)
            {
                return Guid.Empty;
            }

            // Both values are filled inside the retryable lambda and used after it for the return
            // value and the audit entry.
            var updatedId = Guid.Empty;
            IBrowseMap browseMap = null;
            await Connection.ExecuteRetryableAsync(async () =>
            {
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    PrepareStoredProcedureWithSchema("Update_Layer");
                    BindUniqueIdentifier("LayerId", layer.Id);
                    BindUniqueIdentifier("MapId", layer.MapId);
                    BindString("Name", layer.Name, true);
                    BindString("Note", layer.Note, true);
                    BindBoolean("IsVisible", layer.IsVisible);
                    BindUniqueIdentifier("LevelId", layer.LevelId);
                    BindString("TypeName", DatabaseTypeNameConverter.ConvertToTypeName(layer.GetType()), 100, false, SqlDbType.NVarChar);
                    BindProperties(layer.Properties);

                    var reader = await ExecuteReaderAsync();
                    if (await reader.ReadAsync())
                    {
                        var result = LayerUpdateResultColumns.Bind(reader);
                        // The update has already run when these checks happen; throwing here rolls
                        // it back. A layer stored as one type cannot be rewritten as another, and
                        // an unresolved stored type is also rejected.
                        if (result.Item5 == null || result.Item5 != layer.GetType())
                        {
                            throw new MapCommandInvalidTypeException(string.Format(CultureInfo.InvariantCulture, "Unable to update layer: {0} incompatible layer type found in database, actual: {1} expected: {2}", layer.Id, result.Item5 != null ? result.Item5.Name : string.Empty, layer.GetType().Name));
                        }
                        // Item2 is the map id the database returns; a layer whose MapId differs
                        // from it cannot move to another map this way, and the change is rolled
                        // back.
                        if (result.Item2 != layer.MapId)
                        {
                            throw new MapCommandOperationNotSupportedException(string.Format(CultureInfo.InvariantCulture, "Unable to update layer: {0} changing map id is not supported", layer.Id));
                        }

                        updatedId = result.Item1;
                        if (await reader.ReadAsync())
                        {
                            throw new MapCommandDatabaseExtraRowsException();
                        }

                        // The parent map for the audit entry is built from the name and note
                        // returned in the same row.
                        browseMap = ServiceContainer.MapFactory.CreateBrowseMap(result.Item2, result.Item3, result.Item4);

                        CommitTransaction();
                    }
                    else
                    {
                        throw new MapCommandLayerNotFoundException(string.Format(CultureInfo.InvariantCulture, "Unable to update layer: {0} layer not found", layer.Id));
                    }
                }
                catch (Exception)
                {
                    RollbackTransaction();
                    throw;
                }
            });

            // With suppressAuditLog set, the update is still committed; only the audit entry is
            // skipped.
            if (!suppressAuditLog)
            {
                var layerAuditParameters = new LayerAuditParameters { Map = browseMap };
                await layer.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, layerAuditParameters);
            }

            return updatedId;
        }

        /// <summary>
        /// Reads one layer in two steps: its type first, then the full row with that type's
        /// property columns; either empty read throws not-found, and an unresolved type throws
        /// invalid-type.
        /// </summary>
        public async Task<ILayer> QueryLayerByLayerId(Guid layerId)
        {
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                PrepareStoredProcedureWithSchema("Query_Layer_Type_By_Layer_Id");
                BindUniqueIdentifier("LayerId", layerId);
                var reader = await ExecuteReaderAsync();
                if (!await reader.ReadAsync())
                {
                    throw new MapCommandLayerNotFoundException();
                }
                var layerType = LayerTypeColumns.Bind(reader);
                if (layerType == null)
                {
                    throw new MapCommandInvalidTypeException(string.Format(CultureInfo.InvariantCulture, "Unable to get layer: {0} non-existing layer type found in database", layerId));
                }

                // This instance only provides PropertyNames for the second query; the returned
                // layer is made by the factory in LayerColumns.Bind.
                ILayer layerInstance = Activator.CreateInstance(layerType) as ILayer;
                PrepareStoredProcedureWithSchema("Query_Layer_By_Layer_Id");
                BindUniqueIdentifier("LayerId", layerId);
                BindPropertyNames(layerInstance.PropertyNames);

                reader = await ExecuteReaderAsync();
                if (!await reader.ReadAsync())
                {
                    throw new MapCommandLayerNotFoundException();
                }
                // The set holds just this layer's type, so the binder reads exactly the columns
                // requested above.
                var layer = LayerColumns.Bind(reader, new HashSet<Type> { layerType }, ServiceContainer.LayerFactory);

                if (await reader.ReadAsync())
                {
                    throw new MapCommandDatabaseExtraRowsException();
                }

                return layer;
            });
        }

        /// <summary>
        /// Returns every stored layer of a map whose type resolves, followed by the Drarivel
        /// layers, in one read-only list; rows of unknown types are dropped.
        /// </summary>
        public async Task<ReadOnlyCollection<ILayer>> QueryLayersByMapId(UserId[] userIds, Guid mapId, string language)
        {
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                // Collects the distinct resolvable types on the map; unresolved types are logged
                // by the binder and left out.
                PrepareStoredProcedureWithSchema("Query_Layer_Types_By_Map_Id");
                BindUniqueIdentifier("MapId", mapId);
                var reader = await ExecuteReaderAsync();
                var layerTypes = new HashSet<Type>();
                while (await reader.ReadAsync())
                {
                    var layerType = LayerTypeColumns.Bind(reader);
                    if (layerType != null)
                    {
                        layerTypes.Add(layerType);
                    }
                }
                // A null, empty or whitespace language falls back to "en-US" before it is passed
                // to the Drarivel layer lookup.
                if (string.IsNullOrWhiteSpace(language))
                {
                    language = "en-US";
                }

                var result = new List<ILayer>();
                // With no resolvable stored types, the list comes back empty and the Drarivel
                // layers are not fetched either.
                if (layerTypes.Count > 0)
                {
                    var layerProperties = new List<PropertyName>();
                    foreach (var layerType in layerTypes)
                    {
                        var layer = Activator.CreateInstance(layerType) as ILayer;
                        layerProperties.AddRange(layer.PropertyNames);
                    }

                    PrepareStoredProcedureWithSchema("Query_Layers_By_Map_Id");
                    BindUniqueIdentifier("MapId", mapId);
                    // Property names from all types are merged and de-duplicated by name, so two
                    // layer types sharing a property name request that column once.
                    BindPropertyNames(layerProperties.DistinctBy(x => x.Name));

                    reader = await ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // Passing layerTypes makes the binder skip any row whose type is not in
                        // the set whose columns were requested.
                        var layer = LayerColumns.Bind(reader, layerTypes, ServiceContainer.LayerFactory);
                        if (layer != null)
                        {
                            result.Add(layer);
                        }
                    }
                    // Drarivel layers come from ServiceContainer rather than the layer tables, and
                    // are added after the stored layers.
                    result.AddRange(await GetDrarivelLayersAsync(userIds, mapId, language));
                }

                return result.AsReadOnly();
            });
        }

        /// <summary>
        /// Gets the Drarivel layers for the users and language, then gives each the requested map
        /// id, a stored visibility and a flag for whether any indexed items of its kind remain
        /// after the per-user filter.
        /// </summary>
        private async Task<IEnumerable<ILayer>> GetDrarivelLayersAsync(UserId[] userIds, Guid mapId, string language)
        {
            var drarivelLayers = await ServiceContainer.DrarivelAccess.GetDrarivelLayers(userIds, language);

            // A snapshot of all indexed items is taken once and filtered per layer below, rather
            // than read from the indexer on each pass.
            var magicData = ServiceContainer.ItemClusteringService.MainIndexer.AllItems.Values.ToList();
            Dictionary<Guid, bool> kindsVisibility;
            using (var drarivelItemComponent = new DrarivelItemComponent(ServiceContainer))
            {
                kindsVisibility = await drarivelItemComponent.QueryKindsVisibility(drarivelLayers.Select(l => l.Id));
            }

            foreach (var layer in drarivelLayers)
            {
                layer.MapId = mapId;
                // A layer without a stored visibility entry is shown. No entry gives true; an
                // entry of false gives false; an entry of true gives true.
                layer.IsVisible = !kindsVisibility.ContainsKey(layer.Id) || kindsVisibility[layer.Id];
                // Items match a layer when their Kind equals the layer's Id; the per-user filter
                // decides which remain, and AnyItemsOnMap is true if at least one does.
                var items = await ServiceContainer.ItemsUserIdFilter.FilterAsync(userIds, magicData.Where(x => x.Kind == layer.Id), layer.Id, new HashSet<Guid>());
                layer.AnyItemsOnMap = items.Any();
            }

            return drarivelLayers;
        }

        /// <summary>
        /// Deletes one layer in its own transaction and returns its id, or Guid.Empty when it was
        /// not found; an audit entry is written only for a layer actually removed.
        /// </summary>
        public async Task<Guid> DeleteLayerByLayerId(UserId[] userIds, Guid layerId)
        {
            Tuple<ILayer, IBrowseMap> deletedLayer = null;
            await Connection.ExecuteRetryableAsync(async () =>
            {
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    deletedLayer = await DeleteLayerByLayerId(layerId);
                    // Nothing was deleted when null comes back, so the transaction is rolled back
                    // rather than committed.
                    if (deletedLayer != null)
                    {
                        CommitTransaction();
                    }
                    else
                    {
                        RollbackTransaction();
                    }
                }
                catch (Exception)
                {
                    deletedLayer = null;
                    RollbackTransaction();
                    throw;
                }
            });

            // Auditing happens after the transaction ends, so a rolled-back delete is never
            // logged.
            if (deletedLayer != null)
            {
                var layerAuditParameters = new LayerAuditParameters { Map = deletedLayer.Item2 };
                await deletedLayer.Item1.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, layerAuditParameters);
                return deletedLayer.Item1.Id;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Deletes several layers in one transaction and returns the ids of those actually removed;
        /// ids that match no layer are skipped without error.
        /// </summary>
        public async Task<ReadOnlyCollection<Guid>> DeleteLayersByLayerIds(UserId[] userIds, IEnumerable<Guid> layerIds)
        {
            if (layerIds == null)
            {
                throw new ArgumentNullException(nameof(layerIds));
            }

            var deletedLayers = new List<Tuple<ILayer, IBrowseMap>>();
            await Connection.ExecuteRetryableAsync(async () =>
            {
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    foreach (var layerId in layerIds)
                    {
                        var deletedLayer = await DeleteLayerByLayerId(layerId);
                        if (deletedLayer != null)
                        {
                            deletedLayers.Add(deletedLayer);
                        }
                    }
                    // Commits only when at least one layer was removed; if none of the ids
                    // matched, the transaction is rolled back and an empty list is returned.
                    if (deletedLayers.Count > 0)
                    {
                        CommitTransaction();
                    }
                    else
                    {
                        RollbackTransaction();
                    }
                }
                catch (Exception)
                {
                    // Clearing the list keeps a failed attempt from leaving partial results behind
                    // for the code after the retryable block.
                    deletedLayers.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            // Each removed layer is audited with its own parent map, after the commit has
            // succeeded.
            if (deletedLayers.Count > 0)
            {
                foreach (var deletedLayer in deletedLayers)
                {
                    var layerAuditParameters = new LayerAuditParameters { Map = deletedLayer.Item2 };
                    await deletedLayer.Item1.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, layerAuditParameters);
                }
                return deletedLayers.Select(x => x.Item1.Id).ToList().AsReadOnly();
            }

            return new List<Guid>().AsReadOnly();
        }

        /// <summary>
        /// Writes new orders for layers that all belong to one map, checks the database changed
        /// every one of them, and audits that map as changed.
        /// </summary>
        public async Task ReorderLayers(UserId[] userIds, IEnumerable<IBrowseLayer> layers)
        {
            if (layers == null)
            {
                throw new ArgumentNullException(nameof(layers));
            }

            IBrowseMap map = null;

            // Checked before the empty test, so an empty request passes all three checks and
            // returns without touching the database.
            if (layers.DistinctBy(x => x.MapId).Count() > 1)
            {
                throw new MapCommandSanityCheckFailedException("Unable to reorder layers on multiple maps");
            }
            // Negative orders are rejected here; 0 is allowed and is sent as NULL by
            // BindReorderLayers.
            if (layers.Any(x => x.Order < 0))
            {
                throw new MapCommandSanityCheckFailedException("Layer order <0 is not allowed");
            }
            if (!layers.Any())
            {
                return;
            }
            await Connection.ExecuteRetryableAsync(async () =>
            {
                await BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    var updatedLayers = new List<IBrowseLayer>();

                    PrepareStoredProcedureWithSchema("Reorder_Layers");
                    BindReorderLayers(layers);

                    var reader = await ExecuteReaderAsync();
                    // The reader is disposed before the map query below, which runs its own
                    // command on the same transaction.
                    try
                    {
                        while (await reader.ReadAsync())
                        {
                            updatedLayers.Add(BrowseLayerColumns.Bind(reader));
                        }
                    }
                    finally
                    {
                        DisposeReader();
                    }

                    // Any requested layer whose id is missing from the returned rows counts as not
                    // found, which rolls back the whole reorder.
                    if (layers.ExceptBy(updatedLayers, x => x.Id).Any())
                    {
                        throw new MapCommandLayerNotFoundException();
                    }
                    // The map is read inside the same transaction so the audit entry describes the
                    // map the reorder was applied to.
                    using (var mapComponent = new MapComponent(ServiceContainer, Transaction))
                    {
                        map = await mapComponent.QueryBrowseMapByMapId(layers.ElementAt(0).MapId);
                    }

                    CommitTransaction();
                }
                catch (DatabaseException exception)
                {
                    RollbackTransaction();
                    // Database errors are translated: a gap in the order sequence and a duplicate
                    // order get their own exceptions, and other database errors are rethrown
                    // unchanged.
                    if (exception.IsOrderIdentityGapFound())
                    {
                        throw new MapCommandLayerOrderGapFoundException();
                    }
                    if (exception.IsUniqueKeyViolation())
                    {
                        throw new MapCommandLayerOrderDuplicateFoundException();
                    }
                    throw;
                }
                catch (Exception)
                {
                    RollbackTransaction();
                    throw;
                }
            });

            // map is set only when the transaction committed, because every failure path rethrows
            // before this point.
            var mapAuditParameters = new MapAuditParameters();
            await map.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, mapAuditParameters);
        }
    }
}
