/*
 * Stores and loads the event server configuration through stored procedures in the Central schema:
 * one configuration XML string with a timestamp, plus configuration data items keyed by Guid. Each
 * public method opens its own connection through DBConnectionManager, throws on a broken or closed
 * one, and logs and rethrows failures. Each save attempt runs in one transaction. A first
 * procedure call sends the old and new timestamps and returns a status that must be zero, and then
 * the data items are written as XML documents. On a SQL timeout, the saves, the clear and the
 * generic event check retry with a longer command timeout up to a ceiling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Config.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.CommonDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Class that handles the database operations of the event configuration
    /// </summary>
    public class ConfigurationHandler
    {
        /// <summary>Database timeout standard is 120 seconds</summary>
        const int DEFAULT_DATABASE_TIMEOUT = 120;

        /// <summary>
        /// Seconds added to the command timeout after each SQL timeout, so that retries starting
        /// from 120 run at 180, 240 and so on.
        /// </summary>
        private const int TIMEOUT_INCREMENT = 60;

        /// <summary>
        /// Ceiling for the raised command timeout. The test is timeout &gt; MAXIMUM_TIMEOUT after
        /// the increment, so an attempt at exactly 1200 seconds still runs. Counting from 120, that
        /// gives 19 attempts before the next raise to 1260 throws.
        /// </summary>
        private const int MAXIMUM_TIMEOUT = 1200;

        /// <summary>
        /// Upper bound for one part built by ConstructSizedConfigurationData, 20,971,520. It is
        /// compared with the summed string lengths of the Data values, so it counts characters, not
        /// bytes, and leaves out the XML markup around them.
        /// </summary>
        private const int MAXIMUM_PART_SIZE = 1024 * 1024 * 20;

        /// <summary>
        /// Wraps one item in a list, so the per-item save in SaveConfigurationFromFileSystem sends
        /// the same document shape as the chunked save.
        /// </summary>
        private static string ConfigurationDataToXml(ConfigurationData configurationData)
        {
            return ConfigurationDataToXml(
                new List<ConfigurationData> { configurationData });
        }

        private static string ConfigurationDataToXml(List<ConfigurationData> configurationData)
        {
            StringBuilder sb = new StringBuilder();
            // The declaration names utf-16, the encoding of a .NET string.
            sb.Append(@"<?xml version=""1.0"" encoding=""utf-16""?><configuration>");

            foreach (ConfigurationData data in configurationData)
            {
                sb.Append(@"<data id=""");
                // The Guid's default format of hex digits and hyphens needs no escaping inside the
                // attribute.
                sb.Append(data.Id.ToString());
                sb.Append(@""" data=""");
                // The value is escaped first, and line breaks are replaced afterwards. This order
                // matters. If the replacement ran first, Escape would turn the inserted "&" into
                // "&amp;" and the character references would be corrupted. Line breaks must become
                // character references because XML attribute value normalization turns a literal
                // CR or LF into a space when the document is parsed.
                sb.Append(ReplaceLineBreakers(System.Security.SecurityElement.Escape(data.Data)));
                sb.Append(@""" />");
            }

            sb.Append(@"</configuration>");
            return sb.ToString();
        }

        // See http://msdn.microsoft.com/en-us/library/ocyss172.aspx for details
        private static string ReplaceLineBreakers(string input)
        {
            // The "\r\n" pair becomes "&#13;&#10;", so a CRLF survives the round trip unchanged.
            return input.Replace("\r", "&#13;").Replace("\n", "&#10;");
        }

        /// <summary>
        /// Splits the items into parts whose summed Data lengths stay within maximumSize, using a
        /// greedy pass over a copy sorted by length, so the caller's array order is untouched. An
        /// item longer than maximumSize still gets a part of its own. Example with maximumSize 10
        /// and lengths 12, 3, 5, 4: the sorted order 3, 4, 5, 12 gives parts [3, 4], [5] and [12].
        /// </summary>
        private static List<List<ConfigurationData>> ConstructSizedConfigurationData(int maximumSize, ConfigurationData[] configurationData)
        {
            List<ConfigurationData> tmp = new List<ConfigurationData>(configurationData);

            // Pre-sort elements by size
            tmp.Sort(
                delegate(ConfigurationData data1, ConfigurationData data2)
                {
                    // Ascending by length, so the small items are packed together first and the
                    // largest ones land in the last parts.
                    return data1.Data.Length.CompareTo(data2.Data.Length);
                });

            List<List<ConfigurationData>> list = new List<List<ConfigurationData>>();
            List<ConfigurationData> currentList = new List<ConfigurationData>();
            int currentSize = 0;

            foreach (ConfigurationData data in tmp)
            {
                // A null Data value throws here, as it does in the sort above.
                int dataSize = data.Data.Length;

                // Do we need a new list
                if (((currentSize + dataSize) > maximumSize) && (currentList.Count > 0))
                {
                    // The current part is closed before the item that would push it over the limit
                    // is added. The Count check keeps an empty part from being emitted when the
                    // first item alone exceeds the limit.
                    list.Add(currentList);
                    currentList = new List<ConfigurationData>();
                    currentSize = 0;
                }

                currentList.Add(data);
                currentSize += dataSize;
            }

            // Make sure a partially filled part is included
            if (currentList.Count > 0)
            {
                list.Add(currentList);
            }

            // An empty input gives an empty list, which SaveConfiguration uses to skip the data
            // procedure altogether.
            return list;
        }

        /// <summary>
        /// Loads the configuration from the database, parsing it to a string, containing XML.
        /// </summary>
        /// <returns>The configuration is returned in a string containing XML.</returns>
        public virtual Tuple<string, DateTime> LoadConfiguration()
        {
            // Returns the XML and timestamp from the first row of [Central].[LoadConfiguration].
            // If the procedure yields no rows, the loop body never runs and the method falls
            // through to return null.
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                // A Broken or Closed connection ends in the exception in the else branch. That
                // branch is outside the try, so it is not logged here.
                if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                {
                    SqlCommand cmd = new SqlCommand("[Central].[LoadConfiguration]", connection);
                    // Loading uses the fixed default timeout and has no timeout retry, unlike the
                    // save and clear methods.
                    cmd.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                    cmd.CommandType = CommandType.StoredProcedure;

                    try
                    {
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Only the first row is used, because the return inside the loop
                            // leaves after reading it.
                            while (reader.Read())
                            {
                                string xml;
                                if (!reader.IsDBNull(reader.GetOrdinal("Data")))
                                {
                                    xml = reader.GetString(reader.GetOrdinal("Data"));
                                }
                                else
                                {
                                    // Thrown inside the try, so the catch below logs it and
                                    // rethrows it to the caller.
                                    throw new Exception("Configuration data is not present");
                                }

                                DateTime timestamp;
                                if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                                {
                                    timestamp = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                                }
                                else
                                {
                                    throw new Exception("Configuration timestamp is not present");
                                }

                                return new Tuple<string, DateTime>(xml, timestamp);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs only the message, then rethrows with a bare throw so the original
                        // stack trace is kept.
                        Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to load configuration from the database with message: {0}", ex.Message));
                        throw;
                    }
                }
                else
                {
                    // connection to DB is not OK.
                    throw new Exception("Database connection fault when loading configuration.");
                }
            }
            // Reached only when the reader returned no rows.
            return null;
        }

        /// <summary>
        /// Saves the configuration to the database.
        /// </summary>
        /// <param name="configuration">The configuration that should be saved</param>
        /// <param name="newTimestamp">The new timestamp for the configuration</param>
        /// <param name="oldTimestamp">The old timestamp for the configuration</param>
        /// <param name="correctedTimestamp">The corrected timestamp for the configuration</param>
        /// <returns>True if the configuration was saved, false otherwise</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        public virtual bool SaveConfiguration(VideoOS.Event.Server.Config.Configuration configuration, DateTime newTimestamp, DateTime oldTimestamp, out DateTime correctedTimestamp)
        {
            // Stays DateTime.MinValue unless the first procedure returns a row with a non-null
            // Timestamp. The false return paths keep whatever value was already read.
            correctedTimestamp = DateTime.MinValue;
            // Kept across loop passes and raised by TIMEOUT_INCREMENT on each SQL timeout, so each
            // retry gets a longer command timeout.
            int timeout = DEFAULT_DATABASE_TIMEOUT;

            // Each pass is a full attempt on a fresh connection and transaction. The loop ends
            // only by a return or a throw, and it repeats only after the SqlException catch has
            // handled a timeout.
            while (true)
            {
                using (SqlConnection connection = DBConnectionManager.OpenConnection())
                {
                    if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                    {
                        // Every procedure call below runs in this one transaction, so a nonzero
                        // status or a failure at any step also undoes the configuration row and
                        // any parts written before it.
                        using (SqlTransaction transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                // Add configuration data in chunks
                                List<List<ConfigurationData>> sizedConfigurationData = ConstructSizedConfigurationData(MAXIMUM_PART_SIZE, configuration.ConfigurationData);

                                // The first call sends ConfigXml, both timestamps and the removed
                                // ids. It returns the corrected timestamp as a result set and a
                                // status in @result.
                                SqlCommand cmd = new SqlCommand("[Central].[SaveConfiguration]", connection);
                                cmd.Transaction = transaction;
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.CommandTimeout = timeout;
                                SqlParameter[] parameters = new SqlParameter[] {
                                        new SqlParameter("@configuration", SqlDbType.NVarChar),
                                        new SqlParameter("@oldtimestamp", SqlDbType.DateTime),
                                        new SqlParameter("@newtimestamp", SqlDbType.DateTime),
                                        new SqlParameter("@dataxml", SqlDbType.Xml),
                                        new SqlParameter("@removeddataxml", SqlDbType.Xml),
                                        new SqlParameter("@result", SqlDbType.TinyInt) };
                                parameters[0].Value = configuration.ConfigXml;
                                parameters[1].Value = oldTimestamp;
                                parameters[2].Value = newTimestamp;
                                // The data slot is sent as an empty configuration root. The actual
                                // data goes in afterwards through SaveConfigurationData, part by
                                // part.
                                parameters[3].Value = @"<?xml version=""1.0"" encoding=""utf-16""?><configuration />";
                                // Each removed Guid becomes an item with empty Data, so this
                                // document carries only ids with an empty data attribute.
                                parameters[4].Value = ConfigurationDataToXml(new List<Guid>(configuration.RemovedConfigurationData).ConvertAll(x => new ConfigurationData(x, "")));
                                // Output parameter values are filled in only after the data reader
                                // is closed, which is why @result is read after the using block
                                // below.
                                parameters[5].Direction = ParameterDirection.Output;
                                cmd.Parameters.AddRange(parameters);
                                using (SqlDataReader reader = cmd.ExecuteReader())
                                {
                                    // At most one row is read. No row leaves correctedTimestamp
                                    // unchanged and is not treated as an error.
                                    if (reader.Read())
                                    {
                                        if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                                        {
                                            correctedTimestamp = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                                        }
                                        else
                                        {
                                            // Caught by the general catch below, which rolls back,
                                            // logs and rethrows.
                                            throw new Exception("Configuration timestamp is not present");
                                        }
                                    }
                                }

                                // Parsed from its string form with the invariant culture. Zero
                                // lets the save continue, and anything else aborts it.
                                int result = int.Parse(parameters[5].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                                if (result != 0)
                                {
                                    // Timestamp did not match, so configuration was not saved
                                    transaction.Rollback();
                                    // The rollback happens before returning, and the using blocks
                                    // then dispose the transaction and the connection.
                                    return false;
                                }

                                // Make sure we have something to save
                                if (sizedConfigurationData.Count > 0)
                                {
                                    // The same command object and parameter array serve every
                                    // part. Only the @dataxml value changes between executions.
                                    cmd = new SqlCommand("[Central].[SaveConfigurationData]", connection);
                                    cmd.Transaction = transaction;
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.CommandTimeout = timeout;
                                    parameters = new SqlParameter[] {
                                        new SqlParameter("@timestamp", SqlDbType.DateTime),
                                        new SqlParameter("@dataxml", SqlDbType.Xml),
                                        new SqlParameter("@result", SqlDbType.TinyInt)};
                                    // Every part is sent with the same newTimestamp that was
                                    // passed to the first call.
                                    parameters[0].Value = newTimestamp;
                                    parameters[2].Direction = ParameterDirection.Output;
                                    cmd.Parameters.AddRange(parameters);

                                    foreach (List<ConfigurationData> configurationDataList in sizedConfigurationData)
                                    {
                                        parameters[1].Value = ConfigurationDataToXml(configurationDataList);

                                        // Each part is a separate round trip inside the same
                                        // transaction.
                                        cmd.ExecuteNonQuery();

                                        // Read again after each part. The first nonzero status
                                        // stops the loop and undoes every part already written in
                                        // this transaction.
                                        result = int.Parse(parameters[2].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                                        if (result != 0)
                                        {
                                            // Timestamp did not match, so configuration was not saved
                                            transaction.Rollback();
                                            return false;
                                        }
                                    }
                                }

                                // Committed only after the configuration row and every part
                                // returned status zero.
                                transaction.Commit();
                                return true;
                            }
                            catch (SqlException dbEx)
                            {
                                // A rollback failure is swallowed, so the SqlException below still
                                // decides what happens next.
                                try
                                {
                                    transaction.Rollback();
                                }
                                catch (Exception)
                                {
                                }

                                // Number -2 is the SqlClient timeout error. The attempt is
                                // abandoned and the timeout raised, and the while loop starts over
                                // on a new connection, rebuilding the parts and parameters from
                                // the same inputs.
                                if (dbEx.Number == -2)
                                {
                                    timeout += TIMEOUT_INCREMENT;
                                    if (timeout > MAXIMUM_TIMEOUT)
                                    {
                                        // Thrown from inside a catch block, so the sibling general
                                        // catch does not see it. It leaves the loop and the method
                                        // without being logged here.
                                        throw new Exception("Failed to save configuration within reasnoable time, giving up");
                                    }
                                    Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database, because of timeout, raising timeout to {0} seconds", timeout));
                                }
                                else
                                {
                                    // Any other SQL error is logged and rethrown with no retry.
                                    Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database with message: {0}", dbEx.Message));
                                    throw;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Non-SQL failures, including the missing-timestamp exception
                                // above, also roll back and propagate without a retry.
                                try
                                {
                                    transaction.Rollback();
                                }
                                catch (Exception)
                                {
                                }

                                Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database with message: {0}", ex.Message));
                                throw;
                            }
                        }
                    }
                    else
                    {
                        // connection to DB is not OK.
                        throw new Exception("Database connection fault when saving configuration.");
                    }
                }
            }
        }

        /// <summary>
        /// Saves the configuration to the database, fetching the data from the supplied <see cref="IConfigurationDataReader"/>.
        /// Warning! This call removes all data from the database before adding configuration, so the configuration is broken until finished
        /// </summary>
        /// <param name="configuration">The configuration that should be saved</param>
        /// <param name="newTimestamp">The new timestamp for the configuration</param>
        /// <param name="oldTimestamp">The old timestamp for the configuration</param>
        /// <param name="configurationDataReader">The reader used to load the configuration data</param>
        /// <param name="correctedTimestamp">The corrected timestamp for the configuration</param>
        /// <returns>True if the configuration was saved, false otherwise</returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        public virtual bool SaveConfigurationFromFileSystem(VideoOS.Event.Server.Config.Configuration configuration, DateTime newTimestamp, DateTime oldTimestamp, IConfigurationDataReader configurationDataReader, out DateTime correctedTimestamp)
        {
            // Follows the shape of SaveConfiguration, but all stored data is cleared first inside
            // the transaction and the items come one at a time from configurationDataReader.
            // Returns true only after every item up to the first null has been saved and
            // committed.
            correctedTimestamp = DateTime.MinValue;
            int timeout = DEFAULT_DATABASE_TIMEOUT;

            // A retry after a timeout re-enters this loop. The reader has already been advanced by
            // then, so the items it already handed out are kept here and saved again first.
            List<ConfigurationData> readConfigurationData = new List<ConfigurationData>();
            // If the reader is already closed on entry, no database work happens and the method
            // returns false at the end.
            while (!configurationDataReader.Close)
            {
                using (SqlConnection connection = DBConnectionManager.OpenConnection())
                {
                    if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                    {
                        using (SqlTransaction transaction = connection.BeginTransaction())
                        {
                            // Clear all data in database before beginning the saving
                            try
                            {
                                // The clear runs inside the transaction, so a rollback restores
                                // the data it removed along with everything else.
                                SqlCommand cmd = new SqlCommand("[Central].[ClearAllConfigurationData]", connection);
                                cmd.Transaction = transaction;
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.CommandTimeout = timeout;
                                cmd.ExecuteNonQuery();

                                cmd = new SqlCommand("[Central].[SaveConfiguration]", connection);
                                cmd.Transaction = transaction;
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.CommandTimeout = timeout;
                                SqlParameter[] parameters = new SqlParameter[] {
                                        new SqlParameter("@configuration", SqlDbType.NVarChar),
                                        new SqlParameter("@oldtimestamp", SqlDbType.DateTime),
                                        new SqlParameter("@newtimestamp", SqlDbType.DateTime),
                                        new SqlParameter("@dataxml", SqlDbType.Xml),
                                        new SqlParameter("@removeddataxml", SqlDbType.Xml),
                                        new SqlParameter("@result", SqlDbType.TinyInt) };
                                parameters[0].Value = configuration.ConfigXml;
                                parameters[1].Value = oldTimestamp;
                                parameters[2].Value = newTimestamp;
                                // Both data documents are empty roots. The clear above has already
                                // emptied the stored data, and the loop below adds the items.
                                parameters[3].Value = @"<?xml version=""1.0"" encoding=""utf-16""?><configuration />";
                                parameters[4].Value = @"<?xml version=""1.0"" encoding=""utf-16""?><configuration />";
                                parameters[5].Direction = ParameterDirection.Output;
                                cmd.Parameters.AddRange(parameters);
                                using (SqlDataReader reader = cmd.ExecuteReader())
                                {
                                    if (reader.Read())
                                    {
                                        if (!reader.IsDBNull(reader.GetOrdinal("Timestamp")))
                                        {
                                            correctedTimestamp = reader.GetDateTime(reader.GetOrdinal("Timestamp"));
                                        }
                                        else
                                        {
                                            throw new Exception("Configuration timestamp is not present");
                                        }
                                    }
                                }

                                int result = int.Parse(parameters[5].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                                if (result != 0)
                                {
                                    // Timestamp did not match, so configuration was not saved
                                    transaction.Rollback();
                                    return false;
                                }

                                // Make sure we have something to save
                                int index = 0;
                                // Items come from the cache first and from the reader once the
                                // cache is used up. On the first pass the cache is empty, so every
                                // item comes from the reader. After a timeout retry, index starts
                                // at 0 again and the cached items are replayed before the reader
                                // is asked for more.
                                ConfigurationData configurationData = index < readConfigurationData.Count ? readConfigurationData[index] : configurationDataReader.NextConfigurationData;
                                while (configurationData != null)
                                {
                                    // Only items fetched from the reader are appended, which is
                                    // the case when index equals the cache count. Example after a
                                    // retry with 3 cached items: indexes 0 to 2 are replayed and
                                    // not added, while the item at index 3 came from the reader
                                    // and is added as the fourth.
                                    if (index++ == readConfigurationData.Count)
                                        readConfigurationData.Add(configurationData);
                                    // A new command and parameter array per item, each carrying a
                                    // single-item document.
                                    cmd = new SqlCommand("[Central].[SaveConfigurationData]", connection);
                                    cmd.Transaction = transaction;
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.CommandTimeout = timeout;
                                    parameters = new SqlParameter[] {
                                        new SqlParameter("@timestamp", SqlDbType.DateTime),
                                        new SqlParameter("@dataxml", SqlDbType.Xml),
                                        new SqlParameter("@result", SqlDbType.TinyInt)};
                                    parameters[0].Value = newTimestamp;
                                    parameters[1].Value = ConfigurationDataToXml(configurationData);
                                    parameters[2].Direction = ParameterDirection.Output;
                                    cmd.Parameters.AddRange(parameters);

                                    // One round trip per item, so the number of calls in the
                                    // transaction grows with the number of items the reader
                                    // yields.
                                    cmd.ExecuteNonQuery();

                                    result = int.Parse(parameters[2].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                                    if (result != 0)
                                    {
                                        // Timestamp did not match, so configuration was not saved
                                        transaction.Rollback();
                                        return false;
                                    }

                                    // The Close check follows every fetch, including a final fetch
                                    // that returns null. A reader closed at that moment still
                                    // aborts the save.
                                    configurationData = index < readConfigurationData.Count ? readConfigurationData[index] : configurationDataReader.NextConfigurationData;
                                    if (configurationDataReader.Close)
                                    {
                                        // Save has been interrupted, so the process needs to be remade. Abort now.
                                        transaction.Rollback();
                                        // Returning false also leaves the outer while loop, so an
                                        // interrupted save is not retried here.
                                        return false;
                                    }
                                }

                                // Reached when the cache and the reader yield null without the
                                // reader being closed.
                                transaction.Commit();
                                return true;
                            }
                            catch (SqlException dbEx)
                            {
                                try
                                {
                                    transaction.Rollback();
                                }
                                catch (Exception)
                                {
                                }

                                // After a timeout the cache keeps the items already read. The next
                                // pass clears the data again and replays them before reading
                                // further.
                                if (dbEx.Number == -2)
                                {
                                    timeout += TIMEOUT_INCREMENT;
                                    if (timeout > MAXIMUM_TIMEOUT)
                                    {
                                        throw new Exception("Failed to save configuration within reasnoable time, giving up");
                                    }
                                    Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database, because of timeout, raising timeout to {0} seconds", timeout));
                                }
                                else
                                {
                                    Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database with message: {0}", dbEx.Message));
                                    // Any other SQL error ends the save. The items cached so far
                                    // are discarded with the method's local state.
                                    throw;
                                }
                            }
                            catch (Exception ex)
                            {
                                try
                                {
                                    transaction.Rollback();
                                }
                                catch (Exception)
                                {
                                }

                                Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database with message: {0}", ex.Message));
                                throw;
                            }
                        }
                    }
                    else
                    {
                        // connection to DB is not OK.
                        throw new Exception("Database connection fault when saving configuration.");
                    }
                }
            }

            // Reached only when the reader is found closed at the loop test, either on entry or
            // before a timeout retry.
            return false;
        }

        /// <summary>
        /// Loads the specified configuration data from the database.
        /// </summary>
        /// <param name="id">The id of the configuration data</param>
        /// <returns>The configuration data with the specified id, or null if none was found</returns>
        public virtual ConfigurationData LoadConfigurationData(Guid id)
        {
            // Returns the Data from the first row for id, or null when no row comes back or its
            // Data is null. It uses the default timeout with no retry.
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                {
                    SqlCommand cmd = new SqlCommand("[Central].[LoadConfigurationData]", connection);
                    cmd.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@id", SqlDbType.UniqueIdentifier) };
                    parameters[0].Value = id;
                    cmd.Parameters.AddRange(parameters);

                    try
                    {
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // A row with null Data is treated like no row and falls through to
                                // return null.
                                if (!reader.IsDBNull(reader.GetOrdinal("Data")))
                                {
                                    return new ConfigurationData(id, reader.GetString(reader.GetOrdinal("Data")));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The id is included in the log message, then the exception is rethrown
                        // unchanged.
                        Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to load configuration data id: {0} with message: {1}", id, ex.Message));
                        throw;
                    }
                }
                else
                {
                    // connection to DB is not OK.
                    throw new Exception("Database connection fault when loading configuration data.");
                }
            }
            return null;
        }

        /// <summary>
        /// Loads all configuration data ids from the database.
        /// </summary>
        /// <returns>An array containing all configuration data ids</returns>
        public virtual Guid[] LoadAllConfigurationDataIds()
        {
            // Collects every non-null ID from [Central].[LoadAllConfigurationDataIds]. No rows
            // give an empty array rather than null.
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                {
                    SqlCommand cmd = new SqlCommand("[Central].[LoadAllConfigurationDataIds]", connection);
                    cmd.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                    cmd.CommandType = CommandType.StoredProcedure;

                    try
                    {
                        List<Guid> resultSet = new List<Guid>();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Rows with a null ID are skipped instead of failing the load.
                                if (!reader.IsDBNull(reader.GetOrdinal("ID")))
                                {
                                    resultSet.Add(reader.GetGuid(reader.GetOrdinal("ID")));
                                }
                            }
                        }

                        return resultSet.ToArray();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to load all configuration data ids with message: {0}", ex.Message));
                        throw;
                    }
                }
                else
                {
                    // connection to DB is not OK.
                    throw new Exception("Database connection fault when loading all configuration data ids.");
                }
            }
        }

        /// <summary>
        /// Deletes all configuration data from the database.
        /// </summary>
        public virtual void ClearAllConfigurationData()
        {
            // Runs the clear on its own, outside any transaction, with the same timeout retry
            // scheme as the save methods.
            int timeout = DEFAULT_DATABASE_TIMEOUT;

            while (true)
            {
                using (SqlConnection connection = DBConnectionManager.OpenConnection())
                {
                    if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                    {
                        SqlCommand cmd = new SqlCommand("[Central].[ClearAllConfigurationData]", connection);
                        cmd.CommandTimeout = timeout;
                        cmd.CommandType = CommandType.StoredProcedure;

                        try
                        {
                            cmd.ExecuteNonQuery();
                            // Breaking out of the loop is the only normal exit; every other path
                            // either retries or throws.
                            break;
                        }
                        catch (SqlException dbEx)
                        {
                            // On a timeout the loop opens a new connection and runs the clear
                            // again with the raised timeout.
                            if (dbEx.Number == -2)
                            {
                                timeout += TIMEOUT_INCREMENT;
                                if (timeout > MAXIMUM_TIMEOUT)
                                {
                                    throw new Exception("Failed to save configuration within reasnoable time, giving up");
                                }
                                Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to clear all configuration data from the database, because of timeout, raising timeout to {0} seconds", timeout));
                            }
                            else
                            {
                                Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to clear all configuration data from the database with message: {0}", dbEx.Message));
                                // Other SQL errors are logged and rethrown at once with no retry.
                                throw;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to clear configuration from the database with message: {0}", ex.Message));
                            throw;
                        }
                    }
                    else
                    {
                        // connection to DB is not OK.
                        throw new Exception("Database connection fault when clearing all configuration data.");
                    }
                }
            }
        }

        /// <summary>
        /// Check for generic event existence.
        /// </summary>
        /// <param name="eventIds">Generic event id array</param>
        /// <returns>Id array for undeleted events</returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public static Guid[] CheckGenericEvents(string[] eventIds, int timeout = DEFAULT_DATABASE_TIMEOUT)
        {
            // Sends the given ids to [Central].[CheckGenericEvents] and returns the Id values of
            // the rows it yields, parsed as Guids. The XML is built before the connection opens. A
            // timeout retry goes through a recursive call that builds it again.
            List<Guid> resultList = new List<Guid>();

            // Builds an Ids root with one Id element per entry, escaping each entry so characters
            // such as < or & cannot break the document. An empty array gives a root with no
            // children.
            string eventIdsXml = @"<Ids>";
            foreach (string eventId in eventIds)
            {
                eventIdsXml += @"<Id>" + System.Security.SecurityElement.Escape(eventId) + @"</Id>";
            }
            eventIdsXml += @"</Ids>";

            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if ((connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed))
                {
                    SqlCommand cmd = new SqlCommand("[Central].[CheckGenericEvents]", connection);
                    // timeout is a parameter so the recursive retry below can pass in the raised
                    // value.
                    cmd.CommandTimeout = timeout;
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@eventIds", SqlDbType.Xml) };
                    parameters[0].Value = eventIdsXml;
                    cmd.Parameters.AddRange(parameters);

                    try
                    {
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(reader.GetOrdinal("Id")))
                                {
                                    // The Id column is read as a string and parsed. A value not in
                                    // a Guid format throws FormatException, which the general
                                    // catch logs and rethrows.
                                    resultList.Add(new Guid(reader.GetString(reader.GetOrdinal("Id"))));
                                }
                            }
                        }
                        // Duplicate rows are kept as they come, and the array follows the order of
                        // the result set.
                        return resultList.ToArray();
                    }
                    catch (SqlException dbEx)
                    {
                        // A timeout runs the check again with the raised timeout.
                        if (dbEx.Number == -2)
                        {
                            timeout += TIMEOUT_INCREMENT;
                            if (timeout > MAXIMUM_TIMEOUT)
                            {
                                throw new Exception("Failed to check generic events in within reasnoable time, giving up");
                            }
                            Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to check generic events in the database, because of timeout, raising timeout to {0} seconds", timeout));
                            // The recursive call runs inside this method's using block, so this
                            // connection stays open while the retry opens another. From the
                            // default timeout, at most 18 nested retries run before the raised
                            // value passes 1200 and the exception above is thrown.
                            return CheckGenericEvents(eventIds, timeout);
                        }
                        else
                        {
                            Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to check generic events in the database with message: {0}", dbEx.Message));
                            // Other SQL errors are logged and rethrown with no retry.
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("ConfigurationHandler", string.Format(CultureInfo.InvariantCulture, "Failed to check generic events in the database with message: {0}", ex.Message));
                        throw;
                    }
                }
                else
                {
                    // connection to DB is not OK.
                    throw new Exception("Database connection fault when checking genric events.");
                }
            }
        }
    }
}
