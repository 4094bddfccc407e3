/*
 * Stores and reads a configuration and its separately keyed data items through SQL Server stored
 * procedures, each run inside DBConnectionManager.SqlConnectionManager.ExecuteRetryable. Saving is
 * one transaction with two steps: one procedure writes the configuration XML and the removed ids
 * under an old/new timestamp pair, then a second writes the data items in size-bounded XML batches
 * built by ConstructSizedConfigurationData and ConfigurationDataToXml. A nonzero result from
 * either procedure rolls the whole transaction back. Save and clear retry on a command timeout,
 * raising the timeout by TIMEOUT_INCREMENT until MAXIMUM_TIMEOUT is passed. Procedure names come
 * from protected virtual getters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Security;
using System.Text;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Common.Infrastructure.Configuration
{
    public class ConfigurationRepository : IConfigurationRepository
    {
        #region Constants

        /// <summary>
        /// Command timeouts in seconds. A timed-out save or clear retries at 120, 180, ... 1200
        /// seconds; when 1200 also times out, the next value would be 1260, which exceeds the
        /// maximum, so the method throws after 19 attempts.
        /// </summary>
        private const int DEFAULT_DATABASE_TIMEOUT = 120;
        private const int TIMEOUT_INCREMENT = 60;
        private const int MAXIMUM_TIMEOUT = 1200;
        /// <summary>
        /// Compared against string Length, so the cap counts characters, not bytes; 20971520 is 20
        /// × 1024 × 1024.
        /// </summary>
        private const int MAXIMUM_PART_SIZE = 20971520; // 20 MB

        #endregion Constants

        #region Static methods

        /// <summary>
        /// Builds one document with one data element per item, holding the Guid string as id and
        /// the text as an attribute value; the utf-16 declaration matches the .NET string the XML
        /// is passed as. A null Data fails here, because SecurityElement.Escape returns null and
        /// ReplaceLineBreakers then dereferences it.
        /// </summary>
        private static string ConfigurationDataToXml(List<ConfigurationData> configurationData)
        {
            var dataXml = new StringBuilder();
            dataXml.Append("<?xml version=\"1.0\" encoding=\"utf-16\"?><configuration>");
            foreach (var item in configurationData)
            {
                dataXml.Append("<data id=\"");
                dataXml.Append(item.Id.ToString());
                dataXml.Append("\" data=\"");
                dataXml.Append(ReplaceLineBreakers(SecurityElement.Escape(item.Data))); // Escape data (For instance the '&' of sql connection strings might cause a problem).
                dataXml.Append("\" />");
            }
            dataXml.Append("</configuration>");

            return dataXml.ToString();
        }

        /// <summary>
        /// XML attribute-value normalization turns literal CR and LF in an attribute into spaces,
        /// but character references survive it, so line breaks in stored data round-trip.
        /// </summary>
        private static string ReplaceLineBreakers(string input)
        {
            return input.Replace("\r", "&#13;").Replace("\n", "&#10;");
        }

        /// <summary>
        /// Greedily packs items, smallest first, into parts whose summed Data length stays within
        /// maximumSize. An item always goes into an empty part even if it alone exceeds the limit,
        /// so no item is dropped and an oversized item gets a part of its own. Example with
        /// maximumSize 10 and lengths 12, 3, 5, 4: sorted to 3, 4, 5, 12, this gives [3, 4] (adding
        /// 5 would make 12), then [5], then [12]. An empty array gives an empty list.
        /// </summary>
        private static List<List<ConfigurationData>> ConstructSizedConfigurationData(int maximumSize, ConfigurationData[] configurationData)
        {
            // Copying into a new list lets the sort leave the caller's array order untouched.
            var configurationDataList = new List<ConfigurationData>(configurationData);
            // Sort array on data length
            configurationDataList.Sort((ConfigurationData data1, ConfigurationData data2) => (data1.Data.Length.CompareTo(data2.Data.Length)));
            var configurationDataParts = new List<List<ConfigurationData>>();
            var currentPart = new List<ConfigurationData>();
            var currentTotalSize = 0;
            foreach (var item in configurationDataList)
            {
                var itemSize = item.Data.Length;
                if (currentTotalSize + itemSize > maximumSize && currentPart.Count > 0)
                {
                    configurationDataParts.Add(currentPart);
                    currentPart = new List<ConfigurationData>();
                    currentTotalSize = 0;
                }
                currentPart.Add(item);
                currentTotalSize += itemSize;
            }
            if (currentPart.Count > 0)
            {
                configurationDataParts.Add(currentPart);
            }
            return configurationDataParts;
        }

        #endregion Static methods

        #region Public methods

        /// <summary>
        /// Returns the first row's Data and Timestamp, or null when the procedure returns no rows.
        /// A row with either column null throws, and every exception leaving ExecuteRetryable is
        /// logged here and rethrown.
        /// </summary>
        public virtual Tuple<string, DateTime> LoadConfiguration()
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using var command = connection.CreateCommand(GetLoadConfigurationStoredProcedureName());
                    command.CommandType = CommandType.StoredProcedure;
                    using var reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        string configuration;
                        if (!reader.IsDBNull(reader.GetOrdinal("Data")))
                        {
                            configuration = reader.GetString(reader.GetOrdinal("Data"));
                        }
                        else
                        {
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

                        return new Tuple<string, DateTime>(configuration, timestamp);
                    }

                    return null;
                });
            }
            catch (Exception ex)
            {
                Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to load configuration from the database with message: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Returns (true, timestamp) after a commit, or (false, timestamp) after a rollback when
        /// either procedure reports a nonzero result. The timestamp is the Timestamp column of the
        /// first procedure's row, or DateTime.MinValue if it returns no row. Because it is declared
        /// outside the loop, a retry that returns no row keeps the previous attempt's value.
        /// </summary>
        public virtual (bool, DateTime) SaveConfiguration(VideoOS.EventServer.Common.Domain.Configuration.Configuration configuration, DateTime newTimestamp, DateTime oldTimestamp)
        {
            DateTime correctedTimestamp = DateTime.MinValue;
            int timeout = DEFAULT_DATABASE_TIMEOUT;
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                // Each pass is a full attempt in a fresh transaction. The loop repeats only after
                // a command timeout that is still under the limit; every other path returns or
                // throws.
                while (true)
                {
                    using var transaction = connection.BeginTransaction();
                    try
                    {
                        // Built before any command runs, so a null ConfigurationData array or a
                        // null item Data throws into the generic catch below, which rolls back and
                        // rethrows.
                        List<List<ConfigurationData>> configurationDataParts = ConstructSizedConfigurationData(MAXIMUM_PART_SIZE, configuration.ConfigurationData);

                        // SaveConfiguration without data
                        using var command1 = connection.CreateCommand(GetSaveConfigurationStoredProcedureName());
                        command1.CommandType = CommandType.StoredProcedure;
                        command1.CommandTimeout = timeout;
                        var parameters1 = new[]
                        {
                            new DatabaseParameter("@configuration", SqlDbType.NVarChar),
                            new DatabaseParameter("@oldtimestamp", SqlDbType.DateTime),
                            new DatabaseParameter("@newtimestamp", SqlDbType.DateTime),
                            new DatabaseParameter("@dataxml", SqlDbType.Xml),
                            new DatabaseParameter("@removeddataxml", SqlDbType.Xml),
                            new DatabaseParameter("@result", SqlDbType.TinyInt)
                        };
                        parameters1[0].Value = configuration.ConfigXml;
                        parameters1[1].Value = oldTimestamp;
                        parameters1[2].Value = newTimestamp;
                        // The first call carries no data items, only an empty configuration
                        // element; the items go to the second procedure in parts.
                        parameters1[3].Value = "<?xml version=\"1.0\" encoding=\"utf-16\"?><configuration />";
                        // Removed ids are serialized with empty data, in the same XML shape as
                        // saved items.
                        parameters1[4].Value = ConfigurationDataToXml(new List<Guid>(configuration.RemovedConfigurationData).ConvertAll(x => new ConfigurationData(x, "")));
                        parameters1[5].Direction = ParameterDirection.Output;
                        command1.AddParameters(parameters1);
                        // The reader is disposed before the output parameter is read, because
                        // ADO.NET fills output parameters only after the result set is closed.
                        using (var reader = command1.ExecuteReader())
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
                        // A DBNull output becomes an empty string here, and int.Parse rejects it
                        // with a FormatException; the generic catch then rolls back and rethrows.
                        if (int.Parse(parameters1[5].Value.ToString(), CultureInfo.InvariantCulture) != 0)
                        {
                            transaction.Rollback();
                            return (false, correctedTimestamp);
                        }

                        // SaveConfigurationData with data in parts
                        if (configurationDataParts.Count > 0)
                        {
                            using var command2 = connection.CreateCommand(GetSaveConfigurationDataStoredProcedureName());
                            command2.CommandType = CommandType.StoredProcedure;
                            command2.CommandTimeout = timeout;
                            var parameters2 = new[]
                            {
                                new DatabaseParameter("@timestamp", SqlDbType.DateTime),
                                new DatabaseParameter("@dataxml", SqlDbType.Xml),
                                new DatabaseParameter("@result", SqlDbType.TinyInt)
                            };
                            // Every part is sent with newTimestamp, the same value passed to the
                            // first call as @newtimestamp.
                            parameters2[0].Value = newTimestamp;
                            parameters2[2].Direction = ParameterDirection.Output;
                            command2.AddParameters(parameters2);
                            // One command is reused for all parts, and only the XML parameter
                            // changes between calls. The first nonzero result rolls back the whole
                            // transaction, including the first call.
                            foreach (List<ConfigurationData> item in configurationDataParts)
                            {
                                parameters2[1].Value = ConfigurationDataToXml(item);
                                command2.ExecuteNonQuery();
                                if (int.Parse(parameters2[2].Value.ToString(), CultureInfo.InvariantCulture) != 0)
                                {
                                    transaction.Rollback();
                                    return (false, correctedTimestamp);
                                }
                            }
                        }

                        transaction.Commit();
                        return (true, correctedTimestamp);
                    }
                    catch (DatabaseException ex)
                    {
                        // Rollback failures are ignored so that the original exception is the one
                        // handled.
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception) { }

                        // -2 is the number SQL Server's client uses for a command timeout, and the
                        // log message treats it as one. The transaction is already rolled back, so
                        // raising the timeout and leaving the catch restarts the whole save on the
                        // next loop pass. The giving-up exception is thrown from a catch clause,
                        // so the sibling catch below does not see it and it is not logged here.
                        if (ex.Number == -2)
                        {
                            timeout += TIMEOUT_INCREMENT;
                            if (timeout > MAXIMUM_TIMEOUT)
                            {
                                throw new Exception("Failed to save configuration within reasnoable time, giving up");
                            }
                            Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database, because of timeout, raising timeout to {0} seconds", timeout));
                        }
                        else
                        {
                            Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database with message: {0}", ex.Message));
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception) { }

                        Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to save configuration to the database with message: {0}", ex.Message));
                        throw;
                    }
                }
            });
        }

        /// <summary>
        /// Returns null both when no row comes back and when the row's Data is null, so callers
        /// cannot tell the two apart.
        /// </summary>
        public virtual ConfigurationData LoadConfigurationData(Guid id)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using var command = connection.CreateCommand(GetLoadConfigurationDataStoredProcedureName());
                    command.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                    command.CommandType = CommandType.StoredProcedure;
                    command.AddParameter("@id", SqlDbType.UniqueIdentifier, id);
                    using var reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        if (!reader.IsDBNull(reader.GetOrdinal("Data")))
                        {
                            return new ConfigurationData(id, reader.GetString(reader.GetOrdinal("Data")));
                        }
                    }

                    return null;
                });
            }
            catch (Exception ex)
            {
                Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to load configuration data id: {0} with message: {1}", id, ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Rows with a null ID are skipped; no rows gives an empty array, not null.
        /// </summary>
        public virtual Guid[] LoadAllConfigurationDataIds()
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using var command = connection.CreateCommand(GetLoadConfigurationDataIdsStoredProcedureName());
                    command.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                    command.CommandType = CommandType.StoredProcedure;
                    var result = new List<Guid>();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(reader.GetOrdinal("ID")))
                            {
                                result.Add(reader.GetGuid(reader.GetOrdinal("ID")));
                            }
                        }
                    }
                    return result.ToArray();
                });
            }
            catch (Exception ex)
            {
                Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to load all configuration data ids with message: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Runs the clear procedure until it completes, calling ExecuteRetryable once per attempt.
        /// On a timeout the lambda returns normally with cleared still false, so the outer loop
        /// calls again. The lambda captures timeout, so the raised value carries into the next
        /// attempt, following the same 120 to 1200 second schedule as SaveConfiguration.
        /// </summary>
        public virtual void ClearAllConfigurationData()
        {
            int timeout = DEFAULT_DATABASE_TIMEOUT;
            var cleared = false;
            while (!cleared)
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    try
                    {
                        using var command = connection.CreateCommand(GetClearConfigurationDataStoredProcedureName());
                        command.CommandTimeout = timeout;
                        command.CommandType = CommandType.StoredProcedure;
                        command.ExecuteNonQuery();
                        cleared = true;
                    }
                    catch (DatabaseException ex)
                    {
                        // The same timeout rule as in SaveConfiguration applies, and the exception
                        // thrown past the limit is likewise not caught by the sibling catch below.
                        if (ex.Number == -2)
                        {
                            timeout += TIMEOUT_INCREMENT;
                            if (timeout > MAXIMUM_TIMEOUT)
                            {
                                throw new Exception("Failed to save configuration within reasnoable time, giving up");
                            }
                            Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to clear all configuration data from the database, because of timeout, raising timeout to {0} seconds", timeout));
                        }
                        else
                        {
                            Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to clear all configuration data from the database with message: {0}", ex.Message));
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(nameof(ConfigurationRepository), string.Format(CultureInfo.InvariantCulture, "Failed to clear configuration from the database with message: {0}", ex.Message));
                        throw;
                    }
                });
            }
        }

        /// <summary>
        /// These six getters are the only source of procedure names in this class. A subclass that
        /// overrides them redirects the calls above to other procedures, which must take the same
        /// parameters and return the same columns.
        /// </summary>
        protected virtual string GetSaveConfigurationStoredProcedureName()
        {
            return "[Central].[SaveConfiguration]";
        }

        protected virtual string GetSaveConfigurationDataStoredProcedureName()
        {
            return "[Central].[SaveConfigurationData]";
        }

        protected virtual string GetLoadConfigurationStoredProcedureName()
        {
            return "[Central].[LoadConfiguration]";
        }

        protected virtual string GetLoadConfigurationDataStoredProcedureName()
        {
            return "[Central].[LoadConfigurationData]";
        }

        protected virtual string GetLoadConfigurationDataIdsStoredProcedureName()
        {
            return "[Central].[LoadAllConfigurationDataIds]";
        }

        protected virtual string GetClearConfigurationDataStoredProcedureName()
        {
            return "[Central].[ClearAllConfigurationData]";
        }

        #endregion Public methods
    }
}
