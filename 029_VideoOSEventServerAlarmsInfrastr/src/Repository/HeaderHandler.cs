/*
 * Reads one event header by id. A stored procedure returns the header as XML in an output
 * parameter, and DataContractSerializer turns that XML into an EventHeader. The database call runs
 * inside the connection manager's retryable execution. Any failure, from the database, the cast or
 * the deserialization, is logged and replaced by an AlarmServiceFaultException of FromServerError
 * type that carries no inner exception.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.IO;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    internal static class HeaderHandler
    {
        public static EventHeader Read(Guid id)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(sqlConnection =>
                {
                    using (var cmd = sqlConnection.CreateCommand("[Central].[GetHeaderByHeaderId]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        var parameters = new[]
                        {
                            new DatabaseParameter("@id", SqlDbType.NVarChar, 40),
                            new DatabaseParameter("@output", SqlDbType.Xml, -1)
                        };

                        // Guid.ToString() produces 36 characters, which fits the 40-character @id
                        // parameter.
                        parameters[0].Value = id.ToString();
                        // The output value is read only after the reader is closed; the retry
                        // wrapper reruns the whole lambda on a retryable failure.
                        parameters[1].Direction = ParameterDirection.Output;

                        cmd.AddParameters(parameters);

                        using (var reader = cmd.ExecuteReader())
                        {
                            // The procedure's result rows are never consumed, so the reader is
                            // closed straight away.
                            reader.Dispose();
                            EventHeader header = null;
                            var ser = new DataContractSerializer(typeof(EventHeader));
                            // The XML string is encoded to UTF-8 bytes so the serializer can read
                            // it from a stream. A non-string output value fails the cast and ends
                            // in the catch below.
                            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes((string) parameters[1].Value)))
                                header = (EventHeader) ser.ReadObject(stream);

                            return header;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, together with the id, before the generic
                // fault replaces the original exception.
                Log.Error("HeaderHandler", "Failed to read header from database with id = " + id + ". Exception: " + ex.Message);
                throw new AlarmServiceFaultException("Reading header failed", AlarmFaultType.FromServerError);
            }
        }
    }
}
