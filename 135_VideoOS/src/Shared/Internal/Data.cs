using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Security.Principal;

namespace VideoOS.Shared.Internal
{
    /// <summary>
    /// Sql data access class
    /// </summary>
    public class Data
    {
        SqlConnection sqlConnection;
        private string _connectionString;
        private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet _configurationDataSetCache;
        private VideoOS.Shared.Security.DataSet.SecurityDataset _securityDatasetCache;
        private List<VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapter> tableAdaptersConfig;
        private List<VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.ITableAdapterSecurity> tableAdaptersSecurity;

        private object _connectionLock = new object(); //Used to make sure that only one database query is running at a time 
        private object _configurationDatasetCacheLock = new object();
        private object _securityDatasetCacheLock = new object();

        /// <summary>
        /// Default constructor
        /// </summary>
        public Data()
        {
        }

        /// <summary>
        /// Gets a "snapshot" copy of current Configuration Dataset stored in cache. It is the responsibility of the user to take the <see cref="ConfigurationDatasetCacheLock"/> before copying the snapshot.<br></br>
        /// Use this if you want to keep configuration in sync with other threads.<br></br>
        /// NOTE: It is absolutely crucial that you use the Dataset Cache in read only mode - and do not make any edits to the rows in the dataset! As it leads to "collection was modified" AND
        /// can really ruin the picture if your system relies on these value to be constant AND is by no means thread safe - and in this case, neither are the classes using it.<br></br>
        /// To achieve what you want, do a copy of the variable and work with that instead (there are plenty of classes that do this - e.g. Item class).
        /// </summary>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet ConfigurationDataSetCache
        {
            get { return _configurationDataSetCache; }
        }

        /// <summary>
        /// Used to control access to Configuration Dataset cache (cf. <see cref="ConfigurationDataSetCache"/>).
        /// </summary>
        public Object ConfigurationDatasetCacheLock
        {
            get { return _configurationDatasetCacheLock; }
        }

        /// <summary>
        /// Gets a "snapshot" copy of current Security Dataset stored in cache. It is the responsibility of the user to take the <see cref="SecurityDatasetCacheLock"/> before copying the snapshot.<br></br>
        /// Use this if you want to keep configuration in sync with other threads.
        /// NOTE: It is absolutely crucial that you use the Dataset Cache in read only mode - and do not make any edits to the rows in the dataset! As it leads to "collection was modified" AND
        /// can really ruin the picture if your system relies on these value to be constant AND is by no means thread safe - and in this case, neither are the classes using it.<br></br>
        /// To achieve what you want, do a copy of the variable and work with that instead (there are plenty of classes that do this - e.g. Views class).
        /// </summary>
        public VideoOS.Shared.Security.DataSet.SecurityDataset SecurityDatasetCache
        {
            get { return _securityDatasetCache; }
        }

        /// <summary>
        /// Used to control access to Security Dataset cache (cf. <see cref="SecurityDatasetCache"/>).
        /// </summary>
        public Object SecurityDatasetCacheLock
        {
            get { return _securityDatasetCacheLock; }
        }
		
        /// <summary>
        /// Create connection and table adapters, populates caches
        /// </summary>
        public void Initialize()
        {
            // Must be set before Initialize; the connection string is read only here, so changing
            // ConnectionString afterwards has no effect on the shared connection.
            sqlConnection = new SqlConnection(_connectionString);

            tableAdaptersConfig = new List<VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapter>();

            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.AlertTypesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ArchiveDatabasesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.CompressorsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.CustomSettingsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.DevicesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.DeviceGroupsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.DeviceGroupMembersTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.EnterpriseServersTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.EventTypesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ExternalPluginsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.HardwareDriverRecorderTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.HardwareTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.LicenseTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.MediaDatabasesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.NotificationProfilesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.NotificationSettingsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.NotificationTypesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.PatrollingProfilesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RecordersTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RecorderPluginDeviceTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RecorderPluginRecorderTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RecorderPluginsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RegisteredDeviceTypesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RulesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RuleActionsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.RuleActionLocationTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.SystemSettingsTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.TimeProfilesTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ViewGroupDataTableAdapter());
            tableAdaptersConfig.Add(new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ViewGroupsTableAdapter());

            // Every config adapter shares this one connection, which is why all queries go through
            // _connectionLock.
            foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapter adapter in tableAdaptersConfig)
            {
                adapter.SqlConnection = sqlConnection;
            }

