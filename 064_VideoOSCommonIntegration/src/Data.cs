/*
 * Loads and saves the configuration and security datasets through typed table adapters that share
 * one SQL connection, and keeps one in-memory cache of each. Initialize builds the connection and
 * both adapter lists from ConnectionString and then fills both caches; the other instance members
 * rely on it having run. The property getters read a fresh dataset from the database. The setters
 * stamp LastModified, merge the changes into the cache and write them to the database in one
 * transaction, then accept or reject the cache's changes depending on the outcome. The static diff
 * helpers produce a change set by editing the original dataset in place and returning its pending
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using ConfigurationDataSetTableAdapters = VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters;
using SecurityDataSetTableAdapters = VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters;

namespace VideoOS.Common.Integration
{
    public class Data
    {
        /// <summary>
        /// One connection is used by every adapter. This class opens it explicitly only in the two
        /// setters and closes it in their finally blocks, and all adapter work runs under
        /// _connectionLock.
        /// </summary>
        private SqlConnection sqlConnection;
        private string _connectionString = null;
        /// <summary>
        /// Serializes use of sqlConnection and the adapters. The setters take it after the matching
        /// cache lock, and the refresh methods reach it the same way through the getters, so any
        /// new code should keep that lock order to avoid deadlock.
        /// </summary>
        private object _connectionLock = new object();
        public string ConnectionString { [DebuggerStepThrough] get => _connectionString; [DebuggerStepThrough] set => _connectionString = value; }

        /// <summary>
        /// Null until Initialize fills it; after that the configuration setter merges each saved
        /// change into it.
        /// </summary>
        private ConfigurationDataSet _configurationDataSetCache = null;
        private object _configurationDatasetCacheLock = new object();
        /// <summary>
        /// Code that locks this object is serialized with the configuration setter and refresh,
        /// which take the same lock.
        /// </summary>
        public object ConfigurationDatasetCacheLock { [DebuggerStepThrough] get => _configurationDatasetCacheLock; }

        /// <summary>
        /// Returns the shared cache object itself, so readers see later merges and share it with
        /// every other caller.
        /// </summary>
        public ConfigurationDataSet ConfigurationDataSetCache { [DebuggerStepThrough] get => _configurationDataSetCache; }
        private SecurityDataSet _securityDatasetCache = null;
        /// <summary>
        /// Same role as the configuration cache lock, for the security cache.
        /// </summary>
        private object _securityDatasetCacheLock = new object();
        public object SecurityDatasetCacheLock { [DebuggerStepThrough] get => _securityDatasetCacheLock; }

        public SecurityDataSet SecurityDatasetCache { [DebuggerStepThrough] get => _securityDatasetCache; }

        /// <summary>
        /// Adapters are filled and updated in list order. Both lists stay null until Initialize
        /// runs.
        /// </summary>
        private List<ConfigurationDataSetTableAdapters.ITableAdapter> tableAdaptersConfig;
        private List<SecurityDataSetTableAdapters.ITableAdapterSecurity> tableAdaptersSecurity;

        /// <summary>
        /// Does no work. Set ConnectionString and call Initialize before using any other instance
        /// member, because the connection, adapter lists and caches are all null until then.
        /// </summary>
        public Data()
        {
        }

        /// <summary>
        ///     Open SQL connection to database and initialize all data.
        /// </summary>
        public void Initialize()
        {
            // Uses the value of ConnectionString at this moment; setting the property later does
            // not change this connection.
            sqlConnection = new SqlConnection(_connectionString);
            // Setup configuration database tables
            tableAdaptersConfig = new List<ConfigurationDataSetTableAdapters.ITableAdapter>();
            // The order of these entries is the order of the Fill calls and of the Update calls
            // inside the setter's single transaction.
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.AlertTypesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.ArchiveDatabasesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.CompressorsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.CustomSettingsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.DevicesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.DeviceGroupsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.DeviceGroupMembersTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.EnterpriseServersTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.EventTypesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.ExternalPluginsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.HardwareDriverRecorderTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.HardwareTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.LicenseTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.MatrixTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.MediaDatabasesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.NotificationProfilesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.NotificationSettingsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.NotificationTypesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.PatrollingProfilesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RecordersTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RecorderPluginDeviceTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RecorderPluginRecorderTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RecorderPluginsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RegisteredDeviceTypesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RulesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RuleActionsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.RuleActionLocationTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.SystemSettingsTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.TimeProfilesTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.ViewGroupDataTableAdapter());
            tableAdaptersConfig.Add(new ConfigurationDataSetTableAdapters.ViewGroupsTableAdapter());
            foreach (ConfigurationDataSetTableAdapters.ITableAdapter adapter in tableAdaptersConfig)
            {
                // Sharing one connection lets the setter pass a single SqlTransaction, which
                // belongs to that connection, to every adapter.
                adapter.SqlConnection = sqlConnection;
            }

            // Setup security database tables
            tableAdaptersSecurity = new List<SecurityDataSetTableAdapters.ITableAdapterSecurity>();
            // The security adapters keep the same list-order rule as the configuration adapters.
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityAttributesTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityPermissionsDeviceTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityPermissionsEnterpriseServerTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityPermissionsTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityPermissionsViewGroupTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityPermissionsMatrixTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityRolesIdentityTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityRolesTableAdapter());
            tableAdaptersSecurity.Add(new SecurityDataSetTableAdapters.SecurityIdentityTableAdapter());
            foreach (SecurityDataSetTableAdapters.ITableAdapterSecurity adapter in tableAdaptersSecurity)
            {
                adapter.SqlConnection = sqlConnection;
            }

            // Both refreshes read through the property getters, which walk the adapter lists, so
            // they must come after the setup above.
            RefreshConfigurationDatasetCache();
            RefreshSecurityDatasetCache();
        }

        /// <summary>
        /// Returns a dataset containing the diff-gram that contains all rows that
        /// needs to be applied to the original dataset to match a new dataset.
        /// </summary>
        /// <param name="newDataSet">An instance of the new dataset.</param>
        /// <param name="origionalDataSet">An instance of the original dataset.</param>
        /// <returns>An instance of type DataSet.</returns>
        public static DataSet DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(DataSet newDataSet,
                                                                                               DataSet origionalDataSet)
        {
            // Every table of the original dataset is compared, so newDataSet must contain a table
            // of each of those names.
            ArrayList tablenames = new ArrayList();
            foreach (DataTable dataTable in origionalDataSet.Tables)
                tablenames.Add(dataTable.TableName);
            // With all three flags set, rows missing from the new set are deleted, differing rows
            // are overwritten and new rows are added, all on origionalDataSet itself.
            return DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(
                (string[]) tablenames.ToArray(typeof (string)), newDataSet, origionalDataSet, true, true, true);
        }

        /// <summary>
        /// Returns a dataset containing the diff-gram that contains the rows present
        /// in the new dataset but missing in the original dataset.
        /// </summary>
        /// <param name="tablenames">Names of the tables to compare.</param>
        /// <param name="newDataset">An instance of the new dataset.</param>
        /// <param name="origionalDataSet">An instance of the original dataset.</param>
        /// <returns>An instance of type DataSet.</returns>
        public static DataSet DiffGramToApplyToAddNewRowsToExistingDataSet(string[] tablenames, DataSet newDataset,
                                                                           DataSet origionalDataSet)
        {
            // Only the add flag is set: existing rows are neither deleted nor changed, and only
            // rows whose keys are absent from the original are appended to it.
            return DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(tablenames, newDataset,
                                                                                    origionalDataSet, false, false,
                                                                                    true);
        }

        /// <summary>
        /// Edits originalDataSet in place and returns its GetChanges, so any changes it already had
        /// pending are returned as well. For example, if the original holds keys A and B, and the
        /// new set holds B with a different name plus C, then A is marked Deleted, B is overwritten
        /// and marked Modified, and C is added. The result contains those three rows.
        /// </summary>
        private static DataSet DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(string[] tablenames,
            DataSet newDataSet, DataSet originalDataSet, bool remove, bool modify, bool add)
        {
            // execute an algorithm that performs 'diffs' between the original data set and the
            // provided data set. in doing so make note of any records that "suffer" for different
            // reason and then move those records over to the new data set so that the 'diff-gram'
            // function is used to provide us with the necesssary changes to bring back to the database
            foreach (string tablename in tablenames)
            {
                DataTable originalTable = originalDataSet.Tables[tablename];
                // The matching table is looked up by the original table's name.
                DataTable newTable = newDataSet.Tables[originalTable.TableName];
                DataColumn[] primaryKeys = originalTable.PrimaryKey;
                ArrayList removeRecords = new ArrayList();
                // Tables without a primary key are left untouched, because rows are matched only
                // by key through Rows.Find.
                if (primaryKeys.Length > 0)
                {
                    // A single key buffer is reused for every lookup and refilled before each
                    // Find.
                    object[] keyValues = new object[primaryKeys.Length];
                    foreach (DataRow record in originalTable.Rows)
                    {
                        // Deleted rows are skipped because their current values cannot be read.
                        if (record.RowState != DataRowState.Deleted)
                        {
                            int index = 0;
                            foreach (DataColumn column in primaryKeys)
                            {
                                keyValues[index] = record[column];
                                index++;
                            }
                            // find if record mathes a record in our new dataset...
                            DataRow row = newTable.Rows.Find(keyValues);
                            if (row == null)
                            {
                                if (remove)
                                    removeRecords.Add(record);
                            }
                            else
                            {
                                // compare all records between the two...
                                object[] currentItems = row.ItemArray;
                                // Columns are compared by position, so both tables need the same
                                // column layout.
                                object[] originalItems = record.ItemArray;
                                bool modified = false;
                                for (int i = 0; i < originalItems.Length; i++)
                                {
                                    // Equals treats two DBNull values as equal, so a field that is
                                    // null on both sides counts as unchanged.
                                    if (!currentItems[i].Equals(originalItems[i]))
                                        modified = true;
                                }
                                if (modified)
                                {
                                    // Copying the whole ItemArray marks an Unchanged row as
                                    // Modified, and GetChanges later picks that up.
                                    if (modify)
                                        record.ItemArray = row.ItemArray;
                                }
                            }
                        }
                    }

                    // be sure to remove any records in the original dataset that weren't present in the new dataset...
                    foreach (DataRow row in removeRecords)
                    {
                        // Deletion waits until the scan has finished because deleting an Added row
                        // removes it from Rows, which would change the collection while it is
                        // being enumerated.
                        row.Delete();
                    }

                    // add new records from new dataset not present in the original dataset
                    // this is done to make sure new records are not wrongly deleted
                    foreach (DataRow row in newTable.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                        {
                            int index = 0;
                            foreach (DataColumn column in primaryKeys)
                            {
                                // Key values are read by column name because primaryKeys holds the
                                // original table's DataColumn objects, which cannot index a row of
                                // another table.
                                keyValues[index] = row[column.ColumnName];
                                index++;
                            }
                            DataRow origRecord = originalTable.Rows.Find(keyValues);
                            if (origRecord == null)
                            {
                                // Adds a new row to the original table with copies of the values;
                                // the new row's state is Added.
                                if (add)
                                    originalTable.Rows.Add(row.ItemArray);
                            }
                        }
                    }
                }
            }
            // GetChanges returns null when nothing is pending, so callers can receive null.
            DataSet changeSet = originalDataSet.GetChanges();
            return changeSet;
        }

        /// <summary>
        /// Sets LastModified to the current UTC time on each modified row of origDataSet whose
        /// LastModified value the caller left as it was. The changes argument is a copy made by
        /// GetChanges, used only to find the affected tables and keys, so every write goes to
        /// origDataSet.
        /// </summary>
        private void UpdateLastModified(DataSet origDataSet, DataSet changes)
        {
            // GetChanges yields null when no row is modified, and then nothing is stamped.
            if (changes == null) return;
            foreach (DataTable changedTable in changes.Tables)
            {
                // Only tables that have changed rows and a LastModified column are processed.
                if (changedTable.Rows.Count > 0 && changedTable.Columns.Contains("LastModified"))
                {
                    DataTable origTable = origDataSet.Tables[changedTable.TableName];
                    DataColumn[] primaryKeys = changedTable.PrimaryKey;
                    // The copy keeps the primary key, so each modified row can be found again in
                    // origDataSet by its key values.
                    if (primaryKeys!=null && primaryKeys.Length > 0)
                    {
                        foreach (DataRow changedRow in changedTable.Rows)
                        {
                            if (changedRow.RowState == DataRowState.Modified)
                            {
                                List<object> keyValues = new List<object>();
                                foreach (DataColumn column in primaryKeys)
                                {
                                    keyValues.Add(changedRow[column]);
                                }
                                DataRow origRow = origTable.Rows.Find(keyValues.ToArray());
                                // Example: the original value is 10:00 and a name edit leaves the
                                // current value at 10:00, so the row is stamped with now. If the
                                // caller set it to 11:00, that value is kept.
                                if (origRow["LastModified", DataRowVersion.Original].Equals(origRow["LastModified"]))
                                    origRow["LastModified"] = DateTime.UtcNow;
                            }
                        }
                    }
                    else
                    {
                        // Without a key, rows cannot be matched, so every Modified row of the
                        // original table is checked directly.
                        foreach (DataRow row in origTable.Rows)
                        {
                            if (row.RowState == DataRowState.Modified && row["LastModified", DataRowVersion.Original].Equals(row["LastModified"]))
                                row["LastModified"] = DateTime.UtcNow;
                        }
                    }
                }
            }
        }

        #region Security methods
        /// <summary>
        /// Gets or sets the security dataset.
        /// </summary>
        /// <value>The security dataset.</value>
        public SecurityDataSet SecurityDataSet
        {
            // Each read fills a new dataset from the database under the connection lock; it does
            // not touch the cache.
            get
            {
                SecurityDataSet securityDataset = new SecurityDataSet();
                lock (_connectionLock)
                {
                    foreach (SecurityDataSetTableAdapters.ITableAdapterSecurity adapter in tableAdaptersSecurity)
                    {
                        adapter.Fill(securityDataset);
                    }
                }
                return securityDataset;
            }
            set
            {
                // Takes the cache lock before the connection lock, the same order the refresh path
                // uses.
                lock (_securityDatasetCacheLock)
                {
                    lock (_connectionLock)
                    {
                        // The connection is opened explicitly so that a transaction can be started
                        // on it.
                        sqlConnection.Open();
                        SqlTransaction transaction = sqlConnection.BeginTransaction();
                        try
                        {
                            // Stamping happens before the merge, so the cache and the database
                            // receive the same timestamps.
                            UpdateLastModified(value, value.GetChanges(DataRowState.Modified));
                            // Merged rows keep their row states in the cache, so the accept or
                            // reject below settles them together with the database outcome.
                            _securityDatasetCache.Merge(value);
                            foreach (SecurityDataSetTableAdapters.ITableAdapterSecurity adapter in tableAdaptersSecurity)
                            {
                                // The caller's dataset is what gets written; the cache only
                                // mirrors it.
                                adapter.Update(value, transaction);
                            }
                            transaction.Commit();
                            // The cache's changes are accepted only after the commit succeeds.
                            _securityDatasetCache.AcceptChanges();
                        }
                        catch (Exception ex)
                        {
                            // On any failure the cache's pending changes, including the ones just
                            // merged, are discarded.
                            _securityDatasetCache.RejectChanges();
                            // Rollback the transaction
                            try
                            {
                                // Rollback errors are swallowed so that the original exception is
                                // the one rethrown.
                                transaction.Rollback();
                            }
                            catch
                            {
                            }
                            throw ex;
                        }
                        finally
                        {
                            // Runs whether the write succeeds or fails, so the connection is left
                            // closed either way.
                            sqlConnection.Close();
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Get all rows needed to support a Recording Server using Online.
        /// 
        /// If the guid is Empty, then it's a Management Server which can support all recording
        /// servers and therefore no table filter is used in the process of creating the return
        /// ConfigurationDataSet.
        /// </summary>
        /// <param name="RecorderId">Guid id or Empty</param>
        /// <returns></returns>
        public ConfigurationDataSet GetConfigurationByRecorder(Guid RecorderId)
        {
            // A new dataset is filled on every call; the cache is not used.
            ConfigurationDataSet configurationDataSet = new ConfigurationDataSet();
            // An empty Guid means no filtering, and every adapter fills its whole table.
            bool filterByRecorder = RecorderId != Guid.Empty;
            string RecorderIdString = RecorderId.ToString();
            lock (_connectionLock)
            {
                foreach (ConfigurationDataSetTableAdapters.ITableAdapter adapter in tableAdaptersConfig)
                {
                    if (filterByRecorder)
                    {
                        // The recorder interface is checked first, so an adapter that implements
                        // both interfaces is filtered by recorder rather than skipped.
                        if (adapter is ConfigurationDataSetTableAdapters.ITableAdapterRecorder)
                        {
                            ((ConfigurationDataSetTableAdapters.ITableAdapterRecorder) adapter).FillByRecorder(
                                configurationDataSet, RecorderIdString);
                        }
                        else if (!(adapter is ConfigurationDataSetTableAdapters.ITableAdapterServer))
                        {
                            // Fill with all. A recorder will not use this information anyway
                            adapter.Fill(configurationDataSet);
                        }
                    }
                    else
                    {
                        // Unfiltered path, used by the ConfigurationDataSet getter.
                        adapter.Fill(configurationDataSet);
                    }
                }
            }
            return configurationDataSet;
        }

        /// <summary>
        /// Gets or sets the configuration dataset.
        /// </summary>
        /// <value>The configuration dataset.</value>
        public ConfigurationDataSet ConfigurationDataSet
        {
            // Every read is a full, unfiltered database query, not a view of the cache.
            get { return GetConfigurationByRecorder(Guid.Empty); }
            set
            {
                // A null value is ignored and nothing is written.
                if (value != null)
                {
                    // Same lock order as the security setter: cache lock first, then connection
                    // lock.
                    lock (_configurationDatasetCacheLock)
                    {
                        lock (_connectionLock)
                        {
                            sqlConnection.Open();
                            SqlTransaction transaction = sqlConnection.BeginTransaction();
                            try
                            {
                                // Stamps LastModified on the incoming rows before they are merged
                                // and written.
                                UpdateLastModified(value, value.GetChanges(DataRowState.Modified));
                                // Merged rows keep their row states, so AcceptChanges or
                                // RejectChanges below settles them.
                                _configurationDataSetCache.Merge(value);
                                foreach (ConfigurationDataSetTableAdapters.ITableAdapter adapter in tableAdaptersConfig)
                                {
                                    // Each adapter writes from the caller's dataset inside the
                                    // shared transaction, in list order.
                                    adapter.Update(value, transaction);
                                }
                                transaction.Commit();
                                // The cache is accepted only after a successful commit.
                                _configurationDataSetCache.AcceptChanges();
                            }
                            catch (Exception ex)
                            {
                                // Discards every pending change in the cache, including the rows
                                // merged above.
                                _configurationDataSetCache.RejectChanges();
                                // Rollback the transaction
                                try
                                {
                                    // A failed rollback is ignored so that the original exception
                                    // propagates.
                                    transaction.Rollback();
                                }
                                catch
                                {
                                }
                                throw ex;
                            }
                            finally
                            {
                                // Closes the connection on both success and failure.
                                sqlConnection.Close();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the configuration dataset cache.
        /// </summary>
        private void RefreshConfigurationDatasetCache()
        {
            lock (_configurationDatasetCacheLock)
            {
                // Replaces the cache reference with a fresh full read. Any code still holding the
                // previous object keeps its old contents.
                _configurationDataSetCache = ConfigurationDataSet;
            }
        }

        /// <summary>
        /// Refreshes the security dataset cache.
        /// </summary>
        private void RefreshSecurityDatasetCache()
        {
            lock (_securityDatasetCacheLock)
            {
                // Replaces the security cache reference with a fresh read from the database, under
                // the security cache lock.
                _securityDatasetCache = SecurityDataSet;
            }
        }
    }
}
