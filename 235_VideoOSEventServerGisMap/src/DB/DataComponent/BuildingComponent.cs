/*
 * Moves buildings, their levels and the map items attached to levels between business objects and
 * SQL Server stored procedures, and offers add, update, delete, query and reorder operations for
 * them. Each operation prepares a named procedure on the inherited connection and binds its
 * parameters, either scalars or table-valued parameters built by the Create...DataTable helpers.
 * It then reads the result rows back through the nested column-binder classes, which rebuild
 * objects with factories from the service container. Writing operations run a ReadCommitted
 * transaction inside a lambda passed to Connection.ExecuteRetryableAsync, commit only after the
 * expected rows were read, and roll back on exceptions, mapping selected database errors to map
 * command exceptions. The rows the procedures return describe the affected records and feed the
 * audit entries and event bus notifications, which are raised once the commit has happened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SqlServer.Types;
using VideoOS.EventServer.GisMap.DB.DataAccessFramework;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.GisMap.DB.DataComponent {
    /// <summary>
    /// Inherits the connection, transaction and parameter-binding helpers from BaseComponent. The
    /// service container passed to the constructor supplies the factories, event bus and audit
    /// context used throughout the class.
    /// </summary>
    public class BuildingComponent : BaseComponent, IBuildingComponent {
        public BuildingComponent(IServiceContainer serviceContainer) : base(serviceContainer) {
        }

        /// <summary>
        /// Bind everything returned from a stored procedure that returns just the Building columns.
        /// </summary>
        private static class BuildingColumns {
            /// <summary>
            /// Binders are created once and shared by all calls. Each names a column the building
            /// procedures return, so renaming a result column in SQL must be mirrored here.
            /// </summary>
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder Outline = new DatabaseColumnBinder("Outline");
            private static DatabaseColumnBinder DefaultLevelId = new DatabaseColumnBinder("DefaultLevelId");
            private static DatabaseColumnBinder Order = new DatabaseColumnBinder("Order");

            /// <summary>
            /// Reads only the current row, so the caller must already have advanced the reader with
            /// ReadAsync. The object is rebuilt through the building factory rather than
            /// constructed here.
            /// </summary>
            public static async Task<IBuilding> BindAsync(
                DatabaseDataReader reader,
                IBuildingFactory buildingFactory) {

                Guid id = Id.GetGuid2(reader);
                Guid mapId = MapId.GetGuid2(reader);
                String name = Name.GetString(reader, true);
                String note = Note.GetString(reader, true);
                // The outline column holds well-known binary, which is parsed as a polygon with
                // spatial reference id 4326. The bytes are read asynchronously, which is why this
                // binder is async while LevelColumns.Bind is not.
                SqlGeography outline = SqlGeography.STPolyFromWKB(
                    new SqlBytes(await Outline.GetBytesAsync(reader)), 4326);
                Guid defaultLevelId = DefaultLevelId.GetGuid2(reader);
                Int32 order = Order.GetInt32(reader);

                // Order is read from the row here, but CreateBuildingDataTable has no Order
                // column, so add and update never send it.
                return buildingFactory.CreateBuilding(id, mapId, name, note, outline, defaultLevelId, order);
            }
        }

        /// <summary>
        /// Builds the table-valued parameter for Add_Buildings and Update_Buildings, one row per
        /// building. Column names and their order must match the table type the procedures declare,
        /// because SQL Server maps table-valued parameter columns by position.
        /// </summary>
        private static DataTable CreateBuildingDataTable(IEnumerable<IBuilding> buildings) {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("MapId", typeof(Guid));
            table.Columns.Add("Name", typeof(String));
            table.Columns.Add("Note", typeof(String));
            table.Columns.Add("Outline", typeof(SqlBytes));
            table.Columns.Add("DefaultLevelId", typeof(Guid));

            foreach (IBuilding building in buildings) {
                DataRow row = table.NewRow();
                row["Id"] = building.Id;
                row["MapId"] = building.MapId;
                row["Name"] = building.Name;
                row["Note"] = building.Note;
                // Sends the outline as well-known binary from STAsBinary, which is the format
                // BuildingColumns parses back on read.
                row["Outline"] = (Object)building.Outline?.STAsBinary();
                row["DefaultLevelId"] = building.DefaultLevelId;
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Builds the level table for Add_Levels and Update_Levels. Level order is left out; within
        /// this component, order is sent only through CreateReorderLevelDataTable and
        /// ReorderLevels.
        /// </summary>
        private static DataTable CreateLevelDataTable(IEnumerable<ILevel> levels) {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("BuildingId", typeof(Guid));
            table.Columns.Add("Name", typeof(String));
            table.Columns.Add("Note", typeof(String));

            foreach (ILevel level in levels) {
                DataRow row = table.NewRow();
                row["Id"] = level.Id;
                row["BuildingId"] = level.BuildingId;
                row["Name"] = level.Name;
                row["Note"] = level.Note;
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Carries just each level's identity, building and new position, one row per level.
        /// ReorderLevels rejects negative orders before this table is built.
        /// </summary>
        private static DataTable CreateReorderLevelDataTable(IEnumerable<ILevel> levels) {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("BuildingId", typeof(Guid));
            table.Columns.Add("Order", typeof(Int32));

            foreach (ILevel level in levels) {
                DataRow row = table.NewRow();
                row["Id"] = level.Id;
                row["BuildingId"] = level.BuildingId;
                row["Order"] = level.Order;
                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Flattens every level's map items into LevelId/MapItemId pairs. For example, two levels
        /// with items {a,b} and {c} give three rows. A level whose MapItems is null adds no rows,
        /// so null and an empty list produce the same table.
        /// </summary>
        private static DataTable CreateMapItemDataTable(IEnumerable<ILevel> levels) {
            DataTable table = new DataTable();
            table.Columns.Add("LevelId", typeof(Guid));
            table.Columns.Add("MapItemId", typeof(Guid));

            foreach (ILevel level in levels) {
                if (level.MapItems != null) {
                    foreach (IBuildingMapItem mapItem in level.MapItems) {
                        DataRow row = table.NewRow();
                        row["LevelId"] = level.Id;
                        row["MapItemId"] = mapItem.Id;
                        table.Rows.Add(row);
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Inserts one building through Add_Building, then sends a buildings-added event and writes
        /// an Added audit entry, in that order.
        /// </summary>
        public async Task AddBuilding(UserId[] userIds, IBuilding building) {
            if (building == null) {
                throw new ArgumentNullException(nameof(building));
            }

            // Objects marked IUnknownObject are skipped without error: nothing is written,
            // published or audited.
            if (building is IUnknownObject) {
                return;
            }

            // The outline is required on insert. It is checked before any database work, so no
            // transaction is opened for an invalid building.
            if (building.Outline == null) {
                throw new MapCommandSanityCheckFailedException("Null outline in a building is not allowed");
            }

            await Connection.ExecuteRetryableAsync(async () => {
                // The transaction is opened inside the lambda, so each run of the lambda starts
                // its own transaction. The catch blocks roll it back before the exception leaves.
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Add_Building");

                    BindUniqueIdentifier("BuildingId", building.Id);
                    BindUniqueIdentifier("MapId", building.MapId);
                    BindString("Name", building.Name, true);
                    BindString("Note", building.Note, true);
                    BindGeography("Outline", building.Outline);
                    BindUniqueIdentifier("DefaultLevelId", building.DefaultLevelId);

                    await ExecuteNonQueryAsync();

                    CommitTransaction();
                } catch (DatabaseException ex) {
                    // Rolls back first, so the transaction is closed before any translated
                    // exception is thrown.
                    RollbackTransaction();
                    // A unique-key violation is reported as the building already existing,
                    // carrying the id that was passed in.
                    if (ex.IsUniqueKeyViolation()) {
                        throw new MapCommandBuildingAlreadyExistsException(building.Id);
                    }

                    throw;
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }
            });

            // Reached only when the lambda finished without an exception, so nothing is published
            // for a rolled-back insert.
            ServiceContainer.EventBus.SendBuildingsAdded(new List<IBuilding>() { building});

            BuildingAuditParameters auditParams = new BuildingAuditParameters();
            await building.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added, auditParams);
        }

        /// <summary>
        /// Bulk form of AddBuilding, with one table-valued parameter and one transaction for all
        /// buildings. Unlike the single form, audit entries are written before the event is sent.
        /// </summary>
        public async Task AddBuildings(UserId[] userIds, IEnumerable<IBuilding> buildings) {
            if (buildings == null) {
                throw new ArgumentNullException(nameof(buildings));
            }

            // The filter is deferred, so Any, the table build, the audit loop and the event list
            // each enumerate the source again through it.
            buildings = buildings.Where(x => !(x is IUnknownObject));

            // An empty or all-unknown input returns without touching the database or raising
            // events.
            if (!buildings.Any()) {
                return;
            }

            // A single building with a null outline rejects the whole batch before the transaction
            // starts.
            if (buildings.Any(x => x.Outline == null)) {
                throw new MapCommandSanityCheckFailedException("Null outline in a building is not allowed");
            }

            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Add_Buildings");
                    BindDataTable("Buildings", CreateBuildingDataTable(buildings));

                    await ExecuteNonQueryAsync();

                    CommitTransaction();
                } catch (DatabaseException ex) {
                    RollbackTransaction();
                    // Tested before the generic unique-key check, so the map-id error wins when
                    // both predicates match.
                    if (ex.IsNonUniqueMapId()) {
                        throw new MapCommandNonUniqueMapIdException();
                    }

                    if (ex.IsUniqueKeyViolation()) {
                        // Unlike AddBuilding, this exception carries no id, because the failing
                        // building is not identified.
                        throw new MapCommandBuildingAlreadyExistsException();
                    }

                    throw;
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }
            });

            BuildingAuditParameters auditParams = new BuildingAuditParameters();
            foreach (IBuilding building in buildings) {
                await building.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added, auditParams);
            }

            // The event lists every building of the filtered input, not rows read back from the
            // database.
            ServiceContainer.EventBus.SendBuildingsAdded(new List<IBuilding>(buildings));
        }

        /// <summary>
        /// Updates one building through Update_Building and returns its id, or Guid.Empty for an
        /// unknown object. The procedure answers with one row that joins the building with its
        /// default level, and that row is audited as the previous state.
        /// </summary>
        public async Task<Guid> UpdateBuilding(UserId[] userIds, IBuilding building) {
            if (building == null) {
                throw new ArgumentNullException(nameof(building));
            }

            if (building is IUnknownObject) {
                return Guid.Empty;
            }

            // Assigned inside the lambda and read after it returns. If the lambda throws, the code
            // below is never reached, so both are set whenever they are used.
            IBuilding updatedBuilding = null;
            ILevel defaultLevel = null;
            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Update_Building");

                    BindUniqueIdentifier("BuildingId", building.Id);
                    BindUniqueIdentifier("MapId", building.MapId);
                    BindString("Name", building.Name, true);
                    BindString("Note", building.Note, true);
                    // Unlike AddBuilding, there is no null-outline check here. The outline
                    // comparison further down skips a null outline.
                    BindGeography("Outline", building.Outline, true);
                    BindUniqueIdentifier("DefaultLevelId", building.DefaultLevelId);

                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    // No row is reported as building not found. The catch below rolls back the
                    // transaction.
                    if (await reader.ReadAsync()) {
                        // Passes allowLevelNull, so a null LevelId produces no level and Item2 is
                        // null instead of a level object.
                        Tuple<IBuilding, ILevel> buildingAndDefaultLevel =
                            await BuildingLevelColumns.BindAsync(reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory, true);
                        updatedBuilding = buildingAndDefaultLevel.Item1;
                        defaultLevel = buildingAndDefaultLevel.Item2;
                        // A second row counts as an error. The exception is caught below, which
                        // rolls back rather than committing.
                        if (await reader.ReadAsync()) {
                            throw new MapCommandDatabaseExtraRowsException();
                        }

                        CommitTransaction();
                    } else {
                        throw new MapCommandBuildingNotFoundException($"Unable to update building: {building.Id} building not found");
                    }
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }
            });

            // The returned row is treated as the previous state, since it is audited as
            // OldBuilding. An outline-updated event is sent with the caller's object only when a
            // new outline was supplied and differs geometrically from that row's outline.
            if (building.Outline != null && !updatedBuilding.Outline.STEquals(building.Outline)) {
                ServiceContainer.EventBus.SendBuildingOutlinesUpdated(new List<IBuilding>() { building });
            }

            // The audit compares the caller's building with the returned previous state and
            // includes the default level read from the same row.
            BuildingAuditParameters auditParams = new BuildingAuditParameters() { OldBuilding = updatedBuilding, DefaultLevel = defaultLevel };
            await building.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, auditParams);

            // The id comes from the database row, not from the argument.
            return updatedBuilding.Id;
        }

        /// <summary>
        /// Batch update through one table-valued parameter. It returns the ids of buildings the
        /// procedure reported; input buildings missing from the result are neither audited nor
        /// returned.
        /// </summary>
        public async Task<IEnumerable<Guid>> UpdateBuildings(UserId[] userIds, IEnumerable<IBuilding> buildings) {
            if (buildings == null) {
                throw new ArgumentNullException(nameof(buildings));
            }

            buildings = buildings.Where(x => !(x is IUnknownObject));

            if (!buildings.Any()) {
                return Array.Empty<Guid>();
            }

            // Keyed by building id so each input building can find its previous state.
            // Dictionary.Add throws if the procedure reports the same building twice, which aborts
            // through the catch and rolls back.
            Dictionary<Guid, Tuple<IBuilding, ILevel>> updatedBuildings = new Dictionary<Guid, Tuple<IBuilding, ILevel>>();
            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Update_Buildings");
                    BindDataTable("Buildings", CreateBuildingDataTable(buildings));

                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    while (await reader.ReadAsync()) {
                        Tuple<IBuilding, ILevel> buildingAndDefaultLevel =
                            await BuildingLevelColumns.BindAsync(reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory, true);
                        updatedBuildings.Add(buildingAndDefaultLevel.Item1.Id, buildingAndDefaultLevel);
                    }

                    CommitTransaction();
                } catch (Exception) {
                    // Cleared before rethrowing, so a repeated run of the lambda starts from an
                    // empty dictionary instead of failing on keys from the aborted attempt.
                    updatedBuildings.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            // Collects only buildings whose outline was supplied and differs from the reported
            // one. For example, three updated buildings where one outline moved give a one-element
            // list.
            List<IBuilding> updatedOutlines = new List<IBuilding>(updatedBuildings.Count);

            foreach (IBuilding building in buildings) {
                if (updatedBuildings.TryGetValue(building.Id, out Tuple<IBuilding, ILevel> old)) {
                    // An input building that was not reported back is skipped entirely, so it gets
                    // no outline event and no audit entry.
                    if (building.Outline != null && !old.Item1.Outline.STEquals(building.Outline)) {
                        updatedOutlines.Add(building);
                    }
                    
                    BuildingAuditParameters auditParams = new BuildingAuditParameters() { OldBuilding = old.Item1, DefaultLevel = old.Item2 };
                    await building.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, auditParams);
                }
            }

            // Sent even when the list is empty.
            ServiceContainer.EventBus.SendBuildingOutlinesUpdated(updatedOutlines);

            // Ids come from the dictionary, so their order follows Dictionary enumeration rather
            // than the input order.
            return updatedBuildings.Values.Select(x => x.Item1.Id);
        }

        /// <summary>
        /// Returns exactly one building or throws: not found when no row comes back, and the
        /// extra-rows error when more than one does. No transaction is opened for this read.
        /// </summary>
        public async Task<IBuilding> QueryBuildingByBuildingId(Guid buildingId) {
            return await Connection.ExecuteRetryableAsync(async () => {
                PrepareStoredProcedureWithSchema("Query_Building_By_Building_Id");
                BindUniqueIdentifier("BuildingId", buildingId);
                DatabaseDataReader reader = await ExecuteReaderAsync();
                if (!await reader.ReadAsync()) {
                    throw new MapCommandBuildingNotFoundException();
                }
                IBuilding building = await BuildingColumns.BindAsync(reader, ServiceContainer.BuildingFactory);

                if (await reader.ReadAsync()) {
                    throw new MapCommandDatabaseExtraRowsException();
                }

                return building;
            });
        }

        /// <summary>
        /// Overload without cancellation that forwards CancellationToken.None.
        /// </summary>
        public async Task<IEnumerable<IBuilding>> QueryBuildingsByMapId(Guid mapId) {
            return await QueryBuildingsByMapId(mapId, CancellationToken.None);
        }

        public async Task<IEnumerable<IBuilding>> QueryBuildingsByMapId(Guid mapId, CancellationToken cancel) {
            return await Connection.ExecuteRetryableAsync(async () => {
                List<IBuilding> result = new List<IBuilding>();
                PrepareStoredProcedureWithSchema("Query_Buildings_By_Map_Id");
                BindUniqueIdentifier("MapId", mapId);
                DatabaseDataReader reader = await ExecuteReaderAsync();
                // The token is checked between rows and is also handed to ExecuteRetryableAsync.
                // The reader execution call itself receives no token.
                while (await reader.ReadAsync(cancel)) {
                    result.Add(await BuildingColumns.BindAsync(reader, ServiceContainer.BuildingFactory));
                }

                return result;
            }, cancel);
        }

        /// <summary>
        /// Deletes one building and returns its id, or Guid.Empty when no row came back. Unlike the
        /// batch methods, the audit entry and the event are produced inside the lambda, right after
        /// the commit.
        /// </summary>
        public async Task<Guid> DeleteBuildingByBuildingId(UserId[] userIds, Guid buildingId) {
            return await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Delete_Building_By_Building_Id");
                    BindUniqueIdentifier("BuildingId", buildingId);
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    // The procedure returns the deleted building's row, which supplies the data
                    // for the audit entry and the event once the record is gone.
                    if (await reader.ReadAsync()) {
                        IBuilding deletedBuilding = await BuildingColumns.BindAsync(reader, ServiceContainer.BuildingFactory);

                        if (await reader.ReadAsync()) {
                            throw new MapCommandDatabaseExtraRowsException();
                        }

                        CommitTransaction();

                        // The removal audit uses empty parameters, because the bound row already
                        // describes the whole building.
                        await deletedBuilding.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, new BuildingAuditParameters());

                        ServiceContainer.EventBus.SendBuildingsDeleted(new List<IBuilding>() { deletedBuilding });

                        return deletedBuilding.Id;
                    }

                    // No row means nothing matched. The untouched transaction is rolled back and
                    // the lambda falls through to return Guid.Empty.
                    RollbackTransaction();
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }

                return Guid.Empty;
            });
        }

        /// <summary>
        /// Deletes all requested buildings in one transaction and returns the ids the procedure
        /// reported. Ids that matched nothing are simply missing from the result.
        /// </summary>
        public async Task<IEnumerable<Guid>> DeleteBuildingsByBuildingIds(UserId[] userIds, IEnumerable<Guid> buildingIds) {
            if (buildingIds == null) {
                throw new ArgumentNullException(nameof(buildingIds));
            }

            List<IBuilding> deletedBuildings = new List<IBuilding>();
            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Delete_Buildings_By_Building_Ids");
                    BindUniqueIdentifiers("BuildingIds", buildingIds);
                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    while (await reader.ReadAsync()) {
                        deletedBuildings.Add(await BuildingColumns.BindAsync(reader, ServiceContainer.BuildingFactory));
                    }

                    // Commits only if at least one building was reported. With none, the
                    // transaction is rolled back and the method continues with an empty list.
                    if (deletedBuildings.Count != 0) {
                        CommitTransaction();
                    } else {
                        RollbackTransaction();
                    }
                } catch (Exception) {
                    // Cleared so a failed attempt leaves no partly read buildings behind for a
                    // repeated run or for the audit loop.
                    deletedBuildings.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            BuildingAuditParameters auditParams = new BuildingAuditParameters();
            foreach(IBuilding building in deletedBuildings) {
                await building.AuditLogAsync(ServiceContainer, userIds, AuditAction.Removed, auditParams);
            }

            // Called even when nothing was deleted, with an empty list.
            ServiceContainer.EventBus.SendBuildingsDeleted(deletedBuildings);

            return deletedBuildings.Select(x => x.Id);
        }

        /// <summary>
        /// Bind everything returned from a stored procedure that returns just the Level columns.
        /// </summary>
        private static class LevelColumns {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            private static DatabaseColumnBinder BuildingId = new DatabaseColumnBinder("BuildingId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Note = new DatabaseColumnBinder("Note");
            private static DatabaseColumnBinder Order = new DatabaseColumnBinder("Order");

            /// <summary>
            /// Synchronous because level rows carry no binary column. Reads only the current row.
            /// </summary>
            public static ILevel Bind(DatabaseDataReader reader, ILevelFactory levelFactory) {
                Guid id = Id.GetGuid2(reader);
                Guid buildingId = BuildingId.GetGuid2(reader);
                String name = Name.GetString(reader, true);
                String note = Note.GetString(reader, true);
                Int32 order = Order.GetInt32(reader);

                return levelFactory.CreateLevel(id, buildingId, name, note, order);
            }
        }

        /// <summary>
        /// Bind the level id and map item columns returned for building map items.
        /// </summary>
        private static class BuildingMapItemColumns {
            private static DatabaseColumnBinder LevelId = new DatabaseColumnBinder("LevelId");
            private static DatabaseColumnBinder MapItemId = new DatabaseColumnBinder("MapItemId");

            /// <summary>
            /// Pairs the owning level id with a map item, so callers can group items per level.
            /// </summary>
            public static Tuple<Guid, IBuildingMapItem> Bind(DatabaseDataReader reader, IBuildingMapItemFactory buildingMapItemFactory) {
                Guid levelId = LevelId.GetGuid2(reader);
                Guid mapItemId = MapItemId.GetGuid2(reader);

                return new Tuple<Guid, IBuildingMapItem>(levelId, buildingMapItemFactory.CreateBuildingMapItem(mapItemId));
            }
        }

        /// <summary>
        /// Adds one level and its map items through Add_Level. The procedure answers with the
        /// owning building's row, which becomes context for the audit entry.
        /// </summary>
        public async Task AddLevel(UserId[] userIds, ILevel level) {
            level.ValidateNotNull(nameof(level));

            if (level is IUnknownObject) {
                return;
            }

            IBuilding building = null;

            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Add_Level");

                    BindUniqueIdentifier("LevelId", level.Id);
                    BindUniqueIdentifier("BuildingId", level.BuildingId);
                    BindString("Name", level.Name, true);
                    BindString("Note", level.Note, true);
                    // The map items go in the same call as the level, as a one-level table. A null
                    // MapItems sends an empty table.
                    BindDataTable("MapItems", CreateMapItemDataTable(new[] { level }));

                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    // A missing building row is reported as building not found and rolled back.
                    if (!await reader.ReadAsync()) {
                        throw new MapCommandBuildingNotFoundException();
                    }

                    building = await BuildingColumns.BindAsync(reader, ServiceContainer.BuildingFactory);

                    if (await reader.ReadAsync()) {
                        throw new MapCommandDatabaseExtraRowsException();
                    }

                    CommitTransaction();
                } catch (DatabaseException ex) {
                    RollbackTransaction();
                    // A unique-key violation is reported as the level already existing, carrying
                    // the id that was passed in.
                    if (ex.IsUniqueKeyViolation()) {
                        throw new MapCommandLevelAlreadyExistsException(level.Id);
                    }

                    throw;
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }
            });
            
            // The audit uses the building returned by the database. The event is sent after the
            // audit.
            await level.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added,
                new LevelAuditParameters() { Building = building });

            ServiceContainer.EventBus.SendLevelsAdded(new List<ILevel>() { level });
        }

        /// <summary>
        /// Bulk add of levels and their map items in one transaction. The procedure returns
        /// building rows, and only levels whose BuildingId appears among them are audited and
        /// published.
        /// </summary>
        public async Task AddLevels(UserId[] userIds, IEnumerable<ILevel> levels) {
            if (levels == null) {
                throw new ArgumentNullException(nameof(levels));
            }

            levels = levels.Where(x => !(x is IUnknownObject));

            if (!levels.Any()) {
                return;
            }

            // Keyed by building id for the lookup after the lambda. Add throws if the same
            // building is returned twice.
            Dictionary<Guid, IBuilding> buildings = new Dictionary<Guid, IBuilding>();

            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Add_Levels");
                    BindDataTable("Levels", CreateLevelDataTable(levels));
                    // All levels' map items travel in a single table; each row's LevelId ties it
                    // to its level.
                    BindDataTable("MapItems", CreateMapItemDataTable(levels));

                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    while (await reader.ReadAsync()) {
                        IBuilding building = await BuildingColumns.BindAsync(reader, ServiceContainer.BuildingFactory);
                        buildings.Add(building.Id, building);
                    }

                    CommitTransaction();
                } catch (DatabaseException ex) {
                    // Cleared so a failed attempt leaves no partial building set for the code
                    // after the lambda or for a repeated run.
                    buildings.Clear();
                    RollbackTransaction();
                    if (ex.IsNonUniqueBuildingId()) {
                        throw new MapCommandNonUniqueBuildingIdException();
                    }

                    if (ex.IsUniqueKeyViolation()) {
                        throw new MapCommandLevelAlreadyExistsException();
                    }

                    throw;
                } catch (Exception) {
                    buildings.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            List<ILevel> addedLevels = new List<ILevel>();
            foreach (ILevel level in levels) {
                // For example, with levels L1 and L2 on building B and L3 on building C, if only B
                // comes back then L1 and L2 are audited and published but L3 is not.
                if (buildings.TryGetValue(level.BuildingId, out IBuilding building)) {
                    addedLevels.Add(level);
                    LevelAuditParameters auditParams = new LevelAuditParameters() { Building = building };
                    await level.AuditLogAsync(ServiceContainer, userIds, AuditAction.Added, auditParams);
                }
            }

            ServiceContainer.EventBus.SendLevelsAdded(addedLevels);
        }

        /// <summary>
        /// Updates one level and optionally its map items. It returns the id of the level row the
        /// procedure reported, or Guid.Empty for an unknown object.
        /// </summary>
        public async Task<Guid> UpdateLevel(UserId[] userIds, ILevel level) {
            if (level is null) {
                throw new ArgumentNullException(nameof(level));
            }

            if (level is IUnknownObject){
                return Guid.Empty;
            }

            // Holds the owning building and the previous level read back. It stays null only when
            // the lambda threw, and in that case the code below is not reached.
            Tuple<IBuilding, ILevel> buildingOldLevel = null;
            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Update_Level");
                    BindUniqueIdentifier("LevelId", level.Id);
                    BindUniqueIdentifier("BuildingId", level.BuildingId);
                    BindString("Name", level.Name, true);
                    BindString("Note", level.Note, true);
                    // CreateMapItemDataTable gives an empty table for both a null and an empty
                    // MapItems list. This flag is what lets the procedure tell the two apart.
                    BindBoolean("IgnoreMapItems", level.MapItems == null);
                    BindDataTable("MapItems", CreateMapItemDataTable(new[] { level }));

                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    // No row is reported as level not found and rolled back.
                    if (!await reader.ReadAsync()) {
                        throw new MapCommandLevelNotFoundException();
                    }

                    // Uses the overload with allowLevelNull false, because this row must describe
                    // an existing level.
                    buildingOldLevel = await BuildingLevelColumns.BindAsync(
                        reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory);

                    if (await reader.ReadAsync()) {
                        throw new MapCommandDatabaseExtraRowsException();
                    }
                    // Moves to the second result set, whose rows list map items. Only the item
                    // objects are kept, because all of them belong to this one level.
                    await reader.NextResultAsync();

                    List<IBuildingMapItem> buildingMapItems = new List<IBuildingMapItem>();
                    while (await reader.ReadAsync()) {
                        Tuple<Guid, IBuildingMapItem> levelIdAndMapItem = BuildingMapItemColumns.Bind(reader, ServiceContainer.BuildingMapItemFactory);
                        buildingMapItems.Add(levelIdAndMapItem.Item2);
                    }
                    CommitTransaction();

                    // Assigned after the commit onto the old level object, so the audit sees the
                    // previous level together with its map items.
                    buildingOldLevel.Item2.MapItems = buildingMapItems;
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }
            });
            
            // The audit pairs the caller's level with the reported old level and its building.
            LevelAuditParameters auditParams = new LevelAuditParameters() { Building = buildingOldLevel.Item1, OldLevel = buildingOldLevel.Item2 };
            await level.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, auditParams);

            ServiceContainer.EventBus.SendLevelsUpdated(new List<ILevel>() { level });

            // The id comes from the reported old level, not from the argument.
            return buildingOldLevel.Item2.Id;
        }

        /// <summary>
        /// Batch form of UpdateLevel. It returns the ids of the reported levels; only levels with
        /// both a reported building and a reported old level are audited and included in the event.
        /// </summary>
        public async Task<IEnumerable<Guid>> UpdateLevels(UserId[] userIds, IEnumerable<ILevel> levels) {
            if (levels == null) {
                throw new ArgumentNullException(nameof(levels));
            }

            levels = levels.Where(x => !(x is IUnknownObject));

            if (!levels.Any()) {
                return Array.Empty<Guid>();
            }

            // The old state comes from two result sets: level rows joined with their building,
            // then map-item rows. These are joined by level id once both sets are read.
            Dictionary<Guid, ILevel> oldLevels = new Dictionary<Guid, ILevel>();
            Dictionary<Guid, List<IBuildingMapItem>> oldBuildingMapItems = new Dictionary<Guid, List<IBuildingMapItem>>();
            Dictionary<Guid, IBuilding> buildings = new Dictionary<Guid, IBuilding>();

            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Update_Levels");
                    BindDataTable("Levels", CreateLevelDataTable(levels));
                    // Ids of the levels whose MapItems is null, so the procedure can tell a
                    // missing list from an empty one for each level.
                    BindUniqueIdentifiers("IgnoreMapItems", levels.Where(x => x.MapItems == null).Select(x => x.Id));
                    BindDataTable("MapItems", CreateMapItemDataTable(levels));

                    DatabaseDataReader reader = await ExecuteReaderAsync();

                    while (await reader.ReadAsync()) {
                        Tuple<IBuilding, ILevel> buildingAndOldLevel = await BuildingLevelColumns.BindAsync(
                            reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory);
                        oldLevels.Add(buildingAndOldLevel.Item2.Id, buildingAndOldLevel.Item2);
                        // Several levels can share one building, so a building is stored only the
                        // first time its id appears.
                        if (!buildings.ContainsKey(buildingAndOldLevel.Item1.Id)) {
                            buildings.Add(buildingAndOldLevel.Item1.Id, buildingAndOldLevel.Item1);
                        }
                    }
                    // Moves to the map-item result set. Its rows describe the items the levels had
                    // before the update.
                    await reader.NextResultAsync();

                    while (await reader.ReadAsync()) {
                        Tuple<Guid, IBuildingMapItem> levelIdAndMapItem = BuildingMapItemColumns.Bind(reader, ServiceContainer.BuildingMapItemFactory);
                        // Groups items per level id. For example, rows (L1,a), (L1,b) and (L2,c)
                        // give L1→[a,b] and L2→[c].
                        if (!oldBuildingMapItems.TryGetValue(levelIdAndMapItem.Item1, out List<IBuildingMapItem> value)) {
                            value = new List<IBuildingMapItem>();
                            oldBuildingMapItems.Add(levelIdAndMapItem.Item1, value);
                        }
                        value.Add(levelIdAndMapItem.Item2);
                    }

                    // Commits only when at least one level was reported. Map items are attached to
                    // the old levels only in this branch.
                    if (oldLevels.Count != 0) {
                        CommitTransaction();

                        // A level with no map-item rows keeps the MapItems value the level factory
                        // produced.
                        foreach (ILevel level in oldLevels.Values) {
                            if (oldBuildingMapItems.TryGetValue(level.Id, out List<IBuildingMapItem> mapItems)) {
                                level.MapItems = mapItems;
                            }
                        }
                    } else {
                        RollbackTransaction();
                    }
                } catch (Exception) {
                    oldLevels.Clear();
                    // All three collections are cleared, so a repeated run of the lambda cannot
                    // hit duplicate keys left from the aborted attempt.
                    oldBuildingMapItems.Clear();
                    buildings.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            // Built in input order, holding the caller's level objects rather than the reported
            // ones.
            List<ILevel> updatedLevels = new List<ILevel>();
            foreach (ILevel level in levels) {
                // Both lookups must succeed. A level whose building or id was not reported is left
                // out of both the audit and the event.
                if (buildings.TryGetValue(level.BuildingId, out IBuilding building) 
                    && oldLevels.TryGetValue(level.Id, out ILevel oldLevel)) {
                    updatedLevels.Add(level);
                    LevelAuditParameters auditParams = new LevelAuditParameters() { Building = building, OldLevel = oldLevel };
                    await level.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, auditParams);
                }
            }
            ServiceContainer.EventBus.SendLevelsUpdated(updatedLevels);

            // Returned ids come from the reported rows, not from the input.
            return oldLevels.Values.Select(x => x.Id);
        }

        /// <summary>
        /// Deletes one level and returns its id, or Guid.Empty when nothing matched. The lambda
        /// returns true only after a row was bound and committed, which guarantees
        /// deletedLevelWithBuilding is set for the code below.
        /// </summary>
        public async Task<Guid> DeleteLevelByLevelId(UserId[] userIds, Guid levelId) {
            Tuple<IBuilding, ILevel> deletedLevelWithBuilding = null;
            if (!await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Delete_Level_By_Level_Id");
                    BindUniqueIdentifier("LevelId", levelId);
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    if (await reader.ReadAsync()) {
                        deletedLevelWithBuilding = await BuildingLevelColumns.BindAsync(
                            reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory);

                        if (await reader.ReadAsync()) {
                            throw new MapCommandDatabaseExtraRowsException();
                        }

                        CommitTransaction();
                        return true;
                    }

                    RollbackTransaction();
                } catch (Exception) {
                    RollbackTransaction();
                    throw;
                }

                // Reached only after the no-row rollback, which signals that there is nothing to
                // audit or publish.
                return false;
            })) {
                return Guid.Empty;
            }
            
            // The audit entry carries the owning building, read from the same row, as context.
            await deletedLevelWithBuilding.Item2.AuditLogAsync(ServiceContainer, userIds,
                AuditAction.Removed, new LevelAuditParameters() { Building = deletedLevelWithBuilding.Item1 });

            ServiceContainer.EventBus.SendLevelsDeleted(new List<ILevel>() { deletedLevelWithBuilding.Item2 });

            return deletedLevelWithBuilding.Item2.Id;
        }

        /// <summary>
        /// Batch delete of levels in one transaction. It returns the ids of the levels the
        /// procedure reported.
        /// </summary>
        public async Task<IEnumerable<Guid>> DeleteLevelsByLevelIds(UserId[] userIds, IEnumerable<Guid> levelIds) {
            if (levelIds == null) {
                throw new ArgumentNullException(nameof(levelIds));
            }

            List<Tuple<IBuilding, ILevel>> deletedLevelWithBuildings = new List<Tuple<IBuilding, ILevel>>();
            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Delete_Levels_By_Level_Ids");
                    BindUniqueIdentifiers("LevelIds", levelIds);
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    while (await reader.ReadAsync()) {
                        deletedLevelWithBuildings.Add(await BuildingLevelColumns.BindAsync(
                            reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory));
                    }

                    // An empty result rolls back and leaves nothing to audit. The event is still
                    // sent, with an empty list.
                    if (deletedLevelWithBuildings.Count != 0) {
                        CommitTransaction();
                    } else {
                        RollbackTransaction();
                    }
                } catch (DatabaseException ex) {
                    deletedLevelWithBuildings.Clear();
                    RollbackTransaction();
                    // A non-unique building id reported by the database becomes its map command
                    // exception; any other database error is rethrown unchanged.
                    if (ex.IsNonUniqueBuildingId()) {
                        throw new MapCommandNonUniqueBuildingIdException();
                    }

                    throw;
                } catch (Exception) {
                    deletedLevelWithBuildings.Clear();
                    RollbackTransaction();
                    throw;
                }
            });

            foreach (Tuple<IBuilding, ILevel> deletedLevelWithBuilding in deletedLevelWithBuildings) {
                await deletedLevelWithBuilding.Item2.AuditLogAsync(ServiceContainer, userIds,
                    AuditAction.Removed, new LevelAuditParameters() { Building = deletedLevelWithBuilding.Item1 });
            }

            // Materialized once, so the event and the returned ids come from the same list.
            List<ILevel> deletedLevels = deletedLevelWithBuildings.Select(x => x.Item2).ToList();

            ServiceContainer.EventBus.SendLevelsDeleted(deletedLevels);

            return deletedLevels.Select(x => x.Id);
        }

        public async Task<IEnumerable<ILevel>> QueryLevelsByBuildingId(Guid buildingId) {
            return await QueryLevelsByBuildingId(buildingId, CancellationToken.None);
        }

        /// <summary>
        /// Reads a building's levels from the first result set and their map items from the second,
        /// then attaches the items by level id. No transaction is opened.
        /// </summary>
        public async Task<IEnumerable<ILevel>> QueryLevelsByBuildingId(Guid buildingId, CancellationToken cancel) {
            return await Connection.ExecuteRetryableAsync(async () => {
                // Keyed by level id so map-item rows can be attached. A repeated level id would
                // make Add throw.
                Dictionary<Guid, ILevel> result = new Dictionary<Guid, ILevel>();
                PrepareStoredProcedureWithSchema("Query_Levels_By_Building_Id");
                BindUniqueIdentifier("BuildingId", buildingId);
                DatabaseDataReader reader = await ExecuteReaderAsync();
                while (await reader.ReadAsync(cancel)) {
                    ILevel level = LevelColumns.Bind(reader, ServiceContainer.LevelFactory);
                    result.Add(level.Id, level);
                }

                // The token is passed here and to each ReadAsync, so cancellation is checked while
                // both result sets are read.
                await reader.NextResultAsync(cancel);

                Dictionary<Guid, List<IBuildingMapItem>> buildingMapItems = new Dictionary<Guid, List<IBuildingMapItem>>();
                while (await reader.ReadAsync(cancel)) {
                    var levelIdAndMapItem = BuildingMapItemColumns.Bind(reader, ServiceContainer.BuildingMapItemFactory);
                    if (!buildingMapItems.TryGetValue(levelIdAndMapItem.Item1, out List<IBuildingMapItem> items)) {
                        items = new List<IBuildingMapItem>();
                        buildingMapItems.Add(levelIdAndMapItem.Item1, items);
                    }
                    items.Add(levelIdAndMapItem.Item2);
                }
                // Map-item rows whose level id is not among the returned levels are dropped.
                // Levels without items keep the factory's MapItems value.
                foreach (var kvp in buildingMapItems) {
                    if (result.TryGetValue(kvp.Key, out ILevel level)) {
                        level.MapItems = kvp.Value;
                    }
                }

                // Returns the dictionary's values, whose order Dictionary does not guarantee to
                // match the row order.
                return result.Values;
            }, cancel);
        }

        /// <summary>
        /// Bind everything returned from a stored procedure that returns the Building and Level columns.
        /// </summary>
        private static class BuildingLevelColumns {
            /// <summary>
            /// Building columns carry a Building prefix and level columns a Level prefix, because
            /// both kinds share one row. There is no level BuildingId column; the level takes the
            /// building's id.
            /// </summary>
            private static DatabaseColumnBinder MapId = new DatabaseColumnBinder("MapId");
            private static DatabaseColumnBinder BuildingId = new DatabaseColumnBinder("BuildingId");
            private static DatabaseColumnBinder BuildingName = new DatabaseColumnBinder("BuildingName");
            private static DatabaseColumnBinder BuildingNote = new DatabaseColumnBinder("BuildingNote");
            private static DatabaseColumnBinder BuildingOutline = new DatabaseColumnBinder("BuildingOutline");
            private static DatabaseColumnBinder BuildingDefaultLevelId = new DatabaseColumnBinder("BuildingDefaultLevelId");
            private static DatabaseColumnBinder BuildingOrder = new DatabaseColumnBinder("BuildingOrder");
            private static DatabaseColumnBinder LevelId = new DatabaseColumnBinder("LevelId");
            private static DatabaseColumnBinder LevelName = new DatabaseColumnBinder("LevelName");
            private static DatabaseColumnBinder LevelNote = new DatabaseColumnBinder("LevelNote");
            private static DatabaseColumnBinder LevelOrder = new DatabaseColumnBinder("LevelOrder");

            /// <summary>
            /// Requires the level columns; forwards with allowLevelNull set to false.
            /// </summary>
            public static async Task<Tuple<IBuilding, ILevel>> BindAsync(DatabaseDataReader reader, 
                IBuildingFactory buildingFactory, ILevelFactory levelFactory) {
                return await BindAsync(reader, buildingFactory, levelFactory, false);
            }

            /// <summary>
            /// With allowLevelNull true, LevelId and LevelOrder are read with defaults of
            /// Guid.Empty and 0. An empty LevelId builds no level, so Item2 is null. For example, a
            /// building joined to no level row gives (building, null).
            /// </summary>
            public static async Task<Tuple<IBuilding, ILevel>> BindAsync(DatabaseDataReader reader, 
                IBuildingFactory buildingFactory, ILevelFactory levelFactory, bool allowLevelNull) {

                Guid mapId = MapId.GetGuid2(reader);
                Guid buildingId = BuildingId.GetGuid2(reader);
                String buildingName = BuildingName.GetString(reader, true);
                String buildingNote = BuildingNote.GetString(reader, true);
                // Same well-known binary parsing and spatial reference id as BuildingColumns.
                SqlGeography buildingOutline = SqlGeography.STPolyFromWKB(
                    new SqlBytes(await BuildingOutline.GetBytesAsync(reader)), 4326);
                Guid buildingDefaultLevelId = BuildingDefaultLevelId.GetGuid2(reader);
                Int32 buildingOrder = BuildingOrder.GetInt32(reader);

                IBuilding building = buildingFactory.CreateBuilding(buildingId, mapId, buildingName, buildingNote, buildingOutline, buildingDefaultLevelId, buildingOrder);

                ILevel level = null;
                Guid levelId = LevelId.GetGuid2(reader, allowLevelNull, Guid.Empty);
                // A level is built only for a non-empty id. Otherwise its name, note and order are
                // not read.
                if (levelId != Guid.Empty) {
                    String levelName = LevelName.GetString(reader, true);
                    String levelNote = LevelNote.GetString(reader, true);
                    Int32 levelOrder = LevelOrder.GetInt32(reader, allowLevelNull, 0);
                    level = levelFactory.CreateLevel(levelId, buildingId, levelName, levelNote, levelOrder);
                }

                return new Tuple<IBuilding, ILevel>(building, level);
            }
        }

        /// <summary>
        /// Sets level positions from the given orders in one transaction and audits each level
        /// reported back. It sends no event bus notification.
        /// </summary>
        public async Task ReorderLevels(UserId[] userIds, IEnumerable<ILevel> levels) {
            if (levels == null) {
                throw new ArgumentNullException(nameof(levels));
            }

            // Negative positions are rejected before the database is touched. Duplicates and gaps
            // are left to the procedure, whose errors are mapped below.
            if (levels.Any(x => x.Order < 0)) {
                throw new MapCommandSanityCheckFailedException("Level order <0 is not allowed");
            }

            // buildings holds each building once, as audit context. updatedLevels holds the level
            // rows as the procedure reported them.
            Dictionary<Guid, IBuilding> buildings = new Dictionary<Guid, IBuilding>();
            List<ILevel> updatedLevels = new List<ILevel>();
            await Connection.ExecuteRetryableAsync(async () => {
                await BeginTransaction(IsolationLevel.ReadCommitted);

                try {
                    PrepareStoredProcedureWithSchema("Reorder_Levels");
                    // Only Id, BuildingId and Order are sent, so names and notes are unaffected by
                    // this call.
                    BindDataTable("Levels", CreateReorderLevelDataTable(levels));
                    DatabaseDataReader reader = await ExecuteReaderAsync();
                    while (await reader.ReadAsync()) {
                        Tuple<IBuilding, ILevel> buildingAndLevelUpdated = await BuildingLevelColumns.BindAsync(
                            reader, ServiceContainer.BuildingFactory, ServiceContainer.LevelFactory);
                        updatedLevels.Add(buildingAndLevelUpdated.Item2);
                        if (!buildings.ContainsKey(buildingAndLevelUpdated.Item1.Id)) {
                            buildings.Add(buildingAndLevelUpdated.Item1.Id, buildingAndLevelUpdated.Item1);
                        }
                    }

                    // Commits only when at least one level was reported; otherwise the transaction
                    // is rolled back and nothing is audited.
                    if (updatedLevels.Count != 0) {
                        CommitTransaction();
                    } else {
                        RollbackTransaction();
                    }
                } catch (DatabaseException ex) {
                    buildings.Clear();
                    updatedLevels.Clear();
                    RollbackTransaction();
                    // Checked in order: the building-id predicate first, then duplicate orders
                    // through the unique-key test, then order gaps. Anything else is rethrown
                    // unchanged.
                    if (ex.IsNonUniqueBuildingId()) {
                        throw new MapCommandNonUniqueBuildingIdException();
                    }

                    if (ex.IsUniqueKeyViolation()) {
                        throw new MapCommandOrderDuplicateFoundException();
                    }

                    if (ex.IsOrderIdentityGapFound()) {
                        throw new MapCommandOrderGapFoundException();
                    }

                    throw;
                } catch (Exception) {
                    buildings.Clear();
                    updatedLevels.Clear();
                    RollbackTransaction();
                    throw;
                }
            });
            
            // Audits the reported level objects rather than the caller's, so each entry reflects
            // what the procedure returned.
            foreach (ILevel level in updatedLevels) {
                if (buildings.TryGetValue(level.BuildingId, out IBuilding building)) {
                    LevelAuditParameters auditParams = new LevelAuditParameters() { Building = building };
                    await level.AuditLogAsync(ServiceContainer, userIds, AuditAction.Changed, auditParams);
                }
            }
        }

        /// <summary>
        /// Reads all layers on one level without a transaction. Row binding is delegated to
        /// LayerComponent.LayerColumns with the layer factory.
        /// </summary>
        public async Task<IEnumerable<ILayer>> QueryLayersByLevelId(Guid levelId) {
            return await Connection.ExecuteRetryableAsync(async () => {
                List<ILayer> result = new List<ILayer>();
                PrepareStoredProcedureWithSchema("Query_Layers_By_Level_Id");
                BindUniqueIdentifier("LevelId", levelId);
                DatabaseDataReader reader = await ExecuteReaderAsync();
                while (await reader.ReadAsync()) {
                    result.Add(LayerComponent.LayerColumns.Bind(reader, ServiceContainer.LayerFactory));
                }

                return result;
            });
        }
    }
}
