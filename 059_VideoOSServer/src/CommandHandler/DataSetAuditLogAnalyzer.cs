/*
 * Turns the pending row changes of a SecurityDataSet into audit log entries, and writes each entry
 * to the localized audit and system logger as it is built. AnalyzeAndCreateAuditLogs handles the
 * changed rows of the device permission table first, then matrix permissions, role login time
 * profiles and default time profiles. For each row it branches on RowState and calls static
 * handlers that compare the Original and Current versions of the row. Each handler that produces
 * an entry both logs it and returns it, and the caller pairs it with a UTC timestamp in the
 * returned list. A dictionary created per call caches names looked up by id and is shared by every
 * helper during that call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using VideoOS.Common.Integration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.ServerLog;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Analyzes dataset for changes and creates correct audit and system log for each changed permission. 
    /// </summary>
    internal sealed class DataSetAuditLogAnalyzer
    {
        /// <summary>
        /// Supplies time profile names to the device permission and login time profile handlers,
        /// which receive it as a parameter because they are static.
        /// </summary>
        private readonly IVmoCache _vmoCache;
        /// <summary>
        /// Resolves role, device, matrix and time profile ids to display names for the GetOrCreate
        /// helpers. Each id is looked up at most once per analysis call because the results are
        /// cached.
        /// </summary>
        private readonly IConfigurationDataComponent _configurationDataComponent;
        /// <summary>
        /// Receives a Log call for every audit entry that the handlers build, so the logger and the
        /// returned list describe the same events.
        /// </summary>
        private readonly ILocalizedLogger _auditAndSystemLogger;

        /// <summary>
        /// Rejects a null argument for each of the three dependencies with ArgumentNullException,
        /// so later code can use the fields without null checks.
        /// </summary>
        public DataSetAuditLogAnalyzer(IVmoCache vmoCache, IConfigurationDataComponent configurationDataComponent, ILocalizedLogger auditAndSystemLogger)
        {
            if (vmoCache == null)
            {
                throw new ArgumentNullException(nameof(vmoCache));
            }

            if (configurationDataComponent == null)
            {
                throw new ArgumentNullException(nameof(configurationDataComponent));
            }


            _vmoCache = vmoCache;
            _configurationDataComponent = configurationDataComponent;
            _auditAndSystemLogger = auditAndSystemLogger ?? throw new ArgumentNullException(nameof(auditAndSystemLogger));
        }

        /// <summary>
        /// Builds the timestamped audit entries for every pending change in allChanges, in this
        /// order: device permissions, permission matrix, login time profile, default time profile.
        /// The server name, credentials and IP address are passed unchanged into every entry. The
        /// tables must still carry their row states, meaning changes have not been accepted yet,
        /// because only rows that GetChanges returns are examined. When nothing has changed, the
        /// result is an empty list.
        /// </summary>
        internal List<(DateTime, LogEntryAudit)> AnalyzeAndCreateAuditLogs(SecurityDataSet allChanges, string managementServerName, string userCredentials, string locationIPAddress)
        {
            // Keys are id strings of several kinds (role, device, matrix, time profile, namespace
            // and namespace+action), all held in one dictionary for the duration of this call
            // only.
            var nameCache = new Dictionary<string, string>();
            var auditLogEntries = new List<(DateTime, LogEntryAudit)>();
            // A single base time for the whole call. It is moved forward as device permission rows
            // are processed, so entries from later rows sort after entries from earlier ones.
            var now = DateTime.UtcNow;

            // Count includes unchanged rows, so this only skips an empty table; the filtering to
            // changed rows happens through GetChanges.
            if (allChanges.SecurityPermissionsDevice.Count > 0)
            {
                // GetChanges returns only the Added, Modified and Deleted rows, or null when there
                // are none, in which case an empty copy of the table is used instead.
                var changes = allChanges.SecurityPermissionsDevice.GetChanges() ?? allChanges.SecurityPermissionsDevice.Clone();
                // Declared outside the loop and refreshed only for non-priority rows. The priority
                // handlers never read these values, so whatever a previous row left here goes
                // unused for priority rows.
                string namespaceName = string.Empty;
                string actionName = string.Empty;

                foreach (SecurityDataSet.SecurityPermissionsDeviceRow row in changes.Rows)
                {
                    // The stored ids are converted to Guid; a value that is not a valid Guid makes
                    // the constructor throw and ends the whole analysis.
                    var roleId = new Guid(row.GetRoleId());
                    var deviceId = new Guid(row.GetDeviceId());
                    var securityAttributeId = row.GetSecurityAttributeId();
                    var rowLogEntries = new List<LogEntryAudit>();

                    // Names are resolved before branching on the row state, so every changed row
                    // causes at most one lookup per id across the call.
                    var roleName = GetOrCreateRoleName(nameCache, roleId);
                    var deviceName = GetOrCreateDeviceName(nameCache, deviceId);
                    // Maps the legacy attribute id to namespace and action information. This runs
                    // for priority rows too, although only non-priority rows use the result.
                    var legacyActionInfo = LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(securityAttributeId);

                    // These two attributes carry a priority value rather than a plain grant, so
                    // they go to the dedicated security-setting handlers instead of producing
                    // granted or revoked entries.
                    var isSettingsOrPriorityAction = securityAttributeId == "DEVICESPEAKPRIORITY" || securityAttributeId == "DEVICEPTZPRIORITY";

                    if (!isSettingsOrPriorityAction)
                    {
                        namespaceName = GetOrCreateNamespaceName(nameCache, legacyActionInfo);
                        actionName = GetOrCreateActionName(nameCache, legacyActionInfo);
                    }

                    // An added row yields, in order, the granted entry, then an optional time
                    // profile entry, then an optional playback restriction entry. The order
                    // decides the per-row timestamps assigned below.
                    if (row.RowState == DataRowState.Added)
                    {
                        if (isSettingsOrPriorityAction)
                        {
                            // The handler returns its own list, which replaces the empty one. For
                            // a speak priority it may contain a granted entry and a changed entry.
                            rowLogEntries = HandleAddedSecuritySettingLog(_auditAndSystemLogger, securityAttributeId, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, deviceName);
                        }
                        else
                        {
                            rowLogEntries.Add(LogEntryAuditFactory.AuditRoleObjectSecurityGranted(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, userCredentials, locationIPAddress));
                            _auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityGranted, roleId, roleName, managementServerName,
                                ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted,
                                () => LogDefinitions.AuditRoleObjectSecurityGranted, actionName, namespaceName, deviceName);

                            // Despite the variable name, this first holds the time profile entry.
                            // The variable is reused afterwards for the playback restriction
                            // entry.
                            var playbackEntry = HandleAddedPermissionTimeProfileLog(_auditAndSystemLogger, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, actionName, namespaceName, deviceName,
                                _vmoCache);
                            if (playbackEntry != null)
                            {
                                rowLogEntries.Add(playbackEntry);
                            }

                            // A null result means the added permission carries no playback
                            // restriction (TimeBackward of zero).
                            playbackEntry = HandleAddedPermissionPlaybackLog(_auditAndSystemLogger, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, actionName, namespaceName, deviceName);
                            if (playbackEntry != null)
                            {
                                rowLogEntries.Add(playbackEntry);
                            }
                        }
                    }
                    else if (row.RowState == DataRowState.Modified)
                    {
                        if (isSettingsOrPriorityAction)
                        {
                            // Returns null when the old and new priority values are equal, so an
                            // edit that leaves the value unchanged adds nothing.
                            var entry = HandleModifiedSecuritySettingLog(_auditAndSystemLogger, securityAttributeId, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, deviceName);
                            if (entry != null)
                            {
                                rowLogEntries.Add(entry);
                            }
                        }
                        else
                        {
                            // Time profile changes are checked before playback restriction
                            // changes. Both may yield an entry for the same row.
                            var playbackEntry = HandleModifiedPermissionTimeProfileLog(_auditAndSystemLogger, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, actionName, namespaceName, deviceName,
                                _vmoCache);
                            if (playbackEntry != null)
                            {
                                rowLogEntries.Add(playbackEntry);
                            }

                            playbackEntry = HandleModifiedPermissionPlaybackLog(_auditAndSystemLogger, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, actionName, namespaceName, deviceName);

                            if (playbackEntry != null)
                            {
                                rowLogEntries.Add(playbackEntry);
                            }
                        }
                    }
                    else if (row.RowState == DataRowState.Deleted)
                    {
                        if (isSettingsOrPriorityAction)
                        {
                            // For priority rows the handler returns a revoked entry, plus a
                            // changed entry when the original value was not the default.
                            rowLogEntries = HandleDeletedSecuritySettingLog(_auditAndSystemLogger, securityAttributeId, managementServerName, userCredentials, locationIPAddress, row, roleId, roleName, deviceName);
                        }
                        else
                        {
                            rowLogEntries.Add(LogEntryAuditFactory.AuditRoleObjectSecurityRevoked(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, userCredentials, locationIPAddress));
                            _auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRevoked, roleId, roleName, managementServerName,
                                ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted,
                                () => LogDefinitions.AuditRoleObjectSecurityRevoked, actionName, namespaceName, deviceName);
                        }
                    }

                    // Entries of one row are spaced 5 ms apart starting at now. For example, three
                    // entries get now, now+5 ms and now+10 ms, and now then becomes now+10 ms.
                    var timestampAddition = 0;
                    var newTimestamp = now;
                    foreach (var logEntry in rowLogEntries)
                    {
                        newTimestamp = now.AddMilliseconds(timestampAddition * 5);
                        auditLogEntries.Add((newTimestamp, logEntry));
                        timestampAddition++;
                    }

                    // Moves the base time to the last stamp used, so the next row starts there.
                    // Its first entry therefore shares that timestamp with this row's last entry.
                    // A row with no entries leaves now unchanged.
                    now = newTimestamp;
                }
            }

            // The remaining tables receive the final base time by value. All of their entries
            // carry that one timestamp instead of being spaced apart.
            if (allChanges.SecurityPermissionsMatrix.Count > 0)
            {
                CreatePermissionMatrixLogs(allChanges, managementServerName, userCredentials, locationIPAddress, nameCache, auditLogEntries, now);
            }

            if (allChanges.SecurityPermissions.Count > 0)
            {
                CreateAllowLoginWithinTimeProfileLogs(allChanges, managementServerName, userCredentials, locationIPAddress, nameCache, auditLogEntries, now);
            }

            if (allChanges.TimeProfileDefaultRoleRelation.Count > 0)
            {
                CreateDefaultTimeProfileLogs(allChanges, managementServerName, userCredentials, locationIPAddress, nameCache, auditLogEntries, now);
            }

            return auditLogEntries;
        }

        /// <summary>
        /// Records changes to a role's login time restriction. An added row is reported as a change
        /// from "Always" to the named profile, and a deleted row as a change back to "Always".
        /// Modified rows are classified by a separate handler that may return nothing.
        /// </summary>
        private void CreateAllowLoginWithinTimeProfileLogs(SecurityDataSet allChanges, string managementServerName, string userCredentials, string locationIPAddress, Dictionary<string, string> nameCache, List<(DateTime, LogEntryAudit)> auditLogEntries, DateTime now)
        {
            // GetChanges returns null when the table holds no Added, Modified or Deleted rows, so
            // there is nothing to log.
            var changes = allChanges.SecurityPermissions.GetChanges();
            if (changes == null)
            {
                return;
            }

            foreach (SecurityDataSet.SecurityPermissionsRow row in changes.Rows)
            {
                var roleId = new Guid(row.GetRoleId());

                var roleName = GetOrCreateRoleName(nameCache, roleId);
                var currentTimeProfileId = Guid.Empty;
                var oldTimeProfileId = Guid.Empty;

                if (row.RowState == DataRowState.Modified)
                {
                    // Returns null when the original and current classifications are the same,
                    // such as Default to Default or the same custom profile id, and in that case
                    // no entry is added.
                    var modifiedResult = HandleModifiedPermissionOnlyAllowLoginWithinTimeProfileLog(_auditAndSystemLogger, managementServerName, userCredentials, locationIPAddress, row, roleName, roleId, _vmoCache);
                    if (modifiedResult != null)
                    {
                        auditLogEntries.Add((now, modifiedResult));
                    }
                }
                else if (row.RowState == DataRowState.Added)
                {
                    // Only the Current version exists for an added row, so the profile id is read
                    // from it.
                    currentTimeProfileId = new Guid(row.GetTimeProfileId(DataRowVersion.Current));
                    // An added row means the role previously had no restriction, so the old side
                    // is the literal "Always".
                    var oldName = "Always";
                    // Resolved through the configuration component and cached by id, unlike the
                    // modified case, which asks the VMO cache directly.
                    var newName = GetOrCreateTimeProfileName(nameCache, currentTimeProfileId);
                    var auditEntry = LogEntryAuditFactory.AuditRoleOnlyAllowLoginWithinTimeProfileChanged(managementServerName, oldName, newName, roleName, userCredentials, locationIPAddress);
                    _auditAndSystemLogger.Log(LogEntryId.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, roleId, oldName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, oldName, newName, roleName);
                    auditLogEntries.Add((now, auditEntry));
                }
                else if (row.RowState == DataRowState.Deleted)
                {
                    // A deleted row has no Current version, so the profile id must be read from
                    // the Original version.
                    oldTimeProfileId = new Guid(row.GetTimeProfileId(DataRowVersion.Original));
                    var oldName = GetOrCreateTimeProfileName(nameCache, oldTimeProfileId);
                    var newName = "Always";
                    var auditEntry = LogEntryAuditFactory.AuditRoleOnlyAllowLoginWithinTimeProfileChanged(managementServerName, oldName, newName, roleName, userCredentials, locationIPAddress);
                    _auditAndSystemLogger.Log(LogEntryId.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, roleId, oldName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, oldName, newName, roleName);
                    auditLogEntries.Add((now, auditEntry));
                }
            }
        }

        /// <summary>
        /// Records default time profile changes per role. The old and new profile ids are picked
        /// according to the row state, and a missing id (Guid.Empty) is shown as "Always". For
        /// example, an added row with profile P logs "Always" to P's name, and a deleted one logs
        /// P's name to "Always".
        /// </summary>
        private void CreateDefaultTimeProfileLogs(SecurityDataSet allChanges, string managementServerName, string userCredentials, string locationIPAddress, Dictionary<string, string> nameCache, List<(DateTime, LogEntryAudit)> auditLogEntries, DateTime now)
        {
            var changes = allChanges.TimeProfileDefaultRoleRelation.GetChanges();
            if (changes == null)
            {
                return;
            }

            foreach (SecurityDataSet.TimeProfileDefaultRoleRelationRow row in changes.Rows)
            {
                var roleId = new Guid(row.GetRoleId());
                var roleName = GetOrCreateRoleName(nameCache, roleId);
                // Both ids start as Guid.Empty, so a side that the row state does not supply is
                // reported as "Always".
                var oldTimeProfileId = Guid.Empty;
                var currentTimeProfileId = Guid.Empty;
                var oldTimeProfileName = string.Empty;
                var currentTimeProfileName = string.Empty;

                if (row.RowState == DataRowState.Modified)
                {
                    // A modified row supplies both versions, so the entry can show the profile
                    // before and after the edit.
                    oldTimeProfileId = new Guid(row.GetTimeProfileId(DataRowVersion.Original));
                    currentTimeProfileId = new Guid(row.GetTimeProfileId(DataRowVersion.Current));
                }
                else if (row.RowState == DataRowState.Added)
                {
                    currentTimeProfileId = new Guid(row.GetTimeProfileId(DataRowVersion.Current));
                }
                else if (row.RowState == DataRowState.Deleted)
                {
                    // Deleted rows expose only their Original version; reading Current here would
                    // fail.
                    oldTimeProfileId = new Guid(row.GetTimeProfileId(DataRowVersion.Original));
                }

                // A stored id equal to Guid.Empty is also displayed as "Always" and is not looked
                // up.
                oldTimeProfileName = oldTimeProfileId == Guid.Empty ? "Always" : GetOrCreateTimeProfileName(nameCache, oldTimeProfileId);
                currentTimeProfileName = currentTimeProfileId == Guid.Empty ? "Always" : GetOrCreateTimeProfileName(nameCache, currentTimeProfileId);
                // Every changed row produces an entry, even a modified row whose two profile ids
                // are equal.
                auditLogEntries.Add((now, LogEntryAuditFactory.AuditRoleDefaultTimeProfileChanged(managementServerName, oldTimeProfileName, currentTimeProfileName, roleName, userCredentials, locationIPAddress)));
                _auditAndSystemLogger.Log(LogEntryId.AuditRoleDefaultTimeProfileChanged, roleId, oldTimeProfileName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleDefaultTimeProfileChanged, oldTimeProfileName, currentTimeProfileName, roleName);
            }
        }

        /// <summary>
        /// Records permissions granted or revoked on matrix objects. Added rows produce granted
        /// entries and deleted rows produce revoked entries, both using the matrix name where
        /// device permissions use the device name. Modified rows are read but produce nothing.
        /// </summary>
        private void CreatePermissionMatrixLogs(SecurityDataSet allChanges, string managementServerName, string userCredentials, string locationIPAddress, Dictionary<string, string> nameCache, List<(DateTime, LogEntryAudit)> auditLogEntries, DateTime now)
        {
            var changes = allChanges.SecurityPermissionsMatrix.GetChanges();
            if (changes == null)
            {
                return;
            }

            foreach (SecurityDataSet.SecurityPermissionsMatrixRow row in changes.Rows)
            {
                var roleId = new Guid(row.GetRoleId());
                var matrixId = new Guid(row.GetMatrixId());
                var securityAttributeId = row.GetSecurityAttributeId();
                var roleName = GetOrCreateRoleName(nameCache, roleId);
                var matrixName = GetOrCreateMatrixName(nameCache, matrixId);
                // Unlike the device loop, the namespace and action names are resolved for every
                // row, because no priority attributes are treated specially here.
                var legacySecurityActionInfo = LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(securityAttributeId);
                var namespaceName = GetOrCreateNamespaceName(nameCache, legacySecurityActionInfo);
                var actionName = GetOrCreateActionName(nameCache, legacySecurityActionInfo);

                if (row.RowState == DataRowState.Added)
                {
                    auditLogEntries.Add((now, LogEntryAuditFactory.AuditRoleObjectSecurityGranted(roleId, roleName, managementServerName, actionName, namespaceName, matrixName, userCredentials, locationIPAddress)));
                    _auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityGranted, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityGranted, actionName, namespaceName, matrixName);
                }
                else if (row.RowState == DataRowState.Deleted)
                {
                    auditLogEntries.Add((now, LogEntryAuditFactory.AuditRoleObjectSecurityRevoked(roleId, roleName, managementServerName, actionName, namespaceName, matrixName, userCredentials, locationIPAddress)));
                    _auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRevoked, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRevoked, actionName, namespaceName, matrixName);
                }
            }
        }

        /// <summary>
        /// Describes the playback restriction that a newly added permission carries. TimeBackward
        /// is in minutes, and zero means no restriction, in which case null is returned. Values
        /// under one day are reported in minutes and longer ones in whole days. For example, 90
        /// gives 90 minutes, and 2000 gives 1 day because TimeSpan.Days truncates the remaining 9 h
        /// 20 min.
        /// </summary>
        private static LogEntryAudit HandleAddedPermissionPlaybackLog(ILocalizedLogger auditAndSystemLogger, string managementServerName, string userCredentials, string locationIpAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, 
            string actionName, string namespaceName, string deviceName)
        {
            if (row.TimeBackward == 0)
            {
                return null;
            }

            // Converting the minutes to a TimeSpan lets the value be compared against the one-day
            // boundary and lets the day count be taken from Days.
            var restrictionChangedTimeSpan = TimeSpan.FromMinutes(row.TimeBackward);

            // Exactly 1440 minutes is not below one day, so it is reported as 1 day.
            if (restrictionChangedTimeSpan < TimeSpan.FromDays(1))
            {
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes, actionName, namespaceName, row.TimeBackward,
                    deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, row.TimeBackward, userCredentials, locationIpAddress);
            }
            else
            {
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays, actionName, namespaceName, restrictionChangedTimeSpan.Days,
                    deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, restrictionChangedTimeSpan.Days, userCredentials, locationIpAddress);
            }
        }

        /// <summary>
        /// Compares the Original and Current playback restriction, both in minutes, and chooses one
        /// of several entry kinds by the old and new category: none (zero), minutes (under one day)
        /// or days. Equal values return null. Day counts are truncated by the int cast. For
        /// example, 30 minutes changed to 2880 minutes yields a minutes-to-days entry with 30 and
        /// 2.
        /// </summary>
        private static LogEntryAudit HandleModifiedPermissionPlaybackLog(ILocalizedLogger auditAndSystemLogger, string managementServerName, string userCredentials, string locationIpAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, 
            string actionName, string namespaceName, string deviceName)
        {
            var oldTimeSpan = TimeSpan.FromMinutes(row.GetTimeBackward(DataRowVersion.Original));
            var newTimeSpan = TimeSpan.FromMinutes(row.GetTimeBackward(DataRowVersion.Current));

            // Comparing TimeSpans of whole minutes is the same as comparing the raw minute values,
            // so an edit that does not change the restriction yields no entry.
            if (oldTimeSpan == newTimeSpan)
            {
                return null;
            }

            // The old value had no restriction, so the entry kind depends only on whether the new
            // value is minutes or days.
            if (oldTimeSpan == TimeSpan.Zero)
            {
                if (newTimeSpan == TimeSpan.Zero)
                {
                    return null;
                }

                if (newTimeSpan < TimeSpan.FromDays(1))
                {
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes, actionName, namespaceName, (int)newTimeSpan.TotalMinutes,
                        deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)newTimeSpan.TotalMinutes, userCredentials, locationIpAddress);
                }
                else
                {
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays, actionName, namespaceName, (int)newTimeSpan.TotalDays,
                        deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)newTimeSpan.TotalDays, userCredentials, locationIpAddress);
                }
            }

            // Reaching this point means the old value is non-zero. A value under one day is in the
            // minutes category.
            if (oldTimeSpan < TimeSpan.FromDays(1))
            {
                // Setting the restriction to zero removes it, so the entry reports the old minutes
                // only.
                if (newTimeSpan == TimeSpan.Zero)
                {
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction, actionName, namespaceName, (int)oldTimeSpan.TotalMinutes, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)oldTimeSpan.TotalMinutes, userCredentials, locationIpAddress);
                }

                if (newTimeSpan < TimeSpan.FromDays(1))
                {
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes, actionName, namespaceName, (int)oldTimeSpan.TotalMinutes, (int)newTimeSpan.TotalMinutes, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)oldTimeSpan.TotalMinutes, (int)newTimeSpan.TotalMinutes, userCredentials, locationIpAddress);
                }

                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays, actionName, namespaceName, (int)oldTimeSpan.TotalMinutes, (int)newTimeSpan.TotalDays, deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)oldTimeSpan.TotalMinutes, (int)newTimeSpan.TotalDays, userCredentials, locationIpAddress);
            }

            // Reaching this point means the old value is one day or more, so it is reported in
            // truncated days.
            if (newTimeSpan == TimeSpan.Zero)
            {
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction, actionName, namespaceName, (int)oldTimeSpan.TotalDays, deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)oldTimeSpan.TotalDays, userCredentials, locationIpAddress);
            }

            // For example, 3 days changed to 45 minutes yields a days-to-minutes entry with 3 and
            // 45.
            if (newTimeSpan < TimeSpan.FromDays(1))
            {
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes, actionName, namespaceName, (int)oldTimeSpan.TotalDays, (int)newTimeSpan.TotalMinutes,
                    deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)oldTimeSpan.TotalDays, (int)newTimeSpan.TotalMinutes, userCredentials, locationIpAddress);
            }

            // The remaining case is days to days. Values such as 1500 and 2000 minutes both
            // truncate to 1 day, so the entry can show equal numbers even though the stored
            // minutes differ.
            auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIpAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays, actionName, namespaceName, (int)oldTimeSpan.TotalDays,
                (int)newTimeSpan.TotalDays, deviceName);
            return LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, (int)oldTimeSpan.TotalDays, (int)newTimeSpan.TotalDays, userCredentials, locationIpAddress);
        }

        /// <summary>
        /// For a deleted priority row, records a revocation at the default priority. When the
        /// original value was not the default, it also records a change from the original value to
        /// the default, placed after the revocation. Attribute ids other than the two priority ids
        /// give an empty list.
        /// </summary>
        private static List<LogEntryAudit> HandleDeletedSecuritySettingLog(ILocalizedLogger auditAndSystemLogger, string securityAttributeId, string managementServerName, string userCredentials, string locationIPAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, string deviceName)
        {
            var logsToReturn = new List<LogEntryAudit>();

            if (securityAttributeId == "DEVICESPEAKPRIORITY")
            {
                // Medium (3000) is treated as the baseline priority that a permission has when it
                // is granted or removed.
                var defaultSpeakPriority = SpeakPriority.Medium;
                var speakSettingName = "Speak priority";
                var speakObjectName = "Speakers";

                logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityRevoked(roleId, roleName, managementServerName, speakSettingName, speakObjectName, deviceName, ((Enum)defaultSpeakPriority).ToDescription(), userCredentials, locationIPAddress));
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityRevoked, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityRevoked, speakSettingName, speakObjectName, deviceName, defaultSpeakPriority);

                // Enum.Parse accepts a member name, ignoring case, or a numeric string. An
                // unrecognized name throws ArgumentException, which stops the analysis.
                var oldPriorityId = (SpeakPriority)Enum.Parse(typeof(SpeakPriority), GetValue(row, DataRowVersion.Original), true);

                // Only an original value other than Medium produces the extra change entry, so
                // removing a Medium priority yields just the revocation.
                if (oldPriorityId != defaultSpeakPriority)
                {
                    logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleId, roleName, managementServerName, speakSettingName, speakObjectName, ((Enum)oldPriorityId).ToDescription(), ((Enum)defaultSpeakPriority).ToDescription(), deviceName, userCredentials, locationIPAddress));
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityChanged, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityChanged, speakSettingName, speakObjectName, ((Enum)oldPriorityId).ToDescription(), ((Enum)defaultSpeakPriority).ToDescription(), deviceName);
                }
            }
            else if (securityAttributeId == "DEVICEPTZPRIORITY")
            {
                // The PTZ priority is kept as a string, with "3000" as its default. It is never
                // parsed into a number.
                var defaultPtzPriority = "3000";
                var ptzSettingName = "PTZ Priority";
                var ptzObjectName = "Cameras";

                logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityRevoked(roleId, roleName, managementServerName, ptzSettingName, ptzObjectName, deviceName, defaultPtzPriority, userCredentials, locationIPAddress));
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityRevoked, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityRevoked, ptzSettingName, ptzObjectName, deviceName, defaultPtzPriority);

                // Deleted rows expose only their Original value, which is the priority in effect
                // before the removal.
                var oldPriority = GetValue(row, DataRowVersion.Original);

                // An ordinal string comparison, so any textual difference from "3000" counts as a
                // change from the default.
                if (oldPriority != defaultPtzPriority)
                {
                    logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleId, roleName, managementServerName, ptzSettingName, ptzObjectName, oldPriority, defaultPtzPriority, deviceName, userCredentials, locationIPAddress));
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityChanged, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityChanged, ptzSettingName, ptzObjectName, oldPriority, defaultPtzPriority, deviceName);

                }
            }

            return logsToReturn;
        }

        /// <summary>
        /// Logs a priority edit on an existing permission only when the Original and Current values
        /// differ. It returns null otherwise, and also for attribute ids other than the two
        /// priority ids.
        /// </summary>
        private static LogEntryAudit HandleModifiedSecuritySettingLog(ILocalizedLogger auditAndSystemLogger, string securityAttributeId, string managementServerName, string userCredentials, string locationIPAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, string deviceName)
        {
            if (securityAttributeId == "DEVICESPEAKPRIORITY")
            {
                // Both versions are parsed into SpeakPriority, so two spellings that parse to the
                // same member, such as a name and its number, count as unchanged.
                var oldPriorityId = (SpeakPriority)Enum.Parse(typeof(SpeakPriority), GetValue(row, DataRowVersion.Original), true);
                var currentPriorityId = (SpeakPriority)Enum.Parse(typeof(SpeakPriority), GetValue(row, DataRowVersion.Current), true);

                // For example, Medium changed to VeryHigh logs a change from Medium's description
                // to VeryHigh's description.
                if (oldPriorityId != currentPriorityId)
                {
                    var oldValue = ((Enum)oldPriorityId).ToDescription();
                    var currentValue = ((Enum)currentPriorityId).ToDescription();
                    var speakSettingName = "Speak priority";
                    var speakObjectName = "Speakers";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityChanged, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityChanged, speakSettingName, speakObjectName, oldValue, currentValue, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleId, roleName, managementServerName, speakSettingName, speakObjectName, ((Enum)oldPriorityId).ToDescription(), ((Enum)currentPriorityId).ToDescription(), deviceName, userCredentials, locationIPAddress);
                }
            }
            else if (securityAttributeId == "DEVICEPTZPRIORITY")
            {
                // PTZ values are compared as raw strings with no parsing, unlike the speak
                // priority values.
                var oldPriority = GetValue(row, DataRowVersion.Original);
                var currentPriority = GetValue(row, DataRowVersion.Current);

                if (oldPriority != currentPriority)
                {
                    var ptzSettingName = "PTZ Priority";
                    var ptzObjectName = "Cameras";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityChanged, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityChanged, ptzSettingName, ptzObjectName, oldPriority, currentPriority, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleId, roleName, managementServerName, ptzSettingName, ptzObjectName, oldPriority, currentPriority, deviceName, userCredentials, locationIPAddress);
                }
            }
            return null;
        }

        /// <summary>
        /// For a newly added priority row, records a grant at the default value. When the row's
        /// current value differs from the default, it also records a change from the default to
        /// that value. For example, adding a speak priority of VeryHigh returns a granted entry at
        /// Medium and then a change from Medium to VeryHigh, which the caller stamps 5 ms apart.
        /// </summary>
        private static List<LogEntryAudit> HandleAddedSecuritySettingLog(ILocalizedLogger auditAndSystemLogger, string securityAttributeId, string managementServerName, string userCredentials, string locationIPAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, string deviceName)
        {
            var logsToReturn = new List<LogEntryAudit>();

            if (securityAttributeId == "DEVICESPEAKPRIORITY")
            {
                // This is the default speak priority add it directly to the log
                var defaultSpeakPriority = SpeakPriority.Medium;
                var speakSettingName = "Speak priority";
                var speakObjectName = "Speakers";

                logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityGranted(roleId, roleName, managementServerName, speakSettingName, speakObjectName, deviceName, ((Enum)defaultSpeakPriority).ToDescription(), userCredentials, locationIPAddress));
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityGranted, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityGranted, speakSettingName, speakObjectName, deviceName, ((Enum)defaultSpeakPriority).ToDescription());


                // If the speak priority was changed afterwards, add that log too.
                var newPriorityId = (SpeakPriority)Enum.Parse(typeof(SpeakPriority), GetValue(row, DataRowVersion.Current), true);

                if (newPriorityId != defaultSpeakPriority)
                {
                    logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleId, roleName, managementServerName, speakSettingName, speakObjectName, ((Enum)defaultSpeakPriority).ToDescription(), ((Enum)newPriorityId).ToDescription(), deviceName, userCredentials, locationIPAddress));
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityChanged, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityChanged, speakSettingName, speakObjectName, ((Enum)defaultSpeakPriority).ToDescription(), ((Enum)newPriorityId).ToDescription(), deviceName);
                }

                // Returning here keeps speak priority rows from also reaching the PTZ check below.
                return logsToReturn;
            }

            if (securityAttributeId == "DEVICEPTZPRIORITY")
            {
                // This default string must stay in step with the one in the deletion handler,
                // because both decide whether a second entry is needed.
                var defaultPtzPriority = "3000";
                var ptzSettingName = "PTZ Priority";
                var ptzObjectName = "Cameras";

                logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityGranted(roleId, roleName, managementServerName, ptzSettingName, ptzObjectName, deviceName, defaultPtzPriority, userCredentials, locationIPAddress));
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityGranted, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityGranted, ptzSettingName, ptzObjectName, deviceName, defaultPtzPriority);
                // If the PTZ priority was changed afterwards, add that log too
                var newPriority = GetValue(row, DataRowVersion.Current);

                if (newPriority != defaultPtzPriority)
                {
                    logsToReturn.Add(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleId, roleName, managementServerName, ptzSettingName, ptzObjectName,
                         defaultPtzPriority, newPriority, deviceName, userCredentials, locationIPAddress));
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityPriorityChanged, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityPriorityChanged, ptzSettingName, ptzObjectName, defaultPtzPriority, newPriority, deviceName);
                }
            }

            // Attribute ids other than the two priority ids fall through to this point and return
            // an empty list.
            return logsToReturn;
        }

        /// <summary>
        /// Speak priority levels stored in steps of 1000. The handlers treat Medium (3000) as the
        /// default and convert members to display text with ToDescription. The Description
        /// attributes give the two-word members readable text.
        /// </summary>
        internal enum SpeakPriority
        {
            [Description("Very Low")]
            VeryLow = 1000,

            Low = 2000,

            Medium = 3000,

            High = 4000,

            [Description("Very High")]
            VeryHigh = 5000
        }


        /// <summary>
        /// Classifies the role's login time restriction in both row versions as Default, Always or
        /// a custom profile, and logs the transition between them. It returns null when the
        /// classification is unchanged, or when a custom profile keeps the same id. Literal text is
        /// used for Default and Always, and the VMO cache name is used for custom profiles. The
        /// three classifications are mutually exclusive and together cover every row, so exactly
        /// one outer branch runs.
        /// </summary>
        private static LogEntryAudit HandleModifiedPermissionOnlyAllowLoginWithinTimeProfileLog(ILocalizedLogger auditAndSystemLogger, string managementServerName, string userCredentials, string locationIPAddress, SecurityDataSet.SecurityPermissionsRow row, string roleName, Guid roleId, IVmoCache vmoCache)
        {
            var oldTimeProfileName = string.Empty;
            var currentTimeProfileName = string.Empty;

            // The current side is checked first, and each branch then classifies the original side
            // with the same three tests.
            if (IsTimeProfileDefault(row, DataRowVersion.Current))
            {
                currentTimeProfileName = "Default";

                if (IsTimeProfileDefault(row, DataRowVersion.Original))
                {
                    // Default to Default is not a change, so nothing is logged.
                    return null;
                }

                if (IsTimeProfileAlways(row, DataRowVersion.Original))
                {
                    oldTimeProfileName = "Always";
                }

                if (IsTimeProfileCustom(row, DataRowVersion.Original))
                {
                    // The custom profile name comes from the VMO cache, not from the per-call name
                    // cache.
                    oldTimeProfileName = vmoCache.GetTimeProfileName(new Guid(row.GetTimeProfileId(DataRowVersion.Original)));
                }
            }
            else if (IsTimeProfileAlways(row, DataRowVersion.Current))
            {
                currentTimeProfileName = "Always";

                if (IsTimeProfileAlways(row, DataRowVersion.Original))
                {
                    return null;
                }

                if (IsTimeProfileDefault(row, DataRowVersion.Original))
                {
                    oldTimeProfileName = "Default";
                }

                if (IsTimeProfileCustom(row, DataRowVersion.Original))
                {
                    oldTimeProfileName = vmoCache.GetTimeProfileName(new Guid(row.GetTimeProfileId(DataRowVersion.Original)));
                }
            }
            else if (IsTimeProfileCustom(row, DataRowVersion.Current))
            {
                // The current name is looked up before the original is inspected, even on the path
                // that later returns null.
                currentTimeProfileName = vmoCache.GetTimeProfileName(new Guid(row.GetTimeProfileId(DataRowVersion.Current)));

                if (IsTimeProfileAlways(row, DataRowVersion.Original))
                {
                    oldTimeProfileName = "Always";
                }

                if (IsTimeProfileDefault(row, DataRowVersion.Original))
                {
                    oldTimeProfileName = "Default";
                }

                if (IsTimeProfileCustom(row, DataRowVersion.Original))
                {
                    // Both sides are custom, so only a different profile id counts as a change.
                    // The same id returns null, even if other columns of the row changed.
                    if (row.GetTimeProfileId(DataRowVersion.Original) != row.GetTimeProfileId(DataRowVersion.Current))
                    {
                        oldTimeProfileName = vmoCache.GetTimeProfileName(new Guid(row.GetTimeProfileId(DataRowVersion.Original)));
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            // Every path that reaches this point has set both names. The old profile name is also
            // passed to the logger as the source name.
            auditAndSystemLogger.Log(LogEntryId.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, roleId, oldTimeProfileName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleOnlyAllowLoginWithinTimeProfileChanged, oldTimeProfileName, currentTimeProfileName, roleName);
            return LogEntryAuditFactory.AuditRoleOnlyAllowLoginWithinTimeProfileChanged(managementServerName, oldTimeProfileName, currentTimeProfileName, roleName, userCredentials, locationIPAddress);
        }

        /// <summary>
        /// Logs a change to the time profile attached to a device permission. Each row version is
        /// classified as Always, Default or custom, and the entry kind depends on whether the old
        /// and new sides are system profiles (Always or Default) or custom profiles. Unchanged
        /// classifications, and custom profiles that keep the same id, return null. For example,
        /// custom profile A changed to Always logs a profile-to-system change from A's name to
        /// "Always".
        /// </summary>
        private static LogEntryAudit HandleModifiedPermissionTimeProfileLog(ILocalizedLogger auditAndSystemLogger, string managementServerName, string userCredentials, string locationIPAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, string actionName, string namespaceName, string deviceName, IVmoCache vmoCache)
        {
            if (IsTimeProfileDefault(row, DataRowVersion.Current))
            {
                if (IsTimeProfileAlways(row, DataRowVersion.Original))
                {
                    // From "Always" to "Default"
                    var oldName = "Always";
                    var newName = "Default";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                }
                if (IsTimeProfileDefault(row, DataRowVersion.Original))
                {
                    return null;
                }
                // Moving from a custom profile to a system profile uses a different entry kind
                // from a move between two system profiles.
                if (IsTimeProfileCustom(row, DataRowVersion.Original))
                {
                    // From Custom to "Default"
                    var oldName = vmoCache.GetTimeProfileName(new Guid(row.GetIDTimeProfile(DataRowVersion.Original)));
                    var newName = "Default";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityTimeProfileToSystemProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityTimeProfileToSystemProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityTimeProfileToSystemProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                }
            }
            else if (IsTimeProfileAlways(row, DataRowVersion.Current))
            {
                if (IsTimeProfileAlways(row, DataRowVersion.Original))
                {
                    return null;
                }
                if (IsTimeProfileDefault(row, DataRowVersion.Original))
                {
                    // From "Default" to "Always"
                    var oldName = "Default";
                    var newName = "Always";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                }
                if (IsTimeProfileCustom(row, DataRowVersion.Original))
                {
                    // From "Custom" to "Always"
                    var oldName = vmoCache.GetTimeProfileName(new Guid(row.GetIDTimeProfile(DataRowVersion.Original)));
                    var newName = "Always";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityTimeProfileToSystemProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityTimeProfileToSystemProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecurityTimeProfileToSystemProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                }
            }
            else if (IsTimeProfileCustom(row, DataRowVersion.Current))
            {
                // Reads the current profile id through the default row accessor, which returns the
                // Current version, before looking at the original side.
                var newName = vmoCache.GetTimeProfileName(new Guid(row.IDTimeProfile));
                if (IsTimeProfileAlways(row, DataRowVersion.Original))
                {
                    // From "Always" to "Custom"
                    var oldName = "Always";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecuritySystemTimeProfileToProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                }
                if (IsTimeProfileDefault(row, DataRowVersion.Original))
                {
                    // From "Default" to "Custom"
                    var oldName = "Default";
                    auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecuritySystemTimeProfileToProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                    return LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                }
                // Both sides are custom, so only a change of profile id is logged; the same id
                // returns null.
                if (IsTimeProfileCustom(row, DataRowVersion.Original))
                {
                    if (row.GetIDTimeProfile(DataRowVersion.Original) != row.GetIDTimeProfile(DataRowVersion.Current))
                    {
                        // From "Custom" to "Custom"
                        var oldName = vmoCache.GetTimeProfileName(new Guid(row.GetIDTimeProfile(DataRowVersion.Original)));
                        auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecurityTimeProfileToProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecurityTimeProfileToProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                        return LogEntryAuditFactory.AuditRoleObjectSecurityTimeProfileToProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
                    }
                    return null;
                }
            }
            // Reached only when a branch found no difference to report.
            return null;
        }

        /// <summary>
        /// A newly added device permission is treated as starting from "Always". It logs a
        /// system-to-system entry when the current profile is Default, and a system-to-profile
        /// entry when it is custom. An added permission that is Always returns null, because
        /// nothing differs from the starting point.
        /// </summary>
        private static LogEntryAudit HandleAddedPermissionTimeProfileLog(ILocalizedLogger auditAndSystemLogger, string managementServerName, string userCredentials, string locationIPAddress, SecurityDataSet.SecurityPermissionsDeviceRow row, Guid roleId, string roleName, string actionName, string namespaceName, string deviceName, IVmoCache vmoCache)
        {
            if (IsTimeProfileDefault(row, DataRowVersion.Current))
            {
                // From "Always" to "Default"
                var oldName = "Always";
                var newName = "Default";
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.TimeProfile, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
            }
            else if (IsTimeProfileCustom(row, DataRowVersion.Current))
            {
                // From "Always" to "Custom"
                var oldName = "Always";
                var newName = vmoCache.GetTimeProfileName(new Guid(row.IDTimeProfile));
                auditAndSystemLogger.Log(LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToProfileChange, roleId, roleName, managementServerName, ResourceType.Roles, SourceType.Role, locationIPAddress, userCredentials, AuditType.Changed, AccessGranted.Granted, () => LogDefinitions.AuditRoleObjectSecuritySystemTimeProfileToProfileChange, actionName, namespaceName, oldName, newName, deviceName);
                return LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToProfileChange(roleId, roleName, managementServerName, actionName, namespaceName, deviceName, oldName, newName, userCredentials, locationIPAddress);
            }

            return null;
        }

        /// <summary>
        /// Always means the default-profile flag is clear and no profile id is stored. When the
        /// flag is set, the row counts as Default whatever id is stored.
        /// </summary>
        private static bool IsTimeProfileAlways(SecurityDataSet.SecurityPermissionsDeviceRow row, DataRowVersion dataRowVersion)
        {
            return row.GetIsDefaultTimeProfile(dataRowVersion) == false && row.IsIDTimeProfileNull(dataRowVersion);
        }

        /// <summary>
        /// The flag alone decides Default and takes precedence over any stored profile id, which
        /// keeps the three classifications exclusive.
        /// </summary>
        private static bool IsTimeProfileDefault(SecurityDataSet.SecurityPermissionsDeviceRow row, DataRowVersion dataRowVersion)
        {
            return row.GetIsDefaultTimeProfile(dataRowVersion);
        }

        /// <summary>
        /// Same rule as the device-row overload, repeated because the two typed row classes are
        /// separate types.
        /// </summary>
        private static bool IsTimeProfileAlways(SecurityDataSet.SecurityPermissionsRow row, DataRowVersion dataRowVersion)
        {
            return row.GetIsDefaultTimeProfile(dataRowVersion) == false && row.IsIDTimeProfileNull(dataRowVersion);
        }

        private static bool IsTimeProfileDefault(SecurityDataSet.SecurityPermissionsRow row, DataRowVersion dataRowVersion)
        {
            return row.GetIsDefaultTimeProfile(dataRowVersion);
        }

        /// <summary>
        /// Reads the priority value of the requested version. Deleted rows must be read with
        /// Original and added rows with Current.
        /// </summary>
        private static string GetValue(SecurityDataSet.SecurityPermissionsDeviceRow row, DataRowVersion dataRowVersion)
        {
            return row.GetValue(dataRowVersion);
        }

        /// <summary>
        /// Custom means the flag is clear and a profile id is present. Together with the two other
        /// tests, this places every row version in exactly one category.
        /// </summary>
        private static bool IsTimeProfileCustom(SecurityDataSet.SecurityPermissionsDeviceRow row, DataRowVersion dataRowVersion)
        {
            return row.GetIsDefaultTimeProfile(dataRowVersion) == false && !row.IsIDTimeProfileNull(dataRowVersion);
        }

        private static bool IsTimeProfileCustom(SecurityDataSet.SecurityPermissionsRow row, DataRowVersion dataRowVersion)
        {
            return row.GetIsDefaultTimeProfile(dataRowVersion) == false && !row.IsIDTimeProfileNull(dataRowVersion);
        }

        /// <summary>
        /// Caches the namespace display name under the namespace id, so rows that share a namespace
        /// resolve it once per call.
        /// </summary>
        private static string GetOrCreateNamespaceName(Dictionary<string, string> nameList, LegacySecurityActionInformation actionInfo)
        {
            var id = actionInfo.NamespaceId.ToString();
            nameList.TryGetValue(id, out var name);
            if (name == null)
            {
                name = SecurityNamespaceCache.GetSecurityNamespaceNameByLegacySecurityAction(actionInfo);
                nameList.Add(id, name);
            }
            return name;
        }

        private static string GetOrCreateActionName(Dictionary<string, string> nameList, LegacySecurityActionInformation actionInfo)
        {
            // The action key joins the namespace id and the action, so equal action values in
            // different namespaces are cached separately.
            var id = actionInfo.NamespaceId.ToString() + actionInfo.SecurityAction;
            nameList.TryGetValue(id, out var name);
            if (name == null)
            {
                name = SecurityNamespaceCache.GetActionNameByLegacySecurityAction(actionInfo);
                nameList.Add(id, name);
            }
            return name;
        }

        /// <summary>
        /// Returns the device's display name from the configuration component, cached under the
        /// device id string for the rest of the call.
        /// </summary>
        private string GetOrCreateDeviceName(Dictionary<string, string> nameList, Guid deviceId)
        {
            nameList.TryGetValue(deviceId.ToString(), out var name);
            if (name == null)
            {
                name = _configurationDataComponent.FindDeviceNameByDeviceId(deviceId);
                nameList.Add(deviceId.ToString(), name);
            }
            return name;
        }

        /// <summary>
        /// Caches matrix names in the same dictionary under the matrix id string.
        /// </summary>
        private string GetOrCreateMatrixName(Dictionary<string, string> nameList, Guid matrixId)
        {
            nameList.TryGetValue(matrixId.ToString(), out var name);
            if (name == null)
            {
                name = _configurationDataComponent.FindMatrixNameByMatrixId(matrixId);
                nameList.Add(matrixId.ToString(), name);
            }
            return name;
        }

        /// <summary>
        /// Role names are resolved once per id, although a role usually appears in many changed
        /// rows and several tables.
        /// </summary>
        private string GetOrCreateRoleName(Dictionary<string, string> nameList, Guid roleId)
        {
            nameList.TryGetValue(roleId.ToString(), out var name);
            if (name == null)
            {
                name = _configurationDataComponent.FindRoleNameByRoleId(roleId);
                nameList.Add(roleId.ToString(), name);
            }
            return name;
        }

        /// <summary>
        /// Used by the login and default time profile paths. The device permission handlers look up
        /// profile names through the VMO cache instead.
        /// </summary>
        private string GetOrCreateTimeProfileName(Dictionary<string, string> nameList, Guid timeProfileId)
        {
            nameList.TryGetValue(timeProfileId.ToString(), out var name);
            if (name == null)
            {
                name = _configurationDataComponent.FindTimeProfileNameByTimeProfileId(timeProfileId);
                nameList.Add(timeProfileId.ToString(), name);
            }
            return name;
        }
    }
}
