/*
 * Uploads a batch of queued web-request records to the database through the stored procedure
 * submit_request_records. Each RequestDetails becomes one row of a request table and zero or more
 * rows of a parameter table. Both tables are passed as table-valued parameters shaped by the two
 * static SqlMetaData arrays. TempId appears in both tables and ties each parameter row to its
 * request row. Strings for bounded columns are cut to the column's maximum length before they are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.Data.SqlClient.Server;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class RequestLoggerComponent : GeminiResourceComponent
    {
        /// <summary>
        /// Column order must match the ordinals used in BindRequestLogRow and the shape of
        /// tvp_RequestLogTable; the lengths given here also drive truncation.
        /// </summary>
        static readonly SqlMetaData[] _metadataRequestLogTable = new SqlMetaData[]{
            new SqlMetaData("TempId", SqlDbType.Int),
            new SqlMetaData("WebMethodName", SqlDbType.VarChar, 256),
            new SqlMetaData("StartTime", SqlDbType.DateTime),
            new SqlMetaData("ExecutionTime", SqlDbType.BigInt),
            new SqlMetaData("IdentityName", SqlDbType.NVarChar, 256),
            new SqlMetaData("IPAddress", SqlDbType.VarChar, 40),
            new SqlMetaData("ExecutionCount", SqlDbType.Int),
        };

        /// <summary>
        /// ParameterValue uses -1, the SqlMetaData marker for MAX length, so it has no fixed length
        /// limit.
        /// </summary>
        static readonly SqlMetaData[] _metadataRequestParameterTable = new SqlMetaData[]{
            new SqlMetaData("TempId", SqlDbType.Int),
            new SqlMetaData("ParameterName", SqlDbType.VarChar, 64),
            new SqlMetaData("ParameterIndex", SqlDbType.Int),
            new SqlMetaData("ParameterValue", SqlDbType.NVarChar, -1)
        };

        public void SubmitRecords(IEnumerable<RequestDetails> requestList)
        {
            // All the steps run inside the retried delegate, so a retry prepares the procedure
            // again and rebuilds both tables from requestList.
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("submit_request_records");
                this.BindRequestLogTable("@request_records", requestList);
                this.BindRequestParameterTable("@request_parameters", requestList);

                this.ExecuteNonQuery();
            });
        }

        private DatabaseParameter BindRequestLogTable(string parameterName, IEnumerable<RequestDetails> details)
        {
            // A null list becomes an empty table rather than a null parameter.
            details = details ?? Enumerable.Empty<RequestDetails>();
            Func<RequestDetails, SqlDataRecord> transformFunction =
                (requestDetails) => { return BindRequestLogRow(requestDetails, _metadataRequestLogTable); };

            // ToList builds every row now, before binding.
            var rows = details.Select(transformFunction).ToList();
            return this.BindTable(parameterName, "tvp_RequestLogTable", rows, true);
        }

        private static SqlDataRecord BindRequestLogRow(RequestDetails requestDetails, SqlMetaData[] type)
        {
            SqlDataRecord sqlDataRecord = new SqlDataRecord(type);
            sqlDataRecord.SetInt32(0, requestDetails.TempId);
            // Length limits are read from the metadata. For example, a 300-character method name
            // is stored as its first 256 characters, and null becomes an empty string.
            sqlDataRecord.SetString(1, MakeStringValue(requestDetails.WebMethodName, type[1].MaxLength));
            sqlDataRecord.SetDateTime(2, requestDetails.StartTime);
            sqlDataRecord.SetInt64(3, requestDetails.ExecutionTime);
            sqlDataRecord.SetString(4, MakeStringValue(requestDetails.IdentityName, type[4].MaxLength));
            sqlDataRecord.SetString(5, MakeStringValue(requestDetails.RemoteIPAddress, type[5].MaxLength));
            sqlDataRecord.SetInt32(6, requestDetails.ExecutionCount);

            return sqlDataRecord;
        }

        private DatabaseParameter BindRequestParameterTable(string parameterName, IEnumerable<RequestDetails> details)
        {
            details = details ?? Enumerable.Empty<RequestDetails>();
            Func<RequestDetails, IEnumerable<SqlDataRecord>> transformFunction =
                (requestDetails) => { return BindRequestParameterRow(requestDetails, _metadataRequestParameterTable); };

            // SelectMany flattens each request's rows into one list; a request with no parameters
            // and no SQL calls adds no rows.
            var rows = details.SelectMany(transformFunction).ToList();
            return this.BindTable(parameterName, "tvp_RequestParameterTable", rows, true);
        }

        private static IEnumerable<SqlDataRecord> BindRequestParameterRow(RequestDetails requestDetails, SqlMetaData[] type)
        {
            // Indices run on across both loops. With two method parameters, those get 0 and 1 and
            // the SQL calls then get 2, 3 and so on; with no method parameters, the first SQL call
            // gets 1.
            int parameterIndex = 0;
            if (requestDetails.Method != null)
            {
                string[] parameterNames = requestDetails.Method.Parameters.AllKeys;
                for (int i = 0; i < parameterNames.Length; i++)
                {
                    parameterIndex = i;
                    SqlDataRecord parameterDataRow = new SqlDataRecord(type);
                    parameterDataRow.SetInt32(0, requestDetails.TempId);
                    // Names are cut to the 64-character column limit.
                    parameterDataRow.SetString(1, MakeStringValue(parameterNames[i], 64));
                    parameterDataRow.SetInt32(2, i);
                    parameterDataRow.SetString(3, requestDetails.Method.Parameters[parameterNames[i]]);
                    yield return parameterDataRow;
                }
            }

            if (requestDetails.RecursiveSqlCalls != null)
            {
                foreach (var sqlCall in requestDetails.RecursiveSqlCalls)
                {
                    parameterIndex++;
                    string parameterValue;

                    // Elapsed time is cut down to whole milliseconds, e.g. 12.7 ms is shown as "12
                    // ms"; logical reads are added only when they are nonzero.
                    if (sqlCall.LogicalReads == 0)
                    {
                        parameterValue = string.Format(CultureInfo.InvariantCulture, "{0} ms", (int)sqlCall.Time.TotalMilliseconds);
                    }
                    else
                    {
                        parameterValue = string.Format(CultureInfo.InvariantCulture, "{0} ms, {1} logical reads", (int)sqlCall.Time.TotalMilliseconds, sqlCall.LogicalReads);
                    }

                    SqlDataRecord parameterDataRow = new SqlDataRecord(type);
                    parameterDataRow.SetInt32(0, requestDetails.TempId);
                    parameterDataRow.SetString(1, sqlCall.Name);
                    parameterDataRow.SetInt32(2, parameterIndex);
                    parameterDataRow.SetString(3, parameterValue);
                    yield return parameterDataRow;
                }
            }
        }

        /// <summary>
        /// Null becomes empty, anything longer than maxLength keeps its first maxLength characters,
        /// and shorter text passes through unchanged.
        /// </summary>
        private static string MakeStringValue(string value, long maxLength)
        {
            if (value == null)
            {
                return string.Empty;
            }
            else if (value.Length > maxLength)
            {
                return value.Substring(0, (int)maxLength);
            }
            else
            {
                return value;
            }
        }
    }
}