            tableAdaptersSecurity = new List<VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.ITableAdapterSecurity>();
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityActiveDirectorySyncronizationTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityAttributesTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityPermissionsDeviceTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityPermissionsEnterpriseServerTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityPermissionsTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityPermissionsViewGroupTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityPrincipalsTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityRolesPrincipalsTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityRolesTableAdapter());
            tableAdaptersSecurity.Add(new VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.SecurityUsersGroupsTableAdapter());

            foreach (VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.ITableAdapterSecurity adapter in tableAdaptersSecurity)
            {
                adapter.SqlConnection = sqlConnection;
            }

            // Both caches are filled from the database at start; the cache getters return null
            // until Initialize has run.
            RefreshConfigurationDatasetCache();
            RefreshSecurityDatasetCache();
        }

        /// <summary>
        /// Connection string
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// Adds rows whose key exists only in newDataset, without removing or modifying anything in
        /// origionalDataSet.
        /// </summary>
        public static DataSet DiffGramToApplyToAddNewRowsToExistingDataSet(string[] tablenames, DataSet newDataset, DataSet origionalDataSet)
        {
            return DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(tablenames, newDataset, origionalDataSet, false, false, true);
        }

        /// <summary>
        /// Make the origional dataset identical to the newDataSet
        /// </summary>
        /// <param name="newDataSet"></param>
        /// <param name="origionalDataSet"></param>
        /// <returns></returns>
        public static DataSet DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(DataSet newDataSet, DataSet origionalDataSet)
        {
            // Compares every table of the original; each must also exist by name in newDataSet, or
            // newTable is null and Find throws.
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            foreach (DataTable dt in origionalDataSet.Tables)
            {
                arrayList.Add(dt.TableName);
            }
            return DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet((string[])arrayList.ToArray(typeof(string)), newDataSet, origionalDataSet, true, true, true);
        }

        /// <summary>
        /// Make origional data set identical wit newDataset - by applying a number of Diff Grams
        /// </summary>
        /// <param name="tablenames"></param>
        /// <param name="newDataSet"></param>
        /// <param name="originalDataSet"></param>
        /// <param name="remove">Create diff gram to remove items that exist in originalDataSet but not in newDataSet.</param>
        /// <param name="modify">Create diff gram to modify items that exist in both but are different</param>
        /// <param name="add">Create diff gram to add items that exist in newDataSet but not in originalDataSet.</param>
        /// <returns></returns>
        static DataSet DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(string[] tablenames, DataSet newDataSet, DataSet originalDataSet, bool remove, bool modify, bool add)
        {
            // Mutates originalDataSet in place; the returned value is only its pending changes, or
            // null when nothing changed.
            foreach (string table in tablenames)
            {
                System.Data.DataTable origTable = originalDataSet.Tables[table];
                System.Data.DataTable newTable = newDataSet.Tables[origTable.TableName];

                System.Data.DataColumn[] primaryKey = origTable.PrimaryKey;
                System.Collections.ArrayList deletedRows = new System.Collections.ArrayList();
                // Tables without a primary key cannot be matched by Rows.Find and are skipped
                // entirely.
                if (primaryKey.Length > 0)
                {
                    // Reused for every lookup in both passes; its length always equals the key
                    // column count.
                    object[] valueArray = new object[primaryKey.Length];

                    foreach (System.Data.DataRow row in origTable.Rows)
                    {
                        // Rows already marked Deleted cannot have their values read, so they are
                        // neither compared nor matched.
                        if (row.RowState != System.Data.DataRowState.Deleted)
                        {
                            int keyIndex = 0;
                            foreach (System.Data.DataColumn column in primaryKey)
                            {
                                valueArray[keyIndex] = row[column];
                                keyIndex++;
                            }
                            System.Data.DataRow newDataRow = newTable.Rows.Find(valueArray);

                            if (newDataRow == null)
                            {
                                if (remove)
                                {
                                    // Deletion is deferred until after the loop, because deleting
                                    // an Added row removes it from Rows and would break the
                                    // enumeration.
                                    deletedRows.Add(row);
                                }
                            }
                            else
                            {
                                //a key that already exist
                                object[] newDataRowItemArray = newDataRow.ItemArray;
                                object[] currentDataRowItemArray = row.ItemArray;

                                bool equal = true;
                                for (int i = 0; i < currentDataRowItemArray.Length; i++)
                                {
                                    // Column order must match in both tables, since ItemArray is
                                    // compared by position. DBNull equals DBNull, so two null
                                    // columns count as equal.
                                    if (!newDataRowItemArray[i].Equals(currentDataRowItemArray[i]))
                                    {
                                        equal = false;
                                    }
                                }
                                if (!equal)
                                {
                                    if (modify)
                                    {
                                        // Replacing the whole ItemArray marks the row Modified
                                        // even if only one column differed.
                                        row.ItemArray = newDataRow.ItemArray;
                                    }
                                }
                            }
                        }
                    }
                    foreach (System.Data.DataRow row in deletedRows)
                    {
                        row.Delete();
                    }

                    // Runs after the removals, so a key deleted above is not found again and, with
                    // add set, a deleted row is never re-added by this pass.
                    foreach (System.Data.DataRow newDataRow in newTable.Rows)
                    {
                        if (newDataRow.RowState != System.Data.DataRowState.Deleted)
                        {
                            int keyIndex = 0;
                            foreach (System.Data.DataColumn column in primaryKey)
                            {
                                valueArray[keyIndex] = newDataRow[column.ColumnName];
                                keyIndex++;
                            }
                            System.Data.DataRow currentDataRow = origTable.Rows.Find(valueArray);

                            if (currentDataRow == null)
                            {
                                if (add)
                                {   //was a new data row. Add it to orig table.
                                    // Adds the row as Added, so it becomes an insert in the
                                    // returned changes.
                                    origTable.Rows.Add(newDataRow.ItemArray);
                                }
                            }
                        }
                    }
                }
            }

            // Captures every pending change, including any that were already pending before this
            // call.
            return originalDataSet.GetChanges();
        }


        /// <summary>
        /// Update last modified row in the original data set to the now - if original LastModified is still the same. Done immediately before update!
        /// </summary>
        /// <param name="origDataSet"></param>
        /// <param name="changes"></param>
        void UpdateLastModified(DataSet origDataSet, DataSet changes)
        {
            // GetChanges returns null when there are no modified rows, so this is the normal no-op
            // case.
            if (changes == null)
                return;
            foreach (DataTable changedTable in changes.Tables)
            {
                // Tables without a LastModified column keep their rows untouched.
                if (changedTable.Rows.Count > 0 && changedTable.Columns.Contains("LastModified"))
                {
                    DataTable origTable = origDataSet.Tables[changedTable.TableName];
                    DataColumn[] key = changedTable.PrimaryKey;
                    if (key != null && key.Length > 0)
                    {
                        foreach (DataRow row in changedTable.Rows)
                        {
                            if (row.RowState == DataRowState.Modified)
                            {
                                List<object> keyS = new List<object>();
                                foreach (DataColumn k in key)
                                {
                                    keyS.Add(row[k]);
                                }
                                DataRow origRow = origTable.Rows.Find(keyS.ToArray());
                                // Stamps only if the caller left LastModified unchanged; a value
                                // set explicitly by the caller is kept. Find returns null if the
                                // key is not in origDataSet, which would throw here.
                                if (origRow["LastModified", DataRowVersion.Original].Equals(origRow["LastModified"]))
                                    origRow["LastModified"] = DateTime.UtcNow;
                            }
                        }
                    }
                    else //no key - make this bold - assume total ignorance of existing row - overwrite LastModified
                    {
                        // Without a key, every modified row in the original table is stamped under
                        // the same unchanged-value rule.
                        foreach (DataRow origRow in origTable.Rows)
                        {
                            if (origRow.RowState == DataRowState.Modified && origRow["LastModified", DataRowVersion.Original].Equals(origRow["LastModified"]))
                                origRow["LastModified"] = DateTime.UtcNow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The complete security dataset
        /// </summary>
        public VideoOS.Shared.Security.DataSet.SecurityDataset SecurityDataset
        {
            get
            {
                VideoOS.Shared.Security.DataSet.SecurityDataset securityDataset = new VideoOS.Shared.Security.DataSet.SecurityDataset();

                // Reading does not touch the cache, so only the connection lock is taken.
                lock (_connectionLock)
                {
                    foreach (VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.ITableAdapterSecurity adapter in tableAdaptersSecurity)
                    {
                        adapter.Fill(securityDataset);
                    }
                }
                return securityDataset;
            }
            set
            {
                // Cache lock is taken before the connection lock, in the same order as the
                // ConfigurationDataSet setter, so the two setters cannot deadlock each other.
                lock (_securityDatasetCacheLock)
                {
                    lock (_connectionLock)
                    {
                        try
                        {
                            sqlConnection.Open();
                            SqlTransaction transaction = sqlConnection.BeginTransaction();
                            try
                            {
                                // Handle modified rows here
                                UpdateLastModified(value, value.GetChanges(DataRowState.Modified));
                                // Merges into the cache before writing, so a failed write must
                                // undo it with RejectChanges below.
                                _securityDatasetCache.Merge(value);

                                foreach (VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters.ITableAdapterSecurity adapter in tableAdaptersSecurity)
                                {
                                    adapter.Update(value, transaction);
                                }
                                transaction.Commit();
                                // Runs only after a successful commit, so the cache holds
                                // uncommitted changes only while the transaction is open.
                                _securityDatasetCache.AcceptChanges();
                            }
                            catch (Exception e)
                            {
                                transaction.Rollback();
                                // revert changes in cache
                                _securityDatasetCache.RejectChanges();
                                // Rethrowing with throw e resets the exception's stack trace to
                                // this point.
                                throw e;
                            }
                        }
                        finally
                        {
                            // Each write opens and closes the shared connection, so it stays
                            // closed between calls.
                            sqlConnection.Close();
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Get the configuration for the given recorder - or the complete configuration when RecorderId is Guid.Empty
        /// </summary>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet GetConfigurationByRecorder(Guid RecorderId)
        {
            VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet configurationDataSet = new VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet();
            // Guid.Empty means no filter: every adapter fills the whole table.
            bool useRecorderId = RecorderId != Guid.Empty;
            string recorderIdString = RecorderId.ToString();

            lock (_connectionLock)
            {
                foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapter adapter in tableAdaptersConfig)
                {
                    if (useRecorderId)
                    {
                        // Recorder-aware adapters load only rows for this recorder; other adapters
                        // load everything, except server adapters, whose tables stay empty in a
                        // per-recorder result.
                        if (adapter is VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapterRecorder)
                            ((VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapterRecorder)adapter).FillByRecorder(configurationDataSet, recorderIdString);
                        else
                        {
                            if (!(adapter is VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapterServer))
                            {
                                adapter.Fill(configurationDataSet);
                            }
                        }
                    }
                    else
                    {
                        adapter.Fill(configurationDataSet);
                    }
                }
                // Always a new dataset, independent of the cache.
                return configurationDataSet;
            }
        }

        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet ConfigurationDataSet
        {
            get
            {
                return GetConfigurationByRecorder(Guid.Empty);
            }
            set
            {
                // A null value is ignored rather than raising an error.
                if (value == null)
                    return;
                lock (_configurationDatasetCacheLock)
                {
                    lock (_connectionLock)
                    {
                        try
                        {
                            sqlConnection.Open();
                            SqlTransaction transaction = sqlConnection.BeginTransaction();
                            try
                            {
                                // Handle modified rows here
                                UpdateLastModified(value, value.GetChanges(DataRowState.Modified));
                                _configurationDataSetCache.Merge(value);

                                foreach (VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters.ITableAdapter adapter in tableAdaptersConfig)
                                {
                                    adapter.Update(value, transaction);
                                }
                                transaction.Commit();
                                _configurationDataSetCache.AcceptChanges();
                            }
                            catch (Exception e)
                            {
                                transaction.Rollback();
                                // revert changes in cache
                                _configurationDataSetCache.RejectChanges();
                                throw e;
                            }
                        }
                        finally
                        {
                            sqlConnection.Close();
                        }
                    }
                }
            }
        }

        private void RefreshConfigurationDatasetCache()
        {
            lock (_configurationDatasetCacheLock)
            {
                // Replaces the cache with a freshly read copy instead of merging into it, so
                // references held elsewhere keep the old instance.
                _configurationDataSetCache = ConfigurationDataSet;
            }
        }

        private void RefreshSecurityDatasetCache()
        {
            lock (_securityDatasetCacheLock)
            {
                _securityDatasetCache = SecurityDataset;
            }
        }
    }
}
