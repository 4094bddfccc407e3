using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Server;
using VideoOS.Common.Integration.Properties;
using VideoOS.Management.Common;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class encapsulates a security manager that can be used by internal communication
    /// and external applications.
    /// </summary>
    internal sealed class SecurityProvider : ISecurityProvider
    {
        /// <summary>
        /// Delay in milliseconds before a deferred cache save, e.g. 5000 ms means several diffgram
        /// updates within 5 seconds lead to one disk write.
        /// </summary>
        private readonly long _saveDelayPeriod = 5000;
        private VideoOS.Common.Integration.Security.SecurityManager _securityManager;
        private ITimeProfileConfiguration timeProfileManager;
        private DataSetCacheAccessor _dataSetCacheAccessor;
        private Timer _delaySaveTimer;
        private bool _isDelaySaveTimerActive;
        /// <summary>
        /// Set once the cache file is deleted; from then on no save in this instance writes the
        /// cache back.
        /// </summary>
        private volatile bool _blockSaveToDisc;
        /// <summary>
        /// Marks that the in-memory dataset differs from the cached file; cleared only after a
        /// write succeeds.
        /// </summary>
        private volatile bool _saveToDiscPending;
        /// <summary>
        /// Guards _securityManager and the save timer. Replacing the security manager takes the
        /// write lock, and permission checks take the read lock.
        /// </summary>
        private ReaderWriterLockSlim rwLock;
        private IRecorderEnvironment _environment;

        /// <summary>
        /// Gets the <see cref="RecorderTokenHandler"/> that handes publishing and verification of tokens
        /// </summary>
        public RecorderTokenHandler TokenHandler { get; private set; }

        /// <summary>
        /// Inits an instance of the class.
        /// </summary>
        /// <param name="cacheFileName">The path to the file where the security DataSet model
        /// is cached for faster startup.</param>
        /// <param name="timeProfileManager"> manager of time profiles</param>
        /// <param name="recorderEnvironment">The recorder's <see cref="RecorderEnvironment"/>. Provides access to global configured objects.</param>
        public SecurityProvider(string cacheFileName, ITimeProfileConfiguration timeProfileManager,
            IRecorderEnvironment recorderEnvironment)
        {
            TokenHandler = new RecorderTokenHandler();

            _dataSetCacheAccessor = CreateDataSetCache(cacheFileName);

            this.timeProfileManager = timeProfileManager;

            //delay save timer
            _delaySaveTimer = new Timer(SaveDatasetTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _isDelaySaveTimerActive = false;

            _blockSaveToDisc = false;
            _saveToDiscPending = false;
            rwLock = new ReaderWriterLockSlim();

            _environment = recorderEnvironment;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "SecurityDataSet will be disposed as part of datasetcahe object.")]
        private static DataSetCacheAccessor CreateDataSetCache(string cacheFileName)
        {
            // This dataset serves only to compute the schema hash and is disposed right after; a
            // changed schema or product version produces a different cache key.
            using (var securityDataSet = new SecurityDataSet())
            {
                string productVersion = AssemblyProductInfo.ProductVersion;
                string schemaHash = DataSetCacheAccessor.ComputeSchemaHash(securityDataSet);
                string entryAssemblyLocation = Assembly.GetEntryAssembly().Location;

                return new DataSetCacheAccessor(
                    cacheFileName,
                    productVersion,
                    schemaHash,
                    entryAssemblyLocation);
            }
        }

        /// <summary>
        /// The rules engine is stopping and we should write the cached dataset one last time
        /// </summary>
        public void Stop()
        {
            // The write lock keeps timer saves and permission checks from running while the
            // manager is disposed. Checks made after Stop find a null manager.
            rwLock.EnterWriteLock();
            try
            {
                // Forces a final write even when no change is pending.
                _saveToDiscPending = true;
                InternalSaveSecurityDatasetCache();
                if (_delaySaveTimer != null)
                    _delaySaveTimer.Dispose();
                _delaySaveTimer = null;
                _securityManager?.Dispose();
                _securityManager = null;
            }
            finally
            {
                rwLock.ExitWriteLock();
            }

            TokenHandler.Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread. Only the read lock is taken, which is enough to block a
        /// concurrent refresh or Stop while the dataset is written.
        /// </summary>
        private void SaveDatasetTimerCallback(object target)
        {
            try
            {
                rwLock.EnterReadLock();
                try
                {
                    InternalSaveSecurityDatasetCache();
                    _delaySaveTimer?.Change(Timeout.Infinite, Timeout.Infinite);
                    // Clearing the flag lets the next diffgram arm the timer again.
                    _isDelaySaveTimerActive = false;
                }
                finally
                {
                    rwLock.ExitReadLock();
                }
            }
            catch (OutOfMemoryException)
            {
                // Errors other than running out of memory are logged and not rethrown, since an
                // exception escaping a timer callback would end the process.
                throw;
            }
            catch (Exception ex)
            {
                Recorder.Instance.Logger.LogError("SaveDatasetTimerCallback error, ex: {0}", ex);
            }
        }

        private void ActivateDelaySaveTimer()
        {
            // While a save is already scheduled further calls do not push it back, so the write
            // happens at most 5 seconds after the first change.
            if (_isDelaySaveTimerActive)
                return;

            if (_delaySaveTimer != null)
            {
                // A period of -1 makes the timer fire once.
                _delaySaveTimer.Change(_saveDelayPeriod, -1);
                _isDelaySaveTimerActive = true;
            }
        }



        /// <summary>
        /// Validates if the securityToken given is correct
        /// </summary>
        /// <param name="token">The security token</param>
        /// <returns>true or false</returns>
        public bool VerifySecurityToken(string token)
        {
            return TokenHandler.CheckToken(token) == TokenStatus.Ok;
        }

        /// <summary>
        /// Extracts the <see cref="SecurityToken"/> from the token
        /// and sets the specified tokenstatus.
        /// </summary>
        /// <param name="token">The token to check</param>
        /// <param name="tokenStatus">The status of the token</param>
        /// <returns>The extracted token</returns>
        public SecurityToken GetSecurityToken(string token, out TokenStatus tokenStatus)
        {
            return TokenHandler.GetToken(token, out tokenStatus);
        }

        internal bool LoadSecurityDatasetCache()
        {
            bool result = false;
            rwLock.EnterWriteLock();
            try
            {
                // When no cache file exists the security manager is left unset and false is
                // returned.
                if (File.Exists(_dataSetCacheAccessor.FileName))
                {
                    var securityDataSet = new SecurityDataSet();
                    result = _dataSetCacheAccessor.LoadDataSetFromCache(securityDataSet);
                    // A load that returns false still replaces the manager with the (possibly
                    // empty) dataset, so an empty cache gives an empty permission set rather than
                    // none.
                    if (!result)
                    {
                        Recorder.Instance.Logger.LogWarning("Loaded empty security dataset from cache.");
                        RecorderLogManager.Instance.AddLogEntry(LogEntryId.LoadCachedSecurityConfigurationNoData);
                        _environment.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Warning,
                            LogEntryId.LoadCachedSecurityConfigurationNoData,
                            _environment.RecorderInfo.RecorderId,
                            _environment.RecorderInfo.DisplayName,
                            SourceType.Recorder,
                            () => LogDefinitions.LoadCachedSecurityConfigurationNoData);
                    }

                    InternalRefreshSecurityManager(securityDataSet);
                }
            }
            finally
            {
                rwLock.ExitWriteLock();
            }

            return result;
        }

        public void DeleteSecurityDatasetCache()
        {
            // The flag is set before deleting so that a save running concurrently is skipped.
            _blockSaveToDisc = true;
            _dataSetCacheAccessor.DeleteCache();
        }

        /// <summary>
        /// Callers must hold rwLock. Write failures other than running out of memory are logged and
        /// swallowed, leaving _saveToDiscPending set so a later save retries.
        /// </summary>
        private void InternalSaveSecurityDatasetCache()
        {
            if (_blockSaveToDisc)
                return;

            try
            {
                if (_securityManager != null && _saveToDiscPending)
                {
                    Recorder.Instance.Logger.LogDebug("SecurityProvider.InternalSaveSecurityDatasetCache() executed.");
                    _dataSetCacheAccessor.WriteDataSetToCache(_securityManager.DataSet);
                    _saveToDiscPending = false;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exc)
            {
                Recorder.Instance.Logger.LogWarning("Unable to save security dataset to disk, path={0}, exception={1}",
                    _dataSetCacheAccessor.FileName,
                    exc);
            }
        }

        /// <summary>
        /// Updates the current SecurityDataSet in the SecurityManager.
        /// </summary>
        /// <param name="securityDataset">The security dataset to set.</param>
        public void SetSecurityDataset(SecurityDataSet securityDataset)
        {
            rwLock.EnterWriteLock();
            try
            {
                InternalRefreshSecurityManager(securityDataset);
                // A full dataset from the caller is written to the cache immediately rather than
                // after the delay.
                _saveToDiscPending = true;
                InternalSaveSecurityDatasetCache();
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Callers must hold the write lock, since readers may still be using the manager being
        /// disposed.
        /// </summary>
        private void InternalRefreshSecurityManager(SecurityDataSet securityDataset)
        {
            //security manager
            _securityManager?.Dispose();

            _securityManager = new VideoOS.Common.Integration.Security.SecurityManager(securityDataset, true);
        }

        public SecurityDataSet SecurityDataSetCopy()
        {
            rwLock.EnterReadLock();
            try
            {
                // Returns a copy so the caller can change it without touching the dataset the
                // manager is using. Throws if no dataset has been loaded yet.
                return (SecurityDataSet)(_securityManager.DataSet.Copy());
            }
            finally
            {
                rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Tries to merge the latest diffgram we got from the management server with the dataset we
        /// already got, and then update the security manager.
        /// </summary>
        /// <param name="securityDiffgram">The securityDiffgram to update</param>
        /// <param name="forcePersist">If this is set to true, the cached security dataset is saved to cache.</param>
        public void UpdateSecurityDatasetFromDiffGram(SecurityDataSet securityDiffgram, bool forcePersist)
        {
            try
            {
                rwLock.EnterWriteLock();
                try
                {
                    // A diffgram that arrives before any dataset is loaded is dropped without an
                    // error.
                    if (_securityManager != null && _securityManager.DataSet != null)
                    {
                        // This is a copy of the live dataset; it is merged and then handed to a
                        // new manager.
                        var securityDatasetCopy = (SecurityDataSet)_securityManager.DataSet.Copy();
                        securityDatasetCopy.Merge(securityDiffgram);
                        // AcceptChanges clears the row states from the merge, so deleted rows are
                        // removed for good and later GetChanges calls start empty.
                        securityDatasetCopy.AcceptChanges();

                        InternalRefreshSecurityManager(securityDatasetCopy);

                        _saveToDiscPending = true;

                        // forcePersist writes at once; otherwise the write is deferred by the
                        // timer so a burst of updates is written once.
                        if (forcePersist)
                            InternalSaveSecurityDatasetCache();
                        else
                            ActivateDelaySaveTimer();
                    }
                }
                finally
                {
                    rwLock.ExitWriteLock();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed, so the caller gets no sign that the update
                // was not applied.
                Recorder.Instance.Logger.LogError("Failed to update security dataset with diffgram, exception={0}", exc);
            }
        }

        /// <summary>
        /// Cleanups removed configuration, ie devices removed.
        /// </summary>
        /// <param name="diffGram">Diffgram for configuration data to check deleted rows</param>
        internal void CleanupAttributesBasedOnConfigurationChanges(ConfigurationDataSet diffGram)
        {
            // The null check runs outside the lock; the read lock is taken only while collecting
            // matching rows.
            if (_securityManager != null && _securityManager.DataSet != null)
            {
                HashSet<string> ids = new HashSet<string>();
                foreach (ConfigurationDataSet.DevicesRow row in diffGram.Devices.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        // Deleted rows expose values only through the Original version. IDs are
                        // upper-cased so matching ignores case.
                        ids.Add(row.GetIDDevice(DataRowVersion.Original).ToUpperInvariant());
                    }
                }

                if (ids.Count > 0)
                {
                    SecurityDataSet rowsToDelete = new SecurityDataSet();
                    rwLock.EnterReadLock();
                    try
                    {
                        foreach (
                            SecurityDataSet.SecurityPermissionsDeviceRow securityRow in
                            _securityManager.DataSet.SecurityPermissionsDevice.Rows)
                        {
                            if (ids.Contains(securityRow.IDDevice.ToUpperInvariant()))
                            {
                                // ImportRow copies the rows into a separate dataset so they can be
                                // marked deleted without changing the live dataset under the read
                                // lock.
                                rowsToDelete.SecurityPermissionsDevice.ImportRow(securityRow);
                            }
                        }
                    }
                    finally
                    {
                        rwLock.ExitReadLock();
                    }

                    if (rowsToDelete.SecurityPermissionsDevice.Count > 0)
                    {
                        foreach (SecurityDataSet.SecurityPermissionsDeviceRow row in rowsToDelete.SecurityPermissionsDevice.Rows)
                        {
                            // Imported rows keep their Unchanged state, so Delete marks them
                            // Deleted and GetChanges turns them into a diffgram of deletions.
                            row.Delete();
                        }

                        // Called after the read lock is released, because this call takes the
                        // write lock, which cannot be taken while the read lock is held.
                        UpdateSecurityDatasetFromDiffGram(rowsToDelete.GetChanges(), false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the token is valid, the user is connected (via any method) and the user has access to the
        /// device given.
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <param name="deviceID">DeviceId to test</param>
        /// <returns>True if the user is connected and has access, False if not.</returns>
        public bool IsAllowedOnDevice(SecurityToken securityToken, string securityAttribute, Guid deviceID)
        {
            DateTime nowUTC = DateTime.UtcNow;
            return IsAllowedOnDevice(securityToken, securityAttribute, deviceID, nowUTC, nowUTC, true, true, out _);
        }

        /// <summary>
        /// Returns true if the given device is allowed for the user right now (timeprofile based on current time).
        /// Will return false if the role has been deleted, terminateSession will be true.
        /// Will return false if the user is not having permission, terminateSession will be false.
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <param name="DeviceID">DeviceId to test</param>
        /// <param name="terminateSession">output out parameter to indicate if the client should be terminated.</param>
        /// <returns></returns>
        public bool IsAllowedOnDevice(SecurityToken securityToken, string securityAttribute, Guid DeviceID, out bool terminateSession)
        {
            DateTime nowUTC = DateTime.UtcNow;
            return IsAllowedOnDevice(securityToken, securityAttribute, DeviceID, nowUTC, nowUTC, true, true, out terminateSession);
        }

        /// <summary>
        /// Returns true if the given device is allowed for the user, without time profile check.
        /// Will return false if the role has been deleted, terminateSession will be true.
        /// Will return false if the user is not having permission, terminateSession will be false.
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <param name="deviceID">DeviceId to test</param>
        /// <param name="terminateSession">output out parameter to indicate if the client should be terminated.</param>
        /// <returns></returns>
        public bool IsAllowedOnDeviceLiveOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID, out bool terminateSession)
        {
            DateTime nowUTC = DateTime.UtcNow;
            return IsAllowedOnDevice(securityToken, securityAttribute, deviceID, nowUTC, nowUTC, true, false, out terminateSession);
        }

        /// <summary>
        /// Returns true if the given device is allowed for the current user.
        /// No time profile and no session check used, only the device id
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <param name="deviceID">DeviceId to test</param>
        /// <returns></returns>
        public bool IsAllowedOnDeviceLiveOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID)
        {
            DateTime nowUTC = DateTime.UtcNow;
            return IsAllowedOnDevice(securityToken, securityAttribute, deviceID, nowUTC, nowUTC, false, false, out _);
        }

        /// <summary>
        /// Returns true if the given device is allowed for the user, without time profile check.
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <param name="deviceID">DeviceId to test</param>
        /// <param name="terminateSession">output out parameter to indicate if the client should be terminated.</param>
        /// <returns></returns>
        public bool IsAllowedOnDeviceBrowseOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID, out bool terminateSession)
        {
            DateTime nowUTC = DateTime.UtcNow;
            return IsAllowedOnDevice(securityToken, securityAttribute, deviceID, nowUTC, nowUTC, true, false, out terminateSession);
        }

        /// <summary>
        /// Returns true if the given device is allowed for the given user at the given time.
        /// No session check done and session will not be terminated.
        ///
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <param name="deviceID">DeviceId to test</param>
        /// <param name="dtToCheck">Time to check for time profile</param>
        /// <returns></returns>
        public bool IsAllowedOnDeviceBrowseOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID, DateTime dtToCheck)
        {
            DateTime nowUTC = DateTime.UtcNow;
            return IsAllowedOnDevice(securityToken, securityAttribute, deviceID, dtToCheck, nowUTC, false, true, out _);
        }

        private bool IsAllowedOnDevice(SecurityToken securityToken, string securityAttribute, Guid DeviceID, DateTime dt, DateTime dtNow, bool doSessionCheck, bool doTimeCheck, out bool terminateSession)
        {
            bool result = false;
            // Stays true when the token is invalid or the user lacks client login, so those cases
            // also ask for the session to end.
            terminateSession = true;

            // With doSessionCheck false, neither token validity nor login permission is checked;
            // only the device permission decides.
            bool isValid = doSessionCheck == false || TokenHandler.CheckToken(securityToken) == TokenStatus.Ok;
            if (isValid)
            {
                rwLock.EnterReadLock();
                try
                {
                    // Management client tokens skip the client login permission check.
                    bool isConnected = doSessionCheck == false || securityToken.ManagementClientToken || _securityManager.HasApplicationPermission(securityToken.Identity, "APPLICATIONACCESSCLIENTLOGIN", dtNow, timeProfileManager);
                    if (isConnected)
                    {
                        // Passing a null time profile manager turns off time profile evaluation
                        // for the device check.
                        switch (_securityManager.HasDevicePermission(securityToken.Identity, securityAttribute, DeviceID, dt, dtNow, (doTimeCheck) ? timeProfileManager : null))
                        {
                            case VideoOS.Common.Integration.Security.SecurityManager.DevicePermissionResult.Allow:
                                terminateSession = false;
                                result = true;
                                break;

                            case VideoOS.Common.Integration.Security.SecurityManager.DevicePermissionResult.Deny:
                                terminateSession = false;
                                result = false;
                                break;

                            case VideoOS.Common.Integration.Security.SecurityManager.DevicePermissionResult.RoleDeleted:
                                terminateSession = true;
                                result = false;
                                break;
                        }
                    }
                }
                finally
                {
                    rwLock.ExitReadLock();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true if the given user has access to the group or parent of the group given.
        /// </summary>
        /// <param name="securityToken">Session token</param>
        /// <param name="securityAttribute">SecurityAttribute to test</param>
        /// <returns>True if the user is connected and has access, False if not</returns>
        public bool IsAllowedOnGroup(SecurityToken securityToken, string securityAttribute)
        {
            bool result = false;
            bool isValid = TokenHandler.CheckToken(securityToken) == TokenStatus.Ok;

            if (isValid)
            {
                rwLock.EnterReadLock();
                try
                {
                    // A deleted role and a denial both give false here; unlike the device check
                    // there is no session termination signal.
                    switch (_securityManager.HasGroupPermission(securityToken.Identity, securityAttribute))
                    {
                        case VideoOS.Common.Integration.Security.SecurityManager.DevicePermissionResult.Allow:
                            result = true;
                            break;

                        case VideoOS.Common.Integration.Security.SecurityManager.DevicePermissionResult.Deny:
                            result = false;
                            break;

                        case VideoOS.Common.Integration.Security.SecurityManager.DevicePermissionResult.RoleDeleted:
                            result = false;
                            break;
                    }
                }
                finally
                {
                    rwLock.ExitReadLock();
                }
            }

            return result;
        }

        public object GetDeviceAttributeValue(Type objectType, Identity identity, string attributeName, Guid deviceId)
        {
            rwLock.EnterReadLock();
            try
            {
                object value = _securityManager.GetDeviceAttributeValue(identity, attributeName, deviceId);

                // A value of any other type than objectType, including a derived type, gives null.
                if (value?.GetType().Equals(objectType) == true)
                {
                    return value;
                }

                return null;
            }
            finally
            {
                rwLock.ExitReadLock();
            }
        }

        internal bool IsAnonymousUser(SecurityToken securityToken)
        {
            if (TokenHandler.CheckToken(securityToken) == TokenStatus.Ok)
            {
                rwLock.EnterReadLock();
                try
                {
                    return IsAnonymousUser(securityToken.Identity);
                }
                finally
                {
                    rwLock.ExitReadLock();
                }
            }

            return false;
        }

        /// <summary>
        /// Callers must hold the read lock. Requires a loaded security manager.
        /// </summary>
        internal bool IsAnonymousUser(Identity identity)
        {
            if (identity == null)
                return false;

            return _securityManager.IsAnonymousPtzUser(identity);
        }

        public bool HasApplicationPermission(SecurityToken securityToken, string attributeName)
        {
            if (TokenHandler.CheckToken(securityToken) == TokenStatus.Ok)
            {
                rwLock.EnterReadLock();
                try
                {
                    return _securityManager.HasApplicationPermission(securityToken.Identity, attributeName, DateTime.UtcNow, timeProfileManager);
                }
                finally
                {
                    rwLock.ExitReadLock();
                }
            }

            return false;
        }
    }
}
