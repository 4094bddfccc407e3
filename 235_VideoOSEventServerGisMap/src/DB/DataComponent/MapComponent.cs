using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.BusinessObjects.Maps;
using VideoOS.EventServer.GisMap.DB.DataAccessFramework;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    /// <summary>
    /// This component class implements all the SQL statements for Map management.
    /// </summary>
    public class MapComponent : BaseComponent
    {
        #region Construction
        /// <summary>
        /// Creates an instance of <see cref="MapComponent"/>.
        /// </summary>
        /// <param name="serviceContainer">The service container.</param>
        public MapComponent(IServiceContainer serviceContainer) : base(serviceContainer) { }

        /// <summary>
        /// Creates an instance of <see cref="MapComponent"/>.
        /// </summary>
        /// <param name="serviceContainer">The service container.</param>
        /// <param name="transaction">The database transaction.</param>
        public MapComponent(IServiceContainer serviceContainer, DatabaseTransaction transaction) : base(serviceContainer, transaction) { }
        #endregion


        #region Map

        #region Map, add

        /// <summary>
        /// Adds a map to database.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="map">The map.</param>
        /// <returns>Response including added <see cref="IBrowseLayer"/> from this map.</returns>
        /// <exception cref="MapCommandMapAlreadyExistsException">Thrown if map already exists.</exception>
        public async Task<IEnumerable<IBrowseLayer>> AddMap(UserId[] userIds, IMap map)
        {
            // A null map is a caller error, but an unknown object is quietly skipped: it returns
            // an empty layer list, writes nothing and logs no audit entry.
            if (map == null)
                throw new ArgumentNullException(nameof(map));
            if (map is IUnknownObject)
                return Array.Empty<IBrowseLayer>();

            // This list is declared outside the retryable block, so it lives across retries. That
            // is why the rollback path clears it.
            List<IBrowseLayer> addedLayers = new List<IBrowseLayer>();

            // Wrap method in a retryable sequence
            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Prepare SQL transaction
                await BeginTransaction(IsolationLevel.ReadCommitted);

                // Every failure inside this block rolls back the whole transaction. The map row,
                // its layers and its view points are therefore stored together or not at all.
                try
                {
                    // Prepare SQL statement
                    PrepareStoredProcedureWithSchema("Add_Map");

                    // Explicitly bind
                    BindUniqueIdentifier("MapId", map.Id);
                    // The trailing true on the string binds is passed the same way for Name and
                    // Note in every add and update in this class.
                    BindString("Name", map.Name, true);
                    BindString("Note", map.Note, true);
                    // On add, a missing position is stored as 0,0,0. Update binds null in the same
                    // case, so add and update treat a missing position differently.
                    BindFloat("Position_X", map.Position?.X ?? 0);
                    BindFloat("Position_Y", map.Position?.Y ?? 0);
                    BindFloat("Position_Z", map.Position?.Z ?? 0);

                    // Bind properties
                    BindProperties(map.Properties);


                    // Execute statement, handle unique violation

                    try
                    {
                        // Only a unique key violation becomes MapCommandMapAlreadyExistsException.
                        // Any other database error reaches the outer catch unchanged and is rolled
                        // back there.
                        await ExecuteNonQueryAsync();
                    }
                    catch (DatabaseException ex) when (ex.IsUniqueKeyViolation())
                    {
                        // The map row is inserted before its layers and view points. Those
                        // children are all bound to this map id.
                        throw new MapCommandMapAlreadyExistsException(map.Id);
                    }

                    // Add layers
                    if (map.Layers != null)
                    {
                        using LayerComponent layerComponent = new LayerComponent(ServiceContainer, Transaction);

                        // Unknown layers are skipped, the same way an unknown map is skipped at
                        // the top of the method.
                        foreach (var l in map.Layers.Where(x => !(x is IUnknownObject)))
                        {
                            // The layer component shares this transaction, so a failure in a later
                            // layer also rolls back the earlier ones.
                            var layerResponse = await layerComponent.AddLayer(userIds, l);
                            if (layerResponse != null)
                            {
                                // A null response means the layer was not added, so it is not
                                // returned to the caller.
                                addedLayers.Add(layerResponse);
                            }
                        }
                    }

                    // Add view points
                    if (map.MapViewPoints != null)
                    {
                        // Each view point is written through AddMapViewPoint. A duplicate view
                        // point id there throws MapCommandViewPointAlreadyExistsException, which
                        // rolls back the whole map add.
                        foreach (MapViewPoint mapViewPoint in map.MapViewPoints)
                        {
                            await AddMapViewPoint(mapViewPoint);
                        }
                    }

                    // Commit SQL transaction
                    CommitTransaction();
                }
                catch (Exception)
                {
                    // Rollback SQL transaction
                    addedLayers.Clear();
                    // Clearing before the rollback means a retried attempt starts from an empty
                    // list. Without it, layers from a failed attempt would be returned twice.
                    RollbackTransaction();
                    throw;
                }
            });

            // Audit log
            await map.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added, new MapAuditParameters());
            // The audit entry is written only after the retryable block has committed. A rollback
            // rethrows, so a failed add is never audited.
            return addedLayers;
        }
        #endregion


        #region Map, update
        /// <summary>
        /// Updates a map in database
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="map">The map.</param>
        /// <returns>The map id</returns>
        public async Task<Guid> UpdateMap(UserId[] userIds, IMap map)
        {
            // This mirrors AddMap: null throws, while an unknown object returns Guid.Empty and
            // changes nothing.
            if (map == null)
                throw new ArgumentNullException(nameof(map));
            if (map is IUnknownObject)
                return default;

            // Wrap method in a retryable sequence
            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Prepare SQL transaction
                await BeginTransaction(IsolationLevel.ReadCommitted);

                // The map row, the layer updates and the view point updates share one transaction.
                try
                {
                    // Update_Map returns rows naming the layers and view points that belong to the
                    // map. Only children named in those rows are updated below.
                    PrepareStoredProcedureWithSchema("Update_Map");

                    // Explicitly bind
                    BindUniqueIdentifier("MapId", map.Id);
                    BindString("Name", map.Name, true);
                    BindString("Note", map.Note, true);
                    // Nulls are bound here rather than zeros. What a null position means is
                    // decided by the stored procedure.
                    BindFloat("Position_X", map.Position?.X);
                    BindFloat("Position_Y", map.Position?.Y);
                    BindFloat("Position_Z", map.Position?.Z);

                    // Bind properties
                    BindProperties(map.Properties);

                    // Create sets which will later hold the id's of the child objects which were updated/inserted by executing the SP.
                    HashSet<Guid> layerIds = new HashSet<Guid>();
                    // Sets are used because the result rows can repeat the same layer id or view
                    // point id across several rows.
                    HashSet<Guid> mapViewPointsIds = new HashSet<Guid>();
                    // Execute SP and retrieve update id from database
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    // The reader must be disposed before the layer and view point updates run on
                    // the same connection and transaction, so the reads are wrapped in
                    // try/finally.
                    try
                    {
                        // Each row pairs one layer id with one view point id. For example, a map
                        // with 2 layers and 3 view points can return several rows that repeat the
                        // same ids, and the sets reduce them to 2 and 3 distinct ids.
                        while (await reader.ReadAsync())
                        {
                            // Item1 is the layer id and Item2 is the view point id. Item2 is
                            // Guid.Empty when the column is null.
                            Tuple<Guid, Guid> columns = MapUpdateResultColumns.Bind(reader);
                            // Multiple rows contain LayerId, i.e. the layer associated with the id, update it.
                            layerIds.Add(columns.Item1);
                            // Multiple rows contain the MapViewPointId's, both changed and added, update them.
                            if (!mapViewPointsIds.Contains(columns.Item2))
                            {
                                // A row with no view point yields Guid.Empty. Skipping it keeps
                                // the empty id out of the set.
                                if (columns.Item2 != default)
                                    mapViewPointsIds.Add(columns.Item2);

                            }
                        }
                    }
                    finally
                    {
                        // The reader is released even when binding a row throws, so the rollback
                        // that follows can still run.
                        DisposeReader();
                    }

                    // Add layers
                    if (map.Layers != null)
                    {
                        using LayerComponent layerComponent = new LayerComponent(ServiceContainer, Transaction);

                        // A layer is only updated if the database listed it for this map. A layer
                        // that does not belong is logged and ignored and does not fail the update.
                        foreach (var l in map.Layers.Where(x => !(x is IUnknownObject)))
                        {
                            // Layers in the input that are not in the database are never inserted
                            // by this method.
                            if (layerIds.Contains(l.Id))
                            {
                                // The third argument true is passed on every layer update made
                                // from a map update.
                                await layerComponent.UpdateLayer(userIds, l, true);
                            }
                            else
                            {
                                // The layer is logged by name, not by id.
                                GisMapFileLogger.Instance.Warning(this, string.Format(CultureInfo.InvariantCulture,
                                    "Attempting to update unknown layer when updating map: {0}, ignoring layer: {1}", map.Id, l.Name));
                            }
                        }
                    }

                    // Update view points
                    if (map.MapViewPoints != null)
                    {
                        // View points follow the same rule as layers: ones the database did not
                        // report are logged and skipped, never added.
                        foreach (MapViewPoint mapViewPoint in map.MapViewPoints)
                        {
                            // An id missing from the set is treated as unknown for this map, even
                            // if it exists under another map.
                            if (mapViewPointsIds.Contains(mapViewPoint.Id))
                            {
                                await UpdateMapViewPoint(mapViewPoint);
                            }
                            else
                            {
                                // The view point is logged by name, not by id.
                                GisMapFileLogger.Instance.Warning(this, string.Format(CultureInfo.InvariantCulture,
                                    "Attempting to update unknown view point when updating map: {0}, ignoring view point: {1}", map.Id, mapViewPoint.Name));
                            }
                        }
                    }

                    // Commit SQL transaction
                    CommitTransaction();
                }
                catch (Exception)
                {
                    // Rollback SQL transaction
                    RollbackTransaction();
                    // After the rollback the exception is rethrown. The retry wrapper sees it, and
                    // the audit entry below is never reached.
                    throw;
                }
            });

            // Audit log
            await map.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, new MapAuditParameters());
            // This returns the id from the input map. It is not read back from the database.
            return map.Id;
        }

        #endregion


        #region Map, query
        /// <summary>
        /// Queries all maps.
        /// </summary>
        /// <param name="namePattern">The name pattern for filtering results. <see langword="null"/> or empty string will return all maps.</param>
        /// <param name="maxResults">The maximum number of results, 0 or negative numbers will return all maps.</param>
        /// <returns>All the maps in the system or empty if no map exists.</returns>
        public async Task<ReadOnlyCollection<IBrowseMap>> QueryBrowseMapsBySearchParameters(string namePattern, long maxResults)
        {
            // This read runs without a transaction. Each retry prepares the statement again from
            // scratch.
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                // A null pattern is replaced with an empty string. The shown comment says an empty
                // pattern returns all maps.
                PrepareStoredProcedureWithSchema("Query_Browse_Maps");

                // NULL is not allowed since 7.0, but ""
                if (namePattern == null)
                    namePattern = string.Empty;

                // escape %
                namePattern = namePattern.Replace("!", "!!").Replace("%", "!%");

                // The escaping below runs inside the retry lambda and reassigns the captured
                // pattern. '!' is doubled first so that the '!' added in front of '%' is not
                // doubled again. For example, "50%!" becomes "50!!" after the first replace,
                // giving "50%!!", and then "50!%!!" after the second.
                BindString("NamePattern", namePattern, false);
                // The shown comment says zero or a negative value returns all maps.
                BindLong("MaxResults", maxResults);

                // A new list is created on each attempt, so a retry does not keep rows from an
                // earlier attempt.
                List<IBrowseMap> results = new List<IBrowseMap>();
                // The result has exactly one entry per row the stored procedure returns.
                DatabaseDataReader reader = await ExecuteReaderAsync();
                // No rows give an empty read-only collection, not null.
                while (await reader.ReadAsync())
                {
                    // Each row is bound through BrowseMapColumns, which maps one row to one browse
                    // map.
                    results.Add(BrowseMapColumns.Bind(reader));
                }

                // The list is wrapped read-only, so callers cannot add to it.
                return results.AsReadOnly();

            });
        }

        /// <summary>
        /// Queries map by map id.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="mapId">The map id.</param>
        /// <returns>The map which was found.</returns>
        public async Task<IMap> QueryMapByMapId(UserId[] userIds, Guid mapId)
        {
            // This is assigned inside the retry lambda. A retried attempt overwrites it.
            Map map = null;

            // No row throws MapCommandMapNotFoundException. More than one row throws
            // MapCommandDatabaseExtraRowsException. So a map exists only when exactly one row is
            // returned.
            await Connection.ExecuteRetryableAsync(async () =>
            {
                // The stored procedure receives the map's current property names, so it returns
                // one column per property.
                PrepareStoredProcedureWithSchema("Query_Map_By_Map_Id");

                // The lookup is by map id only.
                BindUniqueIdentifier("MapId", mapId);
                // A new Map is created only to read its PropertyNames list.
                BindPropertyNames((new Map()).PropertyNames);

                // The row carries the fixed columns and the requested property columns together.
                DatabaseDataReader reader = await ExecuteReaderAsync();
                // A missing map is an exception here, not a null result.
                if (!await reader.ReadAsync())
                    throw new MapCommandMapNotFoundException();

                // Binding reads the fixed columns first and then the property columns that are
                // present.
                map = MapColumns.Bind(reader);

                // A second row means the id matched more than one map, which is rejected.
                if (await reader.ReadAsync())
                    throw new MapCommandDatabaseExtraRowsException();

            });

            // Audit load
            await map?.AuditLogAsync(ServiceContainer, userIds, AuditAction.Loaded, new MapAuditParameters());

            // The audit entry is written once, after a successful read.
            return map;
        }

        /// <summary>
        /// Queries a map by the map id, or throw exception if no map was found.
        /// </summary>
        /// <param name="mapId">The map id.</param>
        /// <returns>A browse map.</returns>
        /// <exception cref="MapCommandMapNotFoundException">Thrown when the map with given id was not found.</exception>
        public async Task<IBrowseMap> QueryBrowseMapByMapId(Guid mapId)
        {

            // Unlike QueryMapByMapId, this lookup writes no audit entry and binds no property
            // names.
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                // The same exactly-one-row rule applies: no row throws not-found and a second row
                // throws extra-rows.
                PrepareStoredProcedureWithSchema("Query_BrowseMap_By_Map_Id");
                // The lookup is by map id only.
                BindUniqueIdentifier("MapId", mapId);

                // The reader returns browse-map columns, bound by BrowseMapColumns.
                DatabaseDataReader reader = await ExecuteReaderAsync();
                // A missing map throws MapCommandMapNotFoundException.
                if (!await reader.ReadAsync())
                    throw new MapCommandMapNotFoundException();

                // Only the first row is bound.
                IBrowseMap map = BrowseMapColumns.Bind(reader);

                // A second row throws MapCommandDatabaseExtraRowsException.
                if (await reader.ReadAsync())
                    throw new MapCommandDatabaseExtraRowsException();

                // The map returned here is not audited.
                return map;
            });
        }
        #endregion


        #region Map, delete
        /// <summary>
        /// Deletes the map by map id.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        /// <param name="mapId">The map id.</param>
        /// <returns>The map id</returns>
        public async Task<Guid> DeleteMap(UserId[] userIds, Guid mapId)
        {
            // This stays null when no map was deleted. The audit step below depends on that.
            IBrowseMap deletedMap = null;

            // Wrap method in a retryable sequence
            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Prepare SQL transaction
                await BeginTransaction(IsolationLevel.ReadCommitted);

                // The delete stored procedure returns the deleted row, which is then used for the
                // audit entry.
                try
                {
                    // Prepare SQL statement
                    PrepareStoredProcedureWithSchema("Delete_Map_By_Map_Id");

                    // Bind data
                    BindUniqueIdentifier("MapId", mapId);

                    // Execute SP and read deleted map
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    // No row means no map matched. The transaction is rolled back instead of
                    // throwing, so deleting a missing id is not an error.
                    if (await reader.ReadAsync())
                    {
                        // The returned row is kept so it can be audited after the commit.
                        deletedMap = BrowseMapColumns.Bind(reader);

                        // If more than 1 row returned -> Internal database corruption
                        if (await reader.ReadAsync())
                            throw new MapCommandDatabaseExtraRowsException();

                        // Commit SQL transaction
                        CommitTransaction();
                    }
                    else
                    {
                        // Rollback SQL transaction
                        RollbackTransaction();
                    }
                }
                catch (Exception)
                {
                    // Rollback SQL transaction
                    RollbackTransaction();
                    // An extra row throws here before the commit, so the delete is undone.
                    throw;
                }
            });

            // Audit log
            if (deletedMap != null)
            {
                // Only a committed delete is audited.
                await deletedMap.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, new MapAuditParameters());
                // The id comes from the returned row, not from the argument.
                return deletedMap.Id;
            }
            // Guid.Empty signals that nothing was deleted.
            return default;
        }

        #endregion


        /// <summary>
        /// Binds one map row. The fixed columns are read by name, and the remaining properties are
        /// read from the map's property columns.
        /// </summary>
        private static class MapColumns
        {
            /// <summary>
            /// Each column binder is static and is looked up by column name.
            /// </summary>
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            /// <summary>
            /// The name column is read through the GetString overload with true.
            /// </summary>
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            /// <summary>
            /// The note column is read through the GetString overload with true.
            /// </summary>
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            /// <summary>
            /// The position columns are read as doubles.
            /// </summary>
            private static DatabaseColumnBinder PositionX = new DatabaseColumnBinder("Position_X");
            /// <summary>
            /// This reads the Y coordinate of the map position.
            /// </summary>
            private static DatabaseColumnBinder PositionY = new DatabaseColumnBinder("Position_Y");
            /// <summary>
            /// This reads the Z coordinate of the map position.
            /// </summary>
            private static DatabaseColumnBinder PositionZ = new DatabaseColumnBinder("Position_Z");

            /// <summary>
            /// The reader must be positioned on a row before this is called.
            /// </summary>
            public static Map Bind(DatabaseDataReader reader)
            {
                // The id column is read through GetGuid2.
                Guid id = Id.GetGuid2(reader);
                // The name is read with the true argument.
                string name = Name.GetString(reader, true);
                // The note is read with the true argument.
                string note = Note.GetString(reader, true);
                // The X coordinate of the position.
                double positionX = PositionX.GetDouble(reader);
                // The Y coordinate of the position.
                double positionY = PositionY.GetDouble(reader);
                // The Z coordinate of the position.
                double positionZ = PositionZ.GetDouble(reader);

                // From fixed columns
                Position position = new Position() { X = positionX, Y = positionY, Z = positionZ };

                // From property columns
                Map map = new Map();
                // Only properties whose columns are present end up in this list.
                List<PropertyData> properties = new List<PropertyData>();

                // Property names come from a new Map instance, so they match the names
                // QueryMapByMapId sent to the stored procedure.
                foreach (PropertyName propertyName in map.PropertyNames)
                {
                    // A new binder is created for each property name.
                    var propertyBinder = new SqlPropertyColumnBinder(propertyName.Name);
                    // A property column that is absent throws IndexOutOfRangeException and is
                    // skipped, so the row still loads.
                    try
                    {
                        // The value is read using the property's declared type.
                        var value = propertyBinder.GetProperty(reader, propertyName.PropertyType);
                        // Each value is kept under its property name.
                        properties.Add(new PropertyData(propertyName.Name, value));
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // Rows, which does not contain the property column (because property has been removed), will be skipped. 
                    }
                }

                // The fields are assigned only after every column has been read.
                map.Id = id;
                // Sets the name read from the row.
                map.Name = name;
                // Sets the note read from the row.
                map.Note = note;
                // A position is always set here, never null.
                map.Position = position;
                // Only the properties found in the row are applied.
                map.UpdateProperties(properties);

                // Returns the fully bound map.
                return map;
            }
        }

        /// <summary>
        /// Binds the child-id rows returned by Update_Map.
        /// </summary>
        private static class MapUpdateResultColumns
        {
            /// <summary>
            /// The layer id column is required.
            /// </summary>
            private static DatabaseColumnBinder LayerId = new DatabaseColumnBinder("LayerId");
            /// <summary>
            /// The view point id column may be null.
            /// </summary>
            private static DatabaseColumnBinder MapViewPointId = new DatabaseColumnBinder("MapViewPointId");

            /// <summary>
            /// The result pairs the layer id in Item1 with the view point id in Item2.
            /// </summary>
            public static Tuple<Guid, Guid> Bind(DatabaseDataReader reader)
            {
                // The layer id is read without a default.
                Guid layerId = LayerId.GetGuid2(reader);
                // A null view point id becomes Guid.Empty through the default argument. UpdateMap
                // relies on this to skip rows without a view point.
                Guid mapViewPointId = MapViewPointId.GetGuid2(reader, true, default);

                // The tuple is built from the two ids.
                return new Tuple<Guid, Guid>(layerId, mapViewPointId);
            }
        }

        #endregion


        #region Map Viewpoint

        #region Map Viewpoint, add
        /// <summary>
        /// Adds a map viewpoint to a map in the database.
        /// </summary>
        /// <param name="mapViewPoint">The map viewpoint to add.</param>
        /// <exception cref="MapCommandViewPointAlreadyExistsException">If a view point with the same id already exists.</exception>
        public async Task AddMapViewPoint(MapViewPoint mapViewPoint)
        {
            // Null throws. The properties collection is turned into a dictionary, so duplicate
            // property names throw ArgumentException from ToDictionary and roll back.
            if (mapViewPoint == null)
                throw new ArgumentNullException(nameof(mapViewPoint));

            // Wrap method in a retryable sequence
            await Connection.ExecuteRetryableAsync(async () =>
            {
                // Prepare SQL transaction
                await BeginTransaction(IsolationLevel.ReadCommitted);
                // Any failure rolls back this transaction.
                try
                {
                    // A dictionary is used so that each fixed value can be taken out with
                    // GetAndPruneProperty. Whatever remains is bound as generic properties.
                    Dictionary<string, PropertyData> properties = mapViewPoint.Properties.ToDictionary(x => x.Name, x => x);

                    // Prepare SQL statement
                    PrepareStoredProcedureWithSchema("Add_MapViewPoint");

                    // Explicitly bind
                    BindUniqueIdentifier("MapViewPointId", mapViewPoint.Id);
                    // The view point is stored under this map id.
                    BindUniqueIdentifier("MapId", mapViewPoint.MapId);
                    // The name is bound with the true argument.
                    BindString("Name", mapViewPoint.Name, true);
                    // The note is bound with the true argument.
                    BindString("Note", mapViewPoint.Note, true);

                    // A missing zoom or viewport value is stored as 0.0. Update binds null in the
                    // same case.
                    BindFloat("Zoom", properties.GetAndPruneProperty("Zoom", 0.0));
                    // Each viewport coordinate is taken out of the dictionary so it is not also
                    // bound as a generic property below.
                    BindFloat("Viewport_UpperLeft_X", properties.GetAndPruneProperty("Viewport_UpperLeft_X", 0.0));
                    // The upper-left Y coordinate is handled the same way.
                    BindFloat("Viewport_UpperLeft_Y", properties.GetAndPruneProperty("Viewport_UpperLeft_Y", 0.0));
                    // The upper-left Z coordinate is handled the same way.
                    BindFloat("Viewport_UpperLeft_Z", properties.GetAndPruneProperty("Viewport_UpperLeft_Z", 0.0));
                    // The lower-right X coordinate is handled the same way.
                    BindFloat("Viewport_LowerRight_X", properties.GetAndPruneProperty("Viewport_LowerRight_X", 0.0));
                    // The lower-right Y coordinate is handled the same way.
                    BindFloat("Viewport_LowerRight_Y", properties.GetAndPruneProperty("Viewport_LowerRight_Y", 0.0));
                    // The lower-right Z coordinate is handled the same way.
                    BindFloat("Viewport_LowerRight_Z", properties.GetAndPruneProperty("Viewport_LowerRight_Z", 0.0));

                    // A view point with no hidden layers property binds an empty id list.
                    BindUniqueIdentifiers("HiddenLayersIds", properties.GetAndPruneProperty("HiddenLayersIds", Array.Empty<Guid>()));

                    // This must run after all the prunes. Otherwise the fixed values would be
                    // bound a second time as generic properties.
                    BindProperties(properties.Values);

                    // A unique violation surfaces from this call.
                    await ExecuteNonQueryAsync();

                    // The commit happens only after the insert succeeds.
                    CommitTransaction();
                }
                catch (DatabaseException ex)
                {
                    // The rollback always runs before the exception is translated or rethrown.
                    RollbackTransaction();
                    // Only a unique key violation is converted to an already-exists error.
                    if (ex.IsUniqueKeyViolation())
                    {
                        // The error carries the view point id.
                        throw new MapCommandViewPointAlreadyExistsException(mapViewPoint.Id);
                    }
                    // Other database errors are rethrown unchanged.
                    throw;
                }
                catch (Exception)
                {
                    // Rollback SQL transaction
                    RollbackTransaction();
                    // Non-database exceptions are rolled back and rethrown.
                    throw;
                }
            });
        }

        #endregion


        #region Map ViewPoint, update
        /// <summary>
        /// Updates a map view point in the database. The given properties will create attributes in the database, 
        /// which are unique to the given map viewpoint. Attributes, which are not given will be deleted in the database.
        /// </summary>
        /// <param name="mapViewPoint">The map view point to update.</param>
        /// <returns>The guid of the updated map view point.</returns>
        /// <exception cref="MapCommandViewPointNotFoundException">Throws if unable to update object that does not exist.</exception>
        public async Task<Guid> UpdateMapViewPoint(MapViewPoint mapViewPoint)
        {
            // Null throws before any transaction is opened.
            if (mapViewPoint == null)
                throw new ArgumentNullException(nameof(mapViewPoint));

            // The id returned comes from the database row, not from the input.
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                // Prepare SQL transaction
                await BeginTransaction(IsolationLevel.ReadCommitted);
                // Any failure rolls back this transaction.
                try
                {
                    // This is replaced by the id in the returned row.
                    Guid updatedId = Guid.Empty;
                    // A dictionary is used so fixed values can be pruned out. Duplicate names
                    // throw.
                    Dictionary<string, PropertyData> properties = mapViewPoint.Properties.ToDictionary(x => x.Name, x => x);

                    // A null HiddenLayersIds means "leave the hidden layers as they are". A
                    // non-null value, even an empty array, means the stored set is replaced.
                    if (mapViewPoint.HiddenLayersIds == null)
                    {
                        // Prepare SQL statement, not updating HiddenLayers,
                        PrepareStoredProcedureWithSchema("Update_MapViewPoint");
                        // Remove HiddenLayersIds if it's present
                        properties.Remove("HiddenLayersIds");
                    }
                    else
                    {
                        // Prepare SQL statement, updating HiddenLayers.
                        PrepareStoredProcedureWithSchema("Update_MapViewPoint_And_HiddenLayers");
                        // Do HiddenLayers too
                        BindUniqueIdentifiers("HiddenLayersIds", properties.GetAndPruneProperty("HiddenLayersIds", Array.Empty<Guid>()));
                    }
                    // Explicit bind
                    BindUniqueIdentifier("MapViewPointId", mapViewPoint.Id);
                    // The view point is bound to this map id.
                    BindUniqueIdentifier("MapId", mapViewPoint.MapId);
                    // The name is bound with the true argument.
                    BindString("Name", mapViewPoint.Name, true);
                    // The note is bound with the true argument.
                    BindString("Note", mapViewPoint.Note, true);
                    // Missing fixed values are bound as null here, not 0.0 as in the add. The
                    // stored procedure decides what null means.
                    BindFloat("Zoom", properties.GetAndPruneProperty("Zoom", (double?)null));
                    // The viewport coordinates are pruned from the dictionary so they are not
                    // bound twice.
                    BindFloat("Viewport_UpperLeft_X", properties.GetAndPruneProperty("Viewport_UpperLeft_X", (double?)null));
                    // The upper-left Y coordinate is handled the same way.
                    BindFloat("Viewport_UpperLeft_Y", properties.GetAndPruneProperty("Viewport_UpperLeft_Y", (double?)null));
                    // The upper-left Z coordinate is handled the same way.
                    BindFloat("Viewport_UpperLeft_Z", properties.GetAndPruneProperty("Viewport_UpperLeft_Z", (double?)null));
                    // The lower-right X coordinate is handled the same way.
                    BindFloat("Viewport_LowerRight_X", properties.GetAndPruneProperty("Viewport_LowerRight_X", (double?)null));
                    // The lower-right Y coordinate is handled the same way.
                    BindFloat("Viewport_LowerRight_Y", properties.GetAndPruneProperty("Viewport_LowerRight_Y", (double?)null));
                    // The lower-right Z coordinate is handled the same way.
                    BindFloat("Viewport_LowerRight_Z", properties.GetAndPruneProperty("Viewport_LowerRight_Z", (double?)null));

                    // Whatever remains in the dictionary is bound as generic properties. The
                    // summary above says attributes not given are deleted.
                    BindProperties(properties.Values);

                    // Execute SP and retrieve update id from database
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    // No row means the view point was not found. That throws, and the transaction
                    // is rolled back.
                    if (await reader.ReadAsync())
                    {
                        // The id comes from the Id column of the returned row.
                        updatedId = MapViewPointUpdateResultColumns.Bind(reader);

                        // If more rows return -> Internal database corruption
                        if (await reader.ReadAsync())
                            throw new MapCommandDatabaseExtraRowsException();
                    }
                    else
                    {
                        // The message includes the view point id.
                        throw new MapCommandViewPointNotFoundException(string.Format(CultureInfo.InvariantCulture,
                            "Unable to update viewpoint: {0} viewpoint not found", mapViewPoint.Id));
                    }
                    // Commit SQL transaction
                    CommitTransaction();
                    // The id is returned only after the commit.
                    return updatedId;
                }
                catch (Exception)
                {
                    // Rollback SQL transaction
                    RollbackTransaction();
                    // The exception is rethrown after the rollback.
                    throw;
                }
            });
        }

        #endregion


        #region Map Viewpoint, query

        /// <summary>
        /// Queries all map view points by map id.
        /// </summary>
        /// <param name="mapId">The map id.</param>
        /// <returns>A collection of found map view points, or empty collection if no map viewpoints were found.</returns>
        public async Task<ReadOnlyCollection<MapViewPoint>> QueryMapViewPointsByMapId(Guid mapId)
        {
            // This read runs without a transaction.
            return await Connection.ExecuteRetryableAsync(async () =>
            {
                // Prepare SQL statement
                PrepareStoredProcedureWithSchema("Query_MapViewPoints_By_Map_Id");

                // Explicit bind
                BindUniqueIdentifier("MapId", mapId);
                // A new instance is created only to get its property names.
                var mapViewPoint = new MapViewPoint();
                // The names are placed in a dictionary keyed by name so specific ones can be
                // removed.
                var propertiesNames = mapViewPoint.PropertyNames.ToDictionary(x => x.Name, x => x);
                // It's about time to remove these property names, since they're fixed on the view point.
                propertiesNames.Remove("Zoom");
                // The fixed viewport and zoom columns are read directly by MapViewPointColumns, so
                // they are not requested again as generic properties.
                propertiesNames.Remove("Viewport_UpperLeft_X");
                // The upper-left Y coordinate is removed for the same reason.
                propertiesNames.Remove("Viewport_UpperLeft_Y");
                // The upper-left Z coordinate is removed for the same reason.
                propertiesNames.Remove("Viewport_UpperLeft_Z");
                // The lower-right X coordinate is removed for the same reason.
                propertiesNames.Remove("Viewport_LowerRight_X");
                // The lower-right Y coordinate is removed for the same reason.
                propertiesNames.Remove("Viewport_LowerRight_Y");
                // The lower-right Z coordinate is removed for the same reason.
                propertiesNames.Remove("Viewport_LowerRight_Z");
                // Bind all the cleaned up property names
                BindPropertyNames(propertiesNames.Values);

                // List to hold results
                List<MapViewPoint> mapViewPoints = new List<MapViewPoint>();

                // Execute SQL query, read and warp server results
                DatabaseDataReader reader = await ExecuteReaderAsync();
                // All rows are read before the hidden layers are fetched, so no second query runs
                // while this reader is open.
                while (await reader.ReadAsync())
                {
                    // Each row becomes one view point.
                    mapViewPoints.Add(MapViewPointColumns.Bind(reader));
                }

                // Fetch and assign hidden layers
                foreach (var mvp in mapViewPoints)
                {
                    // This runs one extra query per view point. For example, 10 view points mean
                    // 10 more round trips.
                    var hiddenLayers = await QueryHiddenLayersByMapViewPointId(mvp.Id);
                    // A view point without hidden layers gets an empty array, not null.
                    mvp.HiddenLayersIds = hiddenLayers.ToArray();
                }
                // Return the results
                return mapViewPoints.AsReadOnly();
            });
        }

        /// <summary>
        /// Binds one view point row. It reads the fixed columns and whichever property columns are
        /// present.
        /// </summary>
        private static class MapViewPointColumns
        {
            /// <summary>
            /// The id column of the view point.
            /// </summary>
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            /// <summary>
            /// The id of the map the view point belongs to.
            /// </summary>
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            /// <summary>
            /// The name column.
            /// </summary>
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            /// <summary>
            /// The note column.
            /// </summary>
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            /// <summary>
            /// The viewport upper-left X coordinate.
            /// </summary>
            private static DatabaseColumnBinder ViewportUpperLeftX = new DatabaseColumnBinder("Viewport_UpperLeft_X");
            /// <summary>
            /// The viewport upper-left Y coordinate.
            /// </summary>
            private static DatabaseColumnBinder ViewportUpperLeftY = new DatabaseColumnBinder("Viewport_UpperLeft_Y");
            /// <summary>
            /// The viewport upper-left Z coordinate.
            /// </summary>
            private static DatabaseColumnBinder ViewportUpperLeftZ = new DatabaseColumnBinder("Viewport_UpperLeft_Z");
            /// <summary>
            /// The viewport lower-right X coordinate.
            /// </summary>
            private static DatabaseColumnBinder ViewportLowerRightX = new DatabaseColumnBinder("Viewport_LowerRight_X");
            /// <summary>
            /// The viewport lower-right Y coordinate.
            /// </summary>
            private static DatabaseColumnBinder ViewportLowerRightY = new DatabaseColumnBinder("Viewport_LowerRight_Y");
            /// <summary>
            /// The viewport lower-right Z coordinate.
            /// </summary>
            private static DatabaseColumnBinder ViewportLowerRightZ = new DatabaseColumnBinder("Viewport_LowerRight_Z");
            /// <summary>
            /// The zoom column.
            /// </summary>
            private static DatabaseColumnBinder Zoom = new DatabaseColumnBinder("Zoom");

            /// <summary>
            /// The reader must be positioned on a row before this is called.
            /// </summary>
            public static MapViewPoint Bind(DatabaseDataReader reader)
            {
                // The view point id is read with GetGuid2.
                Guid viewPointId = Id.GetGuid2(reader);
                // The map id is read with GetGuid2.
                Guid mapId = MapId.GetGuid2(reader);
                // The name is read with the true argument.
                string name = Name.GetString(reader, true);
                // The note is read with the true argument.
                string note = Note.GetString(reader, true);
                // The fixed coordinates are read as doubles.
                double upperLeftX = ViewportUpperLeftX.GetDouble(reader);
                // The upper-left Y coordinate.
                double upperLeftY = ViewportUpperLeftY.GetDouble(reader);
                // The upper-left Z coordinate.
                double upperLeftZ = ViewportUpperLeftZ.GetDouble(reader);
                // The lower-right X coordinate.
                double lowerRightX = ViewportLowerRightX.GetDouble(reader);
                // The lower-right Y coordinate.
                double lowerRightY = ViewportLowerRightY.GetDouble(reader);
                // The lower-right Z coordinate.
                double lowerRightZ = ViewportLowerRightZ.GetDouble(reader);
                // The zoom is read as a double.
                double zoom = Zoom.GetDouble(reader);

                // From property columns
                MapViewPoint mvp = new MapViewPoint();
                // Only the property columns that are present end up in this list.
                List<PropertyData> properties = new List<PropertyData>();

                // This loop iterates the full name list. Names whose columns were not requested
                // are skipped through the catch.
                foreach (PropertyName propertyName in mvp.PropertyNames)
                {
                    // A new binder is created for each property name.
                    var propertyBinder = new SqlPropertyColumnBinder(propertyName.Name);
                    // An absent column throws IndexOutOfRangeException and is skipped.
                    try
                    {
                        // The value is read using the declared property type.
                        object propertyValue = propertyBinder.GetProperty(reader, propertyName.PropertyType);
                        // Each value is kept under its property name.
                        properties.Add(new PropertyData(propertyName.Name, propertyValue));
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // Rows, which does not contain the property column (because property has been removed), will be skipped. 
                    }
                }

                // The fields are assigned only after every column has been read.
                mvp.Id = viewPointId;
                // Sets the owning map id.
                mvp.MapId = mapId;
                // Sets the name.
                mvp.Name = name;
                // Sets the note.
                mvp.Note = note;
                // A viewport is always set, built from the six coordinates.
                mvp.Viewport = new Rectangle()
                {
                    UpperLeft = new Position { X = upperLeftX, Y = upperLeftY, Z = upperLeftZ },
                    LowerRight = new Position { X = lowerRightX, Y = lowerRightY, Z = lowerRightZ }
                };
                // Sets the zoom.
                mvp.Zoom = zoom;
                // The property columns are applied last.
                mvp.UpdateProperties(properties);

                // Hidden layers are not set here. The query method assigns them afterwards.
                return mvp;
            }
        }

        /// <summary>
        /// Queries all guids of layers hidden in a map view point by map view point id.
        /// </summary>
        /// <param name="mapViewPointId">the map view point id.</param>
        public async Task<ReadOnlyCollection<Guid>> QueryHiddenLayersByMapViewPointId(Guid mapViewPointId)
        {
            // This read runs without a transaction.
            return await Connection.ExecuteRetryableAsync(async () =>
            {

                // The hidden layers are looked up by view point id.
                PrepareStoredProcedureWithSchema("Query_HiddenLayers_By_MapViewPoint_Id");

                // The view point id is the only bound value.
                BindUniqueIdentifier("MapViewPointId", mapViewPointId);

                // A new list is created on each attempt.
                List<Guid> results = new List<Guid>();
                // Each row contributes one layer id.
                DatabaseDataReader reader = await ExecuteReaderAsync();
                // No rows give an empty collection.
                while (await reader.ReadAsync())
                {
                    // Each id is read from the LayerId column.
                    results.Add(HiddenLayersColumn.Bind(reader));
                }

                // The result is returned read-only.
                return results.AsReadOnly();
            });
        }

        #endregion


        /// <summary>
        /// Reads the id column returned by the view point update procedures.
        /// </summary>
        private static class MapViewPointUpdateResultColumns
        {
            /// <summary>
            /// The id column.
            /// </summary>
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");

            /// <summary>
            /// This is called only after a successful row read.
            /// </summary>
            public static Guid Bind(DatabaseDataReader reader)
            {
                // The id is read through GetGuid2.
                return Id.GetGuid2(reader);
            }
        }
        #endregion

        #region Query of HiddenLayer
        /// <summary>
        /// Query column for HiddenLayer id.
        /// </summary>
        private static class HiddenLayersColumn
        {
            /// <summary>
            /// The layer id column of the hidden layers result.
            /// </summary>
            private static DatabaseColumnBinder LayerId = new DatabaseColumnBinder("LayerId");

            /// <summary>
            /// The reader must be positioned on a row before this is called.
            /// </summary>
            public static Guid Bind(DatabaseDataReader reader)
            {
                // Returns the hidden layer's id.
                return LayerId.GetGuid2(reader);
            }
        }

        #endregion
    }
}
