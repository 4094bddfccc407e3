/*
 * Moves alarms between the alarm database and Platform.Data.Alarm objects. The two static Read
 * overloads call a stored procedure that returns the whole alarm as one XML output parameter, then
 * rebuild the object with DataContractSerializer. They differ only in the procedure called and in
 * whether the key is the integer alarm id or the header Guid. Write goes the other way: it checks
 * a few fields, serializes the alarm into an XmlDocument and hands that to the given
 * XPathSqlConnection, which performs the insert and reports the stored line. Failures the reads
 * detect leave as AlarmServiceFaultException, whose fault type separates connection, query and
 * deserialization errors.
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
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Platform;
using VideoOS.Platform.Data;

#endregion Direktiver

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
	public class AlarmHandler
	{
		/// <summary>
		/// Tag passed to every Log.Error call in this class.
		/// </summary>
		private const string TAG = "AlarmHandler";

		/// <summary>
		/// Looks up an alarm by its integer id through [Central].[GetAlarmByAlarmId]. It returns
		/// the deserialized alarm or throws. The using block disposes the connection on every path,
		/// including the throwing ones.
		/// </summary>
		public static Platform.Data.Alarm Read(int id)
		{
            Platform.Data.Alarm alarm = null;

            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                // A connection that comes back Broken or Closed is reported at once as a
                // DbConnection fault, and the procedure is not run.
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // create sqlcommand
                    SqlCommand command = new SqlCommand("[Central].[GetAlarmByAlarmId]", connection);
                    command.CommandType = CommandType.StoredProcedure;

                    // define input and output parameter
                    SqlParameter[] commandparams = new SqlParameter[2];
                    commandparams[0] = new SqlParameter("@id", SqlDbType.Int);
                    // A size of -1 means unbounded, so the output parameter can hold alarm XML of
                    // any length.
                    commandparams[1] = new SqlParameter("@output", SqlDbType.Xml, -1);

                    commandparams[0].Value = id;
                    commandparams[1].Direction = ParameterDirection.Output;

                    // insert sqlparameters into sqlcommand
                    command.Parameters.AddRange(commandparams);

                    // execute stored procedure and retrieve the output value
                    try
                    {
                        // The reader is only opened to run the procedure. It is closed first so that
                        // the output parameter is filled in before it is read.
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            reader.Close();
                            DataContractSerializer serializer = new DataContractSerializer(typeof(Platform.Data.Alarm));
                            // The output value is cast to a string and turned back into UTF-8
                            // bytes for the serializer. If the procedure sets no value, the
                            // parameter holds DBNull and the cast throws InvalidCastException. The
                            // outer catch then reports this as a Read fault.
                            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes((string)commandparams[1].Value)))
                            {
                                try
                                {
                                    alarm = (VideoOS.Platform.Data.Alarm)serializer.ReadObject(stream);
                                }
                                catch (SerializationException serializationException)
                                {
                                    // Unreadable XML is logged and raised as a Serialization
                                    // fault. The outer catch lets that fault through unchanged.
                                    Log.Error(TAG, "Failed to deserialize alarm from database. Exception: " + serializationException.Message);
                                    throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.Serialization);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Faults raised inside the try are rethrown as they are, so a
                        // Serialization fault keeps its type. Anything else, such as a
                        // SqlException from ExecuteReader or the cast above, is logged with the id
                        // and becomes a Read fault.
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error(TAG, "Failed to read alarm from database with id = " + id.ToString(CultureInfo.InvariantCulture) + ". Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return alarm;
		}

		/// <summary>
		/// Follows the same flow as the integer overload, but is keyed by the event header Guid and
		/// calls [Central].[GetAlarmByHeaderId].
		/// </summary>
		public static Platform.Data.Alarm Read(Guid id)
		{
            Platform.Data.Alarm alarm = null;
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    // create sqlcommand
                    SqlCommand command = new SqlCommand("[Central].[GetAlarmByHeaderId]", connection);
                    command.CommandType = CommandType.StoredProcedure;

                    // define input and output parameter
                    SqlParameter[] commandparams = new SqlParameter[2];
                    // The Guid is sent as text. Its default ToString form is 36 characters (32 hex
                    // digits and 4 hyphens), which fits the 40-character parameter.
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
                            // As in the integer overload, the reader is closed before the output
                            // parameter is read so that its value is available.
                            reader.Close();
                            DataContractSerializer serializer = new DataContractSerializer(typeof(Platform.Data.Alarm));
                            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes((string)commandparams[1].Value)))
                            {
                                try
                                {
                                    alarm = (VideoOS.Platform.Data.Alarm)serializer.ReadObject(stream);
                                }
                                catch (SerializationException serializationException)
                                {
                                    Log.Error(TAG, "Failed to deserialize alarm from database. Exception: " + serializationException.Message);
                                    throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.Serialization);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        // The log shows the Guid in its default hyphenated form, the same text
                        // that was sent to the procedure.
                        Log.Error(TAG, "Failed to read alarm from database with id = " + id.ToString() + ". Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return alarm;
		}

		/// <summary>
		/// Validates an alarm, stores it through the supplied XPathSqlConnection and returns the
		/// UpdatedAlarmLine it reports. Unlike the reads, this is a virtual instance method, so a
		/// subclass can replace it. Validation rejections use AlarmFaultType.Read, while import
		/// failures surface as a plain Exception rather than an AlarmServiceFaultException.
		/// </summary>
		public virtual UpdatedAlarmLine Write(Platform.Data.Alarm alarm, BaseEvent baseEvent, XPathSqlConnection xPathSqlConnection)
		{
            // A null alarm, a null header, or a timestamp left at DateTime.MinValue (the default
            // of an unset DateTime) is rejected before anything is serialized.
            if (alarm == null || alarm.EventHeader == null || alarm.EventHeader.Timestamp == DateTime.MinValue)
            {
                throw new AlarmServiceFaultException("Invalid alarm - valid timestamp not added", AlarmFaultType.Read);
            }

            // The bound is inclusive: a priority of 30000 passes and 30001 is rejected. State and
            // category below use the same bound.
            if (alarm.EventHeader.Priority > 30000)
            {
                throw new AlarmServiceFaultException("Invalid alarm - priority must be less than 30001", AlarmFaultType.Read);
            }

            if (alarm.State > 30000)
            {
                throw new AlarmServiceFaultException("Invalid alarm - state must be less than 30001", AlarmFaultType.Read);
            }

            if (alarm.Category > 30000)
            {
                throw new AlarmServiceFaultException("Invalid alarm - category must be less than 30001", AlarmFaultType.Read);
            }

			UpdatedAlarmLine updatedAlarmLine = null;
            XmlDocument doc = new XmlDocument();
			// The writer appends to the document through its navigator. The using block must end,
			// which flushes and closes the writer, before doc is passed on; otherwise the document
			// might still be incomplete.
			using (XmlWriter xmlWriter = doc.CreateNavigator().AppendChild())
			{
				DataContractSerializer alarmSerializer = new DataContractSerializer(typeof(Platform.Data.Alarm));
				alarmSerializer.WriteObject(xmlWriter, alarm);
			}

            // TryImportXml receives the serialized alarm together with baseEvent. A false result
            // and a true result with no line are both treated as failures.
            if (!xPathSqlConnection.TryImportXml(doc, baseEvent, out updatedAlarmLine))
            {
                throw new Exception("Unable to insert alarm in database.");
            }

            if (updatedAlarmLine == null)
            {
                throw new Exception("No alarm id was returned.");
            }
            return updatedAlarmLine;
		}
	}
}
