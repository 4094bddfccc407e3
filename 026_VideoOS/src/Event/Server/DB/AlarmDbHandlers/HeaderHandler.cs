/*
 * Loads the EventHeader of a stored alarm from the database, either by integer alarm id or by
 * header Guid. Both Read methods run a stored procedure that returns the header as one XML output
 * parameter, then rebuild it with DataContractSerializer. These are instance methods on an
 * internal class. Query failures are reported as AlarmFaultType.DbRead, a bad connection as
 * DbConnection, and unreadable XML as Serialization. Each call opens and disposes its own
 * connection, so calls need no particular order.
 */
#region Direktiver

using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Platform;
using VideoOS.Platform.Data;

#endregion Direktiver

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
	internal class HeaderHandler
	{
		/// <summary>
		/// Tag passed to every Log.Error call in this class.
		/// </summary>
		private const string TAG = "HeaderHandler";

		/// <summary>
		/// Reads the header of the alarm with the given integer id through
		/// [Central].[GetHeaderByAlarmId]. It returns the deserialized header or throws an
		/// AlarmServiceFaultException.
		/// </summary>
		public EventHeader Read(int id)
		{
            EventHeader eventHeader = null;
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                // A Broken or Closed connection is reported as a DbConnection fault before the
                // procedure runs.
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // create sqlcommand
                    SqlCommand command = new SqlCommand("[Central].[GetHeaderByAlarmId]", connection);
                    command.CommandType = CommandType.StoredProcedure;

                    // define input and output parameter
                    SqlParameter[] commandparams = new SqlParameter[2];
                    commandparams[0] = new SqlParameter("@id", SqlDbType.Int);
                    // A size of -1 leaves the XML output parameter unbounded, so a header of any
                    // length fits.
                    commandparams[1] = new SqlParameter("@output", SqlDbType.Xml, -1);

                    commandparams[0].Value = id;
                    commandparams[1].Direction = ParameterDirection.Output;

                    // insert sqlparameters into sqlcommand
                    command.Parameters.AddRange(commandparams);

                    // execute stored procedure and retrieve the output value
                    try
                    {
                        // The reader is closed first so that the output parameter is populated
                        // before it is read inside this block.
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            reader.Close();
                            DataContractSerializer serializer = new DataContractSerializer(typeof(EventHeader));
                            // If the procedure leaves the output unset, the value is DBNull and
                            // the string cast throws. The outer catch then turns that into a
                            // DbRead fault.
                            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes((string)commandparams[1].Value)))
                            {
                                try
                                {
                                    eventHeader = (VideoOS.Platform.Data.EventHeader)serializer.ReadObject(stream);
                                }
                                catch (SerializationException serializationException)
                                {
                                    // Unreadable XML becomes a Serialization fault, which the
                                    // outer catch passes through unchanged.
                                    Log.Error(TAG, "Failed to deserialize header from database. Exception: " + serializationException.Message);
                                    throw new AlarmServiceFaultException("Reading header failed", AlarmFaultType.Serialization);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Existing faults are rethrown as they are. Anything else is logged with
                        // the id and reported as DbRead.
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error(TAG, "Failed to read header from database with id = " + id.ToString(CultureInfo.InvariantCulture) + ". Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading header failed", AlarmFaultType.DbRead);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return eventHeader;
		}

		/// <summary>
		/// Works like the integer overload, but is keyed by the header Guid and calls
		/// [Central].[GetHeaderByHeaderId].
		/// </summary>
		public EventHeader Read(Guid id)
		{
           EventHeader eventHeader = null;
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // create sqlcommand
                    SqlCommand command = new SqlCommand("[Central].[GetHeaderByHeaderId]", connection);
                    command.CommandType = CommandType.StoredProcedure;

                    // define input and output parameter
                    SqlParameter[] commandparams = new SqlParameter[2];
                    // The Guid travels as text. Its default 36-character form fits in the
                    // 40-character NVarChar parameter.
                    commandparams[0] = new SqlParameter("@id", SqlDbType.NVarChar, 40);
                    commandparams[1] = new SqlParameter("@output", SqlDbType.Xml, -1);

                    commandparams[0].Value = id.ToString();
                    commandparams[1].Direction = ParameterDirection.Output;

                    // insert sqlparameters into sqlcommand
                    command.Parameters.AddRange(commandparams);

                    // execute stored procedure and retrieve the output value
                    try
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            // The reader is closed before the output parameter is read, as in the
                            // integer overload.
                            reader.Close();
                            DataContractSerializer serializer = new DataContractSerializer(typeof(EventHeader));
                            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes((string)commandparams[1].Value)))
                            {
                                try
                                {
                                    eventHeader = (VideoOS.Platform.Data.EventHeader)serializer.ReadObject(stream);
                                }
                                catch (SerializationException serializationException)
                                {
                                    Log.Error(TAG, "Failed to deserialize header from database. Exception: " + serializationException.Message);
                                    throw new AlarmServiceFaultException("Reading header failed", AlarmFaultType.Serialization);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // A Serialization fault passes through unchanged. Other errors are logged
                        // with the Guid and become DbRead faults.
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error(TAG, "Failed to read header from database with id = " + id.ToString() + ". Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading header failed", AlarmFaultType.DbRead);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return eventHeader;
		}
	}
}
