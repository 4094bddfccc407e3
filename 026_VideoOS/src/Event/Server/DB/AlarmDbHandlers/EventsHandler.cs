/*
 * Stores events in SQL Server and loads them back, in single, batched and bulk forms. Each write
 * flattens an event into column values and also serializes the whole event to XML, with a clrclass
 * attribute naming its CLR type. Reads find that attribute to pick the registered type and
 * deserialize the XML back into a BaseEvent. Bulk writes fill an instance DataTable, copy it into
 * a staging table with SqlBulkCopy, then run a procedure that returns the database id for each
 * row. SQL errors are turned into RetryException (instant or delayed) or
 * AlarmServiceFaultException. Start must run before WriteBulk, and Dispose releases the staging
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.DB.Utils;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
    /// <summary>
    /// The instance holds the server, used only to look up event retention, and the reusable bulk
    /// staging table. The read methods and the single-event helpers are static and share no state
    /// with it.
    /// </summary>
    public class EventsHandler : IDisposable
    {
        /// <summary>
        /// Log group for general read and write failures. The retryable SQL conditions log under
        /// SqlCommandLogGroup.
        /// </summary>
        private const string LogGroup = "EventHandler";
        private const string SqlCommandLogGroup = "XPathSqlCommand";

        /// <summary>
        /// Only GetBaseEventParameters uses this, to ask the event retention manager for each
        /// event's expiry time.
        /// </summary>
        private Server _server;
        /// <summary>
        /// Null until Start builds it and null again after Dispose. FillBulkTable adds rows to it,
        /// WriteBulk sends them and then clears it, so it holds one batch at a time.
        /// </summary>
        private DataTable _bulkInsertTable = null;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public EventsHandler(Server server)
        {
            // Only stores the server. The bulk table is built later in Start, so WriteBulk cannot
            // be used until Start has run.
            _server = server;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public void Start()
        {
            // InvariantCulture keeps the table's culture-sensitive behaviour the same on every
            // host. WriteBulk maps these columns to the destination by name, so each name must
            // match a column of Central.Event_Bulk.
            _bulkInsertTable = new DataTable();
            _bulkInsertTable.Locale = CultureInfo.InvariantCulture;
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
            _bulkInsertTable.Columns.Add("Security", typeof(bool));
            _bulkInsertTable.Columns.Add("CredentialHolder", typeof(string));
            _bulkInsertTable.Columns.Add("TypeId", typeof(Guid));
            _bulkInsertTable.Columns.Add("SystemId", typeof(Guid));
            _bulkInsertTable.Columns.Add("SystemName", typeof(string));
            // Holds the full event XML from GetEventXmlParameter. This is the value the read
            // methods deserialize later.
            _bulkInsertTable.Columns.Add("Data", typeof(string));
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "False positive since the XmlReader does not dispose the MemoryStream")]
        public static BaseEvent Read(Guid id)
        {
            string xml;
            BaseEvent bEvent = null;
            DateTime? expire;

            using (SqlConnection conn = DBConnectionManager.OpenConnection())
            {
                // This check sits outside the try, so a bad connection reaches the caller as a
                // DbConnection fault rather than being turned into a Read fault.
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }

                // A size of -1 on @Xml makes it nvarchar(max), so large event documents are not
                // truncated.
                SqlCommand cmd = new SqlCommand("[Central].[Event_Get]", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter[] sqlParams = new SqlParameter[]
                {
                   new SqlParameter("@UniqueId", SqlDbType.UniqueIdentifier) { Value = id },
                   new SqlParameter("@Xml", SqlDbType.NVarChar, -1) { Direction = ParameterDirection.Output },
                   new SqlParameter("@UtcExpires", SqlDbType.DateTime) { Direction = ParameterDirection.Output }
                };
                cmd.Parameters.AddRange(sqlParams);

                try
                {
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Output parameters are read after the reader is closed, since they are
                        // only populated then; an empty or null Xml value is treated as "no such
                        // event".
                        reader.Close();
                        // Index 1 is @Xml and index 2 is @UtcExpires in the array order above.
                        // Reordering the array would break these reads.
                        xml = sqlParams[1].Value as string;
                        if (string.IsNullOrEmpty(xml))
                        {
                            // The catch below turns this into a Read fault, so callers cannot tell
                            // a missing id from other read errors.
                            throw new ArgumentException("No event with the specified id exists in the database.");
                        }
                        bEvent = XmlToBaseEvent(xml);

                        // A DBNull output gives null through the "as" cast, and the expiry from
                        // the deserialized XML is then kept.
                        expire = sqlParams[2].Value as DateTime?;
                        if (expire.HasValue)
                        {
                            // A SQL datetime comes back with Kind Unspecified. SpecifyKind labels
                            // it UTC without shifting it, so 12:00 stays 12:00 with Kind Utc.
                            bEvent.EventHeader.ExpireTimestamp = DateTime.SpecifyKind(expire.Value, DateTimeKind.Utc);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Faults raised inside, such as the Serialization fault from XmlToBaseEvent,
                    // pass through unchanged so their fault type is kept.
                    if (e is AlarmServiceFaultException)
                        throw;

                    Loggers.Log.Error(LogGroup, "Failed to read event from database with id = " + id + ". Exception: " + e.Message);
                    throw new AlarmServiceFaultException("Reading event failed", AlarmFaultType.Read);
                }
            }
            return bEvent;
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "False positive since the XmlReader does not dispose the MemoryStream")]
        private static BaseEvent XmlToBaseEvent(string xml)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            using (XmlReader reader = XmlReader.Create(ms))
            {
                // Moves the reader to the first node of the document, where clrclass is read.
                reader.Read();
                string clrClass = reader.GetAttribute("clrclass");
                // Only type names registered in KnownTypesFullName can be read. Any other name
                // becomes a Read fault with "Unknown type".
                if (EventServerTypes.KnownTypesFullName.ContainsKey(clrClass))
                {
                    try
                    {
                        // Reading the first node consumed bytes from the stream, so it is rewound
                        // to let the serializer start at the beginning of the document.
                        ms.Position = 0;
                        return (BaseEvent)EventSerializer.Deserialize(ms, EventServerTypes.KnownTypesFullName[clrClass]);
                    }
                    catch (SerializationException e)
                    {
                        Loggers.Log.Error(LogGroup, "Failed to deserialize event from database. Exception: " + e.Message);
                        throw new AlarmServiceFaultException("Reading event failed", AlarmFaultType.Serialization);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Reading event failed. Unknown type", AlarmFaultType.Read);
                }
            }
        }

        /// <summary>
        /// Loads many events in one round trip. The event ids, SIDs and role ids are passed to the
        /// procedure as XML lists, and it returns only the rows it selects for them. Rows that
        /// cannot be turned into events are logged and skipped, so the result can hold fewer events
        /// than the ids requested.
        /// </summary>
        internal static async Task<BaseEvent[]> Read(Guid[] eventIds, string[] sids, Guid[] roleIds)
        {
            SqlConnection connection = null;
            SqlCommand cmd = null;
            List<BaseEvent> output = new List<BaseEvent>();

            try
            {
                connection = DBConnectionManager.OpenConnectionAsync();
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                {
                    // The connection is disposed here because the fault thrown next does not pass
                    // through the finally below.
                    connection.Dispose();
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
                
                cmd = new SqlCommand("[Central].[Event_GetMany_Full]", connection);

                cmd.CommandType = CommandType.StoredProcedure;
                // Allows the query up to 180 seconds, instead of the ADO.NET default, for large id
                // lists.
                cmd.CommandTimeout = 180;
                
                SqlParameter[] sqlParams = new SqlParameter[]
                {
                    new SqlParameter("@eventIds", SqlDbType.Xml),
                    new SqlParameter("@sids", SqlDbType.Xml),
                    new SqlParameter("@roleIds", SqlDbType.Xml)
                };

                // Each array becomes an XML document through ToXmlConverters to match the
                // Xml-typed parameters.
                sqlParams[0].Value = ToXmlConverters.IdsToXml(eventIds);
                sqlParams[1].Value = ToXmlConverters.SidsToXml(sids);
                sqlParams[2].Value = ToXmlConverters.IdsToXml(roleIds);

                cmd.Parameters.AddRange(sqlParams);

                try
                {
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        try
                        {
                            while (await reader.ReadAsync())
                            {
                                try
                                {
                                    // Rows whose Data column is NULL are skipped without logging
                                    // and add nothing to the output.
                                    if (!reader.IsDBNull(reader.GetOrdinal("Data")))
                                    {
                                        string xml = reader.GetString(reader.GetOrdinal("Data"));
                                        output.Add(XmlToBaseEvent(xml));
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A bad row, for example one with an unknown clrclass, is only
                                    // logged so the rest of the rows are still read.
                                    Loggers.Log.Error(LogGroup, "Reading event from database failed - will continue fetching rest. Exception: " + e.Message);
                                    continue;
                                }
                            }
                        }
                        catch (Exception re)
                        {
                            // Failures while advancing the reader itself, unlike per-row failures,
                            // end the whole read.
                            Loggers.Log.Error(LogGroup, "Reading events from database failed. Exception: " + re.Message);
                            throw new AlarmServiceFaultException("Reading events failed. Exception: " + re.Message, AlarmFaultType.DbRead);
                        }
                        return output.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    // Everything escaping the inner block lands here, including the DbRead fault
                    // from above. That fault is wrapped again, so its message carries the "Reading
                    // events failed" prefix twice.
                    Loggers.Log.Error(LogGroup, "Reading events from database failed. Exception: " + ex.Message, ex);
                    throw new AlarmServiceFaultException("Reading events failed. Exception: " + ex.Message, AlarmFaultType.DbRead);
                }
                finally
                {
                    // Disposes the command and connection on every way out of the inner try,
                    // whether it returns or throws.
                    cmd.Dispose();
                    connection.Dispose();
                }
            }
            catch(SqlException ce)
            {
                Loggers.Log.Error(LogGroup, "Reading events from database failed. SqlException: " + ce.Message);
                cmd?.Dispose();
                connection?.Dispose();
                throw new AlarmServiceFaultException("Reading events failed. SqlException: " + ce.Message, AlarmFaultType.DbRead);
            }
            catch(InvalidOperationException ioe)
            {
                Loggers.Log.Error(LogGroup, "Reading events from database failed. InvalidOperationException: " + ioe.Message);
                cmd?.Dispose();
                connection?.Dispose();
                throw new AlarmServiceFaultException("Reading events failed. InvalidOperationException: " + ioe.Message, AlarmFaultType.DbRead);
            }
            catch(System.Configuration.ConfigurationException coe)
            {
                Loggers.Log.Error(LogGroup, "Reading events from database failed. ConfigurationException: " + coe.Message);
                cmd?.Dispose();
                connection?.Dispose();
                throw new AlarmServiceFaultException("Reading events failed. ConfigurationException: " + coe.Message, AlarmFaultType.DbRead);
            }
        }

        /// <summary>
        /// Sends access control events to their own procedure, which always marks them as security
        /// events. Every other event goes through the analytics path with the given flag. Returns
        /// null when the event is skipped for missing header data or expiry.
        /// </summary>
        internal EventWriteResponse Write(BaseEvent baseEvent, bool security)
        {
            // AccessControlEvent is checked first, so it never reaches the analytics path even if
            // it also carried analytics data.
            AccessControlEvent acEvent = baseEvent as AccessControlEvent;
            if (acEvent != null)
                return WriteAccessControlEvent(acEvent);

            return WriteAnalyticsEvent(baseEvent, security);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        internal IEnumerable<EventWriteResponse> WriteBulk(List<Tuple<BaseEvent, bool>> events)
        {
            // This must come before the bulk copy. It fills _bulkInsertTable and returns the
            // prepared responses keyed by each event's unique id.
            Dictionary<Guid, EventWriteResponse> lookup = FillBulkTable(events);

            try
            {
                using (SqlConnection conn = DBConnectionManager.OpenConnection())
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(conn))
                {
                    // The rows go first to this staging table. Event_BulkAdd below then processes
                    // them and reports the outcome of each one.
                    bulkCopy.DestinationTableName = "Central.Event_Bulk";

                    // Maps each column to the destination column of the same name, so column order
                    // in the DataTable does not matter.
                    foreach (var column in _bulkInsertTable.Columns)
                        bulkCopy.ColumnMappings.Add(column.ToString(), column.ToString());

                    List<EventWriteResponse> writeResponses = new List<EventWriteResponse>();

                    bulkCopy.BulkCopyTimeout = 180;
                    // Sends every row of the batch to the staging table in one operation, with up
                    // to 180 seconds allowed.
                    bulkCopy.WriteToServer(_bulkInsertTable);

                    SqlCommand cmd = new SqlCommand("Central.Event_BulkAdd", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 180;
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                            {
                                // Keeps the low 32 bits of the 64-bit id. For example 4294967301
                                // (0x100000005) becomes 5.
                                int databaseId = (int)(reader.GetInt64(reader.GetOrdinal("Id")) & 0xFFFFFFFF);

                                if (!reader.IsDBNull(reader.GetOrdinal("UniqueId")))
                                {
                                    Guid uId = reader.GetGuid(reader.GetOrdinal("UniqueId"));

                                    // Rows the procedure flags as Duplicate were not added. They
                                    // get no response and no LocalId.
                                    if (!reader.IsDBNull(reader.GetOrdinal("Duplicate")) && reader.GetBoolean(reader.GetOrdinal("Duplicate")))
                                    {
                                        Loggers.Log.Debug(LogGroup, String.Format(CultureInfo.InvariantCulture, "Duplicate event not added Id={0}", uId));
                                        continue;
                                    }

                                    EventWriteResponse ewr;
                                    // Only ids prepared by FillBulkTable get a response. Any other
                                    // UniqueId the procedure returns is ignored.
                                    if (lookup.TryGetValue(uId, out ewr))
                                    {
                                        // Replaces the -1 placeholder that FillBulkTable stored
                                        // with the id the database assigned.
                                        ewr.EventLine.LocalId = databaseId;
                                        writeResponses.Add(ewr);
                                    }
                                }
                            }
                        }
                    }
                    return writeResponses;
                }
            }
            catch (SqlException SQLex)
            {
                // The error numbers the log texts call a deadlock, a missing prepared statement
                // and an unresponsive server become RetryException, immediate for the deadlock and
                // delayed for the others. Other SQL errors are rethrown unchanged.
                if (SQLex.Number == 1205)
                {
                    Loggers.Log.Error(LogGroup, "Sql Deadlocked exception. Retry");
                    throw new RetryException(RetryType.Instant);
                }
                else if (SQLex.Number == 8179)
                {
                    Loggers.Log.Debug(SqlCommandLogGroup, "Sql prepare statement not found - retry");
                    throw new RetryException(RetryType.Delayed);
                }
                else if (SQLex.Number == 233)
                {
                    Loggers.Log.Debug(SqlCommandLogGroup, "Sql server is not responding  - retry");
                    throw new RetryException(RetryType.Delayed);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, failure and retry alike, so the next call starts with an empty
                // table. A retried batch must therefore be passed in again in full.
                _bulkInsertTable.Clear();
            }
        }
        
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "This is a stored procedure that is called. Not a string command")]
        private static long ExecuteAddProcedure(string procedureName, SqlParameter[] sqlParams, int outputIndex)
        {
            try
            {
                using (SqlConnection conn = DBConnectionManager.OpenConnection())
                {
                    // A connection that fails to open is treated as temporary, so the caller
                    // retries later instead of getting a write fault.
                    if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                    {
                        Loggers.Log.Debug(SqlCommandLogGroup, "Sql connection failed to open  - retry");
                        throw new RetryException(RetryType.Delayed);
                    }
                    using (SqlCommand cmd = new SqlCommand(procedureName, conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The parameters are added to this command, and their output values are
                        // read back from the caller's array after execution.
                        cmd.Parameters.AddRange(sqlParams);
                        try
                        {
                            cmd.ExecuteNonQuery();
                            // -1 is the same "no id" value that FillBulkTable uses for responses
                            // not yet written.
                            if (sqlParams[outputIndex].Value is DBNull)
                            {
                                return -1;
                            }
                            // The output must be BigInt. A value of another type fails the cast,
                            // and the catch below turns that into a DbWrite fault.
                            return (long)sqlParams[outputIndex].Value;
                        }
                        catch (SqlException SQLex)
                        {
                            // Same retry rules as WriteBulk: the deadlock is retried at once, the
                            // prepared-statement and no-response cases after a delay.
                            if (SQLex.Number == 1205)
                            {
                                Loggers.Log.Error(LogGroup, "Sql Deadlocked exception. Retry");
                                throw new RetryException(RetryType.Instant);
                            }
                            else if (SQLex.Number == 8179)
                            {
                                Loggers.Log.Debug(SqlCommandLogGroup, "Sql prepare statement not found - retry");
                                throw new RetryException(RetryType.Delayed);
                            }
                            else if (SQLex.Number == 233)
                            {
                                Loggers.Log.Debug(SqlCommandLogGroup, "Sql server is not responding  - retry");
                                throw new RetryException(RetryType.Delayed);
                            }
                            else
                            {
                                // Logs every SQL error detail before rethrowing, since the outer
                                // catch later replaces the SqlException with a generic fault.
                                string errorMessage =
                                    "Failed to write event to database. " + Environment.NewLine +
                                    "  SqlException: Message: " + SQLex.Message + Environment.NewLine +
                                    "                InnerException.Message: " + (SQLex.InnerException?.Message ?? "Null") + Environment.NewLine +
                                    "                InnerException.Type: " + (SQLex.InnerException?.GetType().Name ?? "Null") + Environment.NewLine +
                                    "                Number: " + SQLex.Number.ToString(CultureInfo.InvariantCulture) + Environment.NewLine +
                                    "                ErrorCode: " + SQLex.ErrorCode.ToString(CultureInfo.InvariantCulture) + Environment.NewLine +
                                    "                Procedure: " + SQLex.Procedure + Environment.NewLine +
                                    "                State: " + SQLex.State.ToString(CultureInfo.InvariantCulture) + Environment.NewLine +
                                    "                Source: " + SQLex.Source + Environment.NewLine;

                                Loggers.Log.Error(LogGroup, errorMessage);
                                // This SqlException is not caught by the sibling catch below. It
                                // reaches the outer catch, where it is logged again and wrapped as
                                // a DbWrite fault.
                                throw;
                            }
                        }
                        catch (Exception e)
                        {
                            // Retry and fault exceptions pass through unchanged so callers can
                            // still tell them apart.
                            if (e is AlarmServiceFaultException || e is RetryException)
                                throw;

                            Loggers.Log.Error(LogGroup, "Failed to write event to database. Exception: " + e.Message);
                            throw new AlarmServiceFaultException("Writing event failed", AlarmFaultType.DbWrite);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures from opening the connection or building the command, and the
                // SqlException rethrown above, and turns each into a DbWrite fault.
                if (e is AlarmServiceFaultException || e is RetryException)
                    throw;

                Loggers.Log.Error(LogGroup, "Failed to write event to database. Exception: " + e.Message);
                throw new AlarmServiceFaultException("Writing event failed", AlarmFaultType.DbWrite);
            }
        }

        /// <summary>
        /// Writes one access control event through Event_AddAccessControl. It combines the header
        /// fields with the access control details and returns a response carrying the new local id.
        /// </summary>
        private EventWriteResponse WriteAccessControlEvent(AccessControlEvent accessControlEvent)
        {
            // Base event parameters
            BaseEventParameters baseEventParameters = GetBaseEventParameters(accessControlEvent);
            // Null means the event has no header or has already expired. Nothing is written in
            // that case.
            if (baseEventParameters == null)
                return null;

            // AccessControl event parameters
            AccessControlEventParameters accessControlEventParameters = GetAccessControlEventParameters(accessControlEvent);

            SqlParameter[] sqlParams =
            {
                new SqlParameter("@UniqueId", SqlDbType.UniqueIdentifier) { Value = baseEventParameters.Id },
                new SqlParameter("@ObjectId", SqlDbType.UniqueIdentifier, 40) { Value = baseEventParameters.ObjectId },
                new SqlParameter("@CameraId", SqlDbType.UniqueIdentifier, 40) { Value = (baseEventParameters.CameraId == Guid.Empty) ? accessControlEventParameters.ReferencedCamera : (object)baseEventParameters.CameraId },
                new SqlParameter("@UtcCreated", SqlDbType.DateTime) { Value = baseEventParameters.Timestamp },
                new SqlParameter("@UtcExpires", SqlDbType.DateTime) { Value = baseEventParameters.ExpireTime },
                new SqlParameter("@Name", SqlDbType.NVarChar, 110) { Value = baseEventParameters.Name },
                new SqlParameter("@Type", SqlDbType.NVarChar, 110) { Value = baseEventParameters.Type },
                new SqlParameter("@Message", SqlDbType.NVarChar, 110) { Value = baseEventParameters.Message },
                new SqlParameter("@CustomTag", SqlDbType.NVarChar, 110) { Value = baseEventParameters.CustomTag },
                new SqlParameter("@SourceName", SqlDbType.NVarChar, 110) { Value = baseEventParameters.SourceName },
                new SqlParameter("@VendorName", SqlDbType.NVarChar, 110) { Value = accessControlEventParameters.VendorName },
                new SqlParameter("@RuleType", SqlDbType.NVarChar, 110) { Value = accessControlEventParameters.RuleType },
                new SqlParameter("@ObjectValue", SqlDbType.NVarChar, 100) { Value = accessControlEventParameters.Objects },
                new SqlParameter("@Security", SqlDbType.Bit) { Value = true },
                new SqlParameter("@Xml", SqlDbType.NVarChar, -1) { Value = GetEventXmlParameter(accessControlEvent) },
                new SqlParameter("@EventId", SqlDbType.BigInt) { Direction = ParameterDirection.Output },

                new SqlParameter("@SystemId", SqlDbType.UniqueIdentifier) { Value = accessControlEventParameters.AccessControlSystemId },
                new SqlParameter("@SystemName", SqlDbType.NVarChar, 110) { Value = accessControlEventParameters.AccessControlSystemName },
                new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier) { Value = accessControlEventParameters.AccessControlEventTypeId },
                new SqlParameter("@CredentialHolder", SqlDbType.NVarChar, 110) { Value = accessControlEventParameters.AccessControlCardHolderId }
            };

            long localId = ExecuteAddProcedure("[Central].[Event_AddAccessControl]", sqlParams, 15);
            return new EventWriteResponse(null, accessControlEventParameters, baseEventParameters, localId);
        }

        /// <summary>
        /// Writes one non-access-control event through Event_Add, using the caller's security flag.
        /// The analytics fields stay empty when the event is not an AnalyticsEvent.
        /// </summary>
        private EventWriteResponse WriteAnalyticsEvent(BaseEvent baseEvent, bool security)
        {
            // Base event parameters
            BaseEventParameters baseEventParameters = GetBaseEventParameters(baseEvent);
            if (baseEventParameters == null)
                return null;

            // Analytics event parameters
            AnalyticsEventParameters analyticsEventParameters = GetAnalyticsEventParameters(baseEvent as AnalyticsEvent);

            SqlParameter[] sqlParams =
            {
                new SqlParameter("@UniqueId", SqlDbType.UniqueIdentifier) { Value = baseEventParameters.Id },
                new SqlParameter("@ObjectId", SqlDbType.UniqueIdentifier, 40) { Value = baseEventParameters.ObjectId },
                new SqlParameter("@CameraId", SqlDbType.UniqueIdentifier, 40) { Value = (baseEventParameters.CameraId == Guid.Empty) ? analyticsEventParameters.ReferencedCamera : (object)baseEventParameters.CameraId },
                new SqlParameter("@MessageId", SqlDbType.UniqueIdentifier, 40) { Value = baseEventParameters.MessageId == Guid.Empty ? null : (object)baseEventParameters.MessageId },
                new SqlParameter("@UtcCreated", SqlDbType.DateTime) { Value = baseEventParameters.Timestamp },
                new SqlParameter("@UtcExpires", SqlDbType.DateTime) { Value = baseEventParameters.ExpireTime },
                new SqlParameter("@Name", SqlDbType.NVarChar, 110) { Value = baseEventParameters.Name },
                new SqlParameter("@Type", SqlDbType.NVarChar, 110) { Value = baseEventParameters.Type },
                new SqlParameter("@Message", SqlDbType.NVarChar, 110) { Value = baseEventParameters.Message },
                new SqlParameter("@CustomTag", SqlDbType.NVarChar, 110) { Value = baseEventParameters.CustomTag },
                new SqlParameter("@SourceName", SqlDbType.NVarChar, 110) { Value = baseEventParameters.SourceName },
                new SqlParameter("@VendorName", SqlDbType.NVarChar, 110) { Value = analyticsEventParameters.VendorName },
                new SqlParameter("@RuleType", SqlDbType.NVarChar, 110) { Value = analyticsEventParameters.RuleType },
                new SqlParameter("@ObjectValue", SqlDbType.NVarChar, 100) { Value = analyticsEventParameters.Objects },
                new SqlParameter("@Security", SqlDbType.Bit) { Value = security },
                new SqlParameter("@Xml", SqlDbType.NVarChar, -1) { Value = GetEventXmlParameter(baseEvent) },
                new SqlParameter("@EventId", SqlDbType.BigInt) { Direction = ParameterDirection.Output },
            };

            long localId = ExecuteAddProcedure("[Central].[Event_Add]", sqlParams, 16);
            return new EventWriteResponse(analyticsEventParameters, null, baseEventParameters, localId);
        }

        /// <summary>
        /// Copies header fields into a parameter object and works out the expiry. It returns null
        /// when the event or its header is missing, or when the event would already be expired;
        /// callers treat null as "do not store".
        /// </summary>
        private BaseEventParameters GetBaseEventParameters(BaseEvent baseEvent)
        {
            if (baseEvent == null || baseEvent.EventHeader == null)
                return null;

            // BaseEventParameters
            BaseEventParameters baseEventParameters = new BaseEventParameters();
            baseEventParameters.Id = baseEvent.EventHeader.ID;
            baseEventParameters.Name = baseEvent.EventHeader.Name;
            baseEventParameters.Timestamp = baseEvent.EventHeader.Timestamp;
            baseEventParameters.Type = baseEvent.EventHeader.Type;
            baseEventParameters.Message = baseEvent.EventHeader.Message;
            baseEventParameters.MessageId = baseEvent.EventHeader.MessageId;
            baseEventParameters.CustomTag = baseEvent.EventHeader.CustomTag;

            // The retention manager decides how long this event is kept, based on its header.
            baseEventParameters.ExpireTime = _server.EventRetentionManager.GetExpirationDate(baseEvent.EventHeader);

            // An expiry at or before the creation time, or at or before now, rejects the event.
            // For example, Timestamp 10:00 with expiry 10:00 returns null.
            if (baseEventParameters.ExpireTime <= baseEventParameters.Timestamp || baseEventParameters.ExpireTime <= DateTime.UtcNow)
                return null;

            if (baseEvent.EventHeader.Source != null)
            {
                // Without a Source, SourceName, ObjectId and CameraId keep their defaults.
                baseEventParameters.SourceName = baseEvent.EventHeader.Source.Name;
                if (baseEvent.EventHeader.Source.FQID != null)
                {
                    baseEventParameters.ObjectId = baseEvent.EventHeader.Source.FQID.ObjectId;
                    // CameraId is filled only when the source itself is a camera. Otherwise the
                    // writers may fall back to a referenced camera.
                    if (baseEvent.EventHeader.Source.FQID.Kind == Kind.Camera)
                        baseEventParameters.CameraId = baseEvent.EventHeader.Source.FQID.ObjectId;
                }
            }
            return baseEventParameters;
        }

        /// <summary>
        /// Flattens vendor, rules, objects and the first referenced camera of an analytics event
        /// into text and ids. A null event gives an object with every field left at its default.
        /// </summary>
        private static AnalyticsEventParameters GetAnalyticsEventParameters(AnalyticsEvent aEvent)
        {
            // AnalyticEvent parameters
            AnalyticsEventParameters aEventParameters = new AnalyticsEventParameters();
            if (aEvent != null)
            {
                if (aEvent.Vendor != null)
                    aEventParameters.VendorName = aEvent.Vendor.Name;
                if (aEvent.RuleList != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // Joins rule names with ", " and no trailing separator. For example, rules A,
                    // B and C give "A, B, C".
                    for (int i = 0; i < aEvent.RuleList.Count; i++)
                    {
                        sb.Append(aEvent.RuleList[i].Name);
                        if (i < aEvent.RuleList.Count - 1)
                            sb.Append(", ");
                    }
                    aEventParameters.RuleType = sb.ToString();
                }
                if (aEvent.ObjectList != null)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < aEvent.ObjectList.Count; i++)
                    {
                        // Each object is written by its Value, or by its Name when the Value is
                        // null.
                        string objectToAdd = (aEvent.ObjectList[i].Value != null) ? aEvent.ObjectList[i].Value : aEvent.ObjectList[i].Name;
                        sb.Append(objectToAdd);
                        if (i < aEvent.ObjectList.Count - 1)
                            sb.Append(", ");
                    }
                    aEventParameters.Objects = sb.ToString();
                }
                if (aEvent.ReferenceList != null)
                {
                    // Only the first reference that has an FQID of kind Camera is used; any later
                    // cameras are ignored.
                    foreach (Reference r in aEvent.ReferenceList)
                    {
                        if (r.FQID != null)
                        {
                            if (r.FQID.Kind == Kind.Camera)
                            {
                                aEventParameters.ReferencedCamera = r.FQID.ObjectId;
                                break;
                            }
                        }
                    }
                }
            }
            return aEventParameters;
        }

        /// <summary>
        /// Builds the access control details of an event: the system id and name, the event type,
        /// the first credential holder and the first related camera. A null event gives an object
        /// with every field left at its default.
        /// </summary>
        private static AccessControlEventParameters GetAccessControlEventParameters(AccessControlEvent accessControlEvent)
        {
            // AccessControlEvent parameters
            AccessControlEventParameters accessControlEventParameters = new AccessControlEventParameters();
            if (accessControlEvent != null)
            {
                accessControlEventParameters.AccessControlSystemId = accessControlEvent.AccessControlSystemId;
                // The system name is looked up in the access control manager. If the system is not
                // registered, the name is left unset.
                AccessControlSystem acSystem = AccessControlManager.Instance.GetAccessControlSystem(accessControlEventParameters.AccessControlSystemId);
                if (acSystem != null)
                {
                    accessControlEventParameters.AccessControlSystemName = acSystem.GetAccessControlSystemManager().Name;
                }

                accessControlEventParameters.AccessControlEventTypeId = accessControlEvent.AccessControlEventTypeId;
                // Only the first related credential holder id is stored, here and again as Objects
                // below. An empty or null list leaves both unset.
                if (accessControlEvent.RelatedAccessControlCredentialHolderIds != null && accessControlEvent.RelatedAccessControlCredentialHolderIds.Length > 0)
                    accessControlEventParameters.AccessControlCardHolderId = accessControlEvent.RelatedAccessControlCredentialHolderIds[0];
                accessControlEventParameters.VendorName = String.Empty;
                // RuleType holds the event type id as text, and VendorName is set to an empty
                // string.
                accessControlEventParameters.RuleType = accessControlEvent.AccessControlEventTypeId.ToString();

                if (accessControlEvent.RelatedAccessControlCredentialHolderIds != null && accessControlEvent.RelatedAccessControlCredentialHolderIds.Length > 0)
                {
                    accessControlEventParameters.Objects = accessControlEvent.RelatedAccessControlCredentialHolderIds[0];
                }
                if (accessControlEvent.RelatedSurveillanceItems != null)
                {
                    // Only the first related item of kind Camera becomes the referenced camera.
                    foreach (FQID surveillance in accessControlEvent.RelatedSurveillanceItems)
                    {
                        if (surveillance.Kind == Kind.Camera)
                        {
                            accessControlEventParameters.ReferencedCamera = surveillance.ObjectId;
                            break;
                        }
                    }
                }
            }
            return accessControlEventParameters;
        }

        /// <summary>
        /// Serializes the event to XML with the serializer for its runtime type and stamps the root
        /// element with clrclass so the read methods can pick the type. On the four listed
        /// serializer errors it tries once more as BaseEvent. Any other error in the first attempt,
        /// or any error in the second, ends the write.
        /// </summary>
        private static string GetEventXmlParameter(BaseEvent baseEvent)
        {
            bool fallbackSerializer = false;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                // Writing through the document's navigator builds the XML straight into xmlDoc, so
                // the attribute can be added before OuterXml is taken.
                using (var writer = xmlDoc.CreateNavigator().AppendChild())
                {
                    // The serializer is cached per type by SerializerFactory, so repeated events
                    // of one type reuse it.
                    DataContractSerializer serializer = SerializerFactory.Create(baseEvent.GetType());
                    serializer.WriteObject(writer, baseEvent);
                }

                var type = xmlDoc.CreateAttribute("clrclass");
                // Type.ToString gives the full type name. XmlToBaseEvent looks this name up in
                // KnownTypesFullName.
                type.InnerText = baseEvent.GetType().ToString();
                xmlDoc.DocumentElement.Attributes.Append(type);

                return xmlDoc.OuterXml;
            }
            catch (ArgumentException)
            {
                fallbackSerializer = true;
            }
            catch (InvalidDataContractException)
            {
                fallbackSerializer = true;
            }
            catch (SerializationException)
            {
                fallbackSerializer = true;
            }
            catch (System.ServiceModel.QuotaExceededException)
            {
                fallbackSerializer = true;
            }

            // The second attempt serializes as BaseEvent and tags clrclass with BaseEvent's name,
            // so a later read restores it as BaseEvent.
            if (fallbackSerializer)
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();

                    using (var writer = xmlDoc.CreateNavigator().AppendChild())
                    {
                        DataContractSerializer serializer = SerializerFactory.Create(typeof(BaseEvent));
                        serializer.WriteObject(writer, baseEvent);
                    }

                    var type = xmlDoc.CreateAttribute("clrclass");
                    type.InnerText = typeof(BaseEvent).ToString();
                    xmlDoc.DocumentElement.Attributes.Append(type);

                    return xmlDoc.OuterXml;
                }
                catch (Exception)
                {
                    // Any failure of the second attempt becomes a DbWrite fault, which ends both
                    // single and bulk writes.
                    throw new AlarmServiceFaultException("Writing event failed", AlarmFaultType.DbWrite);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds one staging row for each storable event and builds the response lookup keyed by
        /// unique id. Events rejected by GetBaseEventParameters get neither a row nor a lookup
        /// entry.
        /// </summary>
        private Dictionary<Guid, EventWriteResponse> FillBulkTable(List<Tuple<BaseEvent, bool>> events)
        {
            Dictionary<Guid, EventWriteResponse> ewrLookup = new Dictionary<Guid, EventWriteResponse>();
            foreach (Tuple<BaseEvent, bool> be in events)
            {
                AnalyticsEventParameters analyticsEventParameters = null;
                BaseEventParameters baseEventParameters = null;
                AccessControlEventParameters accessControlEventParameters = null;

                // The row is only added to the table at the end, so a row for a skipped event is
                // simply dropped.
                DataRow row = _bulkInsertTable.NewRow();

                baseEventParameters = GetBaseEventParameters(be.Item1);
                if (baseEventParameters == null)
                    continue;

                row["UniqueId"] = baseEventParameters.Id;
                row["ObjectId"] = baseEventParameters.ObjectId;
                // CameraId and MessageId are copied as they are here, so Guid.Empty is stored as
                // is. There is no referenced-camera fallback as in the single writers.
                row["CameraId"] = baseEventParameters.CameraId;
                row["MessageId"] = baseEventParameters.MessageId;
                row["UtcCreated"] = baseEventParameters.Timestamp;
                row["UtcExpires"] = baseEventParameters.ExpireTime;
                row["Name"] = baseEventParameters.Name;
                row["Type"] = baseEventParameters.Type;
                row["Message"] = baseEventParameters.Message;
                row["CustomTag"] = baseEventParameters.CustomTag;
                row["SourceName"] = baseEventParameters.SourceName;
                // Each event's own security flag from the tuple is used, including for access
                // control events.
                row["Security"] = be.Item2;


                // Columns not set for an event's kind keep DBNull. For example, an analytics event
                // leaves CredentialHolder, TypeId, SystemId and SystemName empty, and a plain
                // BaseEvent leaves all kind-specific columns empty.
                if (be.Item1 is AnalyticsEvent analyticsEvent)
                {
                    analyticsEventParameters = GetAnalyticsEventParameters(analyticsEvent);
                    row["VendorName"] = analyticsEventParameters.VendorName;
                    row["RuleType"] = analyticsEventParameters.RuleType;
                    row["ObjectValue"] = analyticsEventParameters.Objects;
                }
                else if (be.Item1 is AccessControlEvent accessControlEvent)
                {
                    accessControlEventParameters = GetAccessControlEventParameters(accessControlEvent);
                    row["VendorName"] = accessControlEventParameters.VendorName;
                    row["RuleType"] = accessControlEventParameters.RuleType;
                    row["ObjectValue"] = accessControlEventParameters.Objects;

                    row["CredentialHolder"] = accessControlEventParameters.AccessControlCardHolderId;
                    row["TypeId"] = accessControlEventParameters.AccessControlEventTypeId;
                    row["SystemId"] = accessControlEventParameters.AccessControlSystemId;
                    row["SystemName"] = accessControlEventParameters.AccessControlSystemName;
                }

                // -1 marks an event not written yet. If two events in a batch share an id, both
                // rows are added but the later response replaces the earlier one.
                ewrLookup[baseEventParameters.Id] = new EventWriteResponse(analyticsEventParameters, accessControlEventParameters, baseEventParameters, -1);

                // This is serialized last, so a serialization fault leaves the earlier rows in the
                // table. WriteBulk's finally clears them.
                row["Data"] = GetEventXmlParameter(be.Item1);
                _bulkInsertTable.Rows.Add(row);
            }
            return ewrLookup;
        }
        
        
        #region IDispose implementation
        /// <summary>
        /// Standard dispose pattern: releases the staging table and skips finalization. WriteBulk
        /// cannot be used after this call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting the field to null makes a second Dispose call do nothing.
                if (_bulkInsertTable != null)
                {
                    _bulkInsertTable.Dispose();
                    _bulkInsertTable = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// Shares one DataContractSerializer per CLR type across all handlers and threads, so each
        /// type's serializer is built only once.
        /// </summary>
        internal static class SerializerFactory
        {
            /// <summary>
            /// The cache is a plain Dictionary guarded by a lock, so concurrent first calls for the
            /// same or new types are synchronized.
            /// </summary>
            private static Dictionary<Type, DataContractSerializer> _serializers = new Dictionary<Type, DataContractSerializer>();
            private static readonly object _serializersLock = new object();

            /// <summary>
            /// The lock covers both the lookup and the insert, so two threads asking for the same
            /// type get the same instance. Entries are never removed, so the cache grows with the
            /// number of distinct event types serialized.
            /// </summary>
            internal static DataContractSerializer Create(Type type)
            {
                lock (_serializersLock)
                {
                    if (!_serializers.ContainsKey(type))
                    {
                        _serializers.Add(type, new DataContractSerializer(type));
                    }
                    return _serializers[type];
                }
            }
        }
    }
}
