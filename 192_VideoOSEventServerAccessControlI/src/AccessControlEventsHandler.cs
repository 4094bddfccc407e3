/*
 * Reads access control events from the database through stored procedures, as one batch of up to
 * ReceiveCount rows, as a page starting at Page × PageSize, or as a total count. Read and ReadPage
 * follow the same path. ExtractObjectIdGroup looks for an OR group of SourceId tests,
 * ConvertFilterWithoutObjectIds drops that group from the filter text, SearchGroupToObjectIdsXml
 * turns it into an XML id list, and ExecuteRead runs the query on a background task and maps each
 * row to an AccessControlEventLine. Failures are logged and rethrown as
 * AlarmServiceFaultException, and the logger is the only state the methods share.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.Infrastructure.Repository;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform.Data;
using System.Collections.Generic;
using System.Text;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    /// <summary>
    /// Holds no state but the logger, so a single instance can serve concurrent reads.
    /// </summary>
    internal sealed class AccessControlEventsHandler
    {
        /// <summary>
        /// Receives every database or deserialization error message before the error is rethrown as
        /// a fault.
        /// </summary>
        private readonly ILogger _logger;

        public AccessControlEventsHandler(ILogger logger)
        {
            _logger = logger;
        }

        internal Task<Tuple<AccessControlEventLine[], Guid>> Read(SearchFilter filter, string[] sids, bool isVmsAdmin, bool isServiceUser)
        {
            // A VMS administrator is always treated as a service user too, so both bits are 1 for
            // an admin.
            isServiceUser |= isVmsAdmin;

            // When a top-level AND group holds an OR group made only of SourceId equality tests,
            // those ids are sent as an XML list rather than as text inside the filter.
            var objectIdGroup = ExtractObjectIdGroup(filter.SearchGroup);

            string sqlFilter;
            // Once the id group is sent through @ObjectIds, the filter text is rebuilt without it,
            // so that condition appears only in the XML parameter.
            if (objectIdGroup != null)
            {
                sqlFilter = ConvertFilterWithoutObjectIds(filter, objectIdGroup);
            }
            else
            {
                sqlFilter = filter.ConvertFilter();
            }

            // @Count and @From travel as invariant-culture strings in VarChar parameters, and
            // @ObjectIds is DBNull when no id group was extracted.
            var parameters = new[]
            {
                new DatabaseParameter("@Filter", SqlDbType.NVarChar, -1) {Value = sqlFilter},
                new DatabaseParameter("@SIds", SqlDbType.Xml) {Value = ToXmlConverters.SidsToXml(sids)},
                new DatabaseParameter("@Order", SqlDbType.VarChar, -1) {Value = filter.ConvertOrder()},
                new DatabaseParameter("@Count", SqlDbType.VarChar, 110) {Value = filter.ReceiveCount.ToString(CultureInfo.InvariantCulture)},
                new DatabaseParameter("@From", SqlDbType.VarChar, 110) {Value = 0},
                new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit) {Value = isVmsAdmin ? 1 : 0},
                new DatabaseParameter("@IsServiceUser", SqlDbType.Bit) {Value = isServiceUser ? 1 : 0},
                new DatabaseParameter("@ObjectIds", SqlDbType.Xml) {Value = objectIdGroup != null ? (object)SearchGroupToObjectIdsXml(objectIdGroup) : DBNull.Value}
            };

            return ExecuteRead(parameters, filter.SearchId);
        }

        internal Task<Tuple<AccessControlEventLine[], Guid>> ReadPage(SearchFilter filter, string[] sids, bool isVmsAdmin, bool isServiceUser)
        {
            isServiceUser |= isVmsAdmin;

            var objectIdGroup = ExtractObjectIdGroup(filter.SearchGroup);

            string sqlFilter;
            if (objectIdGroup != null)
            {
                sqlFilter = ConvertFilterWithoutObjectIds(filter, objectIdGroup);
            }
            else
            {
                sqlFilter = filter.ConvertFilter();
            }

            var parameters = new[]
            {
                new DatabaseParameter("@Filter", SqlDbType.NVarChar, -1) {Value = sqlFilter},
                new DatabaseParameter("@SIds", SqlDbType.Xml) {Value = ToXmlConverters.SidsToXml(sids)},
                new DatabaseParameter("@Order", SqlDbType.VarChar, -1) {Value = filter.ConvertOrder()},
                new DatabaseParameter("@Count", SqlDbType.VarChar, 110) {Value = filter.PageSize.ToString(CultureInfo.InvariantCulture)},
                new DatabaseParameter("@From", SqlDbType.VarChar, 110) {Value = (filter.Page * filter.PageSize).ToString(CultureInfo.InvariantCulture)},
                new DatabaseParameter("@IsVmsAdmin", SqlDbType.Bit) {Value = isVmsAdmin ? 1 : 0},
                new DatabaseParameter("@IsServiceUser", SqlDbType.Bit) {Value = isServiceUser ? 1 : 0},
                new DatabaseParameter("@ObjectIds", SqlDbType.Xml) {Value = objectIdGroup != null ? (object)SearchGroupToObjectIdsXml(objectIdGroup) : DBNull.Value}
            };

            return ExecuteRead(parameters, filter.SearchId);
        }

        /// <summary>
        /// Runs the retryable stored-procedure call on a task started with Task.Factory.StartNew
        /// and returns the mapped rows with the caller's search id.
        /// </summary>
        private Task<Tuple<AccessControlEventLine[], Guid>> ExecuteRead(DatabaseParameter[] sqlParams, Guid searchId)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Any exception that escapes ExecuteRetryable is caught below, including the
                    // deserialization fault thrown inside, so callers always see
                    // ExecuteSqlQueryFault with the inner message appended.
                    return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(x =>
                    {
                        using (var command = x.CreateCommand("[Central].[Event_GetManyAccessControl]"))
                        {
                            command.CommandType = CommandType.StoredProcedure;
                            // Uses the same 180 timeout as the count query.
                            command.CommandTimeout = 180;
                            command.AddParameters(sqlParams);

                            using (var reader = command.ExecuteReader())
                            {
                                // Rows keep the order the stored procedure returns, which is set
                                // by the @Order parameter.
                                var items = new List<AccessControlEventLine>();
                                while (reader.Read())
                                {
                                    string data = null;
                                    AccessControlEvent accessControlEvent = null;
                                    // Missing system or holder names become empty strings, not
                                    // null, in the resulting line.
                                    var systemName = "";
                                    var cardHolderName = "";

                                    // Column ordinals are looked up by name on every row, so the
                                    // result set's column order does not matter.
                                    if (!reader.IsDBNull(reader.GetOrdinal("Data")))
                                    {
                                        data = reader.GetString(reader.GetOrdinal("Data"));
                                    }
                                    
                                    if (data != null)
                                    {
                                        try
                                        {
                                            // A payload that cannot be deserialized stops the
                                            // whole read instead of skipping the row.
                                            accessControlEvent = EventSerializer.Deserialize<AccessControlEvent>(data);
                                        }
                                        catch (SerializationException ser)
                                        {
                                            _logger.LogError("Failed to deserialize event from database. Exception: " + ser.Message);
                                            throw new AlarmServiceFaultException("Reading event failed", AlarmFaultType.DeserializationFault);
                                        }
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("SystemName")))
                                    {
                                        systemName = reader.GetString(reader.GetOrdinal("SystemName"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("CredentialHolderName")))
                                    {
                                        cardHolderName = reader.GetString(reader.GetOrdinal("CredentialHolderName"));
                                    }

                                    // Rows whose Data column is NULL produce no event and are left
                                    // out, so the array can be shorter than the rows read.
                                    if (accessControlEvent != null)
                                    {
                                        items.Add(new AccessControlEventLine(accessControlEvent, systemName, cardHolderName));
                                    }
                                }

                                // The search id is returned unchanged so the caller can match the
                                // result to its request.
                                return new Tuple<AccessControlEventLine[], Guid>(
                                    items.ToArray(),
                                    searchId);
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    _logger.LogError("Reading event line from database failed. Exception: " + ex.Message);
                    throw new AlarmServiceFaultException(
                        "Reading event line failed. Exception: " + ex.Message,
                        AlarmFaultType.ExecuteSqlQueryFault);
                }
            });
        }

        /// <summary>
        /// Counts the matching events with the full converted filter. Unlike Read and ReadPage, it
        /// does not extract SourceId groups, and its parameter names are lower-case.
        /// </summary>
        internal async Task<Tuple<int, Guid>> ReadCount(SearchFilter filter, string[] sids, bool isVmsAdmin, bool isServiceUser)
        {
            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    // Sits inside the retried lambda, but OR-ing the flag again on a retry changes
                    // nothing.
                    isServiceUser |= isVmsAdmin;

                    using (var cmd = await connection.CreateCommandAsync("[Central].[Event_GetManyAccessControl_Count]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandTimeout = 180;
                        cmd.AddParameters(new[]
                        {
                            new DatabaseParameter("@filter", SqlDbType.NVarChar, -1) {Value = filter.ConvertFilter()},
                            new DatabaseParameter("@sids", SqlDbType.Xml) {Value = ToXmlConverters.SidsToXml(sids)},
                            new DatabaseParameter("@isVmsAdmin", SqlDbType.Bit) {Value = isVmsAdmin ? 1 : 0},
                            new DatabaseParameter("@isServiceUser", SqlDbType.Bit) {Value = isServiceUser ? 1 : 0}
                        });
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            // Returns the first row whose Count is not NULL. If no row has a
                            // value, the "No result" fault below is thrown.
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(reader.GetOrdinal("Count")))
                                {
                                    return new Tuple<int, Guid>(reader.GetInt32(reader.GetOrdinal("Count")), filter.SearchId);
                                }
                            }
                            throw new AlarmServiceFaultException(
                                "Reading event line failed. No result",
                                AlarmFaultType.ExecuteSqlQueryFault);
                        }
                    }
                });
            }
            catch (Exception ex) when (!(ex is AlarmServiceFaultException))
            {
                // The exception filter lets AlarmServiceFaultException pass through untouched, so
                // only other errors are logged here and wrapped as ExecuteSqlQueryFault.
                _logger.LogError("Reading event line from database failed. Exception: " + ex.Message);
                throw new AlarmServiceFaultException(
                    "Reading event line failed. DatabaseException: " + ex.Message,
                    AlarmFaultType.ExecuteSqlQueryFault);
            }
        }

        /// <summary>
        /// Returns the first child group that is a non-empty OR of SourceId equality tests, or null
        /// when there is none or the top-level group is itself an OR; only direct children are examined.
        /// </summary>
        private static SearchGroup ExtractObjectIdGroup(SearchGroup group)
        {
            if (group?.SearchGroups == null || group.GroupOperator == LogicalOperator.Or)
            {
                return null;
            }

            foreach (var subGroup in group.SearchGroups)
            {
                // For example, (SourceId = A OR sourceid = B) qualifies because the target match
                // ignores case. (SourceId = A OR Name = x) does not qualify. Only the first
                // qualifying group is taken, and any later ones stay in the filter text.
                if (subGroup.GroupOperator == LogicalOperator.Or &&
                    subGroup.SearchElements != null &&
                    subGroup.SearchElements.Length > 0 &&
                    subGroup.SearchElements.All(e =>
                        string.Equals(e.SearchTarget, "SourceId", StringComparison.OrdinalIgnoreCase) &&
                        e.SearchOperator == SearchOperator.Equals))
                {
                    return subGroup;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new top-level group that keeps the original operator and elements but leaves
        /// out the extracted subgroup, then converts a new filter with the same id, orders and
        /// paging. The caller's filter is not modified.
        /// </summary>
        private static string ConvertFilterWithoutObjectIds(SearchFilter filter, SearchGroup objectIdGroup)
        {
            var originalGroup = filter.SearchGroup;

            // Identity comparison removes only the extracted instance, so another group with equal
            // content is kept. SearchGroups is non-null here because ExtractObjectIdGroup returns
            // a group only in that case.
            var remainingGroups = originalGroup.SearchGroups.Where(g => !ReferenceEquals(g, objectIdGroup)).ToArray();

            var modifiedGroup = new SearchGroup
            {
                GroupOperator = originalGroup.GroupOperator,
                SearchElements = originalGroup.SearchElements,
                SearchGroups = remainingGroups
            };

            var modifiedFilter = new SearchFilter(
                filter.SearchId,
                modifiedGroup,
                filter.SearchOrders,
                filter.Page,
                filter.PageSize,
                filter.TruePaging);

            return modifiedFilter.ConvertFilter();
        }

        /// <summary>
        /// Writes one Id element per search element, in element order. Two elements with values a
        /// and b give "&lt;Ids&gt;&lt;Id&gt;a&lt;/Id&gt;&lt;Id&gt;b&lt;/Id&gt;&lt;/Ids&gt;".
        /// </summary>
        private static string SearchGroupToObjectIdsXml(SearchGroup objectIdGroup)
        {
            var sb = new StringBuilder("<Ids>");
            foreach (var element in objectIdGroup.SearchElements)
            {
                sb.Append("<Id>");
                sb.Append(element.SearchValue.ToString());
                sb.Append("</Id>");
            }
            sb.Append("</Ids>");
            return sb.ToString();
        }
    }
}
