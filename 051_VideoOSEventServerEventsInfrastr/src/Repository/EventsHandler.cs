/*
 * Stores events in SQL Server and reads them back, using stored procedures and a bulk staging
 * table. Each event is saved as XML whose root element carries a "clrclass" attribute holding the
 * CLR type name. On read, that attribute is looked up in the known-types map to choose the type to
 * deserialize into. Single writes first derive shared header columns and skip events whose
 * retention expiry has passed, then call an add procedure chosen by the event's runtime type. Bulk
 * writes fill the DataTable built by Start, copy it to a staging table and let a procedure report
 * the ids assigned to non-duplicate rows, so Start must run before WriteBulk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    /// <summary>
    /// Holds one reusable bulk DataTable between calls, so bulk writes through one instance share
    /// that table and its rows.
    /// </summary>
    public class EventsHandler: IDisposable
    {
        /// <summary>
        /// Output parameter filled by both add procedures with the new row's id;
        /// ExecuteAddProcedure finds it by this exact name, so every write path must declare it
        /// with this constant.
        /// </summary>
        private const string EventAddOutParamName = "@EventId";
        
        /// <summary>
        /// Supplies the expiry date that GetBaseEventParameters compares against the creation time
        /// and the current UTC time to decide whether an event is worth storing.
        /// </summary>
        private readonly IEventRetentionManager _eventRetentionManager;
        /// <summary>
        /// Used only to resolve an access control system id into its display name for the
        /// SystemName column.
        /// </summary>
        private readonly IAccessControlManager _accessControlManager;
        /// <summary>
        /// Its KnownTypesFullName map turns the clrclass text stored with each event back into a
        /// Type for deserialization.
        /// </summary>
        private readonly IEventServerTypes _eventServerTypes;
        /// <summary>
        /// Converts the header MessageId, together with the source kind, into the id stored in the
        /// MessageId column.
        /// </summary>
        private readonly ICorporateEventConverter _corporateEventConverter;
        private readonly ILogger _logger;

        public EventsHandler(IEventRetentionManager eventRetentionManager, IAccessControlManager accessControlManager, IEventServerTypes eventServerTypes, ICorporateEventConverter corporateEventConverter, ILogger logger)
        {
            _eventRetentionManager = eventRetentionManager;
            _accessControlManager = accessControlManager;
            _eventServerTypes = eventServerTypes;
            _corporateEventConverter = corporateEventConverter;
            _logger = logger;
        }

        //needed for bulk operations
        private DataTable _bulkInsertTable;

        /// <summary>
        /// Creates the schema of the in-memory bulk table; until this runs the table field is null,
        /// so WriteBulk and FillBulkTable depend on it having been called first.
        /// </summary>
        public void Start()
        {
            // Invariant culture keeps any culture-sensitive handling of the table's values
            // independent of the server's regional settings.
            _bulkInsertTable = new DataTable {Locale = CultureInfo.InvariantCulture};
            // Column order does not matter to the copy, because WriteBulk maps every column by
            // name; the names themselves must match the columns of Central.Event_Bulk.
            _bulkInsertTable.Columns.Add("UniqueId", typeof(Guid));
            _bulkInsertTable.Columns.Add("ObjectId", typeof(Guid));
            _bulkInsertTable.Columns.Add("CameraId", typeof(Guid));
            _bulkInsertTable.Columns.Add("MessageId", typeof(Guid));
            _bulkInsertTable.Columns.Add("UtcCreated", typeof(DateTime));
            _bulkInsertTable.Columns.Add("UtcExpires", typeof(DateTime));
            _bulkInsertTable.Columns.Add("Name", typeof(string));
            _bulkInsertTable.Columns.Add("Type", typeof(string));
            _bulkInsertTable.Columns.Add("Message", typeof(string));
            _bulkInsertTable.Columns.Add("CustomTag", typeof(string));
            _bulkInsertTable.Columns.Add("SourceName", typeof(string));
            _bulkInsertTable.Columns.Add("VendorName", typeof(string));
            _bulkInsertTable.Columns.Add("RuleType", typeof(string));
            _bulkInsertTable.Columns.Add("ObjectValue", typeof(string));
            _bulkInsertTable.Columns.Add("ObjectData", typeof(string));
            // Receives the per-event security flag passed to WriteBulk as the second tuple item.
            _bulkInsertTable.Columns.Add("Security", typeof(bool));
            _bulkInsertTable.Columns.Add("CredentialHolder", typeof(string));
            _bulkInsertTable.Columns.Add("TypeId", typeof(Guid));
            _bulkInsertTable.Columns.Add("SystemId", typeof(Guid));
            _bulkInsertTable.Columns.Add("SystemName", typeof(string));
            // Holds the serialized XML from GetEventXmlParameter, in the same clrclass-tagged form
            // that the read methods parse.
            _bulkInsertTable.Columns.Add("Data", typeof(string));
        }

        /// <summary>
        /// Fetches one event through a procedure that also applies authorization from the caller's
        /// SIDs and flags. An event that is missing or not visible yields empty XML, which raises
        /// ArgumentException; like every other failure here, it is caught below and surfaces as
        /// AlarmServiceFaultException.
        /// </summary>
        public BaseEvent Read(Guid id, IEnumerable<string> sids, bool isVmsAdmin, bool isServiceUser)
        {
            try
            {
                return    DBConnectionManager.SqlConnectionManager.ExecuteRetryable<BaseEvent>(connection =>
                {
                    // An administrator is treated as a service user too: isVmsAdmin true with
                    // isServiceUser false sends 1 for both bit parameters.
                    isServiceUser |= isVmsAdmin;
                    var cmd = connection.CreateCommand("[Central].[Event_GetWithAuthorization]");
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The outputs are read back by position (index 1 for @Xml, index 2 for
                    // @UtcExpires), so inserting a parameter ahead of them would shift those
                    // indexes.
                    var sqlParams = new[]
                    {
                        new DatabaseParameter("@UniqueId", SqlDbType.UniqueIdentifier) {Value = id},
                        new DatabaseParameter("@Xml", SqlDbType.NVarChar, -1)
                        {
                            Direction = ParameterDirection.Output
                        },
                        new DatabaseParameter("@UtcExpires", SqlDbType.DateTime)
                        {
                            Direction = ParameterDirection.Output
                        },
                        new DatabaseParameter("@Sids", SqlDbType.Xml) {Value = sids.SidsToXml()},
                        new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit) {Value = isVmsAdmin ? 1 : 0},
                        new DatabaseParameter("@IsServiceUser", SqlDbType.Bit) {Value = isServiceUser ? 1 : 0}
                    };
                    // The procedure returns its result through output parameters instead of rows.
                    cmd.AddParameters(sqlParams);
                    // The reader is opened and closed without reading any rows; SqlClient fills
                    // output parameter values only once the reader has been closed, so the reads
                    // below must come after this block.
                    using (cmd.ExecuteReader())
                    {
                    }
                    {
                        // A DBNull output turns into null through the 'as' cast, so a missing
                        // event and empty XML follow the same branch.
                        var eventLineXmlValue = sqlParams[1].Value as string;
                        if (string.IsNullOrEmpty(eventLineXmlValue))
                        {
                            throw new ArgumentException("No event with the specified id exists in the database.");
                        }

                        // Read event from database
                        var eventLine = XmlToBaseEvent(eventLineXmlValue);

                        // The column comes back with DateTimeKind Unspecified; SpecifyKind labels
                        // it as UTC without shifting the clock value. A DBNull leaves the
                        // deserialized ExpireTimestamp untouched.
                        var utcExpiresValue = sqlParams[2].Value;
                        if (utcExpiresValue is DateTime utcExpires)
                        {
                            eventLine.EventHeader.ExpireTimestamp =
                                DateTime.SpecifyKind(utcExpires, DateTimeKind.Utc);
                        }
                        return eventLine;
                    }
                });
                
            }
            catch (Exception ex)
            {
                // Only the message of the original exception is logged, and callers receive a
                // generic fault type whatever the cause.
                _logger.LogError($"Failed to read event from database with id = {id}. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Reading event failed", AlarmFaultType.SqlequalException);
            }
        }
        
        /// <summary>
        /// Same authorized single-event lookup as Read, but a missing or hidden event returns null
        /// here instead of raising a fault; other failures are logged and rethrown as
        /// AlarmServiceFaultException.
        /// </summary>
        public async Task<BaseEvent> ReadAsync(Guid id, IEnumerable<string> sids, bool isVmsAdmin, bool isServiceUser)
        {
            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync<BaseEvent>(async connection =>
            {
                // Promotes an administrator to service user before the flags are bound, as in
                // Read.
                isServiceUser |= isVmsAdmin;
                    // Output values are again read back by array index: 1 for @Xml and 2 for
                    // @UtcExpires.
                    var sqlParams = new[]
                    {
                        new DatabaseParameter("@UniqueId", SqlDbType.UniqueIdentifier) { Value = id },
                        new DatabaseParameter("@Xml", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Output },
                        new DatabaseParameter("@UtcExpires", SqlDbType.DateTime) { Direction = ParameterDirection.Output },
                        new DatabaseParameter("@Sids", SqlDbType.Xml) { Value = sids.SidsToXml() },
                        new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit) { Value = isVmsAdmin ? 1 : 0 },
                        new DatabaseParameter("@IsServiceUser", SqlDbType.Bit) { Value = isServiceUser ? 1 : 0 }
                    };
                using (var cmd = await connection.CreateCommandAsync("[Central].[Event_GetWithAuthorization]"))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.AddParameters(sqlParams);
                    // Output parameters become readable only after this empty reader block has
                    // closed the reader.
                    using (await cmd.ExecuteReaderAsync())
                    {
                    }
                    {
                        var eventLineXmlValue = sqlParams[1].Value as string;
                        if (string.IsNullOrEmpty(eventLineXmlValue))
                        {
                            // This null passes back through ExecuteRetryableAsync as the method's
                            // result, so callers must check for it.
                            return null;
                        }

                        // Read event from database
                        var eventLine = XmlToBaseEvent(eventLineXmlValue);

                        // A DateTime result is marked as UTC, as in Read; DBNull keeps the expiry
                        // that was deserialized.
                        var utcExpiresValue = sqlParams[2].Value;
                        if (utcExpiresValue is DateTime utcExpires)
                        {
                            eventLine.EventHeader.ExpireTimestamp =
                                DateTime.SpecifyKind(utcExpires, DateTimeKind.Utc);
                        }

                        return eventLine;
                    }
                }
            });
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to read event from database with id = {id}. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Reading event failed", AlarmFaultType.SqlequalException);
            }
        }

        /// <summary>
        /// Turns stored XML into an event. It peeks at the root's clrclass attribute to pick the
        /// concrete type, then deserializes the whole document as that type. The attribute text
        /// written by GetEventXmlParameter comes from Type.ToString(), so it must match a key in
        /// KnownTypesFullName, or the unknown-type fault below is raised.
        /// </summary>
        private BaseEvent XmlToBaseEvent(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                using (var xmlReader = XmlReader.Create(stream))
                {
                    // Only the first node is inspected, so the clrclass attribute must sit on the
                    // root element and that element must be the first node the reader reaches.
                    xmlReader.Read();
                    var effectiveReadTypeName = xmlReader.GetAttribute("clrclass");
                    if (_eventServerTypes.KnownTypesFullName.TryGetValue(
                        effectiveReadTypeName,
                        out var type))
                    {
                        try
                        {
                            // The XmlReader has already consumed part of the stream, so it must be
                            // rewound before the serializer reads the document from the start.
                            stream.Position = 0;
                            return (BaseEvent)EventSerializer.Deserialize(stream, type);
                        }
                        catch (System.Runtime.Serialization.SerializationException e)
                        {
                            _logger.LogError("Failed to deserialize event from database. Exception: " + e.Message);
                            // A serialization failure is reported with the SqlObjectException
                            // fault type, while an unrecognized clrclass below uses a different
                            // fault type, so callers can tell them apart.
                            throw new AlarmServiceFaultException("Reading event failed", AlarmFaultType.SqlObjectException);
                        }
                    }

                    throw new AlarmServiceFaultException("Reading event failed. Unknown type", AlarmFaultType.SqlequalException);

                }
            }
        }

        /// <summary>
        /// Fetches many events in one procedure call, filtered by the same authorization inputs.
        /// Rows are returned in reader order. Rows with a null Data column are skipped, and rows
        /// that fail to deserialize are logged and skipped. The result can therefore be shorter
        /// than eventIds, for example three ids with one unreadable row gives two events.
        /// </summary>
        public async Task<BaseEvent[]> ReadAsync(IEnumerable<Guid> eventIds, IEnumerable<string> sids, bool isVmsAdmin, bool isServiceUser)
        {
            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync<BaseEvent[]>(async connection =>
                {
                    var eventLines = new List<BaseEvent>();
                    using (var cmd = await connection.CreateCommandAsync("[Central].[Event_GetMany_Full]"))
                    {
                        // Admin implies service user here as well.
                        isServiceUser |= isVmsAdmin;
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The long timeout covers large id lists; SqlCommand's default is 30
                        // seconds.
                        cmd.CommandTimeout = 180; // 3 minutes
                        var sqlParams = new[]
                        {
                            new DatabaseParameter("@eventIds", SqlDbType.Xml) { Value = eventIds.IdsToXml() },
                            new DatabaseParameter("@sids", SqlDbType.Xml) { Value = sids.SidsToXml() },
                            new DatabaseParameter("@isVmsAdmin", SqlDbType.Bit) { Value = isVmsAdmin ? 1 : 0 },
                            new DatabaseParameter("@isServiceUser", SqlDbType.Bit) { Value = isServiceUser ? 1 : 0 }
                        };
                        cmd.AddParameters(sqlParams);

                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                try
                                {
                                    // The ordinal is looked up again for every row; the procedure
                                    // must return a column named Data.
                                    var dataOrdinal = reader.GetOrdinal("Data");
                                    if (!reader.IsDBNull(dataOrdinal))
                                    {
                                        // Data holds XML in the clrclass-tagged form written by
                                        // GetEventXmlParameter.
                                        var xml = reader.GetString(dataOrdinal);
                                        var eventLine = XmlToBaseEvent(xml);
                                        eventLines.Add(eventLine);
                                    }
                                }
                                catch (DatabaseException)
                                {
                                    // Database errors are rethrown so that the retry wrapper and
                                    // the outer catch handle them instead of the skip-and-continue
                                    // path below.
                                    throw;
                                }
                                catch (Exception e)
                                {
                                    // Since execution failed due to some other means (not query) lets just continue
                                    _logger.LogError(
                                        "Reading event from database failed - will continue fetching rest. Exception: " +
                                        e.Message);
                                }
                            }
                        }
                    }

                    return eventLines.ToArray();
                });
            }
            catch (Exception ex)
            {
                // Unlike the single-event reads, the fault message here includes the original
                // exception message.
                _logger.LogError($"Reading events from database failed. Exception: {ex.Message}", ex);
                throw new AlarmServiceFaultException($"Reading events failed. Exception: {ex.Message}", AlarmFaultType.UnspecifiedFault);
            }
        }

        /// <summary>
        /// Chooses the write path by runtime type. Anything that is not an AccessControlEvent, null
        /// included, goes to the analytics path, where a null event or header simply yields null.
        /// The security argument is used only on that path; access control events are always
        /// written with Security set to true.
        /// </summary>
        public EventWriteResponse Write(BaseEvent baseEvent, bool security)
        {
            var accessControlEvent = baseEvent as AccessControlEvent;
            if (accessControlEvent != null)
            {
                return WriteAccessControlEvent(accessControlEvent);
            }

            return WriteAnalyticsEvent(baseEvent, security);
        }

        /// <summary>
        /// Writes a batch in two steps: a bulk copy into a staging table, then a procedure that
        /// inserts the rows and reports the id of each and whether it was a duplicate. Only events
        /// that were stored, are not duplicates and are present in the parameter map come back,
        /// each with LocalId set. Events dropped as expired or headerless never reach the table.
        /// Nothing is caught here, so failures reach the caller as thrown.
        /// </summary>
        public IEnumerable<EventWriteResponse> WriteBulk(List<Tuple<BaseEvent, bool>> events)
        {
            // Filling the table inside the lambda works together with the Clear in the finally
            // block: every run of the lambda starts from an empty table and rebuilds its rows.
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<List<EventWriteResponse>>(connection =>
            {
                try
                {
                    // Map all events with related parameters.
                    var parametersMap = FillBulkTable(events);

                    // Insert in bulk.
                    using (var sqlBulk = new SqlBulkCopy(connection.Connection))
                    {
                        // The procedure below is called with no parameters, so the rows reach it
                        // only through this staging table.
                        sqlBulk.DestinationTableName = "Central.Event_Bulk";
                        // Map data table column names to actual table column names (ALSO FOR DataTable COLUMN NAME COORDINATION).
                        foreach (var column in _bulkInsertTable.Columns)
                            sqlBulk.ColumnMappings.Add(column.ToString(), column.ToString());
                        // Collects one response per stored, non-duplicate event, in the order the
                        // procedure returns rows.
                        var result = new List<EventWriteResponse>();
                        // Bulk copies time out after 30 seconds by default; this raises the limit
                        // to match the procedure call below.
                        sqlBulk.BulkCopyTimeout = 180; // 3 minutes
                        // Sends every row FillBulkTable produced for this call; the table must
                        // contain nothing from earlier calls, which the finally block ensures.
                        sqlBulk.WriteToServer(_bulkInsertTable);

                        // Let the SP insert the non-duplicate events and return their LocalIds.
                        var cmd = connection.CreateCommand("Central.Event_BulkAdd");
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180; // 3 minutes

                        // Each result row is expected to carry Id, UniqueId and Duplicate columns.
                        using (var reader = cmd.ExecuteReader())
                        {
                            // Map LocalId to event.
                            while (reader.Read())
                            {
                                // Rows without an Id or UniqueId cannot be matched to an event and
                                // are ignored.
                                if (reader.IsDBNull(reader.GetOrdinal("Id"))) continue;
                                // Keeps only the low 32 bits of the database id. For example,
                                // 4294967301 (0x100000005) becomes 5, and 4294967295 (0xFFFFFFFF)
                                // becomes -1 once cast to int in the default unchecked context.
                                var localId = (int)(reader.GetInt64(reader.GetOrdinal("Id")) & 0x00000000ffffffff);
                                if (reader.IsDBNull(reader.GetOrdinal("UniqueId"))) continue;
                                var id = reader.GetGuid(reader.GetOrdinal("UniqueId"));
                                // A null Duplicate value counts as not a duplicate; a true value
                                // means the row was not added, so the event is logged and left out
                                // of the result.
                                if (!reader.IsDBNull(reader.GetOrdinal("Duplicate")) &&
                                    reader.GetBoolean(reader.GetOrdinal("Duplicate")))
                                {
                                    _logger.LogDebug(
                                        string.Format(CultureInfo.InvariantCulture,
                                            "Duplicate event not added Id={0}",
                                            id));
                                    continue;
                                }

                                // UniqueIds that FillBulkTable did not put in the map are skipped.
                                if (!parametersMap.TryGetValue(id, out var toWrite)) continue;
                                // Replaces the -1 placeholder that FillBulkTable stored in the
                                // response.
                                toWrite.EventLine.LocalId = localId;
                                result.Add(toWrite);
                            }
                        }

                        return result;
                    }
                }
                finally
                {
                    // Runs whether the copy succeeds or fails. Clear removes the rows but keeps
                    // the columns, so the next call can refill the same table.
                    _bulkInsertTable.Clear();
                }
            });
        }

        private long ExecuteAddProcedure(string procedureName, List<DatabaseParameter> sqlParams)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<long>(connection =>
                {
                    using (var cmd = connection.CreateCommand(procedureName))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.AddParameters(sqlParams.ToArray());
                        cmd.ExecuteNonQuery();
                        // The output value is read from the caller's list after execution, so the
                        // list's parameter objects must be the ones bound to the command.
                        var outParam = sqlParams.FirstOrDefault(x=> x.ParameterName == EventAddOutParamName);
                        if (outParam == null || outParam.Value is DBNull)
                        {
                            return -1L;
                        }
                        return (long)outParam.Value;
                    }

                });
            }
            catch (Exception ex)
            {
                _logger.LogError($"Failed to write event to database. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Writing event failed", AlarmFaultType.InvalidDataException);
            }
        }

        /// <summary>
        /// Stores one access control event. It returns null when there is no header or the event
        /// has already expired, and otherwise a response carrying the new local id. The analytics
        /// slot of the response is null.
        /// </summary>
        private EventWriteResponse WriteAccessControlEvent(AccessControlEvent accessControlEvent)
        {
            var baseEventParameters = GetBaseEventParameters(accessControlEvent);
            if (baseEventParameters == null)
            {
                return null; // Event is probably already expired
            }

            // Gives defaults (empty name, no cardholder, empty camera id) when the system or
            // related items are missing.
            var accessControlEventParameters = GetAccessControlEventParameters(accessControlEvent);
            // The header source's camera wins; only when it is Guid.Empty is the first camera from
            // RelatedSurveillanceItems used instead. This procedure takes no MessageId but adds
            // system, type and credential holder parameters.
            var sqlParams = new List<DatabaseParameter>
            {
                new DatabaseParameter("@UniqueId", SqlDbType.UniqueIdentifier) {Value = baseEventParameters.Id},
                new DatabaseParameter("@ObjectId", SqlDbType.UniqueIdentifier, 40) {Value = baseEventParameters.ObjectId},
                new DatabaseParameter("@CameraId", SqlDbType.UniqueIdentifier, 40)
                {
                    Value = baseEventParameters.CameraId == Guid.Empty ? accessControlEventParameters.ReferencedCamera : baseEventParameters.CameraId
                },
                new DatabaseParameter("@UtcCreated", SqlDbType.DateTime) {Value = baseEventParameters.Timestamp},
                new DatabaseParameter("@UtcExpires", SqlDbType.DateTime) {Value = baseEventParameters.ExpireTime},
                new DatabaseParameter("@Name", SqlDbType.NVarChar, 110) {Value = baseEventParameters.Name},
                new DatabaseParameter("@Type", SqlDbType.NVarChar, 110) {Value = baseEventParameters.Type},
                new DatabaseParameter("@Message", SqlDbType.NVarChar, 110) {Value = baseEventParameters.Message},
                new DatabaseParameter("@CustomTag", SqlDbType.NVarChar, 110) {Value = baseEventParameters.CustomTag},
                new DatabaseParameter("@SourceName", SqlDbType.NVarChar, 110) {Value = baseEventParameters.SourceName},
                new DatabaseParameter("@VendorName", SqlDbType.NVarChar, 110)
                {
                    Value = accessControlEventParameters.VendorName
                },
                new DatabaseParameter("@RuleType", SqlDbType.NVarChar, 110) {Value = accessControlEventParameters.RuleType},
                new DatabaseParameter("@ObjectValue", SqlDbType.NVarChar, 100)
                {
                    Value = accessControlEventParameters.ObjectsValues
                },
                new DatabaseParameter("@ObjectData", SqlDbType.Text) {Value = accessControlEventParameters.ObjectsData},
                new DatabaseParameter("@Security", SqlDbType.Bit) {Value = true},
                new DatabaseParameter("@Xml", SqlDbType.NVarChar, -1) {Value = GetEventXmlParameter(accessControlEvent)},
                new DatabaseParameter(EventAddOutParamName, SqlDbType.BigInt)
                {
                    Direction = ParameterDirection.Output
                },
                new DatabaseParameter("@SystemId", SqlDbType.UniqueIdentifier)
                {
                    Value = accessControlEventParameters.AccessControlSystemId
                },
                new DatabaseParameter("@SystemName", SqlDbType.NVarChar, 110)
                {
                    Value = accessControlEventParameters.AccessControlSystemName
                },
                new DatabaseParameter("@TypeId", SqlDbType.UniqueIdentifier)
                {
                    Value = accessControlEventParameters.AccessControlEventTypeId
                },
                new DatabaseParameter("@CredentialHolder", SqlDbType.NVarChar, 110)
                {
                    Value = accessControlEventParameters.AccessControlCardHolderId
                }
            };

            // Returns -1 when the procedure does not supply an id.
            var localEventId = ExecuteAddProcedure("[Central].[Event_AddAccessControl]", sqlParams);
            return new EventWriteResponse(null, accessControlEventParameters, baseEventParameters, localEventId);
        }

        /// <summary>
        /// Stores any event that is not access control. A plain BaseEvent becomes null in the 'as'
        /// cast, and GetAnalyticsEventParameters then gives empty analytics columns. Expired or
        /// headerless events return null without touching the database.
        /// </summary>
        private EventWriteResponse WriteAnalyticsEvent(BaseEvent baseEvent, bool security)
        {
            var baseEventParameters = GetBaseEventParameters(baseEvent);
            if (baseEventParameters == null)
            {
                return null; // Event is probably already expired
            }

            var analyticsEventParameters = GetAnalyticsEventParameters(baseEvent as AnalyticsEvent);
            // An empty MessageId is sent as null instead of Guid.Empty; the camera falls back to
            // the first referenced camera, as in the access control path.
            var sqlParams = new List<DatabaseParameter>
            {
                new DatabaseParameter("@UniqueId", SqlDbType.UniqueIdentifier) {Value = baseEventParameters.Id},
                new DatabaseParameter("@ObjectId", SqlDbType.UniqueIdentifier, 40) {Value = baseEventParameters.ObjectId},
                new DatabaseParameter("@CameraId", SqlDbType.UniqueIdentifier, 40)
                {
                    Value = baseEventParameters.CameraId == Guid.Empty ? analyticsEventParameters.ReferencedCamera : baseEventParameters.CameraId
                },
                new DatabaseParameter("@MessageId", SqlDbType.UniqueIdentifier, 40)
                {
                    Value = baseEventParameters.MessageId == Guid.Empty ? null : (object)baseEventParameters.MessageId
                },
                new DatabaseParameter("@UtcCreated", SqlDbType.DateTime) {Value = baseEventParameters.Timestamp},
                new DatabaseParameter("@UtcExpires", SqlDbType.DateTime) {Value = baseEventParameters.ExpireTime},
                new DatabaseParameter("@Name", SqlDbType.NVarChar, 110) {Value = baseEventParameters.Name},
                new DatabaseParameter("@Type", SqlDbType.NVarChar, 110) {Value = baseEventParameters.Type},
                new DatabaseParameter("@Message", SqlDbType.NVarChar, 110) {Value = baseEventParameters.Message},
                new DatabaseParameter("@CustomTag", SqlDbType.NVarChar, 110) {Value = baseEventParameters.CustomTag},
                new DatabaseParameter("@SourceName", SqlDbType.NVarChar, 110) {Value = baseEventParameters.SourceName},
                new DatabaseParameter("@VendorName", SqlDbType.NVarChar, 110)
                {
                    Value = analyticsEventParameters.VendorName
                },
                new DatabaseParameter("@RuleType", SqlDbType.NVarChar, 110) {Value = analyticsEventParameters.RuleType},
                new DatabaseParameter("@ObjectValue", SqlDbType.NVarChar, 100)
                {
                    Value = analyticsEventParameters.ObjectsValues
                },
                new DatabaseParameter("@ObjectData", SqlDbType.Text) {Value = analyticsEventParameters.ObjectsData},
                new DatabaseParameter("@Security", SqlDbType.Bit) {Value = security},
                new DatabaseParameter("@Xml", SqlDbType.NVarChar, -1) {Value = GetEventXmlParameter(baseEvent)},
                new DatabaseParameter(EventAddOutParamName, SqlDbType.BigInt)
                {
                    Direction = ParameterDirection.Output
                }
            };

            // The response keeps both parameter sets so callers can see what was stored together
            // with the new id.
            var localEventId = ExecuteAddProcedure("[Central].[Event_Add]", sqlParams);
            return new EventWriteResponse(analyticsEventParameters, null, baseEventParameters, localEventId);

        }

        /// <summary>
        /// Builds the header columns shared by both write paths and by bulk writes. It returns null
        /// for a null event, a missing header, or an event that has already expired. For example,
        /// Timestamp 10:00 with a computed expiry of 09:59 returns null, and so does an expiry of
        /// 10:30 checked at 10:31 UTC.
        /// </summary>
        private BaseEventParameters GetBaseEventParameters(BaseEvent baseEvent)
        {
            if (baseEvent?.EventHeader == null)
            {
                return null;
            }

            // When the source or its FQID is missing, the MessageId conversion receives Guid.Empty
            // as the kind.
            var return_value = new BaseEventParameters()
            {
                Id = baseEvent.EventHeader.ID,
                Name = baseEvent.EventHeader.Name,
                Timestamp = baseEvent.EventHeader.Timestamp,
                Type = baseEvent.EventHeader.Type,
                Message = baseEvent.EventHeader.Message,
                MessageId = _corporateEventConverter.ConvertToStoredEventTypeId(baseEvent.EventHeader.MessageId, baseEvent.EventHeader.Source?.FQID?.Kind ?? Guid.Empty),
                CustomTag = baseEvent.EventHeader.CustomTag,
                ExpireTime = _eventRetentionManager.GetExpirationDate(baseEvent.EventHeader)
            };

            // The equal case also counts as expired, so a zero retention (expiry equal to
            // Timestamp) is never stored.
            if (return_value.ExpireTime <= return_value.Timestamp || return_value.ExpireTime <= DateTime.UtcNow)
            {
                // Event has already expired, and does not need to be written to database, since it will be purged anyway
                return null;
            }

            // With no source, SourceName stays null and ObjectId and CameraId stay Guid.Empty.
            // CameraId is set only when the source itself is a camera.
            if (baseEvent.EventHeader.Source != null)
            {
                return_value.SourceName = baseEvent.EventHeader.Source.Name;

                if (baseEvent.EventHeader.Source.FQID != null)
                {
                    return_value.ObjectId = baseEvent.EventHeader.Source.FQID.ObjectId;

                    if (baseEvent.EventHeader.Source.FQID.Kind == Kind.Camera)
                    {
                        return_value.CameraId = baseEvent.EventHeader.Source.FQID.ObjectId;
                    }
                }
            }

            return return_value;
        }

        /// <summary>
        /// Flattens an analytics event into text columns; a null event gives an object with every
        /// field at its default. Rule names are joined with ", ", so rules Motion and Line give
        /// "Motion, Line", and an empty list gives "".
        /// </summary>
        private static AnalyticsEventParameters GetAnalyticsEventParameters(AnalyticsEvent aEvent)
        {
            var return_value = new AnalyticsEventParameters();
            if (aEvent != null)
            {
                if (aEvent.Vendor != null)
                {
                    return_value.VendorName = aEvent.Vendor.Name;
                }

                if (aEvent.RuleList != null)
                {
                    var sb = new StringBuilder();
                    for (var i = 0; i < aEvent.RuleList.Count; i++)
                    {
                        sb.Append(aEvent.RuleList[i].Name);
                        if (i < aEvent.RuleList.Count - 1)
                        {
                            sb.Append(", ");
                        }
                    }

                    return_value.RuleType = sb.ToString();
                }

                if (aEvent.ObjectList != null)
                {
                    var sb = new StringBuilder();
                    for (var i = 0; i < aEvent.ObjectList.Count; i++)
                    {
                        // Each object contributes its Value, or its Name when Value is null. For
                        // example, {Name Car, Value null} and {Value 5} give "Car, 5".
                        var objectValue = aEvent.ObjectList[i].Value ?? aEvent.ObjectList[i].Name;
                        sb.Append(objectValue);
                        if (i < aEvent.ObjectList.Count - 1)
                        {
                            sb.Append(", ");
                        }
                    }

                    return_value.ObjectsValues = sb.ToString();
                }

                if (aEvent.ObjectList != null)
                {
                    // Null Data counts as empty text, so Data values "a" and null give "a, ",
                    // keeping one slot per object.
                    return_value.ObjectsData =
                        string.Join(", ", aEvent.ObjectList.Select(x => x.Data ?? string.Empty));
                }

                // Takes only the first reference that is a camera and has a non-empty ObjectId;
                // later cameras are ignored.
                if (aEvent.ReferenceList != null)
                {
                    foreach (var reference in aEvent.ReferenceList)
                    {
                        if (reference.FQID != null)
                        {
                            if (reference.FQID.ObjectId != Guid.Empty && reference.FQID.Kind == Kind.Camera)
                            {
                                return_value.ReferencedCamera = reference.FQID.ObjectId;
                                break;
                            }
                        }
                    }
                }
            }

            return return_value;
        }

        /// <summary>
        /// Maps an access control event to the same column set as analytics events. RuleType holds
        /// the event type id as text, both CredentialHolder and ObjectsValues hold the first
        /// related credential holder id, VendorName is empty and ObjectsData is left unset.
        /// ReferencedCamera is the first related item whose kind is Camera.
        /// </summary>
        private AccessControlEventParameters GetAccessControlEventParameters(AccessControlEvent accessControlEvent)
        {
            var return_value = new AccessControlEventParameters();
            if (accessControlEvent != null)
            {
                return_value.AccessControlSystemId = accessControlEvent.AccessControlSystemId;
                // When the system cannot be found, the system name stays null.
                var accessControlSystem = _accessControlManager.GetAccessControlSystem(return_value.AccessControlSystemId);
                if (accessControlSystem != null)
                {
                    return_value.AccessControlSystemName = accessControlSystem.GetAccessControlSystemManager().Name;
                }

                return_value.AccessControlEventTypeId = accessControlEvent.AccessControlEventTypeId;
                if (accessControlEvent.RelatedAccessControlCredentialHolderIds != null && accessControlEvent.RelatedAccessControlCredentialHolderIds.Length > 0)
                {
                    return_value.AccessControlCardHolderId = accessControlEvent.RelatedAccessControlCredentialHolderIds[0];
                }

                return_value.VendorName = string.Empty;
                return_value.RuleType = accessControlEvent.AccessControlEventTypeId.ToString();

                if (accessControlEvent.RelatedAccessControlCredentialHolderIds != null && accessControlEvent.RelatedAccessControlCredentialHolderIds.Length > 0)
                {
                    return_value.ObjectsValues = accessControlEvent.RelatedAccessControlCredentialHolderIds[0];
                }

                if (accessControlEvent.RelatedSurveillanceItems != null)
                {
                    foreach (var fqid in accessControlEvent.RelatedSurveillanceItems)
                    {
                        if (fqid.Kind == Kind.Camera)
                        {
                            return_value.ReferencedCamera = fqid.ObjectId;
                            break;
                        }
                    }
                }
            }

            return return_value;
        }

        /// <summary>
        /// Serializes an event to XML with the serializer for its runtime type and appends the
        /// clrclass attribute that XmlToBaseEvent reads. If one of the four caught exceptions
        /// occurs, it serializes again as plain BaseEvent and tags it with BaseEvent's type name,
        /// so the event reads back as BaseEvent and loses subtype data. If that second attempt
        /// fails, an InvalidDataException fault is raised. Other exception types from the first
        /// attempt propagate unchanged.
        /// </summary>
        private static string GetEventXmlParameter(BaseEvent baseEvent)
        {
            bool failed;

            try
            {
                var serialized = new XmlDocument();
                using (var writer = serialized.CreateNavigator().AppendChild())
                {
                    SerializerFactory.Create(baseEvent.GetType()).WriteObject(writer, baseEvent);
                }

                // Type.ToString() gives the namespace-qualified name, which is the form looked up
                // in KnownTypesFullName.
                var clrClassAttrib = serialized.CreateAttribute("clrclass");
                clrClassAttrib.InnerText = baseEvent.GetType().ToString();
                serialized.DocumentElement.Attributes.Append(clrClassAttrib);

                return serialized.OuterXml;
            }
            catch (ArgumentException)
            {
                failed = true;
            }
            catch (System.Runtime.Serialization.InvalidDataContractException)
            {
                failed = true;
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                failed = true;
            }
            catch (QuotaExceededException)
            {
                failed = true;
            }

            // Set only by the catch blocks above, since the try block returns on success.
            if (failed)
            {
                try
                {
                    var serialized = new XmlDocument();
                    using (var writer = serialized.CreateNavigator().AppendChild())
                    {
                        SerializerFactory.Create(typeof(BaseEvent)).WriteObject(writer, baseEvent);
                    }

                    var clrClassAttrib = serialized.CreateAttribute("clrclass");
                    clrClassAttrib.InnerText = typeof(BaseEvent).ToString();
                    serialized.DocumentElement.Attributes.Append(clrClassAttrib);

                    return serialized.OuterXml;
                }
                catch (Exception)
                {
                    throw new AlarmServiceFaultException("Writing event failed",
                        AlarmFaultType.InvalidDataException);
                }
            }

            return null;
        }

        /// <summary>
        /// Adds one staging row per storable event and maps its UniqueId to a response with LocalId
        /// -1. Events with no header or already expired get neither a row nor a map entry. If two
        /// events share an Id, both rows are added but the map keeps only the later response.
        /// </summary>
        private Dictionary<Guid, EventWriteResponse> FillBulkTable(List<Tuple<BaseEvent, bool>> events)
        {
            var parametersDictionary = new Dictionary<Guid, EventWriteResponse>();
            foreach (var @event in events)
            {
                AnalyticsEventParameters analyticsEventParameters = null;
                BaseEventParameters baseEventParameters = null;
                AccessControlEventParameters accessControlEventParameters = null;
                var row = _bulkInsertTable.NewRow();
                baseEventParameters = GetBaseEventParameters(@event.Item1);
                if (baseEventParameters != null)
                {
                    row["UniqueId"] = baseEventParameters.Id;
                    row["ObjectId"] = baseEventParameters.ObjectId;
                    row["CameraId"] = baseEventParameters.CameraId;
                    // Unlike the single analytics write, an empty MessageId is stored here as
                    // Guid.Empty.
                    row["MessageId"] = baseEventParameters.MessageId;
                    row["UtcCreated"] = baseEventParameters.Timestamp;
                    row["UtcExpires"] = baseEventParameters.ExpireTime;
                    row["Name"] = baseEventParameters.Name;
                    row["Type"] = baseEventParameters.Type;
                    row["Message"] = baseEventParameters.Message;
                    row["CustomTag"] = baseEventParameters.CustomTag;
                    row["SourceName"] = baseEventParameters.SourceName;
                    // Item2 is the caller's security flag, stored for every kind of event.
                    row["Security"] = @event.Item2;

                    // Events of neither subtype leave the vendor, rule, object and access control
                    // columns as DBNull.
                    if (@event.Item1 is AnalyticsEvent analyticsEvent)
                    {
                        analyticsEventParameters = GetAnalyticsEventParameters(analyticsEvent);
                        row["VendorName"] = analyticsEventParameters.VendorName;
                        row["RuleType"] = analyticsEventParameters.RuleType;
                        row["ObjectValue"] = analyticsEventParameters.ObjectsValues;
                        row["ObjectData"] = analyticsEventParameters.ObjectsData;
                    }
                    else if (@event.Item1 is AccessControlEvent accessControlEvent)
                    {
                        accessControlEventParameters = GetAccessControlEventParameters(accessControlEvent);
                        row["VendorName"] = accessControlEventParameters.VendorName;
                        row["RuleType"] = accessControlEventParameters.RuleType;
                        row["ObjectValue"] = accessControlEventParameters.ObjectsValues;
                        row["ObjectData"] = accessControlEventParameters.ObjectsData;
                        // Only access control rows fill the CredentialHolder, TypeId, SystemId and
                        // SystemName columns.
                        row["CredentialHolder"] = accessControlEventParameters.AccessControlCardHolderId;
                        row["TypeId"] = accessControlEventParameters.AccessControlEventTypeId;
                        row["SystemId"] = accessControlEventParameters.AccessControlSystemId;
                        row["SystemName"] = accessControlEventParameters.AccessControlSystemName;
                    }

                    // The -1 is a placeholder that WriteBulk overwrites once the procedure reports
                    // the stored id.
                    parametersDictionary[baseEventParameters.Id] = new EventWriteResponse(analyticsEventParameters,
                        accessControlEventParameters, baseEventParameters, -1L);

                    // A serialization fault thrown here leaves the method before the row is added;
                    // the finally block in WriteBulk still clears rows added earlier.
                    row["Data"] = GetEventXmlParameter(@event.Item1);
                    _bulkInsertTable.Rows.Add(row);
                }
            }

            return parametersDictionary;
        }
        /// <summary>
        /// Follows the standard dispose pattern; with no finalizer declared here, SuppressFinalize
        /// only matters for derived classes that add one.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the bulk table and nulls the field, so WriteBulk needs another Start before it
        /// can run again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_bulkInsertTable != null)
                {
                    _bulkInsertTable.Dispose();
                    _bulkInsertTable = null;
                }
            }
        }
    }
}
